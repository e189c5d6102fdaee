/*
 * Offset-addressed store of the values the hub sends: a 64 KiB byte area where each value sits at
 * its offset, written as raw bytes by VFReceiver and read back by the instruments.
 */
using System;

namespace SolvoRio.Models
{
    public static class VFData
    {
        static readonly byte[] memory = new byte[65536];

        /// <summary>
        /// Refreshes the instruments from the store while it runs; VFReceiver.stop stops it.
        /// </summary>
        public static System.Timers.Timer timerUpdateValues;

        public static void WriteDirect(ushort offset, byte[] value)
        {
            lock (memory)
            {
                Array.Copy(value, 0, memory, offset, Math.Min(value.Length, memory.Length - offset));
            }
        }

        public static void Read(int offset, ref int value)
        {
            lock (memory)
            {
                value = BitConverter.ToInt32(memory, offset);
            }
        }
    }
}
