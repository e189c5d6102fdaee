/*
 * Example use of SolvoRio: starts the UDP link (data port 44088 or the first argument), waits for
 * the vertical speed written at offset 712 and prints the angles the VSI needles settle at.
 */
using System;
using System.Threading;
using SolvoRio.Models.General;
using SolvoRio.Models.VellaFen;
using SolvoRio.Network.v20;

class Program
{
    static void Main(string[] args)
    {
        VFReceiver.start(new byte[0], args.Length > 0 ? int.Parse(args[0]) : 44088);
        Console.WriteLine("Waiting for a datagram...");
        while (Cockpit.estatConnexio == 0) Thread.Sleep(50);
        Thread.Sleep(50); // the receiver sets the flag just before it stores the value
        VSI.updateValues();
        for (int i = 0; i < 100; i++) VSI.update(); // the needles ease 1/8 of the way per update
        Console.WriteLine("needle {0:F2}, 4000 fpm dial {1:F2}, 6000 fpm dial {2:F2} degrees",
            VSI.vsiAgulla, VSI.angleActualVsi40, VSI.angleActualVsi60);
        VFReceiver.stop();
    }
}
