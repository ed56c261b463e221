using System.Diagnostics;
using System.Threading.Tasks;

namespace DorneRex.Helpers;

public static class FileHelper
{
    /// <summary>Opens a link with the system's browser.</summary>
    public static Task OpenUrl(string url)
    {
        return Task.Run(() => Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose());
    }
}
