using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.TSUtils;
using System.IO;
using System.Text;

namespace AnalyzerUI
{
    /// <summary>
    /// Connects an analyzer project to the controls that display and edit it.
    /// </summary>
    public class AnalyzerUIManager : System.ComponentModel.Component
    {
        /// <summary>
        /// How are we setting up our mru file list?
        /// </summary>
        private MRUManager mMRUFileManager = new MRUManager();

        /// <summary>
        /// The actual project that the controls in the UI Manager access
        /// </summary>
        private Project mProject;

        /// <summary>
        /// The file control.
        /// </summary>
        private ProjectFilesControl mFilesControl;

        /// <summary>
        /// The messages control.
        /// </summary>
        private ProjectMessagesControl mMessagesControl;

        /// <summary>
        /// The rules control.
        /// </summary>
        private ProjectRulesControl mRulesControl;

        /// <summary>
        /// The options control.
        /// </summary>
        private ProjectOptionsControl mOptionsControl;

        /// <summary>
        /// The analysis summary control.
        /// </summary>
        private ProjectAnalysisSummaryControl mAnalysisSummaryControl;

        /// <summary>
        /// The name of the project.
        /// </summary>
        private string mProjectName;

        /// <summary>
        /// The time the project was last read.
        /// </summary>
        private System.DateTime mProjectReadTime;

        /// <summary>
        /// The file being analyzed.  If null, the entire project is analyzed.
        /// </summary>
        private PropertyObjectFile mAnalyzedFile;

        /// <summary>
        /// Is analysis in progress?
        /// </summary>
        private bool mIsAnalyzing;

        /// <summary>
        /// Has the stop analysis command been issued?
        /// </summary>
        private bool mIsStopPending;

        /// <summary>
        /// Has the end of project initialization event been fired?
        /// </summary>
        private bool mEndInitializationHasFired;

        /// <summary>
        /// The components owned by this component.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Periodically updates the messages while an analysis is running.
        /// </summary>
        private System.Windows.Forms.Timer mMessageUpdateTimer;

        //////////////////////////////////////////////////////////////////////////
        // Startup

        #region Initialization

