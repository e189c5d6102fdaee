/*
 * Records the travel range of the three Vernio levers: throttle, propeller and mixture. Start
 * seeds each axis's minimum and maximum with the current reading, marks the config uncalibrated
 * and sets the calibrating flag. While that flag is set, each timer tick widens the minimums and
 * maximums to any new reading and shows them. Save writes the six limits and a calibrated flag to
 * config, then stops recording. Reset clears the flag and blanks the display. All three button
 * actions do nothing unless the device reports itself enabled.
 */
using System;
using System.Reactive.Subjects;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Pages.Models;

namespace CylaBex.Pages
{
    public class VernioCalibrationLeversPage : VFGenericPage
    {
        /// <summary>
        /// These hold the lowest and highest readings seen per axis since the last start or page
        /// creation.
        /// </summary>
        private uint topThrottleMax;
        private uint topThrottleMin;
        private uint topPropellerMax;
        private uint topPropellerMin;
        private uint topMixtureMax;
        private uint topMixtureMin;

        /// <summary>
        /// Each access looks the control up again by name, so these properties hold no state of
        /// their own.
        /// </summary>
        private Button btnStartLeversCalibration => this.FindControl<Button>("btnStartLeversCalibration");
        private Button btnSaveLeversCalibration => this.FindControl<Button>("btnSaveLeversCalibration");
        private Button btnResetLeversCalibration => this.FindControl<Button>("btnResetLeversCalibration");

        /// <summary>
        /// Each subject feeds one limit's text block, bound in the constructor.
        /// </summary>
        private Subject<string> throttleMax = new Subject<string>();
        private Subject<string> throttleMin = new Subject<string>();
        private Subject<string> propellerMax = new Subject<string>();
        private Subject<string> propellerMin = new Subject<string>();
        private Subject<string> mixtureMax = new Subject<string>();
        private Subject<string> mixtureMin = new Subject<string>();

        /// <summary>
        /// Gates the timer: while false, ticks neither change the limits nor update the display.
        /// </summary>
        private bool calibrating = false;

        public VernioCalibrationLeversPage()
        {
            InitializeComponent();

            var txt_throttleMax = this.FindControl<TextBlock>("throttleMax");
            var txt_throttleMin = this.FindControl<TextBlock>("throttleMin");
            var txt_propellerMax = this.FindControl<TextBlock>("propellerMax");
            var txt_propellerMin = this.FindControl<TextBlock>("propellerMin");
            var txt_mixtureMax = this.FindControl<TextBlock>("mixtureMax");
            var txt_mixtureMin = this.FindControl<TextBlock>("mixtureMin");

            txt_throttleMax.Bind(TextBlock.TextProperty, throttleMax);
            txt_throttleMin.Bind(TextBlock.TextProperty, throttleMin);
            txt_propellerMax.Bind(TextBlock.TextProperty, propellerMax);
            txt_propellerMin.Bind(TextBlock.TextProperty, propellerMin);
            txt_mixtureMax.Bind(TextBlock.TextProperty, mixtureMax);
            txt_mixtureMin.Bind(TextBlock.TextProperty, mixtureMin);

            // Seeds every minimum and maximum with the current reading, so both limits of an axis
            // start equal. The text blocks stay empty until a calibration tick publishes them.
            topThrottleMax = DeviceManager.GetVernio().GetThrottleAxis();
            topThrottleMin = DeviceManager.GetVernio().GetThrottleAxis();
            topPropellerMax = DeviceManager.GetVernio().GetPropellerAxis();
            topPropellerMin = DeviceManager.GetVernio().GetPropellerAxis();
            topMixtureMax = DeviceManager.GetVernio().GetMixtureAxis();
            topMixtureMin = DeviceManager.GetVernio().GetMixtureAxis();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            if (calibrating)
            {
                // Each axis is read once per tick and compared with both limits. Example: throttle
                // limits start at 4000/4000, a reading of 6500 raises the maximum to 6500, and a
                // later 1200 lowers the minimum to 1200.
                uint throttleNow = DeviceManager.GetVernio().GetThrottleAxis();
                uint propellerNow = DeviceManager.GetVernio().GetPropellerAxis();
                uint mixtureNow = DeviceManager.GetVernio().GetMixtureAxis();
                if (throttleNow > topThrottleMax) { topThrottleMax = throttleNow; }
                if (throttleNow < topThrottleMin) { topThrottleMin = throttleNow; }
                if (propellerNow > topPropellerMax) { topPropellerMax = propellerNow; }
                if (propellerNow < topPropellerMin) { topPropellerMin = propellerNow; }
                if (mixtureNow > topMixtureMax) { topMixtureMax = mixtureNow; }
                if (mixtureNow < topMixtureMin) { topMixtureMin = mixtureNow; }

                // Maximums are capped at 10000, so a reading of 10350 is recorded as 10000.
                if (topThrottleMax > 10000) { topThrottleMax = 10000; }
                if (topThrottleMin < 0) { topThrottleMin = 0; }
                if (topPropellerMax > 10000) { topPropellerMax = 10000; }
                if (topPropellerMin < 0) { topPropellerMin = 0; }
                if (topMixtureMax > 10000) { topMixtureMax = 10000; }
                if (topMixtureMin < 0) { topMixtureMin = 0; }

                // Publishes every tick, even when nothing changed, so the display always shows the
                // current limits.
                throttleMax.OnNext(topThrottleMax.ToString());
                throttleMin.OnNext(topThrottleMin.ToString());
                propellerMax.OnNext(topPropellerMax.ToString());
                propellerMin.OnNext(topPropellerMin.ToString());
                mixtureMax.OnNext(topMixtureMax.ToString());
                mixtureMin.OnNext(topMixtureMin.ToString());
            }
        }

