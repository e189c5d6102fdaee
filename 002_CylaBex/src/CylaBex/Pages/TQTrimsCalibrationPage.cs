/*
 * Shows the calibration page for the throttle-quadrant trims. It creates a view model and
 * registers it on the TQTrims device so the device can reach it while the page is open.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Pages.Models;
using CylaBex.Workers;
using ZalneRix.ViewModels;

namespace CylaBex.Pages
{
    public class TQTrimsCalibrationPage : VFGenericPage
    {
        public TQTrimsCalibrationPage()
        {
            InitializeComponent();
            DataContext = new TqTrimsCalibrationPageViewModel();
            DeviceManager.GetTQTrims().CurrentCalibrationPageViewModel = DataContext as TqTrimsCalibrationPageViewModel;
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            // Turns the device updater back on, loads the trims page and then clears the
            // registration so the device stops feeding this page.
            DeviceUpdater.SetStateDeviceUpdater(true);
            MainView.LoadPage(new TQTrimsPage());
            DeviceManager.GetTQTrims().CurrentCalibrationPageViewModel = null;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
