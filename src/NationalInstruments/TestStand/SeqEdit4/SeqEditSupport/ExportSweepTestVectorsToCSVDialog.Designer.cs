namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    partial class ExportSweepTestVectorsToCSVDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mDirectoryPathLabel = new System.Windows.Forms.Label();
            this.mFileNameLabel = new System.Windows.Forms.Label();
            this.mDataTagLabel = new System.Windows.Forms.Label();
            this.mFileOpenModeLabel = new System.Windows.Forms.Label();
            this.mFileNameTextBox = new System.Windows.Forms.TextBox();
            this.mFileOpenModeComboBox = new System.Windows.Forms.ComboBox();
            this.mDefaultApplicationOrAllSocketCheckbox = new System.Windows.Forms.CheckBox();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mExportButton = new System.Windows.Forms.Button();
            this.mDataTagTextBox = new System.Windows.Forms.TextBox();
            this.mControlLabelsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mDirectoryPathControl = new NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.PathControlForExportSweepTestVectorsDialog();
            this.SuspendLayout();
            // 
            // mDirectoryPathLabel
            // 
            this.mDirectoryPathLabel.AutoSize = true;
            this.mDirectoryPathLabel.Location = new System.Drawing.Point(12, 22);
            this.mDirectoryPathLabel.Name = "mDirectoryPathLabel";
            this.mDirectoryPathLabel.Size = new System.Drawing.Size(271, 20);
            this.mDirectoryPathLabel.TabIndex = 0;
            this.mDirectoryPathLabel.Text = "EXPORT_CSV_DIRECTORY_PATH";
            // 
            // mFileNameLabel
            // 
            this.mFileNameLabel.AutoSize = true;
            this.mFileNameLabel.Location = new System.Drawing.Point(12, 64);
            this.mFileNameLabel.Name = "mFileNameLabel";
            this.mFileNameLabel.Size = new System.Drawing.Size(215, 20);
            this.mFileNameLabel.TabIndex = 2;
            this.mFileNameLabel.Text = "EXPORT_CSV_FILE_NAME";
            // 
            // mDataTagLabel
            // 
            this.mDataTagLabel.AutoSize = true;
            this.mDataTagLabel.Location = new System.Drawing.Point(12, 106);
            this.mDataTagLabel.Name = "mDataTagLabel";
            this.mDataTagLabel.Size = new System.Drawing.Size(168, 20);
            this.mDataTagLabel.TabIndex = 4;
            this.mDataTagLabel.Text = "EXPORT_DATA_TAG";
            // 
            // mFileOpenModeLabel
            // 
            this.mFileOpenModeLabel.AutoSize = true;
            this.mFileOpenModeLabel.Location = new System.Drawing.Point(12, 148);
            this.mFileOpenModeLabel.Name = "mFileOpenModeLabel";
            this.mFileOpenModeLabel.Size = new System.Drawing.Size(228, 20);
            this.mFileOpenModeLabel.TabIndex = 6;
            this.mFileOpenModeLabel.Text = "EXPORT_FILE_OPEN_MODE";
            // 
            // mFileNameTextBox
            // 
            this.mFileNameTextBox.Location = new System.Drawing.Point(166, 61);
            this.mFileNameTextBox.Name = "mFileNameTextBox";
            this.mFileNameTextBox.Size = new System.Drawing.Size(490, 26);
            this.mFileNameTextBox.TabIndex = 3;
            this.mFileNameTextBox.LostFocus += new System.EventHandler(this.mFileNameTextBox_LostFocus);
            // 
            // mFileOpenModeComboBox
            // 
            this.mFileOpenModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mFileOpenModeComboBox.FormattingEnabled = true;
            this.mFileOpenModeComboBox.Location = new System.Drawing.Point(166, 145);
            this.mFileOpenModeComboBox.Name = "mFileOpenModeComboBox";
            this.mFileOpenModeComboBox.Size = new System.Drawing.Size(334, 28);
            this.mFileOpenModeComboBox.TabIndex = 7;
            // 
            // mDefaultApplicationOrAllSocketCheckbox
            // 
            this.mDefaultApplicationOrAllSocketCheckbox.AutoSize = true;
            this.mDefaultApplicationOrAllSocketCheckbox.Location = new System.Drawing.Point(16, 190);
            this.mDefaultApplicationOrAllSocketCheckbox.Name = "mDefaultApplicationOrAllSocketCheckbox";
            this.mDefaultApplicationOrAllSocketCheckbox.Size = new System.Drawing.Size(22, 21);
            this.mDefaultApplicationOrAllSocketCheckbox.TabIndex = 8;
            this.mDefaultApplicationOrAllSocketCheckbox.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Location = new System.Drawing.Point(16, 233);
            this.mHelpButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(112, 35);
            this.mHelpButton.TabIndex = 9;
            this.mHelpButton.Text = "EXPORT_HELP_BUTTON";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(597, 233);
            this.mCancelButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(112, 35);
            this.mCancelButton.TabIndex = 11;
            this.mCancelButton.Text = "EXPORT_CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mExportButton
            // 
            this.mExportButton.Location = new System.Drawing.Point(467, 233);
            this.mExportButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.mExportButton.Name = "mExportButton";
            this.mExportButton.Size = new System.Drawing.Size(112, 35);
            this.mExportButton.TabIndex = 10;
            this.mExportButton.Text = "EXPORT_EXPORTING_BUTTON";
            this.mExportButton.UseVisualStyleBackColor = true;
            this.mExportButton.Click += new System.EventHandler(this.mExportButton_Click);
            // 
            // mDataTagTextBox
            // 
            this.mDataTagTextBox.Location = new System.Drawing.Point(166, 103);
            this.mDataTagTextBox.Name = "mDataTagTextBox";
            this.mDataTagTextBox.Size = new System.Drawing.Size(490, 26);
            this.mDataTagTextBox.TabIndex = 5;
            // 
            // mControlLabelsToolTip
            // 
            this.mControlLabelsToolTip.AutoPopDelay = 10000;
            this.mControlLabelsToolTip.InitialDelay = 500;
            this.mControlLabelsToolTip.ReshowDelay = 100;
            // 
            // mDirectoryPathControl
            // 
            this.mDirectoryPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mDirectoryPathControl.EnableErrorProvider = false;
            this.mDirectoryPathControl.HighlightNonDefaultValues = false;
            this.mDirectoryPathControl.Location = new System.Drawing.Point(166, 21);
            this.mDirectoryPathControl.MaxMRULength = 5;
            this.mDirectoryPathControl.MRULookupString = "";
            this.mDirectoryPathControl.Name = "mDirectoryPathControl";
            this.mDirectoryPathControl.RelativePath = "";
            this.mDirectoryPathControl.Size = new System.Drawing.Size(543, 24);
            this.mDirectoryPathControl.TabIndex = 1;
            this.mDirectoryPathControl.UseAbsolutePath = true;
            this.mDirectoryPathControl.UseProcessModelMRUList = false;
            // 
            // ExportSweepTestVectorsToCSVDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(726, 284);
            this.Controls.Add(this.mDataTagTextBox);
            this.Controls.Add(this.mDirectoryPathControl);
            this.Controls.Add(this.mExportButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mDefaultApplicationOrAllSocketCheckbox);
            this.Controls.Add(this.mFileOpenModeComboBox);
            this.Controls.Add(this.mFileOpenModeLabel);
            this.Controls.Add(this.mDataTagLabel);
            this.Controls.Add(this.mFileNameLabel);
            this.Controls.Add(this.mDirectoryPathLabel);
            this.Controls.Add(this.mFileNameTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportSweepTestVectorsToCSVDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EXPORT_DATA_TO_CSV_FILE_DIALOG";
            this.Load += new System.EventHandler(this.ExportingTestVectorsToCSV_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExportSweepTestVectorsToCSVDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mDirectoryPathLabel;
        private System.Windows.Forms.Label mFileNameLabel;
        private System.Windows.Forms.Label mDataTagLabel;
        private System.Windows.Forms.Label mFileOpenModeLabel;
        private System.Windows.Forms.TextBox mFileNameTextBox;
        private System.Windows.Forms.ComboBox mFileOpenModeComboBox;
        private System.Windows.Forms.CheckBox mDefaultApplicationOrAllSocketCheckbox;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mExportButton;
        private PathControlForExportSweepTestVectorsDialog mDirectoryPathControl;
        private System.Windows.Forms.TextBox mDataTagTextBox;
        private System.Windows.Forms.ToolTip mControlLabelsToolTip;
    }
}
