/*
 * Modal wait dialog with a marquee progress bar that polls a caller-supplied delegate every 300
 * milliseconds and closes with OK once the delegate returns true. The Cancel button, also bound to
 * Escape, closes it with Cancel instead. Callers read DialogResult to tell which of the two
 * happened.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    public class CancellableWaitForSomethingDialog : Form
    {
        public delegate bool IsDoneDelegate();

        IsDoneDelegate mIsDoneDelegate;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar mProgressBar;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Label mMessageText;
        private System.Windows.Forms.Timer mPollingTimer;

        public CancellableWaitForSomethingDialog(Engine tsEngine, string caption, string message, IsDoneDelegate isDoneDelegate)
        {
            // Stored before InitializeComponent, which enables the polling timer.
            mIsDoneDelegate = isDoneDelegate;

            InitializeComponent();

            this.Text = caption;
            mMessageText.Text = message;
            mCancelButton.Text = MiscUtil.RString(tsEngine, "COMMON_DLG", "CANCEL_BTN_LABEL");
        }
        private void mPollingTimer_Tick(object sender, EventArgs e)
        {
            // A Windows Forms timer ticks on the UI thread, so the delegate must return quickly;
            // setting DialogResult on a modal form closes it.
            if (mIsDoneDelegate())
            {
                // Done waiting. Close this form.
                DialogResult = DialogResult.OK;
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
            this.components = new System.ComponentModel.Container();
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mMessageText = new System.Windows.Forms.Label();
            this.mPollingTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mProgressBar
            // 
            this.mProgressBar.Location = new System.Drawing.Point(12, 94);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(302, 23);
            this.mProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.mProgressBar.TabIndex = 0;
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(126, 133);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mMessageText
            // 
            this.mMessageText.Location = new System.Drawing.Point(12, 9);
            this.mMessageText.Name = "mMessageText";
            this.mMessageText.Size = new System.Drawing.Size(302, 82);
            this.mMessageText.TabIndex = 2;
            this.mMessageText.Text = "MESSAGE TEXT";
            this.mMessageText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mPollingTimer
            // 
            this.mPollingTimer.Enabled = true;
            this.mPollingTimer.Interval = 300;
            this.mPollingTimer.Tick += new System.EventHandler(this.mPollingTimer_Tick);
            // 
            // CancellableWaitForSomethingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(326, 168);
            this.ControlBox = false;
            this.Controls.Add(this.mMessageText);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancellableWaitForSomethingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CAPTION";
            this.ResumeLayout(false);
        }

    }
}
