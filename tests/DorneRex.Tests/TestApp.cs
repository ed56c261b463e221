using Avalonia;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using DorneRex.Services;
using DorneRex.ViewModels;
using OlmTestData;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(DorneRex.Tests.TestApp))]

namespace DorneRex.Tests;

/// <summary>The program's own App on the headless platform, and what the tests share.</summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    /// <summary>The standard archive: Inbox (3, one with an attachment), Inbox/Projects (2), Sent Items (1) and the other items.</summary>
    public static readonly string Sample = OlmArchiveBuilder.Sample().Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "sample.olm"));

    /// <summary>An Inbox of 25 messages, 22 of them from Bob, dated one day apart.</summary>
    public static readonly string Big = BuildBig();

    /// <summary>An Inbox whose first message's attachment is damaged in the zip, then one more message, and a contact.</summary>
    public static readonly string Damaged = BuildDamaged();

    private static string BuildDamaged()
    {
        string path = new OlmArchiveBuilder().Mail("Inbox", "Broken", "Bob Stone", "bob@example.org", "x", attachment: "x.txt")
            .Mail("Inbox", "Team news", "Bob Stone", "bob@example.org", "News")
            .Contact("Ada Lovelace", "Ada", "Lovelace", "ada@example.org", "Analytical Engines", "555-0100")
            .Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "damaged.olm"));
        byte[] zip = File.ReadAllBytes(path);
        // The attachment's compression method, in the zip's central directory, becomes one no reader knows.
        int nameOffset = zip.AsSpan().LastIndexOf("__Attachments/x.txt"u8);
        zip[zip.AsSpan(0, nameOffset).LastIndexOf("PK\u0001\u0002"u8) + 10] = 99;
        File.WriteAllBytes(path, zip);
        return path;
    }

    private static string BuildBig()
    {
        var builder = new OlmArchiveBuilder();
        for (int i = 1; i <= 25; i++)
        {
            bool bob = i % 8 != 0;
            builder.Mail("Inbox", "Message " + i, bob ? "Bob Stone" : "Carol Diaz", bob ? "bob@example.org" : "carol@example.org", "Body " + i, date: new DateTime(2024, 1, i, 12, 0, 0));
        }
        return builder.Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "big.olm"));
    }

    /// <summary>The main window's view model, as App builds it behind the licence check.</summary>
    public static MainWindowViewModel NewMain() => new(new PSTDataService(), new SettingsService());

    /// <summary>Opens the archive as the Open button does and waits for the first folder's messages.</summary>
    public static async Task<MailViewModel> OpenAsync(string path)
    {
        var mail = NewMain().MailView;
        await mail.PopulateTree(path);
        await mail.FilterMessagesCommand.ExecutionTask!;
        return mail;
    }

    /// <summary>Shows the control in a window, laid out, so bindings and input work.</summary>
    public static Window Show(Control content, object? dataContext)
    {
        var window = new Window { Width = 1200, Height = 800, Content = content, DataContext = dataContext };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    /// <summary>A left click in the middle of the control.</summary>
    public static void Click(Window window, Control control)
    {
        Dispatcher.UIThread.RunJobs();
        var point = control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window)!.Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    /// <summary>Waits for work the program starts without awaiting it.</summary>
    public static async Task Until(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            await Task.Delay(10);
        }
        Assert.True(condition());
    }

    public static T Owned<T>(Window owner) where T : Window => owner.OwnedWindows.OfType<T>().Single();

    public static string[] Subjects(MailViewModel mail) => mail.FilteredMessages.Select(m => m.Subject).ToArray();
}
