/*
 * Keeps the app's view of the plugged-in serial cockpit panels in step with the hardware by
 * rescanning once a second on the Avalonia dispatcher. GetAvailablePorts rebuilds
 * availableCOMPorts from the Windows registry. When the number of ports has changed, SearchDevices
 * closes and drops every connection whose port has vanished. SearchDevices then matches each panel
 * type to a port by PID, saves the port number in the settings, opens one connection per newly
 * seen port and wraps it in that panel's object, replacing the object and raising
 * OnDevicesStatusChanged whenever its state changes. The lists, the current panel fields and the
 * event are static state shared by every caller, and init must run once to start the scans.
 */
using System;
using System.Linq;
using Avalonia.Threading;
using System.Timers;
using CylaBex.VFDevices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RJCP.IO.Ports;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZalneRix.Models.VFHardware.Devices;

namespace CylaBex.VFDevices
{
    public static class SerialManager
    {   
        /// <summary>
        /// Open connections for the 57600-baud panels, at most one per claimed port. SearchDevices
        /// adds an entry when a new matching port appears, and disposes and removes it when that
        /// port is no longer listed.
        /// </summary>
        static List<SerialDevice> serialDevices = new List<SerialDevice>();
        /// <summary>
        /// Same role as serialDevices, but for the radio panel, which is opened as a UARTDevice at
        /// 115200 baud and is never added to serialDevices.
        /// </summary>
        static List<UARTDevice> UARTDevices = new List<UARTDevice>();
        /// <summary>
        /// Matching ports found by the most recent scan. GetAvailablePorts clears and refills this
        /// same list object on every call instead of creating a new one.
        /// </summary>
        static List<ZalneRix.Models.VFHardware.Models.COMPort> availableCOMPorts = new List<ZalneRix.Models.VFHardware.Models.COMPort>();
        /// <summary>
        /// Ports that already have a connection in serialDevices or UARTDevices. Checking this list
        /// before opening keeps a port from being opened twice. Removing an entry on unplug lets
        /// the port be claimed again when the panel comes back.
        /// </summary>
        static List<ZalneRix.Models.VFHardware.Models.COMPort> usedCOMPorts = new List<ZalneRix.Models.VFHardware.Models.COMPort>();
        
        /// <summary>
        /// Starts with an empty delegate, so it can be raised without a null check even when no
        /// handler is attached. It is raised each time one of the current panel fields is given a
        /// new object.
        /// </summary>
        public static event Action OnDevicesStatusChanged = delegate { };

        static HidSharp.DeviceList hardwareDeviceList;
        /// <summary>
        /// One object per panel type. Each is replaced rather than updated: by an instance that
        /// wraps a live connection when the port is matched, or by a no-argument instance while no
        /// port is attached. Once SearchDevices has run through without throwing, none of these
        /// fields is null.
        /// </summary>
        static SoloGA1 currentSoloGA1;
        static SwitchoLights currentSwitchoLights;
        static SwitchoEnginesElectricalSystem currentSwitchoEnginesElectricalSystem;
        static SwitchoEnginesIgnitionSystem currentSwitchoEnginesIgnitionSystem;
        static SwitchoTrims currentSwitchoTrims;
        static SwitchoRadios currentSwitchoRadios;
        static DispatcherTimer tUpdate;

        /// <summary>
        /// Returns whatever object SearchDevices stored last. A caller holding a reference keeps
        /// the old object after a replacement, so it should fetch again after
        /// OnDevicesStatusChanged.
        /// </summary>
        public static SoloGA1 GetSoloGA1()
        {
            return currentSoloGA1;
        }

        public static SwitchoLights GetSwitchoLights()
        {
            return currentSwitchoLights;
        }

        public static SwitchoEnginesElectricalSystem GetSwitchoEnginesElectricalSystem()
        {
            return currentSwitchoEnginesElectricalSystem;
        }

        public static SwitchoEnginesIgnitionSystem GetSwitchoEnginesIgnitionSystem()
        {
            return currentSwitchoEnginesIgnitionSystem;
        }

        public static SwitchoTrims GetSwitchoTrims()
        {
            return currentSwitchoTrims;
        }

