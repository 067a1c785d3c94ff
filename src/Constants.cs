/*
 * Collects the key names used to look up stored settings, the name of an HTML file, and two
 * numeric intervals; all are static fields without readonly, so any code can reassign them while
 * the program runs.
 */
namespace TemperatureIconMeterWPF
{
    public static class Constants
    {
        public static string TimerMilliseconds = "TimerMilliseconds";
        public static string ScanMinutes = "ScanMinutes";
        public static string SendMinutes = "SendMinutes";
        public static string PurgeDays = "PurgeDays";
        public static string HtmlFileName = "Info.html";

        public static string UserEmail = "UserEmail";
        public static string MachineGuid = "MachineGuid";
        public static string InfluxUrl = "InfluxUrl";
        public static string InfluxToken = "InfluxToken";
        public static string InfluxOrg = "InfluxOrg";
        public static string InfluxBucket = "InfluxBucket";

        public static long DynamicInterval = 10;
        public static long SendIntervalSeconds = 60;
    }
}