        /// <summary>
        /// The standard constructor for the UI Manager.
        /// </summary>
        public AnalyzerUIManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A constructor that is called when the UI Manager is placed
        /// inside of an existing component container.
        /// </summary>
        public AnalyzerUIManager(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Call this from MainForm.Load to set up the list of most
        /// recently used file names in the application.
        /// </summary>
        /// <param name="fileMenu">The file menu containing items for the most
        /// recently used file names.</param>
        /// <param name="itemBeforeMRUList">The item to put before the list of
        /// most recently used file names.</param>
        public void InitializeMruFileList(ToolStripMenuItem fileMenu, ToolStripItem itemBeforeMRUList)
        {
            mMRUFileManager.Initialize(this, fileMenu, itemBeforeMRUList);
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Accessors

        #region Analyzer-specific Properties

        /// <summary>
        /// Gets the name of the project.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ProjectName
        {
            get { return mProjectName; }
        }

        /// <summary>
        /// Gets a value indicating whether the project has been modified.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ProjectIsModified
        {
            get { return (mProject != null) && mProject.IsModified; }
        }

        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project Project
        {
            get { return mProject; }
            set
            {
                // Assigning the project that is already current does nothing, so no events fire
                // and the project is not released.
                if( value != mProject )
                    SetProject(value);
            }
        }

        /// <summary>
        /// Gets the file being analyzed, or null if the entire project is analyzed.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyObjectFile AnalyzedFile
        {
            get { return mAnalyzedFile; }
        }

        /// <summary>
        /// Gets a value indicating whether an analysis is currently in progress.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAnalyzing
        {
            get { return mIsAnalyzing; }
        }

        /// <summary>
        /// Gets a value indicating whether a request to stop the analysis was made.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsStopPending
        {
            get { return mIsStopPending; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectFilesControl"/> to be controlled by this manager.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("ProjectFilesControl")]
        public ProjectFilesControl FilesControl
        {
            get { return mFilesControl; }
            set { this.mFilesControl = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectOptionsControl"/> to be controlled by this manager.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("ProjectOptionsControl")]
        public ProjectOptionsControl OptionsControl
        {
            get { return mOptionsControl; }
            set { this.mOptionsControl = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectMessagesControl"/> to be controlled by this manager.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("ProjectMessagesControl")]
        public ProjectMessagesControl MessagesControl
        {
            get { return mMessagesControl; }
            set
            {
                // Handlers are unhooked from the old control before the field is replaced, so the
                // old control stops driving status updates and a repeated set does not hook the
                // same handler twice.
                RemoveMessagesControlEventHandlers();
                this.mMessagesControl = value;
                // In the designer no project is pushed into the control.
                if (DesignMode == false && this.mMessagesControl != null)
                {
                    this.mMessagesControl.SetProject(mProject);
                }
                AddMessagesControlEventHandlers();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectRulesControl"/> to be controlled by this manager.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("ProjectRulesControl")]
        public ProjectRulesControl RulesControl
        {
            get { return mRulesControl; }
            set { this.mRulesControl = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectAnalysisSummaryControl"/> to be controlled by this manager.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("ProjectAnalysisSummaryControl")]
        public ProjectAnalysisSummaryControl AnalysisSummaryControl
        {
            get { return mAnalysisSummaryControl; }
            set { this.mAnalysisSummaryControl = value; }
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Events

        #region Events

        /// <summary>
        /// Occurs when the UI Manager's internal message update timer ticks.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler MessageUpdateTimerTick;

        /// <summary>
        /// Occurs when an analysis begins.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler BeginAnalysis;

        /// <summary>
        /// Occurs when an analysis ends.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler EndAnalysis;

        /// <summary>
        /// Occurs when the UI Manager simulates a refresh.
        /// This is normally called after a read has been made using the ActiveX API.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler Refreshed;

        /// <summary>
        /// Occurs when the UI Manager changes the currently analyzed project.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler ProjectChanged;

        /// <summary>
        /// Occurs when the status of the project or analysis is updated.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler StatusUpdated;

        /// <summary>
        /// Occurs after UI Manager has tried to open a project.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler EndOpenProject;

        /// <summary>
        /// Occurs after UI Manager has tried to generate a report.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler EndGenerateReport;

        /// <summary>
        /// Occurs after UI Manager has tried to save a project.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler EndSave;

        /// <summary>
        /// Occurs after all UI Managers have finish initializing.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler EndInitialization;

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Message Event Handlers

        #region Message Event Handlers

        private void AddMessagesControlEventHandlers()
        {
            if (mMessagesControl != null)
            {
                mMessagesControl.Modified += new System.EventHandler(mMessagesControl_Modified);
                mMessagesControl.MessageSelectionChanged += new System.EventHandler(mMessagesControl_MessageSelectionChanged);
                mMessagesControl.DisplayModeChanged += new System.EventHandler(mMessagesControl_DisplayModeChanged);
            }
        }

        private void RemoveMessagesControlEventHandlers()
        {
            if (mMessagesControl != null)
            {
                mMessagesControl.Modified -= new System.EventHandler(mMessagesControl_Modified);
                mMessagesControl.MessageSelectionChanged -= new System.EventHandler(mMessagesControl_MessageSelectionChanged);
                mMessagesControl.DisplayModeChanged -= new System.EventHandler(mMessagesControl_DisplayModeChanged);
            }
        }

        private void mMessagesControl_DisplayModeChanged(object sender, System.EventArgs e)
        {
            OnStatusUpdated(System.EventArgs.Empty);
        }

        private void mMessagesControl_MessageSelectionChanged(object sender, System.EventArgs e)
        {
            OnStatusUpdated(System.EventArgs.Empty);
        }

        private void mMessagesControl_Modified(object sender, System.EventArgs e)
        {
            RefreshAnalysisSummary();
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Project Management

        #region Project Management

        private void RefreshAnalysisSummary()
        {
            if (mMessagesControl != null)
            {
                // The analyzed-files view is refreshed only while it is the one shown.
                if (mMessagesControl.DisplayMode == DisplayMode.ShowingAnalyzedFiles)
                    mMessagesControl.AnalyzedFilesControl.RefreshViews();
            }
            if (mAnalysisSummaryControl != null)
            {
                mAnalysisSummaryControl.RefreshViews();
            }
        }

        private void SetProject(Project project)
        {
            if (project != mProject)
            {
                // pass the analyzer project back to the engine to allow special tests to work in RTE mode
                InternalOptions propType = InternalOptions.UserDataObject;
                Utilities.Engine.SetInternalOption(propType, project);

                // Releases the previous COM project completely. After this call the old reference
                // must not be used, so no holder may keep it past SetProject.
                if (mProject != null && Marshal.IsComObject(mProject))
                    Marshal.FinalReleaseComObject(mProject);
                mProject = project;
                // Refresh must come after mProject is assigned, because it hands mProject to every
                // attached control and derives the project name from it.
                Refresh();
                OnProjectChanged(System.EventArgs.Empty);
                OnStatusUpdated(System.EventArgs.Empty);
            }
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Analysis

        #region Analysis

        /// <summary>
        /// Starts an analysis.  You must have assigned a project to the UI Manager already.
        /// </summary>
        public void StartAnalysis( PropertyObjectFile file )
        {
            // The file is recorded before analysis starts. It is cleared again in
            // HandleEndOfAnalysis, and a null file means the whole project.
            mAnalyzedFile = file;
            if( file == null )
                mProject.StartAnalysis(0);
            else
                mProject.StartFileAnalysis(file);
            mMessagesControl.ClearForStartAnalysis();
            mMessagesControl.RefreshData();
            RefreshAnalysisSummary();
            // OnBeginAnalysis sets mIsAnalyzing. Listeners and the status update that follows
            // therefore already see the analysis as running.
            OnBeginAnalysis(EventArgs.Empty);
            OnStatusUpdated(System.EventArgs.Empty);
            // From here on the timer polls progress every 500 ms until HandleEndOfAnalysis stops
            // it.
            mMessageUpdateTimer.Start();
            EnableControls();
        }

        /// <summary>
        /// Runs an analysis.  You must have assigned a project to the UI Manager already.
        /// </summary>
        public void StartAnalysis()
        {
            StartAnalysis(null);
        }

        /// <summary>
        /// Stops an active analysis.
        /// </summary>
        public void StopAnalysis()
        {
            // A stop is only requested. mIsStopPending stays set until the next timer tick sees
            // that analysis has ended and OnEndAnalysis clears it.
            if( mProject.AnalysisStatus.IsAnalyzing )
            {
                mIsStopPending = true;
                mProject.StopAnalysis();
                OnRefreshed(EventArgs.Empty);
                OnStatusUpdated(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Aborts an analysis.
        /// </summary>
        public void AbortAnalysis()
        {
            // An abort ends the analysis on the spot instead of waiting for the timer to notice.
            mProject.AbortAnalysis();
            HandleEndOfAnalysis();
            mMessagesControl.RefreshData();
            RefreshAnalysisSummary();
        }

        /// <summary>
        /// Handles the MessageUpdateTimerTick event.
        /// </summary>
        private void OnMessageUpdateTimerTick(EventArgs e)
        {
            if (MessageUpdateTimerTick != null)
                MessageUpdateTimerTick(this, e);
        }

        /// <summary>
        /// Handles the BeginAnalysis event.
        /// </summary>
        private void OnBeginAnalysis(EventArgs e)
        {
            mIsAnalyzing = true;
            if (BeginAnalysis != null)
                BeginAnalysis(this, e);
        }

        /// <summary>
        /// Handles the EndAnalysis event.
        /// </summary>
        private void OnEndAnalysis(EventArgs e)
        {
            mIsAnalyzing = false;
            mIsStopPending = false;
            if (EndAnalysis != null)
                EndAnalysis(this, e);
        }

        /// <summary>
        /// Handles the Refreshed event.
        /// </summary>
        private void OnRefreshed(EventArgs e)
        {
            if (Refreshed != null)
                Refreshed(this, e);
        }

        /// <summary>
        /// Handles the ProjectChanged event.
        /// </summary>
        private void OnProjectChanged(EventArgs e)
        {
            if (ProjectChanged != null)
                ProjectChanged(this, e);
        }

        /// <summary>
        /// Handles the StatusUpdated event.
        /// </summary>
        private void OnStatusUpdated(EventArgs e)
        {
            if( StatusUpdated != null )
                StatusUpdated(this, e);
        }

        /// <summary>
        /// Called after all UI Management has been connected to its various controls.
        /// </summary>
        public void FinalizeInitialization(EventArgs e)
        {
            // EndInitialization fires at most once for each manager, however many times this is
            // called.
            if( ! mEndInitializationHasFired )
            {
                mEndInitializationHasFired = true;
                if( EndInitialization != null )
                    EndInitialization(this, e);
            }
        }

        private void mMessageUpdateTimer_Tick(object sender, System.EventArgs e)
        {
            OnMessageUpdateTimerTick(System.EventArgs.Empty);
            // The end of analysis is detected only by polling. The messages are still refreshed
            // after the end is handled, so the final results show up.
            if (!mProject.AnalysisStatus.IsAnalyzing)
                HandleEndOfAnalysis();
            mMessagesControl.RefreshData();
            RefreshAnalysisSummary();
            OnStatusUpdated(System.EventArgs.Empty);
        }

        /// <summary>
        /// Handles actions required when the analysis has ended.
        /// </summary>
        private void HandleEndOfAnalysis()
        {
            // OnEndAnalysis clears mIsAnalyzing and mIsStopPending before the status update and
            // EnableControls, so both see the idle state.
            OnEndAnalysis(EventArgs.Empty);
            OnStatusUpdated(System.EventArgs.Empty);
            mMessageUpdateTimer.Stop();
            EnableControls();
            // This goes through the MessagesControl property, so it assumes a messages control is
            // attached.
            MessagesControl.ScrollToTopIfNothingIsSelected();
            // The analyzed file is cleared last, so EndAnalysis listeners can still read
            // AnalyzedFile.
            mAnalyzedFile = null;
        }

        /// <summary>
        /// Counts the number of active messages and ignored messages.
        /// The ignored messages include messages that are ignored by the
        /// user as well as those ignored because of comment directives
        /// in the file being analyzed.  The comment directives are only
        /// counted if the file is currently being shown in the messages
        /// control.
        /// </summary>
        private void CountMessages(out int numActiveMessages, out int numIgnoredMessages, out int numFixedMessages)
        {
            CountMessages(mProject, mMessagesControl.SequenceFileHolder, out numActiveMessages,
                out numIgnoredMessages, out numFixedMessages);
        }

        /// <summary>
        /// Counts the number of active messages and ignored messages.
        /// The ignored messages include messages that are ignored by the
        /// user as well as those ignored because of comment directives
        /// in the specified source file.
        /// </summary>
        public static void CountMessages(Project project, ITSFileHolder sequenceFileHolder, out int numActiveMessages,
            out int numIgnoredMessages, out int numFixedMessages)
        {
            numActiveMessages = 0;
            numIgnoredMessages = 0;
            numFixedMessages = 0;
            if (project != null)
            {
                // Each message counts toward at most one status. A status other than the three
                // listed counts toward none of them, so the counts can add up to less than the
                // total.
                int numMessages = project.Messages.Count;
                for (int i = 0; i < numMessages; i++)
                {
                    switch (project.Messages[i].Status)
                    {
                        case MessageStatus.Active: numActiveMessages++; break;
                        case MessageStatus.Fixed: numFixedMessages++; break;
                        case MessageStatus.Ignored: numIgnoredMessages++; break;
                    }
                }
                if (sequenceFileHolder != null)
                {
                    // Messages suppressed by comment directives in the shown file are added to the
                    // ignored count. They are not part of project.Messages, so they are not
                    // counted twice.
                    numIgnoredMessages += project.GetMessagesIgnoredInFile(sequenceFileHolder.FileObject).Count;
                }
            }
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Status Update

        #region Status Update

        public void UpdateStatusBar(ToolStripItem statusLabel, ToolStripItem engineEnvironmentLabel,
            ToolStripItem numSelectedMessagesLabel, ToolStripItem numMessagesLabel, ToolStripItem numFilesLabel,
            ToolStripProgressBar progressBar)
        {
            if (engineEnvironmentLabel != null)
            {
                string environmentPath = Utilities.Engine.GetEnvironmentPath();
                engineEnvironmentLabel.ToolTipText = environmentPath;
                // An empty environment path means the global environment. Otherwise only the file
                // name of the path is shown. A path that GetFileName rejects is shown as it is,
                // and the full path always stays in the tooltip.
                if (environmentPath.Length == 0)
                    environmentPath = Utilities.LocalizeString("GLOBAL_ENVIRONMENT");
                else
                {
                    try { environmentPath = Path.GetFileName(environmentPath); }
                    catch (System.Exception) { }
                }
                string engineEnvironmentLabelText = Utilities.LocalizeString("ENVIRONMENT_LABEL");
                engineEnvironmentLabelText = engineEnvironmentLabelText.Replace("%1", environmentPath);
                engineEnvironmentLabel.Text = engineEnvironmentLabelText;
            }

            // Without a project, all project labels and the progress bar are hidden and left
            // unchanged.
            bool visible = mProject != null;
            statusLabel.Visible = visible;
            numSelectedMessagesLabel.Visible = visible;
            numMessagesLabel.Visible = visible;
            numFilesLabel.Visible = visible;
            progressBar.Visible = visible;

            if( visible )
            {
                // An OLE date of 0 is the default DateTime value, so a start time equal to it
                // means no analysis has run yet.
                bool notStarted = mProject.AnalysisStatus.StartTime.ToOADate() == 0;
                string stateLabel;
                if( mIsAnalyzing )
                    stateLabel = mProject.AnalysisStatus.LastStatusMessage;
                else
                {
                    if( notStarted )
                        stateLabel = Utilities.LocalizeString("NOT_STARTED_STATUS");
                    else if( mProject.AnalysisStatus.AnalysisStopped )
                        stateLabel = Utilities.LocalizeString("STOPPED_STATUS");
                    else
                        stateLabel = Utilities.LocalizeString("COMPLETED_STATUS");
                }

                progressBar.Visible = mIsAnalyzing;
                string filesLabel = "";
                if( mIsAnalyzing )
                {
                    // For example, 1 file with 40 sequences, 12 of them done, gives Maximum 40 and
                    // Value 12 with the sequences text. 5 files, 2 done, gives 5 and 2 with the
                    // files text. The flag is true when the files text is used.
                    bool isSingleFile = GetStatusProgressBarInformation(out int progBarMax, out int progBarVal);
                    // Maximum is set before Value, so Value is checked against the new range.
                    progressBar.Maximum = progBarMax;
                    progressBar.Value = progBarVal;
                    filesLabel = Utilities.LocalizeString(isSingleFile ? "NUM_FILES_IN_PROGRESS_STATUS_TEXT" : "NUM_SEQUENCES_IN_PROGRESS_STATUS_TEXT");
                    filesLabel = filesLabel.Replace("%1", MiscUtil.IntToString(progBarVal, true)); // num sequences analyzed
                    filesLabel = filesLabel.Replace("%2", MiscUtil.IntToString(progBarMax, true)); // num sequences to analyze
                }
                else
                {
                    filesLabel = Utilities.LocalizeString("NUM_FILES_STATUS_TEXT");
                    filesLabel = filesLabel.Replace("%1", MiscUtil.IntToString(mProject.AnalyzedFiles.Length, true));
                }

                int numMessages = mProject.Messages.Count;
                int numSelectedMessages = mMessagesControl==null ? 0 : mMessagesControl.NumSelectedMessages;

                CountMessages(out int numActiveMessages, out int numIgnoredMessages, out int numFixedMessages);

                string messagesLabel;
                if (numMessages == 0)
                    messagesLabel = Utilities.LocalizeString("NO_MESSAGES_STATUS_TEXT");
                else
                {
                    messagesLabel = Utilities.LocalizeString("NUM_MESSAGES_STATUS_TEXT");
                    messagesLabel = messagesLabel.Replace("%1", MiscUtil.IntToString(numMessages, true));
                    messagesLabel = messagesLabel.Replace("%2", MiscUtil.IntToString(numActiveMessages, true));
                    messagesLabel = messagesLabel.Replace("%3", MiscUtil.IntToString(numIgnoredMessages, true));
                    messagesLabel = messagesLabel.Replace("%4", MiscUtil.IntToString(numFixedMessages, true));
                }

                string selectedMessagesLabel;
                if (numSelectedMessages == 0)
                    selectedMessagesLabel = Utilities.LocalizeString("NO_SELECTED_MESSAGES_STATUS_TEXT");
                else
                {
                    selectedMessagesLabel = Utilities.LocalizeString("NUM_SELECTED_MESSAGES_STATUS_TEXT");
                    selectedMessagesLabel = selectedMessagesLabel.Replace("%1", MiscUtil.IntToString(numSelectedMessages, true));
                }

                statusLabel.Text = stateLabel;
                numMessagesLabel.Text = messagesLabel;
                numSelectedMessagesLabel.Text = selectedMessagesLabel;
                // Overrides the visibility set above. The selection count is hidden when there is
                // no messages control, or when it shows analyzed files instead of messages.
                numSelectedMessagesLabel.Visible = mMessagesControl != null && mMessagesControl.DisplayMode != DisplayMode.ShowingAnalyzedFiles;
                numFilesLabel.Text = filesLabel;
            }
        }

        public bool GetStatusProgressBarInformation(out int progressMaximum, out int progressValue)
        {
            bool isSingleFile = true;
            progressMaximum = 0;
            progressValue = 0;
            if (IsAnalyzing)
            {
                // A single file with a known number of sequences reports progress per sequence. In
                // every other case progress is reported per file. The return value is true only
                // for the per-file case.
                if (Project.AnalysisStatus.NumberOfFilesToAnalyze == 1 && Project.AnalysisStatus.NumberOfSequencesToAnalyze > 0)
                {
                    progressMaximum = Project.AnalysisStatus.NumberOfSequencesToAnalyze;
                    progressValue = Project.AnalysisStatus.NumberOfSequencesAnalyzed;
                    isSingleFile = false;
                }
                else
                {
                    progressMaximum = Project.AnalysisStatus.NumberOfFilesToAnalyze;
                    progressValue = Project.AnalysisStatus.NumberOfFilesAnalyzed;
                }
            }

            return isSingleFile;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // File I/O

        #region File I/O

        /// <summary>
        /// Creates a new project.
        /// </summary>
        /// <returns>If true, the current project was closed and a new project was created.</returns>
        public bool NewProject()
        {
            bool projectWasCreated = false;
            if( ConfirmCloseProject(true) )
            {
                Project project = Utilities.Analyzer.NewProject();
                SetProject(project);
                projectWasCreated = true;
            }
            return projectWasCreated;
        }

        /// <summary>
        /// Prompts the user to stop the analysis on the specified list of managers.
        /// </summary>
        /// <returns>Returns true if the user chose to stop the analyzers.</returns>
        public static bool ConfirmStopAnalysis(IList<AnalyzerUIManager> managers, string message)
        {
            bool userWantsToStopAnalysis = false;
            using (PromptToStopAnalysisOnClose dialog = new PromptToStopAnalysisOnClose())
            {
                dialog.Initialize(managers, message);
                userWantsToStopAnalysis = dialog.ShowDialog() == DialogResult.OK;
            }
            return userWantsToStopAnalysis;
        }

        /// <summary>
        /// If there is an active analysis in progress, this method prompts the user to stop it
        /// and close the application.
        /// </summary>
        /// <param name="message">The message that prompts the user.</param>
        /// <returns>If true, the analysis was stopped (if necessary) and closing will continue.</returns>
        public bool ConfirmStopAnalysis( string message )
        {
            // Returns true at once when no analysis is running. Otherwise the return value is the
            // user's answer.
            bool ignoreAnalysis = !this.IsAnalyzing;
            if( ! ignoreAnalysis )
                ignoreAnalysis = ConfirmStopAnalysis( new List<AnalyzerUIManager>(new AnalyzerUIManager[] { this }), message );
            return ignoreAnalysis;
        }

        /// <summary>
        /// Confirms closing of the current project, saving changes if necessary.
        /// </summary>
        /// <param name="closingBeforeOpening">If true, the operation is part of opening a different project.</param>
        /// <returns>If true, the project was closed, either because it was not modified,
        /// or because the user chose to close it.</returns>
        private bool ConfirmCloseProject(bool closingBeforeOpening)
        {
            bool canceled = false;
            if( mProject != null )
            {
                // A running analysis must be confirmed for stopping first. If the user declines,
                // closing is cancelled.
                canceled = !ConfirmStopAnalysis(null);
                if (!canceled)
                {
                    if (mProject.IsModified)
                    {
                        bool wantsToSave;
                        bool canceledFromDialog = false;
                        // With AutoSave, a modified project is saved without asking.
                        if (mProject.AutoSave)
                            wantsToSave = true;
                        else
                        {
                            string fileName = mProjectName;
                            DialogResult result = MessageBox.Show(
                                Utilities.LocalizeString("SAVE_CHANGES_MESSAGE").Replace("%1", fileName),
                                Utilities.MessageBoxCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            wantsToSave = result == DialogResult.Yes;
                            canceledFromDialog = result == DialogResult.Cancel;
                        }
                        if (wantsToSave)
                        {
                            bool userDecidedNotToSave = false;
                            // A refused read-only save still lets the close go ahead. Any other
                            // failed save cancels the close.
                            canceled = !SaveProject(out userDecidedNotToSave) && !userDecidedNotToSave;
                        }
                        else
                            canceled = canceledFromDialog;
                    }
                }
            }
            // When closing before opening or creating another project, the old project is left in
            // place. The caller's SetProject then replaces and releases it.
            if( !canceled && !closingBeforeOpening )
                SetProject(null);
            return !canceled;
        }

        /// <summary>
        /// Closes the currently opened project, after saving it if necessary.
        /// </summary>
        /// <returns>If true, the project was closed, either because it was not modified,
        /// or because the user chose to close it.</returns>
        public bool CloseProject()
        {
            return ConfirmCloseProject(false);
        }

        /// <summary>
        /// Saves the project to a new file.
        /// </summary>
        /// <returns>If true, the user was prompted for a new file
        /// name and the project was saved under that name successfully.</returns>
        public bool SaveAsProject()
        {
            bool saved = false;
            string path = Project.Path;
            if( Utilities.DisplayFileDialog("", Utilities.FileDialogOptions.SelectAnalyzerProjectFiles|Utilities.FileDialogOptions.SaveAs, ref path) )
            {
                // The old path is kept so that a failed write can restore it, leaving the project
                // pointing at its earlier file.
                string oldPath = mProject.Path;
                mProject.Path = path;
                if( WriteProject() )
                {
                    // The name and MRU list change only after the write succeeds.
                    RefreshProjectName();
                    mMRUFileManager.OnSaveAsFile(mProject.Path);
                    OnRefreshed(System.EventArgs.Empty);
                    saved = true;
                }
                else
                {
                    mProject.Path = oldPath;
                    Utilities.ShowMessageBox( Utilities.LocalizeString("CANNOT_WRITE_PROJECT", "TESTSTAND_ANALYZER_APP").Replace("%1", oldPath) );
                }
            }
            return saved;
        }

        /// <summary>
        /// Generates a report.
        /// </summary>
        public void GenerateReport()
        {
            string path = Project.Path;
            try
            {
                if (Utilities.DisplayFileDialog(Utilities.LocalizeString("SAVE_REPORT_DIALOG_TITLE"), Utilities.FileDialogOptions.SelectAnalyzerReportFiles|Utilities.FileDialogOptions.SaveAs, ref path))
                    GenerateReportUsingPath(path);
            }
            catch (UnauthorizedAccessException)
            {
                Utilities.ShowMessageBox(Utilities.LocalizeString("CANNOT_WRITE_REPORT_FILE", "TESTSTAND_ANALYZER_APP").Replace("%1", path));
            }
        }

        /// <summary>
        /// Generates a report to the given path.
        /// </summary>
        public OutputMessageSeverityTypes GenerateReportUsingPath(string reportFilePath)
        {
            OutputMessageSeverityTypes projectMessageSeverityType = OutputMessageSeverityTypes.OutputMessageSeverity_Information;

            // The report is generated and its severity worked out before the file is opened, so a
            // failure here does not create a file.
            string report = mProject.GenerateReport();
            projectMessageSeverityType = GetProjectMessageSeverity();

            try
            {
                // The file is overwritten and written as UTF-8 with a byte order mark.
                using (StreamWriter writer = new StreamWriter(reportFilePath, false, new UTF8Encoding(true)))
                {
                    writer.Write(report);
                }
            }
            finally
            {
                if (EndGenerateReport != null)
                    EndGenerateReport(this, System.EventArgs.Empty);
            }


            return projectMessageSeverityType;
        }

        public OutputMessageSeverityTypes GetProjectMessageSeverity()
        {
            AnalysisMessages messages = mProject.Messages;

            Rules rulesUsed = mProject.RulesUsedForAnalysis;

            return Utilities.GetRuleSeverityTypes(messages, rulesUsed);
        }

        public bool ProjectIsModifiedOnDisk
        {
            get
            {
                bool projectIsModifiedOnDisk = false;
                if (Project != null && File.Exists(Project.Path))
                {
                    System.DateTime fileDateTime = File.GetLastWriteTime(Project.Path);
                    System.DateTime projectDateTime = mProjectReadTime;
                    // The project counts as changed on disk when the file was written after the
                    // last read or write by this manager.
                    projectIsModifiedOnDisk = fileDateTime > projectDateTime;
                }
                return projectIsModifiedOnDisk;
            }
        }

        /// <summary>
        /// Gets whether the currently open project has the read only flag set.
        /// </summary>
        public bool ProjectIsReadOnly
        {
            get
            {
                bool projectIsReadOnly = false;
                if (mProject != null && File.Exists(mProject.Path))
                {
                    projectIsReadOnly = ((File.GetAttributes(mProject.Path) & FileAttributes.ReadOnly) != 0);
                }
                return projectIsReadOnly;
            }
        }

        /// <summary>
        /// Saves the project to the current file name.
        /// This method assumes that the project already has a file name.
        /// </summary>
        /// <returns>If true, the project was saved successfully.</returns>
        public bool SaveProjectNoDialogs()
        {
            bool saved = false;
            // With no path, or a read-only file, nothing is written and false is returned. EndSave
            // fires either way.
            if( (mProject.Path.Length != 0) && ! ProjectIsReadOnly )
                saved = WriteProject();

            if( EndSave != null )
                EndSave(this, System.EventArgs.Empty);

            return saved;
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="userDecidedNotToSave">If true, the operation was not performed
        /// because the user decided not to save (for example, read-only).</param>
        /// <returns>If true, the project was saved successfully.</returns>
        public bool SaveProject( out bool userDecidedNotToSave )
        {
            bool saved = false;
            userDecidedNotToSave = false;
            
            // An empty path means the project was never saved, so the user is asked for a name.
            if( mProject.Path.Length == 0 )
                saved = SaveAsProject();
            else if( ProjectIsReadOnly )
            {
                if (MessageBox.Show(Utilities.LocalizeString("FILE_IS_READ_ONLY").Replace("%1", mProject.Path),
                    Utilities.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    saved = SaveAsProject();
                }
                else
                {
                    userDecidedNotToSave = true;
                }
            }
            else
                saved = SaveProjectNoDialogs();

            // A single error message covers every failed save except the one the user chose to
            // skip. SaveAsProject may already have shown its own message.
            if( !saved && !userDecidedNotToSave )
                Utilities.ShowMessageBox( Utilities.LocalizeString("CANNOT_WRITE_PROJECT", "TESTSTAND_ANALYZER_APP").Replace("%1", mProject.Path) );

            return saved;
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <returns>If true, the project was saved successfully.</returns>
        public bool SaveProject()
        {
            bool userDecidedNotToSave;
            return this.SaveProject(out userDecidedNotToSave);
        }

        /// <summary>
        /// Clears the messages in the currently opened project.
        /// </summary>
        public void ClearMessages()
        {
            mProject.Messages.Clear();
            // Clearing messages marks the project modified, so closing will offer to save.
            mProject.IsModified = true;
            mMessagesControl.RefreshData();
            RefreshAnalysisSummary();
            OnStatusUpdated(System.EventArgs.Empty);
        }

        /// <summary>
        /// Prompts the user for the path of a project file and opens it.
        /// </summary>
        /// <returns>True if the project was opened successfully.</returns>
        public bool OpenProject()
        {
            return OpenProject(null, true);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="filePath">The path to the project, or null to display a browse for file dialog box.</param>
        /// <returns>True if the project was opened successfully.</returns>
        public bool OpenProject(string filePath, bool displayConformMessages)
        {
            OpenProjectFailReason failReason;
            return OpenProject(filePath, out failReason, displayConformMessages);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="filePath">The path to the project, or null to display a browse for file dialog box.</param>
        /// <param name="failReason">Indicates how the open operation failed (if it did).</param>
        /// <returns>True if the project was opened successfully.</returns>
        public bool OpenProject(string filePath, out OpenProjectFailReason failReason)
        {
            return OpenProject(filePath, out failReason, true);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="filePath">The path to the project, or null to display a browse for file dialog box.</param>
        /// <param name="failReason">Indicates how the open operation failed (if it did).</param>
        /// <returns>True if the project was opened successfully.</returns>
        public bool OpenProject(string filePath, out OpenProjectFailReason failReason, bool displayConformWarnings)
        {
            bool projectOpened = false;
            failReason = OpenProjectFailReason.None;
            if (filePath == null && !Utilities.DisplayFileDialog("", Utilities.FileDialogOptions.SelectAnalyzerProjectFiles, ref filePath))
                failReason = OpenProjectFailReason.UserCanceled;
            if (failReason == OpenProjectFailReason.None)
            {
                // Opening the project that is already open counts as success. The project is not
                // re-read or closed, and the MRU list is not updated.
                if (Project != null && TSPath.PathCompare(filePath, Project.Path) == 0)
                    projectOpened = true;
                else
                {
                    if (!ConfirmCloseProject(true))
                        failReason = OpenProjectFailReason.UserCanceled;
                    else
                    {
                        // The file is read into a fresh project first. The current project is only
                        // replaced once that read succeeds, so a failed open leaves the current
                        // project as it was.
                        Project project = Utilities.Analyzer.NewProject();
                        project.Path = filePath;
                        if (!ReadProject(project, displayConformWarnings, (string)null))
                            failReason = OpenProjectFailReason.ReadError;
                        else
                        {
                            SetProject(project);
                            // The read time is taken from the file after SetProject.
                            // ProjectIsModifiedOnDisk compares against it.
                            mProjectReadTime = System.IO.File.GetLastWriteTime(project.Path);
                            mMRUFileManager.OnOpenedFile(project.Path);

                            projectOpened = true;
                        }
                    }
                }
            }
            // EndOpenProject fires after every attempt, including ones that fail or are cancelled.
            if (EndOpenProject != null)
                EndOpenProject(this, System.EventArgs.Empty);
            return projectOpened;
        }

        private static bool ReadProject(Project project)
        {
            return ReadProject(project, true, (string)null);
        }

        private static bool ReadProject(Project project, bool displayConformWarnings, string projectDescription)
        {
            bool readSuccessful = false;
            try
            {
                using (new AutoWaitCursor())
                    project.Read();
                readSuccessful = true;
            }
            catch (COMException excep)
            {
                Utilities.DisplayException(excep);
            }
            if (readSuccessful == true)
            {
                // Read succeeded, so the rule set is brought into line with the available rules.
                // Any changes are listed to the user only when warnings are on.
                string[] messages = project.RuleSet.ConformToRules();
                if (displayConformWarnings && messages.Length != 0)
                {
                    if (projectDescription == null)
                        projectDescription = Utilities.LocalizeString("GENERIC_PROJECT_DESCRIPTION");
                    Utilities.ShowMessageBox(Utilities.LocalizeString("PROJECT_CONFORM_MODIFICATIONS_MESSAGE").Replace("%1", projectDescription).Replace("%2", string.Join("\n", messages)), MessageBoxIcon.Asterisk);
                }
            }
            return readSuccessful;
        }

        public bool ReadProject()
        {
            return ReadProject(true, (string)null);
        }

        public bool ReadProject(bool displayConformWarnings, string projectDescription)
        {
            bool readSuccessful = false;
            if (mProject != null)
            {
                readSuccessful = ReadProject(mProject, displayConformWarnings, projectDescription);
                // The read time is updated even when the read fails, so a failed re-read still
                // clears ProjectIsModifiedOnDisk.
                mProjectReadTime = System.IO.File.GetLastWriteTime(mProject.Path);
                Refresh();
            }
            return readSuccessful;
        }

        public bool WriteProject()
        {
            bool writtenSuccessfully = false;
            try
            {
                mProject.Write();
                // After a write, the read time is updated to the new file time, so the manager's
                // own save does not count as an outside change.
                mProjectReadTime = System.IO.File.GetLastWriteTime(mProject.Path);
                OnRefreshed(System.EventArgs.Empty);
                writtenSuccessfully = true;
            }
            catch (COMException)
            {
            }
            return writtenSuccessfully;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Refreshing

        #region Refreshing

        /// <summary>
        /// Enable and disable controls based on state.
        /// </summary>
        private void EnableControls()
        {
            if (mRulesControl != null)
                mRulesControl.EnableControls();
            if (mFilesControl != null)
                mFilesControl.EnableControls();
            if (mOptionsControl != null)
                mOptionsControl.EnableControls();
        }

        /// <summary>
        /// Populates the controls and updates the GUI to reflect the
        /// state of the project.
        /// </summary>
        private void Refresh()
        {
            if (mRulesControl != null)
                mRulesControl.SetProject(mProject);
            if (mFilesControl != null)
                mFilesControl.SetProject(mProject);
            if (mOptionsControl != null)
                mOptionsControl.SetProject(mProject);
            if (mMessagesControl != null)
                mMessagesControl.SetProject(mProject);
            if (mAnalysisSummaryControl != null)
                mAnalysisSummaryControl.SetProject(mProject);
            RefreshProjectName();
            OnRefreshed(System.EventArgs.Empty);
            OnStatusUpdated(System.EventArgs.Empty);
        }

        /// <summary>
        /// Sets or updates the mProjectName field from mProject.Path.
        /// </summary>
        private void RefreshProjectName()
        {
            if (mProject == null)
            {
                mProjectName = "";
                return;
            }
            // A project that has never been saved has an empty path, so it gets the localized
            // new-project name instead.
            mProjectName = System.IO.Path.GetFileName(mProject.Path);
            if (mProjectName.Length == 0)
                mProjectName = Utilities.LocalizeString("NEW_PROJECT_NAME");
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Component Designer generated code

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This also disposes the timer, which was created inside components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mMessageUpdateTimer = new System.Windows.Forms.Timer(this.components);
            //
            // mMessageUpdateTimer
            //
            this.mMessageUpdateTimer.Interval = 500;
            this.mMessageUpdateTimer.Tick += new System.EventHandler(this.mMessageUpdateTimer_Tick);
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Most recently used file (MRU) list

        #region Most recently used file (MRU) list

        /// <summary>
        /// Implements the list of most recently used files.
        /// </summary>
        private class MRUManager
        {
            private AnalyzerUIManager mUIManager;

            private List<string> mRecentFileList = new List<string>();

            private const string cRegistryKey = @"Software\National Instruments\TestStand\%1\AnalyzerApp";

            private const int cMaxEntries = 10;

            private string mRegistryKey;
            private ToolStripMenuItem mFileMenu;
            private ToolStripItem mItemBeforeMRUList;
            private ToolStripItem mItemAfterMRUList;

            public MRUManager()
            {
            }

            public void Initialize(AnalyzerUIManager uiManager, ToolStripMenuItem fileMenu, ToolStripItem itemBeforeMRUList)
            {
                // Set up the registry key to be specific to the engine version.
                string tsVersion = MiscUtil.IntToString(Utilities.Engine.MajorVersion, false) + "." + MiscUtil.IntToString(Utilities.Engine.MinorVersion, false);
                int revisionVersion = Utilities.Engine.RevisionVersion;
                if (revisionVersion != 0)
                    tsVersion += "." + MiscUtil.IntToString(revisionVersion, false);

                // Set up this manager.
                mRegistryKey = cRegistryKey.Replace("%1", tsVersion);
                mUIManager = uiManager;
                if (fileMenu != null)
                {
                    mFileMenu = fileMenu;
                    mItemBeforeMRUList = itemBeforeMRUList;
                    // The item right after mItemBeforeMRUList, as it stands before any MRU items
                    // are added, marks the end of the list. When mItemBeforeMRUList is the last
                    // item, there is no end marker and the list runs to the end of the menu.
                    int index = mFileMenu.DropDownItems.IndexOf(itemBeforeMRUList);
                    if (index + 1 < mFileMenu.DropDownItems.Count)
                        mItemAfterMRUList = mFileMenu.DropDownItems[index + 1];
                }
                Load();
                RefreshFileMenu();

                // Manage enabled state.
                mUIManager.BeginAnalysis += new System.EventHandler(mUIManager_BeginAnalysis);
                mUIManager.EndAnalysis += new System.EventHandler(mUIManager_EndAnalysis);
                mUIManager.Refreshed += new System.EventHandler(mUIManager_Refreshed);
            }

            private void mUIManager_Refreshed(object sender, System.EventArgs e)
            {
                EnableMenuItems();
            }

            private void mUIManager_EndAnalysis(object sender, System.EventArgs e)
            {
                EnableMenuItems();
            }

            private void mUIManager_BeginAnalysis(object sender, System.EventArgs e)
            {
                EnableMenuItems();
            }

            private void EnableMenuItems()
            {
                if (mFileMenu != null)
                {
                    // The MRU items are the ones strictly between mItemBeforeMRUList and
                    // mItemAfterMRUList, or up to the end of the menu when there is no following
                    // item. They are disabled while an analysis runs.
                    int first = mFileMenu.DropDownItems.IndexOf(mItemBeforeMRUList) + 1;
                    int end = (mItemAfterMRUList == null ? mFileMenu.DropDownItems.Count : mFileMenu.DropDownItems.IndexOf(mItemAfterMRUList));
                    for (int i = first; i < end; i++)
                        mFileMenu.DropDownItems[i].Enabled = !mUIManager.IsAnalyzing;
                }
            }

            public void OnOpenedFile(string filePath)
            {
                PushFile(filePath);
                RefreshFileMenu();
            }

            public void OnSaveAsFile(string filePath)
            {
                PushFile(filePath);
                RefreshFileMenu();
            }

            /// <summary>
            /// Puts the path at the front of the list. Paths are made absolute first, so relative
            /// and absolute forms of one file count as the same entry. A path already present,
            /// compared with TSPath.PathCompare, is moved rather than duplicated. The list is
            /// trimmed from the oldest end to cMaxEntries, so after ten files an eleventh push
            /// drops the tenth entry.
            /// </summary>
            private void PushFile(string filePath)
            {
                // Path.GetFullPath throws on an empty or malformed path. A bad registry value
                // would therefore fail Load, and with it Initialize.
                filePath = Path.GetFullPath(filePath);
                int previousIndex = mRecentFileList.FindIndex((string arg) => { return TSPath.PathCompare(arg, filePath) == 0; });
                if (previousIndex >= 0)
                    mRecentFileList.RemoveAt(previousIndex);
                mRecentFileList.Insert(0, filePath);
                while (mRecentFileList.Count > cMaxEntries)
                    mRecentFileList.RemoveAt(mRecentFileList.Count - 1);
            }

            private ToolStripMenuItem CreateMRUMenuItem(int index)
            {
                string fullFileName = mRecentFileList[index];
                string fileName = fullFileName;

                int n = index + 1;
                // n runs from 1. Items 1 to 9 get & accelerators on their digit, item 10 is shown
                // as "1&0" so it uses 0, and anything past cMaxEntries has no accelerator.
                string menuPrefix =
                    (n < cMaxEntries) ? "&" + MiscUtil.IntToString(n, true) // If less than 10 items, uses accelerators as 1 - 9
                    : (n == cMaxEntries) ? "1&0" // Item 10 uses accelerator of 0
                    : MiscUtil.IntToString(n, true); // Additional items do not use accelerators
                string menuItemName = menuPrefix + "  " + fileName;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(menuItemName);
                menuItem.Tag = fullFileName;
                menuItem.Click += new System.EventHandler(mruMenuItem_Click);
                return menuItem;
            }

            private void mruMenuItem_Click(object sender, System.EventArgs e)
            {
                string fullFileName = (string)((ToolStripMenuItem)sender).Tag;
                OpenProjectFailReason failReason;
                if (!mUIManager.OpenProject(fullFileName, out failReason) && failReason == OpenProjectFailReason.ReadError)
                {
                    // Only read errors drop the entry. A cancelled open leaves the file in the
                    // list. Remove compares the exact stored string, which is the same string that
                    // was placed in Tag.
                    mRecentFileList.Remove(fullFileName);
                    RefreshFileMenu();
                }
            }

            private void RefreshFileMenu()
            {
                if (mFileMenu != null)
                {
                    // Remove old items
                    int first = mFileMenu.DropDownItems.IndexOf(mItemBeforeMRUList)+1;
                    // last is the index just before mItemAfterMRUList, or the final menu index
                    // when there is no such item. If the marker is missing from the menu, IndexOf
                    // returns -1, which makes last -2 and leaves the removal loop with nothing to
                    // do.
                    int last = (mItemAfterMRUList == null ? mFileMenu.DropDownItems.Count : mFileMenu.DropDownItems.IndexOf(mItemAfterMRUList)) - 1;
                    // Removes items from the highest index down so that removing one item does not
                    // shift the indexes of those not yet removed.
                    for (int i = last; i >= first; i--)
                        mFileMenu.DropDownItems.RemoveAt(i);

                    // Add new ones
                    for (int i = 0; i < mRecentFileList.Count; i++)
                    {
                        ToolStripMenuItem menuItem = CreateMRUMenuItem(i);
                        // New items go in directly after mItemBeforeMRUList, in list order, so the
                        // menu shows the most recent file first.
                        mFileMenu.DropDownItems.Insert(first+i, menuItem);
                    }
                    // The item after the list, typically a separator, is hidden when the list is
                    // empty so that no empty section shows in the menu.
                    if (mItemAfterMRUList != null)
                        mItemAfterMRUList.Visible = (mRecentFileList.Count > 0);

                    // Every menu rebuild also writes the list to the registry. When no file menu
                    // was given, nothing is ever saved.
                    Save();
                }
            }

            private void Load()
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mRegistryKey))
                {
                    if (key != null)
                    {
                        // Loads from the oldest slot down to File1, pushing each one to the front,
                        // so File1 ends up first and the saved order is restored. Pushing also
                        // merges duplicate paths, so the list can come back shorter than the
                        // number of stored values.
                        for (int i = cMaxEntries; i > 0; i--)
                        {
                            string registryEntry = "File" + MiscUtil.IntToString(i, false);
                            string filePath = key.GetValue(registryEntry) as string;
                            if (filePath != null)
                                PushFile(filePath);
                        }
                    }
                }
            }

            private void Save()
            {
                // Registry write failures caused by permissions are swallowed, so the menu still
                // works while the list is simply not kept.
                try
                {
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mRegistryKey))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i < mRecentFileList.Count; i++)
                            {
                                string registryEntry = "File" + MiscUtil.IntToString(i + 1, false);
                                key.SetValue(registryEntry, mRecentFileList[i]);
                            }
                            // Deletes the slots above the current count so that entries removed
                            // from the list do not come back on the next Load. The false argument
                            // keeps a missing value from throwing.
                            for (int i = mRecentFileList.Count; i < cMaxEntries; i++)
                            {
                                key.DeleteValue("File" + MiscUtil.IntToString(i + 1, false), false);
                            }
                        }
                    }
                }
                catch (System.Security.SecurityException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        #endregion
    }
}
