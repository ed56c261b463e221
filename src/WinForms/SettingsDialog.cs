/*
 * Shows a fixed notice that the Inbox could not be reached; it has no inputs and its only button
 * closes it with DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>Asks the user to check the connection settings when the mailbox's Inbox can't be reached.</summary>
public sealed class SettingsDialog : Form
{
    private IContainer components = null;
    private Label settingsLabel;
    private Button okButton;

    public SettingsDialog()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// No CancelButton is set, so Escape does not close this form; Enter presses OK through
    /// AcceptButton.
    /// </summary>
    private void InitializeComponent()
    {
        this.settingsLabel = new Label();
        this.okButton = new Button();
        this.SuspendLayout();
        // 
        // settingsLabel
        // 
        this.settingsLabel.Location = new Point(16, 16);
        this.settingsLabel.Name = "settingsLabel";
        this.settingsLabel.Size = new Size(368, 64);
        this.settingsLabel.TabIndex = 0;
        this.settingsLabel.Text = "The Inbox of the mailbox could not be reached. Check the server address, the user name and the password, then start the upload again.";
        // 
        // okButton
        // 
        this.okButton.BackColor = Color.RoyalBlue;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.FlatStyle = FlatStyle.Flat;
        this.okButton.ForeColor = Color.White;
        this.okButton.Location = new Point(279, 88);
        this.okButton.Name = "okButton";
        this.okButton.Size = new Size(105, 31);
        this.okButton.TabIndex = 1;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = false;
        // 
        // SettingsDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(400, 133);
        this.Controls.Add(this.settingsLabel);
        this.Controls.Add(this.okButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SettingsDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Connection settings";
        this.ResumeLayout(false);
    }
}
