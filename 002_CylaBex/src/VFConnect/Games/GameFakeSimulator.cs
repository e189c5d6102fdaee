/*
 * Fakes a simulator: each tick advances a compass by 0.5°, wrapping 359.5 to 0, and writes it to
 * VFData.
 */
using System;
using VFConnect.Models;

namespace VFConnect.Games
{
    public class GameFakeSimulator: VFConnectGame
    {
        private float fakeCompass = 0;
        private System.Timers.Timer tRead = new System.Timers.Timer(100);

        public GameFakeSimulator()
        {
            tRead.Elapsed += tRead_Tick;
            tRead.Start();
        }

        public override void Dispose()
        {
            tRead.Dispose();
        }

        private void tRead_Tick(object sender, EventArgs e)
        {
            fakeCompass = (fakeCompass + 0.5f) %360;
            update();
        }

        public override void update()
        {
            VFData.Write(VFData.VFVar.COMPASS_MAGNETIC, fakeCompass);
        }
    }
}
