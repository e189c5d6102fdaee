/*
 * Tracks the switch positions of one serial panel, and the device's product ID picks one of two
 * key layouts. The constructor registers six I2C read commands on the device and subscribes to
 * configuration changes. After that a caller must run UpdateData, which copies the device's
 * inputsStatus map into a private snapshot, and only then the XxxChanged methods. Each of those
 * looks up one integer key in the snapshot, stores the value it finds (or 0) in a field and
 * returns whether the key was present, and the matching GetXxx returns that stored field. Layout 1
 * merges several keys for the magnetos and parking brake and reports no primers.
 */
using System;
using System.Collections.Generic;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    /// <summary>
    /// Inherits enabled, connected and setEnabled from VFHardwareDevice. Only the constructor that
    /// takes a SerialDevice wires up a device and reads input.
    /// </summary>
    public class SoloGA1 : VFHardwareDevice
    {
        /// <summary>
        /// Null when the parameterless constructor is used. UpdateData reads dev.inputsStatus, so
        /// calling it on such an instance throws a NullReferenceException.
        /// </summary>
        private SerialDevice dev;

        private I2CReadCommand[] readCommands = null;
        /// <summary>
        /// Snapshot taken by the latest UpdateData. It is null until the first call, so any
        /// XxxChanged method called before then throws.
        /// </summary>
        private Dictionary<int, int> dataChanged;
        /// <summary>
        /// Taken from dev.inputsStatus by the last UpdateData. The lookup methods never read it
        /// directly, only the copy in dataChanged.
        /// </summary>
        public Dictionary<int, int> data { get; set; }
        /// <summary>
        /// Copy of the snapshot from the call before the latest UpdateData. It stays null after the
        /// first call and is filled only from the second call on.
        /// </summary>
        public Dictionary<int, int> dataAnt { get; set; }
        public bool incomingData { get; set; }

        /// <summary>
        /// 0 selects the default key layout and 1 the layout for a device whose PID reads "119E".
        /// It is set only in the constructor.
        /// </summary>
        private int _soloGa1Version = 0;

        private int avionics = 0;
        private int leftAlternator = 0;
        private int battery = 0;
        private int rightAlternator = 0;
        private int magnetoLeftEngineLeft = 0;
        private int magnetoRightEngineLeft = 0;
        private int magnetoLeftEngineRight = 0;
        private int magnetoRightEngineRight = 0;
        private int leftEngineStart = 0;
        private int rightEngineStart = 0;
        private int primeLeft = 0;
        private int primeRight = 0;
        private int parkingBrake = 0;
        private int beaconLights = 0;
        private int landLights = 0;
        private int taxiLights = 0;
        private int navLights = 0;
        private int strobeLights = 0;
        private int recognLights = 0;
        private int pitotHeat = 0;
        private int propDeice = 0;
        private int propSync = 0;
        private int fuelPumpLeft = 0;
        private int fuelPumpRight = 0;
        private int landingGear = 0;
        private int flapsUp = 0;
        /// <summary>
        /// Flap value seen by the previous FlapsUpChanged call. Because it starts at 0, a first
        /// reading of 0 counts as no change.
        /// </summary>
        private int prevFlapsUp = 0;
        private int flapsDown = 0;
        private int prevFlapsDn = 0;
        private int cowlFlapsLeft = 0;
        private int cowlFlapsRight = 0;

        public SoloGA1()
        {
            enabled = false;
            connected = false;
        }

        /// <summary>
        /// Marks the panel enabled and connected, but reloadConfig runs a few lines later and
        /// sets enabled from the stored setting through setEnabled, so only with a valid licence.
        /// </summary>
        public SoloGA1(SerialDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;

            incomingData = false;

            // The null check stops a null device from throwing here. Such an instance stays on
            // layout 0 and gets no read commands.
            if (this.dev != null && this.dev.GetPID() == "119E")
            {
                _soloGa1Version = 1;
            }

            // Subscribing before the first reloadConfig means later configuration changes also
            // update enabled on this instance.
            Config.ConfigManager.OnConfigChanged += reloadConfig;

            reloadConfig();

            if (this.dev != null)
            {
                // Hands the device this panel's list of I2C read commands. Nothing else in this
                // class uses readCommands afterwards.
                readCommands = new I2CReadCommand[] {
                    new I2CReadCommand(0x71, 0x01),
                    new I2CReadCommand(0x73, 0x01),
                    new I2CReadCommand(0x75, 0x01),
                    new I2CReadCommand(0x77, 0x01),
                    new I2CReadCommand(0x7D, 0x01),
                    new I2CReadCommand(0x4D, 0x01),
                };
                this.dev.setI2CReadComands(readCommands);
            }
        }

        /// <summary>
        /// Called from the constructor and on every ConfigManager.OnConfigChanged. It refreshes
        /// only enabled, through setEnabled, so the licence check applies.
        /// </summary>
        public void reloadConfig()
        {
            setEnabled(ConfigManager.getBool("SoloGA1_enabled"));
        }

        public SerialDevice GetDevice()
        {
            return dev;
        }

        /// <summary>
        /// Must run before the XxxChanged methods on each poll. It reads the device's current
        /// inputsStatus, moves the old snapshot into dataAnt, then copies data into a new
        /// dataChanged, so later lookups are unaffected by changes made to that dictionary
        /// afterwards.
        /// </summary>
        public void UpdateData()
        {
            data = dev.inputsStatus;

            if (dataChanged != null)
            {
                dataAnt = new Dictionary<int, int>(dataChanged);
            }

            // Both branches build the same copy, so after this step dataChanged mirrors data
            // whatever dataAnt holds. An empty data gives an empty snapshot, and every plain
            // XxxChanged then returns false and zeroes its field.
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
        /// This is the pattern for the plain switches. TryGetValue writes the found value into the
        /// field, or 0 when the key is missing, and the result reports key presence, not a
        /// comparison with an earlier value. Example: a snapshot of {1808: 1} gives avionics = 1
        /// and true, while an empty snapshot gives avionics = 0 and false.
        /// </summary>
        public bool AvionicsChanged()
        {
            return dataChanged.TryGetValue(1808, out avionics);
        }

        public bool LeftAlternatorChanged()
        {
            return dataChanged.TryGetValue(1809, out leftAlternator);
        }

        public bool BatteryChanged()
        {
            return dataChanged.TryGetValue(1810, out battery);
        }

        public bool RightAlternatorChanged()
        {
            return dataChanged.TryGetValue(1811, out rightAlternator);
        }

        /// <summary>
        /// On layout 0 this reads key 1812. On layout 1, a 1 in either key 1814 or key 1815 forces
        /// the value to 1; otherwise key 1813 is read.
        /// </summary>
        public bool MagnetoLeftEngineLeftChanged()
        {

            if (_soloGa1Version == 1)
            {

                int firstPin = 0;
                int secondPin = 0;
                dataChanged.TryGetValue(1814, out firstPin);
                dataChanged.TryGetValue(1815, out secondPin);
                // Example on layout 1: 1814 = 0 and 1815 = 1 sets magnetoLeftEngineLeft to 1 and
                // returns true without reading 1813. With both keys 0 or missing, the result comes
                // from 1813.
                if (firstPin == 1 || secondPin == 1)
                {

                    magnetoLeftEngineLeft = 1;
                    return true;
                }
                else
                {
                    return dataChanged.TryGetValue(1813, out magnetoLeftEngineLeft);
                }
                
            }
            else
            {
                return dataChanged.TryGetValue(1812, out magnetoLeftEngineLeft);
            }
        }

        /// <summary>
        /// Mirrors the left-magneto method for the same engine, with keys 1812 and 1813 swapped
        /// between the layouts. Keys 1814 and 1815 also force 1 here, so both left-engine magnetos
        /// read 1 when either key is set.
        /// </summary>
        public bool MagnetoRightEngineLeftChanged()
        {
            if (_soloGa1Version == 1)
            {

                int firstPin = 0;
                int secondPin = 0;
                dataChanged.TryGetValue(1814, out firstPin);
                dataChanged.TryGetValue(1815, out secondPin);
                if (firstPin == 1 || secondPin == 1)
                {

                    magnetoRightEngineLeft= 1;
                    return true;
                }
                else
                {
                    return dataChanged.TryGetValue(1812, out magnetoRightEngineLeft);
                }
            }
            else
            {
                return dataChanged.TryGetValue(1813, out magnetoRightEngineLeft);
            }
        }

        /// <summary>
        /// On layout 1 this uses 1842 and 1843 as the forcing pair and 1841 as the plain key;
        /// layout 0 reads 1814. MagnetoRightEngineRightChanged uses the same pair with 1840.
        /// </summary>
        public bool MagnetoLeftEngineRightChanged()
        {
            if (_soloGa1Version == 1)
            {

                int firstPin = 0;
                int secondPin = 0;
                dataChanged.TryGetValue(1842, out firstPin);
                dataChanged.TryGetValue(1843, out secondPin);
                if (firstPin == 1 || secondPin == 1)
                {

                    magnetoLeftEngineRight = 1;
                    return true;
                }
                else
                {
                    return dataChanged.TryGetValue(1841, out magnetoLeftEngineRight);
                }
            }
            else
            {
                return dataChanged.TryGetValue(1814, out magnetoLeftEngineRight);
            }
        }

        public bool MagnetoRightEngineRightChanged()
        {
            if (_soloGa1Version == 1)
            {

                int firstPin = 0;
                int secondPin = 0;
                dataChanged.TryGetValue(1842, out firstPin);
                dataChanged.TryGetValue(1843, out secondPin);
                if (firstPin == 1 || secondPin == 1)
                {

                    magnetoRightEngineRight = 1;
                    return true;
                }
                else
                {
                    return dataChanged.TryGetValue(1840, out magnetoRightEngineRight);
                }
            }
            else
            {
                return dataChanged.TryGetValue(1815, out magnetoRightEngineRight);
            }
        }

        /// <summary>
        /// On layout 1, key 1815 is also one of the left magnetos' forcing keys, so the same input
        /// drives both the starter value and the magnetos.
        /// </summary>
        public bool LeftEngineStartChanged()
        {
            if (_soloGa1Version == 1)
            {
                // These writes happen on layout 1 only when key 1815 holds 1. Both
                // left-magneto getters then return 1 until a magneto method overwrites them, so
                // call order decides what the getters report.
                bool found = dataChanged.TryGetValue(1815, out leftEngineStart);
                if (leftEngineStart == 1)
                {
                    magnetoLeftEngineLeft = 1;
                    magnetoRightEngineLeft = 1;
                }
                return found;
            }
            else
            {
                return dataChanged.TryGetValue(1843, out leftEngineStart);
            }
        }

        /// <summary>
        /// Layout 1 reads 1843, the second forcing key of the right magnetos, and sets both right
        /// magnetos to 1 the same way. Layout 0 reads 1844 and leaves the magnetos alone.
        /// </summary>
        public bool RightEngineStartChanged()
        {
            if (_soloGa1Version == 1)
            {
                bool found = dataChanged.TryGetValue(1843, out rightEngineStart);
                if (rightEngineStart == 1)
                {
                    magnetoLeftEngineRight = 1;
                    magnetoRightEngineRight = 1;
                }
                return found;
            }
            else
            {
                return dataChanged.TryGetValue(1844, out rightEngineStart);
            }
            
        }

        /// <summary>
        /// Layout 1 reports no primer: it returns false without touching primeLeft, and
        /// GetPrimeLeft returns 0 for that layout.
        /// </summary>
        public bool PrimeLeftChanged()
        {
            if (_soloGa1Version == 1)
            {
                return false;
            }
            else
            {
                return dataChanged.TryGetValue(1845, out primeLeft);
            }
                
        }

        public bool PrimeRightChanged()
        {
            if (_soloGa1Version == 1)
            {
                return false;
            }
            else
            {
                return dataChanged.TryGetValue(1846, out primeRight);
            }
        }

        /// <summary>
        /// Layout 1 combines keys 1168 and 1232, while layout 0 reads key 1847 like the plain
        /// switches.
        /// </summary>
        public bool ParkingBrakeChanged()
        {

            if (_soloGa1Version == 1)
            {
                int parkingBrake1 = 0;
                int parkingBrake2 = 0;
                    dataChanged.TryGetValue(1168, out parkingBrake1);
                    dataChanged.TryGetValue(1232, out parkingBrake2);
                    // Missing keys read as 0, so a snapshot holding neither key sets parkingBrake
                    // to 0 and returns true. False comes only when neither value is 1 and at least
                    // one is nonzero, for example 1168 = 2 and 1232 = 0; parkingBrake then keeps
                    // its previous value.
                    if (parkingBrake1 == 1 || parkingBrake2 == 1)
                    {
                        parkingBrake = 1;
                        return true;
                    } else if(parkingBrake1 == 0 && parkingBrake2 == 0){
                        parkingBrake = 0;
                        return true;
                    }
                    else return false;

            }
            else
            {
                return dataChanged.TryGetValue(1847, out parkingBrake);
            }
        }

        public bool BeaconLightsChanged()
        {
            return dataChanged.TryGetValue(1872, out beaconLights);
        }

        public bool LandingLightsChanged()
        {
            return dataChanged.TryGetValue(1873, out landLights);
        }

        public bool TaxiLightsChanged()
        {
            return dataChanged.TryGetValue(1874, out taxiLights);
        }

        public bool NavLightsChanged()
        {
            return dataChanged.TryGetValue(1875, out navLights);
        }

        public bool StrobeLightsChanged()
        {
            return dataChanged.TryGetValue(1876, out strobeLights);
        }

        public bool RecognLightsChanged()
        {
            return dataChanged.TryGetValue(1877, out recognLights);
        }

        public bool PitotHeatChanged()
        {
            return dataChanged.TryGetValue(1878, out pitotHeat);
        }

        public bool PropDeiceChanged()
        {

            return dataChanged.TryGetValue(1879, out propDeice);

        }

        public bool PropSyncChanged()
        {

            return dataChanged.TryGetValue(1906, out propSync);

        }



        public bool FuelPumpLeftChanged()
        {

            return dataChanged.TryGetValue(1904, out fuelPumpLeft);

        }
        public bool FuelPumpRightChanged()
        {

            return dataChanged.TryGetValue(1905, out fuelPumpRight);

        }

        public bool LandingGearChanged()
        {

            return dataChanged.TryGetValue(1907, out landingGear);

        }

        /// <summary>
        /// Unlike the plain switches, this compares against the value from the previous call and so
        /// returns true only on a transition. Example: with prevFlapsUp at 0 and key 1908 = 1 it
        /// returns true, and the next call with 1 returns false. If the key then vanishes, flapsUp
        /// becomes 0 and it returns true again.
        /// </summary>
        public bool FlapsUpChanged()
        {
            bool changed = false;

            dataChanged.TryGetValue(1908, out flapsUp);

            if (prevFlapsUp != flapsUp) changed = true;

            // Stored on every call, so calling this twice after one UpdateData makes the second
            // call return false.
            prevFlapsUp = flapsUp;

            return changed;
        }

        /// <summary>
        /// Uses the same transition test on key 1909, with prevFlapsDn as its memory.
        /// </summary>
        public bool FlapsDownChanged()
        {
            bool changed = false;

            dataChanged.TryGetValue(1909, out flapsDown);

            if (prevFlapsDn != flapsDown) changed = true;

            prevFlapsDn = flapsDown;

            return changed;
        }



        public bool CowlFlapsLeftChanged()
        {

            return dataChanged.TryGetValue(1910, out cowlFlapsLeft);

        }

        public bool CowlFlapsRightChanged()
        {

            return dataChanged.TryGetValue(1911, out cowlFlapsRight);

        }

        /// <summary>
        /// The getters return only what the last matching XxxChanged call stored; calling
        /// UpdateData alone does not change them.
        /// </summary>
        public int GetAvionics() { 
            return avionics;
        }
        public int GetLeftAlternator() {
            return leftAlternator;
        }
        public int GetBattery() {
            return battery;
        }
        public int GetRightAlternator() {
            return rightAlternator;
        }
        public int GetMagnetoLeftEngineLeft() { 
            return magnetoLeftEngineLeft;
        }
        public int GetMagnetoRightEngineLeft()
        {
            return magnetoRightEngineLeft;
        }
        public int GetMagnetoLeftEngineRight() { 
            return magnetoLeftEngineRight;
        }
        public int GetMagnetoRightEngineRight() { 
            return magnetoRightEngineRight;
        }
        public int GetLeftEngineStart() { 
            return leftEngineStart;
        }
        public int GetRightEngineStart() { 
            return rightEngineStart;
        }
        /// <summary>
        /// Layout 1 reports 0 here regardless of primeLeft.
        /// </summary>
        public int GetPrimeLeft() {
            if (_soloGa1Version == 1)
            {
                return 0;
            }
            else
            {
                return primeLeft;
            }
            
        }
        public int GetPrimeRight() {
            if (_soloGa1Version == 1)
            {
                return 0;
            }
            else
            {
                return primeRight;
            }
        }
        public int GetParkingBrake() { 
            return parkingBrake;
        }
        public int GetBeaconLights() { 
            return beaconLights;
        }
        public int GetLandingLights()
        {
            return landLights;
        }
        public int GetTaxiLights() { 
            return taxiLights;
        }
        public int GetNavLights() { 
            return navLights;
        }
        public int GetStrobeLights() { 
            return strobeLights;
        }
        public int GetRecognLights() { 
            return recognLights;
        }
        public int GetPitotHeat() { 
            return pitotHeat;
        }       
        public int GetPropDeice() { 
            return propDeice;
        }
        public int GetPropSync() { 
            return propSync;
        }
        public int GetFuelPumpLeft() { 
            return fuelPumpLeft;
        }
        public int GetFuelPumpRight() { 
            return fuelPumpRight;
        }
        public int GetLandingGear() { 
            return landingGear;
        }
        public int GetFlapsUp() {
            return flapsUp;
        }
        public int GetFlapsDown() {
            return flapsDown;
        }
        public int GetCowlFlapsLeft() { 
            return cowlFlapsLeft;
        }
        public int GetCowlFlapsRight() { 
            return cowlFlapsRight;
        }

        /// <summary>
        /// Formats a map as one "key : value" line per entry when the panel is enabled. A disabled
        /// panel, a null map or any exception gives an empty string. Example: {1808: 1, 1809: 0}
        /// gives " 1808 : 1\n 1809 : 0\n", because TrimEnd drops only the space after the last
        /// newline.
        /// </summary>
        public string DictionaryToString(Dictionary<int, int> dictionary)
        {
            try
            {
                if (enabled)
                {
                    string dictionaryString = " ";
                    foreach (KeyValuePair<int, int> kvp in dictionary)
                    {
                        dictionaryString += kvp.Key.ToString() + " : " + kvp.Value.ToString() + "\n ";
                    }

                    return dictionaryString.TrimEnd(' ', ',');
                }
                else
                {
                    return "";
                }
            }
            catch (System.Exception) { }

            return "";
        }

        /// <summary>
        /// Does nothing; input handling in this class goes through UpdateData and the XxxChanged
        /// methods.
        /// </summary>
        public void update()
        {}

        /// <summary>
        /// Passes the requested state to the base class only when App.s_validLicense is also true,
        /// so without that flag this panel stays disabled whatever value is passed.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value && App.s_validLicense);
        }
    }

}
