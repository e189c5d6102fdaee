/*
 * State of the TQTrims calibration page: the raw elevator trim count the device reports, and the
 * commands that calibrate the elevator trim needle. Start turns the device updater off, so the
 * simulator no longer drives the needle, then tells the device to start; the step commands move
 * the needle by 1, 10 or 100 steps and Save stores the position. The page's back arrow turns the
 * device updater on again.
 */
using System.Windows.Input;
using ReactiveUI;
using CylaBex.ViewModels;
using CylaBex.VFDevices;
using CylaBex.Workers;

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

        public ICommand StartCalibrationCommand { get; } = ReactiveCommand.Create(() =>
        {
            DeviceUpdater.SetStateDeviceUpdater(false);
            DeviceManager.GetTQTrims().sendElevatorTrimNeedleStartCalibration();
        });
        public ICommand MoveOneStepCommand { get; } = ReactiveCommand.Create(() => DeviceManager.GetTQTrims().sendElevatorTrimNeedleMoveCalibrationOneStep());
        public ICommand MoveTenStepsCommand { get; } = ReactiveCommand.Create(() => DeviceManager.GetTQTrims().sendElevatorTrimNeedleMoveCalibrationTenStep());
        public ICommand MoveHundredStepsCommand { get; } = ReactiveCommand.Create(() => DeviceManager.GetTQTrims().sendElevatorTrimNeedleMoveCalibrationHundredStep());
        public ICommand SaveCalibrationCommand { get; } = ReactiveCommand.Create(() => DeviceManager.GetTQTrims().sendElevatorTrimNeedleSaveCalibration());
    }
}
