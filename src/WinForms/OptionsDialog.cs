/*
 * Shows a modal choice between going on with the trial and buying. OK closes it with
 * DialogResult.OK (Enter does the same) and Cancel with DialogResult.Cancel (as does Escape). The
 * caller reads PurchaseRequested after ShowDialog returns, before the form is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The trial gate before an export: go on with the trial export, or buy the full version.
/// </summary>
public sealed class OptionsDialog : Form
{
    private IContainer components = null;
    private Label trialLabel;
    private RadioButton continueTrialRadioButton;
    private RadioButton buyRadioButton;
    private Button okButton;
    private Button cancelButton;

    public OptionsDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// True when the user goes on with the trial export, which the caller then runs under the
    /// trial limits; false when he chose to buy, which the caller answers with the notice.
    /// </summary>
    public bool PurchaseRequested()
    {
        // The trial option starts checked, and both radio buttons sit on the form itself, so
        // checking one clears the other; if the user touches neither, this returns true.
        return this.continueTrialRadioButton.Checked;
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
        this.trialLabel = new Label();
        this.continueTrialRadioButton = new RadioButton();
        this.buyRadioButton = new RadioButton();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // trialLabel
        // 
        this.trialLabel.Location = new Point(16, 16);
        this.trialLabel.Name = "trialLabel";
        this.trialLabel.Size = new Size(368, 32);
        this.trialLabel.TabIndex = 0;
        this.trialLabel.Text = "You are using the trial version.";
        // 
        // continueTrialRadioButton
        // 
        this.continueTrialRadioButton.AutoSize = true;
        this.continueTrialRadioButton.Checked = true;
        this.continueTrialRadioButton.Location = new Point(24, 56);
        this.continueTrialRadioButton.Name = "continueTrialRadioButton";
        this.continueTrialRadioButton.Size = new Size(330, 17);
        this.continueTrialRadioButton.TabIndex = 1;
        this.continueTrialRadioButton.TabStop = true;
        this.continueTrialRadioButton.Text = "Go on with the trial (at most 20 items of each folder)";
        this.continueTrialRadioButton.UseVisualStyleBackColor = true;
        // 
        // buyRadioButton
        // 
        this.buyRadioButton.AutoSize = true;
        this.buyRadioButton.Location = new Point(24, 82);
        this.buyRadioButton.Name = "buyRadioButton";
        this.buyRadioButton.Size = new Size(150, 17);
        this.buyRadioButton.TabIndex = 2;
        this.buyRadioButton.Text = "Buy the full version";
        this.buyRadioButton.UseVisualStyleBackColor = true;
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
        this.okButton.TabIndex = 3;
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
        this.cancelButton.TabIndex = 4;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = false;
        // 
        // OptionsDialog
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(400, 161);
        this.Controls.Add(this.trialLabel);
        this.Controls.Add(this.continueTrialRadioButton);
        this.Controls.Add(this.buyRadioButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OptionsDialog";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Trial version";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
