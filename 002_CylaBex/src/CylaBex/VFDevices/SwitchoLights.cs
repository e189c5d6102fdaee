/*
 * Wraps one panel board attached through a SerialDevice. The connected constructor registers two
 * I2C reads and hooks config reloads. Each cycle, UpdateData copies the device's input table into
 * a snapshot. The *Changed methods then pull single input numbers out of that snapshot into cached
 * fields, and the Get methods read those fields back. The Function enum and its static properties
 * hold a per-switch mapping loaded from config, and GetFunctions and GetFunctionsName supply
 * matching value and label lists for it.
 */
using CylaBex.Config;

using System;
using System.Collections.Generic;
using System.Linq;

namespace CylaBex.VFDevices
{
    public class SwitchoLights : VFHardwareDevice
    {
        public enum Function
        {
            PanelLight,
            BeaconLights,
            LandingLights,
            TaxiLights,
            NavLights,
            StrobeLights,
            RecognLights,
            PitotHeat,
            FuelPumpLeft,
            FuelPumpRight,
            PropDeice
        }

        /// <summary>
        /// Static, so every instance shares one mapping, and the last reloadConfig on any instance
        /// sets it for all.
        /// </summary>
        public static Function PanelLightFunction { get; set; }
        public static Function BeaconLightsFunction { get; set; }
        public static Function LandingLightsFunction { get; set; }
        public static Function TaxiLightsFunction { get; set; }
        public static Function NavLightsFunction { get; set; }
        public static Function StrobeLightsFunction { get; set; }
        public static Function RecognLightsFunction { get; set; }
        public static Function PitotHeatFunction { get; set; }
        public static Function FuelPumpLeftFunction { get; set; }
        public static Function FuelPumpRightFunction { get; set; }
        public static Function PropDeiceFunction { get; set; }

        SerialDevice dev;

        public Dictionary<int, int> data { get; set; }
        /// <summary>
        /// Snapshot from the UpdateData call before the latest one, so it lags one cycle behind
        /// dataChanged.
        /// </summary>
        public Dictionary<int, int> dataAnt { get; set; }
        /// <summary>
        /// Copy of the whole input table from the latest UpdateData, not only the inputs that
        /// changed; null until UpdateData first runs.
        /// </summary>
        Dictionary<int, int> dataChanged;
        public bool incomingData { get; set; }
        I2CReadCommand[] readCommands;

        /// <summary>
        /// Raw readings stored by the matching *Changed methods: 0 until first read, and set back
        /// to 0 whenever a read finds its input number absent.
        /// </summary>
        int _panelLight = 0;
        int _beaconLights = 0;
        int _landingLights = 0;
        int _taxiLights = 0;
        int _navLights = 0;
        int _strobeLights = 0;
        int _recognLights = 0;
        int _pitotHeat = 0;
        int _propDeice = 0;
        int _fuelPumpLeft = 0;
        int _fuelPumpRight = 0;
        int _fuelTankSelectorLeft = 0;
        int _fuelTankSelectorRight = 0;
        int _fuelTankSelectorCrossFeedLeft = 0;
        int _fuelTankSelectorCrossFeedRight = 0;

        /// <summary>
        /// Instance with no device and no config hook; UpdateData must not be called on it, since
        /// it reads from the device.
        /// </summary>
        public SwitchoLights()
        {
            enabled = false;
            connected = false;
        }

        /// <summary>
        /// enabled is set before reloadConfig, so the config value overrides it; the read commands
        /// are only registered when a device is given.
        /// </summary>
        public SwitchoLights(SerialDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;
            incomingData = false;
            ConfigManager.OnConfigChanged += reloadConfig;

            reloadConfig();

            if (this.dev != null) {
                readCommands = new I2CReadCommand[2]{
                    new I2CReadCommand(0x77, 0x01),
                    new I2CReadCommand(0x79, 0x01)
                };
                this.dev.setI2CReadComands(readCommands);
            }
        }

