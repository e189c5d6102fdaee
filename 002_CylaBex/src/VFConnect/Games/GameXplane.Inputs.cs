/*
 * Turns cockpit hardware input into datagrams sent to port 49000 on the local machine, as one part
 * of the GameXplane class. Trim axes step from the value VFData currently reports, are clamped to
 * -1..1 and are written as four float bytes into prebuilt packets. Panel arrays are first passed
 * to assignation helpers that fill ValCommand lists, and only entries flagged as changed are sent.
 * Hat positions become one to four repeated view packets, with a one-second lockout after a
 * recentre. A magneto callback merges two switch states per engine into a value from 0 to 3,
 * reusing the shared xPlaneFloatByte buffer.
 */
using System;
using System.Threading.Tasks;
using VFConnect.Models;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices;
using CylaBex.VFDevices.Enums;


namespace VFConnect.Games
{
    public partial class GameXplane : VFConnectGame
    {
        /// <summary>
        /// Moves one trim axis by 0.01 × val × val2 from the value VFData reports at the moment of
        /// the call, clamps the result to -1..1 and sends the matching packet. Each call starts
        /// from the current VFData value, not from the last value this method sent. Variables other
        /// than the three trims fall through the switch and send nothing.
        /// </summary>
        public override void setVariable(Variable var, float val, int val2)
        {
            switch (var)
            {
                case Variable.elevTrim:
                    // The base is read fresh on every call, so nothing about the previous step is
                    // kept in this class.
                    float posElevTrim = VFData.GetFloat(VFData.VFVar.ELEV_TRIM);
                    // Worked example: a reading of 0.50 with val = 1 and val2 = 3 gives 0.50 -
                    // 0.03 = 0.47. With val = -1 the same call gives 0.53 instead, so the sign of
                    // val picks the direction.
                    float newPosElevTrim = posElevTrim - 0.01f * val * val2;
                    // Keeps the sent value inside -1..1. From 0.995 with val = -1 and val2 = 1,
                    // the sum 1.005 becomes 1, and further steps in that direction keep sending 1.
                    float posElevTrim_clamp = Math.Clamp(newPosElevTrim, -1f, 1f);
                    // BitConverter writes the float in the machine's byte order. The field is
                    // shared with the other cases and with the magneto callback, so its bytes only
                    // hold this value until the next GetBytes call.
                    xPlaneFloatByte = BitConverter.GetBytes(posElevTrim_clamp);
                    // Overwrites bytes 5 to 8 of the prebuilt packet and leaves every other byte
                    // as it was. The packet must therefore be at least nine bytes long, or
                    // Array.Copy throws.
                    Array.Copy(xPlaneFloatByte, 0, elevTrimPacket, 5, 4);
                    // Each send is one datagram to the loopback address on port 49000.
                    udpXplane.Send(elevTrimPacket, elevTrimPacket.Length, "127.0.0.1", 49000);
                    break;
                case Variable.rudderTrim:
                    float posRudderTrim = VFData.GetFloat(VFData.VFVar.RUDDER_TRIM);
                    // Rudder trim adds the step where elevator and aileron trim subtract it. The
                    // same positive val × val2 therefore raises rudder trim but lowers the other
                    // two: from 0.20 with val = 1 and val2 = 2, rudder goes to 0.22.
                    float newPosRudderTrim = posRudderTrim + 0.01f * val * val2;
                    float posRudderTrim_clamp = Math.Clamp(newPosRudderTrim, -1f, 1f);
                    xPlaneFloatByte = BitConverter.GetBytes(posRudderTrim_clamp);
                    Array.Copy(xPlaneFloatByte, 0, rudderTrimPacket, 5, 4);
                    udpXplane.Send(rudderTrimPacket, rudderTrimPacket.Length, "127.0.0.1", 49000);
                    break;
                case Variable.aileronTrim:
                    // Aileron trim uses the same subtracting sign and the same -1..1 clamp as
                    // elevator trim.
                    float posAileronTrim = VFData.GetFloat(VFData.VFVar.AILERON_TRIM);
                    float newPosAileronTrim = posAileronTrim - 0.01f * val * val2;
                    float posAileronTrim_clamp = Math.Clamp(newPosAileronTrim, -1f, 1f);
                    xPlaneFloatByte = BitConverter.GetBytes(posAileronTrim_clamp);
                    Array.Copy(xPlaneFloatByte, 0, aileronTrimPacket, 5, 4);
                    udpXplane.Send(aileronTrimPacket, aileronTrimPacket.Length, "127.0.0.1", 49000);
                    break;            
            }
            return;
        }

