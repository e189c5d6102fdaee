/*
 * Bridges cockpit hardware and the running simulator through three dispatcher timers. A 32 ms tick
 * does all input and output work. A 100 ms tick asks the I2C switch panels for data while a
 * simulator engine is connected, and a 1 s tick does the same while none is. Each fast tick
 * refreshes every device reference from DeviceManager and SerialManager, drives the compass,
 * backlights and LEDs from VFData, then, only with VFConnectManager.currentGameEngine set, reads
 * levers, pedals, yokes and panels and pushes their values through setVariable. Static fields
 * carry state between ticks, chiefly totalRunningTimeAnt, which every stall detector compares
 * against. init must run first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices;
using CylaBex.VFDevices.Enums;
using ZalneRix.Models.VFHardware.Devices;

namespace CylaBex.Workers
{
    /// <summary>
    /// Keeps all state in static fields, so there is a single updater per process. Every member is
    /// read and written by the timer callbacks, which Avalonia raises on the UI thread one after
    /// another. Many fields are public, so other code can read values such as throttle1 or
    /// rudderTrim between ticks, but a tick may overwrite them at any time.
    /// </summary>
    public static class DeviceUpdater
    {
        
        /// <summary>
        /// Drives timer_callback every 32 ms. SetStateDeviceUpdater stops and starts only this
        /// timer, so pausing the updater leaves both I2C polling timers running and the panels keep
        /// receiving read commands.
        /// </summary>
        private static DispatcherTimer _timer;
        /// <summary>
        /// Fires every 100 ms and sends I2C read commands to each enabled switch panel, but only
        /// while a simulator engine is connected. The packets these commands produce are what the
        /// fast tick later sees through packetReceived.
        /// </summary>
        private static DispatcherTimer _timerI2CDevices;
        /// <summary>
        /// Fires every 1000 ms and sends the same read commands, but only while no simulator engine
        /// is connected. The panels are therefore polled slowly while idle and ten times a second
        /// once a simulator is attached, with no overlap between the two timers.
        /// </summary>
        private static DispatcherTimer _timerI2CDevicesCheckConnection;
        
        
        // Devices Variables
        public static TQTrims TqTrims;
        /// <summary>
        /// TQ3, TQ6, TqNeo and vernio are the quadrants whose levers the fast tick reads. Each of
        /// them writes the same shared throttle, propeller and mixture fields.
        /// </summary>
        public static TQ3 TQ3;
        public static TQ6 TQ6;
        public static TQNeo TqNeo;
        public static Vernio vernio;
        public static Ruddo ruddo;
        /// <summary>
        /// Holds the pedal set that is not the active one: whichever of GetRuddo and GetRuddoFo the
        /// active ruddo is not. Both sets are processed every tick, so either set can send rudder
        /// and brake values while it is enabled.
        /// </summary>
        public static Ruddo otherRuddo;
        /// <summary>
        /// The yoke currently given control. Its axes, buttons and hat are sent to the simulator.
        /// yokePilot and yokeFo below are only checked for the combo that hands control to one seat
        /// or the other.
        /// </summary>
        public static Yoko yoko;
        public static G1000AudioPanel G1000AudioPanel;
        public static G1000PFD G1000PFD;
        public static G1000MFD G1000MFD;
        public static G1000PFD2 G1000PFD2;
        public static Yoko yokoPilot;
        public static Yoko yokoFo;
        public static SoloGA1 soloGA1;
        public static SwitchoLights switchoLights;
        public static SwitchoEnginesElectricalSystem switchoEnginesElectricalSystem;
        public static SwitchoEnginesIgnitionSystem switchoEnginesIgnitionSystem;
        public static SwitchoTrims switchoTrims;
        public static SwitchoRadios switchoRadios;

        private static bool pilotCameraButton = false;

        /// <summary>
        /// Rudder trim as a step from 0 to 28, derived from the simulator's RUDDER_TRIM in the
        /// TqTrims block. A trim value from -1 to 1 spans that range, and each step pair maps onto
        /// the 16-entry rudderLeds array.
        /// </summary>
        public static int rudderTrim = 0;
        /// <summary>
        /// Aileron trim step, built with the same formula as rudderTrim but without the FS2020
        /// direction flip.
        /// </summary>
        public static int aileronTrim = 0;
        /// <summary>
        /// Raw axis values for TQ3, TQ6 and vernio. Several quadrants write these fields in a fixed
        /// order within one tick, so when more than one is enabled the value of the last enabled
        /// quadrant is the one sent.
        /// </summary>
        public static short throttle1 = 0;
        /// <summary>
        /// TqNeo throttle positions, read from GetThrottle1Ratio and GetThrottle2Ratio. They are
        /// sent through their own TQNeo variables rather than through throttle1 and throttle2.
        /// </summary>
        public static float throttle1Ratio = 0;
        public static short throttle2 = 0;
        public static float throttle2Ratio = 0;
        public static short propeller1 = 0;
        public static short propeller2 = 0;
        public static short mixture1 = 0;
        public static short mixture2 = 0;
        /// <summary>
        /// Target flaps LED index, derived from FLAPS_DEPLOY_VALUE × 14 in the TqTrims block.
        /// Values run from 0 to 14.
        /// </summary>
        public static int flapsObj = 0;
        /// <summary>
        /// Flaps LED actually shown. It walks one index per step toward flapsObj, so the strip
        /// sweeps toward a new position instead of jumping.
        /// </summary>
        private static int flapsCurrent = 0;
        /// <summary>
        /// Signed distance from flapsCurrent to flapsObj, recomputed every TqTrims tick. Its sign
        /// picks the step direction.
        /// </summary>
        private static int flapsDiff = 0;
        /// <summary>
        /// TOTAL_RUNNING_TIME at the last flaps LED step. A new step is taken only once the running
        /// time is more than 0.5 past it.
        /// </summary>
        private static float flapsTime = 0;
        /// <summary>
        /// Sloped pedal values. When both pedal sets are enabled, the second set overwrites these
        /// fields after the first one has sent its values.
        /// </summary>
        public static int rudder = 0;
        public static int leftBrake = 0;
        public static int rightBrake = 0;
        /// <summary>
        /// Sloped yoke axes. They are sent to the simulator on every tick while the active yoke is
        /// enabled, not only when they change.
        /// </summary>
        public static double yokeRoll = 0;
        public static double yokePitch = 0;
        public static bool APButtonStatus = false;
        /// <summary>
        /// Push-to-talk state. Besides sending PttContactAtc, it turns the trim switches into
        /// POV/hat commands while it is held.
        /// </summary>
        public static bool PTTButtonStatus = false;
        /// <summary>
        /// The four trim button states survive past the yoke block. The TqTrims block reads
        /// pitchTrimUp and pitchTrimDown again to drive its trim motor, and if the yoke is disabled
        /// they keep their last values.
        /// </summary>
        public static bool pitchTrimDown = false;
        public static bool pitchTrimUp = false;
        public static bool rudderTrimLeft = false;
        public static bool rudderTrimRight = false;
        public static int elevatorTrim = 0;
        public static int trimFlag = 0;
        /// <summary>
        /// ELEV_TRIM sampled only in the autopilot follow branch of the TqTrims block. Outside that
        /// branch it keeps its last sampled value.
        /// </summary>
        public static double currentElevTrim = 0;
        /// <summary>
        /// Copied from currentElevTrim at the end of every TqTrims tick. It is the base of the
        /// percentage change held in trimDisp.
        /// </summary>
        public static double lastElevTrim =0;
        /// <summary>
        /// Trim motor speed from 1 to 4, picked from the trimDisp bands. When no band matches, it
        /// keeps the previous tick's value.
        /// </summary>
        public static byte speed = 0;
        /// <summary>
        /// Absolute percentage change of ELEV_TRIM since the previous tick. For example, 0.200 to
        /// 0.201 gives 0.5.
        /// </summary>
        public static double trimDisp=0;
        /// <summary>
        /// trimDisp from the previous autopilot tick. The motor is stopped only when both this
        /// value and the current one are small.
        /// </summary>
        public static double lastTrimDisp=0;
        /// <summary>
        /// Set for a single tick to force every enabled quadrant to resend all its lever values,
        /// whether or not they changed.
        /// </summary>
        public static bool TQSendData = false;
        /// <summary>
        /// Armed once the simulator's running time has stood still for more than 30 consecutive
        /// ticks. The first tick with a moving clock turns it into a forced resend.
        /// </summary>
        public static bool TQSendData1sFlag = false;
        public static int n1 = 0;
        public static int n2 = 0;
        public static int n3 = 0;
        public static int n4 = 0;
        public static int n5 = 0;

        /// <summary>
        /// Fast ticks since the last forced resend. It passes 150 on the 151st tick, about 151 × 32
        /// ms ≈ 4.8 s, which sets TQSendData. It only counts while at least one quadrant is
        /// enabled.
        /// </summary>
        public static int TQSendDataCounter5s = 0;
        /// <summary>
        /// Consecutive ticks with an unchanged running time. It is reset to 0 whenever the clock
        /// moves or the 1 s flag arms.
        /// </summary>
        public static int TQSendDataCounter1s = 0;

        /// <summary>
        /// Battery and alternator values with their previous-tick copies. Comparing the pair
        /// detects an electrical change, so the G1000 backlights are rewritten only on a change.
        /// </summary>
        public static float batterySwitchValue = 0;
        public static float batterySwitchValueAnt = 0;
        public static float alternatorSwitchValue = 0;
        public static float alternatorSwitchValueAnt = 0;
        /// <summary>
        /// The simulator's TOTAL_RUNNING_TIME, read on each tick while an engine is connected. If
        /// it equals totalRunningTimeAnt, the quadrant and panel stall detectors treat the
        /// simulator clock as standing still.
        /// </summary>
        public static float totalRunningTime = 0;
        /// <summary>
        /// Running time from the previous tick that reached the end of the engine block. Ticks that
        /// return early leave it unchanged.
        /// </summary>
        public static float totalRunningTimeAnt = 0;



        public static float emergencyPower = 0.0F;
        public static float throttle = 0;
        public static float propeller = 0;
        public static float mixture = 0;
        /// <summary>
        /// True while the yoke's pitch trim buttons are driving the TQTrims trim motor.
        /// DelayedSetElecTrimOff clears it 100 ms after the buttons are released.
        /// </summary>
        public static bool elecTrimOn = false;
        /// <summary>
        /// One bool per LED position, computed from the trim steps. Rudder and aileron light
        /// indices 0 to 14, and flaps lights exactly one index from 0 to 14.
        /// </summary>
        public static bool[] rudderLeds = new bool[16];
        public static bool[] aileronLeds = new bool[16];
        public static bool[] flapsLeds = new bool[16];
        public static bool[] flapsDetentsLeds = new bool[16];
        /// <summary>
        /// Packed versions of the LED arrays, two bytes for 16 bools. ConvertToByteArray replaces
        /// them with new arrays each TqTrims tick, so holding an old reference does not see later
        /// updates.
        /// </summary>
        public static byte[] rudderLedsBytes = new byte[2];
        public static byte[] aileronLedsBytes = new byte[2];
        public static byte[] flapsLedsBytes = new byte[2];
        public static byte[] flapsDetentsLedsBytes = new byte[2];
        public static bool trimStopped = true;
        /// <summary>
        /// Length of the valuesElev ring. It is also the modulus that wraps currentIndexElev.
        /// </summary>
        private static int bufferSize = 50;
        // Crear un array para almacenar los valores
        public static double[] valuesElev = new double[bufferSize];
        /// <summary>
        /// Next valuesElev slot to write. It advances once per TqTrims tick and wraps after index
        /// 49 back to 0, so the 50 most recent ELEV_TRIM samples are kept and the oldest is
        /// overwritten first.
        /// </summary>
        public static int currentIndexElev = 0;

        /*********************************************I2C DEVICES*********************************************/
        public static int soloGA1SendDataCounter = 0;
        /// <summary>
        /// These counters, like soloGA1SendDataCounter, count received packets, not ticks, while
        /// the simulator clock stands still. Above 30 the panel's SendData flag is set.
        /// </summary>
        public static int switchoLightsSendDataCounter = 0;
        public static int switchoEnginesElectricalSystemSendDataCounter = 0;
        public static int switchoEnginesIgnitionSystemSendDataCounter = 0;
        public static int switchoTrimsSendDataCounter = 0;
        
        /// <summary>
        /// Armed after a stall on the panel, and consumed on the first packet that arrives once the
        /// clock moves again. That packet clears the panel's dataAnt before UpdateData runs.
        /// </summary>
        public static bool soloGA1SendData = false;
        public static bool switchoLightsSendData = false;
        public static bool switchoEnginesElectricalSystemSendData = false;
        public static bool switchoEnginesIgnitionSystemSendData = false;
        public static bool switchoTrimsSendData = false;

        /// <summary>
        /// Creates and starts the three timers. It must run before SetStateDeviceUpdater, because
        /// _timer is null until then. Calling it again creates new timers without stopping the old
        /// ones.
        /// </summary>
        public static void init ()
        {
            // DispatcherTimer raises its ticks on the UI thread. timer_callback therefore never
            // overlaps the I2C callbacks, but anything slow or blocking inside it also delays them
            // and the UI.
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(32),DispatcherPriority.Normal,timer_callback);    //30Hz     
            _timer.IsEnabled = true;
            _timer.Start();
            
            // 100 ms polling for the I2C panels. It only issues read commands; the data is handled
            // by the fast tick once packetReceived is set.
            _timerI2CDevices = new DispatcherTimer(TimeSpan.FromMilliseconds(100),DispatcherPriority.Normal, timerI2CDevices_callback);    //10Hz     
            _timerI2CDevices.IsEnabled = true;
            _timerI2CDevices.Start();
            
            // Slow 1 s polling that covers the I2C panels while no simulator engine is connected.
            _timerI2CDevicesCheckConnection = new DispatcherTimer(TimeSpan.FromMilliseconds(1000),DispatcherPriority.Normal, timerI2CDevicesCheckConnection_callback);    //1Hz     
            _timerI2CDevicesCheckConnection.IsEnabled = true;
            _timerI2CDevicesCheckConnection.Start();
        }
        
        /*********************************************EVENTS*********************************************/
        public static event Action OnDevicesStatusChanged = () => { };
        /// <summary>
        /// The trim update hooks start as empty lambdas, so the switchoTrims block can call them
        /// without a check. A handler assigned by other code receives the trim counter or change
        /// value as a string.
        /// </summary>
        public static Action<string> ElevtrimUpdateAction = (string a) => { };
        public static Action<string> RuddertrimUpdateAction = (string a) => { };
        public static Action<string> AilerontrimUpdateAction = (string a) => { };
        
        public static bool DeviceUpdaterDissabled { get; set; }
        
        /// <summary>
        /// Pauses or resumes only the fast timer. The I2C timers are unaffected.
        /// </summary>
        public static void SetStateDeviceUpdater (bool enable)
        {
            // Stops only when the timer is running and enable is false. Start is called only when
            // enable is true.
            if (_timer.IsEnabled && !enable)
                _timer.Stop();
            else if (enable)
                _timer.Start();
        }

        /// <summary>
        /// Asks each enabled I2C panel for new data by calling sendI2CReadComands on its device.
        /// This only happens while a simulator engine is connected.
        /// </summary>
        private static void timerI2CDevices_callback(object sender, EventArgs e)
        {
            // The null test on currentGameEngine splits polling between this timer and the 1 s
            // timer. Exactly one of the two sends read commands at any moment.
            if (VFConnectManager.currentGameEngine != null)
            {
                if (SerialManager.GetSoloGA1().IsEnabled()) {
                    SerialManager.GetSoloGA1().GetDevice().sendI2CReadComands();
                }
                
                if (SerialManager.GetSwitchoLights().IsEnabled()) {
                    SerialManager.GetSwitchoLights().GetDevice().sendI2CReadComands();
                }
                
                if (SerialManager.GetSwitchoEnginesElectricalSystem().IsEnabled()) {
                    SerialManager.GetSwitchoEnginesElectricalSystem().GetDevice().sendI2CReadComands();
                }
                
                if (SerialManager.GetSwitchoEnginesIgnitionSystem().IsEnabled()) {
                    SerialManager.GetSwitchoEnginesIgnitionSystem().GetDevice().sendI2CReadComands();
                }
                
                if (SerialManager.GetSwitchoTrims().IsEnabled()) {
                    SerialManager.GetSwitchoTrims().GetDevice().sendI2CReadComands();
                }
                if (SerialManager.GetSwitchoRadios().IsEnabled())
                {
                }
            }
        }
        /// <summary>
        /// Keeps the I2C panels polled once a second while no simulator engine is connected. The
        /// device calls are the same as in the 100 ms callback.
        /// </summary>
        private static void timerI2CDevicesCheckConnection_callback(object sender, EventArgs e)
        {
            // The inverse of the 100 ms callback's test, so the two timers never both send
            // commands for the same state.
            if (VFConnectManager.currentGameEngine == null)
            {
                if (SerialManager.GetSoloGA1().IsEnabled())
                {
                    SerialManager.GetSoloGA1().GetDevice().sendI2CReadComands();
                }

                if (SerialManager.GetSwitchoLights().IsEnabled())
                {
                    SerialManager.GetSwitchoLights().GetDevice().sendI2CReadComands();
                }

                if (SerialManager.GetSwitchoEnginesElectricalSystem().IsEnabled())
                {
                    SerialManager.GetSwitchoEnginesElectricalSystem().GetDevice().sendI2CReadComands();
                }

                if (SerialManager.GetSwitchoEnginesIgnitionSystem().IsEnabled())
                {
                    SerialManager.GetSwitchoEnginesIgnitionSystem().GetDevice().sendI2CReadComands();
                }

                if (SerialManager.GetSwitchoTrims().IsEnabled())
                {
                    SerialManager.GetSwitchoTrims().GetDevice().sendI2CReadComands();
                }
                if (SerialManager.GetSwitchoRadios().IsEnabled())
                {
                }
            }
        }

        /// <summary>
        /// Clears elecTrimOn 100 ms after the pitch trim buttons are released. The caller discards
        /// the returned task, so the tick continues at once and does not wait for the delay.
        /// </summary>
        private static async Task DelayedSetElecTrimOff()
        {
            // The 100 ms delay keeps elecTrimOn true briefly after the last trim button press.
            await Task.Delay(100);
            elecTrimOn = false;
        }
        
        /// <summary>
        /// Main 32 ms loop. It drives the compass and backlights, refreshes device references and
        /// handles control transfer even with no simulator connected. Then, only with a game
        /// engine, it reads every input device and sends values, drives the LEDs and displays, and
        /// finally stores totalRunningTimeAnt. Early returns skip everything after them for that
        /// tick.
        /// </summary>
        private static void timer_callback(object sender, EventArgs e)
        {
            


            // Compass handling runs on every tick whether or not a simulator engine is connected.
            // With no simulator, the angle comes from whatever VFData currently holds.
            if (DeviceManager.GetComposs().IsEnabled())
            {
                // The magnetic heading is pushed every tick except while the compass is in
                // calibration or QC mode. In those modes the device is left to its own procedure.
                if (!DeviceManager.GetComposs().calibrationMode
                    && !DeviceManager.GetComposs().QCMode)
                    DeviceManager.GetComposs()
                        .SendCompassAngle(VFData
                            .GetFloat(VFData.VFVar.COMPASS_MAGNETIC));
                // The manual backlight setting is sent every tick. When automatic backlight is on,
                // the block below sends a second command in the same tick, and that automatic
                // result is the last one the device receives.
                if (DeviceManager.GetComposs().GetBacklight())
                {
                    DeviceManager.GetComposs().SendBackLightON();
                }
                else
                {
                   DeviceManager.GetComposs().SendBackLightOFF();
                }
                
                if (DeviceManager.GetComposs().GetAutoBacklight())
                {
                    // Automatic mode needs BATTERY equal to exactly 1 and BUS_VOLTS other than 0.
                    // For example, battery on with 0 volts switches the backlight off.
                    if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 && VFData.GetFloat(VFData.VFVar.BUS_VOLTS) != 0)
                    {
                        DeviceManager.GetComposs().SendBackLightON();
                    }
                    else
                    {
                        DeviceManager.GetComposs().SendBackLightOFF();
                    } 
                }
            }

           
            // Every device reference is re-read each tick, so devices attached or reassigned in
            // DeviceManager or SerialManager take effect on the next tick without a restart.
            TqTrims = DeviceManager.GetTQTrims();
            TQ3 = DeviceManager.GetTQ3();
            TQ6 = DeviceManager.GetTQ6();
            TqNeo = DeviceManager.GetTQNeo();
            vernio = DeviceManager.GetVernio();
            ruddo = DeviceManager.GetActiveRuddo();
            // Whichever of the two pedal sets is not the active one becomes otherRuddo. If the
            // active one is GetRuddo, the other is GetRuddoFo, and vice versa.
            otherRuddo = ruddo == DeviceManager.GetRuddo() ? DeviceManager.GetRuddoFo() : DeviceManager.GetRuddo();
            yoko = DeviceManager.GetActiveYoko();
            yokoPilot = DeviceManager.GetYoko();
            yokoFo = DeviceManager.GetYokoFo();
            G1000AudioPanel = DeviceManager.GetG1000AudioPanel();
            G1000MFD = DeviceManager.GetG1000MFD();
            G1000PFD = DeviceManager.GetG1000PFD();
            G1000PFD2 = DeviceManager.GetG1000PFD2();
            soloGA1 = SerialManager.GetSoloGA1();
            switchoLights = SerialManager.GetSwitchoLights();
            switchoEnginesElectricalSystem = SerialManager.GetSwitchoEnginesElectricalSystem();
            switchoEnginesIgnitionSystem = SerialManager.GetSwitchoEnginesIgnitionSystem();
            switchoTrims = SerialManager.GetSwitchoTrims();
            DeviceUpdater.switchoRadios = SerialManager.GetSwitchoRadios();

                       // Check Coplot Control Transfer
            if (yokoPilot.getSwitchComboPressed())
            {
                // The pilot's yoke combo gives control to seat 0 and plays a sound.
                // SoundPlayer.Play returns at once while the sound plays, and a new player is
                // created on every tick the combo reports pressed.
                DeviceManager.setControlPilotFo(0);
                // The sound is loaded from Assets\pip.wav under the application's base directory.
                System.Media.SoundPlayer player1 = new System.Media.SoundPlayer(AppDomain.CurrentDomain.BaseDirectory + "Assets\\pip.wav");
                player1.Play();
            }
            if (yokoFo.getSwitchComboPressed())
            { 
                // The first officer's combo gives control to seat 1. Because it is checked after
                // the pilot's, the first officer wins if both combos report pressed in the same
                // tick.
                DeviceManager.setControlPilotFo(1);
                System.Media.SoundPlayer player1 = new System.Media.SoundPlayer(AppDomain.CurrentDomain.BaseDirectory + "Assets\\pip.wav");
                player1.Play();
            }



 
            // Read before the engine check, so the G1000 backlight edge detection below works with
            // or without a connected simulator.
            batterySwitchValue = VFData.GetFloat(VFData.VFVar.BATTERY);
            alternatorSwitchValue = VFData.GetFloat(VFData.VFVar.ALTERNATOR);
            // With no simulator detected, a connected TQTrims gets every LED cleared on every
            // tick, including flaps detents, parking brake and gear. Both the packed byte arrays
            // and the bool arrays are sent, because the device takes them through separate Send
            // methods. The test uses connected, whereas the lit path below uses IsEnabled.
            if (GameStatus.currentGameDetected == GameStatus.games.none && TqTrims.connected)
            {
                Array.Clear(rudderLedsBytes, 0, rudderLedsBytes.Length);
                Array.Clear(aileronLedsBytes, 0, aileronLedsBytes.Length);
                Array.Clear(flapsLedsBytes, 0, flapsLedsBytes.Length);
                Array.Clear(rudderLeds, 0, rudderLeds.Length);
                Array.Clear(aileronLeds, 0, aileronLeds.Length);
                Array.Clear(flapsLeds, 0, flapsLeds.Length);
                DeviceManager.GetTQTrims().SendAileronTrimLeds(aileronLedsBytes);
                DeviceManager.GetTQTrims().SendAileronTqTrimsPage(aileronLeds);
                DeviceManager.GetTQTrims().SendRudderTrimLeds(rudderLedsBytes);
                DeviceManager.GetTQTrims().SendRudderTqTrimsPage(rudderLeds);
                DeviceManager.GetTQTrims().SendFlapsPositionLeds(flapsLedsBytes);
                DeviceManager.GetTQTrims().SendFlapsPositionLedsTqTrimsPage(flapsLeds);
                // Detent, parking brake and gear LEDs take plain values, so 0 is passed directly
                // instead of a cleared array.
                DeviceManager.GetTQTrims().SendFlapsDetentsLedsTqTrimsPage(0);
                DeviceManager.GetTQTrims().SendFlapsDetentsLeds(0);
                DeviceManager.GetTQTrims().sendParkingBrakeLed(0);
                DeviceManager.GetTQTrims().sendLGearLeds(0, 0, 0);
            }
            
            // G1000 backlights are rewritten only on a tick where battery or alternator differs
            // from its previous value. Bezels in automatic mode therefore change only on an
            // electrical change, and keep any other backlight state in between.
            if ((batterySwitchValue != batterySwitchValueAnt) || (alternatorSwitchValue != alternatorSwitchValueAnt))
            {
                // Each bezel obeys this only when it is enabled and in automatic mode. Battery or
                // alternator equal to exactly 1 turns it on.
                if (DeviceManager.GetG1000AudioPanel().IsEnabled())
                {
                    if(DeviceManager.GetG1000AudioPanel().IsAutomaticModeEnabled())
                    {
                        // The test uses either source being on. For example, alternator 1 with
                        // battery 0 still lights the bezel.
                        if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 || VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 1)
                            DeviceManager.GetG1000AudioPanel().SetBacklightOn();
                        else
                            DeviceManager.GetG1000AudioPanel().SetBacklightOff();
                    }
                }

                // PFD, PFD2 and MFD below repeat the audio panel's rule independently, so each
                // bezel follows its own automatic-mode setting.
                if (DeviceManager.GetG1000PFD().IsEnabled())
                {
                    if(DeviceManager.GetG1000PFD().IsAutomaticModeEnabled())
                    {
                        if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 || VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 1)
                            DeviceManager.GetG1000PFD().SetBacklightOn();
                        else
                            DeviceManager.GetG1000PFD().SetBacklightOff();
                    }
                }

                if (DeviceManager.GetG1000PFD2().IsEnabled())
                {
                    if(DeviceManager.GetG1000PFD2().IsAutomaticModeEnabled())
                    {
                        if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 || VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 1)
                            DeviceManager.GetG1000PFD2().SetBacklightOn();
                        else
                            DeviceManager.GetG1000PFD2().SetBacklightOff();
                    }
                }

                if (DeviceManager.GetG1000MFD().IsEnabled())
                {
                    if(DeviceManager.GetG1000MFD().IsAutomaticModeEnabled())
                    {
                        if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 || VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 1)
                            DeviceManager.GetG1000MFD().SetBacklightOn();
                        else
                            DeviceManager.GetG1000MFD().SetBacklightOff();
                    }
                }

                
                // Both previous values are stored only after a detected change, so each change is
                // handled exactly once. This runs even when no simulator engine is connected.
                batterySwitchValueAnt = batterySwitchValue;
                alternatorSwitchValueAnt = alternatorSwitchValue;
            }
            // Everything from here needs a connected simulator engine. Without one, only the
            // compass, control transfer, TQTrims clearing and G1000 backlights above run, and
            // totalRunningTimeAnt stays frozen.
            if (VFConnectManager.currentGameEngine != null)
            {
                // Read once per tick and compared with totalRunningTimeAnt by the quadrant block
                // and by each I2C panel block.
                totalRunningTime = VFData.GetFloat(VFData.VFVar.TOTAL_RUNNING_TIME);
                // Lever reads run in the order TQ3, TQ6, TqNeo, vernio. Each writes the shared
                // throttle1, propeller1 and mixture1 fields, so with two quadrants enabled the
                // later one's values are the ones sent.
                if (TQ3.IsEnabled()) 
                {
                    throttle1 = TQ3.getFSUIPCThrottleAxis();
                    propeller1 = TQ3.getFSUIPCPropellerAxis();
                    mixture1 = TQ3.getFSUIPCMixtureAxis();
                }
                // TQ6 fills both engine channels independently, unlike TQ3 and vernio, which have
                // a single set of levers.
                if (TQ6.IsEnabled()) 
                {
                    throttle1 = TQ6.getFSUIPCThrottle1Axis();
                    throttle2 = TQ6.getFSUIPCThrottle2Axis();
                    propeller1 = TQ6.getFSUIPCPropeller1Axis();
                    propeller2 = TQ6.getFSUIPCPropeller2Axis();
                    mixture1 = TQ6.getFSUIPCMixture1Axis();
                    mixture2 = TQ6.getFSUIPCMixture2Axis();
                }
                if (TqNeo.IsEnabled()) 
                {
                    // MotorType is set from the detected aircraft before the ratios and mixture
                    // values are read from the device on this tick.
                    TqNeo.MotorType = GameStatus.GetMotorTypeEnum();
                    throttle1Ratio = TqNeo.GetThrottle1Ratio();
                    throttle2Ratio = TqNeo.GetThrottle2Ratio();
                    propeller1 = TqNeo.getFSUIPCPropeller1Axis();
                    propeller2 = TqNeo.getFSUIPCPropeller2Axis();
                    // The mixture values are cast to short, which drops any fractional part before
                    // they are stored in the shared fields.
                    mixture1 = (short)TqNeo.GetMixture1AxisMod();
                    mixture2 = (short)TqNeo.GetMixture2AxisMod();
                }
                // Runs after TqNeo and TQ6, so if vernio is also enabled its single-lever values
                // replace theirs in throttle1, propeller1 and mixture1.
                if (vernio.IsEnabled()) 
                {
                    throttle1 = vernio.getFSUIPCThrottleAxis();
                    propeller1 = vernio.getFSUIPCPropellerAxis();
                    mixture1 = vernio.getFSUIPCMixtureAxis();
                }

                // The send logic and both timing counters run only while at least one quadrant is
                // enabled. With none enabled, the counters keep their last values.
                if (TQ3.IsEnabled() || TQ6.IsEnabled()  || vernio.IsEnabled()  || TqNeo.IsEnabled()  )
                {
                    // cada 150 ->  5" { Estabilizado, al X }
                    if (++TQSendDataCounter5s > 150)
                    {
                        // Pre-increment means the forced resend fires on the 151st tick since the
                        // last reset, about 4.8 s at 32 ms. TQSendData stays true only until the
                        // reset at the end of this block on the same tick.
                        TQSendData = true;
                    }
                    
                    
                    // The same running time on two consecutive ticks means the simulator clock did
                    // not advance. After more than 30 such ticks, about 1 s, the flag arms, and it
                    // stays armed while the clock stays still.
                    if (totalRunningTime == totalRunningTimeAnt)
                    {
                        if (!TQSendData1sFlag)
                        {
                            // cada 30 -> 1" { Estabilizado, al X }
                            if (++TQSendDataCounter1s > 30)
                            {
                                // The counter is zeroed on arming and is not incremented again
                                // while the flag is set.
                                TQSendData1sFlag = true;
                                TQSendDataCounter1s = 0;
                            }
                        }
                    }
                    else
                    {
                        // On the first tick the clock moves after an armed stall, a full resend is
                        // forced, so the simulator receives current lever positions even if they
                        // did not change after the stall.
                        if (TQSendData1sFlag)
                        {
                            TQSendData= true;
                            TQSendData1sFlag = false;
                        }
                        // Any tick with a moving clock restarts the count, so only consecutive
                        // stalled ticks can arm the flag.
                        TQSendDataCounter1s = 0;
                    }
                    
                    // TQ3 and vernio have one throttle lever, so the same throttle1 value is
                    // written to both engine variables. hasChanged is evaluated on every quadrant
                    // object even when it is disabled, while the forced path applies only to
                    // enabled ones.
                    if (TQ3.throttleStabilized.hasChanged() || vernio.throttleStabilized.hasChanged() || (TQ3.IsEnabled() && TQSendData) || (vernio.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle1, throttle1);
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle2, throttle1);
                    }

                    // TqNeo throttles use their own variables and carry the ratio values, so they
                    // stay separate from the axis values other quadrants send.
                    if (TqNeo.valueThrottle1.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle1TQNeo, throttle1Ratio);
                    }
                    
                    // TQ6 throttle 1 is sent alone, and throttle 2 follows from its own lever
                    // below.
                    if (TQ6.valueThrottle1.hasChanged() || (TQ6.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle1, throttle1);
                    }
                    
                    if (TqNeo.valueThrottle2.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle2TQNeo, throttle2Ratio);
                    }
                    
                    if (TQ6.valueThrottle2.hasChanged() || (TQ6.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.throttle2, throttle2);
                    }
                    
                    // Single-lever propeller, like the throttle above: propeller1 is written to
                    // both engines.
                    if (TQ3.propellerStabilized.hasChanged() || vernio.propellerStabilized.hasChanged() || (TQ3.IsEnabled() && TQSendData) || (vernio.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propeller1, propeller1);
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propeller2, propeller1);
                    }
                    
                    // Either a TQ6 or a TqNeo change, or a forced resend for one of them, sends
                    // propeller1. The value is whatever the last enabled quadrant wrote into the
                    // field this tick.
                    if (TQ6.valuePropeller1.hasChanged() || (TQ6.IsEnabled() && TQSendData) || TqNeo.valuePropeller1.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propeller1, propeller1);
                    }
                    if (TQ6.valuePropeller2.hasChanged() || (TQ6.IsEnabled() && TQSendData) || TqNeo.valuePropeller2.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propeller2, propeller2);
                    }
                    
                    // Single-lever mixture for TQ3 and vernio, mirrored to both engines.
                    // mixturetabilized is the member as the device exposes it.
                    if (TQ3.mixturetabilized.hasChanged() || vernio.mixturetabilized.hasChanged() || (TQ3.IsEnabled() && TQSendData) || (vernio.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture1, mixture1);
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture2, mixture1);
                    }

                    if (TQ6.valueMixture1.hasChanged() || (TQ6.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture1, mixture1);
                    }
                    // TqNeo mixture goes through the mixture1TQNeo variable, with the value taken
                    // from GetMixture1AxisMod.
                    if (TqNeo.valueMixture1.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture1TQNeo, mixture1);
                    }
                    
                    if (TQ6.valueMixture2.hasChanged() || (TQ6.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture2, mixture2);
                    }
                    if (TqNeo.valueMixture2.hasChanged() || (TqNeo.IsEnabled() && TQSendData))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.mixture2TQNeo, mixture2);
                    }
                    // Go-around is sent as 1 on every tick while it is enabled. Nothing is sent on
                    // the tick it turns off.
                    if (TqNeo.GoAroundEnabled)
                    {
                        float goAroundValue = TqNeo.GoAroundEnabled ? 1 : 0;
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.GoAround, goAroundValue);
                    }
                   
                    
                    // Cleared only after every send above has seen TQSendData. A forced resend
                    // therefore lasts exactly one tick and restarts both timing windows.
                    if (TQSendData)
                    {
                        TQSendDataCounter5s = 0;
                        TQSendDataCounter1s = 0;
                        TQSendData = false;
                    }

                } //TQ3 || TQ6 || vernio || TqNeo 

                // Active pedal set. Rudder is sent only on a stabilized change, while brakes are
                // also sent continuously while pressed.
                if (ruddo.IsEnabled())
                {
                    // Values are read before the change checks, so the fields hold this tick's
                    // sloped values even when nothing is sent.
                    rudder = ruddo.getRudderAxisSloped();
                    leftBrake = ruddo.getLeftBrakeAxisSloped();
                    rightBrake = ruddo.getRightBrakeAxisSloped();
                    if (ruddo.rudderStabilized.hasChanged())
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudder, rudder);
                    }
                    // Brakes are sent on every tick their value is above 0, and once more when the
                    // stabilized value reports a change. This way a release back to 0 can still
                    // reach the simulator.
                    if (ruddo.brakeLeftStabilized.hasChanged() || leftBrake > 0)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftBrake, leftBrake);
                    }
                    if (ruddo.brakeRightStabilized.hasChanged() || rightBrake > 0)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightBrake, rightBrake);
                    }
                }
                // The second pedal set runs after the active one and overwrites rudder, leftBrake
                // and rightBrake. When both sets send in one tick, the simulator receives the
                // second set's values last.
                if (otherRuddo.IsEnabled())
                {
                    rudder = otherRuddo.getRudderAxisSloped();
                    leftBrake = otherRuddo.getLeftBrakeAxisSloped();
                    rightBrake = otherRuddo.getRightBrakeAxisSloped();
                    if (otherRuddo.rudderStabilized.hasChanged())
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudder, rudder);
                    }
                    if (otherRuddo.brakeLeftStabilized.hasChanged() || leftBrake > 0)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftBrake, leftBrake);
                    }
                    if (otherRuddo.brakeRightStabilized.hasChanged() || rightBrake > 0)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightBrake, rightBrake);
                    }
                }

                // Active yoke. It reads axes and button states, sends the axes on every tick, then
                // maps the buttons to trim, POV, autopilot, ATC and option commands.
                if (yoko.IsEnabled())
                {
                    yokeRoll = yoko.getAileronsAxisSloped();
                    yokePitch = yoko.getElevatorAxisSloped();
                    // Button states are stored in fields that outlive the tick. pitchTrimUp and
                    // pitchTrimDown are read again by the TqTrims block later in the same tick.
                    PTTButtonStatus = yoko.GetPTTButtonStatus();
                    APButtonStatus = yoko.GetAPDisengageButtonStatus();
                    pitchTrimDown = yoko.GetETDownButtonStatus();
                    pitchTrimUp = yoko.GetETUpButtonStatus();
                    rudderTrimLeft = yoko.GetRTLeftButtonStatus();
                    rudderTrimRight = yoko.GetRTRightButtonStatus();
                    // Roll and pitch are sent every tick without a change check, unlike the levers
                    // and pedals.
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.yokeRoll, (float)yokeRoll);
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.yokePitch, (float)yokePitch);

                    // Without PTT held, the down switch sends a pitchTrimDown variable. With PTT
                    // held, it becomes a POV command, so PTT acts as a modifier for all four trim
                    // switches.
                    if (pitchTrimDown)
                    {
                        if (!PTTButtonStatus)
                        {
                            // On Prepar3D and FS2020 the YokoNeo test picks between two calls.
                            // Every path in this branch sends pitchTrimDown converted to 1.
                            if (GameStatus.currentGameDetected == GameStatus.games.prepar3d ||
                                GameStatus.currentGameDetected == GameStatus.games.fs2020)
                            {
                                if (yoko.YokoType == YokoTypeEnum.YokoNeo)
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimDown, Convert.ToSingle(pitchTrimDown));
                                else
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimDown,
                                        Convert.ToSingle(pitchTrimDown));
                            }
                            else
                            {
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimDown,
                                    Convert.ToSingle(pitchTrimDown));
                            }
                        }
                        else if (yoko.YokoType == YokoTypeEnum.YokoNormal)
                        {
                            // For any yoke type other than YokoNormal, no POV command is sent
                            // while PTT and a trim switch are held together. The rest of the
                            // tick still runs.
                            // X-Plane gets the yoke's acceleration factor and PovDelay with the
                            // POV direction. The other simulators get the direction alone through
                            // SetPOV.
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                VFConnectManager.currentGameEngine.SetPovAndFactor(Yoko.POSITION.DOWN, yoko.AccelerationFactor, yoko.PovDelay);
                            else
                                VFConnectManager.currentGameEngine.SetPOV(Yoko.POSITION.DOWN);
                        }
                    }

                    // Trim up mirrors trim down: a variable without PTT, and a POV UP command with
                    // PTT on a YokoNormal yoke.
                    if (pitchTrimUp)
                    {
                        if (!PTTButtonStatus)
                        {
                            if (GameStatus.currentGameDetected == GameStatus.games.prepar3d ||
                                GameStatus.currentGameDetected == GameStatus.games.fs2020)
                            {
                                if (yoko.YokoType == YokoTypeEnum.YokoNeo)
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimUp,
                                        Convert.ToSingle(pitchTrimUp));
                                else
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimUp,
                                        Convert.ToSingle(pitchTrimUp));
                            }
                            else
                            {
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitchTrimUp,
                                    Convert.ToSingle(pitchTrimUp));
                            }
                        }
                        else if (yoko.YokoType == YokoTypeEnum.YokoNormal)
                        {
                            // As for trim down, non-YokoNormal yokes send no POV command here.
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                VFConnectManager.currentGameEngine.SetPovAndFactor(Yoko.POSITION.UP, yoko.AccelerationFactor, yoko.PovDelay);
                            else
                                VFConnectManager.currentGameEngine.SetPOV(Yoko.POSITION.UP);
                        }
                    }

                    // Rudder trim left. The FS2020 path depends on yoke type and on the loaded
                    // aircraft, while other simulators always receive the button state.
                    if (rudderTrimLeft)
                    {
                        if (!PTTButtonStatus)
                        {
                            // On FS2020 a YokoNeo sends a button-state variable. Which variable
                            // depends on whether GameFS2020.AtcModel appears in
                            // AircraftInvertedRudderTrim. Other yoke types send the increment from
                            // getFSUIPCTrimLeftIncr.
                            if (GameStatus.currentGameDetected == GameStatus.games.fs2020)
                            {
                                if (yoko.YokoType == YokoTypeEnum.YokoNeo)
                                {
                                    if (GameFS2020.AircraftInvertedRudderTrim.Contains(GameFS2020.AtcModel))
                                    {
                                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimLeft, Convert.ToSingle(rudderTrimLeft));
                                        
                                    }
                                    else
                                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimRight, Convert.ToSingle(rudderTrimRight));
                                }
                                else
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimLeft, yoko.getFSUIPCTrimLeftIncr());
                            }
                            else
                            {
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimLeft, Convert.ToSingle(rudderTrimLeft));
                            }
                        }
                        else if (yoko.YokoType == YokoTypeEnum.YokoNormal)
                        {
                            // With PTT held, non-YokoNormal yokes send no POV command here.
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                VFConnectManager.currentGameEngine.SetPovAndFactor(Yoko.POSITION.LEFT, yoko.AccelerationFactor, yoko.PovDelay);
                            else
                                VFConnectManager.currentGameEngine.SetPOV(Yoko.POSITION.LEFT);
                        }
                    }
                    
                    // Rudder trim right mirrors the left case, with the same aircraft list and the
                    // right increment getter.
                    if (rudderTrimRight)
                    {
                        if (!PTTButtonStatus)
                        {
                            if (GameStatus.currentGameDetected == GameStatus.games.fs2020)
                            {
                                if (yoko.YokoType == YokoTypeEnum.YokoNeo)
                                {
                                    if (GameFS2020.AircraftInvertedRudderTrim.Contains(GameFS2020.AtcModel))
                                    {
                                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimRight, Convert.ToSingle(rudderTrimRight));

                                    }
                                    else
                                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimLeft, Convert.ToSingle(rudderTrimLeft));
                                }
                                else
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimRight, yoko.getFSUIPCTrimRightIncr());
                            }
                            else
                            {
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrimRight, Convert.ToSingle(rudderTrimRight));
                            }
                        }
                        else if (yoko.YokoType == YokoTypeEnum.YokoNormal)
                        {
                            // Non-YokoNormal yokes send no POV command while PTT is held, as in
                            // the other trim switches.
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                VFConnectManager.currentGameEngine.SetPovAndFactor(Yoko.POSITION.RIGHT, yoko.AccelerationFactor, yoko.PovDelay);
                            else
                                VFConnectManager.currentGameEngine.SetPOV(Yoko.POSITION.RIGHT);
                        }
                    }
                    
                    // The autopilot disengage button sends apDisengage with value 0 on every tick
                    // it is held.
                    if (APButtonStatus)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.apDisengage, 0);
                    }

                    // Hat handling needs a hall-sensor yoke whose hat is not disabled. The
                    // simulator then receives a POV position on every tick, including when the hat
                    // is centred.
                    if (yoko.IsHall() && !yoko.HatswitchDisabled)
                    {
                        
                        
                        // In X-Plane the acceleration factor is passed with delay 0, unlike the
                        // trim switch path, which passes PovDelay.
                        if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                        {
                           
                            // A YokoNeo reports X and Y separately, each with its own acceleration
                            // factor, so two calls are made. Other yoke types give one combined
                            // position.
                            if (yoko.YokoType != YokoTypeEnum.YokoNeo)
                                VFConnectManager.currentGameEngine.SetPovAndFactor(yoko.GetNormalPOVPosition(),
                                    yoko.AccelerationFactor, 0);
                            else {
                                VFConnectManager.currentGameEngine.SetPovAndFactor(yoko.GetNeoPOVPositionX(),
                                    yoko.AccelerationFactorX, 0);
                                VFConnectManager.currentGameEngine.SetPovAndFactor(yoko.GetNeoPOVPositionY(),
                                    yoko.AccelerationFactorY, 0);
                            }
                        }
                        else if (GameStatus.currentGameDetected == GameStatus.games.fs2020)
                        {
                            // FS2020 uses the same split between Neo and other yokes, without
                            // factors.
                            if (yoko.YokoType != YokoTypeEnum.YokoNeo)
                                VFConnectManager.currentGameEngine.SetPOV(yoko.GetNormalPOVPosition());
                            else
                            {
                                VFConnectManager.currentGameEngine.SetPOV(yoko.GetNeoPOVPositionX());
                                VFConnectManager.currentGameEngine.SetPOV(yoko.GetNeoPOVPositionY());
                            }
                        }
                        else if (GameStatus.currentGameDetected == GameStatus.games.prepar3d)
                        {
                                // Prepar3D repeats the FS2020 handling. Any other detected
                                // simulator falls through to GetPOVPosition.
                                if (yoko.YokoType != YokoTypeEnum.YokoNeo)
                                {
                                    VFConnectManager.currentGameEngine.SetPOV(yoko.GetNormalPOVPosition());
                                }
                                else
                                {
                                    VFConnectManager.currentGameEngine.SetPOV(yoko.GetNeoPOVPositionX());
                                    VFConnectManager.currentGameEngine.SetPOV(yoko.GetNeoPOVPositionY());
                                }
                        }
                        else
                            VFConnectManager.currentGameEngine.SetPOV(yoko.GetPOVPosition());
                    }
                    // PttContactAtc is sent as 1 on every tick the button is held. Nothing is sent
                    // when it is released.
                    if (PTTButtonStatus)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.PttContactAtc, Convert.ToSingle(PTTButtonStatus));
                    }
                    else
                    {
                        
                    }

                    // The extra yoke button's action comes from YokoNeoOptionList: 0 camera view,
                    // 1 pause, 2 parking brake, 3 landing gear. Any other value sends nothing. It
                    // fires on every tick the button reads true.
                    if (yoko.PilotCameraButton)
                    {   
                        switch (yoko.YokoNeoOptionList)
                        {
                            case 0:
                                // Inside this branch PilotCameraButton is true, so the ternary
                                // always yields 1.
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.CameraSwitchViewInOut, yoko.PilotCameraButton ? 1f : 0f);
                                break;
                            case 1:
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.PauseFlight, yoko.PilotCameraButton ? 1f : 0f);
                                break;
                            case 2:
                                // Toggles relative to the simulator's annunciator. A brake showing
                                // 0 sends 1, and any other reading sends 0.
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.ToggleParkingBrake, VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) == 0f ? 1f : 0f);
                                break;
                            case 3:
                                // Gear works like the parking brake, keyed on GEAR_DOWN_ANN: 0
                                // sends 1, anything else sends 0.
                                VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.ToggleLandingGear, VFData.GetFloat(VFData.VFVar.GEAR_DOWN_ANN) == 0f ? 1f : 0f);
                                break;
                        }
                    }
                }
                // Audio panel. The simulator's audio selections light the panel's buttons, then
                // the panel's button state is sent back.
                if (G1000AudioPanel.IsEnabled())
                {
                    float spkr = VFData.GetFloat(VFData.VFVar.SPKR);
                    float mkr = VFData.GetFloat(VFData.VFVar.MKR);
                    float hi_sens = VFData.GetFloat(VFData.VFVar.HI_SENS);
                    float adf = VFData.GetFloat(VFData.VFVar.ADF);
                    float dme = VFData.GetFloat(VFData.VFVar.DME);
                    float nav1 = VFData.GetFloat(VFData.VFVar.NAV1);
                    float nav2 = VFData.GetFloat(VFData.VFVar.NAV2);
                    float com1_mic =  VFData.GetFloat(VFData.VFVar.COM_1_MIC);
                    float com2_mic = VFData.GetFloat(VFData.VFVar.COM_2_MIC);
                    float com2 = VFData.GetFloat(VFData.VFVar.COM2);
                    float com1 = VFData.GetFloat(VFData.VFVar.COM1);
                     
                    // The argument order here differs from the order the values were read in. The
                    // positions must match ManageLights' parameters.
                    G1000AudioPanel.ManageLights(spkr, hi_sens, adf, dme, mkr,
                        nav1, nav2, com1_mic, com2_mic, com1, com2);
                    // Button state is sent every tick, not only when it changes.
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.audioPanelButtons, G1000AudioPanel.getAudioPanelButtons());
                }
                if (G1000PFD.IsEnabled())
                {
                    // Each G1000 bezel gets sendEnableDirectMode on every tick before its buttons
                    // are read and sent.
                    G1000PFD.sendEnableDirectMode();
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.PFDButtons, G1000PFD.getPFDButtons());
                }
                if (G1000PFD2.IsEnabled())
                {
                    G1000PFD2.sendEnableDirectMode();
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.PFD2Buttons, G1000PFD2.getPFD2Buttons());
                }
                if (G1000MFD.IsEnabled())
                {
                    G1000MFD.sendEnableDirectMode();
                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.MFDButtons, G1000MFD.getMFDButtons());
                }
                // SoloGA1 switch panel. It is processed only on ticks where a new I2C packet has
                // arrived.
                if (soloGA1.IsEnabled())
                {
                    // In X-Plane the magneto timer is enabled on every tick this panel is enabled
                    // and disabled on every tick it is not (the else branch). The ignition panel
                    // block below enables it again, and disables it only when this panel is off
                    // too, so the timer stays on while either panel is enabled.
                    if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                    {
                        VFConnectManager.currentGameEngine.EnableTimerMagnetos();
                    }
                    // packetReceived is cleared first, so each packet is handled once. The read
                    // commands that produce these packets come from the I2C timers.
                    if (soloGA1.GetDevice().packetReceived) 
                    {
                        soloGA1.GetDevice().packetReceived = false;
                        // The stall test matches the quadrant block but counts packets. More than
                        // 30 packets with the clock standing still arm soloGA1SendData.
                        if (totalRunningTime == totalRunningTimeAnt)
                        {
                            if (!soloGA1SendData)
                            {
                                // Pre-increment: the flag arms on the 31st stalled packet and the
                                // counter goes back to 0.
                                if (++soloGA1SendDataCounter > 30)
                                {
                                    soloGA1SendData = true;
                                    soloGA1SendDataCounter = 0;
                                }
                            }
                        }
                        else
                        {
                            if (soloGA1SendData)
                            {
                                // On the first packet after an armed stall, dataAnt is set to null
                                // before UpdateData, so this packet is processed without the
                                // panel's stored previous data.
                                soloGA1.dataAnt = null;
                                soloGA1SendData = false;
                            }

                            // Any packet with a moving clock restarts the stall count.
                            soloGA1SendDataCounter = 0;
                        }
                        
                        
                        // UpdateData must run before the Changed checks, which describe the packet
                        // just processed.
                        soloGA1.UpdateData();
                        // Each control below is sent only when its Changed check reports true, and
                        // the value sent is the matching Get call on the same panel.
                        if (soloGA1.AvionicsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionics, soloGA1.GetAvionics());
                        }
                        if (soloGA1.LeftAlternatorChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, soloGA1.GetLeftAlternator());
                        }
                        if (soloGA1.BatteryChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, soloGA1.GetBattery());
                        }
                        if (soloGA1.RightAlternatorChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, soloGA1.GetRightAlternator());
                        }
                        if (soloGA1.MagnetoLeftEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.magnetoLeftEngineLeft, soloGA1.GetMagnetoLeftEngineLeft());
                        }
                        if (soloGA1.MagnetoRightEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.magnetoRightEngineLeft, soloGA1.GetMagnetoRightEngineLeft());
                        }
                        if (soloGA1.MagnetoLeftEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.magnetoLeftEngineRight, soloGA1.GetMagnetoLeftEngineRight());
                        }
                        if (soloGA1.MagnetoRightEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.magnetoRightEngineRight, soloGA1.GetMagnetoRightEngineRight());
                        }
                        // Engine start switches map to fixed variables. Unlike the Switcho panels,
                        // this panel has no remappable function settings.
                        if (soloGA1.LeftEngineStartChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftEngineStart, soloGA1.GetLeftEngineStart());
                        }
                        if (soloGA1.RightEngineStartChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightEngineStart, soloGA1.GetRightEngineStart());
                        }
                        if (soloGA1.PrimeLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.primeLeft, soloGA1.GetPrimeLeft());
                        }
                        if (soloGA1.PrimeRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.primeRight, soloGA1.GetPrimeRight());
                        }
                        // Parking brake, gear and flaps share their simulator variables with
                        // switchoTrims and TqTrims. When several of these devices are enabled,
                        // each one sends its own state on its own changes.
                        if ( soloGA1.ParkingBrakeChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.parkingBrake, soloGA1.GetParkingBrake());
                        }
                        if ( soloGA1.BeaconLightsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, soloGA1.GetBeaconLights());
                        }
                        if ( soloGA1.LandingLightsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, soloGA1.GetLandingLights());
                        }
                        if ( soloGA1.TaxiLightsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, soloGA1.GetTaxiLights());
                        }
                        if ( soloGA1.NavLightsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, soloGA1.GetNavLights());
                        }
                        if ( soloGA1.StrobeLightsChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, soloGA1.GetStrobeLights());
                        }
                        if ( soloGA1.PitotHeatChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, soloGA1.GetPitotHeat());
                        }
                        if ( soloGA1.PropDeiceChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, soloGA1.GetPropDeice());
                        }
                        if ( soloGA1.PropSyncChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propSync, soloGA1.GetPropSync());
                        }
                        if ( soloGA1.FuelPumpLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, soloGA1.GetFuelPumpLeft());
                        }
                        if ( soloGA1.FuelPumpRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, soloGA1.GetFuelPumpRight());
                        }
                        // Landing gear and flaps switches are sent on change only. There is no
                        // periodic resend apart from the post-stall resync above.
                        if ( soloGA1.LandingGearChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingGear, soloGA1.GetLandingGear());
                        }
                        if ( soloGA1.FlapsUpChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsUp, soloGA1.GetFlapsUp());
                        }
                        if ( soloGA1.FlapsDownChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsDown, soloGA1.GetFlapsDown());
                        }
                        if ( soloGA1.CowlFlapsLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsLeft, soloGA1.GetCowlFlapsLeft());
                        }
                        if ( soloGA1.CowlFlapsRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsRight, soloGA1.GetCowlFlapsRight());
                        }
                    }
                    
                }
                else
                {
                    // With the panel disabled in X-Plane, the magneto timer is turned off on every
                    // tick. The ignition panel block may turn it on again later in the same tick.
                    if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                    {
                        VFConnectManager.currentGameEngine.DisableTimerMagnetos();
                    }
                }
                
                // SwitchoLights panel. It uses the same packet and stall handling as SoloGA1, but
                // each switch can be mapped to a different simulator function.
                if (switchoLights.IsEnabled())
                {
                    // As with SoloGA1, nothing below runs until a new packet arrives, and the flag
                    // is cleared first so the packet is handled once.
                    if (switchoLights.GetDevice().packetReceived) 
                    {
                        switchoLights.GetDevice().packetReceived = false;
                        if (totalRunningTime == totalRunningTimeAnt)
                        {
                            if (!switchoLightsSendData)
                            {
                                if (++switchoLightsSendDataCounter > 30)
                                {
                                    switchoLightsSendData = true;
                                    switchoLightsSendDataCounter = 0;
                                }
                            }
                        }
                        else
                        {
                            if (switchoLightsSendData)
                            {
                                // After an armed stall, dataAnt is cleared before UpdateData, as
                                // on the other panels.
                                switchoLights.dataAnt = null;
                                switchoLightsSendData = false;
                            }

                            switchoLightsSendDataCounter = 0;
                        }
        
                        // Processes the new packet before the per-switch Changed checks read from
                        // it.
                        switchoLights.UpdateData();
                        // Each switch has a target held in a static SwitchoLights Function
                        // setting. The switch statement sends that switch's own value to whichever
                        // simulator variable the setting names, and an unlisted Function value
                        // sends nothing.
                        if (switchoLights.PanelLightChanged())
                        {
                            // PanelLightFunction is static, so it is shared by every SwitchoLights
                            // instance. Changing it redirects this switch on the next change.
                            switch (SwitchoLights.PanelLightFunction)
                            {
                                // The default pairing: the panel light switch drives panelLight.
                                // The other cases let it stand in for any of the ten other
                                // functions.
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetPanelLight());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetPanelLight());
                                    break;
                            }
                        }
                        // Same routing for the beacon switch. If two switches map to the same
                        // function, both write that variable, and the one checked later in this
                        // order wins within a packet.
                        if (switchoLights.BeaconLightsChanged())
                        {
                            switch (SwitchoLights.BeaconLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    // The beacon switch on its own function. Other mappings send
                                    // GetBeaconLights to that variable instead.
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetBeaconLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetBeaconLights());
                                    break;
                            }
                        }
                        // Landing light switch, routed by LandingLightsFunction with the same
                        // eleven targets.
                        if (switchoLights.LandingLightsChanged())
                        {
                            switch (SwitchoLights.LandingLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetLandingLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetLandingLights());
                                    break;
                            }
                        }
                        // Taxi light switch, routed by TaxiLightsFunction.
                        if (switchoLights.TaxiLightsChanged())
                        {
                            switch (SwitchoLights.TaxiLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetTaxiLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetTaxiLights());
                                    break;
                            }
                        }
                        // Navigation light switch, routed by NavLightsFunction.
                        if (switchoLights.NavLightsChanged())
                        {
                            switch (SwitchoLights.NavLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetNavLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetNavLights());
                                    break;
                            }
                        }
                        // Strobe switch, routed by StrobeLightsFunction.
                        if (switchoLights.StrobeLightsChanged())
                        {
                            switch (SwitchoLights.StrobeLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetStrobeLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetStrobeLights());
                                    break;
                            }
                        }
                        // Recognition light switch. recognLights is reachable from any switch
                        // mapped to RecognLights, not only this one.
                        if (switchoLights.RecognLightsChanged())
                        {
                            switch (SwitchoLights.RecognLightsFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetRecognLights());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetRecognLights());
                                    break;
                            }
                        }
                        // Pitot heat switch, routed by PitotHeatFunction. It may also be mapped to
                        // any of the light or pump functions.
                        if (switchoLights.PitotHeatChanged())
                        {
                            switch (SwitchoLights.PitotHeatFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetPitotHeat());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetPitotHeat());
                                    break;
                            }
                        }
                        // The four fuel tank selector positions have fixed targets and bypass the
                        // Function mapping. Each is sent on its own change.
                        if (switchoLights.FuelTankSelectorLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelTankSelectorLeft, switchoLights.GetFuelTankSelectorLeft());
                        }
                        if (switchoLights.FuelTankSelectorRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelTankSelectorRight, switchoLights.GetFuelTankSelectorRight());
                        }
                        if (switchoLights.FuelTankSelectorCrossFeedLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelTankSelectorCrossFeedLeft, switchoLights.GetFuelTankSelectorCrossFeedLeft());
                        }
                        if (switchoLights.FuelTankSelectorCrossFeedRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelTankSelectorCrossFeedRight, switchoLights.GetFuelTankSelectorCrossFeedRight());
                        }
                        // Prop deice switch, routed by PropDeiceFunction. It is checked after the
                        // fuel selectors, so it runs later than pitot heat in this order.
                        if (switchoLights.PropDeiceChanged())
                        {
                            switch (SwitchoLights.PropDeiceFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetPropDeice());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetPropDeice());
                                    break;
                            }
                        }
                        // Left fuel pump switch, routed by FuelPumpLeftFunction.
                        if (switchoLights.FuelPumpLeftChanged())
                        {
                            switch (SwitchoLights.FuelPumpLeftFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetFuelPumpLeft());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetFuelPumpLeft());
                                    break;
                            }
                        }
                        // Right fuel pump switch, the last routed switch. When it shares a
                        // function with another switch, its value is the last one sent for a
                        // packet.
                        if (switchoLights.FuelPumpRightChanged())
                        {
                            switch (SwitchoLights.FuelPumpRightFunction)
                            {
                                case SwitchoLights.Function.PanelLight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.panelLight, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.BeaconLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.beaconLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.LandingLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.TaxiLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.taxiLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.NavLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.navLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.StrobeLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.strobeLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.RecognLights:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.recognLights, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.PitotHeat:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pitotHeat, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.FuelPumpLeft:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpLeft, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.FuelPumpRight:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.fuelPumpRight, switchoLights.GetFuelPumpRight());
                                    break;
                                case SwitchoLights.Function.PropDeice:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.propDeice, switchoLights.GetFuelPumpRight());
                                    break;
                            }
                        }
                    }
                }
                
                // Engine electrical panel. It uses the same packet and stall handling as the other
                // Switcho panels, and each switch is routed through a static
                // SwitchoEnginesElectricalSystem Function setting.
                if (switchoEnginesElectricalSystem.IsEnabled())
                {
                    if (switchoEnginesElectricalSystem.GetDevice().packetReceived) 
                    {
                        switchoEnginesElectricalSystem.GetDevice().packetReceived = false;
                        if (totalRunningTime == totalRunningTimeAnt)
                        {
                            if (!switchoEnginesElectricalSystemSendData)
                            {
                                if (++switchoEnginesElectricalSystemSendDataCounter > 30)
                                {
                                    switchoEnginesElectricalSystemSendData = true;
                                    switchoEnginesElectricalSystemSendDataCounter = 0;
                                }
                            }
                        }
                        else
                        {
                            if (switchoEnginesElectricalSystemSendData)
                            {
                                // After an armed stall, dataAnt is cleared before this packet is
                                // processed.
                                switchoEnginesElectricalSystem.dataAnt = null;
                                switchoEnginesElectricalSystemSendData = false;
                            }

                            switchoEnginesElectricalSystemSendDataCounter = 0;
                        }
                        

                        // Processes the new packet before the Changed checks below read from it.
                        switchoEnginesElectricalSystem.UpdateData();
                        // Nine possible targets: the two avionics buses, both alternators, the
                        // battery and the four turboprop start and auto-ignition functions. The
                        // switch's own value is sent to the one chosen. An unlisted Function value
                        // sends nothing.
                        if (switchoEnginesElectricalSystem.AvionicsBus1Changed())
                        {
                            // AvionicsBus1Function is static and shared with the other switch
                            // mappings, so any switch can be set to stand in for this bus.
                            switch (SwitchoEnginesElectricalSystem.AvionicsBus1Function)
                            {
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesElectricalSystem.GetAvionicsBus1());
                                    break;
                            }
                        }
                        
                        // Second avionics bus switch, routed by AvionicsBus2Function.
                        if (switchoEnginesElectricalSystem.AvionicsBus2Changed())
                        {
                            switch (SwitchoEnginesElectricalSystem.AvionicsBus2Function)
                            {
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesElectricalSystem.GetAvionicsBus2());
                                    break;
                            }
                        }
                        
                        // Left alternator switch, routed by LeftAlternatorFunction.
                        if (switchoEnginesElectricalSystem.LeftAlternatorChanged())
                        {
                            switch (SwitchoEnginesElectricalSystem.LeftAlternatorFunction)
                            {
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesElectricalSystem.GetLeftAlternator());
                                    break;
                            }
                        }
                        
                        // Battery switch, routed by BatteryFunction. Sending battery here also
                        // changes the BATTERY value that the backlight logic reads on later ticks.
                        if (switchoEnginesElectricalSystem.BatteryChanged())
                        {
                            switch (SwitchoEnginesElectricalSystem.BatteryFunction)
                            {
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1 , switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesElectricalSystem.GetBattery());
                                    break;
                            }
                        }
                        
                        // Right alternator switch, the last routed switch on this panel.
                        if (switchoEnginesElectricalSystem.RightAlternatorChanged())
                        {
                            switch (SwitchoEnginesElectricalSystem.RightAlternatorFunction)
                            {
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                                case SwitchoEnginesElectricalSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesElectricalSystem.GetRightAlternator());
                                    break;
                            }
                        }
                    }
                }
                
                // Engine ignition panel. It enables the X-Plane magneto timer on every tick it is
                // enabled, then processes a packet in the same way as the other Switcho panels.
                if (switchoEnginesIgnitionSystem.IsEnabled())
                {
                    // Runs after the SoloGA1 block, so it enables the timer again even if that
                    // block disabled it earlier in this tick.
                    if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                    {
                        VFConnectManager.currentGameEngine.EnableTimerMagnetos();
                    }

                    if (switchoEnginesIgnitionSystem.GetDevice().packetReceived) 
                    {
                        switchoEnginesIgnitionSystem.GetDevice().packetReceived = false;
                        if (totalRunningTime == totalRunningTimeAnt)
                        {
                            if (!switchoEnginesIgnitionSystemSendData)
                            {
                                if (++switchoEnginesIgnitionSystemSendDataCounter > 30)
                                {
                                    switchoEnginesIgnitionSystemSendData = true;
                                    switchoEnginesIgnitionSystemSendDataCounter = 0;
                                }
                            }
                        }
                        else
                        {
                            if (switchoEnginesIgnitionSystemSendData)
                            {
                                // After an armed stall, dataAnt is cleared before UpdateData.
                                switchoEnginesIgnitionSystem.dataAnt = null;
                                switchoEnginesIgnitionSystemSendData = false;
                            }

                            switchoEnginesIgnitionSystemSendDataCounter = 0;
                        }
                        
                        
                        // Processes the new packet before the turboprop and magneto checks read
                        // from it.
                        switchoEnginesIgnitionSystem.UpdateData();
                        // The turboprop switches are routed through
                        // SwitchoEnginesIgnitionSystem.Function, a separate enum from the
                        // electrical panel's, although it names the same nine targets.
                        if (switchoEnginesIgnitionSystem.TurboPropLeftEngineStartChanged())
                        {
                            switch (SwitchoEnginesIgnitionSystem.TurbopropLeftEngineStartFunction)
                            {
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineStart());
                                    break;
                            }
                        }
                        // Left auto-ignition switch, routed by
                        // TurbopropLeftEngineAutoIgnitionFunction.
                        if (switchoEnginesIgnitionSystem.TurboPropLeftEngineAutoIgnitionChanged())
                        {
                            switch (SwitchoEnginesIgnitionSystem.TurbopropLeftEngineAutoIgnitionFunction)
                            {
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropLeftEngineAutoIgnition());
                                    break;
                            }
                        }
                        // Right engine start switch, routed by TurbopropRightEngineStartFunction.
                        if (switchoEnginesIgnitionSystem.TurboPropRightEngineStartChanged())
                        {
                            switch (SwitchoEnginesIgnitionSystem.TurbopropRightEngineStartFunction)
                            {
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropRightEngineStart());
                                    break;
                            }
                        }
                        // Right auto-ignition switch, the last routed switch on this panel.
                        if (switchoEnginesIgnitionSystem.TurboPropRightEngineAutoIgnitionChanged())
                        {
                            switch (SwitchoEnginesIgnitionSystem.TurbopropRightEngineAutoIgnitionFunction)
                            {
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus1:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus1, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.AvionicsBus2:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.avionicsBus2, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.LeftAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.leftAlternator, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.Battery:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.battery, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.RightAlternator:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rightAlternator, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineStart, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropLeftEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropLeftEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineStart:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineStart, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                                case SwitchoEnginesIgnitionSystem.Function.TurbopropRightEngineAutoIgnition:
                                    VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.turbopropRightEngineAutoIgnition, switchoEnginesIgnitionSystem.GetTurbopropRightEngineAutoIgnition());
                                    break;
                            }
                        }
                        // Piston magneto positions have fixed targets. Each engine has four
                        // positions (right, left, both, start), each with its own Changed check
                        // and simulator variable.
                        if (switchoEnginesIgnitionSystem.MagnetoRightEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoRightEngineLeft, switchoEnginesIgnitionSystem.GetMagnetoRightEngineLeft());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoLeftEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoLeftEngineLeft, switchoEnginesIgnitionSystem.GetMagnetoLeftEngineLeft());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoBothEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoBothEngineLeft, switchoEnginesIgnitionSystem.GetMagnetoBothEngineLeft());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoStartEngineLeftChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoStartEngineLeft, switchoEnginesIgnitionSystem.GetMagnetoStartEngineLeft());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoRightEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoRightEngineRight, switchoEnginesIgnitionSystem.GetMagnetoRightEngineRight());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoLeftEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoLeftEngineRight, switchoEnginesIgnitionSystem.GetMagnetoLeftEngineRight());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoBothEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoBothEngineRight, switchoEnginesIgnitionSystem.GetMagnetoBothEngineRight());
                        }
                        if (switchoEnginesIgnitionSystem.MagnetoStartEngineRightChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.pistonMagnetoStartEngineRight, switchoEnginesIgnitionSystem.GetMagnetoStartEngineRight());
                        }
                    }
                }
                else
                {
                    // Without the ignition panel, the X-Plane magneto timer is turned off only
                    // when SoloGA1 is also disabled. This keeps it running for whichever of the
                    // two panels is active.
                    if (GameStatus.currentGameDetected == GameStatus.games.xplane && !soloGA1.IsEnabled())
                    {
                        VFConnectManager.currentGameEngine.DisableTimerMagnetos();
                    }
                }
                
                // SwitchoTrims panel. The gear LEDs are updated on every tick, and the switches
                // and trim wheels are handled only when a packet arrives.
                if (switchoTrims.IsEnabled())
                {
                    var NoseGear = VFData.GetFloat(VFData.VFVar.NOSE_GEAR);
                    var RightGear = VFData.GetFloat(VFData.VFVar.RIGHT_GEAR);
                    var LeftGear = VFData.GetFloat(VFData.VFVar.LEFT_GEAR);
                    // Gear LEDs follow the simulator's nose, right and left gear values before any
                    // packet check, so they stay current between packets.
                    switchoTrims.ManageLandingGearLeds(NoseGear, RightGear, LeftGear);
                    if (switchoTrims.GetDevice().packetReceived) 
                    {
                        switchoTrims.GetDevice().packetReceived = false;
                        if (totalRunningTime == totalRunningTimeAnt)
                        {
                            if (!switchoTrimsSendData)
                            {
                                if (++switchoTrimsSendDataCounter > 30)
                                {
                                    switchoTrimsSendData = true;
                                    switchoTrimsSendDataCounter = 0;
                                }
                            }
                        }
                        else
                        {
                            // After an armed stall, this panel also sets firstRun to true along
                            // with clearing dataAnt, so the next processed packet is marked as a
                            // first run.
                            if (switchoTrimsSendData)
                            {
                                switchoTrims.dataAnt = null;
                                switchoTrims.firstRun = true;
                                switchoTrimsSendData = false;
                            }

                            switchoTrimsSendDataCounter = 0;
                        }
                        
                        
                        // Processes the new packet before the Changed and Counter checks read from
                        // it.
                        switchoTrims.UpdateData();
                        if (switchoTrims.ParkingBrakeChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.parkingBrake, switchoTrims.GetParkingBrake());
                        }
                        if (switchoTrims.LandingGearChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingGear, switchoTrims.GetLandingGear());
                        }
                        if (switchoTrims.FlapsUpChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsUp, switchoTrims.GetFlapsUp());
                        }
                        if (switchoTrims.FlapsDownChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsDown, switchoTrims.GetFlapsDown());
                        }
                        if (switchoTrims.CowlFlapsLeftClosedChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsLeftClosed, switchoTrims.GetCowlFlapsLeftClosed());
                        }
                        if (switchoTrims.CowlFlapsLeftOpenChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsLeftOpen, switchoTrims.GetCowlFlapsLeftOpen());
                        }
                        if (switchoTrims.CowlFlapsRightClosedChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsRightClosed, switchoTrims.GetCowlFlapsRightClosed());
                        }
                        if (switchoTrims.CowlFlapsRightOpenChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.cowlFlapsRightOpen, switchoTrims.GetCowlFlapsRightOpen());
                        }
                        // Elevator trim has two routes. The Counter check sends
                        // GetElevTrimRefactored and the Changed check sends GetElevTrim, and both
                        // pass the panel's sensitivity and report a string to
                        // ElevtrimUpdateAction.
                        if (switchoTrims.ElevTrimCounter())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.elevTrim, switchoTrims.GetElevTrimRefactored(), switchoTrims.GetSensitivity());
                            // Reports the counter value as text. The default handler is empty, so
                            // nothing happens unless other code assigned one.
                            ElevtrimUpdateAction(switchoTrims.GetElevTrimCounter().ToString());
                            
                        }
                        if (switchoTrims.ElevTrimChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.elevTrim, switchoTrims.GetElevTrim(), switchoTrims.GetSensitivity());
                            ElevtrimUpdateAction(switchoTrims.GetElevatorTrimChanged().ToString());
                        }
                        // Rudder trim uses the same two routes as the elevator, with
                        // RuddertrimUpdateAction receiving the text.
                        if (switchoTrims.RudderTrimCounter())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrim, switchoTrims.GetRudderTrimRefactored(), switchoTrims.GetSensitivity());
                            RuddertrimUpdateAction(switchoTrims.GetRudderTrimCounter().ToString());
                        }
                        if (switchoTrims.RudderTrimChanged())
                        {
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrim, switchoTrims.GetRudderTrim(), switchoTrims.GetSensitivity());
                            RuddertrimUpdateAction(switchoTrims.GetRudderTrimChanged().ToString());
                        }
                        // Cleared after all checks for the packet, so firstRun is true for exactly
                        // one processed packet after a resync.
                        switchoTrims.firstRun = false;
                    }
                }
                // TQTrims. It lights the trim, flaps, detent, brake and gear LEDs from the
                // simulator, then sends lever and trim wheel inputs, and drives the trim motor
                // from the yoke switches or from the autopilot's trim movement.
                if (TqTrims.IsEnabled()) 
                {
                    // Maps trim -1 to 1 onto 28 to 0. For example, trim 0 gives 0 + 14.5 = 14.5,
                    // truncated to 14. Trim 0.5 gives -7 + 14.5 = 7.5, truncated to 7.
                    rudderTrim = ((int)(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) * -14 + 14.5));
                    // On FS2020 the step is recomputed. Aircraft in AircraftInvertedRudderTrim
                    // keep the -14 factor and all others use +14, which mirrors the LEDs: trim 0.5
                    // gives 21 instead of 7.
                    if (GameStatus.currentGameDetected == GameStatus.games.fs2020)
                    {
                        if (GameFS2020.AircraftInvertedRudderTrim.Contains(GameFS2020.AtcModel))
                        {
                            rudderTrim = ((int)(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) * - 14 + 14.5));
                        }
                        else
                            rudderTrim = ((int)(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) *   14 + 14.5));
                    }

                    for (int i = 0; i < 16; i++)
                    {
                        // An even step lights LED step/2. An odd step also lights the next LED.
                        // For example, 14 lights LED 7 only, 7 lights LEDs 3 and 4, and 15 lights
                        // LEDs 7 and 8.
                        rudderLeds[i] = (rudderTrim / 2 == i) || ( (rudderTrim > 7) && (rudderTrim / 2 + 1) == i && ((rudderTrim % 2) != 0)) || (rudderTrim / 2 < 7 && (rudderTrim / 2 + 1) == i && ((rudderTrim % 2) != 0));
                    }
                    // Packs the 16 bools into two bytes for the strip. The bool array is also kept
                    // and sent on its own.
                    rudderLedsBytes = ConvertToByteArray(rudderLeds);

                    // The aileron trim step uses the -14 factor on every simulator. Only rudder
                    // trim has the FS2020 aircraft check.
                    aileronTrim = ((int)(VFData.GetFloat(VFData.VFVar.AILERON_TRIM) * -14 + 14.5));
                    for (int i = 0; i < 16; i++)
                    {
                        aileronLeds[i] = (aileronTrim / 2 == i) || ( (aileronTrim > 7) && (aileronTrim / 2 + 1) == i && ((aileronTrim % 2) != 0)) || (aileronTrim / 2 < 7 && (aileronTrim / 2 + 1) == i && ((aileronTrim % 2) != 0));
                    }
                    aileronLedsBytes = ConvertToByteArray(aileronLeds);

                    // FLAPS_DEPLOY_VALUE scaled by 14 gives the LED index that flapsObj targets.
                    float flapsPosition = VFData.GetFloat(VFData.VFVar.FLAPS_DEPLOY_VALUE);
                    // Above 0.5, except exactly 0.99, the index is floored. Otherwise it is
                    // ceiled. For example, 0.3 × 14 = 4.2 gives 5, 0.75 × 14 = 10.5 gives 10, 0.99
                    // gives 13.86 ceiled to 14, and 1.0 gives 14.
                    flapsObj = ((flapsPosition > 0.5) && (flapsPosition != 0.99f)) ? 
                        (int)Math.Floor((double)(flapsPosition * 14)) : 
                        (int)Math.Ceiling((double)(flapsPosition*14));
                    // Recomputed every tick. A difference of 0 leaves flapsCurrent and flapsTime
                    // untouched.
                    flapsDiff = flapsObj-flapsCurrent;
                    if (flapsDiff != 0) 
                    {
                        // A step is taken only when more than 0.5 of TOTAL_RUNNING_TIME has passed
                        // since the last step. With a stalled clock, the LED stays where it is.
                        if ((totalRunningTime-flapsTime)>0.5)
                        {
                            if (flapsDiff > 0) 
                            {
                                // Steps one LED toward the target, or lands on it when one step
                                // away. For example, going from 0 to 5 shows 1, 2, 3, 4, 5 over
                                // five intervals.
                                flapsCurrent = (flapsDiff > 1) ? (flapsCurrent + 1) : flapsObj;
                            } 
                            else 
                            {
                                // The same walk downward: -3 becomes -2, then -1, then the LED
                                // lands on flapsObj.
                                flapsCurrent = (flapsDiff < -1) ? (flapsCurrent - 1) : flapsObj;
                            }
                            flapsTime=totalRunningTime;
                        }
                    }

                    // Exactly one flaps LED is lit, at flapsCurrent. Index 15 is never reached by
                    // the computed values.
                    for (int i = 0; i < 16; i++)
                    {
                        flapsLeds[i] = (flapsCurrent == i);
                    }
                    flapsLedsBytes = ConvertToByteArray(flapsLeds);

                    // With BUS_VOLTS, GEN1_AMPS and GEN2_AMPS all 0, the trim and flaps LEDs are
                    // blanked just before sending. The computed steps, including flapsCurrent,
                    // keep updating underneath, so power restored shows the current position at
                    // once.
                    if (VFData.GetFloat(VFData.VFVar.BUS_VOLTS) == 0 &&
                        VFData.GetFloat(VFData.VFVar.GEN1_AMPS) == 0 &&
                        VFData.GetFloat(VFData.VFVar.GEN2_AMPS) == 0)
                    {
                        Array.Clear(rudderLedsBytes, 0, rudderLedsBytes.Length);
                        Array.Clear(aileronLedsBytes, 0, aileronLedsBytes.Length);
                        Array.Clear(flapsLedsBytes, 0, flapsLedsBytes.Length);
                        Array.Clear(rudderLeds, 0, rudderLeds.Length);
                        Array.Clear(aileronLeds, 0, aileronLeds.Length);
                        Array.Clear(flapsLeds, 0, flapsLeds.Length);
                    }

                    // Each LED group is sent in both forms, packed bytes and bools, on every tick
                    // regardless of change.
                    DeviceManager.GetTQTrims().SendAileronTrimLeds(aileronLedsBytes);
                    DeviceManager.GetTQTrims().SendAileronTqTrimsPage(aileronLeds);
                    DeviceManager.GetTQTrims().SendRudderTrimLeds(rudderLedsBytes);
                    DeviceManager.GetTQTrims().SendRudderTqTrimsPage(rudderLeds);
                    DeviceManager.GetTQTrims().SendFlapsPositionLeds(flapsLedsBytes);
                    DeviceManager.GetTQTrims().SendFlapsPositionLedsTqTrimsPage(flapsLeds);

                    // Stores the elevator trim sample for this tick, then advances the index.
                    // Index 49 wraps to 0.
                    valuesElev[currentIndexElev] = VFData.GetFloat(VFData.VFVar.ELEV_TRIM);
                    currentIndexElev = (currentIndexElev + 1) % bufferSize;

                    // The annunciator value is cast to byte, dropping any fraction. For example,
                    // 1.0 lights the LED and 0 turns it off.
                    DeviceManager.GetTQTrims().sendParkingBrakeLed((byte)VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN));
                    // The trim indicator takes the raw ELEV_TRIM value with a scale of 1.0, both
                    // for the device and for its separate indicator method.
                    DeviceManager.GetTQTrims().sendElevTrimPosition(VFData.GetFloat(VFData.VFVar.ELEV_TRIM), 1.0d);
                    
                    DeviceManager.GetTQTrims().SendElevatorTrimIndicatorTqTrimsPage(VFData.GetFloat(VFData.VFVar.ELEV_TRIM), 1.0d);
                    
                    // Detent LEDs receive FLAP_DETENTS + 1, so detent 0 is sent as 1 and detent 2
                    // as 3. The cast to short truncates any fraction.
                    DeviceManager.GetTQTrims().SendFlapsDetentsLeds((short)(VFData.GetFloat(VFData.VFVar.FLAP_DETENTS)+1));
                    DeviceManager.GetTQTrims().SendFlapsDetentsLedsTqTrimsPage((short)(VFData.GetFloat(VFData.VFVar.FLAP_DETENTS)+1));
                    var NoseGear = VFData.GetFloat(VFData.VFVar.NOSE_GEAR);
                    var RightGear = VFData.GetFloat(VFData.VFVar.RIGHT_GEAR);
                    var LeftGear = VFData.GetFloat(VFData.VFVar.LEFT_GEAR);
                    // Gear LEDs need bus volts or either generator above 0, and are sent dark
                    // otherwise. Arguments go right, nose, left, an order that differs from the
                    // radios panel's left, right, nose.
                    if (GameStatus.currentGameDetected == GameStatus.games.fs2020)
                    {
                        if ((VFData.GetFloat(VFData.VFVar.BUS_VOLTS) > 0 || 
                             VFData.GetFloat(VFData.VFVar.GEN1_AMPS) > 0 ||
                             VFData.GetFloat(VFData.VFVar.GEN2_AMPS) > 0))
                        {
                            // On FS2020 an aircraft without retractable gear shows all three gear
                            // LEDs lit while powered.
                            if (VFData.GetFloat(VFData.VFVar.HAS_RETRACTABLE_GEAR) != 0)
                                DeviceManager.GetTQTrims().sendLGearLeds((float)RightGear, (float)NoseGear, (float)LeftGear);
                            else
                                DeviceManager.GetTQTrims().sendLGearLeds(1, 1, 1);
                        }
                        else
                            DeviceManager.GetTQTrims().sendLGearLeds(0, 0, 0);
                    }
                    else
                    {
                        // Other simulators always send the three gear values while powered,
                        // without the retractable gear check.
                        if ((VFData.GetFloat(VFData.VFVar.BUS_VOLTS) > 0 || 
                             VFData.GetFloat(VFData.VFVar.GEN1_AMPS) > 0 ||
                             VFData.GetFloat(VFData.VFVar.GEN2_AMPS) > 0))
                        {
                            DeviceManager.GetTQTrims().sendLGearLeds((float)RightGear, (float)NoseGear, (float)LeftGear);
                        }
                        else
                            DeviceManager.GetTQTrims().sendLGearLeds(0, 0, 0);
                    }
                    
                    // The parking brake lever on TQTrims is compared with the simulator's
                    // annunciator. When they differ, the lever's state is sent, so the simulator
                    // is brought in line with the lever on every tick until the two match.
                    if (Convert.ToInt16(TqTrims.ParkingBrake) != VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN))
                    {
                        // An annunciator value of exactly 99 leaves timer_callback at once.
                        // Landing gear, flaps, trims, radios and the totalRunningTimeAnt update
                        // are all skipped on those ticks.
                        if (VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) == 99f)
                        {
                            return;
                        }
                       VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.parkingBrake, TqTrims.GetParkingBrake());
                    }

                    // Landing gear uses the same lever-versus-annunciator comparison, keyed on
                    // GEAR_DOWN_ANN, but has no early return.
                    if (Convert.ToInt16(TqTrims.LandingGearDown) != VFData.GetFloat(VFData.VFVar.GEAR_DOWN_ANN))
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.landingGear, TqTrims.GetLandingGear());
                    }
                    // Flaps up and down levers are sent only on change, unlike the brake and gear,
                    // which are compared with the simulator's state.
                    if (TqTrims.FlapsUpChanged())
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsUp, TqTrims.GetFlapsUp());
                    }
                    if (TqTrims.FlapsDownChanged())
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.flapsDown, TqTrims.GetFlapsDown());
                    }
                    // Trim wheel inputs are sent to the simulator only while the autopilot is off.
                    // With it on, the block further down instead moves the wheel to follow the
                    // simulator.
                    if (VFData.GetFloat(VFData.VFVar.AUTOPILOT_MASTER) == 0)
                    {
                        if (TqTrims.ElevTrimCounter())
                        {
                            // Sensitivity is set per simulator. X-Plane and Prepar3D have their
                            // own settings, and any other detected simulator uses the Msfs one.
                            float sensivity;
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                sensivity = TqTrims.ElevatorTrimSensitivityXplane;
                            else if (GameStatus.currentGameDetected == GameStatus.games.prepar3d)
                                sensivity = TqTrims.ElevatorTrimSensitivityPrepard;
                            else
                                sensivity = TqTrims.ElevatorTrimSensitivityMsfs;
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.elevTrim, TqTrims.GetElevTrimRefactored(), sensivity);
                        }
                    }
                    
                    // A second check of the same AUTOPILOT_MASTER value guards rudder and aileron
                    // trim and the yoke-driven trim motor.
                    if (VFData.GetFloat(VFData.VFVar.AUTOPILOT_MASTER) == 0)
                    {
                        if (TqTrims.RudderTrimCounter())
                        {
                            float sensivity;
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                sensivity = TqTrims.RudderTrimSensitivityXplane;
                            else if (GameStatus.currentGameDetected == GameStatus.games.prepar3d)
                                sensivity = TqTrims.RudderTrimSensitivityPrepard;
                            else
                                sensivity = TqTrims.RudderTrimSensitivityMsfs;
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.rudderTrim, TqTrims.GetRudderTrimRefactored(), sensivity);
                        }
                        // Aileron trim from the wheel follows the same per-simulator sensitivity
                        // choice as rudder trim.
                        if (TqTrims.AileronTrimCounter())
                        {
                            float sensivity;
                            if (GameStatus.currentGameDetected == GameStatus.games.xplane)
                                sensivity = TqTrims.AileronTrimSensitivityXplane;
                            else if (GameStatus.currentGameDetected == GameStatus.games.prepar3d)
                                sensivity = TqTrims.AileronTrimSensitivityPrepard;
                            else
                                sensivity = TqTrims.AileronTrimSensitivityMsfs;
                            VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.aileronTrim, TqTrims.GetAileronTrimRefactored(), sensivity);
                        }

                        // The yoke's pitch trim switches drive the TQTrims trim motor at speed 2,
                        // and up wins when both are set. These fields keep the last values the
                        // yoke block read.
                        if (pitchTrimUp)
                        {
                            DeviceManager.GetTQTrims().ElevatorTrimUp(2);
                            elecTrimOn = true;
                        }
                        else if (pitchTrimDown)
                        {
                            DeviceManager.GetTQTrims().ElevatorTrimDn(2);
                            elecTrimOn = true;
                        }
                        else
                        {
                            DeviceManager.GetTQTrims().ElevatorTrimStop();
                            // On release the motor is stopped on every tick. elecTrimOn is cleared
                            // 100 ms later, and the discarded task lets the tick continue at once.
                            if (elecTrimOn)
                                _=DelayedSetElecTrimOff();
                        }
                    }
                    else if (VFData.GetFloat(VFData.VFVar.AUTOPILOT_MASTER) == 1 && VFData.GetFloat(VFData.VFVar.PAUSE) == 0)
                    {
                        // With the autopilot on and the simulator not paused, the trim wheel
                        // follows the simulator's elevator trim. currentElevTrim is sampled only
                        // here.
                        currentElevTrim = VFData.GetFloat(VFData.VFVar.ELEV_TRIM);
                        // Percentage change per tick relative to the last sample. For example,
                        // from 0.200 to 0.201 gives |0.001 / 0.200| × 100 = 0.5.
                        trimDisp = lastElevTrim != 0 ? Math.Abs(((currentElevTrim - lastElevTrim) / lastElevTrim) * 100) : 0;
                    
                        // Rounded to three decimals. A change below 0.0005 counts as 0 and sends
                        // no direction, even when trimDisp is large.
                        double delta = Math.Round((currentElevTrim - lastElevTrim), 3);

                        // The motor stops only when this tick's change is at most 0.1 and the
                        // previous tick's was below 0.1. A single quiet tick after movement keeps
                        // the last command running.
                        if (trimDisp <= 0.1 && lastTrimDisp < 0.1)
                            DeviceManager.GetTQTrims().ElevatorTrimStop();
                        else
                        {

                            // Speed bands: above 0.1 up to 0.4 gives 1, up to 0.8 gives 2, up to 4
                            // gives 3, and anything above 4 gives 4. At 0.1 or below, reached when
                            // only the previous tick moved, speed keeps its old value. With the
                            // 0.5 example above, speed is 2.
                            if (trimDisp > 0.1 && trimDisp <= 0.4)
                                speed = 1;
                            else if (trimDisp > 0.4 && trimDisp <= 0.8)
                                speed = 2;
                            else if (trimDisp > 0.8 && trimDisp <= 4)
                                speed = 3;
                            else if (trimDisp > 4 && trimDisp <= 8.5)
                                speed = 4;
                            else if (trimDisp > 8.5)
                                speed = 4;

                            // The sign of the rounded delta picks the direction. A positive delta
                            // moves the wheel up at the chosen speed.
                            if (delta > 0)
                                DeviceManager.GetTQTrims().ElevatorTrimUp(speed);
                            else if (delta < 0)
                                DeviceManager.GetTQTrims().ElevatorTrimDn(speed);
                        }

                        // Updated only in this branch, so while the autopilot is off it keeps the
                        // value from the last autopilot tick.
                        lastTrimDisp = trimDisp;
                    }
                    
                    
                    // A paused simulator stops the motor on every tick, whatever the autopilot
                    // state.
                    if (VFData.GetFloat(VFData.VFVar.PAUSE) == 1)
                        DeviceManager.GetTQTrims().ElevatorTrimStop();
                    
                    // Runs every TQTrims tick. Outside the autopilot branch it copies a stale
                    // currentElevTrim, so the first autopilot tick compares against the last value
                    // sampled there.
                    lastElevTrim = currentElevTrim;
                }
                // SwitchoRadios. It pushes autopilot, radio, trim and annunciator state to the
                // panel, then sends the panel's buttons, knob changes and receiver toggles back to
                // the simulator.
                if (switchoRadios.IsEnabled())
                {
                    // Blocks the UI thread for 80 ms on every tick the panel is enabled. That tick
                    // takes longer than the 32 ms interval, and the other timers and the UI wait
                    // for it.
                    System.Threading.Thread.Sleep(80);
                    // Normal operation pushes all simulator values. While UpdateRequested is set,
                    // the tick runs the firmware update sequence instead.
                    if (!switchoRadios.UpdateRequested)
                    {
                        // The firmware version is refreshed first, then every display and LED
                        // value is sent on every tick, not only when it changes.
                        switchoRadios.UpdateFirmwareVersion();
                        switchoRadios.UpdateAPStatus(VFData.GetFloat(VFData.VFVar.AUTOPILOT_MASTER));
                        switchoRadios.UpdateFDStatus(VFData.GetFloat(VFData.VFVar.FD_STATUS));
                        switchoRadios.UpdateYD(VFData.GetFloat(VFData.VFVar.YAW_DAMPER_ANN));
                        switchoRadios.UpdateAT(VFData.GetFloat(VFData.VFVar.AUTOTHROTTLE));
                        switchoRadios.UpdateFLC(VFData.GetFloat(VFData.VFVar.FLC_STATUS));
                        switchoRadios.UpdateVS(VFData.GetFloat(VFData.VFVar.VS_STATUS));
                        switchoRadios.UpdateHDG(VFData.GetFloat(VFData.VFVar.HDG_STATUS));
                        switchoRadios.UpdateALT(VFData.GetFloat(VFData.VFVar.ALT_STATUS));
                        switchoRadios.UpdateNAV(VFData.GetFloat(VFData.VFVar.NAV_STATUS));
                        switchoRadios.UpdateBC(VFData.GetFloat(VFData.VFVar.BC_NAV_STATUS));
                        switchoRadios.UpdateVNAV(VFData.GetFloat(VFData.VFVar.VNAV_STATUS));
                        switchoRadios.UpdateAPAirspeed(VFData.GetFloat(VFData.VFVar.AP_AIRSPEED));
                        switchoRadios.UpdateAPAltitude(VFData.GetFloat(VFData.VFVar.AP_ALTITUDE));
                        switchoRadios.UpdateAircraftAltitude(VFData.GetFloat(VFData.VFVar.AIRCRAFT_ALTITUDE));
                        switchoRadios.UpdateAPVS(VFData.GetFloat(VFData.VFVar.AP_VS));
                        switchoRadios.UpdateBaroSetting(VFData.GetFloat(VFData.VFVar.BARO_SETTING));
                        switchoRadios.UpdateGyro(VFData.GetFloat(VFData.VFVar.GYRO));
                        switchoRadios.UpdateHeading(VFData.GetFloat(VFData.VFVar.HEADING));
                        // Both course values go in one call, CRS1 then CRS2.
                        switchoRadios.UpdateCRS(VFData.GetFloat(VFData.VFVar.CRS1),VFData.GetFloat(VFData.VFVar.CRS2));
                        switchoRadios.UpdateHDGValue(VFData.GetFloat(VFData.VFVar.AP_HDG_VALUE));
                        switchoRadios.UpdateFlapsDetents(VFData.GetFloat(VFData.VFVar.FLAP_DETENTS));
                        switchoRadios.UpdateFlapsValue(VFData.GetFloat(VFData.VFVar.FLAPS_DEPLOY_VALUE));
                        // Gear values go left, right, nose here, an order that differs from the
                        // TQTrims gear call above.
                        switchoRadios.UpdateLandingGearLeds(VFData.GetFloat(VFData.VFVar.LEFT_GEAR),VFData.GetFloat(VFData.VFVar.RIGHT_GEAR),VFData.GetFloat(VFData.VFVar.NOSE_GEAR));
                        switchoRadios.UpdateCOM1Freq(VFData.GetFloat(VFData.VFVar.COM1_FREQ));
                        switchoRadios.UpdateCOM1StbyFreq(VFData.GetFloat(VFData.VFVar.COM1_STBY_FREQ));
                        switchoRadios.UpdateCOM2Freq(VFData.GetFloat(VFData.VFVar.COM2_FREQ));
                        switchoRadios.UpdateCOM2StbyFreq(VFData.GetFloat(VFData.VFVar.COM2_STBY_FREQ));
                        switchoRadios.UpdateNAV1Freq(VFData.GetFloat(VFData.VFVar.NAV1_FREQ));
                        switchoRadios.UpdateNAV1StbyFreq(VFData.GetFloat(VFData.VFVar.NAV1_STBY_FREQ));
                        switchoRadios.UpdateNAV2Freq(VFData.GetFloat(VFData.VFVar.NAV2_FREQ));
                        switchoRadios.UpdateNAV2StbyFreq(VFData.GetFloat(VFData.VFVar.NAV2_STBY_FREQ));
                        switchoRadios.UpdateNAV1DME(VFData.GetFloat(VFData.VFVar.NAV1_DME_DIST),VFData.GetFloat(VFData.VFVar.NAV1_DME_SPEED),VFData.GetFloat(VFData.VFVar.NAV1_DME_TIME));
                        switchoRadios.UpdateNAV2DME(VFData.GetFloat(VFData.VFVar.NAV2_DME_DIST),VFData.GetFloat(VFData.VFVar.NAV2_DME_SPEED),VFData.GetFloat(VFData.VFVar.NAV2_DME_TIME));
                        switchoRadios.UpdateXPDRCode(VFData.GetFloat(VFData.VFVar.XPDR_CODE));
                        switchoRadios.UpdateXPDRMode(VFData.GetFloat(VFData.VFVar.XPDR_MODE));
                        switchoRadios.UpdateADFFreq(VFData.GetFloat(VFData.VFVar.ADF_FREQ));
                        switchoRadios.UpdateADFStbyFreq(VFData.GetFloat(VFData.VFVar.ADF_STBY_FREQ));
                        switchoRadios.UpdateAileronTrim(VFData.GetFloat(VFData.VFVar.AILERON_TRIM));
                        switchoRadios.UpdateElevatorTrim(VFData.GetFloat(VFData.VFVar.ELEV_TRIM));
                        switchoRadios.UpdateRudderTrim(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM));
                        switchoRadios.UpdateCOM1AudioReceiver(VFData.GetFloat(VFData.VFVar.COM1));
                        switchoRadios.UpdateCOM2AudioReceiver(VFData.GetFloat(VFData.VFVar.COM2));
                        switchoRadios.UpdateNAV1AudioReceiver(VFData.GetFloat(VFData.VFVar.NAV1));
                        switchoRadios.UpdateNAV2AudioReceiver(VFData.GetFloat(VFData.VFVar.NAV2));
                        switchoRadios.UpdateDMEAudioReceiver(VFData.GetFloat(VFData.VFVar.DME));
                        switchoRadios.UpdateMKRAudioReceiver(VFData.GetFloat(VFData.VFVar.MKR));
                        switchoRadios.UpdateADFAudioReceiver(VFData.GetFloat(VFData.VFVar.ADF));
                        switchoRadios.UpdateInnerMarker(VFData.GetFloat(VFData.VFVar.INNER_MARKER));
                        switchoRadios.UpdateMiddleMarker(VFData.GetFloat(VFData.VFVar.MIDDLE_MARKER));
                        switchoRadios.UpdateOuterMarker(VFData.GetFloat(VFData.VFVar.OUTER_MARKER));
                        switchoRadios.UpdateOilLowPressureAnn(VFData.GetFloat(VFData.VFVar.OIL_LOW_PRESS_ANN));
                        switchoRadios.UpdateFuelLowPressureAnn(VFData.GetFloat(VFData.VFVar.FUEL_LOW_PRESS_ANN));
                        switchoRadios.UpdateLowVoltageAnn(VFData.GetFloat(VFData.VFVar.LOW_VOLTAGE_ANN));
                        switchoRadios.UpdateGeneratorFailureAnn(VFData.GetFloat(VFData.VFVar.GEN_FAILURE_ANN));
                        switchoRadios.UpdateGearUnsafeAnn(VFData.GetFloat(VFData.VFVar.GEAR_UNSAFE_ANN));
                        switchoRadios.UpdateGearDownAnn(VFData.GetFloat(VFData.VFVar.GEAR_DOWN_ANN));
                        switchoRadios.UpdateLowFuelAnn(VFData.GetFloat(VFData.VFVar.LOW_FUEL_ANN));
                        switchoRadios.UpdateLowVacuumAnn(VFData.GetFloat(VFData.VFVar.VACUUM_FAIL_ANN));
                        switchoRadios.UpdateParkingBrakeAnn(VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN));
                        switchoRadios.UpdateConfigBaroUnits(VFData.GetFloat(VFData.VFVar.RADIOS_BARO_UNITS));
                        
                        // Runs after all outputs. The button, Changed and receiver fields below
                        // are read after it.
                        switchoRadios.UpdateInputData();
                    }
                    else
                    {
                        // Firmware update steps run in this order on the same tick: respond to the
                        // request, send the file, signal the end, then wait for completion.
                        switchoRadios.ResponseFirmwareUpdateRequested();
                        switchoRadios.SendFirmwareUpdateFile();
                        switchoRadios.ResponseFirmwareUpdateEnded();
                        switchoRadios.AwaitForUpdateCompleted();
                    }

                    // Each panel button whose field reads 1 sends 1 to its simulator command on
                    // every tick it stays 1.
                    if (switchoRadios.AutopilotMasterButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.AutopilotMaster, 1);
                    }
                    if (switchoRadios.FDButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.FlightDirector, 1);
                    }
                    if (switchoRadios.YDButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.YawDamper, 1);
                    }
                    if (switchoRadios.ATButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.Autothrottle, 1);
                    }
                    if (switchoRadios.HDGButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APHDGBtn, 1);
                    }
                    if (switchoRadios.FLCButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.LVLChangeBtn, 1);
                    }
                    if (switchoRadios.UPButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APVSUp, 1);
                    }
                    if (switchoRadios.DNButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APVSDn, 1);
                    }
                    if (switchoRadios.NAVButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APNAVBtn, 1);
                    }
                    if (switchoRadios.VNAVButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APVNAVBtn, 1);
                    }
                    if (switchoRadios.APRButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APAPRBtn, 1);
                    }
                    if (switchoRadios.REVButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APREVBtn, 1);
                    }
                    if (switchoRadios.ALTButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APALTBtn, 1);
                    }
                    if (switchoRadios.VSButton == 1)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APVSBtn, 1);
                    }
                    
                    // The knob values below, autopilot settings and radio frequencies, are sent
                    // only when the panel's matching Changed flag is set.
                    if (switchoRadios.APHDGChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APHdg, switchoRadios.APHeading);
                    }
                    if (switchoRadios.APAltitudeChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APAltitude, switchoRadios.APAltitude);
                    }
                    if (switchoRadios.APIASChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APIAS, switchoRadios.APIAS);
                    }
                    if (switchoRadios.BaroSettingChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.BaroSetting, switchoRadios.BaroSetting);
                    }
                    if (switchoRadios.GyroChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.Gyro, switchoRadios.GyroSetting);
                    }
                    if (switchoRadios.APCRS1Changed)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APCRS1, switchoRadios.APCourseNAV1);
                    }
                    if (switchoRadios.APCRS2Changed)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.APCRS2, switchoRadios.APCourseNAV2);
                    }
                    if (switchoRadios.COM1FreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM1ActiveFreq, switchoRadios.COM1ActiveFreq);
                    }
                    if (switchoRadios.COM1StbyFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM1StandbyFreq, switchoRadios.COM1StandbyFreq);
                    }
                    if (switchoRadios.COM2FreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM2ActiveFreq, switchoRadios.COM2ActiveFreq);
                    }
                    if (switchoRadios.COM2StbyFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM2StandbyFreq, switchoRadios.COM2StandbyFreq);
                    }
                    if (switchoRadios.NAV1FreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV1ActiveFreq, switchoRadios.NAV1ActiveFreq);
                    }
                    if (switchoRadios.NAV1StbyFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV1StandbyFreq, switchoRadios.NAV1StandbyFreq);
                    }
                    if (switchoRadios.NAV2FreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV2ActiveFreq, switchoRadios.NAV2ActiveFreq);
                    }
                    if (switchoRadios.NAV2StbyFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV2StandbyFreq, switchoRadios.NAV2StandbyFreq);
                    }
                    if (switchoRadios.ADFFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.ADFActiveFreq, switchoRadios.ADFActiveFreq);
                    }
                    if (switchoRadios.ADFStbyFreqChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.ADFStandbyFreq, switchoRadios.ADFStandbyFreq);
                    }
                    
                    // The transponder code and status follow the same change-flag pattern as the
                    // frequencies.
                    if (switchoRadios.XPDRChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.XPDRCode, switchoRadios.XPDR);
                    }
                    if (switchoRadios.XPDRStatusChanged)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.XPDRStatus, switchoRadios.XPDRStatus);
                    }
                    
                    
                    // Audio receiver selections send 1 on every tick their flag is true. There is
                    // no send when a flag is false.
                    if (switchoRadios.COM1Receiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM1Receiver, 1);
                    }
                    if (switchoRadios.COM2Receiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.COM2Receiver, 1);
                    }
                    if (switchoRadios.NAV1Receiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV1Receiver, 1);
                    }
                    if (switchoRadios.NAV2Receiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.NAV2Receiver, 1);
                    }
                    if (switchoRadios.DMEReceiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.DMEReceiver, 1);
                    }
                    if (switchoRadios.MKRReceiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.MKRReceiver, 1);
                    }
                    if (switchoRadios.ADFReceiver)
                    {
                        VFConnectManager.currentGameEngine.setVariable(VFConnectGame.Variable.ADFReceiver, 1);
                    }
                }
                // Stored at the end of the engine block, so the next tick's stall tests compare
                // against this tick. Any early return above leaves it unchanged, and the next tick
                // then compares against an older value.
                totalRunningTimeAnt = totalRunningTime;
            }
        }
        
        /// <summary>
        /// Packs bools into bytes, eight per byte, with bools[i] going to bit i % 8 of byte i / 8.
        /// </summary>
        public static byte[] ConvertToByteArray(bool[] bits)
        {
            // BitArray copies the bool array in order, so bits[0] becomes the lowest bit of the
            // first byte.
            BitArray bitArray = new BitArray(bits);
            // Integer division drops any partial byte. 16 bools give 2 bytes, while 10 bools would
            // give 1 byte and lose the last two values.
            byte[] byteArray = new byte[bitArray.Length / 8];
            // CopyTo writes the lowest bits first. For example, with bools 3 and 4 true, byte 0 is
            // 0x18 (24).
            bitArray.CopyTo(byteArray, 0);
            return byteArray;
        }
    }
}
