/*
 * Tests the serial panels end to end. Each panel is a socat pseudo-terminal pair registered the
 * way SerialManager.SearchDevices finds it: a registry key under VID_16D0 with the panel's PID, a
 * PortName, and an RJCP_PORT_MAP entry that maps that port name to the hub end. The test holds the
 * other end, records every byte the program writes and answers through Answer. A test first waits
 * for a reply with NextReply, so the device's inputsStatus is fresh. Then Tick runs one
 * DeviceUpdater pass into a Recorder and returns the simulator calls. Disposing the panel removes
 * the key and searches again, so the device reads as disconnected afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Workers;
using Microsoft.Win32;
using RJCP.IO.Ports;
using VFConnect;
using VFConnect.Models;
using Xunit;
using ZalneRix.Models.VFHardware.Models;

namespace ZalneRix.Tests
{
    public class SerialPanelTests
    {
        /// <summary>Records what DeviceUpdater hands to the simulator.</summary>
        class Recorder : VFConnectGame
        {
            /// <summary>
            /// Each call is recorded as "variable=value", or "variable=value/second" for the
            /// two-value overload, as in "elevTrim=2/7".
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public override void setVariable(Variable var, float val) => Calls.Add(var + "=" + val);
            public override void setVariable(Variable var, float val, int val2) => Calls.Add(var + "=" + val + "/" + val2);
        }

        /// <summary>
        /// A panel on one end of a socat pty pair; the hub side is found through a registry key
        /// and RJCP_PORT_MAP as on Windows. Answer turns each chunk the hub wrote into a reply.
        /// </summary>
        sealed class Panel : IDisposable
        {
            /// <summary>
            /// Path of the pty end the program under test opens. RJCP_PORT_MAP points the port name
            /// at it.
            /// </summary>
            public readonly string Hub;
            readonly string key;
            /// <summary>
            /// The socat process that joins the two pty ends; Dispose kills it.
            /// </summary>
            readonly Process socat;
            readonly SerialPortStream end;
            /// <summary>
            /// Every byte the program wrote to the panel, in order of arrival and guarded by its
            /// own lock.
            /// </summary>
            readonly List<byte> received = new List<byte>();
            /// <summary>
            /// The default returns null, so the panel stays silent until a test sets a reply
            /// function.
            /// </summary>
            public Func<string, string> Answer = s => null;

            public Panel(string pid, string port, int baud = 57600)
            {
                // Each port gets its own directory under TestApp.Home, so panels on different
                // ports do not share link names.
                string dir = Path.Combine(TestApp.Home, port);
                Directory.CreateDirectory(dir);
                Hub = dir + "/hub";
                // socat creates two raw pty ends with echo off, linked at dir/hub and dir/panel.
                // Bytes written to one end are read at the other.
                socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Hub + " pty,raw,echo=0,link=" + dir + "/panel") { UseShellExecute = false });
                // socat creates the links asynchronously, so the stream is opened only after both
                // links exist.
                Until(() => File.Exists(Hub) && File.Exists(dir + "/panel"));
                end = new SerialPortStream(dir + "/panel", baud, 8, Parity.None, StopBits.One);
                end.Open();
                // Each chunk that arrives is recorded and passed to Answer as ASCII. A request
                // split across two chunks reaches Answer as two separate strings.
                end.DataReceived += (s, e) =>
                {
                    byte[] b = new byte[end.BytesToRead];
                    int n = end.Read(b, 0, b.Length);
                    lock (received) received.AddRange(b.Take(n));
                    string reply = Answer(Encoding.ASCII.GetString(b, 0, n));
                    if (reply != null) Write(Encoding.ASCII.GetBytes(reply));
                };
                // The variable has to be set before SearchDevices at the end of the constructor,
                // so the port name resolves to this pty.
                Environment.SetEnvironmentVariable("RJCP_PORT_MAP", port + "=" + Hub);
                // The PID is the only part of the key that differs between panels, and
                // SearchDevices matches the device by it.
                key = @"SYSTEM\CurrentControlSet\Enum\USB\VID_16D0&PID_" + pid;
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key + @"\1\Device Parameters"))
                {
                    k.SetValue("PortName", port);
                    k.SetValue("SymbolicName", @"\??\USB#VID_16D0&PID_" + pid + "#1#{a5dcbf10}");
                }
                // A search runs right away, so the SerialManager getters return the device on this
                // port.
                TestApp.Run(SerialManager.SearchDevices);
            }

            public void Write(byte[] b) => end.Write(b, 0, b.Length);

            /// <summary>
            /// Returns a copy, so callers can scan it while more bytes arrive.
            /// </summary>
            public byte[] Received { get { lock (received) return received.ToArray(); } }

            public void Dispose()
            {
                // The test's end is closed first and socat is stopped. Then the registry key is
                // removed and devices are searched again, so SerialManager no longer lists the
                // panel.
                end.Dispose();
                socat.Kill();
                socat.WaitForExit();
                Registry.LocalMachine.DeleteSubKeyTree(key);
                TestApp.Run(SerialManager.SearchDevices);
            }
        }

        static void Until(Func<bool> condition, Func<string> what = null)
        {
            // Polls every 20 ms up to 1500 times, which is about 30 seconds. The final check then
            // fails the test with the optional message.
            for (int i = 0; i < 1500 && !condition(); i++) Thread.Sleep(20);
            Assert.True(condition(), what?.Invoke());
        }

        /// <summary>Runs one DeviceUpdater tick with a recording simulator engine (after a settings change).</summary>
        static List<string> Tick(string key = null, int value = 0)
        {
            var engine = new Recorder();
            TestApp.Run(() =>
            {
                // The setting is written before the tick, so this pass already uses it.
                if (key != null) ConfigManager.set(key, value);
                // The recorder is installed only for this one pass and cleared afterwards, so
                // later timer ticks send nothing to it.
                VFConnectManager.currentGameEngine = engine;
                // The static private timer_callback is called by reflection, so exactly one update
                // pass runs.
                typeof(DeviceUpdater).GetMethod("timer_callback", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
                VFConnectManager.currentGameEngine = null;
            });
            return engine.Calls;
        }

        static void NextReply(SerialDevice dev, int key = 0, int value = 0)
        {
            // The flag is cleared before the read request. Otherwise a packet already received
            // would end the wait.
            dev.packetReceived = false;
            dev.sendI2CReadComands();
            // When key is given, the wait also needs that input to hold value, so a reply still
            // decoded from the previous Answer does not count.
            Until(() => dev.packetReceived && (key == 0 || dev.inputsStatus.TryGetValue(key, out int v) && v == value)); // not an older reply
        }

        [Fact]
        public void SerialDeviceSendsFramesAndDecodesEachChipFamily()
        {
            using (var panel = new Panel("0000", "COM20"))
            {
                // Each read command becomes S, the address in two hex digits, the byte count in
                // two hex digits and P. For example (0x20, 2) gives S2002P, and the three commands
                // are sent as one request.
                panel.Answer = s => s == "S4D01PS2002PS9004P" ? "7F\n0AFF\n01020304\n" : null;
                var dev = new SerialDevice("t", panel.Hub, 57600);
                dev.setI2CReadComands(new[] { new I2CReadCommand(0x4D, 1), new I2CReadCommand(0x20, 2), new I2CReadCommand(0x90, 4) });
                NextReply(dev);
                var io = dev.inputsStatus;
                // The one-byte reply 7F from 0x4D is stored as one key per bit, 0x4D0 to 0x4D7,
                // with 0x4D0 reading 0 and 0x4D7 reading 1. The bytes 0A FF from 0x20 go to 0x200
                // and 0x201. The four bytes from 0x90 go to 0x900 to 0x903 in the order asserted.
                Assert.Equal(new[] { 0, 1, 10, 255, 2, 3, 4, 1 }, new[] { io[0x4D0], io[0x4D7], io[0x200], io[0x201], io[0x900], io[0x901], io[0x902], io[0x903] });

                // A line garbled by noise is skipped; the other lines are still decoded.
                panel.Answer = s => s == "S4D01PS2002PS9004P" ? "7F\n0AZZ\n05060708\n" : null;
                // The wait is for 0x900 to read 6, which only the new reply gives. 0x200 keeps 10
                // because its line in the new reply is not valid hex.
                NextReply(dev, 0x900, 6);
                Assert.Equal(10, io[0x200]);

                // A write frame is S, the address, each data byte in hex and P. Here that is
                // S2001FFP, as the next line waits for.
                dev.sendI2CWriteCommand(new I2CWriteCommand(0x20, new[] { 0x01, 0xFF }));
                Until(() => Encoding.ASCII.GetString(panel.Received).EndsWith("S2001FFP"));
                dev.Dispose();
                // Once the device is disposed, a write raises IOException.
                Assert.Throws<IOException>(() => dev.sendI2CWriteCommand(new I2CWriteCommand(0x20, new[] { 1 })));
            }
        }

        [Fact]
        public void SwitchoLightsFoundByPidAndRoutedToAssignedFunction()
        {
            // Declared outside the using block, so the device can still be checked after the panel
            // is gone.
            SwitchoLights lights;
            using (var panel = new Panel("1157", "COM21"))
            {
                panel.Answer = s => s == "S7701PS7901P" ? "FB\nFF\n" : null; // 1906: beacon switch on
                lights = SerialManager.GetSwitchoLights();
                Assert.True(lights.IsConnected());
                // The port number is saved from the port name: COM21 gives 21.
                Assert.Equal(21, ConfigManager.getInt("SwitchoLights_port"));
                Assert.Contains(new COMPort("COM21", "1157"), SerialManager.GetAvailableCOMPorts());

                NextReply(lights.GetDevice());
                // With the switch assigned to BeaconLights, the tick sends beaconLights=1.
                Assert.Contains("beaconLights=1", Tick("SwitchoLights_beaconLightsFunction", (int)SwitchoLights.Function.BeaconLights));
                NextReply(lights.GetDevice());
                // After the same switch is reassigned to LandingLights, the tick sends
                // landingLights=1 instead of beaconLights=1.
                var calls = Tick("SwitchoLights_beaconLightsFunction", (int)SwitchoLights.Function.LandingLights);
                Assert.Contains("landingLights=1", calls);
                Assert.DoesNotContain("beaconLights=1", calls);
            }
            TestApp.Run(() =>
            {
                // The default assignment is restored, and a search after the panel's removal
                // leaves SwitchoLights disconnected.
                ConfigManager.set("SwitchoLights_beaconLightsFunction", (int)SwitchoLights.Function.BeaconLights);
                SerialManager.SearchDevices();
            });
            Assert.False(SerialManager.GetSwitchoLights().IsConnected());
        }

        [Fact]
        public void SwitchoEnginesIgnitionSendsMagnetosAndAssignedFunction()
        {
            const string key = "SwitchoEnginesIgnitionSystem_turbopropLeftEngineStartFunction";
            using (var panel = new Panel("1156", "COM25"))
            {
                panel.Answer = s => s == "S7301PS7501P" ? "FE\nFE\n" : null; // 1840: left start, 1872: left magnetos both
                var ignition = SerialManager.GetSwitchoEnginesIgnitionSystem();
                NextReply(ignition.GetDevice());
                // No setting changes: the reply alone yields both the engine start and the magneto
                // call.
                var calls = Tick();
                Assert.Contains("turbopropLeftEngineStart=1", calls);
                Assert.Contains("pistonMagnetoBothEngineLeft=1", calls);
                NextReply(ignition.GetDevice());
                // Reassigning the start switch to Battery makes the same input send battery=1.
                Assert.Contains("battery=1", Tick(key, (int)SwitchoEnginesIgnitionSystem.Function.Battery));
            }
            // The function is set back, so later tests see the engine start assignment.
            TestApp.Run(() => ConfigManager.set(key, (int)SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineStart));
        }

        [Fact]
        public void SoloGA1ReadsSwitchesButStaysOffWithoutLicence()
        {
            // The port setting is written before the panel is created.
            TestApp.Run(() => ConfigManager.set("SoloGA1_port", 22));
            using (var panel = new Panel("0A8D", "COM22"))
            {
                panel.Answer = s => s == "S7101PS7301PS7501PS7701PS7D01PS4D01P" ? "FE\nFF\nFF\nFF\nFF\nFF\n" : null; // 1808: avionics on
                SoloGA1 solo = SerialManager.GetSoloGA1();
                Assert.True(solo.IsConnected());
                NextReply(solo.GetDevice());
                // The panel is connected and its inputs are read, but the tick sends nothing to
                // the simulator for it.
                Assert.Empty(Tick());
                // Enabling is asked for here, yet IsEnabled still reads false. The avionics value
                // is still read from the inputs as 1.
                TestApp.Run(() => { solo.setEnabled(true); solo.UpdateData(); solo.AvionicsChanged(); });
                Assert.False(solo.IsEnabled());
                Assert.Equal(1, solo.GetAvionics());
            }
        }

        [Fact]
        public void SwitchoTrimsSendsWheelsWithSensitivityAndWritesGearLeds()
        {
            using (var panel = new Panel("1158", "COM23"))
            {
                // The reply reads this variable each time, so changing it later alters the next
                // reply without replacing Answer.
                string counter = "0400";
                panel.Answer = s => s == "S7B01PS7D01PS7F01PSB102P" ? "FF\nEF\nFF\n" + counter + "\n" : null; // 2004: parking brake on
                SwitchoTrims trims = SerialManager.GetSwitchoTrims();
                // Bus voltage and all three gears are written to VFData before the tick, so the
                // tick has gear state to send to the panel.
                VFData.Write(VFData.VFVar.BUS_VOLTS, 24);
                foreach (var gear in new[] { VFData.VFVar.NOSE_GEAR, VFData.VFVar.LEFT_GEAR, VFData.VFVar.RIGHT_GEAR }) VFData.Write(gear, 1);

                NextReply(trims.GetDevice());
                Assert.Contains("parkingBrake=1", Tick("SwitchoTrims_sensitivity", 7));
                Until(() => Encoding.ASCII.GetString(panel.Received).Contains("S7EECP")); // all three gears down

                counter = "0600";
                // The wait is for input 2832 to read 6, which comes from the new counter reply
                // 0600, so the tick sees the changed counter.
                NextReply(trims.GetDevice(), 2832, 6);
                // The second value in the call is the sensitivity 7 just written.
                Assert.Contains("elevTrim=2/7", Tick("SwitchoTrims_sensitivity", 7));
            }
        }

        [Fact]
        public void SwitchoRadiosPacketsReachSimulatorAndStatusGoesBack()
        {
            // This panel runs at 115200 baud, where the other panels use the default 57600.
            using (var panel = new Panel("10AB", "COM24", 115200))
            {
                var radios = SerialManager.GetSwitchoRadios();
                Assert.True(radios.IsConnected());
                // The first packet written makes the device report IsAlive.
                panel.Write(new VFBusFloatPacket(0x32, 0, 1, 1).GetBytes());
                Until(() => radios.GetDevice().IsAlive);

                // Two packets go out in one write, and both must be decoded.
                panel.Write(new VFBusFloatPacket((int)VFBusLabelsSwitchoRadios.AP_HDG, 0, 1, 1).GetBytes()
                    .Concat(new VFBusFloatPacket((int)VFBusLabelsSwitchoRadios.COM1_FREQ, 0, 1, 118.5f).GetBytes()).ToArray());
                Until(() => radios.GetDevice().LastStatus.Count >= 3); // heartbeat, AP_HDG, COM1_FREQ
                // The tick forwards the received button and frequency and also applies the new
                // baro units setting.
                var calls = Tick("SwitchoRadios_baroUnits", 1);
                Assert.Contains("APHDGBtn=1", calls);
                Assert.Contains("COM1ActiveFreq=118.5", calls);

                Func<List<(int, float)>> sent = () =>
                {
                    byte[] got = panel.Received;
                    // Bytes are read as consecutive 11-byte packets. Integer division drops a
                    // trailing partial packet until the rest arrives.
                    return Enumerable.Range(0, got.Length / 11).Select(i => VFBusFloatPacket.ByteArrayToStructure(got.Skip(i * 11).Take(11).ToArray()))
                        .Select(p => ((int)p.Label, p.Data)).ToList();
                };
                // The wait is for the baro setting 1 to come back as a packet. On a timeout the
                // message lists every packet received.
                Until(() => sent().Contains(((int)VFBusLabelsSwitcho300.TURN_COORD_BARO_CONFIG, 1f)), () => string.Join(" ", sent()));
                // The panel has also been sent a firmware ping packet carrying the asserted data.
                Assert.Contains(((int)VFBusLabelsSwitcho300.FIRMWARE_PING, 10003f), sent());
            }
        }
    }
}
