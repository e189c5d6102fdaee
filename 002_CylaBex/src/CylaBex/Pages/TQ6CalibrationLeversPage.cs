/*
 * Calibrates the six levers of a TQ6 quadrant, which are throttle, propeller and mixture on each
 * of two sides, by reacting to button clicks and to periodic timer ticks. Clicking Start copies
 * the current axis readings into running minimum and maximum fields, and each tick then widens
 * those ranges and pushes them to the screen. Saving the range writes the twelve limits to the
 * configuration and switches the tick to live idle-point capture. Saving the idle point stores the
 * six lever positions at that moment, and Reset restores the defaults. Two flags and the buttons'
 * IsEnabled states enforce this order of steps.
 */
#pragma warning disable 8618

using System;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Pages.Models;
using CylaBex.Views;


namespace CylaBex.Pages
{
    /// <summary>
    /// Every click handler acts only while DeviceManager.GetTQ6().IsEnabled() is true, so clicks
    /// with the device disabled change no state, configuration or display.
    /// </summary>
    public class TQ6CalibrationLeversPage : VFGenericPage
    {
        // Private variables.
        private uint topThrottle1Max;
        /// <summary>
        /// Running limits for each lever. Max and Min start equal to one reading, and the tick only
        /// ever raises Max or lowers Min, so each pair brackets every value seen since the last
        /// seed.
        /// </summary>
        private uint topThrottle1Min;
        private uint topPropeller1Max;
        private uint topPropeller1Min;
        private uint topMixture1Max;
        private uint topMixture1Min;
        private uint topThrottle2Max;
        private uint topThrottle2Min;
        private uint topPropeller2Max;
        private uint topPropeller2Min;
        private uint topMixture2Max;
        private uint topMixture2Min;
        /// <summary>
        /// Idle-point candidates. While calibrating2 is set, each tick overwrites them with the
        /// latest readings.
        /// </summary>
        private uint topThrottle1IdlePoint;
        private uint topPropeller1IdlePoint;
        private uint topMixture1IdlePoint;
        private uint topThrottle2IdlePoint;
        private uint topPropeller2IdlePoint;
        private uint topMixture2IdlePoint;

        // Elements.
        private Button? btnStartLeversCalibration => this.FindControl<Button>("btnStartLeversCalibration");
        /// <summary>
        /// Each property runs FindControl on every access rather than caching the result. The
        /// handlers dereference them with the null-forgiving operator, so a button missing from the
        /// loaded markup would throw at that point.
        /// </summary>
        private Button? btnSaveLeversCalibration => this.FindControl<Button>("btnSaveLeversCalibration");
        private Button? btnResetLeversCalibration => this.FindControl<Button>("btnResetLeversCalibration");
        private Button? btnSaveIdlePoint => this.FindControl<Button>("btnSaveIdlePoint");

        /// <summary>
        /// One subject per displayed limit. Calling OnNext on a subject replaces the text of the
        /// TextBlock bound to it in the constructor, and until the first OnNext the block keeps the
        /// text it had in markup.
        /// </summary>
        private Subject<string> throttle1Max = new Subject<string>();
        private Subject<string> throttle1Min = new Subject<string>();
        private Subject<string> propeller1Max = new Subject<string>();
        private Subject<string> propeller1Min = new Subject<string>();
        private Subject<string> mixture1Max = new Subject<string>();
        private Subject<string> mixture1Min = new Subject<string>();
        private Subject<string> throttle2Max = new Subject<string>();
        private Subject<string> throttle2Min = new Subject<string>();
        private Subject<string> propeller2Max = new Subject<string>();
        private Subject<string> propeller2Min = new Subject<string>();
        private Subject<string> mixture2Max = new Subject<string>();
        private Subject<string> mixture2Min = new Subject<string>();

        /// <summary>
        /// Subjects for the six idle-point text blocks. They receive either live readings or "-"
        /// after a reset.
        /// </summary>
        private Subject<string> throttle1IdlePoint = new Subject<string>();
        private Subject<string> propeller1IdlePoint = new Subject<string>();
        private Subject<string> mixture1IdlePoint = new Subject<string>();
        private Subject<string> throttle2IdlePoint = new Subject<string>();
        private Subject<string> propeller2IdlePoint = new Subject<string>();
        private Subject<string> mixture2IdlePoint = new Subject<string>();

