/// <summary>The log-on to the mailbox of the second upload; it asks what TreeSelectionDialog asks.</summary>
public sealed class FileListDialog : TreeSelectionDialog
{
}
