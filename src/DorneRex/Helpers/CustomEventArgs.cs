using System;

namespace DorneRex.Helpers;

/// <summary>Tells whether the calendar's day drawer is now open.</summary>
public class CustomEventArgs : EventArgs
{
    public bool IsOpened { get; set; }
}
