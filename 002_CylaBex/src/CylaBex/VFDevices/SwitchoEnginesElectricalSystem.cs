/*
 * Reads the five switches of an electrical panel from a serial device and keeps a user-chosen
 * Function for each, loaded from configuration. The constructor registers one I2C read command and
 * hooks reloadConfig to configuration changes. UpdateData copies the device's inputsStatus into a
 * snapshot, and each XxxChanged method stores the value under its key (0 if absent) and returns
 * whether the key was present. The GetXxx methods return the stored values, with both alternators
 * inverted. GetFunctions and GetFunctionsName list every Function in declaration order, with a
 * display name for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    public class SwitchoEnginesElectricalSystem : VFHardwareDevice
    {
        /// <summary>
        /// Configured integers are cast straight to this type, so 0 is AvionicsBus1 and 8 is
        /// TurbopropRightEngineAutoIgnition.
        /// </summary>
        public enum Function
        {
            AvionicsBus1,
            AvionicsBus2,
            LeftAlternator,
            Battery,
            RightAlternator,
            TurbopropLeftEngineStart,
            TurbopropLeftEngineAutoIgnition,
            TurbopropRightEngineStart,
            TurbopropRightEngineAutoIgnition
        }

        private SerialDevice dev;
        private I2CReadCommand[] readCommands = null;

        private Dictionary<int, int> dataChanged;
        public Dictionary<int, int> data { get; set; }
        public Dictionary<int, int> dataAnt { get; set; }
        public bool incomingData { get; set; }

        /// <summary>
        /// These are static, so every instance shares one set of assignments and each reloadConfig
        /// overwrites it for all of them.
        /// </summary>
        public static Function AvionicsBus1Function { get; set; }
        public static Function AvionicsBus2Function { get; set; }
        public static Function LeftAlternatorFunction { get; set; }
        public static Function BatteryFunction { get; set; }
        public static Function RightAlternatorFunction { get; set; }

        private int avionicsBus1 = 0;
        private int avionicsBus2 = 0;
        private int leftAlternator = 0;
        private int battery = 0;
        private int rightAlternator = 0;

        public SwitchoEnginesElectricalSystem()
        {
            enabled = false;
            connected = false;
        }

        public SwitchoEnginesElectricalSystem(SerialDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;

            incomingData = false;

            Config.ConfigManager.OnConfigChanged += reloadConfig;

            reloadConfig();

            if (this.dev != null)
            {
                readCommands = new I2CReadCommand[] {
                    new I2CReadCommand(0x71, 1)
                };
                this.dev.setI2CReadComands(readCommands);
            }
        }

        /// <summary>
        /// An integer outside 0 to 8 still casts without error and yields a Function with no named
        /// member, which GetFunctionsName would not list.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("SwitchoEnginesElectricalSystem_enabled");
            AvionicsBus1Function = (Function)ConfigManager.getInt("SwitchoEnginesElectricalSystem_avionicsBus1Function");
            AvionicsBus2Function = (Function)ConfigManager.getInt("SwitchoEnginesElectricalSystem_avionicsBus2Function");
            LeftAlternatorFunction = (Function)ConfigManager.getInt("SwitchoEnginesElectricalSystem_leftAlternatorFunction");
            BatteryFunction = (Function)ConfigManager.getInt("SwitchoEnginesElectricalSystem_batteryFunction");
            RightAlternatorFunction = (Function)ConfigManager.getInt("SwitchoEnginesElectricalSystem_rightAlternatorFunction");
        }

        public SerialDevice GetDevice()
        {
            return dev;
        }

        /// <summary>
        /// Must run before the XxxChanged methods, because dataChanged stays null until the first
        /// call, and dev must be non-null. Each call copies the current inputs, so lookups see
        /// fixed values until the next call.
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

        public bool AvionicsBus1Changed()
        {
            return dataChanged.TryGetValue(1808, out avionicsBus1);
        }

        public bool AvionicsBus2Changed()
        {
            return dataChanged.TryGetValue(1809, out avionicsBus2);
        }

        /// <summary>
        /// Reads key 1811 for the left alternator and 1810 for the battery; in this panel 1809
        /// belongs to avionics bus 2.
        /// </summary>
        public bool LeftAlternatorChanged()
        {
            return dataChanged.TryGetValue(1811, out leftAlternator);
        }

        public bool BatteryChanged()
        {
            return dataChanged.TryGetValue(1810, out battery);
        }

        public bool RightAlternatorChanged()
        {
            return dataChanged.TryGetValue(1812, out rightAlternator);
        }

        public int GetAvionicsBus1() {
            return avionicsBus1;
        }
        public int GetAvionicsBus2() {
            return avionicsBus2;
        }
        /// <summary>
        /// The value is inverted: a stored 1 reports 0, and any other value reports 1, including
        /// the initial 0 and the 0 left by a missing key. Example: key 1811 = 1 gives 0, and key
        /// 1811 = 0 gives 1.
        /// </summary>
        public int GetLeftAlternator() {
            return leftAlternator == 1 ? 0 : 1;
        }
        public int GetBattery() {
            return battery;
        }
        public int GetRightAlternator() {
            return rightAlternator == 1 ? 0 : 1;
        }
        

        /// <summary>
        /// Lists the map as "key : value" lines when enabled. A disabled panel, a null map or an
        /// exception gives an empty string.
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
            catch (Exception) { }

            return "";
        }

        public void update()
        { }

        /// <summary>
        /// Enum.GetValues returns the members sorted by value, so index i in this list is also the
        /// integer stored in configuration for that function.
        /// </summary>
        public List<Function> GetFunctions()
        {
            return Enum.GetValues(typeof(Function)).Cast<Function>().ToList();
        }

        /// <summary>
        /// Builds the display names in the same order as GetFunctions, so both lists can be indexed
        /// together. A Function added without a case here would be left out and shift every later
        /// name by one.
        /// </summary>
        public List<string> GetFunctionsName()
        {
            List<Function> functions = GetFunctions();
            List<string> functionsName = new List<string>();

            foreach (Function function in functions)
            {
                switch (function)
                {
                    case Function.AvionicsBus1:
                        functionsName.Add("Avionics BUS 1");
                        break;
                    case Function.AvionicsBus2:
                        functionsName.Add("Avionics BUS 2");
                        break;
                    case Function.LeftAlternator:
                        functionsName.Add("Left Alternator / Generator 1");
                        break;
                    case Function.Battery:
                        functionsName.Add("Battery");
                        break;
                    case Function.RightAlternator:
                        functionsName.Add("Right Alternator / Generator 2");
                        break;
                    case Function.TurbopropLeftEngineStart:
                        functionsName.Add("Turboprop Left Engine Start");
                        break;
                    case Function.TurbopropLeftEngineAutoIgnition:
                        functionsName.Add("Turboprop Left Engine Auto Ignition");
                        break;
                    case Function.TurbopropRightEngineStart:
                        functionsName.Add("Turboprop Right Engine Start");
                        break;
                    case Function.TurbopropRightEngineAutoIgnition:
                        functionsName.Add("Turboprop Right Engine Auto Ignition");
                        break;
                }
            }

            return functionsName;
        }

        /// <summary>
        /// Passes the value through unchanged, with no licence condition.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
        }
    }
}
