using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using CylaBex;
using CylaBex.Pages;
using CylaBex.VFDevices;
using CylaBex.Views;
using Microsoft.Win32;
using Xunit;

namespace ZalneRix.Tests
{
    public class LicenseAndUpdateTests
    {
        /// <summary>
        /// A loopback HTTP server for one test: answers each path found in files with its text and
        /// refuses (403) everything else; every asked path is recorded. A plain TcpListener that
        /// writes one HTTP/1.0 reply a connection: Mono's HttpListener now and then never answers.
        /// </summary>
        sealed class Server : IDisposable
        {
            readonly TcpListener listener;
            public readonly List<string> Asked = new List<string>();

            public Server(int port, Dictionary<string, string> files = null)
            {
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                Task.Run(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        try { client = listener.AcceptTcpClient(); }
                        catch (Exception) { return; }
                        Task.Run(() => Answer(client, files));
                    }
                });
            }

            void Answer(TcpClient client, Dictionary<string, string> files)
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    string path = Line(stream).Split(' ')[1], header;
                    int length = 0;
                    while ((header = Line(stream)) != "")
                    {
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
                        if (header.IndexOf("100-continue", StringComparison.OrdinalIgnoreCase) >= 0) Send(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    while (length-- > 0 && stream.ReadByte() >= 0) { }
                    lock (Asked) Asked.Add(path);
                    string text = null;
                    files?.TryGetValue(path, out text);
                    string body = text ?? "REFUSED";
                    Send(stream, "HTTP/1.0 " + (text == null ? "403 Forbidden" : "200 OK") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                }
            }

            static string Line(Stream stream)
            {
                var line = new StringBuilder();
                for (int b; (b = stream.ReadByte()) >= 0 && b != '\n';) line.Append((char)b);
                return line.ToString().TrimEnd('\r');
            }

            static void Send(Stream stream, string text)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }

            public int Count { get { lock (Asked) return Asked.Count; } }

