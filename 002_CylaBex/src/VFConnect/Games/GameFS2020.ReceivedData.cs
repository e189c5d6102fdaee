/*
 * Reads the user aircraft's state from the simulator through SimConnect and turns each field into
 * a numbered value published with Write. A hidden SimForm window receives SimConnect's window
 * message and calls ReceiveMessage, which raises the handlers here on the UI thread.
 * requestSimconnectData asks for one DevicesData snapshot of the user aircraft, and
 * simconnect_OnRecvSimobjectDataBytype unpacks it. That handler first copies the raw fields into
 * static fields and then derives annunciator codes, frequencies and switch states from them.
 * Connection state lives in static fields, so every instance shares one SimConnect handle;
 * CloseConnection and Dispose release it and clear the flags.
 */
using HidSharp;
using VFConnect.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CylaBex.Config;
using CylaBex.VFConnect.Models;
using SolvoRio;
using static VFConnect.Models.VFData;
using Microsoft.FlightSimulator.SimConnect;

namespace VFConnect.Games
{
    public partial class GameFS2020 : VFConnectGame
    {
        /// <summary>
        /// Request IDs sent with RequestDataOnSimObjectType and read back from dwRequestID;
        /// REQUEST_DEVICES is 0, and the handlers cast the ID back to this enum to choose a case.
        /// </summary>
        private enum DATA_REQUESTS
        {
            REQUEST_DEVICES
        }

        /// <summary>
        /// The single SimConnect handle, static and shared by all instances; null means not
        /// connected, and every use checks for null first.
        /// </summary>
        public static SimConnect simconnect2020 = null;
        /// <summary>
        /// Set only by the open message and cleared on exception or close, so it reflects whether
        /// the simulator has confirmed the session.
        /// </summary>
        public static bool simconnectConnected = false;
        public static float compass = 0;
        public static float volts = 0;
        public static float totalTime = 0;
        public static float flapDetents = 0;
        public static float flapPosition = 0;
        public static float engineType = 0;
        public static float enginesNumber = 0;

        public static float leftEngineIgnition = 0;
        public static float rightEngineIgnition = 0;
        public static float leftEngineAutoIgnition = 0;
        public static float rightEngineAutoIgnition = 0;
        public static float fuelTankSelectorLeft = 0;
        public static float fuelTankSelectorRight = 0;
        public static float fuelTankSelectorCrossFeedLeft = 0;
        public static float fuelTankSelectorCrossFeedRight = 0;


        public static bool battery = false;
        public static bool alternator = false;
        public static bool avionics = false;
        public static bool spkr = false;
        public static bool mkr = false;
        public static bool hiSens = false;
        public static bool dme = false;
        public static bool nav1 = false;
        public static bool adf = false;
        public static bool nav2 = false;
        public static bool com1Mic = false;
        public static bool com1 = false;
        public static bool com2Mic = false;
        public static bool com2 = false;
        public static bool magnetoLeftEngineLeft = false;
        public static bool magnetoRightEngineLeft = false;
        public static bool magnetoLeftEngineRight = false;
        public static bool magnetoRightEngineRight = false;
        public static bool pitotHeat = false;
        public static bool propDeice = false;
        public static bool propSync = false;
        public static bool fuelPumpLeft = false;
        public static bool fuelPumpRight = false;
        public static bool leftAlternator = false;
        public static bool rightAlternator = false;
        public static bool autofeather = false;
        public static double com1StandbyFreq = 0;

        public static bool devMode = true;

        public static bool connectException = false;
        public static int connectLastRetryTime = 0;

        private static SimForm simForm = new SimForm();

        /// <summary>
        /// Aircraft model strings matched by exact, case-sensitive lookup with the default string
        /// comparer.
        /// </summary>
        public static HashSet<string> AircraftInvertedRudderTrim  = new HashSet<string>(){"Caravan","C700","C25C","King Air","B78X","TBM9"};

        /// <summary>
        /// Fixed-size command tables; their slots stay null until filled.
        /// </summary>
        public static ValCommand[] valCommandsAudioPanel = new ValCommand[28];
        public static ValCommand[] valCommandsPFD = new ValCommand[68];
        public static ValCommand[] valCommandsPFD2 = new ValCommand[68];
        public static ValCommand[] valCommandsMFD = new ValCommand[68];

