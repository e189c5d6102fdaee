/*
 * Runs a dashboard page that shows, for each hardware device, a connection label, a dimmed or full
 * card, an on/off toggle and calibration or licence warnings, and opens that device's settings
 * page. Four groups of Rx subjects are bound to named controls once the XAML has loaded.
 * UpdateConnectedDevicesLabels pushes connection text, card opacity and toggle availability; it
 * runs once at construction and again whenever DeviceManager, SerialManager or DeviceUpdater raise
 * OnDevicesStatusChanged. A 250 ms dispatcher timer separately re-reads each device's enabled flag
 * into the toggles and refreshes the warnings and the G1000 direct-mode text. Toggle handlers
 * write the switch state back to the device objects, and settings clicks hand a new page to
 * MainView.LoadPage.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.OpenGL;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using ReactiveUI;
using System;
using System.Reactive.Subjects;
using VFConnect;
using VFConnect.Games;
using CylaBex.VFDevices;
using CylaBex.Views;
using CylaBex.Workers;

namespace CylaBex.Pages
{
    /// <summary>
    /// The page's state is kept in the Subject fields below rather than in a view model, and each
    /// field is bound to exactly one named control by FindControl.
    /// </summary>
    public class DashboardPage : UserControl
    {
        /// <summary>
        /// Created and started inside InitializeComponent. It ticks every 250 ms at Background
        /// priority, so UI work of higher priority runs before each poll.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Each subject feeds the Text of one status TextBlock. A Subject does not replay its last
        /// value, so a TextBlock shows nothing until the first OnNext after binding. For
        /// txtG1000DirectModeStatusValue that first value comes from the timer, not from
        /// UpdateConnectedDevicesLabels, so that label stays blank until the first tick.
        /// </summary>
        private Subject<string> txtYokoStatusValue = new Subject<string>();
        private Subject<string> txtYokoFoStatusValue = new Subject<string>();
        private Subject<string> txtYokoNeoStatusValue = new Subject<string>();
        private Subject<string> txtYokoNeoFoStatusValue = new Subject<string>();
        private Subject<string> txtRuddoStatusValue = new Subject<string>();
        private Subject<string> txtRuddoFoStatusValue = new Subject<string>();
        private Subject<string> txtTQ3StatusValue = new Subject<string>();
        private Subject<string> txtTQ6StatusValue = new Subject<string>();
        private Subject<string> txtTQNeoStatusValue = new Subject<string>();
        private Subject<string> txtVernioStatusValue = new Subject<string>();
        private Subject<string> txtCompossStatusValue = new Subject<string>();
        private Subject<string> txtG1000StatusValue = new Subject<string>();
        private Subject<string> txtG1000DirectModeStatusValue = new Subject<string>();
        private Subject<string> txtSoloGA1StatusValue = new Subject<string>();
        private Subject<string> txtTQTrimsStatusValue = new Subject<string>();
        private Subject<string> txtSwitchoLightsStatusValue = new Subject<string>();
        private Subject<string> txtSwitchoEnginesStatusValue = new Subject<string>();
        private Subject<string> txtSwitchoTrimsStatusValue = new Subject<string>();
        private Subject<string> txtSwitchoRadiosStatusValue = new Subject<string>();

        /// <summary>
        /// Opacity for each device card Border: UpdateConnectedDevicesLabels sends 1 when the
        /// device is connected and 0.3 when it is not, which gives the dimmed look of absent
        /// devices.
        /// </summary>
        private Subject<double> cardYokoOpacity = new Subject<double>();
        private Subject<double> cardYokoFoOpacity = new Subject<double>();
        private Subject<double> cardYokoNeoOpacity = new Subject<double>();
        private Subject<double> cardYokoNeoFoOpacity = new Subject<double>();
        private Subject<double> cardRuddoOpacity = new Subject<double>();
        private Subject<double> cardRuddoFoOpacity = new Subject<double>();
        private Subject<double> cardTQTrimsOpacity = new Subject<double>();
        private Subject<double> cardTQ3Opacity = new Subject<double>();
        private Subject<double> cardTQ6Opacity = new Subject<double>();
        private Subject<double> cardTQNeoOpacity = new Subject<double>();
        private Subject<double> cardVernioOpacity = new Subject<double>();
        private Subject<double> cardCompossOpacity = new Subject<double>();
        private Subject<double> cardG1000Opacity = new Subject<double>();
        private Subject<double> cardSoloGA1Opacity = new Subject<double>();
        private Subject<double> cardSwitchoLightsOpacity = new Subject<double>();
        private Subject<double> cardSwitchoEnginesOpacity = new Subject<double>();
        private Subject<double> cardSwitchoTrimsOpacity = new Subject<double>();
        private Subject<double> cardSwitchoRadiosOpacity = new Subject<double>();

        /// <summary>
        /// These drive IsEnabled of the matching ToggleSwitch, not its checked state: a switch can
        /// be used only while its device reports connected. The checked state is set directly by
        /// the timer.
        /// </summary>
        private Subject<bool> chkYokoEnabled = new Subject<bool>();
        private Subject<bool> chkYokoFoEnabled = new Subject<bool>();
        private Subject<bool> chkYokoNeoEnabled = new Subject<bool>();
        private Subject<bool> chkYokoNeoFoEnabled = new Subject<bool>();
        private Subject<bool> chkRuddoEnabled = new Subject<bool>();
        private Subject<bool> chkRuddoFoEnabled = new Subject<bool>();
        private Subject<bool> chkTQTrimsEnabled = new Subject<bool>();
        private Subject<bool> chkTQ3Enabled = new Subject<bool>();
        private Subject<bool> chkTQ6Enabled = new Subject<bool>();
        private Subject<bool> chkTQNeoEnabled = new Subject<bool>();
        private Subject<bool> chkVernioEnabled = new Subject<bool>();
        private Subject<bool> chkCompossEnabled = new Subject<bool>();
        private Subject<bool> chkG1000Enabled = new Subject<bool>();
        private Subject<bool> chkSoloGA1Enabled = new Subject<bool>();
        private Subject<bool> chkSwitchoLightsEnabled = new Subject<bool>();
        private Subject<bool> chkSwitchoEnginesEnabled = new Subject<bool>();
        private Subject<bool> chkSwitchoTrimsEnabled = new Subject<bool>();
        private Subject<bool> chkSwitchoRadiosEnabled = new Subject<bool>();

        /// <summary>
        /// These drive IsVisible of the warning TextBlocks bound in the constructor: true shows the
        /// warning. SoloGA1LicenseStatus carries the licence warning rather than a calibration one.
        /// </summary>
        private Subject<bool> YokoCalibrationStatus = new Subject<bool>();
        private Subject<bool> YokoFoCalibrationStatus = new Subject<bool>();
        private Subject<bool> YokoNeoCalibrationStatus = new Subject<bool>();
        private Subject<bool> YokoNeoFoCalibrationStatus = new Subject<bool>();
        private Subject<bool> RuddoCalibrationStatus = new Subject<bool>();
        private Subject<bool> RuddoFoCalibrationStatus = new Subject<bool>();
        private Subject<bool> TQ3CalibrationStatus = new Subject<bool>();
        private Subject<bool> TQ6CalibrationStatus = new Subject<bool>();
        private Subject<bool> TQNeoCalibrationStatus = new Subject<bool>();
        private Subject<bool> VernioCalibrationStatus = new Subject<bool>();
        private Subject<bool> CompossCalibrationStatus = new Subject<bool>();
        private Subject<bool> G1000CalibrationStatus = new Subject<bool>();
        private Subject<bool> SoloGA1CalibrationStatus = new Subject<bool>();
        private Subject<bool> SoloGA1LicenseStatus = new Subject<bool>();
        private Subject<bool> SwitchoLightsCalibrationStatus = new Subject<bool>();
        private Subject<bool> SwitchoEnginesCalibrationStatus = new Subject<bool>();
        private Subject<bool> SwitchoTrimsCalibrationStatus = new Subject<bool>();
        private Subject<bool> SwitchoRadiosCalibrationStatus = new Subject<bool>();

        /// <summary>
        /// The order of steps matters. The XAML must be loaded before FindControl can resolve any
        /// name. All bindings must exist before the first UpdateConnectedDevicesLabels call,
        /// because a Subject drops values that are pushed before anything subscribes. Every string
        /// passed to FindControl must match a control name declared in the page's XAML.
        /// </summary>
        public DashboardPage()
        {
            this.InitializeComponent();

            // Binds each calibration or licence subject to the visibility of its warning text, so
            // a true value from the timer makes the warning appear.
            this.FindControl<TextBlock>("yokoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, YokoCalibrationStatus);
            this.FindControl<TextBlock>("yokoFoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, YokoFoCalibrationStatus);
            this.FindControl<TextBlock>("yokoNeoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, YokoNeoCalibrationStatus);
            this.FindControl<TextBlock>("yokoNeoFoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, YokoNeoFoCalibrationStatus);
            this.FindControl<TextBlock>("ruddoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, RuddoCalibrationStatus);
            this.FindControl<TextBlock>("ruddoFoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, RuddoFoCalibrationStatus);
            this.FindControl<TextBlock>("TQ3CalibrationStatus").Bind(TextBlock.IsVisibleProperty, TQ3CalibrationStatus);
            this.FindControl<TextBlock>("TQ6CalibrationStatus").Bind(TextBlock.IsVisibleProperty, TQ6CalibrationStatus);
            this.FindControl<TextBlock>("TQNeoCalibrationStatus").Bind(TextBlock.IsVisibleProperty, TQNeoCalibrationStatus);
            this.FindControl<TextBlock>("vernioCalibrationStatus").Bind(TextBlock.IsVisibleProperty, VernioCalibrationStatus);
            this.FindControl<TextBlock>("compossCalibrationStatus").Bind(TextBlock.IsVisibleProperty, CompossCalibrationStatus);
            this.FindControl<TextBlock>("SoloGA1LicenseStatus").Bind(TextBlock.IsVisibleProperty, SoloGA1LicenseStatus);

            // Binds every status string subject to its label; these receive "Connected", "Not
            // connected" or the composed text from the helper methods below.
            this.FindControl<TextBlock>("txtYokoStatus").Bind(TextBlock.TextProperty, txtYokoStatusValue);
            this.FindControl<TextBlock>("txtYokoFoStatus").Bind(TextBlock.TextProperty, txtYokoFoStatusValue);
            this.FindControl<TextBlock>("txtYokoNeoStatus").Bind(TextBlock.TextProperty, txtYokoNeoStatusValue);
            this.FindControl<TextBlock>("txtYokoNeoFoStatus").Bind(TextBlock.TextProperty, txtYokoNeoFoStatusValue);
            this.FindControl<TextBlock>("txtRuddoStatus").Bind(TextBlock.TextProperty, txtRuddoStatusValue);
            this.FindControl<TextBlock>("txtRuddoFoStatus").Bind(TextBlock.TextProperty, txtRuddoFoStatusValue);
            this.FindControl<TextBlock>("txtTQ3Status").Bind(TextBlock.TextProperty, txtTQ3StatusValue);
            this.FindControl<TextBlock>("txtTQ6Status").Bind(TextBlock.TextProperty, txtTQ6StatusValue);
            this.FindControl<TextBlock>("txtTQNeoStatus").Bind(TextBlock.TextProperty, txtTQNeoStatusValue);
            this.FindControl<TextBlock>("txtVernioStatus").Bind(TextBlock.TextProperty, txtVernioStatusValue);
            this.FindControl<TextBlock>("txtCompossStatus").Bind(TextBlock.TextProperty, txtCompossStatusValue);
            this.FindControl<TextBlock>("txtG1000Status").Bind(TextBlock.TextProperty, txtG1000StatusValue);
            this.FindControl<TextBlock>("txtG1000DirectModeStatus").Bind(TextBlock.TextProperty, txtG1000DirectModeStatusValue);
            this.FindControl<TextBlock>("txtSoloGA1Status").Bind(TextBlock.TextProperty, txtSoloGA1StatusValue);
            this.FindControl<TextBlock>("txtTQTrimsStatus").Bind(TextBlock.TextProperty, txtTQTrimsStatusValue);
            this.FindControl<TextBlock>("txtSwitchoLightsStatus").Bind(TextBlock.TextProperty, txtSwitchoLightsStatusValue);
            this.FindControl<TextBlock>("txtSwitchoEnginesStatus").Bind(TextBlock.TextProperty, txtSwitchoEnginesStatusValue);
            this.FindControl<TextBlock>("txtSwitchoTrimsStatus").Bind(TextBlock.TextProperty, txtSwitchoTrimsStatusValue);
            this.FindControl<TextBlock>("txtSwitchoRadiosStatus").Bind(TextBlock.TextProperty, txtSwitchoRadiosStatusValue);

            // Binds each card's opacity so that a disconnected device's whole card fades to 0.3.
            this.FindControl<Border>("cardYoko").Bind(Border.OpacityProperty, cardYokoOpacity);
            this.FindControl<Border>("cardYokoFo").Bind(Border.OpacityProperty, cardYokoFoOpacity);
            this.FindControl<Border>("cardYokoNeo").Bind(Border.OpacityProperty, cardYokoNeoOpacity);
            this.FindControl<Border>("cardYokoNeoFo").Bind(Border.OpacityProperty, cardYokoNeoFoOpacity);
            this.FindControl<Border>("cardRuddo").Bind(Border.OpacityProperty, cardRuddoOpacity);
            this.FindControl<Border>("cardRuddoFo").Bind(Border.OpacityProperty, cardRuddoFoOpacity);
            this.FindControl<Border>("cardTQTrims").Bind(Border.OpacityProperty, cardTQTrimsOpacity);
            this.FindControl<Border>("cardTQ3").Bind(Border.OpacityProperty, cardTQ3Opacity);
            this.FindControl<Border>("cardTQ6").Bind(Border.OpacityProperty, cardTQ6Opacity);
            this.FindControl<Border>("cardTQNeo").Bind(Border.OpacityProperty, cardTQNeoOpacity);
            this.FindControl<Border>("cardVernio").Bind(Border.OpacityProperty, cardVernioOpacity);
            this.FindControl<Border>("cardComposs").Bind(Border.OpacityProperty, cardCompossOpacity);
            this.FindControl<Border>("cardG1000").Bind(Border.OpacityProperty, cardG1000Opacity);
            this.FindControl<Border>("cardSoloGA1").Bind(Border.OpacityProperty, cardSoloGA1Opacity);
            this.FindControl<Border>("cardSwitchoLights").Bind(Border.OpacityProperty, cardSwitchoLightsOpacity);
            this.FindControl<Border>("cardSwitchoEngines").Bind(Border.OpacityProperty, cardSwitchoEnginesOpacity);
            this.FindControl<Border>("cardSwitchoTrims").Bind(Border.OpacityProperty, cardSwitchoTrimsOpacity);
            this.FindControl<Border>("cardSwitchoRadios").Bind(Border.OpacityProperty, cardSwitchoRadiosOpacity);


            // IsEnabledProperty is used unqualified here. It resolves to the property that
            // DashboardPage inherits, which is the same Avalonia property that ToggleSwitch
            // carries, so each bind disables or enables the switch itself.
            this.FindControl<ToggleSwitch>("chkYokoEnabled").Bind(IsEnabledProperty, chkYokoEnabled);
            this.FindControl<ToggleSwitch>("chkYokoFoEnabled").Bind(IsEnabledProperty, chkYokoFoEnabled);
            this.FindControl<ToggleSwitch>("chkYokoNeoEnabled").Bind(IsEnabledProperty, chkYokoNeoEnabled);
            this.FindControl<ToggleSwitch>("chkYokoNeoFoEnabled").Bind(IsEnabledProperty, chkYokoNeoFoEnabled);
            this.FindControl<ToggleSwitch>("chkRuddoEnabled").Bind(IsEnabledProperty, chkRuddoEnabled);
            this.FindControl<ToggleSwitch>("chkRuddoFoEnabled").Bind(IsEnabledProperty, chkRuddoFoEnabled);
            this.FindControl<ToggleSwitch>("chkTQTrimsEnabled").Bind(IsEnabledProperty, chkTQTrimsEnabled);
            this.FindControl<ToggleSwitch>("chkTQ3Enabled").Bind(IsEnabledProperty, chkTQ3Enabled);
            this.FindControl<ToggleSwitch>("chkTQ6Enabled").Bind(IsEnabledProperty, chkTQ6Enabled);
            this.FindControl<ToggleSwitch>("chkTQNeoEnabled").Bind(IsEnabledProperty, chkTQNeoEnabled);
            this.FindControl<ToggleSwitch>("chkVernioEnabled").Bind(IsEnabledProperty, chkVernioEnabled);
            this.FindControl<ToggleSwitch>("chkCompossEnabled").Bind(IsEnabledProperty, chkCompossEnabled);
            this.FindControl<ToggleSwitch>("chkG1000Enabled").Bind(IsEnabledProperty, chkG1000Enabled);
            this.FindControl<ToggleSwitch>("chkSoloGA1Enabled").Bind(IsEnabledProperty, chkSoloGA1Enabled);
            this.FindControl<ToggleSwitch>("chkSwitchoLightsEnabled").Bind(IsEnabledProperty, chkSwitchoLightsEnabled);
            this.FindControl<ToggleSwitch>("chkSwitchoEnginesEnabled").Bind(IsEnabledProperty, chkSwitchoEnginesEnabled);
            this.FindControl<ToggleSwitch>("chkSwitchoTrimsEnabled").Bind(IsEnabledProperty, chkSwitchoTrimsEnabled);
            this.FindControl<ToggleSwitch>("chkSwitchoRadiosEnabled").Bind(IsEnabledProperty, chkSwitchoRadiosEnabled);

            // Pushes the first set of labels, opacities and toggle states. Without this call the
            // page would stay blank until one of the managers raised a status change.
            UpdateConnectedDevicesLabels();

            // All three change sources call the same method, so a change in any manager refreshes
            // every card, not only the cards that manager owns.
            DeviceManager.OnDevicesStatusChanged += this.UpdateConnectedDevicesLabels;
            SerialManager.OnDevicesStatusChanged += this.UpdateConnectedDevicesLabels;
            DeviceUpdater.OnDevicesStatusChanged += this.UpdateConnectedDevicesLabels;
        }

        /// <summary>
        /// Loads the page's XAML and then starts the polling timer. The timer callback also calls
        /// FindControl, so the timer is created only after the load.
        /// </summary>
        private void InitializeComponent()
        {

            AvaloniaXamlLoader.Load(this);

            this._timer = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background, timer_callback);
            _timer.IsEnabled = true;
            _timer.Start();
        }

        /// <summary>
        /// Runs every 250 ms. It overwrites each toggle's IsChecked with the device's current
        /// enabled flag, so the switch follows the device object: a state changed elsewhere shows
        /// up within one tick. It also re-evaluates the calibration and licence warnings and the
        /// G1000 direct-mode text, which are not refreshed by the change events.
        /// </summary>
        private void timer_callback(object sender, EventArgs e)
        {
            // The normal and Neo variants read different flags from the same device object
            // (YokoNormalIsEnabled versus YokoNeoIsEnabled), so each card reflects only its own
            // variant.
            this.FindControl<ToggleSwitch>("chkYokoEnabled").IsChecked = DeviceManager.GetYoko().YokoNormalIsEnabled;
            this.FindControl<ToggleSwitch>("chkYokoFoEnabled").IsChecked = DeviceManager.GetYokoFo().YokoNormalIsEnabled;

            this.FindControl<ToggleSwitch>("chkYokoNeoEnabled").IsChecked = DeviceManager.GetYoko().YokoNeoIsEnabled;
            this.FindControl<ToggleSwitch>("chkYokoNeoFoEnabled").IsChecked = DeviceManager.GetYokoFo().YokoNeoIsEnabled;

            this.FindControl<ToggleSwitch>("chkRuddoEnabled").IsChecked = DeviceManager.GetRuddo().IsEnabled();
            this.FindControl<ToggleSwitch>("chkRuddoFoEnabled").IsChecked = DeviceManager.GetRuddoFo().IsEnabled();

            this.FindControl<ToggleSwitch>("chkTQTrimsEnabled").IsChecked = DeviceManager.GetTQTrims().IsEnabled();

            this.FindControl<ToggleSwitch>("chkTQ3Enabled").IsChecked = DeviceManager.GetTQ3().IsEnabled();
            this.FindControl<ToggleSwitch>("chkTQ6Enabled").IsChecked = DeviceManager.GetTQ6().IsEnabled();
            this.FindControl<ToggleSwitch>("chkTQNeoEnabled").IsChecked = DeviceManager.GetTQNeo().IsEnabled();

            this.FindControl<ToggleSwitch>("chkVernioEnabled").IsChecked = DeviceManager.GetVernio().IsEnabled();

            this.FindControl<ToggleSwitch>("chkCompossEnabled").IsChecked = DeviceManager.GetComposs().IsEnabled();

            // The single G1000 switch stands for three units. It shows checked when any of the
            // audio panel, PFD or MFD is enabled, so it appears on if, for example, only the MFD
            // is enabled.
            this.FindControl<ToggleSwitch>("chkG1000Enabled").IsChecked = (DeviceManager.GetG1000AudioPanel().IsEnabled() || DeviceManager.GetG1000PFD().IsEnabled() || DeviceManager.GetG1000MFD().IsEnabled()) ? true : false;

            // The switch shows checked only when the device is enabled and App.s_validLicense is
            // true. With the device enabled but no valid licence it shows unchecked.
            this.FindControl<ToggleSwitch>("chkSoloGA1Enabled").IsChecked = SerialManager.GetSoloGA1().IsEnabled() && App.s_validLicense;

            this.FindControl<ToggleSwitch>("chkSwitchoLightsEnabled").IsChecked = SerialManager.GetSwitchoLights().IsEnabled();
            // The engines card covers two units. It shows checked if either the electrical or the
            // ignition system is enabled.
            this.FindControl<ToggleSwitch>("chkSwitchoEnginesEnabled").IsChecked = (SerialManager.GetSwitchoEnginesElectricalSystem().IsEnabled() || SerialManager.GetSwitchoEnginesIgnitionSystem().IsEnabled());
            this.FindControl<ToggleSwitch>("chkSwitchoTrimsEnabled").IsChecked = SerialManager.GetSwitchoTrims().IsEnabled();
            this.FindControl<ToggleSwitch>("chkSwitchoRadiosEnabled").IsChecked = SerialManager.GetSwitchoRadios().IsEnabled();


            // A warning shows only when the device is connected, IsCalibrated() is false and
            // IsHall() is false. For example, connected with calibrated false and IsHall false
            // gives true and shows the warning. If IsHall() returns true the warning is hidden
            // whatever the calibration state.
            YokoCalibrationStatus.OnNext(DeviceManager.GetYoko().YokoNormalIsConnected && !DeviceManager.GetYoko().IsCalibrated() && !DeviceManager.GetYoko().IsHall());
            YokoFoCalibrationStatus.OnNext(DeviceManager.GetYokoFo().YokoNormalIsConnected && !DeviceManager.GetYokoFo().IsCalibrated() && !DeviceManager.GetYokoFo().IsHall());
            YokoNeoCalibrationStatus.OnNext(DeviceManager.GetYoko().YokoNeoIsConnected && !DeviceManager.GetYoko().IsCalibrated() && !DeviceManager.GetYoko().IsHall());
            YokoNeoFoCalibrationStatus.OnNext(DeviceManager.GetYokoFo().YokoNeoIsConnected && !DeviceManager.GetYokoFo().IsCalibrated() && !DeviceManager.GetYokoFo().IsHall());
            RuddoCalibrationStatus.OnNext(DeviceManager.GetRuddo().IsConnected() && !DeviceManager.GetRuddo().IsCalibrated() && !DeviceManager.GetRuddo().IsHall());
            RuddoFoCalibrationStatus.OnNext(DeviceManager.GetRuddoFo().IsConnected() && !DeviceManager.GetRuddoFo().IsCalibrated() && !DeviceManager.GetRuddoFo().IsHall());
            TQ3CalibrationStatus.OnNext(DeviceManager.GetTQ3().IsConnected() && !DeviceManager.GetTQ3().IsCalibrated() && !DeviceManager.GetTQ3().IsHall());
            TQ6CalibrationStatus.OnNext(DeviceManager.GetTQ6().IsConnected() && !DeviceManager.GetTQ6().IsCalibrated() && !DeviceManager.GetTQ6().IsHall());
            // A constant false keeps the warning hidden for these devices on every tick, whatever
            // their state.
            TQNeoCalibrationStatus.OnNext(false);
            VernioCalibrationStatus.OnNext(false);
            // Unlike the checks above, the Composs warning has no IsHall test: it shows for any
            // connected, uncalibrated unit.
            CompossCalibrationStatus.OnNext(DeviceManager.GetComposs().IsConnected() && !DeviceManager.GetComposs().IsCalibrated());
            G1000CalibrationStatus.OnNext(false);
            // The direct-mode text depends on the current game engine as well as on the units.
            // Since neither raises the change events this page listens to, it is polled here.
            txtG1000DirectModeStatusValue.OnNext(ManageG1000DirectModeStatus());
            SoloGA1CalibrationStatus.OnNext(false);
            // Shows the licence warning whenever App.s_validLicense is false, whether or not the
            // device is connected.
            SoloGA1LicenseStatus.OnNext(!App.s_validLicense);
            SwitchoLightsCalibrationStatus.OnNext(false);
            SwitchoEnginesCalibrationStatus.OnNext(false);
            SwitchoTrimsCalibrationStatus.OnNext(false);
            SwitchoRadiosCalibrationStatus.OnNext(false);
        }

        /// <summary>
        /// Public so that it can serve as the handler for the three managers'
        /// OnDevicesStatusChanged events. Each call reads every device's connection state afresh
        /// and pushes three values per card: label text, card opacity and whether the toggle can be
        /// used. No state is kept between calls, so repeated or overlapping events just push the
        /// same values again.
        /// </summary>
        public void UpdateConnectedDevicesLabels()
        {
            // The normal and Neo variants of each device object are reported as separate cards,
            // each from its own connection flag.
            txtYokoStatusValue.OnNext(DeviceManager.GetYoko().YokoNormalIsConnected ? "Connected" : "Not connected");
            txtYokoFoStatusValue.OnNext(DeviceManager.GetYokoFo().YokoNormalIsConnected ? "Connected" : "Not connected");
            txtYokoNeoStatusValue.OnNext(DeviceManager.GetYoko().YokoNeoIsConnected ? "Connected" : "Not connected");
            txtYokoNeoFoStatusValue.OnNext(DeviceManager.GetYokoFo().YokoNeoIsConnected ? "Connected" : "Not connected");
            txtRuddoStatusValue.OnNext(DeviceManager.GetRuddo().IsConnected() ? "Connected" : "Not connected");
            txtRuddoFoStatusValue.OnNext(DeviceManager.GetRuddoFo().IsConnected() ? "Connected" : "Not connected");
            txtTQ3StatusValue.OnNext(DeviceManager.GetTQ3().IsConnected() ? "Connected" : "Not connected");
            txtTQ6StatusValue.OnNext(DeviceManager.GetTQ6().IsConnected() ? "Connected" : "Not connected");
            txtTQNeoStatusValue.OnNext(DeviceManager.GetTQNeo().IsConnected() ? "Connected" : "Not connected");
            txtVernioStatusValue.OnNext(DeviceManager.GetVernio().IsConnected() ? "Connected" : "Not connected");
            txtCompossStatusValue.OnNext(DeviceManager.GetComposs().IsConnected() ? "Connected" : "Not connected");
            // G1000 and the engines card combine several units, so their text comes from helpers
            // that list which units are connected rather than from a single yes or no.
            txtG1000StatusValue.OnNext(ManageG1000StatusValue());
            txtSoloGA1StatusValue.OnNext(SerialManager.GetSoloGA1().IsConnected() ? "Connected" : "Not connected");
            txtSwitchoLightsStatusValue.OnNext(SerialManager.GetSwitchoLights().IsConnected() ? "Connected" : "Not connected");
            txtSwitchoEnginesStatusValue.OnNext(ManageSwitchoEnginesStatusValue());
            txtTQTrimsStatusValue.OnNext(DeviceManager.GetTQTrims().IsConnected() ? "Connected" : "Not connected");
            txtSwitchoTrimsStatusValue.OnNext(SerialManager.GetSwitchoTrims().IsConnected() ? "Connected" : "Not connected");
            txtSwitchoRadiosStatusValue.OnNext(SerialManager.GetSwitchoRadios().IsConnected() ? "Connected" : "Not connected");

            // A full-opacity card means connected and 0.3 means absent. The same connection test
            // is used as for the label, so the two always agree after an update.
            cardYokoOpacity.OnNext(DeviceManager.GetYoko().YokoNormalIsConnected ? 1 : 0.3);
            cardYokoFoOpacity.OnNext(DeviceManager.GetYokoFo().YokoNormalIsConnected ? 1 : 0.3);
            cardYokoNeoOpacity.OnNext(DeviceManager.GetYoko().YokoNeoIsConnected ? 1 : 0.3);
            cardYokoNeoFoOpacity.OnNext(DeviceManager.GetYokoFo().YokoNeoIsConnected ? 1 : 0.3);
            cardRuddoOpacity.OnNext(DeviceManager.GetRuddo().IsConnected() ? 1 : 0.3);
            cardRuddoFoOpacity.OnNext(DeviceManager.GetRuddoFo().IsConnected() ? 1 : 0.3);
            cardTQTrimsOpacity.OnNext(DeviceManager.GetTQTrims().IsConnected() ? 1 : 0.3);
            cardTQ3Opacity.OnNext(DeviceManager.GetTQ3().IsConnected() ? 1 : 0.3);
            cardTQ6Opacity.OnNext(DeviceManager.GetTQ6().IsConnected() ? 1 : 0.3);
            cardTQNeoOpacity.OnNext(DeviceManager.GetTQNeo().IsConnected() ? 1 : 0.3);
            cardVernioOpacity.OnNext(DeviceManager.GetVernio().IsConnected() ? 1 : 0.3);
            cardCompossOpacity.OnNext(DeviceManager.GetComposs().IsConnected() ? 1 : 0.3);
            // A combined card is shown at full opacity when any one of its units is connected.
            cardG1000Opacity.OnNext((DeviceManager.GetG1000AudioPanel().IsConnected() || DeviceManager.GetG1000PFD().IsConnected() || DeviceManager.GetG1000MFD().IsConnected()) ? 1 : 0.3);
            cardSoloGA1Opacity.OnNext(SerialManager.GetSoloGA1().IsConnected() ? 1 : 0.3);
            cardSwitchoLightsOpacity.OnNext(SerialManager.GetSwitchoLights().IsConnected() ? 1 : 0.3);
            cardSwitchoEnginesOpacity.OnNext((SerialManager.GetSwitchoEnginesElectricalSystem().IsConnected() || SerialManager.GetSwitchoEnginesIgnitionSystem().IsConnected()) ? 1 : 0.3);
            cardSwitchoTrimsOpacity.OnNext(SerialManager.GetSwitchoTrims().IsConnected() ? 1 : 0.3);
            cardSwitchoRadiosOpacity.OnNext(SerialManager.GetSwitchoRadios().IsConnected() ? 1 : 0.3);

            // Disables each toggle while its device is disconnected. The user cannot then flip a
            // switch for a device that is not present, while the timer can still set its checked
            // state.
            chkYokoEnabled.OnNext(DeviceManager.GetYoko().YokoNormalIsConnected);
            chkYokoFoEnabled.OnNext(DeviceManager.GetYokoFo().YokoNormalIsConnected);
            chkYokoNeoEnabled.OnNext(DeviceManager.GetYoko().YokoNeoIsConnected);
            chkYokoNeoFoEnabled.OnNext(DeviceManager.GetYokoFo().YokoNeoIsConnected);
            chkRuddoEnabled.OnNext(DeviceManager.GetRuddo().IsConnected());
            chkRuddoFoEnabled.OnNext(DeviceManager.GetRuddoFo().IsConnected());
            chkTQTrimsEnabled.OnNext(DeviceManager.GetTQTrims().IsConnected());
            chkTQ3Enabled.OnNext(DeviceManager.GetTQ3().IsConnected());
            chkTQ6Enabled.OnNext(DeviceManager.GetTQ6().IsConnected());
            chkTQNeoEnabled.OnNext(DeviceManager.GetTQNeo().IsConnected());
            chkVernioEnabled.OnNext(DeviceManager.GetVernio().IsConnected());
            chkCompossEnabled.OnNext(DeviceManager.GetComposs().IsConnected());
            // Follows the same rule as the G1000 card: the switch is usable if at least one of the
            // three units is connected.
            chkG1000Enabled.OnNext((DeviceManager.GetG1000AudioPanel().IsConnected() || DeviceManager.GetG1000PFD().IsConnected()) || DeviceManager.GetG1000MFD().IsConnected());
            chkSoloGA1Enabled.OnNext(SerialManager.GetSoloGA1().IsConnected());
            chkSwitchoLightsEnabled.OnNext(SerialManager.GetSwitchoLights().IsConnected());
            chkSwitchoEnginesEnabled.OnNext((SerialManager.GetSwitchoEnginesElectricalSystem().IsConnected() || SerialManager.GetSwitchoEnginesIgnitionSystem().IsConnected()));
            chkSwitchoTrimsEnabled.OnNext(SerialManager.GetSwitchoTrims().IsConnected());
            chkSwitchoRadiosEnabled.OnNext(SerialManager.GetSwitchoRadios().IsConnected());
        }

        /// <summary>
        /// Builds a readable list of the connected G1000 units. The separators are attached to the
        /// piece that comes before them, and then only the connected pieces are joined. Examples:
        /// all three connected gives "PFD, MFD and Audio Panel connected"; PFD and audio panel
        /// gives "PFD and Audio Panel connected"; MFD alone gives "MFD connected"; none gives "Not
        /// connected".
        /// </summary>
        private string ManageG1000StatusValue()
        {
            var pfdStatus = DeviceManager.GetG1000PFD().IsConnected();
            var mfdStatus = DeviceManager.GetG1000MFD().IsConnected();
            var audioPanelStatus = DeviceManager.GetG1000AudioPanel().IsConnected();

            string txtPFD = "PFD";
            string txtMFD = "MFD";
            string txtAudioPanel = "Audio Panel";

            string connectedDeviceString = "";

            // Separator choice. With three units, PFD gets a comma and MFD gets "and". With
            // exactly two units, the first of the pair gets "and". A single unit keeps its bare
            // name.
            if (pfdStatus && mfdStatus && audioPanelStatus)
            {
                txtPFD += ", ";
                txtMFD += " and ";
            }
            else
            {
                if (pfdStatus && mfdStatus)
                {
                    txtPFD += " and ";
                }
                else
                {
                    if (pfdStatus && audioPanelStatus)
                    {
                        txtPFD += " and ";
                    }
                    else
                    {
                        if (mfdStatus && audioPanelStatus)
                        {
                            txtMFD += " and ";
                        }
                    }
                }
            }

            // Adds only the connected units, so the separator on an absent unit is dropped with
            // it.
            connectedDeviceString += pfdStatus ? txtPFD : "";
            connectedDeviceString += mfdStatus ? txtMFD : "";
            connectedDeviceString += audioPanelStatus ? txtAudioPanel : "";
            connectedDeviceString += " connected";


            // When nothing is connected, the text assembled above would be just " connected", so
            // it is replaced as a whole.
            if (!pfdStatus && !mfdStatus && !audioPanelStatus)
            {
                connectedDeviceString = "Not connected";
            }

            return connectedDeviceString;
        }

        /// <summary>
        /// Same scheme for the two engine units. Both connected gives "ELECTRICAL SYSTEM and
        /// IGNITION SYSTEM connected", ignition only gives "IGNITION SYSTEM connected", and neither
        /// gives "Not connected".
        /// </summary>
        private string ManageSwitchoEnginesStatusValue()
        {
            var electricalSystemStatus = SerialManager.GetSwitchoEnginesElectricalSystem().IsConnected();
            var ignitionSystemStatus = SerialManager.GetSwitchoEnginesIgnitionSystem().IsConnected();

            string txtElectricalSystem = "ELECTRICAL SYSTEM";
            string txtIgnitionSystem = "IGNITION SYSTEM";

            string connectedDeviceString = "";

            if (electricalSystemStatus && ignitionSystemStatus)
            {
                txtElectricalSystem += " and ";
            }

            connectedDeviceString += electricalSystemStatus ? txtElectricalSystem : "";
            connectedDeviceString += ignitionSystemStatus ? txtIgnitionSystem : "";
            connectedDeviceString += " connected";


            if (!electricalSystemStatus && !ignitionSystemStatus)
            {
                connectedDeviceString = "Not connected";
            }

            return connectedDeviceString;
        }

        /// <summary>
        /// Returns a note on PFD and MFD direct mode whose meaning depends on the running game
        /// engine. For GameXplane and GameFS2020 it lists connected units that are not in direct
        /// mode, prefixed "No direct mode ". For GamePrepar3D it lists connected units that are in
        /// direct mode, prefixed "Direct mode ". For any other engine it returns an empty string,
        /// which leaves the label blank.
        /// </summary>
        private string ManageG1000DirectModeStatus()
        {
            var pfdStatus = DeviceManager.GetG1000PFD().IsConnected();
            var mfdStatus = DeviceManager.GetG1000MFD().IsConnected();

            var pfdDirectMode = DeviceManager.GetG1000PFD().IsDirectMode();
            var mfdDirectMode = DeviceManager.GetG1000MFD().IsDirectMode();

            string txtPFD = "PFD";
            string txtMFD = "MFD";
            string connectedDeviceString = "";

            // Uses runtime type checks on VFConnectManager.currentGameEngine. A null engine
            // matches none of the branches and falls through to the last one.
            if (VFConnectManager.currentGameEngine is GameXplane || VFConnectManager.currentGameEngine is GameFS2020)
            {
                // Example: PFD connected and not in direct mode, MFD connected and in direct mode.
                // The prefix is set, PFD keeps its name with no "and", and MFD is blanked, so the
                // result is "No direct mode PFD".
                if ((pfdStatus && !pfdDirectMode) || (mfdStatus && !mfdDirectMode))
                {
                    connectedDeviceString = "No direct mode ";
                }

                // Example: both units connected and neither in direct mode gives "No direct mode
                // PFD and MFD". If both are in direct mode, the prefix is not set and both names
                // are blanked, giving an empty string.
                if (!pfdDirectMode && !mfdDirectMode)
                {
                    txtPFD += " and ";
                }

                if (pfdDirectMode)
                {
                    txtPFD = "";
                }

                if (mfdDirectMode)
                {
                    txtMFD = "";
                }
            }
            else if (VFConnectManager.currentGameEngine is GamePrepar3D)
            {
                // Mirror of the branch above. Example: both units connected and in direct mode
                // gives "Direct mode PFD and MFD". PFD alone in direct mode gives "Direct mode
                // PFD".
                if ((pfdStatus && pfdDirectMode) || (mfdStatus && mfdDirectMode))
                {
                    connectedDeviceString = "Direct mode ";
                }

                if (pfdDirectMode && mfdDirectMode)
                {
                    txtPFD += " and ";
                }

                if (!pfdDirectMode)
                {
                    txtPFD = "";
                }

                if (!mfdDirectMode)
                {
                    txtMFD = "";
                }
            }
            else
            {
                // Blanks both names so that no unit is listed, and the empty prefix makes the
                // whole result empty.
                txtPFD = "";
                txtMFD = "";
            }

            // The connection filter is applied last, so a unit whose name survived the mode checks
            // is still left out when it is not connected.
            connectedDeviceString += pfdStatus ? txtPFD : "";
            connectedDeviceString += mfdStatus ? txtMFD : "";

            return connectedDeviceString;
        }


        /// <summary>
        /// Each handler reads IsChecked from the named switch rather than from sender, converts it
        /// to bool, and passes it to the device's setEnabled. The next timer tick then reads the
        /// device's flag back into the switch.
        /// </summary>
        public void EnableYoko(object sender, RoutedEventArgs e) { DeviceManager.GetYoko().setEnabled((bool)this.FindControl<ToggleSwitch>("chkYokoEnabled").IsChecked); }
        public void EnableYokoFo(object sender, RoutedEventArgs e) { DeviceManager.GetYokoFo().setEnabled((bool)this.FindControl<ToggleSwitch>("chkYokoFoEnabled").IsChecked); }
        public void EnableYokoNeo(object sender, RoutedEventArgs e) { DeviceManager.GetYoko().setEnabled((bool)this.FindControl<ToggleSwitch>("chkYokoNeoEnabled").IsChecked); }
        public void EnableYokoNeoFo(object sender, RoutedEventArgs e) { DeviceManager.GetYokoFo().setEnabled((bool)this.FindControl<ToggleSwitch>("chkYokoNeoFoEnabled").IsChecked); }
        public void EnableRuddo(object sender, RoutedEventArgs e) { DeviceManager.GetRuddo().setEnabled((bool)this.FindControl<ToggleSwitch>("chkRuddoEnabled").IsChecked); }
        public void EnableRuddoFo(object sender, RoutedEventArgs e) { DeviceManager.GetRuddoFo().setEnabled((bool)this.FindControl<ToggleSwitch>("chkRuddoFoEnabled").IsChecked); }
        public void EnableTQ3(object sender, RoutedEventArgs e) { DeviceManager.GetTQ3().setEnabled((bool)this.FindControl<ToggleSwitch>("chkTQ3Enabled").IsChecked); }
        public void EnableTQ6(object sender, RoutedEventArgs e) { DeviceManager.GetTQ6().setEnabled((bool)this.FindControl<ToggleSwitch>("chkTQ6Enabled").IsChecked); }
        public void EnableTQNeo(object sender, RoutedEventArgs e) { DeviceManager.GetTQNeo().setEnabled((bool)this.FindControl<ToggleSwitch>("chkTQNeoEnabled").IsChecked); }
        public void EnableVernio(object sender, RoutedEventArgs e) { DeviceManager.GetVernio().setEnabled((bool)this.FindControl<ToggleSwitch>("chkVernioEnabled").IsChecked); }
        public void EnableComposs(object sender, RoutedEventArgs e) { DeviceManager.GetComposs().setEnabled((bool)this.FindControl<ToggleSwitch>("chkCompossEnabled").IsChecked); }
        /// <summary>
        /// Only units that are connected at the moment of the click receive the new state. A unit
        /// that is disconnected keeps its previous enabled flag and only changes on a later toggle
        /// while it is connected.
        /// </summary>
        public void EnableG1000(object sender, RoutedEventArgs e)
        {
            if (DeviceManager.GetG1000AudioPanel().IsConnected()) { DeviceManager.GetG1000AudioPanel().setEnabled((bool)this.FindControl<ToggleSwitch>("chkG1000Enabled").IsChecked); }
            if (DeviceManager.GetG1000PFD().IsConnected()) { DeviceManager.GetG1000PFD().setEnabled((bool)this.FindControl<ToggleSwitch>("chkG1000Enabled").IsChecked); }
            if (DeviceManager.GetG1000MFD().IsConnected()) { DeviceManager.GetG1000MFD().setEnabled((bool)this.FindControl<ToggleSwitch>("chkG1000Enabled").IsChecked); }
        }
        /// <summary>
        /// The device can be switched on only with a valid licence. With the switch checked and
        /// App.s_validLicense false, setEnabled receives false, and the next tick shows the switch
        /// unchecked.
        /// </summary>
        public void EnableSoloGA1(object sender, RoutedEventArgs e) { SerialManager.GetSoloGA1().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSoloGA1Enabled").IsChecked && App.s_validLicense); }
        public void EnableSwitchoLights(object sender, RoutedEventArgs e) { SerialManager.GetSwitchoLights().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSwitchoLightsEnabled").IsChecked); }
        /// <summary>
        /// Like G1000, each engine unit is updated only if it is connected when the switch changes.
        /// </summary>
        public void EnableSwitchoEngines(object sender, RoutedEventArgs e)
        {
            if (SerialManager.GetSwitchoEnginesElectricalSystem().IsConnected()) { SerialManager.GetSwitchoEnginesElectricalSystem().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSwitchoEnginesEnabled").IsChecked); }
            if (SerialManager.GetSwitchoEnginesIgnitionSystem().IsConnected()) { SerialManager.GetSwitchoEnginesIgnitionSystem().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSwitchoEnginesEnabled").IsChecked); }
        }

        public void EnableTQTrims(object sender, RoutedEventArgs e) { DeviceManager.GetTQTrims().setEnabled((bool)this.FindControl<ToggleSwitch>("chkTQTrimsEnabled").IsChecked); }
        public void EnableSwitchoTrims(object sender, RoutedEventArgs e) { SerialManager.GetSwitchoTrims().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSwitchoTrimsEnabled").IsChecked); }
        public void EnableSwitchoRadios(object sender, RoutedEventArgs e) { SerialManager.GetSwitchoRadios().setEnabled((bool)this.FindControl<ToggleSwitch>("chkSwitchoRadiosEnabled").IsChecked); }



        /// <summary>
        /// Each click creates a fresh settings page object and passes it to MainView.LoadPage, so
        /// no page state is kept between visits.
        /// </summary>
        private void OnYokoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetYoko().IsEnabled() || true) MainView.LoadPage(new YokoCalibrationPage()); }
        private void OnYokoFoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetYokoFo().IsEnabled() || true) MainView.LoadPage(new YokoFoCalibrationPage()); }
        private void OnYokoNeoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetYoko().IsEnabled() || true) MainView.LoadPage(new YokoNeoCalibrationPage()); }
        private void OnYokoNeoFoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetYokoFo().IsEnabled() || true) MainView.LoadPage(new YokoNeoFoCalibrationPage()); }
        private void OnRuddoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetRuddo().IsEnabled() || true) MainView.LoadPage(new RuddoCalibrationPage()); }
        private void OnRuddoFoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetRuddoFo().IsEnabled() || true) MainView.LoadPage(new RuddoFoCalibrationPage()); }
        private void OnTQ3SettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetTQ3().IsEnabled() || true) MainView.LoadPage(new TQ3CalibrationPage()); }
        private void OnTQ6SettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetTQ6().IsEnabled() || true) MainView.LoadPage(new TQ6CalibrationPage()); }
        private void OnTQNeoSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetTQNeo().IsEnabled() || true) MainView.LoadPage(new TQNeoPage()); }
        private void OnVernioSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetVernio().IsEnabled() || true) MainView.LoadPage(new VernioCalibrationPage()); }
        private void OnCompossSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetComposs().IsEnabled() || true) MainView.LoadPage(new CompossPage()); }
        /// <summary>
        /// The G1000 settings page is shared by the audio panel, PFD and MFD, so one page serves
        /// all three units.
        /// </summary>
        private void OnG1000SettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetG1000AudioPanel().IsEnabled() || DeviceManager.GetG1000PFD().IsEnabled() || DeviceManager.GetG1000MFD().IsEnabled() || true) MainView.LoadPage(new G1000Page()); }
        private void OnSoloGA1SettingsClick(object sender, RoutedEventArgs e) { if (SerialManager.GetSoloGA1().IsEnabled() || true) MainView.LoadPage(new SoloGA1()); }
        private void OnSwitchoLightsSettingsClick(object sender, RoutedEventArgs e) { if (SerialManager.GetSwitchoLights().IsEnabled() || true) MainView.LoadPage(new SwitchoLights()); }
        private void OnSwitchoEnginesSettingsClick(object sender, RoutedEventArgs e) { if (SerialManager.GetSwitchoEnginesIgnitionSystem().IsEnabled() || true) MainView.LoadPage(new SwitchoEngines()); }
        private void OnSwitchoTrimsSettingsClick(object sender, RoutedEventArgs e) { if (SerialManager.GetSwitchoTrims().IsEnabled() || true) MainView.LoadPage(new SwitchoTrims()); }

        /// <summary>
        /// Opens the TQTrims page in the same way as the handlers above, with a new instance on
        /// each click.
        /// </summary>
        private void OnTQTrimsSettingsClick(object sender, RoutedEventArgs e) { if (DeviceManager.GetTQTrims().IsEnabled() || true) MainView.LoadPage(new TQTrimsPage()); }
        private void OnSwitchoRadiosSettingsClick(object sender, RoutedEventArgs e) { if (SerialManager.GetSwitchoRadios().IsEnabled() || true) MainView.LoadPage(new SwitchoRadios()); }

    }
}
