/*
 * Converts one cockpit input, given as a Variable and a float value, into a SimConnect data write
 * on the user aircraft or a transmitted client event. Analog axes are divided or range-mapped into
 * fractions before they are written. Two-way switches whose simulator command is a toggle are sent
 * only when the cached state read through VFData differs from the wanted position. Panels made of
 * several switches (turboprop ignition, cowl flap contacts, fuel selectors, parking brake, view
 * and pause) keep each switch's last position in fields, so a later input can combine them with
 * earlier ones. Every path needs simconnectP3D to be connected, and a few cases then block the
 * calling thread with a pause.
 */
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Net.Sockets;
using System.Reactive;
using System.Threading;
using VFConnect.Models;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices.Enums;
using SolvoRio;
using ZalneRix.Models.Utils;

namespace VFConnect.Games;
public partial class GamePrepar3D : VFConnectGame, IDisposable
{
    /// <summary>
    /// Dispatches on var and sends at most a few messages per call, reading only val, cached VFData
    /// values and this class's fields. Nothing is returned, so a caller cannot tell whether an
    /// input was applied, ignored by a guard, or dropped for lack of a connection. Cases not listed
    /// in the switch fall through without any effect.
    /// </summary>
    public override void setVariable(Variable var, float val)
    {
        // Without a SimConnect connection every input is dropped rather than queued, and this
        // method keeps no record of it. A switch moved while disconnected is only applied if the
        // caller sends it again.
        if (simconnectP3D != null)
        {
            switch (var)
            {
                // The mapping ranges below treat the TQNeo throttle as spanning -2 to 1. The range
                // 0..1 is forward travel, and -1..0 and below -1 are two bands behind idle. How
                // those bands are used depends on the engine type and on the aircraft's
                // THROTTLE_LOWER_LIMIT.
                case Variable.throttle1TQNeo:
                    // The limit is read fresh on every call, so a change of aircraft takes effect
                    // with the next input without any reset step.
                    float throttleLowerLimit1 = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                    // This check asks GameStatus for the motor type, while the switch cases
                    // further down compare the numeric ENGINE_TYPE from VFData. These are two
                    // separate sources, so a change to engine detection has to account for both.
                    if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                    {
                        // The turboprop mapping keeps the bottom 15% of the output for the bands
                        // behind idle. Forward travel 0..1 is carried onto 0.15..1, so an input of
                        // exactly 0 gives 0.15 and full forward still gives 1.
                        if (val >= 0)
                        {
                            val = LinearInterp.MapValue(val, 0f, 1f, 0.15f, 1f);
                        }
                        else if (val >= -1f)
                        {
                            // The -1..0 band fills the 0..0.15 slice, with -1 giving 0 and values
                            // just below 0 approaching 0.15. An input of exactly -1 lands in this
                            // band, not in the lowest one.
                            val = LinearInterp.MapValue(val, -1f, 0f, 0f, 0.15f);
                        }
                        else
                        {
                            // Below -1 the output runs from 0 at -1 toward throttleLowerLimit1 at
                            // -2, so a negative limit produces a negative throttle only in this
                            // last band. An input below -2 lies outside the source range, and the
                            // result then depends on how MapValue treats such values.
                            val = LinearInterp.MapValue(val, -1f, -2f, 0f, throttleLowerLimit1);
                        }
                    }
                    else
                    {
                        // For non-turboprop engines, values at or above 0 pass through this block
                        // unchanged. Only the negative bands are reshaped, and only when the limit
                        // is below zero.
                        if (throttleLowerLimit1 < 0) //Check if we have a throttle range that is negative, but there is not reverse thrust available.
                        {
                            if (val < 0 && val >= -1f) //Reverse thrust range.
                            {
                                // Here the ranges run from 0 to 0 and from -1 to
                                // throttleLowerLimit1. With a limit of -0.25, an input of -1 sends
                                // -0.25 and -0.5 sends about half of that.
                                val = LinearInterp.MapValue(val, 0f, -1f, 0f, throttleLowerLimit1);
                            }
                            else if (val < -1f) //Cutback range for jets without reverse thrust.
                            {
                                // Everything below -1 is pinned to the limit itself, which is read
                                // again from VFData rather than taken from throttleLowerLimit1.
                                // With the limit at -0.25, inputs of -1.5 and -2 both send -0.25.
                                val = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                            }
                        }

                        // With a zero limit the negative bands have nothing to reach, so clamping
                        // turns any negative input into 0 and caps overshoot at 1. When the limit
                        // is positive neither block runs, and val is sent exactly as received.
                        if (throttleLowerLimit1 == 0)
                        {
                            val = LinearInterp.ClampValue(val, 0f, 1f); //Clamp throttle between 0%-100%
                        }
                    }
                    // The mapped value is sent straight from val and is not stored in
                    // throttle1.value. That field therefore keeps whatever the raw throttle1 case
                    // last wrote.
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Throttle1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, (double)val);
                    break;
                // Mirror of throttle1TQNeo for engine two, with its own local copy of the limit.
                // Any change to one mapping has to be repeated here to keep both levers matching.
                case Variable.throttle2TQNeo:
                    float throttleLowerLimit2 = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                    if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                    {
                        if (val >= 0)
                        {
                            val = LinearInterp.MapValue(val, 0f, 1f, 0.15f, 1f);
                        }
                        else if (val >= -1f)
                        {
                            val = LinearInterp.MapValue(val, -1f, 0f, 0f, 0.15f);
                        }
                        else
                        {
                            val = LinearInterp.MapValue(val, -1f, -2f, 0f, throttleLowerLimit2);
                        }
                    }
                    else
                    {
                        if (throttleLowerLimit2 < 0) //Check if we have a throttle range that is negative, but there is not reverse thrust available.
                        {
                            if (val < 0 && val >= -1f) //Reverse thrust range.
                            {
                                val = LinearInterp.MapValue(val, 0f, -1f, 0f, throttleLowerLimit2);
                            }
                            else if (val < -1f) //Cutback range for jets without reverse thrust.
                            {
                                val = VFData.GetFloat(VFData.VFVar.THROTTLE_LOWER_LIMIT);
                            }
                        }

                        if (throttleLowerLimit2 == 0)
                        {
                            val = LinearInterp.ClampValue(val, 0f, 1f); //Clamp throttle between 0%-100%
                        }
                    }

                    // Written to the Throttle2 definition in the same way Throttle1 is written
                    // above, again without updating throttle2.value.
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Throttle2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, (double)val);
                    break;
                // TQNeo mixture arrives on a 0..10000 scale, so 5000 is sent as 0.5. This case
                // shares mixture1 with the raw mixture1 case, so whichever path ran last sets the
                // stored value.
                case Variable.mixture1TQNeo:
                    mixture1.value = val / 10000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Mixture1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture1.value);
                    break;
                // Same 0..10000 scaling for engine two's mixture, also sharing its field with the
                // raw mixture2 case.
                case Variable.mixture2TQNeo:
                    mixture2.value = val / 10000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Mixture2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture2.value);
                    break;
                // The raw throttle axis is split unevenly: positive counts are divided by 16384
                // and negative counts by 4096. So 8192 sends 0.5, -2048 sends -0.5, and a full
                // -4096 reaches -1. Because val is a float, the division keeps fractions rather
                // than truncating.
                case Variable.throttle1:
                    throttle1.value = (val >= 0 ? val / 16384 : val / 4096);
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Throttle1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, throttle1.value);
                    break;
                // Same uneven scale for engine two: 16384 gives 1 and -4096 gives -1.
                case Variable.throttle2:
                    throttle2.value = (val >= 0 ? val / 16384 : val / 4096);
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Throttle2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, throttle2.value);
                    break;
                // Propeller levers reuse the throttle scaling. An input of 4096 sends 0.25 and
                // -1024 sends -0.25, because the negative side reaches -1 four times sooner.
                case Variable.propeller1:
                    propeller1.value = (val >= 0 ? val / 16384 : val / 4096);
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Propeller1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, propeller1.value);
                    break;
                // Engine two's propeller uses the same split scale and its own stored field.
                case Variable.propeller2:
                    propeller2.value = (val >= 0 ? val / 16384 : val / 4096);
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Propeller2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, propeller2.value);
                    break;
                // Mixture has a single divisor and no negative band here: 16384 gives 1 and 8192
                // gives 0.5. A negative input would be sent negative, since nothing clamps it.
                case Variable.mixture1:
                    mixture1.value = val / 16384;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Mixture1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture1.value);
                    break;
                // Engine two's raw mixture, scaled the same way and overwriting the value the
                // TQNeo case may have stored.
                case Variable.mixture2:
                    mixture2.value = val / 16384;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Mixture2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, mixture2.value);
                    break;

                // Rudder, like the yoke axes below, divides by 5000, so ±5000 gives ±1 and 2500
                // gives 0.5. Values beyond ±5000 are sent beyond ±1, because no clamp is applied.
                case Variable.rudder:
                    rudder.value = val / 5000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Rudder, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rudder.value);
                    break;
                // Toe brakes use a 0..10000 scale, so 7500 sends 0.75. Left and right are written
                // independently, so differential braking is simply two separate writes.
                case Variable.leftBrake:
                    leftBrake.value = val / 10000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftBrake, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftBrake.value);
                    break;
                case Variable.rightBrake:
                    rightBrake.value = val / 10000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightBrake, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightBrake.value);
                    break;

                // Yoke roll drives the aileron definition with the same ±5000 scale as the rudder,
                // so -5000 is full left deflection at -1.
                case Variable.yokeRoll:
                    aileron.value = val / 5000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Aileron, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, aileron.value);
                    break;
                // Yoke pitch drives the elevator definition, again dividing by 5000.
                case Variable.yokePitch:
                    elevator.value = val / 5000;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.Elevator, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, elevator.value);
                    break;
                // Dividing by a positive constant never changes the sign, so this test passes for
                // any val above zero and sends exactly one trim-down step per call. Zero or
                // negative input sends nothing, and holding the control trims only as often as
                // this method is called.
                case Variable.pitchTrimDown:
                    if (val / 32766 > 0)
                    {
                        simconnectP3D.TransmitClientEvent(0, events.ELEV_TRIM_DN, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Same one-step-per-call rule for nose-up trim: any positive val sends a single
                // ELEV_TRIM_UP.
                case Variable.pitchTrimUp:
                    if (val / 32766 > 0)
                    {
                        simconnectP3D.TransmitClientEvent(0, events.ELEV_TRIM_UP, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Rudder trim uses 16383 as the divisor, which again only matters for the sign.
                // Any positive val sends one left step.
                case Variable.rudderTrimLeft:
                    if (val / 16383 > 0)
                    {
                        simconnectP3D.TransmitClientEvent(0, events.RUDDER_TRIM_LEFT, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Any positive val sends one right rudder trim step. Zero, such as a button
                // release, sends nothing.
                case Variable.rudderTrimRight:
                    if (val / 16383 > 0)
                    {
                        simconnectP3D.TransmitClientEvent(0, events.RUDDER_TRIM_RIGHT, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Writes false to the autopilot master definition whatever val is. This input can
                // only turn the autopilot off, while AutopilotMaster below sends an event instead.
                case Variable.apDisengage:
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.AutopilotMaster, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, false);
                    break;

                // Avionics master is driven by a toggle event, so it is sent only when the cached
                // AVIONICS state differs from the wanted val. A call whose val already matches
                // sends nothing. If the same val arrives again before the cache reflects the first
                // toggle, a second toggle goes out.
                case Variable.avionics:
                    if (!(VFData.GetFloat(VFData.VFVar.AVIONICS) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_AVIONICS_MASTER, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Bus 1 uses the same toggle and the same AVIONICS comparison as the avionics
                // case, so either hardware input can switch the one master.
                case Variable.avionicsBus1:
                    if (!(VFData.GetFloat(VFData.VFVar.AVIONICS) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_AVIONICS_MASTER, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Alternator and battery switches are plain data writes. The number the hardware
                // sent reaches the simulator unchanged, with no comparison against the current
                // state.
                case Variable.leftAlternator:
                    leftAlternatorSwitch.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftAlternatorSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftAlternatorSwitch.value);
                    break;
                case Variable.battery:
                    batterySwitch.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.BatterySwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, batterySwitch.value);
                    break;
                case Variable.rightAlternator:
                    rightAlternatorSwitch.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightAlternatorSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightAlternatorSwitch.value);
                    break;

                // ENGINE_TYPE 0 (piston) and 5 (turboprop) give this switch two meanings, and any
                // other engine type makes it do nothing. On a piston aircraft it sets the left
                // engine's left magneto; on a turboprop it acts as the left ignition switch.
                case Variable.magnetoLeftEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoLeftEngineLeftSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                    }
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        // The turboprop branch repeats turbopropLeftEngineStart below. It stores
                        // the switch in leftEngineIgnition, picks the ignition event from it and
                        // leftEngineAutoIgnition, then writes leftEngineStart. Both copies have to
                        // be kept in step.
                        leftEngineIgnition = val;
                        // With val 1, the event parameter depends on the companion auto-ignition
                        // field: 1 there sends parameter 1 and 0 sends 2. Any other stored value
                        // sends no event, but the start write below still happens.
                        if (val == 1)
                        {
                            if (leftEngineAutoIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineAutoIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        // Turning this switch to 0 always sends parameter 0, whatever the
                        // companion field holds.
                        if (val == 0)
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Turn ignite crank OFF
                        }
                        // The start definition receives val itself after the ignition event, so
                        // the ignition setting always reaches the simulator before the starter
                        // command.
                        leftEngineStart.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                    }
                    break;
                // On a turboprop this switch is the left auto-ignition position, the same as
                // turbopropLeftEngineAutoIgnition. Its state is stored first, so a later
                // ignition-switch call reads the new value.
                case Variable.magnetoRightEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoRightEngineLeftSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                    }
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        leftEngineAutoIgnition = val;
                        // The parameter comes from the pair (val, leftEngineIgnition): (1,1) sends
                        // 1, (1,0) sends 0, (0,1) sends 2 and (0,0) sends 0. If leftEngineIgnition
                        // holds anything else, no event is sent. Unlike the ignition switch, this
                        // path never writes leftEngineStart.
                        if (val == 1)
                        {
                            if (leftEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            if (leftEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                    }
                    break;
                // Right-engine counterpart of magnetoLeftEngineLeft. It uses rightEngineIgnition,
                // rightEngineAutoIgnition and the RightEngineStart definition in the same order.
                case Variable.magnetoLeftEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoLeftEngineRightSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                    }
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        rightEngineIgnition = val;
                        if (val == 1)
                        {
                            if (rightEngineAutoIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineAutoIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Turn ignite crank OFF
                        }
                        rightEngineStart.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                    }
                    break;
                // Right-engine counterpart of magnetoRightEngineLeft, with the same parameter
                // table built from rightEngineAutoIgnition and rightEngineIgnition.
                case Variable.magnetoRightEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoRightEngineRightSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                    }
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        rightEngineAutoIgnition = val;
                        if (val == 1)
                        {
                            if (rightEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            if (rightEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Turn ignite crank OFF
                            }
                        }
                    }
                    break;
                // The piston starter is accepted only when the cached left magneto reading equals
                // 3, the same value pistonMagnetoStartEngineLeft tests. Otherwise the input is
                // dropped and no start write is made. Turboprops ignore this input entirely.
                case Variable.leftEngineStart:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT) == 3)
                        {
                            leftEngineStart.value = val;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                        }
                    }
                    break;
                // Right-engine starter, gated the same way on MAGNETO_ENG_RIGHT equal to 3 and on
                // a piston engine type.
                case Variable.rightEngineStart:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT) == 3)
                        {
                            rightEngineStart.value = val;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                        }
                    }
                    break;
                // Direct turboprop ignition input. It behaves exactly like the turboprop branch of
                // magnetoLeftEngineLeft and does nothing on other engine types.
                case Variable.turbopropLeftEngineStart:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        leftEngineIgnition = val;
                        if (val == 1)
                        {
                            if (leftEngineAutoIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineAutoIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Turn ignite crank OFF
                        }
                        leftEngineStart.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                    }
                    break;
                // Direct turboprop auto-ignition input, identical to the turboprop branch of
                // magnetoRightEngineLeft, including the four-way parameter table.
                case Variable.turbopropLeftEngineAutoIgnition:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        leftEngineAutoIgnition = val;
                        if (val == 1)
                        {
                            if (leftEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            if (leftEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (leftEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                    }
                    break;
                // Right-engine ignition input. It stores rightEngineIgnition, selects the event
                // from rightEngineAutoIgnition, then writes RightEngineStart.
                case Variable.turbopropRightEngineStart:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        rightEngineIgnition = val;
                        if (val == 1)
                        {
                            if (rightEngineAutoIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineAutoIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Turn ignite crank OFF
                        }
                        rightEngineStart.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                    }
                    break;
                // Right-engine auto-ignition input, using rightEngineIgnition to pick the event
                // parameter.
                case Variable.turbopropRightEngineAutoIgnition:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        rightEngineAutoIgnition = val;
                        if (val == 1)
                        {
                            if (rightEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                        if (val == 0)
                        {
                            if (rightEngineIgnition == 1) //"AUTO"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)2, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                            else if (rightEngineIgnition == 0) //"ON"
                            {
                                simconnectP3D.TransmitClientEvent(0, events.TURBINE_IGNITION_SWITCH_SET, (uint)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Ignite crank
                            }
                        }
                    }
                    break;

                // These piston-only magneto cases each set one switch field and send it without
                // touching the others, and do nothing on other engine types.
                case Variable.pistonMagnetoRightEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoRightEngineLeftSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                    }
                    break;
                // Left magneto on the left engine: val is written as received. Only an "on" value
                // of 1 also forces that engine's right magneto to 0, written after the left one.
                // Turning it to 0 leaves the right magneto alone.
                case Variable.pistonMagnetoLeftEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoLeftEngineLeftSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                        if (val == 1) //Prevent ILS testing mode.
                        {
                            magnetoRightEngineLeftSwitch.value = 0;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                        }
                    }
                    break;
                // Only val 1 does anything here; it sets both magnetos and writes left then right.
                // A 0 when the switch leaves BOTH changes nothing, until another position's case
                // runs.
                case Variable.pistonMagnetoBothEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (val == 1)
                        {
                            magnetoRightEngineLeftSwitch.value = 1;
                            magnetoLeftEngineLeftSwitch.value = 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                        }
                    }
                    break;
                // START first switches both magnetos on, then writes the starter only if the
                // cached MAGNETO_ENG_LEFT reads 3. That check uses VFData, not the two fields just
                // set here.
                case Variable.pistonMagnetoStartEngineLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (val == 1)
                        {
                            magnetoRightEngineLeftSwitch.value = 1;
                            magnetoLeftEngineLeftSwitch.value = 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineLeftSwitch.value);
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineLeftSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineLeftSwitch.value);
                        }
                        // A val of 0 also reaches this check, so when START is released, 0 is
                        // written to the starter as long as the reading is still 3.
                        if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT) == 3)
                        {
                            leftEngineStart.value = val;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.LeftEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, leftEngineStart.value);
                        }
                    }
                    break;
                // Right engine's right magneto, written directly on piston aircraft only.
                case Variable.pistonMagnetoRightEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoRightEngineRightSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                    }
                    break;
                // Right-engine counterpart of pistonMagnetoLeftEngineLeft: switching the left
                // magneto on also forces the right magneto to 0.
                case Variable.pistonMagnetoLeftEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        magnetoLeftEngineRightSwitch.value = val;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                        if (val == 1)
                        {
                            magnetoRightEngineRightSwitch.value = 0;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                        }
                    }
                    break;
                // Right-engine BOTH position: only val 1 sets and writes both magnetos.
                case Variable.pistonMagnetoBothEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (val == 1)
                        {
                            magnetoRightEngineRightSwitch.value = 1;
                            magnetoLeftEngineRightSwitch.value = 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                        }
                    }
                    break;
                // Right-engine START: both magnetos on for val 1, then the starter write gated on
                // MAGNETO_ENG_RIGHT equal to 3.
                case Variable.pistonMagnetoStartEngineRight:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
                    {
                        if (val == 1)
                        {
                            magnetoRightEngineRightSwitch.value = 1;
                            magnetoLeftEngineRightSwitch.value = 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoLeftEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoLeftEngineRightSwitch.value);
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.MagnetoRightEngineRightSwitch, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, magnetoRightEngineRightSwitch.value);
                        }
                        if (VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT) == 3)
                        {
                            rightEngineStart.value = val;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.RightEngineStart, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, rightEngineStart.value);
                        }
                    }
                    break;

                // Priming only ever switches the pump on. A press sends the toggle when the cached
                // pump state is 0, and a release (val 0) sends nothing. The pump stays on until
                // the fuelPumpLeft case turns it off.
                case Variable.primeLeft:
                    if (val == 1) //Need the pump to be pressed in.
                    {
                        if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_LEFT) == 0) //Check if the pump is off.
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TOGGLE_ELECT_FUEL_PUMP1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Power on the fuel pump.
                        }
                    }
                    break;
                // Same one-way priming for the right pump, checked against FUEL_PUMP_RIGHT.
                case Variable.primeRight:
                    if (val == 1) //Need the pump to be pressed in.
                    {
                        if (VFData.GetFloat(VFData.VFVar.FUEL_PUMP_RIGHT) == 0) //Check if the pump is off.
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TOGGLE_ELECT_FUEL_PUMP2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Power on the fuel pump.
                        }
                    }
                    break;
                // ParkingBrake holds the state this case last requested, checked alongside the
                // annunciator read from the sim. Example: annunciator 0, ParkingBrake 0, val 1
                // sends a toggle and sets ParkingBrake to 1. If val 1 arrives again while the
                // annunciator still reads 0, no toggle goes out and ParkingBrake flips back to 0,
                // so the next val 1 sends another toggle. When the annunciator already equals val,
                // nothing happens.
                case Variable.parkingBrake:
                    if (VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) != val && ParkingBrake != val) //If the dataref doesn't match the input VFVar.PARKING_BRAKE_ANN
                    {
                        ParkingBrake = val;
                        simconnectP3D.TransmitClientEvent(0, events.PARKING_BRAKES, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Toggle parking brake
                    }
                    else if (VFData.GetFloat(VFData.VFVar.PARKING_BRAKE_ANN) != val && ParkingBrake == val) //If the toggle technique fails for some reason...
                    {
                        ParkingBrake = val == 1 ? 0 : 1; //Reset toggle dataref in case the toggle fails.
                    }
                    break;
                // Light switches write val straight to their definitions with no comparison, so
                // sending the same value twice just rewrites it.
                case Variable.beaconLights:
                    beaconLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.BeaconLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, beaconLights.value);
                    break;
                case Variable.landingLights:
                    landingLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.LandingLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingLights.value);
                    break;
                case Variable.taxiLights:
                    taxiLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.TaxiLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, taxiLights.value);
                    break;
                case Variable.navLights:
                    navLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.NavLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, navLights.value);
                    break;
                case Variable.strobeLights:
                    strobeLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.StrobeLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, strobeLights.value);
                    break;
                case Variable.recognLights:
                    recognLights.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.RecognLights, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recognLights.value);
                    break;
                // Pitot heat is a toggle event, sent only when the cached PITOT_HEAT differs from
                // val. A matching val sends nothing.
                case Variable.pitotHeat:
                    if (!(VFData.GetFloat(VFData.VFVar.PITOT_HEAT) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.PITOT_HEAT_TOGGLE, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); //Toggle pitot heat.
                    }
                    break;
                // Propeller deice is toggled only when the cached PROP_DEICE differs from val.
                case Variable.propDeice:
                    if (!(VFData.GetFloat(VFData.VFVar.PROP_DEICE) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_PROPELLER_DEICE, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Propeller sync is toggled only when the cached PROP_SYNC differs from val.
                case Variable.propSync:
                    if (!(VFData.GetFloat(VFData.VFVar.PROP_SYNC) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_PROPELLER_SYNC, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Same toggle-on-mismatch rule against FUEL_PUMP_LEFT. Among the cases here, this
                // is the one that can switch the left pump off again after priming.
                case Variable.fuelPumpLeft:
                    if (!(VFData.GetFloat(VFData.VFVar.FUEL_PUMP_LEFT) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_ELECT_FUEL_PUMP1, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Right pump toggle, compared with FUEL_PUMP_RIGHT.
                case Variable.fuelPumpRight:
                    if (!(VFData.GetFloat(VFData.VFVar.FUEL_PUMP_RIGHT) == val))
                    {
                        simconnectP3D.TransmitClientEvent(0, events.TOGGLE_ELECT_FUEL_PUMP2, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    break;
                // Gear position is written directly from val. ToggleLandingGear below does the
                // same write followed by a pause.
                case Variable.landingGear:
                    landingGear.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.LandingGear, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingGear.value);
                    break;
                // Flaps move one detent per press, counted from the cached FLAP_POSITION. At
                // position 2 a press writes 1, at 0 it is ignored, and a release (val 0) is
                // ignored too. Two presses before the cache updates both start from the same
                // position and write the same detent.
                case Variable.flapsUp:
                    if (val == 1) //Check if the button is being pressed. 
                    {
                        if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) > 0) //Check if the flaps aren't already fully retracted.
                        {
                            flaps.value = VFData.GetFloat(VFData.VFVar.FLAP_POSITION) - 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.Flaps, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flaps.value);
                        }
                    }
                    break;
                // Extension stops at FLAP_DETENTS. With 4 detents and the flaps at 3, a press
                // writes 4, and at 4 further presses do nothing.
                case Variable.flapsDown:
                    if (val == 1) //Check if the button is being pressed. 
                    {
                        if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) < VFData.GetFloat(VFData.VFVar.FLAP_DETENTS)) //Check if the flaps aren't already fully extended.
                        {
                            flaps.value = VFData.GetFloat(VFData.VFVar.FLAP_POSITION) + 1;
                            simconnectP3D.SetDataOnSimObject(DEFINITIONS.Flaps, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flaps.value);
                        }
                    }
                    break;
                // On piston aircraft the lever's 0..1 value is sent as 0..100, so 0.5 becomes 50.
                // On turboprops the same input works as an autofeather-arm switch, toggled only
                // when it differs from the cached AUTOFEATHER. Other engine types ignore it.
                case Variable.cowlFlapsLeft:
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0) //Check if it's a piston engine plane.
                    {
                        cowlFlapsLeft.value = val * 100;
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                    }
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5) //Check if it's a turboprop engine plane.
                    {
                        if (!(VFData.GetFloat(VFData.VFVar.AUTOFEATHER) == val))
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TOGGLE_AUTOFEATHER_ARM, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                    }
                    break;
                // Closed and Open are two contacts of one three-position switch, each stored in
                // its own field so either case can see the other. Closed on gives 0, Open on gives
                // 100, and both off gives 50. A 0 while the other contact is still on leaves
                // cowlFlapsLeft.value unchanged, and that older value is written again.
                case Variable.cowlFlapsLeftClosed:
                    cowlFlapsLeftClosed = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0) //Check if it's a piston engine plane.
                    {
                        if (val == 0)
                        {
                            if (cowlFlapsLeftOpen == 0)
                            {
                                cowlFlapsLeft.value = 50;
                            }
                        }
                        // Example: pressing Closed stores 1 and writes 0. Releasing it with Open
                        // at 0 writes 50.
                        if (val == 1)
                        {
                            cowlFlapsLeft.value = 0;
                        }
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                    }
                    // On turboprops Closed also drives the autofeather-arm toggle, like the
                    // cowlFlapsLeft lever. Its field is still updated for the piston logic.
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 5)
                    {
                        if (!(VFData.GetFloat(VFData.VFVar.AUTOFEATHER) == val))
                        {
                            simconnectP3D.TransmitClientEvent(0, events.TOGGLE_AUTOFEATHER_ARM, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                    }
                    break;
                // Open has no turboprop branch, so on a turboprop it only records its state in
                // cowlFlapsLeftOpen.
                case Variable.cowlFlapsLeftOpen:
                    cowlFlapsLeftOpen = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0) //Check if it's a piston engine plane.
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
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsLeft, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsLeft.value);
                    }
                    break;
                // Right-side three-position switch, piston only, following the same 0 / 50 / 100
                // rule together with cowlFlapsRightOpen.
                case Variable.cowlFlapsRightClosed:
                    cowlFlapsRightClosed = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0) //Check if it's a piston engine plane.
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
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                    }
                    break;
                // Open contact on the right side: 1 writes 100, and 0 writes 50 only if the Closed
                // contact is also off.
                case Variable.cowlFlapsRightOpen:
                    cowlFlapsRightOpen = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINE_TYPE) == 0)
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
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                    }
                    break;
                // Unlike the left lever, this one has no engine-type check. It is sent on every
                // aircraft, with val scaled by 100.
                case Variable.cowlFlapsRight:
                    cowlFlapsRight.value = val * 100;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.CowlFlapsRight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cowlFlapsRight.value);
                    break;
                // Panel lighting is written directly from val.
                case Variable.panelLight:
                    panelLight.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.PanelLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, panelLight.value);
                    break;

                // The four fuel switches are stored in fields so each case can combine them.
                // Before another switch has been reported, its field holds its initial value. The
                // values written are the simulator's selector codes, chosen per engine count.
                case Variable.fuelTankSelectorLeft:
                    fuelTankSelectorLeft = val;
                    // With one engine the left switch chooses between two codes: 0 sends 2 and 1
                    // sends 1. Any other val leaves the previous code, which is then written
                    // again.
                    if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                    {
                        if (val == 0)
                        {
                            fuelTankSelectorEngine1.value = 2; //L
                        }
                        if (val == 1)
                        {
                            fuelTankSelectorEngine1.value = 1; //R
                        }
                    }
                    else
                    {
                        // On twins, closing the left switch sets engine one to 0. If the right
                        // cross-feed field is 1, engine two is also set to 0, and that write goes
                        // out before engine one's.
                        if (val == 0)
                        {
                            fuelTankSelectorEngine1.value = 0; //OFF
                            if (fuelTankSelectorCrossFeedRight == 1) //Cross Feed Right is closed.
                            {
                                fuelTankSelectorEngine2.value = 0; //OFF
                                simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine2.value);
                            }
                        }
                        if (val == 1)
                        {
                            fuelTankSelectorEngine1.value = 2; //L
                        }
                    }
                    // Engine one is written on every path of this case, even when val matched
                    // neither 0 nor 1.
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine1.value);
                    break;
                // The right switch acts only on aircraft with more than one engine; on a single it
                // just records its state. Closing it sets engine two to 0, and engine one too if
                // the left cross-feed is 1. Opening it sends code 3.
                case Variable.fuelTankSelectorRight:
                    fuelTankSelectorRight = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) > 1)
                    {
                        if (val == 0)
                        {
                            fuelTankSelectorEngine2.value = 0; //OFF
                            if (fuelTankSelectorCrossFeedLeft == 1) //Cross Feed Left is closed.
                            {
                                fuelTankSelectorEngine1.value = 0; //OFF
                                simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine1.value);
                            }
                        }
                        if (val == 1)
                        {
                            fuelTankSelectorEngine2.value = 3; //R
                        }
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine2.value);
                    }
                    break;
                // On a single engine, releasing cross-feed returns to the code set by the left
                // switch (0 gives 2, 1 gives 1, as in the left switch case). Opening cross-feed
                // sends 3.
                case Variable.fuelTankSelectorCrossFeedLeft:
                    fuelTankSelectorCrossFeedLeft = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                    {
                        if (val == 0) //Left fuel tank selector is closed.
                        {
                            if (fuelTankSelectorLeft == 0)
                            {
                                fuelTankSelectorEngine1.value = 2; //L if the left selector is off.
                            }
                            else if (fuelTankSelectorLeft == 1)
                            {
                                fuelTankSelectorEngine1.value = 1; //R if the left selector is open.
                            }
                        }
                        if (val == 1) //Left fuel tank selector is opened.
                        {
                            fuelTankSelectorEngine1.value = 3; //BOTH
                        }
                    }

                    //Double engine code:                    
                    else
                    {
                        // On twins the engine-one code depends on which switch cross-feed points
                        // at. With cross-feed 0 it follows the left switch (0 gives 0, 1 gives 2);
                        // with cross-feed 1 it follows the right switch (0 gives 0, 1 gives 15). A
                        // switch field holding anything else keeps the old code.
                        if (val == 0) //Left fuel tank selector is closed.
                        {
                            if (fuelTankSelectorLeft == 0)
                            {
                                fuelTankSelectorEngine1.value = 0; //OFF if the left selector is off.
                            }
                            else if (fuelTankSelectorLeft == 1)
                            {
                                fuelTankSelectorEngine1.value = 2; //L if the left selector is open.
                            }
                        }
                        if (val == 1) //Left fuel tank selector is opened.
                        {
                            if (fuelTankSelectorRight == 0)
                            {
                                fuelTankSelectorEngine1.value = 0; //OFF if the right selector is off.
                            }
                            else if (fuelTankSelectorRight == 1)
                            {
                                fuelTankSelectorEngine1.value = 15; //R if the right selector is open.
                            }
                        }
                    }

                    // Engine one is written on every path, single-engine or twin.
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine1, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine1.value);
                    break;
                // Right cross-feed, twins only. With cross-feed 0 it follows the right switch (0
                // gives 0, 1 gives 3); with cross-feed 1 it follows the left switch (0 gives 0, 1
                // gives 14). On a single engine only the field is recorded.
                case Variable.fuelTankSelectorCrossFeedRight:
                    fuelTankSelectorCrossFeedRight = val;
                    if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) > 1)
                    {
                        if (val == 0) //Right fuel tank selector is closed.
                        {
                            if (fuelTankSelectorRight == 0)
                            {
                                fuelTankSelectorEngine2.value = 0; //OFF if the right selector is off.
                            }
                            else if (fuelTankSelectorRight == 1)
                            {
                                fuelTankSelectorEngine2.value = 3; //R if the right selector is open.
                            }
                        }
                        if (val == 1) //Right fuel tank selector is opened.
                        {
                            if (fuelTankSelectorLeft == 0)
                            {
                                fuelTankSelectorEngine2.value = 0; //OFF if the left selector is off.
                            }
                            else if (fuelTankSelectorLeft == 1)
                            {
                                fuelTankSelectorEngine2.value = 14; //L if the left selector is open.
                            }
                        }
                        simconnectP3D.SetDataOnSimObject(DEFINITIONS.FuelTankSelectorEngine2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fuelTankSelectorEngine2.value);
                    }
                    break;

                // Autopilot mode buttons ignore val and send one event with parameter 1 on every
                // call. Whether an event toggles or sets a mode is decided by the simulator.
                case Variable.AutopilotMaster:
                    simconnectP3D.TransmitClientEvent(0, events.AP_MASTER, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.FlightDirector:
                    simconnectP3D.TransmitClientEvent(0, events.TOGGLE_FLIGHT_DIRECTOR, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.YawDamper:
                    simconnectP3D.TransmitClientEvent(0, events.YAW_DAMPER_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.Autothrottle:
                    simconnectP3D.TransmitClientEvent(0, events.AUTO_THROTTLE_TO_GA, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.LVLChangeBtn:
                    simconnectP3D.TransmitClientEvent(0, events.FLIGHT_LEVEL_CHANGE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // Vertical speed up and down send one increment or decrement event per call, so
                // the step size is whatever the simulator applies per event.
                case Variable.APVSUp:
                    simconnectP3D.TransmitClientEvent(0, events.AP_VS_VAR_INC, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APVSDn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_VS_VAR_DEC, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APNAVBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_NAV1_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APVNAVBtn:
                    break;
                case Variable.APAPRBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_APR_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APREVBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_BC_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APALTBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_ALT_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APVSBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_VS_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // The uint cast truncates the altitude toward zero, so 3500.7 becomes 3500.
                case Variable.APAltitude:
                    simconnectP3D.TransmitClientEvent(0, events.AP_ALT_VAR_SET_ENGLISH, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APIAS:
                    break;
                // The setting is multiplied by 16 before truncation, so 1013.25 becomes 16212.
                case Variable.BaroSetting:
                    simconnectP3D.TransmitClientEvent(0, events.KOHLSMAN_SET, (uint)(val * 16), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // Sends the field planeDegreeMagnetic minus val, so with planeDegreeMagnetic at 90
                // and val at 85 the parameter is 5. The field is read as it stands at the call, so
                // it depends on whatever last updated it.
                case Variable.Gyro:
                    simconnectP3D.TransmitClientEvent(0, events.GYRO_DRIFT_SET, (uint)(planeDegreeMagnetic - val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // Course values are truncated to whole degrees before sending, so 45.9 becomes 45.
                case Variable.APCRS1:
                    simconnectP3D.TransmitClientEvent(0, events.VOR1_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APCRS2:
                    simconnectP3D.TransmitClientEvent(0, events.VOR2_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // The int cast truncates first, so 1200.9 is treated as 1200. The first two bytes
                // of IntToBCD's result are then read as a 16-bit integer in the machine's byte
                // order and widened for the event.
                case Variable.XPDRCode:
                    simconnectP3D.TransmitClientEvent(0, events.XPNDR_SET, (uint)BitConverter.ToInt16(IntToBCD((int)val), 0), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // The status index maps 0 to 0, 1 to 1, 2 to 3 and 3 to 4. Any other val,
                // including a fractional one like 1.5, falls into the default shared with case 0
                // and sends 0.
                case Variable.XPDRStatus:
                    switch (val)
                    {
                        case 0:
                        default:
                            transponderMode.value = 0;
                            break;
                        case 1:
                            transponderMode.value = 1;
                            break;
                        case 2:
                            transponderMode.value = 3;
                            break;
                        case 3:
                            transponderMode.value = 4;
                            break;
                    }
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.TransponderMode, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, transponderMode.value);
                    break;
                // The heading bug is truncated to whole degrees, the same as the course selectors.
                case Variable.APHdg:
                    simconnectP3D.TransmitClientEvent(0, events.HEADING_BUG_SET, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // Receiver buttons ignore val and send one event with parameter 1 per call. A
                // press and a release that both reach here would send two events.
                case Variable.COM1Receiver:
                    simconnectP3D.TransmitClientEvent(0, events.COM1_TRANSMIT_SELECT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.COM2Receiver:
                    simconnectP3D.TransmitClientEvent(0, events.COM2_TRANSMIT_SELECT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV1Receiver:
                    simconnectP3D.TransmitClientEvent(0, events.RADIO_VOR1_IDENT_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV2Receiver:
                    simconnectP3D.TransmitClientEvent(0, events.RADIO_VOR2_IDENT_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.DMEReceiver:
                    simconnectP3D.TransmitClientEvent(0, events.RADIO_DME1_IDENT_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.MKRReceiver:
                    simconnectP3D.TransmitClientEvent(0, events.MARKER_SOUND_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.ADFReceiver:
                    simconnectP3D.TransmitClientEvent(0, events.RADIO_ADF_IDENT_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.APHDGBtn:
                    simconnectP3D.TransmitClientEvent(0, events.AP_HDG_HOLD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // All radio frequencies go through FreqToP3dFormat before sending, except ADF
                // standby, which uses ADFToP3dFormat. ADF active shares the COM/NAV converter.
                case Variable.COM1StandbyFreq:
                    simconnectP3D.TransmitClientEvent(0, events.COM_STBY_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.COM1ActiveFreq:
                    simconnectP3D.TransmitClientEvent(0, events.COM_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.COM2StandbyFreq:
                    simconnectP3D.TransmitClientEvent(0, events.COM2_STBY_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.COM2ActiveFreq:
                    simconnectP3D.TransmitClientEvent(0, events.COM2_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV1StandbyFreq:
                    simconnectP3D.TransmitClientEvent(0, events.NAV1_STBY_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV1ActiveFreq:
                    simconnectP3D.TransmitClientEvent(0, events.NAV1_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV2StandbyFreq:
                    simconnectP3D.TransmitClientEvent(0, events.NAV2_STBY_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.NAV2ActiveFreq:
                    simconnectP3D.TransmitClientEvent(0, events.NAV2_RADIO_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.ADFActiveFreq:
                    simconnectP3D.TransmitClientEvent(0, events.ADF_ACTIVE_SET, FreqToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.ADFStandbyFreq:
                    simconnectP3D.TransmitClientEvent(0, events.ADF_SET, ADFToP3dFormat(val), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                // viewIsExternal records which view this case last asked for, not the simulator's
                // actual view. If the view is changed another way, the flag is out of step until
                // the next press sends the other event.
                case Variable.CameraSwitchViewInOut:
                    if (viewIsExternal) {
                        simconnectP3D.TransmitClientEvent(0, events.VIEW_VIRTUAL_COCKPIT_FORWARD, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        viewIsExternal = false;
                    } else {
                        simconnectP3D.TransmitClientEvent(0, events.VIEW_MODE, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        viewIsExternal = true;
                    }
                    // The sleep blocks the calling thread for 200 ms, so any input handled after
                    // this one on the same thread waits as well.
                    System.Threading.Thread.Sleep(200);  // the single event doesn't work extremely reliably, repeated events work better
                    break;
                // ReleasedYokoNeoOptionsListButton chooses between PAUSEOFF and PAUSEON. val is
                // ignored, so every call alternates the pause command.
                case Variable.PauseFlight:
                    if (ReleasedYokoNeoOptionsListButton) { 
                        // we were in ON mode
                        simconnectP3D.TransmitClientEvent(0, events.PAUSEOFF_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    } else {
                        // we were in OFF mode
                        simconnectP3D.TransmitClientEvent(0, events.PAUSEON_TOGGLE, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    System.Threading.Thread.Sleep(500);  // the single event doesn't work extremely reliably, repeated events work better
                    // The flag flips only after the 500 ms pause, so it always matches the event
                    // just sent.
                    ReleasedYokoNeoOptionsListButton = !ReleasedYokoNeoOptionsListButton; // toggle the mode variable
                    break;
                // val is truncated and passed as the event parameter, with no annunciator
                // comparison as in the parkingBrake case. The thread then waits 500 ms.
                case Variable.ToggleParkingBrake:
                    simconnectP3D.TransmitClientEvent(0, events.PARKING_BRAKES, (uint)val, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    System.Threading.Thread.Sleep(500);  // the single event doesn't work extremely reliably, repeated events work better
                    break;
                // Same direct gear write as the landingGear case, followed by a 500 ms block of
                // the calling thread.
                case Variable.ToggleLandingGear:
                    landingGear.value = val;
                    simconnectP3D.SetDataOnSimObject(DEFINITIONS.LandingGear, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, landingGear.value);
                    System.Threading.Thread.Sleep(500);  // the single event doesn't work extremely reliably, repeated events work better
                    break;
            }
        }
    }
}
