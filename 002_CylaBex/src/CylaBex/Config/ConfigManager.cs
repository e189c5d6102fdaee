/*
 * Holds every setting in memory, as a float or an int array under a string key, and mirrors the
 * whole set to one XML file in the user's application-data folder. Initialize fills in defaults,
 * overlays what the file holds, and then subscribes save to OnConfigChanged, so from then on every
 * set rewrites the file. A loading flag stops those writes while the file is being read back. Two
 * two-entry path arrays record which of two attached devices of each kind sits in the first slot.
 * The IsYokoFOConfigured, IsRuddoFOConfigured and toggle methods compare, replace or swap those
 * slots and then save.
 */
using Avalonia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CylaBex.VFDevices;

namespace CylaBex.Config
{
    public static class ConfigManager
    {
        /// <summary>
        /// Flags and numbers share one map as floats, with booleans stored as 1 or 0, and a key
        /// never set reads back as 0. Per-value tables go in the second map. The concurrency level
        /// of 2 and the initial capacities of 100 and 6 only size the maps at first; both grow as
        /// keys are added.
        /// </summary>
        private static ConcurrentDictionary<string, float> settingsDictionary = new ConcurrentDictionary<string, float>(2, 100);
        private static ConcurrentDictionary<string, int[]> settingsArrayDictionary = new ConcurrentDictionary<string, int[]>(2, 6);


        /// <summary>
        /// Two slots of device paths are kept per device kind. The slot order is what the toggle
        /// methods swap and what the IsYokoFOConfigured and IsRuddoFOConfigured checks report as 1
        /// or 2.
        /// </summary>
        private static string[] deviceYokoPath = { "", "" };
        private static string[] deviceRuddoPath = { "", "" };


        /// <summary>
        /// The event starts with an empty handler, so it can be raised without a null check before
        /// anything subscribes.
        /// </summary>
        public static event Action OnConfigChanged = () => { };


        public static void Initialize()
        {
            // Defaults go in first so every key exists even when the file is missing or holds only
            // some keys. While they are set, OnConfigChanged has only its empty handler, so the
            // defaults themselves are not written to the file.
            resetInitializeConfig();

            // Saved values then replace the defaults key by key; keys absent from the file keep
            // their defaults.
            load();

            // save is subscribed last, so nothing set before this point triggers a write. Calling
            // Initialize again would subscribe save a second time, and every set would then write
            // the file twice.
            ConfigManager.OnConfigChanged += save;
        }

