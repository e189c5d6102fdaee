/*
 * Links this program to the Prepar3D simulator through SimConnect and keeps that link alive. The
 * constructor tries to connect, starts a 500 ms timer and registers the audio panel commands. The
 * caller's update polls for data first and then retries the connection whenever no SimConnect
 * object exists. A failed attempt leaves simconnectP3D null and gameConnected false, so the next
 * update tries again. SimConnect delivers its messages through a hidden SimForm window, and the
 * public static fields are shared by every instance of this class.
 */
using System;
using System.Management;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using Avalonia.Threading;
using LockheedMartin.Prepar3D.SimConnect;
using Microsoft.Win32;
using Newtonsoft.Json;
using RJCP.IO.Ports;
using VFConnect;
using VFConnect.Models;
using Encoding = System.Text.Encoding;
using CylaBex.VFConnect.Models;
using Avalonia.Controls;
using CylaBex.VFConnect;

namespace VFConnect.Games
{
    public partial class GamePrepar3D : VFConnectGame, IDisposable
    {

        /// <summary>
        /// SimConnect posts this message id to the SimForm window handle when it has data to
        /// deliver. The value is in the WM_USER range (0x0400 and above), so it cannot clash with
        /// system window messages.
        /// </summary>
        private const int WM_USER_SIMCONNECT = 0x0402;

        /// <summary>
        /// These fields are static, so a value written through one instance is seen by all
        /// instances and by any code that reads the class directly.
        /// </summary>
        public static float cowlFlapsLeftClosed;
        public static float cowlFlapsLeftOpen;
        public static float cowlFlapsRightClosed;
        public static float cowlFlapsRightOpen;
        public static float elevTrim1;
        public static float elevTrim2;
        public static float elevTrimPosition;
        public static float elevatorTrimValue;
        public static float rudderTrim1;
        public static float rudderTrim2;
        public static float rudderTrimPosition;
        public static float aileronTrimValue;
        public static float aileronTrimPosition;
        public static float aileronTrimIndicator;
        public static float noseGear;
        public static float rightGear;
        public static float leftGear;
        public static Double ParkingBrake;
        public static Byte[] elevTrimPositionBytes;
        public static UInt32 elevTrimPositionUint;

        /// <summary>
        /// The field holds the timer for the lifetime of the instance.
        /// </summary>
        DispatcherTimer _timer;

        ushort hatSwitchPressCounter = 1;

        private DeviceComponent throttle1;
        private DeviceComponent throttle2;
        private DeviceComponent mixture1;
        private DeviceComponent mixture2;
        private DeviceComponent propeller1;
        private DeviceComponent propeller2;
        private DeviceComponent leftBrake;
        private DeviceComponent rightBrake;
        private DeviceComponent rudder;
        private DeviceComponent aileron;
        private DeviceComponent elevator;
        private DeviceComponent elevatorTrim;
        private DeviceComponent rudderTrim;
        private DeviceComponent batterySwitch;
        private DeviceComponent leftAlternatorSwitch;
        private DeviceComponent rightAlternatorSwitch;
        private DeviceComponent magnetoLeftEngineLeftSwitch;
        private DeviceComponent magnetoRightEngineLeftSwitch;
        private DeviceComponent magnetoLeftEngineRightSwitch;
        private DeviceComponent magnetoRightEngineRightSwitch;
        private DeviceComponent leftEngineStart;
        private DeviceComponent rightEngineStart;
        private DeviceComponent beaconLights;
        private DeviceComponent landingLights;
        private DeviceComponent taxiLights;
        private DeviceComponent navLights;
        private DeviceComponent strobeLights;
        private DeviceComponent recognLights;
        private DeviceComponent landingGear;
        private DeviceComponent flaps;
        private DeviceComponent cowlFlapsLeft;
        private DeviceComponent cowlFlapsRight;
        private DeviceComponent panelLight;
        private DeviceComponent fuelTankSelectorEngine1;
        private DeviceComponent fuelTankSelectorEngine2;
        private DeviceComponent transponderMode;

        public static double elevatorTrimIndicator;

        public bool ReleasedYokoNeoOptionsListButton = false;

        public double planeDegreeMagnetic = 0;


        /// <summary>
        /// The constructor does not fail when the simulator is unreachable. It finishes with
        /// gameConnected false and leaves update to retry.
        /// </summary>
        public GamePrepar3D()
        {
            initSimconnect();
            instances += 1;

            // The timer fires on the UI dispatcher at Send priority, the highest, every 500 ms.
            // Setting IsEnabled starts it immediately.
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Send, timer_callback);
            _timer.IsEnabled = true;

            // Audio panel mapping is set up once for each instance.
            AudioPanelAssignations.doPrepar3DAssignations(valCommandsAudioPanel);
        }

        /// <summary>
        /// Polling comes before the retry, so a reconnection made on this call is first polled on
        /// the next update.
        /// </summary>
        public override void update()
        {
            requestSimconnectData();

            if (simconnectP3D == null)
                initSimconnect();
        }

        public void initSimconnect()
        {
            // The guard makes repeated calls harmless while a connection object already exists.
            if (simconnectP3D == null)
            {
                try
                {
                    // Each attempt creates a new SimForm. Its Handle is the window that receives
                    // WM_USER_SIMCONNECT.
                    simForm = new SimForm();
                    // The SimConnect constructor throws COMException when it cannot open a link,
                    // for example when the simulator is not running. In that case simconnectP3D
                    // stays null.
                    simconnectP3D = new SimConnect("VF Control Panel", simForm.Handle, WM_USER_SIMCONNECT, null, 0);
                    gameConnected = true;

                    // request data
                    initDataRequest();
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // After a failure, the shared recentExceptionTimeout is set to 2, and a later
                    // update will try to connect again.
                    gameConnected = false;
                    simForm?.Dispose();
                    simForm = null;
                    VFConnectGame.recentExceptionTimeout = 2;
                }
            }
        }

    }

}
