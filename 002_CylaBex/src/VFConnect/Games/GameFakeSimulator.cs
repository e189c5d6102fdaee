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

        public GameFakeSimulator()
        {
        }

        private void tRead_Tick(object sender, EventArgs e)
        {
            fakeCompass = (fakeCompass + 0.5f) %360;
            update();
        }

        private void update()
        {
            VFData.Write(VFData.VFVar.COMPASS_MAGNETIC, fakeCompass);
        }
    }
}
