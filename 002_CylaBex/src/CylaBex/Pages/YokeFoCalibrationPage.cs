/*
 * Runs the same calibration session as the plain yoke page, but for the device returned by
 * DeviceManager.GetYokoFo() and with settings keys prefixed YokoFo_. Start seeds the aileron and
 * elevator extremes from the live position and sets the calibrating flag. Each timer_callback
 * while the flag is set pushes the extremes outward, takes the current position as the centre and
 * publishes all six values through Subjects bound to TextBlocks. Save persists the values and
 * clears the flag. Reset marks the calibration as not done and shows dashes for the extremes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using System;
using System.Reactive.Subjects;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class YokeFoCalibrationPage : VFGenericPage
    {

        /// <summary>
        /// One Subject per TextBlock; the constructor binds them, and since a Subject replays
        /// nothing, a label shows a value only after an OnNext that follows the binding.
        /// </summary>
        private Subject<string> turnLeftMax = new Subject<string>();
        private Subject<string> turnRightMax = new Subject<string>();
        private Subject<string> pressMax = new Subject<string>();
        private Subject<string> stretchMax = new Subject<string>();
        private Subject<string> centerAxisX = new Subject<string>();
        private Subject<string> centerAxisY = new Subject<string>();

        /// <summary>
        /// Only Start sets this and only Save clears it; timer ticks are ignored while it is false.
        /// </summary>
        private bool calibrating = false;

        private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
        private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
        private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");

        /// <summary>
        /// Raw axis values: left and press track the minimum reading, right and stretch the
        /// maximum, and the centre fields the most recent reading.
        /// </summary>
        private uint topTurnLeftMax;
        private uint topTurnRightMax;
        private uint topPressMax;
        private uint topStretchMax;
        private uint topCenterAxisX;
        private uint topCenterAxisY;



        /// <summary>
        /// The six labels are bound first, then the working fields take the current axis readings
        /// so they hold a starting range before any session.
        /// </summary>
        public YokeFoCalibrationPage()
        {
            this.InitializeComponent();

            this.FindControl<TextBlock>("turnLeftMax").Bind(TextBlock.TextProperty, this.turnLeftMax);
            this.FindControl<TextBlock>("turnRightMax").Bind(TextBlock.TextProperty, this.turnRightMax);
            this.FindControl<TextBlock>("pressMax").Bind(TextBlock.TextProperty, this.pressMax);
            this.FindControl<TextBlock>("stretchMax").Bind(TextBlock.TextProperty, this.stretchMax);
            this.FindControl<TextBlock>("centerAxisX").Bind(TextBlock.TextProperty, this.centerAxisX);
            this.FindControl<TextBlock>("centerAxisY").Bind(TextBlock.TextProperty, this.centerAxisY);

            this.topTurnLeftMax = DeviceManager.GetYokoFo().GetAileronsAxis();
            this.topTurnRightMax = DeviceManager.GetYokoFo().GetAileronsAxis();
            this.topPressMax = DeviceManager.GetYokoFo().GetElevatorAxis();
            this.topStretchMax = DeviceManager.GetYokoFo().GetElevatorAxis();

            this.topCenterAxisX = DeviceManager.GetYokoFo().GetAileronsAxis();
            this.topCenterAxisY = DeviceManager.GetYokoFo().GetElevatorAxis();

        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            if (this.calibrating)
            {
                // Each bound widens only: starting at elevator 3000, readings of 2500 and 3400
                // give press 2500 and stretch 3400, and a return to 3000 changes neither.
                uint ailerons = DeviceManager.GetYokoFo().GetAileronsAxis();
                uint elevator = DeviceManager.GetYokoFo().GetElevatorAxis();
                if (ailerons < this.topTurnLeftMax)
                    this.topTurnLeftMax = ailerons;

                if (ailerons > this.topTurnRightMax)
                    this.topTurnRightMax = ailerons;

                if (elevator < this.topPressMax)
                    this.topPressMax = elevator;

                if (elevator > this.topStretchMax)
                    this.topStretchMax = elevator;


                // Replaced on every tick, so Save stores the position from the last tick before it
                // was pressed.
                this.topCenterAxisX = DeviceManager.GetYokoFo().GetAileronsAxis();
                this.topCenterAxisY = DeviceManager.GetYokoFo().GetElevatorAxis();

                if (this.topTurnLeftMax < 0)
                    this.topTurnLeftMax = 0;

                // The maximum bounds are limited to 10000; a reading of 10500 ends up stored and
                // shown as 10000.
                if (this.topTurnRightMax > 10000)
                    this.topTurnRightMax = 10000;

                if (this.topPressMax < 0)
                    this.topPressMax = 0;

                if (this.topStretchMax > 10000)
                    this.topStretchMax = 10000;

                this.turnLeftMax.OnNext(this.topTurnLeftMax.ToString());
                this.turnRightMax.OnNext(this.topTurnRightMax.ToString());
                this.pressMax.OnNext(this.topPressMax.ToString());
                this.stretchMax.OnNext(this.topStretchMax.ToString());
                this.centerAxisX.OnNext(this.topCenterAxisX.ToString());
                this.centerAxisY.OnNext(this.topCenterAxisY.ToString());
            }
        }

        private void BtnStartCalibration_Click(object sender, RoutedEventArgs e)
        {
            // All buttons on this page are ignored while the device is not enabled.
            if (DeviceManager.GetYokoFo().IsEnabled())
            {
                // The stored calibration is flagged as not done for the whole session and becomes
                // done again only in Save.
                ConfigManager.set("YokoFo_calibrated", false, true);
                // Restarting the extremes at the live position discards any range from an earlier
                // session; the centre is picked up on the next tick.
                this.topTurnLeftMax = DeviceManager.GetYokoFo().GetAileronsAxis();
                this.topTurnRightMax = DeviceManager.GetYokoFo().GetAileronsAxis();
                this.topPressMax = DeviceManager.GetYokoFo().GetElevatorAxis();
                this.topStretchMax = DeviceManager.GetYokoFo().GetElevatorAxis();

                this.calibrating = true;

                // During a session only Save is enabled, so the session cannot be restarted or
                // reset before it is saved.
                this.btnSaveCalibration.IsEnabled = true;
                this.btnStartCalibration.IsEnabled = false;
                this.btnResetCalibration.IsEnabled = false;
            }
        }

        private void BtnSaveCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYokoFo().IsEnabled())
            {
                // Each uint is written as an int, and the calibrated flag is set only after the
                // six values are stored.
                ConfigManager.set("YokoFo_topTurnLeftMax", (int)this.topTurnLeftMax);
                ConfigManager.set("YokoFo_topTurnRightMax", (int)this.topTurnRightMax);
                ConfigManager.set("YokoFo_topPressMax", (int)this.topPressMax);
                ConfigManager.set("YokoFo_topStretchMax", (int)this.topStretchMax);
                ConfigManager.set("YokoFo_centerAxisX", (int)this.topCenterAxisX);
                ConfigManager.set("YokoFo_centerAxisY", (int)this.topCenterAxisY);
                ConfigManager.set("YokoFo_calibrated", true, true);

                this.btnSaveCalibration.IsEnabled = false;
                this.btnStartCalibration.IsEnabled = true;
                this.btnResetCalibration.IsEnabled = true;
                // With the flag cleared, later ticks leave the saved values and the labels
                // unchanged.
                this.calibrating = false;
            }
        }

        private void BtnResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYokoFo().IsEnabled())
            {
                // Only the calibrated flag changes here; the saved values, the working fields and
                // the button states stay as they were, and the four extreme labels show a dash.
                ConfigManager.set("YokoFo_calibrated", false);
                this.turnLeftMax.OnNext("-");
                this.turnRightMax.OnNext("-");
                this.pressMax.OnNext("-");
                this.stretchMax.OnNext("-");
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new YokoFoCalibrationPage());
        }
    }
}
