/*
 * Fourth wizard step sets the south reference point: start, nudge right by 1, 10 or 100, then
 * save. On each timer tick, timer_callback pushes the compass's current south-point angle into a
 * Subject bound to the southPointAngle text block. Saving sends the stop command and stores the
 * angle, rounded to one decimal, under Composs_southPoint. Calibration mode is kept on when moving
 * to the east or west step.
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
    public class CompossCalibration4Page : VFGenericPage
    {
        /// <summary>
        /// Feeds the text block's Text property, and each OnNext replaces the string shown.
        /// </summary>
        System.Reactive.Subjects.Subject<string> southPointAngle = new System.Reactive.Subjects.Subject<string>();
        bool next = false, prev = false;
        public CompossCalibration4Page()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
            // The named control only exists once InitializeComponent has loaded the XAML, so the
            // binding is made after that.
            TextBlock textSouthPoint = this.FindControl<TextBlock>("southPointAngle");
            textSouthPoint.Bind(TextBlock.TextProperty, southPointAngle);
        }
        protected override void timer_callback(object sender, System.EventArgs e)
        {
            // Formats to one decimal place with a degree sign, so an angle of 179.96 shows as
            // 180.0º.
            southPointAngle.OnNext($"{DeviceManager.GetComposs().GetAngleSouthPoint():0.0}" + "º");
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartSouthCalibration_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendSouthCalibrationStart();
        }

        private void BtnRight1_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendSouthCalibrationRight(1);
        }
        private void BtnRight10_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendSouthCalibrationRight(10);
        }
        private void BtnRight100_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendSouthCalibrationRight(100);
        }
        private void BtnSaveSouthPoint_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendSouthCalibrationStop();
            // The angle is read again and written ten times. Each pass rounds it to one decimal
            // and casts it to float, so 180.04 becomes 180.0, and passes true as the third
            // argument of ConfigManager.set.
            for (int i = 0; i < 10; i++)
            {
                ConfigManager.set("Composs_southPoint", (float)System.Math.Round(DeviceManager.GetComposs().GetAngleSouthPoint(), 1), true);
            }
        }
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            prev = true;
            MainView.LoadPage(new CompossCalibration3Page());
        }
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            next = true;
            MainView.LoadPage(new CompossCalibration5Page());
        }

        public override void Dispose()
        {
            // Prev and Next both lead to a wizard page that has already set calibration mode, so
            // only any other way out clears it.
            if (!next && !prev )
            {
                DeviceManager.GetComposs().calibrationMode = false;
            }
            base.Dispose();
        }
    }
}
