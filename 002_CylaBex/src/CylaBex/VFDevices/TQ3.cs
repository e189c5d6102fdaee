/*
 * Reads a three-lever quadrant over HID and turns the throttle, propeller and mixture words into
 * 0–10000 lever positions, then into the ranges the simulator expects. A read loop started by the
 * constructor keeps overwriting one shared report buffer. Each Get*Axis call decodes its two bytes
 * on demand, inverts them, filters them through a hysteresis window and applies calibration
 * limits. axisMod then bends each position around a detent point with idle and full-travel stops,
 * and the scale methods map the result to −4096..16383 or 0..16383. Calibration and detent
 * settings are static, so all instances share whatever the last reloadConfig loaded.
 */
using System;
using System.Threading;
using HidSharp;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    public class TQ3 : VFDevice
    {
        public const int ProductIdPlus = 3489; //Pins
        public const int ProductIdPlus2 = 4679; //Internal PCB
        public const int ProductId = 2698; //Pins

        /// <summary>
        /// Detent used by the scale methods (default 2050). axisMod instead uses the per-lever
        /// static detent points, and the two only agree while this stays 2050, the value axisMod
        /// assigns to the detent.
        /// </summary>
        public int leverPoint { get; set; }
        public int leverPointOffset { get; set; }
        /// <summary>
        /// Width of the idle and full-travel stops at each end of lever travel (default 200).
        /// </summary>
        public int limitOffset { get; set; }

        public HidDevice dev;
        public DeviceStream deviceStream;
        private byte[] bytes;
        private byte[] readBuffer;
        private readonly object bytesLock = new object();
        protected const int JAXISMAX = 65535;
        /// <summary>
        /// Static, so every instance reads the settings most recently loaded by any instance.
        /// </summary>
        public static int leverPointThrottle { get; set; }
        public static int leverPointMixture { get; set; }
        public static int leverPointPropeller { get; set; }
        public static int topThrottleMax { get; set; }
        public static int topThrottleMin { get; set; }
        public static int topPropellerMax { get; set; }
        public static int topPropellerMin { get; set; }
        public static int topMixtureMax { get; set; }
        public static int topMixtureMin { get; set; }
        public static int calibrationThrottle = 0;
        public static int calibrationRPM = 0;
        public static int calibrationMixture = 0;


        private ushort decimalThrottle = 0,
                decimalPropeller = 0,
                decimalMixture = 0;

        private byte[] throttle = new byte[2], propeller = new byte[2], mixture = new byte[2];

        /// <summary>
        /// Same hysteresis filter as the pedals use, with a fixed margin of 40: the output moves
        /// only once the input leaves a 40-wide band around the last accepted value.
        /// </summary>
        public class leverValue
        {
            private uint currentRawValue = 0;
            private uint currentTopValue = 0;
            private uint currentBottomValue = 0;
            private uint currentOutputValue = 0;
            private uint margin = 40;

            private bool changed = false;
            private bool aux = false;

            public void setValue(uint val)
            {
                currentRawValue = val;
                if (currentRawValue > currentTopValue)
                {
                    currentOutputValue = currentRawValue;
                    currentTopValue = currentRawValue;
                    // When val is below 40, this uint subtraction wraps, so the test below also
                    // passes in the same call and sets the window to val..val+40.
                    currentBottomValue = currentRawValue - margin;
                    changed = true;
                }

                if (currentRawValue < currentBottomValue)
                {

                    currentOutputValue = currentRawValue;
                    currentBottomValue = currentRawValue;
                    currentTopValue = currentRawValue + margin;
                    changed = true;
                }
            }
            /// <summary>
            /// Read-and-clear: true once per accepted change.
            /// </summary>
            public bool hasChanged()
            {
                aux = changed;
                changed = false;
                return aux;
            }
            public uint getValue()
            {
                return currentOutputValue;
            }
        };

        private float throttleAxisFactor = 1f;
        private float propellerAxisFactor = 1f;
        private float mixtureAxisFactor = 1f;

        public leverValue throttleStabilized = new leverValue();
        public leverValue propellerStabilized = new leverValue();
        public leverValue mixturetabilized = new leverValue();

        public bool legacy = false;

        private bool calibrated = false;

        /// <summary>
        /// Placeholder for an absent device; its zero buffer makes each raw lever read as 10000
        /// before calibration.
        /// </summary>
        public TQ3()
        {
            enabled = false;
            connected = false;
            bytes = new byte[8];
        }

        public TQ3(HidDevice dev)
        {
            enabled = true;
            connected = true;

            this.dev = dev;
            deviceStream = dev.Open();
            deviceStream.WriteTimeout = Timeout.Infinite;
            deviceStream.ReadTimeout = Timeout.Infinite;

            // Detent defaults are set before reloadConfig; it does not load these three values.
            limitOffset = 200;
            leverPointOffset = 200;
            leverPoint = 2050;

            // Reloads on every config change, overwriting the shared static calibration for all
            // instances.
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();

            if (dev != null)
            {
                if (deviceStream != null)
                {
                    // The buffer is sized to the device's report length before the first read
                    // starts.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    readBuffer = new byte[bytes.Length];
                    ReadNext();
                }
            }
        }
        public bool IsCalibrated()
        {
            return calibrated;
        }

        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("TQ3_enabled");
            calibrated = ConfigManager.getBool("TQ3_calibrated");

            leverPointThrottle = ConfigManager.getInt("TQ3_leverPointThrottle");
            leverPointMixture = ConfigManager.getInt("TQ3_leverPointMixture");
            leverPointPropeller = ConfigManager.getInt("TQ3_leverPointPropeller");

            topThrottleMax = ConfigManager.getInt("TQ3_topThrottleMax");
            topThrottleMin = ConfigManager.getInt("TQ3_topThrottleMin");
            topPropellerMax = ConfigManager.getInt("TQ3_topPropellerMax");
            topPropellerMin = ConfigManager.getInt("TQ3_topPropellerMin");
            topMixtureMax = ConfigManager.getInt("TQ3_topMixtureMax");
            topMixtureMin = ConfigManager.getInt("TQ3_topMixtureMin");

            // The factors are derived from the limits just loaded, so they must follow them.
            // Limits are loaded whether or not the device is calibrated, but they are only applied
            // when it is.
            CalcThrottleAxisFactor();
            CalcPropellerAxisFactor();
            CalcMixtureAxisFactor();
        }

        private void ReadNext()
        {
            if (dev == null)
            {
                return;
            }
            // The callback queues the next read, keeping the buffer refreshed continuously.
            deviceStream.BeginRead(readBuffer, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
        }

        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                // An exception skips ReadNext and ends the read loop.
                int bytesRead = deviceStream.EndRead(ar);
                lock (bytesLock) Array.Copy(readBuffer, bytes, bytesRead);
                if (bytesRead != dev.GetMaxInputReportLength())
                {
                    System.Diagnostics.Debug.WriteLine("Invalid message.");
                }
                ReadNext();
            }
            catch (Exception)
            {
                connected = false;
            }
        }

        public uint GetThrottleAxis()
        {
            // Throttle word at bytes 1–2, read in the machine's byte order.
            lock (bytesLock) Array.Copy(bytes, 1, throttle, 0, 2);
            decimalThrottle = BitConverter.ToUInt16(throttle);
            uint ret = decimalThrottle * 16u; //1048560 / 65535 = 16
            // Inverted, so a small raw value means a high lever: raw 4095 gives 65520, which
            // scales to 9997, which gives 10000 − 9997 = 3.
            throttleStabilized.setValue((10000u - (ret * 10000) / JAXISMAX));
            // Calibrated: (filtered − min) × 10000 / (max − min), clamped to 0–10000. For example,
            // with min 500 and max 9500, a filtered 5000 becomes 5000.
            return (uint)Math.Clamp(calibrated ? ((long)throttleStabilized.getValue() - topThrottleMin) * throttleAxisFactor : throttleStabilized.getValue(), 0f, 10000f);
        }

        public uint GetPropellerAxis()
        {
            lock (bytesLock) Array.Copy(bytes, 3, propeller, 0, 2);
            decimalPropeller = BitConverter.ToUInt16(propeller);
            uint ret = decimalPropeller * 16u; //1048560 / 65535 = 16
            // Propeller word at bytes 3–4, handled like the throttle.
            propellerStabilized.setValue((10000u - (ret * 10000) / JAXISMAX));
            return (uint)Math.Clamp(calibrated ? ((long)propellerStabilized.getValue() - topPropellerMin) * propellerAxisFactor : propellerStabilized.getValue(), 0f, 10000f);
        }

        public uint GetMixtureAxis()
        {
            lock (bytesLock) Array.Copy(bytes, 5, mixture, 0, 2);
            decimalMixture = BitConverter.ToUInt16(mixture);
            uint ret = decimalMixture * 16u; //1048560 / 65535 = 16
            // Mixture word at bytes 5–6, handled like the throttle.
            mixturetabilized.setValue((10000u - (ret * 10000) / JAXISMAX));
            return (uint)Math.Clamp(calibrated ? ((long)mixturetabilized.getValue() - topMixtureMin) * mixtureAxisFactor : mixturetabilized.getValue(), 0f, 10000f);
        }

        public void CalcThrottleAxisFactor()
        {
            int range = topThrottleMax - topThrottleMin;
            // Calibration should leave max above min so the factor is finite and positive.
            throttleAxisFactor = 10000f / range;
        }

        public void CalcPropellerAxisFactor()
        {
            int range = topPropellerMax - topPropellerMin;
            propellerAxisFactor = 10000f / range;
        }

        public void CalcMixtureAxisFactor()
        {
            int range = topMixtureMax - topMixtureMin;
            mixtureAxisFactor = 10000f / range;
        }

        public uint getThrottleAxisMod()
        {
            // Every lever shares the same stop widths but uses its own detent point.
            return axisMod(GetThrottleAxis(), limitOffset, leverPointThrottle, leverPointOffset);
        }

        public uint getPropellerAxisMod()
        {
            return axisMod(GetPropellerAxis(), limitOffset, leverPointPropeller, leverPointOffset);
        }

        public uint getMixtureAxisMod()
        {
            return axisMod(GetMixtureAxis(), limitOffset, leverPointMixture, leverPointOffset);
        }

        public short getFSUIPCThrottleAxis()
        {
            // The throttle and propeller use the signed scale; the mixture uses the unsigned one.
            return scaleAxis((int)getThrottleAxisMod());
        }

        public short getFSUIPCPropellerAxis()
        {
            return scaleAxis((int)getPropellerAxisMod());
        }

        public short getFSUIPCMixtureAxis()
        {
            return scaleMixtureAxis((int)getMixtureAxisMod());
        }

        private short scaleAxis(int axis)
        {
            /* WORD value from -4096 to 16383 */

            int maxAxisVal = this.leverPoint;
            // Below the detent, 0..leverPoint maps to −4096..0. Above it, leverPoint..10000 maps
            // to 0..16383.
            int maxAxisDist = 10000 - this.leverPoint;
            double distanceMultIdle = ((double)(4096) / (double)maxAxisVal);
            double distanceMultTOGA = (double)(16383) / (double)maxAxisDist;
            if (axis >= 0 && axis < this.leverPoint)
            {
                if (axis == 0) axis = -4096; //idle
                else
                {
                    // Equivalent to axis × 4096 / leverPoint − 4096. With leverPoint 2050, 1025
                    // gives −2048.
                    axis = (int)((axis * -distanceMultIdle) + 4096);
                    axis *= -1;
                }
            }
            else
            {
                if (axis == this.leverPoint)
                {
                    axis = 0; //middle
                }
                else
                {
                    if (axis > this.leverPoint && axis < 10000)
                    {
                        axis -= this.leverPoint;
                        // With leverPoint 2050, 6025 gives 3975 × 16383 / 7950 = 8191. 10000 and
                        // above fall to the else branch and become 16383.
                        axis = (int)((axis) * distanceMultTOGA);
                    }
                    else axis = 16383; //full axis
                }
            }

            return (short)axis;
        }

        private short scaleMixtureAxis(int axis)
        {
            /* WORD value from 0 to 16383 */
            int maxAxisVal = this.leverPoint;
            int maxAxisDist = 10000 - this.leverPoint;
            // 0..leverPoint maps to 0..6554, and leverPoint..10000 maps to 6554..16383 (6554 +
            // 9829).
            double distanceMultIdle = ((double)(6554) / (double)maxAxisVal);
            double distanceMultTOGA = (double)(9829) / (double)maxAxisDist;
            if (axis >= 0 && axis < this.leverPoint)
            {
                if (axis == 0) axis = 0; //idle
                else
                {
                    // With leverPoint 2050, 1025 gives 1025 × 6554 / 2050 = 3277.
                    axis = (int)((axis * distanceMultIdle));
                }
            }
            else
            {
                if (axis == this.leverPoint)
                {
                    axis = 6554; //middle
                }
                else
                {
                    if (axis > this.leverPoint && axis < 10000)
                    {
                        axis -= this.leverPoint;
                        axis = (int)((axis) * distanceMultTOGA);
                        // With leverPoint 2050, 6025 gives 3975 × 9829 / 7950 = 4914, plus 6554 =
                        // 11468.
                        axis += 6554;
                    }
                    else axis = 16383; //full axis
                }
            }

            return (short)axis;
        }

        /// <summary>
        /// Piecewise map with a detent. With limitOffset 200, detent offset 200 and detent 2050,
        /// the reverse factor is 2050 / 1650 ≈ 1.242 and the forward factor is 7950 / 7550 ≈ 1.053.
        /// Readings at or below 200 give 0; 1000 gives 993; readings from 1850 to 2250 give 2050;
        /// 5000 gives 4945; readings from 9800 up give 10000.
        /// </summary>
        private uint axisMod(uint axis, int _limitOffset, int _leverPoint, int _leverPointOffset)
        {
            double distanceMultReverse, distanceMultForward;
            int maxAxisValReverse = _leverPoint;
            int maxAxisValForward = 10000 - _leverPoint;
            int maxAxisDistReverse = maxAxisValReverse - (_limitOffset + _leverPointOffset);
            int maxAxisDistForward = maxAxisValForward - (_limitOffset + _leverPointOffset);

            distanceMultReverse = ((double)(2050) / (double)maxAxisDistReverse);
            // The forward factor divides by the forward span left after the offsets, so just
            // above the band the output continues from the detent (2251 gives 2051).
            distanceMultForward = (double)(7950) / (double)maxAxisDistForward;
            if (axis <= _limitOffset) axis = 0; //IDLE or REV
            else
            {
                if (axis > _limitOffset && axis < (_leverPoint - _leverPointOffset))
                {
                    axis = (uint)(((axis - limitOffset)) * distanceMultReverse);
                }
                else
                {
                    if (axis >= _leverPoint - _leverPointOffset && axis <= _leverPoint + _leverPointOffset)
                    {
                        // Every reading within the detent band is pinned to 2050, which scaleAxis
                        // maps to 0 and scaleMixtureAxis to 6554 while leverPoint is 2050.
                        axis = 2050;//MID
                    }
                    else
                    {
                        if (axis > _leverPoint + _leverPointOffset && axis < (10000 - _limitOffset))
                        {
                            axis = (uint)(((axis - (_leverPoint + _leverPointOffset)) * distanceMultForward) + 2050);
                        }
                        else axis = 10000; //TOGA
                    }
                }
            }
            return axis;
        }

        public bool IsHall()
        {
            if (dev != null && connected)
            {
                // Only ProductIdPlus counts; with no device connected GetProductId returns 0, so
                // this is false.
                return GetProductId() == ProductIdPlus;
            }
            else return false;
        }

        public ushort GetProductId()
        {
            if (dev != null && connected)
            {
                return (ushort)dev.ProductID;
            }
            else return 0;
        }

        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            // Persists the enabled flag under the key that reloadConfig reads.
            ConfigManager.set("TQ3_enabled", value);
        }
    }
}
