/*
 * Wraps LibreHardwareMonitor hardware and sensors in objects that a WPF view can bind to. A
 * HardwareTreeNode owns three sensor collections and, for CPU hardware only, a Metrics collection
 * that holds a single MetricsNode row after construction and after each Update. Update refreshes
 * the hardware and replaces that row with a new snapshot. SensorTreeNode copies one sensor's
 * readings on construction and on each Update, MetricsNode stores one set of run-time, power, CO2
 * and speed figures, and Co2emission holds a counter that grows by one per Update. Every class
 * sets its properties through an identical SetField helper that raises PropertyChanged only when a
 * value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LibreHardwareMonitor.Hardware;
using Newtonsoft.Json;

namespace TemperatureIconMeterWPF
{
    internal class HardwareTreeNode
    {
        /// <summary>
        /// This is the wrapped library object; Name and Type read from it on every access, so they
        /// follow the hardware instead of a stored copy.
        /// </summary>
        private readonly IHardware hardware;

        public HardwareTreeNode(IHardware hardware)
        {
            this.hardware = hardware;
            this.Sensors = new ObservableCollection<SensorTreeNode>();
            this.TemperatureSensors = new ObservableCollection<SensorTreeNode>();
            this.PowerSensors = new ObservableCollection<SensorTreeNode>();
            // Only CPU hardware gets a Metrics collection; for every other hardware type Metrics
            // stays null, so callers must check before using it.
            if (hardware.HardwareType == HardwareType.Cpu)
            {
                this.Metrics = new ObservableCollection<MetricsNode>();
                this.Metrics.Clear();
                // Field initializers have already run, so every figure passed here is still 0, and
                // the first row stays all zeroes until Update replaces it.
                this.Metrics.Add(new MetricsNode(this.WorkingSecs, _currentSecs, TotalPower, TotalCo2, CPUSpeed));
            }
        }

        public string Name
        {
            get { return hardware.Name; }
        }

        public string Type
        {
            get { return hardware.HardwareType.ToString(); }
        }

        private float _totalPower = 0;
        public float TotalPower
        {
            get { return _totalPower; }
            set { SetField(ref _totalPower, value); }
        }

        private float _co2Total = 0;
        public float TotalCo2
        {
            get { return _co2Total; }
            set { SetField(ref _co2Total, value); }
        }

        private ulong _workingSecs = 0;
        public ulong WorkingSecs
        {
            get { return _workingSecs; }
            set { SetField(ref _workingSecs, value); }
        }

        private ulong _currentSecs = 0;
        public ulong CurrentSecs
        {
            get { return _currentSecs; }
            set { SetField(ref _currentSecs, value); }
        }

        private double _cpuSpeed = 0;
        public double CPUSpeed
        {
            get { return _cpuSpeed; }
            set { SetField(ref _cpuSpeed, value); }
        }

        /// <summary>
        /// Read from the COMPUTERNAME environment variable on each access; it is null when the
        /// variable is not set.
        /// </summary>
        public string ComputerName
        {
            get
            {
                return Environment.GetEnvironmentVariable("COMPUTERNAME");
            }
        }

        /// <summary>
        /// The sensor collections start empty and are filled by other code; their setters are
        /// private, so the collection instances themselves are only assigned in the constructor.
        /// </summary>
        public ObservableCollection<SensorTreeNode> Sensors { get; private set; }
        public ObservableCollection<SensorTreeNode> TemperatureSensors { get; private set; }
        public ObservableCollection<SensorTreeNode> PowerSensors { get; private set; }
        public ObservableCollection<MetricsNode> Metrics { get; private set; }

        /// <summary>
        /// The new row takes power, CO2 and speed from the arguments, and takes working and current
        /// seconds from this node's properties.
        /// </summary>
        public void Update(float totalPower, float totalCo2, double cpuSpeed)
        {
            // Refreshes the library's readings first; the sensor nodes in the collections are not
            // refreshed here, so their own Update must still be called.
            this.hardware.Update();

            if (hardware.HardwareType == HardwareType.Cpu)
            {
                // Clearing the collection and adding a new row, instead of changing the old one,
                // makes the collection raise change notifications for the replaced row.
                this.Metrics.Clear();
                this.Metrics.Add(new MetricsNode(this.WorkingSecs, this.CurrentSecs, totalPower, totalCo2, cpuSpeed));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares with the type's default equality comparer and returns without notifying when
        /// the value is unchanged, so setting TotalPower to 5 when it is already 5 raises nothing.
        /// CallerMemberName supplies the property name from the calling setter.
        /// </summary>
        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Holds a value that starts at 10 and grows by one on each Update, so three calls leave Max at
    /// 13. It also holds a label and a link to its parent hardware node.
    /// </summary>
    class Co2emission
    {
        private readonly HardwareTreeNode _parent;
        public Co2emission(HardwareTreeNode parent)
        {
            this._parent = parent;
            _co2value = 10;
            _displayName = "Co2 Sensor";
        }

        private double _co2value = 10;
        public double Max
        {
            get { return _co2value; }
            // The setter is private, so after the constructor, Update is the only way the value
            // changes.
            private set { SetField(ref _co2value, value); }
        }

        public HardwareTreeNode Parent
        {
            get { return _parent; }
        }

        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set { SetField(ref _displayName, value); }
        }

        public void Update()
        {
            Max = Max + 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A single snapshot row for the CPU Metrics collection; its label is fixed and has no setter.
    /// </summary>
    class MetricsNode : INotifyPropertyChanged
    {
        String _displayName = String.Empty;
        public string DisplayName
        {
            get { return _displayName; }
        }

        private ulong _ulWorkingSecs = 0;
        public ulong WorkingSecsUL
        {
            get { return _ulWorkingSecs; }
            private set { SetField(ref _ulWorkingSecs, value); }
        }

        /// <summary>
        /// Converts the stored seconds to a TimeSpan, so 3700 seconds become 1 hour, 1 minute and
        /// 40 seconds.
        /// </summary>
        public TimeSpan WorkingTime
        {
            get { return TimeSpan.FromSeconds(_ulWorkingSecs); }
        }

        public TimeSpan CurrentTime
        {
            get { return TimeSpan.FromSeconds(_ulCurrentSecs); }
        }

        private ulong _ulCurrentSecs = 0;
        public ulong CurrentSecsUL
        {
            get { return _ulCurrentSecs; }
            private set { SetField(ref _ulCurrentSecs, value); }
        }

        private float _totalPower = 0;
        public float TotalPower
        {
            get { return _totalPower; }
            private set { SetField(ref _totalPower, value); }
        }

        private float _totalCo2 = 0;
        public float TotalCo2
        {
            get { return _totalCo2; }
            private set { SetField(ref _totalCo2, value); }
        }

        private double _cpuSpeed = 0;
        public double CpuSpeed
        {
            get { return _cpuSpeed; }
            private set { SetField(ref _cpuSpeed, value); }
        }

        public MetricsNode()
        {
            this._displayName = "Working Hrs: ";
            this._ulWorkingSecs = 0;
            this._ulCurrentSecs = 0;
            this._totalCo2 = 0;
            this._totalPower = 0;
            _cpuSpeed = 0;
        }

        /// <summary>
        /// Assigns the fields directly, so creating a row raises no PropertyChanged events.
        /// </summary>
        public MetricsNode(ulong total, ulong current, float power, float co2, double cpuSpeed)
        {
            this._displayName = "Working Hrs: ";
            this._ulWorkingSecs = total;
            this._ulCurrentSecs = current;
            this._totalPower = power;
            this._totalCo2 = co2;
            this._cpuSpeed = cpuSpeed;
        }

        /// <summary>
        /// Goes through the private setters, so only the figures that differ from the current ones
        /// raise PropertyChanged.
        /// </summary>
        public void Update(ulong Working, ulong Current, float power, float co2, double cpuSpeed)
        {
            WorkingSecsUL = Working;
            CurrentSecsUL = Current;
            TotalPower = power;
            TotalCo2 = co2;
            CpuSpeed = cpuSpeed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Wraps one LibreHardwareMonitor sensor of a HardwareTreeNode. The readings are copied when
    /// the node is made and on each Update; a sensor with no reading shows 0.
    /// </summary>
    internal class SensorTreeNode : INotifyPropertyChanged
    {
        private readonly ISensor sensor;
        private readonly HardwareTreeNode _parent;

        public SensorTreeNode(ISensor sensor, HardwareTreeNode parent)
        {
            this.sensor = sensor;
            this._parent = parent;
            // The label starts as the sensor's name and may be changed apart from it.
            this._displayName = sensor.Name;
            // Calling Update here fills Value, Min and Max at once, so a new node shows the
            // sensor's readings rather than the initial zeroes.
            this.Update();
        }

        public HardwareTreeNode Parent
        {
            get { return _parent; }
        }

        public string Name
        {
            get { return sensor.Name; }
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetField(ref _displayName, value); }
        }

        private float _value = 0;
        public float Value
        {
            get { return _value; }
            private set { SetField(ref _value, value); }
        }

        private float _min = 0;
        public float Min
        {
            get { return _min; }
            private set { SetField(ref _min, value); }
        }

        private float _max = 0;
        public float Max
        {
            get { return _max; }
            private set { SetField(ref _max, value); }
        }

        public void Update()
        {
            // Each assignment raises PropertyChanged only when the reading differs from the stored
            // one.
            Value = sensor.Value.GetValueOrDefault();
            Min = sensor.Min.GetValueOrDefault();
            Max = sensor.Max.GetValueOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
