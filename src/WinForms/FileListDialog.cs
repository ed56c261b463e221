using Aspose.Email.Clients.Exchange.WebService;

/// <summary>The log-on to the mailbox of the second upload; it asks what TreeSelectionDialog asks.</summary>
public sealed class FileListDialog : TreeSelectionDialog
{
    /// <summary>The connected client, or null before OK.</summary>
    public IEWSClient getTree()
    {
        return this.GetMailboxesTreeView();
    }
}