        /// <summary>
        /// Hidden window whose message loop carries SimConnect traffic: SimConnect posts its user
        /// message to this window, and handling it there runs the handlers on the UI thread.
        /// </summary>
        public class SimForm : Form
        {
            protected override void DefWndProc(ref Message m)
            {
                // Only the SimConnect message is consumed here; every other message falls through
                // to the normal Form handling below.
                if (m.Msg == WM_USER_SIMCONNECT)
                {
                    if (simconnect2020 != null)
                    {
                        try
                        {
                            // ReceiveMessage pulls every queued SimConnect message and raises the
                            // matching On... handlers in this class.
                            simconnect2020.ReceiveMessage();
                        }
                        catch (Exception e)
                        {
                            // Sets the shared retry timeout to 2 and then disposes this form, not
                            // the game object, so the message pump for SimConnect stops until the
                            // connection is rebuilt.
                            recentExceptionTimeout = 2;
                            Dispose();
                        }
                    }
                }
                else
                {
                    base.DefWndProc(ref m);
                }
            }
        }

        /// <summary>
        /// Main handler for a by-type data reply: unpacks one DevicesData record and publishes
        /// every panel value. It first stores raw fields in static fields, then writes derived
        /// values, so later writes in this method read those fields.
        /// </summary>
        private void simconnect_OnRecvSimobjectDataBytype(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            DATA_REQUESTS requestType = (DATA_REQUESTS) data.dwRequestID;
            switch (requestType)
            {
                case DATA_REQUESTS.REQUEST_DEVICES:
                    // A by-type request returns the user aircraft as the first element of dwData;
                    // the cast must match the layout registered for DEFINITIONS.DevicesData.
                    DevicesData powerSetting = (DevicesData)data.dwData[0];
                    elevatorTrimValue = (float)powerSetting.elevatorTrim;
                    elevatorTrimIndicator = powerSetting.elevatorTrimIndicator;
                    rudderTrimValue = (float)powerSetting.rudderTrim;
                    aileronTrimIndicator = (float)powerSetting.aileronTrim;
                    aileronTrimValue = (float)powerSetting.aileronTrim;
                    compass = (float)powerSetting.compass;
                    // The simulator reports switches as numbers; only exactly 1 counts as on, so 0
                    // or any other value gives false.
                    battery = powerSetting.battery == 1;
                    alternator = powerSetting.alternator == 1;
                    avionics = powerSetting.avionics == 1;
                    volts = (float)powerSetting.volts;
                    spkr = powerSetting.spkr == 1;
                    mkr = powerSetting.mkr == 1;
                    hiSens = powerSetting.hiSens == 1;
                    dme = powerSetting.dme == 1;
                    nav1 = powerSetting.nav1 == 1;
                    adf = powerSetting.adf == 1;
                    nav2 = powerSetting.nav2 == 1;
                    com1Mic = powerSetting.com1Mic == 1;
                    com1 = powerSetting.com1 == 1;
                    com2Mic = powerSetting.com2Mic == 1;
                    com2 = powerSetting.com2 == 1;
                    totalTime = (float)powerSetting.totalTime;
                    magnetoLeftEngineLeft = powerSetting.magnetoLeftEngineLeft == 1;
                    magnetoRightEngineLeft = powerSetting.magnetoRightEngineLeft == 1;
                    magnetoLeftEngineRight = powerSetting.magnetoLeftEngineRight == 1;
                    magnetoRightEngineRight = powerSetting.magnetoRightEngineRight == 1;
                    pitotHeat = powerSetting.pitotHeat == 1;
                    propDeice = powerSetting.propDeice == 1;
                    propSync = powerSetting.propSync == 1;
                    fuelPumpLeft = powerSetting.fuelPumpLeft == 1;
                    fuelPumpRight = powerSetting.fuelPumpRight == 1;
                    flapDetents = (float)powerSetting.flapDetents;
                    flapPosition = (float)powerSetting.flapPosition;
                    leftAlternator = powerSetting.leftAlternator == 1;
                    rightAlternator = powerSetting.rightAlternator == 1;
                    engineType = (float)powerSetting.engineType;
                    autofeather = powerSetting.autofeather == 1;
                    enginesNumber = (float)powerSetting.enginesNumber;
                    noseGear = (float)powerSetting.noseGear;
                    rightGear = (float)powerSetting.rightGear;
                    leftGear = (float)powerSetting.leftGear;
                    hasRetractableGear = (powerSetting.IS_GEAR_RETRACTABLE == 1);
                    genAltAmps1 = (float)powerSetting.GENALT1_AMPS;
                    genAltAmps2 = (float)powerSetting.GENALT2_AMPS;
                    // autopilot data
                    Write(VFVar.AUTOPILOT_MASTER, powerSetting.autopilotMaster == 1 ? 1f : 0f);
                    // Packs two flags into one code: lock alone gives 1, arm alone gives 2, both
                    // give 3, neither gives 0.
                    Write(VFVar.ALT_STATUS, (float)(powerSetting.AUTOPILOT_ALTITUDE_LOCK + (powerSetting.AUTOPILOT_ALTITUDE_ARM * 2)));
                    Write(VFVar.BC_NAV_STATUS, (float)powerSetting.AUTOPILOT_BACKCOURSE_HOLD);
                    // Glideslope hold is published as 2 when active and 0 otherwise, never 1.
                    Write(VFVar.VNAV_STATUS, (powerSetting.AUTOPILOT_GLIDESLOPE_HOLD == 1 ? 2f : 0f));
                    Write(VFVar.HDG_STATUS, (float)powerSetting.AUTOPILOT_HEADING_LOCK);
                    Write(VFVar.VS_STATUS, (float)powerSetting.AUTOPILOT_VERTICAL_HOLD);
                    Write(VFVar.AUTOTHROTTLE, (float)powerSetting.AUTOPILOT_AIRSPEED_HOLD);
                    Write(VFVar.FLC_STATUS, (float)powerSetting.AUTOPILOT_FLIGHT_LEVEL_CHANGE);
                    Write(VFVar.NAV_STATUS, (float)powerSetting.AUTOPILOT_NAV1_LOCK);
                    Write(VFVar.AP_VS, (float)powerSetting.AUTOPILOT_VERTICAL_HOLD_VAR);
                    Write(VFVar.INNER_MARKER, (float)powerSetting.INNER_MARKER);
                    Write(VFVar.OUTER_MARKER, (float)powerSetting.OUTER_MARKER);
                    Write(VFVar.MIDDLE_MARKER, (float)powerSetting.MIDDLE_MARKER);
                    // Turns the transponder value into bytes with BitConverter and reads them as
                    // packed decimal, two digits per byte; see BCDToInt.
                    int xpdrCode = BCDToInt(BitConverter.GetBytes(powerSetting.TRANSPONDER_CODE));
                    Write(VFVar.YAW_DAMPER_ANN, (float)powerSetting.AUTOPILOT_YAW_DAMPER);
                    Write(VFVar.FD_STATUS, (float)powerSetting.AUTOPILOT_FLIGHT_DIRECTOR_ACTIVE);
                    Write(VFVar.PARKING_BRAKE_ANN, powerSetting.parkingBrake == 1 ? 1f : 0f);
                    // Each annunciator is a 1/0 flag from a fixed threshold on the raw value: fuel
                    // below 10, bus voltage below 24.5, suction below 4.
                    Write(VFVar.LOW_FUEL_ANN, powerSetting.FUEL_SELECTED_QUANTITY < 10 ? 1f : 0f);
                    Write(VFVar.LOW_VOLTAGE_ANN, powerSetting.ELECTRICAL_MAIN_BUS_VOLTAGE < 24.5 ? 1f : 0f);
                    Write(VFVar.VACUUM_FAIL_ANN, powerSetting.SUCTION_PRESSURE < 4 ? 1f : 0f);

                    // Gear is unsafe while any leg is strictly between 0 and 1, that is in
                    // transit; a leg at exactly 0 or 1 never sets it.
                    Write(VFVar.GEAR_UNSAFE_ANN, (powerSetting.leftGear > 0 && powerSetting.leftGear < 1) || (powerSetting.rightGear > 0 && powerSetting.rightGear < 1) || (powerSetting.noseGear > 0 && powerSetting.noseGear < 1) ? 1f : 0f);
                    // When the gear position and handle disagree, the light follows the handle (1
                    // only if the handle is 1). When they agree, it is 0 for position 0 and 1
                    // otherwise. Example: handle 1, position 0.5 gives 1.
                    Write(VFVar.GEAR_DOWN_ANN, (powerSetting.GEAR_POSITION != powerSetting.GEAR_HANDLE_POSITION) ? (powerSetting.GEAR_HANDLE_POSITION == 1 ? 1f : 0f) : (powerSetting.GEAR_POSITION == 0 ? 0f : 1f));
                    // Single-engine aircraft use a plain 1/0 flag; with any engine count other
                    // than 1 or 2 these three annunciators are not written and keep their last
                    // value.
                    if (powerSetting.enginesNumber == 1)
                    {
                        Write(VFVar.OIL_LOW_PRESS_ANN, powerSetting.ENG_OIL_PRESSURE1 < 20 ? 1f : 0f);
                        Write(VFVar.FUEL_LOW_PRESS_ANN, powerSetting.GENERAL_ENG_FUEL_PRESSURE1 < 6 ? 1f : 0f);
                        Write(VFVar.GEN_FAILURE_ANN, powerSetting.ELECTRICAL_GENALT_BUS_AMPS1 == 0 ? 1f : 0f);
                    }
                    // Twin-engine codes for each annunciator: 2 means only engine 1 is low, 3 only
                    // engine 2, 4 both, 0 neither. Example: oil pressure 15 and 30 gives 2.
                    if (powerSetting.enginesNumber == 2)
                    {
                        if (powerSetting.ENG_OIL_PRESSURE1 < 20 && powerSetting.ENG_OIL_PRESSURE2 >= 20)
                            Write(VFVar.OIL_LOW_PRESS_ANN, 2f);
                        else if (powerSetting.ENG_OIL_PRESSURE1 >= 20 && powerSetting.ENG_OIL_PRESSURE2 < 20)
                            Write(VFVar.OIL_LOW_PRESS_ANN, 3f);
                        else if (powerSetting.ENG_OIL_PRESSURE1 < 20 && powerSetting.ENG_OIL_PRESSURE2 < 20)
                            Write(VFVar.OIL_LOW_PRESS_ANN, 4f);
                        else
                            Write(VFVar.OIL_LOW_PRESS_ANN, 0f);

                        if (powerSetting.GENERAL_ENG_FUEL_PRESSURE1 < 6 && powerSetting.GENERAL_ENG_FUEL_PRESSURE2 >= 6)
                            Write(VFVar.FUEL_LOW_PRESS_ANN, 2f);
                        else if (powerSetting.GENERAL_ENG_FUEL_PRESSURE1 >= 6 && powerSetting.GENERAL_ENG_FUEL_PRESSURE2 < 6)
                            Write(VFVar.FUEL_LOW_PRESS_ANN, 3f);
                        else if (powerSetting.GENERAL_ENG_FUEL_PRESSURE1 < 6 && powerSetting.GENERAL_ENG_FUEL_PRESSURE2 < 6)
                            Write(VFVar.FUEL_LOW_PRESS_ANN, 4f);
                        else
                            Write(VFVar.FUEL_LOW_PRESS_ANN, 0f);

                        if (powerSetting.ELECTRICAL_GENALT_BUS_AMPS1 == 0 && powerSetting.ELECTRICAL_GENALT_BUS_AMPS2 != 0)
                            Write(VFVar.GEN_FAILURE_ANN, 2f);
                        else if (powerSetting.ELECTRICAL_GENALT_BUS_AMPS1 != 0 && powerSetting.ELECTRICAL_GENALT_BUS_AMPS2 == 0)
                            Write(VFVar.GEN_FAILURE_ANN, 3f);
                        else if (powerSetting.ELECTRICAL_GENALT_BUS_AMPS1 == 0 && powerSetting.ELECTRICAL_GENALT_BUS_AMPS2 == 0)
                            Write(VFVar.GEN_FAILURE_ANN, 4f);
                        else
                            Write(VFVar.GEN_FAILURE_ANN, 0f);
                    }

                    Write(VFVar.COMPASS_MAGNETIC, compass);
                    Write(VFVar.BATTERY, battery ? 1f : 0f);
                    Write(VFVar.ALTERNATOR, alternator ? 1f : 0f);
                    Write(VFVar.AVIONICS, avionics ? 1f : 0f);
                    Write(VFVar.BUS_VOLTS, volts);
                    Write(VFVar.SPKR, spkr ? 1f : 0f);
                    Write(VFVar.MKR, mkr ? 1f : 0f);
                    Write(VFVar.HI_SENS, hiSens ? 1f : 0f);
                    Write(VFVar.DME, dme ? 1f : 0f);
                    Write(VFVar.NAV1, nav1 ? 1f : 0f);
                    Write(VFVar.ADF, adf ? 1f : 0f);
                    Write(VFVar.NAV2, nav2 ? 1f : 0f);
                    Write(VFVar.COM_1_MIC, com1Mic ? 1f : 0f);
                    Write(VFVar.COM1, com1 ? 1f : 0f);
                    Write(VFVar.COM_2_MIC, com2Mic ? 1f : 0f);
                    Write(VFVar.COM2, com2 ? 1f : 0f);
                    Write(VFVar.TOTAL_RUNNING_TIME, totalTime);
                    Write(VFVar.HAS_RETRACTABLE_GEAR, powerSetting.IS_GEAR_RETRACTABLE == 1 ? 1f : 0f);
                    Write(VFVar.GEN1_AMPS, (float)powerSetting.GENALT1_AMPS);
                    Write(VFVar.GEN2_AMPS, (float)powerSetting.GENALT2_AMPS);
                    // The float cast happens before the multiply, so a value of 118.5 is published
                    // as 118500.
                    Write(VFVar.COM1_STBY_FREQ, (float)powerSetting.com1StandbyFreq * 1000);
                    Write(VFVar.COM2_STBY_FREQ, (float)powerSetting.com2StandbyFreq * 1000);
                    Write(VFVar.COM1_FREQ, (float)powerSetting.com1ActiveFreq * 1000);
                    Write(VFVar.COM2_FREQ, (float)powerSetting.com2ActiveFreq * 1000);
                    Write(VFVar.NAV1_STBY_FREQ, (float)powerSetting.nav1StandbyFreq * 1000);
                    Write(VFVar.NAV2_STBY_FREQ, (float)powerSetting.nav2StandbyFreq * 1000);
                    Write(VFVar.NAV1_FREQ, (float)powerSetting.nav1ActiveFreq * 1000);
                    Write(VFVar.NAV2_FREQ, (float)powerSetting.nav2ActiveFreq * 1000);
                    Write(VFVar.ELEV_TRIM, (float)elevatorTrimIndicator);
                    Write(VFVar.RUDDER_TRIM, (float)rudderTrimValue);
                    Write(VFVar.AILERON_TRIM, (float)aileronTrimValue);
                    Write(VFVar.CRS1, (float)powerSetting.NAV_OBS1);
                    Write(VFVar.CRS2, (float)powerSetting.NAV_OBS2);
                    Write(VFVar.GYRO, (float)powerSetting.GYRO_DRIFT);
                    // Dividing the inHg setting by 0.029529983 gives hectopascals; 29.92 inHg
                    // becomes about 1013.2.
                    Write(VFVar.BARO_SETTING, (float)powerSetting.KOHLSMAN_SETTING_HG / 0.029529983f);
                    Write(VFVar.XPDR_CODE, (float)powerSetting.TRANSPONDER_CODE);
                    // Maps simulator transponder states 0, 1, 3 and 4 to 0 through 3; any other
                    // state leaves xpdrState at 0.
                    float xpdrState = 0;
                    switch (powerSetting.TRANSPONDER_STATE)
                    {
                        case 0: xpdrState = 0; break;
                        case 1: xpdrState = 1; break;
                        case 3: xpdrState = 2; break;
                        case 4: xpdrState = 3; break;
                    }

                    Write(VFVar.XPDR_MODE, xpdrState);
                    // DME distance is rounded to one decimal before publishing, so 12.345 becomes
                    // 12.3; speed is sent unrounded.
                    Write(VFVar.NAV1_DME_DIST, (float)Math.Round(powerSetting.NAV_DME1, 1));
                    Write(VFVar.NAV1_DME_SPEED, (float)powerSetting.NAV_DMESPEED1);
                    Write(VFVar.NAV2_DME_DIST, (float)Math.Round(powerSetting.NAV_DME2, 1));
                    Write(VFVar.NAV2_DME_SPEED, (float)powerSetting.NAV_DMESPEED2);
                    Write(VFVar.AP_ALTITUDE, (float)powerSetting.AUTOPILOT_ALTITUDE_LOCK_VAR);
                    Write(VFVar.ADF_FREQ, (float)(powerSetting.ADF_ACTIVE_FREQUENCY / 10));
                    Write(VFVar.ADF_STBY_FREQ, (float)(powerSetting.ADF_STANDBY_FREQUENCY / 10));
                    // Kept in a field and published below as HEADING.
                    planeDegreeMagnetic = powerSetting.PLANE_HEADING_DEGREES_MAGNETIC;


                    // Encodes the two magneto flags of the left engine as one value: 0 none, 1
                    // right only, 2 left only, 3 both.
                    if (!magnetoLeftEngineLeft)
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            Write(VFVar.MAGNETO_ENG_LEFT, 0);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            Write(VFVar.MAGNETO_ENG_LEFT, 1);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            Write(VFVar.MAGNETO_ENG_LEFT, 2);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            Write(VFVar.MAGNETO_ENG_LEFT, 3);
                        }
                    }

