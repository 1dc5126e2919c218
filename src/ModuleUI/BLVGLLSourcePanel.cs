/*
 * Provides a step-settings panel with one path control for choosing a project file (*.lvproject).
 * Initialize sets up the control's browse dialog, tooltip and icon, and installs a nested property
 * specifier. That specifier shows a wait cursor around each value write and sends COM failures to
 * the module settings panel's error handler. When the control commits a value, this panel
 * refreshes and then the module settings panel refreshes. The module settings panel comes from
 * ModulePanel in dialog mode (see SetDialogMode) or from the form's owning settings panel
 * otherwise.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public class BLVGLLSourcePanel : StepSettingsPanel, IHelpSupport
    {

        /// <summary>
        /// Target for error reporting and refreshes when in dialog mode; stays null until
        /// ModulePanel is assigned.
        /// </summary>
        private StepLabVIEWNXGModuleSettingsCtrl mModulePanel = null;
        /// <summary>
        /// Selects where ModuleSettingsPanel looks; false by default, so the form's owning panel is
        /// used unless SetDialogMode(true) is called.
        /// </summary>
        private bool mIsDialogMode = false;
        private System.ComponentModel.IContainer components;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mGLLPathLabel;
        private PathControlExtended mProjectPathControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectLabelPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectPathControlPanel;

        
        


        public BLVGLLSourcePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps a back reference to the panel so that a failed write can be reported through that
        /// panel's ModuleSettingsPanel.
        /// </summary>
        internal class CustomGLLSourceCodePropertySpecifier : LabVIEWNXGModuleProjectPathPropertySpecifier
        {
            BLVGLLSourcePanel mGLLSourceCodeControl;
            
            internal CustomGLLSourceCodePropertySpecifier(BLVGLLSourcePanel stepControl)
            {
                mGLLSourceCodeControl = stepControl;
            }

            /// <summary>
            /// Leaves the back reference null; Initialize below uses only the constructor that
            /// takes the panel.
            /// </summary>
            private CustomGLLSourceCodePropertySpecifier()
            {

            }

            /// <summary>
            /// The using block disposes the wait cursor even when the base write throws; only
            /// COMException is caught here, and every other exception type propagates to the
            /// caller.
            /// </summary>
            public override void SetValue(object stepObject, object newValue)
            {
                try
                {
                    using (new AutoWaitCursor())
                    {
                        base.SetValue(stepObject, newValue);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    mGLLSourceCodeControl.ModuleSettingsPanel.StepErrorHandler.SetError(ex,StepLabVIEWNXGModuleSettingsCtrl.ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
                }
            }
            
        }

        
        protected override void Initialize()
        {
            base.Initialize();
            // The image list must be initialized with the engine before the project icon is looked
            // up in it further down.
            TSImages.Initialize(Engine);
            // With a translated label L, the filter becomes "L (*.lvproject)|*.lvproject||", one
            // entry whose pattern matches only .lvproject files.
            String ProjectFilter = String.Format("{0} (*.lvproject)|*.lvproject||", Translator.Translate("PROJECT_FILES_MSG", "LVNXG_ADAPTER"));
            mProjectPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LVNXG_SETTINGS");
            mProjectPathControl.FileDialogOptions.Title = Translator.Translate("PROJECT_BROWSE_TITLE", "LVNXG_ADAPTER");
            mProjectPathControl.FileDialogOptions.DefaultExt = "lvproject";
            mProjectPathControl.FileDialogOptions.Filter = ProjectFilter;
            // Lets the user type a path to a project that does not exist yet.
            mProjectPathControl.FileDialogOptions.FileMustExist = false;
            mProjectPathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Project.ico"];
            // Swaps in the nested specifier so every write from this control goes through its wait
            // cursor and COM error handling.
            mProjectPathControl.PropertySpecifier = new CustomGLLSourceCodePropertySpecifier(this);
        }

        public string HelpFilePath
        {
            get
            {
                return String.Empty;
            }
        }

        public int HelpID
        {
            get
            {
                return 9994;
            }
        }


        protected override void RefreshContents(NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel.RefreshReasons refreshReason)
        {
            // The control receives the edited sequence file before it rereads its value, so the
            // value is read in that file's context.
            mProjectPathControl.CurrentSequenceFile = this.SelectedSteps.EditManager.EditContext.SequenceFile;
            mProjectPathControl.RefreshControlValue();
        }

        protected override void RegisterForGotoLocation()
        {
            this.RegisterControlForGotoLocation(mProjectPathControl);
        }

        
        /// <summary>
        /// Resolves the module settings panel per call, using the field in dialog mode and the
        /// form's owning panel otherwise.
        /// </summary>
        private StepLabVIEWNXGModuleSettingsCtrl ModuleSettingsPanel
        {
            get
            {
                StepLabVIEWNXGModuleSettingsCtrl moduleSettingsPanel = null;

                if (mIsDialogMode)
                {
                    moduleSettingsPanel = this.ModulePanel;
                }
                else
                {
                    // The as cast yields null when the owning panel is of another type.
                    moduleSettingsPanel = StepSettingsForm.OwningSettingsPanel as StepLabVIEWNXGModuleSettingsCtrl;
                }
                return moduleSettingsPanel;
            }
        }

        public StepLabVIEWNXGModuleSettingsCtrl ModulePanel
        {
            get
            {
                return mModulePanel;
            }

            set
            {
                mModulePanel = value;
            }
        }

        public void SetDialogMode(bool isDialog)
        {
            mIsDialogMode = isDialog;
        }

        /// <summary>
        /// Refreshes this panel first and the module settings panel second, so the module panel
        /// sees the newly committed path.
        /// </summary>
        private void mProjectPathControl_CommittedValue(object sender, EventArgs e)
        {
            RefreshContents();
            ModuleSettingsPanel.RefreshContents();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
    	    base.Dispose (disposing);
		}
		
		
		/// <summary> 
		/// Required method for Designer support 
		/// </summary>
		private void InitializeComponent()
        {
            this.mGLLPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mProjectPathControl = new ModuleUI.PathControlExtended();
            this.mProjectLabelPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mProjectPathControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mProjectLabelPanel.SuspendLayout();
            this.mProjectPathControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGLLPathLabel
            // 
            this.mGLLPathLabel.Location = new System.Drawing.Point(3, 2);
            this.mGLLPathLabel.Name = "mGLLPathLabel";
            this.mGLLPathLabel.Size = new System.Drawing.Size(91, 13);
            this.mGLLPathLabel.TabIndex = 0;
            this.mGLLPathLabel.Text = "PROJECT_PATH";
            // 
            // mProjectPathControl
            // 
            this.mProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mProjectPathControl.CommandDescription = "CHANGE_MODULE_PROJECT_PATH";
            this.mProjectPathControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mProjectPathControl.EnableErrorProvider = true;
            this.mProjectPathControl.HighlightNonDefaultValues = false;
            this.mProjectPathControl.Location = new System.Drawing.Point(0, 0);
            this.mProjectPathControl.MRULookupString = "_GVIAdp_ProjectMRUList";
            this.mProjectPathControl.Name = "mProjectPathControl";
            this.mProjectPathControl.RelativePath = "";
            this.mProjectPathControl.Size = new System.Drawing.Size(456, 44);
            this.mProjectPathControl.TabIndex = 3;
            this.mProjectPathControl.UseAbsolutePath = false;
            this.mProjectPathControl.UseProcessModelMRUList = false;
            this.mProjectPathControl.CommittedValue += new System.EventHandler(this.mProjectPathControl_CommittedValue);
            // 
            // mProjectLabelPanel
            // 
            this.mProjectLabelPanel.Controls.Add(this.mGLLPathLabel);
            this.mProjectLabelPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.mProjectLabelPanel.Location = new System.Drawing.Point(0, 0);
            this.mProjectLabelPanel.Name = "mProjectLabelPanel";
            this.mProjectLabelPanel.Size = new System.Drawing.Size(88, 44);
            this.mProjectLabelPanel.TabIndex = 4;
            // 
            // mProjectPathControlPanel
            // 
            this.mProjectPathControlPanel.Controls.Add(this.mProjectPathControl);
            this.mProjectPathControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mProjectPathControlPanel.Location = new System.Drawing.Point(88, 0);
            this.mProjectPathControlPanel.Name = "mProjectPathControlPanel";
            this.mProjectPathControlPanel.Size = new System.Drawing.Size(456, 44);
            this.mProjectPathControlPanel.TabIndex = 5;
            // 
            // BLVGLLSourcePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mProjectPathControlPanel);
            this.Controls.Add(this.mProjectLabelPanel);
            this.Name = "BLVGLLSourcePanel";
            this.Size = new System.Drawing.Size(544, 44);
            this.mProjectLabelPanel.ResumeLayout(false);
            this.mProjectLabelPanel.PerformLayout();
            this.mProjectPathControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
