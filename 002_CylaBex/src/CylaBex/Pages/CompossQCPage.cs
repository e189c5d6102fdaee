/*
 * Quality-control page that switches the compass into QC mode when it is built and back out in
 * Dispose. The user can drive the compass to 0, 90, 180 or 270 degrees. On each timer tick, the
 * page shows the angles the device reports for the east, south and west points.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using System.Reactive.Subjects;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossQCPage : VFGenericPage
    {
        Subject<string> eastPointAngle = new Subject<string>();
        Subject<string> southPointAngle = new Subject<string>();
        Subject<string> westPointAngle = new Subject<string>();

        public CompossQCPage()
        {
            InitializeComponent();
            // QC mode is turned on only after the XAML has loaded, and stays on until Dispose.
            DeviceManager.GetComposs().QCMode = true;

            TextBlock txtEastPointAngle = this.FindControl<TextBlock>("eastPointAngle");
            TextBlock txtSouthPointAngle = this.FindControl<TextBlock>("southPointAngle");
            TextBlock txtWestPointAngle = this.FindControl<TextBlock>("westPointAngle");
            txtEastPointAngle.Bind(TextBlock.TextProperty, eastPointAngle);
            txtSouthPointAngle.Bind(TextBlock.TextProperty, southPointAngle);
            txtWestPointAngle.Bind(TextBlock.TextProperty, westPointAngle);
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            // The format "{0:0.0}" keeps one decimal place, so a reading of 89.96 is shown as
            // "90.0º".
            eastPointAngle.OnNext(String.Format("{0:0.0}", DeviceManager.GetComposs().GetAngleEastPoint()) + "º");
            southPointAngle.OnNext(String.Format("{0:0.0}", DeviceManager.GetComposs().GetAngleSouthPoint()) + "º");
            westPointAngle.OnNext(String.Format("{0:0.0}", DeviceManager.GetComposs().GetAngleWestPoint()) + "º");
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnPos0_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendCompassAngle(0.0001);
        }

        private void BtnPos90_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendCompassAngle(90);
        }

        private void BtnPos180_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendCompassAngle(180);
        }

        private void BtnPos270_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendCompassAngle(270);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing loads a new CompossPage instead of going back through MainView.
            MainView.LoadPage(new CompossPage());
        }

        public override void Dispose()
        {
            // Turns off the QC mode set in the constructor before the base disposal runs.
            DeviceManager.GetComposs().QCMode = false;
            base.Dispose();
        }
    }
}
