/*
 * Presents a panel of switch-assignment commands, one per simulator switch, each of which opens a
 * selection dialog through a shared ReactiveUI Interaction. Every command builds a
 * SwitchoFunctionsViewModel from two strings: a group name and a key that repeats that group name,
 * an underscore and a function name. It then awaits ShowDialog.Handle, which returns only once the
 * view's registered handler has produced a result. All commands are created in the constructor and
 * share the single ShowDialog instance, so the view has to register its handler before any command
 * runs. Separately, a toggle command flips IsMenuItemChecked, and that property raises change
 * notifications for menu bindings.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using ReactiveUI;
using System.Windows.Forms;
using System.Windows.Input;

namespace CylaBex.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Five fixed strings built once per instance. The property is get-only, so the list object
        /// can't be replaced, but its contents can still be changed and nothing here announces such
        /// changes.
        /// </summary>
        public List<string> SearchItems { get; } = new List<string> { "TextBlock", "CheckBox", "ComboBox", "TextBox", "Calendar" };

        /// <summary>
        /// Every command and the Interaction are get-only properties, so they can only be assigned
        /// here. The lambdas read ShowDialog when a command runs, not when it is created.
        /// </summary>
        public MainWindowViewModel()
        {
            // Synchronous command with no CanExecute observable, so it can always run. Each run
            // inverts the flag once: false becomes true, and a second run restores false.
            ToggleMenuItemCheckedCommand = ReactiveCommand.Create(() =>
            {
                // The new value always differs from the old one, so RaiseAndSetIfChanged always
                // raises PropertyChanged here and a bound menu check mark follows every toggle.
                IsMenuItemChecked = !IsMenuItemChecked;
            });

            // One Interaction whose input and output are both SwitchoFunctionsViewModel. Every
            // dialog command below goes through this same instance, so one view handler serves all
            // twenty switches.
            ShowDialog = new Interaction<SwitchoFunctionsViewModel, SwitchoFunctionsViewModel>();

            // Template for all the dialog commands that follow. CreateFromTask makes the command
            // report CanExecute false while its task is pending, so clicking the same switch again
            // does not open a second dialog until the first one closes. Other commands stay
            // available because each has its own execution state.
            SwitchoLightsChangePanelLightFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Both strings are passed verbatim. The second one is the first followed by an
                // underscore and a function name, here "SwitchoLights" and
                // "SwitchoLights_panelLightFunction", and the commands below keep that pattern.
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_panelLightFunction");

                // Handle hands the store to the registered handler and resumes with whatever view
                // model the handler supplies as output. If no handler is registered, ReactiveUI
                // throws UnhandledInteractionException, which reaches the command's
                // ThrownExceptions rather than the caller.
                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeBeaconLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_beaconLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeLandingLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_landingLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeTaxiLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_taxiLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeNavLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_navLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeStrobeLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_strobeLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeRecognLightsFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_recognLightsFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangePitotHeatFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_pitotHeatFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            // The left and right fuel pumps use separate keys, so each side gets its own
            // assignment even though both belong to the SwitchoLights group.
            SwitchoLightsChangeFuelPumpLeftFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_fuelPumpLeftFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangeFuelPumpRightFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_fuelPumpRightFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoLightsChangePropDeiceFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoLights", "SwitchoLights_propDeiceFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            // From here the group string changes to "SwitchoEnginesElectricalSystem", and every
            // key below carries that same prefix in place of "SwitchoLights".
            SwitchoEnginesElectricalSystemChangeAvionicsBus1FunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesElectricalSystem", "SwitchoEnginesElectricalSystem_avionicsBus1Function");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesElectricalSystemChangeAvionicsBus2FunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesElectricalSystem", "SwitchoEnginesElectricalSystem_avionicsBus2Function");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            // The left and right alternators are assigned separately, with the battery command
            // placed between them.
            SwitchoEnginesElectricalSystemChangeLeftAlternatorFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesElectricalSystem", "SwitchoEnginesElectricalSystem_leftAlternatorFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesElectricalSystemChangeBatteryFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesElectricalSystem", "SwitchoEnginesElectricalSystem_batteryFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesElectricalSystemChangeRightAlternatorFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesElectricalSystem", "SwitchoEnginesElectricalSystem_rightAlternatorFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            // The ignition group passes "SwitchoEnginesIgnitionSystem". Each engine side has two
            // commands, one for start and one for auto-ignition, which gives four keys in total.
            SwitchoEnginesIgnitionSystemChangeTurbopropLeftEngineStartFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesIgnitionSystem", "SwitchoEnginesIgnitionSystem_turbopropLeftEngineStartFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesIgnitionSystemChangeTurbopropLeftEngineAutoIgnitionFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesIgnitionSystem", "SwitchoEnginesIgnitionSystem_turbopropLeftEngineAutoIgnitionFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesIgnitionSystemChangeTurbopropRightEngineStartFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesIgnitionSystem", "SwitchoEnginesIgnitionSystem_turbopropRightEngineStartFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });

            SwitchoEnginesIgnitionSystemChangeTurbopropRightEngineAutoIgnitionFunctionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var store = new SwitchoFunctionsViewModel("SwitchoEnginesIgnitionSystem", "SwitchoEnginesIgnitionSystem_turbopropRightEngineAutoIgnitionFunction");

                var result = await ShowDialog.Handle(store);

                var resultViewModel = result;
            });
        }

        /// <summary>
        /// Exposed as ICommand, so bindings see only Execute, CanExecute and CanExecuteChanged, not
        /// ReactiveCommand members such as ThrownExceptions or IsExecuting.
        /// </summary>
        public ICommand SwitchoLightsChangePanelLightFunctionCommand { get; }
        public ICommand SwitchoLightsChangeBeaconLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangeLandingLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangeTaxiLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangeNavLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangeStrobeLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangeRecognLightsFunctionCommand { get; }
        public ICommand SwitchoLightsChangePitotHeatFunctionCommand { get; }
        public ICommand SwitchoLightsChangeFuelPumpLeftFunctionCommand { get; }
        public ICommand SwitchoLightsChangeFuelPumpRightFunctionCommand { get; }
        public ICommand SwitchoLightsChangePropDeiceFunctionCommand { get; }
        public ICommand SwitchoEnginesElectricalSystemChangeAvionicsBus1FunctionCommand { get; }
        public ICommand SwitchoEnginesElectricalSystemChangeAvionicsBus2FunctionCommand { get; }
        public ICommand SwitchoEnginesElectricalSystemChangeLeftAlternatorFunctionCommand { get; }
        public ICommand SwitchoEnginesElectricalSystemChangeBatteryFunctionCommand { get; }
        public ICommand SwitchoEnginesElectricalSystemChangeRightAlternatorFunctionCommand { get; }
        public ICommand SwitchoEnginesIgnitionSystemChangeTurbopropLeftEngineStartFunctionCommand { get; }
        public ICommand SwitchoEnginesIgnitionSystemChangeTurbopropLeftEngineAutoIgnitionFunctionCommand { get; }
        public ICommand SwitchoEnginesIgnitionSystemChangeTurbopropRightEngineStartFunctionCommand { get; }
        public ICommand SwitchoEnginesIgnitionSystemChangeTurbopropRightEngineAutoIgnitionFunctionCommand { get; }
        /// <summary>
        /// The view subscribes to this with RegisterHandler and must set the output on each
        /// interaction, otherwise the awaiting command never resumes.
        /// </summary>
        public Interaction<SwitchoFunctionsViewModel, SwitchoFunctionsViewModel> ShowDialog { get; }

        /// <summary>
        /// Backing field for IsMenuItemChecked. It starts false, so the first toggle sets it to
        /// true.
        /// </summary>
        private bool _isMenuItemChecked;

        /// <summary>
        /// Change notification relies on RaiseAndSetIfChanged, so assignments have to go through
        /// this setter and not through the field.
        /// </summary>
        public bool IsMenuItemChecked
        {
            get => _isMenuItemChecked;
            set => this.RaiseAndSetIfChanged(ref _isMenuItemChecked, value);
        }

        /// <summary>
        /// Typed as ReactiveCommand&lt;Unit, Unit&gt;, unlike the ICommand switch commands, so
        /// callers can observe its execution or exceptions directly.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ToggleMenuItemCheckedCommand { get; }

        /// <summary>
        /// Expression-bodied, so each read returns the same constant and no change notification is
        /// involved.
        /// </summary>
        public string Greeting => "Welcome to Avalonia!";

        /// <summary>
        /// Plain auto-property: assigning it raises no PropertyChanged, so a binding only sees the
        /// value present when it first reads the property.
        /// </summary>
        public ViewModelBase CurrentPageViewModel { get; set; }
    }
}
