/*
 * Reads a second panel board. After UpdateData copies the device input table into a snapshot, the
 * *Changed methods cache the brake, gear, flap and cowl flap switches, and each trim wheel is
 * decoded two ways. ElevTrimCounter and RudderTrimCounter turn a numeric input into a filtered
 * step direction. When that input reads 0, ElevTrimChanged and RudderTrimChanged instead decode
 * two raw bits as a quadrature sequence into a wrapping 0 to 255 count. ManageLandingGearLeds
 * combines simulated gear positions, the gear switch and bus voltage into one lamp byte written
 * back to the device.
 */
using CylaBex.Config;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VFConnect.Models;

namespace CylaBex.VFDevices
{
    public class SwitchoTrims : VFHardwareDevice
    {
        SerialDevice dev;

        public Dictionary<int, int> data { get; set; }
        public Dictionary<int, int> dataAnt { get; set; }
        Dictionary<int, int> dataChanged;
        public bool incomingData { get; set; }
        I2CReadCommand[] readCommands;

        //Switches
        int parkingBrake = 0;
        /// <summary>
        /// Also read by ManageLandingGearLeds for bit2, so LandingGearChanged should run before it
        /// each cycle.
        /// </summary>
        int landingGear = 0;
        int flapsUp = 0;
        int flapsDown = 0;
        int cowlFlapsLeftClosed = 0;
        int cowlFlapsLeftOpen = 0;
        int cowlFlapsRightClosed = 0;
        int cowlFlapsRightOpen = 0;

        //Trims
        Queue<int> ElevTrimQueue = new Queue<int>();
        /// <summary>
        /// Signs (+1 or -1) of up to the last three nonzero trim steps, used to hold back a
        /// direction until it repeats.
        /// </summary>
        Queue<int> RudderTrimQueue = new Queue<int>();
        /// <summary>
        /// Only handed out by GetSensitivity; nothing in this class scales by it.
        /// </summary>
        int sensitivity = 0;

        /// <summary>
        /// Set true by the connected constructor and never cleared in this class; while it is true,
        /// the trim methods return false and the raw trim getters return 0.
        /// </summary>
        public bool firstRun { get; set; }

        /// <summary>
        /// Lamp flags: bit0, bit1 and bit4 follow the nose, right and left gear, bit5 tracks
        /// whether all three agree, and bit2 follows the gear switch. The *Ant copies hold the
        /// previous call's values, so a write is only sent on change.
        /// </summary>
        bool bit0 = true;
        bool bit1 = true;
        bool bit2 = true;
        bool bit4 = true;
        bool bit5 = true;
        
        bool bit0Ant = true;
        bool bit1Ant = true;
        bool bit2Ant = true;
        bool bit4Ant = true;
        bool bit5Ant = true;

        /// <summary>
        /// Bus voltage from this and the previous ManageLandingGearLeds call, compared to detect
        /// power coming on or going off.
        /// </summary>
        float mainBusVolts = 0f;
        float mainBusVoltsAnt = 0f;

        public SwitchoTrims()
        {
            enabled = false;
            connected = false;
        }

        public SwitchoTrims(SerialDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;
            incomingData = false;
            firstRun = true;
            ConfigManager.OnConfigChanged += reloadConfig;

            reloadConfig();

            if(this.dev != null)
            {
                readCommands = new I2CReadCommand[4]{
                    new I2CReadCommand(0x7B, 0x01),
                    new I2CReadCommand(0x7D, 0x01),
                    new I2CReadCommand(0x7F, 0x01),
                    new I2CReadCommand(0xB1, 0x02)
                };
                this.dev.setI2CReadComands(readCommands);
            }
        }

        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("SwitchoTrims_enabled");
            sensitivity = ConfigManager.getInt("SwitchoTrims_sensitivity");
        }

        public SerialDevice GetDevice()
        {
            return dev;
        }

        /// <summary>
        /// Same snapshot scheme as SwitchoLights: it must run before any read method, since
        /// dataChanged is null until the first call.
        /// </summary>
        public void UpdateData()
        {
            data = dev.inputsStatus;

            if (dataChanged != null)
            {
                dataAnt = new Dictionary<int, int>(dataChanged);
            }
            if (dataAnt != null)
            {
                dataChanged = new Dictionary<int, int>(data);
            }
            else
            {
                dataChanged = new Dictionary<int, int>(data);
            }
        }

