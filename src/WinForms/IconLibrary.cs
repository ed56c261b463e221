using System.Drawing;

/// <summary>
/// The converter's built-in art and licence key. The art is not part of this source: each image
/// is a blank placeholder, and the public key is empty.
/// </summary>
public static class IconLibrary
{
    public static string GetPublicKey()
    {
        return string.Empty;
    }

    /// <summary>Icon of the "Save as Others" menu item.</summary>
    public static Bitmap ahj()
    {
        return new Bitmap(16, 16);
    }

    /// <summary>Icon of the EML menu item.</summary>
    public static Bitmap agy()
    {
        return new Bitmap(16, 16);
    }

    /// <summary>Icon of the MSG menu item.</summary>
    public static Bitmap ahm()
    {
        return new Bitmap(16, 16);
    }

    /// <summary>Icon of the RTF menu item.</summary>
    public static Bitmap ahv()
    {
        return new Bitmap(16, 16);
    }

    /// <summary>Icon of the HTML menu item.</summary>
    public static Bitmap ahd()
    {
        return new Bitmap(16, 16);
    }
}