        /// <summary>
        /// Same arithmetic as the int overload, but val2 may be fractional, so steps can be smaller
        /// than 0.01. Example: an elevator trim reading of 0 with val = -1 and val2 = 0.5 gives 0 -
        /// (0.01 × -1 × 0.5) = 0.005.
        /// </summary>
        public override void setVariable(Variable var, float val, float val2)
        {
            switch (var)
            {
                case Variable.elevTrim:
                    float posElevTrim = VFData.GetFloat(VFData.VFVar.ELEV_TRIM);
                    float newPosElevTrim = posElevTrim - 0.01f * val * val2;
                    float posElevTrim_clamp = Math.Clamp(newPosElevTrim, -1f, 1f);
                    xPlaneFloatByte = BitConverter.GetBytes(posElevTrim_clamp);
                    Array.Copy(xPlaneFloatByte, 0, elevTrimPacket, 5, 4);
                    udpXplane.Send(elevTrimPacket, elevTrimPacket.Length, "127.0.0.1", 49000);
                    break;
                case Variable.rudderTrim:
                    float posRudderTrim = VFData.GetFloat(VFData.VFVar.RUDDER_TRIM);
                    // As in the int overload, rudder adds the step while the other two axes
                    // subtract it.
                    float newPosRudderTrim = posRudderTrim + 0.01f * val * val2;
                    float posRudderTrim_clamp = Math.Clamp(newPosRudderTrim, -1f, 1f);
                    xPlaneFloatByte = BitConverter.GetBytes(posRudderTrim_clamp);
                    Array.Copy(xPlaneFloatByte, 0, rudderTrimPacket, 5, 4);
                    udpXplane.Send(rudderTrimPacket, rudderTrimPacket.Length, "127.0.0.1", 49000);
                    break;
                case Variable.aileronTrim:
                    float posAileronTrim = VFData.GetFloat(VFData.VFVar.AILERON_TRIM);
                    float newPosAileronTrim = posAileronTrim - 0.01f * val * val2;
                    float posAileronTrim_clamp = Math.Clamp(newPosAileronTrim, -1f, 1f);
                    xPlaneFloatByte = BitConverter.GetBytes(posAileronTrim_clamp);
                    Array.Copy(xPlaneFloatByte, 0, aileronTrimPacket, 5, 4);
                    udpXplane.Send(aileronTrimPacket, aileronTrimPacket.Length, "127.0.0.1", 49000);
                    break;
            }
            return;
        }

        /// <summary>
        /// Handles the audio panel's button states. The whole array is handed to
        /// AudioPanelAssignations, and afterwards only the ValCommand entries whose btnChanged flag
        /// is set produce datagrams.
        /// </summary>
        public override void setVariable(Variable var, bool[] val)
        {
            switch (var)
            {
                case Variable.audioPanelButtons:
                    // Must run before the loop, because the loop acts only on the flags and data
                    // present in valCommandsAudioPanel after this call.
                    AudioPanelAssignations.fillXplaneVars(valCommandsAudioPanel, val);
                    foreach (ValCommand valCommand in valCommandsAudioPanel)
                    {
                        // Null entries are skipped without error. Entries whose btnChanged flag is
                        // not set are neither sent nor reset.
                        if (valCommand != null && valCommand.btnChanged)
                        {
                            // Entries marked special == 2 send two frequency datagrams instead of
                            // a command. The datagram from getDrefFreq2 always goes out before the
                            // one from getDrefFreq1.
                            if (valCommand.special == 2)
                            {
                                byte[] bytesValueFreq1 = valCommand.getDrefFreq1();
                                byte[] bytesValueFreq2 = valCommand.getDrefFreq2();
                                udpXplane.Send(bytesValueFreq2, bytesValueFreq2.Length, "127.0.0.1", 49000);
                                udpXplane.Send(bytesValueFreq1, bytesValueFreq1.Length, "127.0.0.1", 49000);
                            }
                            else
                            {
                                byte[] bytesValue = valCommand.getCmnd();
                                // Accelerated entries send the same command bytes twice in a row.
                                // The loop runs for i = 0 and i = 1.
                                if (valCommand.accelerated)
                                { 
                                    for (int i = 0; i <= 1; i++)
                                    {
                                        udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                    }
                                }
                                else
                                {
                                    udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                }
                            }
                            // Only entries that were sent reach this call, and it runs after their
                            // datagrams have gone out.
                            valCommand.reset();
                        }
                    }
                    break;           
            }
            return;
        }

