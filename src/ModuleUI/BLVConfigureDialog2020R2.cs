/*
 * Shows a smaller modal settings form for the adapter found under the key "LabVIEW NXG Adapter",
 * with a version label and one auto-build checkbox, and stores the checkbox only when the user
 * confirms. Display passes a DisplayParameters object to DisplayImpl on an STA thread. DisplayImpl
 * constructs the form, loads it with Initialize under a wait cursor, shows it, and calls Save on
 * OK. Initialize and Save each fetch the adapter from the engine by key name, and only the
 * checkbox state passes between them.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace ModuleUI
{
    /// <summary>
    /// Holds a version label, one auto-build checkbox and OK, Cancel and Help buttons; only the
    /// checkbox value is written back.
    /// </summary>
    public class BLVConfigureDialog2020R2 : System.Windows.Forms.Form
    {
        #region Private Data

        /// <summary>
        /// Set once in the constructor and used for adapter lookup, resource strings, modality and
        /// help.
        /// </summary>
        private readonly Engine mEngine;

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
            // Windows Forms needs an STA thread. The parameters object carries the engine in and
            // the cancel flag out.
            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), displayParams);
            // Stays false if an exception was caught before ShowDialog returned.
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
            // The form is disposed by this using block whether or not the catch below runs.
            using (BLVConfigureDialog2020R2 dialog = new BLVConfigureDialog2020R2(displayParams.Engine))
            {
                try
                {
                    using (new MakeModal(displayParams.Engine))
                    {
                        UIStyler.ApplyStyle(dialog);
                        // The wait cursor spans only Initialize and is released before the dialog
                        // is shown.
                        using (new AutoWaitCursor())
                        {
                            dialog.Initialize();
                        }
                        DialogResult dlgResult = dialog.ShowDialog();
                        // Cancel comes from the Cancel button, Esc or closing the form; OK comes
                        // from the OK button or Enter.
                        displayParams.Cancelled = (dlgResult == DialogResult.Cancel);
                        if (dlgResult == DialogResult.OK)
                        {
                            // Cancelling skips Save, so the adapter is left unchanged.
                            dialog.Save(displayParams);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors from setup, display or Save are shown to the user with the %1 in the
                    // resource template replaced by the exception message; they are not rethrown.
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
            LabVIEWNXGAdapter adapter = mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            // Only the auto-build flag is stored.
            adapter.AutoBuildComponentOutput = mAutoBuildCheckBox.Checked;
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
            bool isInstalled = adapter.IsLabVIEWNXGInstalled(out version, out supportedVersion, out runtimeVersion);
            // When the install check fails, the only editable setting is disabled, but its loaded
            // value is still saved on OK.
            if (!isInstalled)
            {
                mAutoBuildCheckBox.Enabled = false;
            }
            // Update the version label.
            string lvnxgVersionLabel = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "LVNXG_DEV");
            // The %1 in the LVNXG_DEV template is replaced with the version string returned by the
            // install check.
            lvnxgVersionLabel = lvnxgVersionLabel.Replace("%1", version);
            if (!isInstalled)
            {
                // When the install check fails, the LVNXG_DEV_RTE resource text is appended after
                // the version text rather than replacing it.
                lvnxgVersionLabel += MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "LVNXG_DEV_RTE");
            }
            mLVNXGVersionLabel.Text = lvnxgVersionLabel;

            mOKButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "HELP");

            // No handler is attached to this checkbox, so this assignment triggers nothing else.
            mAutoBuildCheckBox.Checked = adapter.AutoBuildComponentOutput;
        }

        #endregion

        #region Constructors, Destructors, and Finalizers
        /// <summary>
        /// Initializes a new instance of the BLVConfigureDialog2020R2 class.
        /// </summary>
        /// <param name="engine">A reference to the engine.</param>
        public BLVConfigureDialog2020R2(Engine engine)
        {
            // Controls must exist before Translate receives the form; the designer texts are
            // resource keys.
            InitializeComponent();
            mEngine = engine;
            MiscUtil.Translate(mEngine, "LVNXG_ADAPTER", this);
        }
        #endregion

        #region Controls - Event Handlers
        /// <summary>
        /// Displays the help topic for the dialog.
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            // The same handler is attached to HelpRequested, so F1 and the Help button show one
            // topic.
            TSHelpManager.DisplayHelpTopic(mEngine, 9990);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCancelButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mOKButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mHelpButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mAutoBuildCheckBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mLVNXGVersionLabel;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAutoBuildCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mLVNXGVersionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(607, 84);
            this.mCancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(100, 28);
            this.mCancelButton.TabIndex = 4;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(499, 84);
            this.mOKButton.Margin = new System.Windows.Forms.Padding(4);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(100, 28);
            this.mOKButton.TabIndex = 3;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(17, 84);
            this.mHelpButton.Margin = new System.Windows.Forms.Padding(4);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(100, 28);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mAutoBuildCheckBox
            // 
            this.mAutoBuildCheckBox.Location = new System.Drawing.Point(16, 43);
            this.mAutoBuildCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.mAutoBuildCheckBox.Name = "mAutoBuildCheckBox";
            this.mAutoBuildCheckBox.Size = new System.Drawing.Size(307, 21);
            this.mAutoBuildCheckBox.TabIndex = 0;
            this.mAutoBuildCheckBox.Text = "ADP_CFG_AUTO_BUILD_GLL_CHECKBOX";
            this.mAutoBuildCheckBox.UseVisualStyleBackColor = true;
            // 
            // mLVNXGVersionLabel
            // 
            this.mLVNXGVersionLabel.Location = new System.Drawing.Point(13, 11);
            this.mLVNXGVersionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mLVNXGVersionLabel.Name = "mLVNXGVersionLabel";
            this.mLVNXGVersionLabel.Size = new System.Drawing.Size(124, 17);
            this.mLVNXGVersionLabel.TabIndex = 5;
            this.mLVNXGVersionLabel.Text = "LVNXG_VERSION";
            // 
            // BLVConfigureDialog2020R2
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(723, 127);
            this.Controls.Add(this.mLVNXGVersionLabel);
            this.Controls.Add(this.mAutoBuildCheckBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BLVConfigureDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ADP_CFG_CAPTION";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.mHelpButton_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion Component Designer generated code

        /// <summary>
        /// Needed because ParameterizedThreadStart passes a single object, so the engine and the
        /// result share one instance.
        /// </summary>
        private class DisplayParameters
        {
            #region Public Data

            /// <summary>
            /// A reference to the engine.
            /// </summary>
            internal Engine Engine;
            /// <summary>
            /// False by default, which Display reports when no dialog result was recorded.
            /// </summary>
            internal bool Cancelled = false;

            #endregion Public Data
        }
    }
}
