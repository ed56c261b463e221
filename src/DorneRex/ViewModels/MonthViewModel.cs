using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;

namespace DorneRex.ViewModels;

/// <summary>The month grid's state: its days, the maximized layout and the day drawer.</summary>
public partial class MonthViewModel : ViewModelBase
{
    public ObservableCollection<CalendarDayViewModel> CalendarDays { get; } = new();

    [ObservableProperty]
    private bool _isMaximized;

    [ObservableProperty]
    private bool _isOffcanvasOpen;

    public event EventHandler? OffcanvasOpened;

    public event EventHandler? OffcanvasClosed;
}
