/*
 * Provides the step-settings panel for configuring a LabVIEW call: a VI, a class member or a
 * property node, with an optional project, a parameter list and a help pane. Initialize wires up
 * icons, error providers, property specifiers and modeless forms, then starts a BackgroundWorker
 * that initializes the LabVIEW adapter off the UI thread while an "initializing" panel covers the
 * controls. When the worker completes, the completion handler records failure states in the
 * LVPanelState, removes the cover panel, refreshes contents if visible, and fires a one-shot
 * callback. The CanSelect and CanGoto predicates gate goto-location navigation by the selected
 * steps' call type. SetDialogMode and SetForStepType must run before Initialize, because
 * Initialize reads those flags once to decide which buttons are visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Modeless form ids stay at -1 until Initialize stores the values returned by
        /// NewModelessForm; OnCreatedModelessForm compares incoming indexes against them to decide
        /// how to configure each form.
        /// </summary>
        int mAdvanceSettingFormId = -1;
        int mLVHelpUndockedPanelId = -1;
        int mModuleOverrideSettingsFormId = -1;
        static IPropertySpecifier sArrayElementCanHaveDefaultValuePropertySpecifier;
        static INonModifyingMethodSpecifier sUsingDefaultValueForWholeArrayMethodSpecifier;
        static IModifyingMethodSpecifier sDeleteUnusedArrayElementsMethodSpecifier;
        static INonModifyingMethodSpecifier sIsParameterMappingValidMethodSpecifier;
        CommonLabVIEWPropertyPanelManager mParameterPanelManager;

        bool mRefreshingClassMembers = true;       // mRefreshingClassMembers is used to avoid attempts to validate the member list before it has been updated, we want to ignore all user input.
        bool mUpdatePathControls = true;           // mUpdatePathControls is used to avoid refreshing the member list box when we are changing VIs due to the user changing the path.
        /// <summary>
        /// Read by CanGotoDockedLVHelpPaneCtrl, so goto-location can target the docked help pane
        /// only while this flag is true.
        /// </summary>
        bool mHelpControlDocked = true;
        bool mBrowsingVIs = true;
        bool mBrowsingClasses = true;
        bool mBrowsingMembers = true;
        /// <summary>
        /// Supplies the size and location given to the floating help form when
        /// OnCreatedModelessForm configures it.
        /// </summary>
        LabVIEWModuleLayout mSavedModuleLayout;
        /// <summary>
        /// Set only by the worker completion handler, and only when initialization was not
        /// cancelled.
        /// </summary>
        bool mLVInitialized;
        bool mRefreshingContents;
        /// <summary>
        /// Only mSelectionLength has an initializer here; mSelectionStart takes the default 0.
        /// </summary>
        int mSelectionStart, mSelectionLength = -1;
        string mRelativeLookupString = "";
        /// <summary>
        /// These four message strings start empty and are filled from the translator during
        /// Initialize.
        /// </summary>
        string mPPLNotBuiltErrorMessage = string.Empty;
        string mBuildPPLErrorMessage = string.Empty;
        string mBuildPPLFailedTag = string.Empty;
        string mVINamespaceMismatchErrorMessageRegex = string.Empty;
        private bool mLV12OrLaterRTEIsInstalled;
        /// <summary>
        /// Invoked at most once: the completion handler calls it and then sets it to null.
        /// </summary>
        LVInitializationCompleteDelegate mLVInitializationCompleteDelegate;
        internal string mLVRTENotAvailableErrorMessage = "";

        private const string CLASS_IDENTIFIER = "LabVIEW Class";
        private bool mConfiguredLVServerVersionSupportsClasses;
        private bool mConfiguredLVServerVersionSupportsPropertyNode;
        /// <summary>
        /// Created and started in Initialize; CancelLVInitializer can request cancellation while it
        /// is still busy.
        /// </summary>
        private BackgroundWorker mLVInitializer;

        private IContainer components;
        private LVHelpPaneCtrl mCurrentLVHelpPaneCtrl;
        private TSButton mReloadVIProtoButton;
        private TSButton mAdvancedSettingsButton;
        private TSButton mVIHelpButton;
        private TSButton mEditVIButton;
        private TSButton mDockUndockLVHelpWinButton;
        private TSButton mConvertToRegularVIButton;
        private TSButton mCreateVIButton;
        private Panel mInitializingLabVIEWPanel;
        private TSLabel mInitializingLabVIEWLabel;
        private TSErrorProvider mLabVIEWErrorProvider;
        private TSErrorProvider mOverrideSettingsWarningProvider;
        private TSPanel mCallTypePanel;
        private TSPanel mCallTypeButtonsPanel;
        private TSPanel mProjectPanel;
        private TSPanel mClassPanel;
        private TSPanel mClassButtonsPanel;
        private TSPanel mCallPanel;
        private TSPanel mCallButtonsPanel;
        private TSPanel mCallTypeControlPanel;
        private TSComboBox mCallTypeComboBox;
        private TSLabel mCallTypeLabel;
        private TSPanel mProjectControlPanel;
        private TSLabel mProjectPathLabel;
        private TSLabel mProjectOptionalLabel;
        private PathControl mProjectPathControl;
        private TSPanel mProjectButtonsPanel;
        private TSButton mEditProjectButton;
        private TSButton mCreateProjectButton;
        private TSPanel mLVPanel;
        private TSPanel mClassControlPanel;
        private LabViewClassPathControl mClassPathControl;
        private TSLabel mClassPathLabel;
        private TSPanel mCallPanelControl;
        private TSPanel mMemberControlPanel;
        protected TSComboBox mMemberNameComboBox;
        protected TSLabel mMemberNameLabel;
        private TSPanel mVIControlPanel;
        private TSLabel mVIPathLabel;
        private LabViewPathControl mVIPathControl;
        private TSSplitContainer mLVParameterHelpSplitContainer;
        private PropertyPanelControl mParametersPropertyPanelControl;
        private LVHelpPaneCtrl mlvHelpPaneCtrl;
        private TSButton mShowFrontPanelButton;
        private TSButton mBrowseMemberButton;
        private TSPanel mParameterMappingPanel;
        private TSButton mParameterMappingButton;
        private Button mOKButton;
        private Button mCancelButton;
        private TabPage mAdvancedTab;
        private TSPanel mPropertyNodePanel;
        private TSLabel mPropertyNodeLabel;
        private TSPanel mPropertyNodeButtonPanel;
        private TSGotoLocationButton mPropertyNodeCreateDialogButton;
        private TSButton mRescriptVIButton;
        private TSTextBox mPropertyNodePathControl;
        private TSTextBoxContainer mPropertyNodePathControlContainer;
        private TSButton mConvertPropertyNodeToStandardVIButton;
        private TSButton mEditLVClassButton;
        private TSButton mModuleOverrideSettingsButton;

        public StepLVModuleSettingsCtrl()
        {
            InitializeComponent();
        }

        internal LabVIEWCallTypes ModuleCallType
        {
            // A null call type value falls back to the plain VI call type; any other value is cast
            // directly to LabVIEWCallTypes.
            get
            {
                object callType = Modules.CallTypeAccessor.Value;
                if (callType == null)
                {
                    return LabVIEWCallTypes.LabVIEWCallType_VI;
                }
                return (LabVIEWCallTypes)callType;
            }
        }

        internal LVPanelState PanelState
        {
            get { return mPanelState; }
        }

        /// <summary>
        /// Stores the host dialog's OK and Cancel buttons and its advanced tab so this panel can
        /// refer to them.
        /// </summary>
        public void SetDialogControls(Button OKButton, Button CancelButton, TabPage AdvancedTab)
        {
            mOKButton = OKButton;
            mCancelButton = CancelButton;
            mAdvancedTab = AdvancedTab;
        }

        public void SetDialogTabSwitchDoesNotRequireToLoadVI(bool state)
        {
            mDialogTabSwitchDoesNotRequireToLoadVI = state;
        }

        /// <summary>
        /// Returns false only when the project path value exists and converts to an empty string.
        /// For example, null gives true, "a.lvproj" gives true and "" gives false.
        /// </summary>
        public bool LVProjectSupportIsEnabled()
        {
            object projectPath = Modules.ProjectPathAccessor.Value;
            string projectPathString = projectPath != null ? projectPath.ToString() : string.Empty;
            return projectPath == null || projectPathString.Length > 0;
        }

        bool mIsDialogMode = false;
        /// <summary>
        /// Besides the flag, this pushes dialog mode straight into the parameter panel. The flag
        /// itself is read only in Initialize, so a call after Initialize does not change button
        /// visibility.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            mIsDialogMode = isDialog;
            mParametersPropertyPanelControl.InDialog = isDialog;
        }
        bool mIsForStepType = false;
        /// <summary>
        /// Read only in Initialize, where the parameter mapping panel is shown only if both this
        /// flag and dialog mode are set.
        /// </summary>
        public void SetForStepType(bool isForStepType)
        {
            mIsForStepType = isForStepType;
        }

        public bool SupportsParameterLogging
        {
            get { return mParametersPropertyPanelControl.SupportsParameterLogging; }
            set { mParametersPropertyPanelControl.SupportsParameterLogging = value; }
        }

        /// <summary>
        /// Clears the text so the button shows only the image.
        /// </summary>
        protected void SetIconForTSButton(TSButton button, Image icon)
        {
            button.Text = "";
            button.Image = icon;
        }

        ErrorHandler mErrorHandler;
        LVPanelState mPanelState;
        bool mDialogTabSwitchDoesNotRequireToLoadVI = false;
        /// <summary>
        /// The base initialization runs first, and the panel state and error handler are created
        /// next, since both take this control and are used by the rest of the setup and by the
        /// worker completion handler.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            mPanelState = new LVPanelState(this);
            mErrorHandler = new ErrorHandler(this);

            mProjectPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");
            mProjectPathControl.FileDialogOptions.Title = Translator.Translate("PROJECT_BROWSE_TITLE", "FLEXG_ADAPTER");
            mProjectPathControl.FileDialogOptions.DefaultExt = "lvproj";
            string projectsLabel = Translator.Translate("PROJECT_FILES_MSG", "FLEXG_ADAPTER");
            // Builds a file dialog filter of the form "label (*.lvproj)|*.lvproj||", which limits
            // browsing to .lvproj files.
            string filterString = string.Format("{0} (*.lvproj)|*.lvproj||", projectsLabel);
            mProjectPathControl.FileDialogOptions.Filter = filterString;
            // Existence is not required, so the user can enter a project path that is not on disk
            // yet.
            mProjectPathControl.FileDialogOptions.FileMustExist = false;
            mLVRTENotAvailableErrorMessage = Translator.Translate("LVRT_DLLS_NOT_FOUND", "FLEXG_ADAPTER");
            // Fills the %1 placeholder with the minimum LabVIEW version for the current process
            // bitness, chosen through Environment.Is64BitProcess.
            mLVRTENotAvailableErrorMessage = mLVRTENotAvailableErrorMessage.Replace("%1", Translator.Translate(Environment.Is64BitProcess ? "MINIMUM_ALLOWED_64BIT_LVVERSION" : "MINIMUM_ALLOWED_32BIT_LVVERSION", "FLEXG_ADAPTER"));
            // Fills the %2 placeholder with the matching bitness text, so a 64-bit process gets
            // the 64-bit version and bitness strings.
            mLVRTENotAvailableErrorMessage = mLVRTENotAvailableErrorMessage.Replace("%2", Translator.Translate(Environment.Is64BitProcess ? "LVVERSION_BITNESS_64" : "LVVERSION_BITNESS_32", "FLEXG_ADAPTER"));
            SetIconForTSButton(mCreateProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_CreateLVProject.ico"]);
            SetIconForTSButton(mEditProjectButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_EditLVProject.ico"]);
            SetIconForTSButton(mConvertToRegularVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ConvertExpressVI.ico"]);
            SetIconForTSButton(mCreateVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VICreateCode.ico"]);
            SetIconForTSButton(mEditVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VIEditCode.ico"]);
            SetIconForTSButton(mReloadVIProtoButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"]);
            SetIconForTSButton(mAdvancedSettingsButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_advance.ico"]);
            SetIconForTSButton(mVIHelpButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Help.ico"]);
            SetIconForTSButton(mDockUndockLVHelpWinButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_float.ico"]);
            mVIPathControl.ExpressVIButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ExpressVI.ico"];
            SetIconForTSButton(mShowFrontPanelButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ShowFPOn.ico"]);
            SetIconForTSButton(mBrowseMemberButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVMember.ico"]);
            SetIconForTSButton(mPropertyNodeCreateDialogButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_PropertyNodeDialog.ico"]);
            SetIconForTSButton(mRescriptVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"]);
            SetIconForTSButton(mConvertPropertyNodeToStandardVIButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ConvertExpressVI.ico"]);
            SetIconForTSButton(mEditLVClassButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_UDClassEdit.ico"]);
            SetIconForTSButton(mModuleOverrideSettingsButton, TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_OverrideModuleSettings.ico"]);
            
            mVIPathControl.StepSettingsPanel = this;
            mClassPathControl.StepSettingsPanel = this;

            mLabVIEWErrorProvider.Initialize(Translator);
            // Puts the error icon at the left middle of the create buttons with zero padding, next
            // to the controls that report VI and property node errors.
            mLabVIEWErrorProvider.SetIconAlignment(mCreateVIButton, ErrorIconAlignment.MiddleLeft);
            mLabVIEWErrorProvider.SetIconPadding(mCreateVIButton, 0);
            mLabVIEWErrorProvider.SetIconAlignment(mPropertyNodeCreateDialogButton, ErrorIconAlignment.MiddleLeft);
            mLabVIEWErrorProvider.SetIconPadding(mPropertyNodeCreateDialogButton, 0);
            // The override warnings use the warning image instead of the provider's default icon,
            // placed at the top left of the VI path control.
            mOverrideSettingsWarningProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]);
            mOverrideSettingsWarningProvider.Initialize(Translator);
            mOverrideSettingsWarningProvider.SetIconAlignment(mVIPathControl, ErrorIconAlignment.TopLeft);
            mOverrideSettingsWarningProvider.SetIconPadding(mVIPathControl, 0);
            mInitializingLabVIEWLabel.Translate(Translator);

            // Keeps the initializing panel above the other controls until the worker completion
            // handler removes it.
            mInitializingLabVIEWPanel.BringToFront();

            // The adapter is passed as the worker argument, so lvInitializer_DoWork runs its
            // Initialize on a background thread instead of the UI thread.
            LabVIEWAdapter theAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
            mLVInitializer = new BackgroundWorker();
            // Cancellation must be supported here, otherwise the CancelAsync call in
            // CancelLVInitializer would not be allowed.
            mLVInitializer.WorkerSupportsCancellation = true;
            mLVInitializer.DoWork += lvInitializer_DoWork;
            mLVInitializer.RunWorkerCompleted += lvInitializer_RunWorkerCompleted;
            mLVInitializer.RunWorkerAsync(theAdapter);

            //
            // Set up the Call Type Combo Box
            //
            System.Collections.IEnumerable optionsList = EnumerationInfo.GetLabVIEWCallTypes("STEP_MODULE_LABVIEW_SETTINGS");
            mCallTypeComboBox.Initialize(optionsList);
            // The call type combo box gets its own specifier instance, while the project, class
            // and member controls share static specifiers from LabVIEWModuleCollection.
            mCallTypeComboBox.PropertySpecifier = new LabVIEWCallTypePropertySpecifier();

            mProjectPathControl.PropertySpecifier = LabVIEWModuleCollection.ProjectPathSpecifier;
            mClassPathControl.PropertySpecifier = LabVIEWModuleCollection.ClassPathSpecifier;
            mMemberNameComboBox.PropertySpecifier = LabVIEWModuleCollection.CallNameSpecifier;

            mlvHelpPaneCtrl.Initialize(Translator, Font);
            mCurrentLVHelpPaneCtrl = mlvHelpPaneCtrl;

            // Each id returned here is later matched in OnCreatedModelessForm; the advanced
            // settings form gets no extra configuration there.
            mAdvanceSettingFormId = NewModelessForm("LV_ADVANCED_SETTINGS", typeof(LVAdvanceSettingsPanel));
            mLVHelpUndockedPanelId = NewModelessForm("LV_HELP_WINDOW", typeof(LVHelpUndockedPanel));
            mModuleOverrideSettingsFormId = NewModelessForm("LV_MODULE_SOURCE_SETTINGS", typeof(LVModuleOverrideSettingsPanel));

            // Error messages for missing PPLs
            mPPLNotBuiltErrorMessage = Translator.Translate("PPL_IS_STALE", "FLEXG_ADAPTER");
            // The build message is the stale-PPL message with the click-to-build text appended, so
            // it always begins with mPPLNotBuiltErrorMessage.
            mBuildPPLErrorMessage = mPPLNotBuiltErrorMessage + Translator.Translate("CLICK_TO_BUILD_PPL", "FLEXG_ADAPTER");
            mVINamespaceMismatchErrorMessageRegex = Translator.Translate("UNEXPECTED_VI_NAMESPACE_REGEX", "FLEXG_ADAPTER");
            mBuildPPLFailedTag = Translator.Translate("PPL_BUILD_FAILED_TAG", "FLEXG_ADAPTER");
           
            mLV12OrLaterRTEIsInstalled = MiscUtil.LV12OrLaterRunTimeEngineIsInstalled();

            // These three buttons are hidden in dialog mode, based on whatever mIsDialogMode held
            // when Initialize ran.
            mAdvancedSettingsButton.Visible = !mIsDialogMode;
            mDockUndockLVHelpWinButton.Visible = !mIsDialogMode;
            mModuleOverrideSettingsButton.Visible = !mIsDialogMode;

            mVIPathControl.IsDialogMode = mIsDialogMode;
            // The mapping button appears only when the panel is both in dialog mode and editing a
            // step type.
            bool showParameterMappingButton = mIsDialogMode && mIsForStepType;
            mParameterMappingPanel.Visible = showParameterMappingButton;

            //Create the member list component
            InitializeParameterPanel();

            // Lets the property node dialog button handle goto-location requests through
            // ProcessGotoLocationForPropertyNodeDialog.
            mPropertyNodeCreateDialogButton.mProcessGotoLocationDelegate = ProcessGotoLocationForPropertyNodeDialog;
        }

        // Caches the error string when we happen to see it since in dialog mode sometimes we are
        // called after the connection is already broken, so we won't be able to query the error
        // string at that point.
        String mCachedLVServerErrorMessage = "";

        void lvInitializer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A COMException with error code -17338 marks the runtime engine as not found, and any
            // other COM error marks LabVIEW as not responding. Both cases are reported through
            // OnBackgroundWorkException and then fall through to the cancellation check below.
            if (e.Error is System.Runtime.InteropServices.COMException)
            {
                System.Runtime.InteropServices.COMException exception = e.Error as System.Runtime.InteropServices.COMException;
                if (exception.ErrorCode == -17338)
                {
                    mPanelState.SetLVRTENotFound(true);
                }
                else
                {
                    mPanelState.SetLVNotResponding(true);
                }

                OnBackgroundWorkException(exception, null);
            }
            else if (e.Error != null)
            {
                // Errors that are not COM errors are rethrown on the thread that handles the
                // completion event.
                throw e.Error;
            }

            // A cancelled run returns before setting mLVInitialized, so the initializing panel
            // stays in place and no refresh or callback happens.
            if (e.Cancelled) return;

            mLVInitialized = true;

            // Removing the cover panel exposes the settings controls once the adapter has
            // finished.
            Controls.Remove(mInitializingLabVIEWPanel);

            // Contents are refreshed now only if the panel is visible to the user.
            if (IsVisibleToUser)
            {
                RefreshContents();
            }

            if (mLVInitializationCompleteDelegate != null)
            {
                mLVInitializationCompleteDelegate();
                mLVInitializationCompleteDelegate = null;
            }
        }

        void lvInitializer_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only after the adapter's Initialize returns, so a cancel
            // request cannot interrupt it. It only causes the completion handler to return early.
            LabVIEWAdapter theAdapter = e.Argument as LabVIEWAdapter;
            theAdapter.Initialize();
            if ((sender as BackgroundWorker).CancellationPending) e.Cancel = true;
        }

        internal void CancelLVInitializer()
        {
            // A request is made only while the worker is running; if it has already finished, this
            // does nothing.
            if (mLVInitializer.IsBusy) mLVInitializer.CancelAsync();
        }

        /// <summary>
        /// Maps step property paths to the controls that edit them. The optional predicates limit
        /// navigation to controls that are meaningful for the selected steps' call type.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation("TS.SData.ViCall.CallType", PropertyObjectElements.PropertyObjectElement_Value, mCallTypeComboBox);
            RegisterControlForGotoLocation(mProjectPathControl);
            // The class path control uses the member-call predicate, so it is a goto target only
            // for class member calls.
            RegisterControlForGotoLocation(mClassPathControl, CanGotoMemberNameComboBox);
            RegisterControlForGotoLocation(mVIPathControl, CanGotoVIPathControl);
            RegisterControlForGotoLocation("TS.SData.ViCall.CallName", PropertyObjectElements.PropertyObjectElement_Value, mMemberNameComboBox, CanGotoMemberNameComboBox);
            RegisterControlForGotoLocation("TS.SData.ViCall.ShowFrnPnl", PropertyObjectElements.PropertyObjectElement_Value, mShowFrontPanelButton);
            RegisterControlForGotoLocation(mParameterPanelManager);
            
            // VIDescription help field
            RegisterControlForGotoLocation("TS.SData.ViCall.VIDescription", PropertyObjectElements.PropertyObjectElement_Value, mlvHelpPaneCtrl, CanGotoDockedLVHelpPaneCtrl);

            // Property node controls
            RegisterControlForGotoLocation("TS.SData.VICall.NodeLibraryName", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeLibraryGenericTypeName", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeClassDataName", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeUsesDataValueReference", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeIgnoresInternalErrors", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeProperties", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
            RegisterControlForGotoLocation("TS.SData.VICall.ClassPath", PropertyObjectElements.PropertyObjectElement_Value, mPropertyNodeCreateDialogButton, CanSelectPropertyNodeControls);
        }

        public bool LabVIEWNotResponding
        {
            // Reflects the LVNotResponding flag, which the worker completion handler sets for COM
            // errors other than -17338.
            get { return mPanelState.GetState(StatusFlags.LVNotResponding); }
        }

        /// <summary>
        /// Returns true only when the selected steps' modules are a LabVIEWModuleCollection, the
        /// call type can be read, and it equals the VI call type. A failed cast or a failed
        /// TryGetValue gives false.
        /// </summary>
        bool CanSelectVIPathControl(StepCollection selectedSteps)
        {
            bool canSelect = false;
            var module = selectedSteps.Modules as LabVIEWModuleCollection;
            if (module != null)
            {
                LabVIEWCallTypes callType;
                if (module.CallTypeAccessor.TryGetValue(out callType))
                {
                    canSelect = callType == LabVIEWCallTypes.LabVIEWCallType_VI;
                }
            }

            return canSelect;
        }
        /// <summary>
        /// Same pattern as CanSelectVIPathControl, but it matches the class member call type.
        /// </summary>
        bool CanSelectMemberCallControls(StepCollection selectedSteps)
        {
            bool canSelect = false;
            var module = selectedSteps.Modules as LabVIEWModuleCollection;
            if (module != null)
            {
                LabVIEWCallTypes callType;
                if (module.CallTypeAccessor.TryGetValue(out callType))
                {
                    canSelect = callType == LabVIEWCallTypes.LabVIEWCallType_ClassMember;
                }
            }

            return canSelect;
        }
        /// <summary>
        /// Same pattern again, matching the property node call type. It gates all the property node
        /// goto registrations.
        /// </summary>
        bool CanSelectPropertyNodeControls(StepCollection selectedSteps)
        {
            bool canSelect = false;
            var module = selectedSteps.Modules as LabVIEWModuleCollection;
            if (module != null)
            {
                LabVIEWCallTypes callType;
                if (module.CallTypeAccessor.TryGetValue(out callType))
                {
                    canSelect = callType == LabVIEWCallTypes.LabVIEWCallType_PropertyNode;
                }
            }

            return canSelect;
        }

        /// <summary>
        /// Internal wrapper, so other types can use the VI call-type check as a goto predicate.
        /// </summary>
        internal bool CanGotoVIPathControl(StepCollection selectedSteps)
        {
            return CanSelectVIPathControl(selectedSteps);
        }

        internal bool CanGotoMemberNameComboBox(StepCollection selectedSteps)
        {
            return CanSelectMemberCallControls(selectedSteps);
        }
        
        /// <summary>
        /// Ignores the selected steps; only the current docked state decides the result.
        /// </summary>
        bool CanGotoDockedLVHelpPaneCtrl(StepCollection selectedSteps)
        {
            return mHelpControlDocked;
        }

        protected override void OnCreatedModelessForm(int formIndex, StepSettingsForm stepSettingsForm)
        {
            // The undocked help form is a resizable tool window without buttons, placed manually
            // at the saved floating size and location. Parameter selections in its help pane are
            // forwarded to ChangeSelectedParameter, and closing it is handled by
            // lvHelpForm_Closing.
            if (formIndex == mLVHelpUndockedPanelId)
            {
                var panel = stepSettingsForm.SettingsPanel as LVHelpUndockedPanel;
                stepSettingsForm.AllowsHorizontalResizing = true;
                stepSettingsForm.AllowsVerticalResizing = true;
                stepSettingsForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                stepSettingsForm.HasButtons = false;
                stepSettingsForm.Closing += lvHelpForm_Closing;
                panel.HelpPane.ParameterSelected += ChangeSelectedParameter;
                stepSettingsForm.StartPosition = FormStartPosition.Manual;
                stepSettingsForm.SettingsPanelSize = mSavedModuleLayout.FloatingHelpFormSize;
                stepSettingsForm.Location = mSavedModuleLayout.FloatingHelpFormLocation;
            }
            else if (formIndex == mModuleOverrideSettingsFormId)
            {
                var panel = stepSettingsForm.SettingsPanel as LVModuleOverrideSettingsPanel;
                // The override settings form takes its initial size from the panel itself, and
                // unlike the help form it shows the standard buttons and a help button.
                stepSettingsForm.SettingsPanelSize = panel.GetSettingsPanelSize();
                stepSettingsForm.AllowsHorizontalResizing = true;
                stepSettingsForm.AllowsVerticalResizing = true;
                stepSettingsForm.HasButtons = true;
                stepSettingsForm.ShowHelpButton = true;
            }
        }
    }
}
