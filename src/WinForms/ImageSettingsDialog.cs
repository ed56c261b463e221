/*
 * Collects the PST export options in a modal dialog: whether every OLM file goes into one PST, and
 * whether the PST is split, into parts of what size and unit. The caller shows the dialog and,
 * after OK, reads the choices through OnePst, SplitPst, SplitSize and SplitUnit. These read the
 * controls directly, so they return whatever state the controls hold when called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The options of the PST export: one PST for all OLM files or one for each, and the split of
/// the PST into parts of a given size.
/// </summary>
public sealed class ImageSettingsDialog : Form
{
    private IContainer components = null;
    private CheckBox onePstCheckBox;
    private CheckBox splitCheckBox;
    private NumericUpDown splitSizeUpDown;
    private ComboBox splitUnitComboBox;
    private Label trialLabel;
    private Button okButton;
    private Button cancelButton;

    public ImageSettingsDialog(bool isTrial)
    {
        this.InitializeComponent();
        // The trial note shows only when the caller passes true, and this must follow
        // InitializeComponent, which creates the label.
        this.trialLabel.Visible = isTrial;
    }

    /// <summary>The size of a part, in the unit of SplitUnit.</summary>
    public decimal SplitSize()
    {
        // The control keeps this between 1 and 100000, with 5 as the default, and returns it even
        // when splitting is unchecked.
        return this.splitSizeUpDown.Value;
    }

    /// <summary>The unit of a part: the text that MailExportForm reads as megabytes, or "GB".</summary>
    public string SplitUnit()
    {
        // Index 0 is the first list item; any other index, including the default 1, gives "GB".
        return this.splitUnitComboBox.SelectedIndex == 0 ? StringDecoder.DecryptString(592803077) : "GB";
    }

    /// <summary>True for one PST holding every OLM file, false for one PST per file.</summary>
    public bool OnePst()
    {
        return this.onePstCheckBox.Checked;
    }

    /// <summary>True when the PST is split into parts after it is written.</summary>
    public bool SplitPst()
    {
        return this.splitCheckBox.Checked;
    }

    private void SplitCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        // Size and unit are editable only while splitting is checked, and both start disabled to
        // match the unchecked box.
        this.splitSizeUpDown.Enabled = this.splitCheckBox.Checked;
        this.splitUnitComboBox.Enabled = this.splitCheckBox.Checked;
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
        this.onePstCheckBox = new CheckBox();
        this.splitCheckBox = new CheckBox();
        this.splitSizeUpDown = new NumericUpDown();
        this.splitUnitComboBox = new ComboBox();
        this.trialLabel = new Label();
        this.okButton = new Button();
        this.cancelButton = new Button();
        ((ISupportInitialize)(this.splitSizeUpDown)).BeginInit();
        this.SuspendLayout();
        // 
        // onePstCheckBox
        // 
        this.onePstCheckBox.AutoSize = true;
        this.onePstCheckBox.Location = new Point(24, 20);
        this.onePstCheckBox.Name = "onePstCheckBox";
        this.onePstCheckBox.Size = new Size(220, 17);
        this.onePstCheckBox.TabIndex = 0;
        this.onePstCheckBox.Text = "One PST file for all the OLM files";
        this.onePstCheckBox.UseVisualStyleBackColor = true;
        // 
        // splitCheckBox
        // 
        this.splitCheckBox.AutoSize = true;
        this.splitCheckBox.Location = new Point(24, 52);
        this.splitCheckBox.Name = "splitCheckBox";
        this.splitCheckBox.Size = new Size(150, 17);
        this.splitCheckBox.TabIndex = 1;
        this.splitCheckBox.Text = "Split the PST into parts of";
        this.splitCheckBox.UseVisualStyleBackColor = true;
        this.splitCheckBox.CheckedChanged += new EventHandler(this.SplitCheckBox_CheckedChanged);
        // 
        // splitSizeUpDown
        // 
        this.splitSizeUpDown.Enabled = false;
        this.splitSizeUpDown.Location = new Point(200, 50);
        this.splitSizeUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        this.splitSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.splitSizeUpDown.Name = "splitSizeUpDown";
        this.splitSizeUpDown.Size = new Size(80, 20);
        this.splitSizeUpDown.TabIndex = 2;
        this.splitSizeUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
        // 
        // splitUnitComboBox
        // 
        this.splitUnitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.splitUnitComboBox.Enabled = false;
        this.splitUnitComboBox.Items.AddRange(new object[] { "MB", "GB" });
        this.splitUnitComboBox.Location = new Point(290, 49);
        this.splitUnitComboBox.Name = "splitUnitComboBox";
        this.splitUnitComboBox.SelectedIndex = 1;
        this.splitUnitComboBox.Size = new Size(60, 21);
        this.splitUnitComboBox.TabIndex = 3;
        // 
        // trialLabel
        // 
        this.trialLabel.Location = new Point(21, 84);
        this.trialLabel.Name = "trialLabel";
        this.trialLabel.Size = new Size(360, 20);
        this.trialLabel.TabIndex = 4;
        this.trialLabel.Text = "Trial version: at most 20 items of each folder are converted.";
        // 
        // okButton
        // 
        this.okButton.BackColor = Color.RoyalBlue;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.FlatStyle = FlatStyle.Flat;
        this.okButton.ForeColor = Color.White;
        this.okButton.Location = new Point(166, 116);
        this.okButton.Name = "okButton";
        this.okButton.Size = new Size(105, 31);
        this.okButton.TabIndex = 5;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = false;
        // 
        // cancelButton
        // 
        this.cancelButton.BackColor = Color.RoyalBlue;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.FlatStyle = FlatStyle.Flat;
        this.cancelButton.ForeColor = Color.White;
        this.cancelButton.Location = new Point(279, 116);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new Size(105, 31);
        this.cancelButton.TabIndex = 6;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = false;
        // 
        // ImageSettingsDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(400, 161);
        this.Controls.Add(this.onePstCheckBox);
        this.Controls.Add(this.splitCheckBox);
        this.Controls.Add(this.splitSizeUpDown);
        this.Controls.Add(this.splitUnitComboBox);
        this.Controls.Add(this.trialLabel);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ImageSettingsDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "PST options";
        ((ISupportInitialize)(this.splitSizeUpDown)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
