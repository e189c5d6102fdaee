/*
 * Declares the identifiers and memory layouts that this part of GameFS2020 uses to exchange data
 * with the simulator through SimConnect. DEFINITIONS supplies numeric data-definition IDs.
 * DevicesData is the packed record the simulator fills with one snapshot of aircraft state. The
 * events and groupIds enums supply the client event and group IDs for commands sent back to the
 * simulator. Every enum here numbers its members from zero in declaration order, and every struct
 * layout is positional, so position, not name, decides which number or value means what.
 */
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect;
using Timer = System.Timers.Timer;
using System.Net.Http;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Serialization;
using HidSharp;
using Avalonia.Controls;

namespace VFConnect.Games
{
    public partial class GameFS2020
    {
        /// <summary>
        /// Nested enum with no access modifier, so it is private to GameFS2020. Members are
        /// numbered from zero by position: DevicesData is 0, Throttle1 is 1, and CAMERA_VIEW, the
        /// last of 90 members, is 89. Inserting a member in the middle renumbers every member after
        /// it, so appending at the end is the only change that leaves existing numbers intact.
        /// </summary>
        enum DEFINITIONS
        {
            /// <summary>
            /// This member shares its name with the DevicesData struct below. The two do not clash,
            /// because the member is always reached through the DEFINITIONS scope and the struct is
            /// a type name.
            /// </summary>
            DevicesData,
            Throttle1,
            Throttle2,
            Mixture1,
            Mixture2,
            Propeller1,
            Propeller2,
            LeftBrake,
            RightBrake,
            Rudder,
            Aileron,
            Elevator,
            ElevatorTrim,
            ElevatorTrimIndicator,
            RudderTrim,
            AutopilotMaster,
            BatterySwitch,
            MagnetoLeftEngineLeftSwitch,
            MagnetoRightEngineLeftSwitch,
            MagnetoLeftEngineRightSwitch,
            MagnetoRightEngineRightSwitch,
            LeftEngineStart,
            RightEngineStart,
            BeaconLights,
            LandingLights,
            TaxiLights,
            NavLights,
            StrobeLights,
            RecognLights,
            LandingGear,
            Flaps,
            FlapsPercentExtended,
            CowlFlapsLeft,
            CowlFlapsRight,
            PanelLight,
            COM1Standbyfreq,
            COM1Activefreq,
            COM2Standbyfreq,
            COM2Activefreq,
            NAV1Standbyfreq,
            NAV1Activefreq,
            NAV2Standbyfreq,
            NAV2Activefreq,
            XPDR,
            TRANSPONDER_STATE,
            AUTOPILOT_ALTITUDE_LOCK_VAR,
            NAV_DME1,
            NAV_DMESPEED1,
            NAV_DME2,
            NAV_DMESPEED2,
            NAV_OBS1,
            NAV_OBS2,
            GYRO_DRIFT,
            PLANE_HEADING_DEGREES_MAGNETIC,
            KOHLSMAN_SETTING_HG,
            TRANSPONDER_CODE,
            ADF_STANDBY_FREQUENCY,
            ADF_ACTIVE_FREQUENCY,
            AUTOPILOT_YAW_DAMPER,
            AUTOPILOT_FLIGHT_DIRECTOR_ACTIVE,
            AUTOPILOT_ALTITUDE_LOCK,
            AUTOPILOT_ALTITUDE_ARM,
            AUTOPILOT_BACKCOURSE_HOLD,
            AUTOPILOT_GLIDESLOPE_HOLD,
            AUTOPILOT_HEADING_LOCK,
            AUTOPILOT_VERTICAL_HOLD,
            AUTOPILOT_AIRSPEED_HOLD,
            AUTOPILOT_FLIGHT_LEVEL_CHANGE,
            AUTOPILOT_VERTICAL_HOLD_VAR,
            INNER_MARKER,
            OUTER_MARKER,
            MIDDLE_MARKER,
            AUTOPILOT_NAV1_LOCK,
            ENG_OIL_PRESSURE1,
            ENG_OIL_PRESSURE2,
            GENERAL_ENG_FUEL_PRESSURE1,
            GENERAL_ENG_FUEL_PRESSURE2,
            ELECTRICAL_MAIN_BUS_VOLTAGE,
            ELECTRICAL_GENALT_BUS_AMPS1,
            ELECTRICAL_GENALT_BUS_AMPS2,
            SUCTION_PRESSURE,
            FUEL_SELECTED_QUANTITY,
            ALTITUDE,
            IS_GEAR_RETRACTABLE,
            GENALT1_AMPS,
            GENALT2_AMPS,
            TransponderMode,
            ENGINE_CONTROL_SELECT,
            SHUTOFF_VALVE_PULLED,
            CAMERA_VIEW
    }
    

