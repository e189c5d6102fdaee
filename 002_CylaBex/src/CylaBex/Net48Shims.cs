/*
 * Members the code calls that .NET Framework 4.8 lacks (they came with .NET Core): Math.Clamp,
 * the one-argument BitConverter readers and Stream.Write(byte[]). Declared as extensions so the
 * call sites stay as written.
 */
using System;
using System.IO;

public static class Net48Shims
{
    extension(Math)
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static uint Clamp(uint value, uint min, uint max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;
    }

    extension(BitConverter)
    {
        public static ushort ToUInt16(byte[] value) => BitConverter.ToUInt16(value, 0);
        public static uint ToUInt32(byte[] value) => BitConverter.ToUInt32(value, 0);
    }

    public static void Write(this Stream stream, byte[] buffer) => stream.Write(buffer, 0, buffer.Length);
}
