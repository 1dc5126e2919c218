/*
 * Shows a modal dialog for editing a LabVIEW step's module settings on three tabs: module,
 * advanced and source module. Display packs its inputs into a DisplayParams object and runs
 * DoDisplay on an STA thread through CallInStaThread. When that call returns, it reads the
 * Cancelled and ModifiedFile results back from the same object. The constructor decodes option
 * bits, loads localized captions and links the advanced and source panels to the module panel. It
 * then registers all three panels with a StepSettingsPanelDialogManager over a new edit context
 * for the step. On close, AfterEdit decides whether the file was modified, and the panel layout
 * and dialog size go into static fields that the next dialog starts from.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
	/// <summary>
	/// Summary description for LabVIEWModuleSettingsDialog.
	/// </summary>
	public class LVModuleSettingsDialog : System.Windows.Forms.Form
	{
        private StepSettingsPanelDialogManager mStepSettingsPanelManager;
        /// <summary>
        /// Stays false until OnFormClosed stores the result of AfterEdit here.
        /// </summary>
        private bool mModifiedFile = false;
		private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.TabControl mTabControl;
        private System.Windows.Forms.TabPage mModuleTabPage;
        private System.Windows.Forms.TabPage mAdvanceTabPage;
        private LVAdvanceSettingsPanel mLVAdvanceSettingsPanel;
        private StepLVModuleSettingsCtrl mLVModuleSettingsPanel;
        private System.Windows.Forms.TabPage mSourceModuleTabPage;
        private LVModuleOverrideSettingsPanel mLVSourceModuleSettingsPanel;


		/// Clean up any resources being used.
		/// 
		/// 
		/// Flag indicating whether to release both managed and unmanaged resources (true)
		/// or just unmanaged resources (false).
		/// 
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
        }



        #region WindowsForm Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mModuleTabPage = new System.Windows.Forms.TabPage();
            this.mLVModuleSettingsPanel = new ModuleUI.StepLVModuleSettingsCtrl();
            this.mAdvanceTabPage = new System.Windows.Forms.TabPage();
            this.mLVAdvanceSettingsPanel = new ModuleUI.LVAdvanceSettingsPanel();
            this.mSourceModuleTabPage = new System.Windows.Forms.TabPage();
            this.mLVSourceModuleSettingsPanel = new ModuleUI.LVModuleOverrideSettingsPanel();
            this.mTabControl.SuspendLayout();
            this.mModuleTabPage.SuspendLayout();
            this.mAdvanceTabPage.SuspendLayout();
            this.mSourceModuleTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))) ;
            this.mHelpButton.Location = new System.Drawing.Point(12, 480);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 7;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(737, 480);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 6;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))) ;
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(656, 480);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 5;
            this.mOKButton.Text = "ok_btn";
            // 
            // mTabControl
            // 
            this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTabControl.Controls.Add(this.mModuleTabPage);
            this.mTabControl.Controls.Add(this.mAdvanceTabPage);
            this.mTabControl.Controls.Add(this.mSourceModuleTabPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 5);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(800, 469);
            this.mTabControl.TabIndex = 9;
            this.mTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.mTabControl_Selecting);
            this.mTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.mTabControl_Selected);
            // 
            // mModuleTabPage
            // 
            this.mModuleTabPage.Controls.Add(this.mLVModuleSettingsPanel);
            this.mModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mModuleTabPage.Name = "mModuleTabPage";
            this.mModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mModuleTabPage.Size = new System.Drawing.Size(792, 443);
            this.mModuleTabPage.TabIndex = 0;
            this.mModuleTabPage.Text = "STEP_CFG_DLG_MODULE_TAB_CAPTION";
            this.mModuleTabPage.UseVisualStyleBackColor = true;
            // 
            // mLVModuleSettingsPanel
            // 
            this.mLVModuleSettingsPanel.AutoScroll = true;
            this.mLVModuleSettingsPanel.AutoScrollMinSize = new System.Drawing.Size(518, 194);
            this.mLVModuleSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mLVModuleSettingsPanel.CausesValidation = false;
            this.mLVModuleSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLVModuleSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mLVModuleSettingsPanel.Name = "mLVModuleSettingsPanel";
            this.mLVModuleSettingsPanel.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
            this.mLVModuleSettingsPanel.Size = new System.Drawing.Size(786, 437);
            this.mLVModuleSettingsPanel.SupportsParameterLogging = true;
            this.mLVModuleSettingsPanel.TabIndex = 8;
            this.mLVModuleSettingsPanel.TSApplication = null;
            // 
            // mAdvanceTabPage
            // 
            this.mAdvanceTabPage.Controls.Add(this.mLVAdvanceSettingsPanel);
            this.mAdvanceTabPage.Location = new System.Drawing.Point(4, 22);
            this.mAdvanceTabPage.Name = "mAdvanceTabPage";
            this.mAdvanceTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mAdvanceTabPage.Size = new System.Drawing.Size(792, 443);
            this.mAdvanceTabPage.TabIndex = 1;
            this.mAdvanceTabPage.Text = "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION";
            this.mAdvanceTabPage.UseVisualStyleBackColor = true;
            // 
            // mLVAdvanceSettingsPanel
            // 
            this.mLVAdvanceSettingsPanel.AutoScroll = true;
            this.mLVAdvanceSettingsPanel.AutoScrollMinSize = new System.Drawing.Size(100, 50);
            this.mLVAdvanceSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mLVAdvanceSettingsPanel.CausesValidation = false;
            this.mLVAdvanceSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLVAdvanceSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mLVAdvanceSettingsPanel.ModulePanel = null;
            this.mLVAdvanceSettingsPanel.Name = "mLVAdvanceSettingsPanel";
            this.mLVAdvanceSettingsPanel.OldRemoteHost = "localhost";
            this.mLVAdvanceSettingsPanel.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
            this.mLVAdvanceSettingsPanel.Size = new System.Drawing.Size(786, 437);
            this.mLVAdvanceSettingsPanel.TabIndex = 0;
            this.mLVAdvanceSettingsPanel.TSApplication = null;
            // 
            // mSourceModuleTabPage
            // 
            this.mSourceModuleTabPage.Controls.Add(this.mLVSourceModuleSettingsPanel);
            this.mSourceModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mSourceModuleTabPage.Name = "mSourceModuleTabPage";
            this.mSourceModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mSourceModuleTabPage.Size = new System.Drawing.Size(792, 443);
            this.mSourceModuleTabPage.TabIndex = 2;
            this.mSourceModuleTabPage.Text = "STEP_CFG_DLG_SOURCE_MODULE_SETTINGS_TAB_CAPTION";
            this.mSourceModuleTabPage.UseVisualStyleBackColor = true;
            // 
            // mLVSourceModuleSettingsPanel
            // 
            this.mLVSourceModuleSettingsPanel.AutoScroll = true;
            this.mLVSourceModuleSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mLVSourceModuleSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mLVSourceModuleSettingsPanel.CausesValidation = false;
            this.mLVSourceModuleSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLVSourceModuleSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mLVSourceModuleSettingsPanel.ModulePanel = null;
            this.mLVSourceModuleSettingsPanel.Name = "mLVSourceModuleSettingsPanel";
            this.mLVSourceModuleSettingsPanel.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
            this.mLVSourceModuleSettingsPanel.Size = new System.Drawing.Size(786, 437);
            this.mLVSourceModuleSettingsPanel.TabIndex = 0;
            this.mLVSourceModuleSettingsPanel.TSApplication = null;
            // 
            // LVModuleSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(824, 515);
            this.Controls.Add(this.mTabControl);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVModuleSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LV_SPECIFY_MODULE_DIALOG";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LabVIEWModuleSettingsDialog_HelpRequested);
            this.mTabControl.ResumeLayout(false);
            this.mModuleTabPage.ResumeLayout(false);
            this.mAdvanceTabPage.ResumeLayout(false);
            this.mSourceModuleTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Construction, Initialization, and Disposal

        public LVModuleSettingsDialog(NationalInstruments.TestStand.Interop.API.Step step, NationalInstruments.TestStand.Interop.API.Engine engine, int specifyModuleOptions)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The option word is a bit set, and each flag is tested on its own. For example, 0x19
            // (0x10 | 0x08 | 0x01) sets isStepType, singleStepMode and parametersNotSupported to
            // true.
            const int STEP_TYPE_MODIFY_CONFIG_ALLOWED = 0x00000008;
            bool isStepType = (specifyModuleOptions & STEP_TYPE_MODIFY_CONFIG_ALLOWED) != 0;

            const int STEP_MODIFY_CONFIG_ALLOWED = 0x00000001;
            bool singleStepMode = (specifyModuleOptions & STEP_MODIFY_CONFIG_ALLOWED) != 0;

            const int MODULE_OPTION_PARAMETERS_NOT_SUPPORTED = 0x00000010;
            bool parametersNotSupported = (specifyModuleOptions & MODULE_OPTION_PARAMETERS_NOT_SUPPORTED) != 0;

            mEngine = engine;

            DialogEditSupport.HandleIEditSupportKeys(this);

            // Set icon for window
            Icon = MiscUtil.GetIconFromTSIconFile("lvadapt.ico", mEngine);

            // Set captions for tab and buttons
            Text = MiscUtil.RString(mEngine, "FLEXG_ADAPTER", "SPEC_MOD_DLG_CAPTION");
            mModuleTabPage.Text = MiscUtil.RString(mEngine, "FLEXG_ADAPTER", "STEP_CFG_DLG_MODULE_TAB_CAPTION");
            mAdvanceTabPage.Text = MiscUtil.RString(mEngine, "FLEXG_ADAPTER", "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION");
            mSourceModuleTabPage.Text = MiscUtil.RString(mEngine, "FLEXG_ADAPTER", "STEP_CFG_DLG_SOURCE_MODULE_SETTINGS_TAB_CAPTION");

            mOKButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "OK_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "HELP_BTN_LABEL");
            mCancelButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "CANCEL_BTN_LABEL");

            // Initialize part 1 of the panels
            mLVModuleSettingsPanel.SetDialogMode(true);
            mLVModuleSettingsPanel.SetForStepType(isStepType);
            // The advanced tab page handed to the module panel is the same page whose Enabled flag
            // mTabControl_Selecting checks before allowing any tab change.
            mLVModuleSettingsPanel.SetDialogControls(mOKButton, mCancelButton, mAdvanceTabPage);
            mLVModuleSettingsPanel.SupportsParameterLogging = !parametersNotSupported;

            mLVAdvanceSettingsPanel.SetDialogMode(true);
            // The advanced and source panels both hold a reference to the one module panel.
            mLVAdvanceSettingsPanel.ModulePanel = mLVModuleSettingsPanel;

            mLVSourceModuleSettingsPanel.SetDialogMode(true);
            mLVSourceModuleSettingsPanel.ModulePanel = mLVModuleSettingsPanel;

			object locals;
			// The edit context is built from the step and passed to the panel manager together
			// with the single-step flag.
			SequenceContext stepContext = engine.NewEditContext(step as PropertyObject, null, out locals);
            //Prepare the step setting panel controller
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, stepContext, singleStepMode);

            //Register all the settings panels with the panel controller
            mStepSettingsPanelManager.Initialize(mLVModuleSettingsPanel);
            // Every panel is registered with the manager before the saved layout is applied to the
            // module panel below.
            mStepSettingsPanelManager.Initialize(mLVAdvanceSettingsPanel);
            mStepSettingsPanelManager.Initialize(mLVSourceModuleSettingsPanel);

            // Initialize part 2 of the panels
            mLVModuleSettingsPanel.SetLayout(sPanelLayout);

            // Restores the size of the last dialog closed in this process, or 870 by 553 before
            // any dialog has closed.
            Size = sDialogSize;
        }

        #endregion

        /// <summary>
        /// Carries inputs to the STA thread and results back from it. Display reads Cancelled and
        /// ModifiedFile only after CallInStaThread returns.
        /// </summary>
        private class DisplayParams
        {
            public NationalInstruments.TestStand.Interop.API.Engine Engine = null;
            public NationalInstruments.TestStand.Interop.API.Step Step = null;
            public int SpecifyModuleOptions = 0;
            public bool ModifiedFile = false;
            public bool Cancelled = false;
        };

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The module tab starts selected, so its panel is made visible through the manager
            // once the form is shown.
            mStepSettingsPanelManager.MakeVisible(mLVModuleSettingsPanel);
        }

        public static bool Display(NationalInstruments.TestStand.Interop.API.Engine engine, NationalInstruments.TestStand.Interop.API.Step step,
            int specifyModuleOptions, out bool cancelled)
        {
            DisplayParams parameters = new DisplayParams();

            parameters.Engine = engine;
            parameters.Step = step;
            parameters.SpecifyModuleOptions = specifyModuleOptions;

            MiscUtil.CallInStaThread(new System.Threading.ParameterizedThreadStart(DoDisplay), parameters);

            cancelled = parameters.Cancelled;
            return parameters.ModifiedFile;
        }

        private static void DoDisplay(Object parameters)
        {
            DisplayParams displayParams = (DisplayParams)parameters;
            NationalInstruments.TestStand.Interop.API.Engine engine = displayParams.Engine;
            NationalInstruments.TestStand.Interop.API.Step step = displayParams.Step;
            int specifyModuleOptions = displayParams.SpecifyModuleOptions;

            TSImages.Initialize(engine);

            // Enable GDI+ text rendering in this application. To use GDI rendering in TestStand,
            // you must do this before any windows or controls are constructed.
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            // Sets a static engine reference before the dialog and its panels are constructed.
            EnumerationInfoHelper.Engine = engine;

            using (LVModuleSettingsDialog dialog = new LVModuleSettingsDialog(step, engine, specifyModuleOptions))
            {
                // Only the ShowDialog call and its result handling run inside the modal scope
                // created for the engine.
                using (new MakeModal(engine))
                {
                    UIStyler.ApplyStyle(dialog);

                    // Closing the window without OK also gives DialogResult.Cancel, so only the OK
                    // button counts as not cancelled.
                    displayParams.Cancelled = (dialog.ShowDialog() == DialogResult.Cancel);
                    // OnFormClosed has already run when ShowDialog returns, so this value comes
                    // from AfterEdit regardless of which button closed the dialog.
                    displayParams.ModifiedFile = dialog.ModifiedFile;
                }
            }
        }

        public bool ModifiedFile
        {
            get
            {
                return mModifiedFile;
            }
        }

        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // The manager's AfterEdit result becomes the value that Display returns.
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
            mLVModuleSettingsPanel.CancelLVInitializer();
            
            //Remember the layout of the panels.
            sPanelLayout = mLVModuleSettingsPanel.GetLayout();
            // Saving to static fields makes the layout and size carry over to every later instance
            // of this dialog.
            sDialogSize = Size;
        }

        #region Event Handlers
        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            DisplayHelpTopic();
        }

        private void LabVIEWModuleSettingsDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            DisplayHelpTopic();
        }

        /// <summary>
        /// Picks the help topic by selected tab. The advanced tab falls to the last branch.
        /// </summary>
        private void DisplayHelpTopic()
        {
            if (mTabControl.SelectedTab == mModuleTabPage)
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 9970);
            }
            else if (mTabControl.SelectedTab == mSourceModuleTabPage)
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 9999);
            }
            else
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 3500);
            }
        }

        private void mTabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if (e.TabPage == mAdvanceTabPage)
            {
                //For the LV FlexGUI Alt Editor case, we should refresh the panel now to make sure everying is either enabled or disabled.
                mStepSettingsPanelManager.MakeVisible(mLVAdvanceSettingsPanel);
                mLVAdvanceSettingsPanel.RefreshContents();
            }
            else if (e.TabPage == mModuleTabPage)
            {
                // Unlike the other two tabs, this one is not made visible through the manager. It
                // sets the no-VI-load flag and then refreshes.
                mLVModuleSettingsPanel.SetDialogTabSwitchDoesNotRequireToLoadVI(true);
                mLVModuleSettingsPanel.RefreshContents();
            }
            else if (e.TabPage == mSourceModuleTabPage)
            {
                // The source panel is made visible through the manager before its contents
                // refresh.
                mStepSettingsPanelManager.MakeVisible(mLVSourceModuleSettingsPanel);
                mLVSourceModuleSettingsPanel.RefreshContents();
            }
        }

        /// <summary>
        /// While mAdvanceTabPage is disabled, a change to any of the three tabs is cancelled, so
        /// the user stays on the current tab until the module panel enables that page again.
        /// </summary>
        private void mTabControl_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
        {
            if (e.TabPage == mAdvanceTabPage)
            {
                if (!mAdvanceTabPage.Enabled)
                {
                    e.Cancel = true;
                    return;
                }
            }

            else if ((e.TabPage == mModuleTabPage)
                && (!mAdvanceTabPage.Enabled))
            {
                e.Cancel = true;
                return;
            }

            else if ((e.TabPage == mSourceModuleTabPage)
                && (!mAdvanceTabPage.Enabled))
            {
                e.Cancel = true;
                return;
            }
        }
        #endregion

        #region Private Data

        /// <summary>
        /// Static storage shared by every dialog in the process. OnFormClosed overwrites both
        /// fields on each close.
        /// </summary>
        private static LabVIEWModuleLayout sPanelLayout = new LabVIEWModuleLayout();
        private static Size sDialogSize = new Size(870, 553);

        #endregion Private Data

    }
}
