/*
 * Shows and edits the override settings of LabVIEW-call steps: whether source may be used, the
 * source project path and build specification name, and the binary project path plus the binary VI
 * or class path that goes with the selected call type. Initialize configures the controls and
 * binds most of them to step properties through property specifiers. RefreshContents sets error
 * and warning icons, calls EnableControls and reloads the path controls. EnableControls recomputes
 * the shared LVPanelStateExtended flags, then sets visibility, enabled state and tooltips and
 * resizes the panel. The flags mRefreshingContents and mUpdatePathControls keep the event handlers
 * from re-running refresh work while a refresh is in progress.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Windows.Forms;

namespace ModuleUI
{
    //**************************************************************************
    // This implements the UI associated with viewing and changing the step
    // properties related to the LabVIEW call action of a module.
    //**************************************************************************
    public class LVModuleOverrideSettingsPanel : StepSettingsPanel, IHelpSupport
    {
        #region Data Members
        /// <summary>
        /// Module settings control supplied through ModulePanel. LVModuleSettingsPanel returns it
        /// only in dialog mode; otherwise the owning settings panel of the host form is used.
        /// </summary>
        private StepLVModuleSettingsCtrl mLVModulePanel;
        /// <summary>
        /// Flag state shared by RefreshContents, EnableControls and UpdateToolTips. It is replaced
        /// by every ModulePanel assignment, or created lazily by the LVModuleSettingsPanel getter
        /// outside dialog mode. It stays null until one of these runs, which is why the refresh
        /// code checks it before use.
        /// </summary>
        private LVModuleOverrideSettingsPanel.LVPanelStateExtended mModuleOverrideSettingsPanelState;
        /// <summary>
        /// Size taken right after InitializeComponent and returned by GetSettingsPanelSize. Later
        /// resizing in UpdateModuleOverrideSettingsControlSize does not change it.
        /// </summary>
        private System.Drawing.Size mInitialSize;
        /// <summary>
        /// Set only through SetDialogMode and false by default. It selects which module settings
        /// control is used and whether resizing also asks the host form to resize.
        /// </summary>
        private bool mIsDialogMode;
        #endregion
        #region Designer Members
        /// <summary>
        /// Container that owns both error providers and the tooltip, so Dispose releases them with
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TSPanel mBinaryModuleSettingsPanel;
        private TSPanel mModuleSettingsGroupBox;
        private TSGroupBox mSourceModuleSettingsGroupBox;
        private TSPanel mSourceModuleSettingsPanel;
        private TSPanel mSourceProjectControlPanel;
        private TSLabel mSourceProjectPathLabel;
        private TSGroupBox mBinaryModuleSettingsGroup;
        private TSCheckBox mOverrideCodeModuleCheckbox;
        private PathControl mOverrideProjectPathControl;
        private TSPanel mBuildSpecificationPanel;
        protected TSLabel mBuildSpecificationLabel;
        private TSButton mBuildSpecificationButton;
        private TSComboBox mBuildSpecificationComboBox;
        private TSPanel mBinaryVIPanel;
        private TSLabel mBinaryVILabel;
        private LabViewPathControl mOverrideBinaryVIPathControl;
        private TSPanel mBinaryProjectControlPanel;
        private PathControl mOverrideBinaryProjectPathControl;
        private TSLabel mBinaryProjectLabel;
        private TSLabel mBinaryProjectOptionalLabel;
        private TSPanel mBinaryClassControlPanel;
        private TSLabel mBinaryClassPathLabel;
        private LabViewClassPathControl mOverrideBinaryClassPathControl;
        /// <summary>
        /// The heights of the two gap panels are added into the panel height computed in
        /// UpdateModuleOverrideSettingsControlSize.
        /// </summary>
        private TSPanel LowerGroupBoxGapPanel;
        private TSPanel UpperGroupBoxGapPanel;
        /// <summary>
        /// Hidden label that serves only as the anchor for panel-wide error icons. Its top-right
        /// placement puts those icons at the right of the checkbox row.
        /// </summary>
        private TSLabel mAnchorLabel;
        private TSPanel mDockingPanel;
        /// <summary>
        /// Two providers are used: one for errors on the anchor label, and one for the
        /// adapter-override warning on the checkbox.
        /// </summary>
        private TSErrorProvider mOverrideSettingsErrorProvider;
        private TSErrorProvider mOverrideSettingsWarningProvider;
        private ToolTip mOverrideSettingsTooltip;
        #endregion
        #region Private Properties
        /// <summary>
        /// Resolves the module settings control on each access. In dialog mode this is ModulePanel.
        /// Otherwise it is the host form's OwningSettingsPanel cast to StepLVModuleSettingsCtrl,
        /// which yields null if that panel is of another type. Reading this property outside dialog
        /// mode also creates the state object on first use.
        /// </summary>
        private StepLVModuleSettingsCtrl LVModuleSettingsPanel
        {
            get
            {
                StepLVModuleSettingsCtrl LVModuleSettingsPanel;
                if (mIsDialogMode)
                {
                    LVModuleSettingsPanel = ModulePanel as StepLVModuleSettingsCtrl;
                    return LVModuleSettingsPanel;
                }

                // When not in Step Dialog mode, the settings will be displayed based on the OwningSettingsPanel
                LVModuleSettingsPanel = StepSettingsForm.OwningSettingsPanel as StepLVModuleSettingsCtrl;

                // The state is created only when none exists yet. It therefore stays bound to the
                // control found on first access, unless a later ModulePanel assignment replaces
                // it.
                if (mModuleOverrideSettingsPanelState == null)
                    mModuleOverrideSettingsPanelState = new LVModuleOverrideSettingsPanel.LVPanelStateExtended(LVModuleSettingsPanel, this);
                return LVModuleSettingsPanel;

            }

        }

        /// <summary>
        /// The setter always builds a new state object for the new control. Assigning the same
        /// control twice therefore discards any flags already computed.
        /// </summary>
        public StepLVModuleSettingsCtrl ModulePanel
        {
            get { return mLVModulePanel; }
            set
            {
                mLVModulePanel = value;

                mModuleOverrideSettingsPanelState = new LVModuleOverrideSettingsPanel.LVPanelStateExtended(mLVModulePanel, this);
            }
        }
        #endregion

        #region Public Support Methods
        /// <summary>
        /// The mode is read on every access to LVModuleSettingsPanel, so it takes effect on the
        /// next access. A state object already created in the other mode is kept.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            mIsDialogMode = isDialog;
        }
        #endregion

        /// <summary>
        /// Casts the selection's modules. Callers such as ModuleCallType dereference the result
        /// without a null check, so the selected steps are expected to hold LabVIEW modules.
        /// </summary>
        private LabVIEWModuleCollection Modules
        {
            get { return SelectedSteps.Modules as LabVIEWModuleCollection; }
        }

        //**********************************************************************
        // This support method returns the call type for the selected step.
        //**********************************************************************
        private LabVIEWCallTypes ModuleCallType
        {
            get
            {
                // The accessor yields null when the selected steps do not share one call type.
                // That case is mapped to enum value 0, so callers that must detect mixed
                // selections read the accessor directly, as EnableControls does.
                object val = Modules.CallTypeAccessor.Value;
                if (val == null)
                {
                    return 0;
                }
                else
                {
                    return (LabVIEWCallTypes)val;
                }
            }

        }
        //**********************************************************************
        // This property returns the Override Options value of the currently 
        // selected step(s).
        //**********************************************************************
        private LabVIEWModuleOverrideOptions ModuleOverrideOption
        {
            get
            {
                // Delegates to the module settings control. Outside dialog mode, this access can
                // also trigger lazy creation of the state.
                return LVModuleSettingsPanel.ModuleOverrideOption;
            }
        }

        /// <summary>
        /// When false, RefreshContents skips reloading the path controls and the build
        /// specification list. Only mProjectPathControl_AbsolutePathChanged clears it, and it
        /// restores it in a finally block.
        /// </summary>
        private bool mUpdatePathControls = true;
        /// <summary>
        /// Starts true so that buildSpecChanged and mProjectPathControl_AbsolutePathChanged ignore
        /// events raised during construction and Initialize. It stays true until the first
        /// RefreshContents finishes.
        /// </summary>
        private bool mRefreshingContents = true;

        #region Construction
        /// <summary>
        /// Builds the designer layout first so that mInitialSize records the designer size, 660 by
        /// 383.
        /// </summary>
        public LVModuleOverrideSettingsPanel()
        {
            this.InitializeComponent();
            mInitialSize = this.Size;
        }
        #endregion
        #region Public Properties

        public string HelpFilePath
        {
            get
            {
                return String.Empty;
            }
        }

        public int HelpID
        {
            get
            {
                return 10000;
            }
        }
        #endregion

        /// <summary>
        /// Configures the browse dialogs, images and translated texts. It binds the project paths,
        /// binary class path, build specification and checkbox to step properties, and wires the
        /// build specification commit handler. The override type of both binary path controls is
        /// set before base.Initialize runs; everything else is set after it.
        /// </summary>
        protected override void Initialize()
        {
            mOverrideBinaryVIPathControl.OverrideType = LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_Binary;
            mOverrideBinaryClassPathControl.OverrideType = LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_Binary;

            base.Initialize();

            // The express VI browse button is hidden, although the designer leaves it shown.
            mOverrideBinaryVIPathControl.HideExpressVIBrowseButton = true;

            // The designer's placeholder text is cleared because the button displays the build
            // icon assigned a few lines later.
            mBuildSpecificationButton.Text = String.Empty;

            // Both project path controls share this filter. It is built from the translated label
            // followed by the *.lvproj pattern.
            string projectFileFilter = String.Format("{0} (*.lvproj)|*.lvproj||", Translator.Translate("PROJECT_FILES_MSG", "FLEXG_ADAPTER"));

            // Binary PPL Project Path Control
            mOverrideBinaryProjectPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");
            mOverrideBinaryProjectPathControl.FileDialogOptions.Title = Translator.Translate("PROJECT_BROWSE_TITLE", "FLEXG_ADAPTER");
            mOverrideBinaryProjectPathControl.FileDialogOptions.DefaultExt = "lvproj";
            mOverrideBinaryProjectPathControl.FileDialogOptions.Filter = projectFileFilter;
            // Allows picking a project path that does not exist yet, for both project path
            // controls.
            mOverrideBinaryProjectPathControl.FileDialogOptions.FileMustExist = false;
       
            // Source PPL Project Path Control
            mOverrideProjectPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");
            mOverrideProjectPathControl.FileDialogOptions.Title = Translator.Translate("SOURCE_PROJECT_BROWSE_TITLE", "FLEXG_ADAPTER");
            mOverrideProjectPathControl.FileDialogOptions.DefaultExt = "lvproj";
            mOverrideProjectPathControl.FileDialogOptions.Filter = projectFileFilter;
            mOverrideProjectPathControl.FileDialogOptions.FileMustExist = false;
            
            // Build button
            mBuildSpecificationLabel.Text = Translator.Translate("BUILD_SPECIFICATION_NAME", "STEP_MODULE_LABVIEW_SETTINGS");
            mBuildSpecificationButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_build.ico"];
            mBuildSpecificationButton.ToolTipText = Translator.Translate("BUILD_PPL", "STEP_MODULE_LABVIEW_SETTINGS");
            mOverrideCodeModuleCheckbox.Text = Translator.Translate("ALLOW_USING_SOURCE", "STEP_MODULE_LABVIEW_SETTINGS");

            // Gives both binary path controls a reference back to this panel; the designer sets it
            // to null.
            mOverrideBinaryVIPathControl.StepSettingsPanel = this;
            mOverrideBinaryClassPathControl.StepSettingsPanel = this;

            // An empty VI info and an empty class path count as unspecified, so an empty override
            // shows the translated unspecified text instead of a blank.
            mOverrideBinaryVIPathControl.ComboBox.UnspecifiedValue = new LabVIEWVIInfo(String.Empty, 0, String.Empty, String.Empty);
            mOverrideBinaryClassPathControl.ComboBox.UnspecifiedValue = String.Empty;

            mOverrideBinaryVIPathControl.ComboBox.UnspecifiedValueText = Translator.Translate("EMPTY_OVERRIDE_PATH_UNSPECIFIED_VALUE_TEXT", "STEP_MODULE_LABVIEW_SETTINGS");
            mOverrideBinaryClassPathControl.ComboBox.UnspecifiedValueText = Translator.Translate("EMPTY_OVERRIDE_PATH_UNSPECIFIED_VALUE_TEXT", "STEP_MODULE_LABVIEW_SETTINGS");

            // Places panel-wide error icons at the top right of the hidden anchor label with no
            // padding. RefreshContents repeats this after each Clear.
            mOverrideSettingsErrorProvider.SetIconAlignment(mAnchorLabel, ErrorIconAlignment.TopRight);
            mOverrideSettingsErrorProvider.SetIconPadding(mAnchorLabel, 0);

            // Initial warning icon placement. RefreshContents later changes it to middle right
            // with padding -1.
            mOverrideSettingsWarningProvider.SetIconAlignment(mOverrideCodeModuleCheckbox, ErrorIconAlignment.TopRight);
            mOverrideSettingsWarningProvider.SetIconPadding(mOverrideCodeModuleCheckbox, 0);

            // Binds each control to its step property. The binary VI path control gets no
            // specifier here.
            mOverrideProjectPathControl.PropertySpecifier = LabVIEWModuleCollection.ProjectPathSpecifier;
            mOverrideBinaryProjectPathControl.PropertySpecifier = LabVIEWModuleCollection.OverrideBinaryProjectPathSpecifier;
            mOverrideBinaryClassPathControl.PropertySpecifier = LabVIEWModuleCollection.OverrideBinaryClassPathSpecifier;
            mBuildSpecificationComboBox.PropertySpecifier = LabVIEWModuleCollection.BuildSpecificationNameSpecifier;
            // An empty build specification name is the unspecified value and shows no placeholder
            // text.
            mBuildSpecificationComboBox.UnspecifiedValue = "";
            mBuildSpecificationComboBox.UnspecifiedValueText = "";

            // Binds the checkbox to the module override options through a specifier built for the
            // ProjectSessionOnly option.
            mOverrideCodeModuleCheckbox.PropertySpecifier = new LabVIEWModuleOverrideOptionsPropertySpecifier(LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_ProjectSessionOnly);


            // Wired here instead of in the designer. buildSpecChanged ignores commits that happen
            // while mRefreshingContents is set.
            mBuildSpecificationComboBox.CommittedValue += new EventHandler(buildSpecChanged);

            // These three path controls are made read-only here. EnableOrDisableAllControls and
            // EnableControls change ReadOnly only on the binary project path control, so these
            // three stay read-only.
            mOverrideProjectPathControl.ReadOnly = true;
            mOverrideBinaryVIPathControl.ReadOnly = true;
            mOverrideBinaryClassPathControl.ReadOnly = true;

        }

        /// <summary>
        /// On a user commit of a new build specification, drops the cached binary VI and class data
        /// and refreshes the panel. Commits that occur during RefreshContents are ignored.
        /// </summary>
        private void buildSpecChanged(object sender, EventArgs e)
        {
            if (!mRefreshingContents)
            {
                RefreshBinaryControls();
            }
        }
            
        //**********************************************************************
        // This implements the ISettingsPanel API for determining
        // the initial size of the panel.
        //**********************************************************************
        public System.Drawing.Size GetSettingsPanelSize()
        {
            // Returns the designer size, not the height computed later for the current call type.
            return mInitialSize;
        }

        //**********************************************************************
        // This implements the ISettingsPanel API for determining
        // the step properties of the panel.
        //**********************************************************************
        public override void RefreshAppearance()
        {
            // Refreshes the values of the bound controls first; base.RefreshAppearance and
            // EnableControls run afterwards. Only the binary path control for the current call
            // type is refreshed, and neither is refreshed for other call types or mixed
            // selections.
            mOverrideBinaryProjectPathControl.RefreshControlValue();
            mOverrideProjectPathControl.RefreshControlValue();
            mOverrideCodeModuleCheckbox.RefreshControlValue();
            mBuildSpecificationComboBox.RefreshControlValue();

            LabVIEWCallTypes callType = ModuleCallType;
            if (callType == LabVIEWCallTypes.LabVIEWCallType_VI)
            {
                mOverrideBinaryVIPathControl.RefreshControlValue();
            }
            else if (LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod == callType)
            {
                mOverrideBinaryClassPathControl.RefreshControlValue();
            }

            base.RefreshAppearance();

            // Runs last so that visibility, enabled state and size reflect the values just
            // refreshed.
            EnableControls(); // Adjust panel properties based on new state
        }
        //**********************************************************************
        // This implements the ISettingsPanel API for determining
        // the step properties of the panel.
        //**********************************************************************
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // Rebuilds the error and warning icons and, unless mUpdatePathControls is false,
            // reloads the path controls and the build specification list.
            try
            {
                // Blocks buildSpecChanged and mProjectPathControl_AbsolutePathChanged from
                // re-entering while the controls below are refreshed. The finally block clears it
                // again even if a step throws.
                mRefreshingContents = true;

                LabVIEWCallTypes callType = ModuleCallType;

                // Adjust panel properties based on new state
                EnableControls();

                // Refresh the error icons
                mOverrideSettingsErrorProvider.Clear();
                // After Clear, the anchor label's alignment and padding are set again to the same
                // values Initialize used.
                mOverrideSettingsErrorProvider.SetIconAlignment(mAnchorLabel, ErrorIconAlignment.TopRight);
                mOverrideSettingsErrorProvider.SetIconPadding(mAnchorLabel, 0);



                // The warning provider gets its icon here, on every refresh, and is then cleared.
                mOverrideSettingsWarningProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]);
                mOverrideSettingsWarningProvider.Clear();
                mOverrideSettingsWarningProvider.SetIconAlignment(mOverrideCodeModuleCheckbox, ErrorIconAlignment.MiddleRight);
                mOverrideSettingsWarningProvider.SetIconPadding(mOverrideCodeModuleCheckbox, -1);


                // Determine if the Adapter's OverrideModuleOptions should take priority over the step's value
                LabVIEWAdapter lvAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
                // Shows the warning only when the adapter has an override option set and the
                // step's option is None. For example, adapter ProjectSessionOnly with step None
                // shows the warning, while adapter None hides it. The adapter reference comes from
                // an as-cast, so an adapter that is missing or of another type would make this
                // line throw.
                if (lvAdapter.OverrideModuleOptions != LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_None &&
                    ModuleOverrideOption == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_None)
                {
                    mOverrideSettingsWarningProvider.SetError(mOverrideCodeModuleCheckbox, Translator.Translate("ALLOW_USING_SOURCE_ADAPTER_OVERRIDE", "STEP_MODULE_LABVIEW_SETTINGS"), true);
                }

                // Decode the errors to the appropriate controls
                if (mModuleOverrideSettingsPanelState != null)
                {
                    // The LVRTE and not-responding flags, and the validation message further
                    // below, all put their error on the anchor label.
                    if (mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound))
                    {
                        // Set the error icon for LVRTE missing
                        mOverrideSettingsErrorProvider.SetError(mAnchorLabel, LVModuleSettingsPanel.mLVRTENotAvailableErrorMessage, true);
                    }

                    if (mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding))
                    {
                        // Set the error icon that LabVIEW is not responding
                        mOverrideSettingsErrorProvider.SetError(mAnchorLabel, Translator.Translate("LV_SERVER_NOT_RESPONDING"), true);
                    }
                }

                // Display an error message on the LVRTE controls if the version property is invalid
                string validationError = String.Empty;
                // Validation runs on every refresh, whether or not the state object exists.
                if (!LVModuleSettingsPanel.ValidateOverrideSettings(-1, out validationError))
                {
                    mOverrideSettingsErrorProvider.SetError(mAnchorLabel, validationError, true);
                }

                // Skipped when refreshing after a source project path change, so the path controls
                // and build list are not reloaded in that case.
                if (mUpdatePathControls)
                {
                    // Initialize the path controls
                    mOverrideBinaryProjectPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                    // Each path control gets the sequence file being edited before refreshing its
                    // value.
                    mOverrideBinaryProjectPathControl.RefreshControlValue();

                    mOverrideProjectPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                    mOverrideProjectPathControl.RefreshControlValue();

                    mOverrideCodeModuleCheckbox.RefreshControlValue();
                    mBuildSpecificationComboBox.RefreshControlValue();

                    // Fills the build specification list only when exactly one step is selected;
                    // see PopulateBuildSpecificationNames.
                    PopulateBuildSpecificationNames();

                    if (callType == LabVIEWCallTypes.LabVIEWCallType_VI)
                    {
                        // Drops the cached absolute-path data before setting the sequence file and
                        // refreshing the value. Only the control matching the call type is
                        // reloaded.
                        mOverrideBinaryVIPathControl.ClearVIAbsolutePathCachedData();
                        mOverrideBinaryVIPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mOverrideBinaryVIPathControl.RefreshControlValue();
                    }
                    else if (LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod == callType)
                    {
                        mOverrideBinaryClassPathControl.ClearClassAbsolutePathCachedData();
                        mOverrideBinaryClassPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
                        mOverrideBinaryClassPathControl.RefreshControlValue();
                    }

                }
            }
            finally
            {
                // Cleared in finally so the event handlers work again even after an exception.
                mRefreshingContents = false;
            }
        }
        //**********************************************************************
        // This support method returns True if the override binary project path
        // of the selected step(s) differs between steps (no value) or is not
        // empty.
        //**********************************************************************
        private bool LVProjectSupportIsEnabled()
        {
            // Reads the binary override project path of the selection. A null value means the
            // selected steps differ. Examples: null gives true; an empty string gives false;
            // "a.lvproj" gives true.
            object overrideBinaryProjectPathValue = Modules.OverrideBinaryProjectPathAccessor.Value;
            string overrideBinaryProjectPath = overrideBinaryProjectPathValue != null ? overrideBinaryProjectPathValue.ToString() : String.Empty;
            return (overrideBinaryProjectPathValue == null ||
                    overrideBinaryProjectPath.Length > 0);
        }

        //**********************************************************************
        // This supports method updates the images displayed on the LabVIEW
        // VI browse button.  If lvproj support is enabled, a different image is
        // displayed indicating the behavior of the browse button will be different
        // than normal.
        //**********************************************************************
        private void UpdateVIBrowseButtonImage(LabViewPathControl viPathControl, bool projectSupportIsEnabled)
        {
            // Selects the project-browse image when project support is on, and the normal browse
            // image otherwise.
            if (projectSupportIsEnabled)
            {
                viPathControl.BrowseButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVProject.ico"];
            }
            else
            {
                viPathControl.BrowseButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
            }
        }

        //**********************************************************************
        // The LabVIEW Development System doesn't support static member VIs so
        // disable the browse button and set the MRU list box to read only if
        // LabVIEW Project support is not enabled.
        //**********************************************************************
        private void UpdateClassBrowseButtonImage(LabViewClassPathControl classPathControl, bool projectSupportIsEnabled)
        {
            // Passes the flag on unchanged to the class path control.
            if (projectSupportIsEnabled)
            {
                classPathControl.UpdateControlsForProjectSearch(true);
            }
            else
            {
                classPathControl.UpdateControlsForProjectSearch(false);
            }

        }

        //**********************************************************************
        // This support method adjusts the visible and enabled state of the
        // controls based on the currently selected module call type and overriden
        // ness.
        //**********************************************************************
        private void EnableControls()
        {
            // Both the mapped call type and the raw accessor value are read, because only the raw
            // value can show that the selection has mixed call types.
            LabVIEWCallTypes callType = ModuleCallType;
            object ModCallTypeValue = Modules.CallTypeAccessor.Value;

            // Controls are disabled when the selected steps have different call types. Otherwise
            // they are changed only for the VI and static class-method call types. Other call
            // types leave the panel as it is, without resizing.
            if (ModCallTypeValue == null)
            {
                // Mixed call types disable the controls here. The branch below may still run when
                // the mapped value 0 matches one of its call types; it then checks the raw value
                // again.
                EnableOrDisableAllControls(false);
            }

            // For other call types, visibility and size are left as they are and the state flags
            // are not recomputed.
            if (callType == LabVIEWCallTypes.LabVIEWCallType_VI ||
                callType == LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod)
            {
                switch (callType)
                {
                    case LabVIEWCallTypes.LabVIEWCallType_VI:
                        // Shows either the VI path panel or the class path panel. The build
                        // specification combo box is shown for both call types.
                        mBinaryClassControlPanel.Visible = false;
                        mBinaryVIPanel.Visible = true;
                        mBuildSpecificationComboBox.Visible = true;
                        break;
                    case LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod:
                        mBinaryClassControlPanel.Visible = true;
                        mBinaryVIPanel.Visible = false;
                        mBuildSpecificationComboBox.Visible = true;
                        break;
                    default:
                        break;
                }

                // If multiple modules of different call types are selected then none of the other
                // UI elements will match the selected call type so disable them all
                if (ModCallTypeValue == null)
                {
                    EnableOrDisableAllControls(false);
                }
                else
                {
                    // If any of the following flags are set, disable controls
                    if (LVModuleSettingsPanel.PanelState.Mask(StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotInUse |
                                            StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibrary |
                                            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
                                            StepLVModuleSettingsCtrl.StatusFlags.VIInClassInPackedLibrary) != 0)
                    {
                        EnableOrDisableAllControls(false);
                    }
                    else
                    {
                        // Otherwise, enable controls
                        EnableOrDisableAllControls();
                    }

                    if (mModuleOverrideSettingsPanelState != null)
                    {
                        // Calculate the required state
                        mModuleOverrideSettingsPanelState.UpdateState(false);

                        // Set the control state from the ready values
                        mOverrideCodeModuleCheckbox.RefreshControlAppearance();
                        mOverrideBinaryProjectPathControl.RefreshControlAppearance();
                        // Overrides the ReadOnly value just set by EnableOrDisableAllControls,
                        // using the extended state's flags.
                        mOverrideBinaryProjectPathControl.ReadOnly =
                            mModuleOverrideSettingsPanelState.Mask(StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                   StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                   StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                                   StepLVModuleSettingsCtrl.StatusFlags.ProjectNotInUse |
                                                   StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibrary |
                                                   StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
                                                   StepLVModuleSettingsCtrl.StatusFlags.VIInClassInPackedLibrary) != 0;

                        mOverrideProjectPathControl.RefreshControlAppearance();

                        // The VI path control receives the flags it needs and the current call
                        // type before its appearance is refreshed, so the refresh uses them.
                        mOverrideBinaryVIPathControl.MultipleDifferentCallTypesSelected = mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected);
                        mOverrideBinaryVIPathControl.LVServerAnEditor = !mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor);
                        mOverrideBinaryVIPathControl.LVProjectSupportEnabled = mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse);
                        mOverrideBinaryVIPathControl.CallType = callType;

                        mOverrideBinaryVIPathControl.RefreshControlAppearance();
                        UpdateVIBrowseButtonImage(mOverrideBinaryVIPathControl, mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse));

                        // The class path control receives the project flag before it refreshes;
                        // its browse controls are then updated for project search.
                        mOverrideBinaryClassPathControl.LVProjectSupportEnabled = mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse);                    
                        mOverrideBinaryClassPathControl.RefreshControlAppearance();
                        UpdateClassBrowseButtonImage(mOverrideBinaryClassPathControl,mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse));

                        mBuildSpecificationComboBox.RefreshControlAppearance();
                        // The combo box is enabled only when none of these flags is set. The build
                        // button additionally requires InvalidBuildSpec to be clear. For example,
                        // with no other flags set and an empty build specification text, the combo
                        // box is enabled and the button is disabled.
                        mBuildSpecificationComboBox.Enabled = (mModuleOverrideSettingsPanelState.Mask(StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                                                          StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                                                          StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                                                                                          StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
                                                                                                          StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath |
                                                                                                          StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound)
                                                                                                          == StepLVModuleSettingsCtrl.StatusFlags.StatusClear);

                        mBuildSpecificationButton.Enabled = (mModuleOverrideSettingsPanelState.Mask(StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound |
                                                                                                    StepLVModuleSettingsCtrl.StatusFlags.InvalidBuildSpec)
                                                                                                    == StepLVModuleSettingsCtrl.StatusFlags.StatusClear);


                        // Runs after the state update so the tooltips match the new flags.
                        UpdateToolTips();
                    }
                }

                // Runs for both supported call types, even when the controls were disabled above.
                UpdateModuleOverrideSettingsControlSize();
            }

        }

        //**********************************************************************
        // This support method updates the contents of the tooltips based on the
        // current panel state.
        //**********************************************************************
        private void UpdateToolTips()
        {
            // Picks the VI and class tooltip keys by whether a binary override project is in use.
            // Each tooltip is then computed by the module settings control from its key and the
            // flags relevant to that control.
            string VISwitchKey;
            string ClassKey;

            if (mModuleOverrideSettingsPanelState.GetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse))
            {
                VISwitchKey = "BROWSE_FOR_VI_IN_LABVIEW_PROJECT"; 
                ClassKey = "BROWSE_FOR_CLASS_IN_LABVIEW_PROJECT";
            }
            else
            {
                VISwitchKey = "BROWSE_FOR_VI";
                ClassKey = "BROWSE_FOR_CLASS";
            }

            mOverrideBinaryProjectPathControl.BrowseButtonToolTip = LVModuleSettingsPanel.CalculateTooltip("BROWSE_FOR_PROJECT", StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound);


            mOverrideBinaryClassPathControl.BrowseButtonToolTip = LVModuleSettingsPanel.CalculateTooltip(ClassKey, StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound);

            mOverrideBinaryVIPathControl.BrowseButtonToolTip = LVModuleSettingsPanel.CalculateTooltip(VISwitchKey, StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
                                                                     StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound);


            mOverrideProjectPathControl.BrowseButtonToolTip = LVModuleSettingsPanel.CalculateTooltip("BROWSE_FOR_PROJECT", StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
                                                                    StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound);


            // Clears the combo box tooltip first, so it is empty unless the list holds exactly one
            // entry marked invalid.
            mOverrideSettingsTooltip.SetToolTip(mBuildSpecificationComboBox, String.Empty);

            // The items are cast to TSComboBoxItem, the type PopulateBuildSpecificationNames adds.
            if (mBuildSpecificationComboBox.Items.Count == 1 &&
                ((TSComboBoxItem)mBuildSpecificationComboBox.Items[0]).IsInvalid)
            {
                mOverrideSettingsTooltip.SetToolTip(mBuildSpecificationComboBox, Translator.Translate("UNABLE_TO_VERIFY_BUILD_SPEC", "STEP_MODULE_LABVIEW_SETTINGS"));
            }
        }

        //**********************************************************************
        // This support method forces the dialog to auto size so all of the
        // controls in the group box are visible when the call type changes.
        //**********************************************************************
        private void UpdateModuleOverrideSettingsControlSize()
        {
            // Sets the group box heights from the visible rows plus 20, then derives the panel
            // height from them. With the designer heights for a VI call: lower = 49 + 20 + 50 =
            // 119; upper = 49 + 20 + 30 = 99; panel = 119 + 99 + 33 + 10 + 17 = 278.
            System.Drawing.Size lowerGroupBoxSize = mBinaryModuleSettingsGroup.Size;
            System.Drawing.Size upperGroupBoxSize = mSourceModuleSettingsGroupBox.Size;
            int heightAdjust = 20; // Force a little extra room in the window

            lowerGroupBoxSize.Height = mBinaryProjectControlPanel.Height + heightAdjust;
            upperGroupBoxSize.Height = mSourceProjectControlPanel.Height + heightAdjust;

            switch (ModuleCallType)
            {
                case LabVIEWCallTypes.LabVIEWCallType_VI:
                    lowerGroupBoxSize.Height += mBinaryVIPanel.Height;
                    upperGroupBoxSize.Height += mBuildSpecificationPanel.Height;
                    break;
                case LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod:
                    lowerGroupBoxSize.Height += mBinaryClassControlPanel.Height;
                    upperGroupBoxSize.Height += mBuildSpecificationPanel.Height;
                    break;
                // For other call types, each group box keeps only its project row plus 20, that is
                // 69 with the designer heights.
                default:
                    break;
            }

            mBinaryModuleSettingsGroup.Size = lowerGroupBoxSize;
            mSourceModuleSettingsGroupBox.Size = upperGroupBoxSize;

            //Add in the panel headers
            System.Drawing.Size FormSize = this.Size;
            FormSize.Height = lowerGroupBoxSize.Height + upperGroupBoxSize.Height + UpperGroupBoxGapPanel.Height + LowerGroupBoxGapPanel.Height + mOverrideCodeModuleCheckbox.Height;

            // Outside dialog mode, the host form is given the new size and asked to resize itself.
            if (!mIsDialogMode)
            {
                StepSettingsForm.SettingsPanelSize = FormSize;
                // Tell the Edit Method window that the Edit Method wants to be bigger. TS will notice that
                // the settings panel wants to be bigger when I call "SizeForm" and then TS will resize the Edit Method window.
                StepSettingsForm.SizeForm();
            }
            // The panel's own size is set in both modes.
            Size = FormSize;
        }
        //**********************************************************************
        // This support method enables or disables all the controls on the form.
        // This can be used by the adapter to avoid changing the step properties
        // when multiple different module call types are selected.
        //**********************************************************************
        private void EnableOrDisableAllControls(bool enable = true)
        {
            // Changes only these four controls. The source project, binary VI and binary class
            // path controls stay read-only.
            mOverrideCodeModuleCheckbox.Enabled = enable;
            mBuildSpecificationButton.Enabled = enable;
            mBuildSpecificationComboBox.ReadOnly = !enable;

            mOverrideBinaryProjectPathControl.ReadOnly = !enable;
        }

        //**********************************************************************
        // This support method populates the Build Specification combo box
        // with the contents of the PPLs BuildSpecificationNames list.
        //**********************************************************************
        private void PopulateBuildSpecificationNames()
        {
            LabVIEWModule lvModule;
            // With zero steps or more than one step selected, the module is null and the combo box
            // keeps whatever items it already had.
            if (SelectedSteps.Count == 1)
                lvModule = SelectedSteps[0].Module as LabVIEWModule;
            else
                lvModule = null;
            if (lvModule !=null)
            {

                string[] buildSpecificationNames;
                // The module returns the build specification names through the out parameter; each
                // name becomes both the item value and the display text.
                lvModule.GetBinaryBuildSpecifications(out buildSpecificationNames);

                System.Collections.ArrayList buildItems = new System.Collections.ArrayList();
                foreach (string buildSpecification in buildSpecificationNames)
                {
                    buildItems.Add(new TSComboBoxItem(buildSpecification, buildSpecification));
                }
                // The value is refreshed right after the item list is replaced, so the selection
                // matches the step property.
                mBuildSpecificationComboBox.Initialize(buildItems);
                mBuildSpecificationComboBox.RefreshControlValue();
            }
        }

        /// <summary>
        /// Every bound control is registered. The VI and class path controls are registered with
        /// conditions taken from the module settings control.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mOverrideCodeModuleCheckbox);
            RegisterControlForGotoLocation(mOverrideProjectPathControl);
            RegisterControlForGotoLocation(mBuildSpecificationComboBox);
            RegisterControlForGotoLocation(mOverrideBinaryProjectPathControl);
            RegisterControlForGotoLocation(mOverrideBinaryVIPathControl, LVModuleSettingsPanel.CanGotoVIPathControl);
            RegisterControlForGotoLocation(mOverrideBinaryClassPathControl, LVModuleSettingsPanel.CanGotoMemberNameComboBox);
        }
        //**********************************************************************
        // This support method populates the build spec names only if the
        // combobox control is on this window when it's dropped down.
        //**********************************************************************
        private void mBuildSpecificationComboBox_DropDown(object sender, EventArgs e)
        {
            // Reloads the list on every drop-down, so it reflects the module's current build
            // specifications.
            PopulateBuildSpecificationNames();
        }
        //**********************************************************************
        // This support method enables or disables controls on the settings panel
        // when the Allow Override checkbox value has changed.
        //**********************************************************************
        private void mOverrideCodeModuleCheckbox_CommittedValue(object sender, EventArgs e)
        {
            // Refreshes this panel, then the module settings control's appearance, so both reflect
            // the new option.
            RefreshContents();
            LVModuleSettingsPanel.RefreshAppearance();
        }

        //**********************************************************************
        // This support method refreshes the build specification and the panel
        // contents when the lvproj path is modified.
        //**********************************************************************
        private void mProjectPathControl_AbsolutePathChanged()
        {
            // Reacts only to path changes outside RefreshContents. mUpdatePathControls is cleared
            // so the refresh recomputes icons and state without reloading the path controls and
            // build list.
            if (!mRefreshingContents)
            {
                try
                {
                    mUpdatePathControls = false;
                    mBuildSpecificationComboBox.RefreshControlValue();
                    RefreshContents();
                }
                finally
                {
                    // Restored in finally, so later refreshes reload the path controls again.
                    mUpdatePathControls = true;
                }
            }
        }

        //**********************************************************************
        // This support method builds the source code module's corresponding binary
        // module by using the path of the source code module and parameters from
        // the binary module's fields.

        //**********************************************************************
        private void mBuildSpecificationButton_Click(object sender, EventArgs e)
        {
            BuildPPL();
        }

        /// <summary>
        /// Drops the cached VI and class data of both binary path controls, then refreshes the
        /// panel so it reads them again.
        /// </summary>
        private void RefreshBinaryControls()
        {
            mOverrideBinaryVIPathControl.ClearVICachedData();
            mOverrideBinaryClassPathControl.ClearClassCachedData();
            RefreshContents();
        }
        private void mOverrideBinaryProjectPathControl_CommittedValue(object sender, EventArgs e)
        {
            // Together with the call inside RefreshBinaryControls, this makes RefreshContents run
            // twice for one commit.
            RefreshBinaryControls();
            RefreshContents();
        }

        //**********************************************************************
        // This event handler builds the module and refreshes the UI with
        // the data read back from the module dll.
        //**********************************************************************
        private void BuildPPL()
        {
            // Builds through the module settings control and refreshes that control, then reloads
            // this panel's binary controls. If the build raises a COMException, the refreshes are
            // skipped and its message is shown on the anchor label.
            try
            {
                LVModuleSettingsPanel.BuildPPL();
                LVModuleSettingsPanel.RefreshContents(); // Will cause control values to refresh which will check file status.

                // Update binary VI/Class information
                RefreshBinaryControls();
            }
            catch (System.Runtime.InteropServices.COMException comErrorException)
            {
                mOverrideSettingsErrorProvider.SetError(mAnchorLabel, comErrorException.Message, false);
            }
        }
        /// <summary>
        /// A Press on the error provider icon runs the same build as the build button.
        /// </summary>
        private void mOverrideSettingsErrorProvider_Press(object sender, EventArgs e)
        {
            BuildPPL();
        }

        /// <summary>
        /// Disposes the components container, and with it the error providers and tooltip, before
        /// the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the nested layout and wires the handlers for the binary project commit, build
        /// button click, combo box drop-down, source project path change, checkbox commit and error
        /// icon press. Label texts set here are resource keys; Initialize replaces only some of
        /// them with translations.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVModuleOverrideSettingsPanel));
            this.mBinaryModuleSettingsPanel = new TSPanel();
            this.mBinaryClassControlPanel = new TSPanel();
            this.mBinaryClassPathLabel = new TSLabel();
            this.mOverrideBinaryClassPathControl = new LabViewClassPathControl();
            this.mBinaryVIPanel = new TSPanel();
            this.mBinaryVILabel = new TSLabel();
            this.mOverrideBinaryVIPathControl = new LabViewPathControl();
            this.mBinaryProjectControlPanel = new TSPanel();
            this.mOverrideBinaryProjectPathControl = new PathControl();
            this.mBinaryProjectLabel = new TSLabel();
            this.mBinaryProjectOptionalLabel = new TSLabel();
            this.mModuleSettingsGroupBox = new TSPanel();
            this.mBinaryModuleSettingsGroup = new TSGroupBox();
            this.LowerGroupBoxGapPanel = new TSPanel();
            this.mSourceModuleSettingsGroupBox = new TSGroupBox();
            this.mSourceModuleSettingsPanel = new TSPanel();
            this.mBuildSpecificationPanel = new TSPanel();
            this.mBuildSpecificationButton = new TSButton();
            this.mBuildSpecificationComboBox = new TSComboBox();
            this.mBuildSpecificationLabel = new TSLabel();
            this.mSourceProjectControlPanel = new TSPanel();
            this.mOverrideProjectPathControl = new PathControl();
            this.mSourceProjectPathLabel = new TSLabel();
            this.UpperGroupBoxGapPanel = new TSPanel();
            this.mOverrideCodeModuleCheckbox = new TSCheckBox();
            this.mAnchorLabel = new TSLabel();
            this.mDockingPanel = new TSPanel();
            this.mOverrideSettingsErrorProvider = new TSErrorProvider(this.components);
            this.mOverrideSettingsWarningProvider = new TSErrorProvider(this.components);
            this.mOverrideSettingsTooltip = new ToolTip(this.components);
            this.mBinaryModuleSettingsPanel.SuspendLayout();
            this.mBinaryClassControlPanel.SuspendLayout();
            this.mBinaryVIPanel.SuspendLayout();
            this.mBinaryProjectControlPanel.SuspendLayout();
            this.mModuleSettingsGroupBox.SuspendLayout();
            this.mBinaryModuleSettingsGroup.SuspendLayout();
            this.mSourceModuleSettingsGroupBox.SuspendLayout();
            this.mSourceModuleSettingsPanel.SuspendLayout();
            this.mBuildSpecificationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBuildSpecificationComboBox)).BeginInit();
            this.mSourceProjectControlPanel.SuspendLayout();
            this.UpperGroupBoxGapPanel.SuspendLayout();
            this.mDockingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBinaryModuleSettingsPanel
            // 
            this.mBinaryModuleSettingsPanel.Controls.Add(this.mBinaryClassControlPanel);
            this.mBinaryModuleSettingsPanel.Controls.Add(this.mBinaryVIPanel);
            this.mBinaryModuleSettingsPanel.Controls.Add(this.mBinaryProjectControlPanel);
            this.mBinaryModuleSettingsPanel.Dock = DockStyle.Fill;
            this.mBinaryModuleSettingsPanel.Location = new System.Drawing.Point(3, 15);
            this.mBinaryModuleSettingsPanel.Name = "mBinaryModuleSettingsPanel";
            this.mBinaryModuleSettingsPanel.Size = new System.Drawing.Size(634, 208);
            this.mBinaryModuleSettingsPanel.TabIndex = 3;
            // 
            // mBinaryClassControlPanel
            // 
            this.mBinaryClassControlPanel.Controls.Add(this.mBinaryClassPathLabel);
            this.mBinaryClassControlPanel.Controls.Add(this.mOverrideBinaryClassPathControl);
            this.mBinaryClassControlPanel.Dock = DockStyle.Top;
            this.mBinaryClassControlPanel.Location = new System.Drawing.Point(0, 99);
            this.mBinaryClassControlPanel.Name = "mBinaryClassControlPanel";
            this.mBinaryClassControlPanel.Size = new System.Drawing.Size(634, 49);
            this.mBinaryClassControlPanel.TabIndex = 2;
            // 
            // mBinaryClassPathLabel
            // 
            this.mBinaryClassPathLabel.Location = new System.Drawing.Point(3, 3);
            this.mBinaryClassPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mBinaryClassPathLabel.Name = "mBinaryClassPathLabel";
            this.mBinaryClassPathLabel.Size = new System.Drawing.Size(76, 13);
            this.mBinaryClassPathLabel.TabIndex = 1;
            this.mBinaryClassPathLabel.Text = "CLASS_PATH";
            // 
            // mOverrideBinaryClassPathControl
            // 
            this.mOverrideBinaryClassPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mOverrideBinaryClassPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mOverrideBinaryClassPathControl.BrowseButtonImage = null;
            this.mOverrideBinaryClassPathControl.CommandDescription = "CHANGE_BINARY_MODULE_CLASS_PATH";
            this.mOverrideBinaryClassPathControl.EnableErrorProvider = true;
            this.mOverrideBinaryClassPathControl.HighlightNonDefaultValues = false;
            this.mOverrideBinaryClassPathControl.Location = new System.Drawing.Point(124, 3);
            this.mOverrideBinaryClassPathControl.LVProjectSupportEnabled = false;
            this.mOverrideBinaryClassPathControl.MRULookupString = "_FlexGAdp_ClassMRUList";
            this.mOverrideBinaryClassPathControl.Name = "mOverrideBinaryClassPathControl";
            this.mOverrideBinaryClassPathControl.RelativePath = "";
            this.mOverrideBinaryClassPathControl.Size = new System.Drawing.Size(508, 44);
            this.mOverrideBinaryClassPathControl.StepSettingsPanel = null;
            this.mOverrideBinaryClassPathControl.TabIndex = 0;
            this.mOverrideBinaryClassPathControl.UseAbsolutePath = false;
            this.mOverrideBinaryClassPathControl.UseProcessModelMRUList = false;
            // 
            // mBinaryVIPanel
            // 
            this.mBinaryVIPanel.Controls.Add(this.mBinaryVILabel);
            this.mBinaryVIPanel.Controls.Add(this.mOverrideBinaryVIPathControl);
            this.mBinaryVIPanel.Dock = DockStyle.Top;
            this.mBinaryVIPanel.Location = new System.Drawing.Point(0, 49);
            this.mBinaryVIPanel.Name = "mBinaryVIPanel";
            this.mBinaryVIPanel.Size = new System.Drawing.Size(634, 50);
            this.mBinaryVIPanel.TabIndex = 1;
            // 
            // mBinaryVILabel
            // 
            this.mBinaryVILabel.Location = new System.Drawing.Point(3, 3);
            this.mBinaryVILabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mBinaryVILabel.Name = "mBinaryVILabel";
            this.mBinaryVILabel.Size = new System.Drawing.Size(52, 13);
            this.mBinaryVILabel.TabIndex = 1;
            this.mBinaryVILabel.Text = "VI_PATH";
            // 
            // mOverrideBinaryVIPathControl
            // 
            this.mOverrideBinaryVIPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mOverrideBinaryVIPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mOverrideBinaryVIPathControl.BrowseButtonImage = null;
            this.mOverrideBinaryVIPathControl.CallType = LabVIEWCallTypes.LabVIEWCallType_VI;
            this.mOverrideBinaryVIPathControl.CommandDescription = "CHANGE_BINARY_MODULE_PATH";
            this.mOverrideBinaryVIPathControl.EnableErrorProvider = true;
            this.mOverrideBinaryVIPathControl.ExpressVIButtonImage = ((System.Drawing.Image)(resources.GetObject("mOverrideBinaryVIPathControl.ExpressVIButtonImage")));
            this.mOverrideBinaryVIPathControl.HideExpressVIBrowseButton = false;
            this.mOverrideBinaryVIPathControl.HighlightNonDefaultValues = false;
            this.mOverrideBinaryVIPathControl.IsDialogMode = false;
            this.mOverrideBinaryVIPathControl.Location = new System.Drawing.Point(124, 3);
            this.mOverrideBinaryVIPathControl.MRULookupString = "_FlexGAdp_VIMRUList";
            this.mOverrideBinaryVIPathControl.Name = "mOverrideBinaryVIPathControl";
            this.mOverrideBinaryVIPathControl.RelativePath = "";
            this.mOverrideBinaryVIPathControl.Size = new System.Drawing.Size(535, 46);
            this.mOverrideBinaryVIPathControl.StepSettingsPanel = null;
            this.mOverrideBinaryVIPathControl.TabIndex = 0;
            this.mOverrideBinaryVIPathControl.UseAbsolutePath = false;
            this.mOverrideBinaryVIPathControl.UseProcessModelMRUList = false;
            // 
            // mBinaryProjectControlPanel
            // 
            this.mBinaryProjectControlPanel.Controls.Add(this.mOverrideBinaryProjectPathControl);
            this.mBinaryProjectControlPanel.Controls.Add(this.mBinaryProjectLabel);
            this.mBinaryProjectControlPanel.Controls.Add(this.mBinaryProjectOptionalLabel);
            this.mBinaryProjectControlPanel.Dock = DockStyle.Top;
            this.mBinaryProjectControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mBinaryProjectControlPanel.Name = "mBinaryProjectControlPanel";
            this.mBinaryProjectControlPanel.Padding = new Padding(0, 1, 0, 0);
            this.mBinaryProjectControlPanel.Size = new System.Drawing.Size(634, 49);
            this.mBinaryProjectControlPanel.TabIndex = 0;
            // 
            // mOverrideBinaryProjectPathControl
            // 
            this.mOverrideBinaryProjectPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mOverrideBinaryProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mOverrideBinaryProjectPathControl.CommandDescription = "CHANGE_BINARY_MODULE_PROJECT_PATH";
            this.mOverrideBinaryProjectPathControl.EnableErrorProvider = true;
            this.mOverrideBinaryProjectPathControl.HighlightNonDefaultValues = false;
            this.mOverrideBinaryProjectPathControl.Location = new System.Drawing.Point(124, 3);
            this.mOverrideBinaryProjectPathControl.MRULookupString = "_FlexGAdp_ProjectMRUList";
            this.mOverrideBinaryProjectPathControl.Name = "mOverrideBinaryProjectPathControl";
            this.mOverrideBinaryProjectPathControl.RelativePath = "";
            this.mOverrideBinaryProjectPathControl.Size = new System.Drawing.Size(508, 45);
            this.mOverrideBinaryProjectPathControl.TabIndex = 0;
            this.mOverrideBinaryProjectPathControl.UseAbsolutePath = false;
            this.mOverrideBinaryProjectPathControl.UseProcessModelMRUList = false;
            this.mOverrideBinaryProjectPathControl.CommittedValue += new EventHandler(this.mOverrideBinaryProjectPathControl_CommittedValue);
            // 
            // mBinaryProjectLabel
            // 
            this.mBinaryProjectLabel.Location = new System.Drawing.Point(3, 3);
            this.mBinaryProjectLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mBinaryProjectLabel.Name = "mBinaryProjectLabel";
            this.mBinaryProjectLabel.Size = new System.Drawing.Size(91, 13);
            this.mBinaryProjectLabel.TabIndex = 1;
            this.mBinaryProjectLabel.Text = "PROJECT_PATH";
            // 
            // mBinaryProjectOptionalLabel
            // 
            this.mBinaryProjectOptionalLabel.Location = new System.Drawing.Point(3, 25);
            this.mBinaryProjectOptionalLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mBinaryProjectOptionalLabel.Name = "mBinaryProjectOptionalLabel";
            this.mBinaryProjectOptionalLabel.Size = new System.Drawing.Size(61, 13);
            this.mBinaryProjectOptionalLabel.TabIndex = 1;
            this.mBinaryProjectOptionalLabel.Text = "OPTIONAL";
            // 
            // mModuleSettingsGroupBox
            // 
            this.mModuleSettingsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mModuleSettingsGroupBox.Controls.Add(this.mBinaryModuleSettingsGroup);
            this.mModuleSettingsGroupBox.Controls.Add(this.LowerGroupBoxGapPanel);
            this.mModuleSettingsGroupBox.Controls.Add(this.mSourceModuleSettingsGroupBox);
            this.mModuleSettingsGroupBox.Controls.Add(this.UpperGroupBoxGapPanel);
            this.mModuleSettingsGroupBox.Location = new System.Drawing.Point(10, 3);
            this.mModuleSettingsGroupBox.Margin = new Padding(10, 3, 10, 3);
            this.mModuleSettingsGroupBox.Name = "mModuleSettingsGroupBox";
            this.mModuleSettingsGroupBox.Size = new System.Drawing.Size(640, 377);
            this.mModuleSettingsGroupBox.TabIndex = 4;
            // 
            // mBinaryModuleSettingsGroup
            // 
            this.mBinaryModuleSettingsGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mBinaryModuleSettingsGroup.Controls.Add(this.mBinaryModuleSettingsPanel);
            this.mBinaryModuleSettingsGroup.Location = new System.Drawing.Point(0, 145);
            this.mBinaryModuleSettingsGroup.Name = "mBinaryModuleSettingsGroup";
            this.mBinaryModuleSettingsGroup.Size = new System.Drawing.Size(640, 229);
            this.mBinaryModuleSettingsGroup.TabIndex = 2;
            this.mBinaryModuleSettingsGroup.TabStop = false;
            this.mBinaryModuleSettingsGroup.Text = "BINARY_MODULE_SETTINGS";
            // 
            // LowerGroupBoxGapPanel
            // 
            this.LowerGroupBoxGapPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LowerGroupBoxGapPanel.Location = new System.Drawing.Point(2, 147);
            this.LowerGroupBoxGapPanel.Name = "LowerGroupBoxGapPanel";
            this.LowerGroupBoxGapPanel.Size = new System.Drawing.Size(640, 10);
            this.LowerGroupBoxGapPanel.TabIndex = 4;
            // 
            // mSourceModuleSettingsGroupBox
            // 
            this.mSourceModuleSettingsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mSourceModuleSettingsGroupBox.Controls.Add(this.mSourceModuleSettingsPanel);
            this.mSourceModuleSettingsGroupBox.Location = new System.Drawing.Point(0, 33);
            this.mSourceModuleSettingsGroupBox.Name = "mSourceModuleSettingsGroupBox";
            this.mSourceModuleSettingsGroupBox.Size = new System.Drawing.Size(640, 108);
            this.mSourceModuleSettingsGroupBox.TabIndex = 1;
            this.mSourceModuleSettingsGroupBox.TabStop = false;
            this.mSourceModuleSettingsGroupBox.Text = "SOURCE_MODULE_SETTINGS";
            // 
            // mSourceModuleSettingsPanel
            // 
            this.mSourceModuleSettingsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mSourceModuleSettingsPanel.Controls.Add(this.mBuildSpecificationPanel);
            this.mSourceModuleSettingsPanel.Controls.Add(this.mSourceProjectControlPanel);
            this.mSourceModuleSettingsPanel.Location = new System.Drawing.Point(3, 15);
            this.mSourceModuleSettingsPanel.Name = "mSourceModuleSettingsPanel";
            this.mSourceModuleSettingsPanel.Size = new System.Drawing.Size(634, 89);
            this.mSourceModuleSettingsPanel.TabIndex = 3;
            // 
            // mBuildSpecificationPanel
            // 
            this.mBuildSpecificationPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mBuildSpecificationPanel.Controls.Add(this.mBuildSpecificationButton);
            this.mBuildSpecificationPanel.Controls.Add(this.mBuildSpecificationComboBox);
            this.mBuildSpecificationPanel.Controls.Add(this.mBuildSpecificationLabel);
            this.mBuildSpecificationPanel.Location = new System.Drawing.Point(0, 49);
            this.mBuildSpecificationPanel.Name = "mBuildSpecificationPanel";
            this.mBuildSpecificationPanel.Size = new System.Drawing.Size(634, 30);
            this.mBuildSpecificationPanel.TabIndex = 4;
            // 
            // mBuildSpecificationButton
            // 
            this.mBuildSpecificationButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mBuildSpecificationButton.FlatStyle = FlatStyle.Flat;
            this.mBuildSpecificationButton.Location = new System.Drawing.Point(609, 3);
            this.mBuildSpecificationButton.Name = "mBuildSpecificationButton";
            this.mBuildSpecificationButton.Size = new System.Drawing.Size(23, 23);
            this.mBuildSpecificationButton.TabIndex = 2;
            this.mBuildSpecificationButton.Text = "B";
            this.mBuildSpecificationButton.UseVisualStyleBackColor = true;
            this.mBuildSpecificationButton.Click += new EventHandler(this.mBuildSpecificationButton_Click);
            // 
            // mBuildSpecificationComboBox
            // 
            this.mBuildSpecificationComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mBuildSpecificationComboBox.CommandDescription = "CHANGE_BUILD_SPECIFICATION_NAME";
            this.mBuildSpecificationComboBox.HighlightNonDefaultValues = false;
            this.mBuildSpecificationComboBox.Location = new System.Drawing.Point(124, 5);
            this.mBuildSpecificationComboBox.Name = "mBuildSpecificationComboBox";
            this.mBuildSpecificationComboBox.OcxState = ((AxHost.State)(resources.GetObject("mBuildSpecificationComboBox.OcxState")));
            this.mBuildSpecificationComboBox.Size = new System.Drawing.Size(481, 19);
            this.mBuildSpecificationComboBox.TabIndex = 1;
            this.mBuildSpecificationComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.mBuildSpecificationComboBox.DropDown += new EventHandler(this.mBuildSpecificationComboBox_DropDown);
            // 
            // mBuildSpecificationLabel
            // 
            this.mBuildSpecificationLabel.Location = new System.Drawing.Point(3, 8);
            this.mBuildSpecificationLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mBuildSpecificationLabel.Name = "mBuildSpecificationLabel";
            this.mBuildSpecificationLabel.Size = new System.Drawing.Size(162, 13);
            this.mBuildSpecificationLabel.TabIndex = 0;
            this.mBuildSpecificationLabel.Text = "BUILD_SPECIFICATION_NAME";
            // 
            // mSourceProjectControlPanel
            // 
            this.mSourceProjectControlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mSourceProjectControlPanel.Controls.Add(this.mOverrideProjectPathControl);
            this.mSourceProjectControlPanel.Controls.Add(this.mSourceProjectPathLabel);
            this.mSourceProjectControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mSourceProjectControlPanel.Name = "mSourceProjectControlPanel";
            this.mSourceProjectControlPanel.Padding = new Padding(0, 1, 0, 0);
            this.mSourceProjectControlPanel.Size = new System.Drawing.Size(634, 49);
            this.mSourceProjectControlPanel.TabIndex = 0;
            // 
            // mOverrideProjectPathControl
            // 
            this.mOverrideProjectPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mOverrideProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mOverrideProjectPathControl.CommandDescription = "CHANGE_SOURCE_MODULE_PROJECT_PATH";
            this.mOverrideProjectPathControl.EnableErrorProvider = true;
            this.mOverrideProjectPathControl.HighlightNonDefaultValues = false;
            this.mOverrideProjectPathControl.Location = new System.Drawing.Point(124, 0);
            this.mOverrideProjectPathControl.MRULookupString = "_FlexGAdp_ProjectMRUList";
            this.mOverrideProjectPathControl.Name = "mOverrideProjectPathControl";
            this.mOverrideProjectPathControl.RelativePath = "";
            this.mOverrideProjectPathControl.Size = new System.Drawing.Size(508, 49);
            this.mOverrideProjectPathControl.TabIndex = 1;
            this.mOverrideProjectPathControl.UseAbsolutePath = false;
            this.mOverrideProjectPathControl.UseProcessModelMRUList = false;
            this.mOverrideProjectPathControl.AbsolutePathChanged += new PathControl.AbsolutePathChangedDelegate(this.mProjectPathControl_AbsolutePathChanged);
            // 
            // mSourceProjectPathLabel
            // 
            this.mSourceProjectPathLabel.Location = new System.Drawing.Point(3, 3);
            this.mSourceProjectPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mSourceProjectPathLabel.Name = "mSourceProjectPathLabel";
            this.mSourceProjectPathLabel.Size = new System.Drawing.Size(142, 13);
            this.mSourceProjectPathLabel.TabIndex = 0;
            this.mSourceProjectPathLabel.Text = "SOURCE_PROJECT_PATH";
            // 
            // UpperGroupBoxGapPanel
            // 
            this.UpperGroupBoxGapPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.UpperGroupBoxGapPanel.Controls.Add(this.mOverrideCodeModuleCheckbox);
            this.UpperGroupBoxGapPanel.Controls.Add(this.mAnchorLabel);
            this.UpperGroupBoxGapPanel.Location = new System.Drawing.Point(0, 0);
            this.UpperGroupBoxGapPanel.Name = "UpperGroupBoxGapPanel";
            this.UpperGroupBoxGapPanel.Size = new System.Drawing.Size(640, 33);
            this.UpperGroupBoxGapPanel.TabIndex = 3;
            // 
            // mOverrideCodeModuleCheckbox
            // 
            this.mOverrideCodeModuleCheckbox.CommandDescription = "CHANGE_OVERRIDE_MODULE";
            this.mOverrideCodeModuleCheckbox.HighlightNonDefaultValues = false;
            this.mOverrideCodeModuleCheckbox.Location = new System.Drawing.Point(2, 7);
            this.mOverrideCodeModuleCheckbox.Margin = new Padding(10, 3, 3, 3);
            this.mOverrideCodeModuleCheckbox.Name = "mOverrideCodeModuleCheckbox";
            this.mOverrideCodeModuleCheckbox.Size = new System.Drawing.Size(155, 17);
            this.mOverrideCodeModuleCheckbox.TabIndex = 0;
            this.mOverrideCodeModuleCheckbox.Text = "ALLOW_USING_SOURCE";
            this.mOverrideCodeModuleCheckbox.UseVisualStyleBackColor = false;
            this.mOverrideCodeModuleCheckbox.CommittedValue += new EventHandler(this.mOverrideCodeModuleCheckbox_CommittedValue);
            // 
            // mAnchorLabel
            // 
            this.mAnchorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mAnchorLabel.Location = new System.Drawing.Point(598, 5);
            this.mAnchorLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mAnchorLabel.Name = "mAnchorLabel";
            this.mAnchorLabel.Size = new System.Drawing.Size(14, 13);
            this.mAnchorLabel.TabIndex = 2;
            this.mAnchorLabel.Text = "A";
            this.mAnchorLabel.Visible = false;
            // 
            // mDockingPanel
            // 
            this.mDockingPanel.Controls.Add(this.mModuleSettingsGroupBox);
            this.mDockingPanel.Dock = DockStyle.Fill;
            this.mDockingPanel.Location = new System.Drawing.Point(0, 0);
            this.mDockingPanel.Name = "mDockingPanel";
            this.mDockingPanel.Size = new System.Drawing.Size(660, 383);
            this.mDockingPanel.TabIndex = 5;
            // 
            // mOverrideSettingsErrorProvider
            // 
            this.mOverrideSettingsErrorProvider.BlinkingRate = 250;
            this.mOverrideSettingsErrorProvider.ControlName = null;
            this.mOverrideSettingsErrorProvider.Press += new EventHandler(this.mOverrideSettingsErrorProvider_Press);
            // 
            // mOverrideSettingsWarningProvider
            // 
            this.mOverrideSettingsWarningProvider.BlinkingRate = 250;
            this.mOverrideSettingsWarningProvider.ControlName = null;
            // 
            // LVModuleOverrideSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mDockingPanel);
            this.Name = "LVModuleOverrideSettingsPanel";
            this.Size = new System.Drawing.Size(660, 383);
            this.mBinaryModuleSettingsPanel.ResumeLayout(false);
            this.mBinaryClassControlPanel.ResumeLayout(false);
            this.mBinaryClassControlPanel.PerformLayout();
            this.mBinaryVIPanel.ResumeLayout(false);
            this.mBinaryVIPanel.PerformLayout();
            this.mBinaryProjectControlPanel.ResumeLayout(false);
            this.mBinaryProjectControlPanel.PerformLayout();
            this.mModuleSettingsGroupBox.ResumeLayout(false);
            this.mBinaryModuleSettingsGroup.ResumeLayout(false);
            this.mSourceModuleSettingsGroupBox.ResumeLayout(false);
            this.mSourceModuleSettingsPanel.ResumeLayout(false);
            this.mBuildSpecificationPanel.ResumeLayout(false);
            this.mBuildSpecificationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBuildSpecificationComboBox)).EndInit();
            this.mSourceProjectControlPanel.ResumeLayout(false);
            this.mSourceProjectControlPanel.PerformLayout();
            this.UpperGroupBoxGapPanel.ResumeLayout(false);
            this.UpperGroupBoxGapPanel.PerformLayout();
            this.mDockingPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Extends the base panel state with override flags computed from this panel's controls.
        /// The nested class can read this panel's private members, which it does through the stored
        /// reference.
        /// </summary>
        internal class LVPanelStateExtended : StepLVModuleSettingsCtrl.LVPanelState
        {
            private readonly LVModuleOverrideSettingsPanel mModuleSettingsPanel;

            /// <summary>
            /// The base state receives the module settings control. The panel reference is kept for
            /// reading Modules and the private controls.
            /// </summary>
            internal LVPanelStateExtended(StepLVModuleSettingsCtrl panel, LVModuleOverrideSettingsPanel moduleSettingsPanel) : base(panel) { mModuleSettingsPanel = moduleSettingsPanel; }

            public override void UpdateState(bool useCachedLabVIEWFeatureSupportValue)
            {
                // Base flags are computed first; the override flags below are then set on top of
                // them.
                base.UpdateState(useCachedLabVIEWFeatureSupportValue);

                LabVIEWModuleCollection modules = mModuleSettingsPanel.Modules;
                // The call type and the selected steps come from the base class's panel field,
                // while the modules come from this panel.
                LabVIEWCallTypes callType = mPanel.ModuleCallType;
                StepCollection steps = mPanel.SelectedSteps;

                // OverrideProjectInUse and BinaryOverrideProjectInUse both come from
                // LVProjectSupportIsEnabled, which reads the binary override project path.
                bool lvProjectSupportIsEnabled = mModuleSettingsPanel.LVProjectSupportIsEnabled();
                SetState(StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectInUse, lvProjectSupportIsEnabled);

                // InvalidOverrideProjectPath is set whenever the source project control lacks a
                // valid absolute path. OverrideProjectNotFound also requires project support.
                // Example: empty binary path and invalid source path set Invalid but not NotFound.
                bool lvValidProjectPathSpecified = mModuleSettingsPanel.mOverrideProjectPathControl.ContainsValidAbsolutePath;
                SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath, !lvValidProjectPathSpecified);
                SetState(StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound, lvProjectSupportIsEnabled && !lvValidProjectPathSpecified);

                bool binaryOverrideProjectSupportisEnabled = mModuleSettingsPanel.LVProjectSupportIsEnabled();
                SetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectInUse, binaryOverrideProjectSupportisEnabled);

                // Same pattern for the binary project path: Invalid depends on the control's path
                // alone, and NotFound also needs project support.
                bool lvBinaryValidProjectPathSpecified = mModuleSettingsPanel.mOverrideBinaryProjectPathControl.ContainsValidAbsolutePath;
                SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidBinaryOverrideProjectPath, !lvBinaryValidProjectPathSpecified);
                SetState(StepLVModuleSettingsCtrl.StatusFlags.BinaryOverrideProjectNotFound, binaryOverrideProjectSupportisEnabled && !lvBinaryValidProjectPathSpecified);

                // Example: two VI steps set MultipleOverrideVIPathSelected even when both paths
                // are equal. Two static class method steps set the class flag, and set the VI flag
                // only when their call names differ (null accessor value).
                bool multiStepsSelected = steps.Count > 1;
                bool multipleOverrideVIPathSelected = (callType == LabVIEWCallTypes.LabVIEWCallType_VI && multiStepsSelected)
                                                      ||
                                                      (callType == LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod && multiStepsSelected && modules.CallNameAccessor.Value == null);
                SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideVIPathSelected, multipleOverrideVIPathSelected);

                bool multipleOverrideClassPathSelected = callType == LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod && multiStepsSelected;
                SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideClassPathSelected, multipleOverrideClassPathSelected);

                // Any selection of two or more steps sets this flag, whatever the paths are.
                bool multipleOverrideProjectPathSelected = multiStepsSelected;
                SetState(StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideProjectPathSelected, multipleOverrideProjectPathSelected);

                // An empty combo box text marks the build specification invalid, which disables
                // the build button in EnableControls.
                bool invalidBuildSpecification = mModuleSettingsPanel.mBuildSpecificationComboBox.Text.Length == 0;
                SetState(StepLVModuleSettingsCtrl.StatusFlags.InvalidBuildSpec, invalidBuildSpecification);
            }
        }
    }
}
