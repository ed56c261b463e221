using Aspose.Email.Mapi;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorneRex.ViewModels;

/// <summary>One day cell of the month grid, with the events and appointments that fall on it.</summary>
public partial class CalendarDayViewModel : ViewModelBase
{
    public DateTime Date { get; init; }

    public List<MapiCalendar> Events { get; } = new();

    public List<MapiCalendar> Appointments { get; } = new();

    /// <summary>A maximized window's cells are taller and show more items.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShownEvents), nameof(ShownAppointments), nameof(OverflowCount))]
    private bool _isMaximized;

    private int Room => IsMaximized ? 4 : 2;

    /// <summary>The items the cell has room for, events first; the rest count as overflow.</summary>
    public IEnumerable<MapiCalendar> ShownEvents => Events.Take(Room);

    public IEnumerable<MapiCalendar> ShownAppointments => Appointments.Take(Math.Max(0, Room - Events.Count));

    public int OverflowCount => Math.Max(0, Events.Count + Appointments.Count - Room);
}
