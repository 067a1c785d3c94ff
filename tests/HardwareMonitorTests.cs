using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TemperatureIconMeterWPF.Tests
{
    public class HardwareMonitorTests
    {
        [Fact]
        public void UpdateFillsTheCpuMetricsAndFollowsTheReadings()
        {
            JObject machine = TestMachine.Full();
            TestMachine.Use(machine);
            var monitor = new HardwareMonitor();

            monitor.Update();

            HardwareTreeNode cpu = monitor.Nodes.Single(n => n.Type == "Cpu");
            MetricsNode row = Assert.Single(cpu.Metrics);
            // The two CPU power sensors summed: 30 + 12.5 = 42.5.
            Assert.Equal(42.5f, row.TotalPower);
            Assert.Equal(11f, row.TotalCo2);
            // The speed is Win32_Processor's CurrentClockSpeed from the machine file.
            Assert.Equal(3400, row.CpuSpeed);
            Assert.Equal(3, cpu.Sensors.Count);
            Assert.Equal("CPU Package", Assert.Single(cpu.TemperatureSensors).Name);
            // The power sensors keep the file's order.
            Assert.Equal(new[] { 30f, 12.5f }, cpu.PowerSensors.Select(s => s.Value));
            // Only the CPU node gets a metrics row; the memory node's Metrics stays null.
            Assert.Null(monitor.Nodes.Single(n => n.Type == "Memory").Metrics);

            machine["hardware"][0]["sensors"][0]["value"] = 70;
            TestMachine.Use(machine);
            monitor.Update();

            SensorTreeNode temperature = cpu.TemperatureSensors[0];
            Assert.Equal(70f, temperature.Value);
            // Min keeps the first reading of 50 after the value rose to 70.
            Assert.Equal(50f, temperature.Min);
            Assert.Equal(70f, temperature.Max);
            Assert.Equal(12f, cpu.Metrics[0].TotalCo2);
            monitor.Close();
        }
    }
}
