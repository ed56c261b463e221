/*
 * Lets the user pick folders from a copy of an OLM folder tree and search their messages on a
 * worker thread. The search tests one text field, chosen by a radio button, plus optional date,
 * read-state and attachment filters, then lists the matches, which can be saved, exported or
 * previewed. FilterButton_Click checks the input and starts RunSearch, which walks the checked
 * nodes and calls SearchFolder recursively. Each match goes back to the UI thread with Invoke,
 * where CreateListItem records the message in foundMessages and builds its row. Rows and
 * foundMessages share one index, so the save, export and preview handlers map a row index straight
 * to a message. BeginSearch, EndSearch and StopSearch run on the UI thread to clear and restore
 * the controls around a search.
 */
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DorneRex
{
    public sealed class MailSearchForm : Form
    {
        /// <summary>
        /// The worker thread of the current or last search; each Filter click creates a new one,
        /// and Cancel, Reset or closing the form aborts it.
        /// </summary>
        private Thread searchThread;
        /// <summary>
        /// Messages in the order their rows were added to messageList, so entry i is the message
        /// behind row i; BeginSearch and Reset clear it together with the rows.
        /// </summary>
        private List<MapiMessage> foundMessages = new List<MapiMessage>();
        /// <summary>
        /// Set through SetTrialMode; when true, every save and export handler shows NoticeDialog
        /// instead of writing a file.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool trialMode = false;
        /// <summary>
        /// Scratch result of FindCheckedNode; each caller sets it to false before the walk and
        /// reads it after, and RunSearch also writes it from the worker thread.
        /// </summary>
        private bool hasCheckedNode = false;
        private TreeView folderTree;
        private ImageList folderImages;
        private CheckBox filterDateCheckBox;
        private TextBox bodyTextBox;
        private CheckBox withAttachmentCheckBox;
        private CheckBox onlyReadCheckBox;
        private RadioButton bodyRadioButton;
        private Label dateFormatLabel;
        private CheckBox onlyUnreadCheckBox;
        private Label withLabel;
        private Button closeButton;
        private SaveFileDialog saveFileDialog;
        private char[] digitChars = new char[]
		{
			'0',
			'1',
			'2',
			'3',
			'4',
			'5',
			'6',
			'7',
			'8',
			'9',
			'(',
			')',
			' '
		};
        /// <summary>
        /// Characters that the save handlers replace with '-' in a subject before it becomes the
        /// default file name.
        /// </summary>
        private char[] invalidFileNameChars = new char[]
		{
			'\\',
			'/',
			':',
			'*',
			'?',
			'"',
			'<',
			'>',
			'|',
			'[',
			']',
			'^',
			'`',
			'~'
		};
        private ImageList messageImages;
        private ToolStripMenuItem saveAsOthersMenuItem;
        private TextBox subjectTextBox;
        private TextBox fromTextBox;
        private RadioButton subjectRadioButton;
        private SplitContainer splitContainer;
        private PictureBox progressPictureBox;
        private Button saveButton;
        private ListView messageList;
        private ContextMenuStrip messageContextMenu;
        private ToolStripMenuItem emlMenuItem;
        private ToolStripMenuItem rtfMenuItem;
        private ToolStripMenuItem htmlMenuItem;
        private GroupBox filterGroupBox;
        private TextBox toTextBox;
        private DateTimePicker toDatePicker;
        private Button filterButton;
        private RadioButton toRadioButton;
        private Button cancelButton;
        private RadioButton fromRadioButton;
        private Button resetButton;
        private ColumnHeader iconColumn;
        private ColumnHeader fromColumn;
        private DateTimePicker fromDatePicker;
        private ColumnHeader toColumn;
        private ColumnHeader subjectColumn;
        private ColumnHeader dateColumn;

        /// <summary>
        /// Clones the caller's first root node, so checking folders here leaves olmView's own nodes
        /// as they are. It expands the root and the whole subtree of its first child, which must
        /// exist or Nodes[0] throws.
        /// </summary>
        public MailSearchForm(TreeView olmView, bool mode)
        {
            this.InitializeComponent();
            this.folderTree.Nodes.Add((TreeNode)olmView.Nodes[0].Clone());
            this.folderTree.Nodes[0].Expand();
            this.folderTree.Nodes[0].Nodes[0].ExpandAll();
            this.folderTree.Nodes[0].EnsureVisible();

            // Widens the icon column from the 24 set in InitializeComponent to 40.
            messageList.Columns[0].Width = 40;
            this.SetTrialMode(mode);
        }
        public bool GetTrialMode()
        {
            return this.trialMode;
        }
        /// <summary>
        /// Only stores the flag; the handlers read it at each save, export or preview, so a change
        /// applies from the next such action.
        /// </summary>
        public void SetTrialMode(bool mode)
        {
            this.trialMode = mode;
        }
        /// <summary>
        /// Runs a search only if at least one folder node is checked. The Filter button is disabled
        /// first; each rejected input re-enables it and returns before the thread starts. The date
        /// check rejects a search only when both pickers still show today's date, so a date range
        /// is accepted once either picker differs from today.
        /// </summary>
        private void FilterButton_Click(object sender, EventArgs e)
        {
            this.hasCheckedNode = false;
            this.FindCheckedNode(this.folderTree.Nodes[0]);
            if (this.hasCheckedNode)
            {
                this.filterButton.Enabled = false;
                this.cancelButton.Enabled = true;
                this.messageList.Items.Clear();

                // Created here but started only after all checks pass; a rejected attempt leaves
                // an unstarted thread in searchThread.
                this.searchThread = new Thread(new ThreadStart(this.RunSearch));

                // noExtraFilter is true when none of the extra filters (date, read state,
                // attachment) is active. An empty search text is only rejected in that case. So an
                // empty To field plus Only Unread lists every message that passes the read filter.
                bool noExtraFilter = !this.filterDateCheckBox.Checked && !this.onlyUnreadCheckBox.Checked &&
                             !this.onlyReadCheckBox.Checked && !this.withAttachmentCheckBox.Checked;

                // The radio buttons share the group box and To starts checked, so this branch is
                // taken only when none is checked and no extra filter is set.
                if (!this.toRadioButton.Checked && !this.fromRadioButton.Checked &&
                    !this.subjectRadioButton.Checked && !this.bodyRadioButton.Checked && noExtraFilter)
                {
                    MessageBox.Show(StringResources.Txt_Err_Valid_Type, StringResources.InfoMsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.filterButton.Enabled = true;
                    return;
                }

                // An empty text passes these checks when an extra filter is on; SearchFolder then
                // matches every message on that field, because Contains with an empty string
                // returns true.
                if (this.toRadioButton.Checked && this.toTextBox.Text == string.Empty && noExtraFilter)
                {
                    MessageBox.Show(StringResources.Txt_Err_To_Field, StringResources.InfoMsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.toTextBox.Focus();
                    this.filterButton.Enabled = true;
                    return;
                }

                if (this.fromRadioButton.Checked && this.fromTextBox.Text == string.Empty && noExtraFilter)
                {
                    MessageBox.Show(StringResources.Txt_Err_From_Field, StringResources.InfoMsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.fromTextBox.Focus();
                    this.filterButton.Enabled = true;
                    return;
                }

                if (this.subjectRadioButton.Checked && this.subjectTextBox.Text == string.Empty && noExtraFilter)
                {
                    MessageBox.Show(StringResources.Txt_Err_Sub_Field, StringResources.InfoMsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.subjectTextBox.Focus();
                    this.filterButton.Enabled = true;
                    return;
                }

                if (this.bodyRadioButton.Checked && this.bodyTextBox.Text == string.Empty && noExtraFilter)
                {
                    MessageBox.Show(StringResources.Txt_Err_Msg_Body, StringResources.InfoMsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.bodyTextBox.Focus();
                    this.filterButton.Enabled = true;
                    return;
                }

                // Only the date part of each picker is compared with today's date.
                if (this.filterDateCheckBox.Checked && this.fromDatePicker.Value.Date == DateTime.Now.Date &&
                    this.toDatePicker.Value.Date == DateTime.Now.Date)
                {
                    MessageBox.Show(StringResources.Txt_Err_Valid_Date_or_Range, StringResources.InfoMsg,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.fromDatePicker.Focus();
                    this.filterButton.Enabled = true;
                    return;
                }

                this.searchThread.Start();
                // Filter stays disabled while the search runs, so that no second search runs
                // beside it; EndSearch and StopSearch enable it again.
                return;
            }
            else
            {
                // Reached when no node in the tree is checked.
                MessageBox.Show(StringResources.Txt_Err_Valid_Filter, StringResources.InfoMsg, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            this.filterButton.Enabled = true;
        }
        /// <summary>
        /// Runs on the worker thread. BeginSearch is invoked first, and Invoke waits for it, so the
        /// list and foundMessages are empty before any match is added. Each top-level node with a
        /// checked node in its subtree is searched. A node whose Tag is null is treated as a group,
        /// and only its children are passed to SearchFolder; a node with a Tag is searched itself.
        /// Cancel and Reset call StopSearch themselves.
        /// </summary>
        public void RunSearch()
        {
            this.Invoke(new MethodInvoker(this.BeginSearch));
            foreach (TreeNode treeNode in this.folderTree.Nodes[0].Nodes)
            {
                // Reset for each top-level node, so a checked folder under one node does not make
                // its siblings count as checked.
                this.hasCheckedNode = false;
                this.FindCheckedNode(treeNode);
                if (this.hasCheckedNode)
                {
                    if (treeNode.Tag == null)
                    {
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            this.SearchFolder(node);
                        }
                    }
                    else
                    {
                        this.SearchFolder(treeNode);
                    }
                }
            }
            this.Invoke(new MethodInvoker(this.EndSearch));
        }
        /// <summary>
        /// Searches one node, then recurses into all of its children, whether or not the node
        /// itself is checked. node.Name is passed as the storage path and node.Tag as the folder to
        /// enumerate. An exception in one message skips only that message. An exception outside
        /// that loop, such as a failed open, ends this node and its children, and the caller goes
        /// on to the next sibling.
        /// </summary>
        private void SearchFolder(TreeNode node)
        {
            try
            {
                if (node.Checked)
                {
                    // The storage is opened for each checked node and disposed after its messages
                    // are read.
                    using (OlmStorage olmStorage = new OlmStorage(node.Name))
                    {
                    foreach (MapiMessage mapiMessage in olmStorage.EnumerateMessages((OlmFolder)node.Tag))
                    {
                        try
                        {
                            // Converted only for its attachment count, which the With Attachment
                            // filter reads.
                            MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });

                            // Only the day counts, and the range includes both ends, so a message
                            // delivered late in the evening on the To day is kept.
                            var itemDateTime = mapiMessage.DeliveryTime.Date;

                            if (filterDateCheckBox.Checked && (itemDateTime < fromDatePicker.Value.Date || itemDateTime > toDatePicker.Value.Date))
                                continue;

                            // Only Unread keeps the unread messages, and Only Read the read ones.
                            bool matchesUnread = (!this.onlyUnreadCheckBox.Checked ||
                                    !mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ));

                            // With both boxes clear, both flags are true. With Only Read checked,
                            // a message without MSGFLAG_READ gives false here. The CheckedChanged
                            // handlers keep the two boxes from being checked together.
                            bool matchesRead = (this.onlyReadCheckBox.Checked ?
                                    (mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ)) : true);

                            bool matchesAttachment = (!this.withAttachmentCheckBox.Checked || mailMessage.Attachments.Count > 0);

                            // Exactly one text field is tested, chosen by the radio buttons; Body
                            // is the fallback when To, From and Subject are all unchecked. Each
                            // test lowercases both sides and looks for a substring, so "sales"
                            // matches a DisplayTo of "Sales Team".
                            if (toRadioButton.Checked)
                            {
                                if (mapiMessage.DisplayTo.ToLower().Contains(this.toTextBox.Text.ToLower()) && matchesUnread && matchesRead && matchesAttachment)
                                {
                                    // The row is built and added on the UI thread. Invoke waits,
                                    // so rows and foundMessages grow in the order the messages are
                                    // found.
                                    this.Invoke(new MethodInvoker(delegate {
                                        this.messageList.Items.Add(this.CreateListItem(mapiMessage));
                                    }));
                                }
                            }
                            else
                            {
                                if (fromRadioButton.Checked)
                                {
                                    // A match in the sender address, when it is present, or in the
                                    // sender display name is enough.
                                    if (((mapiMessage.SenderEmailAddress != null) && mapiMessage.SenderEmailAddress.ToLower().Contains(this.fromTextBox.Text.ToLower()) || mapiMessage.SenderName.ToLower().Contains(this.fromTextBox.Text.ToLower())) && matchesUnread && matchesRead && matchesAttachment)
                                    {
                                        this.Invoke(new MethodInvoker(delegate {
                                            this.messageList.Items.Add(this.CreateListItem(mapiMessage));
                                        }));
                                    }
                                }
                                else
                                {
                                    if (subjectRadioButton.Checked)
                                    {
                                        if (mapiMessage.Subject.ToLower().Contains(this.subjectTextBox.Text.ToLower()) && matchesUnread && matchesRead && matchesAttachment)
                                        {
                                            this.Invoke(new MethodInvoker(delegate {
                                                this.messageList.Items.Add(this.CreateListItem(mapiMessage));
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        if (mapiMessage.Body.ToLower().Contains(this.bodyTextBox.Text.ToLower()) && matchesUnread && matchesRead && matchesAttachment)
                                        {
                                            this.Invoke(new MethodInvoker(delegate {
                                                this.messageList.Items.Add(this.CreateListItem(mapiMessage));
                                            }));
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
                }
                // Children are searched even when this node is unchecked, since a checked folder
                // can sit under an unchecked parent.
                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        this.SearchFolder(childNode);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Called on the UI thread from SearchFolder. The message is appended to foundMessages
        /// before anything can throw, so the row index still lines up with it even when filling the
        /// row fails and a partly filled item is returned. The icon index encodes read state and
        /// attachments: read without attachments gives 0, read with gives 1, unread without gives 2
        /// and unread with gives 3. For example, an unread message with two attachments gets 3.
        /// </summary>
        public ListViewItem CreateListItem(MapiMessage mapiMessage)
        {
            this.foundMessages.Add(mapiMessage);
            MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
            ListViewItem result = new ListViewItem();
            try
            {
            if (mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ)
                                                         && !(mailMessage.Attachments.Count > 0))
            {
                result.ImageIndex = 0;
            }
            else
            {
                if (mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && mailMessage.Attachments.Count > 0)
                {
                    result.ImageIndex = 1;
                }
                else
                {
                    if (!mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && !(mailMessage.Attachments.Count > 0))
                    {
                        result.ImageIndex = 2;
                    }
                    else
                    {
                        if (!mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ)
                                  && mailMessage.Attachments.Count > 0)
                        {
                            result.ImageIndex = 3;
                        }
                    }
                }
            }
            // The subitems follow the columns after the icon column: From, To, Subject, Date. The
            // date joins the long date and long time strings of DeliveryTime.
            result.SubItems.Add(mapiMessage.SenderName);
            result.SubItems.Add(mapiMessage.DisplayTo.ToString());
            result.SubItems.Add(mapiMessage.Subject);
            result.SubItems.Add(mapiMessage.DeliveryTime.ToLongDateString() + " " +
                                             mapiMessage.DeliveryTime.ToLongTimeString());
        }
        catch (Exception)
        {
            }

            return result;
        }
        /// <summary>
        /// Aborts the worker and reports how many rows it had listed by then. Invoke called from
        /// the UI thread runs StopSearch directly, which restores the buttons and hides the
        /// progress picture.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.searchThread.Abort();
            if (messageList.Items.Count > 0)
            {
                MessageBox.Show(messageList.Items.Count.ToString() + StringResources.Txt_Int_FilterCompletedMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Int_FilterNoMatchMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            this.Invoke(new MethodInvoker(this.StopSearch));
        }
        /// <summary>
        /// Clears the text filters, the rows, foundMessages and the read and attachment boxes; the
        /// date checkbox and the chosen radio button stay as they are.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            this.toTextBox.Text = string.Empty;
            this.fromTextBox.Text = string.Empty;
            this.subjectTextBox.Text = string.Empty;
            this.bodyTextBox.Text = string.Empty;
            this.fromDatePicker.ResetText();
            this.toDatePicker.ResetText();
            this.messageList.Items.Clear();
            this.foundMessages.Clear();
            // The search thread also counts as running while it waits in Invoke for this thread.
            if (this.searchThread != null && (this.searchThread.ThreadState & ~System.Threading.ThreadState.WaitSleepJoin) == System.Threading.ThreadState.Running)
            {
                this.searchThread.Abort();
                // Posted, so that it runs after the updates that the thread had already posted.
                this.BeginInvoke(new MethodInvoker(this.StopSearch));
            }
            this.progressPictureBox.Visible = false;
            this.withAttachmentCheckBox.Checked = false;
            this.onlyUnreadCheckBox.Checked = false;
            this.onlyReadCheckBox.Checked = false;
        }
        /// <summary>
        /// When the form is shown with ShowDialog, setting DialogResult closes it, and that runs
        /// OnFormClosed, which aborts a running search.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Exports the rows ticked with their checkboxes, not the selected row. Each checked index
        /// is mapped through foundMessages, and the resulting list is handed to ExportForm2. The
        /// button is disabled while the dialogs are open and is enabled again afterwards, also
        /// after an exception message was shown.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            this.saveButton.Enabled = false;
            try
            {
                bool isAllChecked = GetTrialMode();
                if(isAllChecked)
                {
                    NoticeDialog optionsForm = new NoticeDialog();
                    optionsForm.ShowDialog();
                }
                else
                {
                // CheckedIndices are indices into Items, and these match the positions in
                // foundMessages.
                if (messageList.CheckedIndices.Count > 0)
                {
                    List<MapiMessage> checkedList = new List<MapiMessage>();
                    foreach (int i in messageList.CheckedIndices)
                    {
                        checkedList.Add(foundMessages[i]);
                    }
                    ExportForm2 exportForm = new ExportForm2(checkedList, this.GetTrialMode());
                    exportForm.ShowDialog(this);
                }
                else
                {
                    MessageBox.Show(this, StringResources.Txt_Err_SelMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                }
            }catch(Exception exception)
            {
                MessageBox.Show(this, exception.Message, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.saveButton.Enabled = true;
        }
        /// <summary>
        /// Each text box is enabled only while its radio button is checked; only To starts enabled.
        /// </summary>
        private void ToRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.toTextBox.Enabled = toRadioButton.Checked;
        }
        private void FromRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.fromTextBox.Enabled = fromRadioButton.Checked;
        }
        private void SubjectRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.subjectTextBox.Enabled = subjectRadioButton.Checked;
        }
        private void BodyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.bodyTextBox.Enabled = bodyRadioButton.Checked;
        }
        /// <summary>
        /// The pickers can be changed only while the date filter is on.
        /// </summary>
        private void FilterDateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.fromDatePicker.Enabled = this.filterDateCheckBox.Checked;
            this.toDatePicker.Enabled = this.filterDateCheckBox.Checked;
        }
        /// <summary>
        /// Saves the selected row as EML. The default name is the subject with invalidFileNameChars
        /// turned into '-', or a resource text when the subject is empty or null. A subject of more
        /// than 25 characters is cut to its first 24: 30 characters become 24, while exactly 25 are
        /// kept.
        /// </summary>
        private void SaveAsEml_Click(object sender, EventArgs e)
        {
            bool isAllChecked = this.GetTrialMode();
            if (isAllChecked)
            {
                NoticeDialog optionsForm = new NoticeDialog();
                optionsForm.ShowDialog();

                return;
            }

            if (this.messageList.SelectedItems.Count > 0)
            {
                // MultiSelect is off, so the first selected item is the only one; its index in
                // Items is also its index in foundMessages.
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                string text = mailMessage.Subject;
                if (text == string.Empty || text == null)
                {
                    text = StringResources.Txt_Err_Sub;
                }
                else
                {
                    foreach (char oldChar in this.invalidFileNameChars)
                    {
                        text = text.Replace(oldChar, '-');
                    }
                }
                text = ((text.Length > 25) ? text.Substring(0, 24) : text);
                this.saveFileDialog.Filter = StringResources.Txt_EML;
                this.saveFileDialog.FileName = text;
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog has already added the filter's extension to the name; the path
                    // is made unique.
                    mailMessage.Save(this.GetUniqueFileName(this.saveFileDialog.FileName, StringResources.Txt_ExtEML), SaveOptions.DefaultEml);
                }
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Err_SelRw, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same steps as SaveAsEml, with the MSG filter, extension and save options.
        /// </summary>
        private void SaveAsMsg_Click(object sender, EventArgs e)
        {
            bool isAllChecked = this.GetTrialMode();
            if (isAllChecked)
            {
                NoticeDialog optionsForm = new NoticeDialog();
                optionsForm.ShowDialog();

                return;
            }

            if (this.messageList.SelectedItems.Count > 0)
            {
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                string text = mailMessage.Subject;
                if (text == string.Empty || text == null)
                {
                    text = StringResources.Txt_Err_Sub;
                }
                else
                {
                    foreach (char oldChar in this.invalidFileNameChars)
                    {
                        text = text.Replace(oldChar, '-');
                    }
                }
                text = ((text.Length > 25) ? text.Substring(0, 24) : text);
                this.saveFileDialog.Filter = StringResources.Txt_MSG;
                this.saveFileDialog.FileName = text;
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mailMessage.Save(this.GetUniqueFileName(this.saveFileDialog.FileName, StringResources.Txt_ExtMSG), SaveOptions.DefaultMsg);
                }
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Err_SelRw, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same naming steps as SaveAsEml, but it writes the message's BodyRtf text, so the
        /// converted mailMessage is used here only for its subject.
        /// </summary>
        private void SaveAsRtf_Click(object sender, EventArgs e)
        {
            bool isAllChecked = this.GetTrialMode();
            if (isAllChecked)
            {
                NoticeDialog optionsForm = new NoticeDialog();
                optionsForm.ShowDialog();

                return;
            }

            if (this.messageList.SelectedItems.Count > 0)
            {
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                string text = mailMessage.Subject;
                if (text == string.Empty || text == null)
                {
                    text = StringResources.Txt_Err_Sub;
                }
                else
                {
                    foreach (char oldChar in this.invalidFileNameChars)
                    {
                        text = text.Replace(oldChar, '-');
                    }
                }
                text = ((text.Length > 25) ? text.Substring(0, 24) : text);
                this.saveFileDialog.Filter = StringResources.Txt_RTF;
                this.saveFileDialog.FileName = text;
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // FileMode.Create overwrites an existing file, but GetUniqueFileName has
                    // already moved to a name that does not exist.
                    using (FileStream fileStream = new FileStream(this.GetUniqueFileName(this.saveFileDialog.FileName, StringResources.Txt_ExtRTF), FileMode.Create))
                    using (TextWriter textWriter = new StreamWriter(fileStream))
                    {
                    textWriter.Write(mapiMessage.BodyRtf);
                    textWriter.Flush();
                    }
                }
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Err_SelRw, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same steps as SaveAsEml, with the HTML filter, extension and save options.
        /// </summary>
        private void SaveAsHtml_Click(object sender, EventArgs e)
        {
            bool isAllChecked = this.GetTrialMode();
            if (isAllChecked)
            {
                NoticeDialog optionsForm = new NoticeDialog();
                optionsForm.ShowDialog();

                return;
            }

            if (this.messageList.SelectedItems.Count > 0)
            {
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                string text = mailMessage.Subject;
                if (text == string.Empty || text == null)
                {
                    text = StringResources.Txt_Err_Sub;
                }
                else
                {
                    foreach (char oldChar in this.invalidFileNameChars)
                    {
                        text = text.Replace(oldChar, '-');
                    }
                }
                text = ((text.Length > 25) ? text.Substring(0, 24) : text);
                this.saveFileDialog.Filter = StringResources.Txt_HTML;
                this.saveFileDialog.FileName = text;
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mailMessage.Save(this.GetUniqueFileName(this.saveFileDialog.FileName, StringResources.Txt_ExtHTM), SaveOptions.DefaultHtml);
                }
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Err_SelRw, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Wired to the Save as Others menu item; it uses the same naming steps as SaveAsEml.
        /// </summary>
        private void SaveAsMht_Click(object sender, EventArgs e)
        {
            bool isAllChecked = this.GetTrialMode();
            if (isAllChecked)
            {
                NoticeDialog optionsForm = new NoticeDialog();
                optionsForm.ShowDialog();

                return;
            }

            if (this.messageList.SelectedItems.Count > 0)
            {
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                string text = mailMessage.Subject;
                if (text == string.Empty || text == null)
                {
                    text = StringResources.Txt_Err_Sub;
                }
                else
                {
                    foreach (char oldChar in this.invalidFileNameChars)
                    {
                        text = text.Replace(oldChar, '-');
                    }
                }
                text = ((text.Length > 25) ? text.Substring(0, 24) : text);
                this.saveFileDialog.Filter = StringResources.Txt_MHTML;
                this.saveFileDialog.FileName = text;
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The .mht file gets MHTML, as the export of MailExportForm writes it.
                    mailMessage.Save(this.GetUniqueFileName(this.saveFileDialog.FileName, StringResources.Txt_ExtMHT), SaveOptions.DefaultMhtml);
                }
            }
            else
            {
                MessageBox.Show(StringResources.Txt_Err_SelRw, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Walks the subtree depth-first. It sets hasCheckedNode when the node or any node below it
        /// is checked, and it stops descending at the first checked node on each branch. It never
        /// sets the flag back to false, so callers clear it first.
        /// </summary>
        private void FindCheckedNode(TreeNode node)
        {
            if (node.Checked)
            {
                this.hasCheckedNode = true;
            }
            else
            {
                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        this.FindCheckedNode(childNode);
                    }
                }
            }
        }
        /// <summary>
        /// Setting a child's Checked raises AfterCheck for that child too, so a check or uncheck
        /// spreads down the whole subtree; parent nodes are not updated.
        /// </summary>
        private void FolderTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
        }
        /// <summary>
        /// Returns filePath unchanged if no such file exists. Otherwise it keeps the directory and
        /// base name and uses extension, or the path's own extension when extension is empty. It
        /// then builds names from the resource format with a rising counter until it finds one that
        /// does not exist. If the base name matches the resource pattern, the captured number
        /// becomes the start value and that bracketed number is removed from the name, so the next
        /// name continues from it with no separator. Otherwise the counter starts at 0, and the
        /// first name tried uses 1 with a space separator.
        /// </summary>
        private string GetUniqueFileName(string filePath, string extension)
        {
            if (File.Exists(filePath))
            {
                string directoryName = Path.GetDirectoryName(filePath);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
                string fileExtension = string.Empty;
                if (extension == string.Empty)
                {
                    fileExtension = Path.GetExtension(filePath);
                }
                else
                {
                    fileExtension = extension;
                }
                int counter = 0;
                Regex regex = new Regex(StringResources.Txt_Str_Count);
                Match match = regex.Match(fileNameWithoutExtension);
                string separator = " ";
                if (match.Success)
                {
                    separator = string.Empty;
                    string counterText = match.Groups[1].Captures[0].Value;
                    counter = int.Parse(counterText);
                    fileNameWithoutExtension = fileNameWithoutExtension.Replace(StringResources.Txt_Str_Front_Brack + counterText + StringResources.Txt_Str_Rear_Brack, string.Empty);
                }
                do
                {
                    counter++;
                    filePath = Path.Combine(directoryName, string.Format(StringResources.Txt_FilePath_Format, fileNameWithoutExtension, counter, fileExtension, separator));
                }
                while (File.Exists(filePath));
            }
            return filePath;
        }
        /// <summary>
        /// Only Read and Only Unread exclude each other. Checking Only Read clears Only Unread, and
        /// unchecking Only Read leaves Only Unread as it was. Clearing a box raises that box's own
        /// handler, which then leaves this one unchanged, so the pair settles after one round.
        /// </summary>
        private void OnlyReadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.onlyUnreadCheckBox.Checked = (!this.onlyReadCheckBox.Checked && this.onlyUnreadCheckBox.Checked);
        }
        private void OnlyUnreadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.onlyReadCheckBox.Checked = (!this.onlyUnreadCheckBox.Checked && this.onlyReadCheckBox.Checked);
        }
        /// <summary>
        /// A search that still runs stops with the form: its updates would call a form that is
        /// gone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (this.searchThread != null && this.searchThread.IsAlive)
            {
                this.searchThread.Abort();
            }
            base.OnFormClosed(e);
        }
        /// <summary>
        /// Releases the components container, which owns the image lists and the context menu
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Opens the selected message in a modal preview and passes the trial flag on to it.
        /// </summary>
        private void MessageList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.messageList.SelectedItems.Count > 0)
            {
                MapiMessage mapiMessage = this.foundMessages[this.messageList.Items.IndexOf(this.messageList.SelectedItems[0])];
                MessagePreviewForm previewForm = new MessagePreviewForm(mapiMessage, this.GetTrialMode());
                previewForm.ShowDialog();
            }
            else
            {
                MessageBox.Show(this, StringResources.Txt_Err_OpenMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        private CheckBox selectAllCheckBox;
        /// <summary>
        /// Ticks or clears the checkbox of every row, and those checkboxes decide what
        /// SaveButton_Click exports.
        /// </summary>
        private void SelectAllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem listViewItem in this.messageList.Items)
            {
                listViewItem.Checked = this.selectAllCheckBox.Checked;
            }
        }
        private ToolStripMenuItem msgMenuItem;
        /// <summary>
        /// Container for the components that are not controls; Dispose releases it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Designer layout: builds the controls and wires their events to the handlers above. It
        /// starts with To checked, the other text boxes disabled, and the date pickers and Cancel
        /// disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MailSearchForm));
            this.folderTree = new TreeView();
            this.folderImages = new ImageList(this.components);
            this.filterDateCheckBox = new CheckBox();
            this.bodyTextBox = new TextBox();
            this.withAttachmentCheckBox = new CheckBox();
            this.onlyReadCheckBox = new CheckBox();
            this.bodyRadioButton = new RadioButton();
            this.dateFormatLabel = new Label();
            this.onlyUnreadCheckBox = new CheckBox();
            this.withLabel = new Label();
            this.closeButton = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.messageImages = new ImageList(this.components);
            this.saveAsOthersMenuItem = new ToolStripMenuItem();
            this.subjectTextBox = new TextBox();
            this.fromTextBox = new TextBox();
            this.subjectRadioButton = new RadioButton();
            this.splitContainer = new SplitContainer();
            this.selectAllCheckBox = new CheckBox();
            this.progressPictureBox = new PictureBox();
            this.saveButton = new Button();
            this.messageList = new ListView();
            this.iconColumn = new ColumnHeader();
            this.fromColumn = new ColumnHeader();
            this.toColumn = new ColumnHeader();
            this.subjectColumn = new ColumnHeader();
            this.dateColumn = new ColumnHeader();
            this.messageContextMenu = new ContextMenuStrip(this.components);
            this.emlMenuItem = new ToolStripMenuItem();
            this.msgMenuItem = new ToolStripMenuItem();
            this.rtfMenuItem = new ToolStripMenuItem();
            this.htmlMenuItem = new ToolStripMenuItem();
            this.filterGroupBox = new GroupBox();
            this.toTextBox = new TextBox();
            this.toDatePicker = new DateTimePicker();
            this.filterButton = new Button();
            this.toRadioButton = new RadioButton();
            this.cancelButton = new Button();
            this.fromRadioButton = new RadioButton();
            this.resetButton = new Button();
            this.fromDatePicker = new DateTimePicker();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)this.progressPictureBox).BeginInit();
            this.messageContextMenu.SuspendLayout();
            this.filterGroupBox.SuspendLayout();
            base.SuspendLayout();
            this.folderTree.BackColor = Color.White;
            this.folderTree.BorderStyle = BorderStyle.None;
            this.folderTree.CheckBoxes = true;
            this.folderTree.Dock = DockStyle.Fill;
            this.folderTree.Font = new Font("Segoe UI", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.folderTree.ImageIndex = 1;
            this.folderTree.ImageList = this.folderImages;
            this.folderTree.Location = new Point(0, 0);
            this.folderTree.Name = "tvFold_ol";
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new Size(290, 629);
            this.folderTree.TabIndex = 1;
            this.folderTree.AfterCheck += new TreeViewEventHandler(this.FolderTree_AfterCheck);
            this.folderImages.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("folders.ImageStream");
            this.folderImages.TransparentColor = Color.Transparent;
            this.folderImages.Images.SetKeyName(0, "BW-iconnew recovered.ico");
            this.folderImages.Images.SetKeyName(1, "OW-iconnew recovered.ico");
            this.folderImages.Images.SetKeyName(2, "cont.png");
            this.filterDateCheckBox.AutoSize = true;
            this.filterDateCheckBox.Location = new Point(13, 175);
            this.filterDateCheckBox.Name = "chbDuplicateMsg";
            this.filterDateCheckBox.Size = new Size(84, 17);
            this.filterDateCheckBox.TabIndex = 28;
            this.filterDateCheckBox.Text = "Filter Date";
            this.filterDateCheckBox.UseVisualStyleBackColor = true;
            this.filterDateCheckBox.CheckedChanged += new EventHandler(this.FilterDateCheckBox_CheckedChanged);
            this.bodyTextBox.Enabled = false;
            this.bodyTextBox.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bodyTextBox.Location = new Point(93, 133);
            this.bodyTextBox.Name = "MsgBDY";
            this.bodyTextBox.Size = new Size(456, 26);
            this.bodyTextBox.TabIndex = 27;
            this.withAttachmentCheckBox.AutoSize = true;
            this.withAttachmentCheckBox.Location = new Point(175, 211);
            this.withAttachmentCheckBox.Name = "chbWithATFls";
            this.withAttachmentCheckBox.Size = new Size(102, 17);
            this.withAttachmentCheckBox.TabIndex = 25;
            this.withAttachmentCheckBox.Text = "With Attachment";
            this.withAttachmentCheckBox.UseVisualStyleBackColor = true;
            this.onlyReadCheckBox.AutoSize = true;
            this.onlyReadCheckBox.Location = new Point(92, 213);
            this.onlyReadCheckBox.Name = "chbUnread";
            this.onlyReadCheckBox.Size = new Size(61, 17);
            this.onlyReadCheckBox.TabIndex = 24;
            this.onlyReadCheckBox.Text = "Only Read";
            this.onlyReadCheckBox.UseVisualStyleBackColor = true;
            this.onlyReadCheckBox.CheckedChanged += new EventHandler(this.OnlyReadCheckBox_CheckedChanged);
            this.bodyRadioButton.AutoSize = true;
            this.bodyRadioButton.Location = new Point(13, 138);
            this.bodyRadioButton.Name = "RBmsgbdy";
            this.bodyRadioButton.Size = new Size(49, 17);
            this.bodyRadioButton.TabIndex = 26;
            this.bodyRadioButton.Text = "MsgBDY";
            this.bodyRadioButton.UseVisualStyleBackColor = true;
            this.bodyRadioButton.CheckedChanged += new EventHandler(this.BodyRadioButton_CheckedChanged);
            this.dateFormatLabel.AutoSize = true;
            this.dateFormatLabel.Font = new Font("Segoe UI", 8.25f);
            this.dateFormatLabel.Location = new Point(107, 178);
            this.dateFormatLabel.Name = "Label5";
            this.dateFormatLabel.Size = new Size(47, 13);
            this.dateFormatLabel.TabIndex = 21;
            this.dateFormatLabel.Text = "(mm/dd/yyyy)";
            this.onlyUnreadCheckBox.AutoSize = true;
            this.onlyUnreadCheckBox.Location = new Point(12, 213);
            this.onlyUnreadCheckBox.Name = "chbonlyUnread";
            this.onlyUnreadCheckBox.Size = new Size(52, 17);
            this.onlyUnreadCheckBox.TabIndex = 23;
            this.onlyUnreadCheckBox.Text = "Only Unread";
            this.onlyUnreadCheckBox.UseVisualStyleBackColor = true;
            this.onlyUnreadCheckBox.CheckedChanged += new EventHandler(this.OnlyUnreadCheckBox_CheckedChanged);
            this.withLabel.AutoSize = true;
            this.withLabel.Font = new Font("Segoe UI", 8.25f);
            this.withLabel.Location = new Point(370, 178);
            this.withLabel.Name = "Label6";
            this.withLabel.Size = new Size(31, 13);
            this.withLabel.TabIndex = 20;
            this.withLabel.Text = "With";
            this.closeButton.BackColor = Color.RoyalBlue;
            this.closeButton.FlatStyle = FlatStyle.Flat;
            this.closeButton.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.closeButton.ForeColor = Color.White;
            this.closeButton.Location = new Point(458, 586);
            this.closeButton.Name = "Button3";
            this.closeButton.Size = new Size(105, 31);
            this.closeButton.TabIndex = 12;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);
            this.messageImages.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("previouemailfolder.ImageStream");
            this.messageImages.TransparentColor = Color.Transparent;
            this.messageImages.Images.SetKeyName(0, "1.ico");
            this.messageImages.Images.SetKeyName(1, "2.ico");
            this.messageImages.Images.SetKeyName(2, "3.ico");
            this.messageImages.Images.SetKeyName(3, "4.ico");
            this.messageImages.Images.SetKeyName(4, "5.ico");
            this.messageImages.Images.SetKeyName(5, "6.ico");
            this.messageImages.Images.SetKeyName(6, "7.ico");
            this.messageImages.Images.SetKeyName(7, "8.ico");
            this.messageImages.Images.SetKeyName(8, "9.ico");
            this.messageImages.Images.SetKeyName(9, "10.ico");
            this.saveAsOthersMenuItem.Image = (Image)IconLibrary.ahj();
            this.saveAsOthersMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.saveAsOthersMenuItem.Name = "DataCorrectionToolStripMenuItem";
            this.saveAsOthersMenuItem.Size = new Size(176, 42);
            this.saveAsOthersMenuItem.Text = "Save as Others";
            this.saveAsOthersMenuItem.Click += new EventHandler(this.SaveAsMht_Click);
            this.subjectTextBox.Enabled = false;
            this.subjectTextBox.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.subjectTextBox.Location = new Point(93, 96);
            this.subjectTextBox.Name = "txtSbjct";
            this.subjectTextBox.Size = new Size(456, 26);
            this.subjectTextBox.TabIndex = 19;
            this.fromTextBox.Enabled = false;
            this.fromTextBox.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.fromTextBox.Location = new Point(93, 59);
            this.fromTextBox.Name = "txtFrm";
            this.fromTextBox.Size = new Size(456, 26);
            this.fromTextBox.TabIndex = 18;
            this.subjectRadioButton.AutoSize = true;
            this.subjectRadioButton.Location = new Point(13, 100);
            this.subjectRadioButton.Name = "RBSubject";
            this.subjectRadioButton.Size = new Size(73, 17);
            this.subjectRadioButton.TabIndex = 17;
            this.subjectRadioButton.Text = "Subject";
            this.subjectRadioButton.UseVisualStyleBackColor = true;
            this.subjectRadioButton.CheckedChanged += new EventHandler(this.SubjectRadioButton_CheckedChanged);
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "SplitContainer1";
            this.splitContainer.Panel1.Controls.Add(this.folderTree);
            this.splitContainer.Panel2.Controls.Add(this.selectAllCheckBox);
            this.splitContainer.Panel2.Controls.Add(this.progressPictureBox);
            this.splitContainer.Panel2.Controls.Add(this.saveButton);
            this.splitContainer.Panel2.Controls.Add(this.closeButton);
            this.splitContainer.Panel2.Controls.Add(this.messageList);
            this.splitContainer.Panel2.Controls.Add(this.filterGroupBox);
            this.splitContainer.Size = new Size(1012, 629);
            this.splitContainer.SplitterDistance = 290;
            this.splitContainer.TabIndex = 21;
            this.selectAllCheckBox.AutoSize = true;
            this.selectAllCheckBox.Location = new Point(20, 281);
            this.selectAllCheckBox.Name = "CheckBox1";
            this.selectAllCheckBox.Size = new Size(15, 14);
            this.selectAllCheckBox.TabIndex = 22;
            this.selectAllCheckBox.UseVisualStyleBackColor = true;
            this.selectAllCheckBox.CheckedChanged += new EventHandler(this.SelectAllCheckBox_CheckedChanged);
            this.progressPictureBox.Image = (Image)componentResourceManager.GetObject("PictureBox1.Image");
            this.progressPictureBox.Location = new Point(17, 579);
            this.progressPictureBox.Name = "PictureBox1";
            this.progressPictureBox.Size = new Size(168, 40);
            this.progressPictureBox.TabIndex = 35;
            this.progressPictureBox.TabStop = false;
            this.progressPictureBox.Visible = false;
            this.saveButton.BackColor = Color.RoyalBlue;
            this.saveButton.FlatStyle = FlatStyle.Flat;
            this.saveButton.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.saveButton.ForeColor = Color.White;
            this.saveButton.ImageAlign = ContentAlignment.MiddleRight;
            this.saveButton.Location = new Point(596, 586);
            this.saveButton.Name = "btnConvert";
            this.saveButton.Size = new Size(105, 31);
            this.saveButton.TabIndex = 12;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new EventHandler(this.SaveButton_Click);
            this.messageList.AllowColumnReorder = true;
            this.messageList.BorderStyle = BorderStyle.FixedSingle;
            this.messageList.CheckBoxes = true;
            this.messageList.Columns.AddRange(new ColumnHeader[] {
			this.iconColumn,
			this.fromColumn,
			this.toColumn,
			this.subjectColumn,
			this.dateColumn
		});
            this.messageList.ContextMenuStrip = this.messageContextMenu;
            this.messageList.FullRowSelect = true;
            this.messageList.GridLines = true;
            this.messageList.HideSelection = false;
            this.messageList.ImeMode = ImeMode.NoControl;
            this.messageList.LargeImageList = this.messageImages;
            this.messageList.Location = new Point(15, 275);
            this.messageList.MultiSelect = false;
            this.messageList.Name = "auiList";
            this.messageList.ShowItemToolTips = true;
            this.messageList.Size = new Size(688, 298);
            this.messageList.SmallImageList = this.messageImages;
            this.messageList.TabIndex = 18;
            this.messageList.UseCompatibleStateImageBehavior = false;
            this.messageList.View = View.Details;
            this.messageList.MouseDoubleClick += new MouseEventHandler(this.MessageList_MouseDoubleClick);
            this.iconColumn.Text = "";
            this.iconColumn.Width = 24;
            this.fromColumn.Text = "From";
            this.fromColumn.Width = 100;
            this.toColumn.Text = "To";
            this.toColumn.Width = 130;
            this.subjectColumn.Text = "Subject";
            this.subjectColumn.Width = 120;
            this.dateColumn.Text = "Date";
            this.dateColumn.Width = 220;
            this.messageContextMenu.Items.AddRange(new ToolStripItem[] {
			this.emlMenuItem,
			this.msgMenuItem,
			this.rtfMenuItem,
			this.htmlMenuItem,
			this.saveAsOthersMenuItem
		});
            this.messageContextMenu.Name = "ContextMenuStrip1";
            this.messageContextMenu.Size = new Size(177, 214);
            this.emlMenuItem.Image = (Image)IconLibrary.agy();
            this.emlMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.emlMenuItem.Name = "OpenToolStripMenuItem";
            this.emlMenuItem.Size = new Size(176, 42);
            this.emlMenuItem.Text = "EML";
            this.emlMenuItem.Click += new EventHandler(this.SaveAsEml_Click);
            this.msgMenuItem.Image = (Image)IconLibrary.ahm();
            this.msgMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.msgMenuItem.Name = "HistoryToolStripMenuItem";
            this.msgMenuItem.Size = new Size(176, 42);
            this.msgMenuItem.Text = "MSG";
            this.msgMenuItem.Click += new EventHandler(this.SaveAsMsg_Click);
            this.rtfMenuItem.Image = (Image)IconLibrary.ahv();
            this.rtfMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.rtfMenuItem.Name = "ViewToolStripMenuItem";
            this.rtfMenuItem.Size = new Size(176, 42);
            this.rtfMenuItem.Text = "RTF";
            this.rtfMenuItem.Click += new EventHandler(this.SaveAsRtf_Click);
            this.htmlMenuItem.Image = (Image)IconLibrary.ahd();
            this.htmlMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.htmlMenuItem.Name = "ExitToolStripMenuItem";
            this.htmlMenuItem.Size = new Size(176, 42);
            this.htmlMenuItem.Text = "HTML";
            this.htmlMenuItem.Click += new EventHandler(this.SaveAsHtml_Click);
            this.filterGroupBox.Controls.Add(this.filterDateCheckBox);
            this.filterGroupBox.Controls.Add(this.bodyTextBox);
            this.filterGroupBox.Controls.Add(this.withAttachmentCheckBox);
            this.filterGroupBox.Controls.Add(this.onlyReadCheckBox);
            this.filterGroupBox.Controls.Add(this.bodyRadioButton);
            this.filterGroupBox.Controls.Add(this.dateFormatLabel);
            this.filterGroupBox.Controls.Add(this.onlyUnreadCheckBox);
            this.filterGroupBox.Controls.Add(this.withLabel);
            this.filterGroupBox.Controls.Add(this.subjectTextBox);
            this.filterGroupBox.Controls.Add(this.fromTextBox);
            this.filterGroupBox.Controls.Add(this.subjectRadioButton);
            this.filterGroupBox.Controls.Add(this.toTextBox);
            this.filterGroupBox.Controls.Add(this.toDatePicker);
            this.filterGroupBox.Controls.Add(this.filterButton);
            this.filterGroupBox.Controls.Add(this.toRadioButton);
            this.filterGroupBox.Controls.Add(this.cancelButton);
            this.filterGroupBox.Controls.Add(this.fromRadioButton);
            this.filterGroupBox.Controls.Add(this.resetButton);
            this.filterGroupBox.Controls.Add(this.fromDatePicker);
            this.filterGroupBox.Location = new Point(16, 8);
            this.filterGroupBox.Name = "GroupBox1";
            this.filterGroupBox.Size = new Size(687, 244);
            this.filterGroupBox.TabIndex = 19;
            this.filterGroupBox.TabStop = false;
            this.filterGroupBox.Text = "OLM Filter Options";
            this.toTextBox.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.toTextBox.Location = new Point(93, 22);
            this.toTextBox.Name = "To";
            this.toTextBox.Size = new Size(456, 26);
            this.toTextBox.TabIndex = 1;
            this.toDatePicker.Enabled = false;
            this.toDatePicker.Location = new Point(406, 174);
            this.toDatePicker.Name = "DtpToData";
            this.toDatePicker.Size = new Size(200, 20);
            this.toDatePicker.TabIndex = 14;
            this.filterButton.BackColor = Color.RoyalBlue;
            this.filterButton.FlatStyle = FlatStyle.Flat;
            this.filterButton.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.filterButton.ForeColor = Color.White;
            this.filterButton.Location = new Point(567, 22);
            this.filterButton.Name = "Button1";
            this.filterButton.Size = new Size(105, 31);
            this.filterButton.TabIndex = 12;
            this.filterButton.Text = "Filter";
            this.filterButton.UseVisualStyleBackColor = false;
            this.filterButton.Click += new EventHandler(this.FilterButton_Click);
            this.toRadioButton.AutoSize = true;
            this.toRadioButton.Checked = true;
            this.toRadioButton.Location = new Point(13, 26);
            this.toRadioButton.Name = "rbtTo";
            this.toRadioButton.Size = new Size(40, 17);
            this.toRadioButton.TabIndex = 15;
            this.toRadioButton.TabStop = true;
            this.toRadioButton.Text = "To";
            this.toRadioButton.UseVisualStyleBackColor = true;
            this.toRadioButton.CheckedChanged += new EventHandler(this.ToRadioButton_CheckedChanged);
            this.cancelButton.BackColor = Color.RoyalBlue;
            this.cancelButton.Enabled = false;
            this.cancelButton.FlatStyle = FlatStyle.Flat;
            this.cancelButton.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cancelButton.ForeColor = Color.White;
            this.cancelButton.Location = new Point(567, 77);
            this.cancelButton.Name = "Button2";
            this.cancelButton.Size = new Size(105, 31);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.fromRadioButton.AutoSize = true;
            this.fromRadioButton.Location = new Point(13, 65);
            this.fromRadioButton.Name = "rbtFrom";
            this.fromRadioButton.Size = new Size(56, 17);
            this.fromRadioButton.TabIndex = 15;
            this.fromRadioButton.Text = "From";
            this.fromRadioButton.UseVisualStyleBackColor = true;
            this.fromRadioButton.CheckedChanged += new EventHandler(this.FromRadioButton_CheckedChanged);
            this.resetButton.BackColor = Color.RoyalBlue;
            this.resetButton.FlatStyle = FlatStyle.Flat;
            this.resetButton.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.resetButton.ForeColor = Color.White;
            this.resetButton.Location = new Point(567, 129);
            this.resetButton.Name = "Button4";
            this.resetButton.Size = new Size(105, 31);
            this.resetButton.TabIndex = 12;
            this.resetButton.Text = "Reset";
            this.resetButton.UseVisualStyleBackColor = false;
            this.resetButton.Click += new EventHandler(this.ResetButton_Click);
            this.fromDatePicker.Enabled = false;
            this.fromDatePicker.Location = new Point(157, 174);
            this.fromDatePicker.Name = "DtpFrmData";
            this.fromDatePicker.Size = new Size(200, 20);
            this.fromDatePicker.TabIndex = 14;
            base.AcceptButton = this.filterButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(1012, 629);
            base.Controls.Add(this.splitContainer);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            this.MaximumSize = new Size(1028, 668);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(1028, 668);
            this.Name = "Filter OLM Items as Required";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Filter OLM Items as Required";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)this.progressPictureBox).EndInit();
            this.messageContextMenu.ResumeLayout(false);
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            base.ResumeLayout(false);

        }
        /// <summary>
        /// Invoked by RunSearch on the UI thread before the walk; clearing both the list and
        /// foundMessages keeps their indices aligned.
        /// </summary>
        private void BeginSearch()
        {
            this.messageList.Items.Clear();
            this.progressPictureBox.Visible = true;
            this.foundMessages.Clear();
        }
        /// <summary>
        /// Invoked by RunSearch after the walk. It restores the buttons, hides the progress picture
        /// and reports how many rows were found.
        /// </summary>
        private void EndSearch()
        {
            this.filterButton.Enabled = true;
            this.cancelButton.Enabled = false;
            this.progressPictureBox.Visible = false;
            if (this.messageList.Items.Count > 0)
            {
                MessageBox.Show(this, this.messageList.Items.Count.ToString() + StringResources.Txt_Int_FilterCompletedMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(this, StringResources.Txt_Int_FilterNoMatchMsg, StringResources.InfoMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Used by Cancel and Reset after they abort the worker; it only restores the buttons and
        /// hides the progress picture, with no message.
        /// </summary>
        private void StopSearch()
        {
            this.filterButton.Enabled = true;
            this.cancelButton.Enabled = false;
            this.progressPictureBox.Visible = false;
        }
    }
}
