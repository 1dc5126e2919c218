/*
 * Edits the external differ settings held in a FileDifferSettingsFile that the caller passes in
 * and keeps. The constructor copies the settings' use flag, application location and arguments
 * into the controls, localizes the form through the engine and selects the requested tab. Toggling
 * the check box enables or disables the location and argument controls. Browsing writes the chosen
 * executable into the location box and the dialog's directory history straight into the settings.
 * OK validates the inputs and only then writes the three values back, so Cancel leaves them
 * unchanged; any directory history saved while browsing stays.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using FileDifferUI;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This form provides a means to display and configure a user interface that allows them to view import preview options.
    /// </summary>
    public class ImportPreviewOptionsForm : Form
    {
        /// <summary>
        /// Supplies localized strings, the file dialog, the icon and the help topic for every step
        /// of the form.
        /// </summary>
        private Engine mEngine = null;

        /// <summary>
        /// The same object the caller holds, so values written here on OK or after browsing are
        /// visible to the caller without a return value.
        /// </summary>
        private FileDifferSettingsFile mDifferSettingsFile = null;

        // Tracks whether or not the user has edited the file background color.
        private bool mFileBackgroundColorModified = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.CheckBox mUseExternalDifferCheckBox;
        private System.Windows.Forms.GroupBox mExternalDifferGroupBox;
        private System.Windows.Forms.Label mDifferAppArgumentsLabel;
        private System.Windows.Forms.Label mDifferAppLocationLabel;
        private System.Windows.Forms.TextBox mDifferArgumentsTextBox;
        private System.Windows.Forms.TextBox mDifferAppLocationTextBox;
        private System.Windows.Forms.Button mBrowseForDifferAppButton;
        private System.Windows.Forms.TabControl mOptionsTabControl;
        private System.Windows.Forms.TabPage mExternalAppsTabPage;
        private System.Windows.Forms.Label mNoteLabel;
        private System.Windows.Forms.Button mHelpButton;

        /// <summary>
        /// Gets or sets whether or not the file background color as changed by the user (within the UI)
        /// </summary>
        public bool FileBackgroundColorModified
        {
            get { return mFileBackgroundColorModified; }
            set { mFileBackgroundColorModified = value; }
        }

        /// <summary>
        /// Initializes a new instance of the ImportPreviewOptionsForm class.
        /// </summary>
        /// <param name="engine">The TestStand Engine instance that the form will use to get and set information.</param>
        /// <param name="differSettingsFile">The settings that hold the external differ application configuration.</param>
        /// <param name="initialTabIndex">The index of the tab to display initially.</param>
        public ImportPreviewOptionsForm(Engine engine, FileDifferSettingsFile differSettingsFile, int initialTabIndex = 0)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Engine instance should be supplied externally
            mEngine = engine;

            // Must be assigned before the reads below, which all dereference it; a null settings
            // object fails here.
            mDifferSettingsFile = differSettingsFile;
            // Set the initial check box state
            mUseExternalDifferCheckBox.Checked = mDifferSettingsFile.UseExternalDifferApp;
            mDifferAppLocationTextBox.Text = mDifferSettingsFile.ExternalDifferAppLocation;
            mBrowseForDifferAppButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
            mDifferArgumentsTextBox.Text = mDifferSettingsFile.ExternalDifferAppArguments;   

            MiscUtil.Translate(mEngine, "IMPORT_PREVIEW_UI", this);

            // initialTabIndex defaults to 0, the index of the only tab that InitializeComponent
            // adds.
            mOptionsTabControl.SelectedIndex = initialTabIndex;

            this.Icon = MiscUtil.GetIconFromTSIconFile(MiscUtil.IconStrings.TestStand, engine);

            // Setting Checked to true above raises CheckedChanged, but leaving it false raises
            // nothing, so this call is what makes the enabled state match in both cases.
            EnableButtons();
        }

        private void EnableButtons()
        {
            // The chained assignment gives all five controls the check box's state; the check box
            // and the group box themselves stay enabled.
            mDifferAppLocationLabel.Enabled
                = mDifferAppLocationTextBox.Enabled
                = mBrowseForDifferAppButton.Enabled
                = mDifferAppArgumentsLabel.Enabled
                = mDifferArgumentsTextBox.Enabled
                = mUseExternalDifferCheckBox.Checked;
        }

        /// <summary>
        /// Takes the target text box so that its current text seeds the dialog and the chosen path
        /// is written back into the same box.
        /// </summary>
        private void SelectExternalApplication(TextBox appLocationTextBox)
        {
            string[] fullName, filterIndex;
            object missing = System.Type.Missing;
            // Passed by reference so the dialog can update it; it is stored back only when the
            // user confirms a file.
            object dirHistory = mDifferSettingsFile.FileDialogDirHistory;

            int flags = 5315;

            int dlgType = 4100;
            // The filter is a localized description followed by "|*.exe||", so the dialog offers
            // executables only.
            string filter = MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "EXECUTABLE_FILES") + "|*.exe||";
            if (mEngine.DisplayFileDialog(MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "SELECT_EXTERNAL_APPLICATION"), MiscUtil.RString(mEngine, "COMMON_DLG", "ok"),
                        appLocationTextBox.Text, out fullName, out filterIndex, flags, "exe", dlgType, filter, Type.Missing, ref missing, ref dirHistory))
            {
                // Only the first selected path is used.
                appLocationTextBox.Text = fullName[0];
                // A returned history that is not a string[] is stored as null.
                mDifferSettingsFile.FileDialogDirHistory = dirHistory as string[];
            }
        }

        private void mBrowseForDifferAppButton_Click(object sender, EventArgs e)
        {
            SelectExternalApplication(mDifferAppLocationTextBox);
        }

        private void mUseExternalDifferCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// This is the event handler for the OK button click event. It prompts user for decisions, based on what they have
        /// setup in the form so far, then closes the form.
        /// </summary>
        /// <param name="sender">The object that sent the event message.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // Every check shows an error and returns before DialogResult is set, so the form stays
            // open for correction. When the check box is cleared no check runs, and the location
            // and arguments are still saved as typed.
            string diffAppCaption = MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "DIFFER_APP_CAPTION");
            if (mUseExternalDifferCheckBox.Checked)
            {
                if (string.IsNullOrEmpty(mDifferAppLocationTextBox.Text))
                {
                    MiscUtil.DisplayErrorMessage(diffAppCaption,
                        MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "SPECIFY_EXTERNAL_DIFF_APPLICATION"));
                    return;
                }

                if (!File.Exists(mDifferAppLocationTextBox.Text))
                {
                    string errorMessage = MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "DIFF_APP_CANNOT_BE_FOUND");
                    errorMessage += " " + MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "VERIFY_ABSOLUTE_PATH_GIVEN");
                    MiscUtil.DisplayErrorMessage(diffAppCaption, errorMessage);
                    return;
                }

                // The ordinal prefix test means "%1 %2 /quiet" passes, while "%2 %1", "%1  %2" or
                // an empty string fail.
                if (string.IsNullOrEmpty(mDifferArgumentsTextBox.Text) || !mDifferArgumentsTextBox.Text.StartsWith("%1 %2", StringComparison.Ordinal))
                {
                    string errorMessage = MiscUtil.RString(mEngine, "IMPORT_PREVIEW_UI", "DIFF_ARGS_MUST_START_WITH");
                    // Replaces the message's "%1" placeholder with the literal text "%1 %2" so the
                    // user sees the required prefix.
                    errorMessage = errorMessage.Replace("%1", "%1 %2");
                    MiscUtil.DisplayErrorMessage(diffAppCaption, errorMessage);
                    return;
                }
            }

            mDifferSettingsFile.UseExternalDifferApp = mUseExternalDifferCheckBox.Checked;
            mDifferSettingsFile.ExternalDifferAppLocation = mDifferAppLocationTextBox.Text;
            mDifferSettingsFile.ExternalDifferAppArguments = mDifferArgumentsTextBox.Text;

            // The OK button has no DialogResult of its own, so this assignment, reached only after
            // validation, is what closes the modal form.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// F1 and the Help button lead to the same topic through DisplayDifferOptionsHelp.
        /// </summary>
        private void DifferOptionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayDifferOptionsHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DisplayDifferOptionsHelp();
        }

        private void DisplayDifferOptionsHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, 2809);
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mUseExternalDifferCheckBox = new System.Windows.Forms.CheckBox();
            this.mExternalDifferGroupBox = new System.Windows.Forms.GroupBox();
            this.mBrowseForDifferAppButton = new System.Windows.Forms.Button();
            this.mDifferAppArgumentsLabel = new System.Windows.Forms.Label();
            this.mDifferAppLocationLabel = new System.Windows.Forms.Label();
            this.mDifferArgumentsTextBox = new System.Windows.Forms.TextBox();
            this.mDifferAppLocationTextBox = new System.Windows.Forms.TextBox();
            this.mOptionsTabControl = new System.Windows.Forms.TabControl();
            this.mExternalAppsTabPage = new System.Windows.Forms.TabPage();
            this.mNoteLabel = new System.Windows.Forms.Label();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mExternalDifferGroupBox.SuspendLayout();
            this.mOptionsTabControl.SuspendLayout();
            this.mExternalAppsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Location = new System.Drawing.Point(306, 254);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 29;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(387, 254);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 30;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mUseExternalDifferCheckBox
            // 
            this.mUseExternalDifferCheckBox.AutoSize = true;
            this.mUseExternalDifferCheckBox.Location = new System.Drawing.Point(12, 13);
            this.mUseExternalDifferCheckBox.Name = "mUseExternalDifferCheckBox";
            this.mUseExternalDifferCheckBox.Size = new System.Drawing.Size(182, 17);
            this.mUseExternalDifferCheckBox.TabIndex = 15;
            this.mUseExternalDifferCheckBox.Text = "USE_EXTERNAL_DIFFER_APP";
            this.mUseExternalDifferCheckBox.UseVisualStyleBackColor = true;
            this.mUseExternalDifferCheckBox.CheckedChanged += new System.EventHandler(this.mUseExternalDifferCheckBox_CheckedChanged);
            // 
            // mExternalDifferGroupBox
            // 
            this.mExternalDifferGroupBox.Controls.Add(this.mBrowseForDifferAppButton);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppArgumentsLabel);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppLocationLabel);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferArgumentsTextBox);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppLocationTextBox);
            this.mExternalDifferGroupBox.Location = new System.Drawing.Point(6, 14);
            this.mExternalDifferGroupBox.Name = "mExternalDifferGroupBox";
            this.mExternalDifferGroupBox.Size = new System.Drawing.Size(423, 119);
            this.mExternalDifferGroupBox.TabIndex = 16;
            this.mExternalDifferGroupBox.TabStop = false;
            // 
            // mBrowseForDifferAppButton
            // 
            this.mBrowseForDifferAppButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBrowseForDifferAppButton.Location = new System.Drawing.Point(393, 36);
            this.mBrowseForDifferAppButton.Name = "mBrowseForDifferAppButton";
            this.mBrowseForDifferAppButton.Size = new System.Drawing.Size(24, 24);
            this.mBrowseForDifferAppButton.TabIndex = 19;
            this.mBrowseForDifferAppButton.UseVisualStyleBackColor = true;
            this.mBrowseForDifferAppButton.Click += new System.EventHandler(this.mBrowseForDifferAppButton_Click);
            // 
            // mDifferAppArgumentsLabel
            // 
            this.mDifferAppArgumentsLabel.AutoSize = true;
            this.mDifferAppArgumentsLabel.Location = new System.Drawing.Point(12, 59);
            this.mDifferAppArgumentsLabel.Name = "mDifferAppArgumentsLabel";
            this.mDifferAppArgumentsLabel.Size = new System.Drawing.Size(77, 17);
            this.mDifferAppArgumentsLabel.TabIndex = 19;
            this.mDifferAppArgumentsLabel.Text = "ARGUMENTS";
            this.mDifferAppArgumentsLabel.UseCompatibleTextRendering = true;
            // 
            // mDifferAppLocationLabel
            // 
            this.mDifferAppLocationLabel.AutoSize = true;
            this.mDifferAppLocationLabel.Location = new System.Drawing.Point(12, 19);
            this.mDifferAppLocationLabel.Name = "mDifferAppLocationLabel";
            this.mDifferAppLocationLabel.Size = new System.Drawing.Size(61, 13);
            this.mDifferAppLocationLabel.TabIndex = 17;
            this.mDifferAppLocationLabel.Text = "LOCATION";
            // 
            // mDifferArgumentsTextBox
            // 
            this.mDifferArgumentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mDifferArgumentsTextBox.Location = new System.Drawing.Point(15, 79);
            this.mDifferArgumentsTextBox.Name = "mDifferArgumentsTextBox";
            this.mDifferArgumentsTextBox.Size = new System.Drawing.Size(372, 20);
            this.mDifferArgumentsTextBox.TabIndex = 20;
            // 
            // mDifferAppLocationTextBox
            // 
            this.mDifferAppLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mDifferAppLocationTextBox.Location = new System.Drawing.Point(12, 36);
            this.mDifferAppLocationTextBox.Name = "mDifferAppLocationTextBox";
            this.mDifferAppLocationTextBox.Size = new System.Drawing.Size(375, 20);
            this.mDifferAppLocationTextBox.TabIndex = 18;
            // 
            // mOptionsTabControl
            // 
            this.mOptionsTabControl.Controls.Add(this.mExternalAppsTabPage);
            this.mOptionsTabControl.Location = new System.Drawing.Point(12, 12);
            this.mOptionsTabControl.Name = "mOptionsTabControl";
            this.mOptionsTabControl.SelectedIndex = 0;
            this.mOptionsTabControl.Size = new System.Drawing.Size(449, 238);
            this.mOptionsTabControl.TabIndex = 0;
            // 
            // mExternalAppsTabPage
            // 
            this.mExternalAppsTabPage.Controls.Add(this.mUseExternalDifferCheckBox);
            this.mExternalAppsTabPage.Controls.Add(this.mNoteLabel);
            this.mExternalAppsTabPage.Controls.Add(this.mExternalDifferGroupBox);
            this.mExternalAppsTabPage.Location = new System.Drawing.Point(4, 22);
            this.mExternalAppsTabPage.Name = "mExternalAppsTabPage";
            this.mExternalAppsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mExternalAppsTabPage.Size = new System.Drawing.Size(441, 212);
            this.mExternalAppsTabPage.TabIndex = 1;
            this.mExternalAppsTabPage.Text = "EXTERNAL_APPS";
            this.mExternalAppsTabPage.UseVisualStyleBackColor = true;
            // 
            // mNoteLabel
            // 
            this.mNoteLabel.AutoSize = true;
            this.mNoteLabel.Location = new System.Drawing.Point(3, 168);
            this.mNoteLabel.Name = "mNoteLabel";
            this.mNoteLabel.Size = new System.Drawing.Size(131, 17);
            this.mNoteLabel.TabIndex = 28;
            this.mNoteLabel.Text = "EXTERNAL_APP_NOTE";
            this.mNoteLabel.UseCompatibleTextRendering = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 254);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 31;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // ImportPreviewOptionsForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(472, 289);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mOptionsTabControl);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportPreviewOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IMPORT_PREVIEW_OPTIONS";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DifferOptionsForm_HelpRequested);
            this.mExternalDifferGroupBox.ResumeLayout(false);
            this.mExternalDifferGroupBox.PerformLayout();
            this.mOptionsTabControl.ResumeLayout(false);
            this.mExternalAppsTabPage.ResumeLayout(false);
            this.mExternalAppsTabPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
