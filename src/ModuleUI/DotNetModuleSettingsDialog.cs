/*
 * Shows a step's .NET module settings on a Module tab and a Code tab in a modal dialog. Display
 * packs its arguments into a DisplayParams object, runs DoDisplay through
 * MiscUtil.CallInStaThread, and then reads that object's Cancelled and ModifiedFile fields.
 * DoDisplay prepares the image and text-rendering helpers, builds the dialog and shows it inside a
 * MakeModal scope. The constructor hands both panels to one StepSettingsPanelDialogManager.
 * OnFormClosed takes the edit result from that manager and stores the panel layout and dialog size
 * in static fields, so the next dialog in the same process opens with them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using NationalInstruments.TestStand.TSUtils;
using TS = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;


namespace ModuleUI
{
    public class DotNetModuleSettingsDialog : System.Windows.Forms.Form
    {
        #region Private data fields

        /// <summary>
        /// Bit flags tested against specifyModuleOptions in the constructor.
        /// </summary>
        private const int ModuleSettingAdapterOnly = 1;
        private const int DontSupportNoLogParams = 16;
        private const int DotNetModuleHelpTopic = 9303;
        private const string DotNetIconFileName = "dotnet.ico";
        private const string DotNetAdapterCategory = "DOTNET_ADAPTER";
        private const string CommonDialogCategory = "COMMON_DLG";

        private StepSettingsPanelDialogManager mStepSettingsPanelManager;
        private bool mModifiedFile = false;
        private TS.Engine mEngine = null;
        /// <summary>
        /// Static, so one layout and size is shared by every instance; OnFormClosed writes them and
        /// the constructor reads them back.
        /// </summary>
        private static DotNetModuleLayout sPanelLayout = new DotNetModuleLayout();
        private static Size sDialogSize = new Size(840, 433);

        /// <summary>
        /// Carries the inputs to DoDisplay and its results back to Display, because a
        /// ParameterizedThreadStart takes one object and returns nothing.
        /// </summary>
        private class DisplayParams
        {
            public TS.Engine Engine;
            public TS.Step Step;
            public int SpecifyModuleOptions;
            public bool ModifiedFile;
            public bool Cancelled;
        }
        #endregion

        #region Construction, Destruction, Initialization

        public DotNetModuleSettingsDialog(TS.Step step, TS.Engine engine, int specifyModuleOptions)
        {
            InitializeComponent();

            // Determine from the parameters what specify module options are applicable.
            bool steppingModuleSettings = ((specifyModuleOptions & ModuleSettingAdapterOnly) != 0);
            // Logging is supported when bit 16 is clear; for example options 17 gives
            // steppingModuleSettings true and supportsParameterLogging false.
            bool supportsParameterLogging = ((specifyModuleOptions & DontSupportNoLogParams) == 0);

            mEngine = engine;

            DialogEditSupport.HandleIEditSupportKeys(this);

            Icon = MiscUtil.GetIconFromTSIconFile(DotNetIconFileName, mEngine);

            // These resource strings replace the Text values set in InitializeComponent, so the
            // constructor must run InitializeComponent first.
            Text = MiscUtil.RString(mEngine, DotNetAdapterCategory, "SPEC_MOD_DLG_CAPTION");

            mModuleTabPage.Text = MiscUtil.RString(mEngine, DotNetAdapterCategory, "STEP_CFG_DLG_MODULE_TAB_CAPTION");
            mCodeTabPage.Text = MiscUtil.RString(mEngine, DotNetAdapterCategory, "STEP_CFG_DLG_EDIT_CODE_TAB_CAPTION");

            mOKButton.Text = MiscUtil.RString(mEngine, CommonDialogCategory, "OK_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, CommonDialogCategory, "HELP_BTN_LABEL");
            mCancelButton.Text = MiscUtil.RString(mEngine, CommonDialogCategory, "CANCEL_BTN_LABEL");

            mDotNetModuleSettingsPanel.SetDialogMode(true);

            mDotNetModuleSettingsPanel.SupportsParameterLogging = supportsParameterLogging;

            TS.SequenceContext context = engine.NewEditContext(step as TS.PropertyObject, null, out _);
            // One manager serves both panels, and OnFormClosed asks it for the result of the edit.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, context, steppingModuleSettings);
   
            mStepSettingsPanelManager.Initialize(mDotNetModuleSettingsPanel);
            mStepSettingsPanelManager.Initialize(mDotNetEditCodePanel);

            // Make the panel visible since the dialog wasn't created with a TS.SequenceContext.
            mStepSettingsPanelManager.MakeVisible(mDotNetModuleSettingsPanel);
            mStepSettingsPanelManager.MakeVisible(mDotNetEditCodePanel);

            // The layout and size saved when the last dialog closed are applied here; a user who
            // resized to 900 by 500 gets that size the next time.
            mDotNetModuleSettingsPanel.SetLayout(sPanelLayout);
            Size = sDialogSize;

            // If the assembly specifier has not been explicitly set by the user, then
            // select the last specified assembly (as given by the assembly saved in the last
            // loaded module file) and the last specified class within the assembly, if any.
            mDotNetModuleSettingsPanel.SelectLastUsedAssemblyAndClassIfEmpty();
        }

        public static bool Display(TS.Engine engine, TS.Step step, int specifyModuleOptions, out bool cancelled)
        {
            // This holds the parameters and the return values of the DoDisplay()
            // function that is executed in a seperate thread.
            DisplayParams displayParams = new DisplayParams();
            displayParams.Engine = engine;
            displayParams.Step = step;
            displayParams.SpecifyModuleOptions = specifyModuleOptions;

            // Cancelled and ModifiedFile are read from displayParams only after this call, since
            // DoDisplay writes them there.
            MiscUtil.CallInStaThread( new ParameterizedThreadStart(DoDisplay), displayParams);
            cancelled = displayParams.Cancelled;
            return displayParams.ModifiedFile;
        }

        private static void DoDisplay(Object parameters)
        {
            DisplayParams displayParams = (DisplayParams)parameters;

            TS.Engine engine = displayParams.Engine;
            TS.Step step = displayParams.Step;
            int specifyModuleOptions = displayParams.SpecifyModuleOptions;


            NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);


            MiscUtil.InitializeApplicationToUseGDITextRendering();
            // Sets a static engine reference before the dialog is built.
            EnumerationInfoHelper.Engine = engine;

            using (DotNetModuleSettingsDialog dialog = new DotNetModuleSettingsDialog(step, engine, specifyModuleOptions))
            {
                using (MakeModal makeModal = new MakeModal(engine))
                {
                    
                    UIStyler.ApplyStyle(dialog);
                    // The Cancel button carries DialogResult.Cancel, and closing the modal form
                    // from its title bar also yields Cancel, so both count as cancelled.
                    displayParams.Cancelled = (dialog.ShowDialog() == DialogResult.Cancel);
                    // ShowDialog has returned and OnFormClosed has already run, so ModifiedFile
                    // now holds the value AfterEdit returned.
                    displayParams.ModifiedFile = dialog.ModifiedFile;
                }
            }
        }

        public bool ModifiedFile {get{ return mModifiedFile; }}

        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Runs on OK and on Cancel alike; the manager's return value alone decides
            // ModifiedFile.
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
            // The layout and size are kept whether or not the user cancelled.
            sPanelLayout = mDotNetModuleSettingsPanel.GetLayout();
            sDialogSize = Size;
        }
        #endregion

        #region Event handlers

        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            DisplayHelpTopic();
        }

        private void DotNetModuleSettingsDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            DisplayHelpTopic();
        }

        private void DisplayHelpTopic()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, DotNetModuleHelpTopic);
        }

        /// <summary>
        /// The Code tab is refreshed each time it is selected, so it reflects changes made on the
        /// Module tab meanwhile.
        /// </summary>
        private void mTabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if(e.TabPage == mCodeTabPage)
            {
                mDotNetEditCodePanel.RefreshContents();
            }
        }

        #endregion

        #region Dispose and Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private ModuleUI.StepDotNetModuleSettingsCtrl mDotNetModuleSettingsPanel;
        private System.Windows.Forms.TabControl mTabControl;
        private System.Windows.Forms.TabPage mModuleTabPage;
        private System.Windows.Forms.TabPage mCodeTabPage;
        private ModuleUI.DotNetEditCodePanel mDotNetEditCodePanel;

        /// <summary>
        /// Only the components container is disposed here; controls added to Controls are disposed
        /// by the base Form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The designer lays the dialog out at 824 by 395; the constructor then sets Size to the
        /// saved sDialogSize and overwrites the Text values set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mModuleTabPage = new System.Windows.Forms.TabPage();
            this.mDotNetModuleSettingsPanel = new ModuleUI.StepDotNetModuleSettingsCtrl();
            this.mCodeTabPage = new System.Windows.Forms.TabPage();
            this.mDotNetEditCodePanel = new ModuleUI.DotNetEditCodePanel();
            this.mTabControl.SuspendLayout();
            this.mModuleTabPage.SuspendLayout();
            this.mCodeTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 360);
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
            this.mCancelButton.Location = new System.Drawing.Point(737, 360);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 6;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(656, 360);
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
            this.mTabControl.Controls.Add(this.mCodeTabPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 5);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(800, 349);
            this.mTabControl.TabIndex = 9;
            this.mTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.mTabControl_Selected);
            // 
            // mModuleTabPage
            // 
            this.mModuleTabPage.Controls.Add(this.mDotNetModuleSettingsPanel);
            this.mModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mModuleTabPage.Name = "mModuleTabPage";
            this.mModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mModuleTabPage.Size = new System.Drawing.Size(792, 323);
            this.mModuleTabPage.TabIndex = 0;
            this.mModuleTabPage.Text = "STEP_CFG_DLG_MODULE_TAB_CAPTION";
            this.mModuleTabPage.UseVisualStyleBackColor = true;
            // 
            // mDotNetModuleSettingsPanel
            // 
            this.mDotNetModuleSettingsPanel.AutoScroll = true;
            this.mDotNetModuleSettingsPanel.AutoScrollMinSize = new System.Drawing.Size(518, 194);
            this.mDotNetModuleSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mDotNetModuleSettingsPanel.CausesValidation = false;
            this.mDotNetModuleSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mDotNetModuleSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mDotNetModuleSettingsPanel.Name = "mDotNetModuleSettingsPanel";
            this.mDotNetModuleSettingsPanel.ResourceStringCategory = "STEP_MODULE_DOTNET_SETTINGS";
            this.mDotNetModuleSettingsPanel.Size = new System.Drawing.Size(786, 317);
            this.mDotNetModuleSettingsPanel.TabIndex = 8;
            // 
            // mCodeTabPage
            // 
            this.mCodeTabPage.Controls.Add(this.mDotNetEditCodePanel);
            this.mCodeTabPage.Location = new System.Drawing.Point(4, 22);
            this.mCodeTabPage.Name = "mCodeTabPage";
            this.mCodeTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mCodeTabPage.Size = new System.Drawing.Size(784, 323);
            this.mCodeTabPage.TabIndex = 1;
            this.mCodeTabPage.Text = "STEP_CFG_DLG_EDIT_CODE_TAB_CAPTION";
            this.mCodeTabPage.UseVisualStyleBackColor = true;
            // 
            // mDotNetEditCodePanel
            // 
            this.mDotNetEditCodePanel.AssemblySpecifier = null;
            this.mDotNetEditCodePanel.AutoScroll = true;
            this.mDotNetEditCodePanel.AutoScrollMinSize = new System.Drawing.Size(100, 50);
            this.mDotNetEditCodePanel.BackColor = System.Drawing.Color.Transparent;
            this.mDotNetEditCodePanel.CausesValidation = false;
            this.mDotNetEditCodePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mDotNetEditCodePanel.Location = new System.Drawing.Point(3, 3);
            this.mDotNetEditCodePanel.Name = "mDotNetEditCodePanel";
            this.mDotNetEditCodePanel.ResourceStringCategory = "STEP_MODULE_DOTNET_SETTINGS";
            this.mDotNetEditCodePanel.Size = new System.Drawing.Size(778, 317);
            this.mDotNetEditCodePanel.TabIndex = 0;
            // 
            // DotNetModuleSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(824, 395);
            this.Controls.Add(this.mTabControl);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(544, 320);
            this.Name = "DotNetModuleSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DOTNET_SPECIFY_MODULE_DIALOG";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DotNetModuleSettingsDialog_HelpRequested);
            this.mTabControl.ResumeLayout(false);
            this.mModuleTabPage.ResumeLayout(false);
            this.mCodeTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
