using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using DorneRex.Helpers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DorneRex.Services;

public class PSTDataService : IPSTDataService
{
    /// <summary>The archive's top-level folders, each with its subfolders, read off the UI thread.</summary>
    public Task<IList<OlmFolder>> GetEmailFoldersAsync(string filePath)
    {
        return Task.Run<IList<OlmFolder>>(() =>
        {
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var olm = OlmStorage.FromStream(stream);
            return olm.GetFolders().ToList();
        });
    }

    /// <summary>
    /// Read off the UI thread. Folder names are free, so a folder is known by the kind of its first
    /// item: only the folders whose first item is a T are read through.
    /// </summary>
    public Task<IList<T>> GetItemsAsync<T>(string filePath) where T : class, IMapiMessageItem
    {
        return Task.Run<IList<T>>(() =>
        {
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var olm = OlmStorage.FromStream(stream);
            var items = new List<T>();
            foreach (var folder in olm.GetFolders())
            {
                AddItems(olm, folder, items);
            }
            return items;
        });
    }

    private static void AddItems<T>(OlmStorage olm, OlmFolder folder, List<T> items) where T : class, IMapiMessageItem
    {
        var entryIds = folder.EnumerateMessages().Select(m => m.EntryId).ToList();
        if (entryIds.Count > 0 && PSTHelper.ExtractMessage(olm, entryIds[0])?.ToMapiMessageItem() is T)
        {
            items.AddRange(entryIds.Select(id => PSTHelper.ExtractMessage(olm, id)?.ToMapiMessageItem()).OfType<T>());
        }
        foreach (var subFolder in folder.SubFolders)
        {
            AddItems(olm, subFolder, items);
        }
    }
}
