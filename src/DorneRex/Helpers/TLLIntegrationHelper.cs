namespace DorneRex.Helpers;

public static class TLLIntegrationHelper
{
    /// <summary>The licensing library's public key for this program. No key is shipped: it stays empty.</summary>
    public static string InitChunk { get; } = string.Empty;
}
