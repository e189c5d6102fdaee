/*
 * Configures Avalonia with platform detection, a Skia GPU resource limit, EGL on Windows, debug
 * logging and ReactiveUI. It then runs a classic desktop lifetime that exits when the last window
 * closes. RestartHub relaunches the executable.
 */
using System;
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using CylaBex.Views;

namespace CylaBex
{
    class Program
    {
        // Initialization code. Don't use any Avalonia, third-party APIs or any
        // SynchronizationContext-reliant code before AppMain is called: things aren't initialized
        // yet and stuff might break.
        [Obsolete]
        public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args, ShutdownMode.OnLastWindowClose);

        // Avalonia configuration, don't remove; also used by visual designer.
        [Obsolete]
        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
                .UsePlatformDetect()
                .With(new SkiaOptions
                {
                    MaxGpuResourceSizeBytes = 8096000
                })
                .With(new Win32PlatformOptions
                {
                    RenderingMode = new[] { Win32RenderingMode.AngleEgl, Win32RenderingMode.Software }
                }).LogToTrace()
                .UseReactiveUI();

        /// <summary>
        /// Closing the main window begins shutdown under OnLastWindowClose; the new process is
        /// started right after Close returns.
        /// </summary>
        public static void RestartHub()
        {
            ((MainWindow)((Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime)Application.Current.ApplicationLifetime).MainWindow).Close();

            // For example base directory C:\App\ plus name ZalneRix gives C:\App\ZalneRix.exe. The
            // domain's FriendlyName already ends in ".exe" under .NET Framework and Mono, so that is cut first.
            string proc = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, System.IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".exe");

            Process.Start(proc);
        }
    }
}