        /// <summary>
        /// Sequential layout with Pack = 1 places fields back to back with no padding. This keeps
        /// the struct's bytes in the same order and spacing as a contiguous block of values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        // this is how you declare a data structure so that
        // simconnect can fill it with information
        struct DeviceComponent
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public double value;
        }

        /// <summary>
        /// Marshaled size is 1376 bytes: 256 for title (the default ANSI character set gives one
        /// byte per character), 108 doubles at 8 bytes each (864), and 256 for ATC_MODEL. Title
        /// ends on a multiple of 8, so each double starts at 256 plus 8 times its index: compass at
        /// 256, battery at 264. Pack = 1 therefore moves none of them here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        // this is how you declare a data structure so that
        // simconnect can fill it with information
        struct DevicesData
        {
            // next i create a string, they are fixed length
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            /// <summary>
            /// SimConnect copies a returned record into this struct by byte position. The count,
            /// order and type of the doubles from here to THROTTLE_LOWER_LIMIT must match the order
            /// in which variables are added to the data definition. One extra or missing field
            /// shifts every later value onto the wrong variable, and no error is raised.
            /// </summary>
            public double compass;
            public double battery;
            public double alternator;
            public double avionics;
            public double volts;
            public double throttle1;
            public double throttle2;
            public double mixture1;
            public double mixture2;
            public double propeller1;
            public double propeller2;
            public double leftBrake;
            public double rightBrake;
            public double rudder;
            public double aileron;
            public double elevator;            
            public double elevatorTrim;
            public double elevatorTrimIndicator;
            public double rudderTrim;
            public double aileronTrim;
            public double autopilotMaster;            
            public double spkr;            
            public double mkr;            
            public double hiSens;            
            public double dme;            
            public double nav1;            
            public double adf;            
            public double nav2;            
            public double com1Mic;            
            public double com1;            
            public double com2Mic;            
            public double com2;
            /// <summary>
            /// totalTime is index 32, at offset 512. The next field, magnetoLeftEngineLeft, is
            /// index 33 and starts at 256 + 33 × 8 = 520.
            /// </summary>
            public double totalTime;
            //Engine start switches            
            public double magnetoLeftEngineLeft;            
            public double magnetoRightEngineLeft;
            public double magnetoLeftEngineRight;
            public double magnetoRightEngineRight;
            public double fuelPumpLeft;            
            public double fuelPumpRight;            
            public double pitotHeat;            
            public double propDeice;            
            public double propSync;            
            public double flapDetents;            
            public double flapPosition;            
            public double leftAlternator;            
            public double rightAlternator;            
            public double parkingBrake;            
            public double engineType;            
            public double autofeather;            
            public double enginesNumber;            
            public double noseGear;            
            public double rightGear;            
            public double leftGear;
            // Radios
            public double com1StandbyFreq;
            public double com2StandbyFreq;
            public double com1ActiveFreq;
            public double com2ActiveFreq;
            public double nav1StandbyFreq;
            public double nav2StandbyFreq;
            public double nav1ActiveFreq;
            public double nav2ActiveFreq;
            /// <summary>
            /// The upper-case names from here on have no effect on marshaling; only their position
            /// in the sequence decides which value each field receives.
            /// </summary>
            public double AUTOPILOT_ALTITUDE_LOCK_VAR;            
            public double NAV_DME1;       
            public double NAV_DMESPEED1;           
            public double NAV_DME2;
            public double NAV_DMESPEED2;
            public double NAV_OBS1;
            public double NAV_OBS2;
            public double GYRO_DRIFT;
            public double PLANE_HEADING_DEGREES_MAGNETIC;
            public double KOHLSMAN_SETTING_HG;
            public double TRANSPONDER_CODE;
            public double TRANSPONDER_STATE;            
            public double ADF_STANDBY_FREQUENCY;           
            public double ADF_ACTIVE_FREQUENCY;            
            public double AUTOPILOT_YAW_DAMPER;            
            public double AUTOPILOT_FLIGHT_DIRECTOR_ACTIVE;
            public double AUTOPILOT_ALTITUDE_LOCK;
            public double AUTOPILOT_ALTITUDE_ARM;
            public double AUTOPILOT_BACKCOURSE_HOLD;
            public double AUTOPILOT_GLIDESLOPE_HOLD;
            public double AUTOPILOT_HEADING_LOCK;
            /// <summary>
            /// Several fields, this one among them, have no DEFINITIONS member of the same name,
            /// and the two lists are ordered differently. Neither can be used to work out a field's
            /// offset or position from the other.
            /// </summary>
            public double AUTOPILOT_HEADING_LOCK_DIR;

