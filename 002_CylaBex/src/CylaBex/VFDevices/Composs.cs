/*
 * Drives the compass unit over HID. A chain of asynchronous reads pulls in input reports. From
 * each report it decodes the east, south and west reference positions, and uses them to detect
 * legacy firmware, to build per-quadrant scaling factors and to record the calibration state in
 * the configuration. SendCompassAngle turns a heading into a motor position out of a 4096-count
 * turn, using either a fixed linear scale or those factors, and writes it only when it moves
 * outside a small deadband. The other methods send fixed command reports for calibration,
 * backlight, hysteresis and motor direction; each is sent only while enabled and when the device
 * has an output report, and write errors are dropped.
 */
using System;
using System.Media;
using HidSharp;
using VFConnect.Models;
using CylaBex.Config;
using Avalonia.Threading;
using System.Diagnostics;

namespace CylaBex.VFDevices
{
    public class Composs : VFDevice
    {
        public const int ProductId = 0xDA8; // 3496
        public HidDevice[] hidDeviceList;
        public HidDevice dev = null;
        public DeviceStream deviceStream;
        /// <summary>
        /// Receive buffer for the read chain. The device constructor resizes it to the maximum
        /// input report length, and the reference points are decoded from bytes 2 to 7 of whatever
        /// report it currently holds.
        /// </summary>
        private byte[] bytes;
        /// <summary>
        /// Last nonzero heading in tenths of a degree, reused when a heading of exactly zero
        /// arrives.
        /// </summary>
        private double mem_angle = 0;
        /// <summary>
        /// Motor positions are counts of a 4096-count turn. position is the newest computed value.
        /// positionBalanced takes it only once it is more than 5 counts from lastPosition, and a
        /// write happens only when positionBalanced changes.
        /// </summary>
        private short position = 0;
        private short lastPosition = 0;
        private short positionBalanced = 0;
        private short lastPositionBalanced = 0;
        private byte[] aux2Byte = new byte[2];
        /// <summary>
        /// Countdown in valid reports during which the reference points are decoded again; set to
        /// 10 by the device constructor and by every calibration stop.
        /// </summary>
        private int cardinalPointsSet = 0;
        /// <summary>
        /// Countdown in valid reports during which firmware detection runs again.
        /// </summary>
        private int legacyFirmwareChecked = 0;
        /// <summary>
        /// Countdown of comparisons between the measured reference angles and the stored
        /// calibration; it decrements only after the reference-point countdown has reached zero.
        /// </summary>
        private int calibrationChecked = 0;

        private byte[] east = new byte[2];
        private byte[] south = new byte[2];
        private byte[] west = new byte[2];
        /// <summary>
        /// Reference positions in counts, decoded big-endian from the input report; the angle
        /// fields below hold the same points in degrees.
        /// </summary>
        private Int16 decimalEastPoint = 0;
        private Int16 decimalSouthPoint = 0;
        private Int16 decimalWestPoint = 0;
        private float angleEastPoint = 0;
        private float angleSouthPoint = 0;
        private float angleWestPoint = 0;

        /// <summary>
        /// Counts per tenth of a degree within each 90° quadrant, computed by SetAngleFactors from
        /// the reference points and the 4096-count full turn.
        /// </summary>
        private float northPointAngleFactor = 0;
        private float eastPointAngleFactor = 0;
        private float southPointAngleFactor = 0;
        private float westPointAngleFactor = 0;
        /// <summary>
        /// Angle command report; bytes 2 and 3 are overwritten with the position before each write.
        /// </summary>
        private byte[] msgSendAngle = { 0x00, 0x44, 0x00, 0x00 };
        /// <summary>
        /// Set when a reported reference point lies more than 15° from 90°, 180° or 270°; it
        /// selects the fixed linear scale instead of the per-quadrant factors.
        /// </summary>
        private bool legacyFirmware = false;
        private bool calibrated = false;
        public bool calibrationMode { get; set; }
        public bool QCMode { get; set; }
        private bool backlight = false;
        private bool autoBacklight = false;
        /// <summary>
        /// Last backlight state actually sent. SendBackLightON and SendBackLightOFF write only when
        /// it differs, and it starts false.
        /// </summary>
        private bool _backlightStatus = false;


