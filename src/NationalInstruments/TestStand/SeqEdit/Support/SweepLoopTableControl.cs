/*
 * Hosts a two-tab view of a sweep loop step's test vectors. The edit tab generates and shows
 * either every test vector or a per-parameter value summary. The execution tab shows rows recorded
 * for each run, with the run picked by display name from a popup menu. Callers construct the
 * control, call Initialize, set SweepLoopStep, then call StartGeneratingEditTimeData, which clones
 * the step as a baseline, checks for parameter errors and passes the step's record and input
 * record stream to the test vectors table. Comparing the live step with that clone drives the
 * stale icon, the refresh button and the read-only state. Execution rows and iteration counts are
 * kept in dictionaries keyed by display name, and mouse-downs are forwarded through TableMouseDown
 * together with the selected execution's id.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using Newtonsoft.Json;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using System.Windows.Forms;
using Win32Interop;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// A user control containing the sweep loop test vector tables in an edit tab and an execution tab.
	/// </summary>
	public class SweepLoopTableControl : UserControl
	{
		/// <summary>
		/// Gets the application.
		/// </summary>
		/// <value>The application.</value>
		internal ITSApplication Application { get; private set; }

		/// <summary>
		/// Gets the edit manager.
		/// </summary>
		/// <value>The edit manager.</value>
		internal IEditManager EditManager { get; private set; }

		/// <summary>
		/// Gets the sweep loop parameters control.
		/// </summary>
		/// <value>The sweep loop parameters control.</value>
		internal ParametricSweepParametersUserControl SweepLoopParametersUserControl { get; private set; }

		/// <summary>
		/// Gets the engine.
		/// </summary>
		/// <value>The engine.</value>
		internal Engine Engine
		{
			// Reads through Application, which is assigned only in Initialize, so this property is
			// usable only after Initialize has run.
			get { return Application.Engine; }
		}

		/// <summary>
		/// Exposes the drop-down that switches the edit tab between the test vectors table and the
		/// value summary table.
		/// </summary>
		internal Control SelectTableToViewDropDownButton
		{
			get
			{
				return mToggleShowTestVectorsValueSummaryDropDownButton;
			}
		}

		/// <summary>
		/// Backing field for IsDataStale; write through the property so the refresh button, the
		/// edit table flag and the state icon change together.
		/// </summary>
		private bool mIsDataStale = false;
		/// <summary>
		/// Backing field for ReadOnly; the property setter pushes the value to both edit-tab tables
		/// and to the refresh button.
		/// </summary>
		private bool mReadOnly = false;
		/// <summary>
		/// Set by GetParameterInformationAndDetermineIfThereAreAnyDynamicAndStreamParameters when
		/// an enabled parameter is dynamic but not a stream; read by
		/// UpdateToolbarWithDynamicOrStreamParameterInformation.
		/// </summary>
		private bool mHasDynamicValues = false;
		/// <summary>
		/// Set when any enabled parameter uses the stream strategy; while true, the loop count
		/// labels on both tabs are hidden.
		/// </summary>
		private bool mHasStreamStrategy = false;
		/// <summary>
		/// Count of the input record stream from the last successful generation; it is passed to
		/// the edit table and shown as the loop count.
		/// </summary>
		private ulong mTotalNumberOfTestVectors = 0;
		/// <summary>
		/// Snapshot of the step taken by RefreshStep; ShouldRefreshData and UpdateTableState
		/// compare the live step against it to decide whether the data is stale.
		/// </summary>
		private PropertyObject mSweepLoopStepCloneObject = null;
		private Translator mTranslator;
		private System.Windows.Forms.ToolTip mPictureBoxToolTip;
		private TSToolTip mExportToCSVButtonEditViewToolTip = null;
		/// <summary>
		/// Last error text passed to ShowErrorMessage and cleared by ResetState;
		/// StartGeneratingEditTimeData shows it again when the step has not changed since the last
		/// attempt.
		/// </summary>
		private string mMessageString;
		/// <summary>
		/// Iteration count for each execution display name, shown in the execution tab's count
		/// label when that execution is selected.
		/// </summary>
		private Dictionary<string, double> mNumberOfIterationOfEachExecution = new Dictionary<string, double>();

		/// <summary>
		/// Edit-tab rows keyed by offset. The constructor hands this same instance to the edit
		/// table, so the field is readonly to keep that link.
		/// </summary>
		private readonly Dictionary<int, RowInformation> mEditViewDataValues = new Dictionary<int, RowInformation>();
		/// <summary>
		/// Rows for each execution display name, each keyed by offset. A name has an entry here
		/// only between AddExecutionView and RemoveExecutionView.
		/// </summary>
		private readonly Dictionary<string, Dictionary<int, RowInformation>> mExecutionViewDataValues = new Dictionary<string, Dictionary<int, RowInformation>>();
		/// <summary>
		/// Maps a display name to an execution id; used to tag mouse-down events and to match
		/// running executions when enabling CSV export.
		/// </summary>
		private Dictionary<string, int> mDisplayNameToExecutionID = new Dictionary<string, int>();
		/// <summary>
		/// The single tracked error toast; it is closed before a new one opens, on refresh and on
		/// dispose.
		/// </summary>
		private ToastMessageControl mToastMessage;
		/// <summary>
		/// Polls once a second after generation starts and hides the progress bar when the bar
		/// reaches 100.
		/// </summary>
		private System.Windows.Forms.Timer mHideProgressBarTimer;

		/// <summary>
		/// Constructs a new SweepLoopTableControl.
		/// </summary>
		public SweepLoopTableControl()
		{
			// Handlers are attached after InitializeComponent because the controls they subscribe
			// to are created there.
			InitializeComponent();
			this.mTestVectorViewsTabControl.Click += OnTestVectorViewsTabControlClick;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.MouseDown += OnToggleShowTestVectorsValueSummaryDropDownButtonMouseDown;
			this.mExecutionViewDropDownButton.MouseDown += OnExecutionTableMouseDown;
			this.mSweepLoopTestVectorsTable.GridView.MouseDown += OnSweepLoopTestVectorsTableGridViewMouseDown;
			this.mSweepLoopValueSummaryTable.GridView.MouseDown += OnSweepLoopValueSummaryTableGridViewMouseDown;
			this.mSweepExecutionTestVectorTable.GridView.MouseDown += OnSweepExecutionTestVectorTableGridViewMouseDown;
			// The execution table shows recorded rows only, so it has no enabled column and does
			// not underline dynamic parameters.
			this.mSweepExecutionTestVectorTable.IncludeEnabledColumn = false;
			this.mSweepExecutionTestVectorTable.UnderlineDynamicParameter = false;
			// Binds the edit table to mEditViewDataValues before InitializeProperties runs on it.
			this.mSweepLoopTestVectorsTable.SetDataValues(this.mEditViewDataValues);
			this.mSweepLoopTestVectorsTable.InitializeProperties();
			this.mSweepExecutionTestVectorTable.InitializeProperties();
			this.mRefreshButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"];
			this.mStateImagePictureBox.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\TableInSync.ico"];
			this.mDynamicAndStreamImagePictureBox.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\DynamicParameter.ico"];
			this.mStreamImagePictureBoxExecutionView.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\DynamicParameter.ico"];
			this.mExportToCSVButtonEditView.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ExportTestVectorsToCSV.ico"];
			this.mExportToCSVButtonExecutionView.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ExportTestVectorsToCSV.ico"];
			// Tooltip text is set later in Initialize, because the translator does not exist until
			// then.
			mPictureBoxToolTip = new System.Windows.Forms.ToolTip();
			// The export button's tooltip is driven by
			// mExportToCSVButtonEditViewToolTip_QueryHasToolTip, which returns the button's
			// current ToolTipText.
			mExportToCSVButtonEditViewToolTip = new TSUtils.TSToolTip(mCountTableLayoutPanel, components, mExportToCSVButtonEditViewToolTip_QueryHasToolTip);
			this.mHideProgressBarTimer = new System.Windows.Forms.Timer(components);
			// One-second poll interval used by OnHideProgressBarTimerTick.
			this.mHideProgressBarTimer.Interval = 1000;
			this.mHideProgressBarTimer.Tick += OnHideProgressBarTimerTick;
			this.mTestVectorViewsTabControl.DrawFilter = new RemoveFocusRectangleDrawFilter();
		}

		/// <summary>
		/// Initializes the SweepLoopTableControl using the given TestStandApplication object.
		/// </summary>
		/// <param name="application"></param>
		public void Initialize(ITSApplication application, IEditManager editManager, ParametricSweepParametersUserControl sweepLoopParametersUserControl)
		{
			// Everything below needs these references or the translator, so Initialize must run
			// before any data or menu method is used.
			this.Application = application;
			this.EditManager = editManager;
			this.SweepLoopParametersUserControl = sweepLoopParametersUserControl;
			// All lookups through this translator use this category unless a call names another
			// one, as the step-type labels do.
			this.mTranslator = new Translator(Application.Engine, "SWEEP_LOOP_TEST_VECTORS_TABLE");
			this.mRefreshButton.Initialize(mTranslator, null);
			this.mExportToCSVButtonEditView.Initialize(mTranslator, null);
			this.mExportToCSVButtonExecutionView.Initialize(mTranslator, null);
			this.mPictureBoxToolTip.SetToolTip(this.mDynamicAndStreamImagePictureBox, this.mTranslator.Translate("DYNAMIC_PARAMETERS_TOOLTIP"));
			this.mPictureBoxToolTip.SetToolTip(this.mStateImagePictureBox, this.mTranslator.Translate("UPTODATE_TOOLTIP"));
			mPictureBoxToolTip.SetToolTip(this.mStreamImagePictureBoxExecutionView, mTranslator.Translate("STREAM_PARAMETERS_TOOLTIP"));
			this.mNumberOfLoopsLabel.Text = this.mTranslator.Translate("NUMBER_OF_LOOPS");
			// The execution-tab label is looked up in the step-type category, not the table
			// category used for the edit-tab label.
			this.mNumberOfLoopsLabelExecutionView.Text = this.mTranslator.Translate("NUMBER_OF_LOOPS", "SWEEP_LOOP_STEP_TYPE");
			this.mNumberOfLoopsLabelExecutionView.ForeColor = UITheme.LabelColor;
			this.mNumberOfLoopsCountLabelExecutionView.ForeColor = UITheme.LabelColor;
			this.mNumberOfLoopsLabel.ForeColor = UITheme.LabelColor;
			this.mNumberOfLoopsCountLabel.ForeColor = UITheme.LabelColor;
			this.mNumberOfDisabledLoopsLabel.ForeColor = UITheme.LabelColor;
			this.mNumberOfDisabledLoopsCountLabel.ForeColor = UITheme.LabelColor;
			this.mNumberOfHiddenLoopsLabel.ForeColor = UITheme.LabelColor;
			this.mNumberOfHiddenLoopsCountLabel.ForeColor = UITheme.LabelColor;
			// Each table receives this control and the shared translator.
			this.mSweepLoopTestVectorsTable.Initialize(this, this.mTranslator);
			this.mSweepLoopValueSummaryTable.Initialize(this, this.mTranslator);
			this.mSweepExecutionTestVectorTable.Initialize(this, this.mTranslator);
			this.mSweepExecutionTestVectorTable.DisplayDataForCaptureValue = true;
			// Tab index 0 is the edit page and 1 is the execution page, matching the order in
			// which InitializeComponent adds them.
			this.mTestVectorViewsTabControl.Tabs[0].Text = this.mTranslator.Translate("EDIT_TAB_NAME");
			this.mTestVectorViewsTabControl.Tabs[1].Text = mTranslator.Translate("EXECUTION_TAB_NAME");
			// Called after the translator exists because the popup items and button text are
			// translated. This call also applies the saved table choice.
			InitializeToggleShowTestVectorsValueSummaryDropDownButton();
			InitializeExecutionViewSocketRunsDropDownButton();
		}

		/// <summary>
		/// Mouse-down on the execution selector button; forwarded only when an execution is
		/// selected.
		/// </summary>
		private void OnExecutionTableMouseDown(object sender, MouseEventArgs e)
		{
			RaiseTableMouseDownEventOnExecutionTab(sender);
		}

		/// <summary>
		/// A click on the tab strip is reported for the active tab: the edit tab raises with id -1,
		/// and the execution tab raises with the selected execution's id.
		/// </summary>
		private void OnTestVectorViewsTabControlClick(object sender, EventArgs e)
		{
			if (mTestVectorViewsTabControl.ActiveTab == this.mEditTabPage.Tab)
			{
				RaiseTableMouseDownEvent(sender, false);
			}
			else
			{
				RaiseTableMouseDownEventOnExecutionTab(sender);
			}
		}

		/// <summary>
		/// Mouse-down on the table selector counts as outside the grid.
		/// </summary>
		private void OnToggleShowTestVectorsValueSummaryDropDownButtonMouseDown(object sender, MouseEventArgs e)
		{
			RaiseTableMouseDownEvent(sender, false);
		}

		/// <summary>
		/// Mouse-downs in either edit-tab grid are flagged as grid clicks and carry no execution
		/// id.
		/// </summary>
		private void OnSweepLoopValueSummaryTableGridViewMouseDown(object sender, MouseEventArgs e)
		{
			RaiseTableMouseDownEvent(sender, true);
		}

		private void OnSweepLoopTestVectorsTableGridViewMouseDown(object sender, MouseEventArgs e)
		{
			RaiseTableMouseDownEvent(sender, true);
		}

		/// <summary>
		/// Grid clicks on the execution tab carry the selected execution's id.
		/// </summary>
		private void OnSweepExecutionTestVectorTableGridViewMouseDown(object sender, MouseEventArgs e)
		{
			RaiseTableMouseDownEventOnExecutionTab(sender, true);
		}

		/// <summary>
		/// Raises nothing while no execution is selected. The selected name must be a key in
		/// mDisplayNameToExecutionID, or the indexer throws.
		/// </summary>
		private void RaiseTableMouseDownEventOnExecutionTab(object sender, bool clickedOnGrid = false)
		{
			if (!string.IsNullOrEmpty(SelectedExecutionDisplayName))
			{
				int executionId = mDisplayNameToExecutionID[SelectedExecutionDisplayName];
				RaiseTableMouseDownEvent(sender, clickedOnGrid, executionId);
			}
		}

		/// <summary>
		/// An executionId of -1 marks an event from the edit tab.
		/// </summary>
		private void RaiseTableMouseDownEvent(object sender, bool clickedOnGrid, int executionId = -1)
		{
			if (TableMouseDown != null)
			{
				TableMouseDown(sender, new SweepLoopTableMouseDownEventArgs(clickedOnGrid, executionId));
			}
		}

		public event EventHandler<SweepLoopTableMouseDownEventArgs> TableMouseDown;

		/// <summary>
		/// For the execution tab, executionName must already be a key in
		/// mNumberOfIterationOfEachExecution and mExecutionViewDataValues. The row source is
		/// swapped after the selector visibility is updated.
		/// </summary>
		public void DisplayTestVectorTable(bool shouldDisplayExecutionViewTab, string executionName)
		{
			if (shouldDisplayExecutionViewTab)
			{
				this.mTestVectorViewsTabControl.SelectedTab = this.mExecutionTabPage.Tab;
				mExecutionViewDropDownButton.Text = executionName;
				this.mNumberOfLoopsCountLabelExecutionView.Text = this.mNumberOfIterationOfEachExecution[executionName].ToString();
				this.UpdateVisibilityOfExecutionViewCombobox();
				this.SetSourceForExecutionViewTestVectorTable(this.mExecutionViewDataValues[executionName]);
			}
			else
			{

				this.mTestVectorViewsTabControl.SelectedTab = this.mEditTabPage.Tab;
			}
		}

		/// <summary>
		/// The setter acts only on a real change, so repeated UpdateTableState calls do not reset
		/// the icon or tooltip.
		/// </summary>
		private bool IsDataStale
		{
			get
			{
				return this.mIsDataStale;
			}
			set
			{
				if (this.mIsDataStale != value)
				{
					this.mIsDataStale = value;
					// The refresh button follows staleness here. The ReadOnly setter further
					// limits it to editable, stale data.
					this.mRefreshButton.Enabled = this.mIsDataStale;
					this.mSweepLoopTestVectorsTable.IsDataStale = this.mIsDataStale;

					if (this.mIsDataStale)
					{
						this.mStateImagePictureBox.Image = TSImages.ImageList.Images["Warning.ico"];
						this.mPictureBoxToolTip.SetToolTip(this.mStateImagePictureBox, this.mTranslator.Translate("STALE_TOOLTIP"));
					}
					else
					{
						this.mStateImagePictureBox.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\TableInSync.ico"];
						this.mPictureBoxToolTip.SetToolTip(this.mStateImagePictureBox, this.mTranslator.Translate("UPTODATE_TOOLTIP"));
					}
				}
			}
		}

		/// <summary>
		/// The setter also acts only on change, and recomputes the refresh button from both flags.
		/// </summary>
		private bool ReadOnly
		{
			get
			{
				return this.mReadOnly;
			}
			set
			{
				if (this.mReadOnly != value)
				{
					this.mReadOnly = value;
					// For example, stale data in a file that is executing leaves refresh disabled.
					this.mRefreshButton.Enabled = (!this.mReadOnly && this.mIsDataStale);
					this.mSweepLoopTestVectorsTable.ReadOnly = this.mReadOnly;
					this.mSweepLoopValueSummaryTable.ReadOnly = this.mReadOnly;
				}
			}
		}

		/// <summary>
		/// A value of 0 marks a new generation: the bar is shown and the hide timer starts. Later
		/// values only move the bar, and the timer hides it on its first tick after the value
		/// reaches 100.
		/// </summary>
		internal void SetTestVectorGenerationProgress(int progressPercentage)
		{
			this.mGeneratedTestVectorsProgressBar.Value = progressPercentage;

			if (progressPercentage == 0)
			{
				this.mGeneratedTestVectorsProgressBar.Visible = true;
				this.mHideProgressBarTimer.Start();
			}
		}

		/// <summary>
		/// Zero hidden or disabled counts become empty strings, which blank their labels. For
		/// example, (120, 0, 5) shows 120 loops and 5 disabled loops, and no hidden count.
		/// </summary>
		internal void SetNumberOfLoops(ulong numberOfLoops, ulong numberOfHiddenLoops = 0, ulong numberOfDisabledLoops = 0)
		{
			string hiddenLoops = (numberOfHiddenLoops > 0) ? numberOfHiddenLoops.ToString() : string.Empty;
			string disabledLoops = (numberOfDisabledLoops > 0) ? numberOfDisabledLoops.ToString() : string.Empty;
			UpdateTotalNumberOfLoopsInformation(numberOfLoops.ToString(), hiddenLoops, disabledLoops);
		}

		/// <summary>
		/// Keeps ticking while the bar is below 100, then hides the bar and stops itself.
		/// </summary>
		private void OnHideProgressBarTimerTick(object sender, EventArgs e)
		{
			if (this.mGeneratedTestVectorsProgressBar.Value == 100)
			{
				this.mGeneratedTestVectorsProgressBar.Visible = false;
				this.mHideProgressBarTimer.Stop();
			}
		}

		/// <summary>
		/// Persists the choice between the test vectors table and the value summary table in the
		/// application config file. IncChangeCount records that the file data changed.
		/// </summary>
		private bool ShowTestVectors
		{
			get
			{
				return this.Application.ApplicationManager.ConfigFile.Data.GetValBoolean(@"SweepLoopTableShowTestVectors", 0);
			}
			set
			{
				this.Application.ApplicationManager.ConfigFile.Data.SetValBoolean(@"SweepLoopTableShowTestVectors", 0, value);
				this.Application.ApplicationManager.ConfigFile.IncChangeCount();
			}
		}

		/// <summary>
		/// Gets or sets the object shown in the SweepLoopTable control.
		/// </summary>
		public Step SweepLoopStep
		{
			get;
			set;
		}

		/// <summary>
		/// Only fills references that are still null, so values given to Initialize are kept. It
		/// then re-evaluates the stale and read-only state.
		/// </summary>
		public void UpdateEditingInformationIfNeeded(IEditManager editManager, ParametricSweepParametersUserControl sweepLoopParametersUserControl)
		{
			if (this.EditManager == null)
			{
				this.EditManager = editManager;
			}
			if (SweepLoopParametersUserControl == null)
			{
				SweepLoopParametersUserControl = sweepLoopParametersUserControl;
			}
			UpdateTableState();
		}

		/// <summary>
		/// Data is stale when there is no step, no baseline clone, or the step differs from the
		/// clone. The control is read-only when there is no step, the step's file is executing, or
		/// there is no edit manager.
		/// </summary>
		public void UpdateTableState()
		{
			PropertyObject sweepLoopAsPropertyObject = this.SweepLoopStep?.AsPropertyObject();
			this.IsDataStale = (sweepLoopAsPropertyObject == null) || (this.mSweepLoopStepCloneObject == null || !this.mSweepLoopStepCloneObject.IsEqualTo(sweepLoopAsPropertyObject, 8192));
			// Short-circuiting keeps SweepLoopStep from being dereferenced when the step is null.
			this.ReadOnly = (sweepLoopAsPropertyObject == null) || this.SweepLoopStep.Sequence.SequenceFile.IsExecuting || this.EditManager == null;
		}

		/// <summary>
		/// Matches the menu caption by ordinal comparison, then moves the rows, iteration count and
		/// execution id to the new key. Nothing changes when no caption matches.
		/// </summary>
		public void RenameExecutionViewDisplayName(string oldName, string newName)
		{
			var item = this.mExecutionViewPopupMenu.ItemLinks.FirstOrDefault(x => string.Equals(x.Caption, oldName, StringComparison.Ordinal));
			if (item != null)
			{
				item.Caption = newName;

				// Each entry is copied under the new key before the old key is removed, so oldName
				// must be present in all three dictionaries.
				mExecutionViewDataValues[newName] = mExecutionViewDataValues[oldName];
				mExecutionViewDataValues.Remove(oldName);

				mNumberOfIterationOfEachExecution[newName] = mNumberOfIterationOfEachExecution[oldName];
				mNumberOfIterationOfEachExecution.Remove(oldName);

				mDisplayNameToExecutionID[newName] = mDisplayNameToExecutionID[oldName];
				mDisplayNameToExecutionID.Remove(oldName);

				// Keeps the selector button text in sync when the renamed execution is the one
				// shown.
				if (string.Equals(oldName, mExecutionViewDropDownButton.Text, StringComparison.Ordinal))
				{
					mExecutionViewDropDownButton.Text = newName;
				}
			}

		}

		/// <summary>
		/// Adds a selectable execution with an empty row set and its iteration count. This does not
		/// add an entry to mDisplayNameToExecutionID.
		/// </summary>
		public void AddExecutionView(string executionName, double numberOfIteration)
		{
			var barButtonItem = new DevExpress.XtraBars.BarButtonItem(mExecutionViewPopupMenu.Manager, executionName);
			barButtonItem.ItemClick += OnExecutionViewSocketRunsItemClick;

			// Insert the item before the first one that sorts after it, so the drop down menu stays in logical order.
			var barItemLik = mExecutionViewPopupMenu.ItemLinks.FirstOrDefault(x => WindowsFunction.StrCmpLogicalW(x.Caption, executionName) > 0);
			mExecutionViewPopupMenu.InsertItem(barItemLik, barButtonItem);


			mNumberOfIterationOfEachExecution[executionName] = numberOfIteration;

			// The execution table's columns are built only once, from the step's record, when the
			// first execution view is added while the table has none.
			if (mSweepExecutionTestVectorTable.NumColumns == 0)
			{
				SweepLoopUtilities.GetStepRecordAndInputRecordStream(SweepLoopStep, Engine, mTranslator, out PropertyObject record, out ParameterizedInputRecordStream inputRecordStream, out string messageStr);
				if (record != null)
				{
					var parametersInfo = GetParameterInformationAndDetermineIfThereAreAnyDynamicAndStreamParameters();
					this.mSweepExecutionTestVectorTable.CreateColumnHeaders(record, parametersInfo, false, true);
				}
			}

			// Assigning the key replaces any rows already stored under the same name.
			mExecutionViewDataValues[executionName] = new Dictionary<int, RowInformation>();
			SetStateOfExportToCSVButtonOnExecutionViewChanged(executionName);
		}

		/// <summary>
		/// Uses a case-insensitive match, unlike the ordinal matches in
		/// RenameExecutionViewDisplayName and AddExecutionParameterValuesForSweep. First throws
		/// when no caption matches.
		/// </summary>
		public void RemoveExecutionView(string executionName)
		{
			var selectedExecutionViewDisplayName = mExecutionViewDropDownButton.Text;
			var barLinkToRemove = mExecutionViewPopupMenu.ItemLinks.First(x => MiscUtil.StringCompareIgnoreCase(x.Caption, executionName) == 0);
			mExecutionViewPopupMenu.RemoveLink(barLinkToRemove);
			// When the removed execution was showing, the first remaining menu entry is selected
			// before its data is dropped below. When none remain, the table is emptied.
			if (MiscUtil.StringCompareIgnoreCase(selectedExecutionViewDisplayName, executionName) == 0 && mExecutionViewPopupMenu.ItemLinks.Count > 0)
			{
				ProcessItemSelectedInExecutionViewDropdown(this.mExecutionViewPopupMenu.ItemLinks[0]);
			}
			else if (mExecutionViewPopupMenu.ItemLinks.Count == 0)
			{
				this.mSweepExecutionTestVectorTable.ResetData();
				mSweepExecutionTestVectorTable.GridView.RefreshData();
			}
			// The id mapping for this name is left in mDisplayNameToExecutionID.
			mExecutionViewDataValues.Remove(executionName);
			mNumberOfIterationOfEachExecution.Remove(executionName);
		}

		/// <summary>
		/// Switches the shown execution, then reports the click with that execution's id.
		/// </summary>
		private void OnExecutionViewSocketRunsItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

			ProcessItemSelectedInExecutionViewDropdown(e.Link);
			RaiseTableMouseDownEventOnExecutionTab(sender);
		}

		/// <summary>
		/// Does nothing when the chosen caption is already shown. Otherwise it updates the text,
		/// count, rows and export state, then scrolls if needed.
		/// </summary>
		private void ProcessItemSelectedInExecutionViewDropdown(DevExpress.XtraBars.BarItemLink link)
		{

			if (!string.Equals(link.Caption, mExecutionViewDropDownButton.Text, StringComparison.Ordinal))
			{
				mExecutionViewDropDownButton.Text = link.Caption;
				mNumberOfLoopsCountLabelExecutionView.Text = this.mNumberOfIterationOfEachExecution[link.Caption].ToString();
				this.SetSourceForExecutionViewTestVectorTable(this.mExecutionViewDataValues[link.Caption]);
				this.SetStateOfExportToCSVButtonOnExecutionViewChanged(link.Caption);
				this.mSweepExecutionTestVectorTable.ScrollViewToEndIfNeeded();
			}
		}

		/// <summary>
		/// The unbound source's row count must match the dictionary's count so the grid asks for
		/// exactly the stored rows.
		/// </summary>
		private void SetSourceForExecutionViewTestVectorTable(Dictionary<int, RowInformation> dataSource)
		{
			this.mSweepExecutionTestVectorTable.SetDataValues(dataSource);
			this.mSweepExecutionTestVectorTable.UnboundSource.SetRowCount(dataSource.Count);
			mSweepExecutionTestVectorTable.GridView.RefreshData();
		}

		/// <summary>
		/// Adds the parameter values for a particular sweep.
		/// </summary>
		/// <param name="displayName">Display name of the execution.</param>
		/// <param name="parameterValues">List of parameter values for the particular sweep</param>
		public void AddExecutionParameterValuesForSweep(string displayName, List<string> parameterValues)
		{
			var formattedValue = new List<object>(parameterValues);
			// Format the value for the offset column
			formattedValue[0] = Convert.ToUInt64(parameterValues[0]);

			for (int i = 2, n = parameterValues.Count; i < n; i++)
			{
				string fieldName = this.mSweepExecutionTestVectorTable.GridView.Columns[i].FieldName;
				var parameterInformation = this.mSweepExecutionTestVectorTable.ParametersInformation[fieldName];
				var dataType = parameterInformation.DataType;
				formattedValue[i] = SweepLoopUtilities.GetFormattedValue((string)formattedValue[i], dataType, parameterInformation.NumericFormat);
			}
			// A repeated offset replaces the earlier row for that execution.
			mExecutionViewDataValues[displayName][Convert.ToInt32(parameterValues[0])] = new RowInformation(formattedValue.ToArray());
			// Rows for an execution that is not shown are stored only; the grid refreshes and
			// scrolls only for the shown one.
			if (string.Equals(mExecutionViewDropDownButton.Text, displayName, StringComparison.Ordinal))
			{
				this.mSweepExecutionTestVectorTable.UnboundSource.SetRowCount(mExecutionViewDataValues[displayName].Count);
				this.mSweepExecutionTestVectorTable.GridView.RefreshData();
				this.mSweepExecutionTestVectorTable.ScrollViewToEndIfNeeded();
			}
		}

		/// <summary>
		/// Returns the selector button's text, which stays empty until an execution has been
		/// selected.
		/// </summary>
		public string SelectedExecutionDisplayName
		{
			get
			{
				return this.mExecutionViewDropDownButton.Text;
			}
		}

		/// <summary>
		/// Returns the live dictionary, so changes made by callers affect event ids and the export
		/// state.
		/// </summary>
		public Dictionary<string, int> DisplayNameToExecutionId
		{
			get
			{
				return mDisplayNameToExecutionID;
			}
		}

		/// <summary>
		/// Enables execution-view export only when some execution in the application manager is
		/// paused or stopped and its id matches the id mapped to displayName. Otherwise the button
		/// is disabled.
		/// </summary>
		public void SetStateOfExportToCSVButtonOnExecutionViewChanged(string displayName)
		{
			bool exportEnabled = false;
			foreach (Execution execution in this.Application.ApplicationManager.Executions)
			{
				execution.GetStates(out ExecutionRunStates executionRunState, out ExecutionTerminationStates executionTerminationState);
				if (executionRunState == ExecutionRunStates.ExecRunState_Paused || executionRunState == ExecutionRunStates.ExecRunState_Stopped)
				{
					foreach (var displayNameToExecutionID in this.mDisplayNameToExecutionID.Keys)
					{
						if (string.Equals(displayNameToExecutionID, displayName, StringComparison.Ordinal) && this.mDisplayNameToExecutionID[displayNameToExecutionID] == execution.Id)
						{
							this.mExportToCSVButtonExecutionView.Enabled = true;
							exportEnabled = true;
							// Leaves only the inner key scan; the outer loop continues, but the
							// button is never disabled again once a match has enabled it.
							break;
						}
					}
				}
			}

			if (!exportEnabled)
			{
				this.mExportToCSVButtonExecutionView.Enabled = false;
			}
		}

		/// <summary>
		/// Write-only override that lets callers set the execution export button directly.
		/// </summary>
		public bool StateOfExportToCSVButtonExecutionView
		{
			set
			{
				this.mExportToCSVButtonExecutionView.Enabled = value;
			}
		}

		/// <summary>
		/// Closes any open error toast before regenerating, so an old message does not stay on
		/// screen.
		/// </summary>
		private void OnRefreshButtonClick(object sender, EventArgs e)
		{
			mToastMessage?.Close();
			StartGeneratingEditTimeData();
		}

		private void OnExportToCSVButtonEditViewClick(object sender, EventArgs e)
		{
			ShowExportSweepTestVectorsDialog(false);
		}

		private void OnExportToCSVButtonExecutionViewClick(object sender, EventArgs e)
		{
			ShowExportSweepTestVectorsDialog(true);
		}

		/// <summary>
		/// Recomputes parameter information first, which also refreshes the dynamic and stream
		/// flags, then shows the modal dialog and disposes it on close.
		/// </summary>
		private void ShowExportSweepTestVectorsDialog(bool isExecutionView)
		{
			var parametersInfo = GetParameterInformationAndDetermineIfThereAreAnyDynamicAndStreamParameters();

			using (var exportTestVectorsDialog = new SeqEdit4.SeqEditSupport.ExportSweepTestVectorsToCSVDialog(this, SweepLoopStep, Application, mTranslator, parametersInfo, isExecutionView))
			{
				exportTestVectorsDialog.ShowDialog();
			}
		}

		/// <summary>
		/// Saves the choice, then updates which edit table is visible.
		/// </summary>
		private void OnValueSummaryTableItemItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.ShowTestVectors = false;
			UpdateToggleShowTestVectorsValueSummaryButton();
		}

		private void OnTestVectorsTableItemItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.ShowTestVectors = true;
			UpdateToggleShowTestVectorsValueSummaryButton();
		}

		/// <summary>
		/// Only the test vectors table can be exported, so the edit export button is disabled while
		/// the value summary is shown, and its tooltip says why.
		/// </summary>
		private void UpdateToggleShowTestVectorsValueSummaryButton()
		{
			if (ShowTestVectors)
			{
				this.mSweepLoopTestVectorsTable.Visible = true;
				this.mSweepLoopValueSummaryTable.Visible = false;
				this.mExportToCSVButtonEditView.Enabled = true;
				this.mExportToCSVButtonEditView.ToolTipText = mTranslator.Translate("EXPORT_TO_CSV_TOOLTIP");
				this.mToggleShowTestVectorsValueSummaryDropDownButton.Text = mTranslator.Translate("TEST_VECTORS_TABLE");
				this.mToggleShowTestVectorsValueSummaryDropDownButton.ImageOptions.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\TestVectorsTable.ico"];
				this.mToggleShowTestVectorsValueSummaryDropDownButton.ToolTip = mTranslator.Translate("VIEW_TEST_VECTOR_TABLE");
			}
			else
			{
				this.mSweepLoopTestVectorsTable.Visible = false;
				this.mSweepLoopValueSummaryTable.Visible = true;
				this.mExportToCSVButtonEditView.Enabled = false;
				this.mExportToCSVButtonEditView.ToolTipText = mTranslator.Translate("EXPORT_ONLY_FROM_TEST_VECTORS_TABLE");
				this.mToggleShowTestVectorsValueSummaryDropDownButton.Text = mTranslator.Translate("VALUE_SUMMARY_TABLE");
				this.mToggleShowTestVectorsValueSummaryDropDownButton.ImageOptions.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ValueSummaryTable.ico"];
				this.mToggleShowTestVectorsValueSummaryDropDownButton.ToolTip = mTranslator.Translate("VIEW_VALUE_SUMMARY_TABLE");
			}
		}

		/// <summary>
		/// Each popup menu needs a BarManager hosted by this control before items can be created
		/// for it.
		/// </summary>
		private void InitializeExecutionViewSocketRunsDropDownButton()
		{
			var manager = new DevExpress.XtraBars.BarManager();
			manager.Form = this;
			this.mExecutionViewPopupMenu.Manager = manager;
		}

		/// <summary>
		/// Creates the two table-choice items, then shows the table saved in the config file.
		/// </summary>
		private void InitializeToggleShowTestVectorsValueSummaryDropDownButton()
		{
			var manager = new DevExpress.XtraBars.BarManager();
			manager.Form = this;
			this.mTableViewPopupMenu.Manager = manager;
			var testVectorsTableItem = CreateContextMenuItem(mTranslator.Translate("TEST_VECTORS_TABLE"), "NI_SequenceEditor\\StepSettings\\TestVectorsTable.ico", OnTestVectorsTableItemItemClick);
			var valueSummaryTableItem = CreateContextMenuItem(mTranslator.Translate("VALUE_SUMMARY_TABLE"), "NI_SequenceEditor\\StepSettings\\ValueSummaryTable.ico", OnValueSummaryTableItemItemClick);
			this.mTableViewPopupMenu.AddItem(testVectorsTableItem);
			this.mTableViewPopupMenu.AddItem(valueSummaryTableItem);
			UpdateToggleShowTestVectorsValueSummaryButton();
		}

		/// <summary>
		/// Items are created on the table-view menu's manager, so this helper serves only that
		/// menu.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem CreateContextMenuItem(string caption, string imageName, DevExpress.XtraBars.ItemClickEventHandler clickHandler)
		{
			var menuItem = new DevExpress.XtraBars.BarButtonItem(this.mTableViewPopupMenu.Manager, caption);
			menuItem.ImageOptions.Image = TSImages.ImageList.Images[imageName];
			menuItem.ItemClick += clickHandler;
			return menuItem;
		}

		/// <summary>
		/// Takes a new baseline clone of the step. SweepLoopStep must be set, because
		/// AsPropertyObject is called on it.
		/// </summary>
		internal void RefreshStep()
		{
			this.mSweepLoopStepCloneObject = this.SweepLoopStep.AsPropertyObject().Clone(string.Empty, 671088640);
		}

		/// <summary>
		/// Skipped while the edit table is generating. Otherwise it takes a new baseline and
		/// refreshes enabled values, loop counts, offsets and headers from the step without
		/// generating the vectors again.
		/// </summary>
		public void RefreshTableForUndoRedo()
		{
			if (!mSweepLoopTestVectorsTable.IsGeneratingData)
			{
				RefreshStep();
				UpdateTableState();
				mSweepLoopTestVectorsTable.UpdateEnabledTestVectorsValuesFromProperty();
				mSweepLoopTestVectorsTable.RecalculateAndUpdateNumberOfLoops();
				mSweepLoopTestVectorsTable.UpdateOffsetColumnValues(0);
				mSweepLoopTestVectorsTable.RefreshColumnHeaders();
			}
		}

		/// <summary>
		/// Regenerates only when the step differs from the baseline. An unchanged step with a saved
		/// error shows that error again, and an unchanged step without one just reselects
		/// selectItems. inputRecordStream is used only when record is supplied as well.
		/// </summary>
		public void StartGeneratingEditTimeData(PropertyObject record = null, ParameterizedInputRecordStream inputRecordStream = null, int[] selectItems = null)
		{
			if (ShouldRefreshData())
			{
				RefreshStep();
				// ResetState clears the old message, marks the data current and clears both edit
				// tables before generation starts.
				ResetState();
				if (ThereAreParameterErrors())
				{
					ShowErrorMessage(mTranslator.Translate("CANNOT_GENERATE_VECTORS_WITH_PARAMETER_ERRORS", "SWEEP_LOOP_STEP_TYPE"));
				}
				else if (GenerateTestVectorsForStep(ref record, inputRecordStream, selectItems))
				{
					// The value summary is built only when a record was found.
					mSweepLoopValueSummaryTable.GenerateParameterValues(this.SweepLoopStep.AsPropertyObject(), Engine);
				}
			}
			else if (!string.IsNullOrEmpty(mMessageString))
			{
				ShowErrorMessage(mMessageString);
			}
			else
			{
				mSweepLoopTestVectorsTable.SelectItems(selectItems);
			}
		}

		/// <summary>
		/// Returns true on the first call, because no clone exists yet.
		/// </summary>
		private bool ShouldRefreshData()
		{
			var recordAsPropertyObject = this.SweepLoopStep.AsPropertyObject();
			// Refresh if there is no clone yet or the step changed since the clone was taken.
			return this.mSweepLoopStepCloneObject == null || !this.mSweepLoopStepCloneObject.IsEqualTo(recordAsPropertyObject, 8192);
		}

		/// <summary>
		/// Clears both edit tables and any saved error, and shows an unknown loop count until
		/// generation reports a real one.
		/// </summary>
		private void ResetState()
		{
			mMessageString = null;
			IsDataStale = false;
			this.mSweepLoopTestVectorsTable.ResetData();
			this.mSweepLoopValueSummaryTable.ResetData();
			this.mHasDynamicValues = false;
			// update total number of loops count
			string leftOverLoops = this.mTranslator.Translate("UNKNOWN_NUMBER_OF_LOOPS", "SWEEP_LOOP_STEP_TYPE");
			UpdateTotalNumberOfLoopsInformation(leftOverLoops);
		}

		/// <summary>
		/// Builds an edit context only when the step has parameters, and returns true at the first
		/// parameter that reports an error.
		/// </summary>
		private bool ThereAreParameterErrors()
		{
			var step = this.SweepLoopStep.AsPropertyObject();
			var weightedLoopParameters = step.GetPropertyObject("Parameters", 0);
			int numberOfParameters = weightedLoopParameters.GetNumElements();
			if (numberOfParameters > 0)
			{
				SequenceContext context = Application.Engine.NewEditContext(step, null, out object _);

				for (int i = 0; i < numberOfParameters; i++)
				{
					// Get the parameter property object.
					var parameterPropertyObject = weightedLoopParameters.GetPropertyObjectByOffset(i, 0);
					if (Application.Engine.Utility.GetSweepParameterErrors(parameterPropertyObject, context).Count > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Fetches the record and stream when no record was passed, builds column headers from the
		/// record and starts generation. Errors are shown as toasts. The result is true exactly
		/// when a record exists.
		/// </summary>
		private bool GenerateTestVectorsForStep(ref PropertyObject record, ParameterizedInputRecordStream inputRecordStream, int[] selectItems)
		{
			string messageStr = null;
			string leftOverLoops = this.mTranslator.Translate("UNKNOWN_NUMBER_OF_LOOPS", "SWEEP_LOOP_STEP_TYPE");
			UpdateTotalNumberOfLoopsInformation(leftOverLoops);
			if (record == null)
			{
				// Check if record or InputRecordStream is valid or if there is a message that
				// needs to be shown.
				SweepLoopUtilities.GetStepRecordAndInputRecordStream(SweepLoopStep, Application.Engine, mTranslator, out record, out inputRecordStream, out messageStr);
			}
			if (record != null)
			{
				var parametersInfo = GetParameterInformationAndDetermineIfThereAreAnyDynamicAndStreamParameters();
				this.mSweepLoopTestVectorsTable.CreateColumnHeaders(record, parametersInfo, true, false);
				this.mSweepLoopValueSummaryTable.CreateColumnHeaders(record, parametersInfo, false, true);
			}
			// Uses the dynamic and stream flags as last set; they are recomputed above only when a
			// record exists.
			UpdateToolbarWithDynamicOrStreamParameterInformation();
			if (!string.IsNullOrEmpty(messageStr))
			{
				this.ShowErrorMessage(messageStr);

				// If the error occurs because of unbounded stream parameters, get the number of loops to be unbounded.
				if (inputRecordStream != null && inputRecordStream.IsInfinite)
				{
					string UnboundedLoops = mTranslator.Translate("UNBOUNDED", "SWEEP_LOOP_STEP_TYPE");
					UpdateTotalNumberOfLoopsInformation(UnboundedLoops);
				}
			}
			else
			{
				try
				{
					// Any exception from reading the count or starting generation is caught below
					// and shown as a toast.
					this.mTotalNumberOfTestVectors = inputRecordStream.Count;

					this.mSweepLoopTestVectorsTable.StartGeneratingData(mTotalNumberOfTestVectors, (InputRecordStream)inputRecordStream, record, selectItems);

					// The total shown here is the stream's count, set only after
					// StartGeneratingData returns.
					UpdateTotalNumberOfLoopsInformation(mTotalNumberOfTestVectors.ToString());
				}
				catch (Exception ex)
				{
					ShowErrorMessage(ex.Message);
				}
			}

			return record != null;
		}

		/// <summary>
		/// Stream takes priority over dynamic when choosing the label. For example, with both flags
		/// set, the label uses the stream key, the counts are hidden, and the tooltip is the stream
		/// text, a blank line, then the dynamic text.
		/// </summary>
		private void UpdateToolbarWithDynamicOrStreamParameterInformation()
		{
			mDynamicAndStreamImagePictureBox.Visible = mHasDynamicValues || mHasStreamStrategy;
			mStreamImagePictureBoxExecutionView.Visible = mHasStreamStrategy;
			var loopsText = mHasStreamStrategy ? "STREAM_NUMBER_OF_LOOPS_TEXT" : mHasDynamicValues ? "NUMBER_OF_LOOPS_ESTIMATED" : "NUMBER_OF_LOOPS";
			mNumberOfLoopsCountLabel.Visible = !mHasStreamStrategy;
			mNumberOfLoopsCountLabelExecutionView.Visible = !mHasStreamStrategy;
			mNumberOfLoopsLabel.Text = mTranslator.Translate(loopsText);
			mNumberOfLoopsLabelExecutionView.Text = mHasStreamStrategy ? mTranslator.Translate(@"STREAM_NUMBER_OF_LOOPS_TEXT") : mTranslator.Translate("NUMBER_OF_LOOPS", "SWEEP_LOOP_STEP_TYPE");
			string newLine = mHasStreamStrategy && mHasDynamicValues ? "\n\n" : "";
			string toolTipString = @"";
			if (mHasStreamStrategy)
			{
				toolTipString += mTranslator.Translate(@"STREAM_PARAMETERS_TOOLTIP");
			}

			if (mHasDynamicValues)
			{
				toolTipString += newLine + mTranslator.Translate(@"DYNAMIC_PARAMETERS_TOOLTIP");
			}

			mPictureBoxToolTip.SetToolTip(this.mDynamicAndStreamImagePictureBox, toolTipString);
		}

		/// <summary>
		/// Gets the parameter information and determine if there are any dynamic parameters.
		/// </summary>
		/// <returns>The information of each parameter, keyed by parameter name.</returns>
		private Dictionary<string, SweepParameterInformation> GetParameterInformationAndDetermineIfThereAreAnyDynamicAndStreamParameters()
		{
			var parameterInfo = new Dictionary<string, SweepParameterInformation>();
			var parameterCollection = this.SweepLoopStep.AsPropertyObject().GetPropertyObject("Parameters", 0);
			mHasDynamicValues = false;
			mHasStreamStrategy = false;
			var numberOfParameters = parameterCollection.GetNumElements();
			for (var i = 0; i < numberOfParameters; i++)
			{
				var parameter = parameterCollection.GetPropertyObjectByOffset(i, 0);
				string strategyType = parameter.GetValString("ParameterStrategy", 0);
				string type = parameter.GetValString("StrategyType", 0);
				string dataType = parameter.GetValString("SpecificationDataType", 0);
				string numericFormat = parameter.GetValString("NumericFormat", 0);
				var paramInfo = new SweepParameterInformation();
				paramInfo.DataType = dataType;
				paramInfo.NumericFormat = numericFormat;
				paramInfo.IsGetValue = (strategyType == "UseExistingValue");
				paramInfo.IsStream = (strategyType == "Stream");
				paramInfo.IsDynamic = type == "Dynamic";
				paramInfo.NestedLevel = (int)parameter.GetValNumber("Level", 0);
				paramInfo.IsEnabled = (bool)parameter.GetValBoolean("Enabled", 0);
				if (paramInfo.IsEnabled)
				{
					// A stream parameter sets only the stream flag, even when its strategy type is
					// also Dynamic.
					if (paramInfo.IsStream)
					{
						mHasStreamStrategy = true;
					}
					else if (paramInfo.IsDynamic)
					{
						mHasDynamicValues = true;
					}
				}
				parameterInfo[parameter.Name] = paramInfo;
			}
			return parameterInfo;
		}

		/// <summary>
		/// Enables refresh even when the data is current so the user can retry. The message is kept
		/// for re-display, and any previous toast is replaced.
		/// </summary>
		internal void ShowErrorMessage(string message)
		{
			mRefreshButton.Enabled = true;
			mMessageString = message;
			mToastMessage?.Close();
			mToastMessage = new ToastMessageControl(mRefreshButton);
			mToastMessage.Message = mMessageString;
			mToastMessage.MessageType = MessageType.Error;
			mToastMessage.Placement = Placement.BelowBottomLeft;
			mToastMessage.Show(this);
		}

		/// <summary>
		/// Opens an untracked toast near relativeControl; unlike ShowErrorMessage, nothing closes
		/// it on refresh or dispose.
		/// </summary>
		internal void ShowMessage(Control relativeControl, string message, MessageType messageType, Placement placement)
		{
			var toastMessage = new ToastMessageControl(relativeControl);
			toastMessage.Message = message;
			toastMessage.MessageType = messageType;
			toastMessage.Placement = placement;
			toastMessage.Show(this);
		}

		/// <summary>
		/// Empty hidden or disabled counts blank both the caption and the value. The offset column
		/// tooltip repeats the counts, for example "field\nloops label 120\ndisabled label 5".
		/// </summary>
		private void UpdateTotalNumberOfLoopsInformation(string numberOfLoops, string numberOfHiddenLoops = @"", string numberOfDisabledLoops = @"")
		{
			mNumberOfLoopsCountLabel.Text = numberOfLoops;
			bool displayDisabledLoops = !string.IsNullOrEmpty(numberOfDisabledLoops);
			mNumberOfDisabledLoopsLabel.Text = displayDisabledLoops ? mTranslator.Translate("NUMBER_OF_DISABLED_LOOPS") : string.Empty;
			mNumberOfDisabledLoopsCountLabel.Text = displayDisabledLoops ? numberOfDisabledLoops : string.Empty;

			bool displayHiddenLoops = !string.IsNullOrEmpty(numberOfHiddenLoops);
			mNumberOfHiddenLoopsLabel.Text = displayHiddenLoops ? mTranslator.Translate("NUMBER_OF_HIDDEN_LOOPS") : string.Empty;
			mNumberOfHiddenLoopsCountLabel.Text = displayHiddenLoops ? numberOfHiddenLoops : string.Empty;

			if (mSweepLoopTestVectorsTable.OffsetColumn != null)
			{
				mSweepLoopTestVectorsTable.OffsetColumn.ToolTip = $"{mSweepLoopTestVectorsTable.OffsetColumn.FieldName}\n{mNumberOfLoopsLabel.Text} {numberOfLoops}";
				if (displayDisabledLoops)
				{
					mSweepLoopTestVectorsTable.OffsetColumn.ToolTip += $"\n{mNumberOfDisabledLoopsLabel.Text} {numberOfDisabledLoops}";
				}
				if (displayHiddenLoops)
				{
					mSweepLoopTestVectorsTable.OffsetColumn.ToolTip += $"\n{mNumberOfHiddenLoopsLabel.Text} {numberOfHiddenLoops}";
				}
			}

		}

		/// <summary>
		/// The tab-change checks are active only after this call; until then tabs switch without
		/// them.
		/// </summary>
		public void OnFinishingAddingDynamicPane()
		{
			this.mTestVectorViewsTabControl.SelectedTabChanging += TestVectorViewsTabControl_SelectedTabChanging;
			this.mTestVectorViewsTabControl.SelectedTabChanged += TestVectorViewsTabControl_SelectedTabChanged;
		}

		/// <summary>
		/// Switching to the edit tab is blocked when the step has stream parameters. Switching to
		/// the execution tab is blocked when no execution view exists. In both cases a message is
		/// shown and the current tab stays active.
		/// </summary>
		private void TestVectorViewsTabControl_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
		{
			if (e.Tab == mEditTabPage.Tab)
			{
				if (SweepLoopUtilities.HasStreamParameters(SweepLoopStep, mTranslator, out var streamParametersMessage))
				{
					ShowMessage(this.mTestVectorViewsTabControl, streamParametersMessage, MessageType.Error, Placement.LeftOfTopRight);
					e.Cancel = true;
					this.mTestVectorViewsTabControl.ActiveTab = mExecutionTabPage.Tab;
				}
			}
			else if (mExecutionViewDataValues.Count == 0)
			{
				string noExecutionsMessage = mTranslator.Translate("ERROR_NO_EXECUTION_ITEMS_TO_DISPLAY", "SWEEP_LOOP_TEST_VECTORS_TABLE");
				ShowMessage(mEditTabPage, noExecutionsMessage, MessageType.Error, Placement.RightOfTopLeft);
				e.Cancel = true;
				this.mTestVectorViewsTabControl.ActiveTab = mEditTabPage.Tab;
			}
		}


		/// <summary>
		/// Returning to the edit tab re-checks staleness and regenerates if the step changed.
		/// Entering the execution tab updates the selector's visibility.
		/// </summary>
		private void TestVectorViewsTabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			if (e.Tab == mEditTabPage.Tab)
			{
				UpdateTableState();
				StartGeneratingEditTimeData();
			}
			else
			{
				UpdateVisibilityOfExecutionViewCombobox();
			}
		}

		/// <summary>
		/// The selector is shown only when there is more than one execution to choose from.
		/// </summary>
		private void UpdateVisibilityOfExecutionViewCombobox()
		{
			mExecutionViewDropDownButton.Visible = mExecutionViewDataValues.Count > 1;
		}

		/// <summary>
		/// Always returns a tip area the size of the whole control, and returns true with the
		/// button's current tooltip text only when the location is inside the edit export button's
		/// client rectangle.
		/// </summary>
		private bool mExportToCSVButtonEditViewToolTip_QueryHasToolTip(System.Drawing.Point location, out Rectangle areaToFit, out string tipText, out TSUtils.TSToolTip.TSToolTipFlags toolTipFlags)
		{

			areaToFit = new Rectangle(new System.Drawing.Point(0, 0), this.Size);
			tipText = string.Empty;
			toolTipFlags = TSUtils.TSToolTip.TSToolTipFlags.ForceShow | TSUtils.TSToolTip.TSToolTipFlags.ShowAtCursor;

			if ((mExportToCSVButtonEditView.ClientRectangle.Contains(location)))
			{
				tipText = mExportToCSVButtonEditView.ToolTipText;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the live per-execution row dictionaries.
		/// </summary>
		internal Dictionary<string, Dictionary<int, RowInformation>> ExecutionViewDataValues
		{
			get
			{
				return mExecutionViewDataValues;
			}
		}

		/// <summary>
		/// Returns the same dictionary the edit table was bound to in the constructor.
		/// </summary>
		internal Dictionary<int, RowInformation> EditViewDataValues
		{
			get
			{
				return mEditViewDataValues;
			}
		}

		/// <summary>
		/// Guards against disposing the components twice when Dispose(true) is called more than
		/// once.
		/// </summary>
		private bool mDisposed = false;

		protected override void Dispose(bool disposing)
		{
			if (disposing && !mDisposed)
			{
				mDisposed = true;
				if (components != null)
				{
					components.Dispose();
				}
				// Closes only the tracked error toast; toasts from ShowMessage are not closed
				// here.
				mToastMessage?.Close();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the tab control, with the edit page holding the refresh button, state icon,
		/// counts bar and the two stacked tables, and the execution page holding its selector,
		/// counts bar and single table.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.mEditTabPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mTablePanel = new System.Windows.Forms.Panel();
			this.mSweepLoopTestVectorsTable = new SweepLoopTestVectorsTable();
			this.mSweepLoopValueSummaryTable = new SweepLoopValueSummaryTable();
			this.mCountTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mNumberOfDisabledLoopsCountLabel = new TSLabel();
			this.mNumberOfDisabledLoopsLabel = new TSLabel();
			this.mExportToCSVButtonEditView = new TSButton();
			this.mNumberOfHiddenLoopsCountLabel = new TSLabel();
			this.mNumberOfHiddenLoopsLabel = new TSLabel();
			this.mToggleShowTestVectorsValueSummaryDropDownButton = new DevExpress.XtraEditors.DropDownButton();
			this.mTableViewPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.mSeparator1Control = new DevExpress.XtraEditors.SeparatorControl();
			this.mDynamicAndStreamImagePictureBox = new System.Windows.Forms.PictureBox();
			this.mNumberOfLoopsLabel = new TSLabel();
			this.mNumberOfLoopsCountLabel = new TSLabel();
			this.mGeneratedTestVectorsProgressBar = new System.Windows.Forms.ProgressBar();
			this.mRefreshButton = new TSButton();
			this.mStateImagePictureBox = new System.Windows.Forms.PictureBox();
			this.mExecutionTabPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mExecutionTablePanel = new System.Windows.Forms.Panel();
			this.mSweepExecutionTestVectorTable = new SweepLoopTestVectorsTable();
			this.mSocketAndCountTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mExportToCSVButtonExecutionView = new TSButton();
			this.mExecutionViewDropDownButton = new DevExpress.XtraEditors.DropDownButton();
			this.mExecutionViewPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.mSeparator1ControlExecutionView = new DevExpress.XtraEditors.SeparatorControl();
			this.mStreamImagePictureBoxExecutionView = new System.Windows.Forms.PictureBox();
			this.mNumberOfLoopsLabelExecutionView = new TSLabel();
			this.mNumberOfLoopsCountLabelExecutionView = new TSLabel();
			this.mTestVectorViewsTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.mUltraTabSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.mButtonToolTip = new TSButtonToolTip(this.components);
			this.mEditTabPage.SuspendLayout();
			this.mTablePanel.SuspendLayout();
			this.mCountTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTableViewPopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSeparator1Control)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mDynamicAndStreamImagePictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mStateImagePictureBox)).BeginInit();
			this.mExecutionTabPage.SuspendLayout();
			this.mExecutionTablePanel.SuspendLayout();
			this.mSocketAndCountTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionViewPopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSeparator1ControlExecutionView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mStreamImagePictureBoxExecutionView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mTestVectorViewsTabControl)).BeginInit();
			this.SuspendLayout();
			// 
			// mEditTabPage
			// 
			this.mEditTabPage.Controls.Add(this.mTablePanel);
			this.mEditTabPage.Controls.Add(this.mCountTableLayoutPanel);
			this.mEditTabPage.Controls.Add(this.mRefreshButton);
			this.mEditTabPage.Controls.Add(this.mStateImagePictureBox);
			this.mEditTabPage.Location = new System.Drawing.Point(1, 28);
			this.mEditTabPage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mEditTabPage.Name = "mEditTabPage";
			this.mEditTabPage.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mEditTabPage.Size = new System.Drawing.Size(1220, 877);
			// 
			// mTablePanel
			// 
			this.mTablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mTablePanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mTablePanel.Controls.Add(this.mSweepLoopTestVectorsTable);
			this.mTablePanel.Controls.Add(this.mSweepLoopValueSummaryTable);
			this.mTablePanel.Location = new System.Drawing.Point(0, 54);
			this.mTablePanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mTablePanel.Name = "mTablePanel";
			this.mTablePanel.Size = new System.Drawing.Size(1214, 826);
			this.mTablePanel.TabIndex = 19;
			// 
			// mSweepLoopTestVectorsTable
			// 
			this.mSweepLoopTestVectorsTable.BackColor = System.Drawing.SystemColors.Window;
			this.mSweepLoopTestVectorsTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSweepLoopTestVectorsTable.IsDataStale = false;
			this.mSweepLoopTestVectorsTable.Location = new System.Drawing.Point(0, 0);
			this.mSweepLoopTestVectorsTable.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.mSweepLoopTestVectorsTable.Name = "mSweepLoopTestVectorsTable";
			this.mSweepLoopTestVectorsTable.ReadOnly = false;
			this.mSweepLoopTestVectorsTable.Size = new System.Drawing.Size(1214, 826);
			this.mSweepLoopTestVectorsTable.TabIndex = 0;
			// 
			// mSweepLoopValueSummaryTable
			// 
			this.mSweepLoopValueSummaryTable.BackColor = System.Drawing.SystemColors.Window;
			this.mSweepLoopValueSummaryTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSweepLoopValueSummaryTable.IsDataStale = false;
			this.mSweepLoopValueSummaryTable.Location = new System.Drawing.Point(0, 0);
			this.mSweepLoopValueSummaryTable.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.mSweepLoopValueSummaryTable.Name = "mSweepLoopValueSummaryTable";
			this.mSweepLoopValueSummaryTable.ReadOnly = false;
			this.mSweepLoopValueSummaryTable.Size = new System.Drawing.Size(1214, 826);
			this.mSweepLoopValueSummaryTable.TabIndex = 0;
			// 
			// mCountTableLayoutPanel
			// 
			this.mCountTableLayoutPanel.AutoSize = true;
			this.mCountTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mCountTableLayoutPanel.ColumnCount = 11;
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfDisabledLoopsCountLabel, 7, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfDisabledLoopsLabel, 6, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mExportToCSVButtonEditView, 0, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfHiddenLoopsCountLabel, 9, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfHiddenLoopsLabel, 8, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mToggleShowTestVectorsValueSummaryDropDownButton, 1, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mSeparator1Control, 2, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mDynamicAndStreamImagePictureBox, 3, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfLoopsLabel, 4, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mNumberOfLoopsCountLabel, 5, 0);
			this.mCountTableLayoutPanel.Controls.Add(this.mGeneratedTestVectorsProgressBar, 10, 0);
			this.mCountTableLayoutPanel.Location = new System.Drawing.Point(74, 9);
			this.mCountTableLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mCountTableLayoutPanel.Name = "mCountTableLayoutPanel";
			this.mCountTableLayoutPanel.RowCount = 1;
			this.mCountTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.mCountTableLayoutPanel.Size = new System.Drawing.Size(1088, 32);
			this.mCountTableLayoutPanel.TabIndex = 18;
			// 
			// mNumberOfDisabledLoopsCountLabel
			// 
			this.mNumberOfDisabledLoopsCountLabel.Location = new System.Drawing.Point(696, 0);
			this.mNumberOfDisabledLoopsCountLabel.Margin = new System.Windows.Forms.Padding(3, 0, 9, 0);
			this.mNumberOfDisabledLoopsCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfDisabledLoopsCountLabel.Name = "mNumberOfDisabledLoopsCountLabel";
			this.mNumberOfDisabledLoopsCountLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfDisabledLoopsCountLabel.Size = new System.Drawing.Size(64, 32);
			this.mNumberOfDisabledLoopsCountLabel.TabIndex = 19;
			this.mNumberOfDisabledLoopsCountLabel.Text = "COUNT";
			// 
			// mNumberOfDisabledLoopsLabel
			// 
			this.mNumberOfDisabledLoopsLabel.Location = new System.Drawing.Point(539, 0);
			this.mNumberOfDisabledLoopsLabel.Margin = new System.Windows.Forms.Padding(0);
			this.mNumberOfDisabledLoopsLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfDisabledLoopsLabel.Name = "mNumberOfDisabledLoopsLabel";
			this.mNumberOfDisabledLoopsLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfDisabledLoopsLabel.Size = new System.Drawing.Size(154, 32);
			this.mNumberOfDisabledLoopsLabel.TabIndex = 18;
			this.mNumberOfDisabledLoopsLabel.Text = "DISABLED_LOOPS";
			// 
			// mExportToCSVButtonEditView
			// 
			this.mExportToCSVButtonEditView.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(23)))));
			this.mExportToCSVButtonEditView.FlatAppearance.BorderSize = 0;
			this.mExportToCSVButtonEditView.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(246)))), ((int)(((byte)(245)))));
			this.mExportToCSVButtonEditView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mExportToCSVButtonEditView.Location = new System.Drawing.Point(4, 5);
			this.mExportToCSVButtonEditView.Margin = new System.Windows.Forms.Padding(4, 5, 10, 5);
			this.mExportToCSVButtonEditView.Name = "mExportToCSVButtonEditView";
			this.mExportToCSVButtonEditView.Size = new System.Drawing.Size(30, 22);
			this.mExportToCSVButtonEditView.TabIndex = 0;
			this.mExportToCSVButtonEditView.ToolTipText = "EXPORT_TO_CSV_TOOLTIP";
			this.mExportToCSVButtonEditView.UseVisualStyleBackColor = true;
			this.mExportToCSVButtonEditView.Click += new System.EventHandler(this.OnExportToCSVButtonEditViewClick);
			// 
			// mNumberOfHiddenLoopsCountLabel
			// 
			this.mNumberOfHiddenLoopsCountLabel.Location = new System.Drawing.Point(923, 0);
			this.mNumberOfHiddenLoopsCountLabel.Margin = new System.Windows.Forms.Padding(3, 0, 9, 0);
			this.mNumberOfHiddenLoopsCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfHiddenLoopsCountLabel.Name = "mNumberOfHiddenLoopsCountLabel";
			this.mNumberOfHiddenLoopsCountLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfHiddenLoopsCountLabel.Size = new System.Drawing.Size(64, 32);
			this.mNumberOfHiddenLoopsCountLabel.TabIndex = 16;
			this.mNumberOfHiddenLoopsCountLabel.Text = "COUNT";
			// 
			// mNumberOfHiddenLoopsLabel
			// 
			this.mNumberOfHiddenLoopsLabel.Location = new System.Drawing.Point(769, 0);
			this.mNumberOfHiddenLoopsLabel.Margin = new System.Windows.Forms.Padding(0);
			this.mNumberOfHiddenLoopsLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfHiddenLoopsLabel.Name = "mNumberOfHiddenLoopsLabel";
			this.mNumberOfHiddenLoopsLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfHiddenLoopsLabel.Size = new System.Drawing.Size(151, 32);
			this.mNumberOfHiddenLoopsLabel.TabIndex = 15;
			this.mNumberOfHiddenLoopsLabel.Text = "FILTERED_LOOPS";
			// 
			// mToggleShowTestVectorsValueSummaryDropDownButton
			// 
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Appearance.Options.UseFont = true;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Appearance.Options.UseTextOptions = true;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.DropDownControl = this.mTableViewPopupMenu;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.ImageOptions.ImageToTextIndent = 10;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Location = new System.Drawing.Point(38, 0);
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Margin = new System.Windows.Forms.Padding(0);
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Name = "mToggleShowTestVectorsValueSummaryDropDownButton";
			this.mToggleShowTestVectorsValueSummaryDropDownButton.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
			this.mToggleShowTestVectorsValueSummaryDropDownButton.Size = new System.Drawing.Size(183, 32);
			this.mToggleShowTestVectorsValueSummaryDropDownButton.TabIndex = 1;
			// 
			// mTableViewPopupMenu
			// 
			this.mTableViewPopupMenu.Manager = null;
			this.mTableViewPopupMenu.Name = "mTableViewPopupMenu";
			// 
			// mSeparator1Control
			// 
			this.mSeparator1Control.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mSeparator1Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
			this.mSeparator1Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
			this.mSeparator1Control.LineThickness = 3;
			this.mSeparator1Control.Location = new System.Drawing.Point(221, 0);
			this.mSeparator1Control.Margin = new System.Windows.Forms.Padding(0);
			this.mSeparator1Control.Name = "mSeparator1Control";
			this.mSeparator1Control.Padding = new System.Windows.Forms.Padding(12, 2, 24, 0);
			this.mSeparator1Control.Size = new System.Drawing.Size(39, 31);
			this.mSeparator1Control.TabIndex = 17;
			// 
			// mDynamicAndStreamImagePictureBox
			// 
			this.mDynamicAndStreamImagePictureBox.Location = new System.Drawing.Point(260, 3);
			this.mDynamicAndStreamImagePictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 6, 2);
			this.mDynamicAndStreamImagePictureBox.Name = "mDynamicAndStreamImagePictureBox";
			this.mDynamicAndStreamImagePictureBox.Size = new System.Drawing.Size(24, 25);
			this.mDynamicAndStreamImagePictureBox.TabIndex = 6;
			this.mDynamicAndStreamImagePictureBox.TabStop = false;
			// 
			// mNumberOfLoopsLabel
			// 
			this.mNumberOfLoopsLabel.Location = new System.Drawing.Point(290, 0);
			this.mNumberOfLoopsLabel.Margin = new System.Windows.Forms.Padding(0);
			this.mNumberOfLoopsLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfLoopsLabel.Name = "mNumberOfLoopsLabel";
			this.mNumberOfLoopsLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfLoopsLabel.Size = new System.Drawing.Size(173, 32);
			this.mNumberOfLoopsLabel.TabIndex = 6;
			this.mNumberOfLoopsLabel.Text = "NUMBER_OF_LOOPS";
			// 
			// mNumberOfLoopsCountLabel
			// 
			this.mNumberOfLoopsCountLabel.Location = new System.Drawing.Point(466, 0);
			this.mNumberOfLoopsCountLabel.Margin = new System.Windows.Forms.Padding(3, 0, 9, 0);
			this.mNumberOfLoopsCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfLoopsCountLabel.Name = "mNumberOfLoopsCountLabel";
			this.mNumberOfLoopsCountLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfLoopsCountLabel.Size = new System.Drawing.Size(64, 32);
			this.mNumberOfLoopsCountLabel.TabIndex = 13;
			this.mNumberOfLoopsCountLabel.Text = "COUNT";
			// 
			// mGeneratedTestVectorsProgressBar
			// 
			this.mGeneratedTestVectorsProgressBar.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.mGeneratedTestVectorsProgressBar.Location = new System.Drawing.Point(996, 8);
			this.mGeneratedTestVectorsProgressBar.Margin = new System.Windows.Forms.Padding(0, 8, 0, 6);
			this.mGeneratedTestVectorsProgressBar.Name = "mGeneratedTestVectorsProgressBar";
			this.mGeneratedTestVectorsProgressBar.Size = new System.Drawing.Size(92, 15);
			this.mGeneratedTestVectorsProgressBar.TabIndex = 14;
			this.mGeneratedTestVectorsProgressBar.Visible = false;
			// 
			// mRefreshButton
			// 
			this.mRefreshButton.Enabled = false;
			this.mRefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mRefreshButton.Location = new System.Drawing.Point(38, 9);
			this.mRefreshButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mRefreshButton.Name = "mRefreshButton";
			this.mRefreshButton.Size = new System.Drawing.Size(30, 31);
			this.mRefreshButton.TabIndex = 11;
			this.mRefreshButton.ToolTipText = "REFRESH_VALUES_TOOLTIP";
			this.mRefreshButton.UseVisualStyleBackColor = true;
			this.mRefreshButton.Click += new System.EventHandler(this.OnRefreshButtonClick);
			// 
			// mStateImagePictureBox
			// 
			this.mStateImagePictureBox.Location = new System.Drawing.Point(4, 14);
			this.mStateImagePictureBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mStateImagePictureBox.Name = "mStateImagePictureBox";
			this.mStateImagePictureBox.Size = new System.Drawing.Size(24, 25);
			this.mStateImagePictureBox.TabIndex = 10;
			this.mStateImagePictureBox.TabStop = false;
			// 
			// mExecutionTabPage
			// 
			this.mExecutionTabPage.Controls.Add(this.mExecutionTablePanel);
			this.mExecutionTabPage.Controls.Add(this.mSocketAndCountTableLayoutPanel);
			this.mExecutionTabPage.Location = new System.Drawing.Point(-15000, -15385);
			this.mExecutionTabPage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mExecutionTabPage.Name = "mExecutionTabPage";
			this.mExecutionTabPage.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mExecutionTabPage.Size = new System.Drawing.Size(1220, 877);
			// 
			// mExecutionTablePanel
			// 
			this.mExecutionTablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mExecutionTablePanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mExecutionTablePanel.Controls.Add(this.mSweepExecutionTestVectorTable);
			this.mExecutionTablePanel.Location = new System.Drawing.Point(0, 54);
			this.mExecutionTablePanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mExecutionTablePanel.Name = "mExecutionTablePanel";
			this.mExecutionTablePanel.Size = new System.Drawing.Size(1214, 829);
			this.mExecutionTablePanel.TabIndex = 16;
			// 
			// mSweepExecutionTestVectorTable
			// 
			this.mSweepExecutionTestVectorTable.BackColor = System.Drawing.SystemColors.Window;
			this.mSweepExecutionTestVectorTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSweepExecutionTestVectorTable.IsDataStale = false;
			this.mSweepExecutionTestVectorTable.Location = new System.Drawing.Point(0, 0);
			this.mSweepExecutionTestVectorTable.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.mSweepExecutionTestVectorTable.Name = "mSweepExecutionTestVectorTable";
			this.mSweepExecutionTestVectorTable.ReadOnly = false;
			this.mSweepExecutionTestVectorTable.Size = new System.Drawing.Size(1214, 829);
			this.mSweepExecutionTestVectorTable.TabIndex = 0;
			// 
			// mSocketAndCountTableLayoutPanel
			// 
			this.mSocketAndCountTableLayoutPanel.AutoSize = true;
			this.mSocketAndCountTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mSocketAndCountTableLayoutPanel.ColumnCount = 6;
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mExportToCSVButtonExecutionView, 0, 0);
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mExecutionViewDropDownButton, 1, 0);
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mSeparator1ControlExecutionView, 2, 0);
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mStreamImagePictureBoxExecutionView, 3, 0);
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mNumberOfLoopsLabelExecutionView, 4, 0);
			this.mSocketAndCountTableLayoutPanel.Controls.Add(this.mNumberOfLoopsCountLabelExecutionView, 5, 0);
			this.mSocketAndCountTableLayoutPanel.Location = new System.Drawing.Point(15, 14);
			this.mSocketAndCountTableLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mSocketAndCountTableLayoutPanel.Name = "mSocketAndCountTableLayoutPanel";
			this.mSocketAndCountTableLayoutPanel.RowCount = 1;
			this.mSocketAndCountTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.mSocketAndCountTableLayoutPanel.Size = new System.Drawing.Size(539, 32);
			this.mSocketAndCountTableLayoutPanel.TabIndex = 1;
			// 
			// mExportToCSVButtonExecutionView
			// 
			this.mExportToCSVButtonExecutionView.Enabled = false;
			this.mExportToCSVButtonExecutionView.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(23)))));
			this.mExportToCSVButtonExecutionView.FlatAppearance.BorderSize = 0;
			this.mExportToCSVButtonExecutionView.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(246)))), ((int)(((byte)(245)))));
			this.mExportToCSVButtonExecutionView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mExportToCSVButtonExecutionView.Location = new System.Drawing.Point(4, 5);
			this.mExportToCSVButtonExecutionView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mExportToCSVButtonExecutionView.Name = "mExportToCSVButtonExecutionView";
			this.mExportToCSVButtonExecutionView.Size = new System.Drawing.Size(30, 22);
			this.mExportToCSVButtonExecutionView.TabIndex = 0;
			this.mExportToCSVButtonExecutionView.ToolTipText = "EXPORT_TO_CSV_TOOLTIP";
			this.mExportToCSVButtonExecutionView.UseVisualStyleBackColor = true;
			this.mExportToCSVButtonExecutionView.Click += new System.EventHandler(this.OnExportToCSVButtonExecutionViewClick);
			// 
			// mExecutionViewDropDownButton
			// 
			this.mExecutionViewDropDownButton.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mExecutionViewDropDownButton.Appearance.Options.UseFont = true;
			this.mExecutionViewDropDownButton.Appearance.Options.UseTextOptions = true;
			this.mExecutionViewDropDownButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.mExecutionViewDropDownButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this.mExecutionViewDropDownButton.DropDownControl = this.mExecutionViewPopupMenu;
			this.mExecutionViewDropDownButton.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
			this.mExecutionViewDropDownButton.ImageOptions.ImageToTextIndent = 10;
			this.mExecutionViewDropDownButton.Location = new System.Drawing.Point(38, 0);
			this.mExecutionViewDropDownButton.Margin = new System.Windows.Forms.Padding(0);
			this.mExecutionViewDropDownButton.Name = "mToggleShowTestVectorsValueSummaryDropDownButton";
			this.mExecutionViewDropDownButton.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
			this.mExecutionViewDropDownButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
			this.mExecutionViewDropDownButton.Size = new System.Drawing.Size(183, 32);
			this.mExecutionViewDropDownButton.TabIndex = 1;
			// 
			// mExecutionViewPopupMenu
			// 
			this.mExecutionViewPopupMenu.Manager = null;
			this.mExecutionViewPopupMenu.Name = "mExecutionViewPopupMenu";
			// 
			// mSeparator1ControlExecutionView
			// 
			this.mSeparator1ControlExecutionView.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mSeparator1ControlExecutionView.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
			this.mSeparator1ControlExecutionView.LineOrientation = System.Windows.Forms.Orientation.Vertical;
			this.mSeparator1ControlExecutionView.LineThickness = 3;
			this.mSeparator1ControlExecutionView.Location = new System.Drawing.Point(221, 0);
			this.mSeparator1ControlExecutionView.Margin = new System.Windows.Forms.Padding(0);
			this.mSeparator1ControlExecutionView.Name = "mSeparator1ControlExecutionView";
			this.mSeparator1ControlExecutionView.Padding = new System.Windows.Forms.Padding(12, 2, 24, 0);
			this.mSeparator1ControlExecutionView.Size = new System.Drawing.Size(39, 31);
			this.mSeparator1ControlExecutionView.TabIndex = 17;
			// 
			// mStreamImagePictureBoxExecutionView
			// 
			this.mStreamImagePictureBoxExecutionView.Location = new System.Drawing.Point(260, 3);
			this.mStreamImagePictureBoxExecutionView.Margin = new System.Windows.Forms.Padding(0, 3, 6, 2);
			this.mStreamImagePictureBoxExecutionView.Name = "mStreamImagePictureBoxExecutionView";
			this.mStreamImagePictureBoxExecutionView.Size = new System.Drawing.Size(24, 25);
			this.mStreamImagePictureBoxExecutionView.TabIndex = 5;
			this.mStreamImagePictureBoxExecutionView.TabStop = false;
			// 
			// mNumberOfLoopsLabelExecutionView
			// 
			this.mNumberOfLoopsLabelExecutionView.Location = new System.Drawing.Point(290, 0);
			this.mNumberOfLoopsLabelExecutionView.Margin = new System.Windows.Forms.Padding(0);
			this.mNumberOfLoopsLabelExecutionView.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfLoopsLabelExecutionView.Name = "mNumberOfLoopsLabelExecutionView";
			this.mNumberOfLoopsLabelExecutionView.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfLoopsLabelExecutionView.Size = new System.Drawing.Size(173, 32);
			this.mNumberOfLoopsLabelExecutionView.TabIndex = 6;
			this.mNumberOfLoopsLabelExecutionView.Text = "NUMBER_OF_LOOPS";
			// 
			// mNumberOfLoopsCountLabelExecutionView
			// 
			this.mNumberOfLoopsCountLabelExecutionView.Location = new System.Drawing.Point(466, 0);
			this.mNumberOfLoopsCountLabelExecutionView.Margin = new System.Windows.Forms.Padding(3, 0, 9, 0);
			this.mNumberOfLoopsCountLabelExecutionView.MultipleValuesText = "<MULTIPLE VALUES>";
			this.mNumberOfLoopsCountLabelExecutionView.Name = "mNumberOfLoopsCountLabelExecutionView";
			this.mNumberOfLoopsCountLabelExecutionView.Padding = new System.Windows.Forms.Padding(0, 6, 0, 8);
			this.mNumberOfLoopsCountLabelExecutionView.Size = new System.Drawing.Size(64, 32);
			this.mNumberOfLoopsCountLabelExecutionView.TabIndex = 7;
			this.mNumberOfLoopsCountLabelExecutionView.Text = "COUNT";
			// 
			// mTestVectorViewsTabControl
			// 
			this.mTestVectorViewsTabControl.Controls.Add(this.mEditTabPage);
			this.mTestVectorViewsTabControl.Controls.Add(this.mExecutionTabPage);
			this.mTestVectorViewsTabControl.Controls.Add(this.mUltraTabSharedControlsPage);
			this.mTestVectorViewsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mTestVectorViewsTabControl.Location = new System.Drawing.Point(0, 0);
			this.mTestVectorViewsTabControl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mTestVectorViewsTabControl.Name = "mTestVectorViewsTabControl";
			appearance1.BorderAlpha = Infragistics.Win.Alpha.Transparent;
			this.mTestVectorViewsTabControl.SelectedTabAppearance = appearance1;
			this.mTestVectorViewsTabControl.SharedControlsPage = this.mUltraTabSharedControlsPage;
			this.mTestVectorViewsTabControl.Size = new System.Drawing.Size(1224, 908);
			this.mTestVectorViewsTabControl.TabIndex = 0;
			ultraTab1.TabPage = this.mEditTabPage;
			ultraTab1.Text = "Edit View";
			ultraTab2.TabPage = this.mExecutionTabPage;
			ultraTab2.Text = "Execution View";
			this.mTestVectorViewsTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
			ultraTab1,
			ultraTab2});
			// 
			// mUltraTabSharedControlsPage
			// 
			this.mUltraTabSharedControlsPage.Location = new System.Drawing.Point(-10000, -10000);
			this.mUltraTabSharedControlsPage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.mUltraTabSharedControlsPage.Name = "ultraTabSharedControlsPage1";
			this.mUltraTabSharedControlsPage.Size = new System.Drawing.Size(1220, 877);
			// 
			// mButtonToolTip
			// 
			this.mButtonToolTip.ContainerControl = this;
			// 
			// SweepLoopTableControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.mTestVectorViewsTabControl);
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "SweepLoopTableControl";
			this.Size = new System.Drawing.Size(1224, 908);
			this.mEditTabPage.ResumeLayout(false);
			this.mEditTabPage.PerformLayout();
			this.mTablePanel.ResumeLayout(false);
			this.mCountTableLayoutPanel.ResumeLayout(false);
			this.mCountTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mTableViewPopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSeparator1Control)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mDynamicAndStreamImagePictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mStateImagePictureBox)).EndInit();
			this.mExecutionTabPage.ResumeLayout(false);
			this.mExecutionTabPage.PerformLayout();
			this.mExecutionTablePanel.ResumeLayout(false);
			this.mSocketAndCountTableLayoutPanel.ResumeLayout(false);
			this.mSocketAndCountTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionViewPopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSeparator1ControlExecutionView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mStreamImagePictureBoxExecutionView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mTestVectorViewsTabControl)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Owns the popup menus, the hide timer and the button tooltip created with it, and is
		/// disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TSLabel mNumberOfLoopsLabel;
		private TSLabel mNumberOfLoopsCountLabel;
		private System.Windows.Forms.PictureBox mStateImagePictureBox;
		private TSButton mRefreshButton;
		private TSButtonToolTip mButtonToolTip;
		private System.Windows.Forms.ProgressBar mGeneratedTestVectorsProgressBar;
		private System.Windows.Forms.TableLayoutPanel mCountTableLayoutPanel;
		private System.Windows.Forms.PictureBox mDynamicAndStreamImagePictureBox;
		private DevExpress.XtraEditors.SeparatorControl mSeparator1Control;
		private DevExpress.XtraEditors.DropDownButton mToggleShowTestVectorsValueSummaryDropDownButton;
		private DevExpress.XtraBars.PopupMenu mTableViewPopupMenu;
		private TSLabel mNumberOfHiddenLoopsCountLabel;
		private TSLabel mNumberOfHiddenLoopsLabel;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl mTestVectorViewsTabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl mEditTabPage;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl mExecutionTabPage;
		private System.Windows.Forms.Panel mTablePanel;
		/// <summary>
		/// Edit-tab grid bound to mEditViewDataValues; it shares mTablePanel with the value summary
		/// table, and only one of the two is visible at a time.
		/// </summary>
		private SweepLoopTestVectorsTable mSweepLoopTestVectorsTable;
		private SweepLoopValueSummaryTable mSweepLoopValueSummaryTable;
		private System.Windows.Forms.Panel mExecutionTablePanel;
		/// <summary>
		/// Execution-tab grid; its data source is swapped to the selected execution's rows.
		/// </summary>
		private SweepLoopTestVectorsTable mSweepExecutionTestVectorTable;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage mUltraTabSharedControlsPage;
		private DevExpress.XtraEditors.DropDownButton mExecutionViewDropDownButton;
		private DevExpress.XtraBars.PopupMenu mExecutionViewPopupMenu;
		private TSButton mExportToCSVButtonEditView;
		private TSButton mExportToCSVButtonExecutionView;
		private System.Windows.Forms.TableLayoutPanel mSocketAndCountTableLayoutPanel;
		private System.Windows.Forms.PictureBox mStreamImagePictureBoxExecutionView;
		private TSLabel mNumberOfLoopsLabelExecutionView;
		private TSLabel mNumberOfLoopsCountLabelExecutionView;
		private DevExpress.XtraEditors.SeparatorControl mSeparator1ControlExecutionView;
		private TSLabel mNumberOfDisabledLoopsCountLabel;
		private TSLabel mNumberOfDisabledLoopsLabel;
	}
}
