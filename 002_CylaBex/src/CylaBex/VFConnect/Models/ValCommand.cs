/*
 * Turns the changing readings of one rotary input into an outgoing message for one of three
 * simulators. Instances built from command names pre-fill reusable byte packets: one command
 * packet for each turn direction, and up to three value packets that carry a name from offset 9
 * and a four-byte value at offsets 5 to 8, written just before sending. setVal must run first for
 * each new reading. It records whether the input moved and which way, and for accelerated inputs
 * it steps a 0–359 value seeded from the simulator's heading or OBS readings. The step is larger
 * when turns come faster. getCmnd, getP3DEvent, getFSEvent and the frequency getters then read
 * that state, and reset clears the change flag once the change has been handled.
 */
using System;
using System.Diagnostics;
using System.Text;
using VFConnect.Games;
using VFConnect.Models;

namespace CylaBex.VFConnect.Models
{
    public class ValCommand
    {



        /// <summary>
        /// One stopwatch, started when the type is first used, is shared by every instance, so all
        /// timestamps below are milliseconds on the same clock.
        /// </summary>
        public static Stopwatch stopWatch = Stopwatch.StartNew();

        private GameFS2020.events FSEventDown;
        private GameFS2020.events FSEventUp;
        private GamePrepar3D.events P3DEventDown;
        private GamePrepar3D.events P3DEventUp;
        public int val = 0;
        public int valAct = 0;
        /// <summary>
        /// Holds the last reading given to setVal; each new reading is compared with it, and an
        /// equal reading counts as no change. It starts at 0, so a first reading of 0 reports no
        /// change.
        /// </summary>
        public int valAnt = 0;
        /// <summary>
        /// Holds +1 or -1 after a change, and 0 after an unchanged reading or reset; the getters
        /// treat anything other than 1 as the down direction.
        /// </summary>
        public int direction = 0;
        public int P3DIndex;
        public int FS2020Index;
        public bool changed = false;
        public bool btnChanged = false;
        public string commandUp = "";
        public string commandDown = "";
        public string commandDref = "";
        public string command2Dref = "";
        public string command3Dref = "";
        public bool accelerated = false;
        public bool isButton = false;
        public bool isNav = false;
        /// <summary>
        /// A special value of 1 sets isNav, and a value of 2 makes setVal capture both COM1
        /// frequencies on each change.
        /// </summary>
        public int special = 0;





        /// <summary>
        /// Each packet is a fixed 509-byte buffer reused for every send. The getters return the
        /// buffer itself, so an array already handed out is overwritten by the next call that fills
        /// the same buffer.
        /// </summary>
        private Byte[] xPlanePacketUp = new byte[509];
        private Byte[] xPlanePacketDown = new byte[509];
        private Byte[] xPlanePacketDref = new byte[509];
        private Byte[] xPlanePacket2Dref = new Byte[509];
        private Byte[] xPlanePacket3Dref = new Byte[509];
        /// <summary>
        /// These running values are in whole degrees, seeded from the simulator's NAV1 OBS, NAV2
        /// OBS, OBS and heading readings and then stepped locally by setVal.
        /// </summary>
        private int valToSend = 0;
        private int valToSend2 = 0;
        private int valToSend3 = 0;
        private int valToSendHDG = 0;
        private int freq1 = 0;
        private int freq2 = 0;
        /// <summary>
        /// Holds the milliseconds between this change and the previous one. It is updated only for
        /// accelerated inputs; for others it stays 0, which keeps the step at 1.
        /// </summary>
        public double elapsedTime = 0;
        public double lastTimeSent = 0;
        private double previousTime = 0;

        private bool isFS20 = false;

