namespace DorneRex.ViewModels;

/// <summary>The Note tab; its content comes with the tab's own work.</summary>
public class NoteViewModel : ViewModelBase
{
}
