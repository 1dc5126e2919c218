/*
 * Sets up and refreshes a TestStand step settings panel for LabVIEW NXG steps: project and .gll
 * path controls, button icons, modeless forms, go-to-location targets, and the evaluation rules
 * for parameter value cells. In a 64-bit process, Initialize starts a BackgroundWorker that runs
 * the adapter's Initialize off the UI thread, and an initializing panel covers the controls until
 * it finishes. Only after mBLVInitialized becomes true does RefreshContents refresh errors, path
 * controls, help and parameters, then load GVI information synchronously or in the background.
 * Go-to requests that arrive before then are kept in mBLVInitializationCompleteDelegate and
 * replayed once by the completion handler. In a 32-bit process, initialization is marked done at
 * once and every refresh shows a no-longer-supported error instead.
 */
namespace ModuleUI
{
    using NationalInstruments.TestStand.Interop.AdapterAPI;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.UI;
    using NationalInstruments.TestStand.SeqEdit.Support;
    using NationalInstruments.TestStand.TSUtils;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Prepares a parameter value cell for evaluation: enum values become extra constants,
        /// valid types come from the parameter, empty values are allowed in several cases, and
        /// error checking is turned off for default-value, unused or unspecified parameters.
        /// </summary>
        private void valueCellBinder_GetEvaluationArgs(object sender, GetEvaluationArgsEventArgs e)
        {
            // The property source must be a LabVIEWNXGParameterAccessor, because the lines below
            // use it without a null check.
            LabVIEWNXGParameterAccessor paramAccessor = e.PropertySource as LabVIEWNXGParameterAccessor;
            PropertyObject[] enumValues = paramAccessor.EnumValuesAccessor.Value as PropertyObject[];
            // AdditionalConstants is set only when the accessor holds a PropertyObject array;
            // otherwise its earlier value is kept.
            if (enumValues != null)
            {
                e.EvaluationArgs.AdditionalConstants = enumValues;
            }
            e.EvaluationArgs.ValidEvaluationTypes = paramAccessor.ValidEvaluationTypesAccessor.Value as EvaluationTypes;

            LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)paramAccessor.CategoryAccessor.Value;
            bool wasDirectionInput = (((LabVIEWNXGParameterDirections)paramAccessor.DirectionAccessor.Value) == LabVIEWNXGParameterDirections.BLVParamDirInput);
            bool useDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(paramAccessor);
            bool allowEmpty = (category == LabVIEWNXGParameterCategories.BLVParamCatDefaultValue);
            bool isUnused = (category == LabVIEWNXGParameterCategories.BLVParamCatUnused);
            bool arrayFromArray = false;
            // For an array, arrayFromArray means its value comes from element rows. For a real or
            // imaginary part of a complex array, the parent must have elements and the other
            // part's expression must be empty. Example: parent with 3 elements and imaginary
            // expression "" gives true for the real part; an imaginary expression "x" gives false.
            if (LabVIEWNXGParameterUtils.IsArray(category))
            {
                if (paramAccessor is LabVIEWNXGComplexPartParameterAccessor)
                {
                    LabVIEWNXGParameterAccessor parentAccessor = paramAccessor.ParentParameter;
                    string otherPartValueExpr = string.Empty;
                    // This is a reference comparison, which works out whether this accessor is the
                    // real or the imaginary part, so the sibling's expression is read.
                    if (paramAccessor == parentAccessor.ComplexRealPartAccessor)
                    {
                        otherPartValueExpr = parentAccessor.ComplexImaginaryPartAccessor.ValueExprAccessor.Value as string;
                    }
                    else
                    {
                        otherPartValueExpr = parentAccessor.ComplexRealPartAccessor.ValueExprAccessor.Value as string;
                    }
                    // If the sibling's expression is not a string, otherPartValueExpr is null, the
                    // comparison with string.Empty fails and arrayFromArray stays false.
                    arrayFromArray = (parentAccessor.Elements.Count > 0 && otherPartValueExpr == string.Empty);
                }
                else
                {
                    arrayFromArray = paramAccessor.Elements.Count > 0;
                }
                // An array whose type is the unknown type counts as unused even if its category is
                // not unused; a null type keeps the category-based value.
                object valueObject = paramAccessor.TypeAccessor.Value;
                if (valueObject != null)
                {
                    isUnused = ((LabVIEWNXGParameterTypes)valueObject == LabVIEWNXGParameterTypes.BLVParamTypeUnknown);
                }
            }
            else
            {
                // For a non-array value, arrayFromArray is true when the parent is an array with
                // the default-value category and a non-empty expression. The TryGetValue result is
                // ignored, so an unreadable expression reads as null and gives false.
                LabVIEWNXGParameterAccessor parent = paramAccessor.ParentParameter;
                if (parent != null)
                {
                    string parentValueExpr;
                    parent.ValueExprAccessor.TryGetValue(out parentValueExpr);
                    arrayFromArray = ((LabVIEWNXGParameterCategories)parent.CategoryAccessor.Value == LabVIEWNXGParameterCategories.BLVParamCatDefaultValue
                        && !string.IsNullOrEmpty(parentValueExpr));
                }
            }
            // An empty expression is allowed if any one of the five conditions holds. Example: an
            // input parameter not using its default, with a non-default category, no array source
            // and a known type, gives false, so an empty value is rejected.
            e.EvaluationArgs.AllowEmpty = !wasDirectionInput || useDefaultValue || allowEmpty || arrayFromArray || isUnused;

