using Avalonia.Data.Converters;
using System;

namespace DorneRex.Helpers;

public static class DateConverters
{
    /// <summary>
    /// An item's date, with its time unless that is midnight, or nothing where the archive gives
    /// none (the reader's DateTime.MinValue).
    /// </summary>
    public static readonly FuncValueConverter<DateTime, string> Shown = new(date =>
        date == DateTime.MinValue ? string.Empty : date.ToString(date.TimeOfDay == TimeSpan.Zero ? "d" : "g"));
}
