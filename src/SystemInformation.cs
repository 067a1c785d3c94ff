/*
 * Defines the payloads sent as JSON and the flat records they carry. StaticInfo and DynamicInfo
 * both derive from InfoBase and report Static or Dynamic as their InfoType. On construction each
 * one stamps itself with an asset id, read through RegistryServices under the MachineGuid key
 * name, and with the current time in Unix seconds. Their nested parts, SystemInfo, Co2Info and the
 * temperature and power lists, are plain property bags left null until other code assigns them.
 * Most record classes use internal setters, so only code in this assembly can fill them, while
 * public getters let the serializer write every value out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using Newtonsoft.Json;
using TemperatureIconMeterWPF.Services;

namespace TemperatureIconMeterWPF
{
    public class StaticInfo : InfoBase
    {
        public StaticInfo()
        {
            // The asset id is fetched once, here, so an instance keeps the value returned at
            // construction.
            this.AssetID = RegistryServices.GetStringValue(Constants.MachineGuid);
            // Created_Time holds UTC Unix seconds and is written as createdTime. It is separate
            // from the local CreatedTime from InfoBase, which stays out of the JSON.
            this.Created_Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The override repeats the info_type key; the value is always Static.
        /// </summary>
        [JsonProperty("info_type")]
        public override InfoType InfoType
        { get { return InfoType.Static; } }

        [JsonProperty("asset_id")]
        public string AssetID { get; set; }

        [JsonProperty("system_info")]
        public SystemInfo SystemInfo { get; set; }

        [JsonProperty("createdTime")]
        public long Created_Time { get; set; }
    }

    public class DynamicInfo : InfoBase
    {
        public DynamicInfo()
        {
            this.AssetID = RegistryServices.GetStringValue(Constants.MachineGuid);
            // The working-second count starts at 0 and the nested parts at null; Json.NET's
            // default settings write null members as null.
            this.InfoBaseWorkingSec = 0;
            this.Created_Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        [JsonProperty("createdTime")]
        public long Created_Time { get; set; }

        /// <summary>
        /// A ulong, so it holds no negative count.
        /// </summary>
        [JsonProperty("infoBaseWorkingSec")]
        public ulong InfoBaseWorkingSec { get; set; }

        [JsonProperty("asset_id")]
        public string AssetID { get; set; }

        [JsonProperty("info_type")]
        public override InfoType InfoType
        { get { return InfoType.Dynamic; } }

        [JsonProperty("co2_info")]
        public Co2Info Co2Info { get; set; }

        /// <summary>
        /// Each list entry keeps its readings as strings, not numbers.
        /// </summary>
        [JsonProperty("temp_info")]
        public List<TemperatureInfo> TemperatureInfo { get; set; }

        [JsonProperty("power_info")]
        public List<PowerInfo> PowerInfo { get; set; }
    }


    /// <summary>
    /// A flat record of machine details with no JsonProperty attributes, so each property is
    /// written under its own name; the prefixes on groups of names are kept as they stand.
    /// </summary>
    public class SystemInfo
    {
        public string UserEmail { get; set; }
        public string CdRomDrive { get; set; }
        public string AccountName { get; set; }
        public string PhysicalMemory { get; set; }
        public string RamSlots { get; set; }
        public string CPUManufacturer { get; set; }
        /// <summary>
        /// An int here, while ProcessorSpeed below is a double, so the two speed figures use
        /// different numeric types.
        /// </summary>
        public int CPUCurrentClockSpeed { get; set; }
        public string HDDSerialNo { get; set; }
        public string ProcessorID { get; set; }
        public string MACAddress { get; set; }

        public double ProcessorSpeed { get; set; }
        public string BoardManufacturer { get; set; }
        public string BoardModel { get; set; }
        public string BoardName { get; set; }
        public string BoardSerialNumber { get; set; }
        public string BoardVersion { get; set; }
        public string BiosManufacturer { get; set; }
        public string BiosVersion { get; set; }
        public string BiosSerialNumber { get; set; }
        public string BiosCaption { get; set; }
        public string BiosDescription { get; set; }

        public string DDDeviceID { get; set; }
        public int DDIndex { get; set; }
        public string DDManufacturer { get; set; }
        public string DDModel { get; set; }
        public string DDName { get; set; }
        public int DDPartitions { get; set; }
        public string DDPNPDeviceID { get; set; }
        public string DDSerialNumber { get; set; }
        /// <summary>
        /// Held as long, which takes values above int's limit of 2,147,483,647.
        /// </summary>
        public long DDSize { get; set; }
        public int FanAvailability { get; set; }
        public long FanDesiredSpeed { get; set; }

        /// <summary>
        /// The CS-prefixed values, including counts and flags, are all kept as strings and not as
        /// numbers or booleans.
        /// </summary>
        public string CSCaption { get; set; }
        public string CSDescription { get; set; }
        public string CSSystemFamily { get; set; }
        public string CSName { get; set; }
        public string CSModel { get; set; }
        public string CSDomain { get; set; }
        public string CSManufacturer { get; set; }
        public string CSCurrentTimeZone { get; set; }
        public string CSEnableDayLightSavingTime { get; set; }
        public string CSNumberOfLogicalProcessor { get; set; }
        public string CSNumberOfProcessor { get; set; }
        public string CSPartOfDomain { get; set; }
        public string CSTotalPhysicalMemory { get; set; }
        public string CSInfraredSupported { get; set; }

        public string DispAvailability { get; set; }
        public string DispCaption { get; set; }
        public string DispDescription { get; set; }
        public string DispDeviceID { get; set; }
        public string DspManufacturer { get; set; }
        public string DispMonitorType { get; set; }

        public string KeyCaption { get; set; }
        public string KeyDescription { get; set; }
        public string KeyLayout { get; set; }
        public string KeyName { get; set; }

        /// <summary>
        /// This graphics and video group has internal setters, unlike the public ones above.
        /// </summary>
        public string GraphicCardName { get; internal set; }
        public string GraphicStatus { get; internal set; }
        public string GraphicDeviceID { get; internal set; }
        public string GraphicAdapterRam { get; internal set; }
        public string GraphicAdapterDACType { get; internal set; }
        public string VideoProcessor { get; internal set; }
        public string VideoArchitecture { get; internal set; }
        public string VideoMemoryType { get; internal set; }
        public int BitsPerPixel { get; internal set; }

        public int HorizontalResolution { get; internal set; }
        public int VerticalResolution { get; internal set; }
        public int RefreshRate { get; internal set; }
        public string VideoMode { get; internal set; }

        /// <summary>
        /// The St-prefixed values have public setters again and are kept as strings.
        /// </summary>
        public string StCPUScore { get; set; }
        public string StD3DScore { get; set; }
        public string StDiskScore { get; set; }
        public string StGraphicsScore { get; set; }
        public string StMemoryScore { get; set; }
        public string StWinSPRLevel { get; set; }

        /// <summary>
        /// These battery members match BatteryInfo's members in name and type.
        /// </summary>
        public string BatteryName { get; internal set; }
        public int BatteryStatus { get; internal set; }
        public string BatteryCaption { get; internal set; }
        public long BattDesignVoltage { get; internal set; }
        public string BatteryID { get; internal set; }
        public int BattEstimatedChargeRemaining { get; internal set; }
        public int BattEstimatedRunTime { get; internal set; }

        public string SMBIOSAssetTag { get; set; }
        public string Tag { get; set; }
        public int ChassisTypes { get; set; }

        public int ActivationRequired { get; set; }
        public int RemainingGracePeriod { get; set; }

        public string LatLong { get; internal set; }
        public string Availability { get; internal set; }
        public string InstallDate { get; internal set; }
        public string Manufacturer { get; internal set; }
        public string PartNumber { get; internal set; }
        public string Product { get; internal set; }
        /// <summary>
        /// The only boolean members of SystemInfo.
        /// </summary>
        public bool Removeable { get; internal set; }
        public bool Replaceable { get; internal set; }
        public string SerialNumber { get; internal set; }
        public string Status { get; internal set; }
        public string LastBIOSTime { get; internal set; }
    }

    /// <summary>
    /// Battery details with internal setters; numeric members stay 0 and strings null until filled.
    /// </summary>
    public class BatteryInfo
    {
        public string BatteryName { get; internal set; }
        public int BatteryStatus { get; internal set; }
        public string BatteryCaption { get; internal set; }
        public long BattDesignVoltage { get; internal set; }
        public string BatteryID { get; internal set; }
        public int BattEstimatedChargeRemaining { get; internal set; }
        public int BattEstimatedRunTime { get; internal set; }
    }

    public class AudioInfo
    {
        public string AudioDeviceName { get; internal set; }
        public string AudioProductName { get; internal set; }
        public string Available { get; internal set; }
        public string AudioDeviceID { get; internal set; }
        public string PowerManagementSupported { get; internal set; }
        public string Status { get; internal set; }
        public string StatusInfo { get; internal set; }
    }

    /// <summary>
    /// The device list is null until assigned, since nothing here creates it.
    /// </summary>
    public class BluetoothInfo
    {
        public List<string> Devices { get; internal set; }
    }

    /// <summary>
    /// One installed program's name, install date, version and publisher, all kept as strings.
    /// </summary>
    public class SoftwareInfo
    {
        public string Name { get; internal set; }
        public string InstallDate { get; internal set; }
        public string Version { get; internal set; }
        public string Publisher { get; internal set; }
    }

    /// <summary>
    /// Drive details whose member names and DriveType enum follow System.IO.DriveInfo; sizes are
    /// longs.
    /// </summary>
    public class DiskInfo
    {
        public string Name { get; internal set; }
        public string VolumeLabel { get; internal set; }
        public bool IsReady { get; internal set; }
        public long AvailableFreeSpace { get; internal set; }
        public string RootDirectory { get; internal set; }
        public long TotalFreeSpace { get; internal set; }
        public long TotalSize { get; internal set; }
        public DriveType DriveType { get; internal set; }
    }

    /// <summary>
    /// CPUCurrentClockSpeed is the only member here with a public setter; the rest are internal.
    /// </summary>
    public class Co2Info
    {
        public string Name { get; internal set; }
        public float Value { get; internal set; }
        public float Power { get; internal set; }
        public double Load { get; internal set; }
        public double Memory { get; internal set; }
        public int CPUCurrentClockSpeed { get; set; }
    }

    /// <summary>
    /// Temperature readings stored as strings, so the number format is fixed by whatever code fills
    /// them.
    /// </summary>
    public class TemperatureInfo
    {
        public string Name { get; internal set; }
        public string MinValue { get; internal set; }
        public string MaxValue { get; internal set; }
        public string Value { get; internal set; }
    }

    /// <summary>
    /// Same shape as TemperatureInfo, but the current reading is named CurrentValue, so the two
    /// serialize under different keys.
    /// </summary>
    public class PowerInfo
    {
        public string Name { get; internal set; }
        public string MinValue { get; internal set; }
        public string MaxValue { get; internal set; }
        public string CurrentValue { get; internal set; }
    }
}
