/*
 * Drives the yoke calibration pages headless: it clicks their buttons, sets sliders and toggles,
 * calls the private timer callback, and checks the settings written under each device prefix.
 * Range pages are checked for the calibrated flag. The settings pages are checked for saved
 * sliders, the hat switch or pilot/first-officer swap, and navigation through MainView. Every test
 * goes through Restoring, which records the twelve keys these pages write and writes them back
 * afterwards, so the configuration is left as found.
 */
using System;
using System.Linq;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using CylaBex.Config;
using CylaBex.Pages;
using CylaBex.Pages.Models;
using CylaBex.ViewModels;
using CylaBex.VFDevices;
using CylaBex.Views;
using Xunit;

namespace ZalneRix.Tests
{
    public class YokePagesViewTests
    {
        /// <summary>
        /// Raises the Click routed event directly, which runs the page's handlers without pointer
        /// input.
        /// </summary>
        static void Click(Control c) => c.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        /// <summary>
        /// First throws if no button has exactly that text as its content.
        /// </summary>
        static Button ButtonText(Control p, string text) => p.GetLogicalDescendants().OfType<Button>().First(b => b.Content as string == text);

        // Runs body on the UI thread, then puts back the settings under prefix that these pages write.
        static void Restoring(string prefix, Action body)
        {
            var keys = "calibrated topTurnLeftMax topTurnRightMax topPressMax topStretchMax centerAxisX centerAxisY ElevatorCurve centerCorrectionAxisX centerCorrectionAxisY HatswitchDisabled SelectedComboBoxOptionsList"
                .Split(' ').Select(k => prefix + "_" + k).ToArray();
            // Saved before the body so the finally can write every key back whether the body
            // passed or not; restoring also runs on the UI thread.
            var saved = keys.Select(ConfigManager.get).ToArray();
            try { TestApp.Run(body); }
            finally { TestApp.Run(() => { for (int i = 0; i < keys.Length; i++) ConfigManager.set(keys[i], saved[i]); }); }
        }

        // Start, Save and Reset of a range-calibration page flip the calibrated flag under its prefix.
        static void Calibrates(Func<VFGenericPage> make, Func<Yoko> device, string prefix) => Restoring(prefix, () =>
        {
            var p = make();
            // The assignment's value, true, is what setEnabled receives, so the device is marked
            // connected and enabled in one step; the finally undoes both the same way.
            device().setEnabled(device().connected = true);
            try
            {
                Click(p.FindControl<Button>("btnStartCalibration"));
                // Start and then Save, with no movement in between, is enough to set the flag.
                Click(p.FindControl<Button>("btnSaveCalibration"));
                Assert.True(ConfigManager.getBool(prefix + "_calibrated"));
                // After a save, the start button is usable again.
                Assert.True(p.FindControl<Button>("btnStartCalibration").IsEnabled);
                Click(p.FindControl<Button>("btnResetCalibration"));
                Assert.False(ConfigManager.getBool(prefix + "_calibrated"));
                // Reset also clears the shown maximum to "-".
                Assert.Equal("-", p.FindControl<TextBlock>("turnLeftMax").Text);
            }
            finally { device().setEnabled(device().connected = false); p.Dispose(); }
        });

