/*
 * Lets the user open OLM archives and shows their folder hierarchies in one tree under a single
 * root node, then opens the convert and filter forms on that same tree with the trial flag.
 * AddArchives opens each archive, builds its nodes recursively through AddFolders and adds them to
 * the root. A file that fails adds nothing while the rest still load. The convert and filter
 * buttons start disabled and are enabled only once the root holds at least one archive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Storage.Olm;
using DorneRex;
using TreeksLicensingLibrary2.EasyIntegration;

/// <summary>
/// The start form: opens OLM archives into the tree that the export form and the filter form
/// take, and opens those forms on it.
/// </summary>
public sealed class MainForm : Form
{
    private IContainer components = null;
    private TreeView archiveTree;
    private Panel buttonPanel;
    private Button openButton;
    private Button exportButton;
    private Button filterButton;
    private OpenFileDialog openFileDialog;
    /// <summary>
    /// Read once in the constructor and handed to both forms this one opens.
    /// </summary>
    private bool isTrial;

    public MainForm()
    {
        this.InitializeComponent();
        // The trial flag comes from the licence, read as ExportForm reads it.
        this.isTrial = new TLLInterface(IconLibrary.GetPublicKey(), StringDecoder.DecryptString(592802116)).MyLicense.IsDemo;
    }

    /// <summary>
    /// Adds a node for each archive under the root (Name: the archive's path, Tag: null), with the
    /// archive's folders nested below it (Name: the archive's path, Tag: the folder, ToolTipText:
    /// the folder's name).
    /// </summary>
    public void AddArchives(string[] paths)
    {
        foreach (string path in paths)
        {
            try
            {
                string fullPath = Path.GetFullPath(path);
                // The storage is disposed as soon as its nodes are built; only the folder objects
                // stored as Tags outlive this block.
                using (OlmStorage olmStorage = new OlmStorage(fullPath))
                {
                    TreeNode archiveNode = new TreeNode(Path.GetFileNameWithoutExtension(fullPath));
                    archiveNode.Name = fullPath;
                    archiveNode.ToolTipText = archiveNode.Text;
                    AddFolders(archiveNode.Nodes, olmStorage.FolderHierarchy, fullPath);
                    // The archive node joins the tree only after its whole subtree is built, so an
                    // exception partway leaves no partial entry.
                    this.archiveTree.Nodes[0].Nodes.Add(archiveNode);
                }
            }
            catch (Exception exception)
            {
                // A failing path is reported and skipped, and the loop goes on to the next path.
                MessageBox.Show(this, path + ": " + exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        this.archiveTree.Nodes[0].ExpandAll();
        // This counts every archive added so far, not just this call's, so a later batch that
        // fails entirely keeps the buttons enabled.
        this.exportButton.Enabled = this.archiveTree.Nodes[0].Nodes.Count > 0;
        this.filterButton.Enabled = this.exportButton.Enabled;
    }

    private static void AddFolders(TreeNodeCollection nodes, IEnumerable<OlmFolder> folders, string path)
    {
        foreach (OlmFolder folder in folders)
        {
            // Nodes.Add(key, text) sets Name to the archive path, the same key as the archive
            // node, so all nodes under one archive share it.
            TreeNode node = nodes.Add(path, folder.Name);
            node.Tag = folder;
            node.ToolTipText = folder.Name;
            // Recursion follows SubFolders to any depth, one call per level.
            AddFolders(node.Nodes, folder.SubFolders, path);
        }
    }

    private void OpenButton_Click(object sender, EventArgs e)
    {
        if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            // FileNames holds every picked file, since the dialog allows multiple selection.
            this.AddArchives(this.openFileDialog.FileNames);
        }
    }

    private void ExportButton_Click(object sender, EventArgs e)
    {
        // The form is modal and disposed when it closes, and it is given this form's tree control
        // itself.
        using (ExportForm exportForm = new ExportForm(this.archiveTree, this.isTrial))
        {
            exportForm.ShowDialog(this);
        }
    }

    private void FilterButton_Click(object sender, EventArgs e)
    {
        using (MailSearchForm mailSearchForm = new MailSearchForm(this.archiveTree, this.isTrial))
        {
            mailSearchForm.ShowDialog(this);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.archiveTree = new TreeView();
        this.buttonPanel = new Panel();
        this.openButton = new Button();
        this.exportButton = new Button();
        this.filterButton = new Button();
        this.openFileDialog = new OpenFileDialog();
        this.buttonPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // archiveTree
        // 
        this.archiveTree.BorderStyle = BorderStyle.None;
        this.archiveTree.Dock = DockStyle.Fill;
        this.archiveTree.Font = new Font("Segoe UI", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.archiveTree.Name = "archiveTree";
        this.archiveTree.Nodes.Add(new TreeNode("OLM files"));
        this.archiveTree.ShowNodeToolTips = true;
        this.archiveTree.TabIndex = 0;
        // 
        // buttonPanel
        // 
        this.buttonPanel.BackColor = Color.WhiteSmoke;
        this.buttonPanel.Controls.Add(this.openButton);
        this.buttonPanel.Controls.Add(this.exportButton);
        this.buttonPanel.Controls.Add(this.filterButton);
        this.buttonPanel.Dock = DockStyle.Bottom;
        this.buttonPanel.Name = "buttonPanel";
        this.buttonPanel.Size = new Size(480, 56);
        this.buttonPanel.TabIndex = 1;
        // 
        // openButton
        // 
        this.openButton.BackColor = Color.RoyalBlue;
        this.openButton.FlatStyle = FlatStyle.Flat;
        this.openButton.ForeColor = Color.White;
        this.openButton.Location = new Point(16, 12);
        this.openButton.Name = "openButton";
        this.openButton.Size = new Size(140, 31);
        this.openButton.TabIndex = 0;
        this.openButton.Text = "Open OLM files";
        this.openButton.UseVisualStyleBackColor = false;
        this.openButton.Click += new EventHandler(this.OpenButton_Click);
        // 
        // exportButton
        // 
        this.exportButton.BackColor = Color.RoyalBlue;
        this.exportButton.Enabled = false;
        this.exportButton.FlatStyle = FlatStyle.Flat;
        this.exportButton.ForeColor = Color.White;
        this.exportButton.Location = new Point(170, 12);
        this.exportButton.Name = "exportButton";
        this.exportButton.Size = new Size(140, 31);
        this.exportButton.TabIndex = 1;
        this.exportButton.Text = "Convert";
        this.exportButton.UseVisualStyleBackColor = false;
        this.exportButton.Click += new EventHandler(this.ExportButton_Click);
        // 
        // filterButton
        // 
        this.filterButton.BackColor = Color.RoyalBlue;
        this.filterButton.Enabled = false;
        this.filterButton.FlatStyle = FlatStyle.Flat;
        this.filterButton.ForeColor = Color.White;
        this.filterButton.Location = new Point(324, 12);
        this.filterButton.Name = "filterButton";
        this.filterButton.Size = new Size(140, 31);
        this.filterButton.TabIndex = 2;
        this.filterButton.Text = "Filter";
        this.filterButton.UseVisualStyleBackColor = false;
        this.filterButton.Click += new EventHandler(this.FilterButton_Click);
        // 
        // openFileDialog
        // 
        this.openFileDialog.Filter = "OLM files (*.olm)|*.olm|All files (*.*)|*.*";
        this.openFileDialog.Multiselect = true;
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(480, 520);
        this.Controls.Add(this.archiveTree);
        this.Controls.Add(this.buttonPanel);
        this.Name = "MainForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "OLM Converter";
        this.buttonPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
