/*
 * Declares the ids and data layouts this class trades with SimConnect, plus a hidden form that
 * pumps SimConnect's messages. SimConnect posts WM_USER_SIMCONNECT to the form's window.
 * DefWndProc catches that message and calls ReceiveMessage on the shared connection, so queued
 * data and events are dispatched on the thread that owns the form. The DEFINITIONS, DATA_REQUESTS,
 * groupIds and events enums supply the numeric ids for data definitions, requests, notification
 * groups and client events, so the order of their members fixes those numbers. A received data
 * block is unpacked into DevicesData, whose field order must match the order in which variables
 * make up its definition.
 */
using Newtonsoft.Json;
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Runtime.InteropServices;

using System.Net.Sockets;


using System.Windows.Forms;
using VFConnect.Models;
using System.Collections.Concurrent;

namespace VFConnect.Games {
    public partial class GamePrepar3D : VFConnectGame, IDisposable {
        
        /// <summary>
        /// The window exists only as a target for SimConnect's notification message. For messages
        /// to arrive, its handle must be the one given to SimConnect together with
        /// WM_USER_SIMCONNECT, and the form must stay alive while the connection is open.
        /// </summary>
        public class SimForm : Form {
            /// <summary>
            /// Overriding DefWndProc means the check runs on messages that normal form processing
            /// passes on to default handling, which is where an unrecognised user-range message
            /// ends up.
            /// </summary>
            protected override void DefWndProc(ref Message m) {
                // WM_USER_SIMCONNECT, simconnectP3D and recentExceptionTimeout are used here
                // without an outer instance, so they are static or constant members of
                // GamePrepar3D and are shared by every SimForm.
                if (m.Msg == WM_USER_SIMCONNECT) {
                    // When no connection is set, the SimConnect message is dropped here and is
                    // never forwarded to the default handler.
                    if (simconnectP3D != null) {
                        try {
                            // ReceiveMessage runs the handlers registered on the connection for
                            // whatever is queued, so an exception from those handlers also lands
                            // in this catch. The exception is swallowed and recentExceptionTimeout
                            // is set to 2, rather than letting it propagate out of the window
                            // procedure.
                            simconnectP3D.ReceiveMessage();
                        } catch (Exception) { recentExceptionTimeout = 2;}
                    }
                } else {
                    // Every other message gets normal default handling, which the form's ordinary
                    // window behaviour depends on.
                    base.DefWndProc(ref m);
                }
            }
        }

        /// <summary>
        /// Data definition ids are numbered from 0 in declaration order, so DevicesData is 0.
        /// Inserting a member shifts every later id, while appending at the end leaves existing ids
        /// unchanged.
        /// </summary>
        enum DEFINITIONS {
            DevicesData       
            , Throttle1       
            , Throttle2       
            , Mixture1        
            , Mixture2        
            , Propeller1      
            , Propeller2      
            , LeftBrake       
            , RightBrake      
            , Rudder          
            , Aileron         
            , Elevator        
            , ElevatorTrim    
            , ElevatorTrimIndicator
            , RudderTrim      
            , AutopilotMaster 
            , LeftAlternator       
            , LeftAlternatorSwitch
            , BatterySwitch        
            , RightAlternator      
            , RightAlternatorSwitch
            , MagnetoLeftEngineLeftSwitch  
            , MagnetoRightEngineLeftSwitch
            , MagnetoLeftEngineRightSwitch
            , MagnetoRightEngineRightSwitch
            , LeftEngineStart 
            , RightEngineStart
            , ParkingBrake    
            , BeaconLights    
            , LandingLights   
            , TaxiLights      
            , NavLights       
            , StrobeLights    
            , RecognLights    
            , LandingGear     
            , Flaps           
            , CowlFlapsLeft   
            , CowlFlapsRight   
            , PanelLight
            , FuelTankSelectorEngine1 
            , FuelTankSelectorEngine2
            , COM1Standbyfreq
            , COM1Activefreq
            , COM2Standbyfreq
            , COM2Activefreq
            , NAV1Standbyfreq
            , NAV1Activefreq
            , NAV2Standbyfreq
            , NAV2Activefreq
            , XPDR
            , TRANSPONDER_STATE
            , AUTOPILOT_ALTITUDE_LOCK_VAR
            , NAV_DME1
            , NAV_DMESPEED1
            , NAV_DME2
            , NAV_DMESPEED2
            , NAV_OBS1
            , NAV_OBS2
            , GYRO_DRIFT
            , PLANE_HEADING_DEGREES_MAGNETIC
            , KOHLSMAN_SETTING_HG
            , TRANSPONDER_CODE
            , ADF_STANDBY_FREQUENCY
            , ADF_ACTIVE_FREQUENCY
            , AUTOPILOT_YAW_DAMPER
            , AUTOPILOT_FLIGHT_DIRECTOR_ACTIVE
            , AUTOPILOT_ALTITUDE_LOCK
            , AUTOPILOT_ALTITUDE_ARM
            , AUTOPILOT_BACKCOURSE_HOLD
            , AUTOPILOT_GLIDESLOPE_HOLD
            , AUTOPILOT_HEADING_LOCK
            , AUTOPILOT_VERTICAL_HOLD
            , AUTOPILOT_AIRSPEED_HOLD
            , AUTOPILOT_FLIGHT_LEVEL_CHANGE
            , AUTOPILOT_VERTICAL_HOLD_VAR
            , INNER_MARKER
            , OUTER_MARKER
            , MIDDLE_MARKER
            , AUTOPILOT_NAV1_LOCK
            , ENG_OIL_PRESSURE1              
            , ENG_OIL_PRESSURE2              
            , GENERAL_ENG_FUEL_PRESSURE1     
            , GENERAL_ENG_FUEL_PRESSURE2     
            , ELECTRICAL_MAIN_BUS_VOLTAGE    
            , ELECTRICAL_GENALT_BUS_AMPS1    
            , ELECTRICAL_GENALT_BUS_AMPS2    
            , SUCTION_PRESSURE               
            , FUEL_SELECTED_QUANTITY
            , TransponderMode
            , ENGINE_CONTROL_SELECT
            , SHUTOFF_VALVE_PULLED
            , CAMERA_VIEW
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DeviceComponent {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public double value;
        }

