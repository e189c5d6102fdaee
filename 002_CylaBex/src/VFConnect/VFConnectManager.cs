/*
 * Owns the simulator engine. init starts GameStatus's detection and two dispatcher timers: every
 * second the engine is matched to the detected simulator (created when one appears, disposed when
 * it goes or changes) and gets update1000; every 32 ms it gets update. With developer mode on and
 * no simulator detected, the fake simulator is the engine.
 */
using System;
using Avalonia.Threading;
using CylaBex.Config;
using CylaBex.VFConnect.Models;
using VFConnect.Games;
using VFConnect.Models;

namespace VFConnect
{
    public static class VFConnectManager
    {
        public static VFConnectGame currentGameEngine;

        private static DispatcherTimer tUpdate;
        private static DispatcherTimer tUpdate1000;

        public static void init()
        {
            GameStatus.init();
            tUpdate = new DispatcherTimer(TimeSpan.FromMilliseconds(32), DispatcherPriority.Background, (s, e) => currentGameEngine?.update());
            tUpdate1000 = new DispatcherTimer(TimeSpan.FromMilliseconds(1000), DispatcherPriority.Background, (s, e) => update1000());
            tUpdate.Start();
            tUpdate1000.Start();
        }

        /// <summary>
        /// Engine type for the detected simulator, or null when there is none.
        /// </summary>
        public static Type GetEngineType(GameStatus.games game, bool developerMode)
        {
            switch (game)
            {
                case GameStatus.games.fs2020: return typeof(GameFS2020);
                case GameStatus.games.prepar3d: return typeof(GamePrepar3D);
                case GameStatus.games.xplane: return typeof(GameXplane);
                default: return developerMode ? typeof(GameFakeSimulator) : null;
            }
        }

        public static void update1000()
        {
            Type wanted = GetEngineType(GameStatus.currentGameDetected, ConfigManager.getBool("General_DeveloperMode"));
            if (currentGameEngine?.GetType() != wanted)
            {
                VFConnectGame old = currentGameEngine;
                currentGameEngine = null;
                old?.Dispose();
                if (wanted != null)
                {
                    currentGameEngine = (VFConnectGame)Activator.CreateInstance(wanted);
                }
            }
            currentGameEngine?.update1000();
        }
    }
}