        /*
         * Initialize config with default values
         */
        public static void resetInitializeConfig()
        {
            
            set("General_StartMinimized", 0);
            set("General_DeveloperMode", 0);
            set("Yoko_enabled", 1);
            set("Yoko_calibrated", 1);
            set("Yoko_HatswitchDisabled", 0);
            set("Yoko_AileronCurve", 5);
            set("Yoko_ElevatorCurve", 5);
            set("Yoko_topTurnLeftMax", 0);
            set("Yoko_topTurnRightMax", 10000);
            set("Yoko_topPressMax", 0);
            set("Yoko_topStretchMax", 10000);
            set("Yoko_centerAxisX", 5000);
            set("Yoko_centerAxisY", 5000);
            set("Yoko_centerCorrectionAxisX", 0);
            set("Yoko_centerCorrectionAxisY", 0);


            set("YokoNeo_enabled", 1);
            set("YokoNeo_calibrated", 1);
            set("YokoNeo_HatswitchDisabled", 0);
            set("YokoNeo_AileronCurve", 5);
            set("YokoNeo_ElevatorCurve", 5);
            set("YokoNeo_topTurnLeftMax", 0);
            set("YokoNeo_topTurnRightMax", 10000);
            set("YokoNeo_topPressMax", 0);
            set("YokoNeo_topStretchMax", 10000);
            set("YokoNeo_centerAxisX", 5000);
            set("YokoNeo_centerAxisY", 5000);
            set("YokoNeo_centerCorrectionAxisX", 0);
            set("YokoNeo_centerCorrectionAxisY", 0);


            set("YokoFo_enabled", 1);
            set("YokoFo_calibrated", 1);
            set("YokoFo_AileronCurve", 5);
            set("YokoFo_ElevatorCurve", 5);
            set("YokoFo_topTurnLeftMax", 0);
            set("YokoFo_topTurnRightMax", 10000);
            set("YokoFo_topPressMax", 0);
            set("YokoFo_topStretchMax", 10000);
            set("YokoFo_centerAxisX", 5000);
            set("YokoFo_centerAxisY", 5000);
            set("YokoFo_centerCorrectionAxisX", 0);
            set("YokoFo_centerCorrectionAxisY", 0);


            set("YokoNeoFo_enabled", 1);
            set("YokoNeoFo_calibrated", 1);
            set("YokoNeoFo_AileronCurve", 5);
            set("YokoNeoFo_ElevatorCurve", 5);
            set("YokoNeoFo_topTurnLeftMax", 0);
            set("YokoNeoFo_topTurnRightMax", 10000);
            set("YokoNeoFo_topPressMax", 0);
            set("YokoNeoFo_topStretchMax", 10000);
            set("YokoNeoFo_centerAxisX", 5000);
            set("YokoNeoFo_centerAxisY", 5000);
            set("YokoNeoFo_centerCorrectionAxisX", 0);
            set("YokoNeoFo_centerCorrectionAxisY", 0);

            set("YokoNeoFo_SelectedOptionListHadSwitch", 0);


            set("Ruddo_enabled", 1);
            set("Ruddo_calibrated", 0);
            set("Ruddo_RudderCurve", 5);
            set("Ruddo_BrakeCurve", 5);
            set("Ruddo_BrakeRange", 10000);
            set("Ruddo_NullPointLeft", 4970);
            set("Ruddo_NullPointRight", 5030);
            set("Ruddo_topLeftPedalMax", 0);
            set("Ruddo_topRightPedalMax", 10000);
            set("Ruddo_topLeftBrakeMax", 10000);
            set("Ruddo_topLeftBrakeMin", 0);
            set("Ruddo_topRightBrakeMax", 10000);
            set("Ruddo_topRightBrakeMin", 0);

            set("RuddoFo_enabled", 1);
            set("RuddoFo_calibrated", 0);
            set("RuddoFo_RudderCurve", 5);
            set("RuddoFo_BrakeCurve", 5);
            set("RuddoFo_BrakeRange", 10000);
            set("RuddoFo_NullPointLeft", 4970);
            set("RuddoFo_NullPointRight", 5030);
            set("RuddoFo_topLeftPedalMax", 0);
            set("RuddoFo_topRightPedalMax", 10000);
            set("RuddoFo_topLeftBrakeMax", 10000);
            set("RuddoFo_topLeftBrakeMin", 0);
            set("RuddoFo_topRightBrakeMax", 10000);
            set("RuddoFo_topRightBrakeMin", 0);


            set("TQ3_enabled", 1);
            set("TQ3_calibrated", 0);
            set("TQ3_leverPointThrottle", 2050);
            set("TQ3_leverPointMixture", 2050);
            set("TQ3_leverPointPropeller", 2050);
            set("TQ3_topThrottleMax", 10000);
            set("TQ3_topThrottleMin", 0);
            set("TQ3_topPropellerMax", 10000);
            set("TQ3_topPropellerMin", 0);
            set("TQ3_topMixtureMax", 10000);
            set("TQ3_topMixtureMin", 0);

            set("TQ6_enabled", 1);
            set("TQ6_calibrated", 0);
            set("TQ6_leverPointThrottle1", 2050);
            set("TQ6_leverPointThrottle2", 2050);
            set("TQ6_leverPointMixture1", 2050);
            set("TQ6_leverPointMixture2", 2050);
            set("TQ6_leverPointPropeller1", 2050);
            set("TQ6_leverPointPropeller2", 2050);
            set("TQ6_topThrottle1Max", 10000);
            set("TQ6_topThrottle1Min", 0);
            set("TQ6_topPropeller1Max", 10000);
            set("TQ6_topPropeller1Min", 0);
            set("TQ6_topMixture1Max", 10000);
            set("TQ6_topMixture1Min", 0);
            set("TQ6_topThrottle2Max", 10000);
            set("TQ6_topThrottle2Min", 0);
            set("TQ6_topPropeller2Max", 10000);
            set("TQ6_topPropeller2Min", 0);
            set("TQ6_topMixture2Max", 10000);
            set("TQ6_topMixture2Min", 0);
            set("TQ6_throttleCorrection", new int[10001]);
            set("TQ6_throttleCorrectionDown", new int[10001]);
            set("TQ6_mixtureCorrection", new int[10001]);
            set("TQ6_mixtureCorrectionDown", new int[10001]);
            set("TQ6_propellerCorrection", new int[10001]);
            set("TQ6_propellerCorrectionDown", new int[10001]);
            set("TQ6_throttle1Function", 0);
            set("TQ6_throttle2Function", 1);
            set("TQ6_propeller1Function", 2);
            set("TQ6_propeller2Function", 3);
            set("TQ6_mixture1Function", 4);
            set("TQ6_mixture2Function", 5);
            

            set("TQNeo_ModeEngine", true);
            set("TQNeo_leverPoint1Throttle1", 3840);
            set("TQNeo_leverPoint2Throttle1", 1410);
            set("TQNeo_leverPoint1Throttle2", 3840);
            set("TQNeo_leverPoint2Throttle2", 1410);

            set("TQNeo_enabled", 1);
            set("TQNeo_calibrated", 0);
            set("TQNeo_leverPointThrottle1", 2050);
            set("TQNeo_leverPointThrottle2", 2050);
            set("TQNeo_leverPointMixture1", 2050);
            set("TQNeo_leverPointMixture2", 2050);
            set("TQNeo_leverPointPropeller1", 2050);
            set("TQNeo_leverPointPropeller2", 2050);
            set("TQNeo_topThrottle1Max", 10000);
            set("TQNeo_topThrottle1Min", 0);
            set("TQNeo_topPropeller1Max", 10000);
            set("TQNeo_topPropeller1Min", 0);
            set("TQNeo_topMixture1Max", 10000);
            set("TQNeo_topMixture1Min", 0);
            set("TQNeo_topThrottle2Max", 10000);
            set("TQNeo_topThrottle2Min", 0);
            set("TQNeo_topPropeller2Max", 10000);
            set("TQNeo_topPropeller2Min", 0);
            set("TQNeo_topMixture2Max", 10000);
            set("TQNeo_topMixture2Min", 0);

            set("Vernio_enabled", 1);
            set("Vernio_calibrated", 0);
            set("Vernio_topThrottleMax", 10000);
            set("Vernio_topThrottleMin", 0);
            set("Vernio_topPropellerMax", 10000);
            set("Vernio_topPropellerMin", 0);
            set("Vernio_topMixtureMax", 10000);
            set("Vernio_topMixtureMin", 0);

            set("Composs_enabled", 1);
            set("Composs_calibrated", 0);
            set("Composs_eastPoint", 0);
            set("Composs_southPoint", 0);
            set("Composs_westPoint", 0);
            set("Composs_backlight", 0);
            set("Composs_backlightAuto", 0);

            // Both device slots are emptied on reset, so the next IsYokoFOConfigured or
            // IsRuddoFOConfigured call with real paths returns 0 and stores them. If the reset
            // runs after Initialize, each set above rewrites the whole file, once per key.
            deviceYokoPath = new string[] { "", "" };
            deviceRuddoPath = new string[] { "", "" };

            //g1000
            set("G1000PFD_enabled", 1);
            set("G1000PFD_directMode", 1);
            set("G1000PFD_directModeBus", 0);

            set("G1000PFD2_enabled", 1);
            set("G1000PFD2_directMode", 1);
            set("G1000PFD2_directModeBus", 0);

            set("G1000MFD_enabled", 1);
            set("G1000MFD_directMode", 1);
            set("G1000MFD_directModeBus", 0);

            set("G1000AudioPanel_enabled", 1);

            set("G1000BacklightManagement_disabled", 0);
            set("G1000Backlight_on", 0);
            set("G1000Backlight_off", 0);
            set("G1000Backlight_automatic", 0);
            set("G1000Backlight_intensity", 50);

            set("SoloGA1_enabled", 1);

            set("SwitchoLights_enabled", 1);
            set("SwitchoLights_panelLightFunction", 0);
            set("SwitchoLights_beaconLightsFunction", 1);
            set("SwitchoLights_landingLightsFunction", 2);
            set("SwitchoLights_taxiLightsFunction", 3);
            set("SwitchoLights_navLightsFunction", 4);
            set("SwitchoLights_strobeLightsFunction", 5);
            set("SwitchoLights_recognLightsFunction", 6);
            set("SwitchoLights_pitotHeatFunction", 7);
            set("SwitchoLights_fuelPumpLeftFunction", 8);
            set("SwitchoLights_fuelPumpRightFunction", 9);
            set("SwitchoLights_propDeiceFunction", 10);

            set("SwitchoEnginesElectricalSystem_enabled", 1);
            set("SwitchoEnginesElectricalSystem_avionicsBus1Function", 0);
            set("SwitchoEnginesElectricalSystem_avionicsBus2Function", 1);
            set("SwitchoEnginesElectricalSystem_leftAlternatorFunction", 2);
            set("SwitchoEnginesElectricalSystem_batteryFunction", 3);
            set("SwitchoEnginesElectricalSystem_rightAlternatorFunction", 4);

            set("SwitchoEnginesIgnitionSystem_enabled", 1);
            set("SwitchoEnginesIgnitionSystem_turbopropLeftEngineStartFunction", 5);
            set("SwitchoEnginesIgnitionSystem_turbopropLeftEngineAutoIgnitionFunction", 6);
            set("SwitchoEnginesIgnitionSystem_turbopropRightEngineStartFunction", 7);
            set("SwitchoEnginesIgnitionSystem_turbopropRightEngineAutoIgnitionFunction", 8);

            set("SwitchoTrims_enabled", 1);
            set("SwitchoTrims_sensitivity", 5);

            set("SwitchoRadios_enabled", 1);
            set("SwitchoRadios_baroUnits", 0);
        }


