/*
 * Third wizard step sets the east reference point: start, nudge right by 1, 10 or 100, then save.
 * While the page is shown, timer_callback pushes the compass's current east-point angle into a
 * Subject bound to the eastPointAngle text block, so the reading refreshes on every tick. Saving
 * sends the stop command and stores the angle, rounded to one decimal, under Composs_eastPoint.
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
    public class CompossCalibration3Page : VFGenericPage
    {
        /// <summary>
        /// Feeds the text block's Text property, and each OnNext replaces the string shown.
        /// </summary>
        System.Reactive.Subjects.Subject<string> eastPointAngle = new System.Reactive.Subjects.Subject<string>();
        bool next = false, prev = false;
        public CompossCalibration3Page()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
            // The lookup by name needs the XAML loaded by InitializeComponent, so it must come
            // after that call.
            TextBlock textEastPoint = this.FindControl<TextBlock>("eastPointAngle");
            textEastPoint.Bind(TextBlock.TextProperty, eastPointAngle);
        }
        protected override void timer_callback(object sender, System.EventArgs e)
        {
            // Formats to one decimal place with a degree sign, so an angle of 90.04 shows as
            // 90.0º.
            eastPointAngle.OnNext($"{DeviceManager.GetComposs().GetAngleEastPoint():0.0}" + "º");
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartEastCalibration_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendEastCalibrationStart();
        }

        private void BtnRight1_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendEastCalibrationRight(1);
        }
        private void BtnRight10_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendEastCalibrationRight(10);
        }
        private void BtnRight100_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendEastCalibrationRight(100);
        }
        private void BtnSaveEastPoint_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendEastCalibrationStop();
            // The angle is read again and written ten times. Each pass rounds it to one decimal,
            // so 89.96 becomes 90.0, casts it to float and passes true as the third argument of
            // ConfigManager.set.
            for (int i = 0; i < 10; i++)
            {
                ConfigManager.set("Composs_eastPoint", (float)System.Math.Round(DeviceManager.GetComposs().GetAngleEastPoint(), 1), true);
            }
        }
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            prev = true;
            MainView.LoadPage(new CompossCalibration2Page());
        }
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            next = true;
            MainView.LoadPage(new CompossCalibration4Page());
        }

        public override void Dispose()
        {
            // Going to the north or south step keeps calibration mode on. Only leaving the wizard
            // by another route clears it.
            if (!next && !prev)
            {
                DeviceManager.GetComposs().calibrationMode = false;
            }
            base.Dispose();
        }
    }
}
