/*
 * Shared base of the view models, giving ObservableObject's change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace DorneRex.ViewModels;

public abstract class ViewModelBase : ObservableObject
{
}
