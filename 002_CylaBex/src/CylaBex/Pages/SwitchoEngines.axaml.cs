/*
 * Configures and monitors two devices, an electrical-system panel and an ignition-system panel.
 * Each device gets its own port combo box, filled from the current serial ports and preselected
 * from its saved port number, and its own save button. Labels for the switch functions and for
 * connection status are pushed through Subjects bound to TextBlocks and card opacities. Both
 * refresh methods run once in the constructor and are then subscribed to the configuration-changed
 * and device-status-changed events, so the page follows later changes without polling.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class SwitchoEngines : VFGenericPage
    {
        /// <summary>
        /// One Subject per switch label; each is bound once in the constructor and fed the function
        /// name from UpdateFunctionLabels.
        /// </summary>
        private readonly Subject<string> _txtAvionicsBus1 = new Subject<string>();
        private readonly Subject<string> _txtAvionicsBus2 = new Subject<string>();
        private readonly Subject<string> _txtLeftAlternator = new Subject<string>();
        private readonly Subject<string> _txtBattery = new Subject<string>();
        private readonly Subject<string> _txtRightAlternator = new Subject<string>();
        private readonly Subject<string> _txtTurbopropLeftEngineStart = new Subject<string>();
        private readonly Subject<string> _txtTurbopropLeftEngineAutoIgnition = new Subject<string>();
        private readonly Subject<string> _txtTurbopropRightEngineStart = new Subject<string>();
        private readonly Subject<string> _txtTurbopropRightEngineAutoIgnition = new Subject<string>();

        private readonly Subject<string> _txtElectricalSystemStatus = new Subject<string>();
        private readonly Subject<string> _txtIgnitionSystemStatus = new Subject<string>();

        /// <summary>
        /// Feed the Opacity of each device's status card, so a disconnected device's card is drawn
        /// faded.
        /// </summary>
        private readonly Subject<double> _cardElectricalSystemStatusOpacity = new Subject<double>();
        private readonly Subject<double> _cardIgnitionSystemStatusOpacity = new Subject<double>();
        public SwitchoEngines()
        {
            InitializeComponent();

            var electricalSystemComboBoxPorts = this.Find<ComboBox>("switchoEnginesElectricalSystemAvailablePorts");
            // Each combo box gets its own freshly built list of port names.
            electricalSystemComboBoxPorts.ItemsSource = (SerialManager.GetAvailableCOMPorts()).Select(item => item.PortName).ToList();
            electricalSystemComboBoxPorts.SelectedItem = GetSwitchoEnginesElectricalSystemSelectedPort();

            var ignitionSystemComboBoxPorts = this.Find<ComboBox>("switchoEnginesIgnitionSystemAvailablePorts");
            ignitionSystemComboBoxPorts.ItemsSource = (SerialManager.GetAvailableCOMPorts()).Select(item => item.PortName).ToList();
            ignitionSystemComboBoxPorts.SelectedItem = GetSwitchoEnginesIgnitionSystemSelectedPort();
            
            // Every Subject is bound before UpdateFunctionLabels and UpdateConnectedDevicesLabels
            // first push values, since a Subject does not replay values sent before it had a
            // subscriber.
            this.FindControl<TextBlock>("txtAvionicsBus1").Bind(TextBlock.TextProperty, _txtAvionicsBus1);
            this.FindControl<TextBlock>("txtAvionicsBus2").Bind(TextBlock.TextProperty, _txtAvionicsBus2);
            this.FindControl<TextBlock>("txtLeftAlternator").Bind(TextBlock.TextProperty, _txtLeftAlternator);
            this.FindControl<TextBlock>("txtBattery").Bind(TextBlock.TextProperty, _txtBattery);
            this.FindControl<TextBlock>("txtRightAlternator").Bind(TextBlock.TextProperty, _txtRightAlternator);
            this.FindControl<TextBlock>("txtTurbopropLeftEngineStart").Bind(TextBlock.TextProperty, _txtTurbopropLeftEngineStart);
            this.FindControl<TextBlock>("txtTurbopropLeftEngineAutoIgnition").Bind(TextBlock.TextProperty, _txtTurbopropLeftEngineAutoIgnition);
            this.FindControl<TextBlock>("txtTurbopropRightEngineStart").Bind(TextBlock.TextProperty, _txtTurbopropRightEngineStart);
            this.FindControl<TextBlock>("txtTurbopropRightEngineAutoIgnition").Bind(TextBlock.TextProperty, _txtTurbopropRightEngineAutoIgnition);

            this.FindControl<TextBlock>("txtElectricalSystemStatus").Bind(TextBlock.TextProperty, _txtElectricalSystemStatus);
            this.FindControl<TextBlock>("txtIgnitionSystemStatus").Bind(TextBlock.TextProperty, _txtIgnitionSystemStatus);

            this.FindControl<Border>("cardElectricalSystemStatus").Bind(Visual.OpacityProperty ,_cardElectricalSystemStatusOpacity);
            this.FindControl<Border>("cardIgnitionSystemStatus").Bind(Visual.OpacityProperty, _cardIgnitionSystemStatusOpacity);

            // These first calls fill the labels right away instead of leaving them blank until an
            // event fires.
            UpdateFunctionLabels();
            UpdateConnectedDevicesLabels();

            // From here on, any configuration change rewrites all nine function labels, and any
            // device status change rewrites both status texts and opacities.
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
        
        /// <summary>
        /// Matches the saved number against the current port names, so a saved 4 selects "COM4". If
        /// that port is absent it returns null and nothing is preselected.
        /// </summary>
        private string GetSwitchoEnginesElectricalSystemSelectedPort()
        {
            foreach (var port in SerialManager.GetAvailableCOMPorts())
            {
                if (port.PortName == "COM" + ConfigManager.getInt("SwitchoEnginesElectricalSystem_port"))
                {
                    return port.PortName;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Works the same way as the electrical-system lookup, but with the ignition system's port
        /// key.
        /// </summary>
        private string GetSwitchoEnginesIgnitionSystemSelectedPort()
        {
            foreach (var port in SerialManager.GetAvailableCOMPorts())
            {
                if (port.PortName == "COM" + ConfigManager.getInt("SwitchoEnginesIgnitionSystem_port"))
                {
                    return port.PortName;
                }
            }
            return null;
        }

        private void OnSwitchoEnginesElectricalSystemSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var comboBox = this.Find<ComboBox>("switchoEnginesElectricalSystemAvailablePorts");
            var choice = comboBox.SelectedItem;
            if (choice != null)
            {
                // The first run of digits becomes the saved port number, so "COM7" is stored as 7,
                // which the matching lookup turns back into "COM7".
                var match = Regex.Match(choice.ToString(), @"\d+");
                int value = int.Parse(match.Value);
                ConfigManager.set("SwitchoEnginesElectricalSystem_port", value, true);
            }
        }
        
        /// <summary>
        /// Same as the electrical-system save, but for the ignition system's combo box and port
        /// key.
        /// </summary>
        private void OnSwitchoEnginesIgnitionSystemSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var comboBox = this.Find<ComboBox>("switchoEnginesIgnitionSystemAvailablePorts");
            var choice = comboBox.SelectedItem;
            if (choice != null)
            {
                var match = Regex.Match(choice.ToString(), @"\d+");
                int value = int.Parse(match.Value);
                ConfigManager.set("SwitchoEnginesIgnitionSystem_port", value, true);
            }
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute makes the operating system open the address in the default browser.
            var psi = new ProcessStartInfo()
            {
                FileName = "https://downloads.example/docs/switcho_engines/latest/switcho_engines_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }

        /// <summary>
        /// Reads each switch's stored function code and shows its name. The electrical switches and
        /// the ignition switches use the same code table, so any switch can show any of the nine
        /// names.
        /// </summary>
        private void UpdateFunctionLabels()
        {
            _txtAvionicsBus1.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesElectricalSystem_avionicsBus1Function")));
            _txtAvionicsBus2.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesElectricalSystem_avionicsBus2Function")));
            _txtLeftAlternator.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesElectricalSystem_leftAlternatorFunction")));
            _txtBattery.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesElectricalSystem_batteryFunction")));
            _txtRightAlternator.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesElectricalSystem_rightAlternatorFunction")));
            
            _txtTurbopropLeftEngineStart.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropLeftEngineStartFunction")));
            _txtTurbopropLeftEngineAutoIgnition.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropLeftEngineAutoIgnitionFunction")));
            _txtTurbopropRightEngineStart.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropRightEngineStartFunction")));
            _txtTurbopropRightEngineAutoIgnition.OnNext(GetFunctionName(ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropRightEngineAutoIgnitionFunction")));
        }

        /// <summary>
        /// Reads each device's IsConnected result once and uses it for both that device's status
        /// text and its card opacity, so the two always agree.
        /// </summary>
        private void UpdateConnectedDevicesLabels()
        {
            bool switchoEnginesElectricalSystemIsConnected = SerialManager.GetSwitchoEnginesElectricalSystem().IsConnected();
            bool switchoEnginesIgnitionSystemIsConnected = SerialManager.GetSwitchoEnginesIgnitionSystem().IsConnected();

            _txtElectricalSystemStatus.OnNext(switchoEnginesElectricalSystemIsConnected ? "Connected" : "Not connected");
            _txtIgnitionSystemStatus.OnNext(switchoEnginesIgnitionSystemIsConnected ? "Connected" : "Not connected");

            // A connected device's card is fully opaque (1), and a disconnected one is drawn at
            // 0.3 opacity.
            _cardElectricalSystemStatusOpacity.OnNext(switchoEnginesElectricalSystemIsConnected ? 1 : 0.3);
            _cardIgnitionSystemStatusOpacity.OnNext(switchoEnginesIgnitionSystemIsConnected ? 1 : 0.3);
        }
        
        /// <summary>
        /// Turns a function code from 0 to 8 into its label text. Embedded newlines split a label
        /// across lines, so code 4 shows " R ALT" over "GEN 2", and the leading spaces are part of
        /// the shown text. Any other code matches no case, so the label is blank.
        /// </summary>
        private string GetFunctionName(int function)
        {
            var functionName = "";
            switch (function)
            {
                case 0:
                    functionName = "BUS 1";
                    break;
                case 1:
                    functionName = "BUS 2";
                    break;
                case 2:
                    functionName = " L ALT\nGEN 1";
                    break;
                case 3:
                    functionName = "BATTERY";
                    break;
                case 4:
                    functionName = " R ALT\nGEN 2";
                    break;
                case 5:
                    functionName = "L ENG\nSTART";
                    break;
                case 6:
                    functionName = "   L ENG\n   AUTO\nIGNITION";
                    break;
                case 7:
                    functionName = "R ENG\nSTART";
                    break;
                case 8:
                    functionName = "   R ENG\n   AUTO\nIGNITION";
                    break;
            }

            return functionName;
        }
        /// <summary>
        /// The page's handler for the base page's timer ticks; its body is empty, so status updates
        /// come only from the subscribed events.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
        }
    }
}
