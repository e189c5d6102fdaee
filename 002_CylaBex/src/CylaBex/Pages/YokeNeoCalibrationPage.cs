/*
 * Tracks the lowest and highest ailerons and elevator readings of the yoke returned by
 * DeviceManager.GetYokoNeo() while calibration runs, and pushes them and the latest readings to
 * on-screen labels through reactive subjects. Start seeds the extremes from the current position,
 * clears the stored calibrated flag and turns tracking on, after which each timer_callback pass
 * widens the extremes. Save writes the six values and a calibrated flag under YokoNeo_ keys and
 * stops tracking, while Reset clears the flag and blanks the extreme labels. Button enabling
 * enforces the order Start, then Save, before Start or Reset can be used again.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using System.Reactive.Subjects;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Pages;

namespace CylaBex.Pages
{
    public class YokeNeoCalibrationPage : VFGenericPage
    {
        /// <summary>
        /// Running extremes: left and press keep the smallest reading seen, right and stretch the
        /// largest, and the two centre fields keep the latest reading.
        /// </summary>
        uint topTurnLeftMax;
        uint topTurnRightMax;
        uint topPressMax;
        uint topStretchMax;
        uint topCenterAxisX;
        uint topCenterAxisY;
        /// <summary>
        /// Each subject is bound in the constructor to the label of the same name, so every OnNext
        /// replaces that label's text.
        /// </summary>
        Subject<string> turnLeftMax = new Subject<string>();
        Subject<string> turnRightMax = new Subject<string>();
        Subject<string> pressMax = new Subject<string>();
        Subject<string> stretchMax = new Subject<string>();
        Subject<string> centerAxisX = new Subject<string>();
        Subject<string> centerAxisY = new Subject<string>();
        /// <summary>
        /// Gates timer_callback; Start sets it and Save clears it.
        /// </summary>
        bool calibrating = false;
        /// <summary>
        /// Looked up by name on every access, so each use searches the loaded XAML tree again.
        /// </summary>
        private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
        private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
        private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");
        public YokeNeoCalibrationPage()
        {
            InitializeComponent();

            TextBlock turnLeftMaxLabel = this.FindControl<TextBlock>("turnLeftMax");
            TextBlock turnRightMaxLabel = this.FindControl<TextBlock>("turnRightMax");
            TextBlock pressMaxLabel = this.FindControl<TextBlock>("pressMax");
            TextBlock stretchMaxLabel = this.FindControl<TextBlock>("stretchMax");
            TextBlock centerAxisXLabel = this.FindControl<TextBlock>("centerAxisX");
            TextBlock centerAxisYLabel = this.FindControl<TextBlock>("centerAxisY");

            // Binding needs the labels found in the loaded XAML, so it has to come after
            // InitializeComponent.
            turnLeftMaxLabel.Bind(TextBlock.TextProperty, turnLeftMax);
            turnRightMaxLabel.Bind(TextBlock.TextProperty, turnRightMax);
            pressMaxLabel.Bind(TextBlock.TextProperty, pressMax);
            stretchMaxLabel.Bind(TextBlock.TextProperty, stretchMax);
            centerAxisXLabel.Bind(TextBlock.TextProperty, centerAxisX);
            centerAxisYLabel.Bind(TextBlock.TextProperty, centerAxisY);

            // Initialize with the default values
            topTurnLeftMax = DeviceManager.GetYokoNeo().GetAileronsAxis();
            // Both extremes of an axis start at the same reading, so the first movement in either
            // direction widens one of them.
            topTurnRightMax = DeviceManager.GetYokoNeo().GetAileronsAxis();
            topPressMax = DeviceManager.GetYokoNeo().GetElevatorAxis();
            topStretchMax = DeviceManager.GetYokoNeo().GetElevatorAxis();
            topCenterAxisX = DeviceManager.GetYokoNeo().GetAileronsAxis();
            topCenterAxisY = DeviceManager.GetYokoNeo().GetElevatorAxis();
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Does nothing unless calibrating. Example: with the ailerons at 5000 at Start, left and
        /// right are both 5000; a reading of 3200 lowers left to 3200, a later 7100 raises right to
        /// 7100, and a return to 5000 changes neither.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
            if (calibrating)
            {
                uint ailerons = DeviceManager.GetYokoNeo().GetAileronsAxis();
                uint elevator = DeviceManager.GetYokoNeo().GetElevatorAxis();
                if (ailerons < topTurnLeftMax) topTurnLeftMax = ailerons;
                if (ailerons > topTurnRightMax) topTurnRightMax = ailerons;
                if (elevator < topPressMax) topPressMax = elevator;
                if (elevator > topStretchMax) topStretchMax = elevator;
                // Overwritten rather than compared, so the saved centre is the position read on
                // the last pass before Save.
                topCenterAxisX = DeviceManager.GetYokoNeo().GetAileronsAxis();
                topCenterAxisY = DeviceManager.GetYokoNeo().GetElevatorAxis();

                // Keep the values within the axis limits
                if (topTurnLeftMax < 0) topTurnLeftMax = 0;
                // A reading of 10240 is shown and saved as 10000; the next pass raises the field
                // again and this line caps it again.
                if (topTurnRightMax > 10000) topTurnRightMax = 10000;
                if (topPressMax < 0) topPressMax = 0;
                if (topStretchMax > 10000) topStretchMax = 10000;

                // Record the max values
                turnLeftMax.OnNext(topTurnLeftMax.ToString());
                // Publishing on every pass refreshes all six labels even when no value changed.
                turnRightMax.OnNext(topTurnRightMax.ToString());
                pressMax.OnNext(topPressMax.ToString());
                stretchMax.OnNext(topStretchMax.ToString());
                centerAxisX.OnNext(topCenterAxisX.ToString());
                centerAxisY.OnNext(topCenterAxisY.ToString());
            }
        }
        private void BtnStartCalibration_Click(object sender, RoutedEventArgs e)
        {
            // When the device is not enabled the click changes nothing.
            if (DeviceManager.GetYokoNeo().IsEnabled())
            {
                // Cleared first, so the stored flag stays false from here until Save completes.
                ConfigManager.set("YokoNeo_calibrated", false);
                // Initiate values with the current state
                topTurnLeftMax = DeviceManager.GetYokoNeo().GetAileronsAxis();
                // The centre fields are not reseeded because the first tracking pass overwrites
                // them.
                topTurnRightMax = DeviceManager.GetYokoNeo().GetAileronsAxis();
                topPressMax = DeviceManager.GetYokoNeo().GetElevatorAxis();
                topStretchMax = DeviceManager.GetYokoNeo().GetElevatorAxis();

                // Start calibrating
                calibrating = true;
                // Enable the Stop button
                btnSaveCalibration.IsEnabled = true;
                // Disable the start and reset buttons meantime
                btnStartCalibration.IsEnabled = false;
                btnResetCalibration.IsEnabled = false;
            }
            else
            {
            }
        }
        private void BtnSaveCalibration_Click(object sender, RoutedEventArgs e)
        {
            // When the device is not enabled, tracking keeps running and the buttons stay as they
            // are.
            if (DeviceManager.GetYokoNeo().IsEnabled())
            {
                // Store the values
                ConfigManager.set("YokoNeo_topTurnLeftMax", (int)topTurnLeftMax);
                ConfigManager.set("YokoNeo_topTurnRightMax", (int)topTurnRightMax);
                ConfigManager.set("YokoNeo_topPressMax", (int)topPressMax);
                ConfigManager.set("YokoNeo_topStretchMax", (int)topStretchMax);
                ConfigManager.set("YokoNeo_centerAxisX", (int)topCenterAxisX);
                ConfigManager.set("YokoNeo_centerAxisY", (int)topCenterAxisY);
                // Written after the six values, so the flag turns true only once they are all
                // stored.
                ConfigManager.set("YokoNeo_calibrated", true);
                // Disable the save button
                btnSaveCalibration.IsEnabled = false;
                // Enable the start and reset buttons
                btnStartCalibration.IsEnabled = true;
                // Re-enabling Start allows a fresh run whose Save overwrites these settings.
                btnResetCalibration.IsEnabled = true;
                // Stop calibrating
                calibrating = false;
            }
            else
            {
            }
        }
        /// <summary>
        /// Reachable only between runs, since Start disables this button until Save. Only the flag
        /// and the four extreme labels change; the fields, stored values and centre labels stay as
        /// they are.
        /// </summary>
        private void BtnResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYokoNeo().IsEnabled())
            {
                ConfigManager.set("YokoNeo_calibrated", false);
                turnLeftMax.OnNext("-");
                turnRightMax.OnNext("-");
                pressMax.OnNext("-");
                stretchMax.OnNext("-");
            }
            else
            {
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the current page with a new YokoNeoCalibrationPage instance.
            MainView.LoadPage(new YokoNeoCalibrationPage());
        }
    }
}
