using System;
using System.Threading.Tasks;
using CylaBex.VFConnect.Models;
using CylaBex.VFDevices.Enums;
using VFConnect.Models;


namespace VFConnect.Games
{
    public partial class GameXplane : VFConnectGame
    {
        /// <summary>
        /// Handles one control update and returns nothing; a variable with no case here is ignored.
        /// Depending on var, val is a raw axis reading (scaled by 16383, 5000, 10000 or 4096), a 0
        /// to 1 fraction, a switch state of 0 or 1, or a value passed through unchanged. The packet
        /// arrays and xPlaneFloatByte are shared members that every case reuses, so a packet keeps
        /// the last value written into it until the next write.
        /// </summary>
        public override void setVariable(VFConnectGame.Variable var, float val)
        {
            switch (var)
            {
                // Throttle lever 1 on the TQNeo path takes val unscaled, so the caller must
                // already supply the simulator's range. A value of zero or more is treated as
                // forward thrust and a negative value as reverse, and the two are routed
                // differently.
                case VFConnectGame.Variable.throttle1TQNeo:
                    {
                        // BitConverter returns the float's four bytes in the machine's byte order.
                        // They are copied into bytes 5 to 8 of whichever packet the engine type
                        // selects, and the other bytes of that packet stay as they are.
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        // Zero counts as forward, so val 0 always sends a packet, while negative
                        // readings may send nothing.
                        if (val >= 0)
                        {
                            // Forward range: a turboprop with HAS_BETA equal to 1 gets the beta
                            // throttle packet and a turbofan gets the jet packet. Every other
                            // case, including a turboprop without beta and a piston engine, falls
                            // back to the plain throttle packet.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1BetaPacket, 5, 4);
                                udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }
                            else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine )
                              {
                                    Array.Copy(xPlaneFloatByte, 0, throttle1JetPacket, 5, 4);
                                    udpXplane.Send(throttle1JetPacket, throttle1JetPacket.Length, "127.0.0.1", 49000);
                               }
                            else
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1Packet, 5, 4);
                                udpXplane.Send(throttle1Packet, throttle1Packet.Length, "127.0.0.1", 49000);
                            }
                        }
                        else
                        {
                            // Reverse range: the beta packet is used only when LEFT_OIL_PRESSURE
                            // is at least 50, while a turbofan gets the negative value whatever
                            // the oil pressure. A piston engine, a turboprop without beta, or a
                            // beta turboprop below 50 sends no packet for this reading.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1 && VFData.GetFloat(VFData.VFVar.LEFT_OIL_PRESSURE) >= 50)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1BetaPacket, 5, 4);
                                udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }
                            else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                              {
                                Array.Copy(xPlaneFloatByte, 0, throttle1JetPacket, 5, 4);
                                udpXplane.Send(throttle1JetPacket, throttle1JetPacket.Length, "127.0.0.1", 49000);
                              }

                        }
                        break;
                    }
                // Same routing as lever 1, but it writes the lever-2 packets and uses
                // RIGHT_OIL_PRESSURE as the reverse gate.
                case VFConnectGame.Variable.throttle2TQNeo:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        // As on lever 1, zero goes to the forward branch and the value is sent
                        // unscaled.
                        if (val >= 0)
                        {
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle2BetaPacket, 5, 4);
                                udpXplane.Send(throttle2BetaPacket, throttle2BetaPacket.Length, "127.0.0.1", 49000);
                            }else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                              {
                                    Array.Copy(xPlaneFloatByte, 0, throttle2JetPacket, 5, 4);
                                    udpXplane.Send(throttle2JetPacket, throttle2JetPacket.Length, "127.0.0.1", 49000);
                              }
                            else
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle2Packet, 5, 4);
                                udpXplane.Send(throttle2Packet, throttle2Packet.Length, "127.0.0.1", 49000);
                            }
                        }
                        else
                        {
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1 && VFData.GetFloat(VFData.VFVar.RIGHT_OIL_PRESSURE) >= 50)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle2BetaPacket, 5, 4);
                                udpXplane.Send(throttle2BetaPacket, throttle2BetaPacket.Length, "127.0.0.1", 49000);
                            }else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                              {
                                   Array.Copy(xPlaneFloatByte, 0, throttle2JetPacket, 5, 4);
                                   udpXplane.Send(throttle2JetPacket, throttle2JetPacket.Length, "127.0.0.1", 49000);
                            }
                        }
                        break;
                    }
                // Lever 1 from the main quadrant receives a raw axis reading. The forward half is
                // divided by 16383 and the reverse half by 4096, so the two halves have different
                // scales.
                case VFConnectGame.Variable.throttle1:
                    {
                        // The scratch buffer is filled inside each branch, because forward and
                        // reverse need different scaling.
                        if (val >= 0)
                        {
                            // Example: val 16383 gives 1.0 and val 8191.5 gives 0.5. Nothing
                            // clamps the result, so a reading above 16383 sends a value above 1.0.
                            xPlaneFloatByte = BitConverter.GetBytes(val / 16383);
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine &&
                                VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1BetaPacket, 5, 4);
                                udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                              {
                                Array.Copy(xPlaneFloatByte, 0, throttle1JetPacket, 5, 4);
                                udpXplane.Send(throttle1JetPacket, throttle1JetPacket.Length, "127.0.0.1", 49000);
                              }
                            else
                            {
                                

                                Array.Copy(xPlaneFloatByte, 0, throttle1Packet, 5, 4);
                                udpXplane.Send(throttle1Packet, throttle1Packet.Length, "127.0.0.1", 49000);
                                
                            }
                        }
                        else
                        {
                            // Beta reverse gets twice the jet value. Example: val -2048 gives 0.5
                            // times -2 = -1.0 for beta and -0.5 for the jet packet, and val -4096
                            // gives -2.0 and -1.0. Both buffers are built before the engine type
                            // is checked, and at most one of them is sent.
                            auxBeta = (Math.Abs(val / 4096)) * -2;
                            auxJet = (Math.Abs(val / 4096) ) * -1;
                            xPlaneFloatByteBeta = BitConverter.GetBytes(auxBeta);
                            xPlaneFloatByteJet = BitConverter.GetBytes(auxJet);

                            // Only a beta turboprop with LEFT_OIL_PRESSURE of at least 50, or a
                            // turbofan, gets a reverse packet. Every other engine type sends
                            // nothing for negative readings, unlike the forward branch, which
                            // always sends.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine &&
                                VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1 &&
                                VFData.GetFloat(VFData.VFVar.LEFT_OIL_PRESSURE) >= 50)
                            {
                              Array.Copy(xPlaneFloatByteBeta, 0, throttle1BetaPacket, 5, 4);
                              udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                             {
                                    Array.Copy(xPlaneFloatByteJet, 0, throttle1JetPacket, 5, 4);
                                    udpXplane.Send(throttle1JetPacket, throttle1JetPacket.Length, "127.0.0.1", 49000);
                             }
                        }
                        break;
                    }
                // Lever 2 mirrors lever 1: forward readings are divided by 16383 and reverse
                // readings by 4096, and the engine type picks the plain, beta or jet packet.
                case VFConnectGame.Variable.throttle2:
                    {
                        // Example: val 16383 sends 1.0 on the chosen lever-2 packet.
                        if (val >= 0)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val / 16383);
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle2BetaPacket, 5, 4);
                                udpXplane.Send(throttle2BetaPacket, throttle2BetaPacket.Length, "127.0.0.1", 49000);
                            } else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                             {
                                    Array.Copy(xPlaneFloatByte, 0, throttle2JetPacket, 5, 4);
                                    udpXplane.Send(throttle2JetPacket, throttle2JetPacket.Length, "127.0.0.1", 49000);
                             }
                            else
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle2Packet, 5, 4);
                                udpXplane.Send(throttle2Packet, throttle2Packet.Length, "127.0.0.1", 49000);
                            }
                        }
                        else
                        {
                            // Example: val -1024 gives -0.5 for beta and -0.25 for the jet packet.
                            auxBeta = (Math.Abs(val / 4096)) * -2;
                            auxJet = (Math.Abs(val / 4096)) * -1;
                            xPlaneFloatByteBeta = BitConverter.GetBytes(auxBeta);
                            xPlaneFloatByteJet = BitConverter.GetBytes(auxJet);

                            // The beta branch here is gated by RIGHT_OIL_PRESSURE. The turbofan
                            // test after it is a separate if rather than an else, but the engine
                            // type can match only one of the two, so at most one reverse packet is
                            // sent.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1 && VFData.GetFloat(VFData.VFVar.RIGHT_OIL_PRESSURE) >= 50)
                            {
                                Array.Copy(xPlaneFloatByteBeta, 0, throttle2BetaPacket, 5, 4);
                                udpXplane.Send(throttle2BetaPacket, throttle2BetaPacket.Length, "127.0.0.1", 49000);
                            } if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboFanEngine)
                                {
                                    Array.Copy(xPlaneFloatByteJet, 0, throttle2JetPacket, 5, 4);
                                    udpXplane.Send(throttle2JetPacket, throttle2JetPacket.Length, "127.0.0.1", 49000);
                                }
                        }
                        break;
                    }
                // Propeller lever 1 maps the raw reading linearly onto the aircraft's governor
                // range, from PROP_MINGOV at 0 up to PROP_REDLINE at 16383.
                case VFConnectGame.Variable.propeller1:
                    {
                        // Example: with PROP_MINGOV 100 and PROP_REDLINE 300, val 0 gives 100, val
                        // 8191.5 gives 0.5 times 200 plus 100 = 200, and val 16383 gives 300. Both
                        // limits are read on every call, so the mapping follows whatever VFData
                        // reports at that moment.
                        xPlaneFloatByte = BitConverter.GetBytes(
                            (val / 16383) * (VFData.GetFloat(VFData.VFVar.PROP_REDLINE) -
                                             VFData.GetFloat(VFData.VFVar.PROP_MINGOV)) +
                            VFData.GetFloat(VFData.VFVar.PROP_MINGOV));
                        Array.Copy(xPlaneFloatByte, 0, propeller1Packet, 5, 4);
                        udpXplane.Send(propeller1Packet, propeller1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Same mapping as propeller 1, written to the propeller-2 packet. Both levers use
                // the same PROP_MINGOV and PROP_REDLINE values.
                case VFConnectGame.Variable.propeller2:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(
                            (val / 16383) * (VFData.GetFloat(VFData.VFVar.PROP_REDLINE) -
                                             VFData.GetFloat(VFData.VFVar.PROP_MINGOV)) +
                            VFData.GetFloat(VFData.VFVar.PROP_MINGOV));
                        Array.Copy(xPlaneFloatByte, 0, propeller2Packet, 5, 4);
                        udpXplane.Send(propeller2Packet, propeller2Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Mixture axes from the main quadrant are divided by 16383 into a fraction without
                // clamping; for example, val 4095.75 becomes 0.25.
                case VFConnectGame.Variable.mixture1:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 16383);
                        Array.Copy(xPlaneFloatByte, 0, mixture1Packet, 5, 4);
                        udpXplane.Send(mixture1Packet, mixture1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.mixture2:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 16383);
                        Array.Copy(xPlaneFloatByte, 0, mixture2Packet, 5, 4);
                        udpXplane.Send(mixture2Packet, mixture2Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // TQNeo mixture readings use 10000 as full scale, so val 5000 becomes 0.5. This
                // path and the 16383 path both write mixture1Packet, so whichever reported last
                // sets the value.
                case VFConnectGame.Variable.mixture1TQNeo:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10000);
                        Array.Copy(xPlaneFloatByte, 0, mixture1Packet, 5, 4);
                        udpXplane.Send(mixture1Packet, mixture1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Same as the left TQNeo mixture, sent on mixture2Packet.
                case VFConnectGame.Variable.mixture2TQNeo:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10000);
                        Array.Copy(xPlaneFloatByte, 0, mixture2Packet, 5, 4);
                        udpXplane.Send(mixture2Packet, mixture2Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // One rudder reading sends four packets in order: yaw from val/5000, then the
                // steering and brake override flags at 1.0, then nose-wheel steering from the same
                // fraction times 40. The overrides are resent on every rudder movement, not just
                // once.
                case VFConnectGame.Variable.rudder:
                    {
                        // yaw
                        xPlaneFloatByte = BitConverter.GetBytes(val / 5000);
                        Array.Copy(xPlaneFloatByte, 0, rudderPacket, 5, 4);
                        udpXplane.Send(rudderPacket, rudderPacket.Length, "127.0.0.1", 49000);
                        // steer
                        Array.Copy(BitConverter.GetBytes(1.0f), 0, steerOverridePacket, 5, 4);
                        udpXplane.Send(steerOverridePacket, steerOverridePacket.Length, "127.0.0.1", 49000);
                        // brakes
                        Array.Copy(BitConverter.GetBytes(1.0f), 0, brakeOverridePacket, 5, 4);
                        udpXplane.Send(brakeOverridePacket, brakeOverridePacket.Length, "127.0.0.1", 49000);
                        // Example: val 2500 gives 0.5 for yaw and 0.5 times 40 = 20 for steering;
                        // val -5000 gives -1.0 and -40. The yaw bytes were already sent, so
                        // reusing xPlaneFloatByte here does not affect them.
                        xPlaneFloatByte = BitConverter.GetBytes(val / 5000 * 40);
                        Array.Copy(xPlaneFloatByte, 0, steerPacket, 5, 4);
                        udpXplane.Send(steerPacket, steerPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Toe brakes use 10000 as full scale, so val 10000 is 1.0 and val 2500 is 0.25.
                // Each pedal updates only its own packet.
                case VFConnectGame.Variable.leftBrake:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10000);
                        Array.Copy(xPlaneFloatByte, 0, leftBrakePacket, 5, 4);
                        udpXplane.Send(leftBrakePacket, leftBrakePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.rightBrake:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10000);
                        Array.Copy(xPlaneFloatByte, 0, rightBrakePacket, 5, 4);
                        udpXplane.Send(rightBrakePacket, rightBrakePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Yoke axes divide by 5000, the same scale as the rudder, so val -5000 to 5000
                // becomes -1.0 to 1.0. Larger readings go past that range unclamped.
                case VFConnectGame.Variable.yokeRoll:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 5000 );
                        Array.Copy(xPlaneFloatByte, 0, yokeRollPacket, 5, 4);
                        udpXplane.Send(yokeRollPacket, yokeRollPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.yokePitch:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 5000 );
                        Array.Copy(xPlaneFloatByte, 0, yokePitchPacket, 5, 4);
                        udpXplane.Send(yokePitchPacket, yokePitchPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Trim buttons send a fixed packet that carries nothing from val, and each call
                // sends it twice in a row, so one report issues two commands.
                case VFConnectGame.Variable.pitchTrimDown:
                    {
                        udpXplane.Send(pitchTrimDownPacket, pitchTrimDownPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(pitchTrimDownPacket, pitchTrimDownPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.pitchTrimUp:
                    {
                        udpXplane.Send(pitchTrimUpPacket, pitchTrimUpPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(pitchTrimUpPacket, pitchTrimUpPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Rudder trim uses the same two-send pattern as pitch trim, with its own left and
                // right packets.
                case VFConnectGame.Variable.rudderTrimLeft:
                    {
                        udpXplane.Send(rudderTrimLeftPacket, rudderTrimLeftPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(rudderTrimLeftPacket, rudderTrimLeftPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.rudderTrimRight:
                    {
                        udpXplane.Send(rudderTrimRightPacket, rudderTrimRightPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(rudderTrimRightPacket, rudderTrimRightPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The disengage packet also goes out twice per call. Because val is ignored, any
                // report for this variable sends it.
                case VFConnectGame.Variable.apDisengage:
                    {
                        udpXplane.Send(APDisengagePacket, APDisengagePacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(APDisengagePacket, APDisengagePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Push-to-talk is rate limited by ReleaseYokoPttContactAtcButton. While the flag
                // is false, further reports are dropped; the background task sets it back to true
                // 500 ms after sending.
                case VFConnectGame.Variable.PttContactAtc:
                    {
                        if (ReleaseYokoPttContactAtcButton)
                        {
                            // Task.Run moves the send and the delay onto a thread-pool thread, so
                            // setVariable returns at once without waiting 500 ms. The task is
                            // discarded, so any exception inside it goes unobserved. The flag is
                            // cleared before Task.Run, so it also blocks reports that arrive
                            // before the task has started.
                            ReleaseYokoPttContactAtcButton = false;
                            _ = Task.Run(async () =>
                            {
                                udpXplane.Send(yokoPTTPacket, yokoPTTPacket.Length, "127.0.0.1", 49000);
                                await Task.Delay(500);
                                ReleaseYokoPttContactAtcButton = true;
                            });      
                        }
                        break;
                    }
                // Any nonzero val counts as on, so 0.5 or -1 send the on packet just as 1 does.
                case VFConnectGame.Variable.avionics:
                    {
                        if (val == 0)
                        {
                            udpXplane.Send(avionicsOffPacket, avionicsOffPacket.Length, "127.0.0.1", 49000);
                        }
                            
                        else
                            udpXplane.Send(avionicsOnPacket, avionicsOnPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The bus-1 switch sends the same on and off packets as the main avionics switch,
                // so whichever of the two reported last decides the state.
                case VFConnectGame.Variable.avionicsBus1:
                {
                    if (val == 0)
                    {
                        udpXplane.Send(avionicsOffPacket, avionicsOffPacket.Length, "127.0.0.1", 49000);
                    }
                            
                    else
                        udpXplane.Send(avionicsOnPacket, avionicsOnPacket.Length, "127.0.0.1", 49000);
                    break;
                }
                // Bus 2 instead writes val straight into its own packet rather than choosing
                // between fixed packets.
                case VFConnectGame.Variable.avionicsBus2:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, avionics2Packet, 5, 4);
                        udpXplane.Send(avionics2Packet, avionics2Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // On a turboprop the alternator is driven with up and down step commands rather
                // than a value. One block reacts to a change since the previous call, the other
                // compares val with gen1Pos. Other engine types get val written into a value
                // packet.
                case VFConnectGame.Variable.leftAlternator:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // Edge step: a command is sent only when val differs from
                            // lastLeftAlternator, so repeating the same val sends nothing here.
                            // Example: last 1 and val 0 send one down command.
                            if (((val == 0) && (lastLeftAlternator == 1)))
                                udpXplane.Send(leftAlternatorLaminarDnPacket, leftAlternatorLaminarDnPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastLeftAlternator == 0)))
                                udpXplane.Send(leftAlternatorLaminarUpPacket, leftAlternatorLaminarUpPacket.Length, "127.0.0.1", 49000);


                            // The gen1Pos check runs after the edge step and does not exclude it.
                            // Example: lastLeftAlternator 0, val 1 and gen1Pos -1 send two up
                            // commands in one call, one from each block.
                            if (((gen1Pos == -1) && (val == 1)))
                                udpXplane.Send(leftAlternatorLaminarUpPacket, leftAlternatorLaminarUpPacket.Length, "127.0.0.1", 49000);
                            else if (((gen1Pos == 0) && (val == 0)))
                                udpXplane.Send(leftAlternatorLaminarDnPacket, leftAlternatorLaminarDnPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            // The non-turboprop path passes val as is, so any value the caller
                            // gives reaches the simulator unchanged.
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, leftAlternatorPacket, 5, 4);
                            udpXplane.Send(leftAlternatorPacket, leftAlternatorPacket.Length, "127.0.0.1", 49000);
                        }

                        // Stored for every engine type, so after a change of aircraft type the
                        // last reading still serves as the reference for the next edge test.
                        lastLeftAlternator = val;
                        break;
                    }
                // The battery value packet always goes out first. On a turboprop an EFIS power up
                // or down command follows, with any nonzero val counting as up.
                case VFConnectGame.Variable.battery:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, batteryPacket, 5, 4);
                        udpXplane.Send(batteryPacket, batteryPacket.Length, "127.0.0.1", 49000);
                        if (GameStatus.GetMotorTypeEnum() != MotorTypeEnum.TurboPropellerEngine)
                            break;
                        
                        if (val == 0)
                            udpXplane.Send(efisPowerDnPacket, efisPowerDnPacket.Length, "127.0.0.1", 49000);
                        else
                            udpXplane.Send(efisPowerUpPacket, efisPowerUpPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The right alternator mirrors the left one, using lastRightAlternator for edge
                // steps and gen2Pos for the second check. The same double send can happen when
                // both blocks match.
                case VFConnectGame.Variable.rightAlternator:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (((val == 0) && (lastRightAlternator == 1)))
                                udpXplane.Send(rightAlternatorLaminarDnPacket, rightAlternatorLaminarDnPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastRightAlternator == 0)))
                                udpXplane.Send(rightAlternatorLaminarUpPacket, rightAlternatorLaminarUpPacket.Length, "127.0.0.1", 49000);

                            // Example: gen2Pos 0 and val 0 send a down command even when there was
                            // no edge.
                            if (((gen2Pos == -1) && (val == 1)))
                                udpXplane.Send(rightAlternatorLaminarUpPacket, rightAlternatorLaminarUpPacket.Length, "127.0.0.1", 49000);
                            else if (((gen2Pos == 0) && (val == 0)))
                                udpXplane.Send(rightAlternatorLaminarDnPacket, rightAlternatorLaminarDnPacket.Length, "127.0.0.1", 49000);
                        }
                        else
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, rightAlternatorPacket, 5, 4);
                            udpXplane.Send(rightAlternatorPacket, rightAlternatorPacket.Length, "127.0.0.1", 49000);
                        }

                        lastRightAlternator = val;
                        break;
                    }
                // All four magneto values are always stored in their fields, but only a turboprop
                // also sends them. For each engine, the left magneto goes to that engine's packet
                // and the right magneto to its auto-ignition packet.
                case VFConnectGame.Variable.magnetoLeftEngineLeft:
                    {
                        magnetoLeftEngineLeftValue = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // The value is passed unscaled, so 0 and 1 reach the turboprop engine
                            // packet directly.
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, turboPropEngineLeftPacket, 5, 4);
                            udpXplane.Send(turboPropEngineLeftPacket, turboPropEngineLeftPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                case VFConnectGame.Variable.magnetoRightEngineLeft:
                    {
                        magnetoRightEngineLeftValue = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, turboPropLeftEngineAutoIgnitionPacket, 5, 4);
                            udpXplane.Send(turboPropLeftEngineAutoIgnitionPacket, turboPropLeftEngineAutoIgnitionPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // Same pattern for the right engine: the stored field always changes, and a packet
                // is sent only on a turboprop.
                case VFConnectGame.Variable.magnetoLeftEngineRight:
                    {
                        magnetoLeftEngineRightValue = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, turboPropEngineRightPacket, 5, 4);
                            udpXplane.Send(turboPropEngineRightPacket, turboPropEngineRightPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                case VFConnectGame.Variable.magnetoRightEngineRight:
                    {
                        magnetoRightEngineRightValue = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, turboPropRightEngineAutoIgnitionPacket, 5, 4);
                            udpXplane.Send(turboPropRightEngineAutoIgnitionPacket, turboPropRightEngineAutoIgnitionPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }

                // Engine start only records val and sends no packet. The piston start cases
                // further down write the same fields.
                case VFConnectGame.Variable.leftEngineStart:
                    {
                        leftEngineStart = val;
                        break;
                    }
                case VFConnectGame.Variable.rightEngineStart:
                    {
                        rightEngineStart = val;
                        break;
                    }
                // Turboprop start switches use the same edge-then-check pair as the alternators,
                // with lastLeftEngStartProp as the previous reading and startLPos compared with 0
                // and 1. Nothing is sent for other engine types, but lastLeftEngStartProp is still
                // updated.
                case VFConnectGame.Variable.turbopropLeftEngineStart:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            turbopropLeftEngineStartValue = val;

                            // Example: last 0 and val 1 send one up command; if startLPos is also
                            // 0, the second block sends another up command.
                            if (((val == 0) && (lastLeftEngStartProp == 1)))
                                udpXplane.Send(turboPropEngineLeftDnPacket, turboPropEngineLeftDnPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastLeftEngStartProp == 0)))
                                udpXplane.Send(turboPropEngineLeftUpPacket, turboPropEngineLeftUpPacket.Length, "127.0.0.1", 49000);

                            if (((startLPos == 0) && (val == 1)))
                                udpXplane.Send(turboPropEngineLeftUpPacket, turboPropEngineLeftUpPacket.Length, "127.0.0.1", 49000);
                            else if (((startLPos == 1) && (val == 0)))
                                udpXplane.Send(turboPropEngineLeftDnPacket, turboPropEngineLeftDnPacket.Length, "127.0.0.1", 49000);

                        }
                        // Updated outside the engine-type test, so the edge reference stays
                        // current even while another engine type is active.
                        lastLeftEngStartProp = val;
                        break;
                    }
                // Auto-ignition differs from the start switch: an up or down command goes out on
                // every call according to val, not only on a change.
                case VFConnectGame.Variable.turbopropLeftEngineAutoIgnition:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // This value is stored only on a turboprop; for other engine types the
                            // field keeps its previous value.
                            turbopropLeftEngineAutoIgnition = val;

                            if (val == 0)
                                udpXplane.Send(turboPropLeftEngineAutoIgnitionDnLaminarPacket, turboPropLeftEngineAutoIgnitionDnLaminarPacket.Length, "127.0.0.1", 49000);
                            else
                                udpXplane.Send(turboPropLeftEngineAutoIgnitionUpLaminarPacket, turboPropLeftEngineAutoIgnitionUpLaminarPacket.Length, "127.0.0.1", 49000);

                            // The autoIgnitionLPos check can add a second command. Example: val 1
                            // with autoIgnitionLPos 0 sends two up commands in the same call.
                            if (((autoIgnitionLPos == 0) && (val == 1)))
                                udpXplane.Send(turboPropLeftEngineAutoIgnitionUpLaminarPacket, turboPropLeftEngineAutoIgnitionUpLaminarPacket.Length, "127.0.0.1", 49000);
                            else if (((autoIgnitionLPos == 1) && (val == 0)))
                                udpXplane.Send(turboPropLeftEngineAutoIgnitionDnLaminarPacket, turboPropLeftEngineAutoIgnitionDnLaminarPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // The right start switch mirrors the left one, with lastRightEngStartProp as the
                // previous reading and startRPos for the second check.
                case VFConnectGame.Variable.turbopropRightEngineStart:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (((val == 0) && (lastRightEngStartProp == 1)))
                                udpXplane.Send(turboPropEngineRightDnPacket, turboPropEngineRightDnPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastRightEngStartProp == 0)))
                                udpXplane.Send(turboPropEngineRightUpPacket, turboPropEngineRightUpPacket.Length, "127.0.0.1", 49000);

                            // Example: startRPos 1 and val 0 send a down command even if the
                            // previous reading was already 0.
                            if (((startRPos == 0) && (val == 1)))
                                udpXplane.Send(turboPropEngineRightUpPacket, turboPropEngineRightUpPacket.Length, "127.0.0.1", 49000);
                            else if (((startRPos == 1) && (val == 0)))
                                udpXplane.Send(turboPropEngineRightDnPacket, turboPropEngineRightDnPacket.Length, "127.0.0.1", 49000);
                        }

                        lastRightEngStartProp = val;

                        break;
                    }
                // Right auto-ignition repeats the left logic with autoIgnitionRPos and its own up
                // and down packets, sending at least one command per turboprop call.
                case VFConnectGame.Variable.turbopropRightEngineAutoIgnition:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            turbopropRightEngineAutoIgnition = val;

                            if (val == 0)
                                udpXplane.Send(turboPropRightEngineAutoIgnitionDnPacket, turboPropRightEngineAutoIgnitionDnPacket.Length, "127.0.0.1", 49000);
                            else
                                udpXplane.Send(turboPropRightEngineAutoIgnitionUpPacket, turboPropRightEngineAutoIgnitionUpPacket.Length, "127.0.0.1", 49000);

                            if (((autoIgnitionRPos == 0) && (val == 1)))
                                udpXplane.Send(turboPropRightEngineAutoIgnitionUpPacket, turboPropRightEngineAutoIgnitionUpPacket.Length, "127.0.0.1", 49000);
                            else if (((autoIgnitionRPos == 1) && (val == 0)))
                                udpXplane.Send(turboPropRightEngineAutoIgnitionDnPacket, turboPropRightEngineAutoIgnitionDnPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // The piston magneto cases model a rotary key from separate position inputs and
                // only update fields; no packet is sent here. Each case does nothing unless the
                // engine type is piston.
                case VFConnectGame.Variable.pistonMagnetoRightEngineLeft:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineLeftValue = val;
                        }
                        break;
                    }
                // Selecting the left magneto position sets the left value to val and, when val is
                // 1, clears the right one, so the pair ends as left 1 and right 0.
                case VFConnectGame.Variable.pistonMagnetoLeftEngineLeft:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineLeftValue = val;
                            // Releasing this position (val 0) changes only the left value and
                            // leaves the right one as it was.
                            if (val == 1)
                            {
                                magnetoRightEngineLeftValue = 0;
                            }
                        }
                        break;
                    }
                // Both turns on both magnetos when val is 1. A val of 0 leaves them unchanged, so
                // the next position input decides.
                case VFConnectGame.Variable.pistonMagnetoBothEngineLeft:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineLeftValue = 1;
                                magnetoLeftEngineLeftValue = 1;
                            }
                        }
                        break;
                    }
                // Start turns on both magnetos when val is 1 and also copies val into
                // leftEngineStart. Releasing it clears the start flag but leaves both magnetos on.
                case VFConnectGame.Variable.pistonMagnetoStartEngineLeft:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineLeftValue = 1;
                                magnetoLeftEngineLeftValue = 1;
                            }
                            leftEngineStart = val;
                        }
                        break;
                    }
                // The right engine's key is handled the same way, writing the right-engine magneto
                // fields and rightEngineStart.
                case VFConnectGame.Variable.pistonMagnetoRightEngineRight:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoRightEngineRightValue = val;
                        }
                        break;
                    }
                case VFConnectGame.Variable.pistonMagnetoLeftEngineRight:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            magnetoLeftEngineRightValue = val;
                            if (val == 1)
                            {
                                magnetoRightEngineRightValue = 0;
                            }
                        }
                        break;
                    }
                case VFConnectGame.Variable.pistonMagnetoBothEngineRight:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineRightValue = 1;
                                magnetoLeftEngineRightValue = 1;
                            }
                        }
                        break;
                    }
                // Example: a start press (val 1) sets both right magnetos to 1 and
                // rightEngineStart to 1; the release sets only rightEngineStart back to 0.
                case VFConnectGame.Variable.pistonMagnetoStartEngineRight:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 1)
                            {
                                magnetoRightEngineRightValue = 1;
                                magnetoLeftEngineRightValue = 1;
                            }
                            rightEngineStart = val;
                        }
                        break;
                    }
                // The primer acts only on a press: val 1 sends 1.0 and any other val sends
                // nothing, so this case never sets the primer packet back to 0.
                case VFConnectGame.Variable.primeLeft:
                    {
                        if (val == 1)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, primeLeftPacket, 5, 4);
                            udpXplane.Send(primeLeftPacket, primeLeftPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                case VFConnectGame.Variable.primeRight:
                    {
                        if (val == 1)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, primeRightPacket, 5, 4);
                            udpXplane.Send(primeRightPacket, primeRightPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // Parking brake, lights and similar switches pass val through unchanged, so the
                // caller's 0 or 1, or any other value, becomes the simulator value directly.
                case VFConnectGame.Variable.parkingBrake:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, parkingBrakePacket, 5, 4);
                        udpXplane.Send(parkingBrakePacket, parkingBrakePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.beaconLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, beaconLightsPacket, 5, 4);
                        udpXplane.Send(beaconLightsPacket, beaconLightsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // One switch drives both landing light packets with the same value; both are
                // filled before either is sent.
                case VFConnectGame.Variable.landingLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, landingLightsLPacket, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, landingLightsRPacket, 5, 4);
                        udpXplane.Send(landingLightsLPacket, landingLightsLPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(landingLightsRPacket, landingLightsRPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.recognLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, recognLightsPacket, 5, 4);
                        udpXplane.Send(recognLightsPacket, recognLightsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.taxiLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, taxiLightsPacket, 5, 4);
                        udpXplane.Send(taxiLightsPacket, taxiLightsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.navLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, navLightsPacket, 5, 4);
                        udpXplane.Send(navLightsPacket, navLightsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.strobeLights:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, strobeLightsPacket, 5, 4);
                        udpXplane.Send(strobeLightsPacket, strobeLightsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Pitot heat writes the same value to the left and right packets, each copied just
                // before it is sent.
                case VFConnectGame.Variable.pitotHeat:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, pitotHeatLeftPacket, 5, 4);
                        udpXplane.Send(pitotHeatLeftPacket, pitotHeatLeftPacket.Length, "127.0.0.1", 49000);
                        Array.Copy(xPlaneFloatByte, 0, pitotHeatRightPacket, 5, 4);
                        udpXplane.Send(pitotHeatRightPacket, pitotHeatRightPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Prop de-ice also sets both engine air anti-ice packets, so one switch controls
                // four simulator values. All four carry the same val and are filled before any is
                // sent.
                case VFConnectGame.Variable.propDeice:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, propDeiceLeftPacket, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, propDeiceRightPacket, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, antiIceEngineAirLPacket, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, antiIceEngineAirRPacket, 5, 4);
                        udpXplane.Send(propDeiceLeftPacket, propDeiceLeftPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(propDeiceRightPacket, propDeiceRightPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(antiIceEngineAirLPacket, antiIceEngineAirLPacket.Length, "127.0.0.1", 49000);
                        udpXplane.Send(antiIceEngineAirRPacket, antiIceEngineAirRPacket.Length, "127.0.0.1", 49000);

                        break;
                    }
                // Prop sync passes val straight through to a single packet.
                case VFConnectGame.Variable.propSync:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, propSyncPacket, 5, 4);
                        udpXplane.Send(propSyncPacket, propSyncPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Fuel pumps use separate fixed on and off packets, and any nonzero val picks on.
                case VFConnectGame.Variable.fuelPumpLeft:
                    {
                        if (val == 0)
                            udpXplane.Send(fuelPumpLOffPacket, fuelPumpLOffPacket.Length, "127.0.0.1", 49000);
                        else
                            udpXplane.Send(fuelPumpLOnPacket, fuelPumpLOnPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.fuelPumpRight:
                    {
                        if (val == 0)
                            udpXplane.Send(fuelPumpROffPacket, fuelPumpROffPacket.Length, "127.0.0.1", 49000);
                        else
                            udpXplane.Send(fuelPumpROnPacket, fuelPumpROnPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The gear lever value is sent unchanged; the toggle variant further down writes
                // the same packet through the shared lockout.
                case VFConnectGame.Variable.landingGear:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, landingGearPacket, 5, 4);
                        udpXplane.Send(landingGearPacket, landingGearPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Flap buttons step one detent from the position reported in FLAP_POSITION, so the
                // result depends on that value being current. Only val exactly 1 acts, so releases
                // send nothing.
                case VFConnectGame.Variable.flapsUp:
                    {
                        if (val == 1)
                        {
                            // Stepping up happens only while the position is above 0; at 0 a press
                            // sends nothing.
                            if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) > 0)
                            {
                                // Example: FLAP_DETENTS 4 and FLAP_POSITION 0.5 give 0.5 - 0.25 =
                                // 0.25, and position 0.25 then gives 0.0.
                                xPlaneFloatByte = BitConverter.GetBytes(VFData.GetFloat(VFData.VFVar.FLAP_POSITION) - (1.0f / VFData.GetFloat(VFData.VFVar.FLAP_DETENTS)));
                                Array.Copy(xPlaneFloatByte, 0, flapsPacket, 5, 4);
                                udpXplane.Send(flapsPacket, flapsPacket.Length, "127.0.0.1", 49000);
                            }

                        }
                        break;
                    }
                // Flaps down is symmetric: only a press acts, and only while the position is below
                // 1.0.
                case VFConnectGame.Variable.flapsDown:
                    {
                        if (val == 1)
                        {
                            if (VFData.GetFloat(VFData.VFVar.FLAP_POSITION) < 1.0f)
                            {
                                // Example: 4 detents and position 0.75 give 1.0; the next press
                                // then reads position 1.0 and sends nothing.
                                xPlaneFloatByte = BitConverter.GetBytes(VFData.GetFloat(VFData.VFVar.FLAP_POSITION) + (1.0f / VFData.GetFloat(VFData.VFVar.FLAP_DETENTS)));
                                Array.Copy(xPlaneFloatByte, 0, flapsPacket, 5, 4);
                                udpXplane.Send(flapsPacket, flapsPacket.Length, "127.0.0.1", 49000);
                            }

                        }
                        break;
                    }
                // The left cowl flap lever has two uses: on a piston engine it sets cowl flaps and
                // on a turboprop it sets autofeather, both with val unchanged. Turbofans get
                // nothing.
                case VFConnectGame.Variable.cowlFlapsLeft:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsLeftPacket, 5, 4);
                            udpXplane.Send(cowlFlapsLeftPacket, cowlFlapsLeftPacket.Length, "127.0.0.1", 49000);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, autofeatherPacket, 5, 4);
                            udpXplane.Send(autofeatherPacket, autofeatherPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // Closed and open are two inputs of one three-position switch. Each one stores its
                // own state, so the middle position can be recognised when both read 0.
                case VFConnectGame.Variable.cowlFlapsLeftClosed:
                    {
                        cowlFlapsLeftClosed = val;
                        // Piston mapping: closed gives 0.0, open gives 1.0 and both inputs at 0
                        // give 0.5.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftOpen == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.5f);
                                }
                            }

                            // A closed press sends 0.0 whatever the open input says.
                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsLeftPacket, 5, 4);
                            udpXplane.Send(cowlFlapsLeftPacket, cowlFlapsLeftPacket.Length, "127.0.0.1", 49000);
                        }

                        // Turboprop mapping to autofeather: closed gives 1.0, open gives 2.0 and
                        // both at 0 give 0.0.
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftOpen == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                            }

                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, autofeatherPacket, 5, 4);
                            udpXplane.Send(autofeatherPacket, autofeatherPacket.Length, "127.0.0.1", 49000);
                        }


                        break;
                    }
                // Open is the counterpart of the closed input. Its release is tested against the
                // stored cowlFlapsLeftClosed, so it moves to the middle value only when the closed
                // input is also 0.
                case VFConnectGame.Variable.cowlFlapsLeftOpen:
                    {
                        cowlFlapsLeftOpen = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftClosed == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.5f);
                                }
                            }

                            if (val == 1)
                            {
                                // An open press sends 1.0 on a piston engine, the fully open end
                                // of the 0.0 to 1.0 range used by this pair.
                                xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsLeftPacket, 5, 4);
                            udpXplane.Send(cowlFlapsLeftPacket, cowlFlapsLeftPacket.Length, "127.0.0.1", 49000);
                        }

                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsLeftClosed == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                            }

                            if (val == 1)
                            {
                                // Example on a turboprop: open pressed sends 2.0, released while
                                // closed is 0 sends 0.0, and closed pressed sends 1.0.
                                xPlaneFloatByte = BitConverter.GetBytes(2.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, autofeatherPacket, 5, 4);
                            udpXplane.Send(autofeatherPacket, autofeatherPacket.Length, "127.0.0.1", 49000);
                        }


                        break;
                    }
                // On the right side a turboprop does not use cowl flaps; the closed input drives
                // an inverter with up and down steps. Unlike the alternators, the edge step and
                // the position check are chained with else, so at most one command is sent per
                // call.
                case VFConnectGame.Variable.cowlFlapsRightClosed:
                    {
                        cowlFlapsRightClosed = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsRightOpen == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.5f);
                                }
                            }

                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsRightPacket, 5, 4);
                            udpXplane.Send(cowlFlapsRightPacket, cowlFlapsRightPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // Edge step against lastInverter2Pos; the inverterPos check runs only
                            // when there is no edge. Example: last 1, val 1 and inverterPos 0 send
                            // one up command.
                            if (((val == 0) && (lastInverter2Pos == 1)))
                                udpXplane.Send(inverterDnPacket, inverterDnPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastInverter2Pos == 0)))
                                udpXplane.Send(inverterUpPacket, inverterUpPacket.Length, "127.0.0.1", 49000);
                            else
                            {
                                if (((inverterPos == 0) && (val == 1)))
                                    udpXplane.Send(inverterUpPacket, inverterUpPacket.Length, "127.0.0.1", 49000);
                                else if (((inverterPos == 1) && (val == 0)))
                                    udpXplane.Send(inverterDnPacket, inverterDnPacket.Length, "127.0.0.1", 49000);
                            }

                            // Only updated on a turboprop, unlike the alternator and start
                            // references, which are updated for every engine type.
                            lastInverter2Pos = val;
                        }



                        break;
                    }
                // The open input moves the inverter the other way: turning on sends down and
                // turning off sends up. Its check compares inverterPos with 0 and -1, while the
                // closed input compares it with 0 and 1, so together they cover three positions.
                case VFConnectGame.Variable.cowlFlapsRightOpen:
                    {
                        cowlFlapsRightOpen = val;
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            if (val == 0)
                            {
                                if (cowlFlapsRightClosed == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.5f);
                                }
                            }

                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                            }

                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsRightPacket, 5, 4);
                            udpXplane.Send(cowlFlapsRightPacket, cowlFlapsRightPacket.Length, "127.0.0.1", 49000);
                        }
                        else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            // Example: lastInverter1Pos 0 and val 1 send a down command; with no
                            // edge, inverterPos -1 and val 0 send an up command.
                            if (((val == 0) && (lastInverter1Pos == 1)))
                                udpXplane.Send(inverterUpPacket, inverterUpPacket.Length, "127.0.0.1", 49000);
                            else if (((val == 1) && (lastInverter1Pos == 0)))
                                udpXplane.Send(inverterDnPacket, inverterDnPacket.Length, "127.0.0.1", 49000);
                            else
                            {
                                if (((inverterPos == 0) && (val == 1)))
                                    udpXplane.Send(inverterDnPacket, inverterDnPacket.Length, "127.0.0.1", 49000);
                                else if (((inverterPos == -1) && (val == 0)))
                                    udpXplane.Send(inverterUpPacket, inverterUpPacket.Length, "127.0.0.1", 49000);
                            }
                            // Each input keeps its own previous reading: lastInverter1Pos here and
                            // lastInverter2Pos for the closed input.
                            lastInverter1Pos = val;
                        }


                        break;
                    }
                // The right cowl flap lever sets cowl flaps on a piston engine. On a turboprop it
                // sends a fixed EFIS power packet that carries no value, and only when val differs
                // from EFIS_POWER.
                case VFConnectGame.Variable.cowlFlapsRight:
                    {
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(val);
                            Array.Copy(xPlaneFloatByte, 0, cowlFlapsRightPacket, 5, 4);
                            udpXplane.Send(cowlFlapsRightPacket, cowlFlapsRightPacket.Length, "127.0.0.1", 49000);
                        }
                        if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine)
                        {
                            if (VFData.GetFloat(VFData.VFVar.EFIS_POWER) != val) // do it only one time
                            {
                                udpXplane.Send(EFISPowerPacket, EFISPowerPacket.Length, "127.0.0.1", 49000); // update EFIS power
                            }

                        }
                        break;
                    }
                // A panel light val of exactly 1 is turned into 0.5; 0 and other values go through
                // unchanged. All eleven packets are filled, but only the first two are sent unless
                // the engine is a turboprop.
                case VFConnectGame.Variable.panelLight:
                    {
                        // Example: val 1 sends 0.5, val 0 sends 0.0 and val 0.8 sends 0.8.
                        if (val == 1)
                            val = (float)0.5;
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket1, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket2, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket3, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket4, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket5, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket6, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket7, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket8, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket9, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket10, 5, 4);
                        Array.Copy(xPlaneFloatByte, 0, panelLightPacket11, 5, 4);
                        udpXplane.Send(panelLightPacket1, panelLightPacket1.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket2, panelLightPacket2.Length, "127.0.0.1", 49000);
                        // For piston and turbofan engines only packets 1 and 2 are sent; packets 3
                        // to 11 hold the new value in memory only.
                        if (GameStatus.GetMotorTypeEnum() != MotorTypeEnum.TurboPropellerEngine)
                            break;
                        udpXplane.Send(panelLightPacket3, panelLightPacket3.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket4, panelLightPacket4.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket5, panelLightPacket5.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket6, panelLightPacket6.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket7, panelLightPacket7.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket8, panelLightPacket8.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket9, panelLightPacket9.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket10, panelLightPacket10.Length, "127.0.0.1", 49000);
                        udpXplane.Send(panelLightPacket11, panelLightPacket11.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The left tank switch state is stored first so the right and crossfeed cases can
                // combine with it.
                case VFConnectGame.Variable.fuelTankSelectorLeft:
                    {
                        fuelTankSelectorLeft = val;
                        // With a single engine the combined value of both switches is chosen here,
                        // using the same table as the right switch.
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(fuelTankSelectorLeft == 1 ? (fuelTankSelectorRight == 1 ? 4.0f : 1.0f) : (fuelTankSelectorRight == 1 ? 3.0f : 0.0f));
                        }
                        else
                        {
                            // With more than one engine, val 0 selects 0.0 and val 1 selects 1.0.
                            if (val == 0)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                // When right crossfeed is on, the right selector takes its value
                                // from this switch, so turning the left switch off also sets the
                                // right selector to 0.0.
                                if (fuelTankSelectorCrossFeedRight == 1)
                                {
                                    Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorRightPacket, 5, 4);
                                    udpXplane.Send(fuelTankSelectorRightPacket, fuelTankSelectorRightPacket.Length, "127.0.0.1", 49000);
                                }
                            }
                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                            }
                        }
                        Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorLeftPacket, 5, 4);
                        udpXplane.Send(fuelTankSelectorLeftPacket, fuelTankSelectorLeftPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The right tank switch state is stored so the left and crossfeed cases can read
                // it later.
                case VFConnectGame.Variable.fuelTankSelectorRight:
                    {
                        fuelTankSelectorRight = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {
                            // Single-engine truth table: both off 0.0, left only 1.0, right only
                            // 3.0, both on 4.0. The & here is the non-short-circuit logical and on
                            // bools, which gives the same result as && for these comparisons.
                            if (val == 0 & fuelTankSelectorLeft == 0)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                
                            }
                            else if (val == 1 & fuelTankSelectorLeft == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(4.0f);
                            }
                            else if (val == 1 & fuelTankSelectorLeft == 0)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(3.0f);
                            }
                            else if (val == 0 & fuelTankSelectorLeft == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                            }
                            Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorLeftPacket, 5, 4);
                            udpXplane.Send(fuelTankSelectorLeftPacket, fuelTankSelectorLeftPacket.Length, "127.0.0.1", 49000);

                        }
                        else
                        {
                            // With two engines, val 1 selects 3.0 and val 0 selects 0.0. Turning
                            // it off while left crossfeed is on also zeroes the left selector,
                            // because left crossfeed makes the left selector follow this switch.
                            if (val == 0)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                if (fuelTankSelectorCrossFeedLeft == 1)
                                {
                                    Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorLeftPacket, 5, 4);
                                    udpXplane.Send(fuelTankSelectorLeftPacket, fuelTankSelectorLeftPacket.Length, "127.0.0.1", 49000);
                                }
                            }
                            if (val == 1)
                            {
                                xPlaneFloatByte = BitConverter.GetBytes(3.0f);
                            }
                            Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorRightPacket, 5, 4);
                            udpXplane.Send(fuelTankSelectorRightPacket, fuelTankSelectorRightPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // Left crossfeed decides which switch the left selector follows: off uses the left
                // switch (0.0 or 1.0) and on uses the right switch's value (0.0 or 3.0).
                case VFConnectGame.Variable.fuelTankSelectorCrossFeedLeft:
                    {
                        fuelTankSelectorCrossFeedLeft = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) == 1)
                        {
                            xPlaneFloatByte = BitConverter.GetBytes(fuelTankSelectorLeft == 1 ? (fuelTankSelectorRight == 1 ? 4.0f : 1.0f) : (fuelTankSelectorRight == 1 ? 3.0f : 0.0f));
                        }
                        else
                        {
                            if (val == 0)
                            {
                                if (fuelTankSelectorLeft == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                                else if (fuelTankSelectorLeft == 1)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                                }
                            }
                            // Example: crossfeed on with the right switch at 1 sends 3.0 to the
                            // left selector.
                            if (val == 1)
                            {
                                if (fuelTankSelectorRight == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                                else if (fuelTankSelectorRight == 1)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(3.0f);
                                }
                            }
                        }
                        Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorLeftPacket, 5, 4);
                        udpXplane.Send(fuelTankSelectorLeftPacket, fuelTankSelectorLeftPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Right crossfeed mirrors this for the right selector and acts only with more than
                // one engine: off follows the right switch (0.0 or 3.0) and on follows the left
                // one (0.0 or 1.0).
                case VFConnectGame.Variable.fuelTankSelectorCrossFeedRight:
                    {
                        fuelTankSelectorCrossFeedRight = val;
                        if (VFData.GetFloat(VFData.VFVar.ENGINES_NUMBER) > 1)
                        {
                            if (val == 0)
                            {
                                if (fuelTankSelectorRight == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                                else if (fuelTankSelectorRight == 1)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(3.0f);
                                }
                            }
                            if (val == 1)
                            {
                                if (fuelTankSelectorLeft == 0)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(0.0f);
                                }
                                else if (fuelTankSelectorLeft == 1)
                                {
                                    xPlaneFloatByte = BitConverter.GetBytes(1.0f);
                                }
                            }
                            Array.Copy(xPlaneFloatByte, 0, fuelTankSelectorRightPacket, 5, 4);
                            udpXplane.Send(fuelTankSelectorRightPacket, fuelTankSelectorRightPacket.Length, "127.0.0.1", 49000);
                        }
                        break;
                    }
                // Emergency power is passed through unchanged to its packet.
                case VFConnectGame.Variable.emergencyPower:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, emergencyPowerPacket, 5, 4);
                        udpXplane.Send(emergencyPowerPacket, emergencyPowerPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Single-lever throttle with a detent at 0.205 of travel. Above it, the lever sets
                // forward thrust rescaled to 0 to 1; below it, the lever sets reverse, and only on
                // a beta turboprop.
                case VFConnectGame.Variable.throttle:
                    {
                        if (val >= 0.205f)
                        {
                            // 1.2578616 equals 1 / (1 - 0.205) to float precision, so the forward
                            // range 0.205 to 1.0 maps onto 0.0 to 1.0. Example: val 0.6 gives
                            // 0.395 times 1.2578616, about 0.497.
                            xPlaneFloatByte = BitConverter.GetBytes((val - 0.205f) * 1.2578616f);
                            // Piston engines and non-beta engines both end up on throttle1Packet;
                            // turbofans take that path too, not the jet packet used by the other
                            // throttle cases.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.PistonEngine)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1Packet, 5, 4);
                                udpXplane.Send(throttle1Packet, throttle1Packet.Length, "127.0.0.1", 49000);
                            }
                            else if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine && VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1BetaPacket, 5, 4);
                                udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }
                            else
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1Packet, 5, 4);
                                udpXplane.Send(throttle1Packet, throttle1Packet.Length, "127.0.0.1", 49000);
                            }
                        }
                        else
                        {
                            // Below the detent, the value runs linearly from 0 at val 0.205 to -2
                            // at val 0. Example: val 0.1025 gives (1 - 0.5) times -2 = -1.0.
                            float zzBeta = (1.0f - val / 0.205f) * -2;
                            xPlaneFloatByte = BitConverter.GetBytes(zzBeta);
                            float oilPressure = VFData.GetFloat(VFData.VFVar.LEFT_OIL_PRESSURE);
                            // Reverse is sent only for a beta turboprop with LEFT_OIL_PRESSURE of
                            // at least 50; otherwise nothing goes out for the lower range.
                            if (GameStatus.GetMotorTypeEnum() == MotorTypeEnum.TurboPropellerEngine &&
                                VFData.GetFloat(VFData.VFVar.HAS_BETA) == 1 &&
                                VFData.GetFloat(VFData.VFVar.LEFT_OIL_PRESSURE) >= 50)
                            {
                                Array.Copy(xPlaneFloatByte, 0, throttle1BetaPacket, 5, 4);
                                udpXplane.Send(throttle1BetaPacket, throttle1BetaPacket.Length, "127.0.0.1", 49000);
                            }
                        }
                        break;
                    }
                // This propeller input takes val as a 0 to 1 fraction, unlike propeller1 and
                // propeller2, which divide by 16383, and it writes the propeller-1 packet.
                // Example: PROP_MINGOV 100, PROP_REDLINE 300 and val 0.25 give 150.
                case VFConnectGame.Variable.propeller:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(
                            val * (VFData.GetFloat(VFData.VFVar.PROP_REDLINE) -
                                             VFData.GetFloat(VFData.VFVar.PROP_MINGOV)) +
                            VFData.GetFloat(VFData.VFVar.PROP_MINGOV));
                        Array.Copy(xPlaneFloatByte, 0, propeller1Packet, 5, 4);
                        udpXplane.Send(propeller1Packet, propeller1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // This mixture input is passed through unscaled and shares mixture1Packet with the
                // scaled mixture inputs, so the last one reported wins.
                case VFConnectGame.Variable.mixture:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, mixture1Packet, 5, 4);
                        udpXplane.Send(mixture1Packet, mixture1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Go-around and the autopilot buttons below send fixed command packets and ignore
                // val, so every report for these variables, press or release alike, sends a
                // command.
                case VFConnectGame.Variable.GoAround:
                    {
                        udpXplane.Send(goaroundPacket, goaroundPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The flaps axis sets the position directly in the same packet the flap step
                // buttons write, so the two kinds of input overwrite each other.
                case VFConnectGame.Variable.flaps:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, flapsPacket, 5, 4);
                        udpXplane.Send(flapsPacket, flapsPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.AutopilotMaster:
                    {
                        udpXplane.Send(autopilotMasterPacket, autopilotMasterPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.FlightDirector:
                    {
                        udpXplane.Send(flightDirectorPacket, flightDirectorPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.YawDamper:
                    {
                        udpXplane.Send(yawDamperPacket, yawDamperPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.Autothrottle:
                    {
                        udpXplane.Send(autothrottlePacket, autothrottlePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.LVLChangeBtn:
                    {
                        udpXplane.Send(lvlChgPacket, lvlChgPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Vertical-speed up and down each send their own fixed packet per report, so one
                // report is one step.
                case VFConnectGame.Variable.APVSUp:
                    {
                        udpXplane.Send(apVSUpPacket, apVSUpPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APVSDn:
                    {
                        udpXplane.Send(apVSDnPacket, apVSDnPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APNAVBtn:
                    {
                        udpXplane.Send(apNavPacket, apNavPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APVNAVBtn:
                    {
                        udpXplane.Send(apVnavPacket, apVnavPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APAPRBtn:
                    {
                        udpXplane.Send(apAprPacket, apAprPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APREVBtn:
                    {
                        udpXplane.Send(apRevPacket, apRevPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APALTBtn:
                    {
                        udpXplane.Send(apAltPacket, apAltPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APVSBtn:
                    {
                        udpXplane.Send(apVSPacket, apVSPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Autopilot targets, course, heading and COM values are passed through unchanged,
                // so the caller supplies them in the simulator's own units.
                case VFConnectGame.Variable.APAltitude:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, apAltitudePacket, 5, 4);
                        udpXplane.Send(apAltitudePacket, apAltitudePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APIAS:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, apIASPacket, 5, 4);
                        udpXplane.Send(apIASPacket, apIASPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.BaroSetting:
                    {
                        // Example: val 1013 gives 1013 times 0.029529983, about 29.914, rounded to
                        // 29.91 and cast back to float. Math.Round here works on double and rounds
                        // exact halves to the even digit.
                        xPlaneFloatByte = BitConverter.GetBytes((float)Math.Round((float)(val * 0.029529983f),2));
                        Array.Copy(xPlaneFloatByte, 0, baroSettingPacket, 5, 4);
                        udpXplane.Send(baroSettingPacket, baroSettingPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The gyro setting is passed through unchanged to its packet.
                case VFConnectGame.Variable.Gyro:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, gyroSettingPacket, 5, 4);
                        udpXplane.Send(gyroSettingPacket, gyroSettingPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APCRS1:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, crs1Packet, 5, 4);
                        udpXplane.Send(crs1Packet, crs1Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APCRS2:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, crs2Packet, 5, 4);
                        udpXplane.Send(crs2Packet, crs2Packet.Length, "127.0.0.1", 49000);
                        break;
                    }
                // COM frequencies are sent exactly as received, while NAV and ADF values below are
                // divided first, so each kind of input arrives on a different scale.
                case VFConnectGame.Variable.COM1ActiveFreq:
                    {

                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, com1FreqPacket, 5, 4);
                        udpXplane.Send(com1FreqPacket, com1FreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.COM1StandbyFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, com1StbyFreqPacket, 5, 4);
                        udpXplane.Send(com1StbyFreqPacket, com1StbyFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.COM2ActiveFreq:
                    {

                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, com2FreqPacket, 5, 4);
                        udpXplane.Send(com2FreqPacket, com2FreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.COM2StandbyFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, com2StbyFreqPacket, 5, 4);
                        udpXplane.Send(com2StbyFreqPacket, com2StbyFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV1ActiveFreq:
                    {
                        // NAV frequencies are divided by 10: val 1103 becomes 110.3, to float
                        // precision.
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10);
                        Array.Copy(xPlaneFloatByte, 0, nav1FreqPacket, 5, 4);
                        udpXplane.Send(nav1FreqPacket, nav1FreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV1StandbyFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10);
                        Array.Copy(xPlaneFloatByte, 0, nav1StbyFreqPacket, 5, 4);
                        udpXplane.Send(nav1StbyFreqPacket, nav1StbyFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV2ActiveFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10);
                        Array.Copy(xPlaneFloatByte, 0, nav2FreqPacket, 5, 4);
                        udpXplane.Send(nav2FreqPacket, nav2FreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV2StandbyFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 10);
                        Array.Copy(xPlaneFloatByte, 0, nav2StbyFreqPacket, 5, 4);
                        udpXplane.Send(nav2StbyFreqPacket, nav2StbyFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.ADFActiveFreq:
                    {
                        // ADF frequencies are divided by 100: val 35000 becomes 350.0.
                        xPlaneFloatByte = BitConverter.GetBytes(val / 100);
                        Array.Copy(xPlaneFloatByte, 0, adfFreqPacket, 5, 4);
                        udpXplane.Send(adfFreqPacket, adfFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.ADFStandbyFreq:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val / 100);
                        Array.Copy(xPlaneFloatByte, 0, adfStbyFreqPacket, 5, 4);
                        udpXplane.Send(adfStbyFreqPacket, adfStbyFreqPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The transponder code goes over as a float. A four-digit code such as 7000 is
                // exact, because a float holds every integer up to 16777216 without loss.
                case VFConnectGame.Variable.XPDRCode:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, xpdrCodePacket, 5, 4);
                        udpXplane.Send(xpdrCodePacket, xpdrCodePacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Transponder status is passed through unchanged, so the caller's value becomes
                // the simulator's mode value directly.
                case VFConnectGame.Variable.XPDRStatus:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, xpdrStatusPacket, 5, 4);
                        udpXplane.Send(xpdrStatusPacket, xpdrStatusPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.APHdg:
                    {
                        xPlaneFloatByte = BitConverter.GetBytes(val);
                        Array.Copy(xPlaneFloatByte, 0, apHdgPacket, 5, 4);
                        udpXplane.Send(apHdgPacket, apHdgPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // Receiver select buttons send fixed packets regardless of val.
                case VFConnectGame.Variable.COM1Receiver:
                    {
                        udpXplane.Send(com1ReceiverPacket, com1ReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.COM2Receiver:
                    {
                        udpXplane.Send(com2ReceiverPacket, com2ReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV1Receiver:
                    {
                        udpXplane.Send(nav1ReceiverPacket, nav1ReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.NAV2Receiver:
                    {
                        udpXplane.Send(nav2ReceiverPacket, nav2ReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.DMEReceiver:
                    {
                        udpXplane.Send(dmeReceiverPacket, dmeReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.MKRReceiver:
                    {
                        udpXplane.Send(mkrReceiverPacket, mkrReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                case VFConnectGame.Variable.ADFReceiver:
                    {
                        udpXplane.Send(adfReceiverPacket, adfReceiverPacket.Length, "127.0.0.1", 49000);
                        break;
                    }

                // The heading button sends a fixed packet, unlike the APHdg case above, which
                // writes a heading value.
                case VFConnectGame.Variable.APHDGBtn:
                    {
                        udpXplane.Send(apHdgBtnPacket, apHdgBtnPacket.Length, "127.0.0.1", 49000);
                        break;
                    }
                // The camera, pause, parking-brake and landing-gear toggles all share
                // ReleasedYokoNeoOptionsListButton, so an accepted press on any one of them blocks
                // all four for about 500 ms.
                case VFConnectGame.Variable.CameraSwitchViewInOut:
                    {
                        if (ReleasedYokoNeoOptionsListButton)
                        {
                            ReleasedYokoNeoOptionsListButton = false;
                            _ = Task.Run(async () =>
                            {
                                // The view flips on each accepted press: VIEW_IS_EXTERNAL equal to
                                // 1 sends the cockpit view packet, and any other value sends the
                                // chase view packet.
                                if (VFData.GetFloat(VFData.VFVar.VIEW_IS_EXTERNAL) == 1)
                                    udpXplane.Send(CameraView3dCockpitPacket, CameraView3dCockpitPacket.Length, "127.0.0.1", 49000);
                                else
                                    udpXplane.Send(CameraViewChasePacket, CameraViewChasePacket.Length, "127.0.0.1", 49000);

                                await Task.Delay(500);
                                ReleasedYokoNeoOptionsListButton = true;
                            });
                        }
                        break;
                        }
                    // Pause sends one fixed packet per accepted press; reports inside the 500 ms
                    // lockout are dropped.
                    case VFConnectGame.Variable.PauseFlight:
                    {
                        if (ReleasedYokoNeoOptionsListButton)
                        {
                            ReleasedYokoNeoOptionsListButton = false;
                            _ = Task.Run(async () =>
                            {

                                udpXplane.Send(PauseGamePacket, PauseGamePacket.Length, "127.0.0.1", 49000);
                                await Task.Delay(500);
                                ReleasedYokoNeoOptionsListButton = true;
                            });
                        }
                        break;
                    }
                // Unlike the plain parkingBrake case, this one goes through the shared lockout,
                // and the captured val is written into parkingBrakePacket on the thread-pool
                // thread rather than during setVariable.
                case VFConnectGame.Variable.ToggleParkingBrake:
                    {
                        if (ReleasedYokoNeoOptionsListButton)
                        {
                            ReleasedYokoNeoOptionsListButton = false;
                            _ = Task.Run(async () =>
                            {
                                // The lambda captures val, so the value sent is the one from the
                                // report that started this task.
                                byte[] toggleFloatByte = BitConverter.GetBytes(val);
                                Array.Copy(toggleFloatByte, 0, parkingBrakePacket, 5, 4);
                                udpXplane.Send(parkingBrakePacket, parkingBrakePacket.Length, "127.0.0.1", 49000);
                                await Task.Delay(500);
                                ReleasedYokoNeoOptionsListButton = true;
                            });
                        }
                        break;
                    }
                // The landing gear toggle works like the parking-brake toggle, writing the
                // captured val into landingGearPacket from the background task.
                case VFConnectGame.Variable.ToggleLandingGear:
                    {
                        if (ReleasedYokoNeoOptionsListButton)
                        {
                            ReleasedYokoNeoOptionsListButton = false;
                            _ = Task.Run(async () =>
                            {
                                byte[] toggleFloatByte = BitConverter.GetBytes(val);
                                Array.Copy(toggleFloatByte, 0, landingGearPacket, 5, 4);
                                udpXplane.Send(landingGearPacket, landingGearPacket.Length, "127.0.0.1", 49000);
                                await Task.Delay(500);
                                ReleasedYokoNeoOptionsListButton = true;
                            });
                        }
                        break;
                    }
            }
        }
    }
}
