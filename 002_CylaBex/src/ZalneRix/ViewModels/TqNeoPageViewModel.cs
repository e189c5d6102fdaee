/*
 * Turns raw lever readings from a TQNeo throttle quadrant into bar levels for a page, and stores
 * the engine-mode choice. Callers push values through the Set…Mod methods. Each method scales its
 * input and assigns a property whose RaiseAndSetIfChanged call notifies bindings only when the
 * value changes. Both constructors read IsMotorTurboPropeller from ConfigManager and every set
 * writes it back; its value at call time picks the scale factors the beta and reverse methods use.
 */
using ReactiveUI;
using System;
using CylaBex.Config;
using CylaBex.ViewModels;
using CylaBex.VFDevices;

namespace ZalneRix.ViewModels
{
    public class TqNeoPageViewModel : ViewModelBase
    {
        /// <summary>
        /// This offset is added before dividing by 100, so a lever reading of 0 already gives a bar
        /// level of 0.94.
        /// </summary>
        private const double MiniumValueBar = 94;

        private double progressThrottle1;
        private double progressThrottle2;
        private double progressPropeller1;
        private double progressMixture1;
        private double progressMixture2;
        private double progressThrottle1Rev;
        private double progressPropeller2;
        private double progressThrottle2Rev;
        private double progressPropeller1Rev;
        private double progressPropeller2Rev;
        private double progressMixture1Rev;
        private double progressMixture2Rev;
        private float progressthrottle1beta;
        private float progressthrottle2beta;
        private bool ismotorturbopropeller;
        private bool goaroundenabled;

        public TqNeoPageViewModel()
        {
            // Assigning through the property setter writes the loaded mode straight back to the
            // configuration during construction.
            CurrentTqNeo = DeviceManager.GetTQNeo();
            IsMotorTurboPropeller = ConfigManager.getBool("TQNeo_ModeEngine");
        }

        public TqNeoPageViewModel(TQNeo tqneo)
        {
            CurrentTqNeo = tqneo;
            IsMotorTurboPropeller = ConfigManager.getBool("TQNeo_ModeEngine");
        }

        public TQNeo CurrentTqNeo { get; set; }

        /// <summary>
        /// The setter saves to the configuration on every assignment, even when the value is
        /// unchanged and no notification is raised. Changing the mode does not recompute bars that
        /// are already set; only later beta and reverse calls use the new factors.
        /// </summary>
        public bool IsMotorTurboPropeller { 
            get => ismotorturbopropeller;
            set {
                this.RaiseAndSetIfChanged(ref ismotorturbopropeller, value);
                ConfigManager.set("TQNeo_ModeEngine", value, true);
            } 
        }

        /// <summary>
        /// Throttle levels use a slope of 1.63: an input of 0 gives 0.94 and an input of 100 gives
        /// 2.57. The lower clamp bound only matters below about -57.7, where the sum turns
        /// negative; for example, -100 gives -0.69 and is stored as 0.
        /// </summary>
        internal void SetThrottle1AxisMod(double throttle1axismod) => ProgressThrottle1 = Math.Clamp((throttle1axismod * 1.63 + MiniumValueBar) / 100, 0, 100);

        /// <summary>
        /// Propeller and mixture axes use a slope of 1.29 instead, so an input of 100 gives 2.23.
        /// Inputs below about -72.9 are clamped to 0.
        /// </summary>
        internal void SetPropeller1AxisMod(double propeller1axismod) => ProgressPropeller1 = Math.Clamp((propeller1axismod * 1.29 + MiniumValueBar) / 100, 0, 100);

        internal void SetMixture1AxisMod(double mixture1axismod) => ProgressMixture1 = Math.Clamp((mixture1axismod * 1.29 + MiniumValueBar) / 100, 0, 100);

        internal void SetThrottle2AxisMod(double throttle2axismod) => ProgressThrottle2 = Math.Clamp((throttle2axismod * 1.63 + MiniumValueBar) / 100, 0, 100);

        internal void SetPropeller2AxisMod(double propeller2axismod) => ProgressPropeller2 = Math.Clamp((propeller2axismod * 1.29 + MiniumValueBar) / 100, 0, 100);

        internal void SetMixture2AxisMod(double mixture2axismod) => ProgressMixture2 = Math.Clamp((mixture2axismod * 1.29 + MiniumValueBar) / 100, 0, 100);

        /// <summary>
        /// Beta bars scale a percentage with no clamp: 50 gives 38.5 in turboprop mode and 41.5
        /// otherwise.
        /// </summary>
        internal void SetThrottle1BarBetaMod(float throttle1barbeta)
        {
            if (IsMotorTurboPropeller)
                ProgressThrottle1Beta = (throttle1barbeta / 100f) * 77;
            else
                ProgressThrottle1Beta = (throttle1barbeta / 100f) * 83;
        }

