/*
 * Maintains a SimConnect link to Prepar3D and turns each cockpit snapshot into numeric values for
 * cockpit hardware through VFData.Write. requestSimconnectData asks for one DevicesData block for
 * the user aircraft, and the reply arrives in simconnect_OnRecvSimobjectDataBytype. That handler
 * caches switch and gauge values in static fields, encodes annunciators, magnetos, transponder
 * mode and frequencies as floats, and publishes them. The open, quit and exception callbacks keep
 * gameConnected and simconnectP3D in step with the link, and CloseConnection tears it down. The
 * BCD helpers convert between plain integers and the packed-decimal form the simulator uses for
 * radio and transponder codes.
 */
using LockheedMartin.Prepar3D.SimConnect;
using VFConnect.Models;
using System;
using System.Windows.Forms;
using CylaBex.VFConnect.Models;

namespace VFConnect.Games
{
    public partial class GamePrepar3D : VFConnectGame
    {
        /// <summary>
        /// A single connection shared by every instance, because the field is static; null means
        /// not connected, and both requestSimconnectData and CloseConnection check it before using
        /// it.
        /// </summary>
        public static SimConnect simconnectP3D = null;
        /// <summary>
        /// Turns true only at the end of a complete REQUEST_DEVICES update, after every value has
        /// been written, so a true value means each VFData variable has been set at least once.
        /// </summary>
        public static bool simvarsMapped = false;
        /// <summary>
        /// Cached copies of the last received simulator values, overwritten on every update and
        /// then read back when the handler publishes them to VFData.
        /// </summary>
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
        public static float rudderTrimValue = 0;

        /// <summary>
        /// Switch states built by comparing the simulator value with exactly 1, so 0 and every
        /// other number count as off.
        /// </summary>
        public static bool battery = false;
        public static bool alternator = false;
        public static bool avionics = false;
        public static bool adf = false;
        public static bool dme = false;
        public static bool mkr = false;
        public static bool nav1 = false;
        public static bool nav2 = false;
        public static bool com1Mic = false;
        public static bool com2Mic = false;
        public static bool comAll = false;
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
        public static bool viewIsExternal = false;

        /// <summary>
        /// When true, the exception callback also sets recentExceptionTimeout; nothing else in this
        /// class reads it.
        /// </summary>
        public static bool devMode = true;
        public static int instances = 0;

        /// <summary>
        /// Static and shared; CloseConnection disposes it and sets it to null, so only the first
        /// close in the process disposes it, and later closes skip it.
        /// </summary>
        static SimForm simForm = new SimForm();

        public static CylaBex.VFConnect.Models.ValCommand[] valCommandsAudioPanel = new CylaBex.VFConnect.Models.ValCommand[28];

