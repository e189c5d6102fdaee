/*
 * Tracks the lowest and highest ailerons and elevator readings of the yoke returned by
 * DeviceManager.GetYokoNeoFo() during a calibration run and shows them, together with the latest
 * readings, in labels fed by reactive subjects. The constructor seeds all six fields from readings
 * taken through DeviceManager.GetYokoNeoFo(). Start reseeds the extremes, clears the stored
 * calibrated flag and enables tracking, and every timer_callback pass then widens the extremes.
 * Save stores the values and a calibrated flag under YokoNeoFo_ keys and stops tracking; Reset
 * clears the flag and blanks the extreme labels, with button states keeping Start, Save and Reset
 * in that order.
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
    public class YokeNeoFoCalibrationPage : VFGenericPage
    {
        /// <summary>
        /// Left and press hold the minimum reading seen, right and stretch the maximum, and the
        /// centre fields the reading from the most recent pass.
        /// </summary>
        uint topTurnLeftMax;
        uint topTurnRightMax;
        uint topPressMax;
        uint topStretchMax;
        uint topCenterAxisX;
        uint topCenterAxisY;
        /// <summary>
        /// Bound to same-named labels in the constructor; OnNext sets the label text.
        /// </summary>
        Subject<string> turnLeftMax = new Subject<string>();
        Subject<string> turnRightMax = new Subject<string>();
        Subject<string> pressMax = new Subject<string>();
        Subject<string> stretchMax = new Subject<string>();
        Subject<string> centerAxisX = new Subject<string>();
        Subject<string> centerAxisY = new Subject<string>();
        /// <summary>
        /// Only while true does timer_callback read and publish values.
        /// </summary>
        bool calibrating = false;
        /// <summary>
        /// Resolved by name on every access rather than cached.
        /// </summary>
        private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
        private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
        private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");
        public YokeNeoFoCalibrationPage()
        {
            InitializeComponent();

            TextBlock turnLeftMaxLabel = this.FindControl<TextBlock>("turnLeftMax");
            TextBlock turnRightMaxLabel = this.FindControl<TextBlock>("turnRightMax");
            TextBlock pressMaxLabel = this.FindControl<TextBlock>("pressMax");
            TextBlock stretchMaxLabel = this.FindControl<TextBlock>("stretchMax");
            TextBlock centerAxisXLabel = this.FindControl<TextBlock>("centerAxisX");
            TextBlock centerAxisYLabel = this.FindControl<TextBlock>("centerAxisY");

            // Must follow InitializeComponent, which loads the XAML these labels come from.
            turnLeftMaxLabel.Bind(TextBlock.TextProperty, turnLeftMax);
            turnRightMaxLabel.Bind(TextBlock.TextProperty, turnRightMax);
            pressMaxLabel.Bind(TextBlock.TextProperty, pressMax);
            stretchMaxLabel.Bind(TextBlock.TextProperty, stretchMax);
            centerAxisXLabel.Bind(TextBlock.TextProperty, centerAxisX);
            centerAxisYLabel.Bind(TextBlock.TextProperty, centerAxisY);

            // Initialize with the default values
            topTurnLeftMax = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
            // Minimum and maximum start equal, so any later movement moves one of them.
            topTurnRightMax = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
            topPressMax = DeviceManager.GetYokoNeoFo().GetElevatorAxis();
            topStretchMax = DeviceManager.GetYokoNeoFo().GetElevatorAxis();
            topCenterAxisX = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
            topCenterAxisY = DeviceManager.GetYokoNeoFo().GetElevatorAxis();
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Skipped entirely while not calibrating. Example: elevator at 4000 at Start gives press =
        /// stretch = 4000; readings of 2500 then 8300 make press 2500 and stretch 8300, and later
        /// readings between them leave both unchanged.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
            if (calibrating)
            {
                uint ailerons = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
                uint elevator = DeviceManager.GetYokoNeoFo().GetElevatorAxis();
                if (ailerons < topTurnLeftMax) topTurnLeftMax = ailerons;
                if (ailerons > topTurnRightMax) topTurnRightMax = ailerons;
                if (elevator < topPressMax) topPressMax = elevator;
                if (elevator > topStretchMax) topStretchMax = elevator;
                // Replaced on each pass, so Save stores the position from the last pass, not an
                // extreme.
                topCenterAxisX = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
                topCenterAxisY = DeviceManager.GetYokoNeoFo().GetElevatorAxis();

                // Keep the values within the axis limits
                if (topTurnLeftMax < 0) topTurnLeftMax = 0;
                // Caps the maxima at 10000, so a reading of 10500 is shown and stored as 10000.
                if (topTurnRightMax > 10000) topTurnRightMax = 10000;
                if (topPressMax < 0) topPressMax = 0;
                if (topStretchMax > 10000) topStretchMax = 10000;

                // Record the max values
                turnLeftMax.OnNext(topTurnLeftMax.ToString());
                // All six labels are refreshed on each pass, changed or not.
                turnRightMax.OnNext(topTurnRightMax.ToString());
                pressMax.OnNext(topPressMax.ToString());
                stretchMax.OnNext(topStretchMax.ToString());
                centerAxisX.OnNext(topCenterAxisX.ToString());
                centerAxisY.OnNext(topCenterAxisY.ToString());
            }
        }
        private void BtnStartCalibration_Click(object sender, RoutedEventArgs e)
        {
            // A click while the device is not enabled does nothing.
            if (DeviceManager.GetYokoNeoFo().IsEnabled())
            {
                // Written before tracking starts, so the stored flag reads false until the next
                // successful Save.
                ConfigManager.set("YokoNeoFo_calibrated", false);
                // Initiate values with the current state
                topTurnLeftMax = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
                // Centre fields are left alone here since the first pass replaces them.
                topTurnRightMax = DeviceManager.GetYokoNeoFo().GetAileronsAxis();
                topPressMax = DeviceManager.GetYokoNeoFo().GetElevatorAxis();
                topStretchMax = DeviceManager.GetYokoNeoFo().GetElevatorAxis();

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
            // If the device is not enabled at this point, tracking continues and Save stays
            // enabled.
            if (DeviceManager.GetYokoNeoFo().IsEnabled())
            {
                // Store the values
                ConfigManager.set("YokoNeoFo_topTurnLeftMax", (int)topTurnLeftMax);
                ConfigManager.set("YokoNeoFo_topTurnRightMax", (int)topTurnRightMax);
                ConfigManager.set("YokoNeoFo_topPressMax", (int)topPressMax);
                ConfigManager.set("YokoNeoFo_topStretchMax", (int)topStretchMax);
                ConfigManager.set("YokoNeoFo_centerAxisX", (int)topCenterAxisX);
                ConfigManager.set("YokoNeoFo_centerAxisY", (int)topCenterAxisY);
                // Set last, after all six values have been stored.
                ConfigManager.set("YokoNeoFo_calibrated", true);
                // Disable the save button
                btnSaveCalibration.IsEnabled = false;
                // Enable the start and reset buttons
                btnStartCalibration.IsEnabled = true;
                // Start can begin a new run whose Save replaces these settings.
                btnResetCalibration.IsEnabled = true;
                // Stop calibrating
                calibrating = false;
            }
            else
            {
            }
        }
        /// <summary>
        /// Disabled during a run, so it only fires between runs. It resets the flag and four
        /// extreme labels; the centre labels, fields and stored values are unchanged.
        /// </summary>
        private void BtnResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetYokoNeoFo().IsEnabled())
            {
                ConfigManager.set("YokoNeoFo_calibrated", false);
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
            // Loads a new YokoNeoFoCalibrationPage through MainView.LoadPage in place of this one.
            MainView.LoadPage(new YokoNeoFoCalibrationPage());
        }
    }
}
