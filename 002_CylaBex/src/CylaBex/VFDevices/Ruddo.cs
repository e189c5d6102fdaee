/*
 * Reads a three-axis pedal device over HID and turns its raw words into rudder and toe-brake
 * values on a 0–10000 scale. The constructor opens the stream, loads defaults and then saved
 * settings, and starts a self-repeating asynchronous read that keeps overwriting one shared report
 * buffer. Every axis getter decodes that buffer on demand, passes the value through a hysteresis
 * filter and applies calibration limits. The Mod and Sloped methods add a rudder null zone, a
 * brake travel range and exponent curves on top. Settings come from one of two key sets, chosen by
 * the first-officer flag, and reload whenever the config raises its change event.
 */
using System;
using System.Threading;
using HidSharp;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    public class Ruddo : VFDevice
    {
        /// <summary>
        /// Brake curve exponents indexed by the saved curve setting, so that setting must stay
        /// within 0 to 10. Index 5 is linear; lower indexes give a larger exponent, which softens
        /// the start of travel, and higher indexes sharpen it.
        /// </summary>
        public static double[] logExpLevels = new double[]{
            3.5d,   //0
            3d,     //1
            2.5d,   //2
            2d,     //3
            1.5d,   //4
            1d,     //5
            0.75d,  //6
            0.5d,   //7
            0.4d,   //8
            0.3d,   //9
            0.2d    //10
        };

        /// <summary>
        /// Rudder curve exponents with the same 0 to 10 indexing, but a narrower spread around the
        /// linear index 5.
        /// </summary>
        public static double[] logExpLevelsRudder = new double[]{
            2.25d,  //0
            2d,     //1
            1.75d,  //2
            1.5d,   //3
            1.25d,  //4
            1d,     //5
            0.9d,   //6
            0.8d,   //7
            0.7d,   //8
            0.6d,   //9
            0.5d    //10
        };

        /// <summary>
        /// IsHall returns true only for this id; the other two ids are not compared anywhere in
        /// this class.
        /// </summary>
        public const int ProductIdPlus = 3491; //Pins
        public const int ProductIdPlus2 = 4676; //Internal PCB
        public const int ProductId = 2700; //Pins

        private HidDevice dev;
        private DeviceStream deviceStream;
        /// <summary>
        /// Report buffer shared between the read loop, which writes it, and the axis getters, which
        /// read it at any time. The parameterless constructor leaves it as eight zero bytes, so
        /// every getter then yields 0.
        /// </summary>
        private byte[] bytes;
        private byte[] readBuffer;
        private readonly object bytesLock = new object();
        private int rudderSens = 0;
        private int brakeSens = 0;
        
        /// <summary>
        /// Calibration limits in the units of the filtered 0–10000 value. topLeftPedalMax is the
        /// low end of rudder travel and topRightPedalMax the high end; the brake pairs give each
        /// brake's low and high end.
        /// </summary>
        public int topLeftPedalMax { get; set; }
        public int topRightPedalMax { get; set; }
        public int topLeftBrakeMax { get; set; }
        public int topLeftBrakeMin { get; set; }
        public int topRightBrakeMax { get; set; }
        public int topRightBrakeMin { get; set; }
        /// <summary>
        /// Brake outputs below this value, after range and curve are applied, are forced to 0. The
        /// default is 500.
        /// </summary>
        public int brakeNullZonePoint { get; set; }

        protected const int JAXISMAX = 65535;

        private ushort decimalRudder = 0,
                decimalLeftBrake = 0,
                decimalRightBrake = 0;

        private byte[] rudder = new byte[2], leftBrake = new byte[2], rightBrake = new byte[2];

        /// <summary>
        /// Bounds of the rudder dead band; any reading strictly between them is treated as centre
        /// (5000).
        /// </summary>
        public int rudderNullZoneLeftPoint = 4750, rudderNullZoneRightPoint = 5250;
        public int rudderFoNullZoneLeftPoint = 4750, rudderFoNullZoneRightPoint = 5250;

        /// <summary>
        /// Hysteresis filter: the output only moves once the input leaves a band of width margin
        /// around the last accepted value. For example, with margin 30, feeding 100 then 90 then 60
        /// gives outputs 100, 100 and 60.
        /// </summary>
        public class stabilizedValue
        {
            private uint currentRawValue = 0;
            private uint currentTopValue = 0;
            private uint currentBottomValue = 0;
            private uint currentOutputValue = 0;
            private uint margin = 30;

            private bool changed = false;
            private bool aux = false;

            public void setValue(uint val)
            {
                currentRawValue = val;

                if (currentRawValue > currentTopValue)
                {
                    currentOutputValue = currentRawValue;
                    currentTopValue = currentRawValue;
                    // When val is below margin, this uint subtraction wraps to a huge number, so
                    // the next test also passes in the same call and resets the window to
                    // val..val+margin.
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
            /// Read-and-clear: returns true once per accepted change and then false until the
            /// output moves again.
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

            public void setMargin(uint val)
            {
                margin = val;
            }
        };

        /// <summary>
        /// Multipliers that stretch each calibrated span to 10000. They stay at 1 until the Calc
        /// methods run.
        /// </summary>
        private float rudderAxisFactor = 1f;
        private float leftBrakeAxisFactor = 1f;
        private float rightBrakeAxisFactor = 1f;

        public stabilizedValue rudderStabilized = new stabilizedValue();
        public stabilizedValue brakeRightStabilized = new stabilizedValue();
        public stabilizedValue brakeLeftStabilized = new stabilizedValue();

        public bool calibrated = false;
        public bool isFirstOfficer = false;

        public int currentRudderLogExp = 5;
        public int currentBrakeLogExp = 5;
        public int currentRudderFoLogExp = 5;
        public int currentBrakeFoLogExp = 5;

        private int brakeAxesRange;
        private int brakeAxesRangeFo;

        private int lastRudderAxisPos;
        private int lastLeftBrakeAxisPos;
        private int lastRightBrakeAxisPos;
        private int lastAxesCheckTime;
        private int axesCheckTimeInterval;
        private const int MovingAxesHysteresis = 1200;

        /// <summary>
        /// Placeholder for an absent device; with no stream it never starts reading.
        /// </summary>
        public Ruddo()
        {
            enabled = false;
            connected = false;
            bytes = new byte[8];
        }

        
        public Ruddo(HidDevice dev)
        {
            enabled = true;
            connected = true; 

            this.dev = dev;
            deviceStream = dev.Open();
            // Infinite timeouts let each pending read wait for the next report however long the
            // device stays idle.
            deviceStream.WriteTimeout = Timeout.Infinite;
            deviceStream.ReadTimeout = Timeout.Infinite;

            // Any config change re-reads the settings for the current role and recomputes the axis
            // factors.
            ConfigManager.OnConfigChanged += reloadConfig;

            // Defaults must come first: reloadConfig only overwrites the limits when the device is
            // marked calibrated, so an uncalibrated device keeps the 0–10000 defaults and factors
            // of 1.
            defaultSettigns();
            lastRudderAxisPos = 32767;
            lastLeftBrakeAxisPos = 0;
            lastRightBrakeAxisPos = 0;
            lastAxesCheckTime = Environment.TickCount;

            reloadConfig();

            if (dev != null)
            {
                if (deviceStream != null)
                {
                    // The buffer is resized to the device's report length before the first read,
                    // since every read fills exactly that many bytes.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    readBuffer = new byte[bytes.Length];
                    ReadNext();
                }
            }
        }

        private void ReadNext()
        {
            if (dev == null)
            {
                return;
            }
            // Each completed read queues the next one from its callback, so one call here keeps
            // the buffer refreshed for the object's lifetime.
            deviceStream.BeginRead(readBuffer, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
        }

        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                // Any exception lands in the catch before ReadNext is reached, which ends
                // the read chain and marks the device disconnected.
                int bytesRead = deviceStream.EndRead(ar);
                lock (bytesLock) Array.Copy(readBuffer, bytes, bytesRead);
                // A short report is only logged; the buffer is still left as the read filled it
                // and reading continues.
                if (bytesRead != dev.GetMaxInputReportLength())
                {
                    System.Diagnostics.Debug.WriteLine("Invalid message.");
                }
                ReadNext();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Read failed: " + ex.Message);
                connected = false;
            }
        }

        /// <summary>
        /// Resets the brake filter margins to 45 and all calibration limits to the full 0–10000
        /// span; it does not recompute the axis factors.
        /// </summary>
        public void defaultSettigns()
        {
            rudderSens = 0;
            brakeSens = 0;
            brakeNullZonePoint = 500;

            axesCheckTimeInterval = 500;

            brakeLeftStabilized.setMargin(45);
            brakeRightStabilized.setMargin(45);

            topLeftPedalMax = 0;
            topRightPedalMax = 10000;
            topLeftBrakeMax = 10000;
            topLeftBrakeMin = 0;
            topRightBrakeMax = 10000;
            topRightBrakeMin = 0;
        }

        /// <summary>
        /// Loads the captain or first-officer key set, depending on the flag. Both branches write
        /// the same fields, so switching role replaces the captain values rather than keeping both
        /// sets loaded.
        /// </summary>
        public void reloadConfig()
        {
            if (!IsFirstOfficer())
            {
                enabled = ConfigManager.getBool("Ruddo_enabled");
                calibrated = ConfigManager.getBool("Ruddo_calibrated");

                // Values outside 1000–10000 are ignored, so the previous brake range stays in
                // force.
                setBrakeAxesRange(ConfigManager.getInt("Ruddo_BrakeRange"));
                rudderNullZoneLeftPoint = ConfigManager.getInt("Ruddo_NullPointLeft");
                rudderNullZoneRightPoint = ConfigManager.getInt("Ruddo_NullPointRight");
                currentRudderLogExp = ConfigManager.getInt("Ruddo_RudderCurve");
                currentBrakeLogExp = ConfigManager.getInt("Ruddo_BrakeCurve");

                // Limits are loaded only when the device is marked calibrated; otherwise the last
                // limits stay in force.
                if (calibrated)
                {
                    topLeftPedalMax = ConfigManager.getInt("Ruddo_topLeftPedalMax");
                    topRightPedalMax = ConfigManager.getInt("Ruddo_topRightPedalMax");
                    topLeftBrakeMax = ConfigManager.getInt("Ruddo_topLeftBrakeMax");
                    topLeftBrakeMin = ConfigManager.getInt("Ruddo_topLeftBrakeMin");
                    topRightBrakeMax = ConfigManager.getInt("Ruddo_topRightBrakeMax");
                    topRightBrakeMin = ConfigManager.getInt("Ruddo_topRightBrakeMin");
                }
            }
            else
            {
                enabled = ConfigManager.getBool("RuddoFo_enabled");
                calibrated = ConfigManager.getBool("RuddoFo_calibrated");

                setBrakeAxesRange(ConfigManager.getInt("RuddoFo_BrakeRange"));
                rudderNullZoneLeftPoint = ConfigManager.getInt("RuddoFo_NullPointLeft");
                rudderNullZoneRightPoint = ConfigManager.getInt("RuddoFo_NullPointRight");
                currentRudderLogExp = ConfigManager.getInt("RuddoFo_RudderCurve");
                currentBrakeLogExp = ConfigManager.getInt("RuddoFo_BrakeCurve");

                if (calibrated)
                {
                    topLeftPedalMax = ConfigManager.getInt("RuddoFo_topLeftPedalMax");
                    topRightPedalMax = ConfigManager.getInt("RuddoFo_topRightPedalMax");
                    topLeftBrakeMax = ConfigManager.getInt("RuddoFo_topLeftBrakeMax");
                    topLeftBrakeMin = ConfigManager.getInt("RuddoFo_topLeftBrakeMin");
                    topRightBrakeMax = ConfigManager.getInt("RuddoFo_topRightBrakeMax");
                    topRightBrakeMin = ConfigManager.getInt("RuddoFo_topRightBrakeMin");
                }
            }

            // Factors depend on the limits just loaded, so they must be recomputed after every
            // reload.
            CalcLeftBrakeAxisFactor();
            CalcRightBrakeAxisFactor();
            CalcRudderAxisFactor();
        }

        public uint GetRudderAxis()
        {
            // Rudder word sits at report bytes 1–2 and is read in the machine's byte order.
            lock (bytesLock) Array.Copy(bytes, 1, rudder, 0, 2);
            decimalRudder = BitConverter.ToUInt16(rudder);
            uint ret = decimalRudder * 16u; //1048560 / 65535 = 16
            // Scales the word to 0–10000 before filtering: a raw value of 4095 gives 65520, then
            // 655200000 / 65535 = 9997.
            rudderStabilized.setValue((ret * 10000u) / JAXISMAX);
            // Calibrated example: limits 1000 and 9000 give factor 1.25, so a filtered 5000
            // becomes (5000 − 1000) × 1.25 = 5000. Results outside the span are clamped to
            // 0–10000.
            return (uint)Math.Clamp(calibrated ? ((long)rudderStabilized.getValue() - topLeftPedalMax) * rudderAxisFactor : rudderStabilized.getValue(), 0f, 10000f);
        }

        /* *
         * Non Inverted Mode: pedals axis from 0 (max left ) to 10000 (max right)
         * */
        public int getRudderAxisMod(bool fo = false)
        {
            // Removes the null zone from the rudder reading and shifts each side toward centre by
            // 5000 minus the left point, so the output runs on from 5000 at both zone edges. With
            // points 4750 and 5250, 6000 becomes 5750, 4000 becomes 4250, and the ends become 250
            // and 9750.
            int axis = (int)GetRudderAxis();
            if (fo == false)
            {
                /* NULL ZONE SUPPORT */
                if (axis > rudderNullZoneLeftPoint && rudderNullZoneLeftPoint != 0 && rudderNullZoneLeftPoint != 0 && axis < rudderNullZoneRightPoint)
                {
                    // Only the left point sets the shift, so the output only meets 5000 at both
                    // edges when the zone is symmetric about 5000.
                    axis = 5000;
                }
                /* NULL ZONE SUPPORT END*/

                if (axis > 5000)
                {
                    return axis - (5000 - rudderNullZoneLeftPoint);
                }
                else
                {
                    if (axis < 5000)
                    {
                        return axis + (5000 - rudderNullZoneLeftPoint);
                    }
                }
            }
            else
            {
                /* NULL ZONE SUPPORT */
                if (axis > rudderFoNullZoneLeftPoint && rudderFoNullZoneLeftPoint != 0 && rudderFoNullZoneLeftPoint != 0 && axis < rudderFoNullZoneRightPoint)
                {
                    // The first-officer points are separate public fields: reloadConfig writes the
                    // captain fields in both roles, so these keep 4750 and 5250 unless they are
                    // set from outside.
                    axis = 5000;
                }
                /* NULL ZONE SUPPORT END*/

                if (axis > 5000)
                {
                    return axis - (5000 - rudderFoNullZoneLeftPoint);
                }
                else
                {
                    if (axis < 5000)
                    {
                        return axis + (5000 - rudderFoNullZoneLeftPoint);
                    }
                }
            }
            return axis;
        }

        public uint GetLeftBrakeAxis()
        {
            lock (bytesLock) Array.Copy(bytes, 3, leftBrake, 0, 2);
            decimalLeftBrake = BitConverter.ToUInt16(leftBrake);
            uint ret = decimalLeftBrake * 16u; //1048560 / 65535 = 16
            brakeLeftStabilized.setValue((ret * 10000u) / JAXISMAX);
            return (uint)Math.Clamp(calibrated ? ((long) brakeLeftStabilized.getValue() - topLeftBrakeMin) * leftBrakeAxisFactor : (float) brakeLeftStabilized.getValue(), 0f, 10000f);
        }

        /* *
         * Non Inverted Mode: pedals axis from 0 (all up) to 10000 (all down)
         * */
        public int getLeftBrakeAxisMod(bool fo = false)
        {
            // Output = axis × 10000 / range × (axis / range)^(exponent − 1), so full output is
            // reached once the brake travels the configured range.
            int axis = (int)GetLeftBrakeAxis();
            double dMod, aMod; //devider modifier and axis modifier
            if (fo == true) //First Officer
            {
                aMod = calcBrakeMultiplicator((float)GetLeftBrakeAxis() / brakeAxesRangeFo, fo);
                // Below 300 the curve is skipped, so a light touch stays linear.
                if (axis < 300) aMod = 1;

                // The first-officer range is set only through setBrakeAxesRangeFo; reloadConfig
                // sets the captain range in both roles.
                dMod = 1d / ((float)brakeAxesRangeFo / 10000f);
            }
            else
            {
                aMod = calcBrakeMultiplicator((float)GetLeftBrakeAxis() / brakeAxesRange, fo);
                if (axis < 300) aMod = 1;

                dMod = (double)1d / ((float)brakeAxesRange / 10000f);
            }
            // Example: range 5000 and axis 2000 give dMod 2. At curve 5 (exponent 1) this yields
            // 4000; at curve 3 (exponent 2), aMod = 0.4, which yields 1600.
            axis = (int)((double)axis * dMod * aMod);
            // Null zone first, then a cap at 10000, so the result always lies in 0–10000.
            if (axis < brakeNullZonePoint) axis = 0;
            if (axis > 10000) axis = 10000;
            return axis;
        }

        public uint GetRightBrakeAxis()
        {
            lock (bytesLock) Array.Copy(bytes, 5, rightBrake, 0, 2);
            decimalRightBrake = BitConverter.ToUInt16(rightBrake);
            uint ret = decimalRightBrake * 16u; //1048560 / 65535 = 16
            brakeRightStabilized.setValue((ret * 10000u) / JAXISMAX);
            return (uint)Math.Clamp((calibrated ? ((long)brakeRightStabilized.getValue() - topRightBrakeMin) * rightBrakeAxisFactor : (float) brakeRightStabilized.getValue()), 0f, 10000f);
        }

        public int getRightBrakeAxisMod(bool fo = false) {
            int axis = (int)GetRightBrakeAxis();
            // The right brake follows the same formula as the left; each call to GetRightBrakeAxis
            // re-reads the buffer and feeds the filter again.
            double aMod = fo ? calcBrakeMultiplicator((float)GetRightBrakeAxis() / brakeAxesRangeFo, fo) : calcBrakeMultiplicator((float)GetRightBrakeAxis() / brakeAxesRange, fo); //axis modifier
            if (axis < 300) aMod = 1;

            double dMod = fo ? (double)1d / ((float)brakeAxesRangeFo / 10000f) : (double)1d / ((float)brakeAxesRange / 10000f); //devider modifier
            axis = (int)((double)axis * dMod * aMod);
            if (axis < brakeNullZonePoint) axis = 0;
            if (axis > 10000) axis = 10000;
            return axis;
        }

        /// <summary>
        /// Span 10000 / (max − min); calibration should leave max above min, so the factor stays
        /// finite and positive.
        /// </summary>
        public void CalcRudderAxisFactor()
        {
            int range = topRightPedalMax - topLeftPedalMax;
            rudderAxisFactor = 10000f / range;
        }

        public void CalcLeftBrakeAxisFactor()
        {
            int range = topLeftBrakeMax - topLeftBrakeMin;
            leftBrakeAxisFactor = 10000f / range;
        }

        public void CalcRightBrakeAxisFactor()
        {
            int range = topRightBrakeMax - topRightBrakeMin;
            rightBrakeAxisFactor = 10000f / range;
        }

        /* *
         * sloped = base value after applying distance devider
         * */
        public int getLeftBrakeAxisSloped() {
            // Both brake Sloped methods always use the captain range and curve.
            return getLeftBrakeAxisMod(false);
        }

        public int getRightBrakeAxisSloped() {
            return getRightBrakeAxisMod(false);
        }

        public int getRudderAxisSloped(bool fo = false) {
            int axisMod = getRudderAxisMod(fo);
            // Maps the rudder output to −1..1 around centre, so the curve is symmetric for left
            // and right.
            float i = (axisMod - 5000f) / 5000f; //getting -1 - 1 range
            double mult = calcRudderMultiplicator(i, fo); //multiplicator

            // The multiplier is applied twice, giving 5000 × sign × |i|^(2e − 1). Example: 7500
            // gives i = 0.5; at curve 3 (e = 1.5) mult² = 0.5, so the result is 1250, whereas at
            // curve 5 it is 2500.
            return (int)((axisMod - 5000) * mult * mult);
        }

        public void setBrakeAxesRange(int val)
        {
            // Accepts only values from 1000 to 10000. The field starts at 0, so a brake range must
            // be accepted before the brake Mod methods give finite results.
            if (val >= 1000 && val <= 10000) brakeAxesRange = val;
            else { }
        }

        public void setBrakeAxesRangeFo(int val)
        {
            if (val >= 1000 && val <= 10000) brakeAxesRangeFo = val;
            else { }
        }

        /// <summary>
        /// Returns |i|^(e − 1), computed as pow(i, e) / i, so that multiplying by i gives the
        /// curved value; at i = 0 it returns 0 to avoid dividing by zero.
        /// </summary>
        private double calcRudderMultiplicator(double i, bool fo = false)
        {
            i = Math.Abs(i);
            if (i > 0)
            {
                if (fo == true) return Math.Pow(i, logExpLevelsRudder[currentRudderFoLogExp]) / i;
                else return Math.Pow(i, logExpLevelsRudder[currentRudderLogExp]) / i;
            }
            else return 0;
        }

        private double calcBrakeMultiplicator(double i, bool fo = false)
        {
            // Zero or negative ratios give 0, but callers override that with 1 for small brake
            // readings.
            if (i > 0)
            {
                if (fo == true) return Math.Pow(i, logExpLevels[currentBrakeFoLogExp]) / i;
                else return Math.Pow(i, logExpLevels[currentBrakeLogExp]) / i;
            }
            else
            {
                return 0;
            }
        }

        public bool IsHall()
        {
            if (dev != null && connected)
            {
                // Returns false when no device is connected, because GetProductId then returns 0.
                return (GetProductId() == ProductIdPlus);
            }
            else return false;
        }

        public bool IsCalibrated()
        {
            return calibrated;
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
            if (!IsFirstOfficer())
            {
                // The enabled flag is saved under the key set for the current role, matching the
                // set that reloadConfig reads.
                ConfigManager.set("Ruddo_enabled", value);
            }
            else
            {
                ConfigManager.set("RuddoFo_enabled", value);
            }
        }

        public void setIsFirstOfficer(bool val)
        {
            isFirstOfficer = val;
            // Switching role reloads immediately, so the limits, curves and factors follow the new
            // key set.
            reloadConfig();
        }

        public bool IsFirstOfficer()
        {
            return isFirstOfficer;
        }
    }
}
