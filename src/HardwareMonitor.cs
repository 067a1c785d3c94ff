using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using LibreHardwareMonitor.Hardware;
using TemperatureIconMeterWPF.Services;

namespace TemperatureIconMeterWPF
{
    /// <summary>
    /// Opens the CPU and memory through LibreHardwareMonitor and keeps a HardwareTreeNode for each
    /// hardware item, with its sensors sorted by type.
    /// </summary>
    internal class HardwareMonitor
    {
        private readonly Computer computer;
        private readonly Stopwatch running = Stopwatch.StartNew();
        private readonly Co2emission co2emission;

        public HardwareMonitor()
        {
            this.computer = new Computer { IsCpuEnabled = true, IsMemoryEnabled = true };
            this.computer.Open();
            this.Nodes = new ObservableCollection<HardwareTreeNode>();
            foreach (IHardware hardware in this.computer.Hardware)
            {
                var node = new HardwareTreeNode(hardware);
                foreach (ISensor sensor in hardware.Sensors)
                {
                    var sensorNode = new SensorTreeNode(sensor, node);
                    node.Sensors.Add(sensorNode);
                    if (sensor.SensorType == SensorType.Temperature)
                        node.TemperatureSensors.Add(sensorNode);
                    else if (sensor.SensorType == SensorType.Power)
                        node.PowerSensors.Add(sensorNode);
                }
                if (hardware.HardwareType == HardwareType.Cpu)
                    this.co2emission = new Co2emission(node);
                this.Nodes.Add(node);
            }
        }

        public ObservableCollection<HardwareTreeNode> Nodes { get; private set; }

        /// <summary>
        /// The CPU's totals are taken from the sensor readings of the previous update; the readings
        /// themselves are refreshed after them.
        /// </summary>
        public void Update()
        {
            // On Windows and under Mono the stopwatch's timestamp counts from system start.
            ulong systemSecs = (ulong)(Stopwatch.GetTimestamp() / Stopwatch.Frequency);
            foreach (HardwareTreeNode node in this.Nodes)
            {
                node.WorkingSecs = systemSecs;
                node.CurrentSecs = (ulong)this.running.Elapsed.TotalSeconds;
                if (this.co2emission != null && this.co2emission.Parent == node)
                {
                    node.TotalPower = node.PowerSensors.Sum(s => s.Value);
                    this.co2emission.Update();
                    node.TotalCo2 = (float)this.co2emission.Max;
                    node.CPUSpeed = AuditHardwareService.GetCPUCurrentClockSpeed();
                }
                node.Update(node.TotalPower, node.TotalCo2, node.CPUSpeed);
                foreach (SensorTreeNode sensor in node.Sensors)
                    sensor.Update();
            }
        }

        public void Close()
        {
            this.computer.Close();
        }
    }
}