        // Points.
        private bool calibrating = false;
        /// <summary>
        /// calibrating turns on range tracking in timer_callback and calibrating2 turns on
        /// idle-point capture. The handlers never leave both set at once: Start sets only the
        /// first, Save range swaps to the second, and Save idle point clears the second.
        /// </summary>
        private bool calibrating2 = false;

        // Constructor.
        public TQ6CalibrationLeversPage()
        {
            // Initialize components.
            InitializeComponent();
            // InitializeComponent must run first, because FindControl can only find these named
            // TextBlocks once the markup has been loaded.
            var throttle1MaxElement = this.FindControl<TextBlock>("throttle1Max");
            var throttle1MinElement = this.FindControl<TextBlock>("throttle1Min");
            var propeller1MaxElement = this.FindControl<TextBlock>("propeller1Max");
            var propeller1MinElement = this.FindControl<TextBlock>("propeller1Min");
            var mixture1MaxElement = this.FindControl<TextBlock>("mixture1Max");
            var mixture1MinElement = this.FindControl<TextBlock>("mixture1Min");
            var throttle2MaxElement = this.FindControl<TextBlock>("throttle2Max");
            var throttle2MinElement = this.FindControl<TextBlock>("throttle2Min");
            var propeller2MaxElement = this.FindControl<TextBlock>("propeller2Max");
            var propeller2MinElement = this.FindControl<TextBlock>("propeller2Min");
            var mixture2MaxElement = this.FindControl<TextBlock>("mixture2Max");
            var mixture2MinElement = this.FindControl<TextBlock>("mixture2Min");

            var throttle1IdlePointElement = this.FindControl<TextBlock>("throttle1IdlePoint");
            var propeller1IdlePointElement = this.FindControl<TextBlock>("propeller1IdlePoint");
            var mixture1IdlePointElement = this.FindControl<TextBlock>("mixture1IdlePoint");
            var throttle2IdlePointElement = this.FindControl<TextBlock>("throttle2IdlePoint");
            var propeller2IdlePointElement = this.FindControl<TextBlock>("propeller2IdlePoint");
            var mixture2IdlePointElement = this.FindControl<TextBlock>("mixture2IdlePoint");

            // Binding a subject to TextProperty makes the text block follow the subject, so the
            // rest of the class updates the display through OnNext and never touches these locals
            // again.
            throttle1MaxElement.Bind(TextBlock.TextProperty, throttle1Max);
            throttle1MinElement.Bind(TextBlock.TextProperty, throttle1Min);
            propeller1MaxElement.Bind(TextBlock.TextProperty, propeller1Max);
            propeller1MinElement.Bind(TextBlock.TextProperty, propeller1Min);
            mixture1MaxElement.Bind(TextBlock.TextProperty, mixture1Max);
            mixture1MinElement.Bind(TextBlock.TextProperty, mixture1Min);
            throttle2MaxElement.Bind(TextBlock.TextProperty, throttle2Max);
            throttle2MinElement.Bind(TextBlock.TextProperty, throttle2Min);
            propeller2MaxElement.Bind(TextBlock.TextProperty, propeller2Max);
            propeller2MinElement.Bind(TextBlock.TextProperty, propeller2Min);
            mixture2MaxElement.Bind(TextBlock.TextProperty, mixture2Max);
            mixture2MinElement.Bind(TextBlock.TextProperty, mixture2Min);

            throttle1IdlePointElement.Bind(TextBlock.TextProperty, throttle1IdlePoint);
            propeller1IdlePointElement.Bind(TextBlock.TextProperty, propeller1IdlePoint);
            mixture1IdlePointElement.Bind(TextBlock.TextProperty, mixture1IdlePoint);
            throttle2IdlePointElement.Bind(TextBlock.TextProperty, throttle2IdlePoint);
            propeller2IdlePointElement.Bind(TextBlock.TextProperty, propeller2IdlePoint);
            mixture2IdlePointElement.Bind(TextBlock.TextProperty, mixture2IdlePoint);
            
            // Set default values for maxes and mins.
            topThrottle1Max = DeviceManager.GetTQ6().GetThrottle1AxisMod();
            // Max and Min are seeded with the same current reading so the range starts empty at
            // the lever's position. Starting Min at 0 instead would keep it at 0 for good, because
            // the tick only ever lowers it.
            topThrottle1Min = DeviceManager.GetTQ6().GetThrottle1AxisMod();
            topPropeller1Max = DeviceManager.GetTQ6().GetPropeller1AxisMod();
            topPropeller1Min = DeviceManager.GetTQ6().GetPropeller1AxisMod();
            topMixture1Max = DeviceManager.GetTQ6().GetMixture1AxisMod();
            topMixture1Min = DeviceManager.GetTQ6().GetMixture1AxisMod();
            topThrottle2Max = DeviceManager.GetTQ6().GetThrottle2AxisMod();
            topThrottle2Min = DeviceManager.GetTQ6().GetThrottle2AxisMod();
            topPropeller2Max = DeviceManager.GetTQ6().GetPropeller2AxisMod();
            topPropeller2Min = DeviceManager.GetTQ6().GetPropeller2AxisMod();
            topMixture2Max = DeviceManager.GetTQ6().GetMixture2AxisMod();
            topMixture2Min = DeviceManager.GetTQ6().GetMixture2AxisMod();

            // Set default values for idle points.
            topThrottle1IdlePoint = DeviceManager.GetTQ6().GetThrottle1AxisMod();
            // Idle fields start at the current readings, but nothing is displayed for them until
            // capture or a reset pushes a value.
            topPropeller1IdlePoint = DeviceManager.GetTQ6().GetPropeller1AxisMod();
            topMixture1IdlePoint = DeviceManager.GetTQ6().GetMixture1AxisMod();
            topThrottle2IdlePoint = DeviceManager.GetTQ6().GetThrottle2AxisMod();
            topPropeller2IdlePoint = DeviceManager.GetTQ6().GetPropeller2AxisMod();
            topMixture2IdlePoint = DeviceManager.GetTQ6().GetMixture2AxisMod();
        }

