namespace AnalyzerUI
{
    partial class PromptToStopAnalysisOnClose
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            this.mStopButton = new System.Windows.Forms.Button();
            this.mAbortButton = new System.Windows.Forms.Button();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mMessageLabel
            // 
            this.mMessageLabel.Location = new System.Drawing.Point(63, 16);
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.Size = new System.Drawing.Size(335, 36);
            this.mMessageLabel.TabIndex = 0;
            this.mMessageLabel.Text = "PROMPT_TO_STOP_ON_CLOSE_MESSAGE";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(208, 61);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 2;
            this.mCancelButton.Text = "CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mTimer
            // 
            this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
            // 
            // mStopButton
            // 
            this.mStopButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mStopButton.Location = new System.Drawing.Point(127, 61);
            this.mStopButton.Name = "mStopButton";
            this.mStopButton.Size = new System.Drawing.Size(75, 23);
            this.mStopButton.TabIndex = 3;
            this.mStopButton.Text = "STOP_BUTTON";
            this.mStopButton.UseVisualStyleBackColor = true;
            this.mStopButton.Click += new System.EventHandler(this.mStopButton_Click);
            // 
            // mAbortButton
            // 
            this.mAbortButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mAbortButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mAbortButton.Location = new System.Drawing.Point(46, 61);
            this.mAbortButton.Name = "mAbortButton";
            this.mAbortButton.Size = new System.Drawing.Size(75, 23);
            this.mAbortButton.TabIndex = 4;
            this.mAbortButton.Text = "ABORT_BUTTON";
            this.mAbortButton.UseVisualStyleBackColor = true;
            this.mAbortButton.Visible = false;
            this.mAbortButton.Click += new System.EventHandler(this.mCloseButton_Click);
            // 
            // mPictureBox
            // 
            this.mPictureBox.Location = new System.Drawing.Point(12, 12);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(45, 41);
            this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.mPictureBox.TabIndex = 5;
            this.mPictureBox.TabStop = false;
            // 
            // PromptToStopAnalysisOnClose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(410, 96);
            this.Controls.Add(this.mPictureBox);
            this.Controls.Add(this.mAbortButton);
            this.Controls.Add(this.mStopButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mMessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptToStopAnalysisOnClose";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PROMPT_TO_STOP_ON_CLOSE_DIALOG_TITLE";
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label mMessageLabel;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Timer mTimer;
        private System.Windows.Forms.Button mStopButton;
        private System.Windows.Forms.Button mAbortButton;
        private System.Windows.Forms.PictureBox mPictureBox;
    }
}
