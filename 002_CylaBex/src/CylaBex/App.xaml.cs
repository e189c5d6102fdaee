/*
 * Starts the application: it loads XAML, checks the licence, initialises the config, device,
 * serial, simulator-connection and updater managers in a fixed order, and installs the simulator
 * add-on module if it is incomplete. After framework initialisation it builds the main window or
 * view. Licence results live in static fields.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Themes.Fluent;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading.Tasks;
using VFConnect;
using CylaBex.VFDevices;
using CylaBex.ViewModels;
using CylaBex.Views;
using CylaBex.Workers;

namespace CylaBex
{
    public class App : Application
    {
        public static string currentVersion = "1.1.11";
        /// <summary>
        /// When no licence is installed, s_validLicense can change after Initialize returns,
        /// because the online check then runs on a background task.
        /// </summary>
        public static bool s_validLicense = false;
        public static bool s_licensePermanent = false;
        public static DateTime s_licenseExpiryDate = new DateTime();

        public override void Initialize()
        {
            // The SimConnect forms would otherwise put a WinForms context, whose loop never runs
            // here, on the UI thread, and every await in a UI handler would never resume.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            AvaloniaXamlLoader.Load(this);

            // Any licence error is swallowed, which leaves the defaults: not valid, not permanent,
            // and a default expiry date.
            try
            {
                VFLicense.Manager.SetHardwareLicenseStrategy(VFLicense.Manager.HardwareLicenseStrategy.CPU_MB_RAM);

                s_validLicense = VFLicense.Manager.CheckValidLicenseInstalled("ZalneRix");
                if (!s_validLicense)
                {
                    // The online check runs on the thread pool so start-up is not blocked; its
                    // result is assigned whenever it completes.
                    Task.Run(() =>
                    {
                        s_validLicense = VFLicense.Manager.CheckUpdatedLicense(false).Result;
                    });
                }
                else
                {
                    // With an installed licence, .Result blocks start-up until the online check
                    // finishes, and justRevoked then forces the licence invalid.
                    s_validLicense = VFLicense.Manager.CheckUpdatedLicense(true).Result;

                    if (VFLicense.Manager.justRevoked)
                    {
                        s_validLicense = false;
                    }
                }

                // These values are copied right after the checks; on the background path they can
                // be read before that task completes.
                s_licensePermanent = VFLicense.Manager.s_currentLicenseIsPermanent;
                s_licenseExpiryDate = VFLicense.Manager.s_expiryDate;
            }
            catch (Exception ex)
            {
            }



            // This runs whatever the licence outcome; config is initialised before the device,
            // serial and connection managers and the updater.
            Config.ConfigManager.Initialize();

            DeviceManager.init();

            VFDevices.SerialManager.init();

            VFConnectManager.init();

            DeviceUpdater.init();

            CheckMSFSModuleInstallation();
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // The desktop lifetime gets a MainWindow and the single-view lifetime gets a MainView,
            // each with a new MainWindowViewModel.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = new MainWindow
                {
                    DataContext = new MainWindowViewModel(),
                };
            }
            else if (ApplicationLifetime is ISingleViewApplicationLifetime singleViewPlatform)
            {
                singleViewPlatform.MainView = new MainView
                {
                    DataContext = new MainWindowViewModel()
                };
            }



            //FIX PARA ERROR EN LOS BOTONES DE LAS SUBVENTANAS
            var fluentTheme = new FluentTheme();
            object x;
            fluentTheme.TryGetResource("Button", null, out x);



            base.OnFrameworkInitializationCompleted();
        }

        /// <summary>
        /// Both the package-install and the Steam config locations are checked, so when both exist
        /// each gets its own module check in one run.
        /// </summary>
        private void CheckMSFSModuleInstallation()
        {
            try
            {
                // Primero comprobamos la ubicación de los paquetes instalados
                string pathFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                    "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\UserCfg.opt";
                if (File.Exists(pathFile))
                {
                    //Comprobar si no existe el modulo lo copiamos
                    string installedPackagesPath = GetInstalledPackagesPath(pathFile);
                    // An empty string is what GetInstalledPackagesPath returns for "not found" or
                    // a read error.
                    if (installedPackagesPath != "")
                    {
                        ManageMSFSModuleInstallation(installedPackagesPath);
                    }
                }
                // Ahora comprobamos si hay alguna instalación de Steam
                pathFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                    "\\Microsoft Flight Simulator\\UserCfg.opt";
                if (File.Exists(pathFile))
                {
                    //Comprobar si no existe el modulo lo copiamos
                    string installedPackagesPath = GetInstalledPackagesPath(pathFile);
                    if (installedPackagesPath != "")
                    {
                        ManageMSFSModuleInstallation(installedPackagesPath);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the quoted value from the last line that contains InstalledPackagesPath; for
        /// example, InstalledPackagesPath "D:\MSFS" yields D:\MSFS.
        /// </summary>
        private string GetInstalledPackagesPath(string pathFile)
        {
            try
            {
                string line;
                string installedPackagesPath = "";

                // Read the file and display it line by line.  
                StreamReader file = new StreamReader(pathFile);
                while ((line = file.ReadLine()) != null)
                {
                    if (line.IndexOf("InstalledPackagesPath") != -1)
                    {
                        // This takes the text between the first and last double quote; a line
                        // without quotes gives a length of -1, which throws, and the catch returns
                        // "".
                        installedPackagesPath = line.Substring(line.IndexOf('\"') + 1, line.LastIndexOf('\"') - line.IndexOf('\"') - 1);
                    }
                }
                file.Close();

                return installedPackagesPath;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        private void ManageMSFSModuleInstallation(string installedPackagesPath)
        {
            try
            {
                //Comprobar si no existe el modulo lo copiamos
                if (!File.Exists(installedPackagesPath + "\\Community\\vellafen-link\\layout.json") ||
                   !File.Exists(installedPackagesPath + "\\Community\\vellafen-link\\manifest.json") ||
                   !File.Exists(installedPackagesPath + "\\Community\\vellafen-link\\modules\\VF_Link.wasm"))
                {
                    // When the key or value is absent, GetValue returns null and ToString throws;
                    // the catch absorbs this, so nothing is copied.
                    string installFolder = Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Vellafen\\ZalneRix", "InstallFolder", null).ToString();

                    if (installFolder != null)
                    {
                        DirectoryInfo source = new DirectoryInfo(installFolder + "\\vellafen-link");
                        DirectoryInfo target = new DirectoryInfo(installedPackagesPath + "\\Community\\vellafen-link");
                        CopyMSFSModule(source, target);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies a directory tree recursively. It creates the target, copies the files with
        /// overwrite, then recurses into each subdirectory. A failure at one level stops that
        /// level's remaining work, while earlier copies stay and the parent level continues.
        /// </summary>
        private void CopyMSFSModule(DirectoryInfo source, DirectoryInfo target)
        {
            try
            {
                if (!target.Exists)
                {
                    Directory.CreateDirectory(target.FullName);
                }

                // Copy each file into the new directory.
                foreach (FileInfo fi in source.GetFiles())
                {
                    fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                }
                // Copy each subdirectory using recursion.
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    // CreateSubdirectory succeeds even if the subdirectory already exists.
                    DirectoryInfo nextTargetSubDir =
                        target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyMSFSModule(diSourceSubDir, nextTargetSubDir);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
