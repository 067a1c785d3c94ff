/*
 * Request body models: a payload list of InfoBase items under "payload", with the derived class
 * adding a "_rev" string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TemperatureIconMeterWPF
{
    public class RequestDTOBase
    {
        public RequestDTOBase()
        {
        }


        [JsonProperty("payload")]
        public List<InfoBase> Payload { get; set; }
    }

    public class RequestDTO : RequestDTOBase
    {
        public RequestDTO()
        {
        }

        [JsonProperty("_rev")]
        public string Rev { get; set; }
    }
}
