/*
 * Headless tests of the search window, opened over the archives already loaded in the Mail tab.
 * The search view model gets the Mail tab's Nodes collection itself, so a folder ticked in either
 * place is ticked for the search. Some tests drive the window by clicks and text boxes; others
 * build a SearchMailViewModel over the nodes and await its commands directly. Criteria are
 * combined, and only messages from ticked folders are found. The tests also check that unreadable
 * archives and messages are passed over and that Stop ends a running search while keeping its
 * results.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using DorneRex.Models;
using DorneRex.ViewModels;
using DorneRex.Views;
using OlmTestData;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static DorneRex.Tests.TestApp;

namespace DorneRex.Tests;

public class SearchTests
{
    /// <summary>Opens the search as the Mail tab's Search button does, over the archives open there.</summary>
    private static async Task<(SearchMailWindow Window, SearchMailViewModel Search, Task Closing)> OpenSearchAsync(MailViewModel mail)
    {
        var owner = Show(new MailView(), mail);
        var closing = mail.SearchMessagesCommand.ExecuteAsync(owner);
        // The search window opens without being awaited, so the test polls until the owner holds
        // it.
        await Until(() => owner.OwnedWindows.Count == 1);
        var window = Owned<SearchMailWindow>(owner);
        Dispatcher.UIThread.RunJobs();
        return (window, (SearchMailViewModel)window.DataContext!, closing);
    }

    /// <summary>
    /// Looks only at the folders under the first archive root.
    /// </summary>
    private static TreeNode Folder(SearchMailViewModel search, string name)
        => search.Nodes[0].Nodes.Single(n => n.Name == name);

    private static string[] Found(SearchMailViewModel search) => search.FilteredMessages.Select(m => m.Subject).ToArray();

    [AvaloniaFact]
    public async Task Search_FindsInTheTickedFolders_SelectsAll_AndClears()
    {
        var mail = await OpenAsync(Sample);
        var (window, search, closing) = await OpenSearchAsync(mail);
        // The search gets the Mail tab's collection itself, not a copy.
        Assert.Same(mail.Nodes, search.Nodes);

        Folder(search, "Inbox").IsChecked = true;
        window.FindControl<TextBox>("FromBox")!.Text = "bob@";
        Click(window, window.FindControl<Button>("SearchButton")!);
        // The click starts the search without awaiting it, so the test waits until loading ends
        // with results.
        await Until(() => !search.IsLoading && search.FilteredMessages.Count > 0);
        // Ticking Inbox ticks Projects below it.
        Assert.Equal(new[] { "Quarterly report", "Kickoff agenda" }, Found(search));
        // The count line gives the number of results, here 2.
        Assert.Equal("2 Messages Found.", window.FindControl<TextBlock>("CountText")!.Text);

        // The select-all box ticks every result.
        Click(window, window.FindControl<CheckBox>("SelectAllBox")!);
        Assert.All(search.FilteredMessages, m => Assert.True(m.IsChecked));

        Click(window, window.FindControl<Button>("ClearButton")!);
        // Clear empties the results, resets the sender text and hides the count.
        Assert.Empty(search.FilteredMessages);
        Assert.Equal("", search.From);
        Assert.False(window.FindControl<TextBlock>("CountText")!.IsVisible);

        window.Close();
        // Closing the window completes the task SearchMessagesCommand returned.
        await closing;
    }

    [AvaloniaFact]
    public async Task Search_WithNoFolderTicked_AsksForOne()
    {
        var (window, search, closing) = await OpenSearchAsync(await OpenAsync(Sample));

        Click(window, window.FindControl<Button>("SearchButton")!);
        var box = Owned<MessageBox>(window);
        // With nothing ticked, no search runs; a message box owned by the search window asks for a
        // folder.
        Assert.Equal("Tick the folders to search.", box.FindControl<TextBlock>("MessageText")!.Text);
        box.Close();
        Assert.Empty(search.FilteredMessages);
        window.Close();
        await closing;
    }

    [AvaloniaFact]
    public async Task Search_Criteria_SubjectWordsToAttachmentAndReadState()
    {
        var mail = await OpenAsync(Sample);
        var search = new SearchMailViewModel(mail.Nodes);
        Folder(search, "Inbox").IsChecked = true;
        Folder(search, "Sent Items").IsChecked = true;

        // Each run clears every criterion, applies one set of criteria and sorts the subjects, so
        // folder order does not matter.
        async Task<string[]> Run(Action set)
        {
            search.ClearFilterCommandCommand.Execute(null);
            set();
            await search.SearchCommandCommand.ExecuteAsync(null);
            return Found(search).OrderBy(s => s).ToArray();
        }

        // Subject matching ignores case and reaches Sent Items too.
        Assert.Equal(new[] { "Lunch on Friday", "Re: Lunch on Friday" }, await Run(() => search.Subject = "lunch"));
        // HasWords takes comma-separated words and any one is enough; "numbers" matches Quarterly
        // report's body "Numbers for the quarter".
        Assert.Equal(new[] { "Budget draft", "Quarterly report" }, await Run(() => search.HasWords = "budget,numbers"));
        Assert.Equal(new[] { "Signed contract" }, await Run(() => search.IsHasAttachmentChecked = true));
        Assert.Equal(new[] { "Kickoff agenda", "Lunch on Friday" }, await Run(() => search.IsUnreadChecked = true));
        // Criteria combine: a message must be read and come from one of the semicolon-separated
        // senders.
        Assert.Equal(new[] { "Budget draft", "Quarterly report" }, await Run(() => { search.IsReadChecked = true; search.From = "bob@example.org;erin@"; }));
        Assert.Empty(await Run(() => search.To = "nobody@"));
        // The space after the semicolon does not stop "bob@" from matching.
        Assert.Equal(new[] { "Kickoff agenda", "Lunch on Friday", "Quarterly report" }, await Run(() => search.From = "carol@; bob@"));

        // To matches any recipient of a message, not only the first.
        string team = new OlmArchiveBuilder().Mail("Inbox", "Team news", "Bob Stone", "bob@example.org", "News", to: "ann@example.org;carol@example.org")
            .Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "team.olm"));
        // Ticking an archive's root node puts its folders in the search, as Run below relies on.
        search = new SearchMailViewModel((await OpenAsync(team)).Nodes);
        search.Nodes[0].IsChecked = true;
        Assert.Equal(new[] { "Team news" }, await Run(() => search.To = "carol@"));
    }

    [AvaloniaFact]
    public async Task Search_DateRange_AddsToTheOtherCriteria_AndOnlyTickedFoldersCount()
    {
        var mail = await OpenAsync(Sample);
        var search = new SearchMailViewModel(mail.Nodes);
        // Ticks made through the Mail tab's nodes count for the search, since both share them;
        // Projects and Sent Items are ticked, Inbox is not.
        mail.Nodes[0].Nodes.Single(n => n.Name == "Inbox").Nodes.Single().IsChecked = true;
        mail.Nodes[0].Nodes.Single(n => n.Name == "Sent Items").IsChecked = true;

        search.From = "bob@";
        search.StartDate = new DateTimeOffset(new DateTime(2024, 3, 1));
        search.EndDate = new DateTimeOffset(new DateTime(2024, 4, 2));
        // The range from 1 March to 2 April combines with the sender criterion.
        await search.SearchCommandCommand.ExecuteAsync(null);
        // Inbox itself is not ticked, so Bob's message there is left out.
        Assert.Equal(new[] { "Kickoff agenda" }, Found(search));

        // One date alone bounds that end only.
        search.From = "";
        search.EndDate = null;
        search.StartDate = new DateTimeOffset(new DateTime(2024, 3, 20));
        // With only a start date of 20 March, every message in the ticked folders from that day on
        // is found.
        await search.SearchCommandCommand.ExecuteAsync(null);
        Assert.Equal(new[] { "Budget draft", "Kickoff agenda" }, Found(search).OrderBy(s => s));
        search.StartDate = null;
        search.EndDate = new DateTimeOffset(new DateTime(2024, 3, 20));
        // With only an end date of 20 March, the one earlier message is left.
        await search.SearchCommandCommand.ExecuteAsync(null);
        Assert.Equal(new[] { "Re: Lunch on Friday" }, Found(search));
    }

    [AvaloniaFact]
    public async Task Search_PassesOverWhatItCantRead()
    {
        string gone = OlmArchiveBuilder.Sample().Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "gone.olm"));
        var mail = await OpenAsync(gone);
        var search = new SearchMailViewModel(mail.Nodes);
        // The root is ticked before its file is deleted, so the search tries to read a file that
        // is gone.
        mail.Nodes[0].IsChecked = true;
        File.Delete(gone);

        await search.SearchCommandCommand.ExecuteAsync(null);
        // The search ends rather than staying in the loading state, and reports 0 results.
        Assert.False(search.IsLoading);
        Assert.True(search.IsCountVisible);
        Assert.Equal("0 Messages Found.", search.ItemsCount);

        // A message that can't be read, and one after it in the same folder.
        await mail.PopulateTree(Damaged);
        // Damaged is the second root; in its Inbox, "Broken" has a damaged attachment and is
        // skipped, while "Team news" after it is found.
        mail.Nodes[1].Nodes.Single(n => n.Name == "Inbox").IsChecked = true;
        await search.SearchCommandCommand.ExecuteAsync(null);
        Assert.Equal(new[] { "Team news" }, Found(search));
    }

    [AvaloniaFact]
    public async Task Stop_EndsTheSearch_KeepingWhatWasFound()
    {
        var mail = await OpenAsync(Big);
        var search = new SearchMailViewModel(mail.Nodes);
        mail.Nodes[0].IsChecked = true;
        // Before any search, Stop does nothing.
        search.StopCommandCommand.Execute(null);

        // ExecuteAsync returns while the search is still running, so IsLoading is already true.
        var running = search.SearchCommandCommand.ExecuteAsync(null);
        Assert.True(search.IsLoading);
        // Stop is sent before the search finishes.
        search.StopCommandCommand.Execute(null);
        await running;

        Assert.False(search.IsLoading);
        // Big holds 25 messages; a stopped search keeps fewer, anywhere from none to 24.
        Assert.InRange(search.FilteredMessages.Count, 0, 24);
        // The count line matches the results that were kept.
        Assert.Equal($"{search.FilteredMessages.Count} Messages Found.", search.ItemsCount);
    }
}
