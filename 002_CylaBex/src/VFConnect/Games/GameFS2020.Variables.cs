/*
 * Translates each cockpit control reading into a SimConnect call for the user aircraft through the
 * one switch in setVariable. Axes and levers are scaled from their raw units into the ranges that
 * the simulator events or data definitions take. Switches are handled in one of three ways:
 * written as data, sent as set events, or sent as toggle events only when VFData's cached
 * simulator state differs from the requested position. The engine type from GameStatus decides how
 * several inputs are read, so the same magneto or cowl-flap input drives ignition or autofeather
 * on turboprops. Member fields carry switch states between calls (turboprop ignition pairs,
 * cowl-flap contacts, fuel selectors, parking brake, pause), so some results depend on the order
 * in which inputs arrive, and a few cases block the calling thread with Thread.Sleep.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using Microsoft.FlightSimulator.SimConnect;
using VFConnect.Models;
using ZalneRix.Models.Utils;

using System.Threading;
using System.Windows;
using CylaBex.ViewModels;
using CylaBex;
using CylaBex.VFDevices;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices.Enums;
using HidSharp;
using ZalneRix.Models;

namespace VFConnect.Games
{
    public partial class GameFS2020 : VFConnect.Models.VFConnectGame
    {
        /// <summary>
        /// Routes one control input to the simulator: var selects the case and val carries the raw
        /// reading, whose scale differs from case to case (lever fraction, axis count, pedal count,
        /// switch 0 or 1, frequency, heading). Each case either sends a client event or writes a
        /// data definition after storing the value in the matching member field. Many cases also
        /// read VFData's cached simulator state or this object's own switch fields, so the same
        /// call can give different results depending on earlier calls.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, float val)
        {
            // With no SimConnect connection the whole call returns without touching any member
            // field, so switch states reported while disconnected are not remembered for later.
            if (simconnect2020 != null)
            {
                // Variables with no case here pass through the switch with no effect.
                switch (var)
                {
                    /*------------------------FS2020------------------------------------------*/
                    case VFConnectGame.Variable.throttle1TQNeo:
                        // The lower limit is read from VFData on every call, so a change to it
                        // applies on the next lever movement. In the turboprop branch it is the
                        // end point of the deepest band. In the other branch its sign decides
                        // whether negative lever travel is used at all.
                        float throttle_lower_limit = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                        // For turboprops the raw value falls into one of three bands: 0 and above,
                        // -1 up to 0, and below -1. The forward band's lowest output and the
                        // reverse band's highest output are both 0.3, so the two bands meet at
                        // that point.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (val >= 0)
                            {// Up throttle from IDLE to TAKE OFF
                                // After the final scaling by 16383, an output of 0.3 becomes 4914
                                // and an output of 1 becomes 16383.
                                val = LinearInterp.MapValue(val, 0, 1, 0.3f, 1);
                            }
                            else if (val >= -1)
                            {// Down throttle from IDLE to MAX REVERSE
                                // Reverse band: a raw -1 is paired with output 0 and a raw 0 with
                                // 0.3, so reverse travel uses the part of the range below the 0.3
                                // meeting point.
                                val = LinearInterp.MapValue(val, -1, 0, 0, 0.3f);
                            }
                            else
                            {// Condition Lever from CUTOFF to LOW IDLE
                                // Deepest band: inputs from -1 down to -2 are paired with outputs
                                // from 0 to the configured lower limit, so the sign of that limit
                                // decides which way this band moves the output.
                                val = LinearInterp.MapValue(val, -1, -2, 0, throttle_lower_limit);
                            }
                        }
                        else
                        {
                            // For engines other than turboprops, negative lever travel is shaped
                            // only when the configured limit is below zero. With a positive limit
                            // the value passes through unchanged, including negative readings.
                            if (throttle_lower_limit < 0)
                            {
                                if (val < 0 && val >= -1)
                                {
                                    // Between 0 and -1 the lever is scaled toward the limit. For
                                    // example, a limit of -0.25 pairs a raw -1 with -0.25.
                                    val = LinearInterp.MapValue(val, 0, -1, 0f, throttle_lower_limit);
                                }
                                else if (val < -1)
                                {
                                    // Readings past -1 are pinned to the limit itself, read again
                                    // from VFData rather than taken from the local copy above.
                                    val = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                                }
                            }
                            // A limit of exactly zero turns off negative travel: the value is
                            // clamped into 0..1, so a raw -0.5 sends 0 and a raw 1.2 sends 16383.
                            if (throttle_lower_limit == 0)
                            {
                                val = LinearInterp.ClampValue(val, 0f, 1);
                            }
                        }
                        // The normalized lever is scaled by 16383 and truncated toward zero, so
                        // 0.5 becomes 8191.
                        uint throttle1_val = (uint)(16383f * val);
                        // Every event in this method targets the user aircraft with GROUP_1 and
                        // the priority flag. A new case should pass the same three arguments.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.THROTTLE1_SET, throttle1_val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Repeats the throttle 1 case line for line with THROTTLE2_SET. Any change to
                    // the banding must be made in both cases, or the two levers will respond
                    // differently to the same input.
                    case VFConnectGame.Variable.throttle2TQNeo:
                        float throttle_lower_limit2 = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (val >= 0)
                            {
                                val = LinearInterp.MapValue(val, 0, 1, 0.3f, 1);
                            }
                            else if (val >= -1)
                            {
                                val = LinearInterp.MapValue(val, -1, 0, 0, 0.3f);
                            }
                            else
                            {
                                val = LinearInterp.MapValue(val, -1, -2, 0, throttle_lower_limit2);
                            }
                        }
                        else
                        {
                            if (throttle_lower_limit2 < 0)
                            {
                                if (val < 0 && val >= -1)
                                {
                                    val = LinearInterp.MapValue(val, 0, -1, 0f, throttle_lower_limit2);
                                }
                                else if (val < -1)
                                {
                                    val = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                                }
                            }
                            if (throttle_lower_limit2 == 0)
                            {
                                val = LinearInterp.ClampValue(val, 0f, 1);
                            }
                        }
                        // Uses the same 16383 scaling as throttle 1, so equal lever positions give
                        // equal event values.
                        uint throttle2_val = (uint)(16383f * val);
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.THROTTLE2_SET, throttle2_val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Raw throttle path: val is already in event units and is only truncated to an
                    // unsigned integer. There is no banding, clamping or engine-type check.
                    case VFConnectGame.Variable.throttle1:
                        {
                            // The braces give val_uint its own scope, so the throttle 2 case can
                            // reuse the name.
                            uint val_uint = (uint)val;
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.THROTTLE1_SET, val_uint, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    case VFConnectGame.Variable.throttle2:
                        {
                            uint val_uint = (uint)val;
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.THROTTLE2_SET, val_uint, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // The divisor depends on the sign: positive readings use 16384 and negative
                    // ones use 4096. So 16384 writes 1.0 and -4096 writes -1.0, and the negative
                    // side reaches full scale with a quarter of the travel.
                    case VFConnectGame.Variable.propeller1:
                        propeller1.value = val >= 0 ? val / (double)16384 : val / (double)4096;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Propeller1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, propeller1.value);
                        break;
                    // Same sign-dependent scaling for the second propeller lever. The value is
                    // stored in propeller2 before it is written.
                    case VFConnectGame.Variable.propeller2:
                        propeller2.value = val >= 0 ? val / (double)16384 : val / (double)4096;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Propeller2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, propeller2.value);
                        break;
                    // Mixture is divided by 16384 with no sign split, so 8192 writes 0.5.
                    case VFConnectGame.Variable.mixture1:
                        mixture1.value = val / (double)16384;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Mixture1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture1.value);
                        break;
                    case VFConnectGame.Variable.mixture2:
                        mixture2.value = val / (double)16384;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Mixture2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture2.value);
                        break;
                    // The TQ variant uses a 0..10000 scale instead, so 10000 gives 1.0. For
                    // turboprops the fraction is turned into a three-position condition lever
                    // rather than written as mixture: 0.5 and above sends 2, from 0.1 up to 0.5
                    // sends 1, and below 0.1 sends 0. For example, a reading of 3000 gives 0.3 and
                    // sends 1. mixture1.value is updated in both branches.
                    case VFConnectGame.Variable.mixture1TQNeo:
                        mixture1.value = val / (float)10000;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // The starting value of 1 is always replaced by one of the three
                            // branches below.
                            uint conditionLever1 = 1;
                            if (mixture1.value >= 0.5)
                                conditionLever1 = 2;
                            else if (mixture1.value < 0.5 & mixture1.value >= 0.1)
                                conditionLever1 = 1;
                            else
                                conditionLever1 = 0;
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.CONDITION_LEVER_1_SET, conditionLever1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        else
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.Mixture1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture1.value);
                        break;
                    // Engine 2 uses the same 10000 scale and the same thresholds, sent with
                    // CONDITION_LEVER_2_SET or written to Mixture2.
                    case VFConnectGame.Variable.mixture2TQNeo:
                        mixture2.value = val / (float)10000;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            uint conditionLever2 = 1;
                            if (mixture2.value >= 0.5)
                                conditionLever2 = 2;
                            else if (mixture2.value < 0.5 & mixture2.value >= 0.1)
                                conditionLever2 = 1;
                            else
                                conditionLever2 = 0;
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.CONDITION_LEVER_2_SET, conditionLever2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        else
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.Mixture2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture2.value);
                        break;
                    // val is truncated and passed straight through as the event parameter.
                    case VFConnectGame.Variable.GoAround:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AUTO_THROTTLE_TO_GA, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Rudder, aileron and elevator share the 5000 divisor: 5000 writes 1.0 and
                    // -2500 writes -0.5. No clamp is applied, so readings beyond ±5000 are written
                    // beyond ±1.
                    case VFConnectGame.Variable.rudder:
                        rudder.value = val / (float)5000;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Rudder, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rudder.value);
                        break;
                    // The pedal reading is treated as 0..10000 and shifted to a span centred on
                    // zero: 0 gives -16383, 5000 gives 0 and 10000 gives 16383, before truncation
                    // to the event parameter.
                    case VFConnectGame.Variable.leftBrake:
                        leftBrake.value = val / (float)(10000) * (32766) - (16383);
                        if (simconnect2020 != null)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.BRAKE_LEFT, unchecked((uint)(int)leftBrake.value), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Right pedal uses the same 0..10000 mapping, with the result kept in
                    // rightBrake.
                    case VFConnectGame.Variable.rightBrake:
                        rightBrake.value = val / (float)(10000) * (32766) - (16383);
                        if (simconnect2020 != null)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.BRAKE_RIGHT, unchecked((uint)(int)rightBrake.value), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    case VFConnectGame.Variable.yokeRoll:
                        aileron.value = val / (float)5000;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Aileron, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, aileron.value);
                        break;
                    case VFConnectGame.Variable.yokePitch:
                        elevator.value = val / (float)5000;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.Elevator, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, elevator.value);
                        break;
                    // The test val/32766 > 0 is true exactly when val is positive, so a release
                    // (0) sends nothing. The new position starts from the cached ELEV_TRIM
                    // fraction times 16383 and moves by 81.915 per unit of val. It is then clamped
                    // to -16383..16384.
                    case VFConnectGame.Variable.pitchTrimDown:
                        if (val / (double)(32766) > 0)
                        {
                            // Example: a cached trim of 0.1 with val 10 gives 1638.3 - 819.15 =
                            // 819.15. This is stored as 0.05 and sent as 819.
                            elevTrimPosition = Math.Clamp((float)(VFData.GetFloat(VFData.VFVar.ELEV_TRIM) * 16383 - 81.915 * val), -16383f, 16384);
                            // Writing the result back into VFData makes repeated presses add up,
                            // because the next call reads ELEV_TRIM again and steps from this
                            // position.
                            VFData.Write(VFData.VFVar.ELEV_TRIM, elevTrimPosition / 16383, true);
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.ELEVATOR_TRIM_SET, unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Same as trim down with the sign reversed. Once the clamp reaches 16384,
                    // further presses resend that limit.
                    case VFConnectGame.Variable.pitchTrimUp:
                        if (val / (double)(32766) > 0)
                        {
                            elevTrimPosition = Math.Clamp((float)(VFData.GetFloat(VFData.VFVar.ELEV_TRIM) * 16383 + 81.915 * val), -16383f, 16384);
                            VFData.Write(VFData.VFVar.ELEV_TRIM, elevTrimPosition / 16383, true);
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.ELEVATOR_TRIM_SET, unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;

                    // The incoming val is replaced with -1, so each call moves rudder trim exactly
                    // 0.01 to the left whatever the reading was.
                    case VFConnectGame.Variable.rudderTrimLeft:
                        val = -1f;
                        // Rudder trim is kept as a -1..1 fraction in VFData, and the step is
                        // written back before the event, so consecutive calls add up: 0.25 becomes
                        // 0.24. The event carries the fraction times 100 truncated, so only whole
                        // hundredths reach the simulator.
                        rudderTrimPosition = Math.Clamp(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) + val / 100, -1, 1);
                        VFData.Write(VFData.VFVar.RUDDER_TRIM, rudderTrimPosition, true);
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RUDDER_TRIM_SET, (uint)(rudderTrimPosition * 100), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Mirrors the left trim with +1 per call. At 1 the clamp holds the value, so
                    // further presses resend 100.
                    case VFConnectGame.Variable.rudderTrimRight:
                        val = 1f;
                        rudderTrimPosition = Math.Clamp(VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) + val / 100, -1, 1);
                        VFData.Write(VFData.VFVar.RUDDER_TRIM, rudderTrimPosition, true);
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RUDDER_TRIM_SET, (uint)(rudderTrimPosition * 100), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    /*------------------------AUTOPILOT------------------------------------------*/
                    case VFConnectGame.Variable.apDisengage:
                        // The disengage event always carries 0; val is not used.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.APDisengage, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    /*------------------------ELECTRICITY------------------------------------------*/
                    case VFConnectGame.Variable.avionics:
                        // TOGGLE_AVIONICS_MASTER flips the state, so it is sent only when VFData's
                        // cached avionics state differs from the requested position. If it were
                        // sent on every call, reporting the same position twice would flip the
                        // switch back.
                        if (VFData.GetFloat(VFData.VFVar.AVIONICS) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_AVIONICS_MASTER, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // The bus events carry the position itself, so they are sent on every call
                    // without comparing against the cache.
                    case VFConnectGame.Variable.avionicsBus1:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AVIONICS_MASTER_1_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.avionicsBus2:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AVIONICS_MASTER_2_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Same compare-then-toggle pattern as the avionics master, checked against the
                    // cached left alternator state.
                    case VFConnectGame.Variable.leftAlternator:
                        if (VFData.GetFloat(VFData.VFVar.LEFT_ALTERNATOR) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ALTERNATOR1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Both battery events receive the same truncated val, so one switch drives
                    // both batteries.
                    case VFConnectGame.Variable.battery:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.BATTERY1_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); // Some planes are problematic with the Battery state
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.BATTERY2_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Right alternator follows the same compare-then-toggle rule, using
                    // TOGGLE_ALTERNATOR2.
                    case VFConnectGame.Variable.rightAlternator:
                        if (VFData.GetFloat(VFData.VFVar.RIGHT_ALTERNATOR) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ALTERNATOR2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    /*------------------------ENGINES------------------------------------------*/
                    case VFConnectGame.Variable.magnetoLeftEngineLeft:
                        // On piston aircraft this input is a plain magneto switch written as data.
                        // On turboprops the same input acts as the left ignition switch and is
                        // combined with the auto-ignition field to choose the ignition event
                        // value.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineLeftSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // The ignition state is stored before the event is chosen, because the
                            // auto-ignition inputs read this field to compute their own event.
                            leftEngineIgnition = val;
                            // Ignition table for engine 1, shared with the auto-ignition inputs:
                            // ignition 1 with auto 1 sends 1, ignition 1 with auto 0 sends 2, and
                            // ignition 0 sends 0 whatever auto is. Field values other than 0 or 1
                            // send nothing.
                            if (val == 1)
                            {
                                if (leftEngineAutoIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineAutoIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            // On turboprops the ignition switch also drives the engine-start data
                            // with the same val, so switching it off writes 0 to the starter as
                            // well.
                            leftEngineStart.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                        }
                        break;
                    // On turboprops this input is the engine 1 auto-ignition switch. Its stored
                    // value is paired with leftEngineIgnition through the same table seen from the
                    // other switch. For instance, auto 0 with ignition 1 sends 2, and auto 1 with
                    // ignition 0 sends 0. Unlike the ignition input, it never writes engine-start
                    // data.
                    case VFConnectGame.Variable.magnetoRightEngineLeft:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineLeftSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            leftEngineAutoIgnition = val;
                            if (val == 1)
                            {
                                if (leftEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                if (leftEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                        }
                        break;
                    // Right-engine copy of the ignition switch logic, using rightEngineIgnition,
                    // rightEngineAutoIgnition and TURBINE_IGNITION_SWITCH_SET2. The table must
                    // stay identical to the left engine's, or the two engines will react
                    // differently to the same switch positions.
                    case VFConnectGame.Variable.magnetoLeftEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineRightSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            rightEngineIgnition = val;
                            if (val == 1)
                            {
                                if (rightEngineAutoIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineAutoIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            rightEngineStart.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                        }
                        break;
                    // Right-engine copy of the auto-ignition logic. It updates
                    // rightEngineAutoIgnition and reads rightEngineIgnition to pick the event
                    // value.
                    case VFConnectGame.Variable.magnetoRightEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineRightSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            rightEngineAutoIgnition = val;
                            if (val == 1)
                            {
                                if (rightEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                if (rightEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                        }
                        break;
                    // The piston starter is written only while VFData's cached left magneto
                    // reading equals 3. In any other position both press and release are dropped.
                    case VFConnectGame.Variable.leftEngineStart:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT) == 3)
                            {
                                leftEngineStart.value = val;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                            }
                        }
                        break;
                    // The right starter follows the same rule, checked against the cached
                    // MAGNETO_ENG_RIGHT reading.
                    case VFConnectGame.Variable.rightEngineStart:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT) == 3)
                            {
                                rightEngineStart.value = val;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                            }
                        }
                        break;
                    // Dedicated turboprop input with the same effect as the turboprop branch of
                    // magnetoLeftEngineLeft. Both write leftEngineIgnition, so whichever was
                    // called last decides the table lookup.
                    case VFConnectGame.Variable.turbopropLeftEngineStart:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            leftEngineIgnition = val;
                            if (val == 1)
                            {
                                if (leftEngineAutoIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineAutoIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            leftEngineStart.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);

                        }
                        break;
                    // Dedicated auto-ignition input equal to the turboprop branch of
                    // magnetoRightEngineLeft. Both update leftEngineAutoIgnition, so the two
                    // inputs share one remembered state.
                    case VFConnectGame.Variable.turbopropLeftEngineAutoIgnition:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            leftEngineAutoIgnition = val;
                            if (val == 1)
                            {
                                if (leftEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                if (leftEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (leftEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                        }
                        break;
                    // Dedicated right-engine ignition input with the same table and engine-start
                    // write as the left one, using the right-engine fields and SET2 event.
                    case VFConnectGame.Variable.turbopropRightEngineStart:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            rightEngineIgnition = val;
                            if (val == 1)
                            {
                                if (rightEngineAutoIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineAutoIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            rightEngineStart.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                        }
                        break;
                    // Dedicated right-engine auto-ignition input. It mirrors the left one and
                    // shares rightEngineAutoIgnition with magnetoRightEngineRight.
                    case VFConnectGame.Variable.turbopropRightEngineAutoIgnition:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            rightEngineAutoIgnition = val;
                            if (val == 1)
                            {
                                if (rightEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 0)
                            {
                                if (rightEngineIgnition == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                else if (rightEngineIgnition == 0)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TURBINE_IGNITION_SWITCH_SET2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                        }
                        break;
                    // Right magneto of the left engine alone. Unlike the left-magneto input below,
                    // it does not clear the other magneto.
                    case VFConnectGame.Variable.pistonMagnetoRightEngineLeft:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineLeftSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                        }
                        break;
                    // Selecting the left magneto switches the right one off, so this input acts as
                    // a selector position rather than an independent switch. A release (0)
                    // switches the left magneto off and leaves the right one untouched.
                    case VFConnectGame.Variable.pistonMagnetoLeftEngineLeft:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineLeftSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                            if (val == 1)
                            {
                                magnetoRightEngineLeftSwitch.value = 0;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                            }
                        }
                        break;
                    // Both magnetos are switched on together when val is 1. A 0 changes nothing,
                    // so moving out of this position relies on another magneto input to set the
                    // switches.
                    case VFConnectGame.Variable.pistonMagnetoBothEngineLeft:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineLeftSwitch.value = 1;
                                magnetoLeftEngineLeftSwitch.value = 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                            }
                        }
                        break;
                    // Start position: on press, both magnetos are switched on first. The starter
                    // then follows val, but only if the cached MAGNETO_ENG_LEFT reading already
                    // equals 3. That reading comes from VFData, not from the switch fields just
                    // written, so a release reaches the starter only under the same condition.
                    case VFConnectGame.Variable.pistonMagnetoStartEngineLeft:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineLeftSwitch.value = 1;
                                magnetoLeftEngineLeftSwitch.value = 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                            }
                            if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT) == 3)
                            {
                                leftEngineStart.value = val;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                            }
                        }
                        break;
                    // Right-engine copies of the four piston magneto positions follow, with the
                    // same rules applied to the Right fields and to MAGNETO_ENG_RIGHT.
                    case VFConnectGame.Variable.pistonMagnetoRightEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineRightSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                        }
                        break;
                    case VFConnectGame.Variable.pistonMagnetoLeftEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineRightSwitch.value = val;
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                            if (val == 1)
                            {
                                magnetoRightEngineRightSwitch.value = 0;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                            }
                        }
                        break;
                    case VFConnectGame.Variable.pistonMagnetoBothEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineRightSwitch.value = 1;
                                magnetoLeftEngineRightSwitch.value = 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                            }
                        }
                        break;
                    case VFConnectGame.Variable.pistonMagnetoStartEngineRight:
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineRightSwitch.value = 1;
                                magnetoLeftEngineRightSwitch.value = 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                            }
                            if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT) == 3)
                            {
                                rightEngineStart.value = val;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                            }
                        }
                        break;
                    // Priming acts only on press and only when the cached left pump reading is 0.
                    // It toggles the electric pump on and never toggles it off, so the pump stays
                    // on after the button is released.
                    case VFConnectGame.Variable.primeLeft:
                        if (val == 1)
                        {
                            if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_LEFT) == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ELECT_FUEL_PUMP1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                        break;
                    // Right priming follows the same press-only rule against the cached right pump
                    // reading, using TOGGLE_ELECT_FUEL_PUMP2.
                    case VFConnectGame.Variable.primeRight:
                        if (val == 1)
                        {
                            if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_RIGHT) == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ELECT_FUEL_PUMP2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                        break;
                    /*------------------------LIGHTS------------------------------------------*/
                    case VFConnectGame.Variable.parkingBrake:
                        {
                            // ParkingBrake is this object's memory of the last position sent, and
                            // it is checked alongside the cached annunciator. Because
                            // PARKING_BRAKES toggles, the event goes out only when both differ
                            // from val. If the simulator differs but the memory already equals
                            // val, the memory is flipped instead, so the next call with the same
                            // val passes the first test and sends. Example: switch at 1,
                            // annunciator 0, memory 1; this call sets the memory to 0, and the
                            // next call sends the toggle.
                            if (VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) != val & ParkingBrake != val)
                            {
                                ParkingBrake = val;
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.PARKING_BRAKES, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            else if (VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) != val & ParkingBrake == val)
                            {
                                ParkingBrake = val == 1 ? 0 : 1;
                            }
                        }
                        break;
                    // Light switches are written straight from val with no comparison against
                    // cached state, so repeated calls rewrite the same value.
                    case VFConnectGame.Variable.beaconLights:
                        beaconLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.BeaconLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, beaconLights.value);
                        break;
                    case VFConnectGame.Variable.landingLights:
                        landingLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.LandingLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingLights.value);
                        break;
                    case VFConnectGame.Variable.taxiLights:
                        taxiLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.TaxiLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, taxiLights.value);
                        break;
                    case VFConnectGame.Variable.navLights:
                        navLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.NavLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, navLights.value);
                        break;
                    case VFConnectGame.Variable.strobeLights:
                        strobeLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.StrobeLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, strobeLights.value);
                        break;
                    case VFConnectGame.Variable.recognLights:
                        recognLights.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.RecognLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recognLights.value);
                        break;
                    /*------------------------SWITCHES------------------------------------------*/
                    case VFConnectGame.Variable.pitotHeat:
                        // Pitot heat uses a toggle event, so it is compared with the cached state
                        // first, like the other toggles.
                        if (VFData.GetFloat(VFData.VFVar.PITOT_HEAT) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.PITOT_HEAT_TOGGLE, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Anti-ice uses a set event carrying val, but it is still sent only when the
                    // cached prop de-ice state differs.
                    case VFConnectGame.Variable.propDeice:
                        if (VFData.GetFloat(VFData.VFVar.PROP_DEICE) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.ANTI_ICE_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Propeller sync is a toggle, gated on the cached PROP_SYNC state.
                    case VFConnectGame.Variable.propSync:
                        if (VFData.GetFloat(VFData.VFVar.PROP_SYNC) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_PROPELLER_SYNC, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // The fuel pump switches compare against the same cached pump readings that
                    // the prime inputs above test.
                    case VFConnectGame.Variable.fuelPumpLeft:
                        if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_LEFT) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ELECT_FUEL_PUMP1, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    case VFConnectGame.Variable.fuelPumpRight:
                        if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_RIGHT) != val)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_ELECT_FUEL_PUMP2, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    /*------------------------LEVERS------------------------------------------*/
                    case VFConnectGame.Variable.landingGear:
                        // Gear is written as data straight from val. ToggleLandingGear further
                        // down does the same write and then pauses.
                        landingGear.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.LandingGear, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingGear.value);
                        break;
                    /*------------------------FLAPS-------------------------------------------*/
                    case VFConnectGame.Variable.flapsUp:
                        // Flaps move one detent per press, starting from the cached position, and
                        // a release does nothing. At position 0 the up button is ignored.
                        if (val == 1)
                        {
                            if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) > 0)
                            {
                                // Example: a cached position of 2 writes 1.
                                flaps.value = VFData.GetFloat(VFData.VFVar.FLAP_POSITION) - 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.Flaps, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flaps.value);
                            }
                        }
                        break;
                    case VFConnectGame.Variable.flapsDown:
                        if (val == 1)
                        {
                            // Down is ignored once the cached position reaches FLAP_DETENTS. For
                            // example, position 2 of 4 writes 3. Rapid presses each step from
                            // whatever VFData holds at that moment.
                            if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) < VFData.GetFloat(VFData.VFVar.FLAP_DETENTS))
                            {
                                flaps.value = VFData.GetFloat(VFData.VFVar.FLAP_POSITION) + 1;
                                simconnect2020.SetDataOnSimObject(DEFINITIONS.Flaps, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flaps.value);
                            }
                        }
                        break;
                    /*------------------------EXHAUST GAZ-------------------------------------------*/
                    case VFConnectGame.Variable.cowlFlapsLeft:
                        // On piston aircraft the switch value is multiplied by 100 and written as
                        // the left cowl flap position, so 1 writes 100 and 0.5 writes 50. On
                        // turboprops the same input arms or disarms autofeather, toggling only
                        // when the cached AUTOFEATHER state differs from val.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            cowlFlapsLeft.value = (val * 100);
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (VFData.GetFloat(VFData.VFVar.AUTOFEATHER) != val)
                            {
                                 simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_AUTOFEATHER_ARM, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                        break;
                    // cowlFlapsLeftClosed and cowlFlapsLeftOpen hold the two contacts of one
                    // three-position input. Each case stores its own contact and reads the other:
                    // closed on writes 0, open on writes 100, and releasing one contact while the
                    // other is 0 writes 50. Releasing while the other contact is 1 keeps the
                    // previous position, which is still rewritten.
                    case VFConnectGame.Variable.cowlFlapsLeftClosed:
                        cowlFlapsLeftClosed = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftOpen == 0)
                                {
                                    cowlFlapsLeft.value = 50;
                                }
                            }
                            if (val == 1)
                            {
                                cowlFlapsLeft.value = 0;
                            }
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                        }
                        // Turboprops reuse the closed contact for the same autofeather toggle as
                        // the cowlFlapsLeft input.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (VFData.GetFloat(VFData.VFVar.AUTOFEATHER) != val)
                            {
                                 simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_AUTOFEATHER_ARM, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                        break;
                    // Open contact for the left cowl flaps. It has no turboprop branch, so on
                    // turboprops only the field is updated.
                    case VFConnectGame.Variable.cowlFlapsLeftOpen:
                        cowlFlapsLeftOpen = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftClosed == 0)
                                {
                                    cowlFlapsLeft.value = 50;
                                }
                            }
                            if (val == 1)
                            {
                                cowlFlapsLeft.value = 100;
                            }
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                        }
                        break;
                    // Right-side copy of the closed contact. It has no turboprop branch, so only
                    // the field changes on turboprops.
                    case VFConnectGame.Variable.cowlFlapsRightClosed:
                        cowlFlapsRightClosed = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsRightOpen == 0)
                                {
                                    cowlFlapsRight.value = 50;
                                }
                            }
                            if (val == 1)
                            {
                                cowlFlapsRight.value = 0;
                            }
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                        }
                        break;
                    // Right-side open contact: 100 when on, and 50 when released while the closed
                    // contact is also 0.
                    case VFConnectGame.Variable.cowlFlapsRightOpen:
                        cowlFlapsRightOpen = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsRightClosed == 0)
                                {
                                    cowlFlapsRight.value = 50;
                                }
                            }
                            if (val == 1)
                            {
                                cowlFlapsRight.value = 100;
                            }
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                        }
                        break;
                    // Unlike the left input, the right cowl flap write has no engine-type check,
                    // so it also runs on turboprops.
                    case VFConnectGame.Variable.cowlFlapsRight:
                        cowlFlapsRight.value = (val * 100);
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                        break;
                    // Panel light is written as data straight from val.
                    case VFConnectGame.Variable.panelLight:
                        panelLight.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.PanelLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, panelLight.value);
                        break;
                    /*------------------------FUEL-TANK-SELECTOR-------------------------------------*/
                    case VFConnectGame.Variable.fuelTankSelectorLeft:
                        // The four fuel inputs share fuelTankSelectorValue and the four selector
                        // fields, so each result depends on switches reported in earlier calls.
                        // Each case stores its own switch first. On single-engine aircraft this
                        // left input leaves fuelTankSelectorValue unchanged and resends whatever
                        // the last fuel case computed.
                        fuelTankSelectorLeft = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {

                        }
                        else
                        {
                            // With more than one engine, left off gives 0 and left on gives 2.
                            // When left goes off while the right crossfeed field is 1, that 0 is
                            // also sent to the second selector before the first.
                            if (val == 0)
                            {
                                fuelTankSelectorValue = 0;
                                if (fuelTankSelectorCrossFeedRight == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_2_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 1)
                            {
                                fuelTankSelectorValue = 2;
                            }
                        }
                        // Values of val other than 0 or 1 leave the shared value unchanged, and it
                        // is resent as it stands.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.fuelTankSelectorRight:
                        fuelTankSelectorRight = val;
                        // With one engine, the right and left fields together choose the events:
                        // both off sends SHUTOFF_VALVE_ON and 0; both on sends 1; only right on
                        // sends 3; only left on sends 2. The last three cases send
                        // SHUTOFF_VALVE_OFF first. The left field must already hold the left
                        // switch position from an earlier call.
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {
                            if (val == 0 & fuelTankSelectorLeft == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.SHUTOFF_VALVE_ON, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                fuelTankSelectorValue = 0;
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            else if (val == 1 & fuelTankSelectorLeft == 1)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.SHUTOFF_VALVE_OFF, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                fuelTankSelectorValue = 1;
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            else if (val == 1 & fuelTankSelectorLeft == 0)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.SHUTOFF_VALVE_OFF, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                fuelTankSelectorValue = 3;
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            else if (val == 0 & fuelTankSelectorLeft == 1)
                            {
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.SHUTOFF_VALVE_OFF, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                fuelTankSelectorValue = 2;
                                simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                        else
                        {
                            // With more than one engine, right off gives 0, and when the left
                            // crossfeed field is 1 that 0 also goes to the first selector. Right
                            // on gives 3. The result is always sent to the second selector.
                            if (val == 0)
                            {
                                fuelTankSelectorValue = 0;
                                if (fuelTankSelectorCrossFeedLeft == 1)
                                {
                                    simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                            }
                            if (val == 1)
                            {
                                fuelTankSelectorValue = 3;
                            }
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_2_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    // Left crossfeed: with one engine nothing is computed, but the shared value is
                    // still resent to the first selector. With more engines, off falls back to the
                    // left switch field (0 or 2) and on follows the right switch field (0 or 15).
                    case VFConnectGame.Variable.fuelTankSelectorCrossFeedLeft:
                        fuelTankSelectorCrossFeedLeft = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {
                            //do nothing
                        }
                        else
                        {
                            if (val == 0)
                            {
                                if (fuelTankSelectorLeft == 0)
                                { fuelTankSelectorValue = 0; }
                                else if (fuelTankSelectorLeft == 1)
                                { fuelTankSelectorValue = 2; }
                            }
                            if (val == 1)
                            {
                                if (fuelTankSelectorRight == 0)
                                { fuelTankSelectorValue = 0; }
                                else if (fuelTankSelectorRight == 1)
                                { fuelTankSelectorValue = 15; }
                            }
                        }
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Right crossfeed acts only with more than one engine. Off falls back to the
                    // right switch field (0 or 3), on follows the left switch field (0 or 14), and
                    // the result goes to the second selector. With one engine only the field is
                    // stored.
                    case VFConnectGame.Variable.fuelTankSelectorCrossFeedRight:
                        fuelTankSelectorCrossFeedRight = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) > 1)
                        {
                            if (val == 0)
                            {
                                if (fuelTankSelectorRight == 0)
                                { fuelTankSelectorValue = 0; }
                                else if (fuelTankSelectorRight == 1)
                                { fuelTankSelectorValue = 3; }
                            }
                            // Example: left switch reported on earlier, then right crossfeed
                            // switched on, sends 14 to the second selector.
                            if (val == 1)
                            {
                                if (fuelTankSelectorLeft == 0)
                                { fuelTankSelectorValue = 0; }
                                else if (fuelTankSelectorLeft == 1)
                                { fuelTankSelectorValue = 14; }
                            }
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FUEL_SELECTOR_2_SET, fuelTankSelectorValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        break;
                    /*------------------------AUTOPILOT------------------------------------------*/
                    case VFConnectGame.Variable.AutopilotMaster:
                        // The autopilot buttons send a fixed parameter of 1 and ignore val. Each
                        // call sends one event, so a caller that also reports button releases
                        // sends it twice.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_MASTER, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.FlightDirector:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.TOGGLE_FLIGHT_DIRECTOR, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.YawDamper:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.YAW_DAMPER_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Sends the same event as the GoAround case, but with a fixed 1 instead of
                    // val.
                    case VFConnectGame.Variable.Autothrottle:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AUTO_THROTTLE_TO_GA, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.LVLChangeBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.FLIGHT_LEVEL_CHANGE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APVSUp:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_VS_VAR_INC, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APVSDn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_VS_VAR_DEC, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APNAVBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_NAV1_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // The VNAV input here and the IAS input further down are accepted and have no
                    // effect.
                    case VFConnectGame.Variable.APVNAVBtn:
                        break;
                    case VFConnectGame.Variable.APAPRBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_APR_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APREVBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_BC_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APALTBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_ALT_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APVSBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_VS_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Altitude lock is written as data straight from val, with no rounding.
                    case VFConnectGame.Variable.APAltitude:
                        apAltitudeLock.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.AUTOPILOT_ALTITUDE_LOCK_VAR, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, apAltitudeLock.value);
                        break;
                    case VFConnectGame.Variable.APIAS:
                        break;
                    /*-----------------------INSTRUMENTS----------------------------------------*/
                    case VFConnectGame.Variable.BaroSetting:
                        // The barometric value is multiplied by 16 before truncation: 1013 becomes
                        // 16208 and 29.92 becomes 478.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.KOHLSMAN_SET, (uint)(val * 16), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.Gyro:
                        // The gyro drift parameter is the member planeDegreeMagnetic minus the
                        // requested heading: 92 with a request of 90 sends 2.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.GYRO_DRIFT_SET, (uint)(planeDegreeMagnetic - val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APCRS1:
                        // Course values are truncated to whole degrees before sending.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.VOR1_SET, (uint)(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APCRS2:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.VOR2_SET, (uint)(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.XPDRCode:
                        // The code is packed by IntToBCD, and the first two bytes of its result
                        // are read as a 16-bit integer, which is then widened to the event
                        // parameter.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.XPNDR_SET, (uint)BitConverter.ToInt16(IntToBCD((int)val), 0), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.XPDRStatus:
                        // Transponder mode is mapped from the panel position: 1 stays 1, 2 becomes
                        // 3, 3 becomes 4, and anything else, including 0 and fractions, writes 0.
                        switch (val)
                        {
                            case 1:
                                transponderMode.value = 1;
                                break;
                            case 2:
                                transponderMode.value = 3;
                                break;
                            case 3:
                                transponderMode.value = 4;
                                break;
                            default:
                                transponderMode.value = 0;
                                break;
                        }
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.TransponderMode, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, transponderMode.value);
                        break;
                    // The heading bug value is truncated to whole degrees.
                    case VFConnectGame.Variable.APHdg:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.HEADING_BUG_SET, (uint)(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // The receiver buttons send a fixed 1 and ignore val, so every call sends the
                    // event once.
                    case VFConnectGame.Variable.COM1Receiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM1_TRANSMIT_SELECT, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.COM2Receiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM2_TRANSMIT_SELECT, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV1Receiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RADIO_VOR1_IDENT_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV2Receiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RADIO_VOR2_IDENT_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.DMEReceiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RADIO_DME1_IDENT_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.MKRReceiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.MARKER_SOUND_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.ADFReceiver:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.RADIO_ADF_IDENT_TOGGLE, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.APHDGBtn:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.AP_HDG_HOLD, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    // Frequencies are truncated to an integer before being multiplied by 1000, so
                    // any fractional part of val is dropped: 121500 becomes 121500000, and
                    // 121500.9 gives the same.
                    case VFConnectGame.Variable.COM1StandbyFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM_STBY_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.COM1ActiveFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.COM2StandbyFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM2_STBY_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.COM2ActiveFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.COM2_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV1StandbyFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.NAV1_STBY_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV1ActiveFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.NAV1_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV2StandbyFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.NAV2_STBY_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.NAV2ActiveFreq:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.NAV2_RADIO_SET_HZ, (uint)(val) * 1000, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.ADFActiveFreq:
                        // The ADF frequency is packed by IntToBCDFs2020, and the first four bytes
                        // of its result are read as an unsigned 32-bit parameter.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.ADF_ACTIVE_SET, BitConverter.ToUInt32(IntToBCDFs2020((int)val), 0), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.ADFStandbyFreq:
                        // Same packing. The overload without an offset reads from the start of the
                        // array, as the active case does.
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.ADF_STBY_SET, BitConverter.ToUInt32(IntToBCDFs2020((int)val)), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case VFConnectGame.Variable.CameraSwitchViewInOut:
                        // The camera alternates between the two written values: when the cached
                        // VIEW_IS_EXTERNAL reads 2 the view is written as 3, otherwise as 2. val
                        // is not used.
                        if (VFData.GetFloat(VFData.VFVar.VIEW_IS_EXTERNAL) == 2)
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CAMERA_VIEW, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, 3d);
                        else
                            simconnect2020.SetDataOnSimObject(DEFINITIONS.CAMERA_VIEW, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, 2d);
                        // The 200 ms sleep blocks the calling thread, so back-to-back calls on one
                        // thread switch the view at most about five times a second.
                        Thread.Sleep(200);
                        break;
                    case VFConnectGame.Variable.PauseFlight:
                        // Pause alternates on each call using only this object's flag, not val or
                        // the simulator's pause state. A true flag sends PAUSEOFF_TOGGLE,
                        // otherwise PAUSEON_TOGGLE is sent, and the flag flips after the 500 ms
                        // wait. Pausing or resuming by other means does not change the flag.
                        if (ReleasedYokoNeoOptionsListButton)
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.PAUSEOFF_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        else
                        {
                            simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.PAUSEON_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        Thread.Sleep(500);
                        ReleasedYokoNeoOptionsListButton = !ReleasedYokoNeoOptionsListButton;
                        break;
                    // Passes the truncated val to the parking-brake event directly, bypassing the
                    // annunciator and memory checks of the parkingBrake case. It then blocks the
                    // thread for 500 ms.
                    case VFConnectGame.Variable.ToggleParkingBrake:
                        simconnect2020.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, events.PARKING_BRAKES, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        Thread.Sleep(500);
                        break;
                    // Same data write as the landingGear case, followed by a 500 ms block of the
                    // calling thread.
                    case VFConnectGame.Variable.ToggleLandingGear:
                        landingGear.value = val;
                        simconnect2020.SetDataOnSimObject(DEFINITIONS.LandingGear, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingGear.value);
                        Thread.Sleep(500);
                        break;
                }
            }
        }
    }
}
