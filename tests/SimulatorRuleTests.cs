/*
 * Checks what the FS2020 and X-Plane engines send for single setVariable calls, and how the engine
 * type is read per simulator. One FlightSimulator-named process lives for the whole class through
 * the xUnit fixture. Each MSFS test reuses the connected engine and looks only at the log lines
 * its own call added. The X-Plane test builds its own engine against XplanePeer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices.Enums;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using Xunit;
using static ZalneRix.Tests.SimulatorEngineTests;

namespace ZalneRix.Tests
{
    /// <summary>
    /// What the engines compute from a setVariable call. The MSFS engine runs against the
    /// SimConnect stand-in while a FlightSimulator process (started once for the class) runs.
    /// </summary>
    public class SimulatorRuleTests : IClassFixture<SimulatorRuleTests.FlightSimulator>
    {
        public class FlightSimulator : IDisposable
        {
            /// <summary>
            /// Empty values file: these tests only read what the engine writes to the log.
            /// </summary>
            public readonly string Log = SimConnectStub("", "");
            readonly Process process;

            public FlightSimulator()
            {
                string path = Path.Combine(NewDir(), "FlightSimulator");
                File.Copy("/bin/sleep", path);
                process = Process.Start(path, "infinity");
            }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
                // Fixture disposal runs off the UI thread, so the wait for the engine to go is
                // dispatched through TestApp.Run.
                TestApp.Run(() => Until(() => VFConnectManager.currentGameEngine == null, "engine disposed"));
            }
        }

        readonly string log;

        public SimulatorRuleTests(FlightSimulator simulator)
        {
            log = simulator.Log;
        }

        // The stand-in's log lines that the call adds.
        string[] Fs2020(VFConnectGame.Variable variable, float value)
        {
            // Until keeps ticking the hub until a connected FS2020 engine exists, since calls
            // against any other engine would not reach this log.
            Until(() => VFConnectManager.currentGameEngine is GameFS2020 && VFConnectManager.currentGameEngine.gameConnected, "FS2020 engine");
            int before = Lines(log).Length;
            VFConnectManager.currentGameEngine.setVariable(variable, value);
            // Only the lines after the count taken before the call; an empty result means the call
            // sent nothing.
            return Lines(log).Skip(before).ToArray();
        }

        [Fact]
        public void TransponderCodeIsSentAsBcd() => TestApp.Run(() =>
            Assert.Equal(new[] { "EVENT XPNDR_SET " + 0x7700 }, Fs2020(VFConnectGame.Variable.XPDRCode, 7700)));

        [Fact]
        public void AdfFrequencyIsSentAsBcd() => TestApp.Run(() =>
            Assert.Equal(new[] { "EVENT ADF_ACTIVE_SET " + 0x00350000 }, Fs2020(VFConnectGame.Variable.ADFActiveFreq, 3500)));

        [Fact]
        public void ComFrequencyInKilohertzIsSentInHertz() => TestApp.Run(() =>
            Assert.Equal(new[] { "EVENT COM_STBY_RADIO_SET_HZ 121500000" }, Fs2020(VFConnectGame.Variable.COM1StandbyFreq, 121500)));

        [Fact]
        public void AvionicsToggleIsSentOnlyWhenTheStateDiffers() => TestApp.Run(() =>
        {
            VFData.Write(VFData.VFVar.AVIONICS, 1, false);
            // VFData already says avionics on, so asking for on sends nothing, while asking for
            // off sends exactly one toggle.
            Assert.Empty(Fs2020(VFConnectGame.Variable.avionics, 1));
            Assert.Equal(new[] { "EVENT TOGGLE_AVIONICS_MASTER 0" }, Fs2020(VFConnectGame.Variable.avionics, 0));
        });

        [Fact]
        public void XplaneElevatorTrimStepIsClampedToFullTravel() => TestApp.Run(() =>
        {
            // This engine is built directly rather than by the hub, and is disposed with the
            // block.
            using (var peer = new XplanePeer())
            using (var engine = new GameXplane())
            {
                // Starting just below full travel, the step has to stop at exactly 1 in the DREF.
                VFData.Write(VFData.VFVar.ELEV_TRIM, 0.995f, false);
                engine.setVariable(VFConnectGame.Variable.elevTrim, -1, 1);
                Until(() => peer.Read() && peer.Packets.Contains("sim/cockpit2/controls/elevator_trim=1"), "clamped trim");
            }
        });

        [Fact]
        public void EngineTypeIsReadWithEachSimulatorsTable()
        {
            // ENGINE_TYPE 2 reads as turboprop for X-Plane 11 and FS2020, but as None for X-Plane
            // 12 and with no game detected. This test runs outside TestApp.Run and leaves the
            // detected game at none.
            VFData.Write(VFData.VFVar.ENGINE_TYPE, 2, false);
            GameStatus.currentGameDetected = GameStatus.games.xplane;
            GameXplane.xplaneVersion = 11;
            Assert.Equal(MotorTypeEnum.TurboPropellerEngine, GameStatus.GetMotorTypeEnum());
            GameXplane.xplaneVersion = 12;
            Assert.Equal(MotorTypeEnum.None, GameStatus.GetMotorTypeEnum());
            GameStatus.currentGameDetected = GameStatus.games.fs2020;
            Assert.Equal(MotorTypeEnum.TurboPropellerEngine, GameStatus.GetMotorTypeEnum());
            GameStatus.currentGameDetected = GameStatus.games.none;
            Assert.Equal(MotorTypeEnum.None, GameStatus.GetMotorTypeEnum());
        }
    }
}
