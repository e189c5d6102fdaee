/*
 * Common base for view models, giving them ReactiveUI property-change notification through
 * ReactiveObject.
 */
using ReactiveUI;

namespace CylaBex.ViewModels
{
    public class ViewModelBase : ReactiveObject
    {
    }
}
