/*
 * Prepares an open SimConnect session for the hardware hub by naming every simulator event it may
 * send and every aircraft variable it reads back. initDataRequest first subscribes the open, quit
 * and exception handlers, then binds client event IDs from the events enum to simulator event
 * names, including the audio-panel and custom sets added by MapSimconnectEvents. It then builds
 * one large DevicesData definition plus many single-variable definitions, registers the
 * DevicesData struct, and subscribes the two data-receive handlers. All of this is state inside
 * the simconnect2020 connection, so it has to be built again for every new connection object.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect;
using System.Windows.Forms;
using System.Net.Sockets;
using CylaBex.VFConnect.Models;
using VFConnect.Models;

namespace VFConnect.Games
{
    public partial class GameFS2020 : VFConnectGame
    {
        /// <summary>
        /// Runs the whole setup in a fixed order: handlers, event mappings, data definitions,
        /// struct registration, then data handlers. It returns nothing and requests no data.
        /// Callers learn about failure only through the devMode fields set in the catch, or later
        /// through the exception handler. Each call adds another subscription to every handler it
        /// attaches. Running it twice on the same connection would therefore deliver each open,
        /// quit, exception and data message to its handler twice.
        /// </summary>
        private void initDataRequest()
        {
            // Any SimConnect call below can throw once the connection is lost. A throw partway
            // through keeps the mappings and definitions already made and skips the rest.
            try
            {
                // With no connection object the method does nothing and gives no sign of it, so it
                // must run only after simconnect2020 has been created.
                if (simconnect2020 != null)
                {
                    /// Listen to connect and quit msgs

                    simconnect2020.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                    // Quit is handled next to open, so the class hears when the simulator closes
                    // the session as well as when it confirms it.
                    simconnect2020.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                    // SimConnect reports a rejected call, such as an unknown event or variable
                    // name, asynchronously as an exception message instead of throwing here.
                    // Subscribing before any mapping or definition means those reports already
                    // have a handler when they arrive.
                    simconnect2020.OnRecvException += new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException);

                    // Each mapping binds a value of the events enum to a simulator event name on
                    // this connection only. Sending an event later uses the enum value, not the
                    // string, so an enum value that is sent but never mapped here or in the
                    // helpers below has no simulator event behind it.
                    simconnect2020.MapClientEventToSimEvent(events.VIEW_RIGHT, "VIEW_RIGHT");
                    simconnect2020.MapClientEventToSimEvent(events.VIEW_LEFT, "VIEW_LEFT");
                    simconnect2020.MapClientEventToSimEvent(events.VIEW_FORWARD, "VIEW_FORWARD");
                    simconnect2020.MapClientEventToSimEvent(events.VIEW_REAR, "VIEW_REAR");
                    simconnect2020.MapClientEventToSimEvent(events.PAN_RESET, "PAN_RESET");
                    simconnect2020.MapClientEventToSimEvent(events.EYEPOINT_RESET, "EYEPOINT_RESET");
                    // The up and down trim events are single steps with no value. The _SET events
                    // below carry the target value in the event data instead.
                    simconnect2020.MapClientEventToSimEvent(events.ELEV_TRIM_UP, "ELEV_TRIM_UP");
                    simconnect2020.MapClientEventToSimEvent(events.ELEV_TRIM_DN, "ELEV_TRIM_DN");
                    // ELEVATOR_TRIM_SET, RUDDER_TRIM_SET and AILERON_TRIM_SET let a hardware axis
                    // place trim directly, while the step events above suit buttons or encoders.
                    simconnect2020.MapClientEventToSimEvent(events.ELEVATOR_TRIM_SET, "ELEVATOR_TRIM_SET");
                    simconnect2020.MapClientEventToSimEvent(events.RUDDER_TRIM_LEFT, "RUDDER_TRIM_LEFT");
                    simconnect2020.MapClientEventToSimEvent(events.RUDDER_TRIM_RIGHT, "RUDDER_TRIM_RIGHT");
                    simconnect2020.MapClientEventToSimEvent(events.RUDDER_TRIM_SET, "RUDDER_TRIM_SET");
                    simconnect2020.MapClientEventToSimEvent(events.AILERON_TRIM_SET, "AILERON_TRIM_SET");
                    // The client ID and the simulator name need not match. BRAKE_LEFT and
                    // BRAKE_RIGHT drive the axis brake events, so the value sent with them is an
                    // axis position, not an on/off flag.
                    simconnect2020.MapClientEventToSimEvent(events.BRAKE_LEFT, "AXIS_LEFT_BRAKE_SET");
                    simconnect2020.MapClientEventToSimEvent(events.BRAKE_RIGHT, "AXIS_RIGHT_BRAKE_SET");
                    // APDisengage is bound to AUTOPILOT_OFF, which only switches the autopilot
                    // off, while AP_MASTER further down is a separate ID for the master switch.
                    simconnect2020.MapClientEventToSimEvent(events.APDisengage, "AUTOPILOT_OFF");
                    // The toggle variant flips avionics master state, while the two _SET variants
                    // below take an explicit value for each bus. Hardware switches with fixed
                    // positions can therefore send a definite state instead of flipping it.
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_AVIONICS_MASTER, "TOGGLE_AVIONICS_MASTER");
                    simconnect2020.MapClientEventToSimEvent(events.AVIONICS_MASTER_1_SET, "AVIONICS_MASTER_1_SET");
                    simconnect2020.MapClientEventToSimEvent(events.AVIONICS_MASTER_2_SET, "AVIONICS_MASTER_2_SET");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_ELECT_FUEL_PUMP1, "TOGGLE_ELECT_FUEL_PUMP1");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_ELECT_FUEL_PUMP2, "TOGGLE_ELECT_FUEL_PUMP2");
                    simconnect2020.MapClientEventToSimEvent(events.PITOT_HEAT_TOGGLE, "PITOT_HEAT_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_PROPELLER_DEICE, "TOGGLE_PROPELLER_DEICE");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_PROPELLER_SYNC, "TOGGLE_PROPELLER_SYNC");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_ALTERNATOR1, "TOGGLE_ALTERNATOR1");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_ALTERNATOR2, "TOGGLE_ALTERNATOR2");
                    // PARKING_BRAKES is sent without a value. The BRAKE PARKING INDICATOR variable
                    // read into DevicesData is what shows the resulting state back to the
                    // hardware.
                    simconnect2020.MapClientEventToSimEvent(events.PARKING_BRAKES, "PARKING_BRAKES");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_AUTOFEATHER_ARM, "TOGGLE_AUTOFEATHER_ARM");
                    // Ignition is mapped three ways: one event for all engines and one for each
                    // engine. The sender picks the ID that matches the engine count read back in
                    // NUMBER OF ENGINES.
                    simconnect2020.MapClientEventToSimEvent(events.TURBINE_IGNITION_SWITCH_SET, "TURBINE_IGNITION_SWITCH_SET");
                    simconnect2020.MapClientEventToSimEvent(events.TURBINE_IGNITION_SWITCH_SET1, "TURBINE_IGNITION_SWITCH_SET1");
                    simconnect2020.MapClientEventToSimEvent(events.TURBINE_IGNITION_SWITCH_SET2, "TURBINE_IGNITION_SWITCH_SET2");
                    // The fuel selector events take the selector position as their data value, one
                    // event for each selector.
                    simconnect2020.MapClientEventToSimEvent(events.FUEL_SELECTOR_SET, "FUEL_SELECTOR_SET");
                    simconnect2020.MapClientEventToSimEvent(events.FUEL_SELECTOR_2_SET, "FUEL_SELECTOR_2_SET");
                    // The radio _HZ events carry the frequency in hertz, while the matching
                    // frequency variables below are read in MHz. A COM standby read back as 122.8
                    // therefore corresponds to a value of 122800000 when set through these events.
                    simconnect2020.MapClientEventToSimEvent(events.COM_STBY_RADIO_SET_HZ, "COM_STBY_RADIO_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.COM_RADIO_SET_HZ, "COM_RADIO_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.COM2_STBY_RADIO_SET_HZ, "COM2_STBY_RADIO_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.COM2_RADIO_SET_HZ, "COM2_RADIO_SET_HZ");
                    // NAV radios follow the same active and standby split as COM, with standby and
                    // active set independently rather than by a swap event.
                    simconnect2020.MapClientEventToSimEvent(events.NAV1_STBY_SET_HZ, "NAV1_STBY_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.NAV1_RADIO_SET_HZ, "NAV1_RADIO_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.NAV2_STBY_SET_HZ, "NAV2_STBY_SET_HZ");
                    simconnect2020.MapClientEventToSimEvent(events.NAV2_RADIO_SET_HZ, "NAV2_RADIO_SET_HZ");
                    // The autopilot mode events from AP_MASTER through FLIGHT_LEVEL_CHANGE are
                    // sent without data. Each one's effect shows up in the matching AUTOPILOT ...
                    // LOCK, HOLD or ACTIVE flags read into DevicesData.
                    simconnect2020.MapClientEventToSimEvent(events.AP_MASTER, "AP_MASTER");
                    simconnect2020.MapClientEventToSimEvent(events.YAW_DAMPER_TOGGLE, "YAW_DAMPER_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.TOGGLE_FLIGHT_DIRECTOR, "TOGGLE_FLIGHT_DIRECTOR");
                    simconnect2020.MapClientEventToSimEvent(events.AUTO_THROTTLE_TO_GA, "AUTO_THROTTLE_TO_GA");
                    simconnect2020.MapClientEventToSimEvent(events.AP_HDG_HOLD, "AP_HDG_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.AP_NAV1_HOLD, "AP_NAV1_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.AP_APR_HOLD, "AP_APR_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.AP_ALT_HOLD, "AP_ALT_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.AP_VS_HOLD, "AP_VS_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.AP_BC_HOLD, "AP_BC_HOLD");
                    simconnect2020.MapClientEventToSimEvent(events.FLIGHT_LEVEL_CHANGE, "FLIGHT_LEVEL_CHANGE");
                    // Vertical speed increment and decrement step the target. The resulting value
                    // is read back through AUTOPILOT VERTICAL HOLD VAR in feet per minute.
                    simconnect2020.MapClientEventToSimEvent(events.AP_VS_VAR_INC, "AP_VS_VAR_INC");
                    simconnect2020.MapClientEventToSimEvent(events.AP_VS_VAR_DEC, "AP_VS_VAR_DEC");
                    // XPNDR_SET takes the squawk code as its data value. The current code and mode
                    // are read back as TRANSPONDER CODE:1 and TRANSPONDER STATE:1.
                    simconnect2020.MapClientEventToSimEvent(events.XPNDR_SET, "XPNDR_SET");
                    simconnect2020.MapClientEventToSimEvent(events.ADF_ACTIVE_SET, "ADF_ACTIVE_SET");
                    simconnect2020.MapClientEventToSimEvent(events.ADF_STBY_SET, "ADF_STBY_SET");
                    // The ident and sound toggles have no value, so repeated presses alternate
                    // state. Their current state returns through the SOUND, MARKER and COM
                    // TRANSMIT/RECEIVE flags in DevicesData.
                    simconnect2020.MapClientEventToSimEvent(events.RADIO_DME1_IDENT_TOGGLE, "RADIO_DME1_IDENT_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.MARKER_SOUND_TOGGLE, "MARKER_SOUND_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.COM1_TRANSMIT_SELECT, "COM1_TRANSMIT_SELECT");
                    simconnect2020.MapClientEventToSimEvent(events.COM2_TRANSMIT_SELECT, "COM2_TRANSMIT_SELECT");
                    simconnect2020.MapClientEventToSimEvent(events.RADIO_VOR1_IDENT_TOGGLE, "RADIO_VOR1_IDENT_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.RADIO_VOR2_IDENT_TOGGLE, "RADIO_VOR2_IDENT_TOGGLE");
                    simconnect2020.MapClientEventToSimEvent(events.RADIO_ADF_IDENT_TOGGLE, "RADIO_ADF_IDENT_TOGGLE");
                    // HEADING_BUG_SET and AP_ALT_VAR_SET_ENGLISH set absolute targets. Their
                    // current values return as AUTOPILOT HEADING LOCK DIR in degrees and AUTOPILOT
                    // ALTITUDE LOCK VAR in feet.
                    simconnect2020.MapClientEventToSimEvent(events.HEADING_BUG_SET, "HEADING_BUG_SET");
                    simconnect2020.MapClientEventToSimEvent(events.AP_ALT_VAR_SET_ENGLISH, "AP_ALT_VAR_SET_ENGLISH");
                    simconnect2020.MapClientEventToSimEvent(events.BAROMETRIC_STD_PRESSURE, "BAROMETRIC_STD_PRESSURE");
                    // VOR1_SET and VOR2_SET take a course. It is read back as NAV OBS:1 and NAV
                    // OBS:2 in degrees.
                    simconnect2020.MapClientEventToSimEvent(events.VOR1_SET, "VOR1_SET");
                    simconnect2020.MapClientEventToSimEvent(events.VOR2_SET, "VOR2_SET");
                    simconnect2020.MapClientEventToSimEvent(events.GYRO_DRIFT_SET, "GYRO_DRIFT_SET");
                    // KOHLSMAN_SET sets the altimeter setting, which returns as KOHLSMAN SETTING
                    // HG:1 in inHg, for example 29.92.
                    simconnect2020.MapClientEventToSimEvent(events.KOHLSMAN_SET, "KOHLSMAN_SET");
                    // Battery and anti-ice use _SET events, so a switch position maps to a
                    // definite on or off value rather than a toggle.
                    simconnect2020.MapClientEventToSimEvent(events.BATTERY1_SET, "BATTERY1_SET");
                    simconnect2020.MapClientEventToSimEvent(events.BATTERY2_SET, "BATTERY2_SET");
                    simconnect2020.MapClientEventToSimEvent(events.ANTI_ICE_SET, "ANTI_ICE_SET");
                    // The shutoff valve has separate on and off events. Its state is read back
                    // through the SHUTOFF_VALVE_PULLED definition below.
                    simconnect2020.MapClientEventToSimEvent(events.SHUTOFF_VALVE_ON, "SHUTOFF_VALVE_ON");
                    simconnect2020.MapClientEventToSimEvent(events.SHUTOFF_VALVE_OFF, "SHUTOFF_VALVE_OFF");
                    // Throttle and condition lever _SET events carry a lever value per engine, so
                    // a two-engine quadrant uses both the 1 and 2 IDs.
                    simconnect2020.MapClientEventToSimEvent(events.THROTTLE1_SET, "THROTTLE1_SET");
                    simconnect2020.MapClientEventToSimEvent(events.THROTTLE2_SET, "THROTTLE2_SET");
                    // Two IDs ending in _TOGGLE are bound to the separate PAUSE_ON and PAUSE_OFF
                    // events. The pause direction therefore depends on which ID is sent, not on
                    // the current pause state.
                    simconnect2020.MapClientEventToSimEvent(events.PAUSEON_TOGGLE, "PAUSE_ON");
                    simconnect2020.MapClientEventToSimEvent(events.PAUSEOFF_TOGGLE, "PAUSE_OFF");
                    simconnect2020.MapClientEventToSimEvent(events.CONDITION_LEVER_1_SET, "CONDITION_LEVER_1_SET");
                    simconnect2020.MapClientEventToSimEvent(events.CONDITION_LEVER_2_SET, "CONDITION_LEVER_2_SET");
                    // Screenshot, exit and next-view are one-shot commands with no read-back
                    // value.
                    simconnect2020.MapClientEventToSimEvent(events.CAPTURE_SCREENSHOT, "CAPTURE_SCREENSHOT");
                    // EXIT is bound like any other event, so sending its ID from the hardware goes
                    // straight to the simulator event with no confirmation step here.
                    simconnect2020.MapClientEventToSimEvent(events.EXIT, "EXIT");
                    // NEXT_VIEW cycles views. CAMERA STATE, read into DevicesData and as
                    // CAMERA_VIEW, reports the resulting camera.
                    simconnect2020.MapClientEventToSimEvent(events.NEXT_VIEW, "NEXT_VIEW");

                    // The helpers receive the same connection and add their mappings to it. A
                    // COMException thrown inside them jumps to the catch below and skips every
                    // data definition that follows.
                    MapSimconnectEvents.doMapSimconnectFS2020AudioPanelEvents(simconnect2020);
                    MapSimconnectEvents.doMapSimconnectEventsCustom(simconnect2020);

                    /// define a data structure
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "Title", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Each AddToDataDefinition call on DevicesData appends the next field,
                    // starting with the Title string above. The registered DevicesData struct must
                    // declare fields in exactly this order: a 256-character string for each
                    // STRING256 entry and a double for each FLOAT64 entry. A variable listed twice
                    // takes two slots. Inserting, removing or moving a line here shifts every
                    // later field and garbles the data unless the struct changes to match.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "MAGNETIC COMPASS", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Variables read in "bool" units arrive as doubles of 0.0 or 1.0 because the
                    // requested type is FLOAT64.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL MASTER BATTERY:1", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG MASTER ALTERNATOR", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AVIONICS MASTER SWITCH", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Main bus voltage is read in volts. The same variable appears again later in
                    // this definition and fills its own separate field there.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL MAIN BUS VOLTAGE", "Volts", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // "Percent over 100" returns a fraction, so a lever at 75 percent arrives as
                    // 0.75 rather than 75.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Brake, rudder, aileron and elevator positions use the "Position" unit. These
                    // reads show the surfaces to the hardware and are separate from the axis
                    // events mapped above.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "BRAKE LEFT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "BRAKE RIGHT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Elevator trim position is in radians, so a reading of 0.1 is about 5.7
                    // degrees. ELEVATOR TRIM INDICATOR on the next line gives the same trim in the
                    // "Position" unit.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELEVATOR TRIM INDICATOR", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Rudder and aileron trim are fractions in "Percent over 100", unlike elevator
                    // trim in radians, so each needs its own scaling on the hardware side.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RUDDER TRIM PCT", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AILERON TRIM PCT", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Autopilot master arrives here as a double, but the standalone
                    // AutopilotMaster definition reads the same variable as INT32.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT MASTER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "SPEAKER ACTIVE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "MARKER BEACON TEST MUTE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "MARKER BEACON SENSITIVITY HIGH", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "DME SOUND", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV SOUND:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ADF SOUND:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV SOUND:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM TRANSMIT:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM RECEIVE:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM TRANSMIT:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM RECEIVE:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // LOCAL TIME is in seconds, so 14:30 local reads as 52200.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "LOCAL TIME", "Seconds", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Magneto and fuel pump flags are read per engine with the :1 and :2 index. On
                    // a single-engine aircraft the :2 slots are still present in the struct.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RECIP ENG LEFT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RECIP ENG RIGHT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RECIP ENG LEFT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "RECIP ENG RIGHT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG FUEL PUMP ON:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG FUEL PUMP ON:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PITOT HEAT", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PROP DEICE SWITCH:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PROP SYNC ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The number of flap handle positions is read next to the current handle
                    // index, so the hardware can tell how far along its range the index is.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "FLAPS NUM HANDLE POSITIONS", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG MASTER ALTERNATOR:1", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG MASTER ALTERNATOR:2", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "BRAKE PARKING INDICATOR", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ENGINE TYPE and NUMBER OF ENGINES come back as numbers in doubles. Any use
                    // of them as an enum or count needs a conversion from double.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ENGINE TYPE", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PANEL AUTO FEATHER SWITCH:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NUMBER OF ENGINES", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Gear extension is read per leg as a fraction, for example 0.5 for half
                    // extended.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GEAR CENTER POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GEAR RIGHT POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GEAR LEFT POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // COM and NAV frequencies are read in MHz, for example 118.0, while the _HZ
                    // set events expect hertz.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "COM ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The altitude target in feet is also defined on its own under
                    // AUTOPILOT_ALTITUDE_LOCK_VAR further down.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE LOCK VAR", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // DME distance is in nautical miles and DME speed is in knots, per NAV
                    // receiver.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV DME:1", "Nautical miles", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV DMESPEED:1", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV DME:2", "Nautical miles", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV DMESPEED:2", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV OBS:1", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "NAV OBS:2", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Heading is read twice, once as the gyro heading and once as the magnetic
                    // heading, each in degrees.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PLANE HEADING DEGREES GYRO", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PLANE HEADING DEGREES MAGNETIC", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "KOHLSMAN SETTING HG:1", "inHg", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Transponder code and state are read as "Enum" into doubles, so they need
                    // conversion before display.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "TRANSPONDER CODE:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "TRANSPONDER STATE:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ADF frequencies use hertz here, unlike the MHz used for COM and NAV.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ADF ACTIVE FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The autopilot flags that follow are the read-back side of the autopilot
                    // events mapped above.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT YAW DAMPER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT FLIGHT DIRECTOR ACTIVE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE ARM", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT BACKCOURSE HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT GLIDESLOPE HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT HEADING LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The heading bug reads in degrees and pairs with HEADING_BUG_SET.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT HEADING LOCK DIR", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT VERTICAL HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT AIRSPEED HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT FLIGHT LEVEL CHANGE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The vertical speed target reads in feet per minute, so a 500 fpm climb
                    // arrives as 500.0.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT VERTICAL HOLD VAR", "feet/minute", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The marker beacon flags are 0.0 or 1.0 depending on which marker is being
                    // received.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "AUTOPILOT NAV1 LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Oil and fuel pressures are in psi, per engine.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ENG OIL PRESSURE:1", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ENG OIL PRESSURE:2", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG FUEL PRESSURE:1", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GENERAL ENG FUEL PRESSURE:2", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // This second main bus voltage entry gets its own field in the struct after
                    // the fuel pressures, apart from the earlier one.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL MAIN BUS VOLTAGE", "Volts", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:1", "Amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:2", "Amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Suction is in inHg and selected fuel quantity is in gallons.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "SUCTION PRESSURE", "inHg", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "FUEL SELECTED QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Altitude is read in feet.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "PLANE ALTITUDE", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The retractable flag lets the hardware tell fixed gear from gear whose
                    // position and handle state below are meaningful.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "IS GEAR RETRACTABLE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GEAR POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Both alternator current variables appear again here in lower-case units and
                    // take two more struct fields after GEAR HANDLE POSITION.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:1", "amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:2", "amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // CAMERA STATE and THROTTLE LOWER LIMIT are raw numbers.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "CAMERA STATE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "THROTTLE LOWER LIMIT", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ATC MODEL is the last field, so the struct must end with a second
                    // 256-character string after all the doubles.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.DevicesData, "ATC MODEL", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // ThrottlesMixturesPropsTrims Data
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Throttle1, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The definitions from here on each hold one variable under their own ID, even
                    // where DevicesData reads the same variable. A single value can then be
                    // requested or set by its own ID without going through the large struct.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Throttle2, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Mixture1, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Mixture2, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Propeller1, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Propeller2, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.LeftBrake, "BRAKE LEFT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.RightBrake, "BRAKE RIGHT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Rudder, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Primary control surfaces each get their own single-variable definition,
                    // matching the position reads in DevicesData.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Aileron, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Elevator, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Like its DevicesData counterpart, this trim definition is in radians, so any
                    // value written through it must be in radians too.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.ElevatorTrim, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.RudderTrim, "RUDDER TRIM PCT", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                    // AutopilotState Data
                    simconnect2020.AddToDataDefinition(DEFINITIONS.AutopilotMaster, "AUTOPILOT MASTER", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);

                    // Battery Data
                    simconnect2020.AddToDataDefinition(DEFINITIONS.BatterySwitch, "ELECTRICAL MASTER BATTERY", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                    // Engine Start Data
                    simconnect2020.AddToDataDefinition(DEFINITIONS.MagnetoLeftEngineLeftSwitch, "RECIP ENG LEFT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Each single-variable definition here is one double, except AutopilotMaster
                    // above, which is INT32. Any value or struct used with that ID must be a
                    // 32-bit integer, not a double.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.MagnetoRightEngineLeftSwitch, "RECIP ENG RIGHT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.MagnetoLeftEngineRightSwitch, "RECIP ENG LEFT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.MagnetoRightEngineRightSwitch, "RECIP ENG RIGHT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Starter flags are defined per engine with :1 and :2. These starters are not
                    // part of DevicesData.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.LeftEngineStart, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.RightEngineStart, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Lights Data
                    simconnect2020.AddToDataDefinition(DEFINITIONS.BeaconLights, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Each light has its own definition holding one 0.0 or 1.0 value.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.LandingLights, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.TaxiLights, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.NavLights, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.StrobeLights, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnect2020.AddToDataDefinition(DEFINITIONS.RecognLights, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // LandingGear
                    simconnect2020.AddToDataDefinition(DEFINITIONS.LandingGear, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Flaps
                    simconnect2020.AddToDataDefinition(DEFINITIONS.Flaps, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // FLAPS HANDLE PERCENT uses "Percent", not "Percent over 100", so half flaps
                    // reads as 50 rather than 0.5.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.FlapsPercentExtended, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // CowlFlaps
                    simconnect2020.AddToDataDefinition(DEFINITIONS.CowlFlapsLeft, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Cowl flap positions also use "Percent", in the range 0 to 100, one per
                    // engine.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.CowlFlapsRight, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Panel
                    simconnect2020.AddToDataDefinition(DEFINITIONS.PanelLight, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Transponder
                    simconnect2020.AddToDataDefinition(DEFINITIONS.TransponderMode, "TRANSPONDER STATE:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    //EngineType
                    simconnect2020.AddToDataDefinition(DEFINITIONS.ENGINE_CONTROL_SELECT, "ENGINE CONTROL SELECT", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The shutoff valve state pairs with the SHUTOFF_VALVE_ON and OFF events
                    // mapped above.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.SHUTOFF_VALVE_PULLED, "SHUTOFF VALVE PULLED", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // This repeats the DevicesData altitude target in feet under its own ID.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.AUTOPILOT_ALTITUDE_LOCK_VAR, "AUTOPILOT ALTITUDE LOCK VAR", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // CAMERA_VIEW is the last definition made before the struct registration.
                    simconnect2020.AddToDataDefinition(DEFINITIONS.CAMERA_VIEW, "CAMERA STATE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    /// register the structure
                    simconnect2020.RegisterDataDefineStruct<DevicesData>(DEFINITIONS.DevicesData);
                    // The struct is registered above only after every DevicesData field has been
                    // added, so the wrapper knows which type to unmarshal replies into. The
                    // by-type handler then receives replies for the DevicesData layout.
                    simconnect2020.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(simconnect_OnRecvSimobjectDataBytype);
                    // This method issues no request. Both handlers fire only for replies to
                    // RequestDataOnSimObjectType or RequestDataOnSimObject calls on this
                    // connection.
                    simconnect2020.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);
                }
            }
            catch (COMException)
            {
                // Only COMException is caught, so other exception types leave the method. Outside
                // devMode a COMException is swallowed without changing any state.
                if (devMode)
                {
                    // In devMode a failed setup marks the game as not connected.
                    gameConnected = false;
                    // It also sets recentExceptionTimeout to 2. Both fields are members of the
                    // class, not locals.
                    recentExceptionTimeout = 2;
                }
            }
        }

    }
}
