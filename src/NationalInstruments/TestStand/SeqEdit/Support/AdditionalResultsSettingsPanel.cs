/*
 * Hosts a single AdditionalResultsUserControl that fills the panel. It forwards the panel's
 * Initialize, RefreshContents and RefreshAppearance calls to that control and exposes it, so the
 * settings dialog can read and apply its layout and send edit shortcuts to it.
 */
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AdditionalResultsSettingsPanel : StepSettingsPanel
    {
        private System.ComponentModel.IContainer components;
        private AdditionalResultsUserControl mResultCollectionUserControl;

        /// <summary>
        /// The StepSettingsPanel used to display Additional test results for a test step.
        /// </summary>
        public AdditionalResultsSettingsPanel()
        {
            InitializeComponent();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The control receives this panel and is initialized only after base.Initialize has
            // run.
            mResultCollectionUserControl.Initialize(this);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // Refresh requests are passed on to the control with their reason unchanged.
            mResultCollectionUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mResultCollectionUserControl.RefreshAppearance();
        }

        /// <summary>
        /// The settings dialog uses this for GetLayout, SetLayout, InEditMode and the edit
        /// commands.
        /// </summary>
        public AdditionalResultsUserControl AdditionalResultsUserControl
        {
            get
            {
                return mResultCollectionUserControl;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mResultCollectionUserControl = new AdditionalResultsUserControl();
            this.SuspendLayout();
            // 
            // mResultCollectionUserControl
            // 
            this.mResultCollectionUserControl.BackColor = System.Drawing.Color.Transparent;
            this.mResultCollectionUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mResultCollectionUserControl.Location = new System.Drawing.Point(0, 0);
            this.mResultCollectionUserControl.Name = "mResultCollectionUserControl";
            this.mResultCollectionUserControl.Size = new System.Drawing.Size(600, 230);
            this.mResultCollectionUserControl.TabIndex = 0;
            // 
            // AdditionalResultsSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = false;
            this.Controls.Add(this.mResultCollectionUserControl);
            this.Name = "AdditionalResultsSettingsPanel";
            this.ResourceStringCategory = "STEP_ADDITIONALRESULTS_SETTINGS";
            this.Size = new System.Drawing.Size(600, 230);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
