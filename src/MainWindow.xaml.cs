/*
 * Opens the hardware before the constructor body runs, because the monitor field is built by its
 * initializer. The constructor then binds the monitor's nodes to the list and hands the same nodes
 * to an Inventory, whose static facts are logged once as JSON. Two DispatcherTimers drive the
 * rest: one refreshes the readings on the UI thread, and the other periodically gathers dynamic
 * info and sends it through WebService. Closing the window stops both timers before it closes the
 * monitor.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using TemperatureIconMeterWPF.Services;

namespace TemperatureIconMeterWPF
{
    public partial class MainWindow : Window
    {
        private readonly HardwareMonitor monitor = new HardwareMonitor();
        private readonly Inventory inventory;
        private readonly DispatcherTimer updateTimer = new DispatcherTimer();
        private readonly DispatcherTimer sendTimer = new DispatcherTimer();

        public MainWindow()
        {
            // NodeList exists only after InitializeComponent has built the XAML, so it must be
            // bound after this call.
            this.InitializeComponent();
            this.NodeList.ItemsSource = this.monitor.Nodes;
            this.inventory = new Inventory(this.monitor.Nodes);
            Globals.Logger.Info(JsonConvert.SerializeObject(this.inventory.GetStaticInfo()));

            this.updateTimer.Interval = TimeSpan.FromSeconds(Constants.DynamicInterval);
            this.updateTimer.Tick += (sender, e) => this.monitor.Update();
            this.updateTimer.Start();

            // The reading is gathered and sent off the UI thread.
            this.sendTimer.Interval = TimeSpan.FromSeconds(Constants.SendIntervalSeconds);
            this.sendTimer.Tick += (sender, e) => Task.Run(() => WebService.Instance.SendDynamicInfo(this.inventory.GetDynamicInfo()));
            this.sendTimer.Start();
        }

        private void ButtonAbout_Click(object sender, RoutedEventArgs e)
        {
            new AboutBox { Owner = this }.ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The timers stop first so that no later tick updates a monitor whose Computer is
            // already closed.
            this.updateTimer.Stop();
            this.sendTimer.Stop();
            this.monitor.Close();
        }
    }
}
