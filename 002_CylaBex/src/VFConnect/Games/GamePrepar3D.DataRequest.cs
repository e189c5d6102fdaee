/*
 * Prepares a SimConnect session with Prepar3D so home-cockpit devices can send commands to the
 * simulator and read its state back. initDataRequest does nothing unless the simconnectP3D session
 * object exists. When it does exist, it hooks the open, quit and exception messages, then binds
 * each client event ID to a named simulator event. It then appends simulator variables to data
 * definitions, registers the DevicesData struct against the large combined definition, and finally
 * hooks the two object-data handlers. The field order of the DevicesData definition is a contract
 * with that struct, so the two must change together.
 */
using System;
using VFConnect.Models;
using System.Net.Sockets;
using CylaBex.VFConnect.Models;
using LockheedMartin.Prepar3D.SimConnect;
using System.Runtime.InteropServices;
using Avalonia.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VFConnect.Games
{
    public partial class GamePrepar3D : VFConnectGame, IDisposable
    {
        /// <summary>
        /// Does all SimConnect wiring in one pass and returns nothing; results arrive later through
        /// the handlers it hooks. Handlers are appended with +=, so every extra call adds another
        /// subscription and each message would then be handled once per call. Running it once per
        /// SimConnect object keeps handling single. A repeat call would also append the same
        /// variables a second time to definitions that already hold them.
        /// </summary>
        private void initDataRequest()
        {
            // Only COMException is caught below, which is how the managed SimConnect wrapper
            // reports a failed call; any other exception type leaves this method to its caller. A
            // COM failure part way through ends setup at that point. Mappings and fields already
            // sent stay registered, while every later step, including the struct registration and
            // the data handlers, never happens.
            try
            {
                // listen to connect and quit msgs
                if (simconnectP3D != null)
                {

                    // A null simconnectP3D makes the whole method a silent no-op, so the session
                    // must be created before this runs. The open, quit and exception handlers are
                    // hooked before anything else. SimConnect raises them only while the caller
                    // pumps ReceiveMessage, so they are in place before any reply to the requests
                    // below can be dispatched.
                    simconnectP3D.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                    // simconnect_OnRecvQuit receives the simulator's quit notice. Hooking it next
                    // to the open handler means both ends of the session's life reach this class.
                    simconnectP3D.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                    // SimConnect rejects a bad event name or an unknown variable asynchronously:
                    // the call below returns without throwing, and the error arrives later as an
                    // exception message. Such problems therefore surface in
                    // simconnect_OnRecvException, not in the catch block at the end.
                    simconnectP3D.OnRecvException += new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException);

                    // - standard events
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_RIGHT, "VIEW_RIGHT");
                    // Each MapClientEventToSimEvent call binds a value of the events enum to a
                    // simulator event name. The string, not the enum member's name, decides what
                    // the simulator does when that ID is transmitted. Mapping the same client ID
                    // twice is reported back through the exception handler, so each enum value
                    // should be mapped once.
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_LEFT, "VIEW_LEFT");
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_FORWARD, "VIEW_FORWARD");
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_REAR, "VIEW_REAR");
                    simconnectP3D.MapClientEventToSimEvent(events.EYEPOINT_RESET, "EYEPOINT_RESET");
                    simconnectP3D.MapClientEventToSimEvent(events.PAN_RESET, "PAN_RESET");

                    // Trim has step events (UP/DN, LEFT/RIGHT) and absolute SET events. The SET
                    // variants carry a value supplied when the event is transmitted, while the
                    // step events nudge trim by the simulator's own increment. Trim position is
                    // read back through both DevicesData and the ElevatorTrim and RudderTrim
                    // definitions.
                    simconnectP3D.MapClientEventToSimEvent(events.ELEV_TRIM_UP, "ELEV_TRIM_UP");
                    simconnectP3D.MapClientEventToSimEvent(events.ELEV_TRIM_DN, "ELEV_TRIM_DN");
                    simconnectP3D.MapClientEventToSimEvent(events.ELEVATOR_TRIM_SET, "ELEVATOR_TRIM_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.RUDDER_TRIM_LEFT, "RUDDER_TRIM_LEFT");
                    simconnectP3D.MapClientEventToSimEvent(events.RUDDER_TRIM_RIGHT, "RUDDER_TRIM_RIGHT");
                    simconnectP3D.MapClientEventToSimEvent(events.RUDDER_TRIM_SET, "RUDDER_TRIM_SET");

                    // The TOGGLE_ events flip whatever state the simulator currently holds rather
                    // than setting a value. A two-position hardware switch that sends them stays
                    // in step with the panel only if the current state is read back. The matching
                    // variables, such as AVIONICS MASTER SWITCH, GENERAL ENG FUEL PUMP ON, PITOT
                    // HEAT and PROP DEICE SWITCH, are all part of DevicesData.
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_AVIONICS_MASTER, "TOGGLE_AVIONICS_MASTER");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_ELECT_FUEL_PUMP1, "TOGGLE_ELECT_FUEL_PUMP1");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_ELECT_FUEL_PUMP2, "TOGGLE_ELECT_FUEL_PUMP2");
                    simconnectP3D.MapClientEventToSimEvent(events.PITOT_HEAT_TOGGLE, "PITOT_HEAT_TOGGLE");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_PROPELLER_DEICE, "TOGGLE_PROPELLER_DEICE");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_PROPELLER_SYNC, "TOGGLE_PROPELLER_SYNC");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_AUTOFEATHER_ARM, "TOGGLE_AUTOFEATHER_ARM");
                    // TURBINE_IGNITION_SWITCH_SET is a SET event among toggles, so it takes a
                    // value at transmit time instead of flipping state.
                    simconnectP3D.MapClientEventToSimEvent(events.TURBINE_IGNITION_SWITCH_SET, "TURBINE_IGNITION_SWITCH_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_ALTERNATOR1, "TOGGLE_ALTERNATOR1");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_ALTERNATOR2, "TOGGLE_ALTERNATOR2");
                    // PARKING_BRAKES toggles. The resulting state is read as BRAKE PARKING
                    // POSITION in both DevicesData and the ParkingBrake definition.
                    simconnectP3D.MapClientEventToSimEvent(events.PARKING_BRAKES, "PARKING_BRAKES");
                    // The radio, transponder, ADF, heading-bug, altitude and VOR events ending in
                    // _SET take a data value at transmit time. For radio frequencies the simulator
                    // expects its own packed encoding, not the MHz double that the FREQUENCY
                    // variables in DevicesData return. A value read back from the record must
                    // therefore be converted before it is sent in one of these events.
                    simconnectP3D.MapClientEventToSimEvent(events.COM_STBY_RADIO_SET, "COM_STBY_RADIO_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.COM_RADIO_SET, "COM_RADIO_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.COM2_STBY_RADIO_SET, "COM2_STBY_RADIO_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.COM2_RADIO_SET, "COM2_RADIO_SET");
                    // Each NAV radio has a standby and an active setter, mirroring the NAV STANDBY
                    // FREQUENCY and NAV ACTIVE FREQUENCY pairs read below.
                    simconnectP3D.MapClientEventToSimEvent(events.NAV1_STBY_SET, "NAV1_STBY_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.NAV1_RADIO_SET, "NAV1_RADIO_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.NAV2_STBY_SET, "NAV2_STBY_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.NAV2_RADIO_SET, "NAV2_RADIO_SET");
                    // AP_MASTER toggles the autopilot. Its state comes back as AUTOPILOT MASTER,
                    // the one INT32 field in DevicesData.
                    simconnectP3D.MapClientEventToSimEvent(events.AP_MASTER, "AP_MASTER");
                    simconnectP3D.MapClientEventToSimEvent(events.YAW_DAMPER_TOGGLE, "YAW_DAMPER_TOGGLE");
                    simconnectP3D.MapClientEventToSimEvent(events.TOGGLE_FLIGHT_DIRECTOR, "TOGGLE_FLIGHT_DIRECTOR");
                    simconnectP3D.MapClientEventToSimEvent(events.AUTO_THROTTLE_TO_GA, "AUTO_THROTTLE_TO_GA");
                    // The hold events toggle individual autopilot modes. Their states come back as
                    // the AUTOPILOT ... LOCK and HOLD flags in DevicesData, each read as 1.0 or
                    // 0.0.
                    simconnectP3D.MapClientEventToSimEvent(events.AP_HDG_HOLD, "AP_HDG_HOLD");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_NAV1_HOLD, "AP_NAV1_HOLD");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_APR_HOLD, "AP_APR_HOLD");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_ALT_HOLD, "AP_ALT_HOLD");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_VS_HOLD, "AP_VS_HOLD");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_BC_HOLD, "AP_BC_HOLD");
                    // The vertical-speed increment and decrement events move the target by the
                    // simulator's step. The result is read as AUTOPILOT VERTICAL HOLD VAR in feet
                    // per minute.
                    simconnectP3D.MapClientEventToSimEvent(events.AP_VS_VAR_INC, "AP_VS_VAR_INC");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_VS_VAR_DEC, "AP_VS_VAR_DEC");
                    simconnectP3D.MapClientEventToSimEvent(events.XPNDR_SET, "XPNDR_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.ADF_SET, "ADF_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.HEADING_BUG_SET, "HEADING_BUG_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.AP_ALT_VAR_SET_ENGLISH, "AP_ALT_VAR_SET_ENGLISH");
                    // VOR1_SET and VOR2_SET act on the course selectors that come back as NAV
                    // OBS:1 and NAV OBS:2 in degrees.
                    simconnectP3D.MapClientEventToSimEvent(events.VOR1_SET, "VOR1_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.VOR2_SET, "VOR2_SET");
                    // Both PLANE HEADING DEGREES GYRO and PLANE HEADING DEGREES MAGNETIC are read
                    // below, so the gyro's offset from magnetic heading can be seen next to this
                    // drift setter.
                    simconnectP3D.MapClientEventToSimEvent(events.GYRO_DRIFT_SET, "GYRO_DRIFT_SET");
                    // The altimeter setting comes back as KOHLSMAN SETTING HG in inches of
                    // mercury, for example 29.92.
                    simconnectP3D.MapClientEventToSimEvent(events.KOHLSMAN_SET, "KOHLSMAN_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.ANTI_ICE_SET, "ANTI_ICE_SET");
                    // The client IDs here are named PAUSEON_TOGGLE, PAUSEOFF_TOGGLE and
                    // PAUSE_TOGGLE, but they are bound to PAUSE_ON, PAUSE_OFF and PAUSE_SET.
                    // Sending PAUSEON_TOGGLE therefore pauses rather than toggles, and
                    // PAUSE_TOGGLE sets pause from the value sent with it.
                    simconnectP3D.MapClientEventToSimEvent(events.PAUSEON_TOGGLE, "PAUSE_ON");
                    simconnectP3D.MapClientEventToSimEvent(events.PAUSEOFF_TOGGLE, "PAUSE_OFF");
                    simconnectP3D.MapClientEventToSimEvent(events.PAUSE_TOGGLE, "PAUSE_SET");
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_VIRTUAL_COCKPIT_FORWARD, "VIEW_VIRTUAL_COCKPIT_FORWARD");
                    // VIEW_MODE and NEXT_VIEW change the camera. The simulator's resulting view is
                    // read back as CAMERA STATE, the second-to-last field of DevicesData.
                    simconnectP3D.MapClientEventToSimEvent(events.VIEW_MODE, "VIEW_MODE");
                    simconnectP3D.MapClientEventToSimEvent(events.CAPTURE_SCREENSHOT, "CAPTURE_SCREENSHOT");
                    // The client ID RELOAD_AIRCRAFT is bound to the simulator event
                    // RELOAD_USER_AIRCRAFT. The names differ, and only the string matters to the
                    // simulator.
                    simconnectP3D.MapClientEventToSimEvent(events.RELOAD_AIRCRAFT, "RELOAD_USER_AIRCRAFT");
                    // EXIT closes the simulator itself. The session's end then arrives through the
                    // quit handler hooked above.
                    simconnectP3D.MapClientEventToSimEvent(events.EXIT, "EXIT");
                    simconnectP3D.MapClientEventToSimEvent(events.NEXT_VIEW, "NEXT_VIEW");

                    // The audio-panel events are mapped by a helper on the same connection object.
                    // Their client IDs share this connection's ID space with the events enum, so
                    // the two sets have to stay distinct. The helper runs before any data
                    // definition, so a COMException inside it skips all of the variable setup that
                    // follows.
                    CylaBex.VFConnect.Models.MapSimconnectEvents.doMapSimconnectP3DAudioPanelEvents(simconnectP3D);

                     //setup simvar structure
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "Title", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // DevicesData starts with the Title string added just above. SimConnect
                    // appends fields in call order, and the struct registration further down maps
                    // that order onto the DevicesData struct's sequential layout. Inserting,
                    // removing or reordering any entry from Title through THROTTLE LOWER LIMIT
                    // therefore shifts every later value into the wrong struct field. Title is
                    // STRING256, so its struct field must be a fixed 256-character string.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "MAGNETIC COMPASS", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // A variable in Bool units requested as FLOAT64 comes back as 1.0 or 0.0. The
                    // struct therefore holds switch states as doubles, not bools.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL MASTER BATTERY", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG MASTER ALTERNATOR:1", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AVIONICS MASTER SWITCH", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ELECTRICAL MAIN BUS VOLTAGE is added here and again further down. Each call
                    // appends its own slot, so the struct needs a double at both positions, and
                    // the two slots carry the same reading.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL MAIN BUS VOLTAGE", "Volts", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Percent over 100 scales a lever to the range 0.0 to 1.0: a throttle at three
                    // quarters reads 0.75. The plain Percent unit, used later for GEAR HANDLE
                    // POSITION and THROTTLE LOWER LIMIT, gives 0 to 100 instead.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The brake, rudder, aileron and elevator positions use the Position unit, a
                    // scale of its own rather than the 0.0 to 1.0 range of Percent over 100. Any
                    // device mapping must scale these separately from the lever values above.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "BRAKE LEFT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "BRAKE RIGHT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Elevator trim is read twice in different forms: the surface angle in radians
                    // and the cockpit indicator in Position units.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELEVATOR TRIM INDICATOR", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RUDDER TRIM PCT", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // AUTOPILOT MASTER is the only INT32 in the record, so its struct field must
                    // be a 4-byte int. SimConnect sends the values packed with no padding, so the
                    // next double must sit directly after those 4 bytes in the struct layout.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT MASTER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The ADF, DME, marker and NAV sound flags report which audio sources are
                    // selected, as 1.0 or 0.0. They pair with the audio-panel events mapped by the
                    // helper above.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ADF SOUND:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "DME SOUND", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "MARKER SOUND", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV SOUND:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV SOUND:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // COM TRANSMIT:1 and :2 report which COM radio is selected for transmit, and
                    // COM RECEIVE ALL reports whether both are heard.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM TRANSMIT:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM TRANSMIT:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM RECEIVE ALL", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // LOCAL TIME is seconds since local midnight: 14:30:00 reads as 14.5 × 3600 =
                    // 52200.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "LOCAL TIME", "Seconds", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // In the magneto variables the index names the engine and LEFT or RIGHT names
                    // the magneto. RECIP ENG RIGHT MAGNETO:1 is therefore engine one's right
                    // magneto.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RECIP ENG LEFT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RECIP ENG RIGHT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RECIP ENG LEFT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "RECIP ENG RIGHT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG FUEL PUMP ON:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG FUEL PUMP ON:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PITOT HEAT", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PROP DEICE SWITCH:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PROP SYNC ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // FLAPS NUM HANDLE POSITIONS and FLAPS HANDLE INDEX are read side by side, so
                    // a flap lever's index can be compared against the detent count of the loaded
                    // aircraft. The index is also read alone through the Flaps definition.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "FLAPS NUM HANDLE POSITIONS", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ENGINE TYPE is an enumeration delivered as a double. Comparing it against
                    // whole numbers works because the value arrives as an exact integer in
                    // floating point.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ENGINE TYPE", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PANEL AUTO FEATHER SWITCH:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // NUMBER OF ENGINES tells which of the :1 and :2 variable pairs in this record
                    // describe engines the loaded aircraft actually has.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NUMBER OF ENGINES", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Each gear leg reports its extension from 0.0 to 1.0, so a leg halfway
                    // through its travel reads 0.5.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GEAR CENTER POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GEAR RIGHT POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GEAR LEFT POSITION", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Radio frequencies arrive as MHz doubles, for example 122.8 for a COM
                    // channel. They are not in the packed form the _SET events above expect.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "COM ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The altitude the autopilot holds, in feet. It pairs with
                    // AP_ALT_VAR_SET_ENGLISH, which sets it.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE LOCK VAR", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // DME distance in nautical miles and DME ground speed in knots, one pair for
                    // each NAV receiver.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV DME:1", "Nautical miles", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV DMESPEED:1", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV DME:2", "Nautical miles", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV DMESPEED:2", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV OBS:1", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "NAV OBS:2", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PLANE HEADING DEGREES GYRO", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PLANE HEADING DEGREES MAGNETIC", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Altimeter setting in inches of mercury. It pairs with KOHLSMAN_SET, which
                    // changes it.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "KOHLSMAN SETTING HG:1", "inHg", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Transponder code and state are read in Enum units as doubles and passed on
                    // as the simulator delivers them.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "TRANSPONDER CODE:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "TRANSPONDER STATE:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ADF frequencies come back in Hz, so a 350 kHz station reads as 350000.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ADF ACTIVE FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The autopilot mode flags below come back as 1.0 or 0.0, alongside the
                    // heading target in degrees and the vertical-speed target in feet per minute.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT YAW DAMPER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT FLIGHT DIRECTOR ACTIVE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT ALTITUDE ARM", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT BACKCOURSE HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT GLIDESLOPE HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT HEADING LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT HEADING LOCK DIR", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT VERTICAL HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT AIRSPEED HOLD", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT FLIGHT LEVEL CHANGE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT VERTICAL HOLD VAR", "feet/minute", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The inner, outer and middle marker flags go to 1.0 while the aircraft is
                    // over the matching marker beacon.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "AUTOPILOT NAV1 LOCK", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Oil and fuel pressures for engines one and two, in psi.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ENG OIL PRESSURE:1", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ENG OIL PRESSURE:2", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG FUEL PRESSURE:1", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GENERAL ENG FUEL PRESSURE:2", "psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // This is the second slot for ELECTRICAL MAIN BUS VOLTAGE in DevicesData.
                    // Because the struct is mapped by position, the field here must stay even
                    // though it repeats an earlier value.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL MAIN BUS VOLTAGE", "Volts", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // ELECTRICAL GENALT BUS AMPS:1 and :2 are also appended again after GEAR
                    // HANDLE POSITION, with amperes written in lower case. Each occurrence is its
                    // own struct slot, so the struct carries four fields for these two readings.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:1", "Amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:2", "Amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Suction in inches of mercury, selected fuel quantity in gallons and altitude
                    // in feet.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "SUCTION PRESSURE", "inHg", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "FUEL SELECTED QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "PLANE ALTITUDE", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "BRAKE PARKING POSITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // GEAR POSITION is an enumeration delivered as a double. GEAR HANDLE POSITION
                    // is read here in Percent, from 0 to 100, while the LandingGear definition
                    // reads the same variable as a Bool.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GEAR POSITION", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "GEAR HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:1", "amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "ELECTRICAL GENALT BUS AMPS:2", "amperes", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // CAMERA STATE reflects the view chosen through VIEW_MODE, NEXT_VIEW and the
                    // other view events. THROTTLE LOWER LIMIT after it is the last field of the
                    // DevicesData record.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "CAMERA STATE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.DevicesData, "THROTTLE LOWER LIMIT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Throttle Level.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Throttle1, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Starting with Throttle1 just above, each definition ID holds exactly one
                    // variable, so a call made with it carries a single double instead of the
                    // whole DevicesData record. Most of these variables are also present in
                    // DevicesData, so the same reading can come from either path.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Throttle2, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Mixture Level.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Mixture1, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Mixture2, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Propeller Level.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Propeller1, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Propeller2, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Brake Position.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LeftBrake, "BRAKE LEFT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Brake and control-surface positions use Position units, matching their
                    // counterparts in DevicesData.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RightBrake, "BRAKE RIGHT POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Rudder, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Aileron, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Elevator, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Elevator trim is in radians, while rudder trim is in Percent over 100. A
                    // value for one cannot be reused for the other without conversion.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.ElevatorTrim, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RudderTrim, "RUDDER TRIM PCT", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Autopilot Switch.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.AutopilotMaster, "AUTOPILOT MASTER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // Panel Switch Default.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LeftAlternator, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // LeftAlternator (just above) and LeftAlternatorSwitch both read GENERAL ENG
                    // GENERATOR ACTIVE:1, so they always report the same value. DevicesData
                    // instead reads GENERAL ENG MASTER ALTERNATOR:1.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LeftAlternatorSwitch, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RightAlternatorSwitch, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // BatterySwitch reads ELECTRICAL MASTER BATTERY, the same variable as the
                    // third DevicesData field.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.BatterySwitch, "ELECTRICAL MASTER BATTERY", "bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // RightAlternator reads the same GENERAL ENG GENERATOR ACTIVE:2 variable as
                    // RightAlternatorSwitch.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RightAlternator, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // In these definitions the engine index comes from the :1 or :2 suffix.
                    // MagnetoRightEngineLeftSwitch therefore reads the right magneto of engine
                    // one, not a magneto of the right engine.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.MagnetoLeftEngineLeftSwitch, "RECIP ENG LEFT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.MagnetoRightEngineLeftSwitch, "RECIP ENG RIGHT MAGNETO:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.MagnetoLeftEngineRightSwitch, "RECIP ENG LEFT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.MagnetoRightEngineRightSwitch, "RECIP ENG RIGHT MAGNETO:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The starter states for engines one and two come back as 1.0 or 0.0. They
                    // appear only in these single-value definitions, not in DevicesData.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LeftEngineStart, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RightEngineStart, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.ParkingBrake, "BRAKE PARKING POSITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // The light switches appear only in these single-value definitions, not in
                    // DevicesData. Each returns 1.0 when lit and 0.0 when off.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.BeaconLights, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LandingLights, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.TaxiLights, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.NavLights, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.StrobeLights, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.RecognLights, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // This reads GEAR HANDLE POSITION in Bool units, while DevicesData reads it in
                    // Percent. A handle at the 100 percent end reads 1.0 here and 100.0 in the
                    // record.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.LandingGear, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Flaps reads only the handle index. The detent count needed to scale it lives
                    // in DevicesData.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.Flaps, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Cowl flap positions use the plain Percent unit, so a half-open flap reads 50
                    // rather than 0.5.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.CowlFlapsLeft, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.CowlFlapsRight, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.PanelLight, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // Each engine's fuel tank selector is an enumeration delivered as a double.
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.FuelTankSelectorEngine1, "FUEL TANK SELECTOR:1", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simconnectP3D.AddToDataDefinition(GamePrepar3D.DEFINITIONS.FuelTankSelectorEngine2, "FUEL TANK SELECTOR:2", "Enum", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    // register structs
                    simconnectP3D.RegisterDataDefineStruct<GamePrepar3D.DevicesData>(GamePrepar3D.DEFINITIONS.DevicesData);

                    // catch simconnect data
                    simconnectP3D.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(simconnect_OnRecvSimobjectDataBytype);
                    // The struct registration just above covers only DevicesData, so that is the
                    // one definition whose replies are unmarshalled into GamePrepar3D.DevicesData.
                    // The by-type handler above receives replies to requests made by object type,
                    // and this one receives replies to requests made for a given object ID. Both
                    // are hooked last, so a COMException anywhere earlier leaves no data handlers
                    // attached.
                    simconnectP3D.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);
                }
            }
            catch (COMException)
            {
                if (devMode)
                {
                    // A failed setup marks the game as not connected, as GameFS2020 does.
                    gameConnected = false;
                    recentExceptionTimeout = 2;
                }
            }
        }
    }
}