        // A tick saves the curve and centre-correction sliders under the prefix; Reset X puts X back to 0.
        static void SavesSliders(VFGenericPage p, string prefix)
        {
            p.FindControl<Slider>("sliderElevatorCurve").Value = 7;
            p.FindControl<Slider>("sliderCorrectionX").Value = 1000;
            p.FindControl<Slider>("sliderCorrectionY").Value = 1000;
            // Reset X runs before the tick, so X is saved as 0 while Y keeps its slider value.
            Click(p.FindControl<Button>("ButtonResetX"));
            // timer_callback is private, so it is invoked by reflection with a null sender; this
            // one call does all the saving.
            p.GetType().GetMethod("timer_callback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { null, EventArgs.Empty });
            Assert.Equal(7, ConfigManager.getInt(prefix + "_ElevatorCurve"));
            Assert.Equal(0, ConfigManager.getInt(prefix + "_centerCorrectionAxisX"));
            // A Y slider of 1000 is expected to be saved as 250.
            Assert.Equal(250, ConfigManager.getInt(prefix + "_centerCorrectionAxisY"));
        }

        // "Calibrate yoke" opens the range calibration, its Close brings this page back, Back closes it.
        static void Navigates(VFGenericPage p, Type calibration)
        {
            // The window is shown first so MainView has somewhere to load pages.
            var w = new MainWindow { DataContext = new MainWindowViewModel() };
            w.Show();
            MainView.LoadPage(p);
            Click(ButtonText(p, "Calibrate yoke"));
            Assert.IsType(calibration, MainView.currentPage);
            Click(ButtonText(MainView.currentPage, "Close"));
            Assert.IsType(p.GetType(), MainView.currentPage);
            Click(ButtonText(MainView.currentPage, "Back"));
            // Back leaves the page, and the main tab control shows its 3 tabs again.
            Assert.Equal(3, MainView.thisForm.FindControl<TabControl>("TabControl").Items.Count);
            w.Close();
        }

        static void HatSwitchSaved(VFGenericPage p, string prefix)
        {
            // Checked before the Click so the handler sees the on state it is expected to save.
            p.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked = true;
            Click(p.FindControl<ToggleSwitch>("chkHatswitchDisabled"));
            Assert.True(ConfigManager.getBool(prefix + "_HatswitchDisabled"));
        }

        static void PilotFoSwapped(VFGenericPage p)
        {
            // The first call's result is discarded; the second gives the value compared after the
            // swap.
            ConfigManager.IsYokoFOConfigured("a", "b");
            int before = ConfigManager.IsYokoFOConfigured("a", "b");
            Click(ButtonText(p, "Switch pilot / first officer"));
            // The swap maps 1 to 2 and 2 to 1, hence 3 − before.
            Assert.Equal(3 - before, ConfigManager.IsYokoFOConfigured("a", "b"));
        }

        /// <summary>
        /// Each range page is paired with the device getter and the prefix it writes under.
        /// </summary>
        [Fact] public void YokeCalibrationPageCalibrates() => Calibrates(() => new YokeCalibrationPage(), DeviceManager.GetYoko, "Yoko");
        [Fact] public void YokeFoCalibrationPageCalibrates() => Calibrates(() => new YokeFoCalibrationPage(), DeviceManager.GetYokoFo, "YokoFo");
        [Fact] public void YokeNeoCalibrationPageCalibrates() => Calibrates(() => new YokeNeoCalibrationPage(), DeviceManager.GetYokoNeo, "YokoNeo");
        [Fact] public void YokeNeoFoCalibrationPageCalibrates() => Calibrates(() => new YokeNeoFoCalibrationPage(), DeviceManager.GetYokoNeoFo, "YokoNeoFo");

        [Fact] public void YokoCalibrationPageSavesAndNavigates() => Restoring("Yoko", () =>
        {
            var p = new YokoCalibrationPage();
            SavesSliders(p, "Yoko");
            HatSwitchSaved(p, "Yoko");
            Navigates(p, typeof(YokeCalibrationPage));
        });

        [Fact] public void YokoFoCalibrationPageSavesAndNavigates() => Restoring("YokoFo", () =>
        {
            // First-officer pages are checked for the pilot/first-officer switch in place of the
            // hat switch.
            var p = new YokoFoCalibrationPage();
            SavesSliders(p, "YokoFo");
            PilotFoSwapped(p);
            Navigates(p, typeof(YokeFoCalibrationPage));
        });

        [Fact] public void YokoNeoCalibrationPageSavesAndNavigates() => Restoring("YokoNeo", () =>
        {
            var p = new YokoNeoCalibrationPage();
            SavesSliders(p, "YokoNeo");
            HatSwitchSaved(p, "YokoNeo");
            // The Neo page saves its option index as soon as the selection changes, without a
            // tick.
            p.FindControl<ComboBox>("YokoNeoComboBoxOptionsList").SelectedIndex = 3;
            Assert.Equal(3, ConfigManager.getInt("YokoNeo_SelectedComboBoxOptionsList"));
            Navigates(p, typeof(YokeNeoCalibrationPage));
        });

        [Fact] public void YokoNeoFoCalibrationPageSavesAndNavigates() => Restoring("YokoNeoFo", () =>
        {
            var p = new YokoNeoFoCalibrationPage();
            SavesSliders(p, "YokoNeoFo");
            PilotFoSwapped(p);
            Navigates(p, typeof(YokeNeoFoCalibrationPage));
        });
    }
}
