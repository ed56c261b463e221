using Aspose.Email.Mapi;
using DorneRex.Models;
using DorneRex.Services;
using System.Collections.ObjectModel;

namespace DorneRex.ViewModels;

/// <summary>The People tab: the contacts of the open archives.</summary>
public class ContactViewModel : ArchiveItemsViewModel<MapiContact>
{
    public ContactViewModel(IPSTDataService pstDataService, ObservableCollection<TreeNode> nodes) : base(pstDataService, nodes)
    {
    }
}