        /// <summary>
        /// This is the snapshot written to and read from the file: the two path pairs plus one list
        /// of key/value entries for each map. XmlSerializer relies on the public parameterless
        /// constructors and public fields used here.
        /// </summary>
        [Serializable]
        public class ConfigContainer
        {
            public string[] yokoDevicePath;
            public string[] ruddoDevicePath;
            public List<ConfigElement> configList = new List<ConfigElement>();
            public List<ConfigArrayElement> configArrayList = new List<ConfigArrayElement>();
            public ConfigContainer() { }
        }

        public class ConfigElement
        {
            public string key;
            public float value;
            public ConfigElement() { }
        }

        /// <summary>
        /// There is one entry per key in the array map, and the whole int array is written, so a
        /// 10001-entry table becomes 10001 XML elements.
        /// </summary>
        public class ConfigArrayElement
        {
            public string key;
            public int[] value;
            public ConfigArrayElement() { }
        }

        /// <summary>
        /// The flag is true only inside load, so the sets load makes, which raise OnConfigChanged,
        /// do not write the file back while it is being read.
        /// </summary>
        private static bool loading = false;

        /// <summary>
        /// Rebuilds the full file from both maps on every call; it never writes just the changed
        /// key. Enumerating a ConcurrentDictionary takes no lock, so a set made on another thread
        /// during the loop may or may not be included. Any failure while building or writing is
        /// caught and dropped, so the caller is not told and the file stays as the writer left it.
        /// </summary>
        private static void save()
        {
            
            if (!loading)
            {
                
                try
                {
                    ConfigContainer cc = new ConfigContainer();
                    cc.yokoDevicePath = deviceYokoPath;
                    cc.ruddoDevicePath = deviceRuddoPath;
                    foreach (KeyValuePair<string, float> e in settingsDictionary)
                    {
                        ConfigElement ce = new ConfigElement();
                        ce.key = e.Key;
                        ce.value = e.Value;
                        cc.configList.Add(ce);
                    }
                    foreach (KeyValuePair<string, int[]> e in settingsArrayDictionary)
                    {
                        ConfigArrayElement ce = new ConfigArrayElement();
                        ce.key = e.Key;
                        ce.value = e.Value;
                        cc.configArrayList.Add(ce);
                    }

                    WriteXML(cc);
                }
                catch (Exception) 
                {
                    
                }

            }
        }

