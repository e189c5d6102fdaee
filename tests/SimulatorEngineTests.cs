/*
 * Drives the hub's simulator engines end to end inside the headless app. A copy of /bin/sleep
 * running under a simulator's executable name makes the hub pick that engine. Each test then
 * checks both directions: values flowing into VFData, and setVariable calls reaching the
 * simulator. MSFS and Prepar3D talk to a SimConnect stub steered by environment variables naming a
 * values file and a log file; X-Plane talks to XplanePeer, a UDP socket on port 49000. Until
 * replaces the timers the headless session lacks, so bodies run on the UI thread through
 * TestApp.Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CylaBex.Config;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices.Enums;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using Avalonia.Threading;
using Xunit;

namespace ZalneRix.Tests
{
    public class SimulatorEngineTests
    {
        /// <summary>
        /// The private static GameStatus tick, fetched by reflection so Until can run it with a
        /// null sender and empty event args.
        /// </summary>
        static readonly MethodInfo statusTick = typeof(GameStatus).GetMethod("tUpdate_Tick", BindingFlags.Static | BindingFlags.NonPublic);

        // The headless session runs no timers: does what GameStatus's and VFConnectManager's
        // timers do, and runs what was posted to the UI thread, until the condition holds.
        internal static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Tries for up to 30 seconds; if the condition already holds, no tick runs at all.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                // Order per pass: game detection first, then the manager's once-a-second work,
                // which can create or dispose the engine, then that engine's own update, then
                // queued UI jobs. The 100 ms sleep gives the simulator side time to answer.
                statusTick.Invoke(null, new object[] { null, EventArgs.Empty });
                VFConnectManager.update1000();
                VFConnectManager.currentGameEngine?.update();
                Dispatcher.UIThread.RunJobs();
                Thread.Sleep(100);
            }
            // The condition is evaluated once more here, so a condition with side effects such as
            // XplanePeer.Read runs again. The message names the detected game, the engine type and
            // its connection state to show where a wait stalled.
            Assert.True(condition(), what + ": " + GameStatus.currentGameDetected + " " + VFConnectManager.currentGameEngine?.GetType().Name + " " + VFConnectManager.currentGameEngine?.gameConnected);
        }

        internal static string NewDir()
        {
            // Each call gets a fresh folder under the test home, named by a 32-hex-digit GUID, so
            // copied executables and stub files never collide between tests.
            string dir = Path.Combine(TestApp.Home, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Starts a process with the simulator's executable name, waits for the hub to run engine T,
        // runs body, then checks that the engine goes when the process ends.
        static void WithSimulator<T>(string name, Action body)
        {
            // The file name is what the hub sees as the process name; sleep given "infinity" keeps
            // the process alive until it is killed.
            string path = Path.Combine(NewDir(), name);
            File.Copy("/bin/sleep", path);
            using (Process sim = Process.Start(path, "infinity"))
            {
                try
                {
                    Until(() => VFConnectManager.currentGameEngine is T, name + " engine");
                    body();
                }
                finally
                {
                    // Killed in finally so a failed wait or assertion still ends the process, and
                    // the next test starts with no simulator running.
                    sim.Kill();
                    sim.WaitForExit();
                }
            }
            // Ending the process has to clear both the engine and the detected game.
            Until(() => VFConnectManager.currentGameEngine == null && GameStatus.currentGameDetected == GameStatus.games.none, name + " engine disposed");
        }

        internal static string SimConnectStub(string prefix, string values)
        {
            string dir = NewDir();
            File.WriteAllText(Path.Combine(dir, "values"), values);
            // The prefix separates the variables each engine's stub reads: empty for MSFS, P3D_
            // for Prepar3D. They are set before WithSimulator starts the process, so they are in
            // place when the engine first connects.
            Environment.SetEnvironmentVariable(prefix + "SIMCONNECT_STUB_VALUES", Path.Combine(dir, "values"));
            Environment.SetEnvironmentVariable(prefix + "SIMCONNECT_STUB_LOG", Path.Combine(dir, "log"));
            return Path.Combine(dir, "log");
        }

        /// <summary>
        /// A log that does not exist yet reads as no lines rather than throwing.
        /// </summary>
        internal static string[] Lines(string log) => File.Exists(log) ? File.ReadAllLines(log) : new string[0];

        [Fact]
        public void Fs2020ConnectsFillsVFDataTakesInputsAndReconnects() => TestApp.Run(() =>
        {
            string log = SimConnectStub("", "MAGNETIC COMPASS=123.5\nELECTRICAL MAIN BUS VOLTAGE=27.5\n");
            WithSimulator<GameFS2020>("FlightSimulator", () =>
            {
                // The stub answers with the values file, so its two readings have to show up as
                // the VFData compass and bus voltage.
                Until(() => VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC) == 123.5f && VFData.GetFloat(VFData.VFVar.BUS_VOLTS) == 27.5f, "data reply");
                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.yokeRoll, 2500);
                // Checked without waiting, so a roll of 2500 has to be in the log as aileron
                // position 0.5 by the time setVariable returns.
                Assert.Contains("SET AILERON POSITION 0.5", Lines(log));

                // A quit closes the connection; the next second's tick opens it again.
                VFConnectManager.currentGameEngine.CloseConnection();
                // Two OPEN lines: the first connection and the one made after CloseConnection.
                Until(() => Lines(log).Count(l => l.StartsWith("OPEN ")) == 2 && VFConnectManager.currentGameEngine.gameConnected, "reconnect");
            });
        });

        [Fact]
        public void Prepar3DConnectsFillsVFDataAndTakesInputs() => TestApp.Run(() =>
        {
            // The P3D_ prefix gives Prepar3D its own values and log files, apart from the MSFS
            // ones.
            string log = SimConnectStub("P3D_", "MAGNETIC COMPASS=222\n");
            WithSimulator<GamePrepar3D>("Prepar3D", () =>
            {
                Until(() => VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC) == 222f, "data reply");
                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.yokePitch, -2500);
                // A negative pitch keeps its sign: -2500 is expected as -0.5.
                Assert.Contains("SET ELEVATOR POSITION -0.5", Lines(log));
            });
        });

        // Plays X-Plane on UDP 127.0.0.1:49000: keeps the subscriptions and the DREF/CMND packets it gets.
        internal class XplanePeer : IDisposable
        {
            /// <summary>
            /// Bound to loopback port 49000, where the engine is expected to send; another peer
            /// cannot bind there until this one is disposed.
            /// </summary>
            public readonly UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 49000));
            /// <summary>
            /// Maps each subscribed dataref name to the index the hub gave it in its RREF packet;
            /// Reply needs these indices.
            /// </summary>
            public readonly Dictionary<string, int> Refs = new Dictionary<string, int>();
            /// <summary>
            /// DREF writes as "name=value" and CMND commands as their bare name, in arrival order.
            /// </summary>
            public readonly List<string> Packets = new List<string>();
            /// <summary>
            /// Filled by Receive with the hub's address, so Reply answers to where the hub sent
            /// from.
            /// </summary>
            public IPEndPoint Hub;

            public bool Read()
            {
                // Drains every datagram waiting now without blocking. RREF has the index at 9 and
                // the name from 13; DREF has the value at 5 and the name from 9; CMND has the name
                // from 5. Names are null-padded, hence TrimEnd. Always returns true, so it can
                // lead an && inside an Until condition.
                while (Udp.Available > 0)
                {
                    byte[] packet = Udp.Receive(ref Hub);
                    string text = Encoding.ASCII.GetString(packet), header = text.Substring(0, 4);
                    if (header == "RREF") Refs[text.Substring(13).TrimEnd('\0')] = BitConverter.ToInt32(packet, 9);
                    if (header == "DREF") Packets.Add(text.Substring(9).TrimEnd('\0') + "=" + BitConverter.ToSingle(packet, 5));
                    if (header == "CMND") Packets.Add(text.Substring(5).TrimEnd('\0'));
                }
                return true;
            }

            public void Reply(params (string name, float value)[] values)
            {
                // Reply layout: "RREF," then, for each value, its 4-byte index and 4-byte float. A
                // name not yet subscribed throws KeyNotFoundException.
                var reply = new List<byte>(Encoding.ASCII.GetBytes("RREF,"));
                foreach (var v in values)
                {
                    reply.AddRange(BitConverter.GetBytes(Refs[v.name]));
                    reply.AddRange(BitConverter.GetBytes(v.value));
                }
                Udp.Send(reply.ToArray(), reply.Count, Hub);
            }

            public void Dispose() => Udp.Dispose();
        }

        [Fact]
        public void XplaneSubscribesFillsVFDataFromRepliesAndSendsInputs() => TestApp.Run(() =>
        {
            using (var peer = new XplanePeer())
                WithSimulator<GameXplane>("X-Plane", () =>
                {
                    // Waits until the engine has subscribed 103 distinct names; the replies below
                    // can only use names found here.
                    Until(() => peer.Read() && peer.Refs.Count == 103, "subscriptions");
                    // One reply carries two values; the version 12040 is expected to read as 12.
                    peer.Reply(("sim/cockpit2/gauges/indicators/compass_heading_deg_mag", 77.5f), ("sim/version/xplane_internal_version", 12040f));
                    Until(() => peer.Read() && VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC) == 77.5f && GameXplane.xplaneVersion == 12, "RREF reply");
                    // a version that comes in a later reply than the first is read too
                    peer.Reply(("sim/version/xplane_internal_version", 11550f));
                    // 11550 is expected to read as 11.
                    Until(() => peer.Read() && GameXplane.xplaneVersion == 11, "later version");

                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.yokeRoll, 2500);
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.apDisengage, 1);
                    // Both writes go out over UDP, so the peer keeps reading until the DREF and
                    // the CMND have arrived.
                    Until(() => peer.Read() && peer.Packets.Contains("sim/cockpit2/controls/yoke_roll_ratio=0.5")
                        && peer.Packets.Contains("sim/autopilot/servos_off_any"), "DREF and CMND");
                });
        });

        [Fact]
        public void DeveloperModeWithoutSimulatorRunsTheFakeSimulator() => TestApp.Run(() =>
        {
            ConfigManager.set("General_DeveloperMode", 1, false);
            // With no game detected, developer mode alone has to make this single update1000 call
            // create the fake engine.
            GameStatus.currentGameDetected = GameStatus.games.none;
            VFConnectManager.update1000();
            try
            {
                Assert.IsType<GameFakeSimulator>(VFConnectManager.currentGameEngine);
                float first = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                float later = first;
                // Polls for up to 100 × 50 ms = 5 s for the compass to change. Nothing here calls
                // the engine, so the change has to come from the engine itself.
                for (int i = 0; i < 100 && later == first; i++)
                {
                    Thread.Sleep(50);
                    later = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                }
                // The new heading also has to be a multiple of 0.5.
                Assert.True(later != first && later % 0.5f == 0, first + " " + later);

                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
                Assert.Null(VFConnectManager.currentGameEngine);
            }
            finally
            {
                // Developer mode is switched off again even after a failure, so the fake engine
                // does not leak into later tests.
                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
            }
        });
    }
}
