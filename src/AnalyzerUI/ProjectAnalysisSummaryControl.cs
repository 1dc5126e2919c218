/*
 * Displays a summary of one project's analysis run: status, start and elapsed time, user and
 * computer, message counts by state, steps not analyzed and file count, above an embedded
 * AnalyzedFilesControl. Initialize prepares the child control and localizes the labels, SetProject
 * binds a Project, and RefreshViews recomputes every value label from mProject and then refreshes
 * the child. A null project is allowed and yields blank text or zero counts.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI
{
	public class ProjectAnalysisSummaryControl : System.Windows.Forms.UserControl, IHelpSupport
	{
		private TableLayoutPanel mTableLayoutPanel;
		private Label mElapsedTimeValueLabel;
		private Label mStartTimeLabel;
		private Label mElapsedTimeLabel;
		private Label mUserNameLabel;
		private Label mComputerNameLabel;
		private Label mNumMessagesLabel;
		private Label mStartTimeValueLabel;
		private Label mUserNameValueLabel;
		private Label mComputerNameValueLabel;
		private Label mNumMessagesValueLabel;
		private Label mNumActiveMessagesLabel;
		private Label mNumIgnoredMessagesLabel;
		private Label mNumFixedMessagesLabel;
		private Label mNumActiveMessagesValueLabel;
		private Label mNumFixedMessagesValueLabel;
		private Label mNumIgnoredMessagesValueLabel;
		private Label mAnalyzedFilesLabel;
		private Label mAnalysisStatusValueLabel;
		private Label mAnalysisStatusLabel;
		private Label mNumFilesLabel;
		private Label mNumFilesValueLabel;
		private Label label1;
		private Label mNumStepsNotAnalyzedValueLabel;
		/// <summary>
		/// May be null; each read of it in RefreshViews is guarded or passed on unchanged.
		/// </summary>
		private Project mProject;
		private AnalyzedFilesControl mAnalyzedFilesControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ProjectAnalysisSummaryControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The child list is set up and its columns fitted before this control's resource keys are
		/// replaced with localized text.
		/// </summary>
		public void Initialize()
		{
			mAnalyzedFilesControl.Initialize();
			mAnalyzedFilesControl.ResizeColumnsToFillControl();

			Utilities.LocalizeStrings(this, ResourceString);
		}

		private static string ResourceString
		{
			get { return "ANALYZER_PROJECT_ANALYSIS_SUMMARY_CONTROL"; }
		}

		/// <summary>
		/// Looks up a single key in the same resource section that Initialize uses for the whole
		/// control.
		/// </summary>
		private static string LocalizeString(string text)
		{
			return Utilities.LocalizeString(text, ResourceString);
		}

		/// <summary>
		/// The child receives the project before RefreshViews runs, because RefreshViews ends by
		/// refreshing that child.
		/// </summary>
		public void SetProject(Project project)
		{
			mProject = project;
			mAnalyzedFilesControl.SetProject(project);
			RefreshViews();
		}

		[System.ComponentModel.Browsable(false)]
		public AnalyzedFilesControl AnalyzedFilesControl
		{
			get { return mAnalyzedFilesControl; }
		}

		public void RefreshViews()
		{
			bool analysisIsRunning = (mProject != null) && mProject.AnalysisStatus.IsAnalyzing;
			// A StartTime whose OLE Automation date value is 0 is treated as an analysis that has
			// never started.
			bool analysisIsNotStarted = (mProject == null) || (mProject.AnalysisStatus.StartTime.ToOADate() == 0);

			// Precedence is running, then not started, then stopped; for example a project with a
			// start time that is neither analyzing nor stopped shows the completed status.
			mAnalysisStatusValueLabel.Text = analysisIsRunning ? LocalizeString("ANALYZING_STATUS") :
				(analysisIsNotStarted ? LocalizeString("NOT_STARTED_STATUS") :
                (mProject.AnalysisStatus.AnalysisStopped ? LocalizeString("STOPPED_STATUS") : LocalizeString("COMPLETED_STATUS")));

			int elapsedSeconds;
			// While running, the elapsed seconds come from the local clock minus StartTime,
			// truncated toward zero; otherwise the stored ElapsedTime is used, or 0 when not
			// started.
			if (analysisIsRunning)
				elapsedSeconds = (int)(System.DateTime.Now - mProject.AnalysisStatus.StartTime).TotalSeconds;
			else
				elapsedSeconds = (analysisIsNotStarted || mProject == null ) ? 0 : mProject.AnalysisStatus.ElapsedTime;
			// For example, 3725 seconds becomes a TimeSpan that formats as 01:02:05.
			TimeSpan elapsedTime = new TimeSpan(0, 0, elapsedSeconds);

			// Left blank rather than showing zero when no analysis has started.
			string elapsedTimeString = analysisIsNotStarted ? "" : elapsedTime.ToString();

			mStartTimeValueLabel.Text = (analysisIsNotStarted || mProject == null) ? "" : mProject.AnalysisStatus.StartTime.ToString(
				System.Globalization.DateTimeFormatInfo.CurrentInfo);
			mElapsedTimeValueLabel.Text = elapsedTimeString;

			int numberOfStepsNotAnalyzed = (mProject == null) ? 0 : mProject.NumberOfStepsNotAnalyzed;

			int numberOfActiveMessages;
			int numberOfSuppressedMessages;
			int numberOfFixedMessages;
			AnalyzerUIManager.CountMessages(mProject, null /*analysisFilter*/, out numberOfActiveMessages, out numberOfSuppressedMessages, out numberOfFixedMessages);
			// The total is the sum of the three counts, so 100 active, 25 fixed and 25 suppressed
			// display as 150.
			mNumMessagesValueLabel.Text = MiscUtil.IntToString(numberOfActiveMessages + numberOfFixedMessages + numberOfSuppressedMessages, true);
			mNumActiveMessagesValueLabel.Text = MiscUtil.IntToString(numberOfActiveMessages, true);
			mNumFixedMessagesValueLabel.Text = MiscUtil.IntToString(numberOfFixedMessages, true);
			mNumIgnoredMessagesValueLabel.Text = MiscUtil.IntToString(numberOfSuppressedMessages, true);
			mNumStepsNotAnalyzedValueLabel.Text = MiscUtil.IntToString(numberOfStepsNotAnalyzed, true);

			mUserNameValueLabel.Text = (mProject == null) ? "" : mProject.AnalysisStatus.UserName;
			mComputerNameValueLabel.Text = (mProject == null) ? "" : mProject.AnalysisStatus.ComputerName;

			// GetLength(0) counts the first dimension of the AnalyzedFiles array.
			mNumFilesValueLabel.Text = (mProject == null) ? "" : MiscUtil.IntToString(mProject.AnalyzedFiles.GetLength(0), true);

			// The child list is refreshed after the summary labels, so both reflect the same
			// project state.
			mAnalyzedFilesControl.RefreshViews();
		}

		#region IHelpSupport Members

		/// <summary>
		/// IHelpSupport members: an empty help file path and a fixed help ID.
		/// </summary>
		public string HelpFilePath
		{
			get
			{
				return string.Empty;
			}
		}

		public int HelpID
		{
			get
			{
				return 9505;
			}
		}

		#endregion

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.mAnalysisStatusValueLabel = new System.Windows.Forms.Label();
			this.mAnalysisStatusLabel = new System.Windows.Forms.Label();
			this.mNumStepsNotAnalyzedValueLabel = new System.Windows.Forms.Label();
			this.mStartTimeLabel = new System.Windows.Forms.Label();
			this.mElapsedTimeLabel = new System.Windows.Forms.Label();
			this.mUserNameLabel = new System.Windows.Forms.Label();
			this.mComputerNameLabel = new System.Windows.Forms.Label();
			this.mStartTimeValueLabel = new System.Windows.Forms.Label();
			this.mElapsedTimeValueLabel = new System.Windows.Forms.Label();
			this.mUserNameValueLabel = new System.Windows.Forms.Label();
			this.mComputerNameValueLabel = new System.Windows.Forms.Label();
			this.mNumFilesLabel = new System.Windows.Forms.Label();
			this.mNumFixedMessagesLabel = new System.Windows.Forms.Label();
			this.mNumIgnoredMessagesLabel = new System.Windows.Forms.Label();
			this.mNumActiveMessagesLabel = new System.Windows.Forms.Label();
			this.mNumMessagesLabel = new System.Windows.Forms.Label();
			this.mNumFilesValueLabel = new System.Windows.Forms.Label();
			this.mNumFixedMessagesValueLabel = new System.Windows.Forms.Label();
			this.mNumIgnoredMessagesValueLabel = new System.Windows.Forms.Label();
			this.mNumActiveMessagesValueLabel = new System.Windows.Forms.Label();
			this.mNumMessagesValueLabel = new System.Windows.Forms.Label();
			this.mAnalyzedFilesLabel = new System.Windows.Forms.Label();
			this.mAnalyzedFilesControl = new AnalyzedFilesControl();
			this.mTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mTableLayoutPanel
			// 
			this.mTableLayoutPanel.ColumnCount = 4;
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 169F));
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 196F));
			this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 142F));
			this.mTableLayoutPanel.Controls.Add(this.label1, 2, 0);
			this.mTableLayoutPanel.Controls.Add(this.mAnalysisStatusValueLabel, 1, 0);
			this.mTableLayoutPanel.Controls.Add(this.mAnalysisStatusLabel, 0, 0);
			this.mTableLayoutPanel.Controls.Add(this.mNumStepsNotAnalyzedValueLabel, 3, 0);
			this.mTableLayoutPanel.Controls.Add(this.mStartTimeLabel, 0, 1);
			this.mTableLayoutPanel.Controls.Add(this.mElapsedTimeLabel, 0, 2);
			this.mTableLayoutPanel.Controls.Add(this.mUserNameLabel, 0, 3);
			this.mTableLayoutPanel.Controls.Add(this.mComputerNameLabel, 0, 4);
			this.mTableLayoutPanel.Controls.Add(this.mStartTimeValueLabel, 1, 1);
			this.mTableLayoutPanel.Controls.Add(this.mElapsedTimeValueLabel, 1, 2);
			this.mTableLayoutPanel.Controls.Add(this.mUserNameValueLabel, 1, 3);
			this.mTableLayoutPanel.Controls.Add(this.mComputerNameValueLabel, 1, 4);
			this.mTableLayoutPanel.Controls.Add(this.mNumFilesLabel, 2, 5);
			this.mTableLayoutPanel.Controls.Add(this.mNumFixedMessagesLabel, 2, 4);
			this.mTableLayoutPanel.Controls.Add(this.mNumIgnoredMessagesLabel, 2, 3);
			this.mTableLayoutPanel.Controls.Add(this.mNumActiveMessagesLabel, 2, 2);
			this.mTableLayoutPanel.Controls.Add(this.mNumMessagesLabel, 2, 1);
			this.mTableLayoutPanel.Controls.Add(this.mNumFilesValueLabel, 3, 5);
			this.mTableLayoutPanel.Controls.Add(this.mNumFixedMessagesValueLabel, 3, 4);
			this.mTableLayoutPanel.Controls.Add(this.mNumIgnoredMessagesValueLabel, 3, 3);
			this.mTableLayoutPanel.Controls.Add(this.mNumActiveMessagesValueLabel, 3, 2);
			this.mTableLayoutPanel.Controls.Add(this.mNumMessagesValueLabel, 3, 1);
			this.mTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
			this.mTableLayoutPanel.Name = "mTableLayoutPanel";
			this.mTableLayoutPanel.RowCount = 6;
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.mTableLayoutPanel.Size = new System.Drawing.Size(707, 132);
			this.mTableLayoutPanel.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(372, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(185, 22);
			this.label1.TabIndex = 22;
			this.label1.Text = "NUMBER_OF_STEPS_NOT_ANALYZED";
			// 
			// mAnalysisStatusValueLabel
			// 
			this.mAnalysisStatusValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mAnalysisStatusValueLabel.AutoSize = true;
			this.mAnalysisStatusValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mAnalysisStatusValueLabel.Location = new System.Drawing.Point(172, 4);
			this.mAnalysisStatusValueLabel.Name = "mAnalysisStatusValueLabel";
			this.mAnalysisStatusValueLabel.Size = new System.Drawing.Size(63, 13);
			this.mAnalysisStatusValueLabel.TabIndex = 19;
			this.mAnalysisStatusValueLabel.Text = "Cancelled";
			// 
			// mAnalysisStatusLabel
			// 
			this.mAnalysisStatusLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mAnalysisStatusLabel.AutoSize = true;
			this.mAnalysisStatusLabel.Location = new System.Drawing.Point(3, 4);
			this.mAnalysisStatusLabel.Name = "mAnalysisStatusLabel";
			this.mAnalysisStatusLabel.Size = new System.Drawing.Size(108, 13);
			this.mAnalysisStatusLabel.TabIndex = 18;
			this.mAnalysisStatusLabel.Text = "ANALYSIS_STATUS";
			// 
			// mNumStepsNotAnalyzedValueLabel
			// 
			this.mNumStepsNotAnalyzedValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumStepsNotAnalyzedValueLabel.AutoSize = true;
			this.mNumStepsNotAnalyzedValueLabel.Location = new System.Drawing.Point(568, 4);
			this.mNumStepsNotAnalyzedValueLabel.Name = "mNumStepsNotAnalyzedValueLabel";
			this.mNumStepsNotAnalyzedValueLabel.Size = new System.Drawing.Size(19, 13);
			this.mNumStepsNotAnalyzedValueLabel.TabIndex = 23;
			this.mNumStepsNotAnalyzedValueLabel.Text = "25";
			// 
			// mStartTimeLabel
			// 
			this.mStartTimeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mStartTimeLabel.AutoSize = true;
			this.mStartTimeLabel.Location = new System.Drawing.Point(3, 26);
			this.mStartTimeLabel.Name = "mStartTimeLabel";
			this.mStartTimeLabel.Size = new System.Drawing.Size(75, 13);
			this.mStartTimeLabel.TabIndex = 0;
			this.mStartTimeLabel.Text = "START_TIME";
			// 
			// mElapsedTimeLabel
			// 
			this.mElapsedTimeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mElapsedTimeLabel.AutoSize = true;
			this.mElapsedTimeLabel.Location = new System.Drawing.Point(3, 48);
			this.mElapsedTimeLabel.Name = "mElapsedTimeLabel";
			this.mElapsedTimeLabel.Size = new System.Drawing.Size(88, 13);
			this.mElapsedTimeLabel.TabIndex = 1;
			this.mElapsedTimeLabel.Text = "ELAPSED_TIME";
			// 
			// mUserNameLabel
			// 
			this.mUserNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mUserNameLabel.AutoSize = true;
			this.mUserNameLabel.Location = new System.Drawing.Point(3, 70);
			this.mUserNameLabel.Name = "mUserNameLabel";
			this.mUserNameLabel.Size = new System.Drawing.Size(74, 13);
			this.mUserNameLabel.TabIndex = 2;
			this.mUserNameLabel.Text = "USER_NAME";
			// 
			// mComputerNameLabel
			// 
			this.mComputerNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mComputerNameLabel.AutoSize = true;
			this.mComputerNameLabel.Location = new System.Drawing.Point(3, 92);
			this.mComputerNameLabel.Name = "mComputerNameLabel";
			this.mComputerNameLabel.Size = new System.Drawing.Size(105, 13);
			this.mComputerNameLabel.TabIndex = 3;
			this.mComputerNameLabel.Text = "COMPUTER_NAME";
			// 
			// mStartTimeValueLabel
			// 
			this.mStartTimeValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mStartTimeValueLabel.AutoSize = true;
			this.mStartTimeValueLabel.Location = new System.Drawing.Point(172, 26);
			this.mStartTimeValueLabel.Name = "mStartTimeValueLabel";
			this.mStartTimeValueLabel.Size = new System.Drawing.Size(121, 13);
			this.mStartTimeValueLabel.TabIndex = 6;
			this.mStartTimeValueLabel.Text = "Nov 6, 2009 124:34:PM";
			// 
			// mElapsedTimeValueLabel
			// 
			this.mElapsedTimeValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mElapsedTimeValueLabel.AutoSize = true;
			this.mElapsedTimeValueLabel.Location = new System.Drawing.Point(172, 48);
			this.mElapsedTimeValueLabel.Name = "mElapsedTimeValueLabel";
			this.mElapsedTimeValueLabel.Size = new System.Drawing.Size(121, 13);
			this.mElapsedTimeValueLabel.TabIndex = 5;
			this.mElapsedTimeValueLabel.Text = "Nov 6, 2009 124:34:PM";
			// 
			// mUserNameValueLabel
			// 
			this.mUserNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mUserNameValueLabel.AutoSize = true;
			this.mUserNameValueLabel.Location = new System.Drawing.Point(172, 70);
			this.mUserNameValueLabel.Name = "mUserNameValueLabel";
			this.mUserNameValueLabel.Size = new System.Drawing.Size(24, 13);
			this.mUserNameValueLabel.TabIndex = 7;
			this.mUserNameValueLabel.Text = "jdoe";
			// 
			// mComputerNameValueLabel
			// 
			this.mComputerNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mComputerNameValueLabel.AutoSize = true;
			this.mComputerNameValueLabel.Location = new System.Drawing.Point(172, 92);
			this.mComputerNameValueLabel.Name = "mComputerNameValueLabel";
			this.mComputerNameValueLabel.Size = new System.Drawing.Size(54, 13);
			this.mComputerNameValueLabel.TabIndex = 8;
			this.mComputerNameValueLabel.Text = "station1.example";
			// 
			// mNumFilesLabel
			// 
			this.mNumFilesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumFilesLabel.AutoSize = true;
			this.mNumFilesLabel.Location = new System.Drawing.Point(372, 114);
			this.mNumFilesLabel.Name = "mNumFilesLabel";
			this.mNumFilesLabel.Size = new System.Drawing.Size(109, 13);
			this.mNumFilesLabel.TabIndex = 20;
			this.mNumFilesLabel.Text = "NUMBER_OF_FILES";
			// 
			// mNumFixedMessagesLabel
			// 
			this.mNumFixedMessagesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumFixedMessagesLabel.AutoSize = true;
			this.mNumFixedMessagesLabel.Location = new System.Drawing.Point(372, 92);
            this.mNumFixedMessagesLabel.Padding = new Padding(10, 0, 0, 0);
			this.mNumFixedMessagesLabel.Name = "mNumFixedMessagesLabel";
			this.mNumFixedMessagesLabel.Size = new System.Drawing.Size(144, 13);
			this.mNumFixedMessagesLabel.TabIndex = 14;
			this.mNumFixedMessagesLabel.Text = "NUM_FIXED_MESSAGES";
			// 
			// mNumIgnoredMessagesLabel
			// 
			this.mNumIgnoredMessagesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumIgnoredMessagesLabel.AutoSize = true;
			this.mNumIgnoredMessagesLabel.Location = new System.Drawing.Point(372, 70);
            this.mNumIgnoredMessagesLabel.Padding = new Padding(10, 0, 0, 0);
			this.mNumIgnoredMessagesLabel.Name = "mNumIgnoredMessagesLabel";
			this.mNumIgnoredMessagesLabel.Size = new System.Drawing.Size(163, 13);
			this.mNumIgnoredMessagesLabel.TabIndex = 13;
			this.mNumIgnoredMessagesLabel.Text = "NUM_IGNORED_MESSAGES";
			// 
			// mNumActiveMessagesLabel
			// 
			this.mNumActiveMessagesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumActiveMessagesLabel.AutoSize = true;
			this.mNumActiveMessagesLabel.Location = new System.Drawing.Point(372, 48);
            this.mNumActiveMessagesLabel.Padding = new Padding(10, 0, 0, 0);
			this.mNumActiveMessagesLabel.Name = "mNumActiveMessagesLabel";
			this.mNumActiveMessagesLabel.Size = new System.Drawing.Size(151, 13);
			this.mNumActiveMessagesLabel.TabIndex = 12;
			this.mNumActiveMessagesLabel.Text = "NUM_ACTIVE_MESSAGES";
			// 
			// mNumMessagesLabel
			// 
			this.mNumMessagesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumMessagesLabel.AutoSize = true;
			this.mNumMessagesLabel.Location = new System.Drawing.Point(372, 26);
			this.mNumMessagesLabel.Name = "mNumMessagesLabel";
			this.mNumMessagesLabel.Size = new System.Drawing.Size(139, 13);
			this.mNumMessagesLabel.TabIndex = 4;
			this.mNumMessagesLabel.Text = "NUMBER_OF_MESSAGES";
			// 
			// mNumFilesValueLabel
			// 
			this.mNumFilesValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumFilesValueLabel.AutoSize = true;
			this.mNumFilesValueLabel.Location = new System.Drawing.Point(568, 114);
			this.mNumFilesValueLabel.Name = "mNumFilesValueLabel";
			this.mNumFilesValueLabel.Size = new System.Drawing.Size(19, 13);
			this.mNumFilesValueLabel.TabIndex = 21;
			this.mNumFilesValueLabel.Text = "25";
			// 
			// mNumFixedMessagesValueLabel
			// 
			this.mNumFixedMessagesValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumFixedMessagesValueLabel.AutoSize = true;
			this.mNumFixedMessagesValueLabel.Location = new System.Drawing.Point(568, 92);
			this.mNumFixedMessagesValueLabel.Name = "mNumFixedMessagesValueLabel";
			this.mNumFixedMessagesValueLabel.Size = new System.Drawing.Size(19, 13);
			this.mNumFixedMessagesValueLabel.TabIndex = 16;
			this.mNumFixedMessagesValueLabel.Text = "25";
			// 
			// mNumIgnoredMessagesValueLabel
			// 
			this.mNumIgnoredMessagesValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumIgnoredMessagesValueLabel.AutoSize = true;
			this.mNumIgnoredMessagesValueLabel.Location = new System.Drawing.Point(568, 70);
			this.mNumIgnoredMessagesValueLabel.Name = "mNumIgnoredMessagesValueLabel";
			this.mNumIgnoredMessagesValueLabel.Size = new System.Drawing.Size(19, 13);
			this.mNumIgnoredMessagesValueLabel.TabIndex = 17;
			this.mNumIgnoredMessagesValueLabel.Text = "25";
			// 
			// mNumActiveMessagesValueLabel
			// 
			this.mNumActiveMessagesValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumActiveMessagesValueLabel.AutoSize = true;
			this.mNumActiveMessagesValueLabel.Location = new System.Drawing.Point(568, 48);
			this.mNumActiveMessagesValueLabel.Name = "mNumActiveMessagesValueLabel";
			this.mNumActiveMessagesValueLabel.Size = new System.Drawing.Size(25, 13);
			this.mNumActiveMessagesValueLabel.TabIndex = 15;
			this.mNumActiveMessagesValueLabel.Text = "100";
			// 
			// mNumMessagesValueLabel
			// 
			this.mNumMessagesValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mNumMessagesValueLabel.AutoSize = true;
			this.mNumMessagesValueLabel.Location = new System.Drawing.Point(568, 26);
			this.mNumMessagesValueLabel.Name = "mNumMessagesValueLabel";
			this.mNumMessagesValueLabel.Size = new System.Drawing.Size(25, 13);
			this.mNumMessagesValueLabel.TabIndex = 9;
			this.mNumMessagesValueLabel.Text = "150";
			// 
			// mAnalyzedFilesLabel
			// 
			this.mAnalyzedFilesLabel.AutoSize = true;
			this.mAnalyzedFilesLabel.Location = new System.Drawing.Point(3, 138);
			this.mAnalyzedFilesLabel.Name = "mAnalyzedFilesLabel";
			this.mAnalyzedFilesLabel.Size = new System.Drawing.Size(99, 13);
			this.mAnalyzedFilesLabel.TabIndex = 18;
			this.mAnalyzedFilesLabel.Text = "ANALYZED_FILES";
			// 
			// mAnalyzedFilesControl
			// 
			this.mAnalyzedFilesControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mAnalyzedFilesControl.Location = new System.Drawing.Point(3, 154);
			this.mAnalyzedFilesControl.Name = "mAnalyzedFilesControl";
			this.mAnalyzedFilesControl.Size = new System.Drawing.Size(722, 168);
			this.mAnalyzedFilesControl.TabIndex = 19;
			// 
			// ProjectAnalysisSummaryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mAnalyzedFilesControl);
			this.Controls.Add(this.mAnalyzedFilesLabel);
			this.Controls.Add(this.mTableLayoutPanel);
			this.Name = "ProjectAnalysisSummaryControl";
			this.Size = new System.Drawing.Size(728, 325);
			this.mTableLayoutPanel.ResumeLayout(false);
			this.mTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