        /// <summary>
        /// Any failure, such as the file not existing on first run, ends loading early. Values
        /// already applied stay, every other key keeps its current value, and the device paths are
        /// not replaced. The loading flag is cleared on both paths.
        /// </summary>
        private static void load()
        {
            loading = true;
            try
            {
                ConfigContainer cc = ReadXML();
                foreach (ConfigElement e in cc.configList)
                {
                    set(e.key, e.value);
                }
                foreach (ConfigArrayElement e in cc.configArrayList)
                {
                    set(e.key, e.value);
                }
                // The path arrays are taken from the file as read, replacing the arrays in use
                // rather than being copied into them.
                deviceYokoPath = cc.yokoDevicePath;
                deviceRuddoPath = cc.ruddoDevicePath;

            }
            catch (Exception) {
                loading = false;
            }
            loading = false;
        }

        /// <summary>
        /// AddOrUpdate stores the new value whether or not the key existed. With reload true the
        /// method raises OnConfigChanged, which includes save once Initialize has run; with reload
        /// false it calls save alone, so other subscribers are not told.
        /// </summary>
        public static bool set(string key, float value, bool reload = true)
        {
            settingsDictionary.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
            if (reload) ConfigManager.OnConfigChanged(); else save();
            return true;
        }

        /// <summary>
        /// The int is stored as a float. Integers up to 16,777,216 convert exactly, so values such
        /// as 10000 read back unchanged through getInt.
        /// </summary>
        public static bool set(string key, int value, bool reload = true)
        {
            settingsDictionary.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
            if (reload) ConfigManager.OnConfigChanged(); else save();
            return true;
        }

