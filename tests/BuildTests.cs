/*
 * Checks pieces of the program that need no hardware. The logger must append a line in the layout
 * Globals sets up. The About box resource strings and assembly attributes must resolve. The
 * request DTO must serialize each payload item with the fields of its own runtime type, and the
 * server's answer DTOs must deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TemperatureIconMeterWPF.Tests
{
    public class BuildTests
    {
        [Fact]
        public void LoggerWritesALineInGlobalsLayout()
        {
            // A fresh GUID makes the marker unique, so the match finds the line from this call
            // even when the log file holds lines from other runs or tests.
            string marker = "log test " + Guid.NewGuid();
            Globals.Logger.Info(marker);
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceLog.log"));
            // The pattern requires a date and a time whose seconds carry four fractional digits,
            // followed by " - INFO: " and the message.
            Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{4} - INFO: " + marker, log);
        }

        [Fact]
        public void AboutBoxTextsResolve()
        {
            Assembly program = typeof(Globals).Assembly;
            Assert.Equal("About TemperatureIconMeterWPF", Properties.Resources.AboutApplication);
            Assert.Equal("Version", Properties.Resources.Version);
            Assert.Equal("TemperatureIconMeterWPF", program.GetCustomAttribute<AssemblyProductAttribute>().Product);
            Assert.NotEmpty(program.GetCustomAttribute<AssemblyCompanyAttribute>().Company);
            Assert.NotEmpty(program.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright);
            // The assembly version must be exactly 1.0.0.0.
            Assert.Equal(new Version(1, 0, 0, 0), program.GetName().Version);
        }

        [Fact]
        public void PayloadItemsAreWrittenWithTheirOwnFields()
        {
            var request = new RequestDTO
            {
                Rev = "3-abc",
                Payload = new List<InfoBase>
                {
                    new StaticInfo { SystemInfo = new SystemInfo { CPUManufacturer = "GenuineIntel" } },
                    new DynamicInfo { InfoBaseWorkingSec = 42 },
                },
            };

            // Parsing the output back into a JObject lets the asserts check the JSON property
            // names as written, rather than the C# property names.
            JObject json = JObject.Parse(JsonConvert.SerializeObject(request));

            Assert.Equal("3-abc", (string)json["_rev"]);
            JToken first = json["payload"][0], second = json["payload"][1];
            Assert.Equal("Static", (string)first["info_type"]);
            Assert.Equal("GenuineIntel", (string)first["system_info"]["CPUManufacturer"]);
            // A key holding JSON null would give a JValue, not null, so this proves that the
            // static item writes no created_time key at all.
            Assert.Null(first["created_time"]);
            Assert.Equal("Dynamic", (string)second["info_type"]);
            Assert.Equal(42, (int)second["infoBaseWorkingSec"]);
        }

        [Fact]
        public void ServerAnswersAreRead()
        {
            var response = JsonConvert.DeserializeObject<ResponseDTO>(@"{""ok"":false,""id"":""doc-1"",""error"":""conflict"",""reason"":""Document update conflict.""}");
            // The row's value is a string that itself contains JSON; the escaped quotes keep it a
            // string.
            var rows = JsonConvert.DeserializeObject<ResponseGET>(@"{""rows"":[{""id"":""doc-1"",""key"":""k"",""value"":""{\""rev\"":\""1-a\""}""}]}");

            Assert.False(response.Ok);
            Assert.Equal("doc-1", response.Id);
            Assert.Equal("conflict", response.Error);
            Assert.Equal("Document update conflict.", response.Reason);
            Assert.Equal("k", rows.rows[0].key);
            // The value comes back as raw text and is not parsed into an object.
            Assert.Equal(@"{""rev"":""1-a""}", rows.rows[0].value);
        }
    }
}