            string unspecifiedArgValueExpr;
            paramAccessor.ValueExprAccessor.TryGetValue(out unspecifiedArgValueExpr);
            // The parameter counts as unspecified only when its expression exactly equals the
            // localized placeholder text, so this depends on the current translation.
            bool unspecifiedArg = unspecifiedArgValueExpr == Translator.Translate("STEP_DESC_UNSPECIFIED_ARG", "LVNXG_ADAPTER");

            // In other cases ErrorCheck keeps whatever value the evaluation arguments already had.
            if (useDefaultValue || isUnused || unspecifiedArg)
            {
                e.EvaluationArgs.ErrorCheck = ErrorCheck.NONE;
            }
        }

        /// <summary>
        /// base.Initialize runs first. mPanelState and mErrorHandler are created before the
        /// background worker starts, because its completion handler uses both.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            mPanelState = new BLVPanelState(this);
            mErrorHandler = new ErrorHandler(this);

            // The filter is the translated label followed by "(*.lvproject)|*.lvproject||"; the
            // .gll filter below has the same form.
            string projectFilesMsg = string.Format(@"{0} (*.lvproject)|*.lvproject||", Translator.Translate("PROJECT_FILES_MSG", "LVNXG_ADAPTER"));
            this.mProjectPathControl.BrowseButtonToolTip = this.Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LVNXG_SETTINGS");
            this.mProjectPathControl.FileDialogOptions.Title = this.Translator.Translate("PROJECT_BROWSE_TITLE", "LVNXG_ADAPTER");
            this.mProjectPathControl.FileDialogOptions.DefaultExt = "lvproject";
            this.mProjectPathControl.FileDialogOptions.Filter = projectFilesMsg;
            // the file may not exist in case of RTE
            this.mProjectPathControl.FileDialogOptions.FileMustExist = false;
            this.mProjectPathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Project.ico"];

            string gllFilesMsg = string.Format(@"{0} (*.gll)|*.gll||", Translator.Translate("GLL_FILES_MSG", "LVNXG_ADAPTER"));
            this.mGllPathControl.BrowseButtonToolTip = this.Translator.Translate("BROWSE_FOR_GLL", "STEP_MODULE_LVNXG_SETTINGS");
            this.mGllPathControl.FileDialogOptions.Title = this.Translator.Translate("GLL_BROWSE_TITLE", "LVNXG_ADAPTER");
            this.mGllPathControl.FileDialogOptions.DefaultExt = "gll";
            this.mGllPathControl.FileDialogOptions.Filter = gllFilesMsg;
            // the file may not exist in case of RTE
            this.mGllPathControl.FileDialogOptions.FileMustExist = false;
            this.mGllPathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Component.ico"];

            this.mModuleQualifiedNamePathControl.BrowseButtonToolTip = this.Translator.Translate("BROWSE_FOR_LVNXGVI", "STEP_MODULE_LVNXG_SETTINGS");
            this.mQualifiedNamePathControl.BrowseButtonToolTip = this.Translator.Translate("BROWSE_FOR_LVNXGVI", "STEP_MODULE_LVNXG_SETTINGS");

            mBLVRTENotAvailableErrorMessage = Translator.Translate("LV_NXG_RT_DLL_NOT_FOUND", "LVNXG_ADAPTER");
            string minSupportedRTEVersion = Translator.Translate("MINIMUM_SUPPORTED_LVNXG_VERSION", "LVNXG_ADAPTER");
            // The "%1" placeholder in the translated message is replaced with the translated
            // minimum supported version.
            mBLVRTENotAvailableErrorMessage = mBLVRTENotAvailableErrorMessage.Replace("%1", minSupportedRTEVersion);

            mGLLNotBuiltErrorMessage = this.Translator.Translate("GLL_NOT_BUILT", "LVNXG_ADAPTER");
            // The build-component message is the not-built message followed directly by the
            // BUILD_COMPONENT text, with no separator added here.
            mBuildComponentErrorMessage = mGLLNotBuiltErrorMessage + this.Translator.Translate("BUILD_COMPONENT");

            // Bind these path controls to the property accessor
            mProjectPathControl.PropertySpecifier = ProjectPathPropertySpecifier;
            // The project and GLL path controls read and write through these property specifiers,
            // so RefreshControlValue shows the selected modules' stored paths.
            mGllPathControl.PropertySpecifier = GLLPathPropertySpecifier;

            // Set all button icons
            CommonUtility.SetIconForTSButton(mCreateProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_CreateLVProject.ico"]);
            CommonUtility.SetIconForTSButton(mEditProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_EditLVProject.ico"]);
            CommonUtility.SetIconForTSButton(mReloadModuleButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"]);
            CommonUtility.SetIconForTSButton(mAdvancedSettingsButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_advance.ico"]);
            CommonUtility.SetIconForTSButton(mShowFrontPanelButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ShowFPOn.ico"]);
            CommonUtility.SetIconForTSButton(mCreateGVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VICreateCode.ico"]);
            CommonUtility.SetIconForTSButton(mEditGVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VIEditCode.ico"]);
            CommonUtility.SetIconForTSButton(mGVIHelpButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Help.ico"]);
            CommonUtility.SetIconForTSButton(mDockUndockButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_float.ico"]);
            CommonUtility.SetIconForTSButton(mPropertyNodeCreateDialogButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_PropertyNodeDialog.ico"]);
            CommonUtility.SetIconForTSButton(mGLLSourceCodeButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_SourceCode.ico"]);

            // setup path controls
            this.mModuleQualifiedNamePathControl.ExceptionOccurred += new BLVPathControl.ExceptionOccurredDelegate(mModulePathControl_ExceptionOccurred);
            this.mModuleQualifiedNamePathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVI.ico"];
            this.mModuleQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = this;
            this.mQualifiedNamePathControl.ExceptionOccurred += new BLVPathControl.ExceptionOccurredDelegate(mModulePathControl_ExceptionOccurred);
            this.mQualifiedNamePathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVI.ico"];
            this.mQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = this;

            // setup help control
            this.mBLVHelpPaneCtrl.StepLabVIEWNXGModuleSettingsControl = this;

            // The error provider places its icon to the right of the reload button with no
            // padding.
            this.mBLVErrorProvider.Initialize(Translator);
            this.mBLVErrorProvider.SetIconAlignment(this.mReloadModuleButton, ErrorIconAlignment.MiddleRight);
            this.mBLVErrorProvider.SetIconPadding(this.mReloadModuleButton, 0);

            mInitializingBLVLabel.Translate(Translator);
            // The initializing panel stays on top of the other controls until a completion
            // handler, or the 32-bit branch, removes it.
            mInitializingBLVPanel.BringToFront();

            // The adapter is looked up by key name and passed as the worker argument.
            // blvInitializer_DoWork calls its Initialize, and blvInitializer_RunWorkerCompleted
            // finishes the setup.
            if (Environment.Is64BitProcess)
            {
                LabVIEWNXGAdapter labVIEWNXGAdapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;

                mBLVInitializer = new BackgroundWorker();
                mBLVInitializer.WorkerSupportsCancellation = true;
                mBLVInitializer.DoWork += new DoWorkEventHandler(blvInitializer_DoWork);
                mBLVInitializer.RunWorkerCompleted += new RunWorkerCompletedEventHandler(blvInitializer_RunWorkerCompleted);
                mBLVInitializer.RunWorkerAsync(labVIEWNXGAdapter);
            }
            else
            {
                // Nothing to do here other than set mBLVInitialized to true.  We will show
                // the "this is no longer supported" error message in RefreshContents.
                mBLVInitialized = true;
                // With no worker to wait for, the initializing panel is removed at once.
                this.Controls.Remove(mInitializingBLVPanel);
            }

            // Set Help Tab
            mBLVHelpPaneCtrl.Initialize(Translator, false);
            // mCurrentBLVHelpPaneCtrl starts as the docked pane. RefreshContents and the goto
            // checks work through whichever pane is current.
            mCurrentBLVHelpPaneCtrl = mBLVHelpPaneCtrl;

            // Modeless form IDs
            mAdvanceSettingFormId = NewModelessForm("LVNXG_ADVANCED_SETTINGS", typeof(BLVAdvanceSettingsDialog));
            mBLVHelpUndockedPanelId = NewModelessForm("LVNXG_HELP_WINDOW", typeof(BLVHelpUndockedPanel));
            // The source code form is offered only when SourceCodeFormAppliesToSelectedSteps
            // returns true for the selection.
            mSourceCodeFormId = NewModelessForm("SOURCE_CODE_FORM", typeof(BLVGLLSourcePanel), this.SourceCodeFormAppliesToSelectedSteps);

            // In dialog mode, the advanced settings, dock/undock and source code buttons are
            // hidden.
            mAdvancedSettingsButton.Visible = !mIsDialogMode;
            mDockUndockButton.Visible = !mIsDialogMode;
            mGLLSourceCodeButton.Visible = !mIsDialogMode;

            // The GLL label and mQualifiedNamePathControl start hidden; their go-to registration
            // is tied to IsRTE.
            mGllPathLabel.Visible = false;
            mQualifiedNamePathControl.Visible = false;

            InitializeParameterPanel();

            // Each time the project path control is shown or hidden, the module qualified-name
            // control's MRU list is cleared.
            this.mProjectPathControl.VisibleChanged += new EventHandler(mProjectPathControl_VisibleChanged);

            mEarlyAccessWatermarkUtility = new DisableEarlyAccessUtility(this.Engine);

            mPropertyNodeCreateDialogButton.mProcessGotoLocationDelegate = ProcessGotoLocationForPropertyNodeDialog;


            // The "Advanced" help control (summary/desc pane) is not used, so keep it hidden
            // since it's confusing to have two help controls with similar content (gallery summary).
            mGVIHelpButton.Visible = false;
        }

        private void mProjectPathControl_VisibleChanged(object sender, EventArgs e)
        {
            mModuleQualifiedNamePathControl.MRUList.Clear();
        }

        /// <summary>
        /// The source code form applies only when the selection's module collection is a
        /// LabVIEWNXGModuleCollection.
        /// </summary>
        private bool SourceCodeFormAppliesToSelectedSteps(StepCollection selectedSteps)
        {
            return selectedSteps.Modules is LabVIEWNXGModuleCollection;
        }

        /// <summary>
        /// Builds the component with a wait cursor shown. A COMException is recorded as a
        /// LOAD_GVI_FAILED error and the method returns false; other exceptions propagate. The
        /// invoker's result is cast to bool, so it must return a boxed bool.
        /// </summary>
        private bool BuildComponent()
        {
            bool successfullyBuilt = false;
            using (new AutoWaitCursor())
            {
                try
                {
                    successfullyBuilt = (bool)Modules.BuildComponentInvoker.Invoke(null);
                }
                catch (COMException comException)
                {
                    mErrorHandler.SetError(comException, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                }
            }
            return successfullyBuilt;
        }

        // The module property bits HavePropertiesChanged reports
        private enum Properties { GLLPath = 1 }

        /// <summary>
        /// Asks the modules which of the requested property bits have changed. args[1] acts as a
        /// by-reference slot: the invoker writes the changed mask there, and it is copied back to
        /// the out parameter. Example: checking GLLPath (1) and getting back 1 means the GLL path
        /// changed.
        /// </summary>
        private bool HavePropertiesChanged(int propertiesToCheck, out int changedProperties)
        {
            changedProperties = 0;
            object[] args = new object[2];
            args[0] = propertiesToCheck;
            args[1] = changedProperties;
            bool result = (bool)Modules.HavePropertiesChangedInvoker.Invoke(args);
            changedProperties = (int)args[1];
            return result;
        }

        /// <summary>
        /// Finishes background initialization. COM errors set a panel state flag and are reported,
        /// and then the method carries on as if initialization succeeded. Any other error is
        /// rethrown.
        /// </summary>
        private void blvInitializer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error is COMException)
            {
                COMException comEx = e.Error as COMException;
                // Error code -18525 sets the RTE-not-found state, which RefreshContents turns into
                // mBLVRTENotAvailableErrorMessage. Every other COM error sets the not-responding
                // state.
                if (comEx.ErrorCode == -18525)
                {
                    mPanelState.SetBLVRTENotFound(true);
                }
                else
                {
                    mPanelState.SetBLVNotResponding(true);
                }

                OnBackgroundWorkException(comEx, null);
            }
            else if (e.Error != null)
            {
                throw e.Error;
            }

            // Do nothing on a cancel event
            if (e.Cancelled)
            {
                // After a cancel, mBLVInitialized stays false and the initializing panel remains,
                // so RefreshContents keeps doing nothing for the panel.
                return;
            }

            mBLVInitialized = true;
            this.Controls.Remove(mInitializingBLVPanel);
            // The contents are refreshed now only if the panel is visible.
            if (IsVisibleToUser)
            {
                RefreshContents();
            }

            // A go-to request stored by PreGotoChildControl runs once and is then cleared, so it
            // cannot fire again on a later completion.
            if (mBLVInitializationCompleteDelegate != null)
            {
                mBLVInitializationCompleteDelegate();
                mBLVInitializationCompleteDelegate = null;
            }
        }

        /// <summary>
        /// Runs on a worker thread. Cancellation is checked only after the adapter's Initialize
        /// returns, so CancelAsync cannot interrupt it; it only marks the result as cancelled. An
        /// exception thrown by Initialize arrives in RunWorkerCompleted as e.Error.
        /// </summary>
        private void blvInitializer_DoWork(object sender, DoWorkEventArgs e)
        {
            LabVIEWNXGAdapter labVIEWNXGAdapter = e.Argument as LabVIEWNXGAdapter;
            labVIEWNXGAdapter.Initialize();

            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A cancelled worker makes blvInitializer_RunWorkerCompleted return early, which leaves
        /// the panel uninitialized.
        /// </summary>
        internal void CancelBLVInitializer()
        {
            // IsBusy prevents cancelling a worker that has already finished; mBLVInitializer is
            // created only in 64-bit processes, so in 32-bit ones it is null and nothing is cancelled.
            if (mBLVInitializer != null && mBLVInitializer.IsBusy)
            {
                mBLVInitializer.CancelAsync();
            }
        }

        /// <summary>
        /// Path controls are split by mode: CanGotoDevControls enables the project and module
        /// qualified-name controls when not RTE, and CanGotoRTEControls enables the GLL and
        /// qualified-name controls in RTE. Each property path listed maps to the control that edits
        /// it.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mProjectPathControl, CanGotoDevControls);
            RegisterControlForGotoLocation(mGllPathControl, CanGotoRTEControls);
            RegisterControlForGotoLocation(mModuleQualifiedNamePathControl, CanGotoDevControls);
            RegisterControlForGotoLocation(mQualifiedNamePathControl, CanGotoRTEControls);
            RegisterControlForGotoLocation("TS.SData.GVICall.ShowFrontPanel", PropertyObjectElements.PropObjElement_Value, mShowFrontPanelButton);
            RegisterControlForGotoLocation(mParameterPanelManager);
            RegisterControlForGotoLocation("TS.SData.GVICall.GVIDescription", PropertyObjectElements.PropObjElement_Value, mBLVHelpPaneCtrl, CanGotoDockedBLVHelpPaneCtrl);

            // PropertyNodeCreationDialog
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeLibraryName", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeLibraryGenericTypeName", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeClassDataName", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeUsesDataValueReference", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeIgnoresInternalErrors", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
            RegisterControlForGotoLocation("TS.SData.GVICall.NodeProperties", PropertyObjectElements.PropObjElement_Value, mPropertyNodeCreateDialogButton);
        }

        /// <summary>
        /// The help description can be reached only while the help pane is docked and the panel is
        /// not in RTE mode.
        /// </summary>
        private bool CanGotoDockedBLVHelpPaneCtrl(StepCollection selectedSteps)
        {
            return mIsHelpControlDocked && !IsRTE;
        }

        private bool CanGotoDevControls(StepCollection selectedSteps)
        {
            return !IsRTE;
        }

        private bool CanGotoRTEControls(StepCollection selectedSteps)
        {
            return IsRTE;
        }

        /// <summary>
        /// All errors are cleared first, so the not-supported message is the only error shown.
        /// </summary>
        private void Set32BitNotSupportedMessage()
        {
            mErrorHandler.ClearAllErrors();
            mErrorHandler.SetError(
                    Translator.Translate("NO_LONGER_SUPPORTED_ERROR_PROVIDER_MSG", "LVNXG_ADAPTER"),
                    ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
        }

        /// <summary>
        /// In a 32-bit process the method returns early, without calling base.RefreshAppearance or
        /// EnableControls.
        /// </summary>
        public override void RefreshAppearance()
        {
            if (Environment.Is64BitProcess == false)
            {
                Set32BitNotSupportedMessage();
                return;
            }

            // Clear cached data to prevent reading stale cached data from the TS Object Model
            Modules.IsPrototypeIncompatibleAccessor.ClearCachedData();
            Modules.GLLPathAccessor.ClearCachedData();

            // The path controls are refreshed after the caches are cleared, so they read current
            // values.
            mProjectPathControl.RefreshControlValue();
            mGllPathControl.RefreshControlValue();
            mModuleQualifiedNamePathControl.RefreshControlValue();
            mQualifiedNamePathControl.RefreshControlValue();

            // The prototype check runs only when there is no error or when the current error is
            // already a prototype message. Other errors are left in place so they are not hidden.
            if (!BLVNotResponding)
            {
                string errMsg = mErrorHandler.GetError();
                if (string.IsNullOrEmpty(errMsg)
                    || errMsg.Contains(Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP"))
                    || errMsg.Contains(Translator.Translate("GVIS_USING_OLD_PROTOTYPE")))
                {
                    mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);

                    LabVIEWNXGAdapter blvAdapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                    // The check is skipped while the current server is an editor whose ActiveX
                    // connection is not valid.
                    bool serverIsNotReloading = !blvAdapter.IsCurrentServerAnEditor || blvAdapter.IsActiveXServerConnectionValid;
                    if (serverIsNotReloading)
                    {
                        bool isPrototypeIncompatible;
                        // If the incompatibility flag cannot be read, it is treated as
                        // incompatible: a failed TryGetValue gives true, and otherwise the value
                        // read is used.
                        isPrototypeIncompatible = !Modules.IsPrototypeIncompatibleAccessor.TryGetValue(out isPrototypeIncompatible) || isPrototypeIncompatible;
                        if (isPrototypeIncompatible)
                        {
                            SetErrorForPrototypeMismatch();
                        }
                    }
                }
            }
            base.RefreshAppearance();
            // Controls are enabled after the base refresh on every 64-bit path through this
            // method.
            EnableControls(true);
        }

        /// <summary>
        /// Before initialization finishes, the focus request is saved as a closure and false is
        /// returned. Only the latest request is kept, because each call overwrites the delegate.
        /// </summary>
        public override bool PreGotoChildControl(ControlLocation controlLocation, int selectionStart, int selectionLength, string relativeLookupString)
        {
            if (!mBLVInitialized)
            {
                mBLVInitializationCompleteDelegate = delegate()
                {
                    controlLocation.FocusControl(selectionStart, selectionLength, relativeLookupString);
                };
                return false;
            }
            return base.PreGotoChildControl(controlLocation, selectionStart, selectionLength, relativeLookupString);
        }

        /// <summary>
        /// The reload hint is added only when the sequence is editable. The read-only flag is
        /// passed on as the third SetError argument.
        /// </summary>
        private void SetErrorForPrototypeMismatch()
        {
            string errMsg = Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP");

            bool sequenceIsReadOnly = SelectedSteps.EditManager.ReadOnly;
            if (!sequenceIsReadOnly)
            {
                errMsg = errMsg + "\n" + Translator.Translate("RELOAD_LVNXGVI_PROTOTYPE");
            }

            mErrorHandler.SetError(errMsg, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, sequenceIsReadOnly);
        }

        /// <summary>
        /// The dialog is shown on each call until the user answers Yes, which sets the persistent
        /// flag that skips it from then on.
        /// </summary>
        private void ShowEarlyAccessDialog()
        {
            if (!mEarlyAccessWatermarkUtility.GetDisableEarlyAccessFlag())
            {
                // Show gotcha dialog
                using (EarlyAccessDialog dialog = new EarlyAccessDialog(Engine))
                {
                    dialog.Initialize();
                    if (dialog.ShowDialog(this) == DialogResult.Yes)
                    {
                        mEarlyAccessWatermarkUtility.SetDisableEarlyAccessFlag(true);
                    }
                }
            }
        }

        /// <summary>
        /// Until initialization completes, the whole panel refresh is skipped; only the 32-bit
        /// message and the early access dialog below run. mRefreshingContents is true for the
        /// duration and is reset in finally, even on an exception.
        /// </summary>
        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            if (mBLVInitialized)
            {
                try
                {
                    mRefreshingContents = true;

                    // refreshReason is a bit set. A selection change clears all earlier errors
                    // before the controls are rebuilt, so errors from the previous step do not
                    // remain.
                    if ((refreshReason & StepSettingsPanel.RefreshReasons.StepSelectionChanged) != 0)
                    {
                        mErrorHandler.ClearAllErrors();
                        RefreshControls();
                    }

                    if (mPanelState.GetState(StatusFlags.BLVRTENotFound))
                    {
                        // The RTE-not-found and not-responding errors are set again on every
                        // refresh for as long as their state holds.
                        mErrorHandler.SetError(mBLVRTENotAvailableErrorMessage,
                            ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, true);
                    }

                    if (BLVNotResponding)
                    {
                        mErrorHandler.SetError(
                            mCachedBLVServerErrorMessage + Translator.Translate("LVNXG_SERVER_NOT_RESPONDING"),
                            ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false);
                    }

                    // update the BLV Path Controls Context Sequence File
                    if (mUpdatePathControls)
                    {
                        // Each path control gets the edit context's sequence file before it
                        // refreshes. The GLL path cache is cleared just before the GLL control
                        // reads it.
                        mProjectPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mProjectPathControl.RefreshControlValue();
                        Modules.GLLPathAccessor.ClearCachedData();
                        mGllPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mGllPathControl.RefreshControlValue();
                        mModuleQualifiedNamePathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mModuleQualifiedNamePathControl.RefreshControlValue();
                        mQualifiedNamePathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mQualifiedNamePathControl.RefreshControlValue();
                    }

                    mCurrentBLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);

                    mParametersPropertyPanelControl.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
                    // Cached log values are cleared for each parameter, so RefreshParameters reads
                    // current data.
                    if (SupportsParameterLogging)
                    {
                        PropertyPanelCellBinder paramLogCell = (PropertyPanelCellBinder)mParameterPanelManager.GetPropertyPanelCell(ColumnId.Log);
                        for (int i = 0; i < Modules.Parameters.Count; i++)
                        {
                            Modules.Parameters[i].GetPropertyAccessor(paramLogCell.PropertySpecifier).ClearCachedData();
                        }
                    }
                    using (new AutoWaitCursor())
                    {
                        RefreshParameters();
                    }

                    bool hideParametersTable = true;
                    // The dialog tab-switch flag keeps the table editable for one refresh only,
                    // because it is reset as soon as it is used.
                    if (mIsDialogMode && mDialogTabSwitchDoesNotRequireToLoadGVI)
                    {
                        hideParametersTable = false;
                        mDialogTabSwitchDoesNotRequireToLoadGVI = false;
                    }

                    if (hideParametersTable)
                    {
                        // While GVI information is being reloaded, the parameter table is
                        // read-only.
                        mParametersPropertyPanelControl.ReadOnly = true;
                    }

                    SetHelpControl();

                    RefreshModelessForm(mAdvanceSettingFormId);

                    bool loadGVIDataAsync = false;
                    if (hideParametersTable)
                    {
                        // GVI information is loaded when the server responds, or when the panel
                        // has just become visible even though the server is not responding.
                        if (!BLVNotResponding || (refreshReason & StepSettingsPanel.RefreshReasons.BecameVisibleToUser) != 0)
                        {
                            bool undoingOrRedoing = SelectedSteps.EditManager.ExecutingUndoOrRedo;
                            mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);

                            // load data synchronously while undoing or redoing
                            loadGVIDataAsync = !undoingOrRedoing;
                            // During undo or redo the data is loaded synchronously. The outcome,
                            // or any exception, is passed to RefreshAfterLoadGVIInfoCompletes,
                            // whose last argument is true only on failure.
                            if (!loadGVIDataAsync)
                            {
                                try
                                {
                                    mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = true;
                                    bool updated = LoadGVIInfo();

                                    RefreshAfterLoadGVIInfoCompletes(updated, null, false);
                                }
                                catch (Exception exception)
                                {
                                    RefreshAfterLoadGVIInfoCompletes(false, exception, true);
                                }
                            }
                        }
                    }

                    if (loadGVIDataAsync)
                    {
                        // Loading in the background marks the help pane as loading and disables
                        // the dialog controls; the background worker is started only in a 64-bit
                        // process.
                        mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = true;
                        SetDialogControlsEnabledState(false);

                        if (Environment.Is64BitProcess)
                        {
                            StartBackgroundWorker(SelectedSteps.SelectedObjects.GetCopy());
                        }
                    }
                }
                finally
                {
                    mRefreshingContents = false;
                }
            }

            // The 32-bit message is set on every refresh, whether or not initialization finished.
            if (Environment.Is64BitProcess == false)
            {
                Set32BitNotSupportedMessage();
            }

            // The early access dialog is considered each time the panel becomes visible, and
            // ShowEarlyAccessDialog decides whether it appears.
            if ((refreshReason & StepSettingsPanel.RefreshReasons.BecameVisibleToUser) != 0)
            {
                ShowEarlyAccessDialog();
            }
        }

        /// <summary>
        /// Returns true only when both the project and GLL paths can be read and are non-empty, and
        /// the modules report the GLLPath bit as changed. The result is also stored in
        /// mGllPathMismatch. Example: a mask of 1 gives true, and 0 gives false. If
        /// HavePropertiesChanged returns false, the result is false whatever the mask.
        /// </summary>
        private bool CheckForGLLPathMismatch()
        {
            string projectPath = string.Empty;
            string gllPath = string.Empty;
            mGllPathMismatch = false;
            if (Modules.ProjectPathAccessor.TryGetValue(out projectPath) && !string.IsNullOrEmpty(projectPath) && Modules.GLLPathAccessor.TryGetValue(out gllPath) && !string.IsNullOrEmpty(gllPath))
            {
                int changedProps = 0;
                if (HavePropertiesChanged((int)Properties.GLLPath, out changedProps))
                {
                    mGllPathMismatch = (changedProps & (int)Properties.GLLPath) > 0;
                }
            }

            return mGllPathMismatch;
        }
    }
}
