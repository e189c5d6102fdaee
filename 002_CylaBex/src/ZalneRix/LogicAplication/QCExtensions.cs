/*
 * Extension methods that build short output reports for the throttle-quadrant trim device and
 * write them to its device stream. These reports set the parking-brake LED, the landing-gear LEDs,
 * all LEDs at once, or the elevator trim motor position. Every report starts with 0x00 and 0x49,
 * followed by a byte that differs per method and then the payload. A report is written only when
 * dev exists and reports a maximum output report length above zero. Any write exception is
 * swallowed, so callers get no failure signal.
 */
using System;
using System.Data;
using System.Text;
using CylaBex;
using CylaBex.VFDevices;
using CylaBex.Workers;

namespace ZalneRix.LogicAplication
{
    public static class QCExtensions
    {
        public static void SetParkingBrakeLedQC(this TQTrims tQTrims, bool pBrakeValue)
        {
            // Convert.ToByte maps true to 1 and false to 0, which becomes the report's last byte.
            byte pBrData = Convert.ToByte(pBrakeValue);

            Byte[] buffer = { 0x00, 0x49, 0x50, pBrData };
            try
            {
                // If dev is null the lifted comparison is false, so nothing is written.
                if (tQTrims.dev?.GetMaxOutputReportLength() > 0)
                {
                    tQTrims.deviceStream.Write(buffer, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetLGearLedsQC(this TQTrims tQTrims, bool ledRight, bool ledNose, bool ledLeft, bool ledTrans)
        {
            // Each flag sets its own bit; right and left on gives 0x01 + 0x04 = 0x05.
            byte lGearData = 0x00;
            if (ledRight) lGearData += 0x01;
            if (ledNose) lGearData += 0x02;
            if (ledLeft) lGearData += 0x04;
            if (ledTrans) lGearData += 0x08;

            Byte[] buffer = { 0x00, 0x49, 0x4C, lGearData };
            try
            {
                if (tQTrims.dev?.GetMaxOutputReportLength() > 0)
                {
                    tQTrims.deviceStream.Write(buffer, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetAllLedsOnOf(this TQTrims tQTrims, byte[] messagebytes, bool OnOf)
        {
            byte[] portsData;
            // MaxValue yields bytes FF FF and MinValue yields 00 00, so byte order does not matter
            // here.
            if (OnOf) portsData = BitConverter.GetBytes(UInt16.MaxValue);
            else portsData = BitConverter.GetBytes(UInt16.MinValue);

            // The caller's messagebytes must hold at least five bytes; a shorter array throws
            // here, outside the try, and the caller's array is modified in place.
            messagebytes[3] = portsData[1];
            messagebytes[4] = portsData[0];
            try
            {
                if (tQTrims.dev?.GetMaxOutputReportLength() > 0)
                {
                    tQTrims.deviceStream.Write(messagebytes, 0, 5);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetElevTrimPosition(this TQTrims tQTrims, int pos)
        {
            var angle_guia_max = 680;
            // Integer arithmetic: pos 50 gives 1550 + 34000/100 = 1890, and pos 100 gives 2230;
            // the clamp turns negative pos into 1550 and anything above 100 into 2230.
            var pulse = 1550 + pos * angle_guia_max / 100;
            var pulseClamp = Math.Clamp(pulse, 1550, 2230);

            // The clamped pulse fits in a short, and its two bytes follow in BitConverter order,
            // which is low byte first on little-endian machines.
            Byte[] pulsePos = BitConverter.GetBytes((short)pulseClamp);
            Byte[] buffer = { 0x00, 0x49, 0x45, pulsePos[0], pulsePos[1] };
            try
            {
                if (tQTrims.dev?.GetMaxOutputReportLength() > 0)
                {
                    tQTrims.deviceStream.Write(buffer, 0, 5);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
