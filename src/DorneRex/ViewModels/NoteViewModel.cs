using Aspose.Email.Mapi;
using DorneRex.Models;
using DorneRex.Services;
using System.Collections.ObjectModel;

namespace DorneRex.ViewModels;

/// <summary>The Note tab: the notes of the open archives.</summary>
public class NoteViewModel : ArchiveItemsViewModel<MapiNote>
{
    public NoteViewModel(IPSTDataService pstDataService, ObservableCollection<TreeNode> nodes) : base(pstDataService, nodes)
    {
    }
}