        private void BtnStartLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetVernio().IsEnabled())
            {
                // Marks the config uncalibrated first, so stored ranges are not treated as valid
                // while a new recording is under way.
                ConfigManager.set("Vernio_calibrated", false, true);

                // Reseeds from the current readings, so limits from an earlier run do not carry
                // over.
                topThrottleMax = DeviceManager.GetVernio().GetThrottleAxis();
                topThrottleMin = DeviceManager.GetVernio().GetThrottleAxis();
                topPropellerMax = DeviceManager.GetVernio().GetPropellerAxis();
                topPropellerMin = DeviceManager.GetVernio().GetPropellerAxis();
                topMixtureMax = DeviceManager.GetVernio().GetMixtureAxis();
                topMixtureMin = DeviceManager.GetVernio().GetMixtureAxis();

                calibrating = true;

                // During recording only Save is available, so a run cannot be restarted or reset
                // halfway.
                btnSaveLeversCalibration.IsEnabled = true;
                btnStartLeversCalibration.IsEnabled = false;
                btnResetLeversCalibration.IsEnabled = false;
            }
        }

        private void BtnSaveLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetVernio().IsEnabled())
            {
                // Limits are stored as int. Since maximums are capped at 10000, the values fit.
                ConfigManager.set("Vernio_topThrottleMax", (int)topThrottleMax, true);
                ConfigManager.set("Vernio_topThrottleMin", (int)topThrottleMin, true);
                ConfigManager.set("Vernio_topPropellerMax", (int)topPropellerMax, true);
                ConfigManager.set("Vernio_topPropellerMin", (int)topPropellerMin, true);
                ConfigManager.set("Vernio_topMixtureMax", (int)topMixtureMax, true);
                ConfigManager.set("Vernio_topMixtureMin", (int)topMixtureMin, true);

                // Set only after all six limits have been written.
                ConfigManager.set("Vernio_calibrated", true, true);

                btnSaveLeversCalibration.IsEnabled = false;
                btnStartLeversCalibration.IsEnabled = true;
                btnResetLeversCalibration.IsEnabled = true;

                // Stopping here freezes the displayed limits at the saved values.
                calibrating = false;
            }
        }

        private void BtnResetLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetVernio().IsEnabled())
            {
                // Only the flag and the display change here. The stored limits and the fields stay
                // as they were, and the next start reseeds the fields.
                ConfigManager.set("Vernio_calibrated", false, true);

                throttleMax.OnNext("-");
                throttleMin.OnNext("-");
                propellerMax.OnNext("-");
                propellerMin.OnNext("-");
                mixtureMax.OnNext("-");
                mixtureMin.OnNext("-");
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close always returns to the live axis page and does not use back navigation.
            MainView.LoadPage(new VernioCalibrationPage());
        }
    }
}
