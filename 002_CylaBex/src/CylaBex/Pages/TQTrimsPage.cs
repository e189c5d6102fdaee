/*
 * Shows the throttle-quadrant trims page. Its view model is registered on the TQTrims device as
 * the current page model while the page is visible. Every way of leaving the page clears that
 * registration, whether by going back or opening calibration. The manual button opens the device's
 * manual through the system shell.
 */
using System.Diagnostics;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Workers;
using CylaBex.Pages.Models;
using ZalneRix.ViewModels;

namespace CylaBex.Pages
{
    public class TQTrimsPage : VFGenericPage
    {
        public TQTrimsPage()
        {
            InitializeComponent();
            DataContext = new TqTrimsPageViewModel();
            // Registers the view model so the device can push values to this page.
            DeviceManager.GetTQTrims().CurrentPageViewModel = DataContext as TqTrimsPageViewModel;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
            // Cleared after navigating so the device no longer refers to a page that is gone.
            DeviceManager.GetTQTrims().CurrentPageViewModel = null;
        }

        private void BtnCalibrateDevice_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new TQTrimsCalibrationPage());
            // The calibration page registers its own model, so this page's model is unregistered
            // here.
            DeviceManager.GetTQTrims().CurrentPageViewModel = null;
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/trimsneo/latest/trimsneo_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }
    }
}
