using Aspose.Email.Mapi;
using DorneRex.Models;
using DorneRex.Services;
using DorneRex.Views;
using System.Collections.ObjectModel;

namespace DorneRex.ViewModels;

/// <summary>The Calendar tab: it holds the month view, whose DataContext is a MonthViewModel.</summary>
public class CalendarViewModel : ArchiveItemsViewModel<MapiCalendar>
{
    public CalendarViewModel(IPSTDataService pstDataService, ObservableCollection<TreeNode> nodes) : base(pstDataService, nodes)
    {
    }

    public CalendarMonthView MonthView { get; } = new() { DataContext = new MonthViewModel() };

    protected override void OnItemsLoaded() => ((MonthViewModel)MonthView.DataContext!).ShowItems(Items);
}
