using System;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace TemperatureIconMeterWPF.Tests
{
    /// <summary>
    /// Writes the machine file that the stand-ins in stubs/ read, and the program's registry values.
    /// </summary>
    internal static class TestMachine
    {
        /// <summary>
        /// A machine with every WMI class that the inventory queries, a CPU and memory, and a
        /// position.
        /// </summary>
        public static JObject Full()
        {
            // The JSON uses single quotes, which Json.NET's parser accepts. A class given as an
            // empty array has no instances, so ReadFirst gives null for it, while a class left out
            // entirely makes the stub throw. The first network adapter is not IP-enabled, so the
            // MAC test proves that the first enabled adapter is picked. The CPU is the first
            // hardware entry and the temperature its first sensor, which is what
            // machine["hardware"][0]["sensors"][0] relies on.
            return JObject.Parse(@"{
  'wmi': {
    'Win32_UserAccount': [ { 'Name': 'alice' } ],
    'Win32_CDROMDrive': [],
    'Win32_Processor': [ { 'CurrentClockSpeed': 3400, 'MaxClockSpeed': 3600, 'Manufacturer': 'GenuineIntel',
                           'ProcessorId': 'BFEBFBFF000906EA', 'LoadPercentage': 25 } ],
    'Win32_LogicalDisk': [ { 'VolumeSerialNumber': 'A1B2C3D4' } ],
    'Win32_NetworkAdapterConfiguration': [ { 'IPEnabled': false, 'MACAddress': null },
                                           { 'IPEnabled': true, 'MACAddress': '00:11:22:33:44:55' } ],
    'Win32_PhysicalMemory': [ { 'Capacity': 8589934592 }, { 'Capacity': 8589934592 } ],
    'Win32_PhysicalMemoryArray': [ { 'MemoryDevices': 4 } ],
    'Win32_MotherboardDevice': [ { 'Availability': 3 } ],
    'Win32_BaseBoard': [ { 'Manufacturer': 'ASUSTeK', 'Product': 'PRIME Z390-A', 'Name': 'Base Board', 'PartNumber': null,
                           'SerialNumber': 'MB-1', 'Version': 'Rev 1.xx', 'Status': 'OK', 'InstallDate': null,
                           'Removable': false, 'Replaceable': true } ],
    'Win32_OperatingSystem': [ { 'LastBootUpTime': '20261213080000.000000+060', 'TotalVisibleMemorySize': 16000000,
                                 'FreePhysicalMemory': 4000000 } ],
    'Win32_BIOS': [ { 'Manufacturer': 'AMI', 'Version': 'ALASKA - 1072009', 'SerialNumber': 'B-1', 'Caption': '1401', 'Description': '1401' } ],
    'Win32_DiskDrive': [ { 'DeviceID': 'PHYSICALDRIVE0', 'Index': 0, 'Model': 'Samsung SSD 970', 'Size': 500105249280 } ],
    'Win32_Fan': [],
    'CIM_ComputerSystem': [ { 'Name': 'WORKSTATION', 'Model': 'System Product Name', 'Domain': 'WORKGROUP',
                            'EnableDaylightSavingsTime': true, 'NumberOfLogicalProcessors': 8, 'NumberOfProcessors': 1 } ],
    'CIM_DISPLAY': [],
    'CIM_KEYBOARD': [],
    'Win32_VideoController': [ { 'Name': 'NVIDIA GeForce GTX 1060', 'AdapterRAM': 4293918720 } ],
    'Win32_WinSAT': [],
    'Win32_DisplayControllerConfiguration': [],
    'Win32_Battery': [],
    'Win32_SystemEnclosure': [ { 'SMBIOSAssetTag': 'Default string', 'Tag': 'System Enclosure 0', 'ChassisTypes': [ 3 ] } ],
    'Win32_WindowsProductActivation': [ { 'ActivationRequired': 1, 'RemainingGracePeriod': 30 } ]
  },
  'hardware': [
    { 'name': 'Intel Core i7-9700K', 'type': 'Cpu', 'sensors': [
      { 'name': 'CPU Package', 'type': 'Temperature', 'value': 50 },
      { 'name': 'CPU Package', 'type': 'Power', 'value': 30 },
      { 'name': 'CPU Cores', 'type': 'Power', 'value': 12.5 } ] },
    { 'name': 'Generic Memory', 'type': 'Memory', 'sensors': [
      { 'name': 'Memory', 'type': 'Load', 'value': 60 } ] }
  ],
  'position': { 'latitude': 47.6, 'longitude': -122.3 }
}");
        }

        /// <summary>
        /// Makes the stand-ins read this machine from now on.
        /// </summary>
        public static void Use(JObject machine)
        {
            // Each call writes a file under a new name, leaving earlier files as they were; only
            // the variable moves to the new file.
            string path = Path.Combine(Path.GetTempPath(), "stubs-machine-" + Guid.NewGuid() + ".json");
            File.WriteAllText(path, machine.ToString());
            // Environment variables are process-wide, so every test in the process reads this
            // machine until the next Use.
            Environment.SetEnvironmentVariable("STUBS_MACHINE", path);
        }

        public static void SetRegistry(string name, string value)
        {
            // CreateSubKey opens the key, or creates it if it is missing. The path matches
            // RegistryServices.KeyName, so GetStringValue reads back what is written here.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\TemperatureIconMeterWPF"))
            {
                key.SetValue(name, value);
            }
        }
    }
}
