using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using DorneRex.ViewModels;
using DorneRex.Views;
using OlmTestData;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static DorneRex.Tests.TestApp;

namespace DorneRex.Tests;

/// <summary>The Calendar, People, To Do and Note tabs, over the archives the Mail tab opens.</summary>
public class TabTests
{
    private static async Task<MainWindowViewModel> OpenInMailTabAsync(string path)
    {
        var main = NewMain();
        await main.MailView.PopulateTree(path);
        await Task.WhenAll(main.CalendarView.LoadItemsCommand.ExecutionTask!, main.PeopleView.LoadItemsCommand.ExecutionTask!,
            main.TaskView.LoadItemsCommand.ExecutionTask!, main.NoteView.LoadItemsCommand.ExecutionTask!);
        return main;
    }

    [AvaloniaFact]
    public async Task Calendar_ShowsTheMonth_AndADayOpensAndClosesInTheDrawer()
    {
        // Sample's three appointments, two on 12 March, and an event over 12 and 13 March.
        string path = OlmArchiveBuilder.Sample().Appointment("Conference", new DateTime(2024, 3, 12), new DateTime(2024, 3, 14), "Hall")
            .Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "events.olm"));
        var main = await OpenInMailTabAsync(path);
        var calendar = main.CalendarView;
        var view = calendar.MonthView;
        var window = Show(new CalendarView(), calendar);
        var month = (MonthViewModel)view.DataContext!;

        Assert.Equal(new DateTime(2024, 3, 1), month.Month);
        Assert.Equal(31, month.CalendarDays.Count);
        var day12 = month.CalendarDays[11];
        Assert.Equal(new[] { "Conference" }, day12.Events.Select(e => e.Subject));
        Assert.Equal(new[] { "Design review", "Team lunch" }, day12.Appointments.Select(a => a.Subject));
        Assert.Equal(new[] { "Conference" }, month.CalendarDays[12].Events.Select(e => e.Subject));
        Assert.Equal(new[] { "Release day" }, month.CalendarDays[19].Appointments.Select(a => a.Subject));
        // The cell has room for two items, and for more when the window is maximized.
        Assert.Equal(1, day12.OverflowCount);
        day12.IsMaximized = true;
        Assert.Equal(0, day12.OverflowCount);

        var days = view.FindControl<ListBox>("MonthViewListBox")!;
        var drawer = view.FindControl<Border>("Offcanvas")!;
        var events = view.FindControl<ListBox>("EventsListBox")!;
        var appointments = view.FindControl<ListBox>("AppointmentsListBox")!;
        Assert.False(drawer.IsVisible);
        Click(window, days.ContainerFromIndex(11)!);
        Assert.Same(day12, month.SelectedDay);
        Assert.True(drawer.IsVisible);
        Assert.Equal(1, events.ItemCount);
        Assert.Equal(2, appointments.ItemCount);

        // An item's details in its flyout; one item selected in the two lists at a time.
        events.SelectedIndex = 0;
        var appointment = appointments.ContainerFromIndex(1)!.GetVisualDescendants().OfType<Border>().First(b => FlyoutBase.GetAttachedFlyout(b) is not null);
        Click(window, appointment);
        var details = FlyoutBase.GetAttachedFlyout(appointment)!;
        Assert.True(details.IsOpen);
        Assert.Same(day12.Appointments[1], ((ContentControl)((Flyout)details).Content!).Content);
        // Shown, not changed: a two-way binding of the shown time would write it back as today's.
        Assert.Equal(new DateTime(2024, 3, 12, 12, 30, 0), day12.Appointments[1].StartDate);
        details.Hide();
        Assert.Equal(1, appointments.SelectedIndex);
        Assert.Null(events.SelectedItem);

        Click(window, view.FindControl<TextBlock>("BackIcon")!);
        await Until(() => !drawer.IsVisible);
        Assert.False(month.IsOffcanvasOpen);

        // The archive closed in the Mail tab: its items go, and with them the open day's drawer.
        Click(window, days.ContainerFromIndex(11)!);
        await main.MailView.RemoveCommandCommand.ExecuteAsync(main.MailView.Nodes[0]);
        await calendar.LoadItemsCommand.ExecutionTask!;
        Assert.Empty(calendar.Items);
        Assert.All(month.CalendarDays, d => Assert.Empty(d.Appointments));
        await Task.Delay(400);
        Assert.False(drawer.IsVisible);
        Assert.False(month.IsOffcanvasOpen);
    }

    /// <summary>The values of a tab's detail pane, row by row.</summary>
    private static string?[] Details(Control view, string name) =>
        view.FindControl<Grid>(name)!.Children.OfType<SelectableTextBlock>().Select(t => t.Text).ToArray();

    [AvaloniaFact]
    public async Task People_ListsTheContacts_WithTheirDetails()
    {
        var people = (await OpenInMailTabAsync(Sample)).PeopleView;
        var view = new ContactView();
        Show(view, people);

        Assert.Equal(2, view.FindControl<ListBox>("ContactList")!.ItemCount);
        Assert.Equal(new[] { "Ada Lovelace", "Alan Turing" }, people.Items.Select(c => c.NameInfo.DisplayName));
        people.SelectedItem = people.Items[1];
        Dispatcher.UIThread.RunJobs();
        var details = Details(view, "ContactDetails");
        Assert.Equal(new[] { "Alan Turing", "Alan", null, "Turing" }, details.Take(4));
        Assert.Contains("Bletchley Park", details);
        Assert.Contains("alan@example.org", details);
        Assert.Contains("555-0199", details);

        // An archive with a damaged message lists its contacts; one moved away since it was opened lists none.
        string gone = OlmArchiveBuilder.Sample().Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "gone.olm"));
        var main = await OpenInMailTabAsync(gone);
        File.Delete(gone);
        await main.MailView.PopulateTree(Damaged);
        await main.PeopleView.LoadItemsCommand.ExecutionTask!;
        Assert.Equal("Ada Lovelace", Assert.Single(main.PeopleView.Items).NameInfo.DisplayName);
    }

    [AvaloniaFact]
    public async Task ToDo_ListsTheTasks_WithTheirDueDates()
    {
        var tasks = (await OpenInMailTabAsync(Sample)).TaskView;
        var view = new TaskView();
        Show(view, tasks);

        Assert.Equal(2, view.FindControl<ListBox>("TaskList")!.ItemCount);
        // The archive gives no start date: the row stays empty rather than showing the year 1.
        Assert.Equal(new[] { "Ship release", "", new DateTime(2024, 3, 21, 17, 0, 0).ToString("g"), "Verify the packages" }, Details(view, "TaskDetails"));
    }

    [AvaloniaFact]
    public async Task Notes_ListsTheNotes_WithTheirText()
    {
        var notes = (await OpenInMailTabAsync(Sample)).NoteView;
        var view = new NoteView();
        Show(view, notes);

        Assert.Equal(2, view.FindControl<ListBox>("NoteList")!.ItemCount);
        notes.SelectedItem = notes.Items[1];
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(new[] { "Ideas", "A faster search." }, Details(view, "NoteDetails"));
    }
}
