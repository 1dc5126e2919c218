/*
 * Shows a modal dialog that collects the report path, comments for the report and for each
 * compared file, and whether to open the report after it is made. The constructor translates every
 * caption and, when there is no merged file, collapses the layout to three rows. The OK handler
 * checks the path with PathIsValid, appends .xml when there is no extension, asks before
 * overwriting, and keeps the dialog open on rejection. Callers then read the choices through the
 * read-only properties. Dialog sizes and the launch-viewer choice are written back into the shared
 * settings object.
 */
using System;
using System.Windows.Forms;
using System.IO;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace FileDifferUI
{
    /// <summary>
    /// Lets the user choose the differences report path and the comments to put in it.
    /// </summary>
    public class DifferReportOptionsForm : Form
    {
        /// <summary>
        /// Picks the layout: false gives a two-file form with only report, file 1 and file 2
        /// comments, true gives all five comment panels.
        /// </summary>
        private bool mHasMergedFile;
        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        /// <summary>
        /// Shared settings object; this form reads its initial size and checkbox state from it and
        /// writes both back.
        /// </summary>
        private FileDifferSettingsFile mDifferSettingsFile;
        private ITranslator mTranslator;
        private System.ComponentModel.IContainer components;
        private Label mMainReportCommentsLabel;
        private TextBox mCommentsForReportText;
        private Label mBaseCommentsLabel;
        private TextBox mBaseCommentsText;
        private TextBox mFile1CommentsText;
        private Label mFile1CommentsLabel;
        private TextBox mFile2CommentsText;
        private Label mFile2CommentsLabel;
        private TextBox mMergedCommentsText;
        private Label mMergedCommentsLabel;
        private TableLayoutPanel mTableLayoutPanel;
        private Panel mMainReportCommentsPanel;
        private Panel mBaseCommentsPanel;
        private Panel mFile1CommentsPanel;
        private Panel mFile2CommentsPanel;
        private Panel mMergeCommentsPanel;
        private Button mCancelButton;
        private Button mOKButton;
        private Button mReportPathBrowseBtn;
        private TextBox mReportPathText;
        private Label mReportPathLabel;
        private CheckBox mOpenDifferencesReportCheck;
        private Button mHelpButton;

        /// <summary>
        /// Accessor to get to the report path
        /// </summary>
        public string ReportPath
        {
            get
            {
                // Reads the text box directly, so after OK it holds the path with any .xml the OK
                // handler appended.
                return mReportPathText.Text;
            }
        }    

        /// <summary>
        /// Accessor to get to the comments for the report
        /// </summary>
        public string ReportComments
        {
            get
            {
                return mCommentsForReportText.Text;
            }
        }

        /// <summary>
        /// Accessor to get to the comments for the base file
        /// </summary>
        public string BaseFileComments
        {
            get
            {
                return mBaseCommentsText.Text;
            }
        }

        /// <summary>
        /// Accessor to get to the comments for file #1
        /// </summary>
        public string File1Comments
        {
            get
            {
                return mFile1CommentsText.Text;
            }
        }

        /// <summary>
        /// Accessor to get to the comments for file #2
        /// </summary>
        public string File2Comments
        {
            get
            {
                return mFile2CommentsText.Text;
            }
        }

        /// <summary>
        /// Accessor to get to the comments for the merged file
        /// </summary>
        public string MergedFileComments
        {
            get
            {
                return mMergedCommentsText.Text;
            }
        }

        /// <summary>
        /// Constructor - initializes form information and sizing
        /// </summary>
        /// <param name="engine">Engine Object</param>
        /// <param name="translator">Useful to do an internationalization of windows dialogs</param>
        public DifferReportOptionsForm(NationalInstruments.TestStand.Interop.API.Engine engine, ITranslator translator, bool hasMergedFile, FileDifferSettingsFile differSettingsFile)
        {
            // Must run first: the controls used below are created here, and resizes it causes
            // happen while mDifferSettingsFile is still null.
            InitializeComponent();
            mEngine = engine;
            mTranslator = translator;
            mHasMergedFile = hasMergedFile;
            mDifferSettingsFile = differSettingsFile;
            // The designer texts are placeholder keys; each is replaced here with its translated
            // caption.
            Text = mTranslator.Translate("GENERATE_REPORT_FORM");
            mOKButton.Text = mTranslator.Translate("SAVE");
            mCancelButton.Text = mTranslator.Translate("CANCEL");
            mHelpButton.Text = mTranslator.Translate("HELP");
            mReportPathLabel.Text = mTranslator.Translate("REPORT_PATH");
            mMainReportCommentsLabel.Text = mTranslator.Translate("REPORT_COMMENTS");
            mBaseCommentsLabel.Text = mTranslator.Translate("BASE_FILE_COMMENTS");
            mFile1CommentsLabel.Text = mTranslator.Translate("FILE1_COMMENTS");
            mFile2CommentsLabel.Text = mTranslator.Translate("FILE2_COMMENTS");
            mMergedCommentsLabel.Text = mTranslator.Translate("MERGED_FILE_COMMENTS");
            mReportPathBrowseBtn.Image = (System.Drawing.Image)TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
            mOpenDifferencesReportCheck.Text = mTranslator.Translate("LAUNCH_VIEWER");
            // The checkbox starts from the stored choice, which the OK handler saves back.
            mOpenDifferencesReportCheck.Checked = mDifferSettingsFile.OpenDiffReportAfterGeneratingIt;

            //Adjust some pieces of the dialog depending on whether we are just diffing 2 files or 3 files
            if (!mHasMergedFile)
            {
                Size = mDifferSettingsFile.TwoFilesReportOptionsDialogSize;
                // File 1 and file 2 panels move up into rows 1 and 2, so with RowCount 3 the
                // visible panels are report, file 1, file 2; the base and merged panels are then
                // hidden.
                mTableLayoutPanel.SetRow(mFile1CommentsPanel, 1);
                mTableLayoutPanel.SetRow(mFile2CommentsPanel, 2);
                mTableLayoutPanel.RowCount = 3;
                mBaseCommentsPanel.Hide();
                mMergeCommentsPanel.Hide();
            }
            else
            {
                Size = mDifferSettingsFile.ThreeFilesReportOptionsDialogSize;
            }
            // Enabled again by mReportPathText_TextChanged as soon as the path box holds any text,
            // so an empty path can never be submitted.
            mOKButton.Enabled = false;
        }

        /// <summary>
        /// React to window resizing
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The null check covers resizes fired from InitializeComponent before the settings are
            // assigned; only the Normal state is saved so a maximized size is not stored as the
            // dialog size.
            if (WindowState == FormWindowState.Normal && mDifferSettingsFile != null)
            {
                if (!mHasMergedFile)
                {
                    mDifferSettingsFile.TwoFilesReportOptionsDialogSize = Size;
                }
                else
                {
                    mDifferSettingsFile.ThreeFilesReportOptionsDialogSize = Size;
                }
            }
        }

        /// <summary>
        /// Make sure OK button is disabled when the report path is empty
        /// </summary>
        private void mReportPathText_TextChanged(object sender, EventArgs e)
        {
            // Enabled for any non-empty text; whether the path is usable is checked only when OK
            // is clicked.
            mOKButton.Enabled = (mReportPathText.Text.Length > 0);
        }

        /// <summary>
        /// Check if the report path given is a valid
        /// </summary>
        private bool PathIsValid(string path)
        {
            // Rejects any character the platform lists as invalid in a path.
            if (path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
                return false;

            // The folder must already exist; a bare name such as report.xml has an empty directory
            // part, which Directory.Exists reports as missing, so it is rejected.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                return false;

            string fileName = System.IO.Path.GetFileName(path);
            if (!TSPath.IsValidPathComponent(fileName, false))
                return false;

            // No extension is allowed (OK adds .xml), but any other extension fails:
            // C:\out\diff.txt is rejected, C:\out\diff passes.
            if (System.IO.Path.HasExtension(path) && !TSPath.HasExtension(fileName, "xml"))
                return false;

            return true;
        }

        /// <summary>
        /// OK chosen, so we need to take the path given and make sure it is an xml path, and that it doesn't
        /// exist already - if it does, confirm overwrite with the user
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // The result is set at the end: DialogResult.None keeps the dialog open when the path is
            // rejected or the user declines to overwrite.
            DialogResult tempDialogResult = DialogResult.OK;
            string reportPath = mReportPathText.Text;
            
            if (!PathIsValid(reportPath))
            {
                MessageBox.Show(mTranslator.Translate("INVALID_REPORT_PATH"), mTranslator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                tempDialogResult = DialogResult.None;
            }
            else
            {
                // Example: C:\out\diff becomes C:\out\diff.xml and is written back so ReportPath
                // returns the same name that was checked.
                if (!System.IO.Path.HasExtension(reportPath))
                {
                    reportPath += ".xml";
                    mReportPathText.Text = reportPath;
                }

                // The existence check runs on the final name, after .xml may have been added.
                if (File.Exists(reportPath))
                {
                    string caption = mTranslator.Translate("DIFFER_APP_CAPTION");
                    // %1 in the translated message is replaced with the file name; the default
                    // button is the second one, No, so pressing Enter does not overwrite.
                    if (MessageBox.Show(mTranslator.Translate("FILE_EXISTS").Replace("%1", System.IO.Path.GetFileName(reportPath)), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        tempDialogResult = DialogResult.None;
                }
            }

            // Saved even when the dialog stays open; Cancel bypasses this handler, so cancelling
            // keeps the stored choice.
            mDifferSettingsFile.OpenDiffReportAfterGeneratingIt = mOpenDifferencesReportCheck.Checked;

            // OK or None; assigning None leaves the modal dialog open for another try.
            this.DialogResult = tempDialogResult;
        }

        /// <summary>
        /// Show diff report summary options window help
        /// </summary>
        private void DifferReportOptionsForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {  
            DisplayReportOptionsHelp();
        }

        /// <summary>
        /// Show diff report summary options window help
        /// </summary>
        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            DisplayReportOptionsHelp();
        }

        /// <summary>
        /// Invoke Display Diff Report Options Help
        /// </summary>
        private void DisplayReportOptionsHelp()
        {
            // Both the F1 HelpRequested handler and the Help button come here, so they show the
            // same topic.
            TSHelpManager.DisplayHelpTopic(mEngine, 9705);
        }

        /// <summary>
        /// Reports the ReportPath chosen 
        /// </summary>
        private void mReportPathBrowseBtn_Click(object sender, System.EventArgs e)
        {
            string[] fileNames;
            string[] filePrefixes;            

            object defaultExt = Type.Missing;
            // Passed by ref so DisplayFileDialog can start from the stored folder history and hand
            // back an updated one.
            object lastUsedExtensionIndex = mDifferSettingsFile.FileDialogDirHistory;

            int diffFlags = 5315;

            int fileFlags = 2052;
            // One filter entry matching only *.xml files.
            string filter = mTranslator.Translate("REPORT_FILES_FILTER") + "|*.xml||";
            string report = mTranslator.Translate("NEW_DIFFER_REPORT");
            string ok = mTranslator.Translate("ok", "COMMON_DLG");

            // Starts from the current text box path; the flag values and the xml default extension
            // are passed as given.
            if (mEngine.DisplayFileDialog(report, ok, mReportPathText.Text, out fileNames, out filePrefixes, diffFlags, "xml", fileFlags, filter, Type.Missing, ref defaultExt, ref lastUsedExtensionIndex))
            {
                // Takes the first returned name; setting the text also fires TextChanged, which
                // enables OK.
                mReportPathText.Text = fileNames[0];
                // The returned history is saved only when the dialog succeeds; as string[] stores
                // null if the value is not a string array.
                mDifferSettingsFile.FileDialogDirHistory = lastUsedExtensionIndex as string[];
            }
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer.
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
            mMainReportCommentsLabel = new System.Windows.Forms.Label();
            mCommentsForReportText = new System.Windows.Forms.TextBox();
            mBaseCommentsLabel = new System.Windows.Forms.Label();
            mBaseCommentsText = new System.Windows.Forms.TextBox();
            mFile1CommentsText = new System.Windows.Forms.TextBox();
            mFile1CommentsLabel = new System.Windows.Forms.Label();
            mFile2CommentsText = new System.Windows.Forms.TextBox();
            mFile2CommentsLabel = new System.Windows.Forms.Label();
            mMergedCommentsText = new System.Windows.Forms.TextBox();
            mMergedCommentsLabel = new System.Windows.Forms.Label();
            mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            mMainReportCommentsPanel = new System.Windows.Forms.Panel();
            mBaseCommentsPanel = new System.Windows.Forms.Panel();
            mFile1CommentsPanel = new System.Windows.Forms.Panel();
            mFile2CommentsPanel = new System.Windows.Forms.Panel();
            mMergeCommentsPanel = new System.Windows.Forms.Panel();
            mCancelButton = new System.Windows.Forms.Button();
            mOKButton = new System.Windows.Forms.Button();
            mReportPathBrowseBtn = new System.Windows.Forms.Button();
            mReportPathText = new System.Windows.Forms.TextBox();
            mReportPathLabel = new System.Windows.Forms.Label();
            mOpenDifferencesReportCheck = new System.Windows.Forms.CheckBox();
            mHelpButton = new System.Windows.Forms.Button();
            mTableLayoutPanel.SuspendLayout();
            mMainReportCommentsPanel.SuspendLayout();
            mBaseCommentsPanel.SuspendLayout();
            mFile1CommentsPanel.SuspendLayout();
            mFile2CommentsPanel.SuspendLayout();
            mMergeCommentsPanel.SuspendLayout();
            SuspendLayout();
            mMainReportCommentsLabel.AutoSize = true;
            mMainReportCommentsLabel.Location = new System.Drawing.Point(3, 1);
            mMainReportCommentsLabel.Name = "mMainReportCommentsLabel";
            mMainReportCommentsLabel.Size = new System.Drawing.Size(192, 13);
            mMainReportCommentsLabel.TabIndex = 3;
            mMainReportCommentsLabel.Text = "COMMENTS_FOR_DIFFER_REPORT";
            mCommentsForReportText.AcceptsReturn = true;
            mCommentsForReportText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mCommentsForReportText.Location = new System.Drawing.Point(3, 16);
            mCommentsForReportText.Multiline = true;
            mCommentsForReportText.Name = "mCommentsForReportText";
            mCommentsForReportText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            mCommentsForReportText.Size = new System.Drawing.Size(589, 55);
            mCommentsForReportText.TabIndex = 4;
            mBaseCommentsLabel.AutoSize = true;
            mBaseCommentsLabel.Location = new System.Drawing.Point(3, 1);
            mBaseCommentsLabel.Name = "mBaseCommentsLabel";
            mBaseCommentsLabel.Size = new System.Drawing.Size(131, 13);
            mBaseCommentsLabel.TabIndex = 5;
            mBaseCommentsLabel.Text = "COMMENTS_FOR_BASE";
            mBaseCommentsText.AcceptsReturn = true;
            mBaseCommentsText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mBaseCommentsText.Location = new System.Drawing.Point(3, 16);
            mBaseCommentsText.Multiline = true;
            mBaseCommentsText.Name = "mBaseCommentsText";
            mBaseCommentsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            mBaseCommentsText.Size = new System.Drawing.Size(589, 55);
            mBaseCommentsText.TabIndex = 6;
            mFile1CommentsText.AcceptsReturn = true;
            mFile1CommentsText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mFile1CommentsText.Location = new System.Drawing.Point(3, 16);
            mFile1CommentsText.Multiline = true;
            mFile1CommentsText.Name = "mFile1CommentsText";
            mFile1CommentsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            mFile1CommentsText.Size = new System.Drawing.Size(589, 55);
            mFile1CommentsText.TabIndex = 8;
            mFile1CommentsLabel.AutoSize = true;
            mFile1CommentsLabel.Location = new System.Drawing.Point(3, 1);
            mFile1CommentsLabel.Name = "mFile1CommentsLabel";
            mFile1CommentsLabel.Size = new System.Drawing.Size(131, 13);
            mFile1CommentsLabel.TabIndex = 7;
            mFile1CommentsLabel.Text = "COMMENTS_FOR_FILE1";
            mFile2CommentsText.AcceptsReturn = true;
            mFile2CommentsText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mFile2CommentsText.Location = new System.Drawing.Point(3, 16);
            mFile2CommentsText.Multiline = true;
            mFile2CommentsText.Name = "mFile2CommentsText";
            mFile2CommentsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            mFile2CommentsText.Size = new System.Drawing.Size(589, 55);
            mFile2CommentsText.TabIndex = 10;
            mFile2CommentsLabel.AutoSize = true;
            mFile2CommentsLabel.Location = new System.Drawing.Point(3, 1);
            mFile2CommentsLabel.Name = "mFile2CommentsLabel";
            mFile2CommentsLabel.Size = new System.Drawing.Size(131, 13);
            mFile2CommentsLabel.TabIndex = 9;
            mFile2CommentsLabel.Text = "COMMENTS_FOR_FILE2";
            mMergedCommentsText.AcceptsReturn = true;
            mMergedCommentsText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mMergedCommentsText.Location = new System.Drawing.Point(3, 16);
            mMergedCommentsText.Multiline = true;
            mMergedCommentsText.Name = "mMergedCommentsText";
            mMergedCommentsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            mMergedCommentsText.Size = new System.Drawing.Size(589, 55);
            mMergedCommentsText.TabIndex = 12;
            mMergedCommentsLabel.AutoSize = true;
            mMergedCommentsLabel.Location = new System.Drawing.Point(3, 1);
            mMergedCommentsLabel.Name = "mMergedCommentsLabel";
            mMergedCommentsLabel.Size = new System.Drawing.Size(150, 13);
            mMergedCommentsLabel.TabIndex = 11;
            mMergedCommentsLabel.Text = "COMMENTS_FOR_MERGED";
            mTableLayoutPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mTableLayoutPanel.ColumnCount = 1;
            mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            mTableLayoutPanel.Controls.Add(mMainReportCommentsPanel, 0, 0);
            mTableLayoutPanel.Controls.Add(mBaseCommentsPanel, 0, 1);
            mTableLayoutPanel.Controls.Add(mFile1CommentsPanel, 0, 2);
            mTableLayoutPanel.Controls.Add(mFile2CommentsPanel, 0, 3);
            mTableLayoutPanel.Controls.Add(mMergeCommentsPanel, 0, 4);
            mTableLayoutPanel.Location = new System.Drawing.Point(5, 42);
            mTableLayoutPanel.Name = "mTableLayoutPanel";
            mTableLayoutPanel.RowCount = 5;
            mTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mTableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mTableLayoutPanel.Size = new System.Drawing.Size(601, 400);
            mTableLayoutPanel.TabIndex = 10;
            mMainReportCommentsPanel.Controls.Add(mMainReportCommentsLabel);
            mMainReportCommentsPanel.Controls.Add(mCommentsForReportText);
            mMainReportCommentsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mMainReportCommentsPanel.Location = new System.Drawing.Point(3, 3);
            mMainReportCommentsPanel.Name = "mMainReportCommentsPanel";
            mMainReportCommentsPanel.Size = new System.Drawing.Size(595, 74);
            mMainReportCommentsPanel.TabIndex = 0;
            mBaseCommentsPanel.Controls.Add(mBaseCommentsText);
            mBaseCommentsPanel.Controls.Add(mBaseCommentsLabel);
            mBaseCommentsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mBaseCommentsPanel.Location = new System.Drawing.Point(3, 83);
            mBaseCommentsPanel.Name = "mBaseCommentsPanel";
            mBaseCommentsPanel.Size = new System.Drawing.Size(595, 74);
            mBaseCommentsPanel.TabIndex = 1;
            mFile1CommentsPanel.Controls.Add(mFile1CommentsLabel);
            mFile1CommentsPanel.Controls.Add(mFile1CommentsText);
            mFile1CommentsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mFile1CommentsPanel.Location = new System.Drawing.Point(3, 163);
            mFile1CommentsPanel.Name = "mFile1CommentsPanel";
            mFile1CommentsPanel.Size = new System.Drawing.Size(595, 74);
            mFile1CommentsPanel.TabIndex = 2;
            mFile2CommentsPanel.Controls.Add(mFile2CommentsLabel);
            mFile2CommentsPanel.Controls.Add(mFile2CommentsText);
            mFile2CommentsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mFile2CommentsPanel.Location = new System.Drawing.Point(3, 243);
            mFile2CommentsPanel.Name = "mFile2CommentsPanel";
            mFile2CommentsPanel.Size = new System.Drawing.Size(595, 74);
            mFile2CommentsPanel.TabIndex = 3;
            mMergeCommentsPanel.Controls.Add(mMergedCommentsLabel);
            mMergeCommentsPanel.Controls.Add(mMergedCommentsText);
            mMergeCommentsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mMergeCommentsPanel.Location = new System.Drawing.Point(3, 323);
            mMergeCommentsPanel.Name = "mMergeCommentsPanel";
            mMergeCommentsPanel.Size = new System.Drawing.Size(595, 74);
            mMergeCommentsPanel.TabIndex = 4;
            mCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            mCancelButton.Location = new System.Drawing.Point(531, 477);
            mCancelButton.Name = "mCancelButton";
            mCancelButton.Size = new System.Drawing.Size(75, 23);
            mCancelButton.TabIndex = 15;
            mCancelButton.Text = "CANCEL";
            mCancelButton.UseVisualStyleBackColor = true;
            mOKButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            mOKButton.Location = new System.Drawing.Point(450, 477);
            mOKButton.Name = "mOKButton";
            mOKButton.Size = new System.Drawing.Size(75, 23);
            mOKButton.TabIndex = 14;
            mOKButton.Text = "Ok";
            mOKButton.UseVisualStyleBackColor = true;
            mOKButton.Click += new System.EventHandler(mOKButton_Click);
            mReportPathBrowseBtn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            mReportPathBrowseBtn.ImageIndex = 0;
            mReportPathBrowseBtn.Location = new System.Drawing.Point(579, 12);
            mReportPathBrowseBtn.Name = "mReportPathBrowseBtn";
            mReportPathBrowseBtn.Size = new System.Drawing.Size(24, 24);
            mReportPathBrowseBtn.TabIndex = 2;
            mReportPathBrowseBtn.Click += new System.EventHandler(mReportPathBrowseBtn_Click);
            mReportPathText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            mReportPathText.Location = new System.Drawing.Point(122, 12);
            mReportPathText.Name = "mReportPathText";
            mReportPathText.Size = new System.Drawing.Size(451, 20);
            mReportPathText.TabIndex = 1;
            mReportPathText.TextChanged += new System.EventHandler(mReportPathText_TextChanged);
            mReportPathLabel.Location = new System.Drawing.Point(11, 12);
            mReportPathLabel.Name = "mReportPathLabel";
            mReportPathLabel.Size = new System.Drawing.Size(98, 24);
            mReportPathLabel.TabIndex = 0;
            mReportPathLabel.Text = "REPORT_PATH";
            mOpenDifferencesReportCheck.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            mOpenDifferencesReportCheck.AutoSize = true;
            mOpenDifferencesReportCheck.Location = new System.Drawing.Point(14, 448);
            mOpenDifferencesReportCheck.Name = "mOpenDifferencesReportCheck";
            mOpenDifferencesReportCheck.Size = new System.Drawing.Size(119, 17);
            mOpenDifferencesReportCheck.TabIndex = 13;
            mOpenDifferencesReportCheck.Text = "LAUNCH_VIEWER";
            mOpenDifferencesReportCheck.UseVisualStyleBackColor = true;
            mHelpButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            mHelpButton.Location = new System.Drawing.Point(5, 477);
            mHelpButton.Name = "mHelpButton";
            mHelpButton.Size = new System.Drawing.Size(75, 23);
            mHelpButton.TabIndex = 16;
            mHelpButton.Text = "HELP";
            mHelpButton.UseVisualStyleBackColor = true;
            mHelpButton.Click += new System.EventHandler(mHelpButton_Click);
            AcceptButton = mOKButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = mCancelButton;
            ClientSize = new System.Drawing.Size(614, 512);
            Controls.Add(mHelpButton);
            Controls.Add(mOpenDifferencesReportCheck);
            Controls.Add(mReportPathBrowseBtn);
            Controls.Add(mReportPathText);
            Controls.Add(mReportPathLabel);
            Controls.Add(mCancelButton);
            Controls.Add(mOKButton);
            Controls.Add(mTableLayoutPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DifferReportOptionsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "REPORT_OPTIONS_DLG";
            HelpRequested += new System.Windows.Forms.HelpEventHandler(DifferReportOptionsForm_HelpRequested);
            mTableLayoutPanel.ResumeLayout(false);
            mMainReportCommentsPanel.ResumeLayout(false);
            mMainReportCommentsPanel.PerformLayout();
            mBaseCommentsPanel.ResumeLayout(false);
            mBaseCommentsPanel.PerformLayout();
            mFile1CommentsPanel.ResumeLayout(false);
            mFile1CommentsPanel.PerformLayout();
            mFile2CommentsPanel.ResumeLayout(false);
            mFile2CommentsPanel.PerformLayout();
            mMergeCommentsPanel.ResumeLayout(false);
            mMergeCommentsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
