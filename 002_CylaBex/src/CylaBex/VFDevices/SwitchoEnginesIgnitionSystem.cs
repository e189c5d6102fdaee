/*
 * Reads the turboprop start and auto-ignition switches and four magneto keys per engine from a
 * serial device. The constructor registers two I2C read commands and hooks reloadConfig to
 * configuration changes; reloadConfig loads the enabled flag and a Function for each turboprop
 * switch. UpdateData copies the device's inputsStatus into a snapshot, and each XxxChanged method
 * stores the value under its key (0 when absent) and returns whether the key was present. GetXxx
 * returns that stored value. The Function members and names match the electrical panel's, but they
 * form a separate enum type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CylaBex.Config;

namespace CylaBex.VFDevices
{
    public class SwitchoEnginesIgnitionSystem : VFHardwareDevice
    {
        /// <summary>
        /// This is a separate type from SwitchoEnginesElectricalSystem.Function even though the
        /// members match, so a value of one cannot be assigned to the other without a cast.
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
        /// These are static, so they are shared by all instances and rewritten by every
        /// reloadConfig.
        /// </summary>
        public static Function TurbopropLeftEngineStartFunction { get; set; }
        public static Function TurbopropLeftEngineAutoIgnitionFunction { get; set; }
        public static Function TurbopropRightEngineStartFunction { get; set; }
        public static Function TurbopropRightEngineAutoIgnitionFunction { get; set; }

        /// <summary>
        /// Each field holds the value stored by its XxxChanged method and starts at 0. The
        /// turboprop fields come from keys 1840 to 1843 and the magneto fields from keys 1872 to
        /// 1879.
        /// </summary>
        private int turbopropLeftEngineStart = 0;
        private int turbopropLeftEngineAutoIgnition = 0;
        private int turbopropRightEngineStart = 0;
        private int turbopropRightEngineAutoIgnition = 0;
        private int magnetoRightEngineLeft = 0;
        private int magnetoLeftEngineLeft = 0;
        private int magnetoBothEngineLeft = 0;
        private int magnetoStartEngineLeft = 0;
        private int magnetoRightEngineRight = 0;
        private int magnetoLeftEngineRight = 0;
        private int magnetoBothEngineRight = 0;
        private int magnetoStartEngineRight = 0;

        public SwitchoEnginesIgnitionSystem()
        {
            enabled = false;
            connected = false;
        }

        /// <summary>
        /// Sets enabled, then reloadConfig overrides it from configuration. Read commands are
        /// registered only when dev is non-null.
        /// </summary>
        public SwitchoEnginesIgnitionSystem(SerialDevice dev)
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
                    new I2CReadCommand(0x73, 1),
                    new I2CReadCommand(0x75, 1)
                };
                this.dev.setI2CReadComands(readCommands);
            }
        }

        /// <summary>
        /// Runs from the constructor and on every configuration change. Integer settings are cast
        /// to Function without a range check, so an out-of-range number gives an unnamed value
        /// rather than an error.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("SwitchoEnginesIgnitionSystem_enabled");
            TurbopropLeftEngineStartFunction = (Function)ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropLeftEngineStartFunction");
            TurbopropLeftEngineAutoIgnitionFunction = (Function)ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropLeftEngineAutoIgnitionFunction");
            TurbopropRightEngineStartFunction = (Function)ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropRightEngineStartFunction");
            TurbopropRightEngineAutoIgnitionFunction = (Function)ConfigManager.getInt("SwitchoEnginesIgnitionSystem_turbopropRightEngineAutoIgnitionFunction");
        }

        public SerialDevice GetDevice()
        {
            return dev;
        }

        /// <summary>
        /// Must be called before the XxxChanged methods, because dataChanged is null until then.
        /// The previous snapshot goes to dataAnt and the new one is a copy of data, so both
        /// branches below give the same result.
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
        /// Returns whether key 1840 is present, not whether it changed, and a missing key also sets
        /// turbopropLeftEngineStart to 0. Example: {1840: 1} gives 1 and true, while {} gives 0 and
        /// false.
        /// </summary>
        public bool TurboPropLeftEngineStartChanged()
        {
            return dataChanged.TryGetValue(1840, out turbopropLeftEngineStart);
        }

        public bool TurboPropLeftEngineAutoIgnitionChanged()
        {
            return dataChanged.TryGetValue(1841, out turbopropLeftEngineAutoIgnition);
        }

        public bool TurboPropRightEngineStartChanged()
        {
            return dataChanged.TryGetValue(1842, out turbopropRightEngineStart);
        }

        public bool TurboPropRightEngineAutoIgnitionChanged()
        {
            return dataChanged.TryGetValue(1843, out turbopropRightEngineAutoIgnition);
        }


        /// <summary>
        /// The left engine's magneto keys are not in name order: 1872 is both, 1873 right, 1874
        /// left and 1875 start. Keep this mapping when changing keys.
        /// </summary>
        public bool MagnetoRightEngineLeftChanged()
        {
            return dataChanged.TryGetValue(1873, out magnetoRightEngineLeft);
        }

        public bool MagnetoLeftEngineLeftChanged()
        {
            return dataChanged.TryGetValue(1874, out magnetoLeftEngineLeft);
        }

        public bool MagnetoBothEngineLeftChanged()
        {
            return dataChanged.TryGetValue(1872, out magnetoBothEngineLeft);
        }

        public bool MagnetoStartEngineLeftChanged()
        {
            return dataChanged.TryGetValue(1875, out magnetoStartEngineLeft);
        }

        /// <summary>
        /// The right engine uses 1876 for left, 1877 for start, 1878 for both and 1879 for right, a
        /// different order from the left engine.
        /// </summary>
        public bool MagnetoRightEngineRightChanged()
        {
            return dataChanged.TryGetValue(1879, out magnetoRightEngineRight);
        }

        public bool MagnetoLeftEngineRightChanged()
        {
            return dataChanged.TryGetValue(1876, out magnetoLeftEngineRight);
        }

        public bool MagnetoBothEngineRightChanged()
        {
            return dataChanged.TryGetValue(1878, out magnetoBothEngineRight);
        }

        public bool MagnetoStartEngineRightChanged()
        {
            return dataChanged.TryGetValue(1877, out magnetoStartEngineRight);
        }

        /// <summary>
        /// The getters return the value stored by the last matching XxxChanged call; UpdateData
        /// alone does not change them.
        /// </summary>
        public int GetTurbopropLeftEngineStart() {
            return turbopropLeftEngineStart;
        }
        public int GetTurbopropLeftEngineAutoIgnition() {
            return turbopropLeftEngineAutoIgnition;
        }
        public int GetTurbopropRightEngineStart() {
            return turbopropRightEngineStart;
        }
        public int GetTurbopropRightEngineAutoIgnition() {
            return turbopropRightEngineAutoIgnition;
        }

        public int GetMagnetoRightEngineLeft() {
            return magnetoRightEngineLeft;
        }
        public int GetMagnetoLeftEngineLeft() {
            return magnetoLeftEngineLeft;
        }
        public int GetMagnetoBothEngineLeft() {
            return magnetoBothEngineLeft;
        }
        public int GetMagnetoStartEngineLeft() {
            return  magnetoStartEngineLeft;
        }
        public int GetMagnetoRightEngineRight() {
            return magnetoRightEngineRight;
        }
        public int GetMagnetoLeftEngineRight() {
            return magnetoLeftEngineRight;
        }
        public int GetMagnetoBothEngineRight() {
            return magnetoBothEngineRight;
        }
        public int GetMagnetoStartEngineRight() {
            return magnetoStartEngineRight;
        }

        /// <summary>
        /// Joins the map into "key : value" lines ending in a newline when enabled. A disabled
        /// panel, a null map or an exception gives an empty string.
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
        /// Members come back sorted by their underlying value, which is the integer kept in
        /// configuration.
        /// </summary>
        public List<Function> GetFunctions()
        {
            return Enum.GetValues(typeof(Function)).Cast<Function>().ToList();
        }

        /// <summary>
        /// Names follow GetFunctions order so both lists share indexes. A Function without a case
        /// here is skipped, which shifts every later name.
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
        /// Forwards the value to the base class unchanged; unlike SoloGA1, there is no licence
        /// condition.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
        }
    }
}
