namespace AnalyzerUI.RuleEditor
{
	partial class EditSystemRulesDialog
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
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mOKButton = new System.Windows.Forms.Button();
			this.mImportItemsButton = new System.Windows.Forms.Button();
			this.mExportItemsButton = new System.Windows.Forms.Button();
			this.mRuleEditorControl = new AnalyzerUI.RuleEditor.RuleEditorControl();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(805, 413);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(75, 23);
			this.mCancelButton.TabIndex = 5;
			this.mCancelButton.Text = "CANCEL_BUTTON";
			this.mCancelButton.UseVisualStyleBackColor = true;
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.Location = new System.Drawing.Point(724, 413);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(75, 23);
			this.mOKButton.TabIndex = 4;
			this.mOKButton.Text = "OK_BUTTON";
			this.mOKButton.UseVisualStyleBackColor = true;
			// 
			// mImportItemsButton
			// 
			this.mImportItemsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mImportItemsButton.Location = new System.Drawing.Point(113, 413);
			this.mImportItemsButton.Name = "mImportItemsButton";
			this.mImportItemsButton.Size = new System.Drawing.Size(92, 23);
			this.mImportItemsButton.TabIndex = 3;
			this.mImportItemsButton.Text = "IMPORT_ITEMS_FROM_FILE_BUTTON";
			this.mImportItemsButton.UseVisualStyleBackColor = true;
			this.mImportItemsButton.Click += new System.EventHandler(this.mImportItemsButton_Click);
			// 
			// mExportItemsButton
			// 
			this.mExportItemsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mExportItemsButton.Location = new System.Drawing.Point(12, 413);
			this.mExportItemsButton.Name = "mExportItemsButton";
			this.mExportItemsButton.Size = new System.Drawing.Size(92, 23);
			this.mExportItemsButton.TabIndex = 2;
			this.mExportItemsButton.Text = "EXPORT_ITEMS_TO_FILE_BUTTON";
			this.mExportItemsButton.UseVisualStyleBackColor = true;
			this.mExportItemsButton.Click += new System.EventHandler(this.mExportItemsButton_Click);
			// 
			// mRuleEditorControl
			// 
			this.mRuleEditorControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mRuleEditorControl.Location = new System.Drawing.Point(12, 12);
			this.mRuleEditorControl.Name = "mRuleEditorControl";
			this.mRuleEditorControl.Size = new System.Drawing.Size(868, 395);
			this.mRuleEditorControl.TabIndex = 1;
			// 
			// EditSystemRulesDialog
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(892, 448);
			this.Controls.Add(this.mImportItemsButton);
			this.Controls.Add(this.mExportItemsButton);
			this.Controls.Add(this.mRuleEditorControl);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.mCancelButton);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(700, 482);
			this.Name = "EditSystemRulesDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SYSTEM_RULES_DIALOG_TITLE";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditSystemRulesDialog_HelpRequested);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Button mOKButton;
		private RuleEditorControl mRuleEditorControl;
		private System.Windows.Forms.Button mImportItemsButton;
		private System.Windows.Forms.Button mExportItemsButton;
	}
}