        /// <summary>
        /// Runs at construction and on every config change. Each int is cast straight to Function,
        /// which C# does not range-check, so a stored value outside 0 to 10 yields an unnamed
        /// Function.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("SwitchoLights_enabled");

            PanelLightFunction = (Function)ConfigManager.getInt("SwitchoLights_panelLightFunction");
            BeaconLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_beaconLightsFunction");
            LandingLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_landingLightsFunction");
            TaxiLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_taxiLightsFunction");
            NavLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_navLightsFunction");
            StrobeLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_strobeLightsFunction");
            RecognLightsFunction = (Function)ConfigManager.getInt("SwitchoLights_recognLightsFunction");
            PitotHeatFunction = (Function)ConfigManager.getInt("SwitchoLights_pitotHeatFunction");
            FuelPumpLeftFunction = (Function)ConfigManager.getInt("SwitchoLights_fuelPumpLeftFunction");
            FuelPumpRightFunction = (Function)ConfigManager.getInt("SwitchoLights_fuelPumpRightFunction");
            PropDeiceFunction = (Function)ConfigManager.getInt("SwitchoLights_propDeiceFunction");

        }

        public SerialDevice GetDevice()
        {
            return dev;
        }

        /// <summary>
        /// Must run before any *Changed method, because those read dataChanged. Each call first
        /// moves the previous snapshot into dataAnt, then copies the current table.
        /// </summary>
        public void UpdateData()
        {
            data = dev.inputsStatus;

            if(dataChanged != null)
            {
                dataAnt = new Dictionary<int, int>(dataChanged);
            }
            if(dataAnt != null)
            {
                dataChanged = new Dictionary<int, int>(data);
            } else
            {
                dataChanged = new Dictionary<int, int>(data);
            }
        }

        /// <summary>
        /// Returns whether input 1907 is present in the snapshot, not whether it moved, and stores
        /// its value in _panelLight (0 if absent). The methods below follow the same pattern, each
        /// with its own input number.
        /// </summary>
        public bool PanelLightChanged()
        {
            return dataChanged.TryGetValue(1907, out _panelLight);
        }
        public bool BeaconLightsChanged()
        {
            return dataChanged.TryGetValue(1906, out _beaconLights);
        }
        public bool LandingLightsChanged()
        {
            return dataChanged.TryGetValue(1905, out _landingLights);
        }
        public bool TaxiLightsChanged()
        {
            return dataChanged.TryGetValue(1904, out _taxiLights);
        }
        public bool NavLightsChanged()
        {
            return dataChanged.TryGetValue(1909, out _navLights);
        }
        public bool StrobeLightsChanged()
        {
            return dataChanged.TryGetValue(1910, out _strobeLights);
        }
        public bool RecognLightsChanged()
        {
            return dataChanged.TryGetValue(1911, out _recognLights);
        }
        public bool PitotHeatChanged()
        {
            return dataChanged.TryGetValue(1908, out _pitotHeat);
        }
        public bool PropDeiceChanged()
        {
            return dataChanged.TryGetValue(1941, out _propDeice);
        }

        public bool FuelPumpLeftChanged()
        {
            return dataChanged.TryGetValue(1940, out _fuelPumpLeft);
        }
        public bool FuelPumpRightChanged()
        {
            return dataChanged.TryGetValue(1942, out _fuelPumpRight);
        }
        public bool FuelTankSelectorLeftChanged()
        {
            return dataChanged.TryGetValue(1938, out _fuelTankSelectorLeft);
        }
        public bool FuelTankSelectorRightChanged()
        {
            return dataChanged.TryGetValue(1939, out _fuelTankSelectorRight);
        }
        public bool FuelTankSelectorCrossFeedLeftChanged()
        {
            return dataChanged.TryGetValue(1937, out _fuelTankSelectorCrossFeedLeft);
        }
        public bool FuelTankSelectorCrossFeedRightChanged()
        {
            return dataChanged.TryGetValue(1936, out _fuelTankSelectorCrossFeedRight);
        }

