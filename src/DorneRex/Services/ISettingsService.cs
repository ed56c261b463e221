namespace DorneRex.Services;

/// <summary>The program's settings. The mail view keeps it; none is read yet.</summary>
public interface ISettingsService
{
}
