/*
 * Step settings panel for sweep loop steps that edits two step properties, the offset expression
 * and the iteration expression, through expression text boxes. The constructor builds the child
 * controls; Initialize binds each box to its step property and sets translated label tool tips;
 * RefreshAppearance disables both boxes while the selected steps' edit manager is read-only.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Control for changing the ParametricSweepLoopOptions module settings for sweep loop steps.
    /// </summary>
    public class ParametricSweepLoopOptionsUserControl : SeqEditUserControl
    {
        /// <summary>
        /// Step property lookup names passed to SetupPropertyControl in Initialize.
        /// </summary>
        private const string STEP_PROP_OFFSET_EXPR = "OffsetExpr";
        private const string STEP_PROP_ITERATION_EXPR = "IterationExpr";
        /// <summary>
        /// Owns the two tool tips created in InitializeComponent, so Dispose releases them with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TSExprTextBox mOffsetExprEdit;
        private TSLabel mOffsetLabel;
        private TSExprTextBox mIterationExprEdit;
        private TSLabel mIterationLabel;
        private System.Windows.Forms.ToolTip mIterationLabelToolTip;
        private System.Windows.Forms.ToolTip mOffsetLabelToolTip;
        private TSLabel mFieldsDescriptionLabel;

        /// <summary>
        /// Constructs ParametricSweepLoopOptionsUserControl for ParametricSweepLoopOptions module.
        /// </summary>
        public ParametricSweepLoopOptionsUserControl()
            : base("SWEEP_LOOP_STEP_TYPE")
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setups the labeled expression control associations.
        /// </summary>
        /// <param name="stepSettingsPanel">Parent step settings panel.</param>
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            base.Initialize(stepSettingsPanel);

            this.SetupPropertyControl(mOffsetExprEdit, STEP_PROP_OFFSET_EXPR, null);
            this.SetupPropertyControl(mIterationExprEdit, STEP_PROP_ITERATION_EXPR, null);

            // Tool tip texts come from the translator by key when the panel is initialized, not
            // from the designer.
            this.mOffsetLabelToolTip.SetToolTip(this.mOffsetLabel, this.Translator.Translate("OFFSET_TOOL_TIP"));
            this.mIterationLabelToolTip.SetToolTip(this.mIterationLabel, this.Translator.Translate("ITERATION_TOOL_TIP"));
        }

        /// <summary>
        /// Updates the appearance to match the currently selected step's properties.
        /// </summary>
        public override void RefreshAppearance()
        {
            base.RefreshAppearance();

            // Both boxes follow the same read-only flag, so a read-only selection cannot be edited
            // from this panel; any other state enables them.
            this.mOffsetExprEdit.Enabled = !this.StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
            this.mIterationExprEdit.Enabled = !this.StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
        }

        /// <summary>
        /// Disposes the designer container, and with it the tool tips, only when called from
        /// Dispose rather than from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametricSweepLoopOptionsUserControl));
            this.mOffsetExprEdit = new TSExprTextBox();
            this.mOffsetLabel = new TSLabel();
            this.mIterationExprEdit = new TSExprTextBox();
            this.mIterationLabel = new TSLabel();
            this.mIterationLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mOffsetLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mFieldsDescriptionLabel = new TSLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mOffsetExprEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // mOffsetExprEdit
            // 
            this.mOffsetExprEdit.CommandDescription = "EDIT_OFFSET";
            this.mOffsetExprEdit.DisplayString = "";
            this.mOffsetExprEdit.Location = new System.Drawing.Point(87, 37);
            this.mOffsetExprEdit.Name = "mOffsetExprEdit";
            this.mOffsetExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOffsetExprEdit.OcxState")));
            this.mOffsetExprEdit.Size = new System.Drawing.Size(345, 19);
            this.mOffsetExprEdit.TabIndex = 5;
            // 
            // mOffsetLabel
            // 
            this.mOffsetLabel.Location = new System.Drawing.Point(20, 39);
            this.mOffsetLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.mOffsetLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mOffsetLabel.Name = "mOffsetLabel";
            this.mOffsetLabel.Size = new System.Drawing.Size(48, 13);
            this.mOffsetLabel.TabIndex = 4;
            this.mOffsetLabel.Text = "OFFSET";
            // 
            // mIterationExprEdit
            // 
            this.mIterationExprEdit.CommandDescription = "EDIT_ITERATION";
            this.mIterationExprEdit.DisplayString = "";
            this.mIterationExprEdit.Location = new System.Drawing.Point(87, 62);
            this.mIterationExprEdit.Name = "mIterationExprEdit";
            this.mIterationExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mIterationExprEdit.OcxState")));
            this.mIterationExprEdit.Size = new System.Drawing.Size(345, 19);
            this.mIterationExprEdit.TabIndex = 7;
            // 
            // mIterationLabel
            // 
            this.mIterationLabel.Location = new System.Drawing.Point(20, 64);
            this.mIterationLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.mIterationLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mIterationLabel.Name = "mIterationLabel";
            this.mIterationLabel.Size = new System.Drawing.Size(65, 13);
            this.mIterationLabel.TabIndex = 6;
            this.mIterationLabel.Text = "ITERATION";
            // 
            // mIterationLabelToolTip
            // 
            this.mIterationLabelToolTip.AutoPopDelay = 10000;
            this.mIterationLabelToolTip.InitialDelay = 500;
            this.mIterationLabelToolTip.ReshowDelay = 100;
            // 
            // mOffsetLabelToolTip
            // 
            this.mOffsetLabelToolTip.AutoPopDelay = 10000;
            this.mOffsetLabelToolTip.InitialDelay = 500;
            this.mOffsetLabelToolTip.ReshowDelay = 100;
            // 
            // mFieldsDescriptionLabel
            // 
            this.mFieldsDescriptionLabel.Location = new System.Drawing.Point(20, 17);
            this.mFieldsDescriptionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.mFieldsDescriptionLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mFieldsDescriptionLabel.Name = "mFieldsDescriptionLabel";
            this.mFieldsDescriptionLabel.Size = new System.Drawing.Size(101, 13);
            this.mFieldsDescriptionLabel.TabIndex = 8;
            this.mFieldsDescriptionLabel.Text = "LOOP_VARIABLES";
            // 
            // ParametricSweepLoopOptionsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mFieldsDescriptionLabel);
            this.Controls.Add(this.mIterationExprEdit);
            this.Controls.Add(this.mIterationLabel);
            this.Controls.Add(this.mOffsetExprEdit);
            this.Controls.Add(this.mOffsetLabel);
            this.Name = "ParametricSweepLoopOptionsUserControl";
            this.Size = new System.Drawing.Size(504, 105);
            ((System.ComponentModel.ISupportInitialize)(this.mOffsetExprEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