            public double AUTOPILOT_VERTICAL_HOLD;
            public double AUTOPILOT_AIRSPEED_HOLD;
            public double AUTOPILOT_FLIGHT_LEVEL_CHANGE;
            public double AUTOPILOT_VERTICAL_HOLD_VAR;
            public double INNER_MARKER;
            public double OUTER_MARKER;
            public double MIDDLE_MARKER;
            public double AUTOPILOT_NAV1_LOCK;
            public double ENG_OIL_PRESSURE1;
            public double ENG_OIL_PRESSURE2;
            public double GENERAL_ENG_FUEL_PRESSURE1;
            public double GENERAL_ENG_FUEL_PRESSURE2;
            public double ELECTRICAL_MAIN_BUS_VOLTAGE;            
            public double ELECTRICAL_GENALT_BUS_AMPS1;
            public double ELECTRICAL_GENALT_BUS_AMPS2;
            public double SUCTION_PRESSURE;
            public double FUEL_SELECTED_QUANTITY;
            public double PLANE_ALTITUDE;
            public double IS_GEAR_RETRACTABLE;
            public double GEAR_POSITION;
            public double GEAR_HANDLE_POSITION;
            public double GENALT1_AMPS;
            public double GENALT2_AMPS;
            public double CAMERA_VIEW;
            /// <summary>
            /// THROTTLE_LOWER_LIMIT is the last double, index 107, at offset 256 + 107 × 8 = 1112.
            /// It ends at byte 1120, where ATC_MODEL begins.
            /// </summary>
            public double THROTTLE_LOWER_LIMIT;
            /// <summary>
            /// Inline fixed-length text like title, occupying bytes 1120 through 1375 of the
            /// record. When the marshaler reads it into a string, it stops at the first null
            /// character, so shorter names come back without trailing padding.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ATC_MODEL;

        }

        // This is how you declare a custom event DATA to send
        struct customEvent
        {
            /// <summary>
            /// Default sequential layout applies to this struct too, so its two ints occupy 8
            /// contiguous bytes with val1 first. Both fields are private and the struct has no
            /// members that set them.
            /// </summary>
            int val1;
            int val2;
        }

