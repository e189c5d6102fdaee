/*
 * Drives one cockpit display panel through HidSharp. A constructor opens the panel's HID stream,
 * and optionally a second stream used only for backlight reports. It then sets the direct-mode
 * flag from the product name, loads settings and starts an endless asynchronous read loop. While
 * direct mode is on, each full-length input report is unpacked into MFDButtons, which callers read
 * through getMFDButtons. Settings live in ConfigManager, and reloadConfig reruns on every config
 * change so the cached fields follow the stored values. Backlight and direct-mode commands are
 * short output reports written synchronously, and any write failure is swallowed.
 */
using HidSharp;
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Diagnostics;
using System.Timers;
using CylaBex.Config;
using static VFConnect.Models.VFData;

namespace CylaBex.VFDevices
{
    public class G1000MFD : VFDevice
    {
        public const int ProductIdDirect = 0xda6;
        public const int ProductId = 0xEF3;
        public HidDevice[] hidDeviceList;
        public HidDevice dev;
        public HidDevice backlightDev;
        public DeviceStream deviceStream;
        public DeviceStream backlightDeviceStream;
        /// <summary>
        /// Input report buffer reused by every read and overwritten in place; processStream
        /// finishes with one report before ReadNext queues the next. The device constructors size
        /// it to the max input report length, and the disconnected constructor sizes it to 20.
        /// </summary>
        private readonly byte[] bytes;
        private int backlightIntensity;
        /// <summary>
        /// True when the panel reports itself as DIRECT; ReadCallback decodes reports into
        /// MFDButtons only while this is set.
        /// </summary>
        private bool directMode;
        /// <summary>
        /// Tracks whether the enable message was the last one written successfully, so enable and
        /// disable each send only when the state actually changes.
        /// </summary>
        private bool directModeBus;
        /// <summary>
        /// Latest decoded control states: 0–15 for 4-bit fields and 0–3 for 2-bit fields. The read
        /// callback writes them on a thread-pool thread, and getMFDButtons hands out the live
        /// array, not a copy.
        /// </summary>
        public int[] MFDButtons = new int[68];

        /// <summary>
        /// Builds a disabled, disconnected instance with no streams; dev stays null, so the reads,
        /// writes and backlight calls all do nothing.
        /// </summary>
        public G1000MFD()
        {
            enabled = false;
            connected = false;
            bytes = new byte[20];
        }

        /// <summary>
        /// Opens the panel with -1 (infinite) timeouts, so reads and writes block until they
        /// complete. setDirectMode must run before reloadConfig, because reloadConfig reads back
        /// the directMode value that setDirectMode just stored. This constructor sends no backlight
        /// report; backlight reports go to the main stream only when a SetBacklight method is
        /// called.
        /// </summary>
        public G1000MFD(HidDevice dev)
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
            
            if (this.dev != null)
            {
                if (this.deviceStream != null)
                {
                    // The buffer must hold a full max-length input report before the first read,
                    // since BeginRead asks for that many bytes.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    ReadNext();
                }
            }
        }
        /// <summary>
        /// Same sequence as the single-stream constructor, plus a second stream kept only for
        /// backlight reports. UpdateBacklightStatus runs after reloadConfig, so backlightIntensity
        /// is already loaded when the first report is built.
        /// </summary>
        public G1000MFD(HidDevice dev, HidDevice backlightDev)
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

        public int[] getMFDButtons()
        {
            return MFDButtons;
        }

