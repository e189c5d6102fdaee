/*
 * Tracks which supported flight simulator is running and whether it is connected and ready, in
 * static fields that the rest of the program reads directly. After init starts a one-second timer,
 * each tick rescans the process list while nothing is detected, connected or ready, then copies
 * the connection flag from VFConnectManager's current engine. Each prev/current pair holds the
 * last reported value, so OnGameStatusChanged fires only when a value differs from it.
 * setConnected and setDisconnected update the connection flag directly, and GetMotorTypeEnum
 * translates the simulator's engine-type variable according to the detected game.
 */
using Avalonia.Threading;
using System;
using System.Diagnostics;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using CylaBex.VFDevices.Enums;

namespace CylaBex.VFConnect.Models
{
    public static class GameStatus
    {

        public enum games
        {
            none,
            prepar3d,
            xplane,
            fs2020
        }

        public static games prevGameDetected = games.none;
        public static games currentGameDetected = games.none;

        public static bool prevGameConnected = false;
        public static bool currentGameConnected = false;

        public static Process currentGameProcess = null;
        public static bool IsGameReady = false;        

        private static DispatcherTimer tUpdate;

        /// <summary>
        /// Starting with an empty handler means invoking the event never needs a null check, even
        /// with no subscribers.
        /// </summary>
        public static event Action OnGameStatusChanged = () => { };

        public static void init()
        {
            // An Avalonia DispatcherTimer runs its tick on the UI dispatcher at Background
            // priority, so ticks never overlap and never run alongside the UI's own handlers.
            tUpdate = new DispatcherTimer(TimeSpan.FromMilliseconds(1000), DispatcherPriority.Background, tUpdate_Tick);
            tUpdate.IsEnabled = true;
            tUpdate.Start();
        }

        private static void tUpdate_Tick(object sender, EventArgs e)
        {

            // Scanning stops once a game is detected, connected and ready; an exited process later
            // turns IsGameReady false in UpdateIsGameReady, which brings the scan back on the next
            // tick.
            if (currentGameDetected == games.none || !currentGameConnected || !IsGameReady)
            {
                CheckActiveGame();
            }

            if (VFConnectManager.currentGameEngine != null)
            {
                UpdateIsGameReady();

                if (VFConnectManager.currentGameEngine.gameConnected != currentGameConnected)
                {
                    // No event is raised here; the change is announced only when CheckActiveGame
                    // or a setter next compares it with prevGameConnected.
                    currentGameConnected = VFConnectManager.currentGameEngine.gameConnected;
                }
            }

        }



        private static void UpdateIsGameReady()
        {
            if (currentGameProcess != null)
            {
                // The Process members can throw when the process has gone or cannot be queried,
                // and any such failure is treated as not ready.
                try
                {
                    if (currentGameDetected == games.fs2020)
                    {
                        // For fs2020 the process must also hold more than 4,500,000,000 bytes of
                        // private memory before it counts as ready.
                        IsGameReady = !currentGameProcess.HasExited && currentGameProcess.Responding && currentGameProcess.PrivateMemorySize64 > 4500000000L;
                    }
                    else
                    {
                        IsGameReady = !currentGameProcess.HasExited && currentGameProcess.Responding;
                    }
                }
                catch (Exception)
                {
                    IsGameReady = false;
                }
            }
            else
            {
                IsGameReady = false;
            }
        }



