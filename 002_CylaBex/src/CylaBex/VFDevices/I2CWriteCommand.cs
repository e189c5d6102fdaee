/*
 * Builds the text frame for an I2C write: 'S', the target address as two hex digits, two hex
 * digits per data value, then 'P'. The device class writes this frame straight to the serial port.
 */
namespace CylaBex.VFDevices
{
    public class I2CWriteCommand
    {
        private int address;
        private int[] data;

        public I2CWriteCommand(int _address, int[] _data)
        {
            this.address = _address;
            this.data = _data;
        }

        public char[] parseToI2CFormat()
        {
            int address = this.getaddress();
            int address_MSB = address / 16;
            int address_LSB = address % 16;

            int nData = getData().Length;



            // Four fixed characters (S, two address digits, P) plus two per data value. Data value
            // i lands at 3+2i and 4+2i, and P at 3+2n. For address 0x20 and data {0x01, 0xFF} the
            // result is the eight characters S2001FFP.
            char[] parsedWrite = new char[4 + (nData * 2)];

            parsedWrite[0] = 'S';
            parsedWrite[1] = IntegerToAscii(address, 1);
            parsedWrite[2] = IntegerToAscii(address, 0);

            for (int i = 0; i < nData; i++)
            {
                parsedWrite[(2 * (i)) + 3] = IntegerToAscii(getData()[i], 1);
                parsedWrite[((2 * (i)) + 3) + 1] = IntegerToAscii(getData()[i], 0);
            }

            parsedWrite[(2 * (nData)) + 3] = 'P';

            return parsedWrite;
        }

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

        public int[] getData()
        {
            return this.data;
        }
        public int getaddress()
        {
            return this.address;
        }
    }
}