            public void Dispose() => listener.Stop();
        }

        static void WithEnvironment(string name, string value, Action body)
        {
            string old = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            try { body(); }
            finally { Environment.SetEnvironmentVariable(name, old); }
        }

        static void Click(Control c) => c.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

        [Fact]
        public void RefusedLicenceKeepsSoloGA1Off()
        {
            using (var server = new Server(47311))
                WithEnvironment("VFLICENSE_SERVER", "http://127.0.0.1:47311/", () =>
                {
                    TestApp.Run(() =>
                    {
                        // The headless dispatcher runs no timers: the page's 250 ms tick is called here.
                        var dashboard = new DashboardPage();
                        var toggle = dashboard.FindControl<ToggleSwitch>("chkSoloGA1Enabled");
                        Action tick = () => typeof(DashboardPage).GetMethod("timer_callback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dashboard, new object[] { null, EventArgs.Empty });
                        tick();
                        Assert.True(dashboard.FindControl<TextBlock>("SoloGA1LicenseStatus").IsVisible);
                        toggle.IsChecked = true;
                        dashboard.EnableSoloGA1(null, null);
                        Assert.False(SerialManager.GetSoloGA1().IsEnabled());
                        tick();
                        Assert.False(toggle.IsChecked);
                    });

                    CylaBex.Pages.SoloGA1 page = null;
                    TestApp.Run(() => page = new CylaBex.Pages.SoloGA1());
                    TestApp.Run(() =>
                    {
                        page.FindControl<TextBox>("regKey").Text = "ABCD-1234-EFGH";
                        Click(page.FindControl<Button>("btnRegister"));
                    });
                    Wait.Until(() => Wait.UI(() => page.FindControl<TextBlock>("txtInvalidKey").IsVisible));
                    Assert.False(App.s_validLicense);
                    Assert.Equal(1, server.Asked.Count(path => path == "/register"));
                });
        }

        [Fact]
        public void LibraryLicenceCheckAsksTheServerAndRefuses()
        {
            using (var server = new Server(47312))
                WithEnvironment("SOLVORIO_LICENSE_SERVER", "http://127.0.0.1:47312/", () =>
                {
                    Assert.False(SolvoRio.LicenseService.Manager.checkValidLicense());
                    Assert.Equal(1, server.Count);
                });
        }

        [Fact]
        public void NewerVersionShowsTheBannerAndItsButtonDownloadsTheInstaller()
        {
            string installer = Path.Combine(Path.GetTempPath(), "VFUpdater", "setup.exe"), content = Guid.NewGuid().ToString();
            using (new Server(47313, new Dictionary<string, string> { { "/version.txt", "1.1.12\nsetup.exe" }, { "/setup.exe", content } }))
                WithEnvironment("VFUPDATER_SERVER", "http://127.0.0.1:47313/", () => TestApp.Run(() =>
                {
                    var view = new MainView();
                    var button = view.FindControl<Button>("newVersionButton");
                    Assert.True(view.FindControl<TextBlock>("newVersion").IsVisible);
                    Click(button);
                    Assert.False(button.IsVisible);
                    Assert.True(view.FindControl<TextBlock>("txtDownloading").IsVisible);
                    Wait.Until(() => { try { return File.ReadAllText(installer) == content; } catch (IOException) { return false; } });
                }));
        }

        [Fact]
        public void IncompleteAddOnIsCopiedFromTheInstallFolder() => TestApp.Run(() =>
        {
            string root = Path.Combine(TestApp.Home, "msfs"), source = Path.Combine(root, "install", "vellafen-link");
            string target = Path.Combine(root, "packages", "Community", "vellafen-link");
            string[] files = { "layout.json", "manifest.json", Path.Combine("modules", "VF_Link.wasm") };
            Directory.CreateDirectory(Path.Combine(source, "modules"));
            foreach (string f in files) File.WriteAllText(Path.Combine(source, f), f);
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(target, "layout.json"), "old");
            string cfg = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft Flight Simulator");
            Directory.CreateDirectory(cfg);
            File.WriteAllText(Path.Combine(cfg, "UserCfg.opt"), "Version 1\nInstalledPackagesPath \"" + Path.Combine(root, "packages") + "\"\n");
            Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\ZalneRix", "InstallFolder", Path.Combine(root, "install"));
            try
            {
                typeof(App).GetMethod("CheckMSFSModuleInstallation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Application.Current, null);
                foreach (string f in files) Assert.Equal(f, File.ReadAllText(Path.Combine(target, f)));
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Vellafen\ZalneRix", true))
                    key.DeleteValue("InstallFolder", false);
            }
        });

        [Fact]
        public void RestartClosesTheWindowAndStartsTheHubAgainUnderMono() => TestApp.Run(() =>
        {
            // Here the domain is "ZalneRix.Tests", so the restart path is the hub's ZalneRix.exe
            // beside the tests.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalneRix.exe");
            var window = new MainWindow();
            bool closed = false;
            window.Closed += (s, e) => closed = true;
            // The headless test app has no desktop lifetime and the setter refuses one after start.
            FieldInfo lifetime = typeof(Application).GetField("_applicationLifetime", BindingFlags.NonPublic | BindingFlags.Instance);
            lifetime.SetValue(Application.Current, new ClassicDesktopStyleApplicationLifetime { MainWindow = window });
            try
            {
                typeof(App).Assembly.GetType("CylaBex.Program").GetMethod("RestartHub").Invoke(null, null);
                Assert.True(closed);
                string started = null;
                Wait.Until(() => (started = Directory.GetDirectories("/proc").FirstOrDefault(d => Child(d, exe))) != null);
                System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(started))).Kill();
            }
            finally
            {
                lifetime.SetValue(Application.Current, null);
            }
        });

        /// <summary>True for a child process of this one that runs exe under mono.</summary>
        static bool Child(string proc, string exe)
        {
            try
            {
                string[] args = File.ReadAllText(proc + "/cmdline").Split('\0');
                string stat = File.ReadAllText(proc + "/stat");
                return args[0].Contains("mono") && args.Contains(exe)
                    && stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] == System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            }
            catch (Exception) { return false; }
        }
    }
}
