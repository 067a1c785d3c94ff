using System;
using System.Management;

namespace TemperatureIconMeterWPF.Services
{
    /// <summary>
    /// Reads single hardware facts through WMI. Where a class has several instances, the first one
    /// enumerated is taken, unless a method says otherwise.
    /// </summary>
    public static class AuditHardwareService
    {
        public static string GetAccountName()
        {
            return ReadFirst("Win32_UserAccount", "Name")?.ToString();
        }

        public static string GetCdRomDrive()
        {
            return ReadFirst("Win32_CDROMDrive", "Drive")?.ToString();
        }

        public static int GetCPUCurrentClockSpeed()
        {
            return Convert.ToInt32(ReadFirst("Win32_Processor", "CurrentClockSpeed"));
        }

        public static string GetCPUManufacturer()
        {
            return ReadFirst("Win32_Processor", "Manufacturer")?.ToString();
        }

        public static string GetProcessorId()
        {
            return ReadFirst("Win32_Processor", "ProcessorId")?.ToString();
        }

        /// <summary>
        /// MaxClockSpeed is in MHz. Null when there is no processor instance.
        /// </summary>
        public static double? GetCpuSpeedInGHz()
        {
            object speed = ReadFirst("Win32_Processor", "MaxClockSpeed");
            if (speed == null)
                return null;
            return Convert.ToDouble(speed) / 1000;
        }

        public static string GetHDDSerialNo()
        {
            return ReadFirst("Win32_LogicalDisk", "VolumeSerialNumber")?.ToString();
        }

        /// <summary>
        /// The MAC address of the first adapter with IP enabled.
        /// </summary>
        public static string GetMACAddress()
        {
            using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    if (Convert.ToBoolean(mo["IPEnabled"]))
                        return mo["MACAddress"]?.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// The capacity of all memory modules together, in bytes.
        /// </summary>
        public static string GetPhysicalMemory()
        {
            ulong total = 0;
            using (ManagementClass mc = new ManagementClass("Win32_PhysicalMemory"))
            {
                foreach (ManagementObject mo in mc.GetInstances())
                    total += Convert.ToUInt64(mo["Capacity"]);
            }
            return total.ToString();
        }

        public static string GetNoRamSlots()
        {
            return ReadFirst("Win32_PhysicalMemoryArray", "MemoryDevices")?.ToString();
        }

        /// <summary>
        /// The property of the class's first instance, or null when the class has none.
        /// </summary>
        internal static object ReadFirst(string className, string propertyName)
        {
            using (ManagementClass mc = new ManagementClass(className))
            {
                foreach (ManagementObject mo in mc.GetInstances())
                    return mo[propertyName];
            }
            return null;
        }
    }
}
