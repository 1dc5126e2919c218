/*
 * Shows and edits the file differ's settings in a modal two-tab dialog. The constructor copies
 * each value from the settings file into a control. Background colours go into a local list
 * instead, which a custom property panel shows and edits one row per file. The OK handler first
 * checks the external differ and merge application entries, and stops at the first problem it
 * finds. Only when every check passes does it write every control and colour back to the settings
 * file and close with OK. Cancel closes the dialog without that write-back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using NationalInstruments.TestStand.Interop.API;

namespace FileDifferUI
{
    public class DifferOptionsForm : Form
    {
        /// <summary>
        /// Engine used for localized strings, file dialogs, help topics and station options; also
        /// reached by the nested row data through the private Engine property.
        /// </summary>
        private Engine mEngine;
        /// <summary>
        /// Settings object that is read in the constructor and written back only in the OK handler.
        /// The exception is the file dialog directory history, which SelectExternalApplication
        /// writes at once.
        /// </summary>
        private FileDifferSettingsFile mDifferSettingsFile;
        /// <summary>
        /// Set when a row's colour is changed through the colour dialog. Its setter also clears the
        /// panel selection and repaints the panel.
        /// </summary>
        private bool mFileBackgroundColorModified;
        /// <summary>
        /// Working copies of the four file colours, in the fixed order base, file 1, file 2,
        /// merged. Row indices in FileBackgroundData rely on this order.
        /// </summary>
        private List<Color> mFileColors;

        private System.ComponentModel.IContainer components = null;
        private CheckBox mRequireStepIdsToMatchCheck;
        private Button mOKButton;
        private GroupBox mTypeMergingOptionsGroupBox;
        private CheckBox mAutomaticTypeMergingCheck;
        private ComboBox mAllowAutoTypeConflictResolveComboBox;
        private Label mAllowAutoTypeResolveOptionLabel;
        private CheckBox mLoadTypePalettesCheckBox;
        private Button mCancelButton;
        private CheckBox mAllowReadOnlyEditingCheck;
        private TextBox mReloadFilesNoteTextBox;
        private CheckBox mShowRawPropertyNamesCheck;
        private CheckBox mIncludeValuesInPropertiesCheck;
        private CheckBox mTreatFirstFileAsBaseForTwoWay;
        private GroupBox mFileBGColorGroupBox;
        private DragonNet.WndPropertyPanel mFileBackgroundColorPanel;
        private CheckBox mLoadProcessModelCheckBox;
        private CheckBox mUseExternalDifferCheckBox;
        private GroupBox mExternalDifferGroupBox;
        private Label mDifferAppArgumentsLabel;
        private Label mDifferAppLocationLabel;
        private TextBox mDifferArgumentsTextBox;
        private TextBox mDifferAppLocationTextBox;
        private Button mBrowseForDifferAppButton;
        private TabControl mOptionsTabControl;
        private TabPage mGeneralOptionsTabPage;
        private TabPage mExternalAppsTabPage;
        private GroupBox mExternalMergeGroupBox;
        private CheckBox mUseExternalMergeAppCheckBox;
        private Button mBrowseForMergeAppButton;
        private Label mMergeAppArgumentsLabel;
        private Label mMergeAppLocationLabel;
        private TextBox mMergeArgumentsTextBox;
        private TextBox mMergeAppLocationTextBox;
        private Label mNoteLabel;
        private Button mHelpButton;

        private Engine Engine
        {
            get { return mEngine; }
        }

        public bool FileBackgroundColorModified
        {
            get { return mFileBackgroundColorModified; }
            // Clearing the selection and refreshing makes the panel repaint, so a row just
            // recoloured shows its new colour instead of a selection highlight.
            set
            {
                mFileBackgroundColorModified = value;
                mFileBackgroundColorPanel.SelectedRows.Clear();
                mFileBackgroundColorPanel.Refresh();
            }
        }

        private List<Color> FileColors
        {
            get { return mFileColors; }
        }

        /// <summary>
        /// initialTabIndex selects the starting tab: 0 is the general options page and 1 is the
        /// external applications page. The selected tab also decides which help topic
        /// DisplayDifferOptionsHelp opens.
        /// </summary>
        public DifferOptionsForm(Engine engine, FileDifferSettingsFile differSettingsFile, int initialTabIndex = 0)
        {
            // The designer code must run first, because every control field is null until it has
            // been created.
            InitializeComponent();

            mEngine = engine;
            mDifferSettingsFile = differSettingsFile;

            // The CheckedChanged handlers are already wired at this point, so changing these
            // Checked values can call EnableButtons before the rest of the setup is done.
            mRequireStepIdsToMatchCheck.Checked = mDifferSettingsFile.RequireStepIdsToMatch;
            mAutomaticTypeMergingCheck.Checked = mDifferSettingsFile.AutomaticTypeMerging;
            mLoadTypePalettesCheckBox.Checked = mDifferSettingsFile.LoadTypePalettes;
            mLoadProcessModelCheckBox.Checked = mDifferSettingsFile.LoadProcessModel;
            mAllowReadOnlyEditingCheck.Checked = mDifferSettingsFile.AllowEditingOfReadOnlyFiles;
            mIncludeValuesInPropertiesCheck.Checked = mDifferSettingsFile.IncludeValuesInPropertyNames;
            mShowRawPropertyNamesCheck.Checked = mDifferSettingsFile.ShowRawPropertyNames;
            mTreatFirstFileAsBaseForTwoWay.Checked = mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay;

            mUseExternalDifferCheckBox.Checked = mDifferSettingsFile.UseExternalDifferApp;
            mDifferAppLocationTextBox.Text = mDifferSettingsFile.ExternalDifferAppLocation;
            mBrowseForDifferAppButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
            mDifferArgumentsTextBox.Text = mDifferSettingsFile.ExternalDifferAppArguments;

            mUseExternalMergeAppCheckBox.Checked = mDifferSettingsFile.UseExternalMergeApp;
            mMergeAppLocationTextBox.Text = mDifferSettingsFile.ExternalMergeAppLocation;
            mBrowseForMergeAppButton.Image = TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
            mMergeArgumentsTextBox.Text = mDifferSettingsFile.ExternalMergeAppArguments;

            // These two texts are set after the Translate call, so they are the final ones shown
            // whatever that call assigned. They come from the named resource groups.
            MiscUtil.Translate(mEngine, "FILE_DIFFER", this);
            mAllowAutoTypeResolveOptionLabel.Text = MiscUtil.RString(mEngine, "ENGINE_OPTIONS_SHEET", "ALLOW_AUTO_TYPE_RESOLVE_OPTION");
            mReloadFilesNoteTextBox.Text = MiscUtil.RString(mEngine, "FILE_DIFFER", "TYPE_MERGING_NOTE");

            mOptionsTabControl.SelectedIndex = initialTabIndex;

            // Both helpers read from mDifferSettingsFile, so they have to run after it has been
            // assigned.
            InitAllowAutoTypeConflictResolveCombo();
            InitFileBackgroundColors();

            // The panel gets a single column slightly narrower than the panel itself.
            mFileBackgroundColorPanel.Columns.Add(string.Empty, mFileBackgroundColorPanel.Width - 2, true, 1);
            // The root data reports four children, which become the base, file 1, file 2 and
            // merged rows. Each row reads and writes mFileColors through this form.
            mFileBackgroundColorPanel.RootObject = new FileBackgroundRootData(this);

            // Called explicitly because CheckedChanged fires only when a value actually changes.
            // If every loaded box stays unchecked, the dependent controls would otherwise keep
            // their designer enabled state.
            EnableButtons();
        }

        private FileDifferSettingsFile DifferSettingsFile
        {
            get { return mDifferSettingsFile; }
        }

        // This is the item that gets added to mAllowAutoTypeConflictResolveComboBox
        private class AutoTypeResolveComboBoxItem
        {
            private string mDisplayString;
            private AllowAutomaticTypeConflictResolutionOptions mResolveOption;

            public AutoTypeResolveComboBoxItem(string displayString, AllowAutomaticTypeConflictResolutionOptions resolveOption)
            {
                mDisplayString = displayString;
                mResolveOption = resolveOption;
            }

            /// <summary>
            /// ComboBox shows each item through ToString, so the localized string is what the user
            /// sees, while ResolveOption carries the value.
            /// </summary>
            public override string ToString()
            {
                return mDisplayString;
            }

            public AllowAutomaticTypeConflictResolutionOptions ResolveOption
            {
                get { return mResolveOption; }
            }
        }

        /// <summary>
        /// The four items must be added in the same order as the SelectedIndex values in the switch
        /// below. For example, the stored value atcnrAllowNever selects index 3, the fourth item
        /// added. If the stored value is not one of the four, nothing is selected, and the OK
        /// handler then leaves the option unchanged.
        /// </summary>
        private void InitAllowAutoTypeConflictResolveCombo()
        {
            const string sheetGroup = "ENGINE_OPTIONS_SHEET";

            mAllowAutoTypeConflictResolveComboBox.Items.Add(new AutoTypeResolveComboBoxItem(
                MiscUtil.RString(mEngine, sheetGroup, "ALLOW_AUTO_TYPE_RESOLVE_ALWAYS"),
                AllowAutomaticTypeConflictResolutionOptions.atcnrAllowAlways));
            mAllowAutoTypeConflictResolveComboBox.Items.Add(new AutoTypeResolveComboBoxItem(
                MiscUtil.RString(mEngine, sheetGroup, "ALLOW_AUTO_TYPE_RESOLVE_ONLY_IF_TYPE_PALETTES_WILL_NOT_BE_MODIFIED"),
                AllowAutomaticTypeConflictResolutionOptions.atcnrAllowOnlyIfTypePalettesWillNotBeModified));
            mAllowAutoTypeConflictResolveComboBox.Items.Add(new AutoTypeResolveComboBoxItem(
                MiscUtil.RString(mEngine, sheetGroup, "ALLOW_AUTO_TYPE_RESOLVE_ONLY_IF_TYPE_PALETTE_HAS_HIGHER_VERSION"),
                AllowAutomaticTypeConflictResolutionOptions.atcnrAllowOnlyIfTypePaletteHasHigherVersion));
            mAllowAutoTypeConflictResolveComboBox.Items.Add(new AutoTypeResolveComboBoxItem(
                MiscUtil.RString(mEngine, sheetGroup, "ALLOW_AUTO_TYPE_RESOLVE_NEVER"),
                AllowAutomaticTypeConflictResolutionOptions.atcnrAllowNever));

            switch (mDifferSettingsFile.AllowAutoTypeConflictResolveOption)
            {
                case AllowAutomaticTypeConflictResolutionOptions.atcnrAllowAlways:
                    mAllowAutoTypeConflictResolveComboBox.SelectedIndex = 0;
                    break;
                case AllowAutomaticTypeConflictResolutionOptions.atcnrAllowOnlyIfTypePalettesWillNotBeModified:
                    mAllowAutoTypeConflictResolveComboBox.SelectedIndex = 1;
                    break;
                case AllowAutomaticTypeConflictResolutionOptions.atcnrAllowOnlyIfTypePaletteHasHigherVersion:
                    mAllowAutoTypeConflictResolveComboBox.SelectedIndex = 2;
                    break;
                case AllowAutomaticTypeConflictResolutionOptions.atcnrAllowNever:
                    mAllowAutoTypeConflictResolveComboBox.SelectedIndex = 3;
                    break;
            }
        }

        /// <summary>
        /// Converts each stored ARGB integer into a Color, in the index order that the row data
        /// expects: 0 base, 1 file 1, 2 file 2, 3 merged.
        /// </summary>
        private void InitFileBackgroundColors()
        {
            // Fill local list of colors with values from app. Add in expected indexed order.
            mFileColors = new List<Color>(4);
            mFileColors.Add(Color.FromArgb(mDifferSettingsFile.BaseFileBackgroundColor));
            mFileColors.Add(Color.FromArgb(mDifferSettingsFile.File1BackgroundColor));
            mFileColors.Add(Color.FromArgb(mDifferSettingsFile.File2BackgroundColor));
            mFileColors.Add(Color.FromArgb(mDifferSettingsFile.MergedFileBackgroundColor));
        }

        /// <summary>
        /// Reverses InitFileBackgroundColors with ToArgb, using the same indices. It is only called
        /// from the OK handler, so colour edits are dropped when the dialog is cancelled.
        /// </summary>
        private void SetFileBackgroundColors()
        {
            // Call everytime the client chooses to persist the values.
            mDifferSettingsFile.BaseFileBackgroundColor = mFileColors[0].ToArgb();
            mDifferSettingsFile.File1BackgroundColor = mFileColors[1].ToArgb();
            mDifferSettingsFile.File2BackgroundColor = mFileColors[2].ToArgb();
            mDifferSettingsFile.MergedFileBackgroundColor = mFileColors[3].ToArgb();
        }

        /// <summary>
        /// Keeps each group of dependent controls enabled exactly when its controlling check box is
        /// checked. Turning off automatic type merging, for example, greys out the palette, process
        /// model and conflict-resolution controls. Their values are still saved on OK.
        /// </summary>
        private void EnableButtons()
        {
            mLoadTypePalettesCheckBox.Enabled = mAutomaticTypeMergingCheck.Checked;
            mAllowAutoTypeResolveOptionLabel.Enabled = mAutomaticTypeMergingCheck.Checked;
            mAllowAutoTypeConflictResolveComboBox.Enabled = mAutomaticTypeMergingCheck.Checked;
            mLoadProcessModelCheckBox.Enabled = mAutomaticTypeMergingCheck.Checked;

            mDifferAppLocationLabel.Enabled = mUseExternalDifferCheckBox.Checked;
            mDifferAppLocationTextBox.Enabled = mUseExternalDifferCheckBox.Checked;
            mBrowseForDifferAppButton.Enabled = mUseExternalDifferCheckBox.Checked;
            mDifferAppArgumentsLabel.Enabled = mUseExternalDifferCheckBox.Checked;
            mDifferArgumentsTextBox.Enabled = mUseExternalDifferCheckBox.Checked;

            mMergeAppLocationLabel.Enabled = mUseExternalMergeAppCheckBox.Checked;
            mMergeAppLocationTextBox.Enabled = mUseExternalMergeAppCheckBox.Checked;
            mBrowseForMergeAppButton.Enabled = mUseExternalMergeAppCheckBox.Checked;
            mMergeAppArgumentsLabel.Enabled = mUseExternalMergeAppCheckBox.Checked;
            mMergeArgumentsTextBox.Enabled = mUseExternalMergeAppCheckBox.Checked;
        }

        private void mAutomaticTypeMergingCheck_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// The note is a read-only text box without a border. Moving focus to the colour group box
        /// means the note never keeps focus when tabbed or clicked into.
        /// </summary>
        private void mReloadFilesNoteTextBox_Enter(object sender, EventArgs e)
        {
            mFileBGColorGroupBox.Focus();
        }

        /// <summary>
        /// Opens the engine's file dialog, starting from the path currently in the given text box.
        /// On success it puts the first selected path into the box and stores the updated directory
        /// history in the settings file straight away. That write does not wait for OK.
        /// </summary>
        private void SelectExternalApplication(TextBox appLocationTextBox)
        {
            string[] paths;
            string[] fileNames;
            object category = Type.Missing;
            object dirHistory = mDifferSettingsFile.FileDialogDirHistory;
            // These values are passed to the file dialog as they stand.
            const int flags = 5315;
            const int controlType = 4100;
            string filter = MiscUtil.RString(mEngine, "FILE_DIFFER", "EXECUTABLE_FILES") + "|*.exe||";
            bool dialogResult = mEngine.DisplayFileDialog(MiscUtil.RString(mEngine, "FILE_DIFFER", "SELECT_EXTERNAL_APPLICATION"), MiscUtil.RString(mEngine, "COMMON_DLG", "ok"),
                appLocationTextBox.Text, out paths, out fileNames, flags, "exe", controlType, filter, Type.Missing, ref category, ref dirHistory);
            if (dialogResult)
            {
                // Only the first returned path is used.
                appLocationTextBox.Text = paths[0];
                mDifferSettingsFile.FileDialogDirHistory = dirHistory as string[];
            }
        }

        private void mBrowseForDifferAppButton_Click(object sender, EventArgs e)
        {
            SelectExternalApplication(mDifferAppLocationTextBox);
        }

        private void mBrowseForMergeAppButton_Click(object sender, EventArgs e)
        {
            SelectExternalApplication(mMergeAppLocationTextBox);
        }

        private void mUseExternalDifferCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void mUseExternalMergeAppCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// The differ checks run first and then the merge checks. Each failed check shows one error
        /// and returns, leaving the dialog open with nothing saved. The save code below runs only
        /// after every enabled section has passed.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            string captionString = MiscUtil.RString(mEngine, "FILE_DIFFER", "DIFFER_APP_CAPTION");

            // Do error checking for the external app settings, and show an error message if something is wrong
            if (mUseExternalDifferCheckBox.Checked)
            {
                // Make sure that an app to use was specified
                if (string.IsNullOrEmpty(mDifferAppLocationTextBox.Text))
                {
                    MiscUtil.DisplayErrorMessage(captionString, MiscUtil.RString(mEngine, "FILE_DIFFER", "SPECIFY_EXTERNAL_DIFF_APPLICATION"));
                    return;
                }
                // Make sure that the file exists
                if (!File.Exists(mDifferAppLocationTextBox.Text))
                {
                    string message = MiscUtil.RString(mEngine, "FILE_DIFFER", "DIFF_APP_CANNOT_BE_FOUND");
                    message = message + " " + MiscUtil.RString(mEngine, "FILE_DIFFER", "VERIFY_ABSOLUTE_PATH_GIVEN");

                    // Display error message
                    MiscUtil.DisplayErrorMessage(captionString, message);
                    return;
                }
                // Make sure that the args start with "%1 %2"
                if (string.IsNullOrEmpty(mDifferArgumentsTextBox.Text) || !mDifferArgumentsTextBox.Text.StartsWith("%1 %2", StringComparison.Ordinal))
                {
                    string message = MiscUtil.RString(mEngine, "FILE_DIFFER", "DIFF_ARGS_MUST_START_WITH");
                    // The localized message holds a %1 placeholder, which is replaced here with
                    // the required prefix text.
                    message = message.Replace("%1", "%1 %2");

                    MiscUtil.DisplayErrorMessage(captionString, message);
                    return;
                }
            }

            if (mUseExternalMergeAppCheckBox.Checked)
            {
                // Make sure that an app to use was specified
                if (string.IsNullOrEmpty(mMergeAppLocationTextBox.Text))
                {
                    MiscUtil.DisplayErrorMessage(captionString, MiscUtil.RString(mEngine, "FILE_DIFFER", "SPECIFY_EXTERNAL_MERGE_APPLICATION"));
                    return;
                }
                // Make sure that the file exists
                if (!File.Exists(mMergeAppLocationTextBox.Text))
                {
                    string message = MiscUtil.RString(mEngine, "FILE_DIFFER", "MERGE_APP_CANNOT_BE_FOUND");
                    message = message + " " + MiscUtil.RString(mEngine, "FILE_DIFFER", "VERIFY_ABSOLUTE_PATH_GIVEN");

                    // Display error message
                    MiscUtil.DisplayErrorMessage(captionString, message);
                    return;
                }
                // Make sure that the args start with "%b %1 %2 %r"
                if (string.IsNullOrEmpty(mMergeArgumentsTextBox.Text) || !mMergeArgumentsTextBox.Text.StartsWith("%b %1 %2 %r", StringComparison.Ordinal))
                {
                    string message = MiscUtil.RString(mEngine, "FILE_DIFFER", "MERGE_ARGS_MUST_START_WITH");
                    message = message.Replace("%1", "%b %1 %2 %r");

                    MiscUtil.DisplayErrorMessage(captionString, message);
                    return;
                }
            }

            mDifferSettingsFile.AllowEditingOfReadOnlyFiles = mAllowReadOnlyEditingCheck.Checked;
            mDifferSettingsFile.RequireStepIdsToMatch = mRequireStepIdsToMatchCheck.Checked;
            mDifferSettingsFile.AutomaticTypeMerging = mAutomaticTypeMergingCheck.Checked;
            mDifferSettingsFile.LoadTypePalettes = mLoadTypePalettesCheckBox.Checked;
            mDifferSettingsFile.LoadProcessModel = mLoadProcessModelCheckBox.Checked;
            mDifferSettingsFile.IncludeValuesInPropertyNames = mIncludeValuesInPropertiesCheck.Checked;
            mDifferSettingsFile.ShowRawPropertyNames = mShowRawPropertyNamesCheck.Checked;
            mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay = mTreatFirstFileAsBaseForTwoWay.Checked;

            mDifferSettingsFile.UseExternalDifferApp = mUseExternalDifferCheckBox.Checked;
            mDifferSettingsFile.ExternalDifferAppLocation = mDifferAppLocationTextBox.Text;
            mDifferSettingsFile.ExternalDifferAppArguments = mDifferArgumentsTextBox.Text;

            mDifferSettingsFile.UseExternalMergeApp = mUseExternalMergeAppCheckBox.Checked;
            mDifferSettingsFile.ExternalMergeAppLocation = mMergeAppLocationTextBox.Text;
            mDifferSettingsFile.ExternalMergeAppArguments = mMergeArgumentsTextBox.Text;

            // The pattern test is false when nothing is selected, and then neither the station
            // option nor the saved option changes. Otherwise the choice is written to both the
            // engine's station options and the settings file.
            if (mAllowAutoTypeConflictResolveComboBox.SelectedItem is AutoTypeResolveComboBoxItem item)
            {
                mEngine.StationOptions.AllowAutomaticTypeConflictResolution = item.ResolveOption;
                mDifferSettingsFile.AllowAutoTypeConflictResolveOption = item.ResolveOption;
            }

            SetFileBackgroundColors();
            // Setting DialogResult closes the modal form and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void DifferOptionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayDifferOptionsHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DisplayDifferOptionsHelp();
        }

        /// <summary>
        /// Shared by the F1 HelpRequested event and the Help button. Tab index 0 opens one topic;
        /// any other tab opens the second.
        /// </summary>
        private void DisplayDifferOptionsHelp()
        {
            if (mOptionsTabControl.SelectedIndex == 0)
            {
                // General Options tab - Main Help Entry
                TSHelpManager.DisplayHelpTopic(mEngine, 9706);
            }
            else
            {
                // External Applications tab - Secondary Help Entry
                TSHelpManager.DisplayHelpTopic(mEngine, 9707);
            }
        }

        /// <summary>
        /// Row model for the background colour panel. Each instance uses GetRow() as the index into
        /// the form's colour list and into the matching default colour and label. So rows 0 to 3
        /// must line up with the order used in InitFileBackgroundColors.
        /// </summary>
        private class FileBackgroundData : DragonNet.Data
        {
            private DifferOptionsForm mDifferOptionsForm;
            private Color FileBackgroundColor
            {
                get
                {
                    return mDifferOptionsForm.FileColors[GetRow()];
                }
                set
                {
                    // Writing through the property also marks the form as modified, which repaints
                    // the panel with the new colour.
                    mDifferOptionsForm.FileColors[GetRow()] = value;
                    mDifferOptionsForm.FileBackgroundColorModified = true;
                }
            }

            private Color FileDefaultBGColor
            {
                get
                {
                    switch (GetRow())
                    {
                        case 0:
                            return mDifferOptionsForm.DifferSettingsFile.BaseFileDefaultBackgroundColor;
                        case 1:
                            return mDifferOptionsForm.DifferSettingsFile.File1DefaultBackgroundColor;
                        case 2:
                            return mDifferOptionsForm.DifferSettingsFile.File2DefaultBackgroundColor;
                        case 3:
                            return mDifferOptionsForm.DifferSettingsFile.MergedFileDefaultBackgroundColor;
                    }

                    // Reached for any row outside 0 to 3.
                    return Color.Empty;
                }
            }

            public FileBackgroundData(DifferOptionsForm differOptionsForm)
            {
                mDifferOptionsForm = differOptionsForm;
            }

            /// <summary>
            /// Opens a full colour dialog preset to the row's current colour, and puts the row's
            /// default colour into the first custom-colour slot. If the user confirms, the chosen
            /// colour is stored in the form's list.
            /// </summary>
            private void ShowCustomColorDialog()
            {
                using (var dialog = new ColorDialog())
                {
                    dialog.FullOpen = true;
                    dialog.Color = FileBackgroundColor;

                    Color defaultBGColor = FileDefaultBGColor;
                    List<int> customColors = new List<int>();
                    customColors.AddRange(dialog.CustomColors);
                    // Dropping the last custom colour before inserting one at the front keeps the
                    // array the same length. The existing custom colours shift one slot to the
                    // right.
                    customColors.RemoveAt(customColors.Count - 1);
                    // CustomColors takes integers with red in the low byte, then green, then blue.
                    // Pure red (255,0,0) becomes 255, and pure blue (0,0,255) becomes 65536 × 255
                    // = 16711680.
                    customColors.Insert(0, defaultBGColor.R + 256 * defaultBGColor.G + 256 * 256 * defaultBGColor.B);
                    dialog.CustomColors = customColors.ToArray();

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        FileBackgroundColor = dialog.Color;
                    }
                }
            }

            private short GetNumButtons()
            {
                return 1;
            }

            // DragonNet Data overrides
            public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
            {
                return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            /// <summary>
            /// Ordinary rows have no children. Only FileBackgroundRootData reports four, so the
            /// panel shows a flat list.
            /// </summary>
            public override int GetNumChildren()
            {
                return 0;
            }

            /// <summary>
            /// Each child row is a fresh instance that shares the same form. Its row position comes
            /// from GetRow(), not from num.
            /// </summary>
            public override DragonNet.Data CreateChildData(int num)
            {
                return new FileBackgroundData(mDifferOptionsForm);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                return new DragonNet.LabelButtonInputWindow(createStruct);
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                DragonNet.LabelButtonInputWindow.GetSink().Message(ref msg);
            }

            /// <summary>
            /// A click on the row's button opens the colour dialog. Every event, including that
            /// one, is then passed on to the base handler.
            /// </summary>
            public override void InputWindowEvent(DragonNet.TIWEvent iwEvent)
            {
                if (iwEvent.Event == DragonNet.EventType.ButtonClick)
                {
                    ShowCustomColorDialog();
                }

                base.InputWindowEvent(iwEvent);
            }

            /// <summary>
            /// The row is painted solid in its own file colour. The hatch style is assigned only
            /// because the out parameter must be set.
            /// </summary>
            public override Color GetBackgroundColor(int columnId, out bool useHatchBrush, out HatchStyle hatchStyle)
            {
                useHatchBrush = false;
                hatchStyle = HatchStyle.OutlinedDiamond;
                return FileBackgroundColor;
            }

            /// <summary>
            /// Only the button element gets an image. The image list is cleared first, so other
            /// elements are left without one.
            /// </summary>
            public override void GetImages(DragonNet.TIWImageArgs args)
            {
                args.ImageList = null;
                if (args.ControlID == DragonNet.ElementId.kDgnButtonBase)
                {
                    int imageIndex = TSImages.ImageList.Images.IndexOfKey("NI_FileDiffer\\BGColor.ico");
                    args.ImageList = TSImages.ImageList;
                    args.ImageIndices.Add(imageIndex);
                }
            }

            /// <summary>
            /// The button element gets a tooltip shown at the cursor. Other elements get the row's
            /// file label, and rows outside 0 to 3 get an empty string.
            /// </summary>
            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                if (args.ControlID == DragonNet.ElementId.kDgnButtonBase)
                {
                    args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
                    return MiscUtil.RString(mDifferOptionsForm.Engine, "FILE_DIFFER", "CHANGE_FILE_BACKGROUND_COLOR");
                }
                switch (GetRow())
                {
                    case 0:
                        return MiscUtil.RString(mDifferOptionsForm.Engine, "FILE_DIFFER", "BASE_FILE");
                    case 1:
                        return MiscUtil.RString(mDifferOptionsForm.Engine, "FILE_DIFFER", "FILE1");
                    case 2:
                        return MiscUtil.RString(mDifferOptionsForm.Engine, "FILE_DIFFER", "FILE2");
                    case 3:
                        return MiscUtil.RString(mDifferOptionsForm.Engine, "FILE_DIFFER", "MERGE_FILE");
                }
                return "";
            }

            public void HandleDoubleClick()
            {
                ShowCustomColorDialog();
            }
        }

        /// <summary>
        /// Root of the panel's tree. It differs from a row only in reporting four children, one per
        /// file colour.
        /// </summary>
        private class FileBackgroundRootData : FileBackgroundData
        {
            public FileBackgroundRootData(DifferOptionsForm differOptionsForm) : base(differOptionsForm)
            {
            }

            public override int GetNumChildren()
            {
                return 4;
            }
        }

        /// <summary>
        /// Converts the current mouse position into panel coordinates to find the row that was
        /// double-clicked. A row value of -1 means no row is under the cursor. The cast guards
        /// against row data of another type.
        /// </summary>
        private void mFileBackgroundColorPanel_DoubleClick(object sender, EventArgs e)
        {
            var mouseScreen = MousePosition;
            var mouseClient = mFileBackgroundColorPanel.PointToClient(mouseScreen);
            int row = mFileBackgroundColorPanel.GetRowFromPoint(mouseClient);
            if (row != -1)
            {
                var data = mFileBackgroundColorPanel.GetRowData(row) as FileBackgroundData;
                if (data != null)
                {
                    data.HandleDoubleClick();
                }
            }
        }

        /// <summary>
        /// Standard designer disposal: the components container is disposed only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout code. Control texts hold uppercase placeholders, and the
        /// constructor runs MiscUtil.Translate over the form after this method. AcceptButton makes
        /// Enter run the OK handler. CancelButton, together with the Cancel button's DialogResult,
        /// makes Esc or Cancel close the form without saving.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DifferOptionsForm));
            this.mRequireStepIdsToMatchCheck = new CheckBox();
            this.mOKButton = new Button();
            this.mTypeMergingOptionsGroupBox = new GroupBox();
            this.mLoadProcessModelCheckBox = new CheckBox();
            this.mAllowAutoTypeConflictResolveComboBox = new ComboBox();
            this.mAllowAutoTypeResolveOptionLabel = new Label();
            this.mLoadTypePalettesCheckBox = new CheckBox();
            this.mAutomaticTypeMergingCheck = new CheckBox();
            this.mCancelButton = new Button();
            this.mAllowReadOnlyEditingCheck = new CheckBox();
            this.mReloadFilesNoteTextBox = new TextBox();
            this.mShowRawPropertyNamesCheck = new CheckBox();
            this.mIncludeValuesInPropertiesCheck = new CheckBox();
            this.mTreatFirstFileAsBaseForTwoWay = new CheckBox();
            this.mFileBGColorGroupBox = new GroupBox();
            this.mFileBackgroundColorPanel = new DragonNet.WndPropertyPanel();
            this.mUseExternalDifferCheckBox = new CheckBox();
            this.mExternalDifferGroupBox = new GroupBox();
            this.mBrowseForDifferAppButton = new Button();
            this.mDifferAppArgumentsLabel = new Label();
            this.mDifferAppLocationLabel = new Label();
            this.mDifferArgumentsTextBox = new TextBox();
            this.mDifferAppLocationTextBox = new TextBox();
            this.mOptionsTabControl = new TabControl();
            this.mGeneralOptionsTabPage = new TabPage();
            this.mExternalAppsTabPage = new TabPage();
            this.mUseExternalMergeAppCheckBox = new CheckBox();
            this.mNoteLabel = new Label();
            this.mExternalMergeGroupBox = new GroupBox();
            this.mBrowseForMergeAppButton = new Button();
            this.mMergeAppArgumentsLabel = new Label();
            this.mMergeAppLocationLabel = new Label();
            this.mMergeArgumentsTextBox = new TextBox();
            this.mMergeAppLocationTextBox = new TextBox();
            this.mHelpButton = new Button();
            this.mTypeMergingOptionsGroupBox.SuspendLayout();
            this.mFileBGColorGroupBox.SuspendLayout();
            this.mExternalDifferGroupBox.SuspendLayout();
            this.mOptionsTabControl.SuspendLayout();
            this.mGeneralOptionsTabPage.SuspendLayout();
            this.mExternalAppsTabPage.SuspendLayout();
            this.mExternalMergeGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // mRequireStepIdsToMatchCheck
            //
            this.mRequireStepIdsToMatchCheck.AutoSize = true;
            this.mRequireStepIdsToMatchCheck.Location = new Point(10, 163);
            this.mRequireStepIdsToMatchCheck.Name = "mRequireStepIdsToMatchCheck";
            this.mRequireStepIdsToMatchCheck.Size = new Size(198, 17);
            this.mRequireStepIdsToMatchCheck.TabIndex = 8;
            this.mRequireStepIdsToMatchCheck.Text = "REQUIRE_STEP_IDS_TO_MATCH";
            //
            // mOKButton
            //
            this.mOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mOKButton.Location = new Point(306, 526);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new Size(75, 23);
            this.mOKButton.TabIndex = 29;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new EventHandler(this.mOKButton_Click);
            //
            // mTypeMergingOptionsGroupBox
            //
            this.mTypeMergingOptionsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mTypeMergingOptionsGroupBox.Controls.Add(this.mLoadProcessModelCheckBox);
            this.mTypeMergingOptionsGroupBox.Controls.Add(this.mAllowAutoTypeConflictResolveComboBox);
            this.mTypeMergingOptionsGroupBox.Controls.Add(this.mAllowAutoTypeResolveOptionLabel);
            this.mTypeMergingOptionsGroupBox.Controls.Add(this.mLoadTypePalettesCheckBox);
            this.mTypeMergingOptionsGroupBox.Location = new Point(6, 14);
            this.mTypeMergingOptionsGroupBox.Name = "mTypeMergingOptionsGroupBox";
            this.mTypeMergingOptionsGroupBox.Size = new Size(427, 118);
            this.mTypeMergingOptionsGroupBox.TabIndex = 2;
            this.mTypeMergingOptionsGroupBox.TabStop = false;
            //
            // mLoadProcessModelCheckBox
            //
            this.mLoadProcessModelCheckBox.AutoSize = true;
            this.mLoadProcessModelCheckBox.Location = new Point(12, 46);
            this.mLoadProcessModelCheckBox.Name = "mLoadProcessModelCheckBox";
            this.mLoadProcessModelCheckBox.Size = new Size(156, 17);
            this.mLoadProcessModelCheckBox.TabIndex = 4;
            this.mLoadProcessModelCheckBox.Text = "LOAD_PROCESS_MODEL";
            this.mLoadProcessModelCheckBox.UseVisualStyleBackColor = true;
            //
            // mAllowAutoTypeConflictResolveComboBox
            //
            this.mAllowAutoTypeConflictResolveComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mAllowAutoTypeConflictResolveComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mAllowAutoTypeConflictResolveComboBox.FormattingEnabled = true;
            this.mAllowAutoTypeConflictResolveComboBox.Location = new Point(12, 86);
            this.mAllowAutoTypeConflictResolveComboBox.Name = "mAllowAutoTypeConflictResolveComboBox";
            this.mAllowAutoTypeConflictResolveComboBox.Size = new Size(405, 21);
            this.mAllowAutoTypeConflictResolveComboBox.TabIndex = 6;
            //
            // mAllowAutoTypeResolveOptionLabel
            //
            this.mAllowAutoTypeResolveOptionLabel.AutoSize = true;
            this.mAllowAutoTypeResolveOptionLabel.Location = new Point(9, 69);
            this.mAllowAutoTypeResolveOptionLabel.Name = "mAllowAutoTypeResolveOptionLabel";
            this.mAllowAutoTypeResolveOptionLabel.Size = new Size(273, 13);
            this.mAllowAutoTypeResolveOptionLabel.TabIndex = 5;
            this.mAllowAutoTypeResolveOptionLabel.Text = "ALLOW AUTOMATIC TYPE CONFLICT RESOLUTION:";
            //
            // mLoadTypePalettesCheckBox
            //
            this.mLoadTypePalettesCheckBox.AutoSize = true;
            this.mLoadTypePalettesCheckBox.Location = new Point(12, 23);
            this.mLoadTypePalettesCheckBox.Name = "mLoadTypePalettesCheckBox";
            this.mLoadTypePalettesCheckBox.Size = new Size(150, 17);
            this.mLoadTypePalettesCheckBox.TabIndex = 3;
            this.mLoadTypePalettesCheckBox.Text = "LOAD_TYPE_PALETTES";
            this.mLoadTypePalettesCheckBox.UseVisualStyleBackColor = true;
            //
            // mAutomaticTypeMergingCheck
            //
            this.mAutomaticTypeMergingCheck.AutoSize = true;
            this.mAutomaticTypeMergingCheck.Location = new Point(12, 13);
            this.mAutomaticTypeMergingCheck.Name = "mAutomaticTypeMergingCheck";
            this.mAutomaticTypeMergingCheck.Size = new Size(201, 17);
            this.mAutomaticTypeMergingCheck.TabIndex = 1;
            this.mAutomaticTypeMergingCheck.Text = "AUTOMATICALLY_MERGE_TYPES";
            this.mAutomaticTypeMergingCheck.UseVisualStyleBackColor = true;
            this.mAutomaticTypeMergingCheck.CheckedChanged += new EventHandler(this.mAutomaticTypeMergingCheck_CheckedChanged);
            //
            // mCancelButton
            //
            this.mCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mCancelButton.DialogResult = DialogResult.Cancel;
            this.mCancelButton.Location = new Point(387, 526);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new Size(75, 23);
            this.mCancelButton.TabIndex = 30;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            //
            // mAllowReadOnlyEditingCheck
            //
            this.mAllowReadOnlyEditingCheck.AutoSize = true;
            this.mAllowReadOnlyEditingCheck.Location = new Point(10, 140);
            this.mAllowReadOnlyEditingCheck.Name = "mAllowReadOnlyEditingCheck";
            this.mAllowReadOnlyEditingCheck.Size = new Size(240, 17);
            this.mAllowReadOnlyEditingCheck.TabIndex = 7;
            this.mAllowReadOnlyEditingCheck.Text = "ALLOW_EDITING_OF_READ_ONLY_FILES";
            this.mAllowReadOnlyEditingCheck.UseVisualStyleBackColor = true;
            //
            // mReloadFilesNoteTextBox
            //
            this.mReloadFilesNoteTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.mReloadFilesNoteTextBox.BackColor = SystemColors.Window;
            this.mReloadFilesNoteTextBox.BorderStyle = BorderStyle.None;
            this.mReloadFilesNoteTextBox.Cursor = Cursors.Default;
            this.mReloadFilesNoteTextBox.Location = new Point(6, 400);
            this.mReloadFilesNoteTextBox.Multiline = true;
            this.mReloadFilesNoteTextBox.Name = "mReloadFilesNoteTextBox";
            this.mReloadFilesNoteTextBox.ReadOnly = true;
            this.mReloadFilesNoteTextBox.ShortcutsEnabled = false;
            this.mReloadFilesNoteTextBox.Size = new Size(423, 56);
            this.mReloadFilesNoteTextBox.TabIndex = 14;
            this.mReloadFilesNoteTextBox.TabStop = false;
            this.mReloadFilesNoteTextBox.Text = "NOTE: REQUIRES RELOADING FILES";
            this.mReloadFilesNoteTextBox.Enter += new EventHandler(this.mReloadFilesNoteTextBox_Enter);
            //
            // mShowRawPropertyNamesCheck
            //
            this.mShowRawPropertyNamesCheck.AutoSize = true;
            this.mShowRawPropertyNamesCheck.Location = new Point(10, 209);
            this.mShowRawPropertyNamesCheck.Name = "mShowRawPropertyNamesCheck";
            this.mShowRawPropertyNamesCheck.Size = new Size(201, 17);
            this.mShowRawPropertyNamesCheck.TabIndex = 10;
            this.mShowRawPropertyNamesCheck.Text = "SHOW_RAW_PROPERTY_NAMES";
            this.mShowRawPropertyNamesCheck.UseVisualStyleBackColor = true;
            //
            // mIncludeValuesInPropertiesCheck
            //
            this.mIncludeValuesInPropertiesCheck.AutoSize = true;
            this.mIncludeValuesInPropertiesCheck.Location = new Point(10, 186);
            this.mIncludeValuesInPropertiesCheck.Name = "mIncludeValuesInPropertiesCheck";
            this.mIncludeValuesInPropertiesCheck.Size = new Size(247, 17);
            this.mIncludeValuesInPropertiesCheck.TabIndex = 9;
            this.mIncludeValuesInPropertiesCheck.Text = "INCLUDE_VALUES_IN_PROPERTY_NAMES";
            this.mIncludeValuesInPropertiesCheck.UseVisualStyleBackColor = true;
            //
            // mTreatFirstFileAsBaseForTwoWay
            //
            this.mTreatFirstFileAsBaseForTwoWay.AutoSize = true;
            this.mTreatFirstFileAsBaseForTwoWay.Location = new Point(10, 232);
            this.mTreatFirstFileAsBaseForTwoWay.Name = "mTreatFirstFileAsBaseForTwoWay";
            this.mTreatFirstFileAsBaseForTwoWay.Size = new Size(209, 17);
            this.mTreatFirstFileAsBaseForTwoWay.TabIndex = 11;
            this.mTreatFirstFileAsBaseForTwoWay.Text = "TREAT_FIRST_FILE_AS_BASE_FILE";
            this.mTreatFirstFileAsBaseForTwoWay.UseVisualStyleBackColor = true;
            //
            // mFileBGColorGroupBox
            //
            this.mFileBGColorGroupBox.Controls.Add(this.mFileBackgroundColorPanel);
            this.mFileBGColorGroupBox.Location = new Point(6, 259);
            this.mFileBGColorGroupBox.Name = "mFileBGColorGroupBox";
            this.mFileBGColorGroupBox.Size = new Size(423, 126);
            this.mFileBGColorGroupBox.TabIndex = 12;
            this.mFileBGColorGroupBox.TabStop = false;
            this.mFileBGColorGroupBox.Text = "FILE_BACKGROUND_COLOR";
            //
            // mFileBackgroundColorPanel
            //
            this.mFileBackgroundColorPanel.AutomaticStateHandling = false;
            this.mFileBackgroundColorPanel.BackColor = SystemColors.Window;
            this.mFileBackgroundColorPanel.IndentLeafNodes = false;
            this.mFileBackgroundColorPanel.Location = new Point(12, 20);
            this.mFileBackgroundColorPanel.Name = "mFileBackgroundColorPanel";
            this.mFileBackgroundColorPanel.ScrollPosition = new Point(0, 0);
            this.mFileBackgroundColorPanel.ShowLines = false;
            this.mFileBackgroundColorPanel.Size = new Size(401, 94);
            this.mFileBackgroundColorPanel.TabIndex = 13;
            this.mFileBackgroundColorPanel.DoubleClick += new EventHandler(this.mFileBackgroundColorPanel_DoubleClick);
            //
            // mUseExternalDifferCheckBox
            //
            this.mUseExternalDifferCheckBox.AutoSize = true;
            this.mUseExternalDifferCheckBox.Location = new Point(12, 13);
            this.mUseExternalDifferCheckBox.Name = "mUseExternalDifferCheckBox";
            this.mUseExternalDifferCheckBox.Size = new Size(182, 17);
            this.mUseExternalDifferCheckBox.TabIndex = 15;
            this.mUseExternalDifferCheckBox.Text = "USE_EXTERNAL_DIFFER_APP";
            this.mUseExternalDifferCheckBox.UseVisualStyleBackColor = true;
            this.mUseExternalDifferCheckBox.CheckedChanged += new EventHandler(this.mUseExternalDifferCheckBox_CheckedChanged);
            //
            // mExternalDifferGroupBox
            //
            this.mExternalDifferGroupBox.Controls.Add(this.mBrowseForDifferAppButton);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppArgumentsLabel);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppLocationLabel);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferArgumentsTextBox);
            this.mExternalDifferGroupBox.Controls.Add(this.mDifferAppLocationTextBox);
            this.mExternalDifferGroupBox.Location = new Point(6, 14);
            this.mExternalDifferGroupBox.Name = "mExternalDifferGroupBox";
            this.mExternalDifferGroupBox.Size = new Size(423, 119);
            this.mExternalDifferGroupBox.TabIndex = 16;
            this.mExternalDifferGroupBox.TabStop = false;
            //
            // mBrowseForDifferAppButton
            //
            this.mBrowseForDifferAppButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mBrowseForDifferAppButton.Location = new Point(393, 36);
            this.mBrowseForDifferAppButton.Name = "mBrowseForDifferAppButton";
            this.mBrowseForDifferAppButton.Size = new Size(24, 24);
            this.mBrowseForDifferAppButton.TabIndex = 19;
            this.mBrowseForDifferAppButton.UseVisualStyleBackColor = true;
            this.mBrowseForDifferAppButton.Click += new EventHandler(this.mBrowseForDifferAppButton_Click);
            //
            // mDifferAppArgumentsLabel
            //
            this.mDifferAppArgumentsLabel.AutoSize = true;
            this.mDifferAppArgumentsLabel.Location = new Point(12, 59);
            this.mDifferAppArgumentsLabel.Name = "mDifferAppArgumentsLabel";
            this.mDifferAppArgumentsLabel.Size = new Size(77, 17);
            this.mDifferAppArgumentsLabel.TabIndex = 19;
            this.mDifferAppArgumentsLabel.Text = "ARGUMENTS";
            this.mDifferAppArgumentsLabel.UseCompatibleTextRendering = true;
            //
            // mDifferAppLocationLabel
            //
            this.mDifferAppLocationLabel.AutoSize = true;
            this.mDifferAppLocationLabel.Location = new Point(12, 19);
            this.mDifferAppLocationLabel.Name = "mDifferAppLocationLabel";
            this.mDifferAppLocationLabel.Size = new Size(61, 13);
            this.mDifferAppLocationLabel.TabIndex = 17;
            this.mDifferAppLocationLabel.Text = "LOCATION";
            //
            // mDifferArgumentsTextBox
            //
            this.mDifferArgumentsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mDifferArgumentsTextBox.Location = new Point(15, 79);
            this.mDifferArgumentsTextBox.Name = "mDifferArgumentsTextBox";
            this.mDifferArgumentsTextBox.Size = new Size(372, 20);
            this.mDifferArgumentsTextBox.TabIndex = 20;
            //
            // mDifferAppLocationTextBox
            //
            this.mDifferAppLocationTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mDifferAppLocationTextBox.Location = new Point(12, 36);
            this.mDifferAppLocationTextBox.Name = "mDifferAppLocationTextBox";
            this.mDifferAppLocationTextBox.Size = new Size(375, 20);
            this.mDifferAppLocationTextBox.TabIndex = 18;
            //
            // mOptionsTabControl
            //
            this.mOptionsTabControl.Controls.Add(this.mGeneralOptionsTabPage);
            this.mOptionsTabControl.Controls.Add(this.mExternalAppsTabPage);
            this.mOptionsTabControl.Location = new Point(12, 12);
            this.mOptionsTabControl.Name = "mOptionsTabControl";
            this.mOptionsTabControl.SelectedIndex = 0;
            this.mOptionsTabControl.Size = new Size(449, 504);
            this.mOptionsTabControl.TabIndex = 0;
            //
            // mGeneralOptionsTabPage
            //
            this.mGeneralOptionsTabPage.Controls.Add(this.mAutomaticTypeMergingCheck);
            this.mGeneralOptionsTabPage.Controls.Add(this.mAllowReadOnlyEditingCheck);
            this.mGeneralOptionsTabPage.Controls.Add(this.mReloadFilesNoteTextBox);
            this.mGeneralOptionsTabPage.Controls.Add(this.mFileBGColorGroupBox);
            this.mGeneralOptionsTabPage.Controls.Add(this.mTreatFirstFileAsBaseForTwoWay);
            this.mGeneralOptionsTabPage.Controls.Add(this.mRequireStepIdsToMatchCheck);
            this.mGeneralOptionsTabPage.Controls.Add(this.mShowRawPropertyNamesCheck);
            this.mGeneralOptionsTabPage.Controls.Add(this.mIncludeValuesInPropertiesCheck);
            this.mGeneralOptionsTabPage.Controls.Add(this.mTypeMergingOptionsGroupBox);
            this.mGeneralOptionsTabPage.Location = new Point(4, 22);
            this.mGeneralOptionsTabPage.Name = "mGeneralOptionsTabPage";
            this.mGeneralOptionsTabPage.Padding = new Padding(3);
            this.mGeneralOptionsTabPage.Size = new Size(441, 478);
            this.mGeneralOptionsTabPage.TabIndex = 0;
            this.mGeneralOptionsTabPage.Text = "GENERAL_OPTIONS";
            this.mGeneralOptionsTabPage.UseVisualStyleBackColor = true;
            //
            // mExternalAppsTabPage
            //
            this.mExternalAppsTabPage.Controls.Add(this.mUseExternalMergeAppCheckBox);
            this.mExternalAppsTabPage.Controls.Add(this.mUseExternalDifferCheckBox);
            this.mExternalAppsTabPage.Controls.Add(this.mNoteLabel);
            this.mExternalAppsTabPage.Controls.Add(this.mExternalMergeGroupBox);
            this.mExternalAppsTabPage.Controls.Add(this.mExternalDifferGroupBox);
            this.mExternalAppsTabPage.Location = new Point(4, 22);
            this.mExternalAppsTabPage.Name = "mExternalAppsTabPage";
            this.mExternalAppsTabPage.Padding = new Padding(3);
            this.mExternalAppsTabPage.Size = new Size(441, 478);
            this.mExternalAppsTabPage.TabIndex = 1;
            this.mExternalAppsTabPage.Text = "EXTERNAL_APPS";
            this.mExternalAppsTabPage.UseVisualStyleBackColor = true;
            //
            // mUseExternalMergeAppCheckBox
            //
            this.mUseExternalMergeAppCheckBox.AutoSize = true;
            this.mUseExternalMergeAppCheckBox.Location = new Point(12, 149);
            this.mUseExternalMergeAppCheckBox.Name = "mUseExternalMergeAppCheckBox";
            this.mUseExternalMergeAppCheckBox.Size = new Size(183, 17);
            this.mUseExternalMergeAppCheckBox.TabIndex = 21;
            this.mUseExternalMergeAppCheckBox.Text = "USE_EXTERNAL_MERGE_APP";
            this.mUseExternalMergeAppCheckBox.UseVisualStyleBackColor = true;
            this.mUseExternalMergeAppCheckBox.CheckedChanged += new EventHandler(this.mUseExternalMergeAppCheckBox_CheckedChanged);
            //
            // mNoteLabel
            //
            this.mNoteLabel.AutoSize = true;
            this.mNoteLabel.Location = new Point(6, 287);
            this.mNoteLabel.Name = "mNoteLabel";
            this.mNoteLabel.Size = new Size(131, 17);
            this.mNoteLabel.TabIndex = 28;
            this.mNoteLabel.Text = "EXTERNAL_APP_NOTE";
            this.mNoteLabel.UseCompatibleTextRendering = true;
            //
            // mExternalMergeGroupBox
            //
            this.mExternalMergeGroupBox.Controls.Add(this.mBrowseForMergeAppButton);
            this.mExternalMergeGroupBox.Controls.Add(this.mMergeAppArgumentsLabel);
            this.mExternalMergeGroupBox.Controls.Add(this.mMergeAppLocationLabel);
            this.mExternalMergeGroupBox.Controls.Add(this.mMergeArgumentsTextBox);
            this.mExternalMergeGroupBox.Controls.Add(this.mMergeAppLocationTextBox);
            this.mExternalMergeGroupBox.Location = new Point(6, 150);
            this.mExternalMergeGroupBox.Name = "mExternalMergeGroupBox";
            this.mExternalMergeGroupBox.Size = new Size(423, 119);
            this.mExternalMergeGroupBox.TabIndex = 22;
            this.mExternalMergeGroupBox.TabStop = false;
            //
            // mBrowseForMergeAppButton
            //
            this.mBrowseForMergeAppButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mBrowseForMergeAppButton.Location = new Point(393, 36);
            this.mBrowseForMergeAppButton.Name = "mBrowseForMergeAppButton";
            this.mBrowseForMergeAppButton.Size = new Size(24, 24);
            this.mBrowseForMergeAppButton.TabIndex = 25;
            this.mBrowseForMergeAppButton.UseVisualStyleBackColor = true;
            this.mBrowseForMergeAppButton.Click += new EventHandler(this.mBrowseForMergeAppButton_Click);
            //
            // mMergeAppArgumentsLabel
            //
            this.mMergeAppArgumentsLabel.AutoSize = true;
            this.mMergeAppArgumentsLabel.Location = new Point(12, 59);
            this.mMergeAppArgumentsLabel.Name = "mMergeAppArgumentsLabel";
            this.mMergeAppArgumentsLabel.Size = new Size(77, 17);
            this.mMergeAppArgumentsLabel.TabIndex = 26;
            this.mMergeAppArgumentsLabel.Text = "ARGUMENTS";
            this.mMergeAppArgumentsLabel.UseCompatibleTextRendering = true;
            //
            // mMergeAppLocationLabel
            //
            this.mMergeAppLocationLabel.AutoSize = true;
            this.mMergeAppLocationLabel.Location = new Point(12, 19);
            this.mMergeAppLocationLabel.Name = "mMergeAppLocationLabel";
            this.mMergeAppLocationLabel.Size = new Size(61, 13);
            this.mMergeAppLocationLabel.TabIndex = 23;
            this.mMergeAppLocationLabel.Text = "LOCATION";
            //
            // mMergeArgumentsTextBox
            //
            this.mMergeArgumentsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mMergeArgumentsTextBox.Location = new Point(15, 79);
            this.mMergeArgumentsTextBox.Name = "mMergeArgumentsTextBox";
            this.mMergeArgumentsTextBox.Size = new Size(372, 20);
            this.mMergeArgumentsTextBox.TabIndex = 27;
            //
            // mMergeAppLocationTextBox
            //
            this.mMergeAppLocationTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mMergeAppLocationTextBox.Location = new Point(12, 36);
            this.mMergeAppLocationTextBox.Name = "mMergeAppLocationTextBox";
            this.mMergeAppLocationTextBox.Size = new Size(375, 20);
            this.mMergeAppLocationTextBox.TabIndex = 24;
            //
            // mHelpButton
            //
            this.mHelpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.mHelpButton.Location = new Point(12, 526);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new Size(75, 23);
            this.mHelpButton.TabIndex = 31;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new EventHandler(this.mHelpButton_Click);
            //
            // DifferOptionsForm
            //
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new Size(472, 561);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mOptionsTabControl);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DifferOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FILE_DIFFER_OPTIONS";
            this.HelpRequested += new HelpEventHandler(this.DifferOptionsForm_HelpRequested);
            this.mTypeMergingOptionsGroupBox.ResumeLayout(false);
            this.mTypeMergingOptionsGroupBox.PerformLayout();
            this.mFileBGColorGroupBox.ResumeLayout(false);
            this.mExternalDifferGroupBox.ResumeLayout(false);
            this.mExternalDifferGroupBox.PerformLayout();
            this.mOptionsTabControl.ResumeLayout(false);
            this.mGeneralOptionsTabPage.ResumeLayout(false);
            this.mGeneralOptionsTabPage.PerformLayout();
            this.mExternalAppsTabPage.ResumeLayout(false);
            this.mExternalAppsTabPage.PerformLayout();
            this.mExternalMergeGroupBox.ResumeLayout(false);
            this.mExternalMergeGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
