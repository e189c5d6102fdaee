using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using DynamicData;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.ViewModels;
using Avalonia.Controls.Chrome;
using Avalonia.Media;
using ReactiveUI;

namespace CylaBex.Views
{
    public class MainWindow : FluentWindow
    {
        public MainWindow()
        {
            InitializeComponent();
#if DEBUG
            this.AttachDevTools();
#endif
            this.WhenActivated(d => d(ViewModel.ShowDialog.RegisterHandler(DoShowDialogAsync)));
        }

        private async Task DoShowDialogAsync(IInteractionContext<SwitchoFunctionsViewModel, SwitchoFunctionsViewModel> interaction)
        {
            var viewModel = interaction.Input;

            var dialog = new SwitchoFunctionsWindow(viewModel.Switcho, viewModel.FunctionStoreKey)
            {
                DataContext = interaction.Input,
            };

            var result = await dialog.ShowDialog<SwitchoFunctionsViewModel>((Window) this);

            interaction.SetOutput(result);
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);

            // set window start state from config
            // (once the window is open: a window manager drops an iconify request before that)
            if (Config.ConfigManager.getBool("General_StartMinimized"))
            {
                Opened += (sender, e) => WindowState = WindowState.Minimized;
            }
        }
    }
}
