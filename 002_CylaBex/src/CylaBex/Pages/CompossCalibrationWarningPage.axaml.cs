/*
 * Confirmation shown before the calibration wizard: Yes opens the first step and No returns to the
 * compass page. Calibration mode is turned on at once, and Dispose turns it off unless Yes was
 * chosen.
 */
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossCalibrationWarningPage : VFGenericPage
    {
        /// <summary>
        /// Set before the first step page is loaded, so leaving by Yes keeps calibration mode on.
        /// </summary>
        bool yes = false;
        public CompossCalibrationWarningPage()
        {
            InitializeComponent();
            DeviceManager.GetComposs().calibrationMode = true;
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            yes = true;
            MainView.LoadPage(new CompossCalibration1Page());
        }
        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new CompossPage());
        }

        public override void Dispose()
        {
            if (!yes)
                DeviceManager.GetComposs().calibrationMode = false;
            base.Dispose();
        }
    }
}
