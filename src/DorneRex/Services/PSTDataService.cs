using Aspose.Email.Storage.Olm;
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
}