        /// <summary>
        /// Instance without a device: disabled and disconnected, with dev left null and no stream
        /// opened.
        /// </summary>
        public Composs()
        {
            enabled = false;
            connected = false;
            bytes = new byte[8];
        }
        public Composs(HidDevice dev)
        {
            enabled = true;
            connected = true;
            legacyFirmware = false;
            calibrationMode = false;
            QCMode = false;
            // Reference points, firmware detection and the calibration comparison are each run
            // again over the first ten valid reports.
            cardinalPointsSet = 10;
            legacyFirmwareChecked = 10;
            calibrationChecked = 10;

            this.dev = dev;
            deviceStream = dev.Open();
            // A timeout of -1 makes reads and writes wait without limit.
            deviceStream.WriteTimeout = -1;
            deviceStream.ReadTimeout = -1;

            // reloadConfig runs now and on every configuration change, so the stored setting
            // immediately replaces the enabled value set above.
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();

            if (this.dev != null)
            {
                if (deviceStream != null)
                {
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    // Starts the read chain; each completed read queues the next one from
                    // ReadCallback.
                    ReadNext();
                }
            }

        }
        private void ReadNext()
        {
            // Reads stay queued while disabled, so reports are handled again once re-enabled.
            if (dev != null)
            {
                deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }
        /// <summary>
        /// Runs when each asynchronous read completes. Short reports are logged and skipped, but
        /// the next read is still queued. For a full report, firmware detection runs while its
        /// countdown lasts. Then the reference points are decoded for non-legacy firmware, or
        /// calibration is marked as set for legacy firmware. Once the reference-point countdown
        /// reaches zero, the degree angles are compared with the stored calibration. Any exception
        /// is logged, marks the compass disconnected and ends the chain, because ReadNext is then
        /// not reached.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                int len = deviceStream.EndRead(ar);

                if (len != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }
                else if (enabled == true)
                {
                    // IsLegacyFirmware decodes the reference points itself, so while both
                    // countdowns run the points are decoded twice per report.
                    if (legacyFirmwareChecked > 0)
                    {
                        legacyFirmware = IsLegacyFirmware();
                        legacyFirmwareChecked--;
                    }

                    if (!legacyFirmware)
                    {
                        if (cardinalPointsSet > 0)
                        {
                            GetCardinalPoints();
                            cardinalPointsSet--;
                        }
                    }
                    else
                    {
                        ConfigManager.set("Composs_calibrated", 1, true);
                    }



                    // Angles are rounded to one decimal before comparison, so 90.04° becomes 90.0
                    // and matches a stored 90.0. The degree fields are refreshed only inside
                    // IsLegacyFirmware.
                    if (calibrationChecked > 0 && cardinalPointsSet == 0)
                    {
                        if ((float)Math.Round(DeviceManager.GetComposs().GetAngleEastPoint(), 1) == ConfigManager.get("Composs_eastPoint") &&
                            (float)Math.Round(DeviceManager.GetComposs().GetAngleSouthPoint(), 1) == ConfigManager.get("Composs_southPoint") &&
                            (float)Math.Round(DeviceManager.GetComposs().GetAngleWestPoint(), 1) == ConfigManager.get("Composs_westPoint"))
                        {
                            ConfigManager.set("Composs_calibrated", 1, true);
                        }
                        else
                        {
                            ConfigManager.set("Composs_calibrated", 0, true);
                        }

                        calibrationChecked--;
                    }

                }

                ReadNext();
            }
            catch (Exception e)
            {
                Debug.WriteLine("Composs read failed: " + e);
                connected = false;
            }
        }
        /// <summary>
        /// Copies settings from the configuration into fields. SetBacklight and SetAutoBacklight
        /// only write the configuration, so their getters change only after this runs.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("Composs_enabled");
            calibrated = ConfigManager.getBool("Composs_calibrated");
            backlight = ConfigManager.getBool("Composs_backlight");
            autoBacklight = ConfigManager.getBool("Composs_backlightAuto");
        }
        public void update()
        {

        }
        /// <summary>
        /// Scales the heading from degrees to tenths of a degree and maps it to counts. For
        /// example, 135.0° becomes 1350; with east at 1000 and south at 2050 counts, SetPosition
        /// gives 1000 + 450 × 1050/900 = 1525.
        /// </summary>
        public void SendCompassAngle(double angle)
        {
            angle = angle * 10;

            // A zero heading repeats the last nonzero one; zero passes through only before any
            // nonzero heading has arrived.
            if (angle != 0)
            {
                mem_angle = angle;
            } 
            else
            {
                angle = mem_angle;
            }

            // A heading of 3600 tenths or more leaves position at its value from the previous
            // call.
            if (angle < 3600)
            {
                if (legacyFirmware)
                {
                    // Linear scale of 4096 counts over 3600 tenths: 900 gives 1024.
                    position = (short)Math.Round(angle * 1.1377778);
                }
                else {
                    position = (short)SetPosition(angle);
                }
            }
                
            // Deadband of ±5 counts against the last written position: with lastPosition at 1000,
            // a new value of 1004 is ignored and 1006 is accepted.
            if (position < lastPosition - 5 || position > lastPosition + 5)
            {
               positionBalanced = position;
            }
            
            if(positionBalanced != lastPositionBalanced)
            {
                lastPosition = position;
                lastPositionBalanced = positionBalanced;

                // A position past 4095 wraps to 0, for example a heading just under 360° that
                // rounds up to 4096.
                if (position > 4095) position = 0;

                // The position is split into two bytes in BitConverter's host byte order and
                // placed in bytes 2 and 3.
                aux2Byte = BitConverter.GetBytes(position);
                msgSendAngle[2] = aux2Byte[0];
                msgSendAngle[3] = aux2Byte[1];

                try
                {
                    if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                    {
                        deviceStream.Write(msgSendAngle, 0, 4);
                    }
                }
                catch (Exception)
                {
                }
            }

        }
        /// <summary>
        /// Maps tenths of a degree to counts piecewise, with one straight segment per quadrant
        /// starting at the decoded reference point, so each quadrant fits the device's measured
        /// spacing. With south at 2050 and west at 3070, 2000 gives 2050 + 200 × 1020/900 ≈ 2277.
        /// Until SetAngleFactors has run, the factors are zero and each result is the start point
        /// of its segment.
        /// </summary>
        private double SetPosition(double angle)
        {
            if (angle <= 900)
            {
                return Math.Round(angle * eastPointAngleFactor);
            }
            else if (angle > 900 && angle <= 1800)
            {
                return Math.Round(decimalEastPoint + (angle - 900) * southPointAngleFactor);
            }
            else if (angle > 1800 && angle <= 2700) {
                return Math.Round(decimalSouthPoint + (angle - 1800) * westPointAngleFactor);
            }
            else if (angle > 2700 && angle <= 3600)
            {
                return Math.Round(decimalWestPoint + (angle - 2700) * northPointAngleFactor);
            }
            else return angle;
        }

        /// <summary>
        /// Reads three 16-bit reference positions from bytes 2–3, 4–5 and 6–7 of the current
        /// report. Each pair is reversed before BitConverter so that on a little-endian host the
        /// first byte is the high byte: 0x04 0x00 gives 1024 counts, which is 90°. The factors are
        /// recomputed only after firmware detection has finished and found non-legacy firmware.
        /// </summary>
        public void GetCardinalPoints()
        {
            Array.Copy(bytes, 2, east, 0, 2);
            Array.Copy(bytes, 4, south, 0, 2);
            Array.Copy(bytes, 6, west, 0, 2);

            Array.Reverse(east);
            decimalEastPoint = BitConverter.ToInt16(east, 0);

            Array.Reverse(south);
            decimalSouthPoint = BitConverter.ToInt16(south, 0);

            Array.Reverse(west);
            decimalWestPoint = BitConverter.ToInt16(west, 0);

            if (legacyFirmwareChecked == 0)
            {
                if (!legacyFirmware)
                {
                    SetAngleFactors();
                }
            }
        }
        /// <summary>
        /// Converts counts to degrees over a 4096-count turn: 2048 gives 180°.
        /// </summary>
        private void GetAngleCardinalPoints()
        {
            angleEastPoint = decimalEastPoint / 4096f * 360;
            angleSouthPoint = decimalSouthPoint / 4096f * 360;
            angleWestPoint = decimalWestPoint / 4096f * 360;
        }

        public float GetAngleEastPoint()
        {
            return angleEastPoint;
        }
        public float GetAngleSouthPoint()
        {
            return angleSouthPoint;
        }
        public float GetAngleWestPoint()
        {
            return angleWestPoint;
        }

        /// <summary>
        /// Each factor is the number of counts a quadrant spans divided by its 900 tenths, and
        /// north closes the circle up to 4096. With west at 3070 the north factor is (4096 −
        /// 3070)/900 ≈ 1.14.
        /// </summary>
        private void SetAngleFactors()
        {
            eastPointAngleFactor = decimalEastPoint / 900f;
            southPointAngleFactor = (decimalSouthPoint - decimalEastPoint) / 900f;
            westPointAngleFactor = (decimalWestPoint - decimalSouthPoint) / 900f;
            northPointAngleFactor = (4096 - decimalWestPoint) / 900f;
        }

        /// <summary>
        /// Decodes the current report and returns true when any reference point is more than 15°
        /// from its nominal 90°, 180° or 270°; an east point at 70° counts as legacy. As a side
        /// effect it refreshes both the count and degree reference points.
        /// </summary>
        private bool IsLegacyFirmware ()
        {
            GetCardinalPoints();
            GetAngleCardinalPoints();

            if (
                (angleEastPoint < 75 || angleEastPoint > 105) ||
                (angleSouthPoint < 165 || angleSouthPoint > 195) ||
                (angleWestPoint < 255 || angleWestPoint > 285)
                )
            {
                return true;
            }
            else return false;
        }

        public bool IsCalibrated()
        {
            return calibrated;
        }

        public bool GetBacklight()
        {
            return backlight;
        }
        /// <summary>
        /// Only stores the setting; the cached backlight value follows once reloadConfig runs.
        /// </summary>
        public void SetBacklight(bool value)
        {
            ConfigManager.set("Composs_backlight", value, true);
        }
        public bool GetAutoBacklight() {
            return autoBacklight;
        }
        public void SetAutoBacklight(bool value)
        {
            ConfigManager.set("Composs_backlightAuto",value,true);
        }

        /// <summary>
        /// Each command is a fixed report beginning with a zero byte.
        /// </summary>
        public void SendNorthCalibrationStart()
        {
            byte[] msg = { 0x00, 0x43, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Stopping north calibration re-reads the reference points and reruns firmware detection
        /// over the next ten reports, but the calibration comparison countdown is not restarted
        /// here.
        /// </summary>
        public void SendNorthCalibrationStop()
        {
            byte[] msg = { 0x00, 0x43, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                    cardinalPointsSet = 10;
                    legacyFirmwareChecked = 10;
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendNorthCalibrationRight(byte steps)
        {
            byte[] msg = { 0x00, 0x43, 0x52, steps };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendEastCalibrationStart()
        {
            byte[] msg = { 0x00, 0x53, 0x45, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Stopping east, south or west calibration restarts all three countdowns, so the new
        /// points are decoded and checked against the stored calibration as reports arrive.
        /// </summary>
        public void SendEastCalibrationStop()
        {
            byte[] msg = { 0x00, 0x53, 0x45, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                    cardinalPointsSet = 10;
                    legacyFirmwareChecked = 10;
                    calibrationChecked = 10;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The step count is sent as the report's last byte.
        /// </summary>
        public void SendEastCalibrationRight(byte steps)
        {
            byte[] msg = { 0x00, 0x53, 0x45, 0x52, steps };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 5);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendSouthCalibrationStart()
        {
            byte[] msg = { 0x00, 0x53, 0x53, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendSouthCalibrationStop()
        {
            byte[] msg = { 0x00, 0x53, 0x53, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                    cardinalPointsSet = 10;
                    legacyFirmwareChecked = 10;
                    calibrationChecked = 10;
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendSouthCalibrationRight(byte steps)
        {
            byte[] msg = { 0x00, 0x53, 0x53, 0x52, steps };

            try
            {
                if (enabled == true && enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 5);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendWestCalibrationStart()
        {
            byte[] msg = { 0x00, 0x53, 0x57, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendWestCalibrationStop()
        {
            byte[] msg = { 0x00, 0x53, 0x57, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                    cardinalPointsSet = 10;
                    legacyFirmwareChecked = 10;
                    calibrationChecked = 10;
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendWestCalibrationRight(byte steps)
        {
            byte[] msg = { 0x00, 0x53, 0x57, 0x52, steps };

            try
            {
                if (enabled == true && enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 5);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends only on an off-to-on change and records the state in a current-user registry value
        /// named backlightStatus. If the write throws, _backlightStatus stays unchanged, so the
        /// next call sends again.
        /// </summary>
        public void SendBackLightON()
        {
            byte[] msg = { 0x00, 0x42, 0x01 };

            try
            {
                if (_backlightStatus == false && enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\CylaBex\2", "backlightStatus", true);
                    _backlightStatus = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Because _backlightStatus starts false, an off command sent before any on command writes
        /// nothing.
        /// </summary>
        public void SendBackLightOFF()
        {
            byte[] msg = { 0x00, 0x42, 0x00 };

            try
            {
                if (_backlightStatus == true && enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\CylaBex\2", "backlightStatus", false);
                    _backlightStatus = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The value is narrowed to a byte, so 300 becomes 44.
        /// </summary>
        public void SendHysteresisValueTest(int cmbBacklash)
        {
            byte value = (byte)cmbBacklash;

            byte[] msg = { 0x00,0x48, 0x54, value };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 4);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendHysteresisStart()
        {
            byte[] msg = { 0x00, 0x48, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendHysteresisStop()
        {
            byte[] msg = { 0x00, 0x48, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The motor direction commands (start, test, invert and stop) are three-byte reports that
        /// differ only in their last byte.
        /// </summary>
        public void SendMotorSenseStart()
        {
            byte[] msg = { 0x00, 0x4D, 0x53 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }

        }
        public void SendMotorSenseTest()
        {
            byte[] msg = { 0x00, 0x4D, 0x52 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }
        }
        public void SendMotorSenseInvert()
        {
            byte[] msg = { 0x00, 0x4D, 0x49 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }

        }
        public void SendMotorSenseStop()
        {
            byte[] msg = { 0x00, 0x4D, 0x45 };

            try
            {
                if (enabled == true && dev.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(msg, 0, 3);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Updates the base flag, then stores the setting with false as the third argument, where
        /// the calibration and backlight settings pass true.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("Composs_enabled", value, false);
        }

    }
}
