using System.Windows.Forms;
using System.Drawing;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class PathInputStepTypeUserControl : SeqEditUserControl
	{
		public const string STEP_PROP_PATH = "Path";
		public const string STEP_PROP_PATH_VARIABLE_EXPR = "PathVariableExpr";
		public const string STEP_PROP_IS_DIRECTORY = "IsDirectory";
		public const string STEP_PROP_IS_USE_CURRENT_FILE = "UseCurrentFile";
		public const string STEP_PROP_FILE_NAME_EXPR = "FileNameExpr";

		private System.ComponentModel.IContainer components;
		
		public PathInputStepTypeUserControl()
			: base("PATH_INPUT_STEP_TYPE")
		{
			InitializeComponent();
		}

		#region Initialize and Refresh

		public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			base.Initialize(stepSettingsPanel);

			SetupPropertyControl(mPathCtrl, STEP_PROP_PATH, null);
			SetupPropertyControl(mPathVariableExprEdit, STEP_PROP_PATH_VARIABLE_EXPR, null);
			SetupPropertyControl(mDirectoryCheckBox, STEP_PROP_IS_DIRECTORY, null);
			SetupPropertyControl(mUseCurrentFileCheckBox, STEP_PROP_IS_USE_CURRENT_FILE, null);
			SetupPropertyControl(mFileNameExprEdit, STEP_PROP_FILE_NAME_EXPR, null);

			mPathCtrl.FileDialogOptions.DefaultFilterIndex = 1;
			mPathCtrl.IsCommand = false;
            mPathCtrl.BrowseButtonToolTip = Translator.Translate("FILE_BROWSE");
			mPathCtrl.FileDialogOptions.Title = Translator.Translate("SELECT_PATH");
			mPathCtrl.FileDialogOptions.OKButtonText = Translator.Translate("BROWSE_DLG_SELECT_BTN");
			mPathCtrl.FileDialogOptions.AdditionalFlags |= 512;
		}

		protected override void UpdateEnabled()
		{
			mFileNameExprEdit.Visible = mDirectoryCheckBox.Checked;
            if (mDirectoryCheckBox.Checked == true)
            {
                mPathCtrl.FileDialogOptions.AdditionalFlags |= 512;
			}
            else
            {
                mPathCtrl.FileDialogOptions.AdditionalFlags &= ~512;
            }

			mPathCtrl.Visible = !mUseCurrentFileCheckBox.Checked;
		}

		private void mDirectoryCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateEnabled();
		}

		private void mUseCurrentFileCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateEnabled();
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathInputStepTypeUserControl));
			this.mPathCtrl = new PathControl();
			this.mPathLabel = new TSLabel();
			this.mPathVariableLabel = new TSLabel();
			this.mPathVariableExprEdit = new TSExprTextBox();
			this.mDirectoryCheckBox = new TSCheckBox();
			this.mUseCurrentFileCheckBox = new TSCheckBox();
			this.mFileNameExprEdit = new TSExprTextBox();
			this.mFileNameLabel = new TSLabel();
			((System.ComponentModel.ISupportInitialize)(this.mPathVariableExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileNameExprEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mPathCtrl
			// 
			this.mPathCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mPathCtrl.BackColor = System.Drawing.Color.Transparent;
			this.mPathCtrl.CommandDescription = "EDIT_PATH";
			this.mPathCtrl.EnableErrorProvider = true;
			this.mPathCtrl.HighlightNonDefaultValues = false;
			this.mPathCtrl.Location = new System.Drawing.Point(155, 40);
			this.mPathCtrl.MRULookupString = "";
			this.mPathCtrl.Name = "mPathCtrl";
			this.mPathCtrl.RelativePath = "";
			this.mPathCtrl.Size = new System.Drawing.Size(775, 49);
			this.mPathCtrl.TabIndex = 3;
			this.mPathCtrl.UseAbsolutePath = false;
			this.mPathCtrl.UseProcessModelMRUList = false;
			// 
			// mPathLabel
			// 
			this.mPathLabel.Location = new System.Drawing.Point(10, 40);
			this.mPathLabel.Name = "mPathLabel";
			this.mPathLabel.Size = new System.Drawing.Size(45, 17);
			this.mPathLabel.TabIndex = 5;
			this.mPathLabel.Text = "PATH";
			// 
			// mPathVariableLabel
			// 
			this.mPathVariableLabel.Location = new System.Drawing.Point(10, 11);
			this.mPathVariableLabel.Name = "mPathVariableLabel";
			this.mPathVariableLabel.Size = new System.Drawing.Size(119, 17);
			this.mPathVariableLabel.TabIndex = 6;
			this.mPathVariableLabel.Text = "PATH_VARIABLE";
			// 
			// mPathVariableExprEdit
			// 
			this.mPathVariableExprEdit.CommandDescription = "EDIT_PATH_VARIABLE";
			this.mPathVariableExprEdit.Location = new System.Drawing.Point(155, 11);
			this.mPathVariableExprEdit.Name = "mPathVariableExprEdit";
			this.mPathVariableExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPathVariableExprEdit.OcxState")));
			this.mPathVariableExprEdit.Size = new System.Drawing.Size(254, 23);
			this.mPathVariableExprEdit.TabIndex = 37;
			// 
			// mDirectoryCheckBox
			// 
			this.mDirectoryCheckBox.CommandDescription = "CHANGE_DIRECTORY";
			this.mDirectoryCheckBox.Location = new System.Drawing.Point(13, 64);
			this.mDirectoryCheckBox.Name = "mDirectoryCheckBox";
			this.mDirectoryCheckBox.Size = new System.Drawing.Size(110, 21);
			this.mDirectoryCheckBox.TabIndex = 38;
			this.mDirectoryCheckBox.Text = "DIRECTORY";
			this.mDirectoryCheckBox.UseVisualStyleBackColor = true;
			this.mDirectoryCheckBox.CheckedChanged += new System.EventHandler(this.mDirectoryCheckBox_CheckedChanged);
			// 
			// mUseCurrentFileCheckBox
			// 
			this.mUseCurrentFileCheckBox.CommandDescription = "CHANGE_USE_CURRENT_FILE";
			this.mUseCurrentFileCheckBox.Location = new System.Drawing.Point(436, 13);
			this.mUseCurrentFileCheckBox.Name = "mUseCurrentFileCheckBox";
			this.mUseCurrentFileCheckBox.Size = new System.Drawing.Size(169, 21);
			this.mUseCurrentFileCheckBox.TabIndex = 39;
			this.mUseCurrentFileCheckBox.Text = "USE_CURRENT_FILE";
			this.mUseCurrentFileCheckBox.UseVisualStyleBackColor = true;
			this.mUseCurrentFileCheckBox.CheckedChanged += new System.EventHandler(this.mUseCurrentFileCheckBox_CheckedChanged);
			// 
			// mFileNameExprEdit
			// 
			this.mFileNameExprEdit.CommandDescription = "EDIT_FILE_NAME";
			this.mFileNameExprEdit.Location = new System.Drawing.Point(155, 97);
			this.mFileNameExprEdit.Name = "mFileNameExprEdit";
			this.mFileNameExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFileNameExprEdit.OcxState")));
			this.mFileNameExprEdit.Size = new System.Drawing.Size(254, 23);
			this.mFileNameExprEdit.TabIndex = 41;
			// 
			// mFileNameLabel
			// 
			this.mFileNameLabel.Location = new System.Drawing.Point(10, 100);
			this.mFileNameLabel.Name = "mFileNameLabel";
			this.mFileNameLabel.Size = new System.Drawing.Size(83, 17);
			this.mFileNameLabel.TabIndex = 40;
			this.mFileNameLabel.Text = "FILE_NAME";
			// 
			// PathInputStepTypeUserControl
			//
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.mPathCtrl);
			this.Controls.Add(this.mFileNameExprEdit);
			this.Controls.Add(this.mFileNameLabel);
			this.Controls.Add(this.mUseCurrentFileCheckBox);
			this.Controls.Add(this.mDirectoryCheckBox);
			this.Controls.Add(this.mPathVariableExprEdit);
			this.Controls.Add(this.mPathVariableLabel);
			this.Controls.Add(this.mPathLabel);
			this.MinimumSize = new System.Drawing.Size(414, 105);
			this.Name = "PathInputStepTypeUserControl";
			this.Size = new System.Drawing.Size(950, 286);
			((System.ComponentModel.ISupportInitialize)(this.mPathVariableExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileNameExprEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		private PathControl mPathCtrl;
		private TSLabel mPathLabel;
		private TSLabel mPathVariableLabel;
		private TSExprTextBox mPathVariableExprEdit;
		private TSCheckBox mDirectoryCheckBox;
		private TSCheckBox mUseCurrentFileCheckBox;
		private TSExprTextBox mFileNameExprEdit;
		private TSLabel mFileNameLabel;
	}
}
