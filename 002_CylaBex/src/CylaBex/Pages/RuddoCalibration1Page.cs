/*
 * Calibrates the pedal device returned by DeviceManager.GetRuddo(). While the calibrating flag is
 * set, each timer_callback widens the recorded range of the rudder axis and of both brake axes,
 * then shows the extremes through bound Subject fields. Start reseeds the extremes from the
 * current readings and clears the calibrated flag. Save writes the six limits and sets the flag.
 * The button enabled states keep these steps in the order Start, then Save. Reset clears the flag
 * and blanks the labels.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using System;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Config;
using System.Reactive.Subjects;

namespace CylaBex.Pages
{
    public class RuddoCalibration1Page : VFGenericPage
    {
        /// <summary>
        /// For the rudder axis, topLeftPedalMax tracks the smallest reading seen and
        /// topRightPedalMax the largest; each brake axis has its own min and max pair.
        /// </summary>
        private uint topLeftPedalMax;
        private uint topRightPedalMax;
        private uint topLeftBrakeMax;
        private uint topLeftBrakeMin;
        private uint topRightBrakeMax;
        private uint topRightBrakeMin;

        /// <summary>
        /// No value is pushed into these in the constructor, so the labels stay empty until the
        /// first calibrating tick.
        /// </summary>
        private Subject<string> leftPedalMax = new Subject<string>();
        private Subject<string> rightPedalMax = new Subject<string>();
        private Subject<string> leftBrakeMax = new Subject<string>();
        private Subject<string> leftBrakeMin = new Subject<string>();
        private Subject<string> rightBrakeMax = new Subject<string>();
        private Subject<string> rightBrakeMin = new Subject<string>();

        /// <summary>
        /// Set only by Start and cleared only by Save; while it is false the timer does nothing.
        /// </summary>
        private bool calibrating = false;

        /// <summary>
        /// These lookups resolve only after InitializeComponent has loaded the markup.
        /// </summary>
        private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
        private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
        private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");

        public RuddoCalibration1Page()
        {
            InitializeComponent();

            TextBlock leftPedalMaxTextBlock = this.FindControl<TextBlock>("leftPedalMax");
            TextBlock rightPedalMaxTextBlock = this.FindControl<TextBlock>("rightPedalMax");
            TextBlock leftBrakeMaxTextBlock = this.FindControl<TextBlock>("leftBrakeMax");
            TextBlock leftBrakeMinTextBlock = this.FindControl<TextBlock>("leftBrakeMin");
            TextBlock rightBrakeMaxTextBlock = this.FindControl<TextBlock>("rightBrakeMax");
            TextBlock rightBrakeMinTextBlock = this.FindControl<TextBlock>("rightBrakeMin");

            leftPedalMaxTextBlock.Bind(TextBlock.TextProperty, leftPedalMax);
            rightPedalMaxTextBlock.Bind(TextBlock.TextProperty, rightPedalMax);
            leftBrakeMaxTextBlock.Bind(TextBlock.TextProperty, leftBrakeMax);
            leftBrakeMinTextBlock.Bind(TextBlock.TextProperty, leftBrakeMin);
            rightBrakeMaxTextBlock.Bind(TextBlock.TextProperty, rightBrakeMax);
            rightBrakeMinTextBlock.Bind(TextBlock.TextProperty, rightBrakeMin);

            // Seeding each min and max from the same current reading collapses every range to a
            // single point; the timer then widens it as the axes move.
            topLeftPedalMax = DeviceManager.GetRuddo().GetRudderAxis();
            topRightPedalMax = DeviceManager.GetRuddo().GetRudderAxis();
            topLeftBrakeMax = DeviceManager.GetRuddo().GetLeftBrakeAxis();
            topLeftBrakeMin = DeviceManager.GetRuddo().GetLeftBrakeAxis();
            topRightBrakeMax = DeviceManager.GetRuddo().GetRightBrakeAxis();
            topRightBrakeMin = DeviceManager.GetRuddo().GetRightBrakeAxis();

        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            if (calibrating)
            {
                // Example: a rudder seed of 5000, then readings of 1200 and 9800, leaves left at
                // 1200 and right at 9800. Each axis is read once per tick, for both the comparison
                // and the assignment.
                uint rudderNow = DeviceManager.GetRuddo().GetRudderAxis();
                uint leftBrakeNow = DeviceManager.GetRuddo().GetLeftBrakeAxis();
                uint rightBrakeNow = DeviceManager.GetRuddo().GetRightBrakeAxis();
                if (rudderNow < topLeftPedalMax)
                    topLeftPedalMax = rudderNow;
                if (rudderNow > topRightPedalMax)
                    topRightPedalMax = rudderNow;
                if (leftBrakeNow > topLeftBrakeMax)
                    topLeftBrakeMax = leftBrakeNow;
                if (leftBrakeNow < topLeftBrakeMin)
                    topLeftBrakeMin = leftBrakeNow;
                if (rightBrakeNow > topRightBrakeMax)
                    topRightBrakeMax = rightBrakeNow;
                if (rightBrakeNow < topRightBrakeMin)
                    topRightBrakeMin = rightBrakeNow;

                if (topLeftPedalMax < 0) topLeftPedalMax = 0;
                // Upper extremes are capped at 10000, so a reading of 10400 is recorded as 10000.
                if (topRightPedalMax > 10000) topRightPedalMax = 10000;
                if (topLeftBrakeMax > 10000) topLeftBrakeMax = 10000;
                if (topLeftBrakeMin < 0) topLeftBrakeMin = 0;
                if (topRightBrakeMax > 10000) topRightBrakeMax = 10000;
                if (topRightBrakeMin < 0) topRightBrakeMin = 0;

                // These pushes run only while calibrating, so the labels freeze at the last values
                // once Save clears the flag.
                leftPedalMax.OnNext(topLeftPedalMax.ToString());
                rightPedalMax.OnNext(topRightPedalMax.ToString());
                leftBrakeMax.OnNext(topLeftBrakeMax.ToString());
                leftBrakeMin.OnNext(topLeftBrakeMin.ToString());
                rightBrakeMax.OnNext(topRightBrakeMax.ToString());
                rightBrakeMin.OnNext(topRightBrakeMin.ToString());
            }
        }

        // Eventos calibración Ruddo --------------------------------------------------
        
        private void BtnStartCalibration_Click(object sender, RoutedEventArgs e)
        {
            // All three calibration buttons do nothing unless the device reports itself enabled.
            if (DeviceManager.GetRuddo().IsEnabled())
            {
                // Resetea los valores máximos y mÍnimos para la calibración
                ConfigManager.set("Ruddo_calibrated", false);

                // Reseeding discards any extremes left from an earlier run.
                topLeftPedalMax = DeviceManager.GetRuddo().GetRudderAxis();
                topRightPedalMax = DeviceManager.GetRuddo().GetRudderAxis();
                topLeftBrakeMax = DeviceManager.GetRuddo().GetLeftBrakeAxis();
                topLeftBrakeMin = DeviceManager.GetRuddo().GetLeftBrakeAxis();
                topRightBrakeMax = DeviceManager.GetRuddo().GetRightBrakeAxis();
                topRightBrakeMin = DeviceManager.GetRuddo().GetRightBrakeAxis();

                // Activa el flag calibrando
                calibrating = true;

                // Only Save stays enabled during a run, so Start and Reset cannot be pressed until
                // the run is saved.
                btnSaveCalibration.IsEnabled = true;
                btnStartCalibration.IsEnabled = false;
                btnResetCalibration.IsEnabled = false;
            }
        }

        private void BtnSaveCalibration_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetRuddo().IsEnabled())
            {
                // Graba en la configuración los valores obtenidos en la calibración
                ConfigManager.set("Ruddo_topLeftPedalMax", (int)topLeftPedalMax);
                // The uint fields are cast to int for storage; the upper extremes are capped at
                // 10000, so they fit.
                ConfigManager.set("Ruddo_topRightPedalMax", (int)topRightPedalMax);
                ConfigManager.set("Ruddo_topLeftBrakeMax", (int)topLeftBrakeMax);
                ConfigManager.set("Ruddo_topLeftBrakeMin", (int)topLeftBrakeMin);
                ConfigManager.set("Ruddo_topRightBrakeMax", (int)topRightBrakeMax);
                ConfigManager.set("Ruddo_topRightBrakeMin", (int)topRightBrakeMin);
                // The calibrated flag is written after all six limits.
                ConfigManager.set("Ruddo_calibrated", true);

                // The button states go back to the idle layout, and the timer stops updating once
                // the flag is cleared.
                btnSaveCalibration.IsEnabled = false;
                btnStartCalibration.IsEnabled = true;
                btnResetCalibration.IsEnabled = true;

                // Desactiva el flag calibrando
                calibrating = false;
            }
        }

        private void BtnResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            // Only the calibrated flag and the labels change here; the saved limit keys and the
            // in-memory extremes are kept.
            if (DeviceManager.GetRuddo().IsEnabled())
            {
                // Resetea los valores máximos y mÍnimos para la calibración
                ConfigManager.set("Ruddo_calibrated", false);

                // A dash replaces each number until the next run pushes new values.
                leftPedalMax.OnNext("-");
                rightPedalMax.OnNext("-");
                leftBrakeMax.OnNext("-");
                leftBrakeMin.OnNext("-");
                rightBrakeMax.OnNext("-");
                rightBrakeMin.OnNext("-");
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // A new RuddoCalibrationPage instance is loaded, so nothing on this page carries over.
            Views.MainView.LoadPage(new RuddoCalibrationPage());
        }

    }
}
