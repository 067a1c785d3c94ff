// Stand-in support: reads the machine description that the stand-ins for LibreHardwareMonitor,
// WMI and the location service share, a JSON file named by the environment variable STUBS_MACHINE.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    internal static class Machine
    {
        /// <summary>
        /// Read afresh at each call. No variable or no file gives an empty description.
        /// </summary>
        public static JObject Read()
        {
            string path = Environment.GetEnvironmentVariable("STUBS_MACHINE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new JObject();
            return JObject.Parse(File.ReadAllText(path));
        }
    }
}
