/*
 * Drives the audio panel over HID. A chain of asynchronous reads turns each full input report into
 * 26 button flags, and output reports set the lamps and the backlight. ManageLights lights lamps
 * from the simulator's radio states, but forces all of them dark when battery and alternator are
 * both off or when avionics power is off. The backlight follows the configuration, or in automatic
 * mode the battery and alternator. TestPanelLights lights every lamp and blocks ManageLights
 * through the testing flag; after 2.5 seconds a DispatcherTimer clears the flag and sends an
 * all-off lamp report.
 */
using System;
using System.Media;
using HidSharp;
using VFConnect.Models;
using CylaBex.Config;
using Avalonia.Threading;
using System.Collections;
using System.Diagnostics;

namespace CylaBex.VFDevices
{
    public class G1000AudioPanel : VFDevice
    {
        public const int ProductId = 0xDA7; // 3495
        public HidDevice[] hidDeviceList;
        public HidDevice dev = null;
        public DeviceStream deviceStream;
        private byte[] bytes;
        /// <summary>
        /// Per instance, so each panel decodes only its own reports; it is replaced on each report.
        /// </summary>
        private BitArray dataBits;
        /// <summary>
        /// Updated in place by each report on the read callback thread. getAudioPanelButtons
        /// returns this same array, so callers see later reports without calling again.
        /// </summary>
        public bool[] AudioPanelButtons = new bool[26];
        private int backlightIntensity;

        /// <summary>
        /// Lamp bits for the three LED bytes of the lamp report; index 0 is the byte's least
        /// significant bit.
        /// </summary>
        private BitArray bitLeds1 = new BitArray(8);
        private BitArray bitLeds2 = new BitArray(8);
        private BitArray bitLeds3 = new BitArray(8);
        private byte byteLeds1 = 0;
        private byte byteLeds2 = 0;
        private byte byteLeds3 = 0;
        private DispatcherTimer _timer;
        private bool testing = false;
        public bool keyJustPressed = false;
        public bool keyJustPressedAnt = false;

        public G1000AudioPanel()
        {
            enabled = false;
            connected = false;
            bytes = new byte[8];
        }
        /// <summary>
        /// reloadConfig runs before UpdateBacklightStatus so that the backlight is sent with the
        /// configured intensity. The timer is created here but starts only during a lamp test.
        /// </summary>
        public G1000AudioPanel(HidDevice dev)
        {
            enabled = true;
            connected = true;

            this.dev = dev;
            deviceStream = dev.Open();
            deviceStream.WriteTimeout = -1;
            deviceStream.ReadTimeout = -1;

            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();

            UpdateBacklightStatus();
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(2500), DispatcherPriority.Normal, timer_callback);

            if (this.dev != null)
            {
                if (deviceStream != null)
                {
                    bytes = new byte[dev.GetMaxInputReportLength()];
                    ReadNext();
                }
            }

        }
        public bool[] getAudioPanelButtons()
        {
            return AudioPanelButtons;
        }

        public void reloadConfig()
        {
            enabled = ConfigManager.getBool("G1000AudioPanel_enabled");
            backlightIntensity = ConfigManager.getInt("G1000Backlight_intensity");
        }
        private void ReadNext()
        {
            if (dev != null)
            {
                deviceStream.BeginRead(bytes, 0, dev.GetMaxInputReportLength(), ReadCallback, null);
            }
        }
        /// <summary>
        /// Short reports are logged and skipped. An exception is logged, ends the chain and marks
        /// the panel disconnected.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                int len = deviceStream.EndRead(ar);

                if (len != dev.GetMaxInputReportLength())
                {
                    Debug.WriteLine("Invalid message.");
                }
                else
                {
                    processStream(bytes);
                }

