/*
 * Gives the main board's identity and state as static properties, each one a separate WMI query
 * through AuditHardwareService.ReadFirst, which takes the property of the class's first instance.
 * Availability comes from Win32_MotherboardDevice and LastBIOSTime from Win32_OperatingSystem, and
 * every other property reads Win32_BaseBoard.
 */
using System;

namespace TemperatureIconMeterWPF.Services
{
    /// <summary>
    /// The main board's details through WMI, read afresh at each access.
    /// </summary>
    public static class MotherboardInfo
    {
        public static string Availability
        {
            // A numeric WMI value comes back as its digits; the test machine's Availability of 3
            // gives "3". No instance, or a null property, gives null through the ?. operator.
            get { return AuditHardwareService.ReadFirst("Win32_MotherboardDevice", "Availability")?.ToString(); }
        }

        public static string InstallDate
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "InstallDate")?.ToString(); }
        }

        public static string Manufacturer
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "Manufacturer")?.ToString(); }
        }

        public static string PartNumber
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "PartNumber")?.ToString(); }
        }

        public static string Product
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "Product")?.ToString(); }
        }

        public static bool Removable
        {
            // Convert.ToBoolean turns a null value, or a class with no instance, into false, so
            // false can't tell a missing fact from a board that is not removable.
            get { return Convert.ToBoolean(AuditHardwareService.ReadFirst("Win32_BaseBoard", "Removable")); }
        }

        public static bool Replaceable
        {
            // Replaceable follows the same null-to-false rule as Removable.
            get { return Convert.ToBoolean(AuditHardwareService.ReadFirst("Win32_BaseBoard", "Replaceable")); }
        }

        public static string SerialNumber
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "SerialNumber")?.ToString(); }
        }

        public static string Status
        {
            get { return AuditHardwareService.ReadFirst("Win32_BaseBoard", "Status")?.ToString(); }
        }

        /// <summary>
        /// The operating system's last boot time, as WMI gives it.
        /// </summary>
        public static string LastBIOSTime
        {
            get { return AuditHardwareService.ReadFirst("Win32_OperatingSystem", "LastBootUpTime")?.ToString(); }
        }
    }
}
