using CommunityToolkit.Mvvm.ComponentModel;
using DorneRex.Services;

namespace DorneRex.ViewModels;

/// <summary>The main window: one view model a tab.</summary>
public partial class MainWindowViewModel : ViewModelBase
{
    public MainWindowViewModel(IPSTDataService pstDataService, ISettingsService settingsService)
    {
        MailView = new MailViewModel(pstDataService, settingsService) { IsDemo = IsDemo };
    }

    public MailViewModel MailView { get; }

    public CalendarViewModel CalendarView { get; } = new();

    public ContactViewModel PeopleView { get; } = new();

    public TaskViewModel TaskView { get; } = new();

    public NoteViewModel NoteView { get; } = new();

    [ObservableProperty]
    private bool _isDemo = true;

    partial void OnIsDemoChanged(bool value) => MailView.IsDemo = value;
}
