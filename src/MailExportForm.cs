/*
 * Shows a small progress window while a background thread copies the checked folders of one or
 * more OLM archives into PST files, into an Exchange mailbox through an IEWSClient, or into mbox,
 * single message, vCard, CSV or iCalendar files. One of three constructors stores the job settings
 * and a cloned copy of the caller's folder tree. Loading the form starts ConvertEmails on its own
 * thread, which picks a branch from saveType and walks the tree through recursive per-folder
 * methods. The worker changes controls only through Invoke, so each status or progress step waits
 * for the UI thread. The tree walks share the isChecked flag, which each caller clears before
 * calling CheckCheckedValue. Pause, resume, cancel, window closing and network changes suspend,
 * resume or abort that same thread, and every log append, from any thread, is made under logLock.
 */
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Olm;
using Aspose.Email.Storage.Pst;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Progress form that runs the export of the selected OLM folders.
/// </summary>
public sealed partial class MailExportForm : Form
{
    #region Fields

    /// <summary>
    /// Output folder for file and PST exports. Most file branches make a subfolder in it named
    /// after each archive's file name, and split PST parts are written straight into it.
    /// </summary>
    private string destFolderPath;
    /// <summary>
    /// Picks one of the name patterns in SaveMessageByNameFormat. A value that matches none of them
    /// falls back to the subject-then-delivery-time pattern.
    /// </summary>
    private string fileNameFormat;
    /// <summary>
    /// Compared in ConvertEmails with strings from StringDecoder to choose the branch, and passed
    /// on to SaveMessage, where the same value also chooses the file format of single message
    /// files.
    /// </summary>
    private string saveType;
    /// <summary>
    /// When true, only items whose day falls between fromDate and toDate, both ends included, are
    /// written or uploaded. Skipped items still step the progress bar, because the step follows the
    /// filter test whatever its outcome.
    /// </summary>
    private bool dateFilter;
    /// <summary>
    /// Only the Date part of this and toDate is compared anywhere, so the time of day they carry
    /// has no effect.
    /// </summary>
    private DateTime fromDate;
    private DateTime toDate;
    /// <summary>
    /// Caps each folder at 20 items: every item loop breaks once its count reaches 20, and progress
    /// maxima are clamped to 20 to match.
    /// </summary>
    private bool isTrial;
    private bool pstSplit;
    /// <summary>
    /// Multiplied by 1,000,000 or by 1,000,000,000, depending on splitUnit, to give the byte size
    /// handed to SplitInto. The decimal product is truncated by the cast to long.
    /// </summary>
    private decimal splitSize;
    private string splitUnit;
    /// <summary>
    /// For Exchange uploads, picks the base folder: true builds under the mailbox root, false under
    /// the inbox. True with an empty newFolderName sends items to the mailbox's own well-known
    /// folders instead.
    /// </summary>
    private bool intoOwnFolders;
    /// <summary>
    /// Optional extra folder level for Exchange uploads, created once under the base folder and
    /// reused on later runs because each level is looked up before it is created.
    /// </summary>
    private string newFolderName;
    private bool enableLog;
    /// <summary>
    /// After construction with logging on, this holds the full path of the log text file, not the
    /// folder the caller passed in.
    /// </summary>
    private string logFilePath;
    /// <summary>
    /// When this or convertContacts is set, the Exchange branch uploads only contact and/or
    /// calendar folders, found by name, and skips the mail upload entirely.
    /// </summary>
    private bool convertCalendar;
    private bool convertContacts;
    private string folderType;
    /// <summary>
    /// For PST output, true merges every checked archive into one PST with one top folder per
    /// archive; false writes a separate PST for each checked archive.
    /// </summary>
    private bool singlePst;

    //for thread
    private Thread conversionThread;

    // Exchange API
    private IEWSClient exchangeClientAPI;

    /// <summary>
    /// Its Text doubles as the paused/running state that StopButton_Click branches on; NetworkCheck
    /// keeps that text in step with the thread.
    /// </summary>
    private System.Windows.Forms.Button stopButton;
    /// <summary>
    /// Status line for the current folder and message subject; it is only written on the UI thread,
    /// through Invoke from the worker.
    /// </summary>
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button cancelButton;
    /// <summary>
    /// Maximum is set per folder to its item count, capped at 20 in trial mode, and
    /// IncrementProgressBar never lets Value pass it.
    /// </summary>
    private System.Windows.Forms.ProgressBar progressBar;

    // UI related variables
    private TreeView treeViewFolders = new TreeView();
    /// <summary>
    /// Scratch result of CheckCheckedValue, shared by every tree walk on the worker thread.
    /// CheckCheckedValue only ever sets it to true, so each caller clears it right before the call,
    /// and any recursive call in between overwrites it, which is why the value is read immediately
    /// after.
    /// </summary>
    private bool isChecked = false;

    //Pro-Bar variable
    private int progressBarMax = 0;
    /// <summary>
    /// Set by the Exchange mail branch when the inbox lookup returns null or throws, after the
    /// settings dialog has been shown.
    /// </summary>
    public bool SettingsRequested = false;

