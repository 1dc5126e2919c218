/*
 * Shows a modal two-tab dialog for editing a TestStand step's property-loader settings, and
 * restores the step's PropertyLoaderSources if the user cancels. Display clones that property,
 * packs its arguments into a DisplayParams object and runs DoDisplay on an STA thread. DoDisplay
 * builds an edit context, shows the dialog and writes whether ShowDialog returned Cancel back into
 * the same DisplayParams, which Display then reads. The constructor localizes the captions and
 * registers both settings panels with a StepSettingsPanelDialogManager. The manager's AfterEdit
 * result is stored when the form closes and exposed as ModifiedFile.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using TSHelp = NationalInstruments.TestStand.TSUtils.TSHelpManager;
using TS = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyLoaderSettingsDialog : Form
    {
        /// <summary>
        /// Localize looks up resource strings in this section, using each control's designer text,
        /// such as "CANCEL", as the lookup string.
        /// </summary>
        private const string mLanguageSectionName = "PL_SETTINGS_CONFIG_DLG";

        private StepSettingsPanelDialogManager mStepSettingsConfigurationPanelManager;

        private Button mHelpButton;
        private Button mCancelButton;
        private Button mOKButton;

        /// <summary>
        /// Set only in OnFormClosed from AfterEdit, so it stays false until the form has closed.
        /// </summary>
        private bool mModifiedFile;

        private TS.Engine mEngine;
        private int mHelpID;

        private TabControl mTabControl;
        private TabPage mStepSettingsTab;
        private TabPage mAdvancedStepSettingsTab;
        private PropertyLoaderConfigurationSettingsPanel mPropertyLoaderConfigurationSettingsPanel;
        private PropertyLoaderAdvancedConfigurationSettingsPanel mPropertyLoaderAdvancedConfigurationSettingsPanel;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Static Methods

        /// <summary>
        /// Display the dialog modally and restore the step's sources if the user cancelled.
        /// </summary>
        /// <param name="dlgTitle"></param>
        /// <param name="engine"></param>
        /// <param name="step"></param>
        /// <param name="readOnly"></param>
        /// <param name="helpID"></param>
        public static void Display(string dlgTitle, TS.Engine engine, TS.Step step, bool readOnly, int helpID)
        {
            // Saves a clone of the PropertyLoaderSources property object in case the user
            // cancels the step type configuration dialog.
            TS.PropertyObject backup = step.AsPropertyObject().Clone("PropertyLoaderSources", (int)TS.PropertyOptions.PropOption_CopyAllFlags | (int)TS.PropertyOptions.PropOption_DoNotShareProperties);

            // DoDisplay takes a single object, so every argument travels in one DisplayParams, and
            // the same instance carries Cancelled back to this method.
            DisplayParams parameters = new DisplayParams();
            parameters.DialogTitle = dlgTitle;
            parameters.Engine = engine;
            parameters.Step = step;
            parameters.ReadOnly = readOnly;
            parameters.HelpID = helpID;
            MiscUtil.CallInStaThread(DoDisplay, parameters);
            // Cancelled is read only after CallInStaThread returns; a cancel puts the unshared
            // backup clone back in place of the edited sources.
            if (parameters.Cancelled)
                step.AsPropertyObject().SetPropertyObject("PropertyLoaderSources", (int)TS.PropertyOptions.PropOption_NoOptions, backup);
        }

        private static void DoDisplay(object parameters)
        {
            DisplayParams parms = (DisplayParams)parameters;
            TS.Engine engine = parms.Engine;
            TS.Step step = parms.Step;
            bool readOnly = parms.ReadOnly;
            string dialogTitle = parms.DialogTitle;
            int helpID = parms.HelpID;

            object dummyFile;
            // The edit context supplies the SequenceContext the panels work against; the out file
            // value is not used afterwards.
            TS.SequenceContext sequenceContext = engine.NewEditContext(step.AsPropertyObject(), null, out dummyFile);
            TSUtils.TSImages.Initialize(engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            using (PropertyLoaderSettingsDialog stepSettingsConfigurationDialog = new PropertyLoaderSettingsDialog(dialogTitle, sequenceContext, readOnly, helpID))
            {
                // MakeModal is tied to the engine and is held only while ShowDialog runs; it is
                // released before the dialog itself is disposed.
                using (new MakeModal(engine))
                {
                    UIStyler.ApplyStyle(stepSettingsConfigurationDialog);
                    // The Cancel button, the Escape key (through CancelButton) and closing from
                    // the title bar all make ShowDialog return Cancel.
                    parms.Cancelled = stepSettingsConfigurationDialog.ShowDialog() == DialogResult.Cancel;
                }
            }
        }

        #endregion

        #region Constructors


        public bool ModifiedFile
        {
            get { return mModifiedFile; }
        }


        /// <summary>
        /// InitializeComponent has to run first, because the manager registers panels that it
        /// creates. Each panel is initialized and then made visible, the step-settings panel first
        /// and then the advanced one.
        /// </summary>
        public PropertyLoaderSettingsDialog(string dialogTitle, TS.SequenceContext sequenceContext, bool readOnly, int helpID)
        {
            InitializeComponent();

            Icon = MiscUtil.GetIconFromTSIconFile(MiscUtil.IconStrings.TestStand, sequenceContext.Engine);

            mEngine = sequenceContext.Engine;
            mHelpID = helpID;
            // A help ID of 0 counts as "none given" and is replaced with a fixed default topic;
            // any other value is kept as passed.
            if (mHelpID == 0)
                mHelpID = 2810;

            Localize(dialogTitle);
            mStepSettingsConfigurationPanelManager = new StepSettingsPanelDialogManager(this, sequenceContext.Step, sequenceContext, readOnly);
            mStepSettingsConfigurationPanelManager.Initialize(mPropertyLoaderConfigurationSettingsPanel);
            mStepSettingsConfigurationPanelManager.MakeVisible(mPropertyLoaderConfigurationSettingsPanel);
            mStepSettingsConfigurationPanelManager.Initialize(mPropertyLoaderAdvancedConfigurationSettingsPanel);
            mStepSettingsConfigurationPanelManager.MakeVisible(mPropertyLoaderAdvancedConfigurationSettingsPanel);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// A non-empty caller title is used as given. Otherwise the designer placeholder title is
        /// looked up, while tab and button captions are always looked up.
        /// </summary>
        private void Localize(string dialogTitle)
        {
            if (!string.IsNullOrEmpty(dialogTitle))
                Text = dialogTitle;
            else
                Text = MiscUtil.RString(mEngine, mLanguageSectionName, Text);
            mStepSettingsTab.Text = MiscUtil.RString(mEngine, mLanguageSectionName, mStepSettingsTab.Text);
            mAdvancedStepSettingsTab.Text = MiscUtil.RString(mEngine, mLanguageSectionName, mAdvancedStepSettingsTab.Text);

            mOKButton.Text = MiscUtil.RString(mEngine, mLanguageSectionName, mOKButton.Text);
            mCancelButton.Text = MiscUtil.RString(mEngine, mLanguageSectionName, mCancelButton.Text);
            mHelpButton.Text = MiscUtil.RString(mEngine, mLanguageSectionName, mHelpButton.Text);
        }

        private void InitializeComponent()
        {
            mHelpButton = new System.Windows.Forms.Button();
            mCancelButton = new System.Windows.Forms.Button();
            mOKButton = new System.Windows.Forms.Button();
            mTabControl = new System.Windows.Forms.TabControl();
            mStepSettingsTab = new System.Windows.Forms.TabPage();
            mPropertyLoaderConfigurationSettingsPanel = new PropertyLoaderConfigurationSettingsPanel();
            mAdvancedStepSettingsTab = new System.Windows.Forms.TabPage();
            mPropertyLoaderAdvancedConfigurationSettingsPanel = new PropertyLoaderAdvancedConfigurationSettingsPanel();
            mTabControl.SuspendLayout();
            mStepSettingsTab.SuspendLayout();
            mAdvancedStepSettingsTab.SuspendLayout();
            SuspendLayout();
            // 
            // mHelpButton
            // 
            mHelpButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            mHelpButton.Location = new System.Drawing.Point(0, 269);
            mHelpButton.Name = "mHelpButton";
            mHelpButton.Size = new System.Drawing.Size(75, 23);
            mHelpButton.TabIndex = 7;
            mHelpButton.Text = "HELP";
            mHelpButton.Click += mHelpButton_Click;
            // 
            // mCancelButton
            // 
            mCancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            mCancelButton.Location = new System.Drawing.Point(866, 269);
            mCancelButton.Name = "mCancelButton";
            mCancelButton.Size = new System.Drawing.Size(75, 23);
            mCancelButton.TabIndex = 6;
            mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            mOKButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            mOKButton.Location = new System.Drawing.Point(785, 269);
            mOKButton.Name = "mOKButton";
            mOKButton.Size = new System.Drawing.Size(75, 23);
            mOKButton.TabIndex = 5;
            mOKButton.Text = "OK";
            // 
            // mTabControl
            // 
            mTabControl.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            mTabControl.Controls.Add(mStepSettingsTab);
            mTabControl.Controls.Add(mAdvancedStepSettingsTab);
            mTabControl.Location = new System.Drawing.Point(0, 0);
            mTabControl.Name = "mTabControl";
            mTabControl.SelectedIndex = 0;
            mTabControl.Size = new System.Drawing.Size(945, 263);
            mTabControl.TabIndex = 8;
            // 
            // mStepSettingsTab
            // 
            mStepSettingsTab.Controls.Add(mPropertyLoaderConfigurationSettingsPanel);
            mStepSettingsTab.Location = new System.Drawing.Point(4, 22);
            mStepSettingsTab.Name = "mStepSettingsTab";
            mStepSettingsTab.Padding = new System.Windows.Forms.Padding(3);
            mStepSettingsTab.Size = new System.Drawing.Size(937, 237);
            mStepSettingsTab.TabIndex = 0;
            mStepSettingsTab.Text = "STEP_SETTINGS_TAB";
            mStepSettingsTab.UseVisualStyleBackColor = true;
            // 
            // mPropertyLoaderConfigurationSettingsPanel
            // 
            mPropertyLoaderConfigurationSettingsPanel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            mPropertyLoaderConfigurationSettingsPanel.AutoScroll = true;
            mPropertyLoaderConfigurationSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            mPropertyLoaderConfigurationSettingsPanel.CausesValidation = false;
            mPropertyLoaderConfigurationSettingsPanel.Location = new System.Drawing.Point(6, 6);
            mPropertyLoaderConfigurationSettingsPanel.Name = "mPropertyLoaderConfigurationSettingsPanel";
            mPropertyLoaderConfigurationSettingsPanel.ResourceStringCategory = "PROPERTY_LOADER_STEP_TYPE";
            mPropertyLoaderConfigurationSettingsPanel.Size = new System.Drawing.Size(936, 225);
            mPropertyLoaderConfigurationSettingsPanel.TabIndex = 9;
            mPropertyLoaderConfigurationSettingsPanel.TSApplication = null;
            mPropertyLoaderConfigurationSettingsPanel.VisibleChanged += mPropertyLoaderConfigurationSettingsPanel_VisibleChanged;
            // 
            // mAdvancedStepSettingsTab
            // 
            mAdvancedStepSettingsTab.Controls.Add(mPropertyLoaderAdvancedConfigurationSettingsPanel);
            mAdvancedStepSettingsTab.Location = new System.Drawing.Point(4, 22);
            mAdvancedStepSettingsTab.Name = "mAdvancedStepSettingsTab";
            mAdvancedStepSettingsTab.Padding = new System.Windows.Forms.Padding(3);
            mAdvancedStepSettingsTab.Size = new System.Drawing.Size(937, 237);
            mAdvancedStepSettingsTab.TabIndex = 1;
            mAdvancedStepSettingsTab.Text = "ADV_STEP_SETTINGS_TAB";
            mAdvancedStepSettingsTab.UseVisualStyleBackColor = true;
            // 
            // mPropertyLoaderAdvancedConfigurationSettingsPanel
            // 
            mPropertyLoaderAdvancedConfigurationSettingsPanel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            mPropertyLoaderAdvancedConfigurationSettingsPanel.AutoScroll = true;
            mPropertyLoaderAdvancedConfigurationSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            mPropertyLoaderAdvancedConfigurationSettingsPanel.CausesValidation = false;
            mPropertyLoaderAdvancedConfigurationSettingsPanel.Location = new System.Drawing.Point(3, 6);
            mPropertyLoaderAdvancedConfigurationSettingsPanel.Name = "mPropertyLoaderAdvancedConfigurationSettingsPanel";
            mPropertyLoaderAdvancedConfigurationSettingsPanel.ResourceStringCategory = "PROPERTY_LOADER_STEP_TYPE";
            mPropertyLoaderAdvancedConfigurationSettingsPanel.Size = new System.Drawing.Size(923, 231);
            mPropertyLoaderAdvancedConfigurationSettingsPanel.TabIndex = 0;
            mPropertyLoaderAdvancedConfigurationSettingsPanel.TSApplication = null;
            mPropertyLoaderAdvancedConfigurationSettingsPanel.VisibleChanged += mPropertyLoaderAdvancedConfigurationSettingsPanel_VisibleChanged;
            // 
            // PropertyLoaderSettingsDialog
            // 
            AcceptButton = mOKButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = mCancelButton;
            ClientSize = new System.Drawing.Size(947, 304);
            Controls.Add(mTabControl);
            Controls.Add(mHelpButton);
            Controls.Add(mCancelButton);
            Controls.Add(mOKButton);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(583, 317);
            Name = "PropertyLoaderSettingsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "STEP_SETTINGS_CONFIG_TITLE";
            HelpRequested += PropertyLoaderSettingsDialog_HelpRequested;
            mTabControl.ResumeLayout(false);
            mStepSettingsTab.ResumeLayout(false);
            mAdvancedStepSettingsTab.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Virtual Method Overrides
        /// <summary>
        /// AfterEdit runs on every close, OK or Cancel, after the base handling, so ModifiedFile is
        /// set even when Display later restores the backup.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mModifiedFile = mStepSettingsConfigurationPanelManager.AfterEdit();
        }
        #endregion
        #region Event Handlers

        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            TSHelp.DisplayHelpTopic(mEngine, mHelpID);
        }

        /// <summary>
        /// The panel is refreshed only when it becomes visible, such as when its tab is selected;
        /// hiding it does nothing.
        /// </summary>
        private void mPropertyLoaderConfigurationSettingsPanel_VisibleChanged(object sender, System.EventArgs e)
        {
            if (mPropertyLoaderConfigurationSettingsPanel.Visible)
                mPropertyLoaderConfigurationSettingsPanel.Refresh();
        }

        private void mPropertyLoaderAdvancedConfigurationSettingsPanel_VisibleChanged(object sender, System.EventArgs e)
        {
            if (mPropertyLoaderAdvancedConfigurationSettingsPanel.Visible)
                mPropertyLoaderAdvancedConfigurationSettingsPanel.Refresh();
        }

        /// <summary>
        /// F1 and the Help button open the same topic, taken from mHelpID.
        /// </summary>
        private void PropertyLoaderSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            TSHelp.DisplayHelpTopic(mEngine, mHelpID);
        }
        #endregion

        /// <summary>
        /// A mutable carrier between Display and DoDisplay; DoDisplay writes only Cancelled, and
        /// the other fields are inputs.
        /// </summary>
        private class DisplayParams
        {
            public string DialogTitle;
            public TS.Engine Engine;
            public TS.Step Step;
            public bool ReadOnly;
            public int HelpID;
            public bool Cancelled;
        }

    }

}