        // Initialize the components.
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        // Timer event needs to be overidden.
        protected override void timer_callback(object? sender, EventArgs e)
        {
            // Do we need to track max and mins?
            if(calibrating)
            {
                // Check maxes and mins.
                //
                // Throttle 1.
                var throttle1Reading = DeviceManager.GetTQ6().GetThrottle1AxisMod();
                if (throttle1Reading > topThrottle1Max) topThrottle1Max = throttle1Reading;
                // Worked example: with throttle 1 seeded at 3000, readings of 9000 and then 500 on
                // later ticks leave Max at 9000 and Min at 500. A later reading of 4000 changes
                // neither value. The axis is read once per tick, so the comparisons and the stored
                // value all use that same reading.
                if (throttle1Reading < topThrottle1Min) topThrottle1Min = throttle1Reading;

                // Propeller 1.
                var propeller1Reading = DeviceManager.GetTQ6().GetPropeller1AxisMod();
                if (propeller1Reading > topPropeller1Max) topPropeller1Max = propeller1Reading;
                if (propeller1Reading < topPropeller1Min) topPropeller1Min = propeller1Reading;

                // Mixture 1.
                var mixture1Reading = DeviceManager.GetTQ6().GetMixture1AxisMod();
                if (mixture1Reading > topMixture1Max) topMixture1Max = mixture1Reading;
                if (mixture1Reading < topMixture1Min) topMixture1Min = mixture1Reading;

                // Throttle 2.
                var throttle2Reading = DeviceManager.GetTQ6().GetThrottle2AxisMod();
                if (throttle2Reading > topThrottle2Max) topThrottle2Max = throttle2Reading;
                if (throttle2Reading < topThrottle2Min) topThrottle2Min = throttle2Reading;

                // Propeller 2.
                var propeller2Reading = DeviceManager.GetTQ6().GetPropeller2AxisMod();
                if (propeller2Reading > topPropeller2Max) topPropeller2Max = propeller2Reading;
                if (propeller2Reading < topPropeller2Min) topPropeller2Min = propeller2Reading;

                // Mixture 2.
                var mixture2Reading = DeviceManager.GetTQ6().GetMixture2AxisMod();
                if (mixture2Reading > topMixture2Max) topMixture2Max = mixture2Reading;
                if (mixture2Reading < topMixture2Min) topMixture2Min = mixture2Reading;

                // Safety measures.
                if (topThrottle1Max > 10000) topThrottle1Max = 10000;
                if (topThrottle1Min < 0) topThrottle1Min = 0;
                // Each Max is capped at 10000, so a reading of 10500 leaves 10000 stored and
                // displayed for that lever.
                if(topPropeller1Max > 10000) topPropeller1Max = 10000;
                if(topPropeller1Min < 0) topPropeller1Min = 0;
                if(topMixture1Max > 10000) topMixture1Max = 10000;
                if(topMixture1Min < 0) topMixture1Min = 0;
                if(topThrottle2Max > 10000) topThrottle2Max = 10000;
                if(topThrottle2Min < 0) topThrottle2Min = 0;
                if(topPropeller2Max > 10000) topPropeller2Max = 10000;
                if(topPropeller2Min < 0) topPropeller2Min = 0;
                if(topMixture2Max > 10000) topMixture2Max = 10000;
                if(topMixture2Min < 0) topMixture2Min = 0;

                // Update elements.
                throttle1Max.OnNext(topThrottle1Max.ToString());
                // The display is refreshed on every tick while calibrating, even when no limit
                // changed, so the twelve text blocks always show the current fields as decimal
                // strings.
                throttle1Min.OnNext(topThrottle1Min.ToString());
                propeller1Max.OnNext(topPropeller1Max.ToString());
                propeller1Min.OnNext(topPropeller1Min.ToString());
                mixture1Max.OnNext(topMixture1Max.ToString());
                mixture1Min.OnNext(topMixture1Min.ToString());
                throttle2Max.OnNext(topThrottle2Max.ToString());
                throttle2Min.OnNext(topThrottle2Min.ToString());
                propeller2Max.OnNext(topPropeller2Max.ToString());
                propeller2Min.OnNext(topPropeller2Min.ToString());
                mixture2Max.OnNext(topMixture2Max.ToString());
                mixture2Min.OnNext(topMixture2Min.ToString());
            }

            // Do we need to track idle point?
            if(calibrating2)
            {
                // Set.
                topThrottle1IdlePoint = DeviceManager.GetTQ6().GetThrottle1AxisMod();
                // Idle capture keeps no extremes. Each tick simply overwrites the six fields with
                // the current readings, so the screen shows where the levers sit right now.
                topPropeller1IdlePoint = DeviceManager.GetTQ6().GetPropeller1AxisMod();
                topMixture1IdlePoint = DeviceManager.GetTQ6().GetMixture1AxisMod();
                topThrottle2IdlePoint = DeviceManager.GetTQ6().GetThrottle2AxisMod();
                topPropeller2IdlePoint = DeviceManager.GetTQ6().GetPropeller2AxisMod();
                topMixture2IdlePoint = DeviceManager.GetTQ6().GetMixture2AxisMod();
                
                // Update elements.
                throttle1IdlePoint.OnNext(topThrottle1IdlePoint.ToString());
                propeller1IdlePoint.OnNext(topPropeller1IdlePoint.ToString());
                mixture1IdlePoint.OnNext(topMixture1IdlePoint.ToString());
                throttle2IdlePoint.OnNext(topThrottle2IdlePoint.ToString());
                propeller2IdlePoint.OnNext(topPropeller2IdlePoint.ToString());
                mixture2IdlePoint.OnNext(topMixture2IdlePoint.ToString());
            }
        }

