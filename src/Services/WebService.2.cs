namespace TemperatureIconMeterWPF.Services
{
    using InfluxDB.Client;
    using InfluxDB.Client.Api.Domain;
    using System;
    using System.Net.Http;
    using System.Text;

    public partial class WebService
    {

        #region Temperature
        /// <summary>
        /// Builds one InfluxDB line-protocol record: measurement and assetID tag, a space,
        /// comma-separated fields, a space, then the timestamp.
        /// </summary>
        private string GetTemperatureData(dynamic temperatureinfo, string assetID, ulong WorkingSecs, long timevalue)
        {
            StringBuilder sb = new StringBuilder();
            string temperaturesensorName = null;
            sb.Append("TepmerpatureInfo,assetID=");
            sb.Append(assetID);
            sb.Append(" ");

            foreach (dynamic item in temperatureinfo)
            {
                temperaturesensorName = item["Name"].ToString();
                // Spaces separate line-protocol sections, so they cannot stay in a field key.
                temperaturesensorName = temperaturesensorName.Replace(' ', '-');
                sb.Append(temperaturesensorName);
                sb.Append("=");
                sb.Append("\"");
                sb.Append(item["MinValue"]);
                sb.Append(",");
                sb.Append(item["MaxValue"]);
                sb.Append(",");
                sb.Append(item["Value"]);
                sb.Append("\"");
                // SystemWorkingSecs always follows this comma, so none is left trailing; with no
                // sensors it is the only field.
                sb.Append(",");
            }
            sb.Append("SystemWorkingSecs");
            sb.Append("=");
            sb.Append(WorkingSecs);
            sb.Append(" ");
            sb.Append(timevalue);

            return sb.ToString();
        }

        #endregion


        private static readonly Lazy<WebService> lazy = new Lazy<WebService>(() => new WebService());

    }
}
