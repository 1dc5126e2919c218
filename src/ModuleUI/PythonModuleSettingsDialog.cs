/*
 * Shows a modal two-tab dialog that edits a Python step's module and advanced settings, then
 * reports whether the step was modified and whether the user cancelled. Display packs its
 * arguments into a DisplayParameters object, hands it to MiscUtil.CallInStaThread to run
 * DoDisplay, and then reads Cancelled and ModifiedFile back from that same object. The constructor
 * decodes option bits, localizes captions, creates an edit context for the step and registers both
 * panels with a StepSettingsPanelDialogManager. On close, OnFormClosed has the manager apply the
 * edits and saves the panel layout and dialog size in static fields, which the next dialog
 * instance reads back.
 */
namespace ModuleUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.SeqEdit.Support;
    using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
    using NationalInstruments.TestStand.TSUtils;

    // This class displays a dialog that lets the user configure settings for a step that uses this module UI.  The dialog is a tab control where
    // each tab has one top level control.  The controls are declared as fields in this class.
    public class PythonModuleSettingsDialog : System.Windows.Forms.Form
    {
        // This container is used to dispose of components.
        private IContainer components;

        // The prior settings are stored in static variables so the panel layouts are persistent across multiple invocations of the dialog.
        private static PythonPanelLayout sPanelLayout = new PythonPanelLayout();
        /// <summary>
        /// Used only until the first dialog closes; after that, each close overwrites it with the
        /// size the user left the dialog at.
        /// </summary>
        private static System.Drawing.Size sDialogSize = new System.Drawing.Size(870, 553);

        /// <summary>
        /// specifyModuleOptions is a bit set read by the constructor; the return value is the
        /// dialog's ModifiedFile, and cancelled is true when the dialog ended with
        /// DialogResult.Cancel.
        /// </summary>
        public static bool Display(Engine engine, NationalInstruments.TestStand.Interop.API.Step step, int specifyModuleOptions, out bool cancelled)
        {
            DisplayParameters displayParameters = new DisplayParameters();
            displayParameters.Engine = engine;
            displayParameters.Step = step;
            displayParameters.SpecifyModuleOptions = specifyModuleOptions;
            // The thread start delegate takes one object, so DisplayParameters carries both the
            // inputs and the results across the thread boundary.
            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DoDisplay), displayParameters);
            cancelled = displayParameters.Cancelled;
            return displayParameters.ModifiedFile;
        }

        /// <summary>
        /// Images, GDI text rendering and the enumeration helper's engine are all set up before the
        /// dialog is constructed, so they are ready when its controls are built.
        /// </summary>
        private static void DoDisplay(object parameters)
        {
            DisplayParameters displayParameters = (DisplayParameters)parameters;
            Engine engine = displayParameters.Engine;
            NationalInstruments.TestStand.Interop.API.Step step = displayParameters.Step;
            int specifyModuleOptions = displayParameters.SpecifyModuleOptions;
            TSImages.Initialize(engine);

            MiscUtil.InitializeApplicationToUseGDITextRendering();
            EnumerationInfoHelper.Engine = (Engine)engine;
            using (PythonModuleSettingsDialog dialog = new PythonModuleSettingsDialog(step, engine, specifyModuleOptions))
            using (new MakeModal(engine))
            {
                UIStyler.ApplyStyle(dialog);
                // In Windows Forms, closing a modal form with the title bar close box also yields
                // DialogResult.Cancel, so that counts as cancelled just like the Cancel button.
                displayParameters.Cancelled = dialog.ShowDialog() == DialogResult.Cancel;
                // Read after ShowDialog returns but before the dialog is disposed, because
                // OnFormClosed has already set the value by then.
                displayParameters.ModifiedFile = dialog.ModifiedFile;
            }
        }

        private class DisplayParameters
        {
            // public Parameters
            public Engine Engine;
            public NationalInstruments.TestStand.Interop.API.Step Step;
            public int SpecifyModuleOptions;
            public bool ModifiedFile;
            public bool Cancelled;
        }
        /// <summary>
        /// False until OnFormClosed stores the manager's AfterEdit result.
        /// </summary>
        public bool ModifiedFile
        {
            get
            {
                return mModifiedFile;
            }
        }

        // Specify if the step settings dialog should hide the "Step Name" field.

        public PythonModuleSettingsDialog(NationalInstruments.TestStand.Interop.API.Step step, Engine engine, int specifyModuleOptions)
        {
            const int specifyAllowHideStepName = 1;
            // Bit 1 allows the Step Name field to be hidden and bit 16 hides the parameter logging
            // grid; for example, options 17 sets both, and options 0 keeps the name field and
            // shows the grid.
            bool allowHideStepName = ((specifyModuleOptions & specifyAllowHideStepName) != 0) ? true : false;
            const int specifyHideParameterLoggingExpandableGrid = 16;
            bool hideParameterLoggingExpandableGrid = ((specifyModuleOptions & specifyHideParameterLoggingExpandableGrid) != 0) ? true : false;

            // Creates the controls, so it must run before any of the control fields below are
            // touched.
            this.InitializeComponent();
            this.mEngine = engine;
            DialogEditSupport.HandleIEditSupportKeys(this);

            // These resource strings replace the placeholder texts that InitializeComponent
            // assigns to the caption, tabs and buttons.
            this.Icon = NationalInstruments.TestStand.TSUtils.MiscUtil.GetIconFromTSIconFile("PythonAdapt.ico", mEngine);
            this.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "SPEC_MOD_DLG_CAPTION");
            mModuleTabPage.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "STEP_CFG_DLG_MODULE_TAB_CAPTION");
            mAdvancedSettingsTabPage.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION");
            mOKButton.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "COMMON_DLG", "OK_BTN_LABEL");
            mHelpButton.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "COMMON_DLG", "HELP_BTN_LABEL");
            mCancelButton.Text = NationalInstruments.TestStand.TSUtils.MiscUtil.RString(mEngine, "COMMON_DLG", "CANCEL_BTN_LABEL");

            this.mPythonModuleSettingsCtrl.SetDialogMode(true);
            // Inverted because the option bit asks for the grid to be hidden, while the property
            // says whether logging is supported.
            this.mPythonModuleSettingsCtrl.SupportsParameterLogging = !hideParameterLoggingExpandableGrid;

            object stepUI;
            // The edit context built on the step's property object is what the panel manager uses
            // to edit the step.
            SequenceContext seqContext = mEngine.NewEditContext(step.AsPropertyObject(), null, out stepUI);

            // The manager is kept in a field because OnFormClosed calls AfterEdit on it to apply
            // the edits.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, seqContext, allowHideStepName);
            // Both panels are initialized first and then made visible.
            mStepSettingsPanelManager.Initialize(this.mPythonModuleSettingsCtrl);
            mStepSettingsPanelManager.Initialize(this.mPythonAdvancedSettingsPanel);
            mStepSettingsPanelManager.MakeVisible(this.mPythonModuleSettingsCtrl);
            mStepSettingsPanelManager.MakeVisible(this.mPythonAdvancedSettingsPanel);
            // Restores the layout saved by the previous dialog, or a new default layout on first
            // use.
            this.mPythonModuleSettingsCtrl.SetLayout(sPanelLayout);
            // Overrides the designer's ClientSize with the remembered outer size.
            this.Size = sDialogSize;
        }

        // The base class OnFormClosed() method is called when the dialog box is closed.
        // This dialog applies the step edits and remembers the panel layout and dialog size.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Runs on every close, whether the user chose OK or Cancel, and the result becomes
            // ModifiedFile.
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
            sPanelLayout = mPythonModuleSettingsCtrl.GetLayout();
            sDialogSize = this.Size;
        }

        private void DisplayHelpTopic()
        {
            // The Advanced Settings tab gets its own help topic; any other selected tab gets the
            // module topic.
            if (mTabControl.SelectedTab == this.mAdvancedSettingsTabPage)
                NationalInstruments.TestStand.TSUtils.TSHelpManager.DisplayHelpTopic(mEngine, 3847);
            else
                NationalInstruments.TestStand.TSUtils.TSHelpManager.DisplayHelpTopic(mEngine, 3846);

        }

        // Determine which tab is selected.  Then tell that tab to refresh the settings it displays.
        private void mTabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if (e.TabPage == this.mModuleTabPage)
                this.mPythonModuleSettingsCtrl.RefreshContents();
            else if (e.TabPage == this.mAdvancedSettingsTabPage)
                this.mPythonAdvancedSettingsPanel.RefreshContents();
        }

        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            // The Help button and the module control's help request both go through
            // DisplayHelpTopic, so both open the topic for the current tab.
            DisplayHelpTopic();
        }

        private void mPythonModuleSettingsCtrl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayHelpTopic();
        }

        // Dispose of the components.
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, and only if it
            // exists.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the OK and Cancel buttons carry DialogResult values that close the
        /// modal form, AcceptButton and CancelButton bind Enter and Escape to them, and the caption
        /// texts set here are placeholders that the constructor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mModuleTabPage = new System.Windows.Forms.TabPage();
            this.mPythonModuleSettingsCtrl = new StepPythonModuleSettingsCtrl();
            this.mAdvancedSettingsTabPage = new System.Windows.Forms.TabPage();
            this.mPythonAdvancedSettingsPanel = new PythonAdvancedSettingsPanel();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mTabControl.SuspendLayout();
            this.mModuleTabPage.SuspendLayout();
            this.mAdvancedSettingsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTabControl
            // 
            this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTabControl.Controls.Add(this.mModuleTabPage);
            this.mTabControl.Controls.Add(this.mAdvancedSettingsTabPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 0);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(817, 319);
            this.mTabControl.TabIndex = 0;
            this.mTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.mTabControl_Selected);
            // 
            // mModuleTabPage
            // 
            this.mModuleTabPage.Controls.Add(this.mPythonModuleSettingsCtrl);
            this.mModuleTabPage.Location = new System.Drawing.Point(4, 22);
            this.mModuleTabPage.Name = "mModuleTabPage";
            this.mModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mModuleTabPage.Size = new System.Drawing.Size(809, 293);
            this.mModuleTabPage.TabIndex = 0;
            this.mModuleTabPage.Text = "STEP_CFG_DLG_MODULE_TAB_CAPTION";
            this.mModuleTabPage.UseVisualStyleBackColor = true;
            // 
            // mPythonModuleSettingsCtrl
            // 
            this.mPythonModuleSettingsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPythonModuleSettingsCtrl.AutoScroll = true;
            this.mPythonModuleSettingsCtrl.BackColor = System.Drawing.Color.Transparent;
            this.mPythonModuleSettingsCtrl.CausesValidation = false;
            this.mPythonModuleSettingsCtrl.Location = new System.Drawing.Point(3, 3);
            this.mPythonModuleSettingsCtrl.Name = "mPythonModuleSettingsCtrl";
            this.mPythonModuleSettingsCtrl.ResourceStringCategory = "STEP_MODULE_PYTHON_SETTINGS";
            this.mPythonModuleSettingsCtrl.Size = new System.Drawing.Size(803, 287);
            this.mPythonModuleSettingsCtrl.SupportsParameterLogging = true;
            this.mPythonModuleSettingsCtrl.TabIndex = 0;
            this.mPythonModuleSettingsCtrl.TSApplication = null;
            this.mPythonModuleSettingsCtrl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.mPythonModuleSettingsCtrl_HelpRequested);
            // 
            // mAdvancedSettingsTabPage
            // 
            this.mAdvancedSettingsTabPage.Controls.Add(this.mPythonAdvancedSettingsPanel);
            this.mAdvancedSettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this.mAdvancedSettingsTabPage.Name = "mAdvancedSettingsTabPage";
            this.mAdvancedSettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mAdvancedSettingsTabPage.Size = new System.Drawing.Size(809, 293);
            this.mAdvancedSettingsTabPage.TabIndex = 1;
            this.mAdvancedSettingsTabPage.Text = "STEP_CFG_DLG_ADVANCE_SETTINGS_TAB_CAPTION";
            this.mAdvancedSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // mPythonAdvancedSettingsPanel
            // 
            this.mPythonAdvancedSettingsPanel.AutoScroll = true;
            this.mPythonAdvancedSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mPythonAdvancedSettingsPanel.CausesValidation = false;
            this.mPythonAdvancedSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPythonAdvancedSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.mPythonAdvancedSettingsPanel.Name = "mPythonAdvancedSettingsPanel";
            this.mPythonAdvancedSettingsPanel.ResourceStringCategory = "STEP_MODULE_PYTHON_SETTINGS";
            this.mPythonAdvancedSettingsPanel.Size = new System.Drawing.Size(803, 287);
            this.mPythonAdvancedSettingsPanel.TabIndex = 0;
            this.mPythonAdvancedSettingsPanel.TSApplication = null;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 326);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 13;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(754, 326);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 12;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(673, 326);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 11;
            this.mOKButton.Text = "OK";
            // 
            // PythonModuleSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(841, 361);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mTabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PythonModuleSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PythonModuleSettingsDialog";
            this.mTabControl.ResumeLayout(false);
            this.mModuleTabPage.ResumeLayout(false);
            this.mAdvancedSettingsTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in the constructor and used again in OnFormClosed.
        /// </summary>
        private StepSettingsPanelDialogManager mStepSettingsPanelManager;
        private bool mModifiedFile;
        private Engine mEngine;
        private TabControl mTabControl;
        private TabPage mModuleTabPage;
        private TabPage mAdvancedSettingsTabPage;
        private Button mHelpButton;
        private Button mCancelButton;
        private Button mOKButton;
        private StepPythonModuleSettingsCtrl mPythonModuleSettingsCtrl;
        private PythonAdvancedSettingsPanel mPythonAdvancedSettingsPanel;
    }
}