        // Button click event
        private void BtnStartLeversCalibration_Click(object? sender, RoutedEventArgs e)
        {
            // Are we enabled?
            if (DeviceManager.GetTQ6().IsEnabled())
            {
                // Write new values.
                ConfigManager.set("TQ6_calibrated", false);

                // Init.
                topThrottle1Max = DeviceManager.GetTQ6().GetThrottle1AxisMod();
                // The configuration is first marked as not calibrated. The limits are then
                // re-seeded from the current readings, which drops any range from an earlier run
                // so tracking starts fresh.
                topThrottle1Min = DeviceManager.GetTQ6().GetThrottle1AxisMod();
                topPropeller1Max = DeviceManager.GetTQ6().GetPropeller1AxisMod();
                topPropeller1Min = DeviceManager.GetTQ6().GetPropeller1AxisMod();
                topMixture1Max = DeviceManager.GetTQ6().GetMixture1AxisMod();
                topMixture1Min = DeviceManager.GetTQ6().GetMixture1AxisMod();
                topThrottle2Max = DeviceManager.GetTQ6().GetThrottle2AxisMod();
                topThrottle2Min = DeviceManager.GetTQ6().GetThrottle2AxisMod();
                topPropeller2Max = DeviceManager.GetTQ6().GetPropeller2AxisMod();
                topPropeller2Min = DeviceManager.GetTQ6().GetPropeller2AxisMod();
                topMixture2Max = DeviceManager.GetTQ6().GetMixture2AxisMod();
                topMixture2Min = DeviceManager.GetTQ6().GetMixture2AxisMod();
                
                // Enable tracking of maxes and mins.
                calibrating = true;
                // Clearing calibrating2 stops idle capture, in case Start is clicked after a range
                // save while the idle point is still being captured.
                calibrating2 = false;
                
                // Reset idle points.
                ResetIdlePoints();

                // Element control.
                btnSaveLeversCalibration!.IsEnabled = true;
                // Only Save range remains clickable, so the user must finish the range before
                // saving an idle point or resetting. ResetIdlePoints has just written the 2050
                // defaults and shown "-".
                btnStartLeversCalibration!.IsEnabled = false;
                btnResetLeversCalibration!.IsEnabled = false;
                btnSaveIdlePoint!.IsEnabled = false;
            }
            else
            {
                // Do nothing.
            }
        }

