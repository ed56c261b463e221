/*
 * Fills a fixed-size window from one MAPI message. The constructor writes a header block of
 * sender, recipients, subject, delivery date and time, and attachment names. It puts the plain
 * body in a read-only box and shows a trial note when asked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace DorneRex
{
    /// <summary>Shows one search hit: its sender, recipients, subject, date, attachments and text.</summary>
    public sealed class MessagePreviewForm : Form
    {
        private IContainer components = null;
        private Label headerLabel;
        private TextBox bodyTextBox;
        private Label trialLabel;
        /// <summary>
        /// Close carries DialogResult.Cancel and is the form's CancelButton, so Esc closes the
        /// window too.
        /// </summary>
        private Button closeButton;

        public MessagePreviewForm(MapiMessage message, bool isTrial)
        {
            this.InitializeComponent();
            this.Text = message.Subject;
            // Attachment names are joined with commas, so a message without attachments leaves the
            // line ending right after its label.
            this.headerLabel.Text = "From: " + message.SenderName + " <" + message.SenderEmailAddress + ">\r\n"
                + "To: " + message.DisplayTo + "\r\n"
                + "Subject: " + message.Subject + "\r\n"
                + "Date: " + message.DeliveryTime.ToLongDateString() + " " + message.DeliveryTime.ToLongTimeString() + "\r\n"
                + "Attachments: " + string.Join(", ", message.Attachments.Select(a => a.LongFileName));
            this.bodyTextBox.Text = message.Body;
            this.trialLabel.Visible = isTrial;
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
            this.headerLabel = new Label();
            this.bodyTextBox = new TextBox();
            this.trialLabel = new Label();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            this.headerLabel.Location = new Point(12, 12);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new Size(600, 80);
            this.headerLabel.TabIndex = 0;
            // 
            // bodyTextBox
            // 
            this.bodyTextBox.BackColor = Color.White;
            this.bodyTextBox.Location = new Point(12, 100);
            this.bodyTextBox.Multiline = true;
            this.bodyTextBox.Name = "bodyTextBox";
            this.bodyTextBox.ReadOnly = true;
            this.bodyTextBox.ScrollBars = ScrollBars.Vertical;
            this.bodyTextBox.Size = new Size(600, 300);
            this.bodyTextBox.TabIndex = 1;
            // 
            // trialLabel
            // 
            this.trialLabel.AutoSize = true;
            this.trialLabel.Location = new Point(12, 418);
            this.trialLabel.Name = "trialLabel";
            this.trialLabel.Size = new Size(300, 13);
            this.trialLabel.TabIndex = 2;
            this.trialLabel.Text = "Trial version: saving is in the full version.";
            // 
            // closeButton
            // 
            this.closeButton.BackColor = Color.RoyalBlue;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.FlatStyle = FlatStyle.Flat;
            this.closeButton.ForeColor = Color.White;
            this.closeButton.Location = new Point(507, 410);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(105, 31);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = false;
            // 
            // MessagePreviewForm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(624, 453);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.bodyTextBox);
            this.Controls.Add(this.trialLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessagePreviewForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
