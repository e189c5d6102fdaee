/*
 * Drives the main window in the headless Avalonia test host. It covers the dashboard's device
 * cards, loading a page and going back, the Settings tab, the start-minimised setting and the
 * switch function dialog. Most tests go through InMainWindow, which shows a MainWindow with a
 * fresh view model, flushes the dispatcher and hands the body the tab control it finds through the
 * static MainView.thisForm. Pages are swapped through the static MainView.LoadPage and
 * MainView.currentPage. The tests expect the tab control to end with its three fixed tabs.
 * Settings are written and read back through ConfigManager.
 */
using System;
using System.Linq;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using CylaBex.Config;
using CylaBex.Pages;
using CylaBex.Pages.Models;
using CylaBex.ViewModels;
using CylaBex.Views;
using Xunit;

namespace ZalneRix.Tests
{
    public class MainViewTests
    {

        // Opens the main window as the program does, runs the body with its tab control, and
        // closes the window again (nothing of it is left to render after the test).
        static void InMainWindow(Action<MainWindow, TabControl> body) => TestApp.Run(() =>
        {
            var window = new MainWindow { DataContext = new MainWindowViewModel() };
            window.Show();
            Dispatcher.UIThread.RunJobs(); // opened: the window registers its dialog handler
            // The tab control is looked up through the static MainView.thisForm, so it is
            // whichever MainView was shown last.
            try { body(window, MainView.thisForm.FindControl<TabControl>("TabControl")); }
            finally { window.Close(); }
        });

        /// <summary>
        /// Raises Click directly as a routed event, so handlers run without any pointer input or
        /// hit testing.
        /// </summary>
        static void Click(Control c) => c.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

        [Fact]
        public void DashboardShowsEveryDeviceNotConnectedAndOpensItsPage()
        {
            InMainWindow((window, tabs) =>
            {
                // The first tab holds the dashboard page itself as its content.
                var page = (DashboardPage)((TabItem)tabs.Items[0]).Content;
                // Each of these 18 keys names three controls on the dashboard: "txt"+key+"Status",
                // "card"+key and "chk"+key+"Enabled". With no hardware attached, every card must
                // show as disconnected.
                foreach (var k in "Yoko YokoFo YokoNeo YokoNeoFo Ruddo RuddoFo TQ3 TQ6 TQNeo Vernio Composs G1000 SoloGA1 TQTrims SwitchoLights SwitchoEngines SwitchoTrims SwitchoRadios".Split(' '))
                {
                    Assert.Equal("Not connected", page.FindControl<TextBlock>("txt" + k + "Status").Text);
                    // A disconnected card is drawn at 0.3 opacity, and its enable switch is greyed
                    // out.
                    Assert.Equal(0.3, page.FindControl<Border>("card" + k).Opacity);
                    Assert.False(page.FindControl<ToggleSwitch>("chk" + k + "Enabled").IsEnabled);
                }
                // This relies on the Settings button being the last Button in the card's logical
                // tree.
                Click(page.FindControl<Border>("cardSwitchoLights").GetLogicalDescendants().OfType<Button>().Last()); // its Settings button
                Assert.IsType<SwitchoLights>(tabs.SelectedContent);
                // The back arrow is taken to be the first Button of the page currently loaded.
                Click(MainView.currentPage.GetLogicalDescendants().OfType<Button>().First()); // the page's back arrow
                Assert.Same(page, tabs.SelectedContent);
                // Going back removes the loaded page's tab, so only the three fixed tabs remain.
                Assert.Equal(3, tabs.Items.Count);
            });
        }

