/*
 * Turns the six lever readings in each HID input report into 0..10000 axis values, then into the
 * ranges that different simulators take. The HidDevice constructor opens the stream, loads
 * settings through reloadConfig and starts an asynchronous read loop. Each ReadCallback refills
 * the shared byte buffer, lets a TQNeo subclass update, runs any active calibration and queues the
 * next read. Each lever passes through GetXAxis (decode, invert, optional range scaling), then
 * axisMod (dead zone around the lever point, moved to 2050), then a leverValue hysteresis filter;
 * the second lever of each pair also adds a stored correction so it tracks the first. Lever
 * points, ranges, correction tables and calibration state are static, so every instance shares
 * them, and finished calibrations are written back through ConfigManager.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using HidSharp;
using CylaBex.Config;
using System.Collections.Generic;
using System.Linq;

namespace CylaBex.VFDevices
{
    public class TQ6 : VFDevice
    {
        /// <summary>
        /// IsHall compares dev.ProductID with ProductIdPlus, and IsNeo compares it with ProductId
        /// offset by 1570.
        /// </summary>
        public const int ProductIdPlus = 3490;
        public const int ProductIdPlus2 = 4678;
        public const int ProductId = 2699;

        public HidDevice dev;
        public DeviceStream deviceStream;
        /// <summary>
        /// Receive buffer that the read loop overwrites with each report; every axis getter decodes
        /// whatever report it holds at the moment of the call.
        /// </summary>
        internal byte[] bytes;
        internal byte[] readBuffer;
        private readonly object bytesLock = new object();

        /// <summary>
        /// Divisor that maps the scaled lever reading onto 0..10000 in the GetXAxis methods;
        /// JAXISMAXMIXTURE plays the same role only in the cutoff getters.
        /// </summary>
        protected const int JAXISMAX = 65535;
        protected const int JAXISMAXMIXTURE = 52640;
        protected const int JAXISMIN = 0;

        /// <summary>
        /// Hysteresis filter: the output moves only when the raw value rises above the window top
        /// or falls below its bottom, and the window is margin (40) wide. Example from a fresh
        /// filter: 1000 gives output 1000 with window 960..1000; 990 is inside and output stays
        /// 1000; 1041 gives output 1041 with window 1001..1041; 950 gives output 950 with window
        /// 950..990.
        /// </summary>
        public class leverValue
        {
            uint currentRawValue = 0;

            uint currentTopValue = 0;
            uint currentBottomValue = 0;
            uint prevOutputValue = 0;
            uint currentOutputValue = 0;

            /// <summary>
            /// True when the last accepted output was at or above the one before it; the
            /// paired-lever getters use it to choose the up or the down correction table.
            /// </summary>
            public bool currentDirection = true;

            uint margin = 40;
            bool changed = false;
            bool aux = false;

            public void setValue(uint val)
            {

                currentRawValue = val;

                if (currentRawValue > currentTopValue)
                {

                    currentOutputValue = currentRawValue;
                    currentTopValue = currentRawValue;

                    currentBottomValue = currentRawValue - margin;
                    changed = true;
                    currentDirection = currentOutputValue >= prevOutputValue ? true : false;

                    prevOutputValue = currentOutputValue;
                }
                // Top and bottom both start at 0, so a first value of 0 matches neither branch and
                // the output stays 0.
                if (currentRawValue < currentBottomValue)
                {
                    currentOutputValue = currentRawValue;
                    currentBottomValue = currentRawValue;

                    currentTopValue = currentRawValue + margin;
                    changed = true;
                    currentDirection = currentOutputValue >= prevOutputValue ? true : false;

                    prevOutputValue = currentOutputValue;
                }
            }

            /// <summary>
            /// Read-and-clear: reports true once per accepted change, and a second call returns
            /// false until setValue accepts another move.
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

        }
        /// <summary>
        /// Each lever has its own filter state. The mixture cutoff path has separate filters, so
        /// cutoff and non-cutoff reads of the same lever do not move each other's window.
        /// </summary>
        public leverValue valueThrottle1 = new leverValue();
        public leverValue valueThrottle2 = new leverValue();
        public leverValue valuePropeller1 = new leverValue();
        public leverValue valuePropeller2 = new leverValue();
        public leverValue valueMixture1 = new leverValue();
        public leverValue valueMixture2 = new leverValue();

        public leverValue valueMixtureCutoff1 = new leverValue();
        public leverValue valueMixtureCutoff2 = new leverValue();

        /// <summary>
        /// Offsets added to the decoded 0..10000 value before limiting, unless a getter is called
        /// with raw set to true.
        /// </summary>
        public static int calibrationThrottle1 = 0;
        public static int calibrationRPM1 = 0;
        public static int calibrationMixture1 = 0;

        public static int calibrationThrottle2 = 0;
        public static int calibrationRPM2 = 0;
        public static int calibrationMixture2 = 0;

        public static float calibrationMultSupThrottle1 = 0.047f;
        public static float calibrationMultSupRPM1 = 0.047f;
        public static float calibrationMultSupMixture1 = 0.047f;

        /// <summary>
        /// calibrateIndex and calibrateIndexDown are shared by throttle, propeller and mixture
        /// calibration, so only one lever pair can be calibrated at a time.
        /// </summary>
        public static int calibrateIndex = 0;
        public static bool calibratingThrottle = false;
        public static bool calibratingPropeller = false;
        public static bool calibratingMixture = false;

        /// <summary>
        /// Correction tables indexed by the second lever's filtered output (0..10000; the default
        /// arrays have 10001 entries). Each entry holds the difference lever 1 minus lever 2
        /// recorded while moving up; the Down tables hold the same difference recorded while moving
        /// down.
        /// </summary>
        public static int[] throttleCorrection = new int[10001];
        public static int[] propellerCorrection = new int[10001];
        public static int[] mixtureCorrection = new int[10001];

        public static int calibrateIndexDown = 0;
        public static bool calibratingThrottleDown = false;
        public static bool calibratingPropellerDown = false;
        public static bool calibratingMixtureDown = false;

        public static int[] throttleCorrectionDown = new int[10001];
        public static int[] propellerCorrectionDown = new int[10001];
        public static int[] mixtureCorrectionDown = new int[10001];

        public int leverPoint { get; set; } // 1: half, around 2050

        /// <summary>
        /// Per-lever detent position in the 0..10000 space, passed to axisMod as the centre of that
        /// lever's dead zone.
        /// </summary>
        public static int leverPointThrottle1 { get; set; }
        public static int leverPointThrottle2 { get; set; }

        public static int leverPointMixture1 { get; set; }
        public static int leverPointMixture2 { get; set; }

        public static int leverPointPropeller1 { get; set; }
        public static int leverPointPropeller2 { get; set; }

        /// <summary>
        /// Bounds, in the 0..10000 space, of each lever's travel when calibrated is set: GetXAxis
        /// maps min to 0 and max to 10000 through the factor computed by the CalcXAxisFactor
        /// methods.
        /// </summary>
        public static int topThrottle1Max { get; set; } // maximum throttle top position
        public static int topThrottle1Min { get; set; } // minimum throttle top position
        public static int topPropeller1Max { get; set; } // maximum rpm top position
        public static int topPropeller1Min { get; set; }
        public static int topMixture1Max { get; set; } // max mixture top position
        public static int topMixture1Min { get; set; } // min mixture top position

        public static int topThrottle2Max { get; set; } // maximum throttle top position
        public static int topThrottle2Min { get; set; } // minimum throttle top position
        public static int topPropeller2Max { get; set; } // maximum rpm top position
        public static int topPropeller2Min { get; set; }
        public static int topMixture2Max { get; set; } // max mixture top position
        public static int topMixture2Min { get; set; } // min mixture top position

        public int leverPointOffset { get; set; } //2: angle pertaining to neutral position

        public int limitOffset { get; set; } //3: max limitation offsetting (lever point)

        private ushort decimalThrottle1 = 0;
        private ushort decimalThrottle2 = 0;
        private ushort decimalPropeller1 = 0;
        private ushort decimalPropeller2 = 0;
        private ushort decimalMixture1 = 0;
        private ushort decimalMixture2 = 0;

        private byte[] throttle1 = new byte[2];
        private byte[] throttle2 = new byte[2];
        private byte[] propeller1 = new byte[2];
        private byte[] propeller2 = new byte[2];
        private byte[] mixture1 = new byte[2];
        private byte[] mixture2 = new byte[2];

        public bool legacy = false;

        /// <summary>
        /// Loaded from config; when false the GetXAxis methods skip the top min/max scaling and
        /// return the limited value directly.
        /// </summary>
        private bool calibrated = false;
        private float throttle1AxisFactor = 1f;
        private float throttle2AxisFactor = 1f;
        private float propeller1AxisFactor = 1f;
        private float propeller2AxisFactor = 1f;
        private float mixture1AxisFactor = 1f;
        private float mixture2AxisFactor = 1f;

        public enum leverFunction
        {
            throttle1,
            throttle2,
            propeller1,
            propeller2,
            mixture1,
            mixture2
        }

        /// <summary>
        /// Read from config as integers and cast, so a stored number outside the enum is kept as an
        /// unnamed leverFunction value.
        /// </summary>
        public static leverFunction throttle1Function { get; set; }
        public static leverFunction throttle2Function { get; set; }
        public static leverFunction propeller1Function { get; set; }
        public static leverFunction propeller2Function { get; set; }
        public static leverFunction mixture1Function { get; set; }
        public static leverFunction mixture2Function { get; set; }

        public int throttle1Direction = 0;
        public int throttle2Direction = 0;

        public int propeller1Direction = 0;
        public int propeller2Direction = 0;

        public int mixture1Direction = 0;
        public int mixture2Direction = 0;

        /// <summary>
        /// Scratch value written by every axis getter; it only holds the result of the getter that
        /// ran last.
        /// </summary>
        private uint axisLimitCalc = 0;

        /// <summary>
        /// Disconnected instance with no stream; 13 bytes is enough for the highest axis bytes
        /// read, indices 11 and 12.
        /// </summary>
        public TQ6()
        { 
            enabled = false;
            connected = false;
            bytes = new byte[13];
        }

        /// <summary>
        /// Order matters: settings are loaded before ReadNext, so the first report is already
        /// handled with the stored lever points and correction tables.
        /// </summary>
        public TQ6(HidDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;
            deviceStream = dev.Open();
            // With infinite timeouts a read waits until a report arrives; the loop ends only when
            // an IOException closes the device.
            deviceStream.WriteTimeout = Timeout.Infinite;
            deviceStream.ReadTimeout = Timeout.Infinite;

            // Dead-zone half-width and end margin used by axisMod; with a lever point of 2050 the
            // detent band is 1850..2250 and readings at or below 200 give 0.
            limitOffset = 200;
            leverPointOffset = 200;
            leverPoint = 2050;

            // Any later config change calls reloadConfig again, refreshing the shared statics and
            // axis factors.
            ConfigManager.OnConfigChanged += reloadConfig;

            reloadConfig();

            if (dev != null)
            {
                if (deviceStream != null)
                {
                    // Buffer sized to the device's largest input report, matching the count that
                    // ReadNext passes to BeginRead.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    readBuffer = new byte[bytes.Length];
                    ReadNext();
                }
            }


        }

        public bool IsCalibrated()
        {
            return this.calibrated;
        }

        /// <summary>
        /// Copies every TQ6_ setting from ConfigManager into the fields above, replacing the
        /// correction arrays with whatever the config returns. Because most targets are static, one
        /// instance's reload updates all instances.
        /// </summary>
        public virtual void reloadConfig()
        {
            enabled = ConfigManager.getBool("TQ6_enabled");
            calibrated = ConfigManager.getBool("TQ6_calibrated");

            leverPointThrottle1 = ConfigManager.getInt("TQ6_leverPointThrottle1");
            leverPointThrottle2 = ConfigManager.getInt("TQ6_leverPointThrottle2");

            leverPointMixture1 = ConfigManager.getInt("TQ6_leverPointMixture1");
            leverPointMixture2 = ConfigManager.getInt("TQ6_leverPointMixture2");


            leverPointPropeller1 = ConfigManager.getInt("TQ6_leverPointPropeller1");
            leverPointPropeller2 = ConfigManager.getInt("TQ6_leverPointPropeller2");

            topThrottle1Max = ConfigManager.getInt("TQ6_topThrottle1Max");
            topThrottle1Min = ConfigManager.getInt("TQ6_topThrottle1Min");
            topPropeller1Max = ConfigManager.getInt("TQ6_topPropeller1Max");
            topPropeller1Min = ConfigManager.getInt("TQ6_topPropeller1Min");
            topMixture1Max = ConfigManager.getInt("TQ6_topMixture1Max");
            topMixture1Min = ConfigManager.getInt("TQ6_topMixture1Min");


            topThrottle2Max = ConfigManager.getInt("TQ6_topThrottle2Max");
            topThrottle2Min = ConfigManager.getInt("TQ6_topThrottle2Min");
            topPropeller2Max = ConfigManager.getInt("TQ6_topPropeller2Max");
            topPropeller2Min = ConfigManager.getInt("TQ6_topPropeller2Min");
            topMixture2Max = ConfigManager.getInt("TQ6_topMixture2Max");
            topMixture2Min = ConfigManager.getInt("TQ6_topMixture2Min");


            throttleCorrection = ConfigManager.getArray("TQ6_throttleCorrection");
            propellerCorrection = ConfigManager.getArray("TQ6_propellerCorrection");
            mixtureCorrection = ConfigManager.getArray("TQ6_mixtureCorrection");


            throttleCorrectionDown = ConfigManager.getArray("TQ6_throttleCorrectionDown");
            propellerCorrectionDown = ConfigManager.getArray("TQ6_propellerCorrectionDown");
            mixtureCorrectionDown = ConfigManager.getArray("TQ6_mixtureCorrectionDown");

            throttle1Function = (leverFunction)ConfigManager.getInt("TQ6_throttle1Function");
            throttle2Function = (leverFunction)ConfigManager.getInt("TQ6_throttle2Function");
            propeller1Function = (leverFunction)ConfigManager.getInt("TQ6_propeller1Function");
            propeller2Function = (leverFunction)ConfigManager.getInt("TQ6_propeller2Function");
            mixture1Function = (leverFunction)ConfigManager.getInt("TQ6_mixture1Function");
            mixture2Function = (leverFunction)ConfigManager.getInt("TQ6_mixture2Function");

            // Must run after the top min/max values are read, because each factor is derived from
            // them.
            CalcThrottle1AxisFactor();
            CalcPropeller1AxisFactor();
            CalcMixture1AxisFactor();
            CalcThrottle2AxisFactor();
            CalcPropeller2AxisFactor();
            CalcMixture2AxisFactor();

        }

     

        /// <summary>
        /// Named simulator axes mapped onto physical levers: emergency power is throttle 1,
        /// throttle is throttle 2, propeller is propeller 1, mixture is propeller 2 and flaps is
        /// mixture 1.
        /// </summary>
        public uint GetEmergencyPowerAxis()
        {
            return GetThrottle1AxisMod();
        }

        public uint GetThrottleAxis()
        {
            return GetThrottle2AxisMod();
        }

        public uint GetPropellerAxis()
        {
            return GetPropeller1AxisMod();
        }

        public uint GetMixtureAxis()
        {
            return GetPropeller2AxisMod();
        }

        public uint GetFlapsAxis()
        {
            return GetMixture1AxisMod();
        }

        /// <summary>
        /// Divides by 10000 to give roughly 0..1, for example 7500 becomes 0.75.
        /// </summary>
        public float GetEmergencyPowerAxisXplane()
        {
            return GetThrottle1AxisMod() / 10000f;
        }

        public float GetThrottleAxisXplane()
        {
            return GetThrottle2AxisMod() / 10000f;
        }

        public float GetPropellerAxisXplane()
        {
            return GetPropeller1AxisMod() / 10000f;
        }
        public float GetMixtureAxisXplane()
        {
            return GetPropeller2AxisMod() / 10000F;
        }

        /// <summary>
        /// Inverts mixture 1 and snaps it to three flap positions. Example: output 1000 gives 0.9,
        /// which returns 1; 5000 gives 0.5, which returns 0.5; 9000 gives 0.1, which returns 0.
        /// </summary>
        public float GetFlapsAxisXplane()
        {
            float value = 1f - (GetMixture1AxisMod() / 10000f);

            if (value > 0.75f)
                return 1f;
            else if (value <= 0.75f && value >= 0.25f)
                return 0.5f;
            else if (value < 0.25f)
                return 0.0f;
            else
                return 0f;
        }

        /// <summary>
        /// Starts one asynchronous read into bytes only while a device is present and connected;
        /// ReadCallback calls it again after each report, so exactly one read is outstanding at a
        /// time.
        /// </summary>
        internal void ReadNext()
        {
            try
            {
                if (dev != null)
                {
                    if (connected)
                    {
                        deviceStream.BeginRead(readBuffer, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
                    }
                }
            }
            catch (IOException)
            {
                // An I/O failure closes the stream and clears connected, so later ReadNext calls
                // queue nothing.
                CloseDevice();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs on completion of each read: it finishes the read, refreshes TQNeo state, advances
        /// any active calibration, then queues the next read.
        /// </summary>
        void ReadCallback(IAsyncResult ar)
        {
            try
            {
                int bytesRead = deviceStream.EndRead(ar);
                lock (bytesLock) Array.Copy(readBuffer, bytes, bytesRead);

                // A short report is only logged; processing goes on with the buffer contents,
                // which may still include bytes from an earlier report.
                if (bytesRead != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }

                // Only a TQNeo instance runs UpdateValues, and it runs before calibration sees the
                // new report.
                TQNeo instance = this as TQNeo;
                if (instance != null)
                    instance.UpdateValues();

                // Calibration is driven by incoming reports, so a sweep is sampled as often as the
                // device sends data.
                calibrateCalc();

                // Queued last so the buffer is not refilled while this report is still being
                // processed.
                ReadNext();
            }
            catch (IOException)
            {
                CloseDevice();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// After this connected is false, so ReadNext stops reading, and IsHall, IsNeo and
        /// GetProductId report false or 0.
        /// </summary>
        void CloseDevice()
        {
            deviceStream.Close();
            connected = false;
        }

        /// <summary>
        /// Stores all-zero up and down tables, which leave throttle 2 uncorrected once reloadConfig
        /// picks them up.
        /// </summary>
        public void resetThrottleCalibration()
        {
            ConfigManager.set("TQ6_throttleCorrection", new int[10001], true);
            ConfigManager.set("TQ6_throttleCorrectionDown", new int[10001], true);
        }

        public void resetPropellerCalibration()
        {
            ConfigManager.set("TQ6_propellerCorrection", new int[10001], true);
            ConfigManager.set("TQ6_propellerCorrectionDown", new int[10001], true);
        }

        public void resetMixtureCalibration()
        {
            ConfigManager.set("TQ6_mixtureCorrection", new int[10001], true);
            ConfigManager.set("TQ6_mixtureCorrectionDown", new int[10001], true);
        }



        /// <summary>
        /// Decodes throttle 1 from report bytes 1-2 with BitConverter in the machine's byte order,
        /// times 16. A reading of 0..4095 then spans 0..65520, and the value is inverted onto
        /// 0..10000. Example: reading 2048 gives axis 32768, 32768*10000/65535 = 5000, so the
        /// result is 10000 - 5000 = 5000 before the offset.
        /// </summary>
        public virtual uint GetThrottle1Axis(bool raw=false)
        {
            lock (bytesLock) Array.Copy(bytes, 1, throttle1, 0/*offset*/, 2);
            decimalThrottle1 = BitConverter.ToUInt16(throttle1, 0);

            uint axis = (uint)decimalThrottle1*16;

            // The offset is signed. If adding it takes the sum below zero, the cast to uint gives
            // a very large number that the checks below treat as out of range.
            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationThrottle1));

            // An out-of-range result is settled by where the lever physically is: readings above
            // 50000 (the low end after inversion) become 0, and readings below 50000 become 10000.
            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
            {
                // Maps the calibrated span onto 0..10000. Example: min 500 and max 9500 give a
                // factor of 10000/9000 ≈ 1.111, so 5000 becomes (5000 - 500) * 1.111 ≈ 5000 and
                // 9500 becomes 10000. Values below min go negative and are clamped to 0.
                axisCal = (axisLimitCalc - topThrottle1Min) * throttle1AxisFactor;
            }

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Same steps as GetThrottle1Axis, using report bytes 3-4, calibrationThrottle2 and the
        /// throttle 2 range.
        /// </summary>
        public virtual uint GetThrottle2Axis(bool raw = false)
        {
            lock (bytesLock) Array.Copy(bytes, 3, throttle2, 0/*offset*/, 2);
            decimalThrottle2 = BitConverter.ToUInt16(throttle2, 0);

            uint axis = (uint)decimalThrottle2 * 16;

            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationThrottle2) );

            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
                axisCal = (axisLimitCalc - topThrottle2Min) * throttle2AxisFactor;

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Same steps as GetThrottle1Axis, using report bytes 5-6, calibrationRPM1 and the
        /// propeller 1 range.
        /// </summary>
        public uint GetPropeller1Axis(bool raw = false)
        {
            lock (bytesLock) Array.Copy(bytes, 5, propeller1, 0/*offset*/, 2);
            decimalPropeller1 = BitConverter.ToUInt16(propeller1, 0);

            uint axis = (uint)decimalPropeller1 * 16;

            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationRPM1));

            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
                axisCal = (axisLimitCalc - topPropeller1Min) * propeller1AxisFactor;

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Same steps as GetThrottle1Axis, using report bytes 7-8, calibrationRPM2 and the
        /// propeller 2 range.
        /// </summary>
        public uint GetPropeller2Axis(bool raw = false)
        {
            lock (bytesLock) Array.Copy(bytes, 7, propeller2, 0/*offset*/, 2);
            decimalPropeller2 = BitConverter.ToUInt16(propeller2, 0);

            uint axis = (uint)decimalPropeller2 * 16;

            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationRPM2));

            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
                axisCal = (axisLimitCalc - topPropeller2Min) * propeller2AxisFactor;

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Same steps as GetThrottle1Axis, using report bytes 9-10, calibrationMixture1 and the
        /// mixture 1 range.
        /// </summary>
        public uint GetMixture1Axis(bool raw = false)
        {

            lock (bytesLock) Array.Copy(bytes, 9, mixture1, 0/*offset*/, 2);
            decimalMixture1 = BitConverter.ToUInt16(mixture1, 0);

            uint axis = (uint)decimalMixture1 * 16;

            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationMixture1));

            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
                axisCal = (axisLimitCalc - topMixture1Min) * mixture1AxisFactor;

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Same steps as GetThrottle1Axis, using report bytes 11-12, calibrationMixture2 and the
        /// mixture 2 range.
        /// </summary>
        public uint GetMixture2Axis(bool raw = false)
        {

            lock (bytesLock) Array.Copy(bytes, 11, mixture2, 0/*offset*/, 2);
            decimalMixture2 = BitConverter.ToUInt16(mixture2, 0);

            uint axis = (uint)decimalMixture2 * 16;

            axisLimitCalc = (uint)((long)((ulong)10000 - (((ulong)axis * (ulong)10000) / JAXISMAX)) + (raw ? 0 : calibrationMixture2));

            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            float axisCal;

            if (!calibrated)
                axisCal = axisLimitCalc;
            else
                axisCal = (axisLimitCalc - topMixture2Min) * mixture2AxisFactor;

            return (uint)Math.Clamp(axisCal, 0, 10000);
        }

        /// <summary>
        /// Factor that stretches the calibrated range to 10000 output units. If max equals min the
        /// float division gives infinity, so any value above min clamps to 10000.
        /// </summary>
        public void CalcThrottle1AxisFactor()
        {
            int throttleCalRange = topThrottle1Max - topThrottle1Min;
            throttle1AxisFactor = 10000f / throttleCalRange;
        }

        public void CalcThrottle2AxisFactor()
        {
            int throttleCalRange = topThrottle2Max - topThrottle2Min;
            throttle2AxisFactor = 10000f / throttleCalRange;
        }
        public void CalcPropeller1AxisFactor()
        {
            int propellerCalRange = topPropeller1Max - topPropeller1Min;
            propeller1AxisFactor = 10000f / propellerCalRange;
        }

        public void CalcPropeller2AxisFactor()
        {
            int propellerCalRange = topPropeller2Max - topPropeller2Min;
            propeller2AxisFactor = 10000f / propellerCalRange;
        }

        public void CalcMixture1AxisFactor()
        {
            int mixtureCalRange = topMixture1Max - topMixture1Min;
            mixture1AxisFactor = 10000f / mixtureCalRange;
        }

        public void CalcMixture2AxisFactor()
        {
            int mixtureCalRange = topMixture2Max - topMixture2Min;
            mixture2AxisFactor = 10000f / mixtureCalRange;
        }

        /// <summary>
        /// Cutoff mapping for mixture 1, with no min/max scaling. An axis of 0 maps to 10000, an
        /// axis near JAXISMAXMIXTURE maps to 2050, and the last 100 units give 0. When legacy is
        /// set each count is multiplied by 64 instead of 16.
        /// </summary>
        public uint getMixture1AxisCutoff(bool raw = false)
        {
            lock (bytesLock) Array.Copy(bytes, 9, mixture1, 0/*offset*/, 2);
            decimalMixture1 = BitConverter.ToUInt16(mixture1, 0);

            uint axis = (uint)((!legacy) ? decimalMixture1 * 16 : decimalMixture1 * 64);


            // Example: axis 26320 gives 7950 - 26320*7950/52640 = 7950 - 3975 = 3975, plus 2050,
            // which is 6025 before the offset.
            axisLimitCalc = (uint)( (long)( (ulong)7950 -  (((ulong)axis * (ulong)7950) / JAXISMAXMIXTURE )  + 2050 )  + (raw ? 0 : calibrationMixture1) ) ;

            // At or beyond 52540 the lever is in the cutoff zone and the output is forced to 0,
            // skipping the 2050 floor of the formula above.
            if ( axis >= (JAXISMAXMIXTURE - 100) )
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            return axisLimitCalc;
        }

        /// <summary>
        /// Same cutoff mapping for mixture 2, using report bytes 11-12 and calibrationMixture2.
        /// </summary>
        public uint getMixture2AxisCutoff(bool raw = false)
        {
            lock (bytesLock) Array.Copy(bytes, 11, mixture2, 0/*offset*/, 2);
            decimalMixture2 = BitConverter.ToUInt16(mixture2, 0);

            uint axis = (uint)((!legacy) ? decimalMixture2 * 16 : decimalMixture2 * 64);

            axisLimitCalc = (uint)( (long)( (ulong)7950 -  (((ulong)axis * (ulong)7950) / JAXISMAXMIXTURE )  + 2050 )  + (raw ? 0 : calibrationMixture2) ) ;

            if (axis >= (JAXISMAXMIXTURE - 100) )
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis > 50000)
            {
                axisLimitCalc = 0;
            }
            if (axisLimitCalc > 10000 && axis < 50000)
            {
                axisLimitCalc = 10000;
            }

            return axisLimitCalc;
        }

        /// <summary>
        /// Called on every report. While the up pass runs, each index from calibrateIndex up to
        /// lever 1's current output gets the current lever 1 minus lever 2 difference, so moving
        /// lever 1 slowly upward fills the table in order. Past 9600 it switches to the down pass
        /// from 10000, which fills throttleCorrectionDown as the lever comes back. At 2050 or below
        /// both tables are stored through ConfigManager.
        /// </summary>
        public void calibrateThrottle()
        {

            int throttleValue = (int)GetThrottle1AxisMod();

            if ( calibratingThrottle && !calibratingThrottleDown )
            {
                for (; calibrateIndex <= throttleValue; calibrateIndex++)
                {
                    // Lever 2 is read uncorrected here, because GetThrottle2AxisMod skips
                    // correction while either calibration flag is set.
                    throttleCorrection[calibrateIndex] = (int)(GetThrottle1AxisMod() - (GetThrottle2AxisMod()));
                }
                // The up pass ends at 9600 or above, where the down pass starts; the up block is
                // skipped from then on because calibratingThrottleDown is true.
                calibratingThrottle = (calibrateIndex >= 9600) ? false : true;

                if (calibrateIndex >= 9600 )
                {
                    calibrateIndexDown = 10000;
                    calibratingThrottleDown = true;
                }
            }

            if (calibratingThrottleDown)
            {
                for (; calibrateIndexDown >= throttleValue; calibrateIndexDown--)
                {
                    throttleCorrectionDown[calibrateIndexDown] = (int)(GetThrottle1AxisMod() - (GetThrottle2AxisMod()));
                }
                // The sweep finishes near the detent output of 2050. Entries below that keep their
                // earlier values, but the correction taper is 0 at or below 2100, so they do not
                // change the output.
                if (calibrateIndexDown <= 2050)
                {
                    calibratingThrottleDown = false;
                    ConfigManager.set("TQ6_throttleCorrection", throttleCorrection, true);
                    ConfigManager.set("TQ6_throttleCorrectionDown", throttleCorrectionDown, true);
                }
            }
           
        }
        
        /// <summary>
        /// Same two-pass sweep as calibrateThrottle, recording propeller 1 minus propeller 2 into
        /// the propeller tables.
        /// </summary>
        public void calibratePropeller()
        {
            int propellerValue = (int)GetPropeller1AxisMod();

            if (calibratingPropeller && !calibratingPropellerDown)
            {
                for (; calibrateIndex <= propellerValue; calibrateIndex++)
                {
                    propellerCorrection[calibrateIndex] = (int)(GetPropeller1AxisMod() - (GetPropeller2AxisMod()));
                }
                
                calibratingPropeller = (calibrateIndex >= 9600) ? false : true;

                if (calibrateIndex >= 9600)
                {
                    calibrateIndexDown = 10000;
                    calibratingPropellerDown = true;
                }
            }

            if (calibratingPropellerDown)
            {
                for (; calibrateIndexDown >= propellerValue; calibrateIndexDown--)
                {
                    propellerCorrectionDown[calibrateIndexDown] = (int)(GetPropeller1AxisMod() - (GetPropeller2AxisMod()));
                }
                if (calibrateIndexDown <= 2050)
                {
                    calibratingPropellerDown = false;
                    ConfigManager.set("TQ6_propellerCorrection", propellerCorrection, true);
                    ConfigManager.set("TQ6_propellerCorrectionDown", propellerCorrectionDown, true);
                }
            }
           
        }

        /// <summary>
        /// Same two-pass sweep as calibrateThrottle, recording mixture 1 minus mixture 2 from the
        /// non-cutoff path into the mixture tables.
        /// </summary>
        public void calibrateMixture()
        {
            

            int mixtureValue = (int)GetMixture1AxisMod();
            int mixtureValue2 = (int)GetMixture2AxisMod();

            if (calibratingMixture && !calibratingMixtureDown)
            {
                for (; calibrateIndex <= mixtureValue; calibrateIndex++)
                {
                    mixtureCorrection[calibrateIndex] = (int)(GetMixture1AxisMod() - (GetMixture2AxisMod()));
                }
                calibratingMixture = (calibrateIndex >= 9600) ? false : true;

                if (calibrateIndex >= 9600)
                {
                    calibrateIndexDown = 10000;
                    calibratingMixtureDown = true;
                }
            }

            if (calibratingMixtureDown)
            {
                for (; calibrateIndexDown >= mixtureValue; calibrateIndexDown--)
                {
                    mixtureCorrectionDown[calibrateIndexDown] = (int)(GetMixture1AxisMod() - (GetMixture2AxisMod()));
                }
                if (calibrateIndexDown <= 2050)
                {
                    calibratingMixtureDown = false;
                    ConfigManager.set("TQ6_mixtureCorrection", mixtureCorrection, true);
                    ConfigManager.set("TQ6_mixtureCorrectionDown", mixtureCorrectionDown, true);
                }
            }
        }
        
        /// <summary>
        /// All three run on each report, but only a pair whose calibrating flags are set does any
        /// work.
        /// </summary>
        public void calibrateCalc()
        {
            calibrateThrottle();
            calibratePropeller();
            calibrateMixture();
        }

        /// <summary>
        /// Starts the up pass just above the 2050 detent output; the static flags and index are
        /// shared by every instance.
        /// </summary>
        public static void startCalibrateThrottle()
        {
            calibrateIndex = (int)2060;
            calibratingThrottle = true;
        }

        public static void startCalibratePropeller()
        {
            calibrateIndex = (int)2060;
            calibratingPropeller = true;
        }

        public static void startCalibrateMixture()
        {
            calibrateIndex = (int)2060;
            calibratingMixture = true;
        }

        /// <summary>
        /// Decode, apply the dead zone and filter; throttle 1 is the reference lever and gets no
        /// correction.
        /// </summary>
        public virtual uint GetThrottle1AxisMod()
        {
            valueThrottle1.setValue( axisMod(GetThrottle1Axis(), limitOffset, leverPointThrottle1, leverPointOffset));
            return valueThrottle1.getValue();
        }

        /// <summary>
        /// Throttle 2 follows throttle 1 by adding the stored difference for its current output,
        /// scaled down near the ends of travel.
        /// </summary>
        public virtual uint GetThrottle2AxisMod()
        {
            valueThrottle2.setValue(  axisMod(GetThrottle2Axis(), limitOffset, leverPointThrottle2, leverPointOffset));
            uint val = valueThrottle2.getValue();

            float mult = 1f;
            

            if ( val < 9500)
            {
                mult = 1;

            }
            // Fades the correction to 0 over the top 500 units, for example 9750 gives 0.5 and
            // 10000 gives 0.
            if (val >= 9500)
            {
                mult = (10000 - (float)val) / 500;
                if (mult < 0) mult = 0;
            }
            // Fades in from the detent: at or below 2100 the multiplier is 0, and at 3000 it
            // reaches 1. Above 3000 the full correction applies until 9500.
            if ( val <= 3000)
            {
                mult = ((float)val - 2100) / ( 900 );
                if (mult < 0) mult = 0;
            }

            // The up or down table is chosen by the filter's last direction, because the two
            // passes record the differences separately for each direction of travel.
            int corrVal = (int)(mult * (valueThrottle2.currentDirection ? throttleCorrection[val] : throttleCorrectionDown[val]));

            // Uncorrected while calibrating, so recorded differences are not fed back into the
            // values being measured.
            int value = (calibratingThrottle || calibratingThrottleDown) ? (int)val : (int)val + corrVal;

            return (uint)value;
        }

        /// <summary>
        /// Propeller 1 is the reference lever of its pair, filtered but not corrected.
        /// </summary>
        public uint GetPropeller1AxisMod()
        {
            valuePropeller1.setValue(axisMod(GetPropeller1Axis(), limitOffset, leverPointPropeller1, leverPointOffset));
            return valuePropeller1.getValue();
        }

        /// <summary>
        /// Same correction scheme as GetThrottle2AxisMod, using the propeller tables and
        /// calibration flags.
        /// </summary>
        public uint GetPropeller2AxisMod()
        {
            valuePropeller2.setValue(axisMod(GetPropeller2Axis(), limitOffset, leverPointPropeller2, leverPointOffset));
            uint val = valuePropeller2.getValue();

            float mult = 1f;


            if ( val < 9500)
            {
                mult = 1;

            }
            if (val >= 9500)
            {
                mult = (10000 - (float)val) / 500;
                if (mult < 0) mult = 0;
            }

            if ( val <= 3000)
            {
                mult = ((float)val - 2100) / ( 900 );
                if (mult < 0) mult = 0;
            }

            int corrVal = (int)(mult * (valuePropeller2.currentDirection ? propellerCorrection[val] : propellerCorrectionDown[val]));

            int value = (calibratingPropeller || calibratingPropellerDown) ? (int)val : (int)val + corrVal;

            return (uint)value;
        }

        /// <summary>
        /// cutoff chooses the cutoff mapping and its own filter; the inner ternaries always agree
        /// with the branch that holds them.
        /// </summary>
        public virtual uint GetMixture1AxisMod(bool cutoff=false)
        {
            if (cutoff)
            {
                valueMixtureCutoff1.setValue(axisMod( ( cutoff ? getMixture1AxisCutoff() : GetMixture1Axis()), limitOffset, leverPointMixture1, leverPointOffset));
                return valueMixtureCutoff1.getValue();
            } else
            {
                valueMixture1.setValue(axisMod((cutoff ? getMixture1AxisCutoff() : GetMixture1Axis()), limitOffset, leverPointMixture1, leverPointOffset));
                return valueMixture1.getValue();
            }
            
            
        }

        /// <summary>
        /// Same correction scheme as GetThrottle2AxisMod, using the mixture tables, with a separate
        /// filter for the cutoff path.
        /// </summary>
        public virtual uint GetMixture2AxisMod(bool cutoff = false)
        {
            uint val = 0;

            int corrVal = 0;

            int value;

            if (cutoff)
            {
                valueMixtureCutoff2.setValue(axisMod((cutoff ? getMixture2AxisCutoff() : GetMixture2Axis()), limitOffset, leverPointMixture2, leverPointOffset));
                val = valueMixtureCutoff2.getValue();

                float multc = 1f;


                if (val < 9500)
                {
                    multc = 1;

                }
                if (val >= 9500)
                {
                    multc = (10000 - (float)val) / 500;
                    if (multc < 0) multc = 0;

                }

                

                // The cutoff branch has no fade-in near the detent.
                corrVal = (int)(multc * (valueMixtureCutoff2.currentDirection ? mixtureCorrection[val] : mixtureCorrectionDown[val]));

               

            } else
            {
                valueMixture2.setValue(axisMod((cutoff ? getMixture2AxisCutoff() : GetMixture2Axis()), limitOffset, leverPointMixture2, leverPointOffset));
                val = valueMixture2.getValue();

                float mult = 1f;


                if (val < 9500)
                {
                    mult = 1;

                }
                if (val >= 9500)
                {
                    mult = (10000 - (float)val) / 500;
                    if (mult < 0) mult = 0;

                }
                if (val <= 3000)
                {
                    mult = ((float)val - 2100) / (  900 );
                    if (mult < 0) mult = 0;
                }

                corrVal = (int)(mult * (valueMixture2.currentDirection ? mixtureCorrection[val] : mixtureCorrectionDown[(int)(cutoff ? getMixture2AxisCutoff() : val)]));


                

            }

            // As with the other pairs, no correction is added while a mixture calibration pass is
            // active.
            value = (calibratingMixture || calibratingMixtureDown ) ? (int)val : (int)val + corrVal;

            return (uint)value;
        }

        /// <summary>
        /// FSUIPC getters send the corrected values through scaleAxis; the two mixture getters use
        /// the cutoff path.
        /// </summary>
        public short getFSUIPCThrottle1Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetThrottle1AxisMod());
        }

        public short getFSUIPCThrottle2Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetThrottle2AxisMod());
        }

        public short getFSUIPCPropeller1Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetPropeller1AxisMod());
        }

        public short getFSUIPCPropeller2Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetPropeller2AxisMod());
        }

        public short getFSUIPCMixture1Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetMixture1AxisMod(true));
        }

        public short getFSUIPCMixture2Axis()
        {
            //16K range -4096 ---> 16383
            return scaleAxis((int)GetMixture2AxisMod(true));
        }

        /// <summary>
        /// Maps 0..10000 onto -4096..16383 with leverPoint (2050 by default) at 0. It uses the
        /// instance leverPoint and not the per-lever ones, because axisMod already puts every
        /// lever's detent at output 2050. Examples: 0 gives -4096, 1025 gives -2048, 6025 gives
        /// (6025 - 2050) * 16383/7950 ≈ 8191, and 10000 or more gives 16383.
        /// </summary>
        private short scaleAxis( int axis)
        {
            int leftLimit = leverPoint;
            int rightLimit = 10000 - leftLimit;

            double decimalsL = 4096 / (double)leftLimit;
            double decimalsR = 16383 / (double)rightLimit;
            if (axis >= 0 && axis < leverPoint )
            {

                if (axis == 0)
                    axis = -4096;
                else
                {
                    axis =(int)( ((int)(axis * (-decimalsL) + 4096)));
                    axis *= -1; // inverted for PMDG for FSUIPC as of 53A.21
                }

            }
            else
            {
                if (axis == leverPoint)
                {
                    axis = 0;
                }
                else
                {
                    if ( axis > leverPoint && axis < 10000 )
                    {
                        axis -= leverPoint;
                        axis = (int)((double)axis * (decimalsR));
                    }
                    else axis = 16383;
                }
            }

            return (short)axis;
        }

        /// <summary>
        /// Piecewise map with a dead zone. At or below _limitOffset the result is 0. From there up
        /// to leverPoint - offset the span is stretched onto 0..2050, and leverPoint ± offset
        /// returns exactly 2050. Above that, up to 10000 - _limitOffset, the result is (axis -
        /// leverPoint) * 7950/(10000 - leverPoint) + 2050; beyond that it is 10000. With 2050, 200
        /// and 200: 1000 gives 800 * 2050/1650 ≈ 993, 2100 gives 2050, 5000 gives 5000 and 9850
        /// gives 10000.
        /// </summary>
        protected uint axisMod(uint axis, int _limitOffset, int _leverPoint, int _leverPointOffset)
        {
            double decimalsFront, decimalsBack;

            int _leverPointThrottle = _leverPoint;
            int _leverPointThrottleDown = 10000 - _leverPoint;

            int _limitOffsetThrottle = _leverPointThrottle - (_limitOffset + _leverPointOffset);
            int _limitOffsetThrottleDown = _leverPointThrottleDown - (_limitOffset + _leverPointOffset);

            // Front scale spreads the span between the low margin and the dead zone over 0..2050;
            // back scale maps the part above the lever point onto 2050..10000.
            decimalsFront = 2050f / _limitOffsetThrottle;
            decimalsBack = 7950f / _leverPointThrottleDown;


            if (axis <= _limitOffset)
            {
                axis = (uint)0;
            }
            else
            {
                if (axis > _limitOffset && axis < _leverPointThrottle - _leverPointOffset)
                {
                    axis = (uint)(((ulong)axis - (ulong)limitOffset) * decimalsFront);
                }
                else
                {
                    if (axis >= _leverPointThrottle - _leverPointOffset && axis <= _leverPointThrottle + _leverPointOffset)
                    {
                        axis = (uint)2050; //2050: middle point output
                    }
                    else
                    {
                        if (axis > _leverPointThrottle + _leverPointOffset && axis < 10000 - _limitOffset)
                        {
                            axis = (uint)( ((ulong)axis - (ulong)_leverPointThrottle) * decimalsBack + 2050);
                        }
                        else
                            axis = 10000;
                    }
                }
            }

            return axis;
        }

        /// <summary>
        /// True only for a connected device whose product ID is ProductIdPlus.
        /// </summary>
        public bool IsHall()
        {
            if (dev != null)
            {
                if (connected)
                {
                    return GetProductId() == ProductIdPlus ? true : false;
                }
            }
            return false;
        }

        public bool IsNeo()
        {
            if (dev != null)
            {
                if (connected)
                {
                    return GetProductId() == ProductId + 1570 ? true : false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when there is no device or it has been closed.
        /// </summary>
        public ushort GetProductId()
        {
            if (dev != null)
            {
                if (connected)
                {
                    return (ushort)dev.ProductID;
                }
            }
            return 0;
        }

        /// <summary>
        /// All lever functions in declaration order, throttle1 through mixture2.
        /// </summary>
        public List<leverFunction> GetLeverFunctions()
        {
            return Enum.GetValues(typeof(leverFunction)).Cast<leverFunction>().ToList();
        }

        /// <summary>
        /// Applies the base behaviour, then stores the flag under TQ6_enabled, the key that
        /// reloadConfig reads back.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("TQ6_enabled", value, false);
        }


    }
}
