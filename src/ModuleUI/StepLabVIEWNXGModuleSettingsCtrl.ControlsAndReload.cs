/*
 * Refreshes a TestStand step-settings panel for LabVIEW NXG module steps after GVI information is
 * loaded, either by the background worker or by a prototype reload. DoBackgroundWork calls
 * LoadVIInfo on each selected step's module and stores a combined bool in the worker result. One
 * of the three On-callbacks then calls RefreshAfterLoadGVIInfoCompletes, which clears cached
 * module data, refreshes the parameters, reports errors and runs EnableControls. EnableControls
 * recomputes mPanelState and sets each control's enabled, read-only and tooltip state from masks
 * of that state. mRefreshingContents makes the path-control handlers ignore events raised while
 * parameters are being refreshed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using AdapterAPI = NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{    
    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// The message is chosen by priority: an exception first, then a load failure, then a
        /// prototype mismatch. Only the clean case, for example (true, null, false), clears
        /// propertyNodeDisabled, so parameters stay editable only when nothing went wrong.
        /// </summary>
        private void RefreshAfterLoadGVIInfoCompletes(bool isPrototypeMatching, System.Exception exception, bool loadGVIInfoFailed)
        {
            string strErrorMessage = string.Empty;
            bool readOnlyState = true;
            bool propertyNodeDisabled = true;

            // The loading flag is cleared before the refresh so the help pane does not keep its
            // loading state while the new data is shown.
            mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = false;
            // Both caches are cleared before RefreshControls so that it reads the values produced
            // by the load instead of cached values.
            Modules.Parameters.ClearCachedData();
            Modules.VIDescriptionAccessor.ClearCachedData();
            RefreshControls();
            // With zero parameters no row is selected; with any parameters and no selection, the
            // first row is selected.
            if (Modules.Parameters.Count > 0 && GetSelectedParameterIndex() == -1)
                mParametersPropertyPanelControl.SelectSingleRow(0);

            if (exception != null)
            {
                COMException comException = exception as COMException;
                if (comException != null)
                    mErrorHandler.SetError(comException, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);
                else
                    strErrorMessage = exception.Message;
            }
            else if (loadGVIInfoFailed)
            {
                strErrorMessage = this.Translator.Translate("LOAD_LVNXGVI_INFO_FAILED");
            }
            else if (!isPrototypeMatching)
            {
                // For a mismatch, readOnlyState follows the edit manager, and the reload hint is
                // added only when the steps can be edited.
                readOnlyState = SelectedSteps.EditManager.ReadOnly;

                strErrorMessage = this.Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP");
                if (!readOnlyState)
                    strErrorMessage = strErrorMessage + "\n" + this.Translator.Translate("RELOAD_LVNXGVI_PROTOTYPE");
            }
            else
                propertyNodeDisabled = false;

            // An empty message means either there was no problem or the COM branch has already
            // reported the error.
            if (!string.IsNullOrEmpty(strErrorMessage))
                mErrorHandler.SetError(strErrorMessage, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, readOnlyState);

            // readOnlyState is reused here with a new meaning: the panel is read-only because the
            // edit manager says so or because the server is not responding.
            readOnlyState = SelectedSteps.EditManager.ReadOnly || BLVNotResponding;
            bool multiSelect = SelectedSteps.Count > 1;
            bool hasError = mQualifiedNamePathControl.ReadOnly;
            // The error is set only for a single selection where the qualified name control is
            // editable but its path is empty. For example, one step, an editable control and an
            // AbsolutePath of "" give true.
            bool qualifiedNameError = !(hasError || multiSelect) && string.IsNullOrEmpty(mQualifiedNamePathControl.AbsolutePath);
            bool moduleNameError = !(mModuleQualifiedNamePathControl.ReadOnly || multiSelect) && string.IsNullOrEmpty(mModuleQualifiedNamePathControl.AbsolutePath);
            // IsRTE picks which path control must be filled: the qualified name control in
            // run-time mode, otherwise the module qualified name control. This matches the
            // controls that SetControlsVisibility shows for each mode.
            mParametersPropertyPanelControl.ReadOnly = readOnlyState || propertyNodeDisabled || (IsRTE ? qualifiedNameError : moduleNameError);

        }


        /// <summary>
        /// Outside dialog mode this does nothing. In dialog mode it toggles only the OK button and
        /// the Advanced tab.
        /// </summary>
        protected void SetDialogControlsEnabledState(bool state)
        {
            if (mIsDialogMode)
            {
                mOKButton.Enabled = state;
                mAdvancedTab.Enabled = state;
            }
        }

        /// <summary>
        /// A cancelled load re-enables the dialog controls but does not refresh parameters or
        /// report errors.
        /// </summary>
        protected override void OnBackgroundWorkCancelled(object workerResult)
        {
            SetDialogControlsEnabledState(true);
        }

        protected override void OnBackgroundWorkCompleted(object workerResult)
        {
            // The cast expects the bool that DoBackgroundWork writes to Result. It is passed as
            // isPrototypeMatching, so a false LoadVIInfo result is shown as a prototype mismatch
            // rather than as a load failure.
            bool didLoadGVInfo = (bool)workerResult;
            RefreshAfterLoadGVIInfoCompletes(didLoadGVInfo, null, false);
            SetDialogControlsEnabledState(true);
        }

        protected override void OnBackgroundWorkException(System.Exception exception, object workerResult)
        {
            // The exception is non-null, so the exception branch is taken first and the flag
            // values only matter if that order changes.
            RefreshAfterLoadGVIInfoCompletes(false, exception, true); // loadGVIInfoFailed = true
            SetDialogControlsEnabledState(true);
        }

        protected override void DoBackgroundWork(StepSettingsPanel.BackgroundWorkArgs workerArgument)
        {
            // The argument must be an ISelectedObjects; any other type makes the as-cast yield
            // null.
            ISelectedObjects selectedSteps = workerArgument.Argument as ISelectedObjects;
            bool didLoadGVInfo = true;
            // Every selected step's module must be a LabVIEWNXGModule; the direct cast throws
            // InvalidCastException for any other module type.
            foreach (Step curStep in selectedSteps)
            {
                AdapterAPI.LabVIEWNXGModule blvModule = (AdapterAPI.LabVIEWNXGModule)curStep.Module;
                // The result is an AND over all steps. One failed load makes it false, but the
                // loop still loads the remaining steps.
                if (!blvModule.LoadVIInfo())
                    didLoadGVInfo = false;

                // Need to check cancellation state between the load calls because one load call
                // can take a while on a slow system with many modules
                if (workerArgument.CancellationPending)
                    break;
            }
            // After a cancellation, Result covers only the steps that were processed before the
            // break.
            workerArgument.Result = didLoadGVInfo;
        }

        /// <summary>
        /// Synchronous form of the worker loop over the SelectedSteps property, with no
        /// cancellation check.
        /// </summary>
        private bool LoadGVIInfo()
        {
            bool didLoadGVInfo = true;
            foreach (Step curStep in SelectedSteps)
            {
                AdapterAPI.LabVIEWNXGModule blvModule = (AdapterAPI.LabVIEWNXGModule)curStep.Module;
                if (!blvModule.LoadVIInfo())
                    didLoadGVInfo = false;
            }
            return didLoadGVInfo;
        }

        private void RefreshParameters()
        {
            mParameterPanelManager.RefreshContents(Modules.Parameters);
        }

        private void RefreshControls()
        {
            // mRefreshingContents is true during the parameter refresh so that the project path
            // handlers ignore changes the refresh raises. The finally block resets it even if the
            // refresh throws.
            using (new AutoWaitCursor())
            {
                try
                {
                    mRefreshingContents = true;
                    RefreshParameters();
                }
                finally
                {
                    mRefreshingContents = false;
                }
            }

            PopulateHelpControl();
            // false makes EnableControls recompute feature support instead of using the cached
            // value.
            EnableControls(false);
        }

        /// <summary>
        /// A per-step RTE flag decides first. Otherwise the adapter is looked up by key name, and
        /// the result is true when its current server is not an editor.
        /// </summary>
        public bool IsRTE
        {
            get 
            {
                if (IsPerStepRTE) return true;
                AdapterAPI.LabVIEWNXGAdapter blvAdapter = (AdapterAPI.LabVIEWNXGAdapter)Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
                return !blvAdapter.IsCurrentServerAnEditor;

            }
        }
        /// <summary>
        /// Run-time mode shows the GLL path and qualified name controls, while editor mode shows
        /// the project path and module qualified name controls. The GLL source button appears only
        /// in run-time mode outside a dialog, and the dock button appears only in editor mode
        /// outside a dialog.
        /// </summary>
        private void SetControlsVisibility(bool isRTE)
        {
            mProjectPathLabel.Visible = !isRTE;
            mGllPathLabel.Visible = isRTE;
            mProjectPathControl.Visible = !isRTE;
            mModuleQualifiedNamePathControl.Visible = !isRTE;
            mGllPathControl.Visible = isRTE;
            mQualifiedNamePathControl.Visible = isRTE;
            mGLLSourceCodeButton.Visible = isRTE && !mIsDialogMode;
            mOnRTEDelegate?.Invoke(isRTE);
            mDockUndockButton.Visible = !mIsDialogMode && !isRTE;
            mPropertyNodeCreateDialogButton.Visible = !isRTE;
        }

        /// <summary>
        /// UpdateState must run first because every line below reads mPanelState. Each control is
        /// enabled only when Mask over its blocking flags equals StatusClear, so any one set flag
        /// disables it.
        /// </summary>
        private void EnableControls(bool useBLVFeatureSupportCachedValue)
        {
            mPanelState.UpdateState(useBLVFeatureSupportCachedValue);
            SetHelpControlVisibility();           
            mProjectPathControl.RefreshControlAppearance();
            // Read-only needs both a blocking flag and either the ReadOnly flag or an empty path.
            // For example, BLVNotResponding set, ReadOnly clear and a non-empty path leave the
            // control editable.
            mProjectPathControl.ReadOnly = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound)
                                                != StatusFlags.StatusClear) &&
                                           (mPanelState.GetState(StatusFlags.ReadOnly) || mProjectPathControl.IsEmpty);
            mGllPathControl.RefreshControlAppearance();
            mGllPathControl.ReadOnly = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound)
                                                != StatusFlags.StatusClear) &&
                                           (mPanelState.GetState(StatusFlags.ReadOnly) || mGllPathControl.IsEmpty);

            // Visibility follows the panel state's BLVServerNotAnEditor flag here, not the IsRTE
            // property.
            bool isEditor = !mPanelState.GetState(StatusFlags.BLVServerNotAnEditor);

            SetControlsVisibility(!isEditor);

            // The browse button below uses the same flag set, so it is enabled exactly when the
            // path control is editable.
            mModuleQualifiedNamePathControl.ReadOnly = mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound)
                                        != StatusFlags.StatusClear;

            // Case 67070 -- Module path control does not show the Browse button but tooltip is
            // still there.  But in this case the button should not be enabled.
            mModuleQualifiedNamePathControl.BrowseButton.Enabled = (
                mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound)
                                 == StatusFlags.StatusClear);
            mModuleQualifiedNamePathControl.RefreshControlAppearance();

            // The qualified name control is also blocked by the GLL flags, which do not affect the
            // module qualified name control.
            mQualifiedNamePathControl.ReadOnly = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected | StatusFlags.GLLMismatch)
                                                  != StatusFlags.StatusClear);


            mQualifiedNamePathControl.BrowseButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected | StatusFlags.GLLMismatch) == StatusFlags.StatusClear);
            mQualifiedNamePathControl.RefreshControlAppearance();

            // Edit and create actions include MultipleStepsSelected, so they need exactly one
            // selected step.
            mEditProjectButton.Enabled = mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.BLVRTENotFound)
                                         == StatusFlags.StatusClear;

            mEditGVIButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidGVIPath | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound)
                                      == StatusFlags.StatusClear);


               mPropertyNodeCreateDialogButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled) == StatusFlags.StatusClear);


            mReloadModuleButton.Enabled = mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.InvalidGVIPath | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear;

            mShowFrontPanelButton.Enabled = mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE) == StatusFlags.StatusClear;
            // The button image comes from the current value. A null value is treated as a multiple
            // selection by the lookup-string method.
            UpdateShowFrontPanelButton(mShowFrontPanelButton, Modules.ShowFrontPanelAccessor.Value);
            string reloadPrototypeButtonToolTipKey = "CHANGE_RELOAD_PROTOTYPE";
            // Each tooltip call passes the same flag set as the matching Enabled line, so the
            // tooltip and the enabled state are derived from the same conditions.
            mShowFrontPanelButton.ToolTipText = CalculateTooltip(GetFrontPanelButtonLookupString(Modules.ShowFrontPanelAccessor.Value), StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE);

            mCreateProjectButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);
            mCreateProjectButton.ToolTipText = CalculateTooltip("CREATE_PROJECT", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.BLVRTENotFound);
            mEditProjectButton.ToolTipText = CalculateTooltip("EDIT_PROJECT", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.BLVRTENotFound);
            mCreateGVIButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled) == StatusFlags.StatusClear);
            mGLLSourceCodeButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding| StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected) == StatusFlags.StatusClear);
            mGLLSourceCodeButton.ToolTipText = CalculateTooltip("GLL_SOURCE_CODE", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected);
            mCreateGVIButton.ToolTipText = CalculateTooltip("CHANGE_CREATE_CODE", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled);
            // The command description mirrors the computed tooltip, and so does the Edit GVI
            // button's below.
            mCreateGVIButton.CommandDescription = mCreateGVIButton.ToolTipText;
            mEditGVIButton.ToolTipText = CalculateTooltip("EDIT_LVNXGVI", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidGVIPath | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound);
            mEditGVIButton.CommandDescription = mEditGVIButton.ToolTipText;
            mReloadModuleButton.ToolTipText = CalculateTooltip(reloadPrototypeButtonToolTipKey, StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.InvalidGVIPath | StatusFlags.BLVRTENotFound);

            mProjectPathControl.BrowseButtonToolTip = CalculateTooltip("BROWSE_FOR_PROJECT", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound);
            mGllPathControl.BrowseButtonToolTip = CalculateTooltip("BROWSE_FOR_GLL", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound);
            mPropertyNodeCreateDialogButton.ToolTipText = CalculateTooltip("PROPERTY_NODE_CREATE_BUTTON_TOOLTIP", StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled);
            // Advanced settings are blocked only by read-only or an unresponsive server.
            mAdvancedSettingsButton.Enabled = mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding) == StatusFlags.StatusClear;
        }

        public string HelpFilePath
        {
            get { return string.Empty; }
        }

        public int HelpID
        {
            get { return 9986; }
        }

        public bool IsHelpControlDocked
        {
            get { return mIsHelpControlDocked; }
            set { mIsHelpControlDocked = value; }
        }

        /// <summary>
        /// Created on first access and reused afterward by this instance.
        /// </summary>
        internal IPropertySpecifier ProjectPathPropertySpecifier
        {
            get
            {
                if (mProjectPathSpecifier == null)
                    mProjectPathSpecifier = new CustomLabVIEWNXGModuleProjectPathPropertySpecifier();
                return mProjectPathSpecifier;
            }
        }

        internal IPropertySpecifier GLLPathPropertySpecifier
        {
            get
            {
                if (mGLLPathSpecifier == null)
                    mGLLPathSpecifier = new CustomLabVIEWNXGModuleGLLPathPropertySpecifier();
                return mGLLPathSpecifier;
            }
        }

        /// <summary>
        /// These static specifiers are created on first access and shared by all instances of the
        /// control.
        /// </summary>
        public static IPropertySpecifier ArrayElementCanHaveDefaultValuePropertySpecifier
        {
            get
            {
                if (sArrayElementCanHaveDefaultValuePropertySpecifier == null)
                    sArrayElementCanHaveDefaultValuePropertySpecifier = new ParameterCanHaveDefaultValuePropertySpecifier();
                return sArrayElementCanHaveDefaultValuePropertySpecifier;
            }
        }


        public static INonModifyingMethodSpecifier UsingDefaultValueForWholeArrayMethodSpecifier
        {
            get
            {
                if (sUsingDefaultValueForWholeArrayMethodSpecifier == null)
                    sUsingDefaultValueForWholeArrayMethodSpecifier = new ParameterUsingDefaultValueForWholeArrayMethodSpecifier();
                return sUsingDefaultValueForWholeArrayMethodSpecifier;
            }
        }

        public static INonModifyingMethodSpecifier IsParameterMappingValidMethodSpecifier
        {
            get
            {
                if (sIsParameterMappingValidMethodSpecifier == null)
                    sIsParameterMappingValidMethodSpecifier = new ParameterIsMappingValidMethodSpecifier();
                return sIsParameterMappingValidMethodSpecifier;
            }
        }

        private static IModifyingMethodSpecifier DeleteUnusedArrayElementsInvoker
        {
            get
            {
                if (sDeleteUnusedArrayElementsMethodSpecifier == null)
                    sDeleteUnusedArrayElementsMethodSpecifier = new DeleteUnusedArrayElementsMethodSpecifier();
                return sDeleteUnusedArrayElementsMethodSpecifier;
            }
        }

        /// <summary>
        /// Committing a project path reloads the prototype with parameters kept, unless a refresh
        /// is in progress.
        /// </summary>
        private void mProjectPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            if (!mRefreshingContents)
                ReloadModulePrototype(null, true);
        }

        /// <summary>
        /// mUpdatePathControls is false during ProjectChanged and RefreshContents and is restored
        /// in finally, even on an exception.
        /// </summary>
        private void mProjectPathControl_AbsolutePathChanged()
        {
            if (!mRefreshingContents)
            {
                try
                {
                    mUpdatePathControls = false;
                    mModuleQualifiedNamePathControl.ProjectChanged();
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }
        /// <summary>
        /// Returns the path only when the accessor has a non-empty value, otherwise string.Empty,
        /// so callers never get null.
        /// </summary>
        private string GLLPath
        {
            get
            {
                string path = string.Empty;
                if (Modules.GLLPathAccessor.TryGetValue(out path) && !string.IsNullOrEmpty(path))
                    return path;
                return string.Empty;
            }
        }


        /// <summary>
        /// The background worker is cancelled first, so a pending load is stopped before the
        /// prototype reload starts.
        /// </summary>
        private void ReloadModulePrototype(IUndoControl control, bool keepParameters, bool clearGLLMismatchVariables = false)
        {
            CancelBackgroundWorker();

            using (new AutoWaitCursor())
            {
                // GVI information is treated as loaded only when no undo control is passed, as in
                // the project-path commit handler, which passes null.
                bool didLoadGVInfo = control == null;
                // The old GLL path is saved only outside run-time mode and only when a GLL path
                // mismatch is detected.
                bool gllPathWasExplicitlyOverwritten = !IsRTE && CheckForGLLPathMismatch();
                string oldGLLPath = string.Empty;
                if (gllPathWasExplicitlyOverwritten)
                    oldGLLPath = GLLPath;

                COMException comException = null;

                // With CatchAndReturn, a COM failure comes back in comException instead of being
                // thrown, so the refresh below still runs.
                Modules.LoadLabVIEWNXGPrototypeInvoker.InvokeEx(control, COMExceptionHandlingOption.CatchAndReturn, out comException,
                    didLoadGVInfo, keepParameters, clearGLLMismatchVariables, IsRTE);
                RefreshParameters();
                if (comException != null)
                {
                    if (comException.ErrorCode == -18521)//-18521 is the error code returned by TS when LoadVIInfo() fails to load the GVI.
                    {
                        Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
                        string strAdapterDescription = "\n" + this.Translator.Translate("COULD_NOT_LOAD_LVNXGVI", "LVNXG_ADAPTER");
                        mErrorHandler.SetError(comException.Message + strAdapterDescription, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);
                    }
                    else
                        mErrorHandler.SetError(comException, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);

                    // After any load error the GLL-changed warning is suppressed, so only the
                    // error is shown.
                    gllPathWasExplicitlyOverwritten = false;
                }
                RefreshContents();
                // The warning needs a non-empty old path that differs after the reload. For
                // example, old "a.gll" and new "b.gll" put "a.gll" into %1 and "b.gll" into %2.
                if (gllPathWasExplicitlyOverwritten && !MiscUtil.IsEmpty(oldGLLPath) && oldGLLPath != GLLPath)
                {
                    string warningMessage = this.Translator.Translate("GLLPATH_CHANGED_WARNING", "LVNXG_ADAPTER").Replace("%1", oldGLLPath);
                    warningMessage = warningMessage.Replace("%2", GLLPath);
                    mErrorHandler.SetWarning(warningMessage, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                }
            }
        }

        /// <summary>
        /// Reads the adapter's AutoBuildComponentOutput on every access; nothing is cached.
        /// </summary>
        internal bool IsAutoBuildChecked
        {
            get
            {
                AdapterAPI.LabVIEWNXGAdapter blvAdapter = (AdapterAPI.LabVIEWNXGAdapter)Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
                return blvAdapter.AutoBuildComponentOutput;
            }
        }

        /// <summary>
        /// Sets the output to true whatever the argument is.
        /// </summary>
        private void GetPropertyNodeSupport(bool useCachedBLVFeatureSupportValue, ref bool propertyNodeSupport)
        {
            propertyNodeSupport = true;
        }

        

        private void mGVIHelpButton_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// True only when every bit of option is set. For example, value 12 and option 4 give 12
        /// &amp; 4 = 4, so true; an option of 0 always tests as set.
        /// </summary>
        private bool IsLabVIEWNXGModuleOptionSet(int value, int option)
        {
            return ((value & option) == option);
        }

        private void ClearLabVIEWNXGModuleOption(ref int value, int option)
        {
            value = (value & ~option);
        }

        private void SetLabVIEWNXGModuleOption(ref int value, int option)
        {
            value = (value | option);
        }

        //when the show front panel button is pressed, we want to cycle thru the various states the
        //option can be in
        //-- on button press: -on modal  ->  -on modeless
        //-- on button press: -on modeless  ->  off
        //-- on button press: off  ->  -on modal
        private void mShowFrontPanelButton_Click(object sender, System.EventArgs e)
        {
            // When BeginEdit returns false nothing changes; EndEdit is called only after a
            // successful BeginEdit.
            if (SelectedSteps.EditManager.BeginEdit(mShowFrontPanelButton))
            {
                object curValueObj = Modules.ShowFrontPanelAccessor.Value;
                // No single value, as with mixed selections, is set to 0, which the lookup string
                // reads as off.
                if (curValueObj == null)
                    Modules.ShowFrontPanelAccessor.SetValue(0);
                else
                {
                    int curValue = (int)curValueObj;
                    // Trace: 4 becomes 8, 8 becomes 0, and 0 becomes 4. Value 12 has bit 4 set, so
                    // it becomes 8. Bits other than 4 and 8 are kept.
                    if (IsLabVIEWNXGModuleOptionSet(curValue, 4))
                    {
                        ClearLabVIEWNXGModuleOption(ref curValue, 4);
                        SetLabVIEWNXGModuleOption(ref curValue, 8);
                    }
                    else if (IsLabVIEWNXGModuleOptionSet(curValue, 8))
                    {
                        ClearLabVIEWNXGModuleOption(ref curValue, 8);
                        SetLabVIEWNXGModuleOption(ref curValue, 0);
                    }
                    else if (IsLabVIEWNXGModuleOptionSet(curValue, 0))
                    {
                        // This branch catches every value without bit 4 or 8, because an option of
                        // 0 always tests as set.
                        ClearLabVIEWNXGModuleOption(ref curValue, 0);
                        SetLabVIEWNXGModuleOption(ref curValue, 4);
                    }
                    Modules.ShowFrontPanelAccessor.SetValue(curValue);
                }
                //commiting
                SelectedSteps.EditManager.EndEdit();
                // The image and tooltip are refreshed after the commit so they show the new value.
                UpdateShowFrontPanelButton(mShowFrontPanelButton,
                                           Modules.ShowFrontPanelAccessor.Value);
                mShowFrontPanelButton.ToolTipText = CalculateTooltip(GetFrontPanelButtonLookupString(Modules.ShowFrontPanelAccessor.Value), StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE);
            }
        }

        /// <summary>
        /// Bit 4 is checked before bit 8, so 12 maps to the modal key. A null value gives the
        /// multiple-selection key, and any non-int value maps to off.
        /// </summary>
        internal string GetFrontPanelButtonLookupString(object showFrontPanelValueObj)
        {
            string lookupValue = string.Empty;
            if (showFrontPanelValueObj == null)
                lookupValue = "SHOW_FRONT_PANEL_MULTIPLE_SELECTION";
            else if (showFrontPanelValueObj is System.Int32)
            {
                int curValue = (int)showFrontPanelValueObj;
                if (IsLabVIEWNXGModuleOptionSet(curValue, 4))
                    lookupValue = "SHOW_FRONT_PANEL_ON_MODAL";
                else if (IsLabVIEWNXGModuleOptionSet(curValue, 8))
                    lookupValue = "SHOW_FRONT_PANEL_ON_MODELESS";
                else
                    lookupValue = "SHOW_FRONT_PANEL_OFF";
            }
            else
                lookupValue = "SHOW_FRONT_PANEL_OFF";
            return lookupValue;
        }
    
    }
}
