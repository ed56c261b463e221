/*
 * Licence-key dialog. The entered key is activated online through the TLLInterface passed in, with
 * the call run off the UI thread. Result tells the opener whether activation succeeded. A refused
 * key shows the library's reason and leaves the window open for another try.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System.Threading.Tasks;
using TreeksLicensingLibrary2.EasyIntegration;
using static DorneRex.Helpers.Enums;

namespace DorneRex.Views;

/// <summary>Asks the licensing library to activate the key the user enters.</summary>
public partial class OnlineLicenseWindow : Window
{
    private readonly TLLInterface _tlli;

    public OnlineLicenseWindow(TLLInterface tlli)
    {
        _tlli = tlli;
        InitializeComponent();
    }

    /// <summary>Ok only once an activation has been accepted.</summary>
    public DialogResult Result { get; private set; } = DialogResult.Cancel;

    private async void ActivateButton_Click(object? sender, RoutedEventArgs e)
    {
        // Surrounding spaces are dropped, and an empty box sends an empty key.
        string key = LicenseKeyBox.Text?.Trim() ?? string.Empty;
        // Disabled while the call runs, so a second click can't start a second activation.
        ActivateButton.IsEnabled = false;
        StatusText.Text = "Activating…";
        (bool activated, string message) = await Task.Run(() => (_tlli.ActivateOnline(key, out string reason), reason));
        ActivateButton.IsEnabled = true;
        if (activated)
        {
            Result = DialogResult.Ok;
            Close();
        }
        else
        {
            StatusText.Text = message;
        }
    }

    /// <summary>
    /// Leaves Result at Cancel.
    /// </summary>
    private void CancelButton_Click(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}
