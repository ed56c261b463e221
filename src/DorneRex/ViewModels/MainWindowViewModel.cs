using CommunityToolkit.Mvvm.ComponentModel;
using DorneRex.Services;

namespace DorneRex.ViewModels;

/// <summary>The main window: one view model a tab.</summary>
public partial class MainWindowViewModel : ViewModelBase
{
    public MainWindowViewModel(IPSTDataService pstDataService, ISettingsService settingsService)
    {
        MailView = new MailViewModel(pstDataService, settingsService) { IsDemo = IsDemo };
        // The other tabs show the items of the archives open in the Mail tab.
        CalendarView = new CalendarViewModel(pstDataService, MailView.Nodes);
        PeopleView = new ContactViewModel(pstDataService, MailView.Nodes);
        TaskView = new TaskViewModel(pstDataService, MailView.Nodes);
        NoteView = new NoteViewModel(pstDataService, MailView.Nodes);
    }

    public MailViewModel MailView { get; }

    public CalendarViewModel CalendarView { get; }

    public ContactViewModel PeopleView { get; }

    public TaskViewModel TaskView { get; }

    public NoteViewModel NoteView { get; }

    [ObservableProperty]
    private bool _isDemo = true;

    partial void OnIsDemoChanged(bool value) => MailView.IsDemo = value;
}
