/*
 * Fifth wizard step sets the west reference point: start, nudge right by 1, 10 or 100, then save.
 * On each timer tick, timer_callback pushes the compass's current west-point angle into a Subject
 * bound to the westPointAngle text block. Saving sends the stop command and stores the angle,
 * rounded to one decimal, under Composs_westPoint. Calibration mode is kept when moving to the
 * south or backlash step.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossCalibration5Page : VFGenericPage
    {
        /// <summary>
        /// Feeds the text block's Text property, and each OnNext replaces the string shown.
        /// </summary>
        System.Reactive.Subjects.Subject<string> westPointAngle = new System.Reactive.Subjects.Subject<string>();
        bool next = false, prev = false;
        public CompossCalibration5Page()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
            // The named control only exists once InitializeComponent has loaded the XAML, so the
            // binding is made after that.
            TextBlock textWestPoint = this.FindControl<TextBlock>("westPointAngle");
            textWestPoint.Bind(TextBlock.TextProperty, westPointAngle);
        }
        protected override void timer_callback(object sender, System.EventArgs e)
        {
            // Formats to one decimal place with a degree sign, so an angle of 270.04 shows as
            // 270.0º.
            westPointAngle.OnNext($"{DeviceManager.GetComposs().GetAngleWestPoint():0.0}" + "º");
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartWestCalibration_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendWestCalibrationStart();
        }

        private void BtnRight1_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendWestCalibrationRight(1);
        }
        private void BtnRight10_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendWestCalibrationRight(10);
        }
        private void BtnRight100_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendWestCalibrationRight(100);
        }
        private void BtnSaveWestPoint_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendWestCalibrationStop();
            // The angle is read again and written ten times. Each pass rounds it to one decimal
            // and casts it to float, so 269.96 becomes 270.0, and passes true as the third
            // argument of ConfigManager.set.
            for (int i = 0; i < 10; i++)
            {
                ConfigManager.set("Composs_westPoint", (float)System.Math.Round(DeviceManager.GetComposs().GetAngleWestPoint(), 1), true);
            }
        }
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            prev = true;
            MainView.LoadPage(new CompossCalibration4Page());
        }
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            next = true;
            MainView.LoadPage(new CompossCalibration6Page());
        }

        public override void Dispose()
        {
            // Only leaving by a route other than Prev or Next turns calibration mode off.
            if (!next && !prev)
            {
                DeviceManager.GetComposs().calibrationMode = false;
            }
            base.Dispose();
        }
    }
}
