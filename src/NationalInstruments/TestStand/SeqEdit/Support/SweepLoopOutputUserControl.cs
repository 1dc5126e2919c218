/*
 * Edits the output part of a sweep loop step: check boxes and an expression box are bound to step
 * property paths under Output, plus one top-level path for opening the sweep table while
 * executing. The output group box and the expression box follow the enable output check box. The
 * open-sweep-table check box sits outside the group box; it is enabled only when the step reports
 * no input stream parameters, and a translated reason is added to its text when it is not.
 * Initialize sets up the bindings and tool tips, and UpdateEnabled refreshes both enabled states.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class SweepLoopOutputUserControl : SeqEditUserControl
    {
        const string STEP_PROP_OUTPUT = "Output";                                   // represents the step property for output
        const string STEP_PROP_OUTPUT_ENABLED = "Output.Enabled";                         // represents the step property for output enabled
        const string STEP_PROP_OUTPUT_RECORD_STREAM_EXPR = "Output.StreamExpr";               // represents the step property for record stream expression
        const string STEP_PROP_OUTPUT_AUTO_CLOSE = "Output.AutoClose";                         // represents the step property for auto close
        /// <summary>
        /// Unlike the other bound paths, this one is not under Output.
        /// </summary>
        const string STEP_PROP_OUTPUT_OPEN_SWEEP_TABLE_WHEN_EXECUTING = "OpenSweepTableWhenExecuting";             // represents the step property for opening the sweep table when executing
        /// <summary>
        /// Set in Initialize to the panel passed there; internal, so other types in the assembly
        /// can reach it through this control.
        /// </summary>
        internal StepSettingsPanel mStepSettingsPanel;

        private IContainer components = null; // Declare the components container
        private TSLabel mOutputRecordStreamLabel;
        private TSExprTextBox mOutputRecordStreamExprEdit;
        private TSCheckBox mEnableOutputCheckBox;
        private TSGroupBox mOutputGroupBox;
        private TSCheckBox mAutoCloseOutputCheckBox;
        private ToolTip mEnableOutputCheckBoxToolTip;
        private ToolTip mOutputRecordStreamLabelToolTip;
        private ToolTip mAutoCloseOutputCheckBoxToolTip;
        /// <summary>
        /// Added directly to this control, not to the output group box, so disabling the group box
        /// leaves it untouched.
        /// </summary>
        private TSCheckBox mEnableOpenSweepTableWhenExecuting;
        private ToolTip mEnableOpenSweepTableWhenExecutingToolTip;

        public SweepLoopOutputUserControl() : base("SWEEP_LOOP_STEP_TYPE")
        {
            InitializeComponent();
        }
        /// <summary>
        /// Intializes the sweep loop output user control with settings panel
        /// </summary>
        /// <param name="stepSettingsPanel">stepSettingsPanel for the sweep loop step</param>
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            base.Initialize(stepSettingsPanel);
            this.mStepSettingsPanel = stepSettingsPanel;
            // Setup the PropertyControls with the associated step property.
            SetupPropertyControl(this.mEnableOutputCheckBox, STEP_PROP_OUTPUT_ENABLED);
            SetupPropertyControl(this.mOutputRecordStreamExprEdit, STEP_PROP_OUTPUT_RECORD_STREAM_EXPR);
            SetupPropertyControl(this.mAutoCloseOutputCheckBox, STEP_PROP_OUTPUT_AUTO_CLOSE);
            SetupPropertyControl(this.mEnableOpenSweepTableWhenExecuting, STEP_PROP_OUTPUT_OPEN_SWEEP_TABLE_WHEN_EXECUTING);
            // This sets only the output group box state; the open-sweep-table check box gets its
            // state and text from UpdateStateOfAutomaticOpenExecutionViewCheckbox, which
            // UpdateEnabled calls.
            UpdateStateOfOutputCheckBox();
            this.mEnableOutputCheckBoxToolTip.SetToolTip(this.mEnableOutputCheckBox, Translator.Translate("ENABLE_OUTPUT_TOOL_TIP"));
            this.mOutputRecordStreamLabelToolTip.SetToolTip(this.mOutputRecordStreamLabel, Translator.Translate("OUTPUT_RECORD_STREAM_TOOL_TIP"));
            this.mAutoCloseOutputCheckBoxToolTip.SetToolTip(this.mAutoCloseOutputCheckBox, Translator.Translate("AUTO_CLOSE_OUTPUT_TOOL_TIP"));
            this.mEnableOpenSweepTableWhenExecutingToolTip.SetToolTip(this.mEnableOpenSweepTableWhenExecuting, Translator.Translate("ENABLE_OPEN_SWEEP_TABLE_WHEN_EXECUTING_TOOL_TIP"));
        }

        protected override void UpdateEnabled()
        {
            UpdateStateOfOutputCheckBox();
            UpdateStateOfAutomaticOpenExecutionViewCheckbox();
        }

        /// <summary>
        /// Occurs when mEnableOutputCheckBox check box is checked or unchecked
        /// </summary>
        private void mEnableOutputCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Reacts only to the output check box, so the open-sweep-table check box is not
            // updated here.
            UpdateStateOfOutputCheckBox();
        }
        /// <summary>
        /// Enables the output group box and record stream expression according to the enable output check box
        /// </summary>
        private void UpdateStateOfOutputCheckBox()
        {
            // Only Checked enables; Unchecked and Indeterminate both disable the group box and the
            // expression box inside it.
            bool setting = this.mEnableOutputCheckBox.CheckState == CheckState.Checked;
            this.mOutputGroupBox.Enabled = setting;
            this.mOutputRecordStreamExprEdit.Enabled = setting;
        }

        private bool GetAutomaticallyOpenExecutionViewEnabledState()
        {
            // Both flags start false, so if the helper sets neither, the check box counts as
            // enabled.
            bool hasDynamicParameters = false;
            bool hasInputStreamParameters = false;

            SweepLoopUtilities.StepHasDynamicOrStreamParameters(StepSettingsPanel, ref hasDynamicParameters, ref hasInputStreamParameters);

            // Only the input stream flag decides the result: no input stream parameters means the
            // check box stays enabled.
            return !hasInputStreamParameters;
        }

        private void UpdateStateOfAutomaticOpenExecutionViewCheckbox()
        {
            mEnableOpenSweepTableWhenExecuting.Enabled = GetAutomaticallyOpenExecutionViewEnabledState();

            // The text is rebuilt from the base key on each call, so repeated refreshes never
            // stack the bracketed suffix.
            string checkBoxText = Translator.Translate("ENABLE_OPEN_SWEEP_TABLE_WHEN_EXECUTING");

            if (!mEnableOpenSweepTableWhenExecuting.Enabled)
            {
                // When disabled, the translated reason is added in brackets, so a label L and a
                // reason R give the text L [R].
                checkBoxText += " [" + Translator.Translate("EXECUTION_VIEW_IS_NOT_SUPPORTED_WITH_INPUT_STREAM_PARAMETERS") + "]";
            }

            mEnableOpenSweepTableWhenExecuting.Text = checkBoxText;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns all four tool tips, so disposing it releases them with
            // this control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        /// <remarks>
        /// The contents of this method can not be modified by the code editor.
        /// </remarks>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SweepLoopOutputUserControl));
            this.mOutputRecordStreamLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOutputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mEnableOutputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mOutputGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
            this.mAutoCloseOutputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mEnableOutputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mOutputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mAutoCloseOutputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mEnableOpenSweepTableWhenExecuting = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mEnableOpenSweepTableWhenExecutingToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).BeginInit();
            this.mOutputGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOutputRecordStreamLabel
            // 
            this.mOutputRecordStreamLabel.Location = new System.Drawing.Point(4, 18);
            this.mOutputRecordStreamLabel.Name = "mOutputRecordStreamLabel";
            this.mOutputRecordStreamLabel.Size = new System.Drawing.Size(198, 17);
            this.mOutputRecordStreamLabel.TabIndex = 0;
            this.mOutputRecordStreamLabel.Text = "OUTPUT_RECORD_STREAM";
            // 
            // mOutputRecordStreamExprEdit
            // 
            this.mOutputRecordStreamExprEdit.CommandDescription = "EDIT_OUTPUT_RECORD_STREAM";
            this.mOutputRecordStreamExprEdit.DisplayString = "";
            this.mOutputRecordStreamExprEdit.Location = new System.Drawing.Point(156, 15);
            this.mOutputRecordStreamExprEdit.Name = "mOutputRecordStreamExprEdit";
            this.mOutputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputRecordStreamExprEdit.OcxState")));
            this.mOutputRecordStreamExprEdit.Size = new System.Drawing.Size(267, 22);
            this.mOutputRecordStreamExprEdit.TabIndex = 1;
            // 
            // mEnableOutputCheckBox
            // 
            this.mEnableOutputCheckBox.CommandDescription = "CHANGE_ENABLE_OUTPUT";
            this.mEnableOutputCheckBox.Location = new System.Drawing.Point(16, 33);
            this.mEnableOutputCheckBox.Name = "mEnableOutputCheckBox";
            this.mEnableOutputCheckBox.Size = new System.Drawing.Size(150, 21);
            this.mEnableOutputCheckBox.TabIndex = 2;
            this.mEnableOutputCheckBox.Text = "ENABLE_OUTPUT";
            this.mEnableOutputCheckBox.UseVisualStyleBackColor = true;
            this.mEnableOutputCheckBox.CheckedChanged += new System.EventHandler(this.mEnableOutputCheckBox_CheckedChanged);
            this.mEnableOutputCheckBox.HighlightNonDefaultValues = false;
            // 
            // mOutputGroupBox
            // 
            this.mOutputGroupBox.Controls.Add(this.mAutoCloseOutputCheckBox);
            this.mOutputGroupBox.Controls.Add(this.mOutputRecordStreamExprEdit);
            this.mOutputGroupBox.Controls.Add(this.mOutputRecordStreamLabel);
            this.mOutputGroupBox.Location = new System.Drawing.Point(9, 37);
            this.mOutputGroupBox.Name = "mOutputGroupBox";
            this.mOutputGroupBox.Size = new System.Drawing.Size(615, 43);
            this.mOutputGroupBox.TabIndex = 3;
            this.mOutputGroupBox.TabStop = false;
            // 
            // mAutoCloseOutputCheckBox
            // 
            this.mAutoCloseOutputCheckBox.CommandDescription = "CHANGE_AUTO_CLOSE_OUTPUT";
            this.mAutoCloseOutputCheckBox.Location = new System.Drawing.Point(461, 17);
            this.mAutoCloseOutputCheckBox.Name = "mAutoCloseOutputCheckBox";
            this.mAutoCloseOutputCheckBox.Size = new System.Drawing.Size(189, 21);
            this.mAutoCloseOutputCheckBox.TabIndex = 3;
            this.mAutoCloseOutputCheckBox.Text = "AUTO_CLOSE_OUTPUT";
            this.mAutoCloseOutputCheckBox.UseVisualStyleBackColor = true;
            this.mAutoCloseOutputCheckBox.HighlightNonDefaultValues = false;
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
            // mAutoCloseOutputCheckBoxToolTip
            // 
            this.mAutoCloseOutputCheckBoxToolTip.AutoPopDelay = 10000;
            this.mAutoCloseOutputCheckBoxToolTip.InitialDelay = 500;
            this.mAutoCloseOutputCheckBoxToolTip.ReshowDelay = 100;
            // 
            // mEnableOpenSweepTableWhenExecuting
            // 
            this.mEnableOpenSweepTableWhenExecuting.CommandDescription = "CHANGE_OPEN_SWEEP_TABLE_WHEN_EXECUTING";
            this.mEnableOpenSweepTableWhenExecuting.Location = new System.Drawing.Point(9, 11);
            this.mEnableOpenSweepTableWhenExecuting.Name = "mEnableOpenSweepTableWhenExecuting";
            this.mEnableOpenSweepTableWhenExecuting.Size = new System.Drawing.Size(377, 21);
            this.mEnableOpenSweepTableWhenExecuting.TabIndex = 0;
            this.mEnableOpenSweepTableWhenExecuting.Text = "ENABLE_OPEN_SWEEP_TABLE_WHEN_EXECUTING";
            this.mEnableOpenSweepTableWhenExecuting.UseVisualStyleBackColor = true;
            this.mEnableOpenSweepTableWhenExecuting.HighlightNonDefaultValues = false;
            // 
            // mEnableOpenSweepTableWhenExecutingToolTip
            // 
            this.mEnableOpenSweepTableWhenExecutingToolTip.AutoPopDelay = 10000;
            this.mEnableOpenSweepTableWhenExecutingToolTip.InitialDelay = 500;
            this.mEnableOpenSweepTableWhenExecutingToolTip.ReshowDelay = 100;
            // 
            // SweepLoopOutputUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.mEnableOpenSweepTableWhenExecuting);
            this.Controls.Add(this.mEnableOutputCheckBox);
            this.Controls.Add(this.mOutputGroupBox);
            this.Name = "SweepLoopOutputUserControl";
            this.Size = new System.Drawing.Size(641, 102);
            ((System.ComponentModel.ISupportInitialize)(this.mOutputRecordStreamExprEdit)).EndInit();
            this.mOutputGroupBox.ResumeLayout(false);
            this.mOutputGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
