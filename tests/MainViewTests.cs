using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using CylaBex.Config;
using CylaBex.Pages;
using CylaBex.Pages.Models;
using CylaBex.ViewModels;
using CylaBex.Views;
using Splat;
using Xunit;

namespace ZalneRix.Tests
{
    public class MainViewTests
    {
        static MainWindow window;

        // The program's AppBuilder calls UseReactiveUI, the headless TestApp does not.
        static MainViewTests() => Locator.CurrentMutable.RegisterConstant(new AvaloniaActivationForViewFetcher(), typeof(ReactiveUI.IActivationForViewFetcher));

        // The main window as the program opens it (once per run); returns the MainView it hosts.
        static MainView View()
        {
            if (window == null)
            {
                window = new MainWindow { DataContext = new MainWindowViewModel() };
                window.Show();
            }
            return MainView.thisForm = (MainView)((Panel)window.Content).Children[0];
        }

        static void Click(Control c) => c.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

        [Fact]
        public void DashboardShowsEveryDeviceNotConnectedAndOpensItsPage()
        {
            TestApp.Run(() =>
            {
                var tabs = View().FindControl<TabControl>("TabControl");
                var page = (DashboardPage)((TabItem)tabs.Items[0]).Content;
                foreach (var k in "Yoko YokoFo YokoNeo YokoNeoFo Ruddo RuddoFo TQ3 TQ6 TQNeo Vernio Composs G1000 SoloGA1 TQTrims SwitchoLights SwitchoEngines SwitchoTrims SwitchoRadios".Split(' '))
                {
                    Assert.Equal("Not connected", page.FindControl<TextBlock>("txt" + k + "Status").Text);
                    Assert.Equal(0.3, page.FindControl<Border>("card" + k).Opacity);
                    Assert.False(page.FindControl<ToggleSwitch>("chk" + k + "Enabled").IsEnabled);
                }
                Click(page.FindControl<Border>("cardSwitchoLights").GetLogicalDescendants().OfType<Button>().Last()); // its Settings button
                Assert.IsType<SwitchoLights>(tabs.SelectedContent);
                Click(MainView.currentPage.GetLogicalDescendants().OfType<Button>().First()); // the page's back arrow
                Assert.Same(page, tabs.SelectedContent);
                Assert.Equal(3, tabs.Items.Count);
            });
        }

        [Fact]
        public void SettingsStartMinimisedIsSavedAndTakesEffect()
        {
            TestApp.Run(() =>
            {
                var chk = new SettingsPage().FindControl<ToggleSwitch>("chkStartMinimized");
                chk.IsChecked = true;
                Click(chk);
                Assert.Equal(1f, ConfigManager.ReadXML().configList.Single(x => x.key == "General_StartMinimized").value);
                Assert.True(new SettingsPage().FindControl<ToggleSwitch>("chkStartMinimized").IsChecked);
                Assert.Equal(WindowState.Minimized, new MainWindow { DataContext = new MainWindowViewModel() }.WindowState);
                chk.IsChecked = false;
                Click(chk);
            });
        }

        [Fact]
        public void FunctionDialogOkSavesTheChosenFunctionUnderItsKey()
        {
            TestApp.Run(() =>
            {
                View();
                window.ViewModel.SwitchoLightsChangeBeaconLightsFunctionCommand.Execute(null);
                Dispatcher.UIThread.RunJobs();
                var dialog = window.OwnedWindows.OfType<SwitchoFunctionsWindow>().Single();
                dialog.Find<ComboBox>("switchoFunctionSelector").SelectedIndex = 2;
                Click(dialog.GetLogicalDescendants().OfType<Button>().Single());
                Assert.Equal(2, ConfigManager.getInt("SwitchoLights_beaconLightsFunction"));
                Assert.Empty(window.OwnedWindows);
            });
        }

        [Fact]
        public void SettingsTabTapClosesTheLoadedPage()
        {
            TestApp.Run(() =>
            {
                var tabs = View().FindControl<TabControl>("TabControl");
                Assert.Equal(new[] { "Dashboard", "Store", "Settings" }, tabs.Items.OfType<TabItem>().Select(t => (string)t.Header));
                // A tap on the Settings tab header (a page loaded) removes the page and shows Settings.
                MainView.LoadPage(new VFGenericPage());
                var settings = (TabItem)tabs.Items[3];
                var p = settings.TranslatePoint(new Point(10, 10), window).Value;
                window.MouseDown(p, MouseButton.Left);
                window.MouseUp(p, MouseButton.Left);
                Assert.Equal(3, tabs.Items.Count);
                Assert.IsType<SettingsPage>(tabs.SelectedContent);
            });
        }
    }
}
