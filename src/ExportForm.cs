/*
 * Shows a modal form that lets the user pick folders from a checkbox copy of the caller's tree and
 * choose export options, then builds and shows a MailExportForm for the chosen mode. Clicking
 * button2 runs convert_btn_Click. It calls check_node to set hasCheckedNode, validates the
 * destination and log paths, may show OptionsDialog, and then calls RunExport. RunExport opens any
 * option dialogs the mode needs, builds the export form, shows it modally and disposes it. The
 * m_Checked flag is set in the constructor and read back through GetKeepFolderStructure; it gates
 * OptionsDialog and is passed to every dialog and export form. The remaining handlers keep the
 * tree, date pickers, log controls and button text in step with the radio buttons and checkboxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using TreeksLicensingLibrary2.EasyIntegration;

/// <summary>
/// The caller reads the outcome from ShowDialog: cancel_btn sets DialogResult to Cancel, which
/// closes the modal form.
/// </summary>
public sealed class ExportForm : Form
{
    /// <summary>
    /// Field initializers run before the constructor body, so myLic already exists when the
    /// constructor reads its allowed features.
    /// </summary>
    private TLLInterface myLic = new TLLInterface(IconLibrary.GetPublicKey(), StringDecoder.DecryptString(592802116));

    /// <summary>
    /// Meaningful only right after convert_btn_Click resets it and check_node has walked the tree.
    /// </summary>
    private bool hasCheckedNode = false;
    /// <summary>
    /// These two flags are set once in the constructor from the license's feature list and read
    /// only by folder_naming_convention_CheckedChanged; if either is true, that handler never
    /// forces the mode back to folder_with_mails.
    /// </summary>
    private bool checked_pro;
    private bool checked_ent;

    /// <summary>
    /// Read and written only through GetKeepFolderStructure and SetKeepFolderStructure. When true,
    /// convert_btn_Click shows OptionsDialog before exporting, and the value also goes to
    /// ImageSettingsDialog and every MailExportForm.
    /// </summary>
    private bool m_Checked;
    private Label label2;
    private Label label1;
    private DateTimePicker dateTimePicker1;
    private CheckBox date_range;
    private GroupBox groupBox2;
    private DateTimePicker dateTimePicker2;
    /// <summary>
    /// Owns the two ImageLists and is disposed in Dispose; the controls themselves are disposed
    /// through the form's Controls collection.
    /// </summary>
    private IContainer components = null;
    private ImageList imageList1;
    private TreeView treeView_SourceOlmOl;
    private SplitContainer splitContainer1;
    private Button cancel_btn;
    private GroupBox groupBox4;
    private RadioButton folder_with_mails;
    private RadioButton folder_without_mails;
    private GroupBox groupBox5;
    private Label label4;
    private ComboBox folder_naming_convention;
    private Button button2;
    private GroupBox groupBox3;
    private TextBox dest_path_text;
    private Label label6;
    private FolderBrowserDialog folderBrowserDialog1;
    private Button dest_path_btn;
    private RadioButton rbDashPad;
    private RadioButton rbDotPad;
    private RadioButton rbDefault;
    private RadioButton rbPlus;
    private RadioButton rbDash;
    private RadioButton rbQuotes;
    private RadioButton rbTilda;
    private RadioButton rbYear;
    private RadioButton rbMonth;
    private ImageList imageList2;
    private RadioButton rbSubject;
    private Panel panel1;
    private RadioButton rbNoDelete;
    private RadioButton rbDelete;
    private RadioButton rbColon;
    private RadioButton rbUnderscore;
    private GroupBox groupBox1;
    private Button log_path_btn;
    private TextBox log_path_text;
    private Label label3;
    private CheckBox check_log;


    /// <summary>
    /// InitializeComponent must run first because it creates treeView_SourceOlmOl. Only the
    /// caller's first root is cloned, so the source tree needs at least one root, and that root
    /// needs at least one child, or the Nodes[0].Nodes[0] access throws.
    /// </summary>
    public ExportForm(TreeView source_treeview, bool for_outlook7_ost)
    {
        InitializeComponent();
        SetKeepFolderStructure(for_outlook7_ost);
        // TreeNode.Clone copies the node with its whole subtree, so checking nodes here never
        // changes the caller's tree.
        this.treeView_SourceOlmOl.Nodes.Add((TreeNode)source_treeview.Nodes[0].Clone());
        this.treeView_SourceOlmOl.Nodes[0].Expand();
        this.treeView_SourceOlmOl.Nodes[0].Nodes[0].ExpandAll();
        this.treeView_SourceOlmOl.Nodes[0].EnsureVisible();
        // This fires treeView_SourceOlmOl_AfterCheck, which pushes the check down level by level
        // until every node is checked. That matches rbDelete starting out checked with the tree
        // disabled.
        this.treeView_SourceOlmOl.Nodes[0].Checked = true;
        this.checked_pro = this.myLic.MyLicense.AllowedFeatures.Contains(StringDecoder.DecryptString(592804513));
        this.checked_ent = this.myLic.MyLicense.AllowedFeatures.Contains(StringDecoder.DecryptString(592804528));
    }

    /// <summary>
    /// Returns the flag that convert_btn_Click treats as the condition for showing OptionsDialog.
    /// </summary>
    public bool GetKeepFolderStructure()
    {
        return this.m_Checked;
    }

    public void SetKeepFolderStructure(bool value)
    {
        this.m_Checked = value;
    }



    /// <summary>
    /// groupBox2 starts disabled and date_range unchecked. The picker values are passed to
    /// MailExportForm either way, together with date_range.Checked, so the export form decides
    /// whether they apply.
    /// </summary>
    private void date_range_CheckChanged(object sender, EventArgs e)
    {
        groupBox2.Enabled = date_range.Checked;
    }

    /// <summary>
    /// folderBrowserDialog1 is shared with the log browse button, so each browse starts at
    /// the folder picked last.
    /// </summary>
    private void folder_browse_btn_Click(object sender, EventArgs e)
    {
        if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
        {
            this.dest_path_text.Text = this.folderBrowserDialog1.SelectedPath;
        }
    }

    /// <summary>
    /// Setting DialogResult on a modally shown form closes it, so ShowDialog returns Cancel to the
    /// caller.
    /// </summary>
    private void cancel_btn_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Checks run in a fixed order: at least one checked node, then a destination folder, then a
    /// log folder, and only then the OptionsDialog gate or the export. The first failure shows one
    /// message and stops.
    /// </summary>
    private void convert_btn_Click(object sender, EventArgs e)
    {
        // hasCheckedNode is reset before the scan so that a result from an earlier click cannot
        // satisfy this one.
        this.hasCheckedNode = false;
        // The constructor always adds a root, so Nodes[0] exists here.
        this.check_node(this.treeView_SourceOlmOl.Nodes[0]);
        if (!this.hasCheckedNode)
        {
            MessageBox.Show(StringDecoder.DecryptString(592796335), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
            // The destination is not required for rbDotPad or rbDashPad, since those modes take
            // their target from a dialog in RunExport instead of a folder.
            if ((this.dest_path_text.Text == string.Empty || dest_path_text.Text == null) && (!this.rbDotPad.Checked && !this.rbDashPad.Checked))
            {
                MessageBox.Show(StringDecoder.DecryptString(592796430), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // A log folder is only required when the log is turned on.
                if ((this.log_path_text.Text == string.Empty || log_path_text.Text == null) && this.check_log.Checked)
                {
                    MessageBox.Show(StringDecoder.DecryptString(592796485), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // When the flag is true, OptionsDialog decides: OK with PurchaseRequested runs
                    // the export, OK without it shows NoticeDialog and exports nothing, and any
                    // other result does nothing. When the flag is false, the export runs directly.
                    bool isFreeVersion = this.GetKeepFolderStructure();
                    if (isFreeVersion)
                    {
                        OptionsDialog introForm = new OptionsDialog();
                        bool flag5 = introForm.ShowDialog() == DialogResult.OK;
                        if (flag5)
                        {
                            bool purchaseRequested = introForm.PurchaseRequested();
                            if (purchaseRequested)
                            {
                                this.SetKeepFolderStructure(true);
                                this.RunExport();
                            }
                            else
                            {
                                this.SetKeepFolderStructure(true);
                                NoticeDialog registerForm = new NoticeDialog();
                                registerForm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        this.RunExport();
                    }
                }
            }
        }
    }

    /// <summary>
    /// button2 stays disabled while dialogs and the export form are open and is enabled again at
    /// the end, so a second click cannot start another export meanwhile.
    /// </summary>
    public void RunExport()
    {
        
        this.button2.Enabled = false;

        // folder_type is one of two strings chosen by rbDelete and is passed unchanged to every
        // MailExportForm built below.
        string folder_type = (rbDelete.Checked) ? StringDecoder.DecryptString(592796557) : StringDecoder.DecryptString(592796538);

        // CreateDirectory also creates missing parent folders and does nothing if the folder
        // already exists. The folder is created before any dialog, so it exists even if the user
        // later cancels. The uploads may leave the destination empty: then no folder is made.
        if (dest_path_text.Text != string.Empty)
            Directory.CreateDirectory(dest_path_text.Text + StringDecoder.DecryptString(592796563));
        // The path is built even when the destination is empty; then it is only the fixed suffix.
        // The upload modes do not use it.
        string dest_folder_path = dest_path_text.Text + StringDecoder.DecryptString(592796563);
        MailExportForm task = null;
        
        // Every option radio button sits in groupBox4, so at most one is checked, and the first
        // test that matches picks the branch. rbTilda has no test of its own and reaches the final
        // else, as does the case where nothing is checked.
        if (this.folder_with_mails.Checked)
        {
            // If this dialog is not confirmed, task stays null, so nothing is shown and nothing is
            // disposed later.
            ImageSettingsDialog pstOptions = new ImageSettingsDialog(GetKeepFolderStructure());
            if (pstOptions.ShowDialog(this) == DialogResult.OK)
            {
                task = new MailExportForm(this.treeView_SourceOlmOl, dest_folder_path, StringDecoder.DecryptString(592796590), pstOptions.SplitSize(), pstOptions.SplitUnit(), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, pstOptions.OnePst(), check_log.Checked, log_path_text.Text, pstOptions.SplitPst(), GetKeepFolderStructure());
            }
            pstOptions.Dispose();
        }
        else
        {
            // Upload mode: both dialogs must return OK before a MailExportForm is built with the
            // client from TreeSelectionDialog. The form is shown right here, so the final show
            // below skips this mode.
            if (rbDotPad.Checked)
            {
                SourceSelectionDialog uploadOptions = new SourceSelectionDialog();
                if (uploadOptions.ShowDialog(this) == DialogResult.OK)
                {
                    TreeSelectionDialog logOnDialog = new TreeSelectionDialog();
                    if (logOnDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        task = new MailExportForm(logOnDialog.GetClient(), this.treeView_SourceOlmOl, StringDecoder.DecryptString(592796596), uploadOptions.IntoOwnFolders(), uploadOptions.NewFolder(), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, check_log.Checked, log_path_text.Text, uploadOptions.ContactsOnly(), uploadOptions.CalendarsOnly(), folder_type, GetKeepFolderStructure());
                        // A message appears only when the form did not set SettingsRequested: one
                        // text on OK and another on any other result. The failure text is the same
                        // one used by the rbDashPad branch.
                        if (task.ShowDialog() == DialogResult.OK)
                        {
                            if (!task.SettingsRequested)
                            {
                                MessageBox.Show(StringDecoder.DecryptString(592796612), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else
                        {
                            if (!task.SettingsRequested)
                            {
                                MessageBox.Show(StringDecoder.DecryptString(592795652), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                    // Each modal dialog is disposed only after its values have been read into the
                    // MailExportForm constructor.
                    logOnDialog.Dispose();
                }
                uploadOptions.Dispose();
            }
            else
            {
                if (rbDashPad.Checked)
                {
                    SourceSelectionDialog uploadOptions = new SourceSelectionDialog();
                    // Same flow as rbDotPad, but the first dialog is retitled and FileListDialog
                    // supplies the client.
                    uploadOptions.Text = StringDecoder.DecryptString(592794693);
                    if (uploadOptions.ShowDialog(this) == DialogResult.OK)
                    {
                        FileListDialog logOnDialog = new FileListDialog();
                        if (logOnDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            task = new MailExportForm(logOnDialog.GetClient(), treeView_SourceOlmOl, StringDecoder.DecryptString(592795681), uploadOptions.IntoOwnFolders(), uploadOptions.NewFolder(), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, check_log.Checked, log_path_text.Text, uploadOptions.ContactsOnly(), uploadOptions.CalendarsOnly(), folder_type, GetKeepFolderStructure());
                            if (task.ShowDialog() == DialogResult.OK)
                            {
                                if (!task.SettingsRequested)
                                {
                                    MessageBox.Show(StringDecoder.DecryptString(592795696), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                            else
                            {
                                if (!task.SettingsRequested)
                                {
                                    MessageBox.Show(StringDecoder.DecryptString(592795652), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                        logOnDialog.Dispose();
                    }
                    uploadOptions.Dispose();
                }
                else
                {
                    if (rbUnderscore.Checked)
                    {
                        // The folder-export branches differ only in the mode string. They all pass
                        // folder_naming_convention.Text, which holds whatever the combo box shows,
                        // including typed text, since its default style allows editing.
                        task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795763), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                    }
                    else
                    {
                        if (rbColon.Checked)
                        {
                            task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795783), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                        }
                        else
                        {
                            if (folder_without_mails.Checked)
                            {
                                task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795787), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                            }
                            else
                            {
                                if (rbQuotes.Checked)
                                {
                                    task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795793), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                }
                                else
                                {
                                    if (rbMonth.Checked)
                                    {
                                        task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795815), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                    }
                                    else
                                    {
                                        if (rbDefault.Checked)
                                        {
                                            task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795818), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                        }
                                        else
                                        {
                                            if (rbYear.Checked)
                                            {
                                                task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795824), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                            }
                                            else
                                            {
                                                if (rbDash.Checked)
                                                {
                                                    task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795847), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                                }
                                                else
                                                {
                                                    if (rbPlus.Checked)
                                                    {
                                                        task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795851), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                                    }
                                                    else
                                                    {
                                                        if (rbSubject.Checked)
                                                        {
                                                            task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795857), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                                        }
                                                        else
                                                        {
                                                            // Reached for rbTilda, or when no option radio
                                                            // button is checked.
                                                            task = new MailExportForm(treeView_SourceOlmOl, folder_naming_convention.Text, dest_folder_path, StringDecoder.DecryptString(592795879), date_range.Checked, dateTimePicker1.Value, dateTimePicker2.Value, folder_type, check_log.Checked, log_path_text.Text, GetKeepFolderStructure());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The two upload modes already showed their task inside their branches, so they are
        // excluded here to avoid showing it twice. The completion message appears only on OK.
        if (task != null && (!this.rbDashPad.Checked && !this.rbDotPad.Checked))
        {
            if (task.ShowDialog(this) == DialogResult.OK)
            {
                MessageBox.Show(StringDecoder.DecryptString(592795885), StringDecoder.DecryptString(592802911), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        // A form shown modally is not disposed when it closes.
        if (task != null)
            task.Dispose();
        // Enabled again on every normal return, including when a dialog was cancelled and task
        // stayed null.
        this.button2.Enabled = true;
    }

    /// <summary>
    /// Sets hasCheckedNode when any node in the subtree is checked. It stops descending at the
    /// first checked node, since that is enough to allow the export.
    /// </summary>
    private void check_node(TreeNode t)
    {
        // The flag is only ever set, never cleared, here. A checked node's children are skipped,
        // but its siblings are still visited. Example: root unchecked with children A (unchecked,
        // with a checked child A1) and B (checked): the walk visits A, A1 and B, setting the flag
        // at A1 and again at B.
        if (t.Checked)
        {
            this.hasCheckedNode = true;
        }
        else
        {
            if (t.Nodes.Count > 0)
            {
                foreach (TreeNode t2 in t.Nodes)
                {
                    this.check_node(t2);
                }
            }
        }
    }

    /// <summary>
    /// All fourteen option radio buttons share this handler. A switch raises it once for the button
    /// being cleared and once for the one being set, and only the newly checked one passes the
    /// first test.
    /// </summary>
    private void folder_naming_convention_CheckedChanged(object sender, EventArgs e)
    {
        RadioButton radioButton = (RadioButton)sender;
        bool check = radioButton.Checked;
        if (check)
        {
            // Without either licensed feature and with the keep-structure flag false, the mode is
            // checked against the restricted set; otherwise only the button text is updated.
            bool flag = !this.checked_pro && !this.checked_ent && !this.GetKeepFolderStructure();
            if (flag)
            {
                bool flag2 = !this.folder_with_mails.Checked && !this.rbYear.Checked && !this.rbDash.Checked && !this.rbTilda.Checked && !this.rbDefault.Checked && !this.rbPlus.Checked && !this.rbSubject.Checked;
                if (flag2)
                {
                    // The two names compared here come from the same calls that set rbDotPad.Name
                    // and rbDashPad.Name, so this matches when either upload mode is picked.
                    bool flag3 = (radioButton.Name == StringDecoder.DecryptString(592795982) || radioButton.Name == StringDecoder.DecryptString(592795994)) && (this.rbDotPad.Checked || this.rbDashPad.Checked);
                    if (flag3)
                    {
                        MessageBox.Show(this, StringDecoder.DecryptString(592796009), StringDecoder.DecryptString(592796148), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // This raises the handler again for folder_with_mails. That run finds
                        // folder_with_mails checked and does nothing, and the cleared upload
                        // button's run exits at the first test.
                        this.folder_with_mails.Checked = true;
                    }
                }
            }
            else
            {
                // button2 switches between its starting text, when folder_with_mails or an upload
                // mode is picked, and the form's title text for the other modes.
                bool flag4 = this.folder_with_mails.Checked || this.rbDotPad.Checked || this.rbDashPad.Checked;
                if (flag4)
                {
                    this.button2.Text = StringDecoder.DecryptString(592795586);
                }
                else
                {
                    this.button2.Text = StringDecoder.DecryptString(592800451);
                }
            }
        }
    }

    /// <summary>
    /// Checking the root cascades through AfterCheck to every node, and disabling the tree keeps
    /// the user from clearing any of them. Unchecking the root clears the whole tree and enables it
    /// so the user picks folders by hand.
    /// </summary>
    private void rbDelete_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rbDelete.Checked)
        {
            this.treeView_SourceOlmOl.Nodes[0].Checked = true;
            this.treeView_SourceOlmOl.Enabled = false;
        }
        else
        {
            this.treeView_SourceOlmOl.Nodes[0].Checked = false;
            this.treeView_SourceOlmOl.Enabled = true;
        }
    }

    /// <summary>
    /// Like rbDelete_CheckedChanged, it reads rbDelete.Checked, so the second event of a switch
    /// reapplies the same state.
    /// </summary>
    private void rbNoDelete_CheckedChanged(object sender, EventArgs e)
    {
        if (rbDelete.Checked)
        {
            this.treeView_SourceOlmOl.Nodes[0].Checked = true;
            this.treeView_SourceOlmOl.Enabled = false;
        }
        else
        {
            this.treeView_SourceOlmOl.Nodes[0].Checked = false;
            this.treeView_SourceOlmOl.Enabled = true;
        }
    }

    /// <summary>
    /// Setting a child's Checked raises AfterCheck for that child too, so one change reaches the
    /// whole subtree. Parents are never updated from their children.
    /// </summary>
    private void treeView_SourceOlmOl_AfterCheck(object sender, TreeViewEventArgs e)
    {
        foreach (TreeNode node in e.Node.Nodes)
        {
            node.Checked = e.Node.Checked;
        }
    }

    /// <summary>
    /// check_log starts out checked, and this handler only runs on a change, so the path
    /// controls start enabled to match.
    /// </summary>
    private void check_log_CheckedChanged(object sender, EventArgs e)
    {
        // Disabling the controls keeps the last chosen path in log_path_text; convert_btn_Click
        // ignores it while check_log is unchecked.
        log_path_text.Enabled = check_log.Checked;
        log_path_btn.Enabled = check_log.Checked;
    }

    /// <summary>
    /// Both text boxes are read-only, so these browse handlers are the only way their paths get
    /// set.
    /// </summary>
    private void log_path_btn_Click(object sender, EventArgs e)
    {
        if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
        {
            log_path_text.Text = folderBrowserDialog1.SelectedPath;
        }

    }
    /// <summary>
    /// components holds the two ImageLists; base.Dispose releases the child controls.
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
    /// Default Checked values for check_log, rbDelete and folder_with_mails are set before each
    /// handler is attached, so building the form raises none of these handlers. The fourteen option
    /// buttons in groupBox4 form one radio group, and rbDelete and rbNoDelete in panel1 form
    /// another.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ExportForm));
        this.label2 = new Label();
        this.label1 = new Label();
        this.dateTimePicker1 = new DateTimePicker();
        this.date_range = new CheckBox();
        this.groupBox2 = new GroupBox();
        this.dateTimePicker2 = new DateTimePicker();
        this.imageList1 = new ImageList(this.components);
        this.treeView_SourceOlmOl = new TreeView();
        this.splitContainer1 = new SplitContainer();
        this.groupBox1 = new GroupBox();
        this.log_path_btn = new Button();
        this.log_path_text = new TextBox();
        this.label3 = new Label();
        this.check_log = new CheckBox();
        this.panel1 = new Panel();
        this.rbNoDelete = new RadioButton();
        this.rbDelete = new RadioButton();
        this.cancel_btn = new Button();
        this.groupBox4 = new GroupBox();
        this.rbColon = new RadioButton();
        this.rbUnderscore = new RadioButton();
        this.rbSubject = new RadioButton();
        this.rbDashPad = new RadioButton();
        this.rbDotPad = new RadioButton();
        this.rbDefault = new RadioButton();
        this.rbPlus = new RadioButton();
        this.rbDash = new RadioButton();
        this.rbQuotes = new RadioButton();
        this.rbTilda = new RadioButton();
        this.rbYear = new RadioButton();
        this.rbMonth = new RadioButton();
        this.folder_with_mails = new RadioButton();
        this.folder_without_mails = new RadioButton();
        this.groupBox5 = new GroupBox();
        this.label4 = new Label();
        this.folder_naming_convention = new ComboBox();
        this.button2 = new Button();
        this.groupBox3 = new GroupBox();
        this.dest_path_btn = new Button();
        this.dest_path_text = new TextBox();
        this.label6 = new Label();
        this.folderBrowserDialog1 = new FolderBrowserDialog();
        this.imageList2 = new ImageList(this.components);
        this.groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.panel1.SuspendLayout();
        this.groupBox4.SuspendLayout();
        this.groupBox5.SuspendLayout();
        this.groupBox3.SuspendLayout();
        this.SuspendLayout();
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(335, 33);
        this.label2.Margin = new Padding(4, 0, 4, 0);
        this.label2.Name = StringDecoder.DecryptString(592793701);
        this.label2.Size = new System.Drawing.Size(31, 13);
        this.label2.TabIndex = 18;
        this.label2.Text = StringDecoder.DecryptString(592805345);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(34, 32);
        this.label1.Margin = new Padding(4, 0, 4, 0);
        this.label1.Name = StringDecoder.DecryptString(592803402);
        this.label1.Size = new System.Drawing.Size(47, 13);
        this.label1.TabIndex = 17;
        this.label1.Text = StringDecoder.DecryptString(592805343);
        // 
        // dateTimePicker1
        // 
        this.dateTimePicker1.Location = new System.Drawing.Point(81, 29);
        this.dateTimePicker1.Name = StringDecoder.DecryptString(592795387);
        this.dateTimePicker1.Size = new System.Drawing.Size(200, 20);
        this.dateTimePicker1.TabIndex = 15;
        // 
        // date_range
        // 
        this.date_range.AutoSize = true;
        this.date_range.Location = new System.Drawing.Point(33, 319);
        this.date_range.Margin = new Padding(4, 3, 4, 3);
        this.date_range.Name = StringDecoder.DecryptString(592794018);
        this.date_range.Size = new System.Drawing.Size(15, 14);
        this.date_range.TabIndex = 19;
        this.date_range.UseVisualStyleBackColor = true;
        this.date_range.CheckedChanged += new EventHandler(this.date_range_CheckChanged);
        // 
        // groupBox2
        // 
        this.groupBox2.Controls.Add(this.label2);
        this.groupBox2.Controls.Add(this.label1);
        this.groupBox2.Controls.Add(this.dateTimePicker2);
        this.groupBox2.Controls.Add(this.dateTimePicker1);
        this.groupBox2.Enabled = false;
        this.groupBox2.Location = new System.Drawing.Point(14, 319);
        this.groupBox2.Name = StringDecoder.DecryptString(592795443);
        this.groupBox2.Size = new System.Drawing.Size(666, 68);
        this.groupBox2.TabIndex = 22;
        this.groupBox2.TabStop = false;
        this.groupBox2.Text = StringDecoder.DecryptString(592796155);
        // 
        // dateTimePicker2
        // 
        this.dateTimePicker2.Location = new System.Drawing.Point(373, 29);
        this.dateTimePicker2.Name = StringDecoder.DecryptString(592795322);
        this.dateTimePicker2.Size = new System.Drawing.Size(200, 20);
        this.dateTimePicker2.TabIndex = 16;
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((ImageListStreamer)(componentResourceManager.GetObject(StringDecoder.DecryptString(592801704))));
        this.imageList1.TransparentColor = Color.Transparent;
        this.imageList1.Images.SetKeyName(0, StringDecoder.DecryptString(592801736));
        this.imageList1.Images.SetKeyName(1, StringDecoder.DecryptString(592801776));
        this.imageList1.Images.SetKeyName(2, StringDecoder.DecryptString(592801766));
        // 
        // treeView_SourceOlmOl
        // 
        this.treeView_SourceOlmOl.BorderStyle = BorderStyle.None;
        this.treeView_SourceOlmOl.CheckBoxes = true;
        this.treeView_SourceOlmOl.Dock = DockStyle.Fill;
        this.treeView_SourceOlmOl.Enabled = false;
        this.treeView_SourceOlmOl.Font = new Font(StringDecoder.DecryptString(592802735), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.treeView_SourceOlmOl.ImageIndex = 1;
        this.treeView_SourceOlmOl.ImageList = this.imageList1;
        this.treeView_SourceOlmOl.Location = new System.Drawing.Point(0, 0);
        this.treeView_SourceOlmOl.Name = StringDecoder.DecryptString(592800821);
        this.treeView_SourceOlmOl.SelectedImageIndex = 1;
        this.treeView_SourceOlmOl.Size = new System.Drawing.Size(297, 623);
        this.treeView_SourceOlmOl.TabIndex = 2;
        this.treeView_SourceOlmOl.AfterCheck += new TreeViewEventHandler(this.treeView_SourceOlmOl_AfterCheck);
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = DockStyle.Fill;
        this.splitContainer1.IsSplitterFixed = true;
        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        this.splitContainer1.Name = StringDecoder.DecryptString(592800832);
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.treeView_SourceOlmOl);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
        this.splitContainer1.Panel2.Controls.Add(this.panel1);
        this.splitContainer1.Panel2.Controls.Add(this.date_range);
        this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
        this.splitContainer1.Panel2.Controls.Add(this.cancel_btn);
        this.splitContainer1.Panel2.Controls.Add(this.groupBox4);
        this.splitContainer1.Panel2.Controls.Add(this.groupBox5);
        this.splitContainer1.Panel2.Controls.Add(this.button2);
        this.splitContainer1.Panel2.Controls.Add(this.groupBox3);
        this.splitContainer1.Size = new System.Drawing.Size(991, 623);
        this.splitContainer1.SplitterDistance = 297;
        this.splitContainer1.SplitterWidth = 1;
        this.splitContainer1.TabIndex = 23;
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.log_path_btn);
        this.groupBox1.Controls.Add(this.log_path_text);
        this.groupBox1.Controls.Add(this.label3);
        this.groupBox1.Controls.Add(this.check_log);
        this.groupBox1.Location = new System.Drawing.Point(15, 399);
        this.groupBox1.Margin = new Padding(4, 3, 4, 3);
        this.groupBox1.Name = StringDecoder.DecryptString(592794628);
        this.groupBox1.Padding = new Padding(4, 3, 4, 3);
        this.groupBox1.Size = new System.Drawing.Size(666, 77);
        this.groupBox1.TabIndex = 20;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = StringDecoder.DecryptString(592795626);
        // 
        // log_path_btn
        // 
        this.log_path_btn.BackColor = Color.RoyalBlue;
        this.log_path_btn.FlatStyle = FlatStyle.Flat;
        this.log_path_btn.Font = new Font(StringDecoder.DecryptString(592802735), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.log_path_btn.ForeColor = Color.White;
        this.log_path_btn.ImageAlign = ContentAlignment.MiddleRight;
        this.log_path_btn.Location = new System.Drawing.Point(554, 27);
        this.log_path_btn.Name = StringDecoder.DecryptString(592797212);
        this.log_path_btn.Size = new System.Drawing.Size(105, 31);
        this.log_path_btn.TabIndex = 61;
        this.log_path_btn.Text = StringDecoder.DecryptString(592804485);
        this.log_path_btn.UseVisualStyleBackColor = false;
        this.log_path_btn.Click += new EventHandler(this.log_path_btn_Click);
        // 
        // log_path_text
        // 
        this.log_path_text.BackColor = Color.White;
        this.log_path_text.Font = new Font(StringDecoder.DecryptString(592802735), 10f);
        this.log_path_text.Location = new System.Drawing.Point(242, 31);
        this.log_path_text.Margin = new Padding(4, 3, 4, 3);
        this.log_path_text.Name = StringDecoder.DecryptString(592795500);
        this.log_path_text.ReadOnly = true;
        this.log_path_text.Size = new System.Drawing.Size(304, 23);
        this.log_path_text.TabIndex = 60;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Font = new Font(StringDecoder.DecryptString(592802735), 8.25f);
        this.label3.Location = new System.Drawing.Point(112, 36);
        this.label3.Name = StringDecoder.DecryptString(592802754);
        this.label3.Size = new System.Drawing.Size(130, 13);
        this.label3.TabIndex = 59;
        this.label3.Text = StringDecoder.DecryptString(592797224);
        // 
        // check_log
        // 
        this.check_log.AutoSize = true;
        this.check_log.Checked = true;
        this.check_log.CheckState = CheckState.Checked;
        this.check_log.Location = new System.Drawing.Point(21, 35);
        this.check_log.Name = StringDecoder.DecryptString(592795538);
        this.check_log.Size = new System.Drawing.Size(86, 17);
        this.check_log.TabIndex = 58;
        this.check_log.Text = StringDecoder.DecryptString(592795559);
        this.check_log.UseVisualStyleBackColor = true;
        this.check_log.CheckedChanged += new EventHandler(this.check_log_CheckedChanged);
        // 
        // panel1
        // 
        this.panel1.BackColor = Color.WhiteSmoke;
        this.panel1.Controls.Add(this.rbNoDelete);
        this.panel1.Controls.Add(this.rbDelete);
        this.panel1.Dock = DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = StringDecoder.DecryptString(592802306);
        this.panel1.Size = new System.Drawing.Size(693, 49);
        this.panel1.TabIndex = 23;
        // 
        // rbNoDelete
        // 
        this.rbNoDelete.AutoSize = true;
        this.rbNoDelete.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbNoDelete.ImageIndex = 3;
        this.rbNoDelete.Location = new System.Drawing.Point(238, 16);
        this.rbNoDelete.Name = StringDecoder.DecryptString(592797270);
        this.rbNoDelete.Size = new System.Drawing.Size(137, 17);
        this.rbNoDelete.TabIndex = 5;
        this.rbNoDelete.Text = StringDecoder.DecryptString(592797285);
        this.rbNoDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbNoDelete.UseVisualStyleBackColor = true;
        this.rbNoDelete.CheckedChanged += new EventHandler(this.rbNoDelete_CheckedChanged);
        // 
        // rbDelete
        // 
        this.rbDelete.AutoSize = true;
        this.rbDelete.Checked = true;
        this.rbDelete.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbDelete.ImageIndex = 3;
        this.rbDelete.Location = new System.Drawing.Point(35, 16);
        this.rbDelete.Name = StringDecoder.DecryptString(592797319);
        this.rbDelete.Size = new System.Drawing.Size(106, 17);
        this.rbDelete.TabIndex = 4;
        this.rbDelete.TabStop = true;
        this.rbDelete.Text = StringDecoder.DecryptString(592797331);
        this.rbDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbDelete.UseVisualStyleBackColor = true;
        this.rbDelete.CheckedChanged += new EventHandler(this.rbDelete_CheckedChanged);
        // 
        // cancel_btn
        // 
        this.cancel_btn.BackColor = Color.RoyalBlue;
        this.cancel_btn.FlatStyle = FlatStyle.Flat;
        this.cancel_btn.Font = new Font(StringDecoder.DecryptString(592802735), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.cancel_btn.ForeColor = Color.White;
        this.cancel_btn.Location = new System.Drawing.Point(426, 580);
        this.cancel_btn.Name = StringDecoder.DecryptString(592803224);
        this.cancel_btn.Size = new System.Drawing.Size(105, 31);
        this.cancel_btn.TabIndex = 20;
        this.cancel_btn.Text = StringDecoder.DecryptString(592803240);
        this.cancel_btn.UseVisualStyleBackColor = false;
        this.cancel_btn.Click += new EventHandler(this.cancel_btn_Click);
        // 
        // groupBox4
        // 
        this.groupBox4.Controls.Add(this.rbColon);
        this.groupBox4.Controls.Add(this.rbUnderscore);
        this.groupBox4.Controls.Add(this.rbSubject);
        this.groupBox4.Controls.Add(this.rbDashPad);
        this.groupBox4.Controls.Add(this.rbDotPad);
        this.groupBox4.Controls.Add(this.rbDefault);
        this.groupBox4.Controls.Add(this.rbPlus);
        this.groupBox4.Controls.Add(this.rbDash);
        this.groupBox4.Controls.Add(this.rbQuotes);
        this.groupBox4.Controls.Add(this.rbTilda);
        this.groupBox4.Controls.Add(this.rbYear);
        this.groupBox4.Controls.Add(this.rbMonth);
        this.groupBox4.Controls.Add(this.folder_with_mails);
        this.groupBox4.Controls.Add(this.folder_without_mails);
        this.groupBox4.Location = new System.Drawing.Point(14, 58);
        this.groupBox4.Margin = new Padding(4, 3, 4, 3);
        this.groupBox4.Name = StringDecoder.DecryptString(592797352);
        this.groupBox4.Padding = new Padding(4, 3, 4, 3);
        this.groupBox4.Size = new System.Drawing.Size(666, 166);
        this.groupBox4.TabIndex = 17;
        this.groupBox4.TabStop = false;
        this.groupBox4.Text = StringDecoder.DecryptString(592797368);
        // 
        // rbColon
        // 
        this.rbColon.AutoSize = true;
        this.rbColon.Location = new System.Drawing.Point(258, 110);
        this.rbColon.Margin = new Padding(4, 3, 4, 3);
        this.rbColon.Name = StringDecoder.DecryptString(592797404);
        this.rbColon.Size = new System.Drawing.Size(196, 17);
        this.rbColon.TabIndex = 15;
        this.rbColon.Text = StringDecoder.DecryptString(592797420);
        this.rbColon.TextAlign = ContentAlignment.MiddleRight;
        this.rbColon.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbColon.UseVisualStyleBackColor = true;
        this.rbColon.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbUnderscore
        // 
        this.rbUnderscore.AutoSize = true;
        this.rbUnderscore.Location = new System.Drawing.Point(31, 110);
        this.rbUnderscore.Margin = new Padding(4, 3, 4, 3);
        this.rbUnderscore.Name = StringDecoder.DecryptString(592797461);
        this.rbUnderscore.Size = new System.Drawing.Size(178, 17);
        this.rbUnderscore.TabIndex = 14;
        this.rbUnderscore.Text = StringDecoder.DecryptString(592797477);
        this.rbUnderscore.TextAlign = ContentAlignment.MiddleRight;
        this.rbUnderscore.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbUnderscore.UseVisualStyleBackColor = true;
        this.rbUnderscore.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbSubject
        // 
        this.rbSubject.AutoSize = true;
        this.rbSubject.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbSubject.Location = new System.Drawing.Point(496, 84);
        this.rbSubject.Margin = new Padding(4, 3, 4, 3);
        this.rbSubject.Name = StringDecoder.DecryptString(592797518);
        this.rbSubject.Size = new System.Drawing.Size(130, 17);
        this.rbSubject.TabIndex = 13;
        this.rbSubject.Text = StringDecoder.DecryptString(592797528);
        this.rbSubject.TextAlign = ContentAlignment.MiddleRight;
        this.rbSubject.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbSubject.UseVisualStyleBackColor = true;
        this.rbSubject.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbDashPad
        // 
        this.rbDashPad.AutoSize = true;
        this.rbDashPad.Location = new System.Drawing.Point(258, 138);
        this.rbDashPad.Margin = new Padding(4, 3, 4, 3);
        this.rbDashPad.Name = StringDecoder.DecryptString(592795994);
        this.rbDashPad.Size = new System.Drawing.Size(130, 17);
        this.rbDashPad.TabIndex = 12;
        this.rbDashPad.Text = StringDecoder.DecryptString(592797563);
        this.rbDashPad.TextAlign = ContentAlignment.MiddleRight;
        this.rbDashPad.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbDashPad.UseVisualStyleBackColor = true;
        this.rbDashPad.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbDotPad
        // 
        this.rbDotPad.AutoSize = true;
        this.rbDotPad.Location = new System.Drawing.Point(31, 138);
        this.rbDotPad.Margin = new Padding(4, 3, 4, 3);
        this.rbDotPad.Name = StringDecoder.DecryptString(592795982);
        this.rbDotPad.Size = new System.Drawing.Size(77, 17);
        this.rbDotPad.TabIndex = 11;
        this.rbDotPad.Text = StringDecoder.DecryptString(592797598);
        this.rbDotPad.TextAlign = ContentAlignment.MiddleRight;
        this.rbDotPad.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbDotPad.UseVisualStyleBackColor = true;
        this.rbDotPad.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbDefault
        // 
        this.rbDefault.AutoSize = true;
        this.rbDefault.Location = new System.Drawing.Point(496, 114);
        this.rbDefault.Margin = new Padding(4, 3, 4, 3);
        this.rbDefault.Name = StringDecoder.DecryptString(592797612);
        this.rbDefault.Size = new System.Drawing.Size(122, 17);
        this.rbDefault.TabIndex = 10;
        this.rbDefault.Text = StringDecoder.DecryptString(592797627);
        this.rbDefault.TextAlign = ContentAlignment.MiddleRight;
        this.rbDefault.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbDefault.UseVisualStyleBackColor = true;
        this.rbDefault.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbPlus
        // 
        this.rbPlus.AutoSize = true;
        this.rbPlus.ImageAlign = ContentAlignment.MiddleLeft;
        this.rbPlus.Location = new System.Drawing.Point(258, 84);
        this.rbPlus.Margin = new Padding(4, 3, 4, 3);
        this.rbPlus.Name = StringDecoder.DecryptString(592797660);
        this.rbPlus.Size = new System.Drawing.Size(152, 17);
        this.rbPlus.TabIndex = 9;
        this.rbPlus.Text = StringDecoder.DecryptString(592797686);
        this.rbPlus.TextAlign = ContentAlignment.MiddleRight;
        this.rbPlus.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbPlus.UseVisualStyleBackColor = true;
        this.rbPlus.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbDash
        // 
        this.rbDash.AutoSize = true;
        this.rbDash.Location = new System.Drawing.Point(31, 84);
        this.rbDash.Margin = new Padding(4, 3, 4, 3);
        this.rbDash.Name = StringDecoder.DecryptString(592796693);
        this.rbDash.Size = new System.Drawing.Size(106, 17);
        this.rbDash.TabIndex = 8;
        this.rbDash.Text = StringDecoder.DecryptString(592796709);
        this.rbDash.TextAlign = ContentAlignment.MiddleRight;
        this.rbDash.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbDash.UseVisualStyleBackColor = true;
        this.rbDash.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbQuotes
        // 
        this.rbQuotes.AutoSize = true;
        this.rbQuotes.Location = new System.Drawing.Point(31, 54);
        this.rbQuotes.Margin = new Padding(4, 3, 4, 3);
        this.rbQuotes.Name = StringDecoder.DecryptString(592796735);
        this.rbQuotes.Size = new System.Drawing.Size(81, 17);
        this.rbQuotes.TabIndex = 7;
        this.rbQuotes.Text = StringDecoder.DecryptString(592796737);
        this.rbQuotes.TextAlign = ContentAlignment.MiddleRight;
        this.rbQuotes.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbQuotes.UseVisualStyleBackColor = true;
        this.rbQuotes.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbTilda
        // 
        this.rbTilda.AutoSize = true;
        this.rbTilda.ImageIndex = 6;
        this.rbTilda.Location = new System.Drawing.Point(496, 26);
        this.rbTilda.Margin = new Padding(4, 3, 4, 3);
        this.rbTilda.Name = StringDecoder.DecryptString(592796764);
        this.rbTilda.Size = new System.Drawing.Size(73, 17);
        this.rbTilda.TabIndex = 6;
        this.rbTilda.Text = StringDecoder.DecryptString(592796782);
        this.rbTilda.TextAlign = ContentAlignment.MiddleRight;
        this.rbTilda.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbTilda.UseVisualStyleBackColor = true;
        this.rbTilda.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbYear
        // 
        this.rbYear.AutoSize = true;
        this.rbYear.Location = new System.Drawing.Point(496, 54);
        this.rbYear.Margin = new Padding(4, 3, 4, 3);
        this.rbYear.Name = StringDecoder.DecryptString(592796797);
        this.rbYear.Size = new System.Drawing.Size(92, 17);
        this.rbYear.TabIndex = 5;
        this.rbYear.Text = StringDecoder.DecryptString(592796812);
        this.rbYear.TextAlign = ContentAlignment.MiddleRight;
        this.rbYear.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbYear.UseVisualStyleBackColor = true;
        this.rbYear.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // rbMonth
        // 
        this.rbMonth.AutoSize = true;
        this.rbMonth.Location = new System.Drawing.Point(258, 54);
        this.rbMonth.Margin = new Padding(4, 3, 4, 3);
        this.rbMonth.Name = StringDecoder.DecryptString(592796825);
        this.rbMonth.Size = new System.Drawing.Size(93, 17);
        this.rbMonth.TabIndex = 4;
        this.rbMonth.Text = StringDecoder.DecryptString(592796840);
        this.rbMonth.TextAlign = ContentAlignment.MiddleRight;
        this.rbMonth.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.rbMonth.UseVisualStyleBackColor = true;
        this.rbMonth.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // folder_with_mails
        // 
        this.folder_with_mails.AutoSize = true;
        this.folder_with_mails.Checked = true;
        this.folder_with_mails.ImageAlign = ContentAlignment.MiddleLeft;
        this.folder_with_mails.ImageIndex = 3;
        this.folder_with_mails.Location = new System.Drawing.Point(31, 26);
        this.folder_with_mails.Name = StringDecoder.DecryptString(592796869);
        this.folder_with_mails.Size = new System.Drawing.Size(169, 17);
        this.folder_with_mails.TabIndex = 3;
        this.folder_with_mails.TabStop = true;
        this.folder_with_mails.Text = StringDecoder.DecryptString(592796887);
        this.folder_with_mails.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.folder_with_mails.UseVisualStyleBackColor = true;
        this.folder_with_mails.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // folder_without_mails
        // 
        this.folder_without_mails.AutoSize = true;
        this.folder_without_mails.ImageIndex = 2;
        this.folder_without_mails.Location = new System.Drawing.Point(258, 26);
        this.folder_without_mails.Margin = new Padding(4, 3, 4, 3);
        this.folder_without_mails.Name = StringDecoder.DecryptString(592796926);
        this.folder_without_mails.Size = new System.Drawing.Size(86, 17);
        this.folder_without_mails.TabIndex = 0;
        this.folder_without_mails.Text = StringDecoder.DecryptString(592796928);
        this.folder_without_mails.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.folder_without_mails.UseVisualStyleBackColor = true;
        this.folder_without_mails.CheckedChanged += new EventHandler(this.folder_naming_convention_CheckedChanged);
        // 
        // groupBox5
        // 
        this.groupBox5.Controls.Add(this.label4);
        this.groupBox5.Controls.Add(this.folder_naming_convention);
        this.groupBox5.Location = new System.Drawing.Point(14, 230);
        this.groupBox5.Margin = new Padding(4, 3, 4, 3);
        this.groupBox5.Name = StringDecoder.DecryptString(592796959);
        this.groupBox5.Padding = new Padding(4, 3, 4, 3);
        this.groupBox5.Size = new System.Drawing.Size(666, 74);
        this.groupBox5.TabIndex = 19;
        this.groupBox5.TabStop = false;
        this.groupBox5.Text = StringDecoder.DecryptString(592796968);
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(26, 37);
        this.label4.Margin = new Padding(4, 0, 4, 0);
        this.label4.Name = StringDecoder.DecryptString(592801835);
        this.label4.Size = new System.Drawing.Size(214, 13);
        this.label4.TabIndex = 1;
        this.label4.Text = StringDecoder.DecryptString(592797026);
        // 
        // folder_naming_convention
        // 
        this.folder_naming_convention.Font = new Font(StringDecoder.DecryptString(592802735), 9.25f);
        this.folder_naming_convention.FormattingEnabled = true;
        this.folder_naming_convention.Items.AddRange(new object[] {StringDecoder.DecryptString(592797074),StringDecoder.DecryptString(592797092),StringDecoder.DecryptString(592797127),StringDecoder.DecryptString(592797158),StringDecoder.DecryptString(592797177),StringDecoder.DecryptString(592790053),StringDecoder.DecryptString(592790081),StringDecoder.DecryptString(592790125),StringDecoder.DecryptString(592790153)});
        this.folder_naming_convention.Location = new System.Drawing.Point(258, 31);
        this.folder_naming_convention.Margin = new Padding(4, 3, 4, 3);
        this.folder_naming_convention.Name = StringDecoder.DecryptString(592790181);
        this.folder_naming_convention.Size = new System.Drawing.Size(316, 23);
        this.folder_naming_convention.TabIndex = 0;
        this.folder_naming_convention.Text = StringDecoder.DecryptString(592797074);
        // 
        // button2
        // 
        this.button2.BackColor = Color.RoyalBlue;
        this.button2.FlatStyle = FlatStyle.Flat;
        this.button2.Font = new Font(StringDecoder.DecryptString(592802735), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button2.ForeColor = Color.White;
        this.button2.ImageAlign = ContentAlignment.MiddleRight;
        this.button2.Location = new System.Drawing.Point(576, 580);
        this.button2.Name = StringDecoder.DecryptString(592795570);
        this.button2.Size = new System.Drawing.Size(105, 31);
        this.button2.TabIndex = 21;
        this.button2.Text = StringDecoder.DecryptString(592795586);
        this.button2.UseVisualStyleBackColor = false;
        this.button2.Click += new EventHandler(this.convert_btn_Click);
        // 
        // groupBox3
        // 
        this.groupBox3.Controls.Add(this.dest_path_btn);
        this.groupBox3.Controls.Add(this.dest_path_text);
        this.groupBox3.Controls.Add(this.label6);
        this.groupBox3.Location = new System.Drawing.Point(14, 491);
        this.groupBox3.Margin = new Padding(4, 3, 4, 3);
        this.groupBox3.Name = StringDecoder.DecryptString(592790206);
        this.groupBox3.Padding = new Padding(4, 3, 4, 3);
        this.groupBox3.Size = new System.Drawing.Size(666, 74);
        this.groupBox3.TabIndex = 18;
        this.groupBox3.TabStop = false;
        this.groupBox3.Text = StringDecoder.DecryptString(592790222);
        // 
        // dest_path_btn
        // 
        this.dest_path_btn.BackColor = Color.RoyalBlue;
        this.dest_path_btn.FlatStyle = FlatStyle.Flat;
        this.dest_path_btn.Font = new Font(StringDecoder.DecryptString(592802735), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.dest_path_btn.ForeColor = Color.White;
        this.dest_path_btn.ImageAlign = ContentAlignment.MiddleRight;
        this.dest_path_btn.Location = new System.Drawing.Point(545, 26);
        this.dest_path_btn.Name = StringDecoder.DecryptString(592804485);
        this.dest_path_btn.Size = new System.Drawing.Size(105, 31);
        this.dest_path_btn.TabIndex = 23;
        this.dest_path_btn.Text = StringDecoder.DecryptString(592804485);
        this.dest_path_btn.UseVisualStyleBackColor = false;
        this.dest_path_btn.Click += new EventHandler(this.folder_browse_btn_Click);
        // 
        // dest_path_text
        // 
        this.dest_path_text.BackColor = Color.White;
        this.dest_path_text.Font = new Font(StringDecoder.DecryptString(592802735), 10f);
        this.dest_path_text.Location = new System.Drawing.Point(141, 30);
        this.dest_path_text.Margin = new Padding(4, 3, 4, 3);
        this.dest_path_text.Name = StringDecoder.DecryptString(592790233);
        this.dest_path_text.ReadOnly = true;
        this.dest_path_text.Size = new System.Drawing.Size(383, 23);
        this.dest_path_text.TabIndex = 1;
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(18, 35);
        this.label6.Margin = new Padding(4, 0, 4, 0);
        this.label6.Name = StringDecoder.DecryptString(592801800);
        this.label6.Size = new System.Drawing.Size(118, 13);
        this.label6.TabIndex = 0;
        this.label6.Text = StringDecoder.DecryptString(592790259);
        // 
        // imageList2
        // 
        this.imageList2.ImageStream = ((ImageListStreamer)(componentResourceManager.GetObject(StringDecoder.DecryptString(592790293))));
        this.imageList2.TransparentColor = Color.Transparent;
        this.imageList2.Images.SetKeyName(0, StringDecoder.DecryptString(592790320));
        this.imageList2.Images.SetKeyName(1, StringDecoder.DecryptString(592790338));
        this.imageList2.Images.SetKeyName(2, StringDecoder.DecryptString(592790354));
        this.imageList2.Images.SetKeyName(3, StringDecoder.DecryptString(592799124));
        this.imageList2.Images.SetKeyName(4, StringDecoder.DecryptString(592790372));
        this.imageList2.Images.SetKeyName(5, StringDecoder.DecryptString(592790387));
        this.imageList2.Images.SetKeyName(6, StringDecoder.DecryptString(592798965));
        this.imageList2.Images.SetKeyName(7, StringDecoder.DecryptString(592790402));
        // 
        // ExportForm
        // 
        this.AcceptButton = this.button2;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new System.Drawing.Size(991, 623);
        this.Controls.Add(this.splitContainer1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)componentResourceManager.GetObject(StringDecoder.DecryptString(592801894));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(592800451);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecryptString(592800451);
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        this.splitContainer1.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.groupBox4.ResumeLayout(false);
        this.groupBox4.PerformLayout();
        this.groupBox5.ResumeLayout(false);
        this.groupBox5.PerformLayout();
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.ResumeLayout(false);
    }
}
