using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Parameters Settings panel for the Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop
    /// </summary>
    public class SweepLoopParametersSettingsPanel : SimpleStepSettingsPanelTab
    {
        private IContainer components = null; // Declare the components container

        /// <summary>
        /// Anchored on all sides and auto scrolling, so the parameters list stays reachable when
        /// the tab is smaller than 812 by 309.
        /// </summary>
        private SweepLoopParametersUserControl mSweepLoopParametersUserControl;

        /// <summary>
        /// PARAMETERS_TAB_TEXT represent Tab label for the sweep loop parameters tab
        /// HelpIDs.STEPTYPE_SWEEP_LOOP_PARAMETERS_TAB_DLG_HELP_ID The help ID for the sweep loop parameters tab
        /// </summary>
        public SweepLoopParametersSettingsPanel()
            : base("PARAMETERS_TAB_TEXT", TSUtils.TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_PARAMETERS_TAB_DLG_HELP_ID)
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is called when a new sweep loop parameters settings panel is created to initialize the new panel.
        /// </summary>
        protected override void Initialize()
        {
            // This should be the first thing called in an overridden Initialize method.
            base.Initialize();
            // Runs after base.Initialize so the panel passed to the child control is fully set up
            // before it binds its controls.
            mSweepLoopParametersUserControl.Initialize(this);
        }
        /// <summary>
        /// This gets called by OnRefreshSettings, which gets called whenever the UI is asking to the settings
        /// panel to refresh its contents based on the data members contained within.
        /// When this parameters settings panel for Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop ,
        /// refresh its contents by calling mSweepLoopParametersUserControl.RefreshContents.
        /// </summary>
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // The panel stores no parameter data of its own; every refresh reason goes to the
            // child control.
            mSweepLoopParametersUserControl.RefreshContents(refreshReason);
        }
        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            // The base panel refreshes first, then the child control, as in the input and output
            // tabs.
            mSweepLoopParametersUserControl.RefreshAppearance();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class and stays null, so only base.Dispose
            // releases the child control.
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
            this.mSweepLoopParametersUserControl = new NationalInstruments.TestStand.SeqEdit.Support.SweepLoopParametersUserControl();
            this.SuspendLayout();
            // 
            // mSweepLoopParametersUserControl
            // 
            this.mSweepLoopParametersUserControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mSweepLoopParametersUserControl.AutoScroll = true;
            this.mSweepLoopParametersUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mSweepLoopParametersUserControl.Location = new System.Drawing.Point(0, 0);
            this.mSweepLoopParametersUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.mSweepLoopParametersUserControl.Name = "mSweepLoopParametersUserControl";
            this.mSweepLoopParametersUserControl.Size = new System.Drawing.Size(812, 309);
            this.mSweepLoopParametersUserControl.TabIndex = 0;
            // 
            // SweepLoopParametersSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mSweepLoopParametersUserControl);
            this.Name = "SweepLoopParametersSettingsPanel";
            this.ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE";
            this.Size = new System.Drawing.Size(812, 309);
            this.ResumeLayout(false);

        }

    }
}