        /// <summary>
        /// Runs on every OnConfigChanged. A new intensity is only cached here; it reaches the panel
        /// the next time a SetBacklight method runs.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("G1000MFD_enabled");
            directMode = ConfigManager.getBool("G1000MFD_directMode");
            backlightIntensity = ConfigManager.getInt("G1000Backlight_intensity");
        }

        /// <summary>
        /// Sets direct mode to true when the HID product name contains "DIRECT", and saves it so
        /// the config and this instance agree.
        /// </summary>
        private void setDirectMode()
        {
            directMode = this.dev.GetProductName().Contains("DIRECT");
            ConfigManager.set("G1000MFD_directMode", directMode);
        }

        /// <summary>
        /// The leading 0 is the HID report id, which HidSharp expects in the first byte. The write
        /// length is the device's max output report length, so the 6-byte array must be at least
        /// that long. If Write throws, the catch drops the message and directModeBus stays false,
        /// so a later call tries again.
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
                } catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Mirrors the enable method: it sends only after a successful enable, and it clears
        /// directModeBus only once this write succeeds.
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
                } catch (Exception) {}
            }
        }

        public bool IsDirectMode()
        {
            return directMode;
        }

        /// <summary>
        /// Queues a single asynchronous read into bytes; ReadCallback calls this again, so exactly
        /// one read is outstanding at a time.
        /// </summary>
        private void ReadNext()
        {
            if (dev != null)
            {
                deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }

        /// <summary>
        /// A report shorter than the max length is logged and dropped, but the loop continues. Any
        /// exception from EndRead or from decoding lands in the catch, which skips ReadNext, so
        /// reading stops for the rest of this instance's life.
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
            } catch (Exception e)
            {
                Debug.WriteLine("G1000MFD read failed: " + e);
                connected = false;
            }
        }

        /// <summary>
        /// Unpacks report bytes 1 to 19 into fixed slots: bytes 1–7 carry 4-bit fields and bytes
        /// 8–19 carry 2-bit fields, so a report must be at least 20 bytes. The slot order does not
        /// follow byte order. Slots 51–56 come from bytes 8–9, slot 57 from the high nibble of byte
        /// 1, and slot 58 from the low two bits of byte 10.
        /// </summary>
        private void processStream(byte[] bytesRead)
        {
            MFDButtons[0] = (int)bytesRead[1] & 0xF;
            // Example: byte 2 = 0x5A gives slot 1 = 5 (high nibble) and slot 2 = 10 (low nibble).
            MFDButtons[1] = ((int)bytesRead[2] & 0xF0) >> 4;
            MFDButtons[2] = (int)bytesRead[2] & 0xF;
            MFDButtons[3] = ((int)bytesRead[3] & 0xF0) >> 4;
            MFDButtons[4] = (int)bytesRead[3] & 0xF;
            MFDButtons[5] = ((int)bytesRead[4] & 0xF0) >> 4;
            MFDButtons[6] = (int)bytesRead[4] & 0xF;
            MFDButtons[7] = ((int)bytesRead[5] & 0xF0) >> 4;
            MFDButtons[8] = (int)bytesRead[5] & 0xF;
            MFDButtons[9] = ((int)bytesRead[6] & 0xF0) >> 4;
            MFDButtons[10] = (int)bytesRead[6] & 0xF;
            MFDButtons[11] = ((int)bytesRead[7] & 0xF0) >> 4;
            MFDButtons[12] = (int)bytesRead[7] & 0xF;
            MFDButtons[13] = ((int)bytesRead[10] & 0xC0) >> 6;
            MFDButtons[14] = ((int)bytesRead[10] & 0x30) >> 4;
            MFDButtons[15] = ((int)bytesRead[10] & 0xC) >> 2;
            // Example: byte 11 = 0xB4 (1011 0100) gives slots 16–19 = 2, 3, 1, 0, read two bits at
            // a time from the top.
            MFDButtons[16] = ((int)bytesRead[11] & 0xC0) >> 6;
            MFDButtons[17] = ((int)bytesRead[11] & 0x30) >> 4;
            MFDButtons[18] = ((int)bytesRead[11] & 0xC) >> 2;
            MFDButtons[19] = ((int)bytesRead[11] & 0x3);
            MFDButtons[20] = ((int)bytesRead[12] & 0xC0) >> 6;
            MFDButtons[21] = ((int)bytesRead[12] & 0x30) >> 4;
            MFDButtons[22] = ((int)bytesRead[12] & 0xC) >> 2;
            MFDButtons[23] = ((int)bytesRead[12] & 0x3);
            MFDButtons[24] = ((int)bytesRead[13] & 0xC0) >> 6;
            MFDButtons[25] = ((int)bytesRead[13] & 0x30) >> 4;
            MFDButtons[26] = ((int)bytesRead[13] & 0xC) >> 2;
            MFDButtons[27] = ((int)bytesRead[13] & 0x3);
            MFDButtons[28] = ((int)bytesRead[14] & 0xC0) >> 6;
            MFDButtons[29] = ((int)bytesRead[14] & 0x30) >> 4;
            MFDButtons[30] = ((int)bytesRead[14] & 0xC) >> 2;
            MFDButtons[31] = ((int)bytesRead[14] & 0x3);
            MFDButtons[32] = ((int)bytesRead[15] & 0xC0) >> 6;
            MFDButtons[33] = ((int)bytesRead[15] & 0x30) >> 4;
            MFDButtons[34] = ((int)bytesRead[15] & 0xC) >> 2;
            MFDButtons[35] = ((int)bytesRead[15] & 0x3);
            MFDButtons[36] = ((int)bytesRead[16] & 0xC0) >> 6;
            MFDButtons[37] = ((int)bytesRead[16] & 0x30) >> 4;
            MFDButtons[38] = ((int)bytesRead[16] & 0xC) >> 2;
            MFDButtons[39] = ((int)bytesRead[16] & 0x3);
            MFDButtons[40] = ((int)bytesRead[17] & 0xC0) >> 6;
            MFDButtons[41] = ((int)bytesRead[17] & 0x30) >> 4;
            MFDButtons[42] = ((int)bytesRead[17] & 0xC) >> 2;
            MFDButtons[43] = ((int)bytesRead[17] & 0x3);
            MFDButtons[44] = ((int)bytesRead[18] & 0xC0) >> 6;
            MFDButtons[45] = ((int)bytesRead[18] & 0x30) >> 4;
            MFDButtons[46] = ((int)bytesRead[18] & 0xC) >> 2;
            MFDButtons[47] = ((int)bytesRead[18] & 0x3);
            MFDButtons[48] = ((int)bytesRead[19] & 0xC0) >> 6;
            MFDButtons[49] = ((int)bytesRead[19] & 0x30) >> 4;
            MFDButtons[50] = ((int)bytesRead[19] & 0xC) >> 2;
            MFDButtons[51] = ((int)bytesRead[8] & 0xC) >> 2;
            MFDButtons[52] = (int)bytesRead[8] & 0x3;
            MFDButtons[53] = ((int)bytesRead[9] & 0xC0) >> 6;
            MFDButtons[54] = ((int)bytesRead[9] & 0x30) >> 4;
            MFDButtons[55] = ((int)bytesRead[9] & 0xC) >> 2;
            MFDButtons[56] = (int)bytesRead[9] & 0x3;
            MFDButtons[57] = ((int)bytesRead[1] & 0xF0) >> 4;
            MFDButtons[58] = (int)bytesRead[10] & 0x3;
        }

        /// <summary>
        /// Queries the config at call time rather than a cached field, so it always reflects the
        /// current stored setting.
        /// </summary>
        public bool IsAutomaticModeEnabled()
        {
            return ConfigManager.getBool("G1000Backlight_automatic");
        }

        /// <summary>
        /// Each flag that is true sends its own report, in this order, so when several are set the
        /// last report wins. Example: with on and automatic both true, the panel ends with whatever
        /// SetBacklightAuto chooses.
        /// </summary>
        private void UpdateBacklightStatus()
        {
            if (ConfigManager.getBool("G1000Backlight_on")) SetBacklightOn();
            if (ConfigManager.getBool("G1000Backlight_off")) SetBacklightOff();
            if (ConfigManager.getBool("G1000Backlight_automatic")) SetBacklightAuto();
        }

        public void SetBacklightOn()
        {
            // The cast keeps only the low byte of backlightIntensity: 300 becomes 44, while values
            // from 0 to 255 pass unchanged.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)backlightIntensity, (byte)0, 0 };
            SetBacklight(message);
        }

        public void SetBacklightOff()
        {
            // Same report as SetBacklightOn, with an intensity byte of 0.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)0, (byte)0, 0 };
            SetBacklight(message);
        }

        /// <summary>
        /// Decides once per call from the current simulator values. The light goes on when BATTERY
        /// or ALTERNATOR equals exactly 1 (battery 0 and alternator 1 gives on), and off for
        /// anything else, including values between 0 and 1.
        /// </summary>
        public void SetBacklightAuto()
        {
            if (global::VFConnect.Models.VFData.GetFloat(VFVar.BATTERY) == 1 ||
                global::VFConnect.Models.VFData.GetFloat(VFVar.ALTERNATOR) == 1)
            {
                SetBacklightOn();
            } else {
                SetBacklightOff();
            }
        }

        /// <summary>
        /// Uses the dedicated backlight stream when one was given, and otherwise the main panel
        /// stream. A failed write is silently discarded.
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
                } catch (Exception){}
            } else
            {
                if (this.dev != null)
                {
                    try
                    {
                        if (this.dev.GetMaxOutputReportLength() > 0)
                        {
                            this.deviceStream.Write(message, 0, this.dev.GetMaxOutputReportLength());
                        }
                    } catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Updates the base state, then persists the value under G1000MFD_enabled so reloadConfig
        /// reads the same value back.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("G1000MFD_enabled", value, reload: false);
        }
    }
}
