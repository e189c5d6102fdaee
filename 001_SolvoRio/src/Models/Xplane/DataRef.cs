/*
 * Holds one simulator data reference and converts its value in both directions.
 * getBytesCurrentValue scales currentValue with mult and sum into the panel layout chosen by
 * PreparType, and convertToWriteXplane turns panel bytes back into a float for the simulator. The
 * constructor prebuilds a DREF or CMND packet that carries the name, while getRREF and getCMND
 * fill a shared request buffer on demand. Some offsets get fixed handling of their own inside the
 * conversions.
 */
using System;
using System.Linq;

namespace SolvoRio.Models.Xplane
{
    public class DataRef
    {
        public string name = "";
        public int offset;
        public float currentValue;
        public int currentValueInt;
        public Int16 currentValueInt16;
        public string currentString = "";
        /// <summary>
        /// The panel value is normally currentValue * mult + sum, and convertToWriteXplane undoes
        /// this as (panel - sum) / mult.
        /// </summary>
        public float mult = 1;
        public float sum = 0;
        /// <summary>
        /// Copied into bytes 9 to 12 of the RREF request.
        /// </summary>
        public int index;
        /// <summary>
        /// Shared by RREF and CMND requests: a name can take at most 400 bytes from byte 13 for
        /// RREF, or 408 bytes from byte 5 for CMND.
        /// </summary>
        private byte[] xPlaneRREF = new byte[413];
        private byte[] xPlaneDref = new byte[256];
        /// <summary>
        /// Fixed at 509 bytes. The name starts at byte 9 for DREF or byte 5 for CMND, so a name
        /// over 500 or 504 ASCII bytes makes the constructor throw.
        /// </summary>
        private byte[] xPlanePacket = new byte[509];
        private bool rrefCreated = false;
        /// <summary>
        /// Changes behaviour only for typeSpecial and typeCommand; PreparType chooses the layout on
        /// the panel side.
        /// </summary>
        public types xPlaneType = types.typeFloat;
        public types PreparType = types.typeInteger;
        public enum types
        {
            typeByte,
            typeShort,
            typeInteger,
            typeLong,
            typeFloat,
            typeDouble,
            typeBCD, //two decimals only
            typeSpecial,
            typeChar5, // 5 chars
            typeCommand, // 5 chars
            typeRankine8, //8 byte number of degrees Rankine
            typeString,
            typeNull,
            write,
            strarray
        }
        public int timesUpdated = 0;
        public int bitIndex = 0;

        /// <summary>
        /// The decimal point is fixed to "." so that typeChar5 text does not follow the current
        /// culture.
        /// </summary>
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        public DataRef(int index = 0, string name = "", int offset = 0, float sum = 0, float mult = 1, types xPlaneType = types.typeFloat, types PreparType = types.typeInteger, int bitIndex = 0)
        {
            this.name = name;
            this.currentValue = 0;
            this.currentValueInt = 0;
            this.offset = offset;
            this.index = index;
            this.sum = sum;
            this.mult = mult;
            this.PreparType = PreparType;
            this.xPlaneType = xPlaneType;
            this.bitIndex = bitIndex;
            nfi.NumberDecimalSeparator = ".";
            // Non-command references leave bytes 5 to 8 zero here.
            if (this.xPlaneType != types.typeCommand)
            {
                xPlaneDref = System.Text.Encoding.ASCII.GetBytes(name);
                xPlanePacket[0] = 68; //D
                xPlanePacket[1] = 82; //R
                xPlanePacket[2] = 69; //E
                xPlanePacket[3] = 70; //F
                xPlanePacket[4] = 0;  //Null               
                System.Array.Copy(xPlaneDref, 0, xPlanePacket, 9, xPlaneDref.Length);
            }
            else
            {
                xPlaneDref = System.Text.Encoding.ASCII.GetBytes(name);
                xPlanePacket[0] = 67; //C
                xPlanePacket[1] = 77; //M
                xPlanePacket[2] = 78; //N
                xPlanePacket[3] = 68; //D
                xPlanePacket[4] = 0;  //Null 
                System.Array.Copy(xPlaneDref, 0, xPlanePacket, 5, xPlaneDref.Length);
            }
        }

