using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    /// <summary>
    /// This control is used to differentiate files and build a new merged file.
    /// It provides a UI built using a number of smaller subcontrols that handle
    /// drawing and manipulating a list of the files that are diffed, a collapsible 
    /// Hierarchal view of the differences, and provides a Filters panel to expose the 
    /// differentiation options and control what differences are being displayed.</summary>
    public class FileDifferControl : UserControl, IDifferControl
    {
        #region Properties
        #region Member Variables

        // Used to cache an expanded and selection state when refreshing the control.
        private struct ExpansionSelectionState
        {
            public DifferDifferencesControl.SelectionStates mSelectionState;
            public DifferDifferencesControl.ExpandedState mExpansionState;
        }
        /// <summary>
        /// Filled just before ClearDifferencesInfo and read after the new tree is built, so
        /// expansion and selection survive a rediff.
        /// </summary>
        private ExpansionSelectionState mExpansionSelectionState;

        // Bits of the differ options bitmap.
        private const int kDifferOption_StepLoadIDsMustMatch = 1;
        /// <summary>
        /// For two-file diffs, this bit makes the first file the base, which is what lets deletions
        /// be reported.
        /// </summary>
        private const int kDifferOption_TreatFirstFileAsBaseForTwoWay = 2;
        private const int kDifferOption_LoadProcessModel = 4;
        private const int kDifferOption_AutomaticTypeMerging = 8;

        // Mask of the ignore flags within the filter options.
        private const int kFilter_BuildFlagMask = 0xFF0;

        // This flag is set when the user cancels diffing so that we don't show the merged file holder contents.
        private bool mDiffCancelled;

        // A reference to the application , used to get translations.
        private ITranslator mTranslator;
        private ITSApplication mApp;

        // A reference to the testStand engine.
        private Engine mEngine;

        // DifferSettings file that controls bahavior of the FileDiffer.
        private FileDifferSettingsFile mDifferSettingsFile;

        // Flag to indicate DifferControl handled DiffingToolButton press event.
        private bool mParentControlHandlesDiffingToolButton;

        // A bitmap of options that were used to generate the current diff, this is needed
        // to recreate the mergeFile in the case of switching sides.
        private int mDifferOptions;

        // A merged file holder that will be used to save off the changes made by the merge.
        private DifferFileHolder mMergedFileHolder;

        // The file diffing object that creates the Difference tree.
        private FileDiffer mFileDiffer;
        /// <summary>
        /// Holds FilterOptions masked with kFilter_BuildFlagMask from the last diff start, and is 0
        /// before any diff.
        /// </summary>
        private int mFileDifferPrevBuildIgnoreFlag;

        // A mapping of DifferenceTypes to the color and font style that we use for display.
        private Dictionary<DifferenceTypes, ColorFontStyleCellInfo> mDiffTypeAndColorFonStyleTable;

        // This is a list that caches holders for the files used for display in the File List control.
        private System.Collections.Generic.IList<DifferFileHolder> mFilesToDiffFileHolderList;

        // A flag to indicate the difference are in types, used when exporting to a report file.
        private bool mDifferencesInTypes;

        private System.ComponentModel.IContainer components = null;
        #endregion


        #region Public Accessors
        // Access the translator from C#
        public ITranslator Translator
        {
            get
            {
                return mTranslator;
            }
        }

        // Access the application from C#
        public ITSApplication App
        {
            get
            {
                return mApp;
            }
        }

        // Access the engine from C#
        public Engine Engine
        {
            get
            {
                return mEngine;
            }
            set
            {
                mEngine = value;
            }
        }

        // Access the differSettings from C#
        public FileDifferSettingsFile DifferSettingsFile
        {
            get
            {
                return mDifferSettingsFile;
            }
        }

        // This property returns true if the DifferSettingsFile has AllowEditingOfReadOnlyFiles enabled.
        public bool AllowEditingOfReadOnlyFiles
        {
            get
            {
                // Throws NullReferenceException before InitializeControl sets the settings file.
                return mDifferSettingsFile.AllowEditingOfReadOnlyFiles;
            }
        }

        // This property returns true if the DifferSettingsFile has ShowRawPropertyNames enabled.
        public bool ShowRawPropertyNames
        {
            get
            {
                return mDifferSettingsFile.ShowRawPropertyNames;
            }
        }

        // This property is set when this control lives within another control, and the 
        // Parent will listen for Diffing events and handle diffing itself.
        public bool ParentControlHandlesDiffingToolButton
        {
            get
            {
                return mParentControlHandlesDiffingToolButton;
            }
            set
            {
                mParentControlHandlesDiffingToolButton = value;
            }
        }

        // This property is to keep track of how many properties we expect to process, 
        // typically this is a sum of all the properties to be diffed for each file.
        public int NumberOfPropertiesToDiff
        {
            get
            {
                // Throws NullReferenceException when no diff exists, since mFileDiffer is then
                // null.
                return mFileDiffer.NumberOfPropertiesToDiff;
            }
        }

        // This property indicates how many properties have been compared so far.
        public int NumberOfPropertiesProcessed
        {
            get
            {
                return mFileDiffer.NumberOfPropertiesProcessed;
            }
        }


        // Access the merged fileHolder from C#
        public DifferFileHolder MergedFileHolder
        {
            set
            {
                mMergedFileHolder = value;
            }
            get
            {
                return mMergedFileHolder;
            }
        }

        // Access the internal FileDiffer object from C#
        public FileDiffer FileDiffer
        {
            get
            {
                return mFileDiffer;
            }
        }

        // This property provides access to a previous build configuration bitmask, this is used
        // to detect if we need to redifferentiate when changing configurations.
        public int FileDifferPrevBuildIgnoreFlag
        {
            get
            {
                return mFileDifferPrevBuildIgnoreFlag;
            }
        }

        // This property indicates how many files are currently being diffed.
        public int NumberOfFilesDiffed
        {
            get
            {
                // The list is null before any diff, after a cancel and after CleanupForExit.
                if (mFilesToDiffFileHolderList != null)
                {
                    return mFilesToDiffFileHolderList.Count;
                }
                return 0;
            }
        }

        // This property indicates how many conflicts are currently in the difference tree.
        public int NumberOfConflicts
        {
            get
            {
                if ((mMergedFileHolder != null) && (mFileDiffer != null))
                {
                    // Conflicts are counted against the merged file, so with no merge the count is
                    // 0.
                    return mFileDiffer.RootDifference.GetNumberOfConflicts(DifferSourceFiles.DifferSourceFileMerge);
                }
                return 0;
            }
        }

        // This property indicates how many ignored changes are currently in the difference tree.
        public int NumberOfIgnoredChanges
        {
            get
            {
                if ((mMergedFileHolder != null) && (mFileDiffer != null))
                {
                    return mFileDiffer.RootDifference.GetNumberOfIgnoredChanges(DifferSourceFiles.DifferSourceFileMerge);
                }
                return 0;
            }
        }

        // True if the diff was performed with the ability to create LabVIEW, TestStand, or 
        // Compound differences; otherwise, false.
        public bool DifferencesInTypes
        {
            get
            {
                return mDifferencesInTypes;
            }
        }

        // Allows setting of the SplitterDistance programatically
        public int FilesAndDiffsSplitterDistance
        {
            get
            { return mFilesAndDiffsSplitContainer.SplitterDistance; }
            set
            { mFilesAndDiffsSplitContainer.SplitterDistance = value; }
        }

        // A flag to indicate if we should allow the user to expand all differences.
        public bool CanExpandAllDifferences
        {
            get
            {
                return mExpandAllToolButton.Enabled;
            }
        }

        // A flag to indicate if we should allow the user to collapse all differences.
        public bool CanCollapseAllDifferences
        {
            get
            {
                return mCollapseAllToolButton.Enabled;
            }
        }

        // A flag to indicate if we should allow the user to expand all items under the selected difference.
        public bool CanExpandAllItemsUnderSelectedDifference
        {
            get
            {
                return mExpandAllUnderItemToolButton.Enabled;
            }
        }

        // A flag to indicate if we should allow the user to collapse all items under the selected difference.
        public bool CanCollapseAllItemsUnderSelectedDifference
        {
            get
            {
                return mCollapseAllUnderItemToolButton.Enabled;
            }
        }
        #endregion
        #endregion


        #region Events
        #region Public Event Definitions

        // This event gets fired before FileComparison is kicked off, and informs the listening control that it is about
        // to start processing differentiation. From this event we get how many properties we are expected to process.
        [Category("TestStand")]
        public event EventHandler InitialNumberOfPropertiesToDiff;

        // This event gets fired while diffing to report how many properties have been processed.
        [Category("TestStand")]
        public event EventHandler UpdateNumberOfPropertiesProcessed;

        // This event gets called when the cancel button is pressed during comparison.
        [Category("TestStand")]
        public event EventHandler CancelDiffing;

        // This event gets called when file Diffing is complete.
        [Category("TestStand")]
        public event EventHandler EndDiffing;

        // This event gets called when the user closes the merged merged file, through some action in our control.
        // Typically the control tells its parent that its want to close the control.
        // We listen for this event from the parent control rather than handling it ourselves.
        // This allows the user to easily customize handling of the closed file, and generally decouple it to make customization/integration easier.
        [Category("TestStand")]
        public event EventHandler CloseMergedFile;

        // This event gets called when a recalculation of the given file paths is required.
        [Category("TestStand")]
        public event EventHandler RediffFiles;

        // This event get called when new files are requested to be opened.
        [Category("TestStand")]
        public event EventHandler<OpenFilesEventArgs> OpenFiles;

        // This event gets called when we should save the difference trees and merge file.
        // We listen for this event from the parent control rather than handling it ourselves.
        // This allows the user to easily customize saving.
        [Category("TestStand")]
        public event EventHandler SaveFiles;
        #endregion

        #region Protected Event Wrappers

        // C# event wrapper for InitialNumberOfPropertiesToDiff event.
        protected virtual void OnInitialNumberOfPropertiesToDiff(System.EventArgs e)
        {
            if (this.InitialNumberOfPropertiesToDiff != null)
            {
                this.InitialNumberOfPropertiesToDiff(this, e);
            }
        }

        // C# event wrapper for UpdateNumberOfPropertiesProcessed event.
        protected virtual void OnUpdateNumberOfPropertiesProcessed(System.EventArgs e)
        {
            if (this.UpdateNumberOfPropertiesProcessed != null)
            {
                this.UpdateNumberOfPropertiesProcessed(this, e);
            }
        }

        // C# event wrapper for CancelDiffing event.
        protected virtual void OnCancelDiffing(System.EventArgs e)
        {
            if (this.CancelDiffing != null)
            {
                this.CancelDiffing(this, e);
            }
        }

        // C# event wrapper for EndDiffing event.
        protected virtual void OnEndDiffing(System.EventArgs e)
        {
            if (this.EndDiffing != null)
            {
                this.EndDiffing(this, e);
            }
        }

        // C# event wrapper for the CloseMergedFile event.
        protected virtual void OnCloseMergedFile(System.EventArgs e)
        {
            if (this.CloseMergedFile != null)
            {
                this.CloseMergedFile(this, e);
            }
        }

        // C# event wrapper for the RediffFiles event.
        protected virtual void OnRediffFiles(System.EventArgs e)
        {
            if (this.RediffFiles != null)
            {
                this.RediffFiles(this, e);
            }
        }

        // C# event wrapper for the OpenFiles event
        protected virtual void OnOpenFiles(OpenFilesEventArgs e)
        {
            if (this.OpenFiles != null)
            {
                this.OpenFiles(this, e);
            }
        }

        // C# event wrapper for the SaveFiles event.
        protected virtual void OnSaveFiles(System.EventArgs e)
        {
            if (this.SaveFiles != null)
            {
                this.SaveFiles(this, e);
            }
        }
        #endregion
        #endregion


        #region Constructors
        public FileDifferControl()
        {

            // Initialize Visual C# component
            this.InitializeComponent();

            // Creat a Difference Type color font style dictionary.
            mDiffTypeAndColorFonStyleTable = new Dictionary<DifferenceTypes, ColorFontStyleCellInfo>();
        }
        #endregion


        #region Public Methods

        // This function is called to initialize the control with the needed objects from another control.
        public void InitializeControl(ITSApplication app, Engine engine, FileDifferSettingsFile differSettingsFile)
        {
            // Get a reference to the main application object.
            mApp = app;

            // Get a reference to the TestStand engine.
            mEngine = engine;

            // Create a translator that can cache translations for the FILE_DIFFER context.
            mTranslator = new Translator(mEngine, "FILE_DIFFER");

            // Assign a differSettings file that gets used to control the fileDiffer.
            mDifferSettingsFile = differSettingsFile;
            // With no settings file given, FileDiffer.ini in the common application data directory
            // is loaded.
            if (mDifferSettingsFile == null)
            {
                // Load the Diff settings from FileDiffer.ini in the common application data directory.
                string teststandPath = mEngine.GetTestStandPath(TestStandPaths.tsCommonAppDataDir);
                mDifferSettingsFile = new FileDifferSettingsFile(mEngine, teststandPath + @"\FileDiffer.ini");
            }

            // Make sure we have initialized the TSImages so we can use them in many of the buttons we use.
            NationalInstruments.TestStand.TSUtils.TSImages.Initialize(mEngine);


            // Initialize FilesControl and the Differences hierarchy and their contex menus.
            mFilesControl.InitializeControl(this);
            // The files control is set up first because the differences control is given a
            // reference to it.
            mDifferencesControl.InitializeControl(this, mFilesControl, false);
            mFiltersControl.InitializeControl(this, mDifferSettingsFile.FilterOptions, false); 

            // Setup buttons, multilingual strings and images
            mOpenFileDlgToolButton.Text = mTranslator.Translate("OPEN_FILE_DIALOG");
            mOpenFileDlgToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_UIControls\\open_seqfile.ico"];
            mDiffFilesToolButton.Text = mTranslator.Translate("REDIFF_SEQUENCE_FILES");
            mDiffFilesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\Rediff.ico"];
            mSwitchSidesToolButton.Text = mTranslator.Translate("SWITCH_SIDES");
            mSwitchSidesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\SwitchFiles.ico"];
            mHideFilesToolButton.Text = mTranslator.Translate("HIDE_FILE_LIST");
            mHideFilesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\HideFiles.ico"];
            mGenerateReportToolButton.Text = mTranslator.Translate("GENERATE_REPORT");
            mGenerateReportToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\Report.ico"];
            mSaveFileChangesToolButton.Text = mTranslator.Translate("SAVE_MODIFIED_FILES");
            mSaveFileChangesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_UIControls\\file_save_all.ico"];

            mOptionsToolButton.Text = mTranslator.Translate("OPTIONS");
            mOptionsToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\Options.ico"];

            mFindDifferenceToolLabel.Text = mTranslator.Translate("FIND_DIFFERENCE");
            mFindConflictToolLabel.Text = mTranslator.Translate("FIND_CONFLICT");

            mExpandAllToolButton.ToolTipText = mTranslator.Translate("EXPAND_ALL");
            mExpandAllToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Expand All.ico"];
            mCollapseAllToolButton.ToolTipText = mTranslator.Translate("COLLAPSE_ALL");
            mCollapseAllToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Collapse All.ico"];

            mExpandAllUnderItemToolButton.ToolTipText = mTranslator.Translate("EXPAND_ALL_UNDER_SELECTED_ITEM");
            mExpandAllUnderItemToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Expand One.ico"];
            mCollapseAllUnderItemToolButton.ToolTipText = mTranslator.Translate("COLLAPSE_ALL_UNDER_SELECTED_ITEM");
            mCollapseAllUnderItemToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Collapse One.ico"];

            mFindPreviousOverToolButton.ToolTipText = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE_OVER");
            mFindPreviousOverToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\PreviousDiffOver.ico"];
            mFindPreviousToolButton.ToolTipText = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE");
            mFindPreviousToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\PreviousDiff.ico"];
            mFindNextToolButton.ToolTipText = mTranslator.Translate("FIND_NEXT_DIFFERENCE");
            mFindNextToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\NextDiff.ico"];
            mFindNextOverToolButton.ToolTipText = mTranslator.Translate("FIND_NEXT_DIFFERENCE_OVER");
            mFindNextOverToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\NextDiffOver.ico"];

            mFindPreviousConflictToolButton.ToolTipText = mTranslator.Translate("FIND_PREVIOUS_CONFLICT");
            mFindPreviousConflictToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\PreviousConflict.ico"];
            mFindNextConflictToolButton.ToolTipText = mTranslator.Translate("FIND_NEXT_CONFLICT");
            mFindNextConflictToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\NextConflict.ico"];

            mHideFiltersToolButton.Text = mTranslator.Translate("HIDE_FILTERS");
            mHideFiltersToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\HideFilters.ico"];

            // This dictionary is used to format text in the difference panels as well as
            // on file differs, this assists in formatting several different elements consistently.
            SetupDifferencesColorAndFontStyle();

            SetEnvironmentStatusLabel(mEnvironmentStatusLabel);
            mMovedPropertyStripLabel.Text = mTranslator.Translate("MOVED_PROPERTY");
            mMovedPropertyStripLabel.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\NonModifiedMove.ico"];
            mModifiedMovedPropertyStripLabel.Text = mTranslator.Translate("MODIFIED_MOVED_PROPERTY");
            mModifiedMovedPropertyStripLabel.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\ModifiedMove.ico"];
            // UpdateToolStripLabels is safe before any diff; NumberOfFilesDiffed is 0 while the
            // list is null.
            UpdateToolStripLabels();

            // Show/Hide Filter and File List controls, based on how the user has chosen to display them for
            // consistency across usages from session to session.
            if (!mDifferSettingsFile.ShowFiles)
            {
                // HideShowFiles toggles the panel, so it runs only when the saved state differs
                // from the designer's shown state.
                HideShowFiles();
            }
            if (!mDifferSettingsFile.ShowFilters)
            {
                HideShowFilters();
            }
        }

        private void SetEnvironmentStatusLabel(ToolStripStatusLabel envStatusLabel)
        {
            // Get the path to the environment file that is currently opened
            string environmentPath = Engine.GetEnvironmentPath();
            envStatusLabel.ToolTipText = environmentPath;

            // If the string that represents the environment path is empty, we have the global environment open
            if (environmentPath.Length == 0)
            {
                environmentPath = this.Translator.Translate("GLOBAL_ENVIRONMENT");
            }
            else
            {
                // In the case of a non-global environment, we should display only the filename.
                try
                {
                    // Any exception from a malformed path is ignored and the full path is shown
                    // instead.
                    environmentPath = Path.GetFileName(environmentPath);
                }
                catch (Exception)
                { }
            }

            // Display the environment
            string environmentLabel = Translator.Translate("ENVIRONMENT_LABEL");
            // %1 in the translated label is replaced by the environment name.
            environmentLabel = environmentLabel.Replace("%1", environmentPath);
            envStatusLabel.Text = environmentLabel;
        }

        // Get a color and font style dynamic dictionary together that can be used to format text and differencing indicators
        // to a difference type.
        private void SetupDifferencesColorAndFontStyle()
        {
            // Every difference type that is looked up needs an entry here;
            // GetDifferenceColorAndFontStyle throws for missing keys.
            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msNoChanges, new ColorFontStyleCellInfo());

            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msValueDifference, new ColorFontStyleCellInfo(Color.Green, FontStyle.Regular));

            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msDeleteDifference, new ColorFontStyleCellInfo(Color.Red, FontStyle.Strikeout));

            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msInsertDifference, new ColorFontStyleCellInfo(Color.Blue, FontStyle.Regular));

            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msSubpropertyDifference, new ColorFontStyleCellInfo(SystemColors.WindowText, FontStyle.Bold));

            // Setup the colors for conflicts
            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msConflictingDifference, new ColorFontStyleCellInfo(Color.Red, SystemColors.WindowText, FontStyle.Bold | FontStyle.Italic));
        
            // Setup the colors for ignored changes
            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msIgnoredInsertDifference, new ColorFontStyleCellInfo(Color.Orange, FontStyle.Regular));
            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msIgnoredDeleteDifference, new ColorFontStyleCellInfo(Color.Orange, FontStyle.Strikeout));
            mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.msIgnoredChange, new ColorFontStyleCellInfo(Color.Orange, FontStyle.Regular));
        }

        // Get the file holder for the input source
        public DifferFileHolder GetFileHolder(DifferSourceFiles sourceFile)
        {
            switch (sourceFile)
            {
                // The base file is always at index 0. In a two-way diff File1 is also at index 0
                // and File2 at index 1; in a three-way diff they are at 1 and 2.
                case DifferSourceFiles.DifferSourceFileBase:
                    // Throws if no file list has been set, since the list is then null.
                    return mFilesToDiffFileHolderList[0];

                case DifferSourceFiles.DifferSourceFileFirst:
                    if (NumberOfFilesDiffed == 2)
                    {
                        return mFilesToDiffFileHolderList[0];
                    }
                    else
                    {
                        return mFilesToDiffFileHolderList[1];
                    }

                case DifferSourceFiles.DifferSourceFileSecond:
                    if (NumberOfFilesDiffed == 2)
                    {
                        return mFilesToDiffFileHolderList[1];
                    }
                    else
                    {
                        return mFilesToDiffFileHolderList[2];
                    }

                case DifferSourceFiles.DifferSourceFileMerge:
                    return mMergedFileHolder;
            }
            // Only an unknown enum value reaches this line; the merged case can still return null
            // when no merge has been built.
            return null;
        }

        // This function returns true if the engine is allowed to edit files. If it is not yet an editor,
        // it tries to acquire a development license, since this is needed to edit steps. It also notifies
        // the user by displaying a dialog box if no license is available, and returns false, to signal
        // to the caller that no editing can be performed.
        public bool HasEditingPriviledges(string customMessage)
        {
            try
            {
                // The license is acquired only once; after ApplicationIsEditor is set the try body
                // does nothing.
                if (!mEngine.ApplicationIsEditor)
                {
                    // The TryOnly flag makes the acquire fail with an error, which is caught
                    // below, instead of prompting when no license is free.
                    mEngine.AcquireLicense(ApplicationLicenses.tsSystemDevelopment, (int)ApplicationLicenseFlags.tsLicenseFlag_TryOnly);
                    mEngine.ApplicationIsEditor = true;
                }
            }
            catch (COMException e)
            {

                // Do not display your error message for a -17500 error. This code indicates that you do not have a license.
                if (e.ErrorCode != -17500)
                {
                    MiscUtil.DisplayException(mEngine, e);
                }
            }
            // The flag is read again rather than trusting the try block, because a failed acquire
            // leaves it false.
            if (mEngine.ApplicationIsEditor == false)
            {
                // You do not have a license to edit sequence files."
                string noLicenseString = Translator.Translate("NO_LICENSE_FOR_OPERATION", "ERR_DESCR");
                if (!String.IsNullOrEmpty(customMessage))
                {
                    // The caller's message comes first, with a blank line between it and the
                    // generic no-license text.
                    noLicenseString = customMessage + "\n\n" + noLicenseString;
                }

                MessageBox.Show(noLicenseString, App.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return mEngine.ApplicationIsEditor;
        }

        public void OpenNewFiles(bool reuseFiles)
        {
            OnOpenFiles(new OpenFilesEventArgs(reuseFiles));
        }

        public void OpenNewFiles(bool reuseFiles, int fileToSelect)
        {
            OnOpenFiles(new OpenFilesEventArgs(reuseFiles, fileToSelect));
        }

        // This function gets called when we should save the difference trees and merge file.
        // This is usually determined when we close the control (CloseWorkSpace) or if we reload
        // a new sequence file.
        public void SaveModifiedFiles()
        {
            string errorMessage = Translator.Translate("UNABLE_TO_SAVE_FILE");

            // Indicate to the FrontPanel to do the actual saving
            if (HasEditingPriviledges(errorMessage))
            {
                OnSaveFiles(new EventArgs());

                // Update the heading with a modified indicator
                mDifferencesControl.UpdateColumnNames();
            }
        }

        // This function sends a cancel request to the differentiation thread, that stops
        // merging, and also informs the file list control and our ui control that we have 
        // had a cancel request, and they attempt to deactiveate themselves.
        public void CancelDiffingFiles()
        {
            // The flag is set after Cancel so the next timer tick, once IsComplete is true, drops
            // the partial results instead of showing them.
            mFileDiffer.Cancel(true, false);
            mDiffCancelled = true;
        }

        // This function marks the given source/file as modified by the user. This can then be
        // checked by the client and act accordingly.
        public void MarkAsModified(DifferSourceFiles sourceFile)
        {
            GetFileHolder(sourceFile).MarkAsModified();
            mDifferencesControl.UpdateColumnName(sourceFile);
            mFilesControl.Refresh();
        }

        // This function gets the full name for a file with a prefix, given the particular source file.
        public string GetFileName(DifferSourceFiles sourceFile)
        {
            string fileTypeString = "";

            switch (sourceFile)
            {
                case DifferSourceFiles.DifferSourceFileBase:
                    fileTypeString = mTranslator.Translate("BASE_FILE");
                    break;
                case DifferSourceFiles.DifferSourceFileFirst:
                    fileTypeString = mTranslator.Translate("FILE1");
                    break;
                case DifferSourceFiles.DifferSourceFileSecond:
                    fileTypeString = mTranslator.Translate("FILE2");
                    break;
                case DifferSourceFiles.DifferSourceFileMerge:
                    fileTypeString = mTranslator.Translate("MERGE_FILE");
                    break;
            }

            string fileNameFormatString = Translator.Translate("FILENAME_FORMAT");

            DifferFileHolder holder = GetFileHolder(sourceFile);
            if (holder != null)
            {
                // %1 becomes the translated file role and %2 the holder's display name.
                fileNameFormatString = fileNameFormatString.Replace("%1", fileTypeString).Replace("%2", holder.DisplayName);
            }
            else
            {
                // An empty string, not the bare format, is returned when there is no holder, e.g.
                // for the merged file before a merge exists.
                fileNameFormatString = string.Empty;
            }

            return fileNameFormatString;
        }

        // This function gets the names of indicators (Locked, Read-Only, Modified) for a file with a prefix, given the particular source file.
        public string GetFileIndicators(DifferSourceFiles sourceFile)
        {
            string fileIndicatorString = "";

            DifferFileHolder holder = GetFileHolder(sourceFile);

            if (holder != null)
            {
                // The indicators are joined in the order Locked, Read-Only, Modified, with no
                // separator added here.
                if (holder.FileObject.Locked)
                {
                    fileIndicatorString = Translator.Translate("LOCKED_INDICATOR");
                }

                if (holder.IsReadOnly)
                {
                    fileIndicatorString += Translator.Translate("READ_ONLY_INDICATOR");
                }

                if (holder.IsModifiedByUser)
                {
                    fileIndicatorString += Translator.Translate("MODIFIED_INDICATOR");
                }
            }

            return fileIndicatorString;
        }


        #region Private Methods

        // Update status strip information
        private void UpdateToolStripLabels()
        {
            // Update indication of remaining conflicts.
            if (NumberOfFilesDiffed > 2)
            {
                // Conflicts exist only in three-way merges, so with two files the count label is
                // blanked.
                mRemainingConflictsStripLabel.Text = mTranslator.Translate("REMAINING_NUM_CONFLICTS").Replace("%1", NumberOfConflicts.ToString());
                mFindPreviousConflictToolButton.Enabled = NumberOfConflicts > 0;
                mFindNextConflictToolButton.Enabled = NumberOfConflicts > 0;
            }
            else
            {
                mRemainingConflictsStripLabel.Text = "";
            }


            ColorFontStyleCellInfo colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msInsertDifference);
            mInsertionStripLabel.Text = mTranslator.Translate("INSERTION");
            mInsertionStripLabel.Font = new Font(mInsertionStripLabel.Font, colInfo.FontStyle);
            mInsertionStripLabel.ForeColor = colInfo.FGColor;

            colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msDeleteDifference);
            mDeletionStripLabel.Text = mTranslator.Translate("DELETION");
            mDeletionStripLabel.Font = new Font(mDeletionStripLabel.Font, colInfo.FontStyle);
            mDeletionStripLabel.ForeColor = colInfo.FGColor;
            // Deletions are shown for three-way diffs, or for two-way diffs when the first file is
            // treated as the base.
            mDeletionStripLabel.Visible = (NumberOfFilesDiffed > 2) || mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay;

            colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msValueDifference);
            mValueChangeStripLabel.Text = mTranslator.Translate("VALUE_CHANGE");
            mValueChangeStripLabel.Font = new Font(mValueChangeStripLabel.Font, colInfo.FontStyle);
            mValueChangeStripLabel.ForeColor = colInfo.FGColor;

            // The IGNORE FLAG filters affect the type of differenceType that is assigned to differences they filter.
            // We therefore do not want to show the IGORE subproperty change, when we have no ignore filters set.
            colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msIgnoredChange);
            mIgnoredChangeStripLabel.Text = mTranslator.Translate("IGNORED_CHANGE");
            mIgnoredChangeStripLabel.Font = new Font(mIgnoredChangeStripLabel.Font, colInfo.FontStyle);
            mIgnoredChangeStripLabel.ForeColor = colInfo.FGColor;
            mIgnoredChangeStripLabel.Visible = FileDifferPrevBuildIgnoreFlag != 0;

            colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msSubpropertyDifference);
            mChangeInSubPropertiesStripLabel.Text = mTranslator.Translate("SUBPROPERTIES_DIFFERENCES");
            mChangeInSubPropertiesStripLabel.Font = new Font(mChangeInSubPropertiesStripLabel.Font, colInfo.FontStyle);
            mChangeInSubPropertiesStripLabel.ForeColor = colInfo.FGColor;

            colInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.msConflictingDifference);
            mConflictStripLabel.Text = mTranslator.Translate("CONFLICTING_CHANGE");
            // The font is built from the insertion label's font, not the conflict label's own;
            // only the style comes from the conflict entry.
            mConflictStripLabel.Font = new Font(mInsertionStripLabel.Font, colInfo.FontStyle);
            mConflictStripLabel.ForeColor = colInfo.FGColor;
            mConflictStripLabel.Visible = NumberOfFilesDiffed > 2;
        }

        // A centralized function to gather up all various state changes and update the UI.
        private void UpdateNavigationButtons()
        {
            // RootDifference is read only when mFileDiffer is set; after a clear or a cancel every
            // navigation button is disabled.
            bool differencesExist = (mFileDiffer == null) ? false : mFileDiffer.RootDifference.ChildrenHaveIndividualDifferences;

            // Update Previous navigation buttons
            mFindPreviousOverToolButton.Enabled = differencesExist;
            mFindPreviousToolButton.Enabled = differencesExist;

            // Update Next navigation buttons
            mFindNextToolButton.Enabled = differencesExist;
            mFindNextOverToolButton.Enabled = differencesExist;

            // Update conflict navigation buttons
            mFindPreviousConflictToolButton.Enabled = NumberOfConflicts > 0;
            mFindNextConflictToolButton.Enabled = NumberOfConflicts > 0;
        }

        // Helper function used to refresh the various toolstrip controls, and 
        // set the list of Files that will be displayed in the control.
        public void RefreshViews(bool rebuildDifferences)
        {
            if (rebuildDifferences)
            {
                mDifferencesControl.Rebuild();
            }
            // Column names are updated only while files are loaded; GetFileHolder needs a non-null
            // file list.
            if (NumberOfFilesDiffed > 0)
            {
                mDifferencesControl.UpdateColumnNames();
            }

            // Update the Display
            mDifferencesControl.Refresh();
            mFilesControl.Refresh();

            mDiffFilesToolButton.Enabled = (mFileDiffer != null);
            mSaveFileChangesToolButton.Enabled = (mFileDiffer != null);
            mGenerateReportToolButton.Enabled = (mFileDiffer != null);
            // Switching sides is offered only for two files, because SwitchSides rotates index 0
            // to the end and rediffs without a prompt.
            mSwitchSidesToolButton.Enabled = (mFileDiffer != null) && (NumberOfFilesDiffed == 2);
            mExpandAllToolButton.Enabled = (mFileDiffer != null) && (mFileDiffer.RootDifference.NumberOfChildDifferences > 0);
            mCollapseAllToolButton.Enabled = (mFileDiffer != null) && (mFileDiffer.RootDifference.NumberOfChildDifferences > 0);
            // The under-item buttons also need a selected row, matching the rule in the
            // SelectedRowChanged handler.
            mExpandAllUnderItemToolButton.Enabled = (mFileDiffer != null) && (mFileDiffer.RootDifference.NumberOfChildDifferences > 0) && (mDifferencesControl.DifferencesPropertyPanel.SelectedRows.Count > 0);
            mCollapseAllUnderItemToolButton.Enabled = (mFileDiffer != null) && (mFileDiffer.RootDifference.NumberOfChildDifferences > 0) && (mDifferencesControl.DifferencesPropertyPanel.SelectedRows.Count > 0);
            UpdateToolStripLabels();
            UpdateNavigationButtons();
        }

        // Clean up any private members that might cause problems during cleanup/shutdowm.
        public void CleanupForExit()
        {
            // ClearDifferencesInfo must run before the subcontrols are set to null, because it
            // calls into them and raises CloseMergedFile.
            ClearDifferencesInfo();
            mFilesToDiffFileHolderList = null;
            mTranslator = null;
            mFilesControl.CleanupForExit();
            mDifferencesControl.CleanupForExit();
            mFiltersControl.CleanupForExit();
            mFilesControl = null;
            mDifferencesControl = null;
            mFiltersControl = null;
            mApp = null;
            mEngine = null;
        }

        // Save layout to ini file
        public void SaveLayout()
        {
            // Splitter positions are saved only for visible panels; a collapsed panel's distance
            // would overwrite the user's last real position.
            if (!mDiffsAndFilterSplitContainer.Panel2Collapsed)
            {
                mDifferSettingsFile.DiffsAndFilterSplitterPosition = mDiffsAndFilterSplitContainer.SplitterDistance;
            }
            if (!mFilesAndDiffsSplitContainer.Panel1Collapsed)
            {
                mDifferSettingsFile.DiffsAndFilesSplitterPosition = mFilesAndDiffsSplitContainer.SplitterDistance;
            }
            mFilesControl.SaveColumnWidths(mDifferSettingsFile);
            mDifferencesControl.SaveColumnWidths(mDifferSettingsFile);
        }

        // This function deletes our difference tree, and fires an event that lets our parent 
        // control know we are done with the merge file, and it should happly close/cleanup.
        public void ClearDifferencesInfo()
        {
            mFilesControl.ClearDifferencesInfo();
            mDifferencesControl.SetRootDiff(null, true, null);
            // CloseMergedFile is raised while mMergedFileHolder is still set, so a listener can
            // still reach the merged file it must close.
            OnCloseMergedFile(new EventArgs());

            mMergedFileHolder = null;

            // Clean up unmanaged resources.
            if (mFileDiffer != null)
            {
                // FinalReleaseComObject drops every reference the runtime callable wrapper holds
                // at once, rather than waiting for the garbage collector.
                if (System.Runtime.InteropServices.Marshal.IsComObject(mFileDiffer))
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mFileDiffer);
                mFileDiffer = null;
            }

            // The cancel flag is reset here, so each new diff starts as not cancelled.
            mDiffCancelled = false;

            // Cause a .NET GC to collect released RCWs so merged sequence file DLL can be deleted
            MiscUtil.DoSynchronousGCForCOMObjectDestruction();
        }

        // Get a difference type enumerated value from a given string, so it can be used in our mapping to colors etc.
        public ColorFontStyleCellInfo GetDifferenceColorAndFontStyle(DifferenceTypes diffType)
        {
            // Throws KeyNotFoundException for any type not added in
            // SetupDifferencesColorAndFontStyle, for example msParentDeleted.
            return mDiffTypeAndColorFonStyleTable[diffType];
        }

        // Apply the given filter options to the file differ.
        public void ApplyFilters(int filterOptions)
        {
            using (new AutoWaitCursor())
            {
                // The options are saved to settings even with no active diff, so the next
                // DiffFiles uses them.
                mDifferSettingsFile.FilterOptions = filterOptions;
                if (mFileDiffer != null)
                {
                    mFileDiffer.ApplyFilters(filterOptions);
                }
                // Rebuilding is needed because filtering changes which rows the difference tree
                // shows.
                RefreshViews(true);
            }
        }

        // Given a list of files, this function will kick off comparing the files and
        // building the diff tree.
        public void DiffFiles(IList<DifferFileHolder> filesToDiffFileHolderList)
        {
            // If we have new files to diff, we cache that file list for use in the UI and for future rediffing.
            if (filesToDiffFileHolderList != null)
            {
                mFilesToDiffFileHolderList = filesToDiffFileHolderList;

                // Update indication of remaining conflicts.
                mFindConflictToolLabel.Visible = (NumberOfFilesDiffed > 2);
                mFindPreviousConflictToolButton.Visible = (NumberOfFilesDiffed > 2);
                mFindNextConflictToolButton.Visible = (NumberOfFilesDiffed > 2);
                mFindConflictsToolSeparator.Visible = (NumberOfFilesDiffed > 2);

                // Initial state of difference toolstrip
                mExpandAllToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
                mCollapseAllToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
                mFindNextToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
                mFindNextOverToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
                mFindPreviousToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
                mFindPreviousOverToolButton.Enabled = mFilesToDiffFileHolderList.Count > 0;
            }

            // Cache off the old state, for when we regenerate our tree,
            // so that we persist our old expanded/collapsed state of our Differences panel.
            mExpansionSelectionState.mSelectionState = mDifferencesControl.GetSelectionState();
            mExpansionSelectionState.mExpansionState = mDifferencesControl.GetExpandedState();

            // First clear our existing differencing information.
            ClearDifferencesInfo();

            // Update the options based on our settings file state.
            if (mDifferSettingsFile.RequireStepIdsToMatch)
            {
                mDifferOptions |= kDifferOption_StepLoadIDsMustMatch;
            }
            else
            {
                mDifferOptions &= ~kDifferOption_StepLoadIDsMustMatch;
            }

            if (mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
            {
                mDifferOptions |= kDifferOption_TreatFirstFileAsBaseForTwoWay;
            }
            else
            {
                mDifferOptions &= ~kDifferOption_TreatFirstFileAsBaseForTwoWay;
            }

            // LoadProcessModel counts only with AutomaticTypeMerging; with merging off both bits
            // are cleared, whatever LoadProcessModel says.
            if (mDifferSettingsFile.AutomaticTypeMerging)
            {
                mDifferOptions |= kDifferOption_AutomaticTypeMerging;
                if (mDifferSettingsFile.LoadProcessModel)
                {
                    mDifferOptions |= kDifferOption_LoadProcessModel;
                }
                else
                {
                    mDifferOptions &= ~kDifferOption_LoadProcessModel;
                }
            }
            else
            {
                mDifferOptions &= ~kDifferOption_AutomaticTypeMerging;
                mDifferOptions &= ~kDifferOption_LoadProcessModel;
            }
            // If we actually have some files to Diff, then do so.
            if (mFilesToDiffFileHolderList != null && mFilesToDiffFileHolderList.Count > 0)
            {
                // Create a new array of PropertyObjects, we copy from our List to an array because COM doesn't know how to
                // interpret a List reference as an IEnumerable.
                List<PropertyObjectFile> filesToDiff = new List<PropertyObjectFile>(mFilesToDiffFileHolderList.Count);
                for (int i = 0; i < mFilesToDiffFileHolderList.Count; ++i)
                {
                    filesToDiff.Add(mFilesToDiffFileHolderList[i].FileObject);
                }

                // Call the DotNet interop to kick off comparing the objects
                try
                {
                    mFileDiffer = new FileDiffer();
                    // Only the ignore bits (mask 0xFF0) are kept; e.g. FilterOptions 0x1234 gives
                    // 0x230. UpdateToolStripLabels shows the ignored-change legend only when this
                    // is nonzero.
                    mFileDifferPrevBuildIgnoreFlag = (mDifferSettingsFile.FilterOptions & kFilter_BuildFlagMask);

                    // DiffFiles only starts the work; completion is detected by polling IsComplete
                    // on the timer tick.
                    mFileDiffer.DiffFiles(filesToDiff.ToArray(), mDifferOptions, mDifferSettingsFile.FilterOptions);

                    OnInitialNumberOfPropertiesToDiff(new EventArgs());
                    // The timer interval is 500 ms, so progress updates and the completion check
                    // happen about twice a second.
                    mGetProcessedPropertiesCountTimer.Enabled = true;

                    mFiltersControl.UpdateControls();
                }
                catch (Exception ex)
                {
                    // On failure the cancelled flag is set so no half-built merged file is shown,
                    // and the file list is dropped so a rediff cannot reuse it.
                    mDiffCancelled = true;
                    MiscUtil.DisplayException(mEngine, App.MessageBoxCaption, ex);
                    mFilesToDiffFileHolderList = null;
                    mFileDiffer = null;
                    OnCancelDiffing(new EventArgs());
                    RefreshViews(false);
                    // EndDiffing follows CancelDiffing so a listener always sees an end event,
                    // also after a failure.
                    OnEndDiffing(new EventArgs());
                }
            }
            else
            {
                // With no files, EndDiffing is still raised so a listener waiting on the diff is
                // released.
                OnEndDiffing(new EventArgs());
            }
        }

        // Check to see if the fileDiffer is complete, if not update the controls progress information.
        // If we are complete then do the final steps (display, build merge file).
        private void mGetProcessedPropertiesCountTimer_Tick(object sender, EventArgs e)
        {
            OnUpdateNumberOfPropertiesProcessed(new EventArgs());

            // Check and see if diffing is complete
            if (mFileDiffer.IsComplete(false, false))
            {
                // Stop polling for updates about property and subproperty compare operations.
                mGetProcessedPropertiesCountTimer.Enabled = false;
                // A second progress event after stopping the timer reports the final processed
                // count, since the first one may have read a count from before completion.
                OnUpdateNumberOfPropertiesProcessed(new EventArgs());

                if (!mDiffCancelled)
                {
                    // The Diff thread leaves the merged file opened, so we only
                    // need to get the reference to the file.
                    PropertyObjectFile mergedFile = mFileDiffer.MergedFile;

                    if (mergedFile != null)
                    {
                        // We mark the merge file as modified right away since it was
                        // computed by the software and does not reflect user's saved
                        // work.
                        bool markMergedFileAsModified = true;

                        // The last argument is true only for a two-way diff, so the merged holder
                        // knows whether a base file was involved.
                        mMergedFileHolder = new DifferFileHolder(mApp, null, mergedFile, markMergedFileAsModified, NumberOfFilesDiffed == 2);
                        // The change count is recorded after the holder is built, so later edits
                        // are measured against the computed merge rather than an empty file.
                        mMergedFileHolder.RecordChangeCountAfterLoadingFiles();
                    }

                    // Our diff operation was not cancelled so there is a
                    // difference tree generated inside of mDifferencesControl
                    // that we want to display to the user in the dialog.
                    mFilesControl.RootDiff = mFileDiffer.RootDifference;
                    mDifferencesInTypes = mFileDiffer.DifferencesInTypes;

                    // AutoUpdate batches the panel changes so that setting the root and restoring
                    // expansion and selection repaint only once.
                    using (new DragonNet.WndPropertyPanel.AutoUpdate(mDifferencesControl.DifferencesPropertyPanel))
                    {
                        mDifferencesControl.SetRootDiff(mFileDiffer.RootDifference, true, mDifferSettingsFile);
                        // Expansion is restored before selection, so a selected row that sits
                        // inside a collapsed node is already visible when it is reselected.
                        mDifferencesControl.RestoreExpandedState(mExpansionSelectionState.mExpansionState);
                        mDifferencesControl.RestoreSelectionState(mExpansionSelectionState.mSelectionState);
                    }
                }
                else
                {
                    // Cancelled so we clear the member variable
                    // that references the diff tree.
                    // This is because we don't want to display
                    // half-way finished results.
                    mFilesToDiffFileHolderList = null;
                    // Dropping the reference without FinalReleaseComObject leaves the COM object
                    // to the garbage collector; ClearDifferencesInfo on the next diff does not see
                    // it.
                    mFileDiffer = null;
                    OnCancelDiffing(new EventArgs());
                }

                // Update Save tool button name.
                if (mMergedFileHolder != null)
                {
                    mSaveFileChangesToolButton.Text = mTranslator.Translate("SAVE_MERGE_FILE");
                    mSaveFileChangesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_UIControls\\file_save.ico"];
                }
                else
                {
                    mSaveFileChangesToolButton.Text = mTranslator.Translate("SAVE_MODIFIED_FILES");
                    mSaveFileChangesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_UIControls\\file_save_all.ico"];
                }

                // Update the fileList to display the contents of the
                // compared files. The difference tree is also supplied
                // in order for the filesListCell's to shade the text.
                mFilesControl.SetFileInfo(mFilesToDiffFileHolderList, mDifferSettingsFile);

                OnEndDiffing(new EventArgs());

                // RefreshViews runs after SetFileInfo and OnEndDiffing so the toolbar state
                // reflects the new tree, or the cleared state after a cancel.
                RefreshViews(false);

                // Mark the newly created merge file as modified.
                if (!mDiffCancelled && mMergedFileHolder != null)
                {
                    // This runs after RefreshViews so the modified indicator on the merged file's
                    // column is not overwritten by the refresh.
                    MarkAsModified(DifferSourceFiles.DifferSourceFileMerge);
                }
            }
        }

        // This i a handy public entry point to a protected override so we can 
        // make the call from outside the class.
        public void HandleKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        #endregion


        #region Protected Methods

        // Overriden OnKeyDown function which allows the control to respond to CTRL keydown combinations.
        // A key taken as a shortcut goes no further (SuppressKeyPress also marks it handled): not to the focused grid.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Differences and conflicts are computed once, before the key is matched, so each
            // shortcut is checked against the current tree.
            bool differencesExist = (FileDiffer == null) ? false : FileDiffer.RootDifference.ChildrenHaveIndividualDifferences;
            bool conflictsExist = NumberOfConflicts > 0;

            // Ctrl+Shift combinations are tested first; otherwise the Ctrl-only branch would catch
            // them, because e.Control is also true.
            if (e.Shift && e.Control)
            {
                using (new AutoWaitCursor())
                {
                    if (differencesExist)
                    {
                        if (e.KeyCode == Keys.P)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindPreviousDifference(true);
                        }
                        else if (e.KeyCode == Keys.N)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindNextDifference(true);
                        }
                        else if (e.KeyCode == Keys.O)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindNextDifference(false);
                        }
                        else if (e.KeyCode == Keys.B)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindPreviousDifference(false);
                        }
                    }
                    if (conflictsExist)
                    {
                        if (e.KeyCode == Keys.C)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindNextConflict();
                        }
                        else if (e.KeyCode == Keys.R)
                        {
                            e.SuppressKeyPress = true;
                            mDifferencesControl.FindPreviuosConflict();
                        }
                    }
                    // Responding to this shortcut is identical to the 
                    // file toolbar strip button "Reload" and "diff" 
                    // the differences (not merge file).
                    if (e.KeyCode == Keys.D)
                    {
                        // Ctrl+Shift+D rediffs even when there are no differences, because it is
                        // outside the differencesExist check.
                        e.SuppressKeyPress = true;
                        ReDiffFiles(true);
                    }
                }
            }
            else if (e.Control)
            {
                // Open New source files
                if (e.KeyCode == Keys.O)
                {
                    // Ctrl+O opens files; Ctrl+Shift+O is the step-over next-difference shortcut
                    // handled above.
                    e.SuppressKeyPress = true;
                    OpenNewFiles(false);
                }
                else if (e.KeyCode == Keys.S)
                {
                    e.SuppressKeyPress = true;
                    SaveModifiedFiles();
                }
                else if (e.KeyCode == Keys.R && mFileDiffer != null)
                {
                    // This calls GenerateReport with its default empty path, so the options dialog
                    // is shown.
                    e.SuppressKeyPress = true;
                    GenerateReport();
                }

                // Open the options dialog.
                else if (e.KeyCode == Keys.P)
                {
                    e.SuppressKeyPress = true;
                    DisplayOptionsDialog();
                }
            }
            else if (differencesExist)
            {
                // Given the way the short cut works on the toolstrip button, we cannot use { Keys.Shift, Keys.F7 }
                // hence we simply check Shift manually and respond to the KeyEventArgs.
                if (e.KeyCode == Keys.F8)
                {
                    // Plain F8/F7 step into children; the modifier branches above are tested
                    // first.
                    e.SuppressKeyPress = true;
                    mDifferencesControl.FindNextDifference(true);
                }
                else if (e.KeyCode == Keys.F7)
                {
                    e.SuppressKeyPress = true;
                    mDifferencesControl.FindPreviousDifference(true);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Base function
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                // The saved splitter position is applied at load, not in InitializeControl, once
                // the control's layout exists; in design mode there is no settings file.
                mDiffsAndFilterSplitContainer.SplitterDistance = mDifferSettingsFile.DiffsAndFilterSplitterPosition;
            }

        }
        #endregion


        #region Private ControlEvent Handling
        // This function is used to track when a selection change occurs, in the DifferencesControl (differences hierarchy)
        // and then updates the toolbar state.
        private void mDifferencesControl_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e != null)
            {
                // -1 means no row is selected, so the under-item commands have nothing to act on.
                mExpandAllUnderItemToolButton.Enabled = (e.LastRowChanged != -1);
                mCollapseAllUnderItemToolButton.Enabled = (e.LastRowChanged != -1);
            }
        }

        // This function responds to the openFileDlgButton press event and launches the open file GUI for the user.
        private void mOpenFileDlgToolButton_Click(object sender, EventArgs e)
        {
            OpenNewFiles(false);
        }

        // This function responds to the mDiffFilesToolButton button press event and launches the rediff GUI for the user.
        private void mDiffFilesToolButton_Click(object sender, EventArgs e)
        {
            ReDiffFiles(true);
        }

        // This function responds to the mSwitchSidesToolButton button press event and launches the sideSwap.
        private void mSwitchSidesToolButton_Click(object sender, EventArgs e)
        {
            SwitchSides();
        }

        // This function responds to the hideFileToolButton button press event and shows/hides the
        // FileListControl (blue pain at the top of the File Differ Dialog), by collapsing the splitter pane.
        private void mHideFileToolButton_Click(object sender, EventArgs e)
        {
            HideShowFiles();
        }

        // This function responds to the mHideFiltersToolButton button press event and shows/hides the
        // FiltersControl (right side of the File Differ Dialog), by collapsing the splitter pane.
        private void mHideFiltersToolButton_Click(object sender, EventArgs e)
        {
            HideShowFilters();
        }

        // This function responds to the mSaveFileChangesToolButton button
        // press event and saves the difference tree and merge file.
        private void mSaveFileChangesToolButton_Click(object sender, EventArgs e)
        {
            SaveModifiedFiles();
        }

        // This function responds to the mGenerateReportToolButton button press event.
        private void mGenerateReportToolButton_Click(object sender, EventArgs e)
        {
            GenerateReport("");
        }

        // This function responds to the mExpandAllToolButton button press event.
        private void mExpandAllToolButton_Click(object sender, EventArgs e)
        {
            ExpandAll();
        }

        // This function responds to the mCollapseAllToolButton button press event.
        private void mCollapseAllToolButton_Click(object sender, EventArgs e)
        {
            CollapseAll();
        }

        // This function responds to the mCollapseAllUnderItemToolButton button press event.
        private void mCollapseAllUnderItemToolButton_Click(object sender, EventArgs e)
        {
            CollapseAllUnderSelectedItem();
        }

        // This function responds to the mExpandAllUnderItemToolButton button press event.
        private void mExpandAllUnderItemToolButton_Click(object sender, EventArgs e)
        {
            ExpandAllUnderSelectedItem();
        }

        // This function handles the up arrow without the blue  mFindPreviousToolButton.Image
        // and forces the search to go through collapsed nodes.
        private void mFindPreviousOverToolButton_Click(object sender, EventArgs e)
        {
            FindPreviousDifference(false);
        }

        // This function handles the up arrow with the blue mFindPreviousToolButton.Image
        // and stops on collapsed nodes.
        private void mFindPreviousToolButton_Click(object sender, EventArgs e)
        {
            FindPreviousDifference(true);
        }

        // This function handles the down arrow with the blue mFindNextToolButton.Image
        // and stops on collapsed nodes.
        private void mFindNextToolButton_Click(object sender, EventArgs e)
        {
            FindNextDifference(true);
        }

        // This function handles the down arrow without the blue mFindNextToolButton.Image
        // and forces the search to go through collapsed nodes.
        private void mFindNextOverToolButton_Click(object sender, EventArgs e)
        {
            FindNextDifference(false);
        }

        // This function handles the up red arrow which searches for CONFLICTING_CHANGE.
        private void mFindPreviousConflictToolButton_Click(object sender, EventArgs e)
        {
            FindPreviuosConflict();
        }

        // This function responds to the down red arrow which searches for CONFLICTING_CHANGE.
        private void mFindNextConflictToolButton_Click(object sender, EventArgs e)
        {
            FindNextConflict();
        }

        // This function responds to the Display Options dialog buttons press event.
        private void mOptionsToolButton_Click(object sender, EventArgs e)
        {
            DisplayOptionsDialog();
        }
        #endregion
        #endregion


        #region Generic Helpers

        // Toggle and set the button state for the Filters.
        public void HideShowFilters()
        {
            // Toggle Collapsed State
            mDiffsAndFilterSplitContainer.Panel2Collapsed = !mDiffsAndFilterSplitContainer.Panel2Collapsed;
            // The saved setting follows the new panel state, so InitializeControl toggles from the
            // designer default (shown) only when the saved value is false.
            mDifferSettingsFile.ShowFilters = !mDiffsAndFilterSplitContainer.Panel2Collapsed;

            // Update label on show/hide the Filters panel
            if (mDiffsAndFilterSplitContainer.Panel2Collapsed)
            {
                mHideFiltersToolButton.Text = mTranslator.Translate("SHOW_FILTERS");
                mHideFiltersToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\ShowFilters.ico"];
                mHideFiltersToolButton.Checked = false;
            }
            else
            {
                mHideFiltersToolButton.Text = mTranslator.Translate("HIDE_FILTERS");
                mHideFiltersToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\HideFilters.ico"];
                mHideFiltersToolButton.Checked = true;
            }
        }

        // Toggle and set the button state for the Files.
        public void HideShowFiles()
        {
            // Toggle Collapsed State
            mFilesAndDiffsSplitContainer.Panel1Collapsed = !mFilesAndDiffsSplitContainer.Panel1Collapsed;
            mDifferSettingsFile.ShowFiles = !mFilesAndDiffsSplitContainer.Panel1Collapsed;

            // Update label on show/hide the File list panel
            if (mFilesAndDiffsSplitContainer.Panel1Collapsed)
            {
                mHideFilesToolButton.Text = mTranslator.Translate("SHOW_FILE_LIST");
                mHideFilesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\ShowFiles.ico"];
                mHideFilesToolButton.Checked = false;
            }
            else
            {
                mHideFilesToolButton.Text = mTranslator.Translate("HIDE_FILE_LIST");
                mHideFilesToolButton.Image = NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_FileDiffer\\HideFiles.ico"];
                mHideFilesToolButton.Checked = true;
            }

        }

        public bool ShowingFiles
        {
            get { return !mFilesAndDiffsSplitContainer.Panel1Collapsed; }
        }

        public bool ShowingFilters
        {
            get { return !mDiffsAndFilterSplitContainer.Panel2Collapsed; }
        }

        // Function and event handler to move the difference hierarchy selection backwards to next differenced item.
        public void FindPreviousDifference(bool searchChildren)
        {
            using (new AutoWaitCursor())
            {
                mDifferencesControl.FindPreviousDifference(searchChildren);
            }
        }

        // Function and event handler to move the difference hierarchy selection forwards to next differenced item.
        public void FindNextDifference(bool searchChildren)
        {
            using (new AutoWaitCursor())
            {
                mDifferencesControl.FindNextDifference(searchChildren);
            }
        }

        // Function and event handler to move the difference hierarchy selection backwards to next conflicted item.
        public void FindPreviuosConflict()
        {
            using (new AutoWaitCursor())
            {
                mDifferencesControl.FindPreviuosConflict();
            }
        }

        // Function and event handler to move the difference hierarchy selection forwards to next conflicted item.
        public void FindNextConflict()
        {
            using (new AutoWaitCursor())
            {
                mDifferencesControl.FindNextConflict();
            }
        }

        // Function to expand all differences hierarchy
        public void ExpandAll()
        {
            mDifferencesControl.ExpandAll();
        }

        // Function to collapse all differences hierarchy
        public void CollapseAll()
        {
            mDifferencesControl.CollapseAll();
        }

        // Function to expand all differences under the selected difference hierarchy node
        public void ExpandAllUnderSelectedItem()
        {
            mDifferencesControl.ExpandCollapseAllUnderSelectedItem(true);
        }

        // Function to collapse all differences under the selected difference hierarchy node
        public void CollapseAllUnderSelectedItem()
        {
            mDifferencesControl.ExpandCollapseAllUnderSelectedItem(false);
        }

        // Function to recompare the input files or re-differentiate the current difference trees
        // and merge file from the previous source files, based on the current UI options.
        public void ReDiffFiles(bool promptToOverrideMergedFile)
        {
            // A prompt is needed only for three-way merges, where rediffing throws away the user's
            // merged-file edits.
            if ((NumberOfFilesDiffed > 2) && promptToOverrideMergedFile)
            {
                // Ask the user if they want to override their merge file information.
                string promptString = Translator.Translate("REDIFFING_FILES_WILL_RECREATE_MERGE_FILE");

                // The default button is No, so Enter keeps the current merge.
                if (MessageBox.Show(promptString, App.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }
            }

            // If the parent control is handling differencing, we dont want to do it ourselves, rather
            // we inform the parent control that we want to kick off Diffing, this is clean because we
            // listen for parent control handling diffing button events, rather than kicking off diffing
            // directly from here. This allows the user to easily customize the look of the diffing button
            // with a caption/text etc, and generally decouple it to make customization/integration easier.
            if (ParentControlHandlesDiffingToolButton)
            {
                OnRediffFiles(new EventArgs());
            }
            else
            {
                // Passing null rediffs the cached file list with the current options.
                DiffFiles(null);
            }
        }

        // Moves the first file to the end of the file list and rediffs the files.
        public void SwitchSides()
        {
            // Throws when no files are loaded; the button is enabled only for two-file diffs,
            // where the rotation swaps the two files.
            DifferFileHolder holder = mFilesToDiffFileHolderList[0];
            mFilesToDiffFileHolderList.RemoveAt(0);
            mFilesToDiffFileHolderList.Add(holder);

            // No prompt is passed, because the two-file case has no merge file to lose.
            ReDiffFiles(false);
        }

        // This function is a modal showing of the differ Options dialog.
        public void DisplayOptionsDialog()
        {
            // We capture these on entry so that we can tell if the
            // user's Change affected a diff re-generation.
            bool treatFirstFileAsBase = mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay;
            bool stepLoadIDsMustMatch = mDifferSettingsFile.RequireStepIdsToMatch;
            bool automaticTypeMerging = mDifferSettingsFile.AutomaticTypeMerging;
            bool loadTypePalettes = mDifferSettingsFile.LoadTypePalettes;
            bool loadProcessModel = mDifferSettingsFile.LoadProcessModel;
            bool showRawPropertyNames = mDifferSettingsFile.ShowRawPropertyNames;
            AllowAutomaticTypeConflictResolutionOptions allowAutoTypeConflictResOption = mDifferSettingsFile.AllowAutoTypeConflictResolveOption;

            // Bring up the Dialog
            using (DifferOptionsForm differOptionsDlg = new DifferOptionsForm(mEngine, mDifferSettingsFile, 0))
            {
                if (differOptionsDlg.ShowDialog() == DialogResult.OK)
                {
                    if (differOptionsDlg.FileBackgroundColorModified)
                    {
                        mFilesControl.RefreshFileBackgroundColor();
                        mDifferencesControl.Refresh();
                    }

                    if (NumberOfFilesDiffed > 0)
                    {
                        // Any of the type merging options are changed that requires both files to be reloaded.
                        if ((automaticTypeMerging != mDifferSettingsFile.AutomaticTypeMerging) ||
                            (mDifferSettingsFile.AutomaticTypeMerging &&
                             ((loadTypePalettes != mDifferSettingsFile.LoadTypePalettes) ||
                              (loadProcessModel != mDifferSettingsFile.LoadProcessModel) ||
                              (allowAutoTypeConflictResOption != mDifferSettingsFile.AllowAutoTypeConflictResolveOption))))
                        {
                            // Files will need to be re-opened.
                            // Ask the user if that is OK.
                            if (NumberOfFilesDiffed > 2)
                            {
                                // Ask the user if they want to override their merge file information.
                                string promptString = Translator.Translate("APPLYING_OPTIONS_REQUIRES_REOPENING_FILES");

                                if (MessageBox.Show(promptString, App.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                                {
                                    // Declining returns before the raw-name refresh as well, so
                                    // that setting waits for the next change to take effect.
                                    return;
                                }
                            }

                            OpenNewFiles(true);
                        }
                        else if ((stepLoadIDsMustMatch != mDifferSettingsFile.RequireStepIdsToMatch) ||
                                 (((treatFirstFileAsBase != mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay) && (NumberOfFilesDiffed == 2))))
                        {
                            // Only the DiffEngine-related options are changed.

                            if (NumberOfFilesDiffed > 2)
                            {
                                // Ask the user if they want to override their merge file information.
                                string promptString = Translator.Translate("APPLYING_OPTIONS_WILL_RECREATE_MERGE_FILE");

                                if (MessageBox.Show(promptString, App.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                                {
                                    return;
                                }
                            }

                            ReDiffFiles(false);
                        }

                        // Display-name changes need only a breadcrumb refresh, not a rediff.
                        if (showRawPropertyNames != mDifferSettingsFile.ShowRawPropertyNames)
                        {
                            mDifferencesControl.RefreshBreadCrumbFlowLayoutPanel();
                        }
                    }
                }
            }
        }


        // function to generate a report of the diff trees for each file and the merge file
        // and save it to the specified path.
        public void GenerateReport(string reportPath = "")
        {
            // A diff of more than two files includes the base file and the merged file in the report.
            bool hasMergedFileBeenModified = NumberOfFilesDiffed > 2;

            using (DifferReportOptionsForm differReportOptionsDlg = new DifferReportOptionsForm(mEngine, Translator, hasMergedFileBeenModified, DifferSettingsFile))
            {
                // A caller-given path skips the dialog; a cancelled dialog leaves the path empty
                // and nothing is generated.
                if (reportPath == string.Empty && differReportOptionsDlg.ShowDialog() == DialogResult.OK)
                {
                    reportPath = differReportOptionsDlg.ReportPath;
                }

                if (reportPath != string.Empty)
                {
                    string colorName;
                    PropertyObject reportOptions = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);

                    // IncludeValuesInPropertyNames
                    reportOptions.SetValBoolean("IncludeValuesInPropertyNames", (int)PropertyOptions.PropOption_InsertIfMissing, DifferSettingsFile.IncludeValuesInPropertyNames);

                    // ShowDisplayNames
                    reportOptions.SetValBoolean("ShowDisplayNames", (int)PropertyOptions.PropOption_InsertIfMissing, !(ShowRawPropertyNames));

                    // Comment
                    reportOptions.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.ReportComments);

                    // Files
                    PropertyObject files = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
                    int filesIndex = 0;

                    // Check whether we are comparing 2 files or 3(2 original + Merge) according to this we will populate the struct that will be sent as a parameter to the report generating function
                    if (!hasMergedFileBeenModified)
                    {
                        // Base
                        PropertyObject baseSource = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        // With the first file as the base it is shown white, as in the three-way
                        // case; otherwise it takes File1's colour.
                        Color backgroundColor = Color.White;
                        if (!DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                        {
                            backgroundColor = mFilesControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileFirst);
                        }

                        // The colour is written as #RRGGBB, e.g. R=255, G=128, B=0 gives
                        // "#FF8000".
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);

                        baseSource.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileFirst));
                        baseSource.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        baseSource.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.File1Comments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, baseSource);

                        // Source1
                        PropertyObject source1 = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        backgroundColor = mFilesControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileSecond);
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);
                        source1.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileSecond));
                        source1.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        source1.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.File2Comments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, source1);
                    }
                    else
                    {
                        // Base
                        PropertyObject baseSource = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        Color backgroundColor = Color.White;
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);

                        baseSource.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileBase));
                        baseSource.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        baseSource.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.BaseFileComments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, baseSource);

                        // Source1
                        PropertyObject source1 = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        backgroundColor = mFilesControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileFirst);
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);
                        source1.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileFirst));
                        source1.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        source1.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.File1Comments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, source1);

                        // Source2
                        PropertyObject source2 = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        backgroundColor = mFilesControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileSecond);
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);
                        source2.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileSecond));
                        source2.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        source2.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.File2Comments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, source2);

                        // Merge
                        PropertyObject mergedSource = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                        backgroundColor = mFilesControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileMerge);
                        colorName = string.Format("#{0:X2}{1:X2}{2:X2}", backgroundColor.R, backgroundColor.G, backgroundColor.B);
                        mergedSource.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, GetFileName(DifferSourceFiles.DifferSourceFileMerge));
                        mergedSource.SetValString("BGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                        mergedSource.SetValString("Comment", (int)PropertyOptions.PropOption_InsertIfMissing, differReportOptionsDlg.MergedFileComments);
                        files.SetPropertyObjectByOffset(filesIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, mergedSource);
                    }

                    // Append the Files property to the reportOptions object
                    reportOptions.SetPropertyObject("Files", (int)PropertyOptions.PropOption_InsertIfMissing, files);

                    // Colors

                    PropertyObject colors = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
                    int subpropertyIndex = 0;

                    // Moved-property entries use the no-changes style, since a move is marked by
                    // an icon rather than a colour.
                    ColorFontStyleCellInfo colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msNoChanges);
                    //Moved Property Difference
                    PropertyObject movedProperty = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    movedProperty.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("MOVED_PROPERTY"));
                    movedProperty.SetValString("ImageID", (int)PropertyOptions.PropOption_InsertIfMissing, "NI_FileDiffer\\NonModifiedMove.ico");
                    movedProperty.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msNoChanges);
                    movedProperty.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    movedProperty.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    movedProperty.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, movedProperty);
                    //Moved Property With Change
                    PropertyObject movedPropertyWithChange = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    movedPropertyWithChange.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("MODIFIED_MOVED_PROPERTY"));
                    movedPropertyWithChange.SetValString("ImageID", (int)PropertyOptions.PropOption_InsertIfMissing, "NI_FileDiffer\\ModifiedMove.ico");
                    movedPropertyWithChange.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msNoChanges);
                    movedPropertyWithChange.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    movedPropertyWithChange.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    movedPropertyWithChange.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, movedPropertyWithChange);
                    //Conflicting Change
                    PropertyObject conflictingChange = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msConflictingDifference);
                    conflictingChange.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("CONFLICTING_CHANGE"));
                    conflictingChange.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msConflictingDifference);
                    // Conflicts are hidden from the report legend in two-way diffs, where they
                    // cannot occur.
                    conflictingChange.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, !hasMergedFileBeenModified);
                    conflictingChange.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    conflictingChange.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, conflictingChange);
                    //Insertion
                    PropertyObject insertion = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msInsertDifference);
                    insertion.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("INSERTION"));
                    insertion.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msInsertDifference);
                    insertion.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    insertion.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    insertion.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, insertion);
                    //Deletion
                    PropertyObject deletion = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msDeleteDifference);
                    deletion.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("DELETION"));
                    deletion.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msDeleteDifference);
                    // This uses the same rule as the deletion status label in
                    // UpdateToolStripLabels.
                    deletion.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, !((NumberOfFilesDiffed > 2) || DifferSettingsFile.TreatFirstFileAsBaseForTwoWay));
                    deletion.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    deletion.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, deletion);
                    //Value Change
                    PropertyObject valueChange = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msValueDifference);
                    valueChange.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("VALUE_CHANGE"));
                    valueChange.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msValueDifference);
                    valueChange.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    valueChange.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    valueChange.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, valueChange);
                    //Ignored Change
                    PropertyObject ignoredChangeProperty = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msIgnoredChange);
                    ignoredChangeProperty.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("IGNORED_CHANGE"));
                    ignoredChangeProperty.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msIgnoredChange);
                    ignoredChangeProperty.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    ignoredChangeProperty.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    ignoredChangeProperty.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, ignoredChangeProperty);
                    //Ignored Insert
                    PropertyObject ignoredInsertProperty = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msIgnoredInsertDifference);
                    ignoredInsertProperty.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("IGNORED_INSERT"));
                    ignoredInsertProperty.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msIgnoredInsertDifference);
                    ignoredInsertProperty.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    ignoredInsertProperty.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    ignoredInsertProperty.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, ignoredInsertProperty);
                    //Ignored Delete
                    PropertyObject ignoredDeleteProperty = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msIgnoredDeleteDifference);
                    ignoredDeleteProperty.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("IGNORED_DELETE"));
                    ignoredDeleteProperty.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msIgnoredDeleteDifference);
                    ignoredDeleteProperty.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    ignoredDeleteProperty.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    ignoredDeleteProperty.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, ignoredDeleteProperty);
                    //Subproperty Differences
                    PropertyObject subpropertyDifferences = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msSubpropertyDifference);
                    subpropertyDifferences.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, mTranslator.Translate("SUBPROPERTIES_DIFFERENCES"));
                    subpropertyDifferences.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msSubpropertyDifference);
                    subpropertyDifferences.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, false);
                    subpropertyDifferences.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, colorFontStyle.FontStyle.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    subpropertyDifferences.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, subpropertyDifferences);
                    //Parent Deleted
                    PropertyObject parentDeleted = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    // This text is not translated, unlike the visible legend entries; the entry is
                    // hidden.
                    parentDeleted.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, "ParentDeleted");
                    parentDeleted.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msParentDeleted);
                    parentDeleted.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    parentDeleted.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, FontStyle.Italic.ToString());
                    // GrayText is a system colour, so the value written depends on the Windows
                    // theme where the report is made.
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", SystemColors.GrayText.R, SystemColors.GrayText.G, SystemColors.GrayText.B);
                    parentDeleted.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, parentDeleted);
                    //Unnamed Step
                    PropertyObject parentDeletedUnnamed = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    parentDeletedUnnamed.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, "UnnameStep");
                    parentDeletedUnnamed.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msChildOrParentOfUnnamedStepDeleted);
                    parentDeletedUnnamed.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    parentDeletedUnnamed.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, FontStyle.Italic.ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", SystemColors.GrayText.R, SystemColors.GrayText.G, SystemColors.GrayText.B);
                    parentDeletedUnnamed.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, parentDeletedUnnamed);
                    //Children of Unnamed Step
                    PropertyObject childOfUnamedStep = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msSubpropertyDifference);
                    childOfUnamedStep.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, "UnnameStepChildren");
                    childOfUnamedStep.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msChildOfUnnamedStep);
                    childOfUnamedStep.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    childOfUnamedStep.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, (colorFontStyle.FontStyle | FontStyle.Italic).ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    childOfUnamedStep.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, childOfUnamedStep);
                    //Unnamed Step Deleted
                    PropertyObject unnamedStepDeleted = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msDeleteDifference);
                    unnamedStepDeleted.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, "UnnameStepDeleted");
                    unnamedStepDeleted.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msUnamedStepDeleted);
                    unnamedStepDeleted.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    unnamedStepDeleted.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, (colorFontStyle.FontStyle | FontStyle.Italic).ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    unnamedStepDeleted.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, unnamedStepDeleted);
                    //Unnamed Step Inserted
                    PropertyObject unnamedStepInserted = (PropertyObject)mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                    colorFontStyle = GetDifferenceColorAndFontStyle(DifferenceTypes.msInsertDifference);
                    unnamedStepInserted.SetValString("LocalizedText", (int)PropertyOptions.PropOption_InsertIfMissing, "UnnameStepInserted");
                    unnamedStepInserted.SetValNumber("DifferenceType", (int)PropertyOptions.PropOption_InsertIfMissing, (double)DifferenceTypes.msUnamedStepInserted);
                    unnamedStepInserted.SetValBoolean("Hidden", (int)PropertyOptions.PropOption_InsertIfMissing, true);
                    unnamedStepInserted.SetValString("FontStyle", (int)PropertyOptions.PropOption_InsertIfMissing, (colorFontStyle.FontStyle | FontStyle.Italic).ToString());
                    colorName = string.Format("#{0:X2}{1:X2}{2:X2}", colorFontStyle.FGColor.R, colorFontStyle.FGColor.G, colorFontStyle.FGColor.B);
                    unnamedStepInserted.SetValString("FGColor", (int)PropertyOptions.PropOption_InsertIfMissing, colorName);
                    colors.SetPropertyObjectByOffset(subpropertyIndex++, (int)PropertyOptions.PropOption_InsertIfMissing, unnamedStepInserted);

                    // Append the colors property to the reportOptions object
                    reportOptions.SetPropertyObject("DifferenceStyles", (int)PropertyOptions.PropOption_InsertIfMissing, colors);

                    using (new AutoWaitCursor())
                    {
                        // mFileDiffer is used without a null check; the report button is enabled
                        // only while a FileDiffer exists.
                        mFileDiffer.GenerateReport(reportPath, reportOptions);

                        if (mDifferSettingsFile.OpenDiffReportAfterGeneratingIt)
                        {
                            mEngine.LaunchExternalViewer(reportPath);
                        }
                    }
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStrip mMainToolStrip;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDifferControl));
            mMainToolStrip = new System.Windows.Forms.ToolStrip();
            this.mOpenFileDlgToolButton = new System.Windows.Forms.ToolStripButton();
            this.mSaveFileChangesToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mDiffFilesToolButton = new System.Windows.Forms.ToolStripButton();
            this.mSwitchSidesToolButton = new System.Windows.Forms.ToolStripButton();
            this.mGenerateReportToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mOptionsToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mHideFilesToolButton = new System.Windows.Forms.ToolStripButton();
            this.mHideFiltersToolButton = new System.Windows.Forms.ToolStripButton();
            this.mStatusStrip = new System.Windows.Forms.StatusStrip();
            this.mRemainingConflictsStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mEnvironmentStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mMovedPropertyStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mModifiedMovedPropertyStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mConflictStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mInsertionStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mDeletionStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mValueChangeStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mIgnoredChangeStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mChangeInSubPropertiesStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mGetProcessedPropertiesCountTimer = new System.Windows.Forms.Timer(this.components);
            this.mFilesAndDiffsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mDiffsAndFilterSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mDifferencesToolStrip = new System.Windows.Forms.ToolStrip();
            this.mCollapseAllToolButton = new System.Windows.Forms.ToolStripButton();
            this.mExpandAllToolButton = new System.Windows.Forms.ToolStripButton();
            this.mCollapseAllUnderItemToolButton = new System.Windows.Forms.ToolStripButton();
            this.mExpandAllUnderItemToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mFindPreviousOverToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFindPreviousToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFindDifferenceToolLabel = new System.Windows.Forms.ToolStripLabel();
            this.mFindNextToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFindNextOverToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFindConflictsToolSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mFindPreviousConflictToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFindConflictToolLabel = new System.Windows.Forms.ToolStripLabel();
            this.mFindNextConflictToolButton = new System.Windows.Forms.ToolStripButton();
            this.mFilesControl = new FileDifferUI.DifferFileLegendControl();
            this.mDifferencesControl = new FileDifferUI.DifferDifferencesControl();
            this.mFiltersControl = new FileDifferUI.DifferFiltersControl();
            mMainToolStrip.SuspendLayout();
            this.mStatusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFilesAndDiffsSplitContainer)).BeginInit();
            this.mFilesAndDiffsSplitContainer.Panel1.SuspendLayout();
            this.mFilesAndDiffsSplitContainer.Panel2.SuspendLayout();
            this.mFilesAndDiffsSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mDiffsAndFilterSplitContainer)).BeginInit();
            this.mDiffsAndFilterSplitContainer.Panel1.SuspendLayout();
            this.mDiffsAndFilterSplitContainer.Panel2.SuspendLayout();
            this.mDiffsAndFilterSplitContainer.SuspendLayout();
            this.mDifferencesToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMainToolStrip
            // 
            mMainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            mMainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mOpenFileDlgToolButton,
            this.mSaveFileChangesToolButton,
            this.toolStripSeparator2,
            this.mDiffFilesToolButton,
            this.mSwitchSidesToolButton,
            this.mGenerateReportToolButton,
            this.toolStripSeparator4,
            this.mOptionsToolButton,
            this.toolStripSeparator5,
            this.mHideFilesToolButton,
            this.mHideFiltersToolButton});
            mMainToolStrip.Location = new System.Drawing.Point(0, 0);
            mMainToolStrip.Name = "mMainToolStrip";
            mMainToolStrip.Size = new System.Drawing.Size(864, 25);
            mMainToolStrip.TabIndex = 1;
            mMainToolStrip.Text = "ToolStrip";
            // 
            // mOpenFileDlgToolButton
            // 
            this.mOpenFileDlgToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mOpenFileDlgToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mOpenFileDlgToolButton.Image")));
            this.mOpenFileDlgToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mOpenFileDlgToolButton.Name = "mOpenFileDlgToolButton";
            this.mOpenFileDlgToolButton.Size = new System.Drawing.Size(23, 22);
            this.mOpenFileDlgToolButton.Text = "OPEN_FILE_DIALOG";
            this.mOpenFileDlgToolButton.Click += new System.EventHandler(this.mOpenFileDlgToolButton_Click);
            // 
            // mSaveFileChangesToolButton
            // 
            this.mSaveFileChangesToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mSaveFileChangesToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mSaveFileChangesToolButton.Image")));
            this.mSaveFileChangesToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mSaveFileChangesToolButton.Name = "mSaveFileChangesToolButton";
            this.mSaveFileChangesToolButton.Size = new System.Drawing.Size(23, 22);
            this.mSaveFileChangesToolButton.Text = "SAVE_MERGE_FILE";
            this.mSaveFileChangesToolButton.Click += new System.EventHandler(this.mSaveFileChangesToolButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // mDiffFilesToolButton
            // 
            this.mDiffFilesToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mDiffFilesToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mDiffFilesToolButton.Image")));
            this.mDiffFilesToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mDiffFilesToolButton.Name = "mDiffFilesToolButton";
            this.mDiffFilesToolButton.Size = new System.Drawing.Size(23, 22);
            this.mDiffFilesToolButton.Text = "REDIFF_SEQUENCE_FILES";
            this.mDiffFilesToolButton.Click += new System.EventHandler(this.mDiffFilesToolButton_Click);
            // 
            // mSwitchSidesToolButton
            // 
            this.mSwitchSidesToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mSwitchSidesToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mSwitchSidesToolButton.Image")));
            this.mSwitchSidesToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mSwitchSidesToolButton.Name = "mSwitchSidesToolButton";
            this.mSwitchSidesToolButton.Size = new System.Drawing.Size(23, 22);
            this.mSwitchSidesToolButton.Text = "SWITCH_SIDES";
            this.mSwitchSidesToolButton.Click += new System.EventHandler(this.mSwitchSidesToolButton_Click);
            // 
            // mGenerateReportToolButton
            // 
            this.mGenerateReportToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mGenerateReportToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mGenerateReportToolButton.Image")));
            this.mGenerateReportToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mGenerateReportToolButton.Name = "mGenerateReportToolButton";
            this.mGenerateReportToolButton.Size = new System.Drawing.Size(23, 22);
            this.mGenerateReportToolButton.Text = "GENERATE_REPORT";
            this.mGenerateReportToolButton.Click += new System.EventHandler(this.mGenerateReportToolButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // mOptionsToolButton
            // 
            this.mOptionsToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mOptionsToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mOptionsToolButton.Image")));
            this.mOptionsToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mOptionsToolButton.Name = "mOptionsToolButton";
            this.mOptionsToolButton.Size = new System.Drawing.Size(23, 22);
            this.mOptionsToolButton.Text = "OPTIONS";
            this.mOptionsToolButton.Click += new System.EventHandler(this.mOptionsToolButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // mHideFilesToolButton
            // 
            this.mHideFilesToolButton.Checked = true;
            this.mHideFilesToolButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mHideFilesToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mHideFilesToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mHideFilesToolButton.Image")));
            this.mHideFilesToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mHideFilesToolButton.Name = "mHideFilesToolButton";
            this.mHideFilesToolButton.Size = new System.Drawing.Size(23, 22);
            this.mHideFilesToolButton.Text = "HIDE_FILES";
            this.mHideFilesToolButton.Click += new System.EventHandler(this.mHideFileToolButton_Click);
            // 
            // mHideFiltersToolButton
            // 
            this.mHideFiltersToolButton.Checked = true;
            this.mHideFiltersToolButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mHideFiltersToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mHideFiltersToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mHideFiltersToolButton.Image")));
            this.mHideFiltersToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mHideFiltersToolButton.Name = "mHideFiltersToolButton";
            this.mHideFiltersToolButton.Size = new System.Drawing.Size(23, 22);
            this.mHideFiltersToolButton.Text = "HIDE_FILTERS";
            this.mHideFiltersToolButton.Click += new System.EventHandler(this.mHideFiltersToolButton_Click);
            // 
            // mStatusStrip
            // 
            this.mStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mRemainingConflictsStripLabel,
            this.mEnvironmentStatusLabel,
            this.mMovedPropertyStripLabel,
            this.mModifiedMovedPropertyStripLabel,
            this.mConflictStripLabel,
            this.mInsertionStripLabel,
            this.mDeletionStripLabel,
            this.mValueChangeStripLabel,
            this.mIgnoredChangeStripLabel,
            this.mChangeInSubPropertiesStripLabel});
            this.mStatusStrip.Location = new System.Drawing.Point(0, 541);
            this.mStatusStrip.Name = "mStatusStrip";
            this.mStatusStrip.ShowItemToolTips = true;
            this.mStatusStrip.Size = new System.Drawing.Size(864, 24);
            this.mStatusStrip.TabIndex = 0;
            this.mStatusStrip.Text = "StatusStrip";
            // 
            // mRemainingConflictsStripLabel
            // 
            this.mRemainingConflictsStripLabel.Name = "mRemainingConflictsStripLabel";
            this.mRemainingConflictsStripLabel.Size = new System.Drawing.Size(151, 19);
            this.mRemainingConflictsStripLabel.Spring = true;
            this.mRemainingConflictsStripLabel.Text = "REMAINING";
            this.mRemainingConflictsStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mEnvironmentStatusLabel
            // 
            this.mEnvironmentStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mEnvironmentStatusLabel.Name = "mEnvironmentStatusLabel";
            this.mEnvironmentStatusLabel.Size = new System.Drawing.Size(94, 19);
            this.mEnvironmentStatusLabel.Text = "ENVIRONMENT";
            // 
            // mMovedPropertyStripLabel
            // 
            this.mMovedPropertyStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mMovedPropertyStripLabel.Name = "mMovedPropertyStripLabel";
            this.mMovedPropertyStripLabel.Size = new System.Drawing.Size(114, 19);
            this.mMovedPropertyStripLabel.Text = "MOVED_PROPERTY";
            // 
            // mModifiedMovedPropertyStripLabel
            // 
            this.mModifiedMovedPropertyStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mModifiedMovedPropertyStripLabel.Name = "mModifiedMovedPropertyStripLabel";
            this.mModifiedMovedPropertyStripLabel.Size = new System.Drawing.Size(173, 19);
            this.mModifiedMovedPropertyStripLabel.Text = "MODIFIED_MOVED_PROPERTY";
            // 
            // mConflictStripLabel
            // 
            this.mConflictStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mConflictStripLabel.Name = "mConflictStripLabel";
            this.mConflictStripLabel.Size = new System.Drawing.Size(73, 19);
            this.mConflictStripLabel.Text = "CONFLICTS";
            // 
            // mInsertionStripLabel
            // 
            this.mInsertionStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mInsertionStripLabel.Name = "mInsertionStripLabel";
            this.mInsertionStripLabel.Size = new System.Drawing.Size(76, 19);
            this.mInsertionStripLabel.Text = "INSERTIONS";
            // 
            // mDeletionStripLabel
            // 
            this.mDeletionStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mDeletionStripLabel.Name = "mDeletionStripLabel";
            this.mDeletionStripLabel.Size = new System.Drawing.Size(71, 19);
            this.mDeletionStripLabel.Text = "DELETIONS";
            // 
            // mValueChangeStripLabel
            // 
            this.mValueChangeStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mValueChangeStripLabel.Name = "mValueChangeStripLabel";
            this.mValueChangeStripLabel.Size = new System.Drawing.Size(97, 19);
            this.mValueChangeStripLabel.Text = "VALUE CHANGE";
            // 
            // mIgnoredChangeStripLabel
            // 
            this.mIgnoredChangeStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mIgnoredChangeStripLabel.Name = "mIgnoredChangeStripLabel";
            this.mIgnoredChangeStripLabel.Size = new System.Drawing.Size(114, 19);
            this.mIgnoredChangeStripLabel.Text = "IGNORED_CHANGE";
            // 
            // mChangeInSubPropertiesStripLabel
            // 
            this.mChangeInSubPropertiesStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.mChangeInSubPropertiesStripLabel.Name = "mChangeInSubPropertiesStripLabel";
            this.mChangeInSubPropertiesStripLabel.Size = new System.Drawing.Size(163, 19);
            this.mChangeInSubPropertiesStripLabel.Text = "CHANGE IN SUBPROPERTIES";
            // 
            // mGetProcessedPropertiesCountTimer
            // 
            this.mGetProcessedPropertiesCountTimer.Interval = 500;
            this.mGetProcessedPropertiesCountTimer.Tick += new System.EventHandler(this.mGetProcessedPropertiesCountTimer_Tick);
            // 
            // mFilesAndDiffsSplitContainer
            // 
            this.mFilesAndDiffsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFilesAndDiffsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mFilesAndDiffsSplitContainer.IsSplitterFixed = true;
            this.mFilesAndDiffsSplitContainer.Location = new System.Drawing.Point(0, 25);
            this.mFilesAndDiffsSplitContainer.Name = "mFilesAndDiffsSplitContainer";
            this.mFilesAndDiffsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mFilesAndDiffsSplitContainer.Panel1
            // 
            this.mFilesAndDiffsSplitContainer.Panel1.Controls.Add(this.mFilesControl);
            // 
            // mFilesAndDiffsSplitContainer.Panel2
            // 
            this.mFilesAndDiffsSplitContainer.Panel2.Controls.Add(this.mDiffsAndFilterSplitContainer);
            this.mFilesAndDiffsSplitContainer.Panel2.Controls.Add(this.mDifferencesToolStrip);
            this.mFilesAndDiffsSplitContainer.Size = new System.Drawing.Size(864, 516);
            this.mFilesAndDiffsSplitContainer.SplitterDistance = 143;
            this.mFilesAndDiffsSplitContainer.TabIndex = 2;
            // 
            // mDiffsAndFilterSplitContainer
            // 
            this.mDiffsAndFilterSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mDiffsAndFilterSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.mDiffsAndFilterSplitContainer.Location = new System.Drawing.Point(0, 25);
            this.mDiffsAndFilterSplitContainer.Name = "mDiffsAndFilterSplitContainer";
            // 
            // mDiffsAndFilterSplitContainer.Panel1
            // 
            this.mDiffsAndFilterSplitContainer.Panel1.Controls.Add(this.mDifferencesControl);
            // 
            // mDiffsAndFilterSplitContainer.Panel2
            // 
            this.mDiffsAndFilterSplitContainer.Panel2.Controls.Add(this.mFiltersControl);
            this.mDiffsAndFilterSplitContainer.Size = new System.Drawing.Size(864, 344);
            this.mDiffsAndFilterSplitContainer.SplitterDistance = 600;
            this.mDiffsAndFilterSplitContainer.TabIndex = 1;
            // 
            // mDifferencesToolStrip
            // 
            this.mDifferencesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mDifferencesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mCollapseAllToolButton,
            this.mExpandAllToolButton,
            this.mCollapseAllUnderItemToolButton,
            this.mExpandAllUnderItemToolButton,
            this.toolStripSeparator1,
            this.mFindPreviousOverToolButton,
            this.mFindPreviousToolButton,
            this.mFindDifferenceToolLabel,
            this.mFindNextToolButton,
            this.mFindNextOverToolButton,
            this.mFindConflictsToolSeparator,
            this.mFindPreviousConflictToolButton,
            this.mFindConflictToolLabel,
            this.mFindNextConflictToolButton});
            this.mDifferencesToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mDifferencesToolStrip.Name = "mDifferencesToolStrip";
            this.mDifferencesToolStrip.Size = new System.Drawing.Size(864, 25);
            this.mDifferencesToolStrip.TabIndex = 0;
            this.mDifferencesToolStrip.Text = "toolStrip1";
            // 
            // mCollapseAllToolButton
            // 
            this.mCollapseAllToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mCollapseAllToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mCollapseAllToolButton.Image")));
            this.mCollapseAllToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mCollapseAllToolButton.Name = "mCollapseAllToolButton";
            this.mCollapseAllToolButton.Size = new System.Drawing.Size(23, 22);
            this.mCollapseAllToolButton.Text = "COLLAPSE_ALL";
            this.mCollapseAllToolButton.Click += new System.EventHandler(this.mCollapseAllToolButton_Click);
            // 
            // mExpandAllToolButton
            // 
            this.mExpandAllToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mExpandAllToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mExpandAllToolButton.Image")));
            this.mExpandAllToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mExpandAllToolButton.Name = "mExpandAllToolButton";
            this.mExpandAllToolButton.Size = new System.Drawing.Size(23, 22);
            this.mExpandAllToolButton.Text = "EXPAND_ALL";
            this.mExpandAllToolButton.Click += new System.EventHandler(this.mExpandAllToolButton_Click);
            // 
            // mCollapseAllUnderItemToolButton
            // 
            this.mCollapseAllUnderItemToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mCollapseAllUnderItemToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mCollapseAllUnderItemToolButton.Image")));
            this.mCollapseAllUnderItemToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mCollapseAllUnderItemToolButton.Name = "mCollapseAllUnderItemToolButton";
            this.mCollapseAllUnderItemToolButton.Size = new System.Drawing.Size(23, 22);
            this.mCollapseAllUnderItemToolButton.Text = "COLLAPSE_ALL_UNDER_SELECTED_ITEM";
            this.mCollapseAllUnderItemToolButton.Click += new System.EventHandler(this.mCollapseAllUnderItemToolButton_Click);
            // 
            // mExpandAllUnderItemToolButton
            // 
            this.mExpandAllUnderItemToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mExpandAllUnderItemToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mExpandAllUnderItemToolButton.Image")));
            this.mExpandAllUnderItemToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mExpandAllUnderItemToolButton.Name = "mExpandAllUnderItemToolButton";
            this.mExpandAllUnderItemToolButton.Size = new System.Drawing.Size(23, 22);
            this.mExpandAllUnderItemToolButton.Text = "EXPAND_ALL_UNDER_SELECTED_ITEM";
            this.mExpandAllUnderItemToolButton.Click += new System.EventHandler(this.mExpandAllUnderItemToolButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // mFindPreviousOverToolButton
            // 
            this.mFindPreviousOverToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindPreviousOverToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindPreviousOverToolButton.Image")));
            this.mFindPreviousOverToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindPreviousOverToolButton.Name = "mFindPreviousOverToolButton";
            this.mFindPreviousOverToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindPreviousOverToolButton.Text = "FIND_PREVIOUS_DIFFERENCE_OVER";
            this.mFindPreviousOverToolButton.Click += new System.EventHandler(this.mFindPreviousOverToolButton_Click);
            // 
            // mFindPreviousToolButton
            // 
            this.mFindPreviousToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindPreviousToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindPreviousToolButton.Image")));
            this.mFindPreviousToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindPreviousToolButton.Name = "mFindPreviousToolButton";
            this.mFindPreviousToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindPreviousToolButton.Text = "FIND_PREVIOUS_DIFFERENCE";
            this.mFindPreviousToolButton.Click += new System.EventHandler(this.mFindPreviousToolButton_Click);
            // 
            // mFindDifferenceToolLabel
            // 
            this.mFindDifferenceToolLabel.Name = "mFindDifferenceToolLabel";
            this.mFindDifferenceToolLabel.Size = new System.Drawing.Size(103, 22);
            this.mFindDifferenceToolLabel.Text = "FIND_DIFFERENCE";
            // 
            // mFindNextToolButton
            // 
            this.mFindNextToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindNextToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindNextToolButton.Image")));
            this.mFindNextToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindNextToolButton.Name = "mFindNextToolButton";
            this.mFindNextToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindNextToolButton.Text = "FIND_NEXT_DIFFERENCE";
            this.mFindNextToolButton.Click += new System.EventHandler(this.mFindNextToolButton_Click);
            // 
            // mFindNextOverToolButton
            // 
            this.mFindNextOverToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindNextOverToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindNextOverToolButton.Image")));
            this.mFindNextOverToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindNextOverToolButton.Name = "mFindNextOverToolButton";
            this.mFindNextOverToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindNextOverToolButton.Text = "FIND_NEXT_DIFFERENCE_OVER";
            this.mFindNextOverToolButton.Click += new System.EventHandler(this.mFindNextOverToolButton_Click);
            // 
            // mFindConflictsToolSeparator
            // 
            this.mFindConflictsToolSeparator.Name = "mFindConflictsToolSeparator";
            this.mFindConflictsToolSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // mFindPreviousConflictToolButton
            // 
            this.mFindPreviousConflictToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindPreviousConflictToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindPreviousConflictToolButton.Image")));
            this.mFindPreviousConflictToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindPreviousConflictToolButton.Name = "mFindPreviousConflictToolButton";
            this.mFindPreviousConflictToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindPreviousConflictToolButton.Text = "FIND_PREVIOUS_CONFLICT";
            this.mFindPreviousConflictToolButton.Click += new System.EventHandler(this.mFindPreviousConflictToolButton_Click);
            // 
            // mFindConflictToolLabel
            // 
            this.mFindConflictToolLabel.Name = "mFindConflictToolLabel";
            this.mFindConflictToolLabel.Size = new System.Drawing.Size(94, 22);
            this.mFindConflictToolLabel.Text = "FIND_CONFLICT";
            // 
            // mFindNextConflictToolButton
            // 
            this.mFindNextConflictToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mFindNextConflictToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindNextConflictToolButton.Image")));
            this.mFindNextConflictToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mFindNextConflictToolButton.Name = "mFindNextConflictToolButton";
            this.mFindNextConflictToolButton.Size = new System.Drawing.Size(23, 22);
            this.mFindNextConflictToolButton.Text = "FIND_NEXT_CONFLICT";
            this.mFindNextConflictToolButton.Click += new System.EventHandler(this.mFindNextConflictToolButton_Click);
            // 
            // mFilesControl
            // 
            this.mFilesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFilesControl.Location = new System.Drawing.Point(0, 0);
            this.mFilesControl.Name = "mFilesControl";
            this.mFilesControl.RootDiff = null;
            this.mFilesControl.Size = new System.Drawing.Size(864, 143);
            this.mFilesControl.TabIndex = 0;
            // 
            // mDifferencesControl
            // 
            this.mDifferencesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mDifferencesControl.Location = new System.Drawing.Point(0, 0);
            this.mDifferencesControl.Name = "mDifferencesControl";
            this.mDifferencesControl.Size = new System.Drawing.Size(600, 344);
            this.mDifferencesControl.TabIndex = 0;
            this.mDifferencesControl.TemporaryContextMenu = null;
            this.mDifferencesControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mDifferencesControl_SelectedRowChanged);
            // 
            // mFiltersControl
            // 
            this.mFiltersControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFiltersControl.Location = new System.Drawing.Point(0, 0);
            this.mFiltersControl.Name = "mFiltersControl";
            this.mFiltersControl.Size = new System.Drawing.Size(260, 439);
            this.mFiltersControl.TabIndex = 0;
            // 
            // FileDifferControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mFilesAndDiffsSplitContainer);
            this.Controls.Add(mMainToolStrip);
            this.Controls.Add(this.mStatusStrip);
            this.Name = "FileDifferControl";
            this.Size = new System.Drawing.Size(864, 565);
            mMainToolStrip.ResumeLayout(false);
            mMainToolStrip.PerformLayout();
            this.mStatusStrip.ResumeLayout(false);
            this.mStatusStrip.PerformLayout();
            this.mFilesAndDiffsSplitContainer.Panel1.ResumeLayout(false);
            this.mFilesAndDiffsSplitContainer.Panel2.ResumeLayout(false);
            this.mFilesAndDiffsSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFilesAndDiffsSplitContainer)).EndInit();
            this.mFilesAndDiffsSplitContainer.ResumeLayout(false);
            this.mDiffsAndFilterSplitContainer.Panel1.ResumeLayout(false);
            this.mDiffsAndFilterSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mDiffsAndFilterSplitContainer)).EndInit();
            this.mDiffsAndFilterSplitContainer.ResumeLayout(false);
            this.mDifferencesToolStrip.ResumeLayout(false);
            this.mDifferencesToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.StatusStrip mStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel mRemainingConflictsStripLabel;
        private System.Windows.Forms.ToolStripButton mOpenFileDlgToolButton;
        /// <summary>
        /// Rediff button; enabled only while a FileDiffer exists, which RefreshViews checks.
        /// </summary>
        private System.Windows.Forms.ToolStripButton mDiffFilesToolButton;
        private System.Windows.Forms.ToolStripButton mHideFilesToolButton;
        private System.Windows.Forms.ToolStripButton mGenerateReportToolButton;
        private System.Windows.Forms.SplitContainer mFilesAndDiffsSplitContainer;
        private System.Windows.Forms.ToolStrip mDifferencesToolStrip;
        private System.Windows.Forms.ToolStripButton mCollapseAllToolButton;
        private System.Windows.Forms.ToolStripButton mExpandAllToolButton;
        private System.Windows.Forms.SplitContainer mDiffsAndFilterSplitContainer;
        private DifferFileLegendControl mFilesControl;
        private DifferDifferencesControl mDifferencesControl;
        private DifferFiltersControl mFiltersControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton mFindPreviousOverToolButton;
        private System.Windows.Forms.ToolStripButton mFindPreviousToolButton;
        private System.Windows.Forms.ToolStripLabel mFindDifferenceToolLabel;
        private System.Windows.Forms.ToolStripButton mFindNextToolButton;
        private System.Windows.Forms.ToolStripButton mFindNextOverToolButton;
        private System.Windows.Forms.ToolStripSeparator mFindConflictsToolSeparator;
        private System.Windows.Forms.ToolStripStatusLabel mInsertionStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel mDeletionStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel mValueChangeStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel mChangeInSubPropertiesStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel mConflictStripLabel;
        private System.Windows.Forms.ToolStripButton mFindPreviousConflictToolButton;
        private System.Windows.Forms.ToolStripLabel mFindConflictToolLabel;
        private System.Windows.Forms.ToolStripButton mFindNextConflictToolButton;
        private System.Windows.Forms.Timer mGetProcessedPropertiesCountTimer;
        private System.Windows.Forms.ToolStripButton mOptionsToolButton;
        private System.Windows.Forms.ToolStripButton mSaveFileChangesToolButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripStatusLabel mMovedPropertyStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel mModifiedMovedPropertyStripLabel;
        private System.Windows.Forms.ToolStripButton mHideFiltersToolButton;
        private System.Windows.Forms.ToolStripButton mCollapseAllUnderItemToolButton;
        private System.Windows.Forms.ToolStripButton mExpandAllUnderItemToolButton;
        private System.Windows.Forms.ToolStripButton mSwitchSidesToolButton;
        private System.Windows.Forms.ToolStripStatusLabel mEnvironmentStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel mIgnoredChangeStripLabel;

    }
}
