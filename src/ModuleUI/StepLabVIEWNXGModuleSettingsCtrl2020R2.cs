/*
 * Provides the step settings panel for a module call: a parameter grid with a help pane, controls
 * for the project, library and module paths, and error recovery for the adapter connection.
 * InitializeParameterPanel builds the grid's columns and cell binders. The grid's expand,
 * context-menu and expression-editor events then route back into this class. Those handlers read
 * the selected steps, the shared mPanelState flags and mErrorHandler. GetLayout and SetLayout save
 * and restore the column widths, splitter ratio and help-window placement.
 * SupportsParameterLogging must be set before InitializeParameterPanel and SetLayout run, because
 * both add or size the log column only when it is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments;

using Engine = NationalInstruments.TestStand.Interop.API;
using System.Diagnostics.Contracts;


using NationalInstruments.TestStand.Interop.AdapterAPI;
using System.Resources;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

using EngineTS = NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport, ILabVIEWNXGModuleSettingsCtrl
    {
        #region Members

        bool mBLVInitialized = false;
        /// <summary>
        /// Read by the expand handler to choose between the user-driven path (prompting and
        /// creating default array elements) and the refresh path (keeping default-valued arrays
        /// collapsed).
        /// </summary>
        bool mRefreshingContents = false;

        /// <summary>
        /// Holds the current error by category; FindModulePath and the error-provider handler set
        /// and clear entries in it, and the press handler compares its text to
        /// mBuildComponentErrorMessage.
        /// </summary>
        ErrorHandler mErrorHandler;

        /// <summary>
        /// Created in InitializeParameterPanel; maps each ColumnId to the cell binder that draws
        /// and edits that column.
        /// </summary>
        CommonLabVIEWPropertyPanelManager mParameterPanelManager = null;
        /// <summary>
        /// Status flags shared across the panel; BLVNotResponding reads the not-responding flag
        /// that FindModulePath and the error-provider handler set.
        /// </summary>
        BLVPanelState mPanelState;
        private BackgroundWorker mBLVInitializer;  // This backgroundworker will initialize BLVServer
        BLVHelpPaneControl mCurrentBLVHelpPaneCtrl;                 // Design Time exposed Control to talk to Back End BLVServer.
        /// <summary>
        /// Starts at -1; GetLayout reads the floating help form's size and location only when
        /// FormCreated reports a form for this id.
        /// </summary>
        int mBLVHelpUndockedPanelId = -1;
        bool mIsHelpControlDocked = true;
        /// <summary>
        /// Stored by SetLayout; GetLayout falls back to its floating help size and location when no
        /// floating help form exists.
        /// </summary>
        BLVModuleLayout mSavedModuleLayout;
        bool mIsDialogMode;

        static NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier sArrayElementCanHaveDefaultValuePropertySpecifier = null;
        static NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier sUsingDefaultValueForWholeArrayMethodSpecifier = null;
        static NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier sDeleteUnusedArrayElementsMethodSpecifier = null;
        static NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier sIsParameterMappingValidMethodSpecifier = null;
        NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier mProjectPathSpecifier;
        NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier mGLLPathSpecifier;
        bool mDialogTabSwitchDoesNotRequireToLoadGVI = false;
        BLVInitializationCompleteDelegate mBLVInitializationCompleteDelegate;
        #endregion

        Button mOKButton;
        Button mCancelButton;

        #region Public
        const string CLASS_IDENTIFIER = "LabVIEW Class";
        /// <summary>
        /// Only stores the two button references.
        /// </summary>
        public void SetDialogControls(Button OKButton, Button CancelButton)
        {
            mOKButton = OKButton;
            mCancelButton = CancelButton;
        }

        public void SetDialogTabSwitchDoesNotRequireToLoadGVI(bool state)
        {
            this.mDialogTabSwitchDoesNotRequireToLoadGVI = state;
        }

        string mCachedBLVServerErrorMessage = string.Empty;
        bool mUpdatePathControls = true;
        string mBLVRTENotAvailableErrorMessage = string.Empty;

        /// <summary>
        /// Returns whether the BLV server is not responding.
        /// </summary>
        public bool BLVNotResponding
        {
            // Reads the flag from mPanelState; mBLVErrorProvider_Press uses it to choose between
            // reloading the module and reinitializing the adapter.
            get { return mPanelState.GetState(StatusFlags.BLVNotResponding); }
        }

        internal ErrorHandler StepErrorHandler
        {
            get { return mErrorHandler; }
        }
        /// <summary>
        /// Records the exception under the LOAD_GVI_FAILED category, which the error-provider
        /// handler clears before it rebuilds the component.
        /// </summary>
        void ILabVIEWNXGModuleSettingsCtrl.SetLoadGVIError(Exception e)
        {
            StepErrorHandler.SetError(e, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
        }
        #endregion

        #region Private
        int mSelectionStart = 0;

        /// <summary>
        /// Uses an "as" cast, so it yields null when the selected steps hold a different collection
        /// type.
        /// </summary>
        LabVIEWNXGModuleCollection Modules
        {
            get { return SelectedSteps.Modules as LabVIEWNXGModuleCollection; }
        }
        #endregion

        #region Windows Forms Designer

        int mSelectionLength = -1;
        string mRelativeLookupString = "";
        /// <summary>
        /// When true, pressing the error provider reloads the module prototype with its third flag
        /// set, then resets this field to false.
        /// </summary>
        private bool mGllPathMismatch;
        string mGLLNotBuiltErrorMessage = string.Empty;
        /// <summary>
        /// Compared with the current error text: when they match, pressing the error provider
        /// rebuilds the component before reloading.
        /// </summary>
        string mBuildComponentErrorMessage = string.Empty;

        NationalInstruments.TestStand.SeqEdit.Support.AdapterCfg mAdapterConfig = null;
        private const string EditorViewLookup = "_GVIAdp_EditorView";
        private const string devModeIcon = "NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Component.ico";
        private const string rteModeIcon = "NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Project.ico";

        private System.ComponentModel.IContainer components;
        private TSPanel mBLVPanel;
        private TSPanel mProjectPanel;
        private TSPanel mProjectButtonPanel;
        private TSButton mToggleMode;
        private TSButton mReloadModuleButton;
        private TSButton mEditProjectButton;
        private TSErrorProvider mBLVErrorProvider;
        private TSPanel mProjectPathPanel;
        private PathControlExtended mProjectPathControl;
        private TSLabel mProjectPathLabel;
        private TSPanel mModulePanel;
        private TSPanel mModuleButtonsPanel;
        private TSButton mGVIHelpButton;
        private TSButton mEditGVIButton;
        private TSButton mShowFrontPanelButton;
        private TSPanel mModuleControlPanel;
        private TSLabel mModulePathLabel;
        private TSPanel mModulePathControlPanel;
        private BLVPathControl mModuleQualifiedNamePathControl;
        private TSSplitContainer mLabVIEWNXGParameterHelpSplitContainer;
        private PropertyPanelControl mParametersPropertyPanelControl;
        private BLVHelpPaneControl mBLVHelpPaneCtrl;
        private System.Windows.Forms.Panel mInitializingBLVPanel;
        private TSLabel mInitializingBLVLabel;
        private TSButton mCreateGVIButton;
        private TSButton mCreateProjectButton;
        private PathControlExtended mGllPathControl;
        private TSLabel mGllPathLabel;
        private TSPanel mProjectAndModulePanel;
        private TSPanel mLVNXGSubPanel;
        private TSPanel mBuildConfigurationPanel;
        private TSComboBox mBuildConfigurationComboBox;
        private TSLabel mBuildConfigurationLabel;
        private TSGotoLocationButton mPropertyNodeCreateDialogButton;
        private TSPanel mCallTypePanel;
        private TSButton mDockUndockButton;
        private BLVPathControl mQualifiedNamePathControl;

        public StepLabVIEWNXGModuleSettingsCtrl2020R2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the mode and passes it on to the parameter grid's InDialog setting.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            mIsDialogMode = isDialog;
            mParametersPropertyPanelControl.InDialog = isDialog;
        }

        /// <summary>
        /// Starts from the saved floating size and location, and replaces them with live values
        /// when a floating help form is open. With no form, the values from the last SetLayout come
        /// back unchanged.
        /// </summary>
        public BLVModuleLayout GetLayout()
        {
            Size size = mSavedModuleLayout.FloatingHelpFormSize;
            Point location = mSavedModuleLayout.FloatingHelpFormLocation;

            if (FormCreated(mBLVHelpUndockedPanelId))
            {
                StepSettingsForm form = GetForm(mBLVHelpUndockedPanelId);
                // The size comes from the undocked panel's help pane rather than the form, so it
                // records the pane's own size.
                size = ((BLVHelpUndockedPanel)form.SettingsPanel).HelpPane.Size;
                location = form.Location;
            }
            return new BLVModuleLayout(mParametersPropertyPanelControl.Columns, mLabVIEWNXGParameterHelpSplitContainer.SplitterRatio, size, location, IsHelpControlDocked);
        }

        public void SetLayout(BLVModuleLayout layout)
        {
            // Looks up columns by id, so InitializeParameterPanel must already have added them;
            // the Log column exists only when logging is supported.
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Name).Width = layout.NameColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Type).Width = layout.TypeColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Direction).Width = layout.InOutColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Default).Width = layout.DefaultColumnWidth;
            DragonNet.HeaderManager.Column valueColumn = mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Value);
            valueColumn.Width = layout.ValueColumnWidth;
            // Without a Log column, its saved width is folded into the Value column. For example,
            // a value width of 200 and a log width of 50 give a Value column 250 wide, so the
            // total grid width is kept.
            if (SupportsParameterLogging)
                mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Log).Width = layout.LogColumnWidth;
            else
                valueColumn.Width += layout.LogColumnWidth;
            mLabVIEWNXGParameterHelpSplitContainer.SplitterRatio = layout.ParametersSplitterRatio;
            IsHelpControlDocked = layout.HelpWindowDocked;
            // Saved last so a later GetLayout can fall back to this layout's floating help size
            // and location.
            mSavedModuleLayout = layout;
        }

        /// <summary>
        /// Builds the caption recursively up the parent chain. An array parent's caption is joined
        /// to the child's directly, and any other parent's is joined with a dot. For example, a
        /// cluster "Data" with child "X" gives "Data.X". When the selected steps disagree on a
        /// caption, the translated multiple-values text is used in its place.
        /// </summary>
        private string GetFullCaption(LabVIEWNXGParameterRowData rowData)
        {
            string caption;

            if (!rowData.CaptionAccessor.TryGetValue(out caption))
                caption = Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");

            LabVIEWNXGParameterRowData blvData = rowData.GetParentBLVData();
            if (blvData != null)
            {
                string parentCaption = GetFullCaption(blvData);

                if (blvData.IsArray)
                    caption = parentCaption + caption;
                else
                    caption = parentCaption + "." + caption;
            }

            return caption;
        }

        /// <summary>
        /// Handles rows about to change expand state. During a user action on a collapsed array
        /// with no elements but a positive default size, it may create the default elements under
        /// an undo step. During a refresh, it keeps default-valued arrays collapsed.
        /// </summary>
        private void mParametersPropertyPanelControl_ExpandStateChanging(object sender, DragonNet.ExpandStateChangeEventArgs e)
        {
            LabVIEWNXGParameterRowData rowData = e.RowData as LabVIEWNXGParameterRowData;

            if (rowData == null)
                return;

            if (!mRefreshingContents)
            {
                if (e.Collapsed)
                {
                    if (rowData.IsArray)
                    {
                        // An empty element list with a positive default size means there is
                        // nothing to show until the default elements are created.
                        if (rowData.Elements.Count == 0 && (rowData.DefaultArraySize > 0))
                        {
                            // A read-only grid cancels the change at once, so nothing is created.
                            e.Cancel = mParametersPropertyPanelControl.ReadOnly;

                            if (!e.Cancel)
                            {
                                // The undo control is built before the edit starts so that the
                                // flag change below is recorded in it.
                                NationalInstruments.TestStand.SeqEdit.Support.IUndoControl undoControl =
                                    new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelRowExpandButton(mParametersPropertyPanelControl,
                                                                  rowData, Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION"));

                                if (!SelectedSteps.EditManager.ReadOnly)
                                {
                                    bool useDefaultValue;

                                    // The user is prompted only when the array currently uses its
                                    // default value; otherwise the change proceeds without
                                    // creating elements.
                                    rowData.UseDefaultValueAccessor.TryGetValue<bool>(out useDefaultValue);
                                    if (useDefaultValue)
                                    {
                                        string message = Translator.Translate("PROMPT_CREATE_DEFAULT_ARRAY_ELEMENTS").Replace("%1", GetFullCaption(rowData));
                                        string caption = Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");
                                        // No is the default button, and answering No cancels the
                                        // change.
                                        e.Cancel = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No;

                                        if (!e.Cancel)
                                        {
                                            // Changes are applied only if BeginEdit succeeds, but
                                            // EndEdit is called either way to close the edit.
                                            if (SelectedSteps.EditManager.BeginEdit(undoControl))
                                            {
                                                // The use-default flag is cleared before the
                                                // elements are created; if creation reports failure,
                                                // the change is cancelled.
                                                rowData.UseDefaultValueAccessor.SetValue(false, undoControl);

                                                e.Cancel = !rowData.CreateDefaultArrayElements();
                                            }

                                            SelectedSteps.EditManager.EndEdit();
                                        }
                                    }
                                }
                                else
                                {
                                    // A read-only edit manager blocks the change, even when the
                                    // grid itself is editable.
                                    e.Cancel = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                bool cancel;

                // During a refresh, a collapsed array row whose use-default value reads true stays
                // collapsed; every other row proceeds.
                if (e.Collapsed)
                {
                    if (rowData.IsArray)
                    {
                        if (rowData.UseDefaultValueAccessor.TryGetValue<bool>(out cancel) && cancel)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a path for the first selected step's module, or an empty string. In RTE mode it
        /// returns the library path control's value only when the changed-property mask has bit 16
        /// set, and it does not look at fileToFind. In the other mode it returns the module's
        /// absolute path only when the qualified name equals fileToFind. Any exception yields an
        /// empty string.
        /// </summary>
        public string FindModulePath(string fileToFind)
        {
            string result = string.Empty;

            try
            {
                LabVIEWNXGModule module = SelectedSteps[0].Module as LabVIEWNXGModule;

                if (IsRTE)
                {
                    const int kGllPathProperty = 16;
                    int modified;
                    // Bit test: for example, a modified mask of 20 gives 20 & 16 = 16, which is
                    // greater than zero, so the path is returned; a mask of 4 gives 0.
                    if (HavePropertiesChanged(kGllPathProperty, out modified) && (modified & kGllPathProperty) > 0)
                    {
                        result = this.mGllPathControl.AbsolutePath;
                    }
                }
                else //For DE mode
                {
                    // Looks up the adapter by key name. A lost connection records a not-responding
                    // error and sets the flag, so the error provider's next press reinitializes
                    // the adapter.
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter lv = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
                    if (lv.IsActiveXServerConnectionValid)
                    {
                        string absPath = string.Empty;
                        if (module.ModuleQualifiedName == fileToFind && module.GetVIAbsolutePath(out absPath))
                        {
                            result = absPath;
                        }
                    }
                    else
                    {
                        mErrorHandler.SetError(this.Translator.Translate("LV_NXG_LOST_CONNECT", "LVNXG_ADAPTER"), ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false);
                        mPanelState.SetBLVNotResponding(true);
                    }
                }
            }
            catch (Exception)
            { }
            return result;
        }

        /// <summary>
        /// After a row expands or collapses, clears the cached data on the outermost parameter that
        /// owns the row, so a nested row invalidates its whole parameter tree.
        /// </summary>
        private void mParametersPropertyPanelControl_ExpandStateChanged(object sender, DragonNet.ExpandStateChangeEventArgs e)
        {
            LabVIEWNXGParameterRowData paramData = e.RowData as LabVIEWNXGParameterRowData;

            if (paramData != null)
            {
                LabVIEWNXGParameterAccessor paramAccessor = paramData.PropertyObjectAccessor as LabVIEWNXGParameterAccessor;

                if (paramAccessor != null)
                {
                    LabVIEWNXGParameterAccessor topLevelPropertyAccessor = GetTopParameter(paramAccessor);

                    topLevelPropertyAccessor.ClearCachedData();
                }
            }
        }

        /// <summary>
        /// Follows ParentParameter until it reaches null; it returns the argument itself when the
        /// argument has no parent.
        /// </summary>
        private static LabVIEWNXGParameterAccessor GetTopParameter(LabVIEWNXGParameterAccessor parameterAccessor)
        {
            LabVIEWNXGParameterAccessor topParameter = parameterAccessor;
            while (topParameter.ParentParameter != null)
            {
                topParameter = topParameter.ParentParameter;
            }

            return topParameter;
        }

        private void mParametersPropertyPanelControl_PrepareContextMenu(object sender, DragonNet.PrepareContextMenuEventArgs e)
        {
            //Don't show a context menu for the value column.
            const int kValueColumn = (int)ColumnId.Value;
            if (e.EventColumnId == kValueColumn)
                e.ContextMenu = null;
        }

        /// <summary>
        /// Forwards to the grid. It must be set before InitializeParameterPanel and SetLayout,
        /// because both add or size the Log column only when this is true.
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

        /// <summary>
        /// Collapsing the split container's second panel hides the help pane and leaves the
        /// parameter grid.
        /// </summary>
        public bool HelpPanelCollapsed
        {
            get
            {
                return mLabVIEWNXGParameterHelpSplitContainer.Panel2Collapsed;
            }
            set
            {
                mLabVIEWNXGParameterHelpSplitContainer.Panel2Collapsed = value;
            }
        }

        /// <summary>
        /// Responds to a press on the error provider. When the adapter is responding, it reloads
        /// the module prototype, first rebuilding the component if the current error is the build
        /// error. When it is not responding, it reinitializes the adapter and refreshes the panel.
        /// </summary>
        private void mBLVErrorProvider_Press(object sender, EventArgs e)
        {
            if (!BLVNotResponding)
            {
                TSBlinkingButton blinkingControl = mBLVErrorProvider.GetBlinkingControl(mReloadModuleButton);
                if (mGllPathMismatch)
                {
                    // The mismatch case reloads with the third flag set; the other reload calls
                    // below pass it as false.
                    ReloadModulePrototype(blinkingControl, true, true, true);
                    mGllPathMismatch = false;
                }
                else
                {
                    // Exact text match against the stored build message. The LOAD_GVI_FAILED error
                    // is cleared before building, and the reload runs only when BuildComponent
                    // returns true.
                    if (mBuildComponentErrorMessage == mErrorHandler.GetError())
                    {
                        mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, false);
                        if (BuildComponent())
                        {
                            ReloadModulePrototype(blinkingControl, true, false, true);
                        }
                    }
                    else {
                        ReloadModulePrototype(blinkingControl, true, false, true);
                    }
                }
            }
            else
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter lv = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
                try
                {
                    //Not clearing the BLVNotResponding state the message message won't get cleared due to the way the design is
                    mPanelState.SetBLVNotResponding(false);
                    mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false);
                    // The flag and error are cleared before Initialize, so RefreshContents runs
                    // with a clean state when the connection comes back.
                    lv.Initialize();
                    RefreshContents();
                }
                catch (COMException ex)
                {
                    // On a COM failure the flag and error are set again, so the next press retries
                    // the reinitialization.
                    mPanelState.SetBLVNotResponding(true);
                    mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.BLV_NOT_RESPONDING, false, false);
                }
            }
        }
        /// <summary>
        /// Wires the grid's expand and context-menu events, then adds the visible columns in
        /// display order with default widths from a new layout. Next it creates a cell binder for
        /// each column and registers them by ColumnId in a new panel manager. The String,
        /// StringArray and Complex ids get binders here but no header column.
        /// </summary>
        private void InitializeParameterPanel()
        {
            // Parameters Panel
            mParametersPropertyPanelControl.ExpandStateChanging += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanging);
            mParametersPropertyPanelControl.ExpandStateChanged += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanged);
            mParametersPropertyPanelControl.PrepareContextMenu += new DragonNet.PrepareContextMenuEventHandler(mParametersPropertyPanelControl_PrepareContextMenu);

            // Set up columns and Binders
            BLVModuleLayout layout = new BLVModuleLayout();

            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("NAME_COLUMN"), layout.NameColumnWidth, true, (int)ColumnId.Name);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("TYPE_COLUMN"), layout.TypeColumnWidth, true, (int)ColumnId.Type);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DIRECTION_COLUMN"), layout.InOutColumnWidth, false, (int)ColumnId.Direction);
            if (SupportsParameterLogging)
                mParametersPropertyPanelControl.Columns.Add(Translator.Translate("LOG_COLUMN"), layout.LogColumnWidth, true, (int)ColumnId.Log);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DEFAULT_COLUMN"), layout.DefaultColumnWidth, true, (int)ColumnId.Default);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("VALUE_COLUMN"), layout.ValueColumnWidth, true, (int)ColumnId.Value);

            //Name
            ParameterNameCellBinder nameBinder = new ParameterNameCellBinder(mParametersPropertyPanelControl,
                                            new ParameterParameterCaptionPropertySpecifier(Translator),
                                             null);

            // Name, type and direction cells are marked as labels.
            nameBinder.TextBoxProperties.IsLabel = true;

            //Type
            ParameterTypeCellBinder typeBinder = new ParameterTypeCellBinder(this, LabVIEWNXGParameterAccessor.TypeDisplayStringSpecifier, null);

            typeBinder.TextBoxProperties.IsLabel = true;

            //String ASCII/Binary Type
            NationalInstruments.TestStand.SeqEdit.Support.EnumerationItem[] stringItems = {
                        new NationalInstruments.TestStand.SeqEdit.Support.EnumerationItem(Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER"), false),
                        new NationalInstruments.TestStand.SeqEdit.Support.EnumerationItem(Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER"), true)
                    };

            NationalInstruments.TestStand.SeqEdit.Support.ComboBoxPropertyPanelCellBinder stringBinder =
                new NationalInstruments.TestStand.SeqEdit.Support.ComboBoxPropertyPanelCellBinder(new ParameterPassAsBinaryStringPropertySpecifier(), "CHANGE_STRING_PASSING");
            stringBinder.ComboBoxProperties.ComboBoxItems = stringItems;

            StringParameterArrayTypeCellBinder stringArrayBinder = new StringParameterArrayTypeCellBinder(this, new ParameterPassAsBinaryStringPropertySpecifier(), "CHANGE_STRING_PASSING");
            // Hooks each created combo box so that a committed choice repaints the grid.
            stringArrayBinder.ControlCreated += stringArrayCellBinder_ControlCreated;

            //Direction
            NationalInstruments.TestStand.SeqEdit.Support.TextBoxPropertyPanelCellBinder directionBinder =
                new NationalInstruments.TestStand.SeqEdit.Support.TextBoxPropertyPanelCellBinder(new ParameterDirectionPropertySpecifier(Translator), null);

            directionBinder.TextBoxProperties.IsLabel = true;

            //Use Default
            ParameterUseDefaultCellBinder useDefaultBinder =
                new ParameterUseDefaultCellBinder(new ParameterUseDefaultValuePropertySpecifier(Translator), "CHANGE_DEFAULT");
            useDefaultBinder.ControlCreated += defaultCellBinder_ControlCreated;


            //Value
            //Value - Expression
            string specifyModDlgVal = this.Translator.Translate("SPEC_MOD_DLG_USING_CONFIG_VALUE", "LVNXG_ADAPTER");
            // The value binder's controls get commit, context and expression-check handlers in
            // valueCellBinder_ControlCreated, and evaluation arguments come from
            // valueCellBinder_GetEvaluationArgs.
            ParameterValueCellBinder valueExprBinder =
                new ParameterValueCellBinder(this, new ParameterValuePropertySpecifier(this, specifyModDlgVal), "CHANGE_VALUE");
            valueExprBinder.ControlCreated += valueCellBinder_ControlCreated;
            valueExprBinder.GetEvaluationArgs += valueCellBinder_GetEvaluationArgs;


            //Value - Complex
            NationalInstruments.TestStand.SeqEdit.Support.TextBoxPropertyPanelCellBinder complexValueBinder =
               new NationalInstruments.TestStand.SeqEdit.Support.TextBoxPropertyPanelCellBinder(
                   new LabVIEWNXGParameterComplexValueExprPropertySpecifier(Translator), "CHANGE_EXPR_VAL");

            mParameterPanelManager = new CommonLabVIEWPropertyPanelManager(this.mParametersPropertyPanelControl);
            mParameterPanelManager.AddColumn(ColumnId.Name, nameBinder);
            mParameterPanelManager.AddColumn(ColumnId.Type, typeBinder);
            mParameterPanelManager.AddColumn(ColumnId.Direction, directionBinder);
            if (SupportsParameterLogging)
                mParameterPanelManager.AddColumn(ColumnId.Log, new CommonLabVIEWLogCellBinder());
            mParameterPanelManager.AddColumn(ColumnId.Default, useDefaultBinder);
            mParameterPanelManager.AddColumn(ColumnId.Value, valueExprBinder);
            mParameterPanelManager.AddColumn(ColumnId.String, stringBinder);
            mParameterPanelManager.AddColumn(ColumnId.StringArray, stringArrayBinder);
            mParameterPanelManager.AddColumn(ColumnId.Complex, complexValueBinder);

            // The root data and lookup strings tell the manager where the parameter array lives
            // and what name nested array or cluster elements use.
            mParameterPanelManager.RootData = new LabVIEWNXGParameterRootData(mParameterPanelManager);
            mParameterPanelManager.ArrayLookupString = "TS.SData.GVICall.Parameters";
            mParameterPanelManager.ChildArrayLookupString = "ArrayOrClusterElements";
        }

        void stringArrayCellBinder_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            // Uses an "as" cast and then subscribes directly, so the binder must create a combo
            // box here.
            NationalInstruments.TestStand.SeqEdit.Support.TSComboBox control = e.Control as NationalInstruments.TestStand.SeqEdit.Support.TSComboBox;
            control.CommittedValue += ParameterStringArrayComboBox_CommittedValue;
        }

        void ParameterStringArrayComboBox_CommittedValue(object sender, EventArgs e)
        {
            mParametersPropertyPanelControl.Invalidate();
        }


        void valueCellBinder_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox control = e.Control as NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox;
            control.CommittedValue += ParameterExprTextBox_CommittedValue;
            control.ContextChanged += ParameterExprTextBox_ContextChanged;
            control.CheckExpressionEvent += ParameterExprTextBox_CheckExpressionEvent;
        }

        /// <summary>
        /// Runs the mapping check only when the expression itself evaluated with no error. On an
        /// invalid mapping it replaces the result with a fixed error code that covers the whole
        /// text and carries the validator's message.
        /// </summary>
        void ParameterExprTextBox_CheckExpressionEvent(object sender, _ExpressionEditEvents_CheckExpressionEvent e)
        {
            NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox textBox = sender as NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox;

            string invalidMappingMsg;
            if (e.errorCode == NationalInstruments.TestStand.Interop.API.TSError.TS_Err_NoError &&
                    !IsParameterMappingValid(textBox.PropertySource as LabVIEWNXGParameterAccessor, out invalidMappingMsg))
            {
                e.errorCode = (NationalInstruments.TestStand.Interop.API.TSError)(-17321);
                e.errorStartPosition = 0;
                e.errorEndPosition = textBox.TextLength;
                e.errorDescription = invalidMappingMsg;
            }
        }

        void ParameterExprTextBox_ContextChanged(object sender, _ExpressionEditEvents_ContextChangedEvent e)
        {
            NotifyOfContextChanged(sender, e);
        }

        /// <summary>
        /// Ignores context changes caused only by focus. Any other reason rebuilds the Type
        /// column's input window and repaints the grid.
        /// </summary>
        public void NotifyOfContextChanged(object sender, _ExpressionEditEvents_ContextChangedEvent e)
        {
            if (e.reason != ContextChangedReasons.TS_ContextChangedFocus)
            {
                //Recreate the input window since the editor view types changed.
                mParametersPropertyPanelControl.RecreateInputWindow((int)ColumnId.Type);

                //Refresh the browsers. Required because we are updating the typing strings.
                mParametersPropertyPanelControl.Invalidate();
            }
        }

        /// <summary>
        /// On a committed value, a complex part first clears its parent parameter's cache. For
        /// string or array categories, the Type column's input window is rebuilt and the grid
        /// repainted.
        /// </summary>
        void ParameterExprTextBox_CommittedValue(object sender, EventArgs e)
        {
            LabVIEWNXGParameterAccessor parameterAccessor = (sender as NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox).PropertySource as LabVIEWNXGParameterAccessor;
            if (parameterAccessor is LabVIEWNXGComplexPartParameterAccessor)
            {
                parameterAccessor.ParentParameter.ClearCachedData();
            }
            // The category is read after any cache clear, so it reflects the committed value.
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;

            if (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.lvvlabVIEWString == category ||
                LabVIEWNXGParameterUtils.IsArray(category))
            {
                //Recreate the input window since the editor view types changed.
                mParametersPropertyPanelControl.RecreateInputWindow((int)ColumnId.Type);

                //Refresh the browsers. Required because we are updating the typing strings.
                mParametersPropertyPanelControl.Invalidate();
            }
        }

        #endregion
    }
}
