// Stand-in for LibreHardwareMonitor, which reads the hardware's sensors: the hardware and sensor
// readings come from the "hardware" entry of the machine file (see Machine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Stubs;

namespace LibreHardwareMonitor.Hardware
{
    /// <summary>
    /// This stub has only Cpu and Memory. LibreHardwareMonitor's HardwareType has many more kinds,
    /// such as Motherboard, GpuNvidia and GpuAmd.
    /// </summary>
    public enum HardwareType
    {
        Cpu,
        Memory
    }

    /// <summary>
    /// This stub has only three sensor types. The library's SensorType also has others, such as
    /// Voltage, Clock and Fan, and a file entry naming one of those makes Enum.Parse throw here.
    /// </summary>
    public enum SensorType
    {
        Temperature,
        Power,
        Load
    }

    public interface ISensor
    {
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
        float? Min { get; }
        float? Max { get; }
    }

    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public class Computer
    {
        public bool IsCpuEnabled { get; set; }
        public bool IsMemoryEnabled { get; set; }
        public IList<IHardware> Hardware { get; private set; } = new List<IHardware>();

        /// <summary>
        /// Lists the file's hardware of the enabled types; other types are left out.
        /// </summary>
        public void Open()
        {
            var hardware = new List<IHardware>();
            foreach (JObject entry in Machine.Read()["hardware"] ?? new JArray())
            {
                HardwareType type;
                if (Enum.TryParse((string)entry["type"], out type)
                    && (type == HardwareType.Cpu ? IsCpuEnabled : IsMemoryEnabled))
                {
                    hardware.Add(new StubHardware((string)entry["name"], type, entry));
                }
            }
            Hardware = hardware;
        }

        public void Close()
        {
            Hardware = new List<IHardware>();
        }
    }

    internal class StubHardware : IHardware
    {
        public StubHardware(string name, HardwareType type, JObject entry)
        {
            Name = name;
            HardwareType = type;
            Sensors = (entry["sensors"] ?? new JArray())
                .Select(s => new StubSensor((string)s["name"], (SensorType)Enum.Parse(typeof(SensorType), (string)s["type"])))
                .ToArray<ISensor>();
            Read(entry);
        }

        public string Name { get; private set; }
        public HardwareType HardwareType { get; private set; }
        public ISensor[] Sensors { get; private set; }

        /// <summary>
        /// Reads this hardware's sensor values from the machine file again.
        /// </summary>
        public void Update()
        {
            JToken entry = (Machine.Read()["hardware"] ?? new JArray()).FirstOrDefault(h => (string)h["name"] == Name);
            if (entry != null)
                Read(entry);
        }

        private void Read(JToken entry)
        {
            foreach (StubSensor sensor in Sensors)
            {
                JToken reading = (entry["sensors"] ?? new JArray())
                    .FirstOrDefault(s => (string)s["name"] == sensor.Name && (string)s["type"] == sensor.SensorType.ToString());
                if (reading != null)
                    sensor.Read((float)reading["value"]);
            }
        }
    }

    internal class StubSensor : ISensor
    {
        public StubSensor(string name, SensorType type)
        {
            Name = name;
            SensorType = type;
        }

        public string Name { get; private set; }
        public SensorType SensorType { get; private set; }
        public float? Value { get; private set; }
        public float? Min { get; private set; }
        public float? Max { get; private set; }

        /// <summary>
        /// Min and Max keep the lowest and highest readings since the hardware was opened.
        /// </summary>
        public void Read(float value)
        {
            Value = value;
            Min = Min.HasValue ? Math.Min(Min.Value, value) : value;
            Max = Max.HasValue ? Math.Max(Max.Value, value) : value;
        }
    }
}
