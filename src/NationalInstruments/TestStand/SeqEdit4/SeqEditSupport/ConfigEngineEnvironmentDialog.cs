/*
 * A modal dialog that lets the user pick an engine environment file, choose custom directory
 * overrides for three path kinds, save them, and ask the caller to restart the engine with that
 * environment. Display runs the dialog on an STA thread and uses a DisplayParams object to carry
 * the starting path in and to carry the final path and restart flag back out. One
 * EngineEnvironment instance, mEnv, is the shared model. LoadEnvironmentFile reads a file into it
 * and pushes its values to the controls, and UpdateEnvironmentFromUi copies the controls back into
 * it before WriteFile. The path combo box shows fixed entries (global, and current when present),
 * followed by a most-recently-used list stored in a text file. The flags mIgnoreModifications and
 * mIndexChanging stop the dialog's own control updates from marking it modified or re-entering the
 * combo handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using Support = NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
	/// <summary>
	/// This class implements the Configure Engine Environment dialog for SeqEdit.
	/// </summary>
	public class ConfigEngineEnvironmentDialog : Form
	{
		/// <summary>
		/// Groups the check box, text box and browse button for one path kind. When the box is
		/// checked, the text box holds a custom path; when it is unchecked, UpdatePathControl fills
		/// it with the engine's global default and disables it.
		/// </summary>
		private class CustomPathControl
		{
			public readonly CheckBox mCheckBox;
			public readonly TextBox mTextBox;
			public readonly Button mBrowseButton;
			public readonly TestStandPaths mPathType;
			/// <summary>
			/// Back reference used for the engine, localized strings and the current environment
			/// path.
			/// </summary>
			private readonly ConfigEngineEnvironmentDialog mDialog;

			public CustomPathControl(ConfigEngineEnvironmentDialog dialog, CheckBox checkbox, TextBox textBox,
				Button browseButton, TestStandPaths pathType)
			{
				mDialog = dialog;
				mCheckBox = checkbox;
				mTextBox = textBox;
				mBrowseButton = browseButton;
				mPathType = pathType;
			}

			private string MyRString(string symbol)
			{
				return mDialog.MyRString(symbol);
			}

			/// <summary>
			/// Shows the engine's file dialog in directory-selection mode with fixed flag values
			/// and returns the first selected path, or null when the user cancels.
			/// </summary>
			public string DisplaySelectDirectoryDialog(string title, string initialPath)
			{
				int flags = 67203;
				int dlgOptions = 4100;
				string defaultExt = null;
				string filter = null;
				object cookie = Type.Missing, customDlgFunction = Type.Missing;
				string[] paths;
				string[] partNames;
				bool result = mDialog.mEngine.DisplayFileDialog(title, "", initialPath, out paths,
					out partNames, flags, defaultExt, dlgOptions, filter, null, ref cookie, ref customDlgFunction);
				return result ? paths[0] : null;
			}

			/// <summary>
			/// Resolves a relative entry against the environment file's folder, lets the user pick
			/// a folder, and optionally stores the result relative to that folder. Example:
			/// environment "C:\Env\a.tsenv" gives envPath "C:\Env\", so text "Custom" opens at
			/// "C:\Env\Custom". Picking "C:\Env\Custom\Sub" and answering Yes stores "Custom\Sub".
			/// </summary>
			public void BrowseButton_Click(string caption)
			{
				string path = NormalizePath(mTextBox.Text);
				string envPath = NormalizePath(mDialog.EnvironmentPath);
				// For a real environment file, envPath is reduced to its folder plus a trailing
				// separator. If GetDirectoryName rejects the text with ArgumentException, envPath
				// becomes empty and no relative handling happens.
				if (!mDialog.PathTextIsGlobal(envPath))
				{
					try
					{
						envPath = Path.GetDirectoryName(envPath) + Path.DirectorySeparatorChar;
					}
					catch (ArgumentException)
					{
						envPath = "";
					}
				}

				if (!Path.IsPathRooted(path))
				{
					path = envPath + path;
				}

				string newPath = DisplaySelectDirectoryDialog(caption, path);
				if (newPath != null)
				{
					newPath = NormalizePath(newPath);
					// The relative prompt appears only when the selection lies under the
					// environment folder. The match is a case-insensitive string prefix test.
					if ((envPath.Length > 0) && newPath.StartsWith(envPath, StringComparison.OrdinalIgnoreCase))
					{
						string title = MyRString("USE_RELATIVE_PATH_TITLE");
						DialogResult result = MessageBox.Show(MyRString("USE_RELATIVE_PATH_MESSAGE"), title,
							MessageBoxButtons.YesNo);
						if (result == DialogResult.Yes)
						{
							newPath = newPath.Substring(envPath.Length);
						}
					}
					mTextBox.Text = newPath;
				}
			}
		}

		/// <summary>
		/// Carries inputs into the STA thread and results back out. Display reads the outputs only
		/// after the thread call has returned.
		/// </summary>
		private class DisplayParams
		{
			private readonly Engine mEngine;
			private readonly bool mIsReadOnly;
			private string mEnvironmentPath = "";
			private bool mDoRestart;

			public DisplayParams(Engine engine, bool readOnly, string path)
			{
				mEngine = engine;
				mIsReadOnly = readOnly;
				mEnvironmentPath = path;
			}

			public void SetOutputParams(string environmentPath, bool doRestart)
			{
				mEnvironmentPath = environmentPath;
				mDoRestart = doRestart;
			}

			public void GetOutputParams(out string environmentPath, out bool doRestart)
			{
				environmentPath = mEnvironmentPath;
				doRestart = mDoRestart;
			}

			public string EnvironmentPath => mEnvironmentPath;
			public Engine Engine => mEngine;
			public bool IsReadOnly => mIsReadOnly;
		}

		/// <summary>
		/// Used with BeginInvoke so that loading the current environment runs after the combo's
		/// selection handling has finished.
		/// </summary>
		private delegate void LoadEnvironmentFileDelegate(string path);

		private const string DEFAULT_ENV_EXTENSION = "tsenv"; // Must be lowercase.
		private const string MRU_FILE_NAME = "EnvComboConfig.txt";
		private const int MRU_LIST_SIZE = 5;
		/// <summary>
		/// Also the initial combo item text set by the designer. The constructor matches on this
		/// raw symbol to find the entry's index before it replaces the text with its translation.
		/// </summary>
		private const string GLOBAL_ENVIRONMENT = "GLOBAL_ENVIRONMENT"; // Symbol in the RStore.
		private const string CURRENT_ENVIRONMENT = "CURRENT_ENVIRONMENT"; // Symbol in the RStore.

		private readonly Engine mEngine;
		/// <summary>
		/// Working model of the environment being edited. Its EnvironmentPath is what the dialog
		/// reports back as its result.
		/// </summary>
		private readonly EngineEnvironment mEnv = new EngineEnvironmentClass();

		/// <summary>
		/// Keyed by path type, so foreach loops over the three controls run in enum order.
		/// </summary>
		private readonly SortedList<TestStandPaths, CustomPathControl> mCustomPathControls =
			new SortedList<TestStandPaths, CustomPathControl>();

		private readonly List<string> mMruList = new List<string>();

		private bool mDoRestart;
		/// <summary>
		/// Index of the global entry in the combo, found in the constructor.
		/// </summary>
		private readonly int mGlobalIndex;
		/// <summary>
		/// Stays -2 when there is no current-environment entry, so it never equals a SelectedIndex,
		/// which is -1 or non-negative.
		/// </summary>
		private readonly int mCurrentIndex = -2;
		/// <summary>
		/// First combo index belonging to the MRU list. Example: global at 0 and current at 1 gives
		/// 2; with no current entry, max(0, -2) + 1 gives 1.
		/// </summary>
		private readonly int mFirstMru;
		/// <summary>
		/// Localized labels that PathTextIsGlobal and PathTextIsCurrent compare typed text against.
		/// </summary>
		private readonly string mGlobalEnvironment;
		private readonly string mCurrentEnvironment;
		/// <summary>
		/// While true, control changes made by code do not set the modified flag, and
		/// UpdateUiFromEnvironment only resets that flag.
		/// </summary>
		private bool mIgnoreModifications;
		/// <summary>
		/// While true, the combo selection handler ignores re-entrant calls, and
		/// UpdateUiFromEnvironment leaves the combo text alone.
		/// </summary>
		private bool mIndexChanging;
		private bool mEnvironmentFeatureDisabled;
		private bool mModified;
		private readonly bool mReadOnly;
		/// <summary>
		/// Ensures the disabled-button tooltip is shown once, until the pointer leaves the button.
		/// </summary>
		private bool mDisabledToolTipButtonDisplayed;


		/// <summary>
		/// Creates the dialog.
		/// </summary>
		/// <param name="engine">
		/// The Engine object associated with the dialog.
		/// </param>
		/// <param name="readOnly">
		/// Indicates whether the UI should be rendered as Read Only.
		/// </param>
		public ConfigEngineEnvironmentDialog(Engine engine, bool readOnly)
		{
			// Must run first because every control used below is created here.
			InitializeComponent();
			mEngine = engine;
			// Reads the 32-bit registry view. A nonzero integer value disables the feature; a
			// missing key or value leaves it enabled.
			using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			using (RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\National Instruments\TestStand"))
			{
				object value = key?.GetValue("DisableTestStandEnvironments");
				if ((value is int) && ((int) value != 0))
				{
					mEnvironmentFeatureDisabled = true;
				}
			}

			mReadOnly = readOnly;
			mCustomPathControls.Add(TestStandPaths.tsCommonAppDataDir,
				new CustomPathControl(this, mCustomCommonAppDataDirCheck, mCustomCommonAppDataDirText,
					mCustomCommonAppDataDirBrowseButton, TestStandPaths.tsCommonAppDataDir));
			mCustomPathControls.Add(TestStandPaths.tsPublicDir, new CustomPathControl(this, mCustomPublicDirCheck,
				mCustomPublicDirText, mCustomPublicDirBrowseButton, TestStandPaths.tsPublicDir));
			mCustomPathControls.Add(TestStandPaths.tsLocalAppDataDir,
				new CustomPathControl(this, mCustomLocalAppDataDirCheck, mCustomLocalAppDataText,
					mCustomLocalAppDataBrowseButton, TestStandPaths.tsLocalAppDataDir));

			string toolTip = MyRString("ENV_BROWSE_TOOL_TIP");
			mBrowseToolTip.SetToolTip(mEnvironmentPathBrowseButton, toolTip);
			toolTip = MyRString("BROWSE_TOOL_TIP");
			mBrowseToolTip.SetToolTip(mCustomCommonAppDataDirBrowseButton, toolTip);
			mBrowseToolTip.SetToolTip(mCustomPublicDirBrowseButton, toolTip);
			mBrowseToolTip.SetToolTip(mCustomLocalAppDataBrowseButton, toolTip);

			// Translates control texts, which the designer set to resource symbols.
			MiscUtil.Translate(mEngine, "CUSTOM_ENVIRONMENT_CONFIG_DLG", this);

			mGlobalEnvironment = MyRString(GLOBAL_ENVIRONMENT);
			mCurrentEnvironment = MyRString(CURRENT_ENVIRONMENT);

			// Initialize the environment path combo box.
			if (engine.GetEnvironmentPath().Length > 0)
			{
				// The current entry is offered only when the engine already has an environment
				// path.
				mEnvironmentPathCombo.Items.Add(CURRENT_ENVIRONMENT);
			}

			// Records entry indices by their raw symbols first, then replaces each entry with its
			// localized text.
			for (int i = 0; i < mEnvironmentPathCombo.Items.Count; i++)
			{
				string item = (string) mEnvironmentPathCombo.Items[i];
				switch (item)
				{
					case GLOBAL_ENVIRONMENT:
						mGlobalIndex = i;
						break;
					case CURRENT_ENVIRONMENT:
						mCurrentIndex = i;
						break;
				}

				item = MyRString(item);
				mEnvironmentPathCombo.Items[i] = item;
			}

			mFirstMru = Math.Max(mGlobalIndex, mCurrentIndex) + 1;
			// The MRU list must be read before PopulateMruList appends it after the fixed entries.
			ReadMruListFromFile();
			PopulateMruList();
		}

		/// <summary>
		/// Removes every item from mFirstMru onward, re-adds the MRU list and widens the drop-down
		/// to fit the longest text. Fixed entries are never touched.
		/// </summary>
		private void PopulateMruList()
		{
			while (mFirstMru < mEnvironmentPathCombo.Items.Count)
			{
				mEnvironmentPathCombo.Items.RemoveAt(mEnvironmentPathCombo.Items.Count - 1);
			}

			foreach (string item in mMruList)
			{
				mEnvironmentPathCombo.Items.Add(item);
			}

			// Compute the drop-down width to include all the items.
			using (Graphics g = CreateGraphics())
			{
				// Starts from the combo's own width, so the drop-down is never narrower than the
				// box.
				double width = mEnvironmentPathCombo.Size.Width;
				foreach (object item in mEnvironmentPathCombo.Items)
				{
					width = Math.Max(width, g.MeasureString(item.ToString(), Font).Width);
				}

				mEnvironmentPathCombo.DropDownWidth = (int) Math.Ceiling(width);
			}
		}

		/// <summary>
		/// Reads at most MRU_LIST_SIZE lines as they are, including blank ones, from the file in
		/// the global public directory. Lines past the limit are ignored.
		/// </summary>
		private void ReadMruListFromFile()
		{
			string path = mEngine.GetTestStandPath(TestStandPaths.tsTargetGlobalPublicDir);
			path = Path.Combine(path, MRU_FILE_NAME);

			// If the File will not open, just ignore; MRU list will show nothing.
			try
			{
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo.Exists)
				{
					using (StreamReader sr = new StreamReader(path))
					{
						string line = null;
						while ((mMruList.Count < MRU_LIST_SIZE) && ((line = sr.ReadLine()) != null))
						{
							mMruList.Add(line);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Overwrites the whole file with the current list. A failure here only loses persistence,
		/// not the in-memory list.
		/// </summary>
		private void SaveMruListToFile()
		{
			try
			{
				string path = Path.Combine(mEngine.GetTestStandPath(TestStandPaths.tsTargetGlobalPublicDir),
					MRU_FILE_NAME);
				using (StreamWriter sw = new StreamWriter(path))
				{
					for (int i = 0; i < mMruList.Count; i++)
					{
						sw.WriteLine(mMruList[i]);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Moves or inserts the path at the front and trims to five entries. Null or empty paths
		/// are ignored. Example: [a,b,c,d,e] plus c gives [c,a,b,d,e]; plus f gives [f,a,b,c,d].
		/// The match is case-sensitive.
		/// </summary>
		private void UpdateMruListAndSave(string path)
		{
			if ((path != null) && (path.Length > 0))
			{
				int index = mMruList.IndexOf(path);
				if (index != -1)
				{
					mMruList.RemoveAt(index);
				}

				mMruList.Insert(0, path);
				if (mMruList.Count > MRU_LIST_SIZE)
				{
					mMruList.RemoveRange(MRU_LIST_SIZE, mMruList.Count - MRU_LIST_SIZE);
				}

				// Setting the Text after updating, avoids the need for a "SelectText" method.
				try
				{
					// Repopulating the items and setting Text would otherwise fire TextChanged and
					// mark the dialog modified.
					mIgnoreModifications = true;
					PopulateMruList();
					SaveMruListToFile();
					mEnvironmentPathCombo.Text = path;
				}
				finally
				{
					mIgnoreModifications = false;
				}
			}
		}

		/// <summary>
		/// If the path is absent, nothing is removed, but the combo is still repopulated and the
		/// file rewritten.
		/// </summary>
		private void RemoveFileFromMruListAndSave(string path)
		{
			int index = mMruList.IndexOf(path);
			if (index != -1)
			{
				mMruList.RemoveAt(index);
			}

			PopulateMruList();
			SaveMruListToFile();
		}

		/// <summary>
		/// Displays this dialog and blocks until the user dismisses the dialog.
		/// </summary>
		/// <param name="engine">
		/// TestStand TS.Engine object.
		/// </param>
		/// <param name="readOnly">
		/// Indicates whether the UI should be rendered as Read Only.
		/// </param>
		/// <param name="dlgOptions">
		/// Intended for future use. Currently, its value is unused and should be 0.
		/// </param>
		/// <param name="environmentPath">
		/// The path of the file to display. On a successful return, the value is set to the path of the saved file.
		/// </param>
		/// <param name="doRestart">
		/// [out] If true, restart the Engine after saving the environment to have the Engine use the new environment.
		/// </param>
		public static void Display(Engine engine, bool readOnly, int dlgOptions,
									ref string environmentPath, out bool doRestart)
		{
			DisplayParams parameters = new DisplayParams(engine, readOnly, environmentPath);
			// The dialog runs on its own STA thread. The results are read back from parameters
			// once this call returns.
			MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), parameters);
			parameters.GetOutputParams(out environmentPath, out doRestart);
		}

		private static void DisplayImpl(object parameters)
		{
			DisplayParams param = (DisplayParams) parameters;

			MiscUtil.InitializeApplicationToUseGDITextRendering();

			using (MakeModal m = new MakeModal(param.Engine))
			{
				ConfigEngineEnvironmentDialog dlg = new ConfigEngineEnvironmentDialog(param.Engine, param.IsReadOnly);
				UIStyler.ApplyStyle(dlg);
				// A null path shows the engine's active environment. Any other value, including
				// empty, is loaded directly.
				if (param.EnvironmentPath != null)
				{
					dlg.LoadEnvironmentFile(param.EnvironmentPath);
				}
				else
				{
					dlg.UpdateUiFromEngine();
				}

				dlg.ShowDialog();
				// EnvironmentPath comes from mEnv, so it is the file last loaded or saved, however
				// the dialog was closed.
				param.SetOutputParams(dlg.EnvironmentPath, dlg.DoRestart);
				dlg.Dispose();
			}
		}

		private string MyRString(string symbol)
		{
			return MiscUtil.RString(mEngine, "CUSTOM_ENVIRONMENT_CONFIG_DLG", symbol);
		}

		/// <summary>
		/// Trims spaces and turns '/' into '\'. Example: " C:/Env/a.tsenv " becomes
		/// "C:\Env\a.tsenv".
		/// </summary>
		private static string NormalizePath(string path)
		{
			path = path.Trim();
			path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
			return path;
		}

		private void NotifyModified()
		{
			if (!mIgnoreModifications)
			{
				SetModified(true);
			}
		}

		/// <summary>
		/// Set Engine Environment requires no unsaved changes, write access and the feature
		/// enabled. Open requires edits. Save requires edits, write access and a non-global path.
		/// </summary>
		private void SetModified(bool modified)
		{
			mModified = modified;
			mSetEngineEnvironmentButton.Enabled = !mReadOnly && !mEnvironmentFeatureDisabled && !modified;
			mOpenButton.Enabled = modified;
			bool isPathGlobal = ((mEnvironmentPathCombo.SelectedIndex == mGlobalIndex) ||
								PathTextIsGlobal(mEnvironmentPathCombo.Text));
			mSaveButton.Enabled = (!mReadOnly) && modified && !isPathGlobal;
		}

		/// <summary>
		/// Updates the UI based on the current environment settings of its engine.
		/// </summary>
		public void UpdateUiFromEngine()
		{
			LoadEnvironmentFile(mEngine.GetEnvironmentPath());
		}

		/// <summary>
		/// Pushes mEnv into the controls with modification tracking suppressed, then marks the
		/// dialog clean. A nested call made during another suppressed update only clears the
		/// modified flag.
		/// </summary>
		private void UpdateUiFromEnvironment()
		{
			if (mIgnoreModifications)
			{
				SetModified(false);
				return;
			}

			try
			{
				mIgnoreModifications = true;
				string path = NormalizePath(mEnv.EnvironmentPath);
				// An empty path means the global environment, so the global entry is selected.
				if (path.Length == 0)
				{
					mEnvironmentPathCombo.SelectedIndex = mGlobalIndex;
				}
				else if (!mIndexChanging)
				{
					mEnvironmentPathCombo.SelectedIndex = -1;
					mEnvironmentPathCombo.Text = path;
				}

				foreach (KeyValuePair<TestStandPaths, CustomPathControl> pair in mCustomPathControls)
				{
					string currentPath = mEnv.GetTestStandPath(pair.Value.mPathType, false);
					// A box is checked only when the environment holds a non-empty custom path of
					// that kind.
					pair.Value.mCheckBox.Checked = currentPath != "";
					UpdatePathControl(pair.Value, currentPath);
				}
			}
			finally
			{
				mIgnoreModifications = false;
			}

			SetModified(false);
		}

		/// <summary>
		/// Maps each environment path kind to its global counterpart, which supplies the text shown
		/// for unchecked boxes. Any other kind throws ArgumentException.
		/// </summary>
		private TestStandPaths ConvertEnvPathTypeToGlobalPathType(TestStandPaths envPathType)
		{
			switch (envPathType)
			{
				case TestStandPaths.tsCommonAppDataDir:
					return TestStandPaths.tsGlobalCommonAppDataDir;
				case TestStandPaths.tsLocalAppDataDir:
					return TestStandPaths.tsGlobalLocalAppDataDir;
				case TestStandPaths.tsPublicDir:
					return TestStandPaths.tsGlobalPublicDir;
				case TestStandPaths.tsTargetPublicDir:
					return TestStandPaths.tsTargetGlobalPublicDir;
				default:
					throw new ArgumentException("No corresponding global environment for " + envPathType.ToString());
			}
		}

		/// <summary>
		/// Example: an unchecked Public box shows the engine's global public directory, disabled. A
		/// checked box shows newPath, editable unless the dialog is read-only.
		/// </summary>
		private void UpdatePathControl(CustomPathControl ctrl, string newPath)
		{
			TestStandPaths globalPathType = ConvertEnvPathTypeToGlobalPathType(ctrl.mPathType);
			ctrl.mTextBox.Text = ctrl.mCheckBox.Checked ? newPath : mEngine.GetTestStandPath(globalPathType);
			ctrl.mTextBox.Enabled = ctrl.mBrowseButton.Enabled = !mReadOnly && ctrl.mCheckBox.Checked;
			ctrl.mCheckBox.Enabled = !mReadOnly;
		}

		/// <summary>
		/// Copies the controls into mEnv. Unchecked paths are stored as empty strings.
		/// </summary>
		private void UpdateEnvironmentFromUi()
		{
			string path = mEnvironmentPathCombo.Text;

			// Add default extension if there is none and the file does not already exist.
			// ReSharper disable EmptyGeneralCatchClause
			try
			{
				// Example: "C:\Env\lab" with no dot and no existing file becomes
				// "C:\Env\lab.tsenv", while "lab.v2" is kept as is. If the text makes GetFileName
				// throw, the text is used unchanged.
				if (!Path.GetFileName(path).Contains(".") && !File.Exists(path))
				{
					path += "." + DEFAULT_ENV_EXTENSION;
				}
			}
			catch (Exception)
			{
			}
			// ReSharper restore EmptyGeneralCatchClause
			UpdateMruListAndSave(path);

			mEnv.EnvironmentPath = path;
			foreach (KeyValuePair<TestStandPaths, CustomPathControl> pair in mCustomPathControls)
			{
				mEnv.SetTestStandPath(pair.Value.mPathType,
					pair.Value.mCheckBox.Checked ? pair.Value.mTextBox.Text : "");
			}
		}

		/// <summary>
		/// A chosen file that does not exist is created empty and then written from the current
		/// controls. An existing file is loaded instead.
		/// </summary>
		private void mEnvironmentPathBrowseButton_Click(object sender, System.EventArgs e)
		{
			string path = DisplayOpenEngineEnvironmentFileDialog(mEnvironmentPathCombo.Text, false);
			if (path != null)
			{
				UpdateMruListAndSave(path);
				if (!File.Exists(path))
				{
					using (File.Open(path, FileMode.CreateNew))
					{
					}

					DoSave();
				}
				else
				{
					LoadEnvironmentFile(path);
				}
			}
		}

		/// <summary>
		/// Builds a filter of environment files plus all files, for example "&lt;label&gt;
		/// (*.tsenv)|*.tsenv|&lt;all&gt; (*.*)|*.*||". Save-as mode adds extra flag and option
		/// bits. Returns the first path, or null on cancel.
		/// </summary>
		public string DisplayOpenEngineEnvironmentFileDialog(string initialPath, bool isSaveAs)
		{
			int flags = 66691;
			int dlgOptions = 4;
			if (isSaveAs)
			{
				flags |= 64;
				dlgOptions |= 2;
			}
			else
			{
				dlgOptions |= 8192;
			}

			string filter = MiscUtil.RString(mEngine, "COMMON_DLG", "TS_ENVIRONMENT_FILES");
			filter += " (*.TSENV)|*.TSENV|".Replace("TSENV", DEFAULT_ENV_EXTENSION);
			filter += MiscUtil.RString(mEngine, "COMMON_DLG", "ALL_FILES") + " (*.*)|*.*|";
			filter += "|";

			string title = MyRString("SELECT_ENVIRONMENT_PATH");

			string defaultExt = DEFAULT_ENV_EXTENSION;
			object cookie = Type.Missing, customDlgFunction = Type.Missing;
			string[] paths;
			string[] partNames;
			bool result = mEngine.DisplayFileDialog(title, "", initialPath, out paths,
				out partNames, flags, defaultExt, dlgOptions, filter, null, ref cookie, ref customDlgFunction);
			return result ? paths[0] : null;
		}

		private void mCustomCommonAppDataDirBrowseButton_Click(object sender, EventArgs e)
		{
			mCustomPathControls[TestStandPaths.tsCommonAppDataDir]
				.BrowseButton_Click(MyRString("SELECT_CUSTOM_COMMONAPPDATA_DIR"));
		}

		private void mCustomPublicDirBrowseButton_Click(object sender, EventArgs e)
		{
			mCustomPathControls[TestStandPaths.tsPublicDir].BrowseButton_Click(MyRString("SELECT_CUSTOM_PUBLIC_DIR"));
		}

		private void mCustomLocalAppDataBrowseButton_Click(object sender, EventArgs e)
		{
			mCustomPathControls[TestStandPaths.tsLocalAppDataDir]
				.BrowseButton_Click(MyRString("SELECT_CUSTOM_LOCALAPPDATA_DIR"));
		}

		private void mSaveButton_Click(object sender, EventArgs e)
		{
			DoSave();
		}

		/// <summary>
		/// UpdateMruListAndSave puts the chosen path into the combo text, which
		/// UpdateEnvironmentFromUi then reads during DoSave, so this order is required.
		/// </summary>
		private void mSaveAsButton_Click(object sender, EventArgs e)
		{
			string path = DisplayOpenEngineEnvironmentFileDialog(mEnvironmentPathCombo.Text, true);
			if (path != null)
			{
				UpdateMruListAndSave(path);
				if (!File.Exists(path))
				{
					using (File.Open(path, FileMode.CreateNew))
					{
					}
				}

				DoSave();
			}
		}

		/// <summary>
		/// Order matters: copy the controls into mEnv, write, then mark clean. If WriteFile throws,
		/// the dialog stays modified.
		/// </summary>
		private void DoSave()
		{
			UpdateEnvironmentFromUi();
			mEnv.WriteFile();
			SetModified(false);
		}

		/// <summary>
		/// This property returns the path of the environment file to use.
		/// </summary>
		public string EnvironmentPath => mEnv.EnvironmentPath;

		/// <summary>
		/// If true, restart the Engine after saving the environment to have the Engine use the new environment.
		/// </summary>
		public bool DoRestart => mDoRestart;

		private void mCustomCommonAppDataDirCheck_CheckedChanged(object sender, EventArgs e)
		{
			UpdateCustomPathCtrlOnCheckedChanged(TestStandPaths.tsCommonAppDataDir);
		}

		private void mCustomPublicDirCheck_CheckedChanged(object sender, EventArgs e)
		{
			UpdateCustomPathCtrlOnCheckedChanged(TestStandPaths.tsPublicDir);
		}

		private void mCustomLocalAppDataDirCheck_CheckedChanged(object sender, EventArgs e)
		{
			UpdateCustomPathCtrlOnCheckedChanged(TestStandPaths.tsLocalAppDataDir);
		}

		/// <summary>
		/// Checking a box keeps the text already shown, which is the global default, as the custom
		/// starting value. Unchecking shows the global default again.
		/// </summary>
		private void UpdateCustomPathCtrlOnCheckedChanged(TestStandPaths pathType)
		{
			CustomPathControl ctrl = mCustomPathControls[pathType];
			UpdatePathControl(ctrl, ctrl.mCheckBox.Checked ? ctrl.mTextBox.Text : "");
			NotifyModified();
		}

		private void mEnvironmentPathCombo_TextChanged(object sender, EventArgs e)
		{
			NotifyModified();
		}

		private void LoadEnvironmentFileDelegateImpl(string path)
		{
			LoadEnvironmentFile(path);
		}

		/// <summary>
		/// The global entry loads the empty path. The current entry clears the selection and defers
		/// loading the engine's path. An MRU entry loads its text; if that fails, the entry is
		/// dropped from the list and the exception is raised again. mIndexChanging blocks the
		/// re-entry that setting SelectedIndex here causes.
		/// </summary>
		private void mEnvironmentPathCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mIgnoreModifications || mIndexChanging) return;

			try
			{
				mIndexChanging = true;
				if (mEnvironmentPathCombo.SelectedIndex == mGlobalIndex) // Global index
				{
					LoadEnvironmentFile("");
				}
				else if (mEnvironmentPathCombo.SelectedIndex == mCurrentIndex) // Current index
				{
					mEnvironmentPathCombo.SelectedIndex = -1;

					// This is an asynchronous load file because the
					// ComboBox::SelectedIndex has not been updated yet.
					object[] arguments = {mEngine.GetEnvironmentPath()};
					BeginInvoke(new LoadEnvironmentFileDelegate(LoadEnvironmentFileDelegateImpl), arguments);
				}
				else // User MRU index
				{
					try
					{
						LoadEnvironmentFile(mEnvironmentPathCombo.Text);
					}
					catch (Exception ex)
					{
						// The text is captured before the selection is cleared, because clearing
						// the selection can alter it.
						string originalText = mEnvironmentPathCombo.Text;
						mEnvironmentPathCombo.SelectedIndex = -1;
						RemoveFileFromMruListAndSave(originalText);
						throw ex;
					}
				}
			}
			finally
			{
				mIndexChanging = false;
			}
		}

		private void mCustomCommonAppDataDirText_TextChanged(object sender, EventArgs e)
		{
			NotifyModified();
		}

		private void mCustomPublicDirText_TextChanged(object sender, EventArgs e)
		{
			NotifyModified();
		}

		private void mCustomLocalAppDataText_TextChanged(object sender, EventArgs e)
		{
			NotifyModified();
		}

		/// <summary>
		/// Resolves the localized labels first: empty or the global label means "", and the current
		/// label means the engine's path. Empty paths are loaded directly. Other paths must exist,
		/// or a not-found message with %1 replaced is shown.
		/// </summary>
		private void mOpenButton_Click(object sender, EventArgs e)
		{
			string path = NormalizePath(mEnvironmentPathCombo.Text);
			if (PathTextIsGlobal(path))
			{
				path = "";
			}
			else if (PathTextIsCurrent(path))
			{
				path = mEngine.GetEnvironmentPath();
			}

			UpdateMruListAndSave(path);
			if ((path.Length == 0) || File.Exists(path))
			{
				LoadEnvironmentFile(path);
			}
			else
			{
				MessageBox.Show(MyRString("ERROR_FILE_NOT_FOUND").Replace("%1", path), MyRString("ERROR_TITLE"));
			}
		}

		/// <summary>
		/// After the warning is confirmed, the restart flag goes back to the caller through
		/// DoRestart. Because this button is enabled only when nothing is modified, closing
		/// normally raises no discard prompt.
		/// </summary>
		private void mSetEngineEnvironmentButton_Click(object sender, EventArgs e)
		{
			string caption = MyRString("SET_ENGINE_WARNING_TITLE");
			DialogResult result = MessageBox.Show(MyRString("SET_ENGINE_WARNING_MESSAGE"), caption,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			if (result == DialogResult.OK)
			{
				mDoRestart = true;
				Close();
			}
		}

		private void mHelpButton_Click(object sender, EventArgs e)
		{
			DoHelp();
		}

		private void ConfigEngineEnvironmentDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			hlpevent.Handled = true;
			DoHelp();
		}

		/// <summary>
		/// With unsaved edits, answering Cancel keeps the dialog open. OK closes it without saving.
		/// </summary>
		private void ConfigEngineEnvironmentDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (mModified)
			{
				string caption = MyRString("DISCARD_CHANGES_CAPTION");
				DialogResult result = MessageBox.Show(MyRString("DISCARD_CHANGES_TEXT"), caption,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				e.Cancel = (result == DialogResult.Cancel);
			}
		}

		private void DoHelp()
		{
			TSHelpManager.DisplayHelpTopic(mEngine, 200);
		}

		/// <summary>
		/// If ReadFile throws, the exception reaches the caller before any control changes.
		/// </summary>
		private void LoadEnvironmentFile(string path)
		{
			mEnv.ReadFile(path);
			UpdateUiFromEnvironment();
		}

		/// <summary>
		/// Trimmed text that is empty, or that equals the localized global label ignoring case,
		/// counts as global.
		/// </summary>
		private bool PathTextIsGlobal(string path)
		{
			path = path.Trim();
			return (path.Length == 0) ||
					String.Compare(path, mGlobalEnvironment, StringComparison.OrdinalIgnoreCase) == 0;
		}

		private bool PathTextIsCurrent(string path)
		{
			path = path.Trim();
			return String.Compare(path, mCurrentEnvironment, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Disabled buttons do not receive mouse input, so the form tracks the pointer itself to
		/// explain why a button is disabled. Save gets the explanation only in the global-path
		/// case.
		/// </summary>
		private void ConfigEngineEnvironmentDialog_MouseMove(object sender, MouseEventArgs e)
		{
			Control ctrl = GetChildAtPoint(e.Location);
			if ((ctrl == mSetEngineEnvironmentButton))
			{
				if (!mDisabledToolTipButtonDisplayed && !mSetEngineEnvironmentButton.Enabled)
				{
					string symbol = "SAVE_ENVIRONMENT_BEFORE_CHANGING";
					if (mEnvironmentFeatureDisabled)
					{
						symbol = "ENVIRONMENTS_FEATURE_DISABLED";
					}

					mDisabledButtonToolTip.Show(MyRString(symbol), this, e.Location);
					mDisabledToolTipButtonDisplayed = true;
				}
			}
			else if ((ctrl == mSaveButton))
			{
				if (!mDisabledToolTipButtonDisplayed && !mSaveButton.Enabled)
				{
					bool isPathGlobal = ((mEnvironmentPathCombo.SelectedIndex == mGlobalIndex) ||
										PathTextIsGlobal(mEnvironmentPathCombo.Text));
					if (isPathGlobal)
					{
						mDisabledButtonToolTip.Show(MyRString("CANNOT_SAVE_GLOBAL_ENVIRONMENT"), this, e.Location);
						mDisabledToolTipButtonDisplayed = true;
					}
				}
			}
			else if (mDisabledToolTipButtonDisplayed)
			{
				mDisabledButtonToolTip.Hide(this);
				mDisabledToolTipButtonDisplayed = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			mEnvironmentPathLabel = new Label();
			mEnvironmentPathCombo = new ComboBox();
			mEnvironmentPathBrowseButton = new Support.TSButton();
			mHelpButton = new Support.TSButton();
			mCloseButton = new Support.TSButton();
			mCustomCommonAppDataDirCheck = new CheckBox();
			mCustomCommonAppDataDirBrowseButton = new Support.TSButton();
			mCustomCommonAppDataDirText = new TextBox();
			mCustomPublicDirBrowseButton = new Support.TSButton();
			mCustomPublicDirText = new TextBox();
			mCustomPublicDirCheck = new CheckBox();
			mCustomLocalAppDataBrowseButton = new Support.TSButton();
			mCustomLocalAppDataText = new TextBox();
			mCustomLocalAppDataDirCheck = new CheckBox();
			mBrowseToolTip = new ToolTip(components);
			mSaveButton = new Support.TSButton();
			mOpenButton = new Support.TSButton();
			mSetEngineEnvironmentButton = new Support.TSButton();
			mCustomPathsGroupBox = new GroupBox();
			mDisabledButtonToolTip = new ToolTip(components);
			mSaveAsButton = new Support.TSButton();
			mCustomPathsGroupBox.SuspendLayout();
			SuspendLayout();
			// 
			// mEnvironmentPathLabel
			// 
			mEnvironmentPathLabel.AutoSize = true;
			mEnvironmentPathLabel.Location = new System.Drawing.Point(13, 13);
			mEnvironmentPathLabel.Name = "mEnvironmentPathLabel";
			mEnvironmentPathLabel.Size = new System.Drawing.Size(122, 13);
			mEnvironmentPathLabel.TabIndex = 0;
			mEnvironmentPathLabel.Text = "ENVIRONMENT_PATH";
			// 
			// mEnvironmentPathCombo
			// 
			mEnvironmentPathCombo.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
																| AnchorStyles.Right)));
			mEnvironmentPathCombo.FormattingEnabled = true;
			mEnvironmentPathCombo.Items.AddRange(new object[]
			{
				GLOBAL_ENVIRONMENT
													});
			mEnvironmentPathCombo.Location = new System.Drawing.Point(179, 9);
			mEnvironmentPathCombo.Name = "mEnvironmentPathCombo";
			mEnvironmentPathCombo.Size = new System.Drawing.Size(362, 21);
			mEnvironmentPathCombo.TabIndex = 1;
			mEnvironmentPathCombo.SelectedIndexChanged +=
				new System.EventHandler(mEnvironmentPathCombo_SelectedIndexChanged);
			mEnvironmentPathCombo.TextChanged += new System.EventHandler(mEnvironmentPathCombo_TextChanged);
			// 
			// mEnvironmentPathBrowseButton
			// 
			mEnvironmentPathBrowseButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mEnvironmentPathBrowseButton.FlatAppearance.BorderSize = 1;
			mEnvironmentPathBrowseButton.Image =
				TSUtils.TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_Browse.ico"];
			mEnvironmentPathBrowseButton.Location = new System.Drawing.Point(547, 8);
			mEnvironmentPathBrowseButton.Name = "mEnvironmentPathBrowseButton";
			mEnvironmentPathBrowseButton.Size = new System.Drawing.Size(27, 23);
			mEnvironmentPathBrowseButton.TabIndex = 2;
			mEnvironmentPathBrowseButton.UseVisualStyleBackColor = true;
			mEnvironmentPathBrowseButton.Click +=
				new System.EventHandler(mEnvironmentPathBrowseButton_Click);
			// 
			// mHelpButton
			// 
			mHelpButton.Location = new System.Drawing.Point(16, 196);
			mHelpButton.FlatAppearance.BorderSize = 1;
			mHelpButton.Name = "mHelpButton";
			mHelpButton.Size = new System.Drawing.Size(75, 23);
			mHelpButton.TabIndex = 8;
			mHelpButton.Text = "HELP";
			mHelpButton.UseVisualStyleBackColor = true;
			mHelpButton.Click += new System.EventHandler(mHelpButton_Click);
			// 
			// mCloseButton
			// 
			mCloseButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mCloseButton.FlatAppearance.BorderSize = 1;
			mCloseButton.DialogResult = DialogResult.Cancel;
			mCloseButton.Location = new System.Drawing.Point(499, 196);
			mCloseButton.Name = "mCloseButton";
			mCloseButton.Size = new System.Drawing.Size(75, 23);
			mCloseButton.TabIndex = 7;
			mCloseButton.Text = "CLOSE";
			mCloseButton.UseVisualStyleBackColor = true;
			// 
			// mCustomCommonAppDataDirCheck
			// 
			mCustomCommonAppDataDirCheck.AutoSize = true;
			mCustomCommonAppDataDirCheck.Location = new System.Drawing.Point(11, 21);
			mCustomCommonAppDataDirCheck.Name = "mCustomCommonAppDataDirCheck";
			mCustomCommonAppDataDirCheck.Size = new System.Drawing.Size(150, 17);
			mCustomCommonAppDataDirCheck.TabIndex = 0;
			mCustomCommonAppDataDirCheck.Text =
				"COMMONAPPDATA_DIR";
			mCustomCommonAppDataDirCheck.UseVisualStyleBackColor = true;
			mCustomCommonAppDataDirCheck.CheckedChanged +=
				new System.EventHandler(mCustomCommonAppDataDirCheck_CheckedChanged);
			// 
			// mCustomCommonAppDataDirBrowseButton
			// 
			mCustomCommonAppDataDirBrowseButton.Anchor =
				((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mCustomCommonAppDataDirBrowseButton.FlatAppearance.BorderSize = 1;
			mCustomCommonAppDataDirBrowseButton.Location = new System.Drawing.Point(527, 15);
			mCustomCommonAppDataDirBrowseButton.Name = "mCustomCommonAppDataDirBrowseButton";
			mCustomCommonAppDataDirBrowseButton.Size = new System.Drawing.Size(27, 23);
			mCustomCommonAppDataDirBrowseButton.TabIndex = 2;
			mCustomCommonAppDataDirBrowseButton.Text = "...";
			mCustomCommonAppDataDirBrowseButton.UseVisualStyleBackColor = true;
			mCustomCommonAppDataDirBrowseButton.Click +=
				new System.EventHandler(mCustomCommonAppDataDirBrowseButton_Click);
			// 
			// mCustomCommonAppDataDirText
			// 
			mCustomCommonAppDataDirText.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
																	| AnchorStyles.Right))));
			mCustomCommonAppDataDirText.Location = new System.Drawing.Point(167, 19);
			mCustomCommonAppDataDirText.Name = "mCustomCommonAppDataDirText";
			mCustomCommonAppDataDirText.Size = new System.Drawing.Size(354, 20);
			mCustomCommonAppDataDirText.TabIndex = 1;
			mCustomCommonAppDataDirText.TextChanged +=
				new System.EventHandler(mCustomCommonAppDataDirText_TextChanged);
			// 
			// mCustomPublicDirBrowseButton
			// 
			mCustomPublicDirBrowseButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mCustomPublicDirBrowseButton.FlatAppearance.BorderSize = 1;
			mCustomPublicDirBrowseButton.Location = new System.Drawing.Point(527, 41);
			mCustomPublicDirBrowseButton.Name = "mCustomPublicDirBrowseButton";
			mCustomPublicDirBrowseButton.Size = new System.Drawing.Size(27, 23);
			mCustomPublicDirBrowseButton.TabIndex = 5;
			mCustomPublicDirBrowseButton.Text = "...";
			mCustomPublicDirBrowseButton.UseVisualStyleBackColor = true;
			mCustomPublicDirBrowseButton.Click +=
				new System.EventHandler(mCustomPublicDirBrowseButton_Click);
			// 
			// mCustomPublicDirText
			// 
			mCustomPublicDirText.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
															| AnchorStyles.Right))));
			mCustomPublicDirText.Location = new System.Drawing.Point(167, 45);
			mCustomPublicDirText.Name = "mCustomPublicDirText";
			mCustomPublicDirText.Size = new System.Drawing.Size(354, 20);
			mCustomPublicDirText.TabIndex = 4;
			mCustomPublicDirText.TextChanged += new System.EventHandler(mCustomPublicDirText_TextChanged);
			// 
			// mCustomPublicDirCheck
			// 
			mCustomPublicDirCheck.AutoSize = true;
			mCustomPublicDirCheck.Location = new System.Drawing.Point(11, 47);
			mCustomPublicDirCheck.Name = "mCustomPublicDirCheck";
			mCustomPublicDirCheck.Size = new System.Drawing.Size(89, 17);
			mCustomPublicDirCheck.TabIndex = 3;
			mCustomPublicDirCheck.Text = "PUBLIC_DIR";
			mCustomPublicDirCheck.UseVisualStyleBackColor = true;
			mCustomPublicDirCheck.CheckedChanged +=
				new System.EventHandler(mCustomPublicDirCheck_CheckedChanged);
			// 
			// mCustomLocalAppDataBrowseButton
			// 
			mCustomLocalAppDataBrowseButton.Anchor =
				((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mCustomLocalAppDataBrowseButton.FlatAppearance.BorderSize = 1;
			mCustomLocalAppDataBrowseButton.Location = new System.Drawing.Point(527, 67);
			mCustomLocalAppDataBrowseButton.Name = "mCustomLocalAppDataBrowseButton";
			mCustomLocalAppDataBrowseButton.Size = new System.Drawing.Size(27, 23);
			mCustomLocalAppDataBrowseButton.TabIndex = 8;
			mCustomLocalAppDataBrowseButton.Text = "...";
			mCustomLocalAppDataBrowseButton.UseVisualStyleBackColor = true;
			mCustomLocalAppDataBrowseButton.Click +=
				new System.EventHandler(mCustomLocalAppDataBrowseButton_Click);
			// 
			// mCustomLocalAppDataText
			// 
			mCustomLocalAppDataText.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
																| AnchorStyles.Right))));
			mCustomLocalAppDataText.Location = new System.Drawing.Point(167, 71);
			mCustomLocalAppDataText.Name = "mCustomLocalAppDataText";
			mCustomLocalAppDataText.Size = new System.Drawing.Size(354, 20);
			mCustomLocalAppDataText.TabIndex = 7;
			mCustomLocalAppDataText.TextChanged +=
				new System.EventHandler(mCustomLocalAppDataText_TextChanged);
			// 
			// mCustomLocalAppDataDirCheck
			// 
			mCustomLocalAppDataDirCheck.AutoSize = true;
			mCustomLocalAppDataDirCheck.Location = new System.Drawing.Point(11, 73);
			mCustomLocalAppDataDirCheck.Name = "mCustomLocalAppDataDirCheck";
			mCustomLocalAppDataDirCheck.Size = new System.Drawing.Size(135, 17);
			mCustomLocalAppDataDirCheck.TabIndex = 6;
			mCustomLocalAppDataDirCheck.Text =
				"LOCALAPPDATA_DIR";
			mCustomLocalAppDataDirCheck.UseVisualStyleBackColor = true;
			mCustomLocalAppDataDirCheck.CheckedChanged +=
				new System.EventHandler(mCustomLocalAppDataDirCheck_CheckedChanged);
			// 
			// mSaveButton
			// 
			mSaveButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mSaveButton.FlatAppearance.BorderSize = 1;
			mSaveButton.Enabled = false;
			mSaveButton.Location = new System.Drawing.Point(337, 45);
			mSaveButton.Name = "mSaveButton";
			mSaveButton.Size = new System.Drawing.Size(75, 23);
			mSaveButton.TabIndex = 3;
			mSaveButton.Text = "SAVE";
			mSaveButton.UseVisualStyleBackColor = true;
			mSaveButton.Click += new System.EventHandler(mSaveButton_Click);
			// 
			// mOpenButton
			// 
			mOpenButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mOpenButton.FlatAppearance.BorderSize = 1;
			mOpenButton.Enabled = false;
			mOpenButton.Location = new System.Drawing.Point(497, 45);
			mOpenButton.Name = "mOpenButton";
			mOpenButton.Size = new System.Drawing.Size(75, 23);
			mOpenButton.TabIndex = 4;
			mOpenButton.Text = "OPEN";
			mOpenButton.UseVisualStyleBackColor = true;
			mOpenButton.Click += new System.EventHandler(mOpenButton_Click);
			// 
			// mSetEngineEnvironmentButton
			// 
			mSetEngineEnvironmentButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mSetEngineEnvironmentButton.FlatAppearance.BorderSize = 1;
			mSetEngineEnvironmentButton.Enabled = false;
			mSetEngineEnvironmentButton.Location = new System.Drawing.Point(308, 196);
			mSetEngineEnvironmentButton.Name = "mSetEngineEnvironmentButton";
			mSetEngineEnvironmentButton.Size = new System.Drawing.Size(185, 23);
			mSetEngineEnvironmentButton.TabIndex = 6;
			mSetEngineEnvironmentButton.Text =
				"SET_ENGINE_ENVIRONMENT";
			mSetEngineEnvironmentButton.UseVisualStyleBackColor = true;
			mSetEngineEnvironmentButton.Click +=
				new System.EventHandler(mSetEngineEnvironmentButton_Click);
			// 
			// mCustomPathsGroupBox
			// 
			mCustomPathsGroupBox.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
															| AnchorStyles.Right)));
			mCustomPathsGroupBox.Controls.Add(mCustomLocalAppDataBrowseButton);
			mCustomPathsGroupBox.Controls.Add(mCustomLocalAppDataText);
			mCustomPathsGroupBox.Controls.Add(mCustomLocalAppDataDirCheck);
			mCustomPathsGroupBox.Controls.Add(mCustomPublicDirBrowseButton);
			mCustomPathsGroupBox.Controls.Add(mCustomPublicDirText);
			mCustomPathsGroupBox.Controls.Add(mCustomPublicDirCheck);
			mCustomPathsGroupBox.Controls.Add(mCustomCommonAppDataDirBrowseButton);
			mCustomPathsGroupBox.Controls.Add(mCustomCommonAppDataDirText);
			mCustomPathsGroupBox.Controls.Add(mCustomCommonAppDataDirCheck);
			mCustomPathsGroupBox.Location = new System.Drawing.Point(12, 78);
			mCustomPathsGroupBox.Name = "mCustomPathsGroupBox";
			mCustomPathsGroupBox.Size = new System.Drawing.Size(560, 102);
			mCustomPathsGroupBox.TabIndex = 5;
			mCustomPathsGroupBox.TabStop = false;
			mCustomPathsGroupBox.Text =
				"CUSTOM_DIRECTORIES";
			// 
			// mSaveAsButton
			// 
			mSaveAsButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
			mSaveAsButton.FlatAppearance.BorderSize = 1;
			mSaveAsButton.Location = new System.Drawing.Point(418, 45);
			mSaveAsButton.Name = "mSaveAsButton";
			mSaveAsButton.Size = new System.Drawing.Size(75, 23);
			mSaveAsButton.TabIndex = 9;
			mSaveAsButton.Text = "SAVE_AS";
			mSaveAsButton.UseVisualStyleBackColor = true;
			mSaveAsButton.Click += new System.EventHandler(mSaveAsButton_Click);
			// 
			// ConfigEngineEnvironmentDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = mCloseButton;
			ClientSize = new System.Drawing.Size(584, 238);
			Controls.Add(mSaveAsButton);
			Controls.Add(mCustomPathsGroupBox);
			Controls.Add(mSetEngineEnvironmentButton);
			Controls.Add(mOpenButton);
			Controls.Add(mSaveButton);
			Controls.Add(mCloseButton);
			Controls.Add(mHelpButton);
			Controls.Add(mEnvironmentPathBrowseButton);
			Controls.Add(mEnvironmentPathCombo);
			Controls.Add(mEnvironmentPathLabel);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ConfigEngineEnvironmentDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "CONFIGURE_CUSTOM_ENVIRONMENT_TITLE";
			FormClosing += new FormClosingEventHandler(ConfigEngineEnvironmentDialog_FormClosing);
			HelpRequested += new HelpEventHandler(ConfigEngineEnvironmentDialog_HelpRequested);
			MouseMove += new MouseEventHandler(ConfigEngineEnvironmentDialog_MouseMove);
			mCustomPathsGroupBox.ResumeLayout(false);
			mCustomPathsGroupBox.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		private Label mEnvironmentPathLabel;
		private Support.TSButton mEnvironmentPathBrowseButton;
		private Support.TSButton mHelpButton;
		private Support.TSButton mCloseButton;
		private CheckBox mCustomCommonAppDataDirCheck;
		private Support.TSButton mCustomCommonAppDataDirBrowseButton;
		private TextBox mCustomCommonAppDataDirText;
		private Support.TSButton mCustomPublicDirBrowseButton;
		private TextBox mCustomPublicDirText;
		private CheckBox mCustomPublicDirCheck;
		private Support.TSButton mCustomLocalAppDataBrowseButton;
		private TextBox mCustomLocalAppDataText;
		private CheckBox mCustomLocalAppDataDirCheck;
		/// <summary>
		/// Holds the fixed entries followed by the MRU entries, which PopulateMruList rebuilds.
		/// </summary>
		private ComboBox mEnvironmentPathCombo;
		private ToolTip mBrowseToolTip;
		private Support.TSButton mSaveButton;
		private Support.TSButton mOpenButton;
		private Support.TSButton mSetEngineEnvironmentButton;
		private GroupBox mCustomPathsGroupBox;
		/// <summary>
		/// Shown and hidden by the MouseMove handler for disabled buttons.
		/// </summary>
		private ToolTip mDisabledButtonToolTip;
		private Support.TSButton mSaveAsButton;

		#endregion
	}
}
