/*
 * Abstract base for the JSON payload items. Each instance records its local creation time, which
 * JsonIgnore keeps out of the JSON, and serializes its InfoType as the enum name.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TemperatureIconMeterWPF
{
    public abstract class InfoBase
    {
        public InfoBase()
        {
            this.CreatedTime = DateTime.Now;
        }

        [JsonProperty("info_type"), JsonConverter(typeof(StringEnumConverter))]
        public abstract InfoType InfoType { get; }

        [JsonIgnore, JsonProperty("created_time")]
        public DateTime CreatedTime { get; set; }

        [JsonProperty("sent_time")]
        public DateTime? SentTime { get; set; }
    }

    public enum InfoType
    {
        Static,
        Dynamic
    }
}
