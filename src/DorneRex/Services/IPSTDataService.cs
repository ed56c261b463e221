using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorneRex.Services;

/// <summary>Reads the folders of a mail archive (an OLM file, despite the name).</summary>
public interface IPSTDataService
{
    Task<IList<OlmFolder>> GetEmailFoldersAsync(string filePath);

    /// <summary>The archive's contacts, appointments, tasks or notes: the items of type T of its folders.</summary>
    Task<IList<T>> GetItemsAsync<T>(string filePath) where T : class, IMapiMessageItem;
}
