/*
 * Shows and saves the general preferences as toggle switches backed by ConfigManager, and resets
 * every stored calibration.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Config;

namespace CylaBex.Pages
{
    public class SettingsPage : UserControl
    {
        public SettingsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The switches are set from stored values only after the XAML has loaded, because
        /// FindControl needs the loaded controls.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            this.FindControl<ToggleSwitch>("chkStartMinimized").IsChecked = ConfigManager.getBool("General_StartMinimized");
            this.FindControl<ToggleSwitch>("chkDeveloperMode").IsChecked = ConfigManager.getBool("General_DeveloperMode");
        }

        /// <summary>
        /// Resets the whole configuration through ConfigManager, including the calibration values
        /// that the rudder page reads.
        /// </summary>
        private void BtnResetAllCalibrations_Click(object sender, RoutedEventArgs e)
        {
            ConfigManager.resetInitializeConfig();
        }

        /// <summary>
        /// Saves the "StartMinimized" user preference from the toggle switch state.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The args of the event</param>
        private void StartMinimizedSetting_Click(object sender, RoutedEventArgs e)
        {
            // Saves the switch state immediately on each click; there is no separate save step.
            ConfigManager.set("General_StartMinimized", this.FindControl<ToggleSwitch>("chkStartMinimized").IsChecked.Value);
        }

        /// <summary>
        /// Saves the "DeveloperMode" user preference from the toggle switch state.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The args of the event</param>
        private void DeveloperModeSetting_Click(object sender, RoutedEventArgs e)
        {
            ConfigManager.set("General_DeveloperMode", this.FindControl<ToggleSwitch>("chkDeveloperMode").IsChecked.Value);
        }
    }
}
