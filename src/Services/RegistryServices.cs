using Microsoft.Win32;

namespace TemperatureIconMeterWPF.Services
{
    /// <summary>
    /// Reads the program's settings under HKEY_CURRENT_USER\Software\TemperatureIconMeterWPF.
    /// </summary>
    public static class RegistryServices
    {
        private const string KeyName = @"Software\TemperatureIconMeterWPF";

        /// <summary>
        /// Gives null when the key or the value is missing, or the value is not a string.
        /// </summary>
        public static string GetStringValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
            {
                return key?.GetValue(name) as string;
            }
        }
    }
}
