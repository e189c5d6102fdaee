/*
 * Turns hardware input into SimConnect client events: trim steps, audio-panel and display-bezel
 * button presses, and hat-switch view changes. The trim overloads of setVariable read the current
 * trim from the shared VFData store, apply the step, clamp it, write it back and then transmit it,
 * which keeps the store and the simulator in step. The button overloads first let an assignation
 * helper map the raw input array onto that panel's ValCommand list. They then send one event for
 * each command flagged as changed, and only while simconnectConnected is set. The trim and view
 * methods return at once while simconnect2020 is null.
 */
using System;
using VFConnect;
using VFConnect.Games;
using VFConnect.Models;
using Microsoft.FlightSimulator.SimConnect;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices;

namespace VFConnect.Games
{
    public partial class GameFS2020 : VFConnectGame
    {
        /// <summary>
        /// Trim step for an int multiplier: each call moves the chosen axis by val times val2 from
        /// its current value.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, float val, int val2)
        {
            // With no SimConnect client there is nothing to send, so the shared trim values are
            // left untouched too.
            if (simconnect2020 == null)
                return;

            switch (var)
            {
                case VFConnectGame.Variable.elevTrim:
                    // The stored trim is normalized, so it is scaled to the ±16383 event range,
                    // and 81.915 is 16383/200, so each unit of val*val2 is half a percent of that
                    // range; stored 0.5 with val=1 and val2=2 gives 8191.5 - 163.83 = 8027.67.
                    elevTrimPosition = (float)Math.Clamp(VFData.GetFloat(VFData.VFVar.ELEV_TRIM) * 16383f - 81.915 * val * val2, -16383d, 16384d);
                    // The clamped position is divided by 16383 again before it is stored, so
                    // VFData keeps the normalized form that the next call reads back.
                    VFData.Write(VFData.VFVar.ELEV_TRIM, elevTrimPosition / 16383f, true);
                    simconnect2020.TransmitClientEvent(0U, events.ELEVATOR_TRIM_SET, unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case VFConnectGame.Variable.rudderTrim:
                    // Aircraft whose ATC model is in AircraftInvertedRudderTrim keep the sign as
                    // given; every other model has its input direction flipped.
                    if (!AircraftInvertedRudderTrim.Contains(AtcModel))
                    {
                        val *= -1;
                    }
                    // Rudder trim lives in -1..1; stored 0.1 with val=5 and val2=1 on an aircraft
                    // not in the list gives 0.1 - 0.05 = 0.05.
                    rudderTrimPosition = Math.Clamp((VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) + val / 100 * val2), -1f, 1f);
                    VFData.Write(VFData.VFVar.RUDDER_TRIM, rudderTrimPosition, true);
                    // The event takes whole percent, so 0.05 is sent as 5.
                    simconnect2020.TransmitClientEvent(0U, events.RUDDER_TRIM_SET, (uint)(rudderTrimPosition * 100), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case VFConnectGame.Variable.aileronTrim:
                    // Unlike the other axes, this path works straight in -100..100 event units
                    // from aileronTrimValue instead of the VFData store, and it stores no result.
                    var adjustedValue = aileronTrimValue - (val * val2);
                    var clampedValue = Math.Clamp(adjustedValue, -100, +100);
                    simconnect2020.TransmitClientEvent(0U, events.AILERON_TRIM_SET,(uint)clampedValue, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
            }
        }

        /// <summary>
        /// Same trim handling as the int overload, but the multiplier val2 may be fractional, and
        /// aileron trim goes through VFData like rudder trim.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, float val1, float val2)
        {
            if (simconnect2020 == null)
                return;

            switch (var)
            {
                case VFConnectGame.Variable.elevTrim:
                    // Same scaling as the int overload: 81.915 per unit of val1*val2 on the ±16383
                    // scale.
                    elevTrimPosition = (float)Math.Clamp(VFData.GetFloat(VFData.VFVar.ELEV_TRIM) * 16383f - 81.915 * val1 * val2, -16383d, 16384d);
                    VFData.Write(VFData.VFVar.ELEV_TRIM, elevTrimPosition / 16383f, true);
                    simconnect2020.TransmitClientEvent(0U, events.ELEVATOR_TRIM_SET, unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case VFConnectGame.Variable.rudderTrim:
                    if (!AircraftInvertedRudderTrim.Contains(AtcModel))
                    {
                        val1 *= -1;
                    }
                    // Example: stored -0.2 with val1=10 and val2=0.5 on a listed aircraft gives
                    // -0.2 + 0.05 = -0.15, which is sent as -15.
                    rudderTrimPosition = Math.Clamp((VFData.GetFloat(VFData.VFVar.RUDDER_TRIM) + val1 / 100 * val2), -1f, 1f);
                    VFData.Write(VFData.VFVar.RUDDER_TRIM, rudderTrimPosition, true);
                    simconnect2020.TransmitClientEvent(0U, events.RUDDER_TRIM_SET, (uint)(rudderTrimPosition * 100), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case VFConnectGame.Variable.aileronTrim:
                    // Aileron trim subtracts the step and does not consult the inverted-rudder
                    // list; stored 0 with val1=20 and val2=1 gives -0.2, which is sent as -20.
                    aileronTrimPosition = Math.Clamp((VFData.GetFloat(VFData.VFVar.AILERON_TRIM) - val1 / 100 * val2), -1f, 1f);
                    VFData.Write(VFData.VFVar.AILERON_TRIM, aileronTrimPosition, true);
                    simconnect2020.TransmitClientEvent(0U, events.AILERON_TRIM_SET, (uint)(aileronTrimPosition * 100), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
            }
        }

        /// <summary>
        /// Handles boolean button arrays; only the audio panel is wired up.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, bool[] val)
        {
            switch (var)
            {
                case VFConnectGame.Variable.audioPanelButtons:
                    // The helper has to run before the loop, because the loop reads the btnChanged
                    // flags and mapped events it leaves on valCommandsAudioPanel.
                    AudioPanelAssignations.fillFS2020Vars(valCommandsAudioPanel, val);
                    if (simconnectConnected)
                    {
                        foreach (ValCommand value in valCommandsAudioPanel)
                        {
                            // Null slots in the command list are skipped, as are buttons whose
                            // state did not change since the last reset.
                            if (value != null && value.btnChanged)
                            {
                                GameFS2020.events gameVar = value.getFSEvent();
                                // The receive-all toggle is gated by which COM mic is active and
                                // by the command's FS2020Index, instead of being sent
                                // unconditionally.
                                if (gameVar == GameFS2020.events.G1000_COM_RECEIVE_ALL_TOGGLE)
                                {
                                    if(com1Mic && value.FS2020Index != 1)
                                    {
                                        simconnect2020.TransmitClientEvent(0, gameVar, (int)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    }
                                    // The two checks are independent, so with both mics set and an
                                    // index other than 1 and 3, the toggle is sent twice.
                                    if(com2Mic && value.FS2020Index != 3)
                                    {
                                        simconnect2020.TransmitClientEvent(0, gameVar, (int)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    }
                                }
                                else
                                {
                                    simconnect2020.TransmitClientEvent(0, gameVar, (int)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                }
                                // Clearing the change flag after handling keeps the same press
                                // from being re-sent on the next call.
                                value.reset();
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles integer button arrays from the PFD, second PFD and MFD bezels, each with its own
        /// assignation helper and command list.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, int[] val)
        {
            switch (var)
            {
                case VFConnectGame.Variable.PFDButtons:
                    PFDAssignations.fillFS2020Vars(valCommandsPFD, val);
                    if (simconnectConnected)
                    {
                        foreach (ValCommand value in valCommandsPFD)
                        {
                            // A command is sent once for each call while its changed flag is set;
                            // this method does not clear the flag.
                            if (value != null && value.changed)
                            {
                                GameFS2020.events gameVar = value.getFSEvent();
                                simconnect2020.TransmitClientEvent(0,
                                    gameVar,
                                    (int)0,
                                    groupIds.GROUP_1,
                                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                    }
                    break;
                // Same fill-then-send pattern as the PFD, using the second PFD's helper and list.
                case VFConnectGame.Variable.PFD2Buttons:
                    PFD2Assignations.fillFS2020Vars(valCommandsPFD2, val);
                    if (simconnectConnected)
                    {
                        foreach (ValCommand value in valCommandsPFD2)
                        {
                            if (value != null && value.changed)
                            {
                                GameFS2020.events gameVar = value.getFSEvent();
                                simconnect2020.TransmitClientEvent(0,
                                    gameVar,
                                    (int)0,
                                    groupIds.GROUP_1,
                                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                    }
                    break;
                // Same fill-then-send pattern, for the MFD bezel.
                case VFConnectGame.Variable.MFDButtons:
                    MFDAssignations.fillFS2020Vars(valCommandsMFD, val);
                    if (simconnectConnected)
                    {
                        foreach (ValCommand value in valCommandsMFD)
                        {
                            if (value != null && value.changed)
                            {
                                GameFS2020.events gameVar = value.getFSEvent();
                                simconnect2020.TransmitClientEvent(0, gameVar, (int)0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps the yoke hat position to camera view events, and sends nothing for any position not
        /// listed.
        /// </summary>
        public override void SetPOV(Yoko.POSITION val)
        {
            if (simconnect2020 == null)
                return;

            switch (val)
            {
                case Yoko.POSITION.CENTER:
                    // Centering resets the pan and passes 0 as data, while the direction events
                    // below pass 1.
                    simconnect2020.TransmitClientEvent(0U, events.PAN_RESET, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.UP:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_FORWARD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.DOWN:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_REAR, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.LEFT:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_LEFT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.RIGHT:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_RIGHT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.UPLEFT:
                    // Diagonals are built from two events, forward or rear first and then left or
                    // right.
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_FORWARD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_LEFT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.DOWNLEFT:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_REAR, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_LEFT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.UPRIGHT:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_FORWARD, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_RIGHT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Yoko.POSITION.DOWNRIGHT:
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_REAR, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect2020.TransmitClientEvent(0U, events.VIEW_RIGHT, 1, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
            }
        }

    }
}
