/*
 * Hosts the LabVIEW NXG module settings panel in a one-tab dialog and reports back whether the
 * step's file was modified and whether the user cancelled. Display packs its inputs into a
 * DisplayParameters object and runs DoDisplay through MiscUtil.CallInStaThread. DoDisplay builds
 * the form and shows it modally. The constructor opens an edit context for the step and wires the
 * panel to a StepSettingsPanelDialogManager, which makes the panel visible in OnShown and finishes
 * the edit in OnFormClosed. The panel layout and the dialog size live in static fields, so each
 * dialog reopens the way the last one closed within the same process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using ModuleUI;
using Application = System.Windows.Forms.Application;

namespace ModuleUI
{
    public class LabVIEWNXGModuleSettingsDialog2020R2 : Form
    {
        /// <summary>
        /// Bit masks tested against specifyModuleOptions. For example, 0x11 sets both flags, and
        /// 0x10 sets only the merging flag.
        /// </summary>
        private const int IncludeGeneralOptionsFlag = 0x1;
        private const int MergingMultipleModulesFlag = 0x10;

        readonly StepSettingsPanelDialogManager mStepSettingsPanelManager;
        bool mModifiedFile;
        /// <summary>
        /// These statics are saved in OnFormClosed and reapplied by the next constructor, so all
        /// instances share the last layout and size.
        /// </summary>
        private static BLVModuleLayout sPanelLayout = new BLVModuleLayout();
        private static Size sDialogSize = new Size(870, 553);         
        NationalInstruments.TestStand.Interop.API.Engine mEngine;
        #region Components

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl mTabControl;
        private System.Windows.Forms.TabPage mModuleTabPage;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private StepLabVIEWNXGModuleSettingsCtrl2020R2 mLabVIEWNXGModuleSettingsPanel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// specifyModuleOptions is decoded through the two flag constants. Every control text is
        /// localized before the panel is configured.
        /// </summary>
        public LabVIEWNXGModuleSettingsDialog2020R2(Step step, Engine engine, int specifyModuleOptions)
        {
            InitializeComponent();

            bool includeGeneralOptions = (specifyModuleOptions & IncludeGeneralOptionsFlag) != 0;
            bool isMergingMultipleModules = (specifyModuleOptions & MergingMultipleModulesFlag) != 0;

            mEngine = engine;
            DialogEditSupport.HandleIEditSupportKeys(this);

            Icon = MiscUtil.GetIconFromTSIconFile("LVNXGAdapt.ico", mEngine);
            this.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "SPEC_MOD_DLG_CAPTION");
            mModuleTabPage.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "STEP_CFG_DLG_MODULE_TAB_CAPTION");
            mOKButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "OK_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "HELP_BTN_LABEL");
            mCancelButton.Text = MiscUtil.RString(mEngine, "COMMON_DLG", "CANCEL_BTN_LABEL");

            mLabVIEWNXGModuleSettingsPanel.SetDialogMode(true);
            mLabVIEWNXGModuleSettingsPanel.SetDialogControls(mOKButton, mCancelButton);

            // Parameter logging is turned off whenever several modules are merged, and left on
            // otherwise.
            mLabVIEWNXGModuleSettingsPanel.SupportsParameterLogging = !isMergingMultipleModules;
            SequenceContext moduleContext = null;
            object editToken; //The token is used internally by the BeginEdit/EndEdit private mechanism to implement undo
            // NewEditContext returns an object. If it is not a SequenceContext, moduleContext
            // stays null and null is handed to the manager.
            if (((IEngine)engine).NewEditContext(step as PropertyObject, null, out editToken) is SequenceContext context)
            {
                moduleContext = context;
            }

            // The manager receives the general-options flag and is initialized with the panel
            // before the saved layout is applied.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, moduleContext, includeGeneralOptions);
            mStepSettingsPanelManager.Initialize(mLabVIEWNXGModuleSettingsPanel);

            mLabVIEWNXGModuleSettingsPanel.SetLayout(sPanelLayout);

            // This replaces the designer ClientSize with the size saved when the previous dialog
            // closed, which starts at 870 by 553.
            Size = sDialogSize;
        }


        public LabVIEWNXGModuleSettingsDialog2020R2()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        
        /// <summary>
        /// MakeVisible runs only after base.OnShown has raised the Shown event, so the form is
        /// already on screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            mStepSettingsPanelManager.MakeVisible(mLabVIEWNXGModuleSettingsPanel);
        }

        // Parameters bundled into a class to simplify marshalling the call for display in an STA thread.
        private class DisplayParameters
        {
            public Engine Engine;
            public Step Step;
            public int SpecifyModuleOptions;
            public bool ModifiedFile;
            public bool Cancelled;
        }

        /// <summary>
        /// Returns true when the file was modified. The results are read from the fields that
        /// DoDisplay fills in once CallInStaThread returns.
        /// </summary>
        public static bool Display(Engine engine, Step step, int specifyModuleOptions, out bool cancelled)
        {
            DisplayParameters parameters = new DisplayParameters
            {
                Engine = engine,
                Step = step,
                SpecifyModuleOptions = specifyModuleOptions
            };
            
            MiscUtil.CallInStaThread(DoDisplay, parameters);
            
            cancelled = parameters.Cancelled;
            return parameters.ModifiedFile;
        }

        /// <summary>
        /// This runs on the STA thread. It sets up the shared images, GDI text rendering and the
        /// engine used by the enumeration helper before it builds the form.
        /// </summary>
        private static void DoDisplay(object parameters)
        {
            DisplayParameters displayParameters = (DisplayParameters)parameters;
            Engine engine = displayParameters.Engine;
            Step step = displayParameters.Step;
            int specifyModuleOptions = displayParameters.SpecifyModuleOptions;

            TSImages.Initialize(engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            EnumerationInfoHelper.Engine = engine;

            //This is done to prevent runtime dialogs spawned after this dialog from being
            // parented to sequence editor.
            using (var mainForm = new LabVIEWNXGModuleSettingsDialog2020R2(step, engine, specifyModuleOptions))
            using (new MakeModal(engine))
            {
                UIStyler.ApplyStyle(mainForm);
                // Cancelled is true only when ShowDialog returns Cancel, as from the Cancel
                // button, Escape (the CancelButton) or the close box. The OK button yields OK.
                displayParameters.Cancelled = mainForm.ShowDialog() == DialogResult.Cancel;
                // ModifiedFile was already stored by OnFormClosed, which runs before ShowDialog
                // returns.
                displayParameters.ModifiedFile = mainForm.ModifiedFile;
            }
        }

        /// <summary>
        /// Returns whether the configured file has been modified or not.
        /// </summary>
        public bool ModifiedFile => mModifiedFile;

        /// <summary>
        /// On close, this ends the edit through the manager and keeps its modified result. It
        /// cancels the panel's initializer only in a 64-bit process, then saves the layout and size
        /// for the next instance.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
            if (Environment.Is64BitProcess)
            {
                mLabVIEWNXGModuleSettingsPanel.CancelBLVInitializer();
            }
            sPanelLayout = mLabVIEWNXGModuleSettingsPanel.GetLayout();
            sDialogSize = Size;
        }

        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            DisplayHelpTopic();
        }

        private void LabVIEWNXGModuleSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayHelpTopic();
        }

        /// <summary>
        /// Both the Help button and F1 (HelpRequested) come here. The topic depends on which tab is
        /// selected.
        /// </summary>
        private void DisplayHelpTopic()
        {
            if (mTabControl.SelectedTab == mModuleTabPage)
            {
                TSHelpManager.DisplayHelpTopic(mEngine, (int)TSHelpTopic.GeneralPropertyOptionsModuleTab);
            }
            else
            {
                TSHelpManager.DisplayHelpTopic(mEngine, (int)TSHelpTopic.ModuleTabLabVIEWNXGAdapter);
            }
        }

        /// <summary>
        /// Selecting the module tab tells the panel that the tab switch does not require loading
        /// the GVI, then refreshes the panel's contents.
        /// </summary>
        private void mTabControl_Selected(object sender, TabControlEventArgs e)
        {

            if (e.TabPage == mModuleTabPage)
            {
                mLabVIEWNXGModuleSettingsPanel.SetDialogTabSwitchDoesNotRequireToLoadGVI(true);
                mLabVIEWNXGModuleSettingsPanel.RefreshContents();
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mModuleTabPage = new System.Windows.Forms.TabPage();
            this.mLabVIEWNXGModuleSettingsPanel = new ModuleUI.StepLabVIEWNXGModuleSettingsCtrl2020R2();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mTabControl.SuspendLayout();
            this.mModuleTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTabControl
            // 
            this.mTabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mTabControl.Controls.Add(this.mModuleTabPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 5);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(800, 469);
            this.mTabControl.TabIndex = 0;
            this.mTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.mTabControl_Selected);
            // 
            // mModuleTabPage
            // 
            this.mModuleTabPage.Controls.Add(this.mLabVIEWNXGModuleSettingsPanel);
            this.mModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mModuleTabPage.Name = "mModuleTabPage";
            this.mModuleTabPage.Padding = new Padding(3);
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
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Bottom)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 480);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 10;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Right | AnchorStyles.Bottom)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(737, 480);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 9;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((AnchorStyles)((AnchorStyles.Right | AnchorStyles.Bottom)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(656, 480);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 8;
            this.mOKButton.Text = "ok_btn";
            // 
            // LabVIEWNXGModuleSettingsDialog2020R2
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
            this.MinimumSize = new System.Drawing.Size(544, 320);
            this.Name = "LabVIEWNXGModuleSettingsDialog2020R2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LabVIEWNXGModuleSettingsDialog2020R2";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LabVIEWNXGModuleSettingsDialog_HelpRequested);
            this.mTabControl.ResumeLayout(false);
            this.mModuleTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
