/*
 * Shows the live position of the three Vernio lever axes as progress bars. On each timer tick it
 * reads throttle, propeller and mixture, scales each reading down by 100, and pushes it through
 * subjects bound to the bars' Value. The calibrate button opens the lever range recording page.
 * The manual button opens the device manual through the system shell.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System.Diagnostics;
using System.Reactive.Subjects;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Pages.Models;

namespace CylaBex.Pages
{
    public class VernioCalibrationPage : VFGenericPage
    {
        /// <summary>
        /// Each subject feeds the Value of one progress bar, bound in the constructor.
        /// </summary>
        private Subject<double> throttle = new Subject<double>();
        private Subject<double> propeller = new Subject<double>();
        private Subject<double> mixture = new Subject<double>();
        public VernioCalibrationPage()
        {
            InitializeComponent();

            var progr_throttle = this.FindControl<ProgressBar>("progressThrottle");
            var progr_propeller = this.FindControl<ProgressBar>("progressPropeller");
            var progr_mixture = this.FindControl<ProgressBar>("progressMixture");

            progr_throttle.Bind(ProgressBar.ValueProperty, throttle);
            progr_propeller.Bind(ProgressBar.ValueProperty, propeller);
            progr_mixture.Bind(ProgressBar.ValueProperty, mixture);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            // A raw reading of 7500 is shown as 75, so the 0 to 10000 range used for calibration
            // maps to 0 to 100.
            throttle.OnNext(DeviceManager.GetVernio().GetThrottleAxis() / 100.0);
            propeller.OnNext(DeviceManager.GetVernio().GetPropellerAxis() / 100.0);
            mixture.OnNext(DeviceManager.GetVernio().GetMixtureAxis() / 100.0);
        }

        private void BtnCalibrateDevice_Click(object sender, RoutedEventArgs e)
        {
            // Opens the page that records lever limits. Its Close button brings the user back
            // here.
            MainView.LoadPage(new VernioCalibrationLeversPage());
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/v3rnio+/latest/v3rnio_v3rnio+_user's_manual.pdf",
		        UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
