/*
 * Searches OLM archive files for messages that match the filter fields bound to the view, and
 * lists the matches. SearchCommand opens the archive named by each root of the tree. It walks the
 * root's folder nodes through ProcessNodeAsync, which recurses into subfolders and tests each
 * message against the date range and IsMatches. Matches go into FilteredMessages and status text
 * into ItemsCount through the UI dispatcher. StopCommand cancels the token shared with the running
 * search, ClearFilterCommand resets the filters and results, and SelectAll sets the check box of
 * every listed result.
 */
using Avalonia.Threading;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Olm;
using Aspose.Email.Tools.Search;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DorneRex.Helpers;
using DorneRex.Models;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DorneRex.ViewModels
{
    public partial class SearchMailViewModel : ViewModelBase
    {
        /// <summary>
        /// Created anew at the start of each search and passed down the whole folder recursion;
        /// StopCommand cancels the one made by the most recent search.
        /// </summary>
        CancellationTokenSource cts;

        /// <summary>
        /// Each root holds an archive path in File, and its descendants name folders that are
        /// looked up by Name inside that archive; IsChecked decides whether a folder's own messages
        /// are read.
        /// </summary>
        public ObservableCollection<TreeNode> Nodes { get; }

        [ObservableProperty]
        public bool isLoading;

        [ObservableProperty]
        public bool isChecked;

        [ObservableProperty]
        public bool isAllChecked = true;

        [ObservableProperty]
        public bool isReadChecked;

        [ObservableProperty]
        public bool isUnreadChecked;

        [ObservableProperty]
        public bool isHasAttachmentChecked;

        /// <summary>
        /// Semicolon-separated address fragments; a message passes when its sender contains any one
        /// of them, ignoring case.
        /// </summary>
        [ObservableProperty]
        public string from;

        /// <summary>
        /// Semicolon-separated address fragments; a message passes when its To recipients contain
        /// any one of them, ignoring case.
        /// </summary>
        [ObservableProperty]
        public string to;

        [ObservableProperty]
        public string subject;

        /// <summary>
        /// Comma-separated words; any one of them found in the plain-text body is enough.
        /// </summary>
        [ObservableProperty]
        public string hasWords;

        [ObservableProperty]
        public bool hasAttachment;

        /// <summary>
        /// Changing it runs OnSelectAllChanged, which copies the value to every listed result.
        /// </summary>
        [ObservableProperty]
        bool selectAll;

        [ObservableProperty]
        bool isCountVisible;

        /// <summary>
        /// Shows per-folder status while a search runs and the total once it ends.
        /// </summary>
        [ObservableProperty]
        string itemsCount = "";

        [ObservableProperty]
        public DateTimeOffset? startDate;

        [ObservableProperty]
        public DateTimeOffset? endDate;

        public ObservableCollection<MapiMessage> Messages { get; set; } = new();

        /// <summary>
        /// Results bound to the view; during a search, items are only added to it through the UI
        /// dispatcher.
        /// </summary>
        public ObservableCollection<SearchMessageInfo> FilteredMessages { get; set; } = new();

        public SearchMailViewModel(ObservableCollection<TreeNode> nodes)
        {
            Nodes = nodes;
        }

        [RelayCommand]
        public async Task SearchCommand()
        {
            try
            {
                // A fresh source for each search, so a Stop issued during an earlier search does
                // not cancel this one.
                cts = new CancellationTokenSource();
                IsLoading = true;
                // If SelectAll was on, setting it to false unchecks the old results through
                // OnSelectAllChanged before they are cleared, and the header box starts unchecked
                // for the new list.
                SelectAll = false;
                FilteredMessages.Clear();
                foreach (var rootNode in Nodes)
                {
                    // Read-only access with FileShare.Read lets other readers keep the archive
                    // open. The stream and storage are disposed when this iteration ends, after
                    // all of the root's folders are searched.
                    try
                    {
                        using FileStream stream = new FileStream(rootNode.File, FileMode.Open, FileAccess.Read, FileShare.Read);
                        using OlmStorage OLM = OlmStorage.FromStream(stream);

                        // Only the root's direct children are looked up from the storage; deeper
                        // folders are reached by ProcessNodeAsync through GetSubFolder.
                        foreach (var node in rootNode.Nodes)
                        {
                            IsCountVisible = true;
                            OlmFolder srcFolder = OLM.GetFolder(node.Name, false);
                            await ProcessNodeAsync(OLM, srcFolder, node, cts.Token);
                        }
                    }
                    catch (Exception e) when (e is not OperationCanceledException)
                    {
                        // An archive that can't be opened (moved, deleted or damaged) is passed
                        // over, and the others are still searched.
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            // Runs after both normal completion and cancellation, so a stopped search still
            // reports the matches found up to that point, also when no archive could be opened.
            IsLoading = false;
            IsCountVisible = true;
            ItemsCount = $"{FilteredMessages.Count} Messages Found.";
        }

        /// <summary>
        /// Searches one folder and then its descendants, depth-first. An unchecked folder still has
        /// its subfolders visited, so a checked child under an unchecked parent is searched.
        /// Cancellation is rethrown and unwinds the whole recursion up to SearchCommand. Any other
        /// failure ends only this folder's message loop, and its subfolders are still searched.
        /// </summary>
        private async Task ProcessNodeAsync(OlmStorage OLM, OlmFolder srcFolder, TreeNode node, CancellationToken token)
        {
            // Rises only when a message is added, so the status shows the matches found in this
            // folder so far against node.Count.
            int count = 0;
            try
            {
                if (node.IsChecked)
                {
                    foreach (OlmMessageInfo messageInfo in srcFolder.EnumerateMessages())
                    {
                        token.ThrowIfCancellationRequested();
                        // A message that can't be read is passed over; the rest of the folder is
                        // still searched.
                        MapiMessage? mapiMessage = PSTHelper.ExtractMessage(OLM, messageInfo.EntryId);
                        if (mapiMessage is null) continue;
                        // Posting at Background priority keeps status and result updates on the UI
                        // thread, and awaiting each post yields between messages.
                        await Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            ItemsCount = $" Searching in {node.Name} {count}/{node.Count}";
                        }, DispatcherPriority.Background);

                        // When a date is set, the delivery time must also fall in the range, on top
                        // of the text, attachment and read filters in IsMatches; a date left empty
                        // leaves that end open.
                        if (StartDate != null || EndDate != null)
                        {
                            // The dates picked are midnights: a message delivered exactly at StartDate
                            // is kept, and so is one delivered at any time on the EndDate's day.
                            if ((StartDate == null || mapiMessage.DeliveryTime >= StartDate.Value)
                                && (EndDate == null || mapiMessage.DeliveryTime < EndDate.Value.AddDays(1)) && IsMatches(mapiMessage))
                            {
                                await Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    FilteredMessages.Add(new SearchMessageInfo(mapiMessage));
                                }, DispatcherPriority.Background);
                                count++;
                            }
                        }
                        else
                        {
                            if (IsMatches(mapiMessage))
                            {
                                await Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    FilteredMessages.Add(new SearchMessageInfo(mapiMessage));
                                }, DispatcherPriority.Background);
                                count++;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
            }

            foreach (var child in node.Nodes)
            {
                OlmFolder folder = srcFolder.GetSubFolder(child.Name, false);
                await ProcessNodeAsync(OLM, folder, child, token);
            }
        }

        /// <summary>
        /// Resets every filter to its starting state and empties the results. A running search is
        /// not stopped and keeps adding results.
        /// </summary>
        [RelayCommand]
        public void ClearFilterCommand()
        {
            From = string.Empty;
            To = string.Empty;
            Subject = string.Empty;
            HasWords = string.Empty;
            StartDate = null;
            EndDate = null;
            FilteredMessages.Clear();
            IsHasAttachmentChecked = false;
            IsAllChecked = true;
            IsReadChecked = false;
            IsUnreadChecked = false;
            SelectAll = false;
            IsCountVisible = false;
        }

        [RelayCommand]
        public void StopCommand()
        {
            // cts is only assigned when a search starts, so before the first search there is no
            // source to cancel and Stop does nothing.
            cts?.Cancel();
        }

        /// <summary>
        /// True when the node or any descendant is checked; the search is depth-first and stops at
        /// the first hit.
        /// </summary>
        public bool IsNodeChecked(TreeNode node) => node.IsChecked || node.Nodes.Any(IsNodeChecked);

        /// <summary>
        /// Same test over a whole collection; an empty collection gives false.
        /// </summary>
        public bool IsAnyNodeChecked(ObservableCollection<TreeNode> nodes) => nodes.Any(node => node.IsChecked || IsAnyNodeChecked(node.Nodes));

        /// <summary>
        /// Builds one library query from the same fields IsMatches reads, and returns null when no
        /// field is set. Lists are split as in IsMatches: "a@x; b@y;" becomes "a@x" and "b@y", and
        /// the terms within each list are joined with Or.
        /// </summary>
        public MailQuery CreateCombinedQuery()
        {
            var fromEmails = !string.IsNullOrEmpty(From)
                ? From.Trim(';', ' ').Split(';', StringSplitOptions.TrimEntries)
                : Array.Empty<string>();
            var toEmails = !string.IsNullOrEmpty(To)
                ? To.Trim(';', ' ').Split(';', StringSplitOptions.TrimEntries)
                : Array.Empty<string>();
            // Split on commas without trimming entries, so "foo, bar" yields "foo" and " bar", the
            // second keeping its leading space.
            var hasWordsTerms = !string.IsNullOrEmpty(HasWords)
                ? HasWords.Trim(',', ' ', ';').Split(',')
                : Array.Empty<string>();

            PersonalStorageQueryBuilder builder = new PersonalStorageQueryBuilder();
            bool hasFilters = false;

            if (fromEmails != null && fromEmails.Length > 0)
            {
                hasFilters = true;
                MailQuery fromQuery = builder.From.Contains(fromEmails[0], true);
                for (int i = 1; i < fromEmails.Length; i++)
                {
                    MailQuery emailQuery = builder.From.Contains(fromEmails[i], true);
                    fromQuery = builder.Or(fromQuery, emailQuery);
                }
            }

            if (toEmails != null && toEmails.Length > 0)
            {
                hasFilters = true;
                MailQuery toQuery = builder.To.Contains(toEmails[0], true);
                for (int i = 1; i < toEmails.Length; i++)
                {
                    MailQuery emailQuery = builder.To.Contains(toEmails[i], true);
                    toQuery = builder.Or(toQuery, emailQuery);
                }
            }

            if (hasWordsTerms != null && hasWordsTerms.Length > 0)
            {
                hasFilters = true;
                MailQuery wordsQuery = builder.Text.Contains(hasWordsTerms[0], true);
                for (int i = 1; i < hasWordsTerms.Length; i++)
                {
                    MailQuery wordQuery = builder.Text.Contains(hasWordsTerms[i], true);
                    wordsQuery = builder.Or(wordsQuery, wordQuery);
                }
            }

            if (!string.IsNullOrWhiteSpace(Subject))
            {
                hasFilters = true;
                builder.Subject.Contains(Subject, true);
            }

            if (IsHasAttachmentChecked)
            {
                hasFilters = true;
                builder.HasFlags(MapiMessageFlags.MSGFLAG_HASATTACH);
            }

            if (IsReadChecked)
            {
                hasFilters = true;
                builder.HasFlags(MapiMessageFlags.MSGFLAG_READ);
            }

            if (IsUnreadChecked)
            {
                hasFilters = true;
                builder.HasNoFlags(MapiMessageFlags.MSGFLAG_READ);
            }

            if (!hasFilters)
                return null;

            return builder.GetQuery();
        }

        /// <summary>
        /// Combines every filter that is set with AND; an empty field adds no condition, so with
        /// nothing set every message matches. Each check runs even after an earlier one fails. Text
        /// tests are case-insensitive substring searches, so "example.com" in From matches any
        /// sender at that domain.
        /// </summary>
        public bool IsMatches(MapiMessage message)
        {
            bool isMatch = true;

            if (!string.IsNullOrEmpty(From))
            {
                // Each address is trimmed, so "a; b" gives "a" and "b".
                var fromEmails = From.Trim(';', ' ').Split(';', StringSplitOptions.TrimEntries);
                // With From set, a message that has no sender SMTP address never matches.
                var sender = message.SentRepresentingSmtpAddress;
                if (!string.IsNullOrEmpty(sender))
                {
                    isMatch &= fromEmails.Any(addr => sender.Contains(addr, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    isMatch = false;
                }
            }

            if (!string.IsNullOrEmpty(To))
            {
                // A value of only spaces or semicolons trims to a single empty entry, and every
                // string contains the empty string, so it matches any message with a To address.
                var toEmails = To.Trim(';', ' ').Split(';', StringSplitOptions.TrimEntries);
                // Every To recipient is compared: their addresses are joined by ';', which no To
                // value holds, so a value matches within one address.
                var recipients = message.Recipients != null && message.Recipients.Count > 0 ? string.Join(";", message.Recipients.Where(r => r.RecipientType == MapiRecipientType.MAPI_TO).Select(r => r.EmailAddress)) : null;
                // Only MAPI_TO recipients count: if all recipients are Cc or Bcc, the joined
                // string is empty and the To filter fails.
                if (!string.IsNullOrEmpty(recipients))
                {
                    isMatch &= toEmails.Any(addr => recipients.Contains(addr, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    isMatch = false;
                }
            }

            if (!string.IsNullOrEmpty(HasWords))
            {
                // A value of only commas, spaces or semicolons leaves one empty word, which every
                // non-empty body contains.
                var words = HasWords.Trim(',', ' ', ';').Split(',');
                // Only the plain-text Body is searched, and a message with an empty one fails
                // whenever HasWords is set.
                var body = message.Body;
                if (!string.IsNullOrEmpty(body))
                {
                    isMatch &= words.Any(word => body.Contains(word, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    isMatch = false;
                }
            }

            // A whitespace-only Subject adds no condition, but a set value is compared untrimmed,
            // spaces included.
            if (!string.IsNullOrWhiteSpace(Subject))
            {
                var subject = message.Subject;
                isMatch &= !string.IsNullOrEmpty(subject) && subject.Contains(Subject, StringComparison.OrdinalIgnoreCase);
            }

            if (IsHasAttachmentChecked)
            {
                // A null Attachments collection makes the comparison false, so such a message
                // fails this filter.
                isMatch &= message.Attachments?.Count > 0;
            }

            if (IsReadChecked)
            {
                isMatch &= message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ);
            }

            // If both Read and Unread are checked, no message can pass.
            if (IsUnreadChecked)
            {
                isMatch &= !message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ);
            }

            return isMatch;
        }

        /// <summary>
        /// Generated hook that runs when SelectAll changes. Only results listed at that moment are
        /// set; ones added later keep their own state.
        /// </summary>
        partial void OnSelectAllChanged(bool value)
        {
            foreach (var messageData in FilteredMessages)
            {
                messageData.IsChecked = value;
            }
        }
    }
}
