/*
 * One packet of the UART panel bus: a label, two status bytes (SDI and SSM, passed as 0 and 1 by
 * the hub) and a float value. On the wire it takes 11 bytes:
 *   [0] 0xAA start, [1..2] label (little endian), [3] SDI, [4] SSM, [5..8] data (float, little
 *   endian), [9] checksum (sum of bytes 1 to 8, low byte), [10] 0x55 end.
 */
using System;

namespace ZalneRix.Models.VFHardware.Models
{
    public class VFBusFloatPacket
    {
        public const byte Start = 0xAA;
        public const byte End = 0x55;

        public ushort Label;
        public byte Sdi;
        public byte Ssm;
        public float Data;

        public VFBusFloatPacket(int label, int sdi, int ssm, float data)
        {
            Label = (ushort)label;
            Sdi = (byte)sdi;
            Ssm = (byte)ssm;
            Data = data;
        }

        public byte[] GetBytes()
        {
            byte[] b = new byte[11];
            b[0] = Start;
            BitConverter.GetBytes(Label).CopyTo(b, 1);
            b[3] = Sdi;
            b[4] = Ssm;
            BitConverter.GetBytes(Data).CopyTo(b, 5);
            for (int i = 1; i <= 8; i++) b[9] += b[i];
            b[10] = End;
            return b;
        }

        public static VFBusFloatPacket ByteArrayToStructure(byte[] bytes)
        {
            return new VFBusFloatPacket(BitConverter.ToUInt16(bytes, 1), bytes[3], bytes[4], BitConverter.ToSingle(bytes, 5));
        }
    }
}
