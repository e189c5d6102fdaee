/*
 * Second wizard step sets the north reference. After a start command, the user nudges the motor
 * right by 1, 10 or 100 until the needle points north, then saves the point. Calibration mode
 * stays on across the wizard. Dispose clears it only when the page is left by neither Prev nor
 * Next.
 */
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossCalibration2Page : VFGenericPage
    {
        /// <summary>
        /// Either flag marks a move inside the wizard. There the neighbouring page's constructor
        /// has already set calibration mode on before this page is left.
        /// </summary>
        bool next = false, prev = false;
        public CompossCalibration2Page()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartNorthCalibration_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendNorthCalibrationStart();
        }

        private void BtnRight1_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendNorthCalibrationRight(1);
        }
        private void BtnRight10_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendNorthCalibrationRight(10);
        }
        private void BtnRight100_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendNorthCalibrationRight(100);
        }
        /// <summary>
        /// Unlike the east, south and west steps, saving north only sends the stop command and
        /// writes nothing through ConfigManager.
        /// </summary>
        private void BtnSaveNorthPoint_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendNorthCalibrationStop();
        }
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            prev = true;
            MainView.LoadPage(new CompossCalibration1Page());
        }
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            next = true;
            MainView.LoadPage(new CompossCalibration3Page());
        }

        public override void Dispose()
        {
            // Both flags must be false to leave calibration mode, so stepping back to the first
            // page keeps it on as well.
            if (!next && !prev)
            {
                DeviceManager.GetComposs().calibrationMode = false;
            }
            base.Dispose();
        }
    }
}