                    // Same encoding for the right engine: 0 none, 1 right only, 2 left only, 3
                    // both.
                    if (!magnetoLeftEngineRight)
                    {
                        if (!magnetoRightEngineRight)
                        {
                            Write(VFVar.MAGNETO_ENG_RIGHT, 0);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            Write(VFVar.MAGNETO_ENG_RIGHT, 1);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineRight)
                        {
                            Write(VFVar.MAGNETO_ENG_RIGHT, 2);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            Write(VFVar.MAGNETO_ENG_RIGHT, 3);
                        }
                    }
                    Write(VFVar.PITOT_HEAT, pitotHeat ? 1f : 0f);
                    Write(VFVar.PROP_DEICE, propDeice ? 1f : 0f);
                    Write(VFVar.PROP_SYNC, propSync ? 1f : 0f);
                    Write(VFVar.FUEL_PUMP_LEFT, fuelPumpLeft ? 1f : 0f);
                    Write(VFVar.FUEL_PUMP_RIGHT, fuelPumpRight ? 1f : 0f);
                    Write(VFVar.FLAP_DETENTS, flapDetents);
                    Write(VFVar.FLAP_POSITION, flapPosition);
                    // Guards the division; with zero detents FLAPS_DEPLOY_VALUE is not written and
                    // keeps its last value. Example: position 2 of 4 detents gives 0.5.
                    if (flapDetents > 0)
                    {
                        Write(VFVar.FLAPS_DEPLOY_VALUE, flapPosition / flapDetents);
                    }
                    Write(VFVar.LEFT_ALTERNATOR, leftAlternator ? 1f : 0f);
                    Write(VFVar.RIGHT_ALTERNATOR, rightAlternator ? 1f : 0f);
                    Write(VFVar.ENGINE_TYPE, engineType);
                    Write(VFVar.AUTOFEATHER, autofeather ? 1f : 0f);
                    Write(VFVar.ENGINES_NUMBER, enginesNumber);
                    Write(VFVar.NOSE_GEAR, noseGear);
                    Write(VFVar.RIGHT_GEAR, rightGear);
                    Write(VFVar.LEFT_GEAR, leftGear);
                    Write(VFVar.HEADING, (float)planeDegreeMagnetic);
                    Write(VFVar.AP_HDG_VALUE, (float)powerSetting.AUTOPILOT_HEADING_LOCK_DIR);
                    Write(VFVar.AIRCRAFT_ALTITUDE, (float)powerSetting.PLANE_ALTITUDE);
                    Write(VFVar.VIEW_IS_EXTERNAL, (float)powerSetting.CAMERA_VIEW);
                    Write(VFVar.THROTTLE_LOWER_LIMIT, (float)powerSetting.THROTTLE_LOWER_LIMIT);
                    AtcModel = powerSetting.ATC_MODEL;


