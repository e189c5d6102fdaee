/*
 * Builds the settings page for the trim unit. It fills a port list with the names of the serial
 * ports found now and preselects the one matching the stored port number. It also offers
 * sensitivity choices 1 to 10 and selects the stored value. Status, card opacity and live trim
 * readings reach the bound text blocks and border through subjects. DeviceUpdater actions push the
 * trim strings, and SerialManager's status event refreshes the connection label. The two save
 * buttons turn the current selections back into config values.
 */
using CylaBex.Pages.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Workers;
using ZalneRix.Models.VFHardware.Models;

namespace CylaBex.Pages
{
    public class SwitchoTrims : VFGenericPage
    {
        /// <summary>
        /// Each subject is bound to one control in the constructor, so calling OnNext on it updates
        /// that control.
        /// </summary>
        private readonly Subject<string> _txtStatus = new Subject<string>();
        private readonly Subject<double> _cardStatusOpacity = new Subject<double>();
        private readonly Subject<string> _SubjectElevatorTrim = new Subject<string>();
        private readonly Subject<string> _SubjectRudderTrim = new Subject<string>();

        /// <summary>
        /// Filled with 1 to 10 before the combo box receives it, so the list position of a value is
        /// that value minus one.
        /// </summary>
        private readonly List<int> _sensitivityValues = new List<int>();

        public SwitchoTrims()
        {
            InitializeComponent();

            // This has to run before the list is given to the sensitivity combo box, because a
            // plain List does not notify the box of items added later.
            LoadSensitivityValues();

            var comboBox = this.Find<ComboBox>("availablePorts");
            comboBox.ItemsSource = SerialManager.GetAvailableCOMPorts().Select(item => item.PortName).ToList();
            comboBox.SelectedItem = GetSelectedPort();

            var trimsSensitivityComboBox = this.Find<ComboBox>("trimsSensitivity");
            trimsSensitivityComboBox.ItemsSource = _sensitivityValues;
            // A stored sensitivity of 4 selects index 3, which shows 4.
            trimsSensitivityComboBox.SelectedIndex = ConfigManager.getInt("SwitchoTrims_sensitivity") - 1;

            this.FindControl<TextBlock>("txtStatus").Bind(TextBlock.TextProperty, _txtStatus);
            this.FindControl<Border>("cardStatus").Bind(OpacityProperty, _cardStatusOpacity);
            this.FindControl<TextBlock>("TxtElevatorTrim").Bind(TextBlock.TextProperty, _SubjectElevatorTrim);
            this.FindControl<TextBlock>("TxtRudderTrim").Bind(TextBlock.TextProperty, _SubjectRudderTrim);

            // From here on, trim readings arrive as strings through these actions rather than
            // through the page timer.
            DeviceUpdater.ElevtrimUpdateAction += elevtrimupdateaction;
            DeviceUpdater.RuddertrimUpdateAction += rudertrimupdateaction;

            // Sets the label once at start, because the status event only fires on later changes.
            UpdateConnectedDevicesLabels();

            SerialManager.OnDevicesStatusChanged += UpdateConnectedDevicesLabels;
        }

        private void elevtrimupdateaction(string obj)
        {
            // Relays the elevator trim string to its bound text block.
            _SubjectElevatorTrim.OnNext(obj);
        }
        private void rudertrimupdateaction(string obj)
        {
            _SubjectRudderTrim.OnNext(obj);
        }

        public override void Dispose()
        {
            DeviceUpdater.ElevtrimUpdateAction -= elevtrimupdateaction;
            DeviceUpdater.RuddertrimUpdateAction -= rudertrimupdateaction;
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
            foreach(var port in SerialManager.GetAvailableCOMPorts())
            {
                // The stored port is kept as a bare number, so it is rebuilt as a name: a stored 3
                // matches "COM3".
                if (port.PortName == "COM" + ConfigManager.getInt("SwitchoTrims_port").ToString())
                {
                    return port.PortName;
                }
            }
            // If no available port matches, the combo box is left with no selection.
            return null;
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/switcho_trims/latest/switcho_trims_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }

        private void OnPortsSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var comboBox = this.Find<ComboBox>("availablePorts");
            var selectedItem = comboBox.SelectedItem as string;
            if (selectedItem != null)
            {
                // Keeps only the first run of digits, so "COM12" is stored as 12, which
                // GetSelectedPort later turns back into "COM12".
                var port = int.Parse(Regex.Match(selectedItem, @"\d+").Value);
                ConfigManager.set("SwitchoTrims_port", port, true);
            }
        }
        private void OnTrimsSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var comboBox = this.Find<ComboBox>("trimsSensitivity");
            // The items are boxed ints, so this yields null when nothing is selected, and then
            // nothing is saved.
            var selectedItem = comboBox.SelectedItem as int?;
            if (selectedItem != null)
            {
                ConfigManager.set("SwitchoTrims_sensitivity", (int)selectedItem, true);
            }
        }

        private void UpdateConnectedDevicesLabels()
        {
            // A connected device shows full opacity. An absent one reads "Not connected" and its
            // card is dimmed to 0.3.
            _txtStatus.OnNext(SerialManager.GetSwitchoTrims().IsConnected() ? "Connected" : "Not connected");
            _cardStatusOpacity.OnNext(SerialManager.GetSwitchoTrims().IsConnected() ? 1.0 : 0.3);
        }

        /// <summary>
        /// Trim values come through the DeviceUpdater actions, so the periodic tick has nothing to
        /// do on this page.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
        }

        private void LoadSensitivityValues()
        {
            for (int i = 1; i <= 10; i++)
            {
                _sensitivityValues.Add(i);
            }
        }
    }
}