        /// <summary>
        /// Receives one whole data block. Sequential layout with Pack = 1 puts the fields back to
        /// back in declaration order with no padding. Each field's type and position must therefore
        /// match the matching variable in the definition, and a single mismatch shifts every field
        /// after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct DevicesData {
            /// <summary>
            /// ByValTStr with SizeConst 256 reads a fixed inline buffer. Under the layout's default
            /// Ansi CharSet that buffer is 256 bytes, and the string ends at the first null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            /// <summary>
            /// Because the 256-byte title comes first, compass starts at byte offset 256, battery
            /// at 264, and each following double eight bytes further on.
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
            /// <summary>
            /// A bool field marshals by default as a four-byte Win32 BOOL, so the definition entry
            /// feeding it must supply four bytes. The 19 doubles from compass to rudderTrim end at
            /// byte 408, so autopilotMaster occupies 408 to 411 and adf starts at 412 instead of
            /// 416.
            /// </summary>
            public bool autopilotMaster; 
            public double adf;
            public double dme;
            public double mkr;
            public double nav1;
            public double nav2;
            public double com1Mic;
            public double com2Mic;
            public double comAll;
            public double totalTime;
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
            public double engineType;
            public double autofeather;
            public double enginesNumber;
            public double noseGear;
            public double rightGear;
            public double leftGear;

            /// <summary>
            /// The block runs COM1 and COM2 standby, then COM1 and COM2 active, then the same
            /// pattern for NAV. DEFINITIONS pairs each radio's standby and active instead. The
            /// struct order, not the enum order, is what must match the data block.
            /// </summary>
            public double com1StandbyFreq;
            public double com2StandbyFreq;
            public double com1ActiveFreq;
            public double com2ActiveFreq;
            public double nav1StandbyFreq;
            public double nav2StandbyFreq;
            public double nav1ActiveFreq;
            public double nav2ActiveFreq;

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
            /// AUTOPILOT_HEADING_LOCK_DIR has no DEFINITIONS member, so a field name here does not
            /// guarantee a counterpart in that enum.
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
            /// <summary>
            /// Of the fields from PLANE_ALTITUDE to THROTTLE_LOWER_LIMIT, only CAMERA_VIEW also
            /// appears in DEFINITIONS.
            /// </summary>
            public double PLANE_ALTITUDE;
            public double BRAKE_PARKING_POSITION;
            public double GEAR_POSITION;
            public double GEAR_HANDLE_POSITION;
            public double GENALT1_AMPS;
            public double GENALT2_AMPS;
            public double CAMERA_VIEW;
            /// <summary>
            /// THROTTLE_LOWER_LIMIT is the last field. A variable added to the end of the
            /// definition needs a new field appended after it to keep every offset aligned.
            /// </summary>
            public double THROTTLE_LOWER_LIMIT;
       }

