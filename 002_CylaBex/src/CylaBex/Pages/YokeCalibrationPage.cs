/*
 * Runs a calibration session for the yoke returned by DeviceManager.GetYoko(), tracking the lowest
 * and highest aileron and elevator readings plus the latest position as a centre. Start seeds the
 * extremes from the current position and sets the calibrating flag. While the flag is set,
 * timer_callback widens the extremes, records the centre and pushes all six values as text through
 * Subjects bound to TextBlocks. Save writes the six values under Yoko_ keys and clears the flag,
 * which freezes them.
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
    public class YokeCalibrationPage : VFGenericPage
    {

        /// <summary>
        /// Each Subject feeds one TextBlock bound in the constructor; a Subject keeps no last
        /// value, so a label changes only on an OnNext made after binding.
        /// </summary>
        private Subject<string> turnLeftMax = new Subject<string>();
        private Subject<string> turnRightMax = new Subject<string>();
        private Subject<string> pressMax = new Subject<string>();
        private Subject<string> stretchMax = new Subject<string>();
        private Subject<string> centerAxisX = new Subject<string>();
        private Subject<string> centerAxisY = new Subject<string>();

        /// <summary>
        /// Set by Start and cleared by Save; timer_callback does nothing while it is false.
        /// </summary>
        private bool calibrating = false;

        private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
        private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
        private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");

        /// <summary>
        /// Working values in raw axis units: left and press hold the lowest reading seen, right and
        /// stretch the highest, and the two centre fields the latest reading.
        /// </summary>
        private uint topTurnLeftMax;
        private uint topTurnRightMax;
        private uint topPressMax;
        private uint topStretchMax;
        private uint topCenterAxisX;
        private uint topCenterAxisY;



        /// <summary>
        /// Bindings are made before any tick can push values, and the fields are seeded from the
        /// live position before Start is ever pressed.
        /// </summary>
        public YokeCalibrationPage()
        {
            this.InitializeComponent();

            this.FindControl<TextBlock>("turnLeftMax").Bind(TextBlock.TextProperty, this.turnLeftMax);
            this.FindControl<TextBlock>("turnRightMax").Bind(TextBlock.TextProperty, this.turnRightMax);
            this.FindControl<TextBlock>("pressMax").Bind(TextBlock.TextProperty, this.pressMax);
            this.FindControl<TextBlock>("stretchMax").Bind(TextBlock.TextProperty, this.stretchMax);
            this.FindControl<TextBlock>("centerAxisX").Bind(TextBlock.TextProperty, this.centerAxisX);
            this.FindControl<TextBlock>("centerAxisY").Bind(TextBlock.TextProperty, this.centerAxisY);

            this.topTurnLeftMax = DeviceManager.GetYoko().GetAileronsAxis();
            this.topTurnRightMax = DeviceManager.GetYoko().GetAileronsAxis();
            this.topPressMax = DeviceManager.GetYoko().GetElevatorAxis();
            this.topStretchMax = DeviceManager.GetYoko().GetElevatorAxis();

            this.topCenterAxisX = DeviceManager.GetYoko().GetAileronsAxis();
            this.topCenterAxisY = DeviceManager.GetYoko().GetElevatorAxis();

        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            if (this.calibrating)
            {
                // Extremes only move outward: after Start at aileron 5000, readings of 4200 then
                // 5600 leave left at 4200 and right at 5600, and a later 5000 changes neither.
                uint ailerons = DeviceManager.GetYoko().GetAileronsAxis();
                uint elevator = DeviceManager.GetYoko().GetElevatorAxis();
                if (ailerons < this.topTurnLeftMax)
                    this.topTurnLeftMax = ailerons;

                if (ailerons > this.topTurnRightMax)
                    this.topTurnRightMax = ailerons;

                if (elevator < this.topPressMax)
                    this.topPressMax = elevator;

                if (elevator > this.topStretchMax)
                    this.topStretchMax = elevator;


                // The centre is overwritten on every tick, so the saved centre is wherever the
                // yoke sat on the last tick before Save.
                this.topCenterAxisX = DeviceManager.GetYoko().GetAileronsAxis();
                this.topCenterAxisY = DeviceManager.GetYoko().GetElevatorAxis();

                if (this.topTurnLeftMax < 0)
                    this.topTurnLeftMax = 0;

                // Upper extremes are capped at 10000, so a reading of 12000 is kept and shown as
                // 10000.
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
            // Every button does nothing when the device reports it is not enabled.
            if (DeviceManager.GetYoko().IsEnabled())
            {
                // The stored calibration stays marked as not done from here until Save succeeds.
                ConfigManager.set("Yoko_calibrated", false, true);
                // Extremes restart at the current position so a range from an earlier session does
                // not carry over; the centre fields are refreshed on the first tick.
                this.topTurnLeftMax = DeviceManager.GetYoko().GetAileronsAxis();
                this.topTurnRightMax = DeviceManager.GetYoko().GetAileronsAxis();
                this.topPressMax = DeviceManager.GetYoko().GetElevatorAxis();
                this.topStretchMax = DeviceManager.GetYoko().GetElevatorAxis();

                this.calibrating = true;

                // Only Save stays usable during a session, so Start and Reset cannot restart or
                // clear it midway.
                this.btnSaveCalibration.IsEnabled = true;
                this.btnStartCalibration.IsEnabled = false;
                this.btnResetCalibration.IsEnabled = false;
            }
        }

        private void BtnSaveCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYoko().IsEnabled())
            {
                // The uint values are stored as int, and the calibrated flag is written only after
                // all six values.
                ConfigManager.set("Yoko_topTurnLeftMax", (int)this.topTurnLeftMax);
                ConfigManager.set("Yoko_topTurnRightMax", (int)this.topTurnRightMax);
                ConfigManager.set("Yoko_topPressMax", (int)this.topPressMax);
                ConfigManager.set("Yoko_topStretchMax", (int)this.topStretchMax);
                ConfigManager.set("Yoko_centerAxisX", (int)this.topCenterAxisX);
                ConfigManager.set("Yoko_centerAxisY", (int)this.topCenterAxisY);
                ConfigManager.set("Yoko_calibrated", true, true);

                this.btnSaveCalibration.IsEnabled = false;
                this.btnStartCalibration.IsEnabled = true;
                this.btnResetCalibration.IsEnabled = true;
                // Clearing the flag stops ticks from changing the values that were just saved.
                this.calibrating = false;
            }
        }

        private void BtnResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYoko().IsEnabled())
            {
                // Marks the calibration as not done without touching the saved axis values or the
                // working fields; only the four extreme labels are blanked, and the buttons keep
                // their state.
                ConfigManager.set("Yoko_calibrated", false);
                this.turnLeftMax.OnNext("-");
                this.turnRightMax.OnNext("-");
                this.pressMax.OnNext("-");
                this.stretchMax.OnNext("-");
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new YokoCalibrationPage());
        }
    }
}
