/*
 * Shows the light panel's settings page: which function each of eleven switches has, whether the
 * panel is connected, and which serial port it uses. Each label's text and the status card's
 * opacity is fed by its own Subject, which the constructor binds to a named XAML control. The
 * update methods then push values into those Subjects, once at start and again whenever
 * ConfigManager or SerialManager raise their change events. The port drop-down lists the available
 * COM port names and preselects the saved one. The save button stores the number of the chosen
 * port back into the config.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using VFConnect.Models;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using ZalneRix.Models.VFHardware.Models;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class SwitchoLights : VFGenericPage
    {
        /// <summary>
        /// Fed by timer_callback with the device's data dictionary as text.
        /// </summary>
        private Subject<string> txtSwitchoLightsDataRecievedValue = new Subject<string>();
        /// <summary>
        /// There is one Subject per switch label. A Subject keeps no last value, so anything pushed
        /// before its control is bound is lost; that is why binding comes before the first update.
        /// </summary>
        private readonly Subject<string> _txtPanelLight = new Subject<string>();
        private readonly Subject<string> _txtBeaconLights = new Subject<string>();
        private readonly Subject<string> _txtLandingLights = new Subject<string>();
        private readonly Subject<string> _txtTaxiLights = new Subject<string>();
        private readonly Subject<string> _txtNavLights = new Subject<string>();
        private readonly Subject<string> _txtStrobeLights = new Subject<string>();
        private readonly Subject<string> _txtRecognLights = new Subject<string>();
        private readonly Subject<string> _txtPitotHeat = new Subject<string>();
        private readonly Subject<string> _txtFuelPumpLeft = new Subject<string>();
        private readonly Subject<string> _txtFuelPumpRight = new Subject<string>();
        private readonly Subject<string> _txtPropDeice = new Subject<string>();
        /// <summary>
        /// Status text and status-card opacity, both set by UpdateConnectedDevicesLabels.
        /// </summary>
        private readonly Subject<string> _txtStatus = new Subject<string>();
        private readonly Subject<double> _cardStatusOpacity = new Subject<double>();

        public SwitchoLights()
        {
            this.InitializeComponent();

            var availablePorts = this.Find<ComboBox>("availablePorts");
            // Fills the drop-down with port names only, e.g. "COM3", which GetSelectedPort and
            // OnSaveButtonClick then match and parse.
            availablePorts.ItemsSource = SerialManager.GetAvailableCOMPorts()
                .Select((ZalneRix.Models.VFHardware.Models.COMPort item) => item.PortName).ToList();
            // This is null when the saved port is not among the available ones, and the box is
            // then left unselected.
            availablePorts.SelectedItem = GetSelectedPort();
            this.FindControl<TextBlock>("txtPanelLight").Bind(TextBlock.TextProperty, _txtPanelLight);
            this.FindControl<TextBlock>("txtBeaconLights").Bind(TextBlock.TextProperty, _txtBeaconLights);
            this.FindControl<TextBlock>("txtLandingLights").Bind(TextBlock.TextProperty, _txtLandingLights);
            this.FindControl<TextBlock>("txtTaxiLights").Bind(TextBlock.TextProperty, _txtTaxiLights);
            this.FindControl<TextBlock>("txtNavLights").Bind(TextBlock.TextProperty, _txtNavLights);
            this.FindControl<TextBlock>("txtStrobeLights").Bind(TextBlock.TextProperty, _txtStrobeLights);
            this.FindControl<TextBlock>("txtRecognLights").Bind(TextBlock.TextProperty, _txtRecognLights);
            this.FindControl<TextBlock>("txtPitotHeat").Bind(TextBlock.TextProperty, _txtPitotHeat);
            this.FindControl<TextBlock>("txtFuelPumpLeft").Bind(TextBlock.TextProperty, _txtFuelPumpLeft);
            this.FindControl<TextBlock>("txtFuelPumpRight").Bind(TextBlock.TextProperty, _txtFuelPumpRight);
            this.FindControl<TextBlock>("txtPropDeice").Bind(TextBlock.TextProperty, _txtPropDeice);
            this.FindControl<TextBlock>("txtStatus").Bind(TextBlock.TextProperty, _txtStatus);
            this.FindControl<Border>("cardStatus").Bind(Visual.OpacityProperty, _cardStatusOpacity);
            // Pushes the first values. It must run after the Bind calls above, or they would be
            // dropped.
            UpdateFunctionLabels();
            UpdateConnectedDevicesLabels();
            // Keeps the labels current when the saved function mapping or the device's connection
            // changes later.
            ConfigManager.OnConfigChanged += UpdateFunctionLabels;
            SerialManager.OnDevicesStatusChanged += UpdateConnectedDevicesLabels;
        }

        public override void Dispose()
        {
            ConfigManager.OnConfigChanged -= UpdateFunctionLabels;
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
            foreach (ZalneRix.Models.VFHardware.Models.COMPort item in SerialManager.GetAvailableCOMPorts())
            {
                // The config holds only the port number, so the name is rebuilt from it: a saved 3
                // matches "COM3".
                if (item.PortName == "COM" + ConfigManager.getInt("SwitchoLights_port").ToString())
                {
                    return item.PortName;
                }
            }

            return null;
        }


        private void OnSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var availablePorts = this.Find<ComboBox>("availablePorts");
            var selectedIndex = availablePorts.SelectedItem;
            if (selectedIndex != null)
            {
                // Takes the first run of digits in the chosen name, so "COM12" is saved as 12;
                // GetSelectedPort turns it back into a name on the next load.
                int port_number = int.Parse(Regex.Match(selectedIndex.ToString(), @"\d+").Value);
                ConfigManager.set("SwitchoLights_port", port_number, true);
            }
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the operating system open the manual's web address with its
            // default handler; without it, Process.Start on .NET Core would try to run the address
            // as an executable.
            var processStartInfo = new ProcessStartInfo
            {
                FileName =
                    "https://downloads.example/docs/switcho_lights/latest/switcho_lights_user's_manual.pdf",
                UseShellExecute = true
            };

            MainView.OpenUsersManual(processStartInfo);
        }

        /// <summary>
        /// Reads each switch's stored function code and shows that function's name. A switch and
        /// its function are separate, so the panel-light switch shows "TAXI" if its setting is 3.
        /// </summary>
        private void UpdateFunctionLabels()
        {
            _txtPanelLight.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_panelLightFunction")));
            _txtBeaconLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_beaconLightsFunction")));
            _txtLandingLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_landingLightsFunction")));
            _txtTaxiLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_taxiLightsFunction")));
            _txtNavLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_navLightsFunction")));
            _txtStrobeLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_strobeLightsFunction")));
            _txtRecognLights.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_recognLightsFunction")));
            _txtPitotHeat.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_pitotHeatFunction")));
            _txtFuelPumpLeft.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_fuelPumpLeftFunction")));
            _txtFuelPumpRight.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_fuelPumpRightFunction")));
            _txtPropDeice.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoLights_propDeiceFunction")));
        }

        private void UpdateConnectedDevicesLabels()
        {
            _txtStatus.OnNext(SerialManager.GetSwitchoLights().IsConnected() ? "Connected" : "Not connected");
            // Full opacity when connected, and 0.3 to dim the card when not.
            _cardStatusOpacity.OnNext(SerialManager.GetSwitchoLights().IsConnected() ? 1.0 : 0.3);
        }

        /// <summary>
        /// Maps codes 0 to 10 to short labels. The \n splits two-word names over two lines, and any
        /// other code falls to default and leaves the label blank.
        /// </summary>
        private string GetFunctionName(int function)
        {
            var funcName = "";
            switch (function)
            {
                case 0:
                    funcName = "PANEL\nLIGHT";
                    break;
                case 1:
                    funcName = "BEACON";
                    break;
                case 2:
                    funcName = "LAND";
                    break;
                case 3:
                    funcName = "TAXI";
                    break;
                case 4:
                    funcName = "NAV";
                    break;
                case 5:
                    funcName = "STROBE";
                    break;
                case 6:
                    funcName = "RECOGN";
                    break;
                case 7:
                    funcName = "PITOT\nHEAT";
                    break;
                case 8:
                    funcName = "PUMP-L";
                    break;
                case 9:
                    funcName = "PUMP-R";
                    break;
                case 10:
                    funcName = "DE-ICE";
                    break;
                default:
                    break;
            }

            return funcName;
        }

        /// <summary>
        /// Formats the light device's data dictionary as text and pushes it into
        /// txtSwitchoLightsDataRecievedValue.
        /// </summary>
        protected override void timer_callback(object? sender, EventArgs e)
        {
            txtSwitchoLightsDataRecievedValue.OnNext(SerialManager.GetSwitchoLights().DictionaryToString(SerialManager.GetSwitchoLights().data));
        }
    }
}