    //invalid character used to replace
    private char[] illegalCharacters = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };

    /// <summary>
    /// Shown modally from the conversion thread itself when the inbox folder cannot be read.
    /// </summary>
    private SettingsDialog settingsDialog = new SettingsDialog();
    // Held while the log file is written, by the conversion thread and by the buttons alike.
    private readonly object logLock = new object();
    /// <summary>
    /// Designer container released in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion Fields

    #region Init

    /// <summary>
    /// Initializes a new instance of the form for conversions into PST files.
    /// </summary>
    public MailExportForm(TreeView treeViewFolders, string destFolderPath, string saveType, decimal splitSize, string splitUnit, bool dateFilter, DateTime fromDate, DateTime toDate, string folderType, bool singlePst, bool enableLog, string logFilePath, bool pstSplit, bool isTrial)
    {
        this.InitializeComponent();
        // Works on a cloned copy of the first root node, so the worker reads its own tree instead
        // of the caller's control. The caller's tree needs at least one root node; its children
        // each stand for one OLM archive, with the archive's file path in Name, and their own
        // children carry OlmFolder tags.
        this.treeViewFolders.Nodes.Add((TreeNode)treeViewFolders.Nodes[0].Clone());
        this.destFolderPath = destFolderPath;
        this.saveType = saveType;
        this.pstSplit = pstSplit;
        this.splitSize = splitSize;
        this.splitUnit = splitUnit;
        this.dateFilter = dateFilter;
        this.fromDate = fromDate;
        this.toDate = toDate;
        this.folderType = folderType;
        this.singlePst = singlePst;
        this.isTrial = isTrial;
        this.enableLog = enableLog;
        this.logFilePath = logFilePath;
        if (this.enableLog == true)
        {
            // The logs subfolder is made under the chosen path before the file name is built;
            // CreateDirectory returns without error when the folder already exists.
            Directory.CreateDirectory(this.logFilePath + "\\NordeLix_Logs");
            // The log name carries only the time of day with colons removed: a long time string of
            // 14:05:09 gives Log_140509.txt. In cultures whose long time ends in an AM/PM marker,
            // that marker and the space before it remain in the name.
            this.logFilePath = this.logFilePath + "\\NordeLix_Logs" + "\\Log_" + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".txt";
        }

        // NetworkChange's event is static, so this subscription keeps the form reachable until
        // Dispose removes it. NetworkCheck reads conversionThread, which is only assigned once the
        // form has loaded.
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkCheck);
    }

    /// <summary>
    /// Initializes a new instance of the form for uploads to an Exchange mailbox.
    /// </summary>
    public MailExportForm(IEWSClient exchangeClientAPI, TreeView treeViewFolders, string saveType, bool intoOwnFolders, string newFolderName, bool dateFilter, DateTime fromDate, DateTime toDate, bool enableLog, string logFilePath, bool convertContacts, bool convertCalendar, string folderType, bool isTrial)
    {
        this.InitializeComponent();
        // Same cloned tree as the PST constructor; here each archive node's folder children are
        // read by the mail upload loops in ConvertEmails.
        this.treeViewFolders.Nodes.Add((TreeNode)treeViewFolders.Nodes[0].Clone());
        // Stored through the setter; the upload methods read the field on every call, and some
        // hand it on through GetExchangeClient.
        this.SetExchangeClient(exchangeClientAPI);
        this.saveType = saveType;
        this.intoOwnFolders = intoOwnFolders;
        this.newFolderName = newFolderName;
        this.dateFilter = dateFilter;
        this.fromDate = fromDate;
        this.toDate = toDate;
        this.folderType = folderType;
        this.isTrial = isTrial;
        this.enableLog = enableLog;
        this.logFilePath = logFilePath;
        this.convertContacts = convertContacts;
        this.convertCalendar = convertCalendar;
        // Every later test of the folder name compares with string.Empty, so a null from the
        // caller is turned into the empty string here.
        this.newFolderName = this.newFolderName == null ? string.Empty : this.newFolderName;
        if (this.enableLog == true)
        {
            // Same log folder and time-of-day file name as in the PST constructor.
            Directory.CreateDirectory(this.logFilePath + "\\NordeLix_Logs");
            this.logFilePath = this.logFilePath + "\\NordeLix_Logs" + "\\Log_" + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".txt";
        }

        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkCheck);
    }

    /// <summary>
    /// Initializes a new instance of the form for exports into files.
    /// </summary>
    public MailExportForm(TreeView treeViewFolders, string fileNameFormat, string destFolderPath, string saveType, bool dateFilter, DateTime fromDate, DateTime toDate, string folderType, bool enableLog, string logFilePath, bool isTrial)
    {
        this.InitializeComponent();
        // Same cloned tree; the file export branches read it the same way as the PST branch.
        this.treeViewFolders.Nodes.Add((TreeNode)treeViewFolders.Nodes[0].Clone());
        // Only this constructor sets fileNameFormat, which SaveMessageByNameFormat reads for
        // single message files.
        this.fileNameFormat = fileNameFormat;
        this.destFolderPath = destFolderPath;
        this.saveType = saveType;
        this.dateFilter = dateFilter;
        this.fromDate = fromDate;
        this.toDate = toDate;
        this.folderType = folderType;
        this.isTrial = isTrial;
        this.enableLog = enableLog;
        this.logFilePath = logFilePath;
        if (this.enableLog == true)
        {
            Directory.CreateDirectory(this.logFilePath + "\\NordeLix_Logs");
            this.logFilePath = this.logFilePath + "\\NordeLix_Logs" + "\\Log_" + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".txt";
        }

        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkCheck);
    }

    #endregion Init

    #region Methods

    /// <summary>
    /// Used by UploadToExchange and UploadNodeToExchange to hand the client to UploadContacts,
    /// UploadCalendar and UploadSubCalendar.
    /// </summary>
    public IEWSClient GetExchangeClient()
    {
        return this.exchangeClientAPI;
    }

    /// <summary>
    /// Called by the Exchange constructor. Since the worker reads the field each time, a
    /// replacement made during a run is seen by its later calls.
    /// </summary>
    public void SetExchangeClient(IEWSClient exchangeClientAPI)
    {
        this.exchangeClientAPI = exchangeClientAPI;
    }

    /// <summary>
    /// Starts the conversion thread when the form is loaded.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e)
    {
        // The whole conversion runs on this foreground thread. Keeping it in a field lets the
        // pause, cancel, close and network handlers suspend, resume or abort it.
        this.conversionThread = new Thread(new ThreadStart(this.ConvertEmails));
        this.conversionThread.Start();
    }

    /// <summary>
    /// Suspends or resumes the conversion on the network change event.
    /// </summary>
    private void NetworkCheck(object sender, NetworkAvailabilityEventArgs e)
    {
        // NetworkChange raises this event on a thread other than the UI thread, so every control
        // change below goes through Invoke.
        bool isOnline = e.IsAvailable;
        // Only a suspended conversion is resumed, and only a running one is paused.
        if (isOnline ? (this.conversionThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) == 0 : !this.conversionThread.IsAlive)
            return;
        // Example: the network drops while the worker runs, so IsAlive is true and the thread is
        // paused; when the network returns the thread reports Suspended and is resumed; a further
        // up event finds no suspend flag and returns at the test above.
        if (isOnline)
        {
            // The button text is set back first, so that StopButton_Click, which reads it, treats
            // the conversion as running again.
            this.Invoke(new MethodInvoker(this.ShowConversionRunning));
            this.conversionThread.Resume();
            if (this.enableLog == true)
            {
                lock (this.logLock)
                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " Network Available.");
                }
            }
        }
        else
        {
            // Switching the button to its paused label makes the next click on it resume the
            // thread instead of suspending it a second time.
            this.Invoke(new MethodInvoker(this.ShowConversionPaused));
            if (this.enableLog == true)
            {
                lock (this.logLock)
                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " Network Unavailable.");
                }
            }
            // Paused after the log is written, as the Pause button does, so that the thread is not
            // paused while it holds the log.
            this.conversionThread.Suspend();

            // The message box is shown on the event thread after the worker is suspended, so it
            // blocks only this handler and not the UI thread.
            MessageBox.Show("Network Unavailable !!! Converison will continue when Network is available.", "Network", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Main method which converts the OLM files.
    /// </summary>
    private void ConvertEmails()
    {
        // The log is written under logLock even here, since a pause or network handler may be
        // appending at the same moment.
        if (this.enableLog == true)
        {
            lock (this.logLock)
            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
            {
                writer.WriteLine(DateTime.Now.ToString() + " " + "Conversion Start");
            }
        }

        // PST branch: the items of checked folders are copied into PersonalStorage files created
        // in destFolderPath, and each PST can then be split into parts.
        if (this.saveType == StringDecoder.DecryptString(592796590))
        {
            if (this.singlePst == true)
            {
                // One Unicode PST for all archives, named from a fixed prefix and the colon-free
                // time of day; the using block keeps it open through the split below.
                using (PersonalStorage pst = PersonalStorage.Create(this.destFolderPath + "\\MD_PST_" + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".pst", FileFormatVersion.Unicode))
                {
                    pst.Store.ChangeDisplayName("Converted Mailbox");
                    // Running total of the sizes of the archives opened, used only to size the
                    // split progress bar.
                    long tempFileSize = 0;
                    foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                    {
                        // Cleared before each CheckCheckedValue call because that method never
                        // resets the flag; an archive node with nothing checked at any depth is
                        // skipped without being opened.
                        this.isChecked = false;
                        this.CheckCheckedValue(rootNode);
                        if (this.isChecked)
                        {
                            // The archive node's Name holds the archive's file path; the finally
                            // block disposes the OlmStorage even when copying throws.
                            OlmStorage olmFile = new OlmStorage(rootNode.Name);
                            try
                            {
                                tempFileSize = tempFileSize + new FileInfo(rootNode.Name).Length;
                                // Each archive gets a top-level folder named after its file name
                                // without extension, and its folder nodes are copied beneath it.
                                FolderInfo archiveFolder = pst.RootFolder.AddSubFolder(Path.GetFileNameWithoutExtension(rootNode.Name));

                                foreach (TreeNode subNode in rootNode.Nodes)
                                {
                                    // Every child node is passed in, checked or not: ParseOlmToPst
                                    // decides itself whether to copy a node or only walk past it.
                                    this.ParseOlmToPst(olmFile, pst, subNode, archiveFolder);
                                }
                            }
                            finally
                            {
                                olmFile.Dispose();
                            }
                        }
                    }

                    // Splitting runs after all archives are copied, while the PST is still open
                    // inside its using block.
                    if (this.pstSplit == true)
                    {
                        try
                        {
                            if (this.enableLog == true)
                            {
                                lock (this.logLock)
                                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now.ToString() + " " + "Conversion Start");
                                }
                            }

                            // Runs OnSplitStart on the UI thread to set the status text and reset
                            // the bar before SplitInto starts.
                            this.Invoke(new MethodInvoker(this.OnSplitStart));
                            // Example: splitSize 2.5 gives 2,500,000 bytes when splitUnit equals
                            // the first unit string and 2,500,000,000 otherwise; any fraction of a
                            // byte is dropped by the cast.
                            long filesize = (long)(this.splitUnit == StringDecoder.DecryptString(592803077) ? this.splitSize * 1000000L : this.splitSize * 1000000000L);
                            // Integer division of the archive bytes by the part size, for example
                            // 7,000,000,000 / 2,000,000,000 = 3. A part size that truncates to
                            // zero makes this division throw, and the catch below logs the
                            // message.
                            this.progressBarMax = (int)(tempFileSize / filesize);
                            // The handlers are attached right before SplitInto, so the events it
                            // raises reach this form while it runs on this thread.
                            pst.StorageProcessed += new StorageProcessedEventHandler(this.Pst_StorageProcessed);
                            pst.ItemMoved += new ItemMovedEventHandler(this.Pst_ItemMoved);
                            // The parts go into destFolderPath; the trailing backslash is added
                            // here so the path handed to SplitInto ends in a separator.
                            pst.SplitInto(filesize, this.destFolderPath + "\\");
                            this.Invoke(new MethodInvoker(this.OnSplitEnd));

                            if (this.enableLog == true)
                            {
                                lock (this.logLock)
                                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now.ToString() + " " + "Spliting PST completed successfully.");
                                }
                            }
                        }
                        catch (Exception splitException)
                        {
                            // A failed split is logged with its exception message only, and the
                            // run carries on to the completion step.
                            if (this.enableLog == true)
                            {
                                lock (this.logLock)
                                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now.ToString() + " >> " + splitException.Message);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Separate-PST branch: each checked archive node gets its own PST, filled and, if
                // asked, split before the next archive is opened.
                foreach (TreeNode node in this.treeViewFolders.Nodes[0].Nodes)
                {
                    // The context carries this node and the form to ShowSplitStart, which Invoke
                    // runs later on the UI thread.
                    NodeContext nodeContext = new NodeContext();
                    nodeContext.Owner = this;
                    nodeContext.Node = node;
                    this.isChecked = false;
                    this.CheckCheckedValue(nodeContext.Node);
                    if (this.isChecked)
                    {
                        // The PST is named from the archive's file name, an underscore and the
                        // colon-free time of day.
                        using (PersonalStorage pst = PersonalStorage.Create(this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(nodeContext.Node.Name) + "_" + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".pst", FileFormatVersion.Unicode))
                        {
                            // The store's display name is the archive's file name without
                            // extension.
                            pst.Store.ChangeDisplayName(Path.GetFileNameWithoutExtension(nodeContext.Node.Name));

                            long tempFileSize = 0;
                            OlmStorage olmFile = new OlmStorage(nodeContext.Node.Name);
                            try
                            {
                                // Only this archive's size feeds the split progress bar, where the
                                // single-PST branch sums all archives.
                                tempFileSize = new FileInfo(nodeContext.Node.Name).Length;

                                foreach (TreeNode subNode in nodeContext.Node.Nodes)
                                {
                                    // Folders go straight under the PST root, with no per-archive
                                    // top folder as in the single-PST case.
                                    this.ParseOlmToPst(olmFile, pst, subNode, pst.RootFolder);
                                }
                            }
                            finally
                            {
                                olmFile.Dispose();
                            }

                            // Each PST is split right after it is filled, inside its own using
                            // block, with the same size rule as in the single-PST branch.
                            if (this.pstSplit == true)
                            {
                                try
                                {
                                    if (this.enableLog == true)
                                    {
                                        lock (this.logLock)
                                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                        {
                                            writer.WriteLine(DateTime.Now.ToString() + " " + "Conversion Start");
                                        }
                                    }

                                    // The split start display here goes through the node context,
                                    // where the single-PST branch calls OnSplitStart.
                                    this.Invoke(new MethodInvoker(nodeContext.ShowSplitStart));
                                    long filesize = (long)(this.splitUnit == StringDecoder.DecryptString(592803077) ? this.splitSize * 1000000L : this.splitSize * 1000000000L);
                                    this.progressBarMax = (int)(tempFileSize / filesize);
                                    pst.StorageProcessed += new StorageProcessedEventHandler(this.Pst_StorageProcessed);
                                    pst.ItemMoved += new ItemMovedEventHandler(this.Pst_ItemMoved);
                                    pst.SplitInto(filesize, this.destFolderPath + "\\");
                                    this.Invoke(new MethodInvoker(this.OnSplitEnd));

                                    if (this.enableLog == true)
                                    {
                                        lock (this.logLock)
                                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                        {
                                            writer.WriteLine(DateTime.Now.ToString() + " " + "Spliting PST completed successfully.");
                                        }
                                    }
                                }
                                catch (Exception splitException)
                                {
                                    if (this.enableLog == true)
                                    {
                                        lock (this.logLock)
                                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                        {
                                            writer.WriteLine(DateTime.Now.ToString() + " >> " + splitException.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if ((this.saveType == StringDecoder.DecryptString(592796596)) || (this.saveType == StringDecoder.DecryptString(592795681)))
        {
            // Exchange branch, taken for either of two saveType strings. Contact and calendar
            // folders are found by name inside every archive, while the mail upload below follows
            // the checked tree nodes.
            if (this.convertContacts)
            {
                // Every archive node is opened here whether or not anything under it is checked,
                // and each folder in its FolderHierarchy whose name contains either contact string
                // is uploaded.
                foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                {
                    OlmStorage olmFile = new OlmStorage(rootNode.Name);
                    try
                    {
                        foreach (OlmFolder folderItem in olmFile.FolderHierarchy)
                        {
                            if (folderItem.Name.Contains(StringDecoder.DecryptString(592791077)) || folderItem.Name.Contains(StringDecoder.DecryptString(592791095)))
                            {
                                // rootNode.Text names the per-archive Exchange folder that
                                // UploadContactsFolder makes in every layout except the default
                                // one.
                                this.UploadContactsFolder(folderItem, rootNode.Text, olmFile);
                            }
                        }
                    }
                    finally
                    {
                        olmFile.Dispose();
                    }
                }
            }

            if (this.convertCalendar)
            {
                // Same walk as for contacts, over every archive, for folders whose name contains
                // the calendar string.
                foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                {
                    OlmStorage olmFile = new OlmStorage(rootNode.Name);
                    try
                    {
                        foreach (OlmFolder folderItem in olmFile.FolderHierarchy)
                        {
                            if (folderItem.Name.Contains(StringDecoder.DecryptString(592791106)))
                            {
                                // A null parent makes UploadCalendarFolder pick the top calendar
                                // target itself from intoOwnFolders and newFolderName; its
                                // recursion then passes real parents.
                                this.UploadCalendarFolder(folderItem, rootNode.Text, null, olmFile);
                            }
                        }
                    }
                    finally
                    {
                        olmFile.Dispose();
                    }
                }
            }

            // The mail upload runs only when neither contacts nor calendar upload was requested.
            if (!this.convertContacts && !this.convertCalendar)
            {
                if (this.intoOwnFolders)
                {
                    // intoOwnFolders with no folder name: each checked folder goes to the matching
                    // well-known mailbox folder, or to a new folder under the mailbox root.
                    if (this.newFolderName == string.Empty)
                    {
                        try
                        {
                            // An exception anywhere in this loop, opening an archive included,
                            // ends the whole mail upload with no log entry; the run still goes on
                            // to its completion step.
                            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                            {
                                this.isChecked = false;
                                this.CheckCheckedValue(rootNode);
                                if (this.isChecked)
                                {
                                    foreach (TreeNode subNode in rootNode.Nodes)
                                    {
                                        this.isChecked = false;
                                        this.CheckCheckedValue(subNode);
                                        if (this.isChecked)
                                        {
                                            OlmStorage olmFile = new OlmStorage(subNode.Name);
                                            try
                                            {
                                                // The mailbox root's folder info is passed as
                                                // parent, which lets UploadToExchange tell a
                                                // top-level inbox folder from a nested one by
                                                // comparing URIs.
                                                this.UploadToExchange(olmFile, subNode, this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.RootUri));
                                            }
                                            finally
                                            {
                                                olmFile.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // intoOwnFolders with a folder name: newFolderName under the mailbox
                            // root, then a folder per archive named by its ToolTipText, then the
                            // folder nodes beneath.
                            ExchangeFolderInfo outerFolderInfo = new ExchangeFolderInfo();
                            ExchangeFolderInfo innerFolderInfo = new ExchangeFolderInfo();
                            // FolderExists fills outerFolderInfo when the folder is already there;
                            // only otherwise is it created, so later runs reuse the same folder
                            // instead of adding another.
                            if (!this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName, out outerFolderInfo))
                                outerFolderInfo = this.exchangeClientAPI.CreateFolder(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName);

                            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                            {
                                this.isChecked = false;
                                this.CheckCheckedValue(rootNode);
                                if (this.isChecked)
                                {
                                    // innerFolderInfo is reassigned for each archive, so each
                                    // archive's folder nodes land under that archive's own folder.
                                    if (!this.exchangeClientAPI.FolderExists(outerFolderInfo.Uri, rootNode.ToolTipText, out innerFolderInfo))
                                        innerFolderInfo = this.exchangeClientAPI.CreateFolder(outerFolderInfo.Uri, rootNode.ToolTipText);

                                    foreach (TreeNode subNode in rootNode.Nodes)
                                    {
                                        this.isChecked = false;
                                        this.CheckCheckedValue(subNode);
                                        if (this.isChecked)
                                        {
                                            OlmStorage olmFile = new OlmStorage(subNode.Name);
                                            try
                                            {
                                                // The archive node's Tag is handed down as the root
                                                // OLM folder; the sub-node decides both the target
                                                // folder and the items sent.
                                                this.UploadFolderToExchange((OlmFolder)rootNode.Tag, subNode, innerFolderInfo, olmFile);
                                            }
                                            finally
                                            {
                                                olmFile.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    // Not intoOwnFolders: the inbox is the base folder, read by its well-known
                    // name.
                    if (this.newFolderName == string.Empty)
                    {
                        try
                        {
                            // A null inbox, or any exception in this block, shows the settings
                            // dialog from this thread and sets SettingsRequested; the run is still
                            // reported as complete afterwards.
                            ExchangeFolderInfo outerFolderInfo = this.exchangeClientAPI.GetFolderInfo("inbox");
                            if (outerFolderInfo != null)
                            {
                                foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                                {
                                    this.isChecked = false;
                                    this.CheckCheckedValue(rootNode);
                                    if (this.isChecked)
                                    {
                                        foreach (TreeNode subNode in rootNode.Nodes)
                                        {
                                            this.isChecked = false;
                                            this.CheckCheckedValue(subNode);
                                            if (this.isChecked)
                                            {
                                                OlmStorage olmFile = new OlmStorage(subNode.Name);
                                                try
                                                {
                                                    // With no folder name each checked folder node
                                                    // becomes a folder directly under the inbox; there
                                                    // is no per-archive level in this layout.
                                                    this.UploadFolderToExchange((OlmFolder)rootNode.Tag, subNode, outerFolderInfo, olmFile);
                                                }
                                                finally
                                                {
                                                    olmFile.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                this.settingsDialog.ShowDialog();
                                this.SettingsRequested = true;
                            }
                        }
                        catch (Exception)
                        {
                            this.settingsDialog.ShowDialog();
                            this.SettingsRequested = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Inbox, then newFolderName, then one folder per archive by
                            // ToolTipText, then the folder nodes beneath.
                            ExchangeFolderInfo outerFolderInfo = this.exchangeClientAPI.GetFolderInfo("inbox");
                            ExchangeFolderInfo innerFolderInfo = new ExchangeFolderInfo();
                            ExchangeFolderInfo subFolderInfo = new ExchangeFolderInfo();
                            if (outerFolderInfo != null)
                            {
                                if (!this.exchangeClientAPI.FolderExists(outerFolderInfo.Uri, this.newFolderName, out innerFolderInfo))
                                    innerFolderInfo = this.exchangeClientAPI.CreateFolder(outerFolderInfo.Uri, this.newFolderName);

                                foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
                                {
                                    this.isChecked = false;
                                    this.CheckCheckedValue(rootNode);
                                    if (this.isChecked)
                                    {
                                        // subFolderInfo is looked up or created once per checked
                                        // archive and shared by all of its folder nodes.
                                        if (!this.exchangeClientAPI.FolderExists(innerFolderInfo.Uri, rootNode.ToolTipText, out subFolderInfo))
                                            subFolderInfo = this.exchangeClientAPI.CreateFolder(innerFolderInfo.Uri, rootNode.ToolTipText);

                                        foreach (TreeNode subNode in rootNode.Nodes)
                                        {
                                            this.isChecked = false;
                                            this.CheckCheckedValue(subNode);
                                            if (this.isChecked)
                                            {
                                                OlmStorage olmFile = new OlmStorage(subNode.Name);
                                                try
                                                {
                                                    this.UploadFolderToExchange((OlmFolder)rootNode.Tag, subNode, subFolderInfo, olmFile);
                                                }
                                                finally
                                                {
                                                    olmFile.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same fallback as the layout above when the inbox cannot be read.
                                this.settingsDialog.ShowDialog();
                                this.SettingsRequested = true;
                            }
                        }
                        catch (Exception)
                        {
                            this.settingsDialog.ShowDialog();
                            this.SettingsRequested = true;
                        }
                    }
                }
            }
        }
        else if (this.saveType == StringDecoder.DecryptString(592795818))
        {
            // iCalendar branch: every archive is opened, checked or not, and each folder whose
            // name contains the calendar string is saved below destFolderPath in a folder named
            // after the archive.
            string mboxFile = string.Empty;
            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                OlmStorage olmFile = new OlmStorage(rootNode.Name);
                try
                {
                    // The variable holds a directory here: destFolderPath plus the archive file
                    // name without extension, made before any folder is saved into it.
                    mboxFile = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(mboxFile);

                    foreach (OlmFolder folderItem in olmFile.FolderHierarchy)
                    {
                        if (folderItem.Name.Contains(StringDecoder.DecryptString(592791106)))
                        {
                            this.SaveCalendarItems(folderItem, mboxFile, olmFile);
                        }
                    }
                }
                finally
                {
                    olmFile.Dispose();
                }
            }
        }
        else if (this.saveType == StringDecoder.DecryptString(592795857))
        {
            // vCard branch: the same archive walk as the calendar branch, saving each contact
            // folder found by name as vCard files.
            string mboxFile = string.Empty;
            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                OlmStorage olmFile = new OlmStorage(rootNode.Name);
                try
                {
                    mboxFile = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(mboxFile);

                    foreach (OlmFolder folderItem in olmFile.FolderHierarchy)
                    {
                        if (folderItem.Name.Contains(StringDecoder.DecryptString(592791077)) || folderItem.Name.Contains(StringDecoder.DecryptString(592791095)))
                        {
                            this.SaveContactsAsVcf(folderItem, mboxFile, olmFile);
                        }
                    }
                }
                finally
                {
                    olmFile.Dispose();
                }
            }
        }
        else if (this.saveType == StringDecoder.DecryptString(592795851))
        {
            // CSV branch: the same walk, and every matching contact folder of one archive appends
            // to the same CSV path inside that archive's directory.
            string csvFolder = string.Empty;
            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                OlmStorage olmFile = new OlmStorage(rootNode.Name);
                try
                {
                    csvFolder = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(csvFolder);

                    foreach (OlmFolder folderItem in olmFile.FolderHierarchy)
                    {
                        if (folderItem.Name.Contains(StringDecoder.DecryptString(592791077)) || folderItem.Name.Contains(StringDecoder.DecryptString(592791095)))
                        {
                            this.SaveContactsAsCsv(folderItem, csvFolder, olmFile);
                        }
                    }
                }
                finally
                {
                    olmFile.Dispose();
                }
            }
        }
        else if (this.saveType == StringDecoder.DecryptString(592795763))
        {
            // Single-mbox branch: each checked archive is written into one mbox file holding all
            // of its checked folders.
            string mboxFile = string.Empty;

            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                this.isChecked = false;
                this.CheckCheckedValue(rootNode);
                if (this.isChecked)
                {
                    mboxFile = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(mboxFile);
                    OlmStorage olmFile = new OlmStorage(rootNode.Name);
                    try
                    {
                        // One mbox file per checked archive, named from the archive name and the
                        // colon-free time of day, inside the archive's own directory.
                        string mboxFileName = mboxFile + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name) + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace("\\", string.Empty) + ".mbox";
                        // FileMode.Create replaces a file of the same name; the finally disposes
                        // the stream after the writer's using block has ended.
                        FileStream fsStream = new FileStream(mboxFileName, FileMode.Create, FileAccess.ReadWrite);
                        try
                        {
                            // Every checked folder of the archive, at any depth, is written into
                            // this one writer, so the folder structure is flattened.
                            using (MboxrdStorageWriter writer = new MboxrdStorageWriter(fsStream, false))
                            {
                                foreach (TreeNode subNode in rootNode.Nodes)
                                {
                                    this.isChecked = false;
                                    this.CheckCheckedValue(subNode);
                                    if (this.isChecked)
                                    {
                                        this.WriteMboxFolder(olmFile, subNode, writer);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            fsStream.Dispose();
                        }
                    }
                    finally
                    {
                        olmFile.Dispose();
                    }
                }
            }
        }
        else if (this.saveType == StringDecoder.DecryptString(592795783))
        {
            // Mbox-per-folder branch: each checked folder becomes its own mbox file, with
            // subfolders placed in directories beside it.
            string mboxFile = string.Empty;

            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                this.isChecked = false;
                this.CheckCheckedValue(rootNode);
                if (this.isChecked)
                {
                    mboxFile = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(mboxFile);

                    OlmStorage olmFile = new OlmStorage(rootNode.Name);
                    try
                    {
                        foreach (TreeNode subNode in rootNode.Nodes)
                        {
                            this.isChecked = false;
                            this.CheckCheckedValue(rootNode);
                            if (this.isChecked)
                            {
                                // ExportMboxFolder creates one mbox per checked folder under the
                                // archive's directory and recurses into subfolder directories.
                                this.ExportMboxFolder(olmFile, subNode, mboxFile);
                            }
                        }
                    }
                    finally
                    {
                        olmFile.Dispose();
                    }
                }
            }
        }
        else
        {
            // Any other saveType: single message files, named by fileNameFormat and written in the
            // format that saveType selects in SaveMessage.
            string mboxFile = string.Empty;

            foreach (TreeNode rootNode in this.treeViewFolders.Nodes[0].Nodes)
            {
                this.isChecked = false;
                this.CheckCheckedValue(rootNode);
                if (this.isChecked)
                {
                    mboxFile = this.destFolderPath + "\\" + Path.GetFileNameWithoutExtension(rootNode.Name);
                    Directory.CreateDirectory(mboxFile);
                    OlmStorage olmFile = new OlmStorage(rootNode.Name);
                    try
                    {
                        foreach (TreeNode subNode in rootNode.Nodes)
                        {
                            this.isChecked = false;
                            this.CheckCheckedValue(subNode);
                            if (this.isChecked)
                            {
                                // ExportMessages makes one directory per checked folder below the
                                // archive's directory and writes each item there.
                                this.ExportMessages(olmFile, subNode, mboxFile);
                            }
                        }
                    }
                    finally
                    {
                        olmFile.Dispose();
                    }
                }
            }
        }

        // Reached after whichever branch ran, including after failures those branches caught.
        if (this.enableLog == true)
        {
            lock (this.logLock)
            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
            {
                writer.WriteLine(DateTime.Now.ToString() + " Conversion Completed Successfully.");
            }
        }

        // ConversionComplete runs on the UI thread and sets DialogResult to OK; Invoke waits for
        // it, so the thread ends only after the form holds that result.
        this.Invoke(new MethodInvoker(this.ConversionComplete));
    }

    private void Pst_ItemMoved(object sender, ItemMovedEventArgs e)
    {
    }

    private void Pst_StorageProcessed(object sender, StorageProcessedEventArgs e)
    {
        // Raised during SplitInto on the conversion thread. The event arguments are stored in a
        // context object so that its ShowProgress can use them when Invoke runs it on the UI
        // thread.
        StorageEventContext context = new StorageEventContext();
        context.Owner = this;
        context.Args = e;
        this.Invoke(new MethodInvoker(context.ShowProgress));
    }

    // Uploads the contacts of an OLM folder to the Exchange mailbox
    private void UploadContactsFolder(OlmFolder folderItem, string mailBoxName, OlmStorage olmFile)
    {
        // Resolves one target folder from intoOwnFolders and newFolderName, then sends each item
        // of the OLM folder; the context holds the folder for the progress methods run through
        // Invoke.
        OlmFolderContext folderContext = new OlmFolderContext();
        folderContext.Owner = this;
        folderContext.Folder = folderItem;
        // Exceptions outside the per-item try, such as a failed folder lookup, end this method
        // with no log entry.
        try
        {
            int count = 0;
            ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
            MailMessage mailMessage;

            if (this.intoOwnFolders)
            {
                if (this.newFolderName == string.Empty)
                {
                    // Default layout: the mailbox's own contacts folder. Items in this case are
                    // made with CreateContact below, not appended, so folderInfo goes unused for
                    // them.
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.ContactsUri);
                }
                else
                {
                    ExchangeFolderInfo tempInfo = new ExchangeFolderInfo();
                    ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();

                    // Each level is looked up first and created only when missing: root, then
                    // newFolderName, then the archive name, then a folder named Contacts.
                    if (!this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName, out tempInfo))
                        tempInfo = this.exchangeClientAPI.CreateFolder(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName);

                    if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, mailBoxName, out tempInfo2))
                        tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, mailBoxName);

                    if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, "Contacts", out folderInfo))
                        folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, "Contacts");
                }
            }
            else
            {
                if (this.newFolderName == string.Empty)
                {
                    // Inbox, archive name, Contacts. If the inbox lookup returns null, folderInfo
                    // stays the blank instance made above.
                    ExchangeFolderInfo tempInfo = this.exchangeClientAPI.GetFolderInfo("inbox");
                    if (tempInfo != null)
                    {
                        ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();

                        if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, mailBoxName, out tempInfo2))
                            tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, mailBoxName);

                        if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, "Contacts", out folderInfo))
                            folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, "Contacts");
                    }
                }
                else
                {
                    // Inbox, newFolderName, archive name, Contacts, each found or created in turn.
                    ExchangeFolderInfo tempInfo = this.exchangeClientAPI.GetFolderInfo("inbox");
                    ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();
                    ExchangeFolderInfo tempInfo3 = new ExchangeFolderInfo();

                    if (tempInfo != null)
                    {
                        if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, this.newFolderName, out tempInfo2))
                            tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, this.newFolderName);

                        if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, mailBoxName, out tempInfo3))
                            tempInfo3 = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, mailBoxName);

                        if (!this.exchangeClientAPI.FolderExists(tempInfo3.Uri, "Contacts", out folderInfo))
                            folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo3.Uri, "Contacts");
                    }
                }
            }

            this.Invoke(new MethodInvoker(folderContext.SetProgressRange));

            mailMessage = new MailMessage();
            foreach (MapiMessage message in olmFile.EnumerateMessages(folderContext.Folder))
            {
                // A fresh context per item gives each Invoke call its own message to show, since
                // Invoke may run after the loop variable has moved on only if it were shared.
                MessageItemContext messageContext = new MessageItemContext();
                messageContext.Context = folderContext;
                messageContext.Message = message;
                this.Invoke(new MethodInvoker(messageContext.ShowStatus));
                // Trial mode stops at the 21st item, after its status has been shown. count also
                // grows for failed items, so failures use up the 20 as well.
                if (this.isTrial && count >= 20)
                {
                    break;
                }

                try
                {
                    // Converted in both paths: in the CreateContact path the converted message is
                    // not sent, but its Subject is what a failure log line shows.
                    mailMessage = messageContext.Message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });

                    // Only the default layout makes real contact items; every other layout appends
                    // each item as a message to the resolved Contacts folder.
                    if (this.intoOwnFolders && this.newFolderName == string.Empty)
                        this.exchangeClientAPI.CreateContact((MapiContact)messageContext.Message.ToMapiMessageItem());
                    else
                        this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);

                    this.Invoke(new MethodInvoker(messageContext.Context.StepProgress));
                }
                catch (Exception ex)
                {
                    if (this.enableLog == true)
                    {
                        lock (this.logLock)
                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791198) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + ex.Message);
                        }
                    }
                }

                count++;
            }

            this.Invoke(new MethodInvoker(folderContext.ResetProgress));
        }
        catch (Exception)
        {
        }
    }

    // Uploads the calendar items of an OLM folder and its subfolders to the Exchange mailbox
    private void UploadCalendarFolder(OlmFolder folderItem, string mailBoxName, ExchangeFolderInfo parentFolderInfo, OlmStorage olmfile)
    {
        // Uploads one OLM calendar folder and then each of its subfolders, recursing with the
        // folder just resolved as the parent so the Exchange tree mirrors the OLM one.
        ExchangeFolderContext folderContext = new ExchangeFolderContext();
        folderContext.Owner = this;
        folderContext.Folder = folderItem;
        try
        {
            ExchangeTargetContext targetContext = new ExchangeTargetContext();
            targetContext.Context = folderContext;
            int count = 0;
            // Used as the Exchange subfolder name when this call has a parent, and in failure log
            // lines.
            targetContext.FolderName = targetContext.Context.Folder.Name;
            ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
            MailMessage mailMessage;

            // Only the first call has a null parent; it resolves the top target as
            // UploadContactsFolder does, with Calendar in place of Contacts and the mailbox
            // calendar as the default.
            if (parentFolderInfo == null)
            {
                if (this.intoOwnFolders)
                {
                    if (this.newFolderName == string.Empty)
                    {
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.CalendarUri);
                    }
                    else
                    {
                        ExchangeFolderInfo tempInfo = new ExchangeFolderInfo();
                        ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();

                        // Each level is found or created in turn: root, newFolderName, archive
                        // name, Calendar.
                        if (!this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName, out tempInfo))
                            tempInfo = this.exchangeClientAPI.CreateFolder(this.exchangeClientAPI.MailboxInfo.RootUri, this.newFolderName);

                        if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, mailBoxName, out tempInfo2))
                            tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, mailBoxName);

                        if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, "Calendar", out folderInfo))
                            folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, "Calendar");
                    }
                }
                else
                {
                    if (this.newFolderName == string.Empty)
                    {
                        ExchangeFolderInfo tempInfo = this.exchangeClientAPI.GetFolderInfo("inbox");

                        if (tempInfo != null)
                        {
                            ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();

                            if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, mailBoxName, out tempInfo2))
                                tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, mailBoxName);

                            if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, "Calendar", out folderInfo))
                                folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, "Calendar");
                        }
                    }
                    else
                    {
                        ExchangeFolderInfo tempInfo = this.exchangeClientAPI.GetFolderInfo("inbox");
                        ExchangeFolderInfo tempInfo2 = new ExchangeFolderInfo();
                        ExchangeFolderInfo tempInfo3 = new ExchangeFolderInfo();

                        if (tempInfo != null)
                        {
                            if (!this.exchangeClientAPI.FolderExists(tempInfo.Uri, this.newFolderName, out tempInfo2))
                                tempInfo2 = this.exchangeClientAPI.CreateFolder(tempInfo.Uri, this.newFolderName);

                            if (!this.exchangeClientAPI.FolderExists(tempInfo2.Uri, mailBoxName, out tempInfo3))
                                tempInfo3 = this.exchangeClientAPI.CreateFolder(tempInfo2.Uri, mailBoxName);

                            if (!this.exchangeClientAPI.FolderExists(tempInfo3.Uri, "Calendar", out folderInfo))
                                folderInfo = this.exchangeClientAPI.CreateFolder(tempInfo3.Uri, "Calendar");
                        }
                    }
                }
            }
            else
            {
                // Nested calls find or create a folder with the OLM folder's own name under the
                // parent's folder.
                if (!this.exchangeClientAPI.FolderExists(parentFolderInfo.Uri, targetContext.FolderName, out folderInfo))
                    folderInfo = this.exchangeClientAPI.CreateFolder(parentFolderInfo.Uri, targetContext.FolderName);
            }

            this.Invoke(new MethodInvoker(targetContext.ShowStatus));
            this.Invoke(new MethodInvoker(targetContext.SetProgressRange));

            mailMessage = new MailMessage();
            foreach (MapiMessage message in olmfile.EnumerateMessages(targetContext.Context.Folder))
            {
                MessageActionContext actionContext = new MessageActionContext();
                actionContext.Context = targetContext;
                actionContext.Message = message;
                this.Invoke(new MethodInvoker(actionContext.ShowStatus));
                // Same trial rule as the contacts upload: the 21st item's status is shown and then
                // the loop stops.
                if (this.isTrial && count >= 20)
                {
                    break;
                }

                try
                {
                    mailMessage = actionContext.Message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    // Every item, in every layout, is appended as a message to folderInfo.
                    this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                    this.Invoke(new MethodInvoker(actionContext.Context.Context.StepProgress));
                }
                catch (Exception ex)
                {
                    if (this.enableLog == true)
                    {
                        lock (this.logLock)
                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + actionContext.Context.FolderName + StringDecoder.DecryptString(592791299) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + ex.Message);
                        }
                    }
                }

                count++;
            }

            this.Invoke(new MethodInvoker(targetContext.Context.ResetProgress));

            // Subfolders are uploaded after this folder's items. An exception outside the per-item
            // try ends this folder and skips its subfolders, since the catch encloses the
            // recursion.
            if (targetContext.Context.Folder.SubFolders.Count > 0)
            {
                foreach (OlmFolder subFolder in targetContext.Context.Folder.SubFolders)
                {
                    this.UploadCalendarFolder(subFolder, mailBoxName, folderInfo, olmfile);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    // Uploads the items of a checked tree node to the given Exchange folder
    private void UploadFolderToExchange(OlmFolder rootFolder, TreeNode folderNode, ExchangeFolderInfo outfolderInfo, OlmStorage olmFile)
    {
        // A checked node gets a folder of its ToolTipText name under outfolderInfo and its items
        // uploaded; an unchecked node gets no folder. Example: with A unchecked and its child B
        // checked, B is made directly under A's parent target.
        if (folderNode.Checked == true)
        {
            ExchangeFolderInfo newFolderInfo = new ExchangeFolderInfo();
            OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
            try
            {
                int count = 0;
                string subFoldername = folderNode.ToolTipText;

                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subFoldername + StringDecoder.DecryptString(592790443); }));

                MailMessage mailMessage;
                if (!this.exchangeClientAPI.FolderExists(outfolderInfo.Uri, subFoldername, out newFolderInfo))
                {
                    newFolderInfo = this.exchangeClientAPI.CreateFolder(outfolderInfo.Uri, subFoldername);
                }

                this.Invoke(new MethodInvoker(delegate
                {
                    // Trial mode caps the bar at 20 so it can fill; IncrementProgressBar stops at
                    // Maximum in any case.
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subFoldername + StringDecoder.DecryptString(592790443);
                }));

                mailMessage = new MailMessage();
                foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subFoldername + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                    {
                        break;
                    }

                    try
                    {
                        // Declared outside the branches so the date test below can read EndDate;
                        // for non-calendar folders it stays a blank calendar.
                        MapiCalendar mapiCalendar = new MapiCalendar();
                        if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791106)))
                        {
                            // The item is converted twice: this copy supplies EndDate for the date
                            // test, while the second is saved as MSG bytes in memory and loaded
                            // back as the MailMessage to upload.
                            mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();

                            MapiCalendar mapiCal = (MapiCalendar)message.ToMapiMessageItem();
                            MemoryStream calendarStream = new MemoryStream();
                            mapiCal.Save(calendarStream, AppointmentSaveFormat.Msg);
                            mailMessage = MailMessage.Load(calendarStream);
                        }
                        else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791077)) || tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592803987)))
                        {
                            // Contacts take the same MSG round trip through a MemoryStream to
                            // become a MailMessage.
                            MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                            MemoryStream contactStream = new MemoryStream();
                            mapiContact.Save(contactStream, ContactSaveFormat.Msg);
                            mailMessage = MailMessage.Load(contactStream);
                        }
                        else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791321)))
                        {
                            MapiJournal mapiJournal = (MapiJournal)message.ToMapiMessageItem();
                            MemoryStream journalStream = new MemoryStream();
                            mapiJournal.Save(journalStream);
                            mailMessage = MailMessage.Load(journalStream);
                        }
                        else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791339)))
                        {
                            MapiNote mapiNote = (MapiNote)message.ToMapiMessageItem();
                            MemoryStream noteStream = new MemoryStream();
                            mapiNote.Save(noteStream, NoteSaveFormat.Msg);
                            mailMessage = MailMessage.Load(noteStream);
                        }
                        else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791352)))
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }
                        else
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }

                        // Calendar items are filtered by the day their appointment ends, all
                        // others by the message Date; both tests include the fromDate and toDate
                        // days.
                        if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791106)))
                        {
                            if (this.dateFilter == true)
                            {
                                if (mapiCalendar.EndDate.Date >= this.fromDate.Date && mapiCalendar.EndDate.Date <= this.toDate.Date)
                                {
                                    this.exchangeClientAPI.AppendMessage(newFolderInfo.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                this.exchangeClientAPI.AppendMessage(newFolderInfo.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            if (this.dateFilter == true)
                            {
                                if (mailMessage.Date.Date >= this.fromDate.Date && mailMessage.Date.Date <= this.toDate.Date)
                                {
                                    this.exchangeClientAPI.AppendMessage(newFolderInfo.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                this.exchangeClientAPI.AppendMessage(newFolderInfo.Uri, mailMessage);
                            }
                        }

                        // Runs for filtered-out items too, so the bar counts items examined rather
                        // than items uploaded.
                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subFoldername + StringDecoder.DecryptString(592791299) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    // Counted whether or not the item was sent, so the trial limit counts
                    // attempts.
                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                // For a checked node CheckCheckedValue always reports true, so children are
                // visited whenever there are any; each child then decides for itself whether it is
                // checked.
                if (folderNode.Nodes.Count > 0)
                {
                    this.isChecked = false;
                    this.CheckCheckedValue(folderNode);
                    if (this.isChecked)
                    {
                        foreach (TreeNode tempfolder in folderNode.Nodes)
                        {
                            this.UploadFolderToExchange(rootFolder, tempfolder, newFolderInfo, olmFile);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // Unchecked node: its children are walked only if some node at any depth below is
            // checked, and they keep the same parent target.
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.UploadFolderToExchange(rootFolder, tempfolder, outfolderInfo, olmFile);
                    }
                }
            }
        }
    }

    // Uploads a checked tree node into the matching well-known Exchange folder
    private void UploadToExchange(OlmStorage olmFile, TreeNode folderNode, ExchangeFolderInfo exchangePInfo)
    {
        // Uploads one checked node to a target chosen by its name: contact and calendar folders
        // are handed off whole, some names map to well-known mailbox folders, and the rest get a
        // folder under exchangePInfo. It does not walk folderNode.Nodes, and an unchecked node
        // does nothing.
        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
        OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
        try
        {
            if (folderNode.Checked == true)
            {
                int count = 0;
                string subfolderName = folderNode.ToolTipText;
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));

                MailMessage mailMessage;
                try
                {
                    // Contact and calendar folders return early; UploadContacts and UploadCalendar
                    // recurse through the OLM subfolders themselves, whichever tree nodes are
                    // checked.
                    if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592804117)) || tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791077)))
                    {
                        this.UploadContacts(this.GetExchangeClient(), tempOlmFolder, olmFile);
                        return;
                    }

                    if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791375)) || tempOlmFolder.Name.Contains("Calendar"))
                    {
                        this.UploadCalendar(this.GetExchangeClient(), tempOlmFolder, olmFile);
                        return;
                    }

                    if (subfolderName.Contains(StringDecoder.DecryptString(592804153)))
                    {
                        this.UploadSubCalendar(this.GetExchangeClient(), tempOlmFolder, olmFile);
                        return;
                    }

                    // An inbox-named folder goes to the mailbox inbox only when the parent is the
                    // mailbox root; under any other parent it becomes an ordinary subfolder.
                    if (subfolderName == StringDecoder.DecryptString(592791389))
                    {
                        if (exchangePInfo.Uri == this.exchangeClientAPI.MailboxInfo.RootUri)
                        {
                            folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.InboxUri);
                        }
                        else
                        {
                            if (!this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName, out folderInfo))
                                folderInfo = this.exchangeClientAPI.CreateFolder(exchangePInfo.Uri, subfolderName);
                        }
                    }
                    else if (subfolderName == StringDecoder.DecryptString(592791393))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.DraftsUri);
                    else if (subfolderName == StringDecoder.DecryptString(592791410))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.OutboxUri);
                    else if (subfolderName == StringDecoder.DecryptString(592791431))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.SentItemsUri);
                    else if (subfolderName == StringDecoder.DecryptString(592791444))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.JunkeMailsUri);
                    else if (subfolderName == StringDecoder.DecryptString(592791458))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.DeletedItemsUri);
                    else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791486)))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.NotesUri);
                    else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592804341)))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.TasksUri);
                    else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791503)))
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.JournalUri);
                    else
                    {
                        // A parent without a Uri falls back to the mailbox root. The first
                        // FolderExists call tests, and the second fetches the existing folder's
                        // info.
                        if (exchangePInfo.Uri == null)
                        {
                            if (this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName))
                                this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName, out folderInfo);
                            else
                                folderInfo = this.exchangeClientAPI.CreateFolder(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName);
                        }
                        else
                        {
                            if (this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName))
                                this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName, out folderInfo);
                            else
                                folderInfo = this.exchangeClientAPI.CreateFolder(exchangePInfo.Uri, subfolderName);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Runs even when folder resolution above threw and was ignored; folderInfo is then
                // the blank instance from the top, and the loop still runs against it.
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                }));

                mailMessage = new MailMessage();
                foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                        break;

                    try
                    {
                        // Mail only here: every item is converted straight to a MailMessage,
                        // whatever kind of folder it came from.
                        mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        if (this.dateFilter == true)
                        {
                            if (mailMessage.Date.Date >= this.fromDate.Date && mailMessage.Date.Date <= this.toDate.Date)
                            {
                                this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                        }

                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));
            }
        }
        catch (Exception)
        {
        }
    }

    // Uploads the messages of a PST folder node to the Exchange mailbox
    private void UploadPstFolderToExchange(PersonalStorage pst, TreeNode folderNode, ExchangeFolderInfo exchangePInfo)
    {
        // PST counterpart of UploadFolderToExchange: the tree nodes carry PST FolderInfo tags, and
        // the item kind comes from the folder's ContainerClass rather than its name.
        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
        FolderInfo pstFolder = (FolderInfo)folderNode.Tag;
        string subfolderName = folderNode.ToolTipText;
        if (folderNode.Checked == true)
        {
            try
            {
                int count = 0;
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));

                MailMessage mailMessage;
                if (!this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName, out folderInfo))
                {
                    folderInfo = this.exchangeClientAPI.CreateFolder(exchangePInfo.Uri, subfolderName);
                }

                // The tag is replaced by the folder read again from pst by its EntryId, so the
                // items are enumerated through the storage passed in.
                pstFolder = pst.GetFolderById(pstFolder.EntryId);
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && pstFolder.ContentCount > 20 ? 20 : pstFolder.ContentCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                }));

                mailMessage = new MailMessage();
                foreach (MapiMessage message in pstFolder.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                    {
                        break;
                    }

                    try
                    {
                        MapiCalendar mapiCalendar = new MapiCalendar();
                        // ContainerClass is compared exactly, unlike the substring tests on OLM
                        // folder names in UploadFolderToExchange.
                        if (pstFolder.ContainerClass == StringDecoder.DecryptString(592791517))
                        {
                            mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();

                            MapiCalendar mapiCal = (MapiCalendar)message.ToMapiMessageItem();
                            MemoryStream calendarStream = new MemoryStream();
                            mapiCal.Save(calendarStream, AppointmentSaveFormat.Msg);
                            mailMessage = MailMessage.Load(calendarStream);
                        }
                        else if (pstFolder.ContainerClass == StringDecoder.DecryptString(592791543))
                        {
                            MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                            MemoryStream contactStream = new MemoryStream();
                            mapiContact.Save(contactStream, ContactSaveFormat.Msg);
                            mailMessage = MailMessage.Load(contactStream);
                        }
                        else if (pstFolder.ContainerClass == StringDecoder.DecryptString(592791503))
                        {
                            MapiJournal mapiJournal = (MapiJournal)message.ToMapiMessageItem();
                            MemoryStream journalStream = new MemoryStream();
                            mapiJournal.Save(journalStream);
                            mailMessage = MailMessage.Load(journalStream);
                        }
                        else if (pstFolder.ContainerClass == StringDecoder.DecryptString(592790533))
                        {
                            MapiNote mapiNote = (MapiNote)message.ToMapiMessageItem();
                            MemoryStream noteStream = new MemoryStream();
                            mapiNote.Save(noteStream, NoteSaveFormat.Msg);
                            mailMessage = MailMessage.Load(noteStream);
                        }
                        else if (pstFolder.ContainerClass == StringDecoder.DecryptString(592790558))
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }
                        else
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }

                        if (pstFolder.ContainerClass == StringDecoder.DecryptString(592790561))
                        {
                            if (this.dateFilter == true)
                            {
                                if (mapiCalendar.EndDate.Date >= this.fromDate.Date && mapiCalendar.EndDate.Date <= this.toDate.Date)
                                {
                                    this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            if (this.dateFilter == true)
                            {
                                if (mailMessage.Date.Date >= this.fromDate.Date && mailMessage.Date.Date <= this.toDate.Date)
                                {
                                    this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                            }
                        }

                        // Steps for filtered-out items as well, as in the OLM version.
                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                // Same recursion rule as UploadFolderToExchange: children of a checked node go
                // under its new folder.
                if (folderNode.Nodes.Count > 0)
                {
                    this.isChecked = false;
                    this.CheckCheckedValue(folderNode);
                    if (this.isChecked)
                    {
                        foreach (TreeNode tempfolder in folderNode.Nodes)
                        {
                            this.UploadPstFolderToExchange(pst, tempfolder, folderInfo);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // Children of an unchecked node keep the same parent, and are walked only when
            // something below is checked.
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.UploadPstFolderToExchange(pst, tempfolder, exchangePInfo);
                    }
                }
            }
        }
    }

    // Uploads a tree node and its checked subfolders into the Exchange mailbox
    private void UploadNodeToExchange(OlmStorage olmFile, TreeNode folderNode, ExchangeFolderInfo exchangePInfo)
    {
        // Like UploadToExchange, but it also walks the child nodes afterwards, passing the folder
        // this node resolved to as their parent.
        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
        OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
        if (folderNode.Checked == true)
        {
            try
            {
                int count = 0;
                string subfolderName = folderNode.ToolTipText;
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));

                MailMessage mailMessage;
                // Contact and calendar folders return before the child walk at the end, so their
                // child nodes are reached only through the OLM subfolder recursion of
                // UploadContacts and UploadCalendar.
                if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592804117)))
                {
                    this.UploadContacts(this.GetExchangeClient(), tempOlmFolder, olmFile);
                    return;
                }

                if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592791517)))
                {
                    this.UploadCalendar(this.GetExchangeClient(), tempOlmFolder, olmFile);
                    return;
                }

                // As in UploadToExchange, an inbox-named folder maps to the mailbox inbox only
                // directly under the root.
                if (subfolderName == StringDecoder.DecryptString(592791389))
                {
                    if (exchangePInfo.Uri == this.exchangeClientAPI.MailboxInfo.RootUri)
                    {
                        folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.InboxUri);
                    }
                    else
                    {
                        if (!this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName, out folderInfo))
                            folderInfo = this.exchangeClientAPI.CreateFolder(exchangePInfo.Uri, subfolderName);
                    }
                }
                else if (subfolderName == StringDecoder.DecryptString(592791393))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.DraftsUri);
                else if (subfolderName == StringDecoder.DecryptString(592791410))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.OutboxUri);
                else if (subfolderName == StringDecoder.DecryptString(592791431))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.SentItemsUri);
                else if (subfolderName.Contains(StringDecoder.DecryptString(592791444)))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.JunkeMailsUri);
                else if (subfolderName == StringDecoder.DecryptString(592790584))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.DeletedItemsUri);
                else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592790612)))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.NotesUri);
                else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592804341)))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.TasksUri);
                else if (tempOlmFolder.Name.Contains(StringDecoder.DecryptString(592804344)))
                    folderInfo = this.exchangeClientAPI.GetFolderInfo(this.exchangeClientAPI.MailboxInfo.JournalUri);
                else
                {
                    // A parent without a Uri falls back to the mailbox root, with the same
                    // test-then-fetch pair of FolderExists calls.
                    if (exchangePInfo.Uri == null)
                    {
                        if (this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName))
                            this.exchangeClientAPI.FolderExists(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName, out folderInfo);
                        else
                            folderInfo = this.exchangeClientAPI.CreateFolder(this.exchangeClientAPI.MailboxInfo.RootUri, subfolderName);
                    }
                    else
                    {
                        if (this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName))
                            this.exchangeClientAPI.FolderExists(exchangePInfo.Uri, subfolderName, out folderInfo);
                        else
                            folderInfo = this.exchangeClientAPI.CreateFolder(exchangePInfo.Uri, subfolderName);
                    }
                }

                // Set only after the target is known; each item then steps the bar whether or not
                // the date filter let it through.
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                }));

                mailMessage = new MailMessage();
                foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                        break;

                    try
                    {
                        mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        if (this.dateFilter == true)
                        {
                            if (mailMessage.Date.Date >= this.fromDate.Date && mailMessage.Date.Date <= this.toDate.Date)
                            {
                                this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            this.exchangeClientAPI.AppendMessage(folderInfo.Uri, mailMessage);
                        }

                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));
            }
            catch (Exception)
            {
            }
        }

        // Runs for checked and unchecked nodes alike. For an unchecked node folderInfo is still
        // the blank instance from the top; if its Uri is null, checked children land under the
        // mailbox root through the test above.
        if (folderNode.Nodes.Count > 0)
        {
            this.isChecked = false;
            this.CheckCheckedValue(folderNode);
            if (this.isChecked)
            {
                foreach (TreeNode tempfolder in folderNode.Nodes)
                {
                    this.UploadNodeToExchange(olmFile, tempfolder, folderInfo);
                }
            }
        }
    }

    // Saves the contacts of a folder as vCard files
    private void SaveContactFolder(OlmFolder olmFolder, string mboxFile, OlmStorage olmFile)
    {
        // Same steps as SaveContactsAsVcf: a subfolder is made by appending a fixed string to the
        // given path, and each contact is written there as a vCard named after its display name.
        int count = 0;
        mboxFile = mboxFile + StringDecoder.DecryptString(592790629);
        Directory.CreateDirectory(mboxFile);

        this.Invoke(new MethodInvoker(delegate
        {
            this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
            this.progressBar.Value = 0;
            this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
        }));

        // An empty folder gets its directory created but no files.
        if (olmFolder.MessageCount > 0)
        {
            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                try
                {
                    // The trial test sits inside the try, and count grows only after a successful
                    // save, so skipped or failed items do not use up the 20.
                    if (this.isTrial && count >= 20)
                        break;

                    // The cast fails for an item that is not a contact; the catch then skips it
                    // with no log entry.
                    MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                    // A contact without a display name gets only the extension as its file name,
                    // because ToFileNamePart hands null or empty back unchanged.
                    mapiContact.Save(mboxFile + "\\" + this.ToFileNamePart(mapiContact.NameInfo.DisplayName) + StringDecoder.DecryptString(592790642), ContactSaveFormat.VCard);
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    count++;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    // Saves the contacts of a folder as vCard files
    private void SaveContactsAsVcf(OlmFolder olmFolder, string mboxFile, OlmStorage olmFile)
    {
        // Called by the vCard branch of ConvertEmails with the archive's directory;
        // SaveContactFolder repeats these steps for the per-folder exports.
        int count = 0;
        mboxFile = mboxFile + StringDecoder.DecryptString(592790629);
        Directory.CreateDirectory(mboxFile);

        this.Invoke(new MethodInvoker(delegate
        {
            this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
            this.progressBar.Value = 0;
            this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
        }));

        if (olmFolder.MessageCount > 0)
        {
            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                try
                {
                    if (this.isTrial && count >= 20)
                        break;

                    MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                    mapiContact.Save(mboxFile + "\\" + this.ToFileNamePart(mapiContact.NameInfo.DisplayName) + StringDecoder.DecryptString(592790642), ContactSaveFormat.VCard);
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    count++;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    // Writes the contacts of a folder into a CSV file
    private void SaveContactsAsCsv(OlmFolder olmFolder, string mboxFile, OlmStorage olmFile)
    {
        // Builds the whole CSV in memory, a header line and then one line per contact, and appends
        // it to a single file only after the loop.
        int count = 0;

        this.Invoke(new MethodInvoker(delegate
        {
            this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
            this.progressBar.Value = 0;
            this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
        }));

        // An empty folder writes nothing, not even the header.
        if (olmFolder.MessageCount > 0)
        {
            // The header text comes from StringDecoder; its column order must match the field
            // array below.
            StringBuilder dataSet = new StringBuilder(StringDecoder.DecryptString(592790649));
            dataSet.AppendLine();
            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                try
                {
                    if (this.isTrial && count >= 20)
                        break;

                    MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                    // An unset birthday, recognised by DateTime.MinValue's date, becomes an empty
                    // cell; the anniversary is always written as its full date-time text.
                    string birthday = (mapiContact.Events.Birthday.Date != DateTime.MinValue.Date) ? mapiContact.Events.Birthday.Date.ToShortDateString() : string.Empty;
                    // Each field goes through Convert.ToString, which turns null into an empty
                    // string, then each double quote is doubled and the field is wrapped in
                    // quotes, so He said "hi" becomes "He said ""hi""". The cells are then joined
                    // with commas.
                    string value = string.Join(",", Array.ConvertAll(new object[] { mapiContact.NameInfo.GivenName, mapiContact.NameInfo.MiddleName, mapiContact.NameInfo.Surname, mapiContact.ProfessionalInfo.Title, mapiContact.NameInfo.Initials, mapiContact.PersonalInfo.BusinessHomePage, mapiContact.PersonalInfo.Gender.ToString(), birthday, mapiContact.Events.WeddingAnniversary.Date.ToString(), mapiContact.ProfessionalInfo.OfficeLocation, mapiContact.PersonalInfo.Language, mapiContact.PersonalInfo.FreeBusyLocation, mapiContact.Body, mapiContact.ElectronicAddresses.Email1.EmailAddress, mapiContact.ElectronicAddresses.Email2.EmailAddress, mapiContact.ElectronicAddresses.Email3.EmailAddress, mapiContact.Telephones.PrimaryTelephoneNumber, mapiContact.Telephones.HomeTelephoneNumber, mapiContact.Telephones.Home2TelephoneNumber, mapiContact.Telephones.PrimaryTelephoneNumber, mapiContact.Telephones.PagerTelephoneNumber, mapiContact.ElectronicAddresses.BusinessFax.FaxNumber, mapiContact.PhysicalAddresses.HomeAddress.Address, mapiContact.PhysicalAddresses.HomeAddress.Street, mapiContact.PhysicalAddresses.HomeAddress.PostOfficeBox, mapiContact.PhysicalAddresses.HomeAddress.City, mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince, mapiContact.PhysicalAddresses.HomeAddress.PostalCode, mapiContact.PhysicalAddresses.HomeAddress.CountryCode, mapiContact.PersonalInfo.SpouseName, mapiContact.PersonalInfo.Children, mapiContact.ProfessionalInfo.ManagerName, mapiContact.ProfessionalInfo.Assistant, mapiContact.PersonalInfo.ReferredByName, mapiContact.Telephones.CompanyMainTelephoneNumber, mapiContact.Telephones.BusinessTelephoneNumber, mapiContact.Telephones.Business2TelephoneNumber, mapiContact.ElectronicAddresses.BusinessFax.FaxNumber, mapiContact.Telephones.AssistantTelephoneNumber, mapiContact.Companies, mapiContact.ProfessionalInfo.Title, mapiContact.ProfessionalInfo.DepartmentName, mapiContact.ProfessionalInfo.OfficeLocation, mapiContact.PersonalInfo.OrganizationalIdNumber, mapiContact.ProfessionalInfo.Profession, mapiContact.PersonalInfo.Account, mapiContact.PhysicalAddresses.WorkAddress.Address, mapiContact.PhysicalAddresses.WorkAddress.Street, mapiContact.PhysicalAddresses.WorkAddress.PostOfficeBox, mapiContact.PhysicalAddresses.WorkAddress.City, mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince, mapiContact.PhysicalAddresses.WorkAddress.PostalCode, mapiContact.PhysicalAddresses.WorkAddress.Country, mapiContact.Telephones.OtherTelephoneNumber, mapiContact.PhysicalAddresses.OtherAddress.Address, mapiContact.PhysicalAddresses.OtherAddress.Street, mapiContact.PhysicalAddresses.OtherAddress.PostOfficeBox, mapiContact.PhysicalAddresses.OtherAddress.City, mapiContact.PhysicalAddresses.OtherAddress.StateOrProvince, mapiContact.PhysicalAddresses.OtherAddress.PostalCode, mapiContact.PhysicalAddresses.OtherAddress.Country, mapiContact.Telephones.CallbackTelephoneNumber, mapiContact.Telephones.CarTelephoneNumber, mapiContact.Telephones.IsdnNumber, mapiContact.Telephones.TtyTddPhoneNumber, mapiContact.Telephones.TelexNumber, mapiContact.OtherFields.UserField1, mapiContact.OtherFields.UserField2, mapiContact.OtherFields.UserField3, mapiContact.OtherFields.UserField4, mapiContact.Mileage, mapiContact.PersonalInfo.Hobbies, mapiContact.Billing, mapiContact.Sensitivity.ToString(), mapiContact.Categories }, field => "\"" + Convert.ToString(field).Replace("\"", "\"\"") + "\""));
                    // Two fixed strings from StringDecoder are removed from the finished line
                    // before it is added.
                    dataSet.AppendLine(value.Replace(StringDecoder.DecryptString(592792308), string.Empty).Replace(StringDecoder.DecryptString(592792313), string.Empty));
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    // count grows only for contacts that made it into the CSV, so failed items do
                    // not use up the trial limit.
                    count++;
                }
                catch (Exception)
                {
                }
            }

            // AppendAllText adds to any file already there, so a second contact folder in the same
            // archive, or a later run, adds another header and block of rows to the same file.
            File.AppendAllText(mboxFile + StringDecoder.DecryptString(592792334), dataSet.ToString());
        }
    }

    // Saves the calendar items of a folder as iCalendar files
    private void SaveCalendarItems(OlmFolder olmFolder, string mboxFile, OlmStorage olmFile)
    {
        // Saves each appointment of one OLM folder as its own iCalendar file, named by subject, in
        // a subfolder formed by appending a fixed string to the given path.
        int count = 0;
        mboxFile = mboxFile + StringDecoder.DecryptString(592792346);
        Directory.CreateDirectory(mboxFile);

        this.Invoke(new MethodInvoker(delegate
        {
            this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
            this.progressBar.Value = 0;
            this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
        }));

        if (olmFolder.MessageCount > 0)
        {
            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                try
                {
                    if (this.isTrial && count >= 20)
                        break;

                    MapiCalendar mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();
                    string subject = mapiCalendar.Subject;

                    // A missing subject becomes NoNameAvailable; otherwise each character in
                    // illegalCharacters becomes a dash, with no length limit here.
                    if (subject == string.Empty || subject == null)
                        subject = "NoNameAvailable";
                    else
                        foreach (char c in this.illegalCharacters)
                        {
                            subject = subject.Replace(c, '-');
                        }

                    // GetUniqueFileName numbers the name when a file with it exists, so
                    // appointments with equal subjects do not overwrite each other; the same
                    // extension string is passed so the counter goes before it.
                    mapiCalendar.Save(this.GetUniqueFileName(mboxFile + "\\" + subject + StringDecoder.DecryptString(592797707), StringDecoder.DecryptString(592797707)), AppointmentSaveFormat.Ics);
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    count++;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    // Copies a checked OLM folder node into the PST file
    private void ParseOlmToPst(OlmStorage olmFile, PersonalStorage pstfile, TreeNode folderNode, FolderInfo folderInfo)
    {
        // Copies one tree node's OLM folder into the PST and recurses. A checked node gets a PST
        // folder and its items; an unchecked node only forwards its children, with the same parent
        // folder, when some descendant is checked.
        if (folderNode.Checked == true)
        {
            FolderInfo myFolder = new FolderInfo();
            OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
            try
            {
                int count = 0;
                string subFoldername = folderNode.ToolTipText;

                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subFoldername + StringDecoder.DecryptString(592790443); }));

                // Well-known folder names map to the PST's predefined folders, reached through
                // pstfile rather than under folderInfo; only other names become subfolders of
                // folderInfo.
                if (subFoldername == StringDecoder.DecryptString(592790584))
                {
                    myFolder = pstfile.GetPredefinedFolder(StandardIpmFolder.DeletedItems);
                }
                else if ((subFoldername == "Calendar") || (subFoldername == StringDecoder.DecryptString(592792363)))
                {
                    // Both accepted calendar names go to one folder named Calendar.
                    myFolder = pstfile.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                }
                else if (subFoldername == StringDecoder.DecryptString(592804153))
                {
                    myFolder = pstfile.CreatePredefinedFolder(StringDecoder.DecryptString(592804153), StandardIpmFolder.Appointments);
                }
                else if (subFoldername.Contains(StringDecoder.DecryptString(592804150)))
                {
                    // Names containing this calendar substring keep their own name but are created
                    // as appointment folders.
                    myFolder = pstfile.CreatePredefinedFolder(subFoldername, StandardIpmFolder.Appointments);
                }
                else if (subFoldername.Contains("Contacts"))
                {
                    myFolder = pstfile.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                }
                else if (subFoldername.Contains(StringDecoder.DecryptString(592804288)))
                {
                    myFolder = pstfile.CreatePredefinedFolder(StringDecoder.DecryptString(592804288), StandardIpmFolder.Tasks);
                }
                else if (subFoldername.Contains(StringDecoder.DecryptString(592804234)))
                {
                    myFolder = pstfile.CreatePredefinedFolder(StringDecoder.DecryptString(592804234), StandardIpmFolder.Notes);
                }
                else if (subFoldername.Contains(StringDecoder.DecryptString(592804344)))
                {
                    myFolder = pstfile.CreatePredefinedFolder(StringDecoder.DecryptString(592804344), StandardIpmFolder.Journal);
                }
                else
                {
                    // When AddSubFolder throws, the existing subfolder of that name is fetched
                    // instead, so a folder name met twice under one parent reuses one folder.
                    try
                    {
                        myFolder = folderInfo.AddSubFolder(subFoldername);
                    }
                    catch (Exception)
                    {
                        myFolder = folderInfo.GetSubFolder(subFoldername);
                    }
                }

                // The bar is set per folder after the target is known; every item in the loop
                // steps it, filtered or not.
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subFoldername + StringDecoder.DecryptString(592790443);
                }));

                foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subFoldername + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                        break;

                    // The represented sender is copied into the sender fields before the message
                    // is stored, so the stored copy shows that sender.
                    message.SenderEmailAddress = message.SentRepresentingEmailAddress;
                    message.SenderName = message.SentRepresentingName;
                    try
                    {
                        if (this.dateFilter == true)
                        {
                            // Filtered by delivery day, with both the fromDate and toDate days
                            // included.
                            if (message.DeliveryTime.Date >= this.fromDate.Date && message.DeliveryTime.Date <= this.toDate.Date)
                                myFolder.AddMessage(message);
                        }
                        else
                            myFolder.AddMessage(message);

                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subFoldername + StringDecoder.DecryptString(592791299) + message.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    count++;
                }

                // Reset before recursing, so the next folder's setup starts from an empty bar.
                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                if (folderNode.Nodes.Count > 0)
                {
                    this.isChecked = false;
                    this.CheckCheckedValue(folderNode);
                    if (this.isChecked)
                    {
                        foreach (TreeNode tempfolder in folderNode.Nodes)
                        {
                            // Children of a checked node go under the folder just made for it.
                            this.ParseOlmToPst(olmFile, pstfile, tempfolder, myFolder);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.ParseOlmToPst(olmFile, pstfile, tempfolder, folderInfo);
                    }
                }
            }
        }
    }

    // Exports a checked folder node as single message files
    private void ExportMessages(OlmStorage olmFile, TreeNode folderNode, string mboxFile)
    {
        // Writes a checked node's items as single files into the directory path plus ToolTipText,
        // then recurses with that directory; unchecked nodes pass the unchanged path to their
        // children.
        if (folderNode.Checked == true)
        {
            string subfolderName = folderNode.ToolTipText;
            string folderPath = mboxFile + "\\" + subfolderName;
            OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
            try
            {
                int count = 0;
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));
                // CreateDirectory also makes any missing parents, so a nested path is created in
                // one call.
                Directory.CreateDirectory(folderPath);
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                }));

                // Calendar- and contacts-named folders go to SaveCalendarItems or
                // SaveContactFolder, which make a further subfolder inside this directory and set
                // the progress bar up again.
                if ((subfolderName == "Calendar") || (subfolderName == StringDecoder.DecryptString(592792363)))
                {
                    this.SaveCalendarItems(tempOlmFolder, folderPath, olmFile);
                }
                else if (subfolderName == StringDecoder.DecryptString(592804153))
                {
                    this.SaveCalendarItems(tempOlmFolder, folderPath, olmFile);
                }
                else if (subfolderName.Contains(StringDecoder.DecryptString(592804150)))
                {
                    this.SaveCalendarItems(tempOlmFolder, folderPath, olmFile);
                }
                else if (subfolderName.Contains("Contacts"))
                {
                    this.SaveContactFolder(tempOlmFolder, folderPath, olmFile);
                }
                else
                {
                    // Other folders: each item is filtered by delivery day and saved through
                    // SaveMessageByNameFormat.
                    foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                    {
                        // Same sender copy as in ParseOlmToPst, made before the file is written.
                        message.SenderEmailAddress = message.SentRepresentingEmailAddress;
                        message.SenderName = message.SentRepresentingName;
                        this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                        if (this.isTrial && count >= 20)
                            break;

                        try
                        {
                            if (this.dateFilter == true)
                            {
                                if (message.DeliveryTime.Date >= this.fromDate.Date && message.DeliveryTime.Date <= this.toDate.Date)
                                {
                                    this.SaveMessageByNameFormat(message, folderPath);
                                }
                            }
                            else
                            {
                                this.SaveMessageByNameFormat(message, folderPath);
                            }

                            this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                        }
                        catch (Exception exceptionMessage)
                        {
                            if (this.enableLog == true)
                            {
                                lock (this.logLock)
                                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + message.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                                }
                            }
                        }

                        count++;
                    }
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                if (folderNode.Nodes.Count > 0)
                {
                    this.isChecked = false;
                    this.CheckCheckedValue(folderNode);
                    if (this.isChecked)
                    {
                        foreach (TreeNode tempfolder in folderNode.Nodes)
                        {
                            // Children go into this folder's directory, so the directory tree
                            // mirrors the checked folders.
                            this.ExportMessages(olmFile, tempfolder, folderPath);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.ExportMessages(olmFile, tempfolder, mboxFile);
                    }
                }
            }
        }
    }

    // Writes the messages of a checked folder node into the given mbox writer
    private void WriteMboxFolder(OlmStorage olmfile, TreeNode folderNode, MboxrdStorageWriter writer)
    {
        // Appends the items of a checked node, and of checked nodes below it, to the caller's mbox
        // writer; the caller owns and disposes that writer.
        if (folderNode.Checked == true)
        {
            string subfolderName = folderNode.ToolTipText;
            OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
            try
            {
                int count = 0;
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                }));

                foreach (MapiMessage message in olmfile.EnumerateMessages(tempOlmFolder))
                {
                    message.SenderEmailAddress = message.SentRepresentingEmailAddress;
                    message.SenderName = message.SentRepresentingName;
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                        break;

                    try
                    {
                        if (this.dateFilter == true)
                        {
                            if (message.DeliveryTime.Date >= this.fromDate.Date && message.DeliveryTime.Date <= this.toDate.Date)
                            {
                                // Each item is converted to a MailMessage with TNEF conversion
                                // before it is written.
                                writer.WriteMessage(message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }));
                            }
                        }
                        else
                        {
                            writer.WriteMessage(message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }));
                        }

                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception exceptionMessage)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer2 = new StreamWriter(this.logFilePath, true))
                            {
                                // writer2 keeps the log writer apart from the mbox writer
                                // parameter of the same method.
                                writer2.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + message.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                            }
                        }
                    }

                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                if (folderNode.Nodes.Count > 0)
                {
                    this.isChecked = false;
                    this.CheckCheckedValue(folderNode);
                    if (this.isChecked)
                    {
                        foreach (TreeNode tempfolder in folderNode.Nodes)
                        {
                            // Children write into the same writer, so nested folders end up in the
                            // one mbox file.
                            this.WriteMboxFolder(olmfile, tempfolder, writer);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.WriteMboxFolder(olmfile, tempfolder, writer);
                    }
                }
            }
        }
    }

    // Writes every checked folder node into its own mbox file
    private void ExportMboxFolder(OlmStorage olmFile, TreeNode folderNode, string mboxFile)
    {
        // Writes one mbox file per checked folder, named by ToolTipText in the current directory,
        // and puts its subfolders in a sibling directory formed from the name plus a fixed suffix.
        if (folderNode.Checked == true)
        {
            string subfolderName = folderNode.ToolTipText;
            OlmFolder tempOlmFolder = (OlmFolder)folderNode.Tag;
            // Contact and calendar folders are saved as vCard or iCalendar files instead, and
            // their child nodes are not walked here.
            if (subfolderName.Contains("Contacts"))
            {
                this.SaveContactFolder(tempOlmFolder, mboxFile, olmFile);
            }
            else if (subfolderName.Contains("Calendar"))
            {
                this.SaveCalendarItems(tempOlmFolder, mboxFile, olmFile);
            }
            else if (!(subfolderName.Contains(StringDecoder.DecryptString(592804288)) || subfolderName.Contains(StringDecoder.DecryptString(592804234)) || subfolderName.Contains(StringDecoder.DecryptString(592804344))))
            {
                // Folders whose names contain any of the three strings in the test above get no
                // output, and their children are not visited either.
                string mboxFileName = mboxFile + "\\" + subfolderName + ".mbox";
                try
                {
                    int count = 0;
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790480) + subfolderName + StringDecoder.DecryptString(592790443); }));
                    this.Invoke(new MethodInvoker(delegate
                    {
                        this.progressBar.Maximum = this.isTrial && tempOlmFolder.MessageCount > 20 ? 20 : tempOlmFolder.MessageCount;
                        this.progressBar.Value = 0;
                        this.label2.Text = StringDecoder.DecryptString(592789526) + subfolderName + StringDecoder.DecryptString(592790443);
                    }));

                    // FileMode.Create replaces an earlier file of the same name; the nested
                    // finally blocks dispose the writer before the stream.
                    FileStream fsStream = new FileStream(mboxFileName, FileMode.Create, FileAccess.ReadWrite);
                    try
                    {
                        MboxrdStorageWriter writer = new MboxrdStorageWriter(fsStream, false);
                        try
                        {
                            foreach (MapiMessage message in olmFile.EnumerateMessages(tempOlmFolder))
                            {
                                message.SenderEmailAddress = message.SentRepresentingEmailAddress;
                                message.SenderName = message.SentRepresentingName;
                                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + subfolderName + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                                if (this.isTrial && count >= 20)
                                    break;

                                try
                                {
                                    if (this.dateFilter == true)
                                    {
                                        if (message.DeliveryTime.Date >= this.fromDate.Date && message.DeliveryTime.Date <= this.toDate.Date)
                                        {
                                            writer.WriteMessage(message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }));
                                        }
                                    }
                                    else
                                    {
                                        writer.WriteMessage(message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }));
                                    }

                                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                                }
                                catch (Exception exceptionMessage)
                                {
                                    if (this.enableLog == true)
                                    {
                                        lock (this.logLock)
                                        using (StreamWriter writer2 = new StreamWriter(this.logFilePath, true))
                                        {
                                            writer2.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592791287) + subfolderName + StringDecoder.DecryptString(592791299) + message.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + exceptionMessage.Message);
                                        }
                                    }
                                }

                                count++;
                            }
                        }
                        finally
                        {
                            writer.Dispose();
                        }
                    }
                    finally
                    {
                        fsStream.Dispose();
                    }

                    this.Invoke(new MethodInvoker(this.ResetProgressBar));

                    if (folderNode.Nodes.Count > 0)
                    {
                        this.isChecked = false;
                        this.CheckCheckedValue(folderNode);
                        if (this.isChecked)
                        {
                            // Child folders go into a directory beside the .mbox file, named from
                            // the folder name plus a fixed suffix.
                            string subFolderPath = mboxFile + "\\" + subfolderName + StringDecoder.DecryptString(592792407);
                            Directory.CreateDirectory(subFolderPath);
                            foreach (TreeNode tempfolder in folderNode.Nodes)
                            {
                                this.ExportMboxFolder(olmFile, tempfolder, subFolderPath);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                this.isChecked = false;
                this.CheckCheckedValue(folderNode);
                if (this.isChecked)
                {
                    // An unchecked node with checked descendants still gets its subfolder
                    // directory, though no mbox file of its own.
                    string subFolderPath = mboxFile + "\\" + folderNode.ToolTipText + StringDecoder.DecryptString(592792407);
                    Directory.CreateDirectory(subFolderPath);
                    foreach (TreeNode tempfolder in folderNode.Nodes)
                    {
                        this.ExportMboxFolder(olmFile, tempfolder, subFolderPath);
                    }
                }
            }
        }
    }

    // Builds the file name of a message from the chosen naming format and saves it
    private void SaveMessageByNameFormat(MapiMessage message, string mboxFile)
    {
        // Builds the file name part from subject, sender and delivery time according to
        // fileNameFormat; SaveMessage then adds the extension and writes the file.
        string subject = message.Subject;
        if (subject == string.Empty || subject == null)
            subject = "NoNameAvailable";
        else
            foreach (char c in this.illegalCharacters)
            {
                subject = subject.Replace(c, '-');
            }

        // Example: Q3 Report: Final/Draft v2 becomes Q3 Report- Final-Draft v2 and is cut to its
        // first 20 characters, Q3 Report- Final-Dra.
        subject = subject.Length > 20 ? subject.Substring(0, 20) : subject;
        // A null or empty sender name comes back unchanged, and concatenating null adds nothing,
        // so such names simply leave the sender out.
        string senderName = this.ToFileNamePart(message.SentRepresentingName);

        string format = this.fileNameFormat;
        // Each branch joins the parts with fixed strings from StringDecoder and formats
        // DeliveryTime with a format string from it; the variants that use Substring keep only the
        // first 10 characters of that formatted time.
        if (format == StringDecoder.DecryptString(592797074))
        {
            // This pattern needs no colon replacement: the subject has already had its colons
            // turned into dashes.
            this.SaveMessage(message, mboxFile + "\\" + subject, this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592797092))
        {
            // The colon replacement covers only the name part in parentheses, so a drive colon in
            // mboxFile stays intact.
            this.SaveMessage(message, mboxFile + "\\" + (subject + StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792410)).Substring(0, 10) + StringDecoder.DecryptString(592803932)).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592797127))
        {
            this.SaveMessage(message, mboxFile + "\\" + (subject + StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792418)).Replace('/', '-') + StringDecoder.DecryptString(592803932)).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592797158))
        {
            this.SaveMessage(message, mboxFile + "\\" + (StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792410)).Substring(0, 10) + StringDecoder.DecryptString(592792426) + subject).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592797177))
        {
            this.SaveMessage(message, mboxFile + "\\" + (senderName + StringDecoder.DecryptString(592792435) + subject + StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792418)).Replace('/', '-') + StringDecoder.DecryptString(592803932)).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592790053))
        {
            this.SaveMessage(message, mboxFile + "\\" + (senderName + StringDecoder.DecryptString(592792435) + subject + StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792410)).Substring(0, 10) + StringDecoder.DecryptString(592803932)).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592790081))
        {
            this.SaveMessage(message, mboxFile + "\\" + (StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792418)).Replace('/', '-') + StringDecoder.DecryptString(592792426) + senderName + StringDecoder.DecryptString(592792435) + subject).Replace(':', '-'), this.saveType);
        }
        else if (format == StringDecoder.DecryptString(592790125))
        {
            this.SaveMessage(message, mboxFile + "\\" + (StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792410)).Substring(0, 10) + StringDecoder.DecryptString(592792426) + senderName + subject).Replace(':', '-'), this.saveType);
        }
        else
        {
            // A format matching none of the branches gives the same name as the third branch,
            // subject followed by the time with slashes turned into dashes.
            this.SaveMessage(message, mboxFile + "\\" + (subject + StringDecoder.DecryptString(592803927) + message.DeliveryTime.ToString(StringDecoder.DecryptString(592792418)).Replace('/', '-') + StringDecoder.DecryptString(592803932)).Replace(':', '-'), this.saveType);
        }
    }

    // Saves a message in the chosen file format
    private void SaveMessage(MapiMessage message, string mboxFile, string saveFormat)
    {
        // Converts once with TNEF conversion, then saveFormat, the same saveType that led here,
        // picks the save options and the extension string; every path goes through
        // GetUniqueFileName so existing files are not replaced.
        MailMessage eml = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

        if (saveFormat == StringDecoder.DecryptString(592795815))
        {
            // Saved with EmlSaveOptions set to the EmlxFormat save type.
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592792443), StringDecoder.DecryptString(592792443)), new EmlSaveOptions(MailMessageSaveType.EmlxFormat));
        }
        else if (saveFormat == StringDecoder.DecryptString(592795793))
        {
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592798588), StringDecoder.DecryptString(592798588)), SaveOptions.DefaultEml);
        }
        else if (saveFormat == StringDecoder.DecryptString(592795787))
        {
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592805887), StringDecoder.DecryptString(592805887)), SaveOptions.DefaultMsg);
        }
        else if (saveFormat == StringDecoder.DecryptString(592795824))
        {
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592805529), StringDecoder.DecryptString(592805529)), SaveOptions.DefaultHtml);
        }
        else if (saveFormat == StringDecoder.DecryptString(592795847))
        {
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592798648), StringDecoder.DecryptString(592798648)), SaveOptions.DefaultMhtml);
        }
        else if (saveFormat == StringDecoder.DecryptString(592795879))
        {
            // This format writes only the message body text, in the StreamWriter's default UTF-8
            // encoding, with no headers.
            using (FileStream fs = new FileStream(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592805519), StringDecoder.DecryptString(592805519)), FileMode.Create))
            using (StreamWriter sw = new StreamWriter(fs))
            {
            sw.Write(eml.Body);
            sw.Flush();
            }
        }
        else
        {
            // Any other value falls back to the same EML output and extension as the second
            // branch.
            eml.Save(this.GetUniqueFileName(mboxFile + StringDecoder.DecryptString(592798588), StringDecoder.DecryptString(592798588)), SaveOptions.DefaultEml);
        }
    }

    // Replaces characters that are not allowed in a single file name
    private string ToFileNamePart(string name)
    {
        // Null or empty is returned as is, so callers get null back for a null name.
        if (string.IsNullOrEmpty(name))
            return name;

        // Each listed character becomes a dash: A/B: C becomes A-B- C.
        foreach (char c in this.illegalCharacters)
        {
            name = name.Replace(c, '-');
        }

        return name;
    }

    /// <summary>
    /// Returns filePath unchanged when no file exists there; otherwise it tries numbered names in
    /// the same directory until one is free.
    /// </summary>
    private string GetUniqueFileName(string filePath, string extension)
    {
        if (File.Exists(filePath))
        {
            string directoryName = Path.GetDirectoryName(filePath);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            string fileExtension = string.Empty;
            // An empty extension argument means the path's own extension is reused.
            if (extension == string.Empty)
            {
                fileExtension = Path.GetExtension(filePath);
            }
            else
            {
                fileExtension = extension;
            }

            int counter = 0;

            // The pattern and separator strings come from StringDecoder. A name that already
            // carries a counter matching the pattern continues from that number, with the counter
            // text and its surrounding strings removed first and no separator added.
            Regex regex = new Regex(StringDecoder.DecryptString(592798669));
            Match match = regex.Match(fileNameWithoutExtension);
            string separator = StringDecoder.DecryptString(592805472);

            if (match.Success)
            {
                separator = string.Empty;
                string counterText = match.Groups[1].Captures[0].Value;
                // int.Parse requires the captured group to hold a plain integer.
                counter = int.Parse(counterText);
                fileNameWithoutExtension = fileNameWithoutExtension.Replace(StringDecoder.DecryptString(592798681) + counterText + StringDecoder.DecryptString(592803932), string.Empty);
            }

            // The counter is raised before each try, so numbering starts at 1, or one past an
            // existing counter, and stops at the first path that does not exist: with copies 1 and
            // 2 present, the result carries 3.
            do
            {
                counter++;
                // The format string places the name, counter, extension and separator;
                // Path.Combine puts the result back in the original directory.
                filePath = Path.Combine(directoryName, string.Format(StringDecoder.DecryptString(592798689), fileNameWithoutExtension, counter, fileExtension, separator));
            }
            while (File.Exists(filePath));
        }

        return filePath;
    }

    // Creates the contacts of an OLM folder and its subfolders in the Exchange mailbox
    private void UploadContacts(IEWSClient client, OlmFolder olmFolder, OlmStorage olmFile)
    {
        // Creates each item of an OLM contacts folder as a mailbox contact through
        // client.CreateContact, then does the same for every OLM subfolder, whether or not it is
        // checked in the tree.
        try
        {
            int count = 0;
            this.Invoke(new MethodInvoker(delegate
            {
                this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
                this.progressBar.Value = 0;
                this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
            }));

            // Declared outside the try so the catch can log the contact's display name.
            MapiContact mapiContact = new MapiContact();
            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + olmFolder.Name + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                if (this.isTrial && count >= 20)
                    break;

                try
                {
                    mapiContact = (MapiContact)message.ToMapiMessageItem();
                    client.CreateContact(mapiContact);
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                }
                catch (Exception excepMsg)
                {
                    if (this.enableLog == true)
                    {
                        lock (this.logLock)
                        using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592792463) + mapiContact.NameInfo.DisplayName + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + excepMsg.Message);
                        }
                    }
                }

                // count grows for failed items too, so the trial limit counts attempts.
                count++;
            }

            this.Invoke(new MethodInvoker(this.ResetProgressBar));

            if (olmFolder.SubFolders.Count > 0)
            {
                foreach (OlmFolder subFolder in olmFolder.SubFolders)
                {
                    // Recursion reuses the same client and archive; an exception outside the
                    // per-item try ends this folder and its remaining subfolders with no log
                    // entry.
                    this.UploadContacts(client, subFolder, olmFile);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    // Appends the calendar items of an OLM folder and its subfolders to the Exchange calendar
    private void UploadCalendar(IEWSClient client, OlmFolder olmFolder, OlmStorage olmFile)
    {
        // A folder whose name contains the sub-calendar string goes to UploadSubCalendar whole,
        // and its own subfolders are not visited from here.
        if (olmFolder.Name.Contains(StringDecoder.DecryptString(592804153)))
        {
            this.UploadSubCalendar(client, olmFolder, olmFile);
        }
        else
        {
            try
            {
                int count = 0;
                this.Invoke(new MethodInvoker(delegate
                {
                    this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
                    this.progressBar.Value = 0;
                    this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
                }));

                MailMessage mailMessage = new MailMessage();
                foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
                {
                    this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + olmFolder.Name + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                    if (this.isTrial && count >= 20)
                        break;

                    try
                    {
                        mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        // Every item goes to the mailbox's calendar folder, for subfolders too, so
                        // the OLM calendar hierarchy is flattened.
                        client.AppendMessage(client.MailboxInfo.CalendarUri, mailMessage);
                        this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                    }
                    catch (Exception excepMsg)
                    {
                        if (this.enableLog == true)
                        {
                            lock (this.logLock)
                            using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + StringDecoder.DecryptString(592792499) + mailMessage.Subject + StringDecoder.DecryptString(592791233) + count.ToString() + StringDecoder.DecryptString(592791270) + excepMsg.Message);
                            }
                        }
                    }

                    count++;
                }

                this.Invoke(new MethodInvoker(this.ResetProgressBar));

                if (olmFolder.SubFolders.Count > 0)
                {
                    foreach (OlmFolder subFolder in olmFolder.SubFolders)
                    {
                        this.UploadCalendar(client, subFolder, olmFile);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    // Appends the items of an OLM folder to the matching subfolder of the Exchange calendar
    private void UploadSubCalendar(IEWSClient client, OlmFolder olmFolder, OlmStorage olmFile)
    {
        // Appends each item to a calendar subfolder whose display name is the sub-calendar string,
        // creating it under the mailbox calendar if it is missing.
        try
        {
            int count = 0;
            this.Invoke(new MethodInvoker(delegate
            {
                this.progressBar.Maximum = this.isTrial && olmFolder.MessageCount > 20 ? 20 : olmFolder.MessageCount;
                this.progressBar.Value = 0;
                this.label2.Text = StringDecoder.DecryptString(592789526) + olmFolder.Name + StringDecoder.DecryptString(592790443);
            }));

            foreach (MapiMessage message in olmFile.EnumerateMessages(olmFolder))
            {
                this.Invoke(new MethodInvoker(delegate { this.label2.Text = StringDecoder.DecryptString(592790519) + olmFolder.Name + StringDecoder.DecryptString(592789504) + message.Subject + StringDecoder.DecryptString(592790443); }));
                if (this.isTrial && count >= 20)
                    break;

                try
                {
                    ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
                    // The subfolder list is fetched again for every item; once the first item has
                    // created the folder, later items find it here. With several matches the last
                    // one in the list wins, as the loop does not stop.
                    foreach (ExchangeFolderInfo subFolder in client.ListSubFolders(client.MailboxInfo.CalendarUri))
                    {
                        if (subFolder.DisplayName == StringDecoder.DecryptString(592804153))
                        {
                            folderInfo = subFolder;
                        }
                    }

                    // A blank ExchangeFolderInfo with no Uri means no match was found.
                    if (folderInfo.Uri == null)
                        folderInfo = client.CreateFolder(client.MailboxInfo.CalendarUri, StringDecoder.DecryptString(592804153));

                    MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    client.AppendMessage(folderInfo.Uri, mailMessage);
                    this.Invoke(new MethodInvoker(this.IncrementProgressBar));
                }
                catch (Exception)
                {
                }

                // count grows for failed items as well, and those are skipped with no log entry.
                count++;
            }

            this.Invoke(new MethodInvoker(this.ResetProgressBar));
        }
        catch (Exception)
        {
        }
    }

    // Aborts the running conversion
    private void CancelButton_Click(object sender, EventArgs e)
    {
        // Masking out WaitSleepJoin, Suspended and SuspendRequested leaves Running, which is zero,
        // only for a started thread that has not ended or been aborted. Example: a paused thread
        // in Suspended plus WaitSleepJoin passes; a finished thread in Stopped does not, so Cancel
        // then does nothing.
        if (this.conversionThread != null && (this.conversionThread.ThreadState & ~(System.Threading.ThreadState.WaitSleepJoin | System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) == System.Threading.ThreadState.Running)
        {
            // A paused conversion is resumed first, so that the abort reaches it.
            if ((this.conversionThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0)
                this.conversionThread.Resume();
            // Abort raises ThreadAbortException in the worker; locks it holds, such as logLock
            // inside a lock statement, are released as the exception unwinds.
            this.conversionThread.Abort();
            if (this.enableLog == true)
            {
                lock (this.logLock)
                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " Conversion Aborted.");
                }
            }

            // The caller sees Abort as the dialog result here, where a finished run yields OK
            // through ConversionComplete.
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }
    }

    // Pauses or resumes the running conversion
    private void StopButton_Click(object sender, EventArgs e)
    {
        // The button text is the only pause state: Pause Conversion means running. NetworkCheck
        // changes the same text, so a network pause can be resumed here and a pause made here is
        // resumed when the network returns.
        if (this.stopButton.Text == "Pause Conversion")
        {
            if (this.enableLog == true)
            {
                lock (this.logLock)
                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " Conversion Paused");
                }
            }

            this.stopButton.Text = "Run Conversion";
            // The pause is logged before Suspend: if the worker were suspended while inside lock
            // (logLock), this thread's own lock would wait forever.
            this.conversionThread.Suspend();
        }
        else
        {
            // Resumed before the log is written: the thread may have been paused holding the log.
            this.conversionThread.Resume();
            if (this.enableLog == true)
            {
                lock (this.logLock)
                using (StreamWriter writer = new StreamWriter(this.logFilePath, true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " Conversion Resumed");
                }
            }

            this.stopButton.Text = "Pause Conversion";
        }
    }

    //iterator for all the checked nodes
    private void CheckCheckedValue(TreeNode node)
    {
        // Sets isChecked when the node or any descendant is checked, stops descending at a checked
        // node, and never clears the flag. Example: an unchecked archive node whose grandchild is
        // checked sets it to true; a tree with nothing checked leaves the flag as the caller set
        // it.
        if (node.Checked)
        {
            this.isChecked = true;
        }
        else
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    this.CheckCheckedValue(childNode);
                }
            }
        }
    }

    // Closing the window stops a conversion that still runs, as Cancel does: its updates would call
    // a window that is gone.
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        if (this.conversionThread != null && this.conversionThread.IsAlive)
        {
            // Same resume-before-abort step as CancelButton_Click.
            if ((this.conversionThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0)
                this.conversionThread.Resume();
            this.conversionThread.Abort();
        }

        base.OnFormClosed(e);
    }

    protected override void Dispose(bool disposing)
    {
        // A new delegate for the same method and target compares equal, so this removes the
        // handler added in the constructor; without it the static event would keep the form alive
        // and call NetworkCheck after disposal.
        NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkCheck);
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the four controls; stopButton starts as Pause Conversion, which StopButton_Click
    /// reads as running, and Load is wired to OnFormLoad, which starts the conversion.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MailExportForm));
        this.stopButton = new System.Windows.Forms.Button();
        this.label2 = new System.Windows.Forms.Label();
        this.cancelButton = new System.Windows.Forms.Button();
        this.progressBar = new System.Windows.Forms.ProgressBar();
        this.SuspendLayout();

        // stopButton
        this.stopButton.BackColor = System.Drawing.Color.RoyalBlue;
        this.stopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.stopButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.stopButton.ForeColor = System.Drawing.Color.White;
        this.stopButton.Location = new System.Drawing.Point(305, 92);
        this.stopButton.Name = "stopButton";
        this.stopButton.Size = new System.Drawing.Size(105, 31);
        this.stopButton.TabIndex = 33;
        this.stopButton.Text = "Pause Conversion";
        this.stopButton.UseVisualStyleBackColor = false;
        this.stopButton.Click += new System.EventHandler(this.StopButton_Click);

        // label2
        this.label2.AutoSize = true;
        this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label2.Location = new System.Drawing.Point(16, 14);
        this.label2.MaximumSize = new System.Drawing.Size(485, 38);
        this.label2.MinimumSize = new System.Drawing.Size(485, 38);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(485, 38);
        this.label2.TabIndex = 32;
        this.label2.Text = "Select Source File";

        // cancelButton
        this.cancelButton.BackColor = System.Drawing.Color.RoyalBlue;
        this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cancelButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.cancelButton.ForeColor = System.Drawing.Color.White;
        this.cancelButton.Location = new System.Drawing.Point(114, 92);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(105, 31);
        this.cancelButton.TabIndex = 31;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = false;
        this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

        // progressBar
        this.progressBar.Location = new System.Drawing.Point(12, 55);
        this.progressBar.Name = "progressBar";
        this.progressBar.Size = new System.Drawing.Size(491, 23);
        this.progressBar.TabIndex = 30;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(515, 137);
        this.Controls.Add(this.stopButton);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.progressBar);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(531, 176);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(531, 176);
        this.Name = "MainForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "NordeLix OLM to PST Converter";
        this.Load += new System.EventHandler(this.OnFormLoad);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Run through Invoke by NetworkCheck when the network comes back, before the thread is
    /// resumed.
    /// </summary>
    private void ShowConversionRunning()
    {
        this.stopButton.Text = "Pause Conversion";
    }

    /// <summary>
    /// Run through Invoke by NetworkCheck when the network drops, before the thread is suspended.
    /// </summary>
    private void ShowConversionPaused()
    {
        this.stopButton.Text = "Run Conversion";
    }

    /// <summary>
    /// Run on the UI thread before SplitInto; it shows a fixed status string and loads
    /// progressBarMax as the bar's maximum.
    /// </summary>
    private void OnSplitStart()
    {
        this.label2.Text = StringDecoder.DecryptString(592791791);
        this.progressBar.Value = 0;
        this.progressBar.Maximum = this.progressBarMax;
    }

    /// <summary>
    /// Run on the UI thread once SplitInto has returned.
    /// </summary>
    private void OnSplitEnd()
    {
        this.label2.Text = StringDecoder.DecryptString(592791837);
    }

    /// <summary>
    /// Setting DialogResult on a form shown modally closes it, and the caller then reads OK.
    /// </summary>
    private void ConversionComplete()
    {
        this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// The bound keeps Value in range; a step past Maximum would throw ArgumentOutOfRangeException
    /// on the UI thread.
    /// </summary>
    private void IncrementProgressBar()
    {
        if (this.progressBar.Value < this.progressBar.Maximum)
        {
            this.progressBar.Value++;
        }
    }

    /// <summary>
    /// Called after each folder; Maximum is left for the next folder's setup to change.
    /// </summary>
    private void ResetProgressBar()
    {
        this.progressBar.Value = 0;
    }

    #endregion Methods

    #region Contexts

    private sealed partial class NodeContext
    {
        /// <summary>
        /// Set just before nodeContext.ShowSplitStart is run through Invoke in the separate-PST
        /// branch.
        /// </summary>
        public TreeNode Node;
        public MailExportForm Owner;
    }

    private sealed partial class StorageEventContext
    {
        public MailExportForm Owner;
        /// <summary>
        /// Holds the split event's arguments so ShowProgress can use them when Invoke runs it on
        /// the UI thread.
        /// </summary>
        public StorageProcessedEventArgs Args;
    }

    private sealed partial class OlmFolderContext
    {
        public MailExportForm Owner;
        /// <summary>
        /// Filled in UploadContactsFolder before any of its Invoke calls; one instance serves the
        /// whole folder.
        /// </summary>
        public OlmFolder Folder;
    }

    private sealed partial class ExchangeFolderContext
    {
        public MailExportForm Owner;
        /// <summary>
        /// Filled in UploadCalendarFolder; each recursive call makes its own, so nested folders do
        /// not share one.
        /// </summary>
        public OlmFolder Folder;
    }

    private sealed partial class MessageItemContext
    {
        /// <summary>
        /// One instance per item, so each status update refers to its own message.
        /// </summary>
        public MapiMessage Message;
        public OlmFolderContext Context;
    }

    private sealed partial class ExchangeTargetContext
    {
        /// <summary>
        /// Holds the OLM folder's name, which is also the name of the nested Exchange folder and
        /// the name shown in log lines.
        /// </summary>
        public string FolderName;
        public ExchangeFolderContext Context;
    }

    private sealed partial class MessageActionContext
    {
        public MapiMessage Message;
        /// <summary>
        /// Per-item context in UploadCalendarFolder; it reaches the folder through two levels of
        /// Context.
        /// </summary>
        public ExchangeTargetContext Context;
    }

    #endregion Contexts
}