        /// <summary>
        /// Runs on every reply to requestSimconnectData. It reads the DevicesData block, updates
        /// the cached fields, derives annunciator and status codes, and writes them all to VFData.
        /// Replies with other request IDs are ignored here.
        /// </summary>
        private void simconnect_OnRecvSimobjectDataBytype(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            // Any data reply shows that the simulator is answering, so the connected flag is set
            // again even if an earlier exception had cleared it.
            gameConnected = true;

            switch ((DATA_REQUESTS)data.dwRequestID)
            {
                case DATA_REQUESTS.REQUEST_DEVICES:
                    // The reply carries one object, the user aircraft, so only the first element
                    // of dwData is cast to the registered DevicesData layout.
                    DevicesData ownShipData = (DevicesData)data.dwData[0];

                    elevatorTrimValue = (float)ownShipData.elevatorTrim;
                    elevatorTrimIndicator = ownShipData.elevatorTrimIndicator;
                    rudderTrimValue = (float)ownShipData.rudderTrim;
                    compass = (float)ownShipData.compass;
                    // After this block the cached fields hold the new values, and the writes
                    // further down publish those fields rather than ownShipData directly.
                    battery = ownShipData.battery == 1;
                    alternator = ownShipData.alternator == 1;
                    avionics = ownShipData.avionics == 1;
                    volts = (float)ownShipData.volts;
                    adf = ownShipData.adf == 1;
                    dme = ownShipData.dme == 1;
                    mkr = ownShipData.mkr == 1;
                    nav1 = ownShipData.nav1 == 1;
                    nav2 = ownShipData.nav2 == 1;
                    com1Mic = ownShipData.com1Mic == 1;
                    com2Mic = ownShipData.com2Mic == 1;
                    comAll = ownShipData.comAll == 1;

                    totalTime = (float)ownShipData.totalTime;

                    magnetoLeftEngineLeft = ownShipData.magnetoLeftEngineLeft == 1;
                    magnetoRightEngineLeft = ownShipData.magnetoRightEngineLeft == 1;

                    magnetoLeftEngineRight = ownShipData.magnetoLeftEngineRight == 1;
                    magnetoRightEngineRight = ownShipData.magnetoRightEngineRight == 1;

                    pitotHeat = ownShipData.pitotHeat == 1;
                    propDeice = ownShipData.propDeice == 1;
                    propSync = ownShipData.propSync == 1;

                    fuelPumpLeft = ownShipData.fuelPumpLeft == 1;
                    fuelPumpRight = ownShipData.fuelPumpRight == 1;

                    flapDetents = (float)ownShipData.flapDetents;
                    flapPosition = (float)ownShipData.flapPosition;

                    engineType = (float)ownShipData.engineType;
                    autofeather = ownShipData.autofeather == 1;
                    enginesNumber = (float)ownShipData.enginesNumber;

                    noseGear = (float)ownShipData.noseGear;
                    rightGear = (float)ownShipData.rightGear;
                    leftGear = (float)ownShipData.leftGear;

                    //AUTOPILOT_MASTER - MASTER AP
                    VFData.Write(VFData.VFVar.AUTOPILOT_MASTER,
                       (float)(ownShipData.autopilotMaster ? 1 : 0),
                       false);
                    //ALT_STATUS - ALT ARM + LOCK
                    VFData.Write(VFData.VFVar.ALT_STATUS,
                       (float)(ownShipData.AUTOPILOT_ALTITUDE_LOCK + ownShipData.AUTOPILOT_ALTITUDE_ARM * 2),
                       false);
                    //BC_NAV_STATUS - BC HOLD
                    VFData.Write(VFData.VFVar.BC_NAV_STATUS,
                       (float)ownShipData.AUTOPILOT_BACKCOURSE_HOLD,
                       false);
                    //VNAV_STATUS - GS HOLD
                    VFData.Write(VFData.VFVar.VNAV_STATUS,
                       (float)(ownShipData.AUTOPILOT_GLIDESLOPE_HOLD == 1 ? 2 : 0),
                       false);
                    //HDG_STATUS - HEADING LOCK
                    VFData.Write(VFData.VFVar.HDG_STATUS,
                       (float)ownShipData.AUTOPILOT_HEADING_LOCK,
                       false);
                    //VS_STATUS - VERTICAL HOLD
                    VFData.Write(VFData.VFVar.VS_STATUS,
                      (float)ownShipData.AUTOPILOT_VERTICAL_HOLD,
                      false);
                    //AUTOTHROTTLE - AIRSPEED HOLD
                    VFData.Write(VFData.VFVar.AUTOTHROTTLE,
                      (float)ownShipData.AUTOPILOT_AIRSPEED_HOLD,
                      false);
                    //FLC_STATUS - FLIGHT LEVEL CHANGE
                    VFData.Write(VFData.VFVar.FLC_STATUS,
                      (float)ownShipData.AUTOPILOT_FLIGHT_LEVEL_CHANGE,
                      false);
                    //NAV_STATUS - NAV HOLD
                    VFData.Write(VFData.VFVar.NAV_STATUS,
                      (float)ownShipData.AUTOPILOT_NAV1_LOCK,
                      false);
                    //AP_VS - VERTICAL HOLD SET
                    VFData.Write(VFData.VFVar.AP_VS,
                     (float)ownShipData.AUTOPILOT_VERTICAL_HOLD_VAR,
                     false);
                    //INNER_MARKER_LIGHT - INNER MARKER
                    VFData.Write(VFData.VFVar.INNER_MARKER,
                     (float)ownShipData.INNER_MARKER,
                     false);
                    //OUTER_MARKER_LIGHT - OUTER MARKER
                    VFData.Write(VFData.VFVar.OUTER_MARKER,
                     (float)ownShipData.OUTER_MARKER,
                     false);
                    //MIDDLE_MARKER_LIGHT - MIDDLE MARKER
                    VFData.Write(VFData.VFVar.MIDDLE_MARKER,
                     (float)ownShipData.MIDDLE_MARKER,
                     false);

                    int XPDR_CODE = BCDToInt(BitConverter.GetBytes(ownShipData.TRANSPONDER_CODE));

                    //YAW_DAMPER_ANN - YAW DAMPER
                    VFData.Write(VFData.VFVar.YAW_DAMPER_ANN,
                      (float)ownShipData.AUTOPILOT_YAW_DAMPER,
                      false);
                    //FD_STATUS - FD
                    VFData.Write(VFData.VFVar.FD_STATUS,
                      (float)ownShipData.AUTOPILOT_FLIGHT_DIRECTOR_ACTIVE,
                      false);
                    //PARKING_BRAKE_ANN - PARK BRAKE
                    VFData.Write(VFData.VFVar.PARKING_BRAKE_ANN,
                      ownShipData.BRAKE_PARKING_POSITION == 1 ? 1 : 0,
                      false);
                    //LOW_FUEL_ANN - LOW FUEL
                    VFData.Write(VFData.VFVar.LOW_FUEL_ANN,
                      ownShipData.FUEL_SELECTED_QUANTITY < 10 ? 1 : 0,
                      false);
                    //LOW_VOLTAGE_ANN - LOW VOLT
                    VFData.Write(VFData.VFVar.LOW_VOLTAGE_ANN,
                      ownShipData.ELECTRICAL_MAIN_BUS_VOLTAGE < 24.5 ? 1 : 0,
                      false);
                    //VACUUM_FAIL_ANN - AFDS ATT
                    VFData.Write(VFData.VFVar.VACUUM_FAIL_ANN,
                      ownShipData.SUCTION_PRESSURE < 4 ? 1 : 0,
                      false);
                    //GEAR_UNSAFE_ANN - GEAR UNSAFE
                    VFData.Write(VFData.VFVar.GEAR_UNSAFE_ANN,
                      (ownShipData.leftGear > 0 && ownShipData.leftGear < 1) ||
                      (ownShipData.rightGear > 0 && ownShipData.rightGear < 1) ||
                      (ownShipData.noseGear > 0 && ownShipData.noseGear < 1) ? 1 : 0,
                      false);
                    //GEAR_DOWN_ANN - GEAR DOWN
                    VFData.Write(VFData.VFVar.GEAR_DOWN_ANN,
                      ownShipData.GEAR_HANDLE_POSITION == 100 ? 1 : 0,
                      false);
                    // The oil, fuel and generator annunciators are written only for one or two
                    // engines; any other engine count writes none of the three, so they keep
                    // whatever value they last had.
                    if (ownShipData.enginesNumber == 1)
                    {
                        //OIL_LOW_PRESS_ANN - OIL PSI
                        VFData.Write(VFData.VFVar.OIL_LOW_PRESS_ANN,
                          ownShipData.ENG_OIL_PRESSURE1 < 20 ? 1 : 0,
                          false);
                        //FUEL_LOW_PRESS_ANN - FUEL PSI
                        VFData.Write(VFData.VFVar.FUEL_LOW_PRESS_ANN,
                          ownShipData.GENERAL_ENG_FUEL_PRESSURE1 < 6 ? 1 : 0,
                          false);
                        //GEN_FAILURE_ANN - GEN 1
                        VFData.Write(VFData.VFVar.GEN_FAILURE_ANN,
                           ownShipData.ELECTRICAL_GENALT_BUS_AMPS1 == 0 ? 1 : 0,
                           false);
                    }
                    // Twin-engine code per warning: 0 none, 2 engine 1 only, 3 engine 2 only, 4
                    // both. For example, oil pressures 15 and 40 give 2, and 15 and 10 give 4. The
                    // threshold is compared with < and >=, so exactly 20 counts as normal.
                    if (ownShipData.enginesNumber == 2)
                    {
                        if (ownShipData.ENG_OIL_PRESSURE1 < 20 && ownShipData.ENG_OIL_PRESSURE2 >= 20)
                            VFData.Write(VFData.VFVar.OIL_LOW_PRESS_ANN, 2, false);
                        else if (ownShipData.ENG_OIL_PRESSURE1 >= 20 && ownShipData.ENG_OIL_PRESSURE2 < 20)
                            VFData.Write(VFData.VFVar.OIL_LOW_PRESS_ANN, 3, false);
                        else if (ownShipData.ENG_OIL_PRESSURE1 < 20 && ownShipData.ENG_OIL_PRESSURE2 < 20)
                            VFData.Write(VFData.VFVar.OIL_LOW_PRESS_ANN, 4, false);
                        else
                            VFData.Write(VFData.VFVar.OIL_LOW_PRESS_ANN, 0, false);

                        // Same 0/2/3/4 encoding as oil, with 6 as the fuel-pressure threshold;
                        // exactly 6 counts as normal.
                        if (ownShipData.GENERAL_ENG_FUEL_PRESSURE1 < 6 && ownShipData.GENERAL_ENG_FUEL_PRESSURE2 >= 6)
                            VFData.Write(VFData.VFVar.FUEL_LOW_PRESS_ANN, 2, false);
                        else if (ownShipData.GENERAL_ENG_FUEL_PRESSURE1 >= 6 && ownShipData.GENERAL_ENG_FUEL_PRESSURE2 < 6)
                            VFData.Write(VFData.VFVar.FUEL_LOW_PRESS_ANN, 3, false);
                        else if (ownShipData.GENERAL_ENG_FUEL_PRESSURE1 < 6 && ownShipData.GENERAL_ENG_FUEL_PRESSURE2 < 6)
                            VFData.Write(VFData.VFVar.FUEL_LOW_PRESS_ANN, 4, false);
                        else
                            VFData.Write(VFData.VFVar.FUEL_LOW_PRESS_ANN, 0, false);

                        // Same 0/2/3/4 encoding, but a generator counts as failed only when its
                        // bus current is exactly zero, so any small non-zero reading, even a
                        // negative one, counts as working.
                        if (ownShipData.ELECTRICAL_GENALT_BUS_AMPS1 == 0 && ownShipData.ELECTRICAL_GENALT_BUS_AMPS2 != 0)
                            VFData.Write(VFData.VFVar.GEN_FAILURE_ANN, 2, false);
                        else if (ownShipData.ELECTRICAL_GENALT_BUS_AMPS1 != 0 && ownShipData.ELECTRICAL_GENALT_BUS_AMPS2 == 0)
                            VFData.Write(VFData.VFVar.GEN_FAILURE_ANN, 3, false);
                        else if (ownShipData.ELECTRICAL_GENALT_BUS_AMPS1 == 0 && ownShipData.ELECTRICAL_GENALT_BUS_AMPS2 == 0)
                            VFData.Write(VFData.VFVar.GEN_FAILURE_ANN, 4, false);
                        else
                            VFData.Write(VFData.VFVar.GEN_FAILURE_ANN, 0, false);
                    }

                    // Publishes the cached fields, with booleans sent as 1 or 0 and gauge values
                    // passed through unchanged.
                    VFData.Write(VFData.VFVar.COMPASS_MAGNETIC, compass, false);
                    VFData.Write(VFData.VFVar.BATTERY,
                        battery ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.ALTERNATOR,
                        alternator ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.AVIONICS,
                        avionics ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.BUS_VOLTS,
                        volts, false);
                    VFData.Write(VFData.VFVar.ADF,
                        adf ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.DME,
                       dme ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.MKR,
                        mkr ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.NAV1,
                        nav1 ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.NAV2,
                        nav2 ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.COM_1_MIC,
                        com1Mic ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.COM_2_MIC,
                        com2Mic ? 1 : 0, false);
                    // The COM1 and COM2 outputs light when that radio's mic is selected or when
                    // comAll is on. For example, comAll alone sets both COM1 and COM2 to 1 while
                    // COM_1_MIC and COM_2_MIC stay 0.
                    if (com1Mic || comAll)
                    {
                        VFData.Write(VFData.VFVar.COM1, 1, false);
                    }
                    else
                    {
                        VFData.Write(VFData.VFVar.COM1, 0, false);
                    }
                    if (com2Mic || comAll)
                    {
                        VFData.Write(VFData.VFVar.COM2, 1, false);
                    }
                    else
                    {
                        VFData.Write(VFData.VFVar.COM2, 0, false);
                    }
                    VFData.Write(VFData.VFVar.TOTAL_RUNNING_TIME,
                        totalTime, false);

                    // Each engine's magneto output is a two-bit code: left magneto on adds 2 and
                    // right magneto on adds 1. This gives 0 off, 1 right only, 2 left only, 3
                    // both. The else-if branches cover the only remaining case, so exactly one
                    // write happens per engine.
                    if (!magnetoLeftEngineLeft)
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                0, false);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                1, false);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                2, false);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                3, false);
                        }
                    }

                    if (!magnetoLeftEngineRight)
                    {
                        if (!magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                0, false);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                1, false);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                2, false);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                3, false);
                        }
                    }

                    VFData.Write(VFData.VFVar.PITOT_HEAT,
                        pitotHeat ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.PROP_DEICE,
                        propDeice ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.PROP_SYNC,
                        propSync ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.FUEL_PUMP_LEFT,
                        fuelPumpLeft ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.FUEL_PUMP_RIGHT,
                        fuelPumpRight ? 1 : 0, false);

                    VFData.Write(VFData.VFVar.FLAP_DETENTS,
                        flapDetents, false);
                    VFData.Write(VFData.VFVar.FLAP_POSITION,
                        flapPosition, false);

                    VFData.Write(VFData.VFVar.ENGINE_TYPE,
                        engineType, false);
                    VFData.Write(VFData.VFVar.AUTOFEATHER,
                        autofeather ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.ENGINES_NUMBER,
                        enginesNumber, false);

                    VFData.Write(VFData.VFVar.NOSE_GEAR,
                        noseGear, false);
                    VFData.Write(VFData.VFVar.RIGHT_GEAR,
                       rightGear, false);
                    VFData.Write(VFData.VFVar.LEFT_GEAR,
                        leftGear, false);


                    // Radio frequencies are multiplied by 1000, so 118.5 becomes 118500.
                    // FreqToP3dFormat takes values on this scale back to a four-digit BCD.
                    VFData.Write(VFData.VFVar.COM1_STBY_FREQ, (float)ownShipData.com1StandbyFreq * 1000, false);
                    VFData.Write(VFData.VFVar.COM2_STBY_FREQ, (float)ownShipData.com2StandbyFreq * 1000, false);
                    VFData.Write(VFData.VFVar.COM1_FREQ, (float)ownShipData.com1ActiveFreq * 1000, false);
                    VFData.Write(VFData.VFVar.COM2_FREQ, (float)ownShipData.com2ActiveFreq * 1000, false);

                    VFData.Write(VFData.VFVar.NAV1_STBY_FREQ, (float)ownShipData.nav1StandbyFreq * 1000, false);
                    VFData.Write(VFData.VFVar.NAV2_STBY_FREQ, (float)ownShipData.nav2StandbyFreq * 1000, false);
                    VFData.Write(VFData.VFVar.NAV1_FREQ, (float)ownShipData.nav1ActiveFreq * 1000, false);
                    VFData.Write(VFData.VFVar.NAV2_FREQ, (float)ownShipData.nav2ActiveFreq * 1000, false);

                    //ELEV_TRIM - ELEV TRIM POS
                    VFData.Write(VFData.VFVar.ELEV_TRIM,
                        (float)elevatorTrimIndicator, false);
                    //RUDDER_TRIM - RUDDER TRIM POS
                    VFData.Write(VFData.VFVar.RUDDER_TRIM,
                        (float)ownShipData.rudderTrim, false);
                    //AILERON_TRIM - AILERON TRIM POS
                    VFData.Write(VFData.VFVar.AILERON_TRIM,
                        (float)aileronTrimIndicator, false);

                    //CRS1 - CRS1
                    VFData.Write(VFData.VFVar.CRS1,
                        (float)ownShipData.NAV_OBS1, false);
                    //CRS2 - CRS2
                    VFData.Write(VFData.VFVar.CRS2,
                        (float)ownShipData.NAV_OBS2, false);
                    //GYRO - GYRO DRIFT
                    VFData.Write(VFData.VFVar.GYRO,
                        (float)ownShipData.GYRO_DRIFT, false);
                    // Converts the altimeter setting from inches of mercury to hectopascals and
                    // rounds to a whole number. For example, 29.92 × 33.8639 ≈ 1013.2, which is
                    // sent as 1013.
                    VFData.Write(VFData.VFVar.BARO_SETTING, (float)Math.Round(ownShipData.KOHLSMAN_SETTING_HG * 33.863887786865234, 0), false);

                    VFData.Write(VFData.VFVar.XPDR_CODE,
                       (float)ownShipData.TRANSPONDER_CODE, false);
                    //TRANSPONDER_STATE - XPDR_MODE (1 STBY, 2 ALT, 3 TEST, 4 ON) -> (0 OFF, 1 STBY, 2 TEST, 3 ON)
                    float xpdrMode = 0;
                    // The raw state is cast to float and compared with each case. 0, 1, 3 and 4
                    // map to 0, 1, 2 and 3. Any other value, including 2, matches no case and
                    // leaves xpdrMode at 0.
                    switch ((float)ownShipData.TRANSPONDER_STATE)
                    {
                        case 0:
                            xpdrMode = 0;
                            break;
                        case 1:
                            xpdrMode = 1;
                            break;
                        case 3:
                            xpdrMode = 2;
                            break;
                        case 4:
                            xpdrMode = 3;
                            break;
                    }
                    VFData.Write(VFData.VFVar.XPDR_MODE, xpdrMode, false);
                    //DME1
                    VFData.Write(VFData.VFVar.NAV1_DME_DIST,
                       (float)Math.Round(ownShipData.NAV_DME1, 1), false);
                    VFData.Write(VFData.VFVar.NAV1_DME_SPEED,
                       (float)ownShipData.NAV_DMESPEED1, false);
                    //DME2
                    VFData.Write(VFData.VFVar.NAV2_DME_DIST,
                       (float)Math.Round(ownShipData.NAV_DME2, 1), false);
                    VFData.Write(VFData.VFVar.NAV2_DME_SPEED,
                       (float)ownShipData.NAV_DMESPEED2, false);

                    // Passed through unchanged, in whatever unit the simulator reports for the
                    // autopilot altitude target.
                    VFData.Write(VFData.VFVar.AP_ALTITUDE,
                       (float)ownShipData.AUTOPILOT_ALTITUDE_LOCK_VAR, false);
                    // Both ADF outputs are the active frequency divided by 10, so a raw value of
                    // 3500 is sent as 350.
                    VFData.Write(VFData.VFVar.ADF_FREQ,
                       (float)(ownShipData.ADF_ACTIVE_FREQUENCY / 10), false);
                    VFData.Write(VFData.VFVar.ADF_STBY_FREQ,
                       (float)(ownShipData.ADF_ACTIVE_FREQUENCY / 10), false);

                    // Stored in a field so the heading can be published later in this handler, at
                    // the HEADING write below.
                    planeDegreeMagnetic = ownShipData.PLANE_HEADING_DEGREES_MAGNETIC;


                    if (!magnetoLeftEngineLeft)
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                0, false);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                1, false);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                2, false);
                        }
                        else if (magnetoRightEngineLeft)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_LEFT,
                                3, false);
                        }
                    }

                    if (!magnetoLeftEngineRight)
                    {
                        if (!magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                0, false);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                1, false);
                        }
                    }
                    else
                    {
                        if (!magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                2, false);
                        }
                        else if (magnetoRightEngineRight)
                        {
                            VFData.Write(VFData.VFVar.MAGNETO_ENG_RIGHT,
                                3, false);
                        }
                    }

                    VFData.Write(VFData.VFVar.PITOT_HEAT,
                        pitotHeat ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.PROP_DEICE,
                        propDeice ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.PROP_SYNC,
                        propSync ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.FUEL_PUMP_LEFT,
                        fuelPumpLeft ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.FUEL_PUMP_RIGHT,
                        fuelPumpRight ? 1 : 0, false);

                    VFData.Write(VFData.VFVar.FLAP_DETENTS,
                        flapDetents, false);
                    VFData.Write(VFData.VFVar.FLAP_POSITION,
                        flapPosition, false);

                    // The flap output is a ratio of position to detent count, for example position
                    // 2 with 4 detents gives 0.5. The check skips the write when there are no
                    // detents, which avoids dividing by zero, and the previous ratio stays in
                    // place.
                    if (flapDetents > 0)
                    {
                        VFData.Write(VFData.VFVar.FLAPS_DEPLOY_VALUE,
                            flapPosition / flapDetents, false);
                    }


                    VFData.Write(VFData.VFVar.LEFT_ALTERNATOR,
                        leftAlternator ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.RIGHT_ALTERNATOR,
                        rightAlternator ? 1 : 0, false);

                    VFData.Write(VFData.VFVar.ENGINE_TYPE,
                        engineType, false);
                    VFData.Write(VFData.VFVar.AUTOFEATHER,
                        autofeather ? 1 : 0, false);
                    VFData.Write(VFData.VFVar.ENGINES_NUMBER,
                        enginesNumber, false);

                    VFData.Write(VFData.VFVar.NOSE_GEAR,
                        noseGear, false);
                    VFData.Write(VFData.VFVar.RIGHT_GEAR,
                       rightGear, false);
                    VFData.Write(VFData.VFVar.LEFT_GEAR,
                        leftGear, false);

                    // Heading, autopilot heading target, altitude and throttle lower limit are
                    // sent last, converted to float, with no rounding.
                    VFData.Write(VFData.VFVar.HEADING, (float)planeDegreeMagnetic, false);
                    VFData.Write(VFData.VFVar.AP_HDG_VALUE, (float)ownShipData.AUTOPILOT_HEADING_LOCK_DIR, false);
                    VFData.Write(VFData.VFVar.AIRCRAFT_ALTITUDE, (float)ownShipData.PLANE_ALTITUDE, false);
                    VFData.Write(VFData.VFVar.THROTTLE_LOWER_LIMIT, (float)ownShipData.THROTTLE_LOWER_LIMIT, false);

                    // Set only after every write above has finished, so readers never see true
                    // before the first full set of values exists.
                    simvarsMapped = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles the single-object reply form. It refreshes only the three trim fields and
        /// publishes nothing. Any request ID other than REQUEST_DEVICES opens a message box, which
        /// blocks this callback until it is closed.
        /// </summary>
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            switch ((DATA_REQUESTS)data.dwRequestID)
            {
                case DATA_REQUESTS.REQUEST_DEVICES:
                    DevicesData ownShipData = (DevicesData)data.dwData[0];

                    elevatorTrimValue = (float)ownShipData.elevatorTrim;
                    elevatorTrimIndicator = ownShipData.elevatorTrimIndicator;
                    rudderTrimValue = (float)ownShipData.rudderTrim;
                    break;
                default:
                    MessageBox.Show("Unknown request ID: " + data.dwRequestID);
                    break;
            }
        }
        /// <summary>
        /// The simulator has accepted the connection, so it counts as connected before any data
        /// arrives.
        /// </summary>
        private void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            gameConnected = true;
        }
        /// <summary>
        /// When the simulator quits, the connection and the shared form are released through the
        /// same path as Dispose.
        /// </summary>
        private void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            CloseConnection();
        }
        /// <summary>
        /// On a SimConnect exception, the connected flag is cleared and the shared connection
        /// reference is dropped. From then on, requestSimconnectData does nothing until a new
        /// connection is assigned.
        /// </summary>
        private void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            gameConnected = false;
            if (simconnectP3D != null)
            {
                try
                {
                    simconnectP3D.Dispose();
                }
                catch (Exception)
                {
                }
            }
            simconnectP3D = null;

            if (devMode)
            {
                // recentExceptionTimeout is set to 2 here only when devMode is true, while
                // requestSimconnectData sets it to 2 unconditionally on a failed request.
                recentExceptionTimeout = 2;
            }
        }

        /// <summary>
        /// Does nothing when there is no connection. Otherwise it disposes the form and the
        /// connection, then always resets the connection reference and the connected flag, even if
        /// disposal throws.
        /// </summary>
        public override void CloseConnection()
        {
            if (simconnectP3D != null)
            {
                // Dispose serves the same purpose as SimConnect_Close()
                try
                {
                    // The form is released before the connection. Because the field is static,
                    // nulling it means a second close never disposes it twice.
                    if (simForm != null)
                    {
                        simForm.Dispose();
                        simForm = null;
                    }
                    // Any exception from either dispose is swallowed so that the state reset after
                    // the try block always runs.
                    simconnectP3D.Dispose();
                }
                catch (Exception)
                {
                }
                simconnectP3D = null;

                gameConnected = false;
            }
        }

        /// <summary>
        /// Packs a radio frequency into the simulator's BCD form. It subtracts 100000, divides by
        /// 10 with truncation, and BCD-encodes four digits. For example, 118500 → 1850 → 0x1850,
        /// and 118525 → 1852. A result outside 0 to 9999 encodes as 0.
        /// </summary>
        private static uint FreqToP3dFormat(float val)
        {
            // IntToBCD returns the low byte first, so on a little-endian machine ToUInt16 rebuilds
            // 0x1850 from {0x50, 0x18}.
            return BitConverter.ToUInt16(IntToBCD((int)((val - 100000) / 10)), 0);
        }

        /// <summary>
        /// Divides by 100 with truncation and BCD-encodes the result. For example, 35000 → 350 →
        /// 0x0350, and 35099 also gives 0x0350. Anything that falls outside 0 to 9999 encodes as 0.
        /// </summary>
        private static uint ADFToP3dFormat(float val)
        {
            return BitConverter.ToUInt16(IntToBCD((int)(val / 100)), 0);
        }
        /// <summary>
        /// Decodes packed BCD, two decimal digits per byte, treating the first byte as the most
        /// significant. For example, {0x12, 0x34} → 12 → 1234. An empty array returns 0. A nibble
        /// above 9 is added as its raw value, so it does not produce an error.
        /// </summary>
        private static int BCDToInt(byte[] value)
        {
            var output = 0;
            // big endian order
            foreach (var b in value)
            {
                // Shifting the running total two decimal places makes room for this byte's two
                // digits: the high nibble is the tens digit and the low nibble is the units digit.
                output *= 100;
                output += (10 * (b >> 4));

                output += (b & 15);
            }

            return output;
        }
        /// <summary>
        /// Encodes 0 to 9999 as four BCD nibbles in two bytes, low byte first. For example, 1234 →
        /// 0x1234 → {0x34, 0x12}.
        /// </summary>
        static byte[] IntToBCD(int input)
        {
            // Negative numbers and numbers with more than four digits cannot fit in two BCD bytes,
            // so they come back as two zero bytes, which decode as 0.
            if (input < 0 || input > 9999)
                return new byte[2]; // return a byte[2] version of 0

            int bcd = 0;

            for (int i = 0; i < 4; i++)
            {
                int digit = input % 10;

                // Digit i goes into nibble i, so the units digit ends up in the lowest four bits.
                // For 1234, the digits 4, 3, 2 and 1 fill nibbles 0 to 3.
                bcd |= digit << (i * 4);

                input /= 10;
            }

            // The low byte comes first, which matches the byte order BitConverter.ToUInt16 reads
            // on a little-endian machine.
            return new byte[] { (byte)(bcd & 0xFF), (byte)((bcd >> 8) & 0xFF) };
        }
        /// <summary>
        /// Closes the simulator link and the shared form before the base class releases its own
        /// resources.
        /// </summary>
        public override void Dispose()
        {
            CloseConnection();
            base.Dispose();
        }

        /// <summary>
        /// Asks SimConnect for one DevicesData block for the user aircraft. The reply arrives later
        /// through simconnect_OnRecvSimobjectDataBytype. While there is no connection the call does
        /// nothing.
        /// </summary>
        public void requestSimconnectData()
        {
            try
            {
                if (simconnectP3D != null)
                {
                    // A radius of 0 with the USER object type limits the request to the user's own
                    // aircraft, so the reply holds exactly one object.
                    simconnectP3D.RequestDataOnSimObjectType(DATA_REQUESTS.REQUEST_DEVICES, DEFINITIONS.DevicesData, 0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                }
            }
            catch (Exception)
            {
                // A failed request is treated as a lost link: the connected flag is cleared and
                // recentExceptionTimeout is set to 2. The connection reference is kept, so later
                // calls still try again.
                gameConnected = false;
                recentExceptionTimeout = 2;
            }
        }
    }
}
