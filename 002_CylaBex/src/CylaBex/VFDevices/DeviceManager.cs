/*
 * Finds each supported controller in the local HID device list by USB vendor and product ID, and
 * keeps one current object per device kind in static fields that the getters hand out. init hooks
 * the HidSharp change notification and starts a 50 ms dispatcher timer, then runs SearchDevices.
 * Every later plug or unplug reruns SearchDevices and raises OnDevicesStatusChanged. Each search
 * replaces every current object, using one built without a HidDevice when nothing matches, so
 * references fetched before a change still point at the previous objects. When two yokes or two
 * rudder sets are present, ConfigManager decides which is captain and which first officer, and
 * currentPilotFoContol picks which one the GetActive getters return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HidSharp;
using SolvoRio;
using System.Management;
using CylaBex.Config;
using Avalonia.Threading;

namespace CylaBex.VFDevices {
    public static class DeviceManager {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber never hits a
        /// null delegate.
        /// </summary>
        public static event Action OnDevicesStatusChanged = (() => { });
        public static event Action OnPilotControlChanged = (() => { });
        /// <summary>
        /// Ticks every 50 ms on the dispatcher at background priority and only drives the current
        /// Composs object's update.
        /// </summary>
        private static DispatcherTimer tUpdate;

        /// <summary>
        /// Set in init and read by every SearchDevices call, so init must run before any search.
        /// </summary>
        private static DeviceList list;

        private static Composs currentComposs;
        private static TQ3 currentTQ3;
        private static TQ6 currentTQ6;
        private static Vernio currentVernio;
        private static Yoko currentYoko;
        private static Yoko currentYokoFo;
        private static Ruddo currentRuddo;
        private static Ruddo currentRuddoFo;
        private static G1000AudioPanel currentG1000AudioPanel;
        private static G1000PFD currentG1000PFD;
        private static G1000PFD2 currentG1000PFD2;
        private static G1000MFD currentG1000MFD;
        private static TQTrims currentTqTrims;
        private static TQNeo currentTQNeo;

        /// <summary>
        /// One shared Yoko built without a HidDevice, returned by the type-filtered yoke getters
        /// when the current yoke is not of the requested type. Every such caller gets this same
        /// instance, so a change made to it is seen by all of them.
        /// </summary>
        private static Yoko DummieYoko = new Yoko();
        /// <summary>
        /// 0 selects the captain units in GetActiveYoko and GetActiveRuddo. Any other value selects
        /// the first officer's unit, but only while that unit reports connected.
        /// </summary>
        private static int currentPilotFoContol = 0;

        /// <summary>
        /// Raw matches from the last search, one array per product ID; they are refilled by every
        /// SearchDevices call and read only inside it.
        /// </summary>
        private static HidDevice[] compossHidDeviceList;
        private static HidDevice[] TQ3HidDeviceList;
        private static HidDevice[] TQ3PlusHidDeviceList;
        private static HidDevice[] TQ3Plus2HidDeviceList;
        private static HidDevice[] TQ6HidDeviceList;
        private static HidDevice[] TQ6PlusHidDeviceList;
        private static HidDevice[] TQ6Plus2HidDeviceList;
        private static HidDevice[] TQNeoHidDeviceList;
        private static HidDevice[] VernioHidDeviceList;
        private static HidDevice[] Vernio2HidDeviceList;
        private static HidDevice[] yokoHidDeviceList;
        private static HidDevice[] yokoPlusHidDeviceList;
        private static HidDevice[] yokoPlus2HidDeviceList;
        private static HidDevice[] yokoNeoHidDeviceList;
        private static HidDevice[] ruddoHidDeviceList;
        private static HidDevice[] ruddoPlusHidDeviceList;
        private static HidDevice[] ruddoPlus2HidDeviceList;
        private static HidDevice[] G1000AudioPanelHidDeviceList;
        private static HidDevice[] G1000PFDDirectHidDeviceList;
        private static HidDevice[] G1000PFDHidDeviceList;
        private static HidDevice[] G1000PFD2DirectHidDeviceList;
        private static HidDevice[] G1000PFD2HidDeviceList;
        private static HidDevice[] G1000MFDDirectHidDeviceList;
        private static HidDevice[] G1000MFDHidDeviceList;

        private static HidDevice[] TqTrimsDeviceList;

        public static Composs GetComposs() {
            return currentComposs;
        }
        public static TQTrims GetTQTrims() {
            return currentTqTrims;
        }
        public static TQ3 GetTQ3() {
            return currentTQ3;
        }
        public static TQ6 GetTQ6() {
            return currentTQ6;
        }
        public static TQNeo GetTQNeo() {
            return currentTQNeo;
        }
        public static Vernio GetVernio() {
            return currentVernio;
        }
        /// <summary>
        /// Example: with a connected first-officer yoke and currentPilotFoContol 1, this returns
        /// currentYokoFo. If the first-officer yoke is not connected, the captain yoke is returned
        /// whatever the setting.
        /// </summary>
        public static Yoko GetActiveYoko() {
            if (currentYokoFo.connected) return ((currentPilotFoContol == 0) ? currentYoko : currentYokoFo);
            else return currentYoko;
        }
        public static Yoko GetYoko() {
            return currentYoko;
        }
        public static Yoko GetYokoFo() {
            return currentYokoFo;
        }
        /// <summary>
        /// Once SearchDevices has run this never returns null; a yoke of the other type yields
        /// DummieYoko instead.
        /// </summary>
        public static Yoko GetYokoNormal() {
            return (currentYoko.YokoType == CylaBex.VFDevices.Enums.YokoTypeEnum.YokoNormal ? currentYoko : DummieYoko);
        }
        public static Yoko GetYokoFoNormal() {
            return (currentYokoFo.YokoType == CylaBex.VFDevices.Enums.YokoTypeEnum.YokoNormal ? currentYokoFo : DummieYoko);
        }
        public static Yoko GetYokoNeo() {
            return (currentYoko.YokoType == CylaBex.VFDevices.Enums.YokoTypeEnum.YokoNeo ? currentYoko : DummieYoko);
        }
        public static Yoko GetYokoNeoFo() {
            return (currentYokoFo.YokoType == CylaBex.VFDevices.Enums.YokoTypeEnum.YokoNeo ? currentYokoFo : DummieYoko);
        }
        public static Ruddo GetActiveRuddo() {
            if (currentRuddoFo.connected) return ((currentPilotFoContol == 0) ? currentRuddo : currentRuddoFo);
            else return currentRuddo;
        }
        public static Ruddo GetRuddo() {
            return currentRuddo;
        }
        public static Ruddo GetRuddoFo() {
            return currentRuddoFo;
        }

        public static G1000AudioPanel GetG1000AudioPanel() {
            return currentG1000AudioPanel;
        }
        public static G1000PFD GetG1000PFD() {
            return currentG1000PFD;
        }
        public static G1000MFD GetG1000MFD() {
            return currentG1000MFD;
        }
        public static G1000PFD2 GetG1000PFD2() {
            return currentG1000PFD2;
        }

        /// <summary>
        /// The order matters: list must be set before SearchDevices reads it, and the first search
        /// fills every current field that the getters and the timer tick dereference.
        /// </summary>
        public static void init() {
            list = DeviceList.Local;
            list.GetAllDevices();            
            list.Changed += DevicesChanged;
            tUpdate = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Background, tUpdate_Tick);
            tUpdate.IsEnabled = true;
            tUpdate.Start();
            SearchDevices();
        }

        /// <summary>
        /// currentComposs is reassigned on each search, so each tick updates whichever object the
        /// latest search built.
        /// </summary>
        private static void tUpdate_Tick(object sender, EventArgs e) {
            currentComposs.update();
        }


        // This executes when a plugin is connected or disconnected
        private static void DevicesChanged(object sender, EventArgs e) {
            // The rescan runs before the event is raised so that subscribers reading the getters
            // see the new objects. An exception thrown by the search is traced and the event is
            // still raised.
            try {
                try {
                    SearchDevices();
                }
                catch (Exception ex) {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
                OnDevicesStatusChanged();
                    
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Does the same rescan as a plug change but does not raise OnDevicesStatusChanged, so
        /// listeners are not told that the objects were replaced.
        /// </summary>
        public static void ForceUpdateDevices() {
            try {
                SearchDevices();
            }
            catch (Exception ex) {

            }
        }

        public static void SearchDevices() {                       
            // GetHidDevices takes the vendor ID and then the product ID; all lists share one
            // vendor ID and differ only by product ID.
            TqTrimsDeviceList = list.GetHidDevices(5840, 4368).ToArray();
            compossHidDeviceList = list.GetHidDevices(5840, 3496).ToArray();
            TQ3HidDeviceList = list.GetHidDevices(5840, 2698).ToArray();
            TQ3PlusHidDeviceList = list.GetHidDevices(5840, 3489).ToArray();
            TQ3Plus2HidDeviceList = list.GetHidDevices(5840, 4679).ToArray();
            TQ6HidDeviceList = list.GetHidDevices(5840, 2699).ToArray();
            TQ6PlusHidDeviceList = list.GetHidDevices(5840, 3490).ToArray();
            TQ6Plus2HidDeviceList = list.GetHidDevices(5840, 4678).ToArray();
            TQNeoHidDeviceList = list.GetHidDevices(5840, 4268).ToArray();
            VernioHidDeviceList = list.GetHidDevices(5840, 3492).ToArray();
            Vernio2HidDeviceList = list.GetHidDevices(5840, 4677).ToArray();            
            yokoPlusHidDeviceList = list.GetHidDevices(5840, 3488).ToArray();
            yokoPlus2HidDeviceList = list.GetHidDevices(5840, 4511).ToArray();
            yokoHidDeviceList = list.GetHidDevices(5840, 2697).ToArray();
            yokoNeoHidDeviceList = list.GetHidDevices(5840, 4369).ToArray();
            ruddoPlusHidDeviceList = list.GetHidDevices(5840, 3491).ToArray();
            ruddoPlus2HidDeviceList = list.GetHidDevices(5840, 4676).ToArray();
            ruddoHidDeviceList = list.GetHidDevices(5840, 2700).ToArray();
            G1000AudioPanelHidDeviceList = list.GetHidDevices(5840, 3495).ToArray();
            G1000PFDDirectHidDeviceList = list.GetHidDevices(5840, 3493).ToArray();
            G1000PFDHidDeviceList = list.GetHidDevices(5840, 3826).ToArray();
            G1000PFD2DirectHidDeviceList = list.GetHidDevices(5840, 3497).ToArray();
            G1000PFD2HidDeviceList = list.GetHidDevices(5840, 3826).ToArray();
            G1000MFDDirectHidDeviceList = list.GetHidDevices(5840, 3494).ToArray();
            G1000MFDHidDeviceList = list.GetHidDevices(5840, 3827).ToArray();


            // From here on each device kind gets exactly one current object. With several matches
            // only the first is used, and with none the parameterless constructor is used.
            if (TqTrimsDeviceList.Length != 0) {
                currentTqTrims = new TQTrims(TqTrimsDeviceList.First());
            } else {
                currentTqTrims = new TQTrims();
            }


            if (compossHidDeviceList.Length != 0) {
                currentComposs = new Composs(compossHidDeviceList.First());
            } else {
                currentComposs = new Composs();
            }

            // The legacy flag is set only on a TQ3 built from this product ID's list.
            if (TQ3HidDeviceList.Length != 0) {
                currentTQ3 = new TQ3(TQ3HidDeviceList.First());
                currentTQ3.legacy = true;
            } else {
                currentTQ3 = new TQ3();
            }

            // A plus-model TQ3 takes priority: if either plus list has a match, it replaces the
            // object from the block above. If neither matches, a legacy unit found above is kept
            // rather than reset.
            if (ConcatArrays(TQ3PlusHidDeviceList, TQ3Plus2HidDeviceList).Length != 0) {
                currentTQ3 = new TQ3(ConcatArrays(TQ3PlusHidDeviceList, TQ3Plus2HidDeviceList).First());
            } else {
                if (TQ3HidDeviceList.Length == 0)
                    currentTQ3 = new TQ3();
            }

            if (TQ6HidDeviceList.Length != 0) {
                currentTQ6 = new TQ6(TQ6HidDeviceList.First());
                currentTQ6.legacy = true;
            } else {
                currentTQ6 = new TQ6();
            }

            if(ConcatArrays(TQ6PlusHidDeviceList, TQ6Plus2HidDeviceList).Length != 0) {
                currentTQ6 = new TQ6(ConcatArrays(TQ6PlusHidDeviceList, TQ6Plus2HidDeviceList).First());
            }
            else {
                if (TQ6HidDeviceList.Length == 0)
                    currentTQ6 = new TQ6();
            }

            if(TQNeoHidDeviceList.Length!= 0) {
                currentTQNeo = new TQNeo(TQNeoHidDeviceList.First());
            }
            else {
                if(TQNeoHidDeviceList.Length==0)
                    currentTQNeo = new TQNeo();
            }

            if (ConcatArrays(VernioHidDeviceList, Vernio2HidDeviceList).Length != 0) {
                currentVernio = new Vernio(ConcatArrays(VernioHidDeviceList, Vernio2HidDeviceList).First());
            } else {
                currentVernio = new Vernio();
            }

            // The concatenation order (Neo, normal, plus, plus2) decides which devices become y[0]
            // and y[1]. With three or more yokes only the first two are used.
            HidDevice[] y = ConcatArrays(yokoNeoHidDeviceList, yokoHidDeviceList, yokoPlusHidDeviceList, yokoPlus2HidDeviceList);
            if (y.Length >= 2) {
                // ConfigManager is given both device paths. A result below 2 keeps the listed
                // order, and 2 or above swaps it; for example, a result of 2 makes y[1] the
                // captain yoke and y[0] the first officer's.
                int foConfig = ConfigManager.IsYokoFOConfigured(y[0].DevicePath, y[1].DevicePath);
                if (foConfig < 2) {
                    currentYoko = new Yoko(y[0]); currentYokoFo = new Yoko(y[1]);
                } else {
                    currentYoko = new Yoko(y[1]); currentYokoFo = new Yoko(y[0]);
                }

            }
            if (y.Length == 1) {
                currentYoko = new Yoko(y[0]); currentYokoFo = new Yoko();
            }
            if (y.Length == 0) {
                currentYoko = new Yoko(); currentYokoFo = new Yoko();
            }
            // The first-officer slot is always marked, including the parameterless instance,
            // because every object here is newly created on each search.
            currentYokoFo.setIsFirstOfficer(true);

            HidDevice[] c = ConcatArrays(ruddoHidDeviceList, ruddoPlusHidDeviceList, ruddoPlus2HidDeviceList);
            // Rudder pairing uses the same swap rule as the yokes and runs when two or more
            // matches exist; only the first two are used.
            if (c.Length >= 2) {
                int foConfig = ConfigManager.IsRuddoFOConfigured(c[0].DevicePath, c[1].DevicePath);
                if (foConfig < 2) {
                    currentRuddo = new Ruddo(c[0]); currentRuddoFo = new Ruddo(c[1]);
                } else {
                    currentRuddo = new Ruddo(c[1]); currentRuddoFo = new Ruddo(c[0]);
                }
                
            }

            if (c.Length == 1) {
                currentRuddo = new Ruddo(c[0]);  currentRuddoFo = new Ruddo();
            }
            if (c.Length == 0) {
                currentRuddo = new Ruddo(); currentRuddoFo = new Ruddo();
            }
            currentRuddoFo.setIsFirstOfficer(true);

            if (G1000AudioPanelHidDeviceList.Length != 0) {
                currentG1000AudioPanel = new G1000AudioPanel(G1000AudioPanelHidDeviceList.First());
            } else {
                currentG1000AudioPanel = new G1000AudioPanel();
            }

            // The non-direct PFD ID is checked first; a match in the direct list below replaces
            // this object.
            if (G1000PFDHidDeviceList.Length != 0) {
                currentG1000PFD = new G1000PFD(G1000PFDHidDeviceList.First());
            } else {
                currentG1000PFD = new G1000PFD();
            }

            // Direct devices are paired by the "mi_01" path marker: an entry containing it becomes
            // the main device, and spare is taken from the other end of the list. Example: [mi_00
            // path, mi_01 path] gives spare = first, while [mi_01 path, mi_00 path] gives spare =
            // last. A single mi_01 entry makes spare that same device. If no path contains
            // "mi_01", the object from the block above stays.
            if (G1000PFDDirectHidDeviceList.Length != 0) {
                HidDevice spare;
                if (G1000PFDDirectHidDeviceList.First().DevicePath.Contains("mi_01")) {
                    spare = G1000PFDDirectHidDeviceList.Last();
                } else {
                    spare = G1000PFDDirectHidDeviceList.First();
                }
                // If several paths contain "mi_01", each match reassigns the field, so the last
                // one wins.
                foreach (HidDevice dev in G1000PFDDirectHidDeviceList) {
                    if (dev.DevicePath.Contains("mi_01")) {
                        currentG1000PFD = new G1000PFD(dev, spare);
                    }
                }
            } else {
                // The reset happens only when neither list matched, so a non-direct PFD found
                // above is not discarded.
                if (G1000PFDHidDeviceList.Length == 0) {
                    currentG1000PFD = new G1000PFD();
                }
            }

            if (G1000PFD2HidDeviceList.Length != 0) {
                currentG1000PFD2 = new G1000PFD2(G1000PFD2HidDeviceList.First());
            } else {
                currentG1000PFD2 = new G1000PFD2();
            }

            // Uses the same "mi_01" main and spare pairing as the PFD block, and a match overrides
            // the object built from the non-direct list.
            if (G1000PFD2DirectHidDeviceList.Length != 0) {
                HidDevice spare;
                if (G1000PFD2DirectHidDeviceList.First().DevicePath.Contains("mi_01")) {
                    spare = G1000PFD2DirectHidDeviceList.Last();
                } else {
                    spare = G1000PFD2DirectHidDeviceList.First();
                }
                foreach (HidDevice dev in G1000PFD2DirectHidDeviceList) {
                    if (dev.DevicePath.Contains("mi_01")) {
                        currentG1000PFD2 = new G1000PFD2(dev, spare);
                    }
                }
            } else {
                if (G1000PFD2HidDeviceList.Length == 0) {
                    currentG1000PFD2 = new G1000PFD2();
                }
            }

            if (G1000MFDHidDeviceList.Length != 0) {
                currentG1000MFD = new G1000MFD(G1000MFDHidDeviceList.First());
            } else {
                currentG1000MFD = new G1000MFD();
            }

            // Uses the same "mi_01" main and spare pairing; a direct MFD overrides the non-direct
            // one, and the reset below runs only when both lists are empty.
            if (G1000MFDDirectHidDeviceList.Length != 0) {
                HidDevice spare;
                if (G1000MFDDirectHidDeviceList.First().DevicePath.Contains("mi_01")) {
                    spare = G1000MFDDirectHidDeviceList.Last();
                } else {
                    spare = G1000MFDDirectHidDeviceList.First();
                }
                foreach (HidDevice dev in G1000MFDDirectHidDeviceList) {
                    if (dev.DevicePath.Contains("mi_01")) {
                        currentG1000MFD = new G1000MFD(dev, spare);
                    }
                }
            } else {
                if (G1000MFDHidDeviceList.Length == 0) {
                    currentG1000MFD = new G1000MFD();
                }
            }
        }

        /// <summary>
        /// Raises OnPilotControlChanged on every call, even when the value is unchanged.
        /// </summary>
        public static void setControlPilotFo(int val) {
            currentPilotFoContol = val;
            OnPilotControlChanged();
        }

        public static int getCurrentPilotFo() {
            return currentPilotFoContol;
        }

        /// <summary>
        /// Values of the pilot/first-officer control state: DeviceUpdater sets 0 for the pilot.
        /// </summary>
        public static class PilotFoStatus
        {
            public const int pilotControl = 0;
        }

        /// <summary>
        /// Copies the arrays end to end in argument order into one new array. Example: lengths 2, 0
        /// and 1 give a 3-element result, with copies made at offsets 0, 2 and 2. With no arguments
        /// the result is empty, and a null inner array throws in Sum.
        /// </summary>
        public static T[] ConcatArrays<T>(params T[][] list) {
            var result = new T[list.Sum(a => a.Length)];
            for (int i = 0, offset = 0; i < list.Length; offset += list[i].Length, i++)
                list[i].CopyTo(result, offset);
            return result;
        }
    }
}
