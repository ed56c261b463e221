/*
 * Collects the upload options in a modal form. After ShowDialog returns OK, the caller reads them
 * through the four getters, and each one returns the current state of a single control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The options of an upload to an Exchange mailbox: into the mailbox's own folders or under its
/// Inbox, inside a new folder or not, and mail, contacts only or calendars only.
/// </summary>
public sealed class SourceSelectionDialog : Form
{
    private IContainer components = null;
    private RadioButton rootRadioButton;
    private RadioButton inboxRadioButton;
    private Label folderLabel;
    private TextBox folderTextBox;
    private CheckBox contactsCheckBox;
    private CheckBox calendarsCheckBox;
    private Button okButton;
    private Button cancelButton;

    public SourceSelectionDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>True to upload into the mailbox's own folders, false to upload under its Inbox.</summary>
    public bool IntoOwnFolders()
    {
        // Starts checked, and the two radio buttons share the form, so exactly one is checked and
        // false means the Inbox option.
        return this.rootRadioButton.Checked;
    }

    /// <summary>The new folder that holds the upload; empty for none.</summary>
    public string NewFolder()
    {
        // Returns the text as typed, without trimming, so a name made only of spaces does not
        // count as empty.
        return this.folderTextBox.Text;
    }

    /// <summary>True to upload the contacts only.</summary>
    public bool ContactsOnly()
    {
        // Not tied to the calendars box: both can be ticked at once, and the caller decides what
        // that means.
        return this.contactsCheckBox.Checked;
    }

    /// <summary>True to upload the calendars only.</summary>
    public bool CalendarsOnly()
    {
        return this.calendarsCheckBox.Checked;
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
        this.rootRadioButton = new RadioButton();
        this.inboxRadioButton = new RadioButton();
        this.folderLabel = new Label();
        this.folderTextBox = new TextBox();
        this.contactsCheckBox = new CheckBox();
        this.calendarsCheckBox = new CheckBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // rootRadioButton
        // 
        this.rootRadioButton.AutoSize = true;
        this.rootRadioButton.Checked = true;
        this.rootRadioButton.Location = new Point(24, 20);
        this.rootRadioButton.Name = "rootRadioButton";
        this.rootRadioButton.Size = new Size(220, 17);
        this.rootRadioButton.TabIndex = 0;
        this.rootRadioButton.TabStop = true;
        this.rootRadioButton.Text = "Into the mailbox's own folders";
        this.rootRadioButton.UseVisualStyleBackColor = true;
        // 
        // inboxRadioButton
        // 
        this.inboxRadioButton.AutoSize = true;
        this.inboxRadioButton.Location = new Point(24, 44);
        this.inboxRadioButton.Name = "inboxRadioButton";
        this.inboxRadioButton.Size = new Size(150, 17);
        this.inboxRadioButton.TabIndex = 1;
        this.inboxRadioButton.Text = "Under the Inbox";
        this.inboxRadioButton.UseVisualStyleBackColor = true;
        // 
        // folderLabel
        // 
        this.folderLabel.AutoSize = true;
        this.folderLabel.Location = new Point(21, 76);
        this.folderLabel.Name = "folderLabel";
        this.folderLabel.Size = new Size(200, 13);
        this.folderLabel.TabIndex = 2;
        this.folderLabel.Text = "New folder for the upload (empty: none):";
        // 
        // folderTextBox
        // 
        this.folderTextBox.Location = new Point(24, 94);
        this.folderTextBox.Name = "folderTextBox";
        this.folderTextBox.Size = new Size(360, 20);
        this.folderTextBox.TabIndex = 3;
        // 
        // contactsCheckBox
        // 
        this.contactsCheckBox.AutoSize = true;
        this.contactsCheckBox.Location = new Point(24, 128);
        this.contactsCheckBox.Name = "contactsCheckBox";
        this.contactsCheckBox.Size = new Size(100, 17);
        this.contactsCheckBox.TabIndex = 4;
        this.contactsCheckBox.Text = "Contacts only";
        this.contactsCheckBox.UseVisualStyleBackColor = true;
        // 
        // calendarsCheckBox
        // 
        this.calendarsCheckBox.AutoSize = true;
        this.calendarsCheckBox.Location = new Point(200, 128);
        this.calendarsCheckBox.Name = "calendarsCheckBox";
        this.calendarsCheckBox.Size = new Size(100, 17);
        this.calendarsCheckBox.TabIndex = 5;
        this.calendarsCheckBox.Text = "Calendars only";
        this.calendarsCheckBox.UseVisualStyleBackColor = true;
        // 
        // okButton
        // 
        this.okButton.BackColor = Color.RoyalBlue;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.FlatStyle = FlatStyle.Flat;
        this.okButton.ForeColor = Color.White;
        this.okButton.Location = new Point(166, 160);
        this.okButton.Name = "okButton";
        this.okButton.Size = new Size(105, 31);
        this.okButton.TabIndex = 6;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = false;
        // 
        // cancelButton
        // 
        this.cancelButton.BackColor = Color.RoyalBlue;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.FlatStyle = FlatStyle.Flat;
        this.cancelButton.ForeColor = Color.White;
        this.cancelButton.Location = new Point(279, 160);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new Size(105, 31);
        this.cancelButton.TabIndex = 7;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = false;
        // 
        // SourceSelectionDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(400, 205);
        this.Controls.Add(this.rootRadioButton);
        this.Controls.Add(this.inboxRadioButton);
        this.Controls.Add(this.folderLabel);
        this.Controls.Add(this.folderTextBox);
        this.Controls.Add(this.contactsCheckBox);
        this.Controls.Add(this.calendarsCheckBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SourceSelectionDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Upload options";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
