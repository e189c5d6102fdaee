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
        public void DeveloperModeWithoutSimulatorRunsTheFakeSimulator()
        {
            ConfigManager.set("General_DeveloperMode", 1, false);
            GameStatus.currentGameDetected = GameStatus.games.none;
            VFConnectManager.update1000();
            try
            {
                Assert.IsType<GameFakeSimulator>(VFConnectManager.currentGameEngine);
                float first = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                Thread.Sleep(350);
                float later = VFData.GetFloat(VFData.VFVar.COMPASS_MAGNETIC);
                Assert.True(later != first && later % 0.5f == 0);

                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
                Assert.Null(VFConnectManager.currentGameEngine);
            }
            finally
            {
                ConfigManager.set("General_DeveloperMode", 0, false);
                VFConnectManager.update1000();
            }
        }
    }
}