        [Fact]
        public void SettingsStartMinimisedIsSavedAndTakesEffect()
        {
            TestApp.Run(() =>
            {
                // The switch's state is set first and Click is raised after it. The lines below
                // check that this path wrote the value to the config file.
                var chk = new SettingsPage().FindControl<ToggleSwitch>("chkStartMinimized");
                chk.IsChecked = true;
                Click(chk);
                // The setting is stored as the float 1 under General_StartMinimized.
                Assert.Equal(1f, ConfigManager.ReadXML().configList.Single(x => x.key == "General_StartMinimized").value);
                // A new SettingsPage reads the saved value back from the config.
                Assert.True(new SettingsPage().FindControl<ToggleSwitch>("chkStartMinimized").IsChecked);
                var window = new MainWindow { DataContext = new MainWindowViewModel() };
                Assert.Equal(WindowState.Normal, window.WindowState); // a window manager drops it before the window opens
                window.Show();
                // Once shown, the window takes the saved state and is minimised.
                Assert.Equal(WindowState.Minimized, window.WindowState);
                window.Close();
                // The setting is turned off again through the same click path, since every later
                // MainWindow would otherwise start minimised.
                chk.IsChecked = false;
                Click(chk);
            });
        }

        [Fact]
        public void FirstOfficerWarningsTestTheFirstOfficersPedalsAndYoke() => HidDeviceTests.Plugged(() =>
        {
            var dashboard = new DashboardPage();
            // The yoke is marked uncalibrated for this test, and the finally block restores the
            // value to 1.
            ConfigManager.set("Yoko_calibrated", 0);
            try
            {
                // Calls the private timer_callback through reflection, so one status refresh runs
                // at once instead of waiting on the timer.
                typeof(DashboardPage).GetMethod("timer_callback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dashboard, new object[] { null, EventArgs.Empty });
                Assert.True(dashboard.FindControl<TextBlock>("ruddoCalibrationStatus").IsVisible);
                Assert.False(dashboard.FindControl<TextBlock>("ruddoFoCalibrationStatus").IsVisible);
                Assert.True(dashboard.FindControl<TextBlock>("yokoCalibrationStatus").IsVisible);
                Assert.False(dashboard.FindControl<TextBlock>("yokoFoCalibrationStatus").IsVisible);
            }
            finally { ConfigManager.set("Yoko_calibrated", 1); }
        }, ("cpt", "ruddo"), ("yoke", "yoko"));

        [Fact]
        public void FunctionDialogOkSavesTheChosenFunctionUnderItsKey()
        {
            InMainWindow((window, tabs) =>
            {
                // The command opens the dialog, and RunJobs lets it open before the dialog is
                // looked up.
                window.ViewModel.SwitchoLightsChangeBeaconLightsFunctionCommand.Execute(null);
                Dispatcher.UIThread.RunJobs();
                // The dialog is an owned window of the main window, and exactly one must be open.
                var dialog = window.OwnedWindows.OfType<SwitchoFunctionsWindow>().Single();
                dialog.Find<ComboBox>("switchoFunctionSelector").SelectedIndex = 2;
                // The dialog has a single button, which confirms the chosen index.
                Click(dialog.GetLogicalDescendants().OfType<Button>().Single());
                Assert.Equal(2, ConfigManager.getInt("SwitchoLights_beaconLightsFunction"));
                // Confirming closes the dialog, so the main window owns no windows afterwards.
                Assert.Empty(window.OwnedWindows);
            });
        }

        [Fact]
        public void SettingsTabTapClosesTheLoadedPage()
        {
            InMainWindow((window, tabs) =>
            {
                Assert.Equal(new[] { "Dashboard", "Store", "Settings" }, tabs.Items.OfType<TabItem>().Select(t => (string)t.Header));
                // A tap on the Settings tab header (a page loaded) removes the page and shows Settings.
                MainView.LoadPage(new VFGenericPage());
                // With a page loaded there are four tabs, and Settings is at index 3.
                var settings = (TabItem)tabs.Items[3];
                // The tab's point is converted to window coordinates for the headless mouse input.
                // Value is taken because TranslatePoint returns null when there is no common
                // visual root.
                var p = settings.TranslatePoint(new Point(10, 10), window).Value;
                // A tap needs both the press and the release on the same point.
                window.MouseDown(p, MouseButton.Left);
                window.MouseUp(p, MouseButton.Left);
                Assert.Equal(3, tabs.Items.Count);
                Assert.IsType<SettingsPage>(tabs.SelectedContent);
            });
        }
    }
}
