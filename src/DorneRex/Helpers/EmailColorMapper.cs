using Avalonia;
using Avalonia.Media;
using Avalonia.Styling;

namespace DorneRex.Helpers;

/// <summary>Gives each sender address a colour of its own, lighter on the dark theme.</summary>
public class EmailColorMapper
{
    public ThemeVariant CurrentTheme { get; set; } = Application.Current?.ActualThemeVariant ?? ThemeVariant.Light;

    public IBrush GetColorForEmail(string? email)
    {
        // The hue comes from the lower-cased address, so the same sender keeps the same colour.
        int hash = 17;
        foreach (char c in (email ?? string.Empty).ToLowerInvariant())
        {
            hash = unchecked(hash * 31 + c);
        }
        double lightness = CurrentTheme == ThemeVariant.Dark ? 0.7 : 0.4;
        return new SolidColorBrush(new HslColor(1, (hash & 0x7fffffff) % 360, 0.6, lightness).ToRgb());
    }
}
