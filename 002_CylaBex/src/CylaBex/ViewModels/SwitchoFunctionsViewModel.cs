/*
 * Holds a Switcho value and a FunctionStoreKey string, both filled by the constructor. It derives
 * from neither ViewModelBase nor ReactiveObject, so setting either property raises no change
 * notification.
 */
using ReactiveUI;
using System.Reactive;
using System.Runtime.ConstrainedExecution;
using CylaBex.VFDevices;


namespace CylaBex.ViewModels
{
    public class SwitchoFunctionsViewModel 
    {
        public string Switcho { get; set; }
        public string FunctionStoreKey { get; set; }

        public SwitchoFunctionsViewModel(string switcho, string function)
        {
            Switcho = switcho;
            FunctionStoreKey = function;
        }

    }
}