        /// <summary>
        /// true is stored as 1 and false as 0, matching getBool, which treats only exactly 1 as
        /// true.
        /// </summary>
        public static bool set(string key, Boolean value, bool reload = true)
        {
            settingsDictionary.AddOrUpdate(key, (value ? 1 : 0), (oldkey, oldvalue) => (value?1:0));
            if (reload) ConfigManager.OnConfigChanged(); else save();
            return true;
        }

        /// <summary>
        /// The array is stored by reference, so later changes a caller makes to the same array show
        /// up in the map and in the next save without another set.
        /// </summary>
        public static bool set(string key, int[] value, bool reload = true)
        {
            settingsArrayDictionary.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
            if (reload) ConfigManager.OnConfigChanged(); else save();
            return true;
        }

        /// <summary>
        /// A missing key returns null, because TryGetValue leaves the out value at its default.
        /// </summary>
        public static int[] getArray(string key)
        {
            int[] returnValue;
            settingsArrayDictionary.TryGetValue(key, out returnValue);
            return returnValue;
        }

        /// <summary>
        /// A missing key reads as 0 rather than throwing.
        /// </summary>
        public static float get(string key)
        {
            float returnValue = 0f;
            settingsDictionary.TryGetValue(key, out returnValue);

            return returnValue;
        }

