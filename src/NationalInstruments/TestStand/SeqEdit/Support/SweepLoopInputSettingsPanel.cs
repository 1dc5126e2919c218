using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Input Settings Panel for the Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop
    /// </summary>
    public class SweepLoopInputSettingsPanel : SimpleStepSettingsPanelTab
    {
        /// <summary>
        /// Stays null here because InitializeComponent adds no component to it.
        /// </summary>
        private IContainer components = null; // Declare the components container

        /// <summary>
        /// Fills the whole tab and scrolls, so a tab smaller than 621 by 60 still shows every
        /// setting.
        /// </summary>
        private SweepLoopInputUserControl mSweepLoopInputUserControl; // Declare the SweepLoopInputUserControl

        /// <summary>
        /// INPUT_TAB_TEXT represent Tab label for the sweep loop input tab
        /// HelpIDs.STEPTYPE_SWEEP_LOOP_INPUT_TAB_DLG_HELP_ID The help ID for the sweep loop input tab.
        /// </summary>
        public SweepLoopInputSettingsPanel()
            : base("INPUT_TAB_TEXT", TSUtils.TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_INPUT_TAB_DLG_HELP_ID)
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is called when a new sweep loop input settings panel is created to initialize the new panel.
        /// </summary>
        protected override void Initialize()
        {
            // This should be the first thing called in an overridden Initialize method.
            base.Initialize();
            // Initialize runs after base.Initialize so the panel passed in is already set up when
            // the child control binds its property controls to it.
            mSweepLoopInputUserControl.Initialize(this);
        }

        /// <summary>
        /// This gets called by OnRefreshSettings, which gets called whenever the UI is asking to the settings
        /// panel to refresh its contents based on the data members contained within.
        /// When this input settings panel for Sweep Loop Sequence Call as well as Array Table Call and Array Data Set Loop ,
        /// refresh its contents by calling mSweepLoopInputUserControl.RefreshContents.
        /// </summary>
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // This panel holds no step data of its own, so every refresh reason goes straight to
            // the child control, which rereads the bound step properties.
            mSweepLoopInputUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            // The base panel refreshes first, then the child control, so its property controls
            // follow the panel's appearance.
            mSweepLoopInputUserControl.RefreshAppearance();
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
            // releases the child control here.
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
            this.mSweepLoopInputUserControl = new NationalInstruments.TestStand.SeqEdit.Support.SweepLoopInputUserControl();
            this.SuspendLayout();
            // 
            // mSweepLoopInputUserControl
            // 
            this.mSweepLoopInputUserControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mSweepLoopInputUserControl.AutoScroll = true;
            this.mSweepLoopInputUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mSweepLoopInputUserControl.Location = new System.Drawing.Point(0, 0);
            this.mSweepLoopInputUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.mSweepLoopInputUserControl.Name = "mSweepLoopInputUserControl";
            this.mSweepLoopInputUserControl.Size = new System.Drawing.Size(621, 60);
            this.mSweepLoopInputUserControl.TabIndex = 0;
            // 
            // SweepLoopInputSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mSweepLoopInputUserControl);
            this.Name = "SweepLoopInputSettingsPanel";
            this.ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE";
            this.Size = new System.Drawing.Size(621, 60);
            this.ResumeLayout(false);

        }
    }
}
