/*
 * Drives one cockpit display panel over HidSharp. A constructor opens the panel's HID stream and
 * an optional separate backlight stream, and it takes direct mode from the product name. It then
 * loads settings, applies the configured backlight choice, and starts a read loop that queues each
 * next asynchronous read from its own callback. Full-length reports are decoded into PFD2Buttons
 * while direct mode is set, and callers read them through getPFD2Buttons. ConfigManager is the
 * shared store, and reloadConfig is hooked to its change event so the cached enabled, directMode
 * and intensity values stay current. Command reports are written synchronously, and write failures
 * are ignored.
 */
using HidSharp;
using System;
using System.Diagnostics;
using CylaBex.Config;
using static VFConnect.Models.VFData;

namespace CylaBex.VFDevices
{
    public class G1000PFD2 : VFDevice
    {
        public const int ProductIdDirect = 0xda9;
        public const int ProductId = 0xEF2;

        public HidDevice[] hidDeviceList;
        public HidDevice dev;
        public HidDevice backlightDev;
        public DeviceStream deviceStream;
        public DeviceStream backlightDeviceStream;
        /// <summary>
        /// Shared input buffer refilled by each read; the callback decodes it fully before queueing
        /// the next read, so its contents are never overwritten mid-decode.
        /// </summary>
        private readonly byte[] bytes;
        private int backlightIntensity;
        /// <summary>
        /// Gate for decoding: reports keep arriving regardless, but PFD2Buttons changes only while
        /// this is true.
        /// </summary>
        private bool directMode;
        /// <summary>
        /// Records whether the enable command was last written successfully, so each command is
        /// sent only on a real state change.
        /// </summary>
        private bool directModeBus;

        /// <summary>
        /// Current control states: slots from nibbles range 0–15 and slots from bit pairs range
        /// 0–3. The read callback writes them on a thread-pool thread, and getPFD2Buttons returns
        /// the array itself.
        /// </summary>
        public int[] PFD2Buttons = new int[68];

        /// <summary>
        /// Creates a disabled, disconnected instance with a 20-byte buffer and no device, so every
        /// read, write and backlight method returns without doing anything.
        /// </summary>
        public G1000PFD2()
        {
            enabled = false;
            connected = false;
            bytes = new byte[20];
        }

        /// <summary>
        /// Opens the panel with infinite (-1) read and write timeouts. setDirectMode must come
        /// before reloadConfig, which reads back the stored directMode. UpdateBacklightStatus runs
        /// last so backlightIntensity is loaded; with no backlight device, the report goes to this
        /// stream.
        /// </summary>
        public G1000PFD2(HidDevice dev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;

            this.deviceStream = dev.Open();
            this.deviceStream.WriteTimeout = -1;
            this.deviceStream.ReadTimeout = -1;

            setDirectMode();
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();
            UpdateBacklightStatus();

            if (this.dev != null)
            {
                if (this.deviceStream != null)
                {
                    // The buffer must match the max input report length before the first read,
                    // because BeginRead requests that many bytes.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    ReadNext();
                }
            }
        }

        /// <summary>
        /// Same order of steps as the single-device constructor, with an extra opened stream that
        /// SetBacklight prefers for backlight reports.
        /// </summary>
        public G1000PFD2(HidDevice dev, HidDevice backlightDev)
        {
            enabled = true;
            connected = true;
            this.dev = dev;
            this.deviceStream = dev.Open();
            this.deviceStream.WriteTimeout = -1;
            this.deviceStream.ReadTimeout = -1;

            this.backlightDev = backlightDev;
            this.backlightDeviceStream = backlightDev.Open();
            this.backlightDeviceStream.WriteTimeout = -1;
            this.backlightDeviceStream.ReadTimeout = -1;



            setDirectMode();
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();
            UpdateBacklightStatus();

            if (this.dev != null)
            {
                if (this.deviceStream != null)
                {
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    ReadNext();
                }
            }
        }

        public int[] getPFD2Buttons()
        {
            return PFD2Buttons;
        }

        /// <summary>
        /// Runs on every config change. Intensity is only cached here and is not sent to the panel
        /// until a SetBacklight method runs.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("G1000PFD2_enabled");
            directMode = ConfigManager.getBool("G1000PFD2_directMode");
            backlightIntensity = ConfigManager.getInt("G1000Backlight_intensity");
        }

        /// <summary>
        /// Sets direct mode to whether the HID product name contains "DIRECT", then saves it under
        /// G1000PFD2_directMode so reloadConfig agrees.
        /// </summary>
        private void setDirectMode()
        {
            directMode = this.dev.GetProductName().Contains("DIRECT");
            ConfigManager.set("G1000PFD2_directMode", directMode);
        }


        public bool IsDirectMode()
        {
            return directMode;
        }

