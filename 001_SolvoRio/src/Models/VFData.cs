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
        /// A timer for refreshing the instruments from the store; nothing here creates it, and
        /// VFReceiver.stop stops it when it is set.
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
