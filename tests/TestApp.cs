using System;
using System.IO;
using System.Threading;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using CylaBex;

[assembly: AvaloniaTestApplication(typeof(ZalneRix.Tests.TestApp))]
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZalneRix.Tests
{
    /// <summary>
    /// Starts the hub's own App headless, so App.Initialize runs the managers as the program does;
    /// Run executes a test body on its UI thread. Settings and the machine registry go to a folder
    /// of their own.
    /// </summary>
    public static class TestApp
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "zalnerix-tests-" + Guid.NewGuid().ToString("N"));
        static readonly Lazy<HeadlessUnitTestSession> session = new Lazy<HeadlessUnitTestSession>(() => HeadlessUnitTestSession.StartNew(typeof(TestApp), AvaloniaTestIsolationLevel.PerAssembly));

        public static AppBuilder BuildAvaloniaApp()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
            Directory.CreateDirectory(Path.Combine(Home, "config"));
            Directory.CreateDirectory(Path.Combine(Home, "registry", "LocalMachine", "system", "currentcontrolset", "enum"));
            return AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions()).UseReactiveUI();
        }

        public static void Run(Action body)
        {
            session.Value.Dispatch(body, CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
