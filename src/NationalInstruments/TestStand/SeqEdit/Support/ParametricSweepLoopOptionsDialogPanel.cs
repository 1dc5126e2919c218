/*
 * Fills a step settings dialog's loop-options tab with a single
 * ParametricSweepLoopOptionsUserControl and passes the panel's Initialize, RefreshContents and
 * RefreshAppearance calls on to it.
 */
using NationalInstruments.TestStand.Interop.API;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class ParametricSweepLoopOptionsDialogPanel : SimpleStepSettingsPanelTab
    {
        private IContainer components;
        private ParametricSweepLoopOptionsUserControl mParametricSweepLoopOptionsUserControl;

        public ParametricSweepLoopOptionsDialogPanel()
            : base("LOOP_OPTIONS_TAB_TEXT", TSUtils.TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_LOOP_OPTIONS_TAB_DLG_HELP_ID)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Base initialization runs first, then the user control is handed this panel.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            mParametricSweepLoopOptionsUserControl.Initialize(this);
        }

        /// <summary>
        /// The refresh reason is passed unchanged to the user control, which does all the refresh
        /// work.
        /// </summary>
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            mParametricSweepLoopOptionsUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mParametricSweepLoopOptionsUserControl.RefreshAppearance();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: the control is docked to fill the panel, and both start at
        /// 774 by 293 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.mParametricSweepLoopOptionsUserControl = new ParametricSweepLoopOptionsUserControl();
            this.SuspendLayout();
            // 
            // parametricSweepLoopOptionsUserControl1
            // 
            this.mParametricSweepLoopOptionsUserControl.BackColor = SystemColors.ControlLightLight;
            this.mParametricSweepLoopOptionsUserControl.Dock = DockStyle.Fill;
            this.mParametricSweepLoopOptionsUserControl.Location = new Point(0, 0);
            this.mParametricSweepLoopOptionsUserControl.Name = "parametricSweepLoopOptionsUserControl1";
            this.mParametricSweepLoopOptionsUserControl.Size = new Size(774, 293);
            this.mParametricSweepLoopOptionsUserControl.TabIndex = 0;
            // 
            // ParametricSweepLoopOptionsDialogPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mParametricSweepLoopOptionsUserControl);
            this.Name = "ParametricSweepLoopOptionsDialogPanel";
            this.Size = new Size(774, 293);
            this.ResumeLayout(false);

        }
    }
}