        // Button click event
        private void BtnSaveLeversCalibration_Click(object? sender, RoutedEventArgs e)
        {
            // Are we enabled?
            if (DeviceManager.GetTQ6().IsEnabled())
            {
                // Write new values.
                ConfigManager.set("TQ6_topThrottle1Max", (int)topThrottle1Max);
                // Each limit is stored as an int under its own TQ6_ key. The values are the fields
                // as they stand after the last tick, so a lever that was never moved stores Max
                // equal to Min.
                ConfigManager.set("TQ6_topThrottle1Min", (int)topThrottle1Min);
                ConfigManager.set("TQ6_topPropeller1Max", (int)topPropeller1Max);
                ConfigManager.set("TQ6_topPropeller1Min", (int)topPropeller1Min);
                ConfigManager.set("TQ6_topMixture1Max", (int)topMixture1Max);
                ConfigManager.set("TQ6_topMixture1Min", (int)topMixture1Min);
                ConfigManager.set("TQ6_topThrottle2Max", (int)topThrottle2Max);
                ConfigManager.set("TQ6_topThrottle2Min", (int)topThrottle2Min);
                ConfigManager.set("TQ6_topPropeller2Max", (int)topPropeller2Max);
                ConfigManager.set("TQ6_topPropeller2Min", (int)topPropeller2Min);
                ConfigManager.set("TQ6_topMixture2Max", (int)topMixture2Max);
                ConfigManager.set("TQ6_topMixture2Min", (int)topMixture2Min);
                // TQ6_calibrated is set to true only after all twelve limits are written, which
                // pairs the flag with the full set of values.
                ConfigManager.set("TQ6_calibrated", true);
                
                // Element control.
                btnSaveLeversCalibration!.IsEnabled = false;
                // After a range save, Start stays clickable for a new run and Save idle point
                // becomes available. Reset stays disabled until an idle point is saved.
                btnStartLeversCalibration!.IsEnabled = true;
                btnResetLeversCalibration!.IsEnabled = false;
                btnSaveIdlePoint!.IsEnabled = true;
                
                // Disable saving values and enable the idle point tracking.
                calibrating = false;
                // From here the tick stops changing the limits and instead shows live lever
                // positions for the idle-point step.
                calibrating2 = true;
            }
            else
            {
                // Do nothing.
            }
        }

