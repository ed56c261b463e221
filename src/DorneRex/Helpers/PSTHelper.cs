using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using DorneRex.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DorneRex.Helpers;

public static class PSTHelper
{
    /// <summary>The message, or null when it can't be read: such a message is passed over.</summary>
    public static MapiMessage? ExtractMessage(OlmStorage olm, string entryId)
    {
        try
        {
            return olm.ExtractMapiMessage(entryId);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// One root node for the archive file, with its folders below it as in the archive. Every
    /// node keeps the archive's path and the folder's name and message count.
    /// </summary>
    public static Task<TreeNode?> PopulateTreeAsync(string filePath, IList<OlmFolder> folders)
    {
        var root = new TreeNode { Name = Path.GetFileName(filePath), File = filePath };
        foreach (var folder in folders)
        {
            root.Nodes.Add(ToNode(folder, filePath));
        }
        // The archive counts the messages of all its folders.
        root.Count = Total(root);
        return Task.FromResult<TreeNode?>(root);
    }

    private static int Total(TreeNode node) => node.Count + node.Nodes.Sum(Total);

    private static TreeNode ToNode(OlmFolder folder, string filePath)
    {
        var node = new TreeNode { Name = folder.Name, File = filePath, Count = folder.MessageCount };
        foreach (var subFolder in folder.SubFolders)
        {
            node.Nodes.Add(ToNode(subFolder, filePath));
        }
        return node;
    }
}
