/*
 * Builds and refreshes a step settings panel for adapter module calls, and supplies
 * expression-evaluation rules for the panel's parameter value cells. Initialize sets up the path
 * controls, icons, messages and help pane. On 64-bit processes it starts a BackgroundWorker that
 * initializes the adapter while an "initializing" panel covers the settings, and RefreshContents
 * does nothing until that worker's completion handler sets mBLVInitialized. Each refresh clears
 * and re-reports errors, updates paths and parameters, and then loads module information either
 * inline or on a background job. Every outcome of that load, whether success, mismatch or
 * exception, funnels through RefreshAfterLoadGVIInfoCompletes, which sets errors and decides
 * whether the parameter grid is editable. On 32-bit processes no worker starts, and both refresh
 * methods show a not-supported message instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using ATEError = NationalInstruments.TestStand.Interop.API.ATEError;
using ATEErrorType = NationalInstruments.TestStand.Interop.API.ATEErrorType;
using LabVIEWNXGAdapter = NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
using LabVIEWNXGParameterAccessor = NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
using ATEErrorSrc = NationalInstruments.TestStand.Interop.API.ATEErrorSrc;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
    {
        
        #region Private Event handlers
        /// <summary>
        /// Fills the evaluation arguments for one parameter's value cell: extra constants, allowed
        /// evaluation types, whether an empty value is accepted, and whether only syntax is
        /// checked. The property source must be a LabVIEWNXGParameterAccessor, since the "as" cast
        /// gives null for any other type and the accessor is used without a check.
        /// </summary>
        private void valueCellBinder_GetEvaluationArgs(object sender, GetEvaluationArgsEventArgs e)
        {
            LabVIEWNXGParameterAccessor parameterAccessor = e.PropertySource as LabVIEWNXGParameterAccessor;

            // for a parameter with constants, e.g. timeout or enum, set the available constants
            // in the EvaluationArgs   
            // multiple PropertyObject instances are stored in the RuntimeOnly property "EnumValues"
            PropertyObject[] constantOptions = parameterAccessor.EnumValuesAccessor.Value as PropertyObject[];
            // When EnumValues holds no PropertyObject array, the cast gives null and the arguments
            // keep whatever constants they already had.
            if (constantOptions != null)
                e.EvaluationArgs.AdditionalConstants = constantOptions;

            // there are cases where the evaluation types change depending on the parameter category.
            // for instance inputs can be either expression or variable, while outputs are only variable.
            // we have to check if we should use a specific evaluation type instead of the default
            e.EvaluationArgs.ValidEvaluationTypes = parameterAccessor.ValidEvaluationTypesAccessor.Value as EvaluationTypes;

            // Both values are unboxed with direct casts, so the category and direction accessors
            // must hold non-null values of these enum types.
            LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
            LabVIEWNXGParameterDirections direction = (LabVIEWNXGParameterDirections)parameterAccessor.DirectionAccessor.Value;

            bool isInputParameter = ( direction == LabVIEWNXGParameterDirections.ParameterDirectionInput );
            bool isUsingScopedDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(parameterAccessor);
            // An execution-option parameter counts as having a default value, so it may be left
            // empty.
            bool isInParameterWithDefaultValue = (category == LabVIEWNXGParameterCategories.ExecutionOption);
            // Error-in parameters may be empty; for array categories this result is replaced below
            // by the parameter type test.
            bool isReqErrorInArgument = (category == LabVIEWNXGParameterCategories.ErrorIn);
            // Starts false and is set only by the category branches below; it feeds AllowEmpty
            // together with the flags above.
            bool isArrayElement = false;

            // For array categories an empty value is allowed when the array already has elements;
            // other categories take the nested-element check in the else branch.
            if ( LabVIEWNXGParameterUtils.IsArray( category ))
            {
                // A real or imaginary part may be empty only when its cluster has elements and the
                // other part's expression is empty. For example, editing the real part while the
                // imaginary expression is "x" gives otherArgConnectedTo "x", so isArrayElement is
                // false and the real part needs a value.
                if (parameterAccessor is LabVIEWNXGComplexPartParameterAccessor)
                {   
                    //get the actual cluster input that corresponds to that complex value
                    //only real and complex are valid, since the enabling case is (input this arg) AND (NOT other arg is connected)
                    LabVIEWNXGParameterAccessor complexClusterInput = parameterAccessor.ParentParameter;
                    // A null expression on the other part does not match String.Empty in the
                    // comparison below, so it does not count as empty.
                    String otherArgConnectedTo = String.Empty;
                    // A reference comparison decides which of the two parts this accessor is, and
                    // the other part is the one read.
                    if (parameterAccessor == complexClusterInput.ComplexRealPartAccessor)
                    {
                        otherArgConnectedTo = complexClusterInput.ComplexImaginaryPartAccessor.ValueExprAccessor.Value as string;
                    }
                    else
                    {
                        otherArgConnectedTo = complexClusterInput.ComplexRealPartAccessor.ValueExprAccessor.Value as String;
                    }
                    isArrayElement = (complexClusterInput.Elements.Count > 0) && (otherArgConnectedTo == String.Empty);
                }
                else
                {
                    isArrayElement = parameterAccessor.Elements.Count > 0;
                }
                // When the type is known, the error-in flag becomes true only for LVData; a null
                // type keeps the category-based result.
                object type = parameterAccessor.TypeAccessor.Value;
                if (type != null)
                {
                    isReqErrorInArgument = ((LabVIEWNXGParameterTypes)type == LabVIEWNXGParameterTypes.LVData);
                }
            }
            else
            {
                // For a non-array parameter that has a parent, an empty value is allowed when the
                // parent is an execution option whose own expression is not empty.
                LabVIEWNXGParameterAccessor topLevelParamAccessor = parameterAccessor.ParentParameter;
                if (topLevelParamAccessor != null)
                {
                    string valueExprStr;
                    // The TryGetValue result is not checked; only whether the returned string is
                    // null or empty affects the decision.
                    topLevelParamAccessor.ValueExprAccessor.TryGetValue(out valueExprStr);
                    isArrayElement = (LabVIEWNXGParameterCategories)topLevelParamAccessor.CategoryAccessor.Value == LabVIEWNXGParameterCategories.ExecutionOption
                                        && !String.IsNullOrEmpty(valueExprStr);
                }
            }

            //set valueExpr and variableName as optional -> will have a clear value, which results to NONE
            e.EvaluationArgs.AllowEmpty = (!isInputParameter) |
                                          isUsingScopedDefaultValue |
                                          isInParameterWithDefaultValue |
                                          isArrayElement |
                                          isReqErrorInArgument;

            // unless the file input is None.
            string argumentString;
            // Reads the current expression so it can be compared with the placeholder text used
            // for an unspecified argument.
            parameterAccessor.ValueExprAccessor.TryGetValue(out argumentString);
            // The placeholder is compared with its translated text, so the match follows the
            // active UI language.
            bool fileInputIsNone = ( argumentString == Translator.Translate( "STEP_DESC_UNSPECIFIED_ARG", "LVNXG_ADAPTER" ) );
            // Syntax-only checking applies to scoped defaults, error-in arguments and the
            // placeholder; in every other case ErrorCheck keeps its existing value.
            if (isUsingScopedDefaultValue | isReqErrorInArgument | fileInputIsNone)
                e.EvaluationArgs.ErrorCheck = ErrorCheck.CheckSyntaxOnly;
        }

        /// <summary>
        /// Runs base initialization first, then builds state used by later handlers. mPanelState
        /// and mErrorHandler are created before the worker starts, because its completion handler
        /// uses both.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            
            // The adapter configuration is built only while the field is still null, so later
            // Initialize calls reuse the existing object.
            if (mAdapterConfig == null)
            {
                mAdapterConfig = new AdapterCfg(Engine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile));
                // Sets one boolean entry under EditorViewLookup in the adapter configuration at
                // the moment it is created.
                mAdapterConfig.GetAdapterCfg().SetValBoolean(EditorViewLookup, 5, true);
            }

            mPanelState = new BLVPanelState(this);
            mErrorHandler = new ErrorHandler(this);

            // need to set the file browse properties 
            String tsFilter = String.Format("{0} (*.lvproject)|*.lvproject||", Translator.Translate("PROJECT_FILES_MSG", "LVNXG_ADAPTER"));
            // The filter string follows the "description (*.ext)|*.ext||" format, which gives the
            // dialog a single filter for project files.
            mProjectPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LVNXG_SETTINGS");
            mProjectPathControl.FileDialogOptions.Title = Translator.Translate("PROJECT_BROWSE_TITLE", "LVNXG_ADAPTER");
            mProjectPathControl.FileDialogOptions.DefaultExt = "lvproject";
            mProjectPathControl.FileDialogOptions.Filter = tsFilter;
            // With FileMustExist false, the dialog accepts names of project files that do not
            // exist yet.
            mProjectPathControl.FileDialogOptions.FileMustExist = false;
            mProjectPathControl.AssociatedImage = TSImages.ImageList.Images[rteModeIcon];

            // The same filter format is reused for the library path control.
            tsFilter = String.Format("{0} (*.gll)|*.gll||", Translator.Translate("GLL_FILES_MSG", "LVNXG_ADAPTER"));
            mGllPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_GLL","STEP_MODULE_LVNXG_SETTINGS");
            mGllPathControl.FileDialogOptions.Title = Translator.Translate("GLL_BROWSE_TITLE", "LVNXG_ADAPTER");
            mGllPathControl.FileDialogOptions.DefaultExt = "gll";
            mGllPathControl.FileDialogOptions.Filter = tsFilter;
            mGllPathControl.FileDialogOptions.FileMustExist = false;
            // Icons are looked up in the shared image list by key, here the mode icon field.
            mGllPathControl.AssociatedImage = TSImages.ImageList.Images[devModeIcon];

            // Both qualified-name path controls get the same tooltip; only one of them is shown at
            // a time (see the Visible settings below).
            mModuleQualifiedNamePathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_LVNXGVI", "STEP_MODULE_LVNXG_SETTINGS");
            
            mQualifiedNamePathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_LVNXGVI", "STEP_MODULE_LVNXG_SETTINGS");

            //error messages
            mBLVRTENotAvailableErrorMessage = Translator.Translate( "LV_NXG_RT_DLL_NOT_FOUND", "LVNXG_ADAPTER" );
            // The "%1" token in the runtime-not-found message is replaced with the translated
            // minimum version text.
            string minCompatibleLVNXGProjectVersion = Translator.Translate( "MINIMUM_SUPPORTED_LVNXG_VERSION", "LVNXG_ADAPTER" );
            mBLVRTENotAvailableErrorMessage = mBLVRTENotAvailableErrorMessage.Replace("%1", minCompatibleLVNXGProjectVersion);
            mGLLNotBuiltErrorMessage = Translator.Translate( "GLL_NOT_BUILT", "LVNXG_ADAPTER" );
            // The build-component message is the library-not-built text followed by a build hint.
            mBuildComponentErrorMessage = mGLLNotBuiltErrorMessage + Translator.Translate("BUILD_COMPONENT"); 

            //path specifiers
            mProjectPathControl.PropertySpecifier = ProjectPathPropertySpecifier;
            // Property specifiers bind each path control to the step property it reads and writes.
            mGllPathControl.PropertySpecifier = GLLPathPropertySpecifier;

            CommonUtility.SetIconForTSButton(mCreateProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_CreateLVProject.ico"]);
            CommonUtility.SetIconForTSButton(mEditProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_EditLVProject.ico"]);
            CommonUtility.SetIconForTSButton(mReloadModuleButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"]);
            CommonUtility.SetIconForTSButton(mToggleMode, TSImages.ImageList.Images[devModeIcon]);
            CommonUtility.SetIconForTSButton(mShowFrontPanelButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ShowFPOn.ico"]);
            CommonUtility.SetIconForTSButton(mCreateGVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VICreateCode.ico"]);
            CommonUtility.SetIconForTSButton(mEditGVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VIEditCode.ico"]);
            CommonUtility.SetIconForTSButton(mGVIHelpButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Help.ico"]);
            CommonUtility.SetIconForTSButton(mDockUndockButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_float.ico"]);
            CommonUtility.SetIconForTSButton(mPropertyNodeCreateDialogButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_PropertyNodeDialog.ico"]);

            //event handlers
            mModuleQualifiedNamePathControl.ExceptionOccurred += new BLVPathControl.ExceptionOccurredDelegate(mModulePathControl_ExceptionOccurred);
            // Both qualified-name controls report exceptions through the same handler and receive
            // a back-reference to this panel.
            mModuleQualifiedNamePathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVI.ico"];
            mModuleQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = this;

            mQualifiedNamePathControl.ExceptionOccurred += new BLVPathControl.ExceptionOccurredDelegate(mModulePathControl_ExceptionOccurred);
            mQualifiedNamePathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVI.ico"];
            mQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = this;

            // The error provider's icon sits at the right of the reload button with no padding.
            mBLVErrorProvider.Initialize(Translator);
            mBLVErrorProvider.SetIconAlignment(mReloadModuleButton, ErrorIconAlignment.MiddleRight);
            mBLVErrorProvider.SetIconPadding(mReloadModuleButton, 0);

            mInitializingBLVLabel.Translate(Translator);
            // The initializing panel covers the settings until adapter initialization finishes; it
            // is removed in the worker's completion handler or, on 32-bit, right away.
            mInitializingBLVPanel.BringToFront();

            // Only 64-bit processes initialize the adapter; the adapter found by key name is
            // passed as the worker argument to DoWork.
            if (Environment.Is64BitProcess)
            {
                LabVIEWNXGAdapter adapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                mBLVInitializer = new BackgroundWorker();
                // Cancellation support lets CancelBLVInitializer request a stop, but DoWork checks
                // the request only after Initialize returns.
                mBLVInitializer.WorkerSupportsCancellation = true;
                mBLVInitializer.DoWork += new DoWorkEventHandler(blvInitializer_DoWork);
                mBLVInitializer.RunWorkerCompleted += new RunWorkerCompletedEventHandler(blvInitializer_RunWorkerCompleted);
                // RunWorkerAsync returns immediately, so Initialize continues while the adapter
                // initializes on a thread-pool thread.
                mBLVInitializer.RunWorkerAsync(adapter);
            }
            else
            {
                // On 32-bit the panel counts as initialized at once, so refreshes proceed and then
                // show the not-supported message.
                mBLVInitialized = true;
                this.Controls.Remove(mInitializingBLVPanel);
            }

            mBLVHelpPaneCtrl.Initialize(Translator, false);
            // The docked help pane is the current pane at start; refreshes and loads go through
            // mCurrentBLVHelpPaneCtrl.
            mCurrentBLVHelpPaneCtrl = mBLVHelpPaneCtrl;

            // The undocked help window is registered as a modeless form, and its id is kept for
            // later use.
            mBLVHelpUndockedPanelId = NewModelessForm( "LVNXG_HELP_WINDOW", typeof( BLVHelpUndockedPanel ) );
            // Docking and undocking is unavailable in dialog mode.
            mDockUndockButton.Visible = !mIsDialogMode;
            mGllPathLabel.Visible = false;
            // The library label and the second qualified-name control start hidden.
            mQualifiedNamePathControl.Visible = false;
            InitializeParameterPanel();
            // Every visibility change of the project path control clears the module path MRU list
            // (see the handler below).
            mProjectPathControl.VisibleChanged += new EventHandler(mProjectPathControl_VisibleChanged);
            mPropertyNodeCreateDialogButton.mProcessGotoLocationDelegate = new TSGotoLocationButton.ProcessGotoLocationDelegate( ProcessGotoLocationForPropertyNodeDialog );
            mGVIHelpButton.Visible = false;
            // The tooltip lookup string comes from GetToggleSettingsButtonLookupString, so the
            // text depends on which mode that method reports.
            mToggleMode.ToolTipText = Translator.Translate( GetToggleSettingsButtonLookupString(), "STEP_MODULE_LVNXG_SETTINGS" );
        }

        /// <summary>
        /// the MRU list of the mModuleQualifiedNamePathControl is emptied when it 
        /// loses focus. it may now have lost focus due to it not being visible anymore.
        /// a typical use case for this is when the user switches the LabVIEW project
        /// </summary>
        private void mProjectPathControl_VisibleChanged(object sender, System.EventArgs e)
        {
            // This runs on both show and hide, so any visibility change empties the list.
            mModuleQualifiedNamePathControl.MRUList.Clear();
        }

        private bool SourceCodeFormAppliesToSelectedSteps(StepCollection selectedSteps)
        {
            // A type test on the selection's module collection; a null collection also gives
            // false.
            return (selectedSteps.Modules is LabVIEWNXGModuleCollection);
        }


        /// <summary>
        /// Invokes the build through the module invoker under a wait cursor and returns its boolean
        /// result. A COMException is logged as a module-load error and reported as false; other
        /// exception types propagate. The invoker must return a boxed bool for the cast to succeed.
        /// </summary>
        private bool BuildComponent()
        {
            bool loadSuccess = false;

            using (new AutoWaitCursor())
            {
                try
                {
                    loadSuccess = (bool)Modules.BuildComponentInvoker.Invoke(null);
                }
                catch (COMException comException)
                {
                    mErrorHandler.SetError(comException, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                }
            }
            return loadSuccess;
        }


        // The module property bits HavePropertiesChanged reports
        private enum BLVProperties { ProjectPath = 1 }

        /// <summary>
        /// Passes arguments by position in an array and reads the changed-property bits back from
        /// args[1] after the call. If the invoker leaves that slot untouched, changedProperties
        /// stays 0.
        /// </summary>
        private bool HavePropertiesChanged(int propertiesToCheck, out int changedProperties)
        {
            changedProperties = 0;
            object[] args = { propertiesToCheck, changedProperties };
            bool bRet = (bool)Modules.HavePropertiesChangedInvoker.Invoke(args);
            changedProperties = (int)args[1];
            return bRet;
        }

        #endregion

        #region Backgroud Worker related functions
        /// <summary>
        /// BackgroundWorker raises this event on the thread that started the worker. A COM error
        /// sets a panel state flag and is passed to the shared load-failure path. Any other error
        /// is rethrown. After a COM error the panel is still marked initialized and uncovered, so
        /// the errors are shown on a usable panel.
        /// </summary>
        void blvInitializer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error is COMException)
            {
                COMException ce = e.Error as COMException;

                // One specific COM error code selects the runtime-not-found state; every other COM
                // code selects the not-responding state.
                if (ce.ErrorCode == -18525)
                {
                    mPanelState.SetBLVRTENotFound(true);
                }
                else
                {
                    mPanelState.SetBLVNotResponding(true);
                }
                // Passing the exception here sends it through RefreshAfterLoadGVIInfoCompletes,
                // which shows the error and keeps the parameter grid read-only.
                OnBackgroundWorkException(ce, null);
            }
            else if (e.Error != null)
            {
                throw e.Error;
            }
            // On cancellation the initializing panel stays, mBLVInitialized stays false, and any
            // pending goto delegate is not run.
            if (e.Cancelled)
                return;
            mBLVInitialized = true;
            this.Controls.Remove(mInitializingBLVPanel);
            // A hidden panel is not refreshed now; its refresh happens when it is shown again.
            if (IsVisibleToUser)
                this.RefreshContents();
            // Runs the focus request deferred by PreGotoChildControl once, then clears it so it
            // cannot run again.
            if(mBLVInitializationCompleteDelegate != null)
            {
                mBLVInitializationCompleteDelegate();
                mBLVInitializationCompleteDelegate = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions from Initialize reach the completion handler as
        /// e.Error. Setting e.Cancel after a late cancellation request makes the completion handler
        /// see Cancelled and skip marking the panel initialized.
        /// </summary>
        void blvInitializer_DoWork(object sender, DoWorkEventArgs e)
        {
            (e.Argument as LabVIEWNXGAdapter).Initialize();
            if ((sender as BackgroundWorker).CancellationPending)
                e.Cancel = true;
        }

        internal void CancelBLVInitializer()
        {
            // Guards CancelAsync, which has nothing to stop once the worker has finished;
            // mBLVInitializer is only created on 64-bit hosts, so on 32-bit the field is null and
            // there is nothing to cancel.
            if (mBLVInitializer != null && mBLVInitializer.IsBusy)
            {
                // CancelAsync only sets CancellationPending; a running adapter Initialize call is
                // not interrupted.
                mBLVInitializer.CancelAsync();
            }
        }
        #endregion

        #region RegisterForGotoLocation
        /// <summary>
        /// Implements StepModuleSettingsCtrlBase.RegisterForGotoLocation()
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            // Development-mode controls can be reached only outside runtime mode, and runtime
            // controls only in runtime mode, as the predicates below decide.
            RegisterControlForGotoLocation(mProjectPathControl, new PropertyLocationTable.BoolDelegate(this.CanGotoDevControls));
            RegisterControlForGotoLocation(mGllPathControl, new PropertyLocationTable.BoolDelegate(this.CanGotoRTEControls));
            RegisterControlForGotoLocation(mModuleQualifiedNamePathControl, new PropertyLocationTable.BoolDelegate(this.CanGotoDevControls));
            RegisterControlForGotoLocation(mQualifiedNamePathControl, new PropertyLocationTable.BoolDelegate(this.CanGotoRTEControls));
            // A goto for the front-panel property lands on the show-front-panel button.
            RegisterControlForGotoLocation( "TS.SData.GVICall.ShowFrontPanel", PropertyObjectElements.PropertyObjectElements_Value, mShowFrontPanelButton);
            // Parameter locations are resolved by the parameter panel manager.
            RegisterControlForGotoLocation(mParameterPanelManager);
            // The description property leads to the docked help pane, and only while it is docked
            // and the panel is not in runtime mode.
            RegisterControlForGotoLocation( "TS.SData.GVICall.GVIDescription", PropertyObjectElements.PropertyObjectElements_Value, mBLVHelpPaneCtrl, new PropertyLocationTable.BoolDelegate(this.CanGotoDockedBLVHelpPaneCtrl) );

            // NXGFunctionCallPropertyNames.NodeLibraryName
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeLibraryName", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton) ;
            // NXGFunctionCallPropertyNames.NodeLibraryGenericTypeName
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeLibraryGenericTypeName", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton );
            // NXGPropertyNodePropertyNames.NodeClassDataName
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeClassDataName", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton );
            // NXGPropertyNodePropertyNames.NodeUsesDataValueReference
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeUsesDataValueReference", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton );
            // NXGPropertyNodePropertyNames.NodeIgnoresInternalErrors
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeIgnoresInternalErrors", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton );
            // NXGPropertyNodePropertyNames.NodeProperties
            RegisterControlForGotoLocation( "TS.SData.GVICall.NodeProperties", PropertyObjectElements.PropertyObjectElements_Value, mPropertyNodeCreateDialogButton );
        }

        /// <summary>
        /// The three goto predicates ignore the selection and depend only on panel state.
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


        #endregion

        #region Exception Handling
        private void Set32BitNotSupportedMessage()
        {
            // Clears every error first so the not-supported message is the only one shown.
            mErrorHandler.ClearAllErrors();
            mErrorHandler.SetError(Translator.Translate("NO_LONGER_SUPPORTED_ERROR_PROVIDER_MSG", "LVNXG_ADAPTER"), ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
        }

        #endregion

        #region RefreshAppearance
        /// <summary>
        /// Based on current status it updates controls.
        /// </summary>
        public override void RefreshAppearance()
        {
            // On 32-bit the method returns before base.RefreshAppearance and EnableControls, so
            // only the message changes.
            if (!Environment.Is64BitProcess)
            {
                Set32BitNotSupportedMessage();
                return;
            }
            
            // Clearing these caches makes the path controls and the prototype check below read
            // fresh values.
            Modules.IsPrototypeIncompatibleAccessor.ClearCachedData();
            Modules.GLLPathAccessor.ClearCachedData();
            mProjectPathControl.RefreshControlValue();
            mGllPathControl.RefreshControlValue();
            mModuleQualifiedNamePathControl.RefreshControlValue();
            mQualifiedNamePathControl.RefreshControlValue();
                                 
            //was not refreshed because BLVServerErrors was not cleared
            if (!BLVNotResponding)
            {    
                // Only an empty error or a prototype-mismatch error is recomputed here; any other
                // current error is left as it is.
                string currentError = mErrorHandler.GetError();
                // if the error was cleared OR it is about a prototype mismatch
                if (string.IsNullOrEmpty(currentError) ||
              currentError.Contains(Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP")) ||
              currentError.Contains(Translator.Translate("GVIS_USING_OLD_PROTOTYPE")))
                {
                    mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                    bool isPrototypeIncompatible = false;
                    // A failed read counts as incompatible. For example, TryGetValue failing gives
                    // !false = true, while a successful read of false gives false || false =
                    // false.
                    isPrototypeIncompatible = !Modules.IsPrototypeIncompatibleAccessor.TryGetValue<bool>(out isPrototypeIncompatible) || isPrototypeIncompatible;
                    if (isPrototypeIncompatible)
                    {
                        SetErrorForPrototypeMismatch();
                    }
                }
            }

            base.RefreshAppearance();
            // Controls are re-enabled only after the base refresh has run.
            EnableControls(true);
        }

        

        /// <summary>
        /// Checks if the panel should allow the target control to be located.
        /// Config Param control is different from normal controls in that the control itself and the parent panel both need
        /// to get goto control request. This method is called when the control itself gets a goto request, the goto should
        /// be leaded by a trigger to trigger the gotocontrol of the parent panel, which will in turn target the right control.
        /// </summary>
        ///
        /// <param name="controlLocation">
        ///ControlLocation containing the control.
        /// </param>/// <param name="selectionStart">
        ///The offset within Text to start a txtbox text selection at.
        /// </param>/// <param name="selectionLength">
        ///Amount of characters of text to select in the txtbox control
        /// </param>/// <param name="relativeLookupString">
        ///This is the relative lookup string of the boundobject
        /// </param>/// <returns>
        ///False while the panel is still initializing, otherwise the base class result.
        /// </returns>
        public override bool PreGotoChildControl(ControlLocation controlLocation, int selectionStart, int selectionLength, string relativeLookupString)
        {
            // The panel must be initialized before GotoRelevantControl is called otherwise the expand parameters button would freeze.
            if (!mBLVInitialized)
            {
                // While initializing, the focus request is stored and replayed by the worker's
                // completion handler; a later request replaces an earlier one.
                mBLVInitializationCompleteDelegate = delegate()
                {
                    controlLocation.FocusControl(selectionStart, selectionLength, relativeLookupString);
                };
                // Returning false stops the base goto from running now.
                return false;
            }
            return base.PreGotoChildControl(controlLocation, selectionStart, selectionLength, relativeLookupString);
        }

        /// <summary>
        /// The reload hint is added only when the steps are editable, and the read-only state is
        /// passed to SetError with the message.
        /// </summary>
        private void SetErrorForPrototypeMismatch()
        {

            string errorMessage = Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP");
            bool readOnly = SelectedSteps.EditManager.ReadOnly;
            if (!readOnly)
            {
                errorMessage += "\n" + Translator.Translate("RELOAD_LVNXGVI_PROTOTYPE");
            }
            mErrorHandler.SetError(errorMessage, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, readOnly);
        }
       
        /// <summary>
        /// Calls RefreshContents sub classes to be notified when the UI needs to be updated.
        /// </summary>
        /// <param name="refreshReason">Reason we are updating the UI.</param>
        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            // Nothing is refreshed until adapter initialization has completed; only the 32-bit
            // check at the end still runs.
            if (mBLVInitialized)
            {
                try
                {
                    // The flag marks the whole refresh, and the finally block resets it even when
                    // an exception escapes.
                    mRefreshingContents = true;
                    // RefreshReasons is a bit mask, so this tests only the selection-changed bit.
                    if ((refreshReason & StepSettingsPanel.RefreshReasons.StepSelectionChanged) != 0)
                    {
                        // but if the step selection changed, errors can only result as a consequence of updating the contents
                        // so we need to clear the errors before we refresh (and possibly set new ones)
                        mErrorHandler.ClearAllErrors();
                        RefreshControls();
                    }

                    // Runtime-not-found is re-reported on every refresh because a selection change
                    // clears all errors just above.
                    if (mPanelState.GetState(StatusFlags.BLVRTENotFound))
                    {
                        mErrorHandler.SetError(mBLVRTENotAvailableErrorMessage, ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, true);
                    }

                    if (BLVNotResponding)
                    {
                        // The not-responding message is the cached server error text followed by
                        // the translated suffix.
                        mErrorHandler.SetError(mCachedBLVServerErrorMessage + Translator.Translate("LVNXG_SERVER_NOT_RESPONDING"),
                                                    ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false);
                    }

                    // Path controls are rebound to the current sequence file only when this flag
                    // is set. The library cache is cleared before its control reads it.
                    if (mUpdatePathControls)
                    {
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

                    // Refreshes whichever help pane is current, docked or undocked.
                    mCurrentBLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);


                    mParametersPropertyPanelControl.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
                    if (SupportsParameterLogging)
                    {
                        PropertyPanelCellBinder logCellBinder = (PropertyPanelCellBinder)mParameterPanelManager.GetPropertyPanelCell(ColumnId.Log);

                        // Clear the cached information for the LogParameterReadingAccessor since it will not be invalidated with setUrut
                        for (int i = 0; i < Modules.Parameters.Count; i++)
                        {
                            // The log cell's PropertySpecifier selects the accessor on each
                            // parameter whose cache is cleared.
                            Modules.Parameters[i].GetPropertyAccessor(logCellBinder.PropertySpecifier).ClearCachedData();
                        }
                    }
                    

                    using (new AutoWaitCursor())
                    {
                        // The parameter refresh runs under a wait cursor.
                        RefreshParameters();
                    }

                    bool refreshResultsForSelectedParameter = true;
                    // A dialog tab switch skips loading module information once; the flag is reset
                    // here so the next refresh loads normally.
                    if (mIsDialogMode && mDialogTabSwitchDoesNotRequireToLoadGVI)
                    {
                        refreshResultsForSelectedParameter = false;
                        mDialogTabSwitchDoesNotRequireToLoadGVI = false; // reset flag. only valid for one refresh cycle.
                    }
                    if (refreshResultsForSelectedParameter)
                    {
                        // The grid stays read-only while information loads;
                        // RefreshAfterLoadGVIInfoCompletes sets its final state.
                        mParametersPropertyPanelControl.ReadOnly = true;
                    }

                    SetHelpControl();

                    bool loadGVIInfoScheduled = false;

                    if (refreshResultsForSelectedParameter)
                    {
                        // Loading is attempted when the server responds, or whenever the panel has
                        // just become visible, so a not-responding state is retried on display.
                        if (!BLVNotResponding || (refreshReason & StepSettingsPanel.RefreshReasons.BecameVisibleToUser) > 0)
                        {
                            // Undo or redo decides two things: how the error is cleared, and that
                            // information loads inline. For example, ExecutingUndoOrRedo true
                            // gives loadGVIInfoScheduled false, so LoadGVIInfo runs now; false
                            // schedules a background job.
                            bool clearError = SelectedSteps.EditManager.ExecutingUndoOrRedo;
                            mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, clearError);
                            if (ShowWarningForProjectPathChange)
                            {
                                mErrorHandler.SetWarning(Translator.Translate("SOURCE_CHANGED_WARNING", "LVNXG_ADAPTER"),
                                    ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                                // The project-path warning is shown once and then reset.
                                ShowWarningForProjectPathChange = false;
                            }

                            bool isPrototypeIncompatible = false;
                            // A failed read counts as incompatible, as in RefreshAppearance.
                            isPrototypeIncompatible = !Modules.IsPrototypeIncompatibleAccessor.TryGetValue<bool>(out isPrototypeIncompatible) || isPrototypeIncompatible;
                            if (!isPrototypeIncompatible)
                            {
                                loadGVIInfoScheduled = !clearError;
                                if (!loadGVIInfoScheduled)
                                {
                                    try
                                    {
                                        mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = true;
                                        // The inline load reports through the same completion path
                                        // as the background job. Any exception is treated as a
                                        // failed load together with that exception.
                                        bool isPrototypeMatching = LoadGVIInfo();
                                        RefreshAfterLoadGVIInfoCompletes(isPrototypeMatching, null, false);
                                    }
                                    catch (Exception e)
                                    {
                                        RefreshAfterLoadGVIInfoCompletes(false, e, true);
                                    }
                                }
                            }
                            else
                            {
                                //the LLB was built with a prototype (like 14.0) from a LabVIEW version, 
                                //that is not compatible to the current LabVIEW NXG version (like 15.0)
                                //report that to the user and dont load it
                                SetErrorForPrototypeMismatch();
                                // On a mismatch the module is not loaded; controls are refreshed
                                // so they reflect the error.
                                RefreshControls();
                            }
                        }
                    }

                    if (loadGVIInfoScheduled)
                    {
                        mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = true;
                        // The dialog's OK button stays disabled until the background job
                        // completes, fails or is cancelled.
                        SetDialogControlsEnabledState(false);
                        if (Environment.Is64BitProcess)
                            StartBackgroundWorker( SelectedSteps.SelectedObjects.GetCopy() );
                    }
                }
                finally
                {
                    // Always clears the refreshing flag, including when the refresh throws.
                    mRefreshingContents = false;
                }
            }
            // Runs whether or not initialization has finished, so a 32-bit process always shows
            // the message.
            if (!Environment.Is64BitProcess)
            {
                Set32BitNotSupportedMessage();
            }
        }

        /// <summary>
        /// Reports whether the project path changed relative to the built library, and stores the
        /// result in mGllPathMismatch. The result is false unless both paths are non-empty. The
        /// field is reset first so an earlier true does not persist.
        /// </summary>
        private bool CheckForGLLPathMismatch()
        {
            string projectPath = string.Empty;
            string gllPath = string.Empty;
            mGllPathMismatch = false;
            if (Modules.ProjectPathAccessor.TryGetValue<string>(out projectPath) && !string.IsNullOrEmpty(projectPath)
                && Modules.GLLPathAccessor.TryGetValue<string>(out gllPath) && !string.IsNullOrEmpty(gllPath))
            {
                int changedProperties = 0;
                if (HavePropertiesChanged((int)BLVProperties.ProjectPath, out changedProperties))
                {
                    // The bit test isolates the project-path flag. For example, changedProperties
                    // 1 gives 1 & 1 = 1 > 0, so the result is true.
                    mGllPathMismatch = (changedProperties & (int)BLVProperties.ProjectPath) > 0;
                }
            }
            return mGllPathMismatch;
        }

        /// <summary>
        /// Shared completion path for inline loads, background results and exceptions. It sets the
        /// matching error, then recomputes whether the parameter grid is editable.
        /// </summary>
        private void RefreshAfterLoadGVIInfoCompletes(bool isPrototypeMatching, Exception exception, bool loadGVIInfoFailed)
        {
            string errorMessage = string.Empty;
            // Both defaults start true, so every failure branch leaves the grid read-only; only a
            // clean match clears applyingProtoTypeCausingReadOnly.
            bool readOnly = true;
            bool applyingProtoTypeCausingReadOnly = true;

            mCurrentBLVHelpPaneCtrl.LoadingGVIInformation = false;

            // Cached parameters and description are cleared so the refreshed controls show the
            // newly loaded information.
            Modules.Parameters.ClearCachedData();
            Modules.VIDescriptionAccessor.ClearCachedData();

            // Now that we have new GVI info, update appearance depending on whether controls need to be enabled/disabled based on the read-only state.
            RefreshControls();

            // set highlighting so that the error callout points at the selected parameter
            if (Modules.Parameters.Count > 0 && GetSelectedParameterIndex() == -1)
            {
                // With parameters present but no row selected (index -1), the first row is
                // selected so the error callout has a target.
                mParametersPropertyPanelControl.SelectSingleRow(0, 0);
            }

            if (exception != null)
            {
                COMException comException = exception as COMException;
                if (comException != null)
                {
                    // COM exceptions go straight to the error handler, so errorMessage stays empty
                    // and nothing is set a second time below.
                    mErrorHandler.SetError(comException, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true, false);
                }
                else
                {
                    // For other exceptions only the message text is shown.
                    errorMessage = exception.Message;
                }
            }
            else if (loadGVIInfoFailed)
            {
                errorMessage = Translator.Translate("LOAD_LVNXGVI_INFO_FAILED");
            }
            else if (!isPrototypeMatching)
            {
                // On a prototype mismatch the error's read-only state follows the steps, and the
                // reload hint is added only when they are editable.
                readOnly = SelectedSteps.EditManager.ReadOnly;
                errorMessage = Translator.Translate("LVNXGVI_PROTOTYPE_MISMATCH_TOOLTIP");
                if (!readOnly)
                {
                    errorMessage += "\n" + Translator.Translate("RELOAD_LVNXGVI_PROTOTYPE");
                }
            }
            else
            {
                // Only a clean, matching load allows the grid to become editable.
                applyingProtoTypeCausingReadOnly = false;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                mErrorHandler.SetError(errorMessage, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, readOnly);
            }

            // Recomputes read-only for the grid: it is true when the steps are read-only or the
            // server is not responding.
            readOnly = SelectedSteps.EditManager.ReadOnly || BLVNotResponding;
            bool multiSelection = SelectedSteps.Count > 1;
            // An empty path counts as unset only for an editable control with a single selected
            // step; multi-selection never triggers it.
            bool fullCallPathNotSet = !mQualifiedNamePathControl.ReadOnly && !multiSelection && string.IsNullOrEmpty(mQualifiedNamePathControl.AbsolutePath);
            bool vipNotSet = !mModuleQualifiedNamePathControl.ReadOnly && !multiSelection && string.IsNullOrEmpty(mModuleQualifiedNamePathControl.AbsolutePath);
            // Runtime mode checks the full call path and development mode checks the module path.
            // For example, one editable step in development mode with a clean load and an empty
            // module path gives vipNotSet true, so the grid is read-only.
            mParametersPropertyPanelControl.ReadOnly = readOnly | applyingProtoTypeCausingReadOnly | (IsRTE ? fullCallPathNotSet : vipNotSet);
        }

        /// <summary>
        /// Sets any controls on the form that are active while the testStep is being retrieved to the specified state.
        /// </summary>
        /// <param name="state">
        ///The state of the component.  False denotes that all testStep information is still being retrieved.
        /// </param>
        protected void SetDialogControlsEnabledState(bool state)
        {
            // Only the dialog's OK button is affected; outside dialog mode this does nothing.
            if (mIsDialogMode)
            {
                mOKButton.Enabled = state;
            }
        }

        /// <summary>
        /// OnBackgroundWorkCancelled
        /// </summary>
        protected override void OnBackgroundWorkCancelled(object workerResult)
        {
            // Cancellation re-enables OK but does not refresh parameters, so the grid keeps the
            // read-only state set before loading.
            SetDialogControlsEnabledState(true);
        }

        #endregion

        #region BackgroundWork related functions
        /// <summary>
        /// OnBackgroundWorkCompleted
        /// </summary>
        protected override void OnBackgroundWorkCompleted(object workerResult)
        {
            // The worker result must be a boxed bool; the unboxing cast throws on null or any
            // other type.
            bool isPrototypeMatching = (bool)workerResult;
            RefreshAfterLoadGVIInfoCompletes(isPrototypeMatching, null, false);
            SetDialogControlsEnabledState(true);

        }

        /// <summary>
        /// OnBackgroundWorkException
        /// </summary>
        protected override void OnBackgroundWorkException(Exception exception, object workerResult)
        {
            // Exceptions take the failed-load branch with the exception, and OK is re-enabled just
            // as on success.
            RefreshAfterLoadGVIInfoCompletes(false, exception, true);
            SetDialogControlsEnabledState(true);
        }
        #endregion
    }
}
