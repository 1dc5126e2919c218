/*
 * Binds five step properties to their editors and keeps exactly one of the two path editors on
 * screen: the file browser or the path expression. The constructor builds the controls through
 * InitializeComponent, which also wires the check box's CheckedChanged to UpdateEnabled.
 * Initialize later binds the properties, sets up the browser's file dialog and calls UpdateEnabled
 * once, so the visible editor matches the loaded check state. The two path bindings also carry
 * conditions that read the selected steps' SpecifyPathByExpr value through SpecifyPathByExpr().
 */
using System;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Settings of the step that opens a CSV file as an input record stream: the file, given by
	/// browsing or by expression, the expression receiving the stream and the tag. Built like
	/// NewCsvFileOutputRecordStreamUserControl.
	/// </summary>
	public class NewCsvFileInputRecordStreamUserControl : SeqEditUserControl
	{
		/// <summary>
		/// Property names passed to SetupPropertyControl in Initialize, one per bound editor.
		/// </summary>
		private const string STEP_PROP_SPECIFY_PATH_BY_EXPR = "SpecifyPathByExpr";
		private const string STEP_PROP_CSV_PATH = "CsvFilePath";
		private const string STEP_PROP_CSV_PATH_EXPR = "CsvFilePathExpr";
		private const string STEP_PROP_INPUT_RECORD_STREAM_EXPR = "InputRecordStreamExpr";
		private const string STEP_PROP_TAG_EXPR = "TagExpr";

		public NewCsvFileInputRecordStreamUserControl()
			: base("NEW_CSV_FILE_INPUT_RECORD_STREAM_STEP_TYPE")
		{
			InitializeComponent();
		}

		public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			// Runs before the bindings below, which use StepSettingsPanel, Engine and Translator.
			base.Initialize(stepSettingsPanel);

			this.SetupPropertyControl(mSpecifyPathByExprCheckBox, STEP_PROP_SPECIFY_PATH_BY_EXPR, null);
			// The condition holds only when the steps' value is exactly false. A null from mixed
			// or missing values fails both this condition and the next one.
			this.SetupPropertyControl(mCsvPathCtrl, STEP_PROP_CSV_PATH, new PropertyLocationTable.BoolDelegate(selectedSteps => SpecifyPathByExpr() == false));
			this.SetupPropertyControl(mCsvFilePathExprEdit, STEP_PROP_CSV_PATH_EXPR, new PropertyLocationTable.BoolDelegate(selectedSteps => SpecifyPathByExpr() == true));
			this.SetupPropertyControl(mInputRecordStreamExprEdit, STEP_PROP_INPUT_RECORD_STREAM_EXPR, null);
			this.SetupPropertyControl(mTagExprTextBox, STEP_PROP_TAG_EXPR, null);

			// The CSV entry comes first, then all files; DefaultFilterIndex 1 selects the first
			// entry, CSV, since the index counts from 1.
			this.mCsvPathCtrl.FileDialogOptions.Filter = MiscUtil.GetCommonDialogFilterString(this.Engine, MiscUtil.CommonFileDialogFilters.CsvFiles)
				+ MiscUtil.GetCommonDialogFilterString(this.Engine, MiscUtil.CommonFileDialogFilters.AllFiles) + "|";
			this.mCsvPathCtrl.FileDialogOptions.DefaultFilterIndex = 1;
			this.mCsvPathCtrl.IsCommand = false;
			this.mCsvPathCtrl.BrowseButtonToolTip = this.Translator.Translate("FILE_BROWSE");
			this.mCsvPathCtrl.FileDialogOptions.Title = this.Translator.Translate("SELECT_CSV");
			this.mCsvPathCtrl.FileDialogOptions.OKButtonText = this.Translator.Translate("BROWSE_DLG_SELECT_BTN");

			this.UpdateEnabled();
		}

		/// <summary>
		/// Shows the path browser or the path expression, as the check box says.
		/// </summary>
		protected override void UpdateEnabled()
		{
			// An indeterminate check box counts as unchecked, so the browser shows.
			bool specifyPathByExpr = this.mSpecifyPathByExprCheckBox.CheckState == CheckState.Checked;
			this.mCsvPathCtrl.Visible = !specifyPathByExpr;
			this.mCsvFilePathExprEdit.Visible = specifyPathByExpr;
		}

		/// <summary>
		/// The selected steps' path mode; null when the steps disagree or the value is missing.
		/// </summary>
		private bool? SpecifyPathByExpr()
		{
			return this.StepSettingsPanel.SelectedSteps.GetPropertyAccessor(STEP_PROP_SPECIFY_PATH_BY_EXPR).Value as bool?;
		}

		private void mSpecifyPathByExprCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnabled();
		}

		private void InitializeComponent()
		{
			this.mCsvPathLabel = new TSLabel();
			this.mCsvPathCtrl = new PathControl();
			this.mCsvFilePathExprEdit = new TSExprTextBox();
			this.mSpecifyPathByExprCheckBox = new TSCheckBox();
			this.mInputRecordStreamRefLabel = new TSLabel();
			this.mInputRecordStreamExprEdit = new TSExprTextBox();
			this.mTagLabel = new TSLabel();
			this.mTagExprTextBox = new TSExprTextBox();
			this.SuspendLayout();

			this.mCsvPathLabel.Name = "mCsvPathLabel";
			this.mCsvPathLabel.Location = new System.Drawing.Point(3, 10);
			this.mCsvPathLabel.Size = new System.Drawing.Size(91, 13);
			this.mCsvPathLabel.Text = "CSV_FILE_PATH";

			this.mCsvPathCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mCsvPathCtrl.CommandDescription = "EDIT_CSV_PATH";
			this.mCsvPathCtrl.Name = "mCsvPathCtrl";
			this.mCsvPathCtrl.Location = new System.Drawing.Point(197, 7);
			this.mCsvPathCtrl.Size = new System.Drawing.Size(563, 45);
			this.mCsvPathCtrl.UseAbsolutePath = true;

			this.mCsvFilePathExprEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mCsvFilePathExprEdit.CommandDescription = "EDIT_CSV_PATH_EXPR";
			this.mCsvFilePathExprEdit.Name = "mCsvFilePathExprEdit";
			this.mCsvFilePathExprEdit.Location = new System.Drawing.Point(197, 7);
			this.mCsvFilePathExprEdit.Size = new System.Drawing.Size(563, 19);
			this.mCsvFilePathExprEdit.Visible = false;

			this.mSpecifyPathByExprCheckBox.CommandDescription = "CHANGE_SPECIFY_PATH_BY_EXPRESSION";
			this.mSpecifyPathByExprCheckBox.Name = "mSpecifyPathByExprCheckBox";
			this.mSpecifyPathByExprCheckBox.Location = new System.Drawing.Point(6, 35);
			this.mSpecifyPathByExprCheckBox.Size = new System.Drawing.Size(160, 17);
			this.mSpecifyPathByExprCheckBox.Text = "SPECIFY_PATH_BY_EXPR";
			this.mSpecifyPathByExprCheckBox.CheckedChanged += new EventHandler(this.mSpecifyPathByExprCheckBox_CheckedChanged);

			this.mInputRecordStreamRefLabel.Name = "mInputRecordStreamRefLabel";
			this.mInputRecordStreamRefLabel.Location = new System.Drawing.Point(3, 65);
			this.mInputRecordStreamRefLabel.Size = new System.Drawing.Size(180, 13);
			this.mInputRecordStreamRefLabel.Text = "INPUT_RECORD_STREAM_REF";

			this.mInputRecordStreamExprEdit.CommandDescription = "EDIT_INPUT_RECORD_STREAM";
			this.mInputRecordStreamExprEdit.Name = "mInputRecordStreamExprEdit";
			this.mInputRecordStreamExprEdit.Location = new System.Drawing.Point(197, 62);
			this.mInputRecordStreamExprEdit.Size = new System.Drawing.Size(296, 19);

			this.mTagLabel.Name = "mTagLabel";
			this.mTagLabel.Location = new System.Drawing.Point(3, 92);
			this.mTagLabel.Size = new System.Drawing.Size(180, 13);
			this.mTagLabel.Text = "TAG";

			this.mTagExprTextBox.CommandDescription = "EDIT_TAG";
			this.mTagExprTextBox.Name = "mTagExprTextBox";
			this.mTagExprTextBox.Location = new System.Drawing.Point(197, 89);
			this.mTagExprTextBox.Size = new System.Drawing.Size(296, 19);

			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.AddRange(new Control[] { this.mCsvPathLabel, this.mCsvPathCtrl, this.mCsvFilePathExprEdit, this.mSpecifyPathByExprCheckBox,
				this.mInputRecordStreamRefLabel, this.mInputRecordStreamExprEdit, this.mTagLabel, this.mTagExprTextBox });
			this.Name = "NewCsvFileInputRecordStreamUserControl";
			this.Size = new System.Drawing.Size(763, 120);
			this.ResumeLayout(false);
		}

		private TSLabel mCsvPathLabel;
		private PathControl mCsvPathCtrl;
		private TSExprTextBox mCsvFilePathExprEdit;
		private TSCheckBox mSpecifyPathByExprCheckBox;
		private TSLabel mInputRecordStreamRefLabel;
		private TSExprTextBox mInputRecordStreamExprEdit;
		private TSLabel mTagLabel;
		private TSExprTextBox mTagExprTextBox;
	}
}
