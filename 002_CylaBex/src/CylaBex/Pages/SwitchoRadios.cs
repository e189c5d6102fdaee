/*
 * Runs the radio panel's settings page: its connection status, its serial port and its barometric
 * pressure units. Port selection works as on the lights page, through the config key
 * SwitchoRadios_port. Choosing a unit stores its code in ConfigManager, writes it to VFData's
 * RADIOS_BARO_UNITS and updates the label. UpdateConnectedDevicesLabels reads the unit back from
 * VFData whenever the device status changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using System.Diagnostics;
using System.Linq;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using VFConnect.Models;
using CylaBex.Config;
using ZalneRix.Models.VFHardware.Models;
using System.Reactive.Subjects;
using CylaBex.Views;
using System.Text.RegularExpressions;

namespace CylaBex.Pages
{
    public class SwitchoRadios : VFGenericPage
    {
        private readonly Subject<string> _txtStatus = new Subject<string>();
        private readonly Subject<double> _cardStatusOpacity = new Subject<double>();
        private readonly Subject<string> _txtCurrentBaroUnits = new Subject<string>();

        public SwitchoRadios()
        {
            this.InitializeComponent();
            var availablePorts = this.Find<ComboBox>("availablePorts");
            availablePorts.ItemsSource = SerialManager.GetAvailableCOMPorts()
                .Select((COMPort item) => item.PortName).ToList();
            availablePorts.SelectedItem = GetSelectedPort();
            this.FindControl<TextBlock>("txtStatus").Bind(TextBlock.TextProperty, _txtStatus);
            this.FindControl<TextBlock>("txtCurrentBaroUnits").Bind(TextBlock.TextProperty, _txtCurrentBaroUnits);
            this.FindControl<Border>("cardStatus").Bind(Visual.OpacityProperty, _cardStatusOpacity);
            // Pushes the first values after binding. This also fills the units label, which
            // nothing else in the constructor sets.
            UpdateConnectedDevicesLabels();
            SerialManager.OnDevicesStatusChanged += UpdateConnectedDevicesLabels;
        }

        public override void Dispose()
        {
            SerialManager.OnDevicesStatusChanged -= UpdateConnectedDevicesLabels;
            base.Dispose();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        private string GetSelectedPort()
        {
            foreach (COMPort item in SerialManager.GetAvailableCOMPorts())
            {
                // Rebuilds the port name from the stored number, so a saved 5 matches "COM5". No
                // match returns null and leaves the box unselected.
                if (item.PortName == "COM" + ConfigManager.getInt("SwitchoRadios_port").ToString())
                {
                    return item.PortName;
                }
            }

            return null;
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName =
                    "https://downloads.example/docs/switcho_radios/latest/switcho_radios_user's_manual.pdf",
                UseShellExecute = true
            };

            MainView.OpenUsersManual(processStartInfo);
        }

        private void OnPortsSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var availablePorts = this.Find<ComboBox>("availablePorts");
            var selectedIndex = availablePorts.SelectedItem;
            if (selectedIndex != null)
            {
                // Takes the first run of digits in the name, e.g. "COM5" gives 5.
                int port_number = int.Parse(Regex.Match(selectedIndex.ToString(), @"\d+").Value);
                ConfigManager.set("SwitchoRadios_port", port_number, true);
            }
        }

        /// <summary>
        /// Code 0 means hPa. The same code goes to the config and to VFData, and
        /// UpdateConnectedDevicesLabels maps it back to the label text.
        /// </summary>
        private void OnConfigBaroUnitsHpa(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("SwitchoRadios_baroUnits", 0, true);
            VFData.Write(VFData.VFVar.RADIOS_BARO_UNITS, 0f, false);
            _txtCurrentBaroUnits.OnNext("HPA");
        }

        /// <summary>
        /// Code 1 means inches of mercury. It is the only value UpdateConnectedDevicesLabels shows
        /// as "InGH".
        /// </summary>
        private void OnConfigBaroUnitsInGH(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("SwitchoRadios_baroUnits", 1, true);
            VFData.Write(VFData.VFVar.RADIOS_BARO_UNITS, 1f, false);
            _txtCurrentBaroUnits.OnNext("InGH");
        }
        private void UpdateConnectedDevicesLabels()
        {
            _txtStatus.OnNext(SerialManager.GetSwitchoRadios().IsConnected() ? "Connected" : "Not connected");
            _cardStatusOpacity.OnNext(SerialManager.GetSwitchoRadios().IsConnected() ? 1.0 : 0.3);
            // Any value other than exactly 1 shows "HPA".
            _txtCurrentBaroUnits.OnNext(VFData.GetFloat(VFData.VFVar.RADIOS_BARO_UNITS) == 1 ? "InGH" : "HPA");
        }

        /// <summary>
        /// Does nothing on this page; status updates arrive through OnDevicesStatusChanged instead.
        /// </summary>
        protected override void timer_callback(object? sender, EventArgs e)
        {
        }
    }
}
