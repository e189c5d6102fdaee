/*
 * Shows the compass's live magnetic heading and controls its backlight, either by hand or
 * automatically from battery and bus power. The constructor loads the XAML, binds the heading text
 * and the QC button's visibility to two subjects, and then sets the checkboxes from saved config.
 * On each tick, the overridden timer_callback pushes a new heading string into the subject. The
 * checkbox handlers send backlight changes to the device returned by DeviceManager.GetComposs. The
 * buttons open the calibration or QC pages, or go back, through MainView.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using VFConnect.Models;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;
using System.Reactive.Subjects;

namespace CylaBex.Pages
{
    public class CompossPage : VFGenericPage
    {
        /// <summary>
        /// Pushing a value into either subject updates the control bound to it in the constructor.
        /// </summary>
        private Subject<string> currentAngle;
        private Subject<bool> _qualityControlVisible;

        public CompossPage()
        {
            currentAngle = new Subject<string>();
            _qualityControlVisible = new Subject<bool>();
            // The XAML must be loaded first, because FindControl can only find controls after they
            // exist.
            InitializeComponent();
            CheckBox chkBacklight = this.FindControl<CheckBox>("chkBacklight");
            CheckBox chkBacklightAuto = this.FindControl<CheckBox>("chkBacklightAuto");
            TextBlock txtCurrentAngle = this.FindControl<TextBlock>("currentAngle");
            Button btnClick = this.FindControl<Button>("btnClick");
            txtCurrentAngle.Bind(TextBlock.TextProperty, currentAngle);
            btnClick.Bind(Visual.IsVisibleProperty, _qualityControlVisible);
            chkBacklight.IsChecked = ConfigManager.getBool("Composs_backlight");
            chkBacklightAuto.IsChecked = ConfigManager.getBool("Composs_backlightAuto");
            // The QC button is shown only when the developer-mode setting is on.
            _qualityControlVisible.OnNext(ConfigManager.getBool("General_DeveloperMode"));
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            // The format "{0:0}" rounds to whole degrees, so a heading of 123.6 is shown as
            // "124º".
            currentAngle.OnNext(String.Format("{0:0}", VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC)) + "º");
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void ChkBacklightChecked(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendBackLightON();
            DeviceManager.GetComposs().SetBacklight(true);
        }

        private void ChkBacklightUnChecked(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendBackLightOFF();
            DeviceManager.GetComposs().SetBacklight(false);
        }

        private void ChkBacklightAutoChecked(object sender, RoutedEventArgs e)
        {
            CheckBox chkBacklight = this.FindControl<CheckBox>("chkBacklight");
            // While automatic mode is on, the manual box is disabled so it can't be changed by
            // hand.
            chkBacklight.IsEnabled = false;
            DeviceManager.GetComposs().SetAutoBacklight(true);
            // The manual box is checked only when BATTERY reads exactly 1 and BUS_VOLTS is not
            // zero. For example, battery 1 with bus 0 leaves it unchecked.
            chkBacklight.IsChecked = VFData.GetFloat(VFData.VFVar.BATTERY) == 1f && VFData.GetFloat(VFData.VFVar.BUS_VOLTS) != 0f ? true : false;
        }

        private void ChkBacklightAutoUnChecked(object sender, RoutedEventArgs e)
        {
            CheckBox chkBacklight = this.FindControl<CheckBox>("chkBacklight");
            // When automatic mode is turned off, the manual box is enabled again and starts from
            // the same power-based value.
            chkBacklight.IsEnabled = true;
            DeviceManager.GetComposs().SetAutoBacklight(false);
            chkBacklight.IsChecked = VFData.GetFloat(VFData.VFVar.BATTERY) == 1f && VFData.GetFloat(VFData.VFVar.BUS_VOLTS) != 0f ? true : false;
        }

        public void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Searches again for connected devices.
            DeviceManager.SearchDevices();
        }

        private void BtnCalibrateDevice_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new CompossCalibrationWarningPage());
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true on .NET Core, where it defaults to false, so that the
            // OS default handler opens the address.
            var psi = new System.Diagnostics.ProcessStartInfo
            { 
                FileName = $"https://downloads.example/docs/composs/latest/composs_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }

        private void BtnQC_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new CompossQCPage());
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
