namespace NationalInstruments.TestStand.SeqEdit.Support
{
    partial class ParametricSweepLoopAddParametersFromFileDialog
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
			this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCsvPathBrowseButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mPathComboBox = new System.Windows.Forms.ComboBox();
			this.mCsvPathBrowseButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mPathLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mDataTagLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mAddParametersButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mAddParametersButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mDataTagLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mDataTagTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
			this.SuspendLayout();
			// 
			// mHelpButton
			// 
			this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mHelpButton.FlatAppearance.BorderSize = 1;
			this.mHelpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mHelpButton.Location = new System.Drawing.Point(12, 73);
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.Size = new System.Drawing.Size(75, 23);
			this.mHelpButton.TabIndex = 9;
			this.mHelpButton.Text = "HELP_BTN_LABEL";
			this.mHelpButton.UseVisualStyleBackColor = true;
			this.mHelpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.FlatAppearance.BorderSize = 1;
			this.mCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mCancelButton.Location = new System.Drawing.Point(550, 73);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(75, 23);
			this.mCancelButton.TabIndex = 11;
			this.mCancelButton.Text = "CANCEL_BTN_LABEL";
			this.mCancelButton.UseVisualStyleBackColor = true;
			// 
			// mCsvPathBrowseButton
			// 
			this.mCsvPathBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mCsvPathBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mCsvPathBrowseButton.Location = new System.Drawing.Point(598, 10);
			this.mCsvPathBrowseButton.Name = "mCsvPathBrowseButton";
			this.mCsvPathBrowseButton.Size = new System.Drawing.Size(27, 23);
			this.mCsvPathBrowseButton.TabIndex = 2;
			this.mCsvPathBrowseButton.UseVisualStyleBackColor = true;
			this.mCsvPathBrowseButton.Click += new System.EventHandler(this.OnCsvPathBrowseButtonClick);
			// 
			// mPathComboBox
			// 
			this.mPathComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mPathComboBox.FormattingEnabled = true;
			this.mPathComboBox.Location = new System.Drawing.Point(156, 12);
			this.mPathComboBox.Name = "mPathComboBox";
			this.mPathComboBox.Size = new System.Drawing.Size(436, 21);
			this.mPathComboBox.TabIndex = 1;
			// 
			// mCsvPathBrowseButtonToolTip
			// 
			this.mCsvPathBrowseButtonToolTip.AutoPopDelay = 10000;
			this.mCsvPathBrowseButtonToolTip.InitialDelay = 500;
			this.mCsvPathBrowseButtonToolTip.ReshowDelay = 100;
			// 
			// mPathLabelToolTip
			// 
			this.mPathLabelToolTip.AutoPopDelay = 10000;
			this.mPathLabelToolTip.InitialDelay = 500;
			this.mPathLabelToolTip.ReshowDelay = 100;
			// 
			// mDataTagLabelToolTip
			// 
			this.mDataTagLabelToolTip.AutoPopDelay = 10000;
			this.mDataTagLabelToolTip.InitialDelay = 500;
			this.mDataTagLabelToolTip.ReshowDelay = 100;
			// 
			// mAddParametersButtonToolTip
			// 
			this.mAddParametersButtonToolTip.AutoPopDelay = 10000;
			this.mAddParametersButtonToolTip.InitialDelay = 500;
			this.mAddParametersButtonToolTip.ReshowDelay = 100;
			// 
			// mAddParametersButton
			// 
			this.mAddParametersButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mAddParametersButton.FlatAppearance.BorderSize = 1;
			this.mAddParametersButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mAddParametersButton.Location = new System.Drawing.Point(408, 73);
			this.mAddParametersButton.Name = "mAddParametersButton";
			this.mAddParametersButton.Size = new System.Drawing.Size(136, 23);
			this.mAddParametersButton.TabIndex = 10;
			this.mAddParametersButton.Text = "ADD_PARAMETERS_LABEL";
			this.mAddParametersButton.UseVisualStyleBackColor = true;
			this.mAddParametersButton.Click += new System.EventHandler(this.OnAddParametersButtonClick);
			// 
			// mDataTagLabel
			// 
			this.mDataTagLabel.Location = new System.Drawing.Point(9, 42);
			this.mDataTagLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mDataTagLabel.Name = "mDataTagLabel";
			this.mDataTagLabel.Size = new System.Drawing.Size(64, 13);
			this.mDataTagLabel.TabIndex = 4;
			this.mDataTagLabel.Text = "DATA_TAG";
			// 
			// mPathLabel
			// 
			this.mPathLabel.Location = new System.Drawing.Point(9, 15);
			this.mPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mPathLabel.Name = "mPathLabel";
			this.mPathLabel.Size = new System.Drawing.Size(91, 13);
			this.mPathLabel.TabIndex = 0;
			this.mPathLabel.Text = "CSV_FILE_PATH";
			// 
			// mDataTagTextBox
			// 
			this.mDataTagTextBox.DisplayString = "";
			this.mDataTagTextBox.Location = new System.Drawing.Point(156, 39);
			this.mDataTagTextBox.MaxLength = 0;
			this.mDataTagTextBox.Name = "mDataTagTextBox";
			this.mDataTagTextBox.Size = new System.Drawing.Size(436, 20);
			this.mDataTagTextBox.TabIndex = 5;
			this.mDataTagTextBox.UnspecifiedValueTextForegroundColor = System.Drawing.SystemColors.GrayText;
			// 
			// ParametricSweepLoopAddParametersFromFileDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(637, 108);
			this.Controls.Add(this.mDataTagTextBox);
			this.Controls.Add(this.mAddParametersButton);
			this.Controls.Add(this.mDataTagLabel);
			this.Controls.Add(this.mPathComboBox);
			this.Controls.Add(this.mCsvPathBrowseButton);
			this.Controls.Add(this.mPathLabel);
			this.Controls.Add(this.mHelpButton);
			this.Controls.Add(this.mCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParametricSweepLoopAddParametersFromFileDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ADD_PARAMETERS_FROM_CSV_FILE_TITLE";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ParametricSweepLoopAddParametersFromFileDialog_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

		#endregion

		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mHelpButton;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCancelButton;
		private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPathLabel;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCsvPathBrowseButton;
		private System.Windows.Forms.ComboBox mPathComboBox;
		private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mDataTagLabel;
		private System.Windows.Forms.ToolTip mCsvPathBrowseButtonToolTip;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mAddParametersButton;
		private System.Windows.Forms.ToolTip mPathLabelToolTip;
		private System.Windows.Forms.ToolTip mDataTagLabelToolTip;
		private System.Windows.Forms.ToolTip mAddParametersButtonToolTip;
		private NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mDataTagTextBox;

	}
}
