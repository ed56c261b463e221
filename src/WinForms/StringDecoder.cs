using System.Globalization;

/// <summary>
/// The converter's hidden strings. Their texts are not part of this source: each id stands for
/// itself, so a label shows its number, and two uses of one id stay equal.
/// </summary>
public static class StringDecoder
{
    public static string DecryptString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
