/*
 * Reads the yoke's HID input reports and turns them into calibrated axis values, hat-switch
 * positions and button states for the control hub. A read loop started by the constructor refills
 * the shared byte buffer from each report and records the current and previous button words.
 * Callers then poll the getters, which decode the newest buffer on demand. The Neo model reports
 * its switches as a separate word, so most getters branch on YokoType. Calibration limits and
 * curves come from ConfigManager under a key prefix chosen by model and by captain or
 * first-officer role, and are reloaded whenever the config changes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using HidSharp;
using CylaBex.VFDevices.Enums;
using System.Diagnostics;
using CylaBex.Config;
using CylaBex.Views;
using CylaBex.Pages;
using static CylaBex.VFDevices.Yoko;

namespace CylaBex.VFDevices
{
    public class Yoko : VFDevice
    {
        /// <summary>
        /// YokoType maps these product IDs to a model, and IsHall uses them to pick the report
        /// layout and the button bit indices.
        /// </summary>
        public const int ProductIdNeo = 0x1111;
        public const int ProductIdPlus = 0x0DA0;
        public const int ProductIdPlus2 = 0x119F;
        public const int ProductId = 0x0A89;

        protected const int JAXISMAX = 65535;

        public int aileronsSens { get; set; }
        public int elevatorSens { get; set; }
        public int trimStep { get; set; }
        public int trimInterval { get; set; }
        public int viewInterval { get; set; }

        public bool enablePTT { get; set; }
        public bool enableAPdis { get; set; }

        public int switchComboInterval { get; set; }

        /// <summary>
        /// Calibrated end points and centres are on the same 0 to 10000 scale that GetAileronsAxis
        /// and GetElevatorAxis produce before calibration.
        /// </summary>
        private int topTurnLeftMax { get; set; }
        private int topTurnRightMax { get; set; }
        private int topPressMax { get; set; }
        private int topStretchMax { get; set; }

        private ushort decimalAxisX = 0;
        private ushort decimalAxisY = 0;
        private ushort decimalHatswitch = 0;

        public ushort prevButtonsStatus;
        private ushort prevHatswitchButtonStatus = 0;
        private bool prevPTTButtonStatus = false;

        /// <summary>
        /// Holds the button word from the newest report; UpdateValues moves the old value into
        /// decimalPrevButtons first, so trim and AP edges compare the last two reports, not the
        /// last two polls.
        /// </summary>
        private ushort decimalButtons = 0;
        private ushort decimalPrevButtons = 0;

        /// <summary>
        /// Only the first byte of hatSwitch is ever written, so its second byte stays 0 and
        /// ToUInt16 returns the single hat byte.
        /// </summary>
        private byte[] axisX = new byte[2];
        private byte[] axisY = new byte[2];
        private byte[] hatSwitch = new byte[2];
        private byte[] buttons = new byte[2];
        private byte[] Xb = new byte[2];
        private byte[] Yb = new byte[2];

        /// <summary>
        /// These bit indices into the button word are replaced in the constructor, where IsHall
        /// selects the layout.
        /// </summary>
        private int RUDDERT_LEFT_BTO = 6;
        private int RUDDERT_RIGHT_BTO = 0;
        private int ELEVATORT_UP_BTO = 2;
        private int ELEVATORT_DW_BTO = 8;
        private int PTT_BTO = 1;
        private int AP_DIS_BTO = 7;

        private int HATSWITCH_BTO = 6;

        private int centerAxisX = 5000;
        private int centerAxisY = 5000;
        private int centerCorrectionAxisX = 0;
        private int centerCorrectionAxisY = 0;
        /// <summary>
        /// Scale factors that stretch each half of an axis to 5000 units; reloadConfig derives them
        /// from the centres and end points.
        /// </summary>
        private float _factorXLeft = 1;
        private float _factorXRight = 1;
        private float _factorYTop = 1;
        private float _factorYBottom = 1;

        public int PTTpushCounter = 0;
        public int PTTlasPushCounter = 0;

        /// <summary>
        /// Indices into logExpLevels; the default 5 selects exponent 1, a linear response.
        /// </summary>
        public int currentLogExpX = 5;
        public int currentLogExpY = 5;
        public int currentFoLogExpX = 5;
        public int currentFoLogExpY = 5;

        /// <summary>
        /// Shared buffer that each asynchronous read overwrites; every axis and hat getter reads
        /// whatever report is in it at that moment.
        /// </summary>
        private byte[] bytes;
        private byte[] readBuffer;
        private readonly object bytesLock = new object();

        public int AccelerationFactor { get; set; } = 3;
        /// <summary>
        /// Set by GetNeoPOVPositionX and GetNeoPOVPositionY to the hat deflection divided by 50,
        /// saturating at 5 for large positive shifts.
        /// </summary>
        public int AccelerationFactorX { get; set; } = 0;
        public int AccelerationFactorY { get; set; } = 0;        

        public int PovDelay = 0;

        /// <summary>
        /// Exponents for the response curve: indices 0 to 4 are above 1 and give a flatter centre,
        /// 5 is linear, 6 to 10 are below 1 and give a steeper centre. A curve index outside 0 to
        /// 10 makes calcMultiplicator throw.
        /// </summary>
        public static double[] logExpLevels = { 2.25, 2, 1.75, 1.5, 1.25, 1, 0.95, 0.9, 0.8, 0.75, 0.68 };

        private bool calibrated = false;

        /// <summary>
        /// Hysteresis filters that stop one-count jitter in the calibrated axes from reaching
        /// callers.
        /// </summary>
        public leverValue elevatorStabilized = new leverValue();
        public leverValue aileronStabilized = new leverValue();

        private HidDevice dev;
        private DeviceStream deviceStream;

        public bool isFirstOfficer = false;
        public bool HatswitchDisabled = false;

        /// <summary>
        /// UP to UPLEFT run clockwise in the same order as the hat codes 0 to 7, so each
        /// direction's enum value is its hat code plus one.
        /// </summary>
        public enum POSITION
        {
            CENTER,
            UP,
            UPRIGHT,
            RIGHT,
            DOWNRIGHT,
            DOWN,
            DOWNLEFT,
            LEFT,
            UPLEFT,
            NONE
        }

        /// <summary>
        /// Environment.TickCount stamps of the last trim step returned per direction and of the
        /// combo timer start.
        /// </summary>
        private int lastTrimUPUpdate, lastTrimDownUpdate, lastTrimLeftUpdate, lastTrimRightUpdate, lastSwitchComboUpdate;
        private bool prevSwitchComboState;

        /// <summary>
        /// Holds an output value that moves only when the raw input leaves a window of width margin
        /// around the last accepted value.
        /// </summary>
        public class leverValue
        {

            /// <summary>
            /// With margin 2, starting from zero: 100 is above the top, so the output becomes 100
            /// and the window becomes 98 to 100; 99 leaves the output at 100; 97 is below 98, so
            /// the output becomes 97 and the window becomes 97 to 99.
            /// </summary>
            public void setValue(uint val)
            {
                currentRawValue = val;
                if (currentRawValue > currentTopValue)
                {
                    currentOutputValue = currentRawValue;
                    currentTopValue = currentRawValue;
                    currentBottomValue = currentRawValue - margin;
                    changed = true;
                }

                if ((currentRawValue < currentBottomValue))
                {
                    currentOutputValue = currentRawValue;

                    currentBottomValue = currentRawValue;
                    currentTopValue = currentRawValue + margin;
                    changed = true;

                }
            }

            /// <summary>
            /// Read-and-clear: a second call returns false until setValue accepts a new value.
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

            /// <summary>
            /// The new margin applies only from the next time the window is moved.
            /// </summary>
            public void setMargin(uint val)
            {
                margin = val;
            }


            private uint currentRawValue = 0; //ossia il valore ricevuto dal device
            private uint currentTopValue = 0; // ossia il valore massimo raggiunto finora
            private uint currentBottomValue = 0; // ossia il valore minimo raggiunto finora
            private uint currentOutputValue = 0; //il valore da impiegare
            private uint margin = 2;

            private bool changed = false;
            private bool aux = false;
        }

        /// <summary>
        /// Builds an instance with no device: YokoType is Unknown, IsHall is false and ReadNext
        /// does nothing.
        /// </summary>
        public Yoko()
        {
            enabled = false;
            connected = false;
            bytes = new byte[8];
        }

        protected uint Xaxis = 0;
        protected uint Yaxis = 0;


        /// <summary>
        /// Opens the stream, loads the settings, chooses the button layout and starts the read
        /// loop.
        /// </summary>
        public Yoko(HidDevice dev)
        {
            enabled = true;
            connected = true;

            this.dev = dev;
            deviceStream = dev.Open();

            // -1 means no timeout, so a read waits until the yoke sends a report.
            deviceStream.WriteTimeout = -1;
            deviceStream.ReadTimeout = -1;

            // The defaults are set first so reloadConfig can overwrite them with stored values.
            DefaultSettings();

            // Every later config change recomputes the calibration factors for this instance.
            ConfigManager.OnConfigChanged += reloadConfig;

            // Starting every timer now keeps the first held-trim interval from being measured from
            // zero.
            lastTrimUPUpdate = Environment.TickCount;
            lastTrimDownUpdate = Environment.TickCount;
            lastTrimLeftUpdate = Environment.TickCount;
            lastTrimRightUpdate = Environment.TickCount;
            lastSwitchComboUpdate = Environment.TickCount;
            prevSwitchComboState = false;

            reloadConfig();

            // Hall and Neo yokes use a different bit for each button than the original yoke; the
            // non-Hall branch keeps HATSWITCH_BTO at its initial 6.
            if (IsHall())
            {
                RUDDERT_LEFT_BTO = 3;
                RUDDERT_RIGHT_BTO = 4;
                ELEVATORT_UP_BTO = 2;
                ELEVATORT_DW_BTO = 1;
                PTT_BTO = 0;
                AP_DIS_BTO = 5;
                HATSWITCH_BTO = 6;
            }
            else
            {
                RUDDERT_LEFT_BTO = 0;
                RUDDERT_RIGHT_BTO = 6;
                ELEVATORT_UP_BTO = 2;
                ELEVATORT_DW_BTO = 8;
                PTT_BTO = 1;
                AP_DIS_BTO = 7;
            }

            if (dev != null)
            {
                if (deviceStream != null)
                {
                    // The buffer is resized to the full report length because ReadCallback treats
                    // any shorter read as invalid.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    readBuffer = new byte[bytes.Length];
                    ReadNext();
                }
            }
        }

        /// <summary>
        /// Generic function to get the information about type of YOKE
        /// Right now it is only Normal and Neo
        /// </summary>
        public YokoTypeEnum YokoType
        {
            // A null device gives a null switch input, which falls to the default arm and yields
            // Unknown.
            get => dev?.ProductID switch
            {
                ProductId => YokoTypeEnum.YokoNormal,
                ProductIdPlus => YokoTypeEnum.YokoNormal,
                ProductIdPlus2 => YokoTypeEnum.YokoNormal,
                ProductIdNeo => YokoTypeEnum.YokoNeo,
                _ => YokoTypeEnum.Unknown,
            };
        }

        public bool YokoNormalIsEnabled
        {
            get => YokoType == YokoTypeEnum.YokoNormal && IsEnabled();
        }
        public bool YokoNeoIsEnabled
        {
            get => YokoType == YokoTypeEnum.YokoNeo && IsEnabled();
        }

        public bool YokoNormalIsConnected
        {
            get => YokoType == YokoTypeEnum.YokoNormal && IsConnected();
        }

        public bool YokoNeoIsConnected
        {
            get => YokoType == YokoTypeEnum.YokoNeo && IsConnected();
        }

        #region Properties related to Physical Switches
        /// <summary>
        /// Bitmask holding all the values from the switches
        /// </summary>
        public Int16 PilotYokoSwitches { get; set; }

        //Dn = Down; Up = Up; Hat = Hatswitch; Ptt = Push-to-talk

        public bool PilotTrimDn => (PilotYokoSwitches & (1 << 0)) != 0;
        /// <summary>
        /// Each flag tests one bit of the Neo switch word that UpdateValues copies from report
        /// bytes 10 and 11.
        /// </summary>
        public bool PilotTrimUp => (PilotYokoSwitches & (1 << 1)) != 0;
        public bool PilotHatSwitchPressed => (PilotYokoSwitches & (1 << 2)) != 0;
        public bool PilotPtt => (PilotYokoSwitches & (1 << 3)) != 0;
        public bool PilotTrimL => (PilotYokoSwitches & (1 << 4)) != 0;
        public bool PilotTrimR => (PilotYokoSwitches & (1 << 5)) != 0;
        public bool PilotCameraButton => (PilotYokoSwitches & (1 << 6)) != 0;
        public bool PilotApDisc => (PilotYokoSwitches & (1 << 7)) != 0;

        #endregion

        /// <summary>
        /// Generic function to get the value for a Yoke option
        /// </summary>
        public int YokoNeoOptionList
        {
            // Non-Neo yokes always report option 0.
            get => YokoType == YokoTypeEnum.YokoNeo ? ConfigManager.getInt("YokoNeo_SelectedComboBoxOptionsList") : 0;
        }

        /// <summary>
        /// Win32 imports from user32; they can only be called on Windows.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, uint wParam, uint lParam);

        /// <summary>
        /// Queues one asynchronous read for a full report; ReadCallback queues the next one, so a
        /// single call keeps the loop running.
        /// </summary>
        private void ReadNext()
        {
            if (dev != null)
            {
                deviceStream.BeginRead(readBuffer, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }

        /// <summary>
        /// Runs for each full report after the button bytes have been copied.
        /// </summary>
        private void UpdateValues()
        {
            decimalPrevButtons = decimalButtons;
            decimalButtons = BitConverter.ToUInt16(buttons, 0); // Buttons
            if (YokoType == YokoTypeEnum.YokoNeo) PilotYokoSwitches = BitConverter.ToInt16(bytes, 10);

            #region Yoke Neo Position tracking for calibration
            
            // While the Neo calibration page is showing, it is told on every report to refresh its
            // camera-button display.
            if (MainView.currentPage is YokoNeoCalibrationPage page)
            {
                if (PilotCameraButton) Debug.Print(PilotCameraButton.ToString());
                page.UpdateValuePilotCameraButton();
            }
            #endregion
        }

        /// <summary>
        /// An exception here skips ReadNext, so no further read is queued after one.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                var result = deviceStream.EndRead(ar);
                lock (bytesLock) Array.Copy(readBuffer, bytes, result);
                // A short report is logged and its data ignored, but the next read is still
                // queued.
                if (result != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }
                else
                {
                    // Hall reports carry one button byte at offset 6, so the high byte of the
                    // button word stays 0; original reports carry two bytes at offset 5.
                    if (IsHall())
                    {
                        Array.Copy(bytes, 6, buttons, 0, 1); //buttons
                    }
                    else
                    {
                        Array.Copy(bytes, 5, buttons, 0, 2); //buttons
                    }
                    UpdateValues();
                }
                ReadNext();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                connected = false;
            }
        }

        /// <summary>
        /// reloadConfig replaces the limit values set here with the stored ones.
        /// </summary>
        public void DefaultSettings()
        {
            trimStep = 500;
            trimInterval = 20;
            viewInterval = 20;
            switchComboInterval = 3000;
            aileronsSens = 0;
            elevatorSens = 0;
            enablePTT = true;
            enableAPdis = true;
            topTurnLeftMax = 0;
            topTurnRightMax = 10000;
            topPressMax = 0;
            topStretchMax = 10000;
        }

        /// <summary>
        /// Reads every calibration value for the current model and role, then recomputes the four
        /// scale factors, so it must run again after isFirstOfficer changes.
        /// </summary>
        public void reloadConfig()
        {

            //Calibration from config
            string idx;
            // The prefix is YokoNeo, Yoko, YokoNeoFo or YokoFo, for example "YokoFo_calibrated"
            // for a first-officer original yoke.
            if (!isFirstOfficer)
            {
                idx = YokoType == YokoTypeEnum.YokoNeo ? "YokoNeo" : "Yoko";
            }
            else
            {
                idx = YokoType == YokoTypeEnum.YokoNeo ? "YokoNeoFo" : "YokoFo";
            }

            enabled = ConfigManager.getBool(idx + "_enabled");
            calibrated = ConfigManager.getBool(idx + "_calibrated");
            HatswitchDisabled = ConfigManager.getBool(idx + "_HatswitchDisabled");

            currentLogExpX = ConfigManager.getInt(idx + "_AileronCurve");
            currentLogExpY = ConfigManager.getInt(idx + "_ElevatorCurve");

            topTurnLeftMax = ConfigManager.getInt(idx + "_topTurnLeftMax");
            topTurnRightMax = ConfigManager.getInt(idx + "_topTurnRightMax");
            topPressMax = ConfigManager.getInt(idx + "_topPressMax");
            topStretchMax = ConfigManager.getInt(idx + "_topStretchMax");

            centerAxisX = ConfigManager.getInt(idx + "_centerAxisX");
            centerAxisY = ConfigManager.getInt(idx + "_centerAxisY");

            centerCorrectionAxisX = ConfigManager.getInt(idx + "_centerCorrectionAxisX");
            centerCorrectionAxisY = ConfigManager.getInt(idx + "_centerCorrectionAxisY");

            // With centerAxisX 5000 and topTurnLeftMax 1000 the left factor is 5000 / 4000 = 1.25;
            // with topTurnRightMax 9000 the right factor is also 1.25.
            _factorXLeft = (5000f / (centerAxisX - topTurnLeftMax));
            _factorXRight = (5000f / (topTurnRightMax - centerAxisX));
            _factorYTop = (5000f / (centerAxisY - topPressMax));
            _factorYBottom = (5000f / (topStretchMax - centerAxisY));
        }

        /// <summary>
        /// Specifies if this is a First Officer YOKE.
        /// </summary>
        /// <param name="val">true if it is a first officer yoke, otherwise false. Default false.</param>
        public void setIsFirstOfficer(bool val)
        {
            // Reloading here switches all calibration keys to the new role's prefix.
            isFirstOfficer = val;
            reloadConfig();
        }

        /// <summary>
        /// Returns true if this is a First Officer YOKE.
        /// </summary>
        /// <returns></returns>
        public bool IsFirstOfficer()
        {
            return isFirstOfficer;
        }


        /// <summary>
        /// Returns the actual aileron values, calibrated or not, 0 to 10000
        /// </summary>
        /// <returns></returns>
        public uint GetAileronsAxis(bool forceCalibratedResult = false)
        {
            // Reads the aileron word from report bytes 1 and 2, scales it to 0 to 10000, applies
            // calibration if asked, then passes it through the hysteresis filter.
            lock (bytesLock) Array.Copy(bytes, 1, axisX, 0, 2);
            decimalAxisX = BitConverter.ToUInt16(axisX, 0);

            if (!IsHall())
            {
                // Non-Hall raw values are multiplied by 4 so both layouts reach the same scaled
                // range: raw 1024 becomes 4096 and scales to 10000.
                decimalAxisX *= 4; //16 v. 64
            }

            // 4096 * 160000 / 65535 gives 10000, so a Hall raw of 2048 gives 5000.
            Xaxis = (uint)(decimalAxisX * 16 * 10000) / 65535;

            uint retVal = Xaxis;

            // Calibration runs when stored calibration is on or when a caller forces it.
            if (calibrated | forceCalibratedResult)
            {
                if (Xaxis < centerAxisX)
                {
                    // With centre 5000, left end 1000 and factor 1.25, Xaxis 3000 gives (3000 -
                    // 1000) * 1.25 = 2500; the next line replaces the result with 0 for any
                    // reading below the left end.
                    retVal = (uint)((Xaxis - topTurnLeftMax) * _factorXLeft);
                    if (Xaxis < topTurnLeftMax) retVal = 0;
                }
                if (Xaxis == centerAxisX)
                {
                    retVal = 5000;
                }
                if (Xaxis > centerAxisX)
                {
                    // With factor 1.25, Xaxis 7000 gives 5000 + 2000 * 1.25 = 7500; results above
                    // 10000 are clamped on return.
                    retVal = (uint)(5000 + ((Xaxis - centerAxisX) * _factorXRight));
                }
            }

            // The filter holds the last accepted value, so the clamp acts on the filtered output.
            aileronStabilized.setValue(retVal);
            return (uint)Math.Clamp(aileronStabilized.getValue(),0,10000);
        }

        /// <summary>
        /// Returns the actual elevator values, calibrated or not
        /// </summary>
        /// <returns></returns>
        public uint GetElevatorAxis(bool forceCalibratedResult = false)
        {
            // Same steps as GetAileronsAxis, using report bytes 3 and 4 and the press and stretch
            // end points.
            lock (bytesLock) Array.Copy(bytes, 3, axisY, 0, 2);
            decimalAxisY = BitConverter.ToUInt16(axisY, 0);

            if (!IsHall())
            {
                decimalAxisY *= 4; //16 v. 64
            }
            Yaxis = (uint)(decimalAxisY * 16 * 10000) / 65535;

            uint retVal = Yaxis;

            if (calibrated | forceCalibratedResult)
            {
                if (Yaxis < centerAxisY)
                {
                    // Readings below topPressMax are replaced with 0 on the next line.
                    retVal = (uint)((Yaxis - topPressMax) * _factorYTop);
                    if (Yaxis < topPressMax) retVal = 0;
                }
                if (Yaxis == centerAxisY)
                {
                    retVal = 5000;
                }
                if (Yaxis > centerAxisY)
                {
                    retVal = (uint)(5000 + ((Yaxis - centerAxisY) * _factorYBottom));
                }
            }

            elevatorStabilized.setValue(retVal);
            return (uint)Math.Clamp(elevatorStabilized.getValue(),0,10000);
        }

        /// <summary>
        /// Returns the aileron position centred on 0 and shaped by the response curve; fo only
        /// chooses which curve index is used.
        /// </summary>
        public double getAileronsAxisSloped(bool fo = false)
        {

            if (!fo)
            {
                double multiplicator;
                uint i = GetAileronsAxis();

                // For i = 7500, absPercent is 0.5; with exponent 1 the multiplicator is 1 and the
                // result is 2500 plus the centre correction. With exponent 2.25 the multiplicator
                // is about 0.42, its square about 0.177, giving about 442. At full travel the
                // result is always 5000.
                float absPercent = (((float)i - 5000) / 5000);
                multiplicator = calcMultiplicator(absPercent, currentLogExpX);
                return ((float)i - 5000) * multiplicator * multiplicator + (float)centerCorrectionAxisX;
            }
            else
            {
                double multiplicator;
                uint i = GetAileronsAxis();

                float absPercent = (((float)i - 5000) / 5000);
                multiplicator = calcMultiplicator(absPercent, currentFoLogExpX);
                return ((float)i - 5000) * multiplicator * multiplicator + (float)centerCorrectionAxisX;
            }
        }

        /// <summary>
        /// Same shaping as the aileron, except the centre correction is subtracted rather than
        /// added.
        /// </summary>
        public double getElevatorAxisSloped(bool fo = false)
        {
            if (!fo)
            {
                double multiplicator;
                uint i = GetElevatorAxis();

                float absPercent = (((float)i - 5000) / 5000);
                multiplicator = calcMultiplicator(absPercent, currentLogExpY);
                return ((float)i - 5000) * multiplicator * multiplicator - (float)centerCorrectionAxisY;
            }
            else
            {
                double multiplicator;
                uint i = GetElevatorAxis();

                float absPercent = (((float)i - 5000) / 5000);
                multiplicator = calcMultiplicator(absPercent, currentFoLogExpY);
                return ((float)i - 5000) * multiplicator * multiplicator - (float)centerCorrectionAxisY;
            }
        }



        /// <summary>
        /// Neo yokes use a separate hat byte and switch word, so they decode through their own
        /// method.
        /// </summary>
        public POSITION GetPOVPosition()
        {
            if (YokoType != YokoTypeEnum.YokoNeo) return GetNormalPOVPosition();
            else return GetNeoPOVPosition();
        }

        public POSITION GetNormalPOVPosition()
        {
            // With bit 6 of the button word set alone, the first call reports CENTER and latches;
            // later calls fall through to the hat byte until the button word returns to 0 and
            // clears the latch.
            if ((decimalButtons == 64) && (prevHatswitchButtonStatus == 0)) {
                prevHatswitchButtonStatus = decimalButtons;
                return POSITION.CENTER;
            }
            else
            {
                if (decimalButtons == 0) prevHatswitchButtonStatus = 0;
		
                // Report byte 5 holds the hat code in the original layout.
                Array.Copy(bytes, 5, hatSwitch, 0, 1);
                decimalHatswitch = BitConverter.ToUInt16(hatSwitch, 0);

                // Codes 0 to 7 run clockwise from UP, and any other code, such as a released hat,
                // gives NONE.
                switch (decimalHatswitch)
                {
                    case 0:
                        return POSITION.UP;
                    case 1:
                        return POSITION.UPRIGHT;
                    case 2:
                        return POSITION.RIGHT;
                    case 3:
                        return POSITION.DOWNRIGHT;
                    case 4:
                        return POSITION.DOWN;
                    case 5:
                        return POSITION.DOWNLEFT;
                    case 6:
                        return POSITION.LEFT;
                    case 7:
                        return POSITION.UPLEFT;
                    default:
                        return POSITION.NONE;
                }
            }
        }

        /// <summary>
        /// A disabled hat always reports NONE; a pressed hat reports CENTER before any direction is
        /// checked.
        /// </summary>
        public POSITION GetNeoPOVPosition()
        {
            if (HatswitchDisabled) return POSITION.NONE;

            if (PilotHatSwitchPressed) {
                return POSITION.CENTER;
            }
            else
            {
                // The Neo layout holds the hat code in report byte 9.
                Array.Copy(bytes, 9, hatSwitch, 0, 1);
                decimalHatswitch = BitConverter.ToUInt16(hatSwitch, 0);

                switch (decimalHatswitch)
                {
                    case 0:
                        return POSITION.UP;
                    case 1:
                        return POSITION.UPRIGHT;
                    case 2:
                        return POSITION.RIGHT;
                    case 3:
                        return POSITION.DOWNRIGHT;
                    case 4:
                        return POSITION.DOWN;
                    case 5:
                        return POSITION.DOWNLEFT;
                    case 6:
                        return POSITION.LEFT;
                    case 7:
                        return POSITION.UPLEFT;
                    default:
                        return POSITION.NONE;
                }
            }
        }



        /// <summary>
        /// Reads the horizontal hat deflection from report bytes 5 and 6, where 256 is the rest
        /// value.
        /// </summary>
        public POSITION GetNeoPOVPositionX()
        {
            if (PilotHatSwitchPressed) {
                return POSITION.CENTER;
            }
            else
            {
                lock (bytesLock) Array.Copy(bytes, 5, Xb, 0, 2);
                // A raw 406 gives a shift of 150, an acceleration of 3 and RIGHT; a raw 300 gives
                // 44, which divides to 0 and returns NONE, so shifts under 50 either way form a
                // dead zone. A raw 100 gives -156, acceleration 3 and LEFT.
                short XShift = (short)(BitConverter.ToInt16(Xb, 0) - 256);

                AccelerationFactorX = Math.Abs(XShift / 50);

                if (AccelerationFactorX == 0) return POSITION.NONE;

                // Only positive shifts above 240 saturate to 5; negative shifts keep the divided
                // value.
                if (XShift > 240)
                {
                    AccelerationFactorX = 5;
                }

                switch (true)
                {
                    case bool _ when XShift > 0:
                        return POSITION.RIGHT;
                    case bool _ when XShift < 0:
                        return POSITION.LEFT;
                    default:
                        return POSITION.NONE;
                }
            }
        }

        /// <summary>
        /// Same decoding as GetNeoPOVPositionX on report bytes 7 and 8, without the pressed-hat
        /// check.
        /// </summary>
        public POSITION GetNeoPOVPositionY()
        {
            lock (bytesLock) Array.Copy(bytes, 7, Yb, 0, 2);
            short XShift = (short)(BitConverter.ToInt16(Yb, 0) - 256);

            AccelerationFactorY = Math.Abs(XShift / 50);

            if (AccelerationFactorY == 0) return POSITION.NONE;
            if (XShift > 240)
            {
                AccelerationFactorY = 5;
            }

            switch (true)
            {
                // A negative shift means UP and a positive one means DOWN.
                case bool _ when XShift < 0:
                    return POSITION.UP;
                case bool _ when XShift > 0:
                    return POSITION.DOWN;
                default:
                    return POSITION.NONE;
            }
        }

        /// <summary>
        /// Each button getter reads the Neo switch word on a Neo and otherwise the button bit
        /// chosen in the constructor.
        /// </summary>
        public bool GetPTTButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotPtt;
            else return GetButtonStateArray()[PTT_BTO];
        }

        public bool GetAPDisengageButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotApDisc;
            else return GetButtonStateArray()[AP_DIS_BTO];
        }

        public bool GetRTLeftButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotTrimL;
            else return GetButtonStateArray()[RUDDERT_LEFT_BTO];
        }

        public bool GetRTRightButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotTrimR;
            else return GetButtonStateArray()[RUDDERT_RIGHT_BTO];
        }

        public bool GetETUpButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotTrimUp;
            else return GetButtonStateArray()[ELEVATORT_UP_BTO];
        }

        public bool GetETDownButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotTrimDn;
            else return GetButtonStateArray()[ELEVATORT_DW_BTO];
        }

        public bool GetHatSwitchButtonStatus()
        {
            if (YokoType == YokoTypeEnum.YokoNeo) return PilotHatSwitchPressed;
            else return GetButtonStateArray()[HATSWITCH_BTO];
        }

        /// <summary>
        /// Returns trimStep on the report where trim-up is first pressed, then again while it stays
        /// held whenever more than trimInterval ms have passed since the last step. It returns 0 on
        /// release, when idle, and always while push-to-talk is held. With 20 ms and step 500, a
        /// poll 10 ms after the last step returns 0 and a poll at 25 ms returns 500.
        /// </summary>
        public int getFSUIPCTrimUPIncr()
        {
            if (!GetPTTButtonStatus())
            {
                // A release edge returns 0 and leaves the timer alone.
                if ((GetPrevButtonStateArray()[ELEVATORT_UP_BTO]) && (!GetButtonStateArray()[ELEVATORT_UP_BTO])) { }
                else if ((GetPrevButtonStateArray()[ELEVATORT_UP_BTO]) && (GetButtonStateArray()[ELEVATORT_UP_BTO]))
                {
                    if ((Environment.TickCount - lastTrimUPUpdate) > trimInterval)
                    {
                        lastTrimUPUpdate = Environment.TickCount;
                        return trimStep;
                    }
                }
                else if (!(GetPrevButtonStateArray()[ELEVATORT_UP_BTO]) && (GetButtonStateArray()[ELEVATORT_UP_BTO]))
                {
                    lastTrimUPUpdate = Environment.TickCount;
                    return trimStep;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same press, hold and release rules as getFSUIPCTrimUPIncr, with its own timer, for the
        /// trim-down bit.
        /// </summary>
        public int getFSUIPCTrimDownIncr()
        {
            if (!GetPTTButtonStatus())
            {
                if ((GetPrevButtonStateArray()[ELEVATORT_DW_BTO]) && (!GetButtonStateArray()[ELEVATORT_DW_BTO])) { }
                else if ((GetPrevButtonStateArray()[ELEVATORT_DW_BTO]) && (GetButtonStateArray()[ELEVATORT_DW_BTO]))
                {
                    if ((Environment.TickCount - lastTrimDownUpdate) > trimInterval)
                    {
                        lastTrimDownUpdate = Environment.TickCount;
                        return trimStep;
                    }
                }
                else if (!(GetPrevButtonStateArray()[ELEVATORT_DW_BTO]) && (GetButtonStateArray()[ELEVATORT_DW_BTO]))
                {
                    lastTrimDownUpdate = Environment.TickCount;
                    return trimStep;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same rules for the left trim bit, with its own timer.
        /// </summary>
        public int getFSUIPCTrimLeftIncr()
        {
            if (!GetPTTButtonStatus())
            {
                if ((GetPrevButtonStateArray()[RUDDERT_LEFT_BTO]) && (!GetButtonStateArray()[RUDDERT_LEFT_BTO])) { }
                else if ((GetPrevButtonStateArray()[RUDDERT_LEFT_BTO]) && (GetButtonStateArray()[RUDDERT_LEFT_BTO]))
                {
                    if ((Environment.TickCount - lastTrimLeftUpdate) > trimInterval)
                    {
                        lastTrimLeftUpdate = Environment.TickCount;
                        return trimStep;
                    }
                }
                else if (!(GetPrevButtonStateArray()[RUDDERT_LEFT_BTO]) && (GetButtonStateArray()[RUDDERT_LEFT_BTO]))
                {
                    lastTrimLeftUpdate = Environment.TickCount;
                    return trimStep;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same rules for the right trim bit, with its own timer.
        /// </summary>
        public int getFSUIPCTrimRightIncr()
        {
            if (!GetPTTButtonStatus())
            {
                if ((GetPrevButtonStateArray()[RUDDERT_RIGHT_BTO]) && (!GetButtonStateArray()[RUDDERT_RIGHT_BTO])) { }
                else if ((GetPrevButtonStateArray()[RUDDERT_RIGHT_BTO]) && (GetButtonStateArray()[RUDDERT_RIGHT_BTO]))
                {
                    if ((Environment.TickCount - lastTrimRightUpdate) > trimInterval)
                    {
                        lastTrimRightUpdate = Environment.TickCount;
                        return trimStep;
                    }
                }
                else if (!(GetPrevButtonStateArray()[RUDDERT_RIGHT_BTO]) && (GetButtonStateArray()[RUDDERT_RIGHT_BTO]))
                {
                    lastTrimRightUpdate = Environment.TickCount;
                    return trimStep;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns true when push-to-talk and AP-disconnect have been held together for more than
        /// switchComboInterval ms, and again after each further interval while both stay held; 3000
        /// ms by default.
        /// </summary>
        public bool getSwitchComboPressed()
        {
            // The first poll that sees both buttons held starts the timer.
            if (!prevSwitchComboState && GetPTTButtonStatus() && GetAPDisengageButtonStatus())
            {
                lastSwitchComboUpdate = Environment.TickCount;
                
            }
            else if (prevSwitchComboState && GetPTTButtonStatus() && GetAPDisengageButtonStatus())
            {
                if ((Environment.TickCount - lastSwitchComboUpdate) > switchComboInterval)
                {
                    lastSwitchComboUpdate = Environment.TickCount;                    
                    return true;
                }
            }
            else { }

            // The push counter goes back to 0 once more than 600 ms have passed since
            // PTTlasPushCounter.
            if (PTTpushCounter > 0 && (Environment.TickCount - PTTlasPushCounter) > 600)
            {
                PTTpushCounter = 0; //resetting triple push countr if >0.6s passed

            }
            // The combo state is stored only on the non-true path; a true return happens only
            // while the state is already true.
            prevSwitchComboState = GetPTTButtonStatus() && GetAPDisengageButtonStatus();
            return false;
        }

        /// <summary>
        /// True on the report where the AP-disconnect bit is released, and true on every call while
        /// the Neo switch bit is set.
        /// </summary>
        public bool getFSUIPCAPDisengage()
        {
            if (GetPrevButtonStateArray()[AP_DIS_BTO] && !GetButtonStateArray()[AP_DIS_BTO])
            {
                return true;
            }
            // For YOKE NEO, physical button was replaced by Pilot YokeNeo switch position
            else if (PilotApDisc)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Returns |i| to the power e divided by |i|, so squaring it in the sloped getters gives
        /// |i| to the power 2e - 2. Zero deflection returns 0, which keeps the division from
        /// running at 0.
        /// </summary>
        private double calcMultiplicator(double i, int logExpIndex)
        {
            i = Math.Abs(i);
            if (i > 0)
            {
                return Math.Pow(i, logExpLevels[logExpIndex]) / i;
            }
            else return 0;
        }



        /// <summary>
        /// Bit n of the returned array is bit n of the button word, so a button index reads one
        /// bit.
        /// </summary>
        public BitArray GetButtonStateArray()
        {
            BitArray b = new BitArray(new int[] { decimalButtons });
            return b;
        }

        public BitArray GetPrevButtonStateArray()
        {
            BitArray b = new BitArray(new int[] { decimalPrevButtons });
            return b;
        }


        /// <summary>
        /// Return if YOKE is Hall or not.
        /// <para> YOKE Original returns false</para>
        /// <para>YOKE Hall V1 returns true</para>
        /// <para>YOKE Hall V2 returns true</para>
        /// <para>YOKE NEO returns true</para>
        /// </summary>
        /// <returns></returns>
        public bool IsHall()
        {
            // True for the two Plus product IDs and for any Neo, and false whenever the device is
            // missing or marked disconnected.
            if (dev != null && connected)
            {
                return GetProductId() == ProductIdPlus || GetProductId() == ProductIdPlus2 | YokoType == YokoTypeEnum.YokoNeo;
            }
            else return false;
        }

        /// <summary>
        /// Returns 0 when there is no connected device, which matches no product ID.
        /// </summary>
        public ushort GetProductId()
        {
            if (dev != null && connected)
            {
                return (ushort)dev.ProductID;
            }
            else return 0;
        }

        public bool IsCalibrated()
        {
            return calibrated;
        }

        /// <summary>
        /// Writes the flag to the same key prefix that reloadConfig reads, so the next config
        /// reload keeps the change.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            if (!IsFirstOfficer())
            {
                if (YokoType == YokoTypeEnum.YokoNeo) ConfigManager.set("YokoNeo_enabled", value);
                else ConfigManager.set("Yoko_enabled", value);
            }
            else
            {
                if (YokoType == YokoTypeEnum.YokoNeo) ConfigManager.set("YokoNeoFo_enabled", value);
                else ConfigManager.set("YokoFo_enabled", value);
            }

        }
    }
}