        /// <summary>
        /// Return what the matching *Changed call last stored, so they are only current if that
        /// method ran after the latest UpdateData.
        /// </summary>
        public int GetPanelLight() { return _panelLight; }
        public int GetBeaconLights() { return _beaconLights; }
        public int GetLandingLights() { return _landingLights; }
        public int GetTaxiLights() { return _taxiLights; }
        public int GetNavLights() { return _navLights; }
        public int GetStrobeLights() { return _strobeLights; }
        public int GetRecognLights() { return _recognLights; }
        public int GetPitotHeat() { return _pitotHeat; }
        /// <summary>
        /// Inverted: a raw 1 reads as 0, and anything else, including the 0 left by an absent
        /// input, reads as 1. The pump and tank selector getters below do the same; the cross-feed
        /// ones do not.
        /// </summary>
        public int GetPropDeice() { return _propDeice == 1 ? 0 : 1; }

        public int GetFuelPumpLeft() { return _fuelPumpLeft == 1 ? 0 : 1; }
        public int GetFuelPumpRight() { return _fuelPumpRight == 1 ? 0 : 1; }
        public int GetFuelTankSelectorLeft() { return _fuelTankSelectorLeft == 1 ? 0 : 1; }
        public int GetFuelTankSelectorRight() { return _fuelTankSelectorRight == 1 ? 0 : 1; }
        public int GetFuelTankSelectorCrossFeedLeft() { return _fuelTankSelectorCrossFeedLeft; }
        public int GetFuelTankSelectorCrossFeedRight() { return _fuelTankSelectorCrossFeedRight; }

        /// <summary>
        /// Builds one leading space, then "key : value" plus a newline and a space per entry;
        /// TrimEnd strips only the final space, so {1907: 1, 1906: 0} gives " 1907 : 1\n 1906 :
        /// 0\n". Returns an empty string when disabled, or when anything throws, such as a null
        /// dictionary in the foreach.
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
                } else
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

        /// <summary>
        /// All Function values in ascending numeric order, which here is declaration order, since
        /// the members take the implicit values 0 to 10.
        /// </summary>
        public List<Function> GetFunctions()
        {
            return Enum.GetValues(typeof(Function)).Cast<Function>().ToList();
        }

        /// <summary>
        /// Labels come out in GetFunctions order, so index i in both lists names the same Function.
        /// A member without a case adds no label and shifts every later label by one, so each new
        /// enum member needs a case here.
        /// </summary>
        public List<string> GetFunctionsName()
        {
            List<Function> functions = GetFunctions();
            List<string> functionsName = new List<string>();
            foreach (Function function in functions)
            {
                switch (function)
                {
                    case Function.PanelLight:
                        functionsName.Add("Panel Light");
                        break;
                    case Function.BeaconLights:
                        functionsName.Add("Beacon Lights");
                        break;
                    case Function.LandingLights:
                        functionsName.Add("Landing Lights");
                        break;
                    case Function.TaxiLights:
                        functionsName.Add("Taxi Lights");
                        break;
                    case Function.NavLights:
                        functionsName.Add("Nav Lights");
                        break;
                    case Function.StrobeLights:
                        functionsName.Add("Strobe Lights");
                        break;
                    case Function.RecognLights:
                        functionsName.Add("Recogn Lights");
                        break;
                    case Function.PitotHeat:
                        functionsName.Add("Pitot Heat");
                        break;
                    case Function.FuelPumpLeft:
                        functionsName.Add("Fuel Pump Left");
                        break;
                    case Function.FuelPumpRight:
                        functionsName.Add("Fuel Pump Right");
                        break;
                    case Function.PropDeice:
                        functionsName.Add("Prop De-Ice");
                        break;
                }

            }

            return functionsName;
        }

        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
        }
    }
}
