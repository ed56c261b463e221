/*
 * Runs the start-up licence flow headlessly against the stub licensing library, which refuses
 * every key. Showing the main window opens the licence window as an owned window; a refused
 * activation only shows the reason in the status text. Cancelling leads to a message box, and its
 * OK closes the main window.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using DorneRex.Views;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static DorneRex.Tests.TestApp;

namespace DorneRex.Tests;

public class StartTests
{
    [AvaloniaFact]
    public async Task WithoutLicence_ActivationIsRefused_ThenTheMessage_ThenTheWindowCloses()
    {
        var main = new MainWindow { DataContext = NewMain() };
        bool closed = false;
        main.Closed += (s, e) => closed = true;
        main.Show();
        // The licence window opens after Show returns, so the test polls for it.
        await Until(() => main.OwnedWindows.Count == 1);

        var licence = Owned<OnlineLicenseWindow>(main);
        licence.FindControl<TextBox>("LicenseKeyBox")!.Text = "AAAA-BBBB-CCCC";
        Click(licence, licence.FindControl<Button>("ActivateButton")!);
        var status = licence.FindControl<TextBlock>("StatusText")!;
        // The status shows the refusal reason from ActivateOnline, and the licence window stays
        // open.
        await Until(() => status.Text == "The licence server refused the key.");
        Assert.True(licence.IsVisible);

        Click(licence, licence.FindControl<Button>("CancelButton")!);
        await Until(() => main.OwnedWindows.OfType<MessageBox>().Any());
        var box = Owned<MessageBox>(main);
        Assert.Equal("This application can't run without valid license.", box.FindControl<TextBlock>("MessageText")!.Text);

        Click(box, box.FindControl<Button>("OkButton")!);
        // Closed without asking to confirm: no other box opens.
        await Until(() => closed);
        // The main window closes with no owned windows left.
        Assert.Empty(main.OwnedWindows);
    }
}
