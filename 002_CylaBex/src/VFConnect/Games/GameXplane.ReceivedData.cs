/*
 * Keeps a link to a simulator on the local machine over UDP and turns each value it sends into
 * shared panel state. On each update1000 tick, while the status is Waiting, XplaneSubscribe arms a
 * receive and then sends one subscription request per DataRef. Receive handles each datagram: it
 * maps every indexed value to a VFVar through Write or to a stored field, marks the link
 * ConnectedXplane and arms the next read. The receive callback and the tick share the static
 * status, the client udpXplane and xPlaneTimeoutCounter. Each datagram zeroes the counter, each
 * tick raises it, and a long silence drops the status back to Waiting so the subscriptions are
 * sent again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VFConnect.Models;
using SolvoRio.Models.Xplane;
using static VFConnect.Models.VFData;

namespace VFConnect.Games
{

    public partial class GameXplane : VFConnectGame
    {

        private static float magnetoLeftEngineLeftValue = 0;
        private static float magnetoRightEngineLeftValue = 0;
        private static float magnetoLeftEngineRightValue = 0;
        private static float magnetoRightEngineRightValue = 0;

        private static float turbopropLeftEngineStartValue = 0;
        private static float turbopropLeftEngineAutoIgnition = 0;
        private static float turbopropRightEngineStartValue = 0;
        private static float turbopropRightEngineAutoIgnition = 0;

        /// <summary>
        /// Only Waiting and ConnectedXplane are set in this class. Receive moves to ConnectedXplane
        /// when a datagram arrives, update1000 falls back to Waiting after a silence, and only
        /// Waiting lets XplaneSubscribe send requests.
        /// </summary>
        public enum ConnectStatus { Connected, ConnectedXplane, Waiting }

        /// <summary>
        /// These are static tables with fixed lengths: 10 for the audio panel and 68 for each
        /// display. Code that indexes them must stay below these lengths.
        /// </summary>
        public static CylaBex.VFConnect.Models.ValCommand[] valCommandsAudioPanel = new CylaBex.VFConnect.Models.ValCommand[10];
        public static CylaBex.VFConnect.Models.ValCommand[] valCommandsPFD = new CylaBex.VFConnect.Models.ValCommand[68];
        public static CylaBex.VFConnect.Models.ValCommand[] valCommandsPFD2 = new CylaBex.VFConnect.Models.ValCommand[68];
        public static CylaBex.VFConnect.Models.ValCommand[] valCommandsMFD = new CylaBex.VFConnect.Models.ValCommand[68];

        public static string flightPlanPath = "";
        public static int writeFlightPlan = 0;

        /// <summary>
        /// This field is static, so every instance shares one link state. It starts as Waiting, so
        /// the first update1000 tick sends the subscriptions.
        /// </summary>
        public static ConnectStatus currentFSReaderStatus = ConnectStatus.Waiting;

        /// <summary>
        /// True while a read started by startListen is pending on udpXplane.
        /// </summary>
        private static volatile bool receiveArmed = false;

        /// <summary>
        /// Sends the subscriptions only while the status is Waiting, so it stops resending once
        /// data arrives. After a timeout it runs again on the next tick and sends the whole list
        /// again.
        /// </summary>
        private void XplaneSubscribe()
        {
            if (currentFSReaderStatus == ConnectStatus.Waiting)
            {
                // The receive is armed before any request goes out, so a quick reply already has a
                // pending read to land in. The return value of startListen is not checked here.
                if (!receiveArmed)
                    startListen();
                try
                {
                    foreach (DataRef d in DataRefCollection.getList())
                    {
                        // DataRefs of type strarray are never requested, so no record can arrive
                        // for them.
                        if (d.xPlaneType != DataRef.types.strarray)
                        {
                            // Each request goes to port 49000 on the local machine. Replies are
                            // read on port 49004 by the client that startListen works with.
                            if (udpXplane != null)
                                udpXplane.Send(d.getRREF(), d.getRREF().Length, "127.0.0.1", 49000);
                        }
                    }

                    // gameConnected becomes true once the loop finishes without throwing. The
                    // status itself stays Waiting until Receive sees a datagram.
                    gameConnected = true;
                }
                catch (Exception ex)
                {
                    // Any failure while building or sending requests marks the game as not
                    // connected. The next tick tries again because the status is still Waiting.
                    gameConnected = false;
                }
            }
        }

        /// <summary>
        /// Arms one asynchronous read on udpXplane, with Receive as the callback, and returns true
        /// only when that read was started. If BeginReceive throws, a new client bound to port
        /// 49004 replaces the old one but no read is armed, so a later call has to start it. If
        /// binding also fails, recentExceptionTimeout is set to 2. A null client returns false and
        /// creates nothing.
        /// </summary>
        private bool startListen()
        {
            try
            {
                // Listening on port 49004
                if (udpXplane != null)
                {
                    receiveArmed = true;
                    udpXplane.BeginReceive(new AsyncCallback(Receive), new object());

                    return true;
                }

                receiveArmed = false;
                return false;
            }
            catch (Exception ex)
            {
                receiveArmed = false;
                try
                {
                    // Binding the port only prepares a client for a later call, and this path
                    // still returns false.
                    udpXplane = new UdpClient(49004);
                }
                catch (Exception ex2)
                {
                    VFConnectGame.recentExceptionTimeout = 2;
                }

                return false;
            }
        }

        /// <summary>
        /// Callback for the read armed in startListen. It finishes the read, decodes every record
        /// and updates shared state. At the end it always arms the next read, even after an
        /// exception, so one bad datagram does not stop reception.
        /// </summary>
        private void Receive(IAsyncResult ar)
        {
            try
            {
                // EndReceive overwrites this endpoint with the sender's address, so the value set
                // here only gives the variable a starting value.
                IPEndPoint ip = new IPEndPoint(IPAddress.Any, 49004);
                if (udpXplane != null)
                {
                    byte[] bytes = udpXplane.EndReceive(ar, ref ip);
                    // Any datagram counts as a sign of life, so the update1000 timeout counter
                    // restarts from zero before the contents are checked.
                    xPlaneTimeoutCounter = 0;

                    // The first five bytes are skipped and the rest is read as 8-byte records: a
                    // 32-bit index at i and a 32-bit float at i + 4. For a 21-byte datagram, i
                    // takes 5 and then 13, reading bytes 5 through 20. A trailing partial record
                    // is ignored because the condition requires room for all eight bytes.
                    for (int i = 5; i <= bytes.Length - 8; i = i + 8)
                    {
                        int tmp = BitConverter.ToInt32(bytes, i);
                        // An index at or above DataRefCollection.count is skipped without reading
                        // its value.
                        if (tmp < DataRefCollection.count)
                        {
                            float number = BitConverter.ToSingle(bytes, i + 4);

                            // Each case number is the index carried in a record, so every case
                            // must stay paired with the value that index refers to.
                            switch (tmp)
                            {
                                case 0:
                                    Write(VFVar.COMPASS_MAGNETIC, number, false);
                                    break;
                                case 1:
                                    Write(VFVar.BATTERY, number, false);
                                    break;
                                case 2:
                                    Write(VFVar.BUS_VOLTS, number, false);
                                    break;
                                case 3:
                                    Write(VFVar.ALTERNATOR, number, false);
                                    break;
                                case 4:
                                    Write(VFVar.AVIONICS, number, false);
                                    break;
                                case 5:
                                    Write(VFVar.HAS_BETA, number, false);
                                    break;
                                case 6:
                                    Write(VFVar.PROP_REDLINE, number, false);
                                    break;
                                case 7:
                                    Write(VFVar.PROP_MINGOV, number, false);
                                    break;
                                case 8:
                                    Write(VFVar.ENGINE_TYPE, number, false);
                                    break;
                                case 9:
                                    Write(VFVar.LEFT_OIL_PRESSURE, number, false);
                                    break;
                                case 10:
                                    Write(VFVar.RIGHT_OIL_PRESSURE, number, false);
                                    break;
                                case 11:
                                    Write(VFVar.ADF, number, false);
                                    break;
                                case 12:
                                    Write(VFVar.DME, number, false);
                                    break;
                                case 13:
                                    Write(VFVar.MKR, number, false);;
                                    break;
                                case 14:
                                    Write(VFVar.NAV1, number, false);
                                    break;
                                case 15:
                                    Write(VFVar.NAV2, number, false);
                                    break;
                                case 16:
                                    // Only 6 and 7 change the microphone selection, and they
                                    // always set the two COM mic flags as an exclusive pair. Any
                                    // other value leaves both flags as they were.
                                    if (number == 6)
                                    {
                                        Write(VFVar.COM_1_MIC, 1, false);
                                        Write(VFVar.COM_2_MIC, 0, false);
                                    }

                                    if (number == 7)
                                    {
                                        Write(VFVar.COM_1_MIC, 0, false);
                                        Write(VFVar.COM_2_MIC, 1, false);
                                    }

                                    break;
                                case 17:
                                    Write(VFVar.COM1, number, false);
                                    break;
                                case 18:
                                    Write(VFVar.COM2, number, false);
                                    break;
                                case 19:
                                    Write(VFVar.CDI_POSITION, number, false);
                                    break;
                                // Index 20 is accepted but writes nothing.
                                case 20:
                                    break;
                                case 21:
                                    Write(VFVar.COM1_STDBY_FREQ, number, false);
                                    break;
                                case 22:
                                    Write(VFVar.NAV1_OBS, number, false);
                                    break;
                                case 23:
                                    Write(VFVar.NAV2_OBS, number, false);
                                    break;
                                case 24:
                                    Write(VFVar.HEADING, number, false);
                                    break;
                                case 25:
                                    Write(VFVar.OBS, number, false);
                                    break;
                                case 26:
                                    Write(VFVar.MAGNETO_ENG_LEFT, number, false);
                                    break;
                                case 27:
                                    Write(VFVar.MAGNETO_ENG_RIGHT, number, false);
                                    break;
                                case 28:
                                    Write(VFVar.TOTAL_RUNNING_TIME, number, false);
                                    break;
                                case 29:
                                    Write(VFVar.FLAP_DETENTS, number, false);
                                    break;
                                case 30:
                                    Write(VFVar.FLAP_POSITION, number, false);
                                    break;
                                case 31:
                                    Write(VFVar.EFIS_POWER, number, false);
                                    break;
                                case 32:
                                    Write(VFVar.ENGINES_NUMBER, number, false);
                                    break;
                                case 33:
                                    Write(VFVar.ELEV_TRIM, number, false);
                                    break;
                                case 34:
                                    Write(VFVar.RUDDER_TRIM, number, false);
                                    break;
                                case 35:
                                    Write(VFVar.NOSE_GEAR, number, false);
                                    break;
                                case 36:
                                    Write(VFVar.RIGHT_GEAR, number, false);
                                    break;
                                case 37:
                                    Write(VFVar.LEFT_GEAR, number, false);
                                    break;
                                case 38:
                                    // AUTOPILOT_MASTER is 1 only when the value is exactly 2,
                                    // while YOKE_AUTO is 1 for any non-zero value. For example, a
                                    // value of 1 gives master 0 and yoke 1.
                                    Write(VFVar.AUTOPILOT_MASTER, number == 2 ? 1 : 0, false);
                                    Write(VFVar.YOKE_AUTO, number == 0 ? 0 : 1, false);
                                    break;
                                case 39:
                                    Write(VFVar.AP_HDG_VALUE, number, false);
                                    break;
                                case 40:
                                    Write(VFVar.AILERON_TRIM, number, false);
                                    break;
                                case 41:
                                    Write(VFVar.FLAPS_DEPLOY_VALUE, number, false);
                                    break;
                                case 42:
                                    Write(VFVar.COM1_FREQ, number, false);
                                    break;
                                case 43:
                                    Write(VFVar.COM1_STBY_FREQ, number, false);
                                    break;
                                case 44:
                                    // NAV frequencies are multiplied by 10 before they are stored,
                                    // so a received 10850 is written as 108500. The COM
                                    // frequencies around them are stored unchanged.
                                    Write(VFVar.NAV1_FREQ, number * 10, false);
                                    break;
                                case 45:
                                    Write(VFVar.NAV1_STBY_FREQ, number * 10, false);
                                    break;
                                case 46:
                                    Write(VFVar.COM2_FREQ, number, false);
                                    break;
                                case 47:
                                    Write(VFVar.COM2_STBY_FREQ, number, false);
                                    break;
                                case 48:
                                    Write(VFVar.NAV2_FREQ, number * 10, false);
                                    break;
                                case 49:
                                    Write(VFVar.NAV2_STBY_FREQ, number * 10, false);
                                    break;
                                case 50:
                                    Write(VFVar.NAV1_DME_DIST, number, false);
                                    break;
                                case 51:
                                    Write(VFVar.NAV1_DME_SPEED, number, false);
                                    break;
                                case 52:
                                    Write(VFVar.NAV1_DME_TIME, number, false);
                                    break;
                                case 53:
                                    Write(VFVar.NAV2_DME_DIST, number, false);
                                    break;
                                case 54:
                                    Write(VFVar.NAV2_DME_SPEED, number, false);
                                    break;
                                case 55:
                                    Write(VFVar.NAV2_DME_TIME, number, false);
                                    break;
                                case 56:
                                    Write(VFVar.XPDR_CODE, number, false);
                                    break;
                                case 57:
                                    Write(VFVar.XPDR_MODE, number, false);
                                    break;
                                case 58:
                                    // ADF frequencies are multiplied by 100, so a received 3.5 is
                                    // written as 350.
                                    Write(VFVar.ADF_FREQ, number * 100, false);
                                    break;
                                case 59:
                                    Write(VFVar.ADF_STBY_FREQ, number * 100, false);
                                    break;
                                case 60:
                                    Write(VFVar.INNER_MARKER, number, false);
                                    break;
                                case 61:
                                    Write(VFVar.MIDDLE_MARKER, number, false);
                                    break;
                                case 62:
                                    Write(VFVar.OUTER_MARKER, number, false);
                                    break;
                                case 63:
                                    // Annunciators are reduced to 0 or 1. Any non-zero value,
                                    // including a fraction such as 0.3, lights the flag.
                                    Write(VFVar.MASTER_CAUTION, number == 0 ? 0 : 1, false);
                                    break;
                                case 64:
                                    Write(VFVar.MASTER_ANN_LEFT, number == 0 ? 0 : 1, false);
                                    break;
                                case 65:
                                    Write(VFVar.MASTER_ANN_RIGHT, number == 0 ? 0 : 1, false);
                                    break;
                                case 66:
                                    Write(VFVar.VACUUM_ANN, number == 0 ? 0 : 1, false);
                                    break;
                                case 67:
                                    Write(VFVar.FUEL_ANN, number == 0 ? 0 : 1, false);
                                    break;
                                case 68:
                                    Write(VFVar.PRESSURIZATION_ANN, number == 0 ? 0 : 1, false);
                                    break;
                                case 69:
                                    Write(VFVar.GEN_BUS_ANN, number == 0 ? 0 : 1, false);
                                    break;
                                case 70:
                                    // Unlike the annunciators above, the parking brake flag is 1
                                    // only for exactly 1, so 0.5 writes 0.
                                    Write(VFVar.PARKING_BRAKE_ANN, number == 1 ? 1 : 0, false);
                                    break;
                                // Indices 71 and 72 have no case, so their records are dropped.
                                case 73:
                                    Write(VFVar.YAW_DAMPER_ANN, number, false);
                                    break;
                                case 74:
                                    Write(VFVar.AUTOTHROTTLE, number, false);
                                    break;
                                case 75:
                                    // The value is a bit field: each flag is isolated with its
                                    // mask and divided by that mask to give 0 or 1. For example,
                                    // 610 (0x262) sets FLC to 1, VS to 0 and HDG to 1. The same
                                    // value has 0x20 set, so ALT_STATUS becomes 2, and 0x200 set,
                                    // so the lateral mode becomes 1.
                                    Write(VFVar.FLC_STATUS, ((int)number & 0x40) / 0x40, false);
                                    Write(VFVar.VS_STATUS, ((int)number & 0x10) / 0x10, false);
                                    Write(VFVar.HDG_STATUS, ((int)number & 0x02) / 0x02, false);

                                    // ALT hold (0x20) takes priority over 0x4000, so with both
                                    // bits set ALT_STATUS is 2. It is 0 only when neither bit is
                                    // set.
                                    if (((int)number & 0x20) / 0x20 == 1)
                                    {
                                        //ALT - Hold
                                        Write(VFVar.ALT_STATUS, 2, false);
                                    }
                                    else if (((int)number & 0x4000) / 0x4000 == 1)
                                    {
                                        //ALT - Autopilot
                                        Write(VFVar.ALT_STATUS, 1, false);
                                    }
                                    else
                                    {
                                        Write(VFVar.ALT_STATUS, 0, false);
                                    }

                                    // Bit 0x200 gives mode 1 and bit 0x100 gives mode 2, and 0x200
                                    // wins when both are set. BC_STATUS is read from whatever case
                                    // 76 last stored. The mode goes to BC_NAV_STATUS or NAV_STATUS
                                    // and the other is always cleared, so a back-course change
                                    // shows here only after its record has been handled.
                                    if (((int)number & 0x200) / 0x200 == 1)
                                    {
                                        //LNAV
                                        if (GetFloat(VFVar.BC_STATUS) == 1)
                                        {
                                            Write(VFVar.BC_NAV_STATUS, 1, false);
                                            Write(VFVar.NAV_STATUS, 0, false);
                                        }
                                        else
                                        {
                                            Write(VFVar.NAV_STATUS, 1, false);
                                            Write(VFVar.BC_NAV_STATUS, 0, false);
                                        }
                                    }
                                    else if (((int)number & 0x100) / 0x100 == 1)
                                    {
                                        //VOR
                                        if (GetFloat(VFVar.BC_STATUS) == 1)
                                        {
                                            Write(VFVar.BC_NAV_STATUS, 2, false);
                                            Write(VFVar.NAV_STATUS, 0, false);
                                        }
                                        else
                                        {
                                            Write(VFVar.NAV_STATUS, 2, false);
                                            Write(VFVar.BC_NAV_STATUS, 0, false);
                                        }
                                    }
                                    else
                                    {
                                        Write(VFVar.NAV_STATUS, 0, false);
                                        Write(VFVar.BC_NAV_STATUS, 0, false);
                                    }

                                    // VNAV_STATUS is 2 when either 0x400 or the PARTIAL_READ mask
                                    // bit is set, and 0 otherwise. No value of 1 is ever written
                                    // here.
                                    if (((int)number & 0x400) / 0x400 == 1 || ((int)number & PARTIAL_READ) / PARTIAL_READ == 1)
                                    {
                                        //VNAV / VPTH
                                        Write(VFVar.VNAV_STATUS, 2, false);
                                    }
                                    else
                                    {
                                        Write(VFVar.VNAV_STATUS, 0, false);
                                    }

                                    break;
                                case 76:
                                    Write(VFVar.BC_STATUS, number, false);
                                    break;
                                case 77:
                                    Write(VFVar.AP_AIRSPEED, number, false);
                                    break;
                                case 78:
                                    // The value is scaled by the factor and rounded to a whole
                                    // number. For example, a received 30 is stored as 1016, since
                                    // 30 × 33.8639 ≈ 1015.92.
                                    Write(VFVar.BARO_SETTING, (float)Math.Round(number * 33.863887786865234), false);
                                    break;
                                case 79:
                                    // Math.Round rounds halves to even by default, so 2.5 is
                                    // stored as 2 and 3.5 as 4. CRS1 and CRS2 below are rounded
                                    // the same way.
                                    Write(VFVar.GYRO, (float)Math.Round((double)number, 0), false);
                                    break;
                                case 80:
                                    Write(VFVar.CRS1, (float)Math.Round((double)number, 0), false);
                                    break;
                                case 81:
                                    Write(VFVar.CRS2, (float)Math.Round((double)number, 0), false);
                                    break;
                                case 82:
                                    Write(VFVar.AP_ALTITUDE, number, false);
                                    break;
                                case 83:
                                    Write(VFVar.AP_VS, number, false);
                                    break;
                                case 84:
                                    // Altitude is rounded to the nearest hundred: 5449 gives 5400
                                    // and 5551 gives 5600. Exact halves follow round-to-even, so
                                    // 5450 gives 5400 and 5550 gives 5600.
                                    Write(VFVar.AIRCRAFT_ALTITUDE, (float)(Math.Round(number / 100.0, 0) * 100), false);
                                    break;
                                case 85:
                                    Write(VFVar.VIEW_IS_EXTERNAL, number, false);
                                    break;
                                case 86:
                                    Write(VFVar.GEAR_DOWN_ANN, number, false);
                                    break;
                                case 87:
                                    Write(VFVar.AP_TRIM_DN, number, false);
                                    break;
                                case 88:
                                    Write(VFVar.AP_TRIM_UP, number, false);
                                    break;
                                case 89:
                                    Write(VFVar.PAUSE, number, false);
                                    break;
                                case 90:
                                    Write(VFVar.HAS_RETRACTABLE_GEAR, number, false);
                                    break;
                                case 91:
                                    Write(VFVar.GEN1_AMPS, number, false);
                                    break;
                                case 92:
                                    Write(VFVar.GEN2_AMPS, number, false);
                                    break;
                                case 93:
                                    Write(VFVar.XP_VERSION, number, false);
                                    CheckVersion();
                                    break;
                                case 94:
                                    // Indices 94 to 102 are stored in instance fields instead of
                                    // going through Write, so only code that reads those fields
                                    // sees them.
                                    inverterPos = number;
                                    break;
                                case 95:
                                    startLPos = number;
                                    break;
                                case 96:
                                    startRPos = number;
                                    break;
                                case 97:
                                    autoIgnitionLPos = number;
                                    break;
                                case 98:
                                    autoIgnitionRPos = number;
                                    break;
                                case 99:
                                    gen1Pos = number;
                                    break;
                                case 100:
                                    gen2Pos = number;
                                    break;
                                case 101:
                                    antiIceLPos = number;
                                    break;
                                case 102:
                                    antiIceRPos = number;
                                    break;
                            }
                        }
                    }
                }

                // The status change and this CheckVersion run only on the first datagram after
                // Waiting; a version that arrives later is checked where index 93 is read. This
                // check sits after the loop inside the try, so a datagram that throws while being
                // decoded leaves the status unchanged.
                if (currentFSReaderStatus != ConnectStatus.ConnectedXplane)
                {
                    currentFSReaderStatus = ConnectStatus.ConnectedXplane;
                    CheckVersion();
                }

            }
            catch (Exception ex) { }

            // The read is re-armed outside the try, so it runs whether or not decoding failed.
            // Without it there would be no pending read and the link would time out.
            startListen();
        }

        /// <summary>
        /// update does nothing; all polling work happens in update1000.
        /// </summary>
        public override void update() { }
        /// <summary>
        /// Each tick first subscribes if the status is Waiting, then ages the link. Every datagram
        /// resets xPlaneTimeoutCounter to 0. With no further data it counts 1, 2, 3 and 4 over four
        /// ticks; on the fifth tick it exceeds 3, the status falls to Waiting, and the next tick
        /// resends the subscriptions. While the counter stays above 3 it is no longer incremented.
        /// </summary>
        public override void update1000()
        {
            XplaneSubscribe();

            if (xPlaneTimeoutCounter > 3)
            {
                currentFSReaderStatus = ConnectStatus.Waiting;
                gameConnected = false;
            }
            else
                xPlaneTimeoutCounter++;

            // fps restarts from zero on every tick, whatever the connection state.
            fps = 0;
        }
    }
}
