/*
 * Shows the connection state of the PFD, PFD2, MFD and audio panel devices, and lets the user pick
 * a backlight mode and intensity, switch direct mode, test the panel lights and open the manual.
 * Status text and card opacity reach the view through Subject fields bound in the constructor;
 * DeviceManager's status event then pushes fresh values. Backlight choices are written to
 * ConfigManager as they change and read back when the page is built. timer_callback polls the
 * intensity slider and acts only when its integer value has moved since the last tick.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.ReactiveUI;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Avalonia;
using System;
using CylaBex.Pages.Models;
using ReactiveUI;
using CylaBex.VFDevices;
using CylaBex.Config;
using System.Diagnostics;
using System.Reactive.Subjects;

namespace CylaBex.Pages
{
    public class G1000Page : VFGenericPage
    {
        /// <summary>
        /// sliderBacklight is this tick's slider value and sliderBacklightAnt is the last value
        /// acted on; both start at 0, so if the saved intensity is 60 the first tick sees 60 != 0
        /// and stores and reapplies the current mode once.
        /// </summary>
        private int sliderBacklight = 0, sliderBacklightAnt = 0;
        /// <summary>
        /// A Subject does not replay past values, so anything pushed before the matching Bind call
        /// would be lost; the constructor therefore binds before its first push.
        /// </summary>
        private Subject<string> txtPFDStatusValue = new Subject<string>();
        private Subject<string> txtPFD2StatusValue = new Subject<string>();
        private Subject<string> txtMFDStatusValue = new Subject<string>();
        private Subject<string> txtAudioPanelStatusValue = new Subject<string>();
        private Subject<double> cardPFDOpacity = new Subject<double>();
        private Subject<double> cardPFD2Opacity = new Subject<double>();
        private Subject<double> cardMFDOpacity = new Subject<double>();
        private Subject<double> cardAudioPanelOpacity = new Subject<double>();

        /// <summary>
        /// These are properties, so FindControl runs again on every access; they resolve only after
        /// InitializeComponent has loaded the markup.
        /// </summary>
        private CheckBox chkBacklight => this.FindControl<CheckBox>("chkBacklight");
        private RadioButton radioBacklightOff => this.FindControl<RadioButton>("radioBacklightOff");
        private RadioButton radioBacklightOn => this.FindControl<RadioButton>("radioBacklightOn");
        private RadioButton radioBacklightAutomatic => this.FindControl<RadioButton>("radioBacklightAutomatic");
        private Slider sliderBackLightIntensity => this.FindControl<Slider>("sliderBackLightIntensity");

        public G1000Page()
        {
            InitializeComponent();
            this.FindControl<TextBlock>("txtPFDStatus").Bind(TextBlock.TextProperty, txtPFDStatusValue);
            this.FindControl<TextBlock>("txtPFD2Status").Bind(TextBlock.TextProperty, txtPFD2StatusValue);
            this.FindControl<TextBlock>("txtMFDStatus").Bind(TextBlock.TextProperty, txtMFDStatusValue);
            this.FindControl<TextBlock>("txtAudioPanelStatus").Bind(TextBlock.TextProperty, txtAudioPanelStatusValue);

            this.FindControl<Border>("cardPFD").Bind(Border.OpacityProperty, cardPFDOpacity);
            this.FindControl<Border>("cardPFD2").Bind(Border.OpacityProperty, cardPFD2Opacity);
            this.FindControl<Border>("cardMFD").Bind(Border.OpacityProperty, cardMFDOpacity);
            this.FindControl<Border>("cardAudioPanel").Bind(Border.OpacityProperty, cardAudioPanelOpacity);

            // Called after the bindings so the first push reaches the controls; the static event
            // then keeps the labels current whenever a device connects or disconnects.
            UpdateConnectedDevicesLabels();
            DeviceManager.OnDevicesStatusChanged += UpdateConnectedDevicesLabels;

            // A checked box means backlight management is disabled; the handlers below write this
            // key as 1 or 0, and it is read back here as a bool.
            chkBacklight.IsChecked = ConfigManager.getBool("G1000BacklightManagement_disabled");

            radioBacklightOn.IsChecked = ConfigManager.getBool("G1000Backlight_on");
            radioBacklightOff.IsChecked = ConfigManager.getBool("G1000Backlight_off");
            radioBacklightAutomatic.IsChecked = ConfigManager.getBool("G1000Backlight_automatic");
            // Intensity is stored as an int, so a fractional slider position is lost across
            // reloads.
            sliderBackLightIntensity.Value = (double)ConfigManager.getInt("G1000Backlight_intensity");
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void Dispose()
        {
            DeviceManager.OnDevicesStatusChanged -= UpdateConnectedDevicesLabels;
            base.Dispose();
        }

        protected override void timer_callback(object sender, EventArgs e)
        {
            // The cast truncates, so 42.7 becomes 42; moves within one integer step never count as
            // a change.
            sliderBacklight = (int)sliderBackLightIntensity.Value;

            // In Off mode a new intensity is only persisted; no device is called.
            if (((bool)radioBacklightOff.IsChecked) && (sliderBacklight != sliderBacklightAnt))
            {
                ConfigManager.set("G1000Backlight_intensity", sliderBacklight);
                sliderBacklightAnt = sliderBacklight;
            }

            // In On mode a changed intensity is saved and SetBacklightOn is sent again to all four
            // devices. The intensity is not passed as an argument.
            if (((bool)radioBacklightOn.IsChecked) && (sliderBacklight != sliderBacklightAnt))
            {
                ConfigManager.set("G1000Backlight_intensity", sliderBacklight);
                DeviceManager.GetG1000PFD().SetBacklightOn();
                DeviceManager.GetG1000PFD2().SetBacklightOn();
                DeviceManager.GetG1000MFD().SetBacklightOn();
                DeviceManager.GetG1000AudioPanel().SetBacklightOn();
                sliderBacklightAnt = sliderBacklight;
            }

            // Automatic mode follows the same pattern with SetBacklightAuto.
            if (((bool)radioBacklightAutomatic.IsChecked) && (sliderBacklight != sliderBacklightAnt))
            {
                ConfigManager.set("G1000Backlight_intensity", sliderBacklight);
                DeviceManager.GetG1000PFD().SetBacklightAuto();
                DeviceManager.GetG1000PFD2().SetBacklightAuto();
                DeviceManager.GetG1000MFD().SetBacklightAuto();
                DeviceManager.GetG1000AudioPanel().SetBacklightAuto();
                sliderBacklightAnt = sliderBacklight;
            }
        }

        /// <summary>
        /// Each device is queried twice, once for its label text and once for its card opacity; a
        /// disconnected card is drawn at 0.3 opacity.
        /// </summary>
        public void UpdateConnectedDevicesLabels()
        {
            txtPFDStatusValue.OnNext(DeviceManager.GetG1000PFD().IsConnected() ? "Connected" : "Not connected");
            txtPFD2StatusValue.OnNext(DeviceManager.GetG1000PFD2().IsConnected() ? "Connected" : "Not connected");
            txtMFDStatusValue.OnNext(DeviceManager.GetG1000MFD().IsConnected() ? "Connected" : "Not connected");
            txtAudioPanelStatusValue.OnNext(DeviceManager.GetG1000AudioPanel().IsConnected() ? "Connected" : "Not connected");

            cardPFDOpacity.OnNext(DeviceManager.GetG1000PFD().IsConnected() ? 1.0 : 0.3);
            cardPFD2Opacity.OnNext(DeviceManager.GetG1000PFD2().IsConnected() ? 1.0 : 0.3);
            cardMFDOpacity.OnNext(DeviceManager.GetG1000MFD().IsConnected() ? 1.0 : 0.3);
            cardAudioPanelOpacity.OnNext(DeviceManager.GetG1000AudioPanel().IsConnected() ? 1.0 : 0.3);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            Views.MainView.OnBackArrowTap();
        }

        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true on .NET Core for Process.Start to hand a document
            // address to the system's default handler instead of trying to run it as an
            // executable.
            ProcessStartInfo psi = new ProcessStartInfo { FileName = "https://downloads.avionics-docs.example/docs/g1000/latest/g1000_user's_manual.pdf", UseShellExecute = true };
            Views.MainView.OpenUsersManual(psi);
        }

        private void OnTestPanelLightsButtonClick(object sender, RoutedEventArgs e)
        {
            // Only the audio panel is given the light test.
            DeviceManager.GetG1000AudioPanel().TestPanelLights();
        }

        private void OnEnableDirectClick(object sender, RoutedEventArgs e)
        {
            // Direct mode goes to the three displays only; the audio panel is not included.
            DeviceManager.GetG1000PFD().sendEnableDirectMode();
            DeviceManager.GetG1000PFD2().sendEnableDirectMode();
            DeviceManager.GetG1000MFD().sendEnableDirectMode();
        }

        private void OnDisableDirectClick(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetG1000PFD().sendDisableDirectMode();
            DeviceManager.GetG1000PFD2().sendDisableDirectMode();
            DeviceManager.GetG1000MFD().sendDisableDirectMode();
        }

        /// <summary>
        /// Disabling the mode radios and slider stops the user from changing them; the saved mode
        /// flags are left as they are.
        /// </summary>
        private void OnBacklightCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000BacklightManagement_disabled", 1);
            radioBacklightOff.IsEnabled = false;
            radioBacklightOn.IsEnabled = false;
            radioBacklightAutomatic.IsEnabled = false;
            sliderBackLightIntensity.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking writes 0 and re-enables every backlight control.
        /// </summary>
        private void OnBacklightCheckBoxUnChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000BacklightManagement_disabled", 0);
            radioBacklightOff.IsEnabled = true;
            radioBacklightOn.IsEnabled = true;
            radioBacklightAutomatic.IsEnabled = true;
            sliderBackLightIntensity.IsEnabled = true;
        }

        /// <summary>
        /// Each mode has its own config key. Checking a mode writes 1 and sends that mode to all
        /// four devices at once, whatever the slider shows.
        /// </summary>
        private void OnBacklightOffRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_off", 1);
            DeviceManager.GetG1000PFD().SetBacklightOff();
            DeviceManager.GetG1000PFD2().SetBacklightOff();
            DeviceManager.GetG1000MFD().SetBacklightOff();
            DeviceManager.GetG1000AudioPanel().SetBacklightOff();
        }

        /// <summary>
        /// Unchecking clears only this mode's key, so the config keeps one flag per mode, which the
        /// constructor restores into the three radio buttons.
        /// </summary>
        private void OnBacklightOffRadioButtonUnChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_off", 0);
        }

        private void OnBacklightOnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_on", 1);
            DeviceManager.GetG1000PFD().SetBacklightOn();
            DeviceManager.GetG1000PFD2().SetBacklightOn();
            DeviceManager.GetG1000MFD().SetBacklightOn();
            DeviceManager.GetG1000AudioPanel().SetBacklightOn();
        }

        /// <summary>
        /// Clears only the On flag.
        /// </summary>
        private void OnBacklightOnRadioButtonUnChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_on", 0);
        }

        private void OnBacklightAutomaticRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_automatic", 1);
            DeviceManager.GetG1000PFD().SetBacklightAuto();
            DeviceManager.GetG1000PFD2().SetBacklightAuto();
            DeviceManager.GetG1000MFD().SetBacklightAuto();
            DeviceManager.GetG1000AudioPanel().SetBacklightAuto();
        }

        /// <summary>
        /// Clears only the Automatic flag.
        /// </summary>
        private void OnBacklightAutomaticRadioButtonUnChecked(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("G1000Backlight_automatic", 0);
        }
    }
}
