/*
 * Maps any ViewModelBase to a view by renaming its type and instantiating the result, and shows a
 * "Not Found" text block when no such type exists.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using CylaBex.ViewModels;

namespace CylaBex
{
    public class ViewLocator : IDataTemplate, ITemplate<object?, Control?>
    {
        public bool SupportsRecycling => false;
        
        public Control? Build(object? data)
        {
            // Every occurrence is replaced, so CylaBex.ViewModels.MainWindowViewModel
            // becomes CylaBex.Views.MainWindowView.
            var name = data.GetType().FullName!.Replace("ViewModel", "View");
            // Without an assembly-qualified name, this searches only the calling assembly and the
            // core library.
            var type = Type.GetType(name);
            if (type != null)
            {
                return (Control) Activator.CreateInstance(type)!;
            }
            return new TextBlock {Text = "Not Found: " + name}!;
        }

        public bool Match(object? data)
        {
            return data is ViewModelBase;
        }
    }
}
