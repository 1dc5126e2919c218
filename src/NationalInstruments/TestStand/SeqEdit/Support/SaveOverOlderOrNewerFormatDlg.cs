/*
 * Decides, and when needed asks the user, whether to back up a file that is being resaved in an
 * older or newer format. The user's standing choice is kept in the application's config file under
 * BackupWhenRewriteInNewFormat. Both static entry points first insert that numeric setting with
 * the prompt value if it is missing. OpenSaveOverOlderFormatFileDialog reads the setting and
 * returns Yes or No at once for the standing choices, shows the dialog only for the prompt value,
 * and returns Cancel for any other number. OpenSaveOverAsPreviousFileDialog always shows the
 * dialog, with the setting combo hidden and save-as prompt text. In the dialog, Yes and No both
 * write the combo's selection back to the config file before the dialog closes with that button's
 * result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support 
{
	/// <summary>
	/// Dialog Box class for resaving a file in an older or newer format
	/// </summary>
	public class SaveOverOlderOrNewerFormatDlg : System.Windows.Forms.Form
	{
		#region Private data member variables
		/// <summary>
		/// Supplies the engine for string lookup and help, and the application manager whose config
		/// file holds the backup setting.
		/// </summary>
		private ITSApplication mApp;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button helpBtn;
		private System.Windows.Forms.Button mYesBtn;
		private System.Windows.Forms.Button mNoBtn;
		private System.Windows.Forms.ComboBox mSaveOverSettingCombo;
		private System.Windows.Forms.Label mSaveOverSettingLabel;
		private System.Windows.Forms.GroupBox mSeparatorGroupbox;
		private System.Windows.Forms.TextBox mFileNameTextbox;
		private System.Windows.Forms.Label mFileNameLabel;
		private System.Windows.Forms.Label mDescLabel;
		private System.ComponentModel.Container components;
		#endregion
		
		#region Private Member Constants 		
		/// <summary>
		/// Key of the config setting; its stored number is one of the
		/// BackupWhenSavingInNewerVersionOptions values.
		/// </summary>
		const string BACKUP_WHEN_REWRITE_NEWVER = "BackupWhenRewriteInNewFormat";
		#endregion

		#region Constructor and Public methods
		/// <summary>
		/// Shows the dialog, if needed, and returns the user's response
		/// </summary>
		public static System.Windows.Forms.DialogResult OpenSaveOverOlderFormatFileDialog(ITSApplication app, string strFileName)
		{
			// Create the config file data item, if it doesn't exist, and set the response to
			// prompt the user
			app.ApplicationManager.ConfigFile.Data.SetValNumber(BACKUP_WHEN_REWRITE_NEWVER, (int)(PropertyOptions.PropOption_InsertIfMissing | PropertyOptions.PropOption_DoNothingIfExists),  
				(int) BackupWhenSavingInNewerVersionOptions.BACKUP_PROMPT);
			// Get the setting from the config file
			BackupWhenSavingInNewerVersionOptions savingNewOption = (BackupWhenSavingInNewerVersionOptions)(int)app.ApplicationManager.ConfigFile.Data.GetValNumber(
				BACKUP_WHEN_REWRITE_NEWVER, (int)PropertyOptions.PropOption_NoOptions);

			// Example: a stored 1 returns No without showing anything, a stored 2 shows the
			// dialog, and a stored 5 falls to the default and returns Cancel.
			switch (savingNewOption)
			{
				case (BackupWhenSavingInNewerVersionOptions.BACKUP_YES):
					// If responding always yes, skip the dialog and return Yes
					return System.Windows.Forms.DialogResult.Yes;
				case (BackupWhenSavingInNewerVersionOptions.BACKUP_NO):
					// If responding always no, skip the dialog and return No
					return System.Windows.Forms.DialogResult.No;
				case (BackupWhenSavingInNewerVersionOptions.BACKUP_PROMPT):
					// Else pop up the dialog
					using (SaveOverOlderOrNewerFormatDlg dlg = new SaveOverOlderOrNewerFormatDlg(app, strFileName))
					{
						// The result comes from the DialogResult of the button pressed: Yes, No,
						// or Cancel through the Cancel button, Escape or closing the window.
						return dlg.ShowDialog((IWin32Window) app.TopLevelForm);
					}
				default:
					return System.Windows.Forms.DialogResult.Cancel;
			}
		}
		

		/// <summary>
		/// Shows the dialog and returns the user's response
		/// </summary>
		public static System.Windows.Forms.DialogResult OpenSaveOverAsPreviousFileDialog(ITSApplication app, string strFileName)
		{
			// Create the config file data item, if it doesn't exist, and set the response to
			// prompt the user
			app.ApplicationManager.ConfigFile.Data.SetValNumber(BACKUP_WHEN_REWRITE_NEWVER, (int)(PropertyOptions.PropOption_InsertIfMissing | PropertyOptions.PropOption_DoNothingIfExists),  
				(int) BackupWhenSavingInNewerVersionOptions.BACKUP_PROMPT);
			// No config value is read here, so this dialog is shown no matter what the stored
			// setting is.
			using (SaveOverOlderOrNewerFormatDlg dlg = new SaveOverOlderOrNewerFormatDlg(app, strFileName))
			{	
				// Prompt the user if they are over writing an existing file 
				dlg.mSaveOverSettingCombo.Visible = false;
				// The hidden combo is still filled and preselected by the constructor, so Yes and
				// No still write its unchanged value back to the config file.
				dlg.mSaveOverSettingLabel.Visible = false;
				// This replaces the prompt text that the constructor assigns, so it has to come
				// after construction.
				dlg.mDescLabel.Text = MiscUtil.RString(app.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "PROMPT_LABEL_SAVE_AS");
				return dlg.ShowDialog((IWin32Window) app.TopLevelForm);
			}
		}


		// Private Constructor
		private SaveOverOlderOrNewerFormatDlg(ITSApplication app, string fileName)
		{
			// mApp is set first because every string lookup below, and the combo preselection, go
			// through it.
			mApp = app;

			InitializeComponent();

			// Set up the strings
			this.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "DLG_TITLE");		
			mDescLabel.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "PROMPT_LABEL");		
			helpBtn.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "HELP_LABEL");
			mYesBtn.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "YES_LABEL");
			mNoBtn.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "NO_LABEL");
			cancelBtn.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "CANCEL_LABEL");
			mFileNameLabel.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "FILENAME_TITLE");		
			mSaveOverSettingLabel.Text = MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "OPTIONS_BACKUP_LABEL");		
		
			this.mFileNameTextbox.Text = fileName;
			// Items are added in the order Yes, No, Prompt, and each one shows the label returned
			// by its ToString.
			this.mSaveOverSettingCombo.Items.Add(new SaveSettingComboItem(MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "OPTIONS_BACKUP_YES"),
				BackupWhenSavingInNewerVersionOptions.BACKUP_YES));
			this.mSaveOverSettingCombo.Items.Add(new SaveSettingComboItem(MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "OPTIONS_BACKUP_NO"),
				BackupWhenSavingInNewerVersionOptions.BACKUP_NO));
			this.mSaveOverSettingCombo.Items.Add(new SaveSettingComboItem(MiscUtil.RString(mApp.Engine, "SAVE_OVER_OLDFORMAT_FILE_DLG", "OPTIONS_BACKUP_PROMPT"),
				BackupWhenSavingInNewerVersionOptions.BACKUP_PROMPT));
			// This has to follow the item adds; if the stored number matches no item, nothing is
			// selected and Yes or No then leave the config untouched.
			SetSaveNewPromptSettingComboFromConfigFile();
		}
		#endregion
		#region Class to manage Save over old file combo options
		/// <summary>
		/// Pairs a translated label with its setting value; the ComboBox displays the ToString
		/// result and the config write reads mValue.
		/// </summary>
		private class SaveSettingComboItem
		{
			public string mLabel;
			public BackupWhenSavingInNewerVersionOptions mValue;

			public SaveSettingComboItem(string label, BackupWhenSavingInNewerVersionOptions setting)
			{
				mLabel = label;
				mValue = setting;
			}
			public override string ToString()
			{
				return mLabel;
			}
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// These numbers are the values stored in the config file, so renumbering them would change
		/// the meaning of settings already saved.
		/// </summary>
		private enum BackupWhenSavingInNewerVersionOptions
		{
			BACKUP_YES  = 0,
			BACKUP_NO  = 1,
			BACKUP_PROMPT  = 2
		}
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelBtn = new System.Windows.Forms.Button();
			this.helpBtn = new System.Windows.Forms.Button();
			this.mYesBtn = new System.Windows.Forms.Button();
			this.mNoBtn = new System.Windows.Forms.Button();
			this.mSaveOverSettingCombo = new System.Windows.Forms.ComboBox();
			this.mSaveOverSettingLabel = new System.Windows.Forms.Label();
			this.mSeparatorGroupbox = new System.Windows.Forms.GroupBox();
			this.mFileNameTextbox = new System.Windows.Forms.TextBox();
			this.mFileNameLabel = new System.Windows.Forms.Label();
			this.mDescLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelBtn.Location = new System.Drawing.Point(400, 168);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.TabIndex = 3;
			this.cancelBtn.Text = "CANCEL";
			// 
			// helpBtn
			// 
			this.helpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpBtn.Location = new System.Drawing.Point(8, 168);
			this.helpBtn.Name = "helpBtn";
			this.helpBtn.TabIndex = 4;
			this.helpBtn.Text = "HELP";
			this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
			// 
			// mYesBtn
			// 
			this.mYesBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.mYesBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mYesBtn.Location = new System.Drawing.Point(240, 168);
			this.mYesBtn.Name = "mYesBtn";
			this.mYesBtn.TabIndex = 1;
			this.mYesBtn.Text = "YES";
			this.mYesBtn.Click += new System.EventHandler(this.mYesBtn_Click);
			// 
			// mNoBtn
			// 
			this.mNoBtn.DialogResult = System.Windows.Forms.DialogResult.No;
			this.mNoBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mNoBtn.Location = new System.Drawing.Point(320, 168);
			this.mNoBtn.Name = "mNoBtn";
			this.mNoBtn.TabIndex = 2;
			this.mNoBtn.Text = "NO";
			this.mNoBtn.Click += new System.EventHandler(this.mNoBtn_Click);
			// 
			// mSaveOverSettingCombo
			// 
			this.mSaveOverSettingCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mSaveOverSettingCombo.Location = new System.Drawing.Point(352, 128);
			this.mSaveOverSettingCombo.Name = "mSaveOverSettingCombo";
			this.mSaveOverSettingCombo.Size = new System.Drawing.Size(121, 21);
			this.mSaveOverSettingCombo.TabIndex = 0;
			// 
			// mSaveOverSettingLabel
			// 
			this.mSaveOverSettingLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mSaveOverSettingLabel.Location = new System.Drawing.Point(8, 132);
			this.mSaveOverSettingLabel.Name = "mSaveOverSettingLabel";
			this.mSaveOverSettingLabel.Size = new System.Drawing.Size(336, 24);
			this.mSaveOverSettingLabel.TabIndex = 5;
			this.mSaveOverSettingLabel.Text = "BACKUP WHEN RESAVING OVER OLDER OR NEWER:";
			this.mSaveOverSettingLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// mSeparatorGroupbox
			// 
			this.mSeparatorGroupbox.Location = new System.Drawing.Point(8, 104);
			this.mSeparatorGroupbox.Name = "mSeparatorGroupbox";
			this.mSeparatorGroupbox.Size = new System.Drawing.Size(464, 8);
			this.mSeparatorGroupbox.TabIndex = 6;
			this.mSeparatorGroupbox.TabStop = false;
			// 
			// mFileNameTextbox
			// 
			this.mFileNameTextbox.Location = new System.Drawing.Point(88, 64);
			this.mFileNameTextbox.Name = "mFileNameTextbox";
			this.mFileNameTextbox.ReadOnly = true;
			this.mFileNameTextbox.Size = new System.Drawing.Size(384, 20);
			this.mFileNameTextbox.TabIndex = 7;
			this.mFileNameTextbox.Text = "";
			this.mFileNameTextbox.WordWrap = false;
			// 
			// mFileNameLabel
			// 
			this.mFileNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mFileNameLabel.Location = new System.Drawing.Point(8, 66);
			this.mFileNameLabel.Name = "mFileNameLabel";
			this.mFileNameLabel.Size = new System.Drawing.Size(72, 23);
			this.mFileNameLabel.TabIndex = 8;
			this.mFileNameLabel.Text = "FILENAME:";
			this.mFileNameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// mDescLabel
			// 
			this.mDescLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mDescLabel.Location = new System.Drawing.Point(8, 8);
			this.mDescLabel.Name = "mDescLabel";
			this.mDescLabel.Size = new System.Drawing.Size(464, 48);
			this.mDescLabel.TabIndex = 9;
			this.mDescLabel.Text = "DECRIPTION";
			// 
			// SaveOverOlderOrNewerFormatDlg
			// 
			this.AcceptButton = this.mYesBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(482, 200);
			this.Controls.Add(this.mDescLabel);
			this.Controls.Add(this.mFileNameLabel);
			this.Controls.Add(this.mFileNameTextbox);
			this.Controls.Add(this.mSeparatorGroupbox);
			this.Controls.Add(this.mSaveOverSettingLabel);
			this.Controls.Add(this.mSaveOverSettingCombo);
			this.Controls.Add(this.mNoBtn);
			this.Controls.Add(this.mYesBtn);
			this.Controls.Add(this.helpBtn);
			this.Controls.Add(this.cancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveOverOlderOrNewerFormatDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SaveOverOlderOrNewerFormatDlg";
			this.ResumeLayout(false);

		}
		#endregion

		#region Windows Form Event Handlers
		/// <summary>
		/// The help button has no DialogResult, so showing the topic leaves the dialog open.
		/// </summary>
		private void helpBtn_Click(object sender, System.EventArgs e)
		{
			TSHelpManager.DisplayHelpTopic(this.mApp.Engine, 2320);
		}

		/// <summary>
		/// The button's DialogResult closes the form with Yes; this handler only stores the combo
		/// choice.
		/// </summary>
		private void mYesBtn_Click(object sender, System.EventArgs e)
		{
			SetConfigFileFromSaveNewPromptSettingCombo();
		}

		private void mNoBtn_Click(object sender, System.EventArgs e)
		{
			SetConfigFileFromSaveNewPromptSettingCombo();
		}


		/// <summary>
		/// Update the controls from the config file.
		/// </summary>
		private void SetSaveNewPromptSettingComboFromConfigFile()
		{
			// Update the save prompt combo options from the setting in the config file
			foreach (SaveSettingComboItem item in this.mSaveOverSettingCombo.Items)
			{
				// GetValNumber returns a floating-point number, which is cast to int before
				// comparing; the setting is read again on each pass of the loop.
				if ((int)item.mValue == (int)this.mApp.ApplicationManager.ConfigFile.Data.GetValNumber(BACKUP_WHEN_REWRITE_NEWVER, 
					(int)PropertyOptions.PropOption_NoOptions))
				{
					// Example: a stored value of 2 selects the third item, Prompt, and stops the
					// search.
					this.mSaveOverSettingCombo.SelectedItem = item;
					return;
				}
			}
		}
		/// <summary>
		/// Update the config file from the setting in the save new format prompt combo.
		/// </summary>
		private void SetConfigFileFromSaveNewPromptSettingCombo()
		{
			if (this.mSaveOverSettingCombo.SelectedItem != null)
			{
				// NoOptions is enough because both entry points insert the setting before the
				// dialog exists; IncChangeCount records that the config data changed.
				this.mApp.ApplicationManager.ConfigFile.Data.SetValNumber(BACKUP_WHEN_REWRITE_NEWVER, (int)PropertyOptions.PropOption_NoOptions,  
					(int)(((SaveSettingComboItem)this.mSaveOverSettingCombo.SelectedItem).mValue));
				this.mApp.ApplicationManager.ConfigFile.IncChangeCount();
			}
		}
		#endregion
	}
}
