/*
 * Checks that Inventory's static info draws on the registry, AuditHardwareService,
 * MotherboardInfo, direct WMI queries and the location service. The tests then remove one WMI
 * class from the machine file and expect the fields read before it to keep their values and later
 * ones to stay at their defaults. Without the activation class, the position is still expected to
 * be read.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace TemperatureIconMeterWPF.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these registry values are written before
        /// every test.
        /// </summary>
        public InventoryTests()
        {
            TestMachine.SetRegistry(Constants.MachineGuid, "guid-1");
            TestMachine.SetRegistry(Constants.UserEmail, "alice@example.com");
        }

        [Fact]
        public void StaticInfoGathersEverySource()
        {
            TestMachine.Use(TestMachine.Full());

            StaticInfo info = new Inventory().GetStaticInfo();

            SystemInfo s = info.SystemInfo;
            Assert.Equal("guid-1", info.AssetID);
            Assert.Equal("alice@example.com", s.UserEmail);
            // AuditHardwareService: the first adapter with IP enabled, the sum of the modules.
            Assert.Equal("00:11:22:33:44:55", s.MACAddress);
            // The sum of the two modules: 2 × 8589934592 = 17179869184.
            Assert.Equal("17179869184", s.PhysicalMemory);
            Assert.Equal(3400, s.CPUCurrentClockSpeed);
            // MaxClockSpeed 3600 MHz divided by 1000 gives 3.6.
            Assert.Equal(3.6, s.ProcessorSpeed);
            // MotherboardInfo
            Assert.Equal("ASUSTeK", s.Manufacturer);
            Assert.True(s.Replaceable);
            Assert.Equal("20261213080000.000000+060", s.LastBIOSTime);
            // A ManagementClass query and a searcher query
            Assert.Equal("Samsung SSD 970", s.DDModel);
            Assert.Equal(500105249280, s.DDSize);
            Assert.Equal("WORKSTATION", s.CSName);
            Assert.Equal("True", s.CSEnableDayLightSavingTime);
            Assert.Equal("8", s.CSNumberOfLogicalProcessor);
            Assert.Equal("1", s.CSNumberOfProcessor);
            Assert.Equal(3, s.ChassisTypes);
            Assert.Equal(1, s.ActivationRequired);
            Assert.Equal(30, s.RemainingGracePeriod);
            // The expected text is built with the same concatenation, so the decimal separator
            // follows the current culture, just as the inventory's own string does.
            Assert.Equal(47.6 + "/" + -122.3, s.LatLong);
        }

        [Fact]
        public void AMissingClassKeepsTheFieldsReadBeforeIt()
        {
            JObject machine = TestMachine.Full();
            ((JObject)machine["wmi"]).Remove("Win32_Fan");
            TestMachine.Use(machine);

            SystemInfo s = new Inventory().GetStaticInfo().SystemInfo;

            Assert.Equal("alice@example.com", s.UserEmail);
            Assert.Equal("Samsung SSD 970", s.DDModel);
            // Win32_Fan is absent, so the stub throws on it; CSName and everything after it are
            // expected to stay unset.
            Assert.Null(s.CSName);
            Assert.Equal(0, s.ActivationRequired);
            Assert.Null(s.LatLong);
        }

        [Fact]
        public void AnAbsentActivationClassStillLeavesTheLocationRead()
        {
            JObject machine = TestMachine.Full();
            ((JObject)machine["wmi"]).Remove("Win32_WindowsProductActivation");
            TestMachine.Use(machine);

            SystemInfo s = new Inventory().GetStaticInfo().SystemInfo;

            // Without the activation class, ActivationRequired stays 0 while LatLong is still
            // expected.
            Assert.Equal(0, s.ActivationRequired);
            Assert.Equal(47.6 + "/" + -122.3, s.LatLong);
        }
    }
}
