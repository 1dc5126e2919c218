/*
 * Edits a stream loop step's settings by binding each expression box and check box to a named step
 * property in Initialize. After binding, Initialize runs UpdateEnabled once to match the output
 * controls to the current check-box state, then attaches translated tooltips. UpdateEnabled is run
 * again whenever the Enable Output or Use Input Record check box changes. Initialize must follow
 * the constructor, because the constructor's InitializeComponent call creates every control that
 * Initialize uses.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides a property user control for a stream loop step.
	/// </summary>
	public class StreamLoopUserControl : SeqEditUserControl
	{
		const string STEP_PROP_ITERATION_EXPR = "IterationExpr";

		/// <summary>
		/// The dotted paths address sub-properties under the Input and Output containers, and each
		/// one is bound to a single control in Initialize.
		/// </summary>
		const string STEP_PROP_INPUT = "Input";
		const string STEP_PROP_INPUT_STREAM_EXPR = "Input.StreamExpr";
		const string STEP_PROP_INPUT_RECORD_EXPR = "Input.RecordExpr";
		const string STEP_PROP_INPUT_FIELD_MAPPING_EXPR = "Input.FieldMappingExpr";
		const string STEP_PROP_INPUT_AUTO_CLOSE = "Input.AutoClose";

		const string STEP_PROP_OUTPUT = "Output";
		const string STEP_PROP_OUTPUT_ENABLED = "Output.Enabled";
		const string STEP_PROP_OUTPUT_STREAM_EXPR = "Output.StreamExpr";
		const string STEP_PROP_OUTPUT_RECORD_EXPR = "Output.RecordExpr";
		const string STEP_PROP_OUTPUT_FIELD_MAPPING_EXPR = "Output.FieldMappingExpr";
		const string STEP_PROP_OUTPUT_AUTO_CLOSE = "Output.AutoClose";
		const string STEP_PROP_OUTPUT_USE_INPUT_RECORD_FOR_OUTPUT = "Output.UseInputRecordForOutput";

		/// <summary>
		/// Initializes a new instance of the StreamLoopUserControl class.
		/// </summary>
		public StreamLoopUserControl() : base("STREAM_LOOP_STEP_TYPE")
		{
			// This creates every child control and wires the CheckedChanged handlers, so it has to
			// finish before Initialize dereferences any of those fields.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes the StreamLoopUserControl with a reference to the StepSettingsPanel.
		/// </summary>
		/// <param name="stepSettingsPanel">
		/// Provides a reference to the StepSettingsPanel containing this user control.
		/// </param>
		public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			// Base setup runs first. The Translator used for the tooltips below is a base-class
			// member.
			base.Initialize(stepSettingsPanel);

			// Each call pairs one control with one property path, so there are eleven bindings for
			// eleven controls.
			SetupPropertyControl(mInputRecordStreamExprEdit, STEP_PROP_INPUT_STREAM_EXPR);
			SetupPropertyControl(mInputRecordExprEdit, STEP_PROP_INPUT_RECORD_EXPR);
			SetupPropertyControl(mInputFieldMappingExprEdit, STEP_PROP_INPUT_FIELD_MAPPING_EXPR);
			SetupPropertyControl(mAutoCloseInputCheckBox, STEP_PROP_INPUT_AUTO_CLOSE);
			SetupPropertyControl(mIterationExprEdit, STEP_PROP_ITERATION_EXPR);
			SetupPropertyControl(mEnableOutputCheckBox, STEP_PROP_OUTPUT_ENABLED);
			SetupPropertyControl(mOutputRecordStreamExprEdit, STEP_PROP_OUTPUT_STREAM_EXPR);
			SetupPropertyControl(mOutputRecordExprEdit, STEP_PROP_OUTPUT_RECORD_EXPR);
			SetupPropertyControl(mOutputFieldMappingExprEdit, STEP_PROP_OUTPUT_FIELD_MAPPING_EXPR);
			SetupPropertyControl(mAutoCloseOutputCheckBox, STEP_PROP_OUTPUT_AUTO_CLOSE);
			SetupPropertyControl(mUseInputRecordCheckBox, STEP_PROP_OUTPUT_USE_INPUT_RECORD_FOR_OUTPUT);

			// This sets the enabled state of the output section from the check boxes' current
			// state before the user can interact with it.
			UpdateEnabled();
			#region Setup Tooltips
			// The designer sets only the tooltip delays, and the text comes from translating a
			// resource key here.
			this.mInputRecordStreamLabelToolTip.SetToolTip(this.mInputRecordStreamLabel, this.Translator.Translate("INPUT_RECORD_STREAM_TOOL_TIP"));
			this.mAutoCloseInputCheckBoxToolTip.SetToolTip(this.mAutoCloseInputCheckBox, this.Translator.Translate("AUTO_CLOSE_INPUT_TOOL_TIP"));
			this.mInputRecordLabelToolTip.SetToolTip(this.mInputRecordLabel, this.Translator.Translate("INPUT_RECORD_TOOL_TIP"));
			this.mInputFieldMappingLabelToolTip.SetToolTip(this.mInputFieldMappingLabel, this.Translator.Translate("INPUT_FIELD_MAPPING_TOOL_TIP"));
			this.mIterationLabelToolTip.SetToolTip(this.mIterationLabel, this.Translator.Translate("ITERATION_TOOL_TIP"));

			this.mEnableOutputCheckBoxToolTip.SetToolTip(this.mEnableOutputCheckBox, this.Translator.Translate("ENABLE_OUTPUT_TOOL_TIP"));
			this.mOutputRecordStreamLabelToolTip.SetToolTip(this.mOutputRecordStreamLabel, this.Translator.Translate("OUTPUT_RECORD_STREAM_TOOL_TIP"));
			this.mAutoCloseOutputCheckBoxToolTip.SetToolTip(this.mAutoCloseOutputCheckBox, this.Translator.Translate("AUTO_CLOSE_OUTPUT_TOOL_TIP"));
			this.mOutputRecordLabelToolTip.SetToolTip(this.mOutputRecordLabel, this.Translator.Translate("OUTPUT_RECORD_TOOL_TIP"));
			this.mOutputFieldMappingLabelToolTip.SetToolTip(this.mOutputFieldMappingLabel, this.Translator.Translate("OUTPUT_FIELD_MAPPING_TOOL_TIP"));
			this.mUseInputRecordCheckBoxToolTip.SetToolTip(this.mUseInputRecordCheckBox, this.Translator.Translate("USE_INPUT_RECORD_TOOL_TIP"));
			#endregion
		}

		/// <summary>
		/// Any CheckState other than Checked, including Indeterminate, counts as off. For example,
		/// with Enable Output off, the group box and all three output editors are disabled whatever
		/// Use Input Record says. With Enable Output on and Use Input Record on, only the output
		/// record editor stays disabled. Disabling the group box also disables the check boxes
		/// inside it, which are not set individually here.
		/// </summary>
		protected override void UpdateEnabled()
		{
			var outputEnabled = mEnableOutputCheckBox.CheckState == CheckState.Checked;
			mOutputGroupBox.Enabled = outputEnabled;
			mOutputRecordStreamExprEdit.Enabled = outputEnabled;
			mOutputRecordExprEdit.Enabled = outputEnabled;
			mOutputFieldMappingExprEdit.Enabled = outputEnabled;
			if (outputEnabled)
			{
				// Use Input Record is read only when output is enabled, so it cannot re-enable the
				// record editor while output is off.
				bool useInputRecord = mUseInputRecordCheckBox.CheckState == CheckState.Checked;
				mOutputRecordExprEdit.Enabled = !useInputRecord;
			}
		}

		/// <summary>
		/// This handler is wired in InitializeComponent and recomputes the whole enabled state
		/// instead of toggling a single control.
		/// </summary>
		private void mUseInputRecordCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnabled();
		}

		/// <summary>
		/// This handler is wired in InitializeComponent in the same way, so every output editor
		/// follows this check box.
		/// </summary>
		private void mEnableOutputCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnabled();
		}

		/// <summary>
		/// Disposing components releases the ToolTip objects registered with it in
		/// InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer Generated Code
		/// <summary>
		/// This container owns the eleven ToolTip instances created in InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private TSExprTextBox mInputRecordStreamExprEdit;
		private TSLabel mInputRecordStreamLabel;
		private TSCheckBox mAutoCloseInputCheckBox;
		private TSLabel mInputRecordLabel;
		private TSExprTextBox mInputRecordExprEdit;
		private TSExprTextBox mInputFieldMappingExprEdit;
		private TSLabel mInputFieldMappingLabel;
		private TSGroupBox mInputGroupBox;
		private TSCheckBox mEnableOutputCheckBox;
		private TSGroupBox mOutputGroupBox;
		private TSCheckBox mUseInputRecordCheckBox;
		private TSLabel mOutputRecordStreamLabel;
		private TSExprTextBox mOutputFieldMappingExprEdit;
		private TSExprTextBox mOutputRecordStreamExprEdit;
		private TSLabel mOutputFieldMappingLabel;
		private TSCheckBox mAutoCloseOutputCheckBox;
		private TSExprTextBox mOutputRecordExprEdit;
		private TSLabel mOutputRecordLabel;
		private TSLabel mIterationLabel;
		private TSExprTextBox mIterationExprEdit;
		private ToolTip mInputRecordStreamLabelToolTip;
		private ToolTip mInputRecordLabelToolTip;
		private ToolTip mInputFieldMappingLabelToolTip;
		private ToolTip mIterationLabelToolTip;
		private ToolTip mAutoCloseInputCheckBoxToolTip;
		private ToolTip mEnableOutputCheckBoxToolTip;
		private ToolTip mOutputRecordStreamLabelToolTip;
		private ToolTip mOutputRecordLabelToolTip;
		private ToolTip mOutputFieldMappingLabelToolTip;
		private ToolTip mAutoCloseOutputCheckBoxToolTip;
		private ToolTip mUseInputRecordCheckBoxToolTip;

		/// <summary>
		/// Expression boxes restore their ActiveX state from the resource file through OcxState,
		/// and BeginInit/EndInit brackets their setup. Layout stays suspended until every control
		/// has been added.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StreamLoopUserControl));
			this.mEnableOutputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mOutputGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
			this.mUseInputRecordCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mOutputRecordStreamLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mOutputFieldMappingExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mOutputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mOutputFieldMappingLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mAutoCloseOutputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mOutputRecordExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mOutputRecordLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mInputGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
			this.mIterationExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mIterationLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mInputRecordStreamLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mInputFieldMappingExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mInputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mInputFieldMappingLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mAutoCloseInputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mInputRecordExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mInputRecordLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mInputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mInputRecordLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mInputFieldMappingLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mIterationLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mAutoCloseInputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mEnableOutputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mOutputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mOutputRecordLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mOutputFieldMappingLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mAutoCloseOutputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mUseInputRecordCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mOutputGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mOutputFieldMappingExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordExprEdit)).BeginInit();
			this.mInputGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputFieldMappingExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputRecordStreamExprEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputRecordExprEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mEnableOutputCheckBox
			// 
			this.mEnableOutputCheckBox.CommandDescription = "CHANGE_ENABLE_OUTPUT";
			this.mEnableOutputCheckBox.Location = new System.Drawing.Point(12, 141);
			this.mEnableOutputCheckBox.Name = "mEnableOutputCheckBox";
			this.mEnableOutputCheckBox.Size = new System.Drawing.Size(119, 17);
			this.mEnableOutputCheckBox.TabIndex = 1;
			this.mEnableOutputCheckBox.Text = "ENABLE_OUTPUT";
			this.mEnableOutputCheckBox.UseVisualStyleBackColor = true;
			this.mEnableOutputCheckBox.CheckedChanged += new System.EventHandler(this.mEnableOutputCheckBox_CheckedChanged);
			// 
			// mOutputGroupBox
			// 
			this.mOutputGroupBox.Controls.Add(this.mUseInputRecordCheckBox);
			this.mOutputGroupBox.Controls.Add(this.mOutputRecordStreamLabel);
			this.mOutputGroupBox.Controls.Add(this.mOutputFieldMappingExprEdit);
			this.mOutputGroupBox.Controls.Add(this.mOutputRecordStreamExprEdit);
			this.mOutputGroupBox.Controls.Add(this.mOutputFieldMappingLabel);
			this.mOutputGroupBox.Controls.Add(this.mAutoCloseOutputCheckBox);
			this.mOutputGroupBox.Controls.Add(this.mOutputRecordExprEdit);
			this.mOutputGroupBox.Controls.Add(this.mOutputRecordLabel);
			this.mOutputGroupBox.Location = new System.Drawing.Point(4, 145);
			this.mOutputGroupBox.Name = "mOutputGroupBox";
			this.mOutputGroupBox.Size = new System.Drawing.Size(656, 106);
			this.mOutputGroupBox.TabIndex = 2;
			this.mOutputGroupBox.TabStop = false;
			// 
			// mUseInputRecordCheckBox
			// 
			this.mUseInputRecordCheckBox.CommandDescription = "CHANGE_USE_INPUT_RECORD";
			this.mUseInputRecordCheckBox.Location = new System.Drawing.Point(477, 48);
			this.mUseInputRecordCheckBox.Name = "mUseInputRecordCheckBox";
			this.mUseInputRecordCheckBox.Size = new System.Drawing.Size(139, 17);
			this.mUseInputRecordCheckBox.TabIndex = 5;
			this.mUseInputRecordCheckBox.Text = "USE_INPUT_RECORD";
			this.mUseInputRecordCheckBox.UseVisualStyleBackColor = true;
			this.mUseInputRecordCheckBox.CheckedChanged += new System.EventHandler(this.mUseInputRecordCheckBox_CheckedChanged);
			// 
			// mOutputRecordStreamLabel
			// 
			this.mOutputRecordStreamLabel.Location = new System.Drawing.Point(6, 16);
			this.mOutputRecordStreamLabel.Name = "mOutputRecordStreamLabel";
			this.mOutputRecordStreamLabel.Size = new System.Drawing.Size(155, 13);
			this.mOutputRecordStreamLabel.TabIndex = 0;
			this.mOutputRecordStreamLabel.Text = "OUTPUT_RECORD_STREAM";
			// 
			// mOutputFieldMappingExprEdit
			// 
			this.mOutputFieldMappingExprEdit.CommandDescription = "EDIT_OUTPUT_FIELD_MAPPING";
			this.mOutputFieldMappingExprEdit.DisplayString = "";
			this.mOutputFieldMappingExprEdit.Location = new System.Drawing.Point(191, 76);
			this.mOutputFieldMappingExprEdit.Name = "mOutputFieldMappingExprEdit";
			this.mOutputFieldMappingExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputFieldMappingExprEdit.OcxState")));
			this.mOutputFieldMappingExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mOutputFieldMappingExprEdit.TabIndex = 7;
			// 
			// mOutputRecordStreamExprEdit
			// 
			this.mOutputRecordStreamExprEdit.CommandDescription = "EDIT_OUTPUT_RECORD_STREAM";
			this.mOutputRecordStreamExprEdit.DisplayString = "";
			this.mOutputRecordStreamExprEdit.Location = new System.Drawing.Point(191, 16);
			this.mOutputRecordStreamExprEdit.Name = "mOutputRecordStreamExprEdit";
			this.mOutputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputRecordStreamExprEdit.OcxState")));
			this.mOutputRecordStreamExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mOutputRecordStreamExprEdit.TabIndex = 1;
			// 
			// mOutputFieldMappingLabel
			// 
			this.mOutputFieldMappingLabel.Location = new System.Drawing.Point(3, 76);
			this.mOutputFieldMappingLabel.Name = "mOutputFieldMappingLabel";
			this.mOutputFieldMappingLabel.Size = new System.Drawing.Size(143, 13);
			this.mOutputFieldMappingLabel.TabIndex = 6;
			this.mOutputFieldMappingLabel.Text = "OUTPUT_FIELD_MAPPING";
			// 
			// mAutoCloseOutputCheckBox
			// 
			this.mAutoCloseOutputCheckBox.CommandDescription = "CHANGE_AUTO_CLOSE_OUTPUT";
			this.mAutoCloseOutputCheckBox.Location = new System.Drawing.Point(477, 18);
			this.mAutoCloseOutputCheckBox.Name = "mAutoCloseOutputCheckBox";
			this.mAutoCloseOutputCheckBox.Size = new System.Drawing.Size(148, 17);
			this.mAutoCloseOutputCheckBox.TabIndex = 2;
			this.mAutoCloseOutputCheckBox.Text = "AUTO_CLOSE_OUTPUT";
			this.mAutoCloseOutputCheckBox.UseVisualStyleBackColor = true;
			// 
			// mOutputRecordExprEdit
			// 
			this.mOutputRecordExprEdit.CommandDescription = "EDIT_OUTPUT_RECORD";
			this.mOutputRecordExprEdit.DisplayString = "";
			this.mOutputRecordExprEdit.Location = new System.Drawing.Point(191, 46);
			this.mOutputRecordExprEdit.Name = "mOutputRecordExprEdit";
			this.mOutputRecordExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputRecordExprEdit.OcxState")));
			this.mOutputRecordExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mOutputRecordExprEdit.TabIndex = 4;
			// 
			// mOutputRecordLabel
			// 
			this.mOutputRecordLabel.Location = new System.Drawing.Point(6, 46);
			this.mOutputRecordLabel.Name = "mOutputRecordLabel";
			this.mOutputRecordLabel.Size = new System.Drawing.Size(104, 13);
			this.mOutputRecordLabel.TabIndex = 3;
			this.mOutputRecordLabel.Text = "OUTPUT_RECORD";
			// 
			// mInputGroupBox
			// 
			this.mInputGroupBox.Controls.Add(this.mIterationExprEdit);
			this.mInputGroupBox.Controls.Add(this.mIterationLabel);
			this.mInputGroupBox.Controls.Add(this.mInputRecordStreamLabel);
			this.mInputGroupBox.Controls.Add(this.mInputFieldMappingExprEdit);
			this.mInputGroupBox.Controls.Add(this.mInputRecordStreamExprEdit);
			this.mInputGroupBox.Controls.Add(this.mInputFieldMappingLabel);
			this.mInputGroupBox.Controls.Add(this.mAutoCloseInputCheckBox);
			this.mInputGroupBox.Controls.Add(this.mInputRecordExprEdit);
			this.mInputGroupBox.Controls.Add(this.mInputRecordLabel);
			this.mInputGroupBox.Location = new System.Drawing.Point(3, 3);
			this.mInputGroupBox.Name = "mInputGroupBox";
			this.mInputGroupBox.Size = new System.Drawing.Size(657, 134);
			this.mInputGroupBox.TabIndex = 0;
			this.mInputGroupBox.TabStop = false;
			this.mInputGroupBox.Text = "INPUT";
			// 
			// mIterationExprEdit
			// 
			this.mIterationExprEdit.CommandDescription = "EDIT_ITERATION";
			this.mIterationExprEdit.DisplayString = "";
			this.mIterationExprEdit.Location = new System.Drawing.Point(191, 106);
			this.mIterationExprEdit.Name = "mIterationExprEdit";
			this.mIterationExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mIterationExprEdit.OcxState")));
			this.mIterationExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mIterationExprEdit.TabIndex = 8;
			// 
			// mIterationLabel
			// 
			this.mIterationLabel.Location = new System.Drawing.Point(6, 106);
			this.mIterationLabel.Name = "mIterationLabel";
			this.mIterationLabel.Size = new System.Drawing.Size(65, 13);
			this.mIterationLabel.TabIndex = 7;
			this.mIterationLabel.Text = "ITERATION";
			// 
			// mInputRecordStreamLabel
			// 
			this.mInputRecordStreamLabel.Location = new System.Drawing.Point(6, 16);
			this.mInputRecordStreamLabel.Name = "mInputRecordStreamLabel";
			this.mInputRecordStreamLabel.Size = new System.Drawing.Size(143, 13);
			this.mInputRecordStreamLabel.TabIndex = 0;
			this.mInputRecordStreamLabel.Text = "INPUT_RECORD_STREAM";
			// 
			// mInputFieldMappingExprEdit
			// 
			this.mInputFieldMappingExprEdit.CommandDescription = "EDIT_INPUT_FIELD_MAPPING";
			this.mInputFieldMappingExprEdit.DisplayString = "";
			this.mInputFieldMappingExprEdit.Location = new System.Drawing.Point(191, 76);
			this.mInputFieldMappingExprEdit.Name = "mInputFieldMappingExprEdit";
			this.mInputFieldMappingExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInputFieldMappingExprEdit.OcxState")));
			this.mInputFieldMappingExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mInputFieldMappingExprEdit.TabIndex = 6;
			// 
			// mInputRecordStreamExprEdit
			// 
			this.mInputRecordStreamExprEdit.CommandDescription = "EDIT_INPUT_RECORD_STREAM";
			this.mInputRecordStreamExprEdit.DisplayString = "";
			this.mInputRecordStreamExprEdit.Location = new System.Drawing.Point(191, 16);
			this.mInputRecordStreamExprEdit.Name = "mInputRecordStreamExprEdit";
			this.mInputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInputRecordStreamExprEdit.OcxState")));
			this.mInputRecordStreamExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mInputRecordStreamExprEdit.TabIndex = 1;
			// 
			// mInputFieldMappingLabel
			// 
			this.mInputFieldMappingLabel.Location = new System.Drawing.Point(6, 76);
			this.mInputFieldMappingLabel.Name = "mInputFieldMappingLabel";
			this.mInputFieldMappingLabel.Size = new System.Drawing.Size(131, 13);
			this.mInputFieldMappingLabel.TabIndex = 5;
			this.mInputFieldMappingLabel.Text = "INPUT_FIELD_MAPPING";
			// 
			// mAutoCloseInputCheckBox
			// 
			this.mAutoCloseInputCheckBox.CommandDescription = "CHANGE_AUTO_CLOSE_INPUT";
			this.mAutoCloseInputCheckBox.Location = new System.Drawing.Point(478, 18);
			this.mAutoCloseInputCheckBox.Name = "mAutoCloseInputCheckBox";
			this.mAutoCloseInputCheckBox.Size = new System.Drawing.Size(136, 17);
			this.mAutoCloseInputCheckBox.TabIndex = 2;
			this.mAutoCloseInputCheckBox.Text = "AUTO_CLOSE_INPUT";
			this.mAutoCloseInputCheckBox.UseVisualStyleBackColor = true;
			// 
			// mInputRecordExprEdit
			// 
			this.mInputRecordExprEdit.CommandDescription = "EDIT_INPUT_RECORD";
			this.mInputRecordExprEdit.DisplayString = "";
			this.mInputRecordExprEdit.Location = new System.Drawing.Point(191, 46);
			this.mInputRecordExprEdit.Name = "mInputRecordExprEdit";
			this.mInputRecordExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInputRecordExprEdit.OcxState")));
			this.mInputRecordExprEdit.Size = new System.Drawing.Size(281, 19);
			this.mInputRecordExprEdit.TabIndex = 4;
			// 
			// mInputRecordLabel
			// 
			this.mInputRecordLabel.Location = new System.Drawing.Point(6, 46);
			this.mInputRecordLabel.Name = "mInputRecordLabel";
			this.mInputRecordLabel.Size = new System.Drawing.Size(92, 13);
			this.mInputRecordLabel.TabIndex = 3;
			this.mInputRecordLabel.Text = "INPUT_RECORD";
			// 
			// mInputRecordStreamLabelToolTip
			// 
			this.mInputRecordStreamLabelToolTip.AutoPopDelay = 10000;
			this.mInputRecordStreamLabelToolTip.InitialDelay = 500;
			this.mInputRecordStreamLabelToolTip.ReshowDelay = 100;
			// 
			// mInputRecordLabelToolTip
			// 
			this.mInputRecordLabelToolTip.AutoPopDelay = 10000;
			this.mInputRecordLabelToolTip.InitialDelay = 500;
			this.mInputRecordLabelToolTip.ReshowDelay = 100;
			// 
			// mInputFieldMappingLabelToolTip
			// 
			this.mInputFieldMappingLabelToolTip.AutoPopDelay = 10000;
			this.mInputFieldMappingLabelToolTip.InitialDelay = 500;
			this.mInputFieldMappingLabelToolTip.ReshowDelay = 100;
			// 
			// mIterationLabelToolTip
			// 
			this.mIterationLabelToolTip.AutoPopDelay = 10000;
			this.mIterationLabelToolTip.InitialDelay = 500;
			this.mIterationLabelToolTip.ReshowDelay = 100;
			// 
			// mAutoCloseInputCheckBoxToolTip
			// 
			this.mAutoCloseInputCheckBoxToolTip.AutoPopDelay = 10000;
			this.mAutoCloseInputCheckBoxToolTip.InitialDelay = 500;
			this.mAutoCloseInputCheckBoxToolTip.ReshowDelay = 100;
			// 
			// mEnableOutputCheckBoxToolTip
			// 
			this.mEnableOutputCheckBoxToolTip.AutoPopDelay = 10000;
			this.mEnableOutputCheckBoxToolTip.InitialDelay = 500;
			this.mEnableOutputCheckBoxToolTip.ReshowDelay = 100;
			// 
			// mOutputRecordStreamLabelToolTip
			// 
			this.mOutputRecordStreamLabelToolTip.AutoPopDelay = 10000;
			this.mOutputRecordStreamLabelToolTip.InitialDelay = 500;
			this.mOutputRecordStreamLabelToolTip.ReshowDelay = 100;
			// 
			// mOutputRecordLabelToolTip
			// 
			this.mOutputRecordLabelToolTip.AutoPopDelay = 10000;
			this.mOutputRecordLabelToolTip.InitialDelay = 500;
			this.mOutputRecordLabelToolTip.ReshowDelay = 100;
			// 
			// mOutputFieldMappingLabelToolTip
			// 
			this.mOutputFieldMappingLabelToolTip.AutoPopDelay = 10000;
			this.mOutputFieldMappingLabelToolTip.InitialDelay = 500;
			this.mOutputFieldMappingLabelToolTip.ReshowDelay = 100;
			// 
			// mAutoCloseOutputCheckBoxToolTip
			// 
			this.mAutoCloseOutputCheckBoxToolTip.AutoPopDelay = 10000;
			this.mAutoCloseOutputCheckBoxToolTip.InitialDelay = 500;
			this.mAutoCloseOutputCheckBoxToolTip.ReshowDelay = 100;
			// 
			// mUseInputRecordCheckBoxToolTip
			// 
			this.mUseInputRecordCheckBoxToolTip.AutoPopDelay = 10000;
			this.mUseInputRecordCheckBoxToolTip.InitialDelay = 500;
			this.mUseInputRecordCheckBoxToolTip.ReshowDelay = 100;
			// 
			// StreamLoopUserControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.mEnableOutputCheckBox);
			this.Controls.Add(this.mOutputGroupBox);
			this.Controls.Add(this.mInputGroupBox);
			this.Name = "StreamLoopUserControl";
			this.Size = new System.Drawing.Size(664, 253);
			this.mOutputGroupBox.ResumeLayout(false);
			this.mOutputGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mOutputFieldMappingExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mOutputRecordExprEdit)).EndInit();
			this.mInputGroupBox.ResumeLayout(false);
			this.mInputGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputFieldMappingExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputRecordStreamExprEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mInputRecordExprEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
	}
}