        /// <summary>
        /// Returns the byte count a panel value of PreparType takes; types not listed, such as
        /// special, command and string, default to 4.
        /// </summary>
        public int getPreparSize()
        {
            switch (this.PreparType)
            {
                case types.typeByte:
                    return 1;
                case types.typeShort:
                    return 2;
                case types.typeInteger:
                    return 4;
                case types.typeLong:
                    return 8;
                case types.typeFloat:
                    return 4;
                case types.typeDouble:
                    return 8;
                case types.typeBCD:
                    return 2;
                case types.typeChar5:
                    return 5;
                case types.typeRankine8:
                    return 8;
                case types.typeNull:
                    return 0;
                default:
                    return 4;
            }
        }

        public byte[] getBytesCurrentValue()
        {
            float temp;

            //Variables especials, no es comporten de forma normal (es modifiquen en actualitzar)

            if (this.xPlaneType == types.typeSpecial)
            {
                // Special references ignore currentValue and return a fixed or derived value
                // chosen by offset.
                switch (offset)
                {
                    case 1892://HEWHF
                        return BitConverter.GetBytes(1);
                    case 1980://HEWHF
                        return BitConverter.GetBytes(1);

                }
                if (offset == 15354)//HEWHF
                {
                    // For example, if offset 15352 holds 4, the result is the int 4095, which is
                    // 16383 / 4 truncated.
                    temp = (float)DataRefCollection.getValueByOffset(15352);
                    if (temp != 0)
                    {
                        return BitConverter.GetBytes((int)(16383f / temp));
                    }
                }
                return BitConverter.GetBytes(0.0f);
            }


            switch (this.PreparType)
            {
                case types.typeBCD:
                    // For example, currentValue 1234 with mult 1 and sum 0 gives the bytes 0x34,
                    // 0x12.
                    return IntToBCD((Int16)((currentValue * mult) + sum));
                case types.typeFloat:
                    return BitConverter.GetBytes((float)(((float)currentValue * mult) + sum));
                case types.typeDouble:
                    // These offsets add sum before multiplying: value 10 with sum 2 and mult 3
                    // gives 36 instead of 32.
                    if (offset == 8248 || offset == 8504 || offset == 15192 || offset == 15000)
                    {
                        return BitConverter.GetBytes((double)(((currentValue) + sum) * mult));
                    }
                    return BitConverter.GetBytes((double)((currentValue * mult) + sum));
                case types.typeShort:
                    if (offset == 2232 || offset == 2384)
                    {
                        // These two offsets never report below 2800, so a scaled 1500 is sent as
                        // 2800.
                        if (currentValue * mult + sum < 2800)
                        {
                            return BitConverter.GetBytes((Int16)2800);
                        }
                        return BitConverter.GetBytes((Int16)((currentValue * mult) + sum));
                    }
                    else
                    {
                        return BitConverter.GetBytes((Int16)((currentValue * mult) + sum));
                    }
                case types.typeByte:
                    // The scaled value is cast to byte and then widened to a 2-byte short.
                    return BitConverter.GetBytes((Int16)((byte)((currentValue * mult) + sum)));
                case types.typeChar5:
                    byte[] b = new byte[5];
                    // Offset 3113 keeps four characters in "00.0" form, so 7.5 gives "07.5". Other
                    // offsets keep three digits, so 42 gives "042", and a value of 1000 or more
                    // keeps only its first three characters. Unused bytes stay zero.
                    if (offset == 3113)
                    {
                        Array.Copy((currentValue.ToString("00.0 ", this.nfi).ToCharArray(0, 4)).Select(c => (byte)c).ToArray(), 0, b, 0, 4);
                    }
                    else
                    {
                        Array.Copy((currentValue.ToString("000 ", this.nfi).ToCharArray(0, 3)).Select(c => (byte)c).ToArray(), 0, b, 0, 3);
                    }
                    return b;
                case types.typeRankine8:
                    // Ignores mult and sum. For example, currentValue 1200 gives 273.15 * 9 / 5 *
                    // 5.7, about 2802.5, as an 8-byte double.
                    return BitConverter.GetBytes((((double)(currentValue - 1200f + 273.15)) * 9.0 / 5.0) * 5.7f);
                case types.typeNull:
                    return new byte[1];
                default:
                    // Integer and every other type: the scaled value is truncated toward zero into
                    // a 4-byte int.
                    return BitConverter.GetBytes((int)((currentValue * mult) + sum));
            }
        }
        /// <summary>
        /// Packs four decimal digits into nibbles, lowest digit in the low nibble, low byte first:
        /// 1234 becomes 0x1234 and is returned as 0x34, 0x12. Values outside 0 to 9999 give two
        /// zero bytes.
        /// </summary>
        static byte[] IntToBCD(int input)
        {
            if (input > 9999 || input < 0)
            {
                return new byte[] { 0, 0 };
            }
            int num = 0;
            int pos = 0;
            for (int i = 0; i < 4; i++)
            {
                int digit = input % 10;
                num |= (digit) << pos;
                input /= 10;
                pos += 4;
            }
            return new byte[] { (byte)(num & 255), (byte)(num >> 8) };
        }
        /// <summary>
        /// Turns a panel write into the float the simulator receives. A length that does not match
        /// PreparType, or any type not listed, yields 0.0f.
        /// </summary>
        public byte[] convertToWriteXplane(byte[] value)
        {
            int temp;
            switch (this.PreparType)
            {
                case types.typeBCD:
                    temp = 0;
                    // Bytes are read high byte first, two digits each: 0x34, 0x12 decodes to 12
                    // and then 1234. Only sum is removed from the decoded number.
                    foreach (byte b in Enumerable.Reverse(value))
                    {
                        temp *= 100;
                        temp += 10 * ((b & 0xF0) >> 4);
                        temp += b & 0x0F;
                    }
                    temp -= (int)sum;
                    return BitConverter.GetBytes((float)temp);
                case types.typeFloat:
                    if (value.Length == 4)
                    {
                        // For example, panel 150 with sum 10 and mult 2 gives 70.
                        return BitConverter.GetBytes((float)((BitConverter.ToSingle(value, 0) - sum) / mult));
                    }
                    break;
                case types.typeDouble:
                    if (value.Length == 8)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToDouble(value, 0) - sum) / mult));
                    }
                    break;
                case types.typeInteger:
                    if (value.Length == 4)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToInt32(value, 0) - sum) / mult));
                    }
                    break;
                case types.typeByte:
                    // Reads only the first byte, so an empty array throws.
                    return BitConverter.GetBytes((float)((value[0] - sum) / mult));
                case types.typeShort:
                    if (value.Length == 2)
                    {
                        return BitConverter.GetBytes((float)((BitConverter.ToInt16(value, 0) - sum) / mult));
                    }
                    else if (this.offset == 888)
                    {
                        return BitConverter.GetBytes((float)((value[0] - sum) / mult));
                    }
                    break;
            }
            return BitConverter.GetBytes(0.0f);
        }
        public byte[] getRREF()
        {
            // getRREF and getCMND write the same buffer and return it rather than a copy. Its
            // contents reflect whichever method ran last, bytes past the newly written name keep
            // what earlier calls left there, and earlier callers see later changes.
            if (!this.rrefCreated)
            {
                byte[] xPlaneDref = System.Text.Encoding.ASCII.GetBytes(name);
                byte[] numByte = System.BitConverter.GetBytes(index);
                xPlaneRREF[0] = 82; //R
                xPlaneRREF[1] = 82; //R
                xPlaneRREF[2] = 69; //E
                xPlaneRREF[3] = 70; //F
                xPlaneRREF[4] = 0; //Null
                xPlaneRREF[5] = 30;//Frecuency
                // The index goes in bytes 9 to 12 and the name starts at byte 13; bytes 6 to 8
                // keep their previous contents.
                Array.Copy(numByte, 0, xPlaneRREF, 9, numByte.Length);
                Array.Copy(xPlaneDref, 0, xPlaneRREF, 13, xPlaneDref.Length);
            }
            return xPlaneRREF;

        }
        public byte[] getCMND()
        {
            if (!this.rrefCreated)
            {
                byte[] xPlaneDref = System.Text.Encoding.ASCII.GetBytes(name);
                byte[] numByte = System.BitConverter.GetBytes(index);
                xPlaneRREF[0] = 67; //C
                xPlaneRREF[1] = 77; //M
                xPlaneRREF[2] = 78; //N
                xPlaneRREF[3] = 68; //D
                xPlaneRREF[4] = 0; //Null
                Array.Copy(xPlaneDref, 0, xPlaneRREF, 5, xPlaneDref.Length);
            }
            return xPlaneRREF;

        }
        public byte[] getXplanePacket()
        {
            // Returns the internal array itself, so changes made by the caller alter this
            // instance's packet.
            return xPlanePacket;
        }
    }
}