        /// <summary>
        /// Issues one asynchronous read into bytes; ReadCallback re-arms it, so only one read is
        /// pending at any time.
        /// </summary>
        private void ReadNext()
        {
            if (dev != null)
            {
                deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }

        /// <summary>
        /// A report of the wrong length is logged and skipped while reading continues. An exception
        /// from EndRead or decoding skips ReadNext in the catch, so no further reports are read by
        /// this instance.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                int result = deviceStream.EndRead(ar);
                if (result != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }
                else if (directMode)
                {
                    processStream(bytes);
                }
                ReadNext();
            }
            catch (Exception e)
            {
                Debug.WriteLine("G1000PFD2 read failed: " + e);
                connected = false;
            }
        }

        /// <summary>
        /// Decodes report bytes 1 through 19, so reports shorter than 20 bytes cannot be decoded.
        /// Bytes 1–7 supply 4-bit values and bytes 8–19 supply 2-bit values. The slots are not in
        /// byte order: 51–56 come from bytes 8 and 9, 57 from the top nibble of byte 1, and 58 from
        /// the bottom pair of byte 10.
        /// </summary>
        private void processStream(byte[] bytesRead)
        {
            PFD2Buttons[0] = (int)bytesRead[1] & 0xF;
            // Example: byte 2 = 0x5A gives slot 1 = 5 and slot 2 = 10.
            PFD2Buttons[1] = ((int)bytesRead[2] & 0xF0) >> 4;
            PFD2Buttons[2] = ((int)bytesRead[2] & 0xF);
            PFD2Buttons[3] = ((int)bytesRead[3] & 0xF0) >> 4;
            PFD2Buttons[4] = ((int)bytesRead[3] & 0xF);
            PFD2Buttons[5] = ((int)bytesRead[4] & 0xF0) >> 4;
            PFD2Buttons[6] = ((int)bytesRead[4] & 0xF);
            PFD2Buttons[7] = ((int)bytesRead[5] & 0xF0) >> 4;
            PFD2Buttons[8] = ((int)bytesRead[5] & 0xF);
            PFD2Buttons[9] = ((int)bytesRead[6] & 0xF0) >> 4;
            PFD2Buttons[10] = ((int)bytesRead[6] & 0xF);
            PFD2Buttons[11] = ((int)bytesRead[7] & 0xF0) >> 4;
            PFD2Buttons[12] = ((int)bytesRead[7] & 0xF);
            PFD2Buttons[13] = ((int)bytesRead[10] & 0xC0) >> 6;
            PFD2Buttons[14] = ((int)bytesRead[10] & 0x30) >> 4;
            PFD2Buttons[15] = ((int)bytesRead[10] & 0xC) >> 2;
            // Example: byte 11 = 0xB4 (1011 0100) gives slots 16 to 19 = 2, 3, 1, 0, taken two
            // bits at a time from bit 7 down.
            PFD2Buttons[16] = ((int)bytesRead[11] & 0xC0) >> 6;
            PFD2Buttons[17] = ((int)bytesRead[11] & 0x30) >> 4;
            PFD2Buttons[18] = ((int)bytesRead[11] & 0xC) >> 2;
            PFD2Buttons[19] = ((int)bytesRead[11] & 0x3);
            PFD2Buttons[20] = ((int)bytesRead[12] & 0xC0) >> 6;
            PFD2Buttons[21] = ((int)bytesRead[12] & 0x30) >> 4;
            PFD2Buttons[22] = ((int)bytesRead[12] & 0xC) >> 2;
            PFD2Buttons[23] = ((int)bytesRead[12] & 0x3);
            PFD2Buttons[24] = ((int)bytesRead[13] & 0xC0) >> 6;
            PFD2Buttons[25] = ((int)bytesRead[13] & 0x30) >> 4;
            PFD2Buttons[26] = ((int)bytesRead[13] & 0xC) >> 2;
            PFD2Buttons[27] = ((int)bytesRead[13] & 0x3);
            PFD2Buttons[28] = ((int)bytesRead[14] & 0xC0) >> 6;
            PFD2Buttons[29] = ((int)bytesRead[14] & 0x30) >> 4;
            PFD2Buttons[30] = ((int)bytesRead[14] & 0xC) >> 2;
            PFD2Buttons[31] = ((int)bytesRead[14] & 0x3);
            PFD2Buttons[32] = ((int)bytesRead[15] & 0xC0) >> 6;
            PFD2Buttons[33] = ((int)bytesRead[15] & 0x30) >> 4;
            PFD2Buttons[34] = ((int)bytesRead[15] & 0xC) >> 2;
            PFD2Buttons[35] = ((int)bytesRead[15] & 0x3);
            PFD2Buttons[36] = ((int)bytesRead[16] & 0xC0) >> 6;
            PFD2Buttons[37] = ((int)bytesRead[16] & 0x30) >> 4;
            PFD2Buttons[38] = ((int)bytesRead[16] & 0xC) >> 2;
            PFD2Buttons[39] = ((int)bytesRead[16] & 0x3);
            PFD2Buttons[40] = ((int)bytesRead[17] & 0xC0) >> 6;
            PFD2Buttons[41] = ((int)bytesRead[17] & 0x30) >> 4;
            PFD2Buttons[42] = ((int)bytesRead[17] & 0xC) >> 2;
            PFD2Buttons[43] = ((int)bytesRead[17] & 0x3);
            PFD2Buttons[44] = ((int)bytesRead[18] & 0xC0) >> 6;
            PFD2Buttons[45] = ((int)bytesRead[18] & 0x30) >> 4;
            PFD2Buttons[46] = ((int)bytesRead[18] & 0xC) >> 2;
            PFD2Buttons[47] = ((int)bytesRead[18] & 0x3);
            PFD2Buttons[48] = ((int)bytesRead[19] & 0xC0) >> 6;
            PFD2Buttons[49] = ((int)bytesRead[19] & 0x30) >> 4;
            PFD2Buttons[50] = ((int)bytesRead[19] & 0xC) >> 2;
            PFD2Buttons[51] = ((int)bytesRead[8] & 0xC) >> 2;
            PFD2Buttons[52] = (int)bytesRead[8] & 0x3;
            PFD2Buttons[53] = ((int)bytesRead[9] & 0xC0) >> 6;
            PFD2Buttons[54] = ((int)bytesRead[9] & 0x30) >> 4;
            PFD2Buttons[55] = ((int)bytesRead[9] & 0xC) >> 2;
            PFD2Buttons[56] = (int)bytesRead[9] & 0x3;
            PFD2Buttons[57] = ((int)bytesRead[1] & 0xF0) >> 4;
            PFD2Buttons[58] = (int)bytesRead[10] & 0x3;
        }

        /// <summary>
        /// Reads the config flag live on each call rather than using a cached field.
        /// </summary>
        public bool IsAutomaticModeEnabled()
        {
            return ConfigManager.getBool("G1000Backlight_automatic");
        }

        /// <summary>
        /// Report byte 0 is the report id HidSharp expects first. The write length is the device's
        /// max output report length, so the array must be at least that size. If Write throws,
        /// directModeBus stays false and a later call resends.
        /// </summary>
        public void sendEnableDirectMode()
        {
            byte[] message = new byte[6] { 0, (byte)67, (byte)0, (byte)0, (byte)0, 0 };
            if (this.dev != null && !directModeBus)
            {
                try
                {
                    if (this.dev.GetMaxOutputReportLength() > 0)
                    {
                        this.deviceStream.Write(message, 0, this.dev.GetMaxOutputReportLength());
                        directModeBus = true;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Only sends after a successful enable, and directModeBus is cleared only when this write
        /// succeeds, so a failed disable can be retried.
        /// </summary>
        public void sendDisableDirectMode()
        {
            byte[] message = new byte[6] { 0, (byte)67, (byte)1, (byte)0, (byte)0, 0 };
            if (this.dev != null && directModeBus)
            {
                try
                {
                    if (this.dev.GetMaxOutputReportLength() > 0)
                    {
                        this.deviceStream.Write(message, 0, this.dev.GetMaxOutputReportLength());
                        directModeBus = false;
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Every true flag sends a report in the order on, off, automatic, so when more than one is
        /// set the automatic result, or else the off report, is what the panel ends with.
        /// </summary>
        private void UpdateBacklightStatus()
        {
            if (ConfigManager.getBool("G1000Backlight_on")) SetBacklightOn();
            if (ConfigManager.getBool("G1000Backlight_off")) SetBacklightOff();
            if (ConfigManager.getBool("G1000Backlight_automatic")) SetBacklightAuto();
        }

        public void SetBacklightOn()
        {
            // The intensity is narrowed to one byte: 255 stays 255, 256 becomes 0 and 300 becomes
            // 44.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)backlightIntensity, (byte)0, 0 };
            SetBacklight(message);
        }

        public void SetBacklightOff()
        {
            // Uses the on report layout with an intensity byte of 0.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)0, (byte)0, 0 };
            SetBacklight(message);
        }

        /// <summary>
        /// Decides once per call from live simulator values. BATTERY or ALTERNATOR equal to exactly
        /// 1 switches the light on (battery 1, alternator 0 gives on); any other values give off.
        /// </summary>
        public void SetBacklightAuto()
        {
            if (global::VFConnect.Models.VFData.GetFloat(VFVar.BATTERY) == 1 ||
                global::VFConnect.Models.VFData.GetFloat(VFVar.ALTERNATOR) == 1)
            {
                SetBacklightOn();
            }
            else
            {
                SetBacklightOff();
            }
        }

        /// <summary>
        /// Writes to the backlight device when one was given and falls back to the panel stream
        /// otherwise; any exception is caught and ignored.
        /// </summary>
        private void SetBacklight(byte[] message)
        {
            if (this.backlightDev != null)
            {
                try
                {
                    if (this.backlightDev.GetMaxOutputReportLength() > 0)
                    {
                        this.backlightDeviceStream.Write(message, 0, this.backlightDev.GetMaxOutputReportLength());
                    }
                }
                catch (Exception) { }
            }
            else
            {
                if (this.dev != null)
                {
                    try
                    {
                        if (this.dev.GetMaxOutputReportLength() > 0)
                        {
                            this.deviceStream.Write(message, 0, this.dev.GetMaxOutputReportLength());
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Updates the base state first, then stores the value as G1000PFD2_enabled so the cached
        /// and stored flags match after reloadConfig.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("G1000PFD2_enabled", value, reload: false);
        }

    }
}
