using System;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace TemperatureIconMeterWPF
{
    public partial class MainWindow : Window
    {
        private readonly HardwareMonitor monitor = new HardwareMonitor();
        private readonly DispatcherTimer updateTimer = new DispatcherTimer();

        public MainWindow()
        {
            this.InitializeComponent();
            this.NodeList.ItemsSource = this.monitor.Nodes;
            Globals.Logger.Info(JsonConvert.SerializeObject(new Inventory().GetStaticInfo()));

            this.updateTimer.Interval = TimeSpan.FromSeconds(Constants.DynamicInterval);
            this.updateTimer.Tick += (sender, e) => this.monitor.Update();
            this.updateTimer.Start();
        }

        private void ButtonAbout_Click(object sender, RoutedEventArgs e)
        {
            new AboutBox { Owner = this }.ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.updateTimer.Stop();
            this.monitor.Close();
        }
    }
}
