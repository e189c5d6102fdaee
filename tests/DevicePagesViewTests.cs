/*
 * xUnit tests that build the device pages inside TestApp.Run, check that their named controls
 * exist, press buttons by caption and check navigation, bindings and settings. The Composs tests
 * first call Main, which shows one shared MainWindow and points MainView.thisForm at its MainView.
 * They then load a page with MainView.LoadPage and move through pages with Go, which clicks on
 * MainView.currentPage and returns whatever page is current afterwards. The remaining tests create
 * a page on its own and dispose it at the end, and several put changed settings back so later
 * tests start from a known value.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using CylaBex.Config;
using CylaBex.Pages;
using CylaBex.ViewModels;
using CylaBex.Views;
using Xunit;

namespace ZalneRix.Tests
{
    /// <summary>Composs, G1000, SoloGA1 and Switcho pages: named controls, wired handlers, navigation.</summary>
    public class DevicePagesViewTests
    {
        /// <summary>
        /// Asserts that every given name resolves to a control of type T, failing at the first
        /// missing one, and returns only the control for the last name. A call with several names
        /// therefore checks a group for existence but hands back just its last member.
        /// </summary>
        static T Named<T>(Control page, params string[] names) where T : Control
        {
            T last = null;
            foreach (var n in names) Assert.NotNull(last = page.FindControl<T>(n));
            return last;
        }

        /// <summary>
        /// Matches the first logical descendant Button whose Content is exactly the caption string,
        /// so buttons with non-string content never match. It raises the routed Click event
        /// directly, so the handler runs without pointer input. First throws when nothing matches,
        /// which fails the test.
        /// </summary>
        static void Click(Control page, string caption) =>
            page.GetLogicalDescendants().OfType<Button>().First(b => b.Content as string == caption)
                .RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

        /// <summary>
        /// Shared by the tests that call Main; it is created once and reused.
        /// </summary>
        static MainWindow window;

        /// <summary>
        /// Creates and shows the window only on the first call but reassigns thisForm every time.
        /// The casts require the window content to be a Panel whose first child is the MainView.
        /// </summary>
        static void Main()
        {
            if (window == null) (window = new MainWindow { DataContext = new MainWindowViewModel() }).Show();
            MainView.thisForm = (MainView)((Panel)window.Content).Children[0];
        }

        /// <summary>
        /// The current page is read again after the click, so the result is the page the handler
        /// loaded, or the same page when the click does not navigate.
        /// </summary>
        static Control Go(string caption)
        {
            Click(MainView.currentPage, caption);
            return MainView.currentPage;
        }

        [Fact]
        public void CompossPageOpensCalibrationAndGoesBack() => TestApp.Run(() =>
        {
            Main();
            MainView.LoadPage(new CompossPage());
            var page = MainView.currentPage;
            Named<TextBlock>(page, "currentAngle");
            Named<Button>(page, "btnClick");
            // Ticking automatic backlight must disable the manual backlight box; it is unticked
            // again afterwards.
            Named<CheckBox>(page, "chkBacklightAuto").IsChecked = true;
            Assert.False(Named<CheckBox>(page, "chkBacklight").IsEnabled);
            Named<CheckBox>(page, "chkBacklightAuto").IsChecked = false;
            Assert.IsType<CompossCalibrationWarningPage>(Go("Calibrate"));
            Assert.IsType<CompossPage>(Go("No"));
            // Leaving the Composs page must return the main tab control to its first tab.
            Click(MainView.currentPage, "\u2190 Back");
            Assert.Equal(0, MainView.thisForm.FindControl<TabControl>("TabControl").SelectedIndex);
        });

        [Fact]
        public void CompossQCPageHoldsQCModeUntilClosed() => TestApp.Run(() =>
        {
            Main();
            MainView.LoadPage(new CompossPage());
            var page = Go("QC");
            Named<TextBlock>(page, "eastPointAngle", "southPointAngle", "westPointAngle");
            // Opening the QC page switches the Composs device into QC mode, and closing it through
            // "Close" must switch it back.
            Assert.True(CylaBex.VFDevices.DeviceManager.GetComposs().QCMode);
            Click(page, "90º");
            Assert.IsType<CompossPage>(Go("Close"));
            Assert.False(CylaBex.VFDevices.DeviceManager.GetComposs().QCMode);
            MainView.OnBackArrowTap();
        });

        [Fact]
        public void CompossCalibrationWizardWalksToTheEnd() => TestApp.Run(() =>
        {
            Main();
            MainView.LoadPage(new CompossCalibrationWarningPage());
            // The wizard order is: warning, step 1, step 2, then the east, south and west angle
            // pages, then the backlash page. The "Prev" step checks that going back from the east
            // page lands on step 2 again.
            Assert.IsType<CompossCalibration1Page>(Go("Yes"));
            Assert.IsType<CompossCalibration2Page>(Go("Next"));
            Named<TextBlock>(Go("Next"), "eastPointAngle");
            Assert.IsType<CompossCalibration2Page>(Go("Prev"));
            Go("Next");
            Named<TextBlock>(Go("Next"), "southPointAngle");
            Named<TextBlock>(Go("Next"), "westPointAngle");
            var last = Go("Next");
            // SelectedItem is an object, so this passes only if the item is the boxed int 40.
            Assert.Equal(40, Named<ComboBox>(last, "cmbBacklash").SelectedItem);
            Click(last, "Send");
            Assert.IsType<CompossPage>(Go("Finish"));
            MainView.OnBackArrowTap();
        });

        [Fact]
        public void G1000PageDisablesBacklightControls() => TestApp.Run(() =>
        {
            var page = new G1000Page();
            Named<TextBlock>(page, "txtPFDStatus", "txtPFD2Status", "txtMFDStatus", "txtAudioPanelStatus");
            // Named returns only the last card, so only cardAudioPanel's opacity of 0.3 is
            // checked; the other cards are checked only for existence.
            Assert.Equal(0.3, Named<Border>(page, "cardPFD", "cardPFD2", "cardMFD", "cardAudioPanel").Opacity);
            Named<CheckBox>(page, "chkBacklight").IsChecked = true;
            // Ticking the box writes the "_disabled" setting at once. It must also disable the
            // backlight radios (only radioBacklightAutomatic, the last one, is checked) and the
            // intensity slider.
            Assert.True(ConfigManager.getBool("G1000BacklightManagement_disabled"));
            Assert.False(Named<RadioButton>(page, "radioBacklightOff", "radioBacklightOn", "radioBacklightAutomatic").IsEnabled);
            Assert.False(Named<Slider>(page, "sliderBackLightIntensity").IsEnabled);
            // Unticking puts the setting back for later tests.
            page.FindControl<CheckBox>("chkBacklight").IsChecked = false;
            page.Dispose();
        });

        [Fact]
        public void SoloGA1WithoutLicenceShowsNoExpiry() => TestApp.Run(() =>
        {
            var page = new SoloGA1();
            Named<ComboBox>(page, "availablePorts");
            Named<TextBlock>(page, "txtValidLicense");
            Assert.True(Named<TextBlock>(page, "txtInvalidLicense").IsVisible);
            Assert.True(Named<Button>(page, "btnRegister").IsVisible);
            // The expiry date is hidden through its parent container, not through the text block
            // itself.
            Assert.False(((Control)Named<TextBlock>(page, "txtExpirationDate").Parent).IsVisible);
            page.Dispose();
        });

        [Fact]
        public void SwitchoLightsBindsFunctionButtons() => TestApp.Run(() =>
        {
            var vm = new MainWindowViewModel();
            // The view model is set as DataContext so the function buttons can bind their
            // commands; Assert.Same then checks the very command instances.
            var page = new SwitchoLights { DataContext = vm };
            Named<ComboBox>(page, "availablePorts");
            Assert.Equal(0.3, Named<Border>(page, "cardStatus").Opacity);
            Named<TextBlock>(page, "txtBeaconLights", "txtLandingLights", "txtTaxiLights", "txtNavLights", "txtStrobeLights",
                "txtRecognLights", "txtPitotHeat", "txtFuelPumpLeft", "txtFuelPumpRight", "txtPropDeice", "txtStatus");
            var label = Named<TextBlock>(page, "txtPanelLight");
            Assert.Same(vm.SwitchoLightsChangePanelLightFunctionCommand, ((Button)label.Parent).Command);
            Assert.Same(vm.SwitchoLightsChangePropDeiceFunctionCommand, ((Button)page.FindControl<TextBlock>("txtPropDeice").Parent).Command);
            // The label follows the setting without reopening the page: value 3 must show "TAXI".
            // It is set back to 0 afterwards.
            ConfigManager.set("SwitchoLights_panelLightFunction", 3);
            Assert.Equal("TAXI", label.Text);
            ConfigManager.set("SwitchoLights_panelLightFunction", 0);
            page.Dispose();
        });

        [Fact]
        public void SwitchoEnginesBindsFunctionButtons() => TestApp.Run(() =>
        {
            var vm = new MainWindowViewModel();
            var page = new SwitchoEngines { DataContext = vm };
            Named<ComboBox>(page, "switchoEnginesElectricalSystemAvailablePorts", "switchoEnginesIgnitionSystemAvailablePorts");
            Named<Border>(page, "cardElectricalSystemStatus", "cardIgnitionSystemStatus");
            Named<TextBlock>(page, "txtAvionicsBus1", "txtAvionicsBus2", "txtLeftAlternator", "txtRightAlternator",
                "txtTurbopropLeftEngineStart", "txtTurbopropRightEngineStart", "txtTurbopropRightEngineAutoIgnition",
                "txtElectricalSystemStatus", "txtIgnitionSystemStatus");
            Assert.Same(vm.SwitchoEnginesElectricalSystemChangeBatteryFunctionCommand, ((Button)Named<TextBlock>(page, "txtBattery").Parent).Command);
            var label = Named<TextBlock>(page, "txtTurbopropLeftEngineAutoIgnition");
            Assert.Same(vm.SwitchoEnginesIgnitionSystemChangeTurbopropLeftEngineAutoIgnitionFunctionCommand, ((Button)label.Parent).Command);
            // The auto-ignition label must already show some function text when the page is built.
            Assert.False(string.IsNullOrEmpty(label.Text));
            page.Dispose();
        });

        [Fact]
        public void SwitchoTrimsSavesSensitivity() => TestApp.Run(() =>
        {
            var page = new SwitchoTrims();
            Named<ComboBox>(page, "availablePorts");
            Named<TextBlock>(page, "txtStatus", "TxtElevatorTrim", "TxtRudderTrim");
            Named<Border>(page, "cardStatus");
            Named<ComboBox>(page, "trimsSensitivity").SelectedIndex = 6;
            Click(page, "Save sensitivity");
            // Selecting index 6 and saving stores 7 in the setting. The setting is then written
            // back to 5.
            Assert.Equal(7, ConfigManager.getInt("SwitchoTrims_sensitivity"));
            ConfigManager.set("SwitchoTrims_sensitivity", 5);
            page.Dispose();
        });

        [Fact]
        public void SwitchoRadiosSwitchesBaroUnits() => TestApp.Run(() =>
        {
            var page = new SwitchoRadios();
            Named<ComboBox>(page, "availablePorts");
            Named<Border>(page, "cardStatus");
            // With no device attached the status reads "Not connected". Each baro button sets the
            // label at once: "inHg" shows "InGH" and "hPa" shows "HPA".
            Assert.Equal("Not connected", Named<TextBlock>(page, "txtStatus").Text);
            Click(page, "inHg");
            Assert.Equal("InGH", Named<TextBlock>(page, "txtCurrentBaroUnits").Text);
            Click(page, "hPa");
            Assert.Equal("HPA", page.FindControl<TextBlock>("txtCurrentBaroUnits").Text);
            page.Dispose();
        });
    }
}
