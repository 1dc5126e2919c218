/*
 * Manages the LabVIEW NXG step module settings panel: loading VI information for the selected
 * steps, refreshing parameters, and setting which controls are visible, enabled, read-only and
 * what their tooltips say. DoBackgroundWork and LoadGVIInfo call LoadVIInfo on each selected
 * step's module. RefreshControls refreshes the parameter grid while mRefreshingContents is set,
 * then calls EnableControls, which recomputes the panel status flags and checks each control
 * against a mask of those flags. Committing a project path runs ReloadModulePrototype, which
 * reloads the prototype, reports load errors through mErrorHandler and warns when the GLL path
 * changes. The Show Front Panel button cycles a bit-flag option value, and its icon and tooltip
 * are derived from that same value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI.Support;


namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
    {
        /// <summary>
        /// Bit values in the module's ShowFrontPanel option integer: 4 means a modal front panel, 8
        /// means a non-modal one, and 0 means neither bit is set.
        /// </summary>
        private const int ModuleOptionNone = 0;
        private const int ModuleOptionShowFrontPanel = 4;
        private const int ModuleOptionShowFrontPanelNonModal = 8;

        /// <summary>
        /// Runs on the panel's background worker and receives the selection as the worker argument.
        /// A failed LoadVIInfo only clears loadSucceed, so the remaining steps still load. A
        /// pending cancellation stops the loop after the current step. In that case Result covers
        /// only the steps already visited. The code expects each selected step's Module to be a
        /// LabVIEWNXGModule.
        /// </summary>
        protected override void DoBackgroundWork(StepSettingsPanel.BackgroundWorkArgs workerArgument)
        {
            // Iterate through the LV adapter settings objects for the selected steps
            NationalInstruments.TestStand.TSUtils.ISelectedObjects selectedObjects = workerArgument.Argument as NationalInstruments.TestStand.TSUtils.ISelectedObjects;
            // Starts true and only goes false, so the result is true only if every visited step
            // loaded.
            bool loadSucceed = true;
            foreach (NationalInstruments.TestStand.Interop.API.Step step in selectedObjects)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule moduleCollection = step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;

                //Load all VI information for this selected step.
                if (!moduleCollection.LoadVIInfo())
                {
                    loadSucceed = false;
                }

                if (workerArgument.CancellationPending)
                {
                    break;
                }
            }

            workerArgument.Result = loadSucceed;
        }

        /// <summary>
        /// Synchronous counterpart of DoBackgroundWork that reads SelectedSteps directly. It has no
        /// cancellation check, so it always visits every step and returns false if any of them
        /// fails.
        /// </summary>
        private bool LoadGVIInfo()
        {
            bool loadSucceed = true;
            foreach (NationalInstruments.TestStand.Interop.API.Step step in SelectedSteps)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule moduleCollection = step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;

                //Load all VI information for this selected step.
                if (!moduleCollection.LoadVIInfo())
                {
                    loadSucceed = false;
                }
            }
            return loadSucceed;
        }

        private void RefreshParameters()
        {
            mParameterPanelManager.RefreshContents(Modules.Parameters);
        }

        /// <summary>
        /// The flag is set in a try/finally so it is cleared even if the refresh throws. While it
        /// is set, the change handlers in this class (for example
        /// mProjectPathControl_CommittedValue) ignore events raised by the refresh itself instead
        /// of reloading the prototype. Help content is repopulated afterwards, and
        /// EnableControls(false) recomputes the panel state without the cached feature-support
        /// value.
        /// </summary>
        private void RefreshControls()
        {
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
            EnableControls(false);
        }

        /// <summary>
        /// True whenever the panel is not in the editor view. ReloadModulePrototype uses it to skip
        /// the GLL mismatch check and passes it to the prototype loader.
        /// </summary>
        public bool IsRTE
        {
            get
            {
                return !IsEditorView;
            }
        }

        /// <summary>
        /// With isRTE true, the GLL path and qualified-name controls are shown. With it false, the
        /// project path, module qualified-name and property-node controls are shown. The
        /// dock/undock button appears only outside dialog mode and only when isRTE is false.
        /// </summary>
        private void SetControlsVisibility(bool isRTE)
        {
            mProjectPathLabel.Visible = !isRTE;
            mGllPathLabel.Visible = isRTE;
            mProjectPathControl.Visible = !isRTE;
            mModuleQualifiedNamePathControl.Visible = !isRTE;
            mGllPathControl.Visible = isRTE;
            mQualifiedNamePathControl.Visible = isRTE;
            mDockUndockButton.Visible = !mIsDialogMode && !isRTE;
            mPropertyNodeCreateDialogButton.Visible = !isRTE;
        }

        /// <summary>
        /// UpdateState must run first because every Mask and GetState call below reads the flags it
        /// computes. Each button is enabled only when none of the flags in its own mask are set.
        /// Where a tooltip is computed, it is passed the same flag set as the matching Enabled
        /// check.
        /// </summary>
        private void EnableControls(bool useBLVFeatureSupportCachedValue)
        {
            mPanelState.UpdateState(useBLVFeatureSupportCachedValue);
            SetHelpControlVisibility();

            mProjectPathControl.RefreshControlAppearance();
            // A path control becomes read-only only when one of the three blocking flags is set
            // and, in addition, either the panel is read-only or the control is empty. For
            // example, with only BLVNotResponding set, a control holding a path stays editable but
            // an empty one is locked.
            mProjectPathControl.ReadOnly = ((mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound) != StatusFlags.StatusClear)
                && (mPanelState.GetState(StatusFlags.ReadOnly) || mProjectPathControl.IsEmpty));
            mGllPathControl.RefreshControlAppearance();
            mGllPathControl.ReadOnly = ((mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound) != StatusFlags.StatusClear)
                && (mPanelState.GetState(StatusFlags.ReadOnly) || mGllPathControl.IsEmpty));

            // Visibility follows the BLVServerNotAnEditor panel flag, not the IsRTE property. A
            // server that is not an editor gets the RTE layout.
            bool useRTEView = !mPanelState.GetState(StatusFlags.BLVServerNotAnEditor);
            SetControlsVisibility(!useRTEView);

            // The module qualified-name control is read-only when the panel is read-only, the
            // server is not responding, the RTE is missing, the selected steps have differing
            // project paths, or the project cannot be found. Its browse button is enabled under
            // exactly the opposite condition.
            mModuleQualifiedNamePathControl.ReadOnly = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound) != StatusFlags.StatusClear);
            // The browse button for the GVI qualified name should be enabled when all of the following are true:
            //     -No status flags which correspond to the mentioned conditions above are set, 
            mModuleQualifiedNamePathControl.BrowseButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);
            
            // Enable the GVI qualified name path control
            mModuleQualifiedNamePathControl.RefreshControlAppearance();

            // Same pattern for the RTE-side qualified-name control, which is additionally blocked
            // by a missing or mismatched GLL, or by differing GLL paths across the selection.
            mQualifiedNamePathControl.ReadOnly = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected | StatusFlags.GLLMismatch) != StatusFlags.StatusClear);
            // The browse button for the GVI qualified name should be enabled when all of the following are true:
            //     -No status flags which correspond to the mentioned conditions above are set, 
            mQualifiedNamePathControl.BrowseButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected | StatusFlags.GLLMismatch) == StatusFlags.StatusClear);

            // Enable the GVI qualified name path control
            mQualifiedNamePathControl.RefreshControlAppearance();

            // The "Edit Project" button should be enabled when all of the following are true:
            //      -No status flags which correspond to the conditions below are set, 
            //      -Exactly one step is selected,
            //      -The project path is valid
            mEditProjectButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);

            // The "Edit GVI" button should be enabled when all of the following are true:
            //      -No status flags which correspond to the conditions below are set, 
            //      -Exactly one step is selected,
            //      -The GVI code is in a valid state which the user is able to edit
            mEditGVIButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidGVIPath | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);

            // The Property Node Create dialog button should be enabled when all of the following are true:
            // -No status flags which correspond to the conditions below are set, 
            // -Exactly one step is selected
            mPropertyNodeCreateDialogButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled) == StatusFlags.StatusClear);

            // The "Reload GVI" button should be enabled when all of the following are true:
            //   -No status flags which correspond to the conditions below are set, 
            //   -The GVI path is valid
            mReloadModuleButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.InvalidGVIPath | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);

            // The "Front Panel" button should be enabled when all of the following are true:
            // -No status flags which correspond to the conditions below are set
            mShowFrontPanelButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE) == StatusFlags.StatusClear);

            // The icon and tooltip are taken from the current ShowFrontPanel value. A null value,
            // treated as a mixed multi-selection, gets its own image and lookup string.
            UpdateShowFrontPanelButton(mShowFrontPanelButton, Modules.ShowFrontPanelAccessor.Value);
            string frontPanelButtonLookupString = GetFrontPanelButtonLookupString(Modules.ShowFrontPanelAccessor.Value);
            mShowFrontPanelButton.ToolTipText = CalculateTooltip(frontPanelButtonLookupString,
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE);

            // The "Create Project From Prototype" button should be enabled when all of the following are true:
            //   -No status flags which correspond to the conditions below are set, 
            //   -Exactly one step is selected, 
            //   -The LabVIEW NXG server is an editor
            mCreateProjectButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.BLVRTENotFound) == StatusFlags.StatusClear);

            // The tooltip uses the same five flags that gate mCreateProjectButton.Enabled above.
            string createProjectTooltip = CalculateTooltip("CREATE_PROJECT",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.BLVRTENotFound);
            mCreateProjectButton.ToolTipText = createProjectTooltip;

            // Set the tooltip for the 'EditProject' button.
            string editProjectTooltip = CalculateTooltip("EDIT_PROJECT",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.BLVRTENotFound);
            mEditProjectButton.ToolTipText = editProjectTooltip;

            // The "Make GVI" button should be enabled when all of the following are true:
            //     -No status flags which correspond to the conditions below are set, 
            //     -Exactly one step is selected
            mCreateGVIButton.Enabled = (mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled) == StatusFlags.StatusClear);

            // Set the tooltip for the 'Create Code' button.
            string createCodeTooltip = CalculateTooltip("CHANGE_CREATE_CODE",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled);
            // The same text serves as both the tooltip and the command description.
            mCreateGVIButton.ToolTipText = createCodeTooltip;
            mCreateGVIButton.CommandDescription = createCodeTooltip;

            // Set the tooltip for the 'EditModuleCode' button.
            string editCodeTooltip = CalculateTooltip("EDIT_LVNXGVI",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidGVIPath | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound);
            mEditGVIButton.ToolTipText = editCodeTooltip;
            mEditGVIButton.CommandDescription = editCodeTooltip;

            // Set the tooltip for the 'Reload GVI' button.
            mReloadModuleButton.ToolTipText = CalculateTooltip("CHANGE_RELOAD_PROTOTYPE",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.InvalidGVIPath | StatusFlags.BLVRTENotFound);

            // Set the tooltip for the 'BrowseProject' button.
            mProjectPathControl.BrowseButtonToolTip = CalculateTooltip("BROWSE_FOR_PROJECT",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound);
            // Uses the same three flags as the project path browse tooltip.
            mGllPathControl.BrowseButtonToolTip = CalculateTooltip("BROWSE_FOR_GLL",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound);

            // Set the tooltip for the Property Node create button.
            mPropertyNodeCreateDialogButton.ToolTipText = CalculateTooltip("PROPERTY_NODE_CREATE_BUTTON_TOOLTIP",
                StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound
                | StatusFlags.LabVIEWNXGNotInstalled);

            mToggleMode.Enabled = (mPanelState.Mask(StatusFlags.StatusClear) == StatusFlags.StatusClear);
        }


        /// <summary>
        /// The help file path is always empty and HelpID always returns a fixed number.
        /// </summary>
        public string HelpFilePath
        {
            get
            {
                return string.Empty;
            }
        }

        public int HelpID
        {
            get
            {
                return 9986;
            }
        }

        public bool IsHelpControlDocked
        {
            get
            {
                return mIsHelpControlDocked;
            }
            set
            {
                mIsHelpControlDocked = value;
            }
        }

        #region Specifier Definitions

        /// <summary>
        /// Created on first access and then cached in the instance field, so every later call
        /// returns the same object.
        /// </summary>
        internal NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier ProjectPathPropertySpecifier
        {
            get
            {
                if (mProjectPathSpecifier == null)
                {
                    mProjectPathSpecifier = new CustomLabVIEWNXGModuleProjectPathPropertySpecifier();
                }
                return mProjectPathSpecifier;
            }
        }

        /// <summary>
        /// Also created lazily. This one receives the panel instance in its constructor.
        /// </summary>
        internal NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier GLLPathPropertySpecifier
        {
            get
            {
                if (mGLLPathSpecifier == null)
                {
                    mGLLPathSpecifier = new CustomLabVIEWNXGModuleGLLPathPropertySpecifier(this);
                }
                return mGLLPathSpecifier;
            }
        }

        /// <summary>
        /// Backed by a static field, so a single instance is created on first use and shared by
        /// every panel instance.
        /// </summary>
        public static NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier ArrayElementCanHaveDefaultValuePropertySpecifier
        {
            get
            {
                if (sArrayElementCanHaveDefaultValuePropertySpecifier == null)
                {
                    sArrayElementCanHaveDefaultValuePropertySpecifier = new ParameterCanHaveDefaultValuePropertySpecifier();
                }
                return sArrayElementCanHaveDefaultValuePropertySpecifier;
            }
        }

        public static NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier UsingDefaultValueForWholeArrayMethodSpecifier
        {
            get
            {
                if (sUsingDefaultValueForWholeArrayMethodSpecifier == null)
                {
                    sUsingDefaultValueForWholeArrayMethodSpecifier = new ParameterUsingDefaultValueForWholeArrayMethodSpecifier();
                }
                return sUsingDefaultValueForWholeArrayMethodSpecifier;
            }
        }

        public static NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier IsParameterMappingValidMethodSpecifier
        {
            get
            {
                if (sIsParameterMappingValidMethodSpecifier == null)
                {
                    sIsParameterMappingValidMethodSpecifier = new ParameterIsMappingValidMethodSpecifier();
                }
                return sIsParameterMappingValidMethodSpecifier;
            }
        }

        /// <summary>
        /// The same static lazy pattern, for the method specifier that deletes unused array
        /// elements.
        /// </summary>
        private static NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier DeleteUnusedArrayElementsInvoker
        {
            get
            {
                if (sDeleteUnusedArrayElementsMethodSpecifier == null)
                {
                    sDeleteUnusedArrayElementsMethodSpecifier = new DeleteUnusedArrayElementsMethodSpecifier();
                }
                return sDeleteUnusedArrayElementsMethodSpecifier;
            }
        }
        #endregion

        /// <summary>
        /// Runs only for user commits, not during a refresh. It reloads with no undo control, keeps
        /// the existing parameters, leaves the GLL mismatch variables alone and clears warnings.
        /// </summary>
        private void mProjectPathControl_CommittedValue(object sender, EventArgs e)
        {
            if (!mRefreshingContents)
            {
                ReloadModulePrototype(null, true, false, true);
            }
        }

        /// <summary>
        /// mUpdatePathControls is held false while the qualified-name control is told the project
        /// changed and the panel refreshes, so code that reads it during that refresh sees false.
        /// The finally block restores it to true even if the refresh throws.
        /// </summary>
        private void mProjectPathControl_AbsolutePathChanged()
        {
            if (!mRefreshingContents)
            {
                try
                {
                    mUpdatePathControls = false;
                    mModuleQualifiedNamePathControl.ProjectChanged();
                    // Refreshes the controls to properly display the updated paths
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// The cache is cleared first so the value is read fresh. This matters in
        /// ReloadModulePrototype, which compares the GLL path read before and after a reload. A
        /// failed read and an empty or null value both come back as string.Empty.
        /// </summary>
        private string GetPathValue(NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor valueAccessor)
        {
            valueAccessor.ClearCachedData();
            string pathVal = string.Empty;
            if (valueAccessor.TryGetValue<string>(out pathVal) && !string.IsNullOrEmpty(pathVal))
            {
                return pathVal;
            }
            return string.Empty;
        }

        private string GLLPath
        {
            get
            {
                return GetPathValue(Modules.GLLPathAccessor);
            }
        }

        private string ProjectPath
        {
            get
            {
                return GetPathValue(Modules.ProjectPathAccessor);
            }
        }

        /// <summary>
        /// The background worker is cancelled first, so background VI loading stops before the
        /// prototype is reloaded. A null control means the load is invoked with no undo control,
        /// and noUndoControl tells the invoker that.
        /// </summary>
        private void ReloadModulePrototype(NationalInstruments.TestStand.SeqEdit.Support.IUndoControl control, bool keepParameters, bool clearGLLMismatchVariables = false, bool clearWarnings = true)
        {
            CancelBackgroundWorker();
            using (new AutoWaitCursor())
            {
                bool noUndoControl = control == null;

                // Record the current GLL path so that we can warn the user if the reloaded module has a different GLL path.
                bool gllPathMismachCheck = !IsRTE && CheckForGLLPathMismatch();

                string origGLLPath = string.Empty;
                if (gllPathMismachCheck)
                {
                    origGLLPath = GLLPath;
                }
                // With CatchAndReturn, a COM failure from the invoker is returned in EDA instead
                // of being thrown, so the parameter refresh below still runs.
                COMException EDA = null;
                // Re-initialize the parameters and refresh the controls
                Modules.LoadLabVIEWNXGPrototypeInvoker.InvokeEx(control, COMExceptionHandlingOption.CatchAndReturn, out EDA, noUndoControl, keepParameters, clearGLLMismatchVariables, IsRTE);
                RefreshParameters();
                // Check for bad GLL
                if (EDA != null)
                {
                    // Check for BLVGLLNotLoaded
                    if (EDA.ErrorCode == -18521)
                    {
                        Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
                        string tipStr = "\n" + Translator.Translate("COULD_NOT_LOAD_LVNXGVI", "LVNXG_ADAPTER");
                        mErrorHandler.SetError(EDA.Message + tipStr, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
                    }
                    else
                    {
                        mErrorHandler.SetError(EDA, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true, false);
                    }
                    // After a load error, the GLL path comparison is skipped, so no change warning
                    // is added on top of the error.
                    gllPathMismachCheck = false;
                }
                mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, clearWarnings);
                RefreshContents();
                // Report GLL mismatch warning if necessary
                if (gllPathMismachCheck && !MiscUtil.IsEmpty(origGLLPath) && origGLLPath != GLLPath)
                {
                    string tipStr = Translator.Translate("GLLPATH_CHANGED_WARNING", "LVNXG_ADAPTER");
                    tipStr = tipStr.Replace("%1", origGLLPath);
                    tipStr = tipStr.Replace("%2", GLLPath);
                    mErrorHandler.SetWarning(tipStr, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                }
            }
        }

        /// <summary>
        /// Reads AutoBuildComponentOutput from the adapter registered under the key "LabVIEW NXG
        /// Adapter".
        /// </summary>
        internal bool IsAutoBuildChecked
        {
            get
            {
                LabVIEWNXGAdapter gviNxAdapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                return gviNxAdapter.AutoBuildComponentOutput;
            }
        }

        /// <summary>
        /// Sets propertyNodeSupport to true regardless of its first argument.
        /// </summary>
        private void GetPropertyNodeSupport(bool useCachedBLVFeatureSupportValue, ref bool propertyNodeSupport)
        {
            propertyNodeSupport = true;
        }


        private void mGVIHelpButton_Click(object sender, EventArgs e)
        {
            // No help file for LabVIEW NXG. Do nothing.
        }

        /// <summary>
        /// True only when every bit of option is set in value. With option 0, (value &amp; 0) == 0
        /// holds for any value, so this returns true.
        /// </summary>
        private bool IsLabVIEWNXGModuleOptionSet(int value, int option)
        {
            return (value & option) == option;
        }

        /// <summary>
        /// Clears the option's bits and leaves all other bits unchanged. With option 0 the value
        /// does not change.
        /// </summary>
        private void ClearLabVIEWNXGModuleOption(ref int value, int option)
        {
            value = value & ~option;
        }

        /// <summary>
        /// ORs in the option's bits. With option 0 the value does not change.
        /// </summary>
        private void SetLabVIEWNXGModuleOption(ref int value, int option)
        {
            value = value | option;
        }

        /// <summary>
        /// The change is made only if the edit manager grants BeginEdit, and every branch ends with
        /// EndEdit. A null value, shown as a mixed selection, is reset to 0. Otherwise the value
        /// cycles 4 → 8 → 0 → 4, and bits outside 4 and 8 are kept: 5 becomes 9. Because the check
        /// for option 0 always succeeds, any value with neither bit 4 nor bit 8 set takes the last
        /// branch and gains bit 4. A value with both bits (12) takes the first branch and becomes
        /// 8.
        /// </summary>
        private void mShowFrontPanelButton_Click(object sender, EventArgs e)
        {
            if (SelectedSteps.EditManager.BeginEdit(mShowFrontPanelButton))
            {
                object showFrontPanelValueObj = Modules.ShowFrontPanelAccessor.Value;
                if (showFrontPanelValueObj == null)
                {
                    Modules.ShowFrontPanelAccessor.SetValue(0);
                }
                else
                {
                    int showFrontPanelValue = (int)showFrontPanelValueObj;
                    if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanel))
                    {
                        ClearLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionShowFrontPanel);
                        SetLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionShowFrontPanelNonModal);
                    }
                    else if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanelNonModal))
                    {
                        ClearLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionShowFrontPanelNonModal);
                        SetLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionNone);
                    }
                    else if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionNone))
                    {
                        ClearLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionNone);
                        SetLabVIEWNXGModuleOption(ref showFrontPanelValue, ModuleOptionShowFrontPanel);
                    }
                    Modules.ShowFrontPanelAccessor.SetValue(showFrontPanelValue);
                }
                SelectedSteps.EditManager.EndEdit();
                // The button is refreshed from the accessor after EndEdit, so the icon and tooltip
                // show the stored value.
                UpdateShowFrontPanelButton(mShowFrontPanelButton, Modules.ShowFrontPanelAccessor.Value);
                string frontPanelButtonLookupString = GetFrontPanelButtonLookupString(Modules.ShowFrontPanelAccessor.Value);
                mShowFrontPanelButton.ToolTipText = CalculateTooltip(frontPanelButtonLookupString,
                    StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE);
            }
        }

        /// <summary>
        /// Checks bit 4 before bit 8, so 12 maps to the modal string. Null maps to the
        /// multiple-selection string. Any other int, or a non-int value, maps to the "off" string.
        /// </summary>
        internal string GetFrontPanelButtonLookupString(object showFrontPanelValueObj)
        {
            string frontPanelButtonLookupString = string.Empty;
            if (showFrontPanelValueObj == null)
            {
                frontPanelButtonLookupString = "SHOW_FRONT_PANEL_MULTIPLE_SELECTION";
            }
            else if (showFrontPanelValueObj is int)
            {
                int showFrontPanelValue = (int)showFrontPanelValueObj;
                if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanel))
                {
                    frontPanelButtonLookupString = "SHOW_FRONT_PANEL_ON_MODAL";
                }
                else if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanelNonModal))
                {
                    frontPanelButtonLookupString = "SHOW_FRONT_PANEL_ON_MODELESS";
                }
                else
                {
                    frontPanelButtonLookupString = "SHOW_FRONT_PANEL_OFF";
                }
            }
            else
            {
                frontPanelButtonLookupString = "SHOW_FRONT_PANEL_OFF";
            }
            return frontPanelButtonLookupString;
        }

        /// <summary>
        /// Uses the same branch order as GetFrontPanelButtonLookupString, so the icon always agrees
        /// with the tooltip: null shows the multiple icon, bit 4 the modal one, bit 8 the non-modal
        /// one, and anything else the off icon.
        /// </summary>
        internal void UpdateShowFrontPanelButton(NationalInstruments.TestStand.SeqEdit.Support.TSButton showFrontPanelButton, object showFrontPanelValueObj)
        {
            if (showFrontPanelValueObj == null)
            {
                showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPMultiple.ico"];
            }
            else if (showFrontPanelValueObj is int)
            {
                int showFrontPanelValue = (int)showFrontPanelValueObj;

                if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanel))
                {
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOn.ico"];
                }
                else if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ModuleOptionShowFrontPanelNonModal))
                {
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPNonModal.ico"];
                }
                else
                {
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOff.ico"];
                }
            }
            else
            {
                showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOff.ico"];
            }
        }
    }
}
