/*
 * Headless UI tests of the Mail tab, driven through its view model and, where input or bindings
 * matter, through a shown MailView. Archives come from the OlmArchiveBuilder files in TestApp and
 * are opened with PopulateTree, which fills the folder tree and starts loading the first folder's
 * messages. Several actions, such as setting SelectedNode or FilterText, start work the test does
 * not call directly. So tests either await FilterMessagesCommand.ExecutionTask or poll with Until
 * before checking FilteredMessages. The tests cover opening and removing archives, paging in steps
 * of 20, the quick and check-box filters, the message body and attachments, sender colours across
 * themes, and the folders pane.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless.XUnit;
using Avalonia.Styling;
using Avalonia.Threading;
using DorneRex.Views;
using OlmTestData;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static DorneRex.Tests.TestApp;

namespace DorneRex.Tests;

public class MailTests
{
    [AvaloniaFact]
    public async Task OpenArchive_ShowsItsFolderTree_AndTheFirstFolderMessages()
    {
        var mail = await OpenAsync(Sample);

        var root = Assert.Single(mail.Nodes);
        Assert.Equal("sample.olm", root.Name);
        // One root node stands for the archive file and carries the total message count of its
        // folders.
        Assert.Equal(6 + 2 + 3 + 2 + 2, root.Count);
        var inbox = root.Nodes.Single(n => n.Name == "Inbox");
        // Inbox counts 3 although Projects below it holds 2 more, so a folder's Count covers only
        // its own messages, not its subfolders'.
        Assert.Equal(3, inbox.Count);
        Assert.Equal(2, inbox.Nodes.Single(n => n.Name == "Projects").Count);
        Assert.Contains(root.Nodes, n => n.Name == "Sent Items");
        // Each top-level folder keeps the archive's path in File; the messages are read from that
        // file later, as the moved-archive test shows.
        Assert.All(root.Nodes, n => Assert.Equal(Sample, n.File));
        Assert.True(mail.IsFileLoaded);

        // Opening selects the first folder under the root, loads its messages and selects the
        // first of them.
        Assert.Same(root.Nodes[0], mail.SelectedNode);
        Assert.Equal(new[] { "Quarterly report", "Lunch on Friday", "Signed contract" }, Subjects(mail));
        Assert.Equal("Quarterly report", mail.SelectedMessage.Subject);
    }

    [AvaloniaFact]
    public async Task OpenArchive_ThatIsNoArchive_IsReported_AndNothingIsAdded()
    {
        var main = NewMain();
        var view = new MailView();
        var window = Show(view, main.MailView);
        string path = Path.Combine(OlmArchiveBuilder.NewTempFolder(), "notes.olm");
        // The name ends in .olm but the content is not a zip, so the open must fail.
        File.WriteAllText(path, "not a zip");

        // Started without awaiting, so the test can find and dismiss the error box it raises
        // before awaiting the open at the end.
        var opening = view.OpenArchiveAsync(path);
        await Until(() => window.OwnedWindows.Count == 1);
        var box = Owned<MessageBox>(window);
        Assert.StartsWith(path + " can't be opened", box.FindControl<TextBlock>("MessageText")!.Text);
        Click(box, box.FindControl<Button>("OkButton")!);
        await opening;

        // After the failure the tree stays empty and no archive counts as loaded.
        Assert.Empty(main.MailView.Nodes);
        Assert.False(main.MailView.IsFileLoaded);
    }

    [AvaloniaFact]
    public async Task PickingAFolder_OfAnArchiveMovedAway_ListsNothing()
    {
        string gone = OlmArchiveBuilder.Sample().Save(Path.Combine(OlmArchiveBuilder.NewTempFolder(), "gone.olm"));
        var mail = await OpenAsync(gone);
        // The tree still holds nodes for the file, but the file is now gone when the folder is
        // picked.
        File.Delete(gone);

        // Setting SelectedNode starts the filter by itself; its task is awaited and yields an
        // empty list rather than an error.
        mail.SelectedNode = mail.Nodes[0].Nodes.Single(n => n.Name == "Sent Items");
        await mail.FilterMessagesCommand.ExecutionTask!;
        Assert.Empty(mail.FilteredMessages);
    }

    [AvaloniaFact]
    public async Task RemoveArchive_TakesItOutOfTheTree()
    {
        var mail = await OpenAsync(Sample);
        // A second archive becomes a second root and its first folder is loaded, so the list now
        // holds big.olm's first 20 messages.
        await mail.PopulateTree(Big);
        await mail.FilterMessagesCommand.ExecutionTask!;

        // The list shows big.olm's Inbox, so it stays.
        await mail.RemoveCommandCommand.ExecuteAsync(mail.Nodes[0]);
        Assert.Equal("big.olm", Assert.Single(mail.Nodes).Name);
        Assert.Equal(20, mail.FilteredMessages.Count);

        await mail.RemoveCommandCommand.ExecuteAsync(mail.Nodes[0]);
        // Removing the last archive reloads the list; with no tree left, the list is empty and
        // IsFileLoaded turns false.
        await mail.FilterMessagesCommand.ExecutionTask!;
        Assert.Empty(mail.Nodes);
        Assert.False(mail.IsFileLoaded);
        Assert.Empty(mail.FilteredMessages);
    }

    [AvaloniaFact]
    public async Task MessageList_ComesInPagesOf20()
    {
        var mail = await OpenAsync(Big);
        // Big's Inbox has 25 messages, and only the first page of 20 is loaded.
        Assert.Equal(20, mail.FilteredMessages.Count);

        // The next page adds the remaining 5, in date order: Message 1 to Message 25.
        await mail.LoadMoreCommandCommand.ExecuteAsync(null);
        Assert.Equal(Enumerable.Range(1, 25).Select(i => "Message " + i), Subjects(mail));
        // With nothing left to load, another page leaves the count at 25.
        await mail.LoadMoreCommandCommand.ExecuteAsync(null);
        Assert.Equal(25, mail.FilteredMessages.Count);

        // Another folder starts again at its first message.
        mail.SelectedNode = (await OpenAsync(Sample)).Nodes[0].Nodes[0];
        await mail.FilterMessagesCommand.ExecutionTask!;
        Assert.Equal(3, mail.FilteredMessages.Count);
    }

    [AvaloniaFact]
    public async Task QuickFilter_KeepsMatchingMessages_20AtATime()
    {
        var mail = await OpenAsync(Big);

        // Typed fast: every keystroke reloads the list, and the last one decides.
        mail.FilterText = "B";
        mail.FilterText = "BO";
        mail.FilterText = "BOB@";
        // Each assignment starts a reload that is not awaited, so the test polls for the result.
        await Until(() => mail.FilteredMessages.Count == 20);
        // The pause lets any slower reload from an earlier keystroke finish; 20 distinct subjects
        // then show that no stale run appended its page.
        await Task.Delay(300);
        Assert.Equal(20, mail.FilteredMessages.Select(m => m.Subject).Distinct().Count());
        Assert.All(mail.FilteredMessages, m => Assert.Equal("bob@example.org", m.SenderEmail));
        await mail.LoadMoreCommandCommand.ExecuteAsync(null);
        // Bob sends 22 of the 25 messages, so the second page adds only 2.
        Assert.Equal(22, mail.FilteredMessages.Count);

        mail.FilterText = "Carol";
        await Until(() => mail.FilteredMessages.Count == 3);
        // In BuildBig every message whose number divides by 8 is Carol's: 8, 16 and 24.
        Assert.Equal(new[] { "Message 8", "Message 16", "Message 24" }, Subjects(mail));
    }

    [AvaloniaFact]
    public async Task ReadUnreadAndAttachmentFilters_Apply_AndClearBringsBackTheFolder()
    {
        var mail = await OpenAsync(Sample);

        mail.IsUnreadChecked = true;
        await mail.FilterMessagesCommand.ExecuteAsync(null);
        // In Sample's Inbox only "Lunch on Friday" is unread.
        Assert.Equal(new[] { "Lunch on Friday" }, Subjects(mail));

        mail.IsReadChecked = true;
        // Read and unread exclude each other: ticking one clears the other.
        Assert.False(mail.IsUnreadChecked);
        await mail.FilterMessagesCommand.ExecuteAsync(null);
        Assert.Equal(new[] { "Quarterly report", "Signed contract" }, Subjects(mail));

        mail.IsHasAttachmentsChecked = true;
        await mail.FilterMessagesCommand.ExecuteAsync(null);
        // The attachment filter combines with the read filter, leaving the one read message with
        // an attachment.
        Assert.Equal(new[] { "Signed contract" }, Subjects(mail));

        await mail.ClearFiltersCommandCommand.ExecuteAsync(null);
        Assert.False(mail.IsReadChecked || mail.IsUnreadChecked || mail.IsHasAttachmentsChecked);
        // Clearing resets the three flags and reloads the whole folder in its original order.
        Assert.Equal(new[] { "Quarterly report", "Lunch on Friday", "Signed contract" }, Subjects(mail));
    }

    [AvaloniaFact]
    public async Task ClearFilters_WithFilterText_ShowsTheWholeFolderOnce()
    {
        var mail = await OpenAsync(Sample);
        // The text filter reloads without being awaited, hence the poll below.
        mail.FilterText = "contract";
        await Until(() => mail.FilteredMessages.Count == 1);
        mail.IsReadChecked = true;

        await mail.ClearFiltersCommandCommand.ExecuteAsync(null);
        await Until(() => mail.FilteredMessages.Count == 3);
        // The pause gives a second reload, from the text and the flags both being reset, time to
        // show up as extra rows; the count must stay 3.
        await Task.Delay(200);
        Assert.Equal(new[] { "Quarterly report", "Lunch on Friday", "Signed contract" }, Subjects(mail));
        Assert.Equal("", mail.FilterText);
    }

    [AvaloniaFact]
    public async Task SelectedMessage_ShowsItsBody_AndItsAttachments()
    {
        var mail = NewMain().MailView;
        var view = new MailView();
        // The view is shown so that its bindings reach the MailViewer and the attachment list.
        Show(view, mail);
        await mail.PopulateTree(Sample);
        await mail.FilterMessagesCommand.ExecutionTask!;
        // Flushes the jobs posted on the UI thread that fill the body and attachment list.
        Dispatcher.UIThread.RunJobs();

        // MailViewer is the stub web view, whose Text is the body HTML reduced to text.
        Assert.Equal("Numbers for the quarter", mail.MailViewer.Text);
        Assert.Empty(mail.Attachments);

        mail.SelectedMessage = mail.FilteredMessages.Single(m => m.Subject == "Signed contract");
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("The contract is attached.", mail.MailViewer.Text);
        Assert.Equal("contract.txt", Assert.Single(mail.Attachments).LongFileName);
        // The attachment's bytes hold its text, read back as UTF-8.
        Assert.Equal("Attached: contract.txt", System.Text.Encoding.UTF8.GetString(mail.Attachments[0].BinaryData));
        var attachmentList = view.FindControl<ItemsControl>("AttachmentList")!;
        Assert.Equal(1, attachmentList.ItemCount);
    }

    [AvaloniaFact]
    public async Task SenderColours_StayPerSender_AndFollowTheTheme()
    {
        var mail = NewMain().MailView;
        Show(new MailView(), mail);
        await mail.PopulateTree(Big);
        await mail.FilterMessagesCommand.ExecutionTask!;
        string Colour(int index) => mail.FilteredMessages[index].RandomColor!.ToString()!;
        // Indexes 0 and 1 are Messages 1 and 2, both from Bob, so they share a colour; index 7 is
        // Message 8, from Carol.
        Assert.Equal(Colour(0), Colour(1));
        Assert.NotEqual(Colour(0), Colour(7));
        string light = Colour(0);
        string lightBody = mail.MailViewer.HtmlContent!;

        try
        {
            // Switching to the dark theme must give each sender a new colour and rebuild the body
            // HTML.
            Application.Current!.RequestedThemeVariant = ThemeVariant.Dark;
            Dispatcher.UIThread.RunJobs();
            Assert.NotEqual(light, Colour(0));
            Assert.Equal(Colour(0), Colour(1));
            Assert.NotEqual(lightBody, mail.MailViewer.HtmlContent);
            Assert.Contains("#1e1e1e", mail.MailViewer.HtmlContent);
        }
        finally
        {
            // The application and its theme are shared with later tests, so the default theme is
            // restored even when an assertion fails.
            Application.Current!.RequestedThemeVariant = ThemeVariant.Default;
            Dispatcher.UIThread.RunJobs();
        }
    }

    [AvaloniaFact]
    public void FoldersPane_Toggles()
    {
        var mail = NewMain().MailView;
        var view = new MailView();
        var window = Show(view, mail);
        var pane = view.FindControl<SplitView>("FoldersSplitView")!;
        Assert.True(pane.IsPaneOpen);

        // The toggle button and the SplitView both follow IsFoldersPaneOpen, which starts true.
        Click(window, view.FindControl<ToggleButton>("FoldersPaneButton")!);
        Assert.False(mail.IsFoldersPaneOpen);
        Assert.False(pane.IsPaneOpen);
        Click(window, view.FindControl<ToggleButton>("FoldersPaneButton")!);
        Assert.True(pane.IsPaneOpen);
    }
}
