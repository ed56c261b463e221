/*
 * Drives the mail view for OLM archives: each opened archive adds a folder tree to Nodes, and
 * choosing a folder reloads its messages page by page into FilteredMessages. FilterMessages resets
 * the paging position in LoadIndex and calls LoadMoreCommand. That command reopens the archive
 * file of the selected node on every page, finds the folder by name, applies FilterQuery and adds
 * MessageInfo items on the UI thread. The selected message feeds both the attachment list and a
 * WebView bound through a theme converter.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Threading;
using AvaloniaWebView;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DorneRex.Helpers;
using DorneRex.Models;
using DorneRex.Services;
using DorneRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebViewCore.Events;

namespace DorneRex.ViewModels;

public partial class MailViewModel : ViewModelBase
{
    private readonly IPSTDataService _pstDataService;
    public readonly ISettingsService _settingsService;

    [ObservableProperty] 
    private bool _isDemo;

    [ObservableProperty]
    public bool _hasMessages;

    [ObservableProperty]
    private bool _isFoldersPaneOpen = true;

    [ObservableProperty]
    private bool _isFileLoaded;

    [ObservableProperty]
    private TreeNode _selectedNode = null!;

    [ObservableProperty]
    private MessageInfo _selectedMessage = null!;

    /// <summary>
    /// Gives each sender address a colour for the current theme; OnThemeChanged updates its theme
    /// and reapplies the colours.
    /// </summary>
    [ObservableProperty]
    private EmailColorMapper _colorMapper = new();

    [ObservableProperty] 
    private WebView _mailViewer = null!;

    /// <summary>
    /// Holds the attachments of SelectedMessage, refilled each time the selection changes.
    /// </summary>
    public ObservableCollection<MapiAttachment> Attachments { get; set; } = new();
    public ObservableCollection<TreeNode> Nodes { get; set; } = new();
    public ObservableCollection<MessageInfo> Messages { get; set; } = new();
    public ObservableCollection<MessageInfo> FilteredMessages { get; set; } = new();

    /// <summary>
    /// Counts message headers already examined in the selected folder, so the next page starts
    /// after them; FilterMessages sets it back to zero.
    /// </summary>
    public int LoadIndex { get; set; } = 0;

    /// <summary>
    /// One slot, so only one FilterMessages run can clear and refill the lists at a time.
    /// </summary>
    private readonly SemaphoreSlim _filterGate = new(1, 1);

    [ObservableProperty]
    private string _filterText = "";

    [ObservableProperty]
    private bool _filterRead;

    [ObservableProperty]
    private bool _filterUnread;

    [ObservableProperty]
    private bool _filterHasAttachments;

    [ObservableProperty]
    private bool _isReadChecked;

    [ObservableProperty]
    private bool _isUnreadChecked;

    [ObservableProperty]
    private bool _isHasAttachmentsChecked;

    public MailViewModel(IPSTDataService pstDataService, ISettingsService settingsService)
    {
        _pstDataService = pstDataService;
        _settingsService = settingsService;
        Application.Current!.ActualThemeVariantChanged += OnThemeChanged;
        // IsFileLoaded stays true exactly while at least one archive tree is in Nodes.
        Nodes.CollectionChanged += (s, e) => IsFileLoaded = Nodes.Count > 0;
        InitializeMailViewer();
    }
    public void InitializeMailViewer()
    {
        MailViewer = new WebView();
        // The binding names no source, so it reads SelectedMessage from the WebView's data context
        // and turns it into HTML through the application resource MailBodyThemeConverter.
        var bodyBinding = new Avalonia.Data.Binding
        {
            Path = nameof(SelectedMessage),
            Converter = (IValueConverter)Application.Current!.FindResource("MailBodyThemeConverter")!
        };
        MailViewer.Bind(WebView.HtmlContentProperty, bodyBinding);
        // Lets links clicked in a mail body be intercepted before the viewer loads them.
        MailViewer.NavigationStarting += OnNavigationStarting;
    }
    private void OnThemeChanged(object? sender, EventArgs e)
    {
        // Update ColorMapper with the new theme
        ColorMapper.CurrentTheme = Application.Current!.ActualThemeVariant;
        // Colours are reassigned on the UI thread because the items are bound to the list.
        Dispatcher.UIThread.Post(() =>
        {
            foreach (var message in FilteredMessages)
            {
                message.RandomColor = ColorMapper.GetColorForEmail(message.SenderEmail);
            }
            if (SelectedMessage is not null)
            {
                // Raising the change again makes the body binding rerun its converter, so the open
                // mail is redrawn in the new theme.
                OnPropertyChanged(nameof(SelectedMessage));
            }
        });
    }

    partial void OnFilterTextChanged(string value)
    {
        FilterMessages();
    }

    /// <summary>
    /// Every folder change, including clearing it to null, restarts paging from the first message.
    /// </summary>
    partial void OnSelectedNodeChanged(TreeNode value) => FilterMessagesCommand.Execute(null);

    partial void OnSelectedMessageChanged(MessageInfo value)
    {
        Attachments.Clear();
        // A null selection leaves the attachment list empty.
        foreach (var attachment in value?.Attachments ?? new())
            Attachments.Add(attachment);
    }

    partial void OnIsReadCheckedChanged(bool value)
    {
        // Keeps Read and Unread from being checked together; only the check states change here,
        // and the list is filtered again on the next FilterMessages run.
        if (value && IsUnreadChecked)
            IsUnreadChecked = false;
    }

    partial void OnIsUnreadCheckedChanged(bool value)
    {
        if (value && IsReadChecked)
            IsReadChecked = false;
    }

    [RelayCommand]
    public async Task SearchMessagesAsync(object sender)
    {
        var window = new SearchMailWindow { DataContext = new SearchMailViewModel(Nodes) };
        // A window sender makes the search dialog modal to that window; any other sender opens it
        // as a free window.
        if (sender is Window owner)
            await window.ShowDialog(owner);
        else
            window.Show();
    }

    [RelayCommand]
    public async Task ClearFiltersCommand(object sender)
    {
        // Setting FilterText already starts a filter run through OnFilterTextChanged; the run
        // below waits on the gate and then filters with all checks cleared.
        FilterText = "";
        IsReadChecked = false;
        IsUnreadChecked = false;
        IsHasAttachmentsChecked = false;
        await FilterMessages();
    }

    [RelayCommand]
    public async Task LoadMoreCommand()
    {
        if (SelectedNode is not null && !string.IsNullOrEmpty(SelectedNode.Name))
        {
            try
            {
                // Load OLM storage; an archive moved away since it was opened lists nothing.
                using var stream = new FileStream(SelectedNode.File, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Parsing runs off the UI thread; the storage and its stream are disposed when
                // this method returns, so each page opens the file again.
                using var OLM = await Task.Run(() => OlmStorage.FromStream(stream));

                // Get the folder from OLM
                var folder = await GetFolder(SelectedNode.Name, OLM);

                if (folder is not null)
                {
                    // If there are filters, load the remaining messages and apply filtering
                    if (IsReadChecked || IsHasAttachmentsChecked || IsUnreadChecked || !string.IsNullOrEmpty(FilterText))
                    {
                        // Load all message headers in the background thread
                        var messageHeaders = await Task.Run(() => folder.EnumerateMessages().Skip(LoadIndex).ToList());
                        if (messageHeaders.Count > 0)
                        {
                            int count = 0;
                            foreach (var message in messageHeaders)
                            {
                                // Breaks before LoadIndex moves, so the next page starts at the
                                // first header not yet examined.
                                if (count >= 20) break;
                                var mapiMessage = await Task.Run(() => PSTHelper.ExtractMessage(OLM, message.EntryId));
                                if (mapiMessage is not null && FilterQuery(mapiMessage))
                                {
                                    // Update UI with filtered messages
                                    await Dispatcher.UIThread.InvokeAsync(async () =>
                                    {
                                        FilteredMessages.Add(await MessageInfo.FromMapiMessageAsync(mapiMessage, message.EntryId, ColorMapper));
                                    }, DispatcherPriority.Background);
                                    count++;
                                }
                                // Non-matching and unreadable headers still count, so they are not
                                // read again on the next page.
                                LoadIndex++;
                            }
                        }
                    }
                    else
                    {
                        // No filters applied, load a batch of messages
                        int loadCount = Math.Min(20, Math.Min(folder.MessageCount - LoadIndex, folder.MessageCount));
                        if (loadCount > 0 && loadCount <= folder.MessageCount)
                        {
                            // Load the batch of message headers in the background
                            var messageHeaders = await Task.Run(() => folder.EnumerateMessages().Skip(LoadIndex).Take(loadCount).ToList());
                            foreach (var message in messageHeaders)
                            {
                                var mapiMessage = await Task.Run(() => PSTHelper.ExtractMessage(OLM, message.EntryId));
                                // A message that cannot be extracted is skipped, but LoadIndex
                                // still moves past it below.
                                if (mapiMessage is null) continue;
                                // Update UI with loaded messages
                                await Dispatcher.UIThread.InvokeAsync(async () =>
                                {
                                    FilteredMessages.Add(await MessageInfo.FromMapiMessageAsync(mapiMessage, message.EntryId, ColorMapper));
                                }, DispatcherPriority.Background);
                            }
                            // Advances by the whole batch size, not by the number of messages
                            // added.
                            LoadIndex += loadCount;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    [RelayCommand]
    public async Task RemoveCommand(TreeNode rootNode)
    {
        if (rootNode is not null)
        {
            Nodes.Remove(rootNode);
            // The removed archive's messages leave the list with it.
            if (SelectedNode?.File == rootNode.File)
                SelectedNode = null!;
        }
    }

    public async Task PopulateTree(string filePath)
    {
        // The folder list from the data service is passed to PSTHelper to build the root node of
        // this archive.
        var folders = await _pstDataService.GetEmailFoldersAsync(filePath);
        // PopulateTreeAsync may return null, and then nothing is added; the first child of the root
        // is selected only when one exists.
        var rootNode = await PSTHelper.PopulateTreeAsync(filePath, folders); 
        if (rootNode is not null) Nodes.Add(rootNode);
        if (rootNode?.Nodes.Count > 0)
            SelectedNode = rootNode.Nodes[0];
    }

    [RelayCommand]
    public async Task FilterMessages()
    {
        // One run at a time: each keystroke in the filter box starts one, and runs that overlap
        // would mix their pages into the list.
        await _filterGate.WaitAsync();
        try
        {
        // Paging restarts from the first message of the selected folder.
        LoadIndex = 0;
        Messages.Clear();
        FilteredMessages.Clear();
        await LoadMoreCommand();
        HasMessages = FilteredMessages.Count > 0;
        if (HasMessages)
            SelectedMessage = FilteredMessages.First();
        }
        finally
        {
            _filterGate.Release();
        }
    }

    private async void OnNavigationStarting(object? sender, WebViewUrlLoadingEventArg e)
    {
        if (e.RawArgs is not null)
        {
            // Use reflection to get the IsUserInitiated property
            var isUserInitiated = false;
            var type = e.RawArgs.GetType();
            // The raw argument type depends on the WebView backend, so the property is looked up
            // by name; when it is absent the navigation counts as not user initiated and goes
            // ahead.
            if (type.GetProperty("IsUserInitiated") is not null)
            {
                isUserInitiated = (bool)type.GetProperty("IsUserInitiated")!.GetValue(e.RawArgs)!;
            }

            if (isUserInitiated)
            {
                // Clicked links never load inside the viewer; the URL is passed to
                // FileHelper.OpenUrl instead.
                e.Cancel = true;
                await FileHelper.OpenUrl(e.Url.ToString());
            }
        }
    }

    public void Dispose()
    {
        // The application object outlives this view model, so without this the theme handler would
        // keep running for it.
        Application.Current!.ActualThemeVariantChanged -= OnThemeChanged;
    }

    private bool FilterQuery(MapiMessage message)
    {
        var hasQuery = !string.IsNullOrEmpty(FilterText);
        // Matches text in sender name, sender address, To, Subject, Cc or Bcc, ignoring case; for
        // example "smith" matches the sender name "Anna Smith".
        var matchesQuery = !hasQuery || 
                           message.SenderName?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true ||
                           message.SenderEmailAddress?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true ||
                           message.DisplayTo?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true ||
                           message.Subject?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true ||
                           message.DisplayCc?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true ||
                           message.DisplayBcc?.Contains(FilterText, StringComparison.OrdinalIgnoreCase) == true;

        if (hasQuery && !matchesQuery)
            return false;

        // Inline attachments such as embedded images do not count; at least one non-inline
        // attachment is needed.
        var hasAttachments = !IsHasAttachmentsChecked || message.Attachments.Any(a => a.IsInline != true);

        if (IsHasAttachmentsChecked && !hasAttachments)
            return false;

        if (IsReadChecked || IsUnreadChecked)
        {
            var isRead = message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ);
            // Example: with only Unread checked, a message with MSGFLAG_READ set fails here and is
            // left out.
            if (!(IsReadChecked && isRead || IsUnreadChecked && !isRead))
                return false;
        }

        return true;
    }

    private async Task<OlmFolder?> GetFolder(string selectedName, OlmStorage OLM)
    {
        if (string.IsNullOrEmpty(selectedName)) return null;
        if (OLM is null) return null;

        var folders = OLM.GetFolders();
        if (folders is not null)
        {
            foreach (var folder in folders)
            {
                // Top-level folders are searched in order and the first depth-first name match
                // wins, so with duplicate names only the first such folder can be shown.
                var foundFolder = await Task.Run(() => FindSubFolderByName(folder, selectedName)); // Execute in background
                if (foundFolder is not null)
                    return foundFolder;
            }
        }
        return null;
    }
    private OlmFolder? FindSubFolderByName(OlmFolder folder, string selectedName)
    {
        if (folder is null) return null;

        // Names are compared exactly, with case, against the name stored in the tree node.
        if (folder.Name == selectedName)
            return folder;

        // Searches depth first, checking each folder before its subfolders, and stops at the first
        // match.
        foreach (var subFolder in folder.SubFolders)
        {
            var foundFolder = FindSubFolderByName(subFolder, selectedName);
            if (foundFolder is not null)
                return foundFolder;
        }
        return null;
    }
}
