using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Output Settings panel for the Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop
    /// </summary>
    public class SweepLoopOutputSettingsPanel : SimpleStepSettingsPanelTab
    {
        private IContainer components = null; // Declare the components container

        /// <summary>
        /// Anchored on all sides and auto scrolling, so the output settings resize with the tab.
        /// </summary>
        private SweepLoopOutputUserControl mSweepLoopOutputUserControl; // SweepLoopOutputUserControl

        /// <summary>
        /// OUTPUT_TAB_TEXT Tab label for the sweep loop output tab
        /// HelpIDs.STEPTYPE_SWEEP_LOOP_OUTPUT_TAB_DLG_HELP_ID The help ID for the sweep loop output tab
        /// </summary>
        public SweepLoopOutputSettingsPanel()
            : base("OUTPUT_TAB_TEXT", TSUtils.TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_OUTPUT_TAB_DLG_HELP_ID)
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is called when a new sweep loop output settings panel is created to initialize the new panel.
        /// </summary>
        protected override void Initialize()
        {
            // This should be the first thing called in an overridden Initialize method.
            base.Initialize();
            // The child control keeps this panel so it can bind its property controls to the step
            // and later look up its parameters.
            mSweepLoopOutputUserControl.Initialize(this);
        }
        /// <summary>
        /// This gets called by OnRefreshSettings, which gets called whenever the UI is asking to the settings
        /// panel to refresh its contents based on the data members contained within.
        /// When this output settings panel for Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop,
        /// refresh its contents by calling mSweepLoopOutputUserControl.RefreshContents.
        /// </summary>
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // All refresh reasons are passed to the child control, which decides what to
            // recompute, including the sweep table check box state.
            mSweepLoopOutputUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            // Base appearance first, then the child, in the same order as the other sweep loop
            // tabs.
            mSweepLoopOutputUserControl.RefreshAppearance();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so the child control is released only by
            // base.Dispose.
            if (disposing && components != null)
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
            this.mSweepLoopOutputUserControl = new NationalInstruments.TestStand.SeqEdit.Support.SweepLoopOutputUserControl();
            this.SuspendLayout();
            // 
            // mSweepLoopOutputUserControl
            // 
            this.mSweepLoopOutputUserControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mSweepLoopOutputUserControl.AutoScroll = true;
            this.mSweepLoopOutputUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mSweepLoopOutputUserControl.Location = new System.Drawing.Point(0, 0);
            this.mSweepLoopOutputUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.mSweepLoopOutputUserControl.Name = "mSweepLoopOutputUserControl";
            this.mSweepLoopOutputUserControl.Size = new System.Drawing.Size(640, 85);
            this.mSweepLoopOutputUserControl.TabIndex = 0;
            // 
            // SweepLoopOutputSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mSweepLoopOutputUserControl);
            this.Name = "SweepLoopOutputSettingsPanel";
            this.ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE";
            this.Size = new System.Drawing.Size(640, 85);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