        // Button click event.
        private void BtnResetLeversCalibration_Click(object? sender, RoutedEventArgs e)
        {
            // Are we enabled?
            if(DeviceManager.GetTQ6().IsEnabled())
            {
                // Write.
                ConfigManager.set("TQ6_calibrated", false);
                // The calibrated flag is cleared and all six idle points go back to the 2050
                // default. The device's own throttle, propeller and mixture calibrations are then
                // reset.
                ResetIdlePoints();
        
                // Reset calibration
                DeviceManager.GetTQ6().resetThrottleCalibration();
                // Neither calibration flag nor any button state is changed here. If range tracking
                // were active, which the disabled Reset button normally prevents, the next tick
                // would overwrite the "-" text below.
                DeviceManager.GetTQ6().resetPropellerCalibration();
                DeviceManager.GetTQ6().resetMixtureCalibration();
        
                // Update elements.
                throttle1Max.OnNext("-");
                // "-" marks each limit as unset on screen. The range fields keep their old numbers
                // until Start re-seeds them.
                throttle1Min.OnNext("-");
                propeller1Max.OnNext("-");
                propeller1Min.OnNext("-");
                mixture1Max.OnNext("-");
                mixture1Min.OnNext("-");
                throttle2Max.OnNext("-");
                throttle2Min.OnNext("-");
                propeller2Max.OnNext("-");
                propeller2Min.OnNext("-");
                mixture2Max.OnNext("-");
                mixture2Min.OnNext("-");
            }
            else
            {
                // Do nothing.
            }
        }

        // Button click event
        private void BtnSaveIdlePoint_Click(object? sender, RoutedEventArgs e)
        {
            // Are we enabled?
            if (DeviceManager.GetTQ6().IsEnabled())
            {
                // Get.
                TQ6 tq6 = DeviceManager.GetTQ6();
                
                // Write idle points.
                ConfigManager.set("TQ6_leverPointThrottle1", (int)tq6.GetThrottle1Axis());
                // The stored values come from fresh GetXAxis reads at the moment of the click, not
                // from the top*IdlePoint fields shown on screen. They are written under the same
                // TQ6_leverPoint keys that ResetIdlePoints sets to 2050.
                ConfigManager.set("TQ6_leverPointThrottle2", (int)tq6.GetThrottle2Axis());
                ConfigManager.set("TQ6_leverPointMixture1", (int)tq6.GetMixture1Axis());
                ConfigManager.set("TQ6_leverPointMixture2", (int)tq6.GetMixture2Axis());
                ConfigManager.set("TQ6_leverPointPropeller1", (int)tq6.GetPropeller1Axis());
                ConfigManager.set("TQ6_leverPointPropeller2", (int)tq6.GetPropeller2Axis());
                
                // Element control.
                btnSaveIdlePoint!.IsEnabled = false;
                // After the save, Reset becomes clickable and Save idle point is disabled. Start
                // keeps the state it had after the range save.
                btnResetLeversCalibration!.IsEnabled = true;
            
                // Disable saving values.
                calibrating2 = false;
            }
            else
            {
                // Do nothing.
            }
        }

        // Sets all the idle points to a default value.
        private void ResetIdlePoints()
        {
            // Are we enabled?
            if (DeviceManager.GetTQ6().IsEnabled())
            {
                // Write.
                ConfigManager.set("TQ6_leverPointThrottle1", 2050);
                // All six lever points go back to the fixed value 2050. The guard above repeats
                // the enabled check its callers already made, so the method is a no-op when the
                // device is disabled.
                ConfigManager.set("TQ6_leverPointThrottle2", 2050);
                ConfigManager.set("TQ6_leverPointMixture1", 2050);
                ConfigManager.set("TQ6_leverPointMixture2", 2050);
                ConfigManager.set("TQ6_leverPointPropeller1", 2050);
                ConfigManager.set("TQ6_leverPointPropeller2", 2050);
                
                // Update elements.
                throttle1IdlePoint.OnNext("-");
                // The idle-point text blocks show "-" until capture resumes after the next range
                // save.
                propeller1IdlePoint.OnNext("-");
                mixture1IdlePoint.OnNext("-");
                throttle2IdlePoint.OnNext("-");
                propeller2IdlePoint.OnNext("-");
                mixture2IdlePoint.OnNext("-");
            }
        }

        // Close button.
        private void BtnClose_Click(object? sender, RoutedEventArgs e)
        {
            // Closing swaps in a new calibration menu page. No flag is cleared first, so unsaved
            // limits and idle readings are dropped along with this page.
            MainView.LoadPage(new TQ6CalibrationPage());
        }
    }
}
