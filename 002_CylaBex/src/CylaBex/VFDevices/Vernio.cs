/*
 * Reads a throttle quadrant's HID input reports in a self-repeating asynchronous loop and turns
 * three 16-bit fields of the latest report into lever positions. The device constructor opens the
 * stream, loads calibration from ConfigManager (and again on every configuration change), then
 * starts the loop; each read callback copies the report and queues the next read. The axis
 * getters decode their field, invert and scale it to 0–10000, pass it through a leverValue dead
 * band and, when calibrated, stretch the saved min–max span to 0–10000. The FSUIPC getters scale
 * that result once more.
 */
using System;
using System.Diagnostics;
using HidSharp;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    public class Vernio : VFDevice
    {
        public const int ProductId = 0x0DA4;
        public const int ProductId2 = 0x1245;

        public HidDevice dev;
        public DeviceStream deviceStream;
        byte[] bytes;
        byte[] readBuffer;
        readonly object bytesLock = new object();
        protected const int JAXISMAX = 65535;

        public static int calibrationThrottle = 0;
        public static int calibrationRPM = 0;
        public static int calibrationMixture = 0;

        public int leverPoint { get; set; }
        public int leverPointOffset { get; set; }
        public int limitOffset { get; set; }
        public static int leverPointThrottle { get; set; }
        public static int leverPointMixture { get; set; }
        public static int leverPointPropeller { get; set; }

        /// <summary>
        /// Static, so all Vernio instances share one calibration; reloadConfig on any instance
        /// overwrites these for every instance.
        /// </summary>
        public static int topThrottleMax { get; set; }
        public static int topThrottleMin { get; set; }
        public static int topPropellerMax { get; set; }
        public static int topPropellerMin { get; set; }
        public static int topMixtureMax { get; set; }
        public static int topMixtureMin { get; set; }

        /// <summary>
        /// Dead band for one lever: the output only moves once the input leaves a 40-wide window
        /// that follows the last accepted value, so small jitter is ignored.
        /// </summary>
        public class leverValue
        {
            private uint currentRawValue = 0;

            private uint currentTopValue = 0;
            private uint currentBottomValue = 0;
            private uint currentOutputValue = 0;

            /// <summary>
            /// Example: accepting 5000 going up leaves the window at 4960–5000, so 4980 is ignored,
            /// 5010 is accepted (window 4970–5010) and 4950 is accepted (window 4950–4990).
            /// </summary>
            private uint margin = 40;

            private bool changed = false;
            private bool aux = false;

            public void setValue(uint val)
            {
                currentRawValue = val;
                // Rising past the top edge: accept the value and hang the window below it.
                if (currentRawValue > currentTopValue)
                {
                    currentOutputValue = currentRawValue;

                    currentTopValue = currentRawValue;
                    currentBottomValue = currentRawValue - margin;

                    changed = true;
                }
                // Falling past the bottom edge: accept the value and hang the window above it.
                if (currentRawValue < currentBottomValue) {
                    currentOutputValue = currentRawValue;

                    currentBottomValue = currentRawValue;
                    currentTopValue = currentRawValue + margin;

                    changed = true;
                }
            }

            /// <summary>
            /// Read-and-clear: reports true once per accepted change, then false until the next
            /// one.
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

        // To store what the throttle is according to the RAW usb value
        private ushort decimalThrottle = 0;
        private ushort decimalPropeller = 0;
        private ushort decimalMixture = 0;

        /// <summary>
        /// Scratch buffers for the two bytes of each lever field, reused on every call.
        /// </summary>
        private byte[] throttle = new byte[2];
        private byte[] propeller = new byte[2];
        private byte[] mixture = new byte[2];

        /// <summary>
        /// Stay at 1 only until reloadConfig runs, which the device constructor does before any
        /// read.
        /// </summary>
        private float throttleAxisFactor = 1;
        private float propellerAxisFactor = 1;
        private float mixtureAxisFactor = 1;

        public leverValue throttleStabilized = new leverValue();
        public leverValue propellerStabilized = new leverValue();
        public leverValue mixturetabilized = new leverValue();

        bool calibrated = false;

        /// <summary>
        /// Builds an inert, unconnected instance; the 8-byte buffer lets the axis getters index
        /// bytes 1 to 6 without a device.
        /// </summary>
        public Vernio() : base()
        {
            this.enabled = false;
            this.connected = false;
            this.bytes = new byte[8];
        }

        public Vernio(HidDevice dev): base()
        {
            this.enabled = true;
            this.connected = true;
            this.dev = dev;
            this.deviceStream = dev.Open();
            //Indefinite timeouts
            this.deviceStream.WriteTimeout = -1;
            this.deviceStream.ReadTimeout = -1;

            this.limitOffset = 200;
            this.leverPointOffset = 200;
            this.leverPoint = 2050;

            // Subscribing keeps calibration and the factors current whenever the configuration
            // changes; the direct call fills them now.
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();

            if (this.dev != null)
            {
                if (deviceStream != null)
                {
                    // Sized to a full input report before the first read so BeginRead can fill it
                    // whole.
                    this.bytes = new byte[this.dev.GetMaxInputReportLength()];
                    this.readBuffer = new byte[this.bytes.Length];
                    ReadNext();
                }
            }
        }

        /// <summary>
        /// Factors are recomputed here because they depend on the min and max values just loaded.
        /// </summary>
        public void reloadConfig()
        {
            this.enabled = ConfigManager.getBool("Vernio_enabled");
            this.calibrated = ConfigManager.getBool("Vernio_calibrated");
            topThrottleMax = ConfigManager.getInt("Vernio_topThrottleMax");
            topThrottleMin = ConfigManager.getInt("Vernio_topThrottleMin");
            topPropellerMax = ConfigManager.getInt("Vernio_topPropellerMax");
            topPropellerMin = ConfigManager.getInt("Vernio_topPropellerMin");
            topMixtureMax = ConfigManager.getInt("Vernio_topMixtureMax");
            topMixtureMin = ConfigManager.getInt("Vernio_topMixtureMin");
            CalcThrottleAxisFactor();
            CalcPropellerAxisFactor();
            CalcMixtureAxisFactor();
        }

        private void ReadNext()
        {
            if (this.dev != null)
            {
                // Every report is copied whole into the shared bytes buffer, and the axis getters
                // read whatever report arrived last.
                this.deviceStream.BeginRead(this.readBuffer, 0, this.dev.GetMaxInputReportLength(), new AsyncCallback(ReadCallback), null);
            }
        }

        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                // An exception here or in ReadNext is caught below, and since ReadNext is then not
                // reached, no further read is queued.
                var bytesRead = this.deviceStream.EndRead(ar);
                lock (bytesLock) Array.Copy(this.readBuffer, this.bytes, bytesRead);

                // A short report is only logged; the loop still continues.
                if (bytesRead != this.dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }

                //Say that we can read again
                ReadNext();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Vernio read failed: " + ex.Message);
                this.connected = false;
            }
        }

        public uint GetThrottleAxis()
        {
            // Bytes 1–2 of the report hold the throttle, read in machine byte order; propeller and
            // mixture use bytes 3–4 and 5–6.
            lock (bytesLock) Array.Copy(bytes, 1, throttle, 0, 2);
            decimalThrottle = BitConverter.ToUInt16(throttle, 0);
            uint raw = (uint)(decimalThrottle * 16);
            // Inverted scale. Example: field 2048 gives raw 32768, 32768 × 10000 / 65535 = 5000,
            // output 10000 − 5000 = 5000; field 0 gives 10000.
            throttleStabilized.setValue((uint)(10000 - ((raw * 10000) / 65535)));
            // Calibrated: subtract the saved minimum and multiply by the factor. Example: min
            // 1000, max 9000 gives factor 1.25, so 5000 maps to 4000 × 1.25 = 5000; values below
            // min clamp to 0 and the float result is truncated.
            if (calibrated == true)
                return (uint)Math.Clamp(((long)(throttleStabilized.getValue() - topThrottleMin) * throttleAxisFactor), 0, 10000);
            else
                return (uint)Math.Clamp(throttleStabilized.getValue(), 0, 10000);
        }

        public uint GetPropellerAxis()
        {
            // Same decoding as the throttle, on bytes 3–4.
            lock (bytesLock) Array.Copy(bytes, 3, propeller, 0, 2);
            decimalPropeller = BitConverter.ToUInt16(propeller, 0);
            uint raw = (uint)(decimalPropeller * 16);
            propellerStabilized.setValue((uint)(10000 - ((raw * 10000) / 65535)));
            if (calibrated == true)
                return (uint)Math.Clamp(((long)(propellerStabilized.getValue() - topPropellerMin) * propellerAxisFactor), 0, 10000);
            else
                return (uint)Math.Clamp(propellerStabilized.getValue(), 0, 10000);
        }

        public uint GetMixtureAxis()
        {
            // Same decoding as the throttle, on bytes 5–6.
            lock (bytesLock) Array.Copy(bytes, 5, mixture, 0, 2);
            decimalMixture = BitConverter.ToUInt16(mixture, 0);
            uint raw = (uint)(decimalMixture * 16);
            mixturetabilized.setValue((uint)(10000 - ((raw * 10000) / 65535)));
            if (calibrated == true)
                return (uint)Math.Clamp(((long)(mixturetabilized.getValue() - topMixtureMin) * mixtureAxisFactor), 0, 10000);
            else
                return (uint)Math.Clamp(mixturetabilized.getValue(), 0, 10000);
        }

        /// <summary>
        /// Factor that maps the calibrated span onto 10000; equal max and min give a zero span, and
        /// float division then yields infinity instead of throwing.
        /// </summary>
        public void CalcThrottleAxisFactor()
        {
            int span = topThrottleMax - topThrottleMin;
            throttleAxisFactor = 10000f / span;
        }

        public void CalcPropellerAxisFactor()
        {
            int span = topPropellerMax - topPropellerMin;
            propellerAxisFactor = 10000f / span;
        }

        public void CalcMixtureAxisFactor()
        {
            int span = topMixtureMax - topMixtureMin;
            mixtureAxisFactor = 10000f / span;
        }

        /// <summary>
        /// Example: 10000 × 1.6383 = 16383 and 5000 gives 8191.5, truncated to 8191; since the
        /// input is 0–10000, the result never goes negative.
        /// </summary>
        public short getFSUIPCThrottleAxis()
        {
            //Converts the [0,10000] value to the [-16384,+16384] one used by FUSIPC
            return (short)(this.GetThrottleAxis() * 1.6383);
        }

        public short getFSUIPCPropellerAxis()
        {
            //Converts the [0,10000] value to the [-16384,+16384] one used by FUSIPC
            return (short)(this.GetPropellerAxis() * 1.6383);
        }

        public short getFSUIPCMixtureAxis()
        {
            //Converts the [0,10000] value to the [-16384,+16384] one used by FUSIPC
            return (short)(this.GetMixtureAxis() * 1.6383);
        }

        /// <summary>
        /// True only for a connected device whose product ID equals ProductId; ProductId2 is not
        /// matched here.
        /// </summary>
        public bool IsHall()
        {
            if (this.dev != null && this.connected == true)
            {
                return (this.GetProductId() == ProductId);
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when no device is attached or it is marked disconnected.
        /// </summary>
        public ushort GetProductId()
        {
            if (this.dev != null && this.connected == true)
            {
                return (ushort)this.dev.ProductID;
            }

            return 0;
        }

        /// <summary>
        /// Persists the flag under the same key reloadConfig reads, so a later reload keeps this
        /// choice.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("Vernio_enabled", value, false);
        }
    }
}
