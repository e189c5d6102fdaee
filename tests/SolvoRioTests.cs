/*
 * Tests VFReceiver's UDP data and instruction ports, DataRef's X-Plane packet builders and its
 * value conversions in both directions, and the VSI needle angles. Unlike the engine tests, these
 * run off the UI thread and poll with Wait.Until, so the UI thread can work between checks. VFData
 * is the shared state: the receiver test writes offset 300, the VSI tests write offset 712, and
 * each test reads back from VFData what it put there.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvoRio.Models;
using SolvoRio.Models.General;
using SolvoRio.Models.VellaFen;
using SolvoRio.Models.Xplane;
using SolvoRio.Network.v20;
using Xunit;
using T = SolvoRio.Models.Xplane.DataRef.types;

namespace ZalneRix.Tests
{
    static class Wait
    {
        /// <summary>Polls until done; fails after 10 s. Call it outside TestApp.Run, so the UI thread runs meanwhile.</summary>
        public static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                // Checked inside the loop, so a condition that never holds fails at about 10 s
                // instead of hanging.
                Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
                Thread.Sleep(10);
            }
        }

        /// <summary>Reads a value on the UI thread.</summary>
        public static T UI<T>(Func<T> read)
        {
            T value = default;
            // The value is captured by the lambda and read after Run returns.
            TestApp.Run(() => value = read());
            return value;
        }
    }

    public class SolvoRioTests
    {

        /// <summary>
        /// Reads a 4-byte int from the given VFData offset.
        /// </summary>
        static int ReadInt(int offset) { int v = 0; VFData.Read(offset, ref v); return v; }

        [Fact]
        public void ReceiverStoresDataFollowsInstructionsWritesToTheHubAndTimesOut()
        {
            const int port = 45311;
            // The hub side listens on loopback 43000, where the receiver is expected to send
            // subscriptions and writes.
            using (var hub = new UdpClient(new IPEndPoint(IPAddress.Loopback, 43000)))
            using (var sender = new UdpClient())
            {
                // Receive below throws after 5 s instead of blocking forever.
                hub.Client.ReceiveTimeout = 5000;
                VFReceiver.start(new byte[] { 9, 8, 7 }, port);
                // Data datagram: 0, then offset 300 as little-endian 44 + 1 × 256, then the four
                // bytes stored there, which read back as the int 0x04030201.
                sender.Send(new byte[] { 0, 44, 1, 1, 2, 3, 4 }, 7, "127.0.0.1", port);
                Wait.Until(() => ReadInt(300) == 0x04030201);
                // The first datagram also marks the connection as up.
                Assert.Equal(1, Cockpit.estatConnexio);

                // Instructions go to the data port + 2 as ASCII "code:argument": 01 loads a screen
                // by name, and 02 with 1 sets the top-most flag.
                sender.Send(Encoding.ASCII.GetBytes("01:Panel"), 8, "127.0.0.1", port + 2);
                Wait.Until(() => Cockpit.loadScreen && Cockpit.loadScreenName == "Panel");
                sender.Send(Encoding.ASCII.GetBytes("02:1"), 4, "127.0.0.1", port + 2);
                Wait.Until(() => Cockpit.topMostChange && Cockpit.topMostValue);

                var from = new IPEndPoint(IPAddress.Any, 0);
                // The subscription bytes given to start are sent to the hub from the data port +
                // 100, here 45411.
                VFReceiver.updateSubscription();
                Assert.Equal(new byte[] { 9, 8, 7 }, hub.Receive(ref from));
                Assert.Equal(port + 100, from.Port);
                // A write to offset 300 reaches the hub as 2, 0, then the same 0, 44, 1 offset
                // header as a data datagram, then the bytes.
                VFReceiver.sendWrite(300, new byte[] { 5, 6 });
                Assert.Equal(new byte[] { 2, 0, 0, 44, 1, 5, 6 }, hub.Receive(ref from));

                // With no further data, the connection state falls back to 0 within Wait's 10 s.
                Wait.Until(() => Cockpit.estatConnexio == 0);
                VFReceiver.stop();
                // Binding here would throw SocketException if stop had left the port open.
                new UdpClient(port).Close(); // the data port is free again

                VFReceiver.start(new byte[0], port); // a restart receives datagram after datagram again
                sender.Send(new byte[] { 0, 44, 1, 5, 6, 7, 8 }, 7, "127.0.0.1", port);
                Wait.Until(() => ReadInt(300) == 0x08070605);
                sender.Send(new byte[] { 0, 44, 1, 9, 9, 9, 9 }, 7, "127.0.0.1", port);
                Wait.Until(() => ReadInt(300) == 0x09090909);
                VFReceiver.stop();
            }
        }

        [Fact]
        public void DataRefBuildsRrefDrefAndCmndPackets()
        {
            // Id 7 and name "sim/a" give a 413-byte packet with the id at 9 and the
            // null-terminated name at 13, the offsets XplanePeer reads.
            byte[] rref = new DataRef(7, "sim/a", 100).getRREF();
            Assert.Equal(413, rref.Length);
            Assert.Equal("RREF\0", Encoding.ASCII.GetString(rref, 0, 5));
            Assert.Equal(30, rref[5]);
            Assert.Equal(7, BitConverter.ToInt32(rref, 9));
            Assert.Equal("sim/a\0", Encoding.ASCII.GetString(rref, 13, 6));

            // A DREF is 509 bytes with the name at 9, matching XplanePeer's parse.
            byte[] dref = new DataRef(0, "sim/b").getXplanePacket();
            Assert.Equal(509, dref.Length);
            Assert.Equal("DREF\0", Encoding.ASCII.GetString(dref, 0, 5));
            Assert.Equal("sim/b\0", Encoding.ASCII.GetString(dref, 9, 6));

            // A command DataRef gives the same CMND packet from both getXplanePacket and getCMND.
            var command = new DataRef(0, "sim/c", 0, 0, 1, T.typeCommand);
            Assert.Equal("CMND\0sim/c\0", Encoding.ASCII.GetString(command.getXplanePacket(), 0, 11));
            Assert.Equal("CMND\0sim/c\0", Encoding.ASCII.GetString(command.getCMND(), 0, 11));
        }

        /// <summary>
        /// Builds a DataRef with the panel type, sum, mult, offset and X-Plane type under test,
        /// with the current value already set.
        /// </summary>
        static DataRef Ref(T panel, float value, float sum = 0, float mult = 1, int offset = 0, T xplane = T.typeFloat)
            => new DataRef(0, "x", offset, sum, mult, xplane, panel) { currentValue = value };

        [Fact]
        public void EachPanelTypeConvertsTheCurrentValue()
        {
            // Reading applies value × mult + sum: 12.7 × 2 + 1 = 26.4 stored as the int 26, 70 × 2
            // + 10 = 150, and 10 × 3 + 2 = 32.
            Assert.Equal(26, BitConverter.ToInt32(Ref(T.typeInteger, 12.7f, 1, 2).getBytesCurrentValue(), 0));
            Assert.Equal(150f, BitConverter.ToSingle(Ref(T.typeFloat, 70, 10, 2).getBytesCurrentValue(), 0));
            Assert.Equal(32d, BitConverter.ToDouble(Ref(T.typeDouble, 10, 2, 3).getBytesCurrentValue(), 0));
            // Offset 8248 turns the same double inputs into 36 instead of 32.
            Assert.Equal(36d, BitConverter.ToDouble(Ref(T.typeDouble, 10, 2, 3, 8248).getBytesCurrentValue(), 0));
            // Short and byte values both come out as 2 little-endian bytes; offset 2232 turns 1500
            // into 2800.
            Assert.Equal(new byte[] { 100, 0 }, Ref(T.typeShort, 100).getBytesCurrentValue());
            Assert.Equal(2800, BitConverter.ToInt16(Ref(T.typeShort, 1500, 0, 1, 2232).getBytesCurrentValue(), 0));
            Assert.Equal(new byte[] { 7, 0 }, Ref(T.typeByte, 7).getBytesCurrentValue());
            // BCD packs two digits per byte, low byte first: 1234 becomes 0x34, 0x12. Char5 is 5
            // null-padded ASCII bytes, so 42 becomes "042", and offset 3113 keeps one decimal, so
            // 7.5 becomes "07.5".
            Assert.Equal(new byte[] { 0x34, 0x12 }, Ref(T.typeBCD, 1234).getBytesCurrentValue());
            Assert.Equal("042\0\0", Encoding.ASCII.GetString(Ref(T.typeChar5, 42).getBytesCurrentValue()));
            Assert.Equal("07.5\0", Encoding.ASCII.GetString(Ref(T.typeChar5, 7.5f, 0, 1, 3113).getBytesCurrentValue()));
            Assert.Equal(2802.519, BitConverter.ToDouble(Ref(T.typeRankine8, 1200).getBytesCurrentValue(), 0), 3);
            // A null panel type gives one zero byte whatever the value. With the special X-Plane
            // type the offset decides: 1892 gives 1 and 10 gives 0.
            Assert.Equal(new byte[1], Ref(T.typeNull, 5).getBytesCurrentValue());
            Assert.Equal(1, BitConverter.ToInt32(Ref(T.typeInteger, 5, 0, 1, 1892, T.typeSpecial).getBytesCurrentValue(), 0));
            Assert.Equal(0f, BitConverter.ToSingle(Ref(T.typeInteger, 5, 0, 1, 10, T.typeSpecial).getBytesCurrentValue(), 0));
        }

        /// <summary>
        /// Converts panel bytes back to the float sent to X-Plane.
        /// </summary>
        static float Write(DataRef d, byte[] panel) => BitConverter.ToSingle(d.convertToWriteXplane(panel), 0);

        [Fact]
        public void EachPanelTypeConvertsAWriteForXplane()
        {
            // Writes invert the read rule as (panel − sum) / mult: 1234 − 4 = 1230, (150 − 10) / 2
            // = 70, (32 − 2) / 3 = 10, (26 − 1) / 2 = 12.5, (7 − 1) / 2 = 3.
            Assert.Equal(1230f, Write(Ref(T.typeBCD, 0, 4), new byte[] { 0x34, 0x12 }));
            Assert.Equal(70f, Write(Ref(T.typeFloat, 0, 10, 2), BitConverter.GetBytes(150f)));
            Assert.Equal(10f, Write(Ref(T.typeDouble, 0, 2, 3), BitConverter.GetBytes(32d)));
            Assert.Equal(12.5f, Write(Ref(T.typeInteger, 0, 1, 2), BitConverter.GetBytes(26)));
            Assert.Equal(3f, Write(Ref(T.typeByte, 0, 1, 2), new byte[] { 7 }));
            Assert.Equal(100f, Write(Ref(T.typeShort, 0), BitConverter.GetBytes((short)100)));
            // Offset 888 takes a single byte for a short, while an int panel value given only 2
            // bytes yields 0.
            Assert.Equal(5f, Write(Ref(T.typeShort, 0, 0, 1, 888), new byte[] { 5 }));
            Assert.Equal(0f, Write(Ref(T.typeInteger, 0), new byte[2]));
        }

        [Fact]
        public void VsiReadsOffset712AndComputesTheNeedleAngles()
        {
            VFData.WriteDirect(712, BitConverter.GetBytes(2000)); // 2000/256 m/s = 1538 fpm
            VSI.updateValues();
            for (int i = 0; i < 200; i++) VSI.update(); // each update eases the needles 1/8 of the way
            // (7/8)^200 ≈ 2.5 × 10⁻¹², so after 200 updates the needles match their targets to the
            // 2 places checked.
            Assert.Equal(132.4545, VSI.vsiAgulla, 2);
            Assert.Equal(132.4545, VSI.angleActualVsi, 2);
            Assert.Equal(95.6747, VSI.angleActualVsi40, 2);
            Assert.Equal(89.0048, VSI.angleActualVsi60, 2);
        }

        [Fact]
        public void VsiDialsFollowSpeedsBetweenTheirRanges()
        {
            // in 1/256 m/s: ±651 is ±500.6 fpm, ±1301 is ±1000.4 fpm
            foreach (var (raw, dial) in new[] { (651, 35.05), (-651, -35.05), (1301, 79.01), (-1301, -79.01) })
            {
                // Each case starts from the needles the previous case left, which 200 updates make
                // irrelevant. The expected angles mirror in sign, and both dials agree at these
                // speeds.
                VFData.WriteDirect(712, BitConverter.GetBytes(raw));
                VSI.updateValues();
                for (int i = 0; i < 200; i++) VSI.update();
                Assert.Equal(dial, VSI.angleActualVsi40, 2);
                Assert.Equal(dial, VSI.angleActualVsi60, 2);
            }
        }
    }
}
