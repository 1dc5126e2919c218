/*
 * Hosts one NI_PropertyLoaderAdvancedConfigurationControl that is anchored on all sides to fill
 * the panel, and passes the panel's lifecycle calls on to it. Initialize hands the control this
 * panel after the base setup. Refresh and RefreshContents both end in the control's own
 * RefreshContents, so the panel itself keeps no state beyond the control.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Step settings panel that hosts the property loader advanced configuration control.
    /// </summary>
    public class PropertyLoaderAdvancedConfigurationSettingsPanel : StepSettingsPanel
    {
        private NI_PropertyLoaderAdvancedConfigurationControl mPropertyLoaderAdvancedConfigurationControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes a new instance of the PropertyLoaderAdvancedConfigurationSettingsPanel class.
        /// </summary>
        public PropertyLoaderAdvancedConfigurationSettingsPanel()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mPropertyLoaderAdvancedConfigurationControl = new NI_PropertyLoaderAdvancedConfigurationControl();
            this.SuspendLayout();

            //mPropertyLoaderAdvancedConfigurationControl
            this.mPropertyLoaderAdvancedConfigurationControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top) | (System.Windows.Forms.AnchorStyles.Bottom) | (System.Windows.Forms.AnchorStyles.Left) | (System.Windows.Forms.AnchorStyles.Right));
            this.mPropertyLoaderAdvancedConfigurationControl.Location = new System.Drawing.Point(0, 0);
            this.mPropertyLoaderAdvancedConfigurationControl.Name = "mPropertyLoaderAdvancedConfigurationControl1";
            this.mPropertyLoaderAdvancedConfigurationControl.Size = new System.Drawing.Size(824, 230);
            this.mPropertyLoaderAdvancedConfigurationControl.TabIndex = 0;

            //Add our controls to the panel itself.
            this.Controls.Add(mPropertyLoaderAdvancedConfigurationControl);
            this.Name = "PropertyLoaderAdvancedConfigurationSettingsPanel";
            this.Size = new System.Drawing.Size(827, 231);
            this.ResumeLayout(false);
        }

		protected override void Initialize()
		{
			base.Initialize();

			// Runs after base.Initialize so that the panel is set up before the control receives
			// it.
			mPropertyLoaderAdvancedConfigurationControl.Initialize(this);
		}

        public override void Refresh()
        {
            base.Refresh();
            // Every explicit Refresh is also treated as the panel becoming visible, so the control
            // reloads its contents after the base repaint.
            this.RefreshContents(StepSettingsPanel.RefreshReasons.BecameVisibleToUser);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
			// Passes the reason straight to the control; the base implementation is not called.
			mPropertyLoaderAdvancedConfigurationControl.RefreshContents(refreshReason);
        }

        /// <summary>
        /// Gets a PropertyLoaderConfigurationControl within this panel.
        /// </summary>
        public NI_PropertyLoaderAdvancedConfigurationControl PropertyLoaderConfigurationControl
        {
            // Exposes the hosted control so callers can reach it without going through the panel's
            // Controls collection.
            get
            {
                return mPropertyLoaderAdvancedConfigurationControl;
            }
        }
    }
}