        /// <summary>
        /// Public, unlike the other enums, so code outside GameFS2020 can name these commands. It
        /// has 343 members numbered from zero by position, from VIEW_RIGHT (0) to NEXT_VIEW (342).
        /// Inserting a member anywhere but the end shifts every later value by one.
        /// </summary>
        public enum events
        {
            VIEW_RIGHT,
            VIEW_LEFT,
            VIEW_FORWARD,
            VIEW_REAR,
            PAN_RESET,
            EYEPOINT_RESET,// aircraft ELEVATOR TRIM
            ELEV_TRIM_UP,
            ELEV_TRIM_DN,
            /// <summary>
            /// By the range given beside this member, 0 is the centre of the trim travel and 8192
            /// is halfway toward full nose down. The same scale with the opposite sign applies nose
            /// up.
            /// </summary>
            ELEVATOR_TRIM_SET,// Elevator trim is expressed in a range -16384(full nose up) to +16384 (full nose down)
            RUDDER_TRIM_LEFT,
            RUDDER_TRIM_RIGHT,
            RUDDER_TRIM_SET,// Rudder trim is expressed in a range -16384(full left) to +16384 (full right)
            AILERON_TRIM_SET,
            //brakes
            BRAKE_LEFT,
            BRAKE_RIGHT,
            //autopilot
            APDisengage,
            TOGGLE_AVIONICS_MASTER,
            AVIONICS_MASTER_1_SET,
            AVIONICS_MASTER_2_SET,
            TOGGLE_ELECT_FUEL_PUMP1,
            TOGGLE_ELECT_FUEL_PUMP2,
            PITOT_HEAT_TOGGLE,
            TOGGLE_PROPELLER_DEICE,
            TOGGLE_PROPELLER_SYNC,
            TOGGLE_ALTERNATOR1,
            TOGGLE_ALTERNATOR2,
            PARKING_BRAKES,
            TOGGLE_AUTOFEATHER_ARM,
            TURBINE_IGNITION_SWITCH_SET,
            TURBINE_IGNITION_SWITCH_SET1,
            TURBINE_IGNITION_SWITCH_SET2,
            FUEL_SELECTOR_SET,
            FUEL_SELECTOR_2_SET,            
            /// <summary>
            /// The eight frequency events take values 33 through 40. They alternate active and
            /// standby for each radio in the order COM1, COM2, NAV1, NAV2.
            /// </summary>
            COM_RADIO_SET_HZ,
            COM_STBY_RADIO_SET_HZ,
            COM2_RADIO_SET_HZ,
            COM2_STBY_RADIO_SET_HZ,
            NAV1_RADIO_SET_HZ,
            NAV1_STBY_SET_HZ,
            NAV2_RADIO_SET_HZ,
            NAV2_STBY_SET_HZ,

