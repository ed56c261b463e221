namespace DorneRex.ViewModels;

/// <summary>The Contact tab; its content comes with the tab's own work.</summary>
public class ContactViewModel : ViewModelBase
{
}
