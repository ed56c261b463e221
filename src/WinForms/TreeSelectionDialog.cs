/*
 * Collects a server address, a user name and a password, and on Connect passes them to
 * EWSClient.GetEWSClient. If the call fails, its message is shown and the form stays open for
 * another try. If it succeeds, the client is stored and the form closes with OK. The caller then
 * reads the client through GetClient.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;

/// <summary>
/// Logs on to the Exchange mailbox that an upload goes to. OK connects; the dialog closes only
/// when the connection is made.
/// </summary>
public class TreeSelectionDialog : Form
{
    private IContainer components = null;
    private Label serverLabel;
    private TextBox serverTextBox;
    private Label userLabel;
    private TextBox userTextBox;
    private Label passwordLabel;
    private TextBox passwordTextBox;
    private Button okButton;
    private Button cancelButton;
    /// <summary>
    /// Null until a connection succeeds; the dialog's Dispose does not dispose it.
    /// </summary>
    private IEWSClient client;

    public TreeSelectionDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>The connected client, or null before OK.</summary>
    public IEWSClient GetClient()
    {
        return this.client;
    }

    /// <summary>
    /// okButton has no DialogResult of its own, so the form closes only when this method sets
    /// DialogResult after the call returns; Enter runs this method too, through AcceptButton.
    /// </summary>
    private void OkButton_Click(object sender, EventArgs e)
    {
        try
        {
            this.client = EWSClient.GetEWSClient(this.serverTextBox.Text, this.userTextBox.Text, this.passwordTextBox.Text);
            this.DialogResult = DialogResult.OK;
        }
        catch (Exception exception)
        {
            MessageBox.Show(this, exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        this.serverLabel = new Label();
        this.serverTextBox = new TextBox();
        this.userLabel = new Label();
        this.userTextBox = new TextBox();
        this.passwordLabel = new Label();
        this.passwordTextBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // serverLabel
        // 
        this.serverLabel.AutoSize = true;
        this.serverLabel.Location = new Point(16, 23);
        this.serverLabel.Name = "serverLabel";
        this.serverLabel.Size = new Size(80, 13);
        this.serverLabel.TabIndex = 0;
        this.serverLabel.Text = "Server (EWS URL):";
        // 
        // serverTextBox
        // 
        this.serverTextBox.Location = new Point(120, 20);
        this.serverTextBox.Name = "serverTextBox";
        this.serverTextBox.Size = new Size(264, 20);
        this.serverTextBox.TabIndex = 1;
        // 
        // userLabel
        // 
        this.userLabel.AutoSize = true;
        this.userLabel.Location = new Point(16, 55);
        this.userLabel.Name = "userLabel";
        this.userLabel.Size = new Size(60, 13);
        this.userLabel.TabIndex = 2;
        this.userLabel.Text = "User name:";
        // 
        // userTextBox
        // 
        this.userTextBox.Location = new Point(120, 52);
        this.userTextBox.Name = "userTextBox";
        this.userTextBox.Size = new Size(264, 20);
        this.userTextBox.TabIndex = 3;
        // 
        // passwordLabel
        // 
        this.passwordLabel.AutoSize = true;
        this.passwordLabel.Location = new Point(16, 87);
        this.passwordLabel.Name = "passwordLabel";
        this.passwordLabel.Size = new Size(56, 13);
        this.passwordLabel.TabIndex = 4;
        this.passwordLabel.Text = "Password:";
        // 
        // passwordTextBox
        // 
        this.passwordTextBox.Location = new Point(120, 84);
        this.passwordTextBox.Name = "passwordTextBox";
        this.passwordTextBox.Size = new Size(264, 20);
        this.passwordTextBox.TabIndex = 5;
        this.passwordTextBox.UseSystemPasswordChar = true;
        // 
        // okButton
        // 
        this.okButton.BackColor = Color.RoyalBlue;
        this.okButton.FlatStyle = FlatStyle.Flat;
        this.okButton.ForeColor = Color.White;
        this.okButton.Location = new Point(166, 120);
        this.okButton.Name = "okButton";
        this.okButton.Size = new Size(105, 31);
        this.okButton.TabIndex = 6;
        this.okButton.Text = "Connect";
        this.okButton.UseVisualStyleBackColor = false;
        this.okButton.Click += new EventHandler(this.OkButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.BackColor = Color.RoyalBlue;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.FlatStyle = FlatStyle.Flat;
        this.cancelButton.ForeColor = Color.White;
        this.cancelButton.Location = new Point(279, 120);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new Size(105, 31);
        this.cancelButton.TabIndex = 7;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = false;
        // 
        // TreeSelectionDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(400, 165);
        this.Controls.Add(this.serverLabel);
        this.Controls.Add(this.serverTextBox);
        this.Controls.Add(this.userLabel);
        this.Controls.Add(this.userTextBox);
        this.Controls.Add(this.passwordLabel);
        this.Controls.Add(this.passwordTextBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "TreeSelectionDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Connect to the mailbox";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
