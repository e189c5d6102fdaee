using System.Threading;
using CylaBex.Config;
using CylaBex.VFConnect.Models;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using Xunit;

namespace ZalneRix.Tests
{
    public class SimulatorEngineTests
    {
        [Fact]
        public void DeveloperModeWithoutSimulatorRunsTheFakeSimulator() => TestApp.Run(() =>
        {
            ConfigManager.set("General_DeveloperMode", 1, false);
            GameStatus.currentGameDetected = GameStatus.games.none;
            VFConnectManager.update1000();
            try
            {
                Assert.IsType<GameFakeSimulator>(VFConnectManager.currentGameEngine);
                float first = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                float later = first;
                for (int i = 0; i < 100 && later == first; i++)
                {
                    Thread.Sleep(50);
                    later = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                }
                Assert.True(later != first && later % 0.5f == 0, first + " " + later);

                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
                Assert.Null(VFConnectManager.currentGameEngine);
            }
            finally
            {
                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
            }
        });
    }
}