        /// <summary>
        /// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public static int getInt(string key)
        {
            float returnValue = 0f;
            settingsDictionary.TryGetValue(key, out returnValue);

            return (int)returnValue;
        }

        /// <summary>
        /// Only a stored value of exactly 1 is true; 0, 2 or a missing key all give false.
        /// </summary>
        public static Boolean getBool(string key)
        {
            float returnValue = 0f;
            settingsDictionary.TryGetValue(key, out returnValue);

            return (returnValue == 1f);
        }

        /// <summary>
        /// The file in the user's application-data folder is replaced on each write. Exceptions
        /// from opening or serializing propagate to the caller, and save catches them.
        /// </summary>
        public static void WriteXML(ConfigContainer cc)
        {

            string devicesPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "zalnerix.vf");
            XmlSerializer writer = new XmlSerializer(typeof(ConfigContainer));
            using (StreamWriter file = new StreamWriter(devicesPath))
            {
                writer.Serialize(file, cc);
                file.Close();
            }
        }

        /// <summary>
        /// Throws if the file is missing or cannot be parsed; load catches that and keeps the
        /// current values.
        /// </summary>
        public static ConfigContainer ReadXML()
        {
            XmlSerializer reader = new XmlSerializer(typeof(ConfigContainer));
            string devicesPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "zalnerix.vf");
            ConfigContainer overview = new ConfigContainer();
            using (StreamReader file = new StreamReader(devicesPath))
            {
                overview = (ConfigContainer)reader.Deserialize(file);
                file.Close();
            }
            return overview;
        }

        /// <summary>
        /// Returns 1 or 2 when both given paths are already in the two stored slots, telling which
        /// slot holds path1: with A, B stored, (A, B) gives 1 and (B, A) gives 2. Otherwise it puts
        /// path1 in the first slot and path2 in the second, saves, and returns 0, so a repeated
        /// call with the same pair then returns 1.
        /// </summary>
        public static int IsYokoFOConfigured(string path1, string path2)
        {

            if (Array.Exists(deviceYokoPath, s => s.Equals(path1)) && Array.Exists(deviceYokoPath, s => s.Equals(path2)))
            {
                return Array.IndexOf(deviceYokoPath, path1) + 1;

            }
            else
            {
                deviceYokoPath[0] = path1;
                deviceYokoPath[1] = path2;
                save();
                return 0;
            }
        }

        /// <summary>
        /// This applies the same rule as IsYokoFOConfigured to deviceRuddoPath.
        /// </summary>
        public static int IsRuddoFOConfigured(string path1, string path2)
        {
            if (Array.Exists(deviceRuddoPath, s => s.Equals(path1)) && Array.Exists(deviceRuddoPath, s => s.Equals(path2)))
            {
                return Array.IndexOf(deviceRuddoPath, path1) + 1;

            }
            else
            {
                deviceRuddoPath[0] = path1;
                deviceRuddoPath[1] = path2;
                save();
                return 0;
            }
        }

        /// <summary>
        /// Swaps the two slots, so the pair that reported 1 now reports 2. save runs before
        /// DeviceManager.ForceUpdateDevices, so the file already holds the new order when that call
        /// runs; the write is skipped while loading is true.
        /// </summary>
        public static void toggleYokoPilotFOPath()
        {
            string f = deviceYokoPath[0];
            deviceYokoPath[0] = deviceYokoPath[1];
            deviceYokoPath[1] = f;
            save();
            DeviceManager.ForceUpdateDevices();
        }

        /// <summary>
        /// This makes the same swap, save and device update for deviceRuddoPath.
        /// </summary>
        public static void toggleRuddoPilotFOPath()
        {
            string f = deviceRuddoPath[0];
            deviceRuddoPath[0] = deviceRuddoPath[1];
            deviceRuddoPath[1] = f;
            save();
            DeviceManager.ForceUpdateDevices();
        }

    }
}
