using Aspose.Email.Mapi;
using DorneRex.Models;
using DorneRex.Services;
using System.Collections.ObjectModel;

namespace DorneRex.ViewModels;

/// <summary>The To Do tab: the tasks of the open archives.</summary>
public class TaskViewModel : ArchiveItemsViewModel<MapiTask>
{
    public TaskViewModel(IPSTDataService pstDataService, ObservableCollection<TreeNode> nodes) : base(pstDataService, nodes)
    {
    }
}
