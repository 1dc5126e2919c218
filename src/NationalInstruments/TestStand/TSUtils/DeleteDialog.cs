/*
 * Confirmation dialog for deletions offering Yes, No, Yes to All and Cancel, the last two enabled
 * only when several items are selected. Each button's click handler sets mResult, and its
 * DialogResult closes the form. DisplayDeleteDialog shows the dialog modally, returns mResult and
 * disposes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    public class DeleteDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mYesButton;
        private System.Windows.Forms.Button mNoButton;
        private System.Windows.Forms.Button mYesToAllButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Label mConfirmationText;
        private Engine mEngine;
        private DeleteDialogResult mResult;

        public DeleteDialogResult Result
        { 
            get
            {
                return mResult;
            }
        }

        public DeleteDialog(Engine engine, string text, bool multipleItemsSelected)
        {
            mEngine = engine;
            // No is the result when the dialog closes without a button click, for example through
            // the title bar close box.
            mResult = DeleteDialogResult.No;
            
            InitializeComponent();

            StartPosition = FormStartPosition.CenterParent;
        
            // Runs after InitializeComponent, because the controls it works on exist only from
            // then on.
            MiscUtil.Translate(mEngine, "DELETE_DIALOG", this);

            mYesButton.DialogResult = DialogResult.Yes;
            mNoButton.DialogResult = DialogResult.No;
            // Yes to All shares DialogResult.Yes with Yes, so only mResult tells them apart, which
            // is why callers read Result instead of the ShowDialog return value.
            mYesToAllButton.DialogResult = DialogResult.Yes;
            mCancelButton.DialogResult = DialogResult.Cancel;
            mYesButton.Click += mYesButton_Click;
            mNoButton.Click += mNoButton_Click;
            mYesToAllButton.Click += mYesToAllButton_Click;
            mCancelButton.Click += mCancelButton_Click;

            // For a single item Cancel is disabled as well, leaving only Yes and No.
            mYesToAllButton.Enabled = multipleItemsSelected;
            mCancelButton.Enabled = multipleItemsSelected;

            mConfirmationText.Text = text;
        }

        void mCancelButton_Click(object sender, EventArgs e)
        {
            mResult = DeleteDialogResult.Cancel;
        }

        void mYesToAllButton_Click(object sender, EventArgs e)
        {
            mResult = DeleteDialogResult.YesToAll;
        }

        void mNoButton_Click(object sender, EventArgs e)
        {
            mResult = DeleteDialogResult.No;
        }

        void mYesButton_Click(object sender, EventArgs e)
        {
            mResult = DeleteDialogResult.Yes;
        }

        public static DeleteDialogResult DisplayDeleteDialog(Engine engine, string text, bool multipleItemsSelected)
        {
            using (DeleteDialog dialog = new DeleteDialog(engine, text, multipleItemsSelected))
            {
                dialog.ShowDialog();
                // Result is read before the using block disposes the dialog.
                return dialog.Result;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mYesButton = new System.Windows.Forms.Button();
            this.mNoButton = new System.Windows.Forms.Button();
            this.mYesToAllButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mConfirmationText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mYesButton
            // 
            this.mYesButton.Location = new System.Drawing.Point(12, 84);
            this.mYesButton.Name = "mYesButton";
            this.mYesButton.Size = new System.Drawing.Size(75, 23);
            this.mYesButton.TabIndex = 0;
            this.mYesButton.Text = "YES";
            this.mYesButton.UseVisualStyleBackColor = true;
            // 
            // mNoButton
            // 
            this.mNoButton.Location = new System.Drawing.Point(93, 83);
            this.mNoButton.Name = "mNoButton";
            this.mNoButton.Size = new System.Drawing.Size(75, 23);
            this.mNoButton.TabIndex = 1;
            this.mNoButton.Text = "NO";
            this.mNoButton.UseVisualStyleBackColor = true;
            // 
            // mYesToAllButton
            // 
            this.mYesToAllButton.Location = new System.Drawing.Point(174, 83);
            this.mYesToAllButton.Name = "mYesToAllButton";
            this.mYesToAllButton.Size = new System.Drawing.Size(75, 23);
            this.mYesToAllButton.TabIndex = 2;
            this.mYesToAllButton.Text = "YES_TO_ALL";
            this.mYesToAllButton.UseVisualStyleBackColor = true;
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = new System.Drawing.Point(255, 83);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 3;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mConfirmationText
            // 
            this.mConfirmationText.AutoSize = true;
            this.mConfirmationText.Location = new System.Drawing.Point(12, 9);
            this.mConfirmationText.Name = "mConfirmationText";
            this.mConfirmationText.Size = new System.Drawing.Size(0, 13);
            this.mConfirmationText.TabIndex = 4;
            // 
            // DeleteDialog
            // 
            this.AcceptButton = this.mYesButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 118);
            this.Controls.Add(this.mConfirmationText);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mYesToAllButton);
            this.Controls.Add(this.mNoButton);
            this.Controls.Add(this.mYesButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteDialog";
            this.Text = "DELETE_DIALOG_TITLE";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