        /// <summary>
        /// A presence test, not a change test: true when input 2004 is in the snapshot, with its
        /// value (or 0 if absent) stored in parkingBrake. The gear and cowl flap methods work the
        /// same way with their own input numbers.
        /// </summary>
        public bool ParkingBrakeChanged()
        {
            return dataChanged.TryGetValue(2004, out parkingBrake);
        }
        public bool LandingGearChanged()
        {
            return dataChanged.TryGetValue(2034, out landingGear);
        }
        /// <summary>
        /// A real edge test: input 2005 is compared with the value from the previous call, so 0
        /// then 1 returns true, and a second call on the same snapshot returns false. Call it once
        /// per cycle; an absent input counts as 0.
        /// </summary>
        public bool FlapsUpChanged()
        {
            bool changed = false;
            dataChanged.TryGetValue(2005, out flapsUp);
            if (prevFlapsUp != flapsUp)
                changed = true;
            prevFlapsUp = flapsUp;
            return changed;
        }
        /// <summary>
        /// Same edge test for input 2006, kept in prevFlapsDn.
        /// </summary>
        public bool FlapsDownChanged()
        {
            bool changed = false;
            dataChanged.TryGetValue(2006, out flapsDown);
            if (prevFlapsDn != flapsDown)
                changed = true;
            prevFlapsDn = flapsDown;
            return changed;
        }
        public bool CowlFlapsLeftClosedChanged()
        {
            return dataChanged.TryGetValue(2002, out cowlFlapsLeftClosed);
        }
        public bool CowlFlapsLeftOpenChanged()
        {
            return dataChanged.TryGetValue(2001, out cowlFlapsLeftOpen);
        }
        public bool CowlFlapsRightClosedChanged()
        {
            return dataChanged.TryGetValue(2003, out cowlFlapsRightClosed);
        }
        public bool CowlFlapsRightOpenChanged()
        {
            return dataChanged.TryGetValue(2000, out cowlFlapsRightOpen);
        }

        /// <summary>
        /// elevTrimCounter is the 0 to 255 count from the bit decoder, and elevTrimDiff is its step
        /// since the last ElevTrimChanged call. elevTrimRefactored and its diff hold input 2832 and
        /// its step since the last ElevTrimCounter call. ElevTrimOld and ElevTrimPrevious are the
        /// last two distinct "ab" patterns.
        /// </summary>
        int elevTrimCounter = 0;
        int elevTrimRefactored = 0;
        int prevElevTrimRefactored = 0;

        int prevElevTrimCounter = 0;
        Int32 elevTrimRefactoredDiff = 0;
        int elevTrimDiff = 0;
        string ElevTrimOld = "00";
        string ElevTrimPrevious = "00";
        int prevElevTrimA = 0;
        int prevElevTrimB = 0;
        int prevFlapsUp = 0;
        int prevFlapsDn = 0;

        /// <summary>
        /// Reports a step of input 2832 only if it passes the direction filter;
        /// elevTrimRefactoredDiff keeps the signed step even when the report is held back. It
        /// refreshes elevTrimRefactored, which gates ElevTrimChanged, so it should run first each
        /// cycle.
        /// </summary>
        public bool ElevTrimCounter()
        {
            bool output = false;
            dataChanged.TryGetValue(2832, out elevTrimRefactored);
            if (!firstRun)
            {
                // A jump over 100 counts as a reset, not movement: 250 then 3 gives 247 > 100, so
                // the step is 0 and nothing is reported, while 3 still becomes the previous value.
                if (Math.Abs(elevTrimRefactored - prevElevTrimRefactored) > 100)
                {
                    elevTrimRefactoredDiff = 0;
                }
                else
                {
                    elevTrimRefactoredDiff = elevTrimRefactored - prevElevTrimRefactored;
                    output = elevTrimRefactoredDiff != 0;

                    if (output)
                    {
                        int sign = elevTrimRefactoredDiff < 0 ? -1 : +1;

                        // The first three nonzero steps are reported unfiltered while the queue
                        // fills.
                        if (ElevTrimQueue.Count < 3)
                        {
                            ElevTrimQueue.Enqueue(sign);
                        }
                        else
                        {
                            // A step is held if it disagrees with the majority of the last three
                            // signs, or reverses the latest one. From [+1,+1,+1], three -1 steps
                            // are held, held, then reported, as the sum reaches -1. A single
                            // backward step is never reported, and the forward step right after it
                            // is held too, because it reverses the last sign.
                            if (elevTrimRefactoredDiff < 0 && ElevTrimQueue.Sum() >= 0)
                                output = false;
                            if (elevTrimRefactoredDiff > 0 && ElevTrimQueue.Sum() <= 0)
                                output = false;

                            if (ElevTrimQueue.Last() + sign == 0)
                                output = false;

                            // The queue shifts on every nonzero step, reported or not, so held
                            // steps still count toward the majority.
                            ElevTrimQueue.Dequeue();
                            ElevTrimQueue.Enqueue(sign);
                        }
                    }
                    
                }

                
            }
            prevElevTrimRefactored = elevTrimRefactored;
            return output;
        }
        public int GetElevTrimCounter()
        {
            int output = 0;
            if (!firstRun) dataChanged.TryGetValue(2832, out output);

            return output;
        }
        public int GetElevTrimRefactored()
        {
            return elevTrimRefactoredDiff;
        }

