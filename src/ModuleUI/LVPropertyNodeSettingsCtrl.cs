/*
 * Step settings control for choosing a node library, then either a node class from a combo box or
 * a class file path, and building an ordered list of up to 24 properties, each with an in/out
 * direction. On Load, LoadSettings copies the first selected step's module values into the mStored
 * fields. RestoreDialogState then rebuilds the library, class and property lists through the
 * adapter wrapper and maps those stored values back onto the controls, flagging anything it cannot
 * match. Every add, remove, move and direction change edits mSelectedPropertiesList and then
 * redraws the panel from it. GetSettings runs CacheSettings to pull control values back into the
 * mStored fields and returns them, with the property list flattened into parallel arrays. One
 * error slot on the library combo box holds only the first error, tagged with a category so that
 * later successful steps clear only errors of their own kind.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.Controls;
using DragonNet;
using System.Linq;
using TSUtils = NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class LVPropertyNodeSettingsCtrl : StepModuleSettingsCtrlBase
    {
        #region Private constants

        /// <summary>
        /// Library name compared case-insensitively in CreateNodeLibraryDefinitions. The matching
        /// library's UserKey becomes mKeyForClassSelect, and choosing that library switches the
        /// dialog from node-class selection to class-path selection.
        /// </summary>
        private const string CLASS_IDENTIFIER = "LabVIEW Class";
        #endregion

        #region Private data

        /// <summary>
        /// Values copied from the step module by LoadSettings and overwritten from the controls by
        /// CacheSettings. RestoreDialogState reads them to set up the controls, and GetSettings
        /// returns them to the caller.
        /// </summary>
        private bool mStoredIgnoreInternalErrors;       
        private bool mStoredUseDataValueReference;
        private string mStoredLVProjectPath = "";
        private string mStoredLVClassPath = "";

        /// <summary>
        /// Parallel arrays indexed alike: entry i of the names, unique IDs, long names and
        /// directions describes the same saved property. They stay null when the module has no node
        /// properties, and RestoreProperties then restores nothing.
        /// </summary>
        private string[] mStoredSelectedPropertyDataNames;
        private string[] mStoredSelectedPropertyUniqueIDs;
        private string[] mStoredSelectedPropertyLongNames;
        private PropertyNodeDirections[] mStoredPropertyDirections;
        /// <summary>
        /// Wrapper around the first selected step's module, set by LoadSettings. UpdateEnableState,
        /// CheckProjectPath and the edit, create and select handlers dereference it, so
        /// LoadSettings must run before any of them.
        /// </summary>
        private LVModulePropertyNodeWrapper mStoredModule = null;

        /// <summary>
        /// Working, ordered selection shown in mSelectedPropertyDisplay, where index i here is row
        /// i of the panel. Every edit to it is followed by UpdateSelectedPropertiesDisplay so the
        /// panel does not show stale rows.
        /// </summary>
        private List<SelectedPropertyItem> mSelectedPropertiesList = new List<SelectedPropertyItem>();
        /// <summary>
        /// Column names passed to the panel's Columns.Add in InitializeDragonControl.
        /// </summary>
        private const string cPropertyColumnName = "DIRECTION";
        private const string cDirectionColumnName = "DIRECTION";

        private string mStoredLibraryName = "";
        private string mStoredLibraryGenericTypeName = "";
        private string mStoredClassDataName = "";
        /// <summary>
        /// UserKey of the library named CLASS_IDENTIFIER, or empty if the adapter reports none. It
        /// is compared with the library combo box text and with the modules' stored library name to
        /// decide whether class mode applies.
        /// </summary>
        private string mKeyForClassSelect = "";
        /// <summary>
        /// True while the chosen library is the class library. It decides which of the two class
        /// panels is visible, how CreatePropertyDictionary queries properties, and which values
        /// CacheSettings saves.
        /// </summary>
        private bool mEnableClassControls;

        private string mStoredNewGVIName = "";

        /// <summary>
        /// False when the edit manager is read-only or when listing node libraries threw. It gates
        /// every editing control, the OK button, and DoSelectProperties.
        /// </summary>
        private bool mControlEnable = true;
        private LVAdapterPropertyNodeWrapper mLVAdapter;

        /// <summary>
        /// Filled as out parameters by GetPropertiesForLabVIEWClass; in class mode CacheSettings
        /// saves mClassDataName as the stored class data name.
        /// </summary>
        private string mClassLongName = "";
        private string mClassDataName = "";

        /// <summary>
        /// Both lists are sorted by UserKey and the combo boxes are filled from them in that order.
        /// Combo index i therefore maps to entry i, which CurrentNodeLibrary, CacheSettings and
        /// UpdateControlsForNodeTypeChange rely on.
        /// </summary>
        private List<NodeLibraryDefinition> mNodeLibraryTypes = new List<NodeLibraryDefinition>();
        private List<NodeClassDefinition> mNodeClassTypes = new List<NodeClassDefinition>();
        /// <summary>
        /// Property whose description is currently shown, or null when none; the help button treats
        /// null as no property to look up.
        /// </summary>
        private PropertyDefinition mPropertyHelpKey = null;
        private string mPropertyHelpLabelBase = "";
        /// <summary>
        /// Properties of the current class keyed by TestStandKey, where the first property seen for
        /// a key wins. It is null until CreatePropertyDictionary first runs and is replaced by a
        /// new dictionary on every query.
        /// </summary>
        private Dictionary<string, PropertyDefinition> mAvailableProperties = null;

        /// <summary>
        /// Upper bound on mSelectedPropertiesList. AddPropertyToSelectedAt refuses additions beyond
        /// it, and UpdateListSelectionControls disables the add buttons once the list reaches it.
        /// </summary>
        private const int cMaxSelectedProperties = 24;

        /// <summary>
        /// Supplied by SetDialogControls. UpdateEnableState writes mOKButton's Enabled and Visible,
        /// so SetDialogControls must be called before RestoreDialogState runs on Load.
        /// </summary>
        private Button mOKButton;
        private Button mCancelButton;

        /// <summary>
        /// Set by SetGotoLocationInfo and used once by GotoLocation. mSelectionLength starts at -1,
        /// and an empty lookup string means no jump is pending.
        /// </summary>
        private int mSelectionStart = 0;
        private int mSelectionLength = -1;
        private string mRelativeLookupString = "";

        /// <summary>
        /// Category of the error currently shown, or NoError when none. A step that succeeds clears
        /// the shown error only if it carries that step's own category.
        /// </summary>
        private ErrorCategories mCurrentErrorCategory = ErrorCategories.NoError;
        #endregion

        #region Constructor

        public LVPropertyNodeSettingsCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Exposed properties

        /// <summary>
        /// Read by Initialize to build the adapter wrapper, the project file filter, the path
        /// specifiers and the panel visibility. Changing it afterwards leaves those as they were
        /// built.
        /// </summary>
        public bool IsBLV { get; set; }
        #endregion

        #region Overridden properties

        /// <summary>
        /// base.Initialize runs first, before anything here uses Engine or Translator. The method
        /// then builds the adapter wrapper, sets up the project file dialog for the extension
        /// matching IsBLV, and turns the designer's placeholder keys into translated text. It also
        /// replaces button letters with images and shows the component panel only when IsBLV,
        /// hiding the help button and the ignore-errors box in that case.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            mLVAdapter = new LVAdapterPropertyNodeWrapper(IsBLV, Engine);
            mErrorProvider.Initialize( Translator );

            mErrorProvider.SetIconAlignment( mNodeLibraryControl, ErrorIconAlignment.MiddleLeft );
            mErrorProvider.SetIconPadding( mNodeLibraryControl, 0 );

            // Standard file-dialog filter of the form "label (*.ext)|*.ext", where the label is
            // the translated PROJECT_FILES_MSG for the adapter in use.
            string filter = string.Format(IsBLV ? "{0} (*.lvproject)|*.lvproject||" :
                                                  "{0} (*.lvproj)|*.lvproj||", Translator.Translate("PROJECT_FILES_MSG", IsBLV? "LVNXG_ADAPTER" : "FLEXG_ADAPTER") );
            mProjectPathControl.FileDialogOptions.DefaultExt = IsBLV ? "lvproject" : "lvproj";
            mProjectPathControl.FileDialogOptions.Filter = filter;
            mProjectPathControl.FileDialogOptions.FileMustExist = true;
            mProjectPathControl.PropertySpecifier = LVModuleCollectionPropertyNodeWrapper.ProjectPathSpecifier(IsBLV);
            mClassPathControl.PropertySpecifier = LVModuleCollectionPropertyNodeWrapper.ClassPathSpecifier(IsBLV);
            Text = Translator.Translate( "LV_PROPERTY_NODE_DIALOG_TITLE" );
            // The designer left resource keys as label text, so each label's current text is used
            // as the lookup key. Entries that use the engine's GetResourceString also pass the key
            // as the default text, so an unknown key shows up unchanged.
            mProjectPathLabel.Text = Translator.Translate( mProjectPathLabel.Text );
            mProjectPathControl.BrowseButtonToolTip = Translator.Translate( "BROWSE_FOR_PROJECT", IsBLV ? "STEP_MODULE_LVNXG_SETTINGS": "STEP_MODULE_LABVIEW_SETTINGS" );
            mProjectOptionalLabel.Text = Translator.Translate( mProjectOptionalLabel.Text );
            object val;
            mNodeTypeLabel.Text = ((IEngine)Engine).GetResourceString( "STEP_MODULE_LABVIEW_SETTINGS", mNodeTypeLabel.Text, mNodeTypeLabel.Text, out val );
            mClassPathLabel.Text = Translator.Translate( mClassPathLabel.Text );
            mPropertyNodeClassLabel.Text = ((IEngine)Engine).GetResourceString("STEP_MODULE_LABVIEW_SETTINGS", mPropertyNodeClassLabel.Text, mPropertyNodeClassLabel.Text, out val );
            mIgnoreInternalErrorsControl.Text = ((IEngine)Engine).GetResourceString( "STEP_MODULE_LABVIEW_SETTINGS", mIgnoreInternalErrorsControl.Text, mIgnoreInternalErrorsControl.Text, out val );
            mUseDataValueReferenceControl.Text = ((IEngine)Engine).GetResourceString("STEP_MODULE_LABVIEW_SETTINGS", mUseDataValueReferenceControl.Text, mUseDataValueReferenceControl.Text, out val);
            mAvailablePropertiesLabel.Text = ((IEngine)Engine).GetResourceString( "STEP_MODULE_LABVIEW_SETTINGS", mAvailablePropertiesLabel.Text, mAvailablePropertiesLabel.Text, out val );
            mSelectedPropertiesLabel.Text = ((IEngine)Engine).GetResourceString( "STEP_MODULE_LABVIEW_SETTINGS", mSelectedPropertiesLabel.Text, mSelectedPropertiesLabel.Text, out val );
            mPropertyHelpLabelBase = Translator.Translate( "PROPERTY_HELP_DESCRIPTION_HEADER" );

            mSelectNewGVILabel.Text = Translator.Translate("MODULE_PATH", "STEP_MODULE_LVNXG_SETTINGS");
            // Buttons drop their designer letters and show images from the shared image list, and
            // the tooltips built in SetTooltips describe what they do.
            mDeselectPropertyButton.Text = "";
            mDeselectPropertyButton.Image = TSUtils.TSImages.ImageList.Images[ "delete.ico" ];
            mAddNextPropertyButton.Text = "";
            mAddNextPropertyButton.Image = TSUtils.TSImages.ImageList.Images[ "insert.ico" ];
            mMovePropertyUpButton.Text = "";
            mMovePropertyUpButton.Image = TSUtils.TSImages.ImageList.Images[ "ArrowUp.ico" ];
            mMovePropertyDownButton.Text = "";
            mMovePropertyDownButton.Image = TSUtils.TSImages.ImageList.Images[ "ArrowDown.ico" ];
            mSelectPropertyButton.Text = "";
            mSelectPropertyButton.Image = TSUtils.TSImages.ImageList.Images[ "ArrowRight.ico" ];
            mLabVIEWHelpButton.Text = "";
            mLabVIEWHelpButton.Image = TSUtils.TSImages.ImageList.Images[ @"NI_SequenceEditor\StepSettings\ni_Help.ico" ];
            mEditLVClassButton.Text = "";
            mEditLVClassButton.Image = TSUtils.TSImages.ImageList.Images[ @"NI_SequenceEditor\StepSettings\ni_UDClassEdit.ico" ];
            mCreateProjectButton.Text = "";
            mCreateProjectButton.Image = TSUtils.TSImages.ImageList.Images[ @"NI_SequenceEditor\StepSettings\ni_CreateLVProject.ico" ];
            mEditProjectButton.Text = "";
            mEditProjectButton.Image = TSUtils.TSImages.ImageList.Images[ @"NI_SequenceEditor\StepSettings\ni_EditLVProject.ico" ];
            mSelectNewGVIButton.Text = "";
            mSelectNewGVIButton.Image= TSUtils.TSImages.ImageList.Images[ @"NI_SequenceEditor\StepSettings\ni_VICreateCode.ico" ];

            // ClearPropertyDescription writes mPropertyHelpLabelBase into the header label, so it
            // must come after that field is translated above.
            ClearPropertyDescription();
            InitializeDragonControl();

            mNXGPropertyNodeComponentPanel.Visible = IsBLV;
            mLabVIEWHelpButton.Visible = !IsBLV;
            mIgnoreInternalErrorsControl.Visible = !IsBLV;
        }

        /// <summary>
        /// Returns a newline followed by one translated reason why a button is disabled, or an
        /// empty string when no flag is set. Only the first true flag is reported, checked in this
        /// order: read-only, invalid project, class not used, invalid class. For example,
        /// invalidLVProject=true together with invalidLVClass=true yields only the project-path
        /// reason.
        /// </summary>
        private string ModifyTooltip(bool readOnly, bool invalidLVProject, bool lvClassNotUsed, bool invalidLVClass)
        {
            string tooltipModifier = "";
            if (readOnly)
            {
                tooltipModifier = "\n" + Translator.Translate("DISABLED_REASON_READONLY", IsBLV ? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS" );
            }
            else if (invalidLVProject)
            {
                tooltipModifier = "\n" + Translator.Translate("DISABLED_REASON_INVALID_PROJECT_PATH", IsBLV ? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS" );
            }
            else if (lvClassNotUsed)
            {
                tooltipModifier = "\n" + Translator.Translate("DISABLED_REASON_LVNXGCLASS_NOT_USED", IsBLV? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS" );
            }
            else if (invalidLVClass)
            {
                tooltipModifier = "\n" + Translator.Translate("DISABLED_REASON_INVALID_LVNXGCLASS_PATH", IsBLV ? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS" );
            }

            return tooltipModifier;
        }

        /// <summary>
        /// Rebuilds each button tooltip from its translated base text plus the reason ModifyTooltip
        /// picks. Most buttons pass only readOnly. The edit-project button also passes the project
        /// flag, and the edit-class button the two class flags, which follow the conditions
        /// UpdateEnableState uses to enable them. The edit-class tooltip appends reasons only in
        /// the non-IsBLV branch of its conditional.
        /// </summary>
        private void SetTooltips(bool readOnly, bool invalidLVProject, bool lvClassNotUsed, bool invalidLVClass)
        {
            mAddNextPropertyButton.ToolTipText = Translator.Translate("LV_PROPERTY_NODE_ADD_NEXT_PROPERTY") + ModifyTooltip(readOnly, false, false, false);
            mSelectPropertyButton.ToolTipText = Translator.Translate("LV_PROPERTY_NODE_SELECT_PROPERTY") + ModifyTooltip(readOnly, false, false, false);
            mDeselectPropertyButton.ToolTipText = Translator.Translate("LV_PROPERTY_NODE_DESELECT_PROPERTY") + ModifyTooltip(readOnly, false, false, false);
            mMovePropertyUpButton.ToolTipText = Translator.Translate("LV_PROPERTY_NODE_MOVE_UP") + ModifyTooltip(readOnly, false, false, false);
            mMovePropertyDownButton.ToolTipText = Translator.Translate("LV_PROPERTY_NODE_MOVE_DOWN") + ModifyTooltip(readOnly, false, false, false);
            mEditLVClassButton.ToolTipText = IsBLV? Translator.Translate("EDIT_LVNXGCLASS", "STEP_MODULE_LVNXG_SETTINGS") : Translator.Translate("EDIT_LVCLASS" )+ ModifyTooltip(readOnly, false, lvClassNotUsed, invalidLVClass);
            mCreateProjectButton.ToolTipText = Translator.Translate("CREATE_PROJECT", IsBLV? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS") + ModifyTooltip(readOnly, false, false, false);
            mEditProjectButton.ToolTipText = Translator.Translate("EDIT_PROJECT", IsBLV ? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS") + ModifyTooltip(readOnly, invalidLVProject, false, false);
            mSelectNewGVIButton.ToolTipText = Translator.Translate("CHANGE_CREATE_CODE", IsBLV? "STEP_MODULE_LVNXG_SETTINGS" : "STEP_MODULE_LABVIEW_SETTINGS")+ ModifyTooltip(readOnly, false, false, false);
            mLabVIEWHelpButton.ToolTipText = Translator.Translate("PROPERTY_HELP_BUTTON_TOOLTIP");
        }


        #endregion
        #region Overridden methods

        /// <summary>
        /// Posted by LoadSettings through BeginInvoke, so it runs after the Load handler, including
        /// RestoreDialogState, has filled the controls. It finds the location registered for
        /// mRelativeLookupString and focuses that control with the stored selection range. It then
        /// empties the lookup string so the jump happens only once.
        /// </summary>
        private void GotoLocation(object sender, EventArgs e)
        {
            LocationSpec locSpec = FindLocation(mRelativeLookupString, PropertyObjectElements.TS_VALUES);

            if (locSpec != null)
            {
                PropertyNodeControlLocation nodeLoc = new PropertyNodeControlLocation(this, locSpec); ;
                nodeLoc.FocusControl(mSelectionStart, mSelectionLength, mRelativeLookupString);
            }
            mRelativeLookupString = "";
        }

        #endregion

        #region Exposed methods

        /// <summary>
        /// This method is called after dialog creation to give the settings control access to the
        /// module editor's dialog and command controls.
        /// </summary>
        public void SetDialogControls(Button OKButton, Button CancelButton)
        {
            mOKButton = OKButton;
            mCancelButton = CancelButton;
        }

        /// <summary>
        /// Stores where to jump. It must be called before Load, because LoadSettings posts
        /// GotoLocation only when the lookup string is non-empty at that moment.
        /// </summary>
        public void SetGotoLocationInfo(int selectionStart, int selectionLength, string relativeLookupString)
        {
            mSelectionStart = selectionStart;
            mSelectionLength = selectionLength;
            mRelativeLookupString = relativeLookupString;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Predicate for goto-location routing. It returns true only when the selected modules'
        /// NodeLibraryNameAccessor yields a string equal to mKeyForClassSelect, and false when no
        /// string value can be read.
        /// </summary>
        bool CanSelectLabVIEWClassControl(StepCollection selectedSteps)
        {
            bool result = false;
            LVModuleCollectionPropertyNodeWrapper modules = new LVModuleCollectionPropertyNodeWrapper(IsBLV, selectedSteps.Modules);
            if (modules != null)
            {
                string nodeLibraryName = "";
                if (modules.NodeLibraryNameAccessor.TryGetValue<string>(out nodeLibraryName))
                {
                    result = nodeLibraryName == mKeyForClassSelect;
                }
            }
            return result;
        }

        /// <summary>
        /// Exact complement of the class predicate, so each goto request for NodeClassDataName
        /// resolves to only one of its two registered controls.
        /// </summary>
        bool CanSelectNormalControls(StepCollection selectedSteps)
        {
            return !CanSelectLabVIEWClassControl(selectedSteps);
        }

        /// <summary>
        /// Maps each stored module property path to the control that edits it. NodeClassDataName is
        /// registered twice with opposite predicates: it goes to the class combo box in node-class
        /// mode and to the class path control in class mode. Both library name properties point at
        /// the library combo box.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation("TS.SData.VICall.NodeLibraryName", PropertyObjectElements.TS_VALUES, mNodeLibraryControl);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeLibraryGenericTypeName", PropertyObjectElements.TS_VALUES, mNodeLibraryControl);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeClassDataName", PropertyObjectElements.TS_VALUES, mNodeClassControl, new PropertyLocationTable.BoolDelegate(CanSelectNormalControls));
            RegisterControlForGotoLocation("TS.SData.VICall.NodeClassDataName", PropertyObjectElements.TS_VALUES, mClassPathControl, new PropertyLocationTable.BoolDelegate(CanSelectLabVIEWClassControl));
            RegisterControlForGotoLocation("TS.SData.VICall.NodeUsesDataValueReference", PropertyObjectElements.TS_VALUES, mUseDataValueReferenceControl, new PropertyLocationTable.BoolDelegate(CanSelectLabVIEWClassControl));
            RegisterControlForGotoLocation("TS.SData.VICall.NodeIgnoresInternalErrors", PropertyObjectElements.TS_VALUES, mIgnoreInternalErrorsControl);
            RegisterControlForGotoLocation("TS.SData.VICall.NodeProperties", PropertyObjectElements.TS_VALUES, mSelectedPropertyDisplay);
            RegisterControlForGotoLocation("TS.SData.VICall.ClassPath", PropertyObjectElements.TS_VALUES, mClassPathControl, new PropertyLocationTable.BoolDelegate(CanSelectLabVIEWClassControl));
        }
        #endregion

        #region Private overrides

        /// <summary>
        /// Adds the two panel columns, sizes them to fill the panel, and hooks row-selection
        /// changes; Initialize calls it once.
        /// </summary>
        public void InitializeDragonControl( )
        {
            mSelectedPropertyDisplay.MultiSelect = true;
            mSelectedPropertyDisplay.Columns.Add(cPropertyColumnName, 185, true, 10);
            mSelectedPropertyDisplay.Columns.Add(cDirectionColumnName, 80, true, 11);
            mSelectedPropertyDisplay.ResizeColumnsToFillControl(10);
            mSelectedPropertyDisplay.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mSelectedPropertyDisplay_SelectedRowChanged);
        }

        /// <summary>
        /// Rebuilds the whole dialog from the mStored fields, so LoadSettings must run first. The
        /// library list is built before the stored library is selected. The class mode flag is
        /// computed from that selection before the class list or class path is restored. The class
        /// is restored before RestoreProperties, which matches the stored properties against
        /// mAvailableProperties.
        /// </summary>
        private void RestoreDialogState()
        {
            // W/A for avoiding black controls
            _ = mProjectPathControl.ComboBox.Handle;
            // The Handle values are discarded because only the side effect of creating each combo
            // box's window handle is wanted here.
            _ = mClassPathControl.ComboBox.Handle;
            // Starts from an empty error slot, because SetError keeps only the first message and
            // several of the restore steps below may each report one.
            ClearError();

            // Setup the controls which have a file path so that they work with the current sequence file
            SequenceFile sequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            // Each path control gets the sequence file before any RelativePath is assigned to it
            // further down.
            mProjectPathControl.CurrentSequenceFile = sequenceFile;
            mProjectPathControl.RefreshControlValue();
            mClassPathControl.CurrentSequenceFile = sequenceFile;
            mClassPathControl.RefreshControlValue();

            // Library names come from the adapter. If that throws, mControlEnable becomes false
            // and the combo box is filled from an empty list.
            CreateNodeLibraryDefinitions();
            mNodeLibraryControl.Items.Clear();
            mNodeLibraryControl.Initialize(NodeLibraryKeys);

            // CheckProjectPath reads this relative path and validates through mStoredModule, both
            // of which must already be in place.
            mProjectPathControl.RelativePath = mStoredLVProjectPath;
            CheckProjectPath();
            mIgnoreInternalErrorsControl.Checked = mStoredIgnoreInternalErrors;
            mUseDataValueReferenceControl.Checked = mStoredUseDataValueReference;

            // RestoreNodeLibrary runs before UpdateControlsForReferenceOrClass, whose mode test
            // reads the combo box text that RestoreNodeLibrary sets.
            RestoreNodeLibrary();
            UpdateControlsForReferenceOrClass();

            // Class list for the restored library. In class mode the class combo box is not
            // refilled, since its panel is hidden.
            CreateNodeClassDictionary(CurrentNodeLibrary);
            if (!mEnableClassControls)
            {
                SetAvailableNodeClassTypes(NodeClassKeys);
            }
            // Class browsing through the project is allowed only when the project path resolves to
            // a valid absolute path.
            mClassPathControl.LVProjectSupportEnabled = mProjectPathControl.ContainsValidAbsolutePath;
            if (mEnableClassControls)
            {
                // In class mode the stored class path is restored. Otherwise the stored node class
                // is selected and any class path is cleared so it cannot leak into CacheSettings.
                RestoreLabVIEWClass();
            }
            else
            {
                RestoreNodeClass();
                mClassPathControl.RelativePath = "";
            }

            if( IsBLV )
            {
                mPropertyNodeVIQualifiedNameTextBox.Text = mStoredNewGVIName;
            }
            // Properties are restored after the class is set. The final calls set enable states
            // and redraw the panel, where (0, 0) highlights no row.
            RestoreProperties();
            UpdateEnableState();
            UpdateListSelectionControls();
            UpdateSelectedPropertiesDisplay(0, 0);
        }

        /// <summary>
        /// Selects the stored library in the combo box. With nothing stored it picks the first
        /// entry, or -1 when the list is empty. A stored library is matched by TestStandKey and
        /// then selected by its UserKey. If nothing matches, it falls back to the first entry,
        /// clears the text and records a NodeLibrary error.
        /// </summary>
        private void RestoreNodeLibrary()
        {
            int firstSelection = mNodeLibraryControl.Items.Count > 0 ? 0 : -1;
            if (mStoredLibraryName == "" && mStoredLibraryGenericTypeName == "")
            {
                mNodeLibraryControl.SelectedIndex = firstSelection;
                return;
            }
            // Built only to obtain the TestStandKey for the stored name and generic type, in the
            // same form FindNodeLibrary compares.
            NodeLibraryDefinition defaultLibrary = new NodeLibraryDefinition(mStoredLibraryName, mStoredLibraryGenericTypeName, "", IsBLV);
            NodeLibraryDefinition storedLibrary = FindNodeLibrary(defaultLibrary.TestStandKey);
            if (storedLibrary == null)
            {
                mNodeLibraryControl.SelectedIndex = firstSelection;
                mNodeLibraryControl.Text = "";
                SetError(Translator.Translate("PROPERTY_NODE_ERROR_DATA_NOT_FOUND"), ErrorCategories.NodeLibrary);
                return;
            }
            mNodeLibraryControl.SelectedIndex = mNodeLibraryControl.FindItem(storedLibrary.UserKey);
        }

        /// <summary>
        /// Selects the stored node class in the same way as RestoreNodeLibrary. The class key is
        /// built from the stored library name, generic type and class data name, and a class is
        /// treated as stored when any of the three is non-empty. A failed match records a NodeClass
        /// error.
        /// </summary>
        private void RestoreNodeClass()
        {
            int firstSelection = mNodeClassControl.Items.Count > 0 ? 0 : -1;
            if (mStoredLibraryName == "" && mStoredLibraryGenericTypeName == "" && mStoredClassDataName == "")
            {
                mNodeClassControl.SelectedIndex = firstSelection;
                return;
            }
            string storedClassKey = NodeClassDefinition.CreateNodeLibraryClassTestStandKey(mStoredLibraryName, mStoredLibraryGenericTypeName, mStoredClassDataName, IsBLV);
            NodeClassDefinition storedNodeClass = FindNodeClass(storedClassKey);
            if (storedNodeClass == null)
            {
                mNodeClassControl.SelectedIndex = firstSelection;
                mNodeClassControl.Text = "";
                SetError(Translator.Translate("PROPERTY_NODE_ERROR_DATA_NOT_FOUND"), ErrorCategories.NodeClass);
                return;
            }
            mNodeClassControl.SelectedIndex = mNodeClassControl.FindItem(storedNodeClass.UserKey);
        }

        /// <summary>
        /// Puts the stored class path back. Outside IsBLV it also refreshes the class control's
        /// project search for the current project path.
        /// </summary>
        private void RestoreLabVIEWClass()
        {
            mClassPathControl.RelativePath = mStoredLVClassPath;
            if (!IsBLV)
            {
                UpdateClassPathValues();

            }
        }

        /// <summary>
        /// Rebuilds mSelectedPropertiesList from the stored parallel arrays, keeping their order.
        /// Each stored entry is matched against the current class's properties. An unmatched entry
        /// is kept as a placeholder so its row and identifiers survive. Nothing is restored when no
        /// property dictionary exists yet or when no properties were stored.
        /// </summary>
        private void RestoreProperties()
        {
            ClearSelectedProperties();

            if (mAvailableProperties != null && mStoredSelectedPropertyDataNames != null)
            {
                for (int i = 0; i < mStoredSelectedPropertyDataNames.Length; i++)
                {
                    SelectedPropertyItem newSelectedItem = new SelectedPropertyItem();
                    PropertyDefinition matchingProperty = FindProperty(mStoredSelectedPropertyDataNames[i], mStoredSelectedPropertyUniqueIDs[i], mStoredSelectedPropertyLongNames[i]);
                    if (matchingProperty == null)
                    {
                        //Construct property for disconnected property
                        string displayLongName = Translator.Translate("PROPERTY_NODE_ERROR_PROPERTY_NOT_FOUND");

                        // The placeholder keeps the stored data name and unique ID, takes the
                        // translated not-found text as its first argument, and is marked
                        // write-only. Its direction is left at the item's default.
                        newSelectedItem.Property = new PropertyDefinition(displayLongName, mStoredSelectedPropertyDataNames[i], mStoredSelectedPropertyDataNames[i], mStoredSelectedPropertyUniqueIDs[i], "", (int)PropertyNodeProperty.TypeOptions.TypeOption_WriteOnly);
                    }
                    else
                    {
                        newSelectedItem.Property = matchingProperty;
                        // The stored direction is kept only if the property as now defined still
                        // allows it; otherwise the property's default direction is used.
                        if (newSelectedItem.Property.IsValidDirection(mStoredPropertyDirections[i]))
                        {
                            newSelectedItem.Direction = mStoredPropertyDirections[i];
                        }
                        else
                        {
                            newSelectedItem.Direction = GetDefaultDirection(newSelectedItem.Property);
                        }
                    }
                    mSelectedPropertiesList.Add(newSelectedItem);
                }
            }
        }

        /// <summary>
        /// Reads the module of the first selected step into the mStored fields; when several steps
        /// are selected, only step 0 is read. Node properties are copied into four parallel arrays
        /// of equal length, or left null when the module has none. It also sets mControlEnable from
        /// the edit manager's read-only state.
        /// </summary>
        public void LoadSettings( )
        {
            Step selectedStep = SelectedSteps[ 0 ];
            LVModulePropertyNodeWrapper lvModule = new LVModulePropertyNodeWrapper( IsBLV, selectedStep.Module );

            PropertyNodeProperties nodeProperties = lvModule.NodeProperties;
            string[] names = null;
            string[] longNames = null;
            string[] uniqueIDs = null;
            PropertyNodeDirections[] directions = null;

            if (nodeProperties != null)
            {
                int numProperties = nodeProperties.Count;
                names = new string[numProperties];
                longNames = new string[numProperties];
                uniqueIDs = new string[numProperties];
                directions = new PropertyNodeDirections[numProperties];
                for (int i = 0; i < numProperties; i++)
                {
                    PropertyNodeProperty nodeProperty = nodeProperties[i];
                    names[i] = nodeProperty.DataName;
                    longNames[i] = nodeProperty.LongName;
                    uniqueIDs[i] = nodeProperty.UniqueID;
                    directions[i] = nodeProperty.Direction;
                }
            }

            mStoredLVProjectPath = lvModule.ProjectPath;
            mStoredLVClassPath = lvModule.ClassPath;
            mStoredNewGVIName = lvModule.ModuleQualifiedName;

            IEditManager editManager = SelectedSteps.EditManager;
            // Set here first; CreateNodeLibraryDefinitions, run later in RestoreDialogState, may
            // also turn it false.
            mControlEnable = !editManager.ReadOnly;


            mStoredIgnoreInternalErrors = lvModule.NodeIgnoresInternalErrors;
            mStoredUseDataValueReference = lvModule.NodeUsesDataValueReference;
            mStoredLibraryName = lvModule.NodeLibraryName;
            mStoredLibraryGenericTypeName = lvModule.NodeLibraryGenericTypeName;
            mStoredClassDataName = lvModule.NodeClassDataName;
            mStoredSelectedPropertyDataNames = names;
            mStoredSelectedPropertyLongNames = longNames;
            mStoredPropertyDirections = directions;
            mStoredSelectedPropertyUniqueIDs = uniqueIDs;
            mStoredModule = lvModule;

            // The jump is posted rather than run so that it happens after RestoreDialogState has
            // filled the controls.
            if (!string.IsNullOrEmpty(mRelativeLookupString))
            {
                BeginInvoke(new EventHandler(GotoLocation));
            }
        }

        /// <summary>
        /// Copies current control values into the mStored fields, the reverse of LoadSettings. In
        /// class mode, library name and generic type come from the selected library, and the class
        /// data name comes from the last class property query. Otherwise all three come from the
        /// selected node class, or from an empty NodeClassDefinition when the selection is out of
        /// range. In that case the class path and data value reference flag are reset to empty and
        /// false.
        /// </summary>
        private void CacheSettings()
        {
            if (mEnableClassControls)
            {
                NodeLibraryDefinition library = CurrentNodeLibrary;
                mStoredClassDataName = mClassDataName;
                mStoredLibraryName = library.Name;
                mStoredLibraryGenericTypeName = library.GenericType;
                mStoredLVClassPath = mClassPathControl.RelativePath;
                mStoredUseDataValueReference = mUseDataValueReferenceControl.Checked;
            }
            else
            {
                NodeClassDefinition nodeClass;
                if (mNodeClassControl.SelectedIndex < 0 || mNodeClassControl.SelectedIndex >= mNodeClassTypes.Count)
                {
                    nodeClass = new NodeClassDefinition();
                }
                else
                {
                    nodeClass = mNodeClassTypes[mNodeClassControl.SelectedIndex];
                }
                mStoredClassDataName = nodeClass.DataName;
                mStoredLibraryName = nodeClass.Name;
                mStoredLibraryGenericTypeName = nodeClass.GenericType;
                mStoredLVClassPath = "";
                mStoredUseDataValueReference = false;
            }
            mStoredIgnoreInternalErrors = mIgnoreInternalErrorsControl.Checked;
            mStoredLVProjectPath = mProjectPathControl.RelativePath;
            // The module name from the text box is saved only when IsBLV; otherwise the value
            // loaded by LoadSettings is kept.
            if (IsBLV)
                mStoredNewGVIName = mPropertyNodeVIQualifiedNameTextBox.Text;
        }

        /// <summary>
        /// Called by the owner to read the result. It runs CacheSettings first, so the values
        /// reflect the controls at call time. Property data comes from mSelectedPropertiesList,
        /// flattened into four arrays of equal length in row order; an empty list gives four empty
        /// arrays, not null.
        /// </summary>
        public void GetSettings(out string handlerClassDataName, out string handlerName, out string handlerGenericType, out bool ignoreErrors, out bool useDVR, out string[] selectedPropertyLongNames,
                                out string[] selectedPropertyDataNames, out string[] selectedPropertyUniqueIDs, out PropertyNodeDirections[] selectedPropertyDirections,
                                out string lvProjectPath, out string lvClassPath, out string newGVIName)
        {
            CacheSettings();
            handlerClassDataName = mStoredClassDataName;
            handlerName = mStoredLibraryName;
            handlerGenericType = mStoredLibraryGenericTypeName;
            ignoreErrors = mStoredIgnoreInternalErrors;
            useDVR = mStoredUseDataValueReference;
            lvProjectPath = mStoredLVProjectPath;
            lvClassPath = mStoredLVClassPath;
            newGVIName = mStoredNewGVIName;
            int count = mSelectedPropertiesList.Count;
            selectedPropertyLongNames = new string[count];
            selectedPropertyDataNames = new string[count];
            selectedPropertyUniqueIDs = new string[count];
            selectedPropertyDirections = new PropertyNodeDirections[count];
            for (int i = 0; i < selectedPropertyDataNames.Length; i++)
            {
                SelectedPropertyItem item = mSelectedPropertiesList[i];
                selectedPropertyLongNames[i] = item.Property.LongName;
                selectedPropertyDataNames[i] = item.Property.DataName;
                selectedPropertyUniqueIDs[i] = item.Property.UniqueID;
                selectedPropertyDirections[i] = item.Direction;
            }
        }
        #endregion

        #region Private settings methods

        /// <summary>
        /// Property allowing access to the node class list as string.
        /// </summary>
        /// <value>Node class list.</value>
        public string[] NodeClassKeys
        {
            get
            {
                // Keys are in mNodeClassTypes order, so a combo box filled from them has index i
                // pointing at mNodeClassTypes[i].
                string[] keys = new string[mNodeClassTypes.Count];
                for (int key = 0; key < mNodeClassTypes.Count; key++)
                {
                    keys[ key ] = mNodeClassTypes[ key ].UserKey;
                }
                return keys;
            }
        }

        /// <summary>
        /// Accesses the currently selected node library, or a default (empty) whenever there are
        /// no selection or an invalid selection is specified.
        /// </summary>
        /// <value>Currently selected node library.</value>
        private NodeLibraryDefinition CurrentNodeLibrary
        {
            get
            {
                // Index -1, for no selection or an empty list, and any index beyond the list both
                // fall to the default definition.
                int selted = mNodeLibraryControl.SelectedIndex;
                if (selted < 0 || selted >= mNodeLibraryTypes.Count)
                {
                    return new NodeLibraryDefinition();
                }
                return  mNodeLibraryTypes[ selted ];
            }
        }
        /// <summary>
        /// Property allowing access to the node library list as string.
        /// </summary>
        /// <value>Node library list.</value>
        public string[] NodeLibraryKeys
        {
            get
            {
                // Keys are in mNodeLibraryTypes order, keeping combo index i aligned with
                // mNodeLibraryTypes[i].
                string[] keys = new string[mNodeLibraryTypes.Count];
                for (int key = 0; key < mNodeLibraryTypes.Count; key++)
                {
                    keys[ key ] = mNodeLibraryTypes[key].UserKey;
                }
                return keys;
            }
        }
        /// <summary>
        /// Property allowing access to the current node property list.
        /// </summary>
        /// <value>Current node property list.</value>
        public PropertyDefinition[] AvailablePropertiesToDisplay
        {
            get
            {
                // Each read builds and sorts a fresh array with CompareByDisplayValue, so two
                // reads give equal but separate arrays. Null is returned until a property
                // dictionary exists.
                if (mAvailableProperties != null)
                {
                    List<PropertyDefinition> temp = new List<PropertyDefinition>(mAvailableProperties.Values);
                    temp.Sort(PropertyDefinition.CompareByDisplayValue);
                    return temp.ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// Set the node class list from the specified array.
        /// </summary>
        private void SetAvailableNodeClassTypes(string[] available )
        {
            mNodeClassControl.Items.Clear();
            mNodeClassControl.Initialize(available);
        }

        /// <summary>
        /// Get a node property from its unique key.
        /// </summary>
        /// <returns>The matching property or null if no property has the same key.</returns>
        private PropertyDefinition GetProperty(string key)
        {
            PropertyDefinition item;
            // Reads mAvailableProperties directly, so a dictionary must already exist; a null key
            // returns null instead of throwing.
            if (key != null && mAvailableProperties.ContainsKey(key))
            {
                item = mAvailableProperties[key];
            }
            else
            {
                item = null;
            }
            return item;
        }

        /// <summary>
        /// Get a node class from its unique key.
        /// </summary>
        /// <returns>The matching class or null if no class has the same key.</returns>
        private NodeClassDefinition GetNodeClassByName(string key)
        {
            // Matches on UserKey, the text shown in the class combo box, which is why the help
            // button can pass the combo text straight in.
            foreach (NodeClassDefinition nodeClass in mNodeClassTypes)
            {
                if (nodeClass.UserKey == key)
                {
                    return nodeClass;
                }
            }
            return null;
        }

        /// <summary>
        /// Retreives the node library instances in the labview project.
        /// </summary>
        private void CreateNodeLibraryDefinitions()
        {
            // Replaces mNodeLibraryTypes with the adapter's libraries, built from three parallel
            // arrays. Entries equal to one already added are skipped, and the list is sorted by
            // UserKey. While scanning, it records the UserKey of the library named
            // CLASS_IDENTIFIER. A COMException disables editing and records a NodeLibrary error,
            // leaving the list as built so far.
            string[] names = null;
            string[] descriptions = null;
            string[] displayNames = null;

            mNodeLibraryTypes = new List<NodeLibraryDefinition>();
            try
            {
                mLVAdapter.GetNodeLibraries(out names, out descriptions, out displayNames);
                if (names != null)
                {
                    NodeLibraryDefinition library;
                    for (int index = 0; index < names.Length; index++)
                    {
                        library = new NodeLibraryDefinition(names[index], descriptions[index], displayNames[index], IsBLV);
                        if (!mNodeLibraryTypes.Contains(library))
                        {
                            mNodeLibraryTypes.Add(library);
                        }
                        if (MiscUtil.StringEqualsIgnoreCase(library.Name, CLASS_IDENTIFIER))
                        {
                            mKeyForClassSelect = library.UserKey;
                        }
                    }
                }
                mNodeLibraryTypes.Sort(NodeLibraryDefinition.CompareByUserKey);
                // Only a NodeLibrary error is cleared, so an error from another step stays
                // visible.
                if (mCurrentErrorCategory == ErrorCategories.NodeLibrary)
                {
                    ClearError();
                }
            }
            catch (COMException e)
            {
                mControlEnable = false;
                SetError(e.Message, ErrorCategories.NodeLibrary);
            }
        }

        private NodeLibraryDefinition FindNodeLibrary(string uniqueKey)
        {
            // Returns the first library whose TestStandKey matches, or null when none does.
            foreach (NodeLibraryDefinition nodeLibrary in mNodeLibraryTypes)
            {
                if (nodeLibrary.TestStandKey == uniqueKey)
                {
                    return nodeLibrary;
                }
            }
            return null;
        }
        /// <summary>
        /// Retrieves the node class instances of the specified node library and
        /// creates the dictionary component for each instance.
        /// </summary>
        /// <param name="currentNodeLibrary">The node library to query.</param>
        private void CreateNodeClassDictionary(NodeLibraryDefinition currentNodeLibrary)
        {
            // Replaces mNodeClassTypes with the classes of the given library, skipping duplicates
            // and sorting by UserKey. A library with an empty TestStandKey gives an empty list
            // without querying the adapter. The loop length comes from the descriptions array,
            // with names read at the same index. A COMException records a NodeClass error.
            mNodeClassTypes = new List<NodeClassDefinition>();
            NodeClassDefinition nodeClass;
            string[] names = null;
            string[] descriptions = null;
            try
            {
                if (currentNodeLibrary != null && currentNodeLibrary.TestStandKey != "")
                {
                    mLVAdapter.GetClassesForNodeLibrary(currentNodeLibrary.Name, currentNodeLibrary.GenericType, out names, out descriptions);

                    if (descriptions != null)
                    {
                        for (int i = 0; i < descriptions.Length; i++)
                        {
                            nodeClass = new NodeClassDefinition(currentNodeLibrary, names[i], descriptions[i], IsBLV);
                            if (!mNodeClassTypes.Contains(nodeClass))
                            {
                                mNodeClassTypes.Add(nodeClass);
                            }
                        }
                    }
                    mNodeClassTypes.Sort(NodeClassDefinition.CompareByUserKey);
                }
                if (mCurrentErrorCategory == ErrorCategories.NodeClass)
                {
                    ClearError();
                }
            }
            catch (COMException e)
            {
                SetError(e.Message, ErrorCategories.NodeClass);
            }
        }

        private NodeClassDefinition FindNodeClass(string uniqueKey)
        {
            // Returns the first class whose TestStandKey matches, or null when none does.
            foreach (NodeClassDefinition nodeClass in mNodeClassTypes)
            {
                if (nodeClass.TestStandKey == uniqueKey)
                {
                    return nodeClass;
                }
            }
            return null;
        }
        /// <summary>
        /// Retrieve the node properties in the specified VI class and populate
        /// the available dictionary.
        /// </summary>
        private void CreatePropertyDictionary(NodeClassDefinition nodeClass)
        {
            // Replaces mAvailableProperties with the properties of nodeClass. In class mode the
            // query is made by class path and only when that path resolves; otherwise the method
            // returns with an empty dictionary and the error state unchanged. Each property is
            // keyed by TestStandKey, the first one seen for a key wins, and bold tags are stripped
            // from its display documentation. A COMException records a NodeProperties error.
            mAvailableProperties = new Dictionary<string, PropertyDefinition>();
            PropertyDefinition item;
            string[] labels = null;
            string[] names;
            string[] descriptions, uniqueIDs, displayDocs;
            int[] options;
            try
            {
                if (mEnableClassControls)
                {
                    if (!mClassPathControl.ContainsValidAbsolutePath)
                    {   // Path is not valid, don't query LabVIEW
                        return;
                    }
                    // mClassLongName and mClassDataName are out params; never overwrite them with empty strings.
                    mLVAdapter.GetPropertiesForLabVIEWClass(nodeClass.Name, nodeClass.GenericType, mProjectPathControl.AbsolutePath, mClassPathControl.AbsolutePath, out mClassLongName, out mClassDataName, out labels, out names, out descriptions, out uniqueIDs, out displayDocs, out options);
                }
                else
                {
                    mLVAdapter.GetPropertiesForNodeClass(nodeClass, out labels, out names, out descriptions, out uniqueIDs, out displayDocs, out options);
                }

                if (labels != null)
                {
                    for (int i = 0; i < labels.Length; i++)
                    {
                        // The adapter arrays are parallel; entry i of each array describes the
                        // same property.
                        item = new PropertyDefinition(labels[i], names[i], descriptions[i], uniqueIDs[i], StripHTMLTags(displayDocs[i]), options[i]);
                        string key = item.TestStandKey;
                        if (!mAvailableProperties.ContainsKey(key))
                        {
                            mAvailableProperties.Add(key, item);
                        }
                    }
                }
                if (mCurrentErrorCategory == ErrorCategories.NodeProperties)
                {
                    ClearError();
                }
            }
            catch (COMException e)
            {
                SetError(e.Message, ErrorCategories.NodeProperties);
            }
        }

        private PropertyDefinition FindProperty(string dataName, string uniqueID, string longName)
        {
            //if the uniqueID exists, then the property exists based on the dataname and the uniqueID only
            //else it needs to match on the dataname and longname (for backwards compatibility older versions don't send back a uniqueID)
            //if this fails return null
            if (uniqueID.Length > 0)
            {
                // The dictionary is keyed by TestStandKey, so matching by data name and another
                // field needs a full scan. The first match in enumeration order is returned.
                foreach (KeyValuePair<string, PropertyDefinition> entry in mAvailableProperties)
                {
                    if ((entry.Value.DataName == dataName) && (entry.Value.UniqueID == uniqueID))
                    {
                        return entry.Value;
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, PropertyDefinition> entry in mAvailableProperties)
                {
                    if ((entry.Value.DataName == dataName) && (entry.Value.LongName == longName))
                    {
                        return entry.Value;
                    }
                }
            }
             return null;
        }

        /// <summary>
        /// Removes only bold open and close tags, case-insensitively, and leaves any other markup
        /// in place. For example, "&lt;B&gt;Value&lt;/b&gt; (ms)" becomes "Value (ms)".
        /// </summary>
        private string StripHTMLTags(string text)
        {
            text = MiscUtil.StringReplaceIgnoreCase(text, "<b>", "");
            text = MiscUtil.StringReplaceIgnoreCase(text, "</b>", "");
            return text;
        }

        #endregion

        #region Private selected property methods

        /// <summary>
        /// Inserts the property with the given key at index, with the property's default direction.
        /// An index below 0 or past the end appends: with 3 items, index 7 or -1 both insert at 3.
        /// Returns false for an unknown key or when the list already holds cMaxSelectedProperties
        /// items, and in the second case also shows a message box.
        /// </summary>
        internal bool AddPropertyToSelectedAt(int index, string key)
        {
            SelectedPropertyItem item = new SelectedPropertyItem();
            bool success = false;
            if (mAvailableProperties.ContainsKey(key))
            {
                if (mSelectedPropertiesList.Count < cMaxSelectedProperties)
                {
                    item.Property = GetProperty(key);
                    item.Direction = GetDefaultDirection(item.Property);
                    int tempcount = mSelectedPropertiesList.Count;
                    if (index < 0 || index > tempcount)
                    {
                        index = tempcount;
                    }
                    mSelectedPropertiesList.Insert(index, item);
                    success = true;
                }
                else
                {
                    MessageBox.Show(Translator.Translate("PROPERTY_NODE_ERROR_EXCEEDED_MAXIMUM_SELECTED_PROPERTIES"), Translator.Translate("PROPERTY_NODE_ERROR_PROPERTY_SELECTION_ERROR_TITLE"));
                }
            }
            return success;
        }

        /// <summary>
        /// Appends each highlighted available property in list order and stops at the first one
        /// that cannot be added, such as when the limit is reached. The panel then highlights the
        /// rows just added: with 5 rows before and 3 added, rows 5 to 7. Does nothing while editing
        /// is disabled.
        /// </summary>
        private void DoSelectProperties()
        {
            if (!mControlEnable)
            {
                return;
            }
            ListBox.SelectedObjectCollection selection = mAvailablePropertiesList.SelectedItems;
            int num = 0;
            foreach (PropertyDefinition item in selection)
            {
                // Passing cMaxSelectedProperties as the index always appends. Whenever an add can
                // succeed, the list holds fewer items than that, so AddPropertyToSelectedAt moves
                // the index to the end.
                if (!AddPropertyToSelectedAt(cMaxSelectedProperties, item.TestStandKey))
                {
                    break;
                }
                num++;
            }
            UpdateSelectedPropertiesDisplay(mSelectedPropertiesList.Count - num, num);
            UpdateListSelectionControls();
        }

        /// <summary>
        /// Adds one property next to the current position. Positions are looked up in the full
        /// sorted list, not the possibly filtered list box, so a search filter does not shift them.
        /// </summary>
        private void SelectNextProperty()
        {
            if (AvailablePropertiesToDisplay == null)
            {
                return;
            }
            int availableIndex;
            int selectedIndex;
            // With rows selected in the panel, the property after the last selected row's property
            // is taken, capped at the last available entry, and inserted just below that row. For
            // example, last row 2 holding available entry 4 inserts entry 5 at row 3. A row
            // property that is not available gives IndexOf -1, so entry 0 is used.
            if (mSelectedPropertyDisplay.SelectedRows.Count > 0)
            {
                int last = mSelectedPropertyDisplay.SelectedRows.LastSelectedRow;
                int availableLast = AvailablePropertiesToDisplay.ToList().IndexOf(mSelectedPropertiesList[ last ].Property);
                availableIndex = availableLast + 1 < AvailablePropertiesToDisplay.Length ? availableLast + 1 : AvailablePropertiesToDisplay.Length - 1;
                selectedIndex = last + 1;
            }
            else if (mAvailablePropertiesList.SelectedIndex > 0)
            {
                // Otherwise the highlighted available entry is appended. A highlight at index 0,
                // or no highlight, falls to the branch below, which also appends entry 0.
                availableIndex = AvailablePropertiesToDisplay.ToList().IndexOf((PropertyDefinition)mAvailablePropertiesList.SelectedItem);
                selectedIndex = mSelectedPropertiesList.Count;
            }
            else
            {
                availableIndex = 0;
                selectedIndex = mSelectedPropertiesList.Count;
            }
            AddPropertyToSelectedAt(selectedIndex, AvailablePropertiesToDisplay[ availableIndex ].TestStandKey);
            UpdateSelectedPropertiesDisplay(selectedIndex, 1);
        }

        /// <summary>
        /// Swaps the property in an existing row. The row's direction is kept when the new property
        /// allows it and reset to the new property's default otherwise. Returns false and changes
        /// nothing for an out-of-range index or unknown key.
        /// </summary>
        internal bool ReplaceProperty(int index, string key)
        {
            bool success = false;
            PropertyDefinition property = null;
            if (index >= 0 && index < mSelectedPropertiesList.Count && mAvailableProperties.ContainsKey(key))
            {

                property = GetProperty(key);
                mSelectedPropertiesList[ index ].Property = property;
                if ((!property.IsValidDirection(mSelectedPropertiesList[ index ].Direction)))
                {
                    mSelectedPropertiesList[ index ].Direction = GetDefaultDirection(property);
                }
                UpdateSelectedPropertiesDisplay(index, 1);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Redraws by giving the panel a fresh PropertyCollectionData over mSelectedPropertiesList,
        /// then resizes the columns and highlights rows. All of this is batched between BeginUpdate
        /// and EndUpdate.
        /// </summary>
        private void UpdateSelectedPropertiesDisplay(int highlightStart, int highlightLength)
        {
            mSelectedPropertyDisplay.BeginUpdate();
            mSelectedPropertyDisplay.RootObject = new PropertyCollectionData(this, mSelectedPropertiesList, Translator);
            mSelectedPropertyDisplay.ResizeColumnsToFillControl(10);
            HighlightPropertyBlock(highlightStart, highlightLength);
            mSelectedPropertyDisplay.EndUpdate();
        }

        /// <summary>
        /// Highlights rows start through start+length-1, stopping at the end of the list, then sets
        /// the focus row and scrolls to the last of them. A negative start does nothing. A length
        /// of 0 highlights nothing and targets row start-1, so (0, 0) gives focus row -1.
        /// </summary>
        private void HighlightPropertyBlock(int start, int length)
        {
            if (start < 0)
            {
                return;
            }
            for (int i = start; i < start + length && i < mSelectedPropertiesList.Count; i++)
            {
                mSelectedPropertyDisplay.SelectedRows.SetRowHilite(i, true);
            }
            mSelectedPropertyDisplay.FocusCellRow = start + length - 1;
            
            mSelectedPropertyDisplay.ScrollToRow(start + length - 1);
        }

        /// <summary>
        /// Removes the given rows; out-of-range indices are skipped. It then highlights the row
        /// that took the place of the first index given, or the row before it when that index is
        /// now past the end. For example, removing rows 3 and 4 of 5 leaves 3 rows and highlights
        /// row 2.
        /// </summary>
        private void RemoveSelectedProperties(int[] indicesToRemove)
        {
            if (indicesToRemove.Length == 0)
            {
                return;
            }
            foreach (int index in indicesToRemove.OrderByDescending(x => x))
            {
                //remove from the end forward so we don't screw up our indices
                if (index >= 0 && index < mSelectedPropertiesList.Count)
                {
                    mSelectedPropertiesList.RemoveAt(index);
                }
            }
            int highlightIndex = indicesToRemove[ 0 ];
            if (highlightIndex >= mSelectedPropertiesList.Count)
            {
                highlightIndex--;
            }
            UpdateSelectedPropertiesDisplay(highlightIndex, 1);
            UpdateListSelectionControls();
        }

        /// <summary>
        /// Moves the given rows as one block to position in the list after they have been taken
        /// out, keeping the order they were passed in, then highlights the block. Every index must
        /// be a valid row, since the buffering step reads them without checks. The position is
        /// limited to 0 through the shortened count and returned. RemoveSelectedProperties redraws
        /// once on its own before the final redraw.
        /// </summary>
        private int MoveSelectedProperties(int[] indicesToMove, int position)
        {
            List<SelectedPropertyItem> selectionBuffer = new List<SelectedPropertyItem>(indicesToMove.Length);
            foreach (int index in indicesToMove)
            {
                selectionBuffer.Add(mSelectedPropertiesList[ index ]);
            }
            RemoveSelectedProperties(indicesToMove);
            position = position < 0 ? 0 : position;
            position = position < mSelectedPropertiesList.Count ? position : mSelectedPropertiesList.Count;
            mSelectedPropertiesList.InsertRange(position, selectionBuffer);
            UpdateSelectedPropertiesDisplay(position, indicesToMove.Length);
            return position;
        }

        /// <summary>
        /// Redraws only when there was something to clear.
        /// </summary>
        private void ClearSelectedProperties()
        {
            if (mSelectedPropertiesList.Count() > 0)
            {
                mSelectedPropertiesList.Clear();
                UpdateSelectedPropertiesDisplay(0, 0);
            }
        }

        /// <summary>
        /// Removes the highlighted rows. When the list ends up empty, the description area is reset
        /// because no row remains to describe.
        /// </summary>
        private void DoDeselectProperties()
        {
            RemoveSelectedProperties(mSelectedPropertyDisplay.SelectedRows.ToArray());
            if (mSelectedPropertiesList.Count == 0)
            {
                ClearPropertyDescription();
            }
        }

        /// <summary>
        /// A direction the property does not allow is ignored, but the row is still redrawn and
        /// highlighted.
        /// </summary>
        internal void SetPropertyDirection(int index, PropertyNodeDirections newDirection)
        {
            if (index >= 0 && index < mSelectedPropertiesList.Count)
            {
                if (mSelectedPropertiesList[ index ].Property.IsValidDirection(newDirection))
                {
                    mSelectedPropertiesList[ index ].Direction = newDirection;
                }
                UpdateSelectedPropertiesDisplay(index, 1);
            }
        }

        /// <summary>
        /// An out-of-range index yields In rather than throwing.
        /// </summary>
        internal PropertyNodeDirections GetPropertyDirection(int index)
        {
            if (index >= 0 && index < mSelectedPropertiesList.Count)
            {
                return mSelectedPropertiesList[ index ].Direction;
            }
            return PropertyNodeDirections.PropertyNodeDirection_In;
        }

        /// <summary>
        /// Masks the option bits down to the read-only and write-only flags. Only read-only on its
        /// own gives Out; write-only, both flags or neither give In.
        /// </summary>
        private PropertyNodeDirections GetDefaultDirection(PropertyDefinition property)
        {
            int both = (int)(PropertyNodeProperty.TypeOptions.TypeOption_ReadOnly | PropertyNodeProperty.TypeOptions.TypeOption_WriteOnly);
            bool onlyOut = ( property.Option & (int)both ) == (int)PropertyNodeProperty.TypeOptions.TypeOption_ReadOnly;
            return onlyOut ? PropertyNodeDirections.PropertyNodeDirection_Out : PropertyNodeDirections.PropertyNodeDirection_In;
        }
        #endregion

        #region Private property list retrieval methods

        /// <summary>
        /// Populates the available properties list box with all the properties of the given node class.
        /// </summary>
        /// <param name="nodeClass">The node class.</param>
        private void PopulateAvailablePropertiesList(NodeClassDefinition nodeClass)
        {
            // Refills the available list from a fresh query and clears the search text, the
            // description and the chosen properties, so switching class discards the current
            // selection. CreatePropertyDictionary always leaves a dictionary, so the array added
            // here is never null. Highlighting the first entry raises SelectedIndexChanged, which
            // shows that entry's description.
            CreatePropertyDictionary(nodeClass);
            mAvailablePropertiesList.Items.Clear();
            mAvailablePropertiesList.Items.AddRange(AvailablePropertiesToDisplay);
            mPropertySearchField.Text = "";
            ClearPropertyDescription();
            ClearSelectedProperties();
            if (mAvailablePropertiesList.Items.Count > 0)
            {
                mAvailablePropertiesList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Return a subset of the available properties by filtering by name.
        /// </summary>
        /// <returns>Filtered list.</returns>
        private PropertyDefinition[] FilterAvailableProperties(string search)
        {
            // Keeps properties whose display string contains search, ignoring case, in sorted
            // order. An empty search returns everything; for example, "val" keeps both "Value" and
            // "Interval".
            if (AvailablePropertiesToDisplay == null)
            {
                return null;
            }
            if (search == "")
            {
                return AvailablePropertiesToDisplay;
            }
            List<PropertyDefinition> nextAvailable = new List<PropertyDefinition>();
            foreach (PropertyDefinition item in AvailablePropertiesToDisplay)
            {
                if (item.ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    nextAvailable.Add(item);
                }
            }
            return nextAvailable.ToArray();
        }

        /// <summary>
        /// Sets the property description display to the default values: no selection.
        /// </summary>
        private void ClearPropertyDescription()
        {
            // Clearing mPropertyHelpKey makes the help button report that no property is chosen.
            mPropertyHelpKey = null;
            mPropertyDescriptionNameLabel.Text = mPropertyHelpLabelBase;
            mPropertyDescriptionText.Text = "";
        }

        /// <summary>
        /// Displays the current help for the property.
        /// </summary>
        /// <param name="data">The data of the property.</param>
        private void DisplayPropertyDescription(PropertyDefinition data)
        {
            // The header becomes the translated base text followed by the property's display
            // string.
            mPropertyHelpKey = data;
            mPropertyDescriptionNameLabel.Text = mPropertyHelpLabelBase + mPropertyHelpKey?.ToString();
            mPropertyDescriptionText.Clear();
            mPropertyDescriptionText.Text = data.HelpDescription;
        }
        #endregion

        #region Private control state methods

        /// <summary>
        /// Sets all the controls based on the cached err, availability, and read only states.
        /// </summary>
        private void UpdateEnableState()
        {
            // Recomputes the enabled state of every control. The local readOnly is true when the
            // module's NodeOperationMode is the Default mode, and only then are the project,
            // library, class and class path controls editable; the list and checkbox controls
            // depend only on mControlEnable. When IsBLV, OK also needs a module name, a valid
            // project path and at least one selected property. OK is hidden when editing is
            // disabled, and the tooltips are rebuilt with the matching reasons.
            bool readOnly = mStoredModule.NodeOperationMode == PropertyNodeOperationModes.PropertyNodeOperationMode_Default;
            bool validLVProject = mProjectPathControl.ContainsValidAbsolutePath;
            bool validLVClass = mClassPathControl.ContainsValidAbsolutePath;
            bool usedLVClass = mEnableClassControls;

            mProjectPathControl.Enabled = mControlEnable && readOnly;
            mCreateProjectButton.Enabled = mControlEnable && readOnly;
            mEditProjectButton.Enabled = mControlEnable && validLVProject && readOnly;
            mNodeLibraryControl.Enabled = mControlEnable && readOnly;
            mNodeClassControl.Enabled = mControlEnable && readOnly;
            mEditLVClassButton.Enabled = mControlEnable && usedLVClass && validLVClass && readOnly;
            mClassPathControl.Enabled = mControlEnable && readOnly;
            mIgnoreInternalErrorsControl.Enabled = mControlEnable;
            mUseDataValueReferenceControl.Enabled = mControlEnable;
            mPropertySearchField.Enabled = mControlEnable;
            mLabVIEWHelpButton.Enabled = mControlEnable;
            mSelectedPropertyDisplay.Enabled = mControlEnable;
            mPropertyDescriptionText.Enabled = mControlEnable;
            mAvailablePropertiesList.Enabled = mControlEnable;
            if( IsBLV ) 
                mOKButton.Enabled = mControlEnable && ( !string.IsNullOrEmpty(mPropertyNodeVIQualifiedNameTextBox.Text )) && mProjectPathControl.ContainsValidPath() && (mSelectedPropertiesList.Count > 0);
            else
                mOKButton.Enabled = mControlEnable;
            mOKButton.Visible = mControlEnable;
            mSelectNewGVIButton.Enabled = mControlEnable && validLVProject;
            UpdateListSelectionControls();
            SetTooltips(!mControlEnable, !validLVProject, !usedLVClass, !validLVClass);
        }

        /// <summary>
        /// Derives the states of the add, remove and move buttons from the two selections. Up is
        /// possible unless the selection is a contiguous block already starting at row 0, and down
        /// unless it is a contiguous block ending at the last row; a gapped selection can always
        /// move, since moving gathers it. For rows {0, 2} of 4, the span 2-0+1 is 3 but only 2 rows
        /// are selected, so up stays enabled.
        /// </summary>
        private void UpdateListSelectionControls()
        {
            DragonNet.WndPropertyPanel.SelectedIndicesCollection selection = mSelectedPropertyDisplay.SelectedRows;
            bool anySelectedAvailable = mAvailablePropertiesList.SelectedIndex >= 0;
            bool anySelected = selection.FirstSelectedRow >= 0;
            bool anyAvailable = mAvailablePropertiesList.Items.Count > 0;
            bool anyExist = mSelectedPropertiesList.Count > 0;
            bool moreThanOneExists = mSelectedPropertiesList.Count > 1;
            bool spaceAvailable = mSelectedPropertiesList.Count < cMaxSelectedProperties;
            bool leftSelected = selection.FirstSelectedRow == 0;
            bool rightSelected = selection.LastSelectedRow == mSelectedPropertiesList.Count - 1;
            bool contiguous = ( ( selection.LastSelectedRow - selection.FirstSelectedRow + 1 ) == selection.Count );
            mSelectPropertyButton.Enabled = mControlEnable && anySelectedAvailable && anyAvailable && spaceAvailable;
            mAddNextPropertyButton.Enabled = mControlEnable && anyAvailable && spaceAvailable;
            mDeselectPropertyButton.Enabled = mControlEnable && anySelected && anyExist;
            mMovePropertyUpButton.Enabled = mControlEnable && anySelected && moreThanOneExists && ( ( !leftSelected ) || ( !contiguous ) );
            mMovePropertyDownButton.Enabled = mControlEnable && anySelected && moreThanOneExists && ( ( ( !rightSelected ) || ( !contiguous ) ) );
        }

        /// <summary>
        /// Clears the property lists and reloads them for the new node type. In class mode the
        /// selected library itself is wrapped as a NodeClassDefinition and queried through the
        /// class path. Otherwise the selected node class is used, and with no valid selection the
        /// available list stays empty. The data value reference box is unchecked and disabled
        /// outside class mode.
        /// </summary>
        private void UpdateControlsForNodeTypeChange()
        {
            mAvailablePropertiesList.Items.Clear();
            ClearSelectedProperties();
            ClearPropertyDescription();

            mUseDataValueReferenceControl.Enabled = mEnableClassControls && mControlEnable;
            mUseDataValueReferenceControl.Checked = mUseDataValueReferenceControl.Checked && mEnableClassControls;

            if (mEnableClassControls && mNodeLibraryControl.SelectedIndex >= 0 && mNodeLibraryControl.SelectedIndex < mNodeLibraryTypes.Count)
            {
                PopulateAvailablePropertiesList( new NodeClassDefinition(mNodeLibraryTypes[mNodeLibraryControl.SelectedIndex]));
            }
            else if (mNodeClassControl.SelectedIndex >= 0 && mNodeClassControl.SelectedIndex < mNodeClassTypes.Count)
            {
                PopulateAvailablePropertiesList(mNodeClassTypes[mNodeClassControl.SelectedIndex]);
            }
            UpdateListSelectionControls();
        }

        private void UpdateControlsForReferenceOrClass()
        {
            // Class mode is on when the library combo box text equals mKeyForClassSelect, and the
            // two panels are shown one at a time.
            mEnableClassControls = mNodeLibraryControl.Text == mKeyForClassSelect;
            mClassControlPanel.Visible = mEnableClassControls;
            mReferenceNodeControlPanel.Visible = !mEnableClassControls;
        }

        /// <summary>
        /// Keeps only the first message. While an error is shown, later calls change neither the
        /// message nor the category, so later steps can clear it only when they share the first
        /// error's category.
        /// </summary>
        private void SetError(string message, ErrorCategories errorType)
        {
            if (mErrorProvider.GetError(mNodeLibraryControl) == "")
            {       // only set the first error message found
                mErrorProvider.SetError(mNodeLibraryControl, message, !mControlEnable);
                mCurrentErrorCategory = errorType;
            }
        }

        private void ClearError()
        {
            mErrorProvider.SetError(mNodeLibraryControl, "", true);
            mCurrentErrorCategory = ErrorCategories.NoError;
        }
        #endregion

        #region Windows form event handler methods
        /// <summary>
        /// LoadSettings must run before RestoreDialogState, which reads the mStored fields and
        /// mStoredModule; both are skipped in design mode.
        /// </summary>
        private void LVPropertyNodeSettingsCtrl_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                LoadSettings();
                RestoreDialogState();
            }
        }

        private void mSelectPropertyButton_Click(object sender, EventArgs e)
        {
            DoSelectProperties();
        }

        private void mDeselectPropertyButton_Click(object sender, EventArgs e)
        {
            DoDeselectProperties();
        }

        private void mAddNextPropertyButton_Click(object sender, EventArgs e)
        {
            SelectNextProperty();
        }
        private void mMovePropertyDownButton_Click(object sender, EventArgs e)
        {
            int[] indices = mSelectedPropertyDisplay.SelectedRows.ToArray();
            if (indices.Length < 1)
            {
                return;
            }
            // Target position in the list after the block is removed. For rows 2 and 3 of 6, 3 - 2
            // + 2 = 3; once the two rows are taken out, inserting at 3 puts them after the old row
            // 4, so the block lands on rows 3 and 4.
            int bottomIndex = indices.Max() - indices.Count() + 2;
            bottomIndex = MoveSelectedProperties(indices, bottomIndex);

        }

        private void mMovePropertyUpButton_Click(object sender, EventArgs e)
        {
            int[] indices = mSelectedPropertyDisplay.SelectedRows.ToArray();
            if (indices.Length < 1)
            {
                return;
            }
            // For rows 2 and 3, the target is 1, so the block lands on rows 1 and 2 and the old
            // row 1 drops below it. A block starting at row 0 gives -1, which
            // MoveSelectedProperties raises to 0.
            int topIndex = indices.Min() - 1;
            topIndex = MoveSelectedProperties(indices, topIndex);
        }


        private void mAvailablePropertiesList_DoubleClick(object sender, EventArgs e)
        {
            DoSelectProperties();
        }

        private void mNodeClassControl_Changed(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
        {
            // Any new class selection replaces the available properties and discards the chosen
            // ones.
            UpdateControlsForNodeTypeChange();
        }

        private void mNodeLibraryControl_Changed(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
        {
            // This will affect all objects in mEnableClassControls.
            UpdateControlsForReferenceOrClass();
            // Class list for the newly chosen library, queried after the mode flag has been
            // updated from the new combo text.
            CreateNodeClassDictionary(CurrentNodeLibrary);
            // This is needed to set the list after the dictionary is loaded.
            SetAvailableNodeClassTypes(NodeClassKeys);
            // Reloads the properties using whatever index the refilled class combo box holds at
            // this point.
            UpdateControlsForNodeTypeChange();
            // Outside class mode, the first class is then selected whenever the refilled list has
            // any.
            if (!mEnableClassControls && mNodeClassControl.Items.Count > 0)
            {
                mNodeClassControl.SelectedIndex = 0;
            }
        }

        private void mPropertySearchField_CommittedValue(object sender, EventArgs e)
        {
            // Refilling the list box drops its highlight; the chosen properties are not touched.
            mAvailablePropertiesList.Items.Clear();
            PropertyDefinition[] filtered = FilterAvailableProperties(mPropertySearchField.Text);
            if (filtered != null)
            {
                mAvailablePropertiesList.Items.AddRange(filtered);
            }
        }

        /// <summary>
        /// Help is requested only outside class mode, with a class chosen and a property described;
        /// the class is found by its combo text. A COMException from the adapter becomes a message
        /// naming the property. Every other case shows a message that no help is available, with a
        /// no-property line first when nothing is described.
        /// </summary>
        private void mLabVIEWHelpButton_Click(object sender, EventArgs e)
        {
            string classString = mNodeClassControl.Text;
            if (!mEnableClassControls && classString != "" && mPropertyHelpKey != null && mPropertyHelpKey.DataName != null)
            {
                try
                {
                    NodeClassDefinition nodeClass = GetNodeClassByName(classString);
                    mLVAdapter.DisplayHelpForNodeProperty(nodeClass.Name, nodeClass.GenericType, nodeClass.DataName, mPropertyHelpKey.DataName, mPropertyHelpKey.UniqueID);
                }
                catch (COMException)
                {
                    MessageBox.Show(mPropertyHelpKey.ToString() + ": " + Translator.Translate("PROPERTY_NODE_ERROR_NO_LABVIEW_HELP"), Translator.Translate("PROPERTY_NODE_ERROR_HELP_ERROR_TITLE"));
                }
            }
            else
            {
                string msg = "";
                if (mPropertyHelpKey == null)
                {
                    msg = Translator.Translate("PROPERTY_NODE_ERROR_NO_HELP_PROPERTY") + "\n";
                }
                msg += Translator.Translate("PROPERTY_NODE_ERROR_NO_LABVIEW_HELP");
                MessageBox.Show(msg, Translator.Translate("PROPERTY_NODE_ERROR_HELP_ERROR_TITLE"));
            }
        }

        private void mAvailablePropertiesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing an available property clears the panel's row selection so that only one
            // list has a selection, then shows that property's description.
            if (mAvailablePropertiesList.SelectedIndex >= 0)
            {
                mSelectedPropertyDisplay.SelectedRows.Clear();
                DisplayPropertyDescription((PropertyDefinition)mAvailablePropertiesList.SelectedItem);
                UpdateListSelectionControls();
            }
        }

        private void mSelectedPropertyDisplay_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            // The reverse of the available-list handler: a selected row clears the available
            // list's highlight. A row index past the end of the list resets the description.
            int first = mSelectedPropertyDisplay.SelectedRows.FirstSelectedRow;
            if (first >= 0)
            {
                mAvailablePropertiesList.SelectedIndex = -1;
                if (first < mSelectedPropertiesList.Count)
                {
                    DisplayPropertyDescription(mSelectedPropertiesList[first].Property);
                }
                else
                {
                    ClearPropertyDescription();
                }
                UpdateListSelectionControls();
            }
            // Runs on every selection change, including when no row is left selected.
            UpdateEnableState();
        }

        private void mAvailablePropertiesList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Space adds the highlighted available properties, as the arrow button and
            // double-click do.
            if (e.KeyChar == ' ')
            {
                DoSelectProperties();
            }
        }
        #endregion    

        /// <summary>
        /// Outside IsBLV the class path control is first refreshed for the new project. The project
        /// is then rechecked, which sets or clears a ProjectPath error.
        /// </summary>
        private void mProjectPathControl_CommittedValue(object sender, EventArgs e)
        {
            if (!IsBLV)
                UpdateClassPathValues();
            CheckProjectPath();
        }

        /// <summary>
        /// Re-evaluates the buttons that depend on the project path resolving.
        /// </summary>
        private void mProjectPathControl_AbsolutePathChanged()
            => UpdateEnableState();


        private void UpdateClassPathValues()
        {
            // Turns project-based class search on only when the project path resolves to a valid
            // absolute path, then refreshes the class control's value.
            bool validLVProject = mProjectPathControl.ContainsValidAbsolutePath;
            mClassPathControl.LVProjectSupportEnabled = validLVProject;
            mClassPathControl.UpdateControlsForProjectSearch(validLVProject);
            mClassPathControl.RefreshControlValue();
        }

        /// <summary>
        /// Validates through mStoredModule.IsProjectValid rather than the control text, and an
        /// empty relative path counts as valid. A failure records a ProjectPath error and returns;
        /// otherwise only a ProjectPath error is cleared.
        /// </summary>
        private void CheckProjectPath()
        {
            if (!string.IsNullOrEmpty(mProjectPathControl.RelativePath))
            {
                string errorText;
                if (!mStoredModule.IsProjectValid(out errorText))
                {
                    SetError( errorText, ErrorCategories.ProjectPath );
                    return;
                }
            }

            if (mCurrentErrorCategory == ErrorCategories.ProjectPath)
            {
                ClearError();
            }
        }

        /// <summary>
        /// A new class path reloads the available properties, discarding the chosen ones, and
        /// refreshes enable states. A ClassPath error is cleared only once the path resolves, and
        /// errors of other categories stay.
        /// </summary>
        private void mClassPathControl_AbsolutePathChanged()
        {
            UpdateControlsForNodeTypeChange();
            UpdateEnableState();
            if (mClassPathControl.ContainsValidAbsolutePath && mCurrentErrorCategory == ErrorCategories.ClassPath)
            {
                ClearError();
            }
        }

        private void mErrorProvider_Press(object sender, EventArgs e)
        {
            // Clears the library selection and the shown message.
            mNodeLibraryControl.SelectedIndex = -1;
            mErrorProvider.SetError(mNodeLibraryControl, "", true);
        }

        private void LVPropertyNodeSettingsDialog_SizeChanged(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Column widths follow the control's size; skipped in design mode.
                mSelectedPropertyDisplay.ResizeColumnsToFillControl(10);
            }
        }



        /// <summary>
        /// The Delete key removes the highlighted rows on key release, whatever modifiers are held.
        /// </summary>
        private void mSelectedPropertyDisplay_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DoDeselectProperties();
            }
        }

        private void mSelectedPropertyDisplay_KeyDown(object sender, KeyEventArgs e)
        {
            // A plain Delete is marked handled on key press so the panel does not act on it
            // itself; the removal happens in KeyUp.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the class for editing through the module wrapper. Success clears a ClassPath error
        /// and failure records one.
        /// </summary>
        private void mEditLVClassButton_Click(object sender, EventArgs e)
        {
            try
            {
                mStoredModule.EditClass();
                if (mCurrentErrorCategory == ErrorCategories.ClassPath)
                {
                    ClearError();
                }
            }
            catch (COMException comEx)
            {
                SetError( comEx.Message, ErrorCategories.ClassPath );
            }
        }

        /// <summary>
        /// Runs inside an edit on the selected steps: if BeginEdit returns false nothing happens,
        /// otherwise EndEdit always runs in finally. The create command is invoked for all selected
        /// modules with false as its single argument. The project path control then refreshes, and
        /// outside IsBLV the class control follows.
        /// </summary>
        private void mCreateProjectButton_Click(object sender, EventArgs e)
        {
            if (SelectedSteps.EditManager.BeginEdit(mCreateProjectButton))
            {
                try
                {
                    LVModuleCollectionPropertyNodeWrapper moduleCollection = new LVModuleCollectionPropertyNodeWrapper(IsBLV, SelectedSteps.Modules);
                    moduleCollection.CreateProjectInvoker.Invoke(mCreateProjectButton, new object[] { (bool)false });
                    mProjectPathControl.RefreshControlValue();
                    if (!IsBLV)
                        UpdateClassPathValues();
                    if (mCurrentErrorCategory == ErrorCategories.ProjectPath)
                    {
                        ClearError();
                    }
                }
                catch (COMException comEx)
                {
                    SetError(comEx.Message, ErrorCategories.ProjectPath);
                }
                finally
                {
                    SelectedSteps.EditManager.EndEdit();
                }
            }
        }

        /// <summary>
        /// Opens the project for editing through the module wrapper. Success clears a ProjectPath
        /// error and failure records one.
        /// </summary>
        private void mEditProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                mStoredModule.EditProject();
                if (mCurrentErrorCategory == ErrorCategories.ProjectPath)
                {
                    ClearError();
                }
            }
            catch (COMException comEx)
            {
                SetError(comEx.Message, ErrorCategories.ProjectPath);
            }
        }

        /// <summary>
        /// Shows the module selection dialog for the stored module; a non-global choice replaces
        /// the name in the read-only text box. Enable state is refreshed because, when IsBLV, OK
        /// requires that name.
        /// </summary>
        private void mSelectComponentButton_Click(object sender, EventArgs e)
        {
            try
            {
                bool isGlobal = false;
                string selectedComponentName = string.Empty;
                BLVSelectModuleDialog.Display(Engine, mStoredModule.GetModule() as PropertyObject, true, out isGlobal, out selectedComponentName);
                if (!isGlobal)
                {
                    mPropertyNodeVIQualifiedNameTextBox.Text = selectedComponentName;
                }
                if (mCurrentErrorCategory == ErrorCategories.ProjectPath)
                {
                    ClearError();
                }
                UpdateEnableState();
            }
            catch (COMException comEx)
            {
                SetError(comEx.Message, ErrorCategories.ProjectPath);
            }
        }
    }
}
