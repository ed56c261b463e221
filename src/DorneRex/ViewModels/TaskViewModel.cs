namespace DorneRex.ViewModels;

/// <summary>The Task tab; its content comes with the tab's own work.</summary>
public class TaskViewModel : ViewModelBase
{
}
