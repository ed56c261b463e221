using DorneRex.Views;

namespace DorneRex.ViewModels;

/// <summary>The Calendar tab: it holds the month view, whose DataContext is a MonthViewModel.</summary>
public class CalendarViewModel : ViewModelBase
{
    public CalendarMonthView MonthView { get; } = new() { DataContext = new MonthViewModel() };
}
