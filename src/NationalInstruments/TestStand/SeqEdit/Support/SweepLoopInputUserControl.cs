/*
 * Edits the input part of a sweep loop step: two check boxes and an expression box are each bound
 * to a step property path under Input. The expression box and its group box are enabled only while
 * the enable check box is checked. Initialize must run after construction, since it sets up the
 * bindings, the first enabled state and the translated tool tips. Later changes to the check box
 * re-run UpdateEnabled through the CheckedChanged handler.
 */
using NationalInstruments.TestStand.Interop.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class SweepLoopInputUserControl : SeqEditUserControl
    {
        /// <summary>
        /// Initialize binds the three dotted paths to controls through SetupPropertyControl.
        /// </summary>
        const string STEP_PROP_INPUT = "Input";                         // represents the step property for input
        internal const string STEP_PROP_INPUT_ENABLED = "Input.Enabled";                         // represents the step property for input enabled
        const string STEP_PROP_INPUT_RECORD_STREAM_EXPR = "Input.StreamExpr";               // represents the step property for record stream expression
        const string STEP_PROP_INPUT_AUTO_CLOSE = "Input.AutoClose";                         // represents the step property for auto close

        /// <summary>
        /// Owns the three tool tips created in InitializeComponent, so disposing it in Dispose
        /// releases them.
        /// </summary>
        private IContainer components = null; // Declare the components container
        private TSExprTextBox mInputRecordStreamExprEdit;
        private TSLabel mInputRecordStreamLabel;
        private TSCheckBox mEnableInputCheckBox;
        private TSGroupBox mInputGroupBox;
        private TSCheckBox mAutoCloseInputCheckBox;
        private ToolTip mEnableInputCheckBoxToolTip;
        private ToolTip mInputRecordStreamLabelToolTip;
        private ToolTip mAutoCloseInputCheckBoxToolTip;

        /// <summary>
        /// Passes the base the same string the panel uses as its ResourceStringCategory, then
        /// builds the child controls.
        /// </summary>
        public SweepLoopInputUserControl() : base("SWEEP_LOOP_STEP_TYPE")
        {
            InitializeComponent();
        }

        /// <summary>
        /// initializes the user controls with step settings panel
        /// </summary>
        /// <param name="stepSettingsPanel"> settings panel for the step.</param>
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            base.Initialize(stepSettingsPanel);
            // Setup the PropertyControls with the associated step property.
            SetupPropertyControl(this.mEnableInputCheckBox, STEP_PROP_INPUT_ENABLED);
            SetupPropertyControl(this.mInputRecordStreamExprEdit, STEP_PROP_INPUT_RECORD_STREAM_EXPR);
            SetupPropertyControl(this.mAutoCloseInputCheckBox, STEP_PROP_INPUT_AUTO_CLOSE);
            // Runs after the three bindings, so the enabled state is computed from the check box
            // state they leave rather than from the designer default.
            UpdateEnabled();
            // Tool tip texts are translated from resource keys here rather than set in
            // InitializeComponent.
            this.mEnableInputCheckBoxToolTip.SetToolTip(this.mEnableInputCheckBox, Translator.Translate("ENABLE_INPUT_TOOL_TIP"));
            this.mInputRecordStreamLabelToolTip.SetToolTip(this.mInputRecordStreamLabel, Translator.Translate("INPUT_RECORD_STREAM_TOOL_TIP"));
            this.mAutoCloseInputCheckBoxToolTip.SetToolTip(this.mAutoCloseInputCheckBox, Translator.Translate("AUTO_CLOSE_INPUT_TOOL_TIP"));
        }
        /// <summary>
        /// Enables the input group box and record stream expression according to the enable input check box
        /// </summary>
        protected override void UpdateEnabled()
        {
            // Only Checked enables the controls; Unchecked and Indeterminate both disable the
            // group box and the expression box.
            bool setting = this.mEnableInputCheckBox.CheckState == CheckState.Checked;
            this.mInputGroupBox.Enabled = setting;
            this.mInputRecordStreamExprEdit.Enabled = setting;
        }

        /// <summary>
        /// Occurs when mEnableInputCheckBox check box is checked or unchecked
        /// </summary>
        private void mEnableInputCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SweepLoopInputUserControl));
            this.mInputRecordStreamExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mInputRecordStreamLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mEnableInputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mInputGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
            this.mAutoCloseInputCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mEnableInputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mInputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mAutoCloseInputCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mInputRecordStreamExprEdit)).BeginInit();
            this.mInputGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mInputRecordStreamExprEdit
            // 
            this.mInputRecordStreamExprEdit.CommandDescription = "EDIT_INPUT_RECORD_STREAM";
            this.mInputRecordStreamExprEdit.DisplayString = "";
            this.mInputRecordStreamExprEdit.Location = new System.Drawing.Point(143, 15);
            this.mInputRecordStreamExprEdit.Name = "mInputRecordStreamExprEdit";
            this.mInputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInputRecordStreamExprEdit.OcxState")));
            this.mInputRecordStreamExprEdit.Size = new System.Drawing.Size(267, 19);
            this.mInputRecordStreamExprEdit.TabIndex = 1;
            // 
            // mInputRecordStreamLabel
            // 
            this.mInputRecordStreamLabel.Location = new System.Drawing.Point(4, 18);
            this.mInputRecordStreamLabel.Name = "mInputRecordStreamLabel";
            this.mInputRecordStreamLabel.Size = new System.Drawing.Size(143, 13);
            this.mInputRecordStreamLabel.TabIndex = 0;
            this.mInputRecordStreamLabel.Text = "INPUT_RECORD_STREAM";
            // 
            // mEnableInputCheckBox
            // 
            this.mEnableInputCheckBox.CommandDescription = "CHANGE_ENABLE_INPUT";
            this.mEnableInputCheckBox.Location = new System.Drawing.Point(10, 10);
            this.mEnableInputCheckBox.Name = "mEnableInputCheckBox";
            this.mEnableInputCheckBox.Size = new System.Drawing.Size(107, 17);
            this.mEnableInputCheckBox.TabIndex = 4;
            this.mEnableInputCheckBox.Text = "ENABLE_INPUT";
            this.mEnableInputCheckBox.UseVisualStyleBackColor = true;
            this.mEnableInputCheckBox.CheckedChanged += new System.EventHandler(this.mEnableInputCheckBox_CheckedChanged);
            this.mEnableInputCheckBox.HighlightNonDefaultValues = false;
            // 
            // mInputGroupBox
            // 
            this.mInputGroupBox.Controls.Add(this.mAutoCloseInputCheckBox);
            this.mInputGroupBox.Controls.Add(this.mInputRecordStreamExprEdit);
            this.mInputGroupBox.Controls.Add(this.mInputRecordStreamLabel);
            this.mInputGroupBox.Location = new System.Drawing.Point(3, 12);
            this.mInputGroupBox.Name = "mInputGroupBox";
            this.mInputGroupBox.Size = new System.Drawing.Size(615, 45);
            this.mInputGroupBox.TabIndex = 5;
            this.mInputGroupBox.TabStop = false;
            // 
            // mAutoCloseInputCheckBox
            // 
            this.mAutoCloseInputCheckBox.CommandDescription = "CHANGE_AUTO_CLOSE_INPUT";
            this.mAutoCloseInputCheckBox.Location = new System.Drawing.Point(473, 17);
            this.mAutoCloseInputCheckBox.Name = "mAutoCloseInputCheckBox";
            this.mAutoCloseInputCheckBox.Size = new System.Drawing.Size(136, 17);
            this.mAutoCloseInputCheckBox.TabIndex = 3;
            this.mAutoCloseInputCheckBox.Text = "AUTO_CLOSE_INPUT";
            this.mAutoCloseInputCheckBox.UseVisualStyleBackColor = true;
            this.mAutoCloseInputCheckBox.HighlightNonDefaultValues = false;
            // 
            // mEnableInputCheckBoxToolTip
            // 
            this.mEnableInputCheckBoxToolTip.AutoPopDelay = 10000;
            this.mEnableInputCheckBoxToolTip.InitialDelay = 500;
            this.mEnableInputCheckBoxToolTip.ReshowDelay = 100;
            // 
            // mInputRecordStreamLabelToolTip
            // 
            this.mInputRecordStreamLabelToolTip.AutoPopDelay = 10000;
            this.mInputRecordStreamLabelToolTip.InitialDelay = 500;
            this.mInputRecordStreamLabelToolTip.ReshowDelay = 100;
            // 
            // mAutoCloseInputCheckBoxToolTip
            // 
            this.mAutoCloseInputCheckBoxToolTip.AutoPopDelay = 10000;
            this.mAutoCloseInputCheckBoxToolTip.InitialDelay = 500;
            this.mAutoCloseInputCheckBoxToolTip.ReshowDelay = 100;
            // 
            // SweepLoopInputUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.mEnableInputCheckBox);
            this.Controls.Add(this.mInputGroupBox);
            this.Name = "SweepLoopInputUserControl";
            this.Size = new System.Drawing.Size(621, 60);
            ((System.ComponentModel.ISupportInitialize)(this.mInputRecordStreamExprEdit)).EndInit();
            this.mInputGroupBox.ResumeLayout(false);
            this.mInputGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
