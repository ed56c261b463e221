/*
 * WinForms dialog for saving a list of MAPI messages to disk. Browse fills the read-only folder
 * box, and Save takes the extension and SaveOptions from the ticked format button. Each message is
 * converted to a MailMessage and written under a name built from its subject, with a counter added
 * when that name is taken. A message that throws while saving is skipped. The number actually
 * saved is reported before the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;

namespace DorneRex
{
    /// <summary>
    /// Saves the search hits it is handed into a folder, one file a message, in the chosen
    /// format. On a trial, at most 20 are saved.
    /// </summary>
    public sealed class ExportForm2 : Form
    {
        /// <summary>
        /// Each of these characters in a subject becomes '-' in the file name. The list covers the
        /// characters Windows forbids plus a few more.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
        /// <summary>
        /// Handed in by the caller and saved in list order.
        /// </summary>
        private readonly List<MapiMessage> messages;
        /// <summary>
        /// When true, saving stops once 20 files have been written.
        /// </summary>
        private readonly bool isTrial;
        private IContainer components = null;
        private GroupBox formatGroupBox;
        private RadioButton emlRadioButton;
        private RadioButton msgRadioButton;
        private RadioButton htmlRadioButton;
        private RadioButton mhtmlRadioButton;
        private Label folderLabel;
        private TextBox folderTextBox;
        private Button browseButton;
        private Button exportButton;
        private Button cancelButton;
        private FolderBrowserDialog folderBrowserDialog;

        /// <summary>
        /// The title shows the message count and also serves as the caption of this dialog's
        /// message boxes.
        /// </summary>
        public ExportForm2(List<MapiMessage> messages, bool isTrial)
        {
            this.InitializeComponent();
            this.messages = messages;
            this.isTrial = isTrial;
            this.Text = messages.Count + " message(s) to save";
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // The folder box is read-only, so this is the only way to fill it.
            if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.folderTextBox.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            string folder = this.folderTextBox.Text;
            // Stays empty until a folder has been browsed to.
            if (folder == string.Empty)
            {
                MessageBox.Show(this, "Choose the folder to save the messages in.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // EML is the fallback when none of the other three buttons is ticked, and it starts
            // ticked.
            string extension = StringResources.Txt_ExtEML;
            SaveOptions options = SaveOptions.DefaultEml;
            if (this.msgRadioButton.Checked)
            {
                extension = StringResources.Txt_ExtMSG;
                options = SaveOptions.DefaultMsg;
            }
            else if (this.htmlRadioButton.Checked)
            {
                extension = StringResources.Txt_ExtHTM;
                options = SaveOptions.DefaultHtml;
            }
            else if (this.mhtmlRadioButton.Checked)
            {
                extension = StringResources.Txt_ExtMHT;
                options = SaveOptions.DefaultMhtml;
            }

            // Creates the folder if it is missing. An existing folder is left as it is.
            Directory.CreateDirectory(folder);
            int saved = 0;
            foreach (MapiMessage message in this.messages)
            {
                // Counts files written, not messages tried, so failures don't use up the trial's
                // 20. Example: with 25 messages of which 2 fail, the 22nd message gives the 20th
                // file and the loop stops there.
                if (this.isTrial && saved >= 20)
                {
                    break;
                }

                try
                {
                    MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    // Names are checked against files already in the folder, including ones
                    // written earlier in this loop, so equal subjects don't overwrite each other.
                    mailMessage.Save(UniqueFileName(folder, FileNamePart(message.Subject), extension), options);
                    // Reached only when Save returns. A message that throws is skipped and not
                    // counted.
                    saved++;
                }
                catch (Exception)
                {
                }
            }

            MessageBox.Show(this, saved + " message(s) saved.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Closes a modally shown form and reports OK, even when nothing was saved.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>The subject made fit for a file name, as the filter form makes it.</summary>
        private static string FileNamePart(string subject)
        {
            if (string.IsNullOrEmpty(subject))
            {
                // The resource text is used as it is, without filtering.
                return StringResources.Txt_Err_Sub;
            }

            foreach (char c in InvalidFileNameChars)
            {
                subject = subject.Replace(c, '-');
            }

            // Subjects longer than 25 characters keep their first 24. For example, a 30-character
            // subject becomes 24 characters, while one of 25 is kept whole.
            return subject.Length > 25 ? subject.Substring(0, 24) : subject;
        }

        /// <summary>name + extension, or with the first free counter: "name (2).eml".</summary>
        private static string UniqueFileName(string folder, string name, string extension)
        {
            string path = Path.Combine(folder, name + extension);
            // Tries counter 1, 2, … until no file exists at the path. The format resource decides
            // how name, counter, extension and the space are combined.
            for (int counter = 1; File.Exists(path); counter++)
            {
                path = Path.Combine(folder, string.Format(StringResources.Txt_FilePath_Format, name, counter, extension, " "));
            }

            return path;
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
        /// Lays out the dialog with EML ticked at start and a read-only folder box. Enter triggers
        /// Save, and Esc or Cancel closes the dialog with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.formatGroupBox = new GroupBox();
            this.emlRadioButton = new RadioButton();
            this.msgRadioButton = new RadioButton();
            this.htmlRadioButton = new RadioButton();
            this.mhtmlRadioButton = new RadioButton();
            this.folderLabel = new Label();
            this.folderTextBox = new TextBox();
            this.browseButton = new Button();
            this.exportButton = new Button();
            this.cancelButton = new Button();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.formatGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // formatGroupBox
            // 
            this.formatGroupBox.Controls.Add(this.emlRadioButton);
            this.formatGroupBox.Controls.Add(this.msgRadioButton);
            this.formatGroupBox.Controls.Add(this.htmlRadioButton);
            this.formatGroupBox.Controls.Add(this.mhtmlRadioButton);
            this.formatGroupBox.Location = new Point(16, 12);
            this.formatGroupBox.Name = "formatGroupBox";
            this.formatGroupBox.Size = new Size(456, 56);
            this.formatGroupBox.TabIndex = 0;
            this.formatGroupBox.TabStop = false;
            this.formatGroupBox.Text = "Save as";
            // 
            // emlRadioButton
            // 
            this.emlRadioButton.AutoSize = true;
            this.emlRadioButton.Checked = true;
            this.emlRadioButton.Location = new Point(16, 24);
            this.emlRadioButton.Name = "emlRadioButton";
            this.emlRadioButton.Size = new Size(48, 17);
            this.emlRadioButton.TabIndex = 0;
            this.emlRadioButton.TabStop = true;
            this.emlRadioButton.Text = "EML";
            this.emlRadioButton.UseVisualStyleBackColor = true;
            // 
            // msgRadioButton
            // 
            this.msgRadioButton.AutoSize = true;
            this.msgRadioButton.Location = new Point(120, 24);
            this.msgRadioButton.Name = "msgRadioButton";
            this.msgRadioButton.Size = new Size(48, 17);
            this.msgRadioButton.TabIndex = 1;
            this.msgRadioButton.Text = "MSG";
            this.msgRadioButton.UseVisualStyleBackColor = true;
            // 
            // htmlRadioButton
            // 
            this.htmlRadioButton.AutoSize = true;
            this.htmlRadioButton.Location = new Point(224, 24);
            this.htmlRadioButton.Name = "htmlRadioButton";
            this.htmlRadioButton.Size = new Size(55, 17);
            this.htmlRadioButton.TabIndex = 2;
            this.htmlRadioButton.Text = "HTML";
            this.htmlRadioButton.UseVisualStyleBackColor = true;
            // 
            // mhtmlRadioButton
            // 
            this.mhtmlRadioButton.AutoSize = true;
            this.mhtmlRadioButton.Location = new Point(328, 24);
            this.mhtmlRadioButton.Name = "mhtmlRadioButton";
            this.mhtmlRadioButton.Size = new Size(62, 17);
            this.mhtmlRadioButton.TabIndex = 3;
            this.mhtmlRadioButton.Text = "MHTML";
            this.mhtmlRadioButton.UseVisualStyleBackColor = true;
            // 
            // folderLabel
            // 
            this.folderLabel.AutoSize = true;
            this.folderLabel.Location = new Point(16, 87);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new Size(60, 13);
            this.folderLabel.TabIndex = 1;
            this.folderLabel.Text = "Save in:";
            // 
            // folderTextBox
            // 
            this.folderTextBox.Location = new Point(80, 84);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.ReadOnly = true;
            this.folderTextBox.Size = new Size(279, 20);
            this.folderTextBox.TabIndex = 2;
            // 
            // browseButton
            // 
            this.browseButton.BackColor = Color.RoyalBlue;
            this.browseButton.FlatStyle = FlatStyle.Flat;
            this.browseButton.ForeColor = Color.White;
            this.browseButton.Location = new Point(367, 78);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(105, 31);
            this.browseButton.TabIndex = 3;
            this.browseButton.Text = "Browse";
            this.browseButton.UseVisualStyleBackColor = false;
            this.browseButton.Click += new EventHandler(this.BrowseButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.BackColor = Color.RoyalBlue;
            this.exportButton.FlatStyle = FlatStyle.Flat;
            this.exportButton.ForeColor = Color.White;
            this.exportButton.Location = new Point(254, 128);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new Size(105, 31);
            this.exportButton.TabIndex = 4;
            this.exportButton.Text = "Save";
            this.exportButton.UseVisualStyleBackColor = false;
            this.exportButton.Click += new EventHandler(this.ExportButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = Color.RoyalBlue;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.Flat;
            this.cancelButton.ForeColor = Color.White;
            this.cancelButton.Location = new Point(367, 128);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(105, 31);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // ExportForm2
            // 
            this.AcceptButton = this.exportButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(488, 173);
            this.Controls.Add(this.formatGroupBox);
            this.Controls.Add(this.folderLabel);
            this.Controls.Add(this.folderTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm2";
            this.StartPosition = FormStartPosition.CenterParent;
            this.formatGroupBox.ResumeLayout(false);
            this.formatGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
