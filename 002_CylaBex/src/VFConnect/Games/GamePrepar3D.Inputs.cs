/*
 * Translates hardware input from trim wheels, audio panel buttons and the hat switch into Prepar3D
 * client events sent through simconnectP3D. The two trim overloads compute a new trim value from
 * the current simulator reading plus the wheel delta (val times val2), clamp it, and in most cases
 * keep it in a stored position field before transmitting. Audio panel states are passed to
 * valCommandsAudioPanel; only entries marked changed send an event and are then reset. Hat switch
 * positions map to view events, and a centre press counts toward a double press that _timer and
 * timer_callback bound.
 */
using System;
using System.Text;
using LockheedMartin.Prepar3D.SimConnect;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices;

namespace VFConnect.Games;

public partial class GamePrepar3D : VFConnect.Models.VFConnectGame, IDisposable
{
    public override void setVariable(Variable var, float val, int val2)
    {
        // Trim events go out only when a connection exists and simvarsMapped is set, so inputs
        // that arrive earlier are dropped.
        if (simconnectP3D != null && simvarsMapped)
        {
            switch (var)
            {
                case Variable.elevTrim:
                    // The target is the indicator scaled by 16383 minus the wheel step. For
                    // example, indicator 0.5 with val 2 and val2 1 gives 8191.5 - 163.83 =
                    // 8027.67.
                    float newElevTrimPosition = (float)(elevatorTrimIndicator * 16383 - 81.915 * val * val2);
                    float newElevTrimPositionNormalized = Math.Clamp(newElevTrimPosition, -16383, 16384);

                    // elevTrimPosition only moves in the direction the wheel turned: a negative
                    // val may only raise it and a positive val may only lower it. Otherwise the
                    // previous stored position is sent again.
                    if ((val < 0 && newElevTrimPositionNormalized > elevTrimPosition)) elevTrimPosition = newElevTrimPositionNormalized;
                    if ((val > 0 && newElevTrimPositionNormalized < elevTrimPosition)) elevTrimPosition = newElevTrimPositionNormalized;

                    simconnectP3D.TransmitClientEvent(0, events.ELEVATOR_TRIM_SET, unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.rudderTrim:
                    // Subtracting a negated product adds val*val2 to the percentage. For example,
                    // rudderTrimValue 0.1 with val 3 and val2 1 gives 10 + 3 = 13, clamped to
                    // [-100, 100].
                    float newRudderTrimPosition = (float)(rudderTrimValue * 100 - val * val2 * -1);
                    newRudderTrimPosition = Math.Clamp(newRudderTrimPosition, -100, 100);

                    // Convert.ToInt32 rounds to the nearest integer. Reinterpreting its bytes as a
                    // uint keeps the two's-complement pattern, so -5 is sent as 0xFFFFFFFB rather
                    // than failing a conversion.
                    byte[] rudderTrimBytes = BitConverter.GetBytes(Convert.ToInt32(newRudderTrimPosition));
                    uint rudderTrimData = BitConverter.ToUInt32(rudderTrimBytes, 0);

                    simconnectP3D.TransmitClientEvent(0, events.RUDDER_TRIM_SET,
                        rudderTrimData, groupIds.GROUP_1,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
            }
        }
    }

    public override void setVariable(Variable var, float val, float val2)
    {
        if (simconnectP3D != null && simvarsMapped)
        {
            switch (var)
            {
                case Variable.elevTrim:
                    // Unlike the int overload, this elevator path has no direction guard. The
                    // computed and clamped value replaces elevTrimPosition every time.
                    elevTrimPosition = (float)(elevatorTrimIndicator * 16383 - 81.915 * val * val2);
                    elevTrimPosition = Math.Clamp(elevTrimPosition, -16383, 16384);

                    simconnectP3D.TransmitClientEvent(0u, events.ELEVATOR_TRIM_SET,
                        unchecked((uint)(int)elevTrimPosition), groupIds.GROUP_1,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.rudderTrim:
                    // Same formula as the int-overload rudder path. Here, though, the result is
                    // stored in rudderTrimPosition behind a direction guard and cast directly to
                    // uint.
                    var newRudderTrimValue = (float)(rudderTrimValue * 100 - val * val2 * -1);
                    var newRudderTrimValueNormalized = Math.Clamp(newRudderTrimValue, -100, 100);

                    if ((val < 0 && newRudderTrimValueNormalized < rudderTrimPosition)) rudderTrimPosition = newRudderTrimValueNormalized;
                    if ((val > 0 && newRudderTrimValueNormalized > rudderTrimPosition)) rudderTrimPosition = newRudderTrimValueNormalized;
                    simconnectP3D.TransmitClientEvent(0u, events.RUDDER_TRIM_SET,
                        (uint)rudderTrimPosition, groupIds.GROUP_1,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
                case Variable.aileronTrim:
                    // Aileron trim subtracts the step from aileronTrimValue without the ×100
                    // scaling used for the rudder. For example, 10 with val 2 and val2 1 gives 8.
                    var newAileronTrimValue = (float)(aileronTrimValue - val * val2);
                    var newAileronTrimValueNormalized = Math.Clamp(newAileronTrimValue, -100, 100);
                    
                    if ((val < 0 && newAileronTrimValueNormalized > aileronTrimPosition)) aileronTrimPosition = newAileronTrimValueNormalized;
                    if ((val > 0 && newAileronTrimValueNormalized < aileronTrimPosition)) aileronTrimPosition = newAileronTrimValueNormalized;
                    
                    simconnectP3D.TransmitClientEvent(0u, events.AILERON_TRIM_SET,
                        (uint)aileronTrimPosition, groupIds.GROUP_1,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    break;
            }
        }
    }

    public override void setVariable(Variable var, bool[] val)
    {
        switch (var)
        {
            case Variable.audioPanelButtons:
                // The raw button array is handed to AudioPanelAssignations before the loop reads
                // each entry's btnChanged flag.
                CylaBex.VFConnect.Models.AudioPanelAssignations.fillPrepar3DVars(valCommandsAudioPanel, val);
                foreach (var vc in valCommandsAudioPanel)
                {
                    if (vc != null)
                    {
                        // Only entries flagged as changed produce an event, so buttons that are
                        // held or unchanged do not toggle anything again.
                        if (vc.btnChanged)
                        {
                            var eevt = vc.getP3DEvent();
                            // The receive-all toggle depends on which microphone is active. With
                            // neither com1Mic nor com2Mic set, nothing is transmitted for it.
                            if (eevt == events.COM_RECEIVE_ALL_TOGGLE)
                            {
                                // While COM1's mic is active, the entry with P3DIndex 1 is
                                // skipped. The P3DIndex 3 check on the next line applies the same
                                // rule for COM2.
                                if (com1Mic) if (vc.P3DIndex == 1) { } else { simconnectP3D?.TransmitClientEvent(0, eevt, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); }
                                if (com2Mic) if (vc.P3DIndex == 3) { } else { simconnectP3D?.TransmitClientEvent(0, eevt, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY); }
                            } else
                            {
                                simconnectP3D?.TransmitClientEvent(0, eevt, 0, groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            // Resetting after handling clears the change so the same press is not
                            // transmitted on the next call.
                            vc.reset();
                        }
                        
                    }
                }
                break;
            
        }
    }

    public override void SetPOV(CylaBex.VFDevices.Yoko.POSITION val)
    {
        switch (val)
        {
            case Yoko.POSITION.CENTER:
                // Each centre press starts the timer and counts. A second press that arrives
                // before timer_callback clears the counter is treated as the double press.
                _timer.Start();
                hatSwitchPressCounter++;
                if (hatSwitchPressCounter > 1)
                {
                    // Stopping the timer and zeroing the counter here makes a third press start a
                    // new pair instead of firing PAN_RESET again.
                    _timer.Stop();
                    hatSwitchPressCounter = 0;
                    simconnectP3D.TransmitClientEvent(0, events.PAN_RESET, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    
                }
                break;
            case Yoko.POSITION.UP:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_FORWARD, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.DOWN:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_REAR, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.LEFT:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_LEFT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.RIGHT:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_RIGHT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.UPLEFT:
                // Diagonals are sent as two events in order, vertical view first and then
                // horizontal.
                simconnectP3D.TransmitClientEvent(0, events.VIEW_FORWARD, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnectP3D.TransmitClientEvent(0, events.VIEW_LEFT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.DOWNLEFT:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_REAR, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnectP3D.TransmitClientEvent(0, events.VIEW_LEFT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.UPRIGHT:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_FORWARD, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnectP3D.TransmitClientEvent(0, events.VIEW_RIGHT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
            case Yoko.POSITION.DOWNRIGHT:
                simconnectP3D.TransmitClientEvent(0, events.VIEW_REAR, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnectP3D.TransmitClientEvent(0, events.VIEW_RIGHT, 0, GamePrepar3D.groupIds.GROUP_1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                break;
                
        }
            
    }
    
    void timer_callback(object sender, EventArgs e)
    {
        // Clearing the counter ends the double-press window, so a lone centre press followed later
        // by another does not reset the view.
        hatSwitchPressCounter = 0;
    }

}
