/*
 * Collects a machine inventory as two snapshots: a static one filled from the registry, audit and
 * motherboard helpers, a run of WMI queries and a location fix, and a dynamic one built from the
 * hardware-monitor nodes given to the internal constructor plus a few live WMI figures. Static
 * collection does not use the nodes. Dynamic collection finds the CPU node through GetCpuNode and
 * flattens the sensors of every node into text lists. WMI properties are read through small
 * helpers that turn a missing, null or unparsable value into an empty string or 0 instead of
 * throwing. When a WMI class returns several instances, each loop overwrites the same fields, so
 * the last instance's values are the ones kept.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Globalization;
using System.Linq;
using System.Management;
using LibreHardwareMonitor.Hardware;
using TemperatureIconMeterWPF.Services;

namespace TemperatureIconMeterWPF
{
    /// <summary>
    /// Holds no state other than the node sequence, so each snapshot call queries the system again
    /// and nothing is cached between calls.
    /// </summary>
    public class Inventory
    {
        /// <summary>
        /// Defaults to an empty array so that the LINQ calls in the dynamic helpers work without a
        /// null check when the public constructor is used; a null passed to the internal
        /// constructor would instead make SelectMany and FirstOrDefault throw.
        /// </summary>
        private readonly IEnumerable<HardwareTreeNode> nodes = new HardwareTreeNode[0];

        /// <summary>
        /// Leaves the empty node array in place, which is enough for GetStaticInfo because static
        /// collection never reads the nodes.
        /// </summary>
        public Inventory()
        {
        }

        /// <summary>
        /// The dynamic snapshot reads the sensors and CPU totals of these nodes.
        /// </summary>
        internal Inventory(IEnumerable<HardwareTreeNode> nodes)
        {
            // Only the reference is stored, and every helper enumerates it again, so one
            // GetDynamicInfo call walks the sequence four times: two CPU lookups, the temperature
            // list and the power list. A lazy query would be re-evaluated on each walk.
            this.nodes = nodes;
        }

        /// <summary>
        /// Can take a while, because GetSystemInfo runs many WMI queries one after another and then
        /// waits up to one second for a location fix.
        /// </summary>
        public StaticInfo GetStaticInfo()
        {
            var s = new StaticInfo()
            {
                SystemInfo = GetSystemInfo(),
            };

            return s;
        }

        /// <summary>
        /// Each part of the dynamic snapshot is built by a helper from the monitor's nodes; with no
        /// nodes the lists are empty and only the WMI figures of the CO2 part are set.
        /// </summary>
        public DynamicInfo GetDynamicInfo()
        {
            // The parts are computed in the order written, so Co2Info's WMI reads run before the
            // sensor lists are built.
            var s = new DynamicInfo()
            {
                Co2Info = GetCo2Info(),
                TemperatureInfo = GetTempInfo(),
                PowerInfo = GetPowerInfo(),
            };
            // Without a CPU node, InfoBaseWorkingSec keeps its default value.
            HardwareTreeNode cpu = GetCpuNode();
            if (cpu != null)
                s.InfoBaseWorkingSec = cpu.WorkingSecs;

            return s;
        }

        /// <summary>
        /// Everything runs inside one try block, so the first exception stops collection; only an
        /// absent activation class is passed over. Fields
        /// already set keep their values, and the rest stay at their defaults. The method still
        /// returns the partly filled object rather than throwing.
        /// </summary>
        private SystemInfo GetSystemInfo()
        {
            // Any field not reached before an exception keeps its default, so callers see a mix of
            // real values and defaults rather than an error.
            SystemInfo s = new SystemInfo();
            try
            {
                // The registry and helper reads come first, so an exception in any of them skips
                // every WMI query and the location below.
                s.UserEmail = RegistryServices.GetStringValue(Constants.UserEmail);
                s.AccountName = AuditHardwareService.GetAccountName();
                s.CdRomDrive = AuditHardwareService.GetCdRomDrive();
                s.CPUCurrentClockSpeed = AuditHardwareService.GetCPUCurrentClockSpeed();
                s.CPUManufacturer = AuditHardwareService.GetCPUManufacturer();
                s.HDDSerialNo = AuditHardwareService.GetHDDSerialNo();
                s.MACAddress = AuditHardwareService.GetMACAddress();
                s.PhysicalMemory = AuditHardwareService.GetPhysicalMemory();
                s.ProcessorID = AuditHardwareService.GetProcessorId();
                s.RamSlots = AuditHardwareService.GetNoRamSlots();
                s.ProcessorSpeed = (double)AuditHardwareService.GetCpuSpeedInGHz();
                s.Availability = MotherboardInfo.Availability;
                s.InstallDate = MotherboardInfo.InstallDate;
                s.Manufacturer = MotherboardInfo.Manufacturer;
                s.PartNumber = MotherboardInfo.PartNumber;
                s.Product = MotherboardInfo.Product;
                s.Removeable = MotherboardInfo.Removable;
                s.Replaceable = MotherboardInfo.Replaceable;
                s.SerialNumber = MotherboardInfo.SerialNumber;
                s.Status = MotherboardInfo.Status;
                s.LastBIOSTime = MotherboardInfo.LastBIOSTime;



                // The first GetInstances result is used only for the Count check. The loop calls
                // GetInstances again, so the class is enumerated twice, and an empty class leaves
                // the board fields at their defaults.
                using (ManagementClass mc = new ManagementClass("Win32_BaseBoard"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.BoardManufacturer = ReadStringValue(mo, "Manufacturer");
                            s.BoardName = ReadStringValue(mo, "Name");
                            s.BoardSerialNumber = ReadStringValue(mo, "SerialNumber");
                            s.BoardVersion = ReadStringValue(mo, "Version");
                        }
                    }
                }

                using (ManagementClass mc = new ManagementClass("Win32_BIOS"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.BiosManufacturer = ReadStringValue(mo, "Manufacturer");
                            s.BiosVersion = ReadStringValue(mo, "Version");
                            s.BiosSerialNumber = ReadStringValue(mo, "SerialNumber");
                            s.BiosCaption = ReadStringValue(mo, "Caption");
                            s.BiosDescription = ReadStringValue(mo, "Description");
                        }
                    }
                }

                // With several drives, every DD field is overwritten on each pass. For example,
                // with disks at index 0 and 1, DDIndex ends as 1 and all the other DD fields also
                // describe that last disk.
                using (ManagementClass mc = new ManagementClass("Win32_DiskDrive"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.DDDeviceID = ReadStringValue(mo, "DeviceID");
                            s.DDIndex = ReadIntValue(mo, "Index");
                            s.DDManufacturer = ReadStringValue(mo, "Manufacturer");
                            s.DDModel = ReadStringValue(mo, "Model");
                            s.DDName = ReadStringValue(mo, "Name");
                            s.DDPartitions = ReadIntValue(mo, "Partitions");
                            s.DDPNPDeviceID = ReadStringValue(mo, "PNPDeviceID");
                            s.DDSerialNumber = ReadStringValue(mo, "SerialNumber");
                            // Parsed as a long, so a Size that is missing or does not parse leaves
                            // DDSize at 0, the same value as an empty drive.
                            s.DDSize = ReadInt64Value(mo, "Size");
                        }
                    }
                }

                using (ManagementClass mc = new ManagementClass("Win32_Fan"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.FanAvailability = ReadIntValue(mo, "Availability");
                            s.FanDesiredSpeed = ReadInt64Value(mo, "DesiredSpeed");
                        }
                    }
                }

                // Unlike the ManagementClass blocks there is no Count check; an empty result
                // simply skips the loop and leaves the CS fields unset.
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM CIM_ComputerSystem"))
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        s.CSCaption = ReadStringValue(mo, "Caption");
                        s.CSSystemFamily = ReadStringValue(mo, "SystemType");
                        s.CSName = ReadStringValue(mo, "Name");
                        s.CSModel = ReadStringValue(mo, "Model");
                        s.CSDomain = ReadStringValue(mo, "Domain");
                        s.CSManufacturer = ReadStringValue(mo, "Manufacturer");
                        s.CSCurrentTimeZone = ReadStringValue(mo, "CurrentTimeZone");
                        // Booleans and numbers are kept as their ToString text, for example "True"
                        // or "8", and a null property becomes an empty string.
                        s.CSEnableDayLightSavingTime = ReadStringValue(mo, "EnableDaylightSavingsTime");
                        s.CSNumberOfLogicalProcessor = ReadStringValue(mo, "NumberOfLogicalProcessors");
                        s.CSNumberOfProcessor = ReadStringValue(mo, "NumberOfProcessors");
                        s.CSPartOfDomain = ReadStringValue(mo, "PartOfDomain");
                        s.CSTotalPhysicalMemory = ReadStringValue(mo, "TotalPhysicalMemory");
                        s.CSInfraredSupported = ReadStringValue(mo, "InfraredSupported");
                    }

                }

                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM CIM_DISPLAY"))
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        s.DispAvailability = ReadStringValue(mo, "Availability");
                        s.DispCaption = ReadStringValue(mo, "Caption");
                        s.DispDescription = ReadStringValue(mo, "Description");
                        s.DispDeviceID = ReadStringValue(mo, "DeviceID");
                        s.DspManufacturer = ReadStringValue(mo, "Manufacturer");
                        s.DispMonitorType = ReadStringValue(mo, "MonitorType");
                    }

                }

                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM CIM_KEYBOARD"))
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        s.KeyCaption = ReadStringValue(mo, "Caption");
                        s.KeyDescription = ReadStringValue(mo, "Description");
                        s.KeyLayout = ReadStringValue(mo, "Layout");
                        s.KeyName = ReadStringValue(mo, "Name");
                    }

                }

                using (ManagementClass mc = new ManagementClass("Win32_VideoController"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.GraphicCardName = ReadStringValue(mo, "Name");
                            s.GraphicStatus = ReadStringValue(mo, "Status");
                            s.GraphicDeviceID = ReadStringValue(mo, "DeviceID");
                            // AdapterRAM is stored as text rather than parsed, so the caller gets
                            // the raw number string, or an empty string when it is absent.
                            s.GraphicAdapterRam = ReadStringValue(mo, "AdapterRAM");
                            s.GraphicAdapterDACType = ReadStringValue(mo, "AdapterDACType");
                            s.VideoProcessor = ReadStringValue(mo, "VideoProcessor");
                            s.VideoArchitecture = ReadStringValue(mo, "VideoArchitecture");
                            s.VideoMemoryType = ReadStringValue(mo, "VideoMemoryType");
                        }
                    }
                }

                // The assessment scores are kept as strings, and a machine with no assessment
                // instance leaves every St field at its default.
                using (ManagementClass mc = new ManagementClass("Win32_WinSAT"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.StCPUScore = ReadStringValue(mo, "CPUScore");
                            s.StD3DScore = ReadStringValue(mo, "D3DScore");
                            s.StDiskScore = ReadStringValue(mo, "DiskScore");
                            s.StGraphicsScore = ReadStringValue(mo, "GraphicsScore");
                            s.StMemoryScore = ReadStringValue(mo, "MemoryScore");
                            s.StWinSPRLevel = ReadStringValue(mo, "WinSPRLevel");
                        }
                    }
                }

                using (ManagementClass mc = new ManagementClass("Win32_DisplayControllerConfiguration"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            // Integer fields go through ReadIntValue, so a resolution of 0 means
                            // the property was absent or unreadable as well as a real zero.
                            s.BitsPerPixel = ReadIntValue(mo, "BitsPerPixel");
                            s.HorizontalResolution = ReadIntValue(mo, "HorizontalResolution");
                            s.VerticalResolution = ReadIntValue(mo, "VerticalResolution");
                            s.VideoMode = ReadStringValue(mo, "VideoMode");
                            s.RefreshRate = ReadIntValue(mo, "RefreshRate");
                        }
                    }
                }

                // On a machine with no battery, Count is 0 and every battery field keeps its
                // default.
                using (ManagementClass mc = new ManagementClass("Win32_Battery"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.BatteryName = ReadStringValue(mo, "Name");
                            s.BatteryStatus = ReadIntValue(mo, "BatteryStatus");
                            s.BatteryCaption = ReadStringValue(mo, "Caption");
                            s.BattDesignVoltage = ReadInt64Value(mo, "DesignVoltage");
                            s.BatteryID = ReadStringValue(mo, "DeviceID");
                            s.BattEstimatedChargeRemaining = ReadIntValue(mo, "EstimatedChargeRemaining");
                            s.BattEstimatedRunTime = ReadIntValue(mo, "EstimatedRunTime");
                        }
                    }
                }

                using (ManagementClass mc = new ManagementClass("Win32_SystemEnclosure"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();
                    if (moc.Count != 0)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            s.SMBIOSAssetTag = ReadStringValue(mo, "SMBIOSAssetTag");
                            s.Tag = ReadStringValue(mo, "Tag");
                            // ChassisTypes arrives as an array, and ReadIntValue keeps only its
                            // first element, so a chassis listing several types reports just the
                            // first.
                            s.ChassisTypes = ReadIntValue(mo, "ChassisTypes");
                        }
                    }
                }

                // Current Windows has no activation class: the query throws, the activation fields
                // stay at their defaults, and the location is still read.
                try
                {
                    using (ManagementClass mc = new ManagementClass("Win32_WindowsProductActivation"))
                    {
                        ManagementObjectCollection moc = mc.GetInstances();
                        if (moc.Count != 0)
                        {
                            foreach (ManagementObject mo in mc.GetInstances())
                            {
                                // Uses ReadIntValue like the other integer fields, so any value
                                // that cannot be read comes back as 0.
                                s.ActivationRequired = ReadIntValue(mo, "ActivationRequired");
                                s.RemainingGracePeriod = ReadIntValue(mo, "RemainingGracePeriod");
                            }
                        }
                    }
                }
                catch (ManagementException) { }

                // Location is read last, so it is attempted only if every earlier query succeeded or
                // its class was the absent activation class.
                s.LatLong = GetLatLong();
            }
            catch { }

            return s;
        }

        private HardwareTreeNode GetCpuNode()
        {
            // Matches on the enum name's text, so a node whose Type is exactly "Cpu" qualifies.
            // With nodes typed Motherboard, Cpu and Cpu, the first Cpu node is returned, and null
            // is returned when none match.
            return nodes.FirstOrDefault(n => n.Type == HardwareType.Cpu.ToString());
        }

        /// <summary>
        /// Memory is the percentage of visible memory that is not free.
        /// </summary>
        private Co2Info GetCo2Info()
        {
            // There is no try block here, so an exception from the WMI reads below leaves
            // GetDynamicInfo without a result.
            var co2Info = new Co2Info();
            HardwareTreeNode cpu = GetCpuNode();
            if (cpu != null)
            {
                // The name and the CO2 and power totals come only from the CPU node; without one
                // they keep their defaults while the WMI figures below are still read.
                co2Info.Name = cpu.Name;
                co2Info.Value = cpu.TotalCo2;
                co2Info.Power = cpu.TotalPower;
            }
            co2Info.Load = Convert.ToDouble(AuditHardwareService.ReadFirst("Win32_Processor", "LoadPercentage"));
            double total = Convert.ToDouble(AuditHardwareService.ReadFirst("Win32_OperatingSystem", "TotalVisibleMemorySize"));
            double free = Convert.ToDouble(AuditHardwareService.ReadFirst("Win32_OperatingSystem", "FreePhysicalMemory"));
            // Worked example: with a total of 16,000,000 KB and 4,000,000 KB free, the result is
            // 12,000,000 × 100 / 16,000,000 = 75. All the arithmetic is in double, so a total that
            // reads as 0 yields NaN or infinity instead of throwing.
            co2Info.Memory = (total - free) * 100 / total;
            co2Info.CPUCurrentClockSpeed = AuditHardwareService.GetCPUCurrentClockSpeed();

            return co2Info;
        }

        private List<TemperatureInfo> GetTempInfo()
        {
            var tempInfoList = new List<TemperatureInfo>();
            // Flattens the temperature sensors of every node in node order. Invariant formatting
            // keeps the decimal point fixed, so 45.5 is always written "45.5" and never "45,5",
            // whatever the user's locale.
            foreach (SensorTreeNode sensor in nodes.SelectMany(n => n.TemperatureSensors))
            {
                tempInfoList.Add(new TemperatureInfo()
                {
                    Name = sensor.Name,
                    MinValue = sensor.Min.ToString(CultureInfo.InvariantCulture),
                    MaxValue = sensor.Max.ToString(CultureInfo.InvariantCulture),
                    Value = sensor.Value.ToString(CultureInfo.InvariantCulture),
                });
            }

            return tempInfoList;
        }

        private List<PowerInfo> GetPowerInfo()
        {
            var powerInfoList = new List<PowerInfo>();
            // Same flattening as the temperature list, but taken from PowerSensors, and the
            // reading goes into CurrentValue instead of Value.
            foreach (SensorTreeNode sensor in nodes.SelectMany(n => n.PowerSensors))
            {
                powerInfoList.Add(new PowerInfo()
                {
                    Name = sensor.Name,
                    MinValue = sensor.Min.ToString(CultureInfo.InvariantCulture),
                    MaxValue = sensor.Max.ToString(CultureInfo.InvariantCulture),
                    CurrentValue = sensor.Value.ToString(CultureInfo.InvariantCulture),
                });
            }

            return powerInfoList;
        }

        private string GetLatLong()
        {
            // Created and disposed within each call, so each static snapshot makes a fresh
            // location attempt.
            GeoCoordinateWatcher Watcher = new GeoCoordinateWatcher();
            string latlon = "Unable to get Location";
            // Passing false means a permission prompt is not suppressed. The call waits at most
            // one second, and its bool result is ignored because the position is checked below.
            Watcher.TryStart(false, TimeSpan.FromMilliseconds(1000));

            // The location is taken before the watcher is disposed; if no fix arrived within the
            // timeout, IsUnknown is true.
            GeoCoordinate Geo = Watcher.Position.Location;
            Watcher.Dispose();


            if (!Geo.IsUnknown)
            {
                // Formatted with the current culture, so a fix gives "48.137/11.575" in an English
                // locale but "48,137/11,575" where the comma is the decimal separator.
                latlon = Geo.Latitude.ToString() + "/" + Geo.Longitude.ToString();
            }
            return latlon;
        }

        private string ReadStringValue(ManagementBaseObject mo, string propName)
        {
            try
            {
                // A missing property throws from the indexer and a null one throws on ToString;
                // both are caught, so an empty string means either absent or null.
                return mo[propName].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Never throws. An array, such as ChassisTypes, gives its first element. A missing, null,
        /// empty, non-numeric or out-of-range value gives 0, so 0 cannot be told apart from a real
        /// zero reading.
        /// </summary>
        private int ReadIntValue(ManagementObject mo, string propName)
        {
            try
            {
                object value = mo[propName];
                if (value is Array)
                    value = ((Array)value).GetValue(0);
                // Parsing goes through text, so WMI values of any integer type are accepted as
                // long as they fit in an int.
                return int.Parse(value.ToString());
            }
            catch
            {
                return 0;
            }
        }

        private long ReadInt64Value(ManagementObject mo, string propName)
        {
            try
            {
                // Unlike ReadIntValue, an array is not unwrapped. Its ToString text does not
                // parse, so it gives 0, as do missing, null and out-of-range values.
                return long.Parse(mo[propName].ToString());
            }
            catch
            {
                return 0;
            }
        }
    }
}
