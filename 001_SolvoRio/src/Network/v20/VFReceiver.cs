/*
 * Runs the UDP link with a local hub. start opens a data socket on the given port, an instruction
 * socket two ports above it and a send socket a hundred ports above it, then arms one asynchronous
 * receive on each listening socket. Each receive callback handles one datagram and arms the next
 * receive while running is true, so each socket has at most one receive pending. Data datagrams
 * are written into VFData by offset, instructions set Cockpit flags, and a one-second timer clears
 * Cockpit.estatConnexio when data stops arriving. start must run first, because updateSubscription
 * and sendWrite use the send socket it creates.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using SolvoRio.Models.General;
using System.Text;

namespace SolvoRio.Network.v20
{
    public class VFReceiver
    {
        public static string version = "22-11-2017";
        /// <summary>
        /// Default only; start replaces it with its port argument before any socket is opened.
        /// </summary>
        static int listenPort = 44088;
        /// <summary>
        /// Only serves as the initial endpoint passed to EndReceive; the instruction socket itself
        /// binds to listenPort plus two.
        /// </summary>
        static int listenPortInstruccions = 44090;
        static IPEndPoint ipHub = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 43000);

        static UdpClient udpListen;
        static UdpClient udpListenInstruccions;
        static UdpClient udpSend;

        static byte[] substribeStream;
        /// <summary>
        /// Shared scratch for the two offset bytes of each data datagram; every call to Receive
        /// reuses it.
        /// </summary>
        static byte[] offsetByte = new byte[2];
        static Timer timeoutConnection;
        /// <summary>
        /// Cleared by stop so that the receive callbacks stop arming new receives.
        /// </summary>
        static bool running = true;

        public static void start(byte[] substribeStream, int port = 44088)
        {
            VFReceiver.substribeStream = substribeStream;
            listenPort = port;
            running = true;

            udpListen = new UdpClient(listenPort);
            udpListenInstruccions = new UdpClient(listenPort + 2);
            udpSend = new UdpClient(listenPort + 100);

            startListen();
            startListenInstruccions();

            timeoutConnection = new Timer();
            timeoutConnection.Elapsed += new ElapsedEventHandler(timeoutConnection_Tick);
            timeoutConnection.Interval = 1000;
            // The timer repeats every second. Receive restarts it on each valid datagram, so the
            // connection state drops to 0 only after a full second without one.
            timeoutConnection.Start();
        }
        public static void updateSubscription()
        {
            udpSend.Send(substribeStream, substribeStream.Length, ipHub);
        }
        public static void stop()
        {
            try
            {
                // Set before the socket is closed so the callback that completes on close does not
                // arm another receive; its failing EndReceive is swallowed by the catch in
                // Receive.
                running = false;
                udpListen.Close();
                udpListenInstruccions.Close();
                udpSend.Close();
                timeoutConnection.Stop();
                if (SolvoRio.Models.VFData.timerUpdateValues != null)
                {
                    SolvoRio.Models.VFData.timerUpdateValues.Stop();
                }
            }
            catch(Exception )
            {

            }
        }
        static bool startListenInstruccions()
        {
            udpListenInstruccions.BeginReceive(ReceiveInstruccions, new object());
            return true;
        }
        private static void ReceiveInstruccions(IAsyncResult ar)
        {
            try
            {

                IPEndPoint ip = new IPEndPoint(IPAddress.Any, listenPortInstruccions);
                byte[] bytes = udpListenInstruccions.EndReceive(ar, ref ip);

                string message = Encoding.ASCII.GetString(bytes);

                // A message that contains "01:" loads the screen named by everything after its
                // first three characters. A message with "02:" sets always-on-top when its fourth
                // character is "1", so "02:1" gives true. Any other text is taken whole as a
                // screen name.
                if (message.IndexOf("01:") != -1)
                {
                    String a = message.Substring(3);

                    SolvoRio.Models.General.Cockpit.loadScreenName = a;
                    SolvoRio.Models.General.Cockpit.loadScreen = true;
                }
                else if (message.IndexOf("02:") != -1)
                {
                    SolvoRio.Models.General.Cockpit.topMostValue = (message.Substring(3, 1).Equals("1"));
                    SolvoRio.Models.General.Cockpit.topMostChange = true;
                }
                else
                {
                    SolvoRio.Models.General.Cockpit.loadScreenName = message;
                    SolvoRio.Models.General.Cockpit.loadScreen = true;
                }
            }
            catch(Exception )
            {

            }


            if (running)
            {
                startListenInstruccions();
            }
        }
        static bool startListen()
        {
            udpListen.BeginReceive(Receive, new object());
            return true;
        }
        private static void Receive(IAsyncResult ar)
        {
            try
            {

                IPEndPoint ip = new IPEndPoint(IPAddress.Any, listenPort);
                byte[] bytes = udpListen.EndReceive(ar, ref ip);

                // Only loopback datagrams of at least three bytes count. Byte 0 is skipped, bytes
                // 1 and 2 are the offset, and the rest is the value: a 7-byte datagram writes a
                // 4-byte value, and a 3-byte one writes an empty value.
                if (IPAddress.IsLoopback(ip.Address) && bytes.Length >= 3)
                {
                    Cockpit.estatConnexio = 1;

                    // Disabling and then restarting the timer resets its countdown to a full
                    // second.
                    timeoutConnection.Enabled = false;
                    byte[] value = new byte[bytes.Length - 3];
                    Array.Copy(bytes, 1, offsetByte, 0, 2);
                    Array.Copy(bytes, 3, value, 0, value.Length);
                    SolvoRio.Models.VFData.WriteDirect(BitConverter.ToUInt16(offsetByte, 0), value);

                    timeoutConnection.Enabled = true;
                    timeoutConnection.Start();
                }
            }
            catch (Exception )
            {

            }
            if (running)
            {
                startListen();
            }
        }
        public static void sendWrite(short offset, byte[] data)
        {
            // Layout: byte 0 is the operation, bytes 3 and 4 hold the offset, and the data starts
            // at byte 5; bytes 1 and 2 stay zero. For example, 4 bytes of data give a 9-byte
            // message.
            byte[] message = new byte[data.Length + 3 + 2];
            byte[] offsetByte = BitConverter.GetBytes(offset);
            byte[] lengthByte = new byte[2]; //2bytes, max length: 65.535 bytes

            //OPERATION TYPE:
            message[0] = 2; //write


            //OFFSET
            Array.Copy(offsetByte, 0, message, 3, offsetByte.Length);

            Array.Copy(data, 0, message, 5, data.Length);

            udpSend.Send(message, message.Length, ipHub);
        }
        private static void timeoutConnection_Tick(object sender, EventArgs e)
        {
            Cockpit.estatConnexio = 0;
        }
    }
}
