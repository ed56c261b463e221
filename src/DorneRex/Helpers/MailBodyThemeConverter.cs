/*
 * Builds the HTML page for the mail viewer from the bound message. The body goes inside a page
 * styled for the current light or dark theme.
 */
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Styling;
using DorneRex.Models;
using System;
using System.Globalization;

namespace DorneRex.Helpers;

/// <summary>Turns the selected message into the HTML page the mail viewer shows, in the colours of the theme.</summary>
public class MailBodyThemeConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Any value that isn't a MessageInfo, null included (no message selected), gives an empty
        // page.
        if (value is not MessageInfo message)
        {
            return string.Empty;
        }
        bool dark = Application.Current?.ActualThemeVariant == ThemeVariant.Dark;
        string colors = dark ? "background:#1e1e1e;color:#e0e0e0" : "background:#ffffff;color:#202020";
        // The doubled braces give literal CSS braces. The body is inserted exactly as stored.
        return $"<html><head><style>body{{{colors};font-family:sans-serif}}</style></head><body>{message.Body}</body></html>";
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // One-way only.
        throw new NotSupportedException();
    }
}
