/*
 * A Windows Forms user control for entering a file or directory path. The path is typed or picked
 * in an editable combo box, resolved to an absolute path shown in a read-only text box below, and
 * a browse button opens the engine's file dialog. Combo box events call CalcAbsolutePath, which
 * either resolves at once through FindFile or FindDirectory or restarts a timer to resolve later.
 * Resolving updates the text box, the most-recently-used list, a file watcher and the error icon.
 * The drop-down is rebuilt only when needed, guarded by mComboBoxItemsValid, from the MRU list, a
 * subclass-supplied custom list, open sequence files and workspace files. Initialize must run
 * before the control is used, because resolving, browsing and the MRU list all go through the
 * engine and translator it stores.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32Interop;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class PathControl : UserControl, IPropertyBindable, ITextSelectable, ICommittingControl, ITestStandControl, IUndoControl
    {
        /// <summary>
        /// Options that DoBrowseForFile turns into arguments for the engine's file dialog; the
        /// control owns one instance in FileDialogOptions, and callers change its fields before the
        /// browse button is clicked.
        /// </summary>
        public class FileDialogOptionsData
        {
            public string Title = "";
            public string OKButtonText = "";
            public string DefaultExt = "";
            public string Filter = "";
            /// <summary>
            /// Passed by reference to the dialog as the starting filter index.
            /// </summary>
            public int DefaultFilterIndex = 1;
            public bool FileMustExist;
            /// <summary>
            /// Or-ed into the engine dialog flags after the base flag, which depends on whether the
            /// starting path is rooted, has been chosen.
            /// </summary>
            public int AdditionalFlags;
            /// <summary>
            /// Or-ed together with OFN_HIDEREADONLY to form the Windows dialog flags.
            /// </summary>
            public int AdditionalWinFlags;
            /// <summary>
            /// Puts the whole control into directory mode: resolution uses FindDirectory only, the
            /// dialog gets FDF_SELECT_DIRECTORY, and not-found and empty messages use the directory
            /// wording.
            /// </summary>
            public bool BrowseForDirectory;
            /// <summary>
            /// Accepts either kind of path: resolution tries a file first and falls back to a
            /// directory, and the dialog gets mSelectFileOrDirectoryFlag.
            /// </summary>
            internal bool BrowseForFileOrDirectory;
        }
        /// <summary>
        /// Combo box text from the last immediate resolution; comparing against it tells whether
        /// the text box still shows an older result and whether to show the searching message.
        /// </summary>
        private string mLastRelativePath = "";
        /// <summary>
        /// When empty, the adapter configuration is neither read nor written, so the MRU list lives
        /// only in memory unless the process model list is used.
        /// </summary>
        private string mMruLookupString = "";     // the name of the string variable to used to as the MRU list storage
        /// <summary>
        /// Result of the last immediate resolution, or empty when nothing was found; it only
        /// changes when TSPath.PathCompare reports a difference, and that is also when
        /// AbsolutePathChanged fires.
        /// </summary>
        private string mAbsolutePath = "";
        /// <summary>
        /// Cleared by anything that changes a source list; the drop-down items are rebuilt only
        /// while this is false, and the rebuild sets it back to true.
        /// </summary>
        protected bool mComboBoxItemsValid = true;
        /// <summary>
        /// Most recent entry first, without case-insensitive duplicates, and trimmed to
        /// mMaxMRULength by ValidateMRUListLength after each change.
        /// </summary>
        private ArrayList mMRUList = new();
        private int mMaxMRULength = 10;
        /// <summary>
        /// Filled by subclasses in CalcCustomListIfNecessary and shown right after the MRU entries.
        /// </summary>
        protected ArrayList mCustomList = new();
        /// <summary>
        /// Extensions without the leading dot, kept sorted with the invariant case-insensitive
        /// comparer because AddWorkspaceObjectPathsToList looks them up with BinarySearch using the
        /// same comparer.
        /// </summary>
        private readonly ArrayList mWorkspaceFilter = new();
        /// <summary>
        /// Set to false when the filter or current sequence file changes;
        /// CalcWorkspaceListIfNecessary rebuilds the list and sets it back to true.
        /// </summary>
        private bool mWorkspaceListValid = true;
        private readonly ArrayList mWorkspaceList = new();      // List of workspace files
        private readonly ArrayList mSequenceFileList = new();
        private bool mEnabled = true;
        private bool mEnableErrorProvider = true;

        /// <summary>
        /// Read from the AssumeSlowFileSystem engine setting; when true, edits and commits only
        /// restart the timer instead of resolving the path at once.
        /// </summary>
        private bool sIsSlowFileSystem;
        /// <summary>
        /// Milliseconds that FindFile and FindDirectory sleep before every search, read from the
        /// ForceSlowFileSystem setting; zero means no delay.
        /// </summary>
        private int sForceSlowFileSystem;
        public FileDialogOptionsData FileDialogOptions = new();

        /// <summary>
        /// UTC ticks of the last UpdateOnSearchDirectoriesChange call, shared by every instance, so
        /// one call makes each control rebuild its workspace list on its next drop-down.
        /// </summary>
        private static long sLastSearchDirectoryUpdateTime;
        private long mLastWorkspaceUpdateTime;          // used to keep wokspace file list up-to-date
        private bool mPopulatingMRUList;                // Used to avoid saving MRU each time an item is added while initializing
        /// <summary>
        /// Or-ed into the engine dialog flags when BrowseForFileOrDirectory is set.
        /// </summary>
        private const int mSelectFileOrDirectoryFlag = 16384;
        /// <summary>
        /// Looked for inside resolved paths; a path containing it is watched through the outer
        /// .lvlibp file rather than the inner item.
        /// </summary>
        private const string lvlibpExtension = ".lvlibp";

        protected TSComboBox mComboBox;
        protected TSTextBox mTextBox;
        protected TSTextBoxContainer mTextBoxContainer;
        /// <summary>
        /// Runs both the delayed resolution and, on a fast file system, the repeated re-resolution;
        /// see mComboBox_Changed and mTimer_Tick.
        /// </summary>
        protected System.Windows.Forms.Timer mTimer;
        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        private NationalInstruments.TestStand.Interop.UI.ApplicationMgr mApplicationMgr;
        private bool mIsCommand;            // logic to adding .exe, .bat, .com extensions when control is used for command file
        private NationalInstruments.TestStand.Interop.API.SequenceFile mCurrentSequenceFile;
        protected bool mAddWorkspaceFiles;
        private int mWorkspaceFileId;
        private bool mAddOpenSequenceFiles;
        private bool mUseAbsolutePath;
        private string mEmptyPathText;
        private string mEmptyDirectoryText;
        private string mFileNotFoundText;
        private string mDirectoryNotFoundText;
        private string mSearchingForPathText;
        /// <summary>
        /// Watches the resolved file for last-write changes; Dispose disposes it and sets it to
        /// null.
        /// </summary>
        private FileSystemWatcher mWriteWatcher = new();
        protected TSButton mBrowseButton;

        protected AdapterCfg mAdapterConfig;
        private ITranslator mTranslator;
        private TSButtonToolTip mButtonToolTip;
        private TSErrorProvider mErrorProvider;
        private bool mUseProcessModelMRUList;
        /// <summary>
        /// Reset to false at the start of every immediate resolution and set again only when
        /// nothing is found.
        /// </summary>
        private bool mFileNotFound;
        /// <summary>
        /// Set only by a committed value and cleared after the next immediate resolution, so only a
        /// resolution that follows a commit adds to the MRU list.
        /// </summary>
        private bool mCanUpdateMruList;
        private bool mReadOnly;
        /// <summary>
        /// Makes the combo box read-only while leaving the browse button usable, unlike ReadOnly,
        /// which locks both.
        /// </summary>
        private bool mComboBoxReadOnly;


        private System.ComponentModel.IContainer components;

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBoundToProperty
        {
            get { return mComboBox.IsBoundToProperty; }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IControlPropertyInterface ControlPropertyInterface
        {
            get { return mComboBox.ControlPropertyInterface; }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IPropertySpecifier PropertySpecifier
        {
            set => mComboBox.PropertySpecifier = value;
            get => mComboBox.PropertySpecifier;
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IPropertySource PropertySource
        {
            set => mComboBox.PropertySource = value;
            get => mComboBox.PropertySource;
        }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue(true),
         Description("Show non-default values in boldface font")]
        public bool HighlightNonDefaultValues
        {
            set => mComboBox.HighlightNonDefaultValues = value;
            get => mComboBox.HighlightNonDefaultValues;
        }

        [Browsable(false),
         ReadOnly(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanResetToDefault
        {
            // A reset needs the control to be enabled and editable, and the combo box to hold a
            // value it can reset.
            get => Enabled && !ReadOnly && mComboBox.CanResetToDefault;
        }

        public bool ResetToDefault()
        {
            return mComboBox.ResetToDefault();
        }

        public void RefreshControlValue()
        {
            // Clearing the flag first keeps a value reloaded from the bound property out of the
            // MRU list; only a user commit adds entries.
            mCanUpdateMruList = false;
            mComboBox.RefreshControlValue();
            // Resolves at once on a fast file system; on a slow one this only restarts the timer.
            CalcAbsolutePath(sIsSlowFileSystem);
            DoUpdateErrorProvider();
        }

        public void RefreshControlAppearance()
        {
            mComboBox.RefreshControlAppearance();
        }

        public void SelectText(int selectionStart, int selectionLength)
        {
            mComboBox.SelectText(selectionStart, selectionLength);
        }

        public bool CommitIfModified()
        {
            return mComboBox.CommitIfModified();
        }

        [Category("TestStand")]
        public event System.ComponentModel.CancelEventHandler CommittingValue;

        [Category("TestStand")]
        public event System.EventHandler CommittedValue;

        protected virtual void OnCommittingValue(System.ComponentModel.CancelEventArgs e)
        {
            // Handlers run inside the reentrancy guard created by the using block, which is
            // disposed when they return or throw.
            using (new DragonNet.WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                CommittingValue?.Invoke(this, e);
            }
        }

        protected virtual void OnCommittedValue(System.EventArgs e)
        {
            using (new DragonNet.WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                CommittedValue?.Invoke(this, e);
            }
        }

        #region Events
        /// <summary>
        /// The ref parameters let handlers replace what the control computed: the absolute path and
        /// its display text, the error message, or a cancel flag that stops the browse dialog from
        /// opening.
        /// </summary>
        public delegate void CalculateAbsolutePathDelegate(ref string absolutePath, ref string absolutePathLabel);
        public delegate void AbsolutePathChangedDelegate();
        public delegate void RelativePathChangedDelegate();
        public delegate void BrowseForFileDelegate(ref bool cancel);
        public delegate void UnderlyingFileUpdatedDelegate();
        public delegate void UpdateErrorProviderDelegate(ref string errorProviderMessage);

        [Category("Action"),
         Description("Raised when the absolute path needs to be recalculated.")]
        public event CalculateAbsolutePathDelegate CalculateAbsolutePath;

        [Category("Action"),
         Description("Raised when the absolute path changes.")]
        public event AbsolutePathChangedDelegate AbsolutePathChanged;

        [Category("Action"),
         Description("Raised when the relative path changes.")]
        public event RelativePathChangedDelegate RelativePathChanged;

        [Category("Action"),
         Description("Raised when the user click the browse button.")]
        public event BrowseForFileDelegate BrowseForFile;

        [Category("Action"),
         Description("Raised when the underlying file is updated.")]
        public event UnderlyingFileUpdatedDelegate UnderlyingFileUpdated;

        /// <summary>
        /// Raised from DoUpdateErrorProvider with the computed message; a handler may change or
        /// clear it before it is passed to the error provider.
        /// </summary>
        [Category("Action"),
        Description("Raised when the error provider requires refreshing.")]
        public event UpdateErrorProviderDelegate UpdateErrorProvider; private void FireCalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel)
        {
            CalculateAbsolutePath?.Invoke(ref absolutePath, ref absolutePathLabel);
        }
        private void FireAbsolutePathChanged()
        {
            AbsolutePathChanged?.Invoke();
        }
        private void FireRelativePathChanged()
        {
            RelativePathChanged?.Invoke();
        }
        private void FireUnderlyingFileUpdated()
        {
            UnderlyingFileUpdated?.Invoke();
        }
        private void FireBrowseForFile(ref bool cancel)
        {
            BrowseForFile?.Invoke(ref cancel);
        }

        /// <summary>
        /// The watcher raises events on the UI thread through SynchronizingObject. Events are
        /// ignored unless someone listens, the owning panel is shown and applicable, and the
        /// changed file matches the watched file of mAbsolutePath (the .lvlibp file for a path
        /// inside one) regardless of case.
        /// </summary>
        private void OnFileWriteTimeChanged(object source, FileSystemEventArgs e)
        {
            // Nothing is checked unless a handler is attached, which also skips the panel lookup
            // for controls that don't care about file updates.
            if (UnderlyingFileUpdated != null)
            {
                // Make sure we are only watching .seq files and that we are the control that should be responding to this event
                StepSettingsPanel parentPanel = GetParentSettingsPanel();
                if (parentPanel != null &&
                    parentPanel.IsApplicableToSelectedSteps &&
                    parentPanel.IsVisibleToUser && 
                    string.Equals(e.FullPath, IsLVLIBPPath(mAbsolutePath) ? GetLVLIBPPath(mAbsolutePath) : mAbsolutePath, StringComparison.OrdinalIgnoreCase))
                {
                    FireUnderlyingFileUpdated();
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets up double-buffered, transparent painting, the error icon at the top left of the
        /// whole control, and the file watcher; state that needs the engine waits for Initialize.
        /// </summary>
        public PathControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            FileDialogOptions.FileMustExist = false;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            mErrorProvider = new TSErrorProvider();
            mErrorProvider.SetIconAlignment(this, ErrorIconAlignment.TopLeft);
            mErrorProvider.SetIconPadding(this, 0);

            // We only need to be aware of the LastWrite event so that we reflect all changes to the file.
            mWriteWatcher.NotifyFilter = NotifyFilters.LastWrite;

            // Before attaching event Changed we need to ensure the delegate is invoked on the main thread thus SynchronizingObject therefore the from the control.
            mWriteWatcher.SynchronizingObject = this;
            mWriteWatcher.Changed += OnFileWriteTimeChanged;
        }

        /// <summary>
        /// Extra folders that FindFile and FindDirectory try after the engine search fails, also
        /// used by the browse button to choose its starting path; null means there are none.
        /// </summary>
        internal IReadOnlyList<string> AdditionalSearchDirectories { get; set; }

        [Browsable(false)]
        public bool FileNotFound => mFileNotFound;

        [Browsable(false)]
        public bool UseProcessModelMRUList
        {
            set => mUseProcessModelMRUList = value;
            get => mUseProcessModelMRUList;
        }

        [Browsable(false)]
        public string RelativePath
        {
            set => mComboBox.Text = value;
            get => mComboBox.Text;
        }

        /// <summary>
        /// Return the internal combobox that the user is editing
        /// </summary>
        [Browsable(false)]
        public TSComboBox ComboBox
        {
            get => mComboBox;
        }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue((string)null),
         Description("Label associated with this PathControl.")]
        public Control Label { get => mComboBox.Label; set => mComboBox.Label = value; }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue((string)null),
         Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.")]
        public string CommandDescription { get => mComboBox.CommandDescription; set => mComboBox.CommandDescription = value; }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue((String)null),
         Description("Lookup string in the GeneralEngine.cfg file that containes the desired lookup string.")]
        public string MRULookupString { get => mMruLookupString; set => mMruLookupString = value; }


        [Browsable(false),
         ReadOnly(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AbsolutePath => mAbsolutePath;


        [Category("TestStand"),
         Browsable(true),
         DefaultValue(false),
         Description("Determines whether the control is used specify command files (.exe, .bat, .com)")]
        public bool IsCommand
        {
            set => mIsCommand = value;
            get => mIsCommand;
        }


        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SequenceFile CurrentSequenceFile
        {
            set
            {
                // Only a different object invalidates the workspace list, because FindFile
                // resolves relative to this sequence file and its results may change with it.
                if (!ReferenceEquals(mCurrentSequenceFile, value))
                {
                    mCurrentSequenceFile = value;
                    mWorkspaceListValid = false;
                }
            }
            get => mCurrentSequenceFile;
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList MRUList => mMRUList;

        [Category("TestStand"),
         Browsable(true),
         DefaultValue(10),
         Description("Determines the maximum number of MRU list items to display in the combobox.")]
        public int MaxMRULength
        {
            set
            {
                // Lowering the limit trims the list right away; for example, 10 entries with a new
                // limit of 4 drops the six oldest.
                mMaxMRULength = value;
                ValidateMRUListLength();
            }
            get => mMaxMRULength;
        }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue(false),
         Description("Determines whether the control should insert workspace files into the combobox list.")]
        public bool AddWorkspaceFiles
        {
            set => mAddWorkspaceFiles = value;
            get => mAddWorkspaceFiles;
        }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue(""),
         Description("Specifies the files extensions to include when adding workspace files.")]
        public string WorkspaceFilter
        {
            set
            {
                // Re-sorts after splitting on commas so the BinarySearch in
                // AddWorkspaceObjectPathsToList stays valid; the getter joins the entries back
                // with ", ".
                MiscUtil.StringToList(mWorkspaceFilter, value, ",");
                mWorkspaceFilter.Sort(new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture));
                mWorkspaceListValid = false;
            }
            get => MiscUtil.ListToString(mWorkspaceFilter, ", ");
        }

        [Category("TestStand"),
         Browsable(true),
         DefaultValue(false),
         Description("Determines whether the control should insert open sequence files into the combobox list.")]
        public bool AddOpenSequenceFiles
        {
            set
            {
                if (mAddOpenSequenceFiles != value)
                {
                    // Enabling needs the application manager, which Initialize fetches, so this
                    // property can only be turned on after Initialize has run.
                    if (value && (null == mApplicationMgr))
                    {
                        throw new InvalidOperationException("You can only use AddOpenSequenceFiles in an application that uses the ApplicationMgr.");
                    }
                    mAddOpenSequenceFiles = value;
                    // Turning the option off clears the collected names and forces a rebuild, so
                    // they leave the drop-down the next time it opens.
                    if ((!value) && (mSequenceFileList.Count > 0))
                    {
                        mSequenceFileList.Clear();
                        mComboBoxItemsValid = false;
                    }
                }
            }
            get => mAddOpenSequenceFiles;
        }

        [Category("TestStand"),
         Browsable(true),
         Description("Enables the error provider when an absolute path is hidden")]
        public bool EnableErrorProvider
        {
            set
            {
                mEnableErrorProvider = value;
                // At run time the new setting shows or clears the icon immediately; in design mode
                // nothing is refreshed.
                if (!DesignMode)
                {
                    DoUpdateErrorProvider();
                }
            }
            get => mEnableErrorProvider;
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BrowseButtonToolTip
        {
            set => mBrowseButton.ToolTipText = value;
            get => mBrowseButton.ToolTipText;
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DropDownEnabled => true;

        [Category("Behavior"),
         Browsable(true),
         DefaultValue(false),
         Description("Controls whether the path can be changed or not.")]
        public virtual bool ReadOnly
        {
            set
            {
                mReadOnly = value;
                UpdateControlState();
            }
            get => mReadOnly;
        }

        public new virtual bool Enabled
        {
            set
            {
                mEnabled = value;
                UpdateControlState();
            }
            get => mEnabled;
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ComboBoxReadOnly
        {
            set
            {
                mComboBoxReadOnly = value;
                UpdateControlState();
            }
            get => mComboBoxReadOnly;
        }

        protected ITranslator Translator => mTranslator;

        protected override void SetVisibleCore(bool value)
        {
            // Keeps the associated label's visibility in step and refreshes the error icon,
            // because DoUpdateErrorProvider reports only while the control is Visible.
            base.SetVisibleCore(value);
            if (Label != null)
            {
                Label.Visible = value;
            }
            DoUpdateErrorProvider();
        }

        // Checks if there is nothing to display in the path control
        [Browsable(false)]
        public bool IsEmpty => RelativePath.Length == 0;

        /// <summary>
        /// Overload that discards the error description.
        /// </summary>
        public bool ContainsValidPath()
        {
            return ContainsValidPath(out string errorDescriptionString);
        }

        public virtual bool ContainsValidPath(out string errorDescriptionString)
        {
            // Checks only the syntax of the text, not whether the file exists; the description is
            // translated in the ERR_DESCR category before it is returned.
            bool valid = TSPath.IsValidPath(RelativePath, false, out errorDescriptionString);
            errorDescriptionString = mTranslator.Translate(errorDescriptionString, "ERR_DESCR");
            return valid;
        }

        // Updates the time when the search directories changed. Affects every instance of the path control.
        public static void UpdateOnSearchDirectoriesChange()
        {
            // Stored in the same unit that CalcWorkspaceListIfNecessary writes to
            // mLastWorkspaceUpdateTime, so a later call compares as newer than any earlier
            // rebuild.
            sLastSearchDirectoryUpdateTime = DateTime.UtcNow.Ticks;
        }
        #region Protected Virtuals and Related
        protected NationalInstruments.TestStand.Interop.API.Engine Engine => mEngine;
        protected string FileNotFoundText => mFileNotFoundText;
        protected string DirectoryNotFoundText => mDirectoryNotFoundText;
        protected string EmptyPathText => mEmptyPathText;
        protected string EmptyDirectoryText => mEmptyDirectoryText;
        /// <summary>
        /// Picks the directory or file wording from the dialog mode, so one message source serves
        /// both kinds of path.
        /// </summary>
        protected string PathNotFoundText => FileDialogOptions.BrowseForDirectory ? mDirectoryNotFoundText : mFileNotFoundText;

        /// <summary>
        /// Creates the adapter configuration the first time it is needed, then loads the string
        /// array stored under mMruLookupString into the MRU list.
        /// </summary>
        protected virtual void PopulateAdapterMRUList()
        {
            if (mAdapterConfig == null)
            {
                var configFile = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.PathControlsFileType);
                mAdapterConfig = new AdapterCfg(configFile);
            }

            if (mMruLookupString != string.Empty)
            {
                // Setting the flag stops AddToMRUList from writing each entry back to the
                // configuration it was just read from.
                mPopulatingMRUList = true;
                string[] mruArray = mAdapterConfig.GetStringArray(mMruLookupString);
                if (mruArray != null)
                {
                    // Walking backward keeps the stored order, because AddToMRUList inserts at the
                    // top: [a, b, c] adds c, then b, then a, leaving [a, b, c].
                    for (int i = mruArray.Length - 1; i >= 0; i--)
                    {
                        AddToMRUList(mruArray[i]);
                    }
                }
                mPopulatingMRUList = false;
            }
        }

        #endregion
        [Browsable(false)]
        public TSTextBox AbsolutePathTextBox => mTextBox;

        [Browsable(false)]
        public TSComboBox RelativePathComboBox => mComboBox;

        #region Private
        /// <summary>
        /// Reads the ModelsMRUList string from the engine configuration, splits it on '|', and
        /// loads the pieces in stored order.
        /// </summary>
        private void PopulateProcessModelMRUList()
        {
            ArrayList mruArray = new();
            PropertyObjectFile engineConfigFile = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.ConfigFileType);
            string mruList = engineConfigFile.Data.GetValString("ModelsMRUList", 0);

            mPopulatingMRUList = true;
            // At most MaxMRULength pieces are taken; "x||y" yields x, an empty piece that
            // AddToMRUList ignores, and y.
            for (int ii = 0; (ii < MaxMRULength) && (mruList.Length != 0); ++ii)
            {
                string nextMRU;
                int index = mruList.IndexOf('|', 0);
                if (index >= 0)
                {
                    nextMRU = mruList.Substring(0, index);
                    mruList = mruList.Remove(0, index + 1);
                }
                else
                {
                    nextMRU = mruList;
                    mruList = "";
                }
                mruArray.Add(nextMRU);
            }

            // Reversed for the same reason as in PopulateAdapterMRUList; mPopulatingMRUList stops
            // a save back to the configuration on every insert.
            for (int ii = mruArray.Count - 1; ii >= 0; --ii)
            {
                AddToMRUList(mruArray[ii] as string);
            }
            mPopulatingMRUList = false;
        }

        /// <summary>
        /// Chooses the MRU source once, during Initialize; the same choice decides later in
        /// AddToMRUList where changes are stored.
        /// </summary>
        private void PopulateMRUList()
        {
            if (UseProcessModelMRUList)
            {
                PopulateProcessModelMRUList();
            }
            else
            {
                PopulateAdapterMRUList();
            }
        }

        private void RepositionControls() { }

        // This is an optimization to avert useless calcuations for the list
        protected virtual void CalcCustomListIfNecessary() { }

        /// <summary>
        /// Walks a workspace object tree depth first and collects each path that passes the
        /// extension filter and can be resolved; children are visited whether or not their parent's
        /// own path was accepted.
        /// </summary>
        private void AddWorkspaceObjectPathsToList(WorkspaceObject obj)
        {
            string objPath = obj.Path;
            // Compared without the dot, so "Main.seq" gives "seq" and matches a filter entry
            // written as "SEQ".
            string objPathExtension = Path.GetExtension(objPath).TrimStart('.');
            bool inFilter = false;
            if ((mWorkspaceFilter.Count == 0) || (mWorkspaceFilter.BinarySearch(objPathExtension, new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture)) >= 0))
            {
                inFilter = true;
            }
            // An object with an empty path is skipped, and FindFile must resolve the path, so
            // files that no longer exist are left out.
            if (objPath.Length > 0 && inFilter && (FindFile(objPath).Length > 0))
            {
                mWorkspaceList.Add(objPath);
            }

            int numContainedObjects = obj.NumContainedObjects;
            for (int j = 0; j < numContainedObjects; ++j)
            {
                AddWorkspaceObjectPathsToList(obj.GetContainedObject(j));
            }
        }

        /// <summary>
        /// Rebuilds the workspace list when it was invalidated, when search directories changed
        /// since the last build, when a different workspace file is current (Id 0 stands for none),
        /// or when the workspace or its projects are modified.
        /// </summary>
        private void CalcWorkspaceListIfNecessary()
        {
            // With AddWorkspaceFiles off, workspaceFile is null, so the list is cleared once when
            // the Id changes and then stays empty.
            WorkspaceFile workspaceFile = mAddWorkspaceFiles ? mEngine.CurrentWorkspaceFile : null;

            int currentWorkspaceFileId = workspaceFile == null ? 0 : workspaceFile.AsPropertyObjectFile().Id;
            if (!mWorkspaceListValid || sLastSearchDirectoryUpdateTime > mLastWorkspaceUpdateTime || mWorkspaceFileId != currentWorkspaceFileId || MiscUtil.IsWorkspaceOrProjectsModified(workspaceFile))
            {
                mLastWorkspaceUpdateTime = DateTime.UtcNow.Ticks;
                mWorkspaceFileId = currentWorkspaceFileId;
                mWorkspaceList.Clear();
                if (null != workspaceFile)
                {
                    // The wait cursor covers the recursive walk, which calls FindFile for every
                    // object and may be slow.
                    using (new AutoWaitCursor())
                    {
                        AddWorkspaceObjectPathsToList(workspaceFile.RootWorkspaceObject);
                    }
                }
                mWorkspaceListValid = true;
                // Every rebuild forces the drop-down items to be rebuilt too, even if the new list
                // equals the old one.
                mComboBoxItemsValid = false;
            }
        }

        // Updates mSequenceFileList if mAddOpenSequenceFiles is true
        private void CalcSequenceFileListIfNecessary()
        {
            // Unlike the workspace list, this is rebuilt on every drop-down while enabled, and it
            // always forces the combo box items to be rebuilt.
            if (mAddOpenSequenceFiles)
            {
                mSequenceFileList.Clear();
                foreach (SequenceFile file in mApplicationMgr.SequenceFiles)
                {
                    // Only file names are listed, so two open files with the same name end up as
                    // one entry after case-insensitive deduplication.
                    string filename = Path.GetFileName(file.Path);
                    if (filename.Length > 0)
                    {
                        mSequenceFileList.Add(filename);
                    }
                }
                mComboBoxItemsValid = false;
            }
        }

        /// <summary>
        /// Called on each drop-down: it refreshes the source lists, then, if anything changed,
        /// rebuilds the items in a fixed order of MRU, custom, open sequence files and workspace
        /// files, each group starting with a separator.
        /// </summary>
        private void RefreshComboBoxItemsIfNecessary()
        {
            CalcCustomListIfNecessary();
            CalcWorkspaceListIfNecessary();
            CalcSequenceFileListIfNecessary();
            if (!mComboBoxItemsValid)
            {
                IComparer comparer = new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture);
                ArrayList separatorIndices = new ArrayList();
                // Starts from a copy so adding the other groups leaves mMRUList itself unchanged.
                ArrayList items = (ArrayList)mMRUList.Clone();

                // Add items in mCustomList that are not already in the combobox list
                int oldCount = items.Count;
                // Example: MRU [a, b] and custom [B, c] give [a, b, c], since B matches b ignoring
                // case, and index 2, the first new custom entry, gets a separator.
                MiscUtil.AddWithoutDuplicates(items, mCustomList, comparer);
                // A group that adds nothing new gets no separator, so empty groups never stack
                // separators.
                if (items.Count > oldCount)
                {
                    separatorIndices.Add(oldCount);
                }

                // Add items in mSequenceFileList that are not already in the combobox list
                oldCount = items.Count;
                MiscUtil.AddWithoutDuplicates(items, mSequenceFileList, comparer);
                if (items.Count > oldCount)
                {
                    separatorIndices.Add(oldCount);
                }

                // Add items in mWorkspaceList that are not already in the combobox list
                oldCount = items.Count;
                MiscUtil.AddWithoutDuplicates(items, mWorkspaceList, comparer);
                if (items.Count > oldCount)
                {
                    separatorIndices.Add(oldCount);
                }

                // Clearing and reinserting replaces any items from an earlier rebuild, so stale
                // separators don't carry over.
                mComboBox.Items.Clear();
                for (int i = 0; i < items.Count; ++i)
                {
                    mComboBox.Items.InsertItem(i, NewComboBoxItem((string)items[i]));
                }
                // Separators are set after all items exist, because the stored indices refer to
                // positions in the final list.
                for (int i = 0; i < separatorIndices.Count; ++i)
                {
                    ((TSComboBoxItem)mComboBox.Items[(int)separatorIndices[i]]).HasSeparatorAbove = true;
                }
                mComboBoxItemsValid = true;
            }
        }

        /// <summary>
        /// Example: 12 entries with a limit of 10 removes the two at indices 10 and 11, which are
        /// the oldest.
        /// </summary>
        private void ValidateMRUListLength()
        {
            if (mMRUList.Count > mMaxMRULength)
            {
                mMRUList.RemoveRange(mMaxMRULength, mMRUList.Count - mMaxMRULength);
                mComboBoxItemsValid = false;
            }
        }

        /// <summary>
        /// Joins the MRU list with '|', marks the engine configuration as changed and saves it if
        /// modified; [a, b] builds "a|b|", which is trimmed to "a|b", and an empty list stores "".
        /// </summary>
        private void SaveProcessModelMRUList()
        {
            string mruList = "";
            for (int ii = 0; ii < mMRUList.Count; ++ii)
            {
                mruList += (mMRUList[ii] as string) + "|";
            }
            if (mMRUList.Count > 0)
            {
                mruList = mruList.Remove(mruList.Length - 1);
            }
            PropertyObjectFile engineConfigFile = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.ConfigFileType);
            engineConfigFile.Data.SetValString("ModelsMRUList", 0, mruList);
            engineConfigFile.IncChangeCount();
            engineConfigFile.SaveFileIfModified(false);
        }

        /// <summary>
        /// Moves an item to the top of the MRU list, persisting it to the adapter configuration or
        /// the process model list depending on UseProcessModelMRUList, and marks the drop-down for
        /// rebuilding.
        /// </summary>
        protected virtual void AddToMRUList(string item)
        {
            // The adapter store keeps its own copy, limited to MaxMRULength by
            // InsertStringIntoArray; it is skipped while loading from that same store.
            if (!UseProcessModelMRUList && (mMruLookupString != string.Empty) && !mPopulatingMRUList)
            {
                mAdapterConfig.InsertStringIntoArray(mMruLookupString, item, true, MaxMRULength);
            }

            if (item.Length > 0)
            {
                // If the item is already in the list, remove the old occurrance of it in the list
                int index = MiscUtil.Find(mMRUList, item, new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture));
                if (index >= 0)
                {
                    mMRUList.RemoveAt(index);
                }
                mMRUList.Insert(0, item);   // Add the item to the top of the list
                ValidateMRUListLength();

                // The process model list is saved on every user-driven change, but not during
                // PopulateProcessModelMRUList, which would otherwise rewrite it once per entry.
                if (UseProcessModelMRUList && !mPopulatingMRUList)
                {
                    SaveProcessModelMRUList();
                }
                mComboBoxItemsValid = false; // Force the combobox list to be updated next time it is dropped
            }
		}

        /// <summary>
        /// Returns the resolved full path, or "" when nothing is found: the engine search runs
        /// first without prompting, then each additional search directory in order, and the first
        /// existing file wins.
        /// </summary>
        protected virtual string FindFile(string fileToFind)
        {
            if (sForceSlowFileSystem > 0)
            {
                // Artificial delay that makes searches behave like a slow file system.
                System.Threading.Thread.Sleep(sForceSlowFileSystem);
            }
            bool isExternalFile;
            if (mEngine.FindFile(fileToFind, out string foundPath, out isExternalFile, FindFilePromptOptions.DoNotPrompt, (((~FindFileSearchListOptions.SearchTestStandFolder) & (~FindFileSearchListOptions.SearchLegacyAbsolutePaths)) & FindFileSearchListOptions.SearchLegacySequenceFile) & FindFileSearchListOptions.SearchAgainstAllPossibleValues, mIsCommand, mCurrentSequenceFile))
            {
                return foundPath;
            }
            if (AdditionalSearchDirectories != null)
            {
                foreach (string searchDirectory in AdditionalSearchDirectories)
                {
                    var filePath = Path.Combine(searchDirectory, fileToFind);
                    // Only rooted results are accepted, so an additional directory that is itself
                    // relative never matches; if GetFullPath throws, the combined path is returned
                    // unchanged.
                    if (File.Exists(filePath) && Path.IsPathRooted(filePath))
                    {
                        try
                        {
                            filePath = Path.GetFullPath(filePath);
                        }
                        catch { } // Don't worry if we can't expand the path.
                        return filePath;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same search order as FindFile but for directories, using the engine's FindPath first;
        /// returns string.Empty when nothing is found.
        /// </summary>
        protected virtual string FindDirectory(string directoryToFind)
        {
            if (sForceSlowFileSystem > 0)
            {
                System.Threading.Thread.Sleep(sForceSlowFileSystem);
            }
            if (mEngine.FindPath(directoryToFind, out string foundPath, out FindPathStatusValues findStatus, mCurrentSequenceFile))
            {
                return foundPath;
            }
            if (AdditionalSearchDirectories != null)
            {
                foreach (string searchDirectory in AdditionalSearchDirectories)
                {
                    var dirPath = Path.Combine(searchDirectory, directoryToFind);
                    if (Directory.Exists(dirPath) && Path.IsPathRooted(dirPath))
                    {
                        try
                        {
                            dirPath = Path.GetFullPath(dirPath);
                        }
                        catch { } // Don't worry if we can't expand the path.
                        return dirPath;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// True when the extension appears after the first character, compared with case
        /// sensitivity; for example, "C:\lib\x.lvlibp\a.vi" qualifies.
        /// </summary>
        private bool IsLVLIBPPath(string absPath)
        {
            if (absPath.IndexOf(lvlibpExtension) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cuts right after the last occurrence of the extension: "C:\lib\x.lvlibp\a.vi" gives
        /// "C:\lib\x.lvlibp"; callers check IsLVLIBPPath first.
        /// </summary>
        private string GetLVLIBPPath(string absPath)
        {
            return absPath.Substring(0, absPath.LastIndexOf(lvlibpExtension) + lvlibpExtension.Length);
        }

        /// <summary>
        /// With schedule true it only restarts the timer; with false it resolves RelativePath now,
        /// updates the text box, the watcher, mFileNotFound and the MRU list, and raises change
        /// events. fromTimer marks calls from mTimer_Tick so a changed result also raises
        /// UnderlyingFileUpdated.
        /// </summary>
        private void CalcAbsolutePath(bool schedule, bool fromTimer = false)
        {
            Cursor origCursor = Cursor.Current;
            try
            {
                // If we are scheduling the search, then just fire the timer and search later
                if (schedule)
                {
                    // If the textbox contains something other than the absolute path, overwrite it with "..."
                    if (mLastRelativePath != RelativePath)
                    {
                        // Shown only when the text differs from the last resolved text, so
                        // restarting the timer for the same text keeps the current result visible.
                        mTextBox.Text = "...";
                        mTextBox.Refresh();
                    }
                    // Stop then Start restarts the countdown, so each change pushes resolution
                    // back to a full timer interval after the latest edit.
                    mTimer.Stop();
                    mTimer.Start();
                }
                else
                {
                    // Measured before mLastRelativePath is overwritten, because later steps need
                    // to know whether the text changed.
                    bool bPathChanged = (RelativePath != mLastRelativePath);
                    mLastRelativePath = RelativePath;
                    string errStr;
                    string absolutePath = "";
                    string absolutePathByteString = "";
                    mFileNotFound = false;  // Start off assuming the file is found, this is later changed if it is invalid

                    // The checks run in order, and the first that applies sets the display text:
                    // empty text, invalid syntax, absolute-only mode, then a search; empty text
                    // with multiple values shows nothing.
                    if (RelativePath.Length == 0)
                    {
                        StopMonitoringFileWriteTime();
                        absolutePathByteString = mComboBox.HasMultipleValues ? string.Empty :
                            FileDialogOptions.BrowseForDirectory ? mEmptyDirectoryText : mEmptyPathText;
                    }
                    else if (!ContainsValidPath(out errStr))
                    {
                        StopMonitoringFileWriteTime();
                        absolutePathByteString = mTranslator.Translate("INVALID_PATH_TEXT", "PATH_CONTROL");
                        absolutePathByteString = absolutePathByteString.Replace("%1", errStr);
                    }
                    else if (mUseAbsolutePath)
                    {
                        // In absolute mode relative text is rejected without searching, and rooted
                        // text is checked directly with File.Exists or Directory.Exists.
                        if (!Path.IsPathRooted(RelativePath))
                        {
                            StopMonitoringFileWriteTime();
                            absolutePathByteString = mTranslator.Translate("RELATIVE_PATH_NOT_ALLOWED_TEXT", "PATH_CONTROL");
                        }
                        else
                        {
                            absolutePath = RelativePath;
                            if ((false == FileDialogOptions.BrowseForDirectory) && File.Exists(absolutePath))
                            {
                                absolutePathByteString = absolutePath;
                                string fileToMonitor = IsLVLIBPPath(absolutePath) ? GetLVLIBPPath(absolutePath) : absolutePath;
                                StartMonitoringFileWriteTime(fileToMonitor);
                            }
                            else if ((FileDialogOptions.BrowseForDirectory || FileDialogOptions.BrowseForFileOrDirectory) && Directory.Exists(absolutePath))
                            {
                                absolutePathByteString = absolutePath;
                            }
                            else
                            {
                                absolutePath = "";
                                StopMonitoringFileWriteTime();
                                absolutePathByteString = PathNotFoundText;
                                mFileNotFound = true;
                            }
                        }
                    }
                    else
                    {
                        // The searching message appears only when the text changed since the last
                        // resolution, so repeated timer runs on the same text don't flicker.
                        if (bPathChanged)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            mTextBox.Text = mSearchingForPathText;
                            mTextBox.Refresh();
                        }
                        if (!FileDialogOptions.BrowseForDirectory)
                        {
                            // Try to see if RelativePath is a valid file
                            absolutePath = FindFile(RelativePath);
                            if (!string.IsNullOrEmpty(absolutePath))
                            {
                                string fileToMonitor = IsLVLIBPPath(absolutePath) ? GetLVLIBPPath(absolutePath) : absolutePath;
                                StartMonitoringFileWriteTime(fileToMonitor);
                            }
                        }
                        // File-or-directory mode falls back to a directory only when no file was
                        // found; pure directory mode skips the file search and comes straight
                        // here.
                        if (string.IsNullOrEmpty(absolutePath) && (FileDialogOptions.BrowseForDirectory || FileDialogOptions.BrowseForFileOrDirectory))
                        {
                            // Try to see if RelativePath is a valid directory
                            absolutePath = FindDirectory(RelativePath);
                        }

                        // Set label text based on results of above lookups
                        if (!string.IsNullOrEmpty(absolutePath))
                        {
                            absolutePathByteString = absolutePath;
                        }
                        else
                        {
                            StopMonitoringFileWriteTime();
                            absolutePathByteString = PathNotFoundText;
                            mFileNotFound = true;
                        }
                    }

                    // Handlers may replace both values; the replaced absolutePath is what the MRU
                    // and change checks below use.
                    FireCalculateAbsolutePath(ref absolutePath, ref absolutePathByteString);
                    mTextBox.Text = absolutePathByteString;

                    // Add the path to the MRU list if the file was found.
                    if (absolutePath.Length > 0 && mCanUpdateMruList)
                    {
                        // Trailing backslashes are trimmed, so "C:\dir\" and "C:\dir" share one
                        // MRU entry.
                        AddToMRUList(CurrentStringForMruList.TrimEnd('\\'));
                    }
                    mCanUpdateMruList = false;

                    // Events fire only on a real change; a timer run that finds a file newly
                    // present or gone also raises UnderlyingFileUpdated.
                    if (TSPath.PathCompare(absolutePath, mAbsolutePath) != 0)
                    {
                        mAbsolutePath = absolutePath;
                        FireAbsolutePathChanged();

                        if (fromTimer)
                        {
                            FireUnderlyingFileUpdated();
                        }
                    }
                }
            }
            finally
            {
                // The cursor that was changed for the search is restored even if a lookup throws.
                Cursor.Current = origCursor;
            }
        }
        
        /// <summary>
        /// Turns events off before moving the watcher and back on afterward; if the folder is
        /// missing or inaccessible, setting Path throws, the exception is ignored and the watcher
        /// stays off.
        /// </summary>
        private void StartMonitoringFileWriteTime(string absolutePath)
        {
            try
            {
                mWriteWatcher.EnableRaisingEvents = false;
                mWriteWatcher.Path = Path.GetDirectoryName(absolutePath);
                mWriteWatcher.Filter = Path.GetFileName(absolutePath);
                mWriteWatcher.EnableRaisingEvents = true;
            }
            catch(Exception)
            {
                // File may be locked or access to file restricted.  Just don't do anything, ignore the file.
            }
        }

        /// <summary>
        /// Turning events off is enough; Path and Filter stay until the next
        /// StartMonitoringFileWriteTime replaces them.
        /// </summary>
        private void StopMonitoringFileWriteTime()
        {
            try
            {
                mWriteWatcher.EnableRaisingEvents = false;
            }
            catch(Exception)
            {
                // File may be locked or access to file restricted.  Just don't do anything, ignore the file.
            }
        }

        // <summary>
        // Initialize auto completion
        // </summary>
        private void InitAutoCompletion() =>
            // Do auto completion with just the file system.  All the other options used to be available, but were
            // removed because they can lead to extremely long completion timeouts.  It makes it difficult for the
            // user to type in a value that does not exist at the time.  They have to close the combobox before it
            // will stop trying to complete the text on them.
            WindowsFunction.SHAutoComplete(new HandleRef(mComboBox, (IntPtr)mComboBox.EditHwnd), SHAutoCompleteFlags.SHACF_FILESYS_ONLY);

        /// <summary>
        /// Subclasses can override this to change what is recorded in the MRU list after a
        /// successful commit.
        /// </summary>
        protected virtual string CurrentStringForMruList => mComboBox.Text;

        /// <summary>
        /// Subclasses can override this to supply richer items; every drop-down rebuild creates its
        /// items here.
        /// </summary>
        protected virtual TSComboBoxItem NewComboBoxItem(string text) => new(text);

        private void PathControl_Resize(object sender, System.EventArgs e) =>
            RepositionControls();

        private void mComboBox_RefreshedControlAppearance(object sender, System.EventArgs e) =>
            UpdateControlState();

        // Enable or disable controls based on the Enabled and ReadOnly properties
        protected virtual void UpdateControlState()
        {
            // ReadOnly locks the combo box and the browse button, ComboBoxReadOnly locks only the
            // combo box, and Enabled applies to all three controls.
            mComboBox.ReadOnly = mReadOnly || mComboBoxReadOnly;
            mComboBox.Enabled = mEnabled;
            mTextBox.Enabled = mEnabled;
            mBrowseButton.Enabled = mEnabled && !mReadOnly;
        }

        // This code triggers whenever the combo box's text changes for any reason.
        private void mComboBox_Changed(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
        {
          FireRelativePathChanged();

          // With multiple values there is no single path: the watcher and timer stop, the text box
          // is cleared, and the last text is reset so the next single value counts as a change.
          if (mComboBox.HasMultipleValues)
          {
            StopMonitoringFileWriteTime();
            mTimer.Stop();
            mLastRelativePath = "";
            mTextBox.Text = "";
          }
          else if (IsCommand && !Path.HasExtension(RelativePath))
          {
            // Command text without an extension is always deferred to the timer, even on a fast
            // file system.
            CalcAbsolutePath(true);
          }
          else
          {
            // On a fast file system this resolves at once and then starts the timer, which keeps
            // ticking every two seconds and re-resolving, so files that appear or vanish later are
            // noticed; on a slow system the first tick stops it.
            CalcAbsolutePath(sIsSlowFileSystem);
            if (!sIsSlowFileSystem)
            {
              mTimer.Start();
            }
          }
        }

        private void mComboBox_DropDown(object sender, System.EventArgs e) =>
            RefreshComboBoxItemsIfNecessary();

        /// <summary>
        /// Walks up the parent chain and returns the nearest StepSettingsPanel, or null if the
        /// control isn't inside one.
        /// </summary>
        private StepSettingsPanel GetParentSettingsPanel()
        {
            Control ancestor = Parent;
            while (ancestor != null && !(ancestor is StepSettingsPanel))
            {
                ancestor = ancestor.Parent;
            }
            return ancestor as StepSettingsPanel;
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes one tick a single delayed resolution on a slow file system,
            // instead of repeated polling.
            if (sIsSlowFileSystem)
            {
                mTimer.Stop();
            }
            // Make sure we are only validating the visible node, 
            // because this timer will still fireoff for not visible seq editor views.
            StepSettingsPanel parentPanel = GetParentSettingsPanel();
            // Without a parent panel the check is skipped and the path is always resolved.
            if (parentPanel != null)
            {
                if (!parentPanel.IsApplicableToSelectedSteps || !parentPanel.IsVisibleToUser)
                {
                    return;
                }
            }
            CalcAbsolutePath(false, true);
        }

        [Browsable(false)]
        public bool ContainsValidAbsolutePath => AbsolutePath.Length > 0;
        private void mTextBox_VisibleChanged(object sender, EventArgs e)
        {
            DoUpdateErrorProvider();
        }

        /// <summary>
        /// A commit is the only place that sets mCanUpdateMruList, so the resolution just below may
        /// add the path to the MRU list.
        /// </summary>
        private void mComboBox_CommittedValue(object sender, EventArgs e)
        {
            mCanUpdateMruList = true;

            // the focus changed on the combobox, so update the absolute path and the error provider
            CalcAbsolutePath(sIsSlowFileSystem);

            DoUpdateErrorProvider();
            OnCommittedValue(e);
        }

        /// <summary>
        /// Works out the error icon text and always applies it, even when it is empty, so an
        /// earlier icon is cleared when the conditions no longer hold.
        /// </summary>
        private void DoUpdateErrorProvider()
        {
            string errorToReport = string.Empty;

            // If we are using absolute on the MCM, we do not display an non-editable text box, instead 
            // we display an editable text box. This causes the error provider to fail since the absolute 
            // path is not displayed.
            if (mEnableErrorProvider && Visible && !mComboBox.HasMultipleValues)
            {
                // we don't show absoulte path out in the text-box when it is not editable, so let the error provider
                // show an error if the path is invalid , Since we don't know what this is an error for
                // we are grossly generalizing and saying that it must be the absolute path that's the
                // problem
                if (!mTextBox.Visible)
                {
                    // Empty text reports the empty-name message only when a translator is set;
                    // non-empty text reports an invalid syntax with its description substituted
                    // for %1.
                    if (mComboBox.Text.Length == 0)
                    {
                        if (Translator != null)
                        {
                            errorToReport = Translator.Translate("EMPTY_FILE_NAME_ERROR_PROVIDER_TEXT", "PATH_CONTROL");
                        }
                    }
                    else
                    {
                        // Check if the path alone is valid
                        if (!ContainsValidPath(out string errStr))
                        {
                            errorToReport = mTranslator.Translate("INVALID_PATH_ERROR_PROVIDER_TEXT", "PATH_CONTROL");
                            errorToReport = errorToReport.Replace("%1", errStr);
                        }
                    }
                }

                // Handlers see the message even when it is empty and may replace it; they are not
                // called when reporting is off, the control is hidden or there are multiple
                // values.
                UpdateErrorProvider?.Invoke(ref errorToReport);
            }

            // If errorProviderStr is empty, this clears any icon that may have been there before
            mErrorProvider.SetError(this, errorToReport, true);
        }

        private void mComboBox_CommittingValue(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OnCommittingValue(e);
        }

        /// <summary>
        /// Asks the bound property interface whether the value may be edited, so the browse dialog
        /// only opens for editable values.
        /// </summary>
        protected bool ConfirmEditable()
        {
            return mComboBox.ControlPropertyInterface.ConfirmPropertyValueEditable();
        }

        private void OnBrowseButtonClick()
        {
            if (ConfirmEditable())
            {
                bool cancel = false;
                FireBrowseForFile(ref cancel);
                if (!cancel)
                {
                    string unexpandedRelativePath = RelativePath;
                    // If the resolved path lies inside an additional search directory, the dialog
                    // starts from that absolute path rather than from the bare relative text.
                    if (AdditionalSearchDirectories != null && !string.IsNullOrEmpty(AbsolutePath))
                    {
                        foreach (string additionalSearch in AdditionalSearchDirectories)
                        {
                            if (AbsolutePath.StartsWith(additionalSearch, StringComparison.OrdinalIgnoreCase))
                            {
                                unexpandedRelativePath = AbsolutePath;
                                break;
                            }
                        }
                    }
                    if (DoBrowseForFile(unexpandedRelativePath, FileDialogOptions.FileMustExist, out string[] selectedPaths, out string[] absolutePaths))
                    {
                        // Only the first selection is used, even if the dialog returned several
                        // paths.
                        string newRelativePath = selectedPaths[0]; 
                        string absolutePath = absolutePaths[0];
                        OnSelectedNewFile(newRelativePath, absolutePath);
                    }
                }
            }
        }

        // Returns true if a valid path is selected. Populates selectedPaths and absolutePaths with selected paths.
        protected virtual bool DoBrowseForFile(string unexpandedPath, bool fileMustExists, out string[] selectedPaths, out string[] absolutePaths)
        {
            string value = unexpandedPath;

            // Expands path macros in place; a true result adds FDF_RELATIVE_TO_TESTSTAND to the
            // dialog flags below.
            bool relativeToPlatformTools = mEngine.ExpandPathMacros(ref value);

            string expandedPath = TSPath.MakeValidPath(value);

            // A rooted start path selects the must-exist flag as the base; any other path selects
            // the any-file-in-directory flag.
            int flags = InternalPath.IsPathRooted(expandedPath) ? (int)FileDialogFlags.FDF_FILE_MUST_EXIST : (int)FileDialogFlags.FDF_ANY_FILE_INDIRECTORY;

            object filterIndex = FileDialogOptions.DefaultFilterIndex;
            object currentDirectoryPath = Type.Missing; // Causes function parameter to be omitted

            flags |= FileDialogOptions.AdditionalFlags;
            if (relativeToPlatformTools)
            {
                flags |= (int)FileDialogFlags.FDF_RELATIVE_TO_TESTSTAND;
            }
            if (mUseAbsolutePath)
            {
                // Absolute mode makes the dialog insist on absolute paths, matching the check
                // CalcAbsolutePath makes on rooted text.
                flags |= (int)(FileDialogFlags.FDF_AUTO_REMOVE_PATH_EXTENSIONS | FileDialogFlags.FDF_MUST_BE_ABSOLUTE_PATH | FileDialogFlags.FDF_ALLOW_UNSAFE);
            }
            if (FileDialogOptions.BrowseForDirectory)
            {
                flags |= (int)FileDialogFlags.FDF_SELECT_DIRECTORY;
            }
            if (FileDialogOptions.BrowseForFileOrDirectory)
            {
                flags |= mSelectFileOrDirectoryFlag;
            }

            int winflags = WinFileDialogFlags.OFN_HIDEREADONLY | FileDialogOptions.AdditionalWinFlags;
            // Either the argument or the FileDialogOptions setting is enough to add
            // OFN_FILEMUSTEXIST.
            if (fileMustExists || FileDialogOptions.FileMustExist)
            {
                winflags |= WinFileDialogFlags.OFN_FILEMUSTEXIST;
            }
            // A plain substring test, so any filter text containing "seq", such as "*.seq", turns
            // on the show-all-files default.
            if (FileDialogOptions.Filter.Contains("seq"))
            {
                flags |= (int)FileDialogFlags.FDF_SHOW_ALL_FILES_AS_DEFAULT;
            }
            return mEngine.DisplayFileDialog(FileDialogOptions.Title, FileDialogOptions.OKButtonText, expandedPath, out selectedPaths, out absolutePaths, flags, FileDialogOptions.DefaultExt, winflags, FileDialogOptions.Filter, CurrentSequenceFile, ref filterIndex, ref currentDirectoryPath);
        }

        protected virtual bool OnSelectedNewFile(string newRelativePath, string absolutePath)
        {
            // The returned value reports whether the combo box accepted the new text.
            return mComboBox.SetControlText(newRelativePath);
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
        }

        #endregion

        #region Windows.Forms Designer Generated Code
        private void mBrowseButton_Click(object sender, System.EventArgs e)
        {
            OnBrowseButtonClick();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathControl));
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            this.mBrowseButton = new TSButton();
            this.mTextBox = new TSTextBox();
            this.mTextBoxContainer = new TSTextBoxContainer();
            this.mComboBox = new TSComboBox();
            this.mButtonToolTip = new TSButtonToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mTimer
            // 
            this.mTimer.Interval = 2000;
            this.mTimer.Tick += new EventHandler(this.mTimer_Tick);
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBrowseButton.Location = new System.Drawing.Point(413, 0);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new System.Drawing.Size(24, 24);
            this.mBrowseButton.TabIndex = 3;
            this.mBrowseButton.Text = "B";
            this.mBrowseButton.UseVisualStyleBackColor = true;
            this.mBrowseButton.Click += new EventHandler(this.mBrowseButton_Click);
            // 
            // mTextBox
            // 
            this.mTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mTextBox.Location = new System.Drawing.Point(0, 22);
            this.mTextBox.MaxLength = 0;
            this.mTextBox.Name = "mTextBox";
            this.mTextBox.ReadOnly = true;
            this.mTextBox.Size = new System.Drawing.Size(410, 20);
            this.mTextBox.TabIndex = 2;
            this.mTextBox.VisibleChanged += new EventHandler(this.mTextBox_VisibleChanged);
            // 
            // mTextBoxContainer
            // 
            this.mTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mTextBoxContainer.Location = new System.Drawing.Point(0, 22);
            this.mTextBoxContainer.Name = "mTextBoxContainer";
            this.mTextBoxContainer.Size = new System.Drawing.Size(410, 20);
            this.mTextBoxContainer.TabIndex = 2;
            this.mTextBoxContainer.ChildControl = this.mTextBox;
            // 
            // mComboBox
            // 
            this.mComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mComboBox.Location = new System.Drawing.Point(0, 0);
            this.mComboBox.Name = "mComboBox";
            this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
            this.mComboBox.Size = new System.Drawing.Size(410, 19);
            this.mComboBox.TabIndex = 1;
            this.mComboBox.CommittedValue += new EventHandler(this.mComboBox_CommittedValue);
            this.mComboBox.CommittingValue += new System.ComponentModel.CancelEventHandler(this.mComboBox_CommittingValue);
            this.mComboBox.Changed += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler(this.mComboBox_Changed);
            this.mComboBox.RefreshedControlAppearance += new EventHandler(this.mComboBox_RefreshedControlAppearance);
            this.mComboBox.DropDown += new EventHandler(this.mComboBox_DropDown);
            // 
            // mButtonToolTip
            // 
            this.mButtonToolTip.ContainerControl = this;
            // 
            // PathControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mBrowseButton);
            this.Controls.Add(this.mTextBoxContainer);
            this.Controls.Add(this.mComboBox);
            this.Name = "PathControl";
            this.Size = new System.Drawing.Size(437, 43);
            this.Resize += new System.EventHandler(this.PathControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The watcher is disposed and set to null; components also owns the timer and the
                // tooltip, so disposing it releases both.
                if (mWriteWatcher != null)
                {
                    mWriteWatcher.Dispose();
                    mWriteWatcher = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region ITestStandControl Members

        /// <summary>
        /// Must be called before the control is used. It stores the engine, reads the slow file
        /// system settings, loads the translated messages and browse button image, fills the MRU
        /// list, and fetches the application manager. PopulateMRUList needs mEngine, and
        /// AddOpenSequenceFiles can only be enabled after mApplicationMgr is set here.
        /// </summary>
        public virtual void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            mEngine = initializationData.Engine;

            // Initialize a few statics
            const string forceSlowFileSystemStr = "ForceSlowFileSystem";
            const string isSlowFileSystemStr = "AssumeSlowFileSystem";

            PropertyObject engineConfig = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.ConfigFileType).Data;

            // A missing setting counts as a normal file system.
            sIsSlowFileSystem = engineConfig.Exists(isSlowFileSystemStr, 0) && engineConfig.GetValBoolean(isSlowFileSystemStr, 0);

            if (engineConfig.Exists(forceSlowFileSystemStr, 0))
            {
                // The configured number is cast to int and used as milliseconds of delay.
                sForceSlowFileSystem = (int)engineConfig.GetValNumber(forceSlowFileSystemStr, 0);
            }

            mTranslator = translator;
            mSearchingForPathText = translator.Translate("SEARCHING_FOR_PATH_TEXT", "COMMON_DLG");
            mFileNotFoundText = translator.Translate("FILE_NOT_FOUND_FULL_PATH_TEXT", "COMMON_DLG");
            mDirectoryNotFoundText = translator.Translate("DIRECTORY_NOT_FOUND_FULL_PATH_TEXT", "COMMON_DLG");
            mEmptyPathText = translator.Translate("EMPTY_FILE_NAME_FULL_PATH_TEXT", "COMMON_DLG");
            mEmptyDirectoryText = translator.Translate("EMPTY_DIRECTORY_NAME_FULL_PATH_TEXT", "COMMON_DLG");

            mBrowseButton.Text = "";
            mBrowseButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
            // A tooltip set before Initialize is kept; only an empty one gets the translated
            // default.
            if (MiscUtil.IsEmpty(BrowseButtonToolTip))
            {
                BrowseButtonToolTip = translator.Translate("BROWSE_FOR_FILE", "PATH_CONTROL");
            }

            PopulateMRUList();

            mApplicationMgr = mEngine.GetInternalOption(InternalOptions.InternalApplicationMgr) as ApplicationMgr;

            // Shows the placeholder until the first resolution writes the real path.
            mAbsolutePath = "";
            mTextBox.Text = "...";
        }

        public void ReleaseTestStandReferences()
        {
            // Goes through the setter, which also invalidates the workspace list if a sequence
            // file was set.
            CurrentSequenceFile = null;
        }

        #endregion

        #region IUndoControl Members

        [Browsable(false)]
        public bool HasDistinctRedoLocation => false;


        [Category("TestStand"),
         Browsable(true),
         Description("Require an absolute path.")]
        public bool UseAbsolutePath
        {
            set => mUseAbsolutePath = value;
            get => mUseAbsolutePath;
        }

        /// <summary>
        /// Undo returns to this control; there is no separate redo location, so GetRedoLocation
        /// returns null and HasDistinctRedoLocation is false.
        /// </summary>
        public virtual LocationSpec GetUndoLocation() => new(this);

        public virtual LocationSpec GetRedoLocation() => null;

        string IUndoControl.CommandDescription => CommandDescription;

        #endregion

    }
}
