/*
 * Drives an I2C input board over a serial port. setI2CReadComands joins the read frames and caches
 * how many reply bytes they produce, and sendI2CReadComands drains pending input and sends those
 * frames. The DataReceived handler reads what arrived; once a reply is long enough it decodes it
 * into inputsStatus and sets packetReceived for the caller to poll. inputsStatus is keyed by chip
 * address times 16 plus an input offset. It holds single bits or raw byte values depending on the
 * chip family, and writes go out directly as I2C write frames.
 */
using RJCP.IO.Ports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace CylaBex.VFDevices
{
    public class SerialDevice : IDisposable

    {


        /// <summary>
        /// Maps address * 16 + offset to the last decoded value. Entries are created or overwritten
        /// on each decoded reply and never removed.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> inputsStatus { get; set; }
        /// <summary>
        /// Set true after a long-enough reply is handled. Nothing in this class resets it, so the
        /// caller clears it before waiting for the next reply.
        /// </summary>
        public bool packetReceived { get; set; }

        private Queue<byte> receivedData = new Queue<byte>();

        private SerialPortStream serialPort;
        private string name;
        private string port;
        private int baudRate;
        private string PID;
        //I2C COMMUNICATIONS VARIABLES ONLY TO PC DEVICES
        private I2CReadCommand[] I2CReadCommandsArray;
        private char[] I2CReadString;
        /// <summary>
        /// Expected reply length in bytes, cached by setI2CReadComands. It stays 0 until then, so
        /// any incoming chunk passes the length test in the receive handlers.
        /// </summary>
        private int I2CBytesToRecieve;
        public int bytesToReceive;

        /// <summary>
        /// Static, so every instance shares one timer reference and each four-argument constructor
        /// call replaces it.
        /// </summary>
        private static System.Timers.Timer tUpdater;

        public SerialDevice(string name, string port, int baudRate)
        {
            this.name = name;
            this.port = port;
            this.baudRate = baudRate;

            this.inputsStatus = new Dictionary<int, int>();


            serialPort = new SerialPortStream(this.port, this.baudRate, 8, Parity.None, StopBits.One);
            // An open failure is logged. The object is still built, the handler is not attached,
            // and later calls find the port closed.
            try
            {
                serialPort.Open();
                serialPort.DataReceived += DataReceivedEvent;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Could not open " + this.port + ": " + ex.Message);
            }

        }
        /// <summary>
        /// Polling counterpart to the DataReceived handler. It reads every buffered byte, also
        /// copies it into receivedData, and decodes when the chunk reaches the expected reply
        /// length; shorter chunks are logged with their size and dropped.
        /// </summary>
        private async void TUpdater_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (serialPort.CanRead)
            {
                byte[] data = new byte[serialPort.BytesToRead];

                await serialPort.ReadAsync(data, 0, data.Length);
                foreach (var b in data)
                {
                    receivedData.Enqueue(b);
                }

                if (data.Length >= this.I2CBytesToRecieve)
                {
                    this.ClearSerialport();
                    this.UpdateIOStatus(data);
                    this.packetReceived = true;
                }
                else
                {
                    System.Console.WriteLine("paquets descartats : " + data.Length);

                }




            }
        }


        public SerialDevice(string name, string port, int baudRate, string PID)
        {
            this.name = name;
            this.port = port;
            this.baudRate = baudRate;
            this.PID = PID;

            this.inputsStatus = new Dictionary<int, int>();

            serialPort = new SerialPortStream(this.port, this.baudRate, 8, Parity.None, StopBits.One);
            try
            {
                serialPort.Open();
                serialPort.DataReceived += DataReceivedEvent;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Could not open " + this.port + ": " + ex.Message);
            }

            if (tUpdater != null)
            {
                tUpdater.Stop();
                tUpdater.Dispose();
            }
            tUpdater = new System.Timers.Timer();
            tUpdater.Interval = 20;
            tUpdater.Start();
        }

        public string GetPID()
        {
            return this.PID;
        }


        /// <summary>
        /// Drains unread input so leftovers from an earlier reply don't mix into the next one, then
        /// sends all cached read frames in one write. Any exception, including the one thrown when
        /// setI2CReadComands was never called, disposes the port and ends use of this device.
        /// </summary>
        public void sendI2CReadComands()
        {
            try
            {
                if (serialPort.CanRead)
                {
                    ClearSerialport();

                    serialPort.Write(I2CReadString, 0, I2CReadString.Length);
                }
            }
            catch (Exception)
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// Command k fills characters 6k through 6k+5, so three commands give an 18-character
        /// string. The caller's own array is stored, not a copy. The expected reply length is
        /// recomputed at the end so it always matches the frames just built.
        /// </summary>
        public void setI2CReadComands(I2CReadCommand[] _I2CReadCommandsArray)
        {
            int totalSize = (_I2CReadCommandsArray.Length) * I2CReadCommand.Lenght;
            int offsetArray = 0;
            int offset = 0;
            this.I2CReadCommandsArray = _I2CReadCommandsArray;
            this.I2CReadString = new char[totalSize];

            foreach (I2CReadCommand item in _I2CReadCommandsArray)
            {
                char[] toI2CCommand = item.parseToI2CFormat();


                for (offset = 0; offset < I2CReadCommand.Lenght; offset++)
                {
                    I2CReadString[offset + (offsetArray * I2CReadCommand.Lenght)] = toI2CCommand[offset];
                }
                offsetArray++;
            }

            this.I2CBytesToRecieve = this.GetI2CReadBytesToRecieve();
        }
        /// <summary>
        /// This method returns the number of bytes that have to be read on the response of the sendI2CReadcommans method
        /// </summary>
        public int GetI2CReadBytesToRecieve()
        {
            // Each command adds two hex characters per byte plus one newline. Commands reading 2
            // and 4 bytes give (2*2+1) + (4*2+1) = 14, and with no commands set the result is 0.
            int totalBytes = 0;
            if (this.I2CReadCommandsArray == null)
                return totalBytes;
            foreach (I2CReadCommand item in this.I2CReadCommandsArray)
            {
                totalBytes = totalBytes + (item.getBytesToRecieve() * 2) + 1; // we need 2 bytes per input to read and one extra for  'NL' = 0x0A
            }
            return totalBytes;
        }



        /// <summary>
        /// Returns a new array holding the same command objects, so callers can't replace entries
        /// in the stored one. It throws if no commands were ever set.
        /// </summary>
        public I2CReadCommand[] GetI2CReadCommandsArray()
        {
            I2CReadCommand[] copyI2CReadCommandArray = new I2CReadCommand[this.I2CReadCommandsArray.Length];
            System.Array.Copy(this.I2CReadCommandsArray, copyI2CReadCommandArray, this.I2CReadCommandsArray.Length);
            return copyI2CReadCommandArray;
        }

        /// <summary>
        /// Unlike the read path, a closed port is reported with an IOException instead of disposing
        /// the device.
        /// </summary>
        public void sendI2CWriteCommand(I2CWriteCommand rc)
        {
            if (serialPort.IsOpen)
            {
                char[] writeString = rc.parseToI2CFormat();

                serialPort.Write(writeString, 0, writeString.Length);
            }
            else
            {
                throw new System.IO.IOException("Data could not be sent, serial port is closed.");
            }
        }

        public string GetName()
        {
            return this.name;
        }

        public string GetPort()
        {
            return this.port;
        }

        public int GetBaudRate()
        {
            return this.baudRate;
        }

        public void Write()
        {
            if (this.serialPort.IsOpen && this.serialPort.CanWrite)
            {
            }
        }

        public void Dispose()
        {
            if (serialPort != null)
            {

                serialPort.Dispose();
            }
            if (tUpdater != null)
            {
                tUpdater.Stop();
                tUpdater.Dispose();
                tUpdater = null;
            }
        }

        /// <summary>
        /// Reads all bytes buffered when the event fires. A chunk at least as long as the expected
        /// reply drains anything that arrived meanwhile and is handed to the decoder. A shorter
        /// chunk is dropped, so a reply split across two events is lost.
        /// </summary>
        private async void DataReceivedEvent(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPortStream sp = (SerialPortStream)sender;
            if (serialPort.CanRead)
            {
                byte[] data = new byte[sp.BytesToRead];
                // Only the bytes actually read are kept.
                Array.Resize(ref data, await sp.ReadAsync(data, 0, data.Length));


                // UpdateIOStatus decodes only chunks of exactly the expected length. A longer
                // chunk still sets packetReceived without changing inputsStatus.
                if (data.Length >= this.I2CBytesToRecieve)
                {
                    this.ClearSerialport();
                    this.UpdateIOStatus(data);
                    this.packetReceived = true;
                }



            }
        }

        /// <summary>
        /// The reply is ASCII text with one line of hex digit pairs per read command, each line
        /// ending in 0x0A, in the order the frames were sent.
        /// </summary>
        private void UpdateIOStatus(byte[] packet)
        {
            //I2Cresponses BINARY REply:    XX YY ZZ ( Starting on WITH XX  that tells the I2C address of the group of inputs that are read repeated for each message)
            //                              111X XXX1 ( Repeat for response number N)
            //                              ....................
            //                              Does not convert data to BIG enedian this should be done in the software.
            int i, e, d, m;
            int packetLenght = packet.Length;
            if (packetLenght != 0)
            {
                if (packetLenght == this.GetI2CReadBytesToRecieve())
                {
                    I2CReadCommand[] internalI2CReadCommandsArray = this.GetI2CReadCommandsArray();
                    var asciiResponseBytes = Encoding.UTF8.GetString(packet);
                    // N newline-terminated lines split into N+1 parts, the last one empty, hence
                    // the Length - 1 test. For example, 0AFF newline 12 newline splits into three
                    // parts for two commands.
                    var responseBytesArray = asciiResponseBytes.Split(Convert.ToChar(0x0A));
                    if (responseBytesArray.Length - 1 == internalI2CReadCommandsArray.Length)
                    {
                        int intDezim;
                        int intHex;
                        for (d = 0; d < internalI2CReadCommandsArray.Length; d++)
                        {
                            intDezim = 0;
                            var responseLine = responseBytesArray[d];
                            if (responseLine.Length % 2 != 0 || !Regex.IsMatch(responseLine, "^[0-9A-Fa-f]*$"))
                                continue;
                            int[] responseIntArray = new int[responseLine.Length / 2];
                            // Each pair of hex characters becomes one byte value, so 0AFF gives
                            // {10, 255}. A line of odd length or with any other character is
                            // skipped above.
                            for (intDezim = 0; intDezim < responseLine.Length; intDezim = intDezim + 2)
                            {
                                char[] myCharArray = responseLine.ToCharArray();
                                intHex = Convert.ToInt32(myCharArray[intDezim].ToString(), 16);
                                intHex = (intHex * 16) + Convert.ToInt32(myCharArray[intDezim + 1].ToString(), 16);
                                responseIntArray[intDezim / 2] = intHex;
                            }
                            // Parse bytes with address
                            int thisAddress = internalI2CReadCommandsArray[d].getaddress();
                            int addressMSBDec = thisAddress / 16;
                            int addressLSBHex = thisAddress % 16;

                            // The high nibble of the address picks the chip family, and with it
                            // how the bytes are stored.
                            if (addressMSBDec == 0x4 || addressMSBDec == 0x7)       // It is a IN 144X-74LV (Master )
                            {
                                for (e = 0; e < responseIntArray.Length; e++)
                                {
                                    // Each byte expands into 8 single-bit entries with key =
                                    // address*16 + byte*8 + bit. For address 0x40, bit 3 of the
                                    // second byte goes to key 1024 + 8 + 3 = 1035.
                                    m = (e) * 8;    // As the internal array is synchronized with an array of 8 bits each
                                    int[] bit = intToBitArray(responseIntArray[e]);
                                    for (int s = 0; s < bit.Length; s++)
                                    {
                                        this.inputsStatus[(thisAddress * 16) + s + m] = bit[s];
                                    }
                                }
                            }
                            else if (addressMSBDec == 0x2)  // It is a ADS1015 (analog to digital converter)
                            {
                                for (e = 0; e < responseIntArray.Length; e++)
                                {
                                    // Stored as raw byte values, one key per byte, without
                                    // combining high and low bytes.
                                    this.inputsStatus[(thisAddress * 16) + e] = responseIntArray[e];
                                }
                            }
                            else if (addressMSBDec == 0x9)  // It is a PCF8574AT - 0x4E
                            {
                                // The  PCF8574 REQUIRES to send a high '1' to set the PINS to input.
                                // We won't do this right now but use a mask. 
                                // The signal comes corectly but inverted

                                // OJO I2C PSE ADREÇA LLEGITS AL REVÉS D'ON SURTEN ESCRITS !!!!! era veritat per això hi havia problemes 

                                if (responseIntArray.Length == 4)
                                {
                                    // Only exactly four bytes are handled. They are rotated by
                                    // one, so bytes {a, b, c, d} land at offsets 0 to 3 as b, c,
                                    // d, a; other lengths leave this address unchanged.
                                    for (e = 0; e < responseIntArray.Length; e++)
                                    {
                                        i = e + 1;
                                        if (i > responseIntArray.Length - 1) i = 0;
                                        this.inputsStatus[(thisAddress * 16) + e] = responseIntArray[i];
                                    }
                                }
                            }

                            else if (addressMSBDec == 0xB)  // It is a PCF8574AT - 0x38
                            {
                                // Not sure but seems that the PCF8574AT do not require to send a high '1' to set the PINS to input.
                                for (e = 0; e < responseIntArray.Length; e++)
                                {
                                    this.inputsStatus[(thisAddress * 16) + e] = responseIntArray[e];
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads and discards whatever is buffered. Being async void, it returns to the caller at
        /// its first pending await, so the drain may still be running when the caller goes on.
        /// </summary>
        public async void ClearSerialport()
        {
            if (serialPort.CanRead && serialPort.BytesToRead > 0)
            {
                byte[] data = new byte[serialPort.BytesToRead];
                await serialPort.ReadAsync(data, 0, data.Length);
            }
        }


        /// <summary>
        /// Packs up to 32 bits into an int, with bit 0 of the BitArray as the least significant
        /// bit. Longer arrays are rejected.
        /// </summary>
        public int GetIntFromBitArray(BitArray bitArray)
        {
            if (bitArray.Length > 32)
                throw new ArgumentException("Argument length shall be at most 32 bits.");

            var array = new int[1];
            bitArray.CopyTo(array, 0);
            return array[0];
        }

        /// <summary>
        /// Turns a byte into 8 ints, with index 0 holding bit 0 and every bit inverted: a set bit
        /// yields 0 and a clear bit yields 1. For 5 (00000101) the result is {0,1,0,1,1,1,1,1}.
        /// </summary>
        public static int[] intToBitArray(int number)
        {
            // For 16 bits max
            if (number >= 65536)
                throw new ArgumentException("int number out of the 16 bits max range", "int number");

            int[] c;
            string i;
            i = Convert.ToString(number, 2);
            // Values from 256 up are padded to 16 characters and fail the length check below, so
            // only 0 to 255 is accepted. Negative inputs give a 32-character string and fail the
            // same way.
            if (number < 256)
            {
                i = i.PadLeft(8, '0');
            }
            else
            {
                i = i.PadLeft(16, '0');
            }
            char[] e = i.ToCharArray();  // Converts to an array of chars
            if (e.Length != 8)
                throw new ArgumentException("Convert int to bool array exception, c.lenght is not 8 chars ", "int number");
            c = new int[e.Length];

            // Convert '1' to 0 & '0' to 1
            int m;
            for (m = 0; m < e.Length; m++)
            {
                if (e[m] == '0')
                    c[m] = 1;
                else
                    c[m] = 0;
            }

            // Revert the order
            for (m = 0; m < c.Length / 2; m++)
            {
                int temp = c[m];
                c[m] = c[c.Length - 1 - m];
                c[c.Length - 1 - m] = temp;
            }
            return c;
        }
    }
}
