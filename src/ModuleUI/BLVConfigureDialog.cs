/*
 * Shows a modal settings form for the adapter that the engine returns for the key "LabVIEW NXG
 * Adapter", and writes the choices back only when the user confirms. Display hands a
 * DisplayParameters object to DisplayImpl on an STA thread. DisplayImpl builds the form, calls
 * Initialize then RefreshView under a wait cursor, shows it, and calls Save on OK. Initialize,
 * Save, RefreshView and the two radio-button handlers share the mIsDevSystem field and keep it in
 * step with the checked button. The early-access setting is read and written through a
 * DisableEarlyAccessUtility rather than through the adapter.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace ModuleUI
{
    /// <summary>
    /// Represents the dialog box used to configure the LabVIEWNXG Adapter.
    /// </summary>
    public class BLVConfigureDialog : System.Windows.Forms.Form
    {
        #region Private Data

        /// <summary>
        /// Set once in the constructor and used for adapter lookup, resource strings, modality and
        /// help.
        /// </summary>
        private readonly Engine mEngine;
        /// <summary>
        /// True when the development server type is selected and false for the run-time type;
        /// Initialize loads it from adapter.ServerInfo, the radio-button handlers change it, and
        /// Save turns it back into a server type.
        /// </summary>
        private bool mIsDevSystem;
        /// <summary>
        /// Backs the DisableEarlyAccessWatermark property, so that setting is stored apart from the
        /// adapter properties.
        /// </summary>
        private DisableEarlyAccessUtility mEarlyAccessWatermarkUtility;

        #endregion Private Data

        #region Public Methods

        /// <summary>
        /// Displays a new dialog.
        /// </summary>
        /// <param name="engine">A reference to the engine.</param>
        /// <param name="cancelled">The OUT variable indicating whether the operation is cancelled or OK/Enter is pressed.</param>
        public static void Display(Engine engine, out bool cancelled)
        {
            DisplayParameters displayParams = new DisplayParameters();
            displayParams.Engine = engine;
            // Windows Forms needs a single-threaded apartment thread. The parameters object is the
            // only way the engine goes in and the cancel result comes out.
            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), displayParams);
            // Cancelled keeps its default false if an exception was caught before the dialog
            // returned, so callers see a failure as not cancelled.
            cancelled = displayParams.Cancelled;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Displays the dialog.
        /// </summary>
        /// <param name="parameters">The parameters accepted by DisplayImpl.</param>
        private static void DisplayImpl(object parameters)
        {
            DisplayParameters displayParams = (DisplayParameters)parameters;
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            // The using block disposes the form even when the catch below handles an exception.
            using (BLVConfigureDialog dialog = new BLVConfigureDialog(displayParams.Engine))
            {
                try
                {
                    // MakeModal stays alive across ShowDialog and Save and is disposed before the
                    // form itself.
                    using (new MakeModal(displayParams.Engine))
                    {
                        UIStyler.ApplyStyle(dialog);
                        // The wait cursor covers only loading the settings and is released before
                        // ShowDialog, so the user never works under it.
                        using (new AutoWaitCursor())
                        {
                            // Initialize must run before RefreshView, because RefreshView only
                            // mirrors mIsDevSystem, which Initialize loads.
                            dialog.Initialize();
                            dialog.RefreshView();
                        }
                        DialogResult dlgResult = dialog.ShowDialog();
                        // Esc and the close box both yield Cancel, through CancelButton and
                        // through closing the modal form; Enter yields OK through AcceptButton.
                        displayParams.Cancelled = (dlgResult == DialogResult.Cancel);
                        if (dlgResult == DialogResult.OK)
                        {
                            // Nothing is written unless the result is OK, so cancelling leaves the
                            // adapter settings and the early-access flag unchanged.
                            dialog.Save(displayParams);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from setup, display or Save lands here. The %1 in the resource
                    // template is replaced with the exception text, and the message is shown to
                    // the user instead of being rethrown.
                    string displayMessage = MiscUtil.RString(displayParams.Engine, "LVNXG_SELECT_MODULE_DIALOG", "GENERAL_ERROR");
                    displayMessage = displayMessage.Replace("%1", MiscUtil.GetExceptionMessage(displayParams.Engine, exception));
                    MiscUtil.DisplayErrorMessage(displayParams.Engine, string.Empty, displayMessage);
                }
            }
        }

        /// <summary>
        /// Saves the configuration settings.
        /// </summary>
        /// <param name="displayParams">The DisplayParameters which stores the engine.</param>
        private void Save(DisplayParameters displayParams)
        {
            // The adapter is looked up again by key name rather than reusing the reference from
            // Initialize.
            LabVIEWNXGAdapter adapter = mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            // Example: with the development radio button checked, mIsDevSystem is true and
            // LVNXGServerDev is stored; otherwise LVNXGServerRTE is stored.
            adapter.ServerInfo = mIsDevSystem ? LabVIEWNXGServerTypes.LVNXGServerDev : LabVIEWNXGServerTypes.LVNXGServerRTE;
            adapter.AutoBuildComponentOutput = mAutoBuildCheckBox.Checked;
            adapter.ValidateGLLPath = mValidateGLLPath.Checked;
            // Written through the utility, not the adapter.
            this.DisableEarlyAccessWatermark = mEarlyAcessCheckBox.Checked;
        }


        /// <summary>
        /// Gets the current value stored in the LabVIEWNXGAdapter registry.
        /// </summary>
        private void Initialize()
        {
            LabVIEWNXGAdapter adapter = mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            string version = "2.0";
            string supportedVersion;
            string runtimeVersion;
            // If LabVIEW NXG is not installed do not let the user configure the server.
            if (!adapter.IsLabVIEWNXGInstalled(out version, out supportedVersion, out runtimeVersion))
            {
                // When the install check returns false, the server choice and both adapter
                // checkboxes are disabled, but their values are still loaded below, and Save
                // writes them back on OK.
                mBLVDevRadioButton.Enabled = false;
                mSelectServerGroupBox.Enabled = false;
                mAutoBuildCheckBox.Enabled = false;
                mValidateGLLPath.Enabled = false;
            }
            // Update the radio button labels.
            string devLabel = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "LVNXG_DEV");
            // The development label is a resource template whose %1 becomes the version string
            // returned by the install check.
            mBLVDevRadioButton.Text = devLabel.Replace("%1", version);

            mSelectServerGroupBox.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "ADP_CFG_SELECT_SERVER_HDR");
            mBLVRunTimeRadioButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "LVNXG_RTE");
            mOKButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "HELP");

            mValidateGLLPath.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "ADP_CFG_VALIDATE_GLL_PATH");

            LabVIEWNXGServerTypes serverType = adapter.ServerInfo;
            // Only LVNXGServerDev counts as development; any other stored server type selects the
            // run-time button.
            mIsDevSystem = (serverType == LabVIEWNXGServerTypes.LVNXGServerDev);

            // Assigning Checked raises CheckedChanged when the value changes. A stored true
            // therefore runs mAutoBuildCheckBox_CheckedChanged, which checks and disables the
            // validate box before the next line assigns its stored value.
            mAutoBuildCheckBox.Checked = adapter.AutoBuildComponentOutput;
            mValidateGLLPath.Checked = adapter.ValidateGLLPath;
            // Read from the utility, not the adapter.
            mEarlyAcessCheckBox.Checked = this.DisableEarlyAccessWatermark;

        }

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        private void RefreshView()
        {
            // Both buttons are set explicitly. Each assignment that changes a value raises that
            // button's CheckedChanged handler, which recomputes mIsDevSystem and calls back here.
            // The re-entry stops because assigning an unchanged Checked raises no event.
            mBLVRunTimeRadioButton.Checked = !mIsDevSystem;
            mBLVDevRadioButton.Checked = mIsDevSystem;
        }
        #endregion

        #region Constructors, Destructors, and Finalizers
        /// <summary>
        /// Initializes a new instance of the BLVConfigureDialog class.
        /// </summary>
        /// <param name="engine">A reference to the engine.</param>
        public BLVConfigureDialog(Engine engine)
        {
            // InitializeComponent runs first so the controls exist when Translate receives the
            // form; designer texts such as ADP_CFG_CAPTION are resource keys.
            InitializeComponent();
            mEngine = engine;
            MiscUtil.Translate(mEngine, "LVNXG_ADAPTER", this);
            mEarlyAccessWatermarkUtility = new DisableEarlyAccessUtility(engine);
        }
        #endregion

        #region Controls - Event Handlers
        /// <summary>
        /// Displays the help topic for the dialog.
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            // Also attached to the form's HelpRequested event, so F1 opens the same topic as the
            // Help button.
            TSHelpManager.DisplayHelpTopic(mEngine, 9990);
        }

        /// <summary>
        /// Handles UI changes for Run-time selections.
        /// </summary>
        private void mBLVRunTimeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // An unchecked run-time button means development was chosen, so both handlers arrive
            // at the same value of mIsDevSystem.
            mIsDevSystem = !mBLVRunTimeRadioButton.Checked;
            RefreshView();
        }

        /// <summary>
        /// Handles UI changes for Development selections.
        /// </summary>
        private void mBLVDevRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            mIsDevSystem = mBLVDevRadioButton.Checked;
            RefreshView();
        }

        /// <summary>
        /// Not cached: each get and set goes straight to the utility, so Initialize reads and Save
        /// writes its current stored flag.
        /// </summary>
        private bool DisableEarlyAccessWatermark
        {
            get
            {
                return mEarlyAccessWatermarkUtility.GetDisableEarlyAccessFlag();
            }
            set
            {
                mEarlyAccessWatermarkUtility.SetDisableEarlyAccessFlag(value);
            }
        }

        private void mAutoBuildCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // While auto-build is checked, the validate box is forced checked and disabled.
            // Unchecking auto-build only re-enables it and leaves it checked.
            if(mAutoBuildCheckBox.CheckState == CheckState.Checked)
            {
                mValidateGLLPath.Checked = true;
                mValidateGLLPath.Enabled = false;
            }
            else
            {
                mValidateGLLPath.Enabled = true;
            }
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private System.Windows.Forms.GroupBox mSelectServerGroupBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCancelButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mOKButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mHelpButton;
        private System.Windows.Forms.RadioButton mBLVDevRadioButton;
        private System.Windows.Forms.RadioButton mBLVRunTimeRadioButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mAutoBuildCheckBox;
        private System.Windows.Forms.GroupBox mConfigurationSettingsGroupBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mEarlyAcessCheckBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mValidateGLLPath;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on the managed path; the base class is disposed in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.mSelectServerGroupBox = new System.Windows.Forms.GroupBox();
            this.mBLVDevRadioButton = new System.Windows.Forms.RadioButton();
            this.mBLVRunTimeRadioButton = new System.Windows.Forms.RadioButton();
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAutoBuildCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mConfigurationSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.mValidateGLLPath = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mEarlyAcessCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mSelectServerGroupBox.SuspendLayout();
            this.mConfigurationSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelectServerGroupBox
            // 
            this.mSelectServerGroupBox.Controls.Add(this.mBLVDevRadioButton);
            this.mSelectServerGroupBox.Controls.Add(this.mBLVRunTimeRadioButton);
            this.mSelectServerGroupBox.Location = new System.Drawing.Point(13, 13);
            this.mSelectServerGroupBox.Name = "mSelectServerGroupBox";
            this.mSelectServerGroupBox.Size = new System.Drawing.Size(517, 73);
            this.mSelectServerGroupBox.TabIndex = 0;
            this.mSelectServerGroupBox.TabStop = false;
            this.mSelectServerGroupBox.Text = "ADP_CFG_SELECT_SERVER_HDR";
            // 
            // mBLVDevRadioButton
            // 
            this.mBLVDevRadioButton.AutoSize = true;
            this.mBLVDevRadioButton.Location = new System.Drawing.Point(30, 42);
            this.mBLVDevRadioButton.Name = "mBLVDevRadioButton";
            this.mBLVDevRadioButton.Size = new System.Drawing.Size(73, 17);
            this.mBLVDevRadioButton.TabIndex = 1;
            this.mBLVDevRadioButton.TabStop = true;
            this.mBLVDevRadioButton.Text = "BLV_&DEV";
            this.mBLVDevRadioButton.UseVisualStyleBackColor = true;
            this.mBLVDevRadioButton.CheckedChanged += new System.EventHandler(this.mBLVDevRadioButton_CheckedChanged);
            // 
            // mBLVRunTimeRadioButton
            // 
            this.mBLVRunTimeRadioButton.AutoSize = true;
            this.mBLVRunTimeRadioButton.Location = new System.Drawing.Point(30, 19);
            this.mBLVRunTimeRadioButton.Name = "mBLVRunTimeRadioButton";
            this.mBLVRunTimeRadioButton.Size = new System.Drawing.Size(73, 17);
            this.mBLVRunTimeRadioButton.TabIndex = 0;
            this.mBLVRunTimeRadioButton.TabStop = true;
            this.mBLVRunTimeRadioButton.Text = "BLV_&RTE";
            this.mBLVRunTimeRadioButton.UseVisualStyleBackColor = true;
            this.mBLVRunTimeRadioButton.CheckedChanged += new System.EventHandler(this.mBLVRunTimeRadioButton_CheckedChanged);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(455, 196);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 4;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Location = new System.Drawing.Point(374, 196);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 3;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(13, 196);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mAutoBuildCheckBox
            // 
            this.mAutoBuildCheckBox.Location = new System.Drawing.Point(31, 23);
            this.mAutoBuildCheckBox.Name = "mAutoBuildCheckBox";
            this.mAutoBuildCheckBox.Size = new System.Drawing.Size(239, 17);
            this.mAutoBuildCheckBox.TabIndex = 0;
            this.mAutoBuildCheckBox.Text = "ADP_CFG_AUTO_BUILD_GLL_CHECKBOX";
            this.mAutoBuildCheckBox.UseVisualStyleBackColor = true;
            this.mAutoBuildCheckBox.CheckedChanged += new System.EventHandler(this.mAutoBuildCheckBox_CheckedChanged);
            // 
            // mConfigurationSettingsGroupBox
            // 
            this.mConfigurationSettingsGroupBox.Controls.Add(this.mValidateGLLPath);
            this.mConfigurationSettingsGroupBox.Controls.Add(this.mEarlyAcessCheckBox);
            this.mConfigurationSettingsGroupBox.Controls.Add(this.mAutoBuildCheckBox);
            this.mConfigurationSettingsGroupBox.Location = new System.Drawing.Point(12, 92);
            this.mConfigurationSettingsGroupBox.Name = "mConfigurationSettingsGroupBox";
            this.mConfigurationSettingsGroupBox.Size = new System.Drawing.Size(517, 98);
            this.mConfigurationSettingsGroupBox.TabIndex = 1;
            this.mConfigurationSettingsGroupBox.TabStop = false;
            this.mConfigurationSettingsGroupBox.Text = "ADP_CFG_SETTINGS";
            // 
            // mValidateGLLPath
            // 
            this.mValidateGLLPath.Location = new System.Drawing.Point(31, 46);
            this.mValidateGLLPath.Name = "mValidateGLLPath";
            this.mValidateGLLPath.Size = new System.Drawing.Size(194, 17);
            this.mValidateGLLPath.TabIndex = 1;
            this.mValidateGLLPath.Text = "ADP_CFG_VALIDATE_GLL_PATH";
            this.mValidateGLLPath.UseVisualStyleBackColor = true;
            // 
            // mEarlyAcessCheckBox
            // 
            this.mEarlyAcessCheckBox.Location = new System.Drawing.Point(31, 69);
            this.mEarlyAcessCheckBox.Name = "mEarlyAcessCheckBox";
            this.mEarlyAcessCheckBox.Size = new System.Drawing.Size(279, 17);
            this.mEarlyAcessCheckBox.TabIndex = 2;
            this.mEarlyAcessCheckBox.Text = "ADP_CFG_DISABLE_EARLY_ACCESS_CHECKBOX";
            this.mEarlyAcessCheckBox.UseVisualStyleBackColor = true;
            // 
            // BLVConfigureDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(542, 231);
            this.Controls.Add(this.mConfigurationSettingsGroupBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mSelectServerGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BLVConfigureDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ADP_CFG_CAPTION";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.mHelpButton_Click);
            this.mSelectServerGroupBox.ResumeLayout(false);
            this.mSelectServerGroupBox.PerformLayout();
            this.mConfigurationSettingsGroupBox.ResumeLayout(false);
            this.mConfigurationSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
        /// <summary>
        /// Carries the engine into DisplayImpl and the cancel flag back out, since
        /// ParameterizedThreadStart passes a single object argument.
        /// </summary>
        private class DisplayParameters
        {
            #region Public Data

            internal Engine Engine;
            /// <summary>
            /// Defaults to false, which Display reports when the dialog fails before a result is
            /// recorded.
            /// </summary>
            internal bool Cancelled = false;

            #endregion Public Data
        }
    }
}
