/*
 * Fills a step settings panel with one NI_PropertyLoaderConfigurationControl and passes the
 * panel's lifecycle calls on to it. Initialize hands the panel itself to the control after the
 * base has initialized. Refresh and RefreshContents pass refresh reasons down, and
 * RefreshAppearance runs after the base does. The control is created in InitializeComponent, so it
 * exists before any of these calls reach it.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using NationalInstruments.TestStand.TSUtils;
using TS = NationalInstruments.TestStand.Interop.API;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.UltraWinExplorerBar;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyLoaderConfigurationSettingsPanel : StepSettingsPanel
    {
        private NI_PropertyLoaderConfigurationControl mPropertyLoaderConfigurationControl;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public PropertyLoaderConfigurationSettingsPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            mPropertyLoaderConfigurationControl = new NI_PropertyLoaderConfigurationControl();
            SuspendLayout();
            // 
            // mPropertyLoaderConfigurationControl
            // 
            mPropertyLoaderConfigurationControl.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            mPropertyLoaderConfigurationControl.Location = new System.Drawing.Point(0, 0);
            mPropertyLoaderConfigurationControl.Name = "mPropertyLoaderConfigurationControl";
            mPropertyLoaderConfigurationControl.Size = new System.Drawing.Size(824, 230);
            mPropertyLoaderConfigurationControl.TabIndex = 0;
            Controls.Add(mPropertyLoaderConfigurationControl);
            Name = "PropertyLoaderSettingsPanel";
            Size = new System.Drawing.Size(827, 231);
            ResumeLayout(false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            mPropertyLoaderConfigurationControl.Initialize(this);
        }

        public override void Refresh()
        {
            base.Refresh();
            // Refresh always reports BecameVisibleToUser, because the settings dialog calls
            // Refresh each time this panel becomes visible.
            RefreshContents(RefreshReasons.BecameVisibleToUser);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            mPropertyLoaderConfigurationControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mPropertyLoaderConfigurationControl.RefreshAppearance();
        }

        public NI_PropertyLoaderConfigurationControl PropertyLoaderConfigurationControl
        {
            get { return mPropertyLoaderConfigurationControl; }
        }
    }
}
