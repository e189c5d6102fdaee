/*
 * Common base for simulator connections, where nearly every member is an empty hook or returns 0.
 * Subclasses override the virtual members (update, update1000, CloseConnection, Dispose, the POV
 * setters, the setVariable overloads and the magneto timer hooks) to drive a real simulator. The
 * Variable enum names which cockpit control a setVariable call targets. The only shared state is
 * the active, connected and gameConnected flags plus one static counter.
 */
using System;
using VFConnect.Interfaces;

namespace VFConnect.Models
{
    public class VFConnectGame : IVFConnectGame, IDisposable
    {
        /// <summary>
        /// Static, so a single value is shared by every connection instance rather than kept per
        /// simulator.
        /// </summary>
        public static int recentExceptionTimeout = 0;

        /// <summary>
        /// Returns the active flag, which changes only through setActive or directly in a subclass,
        /// since the field is protected.
        /// </summary>
        public bool isActive()
        {
            return active;
        }
        public void setActive(bool active)
        {
            this.active = active;
        }

        /// <summary>
        /// Empty here, so closing a connection that does not override it does nothing.
        /// </summary>
        public virtual void CloseConnection()
        {

        }

        /// <summary>
        /// Not virtual, so a call through a VFConnectGame reference always runs this empty body,
        /// whatever the runtime subclass.
        /// </summary>
        public void connect()
        {
        }

        public virtual void update()
        {
        }

        /// <summary>
        /// A second periodic hook separate from update, with an empty default.
        /// </summary>
        public virtual void update1000()
        {
        }

        public void writeVars()
        {
        }

        /// <summary>
        /// Ignores index and returns 0 for every input, including negative or out-of-range values;
        /// GetIntVar below does the same.
        /// </summary>
        public float GetFloatVar(int index)
        {
            return 0;
        }
        public int GetIntVar(int index)
        {
            return 0;
        }

        public virtual void Dispose()
        {
        }

        public void setVariable()
        {
        }

        /// <summary>
        /// Takes a hat-switch position from the Yoko device type; the empty default ignores it.
        /// </summary>
        public virtual void SetPOV(CylaBex.VFDevices.Yoko.POSITION val)
        {
        }

        public virtual void SetPovAndFactor(CylaBex.VFDevices.Yoko.POSITION val, int factor, int delay)
        {
        }


        /// <summary>
        /// Members take ordinals 0, 1, 2… in declaration order, so inserting a member shifts the
        /// numeric value of every member after it.
        /// </summary>
        public enum Variable
        {
            throttle1, throttle1TQNeo,
            throttle2, throttle2TQNeo,
            propeller1,
            propeller2,
            mixture1, mixture1TQNeo,
            mixture2, mixture2TQNeo,
            rudder,
            leftBrake, rightBrake,
            yokePitch, yokeRoll,
            pitchTrimDown, pitchTrimUp,
            rudderTrimLeft, rudderTrimRight,
            apDisengage, audioPanelButtons, PFDButtons, MFDButtons,
            avionics, avionicsBus1, avionicsBus2, leftAlternator, battery, rightAlternator,
            magnetoLeftEngineLeft, magnetoRightEngineLeft,
            magnetoLeftEngineRight, magnetoRightEngineRight,
            leftEngineStart, rightEngineStart,
            turbopropLeftEngineStart, turbopropLeftEngineAutoIgnition, turbopropRightEngineStart, turbopropRightEngineAutoIgnition,
            pistonMagnetoRightEngineLeft, pistonMagnetoLeftEngineLeft, pistonMagnetoBothEngineLeft, pistonMagnetoStartEngineLeft,
            pistonMagnetoRightEngineRight, pistonMagnetoLeftEngineRight, pistonMagnetoBothEngineRight, pistonMagnetoStartEngineRight,
            primeLeft, primeRight,
            parkingBrake,
            beaconLights, landingLights, taxiLights, navLights, strobeLights, recognLights,
            pitotHeat, propDeice, propSync, fuelPumpLeft, fuelPumpRight, landingGear,
            flapsUp, flapsDown, cowlFlapsLeft, cowlFlapsLeftClosed, cowlFlapsLeftOpen, cowlFlapsRight, cowlFlapsRightClosed, cowlFlapsRightOpen,
            panelLight, fuelTankSelectorLeft, fuelTankSelectorRight, fuelTankSelectorCrossFeedLeft, fuelTankSelectorCrossFeedRight,
            elevTrim, rudderTrim, aileronTrim,
            PFD2Buttons, emergencyPower,
            throttle, propeller, mixture, flaps,
            AutopilotMaster, COM1StandbyFreq, COM1ActiveFreq, COM2StandbyFreq, COM2ActiveFreq, NAV1StandbyFreq, NAV1ActiveFreq, NAV2StandbyFreq, NAV2ActiveFreq,
            ADFStandbyFreq, ADFActiveFreq, XPDRCode, XPDRStatus, RadioMode,
            APCRS1, APCRS2, APHdg, Gyro, BaroSetting, APIAS, COM1Receiver, COM2Receiver, NAV1Receiver, NAV2Receiver, DMEReceiver, MKRReceiver, ADFReceiver,
            FlightDirector, YawDamper, Autothrottle, LVLChangeBtn, APHDGBtn, APVSUp, APVSDn, APAltitude,
            APNAVBtn, APVNAVBtn, APAPRBtn, APREVBtn, APALTBtn, APVSBtn,
            PttContactAtc, CameraSwitchViewInOut, GoAround, PauseFlight, ToggleParkingBrake, ToggleLandingGear
        };
        /// <summary>
        /// The base class never sets any of these flags; only callers and subclasses change them.
        /// </summary>
        public bool gameConnected = false;
        protected bool connected = false;
        protected bool active = false;


        /// <summary>
        /// Each overload is a no-op by default, so a call using an argument shape that a subclass
        /// did not override silently does nothing.
        /// </summary>
        public virtual void setVariable(Variable var, float val) { }

        public virtual void setVariable(Variable var, bool[] val) { }
        public virtual void setVariable(Variable var, int[] val) { }
        public virtual void setVariable(Variable var, float val, int val2) { }
        public virtual void setVariable(Variable var, float val, float val2) { }

        /// <summary>
        /// Empty on-off hooks; a simulator without magneto timing simply ignores both.
        /// </summary>
        public virtual void EnableTimerMagnetos() { }
        public virtual void DisableTimerMagnetos() { }
    }
}
