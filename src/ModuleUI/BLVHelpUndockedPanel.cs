using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
    /// <summary>
    /// Undockable panel that shows the help pane of the module step settings.
    /// </summary>
    public class BLVHelpUndockedPanel : StepSettingsPanel, IHelpSupport
    {
        private System.ComponentModel.IContainer components;
        private BLVHelpPaneControl mBLVHelpPaneCtrl;

        /// <summary>
        /// Initializes a new instance of the BLVHelpUndockedPanel class.
        /// </summary>
        public BLVHelpUndockedPanel()
        {
            // This constructor is called by TestStand to create a settings panel that
            // can be undocked.  If you do not have any controls that you want to
            // be able to undock them, then you do not need to have this constructor.
            InitializeComponent();
        }

        #region StepSettingsPanel Overrides

        protected override void Initialize()
        {
            base.Initialize();

            // The cast assumes this panel is only undocked from a
            // StepLabVIEWNXGModuleSettingsCtrl; any other owning panel throws InvalidCastException
            // here.
            StepLabVIEWNXGModuleSettingsCtrl stepCtrl = (StepLabVIEWNXGModuleSettingsCtrl)StepSettingsForm.OwningSettingsPanel;

            // The translator comes from the owning step panel so the undocked pane shows the same
            // localized strings as the docked one.
            mBLVHelpPaneCtrl.Initialize(stepCtrl.Translator, false);
            mBLVHelpPaneCtrl.StepLabVIEWNXGModuleSettingsControl = stepCtrl;
        }

        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            base.RefreshContents(refreshReason);
        }

        protected override void RegisterForGotoLocation()
        {
            // Registering the pane for the step's GVI description lets a goto-location request for
            // that property bring this undocked pane forward.
            RegisterControlForGotoLocation("TS.SData.GVICall.GVIDescription", 
                PropertyObjectElements.PropertyObjectElement_Value, 
                mBLVHelpPaneCtrl);
        }

        public BLVHelpPaneControl HelpPane
        {
            get
            {
                return mBLVHelpPaneCtrl;
            }
        }

        /// <summary>
        /// An empty path leaves the help file choice to the host; only HelpID picks the topic.
        /// </summary>
        public string HelpFilePath
        {
            get
            {
                return string.Empty;
            }
        }

        public int HelpID
        {
            get
            {
                return 9987;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, never from the
            // finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mBLVHelpPaneCtrl = new BLVHelpPaneControl();
            this.SuspendLayout();
            // 
            // mBLVHelpPaneCtrl
            // 
            this.mBLVHelpPaneCtrl.Dock = DockStyle.Fill;
            this.mBLVHelpPaneCtrl.LoadingGVIInformation = false;
            this.mBLVHelpPaneCtrl.Location = new System.Drawing.Point(0, 0);
            this.mBLVHelpPaneCtrl.Name = "mBLVHelpPaneCtrl";
            this.mBLVHelpPaneCtrl.Size = new System.Drawing.Size(313, 310);
            this.mBLVHelpPaneCtrl.StepLabVIEWNXGModuleSettingsControl = null;
            this.mBLVHelpPaneCtrl.TabIndex = 0;
            // 
            // BLVHelpUndockedPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mBLVHelpPaneCtrl);
            this.Name = "BLVHelpUndockedPanel";
            this.Size = new System.Drawing.Size(313, 310);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