        /// <summary>
        /// commandUp falls back to commandDown when empty, so an input with one command sends the
        /// same packet in both directions. Each packet gets a five-byte header followed by the
        /// ASCII name, which starts at offset 5 in command packets and at offset 9 in value
        /// packets. A name longer than the space left in the 509-byte buffer makes Array.Copy
        /// throw.
        /// </summary>
        public ValCommand(string commandDown, string commandUp = "", bool accelerated = false, string commandDref = "", int special = 0, string command2Dref = "", string command3Dref="")
        {
            this.commandUp = (commandUp != "") ? commandUp : commandDown; ;
            this.commandDown = commandDown;
            this.commandDref = commandDref;
            this.command2Dref = command2Dref;
            this.command3Dref = command3Dref;
            this.accelerated = accelerated;
            this.isNav = (special == 1);
            this.special = special;

            Byte[] buf = Encoding.ASCII.GetBytes(this.commandUp);
            this.xPlanePacketUp[0] = 67;
            this.xPlanePacketUp[1] = 77;
            this.xPlanePacketUp[2] = 78;
            this.xPlanePacketUp[3] = 68;
            this.xPlanePacketUp[4] = 0;
            System.Array.Copy(buf, 0, this.xPlanePacketUp, 5, buf.Length);

            Byte[] buf2 = Encoding.ASCII.GetBytes(this.commandDown);
            this.xPlanePacketDown[0] = 67;
            this.xPlanePacketDown[1] = 77;
            this.xPlanePacketDown[2] = 78;
            this.xPlanePacketDown[3] = 68;
            this.xPlanePacketDown[4] = 0;
            System.Array.Copy(buf2, 0, this.xPlanePacketDown, 5, buf2.Length);

            Byte[] buf3 = Encoding.ASCII.GetBytes(this.commandDref);
            this.xPlanePacketDref[0] = 68;
            this.xPlanePacketDref[1] = 82;
            this.xPlanePacketDref[2] = 69;
            this.xPlanePacketDref[3] = 70;
            this.xPlanePacketDref[4] = 0;
            System.Array.Copy(buf3, 0, this.xPlanePacketDref, 9, buf3.Length);

            Byte[] buf4 = Encoding.ASCII.GetBytes(this.command2Dref);
            this.xPlanePacket2Dref[0] = 68;
            this.xPlanePacket2Dref[1] = 82;
            this.xPlanePacket2Dref[2] = 69;
            this.xPlanePacket2Dref[3] = 70;
            this.xPlanePacket2Dref[4] = 0;
            System.Array.Copy(buf4, 0, this.xPlanePacket2Dref, 9, buf4.Length);

            Byte[] buf5 = Encoding.ASCII.GetBytes(this.command3Dref);
            this.xPlanePacket3Dref[0] = 68;
            this.xPlanePacket3Dref[1] = 82;
            this.xPlanePacket3Dref[2] = 69;
            this.xPlanePacket3Dref[3] = 70;
            this.xPlanePacket3Dref[4] = 0;
            System.Array.Copy(buf5, 0, this.xPlanePacket3Dref, 9, buf5.Length);
        }

        /// <summary>
        /// With this constructor the byte packets stay zero-filled and the command strings stay
        /// empty; only the index and the two events are set.
        /// </summary>
        public ValCommand(int vcIndex,GamePrepar3D.events p3deventDown, GamePrepar3D.events p3deventUp)
        {
            this.P3DIndex = vcIndex;
            this.P3DEventDown = p3deventDown;
            this.P3DEventUp = p3deventUp;
        }

        /// <summary>
        /// This mirrors the previous constructor for the other simulator, and it is the only place
        /// that sets isFS20.
        /// </summary>
        public ValCommand(int vcIndex, GameFS2020.events fseventDown, GameFS2020.events fseventUp)
        {
            isFS20 = true;
            this.FS2020Index = vcIndex;
            this.FSEventDown = fseventDown;
            this.FSEventUp = fseventUp;
        }



