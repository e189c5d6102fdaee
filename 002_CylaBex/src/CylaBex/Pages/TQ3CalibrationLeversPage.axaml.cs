/*
 * Runs a two-phase lever calibration for the TQ3 device. While the calibrating flag is set, each
 * timer tick widens the stored minimum and maximum of the throttle, propeller and mixture
 * readings. It pushes those values as text through Subjects bound to TextBlocks. Saving writes
 * them to ConfigManager and starts the second phase, in which the idle-point labels follow the
 * live readings until Save Idle Point stores them. The buttons enforce the order Start, Save, Save
 * Idle Point, and Reset is enabled only after that. Every handler does nothing while the device
 * reports that it is not enabled.
 */
using System;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Pages.Models;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class TQ3CalibrationLeversPage : VFGenericPage
    {
        /// <summary>
        /// Each Subject is bound in the constructor to the TextBlock of the same name, so calling
        /// OnNext with a string replaces that label's text.
        /// </summary>
        private Subject<string> throttleMax = new Subject<string>();
        private Subject<string> throttleMin = new Subject<string>();
        private Subject<string> propellerMax = new Subject<string>();
        private Subject<string> propellerMin = new Subject<string>();
        private Subject<string> mixtureMax = new Subject<string>();
        private Subject<string> mixtureMin = new Subject<string>();
        private Subject<string> throttleIdlePoint = new Subject<string>();
        private Subject<string> propellerIdlePoint = new Subject<string>();
        private Subject<string> mixtureIdlePoint = new Subject<string>();
        /// <summary>
        /// These hold running extremes and idle readings in the units returned by
        /// getThrottleAxisMod and its siblings. During the first phase, max fields only grow and
        /// min fields only shrink, so they record the widest travel seen since they were last
        /// seeded.
        /// </summary>
        private uint topThrottleMax;
        private uint topThrottleMin;
        private uint topPropellerMax;
        private uint topPropellerMin;
        private uint topMixtureMax;
        private uint topMixtureMin;
        private uint topThrottleIdlePoint;
        private uint topPropellerIdlePoint;
        private uint topMixtureIdlePoint;

        /// <summary>
        /// These look the button up by name on every access instead of caching it, so the names
        /// must match the markup.
        /// </summary>
        private Button btnStartLeversCalibration => this.FindControl<Button>("btnStartLeversCalibration");
        private Button btnSaveLeversCalibration => this.FindControl<Button>("btnSaveLeversCalibration");
        private Button btnResetLeversCalibration => this.FindControl<Button>("btnResetLeversCalibration");
        private Button btnSaveIdlePoint => this.FindControl<Button>("btnSaveIdlePoint");

        /// <summary>
        /// calibrating drives the min/max capture and calibrating2 drives the idle-point tracking;
        /// the click handlers never leave both true.
        /// </summary>
        private bool calibrating = false;
        private bool calibrating2 = false;

        public TQ3CalibrationLeversPage()
        {
            InitializeComponent();

            // Lookups and bindings must come after InitializeComponent, which loads the markup
            // that FindControl searches.
            var throttleMaxTextBlock = this.FindControl<TextBlock>("throttleMax");
            var throttleMinTextBlock = this.FindControl<TextBlock>("throttleMin");
            var propellerMaxTextBlock = this.FindControl<TextBlock>("propellerMax");
            var propellerMinTextBlock = this.FindControl<TextBlock>("propellerMin");
            var mixtureMaxTextBlock = this.FindControl<TextBlock>("mixtureMax");
            var mixtureMinTextBlock = this.FindControl<TextBlock>("mixtureMin");
            var throttleIdlePointTextBlock = this.FindControl<TextBlock>("throttleIdlePoint");
            var propellerIdlePointTextBlock = this.FindControl<TextBlock>("propellerIdlePoint");
            var mixtureIdlePointTextBlock = this.FindControl<TextBlock>("mixtureIdlePoint");
            throttleMaxTextBlock.Bind(TextBlock.TextProperty, throttleMax);
            throttleMinTextBlock.Bind(TextBlock.TextProperty, throttleMin);
            propellerMaxTextBlock.Bind(TextBlock.TextProperty, propellerMax);
            propellerMinTextBlock.Bind(TextBlock.TextProperty, propellerMin);
            mixtureMaxTextBlock.Bind(TextBlock.TextProperty, mixtureMax);
            mixtureMinTextBlock.Bind(TextBlock.TextProperty, mixtureMin);
            throttleIdlePointTextBlock.Bind(TextBlock.TextProperty, throttleIdlePoint);
            propellerIdlePointTextBlock.Bind(TextBlock.TextProperty, propellerIdlePoint);
            mixtureIdlePointTextBlock.Bind(TextBlock.TextProperty, mixtureIdlePoint);

            // Seeds every extreme with the current reading so the first tick compares against a
            // real position. The idle fields are seeded too but are only shown once the second
            // phase starts.
            topThrottleMax = DeviceManager.GetTQ3().getThrottleAxisMod();
            topThrottleMin = DeviceManager.GetTQ3().getThrottleAxisMod();
            topPropellerMax = DeviceManager.GetTQ3().getPropellerAxisMod();
            topPropellerMin = DeviceManager.GetTQ3().getPropellerAxisMod();
            topMixtureMax = DeviceManager.GetTQ3().getMixtureAxisMod();
            topMixtureMin = DeviceManager.GetTQ3().getMixtureAxisMod();
            topThrottleIdlePoint = DeviceManager.GetTQ3().getThrottleAxisMod();
            topPropellerIdlePoint = DeviceManager.GetTQ3().getPropellerAxisMod();
            topMixtureIdlePoint = DeviceManager.GetTQ3().getMixtureAxisMod();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
        
        protected override void timer_callback(object sender, EventArgs e)
        {
            // Example: with throttle seeded at 5000, readings of 9000 and then 1200 leave max at
            // 9000 and min at 1200; a later reading of 6000 changes neither.
            if(calibrating)
            {
                uint throttleNow = DeviceManager.GetTQ3().getThrottleAxisMod();
                uint propellerNow = DeviceManager.GetTQ3().getPropellerAxisMod();
                uint mixtureNow = DeviceManager.GetTQ3().getMixtureAxisMod();
                if(throttleNow > topThrottleMax) topThrottleMax = throttleNow;
                if(throttleNow < topThrottleMin) topThrottleMin = throttleNow;
                if(propellerNow > topPropellerMax) topPropellerMax = propellerNow;
                if(propellerNow < topPropellerMin) topPropellerMin = propellerNow;
                if(mixtureNow > topMixtureMax) topMixtureMax = mixtureNow;
                if(mixtureNow < topMixtureMin) topMixtureMin = mixtureNow;

                // Caps the maxima, so a reading above 10000 is shown and saved as 10000.
                if(topThrottleMax > 10000) topThrottleMax = 10000;
                if(topThrottleMin < 0) topThrottleMin = 0; 
                if(topPropellerMax > 10000) topPropellerMax = 10000;
                if(topPropellerMin < 0) topPropellerMin = 0;
                if(topMixtureMax > 10000) topMixtureMax = 10000;
                if(topMixtureMin < 0) topMixtureMin = 0;

                // All six labels are refreshed on every tick, even when no extreme changed.
                throttleMax.OnNext(topThrottleMax.ToString());
                throttleMin.OnNext(topThrottleMin.ToString());
                propellerMax.OnNext(topPropellerMax.ToString());
                propellerMin.OnNext(topPropellerMin.ToString());
                mixtureMax.OnNext(topMixtureMax.ToString());
                mixtureMin.OnNext(topMixtureMin.ToString());
            }

            // In the second phase the idle fields simply mirror the current readings, overwritten
            // each tick, so the labels show where the levers rest now.
            if(calibrating2)
            {
                topThrottleIdlePoint = DeviceManager.GetTQ3().getThrottleAxisMod();
                topPropellerIdlePoint = DeviceManager.GetTQ3().getPropellerAxisMod();
                topMixtureIdlePoint = DeviceManager.GetTQ3().getMixtureAxisMod();

                throttleIdlePoint.OnNext(topThrottleIdlePoint.ToString());
                propellerIdlePoint.OnNext(topPropellerIdlePoint.ToString());
                mixtureIdlePoint.OnNext(topMixtureIdlePoint.ToString());
            }
        }

        private void BtnStartLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the device is not enabled, which leaves the flags, stored
            // settings and buttons unchanged.
            if(DeviceManager.GetTQ3().IsEnabled())
            {
                // The calibrated flag stays false from here until the new ranges are saved.
                ConfigManager.set("TQ3_calibrated", false);

                // Re-seeding from the current position discards the extremes from any earlier run.
                topThrottleMax = DeviceManager.GetTQ3().getThrottleAxisMod();
                topThrottleMin = DeviceManager.GetTQ3().getThrottleAxisMod();
                topPropellerMax = DeviceManager.GetTQ3().getPropellerAxisMod();
                topPropellerMin = DeviceManager.GetTQ3().getPropellerAxisMod();
                topMixtureMax = DeviceManager.GetTQ3().getMixtureAxisMod();
                topMixtureMin = DeviceManager.GetTQ3().getMixtureAxisMod();

                calibrating = true;
                this.calibrating2 = false;
                // The stored idle points are also reset, because a new range is being captured.
                this.ResetIdlePoints();
                // During capture, Save is the only one of these four buttons left usable.
                btnSaveLeversCalibration.IsEnabled = true;
                btnStartLeversCalibration.IsEnabled = false;
                btnResetLeversCalibration.IsEnabled = false;
                btnSaveIdlePoint.IsEnabled = false;
            } 
            else
            {
                return;
            }
        }

        private void BtnSaveLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            if(DeviceManager.GetTQ3().IsEnabled())
            {
                // Writes the extremes as they stand at click time, converted to int, and only then
                // marks the device calibrated.
                ConfigManager.set("TQ3_topThrottleMax", (int)topThrottleMax);
                ConfigManager.set("TQ3_topThrottleMin", (int)topThrottleMin);
                ConfigManager.set("TQ3_topPropellerMax", (int)topPropellerMax);
                ConfigManager.set("TQ3_topPropellerMin", (int)topPropellerMin);
                ConfigManager.set("TQ3_topMixtureMax", (int)topMixtureMax);
                ConfigManager.set("TQ3_topMixtureMin", (int)topMixtureMin);
                ConfigManager.set("TQ3_calibrated", true);

                btnSaveLeversCalibration.IsEnabled = false;
                btnStartLeversCalibration.IsEnabled = true;
                btnResetLeversCalibration.IsEnabled = false;
                // Idle-point saving becomes available only after the range has been saved.
                btnSaveIdlePoint.IsEnabled = true;

                // Stops widening the extremes and makes the next tick start tracking the idle
                // points.
                calibrating = false;
                this.calibrating2 = true;
            } 
            else
            {
                return;
            }
        }

        private void BtnResetLeversCalibration_Click(object sender, RoutedEventArgs e)
        {
            if(DeviceManager.GetTQ3().IsEnabled())
            {
                // Clears the calibrated flag and the idle points and shows dashes; the top fields
                // keep their captured values.
                ConfigManager.set("TQ3_calibrated", false);
                this.ResetIdlePoints();

                throttleMax.OnNext("-");
                throttleMin.OnNext("-");
                propellerMax.OnNext("-");
                propellerMin.OnNext("-");
                mixtureMax.OnNext("-");
                mixtureMin.OnNext("-");
            }
            else
            {
                return;
            }
        }

        private void BtnSaveIdlePoint_Click(object sender, RoutedEventArgs e)
        {
            if(DeviceManager.GetTQ3().IsEnabled())
            {
                // The stored idle points are read at click time through GetThrottleAxis,
                // GetMixtureAxis and GetPropellerAxis.
                TQ3 TQ3 = DeviceManager.GetTQ3();
                ConfigManager.set("TQ3_leverPointThrottle", (int)TQ3.GetThrottleAxis());
                ConfigManager.set("TQ3_leverPointMixture", (int)TQ3.GetMixtureAxis());
                ConfigManager.set("TQ3_leverPointPropeller", (int)TQ3.GetPropellerAxis());

                btnSaveIdlePoint.IsEnabled = false;
                // Reset is enabled only once an idle point has been stored.
                btnResetLeversCalibration.IsEnabled = true;

                // Freezes the idle labels at the values from the last tick.
                this.calibrating2 = false;
            } 
            else
            {
                return;
            }
        }

        /// <summary>
        /// Writes 2050 to all three idle-point settings and replaces their labels with "-". Both
        /// Start and Reset call this.
        /// </summary>
        private void ResetIdlePoints()
        {
            if(DeviceManager.GetTQ3().IsEnabled())
            {
                ConfigManager.set("TQ3_leverPointThrottle", 2050);
                ConfigManager.set("TQ3_leverPointMixture", 2050);
                ConfigManager.set("TQ3_leverPointPropeller", 2050);

                throttleIdlePoint.OnNext("-");
                propellerIdlePoint.OnNext("-");
                mixtureIdlePoint.OnNext("-");
            }
        }

        /// <summary>
        /// Returns to the live lever view by loading a fresh TQ3CalibrationPage.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new TQ3CalibrationPage());
        }
    }
}
