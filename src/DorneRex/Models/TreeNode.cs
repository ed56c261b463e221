using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace DorneRex.Models;

/// <summary>A node of the archives' tree: the root is the archive file, the nodes below it its folders.</summary>
public partial class TreeNode : ObservableObject
{
    public string Name { get; set; } = string.Empty;

    /// <summary>The path of the archive the node belongs to.</summary>
    public string File { get; set; } = string.Empty;

    /// <summary>The folder's message count.</summary>
    public int Count { get; set; }

    public ObservableCollection<TreeNode> Nodes { get; } = new();

    [ObservableProperty]
    private bool _isChecked;

    partial void OnIsCheckedChanged(bool value)
    {
        // Ticking a node ticks everything below it, so ticking an archive ticks all its folders.
        foreach (var node in Nodes)
        {
            node.IsChecked = value;
        }
    }
}