        private static void CheckActiveGame()
        {

            // Clearing first means a scan that finds no match leaves none and null, so a closed
            // simulator is forgotten.
            currentGameDetected = games.none;
            currentGameProcess?.Dispose();
            currentGameProcess = null;
            Process[] theProcesses = Process.GetProcesses();
            // The loop never breaks, so if several processes match, the last one in the returned
            // array wins. The name checks are case-sensitive.
            foreach (Process process in theProcesses)
            {
                // Mono reads the name only now, and a process that ended since the list was taken has none.
                try { _ = process.ProcessName; } catch (InvalidOperationException) { continue; }
                if (process.ProcessName.Contains("Prepar3D"))
                {
                    currentGameDetected = games.prepar3d;
                    currentGameProcess = process;
                }
                else if (process.ProcessName.Contains("X-Plane"))
                {
                    currentGameDetected = games.xplane;
                    currentGameProcess = process;
                }
                else if (process.ProcessName.Contains("FlightSimulator"))
                {
                    currentGameDetected = games.fs2020;
                    currentGameProcess = process;
                }
            }

            foreach (Process process in theProcesses)
            {
                if (process != currentGameProcess)
                {
                    process.Dispose();
                }
            }


            if (prevGameDetected != currentGameDetected)
            {
                OnGameStatusChanged();
            }
            prevGameDetected = currentGameDetected;



            // When both the game and the connection changed, one call raises the event twice.
            if (prevGameConnected != currentGameConnected)
            {
                OnGameStatusChanged();
            }
            prevGameConnected = currentGameConnected;

        }




        /// <summary>
        /// Calling this again while already connected raises no event, because prevGameConnected
        /// already equals true.
        /// </summary>
        public static void setConnected()
        {
            currentGameConnected = true;

            if (prevGameConnected != currentGameConnected)
            {
                OnGameStatusChanged();
            }
            prevGameConnected = currentGameConnected;

        }


        public static void setDisconnected()
        {
            currentGameConnected = false;

            if (prevGameConnected != currentGameConnected)
            {
                OnGameStatusChanged();
            }
            prevGameConnected = currentGameConnected;

        }




        public static MotorTypeEnum GetMotorTypeEnum()
        {
            if (currentGameDetected == games.xplane)
            {
                if (GameXplane.xplaneVersion == 11)
                {
                    // The float is compared exactly with whole-number cases, so a value such as
                    // 2.5 falls to None.
                    switch (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE))
                    {
                        case 0:
                        case 1:
                            return MotorTypeEnum.PistonEngine;
                        case 3:
                            return MotorTypeEnum.ElectricEngine;
                        case 4:
                        case 5:
                            return MotorTypeEnum.TurboFanEngine;
                        case 6:
                        case 7:
                            return MotorTypeEnum.Rocket;
                        case 2:
                        case 8:
                            return MotorTypeEnum.TurboPropellerEngine;
                        default:
                            return MotorTypeEnum.None;
                    }
                }
                else //10.50 and above
                {
                    // The codes differ from the version 11 table: 2 gives TurboPropellerEngine on
                    // version 11 but None here, and 7 gives Rocket there but TurboFanEngine here.
                    switch (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE))
                    {
                        case 0:
                        case 1:
                            return MotorTypeEnum.PistonEngine;
                        case 3:
                            return MotorTypeEnum.ElectricEngine;
                        case 5:
                        case 7:
                            return MotorTypeEnum.TurboFanEngine;
                        case 6:
                            return MotorTypeEnum.Rocket;
                        case 9:
                        case 10:
                            return MotorTypeEnum.TurboPropellerEngine;
                        default:
                            return MotorTypeEnum.None;
                    }
                }
            }
            else if (currentGameDetected == games.fs2020 || currentGameDetected == games.prepar3d)
            {
                // Every value other than 0 or 1, including 5, ends as TurboPropellerEngine.
                switch (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE))
                {
                    case 0:
                        return MotorTypeEnum.PistonEngine;
                    case 1:
                        return MotorTypeEnum.TurboFanEngine;
                    case 5:
                        return MotorTypeEnum.TurboPropellerEngine;
                    default:
                        return MotorTypeEnum.TurboPropellerEngine; // FS2020 and P3D only supports Piston,Jet or Turbo.So,it could not be None or rockets.
                }
            }
            // Reached only when no game is detected, so no engine-type variable is read.
            return MotorTypeEnum.None;
        }
    }
}
