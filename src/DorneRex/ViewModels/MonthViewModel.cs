using Aspose.Email.Mapi;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace DorneRex.ViewModels;

/// <summary>The month grid's state: its days, the maximized layout and the day drawer.</summary>
public partial class MonthViewModel : ViewModelBase
{
    public ObservableCollection<CalendarDayViewModel> CalendarDays { get; } = new();

    /// <summary>The first day of the month shown.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FirstColumn))]
    private DateTime _month = new(DateTime.Today.Year, DateTime.Today.Month, 1);

    /// <summary>Weeks start on Sunday, so the 1st stands in the column of its weekday.</summary>
    public int FirstColumn => (int)Month.DayOfWeek;

    public string[] DayNames { get; } = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;

    [ObservableProperty]
    private bool _isMaximized;

    [ObservableProperty]
    private bool _isOffcanvasOpen;

    /// <summary>The day whose appointments and events the drawer lists.</summary>
    [ObservableProperty]
    private CalendarDayViewModel? _selectedDay;

    public event EventHandler? OffcanvasOpened;

    public event EventHandler? OffcanvasClosed;

    // Picking a day opens the drawer on it; losing it (the days rebuilt) closes the drawer.
    partial void OnSelectedDayChanged(CalendarDayViewModel? value) => (value is null ? OffcanvasClosed : OffcanvasOpened)?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Shows the month of the latest item (the current month when there is none), each day with
    /// the items that fall on it: an item that lasts a whole day or more is an event, and shows on
    /// every day it covers; a shorter one is an appointment.
    /// </summary>
    public void ShowItems(IEnumerable<MapiCalendar> items)
    {
        SelectedDay = null;
        var latest = items.Any() ? items.Max(i => i.StartDate) : DateTime.Today;
        Month = new DateTime(latest.Year, latest.Month, 1);
        CalendarDays.Clear();
        for (var date = Month; date.Month == Month.Month; date = date.AddDays(1))
        {
            var day = new CalendarDayViewModel { Date = date, IsMaximized = IsMaximized };
            foreach (var item in items.Where(i => i.StartDate < date.AddDays(1) && (i.EndDate > date || i.StartDate.Date == date)).OrderBy(i => i.StartDate))
            {
                (item.EndDate - item.StartDate >= TimeSpan.FromDays(1) ? day.Events : day.Appointments).Add(item);
            }
            CalendarDays.Add(day);
        }
    }
}
