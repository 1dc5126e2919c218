/*
 * Provides the step-settings panel for a LabVIEW NXG asynchronous call step. It binds a
 * thread-reference expression, an auto-wait check box and two context radio buttons to step
 * properties through property specifiers, and it builds the module text itself from the step's
 * GVIModule. Initialize must run before any other instance member, because every method reads the
 * panel it stores. The browse button routes through either a non-modifying or an undoable
 * modifying invoker, and both end in SpecifyGVI_Internal. That method edits the module on a
 * temporary step and removes the step again. In a 32-bit process, DisableFor32Bit turns the
 * editing controls off and shows an error icon.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.LVNXGStepTypesUI
{
    public class NI_LVNXG_RunGVIAsynchronouslyControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds the selected steps, engine and translator. It is set in Initialize and
        /// dereferenced without a null check by every other instance method.
        /// </summary>
        private StepSettingsPanel mStepSettingsPanel = null;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TSExprTextBox mThreadRefExprEdit;
        private TSLabel tsLabel1;
        private TSButton mSpecifyGVIButton;
        private TSTextBox mGVIPathTextBox;
        private TSTextBoxContainer mGVIPathTextBoxContainer;
        private TSLabel tsLabel5;
        private TSCheckBox mAutoWaitCheckBox;
        private TSRadioButton mUseContextOfNewThreadRadioButton;
        private TSGroupBox mContextToUseGroupBox;
        private TSRadioButton mUseContextOfCallingThreadRadioButton;
        private System.Windows.Forms.ErrorProvider mBitVersionerrorProvider;
        int LocationShiftForErrProvider = 15; //Please change this value if you change size of S Adapter Activity panel or interchange the position between mSpecifyGVIButton and mGVIPathTextBox. It is the gap b/w mSpecifyGVIButton and mGVIPathTextBox. 
        public NI_LVNXG_RunGVIAsynchronouslyControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The icon images are loaded here. DisableFor32Bit is called last because it reads
        /// mStepSettingsPanel.Engine, which this method has just set.
        /// </summary>
        public void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            mStepSettingsPanel = stepSettingsPanel;

            mSpecifyGVIButton.Image = TSUtils.TSImages.ImageList.Images["LVNXGAdapt.ico"];
            mBitVersionerrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            // The expression box gets its evaluation context separately, in RefreshContents, from
            // the current edit context.
            mThreadRefExprEdit.PropertySpecifier = NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier("TS.SData.AsyncThreadExpr");
            mAutoWaitCheckBox.PropertySpecifier = NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier("TS.SData.AutoWaitAsync");
            // Each radio button gets its own instance of the same attribute specifier.
            // InitializeComponent gives the calling-thread button NegateValue = true and
            // DefaultValue = true, and the new-thread button neither.
            mUseContextOfCallingThreadRadioButton.PropertySpecifier = new NationalInstruments.TestStand.LVNXGStepTypesUI.UseContextOfNewThreadLVNXGSpecifier();
            mUseContextOfNewThreadRadioButton.PropertySpecifier = new NationalInstruments.TestStand.LVNXGStepTypesUI.UseContextOfNewThreadLVNXGSpecifier();

            DisableFor32Bit();
        }

        /// <summary>
        /// Acts only when Environment.Is64BitProcess is false. On a 64-bit process it only clears
        /// any error icons.
        /// </summary>
        public void DisableFor32Bit()
        {
            //Disable Controls on 32 bit machine
            if (Environment.Is64BitProcess == false)
            {
                mGVIPathTextBox.Enabled = false;
                tsLabel5.Enabled = false;
                tsLabel1.Enabled = false;
                mThreadRefExprEdit.Enabled = false;
                mSpecifyGVIButton.Enabled = false;
                mThreadRefExprEdit.Enabled = false;
                mAutoWaitCheckBox.Enabled = false;
                mUseContextOfCallingThreadRadioButton.Enabled = false;
                mContextToUseGroupBox.Enabled = false;
                mUseContextOfNewThreadRadioButton.Enabled = false;

                // Moves the button left and narrows the text box by LocationShiftForErrProvider
                // pixels. Each call on a 32-bit process shifts them again, so the layout assumes a
                // single call.
                mSpecifyGVIButton.Location = new Point(mSpecifyGVIButton.Location.X - LocationShiftForErrProvider, mSpecifyGVIButton.Location.Y);
                mGVIPathTextBox.Size = new Size(mGVIPathTextBox.Size.Width - LocationShiftForErrProvider, mGVIPathTextBox.Size.Height);
                object found;
                // Reads the message from the TE_ERRORS category and passes the tag itself as the
                // fallback text; found reports whether the tag existed.
                string errMsg = mStepSettingsPanel.Engine.GetResourceString("TE_ERRORS", "ERR_LVNXG_NOT_SUPPORTED_IN_32BIT", "ERR_LVNXG_NOT_SUPPORTED_IN_32BIT", out found);
                mBitVersionerrorProvider.SetError(mSpecifyGVIButton, errMsg);

            }
            else
                mBitVersionerrorProvider.Clear();

        }

        /// <summary>
        /// refreshReason is not used. The expression context is reassigned on every refresh so it
        /// follows the current EditContext. UpdatePathTextBox runs last and overwrites the Text
        /// that RefreshControlValue just set.
        /// </summary>
        public void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            mThreadRefExprEdit.Context = mStepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
            mThreadRefExprEdit.RefreshControlValue();
            mAutoWaitCheckBox.RefreshControlValue();
            mGVIPathTextBox.RefreshControlValue();
            mUseContextOfCallingThreadRadioButton.RefreshControlValue();
            mUseContextOfNewThreadRadioButton.RefreshControlValue();

            UpdatePathTextBox();
        }

        /// <summary>
        /// The context choice is registered only through the calling-thread button.
        /// </summary>
        public void RegisterForGotoLocation()
        {
            mStepSettingsPanel.RegisterControlForGotoLocation(mThreadRefExprEdit);
            mStepSettingsPanel.RegisterControlForGotoLocation(mAutoWaitCheckBox);
            mStepSettingsPanel.RegisterControlForGotoLocation(mGVIPathTextBox);
            mStepSettingsPanel.RegisterControlForGotoLocation(mUseContextOfCallingThreadRadioButton);
        }

        /// <summary>
        /// Returns the input unchanged when it holds invalid path characters, so Path.GetFileName,
        /// which can throw on them, is never reached. For example, "C:\dir\lib.gll" yields
        /// "lib.gll".
        /// </summary>
        private string GetFileName(string path)
        {
            if (TSPath.HasInvalidPathChars(path))
                return path;
            return System.IO.Path.GetFileName(path);
        }

        private void UpdatePathTextBox()
        {
            // With zero or several steps selected, the text is blanked and the tooltip asks for a
            // single step.
            if (mStepSettingsPanel.SelectedSteps.Count != 1)
            {
                mSpecifyGVIButton.ToolTipText = mStepSettingsPanel.Translator.Translate("SELECT_SINGLE_STEP_TIP");
                this.mGVIPathTextBox.Text = "";
                return;
            }

            mSpecifyGVIButton.ToolTipText = mStepSettingsPanel.Translator.Translate("SPECIFY_VI_TIP");
            // The read-only tooltip replaces the specify tooltip when the edit manager is
            // read-only.
            if (mStepSettingsPanel.SelectedSteps.EditManager.ReadOnly)
                mSpecifyGVIButton.ToolTipText = mStepSettingsPanel.Translator.Translate("FILE_READ_ONLY");

            // Reads the GVIModule of the single selected step.
            LabVIEWNXGModule module = mStepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject("GVIModule", 0) as LabVIEWNXGModule;
            // isRTSequentialCall tests the mask 2 of VICallOptions. Together with the adapter's
            // ServerInfo equal to 1, it chooses between GLLPath with QualifiedName and ProjectPath
            // with ModuleQualifiedName.
            bool isRTSequentialCall = ((module.VICallOptions & 2) != 0);

            LabVIEWNXGAdapter labVIEWNXGAdapter = mStepSettingsPanel.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            bool executeInSourceEnv = labVIEWNXGAdapter.ServerInfo == (LabVIEWNXGServerTypes)1;
            if (isRTSequentialCall | executeInSourceEnv)
                mGVIPathTextBox.Text = GetFileName(module.GLLPath);
            else
                mGVIPathTextBox.Text = GetFileName(module.ProjectPath);
            // The name is appended only when a file name exists. For example, "lib.gll" with
            // QualifiedName "Main.gvi" becomes "lib.gll#Main.gvi", while an empty path stays empty
            // rather than becoming "#Main.gvi".
            if (mGVIPathTextBox.Text.Length != 0)
            {
                if (isRTSequentialCall | executeInSourceEnv)
                    mGVIPathTextBox.Text += "#" + module.QualifiedName;
                else
                    mGVIPathTextBox.Text += "#" + module.ModuleQualifiedName;
            }
        }

        /// <summary>
        /// Discards the success flag; only the read-only view path uses it.
        /// </summary>
        public static void specifyGVI(Engine engine, Sequence sequence, PropertyObject rootPropertyObject, bool readOnly)
        {
            SpecifyGVI_Internal(engine, sequence, rootPropertyObject, readOnly);
        }

        public static bool SpecifyGVI_Internal(Engine engine, Sequence sequence, PropertyObject rootPropertyObject, bool readOnly)
        {
            // The current step count becomes the insert index, so the temporary step is appended
            // at the end of the Main group.
            int insertIndex = sequence.GetNumSteps(StepGroups.StepGroup_Main);
            bool doSpecify = false;
            try
            {
                Step newStep = engine.NewStep("LabVIEW NXG Adapter", "Action");
                // Copies the caller's GVIModule into the temporary step's data, using the same
                // clone options as the copy back on success.
                newStep.AsPropertyObject().SetPropertyObject("TS.Sdata", 0, rootPropertyObject.Clone("GVIModule", 671088640));
                sequence.InsertStep(newStep, insertIndex, StepGroups.StepGroup_Main);
                // optionFlags is 16, or 17 when readOnly is true.
                int optionFlags = 16;
                if (readOnly)
                    optionFlags |= 1;
                // The using block disposes the MakeModal object even if SpecifyModule throws.
                using (new MakeModal(engine))
                {
                    // Only a true result increments the change count and copies the edited module
                    // back into GVIModule. A false result writes nothing and returns false.
                    if (newStep.SpecifyModule(optionFlags))
                    {
                        sequence.SequenceFile.IncChangeCount();
                        rootPropertyObject.SetPropertyObject("GVIModule", 0, newStep.AsPropertyObject().Clone("TS.Sdata", 671088640));
                        doSpecify = true;
                    }
                }
            }
            finally
            {
                // Deletes only when the step count changed, meaning InsertStep ran. If NewStep or
                // InsertStep throws first, no existing step is removed.
                if (insertIndex != sequence.GetNumSteps(StepGroups.StepGroup_Main))
                    sequence.DeleteStep(insertIndex, StepGroups.StepGroup_Main);
            }
            return doSpecify;
        }
        /// <summary>
        /// Used when the edit manager is read-only. It opens the dialog with readOnly true, ignores
        /// the result and records no undo state.
        /// </summary>
        internal class ViewModuleMethodSpecifier : INonModifyingMethodSpecifier
        {
            public void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
            {
                Step step = rootPropertyObject as Step;
                // arguments[0] is the EditContext that mSpecifyGVIButton_Click passes, cast to
                // SequenceContext to reach the engine.
                specifyGVI((arguments[0] as SequenceContext).Engine, step.Sequence, rootPropertyObject, true);
            }
        }

        /// <summary>
        /// Supports undo by cloning the whole step property object before Invoke and replacing it
        /// on undo. UseUndoStateForRedo returning true has the invoker reuse that snapshot for
        /// redo.
        /// </summary>
        internal class SpecifyModuleMethodSpecifier : IModifyingMethodSpecifier<PropertyObject>
        {
            public object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
            {
                return PropertySpecifierBase.ClonePropertyObject(rootPropertyObject);
            }

            public void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
            {
                PropertySpecifierBase.ReplacePropertyObject(rootPropertyObject, stateObject as PropertyObject);
            }

            public bool UseUndoStateForRedo()
            {
                return true;
            }

            /// <summary>
            /// Returns false when the dialog is cancelled, with readOnly passed as false.
            /// </summary>
            public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
            {
                Step step = rootPropertyObject as Step;
                return NationalInstruments.TestStand.LVNXGStepTypesUI.NI_LVNXG_RunGVIAsynchronouslyControl.SpecifyGVI_Internal((arguments[0] as SequenceContext).Engine, step.Sequence, rootPropertyObject, false);
            }
        }

        private void mSpecifyGVIButton_Click(object sender, EventArgs e)
        {
            // Ignores clicks unless exactly one step is selected, which matches the tooltip set in
            // UpdatePathTextBox.
            if (mStepSettingsPanel.SelectedSteps.Count != 1)
                return;
            if (mStepSettingsPanel.SelectedSteps.EditManager.ReadOnly)
            {
                NI_LVNXG_RunGVIAsynchronouslyControl.ViewModuleMethodSpecifier ms = new NI_LVNXG_RunGVIAsynchronouslyControl.ViewModuleMethodSpecifier();
                mStepSettingsPanel.SelectedSteps.GetNonModifyingMethodInvoker(ms).Invoke(new object[1] { mStepSettingsPanel.SelectedSteps.EditManager.EditContext });
            }
            else
            {
                NI_LVNXG_RunGVIAsynchronouslyControl.SpecifyModuleMethodSpecifier ms = new NI_LVNXG_RunGVIAsynchronouslyControl.SpecifyModuleMethodSpecifier();
                // Passes mGVIPathTextBox, the control whose CommandDescription is EDIT_SPECIFY_VI,
                // along with the edit context.
                mStepSettingsPanel.SelectedSteps.GetModifyingMethodInvoker(ms).Invoke(mGVIPathTextBox, new object[1] { mStepSettingsPanel.SelectedSteps.EditManager.EditContext });
            }

            // Forces a refresh so the text box shows any module chosen in the dialog.
            RefreshContents(StepSettingsPanel.RefreshReasons.Force);
        }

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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NI_LVNXG_RunGVIAsynchronouslyControl));
            this.mThreadRefExprEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.tsLabel1 = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mSpecifyGVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mGVIPathTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mGVIPathTextBoxContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.tsLabel5 = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mAutoWaitCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mUseContextOfNewThreadRadioButton = new NationalInstruments.TestStand.SeqEdit.Support.TSRadioButton();
            this.mContextToUseGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
            this.mUseContextOfCallingThreadRadioButton = new NationalInstruments.TestStand.SeqEdit.Support.TSRadioButton();
            this.mBitVersionerrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mThreadRefExprEdit)).BeginInit();
            this.mContextToUseGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBitVersionerrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mThreadRefExprEdit
            // 
            this.mThreadRefExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mThreadRefExprEdit.CommandDescription = "EDIT_STORE_THREAD_REFERENCE_EXPRESSION";
            this.mThreadRefExprEdit.Location = new System.Drawing.Point(337, 33);
            this.mThreadRefExprEdit.Name = "mThreadRefExprEdit";
            this.mThreadRefExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mThreadRefExprEdit.OcxState")));
            this.mThreadRefExprEdit.Size = new System.Drawing.Size(400, 19);
            this.mThreadRefExprEdit.TabIndex = 20;
            // 
            // tsLabel1
            // 
            this.tsLabel1.AutoSize = false;
            this.tsLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tsLabel1.Location = new System.Drawing.Point(6, 33);
            this.tsLabel1.Name = "tsLabel1";
            this.tsLabel1.Size = new System.Drawing.Size(325, 18);
            this.tsLabel1.TabIndex = 19;
            this.tsLabel1.Text = "STORE_THREAD_REF_EXPR_LABEL";
            // 
            // mSpecifyGVIButton
            // 
            this.mSpecifyGVIButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mSpecifyGVIButton.Location = new System.Drawing.Point(713, 3);
            this.mSpecifyGVIButton.Name = "mSpecifyGVIButton";
            this.mSpecifyGVIButton.Size = new System.Drawing.Size(24, 24);
            this.mSpecifyGVIButton.TabIndex = 18;
            this.mSpecifyGVIButton.UseVisualStyleBackColor = true;
            this.mSpecifyGVIButton.Click += new System.EventHandler(this.mSpecifyGVIButton_Click);
            // 
            // mGVIPathTextBox
            // 
            this.mGVIPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGVIPathTextBox.CommandDescription = "EDIT_SPECIFY_VI";
            this.mGVIPathTextBox.DisplayString = "";
            this.mGVIPathTextBox.Label = this.tsLabel5;
            this.mGVIPathTextBox.Location = new System.Drawing.Point(337, 5);
            this.mGVIPathTextBox.MaxLength = 0;
            this.mGVIPathTextBox.Name = "mGVIPathTextBox";
            this.mGVIPathTextBox.ReadOnly = true;
            this.mGVIPathTextBox.Size = new System.Drawing.Size(370, 20);
            this.mGVIPathTextBox.TabIndex = 17;
            // 
            // mGVIPathTextBoxContainer
            // 
            this.mGVIPathTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGVIPathTextBoxContainer.Location = new System.Drawing.Point(337, 5);
            this.mGVIPathTextBoxContainer.Name = "mGVIPathTextBox";
            this.mGVIPathTextBoxContainer.Size = new System.Drawing.Size(370, 20);
            this.mGVIPathTextBoxContainer.TabIndex = 17;
            this.mGVIPathTextBoxContainer.ChildControl = this.mGVIPathTextBox;
            // 
            // tsLabel5
            // 
            this.tsLabel5.AutoSize = false;
            this.tsLabel5.BackColor = System.Drawing.Color.Transparent;
            this.tsLabel5.Location = new System.Drawing.Point(6, 8);
            this.tsLabel5.Name = "tsLabel5";
            this.tsLabel5.Size = new System.Drawing.Size(325, 16);
            this.tsLabel5.TabIndex = 16;
            this.tsLabel5.Text = "SPECIFIED_LVNXGVI_LABEL";
            // 
            // mAutoWaitCheckBox
            // 
            this.mAutoWaitCheckBox.CommandDescription = "CHANGE_AUTOMATICALLY_WAIT_FOR_THREAD";
            this.mAutoWaitCheckBox.Location = new System.Drawing.Point(9, 55);
            this.mAutoWaitCheckBox.Name = "mAutoWaitCheckBox";
            this.mAutoWaitCheckBox.Size = new System.Drawing.Size(129, 17);
            this.mAutoWaitCheckBox.TabIndex = 21;
            this.mAutoWaitCheckBox.Text = "AUTO_WAIT_LABEL";
            this.mAutoWaitCheckBox.UseVisualStyleBackColor = true;
            // 
            // mUseContextOfNewThreadRadioButton
            // 
            this.mUseContextOfNewThreadRadioButton.AutoSize = true;
            this.mUseContextOfNewThreadRadioButton.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.mUseContextOfNewThreadRadioButton.CommandDescription = "CHANGE_USE_CONTEXT_OF_NEW_THREAD";
            this.mUseContextOfNewThreadRadioButton.Location = new System.Drawing.Point(12, 42);
            this.mUseContextOfNewThreadRadioButton.Name = "mUseContextOfNewThreadRadioButton";
            this.mUseContextOfNewThreadRadioButton.Size = new System.Drawing.Size(246, 17);
            this.mUseContextOfNewThreadRadioButton.TabIndex = 17;
            this.mUseContextOfNewThreadRadioButton.Text = "USE_CONTEXT_OF_NEW_THREAD_LABEL";
            this.mUseContextOfNewThreadRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.mUseContextOfNewThreadRadioButton.UseVisualStyleBackColor = true;
            // 
            // mContextToUseGroupBox
            // 
            this.mContextToUseGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mContextToUseGroupBox.Controls.Add(this.mUseContextOfCallingThreadRadioButton);
            this.mContextToUseGroupBox.Controls.Add(this.mUseContextOfNewThreadRadioButton);
            this.mContextToUseGroupBox.Location = new System.Drawing.Point(9, 78);
            this.mContextToUseGroupBox.Name = "mContextToUseGroupBox";
            this.mContextToUseGroupBox.Size = new System.Drawing.Size(728, 68);
            this.mContextToUseGroupBox.TabIndex = 22;
            this.mContextToUseGroupBox.TabStop = false;
            this.mContextToUseGroupBox.Text = "CONTEXT_TO_USE_DECO_LABEL";
            // 
            // mUseContextOfCallingThreadRadioButton
            // 
            this.mUseContextOfCallingThreadRadioButton.AutoSize = true;
            this.mUseContextOfCallingThreadRadioButton.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.mUseContextOfCallingThreadRadioButton.CommandDescription = "CHANGE_USE_CONTEXT_OF_NEW_THREAD";
            this.mUseContextOfCallingThreadRadioButton.DefaultValue = true;
            this.mUseContextOfCallingThreadRadioButton.Location = new System.Drawing.Point(12, 19);
            this.mUseContextOfCallingThreadRadioButton.Name = "mUseContextOfCallingThreadRadioButton";
            this.mUseContextOfCallingThreadRadioButton.NegateValue = true;
            this.mUseContextOfCallingThreadRadioButton.Size = new System.Drawing.Size(265, 17);
            this.mUseContextOfCallingThreadRadioButton.TabIndex = 16;
            this.mUseContextOfCallingThreadRadioButton.Text = "USE_CONTEXT_OF_CALLING_THREAD_LABEL";
            this.mUseContextOfCallingThreadRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.mUseContextOfCallingThreadRadioButton.UseVisualStyleBackColor = true;
            // 
            // mBitVersionerrorProvider
            // 
            this.mBitVersionerrorProvider.ContainerControl = this;
            // 
            // NI_LVNXG_RunGVIAsynchronouslyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mThreadRefExprEdit);
            this.Controls.Add(this.mSpecifyGVIButton);
            this.Controls.Add(this.mGVIPathTextBoxContainer);
            this.Controls.Add(this.tsLabel5);
            this.Controls.Add(this.mAutoWaitCheckBox);
            this.Controls.Add(this.tsLabel1);
            this.Controls.Add(this.mContextToUseGroupBox);
            this.Name = "NI_LVNXG_RunGVIAsynchronouslyControl";
            this.Size = new System.Drawing.Size(740, 150);
            ((System.ComponentModel.ISupportInitialize)(this.mThreadRefExprEdit)).EndInit();
            this.mContextToUseGroupBox.ResumeLayout(false);
            this.mContextToUseGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBitVersionerrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
