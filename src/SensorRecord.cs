using System;
using System.Media;
using System.Printing;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using LibreHardwareMonitor.Hardware;
using System.Windows.Controls;
using Microsoft.Win32;
using NLog;
using InfluxDB.Client;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Core;
using InfluxDB.Client.Writes;
using System.IO.Ports;
using System.Device.Location;
using Microsoft.Win32.TaskScheduler;
using System.Security.Principal;
using System.Windows.Controls.Primitives;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics.Tracing;
using LiteDB;
using System.Security.Policy;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Net.NetworkInformation;
using System.Management;
using Newtonsoft.Json.Linq;
using TemperatureIconMeterWPF.Services;
using System.Runtime.InteropServices.ComTypes;
using System.Dynamic;
using System.Net.Sockets;
using System.Threading.Channels;
using System.Windows.Threading;


namespace TemperatureIconMeterWPF
{
    /// <summary>
    /// The parameterless constructor and public setters let the record be rebuilt when it is loaded
    /// from disk.
    /// </summary>
    [Serializable] // enables this class to be serialized and saved to disk
    public class SensorRecord
    {
        public SensorRecord()
        {
        }

        /// <summary>
        /// Values are stored as given. Nothing is checked for null or for duplicates.
        /// </summary>
        public SensorRecord(string hardwareName, string sensorName, bool isSelected, string displayName)
        {
            this.HardwareName = hardwareName;
            this.SensorName = sensorName;
            this.IsSelected = isSelected;
            this.DisplayName = displayName;
        }
        public string HardwareName { get; set; }// the name of the piece of hardware the sensor is embedded in
        public string SensorName { get; set; } // the name of the particular sensor
        public bool IsSelected { get; set; } // keeping track of whether a user has favorited a particular sensor or not
        /// <summary>
        /// Label shown to the user, separate from the hardware-reported sensor name so it can be
        /// renamed without losing the sensor's identity.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
