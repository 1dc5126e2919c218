/*
 * Hosts a StreamLoopUserControl that fills the panel, and forwards initialization, content refresh
 * and appearance refresh to it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class StreamLoopSettingsPanel : StepSettingsPanel
    {
        private StreamLoopUserControl mStreamLoopUserControl;
        private System.ComponentModel.IContainer components;

        public StreamLoopSettingsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The base panel is initialized before the user control receives this panel.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            mStreamLoopUserControl.Initialize(this);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            mStreamLoopUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mStreamLoopUserControl.RefreshAppearance();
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

        #region Component Designer generated code
        /// <summary>
        /// Sets ResourceStringCategory to STREAM_LOOP, which the dialog uses when it translates
        /// this panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.mStreamLoopUserControl = new NationalInstruments.TestStand.SeqEdit.Support.StreamLoopUserControl();
            this.SuspendLayout();
            // 
            // mStreamLoopUserControl
            // 
            this.mStreamLoopUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mStreamLoopUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mStreamLoopUserControl.Location = new System.Drawing.Point(0, 3);
            this.mStreamLoopUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.mStreamLoopUserControl.Name = "mStreamLoopUserControl";
            this.mStreamLoopUserControl.Size = new System.Drawing.Size(664, 257);
            this.mStreamLoopUserControl.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = false;
            this.Controls.Add(this.mStreamLoopUserControl);
            this.Name = "StreamLoopSettingsPanel";
            ResourceStringCategory = "STREAM_LOOP";
            this.Size = new System.Drawing.Size(664, 257);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
