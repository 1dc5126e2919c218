/*
 * A small modal notice that shows localized early-access text for the LabVIEW NXG adapter, a "do
 * not show" checkbox, a help button and an OK button. Call the constructor, then Initialize, then
 * show the dialog. The dialog result is how the caller learns the checkbox state: Yes means it was
 * checked, and No means it was not.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public class EarlyAccessDialog : Form
    {
        /// <summary>
        /// Engine used for every resource-string lookup in Initialize and for showing the help
        /// topic.
        /// </summary>
        private readonly Engine mEngine;
        System.ComponentModel.IContainer components;
        TSButton mOKButton;
        TSCheckBox mEarlyAcessCheckBox;
        TSLabel mEarlyAccessDescriptionLabel;
        TSButton mHelpButton;
        TSLabel mHyphen1Label;
        TSLabel mHyphen3Label;
        TSLabel mHyphen2Label;
        TSLabel mOption1Label;
        TSLabel mOption2Label;
        TSLabel mOption3Label;

        public EarlyAccessDialog(Engine engine)
        {
            InitializeComponent();
            mEngine = engine;
        }

        /// <summary>
        /// Call this after the constructor: it replaces the designer placeholder texts with strings
        /// from the LVNXG_ADAPTER resource category and starts the result at No.
        /// </summary>
        internal void Initialize()
        {
            DialogResult = DialogResult.No;
            Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_CAPTION");
            mEarlyAccessDescriptionLabel.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_TEXT");
            mOption1Label.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_TEXT_OPTION_1");
            mOption2Label.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_TEXT_OPTION_2");
            mOption3Label.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_TEXT_OPTION_3");
            mEarlyAcessCheckBox.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "EARLY_ACCESS_DO_NOT_SHOW_CHECKBOX");
            mHelpButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "MORE_DETAILS");
            mOKButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "OK");
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK. WinForms applies that value to the form
        /// before it raises Click, so this handler overwrites it: a checked box yields Yes, an
        /// unchecked one yields No.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            if (mEarlyAcessCheckBox.Checked)
            {
                DialogResult = DialogResult.Yes;
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            TSHelpManager.DisplayHelpTopic(mEngine, (int)TSHelpTopic.ModuleTabEarlyAccess);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by the
            // base Form disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mEarlyAcessCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mEarlyAccessDescriptionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHyphen1Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mHyphen3Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mHyphen2Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOption1Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOption2Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOption3Label = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.SuspendLayout();
            //
            // mOKButton
            //
            this.mOKButton.Anchor = AnchorStyles.None;
            this.mOKButton.DialogResult = DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Location = new System.Drawing.Point(454, 198);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            //
            // mEarlyAcessCheckBox
            //
            this.mEarlyAcessCheckBox.Location = new System.Drawing.Point(10, 169);
            this.mEarlyAcessCheckBox.Name = "mEarlyAcessCheckBox";
            this.mEarlyAcessCheckBox.Size = new System.Drawing.Size(370, 17);
            this.mEarlyAcessCheckBox.TabIndex = 1;
            this.mEarlyAcessCheckBox.Text = "ADP_CFG_DISABLE_EARLY_ACCESS_DO_NOT_SHOW_CHECKBOX";
            this.mEarlyAcessCheckBox.UseVisualStyleBackColor = true;
            //
            // mEarlyAccessDescriptionLabel
            //
            this.mEarlyAccessDescriptionLabel.Anchor = AnchorStyles.Top
                                                        | AnchorStyles.Bottom
                                                        | AnchorStyles.Left
                                                        | AnchorStyles.Right;
            this.mEarlyAccessDescriptionLabel.AutoSize = false;
            this.mEarlyAccessDescriptionLabel.Location = new System.Drawing.Point(9, 16);
            this.mEarlyAccessDescriptionLabel.Name = "mEarlyAccessDescriptionLabel";
            this.mEarlyAccessDescriptionLabel.Size = new System.Drawing.Size(520, 40);
            this.mEarlyAccessDescriptionLabel.TabIndex = 3;
            this.mEarlyAccessDescriptionLabel.Text = "EARLY_ACCESS_TEXT";
            //
            // mHelpButton
            //
            this.mHelpButton.Anchor = AnchorStyles.None;
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(10, 198);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(110, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "MORE_DETAILS";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            //
            // mHyphen1Label
            //
            this.mHyphen1Label.Location = new System.Drawing.Point(9, 70);
            this.mHyphen1Label.Name = "mHyphen1Label";
            this.mHyphen1Label.Size = new System.Drawing.Size(10, 13);
            this.mHyphen1Label.TabIndex = 4;
            this.mHyphen1Label.Text = "-";
            //
            // mHyphen3Label
            //
            this.mHyphen3Label.Location = new System.Drawing.Point(9, 130);
            this.mHyphen3Label.Name = "mHyphen3Label";
            this.mHyphen3Label.Size = new System.Drawing.Size(10, 13);
            this.mHyphen3Label.TabIndex = 5;
            this.mHyphen3Label.Text = "-";
            //
            // mHyphen2Label
            //
            this.mHyphen2Label.Location = new System.Drawing.Point(9, 93);
            this.mHyphen2Label.Name = "mHyphen2Label";
            this.mHyphen2Label.Size = new System.Drawing.Size(10, 13);
            this.mHyphen2Label.TabIndex = 6;
            this.mHyphen2Label.Text = "-";
            //
            // mOption1Label
            //
            this.mOption1Label.Anchor = AnchorStyles.Top
                                        | AnchorStyles.Bottom
                                        | AnchorStyles.Left
                                        | AnchorStyles.Right;
            this.mOption1Label.AutoSize = false;
            this.mOption1Label.Location = new System.Drawing.Point(25, 70);
            this.mOption1Label.Name = "mOption1Label";
            this.mOption1Label.Size = new System.Drawing.Size(503, 13);
            this.mOption1Label.TabIndex = 7;
            this.mOption1Label.Text = "EARLY_ACCESS_TEXT_OPTION1";
            //
            // mOption2Label
            //
            this.mOption2Label.Anchor = AnchorStyles.Top
                                        | AnchorStyles.Bottom
                                        | AnchorStyles.Left
                                        | AnchorStyles.Right;
            this.mOption2Label.AutoSize = false;
            this.mOption2Label.Location = new System.Drawing.Point(25, 93);
            this.mOption2Label.Name = "mOption2Label";
            this.mOption2Label.Size = new System.Drawing.Size(503, 28);
            this.mOption2Label.TabIndex = 8;
            this.mOption2Label.Text = "EARLY_ACCESS_TEXT_OPTION2";
            //
            // mOption3Label
            //
            this.mOption3Label.Anchor = AnchorStyles.Top
                                        | AnchorStyles.Bottom
                                        | AnchorStyles.Left
                                        | AnchorStyles.Right;
            this.mOption3Label.AutoSize = false;
            this.mOption3Label.Location = new System.Drawing.Point(25, 130);
            this.mOption3Label.Name = "mOption3Label";
            this.mOption3Label.Size = new System.Drawing.Size(503, 34);
            this.mOption3Label.TabIndex = 9;
            this.mOption3Label.Text = "EARLY_ACCESS_TEXT_OPTION3";
            //
            // EarlyAccessDialog
            //
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 231);
            this.Controls.Add(this.mOption3Label);
            this.Controls.Add(this.mOption2Label);
            this.Controls.Add(this.mOption1Label);
            this.Controls.Add(this.mHyphen2Label);
            this.Controls.Add(this.mHyphen3Label);
            this.Controls.Add(this.mHyphen1Label);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mEarlyAccessDescriptionLabel);
            this.Controls.Add(this.mEarlyAcessCheckBox);
            this.Controls.Add(this.mOKButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EarlyAccessDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "EARLY_ACCESS_CAPTION";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
