/*
 * First wizard step for the rotation direction. Its buttons send start, test, invert and save
 * commands to the compass device, then move on or cancel. The compass is held in calibration mode
 * while the wizard is open. The next flag tells Dispose whether to keep that mode for the
 * following step.
 */
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossCalibration1Page : VFGenericPage
    {
        /// <summary>
        /// Set before the next page is loaded. Cancel leaves it false, so calibration ends.
        /// </summary>
        bool next = false;
        public CompossCalibration1Page()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartSenseRotation_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendMotorSenseStart();
        }

        private void BtnTestRotation_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendMotorSenseTest();
        }
        private void BtnInvertRotation_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendMotorSenseInvert();
        }
        private void BtnSaveSenseRotation_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendMotorSenseStop();
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new CompossPage());
        }
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // The new page's constructor runs before LoadPage is called and has already set
            // calibration mode, so the flag stops this page's Dispose from clearing it.
            next = true;
            MainView.LoadPage(new CompossCalibration2Page());
        }

        /// <summary>
        /// Only a forward move keeps calibration mode on. Cancel, or leaving this page any other
        /// way, turns it off.
        /// </summary>
        public override void Dispose()
        {
            if (!next)
                DeviceManager.GetComposs().calibrationMode = false;
            base.Dispose();
        }
    }
}
