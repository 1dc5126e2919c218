/*
 * Provides the step-settings panel for a step type that creates a CSV file output record stream.
 * The constructor builds the child controls through InitializeComponent, which must happen before
 * Initialize uses them. Initialize binds each control to a named step property through
 * SetupPropertyControl, sets up the CSV browse dialog and the file-open-mode choices, then calls
 * UpdateEnabled and assigns translated tooltips. UpdateEnabled shows either the browse-style path
 * control or the path expression edit, depending on the path-by-expression checkbox. It shows the
 * execution attachment controls only while the attach checkbox is checked, and both checkboxes
 * re-run it on CheckedChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;

using Infragistics.Win;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Derives from SeqEditUserControl, which supplies the SetupPropertyControl, Engine, Translator
	/// and StepSettingsPanel members used below.
	/// </summary>
	public class NewCsvFileOutputRecordStreamUserControl : SeqEditUserControl
	{
		#region Step Properties
		/// <summary>
		/// Names of the step properties that Initialize binds, one control per property.
		/// FileIsBrowse and FileIsExpr also read STEP_PROP_SPECIFY_PATH_BY_EXPR directly.
		/// </summary>
		private const String STEP_PROP_SPECIFY_PATH_BY_EXPR = "SpecifyPathByExpr";
		private const String STEP_PROP_CSV_PATH = "CsvFilePath";
		private const String STEP_PROP_CSV_PATH_EXPR = "CsvFilePathExpr";
		private const String STEP_PROP_FILE_OPEN_MODE_EXPR = "FileOpenModeExpr";
		private const String STEP_PROP_AUTO_FLUSH = "AutoFlush";
		private const String STEP_PROP_OUTPUT_RECORD_STREAM_EXPR = "OutputRecordStreamExpr";
		private const String STEP_PROP_TAG_EXPR = "TagExpr";
		private const String STEP_PROP_FIELD_HEADERS = "FieldHeadersExpr";
		private const String STEP_PROP_FIELD_HEADER_MAPPING = "FieldHeaderMappingExpr";
		private const String STEP_PROP_SPECIFY_PROTOTYPE = "SpecifyPrototype";
		private const String STEP_PROP_ATTACH_TO_EXECUTION = "AttachToExecution";
		private const String STEP_PROP_EXECUTION_OUTPUT_RECORD_STREAM_NAME_EXPR = "ExecutionOutputRecordStreamNameExpr";
		private const string STEP_PROP_EXECUTION_OUTPUT_STREAM_EXPR = "ExecutionOutputRecordStreamExpr";
		private const string STEP_PROP_RECORDS_TO_DISPLAY_IN_REPORT_VIEW_EXPR = "RecordsToDisplayInReportViewExpr";
		private const string STEP_PROP_SET_ACTIVE_REPORT = "SetActiveReport";
		#endregion

		/// <summary>
		/// The string key is passed to the base constructor as given; every field control is
		/// created by InitializeComponent here.
		/// </summary>
		public NewCsvFileOutputRecordStreamUserControl()
			: base("NEW_CSV_FILE_OUTPUT_RECORD_STREAM_STEP_TYPE")
		{
			InitializeComponent();
		}

		public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			// Base setup runs before any binding here. The two path editors are registered with
			// FileIsBrowse and FileIsExpr, which are opposite tests of the same property, while
			// every other control gets null.
			base.Initialize(stepSettingsPanel);

			// setup the specify path by expression
			this.SetupPropertyControl(mSpecifyPathByExprCheckBox, STEP_PROP_SPECIFY_PATH_BY_EXPR, null);
			// setup the file path 
			this.SetupPropertyControl(mCsvPathCtrl, STEP_PROP_CSV_PATH, new PropertyLocationTable.BoolDelegate(this.FileIsBrowse));
			// setup the file path expression
			this.SetupPropertyControl(mCsvFilePathExprEdit, STEP_PROP_CSV_PATH_EXPR, new PropertyLocationTable.BoolDelegate(this.FileIsExpr));
			// setup the AutoFlush
			this.SetupPropertyControl(mAutoFlushCheckBox, STEP_PROP_AUTO_FLUSH, null);
			// setup the file open mode expression
			this.SetupPropertyControl(mFileOpenModeExprEdit, STEP_PROP_FILE_OPEN_MODE_EXPR, null);
			// setup the output record stream expression
			this.SetupPropertyControl(mOutputRecordStreamExprEdit, STEP_PROP_OUTPUT_RECORD_STREAM_EXPR, null);
			// setup the tag expression
			this.SetupPropertyControl(mTagExprTextBox, STEP_PROP_TAG_EXPR, null);
			// setup the field headers expression
			this.SetupPropertyControl(mFieldHeadersExprEdit, STEP_PROP_FIELD_HEADERS, null);
			// setup the specify prototype expression
			this.SetupPropertyControl(mSpecifyPrototypeCheckBox, STEP_PROP_SPECIFY_PROTOTYPE, null);
			// setup the field header mapping expression
			this.SetupPropertyControl(mColumnHeaderMappingExprEdit, STEP_PROP_FIELD_HEADER_MAPPING, null);
			// setup the attach to execution 
			this.SetupPropertyControl(mAttachToExecutionCheckBox, STEP_PROP_ATTACH_TO_EXECUTION, null);
			// setup the execution output record stream name expression
			this.SetupPropertyControl(mExecutionOutputRecordStreamNameExprEdit, STEP_PROP_EXECUTION_OUTPUT_RECORD_STREAM_NAME_EXPR, null);
			// setup the execution output stream expression
			this.SetupPropertyControl(mExecutionOutputRecordStreamExprEdit, STEP_PROP_EXECUTION_OUTPUT_STREAM_EXPR, null);
			// setup records to display in report view expression
			this.SetupPropertyControl(mRowsToDisplayInReportViewExprEdit, STEP_PROP_RECORDS_TO_DISPLAY_IN_REPORT_VIEW_EXPR, null);
			// setup set the active report
			this.SetupPropertyControl(mSetActiveReportCheckBox, STEP_PROP_SET_ACTIVE_REPORT, null);

			// Joins the CSV filter string and the all-files filter string from MiscUtil, CSV
			// first, and then appends a closing "|".
			string dialogFilter = NationalInstruments.TestStand.TSUtils.MiscUtil.GetCommonDialogFilterString(this.Engine, NationalInstruments.TestStand.TSUtils.MiscUtil.CommonFileDialogFilters.CsvFiles);
			dialogFilter += NationalInstruments.TestStand.TSUtils.MiscUtil.GetCommonDialogFilterString(this.Engine, NationalInstruments.TestStand.TSUtils.MiscUtil.CommonFileDialogFilters.AllFiles);
			dialogFilter += "|";
			this.mCsvPathCtrl.FileDialogOptions.Filter = dialogFilter;
			// Index 1 picks the first filter in the joined string, the CSV one, following the
			// 1-based filter indexing of Windows file dialogs.
			this.mCsvPathCtrl.FileDialogOptions.DefaultFilterIndex = 1;
			this.mCsvPathCtrl.IsCommand = false;
			
			this.mCsvPathCtrl.BrowseButtonToolTip = this.Translator.Translate("FILE_BROWSE");
            this.mCsvPathCtrl.FileDialogOptions.Title = this.Translator.Translate("SELECT_CSV");
			this.mCsvPathCtrl.FileDialogOptions.OKButtonText = this.Translator.Translate("BROWSE_DLG_SELECT_BTN");

			// Each item is inserted at position 0, so the last insert ends up on top. The final
			// order is NoOptions, Truncate, Append, Uniquify.
			this.mFileOpenModeExprEdit.ComboBoxItems.Insert(0, "FileOpenMode_Uniquify", "");
			this.mFileOpenModeExprEdit.ComboBoxItems.Insert(0, "FileOpenMode_Append", "");
			this.mFileOpenModeExprEdit.ComboBoxItems.Insert(0, "FileOpenMode_Truncate", "");
			this.mFileOpenModeExprEdit.ComboBoxItems.Insert(0, "FileOpenMode_NoOptions", "");

			// Run once after binding so that visibility matches the checkbox states at this point.
			// The designer starts with the path expression edit hidden and the browse control
			// shown.
			this.UpdateEnabled();

			//Adding ToolTips to Labels
			mCsvPathLabelToolTip.SetToolTip(this.mCsvPathLabel, this.Translator.Translate("CSV_FILE_PATH_TOOL_TIP"));
			mFileOpenModeLabelToolTip.SetToolTip(this.mFileOpenModeLabel, this.Translator.Translate("FILE_OPEN_MODE_TOOL_TIP"));
			mOutputRecordStreamRefLabelToolTip.SetToolTip(this.mOutputRecordStreamRefLabel, this.Translator.Translate("OUTPUT_RECORD_STREAM_REF_TOOL_TIP"));
			mFieldHeadersLabelToolTip.SetToolTip(this.mFieldHeadersLabel, this.Translator.Translate("FIELD_HEADERS_TOOL_TIP"));
			mSetActiveReportCheckBoxToolTip.SetToolTip(this.mSpecifyPrototypeCheckBox, this.Translator.Translate("SPECIFY_FIELD_TYPES_TOOL_TIP"));
			mTagLabelToolTip.SetToolTip(this.mTagLabel, this.Translator.Translate("TAG_TOOL_TIP"));
			mHeaderMappingLabelToolTip.SetToolTip(this.mHeaderMappingLabel, this.Translator.Translate("HEADER_MAPPING_TOOL_TIP"));
			mAttachToExecutionCheckBoxToolTip.SetToolTip(this.mAttachToExecutionCheckBox, this.Translator.Translate("ATTACH_TO_EXECUTION_TOOL_TIP"));
			mStreamNameLabelToolTip.SetToolTip(this.mStreamNameLabel, this.Translator.Translate("STREAM_NAME_TOOL_TIP"));
			mExecutionOutputRecordStreamLabelToolTip.SetToolTip(this.mExecutionOutputRecordStreamLabel, this.Translator.Translate("EXECUTION_OUTPUT_STREAM_TOOL_TIP"));
			mRecordsIToDisplayInReportViewLabelToolTip.SetToolTip(this.mRecordsIToDisplayInReportViewLabel, this.Translator.Translate("RECORDS_TO_DISPLAY_TOOL_TIP"));
			// The same ToolTip component was given the prototype checkbox text earlier; a ToolTip
			// keeps a separate text for each control, so both texts remain.
			mSetActiveReportCheckBoxToolTip.SetToolTip(this.mSetActiveReportCheckBox, this.Translator.Translate("SET_ACTIVE_REPORT_TOOL_TIP"));
		}

		/// <summary>
		/// Based on the current configuration, enables or disables the different controls.
		/// </summary>
		protected override void UpdateEnabled()
		{
			// Only Checked counts, so an Unchecked or Indeterminate state shows the browse
			// control. Both path editors sit at (197, 7), so exactly one of them is visible.
			bool specifyPathByExpr = this.mSpecifyPathByExprCheckBox.CheckState == CheckState.Checked;

			// if it is not being specified by expression then it must be by browsing
			this.mCsvPathCtrl.Visible = !specifyPathByExpr;
			this.mCsvFilePathExprEdit.Visible = specifyPathByExpr;

			// The stream name, stream and records-to-display editors sit inside this group box,
			// the last one through mReportViewGroupBox, and each is toggled along with it.
			bool attachToExecutionChecked = this.mAttachToExecutionCheckBox.CheckState == CheckState.Checked;
			this.mAttachToExecutionGroupBox.Visible = attachToExecutionChecked;
			this.mExecutionOutputRecordStreamNameExprEdit.Visible = attachToExecutionChecked;
			this.mExecutionOutputRecordStreamExprEdit.Visible = attachToExecutionChecked;
			this.mRowsToDisplayInReportViewExprEdit.Visible = attachToExecutionChecked;
		}

		/// <summary>
		/// Condition for binding mCsvPathCtrl. It reads SpecifyPathByExpr from the panel's current
		/// selection rather than from the argument. A null value gives false here and in
		/// FileIsExpr, and a non-bool value would make the cast throw.
		/// </summary>
		private bool FileIsBrowse(StepCollection selectedSteps)
		{
			object specifyByExpr = this.StepSettingsPanel.SelectedSteps.GetPropertyAccessor(STEP_PROP_SPECIFY_PATH_BY_EXPR).Value;

			return ((specifyByExpr != null) && ((bool)specifyByExpr == false));
		}

		/// <summary>
		/// Mirror of FileIsBrowse: it is true only for a non-null true value, so for any non-null
		/// bool exactly one of the two conditions holds.
		/// </summary>
		private bool FileIsExpr(StepCollection selectedSteps)
		{
			object specifyByExpr = this.StepSettingsPanel.SelectedSteps.GetPropertyAccessor(STEP_PROP_SPECIFY_PATH_BY_EXPR).Value;

			return ((specifyByExpr != null) && ((bool)specifyByExpr == true));
		}

		private void mSpecifyPathByExprCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Wired to CheckedChanged in InitializeComponent, so toggling the checkbox swaps the
			// two path editors at once.
			UpdateEnabled();
		}

		private void mAttachToExecutionCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Shows or hides the execution attachment group as the checkbox changes.
			this.UpdateEnabled();
		}

		protected override void Dispose(bool disposing)
		{
			// Every ToolTip was created with components as its container, so disposing it releases
			// them. Child controls are released by the base Control.Dispose.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewCsvFileOutputRecordStreamUserControl));
			this.mCsvPathLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mFileOpenModeLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mOutputRecordStreamRefLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mFieldHeadersLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mHeaderMappingLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mAttachToExecutionCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mStreamNameLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mExecutionOutputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mRecordsIToDisplayInReportViewLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mSetActiveReportCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mSpecifyFieldTypesCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mTagLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mTagExprTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mTagLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mSpecifyPrototypeCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mAttachToExecutionCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mFileOpenModeExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mAutoFlushCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mHeaderMappingLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mColumnHeaderMappingExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mFieldHeadersLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mFieldHeadersExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mOutputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mCsvFilePathExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mFileOpenModeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mOutputRecordStreamRefLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mAttachToExecutionGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
			this.mReportViewGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
			this.mRowsToDisplayInReportViewExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mRecordsIToDisplayInReportViewLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mSetActiveReportCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mExecutionOutputRecordStreamLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mExecutionOutputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mStreamNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mExecutionOutputRecordStreamNameExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mSpecifyPathByExprCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mCsvPathCtrl = new PathControl();
			this.mCsvPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mKludgeToMakeScrollBarsAppear = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			((System.ComponentModel.ISupportInitialize)(this.mTagExprTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileOpenModeExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mColumnHeaderMappingExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mFieldHeadersExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mCsvFilePathExprEdit)).BeginInit();
			this.mAttachToExecutionGroupBox.SuspendLayout();
			this.mReportViewGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mRowsToDisplayInReportViewExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionOutputRecordStreamExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionOutputRecordStreamNameExprEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mOutputRecordStreamRefLabelToolTip
			// 
			this.mOutputRecordStreamRefLabelToolTip.AutoPopDelay = 10000;
			this.mOutputRecordStreamRefLabelToolTip.InitialDelay = 500;
			this.mOutputRecordStreamRefLabelToolTip.ReshowDelay = 100;
			// 
			// mFieldHeadersLabelToolTip
			// 
			this.mFieldHeadersLabelToolTip.AutoPopDelay = 10000;
			this.mFieldHeadersLabelToolTip.InitialDelay = 500;
			this.mFieldHeadersLabelToolTip.ReshowDelay = 100;
			// 
			// mStreamNameLabelToolTip
			// 
			this.mStreamNameLabelToolTip.AutoPopDelay = 10000;
			this.mStreamNameLabelToolTip.InitialDelay = 500;
			this.mStreamNameLabelToolTip.ReshowDelay = 100;
			// 
			// mExecutionOutputRecordStreamLabelToolTip
			// 
			this.mExecutionOutputRecordStreamLabelToolTip.AutoPopDelay = 10000;
			this.mExecutionOutputRecordStreamLabelToolTip.InitialDelay = 500;
			this.mExecutionOutputRecordStreamLabelToolTip.ReshowDelay = 100;
			// 
			// mRecordsIToDisplayInReportViewLabelToolTip
			// 
			this.mRecordsIToDisplayInReportViewLabelToolTip.AutoPopDelay = 10000;
			this.mRecordsIToDisplayInReportViewLabelToolTip.InitialDelay = 500;
			this.mRecordsIToDisplayInReportViewLabelToolTip.ReshowDelay = 100;
			// 
			// mSetActiveReportCheckBoxToolTip
			// 
			this.mSetActiveReportCheckBoxToolTip.AutoPopDelay = 10000;
			this.mSetActiveReportCheckBoxToolTip.InitialDelay = 500;
			this.mSetActiveReportCheckBoxToolTip.ReshowDelay = 100;
			// 
			// mTagExprTextBox
			// 
			this.mTagExprTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTagExprTextBox.CommandDescription = "EDIT_TAG";
			this.mTagExprTextBox.DisplayString = "";
			this.mTagExprTextBox.Location = new System.Drawing.Point(563, 89);
			this.mTagExprTextBox.Name = "mTagExprTextBox";
			this.mTagExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mTagExprTextBox.OcxState")));
			this.mTagExprTextBox.Size = new System.Drawing.Size(226, 19);
			this.mTagExprTextBox.TabIndex = 9;
			// 
			// mTagLabel
			// 
			this.mTagLabel.Location = new System.Drawing.Point(509, 92);
			this.mTagLabel.Name = "mTagLabel";
			this.mTagLabel.Size = new System.Drawing.Size(29, 13);
			this.mTagLabel.TabIndex = 8;
			this.mTagLabel.Text = "TAG";
			// 
			// mSpecifyPrototypeCheckBox
			// 
			this.mSpecifyPrototypeCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.mSpecifyPrototypeCheckBox.CommandDescription = "CHANGE_SPECIFY_PROTOTYPE";
			this.mSpecifyPrototypeCheckBox.Location = new System.Drawing.Point(800, 122);
			this.mSpecifyPrototypeCheckBox.Name = "mSpecifyPrototypeCheckBox";
			this.mSpecifyPrototypeCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.mSpecifyPrototypeCheckBox.Size = new System.Drawing.Size(142, 17);
			this.mSpecifyPrototypeCheckBox.TabIndex = 12;
			this.mSpecifyPrototypeCheckBox.Text = "SPECIFY_PROTOTYPE";
			this.mSpecifyPrototypeCheckBox.UseVisualStyleBackColor = true;
			// 
			// mAttachToExecutionCheckBox
			// 
			this.mAttachToExecutionCheckBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mAttachToExecutionCheckBox.CommandDescription = "CHANGE_ATTACH_TO_EXECUTION";
			this.mAttachToExecutionCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.mAttachToExecutionCheckBox.Location = new System.Drawing.Point(8, 174);
			this.mAttachToExecutionCheckBox.Name = "mAttachToExecutionCheckBox";
			this.mAttachToExecutionCheckBox.Size = new System.Drawing.Size(158, 17);
			this.mAttachToExecutionCheckBox.TabIndex = 15;
			this.mAttachToExecutionCheckBox.Text = "ATTACH_TO_EXECUTION";
			this.mAttachToExecutionCheckBox.UseVisualStyleBackColor = false;
			this.mAttachToExecutionCheckBox.CheckedChanged += new System.EventHandler(this.mAttachToExecutionCheckBox_CheckedChanged);
			// 
			// mFileOpenModeExprEdit
			// 
			this.mFileOpenModeExprEdit.CommandDescription = "EDIT_FILE_OPEN_MODE";
			this.mFileOpenModeExprEdit.DisplayString = "";
			this.mFileOpenModeExprEdit.Location = new System.Drawing.Point(197, 60);
			this.mFileOpenModeExprEdit.Name = "mFileOpenModeExprEdit";
			this.mFileOpenModeExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFileOpenModeExprEdit.OcxState")));
			this.mFileOpenModeExprEdit.Size = new System.Drawing.Size(296, 19);
			this.mFileOpenModeExprEdit.TabIndex = 4;
			// 
			// mAutoFlushCheckBox
			// 
			this.mAutoFlushCheckBox.CommandDescription = "CHANGE_AUTO_FLUSH";
			this.mAutoFlushCheckBox.Location = new System.Drawing.Point(508, 62);
			this.mAutoFlushCheckBox.Name = "mAutoFlushCheckBox";
			this.mAutoFlushCheckBox.Size = new System.Drawing.Size(97, 17);
			this.mAutoFlushCheckBox.TabIndex = 5;
			this.mAutoFlushCheckBox.Text = "AUTO_FLUSH";
			this.mAutoFlushCheckBox.UseVisualStyleBackColor = true;
			// 
			// mHeaderMappingLabel
			// 
			this.mHeaderMappingLabel.Location = new System.Drawing.Point(3, 149);
			this.mHeaderMappingLabel.Name = "mHeaderMappingLabel";
			this.mHeaderMappingLabel.Size = new System.Drawing.Size(107, 13);
			this.mHeaderMappingLabel.TabIndex = 13;
			this.mHeaderMappingLabel.Text = "HEADER_MAPPING";
			// 
			// mColumnHeaderMappingExprEdit
			// 
			this.mColumnHeaderMappingExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mColumnHeaderMappingExprEdit.CommandDescription = "EDIT_FIELD_HEADER_MAPPING";
			this.mColumnHeaderMappingExprEdit.Location = new System.Drawing.Point(197, 145);
			this.mColumnHeaderMappingExprEdit.Name = "mColumnHeaderMappingExprEdit";
			this.mColumnHeaderMappingExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mColumnHeaderMappingExprEdit.OcxState")));
			this.mColumnHeaderMappingExprEdit.Size = new System.Drawing.Size(592, 19);
			this.mColumnHeaderMappingExprEdit.TabIndex = 14;
			// 
			// mFieldHeadersLabel
			// 
			this.mFieldHeadersLabel.Location = new System.Drawing.Point(3, 122);
			this.mFieldHeadersLabel.Name = "mFieldHeadersLabel";
			this.mFieldHeadersLabel.Size = new System.Drawing.Size(95, 13);
			this.mFieldHeadersLabel.TabIndex = 10;
			this.mFieldHeadersLabel.Text = "FIELD_HEADERS";
			// 
			// mFieldHeadersExprEdit
			// 
			this.mFieldHeadersExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mFieldHeadersExprEdit.CommandDescription = "EDIT_FIELD_HEADERS";
			this.mFieldHeadersExprEdit.Location = new System.Drawing.Point(197, 118);
			this.mFieldHeadersExprEdit.Name = "mFieldHeadersExprEdit";
			this.mFieldHeadersExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFieldHeadersExprEdit.OcxState")));
			this.mFieldHeadersExprEdit.Size = new System.Drawing.Size(592, 19);
			this.mFieldHeadersExprEdit.TabIndex = 11;
			// 
			// mOutputRecordStreamExprEdit
			// 
			this.mOutputRecordStreamExprEdit.CommandDescription = "EDIT_OUTPUT_RECORD_STREAM";
			this.mOutputRecordStreamExprEdit.Location = new System.Drawing.Point(197, 89);
			this.mOutputRecordStreamExprEdit.Name = "mOutputRecordStreamExprEdit";
			this.mOutputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputRecordStreamExprEdit.OcxState")));
			this.mOutputRecordStreamExprEdit.Size = new System.Drawing.Size(296, 19);
			this.mOutputRecordStreamExprEdit.TabIndex = 7;
			// 
			// mCsvFilePathExprEdit
			// 
			this.mCsvFilePathExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mCsvFilePathExprEdit.CommandDescription = "EDIT_CSV_PATH_EXPR";
			this.mCsvFilePathExprEdit.Location = new System.Drawing.Point(197, 7);
			this.mCsvFilePathExprEdit.Name = "mCsvFilePathExprEdit";
			this.mCsvFilePathExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mCsvFilePathExprEdit.OcxState")));
			this.mCsvFilePathExprEdit.Size = new System.Drawing.Size(763, 19);
			this.mCsvFilePathExprEdit.TabIndex = 2;
			this.mCsvFilePathExprEdit.Visible = false;
			// 
			// mFileOpenModeLabel
			// 
			this.mFileOpenModeLabel.Location = new System.Drawing.Point(3, 66);
			this.mFileOpenModeLabel.Name = "mFileOpenModeLabel";
			this.mFileOpenModeLabel.Size = new System.Drawing.Size(103, 13);
			this.mFileOpenModeLabel.TabIndex = 3;
			this.mFileOpenModeLabel.Text = "FILE_OPEN_MODE";
			// 
			// mOutputRecordStreamRefLabel
			// 
			this.mOutputRecordStreamRefLabel.Location = new System.Drawing.Point(3, 93);
			this.mOutputRecordStreamRefLabel.Name = "mOutputRecordStreamRefLabel";
			this.mOutputRecordStreamRefLabel.Size = new System.Drawing.Size(155, 13);
			this.mOutputRecordStreamRefLabel.TabIndex = 6;
			this.mOutputRecordStreamRefLabel.Text = "OUTPUT_RECORD_STREAM";
			// 
			// mAttachToExecutionGroupBox
			// 
			this.mAttachToExecutionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mAttachToExecutionGroupBox.Controls.Add(this.mReportViewGroupBox);
			this.mAttachToExecutionGroupBox.Controls.Add(this.mExecutionOutputRecordStreamLabel);
			this.mAttachToExecutionGroupBox.Controls.Add(this.mExecutionOutputRecordStreamExprEdit);
			this.mAttachToExecutionGroupBox.Controls.Add(this.mStreamNameLabel);
			this.mAttachToExecutionGroupBox.Controls.Add(this.mExecutionOutputRecordStreamNameExprEdit);
			this.mAttachToExecutionGroupBox.Location = new System.Drawing.Point(6, 178);
			this.mAttachToExecutionGroupBox.Name = "mAttachToExecutionGroupBox";
			this.mAttachToExecutionGroupBox.Size = new System.Drawing.Size(954, 110);
			this.mAttachToExecutionGroupBox.TabIndex = 16;
			this.mAttachToExecutionGroupBox.TabStop = false;
			// 
			// mReportViewGroupBox
			// 
			this.mReportViewGroupBox.Controls.Add(this.mRowsToDisplayInReportViewExprEdit);
			this.mReportViewGroupBox.Controls.Add(this.mRecordsIToDisplayInReportViewLabel);
			this.mReportViewGroupBox.Controls.Add(this.mSetActiveReportCheckBox);
			this.mReportViewGroupBox.Location = new System.Drawing.Point(14, 47);
			this.mReportViewGroupBox.Name = "mReportViewGroupBox";
			this.mReportViewGroupBox.Size = new System.Drawing.Size(634, 56);
			this.mReportViewGroupBox.TabIndex = 5;
			this.mReportViewGroupBox.TabStop = false;
			this.mReportViewGroupBox.Text = "REPORT_VIEW";
			// 
			// mRowsToDisplayInReportViewExprEdit
			// 
			this.mRowsToDisplayInReportViewExprEdit.CommandDescription = "EDIT_RECORDS_TO_DISPLAY_IN_REPORT_VIEW";
			this.mRowsToDisplayInReportViewExprEdit.Location = new System.Drawing.Point(144, 20);
			this.mRowsToDisplayInReportViewExprEdit.Name = "mRowsToDisplayInReportViewExprEdit";
			this.mRowsToDisplayInReportViewExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mRowsToDisplayInReportViewExprEdit.OcxState")));
			this.mRowsToDisplayInReportViewExprEdit.Size = new System.Drawing.Size(302, 19);
			this.mRowsToDisplayInReportViewExprEdit.TabIndex = 1;
			// 
			// mRecordsIToDisplayInReportViewLabel
			// 
			this.mRecordsIToDisplayInReportViewLabel.Location = new System.Drawing.Point(6, 22);
			this.mRecordsIToDisplayInReportViewLabel.Name = "mRecordsIToDisplayInReportViewLabel";
			this.mRecordsIToDisplayInReportViewLabel.Size = new System.Drawing.Size(132, 13);
			this.mRecordsIToDisplayInReportViewLabel.TabIndex = 0;
			this.mRecordsIToDisplayInReportViewLabel.Text = "RECORDS_TO_DISPLAY";
			// 
			// mSetActiveReportCheckBox
			// 
			this.mSetActiveReportCheckBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mSetActiveReportCheckBox.CommandDescription = "CHANGE_SET_ACTIVE_REPORT";
			this.mSetActiveReportCheckBox.Location = new System.Drawing.Point(469, 21);
			this.mSetActiveReportCheckBox.Name = "mSetActiveReportCheckBox";
			this.mSetActiveReportCheckBox.Size = new System.Drawing.Size(142, 17);
			this.mSetActiveReportCheckBox.TabIndex = 2;
			this.mSetActiveReportCheckBox.Text = "SET_ACTIVE_REPORT";
			this.mSetActiveReportCheckBox.UseVisualStyleBackColor = false;
			// 
			// mExecutionOutputRecordStreamLabel
			// 
			this.mExecutionOutputRecordStreamLabel.Location = new System.Drawing.Point(438, 23);
			this.mExecutionOutputRecordStreamLabel.Name = "mExecutionOutputRecordStreamLabel";
			this.mExecutionOutputRecordStreamLabel.Size = new System.Drawing.Size(120, 13);
			this.mExecutionOutputRecordStreamLabel.TabIndex = 3;
			this.mExecutionOutputRecordStreamLabel.Text = "EXECUTION_STREAM";
			// 
			// mExecutionOutputRecordStreamExprEdit
			// 
			this.mExecutionOutputRecordStreamExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mExecutionOutputRecordStreamExprEdit.CommandDescription = "EDIT_EXECUTION_STREAM";
			this.mExecutionOutputRecordStreamExprEdit.Location = new System.Drawing.Point(621, 19);
			this.mExecutionOutputRecordStreamExprEdit.Name = "mExecutionOutputRecordStreamExprEdit";
			this.mExecutionOutputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mExecutionOutputRecordStreamExprEdit.OcxState")));
			this.mExecutionOutputRecordStreamExprEdit.Size = new System.Drawing.Size(327, 19);
			this.mExecutionOutputRecordStreamExprEdit.TabIndex = 4;
			// 
			// mStreamNameLabel
			// 
			this.mStreamNameLabel.Location = new System.Drawing.Point(6, 23);
			this.mStreamNameLabel.Name = "mStreamNameLabel";
			this.mStreamNameLabel.Size = new System.Drawing.Size(89, 13);
			this.mStreamNameLabel.TabIndex = 1;
			this.mStreamNameLabel.Text = "STREAM_NAME";
			// 
			// mExecutionOutputRecordStreamNameExprEdit
			// 
			this.mExecutionOutputRecordStreamNameExprEdit.CommandDescription = "EDIT_STREAM_NAME";
			this.mExecutionOutputRecordStreamNameExprEdit.Location = new System.Drawing.Point(142, 19);
			this.mExecutionOutputRecordStreamNameExprEdit.Name = "mExecutionOutputRecordStreamNameExprEdit";
			this.mExecutionOutputRecordStreamNameExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mExecutionOutputRecordStreamNameExprEdit.OcxState")));
			this.mExecutionOutputRecordStreamNameExprEdit.Size = new System.Drawing.Size(290, 19);
			this.mExecutionOutputRecordStreamNameExprEdit.TabIndex = 2;
			// 
			// mSpecifyPathByExprCheckBox
			// 
			this.mSpecifyPathByExprCheckBox.CommandDescription = "CHANGE_SPECIFY_PATH_BY_EXPRESSION";
			this.mSpecifyPathByExprCheckBox.Location = new System.Drawing.Point(6, 35);
			this.mSpecifyPathByExprCheckBox.Name = "mSpecifyPathByExprCheckBox";
			this.mSpecifyPathByExprCheckBox.Size = new System.Drawing.Size(160, 17);
			this.mSpecifyPathByExprCheckBox.TabIndex = 1;
			this.mSpecifyPathByExprCheckBox.Text = "SPECIFY_PATH_BY_EXPR";
			this.mSpecifyPathByExprCheckBox.UseVisualStyleBackColor = true;
			this.mSpecifyPathByExprCheckBox.CheckedChanged += new System.EventHandler(this.mSpecifyPathByExprCheckBox_CheckedChanged);
			// 
			// mCsvPathCtrl
			// 
			this.mCsvPathCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mCsvPathCtrl.BackColor = System.Drawing.Color.Transparent;
			this.mCsvPathCtrl.CommandDescription = "EDIT_CSV_PATH";
			this.mCsvPathCtrl.EnableErrorProvider = true;
			this.mCsvPathCtrl.HighlightNonDefaultValues = false;
			this.mCsvPathCtrl.Location = new System.Drawing.Point(197, 7);
			this.mCsvPathCtrl.MRULookupString = "";
			this.mCsvPathCtrl.Name = "mCsvPathCtrl";
			this.mCsvPathCtrl.RelativePath = "";
			this.mCsvPathCtrl.Size = new System.Drawing.Size(763, 45);
			this.mCsvPathCtrl.TabIndex = 2;
			this.mCsvPathCtrl.UseAbsolutePath = true;
			this.mCsvPathCtrl.UseProcessModelMRUList = false;
			// 
			// mCsvPathLabel
			// 
			this.mCsvPathLabel.Location = new System.Drawing.Point(3, 10);
			this.mCsvPathLabel.Name = "mCsvPathLabel";
			this.mCsvPathLabel.Size = new System.Drawing.Size(91, 13);
			this.mCsvPathLabel.TabIndex = 0;
			this.mCsvPathLabel.Text = "CSV_FILE_PATH";
			// 
			// mKludgeToMakeScrollBarsAppear
			// 
			this.mKludgeToMakeScrollBarsAppear.Location = new System.Drawing.Point(942, 66);
			this.mKludgeToMakeScrollBarsAppear.Name = "mKludgeToMakeScrollBarsAppear";
			this.mKludgeToMakeScrollBarsAppear.Size = new System.Drawing.Size(0, 13);
			this.mKludgeToMakeScrollBarsAppear.TabIndex = 17;
			// 
			// NewCsvFileOutputRecordStreamUserControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.mKludgeToMakeScrollBarsAppear);
			this.Controls.Add(this.mTagExprTextBox);
			this.Controls.Add(this.mTagLabel);
			this.Controls.Add(this.mSpecifyPrototypeCheckBox);
			this.Controls.Add(this.mAttachToExecutionCheckBox);
			this.Controls.Add(this.mFileOpenModeExprEdit);
			this.Controls.Add(this.mAutoFlushCheckBox);
			this.Controls.Add(this.mHeaderMappingLabel);
			this.Controls.Add(this.mColumnHeaderMappingExprEdit);
			this.Controls.Add(this.mFieldHeadersLabel);
			this.Controls.Add(this.mFieldHeadersExprEdit);
			this.Controls.Add(this.mOutputRecordStreamExprEdit);
			this.Controls.Add(this.mCsvFilePathExprEdit);
			this.Controls.Add(this.mFileOpenModeLabel);
			this.Controls.Add(this.mOutputRecordStreamRefLabel);
			this.Controls.Add(this.mAttachToExecutionGroupBox);
			this.Controls.Add(this.mSpecifyPathByExprCheckBox);
			this.Controls.Add(this.mCsvPathCtrl);
			this.Controls.Add(this.mCsvPathLabel);
			this.Name = "NewCsvFileOutputRecordStreamUserControl";
			this.Size = new System.Drawing.Size(963, 288);
			((System.ComponentModel.ISupportInitialize)(this.mTagExprTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFileOpenModeExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mColumnHeaderMappingExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mFieldHeadersExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mCsvFilePathExprEdit)).EndInit();
			this.mAttachToExecutionGroupBox.ResumeLayout(false);
			this.mAttachToExecutionGroupBox.PerformLayout();
			this.mReportViewGroupBox.ResumeLayout(false);
			this.mReportViewGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mRowsToDisplayInReportViewExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionOutputRecordStreamExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mExecutionOutputRecordStreamNameExprEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region controls

		/// <summary>
		/// Designer-created editors; Initialize binds each expression edit and checkbox in this
		/// group to its step property.
		/// </summary>
		private TSExprTextBox mFileOpenModeExprEdit;
		private TSCheckBox mAutoFlushCheckBox;
		private TSLabel mHeaderMappingLabel;
		private TSExprTextBox mColumnHeaderMappingExprEdit;
		private TSLabel mFieldHeadersLabel;
		private TSExprTextBox mFieldHeadersExprEdit;
		private TSExprTextBox mOutputRecordStreamExprEdit;
		private TSExprTextBox mCsvFilePathExprEdit;
		private TSGroupBox mReportViewGroupBox;
		private TSExprTextBox mRowsToDisplayInReportViewExprEdit;
		private TSLabel mRecordsIToDisplayInReportViewLabel;
		private TSCheckBox mSetActiveReportCheckBox;
		private TSLabel mFileOpenModeLabel;
		private TSLabel mOutputRecordStreamRefLabel;
		private TSLabel mExecutionOutputRecordStreamLabel;
		private TSExprTextBox mExecutionOutputRecordStreamExprEdit;
		/// <summary>
		/// Parent of the execution stream editors and of mReportViewGroupBox. UpdateEnabled hides
		/// it unless mAttachToExecutionCheckBox is checked.
		/// </summary>
		private TSGroupBox mAttachToExecutionGroupBox;
		private TSCheckBox mAttachToExecutionCheckBox;
		private TSLabel mStreamNameLabel;
		private TSExprTextBox mExecutionOutputRecordStreamNameExprEdit;
	
		#endregion
		private TSCheckBox mSpecifyPathByExprCheckBox;
		/// <summary>
		/// Browse-style path editor that shares its location with mCsvFilePathExprEdit; Initialize
		/// sets its filter, title, tooltip and OK button text.
		/// </summary>
		private PathControl mCsvPathCtrl;
		private TSLabel mCsvPathLabel;
		/// <summary>
		/// Each ToolTip is created inside the components container, and its translated text is
		/// assigned in Initialize.
		/// </summary>
		private ToolTip mCsvPathLabelToolTip;
		private ToolTip mFileOpenModeLabelToolTip;
		private ToolTip mOutputRecordStreamRefLabelToolTip;
		private ToolTip mFieldHeadersLabelToolTip;
		private ToolTip mHeaderMappingLabelToolTip;
		private ToolTip mAttachToExecutionCheckBoxToolTip;
		private ToolTip mStreamNameLabelToolTip;
		private ToolTip mExecutionOutputRecordStreamLabelToolTip;
		private ToolTip mRecordsIToDisplayInReportViewLabelToolTip;
		private ToolTip mSetActiveReportCheckBoxToolTip;
        private TSCheckBox mSpecifyPrototypeCheckBox;
        private ToolTip mSpecifyFieldTypesCheckBoxToolTip;
		private TSLabel mTagLabel;
		private TSExprTextBox mTagExprTextBox;
		private ToolTip mTagLabelToolTip;
		private TSLabel mKludgeToMakeScrollBarsAppear;
    }
}
