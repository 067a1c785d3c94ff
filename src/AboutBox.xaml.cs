/*
 * Shows an About window whose title and labels are filled once, in the constructor, from localized
 * resource strings and from attributes of the running assembly. Each assembly getter reads the
 * first matching attribute and returns an empty string when there is none. The title getter is the
 * exception: it falls back to the assembly's file name. The close button shuts the window, and a
 * hyperlink click is handed to the operating system instead of being navigated inside the window.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using TemperatureIconMeterWPF.Properties;

namespace TemperatureIconMeterWPF
{
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            // InitializeComponent must run first so the named labels exist before they are
            // assigned.
            this.InitializeComponent();
            this.Title = Properties.Resources.AboutApplication;
            this.LabelProductName.Content = this.AssemblyProduct;
            this.LabelVersion.Content = string.Format("{0} {1}", Properties.Resources.Version, this.AssemblyVersion);
            this.LabelCopyright.Content = this.AssemblyCopyright;
            this.LabelCompanyName.Content = this.AssemblyCompany;
        }

        public string AssemblyTitle
        {
            get
            {
                // Only the first attribute found is used, and an attribute with an empty title
                // counts as missing, so both cases reach the file-name fallback below.
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (customAttributes.Length > 0)
                {
                    AssemblyTitleAttribute title = (AssemblyTitleAttribute)customAttributes[0];
                    if (title.Title != "")
                    {
                        return title.Title;
                    }
                }
                // Takes the file name of the assembly's CodeBase without its extension, so a
                // CodeBase ending in App.exe yields App.
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string AssemblyDescription
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (customAttributes.Length == 0)
                    return "";
                return ((AssemblyDescriptionAttribute)customAttributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (customAttributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)customAttributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (customAttributes.Length == 0)
                    return "";
                return ((AssemblyCopyrightAttribute)customAttributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (customAttributes.Length == 0)
                    return "";
                return ((AssemblyCompanyAttribute)customAttributes[0]).Company;
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to Process.Start, and marking the event handled stops
            // it from being processed further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
