/*
 * Describes one I2C read request and turns it into the six-character text frame sent to the serial
 * adapter: 'S', the address as two hex digits, the byte count as two hex digits, then 'P'. The
 * constructor rejects either value above 255 so each fits in two hex digits. The device class
 * joins these frames and uses each byte count to size the expected reply.
 */
namespace CylaBex.VFDevices
{
    using System;

    public class I2CReadCommand
    {
        // Start + 2 bytes Address + 2 bytes NumBytes + Stop
        public static int Lenght = 6;
        private int address;
        private int bytesToRecieve;

        public I2CReadCommand(int _address, int _bytesToRecieve)
        {
            if (_address <= 255)
            {
                this.address = _address;
            }
            else
            {
                throw new ArgumentException("Address out of 0x00 - 0xFF range", "int _address");
            }

            if (_bytesToRecieve <= 255)
            {
                this.bytesToRecieve = _bytesToRecieve;
            }
            else
            {
                throw new ArgumentException("Bytes To Recieve out of 0x00 - 0xFF", "int _bytesToRecieve");
            }
        }

        public char[] parseToI2CFormat()
        {
            int address = this.getaddress();
            int address_MSB = address / 16;
            int address_LSB = address % 16;

            int numByte = this.getBytesToRecieve();
            int numByte_MSB = numByte / 16;
            int numByte_LSB = numByte % 16;

            // For address 0x40 and 2 bytes to receive, this yields S4002P.
            char[] parsedRead = new char[] {
                'S',
                this.IntegerToAscii(address, 1),
                this.IntegerToAscii(address, 0),
                this.IntegerToAscii(numByte, 1),
                this.IntegerToAscii(numByte, 0),
                'P'
                };
            return parsedRead;
        }

        /// <summary>
        /// Returns one hex digit. XSB 0 takes the low nibble and any other XSB shifts right by
        /// four. For example, 0x3C gives '3' for the high digit and, for the low one, 12 + 'A' - 10
        /// = 'C'.
        /// </summary>
        private char IntegerToAscii(int value, int XSB)
        {
            int thisNumber;

            if (XSB == 0)
            {
                thisNumber = value & 0x0F;
            }
            else
            {
                thisNumber = value >> 4;
            }
            if (thisNumber >= 10)
            {
                return (char)(thisNumber + ('A' - 10));
            }
            else
            {
                return (char)(thisNumber + '0');
            }
        }
        public int getBytesToRecieve()
        {
            return this.bytesToRecieve;
        }
        public int getaddress()
        {
            return this.address;
        }
    }
}