                    break;
            }
        }

        /// <summary>
        /// Handler for per-object data replies with the same request ID; it only refreshes the trim
        /// fields and publishes nothing.
        /// </summary>
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            DATA_REQUESTS requestType = (DATA_REQUESTS)data.dwRequestID;
            switch (requestType)
            {
                case DATA_REQUESTS.REQUEST_DEVICES:
                    DevicesData powerSetting = (DevicesData)data.dwData[0];
                    elevatorTrimValue = (float)powerSetting.elevatorTrim;
                    elevatorTrimIndicator = powerSetting.elevatorTrimIndicator;
                    rudderTrimValue = (float)powerSetting.rudderTrim;
                    break;
            }
        }

        /// <summary>
        /// The open message confirms the session; only after this does simconnectConnected turn
        /// true.
        /// </summary>
        private void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            simconnectConnected = true;
        }

        /// <summary>
        /// The simulator announced it is closing, so the handle and window are released through
        /// CloseConnection.
        /// </summary>
        private void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            CloseConnection();
        }

        /// <summary>
        /// Any SimConnect exception drops the connection: the flag is cleared, the retry timeout is
        /// set to 2, and Dispose runs CloseConnection.
        /// </summary>
        private void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            simconnectConnected = false;
            recentExceptionTimeout = 2;
            Dispose();
        }

        /// <summary>
        /// Asks once for a DevicesData snapshot of the user aircraft within radius 0; the reply
        /// arrives later through SimForm and is handled by simconnect_OnRecvSimobjectDataBytype. It
        /// does nothing when no handle exists. A failure marks the game disconnected and sets the
        /// retry timeout to 2 instead of throwing.
        /// </summary>
        public void requestSimconnectData()
        {
            try
            {
                if (simconnect2020 != null)
                {
                    simconnect2020.RequestDataOnSimObjectType(DATA_REQUESTS.REQUEST_DEVICES, DEFINITIONS.DevicesData,
                        0,
                        SIMCONNECT_SIMOBJECT_TYPE.USER);

                }
            }
            catch (Exception e)
            {
                gameConnected = false;
                recentExceptionTimeout = 2;
            }
        }

        /// <summary>
        /// Order matters: the old handle and window are released first, then SimConnect and the
        /// data request are set up again.
        /// </summary>
        protected void tryReconnect()
        {
            CloseConnection();
            initSimconnect();
            initDataRequest();
        }

        /// <summary>
        /// Releases the hidden window before the SimConnect handle, then nulls both and clears the
        /// connected flag. Errors during release are swallowed, and base.Dispose runs even when no
        /// handle existed.
        /// </summary>
        public override void CloseConnection()
        {
            if (simconnect2020 != null)
            {
                try
                {
                    if (simForm != null)
                    {
                        simForm.Dispose();
                        simForm = null;
                    }
                    simconnect2020.Dispose();
                    simconnect2020 = null;
                    simconnectConnected = false;
                }
                catch (Exception e)
                {

                }
            }
            base.Dispose();
        }

        /// <summary>
        /// Packs the four lowest decimal digits into BCD, low byte first: 1234 gives value 0x1234
        /// and returns {0x34, 0x12}. Higher digits are dropped.
        /// </summary>
        private static byte[] IntToBCD(int input)
        {
            int value = 0;

            for (int i = 0; i < 4; ++i)
            {
                int rem = input % 10;
                value |= rem << (i * 4);
                input = input / 10;
            }

            return new[] { (byte)(value & 0xFF), (byte)((value >> 8) & 0xFF) };
        }

        /// <summary>
        /// Zero-pads to six digits and packs the first four into the last two bytes, high pair
        /// last. Example: 123456 gives {0, 0, 0x34, 0x12}, and 1234 becomes "001234", giving {0, 0,
        /// 0x12, 0x00}. A negative input fails in int.Parse on the sign.
        /// </summary>
        private static byte[] IntToBCDFs2020(int input)
        {

            string inputStr = input.ToString().PadLeft(6, '0');
            var D1 = int.Parse(inputStr.Substring(0, 1));
            var D2 = int.Parse(inputStr.Substring(1, 1));
            var D3 = int.Parse(inputStr.Substring(2, 1));
            var D4 = int.Parse(inputStr.Substring(3, 1));

            return new[]{ (byte)(0),
            (byte)(0),
            (byte)((D3 << 4) + D4),
            (byte)((D1 << 4) + D2),
            };
        }

        /// <summary>
        /// Reads bytes in array order, high nibble as tens and low nibble as units, and multiplies
        /// the running total by 100 for each byte. Example: {0x12, 0x34} gives 12, then 1234.
        /// Nibbles above 9 are not rejected.
        /// </summary>
        private static int BCDToInt(byte[] value)
        {
            int digits = 0;

            foreach (byte b in value)
            {
                digits *= 100;
                digits += 10 * (b >> 4);
                digits += b & 0x0F;
            }

            return digits;
        }

        /// <summary>
        /// Closes the SimConnect connection first, then runs the base disposal.
        /// </summary>
        public override void Dispose()
        {
            CloseConnection();
            base.Dispose();
        }
    }
}