            // G1000
            G1000_PFD_VOL_NAV_DEC,
            /// <summary>
            /// The G1000 block before this line starts at 41 with G1000_PFD_VOL_NAV_DEC. Each
            /// display unit has the same 76 commands in the same order: PFD runs 41 to 116, PFD2
            /// 117 to 192, and MFD 193 to 268.
            /// </summary>
            G1000_PFD_VOL_NAV_INC,
            G1000_PFD_VOL_NAV_PUSH,
            G1000_PFD_NAV_SWAP,
            G1000_PFD_NAV_OUTER_DEC,
            G1000_PFD_NAV_OUTER_INC,
            G1000_PFD_NAV_INNER_DEC,
            G1000_PFD_NAV_INNER_INC,
            G1000_PFD_NAV_PUSH,
            G1000_PFD_HDG_DEC,
            G1000_PFD_HDG_INC,
            G1000_PFD_HDG_PUSH,
            G1000_PFD_AP_MASTER,
            G1000_PFD_AP_FD,
            G1000_PFD_AP_HDG,
            G1000_PFD_AP_ALT,
            G1000_PFD_AP_NAV,
            G1000_PFD_AP_VNV,
            G1000_PFD_AP_APR,
            G1000_PFD_AP_BC,
            G1000_PFD_AP_VS,
            G1000_PFD_AP_NOSE_UP,
            G1000_PFD_AP_FLC,
            G1000_PFD_AP_NOSE_DN,
            G1000_PFD_ALT_OUTER_DEC,
            G1000_PFD_ALT_OUTER_INC,
            G1000_PFD_ALT_INNER_DEC,
            G1000_PFD_ALT_INNER_INC,
            G1000_PFD_ALT_PUSH,
            G1000_PFD_SOFTKEY_1,
            G1000_PFD_SOFTKEY_2,
            G1000_PFD_SOFTKEY_3,
            G1000_PFD_SOFTKEY_4,
            G1000_PFD_SOFTKEY_5,
            G1000_PFD_SOFTKEY_6,
            G1000_PFD_SOFTKEY_7,
            G1000_PFD_SOFTKEY_8,
            G1000_PFD_SOFTKEY_9,
            G1000_PFD_SOFTKEY_10,
            G1000_PFD_SOFTKEY_11,
            G1000_PFD_SOFTKEY_12,
            G1000_PFD_FMS_OUTER_DEC,
            G1000_PFD_FMS_OUTER_INC,
            G1000_PFD_FMS_INNER_DEC,
            G1000_PFD_FMS_INNER_INC,
            G1000_PFD_FMS_PUSH,
            G1000_PFD_ENT,
            G1000_PFD_CLR,
            G1000_PFD_CLR_LONG,
            G1000_PFD_PROC,
            G1000_PFD_FPL,
            G1000_PFD_MENU,
            G1000_PFD_DTO,
            G1000_PFD_PAN_LEFT,
            G1000_PFD_PAN_UP,
            G1000_PFD_PAN_RIGHT,
            G1000_PFD_PAN_DOWN,
            G1000_PFD_PAN_CENTER,
            G1000_PFD_PAN_PUSH,
            G1000_PFD_RANGE_DEC,
            G1000_PFD_RANGE_INC,
            G1000_PFD_BARO_DEC,
            G1000_PFD_BARO_INC,
            G1000_PFD_CRS_DEC,
            G1000_PFD_CRS_INC,
            G1000_PFD_CRS_PUSH,
            G1000_PFD_COM_OUTER_DEC,
            G1000_PFD_COM_OUTER_INC,
            G1000_PFD_COM_INNER_DEC,
            G1000_PFD_COM_INNER_INC,
            G1000_PFD_COM_PUSH,
            G1000_PFD_COM_SWAP,
            G1000_PFD_COM_SWAP_LONG,
            G1000_PFD_VOL_COM_DEC,
            G1000_PFD_VOL_COM_INC,
            G1000_PFD_VOL_COM_PUSH,
            /// <summary>
            /// Because the three blocks repeat one order, a command's PFD2 counterpart is always 76
            /// higher than its PFD value, and its MFD counterpart is 152 higher. For example,
            /// G1000_PFD_AP_MASTER is 53, G1000_PFD2_AP_MASTER is 129 and G1000_MFD_AP_MASTER is
            /// 205.
            /// </summary>
            G1000_PFD2_VOL_NAV_DEC,
            G1000_PFD2_VOL_NAV_INC,
            G1000_PFD2_VOL_NAV_PUSH,
            G1000_PFD2_NAV_SWAP,
            G1000_PFD2_NAV_OUTER_DEC,
            G1000_PFD2_NAV_OUTER_INC,
            G1000_PFD2_NAV_INNER_DEC,
            G1000_PFD2_NAV_INNER_INC,
            G1000_PFD2_NAV_PUSH,
            G1000_PFD2_HDG_DEC,
            G1000_PFD2_HDG_INC,
            G1000_PFD2_HDG_PUSH,
            G1000_PFD2_AP_MASTER,
            G1000_PFD2_AP_FD,
            G1000_PFD2_AP_HDG,
            G1000_PFD2_AP_ALT,
            G1000_PFD2_AP_NAV,
            G1000_PFD2_AP_VNV,
            G1000_PFD2_AP_APR,
            G1000_PFD2_AP_BC,
            G1000_PFD2_AP_VS,
            G1000_PFD2_AP_NOSE_UP,
            G1000_PFD2_AP_FLC,
            G1000_PFD2_AP_NOSE_DN,
            G1000_PFD2_ALT_OUTER_DEC,
            G1000_PFD2_ALT_OUTER_INC,
            G1000_PFD2_ALT_INNER_DEC,
            G1000_PFD2_ALT_INNER_INC,
            G1000_PFD2_ALT_PUSH,
            G1000_PFD2_SOFTKEY_1,
            G1000_PFD2_SOFTKEY_2,
            G1000_PFD2_SOFTKEY_3,
            G1000_PFD2_SOFTKEY_4,
            G1000_PFD2_SOFTKEY_5,
            G1000_PFD2_SOFTKEY_6,
            G1000_PFD2_SOFTKEY_7,
            G1000_PFD2_SOFTKEY_8,
            G1000_PFD2_SOFTKEY_9,
            G1000_PFD2_SOFTKEY_10,
            G1000_PFD2_SOFTKEY_11,
            G1000_PFD2_SOFTKEY_12,
            G1000_PFD2_FMS_OUTER_DEC,
            G1000_PFD2_FMS_OUTER_INC,
            G1000_PFD2_FMS_INNER_DEC,
            G1000_PFD2_FMS_INNER_INC,
            G1000_PFD2_FMS_PUSH,
            G1000_PFD2_ENT,
            G1000_PFD2_CLR,
            G1000_PFD2_CLR_LONG,
            G1000_PFD2_PROC,
            G1000_PFD2_FPL,
            G1000_PFD2_MENU,
            G1000_PFD2_DTO,
            G1000_PFD2_PAN_LEFT,
            G1000_PFD2_PAN_UP,
            G1000_PFD2_PAN_RIGHT,
            G1000_PFD2_PAN_DOWN,
            G1000_PFD2_PAN_CENTER,
            G1000_PFD2_PAN_PUSH,
            G1000_PFD2_RANGE_DEC,
            G1000_PFD2_RANGE_INC,
            G1000_PFD2_BARO_DEC,
            G1000_PFD2_BARO_INC,
            G1000_PFD2_CRS_DEC,
            G1000_PFD2_CRS_INC,
            G1000_PFD2_CRS_PUSH,
            G1000_PFD2_COM_OUTER_DEC,
            G1000_PFD2_COM_OUTER_INC,
            G1000_PFD2_COM_INNER_DEC,
            G1000_PFD2_COM_INNER_INC,
            G1000_PFD2_COM_PUSH,
            G1000_PFD2_COM_SWAP,
            G1000_PFD2_COM_SWAP_LONG,
            G1000_PFD2_VOL_COM_DEC,
            G1000_PFD2_VOL_COM_INC,
            G1000_PFD2_VOL_COM_PUSH,
            /// <summary>
            /// The MFD block begins at 193. Keeping its order identical to the PFD and PFD2 blocks
            /// preserves the fixed offset between them, and adding a command to only one block
            /// would break it.
            /// </summary>
            G1000_MFD_VOL_NAV_DEC,
            G1000_MFD_VOL_NAV_INC,
            G1000_MFD_VOL_NAV_PUSH,
            G1000_MFD_NAV_SWAP,
            G1000_MFD_NAV_OUTER_DEC,
            G1000_MFD_NAV_OUTER_INC,
            G1000_MFD_NAV_INNER_DEC,
            G1000_MFD_NAV_INNER_INC,
            G1000_MFD_NAV_PUSH,
            G1000_MFD_HDG_DEC,
            G1000_MFD_HDG_INC,
            G1000_MFD_HDG_PUSH,
            G1000_MFD_AP_MASTER,
            G1000_MFD_AP_FD,
            G1000_MFD_AP_HDG,
            G1000_MFD_AP_ALT,
            G1000_MFD_AP_NAV,
            G1000_MFD_AP_VNV,
            G1000_MFD_AP_APR,
            G1000_MFD_AP_BC,
            G1000_MFD_AP_VS,
            G1000_MFD_AP_NOSE_UP,
            G1000_MFD_AP_FLC,
            G1000_MFD_AP_NOSE_DN,
            G1000_MFD_ALT_OUTER_DEC,
            G1000_MFD_ALT_OUTER_INC,
            G1000_MFD_ALT_INNER_DEC,
            G1000_MFD_ALT_INNER_INC,
            G1000_MFD_ALT_PUSH,
            G1000_MFD_SOFTKEY_1,
            G1000_MFD_SOFTKEY_2,
            G1000_MFD_SOFTKEY_3,
            G1000_MFD_SOFTKEY_4,
            G1000_MFD_SOFTKEY_5,
            G1000_MFD_SOFTKEY_6,
            G1000_MFD_SOFTKEY_7,
            G1000_MFD_SOFTKEY_8,
            G1000_MFD_SOFTKEY_9,
            G1000_MFD_SOFTKEY_10,
            G1000_MFD_SOFTKEY_11,
            G1000_MFD_SOFTKEY_12,
            G1000_MFD_FMS_OUTER_DEC,
            G1000_MFD_FMS_OUTER_INC,
            G1000_MFD_FMS_INNER_DEC,
            G1000_MFD_FMS_INNER_INC,
            G1000_MFD_FMS_PUSH,
            G1000_MFD_ENT,
            G1000_MFD_CLR,
            G1000_MFD_CLR_LONG,
            G1000_MFD_PROC,
            G1000_MFD_FPL,
            G1000_MFD_MENU,
            G1000_MFD_DTO,
            G1000_MFD_PAN_LEFT,
            G1000_MFD_PAN_UP,
            G1000_MFD_PAN_RIGHT,
            G1000_MFD_PAN_DOWN,
            G1000_MFD_PAN_CENTER,
            G1000_MFD_PAN_PUSH,
            G1000_MFD_RANGE_DEC,
            G1000_MFD_RANGE_INC,
            G1000_MFD_BARO_DEC,
            G1000_MFD_BARO_INC,
            G1000_MFD_CRS_DEC,
            G1000_MFD_CRS_INC,
            G1000_MFD_CRS_PUSH,
            G1000_MFD_COM_OUTER_DEC,
            G1000_MFD_COM_OUTER_INC,
            G1000_MFD_COM_INNER_DEC,
            G1000_MFD_COM_INNER_INC,
            G1000_MFD_COM_PUSH,
            G1000_MFD_COM_SWAP,
            G1000_MFD_COM_SWAP_LONG,
            G1000_MFD_VOL_COM_DEC,
            G1000_MFD_VOL_COM_INC,
            G1000_MFD_VOL_COM_PUSH,
            /// <summary>
            /// The audio panel commands are not split per display. They take values 269 through
            /// 295, ending with G1000_AUDIO_DISPLAY_BACKUP.
            /// </summary>
            G1000_AUDIO_COM1_MIC,
            G1000_AUDIO_COM1,
            G1000_AUDIO_COM2_MIC,
            G1000_AUDIO_COM2,
            G1000_AUDIO_COM3_MIC,
            G1000_AUDIO_COM3,
            G1000_AUDIO_COM12,
            G1000_COM_RECEIVE_ALL_TOGGLE,
            G1000_AUDIO_TEL,
            G1000_AUDIO_PA,
            G1000_AUDIO_SPKR,
            G1000_AUDIO_MKR_MUTE,
            G1000_AUDIO_HI_SENS,
            G1000_AUDIO_DME,
            G1000_AUDIO_NAV1,
            G1000_AUDIO_ADF,
            G1000_AUDIO_NAV2,
            G1000_AUDIO_AUX,
            G1000_AUDIO_MAN_SQ,
            G1000_AUDIO_PLAY,
            G1000_AUDIO_PILOT,
            G1000_AUDIO_COPLT,
            G1000_AUDIO_VOL_PILOT_DEC,
            G1000_AUDIO_VOL_PILOT_INC,
            G1000_AUDIO_VOL_COPLT_DEC,
            G1000_AUDIO_VOL_COPLT_INC,
            G1000_AUDIO_DISPLAY_BACKUP,// Autopilot
            /// <summary>
            /// The autopilot commands run from AP_MASTER at 296 to AP_VS_VAR_DEC at 308. The inline
            /// comment on the previous member labels this group.
            /// </summary>
            AP_MASTER,
            YAW_DAMPER_TOGGLE,
            TOGGLE_FLIGHT_DIRECTOR,
            AUTO_THROTTLE_TO_GA,
            AP_HDG_HOLD,
            AP_NAV1_HOLD,
            AP_APR_HOLD,
            AP_ALT_HOLD,
            AP_VS_HOLD,
            AP_BC_HOLD,
            FLIGHT_LEVEL_CHANGE,
            AP_VS_VAR_INC,
            AP_VS_VAR_DEC,