        public void setVal(int val)
        {
            // An unchanged reading clears both change flags and the direction, so callers see no
            // movement and nothing else is recomputed.
            if (valAnt == val)
            {
                this.changed = false;
                this.btnChanged = false;
                this.direction = 0;
            }
            else
            { 
            

                if (this.special == 2)
                {
                    // The COM1 active and standby frequencies, truncated to int, are captured at
                    // the moment of each change for the getDrefFreq methods.
                    this.freq1 = (int)VFData.GetFloat(VFData.VFVar.COM1_FREQ);
                    this.freq2 = (int)VFData.GetFloat(VFData.VFVar.COM1_STDBY_FREQ);


                }


                if (this.accelerated)
                {
                    // Two stopwatch readings are taken here; elapsedTime becomes the gap since
                    // this instance's previous change.
                    this.elapsedTime = stopWatch.Elapsed.TotalMilliseconds - this.previousTime;
                    this.previousTime = stopWatch.Elapsed.TotalMilliseconds;

                    // After more than a second without a change, the running values are re-read
                    // from the simulator, so changes made elsewhere are picked up before stepping.
                    // Within a second of the last change the local values keep accumulating
                    // instead.
                    if ((stopWatch.Elapsed.TotalMilliseconds - this.lastTimeSent) > 1000)
                    {
                        valToSend = (int)VFData.GetFloat(VFData.VFVar.NAV1_OBS);
                        valToSend2 = (int)VFData.GetFloat(VFData.VFVar.NAV2_OBS);
                        valToSend3 = (int)VFData.GetFloat(VFData.VFVar.OBS);
                        valToSendHDG = (int)VFData.GetFloat(VFData.VFVar.HEADING);
                    }
                    this.lastTimeSent = stopWatch.Elapsed.TotalMilliseconds;
                }


                this.changed = true;
                this.btnChanged = (val == 1) ? true : false;

                // Readings are compared as a raw difference: -1 to -6 or 6 to 15 mean down, and
                // anything else means up. For example, 5 then 3 gives -2 (down), 15 then 0 gives
                // -15 (up), 0 then 15 gives 15 (down), and 3 then 5 gives 2 (up).
                int lDir = (val - valAnt);
                this.direction = ((lDir <= -1 && lDir >= -6) || (lDir <= 15 && lDir >= 6)) ? -1 : 1;
                valAnt = val;

                // The step grows as the gap since the previous change shrinks, and each later if
                // overrides the earlier ones. For isNav inputs, 45 ms gives 3 and 15 ms gives 6;
                // for others, 25 ms gives 2, 15 ms gives 4 and 8 ms gives 5. A gap of 0, or one
                // above the first threshold, keeps 1.
                int accelVal = 1;

                if (isNav)
                {
                    if (this.elapsedTime != 0 && this.elapsedTime < 60)
                    {
                        accelVal = 3;
                    }
                    if (this.elapsedTime != 0 && this.elapsedTime < 30)
                    {
                        accelVal = 5;
                    }
                    if (this.elapsedTime != 0 && this.elapsedTime < 20)
                    {
                        accelVal = 6;
                    }
                }
                else
                {
                    if (this.elapsedTime != 0 && this.elapsedTime < 40)
                    {
                        accelVal = 2;
                    }
                    if (this.elapsedTime != 0 && this.elapsedTime < 20)
                    {
                        accelVal = 4;
                    }
                    if (this.elapsedTime != 0 && this.elapsedTime < 10)
                    {
                        accelVal = 5;
                    }
                }


                // For isNav inputs, CDI_POSITION picks the value to step: 2 steps valToSend3 and 1
                // steps valToSend2. Each value wraps into 0–359: 2 stepped down by 5 gives -3,
                // then 357, and 358 stepped up by 6 gives 364, then 4.
                if (isNav && VFData.GetFloat(VFData.VFVar.CDI_POSITION) == 2)
                {
                    this.valToSend3 = this.valToSend3 + (this.direction * accelVal);
                    if (valToSend3 < 0)
                        valToSend3 = valToSend3 + 360;
                    this.valToSend3 = this.valToSend3 % 360;
                }
                else if (isNav && VFData.GetFloat(VFData.VFVar.CDI_POSITION) == 1)
                {
                    this.valToSend2 = this.valToSend2 + (this.direction * accelVal);
                    if (valToSend2 < 0)
                        valToSend2 = valToSend2 + 360;
                    this.valToSend2 = this.valToSend2 % 360;
                }
                else
                {
                    // Accelerated inputs without isNav step the heading value; any other input
                    // steps valToSend.
                    if (!isNav && this.accelerated)
                    {

                        
                        this.valToSendHDG = this.valToSendHDG + (this.direction * accelVal);
                        if (valToSendHDG < 0)
                            valToSendHDG = valToSendHDG + 360;
                        this.valToSendHDG = this.valToSendHDG % 360;
                    }
                    else
                    {
                        this.valToSend = this.valToSend + (this.direction * accelVal);
                        if (valToSend < 0)
                            valToSend = valToSend + 360;
                        this.valToSend = this.valToSend % 360;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the standby frequency captured by setVal into the packet built from command2Dref,
        /// as the four bytes of a float. getDrefFreq2 does the same with the
        /// active frequency and the command3Dref packet.
        /// </summary>
        public Byte[] getDrefFreq1()
        {
            System.Array.Copy(BitConverter.GetBytes((float)this.freq2), 0, this.xPlanePacket2Dref, 5, 4);
            return this.xPlanePacket2Dref;
        }

        public Byte[] getDrefFreq2()
        {
            System.Array.Copy(BitConverter.GetBytes((float)this.freq1), 0, this.xPlanePacket3Dref, 5, 4);
            return this.xPlanePacket3Dref;
        }

        public GamePrepar3D.events getP3DEvent()
        {
            // A direction of 1 gives the up event; both -1 and 0 give the down event.
            return (direction == 1) ? this.P3DEventUp : this.P3DEventDown;
        }

        public GameFS2020.events getFSEvent()
        {
            return (direction == 1) ? this.FSEventUp : this.FSEventDown;
        }

        /// <summary>
        /// Accelerated inputs get a value packet with the running value as a float in bytes 5 to 8.
        /// CDI_POSITION is read again here, so the packet follows the position at send time. All
        /// other inputs get the up or down command packet.
        /// </summary>
        public Byte[] getCmnd()
        {
            if (this.accelerated)
            {
                
                if (this.isNav && VFData.GetFloat(VFData.VFVar.CDI_POSITION) == 2)
                {
                    System.Array.Copy(BitConverter.GetBytes((float)this.valToSend3), 0, this.xPlanePacket3Dref, 5, 4);
                    return this.xPlanePacket3Dref;
                }
                else
                if (this.isNav && VFData.GetFloat(VFData.VFVar.CDI_POSITION) == 1)
                {

                    System.Array.Copy(BitConverter.GetBytes((float)this.valToSend2), 0, this.xPlanePacket2Dref, 5, 4);
                    return this.xPlanePacket2Dref;
                }
                else
                {
                    if (!isNav && accelerated)
                    { 
                        System.Array.Copy(BitConverter.GetBytes((float)this.valToSendHDG), 0, this.xPlanePacketDref, 5, 4);
                        return this.xPlanePacketDref;
                    }
                    else
                    {
                        System.Array.Copy(BitConverter.GetBytes((float)this.valToSend), 0, this.xPlanePacketDref, 5, 4);
                        return this.xPlanePacketDref;
                    }
                }
            }
            else
            {
                return (this.direction == 1) ? this.xPlanePacketUp : this.xPlanePacketDown;
            }
        }

        /// <summary>
        /// Only changed and direction are cleared; valAnt and btnChanged are kept, so the next
        /// reading is still compared with the last one.
        /// </summary>
        public void reset()
        {
            this.changed = false;
            this.direction = 0;
        }
    }
}
