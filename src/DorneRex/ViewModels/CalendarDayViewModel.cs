using CommunityToolkit.Mvvm.ComponentModel;

namespace DorneRex.ViewModels;

/// <summary>One day cell of the month grid.</summary>
public partial class CalendarDayViewModel : ViewModelBase
{
    [ObservableProperty]
    private bool _isMaximized;
}
