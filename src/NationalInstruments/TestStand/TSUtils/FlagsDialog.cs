#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using System.Globalization;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

#endregion

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Summary description for FlagsDialog.
    /// </summary>
    public class FlagsDialog : Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox mOldFlagsEdit;
        private System.Windows.Forms.TextBox mNewFlagsEdit;
        private CheckedListBoxEx mFlagsList;
        private System.Windows.Forms.Button mHelpBtn;
        private System.Windows.Forms.Button mCancelBtn;
        private System.Windows.Forms.Button mOkBtn;
        private System.ComponentModel.Container components = null;

        private int[] mValues;
        /// <summary>
        /// Bits the user set and cleared; the caller applies them to the original flags, so flags
        /// nobody touched keep their value even when they had multiple values.
        /// </summary>
        private int mFlagsToSet = 0;
        private int mFlagsToClear = 0;
        /// <summary>
        /// ItemCheck also fires while the constructor sets initial check states; this flag makes
        /// the handler ignore those calls.
        /// </summary>
        private bool mFlagInitialized = false;
        private int mCurFlags;
        private int mMultipleValuesFlags;
        private int mInstanceOverrideFlags;
        private System.Windows.Forms.Label mOrigFlagsLabel;
        private int mAllFlagsMask;
        private Engine mEngine;
        private string mMultipleValuesText;
        private const int HELP_ID = 530;
        private bool mReadOnly;

        public FlagsDialog(Engine engine, int flags, int multipleValueFlags, int instanceOverrideFlags, bool readOnly)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            try
            {
                Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[MiscUtil.IconStrings.TestStand]);
            }
            catch (NullReferenceException)
            { // ignore exception since icon is cosmetic
            }

            mEngine = engine;

            MiscUtil.Translate(mEngine, "FLAGS_DIALOG", this);
            mMultipleValuesText = MiscUtil.RString(mEngine, "COMMON_DIALOG", "MULTIPLE_VALUES");

            mReadOnly = readOnly;

            // Each public constant of PropertyFlags becomes one list row; mValues[i] holds the bit
            // for row i, so both must be filled in the same order.
            FieldInfo[] fields = typeof(PropertyFlags).GetFields();
            System.Collections.ArrayList valueList = new System.Collections.ArrayList(fields.Length);

            for (int i = 0; i < fields.Length; i++)
            {
                int value = (int)fields[i].GetValue(null);
                // Skipped rows never reach mValues or mAllFlagsMask, so that bit is masked out of
                // the flags shown and edited.
                if (value == (int)PropertyFlags.kiFlagsWait) continue; // we don't display the wait flag in the list
                valueList.Add(value);
                // Drops the first 10 characters of the field name, which assumes every field name
                // has that same prefix length.
                string name = fields[i].Name.Remove(0, 10);
                // Insert spaces so "iReadOnly" becomes "Read Only"
                for (int j = 1; j < name.Length; j++)
                {
                    if (Char.IsUpper(name, j))
                    {
                        name = name.Insert(j, " ");
                        // Skips the inserted space so the same capital letter is not found again.
                        j++;
                    }
                }
                mFlagsList.Add(name);
                mAllFlagsMask |= value;
            }
            mValues = (int[]) valueList.ToArray(typeof(int));
            mInstanceOverrideFlags = instanceOverrideFlags;

            // Must run after mAllFlagsMask and mValues are complete, since it masks flags and
            // indexes rows by mValues.
            ReinitFlags(flags, multipleValueFlags);

            mFlagInitialized = true;

            // Runs after ReinitFlags so the original-flags box shows the masked value, or the
            // multiple-values text.
            SetFlagsString(mOldFlagsEdit);
        }

        /// <summary>
        /// FlagsToSet property
        /// </summary>
        /// <value>Flag's bit value to set</value>
        public int FlagsToSet
        {
            get
            {
                return mFlagsToSet;
            }
        }

        /// <summary>
        /// FlagsToClear property
        /// </summary>
        /// <value>Flag's bit value to clear</value>
        public int FlagsToClear
        {
            get
            {
                return mFlagsToClear;
            }
        }

        /// <summary>
        /// Modified property
        /// </summary>
        /// <value>Whether flags are set or cleared</value>
        public bool Modified
        {
            get
            {
                // True once any bit was set or cleared, even when it ends up equal to its original
                // value.
                return (mFlagsToSet != 0 || mFlagsToClear != 0);
            }
        }

        /// <summary>
        ///The method ReinitFlags sets the current flags and multiple value flags, resets the flags edit box, and init the flags on the checklist.
        /// </summary>
        ///<param name="flags"> All currnet flags</param>
        ///<param name="multipleValueFlags">Multiple value flags state</param>
        void ReinitFlags(int flags, int multipleValueFlags)
        {
            // Bits that no listed flag covers are dropped; typing 0x... with unknown bits keeps
            // only the known ones.
            mCurFlags = flags & mAllFlagsMask;
            mMultipleValuesFlags = multipleValueFlags & mAllFlagsMask;

            SetFlagsString(mNewFlagsEdit);

            // Initialize the flags in the checklist
            for (int i = 0; i < mValues.Length; i++)
            {
                int flag = mValues[i];
                CheckState checkState;
                // Multiple values win over the current value, so a mixed flag is shown as
                // indeterminate whatever its bit is.
                if ((mMultipleValuesFlags & flag) != 0)
                {
                    checkState = CheckState.Indeterminate;
                }
                else if ((mCurFlags & flag) != 0)
                {
                    checkState = CheckState.Checked;
                }
                else
                {
                    checkState = CheckState.Unchecked;
                }
                mFlagsList.SetItemCheckState(i, checkState);
            }
            UpdateDimming();
        }

        /// <summary>
        /// The method UpdateDimming checks and compares current flags and multiple value flags with its mask value, and uses the values to Dimming, enable or disable an object.
        /// </summary>
        void UpdateDimming()
        {
            // if the writable flag is checked or in an indeterminate state, then ...
            bool disableAllOptions = ((mCurFlags & (int)PropertyFlags.kiFlagsWritable) != 0
                || ((mMultipleValuesFlags & (int)PropertyFlags.kiFlagsWritable) != 0));

            // make options dimmed except the "writable" item which allows user to turn them on
            for (int i = 0; i < mValues.Length; i++)
            {
                int flag = mValues[i];
                // Read-only mode disables every row; otherwise a set or mixed writable flag leaves
                // only the writable row enabled.
                bool enabled = (!mReadOnly && (!disableAllOptions || flag == (int)PropertyFlags.kiFlagsWritable));
                mFlagsList.SetItemEnabled(i, enabled);
            }

            mOkBtn.Enabled = !mReadOnly;
            mNewFlagsEdit.Enabled = (!mReadOnly && !disableAllOptions);
        }

        /// <summary>
        /// The property HasMultipleValues indicates the state of the multiple value flags and gets value from the multiple value flags all currents flags status.
        /// </summary>
        bool HasMultipleValues
        {
            get
            {
                return mMultipleValuesFlags != 0;
            }
        }

        /// <summary>
        /// The method SetFlagsString sets the flags for the mutiple value flag, and set the text format according to the checkbox states
        /// </summary>
        /// <param name="textBox">the Windows control checkbox for flags</param>
        void SetFlagsString(TextBox textBox)
        {
            if (HasMultipleValues)
            {
                textBox.Text = mMultipleValuesText;
                // A new Font is made each time; italic marks the text as a placeholder, not a
                // number.
                textBox.Font = new Font(textBox.Font, FontStyle.Italic);
            }
            else
            {
                // Invariant hex with no leading zeros: flags 0x1A0 show as "0x1A0".
                textBox.Text = "0x" + mCurFlags.ToString("X",CultureInfo.InvariantCulture);
                textBox.Font = new Font(textBox.Font, FontStyle.Regular);
            }
        }
        #region Code for above private methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlagsDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mOrigFlagsLabel = new System.Windows.Forms.Label();
            this.mFlagsList = new CheckedListBoxEx();
            this.mNewFlagsEdit = new System.Windows.Forms.TextBox();
            this.mOldFlagsEdit = new System.Windows.Forms.TextBox();
            this.mHelpBtn = new System.Windows.Forms.Button();
            this.mCancelBtn = new System.Windows.Forms.Button();
            this.mOkBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.mOrigFlagsLabel);
            this.groupBox1.Controls.Add(this.mFlagsList);
            this.groupBox1.Controls.Add(this.mNewFlagsEdit);
            this.groupBox1.Controls.Add(this.mOldFlagsEdit);
            this.groupBox1.Location = new System.Drawing.Point(6, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(306, 391);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "&FLAGS";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label2.Location = new System.Drawing.Point(12, 367);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "&NEW_FLAGS";
            // 
            // mOrigFlagsLabel
            // 
            this.mOrigFlagsLabel.Location = new System.Drawing.Point(12, 21);
            this.mOrigFlagsLabel.Name = "mOrigFlagsLabel";
            this.mOrigFlagsLabel.Size = new System.Drawing.Size(107, 15);
            this.mOrigFlagsLabel.TabIndex = 0;
            this.mOrigFlagsLabel.Text = "&OLD_FLAGS";
            // 
            // mFlagsList
            // 
            this.mFlagsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.mFlagsList.CheckOnClick = true;
            this.mFlagsList.Location = new System.Drawing.Point(14, 46);
            this.mFlagsList.Name = "mFlagsList";
            this.mFlagsList.Size = new System.Drawing.Size(283, 304);
            this.mFlagsList.TabIndex = 2;
            this.mFlagsList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.mFlagsList_ItemCheck);
            // 
            // mNewFlagsEdit
            // 
            this.mNewFlagsEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.mNewFlagsEdit.Location = new System.Drawing.Point(125, 363);
            this.mNewFlagsEdit.Name = "mNewFlagsEdit";
            this.mNewFlagsEdit.Size = new System.Drawing.Size(171, 20);
            this.mNewFlagsEdit.TabIndex = 4;
            this.mNewFlagsEdit.Enter += new System.EventHandler(mNewFlagsEdit_Enter);
            this.mNewFlagsEdit.Validated += new System.EventHandler(this.mNewFlagsEdit_Validated);
            // 
            // mOldFlagsEdit
            // 
            this.mOldFlagsEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.mOldFlagsEdit.Location = new System.Drawing.Point(125, 18);
            this.mOldFlagsEdit.Name = "mOldFlagsEdit";
            this.mOldFlagsEdit.ReadOnly = true;
            this.mOldFlagsEdit.Size = new System.Drawing.Size(171, 20);
            this.mOldFlagsEdit.TabIndex = 1;
            // 
            // mHelpBtn
            // 
            this.mHelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpBtn.Location = new System.Drawing.Point(11, 417);
            this.mHelpBtn.Name = "mHelpBtn";
            this.mHelpBtn.Size = new System.Drawing.Size(75, 23);
            this.mHelpBtn.TabIndex = 3;
            this.mHelpBtn.Text = "HELP";
            this.mHelpBtn.Click += new System.EventHandler(this.mHelpBtn_Click);
            // 
            // mCancelBtn
            // 
            this.mCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelBtn.Location = new System.Drawing.Point(235, 417);
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.Size = new System.Drawing.Size(75, 23);
            this.mCancelBtn.TabIndex = 2;
            this.mCancelBtn.Text = "CANCEL";
            // 
            // mOkBtn
            // 
            this.mOkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkBtn.Location = new System.Drawing.Point(150, 417);
            this.mOkBtn.Name = "mOkBtn";
            this.mOkBtn.Size = new System.Drawing.Size(75, 23);
            this.mOkBtn.TabIndex = 1;
            this.mOkBtn.Text = "OK";
            this.mOkBtn.Click += new System.EventHandler(this.mOkBtn_Click);
            // 
            // FlagsDialog
            // 
            this.AcceptButton = this.mOkBtn;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.mCancelBtn;
            this.ClientSize = new System.Drawing.Size(321, 453);
            this.Controls.Add(this.mOkBtn);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mHelpBtn);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FlagsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FLAGS_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FlagsDialog_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The method mFlagsList_ItemCheck determines the new flags value, and sets the new value according to currentin check state and the multivaluse flags setings.
        /// </summary>
        /// <param name="sender">Default</param>
        /// <param name="e"></param> Item check state object to determine check state change.
        void mFlagsList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
           // Ignores the check changes made by ReinitFlags while the dialog is being built.
           if (mFlagInitialized)
            {
                int value = mValues[e.Index];
                if ((value & mInstanceOverrideFlags) != 0) // flag is type-specific
                {
                    string msg = MiscUtil.RString(mEngine, "OBJECT_FLAGS_DLG", "TYPE_INSTANCE_WARNING_MSG");
                    msg = msg.Replace("%1", mFlagsList.Items[e.Index].ToString());
                    // The message box's choice is not read, so the change is refused whether OK or
                    // Cancel is pressed.
                    mEngine.DisplayMessageBox("", msg, MsgBoxTypes.OKCancelMB, 0, 0);

                    // stop the intent, items are not deemed checked
                    e.NewValue = e.CurrentValue;
                }
                else
                {
                    // Check to see if the new value means that the item is no longer indeterminant
                    mMultipleValuesFlags &= ~value;

                    // Check to see if the user has clicked on the checkbox
                    // Checkstate of CheckState.Indeterminate means user never clicked on the checkbox
                    if (e.NewValue == CheckState.Checked)
                    {
                        mFlagsToSet |= value;
                        mFlagsToClear &= ~value;
                        mCurFlags |= value;
                    }
                    else
                    {// if uncheck
                        mFlagsToClear |= value;
                        mFlagsToSet &= ~value;
                        mCurFlags &= ~value;
                    }
                    SetFlagsString(mNewFlagsEdit); // reset the value as a hexadecimal number
                    // Called after each change so that switching the writable flag enables or
                    // disables the other rows at once.
                    UpdateDimming();
                }
           }
        }

        /// <summary>
        /// The method mNewFlagsEdit_Enter resets the font type for multivalue flags.
        /// </summary>
        /// <param name="sender">Default</param>
        /// <param name="e"></param> Arguement object to determine multivalue flags.
        void mNewFlagsEdit_Enter(object sender, System.EventArgs e)
        {
            if (HasMultipleValues)
            {
                // Clears the multiple-values placeholder so it is not parsed as a number when the
                // box loses focus.
                mNewFlagsEdit.Text = string.Empty;
                mNewFlagsEdit.Font = new Font(mNewFlagsEdit.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// The method ValidNewFlagsEdit checks if the new value string is start with integer or character "0x" to determine the integer type, then convert it to the flag's bit value, using those bit value for reinitial all flags.
        /// </summary>
        void ValidNewFlagsEdit()
        {
            try
            {
                string value = mNewFlagsEdit.Text;
                int baseValue;
                if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    value = value.Remove(0, 2);
                    baseValue = 16; // hexadecimal
                }
                else
                {
                    baseValue = 10; // decimal
                }

                // Text with a 0x prefix is read as hex, other text as decimal; parse errors or
                // overflow jump to the catch, which restores the shown value.
                int newFlags = Convert.ToInt32(value, baseValue);
                // Multiple value flags are passed as 0, since a typed number sets every bit to a
                // single known value.
                ReinitFlags(newFlags, 0);
            }
            catch (Exception)
            {
                // if there was a problem parsing, reset the value.
                SetFlagsString(mNewFlagsEdit);
            }
        }

        /// <summary>
        ///The method mNewFlagsEdit_Validated calls the private class method ValidNewFlagsEdit.
        /// </summary>
        ///<param name="sender">Default</param>
        ///<param name="e"></param> Default
        void mNewFlagsEdit_Validated(object sender, System.EventArgs e)
        {
            ValidNewFlagsEdit();
        }

        /// <summary>
        /// The method DoHelp raises help document related to flags.
        /// </summary>
        void DoHelp()
        {
            mEngine.DisplayHelpTopic(HELP_ID, "", "", "","","");
        }

        /// <summary>
        /// The method mHelpBtn_Click calls DoHelp().
        /// </summary>
        ///<param name="sender">Default</param>
        ///<param name="e"></param> Default
        void mHelpBtn_Click(object sender, System.EventArgs e)
        {
            DoHelp();
        }

        /// <summary>
        /// The method mOkBtn_Click checks if the flags edit box is setting, then call the ValidNewFlagsEdit() method.
        /// </summary>
        ///<param name="sender">Default</param>
        ///<param name="e"></param> Default
        void mOkBtn_Click(object sender, System.EventArgs e)
        {
            // Pressing Enter in the box may not raise Validated before the dialog closes, so the
            // typed text is parsed here.
            if (mNewFlagsEdit.Focused)
            {
                ValidNewFlagsEdit();
            }
        }

        /// <summary>
        /// The method FlagsDialog_HelpRequested calls DoHelp().
        /// </summary>
        ///<param name="sender">Default</param>
        ///<param name="hlpevent"></param> Help event arguments
        void FlagsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            hlpevent.Handled = true;
            DoHelp();
        }
        #endregion

        #region Methods to Display Flags Dialog from other applications
        /// <summary>
        /// The method Display calls args.Display(), and assigning default value to output
        /// status flag.        /// </summary>
        public static void Display(Engine engine, PropertyObject obj, string dlgTitle, int dlgOptions, out int outputStatusFlags)
        {
            DisplayParams args = new DisplayParams(engine, obj, dlgTitle, dlgOptions);
            // The dialog is shown on an STA thread, which Windows Forms needs; Display waits for
            // it and then reads the result from args.
            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), args);
            outputStatusFlags = args.mOutputStatusFlags;
        }

        /// <summary>
        /// The method DisplayImpl calls the GetFlags() and GetInstanceOverrideFlags() methods,and assigning the values to flags properties. Then call the dialog FlagsDialog().
        /// </summary>
        /// <param name="args">PropertyObject</param>
        static void DisplayImpl(object args)
        {
            DisplayParams parms = (DisplayParams)args;
            TSImages.Initialize(parms.mEngine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            using (new MakeModal(parms.mEngine))
            {
                // The current flags are read here, and the set/clear bits are applied to this
                // value, not to any value the dialog parsed.
                int flags = parms.mObj.GetFlags("", 0);
                // A single object never has mixed values, so no flag starts indeterminate.
                int multipleValueFlags = 0;
                int instanceOverrideFlags = parms.mObj.GetInstanceOverrideFlags("", 0);
                bool bReadOnly = (parms.mDlgOptions & (int)DisplayDlgOptions.kiDlgOptionsReadOnlyFlags) != 0;
                using (FlagsDialog dlg = new FlagsDialog(parms.mEngine, flags, multipleValueFlags, instanceOverrideFlags, bReadOnly))
                {
                    UIStyler.ApplyStyle(dlg);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        parms.mOutputStatusFlags |= (int)DisplayDlgOutputStatus.kiDlgOutputOKPressed;
                        
                        // Flags changed?
                        if (dlg.Modified)
                        {
                            parms.mOutputStatusFlags |= (int)DisplayDlgOutputStatus.kiDlgOutputValueChanged;
                            // Set is applied before clear; a bit in both masks would end cleared,
                            // although ItemCheck keeps the two masks disjoint.
                            flags |= dlg.FlagsToSet;
                            flags &= ~ dlg.FlagsToClear;

                            parms.mObj.SetFlags("", 0, flags);
                        }
                    }
                }
            }
        }

        class DisplayParams 
        {
            public readonly Engine mEngine;
            public readonly PropertyObject mObj;
            public readonly string mDlgTitle;
            public readonly int mDlgOptions;

            /// <summary>
            /// Written on the dialog thread and read by Display after that thread finishes.
            /// </summary>
            public int mOutputStatusFlags;

            public DisplayParams(Engine engine, PropertyObject obj, string dlgTitle, int dlgOptions)
            {
                mEngine = engine;
                mObj = obj;
                mDlgTitle = dlgTitle;
                mDlgOptions = dlgOptions;
            }
        }
        #endregion
	}
}