        public static SwitchoRadios GetSwitchoRadios()
        {
            return currentSwitchoRadios;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so its contents change under the caller on
        /// every scan.
        /// </summary>
        public static List<ZalneRix.Models.VFHardware.Models.COMPort> GetAvailableCOMPorts() {
            return availableCOMPorts;
        }

        /// <summary>
        /// Starts the one-second rescan and runs one scan at once, so the panel fields are set
        /// before the first tick arrives.
        /// </summary>
        public static void init()
        {
            // The interval is 1000 ms at Background priority, so each scan runs on the UI thread
            // after higher-priority UI work.
            tUpdate = new DispatcherTimer(TimeSpan.FromMilliseconds(1000), DispatcherPriority.Background, tUpdate_Tick);
            tUpdate.IsEnabled = true;
            tUpdate.Start();
            // The first scan runs immediately instead of waiting a full interval.
            SearchDevices();

        }

        /// <summary>
        /// Every tick does a full rescan. SearchDevices keeps all its state in the static fields,
        /// so nothing is passed in.
        /// </summary>
        static void tUpdate_Tick(object sender, EventArgs e)
        {
            SearchDevices();
        }

        /// <summary>
        /// Runs in two phases. First it drops connections whose port is gone. Then, for each panel
        /// type in a fixed order, it finds the panel's port, opens a connection if the port is new
        /// and updates the panel object. Every block reads and adds to the same shared lists, so a
        /// connection opened in one block is also walked by the later blocks' loops.
        /// </summary>
        public static void SearchDevices()
        {
            #region DETECT DEVICES REMOVED
            // GetAvailablePorts is called on every scan because it refreshes availableCOMPorts for
            // the rest of this method. Removal is checked only when it reports that the number of
            // ports has changed.
            if (GetAvailablePorts())
            {
                if (serialDevices.Count > 0)
                {
                    // Walks backwards, so RemoveAt does not shift entries that have not been
                    // visited yet.
                    for (int i = serialDevices.Count - 1; i >= 0; i--)
                    {
                        if (!availableCOMPorts.Exists(item => item.PortName == serialDevices[i].GetPort()))
                        {
                            // Disposes and frees the port in usedCOMPorts while index i still
                            // points at this device, then removes it, so the port can be claimed
                            // again when the panel returns.
                            serialDevices[i].Dispose();
                            usedCOMPorts.RemoveAll(item => item.PortName == serialDevices[i].GetPort());
                            serialDevices.RemoveAt(i);
                        }
                    }
                }

                if (UARTDevices.Count > 0)
                {
                    for (int i = UARTDevices.Count - 1; i >= 0; i--)
                    {
                        // Same removal rule for the radio connections in UARTDevices.
                        if (!availableCOMPorts.Exists(item => item.PortName == UARTDevices[i].GetPort()))
                        {
                            UARTDevices[i].Dispose();
                            usedCOMPorts.RemoveAll(item => item.PortName == UARTDevices[i].GetPort());
                            UARTDevices.RemoveAt(i);
                        }
                    }
                }
            }
            #endregion



            #region DETECT DEVICES ADDED

            // SoloGA1 detection runs only when the stored port setting is nonzero. Otherwise the
            // code skips to the final else block, which only makes sure the field is not null.
            int soloGA1port = CylaBex.Config.ConfigManager.getInt("SoloGA1_port");

            if (soloGA1port != 0)
            {
                // Takes the first available port whose PID is either of the two SoloGA1 values.
                // The result is null when neither is present.
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_SoloGA1 = availableCOMPorts
                .Find(item => item.PID == "0A8D" || item.PID == "119E");

                // Opens a connection only for a port not yet in usedCOMPorts. List.Contains
                // compares the entries using COMPort's own equality.
                if (!usedCOMPorts.Contains(tempPort_SoloGA1) && tempPort_SoloGA1 != null)
                {
                    // Keeps the first run of digits in the port name and stores it in the
                    // settings; for example, COM12 gives 12. A port name with no digits would make
                    // int.Parse throw.
                    int newPort = int.Parse(Regex.Match(tempPort_SoloGA1.PortName, "\\d+").Value);
                    CylaBex.Config.ConfigManager.set("SoloGA1_port", newPort);
                    usedCOMPorts.Add(tempPort_SoloGA1);
                    // Both name arguments are the port name. Only this panel passes its PID into
                    // the SerialDevice.
                    serialDevices.Add(new SerialDevice(tempPort_SoloGA1.PortName, tempPort_SoloGA1.PortName, 57600, tempPort_SoloGA1.PID));
                }

                // The port is gone while the panel is still connected, so a disconnected
                // placeholder replaces the object and the change is reported.
                if (tempPort_SoloGA1 == null && currentSoloGA1 != null && currentSoloGA1.IsConnected())
                {
                    currentSoloGA1 = new SoloGA1();
                    OnDevicesStatusChanged();
                }

                // Searches the shared connection list for the one on the matched port. The loop
                // breaks after wrapping it, so the panel is rebuilt at most once per scan.
                // Connections on other ports only create a placeholder while the field is still
                // null, so they never overwrite an existing object.
                if (serialDevices.Count > 0)
                {
                    foreach (SerialDevice sp in serialDevices)
                    {
                        if (tempPort_SoloGA1 != null)
                        {
                            if (sp.GetPort() == tempPort_SoloGA1.PortName)
                            {
                                // A panel that is already connected is left alone, so repeated
                                // scans raise no event. A disconnected one is rebuilt around the
                                // same SerialDevice.
                                if (currentSoloGA1 == null || !currentSoloGA1.IsConnected())
                                {

                                    currentSoloGA1 = new SoloGA1(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSoloGA1 == null)
                                {
                                    currentSoloGA1 = new SoloGA1();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSoloGA1 == null)
                            {
                                currentSoloGA1 = new SoloGA1();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    // There are no open serial connections at all. A still-connected panel is
                    // swapped for a placeholder and a null field gets one. An existing placeholder
                    // is kept and no event is raised.
                    if (currentSoloGA1 == null || currentSoloGA1.IsConnected())
                    {
                        currentSoloGA1 = new SoloGA1();
                        OnDevicesStatusChanged();
                    }
                }
            }
            else
            {
                // Nothing is stored for SoloGA1, so this only guarantees a non-null object for the
                // getter.
                if (currentSoloGA1 == null)
                {
                    currentSoloGA1 = new SoloGA1();
                    OnDevicesStatusChanged();
                }
            }

            // The remaining panels follow the same steps as SoloGA1, each keyed on a single PID.
            // They do not check their stored setting first, so they are detected whatever value it
            // holds.
            int switchoLights_port = CylaBex.Config.ConfigManager.getInt("SwitchoLights_port");

            {
                // Example: an available port whose PID reads 1157 is taken as the lights panel.
                // Its number is saved under SwitchoLights_port and a 57600-baud SerialDevice is
                // opened for it.
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_switchoLights = availableCOMPorts
                .Find(item => item.PID == "1157");

                if (!usedCOMPorts.Contains(tempPort_switchoLights) && tempPort_switchoLights != null)
                {
                    int newPort = int.Parse(Regex.Match(tempPort_switchoLights.PortName, "\\d+").Value);
                    CylaBex.Config.ConfigManager.set("SwitchoLights_port", newPort);
                    usedCOMPorts.Add(tempPort_switchoLights);
                    serialDevices.Add(new SerialDevice(tempPort_switchoLights.PortName, tempPort_switchoLights.PortName, 57600));
                }

                if (tempPort_switchoLights == null && currentSwitchoLights != null && currentSwitchoLights.IsConnected())
                {
                    currentSwitchoLights = new SwitchoLights();
                    OnDevicesStatusChanged();
                }

                // serialDevices also holds the other panels' connections, so this loop has to
                // match on the port name to find the lights connection.
                if (serialDevices.Count > 0)
                {
                    foreach (SerialDevice sp in serialDevices)
                    {
                        if (tempPort_switchoLights != null)
                        {
                            if (sp.GetPort() == tempPort_switchoLights.PortName)
                            {
                                if (currentSwitchoLights == null || !currentSwitchoLights.IsConnected())
                                {

                                    currentSwitchoLights = new SwitchoLights(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSwitchoLights == null)
                                {
                                    currentSwitchoLights = new SwitchoLights();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSwitchoLights == null)
                            {
                                currentSwitchoLights = new SwitchoLights();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    if (currentSwitchoLights == null || currentSwitchoLights.IsConnected())
                    {
                        currentSwitchoLights = new SwitchoLights();
                        OnDevicesStatusChanged();
                    }
                }
            }


            // Engines electrical panel: same flow as the lights block, with its own PID and
            // setting key.
            int switchoEnginesElectricalSystem_port = CylaBex.Config.ConfigManager.getInt("SwitchoEnginesElectricalSystem_port");

            {
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_switchoEnginesElectricalSystem = availableCOMPorts
                .Find(item => item.PID == "1155");

                if (!usedCOMPorts.Contains(tempPort_switchoEnginesElectricalSystem) && tempPort_switchoEnginesElectricalSystem != null)
                {
                    int newPort = int.Parse(Regex.Match(tempPort_switchoEnginesElectricalSystem.PortName, "\\d+").Value);
                    CylaBex.Config.ConfigManager.set("SwitchoEnginesElectricalSystem_port", newPort);
                    usedCOMPorts.Add(tempPort_switchoEnginesElectricalSystem);
                    serialDevices.Add(new SerialDevice(tempPort_switchoEnginesElectricalSystem.PortName, tempPort_switchoEnginesElectricalSystem.PortName, 57600));
                }

                if (tempPort_switchoEnginesElectricalSystem == null && currentSwitchoEnginesElectricalSystem != null && currentSwitchoEnginesElectricalSystem.IsConnected())
                {
                    currentSwitchoEnginesElectricalSystem = new SwitchoEnginesElectricalSystem();
                    OnDevicesStatusChanged();
                }

                if (serialDevices.Count > 0)
                {
                    foreach (SerialDevice sp in serialDevices)
                    {
                        if (tempPort_switchoEnginesElectricalSystem != null)
                        {
                            if (sp.GetPort() == tempPort_switchoEnginesElectricalSystem.PortName)
                            {
                                if (currentSwitchoEnginesElectricalSystem == null || !currentSwitchoEnginesElectricalSystem.IsConnected())
                                {

                                    currentSwitchoEnginesElectricalSystem = new SwitchoEnginesElectricalSystem(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSwitchoEnginesElectricalSystem == null)
                                {
                                    currentSwitchoEnginesElectricalSystem = new SwitchoEnginesElectricalSystem();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSwitchoEnginesElectricalSystem == null)
                            {
                                currentSwitchoEnginesElectricalSystem = new SwitchoEnginesElectricalSystem();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    if (currentSwitchoEnginesElectricalSystem == null || currentSwitchoEnginesElectricalSystem.IsConnected())
                    {
                        currentSwitchoEnginesElectricalSystem = new SwitchoEnginesElectricalSystem();
                        OnDevicesStatusChanged();
                    }
                }
            }


            // Engines ignition panel: same flow, with its own PID and setting key.
            int switchoEnginesIgnitionSystem_port = CylaBex.Config.ConfigManager.getInt("SwitchoEnginesIgnitionSystem_port");

            {
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_switchoEnginesIgnitionSystem = availableCOMPorts
                .Find(item => item.PID == "1156");

                if (!usedCOMPorts.Contains(tempPort_switchoEnginesIgnitionSystem) && tempPort_switchoEnginesIgnitionSystem != null)
                {
                    int newPort = int.Parse(Regex.Match(tempPort_switchoEnginesIgnitionSystem.PortName, "\\d+").Value);
                    CylaBex.Config.ConfigManager.set("SwitchoEnginesIgnitionSystem_port", newPort);
                    usedCOMPorts.Add(tempPort_switchoEnginesIgnitionSystem);
                    serialDevices.Add(new SerialDevice(tempPort_switchoEnginesIgnitionSystem.PortName, tempPort_switchoEnginesIgnitionSystem.PortName, 57600));
                }

                if (tempPort_switchoEnginesIgnitionSystem == null && currentSwitchoEnginesIgnitionSystem != null && currentSwitchoEnginesIgnitionSystem.IsConnected())
                {
                    currentSwitchoEnginesIgnitionSystem = new SwitchoEnginesIgnitionSystem();
                    OnDevicesStatusChanged();
                }

                if (serialDevices.Count > 0)
                {
                    foreach (SerialDevice sp in serialDevices)
                    {
                        if (tempPort_switchoEnginesIgnitionSystem != null)
                        {
                            if (sp.GetPort() == tempPort_switchoEnginesIgnitionSystem.PortName)
                            {
                                if (currentSwitchoEnginesIgnitionSystem == null || !currentSwitchoEnginesIgnitionSystem.IsConnected())
                                {

                                    currentSwitchoEnginesIgnitionSystem = new SwitchoEnginesIgnitionSystem(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSwitchoEnginesIgnitionSystem == null)
                                {
                                    currentSwitchoEnginesIgnitionSystem = new SwitchoEnginesIgnitionSystem();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSwitchoEnginesIgnitionSystem == null)
                            {
                                currentSwitchoEnginesIgnitionSystem = new SwitchoEnginesIgnitionSystem();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    if (currentSwitchoEnginesIgnitionSystem == null || currentSwitchoEnginesIgnitionSystem.IsConnected())
                    {
                        currentSwitchoEnginesIgnitionSystem = new SwitchoEnginesIgnitionSystem();
                        OnDevicesStatusChanged();
                    }
                }
            }


            // Trims panel: same flow, with its own PID and setting key.
            int switchoTrims_port = CylaBex.Config.ConfigManager.getInt("SwitchoTrims_port");

            {
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_switchoTrims = availableCOMPorts
                .Find(item => item.PID == "1158");

                if (!usedCOMPorts.Contains(tempPort_switchoTrims) && tempPort_switchoTrims != null)
                {
                    int newPort = int.Parse(Regex.Match(tempPort_switchoTrims.PortName, "\\d+").Value);
                    CylaBex.Config.ConfigManager.set("SwitchoTrims_port", newPort);
                    usedCOMPorts.Add(tempPort_switchoTrims);
                    serialDevices.Add(new SerialDevice(tempPort_switchoTrims.PortName, tempPort_switchoTrims.PortName, 57600));
                }

                if (tempPort_switchoTrims == null && currentSwitchoTrims != null && currentSwitchoTrims.IsConnected())
                {
                    currentSwitchoTrims = new SwitchoTrims();
                    OnDevicesStatusChanged();
                }

                if (serialDevices.Count > 0)
                {
                    foreach (SerialDevice sp in serialDevices)
                    {
                        if (tempPort_switchoTrims != null)
                        {
                            if (sp.GetPort() == tempPort_switchoTrims.PortName)
                            {
                                if (currentSwitchoTrims == null || !currentSwitchoTrims.IsConnected())
                                {

                                    currentSwitchoTrims = new SwitchoTrims(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSwitchoTrims == null)
                                {
                                    currentSwitchoTrims = new SwitchoTrims();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSwitchoTrims == null)
                            {
                                currentSwitchoTrims = new SwitchoTrims();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    if (currentSwitchoTrims == null || currentSwitchoTrims.IsConnected())
                    {
                        currentSwitchoTrims = new SwitchoTrims();
                        OnDevicesStatusChanged();
                    }
                }
            }

            // The radios follow the same flow, but their connection goes into UARTDevices at
            // 115200 baud.
            int switchoRadios_port = CylaBex.Config.ConfigManager.getInt("SwitchoRadios_port");

            {
                ZalneRix.Models.VFHardware.Models.COMPort tempPort_switchoRadios = availableCOMPorts
                .Find(item => item.PID == "10AB");

                if (tempPort_switchoRadios != null) {
                    // Checks usedCOMPorts by PID rather than by COMPort equality. A radio port
                    // already claimed is therefore not opened again, even though the scan built a
                    // new COMPort object for it.
                    if(!usedCOMPorts.Exists(x => x.PID == tempPort_switchoRadios.PID) && tempPort_switchoRadios != null)
                    {
                        int newPort = int.Parse(Regex.Match(tempPort_switchoRadios.PortName, "\\d+").Value);
                        CylaBex.Config.ConfigManager.set("SwitchoRadios_port", newPort);
                        usedCOMPorts.Add(tempPort_switchoRadios);
                        UARTDevices.Add(new UARTDevice(tempPort_switchoRadios.PortName, tempPort_switchoRadios.PortName, 115200));
                }
                }

                if (tempPort_switchoRadios == null && currentSwitchoRadios != null && currentSwitchoRadios.IsConnected())
                {
                    currentSwitchoRadios = new SwitchoRadios();
                    OnDevicesStatusChanged();
                }

                // Only UARTDevices is searched here, because the radio connection is never stored
                // in serialDevices.
                if (UARTDevices.Count > 0)
                {
                    foreach (UARTDevice sp in UARTDevices)
                    {
                        if (tempPort_switchoRadios != null)
                        {
                            if (sp.GetPort() == tempPort_switchoRadios.PortName)
                            {
                                if (currentSwitchoRadios == null || !currentSwitchoRadios.IsConnected())
                                {
                                    currentSwitchoRadios = new SwitchoRadios(sp);
                                    OnDevicesStatusChanged();
                                    break;
                                }
                            }
                            else
                            {
                                if (currentSwitchoRadios == null)
                                {
                                    currentSwitchoRadios = new SwitchoRadios();
                                    OnDevicesStatusChanged();
                                }
                            }
                        }
                        else
                        {
                            if (currentSwitchoRadios == null)
                            {
                                currentSwitchoRadios = new SwitchoRadios();
                                OnDevicesStatusChanged();
                            }
                        }
                    }
                }
                else
                {
                    if (currentSwitchoRadios == null || currentSwitchoRadios.IsConnected())
                    {
                        currentSwitchoRadios = new SwitchoRadios();
                        OnDevicesStatusChanged();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Rebuilds availableCOMPorts from the registry and returns true when the number of
        /// matching ports differs from the previous scan. Only the counts are compared, so one port
        /// being replaced by another between two scans returns false.
        /// </summary>
        static bool GetAvailablePorts() {
            // The old list is copied before clearing, because availableCOMPorts is refilled in
            // place and its previous count is needed for the return value.
            List<ZalneRix.Models.VFHardware.Models.COMPort> oldAvailableCOMPorts = new List<ZalneRix.Models.VFHardware.Models.COMPort>(availableCOMPorts);   
            availableCOMPorts.Clear();
            
            // Prefix of USB, i.e. "^VID_0403.PID_" for DTR-09.  Use "^USB\\\\" to match all USB ports.

            string regPath = @"SYSTEM\CurrentControlSet\Enum";

            // Matched case-insensitively against the start of each device-ID key name. The dot is
            // a regex wildcard, so any single character may sit between the vendor part and PID_.
            string prefix = @"^VID_16D0.PID_";

            RegexOptions options = RegexOptions.IgnoreCase;
            Regex regex = new Regex(prefix, options);

            Microsoft.Win32.RegistryKey HKLM = Microsoft.Win32.Registry.LocalMachine;
            // Under Enum the walk goes from enumerator key to device-ID key to instance key. Each
            // instance's Device Parameters subkey holds PortName and SymbolicName.
            Microsoft.Win32.RegistryKey USBEnum = HKLM.OpenSubKey(regPath);

            foreach (string usbenumName in USBEnum.GetSubKeyNames())
            {
                Microsoft.Win32.RegistryKey HKLM2 = USBEnum.OpenSubKey(usbenumName);

                foreach (string subKeyName in HKLM2.GetSubKeyNames())
                {
                    // Device IDs that do not start with the prefix are skipped, along with all
                    // their instances.
                    if (regex.Match(subKeyName).Success)
                    {
                            Microsoft.Win32.RegistryKey DevNameKey2 = HKLM2.OpenSubKey(subKeyName);
                            foreach (string subkey2 in DevNameKey2.GetSubKeyNames())
                            {

                                Microsoft.Win32.RegistryKey HKLM3 = DevNameKey2.OpenSubKey(subkey2);
                                Microsoft.Win32.RegistryKey HKLM4 = HKLM3.OpenSubKey("Device Parameters");
                                string portName = (string)HKLM4.GetValue("PortName");
                                // Only instances that expose a port name are considered.
                                if (!String.IsNullOrEmpty(portName))
                                {
        

                                    string symbolName = (string)HKLM4.GetValue("SymbolicName");
                                    

                                    if (!string.IsNullOrEmpty(symbolName))
                                    {
                                        // Takes the four characters after the first PID_ in the
                                        // symbolic name; for example, a name containing PID_1157
                                        // gives 1157, which is the value the panel blocks match
                                        // on. A name without PID_ makes IndexOf return -1, so the
                                        // substring starts at index 3.
                                        string productDescription = symbolName.Substring(symbolName.IndexOf("PID_") + 4, 4);
                                        // Keeps the port only if the serial library currently
                                        // lists it. This filters out registry entries whose port
                                        // the library does not report.
                                        if (!string.IsNullOrEmpty(portName)
                                            && RJCP.IO.Ports.SerialPortStream.GetPortDescriptions().Any(item => item.Port == portName))
                                        {   
                                            
                                            // Each entry carries the port name and the
                                            // four-character PID text.
                                            availableCOMPorts.Add(new ZalneRix.Models.VFHardware.Models.COMPort(portName, productDescription));
                                        }
                                    }
                                }
                                HKLM4.Dispose();
                                HKLM3.Dispose();
                            }
                            DevNameKey2.Dispose();
                        }
                }
                HKLM2.Dispose();
            }
            USBEnum.Dispose();
            return (availableCOMPorts.Count != oldAvailableCOMPorts.Count) ? true : false;
        }
    }
}
