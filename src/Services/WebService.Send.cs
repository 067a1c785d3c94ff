/*
 * Turns one reading into InfluxDB line-protocol records and writes them through a single shared
 * WebService. SendDynamicInfo converts the info to JSON, has a builder produce one record each for
 * CO2, power and temperature, then writes all three in one blocking call. Connection settings are
 * read from the registry on every send.
 */
namespace TemperatureIconMeterWPF.Services
{
    using InfluxDB.Client;
    using InfluxDB.Client.Api.Domain;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;

    public partial class WebService
    {

        #region Temperature
        /// <summary>
        /// Builds one record with the asset as a tag and one quoted string field per sensor,
        /// followed by the working seconds and the timestamp. For example, asset A1, sensor "CPU
        /// Core" (30, 70, 45), 120 secs and time 100 give TepmerpatureInfo,assetID=A1
        /// CPU-Core="30,70,45",SystemWorkingSecs=120 100.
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
                // Line protocol separates its sections with spaces, so a space left in a field key
                // would split the record.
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
                // The trailing comma is never left dangling, because SystemWorkingSecs is always
                // appended after the loop.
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


        /// <summary>
        /// Lazy's default mode creates the instance once, on first use, even under concurrent
        /// access.
        /// </summary>
        private static readonly Lazy<WebService> lazy = new Lazy<WebService>(() => new WebService());

        public static WebService Instance
        {
            get { return lazy.Value; }
        }

        /// <summary>
        /// Writes the CO2, power and temperature records of one reading in one request, at
        /// precision seconds, to the server, organisation and bucket that the registry names. A
        /// failed write is logged, not thrown.
        /// </summary>
        public void SendDynamicInfo(DynamicInfo info)
        {
            try
            {
                // The builders index the info by its JSON names.
                dynamic json = JObject.FromObject(info);
                var records = new List<string>
                {
                    GetCo2Data(json["co2_info"], info.AssetID, info.Created_Time),
                    GetPowerData(json["power_info"], info.AssetID, info.Created_Time),
                    GetTemperatureData(json["temp_info"], info.AssetID, info.InfoBaseWorkingSec, info.Created_Time),
                };
                using (var client = new InfluxDBClient(RegistryServices.GetStringValue(Constants.InfluxUrl), RegistryServices.GetStringValue(Constants.InfluxToken)))
                {
                    // Blocking keeps the client undisposed until the write finishes, and it
                    // rethrows a failure unwrapped into the catch below.
                    client.GetWriteApiAsync().WriteRecordsAsync(records, WritePrecision.S,
                        RegistryServices.GetStringValue(Constants.InfluxBucket), RegistryServices.GetStringValue(Constants.InfluxOrg))
                        .GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                Globals.Logger.Error(e);
            }
        }
    }
}
