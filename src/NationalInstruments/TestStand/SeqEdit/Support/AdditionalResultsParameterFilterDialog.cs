/*
 * A dialog for choosing which kinds of parameters to filter and what to do with them when the user
 * clicks OK. The constructor loads the stored filter flags and on-OK check actions from the
 * sequence editor's engine config file, then checks the matching list items. After construction,
 * the ItemCheck handler keeps the filter flags in step with the list. When OK closes the form,
 * FormClosing warns about settings that filter both In and Out, or nothing at all. If the close
 * goes ahead, it writes both values back to the config file. Callers read ParameterFilter and
 * OnOkCheckActions after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Displays the Parameter Filter dialog
    /// </summary>
    public class AdditionalResultsParameterFilterDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Help topic identifier that DoHelp passes to TSHelpManager.DisplayHelpTopic.
        /// </summary>
        const int kParameterFilterDialog = 812;
        /// <summary>
        /// Bit in the constructor's options argument that makes the dialog read-only.
        /// </summary>
        const int kPropertyDialogOptions_ReadOnly = 0x20000;

        /// <summary>
        /// Current filter flags: Default until a stored value is read, then changed one bit at a
        /// time by the ItemCheck handler.
        /// </summary>
        ParameterFilter mParameterFilter = ParameterFilter.Default;
        /// <summary>
        /// Maps a list box item index to its flag, so this order must match the Items order in
        /// InitializeComponent.
        /// </summary>
        List<ParameterFilter> mFilterValues = new List<ParameterFilter>();
        Engine mEngine;
        /// <summary>
        /// Stays false while the constructor calls SetItemChecked, so the ItemCheck handler does
        /// not toggle bits that were just loaded.
        /// </summary>
        bool mInitialized = false;
        /// <summary>
        /// Set only by the OK button's Click, which runs before the form closes; FormClosing uses
        /// it to tell OK apart from Cancel or the close box.
        /// </summary>
        bool mClickedOk = false;
        private System.Windows.Forms.Button mOkBtn;
        private System.Windows.Forms.Button mCancelBtn;
        private System.Windows.Forms.CheckedListBox mFilterCheckedListBox;
        private System.Windows.Forms.Label FILTER_LIST;
        private System.Windows.Forms.Button mHelpBtn;
        private System.Windows.Forms.GroupBox mOnOkGroupBox;
        private System.Windows.Forms.CheckBox mUncheckOnOK;
        private System.Windows.Forms.CheckBox mCheckOnOK;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Construct a Parameter Filter dialog
        /// </summary>
        /// <param name="engine">An engine object</param>
        /// <param name="options">A flag indicating the dialog is read-only by specifying kPropertyDialogOptions_ReadOnly</param>
        public AdditionalResultsParameterFilterDialog(Engine engine, int options)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Load and display an appropriate icon for the window
            //
            try
            {
                // If the icon lookup throws NullReferenceException, the form keeps its default
                // icon.
                this.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[MiscUtil.IconStrings.TestStand]);
            }
            catch (NullReferenceException)
            {
            }

            //
            // Get configuration settings
            //
            mEngine = engine;
            PropertyObject config = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.kPropertyObjectFileType_Seqedit).Data;
            const string kAdditionalResultsSettings = "AdditionalResultsSettings";
            // If the entry is absent, mParameterFilter stays at ParameterFilter.Default.
            if (config.Exists(kAdditionalResultsSettings + ".ParametersFilter", 0))
                mParameterFilter = (ParameterFilter)(int)config.GetValNumber(kAdditionalResultsSettings + ".ParametersFilter", 0);
            // If absent, both check boxes keep their designer state: Check on, Uncheck off.
            if (config.Exists(kAdditionalResultsSettings + ".OnOkCheckActions", 0))
            {
                var checkActions = (CheckActions)(int)config.GetValNumber(kAdditionalResultsSettings + ".OnOkCheckActions", 0);
                mCheckOnOK.Checked = (checkActions & CheckActions.Check) != 0;
                mUncheckOnOK.Checked = (checkActions & CheckActions.Uncheck) != 0;
            }

            //
            // Initialize the list box
            //
            mFilterValues.Add(ParameterFilter.In);
            mFilterValues.Add(ParameterFilter.Out);
            mFilterValues.Add(ParameterFilter.StepResults);
            mFilterValues.Add(ParameterFilter.ObjectReferences);
            mFilterValues.Add(ParameterFilter.NonClonableObjects);
            for (int i = 0; i < mFilterValues.Count; ++i)
            {
                // For example, a filter holding the In and StepResults bits checks items 0 and 2
                // and unchecks the rest.
                bool check = ((mFilterValues[i] & mParameterFilter) != 0);
                mFilterCheckedListBox.SetItemChecked(i, check);
            }

            //
            // Translate
            //
            MiscUtil.Translate(mEngine, "ADDITIONAL_RESULTS_PARAMETERS_FILTER_DIALOG", this);

            //
            // Disable read-only dialog
            //
            if ((options & kPropertyDialogOptions_ReadOnly) != 0)
            {
                MiscUtil.SetReadOnly(this);
                // With OK disabled, mClickedOk never becomes true, so FormClosing never writes the
                // config file.
                mOkBtn.Enabled = false;
            }

            // From here on, user clicks on the list update mParameterFilter.
            mInitialized = true;
        }

        /// <summary>
        /// Get the parameter filter
        /// </summary>
        public ParameterFilter ParameterFilter
        {
            get
            {
                return mParameterFilter;
            }
        }

        /// <summary>
        /// Get the check actions to perform when OK is pressed
        /// </summary>
        public CheckActions OnOkCheckActions
        {
            get
            {
                // Rebuilds the flags from both check boxes each time it is read, so checking both
                // yields Check | Uncheck.
                CheckActions result = CheckActions.None;
                if (mCheckOnOK.Checked)
                {
                    result |= CheckActions.Check;
                }
                if (mUncheckOnOK.Checked)
                {
                    result |= CheckActions.Uncheck;
                }
                return result;
            }
        }

        private void mFilterCheckedListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (mInitialized)
            {
                // ItemCheck fires before the item's state changes, so e.NewValue is used rather
                // than the list's current checked state.
                ParameterFilter flag = mFilterValues[e.Index];
                if (e.NewValue == CheckState.Checked)
                {
                    mParameterFilter |= flag;
                }
                else
                {
                    // Clearing one flag leaves the others intact; for example, In | Out with Out
                    // unchecked becomes In.
                    mParameterFilter &= ~flag;
                }
            }
        }

        private void AdditionalResultsParameterFilterDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (mClickedOk)
            {
                // Reset first, so if this close is cancelled a later close counts as OK only after
                // OK is clicked again.
                mClickedOk = false;
                string message = null;
                // Check for any invalid settings
                if ((mParameterFilter & ParameterFilter.In) != 0 && (mParameterFilter & ParameterFilter.Out) != 0)
                {
                    // Filtering both In and Out is checked before the zero case, so a filter
                    // holding both only gets this warning.
                    message = MiscUtil.RString(mEngine, "ADDITIONAL_RESULTS_PARAMETERS_FILTER_DIALOG", "EXCLUDE_IN_AND_OUT_WARNING"); // In "both"
                }
                else if (((int)mParameterFilter) == 0)
                {
                    message = MiscUtil.RString(mEngine, "ADDITIONAL_RESULTS_PARAMETERS_FILTER_DIALOG", "EXCLUDE_NONE_WARNING"); // In "none"
                }

                // A warning asks for confirmation; its %1 and %2 placeholders are filled with the
                // localized check and uncheck parameter labels.
                if (!string.IsNullOrEmpty(message))
                {
                    // There is an error
                    string caption = MiscUtil.RString(mEngine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION");
                    string checkParameters = MiscUtil.RString(mEngine, "STEP_ADDITIONALRESULTS_SETTINGS", "CHECK_PARAMETERS");
                    string uncheckParameters = MiscUtil.RString(mEngine, "STEP_ADDITIONALRESULTS_SETTINGS", "UNCHECK_PARAMETERS");
                    message = message.Replace("%1", checkParameters);
                    message = message.Replace("%2", uncheckParameters);
                    // The default button is the second one (No), so pressing Enter cancels the
                    // close.
                    if (System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                    {
                        // Cancelling keeps the dialog open with the user's selections unchanged.
                        e.Cancel = true;
                    }
                }
                // Reached with no warning, or after the user answered Yes.
                if (!e.Cancel)
                {
                    // Update configuration file
                    PropertyObjectFile file = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.kPropertyObjectFileType_Seqedit);
                    const string kAdditionalResultsSettings = "AdditionalResultsSettings";
                    // InsertIfMissing creates the entries when the config file does not have them
                    // yet.
                    file.Data.SetValNumber(kAdditionalResultsSettings + ".ParametersFilter", (int)PropertyOptions.PropOption_InsertIfMissing, (int)mParameterFilter);
                    file.Data.SetValNumber(kAdditionalResultsSettings + ".OnOkCheckActions", (int)PropertyOptions.PropOption_InsertIfMissing, (int)OnOkCheckActions);
                    // Increments the config file's change count after both values are set.
                    file.IncChangeCount();
                }
            }
        }

        private void mOkBtn_Click(object sender, System.EventArgs e)
        {
            mClickedOk = true;
        }

        #region Dispose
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
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOkBtn = new System.Windows.Forms.Button();
            this.mCancelBtn = new System.Windows.Forms.Button();
            this.mFilterCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.FILTER_LIST = new System.Windows.Forms.Label();
            this.mHelpBtn = new System.Windows.Forms.Button();
            this.mOnOkGroupBox = new System.Windows.Forms.GroupBox();
            this.mUncheckOnOK = new System.Windows.Forms.CheckBox();
            this.mCheckOnOK = new System.Windows.Forms.CheckBox();
            this.mOnOkGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOkBtn
            // 
            this.mOkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkBtn.Location = new System.Drawing.Point(133, 219);
            this.mOkBtn.Name = "mOkBtn";
            this.mOkBtn.Size = new System.Drawing.Size(75, 23);
            this.mOkBtn.TabIndex = 3;
            this.mOkBtn.Text = "ok";
            this.mOkBtn.UseVisualStyleBackColor = true;
            this.mOkBtn.Click += new System.EventHandler(this.mOkBtn_Click);
            // 
            // mCancelBtn
            // 
            this.mCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelBtn.Location = new System.Drawing.Point(220, 219);
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.Size = new System.Drawing.Size(75, 23);
            this.mCancelBtn.TabIndex = 4;
            this.mCancelBtn.Text = "CANCEL";
            this.mCancelBtn.UseVisualStyleBackColor = true;
            // 
            // mFilterCheckedListBox
            // 
            this.mFilterCheckedListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterCheckedListBox.CheckOnClick = true;
            this.mFilterCheckedListBox.FormattingEnabled = true;
            this.mFilterCheckedListBox.IntegralHeight = false;
            this.mFilterCheckedListBox.Items.AddRange(new object[] {
            "IN_PARAMETERS",
            "OUT_PARAMETERS",
            "STEP_RESULTS",
            "OBJECT_REFERENCES",
            "NON_CLONEABLE_OBJECTS"});
            this.mFilterCheckedListBox.Location = new System.Drawing.Point(12, 35);
            this.mFilterCheckedListBox.Name = "mFilterCheckedListBox";
            this.mFilterCheckedListBox.Size = new System.Drawing.Size(283, 85);
            this.mFilterCheckedListBox.TabIndex = 1;
            this.mFilterCheckedListBox.ThreeDCheckBoxes = true;
            this.mFilterCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.mFilterCheckedListBox_ItemCheck);
            // 
            // FILTER_LIST
            // 
            this.FILTER_LIST.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FILTER_LIST.AutoSize = true;
            this.FILTER_LIST.Location = new System.Drawing.Point(12, 9);
            this.FILTER_LIST.Name = "FILTER_LIST";
            this.FILTER_LIST.Size = new System.Drawing.Size(73, 13);
            this.FILTER_LIST.TabIndex = 0;
            this.FILTER_LIST.Text = "FILTER_LIST";
            // 
            // mHelpBtn
            // 
            this.mHelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpBtn.Location = new System.Drawing.Point(10, 219);
            this.mHelpBtn.Name = "mHelpBtn";
            this.mHelpBtn.Size = new System.Drawing.Size(75, 23);
            this.mHelpBtn.TabIndex = 5;
            this.mHelpBtn.Text = "HELP";
            this.mHelpBtn.UseVisualStyleBackColor = true;
            this.mHelpBtn.Click += new System.EventHandler(this.mHelpBtn_Click);
            // 
            // mOnOkGroupBox
            // 
            this.mOnOkGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOnOkGroupBox.Controls.Add(this.mUncheckOnOK);
            this.mOnOkGroupBox.Controls.Add(this.mCheckOnOK);
            this.mOnOkGroupBox.Location = new System.Drawing.Point(12, 135);
            this.mOnOkGroupBox.Name = "mOnOkGroupBox";
            this.mOnOkGroupBox.Size = new System.Drawing.Size(283, 69);
            this.mOnOkGroupBox.TabIndex = 2;
            this.mOnOkGroupBox.TabStop = false;
            this.mOnOkGroupBox.Text = "ON_OK";
            // 
            // mUncheckOnOK
            // 
            this.mUncheckOnOK.AutoSize = true;
            this.mUncheckOnOK.Location = new System.Drawing.Point(6, 42);
            this.mUncheckOnOK.Name = "mUncheckOnOK";
            this.mUncheckOnOK.Size = new System.Drawing.Size(216, 17);
            this.mUncheckOnOK.TabIndex = 1;
            this.mUncheckOnOK.Text = "&UNCHECK_FILTERED_PARAMETERS";
            this.mUncheckOnOK.UseVisualStyleBackColor = true;
            // 
            // mCheckOnOK
            // 
            this.mCheckOnOK.AutoSize = true;
            this.mCheckOnOK.Checked = true;
            this.mCheckOnOK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mCheckOnOK.Location = new System.Drawing.Point(6, 19);
            this.mCheckOnOK.Name = "mCheckOnOK";
            this.mCheckOnOK.Size = new System.Drawing.Size(230, 17);
            this.mCheckOnOK.TabIndex = 0;
            this.mCheckOnOK.Text = "&CHECK_NON_FILTERED_PARAMETERS";
            this.mCheckOnOK.UseVisualStyleBackColor = true;
            // 
            // AdditionalResultsParameterFilterDialog
            // 
            this.AcceptButton = this.mOkBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelBtn;
            this.ClientSize = new System.Drawing.Size(310, 255);
            this.Controls.Add(this.mOnOkGroupBox);
            this.Controls.Add(this.mHelpBtn);
            this.Controls.Add(this.FILTER_LIST);
            this.Controls.Add(this.mFilterCheckedListBox);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mOkBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdditionalResultsParameterFilterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DLG_TITLE";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdditionalResultsParameterFilterDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AdditionalResultsParameterFilterDialog_HelpRequested);
            this.mOnOkGroupBox.ResumeLayout(false);
            this.mOnOkGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        void DoHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, kParameterFilterDialog);
        }

        private void mHelpBtn_Click(object sender, System.EventArgs e)
        {
            DoHelp();
        }

        private void AdditionalResultsParameterFilterDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Marking the event handled suppresses the form's default help processing, so only
            // DoHelp responds to F1.
            hlpevent.Handled = true;
            DoHelp();
        }
    }
}
