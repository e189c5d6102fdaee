/*
 * Talks to the trim and throttle-quadrant HID device by opening its stream, reading input reports
 * in a continuous asynchronous loop, and sending short output reports for the trim needle, LEDs
 * and needle calibration. Each read lands in one shared byte buffer, which UpdateValues decodes
 * into trim counts and switch flags. UpdateValues also copies those values onto the panel page and
 * calibration page view models when they are set. Callers then poll the *Changed methods and the
 * three trim counter methods, which keep their own previous values and filter wheel jitter. Every
 * output report starts with a zero report-ID byte, and write failures are swallowed, so a lost
 * device never throws to callers.
 */
using HidSharp;

using Newtonsoft.Json.Linq;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using VFConnect.Models;

using CylaBex.VFConnect.Models;
using CylaBex.Workers;


using ZalneRix.LogicAplication;
using ZalneRix.ViewModels;

namespace CylaBex.VFDevices
{
    /// <summary>
    /// The enabled and connected flags come from VFDevice. The LED senders check enabled, and the
    /// read loop checks connected.
    /// </summary>
    public class TQTrims : VFDevice
    {
        public const int ProductId = 0x1110;

        /// <summary>
        /// Bounds for the needle command built in sendElevTrimPosition. Its centre value 1890 lies
        /// halfway between them, 340 from each end.
        /// </summary>
        public const int MinElevatorTrimIndicator = 1550;
        public const int MaxElevatorTrimIndicator = 2230;

        public HidDevice dev;
        public DeviceStream deviceStream;
        /// <summary>
        /// Input report buffer. BeginRead fills it, and UpdateValues decodes it in the callback.
        /// Offsets 3 to 6 must exist, so even the device-less constructor allocates 13 bytes.
        /// </summary>
        private byte[] bytes;
        public TqTrimsPageViewModel CurrentPageViewModel { get; set; }
        public TqTrimsCalibrationPageViewModel CurrentCalibrationPageViewModel { get; set; }

        TrimCounter ElevatorTrimsCounter;
        TrimCounter RudderTrimsCounter;
        TrimCounter AileronTrimsCounter;

        public float ElevatorTrimSensitivityXplane { get; set; } = 0.2f;
        public float AileronTrimSensitivityXplane { get; set; } = 1f;
        public float RudderTrimSensitivityXplane { get; set; } = 0.2f;

        public float ElevatorTrimSensitivityMsfs { get; set; } = 1f;
        public float AileronTrimSensitivityMsfs { get; set; } = 2f;
        public float RudderTrimSensitivityMsfs { get; set; } = 0.3f;

        public float ElevatorTrimSensitivityPrepard { get; set; } = 0.4f;
        public float AileronTrimSensitivityPrepard { get; set; } = 2f;
        public float RudderTrimSensitivityPrepard { get; set; } = 0.3f;


        /// <summary>
        /// Builds an instance with no device: dev and deviceStream stay null. Senders guarded by
        /// dev?. skip their write. The calibration senders hit a null stream, and their catch
        /// swallows the error.
        /// </summary>
        public TQTrims()
        {
            enabled = false;
            connected = false;
            bytes = new byte[13];
            ElevatorTrimsCounter = new TrimCounter();
            RudderTrimsCounter = new TrimCounter();
            AileronTrimsCounter = new TrimCounter();
        }

        /// <summary>
        /// Order matters here. The stream must be open before EnableElevatorTrim writes, and bytes
        /// must be sized before the first decode and the first BeginRead start the read loop.
        /// </summary>
        public TQTrims(HidDevice dev)
        {
            enabled = true;
            connected = true;
            ElevatorTrimsCounter = new TrimCounter();
            RudderTrimsCounter = new TrimCounter();
            AileronTrimsCounter = new TrimCounter();
            this.dev = dev;
            deviceStream = dev.Open();
            // -1 means an infinite timeout. Writes block until the device accepts them, and reads
            // wait as long as needed for the next report.
            deviceStream.WriteTimeout = -1; 
            deviceStream.ReadTimeout = -1;
            EnableElevatorTrim();
            if (this.dev != null)
            {
                if (deviceStream != null)
                {
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    UpdateValues();
                    ReadNext();
                }
            }

        }