                ReadNext();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Read failed: " + ex.Message);
                connected = false;
            }
        }
        /// <summary>
        /// BitArray numbers bits from the least significant bit of byte 0, so bit n is bit n % 8 of
        /// byte n / 8: bit 50 is bit 2 of byte 6, and bit 24 is bit 0 of byte 3. Buttons 0–20 take
        /// bits 50 down to 30, and buttons 21–25 take bits 24–27 and 29.
        /// </summary>
        private void processStream(byte[] bytesRead)
        {
            dataBits = new BitArray(bytesRead);

            AudioPanelButtons[0] = dataBits[50];
            AudioPanelButtons[1] = dataBits[49];
            AudioPanelButtons[2] = dataBits[48];
            AudioPanelButtons[3] = dataBits[47];
            AudioPanelButtons[4] = dataBits[46];
            AudioPanelButtons[5] = dataBits[45];
            AudioPanelButtons[6] = dataBits[44];
            AudioPanelButtons[7] = dataBits[43];
            AudioPanelButtons[8] = dataBits[42];
            AudioPanelButtons[9] = dataBits[41];
            AudioPanelButtons[10] = dataBits[40];
            AudioPanelButtons[11] = dataBits[39];
            AudioPanelButtons[12] = dataBits[38];
            AudioPanelButtons[13] = dataBits[37];
            AudioPanelButtons[14] = dataBits[36];
            AudioPanelButtons[15] = dataBits[35];
            AudioPanelButtons[16] = dataBits[34];
            AudioPanelButtons[17] = dataBits[33];
            AudioPanelButtons[18] = dataBits[32];
            AudioPanelButtons[19] = dataBits[31];
            AudioPanelButtons[20] = dataBits[30];
            AudioPanelButtons[21] = dataBits[24];
            AudioPanelButtons[22] = dataBits[25];
            AudioPanelButtons[23] = dataBits[26];
            AudioPanelButtons[24] = dataBits[27];
            AudioPanelButtons[25] = dataBits[29];
        }

        public bool IsAutomaticModeEnabled()
        {
            return ConfigManager.getBool("G1000Backlight_automatic");
        }
        /// <summary>
        /// Checks on, off and automatic in that order, so if more than one is set, the last
        /// matching write wins.
        /// </summary>
        private void UpdateBacklightStatus()
        {
            if (ConfigManager.getBool("G1000Backlight_on")) SetBacklightOn();
            if (ConfigManager.getBool("G1000Backlight_off")) SetBacklightOff(); 
            if (ConfigManager.getBool("G1000Backlight_automatic")) SetBacklightAuto(); 
        }
        public void SetBacklightOn()
        {
            // The intensity is cast to a byte, so configured values above 255 wrap around.
            byte[] msg = { 0x00, 0x47, 0x42, (byte)backlightIntensity, 0x00, 0x00 };

            SetBacklight(msg);
        }
        public void SetBacklightOff()
        {
            byte[] msg = { 0x00, 0x47, 0x42, 0x00, 0x00, 0x00 };

            SetBacklight(msg);

        }
        public void SetBacklightAuto()
        {
            // Lit only when battery or alternator reads exactly 1; any other value counts as off.
            if (VFData.GetFloat(VFData.VFVar.BATTERY) == 1 || VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 1)
            {
                SetBacklightOn();
            }
            else
            {
                SetBacklightOff();
            }
        }
        /// <summary>
        /// Written only when a device is present and reports an output report; failures are
        /// swallowed.
        /// </summary>
        private void SetBacklight(byte[] message)
        {
            if (dev != null)
            {
                try
                {
                    if (dev.GetMaxOutputReportLength() > 0)
                    {
                        deviceStream.Write(message, 0, dev.GetMaxOutputReportLength());
                    }
                    
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Any nonzero value lights its lamp through Convert.ToBoolean: with only COM1 at 1,
        /// bitLeds3[4] is set and byteLeds3 becomes 0x10. The whole method is skipped while a lamp
        /// test runs, and the bit arrays keep earlier values between calls.
        /// </summary>
        public void ManageLights(float SPKR, float HI_SENS, float ADF, float DME, float MKR, float NAV1, float NAV2, float COM_1_MIC, float COM_2_MIC, float COM1, float COM2)
        {
            if (!testing)
            {
                bitLeds3[4] = Convert.ToBoolean(COM1);
                bitLeds3[2] = Convert.ToBoolean(COM2);
                bitLeds3[5] = Convert.ToBoolean(COM_1_MIC);
                bitLeds3[3] = Convert.ToBoolean(COM_2_MIC);
                bitLeds2[4] = Convert.ToBoolean(SPKR);
                bitLeds2[3] = Convert.ToBoolean(MKR);
                bitLeds2[2] = Convert.ToBoolean(HI_SENS);
                bitLeds2[1] = Convert.ToBoolean(DME);
                bitLeds2[0] = Convert.ToBoolean(NAV1);
                bitLeds1[7] = Convert.ToBoolean(ADF);
                bitLeds1[6] = Convert.ToBoolean(NAV2);

                if (dev != null)
                {
                    byteLeds1 = ConvertToByte(bitLeds1);
                    byteLeds2 = ConvertToByte(bitLeds2);
                    byteLeds3 = ConvertToByte(bitLeds3);

                    byte[] msg = { 0x00, 0x41, 0x4C, byteLeds1, byteLeds2, byteLeds3 };

                    // && binds tighter than ||, so the lamps go dark when battery and alternator
                    // are both 0, or when avionics is 0, whatever lamps were requested.
                    if (VFData.GetFloat(VFData.VFVar.BATTERY) == 0 && VFData.GetFloat(VFData.VFVar.ALTERNATOR) == 0 ||
                        VFData.GetFloat(VFData.VFVar.AVIONICS) == 0)
                        msg = new byte[] { 0x00, 0x41, 0x4C, 0x00, 0x00, 0x00 };

                    try
                    {
                        if (dev.GetMaxOutputReportLength() > 0)
                        {
                            deviceStream.Write(msg, 0, dev.GetMaxOutputReportLength());
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sets every lamp bit for 2.5 seconds; testing is raised only when the device reports an
        /// output report.
        /// </summary>
        public void TestPanelLights()
        {
            byte[] msg = { 0x00, 0x41, 0x4C, 0xFF, 0xFF, 0xFF };

            try
            {
                if (dev.GetMaxOutputReportLength() > 0)
                {
                    testing = true;
                    deviceStream.Write(msg, 0, dev.GetMaxOutputReportLength());
                    _timer.Start();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs on the UI dispatcher. The all-zero ManageLights call leaves the lamps off until the
        /// next call with real values.
        /// </summary>
        private void timer_callback(object? sender, EventArgs e)
        {
            testing = false;
            ManageLights(0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            _timer.Stop();
        }

        /// <summary>
        /// Requires exactly 8 bits; CopyTo packs index 0 into the least significant bit of the
        /// byte.
        /// </summary>
        private byte ConvertToByte(BitArray bits)
        {
            if (bits.Count != 8)
            {
                throw new ArgumentException("bits");
            }
            byte[] bytes = new byte[1];
            bits.CopyTo(bytes, 0);
            return bytes[0];
        }

        /// <summary>
        /// A report with 0xA0 in byte 5 and 0x0A in byte 6 starts the lamp test and counts as no
        /// key. Otherwise a nonzero byte 2 to 5, or byte 6 above 8, counts as a key press.
        /// </summary>
        private bool KeyPressed(byte[] buffer)
        {

            if (buffer[5] == 0xa0 && buffer[6] == 0x0a)
            {
                TestPanelLights();
                return false;
            }
            else if (buffer[2] > 0x00 || buffer[3] > 0x00 || buffer[4] > 0x00 || buffer[5] > 0x00 || buffer[6] > 0x08)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Updates the base flag and then stores the setting in the configuration.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
            ConfigManager.set("G1000AudioPanel_enabled", value, false);
        }

    }
}
