/*
 * Shows a tabbed dialog that edits one step's module settings through three panels: module
 * settings, advanced settings, and a source panel whose tab appears only while the module panel
 * reports RTE mode. The constructor decodes option bits, sets localized captions, links the other
 * panels to the module panel and registers all three with a step settings panel manager built on a
 * new edit context for the step. The static Display entry packs its arguments into a parameter
 * object, runs DoDisplay through an STA thread call and reads the cancel and modified results back
 * from that object. On close, the manager's AfterEdit result becomes ModifiedFile, and the panel
 * layout and dialog size are saved in static fields for the next dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace ModuleUI
{
    public class LabVIEWNXGModuleSettingsDialog : System.Windows.Forms.Form
    {
        private StepSettingsPanelDialogManager mStepSettingsPanelManager;
        /// <summary>
        /// Static, so the layout persists across dialog instances in the process; the constructor
        /// applies it and OnFormClosed overwrites it.
        /// </summary>
        static BLVModuleLayout sPanelLayout = new BLVModuleLayout();
        /// <summary>
        /// Starting size for every new dialog; OnFormClosed replaces it with the size the user
        /// left, so it too persists across instances.
        /// </summary>
        static Size sDialogSize = new Size(870, 553);
        /// <summary>
        /// Stays false until OnFormClosed stores the manager's AfterEdit result here.
        /// </summary>
        bool mModifiedFile = false;

        private Engine mEngine;

        public LabVIEWNXGModuleSettingsDialog(Step step, Engine engine, int specifyModuleOptions)
        {
            InitializeComponent();

            // Option bits: bit value 1 selects modal mode for the manager, bit value 16 governs
            // parameter logging; for example options 17 set both and options 0 set neither.
            bool modalMode = (specifyModuleOptions & 1) != 0;
            bool allowParamLogSupportSelection = (specifyModuleOptions & 16) != 0;

            mEngine = engine;
            DialogEditSupport.HandleIEditSupportKeys(this);

            // Configure localized strings for display
            Icon = MiscUtil.GetIconFromTSIconFile("LVNXGAdapt.ico", mEngine);
            Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "SPEC_MOD_DLG_CAPTION");
            mModuleTabPage.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "STEP_CFG_DLG_MODULE_TAB_CAPTION");
            mAdvanceTabPage.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION");
            mGLLSourceTabPage.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "STEP_CFG_DLG_GLL_SOURCE_CODE_TAB_CAPTION");
            mOKButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "OK_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "HELP_BTN_LABEL");
            mCancelButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "CANCEL_BTN_LABEL");

            // Pass the OK and Cancel buttons to the settings panel so that if you navigate
            // from one control to the next with the TAB key and then hit enter,
            // it will click the appropriate dialog button.
            mLabVIEWNXGModuleSettingsPanel.SetDialogMode(true);
            mLabVIEWNXGModuleSettingsPanel.SetDialogControls(mOKButton, mCancelButton, mAdvanceTabPage);
            // The module panel calls this delegate to show or hide the source tab as RTE mode
            // changes.
            mLabVIEWNXGModuleSettingsPanel.mOnRTEDelegate = OnRTEMode;
            // Inverted: when bit 16 is set the panel does not support parameter logging, otherwise
            // it does.
            mLabVIEWNXGModuleSettingsPanel.SupportsParameterLogging = !allowParamLogSupportSelection;
            mBLVAdvanceSettingsPanel.SetDialogMode(true);
            mBLVAdvanceSettingsPanel.ModulePanel = mLabVIEWNXGModuleSettingsPanel;
            mGllSourcePanel.SetDialogMode(true);
            mGllSourcePanel.ModulePanel = mLabVIEWNXGModuleSettingsPanel;

            Object openedObject = null;
            SequenceContext editContext = engine.NewEditContext(step as PropertyObject, null, out openedObject);
            // Every panel must be passed to Initialize on this manager before MakeVisible is
            // called for it in OnShown or on a tab switch.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, editContext, modalMode);

            mStepSettingsPanelManager.Initialize(mLabVIEWNXGModuleSettingsPanel);
            mStepSettingsPanelManager.Initialize(mBLVAdvanceSettingsPanel);
            mStepSettingsPanelManager.Initialize(mGllSourcePanel);

            // set the size of the panel
            mLabVIEWNXGModuleSettingsPanel.SetLayout(sPanelLayout);
            // Replaces the designer client size with the size saved from the last closed dialog,
            // or 870 by 553 the first time.
            this.Size = sDialogSize;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never adds the source tab page to the tab control, so unless
                // OnRTEMode added it, its panel is outside the form's control tree and disposing
                // the form would not reach it.
                mGllSourcePanel.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Contains checks let this run any number of times with the same flag without adding
        /// the page twice or removing a page that is not there.
        /// </summary>
        void OnRTEMode(bool isRTE)
        {
            if (isRTE)
            {
                if (!mTabControl.TabPages.Contains(mGLLSourceTabPage))
                {
                    mTabControl.TabPages.Add(mGLLSourceTabPage);
                }
            }
            else
            {
                if (mTabControl.TabPages.Contains(mGLLSourceTabPage))
                {
                    mTabControl.TabPages.Remove(mGLLSourceTabPage);
                }
            }
        }

        #region Construction and Disposal

        /// <summary>
        /// Initializes a new instance of the LabVIEWNXGModuleSettingsDialog class.
        /// </summary>
        public LabVIEWNXGModuleSettingsDialog()
        {
            // Required for Designer support
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Runs once the form is on screen, so the module panel is made visible only after the
            // dialog has been shown.
            mStepSettingsPanelManager.MakeVisible(mLabVIEWNXGModuleSettingsPanel);
        }
        #endregion USER CODE REGION

        #region Static entry point for specifying module settings

        /// <summary>
        /// This method isn't used by the main adapter itself but some code written to help externally edit step configurations can use it.
        /// </summary>
        public static bool Display(Engine engine, Step step, int specifyModuleOptions, out bool cancelled)
        {
            DisplayParameters parameters = new DisplayParameters();
            parameters.Engine = engine;
            parameters.Step = step;
            parameters.SpecifyModuleOptions = specifyModuleOptions;

            // Display reads Cancelled and ModifiedFile from this same object after the call, so
            // DoDisplay writes its results into it.
            MiscUtil.CallInStaThread(DoDisplay, parameters);

            cancelled = parameters.Cancelled;
            return parameters.ModifiedFile;
        }

        /// <summary>
        /// Carries the inputs to the STA thread call and the two results back to Display.
        /// </summary>
        class DisplayParameters
        {
            public Engine Engine;
            public Step Step;
            public int SpecifyModuleOptions;

            public bool ModifiedFile;
            public bool Cancelled;
        }

        private static void DoDisplay(Object parameters)
        {
            // Read the parameters.
            DisplayParameters localParams = (DisplayParameters)parameters;
            Engine engine = localParams.Engine;
            Step step = localParams.Step;
            int specifyModuleOptions = localParams.SpecifyModuleOptions;

            // Initialize static resources.
            TSImages.Initialize(engine);
            // Static setup, including the enumeration helper's engine, is done before the dialog
            // is constructed.
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            EnumerationInfoHelper.Engine = engine;

            using (LabVIEWNXGModuleSettingsDialog dialog = new LabVIEWNXGModuleSettingsDialog(step, engine, specifyModuleOptions))
            {
                // The MakeModal scope spans the whole ShowDialog call and is disposed before the
                // dialog itself.
                using (MakeModal makeModal = new MakeModal(engine))
                {
                    // TestStand UIStyler uses the TS Applications current IThemeService object and can apply to normal .NET WinForm.
                    UIStyler.ApplyStyle(dialog);

                    // Only a Cancel result counts as cancelled; ModifiedFile is read after
                    // ShowDialog returns, by which point OnFormClosed has already stored it.
                    localParams.Cancelled = dialog.ShowDialog() == DialogResult.Cancel;
                    localParams.ModifiedFile = dialog.ModifiedFile;
                }
            }
        }

        public bool ModifiedFile
        {
            get { return mModifiedFile; }
        }
        #endregion USER CODE REGION

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Runs on every close, whether by OK or Cancel; whatever AfterEdit returns becomes
            // ModifiedFile.
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();

            // Restore visual features of an LaunchInTask runmode, this is required for 64-bit adapter
            // that uses the BLV Editor hence running in the main TestStand process.
            if (Environment.Is64BitProcess)
            {
                // Only in a 64-bit process is the module panel's initializer cancelled on close.
                mLabVIEWNXGModuleSettingsPanel.CancelBLVInitializer();
            }

            // save this module's layout for subsequent instantiations of the dialog
            sPanelLayout = mLabVIEWNXGModuleSettingsPanel.GetLayout();

            // save this dialog's size
            sDialogSize = this.Size;
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DisplayHelpTopic();
        }

        private void LabVIEWNXGModuleSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayHelpTopic();
        }

        /// <summary>
        /// Picks the help topic from the selected tab; any tab other than the module and advanced
        /// tabs, in practice the source tab, gets the last topic.
        /// </summary>
        private void DisplayHelpTopic()
        {
            if (mTabControl.SelectedTab == mModuleTabPage)
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 9991);
            }
            else if (mTabControl.SelectedTab == mAdvanceTabPage)
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 9992);
            }
            else
            {
                TSHelpManager.DisplayHelpTopic(mEngine, 9994);
            }
        }

        private void mTabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == mAdvanceTabPage)
            {
                mStepSettingsPanelManager.MakeVisible(mBLVAdvanceSettingsPanel);
                mBLVAdvanceSettingsPanel.RefreshContents();
            }
            else if (e.TabPage == mModuleTabPage)
            {
                // The panel is told, before it refreshes, that this switch to the module tab does
                // not require loading the GVI.
                mLabVIEWNXGModuleSettingsPanel.SetDialogTabSwitchDoesNotRequireToLoadGVI(true);
                mLabVIEWNXGModuleSettingsPanel.RefreshContents();
            }
            else if (e.TabPage == mGLLSourceTabPage)
            {
                // The source panel is made visible through the manager first and then refreshed,
                // as the advanced panel is.
                mStepSettingsPanelManager.MakeVisible(mGllSourcePanel);
                mGllSourcePanel.RefreshContents();
            }
        }

        /// <summary>
        /// A tab can be selected only while at least one of the other two tab pages is enabled; for
        /// example, if the module and source pages are both disabled, switching to the advanced tab
        /// is cancelled.
        /// </summary>
        private void mTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == mAdvanceTabPage)
            {
                if (!mModuleTabPage.Enabled && ! mGLLSourceTabPage.Enabled)
                {
                    e.Cancel = true;
                }
            }
            else if (e.TabPage == mModuleTabPage)
            {
                if (!mAdvanceTabPage.Enabled && ! mGLLSourceTabPage.Enabled)
                {
                    e.Cancel = true;
                }
            }
            else if (e.TabPage == mGLLSourceTabPage)
            {
                if (!mAdvanceTabPage.Enabled && ! mModuleTabPage.Enabled)
                {
                    e.Cancel = true;
                }
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl mTabControl;
        private System.Windows.Forms.TabPage mModuleTabPage;
        private System.Windows.Forms.TabPage mAdvanceTabPage;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private StepLabVIEWNXGModuleSettingsCtrl mLabVIEWNXGModuleSettingsPanel;
        private BLVAdvanceSettingsDialog mBLVAdvanceSettingsPanel;
        private System.Windows.Forms.TabPage mGLLSourceTabPage;
        private BLVGLLSourcePanel mGllSourcePanel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mModuleTabPage = new System.Windows.Forms.TabPage();
            this.mLabVIEWNXGModuleSettingsPanel = new StepLabVIEWNXGModuleSettingsCtrl();
            this.mAdvanceTabPage = new System.Windows.Forms.TabPage();
            this.mBLVAdvanceSettingsPanel = new BLVAdvanceSettingsDialog();
            this.mGLLSourceTabPage = new System.Windows.Forms.TabPage();
            this.mGllSourcePanel = new BLVGLLSourcePanel();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mTabControl.SuspendLayout();
            this.mModuleTabPage.SuspendLayout();
            this.mAdvanceTabPage.SuspendLayout();
            this.mGLLSourceTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTabControl
            // 
            this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTabControl.Controls.Add(this.mModuleTabPage);
            this.mTabControl.Controls.Add(this.mAdvanceTabPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 5);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(800, 469);
            this.mTabControl.TabIndex = 0;
            this.mTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.mTabControl_Selecting);
            this.mTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.mTabControl_Selected);
            // 
            // mModuleTabPage
            // 
            this.mModuleTabPage.Controls.Add(this.mLabVIEWNXGModuleSettingsPanel);
            this.mModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mModuleTabPage.Name = "mModuleTabPage";
            this.mModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mModuleTabPage.Size = new System.Drawing.Size(792, 443);
            this.mModuleTabPage.TabIndex = 0;
            this.mModuleTabPage.Text = "STEP_CFG_DLG_MODULE_TAB_CAPTION";
            this.mModuleTabPage.UseVisualStyleBackColor = true;
            // 
            // mLabVIEWNXGModuleSettingsPanel
            // 
            this.mLabVIEWNXGModuleSettingsPanel.AutoScroll = true;
            this.mLabVIEWNXGModuleSettingsPanel.AutoScrollMinSize = new System.Drawing.Size(752, 230);
            this.mLabVIEWNXGModuleSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mLabVIEWNXGModuleSettingsPanel.CausesValidation = false;
            this.mLabVIEWNXGModuleSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLabVIEWNXGModuleSettingsPanel.HelpPanelCollapsed = false;
            this.mLabVIEWNXGModuleSettingsPanel.IsHelpControlDocked = true;
            this.mLabVIEWNXGModuleSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.mLabVIEWNXGModuleSettingsPanel.Name = "mLabVIEWNXGModuleSettingsPanel";
            this.mLabVIEWNXGModuleSettingsPanel.ResourceStringCategory = "STEP_MODULE_LVNXG_SETTINGS";
            this.mLabVIEWNXGModuleSettingsPanel.Size = new System.Drawing.Size(786, 437);
            this.mLabVIEWNXGModuleSettingsPanel.SupportsParameterLogging = true;
            this.mLabVIEWNXGModuleSettingsPanel.TabIndex = 0;
            this.mLabVIEWNXGModuleSettingsPanel.TSApplication = null;
            // 
            // mAdvanceTabPage
            // 
            this.mAdvanceTabPage.Controls.Add(this.mBLVAdvanceSettingsPanel);
            this.mAdvanceTabPage.Location = new System.Drawing.Point(4, 22);
            this.mAdvanceTabPage.Name = "mAdvanceTabPage";
            this.mAdvanceTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mAdvanceTabPage.Size = new System.Drawing.Size(792, 443);
            this.mAdvanceTabPage.TabIndex = 1;
            this.mAdvanceTabPage.Text = "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION";
            this.mAdvanceTabPage.UseVisualStyleBackColor = true;
            // 
            // mBLVAdvanceSettingsPanel
            // 
            this.mBLVAdvanceSettingsPanel.AutoScroll = true;
            this.mBLVAdvanceSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mBLVAdvanceSettingsPanel.CausesValidation = false;
            this.mBLVAdvanceSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBLVAdvanceSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mBLVAdvanceSettingsPanel.ModulePanel = null;
            this.mBLVAdvanceSettingsPanel.Name = "mBLVAdvanceSettingsPanel";
            this.mBLVAdvanceSettingsPanel.ResourceStringCategory = "STEP_MODULE_LVNXG_SETTINGS";
            this.mBLVAdvanceSettingsPanel.Size = new System.Drawing.Size(786, 437);
            this.mBLVAdvanceSettingsPanel.TabIndex = 0;
            this.mBLVAdvanceSettingsPanel.TSApplication = null;
            // 
            // mGLLSourceTabPage
            // 
            this.mGLLSourceTabPage.Controls.Add(this.mGllSourcePanel);
            this.mGLLSourceTabPage.Location = new System.Drawing.Point(4, 22);
            this.mGLLSourceTabPage.Name = "mGLLSourceTabPage";
            this.mGLLSourceTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mGLLSourceTabPage.Size = new System.Drawing.Size(792, 443);
            this.mGLLSourceTabPage.TabIndex = 2;
            this.mGLLSourceTabPage.Text = "STEP_CFG_DLG_GLL_SOURCE_CODE_TAB_CAPTION";
            this.mGLLSourceTabPage.UseVisualStyleBackColor = true;
            // 
            // mGllSourcePanel
            // 
            this.mGllSourcePanel.AutoScroll = true;
            this.mGllSourcePanel.BackColor = System.Drawing.Color.Transparent;
            this.mGllSourcePanel.CausesValidation = false;
            this.mGllSourcePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mGllSourcePanel.Location = new System.Drawing.Point(3, 3);
            this.mGllSourcePanel.ModulePanel = null;
            this.mGllSourcePanel.Name = "mGllSourcePanel";
            this.mGllSourcePanel.ResourceStringCategory = "STEP_MODULE_LVNXG_SETTINGS";
            this.mGllSourcePanel.Size = new System.Drawing.Size(786, 437);
            this.mGllSourcePanel.TabIndex = 0;
            this.mGllSourcePanel.TSApplication = null;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 480);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 10;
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
            this.mCancelButton.TabIndex = 9;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(656, 480);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 8;
            this.mOKButton.Text = "ok_btn";
            // 
            // LabVIEWNXGModuleSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(824, 515);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mTabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabVIEWNXGModuleSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LabVIEWNXGModuleSettingsDialog";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LabVIEWNXGModuleSettingsDialog_HelpRequested);
            this.mTabControl.ResumeLayout(false);
            this.mModuleTabPage.ResumeLayout(false);
            this.mAdvanceTabPage.ResumeLayout(false);
            this.mGLLSourceTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