            /// <summary>
            /// The radio, transponder, heading, altitude and barometric setting commands take
            /// values 309 through 327, ending with KOHLSMAN_SET.
            /// </summary>
            XPNDR_SET,
            ADF_STBY_SET,
            ADF_ACTIVE_SET,
            RADIO_DME1_IDENT_TOGGLE,
            MARKER_SOUND_TOGGLE,
            COM1_TRANSMIT_SELECT,
            COM2_TRANSMIT_SELECT,
            COM_RECEIVE_ALL_TOGGLE,
            RADIO_VOR1_IDENT_TOGGLE,
            RADIO_ADF_IDENT_TOGGLE,
            RADIO_VOR2_IDENT_TOGGLE,
            XPNDR_IDENT_SET,
            HEADING_BUG_SET,
            AP_ALT_VAR_SET_ENGLISH,
            BAROMETRIC_STD_PRESSURE,
            VOR1_SET,
            VOR2_SET,
            GYRO_DRIFT_SET,
            KOHLSMAN_SET,
            //starts
            BATTERY1_SET,
            BATTERY2_SET,
            /// <summary>
            /// BATTERY1_SET and BATTERY2_SET, under the comment above, are 328 and 329.
            /// ANTI_ICE_SET is 330, and the two shutoff valve events are 331 and 332.
            /// </summary>
            ANTI_ICE_SET,
            SHUTOFF_VALVE_ON,
            SHUTOFF_VALVE_OFF,

