/*
 * Provides the settings panel for a LabVIEW NXG step module inside the TestStand sequence editor.
 * InitializeParameterPanel creates a parameter table in which each column id is served by its own
 * cell binder. Event handlers on that table guard array rows as they expand or collapse, validate
 * and refresh value expressions, and clear cached parameter data. The panel also saves and
 * restores the column and help-pane layout, resolves module paths, and handles the error-provider
 * button, which reloads or rebuilds the module or reconnects to the adapter. Shared state runs
 * through mPanelState and mErrorHandler, while mRefreshingContents switches the expand handler
 * into a silent mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using DragonNet;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ModuleUI
{
    /// <summary>
    /// This is the user control for module configuration
    /// </summary>
    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport, ILabVIEWNXGModuleSettingsCtrl
    {
        bool mBLVInitialized;
        /// <summary>
        /// While true, ExpandStateChanging never prompts; it only cancels Collapsed changes on
        /// array rows that use their default value.
        /// </summary>
        bool mRefreshingContents;
        ErrorHandler mErrorHandler;
        CommonLabVIEWPropertyPanelManager mParameterPanelManager;
        /// <summary>
        /// Holds status flags such as BLVNotResponding, which FindModulePath and
        /// mBLVErrorProvider_Press set and clear and which the BLVNotResponding property reads.
        /// </summary>
        BLVPanelState mPanelState;
        BackgroundWorker mBLVInitializer;
        BLVHelpPaneControl mCurrentBLVHelpPaneCtrl;
        /// <summary>
        /// Last layout passed to SetLayout; GetLayout falls back to its floating help size and
        /// location when no undocked help form exists.
        /// </summary>
        BLVModuleLayout mSavedModuleLayout;
        bool mIsDialogMode = false;
        const string CLASS_IDENTIFIER = "LabVIEW Class";
        private string mCachedBLVServerErrorMessage = string.Empty;
        private bool mUpdatePathControls = true;
        private string mBLVRTENotAvailableErrorMessage = string.Empty;
        private int mAdvanceSettingFormId = -1;
        /// <summary>
        /// Form id checked with FormCreated in GetLayout; it starts at -1.
        /// </summary>
        private int mBLVHelpUndockedPanelId = -1;
        private bool mIsHelpControlDocked = true;
        int mSelectionStart = 0;
        int mSelectionLength = -1;
        string mRelativeLookupString = "";

        /// <summary>
        /// Error code placed on a CheckExpression event when IsParameterMappingValid rejects an
        /// otherwise error-free expression.
        /// </summary>
        private const TSError ParameterMappingInvalidError = (TSError)(-17321);
        /// <summary>
        /// Context-change reason that NotifyOfContextChanged ignores instead of rebuilding the
        /// input window.
        /// </summary>
        private const NationalInstruments.TestStand.Interop.UI.ContextChangedReasons AdapterOptionsSetReason = (NationalInstruments.TestStand.Interop.UI.ContextChangedReasons)1;
        /// <summary>
        /// Category that ParameterExprTextBox_CommittedValue treats like an array category,
        /// triggering a rebuild of the input window.
        /// </summary>
        private const LabVIEWNXGParameterCategories ClusterParameterCategory = (LabVIEWNXGParameterCategories)3;

        #region Static Property Specifiers

        private static IPropertySpecifier sArrayElementCanHaveDefaultValuePropertySpecifier;
        private static INonModifyingMethodSpecifier sUsingDefaultValueForWholeArrayMethodSpecifier;
        private static IModifyingMethodSpecifier sDeleteUnusedArrayElementsMethodSpecifier;
        private static INonModifyingMethodSpecifier sIsParameterMappingValidMethodSpecifier;
        #endregion

        #region Data Members

        IPropertySpecifier mProjectPathSpecifier;

        IPropertySpecifier mGLLPathSpecifier;

        /// <summary>
        /// When set, the next error-provider press reloads the prototype with both flags true and
        /// then clears this field.
        /// </summary>
        bool mGllPathMismatch;

        bool mDialogTabSwitchDoesNotRequireToLoadGVI = false;

        // Dialog
        BLVInitializationCompleteDelegate mBLVInitializationCompleteDelegate = null;
        internal Action<bool> mOnRTEDelegate = null;
        int mSourceCodeFormId = -1;

        Button mOKButton = null;
        Button mCancelButton = null;
        TabPage mAdvancedTab = null;

        private string mGLLNotBuiltErrorMessage = string.Empty;
        /// <summary>
        /// Compared with the current error text in mBLVErrorProvider_Press; a match makes the press
        /// build the component before reloading.
        /// </summary>
        private string mBuildComponentErrorMessage = string.Empty;
        private DisableEarlyAccessUtility mEarlyAccessWatermarkUtility = null;

        #endregion

        #region Child Control Declarations

        System.ComponentModel.IContainer components;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mBLVPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectButtonPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mAdvancedSettingsButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mReloadModuleButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mEditProjectButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mBLVErrorProvider;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectPathPanel;
        private PathControlExtended mProjectPathControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mProjectPathLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mModulePanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mModuleButtonsPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mGVIHelpButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mEditGVIButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mShowFrontPanelButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mModuleControlPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mModulePathLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mModulePathControlPanel;
        private BLVPathControl mModuleQualifiedNamePathControl;
        private TSSplitContainer mLabVIEWNXGParameterHelpSplitContainer;
        private PropertyPanelControl mParametersPropertyPanelControl;
        private BLVHelpPaneControl mBLVHelpPaneCtrl;
        private System.Windows.Forms.Panel mInitializingBLVPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mInitializingBLVLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCreateGVIButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCreateProjectButton;
        private PathControlExtended mGllPathControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mGllPathLabel;
        private TSPanel mProjectAndModulePanel;
        private TSPanel mLVNXGSubPanel;
        private TSPanel mBuildConfigurationPanel;
        private TSComboBox mBuildConfigurationComboBox;
        private TSLabel mBuildConfigurationLabel;
        private TSGotoLocationButton mPropertyNodeCreateDialogButton;
        private TSPanel mCallTypePanel;
        private TSButton mGLLSourceCodeButton;
        private TSButton mDockUndockButton;
        private BLVPathControl mQualifiedNamePathControl;
        #endregion

        public StepLabVIEWNXGModuleSettingsCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Only records the hosting dialog's OK and Cancel buttons and its Advanced tab; nothing is
        /// wired here.
        /// </summary>
        public void SetDialogControls(Button OKButton, Button CancelButton, TabPage AdvancedTab)
        {
            mOKButton = OKButton;
            mCancelButton = CancelButton;
            mAdvancedTab = AdvancedTab;
        }

        public void SetDialogTabSwitchDoesNotRequireToLoadGVI(bool state)
        {
            this.mDialogTabSwitchDoesNotRequireToLoadGVI = state;
        }

        /// <summary>
        /// Reads the not-responding flag from the panel state; mBLVErrorProvider_Press uses it to
        /// choose between reloading and reconnecting.
        /// </summary>
        public bool BLVNotResponding
        {
            get
            {
                return mPanelState.GetState(StatusFlags.BLVNotResponding);
            }
        }

        /// <summary>
        /// True only when the accessor value is non-null and holds true; a null value counts as
        /// false.
        /// </summary>
        internal bool IsPerStepRTE
        {
            get
            {
                object isRTEAccessor = Modules.AutoDetectLVNXGRTAccessor.Value;
                return isRTEAccessor != null && (bool)isRTEAccessor;
            }
        }
        internal ErrorHandler StepErrorHandler
        {
            get { return mErrorHandler; }
        }
        /// <summary>
        /// Records the exception under the LOAD_GVI_FAILED category.
        /// </summary>
        void ILabVIEWNXGModuleSettingsCtrl.SetLoadGVIError(Exception e)
        {
            StepErrorHandler.SetError(e, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
        }

        /// <summary>
        /// Get the modules that belongs to this control's step
        /// </summary>
        LabVIEWNXGModuleCollection Modules
        {
            get
            {
                // The "as" cast yields null when the selected steps' module collection is not a
                // LabVIEWNXGModuleCollection.
                return SelectedSteps.Modules as LabVIEWNXGModuleCollection;
            }
        }
        /// <summary>
        /// Keeps this control's dialog flag and the property panel's InDialog setting in step.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            this.mIsDialogMode = isDialog;
            this.mParametersPropertyPanelControl.InDialog = isDialog;
        }

        #region Overrides

        /// <summary>
        /// Get a BLVModuleLayout used to save the layout
        /// </summary>
        /// <returns></returns>
        public BLVModuleLayout GetLayout()
        {
            // Starts from the saved layout's floating help size and location, so those values are
            // kept when the help form is not open.
            Size HelpFormSize = mSavedModuleLayout.FloatingHelpFormSize;
            Point HelpFormLocation = mSavedModuleLayout.FloatingHelpFormLocation;

            // If the undocked help form exists, its current help pane size and form location
            // replace the saved values.
            if (FormCreated(mBLVHelpUndockedPanelId))
            {
                StepSettingsForm helpFloatingForm = GetForm(mBLVHelpUndockedPanelId);
                BLVHelpUndockedPanel panel = (BLVHelpUndockedPanel)helpFloatingForm.SettingsPanel;
                HelpFormSize = panel.HelpPane.Size;
                HelpFormLocation = helpFloatingForm.Location;
            }
            // Bundles the live column set, splitter ratio, help geometry and docking state into a
            // new layout object.
            return new BLVModuleLayout(mParametersPropertyPanelControl.Columns,
                mLabVIEWNXGParameterHelpSplitContainer.SplitterRatio, HelpFormSize, HelpFormLocation, IsHelpControlDocked);
        }

        /// <summary>
        /// Restore the layout.
        /// </summary>
        /// <param name="layout">BLVModuleLayout used to restore the layout</param>
        public void SetLayout(BLVModuleLayout layout)
        {
            // Screen width might change, so it is important to calculate width per screen resolution.
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Name).Width = layout.NameColumnWidth;
            // Each width is taken from the stored layout by column id; the Log column is set only
            // when it exists.
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Type).Width = layout.TypeColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Direction).Width = layout.InOutColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Default).Width = layout.DefaultColumnWidth;
            DragonNet.HeaderManager.Column valueColumn = mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Value);
            valueColumn.Width = layout.ValueColumnWidth;
            // Without a Log column its stored width is added to the Value column, e.g. Value 200
            // and Log 60 give a Value width of 260, so the table keeps its total width.
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Log).Width = layout.LogColumnWidth;
            }
            else
            {
                // If this does not have a log column then combine the width of the log column with the value column
                valueColumn.Width += layout.LogColumnWidth;
            }
            // Docking state is restored through the IsHelpControlDocked property, and the layout
            // is kept so GetLayout can reuse its floating help values.
            mLabVIEWNXGParameterHelpSplitContainer.SplitterRatio = layout.ParametersSplitterRatio;
            this.IsHelpControlDocked = layout.HelpWindowDocked;
            this.mSavedModuleLayout = layout;
        }

        #endregion

        /// <summary>
        /// Get the fully qualified caption for the parameter.  Fully qualified captions include their parents' captions.
        /// </summary>
        private string GetFullCaption(LabVIEWNXGParameterRowData rowData)
        {
            // When the caption accessor cannot return a single value, the translated
            // MULTIPLE_VALUES text stands in for the caption.
            if (!rowData.CaptionAccessor.TryGetValue(out string caption))
            {
                caption = this.Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");
            }

            // Recurses up the parent chain until a row has no parent, so every ancestor's caption
            // is prefixed.
            LabVIEWNXGParameterRowData parentBLVRowData = rowData.GetParentBLVData();
            if (parentBLVRowData != null)
            {
                string parentCaption = GetFullCaption(parentBLVRowData);
                // Under an array parent the child caption is appended directly, while under other
                // parents a dot separates them; e.g. parent "Data" and child "X" give "Data.X".
                if (parentBLVRowData.IsArray)
                {
                    caption = parentCaption + caption;
                }
                else
                {
                    caption = parentCaption + "." + caption;
                }
            }
            return caption;
        }

        private void mParametersPropertyPanelControl_ExpandStateChanging(object sender,
            DragonNet.ExpandStateChangeEventArgs e)
        {
            // Rows that are not NXG parameter rows are left to the default expand behavior.
            LabVIEWNXGParameterRowData rowData = e.RowData as LabVIEWNXGParameterRowData;
            if (rowData == null)
            {
                return;
            }

            // We are in the middle of restoring the state of the control, or expanding/collapsing is not changed.
            // In order to prevent to pop up the message box repeatly, just set it to dafault value.
            if (mRefreshingContents)
            {
                // During a refresh, a Collapsed change on an array row that uses its default value
                // is cancelled without asking the user.
                if (e.Collapsed && rowData.IsArray && rowData.UseDefaultValueAccessor.TryGetValue(out bool useDefault) && useDefault)
                {
                    e.Cancel = true;
                }
            }
            // Prompt user to create default array elements if and when:
            // A) The app is about to collapse an array parameter 
            // B) This array has no array elements and it has a default value
            else if (e.Collapsed && rowData.IsArray && rowData.Elements.Count == 0 && rowData.DefaultArraySize > 0)
            {
                // A read-only property panel cancels the change outright.
                e.Cancel = mParametersPropertyPanelControl.ReadOnly;
                if (!e.Cancel)
                {
                    // The undo control is built before the edit so that BeginEdit and SetValue can
                    // record against it.
                    IUndoControl undoControl = new PropertyPanelRowExpandButton(mParametersPropertyPanelControl, rowData, Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION"));

                    // If the edit manager is read-only, the change is cancelled (see the else
                    // branch).
                    if (SelectedSteps.EditManager.ReadOnly == false)
                    {
                        // If we don't use the default value for the array, then we don't need to create default elements.
                        rowData.UseDefaultValueAccessor.TryGetValue(out bool useDefaultValue);
                        if (useDefaultValue)
                        {
                            string dialogText = Translator.Translate("PROMPT_CREATE_DEFAULT_ARRAY_ELEMENTS").Replace("%1", GetFullCaption(rowData));
                            string dialogTitle = Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");
                            // No is the default button; answering No cancels the change.
                            e.Cancel = MessageBox.Show(dialogText, dialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.No;

                            if (!e.Cancel)
                            {
                                // If necessary, modify the "Use Default Value" property
                                if (SelectedSteps.EditManager.BeginEdit(undoControl))
                                {
                                    // Turns off Use Default Value before creating the elements; if
                                    // creation fails, the change is cancelled.
                                    rowData.UseDefaultValueAccessor.SetValue(false, undoControl);
                                    e.Cancel = !rowData.CreateDefaultArrayElements();
                                }
                                SelectedSteps.EditManager.EndEdit();
                            }
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void mParametersPropertyPanelControl_ExpandStateChanged(object sender, DragonNet.ExpandStateChangeEventArgs e)
        {
            LabVIEWNXGParameterRowData rowData = e.RowData as LabVIEWNXGParameterRowData;
            if (rowData == null)
            {
                return;
            }
            // Only NXG parameter accessors have cached data to clear.
            LabVIEWNXGParameterAccessor accessor = rowData.PropertyObjectAccessor as LabVIEWNXGParameterAccessor;
            if (accessor == null)
            {
                return;
            }
            // The cache is cleared on the top-level parameter rather than on the row's own
            // accessor, so nested rows are re-read through it.
            LabVIEWNXGParameterAccessor parameterAccessor = GetTopParameter(accessor);
            parameterAccessor.ClearCachedData();
        }

        /// <summary>
        /// Follows ParentParameter links until one is null and returns that root; an accessor with
        /// no parent returns itself.
        /// </summary>
        private static LabVIEWNXGParameterAccessor GetTopParameter(
            LabVIEWNXGParameterAccessor parameterAccessor)
        {
            LabVIEWNXGParameterAccessor topParameter = parameterAccessor;
            while (topParameter.ParentParameter != null)
            {
                topParameter = topParameter.ParentParameter;
            }
            return topParameter;
        }


        public string FindModulePath(string fileToFind)
        {
            // Any exception is swallowed, so callers get an empty string whenever the path cannot
            // be resolved.
            string path = string.Empty;
            try
            {
                // Only the first selected step's module is consulted.
                LabVIEWNXGModule inModule = SelectedSteps[0].Module as LabVIEWNXGModule;
                if (IsRTE)
                {
                    // In case of RT Targets , only Project Path field will be visible
                    // Since the GLL is built at the runtime , Path-specified in the path control will be used for Framework 
                    //  Else nothing will be passed to use the default GLL location
                    int changedFlags;
                    // Uses the GLL path control only if HavePropertiesChanged reports a change and
                    // bit 16 is set in the changed flags; otherwise the path stays empty.
                    bool NotifyOfChange = HavePropertiesChanged(16, out changedFlags);
                    if (NotifyOfChange && ((changedFlags & 16) > 0))
                    {
                        path = mGllPathControl.AbsolutePath;
                    }
                }
                else
                {
                    // In case of Non RT Build target (Windows target type) , the GLL will be built at build time, and the path should be resolved as the Gll Path
                    LabVIEWNXGAdapter lvAdapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                    if (lvAdapter.IsActiveXServerConnectionValid)
                    {
                        string ModulePath = String.Empty;

                        // Returns a path only when the module's qualified name equals fileToFind
                        // exactly and the absolute VI path resolves.
                        if (inModule.ModuleQualifiedName == fileToFind && inModule.GetVIAbsolutePath(out ModulePath))
                        {
                            path = ModulePath;
                        }
                    }
                    else
                    {
                        // A lost connection records a not-responding error and sets the flag,
                        // which switches the next error-provider press to reconnecting.
                        mErrorHandler.SetError(Translator.Translate("LV_NXG_LOST_CONNECT", "LVNXG_ADAPTER"), ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false);
                        mPanelState.SetBLVNotResponding(true);
                    }
                }
            }
            catch (Exception)
            {
                //Just leave the path blank
            }
            return path;
        }

        private void mParametersPropertyPanelControl_PrepareContextMenu(object sender,
            PrepareContextMenuEventArgs e)
        {
            // The context menu shouldn't be used on the expressions and values
            // to cause problems
            if (e.EventColumnId == (int)ColumnId.Value)
            {
                // Clearing the menu suppresses it only for the Value column; other columns keep
                // theirs.
                e.ContextMenu = null;
            }
        }

        /// <summary>
        /// Delegates to the property panel; InitializeParameterPanel and SetLayout read it, so its
        /// value when InitializeParameterPanel runs decides whether a Log column is created.
        /// </summary>
        public bool SupportsParameterLogging
        {
            get
            {
                return mParametersPropertyPanelControl.SupportsParameterLogging;
            }
            set
            {
                mParametersPropertyPanelControl.SupportsParameterLogging = value;
            }
        }

        public bool HelpPanelCollapsed
        {
            // Collapses or shows Panel2 of the parameter/help split container.
            set { mLabVIEWNXGParameterHelpSplitContainer.Panel2Collapsed = value; }
            get { return mLabVIEWNXGParameterHelpSplitContainer.Panel2Collapsed; }
        }

        private void mBLVErrorProvider_Press(object sender, EventArgs e)
        {
            if (!BLVNotResponding)
            {
                // The blinking control attached to the reload button is passed on, so the reload
                // can act on that indicator.
                TSBlinkingButton blinkingControl = mBLVErrorProvider.GetBlinkingControl(mReloadModuleButton) as TSBlinkingButton;
                // A GLL path mismatch takes precedence over any other error and is cleared once
                // the reload has run.
                if (mGllPathMismatch)
                {
                    ReloadModulePrototype(blinkingControl, true, true);
                    mGllPathMismatch = false;
                }
                else if (mBuildComponentErrorMessage == mErrorHandler.GetError())
                {
                    mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED);
                    if (BuildComponent())
                    {
                        ReloadModulePrototype(blinkingControl, true, false);
                    }
                }
                else
                {
                    // Any other error just reloads the module prototype.
                    ReloadModulePrototype(blinkingControl, true, false);
                }

            }
            else
            {
                // The not-responding flag and error are cleared before reinitializing; if
                // Initialize throws a COMException, both are set again.
                LabVIEWNXGAdapter biAdapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                try
                {
                    mPanelState.SetBLVNotResponding(false);
                    mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING);
                    biAdapter.Initialize();
                    // A successful reconnect refreshes the whole panel's contents.
                    RefreshContents();
                }
                catch (COMException e1)
                {
                    mPanelState.SetBLVNotResponding(true);
                    mErrorHandler.SetError(e1, ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false, false);
                }
            }
        }

        /// <summary>
        /// Set the necessary handlers and create the column headers for the parameter panel
        /// that may get reloaded from the project.
        /// </summary>
        private void InitializeParameterPanel()
        {
            // Attach handlers that allow us to test the expanding/collapsing validations used in Step Settings           
            mParametersPropertyPanelControl.ExpandStateChanging += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanging);
            mParametersPropertyPanelControl.ExpandStateChanged += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanged);
            mParametersPropertyPanelControl.PrepareContextMenu += new DragonNet.PrepareContextMenuEventHandler(mParametersPropertyPanelControl_PrepareContextMenu);

            // Create the table header
            // Note:  Since mParameterPanelManager.AddColumn() will reparent the control, we must
            // create all the headers before we add any cells into any columns.  Failure to do so
            // will cause the cell widths to not size correctly to the header.

            BLVModuleLayout defaultLayout = new BLVModuleLayout(); //use defaults
            // Headers are added in display order (Name, Type, Direction, optional Log, Default,
            // Value) with default widths from a fresh layout.
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("NAME_COLUMN"), defaultLayout.NameColumnWidth, true, (int)ColumnId.Name);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("TYPE_COLUMN"), defaultLayout.TypeColumnWidth, true, (int)ColumnId.Type);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DIRECTION_COLUMN"), defaultLayout.InOutColumnWidth, false, (int)ColumnId.Direction);
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanelControl.Columns.Add(Translator.Translate("LOG_COLUMN"), defaultLayout.LogColumnWidth, true, (int)ColumnId.Log);
            }
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DEFAULT_COLUMN"), defaultLayout.DefaultColumnWidth, true, (int)ColumnId.Default);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("VALUE_COLUMN"), defaultLayout.ValueColumnWidth, true, (int)ColumnId.Value);

            // Create the special cell support controls
            ParameterNameCellBinder nameCellBinder = new ParameterNameCellBinder(mParametersPropertyPanelControl, new ParameterParameterCaptionPropertySpecifier(Translator), null);
            // Name, type and direction cells are shown as labels rather than editable text.
            nameCellBinder.TextBoxProperties.IsLabel = true;

            ParameterTypeCellBinder typeCellBinder = new ParameterTypeCellBinder(this, LabVIEWNXGParameterAccessor.TypeDisplayStringSpecifier, null);
            typeCellBinder.TextBoxProperties.IsLabel = true;

            // Maps the ASCII choice to false and the binary choice to true for the
            // pass-as-binary-string property.
            EnumerationItem[] stringPassingValues = new EnumerationItem[]
            {
                new EnumerationItem(Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER"), false),
                new EnumerationItem(Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER"), true)
            };
            ComboBoxPropertyPanelCellBinder stringComboCellBinder =
                new ComboBoxPropertyPanelCellBinder(new ParameterPassAsBinaryStringPropertySpecifier(), "CHANGE_STRING_PASSING");
            stringComboCellBinder.ComboBoxProperties.ComboBoxItems = stringPassingValues;

            StringParameterArrayTypeCellBinder stringArrayCellBinder = new StringParameterArrayTypeCellBinder(this, new ParameterPassAsBinaryStringPropertySpecifier(), "CHANGE_STRING_PASSING");
            // Each combo box created for a string-array cell gets a commit handler that repaints
            // the table.
            stringArrayCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(stringArrayCellBinder_ControlCreated);

            TextBoxPropertyPanelCellBinder parameterDirTextBoxBinder =
                new TextBoxPropertyPanelCellBinder(new ParameterDirectionPropertySpecifier(Translator), null);
            parameterDirTextBoxBinder.TextBoxProperties.IsLabel = true;

            ParameterUseDefaultCellBinder defaultCellBinder =
                new ParameterUseDefaultCellBinder(new ParameterUseDefaultValuePropertySpecifier(Translator), "CHANGE_DEFAULT");
            defaultCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(defaultCellBinder_ControlCreated);

            // Translated text handed to the value specifier as its special value.
            string specialValue = Translator.Translate("SPEC_MOD_DLG_USING_CONFIG_VALUE", "LVNXG_ADAPTER");
            ParameterValueCellBinder valueCellBinder = new ParameterValueCellBinder(this, new ParameterValuePropertySpecifier(this, specialValue), "CHANGE_VALUE");
            // Value editors get commit, context-change and expression-check handlers when created,
            // and evaluation arguments on request.
            valueCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(valueCellBinder_ControlCreated);
            valueCellBinder.GetEvaluationArgs += new ExprTextBoxPropertyPanelCellBinder.GetEvaluationArgsEventHandler(valueCellBinder_GetEvaluationArgs);

            TextBoxPropertyPanelCellBinder complexValueTextBoxBinder = 
                new TextBoxPropertyPanelCellBinder(new LabVIEWNXGParameterComplexValueExprPropertySpecifier(Translator), "CHANGE_EXPR_VAL");

            // The manager is created only after all headers exist, as the note above requires.
            mParameterPanelManager = new CommonLabVIEWPropertyPanelManager(mParametersPropertyPanelControl);
            mParameterPanelManager.AddColumn(ColumnId.Name, nameCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Type, typeCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Direction, parameterDirTextBoxBinder);
            if (SupportsParameterLogging)
            {
                mParameterPanelManager.AddColumn(ColumnId.Log, new CommonLabVIEWLogCellBinder());
            }
            mParameterPanelManager.AddColumn(ColumnId.Default, defaultCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Value, valueCellBinder);
            // String, StringArray and Complex get binders but no header column of their own.
            mParameterPanelManager.AddColumn(ColumnId.String, stringComboCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.StringArray, stringArrayCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Complex, complexValueTextBoxBinder);

            // Parameters are looked up from the step's GVI call parameter array, and nested items
            // from each parameter's element array.
            mParameterPanelManager.RootData = new LabVIEWNXGParameterRootData(mParameterPanelManager);
            mParameterPanelManager.ArrayLookupString = "TS.SData.GVICall.Parameters";
            mParameterPanelManager.ChildArrayLookupString = "ArrayOrClusterElements";
        }

        private void stringArrayCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            // The created control is cast directly to a combo box before hooking its commit event.
            TSComboBox comboBox = e.Control as TSComboBox;
            comboBox.CommittedValue += ParameterStringArrayComboBox_CommittedValue;
        }

        private void ParameterStringArrayComboBox_CommittedValue(object sender, EventArgs e)
        {
            // If the value column has more elements than the control can display, we need to refresh the contents for every elemnt in the string array
            mParametersPropertyPanelControl.Invalidate();
        }

        private void valueCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            // The created control is treated as an expression text box, and all three of its
            // events are hooked.
            TSExprTextBox tsExprTextBox = e.Control as TSExprTextBox;

            tsExprTextBox.CommittedValue += new EventHandler(ParameterExprTextBox_CommittedValue);
            tsExprTextBox.ContextChanged += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEventHandler(ParameterExprTextBox_ContextChanged);
            tsExprTextBox.CheckExpressionEvent += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_CheckExpressionEventHandler(ParameterExprTextBox_CheckExpressionEvent);
        }

        private void ParameterExprTextBox_CheckExpressionEvent(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_CheckExpressionEvent e)
        {
            var tsExprTextBox = sender as TSExprTextBox;

            // The mapping check runs only when the expression has no other error, so an existing
            // error is never overwritten.
            if (e.errorCode == TSError.TS_Err_NoError && !IsParameterMappingValid(tsExprTextBox.PropertySource as LabVIEWNXGParameterAccessor, out string errorMsg))
            {
                e.errorCode = ParameterMappingInvalidError;

                // The error spans the whole text, from 0 to TextLength, and carries the message
                // returned by the mapping check.
                e.errorStartPosition = 0;
                e.errorEndPosition = tsExprTextBox.TextLength;
                e.errorDescription = errorMsg;
            }
        }

        private void ParameterExprTextBox_ContextChanged(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEvent e)
        {
            NotifyOfContextChanged(sender, e);
        }

        /// <summary>
        /// Public so other editors can forward context changes; every reason except the
        /// adapter-options one rebuilds the input window and repaints.
        /// </summary>
        public void NotifyOfContextChanged(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEvent e)
        {
            if (e.reason != AdapterOptionsSetReason)
            {
                mParametersPropertyPanelControl.RecreateInputWindow(1);
                mParametersPropertyPanelControl.Invalidate();
            }
        }

        private void ParameterExprTextBox_CommittedValue(object sender, EventArgs e)
        {
            // The value has changed behind the scenes, invalidate the cached data so all columns get the correct data
            LabVIEWNXGParameterAccessor parameterAccessor = (sender as TSExprTextBox).PropertySource as LabVIEWNXGParameterAccessor;
            // A complex-part accessor also clears its parent's cache, because the parent's value
            // is built from its parts.
            if (parameterAccessor is LabVIEWNXGComplexPartParameterAccessor)
            {
                parameterAccessor.ParentParameter.ClearCachedData();
            }

            LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
            // Cluster and array values feed their child rows, so the input window is rebuilt and
            // the table repainted for them only.
            if (category == ClusterParameterCategory || LabVIEWNXGParameterUtils.IsArray(category))
            {
                mParametersPropertyPanelControl.RecreateInputWindow(1);
                mParametersPropertyPanelControl.Invalidate();
            }
        }
    }
}