        /// <summary>
        /// Data request ids: REQUEST_DEVICES is 0. SimConnect returns this id with each answered
        /// block, so a handler can tell which request the data belongs to.
        /// </summary>
        enum DATA_REQUESTS {
            REQUEST_DEVICES,
        }

        /// <summary>
        /// Notification group ids: GROUP_1 is 0.
        /// </summary>
        enum groupIds {
            GROUP_1,
        }

        /// <summary>
        /// Client event ids are numbered from 0 in declaration order, and that position is the
        /// number used for a command. Inserting or reordering members renumbers every event after
        /// the change. The enum is public, so code outside the class can name these commands.
        /// </summary>
        public enum events {
            //View commands from the standard 'Key events' table
            VIEW_RIGHT, VIEW_LEFT, VIEW_FORWARD, VIEW_REAR, PAN_RESET, EYEPOINT_RESET,
            //Trim commands from the standard 'Key events' table
            ELEV_TRIM_UP, ELEV_TRIM_DN, ELEVATOR_TRIM_SET, RUDDER_TRIM_LEFT, RUDDER_TRIM_RIGHT, RUDDER_TRIM_SET, AILERON_TRIM_SET,
            //Brake commands from the standard 'Key events' table
            BRAKE_LEFT, BRAKE_RIGHT,
            //Autopilot and Autothrottle  commands from the standard 'Key events' table
            APDisengage,
            //Electrical syst commands from the standard 'Key events' table
            TOGGLE_AVIONICS_MASTER, AVIONICS_MASTER_1_SET, AVIONICS_MASTER_2_SET,TOGGLE_ELECT_FUEL_PUMP1, TOGGLE_ELECT_FUEL_PUMP2, PITOT_HEAT_TOGGLE, TOGGLE_PROPELLER_DEICE, TOGGLE_PROPELLER_SYNC, 
            TOGGLE_ALTERNATOR1, TOGGLE_ALTERNATOR2,
            //Other commands from the standard 'Key events' table
            PARKING_BRAKES,
            TOGGLE_AUTOFEATHER_ARM,
            TURBINE_IGNITION_SWITCH_SET, TURBINE_IGNITION_SWITCH_SET1, TURBINE_IGNITION_SWITCH_SET2,
            FUEL_SELECTOR_SET, FUEL_SELECTOR_2_SET,
            //Communication radio commands from the standard 'Key events' table
            COM_RADIO_SET, COM_STBY_RADIO_SET, COM2_RADIO_SET, COM2_STBY_RADIO_SET,
            //Навигационные радио
            NAV1_RADIO_SET, NAV1_STBY_SET, NAV2_RADIO_SET, NAV2_STBY_SET,
            //G1000 commands
            //PFD
            G1000_PFD_VOL_NAV_DEC, G1000_PFD_VOL_NAV_INC, G1000_PFD_VOL_NAV_PUSH, G1000_PFD_NAV_SWAP,
            /// <summary>
            /// The PFD block starting at G1000_PFD_VOL_NAV_DEC lists 76 controls, and the PFD2 and
            /// MFD blocks repeat them in the same order. For example, G1000_PFD2_HDG_INC equals
            /// G1000_PFD_HDG_INC plus 76, and G1000_MFD_HDG_INC equals it plus 152. Any arithmetic
            /// on that spacing breaks if one block gains a member alone.
            /// </summary>
            G1000_PFD_NAV_OUTER_DEC, G1000_PFD_NAV_OUTER_INC, G1000_PFD_NAV_INNER_DEC, G1000_PFD_NAV_INNER_INC, G1000_PFD_NAV_PUSH,
            G1000_PFD_HDG_DEC, G1000_PFD_HDG_INC, G1000_PFD_HDG_PUSH,               
            G1000_PFD_AP_MASTER, G1000_PFD_AP_FD, G1000_PFD_AP_HDG, G1000_PFD_AP_ALT, 
            G1000_PFD_AP_NAV, G1000_PFD_AP_VNV, G1000_PFD_AP_APR, G1000_PFD_AP_BC, 
            G1000_PFD_AP_VS, G1000_PFD_AP_NOSE_UP, G1000_PFD_AP_FLC, G1000_PFD_AP_NOSE_DN,
            G1000_PFD_ALT_OUTER_DEC, G1000_PFD_ALT_OUTER_INC, G1000_PFD_ALT_INNER_DEC, G1000_PFD_ALT_INNER_INC, G1000_PFD_ALT_PUSH,
            /// <summary>
            /// The softkeys are consecutive ids, so softkey n is G1000_PFD_SOFTKEY_1 plus n minus
            /// 1. The same holds in the PFD2 and MFD blocks.
            /// </summary>
            G1000_PFD_SOFTKEY_1, G1000_PFD_SOFTKEY_2, G1000_PFD_SOFTKEY_3, G1000_PFD_SOFTKEY_4, G1000_PFD_SOFTKEY_5, G1000_PFD_SOFTKEY_6,
            G1000_PFD_SOFTKEY_7, G1000_PFD_SOFTKEY_8, G1000_PFD_SOFTKEY_9, G1000_PFD_SOFTKEY_10, G1000_PFD_SOFTKEY_11, G1000_PFD_SOFTKEY_12,
            G1000_PFD_FMS_OUTER_DEC, G1000_PFD_FMS_OUTER_INC, G1000_PFD_FMS_INNER_DEC, G1000_PFD_FMS_INNER_INC, G1000_PFD_FMS_PUSH,
            G1000_PFD_ENT, G1000_PFD_CLR, G1000_PFD_CLR_LONG, G1000_PFD_PROC, G1000_PFD_FPL, G1000_PFD_MENU, G1000_PFD_DTO,
            G1000_PFD_PAN_LEFT, G1000_PFD_PAN_UP, G1000_PFD_PAN_RIGHT, G1000_PFD_PAN_DOWN, G1000_PFD_PAN_CENTER, G1000_PFD_PAN_PUSH,
            G1000_PFD_RANGE_DEC, G1000_PFD_RANGE_INC, G1000_PFD_BARO_DEC, G1000_PFD_BARO_INC, G1000_PFD_CRS_DEC, G1000_PFD_CRS_INC, G1000_PFD_CRS_PUSH,
            G1000_PFD_COM_OUTER_DEC, G1000_PFD_COM_OUTER_INC, G1000_PFD_COM_INNER_DEC, G1000_PFD_COM_INNER_INC, G1000_PFD_COM_PUSH,
            G1000_PFD_COM_SWAP, G1000_PFD_COM_SWAP_LONG, G1000_PFD_VOL_COM_DEC, G1000_PFD_VOL_COM_INC, G1000_PFD_VOL_COM_PUSH,
            //PFD2
            G1000_PFD2_VOL_NAV_DEC, G1000_PFD2_VOL_NAV_INC, G1000_PFD2_VOL_NAV_PUSH, G1000_PFD2_NAV_SWAP,
            G1000_PFD2_NAV_OUTER_DEC, G1000_PFD2_NAV_OUTER_INC, G1000_PFD2_NAV_INNER_DEC, G1000_PFD2_NAV_INNER_INC, G1000_PFD2_NAV_PUSH,
            G1000_PFD2_HDG_DEC, G1000_PFD2_HDG_INC, G1000_PFD2_HDG_PUSH,               
            G1000_PFD2_AP_MASTER, G1000_PFD2_AP_FD, G1000_PFD2_AP_HDG, G1000_PFD2_AP_ALT, 
            G1000_PFD2_AP_NAV, G1000_PFD2_AP_VNV, G1000_PFD2_AP_APR, G1000_PFD2_AP_BC, 
            G1000_PFD2_AP_VS, G1000_PFD2_AP_NOSE_UP, G1000_PFD2_AP_FLC, G1000_PFD2_AP_NOSE_DN,
            G1000_PFD2_ALT_OUTER_DEC, G1000_PFD2_ALT_OUTER_INC, G1000_PFD2_ALT_INNER_DEC, G1000_PFD2_ALT_INNER_INC, G1000_PFD2_ALT_PUSH,
            /// <summary>
            /// This softkey row mirrors the PFD row position for position, so each PFD2 softkey is
            /// exactly 76 above its PFD counterpart.
            /// </summary>
            G1000_PFD2_SOFTKEY_1, G1000_PFD2_SOFTKEY_2, G1000_PFD2_SOFTKEY_3, G1000_PFD2_SOFTKEY_4, G1000_PFD2_SOFTKEY_5, G1000_PFD2_SOFTKEY_6,
            G1000_PFD2_SOFTKEY_7, G1000_PFD2_SOFTKEY_8, G1000_PFD2_SOFTKEY_9, G1000_PFD2_SOFTKEY_10, G1000_PFD2_SOFTKEY_11, G1000_PFD2_SOFTKEY_12,
            G1000_PFD2_FMS_OUTER_DEC, G1000_PFD2_FMS_OUTER_INC, G1000_PFD2_FMS_INNER_DEC, G1000_PFD2_FMS_INNER_INC, G1000_PFD2_FMS_PUSH,
            G1000_PFD2_ENT, G1000_PFD2_CLR, G1000_PFD2_CLR_LONG, G1000_PFD2_PROC, G1000_PFD2_FPL, G1000_PFD2_MENU, G1000_PFD2_DTO,
            G1000_PFD2_PAN_LEFT, G1000_PFD2_PAN_UP, G1000_PFD2_PAN_RIGHT, G1000_PFD2_PAN_DOWN, G1000_PFD2_PAN_CENTER, G1000_PFD2_PAN_PUSH,
            G1000_PFD2_RANGE_DEC, G1000_PFD2_RANGE_INC, G1000_PFD2_BARO_DEC, G1000_PFD2_BARO_INC, G1000_PFD2_CRS_DEC, G1000_PFD2_CRS_INC, G1000_PFD2_CRS_PUSH,
            G1000_PFD2_COM_OUTER_DEC, G1000_PFD2_COM_OUTER_INC, G1000_PFD2_COM_INNER_DEC, G1000_PFD2_COM_INNER_INC, G1000_PFD2_COM_PUSH,
            G1000_PFD2_COM_SWAP, G1000_PFD2_COM_SWAP_LONG, G1000_PFD2_VOL_COM_DEC, G1000_PFD2_VOL_COM_INC, G1000_PFD2_VOL_COM_PUSH,
            //MFD
            G1000_MFD_VOL_NAV_DEC, G1000_MFD_VOL_NAV_INC, G1000_MFD_VOL_NAV_PUSH, G1000_MFD_NAV_SWAP,
            G1000_MFD_NAV_OUTER_DEC, G1000_MFD_NAV_OUTER_INC, G1000_MFD_NAV_INNER_DEC, G1000_MFD_NAV_INNER_INC, G1000_MFD_NAV_PUSH,
            G1000_MFD_HDG_DEC, G1000_MFD_HDG_INC, G1000_MFD_HDG_PUSH,               
            G1000_MFD_AP_MASTER, G1000_MFD_AP_FD, G1000_MFD_AP_HDG, G1000_MFD_AP_ALT, 
            G1000_MFD_AP_NAV, G1000_MFD_AP_VNV, G1000_MFD_AP_APR, G1000_MFD_AP_BC, 
            G1000_MFD_AP_VS, G1000_MFD_AP_NOSE_UP, G1000_MFD_AP_FLC, G1000_MFD_AP_NOSE_DN,
            G1000_MFD_ALT_OUTER_DEC, G1000_MFD_ALT_OUTER_INC, G1000_MFD_ALT_INNER_DEC, G1000_MFD_ALT_INNER_INC, G1000_MFD_ALT_PUSH,
            /// <summary>
            /// The MFD softkeys sit 152 above the PFD ones, keeping the same consecutive numbering
            /// from 1 to 12.
            /// </summary>
            G1000_MFD_SOFTKEY_1, G1000_MFD_SOFTKEY_2, G1000_MFD_SOFTKEY_3, G1000_MFD_SOFTKEY_4, G1000_MFD_SOFTKEY_5, G1000_MFD_SOFTKEY_6,
            G1000_MFD_SOFTKEY_7, G1000_MFD_SOFTKEY_8, G1000_MFD_SOFTKEY_9, G1000_MFD_SOFTKEY_10, G1000_MFD_SOFTKEY_11, G1000_MFD_SOFTKEY_12,
            G1000_MFD_FMS_OUTER_DEC, G1000_MFD_FMS_OUTER_INC, G1000_MFD_FMS_INNER_DEC, G1000_MFD_FMS_INNER_INC, G1000_MFD_FMS_PUSH,
            G1000_MFD_ENT, G1000_MFD_CLR, G1000_MFD_CLR_LONG, G1000_MFD_PROC, G1000_MFD_FPL, G1000_MFD_MENU, G1000_MFD_DTO,
            G1000_MFD_PAN_LEFT, G1000_MFD_PAN_UP, G1000_MFD_PAN_RIGHT, G1000_MFD_PAN_DOWN, G1000_MFD_PAN_CENTER, G1000_MFD_PAN_PUSH,
            G1000_MFD_RANGE_DEC, G1000_MFD_RANGE_INC, G1000_MFD_BARO_DEC, G1000_MFD_BARO_INC, G1000_MFD_CRS_DEC, G1000_MFD_CRS_INC, G1000_MFD_CRS_PUSH,
            G1000_MFD_COM_OUTER_DEC, G1000_MFD_COM_OUTER_INC, G1000_MFD_COM_INNER_DEC, G1000_MFD_COM_INNER_INC, G1000_MFD_COM_PUSH,
            G1000_MFD_COM_SWAP, G1000_MFD_COM_SWAP_LONG, G1000_MFD_VOL_COM_DEC, G1000_MFD_VOL_COM_INC, G1000_MFD_VOL_COM_PUSH,
            //rest
            G1000_AUDIO_COM1_MIC, G1000_AUDIO_COM1, G1000_AUDIO_COM2_MIC, G1000_AUDIO_COM2, G1000_AUDIO_COM3_MIC, G1000_AUDIO_COM3, G1000_AUDIO_COM12, G1000_COM_RECEIVE_ALL_TOGGLE,
            /// <summary>
            /// Unlike the display controls, the audio panel events appear once and are not repeated
            /// for PFD, PFD2 and MFD, so they follow directly after the MFD block.
            /// </summary>
            G1000_AUDIO_TEL, G1000_AUDIO_PA, G1000_AUDIO_SPKR, G1000_AUDIO_MKR_MUTE, G1000_AUDIO_HI_SENS, G1000_AUDIO_DME, G1000_AUDIO_NAV1, G1000_AUDIO_ADF, G1000_AUDIO_NAV2, G1000_AUDIO_AUX,
            G1000_AUDIO_MAN_SQ, G1000_AUDIO_PLAY, G1000_AUDIO_PILOT, G1000_AUDIO_COPLT, G1000_AUDIO_VOL_PILOT_DEC, G1000_AUDIO_VOL_PILOT_INC,
            G1000_AUDIO_VOL_COPLT_DEC, G1000_AUDIO_VOL_COPLT_INC, G1000_AUDIO_DISPLAY_BACKUP,
            //autopilot commands
            AP_MASTER, YAW_DAMPER_TOGGLE, TOGGLE_FLIGHT_DIRECTOR, AUTO_THROTTLE_TO_GA, AP_HDG_HOLD, AP_NAV1_HOLD, AP_APR_HOLD, AP_ALT_HOLD,
            AP_VS_HOLD, AP_BC_HOLD, FLIGHT_LEVEL_CHANGE, AP_VS_VAR_INC, AP_VS_VAR_DEC,
            //other
            XPNDR_SET, ADF_SET, ADF_STBY_SET, ADF_ACTIVE_SET, RADIO_DME1_IDENT_TOGGLE, MARKER_SOUND_TOGGLE, COM1_TRANSMIT_SELECT,
            COM2_TRANSMIT_SELECT, COM_RECEIVE_ALL_TOGGLE, RADIO_VOR1_IDENT_TOGGLE, RADIO_ADF_IDENT_TOGGLE, RADIO_VOR2_IDENT_TOGGLE, XPNDR_IDENT_SET,                
            HEADING_BUG_SET, AP_ALT_VAR_SET_ENGLISH, BAROMETRIC_STD_PRESSURE, VOR1_SET, VOR2_SET, GYRO_DRIFT_SET, KOHLSMAN_SET,
            /// <summary>
            /// PAUSEON_TOGGLE, PAUSEOFF_TOGGLE and PAUSE_TOGGLE each get their own id, so code must
            /// send the specific one it means.
            /// </summary>
            BATTERY1_SET, BATTERY2_SET, ANTI_ICE_SET, SHUTOFF_VALVE_ON, SHUTOFF_VALVE_OFF, GO_AROUND, PAUSEON_TOGGLE, PAUSEOFF_TOGGLE, PAUSE_TOGGLE,
            /// <summary>
            /// NEXT_VIEW is the last member. New events appended after it keep every existing
            /// number, unlike insertions earlier in the list.
            /// </summary>
            VIEW_VIRTUAL_COCKPIT_FORWARD, VIEW_MODE, CAPTURE_SCREENSHOT, RELOAD_AIRCRAFT, EXIT, NEXT_VIEW
        };
	}
}
