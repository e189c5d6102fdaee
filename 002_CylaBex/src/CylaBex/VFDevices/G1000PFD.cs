/*
 * Drives one cockpit display panel through HidSharp. It opens the panel's HID stream, plus an
 * optional second stream for backlight reports, and decides direct mode from the product name. It
 * then loads cached settings and applies the stored backlight choice at once. A self-renewing
 * asynchronous read loop decodes each full-length input report into PFDButtons while direct mode
 * is on. ConfigManager holds the shared settings, and reloadConfig refreshes the cached copies
 * whenever the config changes. Output reports for backlight and direct mode are written
 * synchronously, and write errors are swallowed.
 */
using HidSharp;
using System;
using System.Diagnostics;
using CylaBex.Config;
using static VFConnect.Models.VFData;

namespace CylaBex.VFDevices
{
    public class G1000PFD : VFDevice
    {
        public const int ProductIdDirect = 0xda5;
        public const int ProductId = 0xEF2;

        public HidDevice[] hidDeviceList;
        public HidDevice dev;
        public HidDevice backlightDev;
        public DeviceStream deviceStream;
        public DeviceStream backlightDeviceStream;
        /// <summary>
        /// One buffer receives every input report and is overwritten on each read; decoding and the
        /// next BeginRead happen in sequence, so no two reads share it at once.
        /// </summary>
        private readonly byte[] bytes;
        private int backlightIntensity;
        /// <summary>
        /// Set from the product name at construction and refreshed from config; when false,
        /// incoming reports are read but not decoded.
        /// </summary>
        private bool directMode;
        /// <summary>
        /// Decoded control states: 4-bit slots range 0–15 and 2-bit slots 0–3. They are filled from
        /// the read callback thread, and getPFDButtons returns this same array.
        /// </summary>
        public int[] PFDButtons = new int[68];
        /// <summary>
        /// True only after an enable message was written successfully; it keeps repeated enable or
        /// disable calls from resending the same command.
        /// </summary>
        private bool directModeBus = false;

        /// <summary>
        /// Disabled, disconnected instance: with dev and the streams left null, every read, write
        /// and backlight call is a no-op.
        /// </summary>
        public G1000PFD()
        {
            enabled = false;
            connected = false;
            bytes = new byte[20];
        }

