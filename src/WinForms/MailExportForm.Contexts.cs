using System.IO;

/// <summary>
/// The steps that the conversion thread hands to the UI thread (through Invoke) with the item
/// it is working on.
/// </summary>
public sealed partial class MailExportForm
{
    private sealed partial class NodeContext
    {
        /// <summary>The split of one OLM file's PST begins: as OnSplitStart, naming the file.</summary>
        internal void ShowSplitStart()
        {
            this.Owner.label2.Text = StringDecoder.DecryptString(592791791) + Path.GetFileNameWithoutExtension(this.Node.Name);
            this.Owner.progressBar.Value = 0;
            this.Owner.progressBar.Maximum = this.Owner.progressBarMax;
        }
    }

    private sealed partial class StorageEventContext
    {
        /// <summary>One part of the split PST has been written.</summary>
        internal void ShowProgress()
        {
            this.Owner.label2.Text = Path.GetFileName(this.Args.FileName);
            this.Owner.IncrementProgressBar();
        }
    }

    private sealed partial class OlmFolderContext
    {
        internal void SetProgressRange()
        {
            SetRange(this.Owner, this.Folder.MessageCount, this.Folder.Name);
        }

        internal void StepProgress()
        {
            this.Owner.IncrementProgressBar();
        }

        internal void ResetProgress()
        {
            this.Owner.ResetProgressBar();
        }
    }

    private sealed partial class MessageItemContext
    {
        internal void ShowStatus()
        {
            this.Context.Owner.label2.Text = StringDecoder.DecryptString(592790519) + this.Context.Folder.Name + StringDecoder.DecryptString(592789504) + this.Message.Subject + StringDecoder.DecryptString(592790443);
        }
    }

    private sealed partial class ExchangeFolderContext
    {
        internal void StepProgress()
        {
            this.Owner.IncrementProgressBar();
        }

        internal void ResetProgress()
        {
            this.Owner.ResetProgressBar();
        }
    }

    private sealed partial class ExchangeTargetContext
    {
        internal void ShowStatus()
        {
            this.Context.Owner.label2.Text = StringDecoder.DecryptString(592790480) + this.FolderName + StringDecoder.DecryptString(592790443);
        }

        internal void SetProgressRange()
        {
            SetRange(this.Context.Owner, this.Context.Folder.MessageCount, this.FolderName);
        }
    }

    private sealed partial class MessageActionContext
    {
        internal void ShowStatus()
        {
            this.Context.Context.Owner.label2.Text = StringDecoder.DecryptString(592790519) + this.Context.FolderName + StringDecoder.DecryptString(592789504) + this.Message.Subject + StringDecoder.DecryptString(592790443);
        }
    }

    /// <summary>The bar's range for one folder (20 at most on a trial), as the folder loops set it.</summary>
    private static void SetRange(MailExportForm owner, int messageCount, string folderName)
    {
        owner.progressBar.Maximum = owner.isTrial && messageCount > 20 ? 20 : messageCount;
        owner.progressBar.Value = 0;
        owner.label2.Text = StringDecoder.DecryptString(592789526) + folderName + StringDecoder.DecryptString(592790443);
    }
}
