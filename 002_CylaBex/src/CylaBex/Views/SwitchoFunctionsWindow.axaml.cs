using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using CylaBex.Config;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Views
{
    public class SwitchoFunctionsWindow : FluentWindow
    {
        private readonly string _switcho;
        private readonly string _functionStoreKey;
        private ComboBox switchoFunctionSelector => this.Find<ComboBox>("switchoFunctionSelector");

        public SwitchoFunctionsWindow()
        {

        }

        public SwitchoFunctionsWindow(string switcho, string functionStoreKey)
        {
            InitializeComponent();
#if DEBUG
            this.AttachDevTools();
#endif
            this._switcho = switcho;
            this._functionStoreKey = functionStoreKey;

            LoadSwitchoFunctionSelector();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void LoadSwitchoFunctionSelector()
        {
            switch (_switcho)
            {
                case "SwitchoLights":
                    switchoFunctionSelector.ItemsSource = SerialManager.GetSwitchoLights().GetFunctionsName();
                    break;
                case "SwitchoEnginesElectricalSystem":
                    switchoFunctionSelector.ItemsSource = SerialManager.GetSwitchoEnginesElectricalSystem().GetFunctionsName();
                    break;
                case "SwitchoEnginesIgnitionSystem":
                    switchoFunctionSelector.ItemsSource = SerialManager.GetSwitchoEnginesIgnitionSystem().GetFunctionsName();
                    break;
            }

            switchoFunctionSelector.SelectedIndex = Config.ConfigManager.getInt(this._functionStoreKey);
        }

        public void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            if (switchoFunctionSelector.SelectedItem != null)
            {
                ConfigManager.set(this._functionStoreKey, switchoFunctionSelector.SelectedIndex, true);
            }

            Close();
        }
    }
}
