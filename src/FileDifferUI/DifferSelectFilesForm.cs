/*
 * Collects the file paths for either a two-file diff or a three-way merge into an output file, and
 * returns them through SelectedFiles once OK passes validation. The constructor prefills the edits
 * from the caller's list. OnLoad may open a browse dialog for one field right away. Every browse,
 * swap, tab change or typed character ends in EnableButtons, which decides whether OK is enabled.
 * The shared FileDifferSettingsFile provides, and gets back, the browse starting directories, the
 * file dialog directory history and the dialog size. SelectedFiles stays empty unless an OK click
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using NationalInstruments.TestStand.TSUtils;
using DifferSourceFiles = TSFileDiffer.Interop.DifferSourceFiles;
using TSFD = TSFileDiffer.Interop;

namespace FileDifferUI
{
	public class DifferSelectFilesForm : System.Windows.Forms.Form
	{
		// member variables
		NationalInstruments.TestStand.Interop.API.Engine mEngine;   // stores the engine object
		bool mCenterToParent;                                     // stores whether we are centering the form to the parent
		/// <summary>
		/// A value of -1 means no browse dialog opens on load; any other value is cast to
		/// DifferSourceFiles in OnLoad.
		/// </summary>
		int mFileToSelect;                                       // stores which file to select

		// TestStand object variables
		FileDifferSettingsFile mDifferSettingsFile;
		/// <summary>
		/// Filled only by mOKButton_Click. A diff gives file 1 then file 2; a merge gives base,
		/// file 1, file 2, then the merged output path.
		/// </summary>
		List<string> mSelectedFiles;

		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.Button mCancelButton;

		#region Member Variables

		// Variable for referencing the options button
		private System.Windows.Forms.Button mOptionsButton;
		#endregion

		private System.Windows.Forms.TableLayoutPanel mTableLayoutPanel;
		private System.Windows.Forms.TabControl mOperationTabControl;
		private System.Windows.Forms.TabPage mDiffTabPage;
		private System.Windows.Forms.TabPage mMergeTabPage;
		private System.Windows.Forms.Button mDiffFile1BrowseBtn;
		private System.Windows.Forms.TextBox mDiffFile2Edit;
		private System.Windows.Forms.TextBox mDiffFile1Edit;
		private System.Windows.Forms.Label mDiffFile2Label;
		private System.Windows.Forms.Label mDiffFile1Label;
		private System.Windows.Forms.Button mDiffFile2BrowseBtn;
		private System.Windows.Forms.TextBox mMergeFileEdit;
		private System.Windows.Forms.TextBox mMergeFile2Edit;
		private System.Windows.Forms.TextBox mMergeFile1Edit;
		private System.Windows.Forms.TextBox mBaseFileEdit;
		private System.Windows.Forms.Label mMergedFileLabel;
		private System.Windows.Forms.Button mMergeFileBrowseButton;
		private System.Windows.Forms.Label mMergeFile2Label;
		private System.Windows.Forms.Button mMergeFile2BrowseButton;
		private System.Windows.Forms.Button mBaseFileBrowseButton;
		private System.Windows.Forms.Label mMergeFile1Label;
		private System.Windows.Forms.Label mBaseFileLabel;
		private System.Windows.Forms.Button mMergeFile1BrowseButton;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mSwitchBothFilesBtn;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mSwitchFile1AndFile2Btn;
		private NationalInstruments.TestStand.SeqEdit.Support.TSButton mSwitchBaseAndFile1Btn;
		private System.Windows.Forms.Button mHelpButton;
		private System.Windows.Forms.TableLayoutPanel mDiffTabTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel mMergeTabTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel mMergeSwitchFilesTableLayoutPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Returns the live list, not a copy, so the caller sees exactly what mOKButton_Click
		/// added.
		/// </summary>
		public List<string> SelectedFiles
		{
			get { return mSelectedFiles; }
		}

		/// <summary>
		/// The number of files passed in picks the tab. Zero to two files fill the diff edits.
		/// Three or more switch to the merge tab and fill base, file 1, file 2 and, for a fourth
		/// entry, the merged output; entries past the fourth are ignored. For example, ["a.seq",
		/// "b.seq", "c.seq"] selects the merge tab and leaves the output edit empty.
		/// </summary>
		public DifferSelectFilesForm(NationalInstruments.TestStand.Interop.API.Engine engine, FileDifferSettingsFile differSettingsFile, bool centerToParent, IList<string> selectedFiles, int fileToSelect)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			int numberOfSelectedFiles = selectedFiles.Count;

			// initialize the member variables
			mEngine = engine;
			mCenterToParent = centerToParent;
			mDifferSettingsFile = differSettingsFile;
			mFileToSelect = fileToSelect;

			if (numberOfSelectedFiles <= 2)
			{
				// Fill our file paths
				if (numberOfSelectedFiles > 1)
				{
					mDiffFile2Edit.Text = selectedFiles[1];
				}
				if (numberOfSelectedFiles > 0)
				{
					mDiffFile1Edit.Text = selectedFiles[0];
				}
			}
			else
			{
				// Changing the tab fires SelectedIndexChanged, so the merge-tab rules in
				// EnableButtons apply from here on.
				mOperationTabControl.SelectedIndex = 1;

				// Fill our file paths
				mBaseFileEdit.Text = selectedFiles[0];
				mMergeFile1Edit.Text = selectedFiles[1];
				if (numberOfSelectedFiles > 2)
				{
					mMergeFile2Edit.Text = selectedFiles[2];
				}
				if (numberOfSelectedFiles > 3)
				{
					mMergeFileEdit.Text = selectedFiles[3];
				}
			}

			// Capacity four matches the largest result, a merge with its output file.
			mSelectedFiles = new List<string>(4);

			// translate the UI and all of its controls
			MiscUtil.Translate(mEngine, "FILE_DIFFER", this);

			// Set the button labels
			mOptionsButton.Text = MiscUtil.RString(mEngine, "FILE_DIFFER", "OPTIONS_MENU");
			mSwitchBothFilesBtn.ToolTipText = MiscUtil.RString(mEngine, "FILE_DIFFER", "SWITCH_FILES");
			mSwitchBaseAndFile1Btn.ToolTipText = MiscUtil.RString(mEngine, "FILE_DIFFER", "SWITCH_FILES");
			mSwitchFile1AndFile2Btn.ToolTipText = MiscUtil.RString(mEngine, "FILE_DIFFER", "SWITCH_FILES");

			mDiffFile1BrowseBtn.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
			mDiffFile2BrowseBtn.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
			mBaseFileBrowseButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
			mMergeFile1BrowseButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
			mMergeFile2BrowseButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
			mMergeFileBrowseButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];

			mSwitchBothFilesBtn.Image = TSImages.ImageList.Images["NI_FileDiffer\\SwitchFiles.ico"];
			mSwitchBaseAndFile1Btn.Image = TSImages.ImageList.Images["NI_FileDiffer\\SwitchFiles.ico"];
			mSwitchFile1AndFile2Btn.Image = TSImages.ImageList.Images["NI_FileDiffer\\SwitchFiles.ico"];
			
			// Setting Text above already fires TextChanged, but an empty list sets no text, so
			// this call sets the OK state explicitly in that case too.
			EnableButtons();
		}

		protected override void OnLoad(EventArgs e)
		{
			// base.OnLoad raises the Load event, so DifferSelectFilesForm_Load centers and sizes
			// the form before any browse dialog below opens over it.
			base.OnLoad(e);
			// Open the file browser on the desired file control if needed
			if (mFileToSelect != -1)
			{
				switch ((DifferSourceFiles)mFileToSelect)
				{
					// Base and merged-output fields exist only on the merge tab, so these cases do
					// not check which tab is selected.
					case DifferSourceFiles.DifferSourceFileBase:
						mBaseFileBrowseButton_Click(null, new EventArgs());
						break;
					case DifferSourceFiles.DifferSourceFileFirst:
						if (mOperationTabControl.SelectedIndex == 0)
						{
							mDiffFile1BrowseBtn_Click(null, new EventArgs());
						}
						else
						{
							mMergeFile1BrowseButton_Click(null, new EventArgs());
						}
						break;
					case DifferSourceFiles.DifferSourceFileSecond:
						if (mOperationTabControl.SelectedIndex == 0)
						{
							mDiffFile2BrowseBtn_Click(null, new EventArgs());
						}
						else
						{
							mMergeFile2BrowseButton_Click(null, new EventArgs());
						}
						break;
					case DifferSourceFiles.DifferSourceFileMerge:
						mMergeFileBrowseButton_Click(null, new EventArgs());
						break;
					default:
						break;
				}
			}
		}

		// Redefine WndProc so the form can only be resized horizontally
		protected override void WndProc(ref Message m) {
			// The default hit test runs first, and only its result is rewritten afterwards.
			base.WndProc(ref m);
			
			// WM_NCHITTEST
			if (m.Msg == 0x84) {
				HitTest ht = (HitTest)m.Result.ToInt32();
				// Reporting the top or bottom edge as caption makes a drag there move the window
				// instead of resizing it. Together with the equal minimum and maximum heights,
				// this leaves only the width adjustable.
				if (ht == HitTest.Top || ht == HitTest.Bottom) {
					m.Result = new IntPtr((int)HitTest.Caption);
				}
			
				// Corners are reduced to their side edge, so a corner drag resizes only
				// horizontally.
				if (ht == HitTest.TopLeft || ht == HitTest.BottomLeft) {
					m.Result = new IntPtr((int)HitTest.Left);
				}
			
				if (ht == HitTest.TopRight || ht == HitTest.BottomRight) {
					m.Result = new IntPtr((int)HitTest.Right);
				}
			}
		}

		/// <summary>
		/// Win32 hit-test codes as returned for WM_NCHITTEST; WndProc uses only some of them.
		/// </summary>
		private enum HitTest: int {
			Caption     =  2,
			Transparent = -1,
			Nowhere     =  0,
			Client      =  1,
			Left        = 10,
			Right       = 11,
			Top         = 12,
			TopLeft     = 13,
			TopRight    = 14,
			Bottom      = 15,
			BottomLeft  = 16,
			BottomRight = 17,
			Border      = 18,
		}

		#region Implementation

		// Checks to see if the given path is a valid path. Paths are considered valid if
		// the directrory name and file name portion are valid, and if the directory already
		// exists.
		private bool PathIsValid(string path)
		{
			// A bare file name such as "out.seq" has an empty directory part, which
			// Directory.Exists rejects, so only paths with an existing directory pass.
			if (!Directory.Exists(Path.GetDirectoryName(path)))
			{
				return false;
			}
			if (!TSPath.IsValidPathComponent(Path.GetFileName(path), false))
			{
				return false;
			}
			return true;
		}

		
		/// <summary>
		/// absolutePaths stays null when the engine dialog returns false, for example on cancel.
		/// Callers treat null as "change nothing" and otherwise read at least index 0.
		/// </summary>
		private void DisplayOpenFileDialog(string initialPath, string extension, bool saveAs, out List<string> absolutePaths)
		{
			string[] relativeFileNames;
			string[] absoluteFileNames;

			object fileFilterIndex = System.Type.Missing;
			// The history is passed by ref so the engine can update it. It is stored back only
			// when the dialog succeeds.
			object dirHistory = mDifferSettingsFile.FileDialogDirHistory;

			// TestStand file dialog options
			int flags = 0x483;
			// Win32 dialog flags: hide the read-only check box
			int restrictedToFlags = 0x4;

			absolutePaths = null;

			// Only the merged-output browse passes saveAs as true; every input browse requires the
			// chosen file to exist.
			if (saveAs)
			{
				// Additional TestStand file dialog options for saving
				flags |= 0x1040;
				// The path given must exist.
				restrictedToFlags |= 0x800;
			}
			else
			{
				// The file given must exist.
				restrictedToFlags |= 0x1000;
			}
			
			// An empty extension, as from a starting directory with no file name, falls back to
			// "seq".
			if (string.IsNullOrEmpty(extension))
			{
				extension = "seq";
			}

			string filter;
			// The only difference between the two filters is which pattern is listed first. For
			// example, "INI" matches here case-insensitively and puts *.ini first.
			if (string.Equals(extension, "ini", StringComparison.OrdinalIgnoreCase))
			{
				filter = @"Files (*.ini,*.seq)|*.ini;*.seq|All Files (*.*)|*.*||";
			}
			else
			{
				filter = @"Files (*.seq,*.ini)|*.seq;*.ini|All Files (*.*)|*.*||";
			}
			
			if (((NationalInstruments.TestStand.Interop.API.IEngine)mEngine).DisplayFileDialog(
				"", "", initialPath, out relativeFileNames, out absoluteFileNames, flags, extension, restrictedToFlags, filter, Type.Missing, ref fileFilterIndex, ref dirHistory))
			{
				absolutePaths = new List<string>(absoluteFileNames.Length);
				absolutePaths.AddRange(absoluteFileNames);

				// If the returned history is not a string array, the "as" cast stores null.
				mDifferSettingsFile.FileDialogDirHistory = dirHistory as string[];
			}
		}

		private void mDiffFile1BrowseBtn_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			// Uses the current edit text, or the remembered File1 directory when the edit is
			// empty, both as the dialog's starting point and as the source of its extension. For
			// example, "C:\x\t.ini" gives ".ini", trimmed to "ini".
			string pathToUse = mDiffFile1Edit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.File1StartingDir;
			}
			string extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, false, out absolutePaths);
			
			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				// The first selected path always goes to file 1. A second one fills file 2, and
				// any further paths are dropped.
				mDiffFile1Edit.Text = absolutePaths[0];
				// If we got 2 in a multiple selection, we assume the 2nd one will fit somewhere in the box
				if (absolutePaths.Count > 1)
				{
					mDiffFile2Edit.Text = absolutePaths[1];
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Starts from the File2 starting directory when the edit is empty. A multi-selection is
		/// treated as file 1 then file 2, overwriting file 1 as well.
		/// </summary>
		private void mDiffFile2BrowseBtn_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			string pathToUse = mDiffFile2Edit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.File2StartingDir;
			}
			string extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, false, out absolutePaths);

			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				// If theres just one, it is File 2, else we set it assuming the first this with multiselect 
				// is File 1 and the second is File 2
				if (absolutePaths.Count == 1)
				{
					mDiffFile2Edit.Text = absolutePaths[0];
				}
				else
				{
					mDiffFile1Edit.Text = absolutePaths[0];
					mDiffFile2Edit.Text = absolutePaths[1];
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Uses the base starting directory. Extra selected paths spill into the merge file 1 and
		/// file 2 edits in order.
		/// </summary>
		private void mBaseFileBrowseButton_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			string pathToUse = mBaseFileEdit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.BaseFileStartingDir;
			}
			string extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, false, out absolutePaths);

			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				mBaseFileEdit.Text = absolutePaths[0];
				// If theres one extra, its the Merge1, if theres 3, its base merge1 and Merge2
				if (absolutePaths.Count > 1)
				{
					mMergeFile1Edit.Text = absolutePaths[1];
				}
				if (absolutePaths.Count > 2)
				{
					mMergeFile2Edit.Text = absolutePaths[2];
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Shares the File1 starting directory with the diff tab's first file. One path fills only
		/// this edit. Two paths fill file 1 and file 2, and three or more fill base, file 1 and
		/// file 2.
		/// </summary>
		private void mMergeFile1BrowseButton_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			string pathToUse = mMergeFile1Edit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.File1StartingDir;
			}
			string extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, false, out absolutePaths);

			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				// One is Merge File 1, three is base, merge 1, merge 2, 2 is Merge 1 merge2
				if (absolutePaths.Count == 1)
				{
					mMergeFile1Edit.Text = absolutePaths[0];
				}
				else if (absolutePaths.Count > 2)
				{
					mBaseFileEdit.Text = absolutePaths[0];
					mMergeFile1Edit.Text = absolutePaths[1];
					mMergeFile2Edit.Text = absolutePaths[2];
				}
				else
				{
					mMergeFile1Edit.Text = absolutePaths[0];
					mMergeFile2Edit.Text = absolutePaths[1];
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Starts from the File2 starting directory and routes multi-selections the same way as the
		/// merge file 1 browse, so a single path lands here.
		/// </summary>
		private void mMergeFile2BrowseButton_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			string pathToUse = mMergeFile2Edit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.File2StartingDir;
			}
			string extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, false, out absolutePaths);

			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				// One is Merge File 2, three is base, merge 1, merge 2, 2 is Merge 1 merge2
				if (absolutePaths.Count == 1)
				{
					mMergeFile2Edit.Text = absolutePaths[0];
				}
				else if (absolutePaths.Count > 2)
				{
					mBaseFileEdit.Text = absolutePaths[0];
					mMergeFile1Edit.Text = absolutePaths[1];
					mMergeFile2Edit.Text = absolutePaths[2];
				}
				else
				{
					mMergeFile1Edit.Text = absolutePaths[0];
					mMergeFile2Edit.Text = absolutePaths[1];
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Opens the dialog in save mode, since the merged output may not exist yet. When the edit
		/// is empty, the extension comes from the base file, so a base of "a.ini" gives the
		/// ini-first filter. A base with no extension passes "" and DisplayOpenFileDialog falls
		/// back to "seq".
		/// </summary>
		private void mMergeFileBrowseButton_Click(object sender, System.EventArgs e)
		{
			List<string> absolutePaths;

			string extension = "seq";
			string pathToUse = mMergeFileEdit.Text;
			if (string.IsNullOrEmpty(pathToUse))
			{
				pathToUse = mDifferSettingsFile.MergedFileStartingDir;
				// If the user has not filled in this file, we'll use the base file as the extension to start
				if (!string.IsNullOrEmpty(mBaseFileEdit.Text))
				{
					extension = Path.GetExtension(mBaseFileEdit.Text).TrimStart(new char[] { '.' });
				}
			}
			else
			{
				extension = Path.GetExtension(pathToUse).TrimStart(new char[] { '.' });
			}

			// Display the file dialog
			DisplayOpenFileDialog(pathToUse, extension, true, out absolutePaths);

			// The user didnt hit cancel, so we want to set the paths to the selected values
			if (absolutePaths != null)
			{
				mMergeFileEdit.Text = absolutePaths[0];
			}
			EnableButtons();
		}


		#region Edit Controls

		// Simple functions that let us know when the user changed the chars in the edits,
		// enabling us to change the enable state of our buttons
		private void mDiffFile1Edit_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps OK in step with every edit, including text set by browse and swap handlers.
			EnableButtons();
		}

		private void mDiffFile2Edit_TextChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void mBaseFileEdit_TextChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void mMergeFile1Edit_TextChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void mMergeFile2Edit_TextChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void mMergeFileEdit_TextChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		#endregion //Edit Controls

		private void mOperationTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each tab has its own required fields, so switching tabs must recompute the OK state.
			EnableButtons();
		}

		// Handles showing the Options dialog
		private void mOptionsButton_Click(object sender, EventArgs e)
		{
			// Opens the options dialog modally on the shared settings object and disposes it when
			// closed.
			using (DifferOptionsForm optionsDialog = new DifferOptionsForm(mEngine, mDifferSettingsFile, (int)TSFD.DifferSourceFiles.DifferSourceFileBase))
			{
				optionsDialog.ShowDialog();
			}
		}

		private void mOKButton_Click(object sender, System.EventArgs e)
		{
			// DialogResult.None keeps the modal dialog open; only OK closes it and lets the caller
			// read SelectedFiles.
			DialogResult dialogResult = DialogResult.OK;
			string missingFile = "";
			// Handle the operation tab
			if (mOperationTabControl.SelectedIndex == 0)
			{
				// Files are checked in field order, and only the first missing one is reported.
				// Because the OK button requires non-empty text, File.Exists here tests real typed
				// or browsed paths.
				if (!File.Exists(mDiffFile1Edit.Text))
				{
					missingFile = mDiffFile1Edit.Text;
				}
				else if (!File.Exists(mDiffFile2Edit.Text))
				{
					missingFile = mDiffFile2Edit.Text;
				}
				else
				{
					mSelectedFiles.Add(mDiffFile1Edit.Text);
					mSelectedFiles.Add(mDiffFile2Edit.Text);

					// Starting directories are saved only after both files are confirmed to exist.
					mDifferSettingsFile.File1StartingDir = Path.GetDirectoryName(mDiffFile1Edit.Text);
					mDifferSettingsFile.File2StartingDir = Path.GetDirectoryName(mDiffFile2Edit.Text);
				}
			}
			else
			{
				// Handle no files in some operations
				if (!File.Exists(mBaseFileEdit.Text))
				{
					missingFile = mBaseFileEdit.Text;
				}
				else if (!File.Exists(mMergeFile1Edit.Text))
				{
					missingFile = mMergeFile1Edit.Text;
				}
				else if (!File.Exists(mMergeFile2Edit.Text))
				{
					missingFile = mMergeFile2Edit.Text;
				}
				else if (!PathIsValid(mMergeFileEdit.Text))
				{
					// Reached only when all three inputs exist but the output's directory is
					// missing or its file name is rejected by TSPath.IsValidPathComponent.
					string warningString = MiscUtil.RString(mEngine, "FILE_DIFFER", "INVALID_MERGE_FILE_PATH");
					((NationalInstruments.TestStand.Interop.API.IEngine)mEngine).DisplayMessageBox("", warningString, NationalInstruments.TestStand.Interop.API.MsgBoxTypes.MsgBox_Warning, 0, 0);
					dialogResult = DialogResult.None;
				}
				else
				{
					mSelectedFiles.Add(mBaseFileEdit.Text);
					mSelectedFiles.Add(mMergeFile1Edit.Text);
					mSelectedFiles.Add(mMergeFile2Edit.Text);

					// Handle the case where we need to validate an overwrite
					bool addMergeFile = true;
					// An existing output file needs confirmation before it can be overwritten. The
					// prompt defaults to No, the second button.
					if (File.Exists(mMergeFileEdit.Text))
					{
						string diffCaption = MiscUtil.RString(mEngine, "FILE_DIFFER", "DIFFER_APP_CAPTION");
						DialogResult result = MessageBox.Show((MiscUtil.RString(mEngine, "FILE_DIFFER", "FILE_EXISTS").Replace("%1", Path.GetFileName(mMergeFileEdit.Text))), diffCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
						
						if (result == DialogResult.No)
						{
							addMergeFile = false;
							dialogResult = DialogResult.None;
							// Clears the three inputs added above so that a later OK click does
							// not append them twice.
							mSelectedFiles.Clear();
						}
					}
					if (addMergeFile)
					{
						mSelectedFiles.Add(mMergeFileEdit.Text);
					}

					// These starting directories are written back whether or not the overwrite was
					// confirmed.
					mDifferSettingsFile.BaseFileStartingDir = Path.GetDirectoryName(mBaseFileEdit.Text);
					mDifferSettingsFile.File1StartingDir = Path.GetDirectoryName(mMergeFile1Edit.Text);
					mDifferSettingsFile.File2StartingDir = Path.GetDirectoryName(mMergeFile2Edit.Text);
					mDifferSettingsFile.MergedFileStartingDir = Path.GetDirectoryName(mMergeFileEdit.Text);
				}
			}

			// missingFile stays empty unless an existence check failed. The FILE_NOT_FOUND string
			// has "%1" replaced with the offending path.
			if (!string.IsNullOrEmpty(missingFile))
			{
				string captionString = MiscUtil.RString(mEngine, "FILE_DIFFER", "FILE_NOT_FOUND_CAPTION");
				string warningString = MiscUtil.RString(mEngine, "FILE_DIFFER", "FILE_NOT_FOUND");
				warningString = warningString.Replace("%1", missingFile);
				((NationalInstruments.TestStand.Interop.API.IEngine)mEngine).DisplayMessageBox(captionString, warningString, NationalInstruments.TestStand.Interop.API.MsgBoxTypes.MsgBox_Warning, 0, 0);

				dialogResult = DialogResult.None;
			}

			DialogResult = dialogResult;
		}

		/// <summary>
		/// Checks only that the fields are non-empty; whether the files exist is checked later in
		/// mOKButton_Click. The diff tab needs two fields and the merge tab needs all four,
		/// including the output path.
		/// </summary>
		private void EnableButtons()
		{
			bool enable = false;

			if (mOperationTabControl.SelectedIndex == 0)
			{
				// Diff requires fields 1 and 2
				enable = !string.IsNullOrEmpty(mDiffFile1Edit.Text) && !string.IsNullOrEmpty(mDiffFile2Edit.Text);
			}
			else
			{
				// Merge requires 1,2,3,4
				enable = !string.IsNullOrEmpty(mBaseFileEdit.Text) && !string.IsNullOrEmpty(mMergeFile1Edit.Text) && !string.IsNullOrEmpty(mMergeFile2Edit.Text) && !string.IsNullOrEmpty(mMergeFileEdit.Text);
			}
			// Enable the OK button based on the selections
			mOKButton.Enabled = enable;
		}

		// Handles loading the layout
		private void DifferSelectFilesForm_Load(object sender, EventArgs e)
		{
			// Centering runs first, then the saved size is applied.
			if (mCenterToParent)
				CenterToParent();
			else
				CenterToScreen();

			LoadLayout();
		}

		/// <summary>
		/// Setting each Text fires TextChanged, so EnableButtons runs without an explicit call. A
		/// swap never changes which fields are empty, so the OK state stays the same.
		/// </summary>
		private void mSwitchBothFilesBtn_Click(object sender, EventArgs e)
		{
			string tempString = mDiffFile1Edit.Text;
			mDiffFile1Edit.Text = mDiffFile2Edit.Text;
			mDiffFile2Edit.Text = tempString;
		}

		/// <summary>
		/// Swaps the base and merge file 1 paths through a temporary string.
		/// </summary>
		private void mSwitchBaseAndFile1Btn_Click(object sender, EventArgs e)
		{
			string tempString = mBaseFileEdit.Text;
			mBaseFileEdit.Text = mMergeFile1Edit.Text;
			mMergeFile1Edit.Text = tempString;
		}

		/// <summary>
		/// Swaps merge file 1 and file 2, the pair the second merge-tab swap button sits beside.
		/// </summary>
		private void mSwitchFile1AndFile2Btn_Click(object sender, EventArgs e)
		{
			string tempString = mMergeFile1Edit.Text;
			mMergeFile1Edit.Text = mMergeFile2Edit.Text;
			mMergeFile2Edit.Text = tempString;
		}

		/// <summary>
		/// The F1 key and the Help button both reach the same help topic.
		/// </summary>
		private void DifferSelectFilesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			DisplayDifferSelectFilesHelp();
		}		    


		private void mHelpButton_Click(object sender, System.EventArgs e)
		{
			DisplayDifferSelectFilesHelp();
		}

		/////<summary>
		/////Display Differ Select Files Dialog Help Topic
		/////<summary>
		private void DisplayDifferSelectFilesHelp()
		{
			// Asks the engine's help manager to show the topic with this ID.
			TSHelpManager.DisplayHelpTopic(mEngine, 9702);
		}

		// Saves the layout of this form before closing
		private void DifferSelectFilesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Save our current locations
			SaveLayout();
		}

		// Sets this form's size based off of the persistent data we saved
		private void LoadLayout()
		{
			// Restores the size saved by SaveLayout, through the shared settings object.
			Size = mDifferSettingsFile.SelectFilesDialogSize;
		}

		private void SaveLayout()
		{
			// Runs from FormClosing on every close, including Cancel, so the size persists
			// regardless of the result.
			mDifferSettingsFile.SelectFilesDialogSize = Size;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed designer components are released, and only when disposing is true.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DifferSelectFilesForm));
			this.mOKButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mOperationTabControl = new System.Windows.Forms.TabControl();
			this.mDiffTabPage = new System.Windows.Forms.TabPage();
			this.mDiffTabTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mDiffFile1Label = new System.Windows.Forms.Label();
			this.mSwitchBothFilesBtn = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mDiffFile2Label = new System.Windows.Forms.Label();
			this.mDiffFile2BrowseBtn = new System.Windows.Forms.Button();
			this.mDiffFile1BrowseBtn = new System.Windows.Forms.Button();
			this.mDiffFile1Edit = new System.Windows.Forms.TextBox();
			this.mDiffFile2Edit = new System.Windows.Forms.TextBox();
			this.mMergeTabPage = new System.Windows.Forms.TabPage();
			this.mMergeTabTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mBaseFileLabel = new System.Windows.Forms.Label();
			this.mBaseFileEdit = new System.Windows.Forms.TextBox();
			this.mBaseFileBrowseButton = new System.Windows.Forms.Button();
			this.mMergeFileBrowseButton = new System.Windows.Forms.Button();
			this.mMergeFileEdit = new System.Windows.Forms.TextBox();
			this.mMergeFile2BrowseButton = new System.Windows.Forms.Button();
			this.mMergeFile1Label = new System.Windows.Forms.Label();
			this.mMergeFile1BrowseButton = new System.Windows.Forms.Button();
			this.mMergeFile2Edit = new System.Windows.Forms.TextBox();
			this.mMergeFile2Label = new System.Windows.Forms.Label();
			this.mMergeFile1Edit = new System.Windows.Forms.TextBox();
			this.mMergedFileLabel = new System.Windows.Forms.Label();
			this.mMergeSwitchFilesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mSwitchBaseAndFile1Btn = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mSwitchFile1AndFile2Btn = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mOptionsButton = new System.Windows.Forms.Button();
			this.mHelpButton = new System.Windows.Forms.Button();
			this.mTableLayoutPanel.SuspendLayout();
			this.mOperationTabControl.SuspendLayout();
			this.mDiffTabPage.SuspendLayout();
			this.mDiffTabTableLayoutPanel.SuspendLayout();
			this.mMergeTabPage.SuspendLayout();
			this.mMergeTabTableLayoutPanel.SuspendLayout();
			this.mMergeSwitchFilesTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mOKButton.Location = new System.Drawing.Point(423, 223);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(75, 23);
			this.mOKButton.TabIndex = 21;
			this.mOKButton.Text = "OK";
			this.mOKButton.UseVisualStyleBackColor = true;
			this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(508, 223);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(75, 23);
			this.mCancelButton.TabIndex = 22;
			this.mCancelButton.Text = "CANCEL";
			this.mCancelButton.UseVisualStyleBackColor = true;
			// 
			// mTableLayoutPanel
			// 
			this.mTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTableLayoutPanel.ColumnCount = 3;
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 81F));
			this.mTableLayoutPanel.Controls.Add(this.mOperationTabControl, 0, 0);
			this.mTableLayoutPanel.Controls.Add(this.mCancelButton, 2, 2);
			this.mTableLayoutPanel.Controls.Add(this.mOKButton, 1, 2);
			this.mTableLayoutPanel.Controls.Add(this.mOptionsButton, 0, 1);
			this.mTableLayoutPanel.Controls.Add(this.mHelpButton, 0, 2);
			this.mTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.mTableLayoutPanel.Location = new System.Drawing.Point(12, 13);
			this.mTableLayoutPanel.Name = "mTableLayoutPanel";
			this.mTableLayoutPanel.RowCount = 3;
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.mTableLayoutPanel.Size = new System.Drawing.Size(586, 249);
			this.mTableLayoutPanel.TabIndex = 18;
			// 
			// mOperationTabControl
			// 
			this.mOperationTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTableLayoutPanel.SetColumnSpan(this.mOperationTabControl, 3);
			this.mOperationTabControl.Controls.Add(this.mDiffTabPage);
			this.mOperationTabControl.Controls.Add(this.mMergeTabPage);
			this.mOperationTabControl.Location = new System.Drawing.Point(3, 3);
			this.mOperationTabControl.Name = "mOperationTabControl";
			this.mOperationTabControl.SelectedIndex = 0;
			this.mOperationTabControl.Size = new System.Drawing.Size(580, 185);
			this.mOperationTabControl.TabIndex = 1;
			this.mOperationTabControl.SelectedIndexChanged += new System.EventHandler(this.mOperationTabControl_SelectedIndexChanged);
			// 
			// mDiffTabPage
			// 
			this.mDiffTabPage.Controls.Add(this.mDiffTabTableLayoutPanel);
			this.mDiffTabPage.Location = new System.Drawing.Point(4, 22);
			this.mDiffTabPage.Name = "mDiffTabPage";
			this.mDiffTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.mDiffTabPage.Size = new System.Drawing.Size(572, 159);
			this.mDiffTabPage.TabIndex = 0;
			this.mDiffTabPage.Text = "DIFF";
			this.mDiffTabPage.UseVisualStyleBackColor = true;
			// 
			// mDiffTabTableLayoutPanel
			// 
			this.mDiffTabTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mDiffTabTableLayoutPanel.ColumnCount = 4;
			this.mDiffTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			this.mDiffTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mDiffTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.mDiffTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile1Label, 0, 0);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mSwitchBothFilesBtn, 3, 0);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile2Label, 0, 1);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile2BrowseBtn, 2, 1);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile1BrowseBtn, 2, 0);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile1Edit, 1, 0);
			this.mDiffTabTableLayoutPanel.Controls.Add(this.mDiffFile2Edit, 1, 1);
			this.mDiffTabTableLayoutPanel.Location = new System.Drawing.Point(7, 9);
			this.mDiffTabTableLayoutPanel.Name = "mDiffTabTableLayoutPanel";
			this.mDiffTabTableLayoutPanel.RowCount = 2;
			this.mDiffTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.mDiffTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.mDiffTabTableLayoutPanel.Size = new System.Drawing.Size(558, 62);
			this.mDiffTabTableLayoutPanel.TabIndex = 9;
			// 
			// mDiffFile1Label
			// 
			this.mDiffFile1Label.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mDiffFile1Label.Location = new System.Drawing.Point(3, 7);
			this.mDiffFile1Label.Name = "mDiffFile1Label";
			this.mDiffFile1Label.Size = new System.Drawing.Size(69, 16);
			this.mDiffFile1Label.TabIndex = 2;
			this.mDiffFile1Label.Text = "FILE_1";
			// 
			// mSwitchBothFilesBtn
			// 
			this.mSwitchBothFilesBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mSwitchBothFilesBtn.FlatAppearance.BorderSize = 0;
			this.mSwitchBothFilesBtn.Location = new System.Drawing.Point(528, 19);
			this.mSwitchBothFilesBtn.Name = "mSwitchBothFilesBtn";
			this.mDiffTabTableLayoutPanel.SetRowSpan(this.mSwitchBothFilesBtn, 2);
			this.mSwitchBothFilesBtn.Size = new System.Drawing.Size(24, 24);
			this.mSwitchBothFilesBtn.TabIndex = 8;
			this.mSwitchBothFilesBtn.UseVisualStyleBackColor = true;
			this.mSwitchBothFilesBtn.Click += new System.EventHandler(this.mSwitchBothFilesBtn_Click);
			// 
			// mDiffFile2Label
			// 
			this.mDiffFile2Label.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mDiffFile2Label.Location = new System.Drawing.Point(3, 38);
			this.mDiffFile2Label.Name = "mDiffFile2Label";
			this.mDiffFile2Label.Size = new System.Drawing.Size(69, 16);
			this.mDiffFile2Label.TabIndex = 5;
			this.mDiffFile2Label.Text = "FILE_2";
			// 
			// mDiffFile2BrowseBtn
			// 
			this.mDiffFile2BrowseBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mDiffFile2BrowseBtn.ImageIndex = 0;
			this.mDiffFile2BrowseBtn.Location = new System.Drawing.Point(493, 34);
			this.mDiffFile2BrowseBtn.Name = "mDiffFile2BrowseBtn";
			this.mDiffFile2BrowseBtn.Size = new System.Drawing.Size(24, 24);
			this.mDiffFile2BrowseBtn.TabIndex = 7;
			this.mDiffFile2BrowseBtn.Click += new System.EventHandler(this.mDiffFile2BrowseBtn_Click);
			// 
			// mDiffFile1BrowseBtn
			// 
			this.mDiffFile1BrowseBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mDiffFile1BrowseBtn.ImageIndex = 0;
			this.mDiffFile1BrowseBtn.Location = new System.Drawing.Point(493, 3);
			this.mDiffFile1BrowseBtn.Name = "mDiffFile1BrowseBtn";
			this.mDiffFile1BrowseBtn.Size = new System.Drawing.Size(24, 24);
			this.mDiffFile1BrowseBtn.TabIndex = 4;
			this.mDiffFile1BrowseBtn.Click += new System.EventHandler(this.mDiffFile1BrowseBtn_Click);
			// 
			// mDiffFile1Edit
			// 
			this.mDiffFile1Edit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDiffFile1Edit.Location = new System.Drawing.Point(78, 3);
			this.mDiffFile1Edit.Name = "mDiffFile1Edit";
			this.mDiffFile1Edit.Size = new System.Drawing.Size(407, 20);
			this.mDiffFile1Edit.TabIndex = 3;
			this.mDiffFile1Edit.TextChanged += new System.EventHandler(this.mDiffFile1Edit_TextChanged);
			// 
			// mDiffFile2Edit
			// 
			this.mDiffFile2Edit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDiffFile2Edit.Location = new System.Drawing.Point(78, 34);
			this.mDiffFile2Edit.Name = "mDiffFile2Edit";
			this.mDiffFile2Edit.Size = new System.Drawing.Size(407, 20);
			this.mDiffFile2Edit.TabIndex = 6;
			this.mDiffFile2Edit.TextChanged += new System.EventHandler(this.mDiffFile2Edit_TextChanged);
			// 
			// mMergeTabPage
			// 
			this.mMergeTabPage.Controls.Add(this.mMergeTabTableLayoutPanel);
			this.mMergeTabPage.Location = new System.Drawing.Point(4, 22);
			this.mMergeTabPage.Name = "mMergeTabPage";
			this.mMergeTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.mMergeTabPage.Size = new System.Drawing.Size(572, 159);
			this.mMergeTabPage.TabIndex = 1;
			this.mMergeTabPage.Text = "MERGE";
			this.mMergeTabPage.UseVisualStyleBackColor = true;
			// 
			// mMergeTabTableLayoutPanel
			// 
			this.mMergeTabTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mMergeTabTableLayoutPanel.ColumnCount = 4;
			this.mMergeTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			this.mMergeTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mMergeTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.mMergeTabTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mBaseFileLabel, 0, 0);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mBaseFileEdit, 1, 0);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mBaseFileBrowseButton, 2, 0);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFileBrowseButton, 2, 3);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFileEdit, 1, 3);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile2BrowseButton, 2, 2);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile1Label, 0, 1);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile1BrowseButton, 2, 1);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile2Edit, 1, 2);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile2Label, 0, 2);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeFile1Edit, 1, 1);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergedFileLabel, 0, 3);
			this.mMergeTabTableLayoutPanel.Controls.Add(this.mMergeSwitchFilesTableLayoutPanel, 3, 0);
			this.mMergeTabTableLayoutPanel.Location = new System.Drawing.Point(6, 10);
			this.mMergeTabTableLayoutPanel.Name = "mMergeTabTableLayoutPanel";
			this.mMergeTabTableLayoutPanel.RowCount = 4;
			this.mMergeTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeTabTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeTabTableLayoutPanel.Size = new System.Drawing.Size(559, 127);
			this.mMergeTabTableLayoutPanel.TabIndex = 22;
			// 
			// mBaseFileLabel
			// 
			this.mBaseFileLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mBaseFileLabel.Location = new System.Drawing.Point(3, 7);
			this.mBaseFileLabel.Name = "mBaseFileLabel";
			this.mBaseFileLabel.Size = new System.Drawing.Size(69, 16);
			this.mBaseFileLabel.TabIndex = 8;
			this.mBaseFileLabel.Text = "BASE";
			// 
			// mBaseFileEdit
			// 
			this.mBaseFileEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mBaseFileEdit.Location = new System.Drawing.Point(78, 3);
			this.mBaseFileEdit.Name = "mBaseFileEdit";
			this.mBaseFileEdit.Size = new System.Drawing.Size(408, 20);
			this.mBaseFileEdit.TabIndex = 9;
			this.mBaseFileEdit.TextChanged += new System.EventHandler(this.mBaseFileEdit_TextChanged);
			// 
			// mBaseFileBrowseButton
			// 
			this.mBaseFileBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mBaseFileBrowseButton.ImageIndex = 0;
			this.mBaseFileBrowseButton.Location = new System.Drawing.Point(494, 3);
			this.mBaseFileBrowseButton.Name = "mBaseFileBrowseButton";
			this.mBaseFileBrowseButton.Size = new System.Drawing.Size(24, 24);
			this.mBaseFileBrowseButton.TabIndex = 10;
			this.mBaseFileBrowseButton.Click += new System.EventHandler(this.mBaseFileBrowseButton_Click);
			// 
			// mMergeFileBrowseButton
			// 
			this.mMergeFileBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergeFileBrowseButton.ImageIndex = 0;
			this.mMergeFileBrowseButton.Location = new System.Drawing.Point(494, 98);
			this.mMergeFileBrowseButton.Name = "mMergeFileBrowseButton";
			this.mMergeFileBrowseButton.Size = new System.Drawing.Size(24, 24);
			this.mMergeFileBrowseButton.TabIndex = 19;
			this.mMergeFileBrowseButton.Click += new System.EventHandler(this.mMergeFileBrowseButton_Click);
			// 
			// mMergeFileEdit
			// 
			this.mMergeFileEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMergeFileEdit.Location = new System.Drawing.Point(78, 96);
			this.mMergeFileEdit.Name = "mMergeFileEdit";
			this.mMergeFileEdit.Size = new System.Drawing.Size(408, 20);
			this.mMergeFileEdit.TabIndex = 18;
			this.mMergeFileEdit.TextChanged += new System.EventHandler(this.mMergeFileEdit_TextChanged);
			// 
			// mMergeFile2BrowseButton
			// 
			this.mMergeFile2BrowseButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergeFile2BrowseButton.ImageIndex = 0;
			this.mMergeFile2BrowseButton.Location = new System.Drawing.Point(494, 65);
			this.mMergeFile2BrowseButton.Name = "mMergeFile2BrowseButton";
			this.mMergeFile2BrowseButton.Size = new System.Drawing.Size(24, 24);
			this.mMergeFile2BrowseButton.TabIndex = 16;
			this.mMergeFile2BrowseButton.Click += new System.EventHandler(this.mMergeFile2BrowseButton_Click);
			// 
			// mMergeFile1Label
			// 
			this.mMergeFile1Label.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergeFile1Label.Location = new System.Drawing.Point(3, 38);
			this.mMergeFile1Label.Name = "mMergeFile1Label";
			this.mMergeFile1Label.Size = new System.Drawing.Size(69, 16);
			this.mMergeFile1Label.TabIndex = 11;
			this.mMergeFile1Label.Text = "FILE_1";
			// 
			// mMergeFile1BrowseButton
			// 
			this.mMergeFile1BrowseButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergeFile1BrowseButton.ImageIndex = 0;
			this.mMergeFile1BrowseButton.Location = new System.Drawing.Point(494, 34);
			this.mMergeFile1BrowseButton.Name = "mMergeFile1BrowseButton";
			this.mMergeFile1BrowseButton.Size = new System.Drawing.Size(24, 24);
			this.mMergeFile1BrowseButton.TabIndex = 13;
			this.mMergeFile1BrowseButton.Click += new System.EventHandler(this.mMergeFile1BrowseButton_Click);
			// 
			// mMergeFile2Edit
			// 
			this.mMergeFile2Edit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMergeFile2Edit.Location = new System.Drawing.Point(78, 65);
			this.mMergeFile2Edit.Name = "mMergeFile2Edit";
			this.mMergeFile2Edit.Size = new System.Drawing.Size(408, 20);
			this.mMergeFile2Edit.TabIndex = 15;
			this.mMergeFile2Edit.TextChanged += new System.EventHandler(this.mMergeFile2Edit_TextChanged);
			// 
			// mMergeFile2Label
			// 
			this.mMergeFile2Label.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergeFile2Label.Location = new System.Drawing.Point(3, 69);
			this.mMergeFile2Label.Name = "mMergeFile2Label";
			this.mMergeFile2Label.Size = new System.Drawing.Size(69, 16);
			this.mMergeFile2Label.TabIndex = 14;
			this.mMergeFile2Label.Text = "FILE_2";
			// 
			// mMergeFile1Edit
			// 
			this.mMergeFile1Edit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMergeFile1Edit.Location = new System.Drawing.Point(78, 34);
			this.mMergeFile1Edit.Name = "mMergeFile1Edit";
			this.mMergeFile1Edit.Size = new System.Drawing.Size(408, 20);
			this.mMergeFile1Edit.TabIndex = 12;
			this.mMergeFile1Edit.TextChanged += new System.EventHandler(this.mMergeFile1Edit_TextChanged);
			// 
			// mMergedFileLabel
			// 
			this.mMergedFileLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mMergedFileLabel.Location = new System.Drawing.Point(3, 102);
			this.mMergedFileLabel.Name = "mMergedFileLabel";
			this.mMergedFileLabel.Size = new System.Drawing.Size(69, 16);
			this.mMergedFileLabel.TabIndex = 17;
			this.mMergedFileLabel.Text = "MERGE_OPT_FILE";
			// 
			// mMergeSwitchFilesTableLayoutPanel
			// 
			this.mMergeSwitchFilesTableLayoutPanel.ColumnCount = 1;
			this.mMergeSwitchFilesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mMergeSwitchFilesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.mMergeSwitchFilesTableLayoutPanel.Controls.Add(this.mSwitchBaseAndFile1Btn, 0, 1);
			this.mMergeSwitchFilesTableLayoutPanel.Controls.Add(this.mSwitchFile1AndFile2Btn, 0, 2);
			this.mMergeSwitchFilesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMergeSwitchFilesTableLayoutPanel.Location = new System.Drawing.Point(527, 3);
			this.mMergeSwitchFilesTableLayoutPanel.Name = "mMergeSwitchFilesTableLayoutPanel";
			this.mMergeSwitchFilesTableLayoutPanel.RowCount = 4;
			this.mMergeTabTableLayoutPanel.SetRowSpan(this.mMergeSwitchFilesTableLayoutPanel, 4);
			this.mMergeSwitchFilesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.25F));
			this.mMergeSwitchFilesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeSwitchFilesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.mMergeSwitchFilesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 37.75F));
			this.mMergeSwitchFilesTableLayoutPanel.Size = new System.Drawing.Size(29, 121);
			this.mMergeSwitchFilesTableLayoutPanel.TabIndex = 20;
			// 
			// mSwitchBaseAndFile1Btn
			// 
			this.mSwitchBaseAndFile1Btn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mSwitchBaseAndFile1Btn.FlatAppearance.BorderSize = 0;
			this.mSwitchBaseAndFile1Btn.Location = new System.Drawing.Point(3, 17);
			this.mSwitchBaseAndFile1Btn.Name = "mSwitchBaseAndFile1Btn";
			this.mSwitchBaseAndFile1Btn.Size = new System.Drawing.Size(23, 24);
			this.mSwitchBaseAndFile1Btn.TabIndex = 20;
			this.mSwitchBaseAndFile1Btn.UseVisualStyleBackColor = true;
			this.mSwitchBaseAndFile1Btn.Click += new System.EventHandler(this.mSwitchBaseAndFile1Btn_Click);
			// 
			// mSwitchFile1AndFile2Btn
			// 
			this.mSwitchFile1AndFile2Btn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mSwitchFile1AndFile2Btn.FlatAppearance.BorderSize = 0;
			this.mSwitchFile1AndFile2Btn.Location = new System.Drawing.Point(3, 47);
			this.mSwitchFile1AndFile2Btn.Name = "mSwitchFile1AndFile2Btn";
			this.mSwitchFile1AndFile2Btn.Size = new System.Drawing.Size(23, 24);
			this.mSwitchFile1AndFile2Btn.TabIndex = 21;
			this.mSwitchFile1AndFile2Btn.UseVisualStyleBackColor = true;
			this.mSwitchFile1AndFile2Btn.Click += new System.EventHandler(this.mSwitchFile1AndFile2Btn_Click);
			// 
			// mOptionsButton
			// 
			this.mOptionsButton.Location = new System.Drawing.Point(3, 194);
			this.mOptionsButton.Name = "mOptionsButton";
			this.mOptionsButton.Size = new System.Drawing.Size(155, 23);
			this.mOptionsButton.TabIndex = 20;
			this.mOptionsButton.Text = "OPTIONS";
			this.mOptionsButton.UseVisualStyleBackColor = true;
			this.mOptionsButton.Click += new System.EventHandler(this.mOptionsButton_Click);
			// 
			// mHelpButton
			// 
			this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mHelpButton.Location = new System.Drawing.Point(3, 223);
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.Size = new System.Drawing.Size(75, 23);
			this.mHelpButton.TabIndex = 23;
			this.mHelpButton.Text = "HELP";
			this.mHelpButton.UseVisualStyleBackColor = true;
			this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
			// 
			// DifferSelectFilesForm
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(605, 273);
			this.Controls.Add(this.mTableLayoutPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(10000, 311);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(621, 311);
			this.Name = "DifferSelectFilesForm";
			this.Text = "SELECT_FILES";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DifferSelectFilesForm_FormClosing);
			this.Load += new System.EventHandler(this.DifferSelectFilesForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DifferSelectFilesForm_HelpRequested);
			this.mTableLayoutPanel.ResumeLayout(false);
			this.mOperationTabControl.ResumeLayout(false);
			this.mDiffTabPage.ResumeLayout(false);
			this.mDiffTabTableLayoutPanel.ResumeLayout(false);
			this.mDiffTabTableLayoutPanel.PerformLayout();
			this.mMergeTabPage.ResumeLayout(false);
			this.mMergeTabTableLayoutPanel.ResumeLayout(false);
			this.mMergeTabTableLayoutPanel.PerformLayout();
			this.mMergeSwitchFilesTableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
