/*
 * Partial piece of the simulator class that fills the audio panel, PFD, PFD2 and MFD command
 * tables when constructed and keeps a SimConnect session alive. The shared fields simconnect2020
 * and gameConnected carry the connection state: update asks for data on every tick, and update1000
 * re-enters the connect path whenever either field shows no working session. initSimconnect builds
 * a hidden form whose window handle receives SimConnect's notification messages.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Management;
using System.Collections.Concurrent;
using System.Net.Sockets;

using VFConnect.Models;
using CylaBex.VFConnect.Models;

namespace VFConnect.Games
{
    public partial class GameFS2020 : VFConnectGame
    {
        /// <summary>
        /// WM_USER (0x0400) plus 2, handed to the SimConnect constructor as the window message it
        /// posts to simForm's handle when data is ready.
        /// </summary>
        const int WM_USER_SIMCONNECT = 0x0402;
        public static float cowlFlapsLeftClosed;
        public static float cowlFlapsLeftOpen;
        public static float cowlFlapsRightClosed;
        public static float cowlFlapsRightOpen;
        public static float elevTrim1;
        public static float elevTrim2;
        public static float elevTrimPosition;
        public static float elevatorTrimValue;
        public static float rudderTrimValue;
        public static float rudderTrimPosition;
        public static float aileronTrimValue;
        public static float aileronTrimIndicator;
        public static float aileronTrimPosition;
        public static float noseGear;
        public static float rightGear;
        public static float leftGear;
        public static bool hasRetractableGear;
        public static double genAltAmps1;
        public static double genAltAmps2;
        public static double ParkingBrake;
        public static byte[] elevTrimPositionBytes;
        public static uint elevTrimPositionUint;
        public static double elevatorTrimIndicator;
        public static string AtcModel;
        public bool ReleasedYokoNeoOptionsListButton;
        public uint fuelTankSelectorValue = 0;
        public bool shutoffvalvepulled = false;
        public double planeDegreeMagnetic = 0;

        private DeviceComponent throttle1,throttle2, mixture1, mixture2, propeller1, propeller2, leftBrake, rightBrake, rudder, aileron, elevator, elevatorTrim, rudderTrim, batterySwitch, magnetoLeftEngineLeftSwitch, magnetoRightEngineLeftSwitch,
            magnetoLeftEngineRightSwitch, magnetoRightEngineRightSwitch, leftEngineStart, rightEngineStart, beaconLights, landingLights, taxiLights, navLights, strobeLights, recognLights, landingGear, flaps, cowlFlapsLeft, cowlFlapsRight,
            panelLight, transponderMode, apAltitudeLock;

        public GameFS2020()
        {
            // Each call fills the command table passed to it with the simulator-specific
            // assignations for that panel or display.
            CylaBex.VFConnect.Models.AudioPanelAssignations.doFS2020Assignations(valCommandsAudioPanel);
            CylaBex.VFConnect.Models.PFDAssignations.doFS2020Assignations(valCommandsPFD);
            CylaBex.VFConnect.Models.PFD2Assignations.doFS2020Assignations(valCommandsPFD2);
            CylaBex.VFConnect.Models.MFDAssignations.doFS2020Assignations(valCommandsMFD);
        }

        public override void update()
        {
            base.update();
            requestSimconnectData();
        }

        public override void update1000()
        {
            base.update1000();
            // Null covers a session never opened or never created, while a false gameConnected
            // covers a failed attempt, so either case triggers a retry once per second.
            if (simconnect2020 == null || !gameConnected)
            {
                tryReconnect();
            }

        }

        public void initSimconnect()
        {
            // The guard makes repeated calls a no-op while an instance exists, so a second
            // connection is never opened over a non-null one.
            if (simconnect2020 == null)
            {
                try
                {
                    // The form is created first because its Handle must exist to receive
                    // SimConnect's messages.
                    simForm = new SimForm();
                    simconnect2020 = new SimConnect("MELVOTIX Control Panel", simForm.Handle, WM_USER_SIMCONNECT, null, 0);
                    // Reached only if the constructor returned without throwing.
                    gameConnected = true;
                }
                catch (COMException)
                {
                    // simconnect2020 stays null here, so the next update1000 tick retries the
                    // connection.
                    gameConnected = false;
                    simForm?.Dispose();
                    simForm = null;
                    VFConnectGame.recentExceptionTimeout = 2;
                }
            }
        }
    }
}
