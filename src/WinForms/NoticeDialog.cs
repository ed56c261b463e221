/*
 * Shows a fixed trial notice with one OK button that is also the accept button, so either clicking
 * it or pressing Enter closes the dialog with DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>The trial notice: shown where the trial version does not save, and when the user chooses to buy.</summary>
public sealed class NoticeDialog : Form
{
    private IContainer components = null;
    private Label noticeLabel;
    private Button okButton;

    public NoticeDialog()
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

    private void InitializeComponent()
    {
        this.noticeLabel = new Label();
        this.okButton = new Button();
        this.SuspendLayout();
        // 
        // noticeLabel
        // 
        this.noticeLabel.Location = new Point(16, 16);
        this.noticeLabel.Name = "noticeLabel";
        this.noticeLabel.Size = new Size(368, 64);
        this.noticeLabel.TabIndex = 0;
        this.noticeLabel.Text = "This is the trial version. It converts at most 20 items of each folder, and it does not save single messages or search results. Buy the full version to save them all.";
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
        // NoticeDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(400, 133);
        this.Controls.Add(this.noticeLabel);
        this.Controls.Add(this.okButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "NoticeDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Trial version";
        this.ResumeLayout(false);
    }
}
