/*
 * Shows sequence-analysis messages in a grid that can be filtered by status (active, ignored,
 * fixed), sorted and grouped by column. The user can inspect one message in a details pane and
 * change a message's status, its justification or where it is ignored. Callers run Initialize
 * first and then SetProject; a layout applied earlier is held back, and the grid is not rebuilt
 * until Initialize has finished. Every view change (display mode, sort, grouping, layout, edit)
 * invalidates the DragonRootData snapshot and assigns it back to the grid, which then pulls rows
 * through GetNumChildren and CreateChildData; ExpandSelectState records expansion and selection
 * before that and reapplies them afterwards. Column strings for each message are cached in
 * mMessageDictionary and must be cleared when messages or the project change, and edits go through
 * either the host's sequence-file undo calls or the cancelable BeginEditProject event, depending
 * on the display mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls.Ax;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;

using DragonNet;
using DragonNet.HeaderManager;

using NationalInstruments.TestStand.SeqEdit.Support;

namespace AnalyzerUI
{
    /// <summary>
    /// Implements IEditSupport so the host's edit commands reach this control; only copy does
    /// anything, and the other Do methods throw NotSupportedException.
    /// </summary>
    public class ProjectMessagesControl : UserControl, NationalInstruments.TestStand.TSUtils.IEditSupport
    {
        #region Constants
        /// <summary>
        /// Grid column IDs. They are also the keys of the saved layout's width dictionary and
        /// visible-column list, so renumbering them would make saved layouts apply widths and
        /// visibility to the wrong columns.
        /// </summary>
        static class MessagesDragonColumn
        {
            /// <summary>
            /// The severity column draws only an icon, so GetStringValue returns empty text for it,
            /// while copying to the clipboard still writes the severity string through
            /// GetTextForColumn.
            /// </summary>
            public const int Severity = 1;
            public const int Rule = 2;
            public const int Location = 3;
            public const int Text = 4;
            public const int File = 5;
            public const int RuleCategory = 6;
            /// <summary>
            /// Shown only in the two ignored-message modes; it is the one column whose cells can be
            /// edited in place.
            /// </summary>
            public const int JustificationToIgnore = 7;
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// One root object reused for every rebuild; after Invalidate it re-reads this control's
        /// sort, group and display fields the next time the grid asks it for rows.
        /// </summary>
        DragonRootData mRootDragonData;
        /// <summary>
        /// Set at the end of Initialize; until then RebuildAndRefreshDragon does nothing and
        /// ApplyTo stores the layout in mInitialLayout instead of applying it.
        /// </summary>
        bool mInitialized = false;

        #region Project

        /// <summary>
        /// Null until SetProject supplies one; the control stays disabled while it is null, and the
        /// root then lists no messages.
        /// </summary>
        Project mProject;
        /// <summary>
        /// Messages that the open sequence file ignores, read from the project for
        /// mSequenceFileHolder; they are the source list and the delete target in
        /// ShowingMessagesIgnoredBySequenceFile.
        /// </summary>
        AnalysisMessages mMessagesToIgnoreInSequenceFile;
        ITSFileHolder mSequenceFileHolder;
        /// <summary>
        /// True when Initialize received a file holder; it decides which ignored-messages entry the
        /// Show list offers and hides the project-level Ignore command.
        /// </summary>
        bool mForSequenceFileDocument;

        #endregion

        #region Sorting and Grouping

        /// <summary>
        /// -1 means ungrouped; any other value is a MessagesDragonColumn ID whose text forms the
        /// groups.
        /// </summary>
        int mGroupColumnID = -1;
        /// <summary>
        /// -1 means unsorted, and the messages then keep the order of their source collection.
        /// </summary>
        int mSortColumnID = -1;
        SortOrder mSortOrder = SortOrder.None;

        /// <summary>
        /// One saved expansion and selection state per display mode, so switching views can bring
        /// back the state last saved for that mode.
        /// </summary>
        Dictionary<DisplayMode, ExpandSelectState> mExpandStates = new Dictionary<DisplayMode, ExpandSelectState>();
        #endregion

        /// <summary>
        /// Which subset of messages is shown; normally changed through the DisplayMode property,
        /// but SetDisplayModeFromLayout writes it directly when a layout is applied.
        /// </summary>
        DisplayMode mDisplayMode;

        #region Analyzer UI
        /// <summary>
        /// Host callbacks for navigating to locations and editing sequence files;
        /// GotoSelectedMessageLocation does nothing while it is null.
        /// </summary>
        IAnalyzerHostApplication mHostApplication;

        #endregion

        #region UI Layout and Control Setup
        /// <summary>
        /// Guards ApplyTo against reentry, and stops header changes made while a layout is being
        /// applied from raising LayoutChanged.
        /// </summary>
        bool mSettingLayout;

        /// <summary>
        /// True only inside RefreshData, so the selection-changed handler skips the details pane
        /// and MessageSelectionChanged during the temporary selections of a rebuild.
        /// </summary>
        bool mRebuildingForRefresh;

        /// <summary>
        /// Layout given to ApplyTo before Initialize ran; Initialize applies only its column part.
        /// </summary>
        ProjectMessagesControlLayout mInitialLayout;

        #endregion

        #region UI Controls Data
        /// <summary>
        /// Read only by CustomizeContextMenu, where it disables the hide, ignore, make-active and
        /// delete items; goto, copy and configure-rule are unaffected.
        /// </summary>
        bool mReadOnly = false;

        /// <summary>
        /// Mirrors the visibility of the button panel; the panel starts hidden, matching the false
        /// default.
        /// </summary>
        bool mShowButtons;

        /// <summary>
        /// Read only by InitializeShowingComboBox, so it must be set before Initialize for the
        /// analyzed-files entry to appear.
        /// </summary>
        bool mShowAnalyzedFiles;

        #region MessageDetails
        /// <summary>
        /// InitializeDetailsControl pads every heading to the longest one's length, so in the
        /// monospace details font the colons line up.
        /// </summary>
        string mDetailsFileHeading;
        string mDetailsMessageHeading;
        string mDetailsLocationHeading;
        string mDetailsRuleHeading;
        string mDetailsDescriptionHeading;
        /// <summary>
        /// Pixel width of the longest heading plus " :" in the bold font; continuation lines of a
        /// detail are indented by this amount.
        /// </summary>
        int mDetailsHangingIndent;
        /// <summary>
        /// Both fonts are created in InitializeDetailsControl and disposed in Dispose.
        /// </summary>
        Font mDetailsBoldFont;
        Font mDetailsRegularFont;
        #endregion
        #endregion

        #region Column Definitions
        /// <summary>
        /// Kept so UpdateControlsForCurrentDisplayMode can show or hide these two columns as the
        /// display mode changes.
        /// </summary>
        ConfigurableColumn mJustificationColumn;
        ConfigurableColumn mFileColumn;
        #endregion

        #endregion

        #region Private Message Data Structures

        /// <summary>
        /// Display strings for one message, built once from the message and the project's rule
        /// table and cached in mMessageDictionary; every column getter reads from here instead of
        /// querying the message again.
        /// </summary>
        class MessageData
        {
            public MessageData(Project project, AnalysisMessage message)
            {
                mText = message.Text;
                mSeverity = message.Severity;
                mSeverityString = Utilities.GetSeverityString(message.Severity);
                // A null or empty justification is replaced by the localized NONE text, so the
                // column never appears blank.
                mJustificationToIgnore = message.JustificationForIgnore;
                if (String.IsNullOrEmpty(mJustificationToIgnore))
                {
                    mJustificationToIgnore = LocalizeString("NONE");
                }
                // Only the first location feeds the file, file-name and location strings; a
                // message with no locations gets NONE for all three.
                if (message.Locations.Count > 0)
                {
                    mFilePath = message.Locations[0].FilePath;
                    mFileName = message.Locations[0].FileDisplayName;
                    mLocation = message.Locations[0].PropertyPathWithNames;
                    // Code-module locations get the type name in front, so type T with path A.B
                    // shows as T.A.B.
                    if (message.Locations[0].Kind == LocationKinds.LocationKind_CodeModule)
                    {
                        mLocation = message.Locations[0].TypeName + "." + mLocation;
                    }
                    else
                    {
                        // The match ignores case, so both "Data.Step" and "data.Step" become
                        // "Step".
                        if (mLocation.StartsWith("Data.", StringComparison.OrdinalIgnoreCase))
                        {
                            mLocation = mLocation.Remove(0, 5);     // Remove the "Data." prefix. The "Files" column shows the source of the message.
                        }
                    }
                }
                else
                {
                    mFilePath = LocalizeString("NONE");
                    mFileName = LocalizeString("NONE");
                    mLocation = LocalizeString("NONE");
                }
                // When the rule lookup yields null, the raw rule id stands in for the name, and
                // category and description read NONE.
                Rule rule = project.RulesUsedForAnalysis[message.RuleId];
                if (rule != null)
                {
                    mRuleName = rule.Name;
                    mRuleCategory = rule.Category;
                    mRuleDescription = rule.Description;
                }
                else
                {
                    mRuleName = message.RuleId;
                    mRuleCategory = LocalizeString("NONE");
                    mRuleDescription = LocalizeString("NONE");
                }
            }

            public string FilePath
            {
                get { return mFilePath; }
            }

            public string FileName
            {
                get { return mFileName; }
            }

            public string Location
            {
                get { return mLocation; }
            }

            public string RuleName
            {
                get { return mRuleName; }
            }

            public string RuleCategory
            {
                get { return mRuleCategory; }
            }

            public string RuleDescription
            {
                get { return mRuleDescription; }
            }

            public string SeverityString
            {
                get { return mSeverityString; }
            }

            public string Text
            {
                get { return mText; }
            }

            public RuleSeverity Severity
            {
                get { return mSeverity; }
            }

            public string JustificationToIgnore
            {
                get { return mJustificationToIgnore; }
            }

            string mFilePath;
            string mFileName;
            string mLocation;

            string mRuleName;
            string mRuleCategory;
            string mRuleDescription;

            string mText;
            string mSeverityString;
            RuleSeverity mSeverity;
            string mJustificationToIgnore;
        }

        /// <summary>
        /// One group bucket: the identifier that decides membership, the text shown on the group
        /// row, and its messages in the order they were added, which is the sorted message order.
        /// </summary>
        class GroupData
        {
            public GroupData(string groupIdentifier, string groupDisplayText)
            {
                mGroupDisplayText = groupDisplayText;
                mGroupIdentifier = groupIdentifier;
            }

            public string GroupIdentifier
            {
                get { return mGroupIdentifier; }
            }

            public string GroupDisplayText
            {
                get { return mGroupDisplayText; }
            }

            public IList<AnalysisMessage> Messages
            {
                get { return mGroupItems; }
            }

            string mGroupIdentifier;
            string mGroupDisplayText;

            List<AnalysisMessage> mGroupItems = new List<AnalysisMessage>();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds only the child controls; columns, combo boxes and handlers are set up later by
        /// Initialize.
        /// </summary>
        public ProjectMessagesControl()
        {
            InitializeComponent();
            // The list style was in the designer's saved control state, which the plain .resx lacks.
            mShowMessagesComboBox.Style = NationalInstruments.TestStand.Interop.Controls.ComboBoxStyles.DropDownList;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Must run once before SetProject, and a non-null file holder switches the control to
        /// sequence-file document mode. The order of steps matters: columns are added before
        /// InitializeGroupingComboBox lists them, mForSequenceFileDocument is set before
        /// InitializeShowingComboBox picks its entries, and mInitialized is set last so that no
        /// rebuild runs on a half-configured control.
        /// </summary>
        public void Initialize(IAnalyzerHostApplication hostApplication, NationalInstruments.TestStand.SeqEdit.Support.ITSFileHolder sequenceFileHolder = null)
        {
            // Stays disabled until SetProject receives a non-null project.
            Enabled = false;
            mHostApplication = hostApplication;

            mForSequenceFileDocument = (sequenceFileHolder != null);
            mSequenceFileHolder = sequenceFileHolder;

            mMessagesDragon.HeaderImageList = Utilities.GetImageList();

            mStartAnalysisButton.Image = Utilities.GetImage("NI_Analyzer\\RestartAnalysis.ico");
            mStopAnalysisButton.Image = Utilities.GetImage("NI_Analyzer\\StopAnalysis.ico");
            mSaveReportButton.Image = Utilities.GetImage("NI_Analyzer\\SaveReport.ico");
            mShowProjectButton.Image = Utilities.GetImage("NI_Analyzer\\CurrentPrj.ico");
            mShowAnalyzerOptionsButton.Image = Utilities.GetImage("NI_Analyzer\\AnalyzerSettings.ico");

            mStartAnalysisButton.ToolTipText = LocalizeString("START_ANALYSIS_BUTTON_TOOLTIP");
            mStopAnalysisButton.ToolTipText = LocalizeString("STOP_ANALYSIS_BUTTON_TOOLTIP");
            mSaveReportButton.ToolTipText = LocalizeString("SAVE_REPORT_BUTTON_TOOLTIP");
            mShowProjectButton.ToolTipText = LocalizeString("SHOW_PROJECT_BUTTON_TOOLTIP");
            mShowAnalyzerOptionsButton.ToolTipText = LocalizeString("SHOW_ANALYZER_OPTIONS_TOOLTIP");

            // The header text is empty because the header shows an image, so the menu text names
            // the column in the header menu and the Group By list. Equal minimum and maximum
            // widths of 35 keep the icon column from being resized.
            var sevColumn = mMessagesDragon.ConfigurableColumns.Add(string.Empty, 35, MessagesDragonColumn.Severity);
            sevColumn.MenuItemText = "MESSAGE_SEVERITY_COLUMN";
            sevColumn.Column.MaximumWidth = 35;
            sevColumn.Column.MinimumWidth = 35;

            mMessagesDragon.GridLines = false;
            mMessagesDragon.HorizonalGridLinesOnly = true;
            // The remaining headers are resource keys, and their widths match the layout defaults.
            // Category starts hidden, Text can never be hidden, and the justification column is
            // also edited in place.
            mMessagesDragon.ConfigurableColumns.Add("MESSAGE_RULE_COLUMN", 100, MessagesDragonColumn.Rule);
            mMessagesDragon.ConfigurableColumns.Add("MESSAGE_CATEGORY_COLUMN", 50, MessagesDragonColumn.RuleCategory, ColumnFlags.InitiallyHidden);
            mMessagesDragon.ConfigurableColumns.Add("MESSAGE_TEXT_COLUMN", 300, MessagesDragonColumn.Text, ColumnFlags.VisibilityNotConfigurable);
            mFileColumn = mMessagesDragon.ConfigurableColumns.Add("MESSAGE_FILE_COLUMN", 200, MessagesDragonColumn.File);
            mMessagesDragon.ConfigurableColumns.Add("MESSAGE_LOCATION_COLUMN", 300, MessagesDragonColumn.Location);
            mJustificationColumn = mMessagesDragon.ConfigurableColumns.Add("MESSAGE_IGNORE_JUSTIFICATION_COLUMN", 300, MessagesDragonColumn.JustificationToIgnore, ColumnFlags.VisibilityNotConfigurable | ColumnFlags.InPlaceEditable);

            // A header click drives Sort, and the context menu is rebuilt each time it opens.
            mMessagesDragon.HeaderLeftClick += new HeaderLeftClickEventHandler(mMessagesDragon_HeaderLeftClick);
            mMessagesDragon.PrepareContextMenu += new PrepareContextMenuEventHandler(mMessagesDragon_PrepareContextMenu);

            // Changing removes group rows from a multiple selection; Changed then updates the
            // details pane and notifies listeners.
            mMessagesDragon.SelectedRowChanging += new SelectionChangeEventHandler(mMessagesDragon_SelectedRowChanging);
            mMessagesDragon.SelectedRowChanged += new SelectionChangeEventHandler(mMessagesDragon_SelectedRowChanged);

            InitializeDetailsControl();

            mAnalyzedFilesControl.Initialize(); // not strictly necessary, but doesn't do any harm

            // The root reads this control's settings only when the grid asks for rows, so creating
            // it here does not build any rows yet.
            mRootDragonData = new DragonRootData(this);

            InitializeGroupingComboBox();
            InitializeShowingComboBox();

            // Replaces the resource keys used as Text on child controls and menu items with
            // localized strings.
            Utilities.LocalizeStrings(this, ResourceString);
            Utilities.LocalizeStrings(mContextMenu.MenuItems, ResourceString);

            // A layout that arrived before initialization is applied now, but only its columns;
            // its sort, grouping and display mode are not applied.
            mInitialized = true;
            if (mInitialLayout != null)
            {
                SetLayout(mInitialLayout, SetLayoutOption.SetColumnLayoutOnly);
            }
        }

        /// <summary>
        /// Resource section name for every localized string of this control.
        /// </summary>
        static string ResourceString
        {
            get { return "ANALYZER_PROJECT_MESSAGES_CONTROL"; }
        }

        static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, ResourceString);
        }

        #region ISequenceFileDocument
        [DefaultValue(null)]
        [Category("TestStand")]
        public ITSFileHolder SequenceFileHolder
        {
            get { return mSequenceFileHolder; }
        }

        /// <summary>
        /// Reads the file's ignored messages from the project again and refreshes; it needs both a
        /// project and a file holder, so it applies only to the sequence-file document case.
        /// </summary>
        public void UpdateForSequenceFileChange()
        {
            mMessagesToIgnoreInSequenceFile = mProject.GetMessagesIgnoredInFile(mSequenceFileHolder.FileObject);
            RefreshData();
        }

        /// <summary>
        /// This method ensures that mMessagesToIgnoreInSequenceFile has been initialized.
        /// </summary>
        public void InitializeMessagesToIgnoreInSequenceFile()
        {
            // Unlike UpdateForSequenceFileChange, it leaves the grid as it is.
            mMessagesToIgnoreInSequenceFile = mProject.GetMessagesIgnoredInFile(mSequenceFileHolder.FileObject);
        }
        #endregion

        #region Public Properties
        [DefaultValue(false)]
        [Category("TestStand")]
        public bool ReadOnly
        {
            get { return mReadOnly; }

            set { mReadOnly = value; }
        }

        [DefaultValue(false)]
        [Description("Gets or sets whether the start, stop and save report buttons are visible.")]
        [Category("TestStand")]
        public bool ShowButtons
        {
            get
            {
                return mShowButtons;
            }
            set
            {
                // The button panel is touched only when the value actually changes.
                if (mShowButtons != value)
                {
                    mShowButtons = value;
                    mButtonPanel.Visible = mShowButtons;
                }
            }
        }

        [DefaultValue(false)]
        [Description("Gets or sets whether the AnalyzedFiles option is available in the Show combobox.")]
        [Category("TestStand")]
        public bool ShowAnalyzedFiles
        {
            get
            {
                return mShowAnalyzedFiles;
            }
            set
            {
                // Changing it after Initialize does not alter the Show list, which has already
                // been filled.
                if (mShowAnalyzedFiles != value)
                {
                    mShowAnalyzedFiles = value;
                }
            }
        }

        [Browsable(false)]
        public int NumSelectedMessages
        {
            get
            {
                // Counts grid rows, so a selected group row is counted too.
                return mMessagesDragon.SelectedRows.Count;
            }
        }

        [Browsable(false)]
        public AnalyzedFilesControl AnalyzedFilesControl
        {
            get { return mAnalyzedFilesControl; }
        }

        [Browsable(false)]
        public TSButton StartAnalysisButton
        {
            get { return mStartAnalysisButton; }
        }

        [Browsable(false)]
        public TSButton StopAnalysisButton
        {
            get { return mStopAnalysisButton; }
        }

        [Browsable(false)]
        public TSButton SaveReportButton
        {
            get { return mSaveReportButton; }
        }

        [Browsable(false)]
        public TSButton ShowCurrentProjectButton
        {
            get { return mShowProjectButton; }
        }

        [Browsable(false)]
        public TSButton ShowAnalyzerOptionsButton
        {
            get { return mShowAnalyzerOptionsButton; }
        }
        #endregion

        #region Events

        [Category("TestStand")]
        [Description("Raised when column widths or order changes, when sort order or column changes and when grouping changes.")]
        public event System.EventHandler LayoutChanged;

        [Category("TestStand")]
        [Description("Raised when user edits/changes a setting.")]
        public event System.EventHandler Modified;

        [Category("TestStand")]
        [Description("Raised when user makes changes that affect one or more sequence files not associated with this control.")]
        public event System.EventHandler ModifiedSequenceFiles;

        [Category("TestStand")]
        [Description("Raised when user initiates an edit on the project. The edit can be canceled by the event handler.")]
        public event CancelEventHandler BeginEditProject;

        [Category("TestStand")]
        [Description("Raised when user chooses to configure a rule from the messages window.")]
        public event EventHandler<ConfigureRuleEventArgs> ConfigureRule;

        [Category("TestStand")]
        [Description("Raised when selection of messages changes.")]
        public event System.EventHandler MessageSelectionChanged;

        [Category("TestStand")]
        [Description("Raised when display mode changes.")]
        public event System.EventHandler DisplayModeChanged;

        /// <summary>
        /// LayoutChanged is raised for display-mode, grouping, sort and header changes, but not
        /// while ApplyTo is applying a layout.
        /// </summary>
        private void OnLayoutChanged(System.EventArgs e)
        {
            if (LayoutChanged != null)
            {
                LayoutChanged(this, e);
            }
        }

        private void OnMessageSelectionChanged(System.EventArgs e)
        {
            if (MessageSelectionChanged != null)
            {
                MessageSelectionChanged(this, e);
            }
        }

        private void OnDisplayModeChanged(System.EventArgs e)
        {
            if (DisplayModeChanged != null)
            {
                DisplayModeChanged(this, e);
            }
        }

        /// <summary>
        /// The project is marked dirty before Modified is raised, so handlers already see
        /// IsModified set.
        /// </summary>
        private void OnModifiedDisplayedMessages()
        {
            mProject.IsModified = true;

            if (Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true unless a handler sets Cancel; with no handler attached, the edit always
        /// proceeds.
        /// </summary>
        bool RaiseBeginEditProjectEvent()
        {
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            OnBeginEditProject(cancelEventArgs);
            return (!cancelEventArgs.Cancel);
        }

        private void OnBeginEditProject(CancelEventArgs e)
        {
            if (BeginEditProject != null)
            {
                BeginEditProject(this, e);
            }
        }

        /// <summary>
        /// Column drags and resizes raise LayoutChanged unless ApplyTo itself is changing the
        /// header.
        /// </summary>
        private void mMessagesDragon_HeaderLayoutChanged(System.Object sender, EventArgs e)
        {
            if (!mSettingLayout)
            {
                OnLayoutChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Column changes in the analyzed-files view count as a layout change here, because this
        /// control's layout also stores those widths.
        /// </summary>
        private void mAnalyzedFilesControl_LayoutChanged(System.Object sender, EventArgs e)
        {
            OnLayoutChanged(EventArgs.Empty);
        }

        private void OnConfigureRule(ConfigureRuleEventArgs e)
        {
            if (ConfigureRule != null)
            {
                ConfigureRule(this, e);
            }
        }
        #endregion
        #endregion

        #region Details Control
        /// <summary>
        /// Prepares the headings and fonts for the details pane. For example, if the longest
        /// heading has 16 characters, a 4-character heading gets 12 trailing spaces, so every
        /// heading plus " : " ends at the same column in the monospace font.
        /// </summary>
        private void InitializeDetailsControl()
        {
            // Initialize localized headings.
            mDetailsFileHeading = LocalizeString("DETAILS_FILE");
            mDetailsMessageHeading = LocalizeString("DETAILS_MESSAGE_TEXT");
            mDetailsLocationHeading = LocalizeString("DETAILS_LOCATION");
            mDetailsRuleHeading = LocalizeString("DETAILS_RULE_NAME");
            mDetailsDescriptionHeading = LocalizeString("DETAILS_RULE_DESCRIPTION");

            // Initialize fonts.
            mDetailsRegularFont = new Font(FontFamily.GenericMonospace, 8.25f);
            mDetailsBoldFont = new Font(FontFamily.GenericMonospace, 8.25f, FontStyle.Bold);

            // Pad out the shorter headings so they align.
            string longestHeading = String.Empty;
            List<string> headings = new List<string>() { mDetailsFileHeading, mDetailsMessageHeading, mDetailsLocationHeading, mDetailsRuleHeading, mDetailsDescriptionHeading };
            foreach (string heading in headings)
            {
                if (heading.Length > longestHeading.Length)
                {
                    longestHeading = heading;
                }
            }

            int longestHeadingLength = longestHeading.Length;
            mDetailsFileHeading = mDetailsFileHeading.PadRight(longestHeadingLength);
            mDetailsMessageHeading = mDetailsMessageHeading.PadRight(longestHeadingLength);
            mDetailsLocationHeading = mDetailsLocationHeading.PadRight(longestHeadingLength);
            mDetailsRuleHeading = mDetailsRuleHeading.PadRight(longestHeadingLength);
            mDetailsDescriptionHeading = mDetailsDescriptionHeading.PadRight(longestHeadingLength);

            // Initialize the details hanging indent based on the length of the longest heading.
            string headingWithColon = longestHeading + " :";
            // The width of the longest bold heading followed by " :" becomes the hanging indent,
            // so continuation lines start about where the first line's value starts.
            Size headingSize = TextRenderer.MeasureText(headingWithColon, mDetailsBoldFont);
            mDetailsHangingIndent = headingSize.Width;
        }

        /// <summary>
        /// Rebuilds the pane from scratch in the order message, file, location, rule, description;
        /// the file line uses the full path instead of the file name shown in the grid.
        /// </summary>
        private void UpdateMessageDetails(AnalysisMessage message)
        {
            mMessageDetails.Clear();

            AddMessageDetail(mDetailsMessageHeading, GetTextForColumn(MessagesDragonColumn.Text, message));
            AddMessageDetail(mDetailsFileHeading, GetTextDetailsForColumn(MessagesDragonColumn.File, message));
            AddMessageDetail(mDetailsLocationHeading, GetTextForColumn(MessagesDragonColumn.Location, message));
            AddMessageDetail(mDetailsRuleHeading, GetTextForColumn(MessagesDragonColumn.Rule, message));
            AddMessageDetail(mDetailsDescriptionHeading, GetRuleDescription(message));
        }

        /// <summary>
        /// Appends one heading and its value at the caret, which stays at the end of the text after
        /// Clear, so each SelectedText assignment adds to the end. Indent settings apply to the
        /// text inserted after they are set.
        /// </summary>
        private void AddMessageDetail(string heading, string text)
        {
            mMessageDetails.SelectionIndent = 0;
            mMessageDetails.SelectionHangingIndent = mDetailsHangingIndent;
            mMessageDetails.SelectionFont = mDetailsBoldFont;
            mMessageDetails.SelectedText = heading + " : ";

            // Splitting on "\n" turns "a\nb\nc" into three lines: "a" follows the heading, and "b"
            // and "c" get the hanging indent.
            string[] textLines = text.Split(new string[] { "\n" }, StringSplitOptions.None);

            // No indent on first line. Indent starts on second line.
            // This is done with SelectionIndent = 0 and SelectionHangingIndent = mDetailsHangingIndent.
            mMessageDetails.SelectionFont = mDetailsRegularFont;
            mMessageDetails.SelectedText = textLines[0] + Environment.NewLine;            // Print the first line.

            // Set up for hanging indent
            mMessageDetails.SelectionIndent = mDetailsHangingIndent;
            mMessageDetails.SelectionHangingIndent = 0;

            // Print the remaining lines.
            for (int index = 1; index < textLines.Length; ++index)
            {
                mMessageDetails.SelectedText = textLines[index] + Environment.NewLine;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Details appear only when exactly one message row is selected; several rows or a group
        /// row leave the pane empty.
        /// </summary>
        private void mMessagesDragon_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mRebuildingForRefresh)
            {
                mMessageDetails.Text = "";
                if (mMessagesDragon.SelectedRows.Count == 1)
                {
                    UngroupedDragonRowData ungroupedData = mMessagesDragon.GetRowData(mMessagesDragon.SelectedRows.FirstSelectedRow) as UngroupedDragonRowData;
                    if (ungroupedData != null)
                    {
                        AnalysisMessage message = ungroupedData.Message;
                        UpdateMessageDetails(message);
                    }
                }

                OnMessageSelectionChanged(System.EventArgs.Empty);
            }
        }

        private void mMessagesDragon_SelectedRowChanging(object sender, SelectionChangedEventArgs e)
        {
            // A single selected group row is allowed and left alone; only multiple selections are
            // filtered.
            if (mMessagesDragon.SelectedRows.MultipleRowsSelected)
            {
                // Groups can be selected, but not multiselected, so make sure to remove groups 
                // from the multi-selected set. This will reset the hilite to the last selected cell -
                // it can't be preserved in this case.
                foreach (int row in mMessagesDragon.SelectedRows.Clone())
                {
                    // The loop runs over a clone because SetRowHilite(row, false, false) changes
                    // the live selection.
                    if ((mMessagesDragon.GetRowData(row).RowOptions & RowOptionFlags.SpanAllColumns) != 0)
                    {
                        mMessagesDragon.SelectedRows.SetRowHilite(row, false, false);
                    }
                }
            }
        }

        #region Grouping
        /// <summary>
        /// The first entry, NONE, carries -1 (ungrouped); each column after it carries its ID, so
        /// the chosen item's Value goes straight into GroupedColumn. Hidden columns are listed too.
        /// </summary>
        private void InitializeGroupingComboBox()
        {
            mGroupMessagesComboBox.Items.Add(new AnalyzerComboBoxItem("NONE", -1, ResourceString));
            foreach (ConfigurableColumn configurableColumn in mMessagesDragon.ConfigurableColumns)
            {
                mGroupMessagesComboBox.Items.Add(new AnalyzerComboBoxItem(configurableColumn.MenuItemText, configurableColumn.Column.ID, ResourceString));
            }
            AnalyzerComboBoxItem.SelectItemInComboBox(mGroupMessagesComboBox, mGroupColumnID);
        }
        #endregion

        #region Showing
        /// <summary>
        /// Offers active messages, one of the two ignored-message modes depending on the document
        /// kind, fixed messages, and optionally analyzed files. Each item's value is the
        /// DisplayMode that mShowMessagesComboBox_Changed assigns.
        /// </summary>
        private void InitializeShowingComboBox()
        {
            mShowMessagesComboBox.Items.InsertItem(-1, new AnalyzerComboBoxItem("ACTIVE_MESSAGES", DisplayMode.ShowingActiveMessages, ResourceString));

            if (mForSequenceFileDocument)
            {
                mShowMessagesComboBox.Items.InsertItem(-1, new AnalyzerComboBoxItem("SEQFILE_IGNORED_MESSAGES", DisplayMode.ShowingMessagesIgnoredBySequenceFile, ResourceString));
            }
            else
            {
                mShowMessagesComboBox.Items.InsertItem(-1, new AnalyzerComboBoxItem("PROJECT_IGNORED_MESSAGES", DisplayMode.ShowingMessagesIgnoredByProject, ResourceString));
            }

            mShowMessagesComboBox.Items.InsertItem(-1, new AnalyzerComboBoxItem("FIXED_MESSAGES", DisplayMode.ShowingFixedMessages, ResourceString));

            if (mShowAnalyzedFiles)
            {
                AnalyzerComboBoxItem analyzedFileItem = new AnalyzerComboBoxItem("ANALYZED_FILES", DisplayMode.ShowingAnalyzedFiles, ResourceString);
                analyzedFileItem.HasSeparatorAbove = true;
                mShowMessagesComboBox.Items.InsertItem(-1, analyzedFileItem);
            }

            AnalyzerComboBoxItem.SelectItemInComboBox(mShowMessagesComboBox, DisplayMode.ShowingActiveMessages);
        }

        /// <summary>
        /// Setting the current value does nothing. A new mode updates the visible controls,
        /// rebuilds the grid while keeping group expansion, and raises LayoutChanged and then
        /// DisplayModeChanged.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return mDisplayMode; }

            set
            {
                if (mDisplayMode != value)
                {
                    mDisplayMode = value;
                    UpdateControlsForCurrentDisplayMode();
                    // Avoid calling RebuildAndRefreshDragon if displaying AnalyzedFiles because AnalyzedFilesControl handles the refreshes differently, and because
                    // the Dragon isn't even loaded at the time this happens.
                    if (mDisplayMode != DisplayMode.ShowingAnalyzedFiles)
                    {
                        RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion);
                    }

                    OnLayoutChanged(EventArgs.Empty);
                    OnDisplayModeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Writes the field directly, with no events and no rebuild; ApplyTo follows up with
        /// RefreshAfterLayoutChange. For example, a layout saved with
        /// ShowingMessagesIgnoredByProject and applied to a sequence-file document becomes
        /// ShowingMessagesIgnoredBySequenceFile.
        /// </summary>
        private void SetDisplayModeFromLayout(DisplayMode displayModeFromLayout)
        {
            // Eliminate invalid display modes. This can happen when the same layout is used with the sequence file and project editing components,
            // or when a user has a layout file that was created by a prior version of TestStand.
            if ((displayModeFromLayout == DisplayMode.ShowingMessagesIgnoredBySequenceFile) && (mForSequenceFileDocument == false))
            {
                mDisplayMode = DisplayMode.ShowingMessagesIgnoredByProject;
            }
            else if ((displayModeFromLayout == DisplayMode.ShowingMessagesIgnoredByProject) && mForSequenceFileDocument)
            {
                mDisplayMode = DisplayMode.ShowingMessagesIgnoredBySequenceFile;
            }
            else
            {
                mDisplayMode = displayModeFromLayout;
            }
        }

        /// <summary>
        /// Used by the standard analyzer to show the first error when analysis completes.
        /// </summary>
        public void ScrollToFirstError()
        {
            AnalyzerComboBoxItem.SelectItemInComboBox(mShowMessagesComboBox, DisplayMode.ShowingActiveMessages);
            // The row comes from the root's last built list, so it is -1 when the view is grouped
            // or holds no error, and then nothing scrolls.
            int row = mRootDragonData.GetIndexOfFirstError();
            if (row >= 0)
            {
                mMessagesDragon.ScrollToRow(row);
            }
        }

        /// <summary>
        /// Display messages should be scrolled up to the top before starting analysis. Do this after analysis too.
        /// It's unclear why someone would want some arbitrary scroll position post-analysis.
        /// </summary>
        public void ScrollToTopIfNothingIsSelected()
        {
            // IsEmpty reads the root's cached list, so it reflects the last rebuild and not any
            // later change to the project.
            if (!mRootDragonData.IsEmpty())
            {
                if (NumSelectedMessages == 0)
                {
                    mMessagesDragon.ScrollToRow(0);
                }
            }
        }
        #endregion
        #endregion

        #region Copy
        /// <summary>
        /// Builds tab-separated text: one header line with every column's menu text, hidden columns
        /// included, then one line per selected row. Message rows use GetTextForColumn, so severity
        /// appears as text; group rows give only their display text. For example, headers H1 and H2
        /// and one message give "H1\tH2", a newline, then "v1\tv2".
        /// </summary>
        public string GetSelectedMessagesAsText()
        {
            string copiedText = String.Empty;

            // Copy column headers.
            foreach (ConfigurableColumn col in mMessagesDragon.ConfigurableColumns)
            {
                if (copiedText.Length > 0)
                {
                    copiedText += "\t";
                }
                copiedText += col.MenuItemText;
            }

            // Copy the selected rows.
            foreach (int row in mMessagesDragon.SelectedRows.Clone())
            {
                // Add end of line at the end of the previous line.
                if (copiedText.Length != 0)
                {
                    copiedText += Environment.NewLine;
                }

                Data dragonData = mMessagesDragon.GetRowData(row);
                if ((dragonData.RowOptions & RowOptionFlags.SpanAllColumns) != 0)
                {
                    GroupedDragonRowData groupData = (GroupedDragonRowData)dragonData;
                    copiedText += groupData.GroupDisplayText;
                }
                else
                {
                    string messageLine = String.Empty;
                    UngroupedDragonRowData ungroupedData = (UngroupedDragonRowData)dragonData;
                    AnalysisMessage message = ungroupedData.Message;
                    foreach (ConfigurableColumn col in mMessagesDragon.ConfigurableColumns)
                    {
                        if (messageLine.Length > 0)
                        {
                            messageLine += "\t";
                        }
                        messageLine += GetTextForColumn(col.Column.ID, message);
                    }
                    copiedText += messageLine;
                }
            }

            return copiedText;
        }
        #endregion

        #region Sorting and grouping
        /// <summary>
        /// Changing the group column rebuilds without keeping expansion or selection, because the
        /// old groups no longer exist.
        /// </summary>
        private int GroupedColumn
        {
            get { return mGroupColumnID; }

            set
            {
                if (mGroupColumnID != value)
                {
                    mGroupColumnID = value;
                    RebuildAndRefreshDragon(RefreshOptions.None);
                    OnLayoutChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A request to sort by the grouped column is ignored. Otherwise the stored sort, the
        /// header arrow and the grid are all updated, keeping expansion and selection.
        /// </summary>
        private void Sort(SortOrder sortOrder, int columnID)
        {
            // Don't allow sorting to be set to the column being grouped by.
            if (mGroupColumnID != columnID)
            {
                mSortColumnID = columnID;
                mSortOrder = sortOrder;
                mMessagesDragon.SetSortState(mSortOrder, mSortColumnID);
                RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion | RefreshOptions.PreserveSelectedRows);
                OnLayoutChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region Project Data Population
        /// <summary>
        /// Switches between the analyzed-files view and the grid with its details split; the
        /// grouping controls are disabled while analyzed files are shown. The analyzed-files view
        /// is refreshed just before it becomes visible.
        /// </summary>
        private void UpdateControlsForCurrentDisplayMode()
        {
            bool showingAnalyzedFiles = (mDisplayMode == DisplayMode.ShowingAnalyzedFiles);
            if (showingAnalyzedFiles)
            {
                mAnalyzedFilesControl.RefreshViews();
            }
            mAnalyzedFilesControl.Visible = showingAnalyzedFiles;

            splitContainer1.Visible = !showingAnalyzedFiles;
            mGroupMessagesComboBox.Enabled = !showingAnalyzedFiles;
            mGroupByLabel.Enabled = !showingAnalyzedFiles;

            // If the Dragon ends up with too many columns for the current display mode, just hide 
            // the extra columns. The user will be able to show them again, so there's no harm done.
            mJustificationColumn.Visible = (mDisplayMode == DisplayMode.ShowingMessagesIgnoredByProject || mDisplayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile);
            // The file column is hidden in the sequence-file ignored view, where
            // GotoSelectedMessageLocation uses the open document's file in place of each message's
            // stored path.
            mFileColumn.Visible = (mDisplayMode != DisplayMode.ShowingMessagesIgnoredBySequenceFile);
        }

        /// <summary>
        /// Pushes the fields that ApplyTo has just set back into the header sort arrow, both combo
        /// boxes and the visible panes, then rebuilds unless analyzed files are showing.
        /// </summary>
        private void RefreshAfterLayoutChange()
        {
            ClearSortingIfSortedColumnNotVisible();
            mMessagesDragon.SetSortState(mSortOrder, mSortColumnID);

            AnalyzerComboBoxItem.SelectItemInComboBox(mShowMessagesComboBox, mDisplayMode);
            AnalyzerComboBoxItem.SelectItemInComboBox(mGroupMessagesComboBox, mGroupColumnID);
            UpdateControlsForCurrentDisplayMode();
            // If we're displaying the analyzed files, defer the rebuild and refresh until the user wants to see the messages.
            if (mDisplayMode != DisplayMode.ShowingAnalyzedFiles)
            {
                RebuildAndRefreshDragon(RefreshOptions.None);
            }
        }

        /// <summary>
        /// A hidden sort column would leave an invisible sort in effect, so sorting is reset to
        /// none. The stored ID must name an existing column, because Find's result is used without
        /// a null check.
        /// </summary>
        private void ClearSortingIfSortedColumnNotVisible()
        {
            if (mSortColumnID != -1)
            {
                ConfigurableColumn sortColumn = mMessagesDragon.ConfigurableColumns.Find(mSortColumnID);
                if (!sortColumn.Visible)
                {
                    mSortColumnID = -1;
                    mSortOrder = SortOrder.None;
                }
            }
        }

        /// <summary>
        /// Runs only after Initialize. It invalidates the root, records the current expansion and
        /// selection, assigns the root back to the grid, and reapplies a saved state for the mode
        /// the root then reports.
        /// </summary>
        private void RebuildAndRefreshDragon(RefreshOptions refreshOptions)
        {
            if (mInitialized)
            {
                mRootDragonData.Invalidate();
                using (mMessagesDragon.NewAutoSelectionUpdater())
                {
                    // The key is the root's cached DisplayMode, which only Update refreshes, so
                    // the state recorded here belongs to the mode the grid showed before this
                    // rebuild; the lookup after RootObject is assigned uses whatever mode the root
                    // reports at that point.
                    mExpandStates[mRootDragonData.DisplayMode] = new ExpandSelectState(this, refreshOptions);
                    mMessagesDragon.RootObject = mRootDragonData;
                    if (mExpandStates.ContainsKey(mRootDragonData.DisplayMode))
                    {
                        mExpandStates[mRootDragonData.DisplayMode].Restore();
                    }
                }
            }
        }

        /// <summary>
        /// Update the control to display the messages for the given project. Use the 
        /// input project as the project for which to edit messages and ignore rules.
        /// Also, use the input project as the "knowledge base" for building messages 
        /// to populate the list of messages.
        /// </summary>
        /// <param name="project">Project containing the messages.</param>
        public void SetProject(NationalInstruments.TestStand.Interop.SequenceAnalyzer.Project project)
        {
            // The cache must be cleared because MessageData strings come from the previous
            // project's rules. A null project disables the control and leaves the list empty.
            using (mMessagesDragon.NewAutoSelectionUpdater())
            {
                mProject = project;
                mAnalyzedFilesControl.SetProject(project);
                Enabled = (mProject != null);
                InvalidateMessageDictionary();
                RebuildAndRefreshDragon(RefreshOptions.None);
            }
        }

        public void ClearForStartAnalysis()
        {
            // Detaches the root so the grid is empty during analysis; the next
            // RebuildAndRefreshDragon attaches it again.
            mMessagesDragon.RootObject = null;
        }

        /// <summary>
        /// Any time messages are changed, fixed, or re-evaluated inactive, this must be 
        /// called to update the displayed controls.
        /// </summary>
        public void RefreshData()
        {
            // The cache is dropped because the contents of messages may have changed.
            InvalidateMessageDictionary();

            int numRows = mMessagesDragon.GetNumberOfLines();
            // Determine if we're currently scrolled to the end of the list of entries. If we are, we'll want 
            // to scroll to the end of the list after refreshing the control. If not, we don't want to move the
            // scroll position because the user is obviously inspecting something.
            bool scrollLastRowToView = (mGroupColumnID == -1) && (numRows == 0 || mMessagesDragon.IsRowVisible(numRows - 1));
            // Set around the rebuild so that the selection handler ignores the temporary
            // selections it causes.
            mRebuildingForRefresh = true;
            using (mMessagesDragon.NewAutoSelectionUpdater())
            {
                RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion | RefreshOptions.PreserveSelectedRows | RefreshOptions.PreserveSelectedRowScrollPosition);
                if (scrollLastRowToView)
                {
                    numRows = mMessagesDragon.GetNumberOfLines();
                    mMessagesDragon.ScrollToRow(numRows - 1);
                }
            }
            mRebuildingForRefresh = false;
        }
        #endregion

        #region Message Data
        /// <summary>
        /// Forces each MessageData to be rebuilt on its next access; needed after any change to
        /// status, justification or text, and after a project change.
        /// </summary>
        private void InvalidateMessageDictionary()
        {
            mMessageDictionary.Clear();
        }

        /// <summary>
        /// Each getter below calls this first, so the first request for any column of a message
        /// builds all of that message's strings at once.
        /// </summary>
        private void AddMessageToDictionary(AnalysisMessage message)
        {
            if (!mMessageDictionary.ContainsKey(message))
            {
                mMessageDictionary.Add(message, new MessageData(mProject, message));
            }
        }

        private string GetMessageFilePath(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].FilePath;
        }

        private string GetMessageFileName(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].FileName;
        }

        private string GetMessageLocation(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].Location;
        }

        private string GetRuleDescription(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].RuleDescription;
        }

        private string GetRuleCategory(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].RuleCategory;
        }

        private string GetRuleName(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].RuleName;
        }

        private string GetMessageText(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].Text;
        }

        private string GetMessageSeverityString(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].SeverityString;
        }

        private RuleSeverity GetMessageSeverity(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].Severity;
        }

        private string GetMessageJustificationToIgnore(AnalysisMessage message)
        {
            AddMessageToDictionary(message);
            return mMessageDictionary[message].JustificationToIgnore;
        }

        /// <summary>
        /// Tooltips show the detail text, which differs from the cell text only in the file column,
        /// where the full path replaces the display name.
        /// </summary>
        private string GetTooltipForColumn(int columnID, AnalysisMessage message)
        {
            return GetTextDetailsForColumn(columnID, message);
        }

        private string GetTextDetailsForColumn(int columnID, AnalysisMessage message)
        {
            string text = string.Empty;

            if (columnID == MessagesDragonColumn.File)
            {
                text = GetMessageFilePath(message);
            }
            else
            {
                text = GetTextForColumn(columnID, message);
            }

            return text;
        }

        /// <summary>
        /// Unknown column IDs, -1 included, give an empty string, so an ungrouped root never
        /// produces group text.
        /// </summary>
        private string GetTextForColumn(int columnID, AnalysisMessage message)
        {
            string text = string.Empty;

            switch (columnID)
            {
                case MessagesDragonColumn.File:
                    text = GetMessageFileName(message);
                    break;

                case MessagesDragonColumn.Rule:
                    text = GetRuleName(message);
                    break;

                case MessagesDragonColumn.Severity:
                    text = GetMessageSeverityString(message);
                    break;

                case MessagesDragonColumn.RuleCategory:
                    text = GetRuleCategory(message);
                    break;

                case MessagesDragonColumn.Location:
                    text = GetMessageLocation(message);
                    break;

                case MessagesDragonColumn.Text:
                    text = GetMessageText(message);
                    break;

                case MessagesDragonColumn.JustificationToIgnore:
                    text = GetMessageJustificationToIgnore(message);
                    break;

                default:
                    break;
            }

            return text;
        }
        #endregion

        #region Message Location

        /// <summary>
        /// Uses only the first selected row; a group row, an empty selection or a missing host
        /// means nothing happens.
        /// </summary>
        private void GotoSelectedMessageLocation()
        {
            if (mHostApplication != null)
            {
                if (mMessagesDragon.SelectedRows.IsAnyRowSelected)
                {
                    int row = mMessagesDragon.SelectedRows.FirstSelectedRow;

                    UngroupedDragonRowData ungroupedData = mMessagesDragon.RootObject.GetChildByRow(row) as UngroupedDragonRowData;
                    if (ungroupedData != null)
                    {
                        Locations locations = ungroupedData.Message.Locations;
                        if (mDisplayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile)
                        {
                            // We have to make a copy of locations because we need to change the filePath (for the message location) from the project file path
                            // to the sequence file file path. That corresponds with the location of the actual sequence file that issued the message.
                            locations = CloneLocations(locations);
                            SetFileInformationInLocations(locations);
                        }
                        mHostApplication.GotoAnalyzerMessageLocations(locations);
                    }
                }
            }
        }

        /// <summary>
        /// Round-trips through a property object to get an independent Locations, so rewriting the
        /// file data leaves the stored message unchanged.
        /// </summary>
        static Locations CloneLocations(Locations locations)
        {
            Locations locationsCopy = Utilities.Engine.NewLocations();
            PropertyObject propertyObject = locations.ToPropertyObject();
            locationsCopy.FromPropertyObject(propertyObject);
            return locationsCopy;
        }

        /// <summary>
        /// Only the first location is rewritten; its path, display name and file id all come from
        /// the open document.
        /// </summary>
        void SetFileInformationInLocations(Locations locations)
        {
            // We only support one location from the ignore files at this time. See PreparePropertyLocationsForIgnoreFile in 
            // Analyzer.cs to understand why this is so.
            Location location = locations[0];
            location.FilePath = mSequenceFileHolder.FilePath;
            location.FileDisplayName = mSequenceFileHolder.DisplayName;
            location.FileId = mSequenceFileHolder.FileObject.Id;
        }

        #endregion

        #region Event Handlers
        private void mMessagesDragon_DoubleClick(object sender, System.EventArgs e)
        {
            GotoSelectedMessageLocation();
        }

        /// <summary>
        /// Configures the template menu, then gives the grid a new menu of cloned items, so the
        /// template keeps its own items and can be configured again the next time.
        /// </summary>
        private void mMessagesDragon_PrepareContextMenu(object sender, PrepareContextMenuEventArgs e)
        {
            CustomizeContextMenu();
            ContextMenu originalContextMenu = mContextMenu;
            ContextMenu newContextMenu = new ContextMenu();
            foreach (MenuItem menuItem in originalContextMenu.MenuItems)
            {
                newContextMenu.MenuItems.Add(menuItem.CloneMenu());
            }
            e.ContextMenu = newContextMenu;
        }

        /// <summary>
        /// Sets each template item's visibility and enabled state from the display mode, the
        /// selection and mReadOnly; visibility says whether an action applies to the view, and
        /// enabled state says whether it may run now.
        /// </summary>
        private void CustomizeContextMenu()
        {
            DisplayMode displayMode = mDisplayMode;

            bool areMessagesSelected = AreMessagesSelected;

            // Assume true until we find out otherwise.
            bool canEditSelectedMessages = true;

            // Assume false until we find out otherwise.
            bool areSomeMessagesFromSequenceFiles = false;
            bool canGoto = false;
            bool allAreInSequenceFiles = false;

            // canEditSelectedMessages receives allCurrent, and the second flag receives whether no
            // selected message is current. Group rows are skipped, so with only group rows
            // selected all three flags stay true.
            AnalyzeSelectedRows(out canEditSelectedMessages, out areSomeMessagesFromSequenceFiles, out allAreInSequenceFiles);

            if (IsSingleMessageSelected)
            {
                // If the selected message has no location, it isn't meaningful to allow the user to goto the message location.
                UngroupedDragonRowData ungroupedData = mMessagesDragon.FirstSelectedItem as UngroupedDragonRowData;
                canGoto = (ungroupedData != null) && (ungroupedData.Message.Locations.Count > 0);
            }
            // Hide, which marks messages as fixed, is offered only in the active view.
            bool showHide = areMessagesSelected && (displayMode == DisplayMode.ShowingActiveMessages);

            // Project-level ignore is offered everywhere except the project-ignored view, and
            // never in a sequence-file document.
            bool showIgnore = areMessagesSelected
                && !mForSequenceFileDocument
                && (displayMode != DisplayMode.ShowingMessagesIgnoredByProject);

            // Make Active is offered in the fixed and project-ignored views; messages ignored by a
            // sequence file cannot be reactivated from here.
            bool showMakeActive = areMessagesSelected
                && (displayMode != DisplayMode.ShowingActiveMessages)
                && (displayMode != DisplayMode.ShowingMessagesIgnoredBySequenceFile);

            // Delete appears when no selected message is current, or in the sequence-file ignored
            // view.
            bool showDelete = areMessagesSelected
                && (areSomeMessagesFromSequenceFiles
                || (displayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile));

            // Ignore-in-file needs every selected message's first location to be an existing
            // sequence file, and a host that can edit sequence files.
            bool showInSeqFileIgnore = areMessagesSelected
                && (displayMode != DisplayMode.ShowingMessagesIgnoredBySequenceFile)
                && allAreInSequenceFiles
                && mHostApplication.CanEditSequenceFiles;

            mHideMessageMenuItem.Visible = showHide;

            mIgnoreMessageMenuItem.Visible = showIgnore;
            mIgnoreMessageInSequenceFileMenuItem.Visible = showInSeqFileIgnore;

            mMakeActiveMenuItem.Visible = showMakeActive;

            mDeleteMessageMenuItem.Visible = showDelete;

            mGotoLocationMenuItem.Visible = areMessagesSelected;
            mGotoLocationMenuItem.Enabled = canGoto;

            mHideMessageMenuItem.Enabled = !mReadOnly;

            mIgnoreMessageMenuItem.Enabled = !mReadOnly;

            mMakeActiveMenuItem.Enabled = !mReadOnly && canEditSelectedMessages;

            mDeleteMessageMenuItem.Enabled = !mReadOnly;

            // Configure Rule is visible for message selections or a single rule-group row, and
            // enabled only for one message or such a group, matching mConfigureRuleMenuItem_Click,
            // which reads a single rule id.
            mConfigureRuleMenuItem.Visible = areMessagesSelected || (IsSingleGroupSelected && GroupedColumn == MessagesDragonColumn.Rule);
            mConfigureRuleMenuItem.Enabled = IsSingleMessageSelected ||
                (IsSingleGroupSelected && GroupedColumn == MessagesDragonColumn.Rule);

            mPreEditSeparator.Visible = areMessagesSelected;
            mCopyMenuItem.Visible = areMessagesSelected;

            // Each separator follows the visibility of the items it separates.
            mSeparator1.Visible = mGotoLocationMenuItem.Visible;
            mSeparator2.Visible = areMessagesSelected;
            mSeparator3.Visible = mConfigureRuleMenuItem.Visible;

            // Rebuilds the show-columns submenu from the grid's current columns.
            mMessagesDragon.BuildHeaderContextMenu(mShowColumnsMenuItem.MenuItems);
        }

        private bool IsSingleItemSelected
        {
            get
            {
                return mMessagesDragon.SelectedRows.Count == 1;
            }
        }

        private bool IsSingleMessageSelected
        {
            get
            {
                // Group rows are the ones flagged SpanAllColumns; message rows never carry that
                // flag.
                return IsSingleItemSelected && ((mMessagesDragon.FirstSelectedItem as Data).RowOptions & RowOptionFlags.SpanAllColumns) == 0;
            }
        }

        private bool IsSingleGroupSelected
        {
            get
            {
                return IsSingleItemSelected && ((mMessagesDragon.FirstSelectedItem as Data).RowOptions & RowOptionFlags.SpanAllColumns) != 0;
            }
        }

        private bool AreMessagesSelected
        {
            get
            {
                // True for any non-empty selection except a single group row.
                return (mMessagesDragon.SelectedRows.Count > 0) && (IsSingleGroupSelected == false);
            }
        }

        /// <summary>
        /// What the Delete key does depends on the mode: active messages become fixed,
        /// sequence-file ignores are removed, project ignores are removed only when no selected
        /// message is current, and the fixed view ignores the key.
        /// </summary>
        private void DoDeleteKey()
        {
            bool enableMakeActive = true;
            bool areSomeMessagesFromSequenceFiles = false;

            if (AreMessagesSelected)
            {
                switch (mDisplayMode)
                {
                    case DisplayMode.ShowingActiveMessages:
                        ChangeMessagesStatus(MessageStatus.Fixed);
                        break;
                    case DisplayMode.ShowingMessagesIgnoredBySequenceFile:
                        DeleteSelectedMessages();
                        break;
                    case DisplayMode.ShowingMessagesIgnoredByProject:
                        {
                            // The message was probably ignored in a sequence file. Deleting the project message will not 
                            // allow the message to be shown again in the future, so permit deletion.
                            bool ignore;
                            AnalyzeSelectedRows(out enableMakeActive, out areSomeMessagesFromSequenceFiles, out ignore);
                            if (areSomeMessagesFromSequenceFiles)
                            {
                                // We're in the project mode, so the ignored in project message 
                                // should be deleted from the project.
                                DeleteSelectedMessages();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each flag starts true and can only be cleared; rows that are not messages are skipped.
        /// For example, one current and one non-current message clear both allCurrent and
        /// allNotCurrent.
        /// </summary>
        private void AnalyzeSelectedRows(out bool allCurrent, out bool allNotCurrent, out bool allAreInSequenceFiles)
        {
            allCurrent = true;
            allNotCurrent = true;
            allAreInSequenceFiles = true;
            foreach (int row in mMessagesDragon.SelectedRows)
            {
                UngroupedDragonRowData ungroupedData = mMessagesDragon.GetRowData(row) as UngroupedDragonRowData;
                if (ungroupedData != null)
                {
                    if (allCurrent && !ungroupedData.Message.IsCurrent)
                    {
                        allCurrent = false;
                    }
                    if (allNotCurrent && ungroupedData.Message.IsCurrent)
                    {
                        allNotCurrent = false;
                    }
                    if (!MessageRefersToSequenceFileLocation(ungroupedData.Message))
                    {
                        allAreInSequenceFiles = false;
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the first location, and only at file or code-module kinds; the engine must
        /// report that the path exists and is a sequence file.
        /// </summary>
        private static bool MessageRefersToSequenceFileLocation(AnalysisMessage message)
        {
            bool isSequenceFileMessage = false;

            // Technically incorrect, since multiple locations are possible, but we'll ignore this for now.
            Locations messageLocations = message.Locations;
            if (messageLocations.Count > 0)
            {
                Location firstLocation = messageLocations[0];
                if (firstLocation.Kind == LocationKinds.LocationKind_File ||
                    firstLocation.Kind == LocationKinds.LocationKind_CodeModule)
                {
                    // Yes, the code below is a bit of a hack, because LocationKind_CodeModule happens to include the FilePath, but not the TypeName+PropertyPath for the error location.
                    FileInformation fileInfo = Utilities.Engine.GetFileInformation(firstLocation.FilePath);
                    isSequenceFileMessage = fileInfo.FileExists && fileInfo.IsSequenceFile;
                }
            }

            return isSequenceFileMessage;
        }

        #endregion

        #region Header events
        private void mMessagesDragon_HeaderLeftClick(object sender, HeaderLeftClickEventArgs e)
        {
            // The library picks the order that follows the clicked header's current order; Sort
            // then ignores clicks on the grouped column.
            SortOrder sortOrder = DragonNet.WndPropertyPanel.GetNextSortOrder(e.SortOrder);
            Sort(sortOrder, e.ColumnID);
        }
        #endregion

        #region Context Menu
        private void mGotoLocationMenuItem_Click(object sender, System.EventArgs e)
        {
            GotoSelectedMessageLocation();
        }

        /// <summary>
        /// Messages are batched per file, so each sequence file is opened and edited once with one
        /// undo item. Batches are keyed by the first location's path, ignoring case, so C:\A.seq,
        /// c:\a.SEQ and C:\B.seq form two batches. Every selected message needs at least one
        /// location.
        /// </summary>
        private void IgnoreSelectedMessagesInSequenceFiles(String justificationToIgnore)
        {
            List<AnalysisMessage> selectedMessages = new List<AnalysisMessage>();
            foreach (int row in mMessagesDragon.SelectedRows)
            {
                UngroupedDragonRowData ungroupedData = mMessagesDragon.GetRowData(row) as UngroupedDragonRowData;
                if (ungroupedData != null)
                {
                    selectedMessages.Add(ungroupedData.Message);
                }
            }

            foreach (var messageToFileGrouping in selectedMessages.GroupBy<AnalysisMessage, string>(message => message.Locations[0].FilePath, StringComparer.OrdinalIgnoreCase))
            {
                string filePath = messageToFileGrouping.Key;

                IgnoreMessagesInSequenceFile(filePath, messageToFileGrouping, justificationToIgnore);
            }

            // Selection and focus are cleared before the rebuild, so no stale row index is
            // reselected.
            mMessagesDragon.SelectedRows.Clear();
            // Clear focus rect.
            mMessagesDragon.FocusCellRow = -1;
            InvalidateMessageDictionary();
            RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion);

            // ModifiedSequenceFiles is raised before Modified.
            if (ModifiedSequenceFiles != null)
            {
                ModifiedSequenceFiles(this, System.EventArgs.Empty);
            }
            OnModifiedDisplayedMessages();
        }

        /// <summary>
        /// When the host returns no file holder, this batch is skipped without any message to the
        /// user.
        /// </summary>
        private void IgnoreMessagesInSequenceFile(string sequenceFilePath, IEnumerable<AnalysisMessage> messagesToIgnore, string justificationToIgnore)
        {
            UndoItemCreator undoItemCreator;
            ITSFileHolder tsSeqFileHolder = mHostApplication.OpenAndPrepareToEditSequenceFile(sequenceFilePath, LocalizeString("IGNORE_MESSAGES_UNDO_DESCRIPTION"), out undoItemCreator);
            if (tsSeqFileHolder != null)
            {
                foreach (AnalysisMessage messageToIgnore in messagesToIgnore)
                {
                    mProject.IgnoreMessageInFile(messageToIgnore, justificationToIgnore, tsSeqFileHolder.FileObject);
                }
                mHostApplication.EndEditToSequenceFile(tsSeqFileHolder, undoItemCreator);
            }
        }

        /// <summary>
        /// Outside the sequence-file ignored view this is always true; the project side is checked
        /// later, through BeginEditProject.
        /// </summary>
        private bool CanEditDisplayedMessages
        {
            get
            {
                return (mDisplayMode != DisplayMode.ShowingMessagesIgnoredBySequenceFile) || mSequenceFileHolder.CanEdit(false);
            }
        }

        /// <summary>
        /// In the sequence-file ignored view, the host prepares the document and returns an undo
        /// creator. In every other view the BeginEditProject event decides, and the creator is
        /// null.
        /// </summary>
        private bool PrepareToEditDisplayedMessages(string undoItemDescription, out UndoItemCreator undoItemCreator)
        {
            bool success;

            if (mDisplayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile)
            {
                success = mHostApplication.PrepareToEditSequenceFile(mSequenceFileHolder, undoItemDescription, out undoItemCreator);
            }
            else
            {
                undoItemCreator = null;
                success = RaiseBeginEditProjectEvent();
            }

            return success;
        }

        /// <summary>
        /// A null creator means the edit went through the project path, so there is nothing to
        /// close.
        /// </summary>
        private void EndEditDisplayedMessages(UndoItemCreator undoItemCreator)
        {
            if (undoItemCreator != null)
            {
                mHostApplication.EndEditToSequenceFile(mSequenceFileHolder, undoItemCreator);
            }
        }

        /// <summary>
        /// Applies one status and one justification to every selected message; the default empty
        /// justification clears any earlier one, so hiding or reactivating drops the old text. The
        /// selection is cleared because changed messages move to another view.
        /// </summary>
        private void ChangeMessagesStatus(MessageStatus newStatus, String justificationToIgnore = "")
        {
            UndoItemCreator undoItemCreator;
            if (PrepareToEditDisplayedMessages(LocalizeString("CHANGE_MESSAGE_STATUS_UNDO_DESCRIPTION"), out undoItemCreator))
            {
                foreach (int row in mMessagesDragon.SelectedRows)
                {
                    UngroupedDragonRowData data = mMessagesDragon.GetRowData(row) as UngroupedDragonRowData;
                    if (data != null)
                    {
                        data.Message.Status = newStatus;
                        data.Message.JustificationForIgnore = justificationToIgnore;
                    }
                }

                EndEditDisplayedMessages(undoItemCreator);

                mMessagesDragon.SelectedRows.Clear();
                // Clear focus rect.
                mMessagesDragon.FocusCellRow = -1;

                InvalidateMessageDictionary();
                RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion);
                OnModifiedDisplayedMessages();
            }
        }

        private void mIgnoreMessageInSequenceFileMenuItem_Click(object sender, EventArgs e)
        {
            // Null means the dialog was cancelled and nothing changes; an empty string is still a
            // valid justification.
            string justificationToIgnore = PromptForJustificationToIgnore();
            if (justificationToIgnore == null)
            {
                return;
            }
            IgnoreSelectedMessagesInSequenceFiles(justificationToIgnore);
        }

        private void mIgnoreMessageMenuItem_Click(object sender, System.EventArgs e)
        {
            String justificationToIgnore = PromptForJustificationToIgnore();
            if (justificationToIgnore == null)
            {
                return;
            }
            ChangeMessagesStatus(MessageStatus.Ignored, justificationToIgnore);
        }

        private string PromptForJustificationToIgnore()
        {
            // A multi-selection prompt is shown when more than one row is selected. Null is
            // returned if the dialog was cancelled.
            using (EditJustificationToIgnoreForm editForm = new EditJustificationToIgnoreForm(mMessagesDragon.SelectedRows.Count > 1))
            {
                if (editForm.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }
                return editForm.JustificationToIgnore;
            }
        }

        private void mHideMessageMenuItem_Click(object sender, System.EventArgs e)
        {
            ChangeMessagesStatus(MessageStatus.Fixed);
        }

        private void mMakeActiveMenuItem_Click(object sender, System.EventArgs e)
        {
            ChangeMessagesStatus(MessageStatus.Active);
        }

        /// <summary>
        /// For a group row, the rule comes from its first child, which is meaningful because the
        /// menu is enabled for groups only when grouping by rule. An empty group sends an empty
        /// rule id.
        /// </summary>
        private void mConfigureRuleMenuItem_Click(object sender, System.EventArgs e)
        {
            string ruleID = "";
            Data dragonData = mMessagesDragon.GetRowData(mMessagesDragon.SelectedRows.FirstSelectedRow);
            if ((dragonData.RowOptions & RowOptionFlags.SpanAllColumns) != 0)
            {
                GroupedDragonRowData groupedDragonRowData = (GroupedDragonRowData)dragonData;
                if (groupedDragonRowData.GetNumChildren() > 0)
                {
                    UngroupedDragonRowData ungroupedData = groupedDragonRowData.GetChild(0) as UngroupedDragonRowData;
                    if (ungroupedData != null)
                    {
                        ruleID = ungroupedData.Message.RuleId;
                    }
                }
            }
            else
            {
                int row = mMessagesDragon.SelectedRows.FirstSelectedRow;
                UngroupedDragonRowData ungroupedData = mMessagesDragon.GetRowData(row) as UngroupedDragonRowData;
                if (ungroupedData != null)
                {
                    ruleID = ungroupedData.Message.RuleId;
                }
            }

            OnConfigureRule(new ConfigureRuleEventArgs(ruleID));
        }

        private void mShowMessagesComboBox_Changed(object sender, _TSComboBoxEvents_ChangedEvent e)
        {
            // SelectedValue holds the DisplayMode stored with the item; the property setter does
            // nothing if the mode is unchanged.
            DisplayMode displayMode = (DisplayMode)mShowMessagesComboBox.SelectedValue;
            DisplayMode = displayMode;
        }

        private void mGroupMessagesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The NONE item carries -1, which ungroups the view.
            int columnID = (int)(mGroupMessagesComboBox.SelectedItem as AnalyzerComboBoxItem).Value;
            GroupedColumn = columnID;
        }

        private void mDeleteMessageMenuItem_Click(object sender, System.EventArgs e)
        {
            DeleteSelectedMessages();
        }

        /// <summary>
        /// Deletes from the sequence file's ignore list or from the project's messages, depending
        /// on the view. The grid is rebuilt and Modified raised only if at least one message was
        /// actually found and removed.
        /// </summary>
        private void DeleteSelectedMessages()
        {
            UndoItemCreator undoItemCreator;
            if (PrepareToEditDisplayedMessages(LocalizeString("DELETE_MESSAGES_UNDO_DESCRIPTION"), out undoItemCreator))
            {
                AnalysisMessages messageCollection = (mDisplayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile) ? mMessagesToIgnoreInSequenceFile : mProject.Messages;
                bool messagesDeleted = false;
                foreach (int row in mMessagesDragon.SelectedRows)
                {
                    UngroupedDragonRowData ungroupedData = mMessagesDragon.GetRowData(row) as UngroupedDragonRowData;
                    if (ungroupedData != null)
                    {
                        messagesDeleted |= DeleteMessageFromCollection(messageCollection, ungroupedData.Message);
                    }
                }

                EndEditDisplayedMessages(undoItemCreator);

                if (messagesDeleted)
                {
                    mMessagesDragon.SelectedRows.Clear();
                    // Clear focus rect.
                    mMessagesDragon.FocusCellRow = -1;
                    RebuildAndRefreshDragon(RefreshOptions.PreserveExpansion);
                    OnModifiedDisplayedMessages();
                }
            }
        }

        /// <summary>
        /// Finds the message's position with Utilities.FindMessageIndex; a message that is not in
        /// the collection is skipped and reported as not deleted.
        /// </summary>
        private bool DeleteMessageFromCollection(AnalysisMessages messageCollection, AnalysisMessage message)
        {
            bool deleted = false;
            int index = Utilities.FindMessageIndex(messageCollection, message);
            if (index >= 0)
            {
                messageCollection.Remove(index);
                deleted = true;
            }
            return deleted;
        }

        /// <summary>
        /// Only an unmodified Delete key is handled and marked handled; other combinations such as
        /// Shift+Delete are passed on.
        /// </summary>
        private void mMessagesDragon_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                DoDeleteKey();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A Return that commits an in-place edit is left to the grid; any other Return navigates
        /// to the location and moves focus out of the grid.
        /// </summary>
        private void mMessagesDragon_ReturnKeyPressed(object sender, ReturnKeyEventArgs e)
        {
            if (!e.IsValueCommitKey)
            {
                GotoSelectedMessageLocation();
                e.FocusLeavesDragon = true;
            }
        }

        #endregion

        #region Grouping and sorting
        /// <summary>
        /// Pairs a message with its index in the source collection; CompareMessages uses that index
        /// to break ties.
        /// </summary>
        class MessageSortData
        {
            public MessageSortData(int index, AnalysisMessage message)
            {
                mMessage = message;
                mIndex = index;
            }

            public AnalysisMessage Message
            {
                get { return mMessage; }
            }

            public int Index
            {
                get { return mIndex; }
            }

            AnalysisMessage mMessage;
            int mIndex;
        }

        /// <summary>
        /// Root row object. Only Update copies the control's group, sort and display settings and
        /// builds the sorted message list and the group list; GetNumChildren and CreateChildData
        /// call it, and Invalidate marks the copy stale.
        /// </summary>
        class DragonRootData : Data
        {
            ProjectMessagesControl mParentControl;

            public DragonRootData(ProjectMessagesControl parentControl)
            {
                mParentControl = parentControl;
            }

            public void Invalidate()
            {
                mInvalidated = true;
            }

            /// <summary>
            /// Reflects the last Update, not necessarily the control's current grouping;
            /// ExpandSelectState relies on this to compare the old and new grouping.
            /// </summary>
            public int GroupColumnID
            {
                get { return mGroupColumnID; }
            }

            public DisplayMode DisplayMode
            {
                get { return mDisplayMode; }
            }

            private string GetGroupDisplayText(AnalysisMessage message)
            {
                return mParentControl.GetTextForColumn(mGroupColumnID, message);
            }

            /// <summary>
            /// The identifier uses detail text, so two files named Main.seq in different folders
            /// share a display text but have different full-path identifiers, and become two
            /// groups.
            /// </summary>
            private string GetGroupIdentifier(AnalysisMessage message)
            {
                return mParentControl.GetTextDetailsForColumn(mGroupColumnID, message);
            }

            /// <summary>
            /// Comparison for List.Sort on one column. A zero result falls back to the source
            /// index, so no two entries compare equal and the order is repeatable.
            /// </summary>
            private static int CompareMessages(ProjectMessagesControl parentControl, int columnID, MessageSortData msgData1, MessageSortData msgData2)
            {
                // If column ordering is ever reordered, don't forget to update this method
                int result = 0;

                if (columnID == MessagesDragonColumn.Severity)
                {
                    // Default ascending order is errors then warnings so compare 
                    // opposite of the order of the enum.
                    RuleSeverity severity1 = parentControl.GetMessageSeverity(msgData1.Message);
                    // Subtracting in reverse turns the enum order around: in ascending order, the
                    // message whose severity has the larger enum value comes first.
                    result = parentControl.GetMessageSeverity(msgData2.Message) - severity1;
                }
                else
                {
                    string groupText1 = parentControl.GetTextForColumn(columnID, msgData1.Message);
                    string groupText2 = parentControl.GetTextForColumn(columnID, msgData2.Message);
                    result = MiscUtil.StringCompareIgnoreCase(groupText1, groupText2);
                }
                if (result == 0)
                {
                    // If the text is the same, sort them by index - descending order.
                    result = msgData2.Index - msgData1.Index;
                }
                // For example, equal text with indexes 2 and 5 gives 5 - 2 = 3, so index 5 comes
                // first; the descending call swaps the arguments and puts index 2 first.
                return result;
            }

            /// <summary>
            /// Orders groups by display text and then by identifier, ignoring case, so same-named
            /// files sort next to each other, ordered by path.
            /// </summary>
            private static int CompareGroups(GroupData group1, GroupData group2)
            {
                int result = 0;

                result = MiscUtil.StringCompareIgnoreCase(group1.GroupDisplayText, group2.GroupDisplayText);

                if (result == 0)
                {
                    result = MiscUtil.StringCompareIgnoreCase(group1.GroupIdentifier, group2.GroupIdentifier);
                }

                return result;
            }

            /// <summary>
            /// The first message seen for an identifier creates the group and fixes its display
            /// text; the lookup ignores case, so "Foo" and "FOO" share one group.
            /// </summary>
            private void AddMessageToGroup(AnalysisMessage message)
            {
                string groupIdentifier = GetGroupIdentifier(message);
                if (!mGroupList.ContainsKey(groupIdentifier))
                {
                    string groupDisplayText = GetGroupDisplayText(message);
                    GroupData groupData = new GroupData(groupIdentifier, groupDisplayText);
                    mGroupList.Add(groupIdentifier, groupData);
                    mSortedGroupList.Add(groupData);
                }
                mGroupList[groupIdentifier].Messages.Add(message);
            }

            /// <summary>
            /// Rebuilds at most once per Invalidate: it copies the control's settings, collects the
            /// messages for the mode, sorts them, and then fills groups when grouped. Without a
            /// project the message list stays empty, but the groups are still cleared.
            /// </summary>
            private void Update()
            {
                if (mInvalidated)
                {
                    mGroupColumnID = mParentControl.mGroupColumnID;
                    mSortOrder = mParentControl.mSortOrder;
                    mSortColumnID = mParentControl.mSortColumnID;
                    mDisplayMode = mParentControl.mDisplayMode;
                    mIsGrouped = (mGroupColumnID != -1);

                    mSortedMessageList.Clear();
                    if (mParentControl.mProject != null)
                    {
                        if (mDisplayMode == DisplayMode.ShowingMessagesIgnoredBySequenceFile)
                        {
                            AddSequenceFileMessagesToSortedMessageList();
                        }
                        else
                        {
                            AddProjectMessagesToSortedMessageList();
                        }

                        // With SortOrder.None the list keeps the order of its source collection.
                        if (mSortOrder == SortOrder.Ascending)
                        {
                            mSortedMessageList.Sort((MessageSortData msg1, MessageSortData msg2)
                                => { return CompareMessages(mParentControl, mSortColumnID, msg1, msg2); });  // Call the delegate
                        }
                        else if (mSortOrder == SortOrder.Descending)
                        {
                            mSortedMessageList.Sort((MessageSortData msg1, MessageSortData msg2)
                                => { return CompareMessages(mParentControl, mSortColumnID, msg2, msg1); });  // Call the delegate
                                                                                                             // Note the reverse order on msg1 and msg2 to achieve descending order.
                        }
                    }

                    // Groups are filled from the sorted list, so the messages inside each group
                    // keep the chosen sort.
                    mSortedGroupList.Clear();
                    mGroupList.Clear();


                    if (mIsGrouped)
                    {
                        foreach (MessageSortData msgSortData in mSortedMessageList)
                        {
                            AddMessageToGroup(msgSortData.Message);
                        }

                        // Groups are always ordered by their text, whatever the sort column or
                        // direction.
                        mSortedGroupList.Sort(CompareGroups);
                    }

                    mInvalidated = false;
                }
            }

            private void AddProjectMessagesToSortedMessageList()
            {
                for (int i = 0; i < mParentControl.mProject.Messages.Count; i++)
                {
                    AnalysisMessage message = mParentControl.mProject.Messages[i];
                    if (ShouldDisplayProjectMessage(message.Status))
                    {
                        mSortedMessageList.Add(new MessageSortData(i, message));
                    }
                }
            }

            /// <summary>
            /// Each display mode shows exactly one status: active, ignored or fixed.
            /// </summary>
            private bool ShouldDisplayProjectMessage(MessageStatus status)
            {
                return (status == MessageStatus.Active && mDisplayMode == DisplayMode.ShowingActiveMessages) ||
                    (status == MessageStatus.Ignored && mDisplayMode == DisplayMode.ShowingMessagesIgnoredByProject) ||
                    (status == MessageStatus.Fixed && mDisplayMode == DisplayMode.ShowingFixedMessages);
            }

            /// <summary>
            /// Every message the sequence file ignores is listed, whatever its status.
            /// </summary>
            private void AddSequenceFileMessagesToSortedMessageList()
            {
                for (int i = 0; i < mParentControl.mMessagesToIgnoreInSequenceFile.Count; i++)
                {
                    AnalysisMessage message = mParentControl.mMessagesToIgnoreInSequenceFile[i];
                    mSortedMessageList.Add(new MessageSortData(i, message));
                }
            }

            #region New Editing API
            /// <summary>
            /// An index in the sorted list equals a grid row only when the view is ungrouped, so
            /// grouped views report -1. It reads the last Update without calling Update.
            /// </summary>
            internal int GetIndexOfFirstError()
            {
                int index = 0;

                if (mIsGrouped == false)
                {
                    foreach (MessageSortData messageSortData in mSortedMessageList)
                    {
                        if (messageSortData.Message.Severity == RuleSeverity.Error)
                        {
                            return index;
                        }

                        ++index;
                    }
                }

                return -1;
            }

            internal bool IsEmpty()
            {
                return mSortedMessageList.Count == 0;
            }

            /// <summary>
            /// When grouped, the top-level rows are groups; otherwise they are messages.
            /// </summary>
            public override int GetNumChildren()
            {
                Update();

                return mIsGrouped ? mSortedGroupList.Count : mSortedMessageList.Count;
            }

            public override Data CreateChildData(int num)
            {
                Update();

                if (mIsGrouped)
                {
                    return new GroupedDragonRowData(mParentControl, mSortedGroupList[num]);
                }
                else
                {
                    return new UngroupedDragonRowData(mParentControl, mSortedMessageList[num].Message);
                }
            }

            public override void MessageItem(ref TIWMsg msg)
            {

            }
            #endregion

            bool mIsGrouped;
            int mSortColumnID;
            SortOrder mSortOrder;
            DisplayMode mDisplayMode;

            /// <summary>
            /// Ignores case, so identifiers that differ only in case share a group.
            /// </summary>
            Dictionary<string, GroupData> mGroupList = new Dictionary<string, GroupData>(StringComparer.InvariantCultureIgnoreCase);
            List<GroupData> mSortedGroupList = new List<GroupData>();
            List<MessageSortData> mSortedMessageList = new List<MessageSortData>();
            /// <summary>
            /// Starts true so that the first GetNumChildren builds the lists.
            /// </summary>
            bool mInvalidated = true;

            int mGroupColumnID = -1;
        }
        #endregion

        #region Selection Management
        /// <summary>
        /// Class to persist and restore the expansion and selection state of the messages.
        /// </summary>
        class ExpandSelectState
        {
            /// <summary>
            /// Save any selection that exists
            /// </summary>
            public ExpandSelectState(ProjectMessagesControl parentControl, RefreshOptions refreshOptions)
            {
                // The state is taken when this object is built, that is from the grid before the
                // rebuild; the grouping column copied here is the root's old one.
                DragonRootData currentDragonData = parentControl.mRootDragonData;

                mParentControl = parentControl;
                mGroupColumnID = currentDragonData.GroupColumnID;
                mMessagesDragon = parentControl.mMessagesDragon;
                mRefreshOptions = refreshOptions;

                SaveExpansionState();
                SaveSelectionState();
            }

            /// <summary>
            /// Runs only when grouped and expansion is requested; every created child of a grouped
            /// root is a group row, and each one's expanded flag is recorded under its identifier.
            /// </summary>
            void SaveExpansionState()
            {
                if ((mRefreshOptions & RefreshOptions.PreserveExpansion) != 0 && mGroupColumnID != -1)
                {
                    foreach (GroupedDragonRowData expandedItem in mParentControl.mRootDragonData.GetCreatedChildren())
                    {
                        mGroupExpandStates.Add(expandedItem.GroupIdentifier, expandedItem.IsExpanded());
                    }
                }
            }

            /// <summary>
            /// Row indices, focus and anchor are always recorded; the selected messages and group
            /// only with PreserveSelectedRows. Only one group identifier is kept, the last selected
            /// group.
            /// </summary>
            void SaveSelectionState()
            {
                mFocusCellRow = mMessagesDragon.FocusCellRow;
                mOriginalHilite = mMessagesDragon.SelectedRows.OriginalHilite;
                mSelectedRowHints = mMessagesDragon.SelectedRows.CreateOrderedIndexList();
                if ((mRefreshOptions & RefreshOptions.PreserveSelectedRows) != 0 && mMessagesDragon.SelectedRows.Count > 0)
                {
                    if ((mRefreshOptions & RefreshOptions.PreserveSelectedRowScrollPosition) != 0)
                    {
                        // The first selected row's on-screen position is put back on that
                        // message's new row, so it stays at the same spot.
                        mSelectedRowScrollPosition = mMessagesDragon.GetRowPosition(mMessagesDragon.SelectedRows.FirstSelectedRow);
                    }
                    foreach (int item in mMessagesDragon.SelectedRows)
                    {
                        Data dragonData = mMessagesDragon.GetRowData(item);
                        if ((dragonData.RowOptions & RowOptionFlags.SpanAllColumns) != 0)
                        {
                            GroupedDragonRowData groupedDragonRowData = (GroupedDragonRowData)dragonData;
                            mSelectedGroupIdentifier = groupedDragonRowData.GroupIdentifier;
                        }
                        else
                        {
                            UngroupedDragonRowData ungroupedData = dragonData as UngroupedDragonRowData;
                            if (ungroupedData != null)
                            {
                                mSelectedMessages.Add(ungroupedData.Message);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Restore any state previously saved
            /// </summary>
            public void Restore()
            {
                // Expansion is restored first because expanding groups changes which rows exist,
                // and selection is then restored by row.
                RestoreExpansionState();
                RestoreSelectionState();
            }

            public void RestoreExpansionState()
            {
                if ((mRefreshOptions & RefreshOptions.PreserveExpansion) != 0)
                {
                    DragonRootData currentDragonData = mParentControl.mRootDragonData;
                    // Expansion is restored only when grouping by the same column before and
                    // after; groups not seen before keep their default state.
                    if (currentDragonData.GroupColumnID != -1 && currentDragonData.GroupColumnID == mGroupColumnID)
                    {
                        for (int i = 0; i < currentDragonData.GetNumChildren(); i++)
                        {
                            // Walks the top-level children, which are all group rows when the view
                            // is grouped.
                            GroupedDragonRowData dataToExpand = currentDragonData.GetChild(i) as GroupedDragonRowData;
                            bool expand;
                            if (mGroupExpandStates.TryGetValue(dataToExpand.GroupIdentifier, out expand))
                            {
                                if (expand)
                                {
                                    dataToExpand.Expand();
                                }
                                else
                                {
                                    dataToExpand.Collapse();
                                }
                            }
                        }
                    }
                }
            }

            void SelectRow(int row)
            {
                mMessagesDragon.SelectedRows.SetRowHilite(row, true, true);
            }

            public void RestoreSelectionState()
            {
                // Always clear the selection, regardless of the refresh options. Otherwise bizarre things happen
                // when grouping rows and otherwise changing the order dramatically. We still use the refresh options
                // to determine whether to reselect the rows that had been selected before the refresh.
                mMessagesDragon.SelectedRows.Clear();
                mMessagesDragon.FocusCellRow = -1;
                // First pass: each old row index is tried, which succeeds whenever that row still
                // shows the same message or group. For example, if the order did not change and
                // row 3 was selected, row 3 is selected again at once.
                if ((mRefreshOptions & RefreshOptions.PreserveSelectedRows) != 0)
                {
                    DragonRootData currentDragonData = mParentControl.mRootDragonData;
                    foreach (int rowHint in mSelectedRowHints)
                    {
                        Data data = mMessagesDragon.GetRowData(rowHint);
                        GroupedDragonRowData groupedData = data as GroupedDragonRowData;
                        UngroupedDragonRowData ungroupedData = data as UngroupedDragonRowData;
                        if (groupedData != null)
                        {
                            if (groupedData.GroupIdentifier == mSelectedGroupIdentifier)
                            {
                                mSelectedGroupIdentifier = null;
                                SelectRow(rowHint);
                            }
                        }
                        else if (ungroupedData != null && mSelectedMessages.Contains(ungroupedData.Message))
                        {
                            // Remove the message from mSelectedMessages list, but don't cause a renumbering of 
                            // subsequent elements in mSelectedMessages (so don't use "RemoveAt"). We need those elements
                            // to remain at the indexes they arrived with.
                            mSelectedMessages.Remove(ungroupedData.Message);
                            SelectRow(rowHint);
                        }
                    }

                    // Second pass: whatever was not found at its old row is searched for in the
                    // data tree, group by group when grouped.
                    if (mSelectedMessages.Count > 0 || mSelectedGroupIdentifier != null)
                    {
                        if (currentDragonData.GroupColumnID != -1)
                        {
                            for (int i = 0; i < currentDragonData.GetNumChildren(); i++)
                            {
                                GroupedDragonRowData groupedDragonRowData = (GroupedDragonRowData)currentDragonData.GetChild(i);
                                RestoreSelectedRows(groupedDragonRowData);
                            }
                        }
                        else
                        {
                            RestoreSelectedRows(currentDragonData);
                        }
                    }

                    if ((mRefreshOptions & RefreshOptions.PreserveSelectedRowScrollPosition) != 0)
                    {
                        int firstSelectedRow = mMessagesDragon.SelectedRows.FirstSelectedRow;
                        if (firstSelectedRow != -1)
                        {
                            mParentControl.mMessagesDragon.SetRowPosition(firstSelectedRow, mSelectedRowScrollPosition);
                        }
                    }

                    // Focus and anchor are restored only if they still fall within the row count.
                    if (mFocusCellRow >= 0 && mFocusCellRow < mMessagesDragon.GetNumberOfLines())
                    {
                        mMessagesDragon.SetInputWindowFocus(mFocusCellRow, 0);
                    }

                    if (mOriginalHilite >= 0 && mOriginalHilite < mMessagesDragon.GetNumberOfLines())
                    {
                        mMessagesDragon.SelectedRows.OriginalHilite = mOriginalHilite;
                    }
                }
            }

            /// <summary>
            /// While a group identifier is still pending, a group row is only checked against it
            /// and its children are not scanned; otherwise the children are scanned for pending
            /// messages until none remain.
            /// </summary>
            void RestoreSelectedRows(Data data)
            {
                if ((data.RowOptions & RowOptionFlags.SpanAllColumns) != 0
                    && mSelectedGroupIdentifier != null)
                {
                    GroupedDragonRowData groupedData = data as GroupedDragonRowData;
                    if (groupedData.GroupIdentifier == mSelectedGroupIdentifier)
                    {
                        SelectRow(groupedData.GetRow());
                    }
                }
                else
                {
                    for (int i = 0; i < data.GetNumChildren() && mSelectedMessages.Count > 0; i++)
                    {
                        // The children are taken to be message rows, which holds for a group row
                        // and for an ungrouped root.
                        UngroupedDragonRowData childData = (UngroupedDragonRowData)data.GetChild(i);
                        if (mSelectedMessages.Contains(childData.Message))
                        {
                            // Remove the message from mSelectedMessages list, but don't cause a renumbering of 
                            // subsequent elements in mSelectedMessages (so don't use "RemoveAt"). We need those elements
                            // to remain at the indexes they arrived with.
                            mSelectedMessages.Remove(childData.Message);
                            SelectRow(childData.GetRow());
                        }
                    }
                }
            }

            ProjectMessagesControl mParentControl;
            WndPropertyPanel mMessagesDragon;

            /// <summary>
            /// Selected messages still to be selected again; each entry is removed as it is found,
            /// which ends the second pass early.
            /// </summary>
            List<AnalysisMessage> mSelectedMessages = new List<AnalysisMessage>();
            /// <summary>
            /// Old selected row indices in order, tried first because an unchanged row order makes
            /// them match directly.
            /// </summary>
            IList<int> mSelectedRowHints = new List<int>();
            int mSelectedRowScrollPosition = -1;
            int mFocusCellRow = -1;
            int mOriginalHilite = -1;

            /// <summary>
            /// Expanded flags by group identifier, ignoring case like the root's group dictionary.
            /// </summary>
            Dictionary<string, bool> mGroupExpandStates = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            string mSelectedGroupIdentifier;

            int mGroupColumnID;

            RefreshOptions mRefreshOptions;
        }
        #endregion

        #region Dragon Data
        /// <summary>
        /// Group row: one bold line spanning all columns, labeled with its text and message count,
        /// whose message rows are created only when needed.
        /// </summary>
        class GroupedDragonRowData : Data
        {
            ProjectMessagesControl mParentControl;
            GroupData mGroupData;

            public GroupedDragonRowData(ProjectMessagesControl parentControl, GroupData groupData)
            {
                mParentControl = parentControl;
                mGroupData = groupData;
            }

            public override int GetNumChildren()
            {
                return mGroupData.Messages.Count;
            }

            public override Data CreateChildData(int num)
            {
                return new UngroupedDragonRowData(mParentControl, mGroupData.Messages[num]);
            }

            public override void MessageItem(ref TIWMsg msg)
            {
                TextInputWindow.GetSink().Message(ref msg);
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                string groupText;
                if (args.ValueContext == ValueContext.ToolTipValue)
                {
                    groupText = mGroupData.GroupIdentifier;
                }
                else
                {
                    groupText = mGroupData.GroupDisplayText;
                }

                // For example, display text Warning with 12 messages shows "Warning (12)"; the
                // tooltip uses the identifier instead, such as a full file path when grouped by
                // file.
                groupText = groupText + " (" + MiscUtil.IntToString(mGroupData.Messages.Count, true) + ")";
                return groupText;
            }

            public override PEChildCreatePolicy GetChildCreationPolicy()
            {
                return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            public override RowOptionFlags RowOptions
            {
                get
                {
                    return RowOptionFlags.SpanAllColumns | RowOptionFlags.UseTextWidthAsColumnWidth;
                }
            }

            public override void GetTextAttributes(TIWTextAttributes textAttr)
            {
                textAttr.fStyle = FontStyle.Bold;
            }

            public string GroupIdentifier
            {
                get { return mGroupData.GroupIdentifier; }
            }

            public string GroupDisplayText
            {
                get { return mGroupData.GroupDisplayText; }
            }

        }

        /// <summary>
        /// Message row. Cells read their text through the parent's cached getters, and only the
        /// justification cell can be edited.
        /// </summary>
        private class UngroupedDragonRowData : Data
        {
            AnalysisMessage mMessage;
            ProjectMessagesControl mParentControl;

            public UngroupedDragonRowData(ProjectMessagesControl parentControl, AnalysisMessage message)
            {
                mMessage = message;
                mParentControl = parentControl;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override Data CreateChildData(int num)
            {
                return null;
            }

            /// <summary>
            /// An editor is created only for the justification cell of a current message, and only
            /// when the displayed messages can be edited; every other cell stays read-only.
            /// </summary>
            public override InputWindow CreateInputWindow(TIWCreate createStruct)
            {
                InputWindow iw = null;

                if (createStruct.ColumnID == MessagesDragonColumn.JustificationToIgnore)
                {
                    if (mMessage.IsCurrent && mParentControl.CanEditDisplayedMessages)
                    {
                        iw = new DragonNet.TextInputWindow(createStruct, new TIWEditorArgs(true, true));
                    }
                }

                return iw;
            }

            public override bool SetStringValue(TIWValueArgs args, string stringValue)
            {
                bool completed = true;
                // The text is trimmed first, so a justification of only spaces is stored as empty.
                stringValue = stringValue.Trim();

                if (args.ColumnID == MessagesDragonColumn.JustificationToIgnore)
                {
                    UndoItemCreator undoItemCreator;
                    if (mParentControl.PrepareToEditDisplayedMessages(LocalizeString("CHANGE_JUSTIFICATION_UNDO_DESCRIPTION"), out undoItemCreator))
                    {
                        mMessage.JustificationForIgnore = stringValue;
                        mParentControl.EndEditDisplayedMessages(undoItemCreator);
                        mParentControl.InvalidateMessageDictionary();
                        mParentControl.OnModifiedDisplayedMessages();
                    }
                    else
                    {
                        // Returning false reports the edit as not completed when the edit could
                        // not begin.
                        completed = false;
                    }
                }

                return completed;
            }

            /// <summary>
            /// The severity cell is drawn as one image element without text; the text columns go
            /// through the standard text sink.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg)
            {
                switch (msg.ColumnID)
                {
                    case MessagesDragonColumn.Severity:
                        // Text isn't editable so no textbox is created, but we still need to 
                        //  handle drawing it.
                        VariableTextInputWindow.GetSink().Message(ref msg,
                            new TIWElementArgs(1, 0, 0));
                        break;
                    case MessagesDragonColumn.Rule:
                    case MessagesDragonColumn.Location:
                    case MessagesDragonColumn.Text:
                    case MessagesDragonColumn.File:
                    case MessagesDragonColumn.RuleCategory:
                    case MessagesDragonColumn.JustificationToIgnore:
                        TextInputWindow.GetSink().Message(ref msg);
                        break;
                    default:
                        break;
                }
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                string text = String.Empty;

                // The severity column is all images. No text
                if (args.ColumnID != MessagesDragonColumn.Severity)
                {
                    if (args.ValueContext == ValueContext.ToolTipValue)
                    {
                        text = mParentControl.GetTooltipForColumn(args.ColumnID, mMessage);
                    }
                    else
                    {
                        text = mParentControl.GetTextForColumn(args.ColumnID, mMessage);
                    }
                }

                return text;
            }

            /// <summary>
            /// Messages that are not current are drawn disabled.
            /// </summary>
            public override bool GetEnabled(TIWEnabledAttributes args)
            {
                return mMessage.IsCurrent;
            }

            /// <summary>
            /// The image follows the severity, and any other severity value falls back to the
            /// unknown-severity icon.
            /// </summary>
            public override void GetImages(TIWImageArgs args)
            {
                string image = @"NI_Analyzer\UnknownSeverity.ico";
                switch (mMessage.Severity)
                {
                    case RuleSeverity.Error:
                        image = @"NI_Analyzer\SeverityError.ico";
                        break;
                    case RuleSeverity.Information:
                        image = @"NI_Analyzer\SeverityInformation.ico";
                        break;
                    case RuleSeverity.Warning:
                        image = @"NI_Analyzer\SeverityWarning.ico";
                        break;
                    default:
                        break;
                }

                Utilities.SetImageArgs(args, image);
            }

            public AnalysisMessage Message
            {
                get { return mMessage; }
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Takes a snapshot of the current sort, grouping, display mode and column widths and
        /// visibility.
        /// </summary>
        public ProjectMessagesControlLayout GetLayout()
        {
            return new ProjectMessagesControlLayout(this);
        }

        /// <summary>
        /// Passes straight to ApplyTo, which holds the layout back if the control is not yet
        /// initialized.
        /// </summary>
        public void SetLayout(ProjectMessagesControlLayout layout, SetLayoutOption option)
        {
            layout.ApplyTo(this, option);
        }

        /// <summary>
        /// Represents the serializable layout of the project messages control. This would 
        /// typically only be useful for sub-controls of the analyzers.
        /// </summary>
        [Serializable]
        public class ProjectMessagesControlLayout
        {
            /// <summary>
            /// The defaults match Initialize's column setup: every column visible except category.
            /// </summary>
            public ProjectMessagesControlLayout()
            {
                mColumnWidths.Add(MessagesDragonColumn.Severity, DefaultSeverityColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.Rule, DefaultRuleColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.RuleCategory, DefaultRuleCategoryColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.Text, DefaultTextColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.File, DefaultFileColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.Location, DefaultLocationColumnWidth);
                mColumnWidths.Add(MessagesDragonColumn.JustificationToIgnore, DefaultJustificationToIgnoreColumnWidth);

                mVisibleColumns.AddRange(new int[] { MessagesDragonColumn.Severity, MessagesDragonColumn.Rule, MessagesDragonColumn.Text, 
                                                     MessagesDragonColumn.File, MessagesDragonColumn.Location, MessagesDragonColumn.JustificationToIgnore });
                mAnalyzedFilesMessagesColumnWidth = DefaultAnalyzedFilesMessagesColumnWidth;
                mAnalyzedFilesPathColumnWidth = DefaultAnalyzedFilesPathColumnWidth;

            }

            /// <summary>
            /// Layouts saved without the analyzed-files widths deserialize with zero, so zero is
            /// replaced by the default width.
            /// </summary>
            [System.Runtime.Serialization.OnDeserialized]
            internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
            {
                if (mAnalyzedFilesMessagesColumnWidth == 0)
                {
                    mAnalyzedFilesMessagesColumnWidth = DefaultAnalyzedFilesMessagesColumnWidth;
                }
                if (mAnalyzedFilesPathColumnWidth == 0)
                {
                    mAnalyzedFilesPathColumnWidth = DefaultAnalyzedFilesPathColumnWidth;
                }
            }

            /// <summary>
            /// Copies the control's state at this moment; later changes to the control do not
            /// affect it.
            /// </summary>
            internal ProjectMessagesControlLayout(ProjectMessagesControl control)
            {
                mSortOrder = control.mSortOrder;
                mSortColumnID = control.mSortColumnID;
                mDisplayMode = control.mDisplayMode;
                mGroupColumnID = control.mGroupColumnID;

                mAnalyzedFilesPathColumnWidth = control.mAnalyzedFilesControl.PathColumnWidth;
                mAnalyzedFilesMessagesColumnWidth = control.mAnalyzedFilesControl.MessagesColumnWidth;

                foreach (ConfigurableColumn configurableColumn in control.mMessagesDragon.ConfigurableColumns)
                {
                    Column column = configurableColumn.Column;
                    if (configurableColumn.Visible)
                    {
                        mVisibleColumns.Add(column.ID);
                    }
                    // Widths are stored for hidden columns too, so showing a column later brings
                    // back its width.
                    mColumnWidths.Add(column.ID, column.Width);
                }
            }

            /// <summary>
            /// Holds the layout back if called before Initialize, and ignores nested calls through
            /// mSettingLayout, which the finally block always resets.
            /// </summary>
            internal void ApplyTo(ProjectMessagesControl control, SetLayoutOption layoutOption)
            {
                if (!control.mInitialized)
                {
                    // If this refers to a layout that was deserialized from XML in TSEditor, this function
                    // might be called much earlier than the control is initialized, so just
                    // save it for later.
                    control.mInitialLayout = this;
                    return;
                }

                if (!control.mSettingLayout)
                {
                    control.mSettingLayout = true;
                    try
                    {
                        // SetColumnLayoutOnly leaves sort, grouping and display mode alone; column
                        // widths, visibility and the analyzed-files widths are applied with either
                        // option.
                        if (layoutOption == SetLayoutOption.SetColumnLayoutAndDisplayModes)
                        {
                            control.mSortOrder = mSortOrder;
                            control.mSortColumnID = mSortColumnID;
                            control.SetDisplayModeFromLayout(mDisplayMode);
                            control.mGroupColumnID = mGroupColumnID;
                        }
                        control.mAnalyzedFilesControl.PathColumnWidth = mAnalyzedFilesPathColumnWidth;
                        control.mAnalyzedFilesControl.MessagesColumnWidth = mAnalyzedFilesMessagesColumnWidth;

                        foreach (ConfigurableColumn configurableColumn in control.mMessagesDragon.ConfigurableColumns)
                        {
                            Column column = configurableColumn.Column;
                            // Allow config files from older versions to continue working. Don't 
                            // fail on non-existent columns.
                            if (mColumnWidths.ContainsKey(column.ID))
                            {
                                // Columns missing from a saved layout keep their current width and
                                // visibility.
                                configurableColumn.Visible = mVisibleColumns.Contains(column.ID);
                                column.Width = mColumnWidths[column.ID];
                            }
                        }

                        control.RefreshAfterLayoutChange();
                    }
                    finally
                    {
                        control.mSettingLayout = false;
                    }
                }
            }

            #region Data Members
            int mGroupColumnID = -1;
            int mSortColumnID = -1;
            SortOrder mSortOrder = SortOrder.None;

            DisplayMode mDisplayMode;

            /// <summary>
            /// Default widths used by a new layout and, for the analyzed-files pair, by
            /// OnDeserializedMethod.
            /// </summary>
            public const int DefaultSeverityColumnWidth = 35;
            public const int DefaultRuleColumnWidth = 100;
            public const int DefaultRuleCategoryColumnWidth = 50;
            public const int DefaultTextColumnWidth = 300;
            public const int DefaultFileColumnWidth = 200;
            public const int DefaultLocationColumnWidth = 300;
            public const int DefaultAnalyzedFilesPathColumnWidth = 600;
            public const int DefaultAnalyzedFilesMessagesColumnWidth = 100;
            public const int DefaultJustificationToIgnoreColumnWidth = 300;

            /// <summary>
            /// Keyed by MessagesDragonColumn ID, like the visible-column list below.
            /// </summary>
            Dictionary<int, int> mColumnWidths = new Dictionary<int, int>();
            List<int> mVisibleColumns = new List<int>();

            int mAnalyzedFilesPathColumnWidth;
            int mAnalyzedFilesMessagesColumnWidth;
            #endregion
        }
        #endregion

        #region Refresh Options
        /// <summary>
        /// Flags that can be combined for RebuildAndRefreshDragon; with None, expansion and
        /// selection are not restored, and RestoreSelectionState still clears the selection.
        /// </summary>
        [Flags]
        enum RefreshOptions
        {
            None = 0,
            PreserveExpansion = 1,
            PreserveSelectedRows = 2,
            PreserveSelectedRowScrollPosition = 4
        }
        #endregion

        #region TSEdit Interface
        public bool CanCut()
        {
            // It's not permitted - the implementation of the control doesn't
            // support cutting.
            return false;
        }

        /// <summary>
        /// Copy is allowed for any selection except a single group row.
        /// </summary>
        public bool CanCopy()
        {
            return AreMessagesSelected;
        }

        public bool CanPaste()
        {
            // It's not permitted - the implementation of the control doesn't
            // support pasting.
            return false;
        }

        public bool CanDelete()
        {
            // Delete stays off through this interface; deleting goes through the context menu and
            // the Delete key instead.
            return false;
        }

        public bool CanRename()
        {
            return false;
        }

        public bool CanSelectAll()
        {
            return false;
        }

        public void DoCut()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies the selected details text when the details pane has focus, and otherwise the
        /// selected grid rows as tab-separated text.
        /// </summary>
        public void DoCopy()
        {
            if (mMessageDetails.Focused)
            {
                mMessageDetails.Copy();
            }
            else
            {
                Clipboard.SetText(GetSelectedMessagesAsText());
            }
        }

        public void DoPaste()
        {
            throw new NotSupportedException();
        }

        public void DoDelete()
        {
            throw new NotSupportedException();
        }

        public void DoRename()
        {
            throw new NotSupportedException();
        }

        public void DoSelectAll()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Always copies the grid selection, whichever child control has focus.
        /// </summary>
        private void mCopyMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(GetSelectedMessagesAsText());
        }

        #endregion

        #region Disposal
        /// <summary>
        /// The two detail fonts were created by this control, so it disposes them along with the
        /// designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mDetailsBoldFont != null)
                {
                    mDetailsBoldFont.Dispose();
                }
                if (mDetailsRegularFont != null)
                {
                    mDetailsRegularFont.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectMessagesControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mMessagesDragon = new DragonNet.WndPropertyPanel();
            this.mMessageDetails = new System.Windows.Forms.RichTextBox();
            this.mContextMenu = new System.Windows.Forms.ContextMenu();
            this.mGotoLocationMenuItem = new System.Windows.Forms.MenuItem();
            this.mSeparator1 = new System.Windows.Forms.MenuItem();
            this.mDeleteMessageMenuItem = new System.Windows.Forms.MenuItem();
            this.mIgnoreMessageInSequenceFileMenuItem = new System.Windows.Forms.MenuItem();
            this.mIgnoreMessageMenuItem = new System.Windows.Forms.MenuItem();
            this.mMakeActiveMenuItem = new System.Windows.Forms.MenuItem();
            this.mHideMessageMenuItem = new System.Windows.Forms.MenuItem();
            this.mPreEditSeparator = new System.Windows.Forms.MenuItem();
            this.mCopyMenuItem = new System.Windows.Forms.MenuItem();
            this.mSeparator2 = new System.Windows.Forms.MenuItem();
            this.mConfigureRuleMenuItem = new System.Windows.Forms.MenuItem();
            this.mSeparator3 = new System.Windows.Forms.MenuItem();
            this.mShowColumnsMenuItem = new System.Windows.Forms.MenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mGroupMessagesComboBox = new System.Windows.Forms.ComboBox();
            this.mShowLabel = new System.Windows.Forms.Label();
            this.mGroupByLabel = new System.Windows.Forms.Label();
            this.mShowMessagesComboBox = new NationalInstruments.TestStand.TSDotNetControls.ComboBoxEx();
            this.mButtonPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mShowProjectButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSaveReportButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mStartAnalysisButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mStopAnalysisButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mShowAnalyzerOptionsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAnalyzedFilesControl = new AnalyzerUI.AnalyzedFilesControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mShowMessagesComboBox)).BeginInit();
            this.mButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 28);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mMessagesDragon);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.mMessageDetails);
            this.splitContainer1.Size = new System.Drawing.Size(764, 239);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 2;
            // 
            // mMessagesDragon
            // 
            this.mMessagesDragon.AllowColumnReorder = true;
            this.mMessagesDragon.AutomaticStateHandling = false;
            this.mMessagesDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mMessagesDragon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMessagesDragon.FullRowSelect = true;
            this.mMessagesDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.mMessagesDragon.IndentLeafNodes = false;
            this.mMessagesDragon.Location = new System.Drawing.Point(0, 0);
            this.mMessagesDragon.MultiSelect = true;
            this.mMessagesDragon.Name = "mMessagesDragon";
            this.mMessagesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mMessagesDragon.ShowHeaderContextMenu = true;
            this.mMessagesDragon.ShowLines = false;
            this.mMessagesDragon.Size = new System.Drawing.Size(764, 176);
            this.mMessagesDragon.TabIndex = 9;
            this.mMessagesDragon.ReturnKeyPressed += new DragonNet.ReturnKeyPressedEventHandler(this.mMessagesDragon_ReturnKeyPressed);
            this.mMessagesDragon.HeaderLayoutChanged += new System.EventHandler(this.mMessagesDragon_HeaderLayoutChanged);
            this.mMessagesDragon.DoubleClick += new System.EventHandler(this.mMessagesDragon_DoubleClick);
            this.mMessagesDragon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mMessagesDragon_KeyDown);
            // 
            // mMessageDetails
            // 
            this.mMessageDetails.DetectUrls = false;
            this.mMessageDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMessageDetails.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mMessageDetails.Location = new System.Drawing.Point(0, 0);
            this.mMessageDetails.Name = "mMessageDetails";
            this.mMessageDetails.ReadOnly = true;
            this.mMessageDetails.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.mMessageDetails.Size = new System.Drawing.Size(764, 59);
            this.mMessageDetails.TabIndex = 1;
            this.mMessageDetails.Text = "";
            // 
            // mContextMenu
            // 
            this.mContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mGotoLocationMenuItem,
            this.mSeparator1,
            this.mDeleteMessageMenuItem,
            this.mIgnoreMessageInSequenceFileMenuItem,
            this.mIgnoreMessageMenuItem,
            this.mMakeActiveMenuItem,
            this.mHideMessageMenuItem,
            this.mPreEditSeparator,
            this.mCopyMenuItem,
            this.mSeparator2,
            this.mConfigureRuleMenuItem,
            this.mSeparator3,
            this.mShowColumnsMenuItem});
            // 
            // mGotoLocationMenuItem
            // 
            this.mGotoLocationMenuItem.Index = 0;
            this.mGotoLocationMenuItem.Text = "GOTO_LOCATION_MENU_ITEM";
            this.mGotoLocationMenuItem.Click += new System.EventHandler(this.mGotoLocationMenuItem_Click);
            // 
            // mSeparator1
            // 
            this.mSeparator1.Index = 1;
            this.mSeparator1.Text = "-";
            // 
            // mDeleteMessageMenuItem
            // 
            this.mDeleteMessageMenuItem.Index = 2;
            this.mDeleteMessageMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mDeleteMessageMenuItem.Text = "DELETE_MENU_ITEM";
            this.mDeleteMessageMenuItem.Click += new System.EventHandler(this.mDeleteMessageMenuItem_Click);
            // 
            // mIgnoreMessageInSequenceFileMenuItem
            // 
            this.mIgnoreMessageInSequenceFileMenuItem.Index = 3;
            this.mIgnoreMessageInSequenceFileMenuItem.Text = "IGNORE_IN_SEQFILE_MENU_ITEM";
            this.mIgnoreMessageInSequenceFileMenuItem.Click += new System.EventHandler(this.mIgnoreMessageInSequenceFileMenuItem_Click);
            // 
            // mIgnoreMessageMenuItem
            // 
            this.mIgnoreMessageMenuItem.Index = 4;
            this.mIgnoreMessageMenuItem.Text = "IGNORE_MENU_ITEM";
            this.mIgnoreMessageMenuItem.Click += new System.EventHandler(this.mIgnoreMessageMenuItem_Click);
            // 
            // mMakeActiveMenuItem
            // 
            this.mMakeActiveMenuItem.Index = 5;
            this.mMakeActiveMenuItem.Text = "MAKE_ACTIVE_MENU_ITEM";
            this.mMakeActiveMenuItem.Click += new System.EventHandler(this.mMakeActiveMenuItem_Click);
            // 
            // mHideMessageMenuItem
            // 
            this.mHideMessageMenuItem.Index = 6;
            this.mHideMessageMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mHideMessageMenuItem.Text = "HIDE_MENU_ITEM";
            this.mHideMessageMenuItem.Click += new System.EventHandler(this.mHideMessageMenuItem_Click);
            // 
            // mPreEditSeparator
            // 
            this.mPreEditSeparator.Index = 7;
            this.mPreEditSeparator.Text = "-";
            // 
            // mCopyMenuItem
            // 
            this.mCopyMenuItem.Index = 8;
            this.mCopyMenuItem.Text = "COPY_MENU_ITEM";
            this.mCopyMenuItem.Click += new System.EventHandler(this.mCopyMenuItem_Click);
            // 
            // mSeparator2
            // 
            this.mSeparator2.Index = 9;
            this.mSeparator2.Text = "-";
            // 
            // mConfigureRuleMenuItem
            // 
            this.mConfigureRuleMenuItem.Index = 10;
            this.mConfigureRuleMenuItem.Text = "CONFIGURE_RULE_MENU_ITEM";
            this.mConfigureRuleMenuItem.Click += new System.EventHandler(this.mConfigureRuleMenuItem_Click);
            // 
            // mSeparator3
            // 
            this.mSeparator3.Index = 11;
            this.mSeparator3.Text = "-";
            // 
            // mShowColumnsMenuItem
            // 
            this.mShowColumnsMenuItem.Index = 12;
            this.mShowColumnsMenuItem.Text = "SHOW_COLUMNS_MENU_ITEM";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.mGroupMessagesComboBox, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.mShowLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.mGroupByLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.mShowMessagesComboBox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.mButtonPanel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(764, 28);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // mGroupMessagesComboBox
            // 
            this.mGroupMessagesComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mGroupMessagesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mGroupMessagesComboBox.FormattingEnabled = true;
            this.mGroupMessagesComboBox.Location = new System.Drawing.Point(560, 3);
            this.mGroupMessagesComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.mGroupMessagesComboBox.Name = "mGroupMessagesComboBox";
            this.mGroupMessagesComboBox.Size = new System.Drawing.Size(204, 21);
            this.mGroupMessagesComboBox.TabIndex = 9;
            this.mGroupMessagesComboBox.SelectedIndexChanged += new System.EventHandler(this.mGroupMessagesComboBox_SelectedIndexChanged);
            // 
            // mShowLabel
            // 
            this.mShowLabel.AutoSize = true;
            this.mShowLabel.Location = new System.Drawing.Point(157, 0);
            this.mShowLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mShowLabel.Name = "mShowLabel";
            this.mShowLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.mShowLabel.Size = new System.Drawing.Size(80, 19);
            this.mShowLabel.TabIndex = 6;
            this.mShowLabel.Text = "SHOW_LABEL";
            // 
            // mGroupByLabel
            // 
            this.mGroupByLabel.AutoSize = true;
            this.mGroupByLabel.Location = new System.Drawing.Point(449, 0);
            this.mGroupByLabel.Name = "mGroupByLabel";
            this.mGroupByLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.mGroupByLabel.Size = new System.Drawing.Size(105, 19);
            this.mGroupByLabel.TabIndex = 8;
            this.mGroupByLabel.Text = "GROUP_BY_LABEL";
            // 
            // mShowMessagesComboBox
            // 
            this.mShowMessagesComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mShowMessagesComboBox.Location = new System.Drawing.Point(243, 3);
            this.mShowMessagesComboBox.Name = "mShowMessagesComboBox";
            this.mShowMessagesComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mShowMessagesComboBox.OcxState")));
            this.mShowMessagesComboBox.Size = new System.Drawing.Size(200, 19);
            this.mShowMessagesComboBox.TabIndex = 7;
            this.mShowMessagesComboBox.Changed += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler(this.mShowMessagesComboBox_Changed);
            // 
            // mButtonPanel
            // 
            this.mButtonPanel.Controls.Add(this.mShowProjectButton);
            this.mButtonPanel.Controls.Add(this.mSaveReportButton);
            this.mButtonPanel.Controls.Add(this.mStartAnalysisButton);
            this.mButtonPanel.Controls.Add(this.mStopAnalysisButton);
            this.mButtonPanel.Controls.Add(this.mShowAnalyzerOptionsButton);
            this.mButtonPanel.Location = new System.Drawing.Point(0, 0);
            this.mButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mButtonPanel.Name = "mButtonPanel";
            this.mButtonPanel.Size = new System.Drawing.Size(157, 28);
            this.mButtonPanel.TabIndex = 0;
            this.mButtonPanel.Visible = false;
            // 
            // mShowProjectButton
            // 
            this.mShowProjectButton.Location = new System.Drawing.Point(62, 0);
            this.mShowProjectButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.mShowProjectButton.Name = "mShowProjectButton";
            this.mShowProjectButton.Size = new System.Drawing.Size(25, 25);
            this.mShowProjectButton.TabIndex = 3;
            this.mShowProjectButton.UseVisualStyleBackColor = true;
            // 
            // mSaveReportButton
            // 
            this.mSaveReportButton.Location = new System.Drawing.Point(93, 0);
            this.mSaveReportButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.mSaveReportButton.Name = "mSaveReportButton";
            this.mSaveReportButton.Size = new System.Drawing.Size(25, 25);
            this.mSaveReportButton.TabIndex = 4;
            this.mSaveReportButton.UseVisualStyleBackColor = true;
            // 
            // mStartAnalysisButton
            // 
            this.mStartAnalysisButton.Location = new System.Drawing.Point(0, 0);
            this.mStartAnalysisButton.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mStartAnalysisButton.Name = "mStartAnalysisButton";
            this.mStartAnalysisButton.Size = new System.Drawing.Size(25, 25);
            this.mStartAnalysisButton.TabIndex = 1;
            this.mStartAnalysisButton.UseVisualStyleBackColor = true;
            // 
            // mStopAnalysisButton
            // 
            this.mStopAnalysisButton.Location = new System.Drawing.Point(31, 0);
            this.mStopAnalysisButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.mStopAnalysisButton.Name = "mStopAnalysisButton";
            this.mStopAnalysisButton.Size = new System.Drawing.Size(25, 25);
            this.mStopAnalysisButton.TabIndex = 2;
            this.mStopAnalysisButton.UseVisualStyleBackColor = true;
            // 
            // mShowAnalyzerOptionsButton
            // 
            this.mShowAnalyzerOptionsButton.Location = new System.Drawing.Point(124, 0);
            this.mShowAnalyzerOptionsButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.mShowAnalyzerOptionsButton.Name = "mShowAnalyzerOptionsButton";
            this.mShowAnalyzerOptionsButton.Size = new System.Drawing.Size(25, 25);
            this.mShowAnalyzerOptionsButton.TabIndex = 5;
            this.mShowAnalyzerOptionsButton.UseVisualStyleBackColor = true;
            // 
            // mAnalyzedFilesControl
            // 
            this.mAnalyzedFilesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mAnalyzedFilesControl.Location = new System.Drawing.Point(0, 28);
            this.mAnalyzedFilesControl.Name = "mAnalyzedFilesControl";
            this.mAnalyzedFilesControl.Size = new System.Drawing.Size(764, 239);
            this.mAnalyzedFilesControl.TabIndex = 11;
            this.mAnalyzedFilesControl.Visible = false;
            this.mAnalyzedFilesControl.LayoutChanged += new System.EventHandler(this.mAnalyzedFilesControl_LayoutChanged);
            // 
            // ProjectMessagesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mAnalyzedFilesControl);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ProjectMessagesControl";
            this.Size = new System.Drawing.Size(764, 267);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mShowMessagesComboBox)).EndInit();
            this.mButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The message grid; its root is mRootDragonData, assigned again on every rebuild.
        /// </summary>
        DragonNet.WndPropertyPanel mMessagesDragon;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenu mContextMenu;
        private System.Windows.Forms.MenuItem mIgnoreMessageMenuItem;
        private System.Windows.Forms.MenuItem mHideMessageMenuItem;
        private System.Windows.Forms.MenuItem mShowColumnsMenuItem;
        private System.Windows.Forms.MenuItem mGotoLocationMenuItem;
        private System.Windows.Forms.MenuItem mConfigureRuleMenuItem;
        private System.Windows.Forms.MenuItem mSeparator1;
        private System.Windows.Forms.MenuItem mMakeActiveMenuItem;
        private System.Windows.Forms.MenuItem mSeparator2;
        private System.Windows.Forms.MenuItem mSeparator3;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox mGroupMessagesComboBox;
        private System.Windows.Forms.Label mShowLabel;
        private System.Windows.Forms.Label mGroupByLabel;
        private NationalInstruments.TestStand.TSDotNetControls.ComboBoxEx mShowMessagesComboBox;
        private System.Windows.Forms.MenuItem mDeleteMessageMenuItem;

        #region Member Variables
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read-only details pane, filled by UpdateMessageDetails.
        /// </summary>
        System.Windows.Forms.RichTextBox mMessageDetails;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mStartAnalysisButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mSaveReportButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mStopAnalysisButton;

        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mButtonPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mShowProjectButton;
        AnalyzedFilesControl mAnalyzedFilesControl;
        private System.Windows.Forms.MenuItem mPreEditSeparator;
        private System.Windows.Forms.MenuItem mCopyMenuItem;
        private System.Windows.Forms.MenuItem mIgnoreMessageInSequenceFileMenuItem;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mShowAnalyzerOptionsButton;

        /// <summary>
        /// Per-message cache of display strings keyed by the message object, filled on first access
        /// and emptied by InvalidateMessageDictionary.
        /// </summary>
        Dictionary<AnalysisMessage, MessageData> mMessageDictionary = new Dictionary<AnalysisMessage, MessageData>();
        #endregion
    }
}
