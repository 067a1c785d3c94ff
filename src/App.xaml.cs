using System.Windows;

namespace TemperatureIconMeterWPF
{
    public partial class App : Application
    {
    }
}
