using Aspose.Email.Storage.Olm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorneRex.Services;

/// <summary>Reads the folders of a mail archive (an OLM file, despite the name).</summary>
public interface IPSTDataService
{
    Task<IList<OlmFolder>> GetEmailFoldersAsync(string filePath);
}