            /// <summary>
            /// The throttle and pause events are 333 through 336. Pause has separate on and off
            /// members rather than a single one.
            /// </summary>
            THROTTLE1_SET,
            THROTTLE2_SET,
            PAUSEON_TOGGLE,
            PAUSEOFF_TOGGLE,
            /// <summary>
            /// The condition lever members are 337 through 339. By the range in their inline
            /// comments, 8192 is the halfway lever position.
            /// </summary>
            CONDITION_CUTOFF,// ckev0
            CONDITION_LEVER_1_SET,// ckev0, Min=0, Max=16384
            CONDITION_LEVER_2_SET,// ckev1, Min=0, Max=16384
            
            /// <summary>
            /// CAPTURE_SCREENSHOT (340), EXIT (341) and NEXT_VIEW (342) close the enum. A new
            /// command appended after NEXT_VIEW gets 343 and leaves every existing value unchanged.
            /// </summary>
            CAPTURE_SCREENSHOT,
            EXIT,
            NEXT_VIEW

        }

        /// <summary>
        /// Private nested enum of notification group IDs, numbered from zero.
        /// </summary>
        public enum groupIds
        {
            /// <summary>
            /// The only group, with value 0. Any group added after it would get 1, then 2, and so
            /// on.
            /// </summary>
            GROUP_1
        }

    }
}