        /// <summary>
        /// Reads bytes 3 and 4 as one 16-bit value in host byte order. On little-endian hosts the
        /// switch masks 0x01 to 0x08 used below all fall in bytes[3], so byte 4 (the elevator trim
        /// count) does not disturb them.
        /// </summary>
        public int SwitchesTqTrims => BitConverter.ToInt16(bytes, 3);
        public int ElevatorTrim
        {
            get; set;
        }
        public int AileronTrim
        {
            get; set;
        }
        /// <summary>
        /// A raw byte from the report, so it ranges 0 to 255 like the other two trim counts.
        /// </summary>
        public byte RudderTrim
        {
            get; set;
        }
  
        public bool ParkingBrake
        {
            get; set;
        }
        /// <summary>
        /// Holds 1 when switch bit 0x04 is clear and 0 when it is set, so the switch bit is
        /// inverted here.
        /// </summary>
        public int LandingGearDown
        {
            get; set;
        }
        public bool FlapsUp
        {
            get; set;
        }
        public bool FlapsDown
        {
            get; set;
        }


        /// <summary>
        /// Queues one asynchronous read of a full input report, with ReadCallback as its
        /// continuation. Once connected is false, no new read is queued and the loop ends. An
        /// IOException closes the device, and any other error is dropped, which also ends the loop.
        /// </summary>
        private void ReadNext()
        {
            try
            {
                if (dev != null && connected)
                {
                    deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), new AsyncCallback(ReadCallback), null);
                }
            }
            catch (System.IO.IOException)
            {
                CloseDevice();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the read callback after each report arrives. It decodes the buffer into the
        /// public properties, then pushes them to whichever page view models are attached.
        /// </summary>
        private void UpdateValues()
        {
            ElevatorTrim = bytes[4];
            AileronTrim = bytes[6];
            RudderTrim = bytes[5];
            ParkingBrake = (SwitchesTqTrims & 0x08) != 0;
            LandingGearDown = (SwitchesTqTrims & 0x04) != 0 ? 0 : 1;
            FlapsUp = (SwitchesTqTrims & 0x01) != 0;
            FlapsDown = (SwitchesTqTrims & 0x02) != 0;

            // Each page property is assigned only when its value differs, so an unchanged report
            // leaves the page untouched.
            if (CurrentPageViewModel != null)
            {
                if (!CurrentPageViewModel.ParkingBrake.Equals(ParkingBrake)) CurrentPageViewModel.ParkingBrake = ParkingBrake;
                if (!CurrentPageViewModel.LandingGearDown.Equals(LandingGearDown)) CurrentPageViewModel.LandingGearDown = LandingGearDown;
                if (!CurrentPageViewModel.FlapsUp.Equals(FlapsUp)) CurrentPageViewModel.FlapsUp = FlapsUp;
                if (!CurrentPageViewModel.FlapsDown.Equals(FlapsDown)) CurrentPageViewModel.FlapsDown = FlapsDown;
                // When the counter reports movement, the sign of TrimRefactoredDiff picks the
                // property. A positive difference goes to ElevatorTrimDown, a negative one to
                // ElevatorTrimUp, and the other property keeps its last value.
                if (ElevatorTrimsCounter.ChangedTrimCounter(ElevatorTrim))
                {
                    if (ElevatorTrimsCounter.TrimRefactoredDiff > 0) CurrentPageViewModel.ElevatorTrimDown = ElevatorTrimsCounter.TrimRefactoredDiff;
                    else if (ElevatorTrimsCounter.TrimRefactoredDiff < 0) CurrentPageViewModel.ElevatorTrimUp = ElevatorTrimsCounter.TrimRefactoredDiff;
                }
                else
                {
                    // With no movement, both elevator properties fall back to 0 unless they
                    // already equal the counter's difference.
                    if(!CurrentPageViewModel.ElevatorTrimDown.Equals(ElevatorTrimsCounter.TrimRefactoredDiff) && CurrentPageViewModel.ElevatorTrimDown!=null) CurrentPageViewModel.ElevatorTrimDown = 0;
                    if (!CurrentPageViewModel.ElevatorTrimUp.Equals(ElevatorTrimsCounter.TrimRefactoredDiff) && CurrentPageViewModel.ElevatorTrimUp != null) CurrentPageViewModel.ElevatorTrimUp = 0; 
                }
                if (RudderTrimsCounter.ChangedTrimCounter(RudderTrim))
                    CurrentPageViewModel.RudderTrim = RudderTrimsCounter.TrimRefactoredDiff;
                else if (!CurrentPageViewModel.RudderTrim.Equals(RudderTrimsCounter.TrimRefactoredDiff))
                {
                    // The sleep runs inside the read callback before ReadNext is called. It delays
                    // the next read by 10 ms, and the null check after it covers a page detached
                    // in that time.
                    Thread.Sleep(10);
                    if (CurrentPageViewModel != null)
                        CurrentPageViewModel.RudderTrim = 0;
                }

                    if (AileronTrimsCounter.ChangedTrimCounter(AileronTrim))
                {
                    CurrentPageViewModel.AileronTrim = AileronTrimsCounter.TrimRefactoredDiff;

                }
                else if(!CurrentPageViewModel.AileronTrim.Equals(AileronTrimsCounter.TrimRefactoredDiff))
                {
                    // Same reset as for the rudder, but with a 100 ms pause before the next read
                    // is queued.
                    Thread.Sleep(100);
                    if(CurrentPageViewModel != null)
                    CurrentPageViewModel.AileronTrim = 0;
                }


            } 

            // The calibration page gets the raw elevator count, not a filtered difference.
            if (CurrentCalibrationPageViewModel != null)
            {
                if (!CurrentCalibrationPageViewModel.ElevatorTrimValue.Equals(ElevatorTrim)) CurrentCalibrationPageViewModel.ElevatorTrimValue = ElevatorTrim;

            }
        }

        /// <summary>
        /// Completes the read queued by ReadNext, decodes it and queues the next one. A short
        /// report is only logged, and the buffer is still decoded as it stands.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                int bytesRead = deviceStream.EndRead(ar);
                if (bytesRead != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }
                UpdateValues();
                ReadNext();
            }
            catch (System.IO.IOException)
            {
                CloseDevice();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clearing connected stops ReadNext from queuing further reads. enabled stays as it was,
        /// so later LED writes still run, and their catch blocks absorb the failures.
        /// </summary>
        private void CloseDevice()
        {
            deviceStream.Close();
            connected = false;
        }

        /// <summary>
        /// Last parking brake state seen by ParkingBrakeChanged. Because it starts false, an
        /// engaged brake reports one change on the first call.
        /// </summary>
        bool prevParkingBrake = false;

        /// <summary>
        /// Reports each transition once. A true result also stores the new state, so the next call
        /// returns false until the switch moves again.
        /// </summary>
        public bool ParkingBrakeChanged()
        {
            bool changed = false;

            if (prevParkingBrake != ParkingBrake)
            {
                prevParkingBrake = ParkingBrake;
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// Starts at 0, while UpdateValues yields 1 whenever bit 0x04 is clear. In that case the
        /// first LandingGearChanged call returns true.
        /// </summary>
        int prevLandingGear = 0;
        public bool LandingGearChanged()
        {
            bool changed = false;

            if (prevLandingGear != LandingGearDown)
            {
                prevLandingGear = LandingGearDown;
                changed = true;
            }
            return changed;
        }
        bool prevFlapsUp = false;
        public bool FlapsUpChanged()
        {
            bool changed = false;

            if (prevFlapsUp != FlapsUp)
            {
                prevFlapsUp = FlapsUp;
                changed = true;
            }
            return changed;
        }
        bool prevFlapsDn = false;
        public bool FlapsDownChanged()
        {
            bool changed = false;

            if (prevFlapsDn != FlapsDown)
            {
                prevFlapsDn = FlapsDown;
                changed = true;
            }
            return changed;
        }


        int elevTrimRefactored;
        int prevElevTrimRefactored;
        int elevTrimRefactoredDiff;

        private Queue<int> ElevTrimQueue = new Queue<int>();
        /// <summary>
        /// Shared by all three trim counters. While it is true, they only record the current count
        /// as their previous value and report nothing, and the Get*Counter methods return 0.
        /// </summary>
        public bool firstRun { get; set; }
        private static int bufferSize = 25;

        public double[] valuesElev = new double[bufferSize];
        public int currentIndexElev = 0;

        /// <summary>
        /// Decides whether the elevator count moved in a way worth passing on. The difference is
        /// previous minus current, so a falling count gives a positive value, e.g. 40 then 37 gives
        /// 3. Jumps larger than 100 are zeroed, which also drops a wrap across the byte range, e.g.
        /// 250 to 3 differs by 247. While DeviceUpdater.elecTrimOn is set, every reading is zeroed
        /// too. The previous value is updated on every path, so a dropped jump does not repeat on
        /// the next call.
        /// </summary>
        public bool ElevTrimCounter()
        {
            var hasNewValue = false;
            elevTrimRefactored = ElevatorTrim;
            if (!firstRun)
            {
                if (Math.Abs(elevTrimRefactored - prevElevTrimRefactored) > 100 || DeviceUpdater.elecTrimOn)//trick to skip leaps (on turbine start up moves to max up)
                {
                    elevTrimRefactoredDiff = 0;
                }
                else
                {
                    elevTrimRefactoredDiff = prevElevTrimRefactored - elevTrimRefactored;
                    hasNewValue = (elevTrimRefactoredDiff == 0 ? false : true);
                    if (hasNewValue)
                    {
                        var diffModif = (elevTrimRefactoredDiff < 0 ? -1 : 1);
                        // The first three nonzero moves are accepted outright and only fill the
                        // queue of recent directions, each stored as +1 or -1.
                        if (ElevTrimQueue.Count < 3)
                        {
                            ElevTrimQueue.Enqueue(diffModif);
                        }
                        else
                        {
                            // With three directions stored, a move is rejected when it disagrees
                            // with their sum or directly reverses the last one. Trace from [1,1,1]
                            // with three moves of -1. The first is rejected (sum 3, reversal),
                            // leaving [1,1,-1]. The second is rejected (sum 1), leaving [1,-1,-1].
                            // The third is accepted (sum -1), leaving [-1,-1,-1]. Reversing
                            // therefore takes three readings in the new direction.
                            if (elevTrimRefactoredDiff < 0 && ElevTrimQueue.Sum() >= 0) hasNewValue = false;
                            if (elevTrimRefactoredDiff > 0 && ElevTrimQueue.Sum() <= 0) hasNewValue = false;
                            if (ElevTrimQueue.Last() + diffModif == 0) hasNewValue = false;
                            // Rejected moves still enter the queue, which is how a lasting
                            // reversal eventually gets through.
                            ElevTrimQueue.Dequeue();
                            ElevTrimQueue.Enqueue(diffModif);
                        }
                    }
                }
            }
            // elevTrimRefactoredDiff keeps a rejected move's value as well. Callers must check the
            // return value before using GetElevTrimRefactored.
            prevElevTrimRefactored = elevTrimRefactored;
            return hasNewValue;
        }

        /// <summary>
        /// Returns the raw elevator byte, or 0 while firstRun is set.
        /// </summary>
        public int GetElevTrimCounter()
        {
            int result = 0;
            if (!firstRun)
                result = ElevatorTrim;
            return result;
        }

        public int GetElevTrimRefactored()
        {
            return elevTrimRefactoredDiff;
        }

        int rudderTrimRefactored;
        int prevRudderTrimRefactored;
        int rudderTrimRefactoredDiff;

        private Queue<int> RudderTrimQueue = new Queue<int>();

        /// <summary>
        /// Same filter as ElevTrimCounter, applied to RudderTrim with its own queue and previous
        /// value. It has no electric-trim bypass, so only jumps over 100 are zeroed.
        /// </summary>
        public bool RudderTrimCounter()
        {
            var hasNewValue = false;
            rudderTrimRefactored = RudderTrim;
            if (!firstRun)
            {
                if (Math.Abs(rudderTrimRefactored - prevRudderTrimRefactored) > 100)//trick to skip leaps (on turbine strat up moves to max up)
                {
                    rudderTrimRefactoredDiff = 0;
                }
                else
                {
                    rudderTrimRefactoredDiff = prevRudderTrimRefactored - rudderTrimRefactored;
                    hasNewValue = (rudderTrimRefactoredDiff == 0 ? false : true);
                    if (hasNewValue)
                    {
                        var diffModif = (rudderTrimRefactoredDiff < 0 ? -1 : 1);
                        if (RudderTrimQueue.Count < 3)
                        {
                            RudderTrimQueue.Enqueue(diffModif);
                        }
                        else
                        {
                            if (rudderTrimRefactoredDiff < 0 && RudderTrimQueue.Sum() >= 0) hasNewValue = false;
                            if (rudderTrimRefactoredDiff > 0 && RudderTrimQueue.Sum() <= 0) hasNewValue = false;
                            if (RudderTrimQueue.Last() + diffModif == 0) hasNewValue = false;
                            RudderTrimQueue.Dequeue();
                            RudderTrimQueue.Enqueue(diffModif);
                        }

                    }

                }
            }
            prevRudderTrimRefactored = rudderTrimRefactored;
            return hasNewValue;
        }

        /// <summary>
        /// Returns the raw rudder byte, or 0 while firstRun is set.
        /// </summary>
        public int GetRudderTrimCounter()
        {
            int result = 0;
            if (!firstRun)
                result = RudderTrim;
            return result;

        }

        public int GetRudderTrimRefactored()
        {
            return rudderTrimRefactoredDiff;

        }

        private Queue<int> AileronTrimQueue = new Queue<int>();

        int aileronTrimRefactored;
        int prevAileronTrimRefactored;
        int aileronTrimRefactoredDiff;
        /// <summary>
        /// Same filter as RudderTrimCounter, applied to AileronTrim with its own queue and previous
        /// value.
        /// </summary>
        public bool AileronTrimCounter()
        {
            var hasNewValue = false;
            aileronTrimRefactored = AileronTrim;
            if (!firstRun)
            {
                if (Math.Abs(aileronTrimRefactored - prevAileronTrimRefactored) > 100)//trick to skip leaps (on turbine start up moves to max up)
                {
                    aileronTrimRefactoredDiff = 0;
                }
                else
                {
                    aileronTrimRefactoredDiff = prevAileronTrimRefactored - aileronTrimRefactored;
                    hasNewValue = (aileronTrimRefactoredDiff == 0 ? false : true);
                    if (hasNewValue)
                    {
                        var diffModif = (aileronTrimRefactoredDiff < 0 ? -1 : 1);
                        if (AileronTrimQueue.Count < 3)
                        {
                            AileronTrimQueue.Enqueue(diffModif);
                        }
                        else
                        {
                            if (aileronTrimRefactoredDiff < 0 && AileronTrimQueue.Sum() >= 0) hasNewValue = false;
                            if (aileronTrimRefactoredDiff > 0 && AileronTrimQueue.Sum() <= 0) hasNewValue = false;
                            if (AileronTrimQueue.Last() + diffModif == 0) hasNewValue = false;
                            AileronTrimQueue.Dequeue();
                            AileronTrimQueue.Enqueue(diffModif);
                        }

                    }

                }
            }
            prevAileronTrimRefactored = aileronTrimRefactored;
            return hasNewValue;
        }

        public int GetAileronTrimCounter()
        {
            int result = 0;
            if (!firstRun)
                result = AileronTrim;
            return result;

        }

        public int GetAileronTrimRefactored()
        {
            return aileronTrimRefactoredDiff;
        }
        /// <summary>
        /// Converts the switch flags to 1 or 0. LandingGearDown is already 0 or 1, so it passes
        /// through unchanged.
        /// </summary>
        public int GetParkingBrake() => Convert.ToInt16(ParkingBrake);
        public int GetLandingGear() => Convert.ToInt16(LandingGearDown);

        public int GetFlapsUp() => Convert.ToInt16(FlapsUp);

        public int GetFlapsDown() => Convert.ToInt16(FlapsDown);

        /// <summary>
        /// Sends the enable report during device construction. As with every write here, the
        /// leading 0x00 is the HID report ID that HidSharp expects as the first byte. Nothing is
        /// sent if the device reports no output report length, and errors are ignored.
        /// </summary>
        public void EnableElevatorTrim()
        {
            byte[] mensaje = new byte[] {
                0x00,
                0x57,0x45,0x01,
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(mensaje);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Scratch buffer that many senders overwrite before use. Each method must build its
        /// message right after assigning it.
        /// </summary>
        byte[] aux2Byte = new byte[2];
        /// <summary>
        /// iniWheel is always 0, so the last two bytes are zero, with the high byte placed first.
        /// Only the command byte and speed vary between ElevatorTrimUp and ElevatorTrimDn.
        /// </summary>
        public void ElevatorTrimUp(byte speed)
        {
            ushort iniWheel = 0;
            aux2Byte = BitConverter.GetBytes(iniWheel);
            byte[] mensaje = new byte[] {
                0x00,
                0x57,0x55,speed, aux2Byte[1], aux2Byte[0],
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(mensaje);
                }
            }
            catch (Exception)
            {

            }

        }
        public void ElevatorTrimDn(byte speed)
        {
            ushort iniWheel = 0;
            aux2Byte = BitConverter.GetBytes(iniWheel);
            byte[] mensaje = new byte[] {
                0x00,
                0x57,0x44,speed, aux2Byte[1], aux2Byte[0],
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(mensaje);
                }
            }
            catch (Exception)
            {

            }

        }

        public void ElevatorTrimStop()
        {
            byte[] mensaje = new byte[] {
                0x00,
                0x57,0x53
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                {
                    deviceStream.Write(mensaje);
                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reused message templates. Each send overwrites bytes 3 and 4, so the array keeps the
        /// last LED values between calls.
        /// </summary>
        byte[] rudderTrimLedsMessage = { 0x00, 0x49, 0x52, 0x00, 0x00 };
        byte[] aileronTrimLedsMessage = { 0x00, 0x49, 0x41, 0x00, 0x00 };

        /// <summary>
        /// Sends leds[1] before leds[0]. With a leds array from BitConverter.GetBytes on a
        /// little-endian host, the high byte goes first. leds needs at least two entries.
        /// </summary>
        public void SendAileronTrimLeds(byte[] leds)
        {
            aileronTrimLedsMessage[3] = leds[1];
            aileronTrimLedsMessage[4] = leds[0];

            try
            {
                if (enabled && dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(aileronTrimLedsMessage);
            }
            catch (Exception)
            {
            }
        }

        public void SendRudderTrimLeds(byte[] leds)
        {

            rudderTrimLedsMessage[3] = leds[1];
            rudderTrimLedsMessage[4] = leds[0];

            try
            {
                if (enabled && dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(rudderTrimLedsMessage);
            }
            catch (Exception)
            {
            }
        }


        internal byte[] flapsLedsMessage = { 0x00, 0x49, 0x46, 0x00, 0x00 };
        internal byte[] flapsDetentsLedsMessage = { 0x00, 0x5A, 0x46, 0x00, 0x01 };


        public void SendFlapsPositionLeds(byte[] leds)
        {
            flapsLedsMessage[3] = leds[1];
            flapsLedsMessage[4] = leds[0];

            try
            {
                if (enabled && dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(flapsLedsMessage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Indexed by the detent count after clamping, so it needs exactly 11 entries for indices 0
        /// to 10.
        /// </summary>
        short[] flapsLedsPositions = {
                                        0b_0000000000000000, //full hide from all leds
                                        0b_0000000000000001,
                                        0b_0100000000000001,
                                        0b_0100000010000001,
                                        0b_0100001000100001,
                                        0b_0100010010010001,
                                        0b_0101001000100101,
                                        0b_0100101010101001,
                                        0b_0101010101010101,
                                        0b_0101010111010101,
                                        0b_0110101101101011
                                    };

        /// <summary>
        /// Clamps the count to 0 to 10, looks up its 16-bit pattern and sends high byte then low
        /// byte. For example, 15 becomes 10 and selects the last entry. When battery and both
        /// generator currents read 0, the pattern is replaced by zero, so the detent LEDs stay
        /// dark.
        /// </summary>
        public void SendFlapsDetentsLeds(short numFlapPositions)
        {
            numFlapPositions = (short)Math.Clamp((int)numFlapPositions, 0, 10);
            aux2Byte = BitConverter.GetBytes(flapsLedsPositions[numFlapPositions]);
            if (VFData.GetFloat(VFData.VFVar.BATTERY) == 0 && VFData.GetFloat(VFData.VFVar.GEN1_AMPS) == 0 && VFData.GetFloat(VFData.VFVar.GEN2_AMPS) == 0)
            {
                aux2Byte = BitConverter.GetBytes(0);
            }
            flapsDetentsLedsMessage[3] = aux2Byte[1];
            flapsDetentsLedsMessage[4] = aux2Byte[0];

            try
            {
                if (enabled && dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(flapsDetentsLedsMessage);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Maps a trim position to a needle count. The sensitivity is clamped to 0.1 to 1, the
        /// value is scaled by 340 around 1890, and the result is clamped to the indicator range.
        /// pos 0 gives 1890. pos 1 or -1 at sensitivity 1 reaches 2230 or 1550. pos 0.5 at
        /// sensitivity 0.5 gives 1975. The short cast drops fractions, and the low byte is sent
        /// first.
        /// </summary>
        public void sendElevTrimPosition(float pos, double sensibility = 1)
        {
            sensibility = Math.Clamp(sensibility, 0.1, 1);
            double modifiedPosition = pos * sensibility * 340 + 1890;
            double outputOrder = Math.Clamp(modifiedPosition, MinElevatorTrimIndicator, MaxElevatorTrimIndicator);
            aux2Byte = BitConverter.GetBytes((short)outputOrder);
            byte[] mensaje = new byte[] {
                0x00,
                0x49,0x45,aux2Byte[0],aux2Byte[1],
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The calibration senders skip the output-length and enabled checks, so they write
        /// whenever a stream exists. The three step senders differ only in the step byte: 1, 10 or
        /// 100.
        /// </summary>
        public void sendElevatorTrimNeedleStartCalibration()
        {
            byte[] mensaje = new byte[] {
                0x00, 0x43, 0x53
                }; 

            try
            {
                deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }
        }
        public void sendElevatorTrimNeedleMoveCalibrationOneStep()
        {
            byte[] mensaje = new byte[] {
                0x00, 0x43, 0x52, 1
                };

            try
            {
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }
        }
        public void sendElevatorTrimNeedleMoveCalibrationTenStep()
        {
            byte[] mensaje = new byte[] {
                0x00, 0x43, 0x52, 10
                };

            try
            {
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }
        }
        public void sendElevatorTrimNeedleMoveCalibrationHundredStep()
        {
            byte[] mensaje = new byte[] {
                0x00, 0x43, 0x52, 100
                };

            try
            {
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }
        }
        public void sendElevatorTrimNeedleSaveCalibration()
        {
            byte[] mensaje = new byte[] {
                0x00, 0x43, 0x45
                };

            try
            {
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each gear value of exactly 1 lights its bit: right 0x01, nose 0x02, left 0x04. 0x08 is
        /// added only when all three are strictly between 0 and 1. So (1,1,1) gives 0x07,
        /// (0.5,0.5,0.5) gives 0x08, and (1,0.5,0) gives 0x01. The page is updated before the
        /// report is sent.
        /// </summary>
        public void sendLGearLeds(float ledRight, float ledNose, float ledLeft)
        {
            byte response = 0x00;
            if (ledRight == 1f) response += 0x01;
            if (ledNose == 1f) response += 0x02;
            if (ledLeft == 1f) response += 0x04;
            if (ledRight != 0f && ledRight != 1f && ledNose != 0f && ledNose != 1f && ledLeft != 0f && ledLeft != 1f) response += 0x08;

            SetLandingGearLedsTqTrimsPage(response);
            byte[] mensaje = new byte[] {
                0x00,
                0x49,0x4C,response
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// The LED value is forced to 0 when bus voltage and both generator currents are all 0. The
        /// page flag is true for any nonzero value.
        /// </summary>
        public void sendParkingBrakeLed(byte pBrakeValue)
        {
            if (VFData.GetFloat(VFData.VFVar.BUS_VOLTS) == 0 && VFData.GetFloat(VFData.VFVar.GEN1_AMPS) == 0 && VFData.GetFloat(VFData.VFVar.GEN2_AMPS) == 0) pBrakeValue = 0;

            if (CurrentPageViewModel != null && !CurrentPageViewModel.ParkingBrakeLed.Equals(Convert.ToBoolean(pBrakeValue))) CurrentPageViewModel.ParkingBrakeLed = Convert.ToBoolean(pBrakeValue);
            byte[] mensaje = new byte[] {
                0x00,
                0x49,0x50, pBrakeValue
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Sends 0xFFF or 0 as two bytes, low byte first: 0xFF then 0x0F when on. This writes a
        /// fresh array with the same command bytes as flapsDetentsLedsMessage and leaves that field
        /// unchanged.
        /// </summary>
        public void setFlapZoneLeds(bool OnOf)
        {
            if (OnOf)
                aux2Byte = BitConverter.GetBytes(0xFFF);
            else
                aux2Byte = BitConverter.GetBytes(0x00);
            byte[] mensaje = new byte[] {
                0x00,
                0x5A, 0x46, aux2Byte[0], aux2Byte[1],
                };
            try
            {
                if (dev?.GetMaxOutputReportLength() > 0)
                    deviceStream.Write(mensaje);
            }
            catch (Exception)
            {
            }

        }

        public void AddValue(float valueElev)
        {
        }

        /// <summary>
        /// Each mask leaves 0 or its bit value (1, 2, 4 or 8), and any nonzero value becomes true
        /// on the page. With no simulator detected, all four page LEDs are forced off no matter
        /// what the byte holds.
        /// </summary>
        private void SetLandingGearLedsTqTrimsPage(byte byteLeds)
        {

            float ledRight = byteLeds & 0x01;
            float ledNose = byteLeds & 0x02;
            float ledLeft = byteLeds & 0x04;
            float ledGoTo = byteLeds & 0x08;
            if (GameStatus.currentGameDetected == GameStatus.games.none)
            {
                ledRight = 0;
                ledNose = 0;
                ledLeft = 0;
                ledGoTo = 0;
            }
            if (CurrentPageViewModel != null && !CurrentPageViewModel.LandingGearTransLed.Equals(Convert.ToBoolean(ledGoTo))) CurrentPageViewModel.LandingGearTransLed = Convert.ToBoolean(ledGoTo);
            if (CurrentPageViewModel != null && !CurrentPageViewModel.LandingGearNoseLed.Equals(Convert.ToBoolean(ledNose))) CurrentPageViewModel.LandingGearNoseLed = Convert.ToBoolean(ledNose);
            if (CurrentPageViewModel != null && !CurrentPageViewModel.LandingGearLeftLed.Equals(Convert.ToBoolean(ledLeft))) CurrentPageViewModel.LandingGearLeftLed = Convert.ToBoolean(ledLeft);
            if (CurrentPageViewModel != null && !CurrentPageViewModel.LandingGearRightLed.Equals(Convert.ToBoolean(ledRight))) CurrentPageViewModel.LandingGearRightLed = Convert.ToBoolean(ledRight);

        }
        /// <summary>
        /// The page list is replaced only when the incoming pattern differs element by element.
        /// </summary>
        internal void SendAileronTqTrimsPage(bool[] aileronLeds)
        {
            if (CurrentPageViewModel != null)
            {
                var list = aileronLeds.ToList();
                if (!CurrentPageViewModel.AileronLeds.SequenceEqual(list)) CurrentPageViewModel.AileronLeds = list;
            }

        }

        internal void SendRudderTqTrimsPage(bool[] aileronLeds)
        {
            if (CurrentPageViewModel != null)
            {
                var list = aileronLeds.ToList();
                if (!CurrentPageViewModel.RudderLeds.SequenceEqual(list)) CurrentPageViewModel.RudderLeds = list;
            }

        }
        /// <summary>
        /// Maps a trim position to the page indicator, which ranges 0 to 141 around a centre of
        /// 70.5. pos 0 gives 70.5, pos 1 at sensitivity 1 gives 141, and pos -1 gives 0. The
        /// sensitivity clamp matches sendElevTrimPosition.
        /// </summary>
        internal void SendElevatorTrimIndicatorTqTrimsPage(float pos, double sensibility = 1)
        {
            sensibility = Math.Clamp(sensibility, 0.1, 1);
            double modifiedPosition = ((pos * sensibility) + 1) * 70.5;
            double outputOrder = Math.Clamp(modifiedPosition, 0, 141);
            if (CurrentPageViewModel != null && !CurrentPageViewModel.ElevatorTrimIndicator.Equals(outputOrder))
            {
                CurrentPageViewModel.ElevatorTrimIndicator = outputOrder;
            }
        }
        internal void SendFlapsPositionLedsTqTrimsPage(bool[] positionslist)
        {
            if (CurrentPageViewModel != null)
            {
                var result = positionslist.ToList();
                if (!CurrentPageViewModel.FlapsPositionLeds.SequenceEqual(result)) CurrentPageViewModel.FlapsPositionLeds = result;
            }

        }
        /// <summary>
        /// numFlapPositions is used as a table index without clamping, so it must already be within
        /// 0 to 10. It is forced to 0 when there is no electrical power or no simulator detected.
        /// The page is rebuilt only when its count of lit detents differs from the requested count.
        /// </summary>
        internal void SendFlapsDetentsLedsTqTrimsPage(short numFlapPositions)
        {

            if (CurrentPageViewModel != null)
            {
                if (VFData.GetFloat(VFData.VFVar.BATTERY) == 0 && VFData.GetFloat(VFData.VFVar.GEN1_AMPS) == 0 && VFData.GetFloat(VFData.VFVar.GEN2_AMPS) == 0)
                    { numFlapPositions = 0; }
                if (GameStatus.currentGameDetected == GameStatus.games.none)
                    { numFlapPositions = 0; }
                if (CurrentPageViewModel.FlapsDetentsLeds.Where(x => x == true).Count() != numFlapPositions)
                {
                    // BitArray numbers bits from the lowest bit of the first byte. Shortening it
                    // to 15 drops the top bit of the 16-bit pattern before copying it into the
                    // 15-entry page array.
                    BitArray test = new BitArray(BitConverter.GetBytes(flapsLedsPositions[numFlapPositions]));
                    var result = new bool[test.Length - 1];//16 positions converted to 15 colums only
                    test.Length--;
                    test.CopyTo(result, 0);
                    CurrentPageViewModel.FlapsDetentsLeds = result;
                }
            }


        }
    }
}
