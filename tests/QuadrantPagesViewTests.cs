/*
 * Checks the calibration and device screens for rudder pedals, throttle quadrants and trims by
 * loading each one into MainView, as the program does. Click shows a MainView in a window once, if
 * the static MainView.thisForm is still null. It then loads the page, raises Click on the first
 * button with the given caption and returns MainView.currentPage, the page the click navigated to.
 * Has asserts that every named control exists, so a renamed control fails the test. The TQNeo,
 * TQTrims and trims calibration tests set view model properties and check the bound controls. The
 * trims calibration test also records the output reports the buttons send to the trims device.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media;
using CylaBex.Pages;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.ViewModels;
using CylaBex.Views;
using ZalneRix.ViewModels;
using HidDevices;
using Xunit;

namespace ZalneRix.Tests
{
    /// <summary>
    /// Rudder pedal, throttle quadrant and trims screens: each is loaded as the dashboard loads it,
    /// its named controls are looked up and a button is clicked by its caption.
    /// </summary>
    public class QuadrantPagesViewTests
    {
        /// <summary>
        /// The names are split on single spaces, and each must resolve to a control of type T on
        /// the page.
        /// </summary>
        static void Has<T>(Control page, string names) where T : Control
        {
            foreach (var name in names.Split(' ')) Assert.NotNull(page.FindControl<T>(name));
        }

        /// <summary>Loads the page into the main view, clicks the button and returns the page then shown.</summary>
        static VFGenericPage Click(VFGenericPage page, string caption)
        {
            // Only the first call in a process creates the host window; later calls reuse the
            // MainView that is already registered.
            if (MainView.thisForm == null) new Window { Content = new MainView { DataContext = new MainWindowViewModel() } }.Show();
            MainView.LoadPage(page);
            // First throws if no button carries this caption, which fails the test.
            page.GetLogicalDescendants().OfType<Button>().First(b => (string)b.Content == caption).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            // This is the page after the click handler ran, which is not always the page passed
            // in.
            return MainView.currentPage;
        }

        /// <summary>
        /// Names of the three calibration buttons that both rudder calibration pages must have.
        /// </summary>
        const string RuddoButtons = "btnStartCalibration btnSaveCalibration btnResetCalibration";
        /// <summary>
        /// Names of the lever calibration buttons shared by the TQ3, TQ6 and Vernio lever pages.
        /// TQ3 and TQ6 also need btnSaveIdlePoint.
        /// </summary>
        const string LeverButtons = "btnStartLeversCalibration btnSaveLeversCalibration btnResetLeversCalibration";

        [Fact]
        public void RuddoCalibrationOpensCalibration1() => TestApp.Run(() => Assert.IsType<RuddoCalibration1Page>(Click(new RuddoCalibrationPage(), "Calibrate")));

        [Fact]
        public void RuddoCalibration1ClosesToRuddo() => TestApp.Run(() =>
        {
            var page = new RuddoCalibration1Page();
            Has<Button>(page, RuddoButtons);
            Assert.IsType<RuddoCalibrationPage>(Click(page, "Close"));
        });

        [Fact]
        public void RuddoFoCalibrationOpensCalibration1() => TestApp.Run(() => Assert.IsType<RuddoFoCalibration1Page>(Click(new RuddoFoCalibrationPage(), "Calibrate")));

        [Fact]
        public void RuddoFoCalibration1ClosesToRuddoFo() => TestApp.Run(() =>
        {
            var page = new RuddoFoCalibration1Page();
            Has<Button>(page, RuddoButtons);
            Assert.IsType<RuddoFoCalibrationPage>(Click(page, "Close"));
        });

        [Fact]
        public void TQ3CalibrationOpensLevers() => TestApp.Run(() => Assert.IsType<TQ3CalibrationLeversPage>(Click(new TQ3CalibrationPage(), "Calibrate")));

        [Fact]
        public void TQ3LeversCloseToTQ3() => TestApp.Run(() =>
        {
            var page = new TQ3CalibrationLeversPage();
            Has<Button>(page, LeverButtons + " btnSaveIdlePoint");
            Assert.IsType<TQ3CalibrationPage>(Click(page, "Close"));
        });

        [Fact]
        public void TQ6CalibrationOpensLevers() => TestApp.Run(() =>
        {
            var page = new TQ6CalibrationPage();
            // The TQ6 page has one panel and two buttons for each of throttle, propeller and
            // mixture.
            Has<StackPanel>(page, "stackPanelThrottle stackPanelPropeller stackPanelMixture");
            Has<Button>(page, "btnCalibrationThrottle btnCalibrationPropeller btnCalibrationMixture btnStartCalibrationThrottle btnStartCalibrationPropeller btnStartCalibrationMixture");
            Assert.IsType<TQ6CalibrationLeversPage>(Click(page, "Calibrate"));
        });

        [Fact]
        public void TQ6LeversCloseToTQ6() => TestApp.Run(() =>
        {
            var page = new TQ6CalibrationLeversPage();
            Has<Button>(page, LeverButtons + " btnSaveIdlePoint");
            Assert.IsType<TQ6CalibrationPage>(Click(page, "Close"));
        });

        [Fact]
        public void VernioCalibrationOpensLevers() => TestApp.Run(() => Assert.IsType<VernioCalibrationLeversPage>(Click(new VernioCalibrationPage(), "Calibrate")));

        [Fact]
        public void VernioLeversCloseToVernio() => TestApp.Run(() =>
        {
            var page = new VernioCalibrationLeversPage();
            Has<Button>(page, LeverButtons);
            Assert.IsType<VernioCalibrationPage>(Click(page, "Close"));
        });

        [Fact]
        public void TQNeoShowsEngineModeAndLeavesOnBack() => TestApp.Run(() =>
        {
            var page = new TQNeoPage();
            ((TqNeoPageViewModel)page.DataContext).IsMotorTurboPropeller = true;
            // The page has exactly one ToggleSwitch, and setting IsMotorTurboPropeller on the view
            // model must turn it on.
            Assert.True(page.GetLogicalDescendants().OfType<ToggleSwitch>().Single().IsChecked);
            Click(page, "Back");
            // Going back clears the TQNeo device's current page view model.
            Assert.Null(DeviceManager.GetTQNeo().CurrentPageViewModel);
        });

        [Fact]
        public void TQTrimsShowsParkingBrakeAndOpensCalibration() => TestApp.Run(() =>
        {
            var page = new TQTrimsPage();
            ((TqTrimsPageViewModel)page.DataContext).ParkingBrake = true;
            // The label is found by its text, and it must exist while ParkingBrake is true.
            var label = page.GetLogicalDescendants().OfType<TextBlock>().First(t => t.Text == "PARKING BRAKE");
            // With the parking brake set, the label is drawn in the solid colour #EE7700.
            Assert.Equal(Color.Parse("#EE7700"), ((ISolidColorBrush)label.Foreground).Color);
            Assert.IsType<TQTrimsCalibrationPage>(Click(page, "Calibrate"));
        });

        [Fact]
        public void TQTrimsCalibrationButtonsSendTheNeedleReportsAndGoBack()
        {
            var written = new List<string>();
            StandInHidDevice.OnOutputReport = (name, report) => { lock (written) written.Add(name + ": " + Start.Hex(report)); };
            HidDeviceTests.Plugged(() =>
            {
                var page = new TQTrimsCalibrationPage();
                ((TqTrimsCalibrationPageViewModel)page.DataContext).ElevatorTrimValue = 123;
                // The elevator trim value set on the view model appears in a TextBlock as the text
                // "123".
                Assert.Contains(page.GetLogicalDescendants().OfType<TextBlock>(), t => t.Text == "123");
                // Every button bound to a command is executed in logical tree order. This order
                // gives the order of the reports checked below.
                foreach (var button in page.GetLogicalDescendants().OfType<Button>().Where(b => b.Command != null))
                    button.Command.Execute(null);
                // Only reports beginning with 00 43 are compared, and they must come in exactly
                // this order. Any other report sent to the trims device is ignored.
                Assert.Equal(new[] { "trims: 00 43 53", "trims: 00 43 52 01", "trims: 00 43 52 0A", "trims: 00 43 52 64", "trims: 00 43 45" },
                    written.Where(r => r.StartsWith("trims: 00 43")));
                // Back leads from the trims calibration page to the trims page.
                Assert.IsType<TQTrimsPage>(Click(page, "Back"));
            }, ("trims", "tqtrims"));
        }
    }
}
