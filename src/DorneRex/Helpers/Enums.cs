namespace DorneRex.Helpers;

public static class Enums
{
    /// <summary>How a dialog was left.</summary>
    public enum DialogResult
    {
        Ok,
        Cancel,
    }
}
