/*
 * Declares the shared state of the X-Plane link: one UDP client and read-size limits, and
 * last-known fuel selector, cowl flap and trim values, all static so every instance sees one copy,
 * plus per-instance switch positions and a timer.
 */
using Avalonia.Threading;
using System.Net;
using System.Net.Sockets;
using static System.Net.WebRequestMethods;

namespace VFConnect.Games
{
    public partial class GameXplane
    {
        /// <summary>
        /// Static and zero until assigned, so every instance reads the same value.
        /// </summary>
        public static int xplaneVersion;
       
        /// <summary>
        /// TOTAL_READ is exactly 32 times PARTIAL_READ (65536 / 2048).
        /// </summary>
        public const int TOTAL_READ = 65536;
        public const int PARTIAL_READ = 2048;
        /// <summary>
        /// Null until assigned, so any use must check it first; being static, one client serves
        /// every instance.
        /// </summary>
        public static UdpClient udpXplane = null;
        private static float fuelTankSelectorLeft = 0;
        private static float fuelTankSelectorRight = 0;

        /// <summary>
        /// The crossfeed and open cowl flap values start at -1, unlike their zero-initialised
        /// counterparts.
        /// </summary>
        private static float fuelTankSelectorCrossFeedLeft = -1;
        private static float fuelTankSelectorCrossFeedRight = -1;
        private static float cowlFlapsLeftClosed;
        private static float cowlFlapsLeftOpen = -1;
        private static float cowlFlapsRightClosed;
        private static float cowlFlapsRightOpen = -1;
        //Elevator and rudder trim.
        private static float elevTrim1;
        private static float elevTrim2;
        private static float rudderTrim1;
        private static float rudderTrim2;

        /// <summary>
        /// Instance fields, unlike the statics above, so each GameXplane object keeps its own
        /// positions.
        /// </summary>
        private float magnetoEngineLeftValue;
        private float magnetoEngineRightValue;
        private float magnetoEngineLeftValueAnt;
        private float magnetoEngineRightValueAnt;
        private float leftEngineStart;
        private float rightEngineStart;
        private float inverterPos;
        private float startLPos;
        private float startRPos;
        private float autoIgnitionLPos;
        private float autoIgnitionRPos;
        private float gen1Pos;
        private float gen2Pos;
        private float antiIceLPos;
        private float antiIceRPos;
        /// <summary>
        /// An Avalonia DispatcherTimer raises Tick on the UI thread; this one stays null until
        /// created.
        /// </summary>
        private DispatcherTimer _timerMagnetos;
    }
}