        /// <summary>
        /// Opens the panel with infinite (-1) timeouts. setDirectMode runs before reloadConfig,
        /// because reloadConfig reads back the value setDirectMode stored. UpdateBacklightStatus
        /// comes after reloadConfig, so the intensity is loaded first; with no backlight device,
        /// its report goes out on this stream.
        /// </summary>
        public G1000PFD(HidDevice dev)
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
                    // The buffer is resized to the full input report length before the first
                    // BeginRead, which requests exactly that many bytes.
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    ReadNext();
                }
            }
        }
        /// <summary>
        /// Adds a second opened stream reserved for backlight reports; otherwise the setup order
        /// matches the single-device constructor.
        /// </summary>
        public G1000PFD(HidDevice dev, HidDevice backlightDev)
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

        public int[] getPFDButtons()
        {
            return PFDButtons;
        }

        /// <summary>
        /// Subscribed to OnConfigChanged. A changed intensity is cached here and takes effect only
        /// on the next SetBacklight call.
        /// </summary>
        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("G1000PFD_enabled");
            directMode = ConfigManager.getBool("G1000PFD_directMode");
            backlightIntensity = ConfigManager.getInt("G1000Backlight_intensity");
        }

        /// <summary>
        /// Direct mode is true exactly when the HID product name contains "DIRECT"; the result is
        /// written back to config under G1000PFD_directMode.
        /// </summary>
        private void setDirectMode()
        {
            directMode = this.dev.GetProductName().Contains("DIRECT");
            ConfigManager.set("G1000PFD_directMode", directMode);
        }


        public bool IsDirectMode()
        {
            return directMode;
        }

        /// <summary>
        /// Starts one asynchronous read; ReadCallback calls this again after each report, keeping a
        /// single read in flight.
        /// </summary>
        private void ReadNext()
        {
            if (dev != null)
            {
                deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }

        /// <summary>
        /// Logs and skips a report whose length is not the max input length, but keeps reading. An
        /// exception from EndRead or processStream reaches the catch, which does not call ReadNext,
        /// so the read loop ends permanently.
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
                Debug.WriteLine("G1000PFD read failed: " + e);
                connected = false;
            }
        }

        /// <summary>
        /// Maps bytes 1–19 of the report to button slots, so the report must be at least 20 bytes.
        /// Bytes 1–7 hold nibbles and bytes 8–19 hold 2-bit pairs. Slots 51–56 take bytes 8–9, slot
        /// 57 takes the high nibble of byte 1, and slot 58 takes the low pair of byte 10.
        /// </summary>
        private void processStream(byte[] bytesRead)
        {
            PFDButtons[0] = (int)bytesRead[1] & 0xF;
            // Example: byte 2 = 0x3C sets slot 1 to 3 and slot 2 to 12.
            PFDButtons[1] = ((int)bytesRead[2] & 0xF0) >> 4;
            PFDButtons[2] = ((int)bytesRead[2] & 0xF);
            PFDButtons[3] = ((int)bytesRead[3] & 0xF0) >> 4;
            PFDButtons[4] = ((int)bytesRead[3] & 0xF);
            PFDButtons[5] = ((int)bytesRead[4] & 0xF0) >> 4;
            PFDButtons[6] = ((int)bytesRead[4] & 0xF);
            PFDButtons[7] = ((int)bytesRead[5] & 0xF0) >> 4;
            PFDButtons[8] = ((int)bytesRead[5] & 0xF);
            PFDButtons[9] = ((int)bytesRead[6] & 0xF0) >> 4;
            PFDButtons[10] = ((int)bytesRead[6] & 0xF);
            PFDButtons[11] = ((int)bytesRead[7] & 0xF0) >> 4;
            PFDButtons[12] = ((int)bytesRead[7] & 0xF);
            PFDButtons[13] = ((int)bytesRead[10] & 0xC0) >> 6;
            PFDButtons[14] = ((int)bytesRead[10] & 0x30) >> 4;
            PFDButtons[15] = ((int)bytesRead[10] & 0xC) >> 2;
            // Example: byte 11 = 0xB4 (1011 0100) yields slots 16, 17, 18, 19 = 2, 3, 1, 0, taking
            // pairs from the most significant bits down.
            PFDButtons[16] = ((int)bytesRead[11] & 0xC0) >> 6;
            PFDButtons[17] = ((int)bytesRead[11] & 0x30) >> 4;
            PFDButtons[18] = ((int)bytesRead[11] & 0xC) >> 2;
            PFDButtons[19] = ((int)bytesRead[11] & 0x3);
            PFDButtons[20] = ((int)bytesRead[12] & 0xC0) >> 6;
            PFDButtons[21] = ((int)bytesRead[12] & 0x30) >> 4;
            PFDButtons[22] = ((int)bytesRead[12] & 0xC) >> 2;
            PFDButtons[23] = ((int)bytesRead[12] & 0x3);
            PFDButtons[24] = ((int)bytesRead[13] & 0xC0) >> 6;
            PFDButtons[25] = ((int)bytesRead[13] & 0x30) >> 4;
            PFDButtons[26] = ((int)bytesRead[13] & 0xC) >> 2;
            PFDButtons[27] = ((int)bytesRead[13] & 0x3);
            PFDButtons[28] = ((int)bytesRead[14] & 0xC0) >> 6;
            PFDButtons[29] = ((int)bytesRead[14] & 0x30) >> 4;
            PFDButtons[30] = ((int)bytesRead[14] & 0xC) >> 2;
            PFDButtons[31] = ((int)bytesRead[14] & 0x3);
            PFDButtons[32] = ((int)bytesRead[15] & 0xC0) >> 6;
            PFDButtons[33] = ((int)bytesRead[15] & 0x30) >> 4;
            PFDButtons[34] = ((int)bytesRead[15] & 0xC) >> 2;
            PFDButtons[35] = ((int)bytesRead[15] & 0x3);
            PFDButtons[36] = ((int)bytesRead[16] & 0xC0) >> 6;
            PFDButtons[37] = ((int)bytesRead[16] & 0x30) >> 4;
            PFDButtons[38] = ((int)bytesRead[16] & 0xC) >> 2;
            PFDButtons[39] = ((int)bytesRead[16] & 0x3);
            PFDButtons[40] = ((int)bytesRead[17] & 0xC0) >> 6;
            PFDButtons[41] = ((int)bytesRead[17] & 0x30) >> 4;
            PFDButtons[42] = ((int)bytesRead[17] & 0xC) >> 2;
            PFDButtons[43] = ((int)bytesRead[17] & 0x3);
            PFDButtons[44] = ((int)bytesRead[18] & 0xC0) >> 6;
            PFDButtons[45] = ((int)bytesRead[18] & 0x30) >> 4;
            PFDButtons[46] = ((int)bytesRead[18] & 0xC) >> 2;
            PFDButtons[47] = ((int)bytesRead[18] & 0x3);
            PFDButtons[48] = ((int)bytesRead[19] & 0xC0) >> 6;
            PFDButtons[49] = ((int)bytesRead[19] & 0x30) >> 4;
            PFDButtons[50] = ((int)bytesRead[19] & 0xC) >> 2;
            PFDButtons[51] = ((int)bytesRead[8] & 0xC) >> 2;
            PFDButtons[52] = (int)bytesRead[8] & 0x3;
            PFDButtons[53] = ((int)bytesRead[9] & 0xC0) >> 6;
            PFDButtons[54] = ((int)bytesRead[9] & 0x30) >> 4;
            PFDButtons[55] = ((int)bytesRead[9] & 0xC) >> 2;
            PFDButtons[56] = (int)bytesRead[9] & 0x3;
            PFDButtons[57] = ((int)bytesRead[1] & 0xF0) >> 4;
            PFDButtons[58] = (int)bytesRead[10] & 0x3;
        }

        /// <summary>
        /// Reads the stored automatic flag at call time rather than caching it.
        /// </summary>
        public bool IsAutomaticModeEnabled()
        {
            return ConfigManager.getBool("G1000Backlight_automatic");
        }

        /// <summary>
        /// Checks on, off and automatic in that order, and each true flag sends a report, so the
        /// last matching flag decides the final backlight state.
        /// </summary>
        private void UpdateBacklightStatus()
        {
            if (ConfigManager.getBool("G1000Backlight_on")) SetBacklightOn();
            if (ConfigManager.getBool("G1000Backlight_off")) SetBacklightOff();
            if (ConfigManager.getBool("G1000Backlight_automatic")) SetBacklightAuto();
        }

        public void SetBacklightOn()
        {
            // The intensity is cast to a byte, keeping the low 8 bits: 256 becomes 0 and 270
            // becomes 14.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)backlightIntensity, (byte)0, 0 };
            SetBacklight(message);
        }

        public void SetBacklightOff()
        {
            // Identical to the on report except that the intensity byte is 0.
            byte[] message = new byte[6] { 0, (byte)71, (byte)66, (byte)0, (byte)0, 0 };
            SetBacklight(message);
        }

        /// <summary>
        /// Samples the simulator values once: the light goes on if BATTERY or ALTERNATOR is exactly
        /// 1, otherwise off. For example, a battery value of 0.5 with the alternator at 0 turns it
        /// off.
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
        /// Byte 0 is the HID report id, which HidSharp reads from the first position. The write
        /// uses the device's max output report length, so the 6-byte message must cover it. On any
        /// exception the flag stays unset and a later call retries.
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
        /// Sends the disable message only after a successful enable, and resets directModeBus only
        /// when the write succeeds.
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
        /// Routes the report to the backlight device if one was supplied, else to the panel stream;
        /// exceptions are caught and discarded without notice.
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
        /// Applies the value to the base state and saves it as G1000PFD_enabled, so the next
        /// reloadConfig sees the same value.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("G1000PFD_enabled", value, reload: false);
        }
    }
}
