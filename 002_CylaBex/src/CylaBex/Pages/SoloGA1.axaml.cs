/*
 * Lets the user choose the serial port for the SoloGA1 device, register a licence key and open the
 * device's online manual. At construction the port combo box is filled from the current serial
 * ports and preselected from the saved port number, and the licence section is shown or hidden
 * according to the application-wide licence flags. The expiry text reaches its TextBlock through a
 * Subject, so the binding must be made before any value is pushed. Saving stores only the numeric
 * part of the chosen port name, and a successful registration updates the shared licence flags
 * that other code reads.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class SoloGA1 : VFGenericPage
    {
        public SoloGA1()
        {
            this.InitializeComponent();
            var comboboxPorts = this.Find<ComboBox>("availablePorts");
            // Only the port names are listed (for example "COM3"), so SelectedItem and the save
            // handler work with strings.
            comboboxPorts.ItemsSource = SerialManager.GetAvailableCOMPorts().Select(item => item.PortName).ToList();
            // If the saved port is not among the current ports, this is null and the combo box
            // starts with nothing selected.
            comboboxPorts.SelectedItem = GetSelectedPort();
            
            // A Subject keeps no earlier values, so this subscription has to come before the
            // OnNext calls below or the first expiry text would never appear.
            this.FindControl<TextBlock>("txtExpirationDate").Bind(TextBlock.TextProperty, txtExpirationDateValue);
            if (App.s_validLicense)
            {
                this.FindControl<TextBlock>("txtValidLicense").IsVisible = true;
                this.FindControl<Button>("btnRegister").IsVisible = false;
                this.FindControl<TextBox>("regKey").IsVisible = false;
                // A permanent licence shows the word "Permanent"; otherwise the expiry date is
                // shown in the current culture's short date format.
                if(App.s_licensePermanent)
                    txtExpirationDateValue.OnNext("Permanent");
                else
                    txtExpirationDateValue.OnNext(App.s_licenseExpiryDate.ToString("d"));
            }
            else
            {
                this.FindControl<TextBlock>("txtInvalidLicense").IsVisible = true;
                this.FindControl<Button>("btnRegister").IsVisible = true;
                this.FindControl<TextBox>("regKey").IsVisible = true;
            }
        }
        /// <summary>
        /// Set by a field initializer, so it already exists when the constructor binds it.
        /// </summary>
        private readonly Subject<string> txtExpirationDateValue = new Subject<string>();

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        /// <summary>
        /// Returns the saved port only if it is currently present. For example, a saved value of 5
        /// matches "COM5", and if no such port is present the result is null.
        /// </summary>
        private string GetSelectedPort()
        {
            foreach (var port in SerialManager.GetAvailableCOMPorts())
            {
                if (port.PortName == "COM" + ConfigManager.getInt("SoloGA1_port"))
                {
                    return port.PortName;
                }
            }

            return null;
        }

        private void OnSaveButtonClick(object sender, RoutedEventArgs e)
        {
            var comboBox = this.Find<ComboBox>("availablePorts");
            var choice = comboBox.SelectedItem;
            if (choice != null)
            {
                // Keeps only the first run of digits in the port name, so "COM12" is saved as 12,
                // which matches the "COM" + number rebuild in GetSelectedPort.
                var match = Regex.Match(choice.ToString(), @"\d+");
                int value = int.Parse(match.Value);
                ConfigManager.set("SoloGA1_port", value, true);
            }
        }

        private async void OnRegisterClick(object sender, RoutedEventArgs e)
        {
            var regKeybox = this.Find<TextBox>("regKey");
            // Sends the typed key for the current product and waits for the result without
            // blocking the UI thread, which is why the handler is async void.
            if (await VFLicense.Manager.RegisterLicense(regKeybox.Text, VFLicense.Manager.currentProduct))
            {
                App.s_validLicense = true;
                this.FindControl<TextBlock>("txtValidLicense").IsVisible = true;
                this.FindControl<TextBlock>("txtInvalidLicense").IsVisible = false;
                this.FindControl<TextBlock>("txtInvalidKey").IsVisible = false;
                this.FindControl<Button>("btnRegister").IsVisible = false;
                this.FindControl<TextBox>("regKey").IsVisible = false;
                // The permanence flag and the expiry date are copied from the licence manager only
                // after a successful registration, and before the expiry text is built from them.
                App.s_licensePermanent = VFLicense.Manager.s_currentLicenseIsPermanent;
                App.s_licenseExpiryDate = VFLicense.Manager.s_expiryDate;
                if(App.s_licensePermanent)
                    txtExpirationDateValue.OnNext("Permanent");
                else
                    txtExpirationDateValue.OnNext(App.s_licenseExpiryDate.ToString("d"));
            }
            else
            {
                App.s_validLicense = false;
                this.FindControl<TextBlock>("txtValidLicense").IsVisible = false;
                // The general invalid-licence notice is swapped for the invalid-key message, and
                // the key box and button stay visible so the user can try again.
                this.FindControl<TextBlock>("txtInvalidLicense").IsVisible = false;
                this.FindControl<TextBlock>("txtInvalidKey").IsVisible = true;
                this.FindControl<Button>("btnRegister").IsVisible = true;
                this.FindControl<TextBox>("regKey").IsVisible = true;
            }
        }
        /// <summary>
        /// The page's handler for the base page's timer ticks; its body is empty, so ticks change
        /// nothing here.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the operating system open the web address in the default
            // browser instead of trying to run it as a program.
            var psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/sologa1/latest/sologa1_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }
    }
}
