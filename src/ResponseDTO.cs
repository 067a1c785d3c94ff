/*
 * Models for JSON replies: ResponseDTO carries ok, id, error and reason fields, and ResponseGET
 * carries an array of Rows.
 */
using Newtonsoft.Json;

namespace TemperatureIconMeterWPF
{
    public class ResponseDTO
    {
        public ResponseDTO()
        {
        }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    public class ResponseGET
    {
        public ResponseGET()
        {
        }

        [JsonProperty("rows")]
        public Rows[] rows { get; set; }
    }

    public class Rows
    {
        public Rows()
        {
        }

        /// <summary>
        /// These properties have no JsonProperty attribute, so Json.NET maps them by their own
        /// names value, id and key.
        /// </summary>
        public string value { get; set; }
        public string id { get; set; }
        public string key { get; set; }
    }
}
