/*
 * Holds no settings. App hands one to the main view model.
 */
namespace DorneRex.Services;

public class SettingsService : ISettingsService
{
}
