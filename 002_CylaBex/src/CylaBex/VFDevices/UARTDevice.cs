/*
 * Receives fixed 11-byte packets from a serial device, turns each into a VFBusFloatPacket and
 * queues it in LastStatus for the consumer, and tracks whether the device still sends label 0x32.
 * Each packet with that label sets IsAlive and refills a countdown. A 200 ms dispatcher timer
 * counts it down and clears IsAlive once it reaches zero, so the flag drops after about 1.2 s of
 * silence. Outgoing packets and raw bytes are written asynchronously and skipped when the port is
 * not open and writable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RJCP.IO.Ports;
using ZalneRix.Models.VFHardware.Models;
using Avalonia.Threading;
using System.Collections.Concurrent;

namespace CylaBex.VFDevices
{
    public class UARTDevice : IDisposable

    {
        public bool packetReceived { get; set; }
        public readonly int bytesToReceive = 11;

        private Queue<byte> receivedData = new Queue<byte>();

        private SerialPortStream serialPort;
        private string name;
        private string port;
        private int baudRate;

        //I2C COMMUNICATIONS VARIABLES ONLY TO PC DEVICES
        private I2CReadCommand[] I2CReadCommandsArray;
        private char[] I2CReadString;
        private int I2CBytesToRecieve;

        /// <summary>
        /// Every decoded packet is added here in arrival order. This class never removes any, so
        /// the consumer dequeues them.
        /// </summary>
        public ConcurrentQueue<VFBusFloatPacket> LastStatus;
        private static DispatcherTimer tUpdater;

        public bool IsAlive = false;
        /// <summary>
        /// Ticks left before IsAlive is cleared. Counting 5 down to 0 and then one more tick, at
        /// 200 ms each, gives about 1.2 s.
        /// </summary>
        private int isAliveCounter = 5;

        public UARTDevice(string name, string port, int baudRate)
        {
            this.name = name;
            this.port = port;
            this.baudRate = baudRate;

            int numCores = Environment.ProcessorCount;
            int numThreadsAffect = numCores * 2;

            LastStatus = new ConcurrentQueue<VFBusFloatPacket>();
            serialPort = new SerialPortStream(this.port, this.baudRate, 8, Parity.None, StopBits.One);

            try
            {
                serialPort.Open();
                serialPort.DataReceived += DataReceivedEvent;
                // Drops bytes already buffered so stale data is not framed into the first packet.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();

            }
            catch
            { }

            // Runs on the Avalonia dispatcher at background priority. The field is static, so a
            // second instance replaces the reference.
            tUpdater = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, TUpdater_Tick);
            tUpdater.IsEnabled = true;
            tUpdater.Start();
        }

        public string GetName()
        {
            return this.name;
        }

        public string GetPort()
        {
            return this.port;
        }

        public async void Send(VFBusFloatPacket packet)
        {
            if (serialPort.IsOpen && serialPort.CanWrite)
            {
                byte[] data = packet.GetBytes();
                await serialPort.WriteAsync(data, 0, data.Length);
            }
        }


        public async void SendRaw(byte[] data)
        {
            if (serialPort.IsOpen && serialPort.CanWrite)
            {

                await serialPort.WriteAsync(data, 0, data.Length);
            }
        }

        public void Dispose()
        {
            if (tUpdater != null)
            {
                tUpdater.Stop();
                tUpdater.Tick -= TUpdater_Tick;
            }
            if (serialPort != null)
            {

                serialPort.Dispose();
            }
        }
        private void TUpdater_Tick(object sender, EventArgs e)
        {
            if (isAliveCounter == 0)
            {
                IsAlive = false;
            }
            else
            {
                isAliveCounter--;
            }
        }
        /// <summary>
        /// Appends every available byte to receivedData and frames them at once in ProcessData.
        /// </summary>
        private void DataReceivedEvent(object sender, SerialDataReceivedEventArgs e)
        {
            if (serialPort.CanRead)
            {
                lock (receivedData)
                {
                    byte[] data = new byte[serialPort.BytesToRead];
                    int read = serialPort.Read(data, 0, data.Length);
                    for (int i = 0; i < read; i++)
                    {
                        receivedData.Enqueue(data[i]);
                    }
                    ProcessData();
                }
            }
        }

        private void ProcessData()
        {
            // Takes 11 bytes at a time, so 25 buffered bytes give two packets and leave 3.
            while (receivedData.Count >= this.bytesToReceive)
            {
                byte[] packet = new byte[this.bytesToReceive];
                for (int i = 0; i < bytesToReceive; i++)
                {
                    packet[i] = receivedData.Dequeue();
                }

                VFBusFloatPacket msg = VFBusFloatPacket.ByteArrayToStructure(packet);
                LastStatus.Enqueue(msg);

                Debug.WriteLine(msg.Label + " - " + msg.Data);
             
                switch (msg.Label)
                {
                    case 0x32:
                        this.IsAlive = true;
                        this.isAliveCounter = 5;
                        break;
                }
            }
            // The remainder shorter than one packet stays queued. The next event
            // therefore completes it with its own first bytes.
        }


        public async void ClearSerialport()
        {
            if (serialPort.CanRead && serialPort.BytesToRead > 0)
            {
                byte[] data = new byte[serialPort.BytesToRead];
                await serialPort.ReadAsync(data, 0, data.Length);
            }
        }
    }
}
