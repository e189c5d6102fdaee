// Stand-in start for the USB HID devices: installs the stand-in device list as HidSharp's
// DeviceList.Local, plays the scenario file (first argument) and runs the hub's own Program.Main.
//
// Scenario: one step a line, '#' starts a comment; TIME is in milliseconds from the start.
//   TIME plug NAME KIND          e.g. 0 plug cpt yoko-plus   (kinds: DeviceKind.All)
//   TIME report NAME HEX...      input report from byte 0 on, e.g. 500 report cpt 00 00 08 00 08 00 00 00
//   TIME unplug NAME
// Steps at time 0 run before the hub starts; lines appended to the file later are played as well.
// Every output report the hub writes, and every step played, goes to the file in HID_STANDIN_LOG
// (default hid-devices.log).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace HidDevices
{
    public static class Start
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static TextWriter log;

        public static void Main(string[] args)
        {
            log = TextWriter.Synchronized(new StreamWriter(Environment.GetEnvironmentVariable("HID_STANDIN_LOG") ?? "hid-devices.log") { AutoFlush = true });
            StandInHidDevice.OnOutputReport = (name, report) => Log("out " + name + " " + Hex(report));
            var list = new StandInDeviceList();
            list.Install();

            var scenario = new StreamReader(new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            string pending = Play(scenario, list, true);
            new Thread(() => Play(scenario, list, false, pending)) { IsBackground = true }.Start();

            typeof(CylaBex.App).Assembly.GetType("CylaBex.Program").GetMethod("Main").Invoke(null, new object[] { args.Skip(1).ToArray() });
        }

        /// <summary>Plays steps until the end of the file (or, when startOnly, until the first step after
        /// time 0); returns a step that is not yet due. Waits for its time, and for new lines at the end.</summary>
        static string Play(StreamReader scenario, StandInDeviceList list, bool startOnly, string line = null)
        {
            for (line = line ?? scenario.ReadLine(); ; line = scenario.ReadLine())
            {
                if (line == null) { if (startOnly) return null; Thread.Sleep(100); continue; }
                string[] f = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 3) continue;
                long at = long.Parse(f[0], CultureInfo.InvariantCulture);
                if (startOnly && at > 0) return line;
                while (clock.ElapsedMilliseconds < at) Thread.Sleep((int)Math.Min(at - clock.ElapsedMilliseconds, 100));
                Log(string.Join(" ", f.Skip(1)));
                try
                {
                    switch (f[1])
                    {
                        case "plug": list.Plug(f[2], f[3], !startOnly); break;
                        case "unplug": list.Unplug(f[2]); break;
                        case "report": list.Report(f[2], f.Skip(3).Select(b => Convert.ToByte(b, 16)).ToArray()); break;
                        default: throw new ArgumentException("unknown step");
                    }
                }
                catch (Exception e) { Log("error: " + e.Message); }
            }
        }

        static void Log(string text) => log.WriteLine(clock.ElapsedMilliseconds.ToString("D7") + " " + text);

        public static string Hex(byte[] bytes) => string.Join(" ", bytes.Select(b => b.ToString("X2")));
    }
}
