using Avalonia.Platform;
using System;
using System.IO;

namespace DorneRex.Helpers;

public static class ResourceHelper
{
    /// <summary>
    /// Opens an asset of this program ("Assets/…"). A missing asset gives an empty stream: the
    /// licence file of the mail library is not in the repository.
    /// </summary>
    public static Stream GetResourceStream(string relativePath)
    {
        var uri = new Uri($"avares://{typeof(ResourceHelper).Assembly.GetName().Name}/{relativePath}");
        return AssetLoader.Exists(uri) ? AssetLoader.Open(uri) : Stream.Null;
    }
}
