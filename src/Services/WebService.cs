/*
 * Formats readings into single text lines: a measurement name with an assetID tag, a space,
 * comma-separated field=value pairs, a space, then the caller's timestamp unchanged. GetCo2Data
 * writes five fixed fields from one dynamic record, while GetPowerData writes one quoted field per
 * item of a dynamic collection.
 */
using Microsoft.Win32;
using System;
using System.Text;

namespace TemperatureIconMeterWPF.Services
{
    public partial class WebService
    {
        /// <summary>
        /// co2info must support string indexing for each of the five keys; each value is appended
        /// as its text form, with no quoting or escaping.
        /// </summary>
        private string GetCo2Data(dynamic co2info, string assetID, long timevalue)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("CO2Info,assetID=");
            stringBuilder.Append(assetID);
            stringBuilder.Append(" ");
            stringBuilder.Append("CO2=");
            stringBuilder.Append(co2info["Value"]);
            stringBuilder.Append(",");
            stringBuilder.Append("Power=");
            stringBuilder.Append(co2info["Power"]);
            stringBuilder.Append(",");
            stringBuilder.Append("Load=");
            stringBuilder.Append(co2info["Load"]);
            stringBuilder.Append(",Memory=");
            stringBuilder.Append(co2info["Memory"]);
            stringBuilder.Append(",CPUCurrentClockSpeed=");
            stringBuilder.Append(co2info["CPUCurrentClockSpeed"]);
            stringBuilder.Append(" ");
            stringBuilder.Append(timevalue);

            return stringBuilder.ToString();
        }
        
        private string GetPowerData(dynamic powerinfo, string assetID, long timevalue)
        {
            StringBuilder stringBuilder = new StringBuilder();

            string name = null;
            stringBuilder.Append("PowerInfo,assetID=");
            stringBuilder.Append(assetID);
            stringBuilder.Append(" ");
            
            foreach (var item in powerinfo)
            {
                // Spaces become hyphens because a space would end the field section, so "CPU
                // Package" is written as CPU-Package="min,max,current".
                name = item["Name"].ToString();
                name = name.Replace(' ', '-');
                stringBuilder.Append(name);
                stringBuilder.Append("=");
                stringBuilder.Append("\"");
                stringBuilder.Append(item["MinValue"]);
                stringBuilder.Append(",");
                stringBuilder.Append(item["MaxValue"]);
                stringBuilder.Append(",");
                stringBuilder.Append(item["CurrentValue"]);
                stringBuilder.Append("\"");
                stringBuilder.Append(",");
            }
            // Removes the comma after the last field; with an empty powerinfo it removes the space
            // after the tag instead.
            stringBuilder.Length--;
            stringBuilder.Append(" ");
            stringBuilder.Append(timevalue);

            return stringBuilder.ToString();
        }
    }
}
