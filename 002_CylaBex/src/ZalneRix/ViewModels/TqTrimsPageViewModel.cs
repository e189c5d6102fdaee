/*
 * State of the TQTrims page: switches, trim movement, LEDs and the elevator trim indicator. The
 * TQTrims device sets each property from its read callback when the value changes; the page binds
 * to them.
 */
using ReactiveUI;
using System.Collections.Generic;
using CylaBex.ViewModels;

namespace ZalneRix.ViewModels
{
    /// <summary>
    /// Holds plain values with no logic of its own. Each setter goes through RaiseAndSetIfChanged,
    /// which stores the value and raises PropertyChanged only when it differs from the stored one
    /// by default equality. For the bool and number properties, repeating the same reading causes
    /// no redraw. For the list and array properties it compares references, so only assigning a
    /// different instance is noticed.
    /// </summary>
    public class TqTrimsPageViewModel : ViewModelBase
    {
        private bool parkingBrake;
        public bool ParkingBrake
        {
            get => parkingBrake;
            set => this.RaiseAndSetIfChanged(ref parkingBrake, value);
        }

        /// <summary>
        /// Unlike the other switch states this is an int, so it can hold more than two positions;
        /// it notifies only when the number itself changes.
        /// </summary>
        private int landingGearDown;
        public int LandingGearDown
        {
            get => landingGearDown;
            set => this.RaiseAndSetIfChanged(ref landingGearDown, value);
        }

        private bool flapsUp;
        public bool FlapsUp
        {
            get => flapsUp;
            set => this.RaiseAndSetIfChanged(ref flapsUp, value);
        }

        private bool flapsDown;
        public bool FlapsDown
        {
            get => flapsDown;
            set => this.RaiseAndSetIfChanged(ref flapsDown, value);
        }

        /// <summary>
        /// Trim in each direction is kept as its own int, so the down and up values change and
        /// notify separately.
        /// </summary>
        private int elevatorTrimDown;
        public int ElevatorTrimDown
        {
            get => elevatorTrimDown;
            set => this.RaiseAndSetIfChanged(ref elevatorTrimDown, value);
        }

        private int elevatorTrimUp;
        public int ElevatorTrimUp
        {
            get => elevatorTrimUp;
            set => this.RaiseAndSetIfChanged(ref elevatorTrimUp, value);
        }

        private int rudderTrim;
        public int RudderTrim
        {
            get => rudderTrim;
            set => this.RaiseAndSetIfChanged(ref rudderTrim, value);
        }

        private int aileronTrim;
        public int AileronTrim
        {
            get => aileronTrim;
            set => this.RaiseAndSetIfChanged(ref aileronTrim, value);
        }

        private bool parkingBrakeLed;
        public bool ParkingBrakeLed
        {
            get => parkingBrakeLed;
            set => this.RaiseAndSetIfChanged(ref parkingBrakeLed, value);
        }

        private bool landingGearTransLed;
        public bool LandingGearTransLed
        {
            get => landingGearTransLed;
            set => this.RaiseAndSetIfChanged(ref landingGearTransLed, value);
        }

        private bool landingGearNoseLed;
        public bool LandingGearNoseLed
        {
            get => landingGearNoseLed;
            set => this.RaiseAndSetIfChanged(ref landingGearNoseLed, value);
        }

        private bool landingGearLeftLed;
        public bool LandingGearLeftLed
        {
            get => landingGearLeftLed;
            set => this.RaiseAndSetIfChanged(ref landingGearLeftLed, value);
        }

        private bool landingGearRightLed;
        public bool LandingGearRightLed
        {
            get => landingGearRightLed;
            set => this.RaiseAndSetIfChanged(ref landingGearRightLed, value);
        }

        /// <summary>
        /// Starts as an empty list. Changing its items in place raises no notification, because the
        /// same reference is compared, so the page sees new LED states only when a different list
        /// is assigned.
        /// </summary>
        private List<bool> aileronLeds = new List<bool>();
        public List<bool> AileronLeds
        {
            get => aileronLeds;
            set => this.RaiseAndSetIfChanged(ref aileronLeds, value);
        }

        /// <summary>
        /// The same rule as AileronLeds applies: assign a new list for the change to reach the
        /// page.
        /// </summary>
        private List<bool> rudderLeds = new List<bool>();
        public List<bool> RudderLeds
        {
            get => rudderLeds;
            set => this.RaiseAndSetIfChanged(ref rudderLeds, value);
        }

        /// <summary>
        /// A double, unlike the int trim values, so the indicator can take fractional positions.
        /// </summary>
        private double elevatorTrimIndicator;
        public double ElevatorTrimIndicator
        {
            get => elevatorTrimIndicator;
            set => this.RaiseAndSetIfChanged(ref elevatorTrimIndicator, value);
        }

        private List<bool> flapsPositionLeds = new List<bool>();
        public List<bool> FlapsPositionLeds
        {
            get => flapsPositionLeds;
            set => this.RaiseAndSetIfChanged(ref flapsPositionLeds, value);
        }

        /// <summary>
        /// A zero-length array, not null, until the device assigns one, so a binding that counts or
        /// indexes it finds no LEDs rather than null. As with the lists, writing into the existing
        /// array raises nothing.
        /// </summary>
        private bool[] flapsDetentsLeds = new bool[0];
        public bool[] FlapsDetentsLeds
        {
            get => flapsDetentsLeds;
            set => this.RaiseAndSetIfChanged(ref flapsDetentsLeds, value);
        }
    }
}
