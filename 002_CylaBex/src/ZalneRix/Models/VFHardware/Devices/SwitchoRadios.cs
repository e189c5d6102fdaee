/*
 * Links one panel on a UART device to the simulator side. Incoming status packets are drained from
 * the device's LastStatus queue into public button, frequency, course and setting fields. Each
 * outgoing simulator value is wrapped in a VFBusFloatPacket under a fixed label and sent. Button
 * fields and Changed flags only describe the latest UpdateInputData call, so callers must read
 * them before the next call. A firmware update is a handshake driven by the Update* flags:
 * request, announce the length, stream raw chunks, signal the end, then wait for the panel to
 * report completion.
 */
using System;
using System.Collections.Generic;
using CylaBex.VFDevices;
using ZalneRix.Models.VFHardware.Models;
using VFConnect.Models;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace ZalneRix.Models.VFHardware.Devices
{
    public class SwitchoRadios : VFHardwareDevice
    {
        /// <summary>
        /// Transport for every packet this class sends or drains. It is set only by the UART
        /// constructor, so on a parameterless instance it stays null and none of the send or poll
        /// methods may be called.
        /// </summary>
        private UARTDevice dev;
        private I2CReadCommand[] readCommands;

        private Dictionary<int, int> dataChanged;
        public Dictionary<int, int> data { get; set; }
        public Dictionary<int, int> dataAnt { get; set; }

        public bool incomingData { get; set; }
        public bool firstRun { get; set; }

        /// <summary>
        /// Chunk size in bytes for raw firmware transfer. For example, a 10000-byte file goes out
        /// as chunks of 4096, 4096 and 1808 bytes.
        /// </summary>
        public int UpdateSendBufferSize = 4096;

        /// <summary>
        /// Panel button presses, one int per button. Each is 1 only if its label arrived during the
        /// latest UpdateInputData call and is reset to 0 at the start of every call, so a press is
        /// seen for exactly one poll.
        /// </summary>
        public int AutopilotMasterButton = 0;
        public int HDGButton = 0;
        public int NAVButton = 0;
        public int VNAVButton = 0;
        public int APRButton = 0;
        public int REVButton = 0;
        public int ALTButton = 0;
        public int FLCButton = 0;
        public int VSButton = 0;
        public int UPButton = 0;
        public int DNButton = 0;
        public int FDButton = 0;
        public int YDButton = 0;
        public int ATButton = 0;
        /// <summary>
        /// Last values reported by the panel. Unlike the buttons, these keep their value between
        /// polls; pair each with its Changed flag to know whether it was updated in the latest
        /// poll.
        /// </summary>
        public float XPDR = 0;
        public float XPDRStatus = 0;
        public float COM1ActiveFreq = 0;
        public float NAV1ActiveFreq = 0;
        public float COM2ActiveFreq = 0;
        public float NAV2ActiveFreq = 0;
        public float ADFActiveFreq = 0;
        public float COM1StandbyFreq = 0;
        public float NAV1StandbyFreq = 0;
        public float COM2StandbyFreq = 0;
        public float NAV2StandbyFreq = 0;
        public float ADFStandbyFreq = 0;
        /// <summary>
        /// Receiver flags are cleared at the start of every poll and end up true whenever a packet
        /// with the matching audio label arrived during that poll.
        /// </summary>
        public bool COM1Receiver = false;
        public bool COM2Receiver = false;
        public bool NAV1Receiver = false;
        public bool NAV2Receiver = false;
        public bool DMEReceiver = false;
        public bool MKRReceiver = false;
        public bool ADFReceiver = false;
        public float APAltitude = 0;
        public float APHeading = 0;
        public float APIAS = 0;
        public float APCourseNAV1 = 0;
        public float APCourseNAV2 = 0;
        public float BaroSetting = 0;
        public float GyroSetting = 0;
        /// <summary>
        /// Per-value change flags. UpdateInputData clears all of them, then sets one when its label
        /// is dequeued, so each flag means "updated in the latest poll" and not "differs from the
        /// simulator".
        /// </summary>
        public bool APHDGChanged = false;
        public bool APAltitudeChanged = false;
        public bool APIASChanged = false;
        public bool APCRS1Changed = false;
        public bool APCRS2Changed = false;
        public bool GyroChanged = false;
        public bool BaroSettingChanged = false;
        public bool COM1StbyFreqChanged = false;
        public bool COM1FreqChanged = false;
        public bool COM2StbyFreqChanged = false;
        public bool COM2FreqChanged = false;
        public bool NAV1StbyFreqChanged = false;
        public bool NAV1FreqChanged = false;
        public bool NAV2StbyFreqChanged = false;
        public bool NAV2FreqChanged = false;
        public bool ADFFreqChanged = false;
        public bool ADFStbyFreqChanged = false;
        public bool XPDRChanged = false;
        public bool XPDRStatusChanged = false;

        /// <summary>
        /// Firmware update handshake state. Each step only proceeds when the earlier flags are set
        /// and the later ones are still clear: Requested, then Started, then StartedSending, then
        /// Ended. A panel UPDATE_REQUEST of 0 or a FIRMWARE_UPDATE_ON report of 0 clears all four
        /// together.
        /// </summary>
        public bool UpdateRequested = false;
        public bool UpdateStarted = false;
        public bool UpdateStartedSending = false;
        public bool UpdateEnded = false;
        /// <summary>
        /// Counts AwaitForUpdateCompleted calls since the transfer finished. It is reset to 0 when
        /// sending ends and is only ever incremented here, so any limit on it is applied by the
        /// caller.
        /// </summary>
        public int UpdateTimeout = 0;


        public bool changed = false;

        /// <summary>
        /// Placeholder for a panel that is not present. It is marked disabled and disconnected, and
        /// it does not subscribe to config changes.
        /// </summary>
        public SwitchoRadios() {     
            enabled = false;
            connected = false;
        }

        public SwitchoRadios(UARTDevice dev)
        { 
            // The live-device constructor marks the panel enabled and connected before
            // reloadConfig runs. The config value then immediately overrides enabled, so the true
            // set here only lasts until that call returns.
            enabled = true;
            connected = true;
            this.dev = dev;
            incomingData = false;
            firstRun = true;

            // Subscribing before the first reloadConfig call means later config edits re-apply
            // both the enabled flag and the baro units without recreating the device.
            CylaBex.Config.ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();
        }

        public void reloadConfig()
        {
            // Both settings are re-read on every config change. The baro units go into the shared
            // VFData store under RADIOS_BARO_UNITS and are not sent to the panel here.
            this.enabled = CylaBex.Config.ConfigManager.getBool("SwitchoRadios_enabled");
            VFData.Write(VFData.VFVar.RADIOS_BARO_UNITS, CylaBex.Config.ConfigManager.getInt("SwitchoRadios_baroUnits"));
        }

        /// <summary>
        /// Exposes the underlying UART device so callers can talk to the same link this class uses.
        /// </summary>
        public UARTDevice GetDevice()
        {
            return this.dev;
        }

        /// <summary>
        /// Mirrors dev.IsAlive into connected and returns the same value. The connection state is
        /// only refreshed when this method is called.
        /// </summary>
        public bool CheckHeartbeat()
        {
            if (this.dev.IsAlive)
            {
                this.connected = true;
                return true;
            }
            else
            {
                this.connected = false;
                return false;
            }
        }
        #region INPUT DATA
        /// <summary>
        /// Poll step. It resets every per-poll field first and then drains all queued status
        /// packets, so when several packets share a label in one poll, the last one dequeued wins.
        /// For example, two queued COM1_FREQ packets leave COM1ActiveFreq at the second value, with
        /// COM1FreqChanged true.
        /// </summary>
        public void UpdateInputData()
        {
            AutopilotMasterButton = 0;
            HDGButton = 0;
            NAVButton = 0;
            VNAVButton = 0;
            APRButton = 0;
            REVButton = 0;
            ALTButton = 0;
            FLCButton = 0;
            VSButton = 0;
            UPButton = 0;
            DNButton = 0;
            FDButton = 0;
            YDButton = 0;
            ATButton = 0;

            COM1Receiver = false;
            COM2Receiver = false;
            NAV1Receiver = false;
            NAV2Receiver = false;
            DMEReceiver = false;
            MKRReceiver = false;
            ADFReceiver = false;


            // Set on every call, whether or not any packet was dequeued.
            this.changed = true;

            COM1FreqChanged = false;
            COM1StbyFreqChanged = false;
            COM2FreqChanged = false;
            COM2StbyFreqChanged = false;
            NAV1FreqChanged = false;
            NAV1StbyFreqChanged = false;
            NAV2FreqChanged = false;
            NAV2StbyFreqChanged = false;
            ADFFreqChanged = false;
            ADFStbyFreqChanged = false;

            APHDGChanged = false;

            XPDRChanged = false;
            XPDRStatusChanged = false;

            APAltitudeChanged = false;
            APIASChanged = false;
            APCRS1Changed = false;
            APCRS2Changed = false;

            BaroSettingChanged = false;
            GyroChanged = false;


            
            

            VFBusFloatPacket _status;

            // TryDequeue empties the queue until nothing is left. Packets whose label matches no
            // case are removed and dropped, and AwaitForUpdateCompleted drains this same queue, so
            // the two must not be relied on to see each other's packets.
            while (dev.LastStatus.TryDequeue(out _status))
            {
                switch (_status.Label)
                {
                    //UPDATE 
                    case (ushort)VFBusLabelsSwitchoRadios.UPDATE_REQUEST:

                        // Only the exact values 1 and 0 are acted on. A 1 only raises
                        // UpdateRequested and leaves the other flags as they are, while a 0 aborts
                        // the whole handshake by clearing every stage. Any other value leaves the
                        // state untouched.
                        if (_status.Data == 1)
                        {
                            UpdateRequested = true;
                        }
                        else if (_status.Data == 0)
                        {
                            UpdateRequested = false;
                            UpdateStarted = false;
                            UpdateStartedSending = false;
                            UpdateEnded = false;
                        }


                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_MASTER_PRESSED:
                        AutopilotMasterButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_HDG:
                        HDGButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_NAV:
                        NAVButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_VNAV:
                        VNAVButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_APR:
                        APRButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_REV:
                        REVButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_ALT:
                        ALTButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_FLC:
                        FLCButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_VS:
                        VSButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_UP:
                        UPButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_DN:
                        DNButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_FD:
                        FDButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_YD:
                        YDButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_AT:
                        ATButton = 1;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.XPDR_CODE:
                        // Codes, frequencies, courses and settings are stored as the raw floats
                        // received, with no scaling or range check.
                        XPDR = _status.Data;
                        XPDRChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.XPDR_MODE:
                        XPDRStatus = _status.Data;
                        XPDRStatusChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM1_FREQ:
                        COM1ActiveFreq = _status.Data;
                        COM1FreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV1_FREQ:
                        NAV1ActiveFreq = _status.Data;
                        NAV1FreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM2_FREQ:
                        COM2ActiveFreq = _status.Data;
                        COM2FreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV2_FREQ:
                        NAV2ActiveFreq = _status.Data;
                        NAV2FreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.ADF_FREQ:
                        ADFActiveFreq = _status.Data;
                        ADFFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM1_STBY_FREQ:
                        COM1StandbyFreq = _status.Data;
                        COM1StbyFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV1_STBY_FREQ:
                        NAV1StandbyFreq = _status.Data;
                        NAV1StbyFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM2_STBY_FREQ:
                        COM2StandbyFreq = _status.Data;
                        COM2StbyFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV2_STBY_FREQ:
                        NAV2StandbyFreq = _status.Data;
                        NAV2StbyFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.ADF_STBY_FREQ:
                        ADFStandbyFreq = _status.Data;
                        ADFStbyFreqChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM1_AUDIO:
                        // Convert.ToBoolean on a float is true for any nonzero value, including
                        // negatives.
                        COM1Receiver = Convert.ToBoolean(_status.Data);
                        COM1Receiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.COM2_AUDIO:
                        COM2Receiver = Convert.ToBoolean(_status.Data);
                        COM2Receiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV1_AUDIO:
                        NAV1Receiver = Convert.ToBoolean(_status.Data);
                        NAV1Receiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.NAV2_AUDIO:
                        NAV2Receiver = Convert.ToBoolean(_status.Data);
                        NAV2Receiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.DME_AUDIO:
                        DMEReceiver = Convert.ToBoolean(_status.Data);
                        DMEReceiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.MKR_AUDIO:
                        MKRReceiver = Convert.ToBoolean(_status.Data);
                        MKRReceiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.ADF_AUDIO:
                        ADFReceiver = Convert.ToBoolean(_status.Data);
                        ADFReceiver = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_ALTITUDE:
                        APAltitude = _status.Data;
                        APAltitudeChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_HEADING:
                        APHeading = _status.Data;
                        APHDGChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_IAS:
                        APIAS = _status.Data;
                        APIASChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_CRS_NAV1:
                        APCourseNAV1 = _status.Data;
                        APCRS1Changed = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.AP_CRS_NAV2:
                        APCourseNAV2 = _status.Data;
                        APCRS2Changed = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.GYRO:
                        GyroSetting = _status.Data;
                        GyroChanged = true;
                        break;
                    case (ushort)VFBusLabelsSwitchoRadios.BARO:
                        BaroSetting = _status.Data;
                        BaroSettingChanged = true;
                        break;
                }
            }
        }
        
        #endregion


        #region CONFIG

        /// <summary>
        /// Sends a FIRMWARE_PING packet. Any reply is handled elsewhere and is not read by this
        /// class.
        /// </summary>
        public void UpdateFirmwareVersion()
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.FIRMWARE_PING, 0, 1, 10003);
            this.dev.Send(p);
        }

        /// <summary>
        /// First handshake step after the panel asks for an update. It runs at most once per
        /// request because it sets UpdateStarted before anything else.
        /// </summary>
        public void ResponseFirmwareUpdateRequested()
        {


            if (UpdateStarted == false && UpdateRequested == true)
            {
                // UpdateStarted is set even when the archive is absent. In that case nothing is
                // sent, and SendFirmwareUpdateFile then also finds no file, so the handshake
                // stalls until the panel clears it with UPDATE_REQUEST 0.
                UpdateStarted = true;
                if (File.Exists(Path.Combine("UpdateFiles", "update_v103.zip")))
                {
                    
                    // The whole archive is read here only to announce its length. The panel
                    // receives the byte count before any data, so it can tell when the raw stream
                    // is complete.
                    byte[] buffer = File.ReadAllBytes(Path.Combine("UpdateFiles", "update_v103.zip"));
                    var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.FIRMWARE_UPDATE_ON, 0, 1, buffer.Length);
                    this.dev.Send(p);
                }
            }

        }

        /// <summary>
        /// Second step. It requires Requested and Started, with StartedSending and Ended still
        /// clear, and it re-reads the same archive from disk. This call blocks the calling thread
        /// for the whole transfer.
        /// </summary>
        public void SendFirmwareUpdateFile(byte[] file = null)
        {
            if (UpdateStarted == true && UpdateRequested == true && UpdateStartedSending == false && UpdateEnded == false)
            {
                if (File.Exists(Path.Combine("UpdateFiles", "update_v103.zip")))
                {
                    // Setting this before the loop makes a second call during or after the
                    // transfer do nothing.
                    UpdateStartedSending = true;
                    byte[] buffer = File.ReadAllBytes(Path.Combine("UpdateFiles", "update_v103.zip"));

                    int toSend = 0;
                    byte[] aByte;

                    for (int i = 0; i < buffer.Length;)
                    {
                        // The last chunk is shortened to the bytes left. With 10000 bytes, i runs
                        // 0, 4096, 8192, and the final pass sends 10000 - 8192 = 1808 bytes.
                        if (UpdateSendBufferSize > buffer.Length - i)
                        {
                            toSend = (buffer.Length - i);
                        }
                        else
                        {
                            toSend = UpdateSendBufferSize;
                        }

                        aByte = new byte[toSend];
                        Array.Copy(buffer, i, aByte, 0, toSend);

                        // SendRaw sends bytes without packet framing, so chunk boundaries carry no
                        // header and the panel relies on the length announced earlier.
                        this.dev.SendRaw(aByte);
                        i = i + toSend;
                        // A half-second pause after each chunk paces the stream. The 10000-byte
                        // example therefore takes about 1.5 s of sleeping plus the 5 s settle
                        // below.
                        Thread.Sleep(500);

                    }

  
                    Debug.WriteLine("Sent all!");
                    Thread.Sleep(5000);
                    // Marks the transfer done and restarts the timeout count, which lets
                    // ResponseFirmwareUpdateEnded proceed.
                    UpdateEnded = true;
                    UpdateTimeout = 0;
                    
                }
            }
        }

        /// <summary>
        /// Third step. It only acts once all four flags are set and reuses FIRMWARE_UPDATE_ON with
        /// a value of 0 to tell the panel the stream is finished. It resends on every call until
        /// AwaitForUpdateCompleted clears the flags.
        /// </summary>
        public void ResponseFirmwareUpdateEnded()
        {
            
            if (UpdateStarted == true && UpdateRequested == true && UpdateStartedSending == true && UpdateEnded == true)
            {
                
                var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.FIRMWARE_UPDATE_ON, 0, 1, 0);
                this.dev.Send(p);
                
            }
        }

        /// <summary>
        /// Final step, meant to be called repeatedly. It drains the status queue looking for the
        /// panel's FIRMWARE_UPDATE_ON report; every other packet dequeued here is discarded,
        /// including button presses.
        /// </summary>
        public void AwaitForUpdateCompleted()
        {
            VFBusFloatPacket _status;

            while (dev.LastStatus.TryDequeue(out _status))
            {
                switch (_status.Label)
                {
                    //UPDATE 
                    case (ushort)VFBusLabelsSwitcho300.FIRMWARE_UPDATE_ON:

                        // A report of 0 ends the handshake by clearing every stage, which stops
                        // ResponseFirmwareUpdateEnded from resending. Nonzero reports are ignored.
                        if (_status.Data == 0)
                        {
                            UpdateRequested = false;
                            UpdateStarted = false;
                            UpdateStartedSending = false;
                            UpdateEnded = false;
                        }

                        break;
                    
                }
            }

            // Incremented on every call, even after completion has been seen in this same call.
            UpdateTimeout++;


        }

        #endregion
        #region OUTPUT DATA

        /// <summary>
        /// FLAPS AND GEAR
        /// </summary>
        public void UpdateFlapsDetents(float gameFlapsDetents)
        {
            // Each output method below builds one packet from a fixed label plus the caller's
            // float and sends it at once. There is no change detection or conversion, so a caller
            // that calls every frame also sends every frame.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.FLAPS_AVAILABLE_DETENTS, 0, 1, gameFlapsDetents);
            this.dev.Send(p);
        }


        /// <summary>
        /// Sends the simulator's flap position as given.
        /// </summary>
        public void UpdateFlapsValue(float gameFlapsValue)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.FLAPS_VALUE, 0, 1, gameFlapsValue);
            this.dev.Send(p);
        }

        /// <summary>
        /// Three packets go out in a fixed order: left, right, then nose gear, each carrying its
        /// own value.
        /// </summary>
        public void UpdateLandingGearLeds(float leftGearValue, float rightGearValue, float noseGearValue)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.GEAR_L, 0, 1, leftGearValue);
            this.dev.Send(p);

            var p2 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.GEAR_R, 0, 1, rightGearValue);
            this.dev.Send(p2);

            var p3 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.GEAR_N, 0, 1, noseGearValue);
            this.dev.Send(p3);
        }

        /// <summary>
        /// AUTOPILOT
        /// </summary>
        public void UpdateAPStatus(float gameAPStatus)
        {
            // Autopilot status values are forwarded unchanged. A caller that passes 0 or 1 gets
            // exactly that value on the panel.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_MASTER_STATUS, 0, 1, gameAPStatus);
            this.dev.Send(p);
        }

        /// <summary>
        /// Flight director status, forwarded unchanged.
        /// </summary>
        public void UpdateFDStatus(float gameFDStatus)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_FD_STATUS, 0, 1, gameFDStatus);
            this.dev.Send(p);
        }

        /// <summary>
        /// Yaw damper status, forwarded unchanged.
        /// </summary>
        public void UpdateYD(float gameYD)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_YD_STATUS, 0, 1, gameYD);
            this.dev.Send(p);
        }

        /// <summary>
        /// AT status, forwarded unchanged.
        /// </summary>
        public void UpdateAT(float gameAT)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_AT_STATUS, 0, 1, gameAT);
            this.dev.Send(p);
        }

        /// <summary>
        /// FLC mode status, forwarded unchanged.
        /// </summary>
        public void UpdateFLC(float gameFLC)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_FLC_STATUS, 0, 1, gameFLC);
            this.dev.Send(p);
        }

        /// <summary>
        /// VS mode status, forwarded unchanged.
        /// </summary>
        public void UpdateVS(float gameVS)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_VS_STATUS, 0, 1, gameVS);
            this.dev.Send(p);
        }

        /// <summary>
        /// HDG mode status, forwarded unchanged. This is separate from UpdateHDGValue, which
        /// carries the heading number itself.
        /// </summary>
        public void UpdateHDG(float gameHDG)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_HDG_STATUS, 0, 1, gameHDG);
            this.dev.Send(p);
        }

        /// <summary>
        /// ALT mode status, forwarded unchanged.
        /// </summary>
        public void UpdateALT(float gameALT)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_ALT_STATUS, 0, 1, gameALT);
            this.dev.Send(p);
        }

        /// <summary>
        /// NAV mode status, forwarded unchanged.
        /// </summary>
        public void UpdateNAV(float gameNAV)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_NAV_STATUS, 0, 1, gameNAV);
            this.dev.Send(p);
        }

        /// <summary>
        /// VNAV mode status, forwarded unchanged.
        /// </summary>
        public void UpdateVNAV(float gameVNAV)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_VNAV_STATUS, 0, 1, gameVNAV);
            this.dev.Send(p);
        }

        /// <summary>
        /// BC status goes out under AP_BC_STATUS.
        /// </summary>
        public void UpdateBC(float gameBC)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_BC_STATUS, 0, 1, gameBC);
            this.dev.Send(p);
        }

        /// <summary>
        /// Selected airspeed value, sent in whatever units the caller uses.
        /// </summary>
        public void UpdateAPAirspeed(float gameAPAirspeed)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_AIRSPEED_VALUE, 0, 1, gameAPAirspeed);
            this.dev.Send(p);
        }

        /// <summary>
        /// Selected altitude target. UpdateAircraftAltitude sends the actual altitude under a
        /// different label, so the panel can show both.
        /// </summary>
        public void UpdateAPAltitude(float gameAPAltitude)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_ALTITUDE_VALUE, 0, 1, gameAPAltitude);
            this.dev.Send(p);
        }

        /// <summary>
        /// Current aircraft altitude, sent under AP_ALTITUDE_ACTUAL.
        /// </summary>
        public void UpdateAircraftAltitude(float gameAircraftAltitude)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_ALTITUDE_ACTUAL, 0, 1, gameAircraftAltitude);
            this.dev.Send(p);
        }

        /// <summary>
        /// Selected vertical speed value, forwarded unchanged.
        /// </summary>
        public void UpdateAPVS(float gameAPVS)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_VS_VALUE, 0, 1, gameAPVS);
            this.dev.Send(p);
        }

        /// <summary>
        /// CPT INSTRUMENTS
        /// </summary>
        public void UpdateBaroSetting(float gameBaroSetting)
        {
            // The baro value goes out under TURN_COORD_BARO without unit conversion. The unit
            // choice is sent separately through UpdateConfigBaroUnits.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.TURN_COORD_BARO, 0, 1, gameBaroSetting);
            this.dev.Send(p);
        }

        /// <summary>
        /// Gyro setting, forwarded unchanged.
        /// </summary>
        public void UpdateGyro(float gameGyro)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.GYRO, 0, 1, gameGyro);
            this.dev.Send(p);
        }

        /// <summary>
        /// Heading goes out under CDI_HEADING_BUG.
        /// </summary>
        public void UpdateHeading(float gameHeading)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.CDI_HEADING_BUG, 0, 1, gameHeading);
            this.dev.Send(p);
        }

        /// <summary>
        /// OBS
        /// </summary>
        public void UpdateCRS(float gameCRS1, float gameCRS2)
        {
            // Both courses are always sent together, NAV1 first, so updating one course resends
            // the other as well.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_CRS_NAV1, 0, 1, gameCRS1);
            this.dev.Send(p);

            var p2 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_CRS_NAV2, 0, 1, gameCRS2);
            this.dev.Send(p2);
        }

        /// <summary>
        /// COMM STATUS
        /// </summary>
        public void UpdateCOM1Freq(float gameCOM1Freq)
        {
            // Each frequency method sends one active or standby value unchanged. The panel's own
            // edits come back through UpdateInputData under the matching labels.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM1_FREQ, 0, 1, gameCOM1Freq);
            this.dev.Send(p);
        }

        /// <summary>
        /// COM1 standby frequency, forwarded unchanged.
        /// </summary>
        public void UpdateCOM1StbyFreq(float gameCOM1StbyFreq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM1_STBY_FREQ, 0, 1, gameCOM1StbyFreq);
            this.dev.Send(p);
        }

        /// <summary>
        /// COM2 active frequency, forwarded unchanged.
        /// </summary>
        public void UpdateCOM2Freq(float gameCOM2Freq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM2_FREQ, 0, 1, gameCOM2Freq);
            this.dev.Send(p);
        }

        /// <summary>
        /// COM2 standby frequency, forwarded unchanged.
        /// </summary>
        public void UpdateCOM2StbyFreq(float gameCOM2StbyFreq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM2_STBY_FREQ, 0, 1, gameCOM2StbyFreq);
            this.dev.Send(p);
        }

        /// <summary>
        /// NAV1 active frequency, forwarded unchanged.
        /// </summary>
        public void UpdateNAV1Freq(float gameNAV1Freq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_FREQ, 0, 1, gameNAV1Freq);
            this.dev.Send(p);
        }

        /// <summary>
        /// NAV1 standby frequency, forwarded unchanged.
        /// </summary>
        public void UpdateNAV1StbyFreq(float gameNAV1StbyFreq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_STBY_FREQ, 0, 1, gameNAV1StbyFreq);
            this.dev.Send(p);
        }

        /// <summary>
        /// NAV2 active frequency, forwarded unchanged.
        /// </summary>
        public void UpdateNAV2Freq(float gameNAV2Freq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_FREQ, 0, 1, gameNAV2Freq);
            this.dev.Send(p);
        }

        /// <summary>
        /// NAV2 standby frequency, forwarded unchanged.
        /// </summary>
        public void UpdateNAV2StbyFreq(float gameNAV2StbyFreq)
        {
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_STBY_FREQ, 0, 1, gameNAV2StbyFreq);
            this.dev.Send(p);
        }

        public void UpdateHDGValue(float gameHDGValue)
        {
            // Heading bug value goes out under AP_HDG_VALUE, distinct from the HDG mode status
            // label.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.AP_HDG_VALUE, 0, 1, gameHDGValue);
            this.dev.Send(p);
        }

        public void UpdateNAV1DME(float gameDist, float gameSpeed, float gameTime)
        {
            // DME data is split into three packets sent in order: distance, speed, then time.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_DISTANCE, 0, 1, gameDist);
            this.dev.Send(p);

            var p2 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_SPEED, 0, 1, gameSpeed);
            this.dev.Send(p2);

            var p3 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_TIME, 0, 1, gameTime);
            this.dev.Send(p3);
        }

        public void UpdateNAV2DME(float gameDist, float gameSpeed, float gameTime)
        {
            // Same three-packet order as NAV1, under the NAV2 labels.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_DISTANCE, 0, 1, gameDist);
            this.dev.Send(p);

            var p2 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_SPEED, 0, 1, gameSpeed);
            this.dev.Send(p2);

            var p3 = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_TIME, 0, 1, gameTime);
            this.dev.Send(p3);
        }

        public void UpdateXPDRCode(float gameXPDRCode)
        {
            // The transponder code is sent as a float, exactly as the caller gives it.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.XPDR_CODE, 0, 1, gameXPDRCode);
            this.dev.Send(p);
        }

        public void UpdateXPDRMode(float gameXPDRMode)
        {
            // Transponder mode, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.XPDR_MODE, 0, 1, gameXPDRMode);
            this.dev.Send(p);
        }

        public void UpdateADFFreq(float gameADFFreq)
        {
            // ADF active frequency, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.ADF_FREQ, 0, 1, gameADFFreq);
            this.dev.Send(p);
        }

        public void UpdateADFStbyFreq(float gameADFStbyFreq)
        {
            // ADF standby frequency, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.ADF_STBY_FREQ, 0, 1, gameADFStbyFreq);
            this.dev.Send(p);
        }

        /// <summary>
        /// TRIM
        /// </summary>

        public void UpdateElevatorTrim(float gameElevatorTrim)
        {
            // Trim positions are forwarded unchanged, with any range mapping left to the caller.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STATUS_ELEVATOR_TRIM, 0, 1, gameElevatorTrim);
            this.dev.Send(p);
        }

        public void UpdateAileronTrim(float gameAileronTrim)
        {
            // Aileron trim position, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STATUS_AILERON_TRIM, 0, 1, gameAileronTrim);
            this.dev.Send(p);
        }

        public void UpdateRudderTrim(float gameRudderTrim)
        {
            // Rudder trim position, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STATUS_RUDDER_TRIM, 0, 1, gameRudderTrim);
            this.dev.Send(p);
        }


        /// <summary>
        /// RADIO FREQ AUDIOS
        /// </summary>

        public void UpdateCOM1AudioReceiver(float gameCOM1AudioReceiver)
        {
            // Audio receiver states use separate *_AUDIO_STATUS labels for output; the panel's own
            // selections arrive under the *_AUDIO labels.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM1_AUDIO_STATUS, 0, 1, gameCOM1AudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateCOM2AudioReceiver(float gameCOM2AudioReceiver)
        {
            // COM2 audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.COM2_AUDIO_STATUS, 0, 1, gameCOM2AudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateNAV1AudioReceiver(float gameNAV1AudioReceiver)
        {
            // NAV1 audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV1_AUDIO_STATUS, 0, 1, gameNAV1AudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateNAV2AudioReceiver(float gameNAV2AudioReceiver)
        {
            // NAV2 audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.NAV2_AUDIO_STATUS, 0, 1, gameNAV2AudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateDMEAudioReceiver(float gameDMEAudioReceiver)
        {
            // DME audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.DME_AUDIO_STATUS, 0, 1, gameDMEAudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateMKRAudioReceiver(float gameMKRAudioReceiver)
        {
            // Marker audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.MKR_AUDIO_STATUS, 0, 1, gameMKRAudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateADFAudioReceiver(float gameADFAudioReceiver)
        {
            // ADF audio state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.ADF_AUDIO_STATUS, 0, 1, gameADFAudioReceiver);
            this.dev.Send(p);
        }
        public void UpdateInnerMarker(float gameInnerMarker)
        {
            // Each marker beacon light has its own label, so inner, middle and outer are set
            // independently.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.MKR_INNER_STATUS, 0, 1, gameInnerMarker);
            this.dev.Send(p);
        }
        public void UpdateMiddleMarker(float gameMiddleMarker)
        {
            // Middle marker light state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.MKR_MIDDLE_STATUS, 0, 1, gameMiddleMarker);
            this.dev.Send(p);
        }
        public void UpdateOuterMarker(float gameOuterMarker)
        {
            // Outer marker light state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.MKR_OUTER_STATUS, 0, 1, gameOuterMarker);
            this.dev.Send(p);
        }

        /// <summary>
        /// ALERTS AND ANNUNCIATORS
        /// </summary>

        public void UpdateOilLowPressureAnn(float gameOilLowPressureAnn)
        {
            // Each annunciator sends one value under its own STS_ label, so a light changes only
            // when its own method is called.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_OIL_LOW_PRESSURE, 0, 1, gameOilLowPressureAnn);
            this.dev.Send(p);
        }

        public void UpdateFuelLowPressureAnn(float gameFuelLowPressureAnn)
        {
            // Fuel pressure annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_FUEL_LOW_PRESSURE, 0, 1, gameFuelLowPressureAnn);
            this.dev.Send(p);
        }

        public void UpdateLowVoltageAnn(float gameLowVoltageAnn)
        {
            // Voltage annunciator state goes out under STS_VOLTAGE.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_VOLTAGE, 0, 1, gameLowVoltageAnn);
            this.dev.Send(p);
        }

        public void UpdateGeneratorFailureAnn(float gameGeneratorFailureAnn)
        {
            // Generator annunciator state goes out under STS_GENERATOR.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_GENERATOR, 0, 1, gameGeneratorFailureAnn);
            this.dev.Send(p);
        }

        public void UpdateGearUnsafeAnn(float gameGearUnsafeAnn)
        {
            // Gear unsafe annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_GEAR_UNSAFE, 0, 1, gameGearUnsafeAnn);
            this.dev.Send(p);
        }

        public void UpdateLowFuelAnn(float gameLowFuelAnn)
        {
            // Low fuel state goes out under STS_FUEL_QUANTITY.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_FUEL_QUANTITY, 0, 1, gameLowFuelAnn);
            this.dev.Send(p);
        }

        public void UpdateLowVacuumAnn(float gameLowVacuumAnn)
        {
            // Vacuum annunciator state goes out under STS_VACUUM.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_VACUUM, 0, 1, gameLowVacuumAnn);
            this.dev.Send(p);
        }

        public void UpdateGearDownAnn(float gameGearDownAnn)
        {
            // Gear down annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_GEAR_DOWN, 0, 1, gameGearDownAnn);
            this.dev.Send(p);
        }

        public void UpdateParkingBrakeAnn(float gameParkingBrakeAnn)
        {
            // Parking brake annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_PARKING_BRAKE, 0, 1, gameParkingBrakeAnn);
            this.dev.Send(p);
        }

        public void UpdateCarburetorHeatAnn(float gameCarburetorHeatAnn)
        {
            // Carburetor heat annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_CARBURET_HEAT, 0, 1, gameCarburetorHeatAnn);
            this.dev.Send(p);
        }

        public void UpdatePitotHeatAnn(float gamePitotHeatAnn)
        {
            // Pitot heat annunciator state, forwarded unchanged.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.STS_PITOT_HEAT, 0, 1, gamePitotHeatAnn);
            this.dev.Send(p);
        }

        /// <summary>
        /// CONFIG SEND
        /// </summary>
        /// <param name="varoUnits"></param>
        public void UpdateConfigBaroUnits(float varoUnits)
        {
            // Tells the panel which baro units to display. reloadConfig only stores the units in
            // VFData, so this method is what actually pushes them to the panel.
            var p = new VFBusFloatPacket((int)VFBusLabelsSwitcho300.TURN_COORD_BARO_CONFIG, 0, 1, varoUnits);
            this.dev.Send(p);
        }


        #endregion

        /// <summary>
        /// Delegates straight to the base class; it does not touch the device or the config
        /// subscription.
        /// </summary>
        public override void setEnabled(bool value)
        {
            base.setEnabled(value);
        }
    }
}
