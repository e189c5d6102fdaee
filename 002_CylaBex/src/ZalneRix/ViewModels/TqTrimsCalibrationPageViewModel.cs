/*
 * State of the TQTrims calibration page: the raw elevator trim count the device reports.
 */
using ReactiveUI;
using CylaBex.ViewModels;

namespace ZalneRix.ViewModels
{
    public class TqTrimsCalibrationPageViewModel : ViewModelBase
    {
        private int elevatorTrimValue;
        public int ElevatorTrimValue
        {
            get => elevatorTrimValue;
            set => this.RaiseAndSetIfChanged(ref elevatorTrimValue, value);
        }
    }
}