        int rudderTrimCounter = 0;
        int rudderTrimRefactored = 0;
        int prevRudderTrimRefactored = 0;
        Int32 rudderTrimRefactoredDiff = 0;

        int prevRudderTrimCounter = 0;
        int rudderTrimDiff = 0;
        string rudderTrimOld = "00";
        string rudderTrimPrevious = "00";
        int prevRudderTrimA = 0;
        int prevRudderTrimB = 0;

        /// <summary>
        /// Mirror of ElevTrimCounter for input 2833, using RudderTrimQueue.
        /// </summary>
        public bool RudderTrimCounter()
        {
            bool output = false;
            dataChanged.TryGetValue(2833, out rudderTrimRefactored);
            if (!firstRun)
            {
                if (Math.Abs(rudderTrimRefactored - prevRudderTrimRefactored) > 100)
                {
                    rudderTrimRefactoredDiff = 0;
                }
                else
                {
                    rudderTrimRefactoredDiff = rudderTrimRefactored - prevRudderTrimRefactored;
                    output = rudderTrimRefactoredDiff != 0;

                    if (output)
                    {
                        int sign = rudderTrimRefactoredDiff < 0 ? -1 : +1;

                        if (RudderTrimQueue.Count < 3)
                        {
                            RudderTrimQueue.Enqueue(sign);
                        }
                        else
                        {
                            if (rudderTrimRefactoredDiff < 0 && RudderTrimQueue.Sum() >= 0)
                                output = false;
                            if (rudderTrimRefactoredDiff > 0 && RudderTrimQueue.Sum() <= 0)
                                output = false;

                            if (RudderTrimQueue.Last() + sign == 0)
                                output = false;

                            RudderTrimQueue.Dequeue();
                            RudderTrimQueue.Enqueue(sign);
                        }
                    }

                }
            }
            prevRudderTrimRefactored = rudderTrimRefactored;
            return output;
        }
        public int GetRudderTrimCounter()
        {
            int output = 0;
            if (!firstRun) dataChanged.TryGetValue(2833, out output);
            return output;
        }
        public int GetRudderTrimRefactored()
        {
            return rudderTrimRefactoredDiff;
        }

