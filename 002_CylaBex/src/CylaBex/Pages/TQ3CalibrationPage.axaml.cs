/*
 * Shows the TQ3 throttle, propeller and mixture readings as bars that refresh on the base page's
 * timer. Each tick turns every modified axis reading into a 0 to 100 ProgressBar value and a
 * separate 0 to 50 Border height. Both are pushed through Subjects bound in the constructor.
 * Buttons open the lever calibration page, open the user's manual through the operating system's
 * shell, and go back.
 */
using System;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

using Avalonia.Interactivity;
using Avalonia.Layout;
using System.Diagnostics;

namespace CylaBex.Pages
{
    public class TQ3CalibrationPage : VFGenericPage
    {
        /// <summary>
        /// Each Subject feeds a bar's Value or a Border's Height; the double fields below only keep
        /// the last computed value.
        /// </summary>
        private Subject<double> throttle = new Subject<double>();
        private Subject<double> propeller = new Subject<double>();
        private Subject<double> mixture = new Subject<double>();
        private Subject<double> throttleRev = new Subject<double>();
        private Subject<double> propellerRev = new Subject<double>();
        private Subject<double> mixtureRev = new Subject<double>();

        private double throttleBar = 0;
        private double PropellerBar = 0;
        private double MixtureBar = 0;
        private double throttleBarRev = 0;
        private double PropellerBarRev = 0;
        private double MixtureBarRev = 0;

        public TQ3CalibrationPage()
        {
            InitializeComponent();
            var progressThrottle = this.FindControl<ProgressBar>("progressThrottle");
            var progressPropeller = this.FindControl<ProgressBar>("progressPropeller");
            var progressMixture = this.FindControl<ProgressBar>("progressMixture");
            var progressThrottleRev = this.FindControl<Border>("progressThrottleRev");
            var progressPropellerRev = this.FindControl<Border>("progressPropellerRev");
            var progressMixtureRev = this.FindControl<Border>("progressMixtureRev");
            progressThrottle.Bind(ProgressBar.ValueProperty, throttle);
            progressPropeller.Bind(ProgressBar.ValueProperty, propeller);
            progressMixture.Bind(ProgressBar.ValueProperty, mixture);
            progressThrottleRev.Bind(Border.HeightProperty, throttleRev);
            progressPropellerRev.Bind(Border.HeightProperty, propellerRev);
            progressMixtureRev.Bind(Border.HeightProperty, mixtureRev);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            // The uint difference is cast to int, so in the default unchecked context a reading
            // under 2050 becomes negative rather than huge. Examples: 6050 gives
            // (4000*1.29+94)/100 = 52.54, 2050 gives 0.94, and 10000 gives about 103.5, which is
            // clamped to 100. Readings below about 1977 give a negative result, which is clamped
            // to 0.
            throttleBar = Math.Clamp(((int)(DeviceManager.GetTQ3().getThrottleAxisMod() - 2050) * 1.29 + 94) / 100, 0, 100);
            PropellerBar = Math.Clamp(((int)(DeviceManager.GetTQ3().getPropellerAxisMod() - 2050) * 1.29 + 94) / 100, 0, 100);
            MixtureBar = Math.Clamp(((int)(DeviceManager.GetTQ3().getMixtureAxisMod() - 2050) * 1.29 + 94) / 100, 0, 100);
            throttle.OnNext(throttleBar);
            propeller.OnNext(PropellerBar);
            mixture.OnNext(MixtureBar);
            // This works out to (2050 - reading) / 2050 * 100 in float arithmetic, so it is 100 at
            // 0, 50 at 1025 and 0 from 2050 up.
            throttleBarRev = Math.Clamp((10000f - (int)DeviceManager.GetTQ3().getThrottleAxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
            PropellerBarRev = Math.Clamp((10000f - (int)DeviceManager.GetTQ3().getPropellerAxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
            MixtureBarRev = Math.Clamp((10000f - (int)DeviceManager.GetTQ3().getMixtureAxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
            // Scales the percentage to a Border height from 0 to 50; for example, a reading of
            // 1025 gives 25.
            throttleRev.OnNext(throttleBarRev / 100 * 50);
            propellerRev.OnNext(PropellerBarRev / 100 * 50);
            mixtureRev.OnNext(MixtureBarRev / 100 * 50);
        }

        private void BtnCalibrateDevice_Click(object sender, RoutedEventArgs e)
        {
            // A new calibration page instance is created on every click.
            MainView.LoadPage(new TQ3CalibrationLeversPage());
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute makes the operating system open the document address with its
            // default handler instead of treating it as an executable.
            var psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/tq3+/latest/tq3_tq3+_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
