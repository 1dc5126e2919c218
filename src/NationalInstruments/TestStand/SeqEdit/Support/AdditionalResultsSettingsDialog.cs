/*
 * Shows a dialog for editing a step's additional-results settings and reports whether the user
 * cancelled and whether the step's file was modified. Display packs its arguments into a
 * DisplayParams object and runs DoDisplay on an STA thread. DoDisplay builds an edit context for
 * the step, shows the dialog and copies the results back. The constructor hands the hosted panel
 * to a StepSettingsPanelDialogManager and restores the saved size and layout. On close, AfterEdit
 * decides ModifiedFile, and the size and layout are written to the user-interface engine
 * configuration file.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AdditionalResultsSettingsDialog : Form
    {
        /// <summary>
        /// Key in the user-interface engine configuration file under which the dialog's size and
        /// panel layout are kept between sessions; PersistSettings writes it and LoadSettings reads
        /// it.
        /// </summary>
        private const string AdditionalResultsDialogBoxSettingsProp = "AdditionalResultsSettings.DialogBox";
        private StepSettingsPanelDialogManager mStepSettingsPanelManager;
        /// <summary>
        /// Set only in OnFormClosed from the panel manager's AfterEdit result, so ModifiedFile
        /// stays false until the form has closed.
        /// </summary>
        private bool mModifiedFile = false;
        private Engine mEngine;
        /// <summary>
        /// Help topic shown by both the Help button and an F1 request; a zero passed to the
        /// constructor is replaced with a fixed default.
        /// </summary>
        private int mHelpID;
        private System.ComponentModel.IContainer components;
        private Button mOKButton;
        private AdditionalResultsSettingsPanel mResultCollectionStepSettingsPanel;
        private Button mCancelButton;
        private Button mHelpButton;

        /// <summary>
        /// This method displays a dialog that allows a user to edit the test result options
        /// for a step.  The dialog is displayed in an STA thread.
        /// </summary>
        /// <param name="dlgTitle">
        /// The title of the dialog.  Null or empty string to use the default title string.
        /// </param>
        /// <param name="engine">A reference to the execution engine.</param>
        /// <param name="step">The step being edited.</param>
        /// <param name="readOnly">Specifies whether or not to display in read-only mode.</param>
        /// <param name="helpID">The numeric ID of help to display for the dialog.</param>
        /// <param name="cancelled">Whether or not the dialog was cancelled by the user.</param>
        /// <returns>True if the dialog has made any changes to the file</returns>
        public static bool Display(string dlgTitle, Engine engine, Step step, bool readOnly, int helpID, out bool cancelled)
        {
            // All inputs travel to the STA thread, and both outputs travel back, in this one
            // object, because ParameterizedThreadStart passes a single object argument.
            DisplayParams parameters = new DisplayParams();

            parameters.DialogTitle = dlgTitle;
            parameters.Engine = engine;
            parameters.Step = step;
            parameters.ReadOnly = readOnly;
            parameters.HelpID = helpID;

            MiscUtil.CallInStaThread(new System.Threading.ParameterizedThreadStart(DoDisplay), parameters);

            // The outputs are read from the same DisplayParams object that DoDisplay fills in on
            // the STA thread.
            cancelled = parameters.Cancelled;
            return parameters.ModifiedFile;
        }

        private static void DoDisplay(object parameters)
        {
            DisplayParams prms = (DisplayParams)parameters;

            Engine engine = prms.Engine;
            Step step = prms.Step;
            bool readOnly = prms.ReadOnly;
            string dlgTitle = prms.DialogTitle;
            int helpID = prms.HelpID;

            object editToken;
            // The edit context wraps the step; the constructor later takes the step back out
            // through seqContext.Step rather than receiving it directly.
            SequenceContext seqContext = engine.NewEditContext(step as PropertyObject, null, out editToken);

            // Make sure the GDI TSImages are initialized.  This is usually done on behalf
            // of the engine when it loads a sequence file.  In some cases using standalone
            // property editors it may not have been initialized yet.
            TSImages.Initialize(engine);

            MiscUtil.InitializeApplicationToUseGDITextRendering();

            using (AdditionalResultsSettingsDialog dlg = new AdditionalResultsSettingsDialog(dlgTitle, seqContext, readOnly, helpID))
            {
                using (new MakeModal(engine))
                {
                    UIStyler.ApplyStyle(dlg);
                    // ShowDialog returns only after the form has closed, so OnFormClosed has
                    // already set ModifiedFile when it is read on the next line; any result other
                    // than Cancel, such as OK, counts as not cancelled.
                    prms.Cancelled = (dlg.ShowDialog() == DialogResult.Cancel);
                    prms.ModifiedFile = dlg.ModifiedFile;
                }
            }
        }

        public AdditionalResultsSettingsDialog(string dialogTitle, SequenceContext sequenceContext, bool readOnly, int helpID)
        {
            InitializeComponent();

            mEngine = sequenceContext.Engine;
            mHelpID = helpID;
            // Zero means no help ID was supplied; for example, Display called with helpID 0 shows
            // the default topic when Help is pressed.
            if (mHelpID == 0)
            {
                mHelpID = 811;
            }
            // A null or empty title falls back to the localized title resource.
            if (!String.IsNullOrEmpty(dialogTitle))
            {
                this.Text = dialogTitle;
            }
            else
            {
                this.Text = MiscUtil.RString(sequenceContext.Engine, "ADDITIONAL_RESULTS_DLG", "DLG_TITLE");
            }

            // The designer's placeholder button texts are replaced with localized strings from the
            // engine's resources.
            mOKButton.Text = MiscUtil.RString(sequenceContext.Engine, "COMMON_DLG", "OK_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(sequenceContext.Engine, "COMMON_DLG", "HELP_BTN_LABEL");
            mCancelButton.Text = MiscUtil.RString(sequenceContext.Engine, "COMMON_DLG", "CANCEL_BTN_LABEL");


            // The manager is created and the panel initialized before LoadSettings, so the saved
            // layout is applied to a control that is already set up.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, sequenceContext.Step, sequenceContext, readOnly);
            mStepSettingsPanelManager.Initialize(mResultCollectionStepSettingsPanel);
            mStepSettingsPanelManager.MakeVisible(mResultCollectionStepSettingsPanel);

            // Runs last so stored Width and Height override the designer's ClientSize; values that
            // were never saved keep the designer defaults.
            LoadSettings();
        }

        public bool ModifiedFile
        {
            get { return mModifiedFile; }
        }

        /// <summary>
        /// Save to the engine configuration
        /// </summary>
        private void PersistSettings()
        {
            // A new container is built on each save, so the stored entry holds exactly the current
            // values rather than a merge with older ones.
            PropertyObject pySettings = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);

            pySettings.SetValNumber("Width", (int)PropertyOptions.PropOption_InsertIfMissing, Width);
            pySettings.SetValNumber("Height", (int)PropertyOptions.PropOption_InsertIfMissing, Height);

            AdditionalResultsUserControl.AdditionalResultsPanelLayout layout = mResultCollectionStepSettingsPanel.AdditionalResultsUserControl.GetLayout();
            // Reflection walks the layout's public fields and stores each int-valued one under its
            // own field name; fields holding any other type are skipped. LoadSettings looks the
            // values up by the same names, so renaming a field loses its stored value.
            foreach (FieldInfo fieldInfo in layout.GetType().GetFields())
            {
                string fieldName = fieldInfo.Name;
                object value = fieldInfo.GetValue(layout);

                if (value is int)
                    pySettings.SetValNumber(fieldName, (int)PropertyOptions.PropOption_InsertIfMissing, (int) value);
            }
            PropertyObjectFile fileEngine = mEngine.GetEngineConfigFile(NationalInstruments.TestStand.Interop.API.PropertyObjectFileTypes.PropertyObjectFileType_UserInterface);
            fileEngine.Data.SetPropertyObject(AdditionalResultsDialogBoxSettingsProp, (int)PropertyOptions.PropOption_InsertIfMissing, pySettings);
            // Raises the file's change count so the configuration file is seen as modified.
            fileEngine.IncChangeCount();
        }

        /// <summary>
        /// Load settings from the engine configuration
        /// </summary>
        private void LoadSettings()
        {
            // From TS engine configuration
            PropertyObject pySettings = mEngine.GetEngineConfigFile(NationalInstruments.TestStand.Interop.API.PropertyObjectFileTypes.PropertyObjectFileType_UserInterface).Data;
            // When nothing was ever saved, the designer sizes and the control's default layout are
            // left as they are.
            if (pySettings.Exists(AdditionalResultsDialogBoxSettingsProp, 0))
            {
                PropertyObject subprop = pySettings.GetPropertyObject(AdditionalResultsDialogBoxSettingsProp, 0);

                if (subprop.Exists("Width", 0))
                    Width = (int)subprop.GetValNumber("Width", 0);
                if (subprop.Exists("Height", 0))
                    Height = (int)subprop.GetValNumber("Height", 0);

                // Starts from a default layout and overwrites only fields that have a stored
                // value; for example, an entry holding only Width and Height leaves every layout
                // field at its default.
                var layout = new AdditionalResultsUserControl.AdditionalResultsPanelLayout();
                foreach (FieldInfo fieldInfo in layout.GetType().GetFields())
                {
                    string fieldName = fieldInfo.Name;
                    if (subprop.Exists(fieldName, 0))
                    {
                        int columnWidth = (int)subprop.GetValNumber(fieldName, 0);
                        fieldInfo.SetValue(layout, columnWidth);
                    }
                }

                mResultCollectionStepSettingsPanel.AdditionalResultsUserControl.SetLayout(layout);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Runs on every close, whether by OK or Cancel; base.OnFormClosed runs first, then
            // AfterEdit reports whether the file changed, and size and layout are saved regardless
            // of the button used.
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
            PersistSettings();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            TSHelpManager.DisplayHelpTopic(mEngine, mHelpID);
        }

        private void AdditionalResultsSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the request handled stops further processing, and F1 then shows the same
            // topic as the Help button.
            hlpevent.Handled = true;
            mHelpButton_Click(sender, new EventArgs());
        }

        private void AdditionalResultsSettingsDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // While the control reports edit mode, the form handles none of these shortcuts.
            if (mResultCollectionStepSettingsPanel.AdditionalResultsUserControl.InEditMode)
                return;

            IEditSupport editSupport = mResultCollectionStepSettingsPanel.AdditionalResultsUserControl;
            // KeyPreview is set in InitializeComponent, so the form sees keys before its child
            // controls. Shift is excluded here because Shift+Delete is the cut shortcut; for
            // example, Shift+Delete skips DoDelete and calls DoCut when CanCut allows it.
            if (e.KeyCode == Keys.Delete && e.Modifiers != Keys.Shift && editSupport.CanDelete())
                editSupport.DoDelete();

            // Ctrl+C and Ctrl+Insert both copy; each command runs only when its matching Can
            // method returns true.
            if ((e.Modifiers == Keys.Control) && ((e.KeyCode == Keys.C) || (e.KeyCode == Keys.Insert)) && (editSupport.CanCopy()))
                editSupport.DoCopy();

            if ((((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.X))
                || ((e.Modifiers == Keys.Shift) && (e.KeyCode == Keys.Delete)))
                && (editSupport.CanCut()))
            {
                editSupport.DoCut();
            }

            // Ctrl+V and Shift+Insert both paste.
            if ((((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.V))
                || ((e.Modifiers == Keys.Shift) && (e.KeyCode == Keys.Insert)))
                && (editSupport.CanPaste()))
            {
                editSupport.DoPaste();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mResultCollectionStepSettingsPanel = new AdditionalResultsSettingsPanel();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(649, 250);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 2;
            this.mOKButton.Text = "ok_btn";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(730, 250);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 3;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 250);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 4;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mResultCollectionStepSettingsPanel
            // 
            this.mResultCollectionStepSettingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mResultCollectionStepSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mResultCollectionStepSettingsPanel.CausesValidation = false;
            this.mResultCollectionStepSettingsPanel.Location = new System.Drawing.Point(12, 12);
            this.mResultCollectionStepSettingsPanel.Name = "mResultCollectionStepSettingsPanel";
            this.mResultCollectionStepSettingsPanel.ResourceStringCategory = "STEP_ADDITIONALRESULTS_SETTINGS";
            this.mResultCollectionStepSettingsPanel.Size = new System.Drawing.Size(801, 209);
            this.mResultCollectionStepSettingsPanel.TabIndex = 1;
            // 
            // AdditionalResultsSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(817, 285);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mResultCollectionStepSettingsPanel);
            this.Controls.Add(this.mOKButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(583, 317);
            this.Name = "AdditionalResultsSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "STEP_RESULT_COLLECTION_SETTINGS";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AdditionalResultsSettingsDialog_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AdditionalResultsSettingsDialog_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Carries the inputs to DoDisplay on the STA thread and brings the Cancelled and
        /// ModifiedFile results back.
        /// </summary>
        private class DisplayParams
        {
            public string DialogTitle;
            public Engine Engine;
            public Step Step;
            public bool ReadOnly;
            public int HelpID;

            // out properties collected from dialog
            public bool ModifiedFile = false;
            public bool Cancelled;

            public DisplayParams()
            {
            }
        }
    }
}