        /// <summary>
        /// Runs only while the cached 2832 reading is 0. It reads bits a and b from inputs 1968 and
        /// 1969 and steps elevTrimCounter from the two stored patterns plus the current one. It
        /// returns true when any step was counted, even if elevTrimDiff comes out 0.
        /// </summary>
        public bool ElevTrimChanged()
        {
            if (!firstRun)
            {
                if (elevTrimRefactored != 0)
                    return false;

                bool change = false;
                int a;
                // The bits are matched as the string a + "" + b, so a=1, b=0 gives "10"; an absent
                // input reads as 0.
                dataChanged.TryGetValue(1968, out a);
                int b;
                dataChanged.TryGetValue(1969, out b);

                //DH
                if (ElevTrimOld == "00" && ElevTrimPrevious == "01" && ((a + "" + b) == "11" || (a + "" + b) == "10"))
                {
                    // DH counts down along 00, 01, 11, 10, 00. If a state was skipped, for example
                    // history 00, 01 with current 10, this block advances the history as though 11
                    // had been seen. The next block then matches too, and the total is -2 for the
                    // two transitions.
                    if ((a + "" + b) == "10")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "11";
                    }
                    elevTrimCounter--;
                    change = true;
                }
                if (ElevTrimOld == "01" && ElevTrimPrevious == "11" && ((a + "" + b) == "10" || (a + "" + b) == "00"))
                {
                    if ((a + "" + b) == "00")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "10";
                    }
                    elevTrimCounter--;
                    change = true;
                }
                if (ElevTrimOld == "11" && ElevTrimPrevious == "10" && ((a + "" + b) == "00" || (a + "" + b) == "01"))
                {
                    if ((a + "" + b) == "01")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "00";
                    }
                    elevTrimCounter--;
                    change = true;
                }
                if (ElevTrimOld == "10" && ElevTrimPrevious == "00" && ((a + "" + b) == "01" || (a + "" + b) == "11"))
                {
                    if ((a + "" + b) == "11")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "01";
                    }
                    elevTrimCounter--;
                    change = true;
                }

                //AH
                if (ElevTrimOld == "00" && ElevTrimPrevious == "10" && ((a + "" + b) == "11" || (a + "" + b) == "01"))
                {
                    // AH counts up along 00, 10, 11, 01, 00, with the same catch-up for a skipped
                    // state.
                    if ((a + "" + b) == "01")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "11";
                    }
                    elevTrimCounter++;
                    change = true;
                }
                if (ElevTrimOld == "10" && ElevTrimPrevious == "11" && ((a + "" + b) == "01" || (a + "" + b) == "00"))
                {
                    if ((a + "" + b) == "00")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "01";
                    }
                    elevTrimCounter++;
                    change = true;
                }
                if (ElevTrimOld == "11" && ElevTrimPrevious == "01" && ((a + "" + b) == "00" || (a + "" + b) == "10"))
                {
                    if ((a + "" + b) == "10")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "00";
                    }
                    elevTrimCounter++;
                    change = true;
                }
                if (ElevTrimOld == "01" && ElevTrimPrevious == "00" && ((a + "" + b) == "10" || (a + "" + b) == "11"))
                {
                    if ((a + "" + b) == "11")
                    {
                        ElevTrimOld = ElevTrimPrevious;
                        ElevTrimPrevious = "10";
                    }
                    elevTrimCounter++;
                    change = true;
                }




                // PARCHE
                if (a != prevElevTrimA || b != prevElevTrimB)
                {
                    // The history advances only when a or b differs from the last raw reading, so
                    // holding still counts nothing. Starting from 00, 00, the first move (say to
                    // 01) matches no block and only fills the history; the next move, to 11, is
                    // the first counted step.
                    ElevTrimOld = ElevTrimPrevious;
                    ElevTrimPrevious = a + "" + b;
                }
                prevElevTrimA = a;
                prevElevTrimB = b;
                // Keeps the count within 0 to 255: -1 becomes 255 and 256 becomes 0.
                if (elevTrimCounter < 0)
                {
                    elevTrimCounter = 256 + elevTrimCounter;
                }
                if (elevTrimCounter > 255)
                {
                    elevTrimCounter = elevTrimCounter - 256;
                }
                // A change over 100 is taken as a wrap, so stepping from 0 down to 255 returns
                // true while GetElevTrim reads 0.
                if (Math.Abs(elevTrimCounter - prevElevTrimCounter) > 100)
                {
                    elevTrimDiff = 0;
                } else
                {
                    elevTrimDiff = (elevTrimCounter - prevElevTrimCounter);
                }
                prevElevTrimCounter = elevTrimCounter;
                return change;
            } else return false;
        }
        /// <summary>
        /// Raw bits as "a b", for example "1 0"; "0 0" while firstRun is set.
        /// </summary>
        public string GetElevatorTrimChanged()
        {
            int a = 0;
            int b = 0;
            if(!firstRun) dataChanged.TryGetValue(1968, out a);
            if (!firstRun) dataChanged.TryGetValue(1969, out b);
            return a + " " + b;
        }
        /// <summary>
        /// Same decoder on inputs 1970 and 1971, gated on the 2833 reading, with the directions
        /// swapped: 00, 01, 11, 10 increments rudderTrimCounter, and 00, 10, 11, 01 decrements it.
        /// </summary>
        public bool RudderTrimChanged()
        {
            if (!firstRun)
            {
                if (rudderTrimRefactored != 0)
                    return false;

                bool change = false;
                int a;
                dataChanged.TryGetValue(1970, out a);
                int b;
                dataChanged.TryGetValue(1971, out b);

                //Right
                if (rudderTrimOld == "00" && rudderTrimPrevious == "01" && ((a + "" + b) == "11" || (a + "" + b) == "10"))
                {
                    if ((a + "" + b) == "10")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "11";
                    }
                    rudderTrimCounter++;
                    change = true;
                }
                if (rudderTrimOld == "01" && rudderTrimPrevious == "11" && ((a + "" + b) == "10" || (a + "" + b) == "00"))
                {
                    if ((a + "" + b) == "00")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "10";
                    }
                    rudderTrimCounter++;
                    change = true;
                }
                if (rudderTrimOld == "11" && rudderTrimPrevious == "10" && ((a + "" + b) == "00" || (a + "" + b) == "01"))
                {
                    if ((a + "" + b) == "01")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "00";
                    }
                    rudderTrimCounter++;
                    change = true;
                }
                if (rudderTrimOld == "10" && rudderTrimPrevious == "00" && ((a + "" + b) == "01" || (a + "" + b) == "11"))
                {
                    if ((a + "" + b) == "11")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "01";
                    }
                    rudderTrimCounter++;
                    change = true;
                }

                //Left
                if (rudderTrimOld == "00" && rudderTrimPrevious == "10" && ((a + "" + b) == "11" || (a + "" + b) == "01"))
                {
                    if ((a + "" + b) == "01")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "11";
                    }
                    rudderTrimCounter--;
                    change = true;
                }
                if (rudderTrimOld == "10" && rudderTrimPrevious == "11" && ((a + "" + b) == "01" || (a + "" + b) == "00"))
                {
                    if ((a + "" + b) == "00")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "01";
                    }
                    rudderTrimCounter--;
                    change = true;
                }
                if (rudderTrimOld == "11" && rudderTrimPrevious == "01" && ((a + "" + b) == "00" || (a + "" + b) == "10"))
                {
                    if ((a + "" + b) == "10")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "00";
                    }
                    rudderTrimCounter--;
                    change = true;
                }
                if (rudderTrimOld == "01" && rudderTrimPrevious == "00" && ((a + "" + b) == "10" || (a + "" + b) == "11"))
                {
                    if ((a + "" + b) == "11")
                    {
                        rudderTrimOld = rudderTrimPrevious;
                        rudderTrimPrevious = "10";
                    }
                    rudderTrimCounter--;
                    change = true;
                }




                // PARCHE
                if (a != prevRudderTrimA || b != prevRudderTrimB)
                {
                    rudderTrimOld = rudderTrimPrevious;
                    rudderTrimPrevious = a + "" + b;
                }
                prevRudderTrimA = a;
                prevRudderTrimB = b;
                // Same 0 to 255 wrap and 100-count rule as the elevator.
                if (rudderTrimCounter < 0)
                {
                    rudderTrimCounter = 256 + rudderTrimCounter;
                }
                if (rudderTrimCounter > 255)
                {
                    rudderTrimCounter = rudderTrimCounter - 256;
                }
                if (Math.Abs(rudderTrimCounter - prevRudderTrimCounter) > 100)
                {
                    rudderTrimDiff = 0;
                }
                else
                {
                    rudderTrimDiff = (rudderTrimCounter - prevRudderTrimCounter);
                }
                prevRudderTrimCounter = rudderTrimCounter;
                return change;
            }
            else return false;
        }
        public string GetRudderTrimChanged()
        {
            int a = 0;
            int b = 0;
            if (!firstRun) dataChanged.TryGetValue(1970, out a);
            if (!firstRun) dataChanged.TryGetValue(1971, out b);
            return a + " " + b;
        }

        public int GetParkingBrake()
        {
            return parkingBrake;
        }

        /// <summary>
        /// Inverted: raw 1 gives 0, and anything else, including an absent input, gives 1.
        /// </summary>
        public int GetLandingGear()
        {
            return landingGear == 1 ? 0 : 1;
        }
        public int GetFlapsUp()
        {
            return flapsUp;
        }
        public int GetFlapsDown()
        {
            return flapsDown;
        }
        public int GetCowlFlapsLeftClosed()
        {
            return cowlFlapsLeftClosed;
        }
        public int GetCowlFlapsLeftOpen()
        {
            return cowlFlapsLeftOpen;
        }
        public int GetCowlFlapsRightClosed()
        {
            return cowlFlapsRightClosed;
        }
        public int GetCowlFlapsRightOpen()
        {
            return cowlFlapsRightOpen;
        }
        /// <summary>
        /// The wrap-filtered step from the last ElevTrimChanged call, not the count; it holds its
        /// value until that method runs again.
        /// </summary>
        public int GetElevTrim()
        {
            return elevTrimDiff;
        }

        public int GetRudderTrim()
        {
            return rudderTrimDiff;
        }

        public int GetSensitivity()
        {
            return sensitivity;
        }

        /// <summary>
        /// Builds the lamp byte and sends it only on a change while the bus is powered. Gear flags
        /// use exact float equality: only 1.0 clears bit0, bit1 or bit4, so 0.999 and 0.0 both
        /// leave them true.
        /// </summary>
        public void ManageLandingGearLeds(float noseGear, float rightGear, float leftGear) {
            if (noseGear == 1.0f)
            {
                bit0 = false;
            }
            else
            {
                bit0 = true;
            }
            if (rightGear == 1.0f)
            {
                bit1 = false;
            }
            else
            {
                bit1 = true;
            }
            if (leftGear == 1.0f)
            {
                bit4 = false;
            }
            else
            {
                bit4 = true;
            }
            // True only when all three gears are exactly 1.0 or exactly 0.0; a gear in between, or
            // a mix, clears it.
            if (
                (noseGear == 1.0f && rightGear == 1.0f && leftGear == 1.0f) ||
                (noseGear == 0.0f && rightGear == 0.0f && leftGear == 0.0f))
            {
                bit5 = true;
            }
            else
            {
                bit5 = false;
            }

            // bit2 is not placed in the written byte; it only triggers a resend when the gear
            // switch moves.
            if (landingGear == 1)
            {
                bit2 = false;
            }
            else
            {
                bit2 = true;
            }
            mainBusVolts = VFData.GetFloat(VFData.VFVar.BUS_VOLTS);
            // Voltage triggers a send when it rises from below 17 to 17 or more, or falls from 17
            // or more to exactly 0: 0 to 24 and 12 to 24 both trigger.
            if (bit0 != bit0Ant || bit1 != bit1Ant || bit2 != bit2Ant || bit4 != bit4Ant || bit5 != bit5Ant || (mainBusVolts >= 17 && mainBusVoltsAnt < 17) || (mainBusVoltsAnt >= 17 && mainBusVolts == 0))
            {
                try
                {
                    //Bus Voltage Check (Avionics ON)
                    if (mainBusVolts >= 17)
                    {
                        // Positions 2, 3, 6 and 7 are always true; only the gear flags and bit5
                        // vary.
                        BitArray byte1 = new BitArray(new bool[] { bit0, bit1, true, true, bit4, bit5, true, true });
                        I2CWriteCommand write = new I2CWriteCommand(0x7E, new int[] { dev.GetIntFromBitArray(byte1) });
                        dev.sendI2CWriteCommand(write);

                    }
                }
                catch (Exception)
                {
                }

            }
            // Updated even when nothing was written, so a flag change made while the bus was below
            // 17 is not resent until the voltage rises to 17 or a flag changes again.
            bit0Ant = bit0;
            bit1Ant = bit1;
            bit2Ant = bit2;
            bit4Ant = bit4;
            bit5Ant = bit5;
            mainBusVoltsAnt = mainBusVolts;
        }

        /// <summary>
        /// Same output as SwitchoLights.DictionaryToString, including an empty string when disabled
        /// or on any exception.
        /// </summary>
        public string DictionaryToString(Dictionary<int, int> dictionary)
        {
            try
            {
                if (enabled)
                {
                    string stringData = " ";

                    foreach (KeyValuePair<int, int> kvp in dictionary)
                    {
                        stringData += kvp.Key.ToString() + " : " + kvp.Value.ToString() + "\n ";
                    }

                    return stringData.TrimEnd(',', ' ');
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void update()
        {

        }

        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
        }
    }
}