        /// <summary>
        /// The second throttle uses 75 instead of 77 in turboprop mode, so 50 gives 37.5 here.
        /// </summary>
        internal void SetThrottle2BarBetaMod(float throttle2barbeta)
        {
            if (IsMotorTurboPropeller)
                ProgressThrottle2Beta = (throttle2barbeta / 100f) * 75;
            else
                ProgressThrottle2Beta = (throttle2barbeta / 100f) * 83;
        }

        /// <summary>
        /// The reverse bar is shown only in turboprop mode, where 50 gives 31. In the other mode
        /// the bar is forced to 0 whatever the input.
        /// </summary>
        internal void SetThrottle1BarRevMod(float throttle1barrev)
        {
            if (IsMotorTurboPropeller)
                ProgressThrottle1Rev = (throttle1barrev / 100f) * 62;
            else
                ProgressThrottle1Rev = 0;
        }

        internal void SetThrottle2BarRevMod(float throttle2barrev)
        {
            if (IsMotorTurboPropeller)
                ProgressThrottle2Rev = (throttle2barrev / 100f) * 62;
            else
                ProgressThrottle2Rev = 0;
        }

        /// <summary>
        /// Propeller and mixture reverse bars use 61 in either mode, so 100 gives 61.
        /// </summary>
        internal void SetPropeller1BarRevMod(float propeller1barrev)
        {
            ProgressPropeller1Rev = (propeller1barrev / 100f) * 61;
        }

        internal void SetPropeller2BarRevMod(float propeller2barrev)
        {
            ProgressPropeller2Rev = (propeller2barrev / 100f) * 61;
        }

        internal void SetMixture1BarRevMod(float mixture1barrev)
        {
            ProgressMixture1Rev = (mixture1barrev / 100f) * 61;
        }

        internal void SetMixture2BarRevMod(float mixture2barrev)
        {
            ProgressMixture2Rev = (mixture2barrev / 100f) * 61;
        }

        /// <summary>
        /// Each property raises a change notification only when the new value differs from the
        /// stored one.
        /// </summary>
        internal double ProgressThrottle1 { get => progressThrottle1; set => this.RaiseAndSetIfChanged(ref progressThrottle1, value); }
        internal double ProgressThrottle2 { get => progressThrottle2; set => this.RaiseAndSetIfChanged(ref progressThrottle2, value); }
        internal double ProgressPropeller1 { get => progressPropeller1; set => this.RaiseAndSetIfChanged(ref progressPropeller1, value); }
        internal double ProgressPropeller2 { get => progressPropeller2; set => this.RaiseAndSetIfChanged(ref progressPropeller2, value); }
        internal double ProgressMixture1 { get => progressMixture1; set => this.RaiseAndSetIfChanged(ref progressMixture1, value); }
        internal double ProgressMixture2 { get => progressMixture2; set => this.RaiseAndSetIfChanged(ref progressMixture2, value); }
        internal double ProgressThrottle1Rev { get => progressThrottle1Rev; set => this.RaiseAndSetIfChanged(ref progressThrottle1Rev, value); }
        internal double ProgressThrottle2Rev { get => progressThrottle2Rev; set => this.RaiseAndSetIfChanged(ref progressThrottle2Rev, value); }
        internal double ProgressPropeller1Rev { get => progressPropeller1Rev; set => this.RaiseAndSetIfChanged(ref progressPropeller1Rev, value); }
        internal double ProgressPropeller2Rev { get => progressPropeller2Rev; set => this.RaiseAndSetIfChanged(ref progressPropeller2Rev, value); }
        internal double ProgressMixture1Rev { get => progressMixture1Rev; set => this.RaiseAndSetIfChanged(ref progressMixture1Rev, value); }
        internal double ProgressMixture2Rev { get => progressMixture2Rev; set => this.RaiseAndSetIfChanged(ref progressMixture2Rev, value); }

        internal float ProgressThrottle1Beta { get => progressthrottle1beta; set => this.RaiseAndSetIfChanged(ref progressthrottle1beta, value); }
        internal float ProgressThrottle2Beta { get => progressthrottle2beta; set => this.RaiseAndSetIfChanged(ref progressthrottle2beta, value); }
        /// <summary>
        /// This property is backed by goaroundenabled, and nothing in this class sets it.
        /// </summary>
        internal bool GoAroundButtonPressed { get => goaroundenabled; set => this.RaiseAndSetIfChanged(ref goaroundenabled, value); }
    }
}