        /// <summary>
        /// Handles the integer state arrays of three panels. Each panel has its own assignation
        /// helper and its own ValCommand list, so one call only touches the list for the given
        /// variable.
        /// </summary>
        public override void setVariable(Variable var, int[] val)
        {
            switch (var)
            {
                case Variable.PFDButtons:
                    PFDAssignations.fillXplaneVars(valCommandsPFD, val);
                    foreach (ValCommand valCommand in valCommandsPFD)
                    {
                        // The PFD lists test the changed flag, whereas the audio panel tests
                        // btnChanged.
                        if (valCommand != null && valCommand.changed)
                        {
                            // Same two-datagram frequency path as the audio panel, again sending
                            // Freq2 before Freq1.
                            if (valCommand.special == 2)
                            {
                                byte[] bytesValueFreq1 = valCommand.getDrefFreq1();
                                byte[] bytesValueFreq2 = valCommand.getDrefFreq2();
                                udpXplane.Send(bytesValueFreq2, bytesValueFreq2.Length, "127.0.0.1", 49000);
                                udpXplane.Send(bytesValueFreq1, bytesValueFreq1.Length, "127.0.0.1", 49000);
                            }
                            else
                            {
                                byte[] bytesValue = valCommand.getCmnd();
                                // An accelerated entry is sent twice; any other entry is sent
                                // once.
                                if (valCommand.accelerated)
                                {
                                    for (int i = 0; i <= 1; i++)
                                    {
                                        udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                    }
                                }
                                else
                                {
                                    udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                }
                            }
                            valCommand.reset();
                        }
                    }
                    break;
                // Same flow as the PFD case, but it uses PFD2Assignations and the separate
                // valCommandsPFD2 list.
                case Variable.PFD2Buttons:
                    PFD2Assignations.fillXplaneVars(valCommandsPFD2, val);
                    foreach (ValCommand valCommand in valCommandsPFD2)
                    {
                        if (valCommand != null && valCommand.changed)
                        {
                            if (valCommand.special == 2)
                            {
                                byte[] bytesValueFreq1 = valCommand.getDrefFreq1();
                                byte[] bytesValueFreq2 = valCommand.getDrefFreq2();
                                udpXplane.Send(bytesValueFreq2, bytesValueFreq2.Length, "127.0.0.1", 49000);
                                udpXplane.Send(bytesValueFreq1, bytesValueFreq1.Length, "127.0.0.1", 49000);
                            }
                            else
                            {
                                byte[] bytesValue = valCommand.getCmnd();
                                if (valCommand.accelerated)
                                {
                                    for (int i = 0; i <= 1; i++)
                                    {
                                        udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                    }
                                }
                                else
                                {
                                    udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                                }
                            }
                            valCommand.reset();
                        }
                    }
                    break;
                // MFD entries ignore special and accelerated. Every changed entry is sent exactly
                // once through getCmnd and then reset.
                case Variable.MFDButtons:
                    MFDAssignations.fillXplaneVars(valCommandsMFD, val);
                    foreach (ValCommand valCommand in valCommandsMFD)
                    {
                        if (valCommand != null && valCommand.changed)
                        {
                            byte[] bytesValue = valCommand.getCmnd();
                            udpXplane.Send(bytesValue, bytesValue.Length, "127.0.0.1", 49000);
                            valCommand.reset();
                        }
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// Turns a hat position and a speed factor into view packets. For every position, factor 1
        /// sends one slow packet, 2 sends two slow, 3 sends one normal, and 4 sends one normal plus
        /// one slow. Any other factor, including 0, 5 or negative values, falls to the last branch
        /// and sends two normal packets. Nothing is sent while ReleasePov is false.
        /// </summary>
        public override void SetPovAndFactor(Yoko.POSITION val, int factor, int delay)
        {
            switch (val)
            {
                case Yoko.POSITION.CENTER:
                    // The gate also blocks repeated CENTER calls while the previous recentre is
                    // still inside its one-second window.
                    if (ReleasePov)
                    {
                        // Clearing the flag blocks every position, not just CENTER, until the
                        // delay ends.
                        ReleasePov = false;
                        // The task is started and not awaited, so the method returns at once and
                        // the packet and the delay run in the background.
                        Task task = Task.Run(async () =>
                        {
                            // An exact value of 1 picks the chase view. Any other value, including
                            // fractions, picks the 3D cockpit view.
                            if (VFData.GetFloat(VFData.VFVar.VIEW_IS_EXTERNAL) == 1)  udpXplane.Send(CameraViewChasePacket, CameraViewChasePacket.Length, "127.0.0.1", 49000);
                            else udpXplane.Send(CameraView3dCockpitPacket, CameraView3dCockpitPacket.Length, "127.0.0.1", 49000);
                            // After this second-long wait the flag is set again, and hat moves are
                            // accepted once more.
                            await Task.Delay(1000);
                            ReleasePov = true;
                        });
                    }
                    break;
                case Yoko.POSITION.UP:
                    if (ReleasePov)
                    {
                        // Worked example: factor 4 sends POVUpPacket followed by POVUpSlowPacket,
                        // one datagram each.
                        if (factor == 1) udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3) udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.DOWN:
                    if (ReleasePov)
                    {
                        // Same factor ladder as UP, using the down packets.
                        if (factor == 1) udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3) udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.LEFT:
                    if (ReleasePov)
                    {
                        // Same factor ladder, using the left packets.
                        if (factor == 1) udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3) udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.RIGHT:
                    if (ReleasePov)
                    {
                        // Same factor ladder, using the right packets.
                        if (factor == 1) udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3) udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                // Diagonal positions send the horizontal packets first and then the vertical ones,
                // so each factor produces two to four datagrams.
                case Yoko.POSITION.UPLEFT:
                    if (ReleasePov)
                    {
                        // Factor 1 sends one slow packet for each axis.
                        if (factor == 1)
                        {
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3)
                        {
                            // With factor 3, the horizontal axis gets a normal packet while the
                            // vertical axis gets only a slow one.
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 4)
                        {
                            // Factor 4 sends both a normal and a slow packet per axis, for four
                            // datagrams in all.
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            // The fallback sends two normal packets per axis, matching the
                            // two-packet fallback of the straight directions.
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.DOWNLEFT:
                    if (ReleasePov)
                    {
                        // Same pattern as UPLEFT, with down packets in place of up.
                        if (factor == 1)
                        {
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3)
                        {
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftSlowPacket, POVLeftSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVLeftPacket, POVLeftPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.UPRIGHT:
                    if (ReleasePov)
                    {
                        // Same pattern as UPLEFT, with right packets in place of left.
                        if (factor == 1)
                        {
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3)
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpSlowPacket, POVUpSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVUpPacket, POVUpPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
                case Yoko.POSITION.DOWNRIGHT:
                    if (ReleasePov)
                    {
                        // Same pattern as UPLEFT, with right and down packets.
                        if (factor == 1)
                        {
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 2)
                        {
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 3)
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (factor == 4)
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightSlowPacket, POVRightSlowPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownSlowPacket, POVDownSlowPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVRightPacket, POVRightPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                            udpXplane.Send(POVDownPacket, POVDownPacket.Length, "127.0.0.1", 49000);
                        }
                    }
                    break;
            }
            return;
        }

        private void timer_callback(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs periodically. For piston engines it builds each engine's magneto value from two
        /// switch fields and sends it only when it differs from the value VFData reports; it also
        /// sends the ignition packet while a start field is 1 and both bits are set. For turboprops
        /// it sends the ignition-off packets on every tick while start and auto-ignition are both
        /// 0.
        /// </summary>
        private void TimerMagnetos_callback(Object sender, EventArgs e)
        {
            // These reads are the starting values that the switch blocks below rewrite.
            magnetoEngineLeftValue = VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT);
            magnetoEngineRightValue = VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT);

            // Only the piston engine branch rebuilds magneto values. The turboprop test further
            // down is separate, and at most one of the two can match.
            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
            {
                // This block sets or clears the bit worth 2 according to
                // magnetoLeftEngineLeftValue. With the switch at 0 it maps 0→0, 1→1, 2→0 and 3→1;
                // with the switch at 1 it maps 0→2, 1→3, 2→2 and 3→3.
                if (magnetoLeftEngineLeftValue == 0)
                {
                    if (magnetoEngineLeftValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineLeftValue = 0;
                    }
                    else if (magnetoEngineLeftValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineLeftValue = 1;
                    }
                    else if (magnetoEngineLeftValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineLeftValue = 0;
                    }
                    else if (magnetoEngineLeftValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineLeftValue = 1;
                    }
                }
                else if (magnetoLeftEngineLeftValue == 1)
                {
                    // A starting value outside the whole numbers 0 to 3 matches no branch. In that
                    // case neither the buffer nor the variable changes here.
                    if (magnetoEngineLeftValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineLeftValue = 2;
                    }
                    else if (magnetoEngineLeftValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineLeftValue = 3;
                    }
                    else if (magnetoEngineLeftValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineLeftValue = 2;
                    }
                    else if (magnetoEngineLeftValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineLeftValue = 3;
                    }
                }

                // This block sets or clears the bit worth 1 according to
                // magnetoRightEngineLeftValue, leaving the bit worth 2 alone. The result is 2 ×
                // left switch + right switch. Example: a reading of 1 with switches 1 and 0
                // becomes 3 after the first block and 2 after this one.
                if (magnetoRightEngineLeftValue == 0)
                {
                    if (magnetoEngineLeftValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineLeftValue = 0;
                    }
                    else if (magnetoEngineLeftValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineLeftValue = 0;
                    }
                    else if (magnetoEngineLeftValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineLeftValue = 2;
                    }
                    else if (magnetoEngineLeftValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineLeftValue = 2;
                    }
                }
                else if (magnetoRightEngineLeftValue == 1)
                {
                    if (magnetoEngineLeftValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineLeftValue = 1;
                    }
                    else if (magnetoEngineLeftValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineLeftValue = 1;
                    }
                    else if (magnetoEngineLeftValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineLeftValue = 3;
                    }
                    else if (magnetoEngineLeftValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineLeftValue = 3;
                    }
                }

                // Reads VFData again and sends only when the combined value differs, so an
                // unchanged magneto setting produces no datagram on each tick.
                magnetoEngineLeftValueAnt = VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_LEFT);
                if (magnetoEngineLeftValue != magnetoEngineLeftValueAnt)
                {
                    // At this point the buffer holds the bytes of whichever assignment ran last,
                    // and that assignment also set magnetoEngineLeftValue. The bytes therefore
                    // match the value being compared.
                    Array.Copy(xPlaneFloatByte, 0, magnetoEngineLeftPacket, 5, 4);
                    udpXplane.Send(magnetoEngineLeftPacket, magnetoEngineLeftPacket.Length, "127.0.0.1", 49000);
                }

                // The right engine repeats the same two-bit merge. magnetoLeftEngineRightValue
                // drives the bit worth 2 and magnetoRightEngineRightValue drives the bit worth 1.
                if (magnetoLeftEngineRightValue == 0)
                {
                    if (magnetoEngineRightValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineRightValue = 0;
                    }
                    else if (magnetoEngineRightValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineRightValue = 1;
                    }
                    else if (magnetoEngineRightValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineRightValue = 0;
                    }
                    else if (magnetoEngineRightValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineRightValue = 1;
                    }
                }
                else if (magnetoLeftEngineRightValue == 1)
                {
                    if (magnetoEngineRightValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineRightValue = 2;
                    }
                    else if (magnetoEngineRightValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineRightValue = 3;
                    }
                    else if (magnetoEngineRightValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineRightValue = 2;
                    }
                    else if (magnetoEngineRightValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineRightValue = 3;
                    }
                }

                // Worked example: a reading of 2 with both right-engine switches at 1 becomes 2
                // after the first block and 3 after this one.
                if (magnetoRightEngineRightValue == 0)
                {
                    if (magnetoEngineRightValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineRightValue = 0;
                    }
                    else if (magnetoEngineRightValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(0f); magnetoEngineRightValue = 0;
                    }
                    else if (magnetoEngineRightValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineRightValue = 2;
                    }
                    else if (magnetoEngineRightValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(2f); magnetoEngineRightValue = 2;
                    }
                }
                else if (magnetoRightEngineRightValue == 1)
                {
                    if (magnetoEngineRightValue == 0)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineRightValue = 1;
                    }
                    else if (magnetoEngineRightValue == 1)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(1f); magnetoEngineRightValue = 1;
                    }
                    else if (magnetoEngineRightValue == 2)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineRightValue = 3;
                    }
                    else if (magnetoEngineRightValue == 3)
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(3f); magnetoEngineRightValue = 3;
                    }

                }

                // Same compare-before-send rule as the left engine.
                magnetoEngineRightValueAnt = VFData.GetFloat(VFData.VFVar.MAGNETO_ENG_RIGHT);
                if (magnetoEngineRightValue != magnetoEngineRightValueAnt)
                {
                    Array.Copy(xPlaneFloatByte, 0, magnetoEngineRightPacket, 5, 4);
                    udpXplane.Send(magnetoEngineRightPacket, magnetoEngineRightPacket.Length, "127.0.0.1", 49000);
                }

                // Value 3 means both bits are set. The ignition packet is then resent on every
                // tick for as long as leftEngineStart stays 1.
                if (leftEngineStart == 1)
                {
                    if (magnetoEngineLeftValue == 3) udpXplane.Send(leftEngineIgnitionPacket, leftEngineIgnitionPacket.Length, "127.0.0.1", 49000);
                }

                // Same rule for the right engine, which requires magnetoEngineRightValue to be 3.
                if (rightEngineStart == 1)
                {
                    if (magnetoEngineRightValue == 3) udpXplane.Send(rightEngineIgnitionPacket, rightEngineIgnitionPacket.Length, "127.0.0.1", 49000);
                }
            }

            // Turboprop ignition-off packets are sent on every tick, not only on a change, while
            // both the start value and the auto-ignition value of that engine are 0.
            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
            {
                if (turbopropLeftEngineStartValue == 0 && turbopropLeftEngineAutoIgnition == 0) udpXplane.Send(leftEngineIgnitionOffPacket, leftEngineIgnitionOffPacket.Length, "127.0.0.1", 49000);
                if (turbopropRightEngineStartValue == 0 && turbopropRightEngineAutoIgnition == 0) udpXplane.Send(rightEngineIgnitionOffPacket, rightEngineIgnitionOffPacket.Length, "127.0.0.1", 49000);
            }
        }

        /// <summary>
        /// Start runs only when the timer is not already enabled, so repeated calls leave a running
        /// timer as it is.
        /// </summary>
        public override void EnableTimerMagnetos()
        {
            if (!_timerMagnetos.IsEnabled)
            {
                _timerMagnetos.IsEnabled = true;
                _timerMagnetos.Start();
            }
        }

        /// <summary>
        /// The IsEnabled check makes repeated calls harmless. Stop runs once, and the flag is
        /// cleared afterwards.
        /// </summary>
        public override void DisableTimerMagnetos()
        {
            if (_timerMagnetos.IsEnabled)
            {
                _timerMagnetos.Stop();
                _timerMagnetos.IsEnabled = false;
            }
        }
    }
}
