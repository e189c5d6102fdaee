/*
 * Wires the header text to simulator, version and pilot/first-officer events, and swaps device
 * pages in and out of a tab control. Pages arrive through LoadPage, which inserts a hidden tab at
 * index 1 and selects it. The back arrow, the tab taps and device-status changes all remove that
 * tab again once the list holds more than the three fixed tabs. Static fields hold the single view
 * instance, the loaded page and the combo boxes found on it, so LoadPage and OnBackArrowTap work
 * only after a MainView has been constructed. Window dragging runs on Windows only and is blocked
 * while any tracked combo box is open or focused.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using RJCP.IO.Ports;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices;
using Avalonia.Interactivity;
using Avalonia.Threading;
using CylaBex.Pages.Models;
using VFUpdater;
using Button = Avalonia.Controls.Button;
using ComboBox = Avalonia.Controls.ComboBox;
using ListBox = Avalonia.Controls.ListBox;
using Window = Avalonia.Controls.Window;
using Avalonia.Controls.Primitives;
using System.Diagnostics;
using Avalonia.Collections;
using Point = Avalonia.Point;



namespace CylaBex.Views
{
    /// <summary>
    /// Main Interface for ZalneRix
    /// This interface will be responsible for:
    /// - hosting the Dashboard, Store and Settings Tabs and the loaded pages
    /// - showing the connected sim, app version and pilot/fo control on the Header
    /// - dragging the window
    /// </summary>
    public class MainView : UserControl
    {
        //Create a AvaloniaList of Tabs
        private static System.Collections.IList items = new AvaloniaList<object>();
        
        /// <summary>
        /// Wrapper tab created by the latest LoadPage call; its content is the loaded page and its
        /// header is never shown in the tab strip.
        /// </summary>
        private static TabItem tabItem;
        
        //Keeping track of current loaded page
        public static VFGenericPage currentPage;

        /// <summary>
        /// Set by the constructor and used by the static page methods to reach the tab control and
        /// canvas; it stays null until a MainView exists.
        /// </summary>
        public static MainView thisForm;

        //Variables required for dragging
        private bool isPointerPressed = false;
        /// <summary>
        /// Window position in screen pixels, captured on press and advanced after each accepted
        /// move, so every step is measured from where the window now sits.
        /// </summary>
        private PixelPoint startPosition = new PixelPoint(0, 0);
        /// <summary>
        /// Pointer position relative to this control at press time; each move is computed as the
        /// pointer's distance from this point.
        /// </summary>
        private Point mouseOffsetToOrigin = new Point(0, 0);


        //Create a AvaloniaList of combo boxes that will be used to prevent dragging whith there is an open combobox
        private static AvaloniaList<ComboBox> comboBoxList = new AvaloniaList<ComboBox>();

        //this array has ComboBoxes that need to be loaded when a page is being loaded
        private static string[] comboBoxArray =
        {
            //UJET options
            "availablePorts", "switchoEnginesElectricalSystemAvailablePorts",
            "switchoEnginesIgnitionSystemAvailablePorts", "cmbBacklash", "trimsSensitivity", "throttle1FunctionSelector",
            "throttle2FunctionSelector", "propeller1FunctionSelector",
            "propeller2FunctionSelector", "mixture1FunctionSelector", "mixture2FunctionSelector",
            
            //"YPR-836 Yoke"
            "YokoNeoComboBoxOptionsList", "ComboBoxElevTrimVelocity"
        };
        
        //Variables Handling Current Aircraft and selected Interface on the Header
        private Subject<string> currentSimulationGame = new Subject<string>();
        /// <summary>
        /// Each subject feeds one header TextBlock through a binding, and a plain Subject replays
        /// nothing, so only values pushed after the binding reach the screen.
        /// </summary>
        private Subject<string> currentVersion = new Subject<string>();
        private Subject<string> currentPilotFoControl = new Subject<string>();
        private Subject<bool> currentSimulationGameStatus = new Subject<bool>();

        public MainView()
        {
            // The XAML must load first because every FindControl call depends on it; the header
            // bindings are made before the version text is pushed so that value is seen, and the
            // event handlers are attached before the version check starts.
            InitializeComponent();
            // Static page methods reach the UI through this reference, so a newer MainView
            // replaces an older one as their target.
            thisForm = this;
      
            
        }

        /// <summary>
        /// Initialize All Components and define father class and properties
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            var txtSimulationGame = this.FindControl<TextBlock>("txtCurrentGame");
            txtSimulationGame.Bind(TextBlock.TextProperty, currentSimulationGame);
            
            //subject to handle if game is detected or not
            txtSimulationGame.Bind(Visual.IsVisibleProperty,currentSimulationGameStatus);
            var txtCurrentVersion = this.FindControl<TextBlock>("txtCurrentVersion");
            txtCurrentVersion.Bind(TextBlock.TextProperty, currentVersion);
            
            var txtCurrentPilotControl = this.FindControl<TextBlock>("txtCurrentPilotFoControl");
            txtCurrentPilotControl.Bind(TextBlock.TextProperty, currentPilotFoControl);
            
      
            //setup search comboboxes
            FindComboBox();
     
            //Set app version
            currentVersion.OnNext("v "+App.currentVersion);
            
            //Subscribe to events
            VFConnect.Models.GameStatus.OnGameStatusChanged += UpdateCurrentGame;
            UpdateManager.OnNewVersionAvailable += ShowNewVersion;
            UpdateManager.checkNewVersion(App.currentVersion);
            VFDevices.DeviceManager.OnDevicesStatusChanged += ReturnToDashboard;
            VFDevices.DeviceManager.OnPilotControlChanged += UpdatePilotFoControl;
            UpdatePilotFoControl();

       

        }

        /// <summary>
        /// Update Current Pilot/Fo Control
        /// Triggered by OnPilotControlChanged.
        /// </summary>
        private void UpdatePilotFoControl()
        {
            // Any status other than pilotControl is shown as First Officer.
            if(VFDevices.DeviceManager.getCurrentPilotFo()==DeviceManager.PilotFoStatus.pilotControl) currentPilotFoControl.OnNext("Current control: Pilot");
            else currentPilotFoControl.OnNext("Current control: First Officer");
        }
        
        /// <summary>
        /// Returns to dashboard and close current page;
        /// Triggered by OnDevicesStatusChanged
        /// </summary>
        private void ReturnToDashboard()
        {
            
            // Tab and canvas changes have to run on the UI thread, so the back-arrow logic is
            // marshalled through the dispatcher; Wait holds the caller until it has run.
            Dispatcher.UIThread.InvokeAsync(() => { OnBackArrowTap(); }, DispatcherPriority.Normal).Wait();
        }
        
        /// <summary>
        /// Load a TabItem with the AvaloniaObject provided
        /// </summary>
        /// <param name="page"></param>
        public static void LoadPage(VFGenericPage page)
        {
            // The previous page is disposed before currentPage is overwritten, because afterwards
            // no reference to it is kept here.
            if(currentPage!=null)currentPage.Dispose(); //dispose before loading new
            TabControl TabControl = thisForm.FindControl<TabControl>("TabControl");
            // Items is used as a list so Insert and RemoveAt can be used; the static items
            // field is refreshed to this list on every call.
            items = TabControl.Items;
            if (items.Count > 3) items.RemoveAt(1); // a page opened from a page replaces it, not stacks on it
            tabItem = new TabItem()
            {
                Header = " ",
                IsVisible = false,
                Content = page
            };
            // Index 1 places the page just after the Dashboard tab, pushing Store and Settings to
            // indexes 2 and 3; with the three fixed tabs the count becomes four, which the Count >
            // 3 checks look for.
            items.Insert(1, tabItem);
            TabControl.SelectedIndex = 1;
            currentPage = page;
            
            //clear and reload combobox list
            comboBoxList.Clear();
            // The combo box list is rebuilt from the new page only, so drag blocking follows the
            // page now shown.
            FindComboBox();
        }

        
        /// <summary>
        /// This method is responsible for handling back arrow on Header, bringing the tab to main load page
        /// </summary>
        public static void OnBackArrowTap()
        { 
            //Load first tab from controller
            TabControl TabControl = thisForm.FindControl<TabControl>("TabControl");
            items = TabControl.Items;
            // Dashboard stays at index 0 whether or not a page tab is present, so it can be
            // selected before the removal.
            TabControl.SelectedIndex = 0;
            //set visibility to false to allow user to drag windown
            thisForm.FindControl<Canvas>("canvas").IsVisible = false;
            // More than three items means a page tab sits at index 1; with no page loaded, nothing
            // is disposed or removed.
            if (items.Count > 3)
            {
                if(currentPage!=null)currentPage.Dispose(); //dispose needs to be here, if loaded from outside it happens too early, re-enabling the page
                // Removing index 1 drops the page tab and moves Store and Settings back to indexes
                // 1 and 2.
                items.RemoveAt(1);
            }
            
        }

        /// <summary>
        /// This method is responsible for handling Dashboard tab tap, bringing the user to specific page
        /// </summary>
        private void OnDashboardTabTap(object sender, RoutedEventArgs e)
        {
            //Load first tab from controller
            TabControl TabControl = this.FindControl<TabControl>("TabControl");
            // Same steps as OnBackArrowTap, but run on this instance rather than through the
            // static thisForm.
            items = TabControl.Items;
            
            TabControl.SelectedIndex = 0;
            //set visibility to false to allow user to drag windown
            this.FindControl<Canvas>("canvas").IsVisible = false;
            if (items.Count > 3)
            {
                if(currentPage!=null)currentPage.Dispose(); //dispose needs to be here, if loaded from outside it happens too early, re-enabling the page
                items.RemoveAt(1);
            }
        }
        
        
       
        
        
        /// <summary>
        /// This method is responsible for handling Store tab tap, bringing the user to specific page
        /// </summary>
        private void OnStoreTabTap(object sender, RoutedEventArgs e)
        {
            //Load first tab from controller
            TabControl TabControl = this.FindControl<TabControl>("TabControl");
            items = TabControl.Items;
            
            //dispose first to avoid problems
            if (items.Count > 3)
            {
                if(currentPage!=null)currentPage.Dispose(); //dispose needs to be here, if loaded from outside it happens too early, re-enabling the page
                items.RemoveAt(1);
            }
            // Removal happens first so that index 1 is the Store tab again; selecting 1 while a
            // page was present would reselect the page tab.
            TabControl.SelectedIndex = 1;
            //set visibility to true to allow buttons on canvas
            this.FindControl<Canvas>("canvas").IsVisible = true;
        }
        
        /// <summary>
        /// This method is responsible for handling Settings tab tap, bringing the user to specific page
        /// </summary>
        private void OnSettingsTabTap(object sender, RoutedEventArgs e)
        {
            //Load first tab from controller
            TabControl TabControl = this.FindControl<TabControl>("TabControl");
            items = TabControl.Items;
            
            TabControl.SelectedIndex = 2;
            //set visibility to false to allow user to drag windown
            this.FindControl<Canvas>("canvas").IsVisible = false;
            //dispose first to avoid problems
            if (items.Count > 3)
            {
                if(currentPage!=null)currentPage.Dispose(); //dispose needs to be here, if loaded from outside it happens too early, re-enabling the page
                items.RemoveAt(1);
            }
            // After removal Settings is back at index 2, so it is selected again; before removal,
            // index 2 held the Store tab whenever a page was loaded.
            TabControl.SelectedIndex = 2;
        }

        /// <summary>
        /// Begins handling dragging stop starts
        /// </summary>
        private void BeginListenForDrag(object sender, PointerPressedEventArgs e)
        {
            // A drag is armed only on Windows and only when no tracked combo box is open or
            // focused, so a press inside an open drop-down does not move the window.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && !IsComboBoxInUse())
            {
                startPosition = ((Window)VisualRoot).Position;
                mouseOffsetToOrigin = e.GetPosition(this);
                isPointerPressed = true;
            }
        }

        /// <summary>
        /// Handles dragging start
        /// </summary>
        private void HandleDragStart(object sender, PointerEventArgs e)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && !IsComboBoxInUse())
            {
                if (isPointerPressed)
                {
                    // Example: window at (100,100), pressed at (20,10) in the control, pointer now
                    // at (35,18) gives (100+35-20, 100+18-10) = (115,108), so the window moves 15
                    // right and 8 down.
                    Point tempDif = e.GetPosition(this);
                    //Avoid drag overflow
                    int newWindowPositionX = (int)(startPosition.X + tempDif.X - mouseOffsetToOrigin.X);
                    int newWindowPositionY = (int)(startPosition.Y + tempDif.Y - mouseOffsetToOrigin.Y);

                    // A step of 700 pixels or more on either axis is dropped and startPosition is
                    // left unchanged, so one event can move the window at most 699 pixels per
                    // axis.
                    if (Math.Abs(newWindowPositionX - startPosition.X) < 700 &&
                        Math.Abs(newWindowPositionY - startPosition.Y) < 700)

                    {
                        //Move Window
                        startPosition = new PixelPoint(newWindowPositionX, newWindowPositionY);
                        ((Window)VisualRoot).Position = startPosition;
                    }
                }
            }
            
        }

        /// <summary>
        /// Handles dragging stop
        /// </summary>
        private void HandleDragStop(object Sender, PointerReleasedEventArgs e)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && !IsComboBoxInUse())
            {
                if (isPointerPressed)
                {
                    // The release applies one last move with the same rule as HandleDragStart
                    // before ending the drag.
                    Point tempDif = e.GetPosition((this));
                    //Avoid drag overflow
                    int newWindowPositionX = (int)(startPosition.X + tempDif.X - mouseOffsetToOrigin.X);
                    int newWindowPositionY = (int)(startPosition.Y + tempDif.Y - mouseOffsetToOrigin.Y);

                    if (Math.Abs(newWindowPositionX - startPosition.X) < 700 &&
                        Math.Abs(newWindowPositionY - startPosition.Y) < 700)

                    {
                        //Move Window
                        startPosition = new PixelPoint(newWindowPositionX, newWindowPositionY);
                        ((Window)VisualRoot).Position = startPosition;
                    }

                    // Ends the drag; further pointer moves do nothing until the next press arms it
                    // again.
                    isPointerPressed = false;
                }
            }
            
        }
        
        /// <summary>
        /// this method is responsible for loading comboBox controls
        /// </summary>
        private static void FindComboBox()
        {
            // With no page loaded nothing is added, and names the page does not contain are
            // skipped, so a page without any of these boxes leaves the list empty.
            if (currentPage != null)
            {
                foreach (string t in comboBoxArray)
                    if (currentPage.FindControl<ComboBox>(t) != null)
                        comboBoxList.Add(currentPage.FindControl<ComboBox>(t));
            }
            
        }
        
        /// <summary>
        /// this method is responsible for screening search comboboxes from the list of comboboxes of the system
        /// </summary>
        private static bool IsComboBoxInUse()
        {
           
            // An empty list returns false, which leaves dragging allowed.
            foreach (ComboBox cm in comboBoxList)
            {
                if (cm.IsDropDownOpen || cm.IsFocused)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Updates interface currently connected sim
        /// Trigged by OnGameStatusChanged()
        /// </summary>
        private void UpdateCurrentGame()
        {
            // Only the three known simulators show a name; any other value sets the text to "--"
            // and hides it.
            switch (GameStatus.currentGameDetected)
            {
                case GameStatus.games.fs2020:
                    currentSimulationGame.OnNext("Connected to: MSFS");
                    currentSimulationGameStatus.OnNext(true);
                    break;
                case GameStatus.games.xplane:
                    currentSimulationGame.OnNext("Connected to: X-Plane");
                    currentSimulationGameStatus.OnNext(true);
                    break;
                case GameStatus.games.prepar3d:
                    currentSimulationGame.OnNext("Connected to: Prepar3D");
                    currentSimulationGameStatus.OnNext(true);
                    break;
                default:
                    currentSimulationGame.OnNext("--");
                    currentSimulationGameStatus.OnNext(false);
                    break;
            }
        }

        /// <summary>
        /// Show a new version available text and button
        /// </summary>
        private void ShowNewVersion()
        {
            // Raised through OnNewVersionAvailable; the text stays visible afterwards, while the
            // button is hidden again by OnClickInstall.
            var newVersion = this.FindControl<TextBlock>("newVersion");
            newVersion.IsVisible = true;
            var newVersionButton = this.FindControl<Button>("newVersionButton");
            newVersionButton.IsVisible = true;
        }

        /// <summary>
        /// On Button Click, display downloading text and proceed with download and prepare installation
        /// </summary>
        private  void OnClickInstall(object sender, RoutedEventArgs e)
        {
            var newVersionButton = this.FindControl<Button>("newVersionButton");
            // Hiding the button first stops a second click from starting another download.
            newVersionButton.IsVisible = false;

            var txtDownloading = this.FindControl<TextBlock>("txtDownloading");
            txtDownloading.IsVisible = true;


            // Download and install preparation run on a thread-pool thread so the UI keeps
            // responding; PrepareInstallUpdate starts only after downloadNewVersion returns.
            Task.Run(() =>
            {
                try
                {
                    UpdateManager.downloadNewVersion();
                    UpdateManager.PrepareInstallUpdate();
                }
                catch (Exception)
                {
                    Dispatcher.UIThread.Post(() =>
                    {
                        txtDownloading.IsVisible = false;
                        newVersionButton.IsVisible = true;
                    });
                }
            });


        }
        
        /// <summary>
        /// Opens the manual's address with the system's default handler; UseShellExecute must be
        /// true because Process.Start on .NET Core does not open addresses otherwise.
        /// </summary>
        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            var url = "https://downloads.vendor.example/docs/hub/latest/users_manual.pdf";
            var process = new ProcessStartInfo{FileName= url, UseShellExecute = true};
            OpenUsersManual(process);
        }

        /// <summary>
        /// Starts a manual's address. Under Mono on Linux shell execution throws even where
        /// xdg-open is installed, so there the address is handed to xdg-open itself.
        /// </summary>
        public static void OpenUsersManual(ProcessStartInfo startInfo)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                startInfo = new ProcessStartInfo("xdg-open", "\"" + startInfo.FileName + "\"") { UseShellExecute = false };
            Process.Start(startInfo);
        }
        
        
    }
}
