/*
 * Provides the step-settings panel for steps that call members of .NET assemblies. It is built
 * from four parts: an assembly path control, a class combo box, an invocation control that lists
 * the chain of calls, and a property panel that shows each call's parameters in columns.
 * Initialize must run before any refresh; it looks up the adapter, builds tooltips and error
 * providers, and pairs each column with the cell binder that reads and writes it. RefreshContents
 * and RefreshAppearance reload the assembly, classes and parameters for the selected steps, and
 * EnableControls then recomputes read-only state. Event handlers on both sides keep the invocation
 * control's selected call and parameter in step with the panel's selected row. Nested specifiers
 * and binders supply each column's values, buttons and validation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    /// <summary>
    /// Summary description for StepDotNetModuleSettingsCtrl.
    /// </summary>
    public class StepDotNetModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Holds the adapter that Initialize looks up by key name; it is null until Initialize has
        /// run, and every class-list and validation call below goes through it.
        /// </summary>
        public DotNetAdapter DotNetAdapter
        {
            get { return mDotNetAdapter; }
        }
        /// <summary>
        /// Uses an `as` cast, so it yields null whenever the selected steps' modules are not a
        /// DotNetModuleCollection. Most members below dereference it without a check, so they
        /// assume a .NET step is selected.
        /// </summary>
        public DotNetModuleCollection SelectedModules
        {
            get { return SelectedSteps.Modules as DotNetModuleCollection; }
        }
        /// <summary>
        /// Reads the highlighted call from the invocation control. Code in this class checks it
        /// against zero and the call count before indexing in some places, and uses -1 to mean that
        /// no call is selected.
        /// </summary>
        public int SelectedCallIndex
        {
            get { return mDotNetInvocationControl.SelectedCallIndex; }
        }

        /// <summary>
        /// Calls before this index are treated as valid. Value expressions are offered enum
        /// constants only for parameters of those calls, and the invalid-calls error icon targets
        /// the call at this index.
        /// </summary>
        public int FirstInvalidCallIndex
        {
            get { return mDotNetInvocationControl.FirstInvalidCallIndex; }
        }

        /// <summary>
        /// Passes through to the invocation control, which owns the per-call member data.
        /// </summary>
        public ReadOnlyCollection<string> ContainingClassMemberSignatures(int callIndex)
        {
            return mDotNetInvocationControl.ContainingClassMemberSignatures(callIndex);
        }

        /// <summary>
        /// The designer components must exist before anything else touches them. The warning icon
        /// is fetched from the shared image list only at run time, because that list is not used in
        /// design mode.
        /// </summary>
        public StepDotNetModuleSettingsCtrl()
        {
            InitializeComponent();

            if (!this.InDesignMode())
            {
                mLoadingAssemblyWarning.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]);
            }
        }

        /// <summary>
        /// Form handles returned by NewModelessForm in Initialize; they stay -1 until then and are
        /// used by ShowForm and RefreshModelessForm.
        /// </summary>
        private int mEditFormId = -1;
        private int mAdvancedSettingsFormId = -1;
        /// <summary>
        /// In dialog mode the mVSIntegrationButton is hidden, and the parameters panel is told
        /// about the mode through its own InDialog flag.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            mIsDialogMode = isDialog;
            mVSIntegrationButton.Visible = !mIsDialogMode;
            mParametersPropertyPanel.InDialog = isDialog;
        }

        /// <summary>
        /// Initialize reads this only once, when it decides whether to add the Log column, so it
        /// must be set before Initialize for that column to appear. SetLayout and RefreshContents
        /// branch on the same flag later, so it should not change after initialization.
        /// </summary>
        public bool SupportsParameterLogging
        {
            get { return this.mParametersPropertyPanel.SupportsParameterLogging; }
            set { this.mParametersPropertyPanel.SupportsParameterLogging = value; }
        }

        /// <summary>
        /// Cached module data is cleared before every call is reloaded, so that the forced refresh
        /// that follows reads fresh values rather than stale cached ones. The wait cursor stays up
        /// across all three steps.
        /// </summary>
        private void mReloadButton_Click(object sender, EventArgs e)
        {
            using (new AutoWaitCursor())
            {
                SelectedModules.ClearCachedData();
                SelectedModules.Calls.ReloadAllCallsInvoker.Invoke(mReloadButton);
                this.RefreshContents(RefreshReasons.Force);
            }
        }

        /// <summary>
        /// Returns true only when the extended dimension list can be read and is exactly {1}. If
        /// the value cannot be read, or the list has any other length or content, the result is
        /// false.
        /// </summary>
        private static bool ParameterIsSingleDimensionalNonJaggedArray(DotNetParameterAccessor parameter)
        {
            int[] dimensions;
            if (parameter.ArrayDimensionsExAccessor.TryGetValue(out dimensions) && dimensions.Length == 1 &&
                dimensions[0] == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for property getter and setter members; a member type that cannot be read counts as
        /// not a property. A property call, like a call with a return value, shows one extra row
        /// ahead of its parameters, and the selection code offsets its indices by one for it.
        /// </summary>
        public static bool CallIsProperty(DotNetCallAccessor call)
        {
            DotNetModuleMemberTypes memberType;
            return call.MemberTypeAccessor.TryGetValue(out memberType)
                && ((memberType == DotNetModuleMemberTypes.kDotNetModuleMemberPropertyGet)
                    || (memberType == DotNetModuleMemberTypes.kDotNetModuleMemberPropertySet));
        }

        /// <summary>
        /// Returns false when the flag cannot be read, so an unknown value is treated the same as a
        /// call without a return value.
        /// </summary>
        private static bool CallHasReturnValue(DotNetCallAccessor call)
        {
            bool hasRetValue;
            return call.HasReturnValueAccessor.TryGetValue(out hasRetValue) && hasRetValue;
        }

        /// <summary>
        /// Each member's integer value is also its column ID in the panel header. The enum order
        /// therefore ties together header columns, RecreateInputWindow calls, context-menu checks
        /// and the tooltip test for ID 0, which is Name. PropertyGetOrSet is registered only with
        /// the manager and never gets a header column.
        /// </summary>
        public enum ColumnId
        {
            Name,
            Type,
            Direction,
            Dispose,
            Optional,
            Value,
            PropertyGetOrSet,
            Log,
            XmlHelp
        }

        /// <summary>
        /// Maps a column to its translated header text. An id with no resource key, such as
        /// PropertyGetOrSet, comes back as an empty string and skips the translator.
        /// </summary>
        private string GetColumnTitle(ColumnId id)
        {
            string resourceStr = "";
            switch (id)
            {
                case ColumnId.Name: resourceStr = "COL_NAME"; break;
                case ColumnId.Type: resourceStr = "COL_TYPE"; break;
                case ColumnId.Direction: resourceStr = "COL_DIRECTION"; break;
                case ColumnId.Dispose: resourceStr = "COL_DISPOSE"; break;
                case ColumnId.Optional: resourceStr = "COL_OPTIONAL"; break;
                case ColumnId.Value: resourceStr = "COL_VALUE"; break;
                case ColumnId.Log: resourceStr = "COL_LOG"; break;
                case ColumnId.XmlHelp: resourceStr = "COL_XML_HELP"; break;
            }
            if (resourceStr.Length > 0)
            {
                resourceStr = Translator.Translate(resourceStr);
            }
            return resourceStr;
        }

        /// <summary>
        /// Default widths come from the shared default layout. Any id not listed here, such as
        /// PropertyGetOrSet, gets a width of 0.
        /// </summary>
        private int GetDefaultColunWidth(ColumnId id)
        {
            int width = 0;
            switch (id)
            {
                case ColumnId.Name: width = sDefaultLayout.mNameColumnWidth; break;
                case ColumnId.Type: width = sDefaultLayout.mTypeColumnWidth; break;
                case ColumnId.Direction: width = sDefaultLayout.mDirectionColumnWidth; break;
                case ColumnId.Dispose: width = sDefaultLayout.mDisposeColumnWidth; break;
                case ColumnId.Optional: width = sDefaultLayout.mOptionalColumnWidth; break;
                case ColumnId.Value: width = sDefaultLayout.mValueColumnWidth; break;
                case ColumnId.Log: width = sDefaultLayout.mLogColumnWidth; break;
                case ColumnId.XmlHelp: width = sDefaultLayout.mXmlHelpColumnWidth; break;
            }
            return width;
        }

        /// <summary>
        /// Of the listed columns only Direction cannot be edited in place, and any id not listed
        /// defaults to false.
        /// </summary>
        private bool GetIsInPlaceEditable(ColumnId id)
        {
            bool isInPlaceEditable = false;
            switch (id)
            {
                case ColumnId.Name: isInPlaceEditable = true; break;
                case ColumnId.Type: isInPlaceEditable = true; break;
                case ColumnId.Direction: isInPlaceEditable = false; break;
                case ColumnId.Dispose: isInPlaceEditable = true; break;
                case ColumnId.Optional: isInPlaceEditable = true; break;
                case ColumnId.Value: isInPlaceEditable = true; break;
                case ColumnId.Log: isInPlaceEditable = true; break;
                case ColumnId.XmlHelp: isInPlaceEditable = true; break;
            }
            return isInPlaceEditable;
        }

        /// <summary>
        /// Adds the header column with the enum value as its ID and registers the binder with the
        /// manager under the same id. Keeping both steps together is what lets later lookups by
        /// ColumnId find both the header column and its binder.
        /// </summary>
        private void AddColumnToParametersPropertyPanel(ColumnId id, PropertyPanelCellBinder cellBinder)
        {
            mParametersPropertyPanel.Columns.Add(
                GetColumnTitle(id), GetDefaultColunWidth(id), GetIsInPlaceEditable(id), (int)id);
            mParametersPropertyPanelManager.AddColumn(id, cellBinder);
        }

        /// <summary>
        /// Order matters here. The adapter is resolved and given to the path control before base
        /// and invocation-control initialization run. The panel manager is built before any column
        /// is added, and the expansion cache is created last.
        /// </summary>
        protected override void Initialize()
        {
            // Initialize from the .NET Adapter:
            mDotNetAdapter =
                Engine.GetAdapterByKeyName("DotNet Adapter") as DotNetAdapter;
            mAssemblyPathControl.DotNetAdapter = mDotNetAdapter;

            base.Initialize();
            mDotNetInvocationControl.Initialize();

            // Each TSToolTip asks its query callback for text when the pointer hovers over its
            // control. The fifth one covers the whole panel, so that disabled buttons, which get
            // no mouse events in Windows Forms, can still explain why they are disabled.
            mClassHelpToolTip = new TSToolTip(
                mClassComboBox,
                components,
                new TSToolTip.QueryHasToolTipDelegate(mClassToolTip_QueryHasToolTip));
            mParamHelpToolTip = new TSToolTip(
                mParametersPropertyPanel,
                components,
                new TSToolTip.QueryHasToolTipDelegate(mParamToolTip_QueryHasToolTip));
            mEditCodeToolTip = new TSToolTip(
                mEditCodeButton,
                components,
                new TSToolTip.QueryHasToolTipDelegate(mEditCodeToolTip_QueryHasToolTip));
            mCreateCodeToolTip = new TSToolTip(
                mCreateCodeButton,
                components,
                new TSToolTip.QueryHasToolTipDelegate(mCreateCodeToolTip_QueryHasToolTip));
            mDisabledButtonToolTip = new TSToolTip(
                this,
                components,
                mDisabledButtonToolTip_QueryHasToolTip);

            // Blank tooltip text is not replaced with the command description, so the query
            // callbacks alone decide what these two buttons show.
            mEditCodeButton.UseCommandDescriptionForTooltipIfBlank = false;
            mCreateCodeButton.UseCommandDescriptionForTooltipIfBlank = false;

            // The designer gives these buttons placeholder letters; they are cleared here so the
            // buttons show only the icons set next.
            mVSIntegrationButton.Text = "";
            mCreateCodeButton.Text = "";
            mEditCodeButton.Text = "";
            mReloadButton.Text = "";
            mAdvancedSettingsButton.Text = "";

            mVSIntegrationButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_SourceCode.ico"];
            mCreateCodeButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_CreateCode.ico"];
            mEditCodeButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_EditCode.ico"];
            mReloadButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"];
            mAdvancedSettingsButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_advance.ico"];

            // Each error provider starts with an empty message. The third argument is the enable
            // flag; later code passes false for it when the icon must respond to clicks, as with
            // the GAC-version error and incompatible prototypes.
            mInvalidCallsErrorProvider.Initialize(Translator);
            mInvalidCallsErrorProvider.SetIconAlignment(mDotNetInvocationControl, ErrorIconAlignment.TopLeft);
            mInvalidCallsErrorProvider.SetIconPadding(mDotNetInvocationControl, 0);
            mInvalidCallsErrorProvider.SetError(mDotNetInvocationControl, "", true);

            mLoadingAssemblyError.Initialize(Translator);
            mLoadingAssemblyError.SetIconAlignment(mAssemblyPathControl, ErrorIconAlignment.TopLeft);
            mLoadingAssemblyError.SetIconPadding(mAssemblyPathControl, 0);
            mLoadingAssemblyError.SetError(mAssemblyPathControl, "", true);

            mLoadingAssemblyWarning.Initialize(Translator);
            mLoadingAssemblyWarning.SetIconAlignment(mAssemblyPathControl, ErrorIconAlignment.TopLeft);
            mLoadingAssemblyWarning.SetIconPadding(mAssemblyPathControl, 0);
            mLoadingAssemblyWarning.SetError(mAssemblyPathControl, "", true);

            mReloadButton.Click += new EventHandler(mReloadButton_Click);
            mVSIntegrationButton.Click += new EventHandler(mVSIntegrationButton_Click);

            // The class combo box binds to the module's class name. The path control binds to the
            // static unresolved-path specifier, while the resolved path is read separately through
            // ResolvedAssemblyAccessor.
            mClassComboBox.PropertySpecifier = new DotNetModuleClassNamePropertySpecifier();
            mAssemblyPathControl.PropertySpecifier = UnresolvedAssemblySpecifier;
            mClassComboBox.HighlightNonDefaultValues = false;
            mAssemblyPathControl.HighlightNonDefaultValues = false;
            mClassComboBox.UnspecifiedValueText = Translator.Translate("SELECT_CLASS");
            mAssemblyPathControl.ComboBox.UnspecifiedValueText = Translator.Translate("SELECT_ASSEMBLY");
            mAssemblyPathControl.FileDialogOptions.Title = Translator.Translate("SELECT_ASSEMBLY_TITLE");
            mAssemblyPathControl.FileDialogOptions.Filter =
                Translator.Translate("DOTNET_ASSEMBLY_MODULE_BROWSE_DLG_FILTER");
            mAssemblyPathControl.FileDialogOptions.DefaultExt = "dll";
            mAssemblyPathControl.GacBrowseButton.ToolTipText =
                Translator.Translate("TOOLTIP_BROWSE_GAC");
            mAssemblyPathControl.BrowseButtonToolTip =
                Translator.Translate("TOOLTIP_BROWSE_ASSEMBLY");

            // Committing a new assembly path updates the error icons, the modeless forms, the
            // invocation control and the class list, in that order.
            mAssemblyPathControl.CommittedValue +=
                new EventHandler(mAssemblyPathControl_CommittedValue);

            // Each form is registered with a predicate that decides whether it applies to the
            // current selection. The returned ids are stored for ShowForm and RefreshModelessForm.
            mEditFormId = NewModelessForm(
                "SOURCE_CODE_FORM",
                typeof(DotNetEditCodePanel),
                CreateCodeFormAppliesToSelectedSteps);
            mAdvancedSettingsFormId = NewModelessForm(
                "ADVANCED_SETTINGS_FORM",
                typeof(DotNetAdvancedSettingsPanel),
                AdvancedSettingsFormAppliesToSelectedSteps);

            // These handlers keep the parameters panel in step with the invocation control. Call
            // changes also re-enable controls, step edits repopulate parameters, and newly added
            // calls are expanded.
            mDotNetInvocationControl.OnSelectedCallChanged +=
                new EventHandler(mDotNetInvocationControl_OnSelectedCallChanged);
            mDotNetInvocationControl.OnSelectedParameterChanged +=
                new EventHandler(mDotNetInvocationControl_OnSelectedParameterChanged);
            mDotNetInvocationControl.EnabledChanged +=
                new EventHandler(mDotNetInvocationControl_EnabledChanged);
            mDotNetInvocationControl.OnStepModified +=
                new EventHandler(mDotNetInvocationControl_OnStepModified);
            mDotNetInvocationControl.OnNumValidCallsIncreased +=
                new EventHandler<DotNetNumCallsIncreasedEventArgs>(mDotNetInvocationControl_OnNumValidCallsIncreased);
            // Every expand or collapse is stored per step so it can be restored the next time that
            // step is selected.
            mParametersPropertyPanel.ExpandStateChanged +=
                new ExpandStateChangeEventHandler(mParametersPropertyPanel_ExpandStateChanged);

            // create DotNetCallsPropertyPanelManager
            ParameterNameCellBinder parameterNameCellBinder =
                new ParameterNameCellBinder(
                    mParametersPropertyPanel,
                    new DotNetParameterParameterNamePropertySpecifier(),
                    null);
            // The Name, Type, Direction and XmlHelp cells are set up as labels, so they display
            // values but do not accept typed text.
            parameterNameCellBinder.TextBoxProperties.IsLabel = true;

            // This binder backs the PropertyGetOrSet cell of a property call. A commit in its
            // combo box clears the calls' cached data and revalidates, through
            // propertyOperationCombobox_CommittedValue.
            DotNetPropertyOperationCellBinder propertyNameCellBinder =
                new DotNetPropertyOperationCellBinder(this, new DotNetPropertyOperationPropertySpecifier(),
                    "CHANGE_PROPERTY_OPERATION");
            propertyNameCellBinder.ControlCreated +=
                new PropertyPanelCellBinder.ControlCreatedEventHandler(propertyOperationCellBinder_ControlCreated);

            DotNetTypeCellBinder typeCellBinder =
                new DotNetTypeCellBinder(Engine, new DotNetParameterDisplayTypePropertySpecifier(), null);
            typeCellBinder.TextBoxProperties.IsLabel = true;
            TextBoxPropertyPanelCellBinder directionCellBinder =
                new TextBoxPropertyPanelCellBinder(new DotNetDirectionStringPropertySpecifier(Engine), null);
            directionCellBinder.TextBoxProperties.IsLabel = true;
            // The Dispose and Optional checkboxes hide themselves on rows where they do not apply;
            // each binder's own checks decide that.
            CheckBoxPropertyPanelCellBinder callDisposeCellBinder = new DotNetParameterCallDisposeCellBinder(
                    new DotNetParameterDisposeObjectPropertySpecifier(), "UNDO_DISPOSE");
            CheckBoxPropertyPanelCellBinder defaultCellBinder = new DotNetParameterUseDefaultCellBinder(
                    new DotNetParameterUseDefaultValuePropertySpecifier(), "UNDO_DEFAULT");
            defaultCellBinder.ControlCreated +=
                new PropertyPanelCellBinder.ControlCreatedEventHandler(optionalCellBinder_ControlCreated);
            // The value specifier holds the invocation control, so every value set triggers
            // revalidation of the calls. The value binder's events also feed evaluation arguments,
            // text-box hooks and drag-and-drop handling.
            DotNetParameterValueCellBinder valueCellBinder = new DotNetParameterValueCellBinder(
                new DotNetParameterValuePropertySpecifier(mDotNetInvocationControl), "UNDO_CHANGE_VALUE");
            valueCellBinder.GetEvaluationArgs +=
                new ExprTextBoxPropertyPanelCellBinder.GetEvaluationArgsEventHandler(valueCellBinder_GetEvaluationArgs);
            valueCellBinder.ControlCreated +=
                new PropertyPanelCellBinder.ControlCreatedEventHandler(valueCellBinder_ControlCreated);
            valueCellBinder.DroppedData +=
                new EventHandler(valueCellBinder_DroppedData);
            TextBoxPropertyPanelCellBinder xmlHelpCellBinder = new TextBoxPropertyPanelCellBinder(
                new DotNetHelpStringPropertySpecifier(), null);
            xmlHelpCellBinder.TextBoxProperties.IsLabel = true;

            // The manager is handed the ids of the Name, Type and Value columns. It owns the
            // mapping between rows and calls or parameters.
            mParametersPropertyPanelManager = new DotNetCallsPropertyPanelManager(
                this,
                mParametersPropertyPanel,
                ColumnId.Name,
                ColumnId.Type,
                ColumnId.Value);

            // add columns to the header
            AddColumnToParametersPropertyPanel(ColumnId.Name, parameterNameCellBinder);
            AddColumnToParametersPropertyPanel(ColumnId.Type, typeCellBinder);
            AddColumnToParametersPropertyPanel(ColumnId.Direction, directionCellBinder);
            // The Log column exists only when logging support was switched on before Initialize.
            // The resulting header order is Name, Type, Direction, then Log if present, Dispose,
            // Optional, Value and XmlHelp.
            if (SupportsParameterLogging)
            {
                AddColumnToParametersPropertyPanel(ColumnId.Log, new LogCellBinder());
            }
            AddColumnToParametersPropertyPanel(ColumnId.Dispose, callDisposeCellBinder);
            AddColumnToParametersPropertyPanel(ColumnId.Optional, defaultCellBinder);
            AddColumnToParametersPropertyPanel(ColumnId.Value, valueCellBinder);
            // PropertyGetOrSet gets a binder through the manager only. It is never added to the
            // header, so it has no header column of its own.
            mParametersPropertyPanelManager.AddColumn(ColumnId.PropertyGetOrSet, propertyNameCellBinder);
            AddColumnToParametersPropertyPanel(ColumnId.XmlHelp, xmlHelpCellBinder);

            // the lookup string to get the array of calls
            mParametersPropertyPanelManager.ArrayLookupString = "TS.SData.Calls";

            // the lookup string to append to each call in order to get the params array
            mParametersPropertyPanelManager.ParamsArrayLookupString = "Params";

            // the lookup string used to find "MultiElement" arrays linked to another DotNetParameter
            mParametersPropertyPanelManager.ChildArrayLookupString = "MultiElement";

            // Suppress the popup menu for the value column
            mParametersPropertyPanel.PrepareContextMenu +=
                new PrepareContextMenuEventHandler(mParametersPropertyPanel_PrepareContextMenu);

            // ensures the property panel selection matches the Invocation Control's SelectedParameterIndex
            mParametersPropertyPanel.SelectedRowChanged +=
                new SelectionChangeEventHandler(mParametersPropertyPanel_SelectedRowChanged);

            // The cache holds expansion states for up to 100 steps, and the least recently used
            // entry is evicted first.
            mExpansionStateCache = new ExpansionStateCache();
        }

        /// <summary>
        /// Saves the panel's whole expansion state under the step's unique id. Nothing is saved
        /// when that id cannot be read.
        /// </summary>
        void mParametersPropertyPanel_ExpandStateChanged(object sender, ExpandStateChangeEventArgs e)
        {
            // Cache the expanded/collapsed state when changing expansion:
            string stepID;
            if (SelectedSteps.UniqueStepIdAccessor.TryGetValue(out stepID))
            {
                mExpansionStateCache.CacheExpansionState(stepID, mParametersPropertyPanel.GetExpandedState());
            }
        }

        /// <summary>
        /// Expands only the first of the calls just added, as reported by the event arguments.
        /// </summary>
        void mDotNetInvocationControl_OnNumValidCallsIncreased(object sender, DotNetNumCallsIncreasedEventArgs e)
        {
            // The user just pressed enter on the last item in the invocation control.  Expanded the new call.
            mParametersPropertyPanelManager.ExpandCall(e.FirstNewCallIndex);
        }

        /// <summary>
        /// The invocation control changed the step, so the parameter rows are rebuilt from the
        /// current calls.
        /// </summary>
        private void mDotNetInvocationControl_OnStepModified(object sender, EventArgs e)
        {
            PopulateParameters();
        }

        /// <summary>
        /// A different call changes which create and edit code actions apply, so controls are
        /// re-enabled as well as reselected.
        /// </summary>
        void mDotNetInvocationControl_OnSelectedCallChanged(object sender, EventArgs e)
        {
            UpdateParameterSelection(false);
            EnableControls();
        }

        void mDotNetInvocationControl_OnSelectedParameterChanged(object sender, EventArgs e)
        {
            UpdateParameterSelection(false);
        }

        // Update mParametersPropertyPanel.SelectedRows.FirstSelectedRow based on what is selected in mDotNetInvocationControl.
        void UpdateParameterSelection(bool forceRefresh)
        {
            // Skipped while the panel has focus, unless forced, so that a row the user is picking
            // in the panel is not overwritten. The panel's SelectedRowChanged handler drives sync
            // in the opposite direction.
            if ((!mParametersPropertyPanel.Focused || forceRefresh) &&
                mParametersPropertyPanel.RootObject != null)
            {
                // The index is checked against both the module's call list and the panel's
                // top-level rows, because the two are read from separate sources.
                if (SelectedCallIndex >= 0 && SelectedCallIndex < SelectedModules.Calls.Count
                    && SelectedCallIndex < mParametersPropertyPanel.RootObject.GetNumChildren())
                {
                    // select parameter specified by SelectedParameterIndex in Param_Panel.xml
                    Data callData = mParametersPropertyPanel.RootObject.GetChild(SelectedCallIndex);
                    // When the call row is collapsed, the call row itself is selected and the
                    // method returns, since its parameter rows are not visible.
                    if (callData.IsExpanded())
                    {
                        // a call is selected, now select the parameter that is selected within that call
                        int selectedParameterIndex = mDotNetInvocationControl.SelectedParameterIndex;
                        DotNetCallAccessor selectedCall = SelectedModules.Calls[SelectedCallIndex];
                        if (CallIsProperty(selectedCall) || CallHasReturnValue(selectedCall))
                        {
                            // The invocation control numbers parameters without the leading
                            // return-value or property row, so one is added to get the row's child
                            // index. Example: parameter 0 of a method that returns a value becomes
                            // child 1.
                            selectedParameterIndex++;
                        }

                        // The call row is the fallback whenever the adjusted index falls outside
                        // the call's Parameters collection.
                        int rowIndexToSelect = callData.GetRow();
                        if (selectedParameterIndex >= 0 && selectedParameterIndex < selectedCall.Parameters.Count)
                        {
                            // select the param
                            rowIndexToSelect = callData.GetChild(selectedParameterIndex).GetRow();
                        }
                        // A simple test for a row change is needed to avoid an infinite loop.
                        if (mParametersPropertyPanel.RootObject.GetNumChildren() > 0 &&
                            (mParametersPropertyPanel.SelectedRows.Count != 1 ||
                             mParametersPropertyPanel.SelectedRows.FirstSelectedRow != rowIndexToSelect))
                        {
                            // The row is reselected only when the panel does not already have
                            // exactly that single row selected, which stops the selection handlers
                            // from calling each other forever.
                            mParametersPropertyPanel.SelectSingleRow(rowIndexToSelect);
                        }
                    }
                    else
                    {
                        // a call is not selected, so select the call
                        mParametersPropertyPanel.SelectSingleRow(callData.GetRow());
                        return;
                    }
                }
                else
                {
                    // there is no call selected
                    mParametersPropertyPanel.SelectSingleRow(-1);
                }
            }
        }

        void mDotNetInvocationControl_EnabledChanged(object sender, EventArgs e)
        {
            mInvocationLabel.Enabled = mDotNetInvocationControl.Enabled;
        }

        /// <summary>
        /// Only the Value column loses its context menu; every other column keeps the panel's
        /// default menu.
        /// </summary>
        void mParametersPropertyPanel_PrepareContextMenu(object sender, PrepareContextMenuEventArgs e)
        {
            if (e.EventColumnId == (int)ColumnId.Value)
            {
                e.ContextMenu = null;
            }
        }

        /// <summary>
        /// The reverse of UpdateParameterSelection. A row the user picks in the focused panel
        /// becomes a call and parameter index in the invocation control. Parameter rows report both
        /// indices, incompatible-item rows use their parent call, and any other row is treated as a
        /// call row with no parameter.
        /// </summary>
        private void mParametersPropertyPanel_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mParametersPropertyPanel.Focused)
            {
                // An empty selection clears only the parameter index and leaves the selected call
                // as it is.
                if (mParametersPropertyPanel.SelectedRows.FirstSelectedRow < 0)
                {
                    mDotNetInvocationControl.SelectedParameterIndex = -1;
                    return;
                }

                int paramIndexWithReturnVal = -1;
                int callIndex = -1;
                Data data = mParametersPropertyPanel.GetRowData(mParametersPropertyPanel.SelectedRows.FirstSelectedRow);
                DotNetParameterRowData paramData = data as DotNetParameterRowData;
                IncompatibleItemRowData incompatibleItemData = data as IncompatibleItemRowData;

                if (paramData != null)
                {
                    paramData.GetCallAndParameterIndices(out callIndex, out paramIndexWithReturnVal);
                }
                else if (incompatibleItemData != null)
                {
                    callIndex = incompatibleItemData.GetParentData().GetIndex();
                }
                else
                {
                    callIndex = data.GetIndex();
                }

                // The call is selected first, so SelectedCallIndex below already refers to the
                // call this row belongs to.
                mDotNetInvocationControl.SelectCall(callIndex, true);

                if (paramIndexWithReturnVal >= 0 && SelectedCallIndex >= 0 &&
                    SelectedCallIndex < SelectedModules.Calls.Count)
                {
                    DotNetCallAccessor call = SelectedModules.Calls[SelectedCallIndex];
                    // Converts a child index back to the invocation control's numbering. Past the
                    // end means no parameter; otherwise one is subtracted when a return-value or
                    // property row comes first. Example: child 1 becomes parameter 0, and child 0,
                    // the return-value row itself, becomes -1.
                    if (paramIndexWithReturnVal >= call.Parameters.Count)
                    {
                        paramIndexWithReturnVal = -1;
                    }
                    else if (CallIsProperty(call) || CallHasReturnValue(call))
                    {
                        paramIndexWithReturnVal--;
                    }
                }
                mDotNetInvocationControl.SelectedParameterIndex = paramIndexWithReturnVal;
            }
        }

        /// <summary>
        /// Shows the class help string, trimmed, at the cursor anywhere over the class combo box.
        /// It returns false, and so shows nothing, when the help string is null or empty.
        /// </summary>
        private bool mClassToolTip_QueryHasToolTip(
            Point location,
            out Rectangle areaToFit,
            out string tipText,
            out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            tipText = SelectedModules.ClassHelpStringAccessor.Value as string;
            if (!string.IsNullOrEmpty(tipText))
            {
                tipText = tipText.Trim();
            }
            areaToFit = new Rectangle(new Point(0, 0), mClassComboBox.Size);
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return !string.IsNullOrEmpty(tipText);
        }

        /// <summary>
        /// Only the Name column (ID 0) of call rows shows the member's help text; parameter rows
        /// and other columns get no tooltip. The row and column come from the live cursor position,
        /// not from the location argument.
        /// </summary>
        private bool mParamToolTip_QueryHasToolTip(
            Point location,
            out Rectangle areaToFit,
            out string tipText,
            out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            tipText = string.Empty;
            Point mousePosition = mParametersPropertyPanel.PointToClient(Cursor.Position);
            int rowIndex = mParametersPropertyPanel.GetRowFromPoint(mousePosition);
            int columnIndex = mParametersPropertyPanel.GetColumnIndexFromPoint(mousePosition.X, mousePosition.Y);
            if (rowIndex >= 0 && columnIndex >= 0 && mParametersPropertyPanel.Columns[columnIndex].ID == 0)
            {
                DotNetCallRowData call = mParametersPropertyPanel.GetRowData(rowIndex) as DotNetCallRowData;
                if (call != null)
                {
                    int callIndex = call.GetIndex();
                    tipText = SelectedModules.Calls[callIndex].MemberHelpStringAccessor.Value as string;
                }
            }
            if (!string.IsNullOrEmpty(tipText))
            {
                tipText = tipText.Trim();
            }
            areaToFit = new Rectangle(new Point(0, 0), mParametersPropertyPanel.Size);
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return !string.IsNullOrEmpty(tipText);
        }

        /// <summary>
        /// Returns false when the flag cannot be read, so create and edit code treat an unknown
        /// state as invalid.
        /// </summary>
        private static bool CallIsValid(DotNetCallAccessor call)
        {
            bool isValid;
            return call.IsCallValidAccessor.TryGetValue(out isValid) && isValid;
        }

        /// <summary>
        /// Returns false when the flag cannot be read. The create-code check uses this on the call
        /// before the selected one.
        /// </summary>
        private static bool CallReturnsCallableObject(DotNetCallAccessor call)
        {
            bool returnsCallableObject;
            return call.ReturnsCallableObjectAccessor.TryGetValue(out returnsCallableObject) && returnsCallableObject;
        }

        /// <summary>
        /// When the button is enabled, shows the translated edit prompt formatted with
        /// "Class.Signature" of the selected call. When it is disabled, reruns the same checks as
        /// EnableControls and shows that reason. An empty reason, as for a read-only panel, returns
        /// false.
        /// </summary>
        private bool mEditCodeToolTip_QueryHasToolTip(
            Point location,
            out Rectangle areaToFit,
            out string tipText,
            out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            if (mEditCodeButton.Enabled)
            {
                string signature = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].SignatureAccessor.Value as string;
                string className = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].ClassNameAccessor.Value as string;

                tipText = Translator.Translate("TOOLTIP_VS_EDIT_CODE");

                tipText = string.Format(tipText, className + "." + signature);
            }
            else
            {
                bool validAssemblyPath, validClass, isStruct;
                ValidateAssemblyPathAndClassName(out validAssemblyPath, out validClass, out isStruct);

                bool createCodeValid, editCodeValid;
                string createCodeTipText, editCodeTipText;
                AreCreateAndEditCodeValidForSelectedCall(validClass, !SelectedSteps.EditManager.ReadOnly, out createCodeValid,
                    out createCodeTipText, out editCodeValid, out editCodeTipText);

                tipText = editCodeTipText;
            }
            
            areaToFit = new Rectangle(new Point(0, 0), mEditCodeButton.Size);
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return !string.IsNullOrEmpty(tipText);
        }

        /// <summary>
        /// Works like the edit tooltip, but formats "Class.Member" with the member name trimmed by
        /// FormatMemberNameForCreateCode, and uses the create-code reason when the button is
        /// disabled.
        /// </summary>
        private bool mCreateCodeToolTip_QueryHasToolTip(
            Point location,
            out Rectangle areaToFit,
            out string tipText,
            out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            if (mCreateCodeButton.Enabled)
            {
                string memberName = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].MemberNameAccessor.Value as string;
                string className = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].ClassNameAccessor.Value as string;

                tipText = Translator.Translate("TOOLTIP_VS_CREATE_CODE");

                tipText = string.Format(tipText, className + "." + FormatMemberNameForCreateCode(memberName));
            }
            else
            {
                bool validAssemblyPath, validClass, isStruct;
                ValidateAssemblyPathAndClassName(out validAssemblyPath, out validClass, out isStruct);

                bool createCodeValid, editCodeValid;
                string createCodeTipText, editCodeTipText;
                AreCreateAndEditCodeValidForSelectedCall(validClass, !SelectedSteps.EditManager.ReadOnly, out createCodeValid,
                    out createCodeTipText, out editCodeValid, out editCodeTipText);

                tipText = createCodeTipText;
            }

            areaToFit = new Rectangle(new Point(0, 0), mCreateCodeButton.Size);
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return !string.IsNullOrEmpty(tipText);
        }

        /// <summary>
        /// Covers the whole control. It finds the visible child under the point and, if that is a
        /// disabled create or edit button, uses the button's bounds as the area and takes text and
        /// flags from that button's own query. Enabled buttons use their own tooltips, so this
        /// query returns false for them.
        /// </summary>
        private bool mDisabledButtonToolTip_QueryHasToolTip(
            Point location,
            out Rectangle areaToFit,
            out string tipText,
            out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            if (!mCreateCodeButton.Enabled || !mEditCodeButton.Enabled)
            {
                TSButton test = this.GetChildAtPoint(location, GetChildAtPointSkip.Invisible) as TSButton;
                if (test != null)
                {
                    areaToFit = test.Bounds;

                    Rectangle unusedArea;

                    if (!mCreateCodeButton.Enabled && test == mCreateCodeButton)
                    {
                        return mCreateCodeToolTip_QueryHasToolTip(location, out unusedArea, out tipText, out toolTipFlags);
                    }
                    else if (!mEditCodeButton.Enabled && test == mEditCodeButton)
                    {
                        return mEditCodeToolTip_QueryHasToolTip(location, out unusedArea, out tipText, out toolTipFlags);
                    }
                }
            }
            tipText = string.Empty;
            areaToFit = new Rectangle();
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return false;
        }

        /// <summary>
        /// Cuts the member name at the earliest bracket found, but a '[', ')' or ']' only wins when
        /// a '(' exists after it. Example: "Run(Int32 x)" gives "Run". With no '(' the index stays
        /// -1, which no later check can lower, so the name is returned whole.
        /// </summary>
        private static string FormatMemberNameForCreateCode(string memberName)
        {
            // strip off all extraneous information from memberName appended by the DotNetAdapter
            int paramTagIndex = memberName.IndexOf('(');
            int altParamTagIndex = memberName.IndexOf('[');
            if (altParamTagIndex >= 0 && altParamTagIndex < paramTagIndex)
            {
                paramTagIndex = altParamTagIndex;
            }
            altParamTagIndex = memberName.IndexOf(')');
            if (altParamTagIndex >= 0 && altParamTagIndex < paramTagIndex)
            {
                paramTagIndex = altParamTagIndex;
            }
            altParamTagIndex = memberName.IndexOf(']');
            if (altParamTagIndex >= 0 && altParamTagIndex < paramTagIndex)
            {
                paramTagIndex = altParamTagIndex;
            }
            string newMemberName = memberName;
            if (paramTagIndex >= 0)
            {
                newMemberName = memberName.Substring(0, paramTagIndex);
            }
            return newMemberName;
        }

        /// <summary>
        /// Recomputes the error and warning icons on the assembly path. If a GAC assembly exists
        /// only in another version, that becomes a clickable error. Otherwise the resolved assembly
        /// is cached through the adapter, and a COMException becomes the error text. Warnings are
        /// collected only when there is no error.
        /// </summary>
        void UpdateAssemblyProviders()
        {
            string errMsg = string.Empty;
            string warnMsg = string.Empty;

            bool isErrActuallyWarning = false;
            string resolvedName;
            if (mAssemblyPathControl.GACAssemblyNotFoundButOtherVersionExists(out resolvedName))
            {
                errMsg = string.Format(
                    Translator.Translate("ASSEMBLY_NOT_FOUND_IN_GAC"),
                    resolvedName);
                isErrActuallyWarning = true;
            }
            else
            {
                // explicitly cache assembly info
                DotNetAssemblyInfo info = ResolvedAssemblyAccessor.Value as DotNetAssemblyInfo;
                // Caching is attempted only when the resolved info has a non-empty assembly name;
                // an empty or unresolved path leaves no error text.
                if (info != null && info.AssemblyName != null && info.AssemblyName.Length > 0)
                {
                    try
                    {
                        mDotNetAdapter.CacheAssemblyInfo(
                            info.AssemblyLocation,
                            info.AssemblyName);
                    }
                    catch (COMException ex)
                    {
                        errMsg = ex.Message.Trim();
                    }
                }
            }
            // warning while loading assembly
            if (string.IsNullOrEmpty(errMsg))
            {
                // A warning survives only while no later module reports different text after the
                // first non-empty one. Traced: texts A then A give A; A then B give none; A then
                // empty give none; empty then A give A.
                foreach (Step step in SelectedSteps)
                {
                    DotNetModule module = step.Module as DotNetModule;
                    if (module != null)
                    {
                        string warnings = module.AssemblyWarnings;
                        if (warnMsg != warnings)
                        {
                            if (string.IsNullOrEmpty(warnMsg))
                            {
                                warnMsg = warnings;
                            }
                            else
                            {
                                warnMsg = string.Empty;
                                break;
                            }
                        }
                    }
                }
            }
            // The enable flag is false only in the other-version case, which lets
            // mLoadingAssemblyError_Press switch versions when the icon is clicked.
            mLoadingAssemblyError.SetError(mAssemblyPathControl, errMsg, !isErrActuallyWarning);
            mLoadingAssemblyWarning.SetError(mAssemblyPathControl, warnMsg, true);
        }

        /// <summary>
        /// Runs after the user commits a path. The icons are updated first, because EnableControls,
        /// called from PopulatePane, reads the error text to decide whether the path is valid.
        /// </summary>
        private void mAssemblyPathControl_CommittedValue(object sender, EventArgs e)
        {
            UpdateAssemblyProviders();
            // Want to refresh the modeless dialogs even if they are invisible, because they need to
            // keep having something to close.
            RefreshModelessForm(mAdvancedSettingsFormId);
            RefreshModelessForm(mEditFormId);
            using (new AutoWaitCursor())
            {
                mDotNetInvocationControl.RefreshContents();
                PopulatePane();
            }
        }

        /// <summary>
        /// Every value text box the panel creates is hooked so that commits and expression checks
        /// run through this control.
        /// </summary>
        private void valueCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSExprTextBox exprTextBox = e.Control as TSExprTextBox;
            if (exprTextBox != null)
            {
                exprTextBox.CommittedValue +=
                    new EventHandler(expressionTextBox_CommittedValue);
                exprTextBox.CheckExpressionEvent +=
                    new _ExpressionEditEvents_CheckExpressionEventHandler(expressionTextBox_CheckExpressionEvent);
            }
        }

        /// <summary>
        /// A drop and a typed commit are both handled as a Value change, so only the Type cell's
        /// input window is recreated.
        /// </summary>
        private void valueCellBinder_DroppedData(object sender, EventArgs e)
        {
            UpdateBasedOnParameterValueChange(ColumnId.Value);
        }

        private void expressionTextBox_CommittedValue(object sender, EventArgs e)
        {
            UpdateBasedOnParameterValueChange(ColumnId.Value);
        }

        /// <summary>
        /// Runs after the box's own syntax check. If that check found no error and the parameter's
        /// mapping is invalid, the box reports the mapping error code and its description.
        /// </summary>
        private void expressionTextBox_CheckExpressionEvent(
            object sender,
            _ExpressionEditEvents_CheckExpressionEvent e)
        {
            TSExprTextBox exprBox = sender as TSExprTextBox;
            string validationError;

            // Without a prior error the mapping check runs, and it marks the whole text as the
            // error range.
            if ((e.errorCode == 0)
                && (IsParameterMappingInvalid(exprBox.PropertySource as DotNetParameterAccessor, out validationError)))
            {
                e.errorCode = TSError.kTS_ErrDotNetValueFailedAssemblyValidation;

                // highlight the full text since the parameter name can be hidden.
                e.errorStartPosition = 0;
                e.errorEndPosition = exprBox.TextLength;
                e.errorDescription = validationError;
            }
        }

        /// <summary>
        /// Only struct and enum parameters are checked; every other type returns false with an
        /// empty description. The flag and description are read through accessors built from the
        /// two static specifiers below.
        /// </summary>
        private static bool IsParameterMappingInvalid(DotNetParameterAccessor parameterAccessor, out string description)
        {
            bool isInvalid = false;
            description = "";

            if (((DotNetParameterTypes)parameterAccessor.TypeAccessor.Value == DotNetParameterTypes.kDotNetValueStruct) || ((DotNetParameterTypes)parameterAccessor.TypeAccessor.Value == DotNetParameterTypes.kDotNetValueEnum))
            {
                if (parameterAccessor.GetPropertyAccessor(DotNetParameterIsParameterMappingInvalidSpecifier).TryGetValue(out isInvalid) && isInvalid)
                {
                    parameterAccessor.GetPropertyAccessor(DotNetParameterInvalidParameterMappingDescriptionSpecifier).TryGetValue(out description);
                }
            }
            return isInvalid;
        }

        /// <summary>
        /// Clears the selected call's cached parameter data, then recreates the Type and Value
        /// input windows except for the column that raised the change, and revalidates the calls.
        /// Example: a Value commit recreates only Type, while an Optional checkbox commit recreates
        /// both.
        /// </summary>
        void UpdateBasedOnParameterValueChange(ColumnId columnThatChanged)
        {
            SelectedModules.Calls[SelectedCallIndex].Parameters.ClearCachedData();

            if (columnThatChanged != ColumnId.Type)
            {
                mParametersPropertyPanel.RecreateInputWindow((int)ColumnId.Type);
            }
            if (columnThatChanged != ColumnId.Value)
            {
                mParametersPropertyPanel.RecreateInputWindow((int)ColumnId.Value);
            }
            mParametersPropertyPanel.Invalidate();
            mDotNetInvocationControl.UpdateValidities();
        }

        /// <summary>
        /// Opens the source-code form registered in Initialize.
        /// </summary>
        private void mVSIntegrationButton_Click(object sender, EventArgs e)
        {
            ShowForm(mEditFormId);
        }

        /// <summary>
        /// components owns the tooltips and error providers created with it, so disposing it
        /// releases them as well.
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

        /// <summary>
        /// Designer layout: a top panel holds the path, class, invocation controls and the small
        /// icon buttons, and the parameters panel fills the bottom panel. Initialize replaces the
        /// placeholder button letters with icons.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepDotNetModuleSettingsCtrl));
			this.mAssemblyLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mClassComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
			this.mClassLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mAssemblyPathControl = new ModuleUI.DotNetPathControl();
			this.mVSIntegrationButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mReloadButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mInvocationLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mInvalidCallsErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
			this.mLoadingAssemblyError = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
			this.mDotNetInvocationControl = new ModuleUI.DotNetInvocationControl();
			this.mParametersPropertyPanel = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
			this.mAdvancedSettingsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCreateCodeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mEditCodeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mLoadingAssemblyWarning = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
			this.mTopPanel = new System.Windows.Forms.Panel();
			this.mBottomPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.mClassComboBox)).BeginInit();
			this.mTopPanel.SuspendLayout();
			this.mBottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mAssemblyLabel
			// 
			this.mAssemblyLabel.Location = new System.Drawing.Point(1, 6);
			this.mAssemblyLabel.Name = "mAssemblyLabel";
			this.mAssemblyLabel.Size = new System.Drawing.Size(64, 13);
			this.mAssemblyLabel.TabIndex = 1;
			this.mAssemblyLabel.Text = "ASSEMBLY";
			// 
			// mClassComboBox
			// 
			this.mClassComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mClassComboBox.CommandDescription = "UNDO_SELECT_CLASS";
			this.mClassComboBox.Label = this.mClassLabel;
			this.mClassComboBox.Location = new System.Drawing.Point(164, 50);
			this.mClassComboBox.Name = "mClassComboBox";
			this.mClassComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mClassComboBox.OcxState")));
			this.mClassComboBox.Size = new System.Drawing.Size(393, 19);
			this.mClassComboBox.TabIndex = 4;
			this.mClassComboBox.CommittedValue += new System.EventHandler(this.mClassComboBox_CommittedValue);
			// 
			// mClassLabel
			// 
			this.mClassLabel.Location = new System.Drawing.Point(1, 53);
			this.mClassLabel.Name = "mClassLabel";
			this.mClassLabel.Size = new System.Drawing.Size(78, 13);
			this.mClassLabel.TabIndex = 3;
			this.mClassLabel.Text = "ROOT_CLASS";
			// 
			// mAssemblyPathControl
			// 
			this.mAssemblyPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mAssemblyPathControl.BackColor = System.Drawing.Color.Transparent;
			this.mAssemblyPathControl.CommandDescription = "UNDO_SELECT_ASSEMBLY";
			this.mAssemblyPathControl.DotNetAdapter = null;
			this.mAssemblyPathControl.EnableErrorProvider = true;
			this.mAssemblyPathControl.Label = this.mAssemblyLabel;
			this.mAssemblyPathControl.Location = new System.Drawing.Point(164, 3);
			this.mAssemblyPathControl.MRULookupString = "_DotNetAdp_MRUList";
			this.mAssemblyPathControl.Name = "mAssemblyPathControl";
			this.mAssemblyPathControl.RelativePath = "";
			this.mAssemblyPathControl.Size = new System.Drawing.Size(447, 43);
			this.mAssemblyPathControl.TabIndex = 2;
			this.mAssemblyPathControl.UseProcessModelMRUList = false;
			// 
			// mVSIntegrationButton
			// 
			this.mVSIntegrationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mVSIntegrationButton.ImageIndex = 1;
			this.mVSIntegrationButton.Location = new System.Drawing.Point(706, 49);
			this.mVSIntegrationButton.Name = "mVSIntegrationButton";
			this.mVSIntegrationButton.Size = new System.Drawing.Size(24, 24);
			this.mVSIntegrationButton.TabIndex = 12;
			this.mVSIntegrationButton.Text = "I";
			this.mVSIntegrationButton.ToolTipText = "TOOLTIP_VS_BUTTON";
			this.mVSIntegrationButton.UseVisualStyleBackColor = true;
			// 
			// mReloadButton
			// 
			this.mReloadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mReloadButton.CommandDescription = "RELOAD_UNDO";
			this.mReloadButton.ImageIndex = 2;
			this.mReloadButton.Location = new System.Drawing.Point(706, 2);
			this.mReloadButton.Name = "mReloadButton";
			this.mReloadButton.Size = new System.Drawing.Size(24, 24);
			this.mReloadButton.TabIndex = 9;
			this.mReloadButton.Text = "R";
			this.mReloadButton.ToolTipText = "TOOLTIP_RELOAD_BUTTON";
			this.mReloadButton.UseVisualStyleBackColor = true;
			// 
			// mInvocationLabel
			// 
			this.mInvocationLabel.Location = new System.Drawing.Point(1, 80);
			this.mInvocationLabel.Name = "mInvocationLabel";
			this.mInvocationLabel.Size = new System.Drawing.Size(73, 13);
			this.mInvocationLabel.TabIndex = 5;
			this.mInvocationLabel.Text = "INVOCATION";
			// 
			// mInvalidCallsErrorProvider
			// 
			this.mInvalidCallsErrorProvider.BlinkingRate = 250;
			this.mInvalidCallsErrorProvider.ControlName = null;
			this.mInvalidCallsErrorProvider.Press += new System.EventHandler(this.mInvalidCallsErrorProvider_Press);
			// 
			// mLoadingAssemblyError
			// 
			this.mLoadingAssemblyError.BlinkingRate = 250;
			this.mLoadingAssemblyError.ControlName = null;
			this.mLoadingAssemblyError.Press += new System.EventHandler(this.mLoadingAssemblyError_Press);
			// 
			// mDotNetInvocationControl
			// 
			this.mDotNetInvocationControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mDotNetInvocationControl.Location = new System.Drawing.Point(164, 76);
			this.mDotNetInvocationControl.Name = "mDotNetInvocationControl";
			this.mDotNetInvocationControl.ReadOnly = false;
			this.mDotNetInvocationControl.SelectedParameterIndex = 0;
			this.mDotNetInvocationControl.Size = new System.Drawing.Size(566, 19);
			this.mDotNetInvocationControl.TabIndex = 6;
			this.mDotNetInvocationControl.OnInvalidCallErrorMessageChanged += new System.EventHandler<ModuleUI.DotNetInvalidCallErrorMessageChangedEventArgs>(this.mDotNetInvocationControl_OnInvalidCallErrorMessageChanged);
			// 
			// mParametersPropertyPanel
			// 
			this.mParametersPropertyPanel.AutomaticStateHandling = false;
			this.mParametersPropertyPanel.BackColor = System.Drawing.SystemColors.Window;
			this.mParametersPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mParametersPropertyPanel.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mParametersPropertyPanel.Location = new System.Drawing.Point(0, 0);
			this.mParametersPropertyPanel.Name = "mParametersPropertyPanel";
			this.mParametersPropertyPanel.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mParametersPropertyPanel.Size = new System.Drawing.Size(735, 119);
			this.mParametersPropertyPanel.TabIndex = 7;
			// 
			// mAdvancedSettingsButton
			// 
			this.mAdvancedSettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mAdvancedSettingsButton.CommandDescription = "UNDO_ADVANCED_SETTINGS";
			this.mAdvancedSettingsButton.Location = new System.Drawing.Point(678, 2);
			this.mAdvancedSettingsButton.Name = "mAdvancedSettingsButton";
			this.mAdvancedSettingsButton.Size = new System.Drawing.Size(24, 24);
			this.mAdvancedSettingsButton.TabIndex = 8;
			this.mAdvancedSettingsButton.Text = "A";
			this.mAdvancedSettingsButton.ToolTipText = "TOOLTIP_ADVANCED_SETTINGS_BUTTON";
			this.mAdvancedSettingsButton.UseVisualStyleBackColor = true;
			this.mAdvancedSettingsButton.Click += new System.EventHandler(this.mAdvancedSettingsButton_Click);
			// 
			// mCreateCodeButton
			// 
			this.mCreateCodeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mCreateCodeButton.CommandDescription = "UNDO_CREATE_CODE";
			this.mCreateCodeButton.ImageIndex = 1;
			this.mCreateCodeButton.Location = new System.Drawing.Point(650, 49);
			this.mCreateCodeButton.Name = "mCreateCodeButton";
			this.mCreateCodeButton.Size = new System.Drawing.Size(24, 24);
			this.mCreateCodeButton.TabIndex = 10;
			this.mCreateCodeButton.Text = "C";
			this.mCreateCodeButton.ToolTipText = "";
			this.mCreateCodeButton.UseVisualStyleBackColor = true;
			this.mCreateCodeButton.Click += new System.EventHandler(this.mCreateCodeButton_Click);
			// 
			// mEditCodeButton
			// 
			this.mEditCodeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mEditCodeButton.CommandDescription = "UNDO_EDIT_CODE";
			this.mEditCodeButton.ImageIndex = 1;
			this.mEditCodeButton.Location = new System.Drawing.Point(678, 49);
			this.mEditCodeButton.Name = "mEditCodeButton";
			this.mEditCodeButton.Size = new System.Drawing.Size(24, 24);
			this.mEditCodeButton.TabIndex = 11;
			this.mEditCodeButton.Text = "E";
			this.mEditCodeButton.ToolTipText = "";
			this.mEditCodeButton.UseVisualStyleBackColor = true;
			this.mEditCodeButton.Click += new System.EventHandler(this.mEditCodeButton_Click);
			// 
			// mLoadingAssemblyWarning
			// 
			this.mLoadingAssemblyWarning.BlinkingRate = 250;
			this.mLoadingAssemblyWarning.ControlName = null;
			// 
			// mTopPanel
			// 
			this.mTopPanel.Controls.Add(this.mEditCodeButton);
			this.mTopPanel.Controls.Add(this.mCreateCodeButton);
			this.mTopPanel.Controls.Add(this.mAdvancedSettingsButton);
			this.mTopPanel.Controls.Add(this.mInvocationLabel);
			this.mTopPanel.Controls.Add(this.mReloadButton);
			this.mTopPanel.Controls.Add(this.mVSIntegrationButton);
			this.mTopPanel.Controls.Add(this.mClassComboBox);
			this.mTopPanel.Controls.Add(this.mAssemblyLabel);
			this.mTopPanel.Controls.Add(this.mClassLabel);
			this.mTopPanel.Controls.Add(this.mDotNetInvocationControl);
			this.mTopPanel.Controls.Add(this.mAssemblyPathControl);
			this.mTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mTopPanel.Location = new System.Drawing.Point(0, 0);
			this.mTopPanel.Name = "mTopPanel";
			this.mTopPanel.Size = new System.Drawing.Size(735, 100);
			this.mTopPanel.TabIndex = 13;
			// 
			// mBottomPanel
			// 
			this.mBottomPanel.Controls.Add(this.mParametersPropertyPanel);
			this.mBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mBottomPanel.Location = new System.Drawing.Point(0, 100);
			this.mBottomPanel.Name = "mBottomPanel";
			this.mBottomPanel.Size = new System.Drawing.Size(735, 119);
			this.mBottomPanel.TabIndex = 14;
			// 
			// StepDotNetModuleSettingsCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScrollMinSize = new System.Drawing.Size(518, 194);
			this.Controls.Add(this.mBottomPanel);
			this.Controls.Add(this.mTopPanel);
			this.Name = "StepDotNetModuleSettingsCtrl";
			ResourceStringCategory = "STEP_MODULE_DOTNET_SETTINGS";
			this.Size = new System.Drawing.Size(735, 219);
			((System.ComponentModel.ISupportInitialize)(this.mClassComboBox)).EndInit();
			this.mTopPanel.ResumeLayout(false);
			this.mTopPanel.PerformLayout();
			this.mBottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Runs inside a PanelRefreshing scope on the invocation control. The whole reload is
        /// skipped while the invocation member list is visible or the edit manager is confirming
        /// editability. Otherwise it rereads the path, icons and resolved assembly, repopulates,
        /// revalidates and re-enables.
        /// </summary>
        public override void RefreshAppearance()
        {
            using (new DotNetInvocationControl.PanelRefreshing(mDotNetInvocationControl))
            {
                base.RefreshAppearance();
                if (!mDotNetInvocationControl.MemberListVisible && !SelectedSteps.EditManager.IsConfirmingIsEditable)
                {
                    mAssemblyPathControl.RefreshControlValue();
                    UpdateAssemblyProviders();

                    // clear the resolved assembly cached value so that it will pick up file changes
                    // such as an assembly being deleted.
                    ResolvedAssemblyAccessor.ClearCachedData();
                    // Some of these updates may be expensive because we're doing full reloads of
                    // COM objects, but they're neccessary to ensure the files are in a consistent
                    // state.  In theory, it should be possible to optimize by reusing existing
                    // data structures.
                    PopulatePane();
                    // Validities are updated after PopulatePane so that EnableControls below sees
                    // the current call validity.
                    mDotNetInvocationControl.UpdateValidities();
                    EnableControls();
                }
            }
        }

        /// <summary>
        /// Lets modeless forms resize freely, including horizontally.
        /// </summary>
        protected override void OnCreatedModelessForm(
            int formIndex,
            StepSettingsForm form)
        {
            form.FormBorderStyle = FormBorderStyle.Sizable;
            form.AllowsHorizontalResizing = true;
        }

        /// <summary>
        /// Points the panel and path control at the current edit context, then clears cached log
        /// flags for every parameter and nested element. On a new step selection it also empties
        /// the class list and invocation control before repopulating, then restores or expands rows
        /// and selects the last call. It always ends with a forced parameter selection.
        /// </summary>
        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            using (new DotNetInvocationControl.PanelRefreshing(mDotNetInvocationControl))
            {
                mParametersPropertyPanel.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
                mAssemblyPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;

                if (SupportsParameterLogging)
                {
                    // The Log binder exists only when logging was enabled at Initialize, so this
                    // is guarded by the same flag.
                    PropertyPanelCellBinder logColumnCellBinder = (PropertyPanelCellBinder)mParametersPropertyPanelManager.GetPropertyPanelCell(ColumnId.Log);
                    for (int i = 0; i < SelectedModules.Calls.Count; i++)
                    {
                        for (int j = 0; j < SelectedModules.Calls[i].Parameters.Count; j++)
                        {
                            ClearLogAdditionalResultsCachedData(SelectedModules.Calls[i].Parameters[j], logColumnCellBinder);
                        }
                    }
                }

                // RefreshReasons is a bit set, so several reasons may be present at once.
                if ((refreshReason & RefreshReasons.StepSelectionChanged) != 0)
                {
                    mClassComboBox.Items.Clear();
                    mDotNetInvocationControl.Clear();
                }

                // The path and icons are refreshed before PopulatePane, because its validation
                // reads the path error text.
                mAssemblyPathControl.RefreshControlValue();
                UpdateAssemblyProviders();
                mClassComboBox.RefreshControlValue();

                PopulatePane();

                mDotNetInvocationControl.RefreshContents();

                // Initial expansion on select:
                if ((refreshReason & RefreshReasons.StepSelectionChanged) != 0 && SelectedModules.Calls.Count > 0)
                {
                    // Restore the expanded/collapsed state from cache if possible, else expand all calls.
                    string stepID;
                    // On a new selection, a cached expansion for this step is restored when one
                    // exists; otherwise every call is expanded. Either way the last call ends up
                    // selected.
                    bool expansionStateRestored = false;

                    if (SelectedSteps.UniqueStepIdAccessor.TryGetValue(out stepID))
                    {
                        PropertyPanelControl.ExpandedState cachedExpansionState = mExpansionStateCache.GetExpansionState(stepID);
                        if (cachedExpansionState != null)
                        {
                            mParametersPropertyPanel.RestoreExpandedAndCollapsedState(cachedExpansionState);
                            expansionStateRestored = true;
                        }
                    }
                    if (!expansionStateRestored)
                    {
                        mParametersPropertyPanelManager.ExpandAllCalls();
                    }
                    mDotNetInvocationControl.SelectCall(SelectedModules.Calls.Count - 1, true);
                }
                // Forced, because during a refresh the panel may hold focus, which would otherwise
                // skip the sync.
                UpdateParameterSelection(true);
            }
        }

        /// <summary>
        /// Recurses through Elements, so log flags for array elements at every depth are refreshed
        /// as well.
        /// </summary>
        private void ClearLogAdditionalResultsCachedData(DotNetParameterAccessor param, PropertyPanelCellBinder logColumnCellBinder)
        {
            param.GetPropertyAccessor(logColumnCellBinder.PropertySpecifier).ClearCachedData();
            for (int i = 0; i < param.Elements.Count; i++)
            {
                ClearLogAdditionalResultsCachedData(param.Elements[i], logColumnCellBinder);
            }
        }

        /// <summary>
        /// Sets up evaluation for one value expression. Enum constants are offered only when the
        /// parameter's call comes before the first invalid call. Valid types come from the
        /// parameter, and empty text is allowed when optionality is unreadable or true.
        /// </summary>
        private void valueCellBinder_GetEvaluationArgs(object sender, GetEvaluationArgsEventArgs e)
        {
            DotNetParameterAccessor param = e.PropertySource as DotNetParameterAccessor;

            // Enable enum constants only if there are no calls to the left with errors;
            // Note: the param may not be a valid parameter as a result of a prior or containing
            // call's missing values (such as NaN), so the param accessor won't have enough
            // information and must be ignored.
            if (param.ParentCollection.CallIndex < mDotNetInvocationControl.FirstInvalidCallIndex)
            {
                PropertyObject[] enumValues = param.EnumValuesAccessor.Value as PropertyObject[];
                if (enumValues != null)
                {
                    e.EvaluationArgs.AdditionalConstants = enumValues;
                }
            }
            e.EvaluationArgs.ValidEvaluationTypes = param.ValidEvaluationTypesAccessor.Value as EvaluationTypes;

            bool optional;
            // Example: a parameter marked not optional gets AllowEmpty false, while one whose flag
            // cannot be read gets AllowEmpty true.
            e.EvaluationArgs.AllowEmpty = !param.ValueExprIsOptionalAccessor.TryGetValue(out optional) || optional;
        }

        /// <summary>
        /// Created on first use and shared by every instance of this panel.
        /// </summary>
        public static IPropertySpecifier UnresolvedAssemblySpecifier
        {
            get
            {
                if (mUnresolvedAssemblySpecifier == null)
                {
                    mUnresolvedAssemblySpecifier = new DotNetPathPropertySpecifier();
                }
                return mUnresolvedAssemblySpecifier;
            }
        }

        /// <summary>
        /// The specifier is built once per control because it needs this control's Engine. The
        /// accessor is fetched from SelectedSteps on every get, so it follows the current
        /// selection.
        /// </summary>
        public IPropertyValueAccessor ResolvedAssemblyAccessor
        {
            get
            {
                if (mResolvedAssemblySpecifier == null)
                {
                    mResolvedAssemblySpecifier =
                        new DotNetResolvedAssemblyPropertySpecifier(Engine);
                }
                return SelectedSteps.GetPropertyAccessor(mResolvedAssemblySpecifier);
            }
        }

        /// <summary>
        /// Rebuilds the class list from the resolved assembly through the adapter. Names without
        /// '&lt;' come first, in adapter order. Names containing '&lt;' follow under a grayed,
        /// unselectable separator label. Example: A, B&lt;T&gt;, C gives A, C, separator,
        /// B&lt;T&gt;.
        /// </summary>
        private void PopulateClassComboBox()
        {
            mClassComboBox.Items.Clear();
            DotNetAssemblyInfo info = ResolvedAssemblyAccessor.Value as DotNetAssemblyInfo;
            // With no assembly name the list stays empty and the displayed value is not refreshed,
            // because the finally block is inside this branch.
            if (info != null && info.AssemblyName != null && info.AssemblyName.Length > 0)
            {
                try
                {
                    string[] classNames;
                    string[] classDescs;
                    mDotNetAdapter.GetClassNames(info.AssemblyLocation,
                                                  info.AssemblyName,
                                                  0,
                                                  out classNames,
                                                  out classDescs);
                    // now populate Class ComboBox:
                    List<TSComboBoxItem> genericItemsToAdd = new List<TSComboBoxItem>();
                    int insertIndex = 0;

                    for (int i = 0; i < classNames.Length; i++)
                    {
                        string className = classNames[i];
                        TSComboBoxItem curItem = new TSComboBoxItem(classDescs[i], className);
                        if (className.Contains("<"))
                        {
                            genericItemsToAdd.Add(curItem);
                        } else
                        {
                            mClassComboBox.Items.InsertItem(insertIndex++, curItem);
                        }
                    }

                    if (genericItemsToAdd.Count > 0)
                    {
                        // add a header for the generic type definition items
                        TSComboBoxItem nonSelectableEmptyItem = new TSComboBoxItem("");
                        nonSelectableEmptyItem.IsSelectable = false;
                        string sepLabel = MiscUtil.RString(
                            Engine,
                            "STEP_MODULE_DOTNET_SETTINGS",
                            "GENERIC_TYPES_SEPARATOR");
                        TSComboBoxItem nonSelectableGenericItem = new TSComboBoxItem(sepLabel);
                        nonSelectableGenericItem.HasSeparatorAbove = true;
                        nonSelectableGenericItem.IsSelectable = false;
                        nonSelectableGenericItem.ForeColor = (uint)ColorTranslator.ToOle(System.Drawing.SystemColors.GrayText);
                        mClassComboBox.Items.InsertItem(insertIndex++, nonSelectableGenericItem);

                        // add the generic type definition items
                        foreach (TSComboBoxItem comboBoxItem in genericItemsToAdd)
                        {
                            mClassComboBox.Items.InsertItem(insertIndex++, comboBoxItem);
                        }
                    }
                }
                catch (COMException)
                {
                    return;
                }
                finally
                {
                    // Runs even when a COMException causes the early return, so the shown value
                    // matches whatever items were inserted before the failure.
                    mClassComboBox.RefreshControlValue();
                }
            }
        }

        /// <summary>
        /// Refreshes the class list, then the parameter rows, then enabled state. It is used after
        /// the assembly or the step selection changes.
        /// </summary>
        private void PopulatePane()
        {
            PopulateClassComboBox();
            PopulateParameters();
            EnableControls();
        }

        private void PopulateParameters()
        {
            mParametersPropertyPanelManager.RefreshContents(SelectedModules.Calls);
        }

        /** If a failure occurs, it is assumed to be because of valid syntax, but invalid
         * input (which the user needs to know). **/
        private void ValidateAssemblyPathAndClassName(out bool validPath, out bool validClass, out bool isStruct)
        {
            // Every output starts false. The path is valid when caching succeeds and the path
            // control shows no error, so this relies on UpdateAssemblyProviders having run first.
            // The class is valid when it is non-empty and accepted by the adapter, and only then
            // is the struct flag read. A COMException keeps whatever values were already set.
            isStruct = false;
            validPath = false;
            validClass = false;
            DotNetAssemblyInfo info = ResolvedAssemblyAccessor.Value as DotNetAssemblyInfo;
            if (info != null && info.AssemblyName != null && info.AssemblyName != null && info.AssemblyName.Length > 0)
            {
                try
                {
                    mDotNetAdapter.CacheAssemblyInfo(info.AssemblyLocation, info.AssemblyName);
                    validPath = string.IsNullOrEmpty(mLoadingAssemblyError.GetError(mAssemblyPathControl));
                    string className;
                    if (validPath &&
                        SelectedModules.ClassNameAccessor.TryGetValue(out className) &&
                        !string.IsNullOrEmpty(className) &&
                        mDotNetAdapter.IsClassValid(info.AssemblyLocation, info.AssemblyName, (string)SelectedModules.ClassNameAccessor.Value))
                    {
                        validClass = true;
                        isStruct = (bool)SelectedModules.IsStructAccessor.Value;
                    }
                }
                catch (COMException)
                {
                }
            }
        }

        /// <summary>
        /// Set by EnableControls: true when the class was not valid at the last check.
        /// </summary>
        public bool ControlsDisabledDueToInvalidPathOrClassName
        {
            get { return mControlsDisabledDueToInvalidPathOrClassName; }
        }

        /// <summary>
        /// Recomputes read-only state. The class box needs a valid path, the invocation and
        /// parameter panels need a valid class, and Reload and the path control depend only on
        /// editability. It also refreshes both modeless forms, so they follow every enable pass.
        /// </summary>
        private void EnableControls()
        {
            bool validPath, validClass, isStruct;
            ValidateAssemblyPathAndClassName(out validPath, out validClass, out isStruct);
            mControlsDisabledDueToInvalidPathOrClassName = !validClass;
            bool readOnly = SelectedSteps.EditManager.ReadOnly;
            mAssemblyPathControl.ReadOnly = readOnly;
            mReloadButton.Enabled = !readOnly;
            mClassComboBox.ReadOnly = (readOnly || !validPath);
            mDotNetInvocationControl.ReadOnly = (readOnly || !validClass);
            mParametersPropertyPanel.ReadOnly = (readOnly || !validClass);
            // The tooltip reports whether the selected steps can both edit and create code.
            mVSIntegrationButton.ToolTipText = Translator.Translate(CanEditAndCreateCode(SelectedSteps) ? "TOOLTIP_VS_BUTTON" : "TOOLTIP_VS_BUTTON_DISABLED");
            EnableCreateEditCodeButtons(validClass, !readOnly);
            RefreshModelessForm(mAdvancedSettingsFormId);
            RefreshModelessForm(mEditFormId);
        }

        // Determines if the CreateCode and EditCode buttons are valid for the currently selected call,
        // returns the result in createCodeValid and editCodeValid; also returns the reason why the buttons
        // are invalid, if applicable, in createCodeDescription and editCodeDescription.
        private void AreCreateAndEditCodeValidForSelectedCall(
            bool validRootClass,
            bool panelEditable,
            out bool createCodeValid,
            out string createCodeDescription,
            out bool editCodeValid,
            out string editCodeDescription)
        {
            // Both actions start valid with empty reasons. A read-only panel disables both without
            // a reason; more than one step, or missing edit and create support, disables both with
            // a reason. A call index outside the call list disables both silently.
            createCodeDescription = string.Empty;
            editCodeDescription = string.Empty;

            createCodeValid = true;
            editCodeValid = true;
            if (panelEditable)
            {
                // any other step disables both buttons
                if (SelectedSteps.Count != 1)
                {
                    createCodeDescription = Translator.Translate("TOOLTIP_VS_CREATE_CODE_MULTIPLE_SELECTION");
                    editCodeDescription = Translator.Translate("TOOLTIP_VS_EDIT_CODE_MULTIPLE_SELECTION");

                    createCodeValid = false;
                    editCodeValid = false;
                }
                else if (!CanEditAndCreateCode(SelectedSteps))
                {
                    createCodeDescription = Translator.Translate("TOOLTIP_VS_CREATE_CODE_VS_NOT_INSTALLED");
                    editCodeDescription = Translator.Translate("TOOLTIP_VS_EDIT_CODE_VS_NOT_INSTALLED");

                    createCodeValid = false;
                    editCodeValid = false;
                }
                else if (mDotNetInvocationControl.SelectedCallIndex >= 0 && mDotNetInvocationControl.SelectedCallIndex < SelectedModules.Calls.Count)
                {
                    // At this point, we have exactly 1 step selected and code editing is available.
                    // If the selected call is not valid (usually it's incompatible), the edit button is disabled.
                    // If the root class is not valid, the create button is disabled.
                    // If the call before is invalid or does not return a callable object, the create button is disabled.
                    // If the call's class or member name is empty or the call is a namespace or delegate, both buttons are disabled.
                    if (validRootClass)
                    {
                        DotNetCallAccessor selectedCall = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex];
                        string className;
                        string memberName;
                        DotNetModuleMemberTypes memberType;

                        // Any value that cannot be read makes validMember false. Namespace and
                        // delegate members never qualify, whatever their names.
                        bool validMember =
                            selectedCall.ClassNameAccessor.TryGetValue(out className) &&
                            !string.IsNullOrEmpty(className) &&
                            selectedCall.MemberNameAccessor.TryGetValue(out memberName) &&
                            !string.IsNullOrEmpty(memberName) &&
                            selectedCall.MemberTypeAccessor.TryGetValue(out memberType) &&
                            memberType != DotNetModuleMemberTypes.kDotNetModuleMemberNamespace &&
                            memberType != DotNetModuleMemberTypes.kDotNetModuleMemberDelegate;

                        // handling for the selected call.  NOTE: checking for having a common value ensures the call isn't a mixed call.
                        if (!CallIsValid(selectedCall) ||
                            !selectedCall.SignatureAccessor.HasCommonValue ||
                            !validMember)
                        {
                            editCodeDescription = Translator.Translate("TOOLTIP_VS_EDIT_CODE_INVALID_CALL");
                            editCodeValid = false;
                        }

                        // handling for the call before the selected call or handling for root class if the selected call is at index 0
                        bool precedingCallIsValid = validRootClass;
                        // For call 0 the root class stands in for the preceding call. Later calls
                        // need the previous call to be valid and to return a callable object.
                        // Example: selecting call 2 checks call 1.
                        if (SelectedCallIndex > 0)
                        {
                            DotNetCallAccessor precedingCall = SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex - 1];
                            precedingCallIsValid = CallReturnsCallableObject(precedingCall) && CallIsValid(precedingCall);
                        }
                        if (!precedingCallIsValid || !validMember)
                        {
                            createCodeDescription = Translator.Translate("TOOLTIP_VS_CREATE_CODE_INVALID_CLASS");
                            createCodeValid = false;
                        }
                    }
                    else
                    {
                        createCodeDescription = Translator.Translate("TOOLTIP_VS_CREATE_CODE_INVALID_CLASS");
                        createCodeValid = false;
                    }
                }
                else
                {
                    createCodeValid = false;
                    editCodeValid = false;
                }
            }
            else
            {
                createCodeValid = false;
                editCodeValid = false;
            }
        }

        // Enables or disables the create code and edit code buttons based on the selected line in the invocation control.
        private void EnableCreateEditCodeButtons(bool validRootClass, bool panelEditable)
        {
            // The reason texts are dropped here; the tooltip queries recompute them when the
            // pointer hovers.
            bool createCodeValid, editCodeValid;
            string createCodeDescription, editCodeDescription;
            AreCreateAndEditCodeValidForSelectedCall(validRootClass, panelEditable, out createCodeValid, out createCodeDescription,
                out editCodeValid, out editCodeDescription);

            mEditCodeButton.Enabled = editCodeValid;
            mCreateCodeButton.Enabled = createCodeValid;
        }

        // Returns (true) if the selected steps can both edit and create code.  Otherwise (false).
        private static bool CanEditAndCreateCode(StepCollection selectedSteps)
        {
            // Both flags must be readable and true. The same variable is reused for the second
            // read.
            bool result;
            return
                (selectedSteps.CanEditCodeAccessor.TryGetValue(out result) && result
                && selectedSteps.CanCreateCodeAccessor.TryGetValue(out result) && result);
        }

        /// <summary>
        /// Determines if the "Create Code" and "Edit Code" dialog should currently be visible for the given selected steps.
        /// If should be visible, return true.  Otherwise, false.
        /// </summary>
        /// <param name="selectedSteps">The steps that are selected.</param>
        /// <returns> true if the dialog applies to the selected steps; otherwise, false</returns>
        private bool CreateCodeFormAppliesToSelectedSteps(StepCollection selectedSteps)
        {
            return (selectedSteps.Modules is DotNetModuleCollection) // some dotNet module selected
                    && CanEditAndCreateCode(selectedSteps); // can edit and create code
        }

        /// <summary>
        /// Determines if the advanced settings dialog should currently be visible for the given selected steps.
        /// If should be visible, return true.  Otherwise, false.
        /// </summary>
        /// <param name="selectedSteps">The steps that are selected.</param>
        /// <returns> true if the dialog applies to the selected steps; otherwise, false</returns>
        private bool AdvancedSettingsFormAppliesToSelectedSteps(StepCollection selectedSteps)
        {
            DotNetModuleCollection dotNetModule = selectedSteps.Modules as DotNetModuleCollection;
            return (dotNetModule != null)  // dotNet module
                    && (dotNetModule.ClassNameAccessor.Value != null); // try to bind to a class (may or may not be valid -- just need to try)
        }

        /// <summary>
        /// After a class is committed, the calls and parameters are rebuilt. The class is
        /// remembered only when the displayed assembly equals the first MRU entry, because
        /// SelectLastUsedAssemblyAndClassIfEmpty pairs the two.
        /// </summary>
        private void mClassComboBox_CommittedValue(object sender, System.EventArgs e)
        {
            mDotNetInvocationControl.RefreshContents();
            PopulateParameters();
            EnableControls();
            System.Collections.ArrayList mruList = mAssemblyPathControl.MRUList;
            if(mruList.Count > 0 && mAssemblyPathControl.ComboBox.Text.Equals(mruList[0] as string))
            {
                sLastClassValue = mClassComboBox.SelectedItemValue;
            }
        }

        // Saves the panel layout in a DotNetModuleLayout.
        public DotNetModuleLayout GetLayout()
        {
            return new DotNetModuleLayout(mParametersPropertyPanel.Columns);
        }

        // Sets the panel layout from a DotNetModuleLayout.
        public void SetLayout(DotNetModuleLayout layout)
        {
            // Restores widths by column id, which works for any column order.
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Name).Width = layout.mNameColumnWidth;
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Type).Width = layout.mTypeColumnWidth;
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Direction).Width = layout.mDirectionColumnWidth;
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Dispose).Width = layout.mDisposeColumnWidth;
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Optional).Width = layout.mOptionalColumnWidth;
            DragonNet.HeaderManager.Column valueColumn =
                mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Value);
            valueColumn.Width = layout.mValueColumnWidth;
            // Without logging there is no Log column, so its saved width is added to Value and the
            // total width is kept. Example: Value 200 and Log 50 give a Value column 250 wide.
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanel.Columns.GetColumnById(ColumnId.Log).Width = layout.mLogColumnWidth;
            }
            else
            {
                valueColumn.Width += layout.mLogColumnWidth;
            }
            mParametersPropertyPanel.Columns.GetColumnById(ColumnId.XmlHelp).Width =
                layout.mXmlHelpColumnWidth;
        }

        /// <summary>
        /// Only combo-box controls are hooked; any other control type created for this column is
        /// left alone.
        /// </summary>
        private void propertyOperationCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSComboBox combobox = e.Control as TSComboBox;
            if (combobox != null)
            {
                combobox.CommittedValue += new EventHandler(propertyOperationCombobox_CommittedValue);
            }
        }

        private void propertyOperationCombobox_CommittedValue(object sender, EventArgs e)
        {
            // Say that the call structure changed so that the call's parameters will be
            // refreshed with values for the new property operation.
            SelectedModules.Calls.ClearCachedData();
            mParametersPropertyPanel.DelayRefresh();
            mDotNetInvocationControl.UpdateValidities();
        }

        /// <summary>
        /// Created on first use and shared; it answers whether a value is ignored for a reason
        /// other than using the default.
        /// </summary>
        public static DotNetParameterValueExprIsIgnoredForReasonOtherThanDefaultValuePropertySpecifier DotNetParameterNonDefaultIngoredValueSpecifier
        {
            get
            {
                if (sNonDefaultIgnoredValue == null)
                {
                    sNonDefaultIgnoredValue = new StepDotNetModuleSettingsCtrl.DotNetParameterValueExprIsIgnoredForReasonOtherThanDefaultValuePropertySpecifier();
                }
                return sNonDefaultIgnoredValue;
            }
        }

        /// <summary>
        /// Created on first use; IsParameterMappingInvalid reads the flag through it.
        /// </summary>
        private static DotNetParameterIsParameterMappingInvalidPropertySpecifier DotNetParameterIsParameterMappingInvalidSpecifier
        {
            get
            {
                if (sDotNetParameterIsParameterMappingInvalidSpecifier == null)
                {
                    sDotNetParameterIsParameterMappingInvalidSpecifier = new StepDotNetModuleSettingsCtrl.DotNetParameterIsParameterMappingInvalidPropertySpecifier();
                }
                return sDotNetParameterIsParameterMappingInvalidSpecifier;
            }
        }

        /// <summary>
        /// Created on first use; IsParameterMappingInvalid reads the mapping description through
        /// it.
        /// </summary>
        private static DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier DotNetParameterInvalidParameterMappingDescriptionSpecifier
        {
            get
            {
                if (sDotNetParameterInvalidParameterMappingDescriptionSpecifier == null)
                {
                    sDotNetParameterInvalidParameterMappingDescriptionSpecifier = new StepDotNetModuleSettingsCtrl.DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier();
                }
                return sDotNetParameterInvalidParameterMappingDescriptionSpecifier;
            }
        }

        #region IHelpSupport Members

        /// <summary>
        /// No help file path is supplied, only the help ID below.
        /// </summary>
        public string HelpFilePath
        {
            get { return String.Empty; }
        }

        public int HelpID
        {
            get { return 9303; }
        }

        #endregion

        /// <summary>
        /// The error icon responds to clicks only in the other-GAC-version case, so a press
        /// switches the path to that version.
        /// </summary>
        private void mLoadingAssemblyError_Press(object sender, EventArgs e)
        {
            mAssemblyPathControl.SetToAlternateVersionOfGACAssemblyIfPossible();
        }

        /// <summary>
        /// Revalidates, then rechecks the first invalid call's prototype flag after clearing its
        /// cache. An incompatible prototype is reloaded, and a failed reload returns without
        /// repopulating. A successful reload forces a full refresh and re-enable. In every other
        /// case the parameter rows are repopulated.
        /// </summary>
        private void mInvalidCallsErrorProvider_Press(object sender, EventArgs e)
        {
            mDotNetInvocationControl.UpdateValidities();
            int invalidCallIndex = mDotNetInvocationControl.FirstInvalidCallIndex;
            if (invalidCallIndex >= 0 && invalidCallIndex < SelectedModules.Calls.Count)
            {
                SelectedModules.Calls[invalidCallIndex].IsPrototypeIncompatibleAccessor.ClearCachedData();
                bool isIncompatible;
                if (SelectedModules.Calls[invalidCallIndex].IsPrototypeIncompatibleAccessor.TryGetValue(out isIncompatible) && isIncompatible)
                {
                    if (!SelectedModules.Calls[invalidCallIndex].ReloadPrototypeMethodInvoker.Invoke(mDotNetInvocationControl, 1))
                    {
                        return;
                    }
                    RefreshContents(RefreshReasons.Force);
                    mDotNetInvocationControl.UpdateValidities();
                    EnableControls();
                }
            }
            PopulateParameters();
        }

        /// <summary>
        /// Each Optional checkbox is hooked so that toggling it recreates both the Type and Value
        /// cells.
        /// </summary>
        private void optionalCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSCheckBox checkbox = e.Control as TSCheckBox;
            checkbox.CommittedValue += new EventHandler(ParameterDefaultCheckBox_CommittedValue);
        }

        private void ParameterDefaultCheckBox_CommittedValue(object sender, EventArgs e)
        {
            UpdateBasedOnParameterValueChange(ColumnId.Optional);
        }

        /// <summary>
        /// The icon is made clickable (enable flag false), and a click hint is appended, only when
        /// the first invalid call's prototype is incompatible and the steps are editable. The
        /// cached flag is cleared first so it is recomputed.
        /// </summary>
        private void mDotNetInvocationControl_OnInvalidCallErrorMessageChanged(object sender, DotNetInvalidCallErrorMessageChangedEventArgs e)
        {
            bool enableErrorProvider = true;
            string errorMessage = e.ErrorMessage;
            if (mDotNetInvocationControl.FirstInvalidCallIndex >= 0 && mDotNetInvocationControl.FirstInvalidCallIndex < SelectedModules.Calls.Count)
            {
                SelectedModules.Calls[mDotNetInvocationControl.FirstInvalidCallIndex].IsPrototypeIncompatibleAccessor.ClearCachedData();
                bool isIncompatible;
                if (SelectedModules.Calls[mDotNetInvocationControl.FirstInvalidCallIndex].IsPrototypeIncompatibleAccessor.TryGetValue(out isIncompatible) && isIncompatible && !SelectedSteps.EditManager.ReadOnly)
                {
                    // Allow the error icon to respond to mouse clicks
                    enableErrorProvider = false;
                    errorMessage += Translator.Translate("CLICK_TO_LOAD_PROTOTYPE");
                }
            }
            mInvalidCallsErrorProvider.SetError(mDotNetInvocationControl, errorMessage, enableErrorProvider);
        }

        /// <summary>
        /// Opens the advanced settings form registered in Initialize.
        /// </summary>
        private void mAdvancedSettingsButton_Click(object sender, EventArgs e)
        {
            ShowForm(mAdvancedSettingsFormId);
        }

        /// <summary>
        /// Registers the main controls in this property page for the Goto Location capability.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mAssemblyPathControl);
            // The calls array is registered for its base element only and is mapped to the
            // invocation control.
            RegisterControlForGotoLocation("TS.SData.Calls", PropertyObjectElements.kBaseOnly,
                                           mDotNetInvocationControl);
        }

        /// <summary>
        /// When the base cannot place the lookup string, class-name paths, and any path the manager
        /// parses as parameter data, are claimed for this panel as a single
        /// PropertyObjectPartDescriptor. Other strings return null.
        /// </summary>
        public override LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            LocationSpec location = base.FindLocation(lookupString, element);
            if (location == null)
            {
                // Locate this property in the class combo box or the parameters property panel.
                bool isParams = false;
                if (lookupString == "TS.SData.ClassName" ||
                    lookupString == "TS.SData.Calls[0].ClassName")
                {
                    isParams = true;
                }
                else
                {
                    string unused;
                    isParams =
                        mParametersPropertyPanelManager.ParseLocationForFind(lookupString, element, out unused);
                }
                if (isParams)
                {
                    location = new LocationSpec(this);
                    location.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
                }
            }
            return location;
        }

        /// <summary>
        /// When the base finds nothing, and the top of the control stack is the parameters panel
        /// with more entries below it, the selected call index is saved so GotoChildControl can
        /// select that call again.
        /// </summary>
        public override object GetChildLocation(Stack childControls)
        {
            object specifier = base.GetChildLocation(childControls);
            if (specifier == null)
            {
                // verify this property is on a panel that is used within this property sheet
                if (childControls.Count > 1 &&
                    childControls.Peek() == mParametersPropertyPanel)
                {
                    specifier = new SelectedCallIndexLocation(mDotNetInvocationControl.SelectedCallIndex);
                }
                else
                {
                    specifier = null;
                }
            }
            return specifier;
        }

        /// <summary>
        /// Reverses both location kinds. A saved call index reselects the call and returns the
        /// panel. A class-name path selects all of the combo text. A calls path selects its call,
        /// then either returns the invocation control with selectionLength -1, for a bare call or
        /// MemberName in any case, or lets the manager go to the property.
        /// </summary>
        public override Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            Component control = base.GotoChildControl(childLocation, ref selectionStart, ref selectionLength);
            if (control == null)
            {
                if (childLocation is SelectedCallIndexLocation)
                {
                    SelectedCallIndexLocation location = (SelectedCallIndexLocation)childLocation;
                    mDotNetInvocationControl.SelectCall(location.Index, true);
                    control = mParametersPropertyPanel;
                }
                else if (childLocation is PropertyObjectPartDescriptor)
                {
                    PropertyObjectPartDescriptor popInfo = childLocation as PropertyObjectPartDescriptor;
                    if (popInfo.PropertyLookupString == "TS.SData.ClassName" ||
                        popInfo.PropertyLookupString == "TS.SData.Calls[0].ClassName")
                    {
                        control = mClassComboBox;
                        selectionStart = 0;
                        selectionLength = mClassComboBox.Text.Length;
                    }
                    else
                    {
                        string restOfLocation;
                        int index = mParametersPropertyPanelManager.ParseCallsLocation(
                            popInfo.PropertyLookupString, out restOfLocation);
                        // A path the manager cannot parse returns -1, which leaves control null.
                        if (index != -1)
                        {
                            mDotNetInvocationControl.SelectCall(index, true);
                            if (restOfLocation.Length == 0 ||
                                restOfLocation.Equals("MemberName",
                                                      StringComparison.OrdinalIgnoreCase))
                            {
                                control = mDotNetInvocationControl;
                                selectionStart = 0;
                                selectionLength = -1;
                            }
                            else
                            {
                                control = mParametersPropertyPanelManager.GotoProperty(popInfo,
                                                                                       ref selectionStart,
                                                                                       ref selectionLength);
                            }
                        }
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// The cached project and source paths are cleared afterwards, because the edit command can
        /// change the project and solution files they describe.
        /// </summary>
        private void mEditCodeButton_Click(object sender, EventArgs e)
        {
            SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].EditCodeMethodInvoker.Invoke(mEditCodeButton);

            ClearSourceFilesCache();
        }

        /// <summary>
        /// The create command can make new project or solution files, so the same caches are
        /// cleared after it runs.
        /// </summary>
        private void mCreateCodeButton_Click(object sender, EventArgs e)
        {
            SelectedModules.Calls[mDotNetInvocationControl.SelectedCallIndex].CreateCodeMethodInvoker.Invoke(mCreateCodeButton);

            ClearSourceFilesCache();
        }

        private void ClearSourceFilesCache()
        {
            // it is possible that the vs project was created (without saving) and
            // the ProjectFilePath accessor is cached -- clear it.
            SelectedModules.ProjectFilePathAccessor.ClearCachedData();
            // If a solution is created with a project that currently doesn't have a containing
            // solution, the cached solution path will be wrong.
            SelectedModules.SolutionFilePathAccessor.ClearCachedData();
            SelectedModules.SourceFilePathAccessor.ClearCachedData();
        }

        /// <summary>
        /// A panel that is not visible to the user is first refreshed as if the selection had
        /// changed, then the last-used assembly and class are applied.
        /// </summary>
        public override void NotifyOfInsertStep()
        {
            if (!IsVisibleToUser)
            {
                RefreshContents(RefreshReasons.StepSelectionChanged);
            }
            SelectLastUsedAssemblyAndClassIfEmpty();
        }

        public void SelectLastUsedAssemblyAndClassIfEmpty()
        {
            // if both empty, select last used assembly (without binding) and class if there is one.
            // note that aside from previously having a bound selected assembly and no MRU list, both
            // will always bind upon assigning the value to the panel GUI since the default is to have
            // them both unresolved at the time.
            if (string.IsNullOrEmpty(mAssemblyPathControl.ComboBox.Text) &&
                string.IsNullOrEmpty(mClassComboBox.Text))
            {
                // Only the first MRU entry is used. The class is applied only when the class combo
                // box currently contains the remembered value.
                System.Collections.ArrayList mru = mAssemblyPathControl.MRUList;
                if (mru.Count > 0)
                {
                    mAssemblyPathControl.ComboBox.SetControlText(mru[0] as string);
                    // note: if the class can't be found in the class combobox, there is really nothing
                    // at this point that can be done.
                    if (mClassComboBox.FindItem(sLastClassValue) >= 0)
                    {
                        mClassComboBox.SetControlValue(sLastClassValue);
                    }
                }
            }
        }

        /// <summary>
        /// Supplies default column widths for newly added columns.
        /// </summary>
        private static readonly DotNetModuleLayout sDefaultLayout = new DotNetModuleLayout();

        /// <summary>
        /// Created in Initialize and registered with components, which disposes them.
        /// </summary>
        private TSToolTip mClassHelpToolTip;
        private TSToolTip mParamHelpToolTip;
        private TSToolTip mEditCodeToolTip;
        private TSToolTip mCreateCodeToolTip;
        private TSToolTip mDisabledButtonToolTip;
        /// <summary>
        /// Static, shared by every instance of the panel and created on first use.
        /// </summary>
        private static IPropertySpecifier mUnresolvedAssemblySpecifier = null;
        /// <summary>
        /// Per instance, because the specifier is built with this control's Engine.
        /// </summary>
        private IPropertySpecifier mResolvedAssemblySpecifier = null;
        private ExpansionStateCache mExpansionStateCache;

        private TSButton mReloadButton;
        private TSButton mVSIntegrationButton;

        /// <summary>
        /// Owns the row model that maps calls and parameters to panel rows; it is built in
        /// Initialize.
        /// </summary>
        private DotNetCallsPropertyPanelManager mParametersPropertyPanelManager;
        private DotNetPathControl mAssemblyPathControl;
        private TSLabel mClassLabel;
        private TSLabel mAssemblyLabel;
        private TSComboBox mClassComboBox;
        private TSErrorProvider mLoadingAssemblyError;
        private TSErrorProvider mInvalidCallsErrorProvider;
        private TSErrorProvider mLoadingAssemblyWarning;
        private TSLabel mInvocationLabel;
        private DotNetInvocationControl mDotNetInvocationControl;
        /// <summary>
        /// Set by SetDialogMode.
        /// </summary>
        private bool mIsDialogMode;

        // ParametersPropertyPanel
        private PropertyPanelControl mParametersPropertyPanel;

        private TSButton mAdvancedSettingsButton;
        private DotNetAdapter mDotNetAdapter;

        private TSButton mCreateCodeButton;
        private TSButton mEditCodeButton;

        /// <summary>
        /// Static, so the last class chosen with the first MRU assembly carries over to every
        /// instance.
        /// </summary>
        private static object sLastClassValue;
        private System.Windows.Forms.Panel mTopPanel;
        private System.Windows.Forms.Panel mBottomPanel;
        private System.ComponentModel.IContainer components;

        private bool mControlsDisabledDueToInvalidPathOrClassName = false;

        private static DotNetParameterValueExprIsIgnoredForReasonOtherThanDefaultValuePropertySpecifier sNonDefaultIgnoredValue;

        private static DotNetParameterIsParameterMappingInvalidPropertySpecifier sDotNetParameterIsParameterMappingInvalidSpecifier = null;
        private static DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier sDotNetParameterInvalidParameterMappingDescriptionSpecifier = null;

        // A cache for saving and restoring expansion and collapse state as the user cycles through steps:
        private class ExpansionStateCache
        {
            /// <summary>
            /// Holds up to 100 step ids in least-recently-used order. The list keeps the order,
            /// oldest at index 0, and the dictionary holds the states; both must always contain the
            /// same ids.
            /// </summary>
            private const int mCallExpansionCacheSizeLimit = 100;
            private List<string> mCallExpansionCacheBuffer;
            private Dictionary<string, PropertyPanelControl.ExpandedState> mCallExpansionStates;

            public ExpansionStateCache()
            {
                mCallExpansionCacheBuffer = new List<string>(mCallExpansionCacheSizeLimit);
                mCallExpansionStates = new Dictionary<string, PropertyPanelControl.ExpandedState>(mCallExpansionCacheSizeLimit);
            }

            /// <summary>
            /// An id that is already present is moved to the end. After adding, the oldest id is
            /// dropped from both collections once the count passes 100. Example: the 101st distinct
            /// step evicts the step used least recently.
            /// </summary>
            public void CacheExpansionState(string stepID, PropertyPanelControl.ExpandedState state)
            {
                if (mCallExpansionCacheBuffer.Contains(stepID))
                {
                    mCallExpansionCacheBuffer.Remove(stepID);
                    mCallExpansionStates.Remove(stepID);
                }
                mCallExpansionCacheBuffer.Add(stepID);
                mCallExpansionStates.Add(stepID, state);

                if (mCallExpansionCacheBuffer.Count > mCallExpansionCacheSizeLimit)
                {
                    mCallExpansionStates.Remove(mCallExpansionCacheBuffer[0]);
                    mCallExpansionCacheBuffer.RemoveAt(0);
                }
            }

            /// <summary>
            /// A hit moves the id to the end, so reads count as use. A miss leaves the order
            /// unchanged and returns null.
            /// </summary>
            public PropertyPanelControl.ExpandedState GetExpansionState(string stepID)
            {
                PropertyPanelControl.ExpandedState state;

                if (mCallExpansionStates.TryGetValue(stepID, out state))
                {
                    // Update the most recently used position
                    mCallExpansionCacheBuffer.Remove(stepID);
                    mCallExpansionCacheBuffer.Add(stepID);
                }
                return state;
            }
        }

        /// <summary>
        /// This is a PropertySpecifer used to resolve the names of assemblies to a complete path.
        /// Its value is a DotNetAssemblyInfo object.
        /// </summary>
        private class DotNetResolvedAssemblyPropertySpecifier : DotNetModulePropertySpecifier, IPropertySpecifier
        {
            private Engine mEngine;

            public DotNetResolvedAssemblyPropertySpecifier(Engine engine)
                : base("TS.SData.AssemblyLocation")
            {
                mEngine = engine;
            }

            /// <summary>
            /// When the module's location is unresolved, the engine's file search runs with the
            /// step's sequence file, or null when the step has no sequence. The path it finds
            /// replaces the name, or an empty string replaces it when the file is not found. The
            /// location value is stored in the info unchanged in both cases.
            /// </summary>
            public object GetValue(object rootPropertyObject)
            {
                //*** 1. Check for AssemblyLocation
                DotNetModuleAssemblyLocations location;
                string assemblyName;
                GetDotNetModule(rootPropertyObject).GetAssembly(out location, out assemblyName);
                if (location == DotNetModuleAssemblyLocations.kDotNetModuleAssemblyLocationUnresolved)
                {
                    //*** 2. Look for local assembly
                    string fileName = null;
                    bool userCancelled;

                    Step step = rootPropertyObject as Step;
                    SequenceFile sequenceFile = step.Sequence == null ? null : step.Sequence.SequenceFile;
                    assemblyName = (mEngine.FindFile(
                        assemblyName,
                        out fileName,
                        out userCancelled,
                        FindFilePromptOptions.kAlwaysSearchSequenceCallPathsFirst | FindFilePromptOptions.kSwitchDirectory,
                        FindFileSearchListOptions.kSearchAllUnformattedFilePath | FindFileSearchListOptions.kSearchFormattedFileNameAsPath,
                        false,
                        sequenceFile)) ? fileName : String.Empty;
                }
                // return assembly info in the case where the assemblyname wasn't changed since loading the module
                // as well as in the case when the module was loaded and assembly resolved correctly.
                DotNetAssemblyInfo info =
                    new DotNetAssemblyInfo(assemblyName, location);
                info.AssemblyLocation = location;
                info.AssemblyName = assemblyName;
                return info;
            }

            /// <summary>
            /// This specifier is read-only: no default value, never editable, and set and undo do
            /// nothing.
            /// </summary>
            public object GetDefaultValue(object rootProperty)
            {
                return null;
            }

            public bool IsEditable(object rootProperty)
            {
                return false;
            }

            public void SetValue(object rootProperty, object newValue)
            {
            }

            public object GetStateForUndo(object rootProperty)
            {
                return null;
            }

            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {
            }
        }

        private class DotNetDirectionStringPropertySpecifier : DotNetParameterDirectionPropertySpecifier
        {
            private Engine mEngine;

            public DotNetDirectionStringPropertySpecifier(Engine engine)
            {
                mEngine = engine;
            }

            /// <summary>
            /// Bit 1 adds the translated input word and bit 2 adds the translated output word, with
            /// a slash between them when both are set. A value with neither bit set gives an empty
            /// string.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                int direction = GetDotNetParameter(paramObject).Direction;
                string dirStr = String.Empty;
                if ((direction & 1) != 0)
                {
                    dirStr = dirStr + MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "PARAMETER_DIRECTION_IN");
                }
                if ((direction & 2) != 0)
                {
                    if (dirStr.Length > 0)
                    {
                        dirStr = dirStr + "/";
                    }
                    dirStr = dirStr + MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "PARAMETER_DIRECTION_OUT");
                }

                return dirStr;
            }
        }

        private class DotNetHelpStringPropertySpecifier : DotNetParameterDirectionPropertySpecifier
        {
            public DotNetHelpStringPropertySpecifier()
            {
            }

            /// <summary>
            /// Reuses the direction specifier's parameter lookup but returns the parameter's help
            /// string for the XmlHelp column.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                return GetDotNetParameter(paramObject).HelpString;
            }
        }

        /// <summary>
        /// Binds a property call's get-or-set cell to the containing call's signature. Setting a
        /// different signature reloads the prototype while keeping parameter data, and
        /// ChangesStructure reports that the edit changes structure.
        /// </summary>
        private class DotNetPropertyOperationPropertySpecifier : DotNetParameterPropertySpecifier,
            IPropertySpecifier
        {
            public DotNetPropertyOperationPropertySpecifier()
                : base("Name")
            {
            }

            public virtual object GetValue(object paramObject)
            {
                return GetDotNetCall(paramObject).Signature;
            }

            public virtual object GetDefaultValue(object paramObject)
            {
                return GetDotNetCall(paramObject).Signature;
            }

            public virtual void SetValue(object paramObject, object newValue)
            {
                string newSignature = newValue.ToString();

                DotNetCall call = GetDotNetCall(paramObject);
                if (call != null && call.Signature != newSignature)
                {
                    // set the new signature but keep the parameter data
                    // so that we don't lose work done by the user
                    call.LoadPrototypeFromSignature(newSignature, false, (int)ReloadPrototypeFlags.kReloadPrototypeKeepParameterData);
                }
            }

            /// <summary>
            /// Starts at the parameter's parent and walks up to the first DotNetCall ancestor; it
            /// returns null when there is none.
            /// </summary>
            private DotNetCall GetDotNetCall(object paramObject)
            {
                PropertyObject cur = GetDotNetParameter(paramObject).AsPropertyObject();
                while (cur != null)
                {
                    cur = cur.Parent;
                    DotNetCall call = cur as DotNetCall;
                    if (call != null)
                    {
                        return call;
                    }
                }
                return null;
            }

            public override bool ChangesStructure
            {
                get
                {
                    return true;
                }
            }

            public virtual bool IsEditable(object paramObject)
            {
                return IsPropertyEditable(paramObject);
            }

            /// <summary>
            /// Undo clones the call's parent object, so a signature change, which rebuilds the
            /// call's parameters, can be fully replaced on restore.
            /// </summary>
            public object GetStateForUndo(object rootPropertyObject)
            {
                return ClonePropertyObject((GetDotNetCall(rootPropertyObject) as PropertyObject).Parent);
            }
            public void RestoreStateForUndo(object rootPropertyObject, object stateObject)
            {
                ReplacePropertyObject((GetDotNetCall(rootPropertyObject) as PropertyObject).Parent, stateObject as PropertyObject);
            }
        }

        /// <summary>
        /// Combo-box cell with one attributes button. The button is removed only when the parameter
        /// definitely reports having no attributes; an unreadable flag keeps it.
        /// </summary>
        private class DotNetPropertyOperationCellBinder : VariableComboBoxPropertyPanelCellBinder
        {
            private StepDotNetModuleSettingsCtrl mParentControl = null;

            public DotNetPropertyOperationCellBinder(
                StepDotNetModuleSettingsCtrl parentControl,
                IPropertySpecifier propertySpecifier,
                string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mParentControl = parentControl;
            }

            private ITranslator Translator
            {
                get { return mParentControl.Translator; }
            }

            protected DotNetParameterAccessor GetParameterAccessor(IPropertySource propertySource)
            {
                return propertySource as DotNetParameterAccessor;
            }

            protected short GetNumButtons(IPropertySource propertySource)
            {
                bool value;
                if (GetParameterAccessor(propertySource).HasAttributesAccessor.TryGetValue(out value) && !value)
                {
                    return 0;
                }
                return 1;
            }

            /// <summary>
            /// The button count can differ from row to row, so it is reset before every message and
            /// every input-window creation.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
                base.MessageItem(ref msg, propertySource);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct,
                IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Always offers the attributes icon for the single button.
            /// </summary>
            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                args.ImageList = TSImages.ImageList;
                args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("ni_Attributes.ico"));
            }

            protected override void OnButtonClick(PropertyPanelCellButton button,
                DragonNet.InputWindow inputWindow,
                IPropertySource propertySource,
                DragonNet.Data rowData,
                Point mousePosition)
            {
                ParameterArrayRowData data = rowData as ParameterArrayRowData;
                if (button.ButtonId == ElementId.kDgnButtonBase)
                {
                    // Update the button description to reflect the current property.
                    button.CommandDescription = Translator.Translate("MODIFY_ATTRIBUTES", "ATTRIBUTES");
                    data.DisplayAttributesDialog(button);
                }
            }

            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                return Translator.Translate("EDIT_ATTRIBUTES", "ATTRIBUTES");
            }
        }

        /// <summary>
        /// Type-column cell whose buttons depend on the parameter: create type, insert or delete an
        /// array element, or clear all elements. GetButtonType maps each button id to an action,
        /// and images, tooltips and clicks all go through that mapping, so they always agree.
        /// </summary>
        private class DotNetTypeCellBinder : VariableImageTextButtonPropertyPanelCellBinder
        {
            private Engine mEngine;

            private enum ButtonType
            {
                InvalidButton,
                CreateType,
                DeleteArrayElement,
                InsertArrayElement,
                ClearElements,
            }

            public DotNetTypeCellBinder(Engine engine, IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mEngine = engine;
            }

            /// <summary>
            /// Main button: create type for structs and for enums not inside an array; otherwise
            /// clear for arrays with elements, insert for arrays with an empty value, or delete for
            /// array elements. Buttons 1 and 2 give clear (button 1, struct or enum arrays with
            /// elements) or insert.
            /// </summary>
            private static ButtonType GetButtonType(ElementId controlID, DotNetParameterAccessor parameterAccessor)
            {
                if (controlID == ElementId.kDgnButtonBase) // TS_MainButton
                {
                    if (IsStruct(parameterAccessor) ||
                        ( IsEnum(parameterAccessor) && !ParentIsSingleDimensionalNonJaggedArray(parameterAccessor) ))
                    {
                        return ButtonType.CreateType;
                    }
                    if (ParameterIsSingleDimensionalNonJaggedArray(parameterAccessor) &&
                        parameterAccessor.Elements.Count > 0)
                    {
                        return ButtonType.ClearElements;
                    }
                    if (ParameterIsSingleDimensionalNonJaggedArray(parameterAccessor) &&
                             String.IsNullOrEmpty(parameterAccessor.ValueExprAccessor.Value as string))
                    {
                        return ButtonType.InsertArrayElement;
                    }
                    if (ParentIsSingleDimensionalNonJaggedArray(parameterAccessor))
                    {
                        return ButtonType.DeleteArrayElement;
                    }
                } 
                else if (controlID == ElementId.kDgnButton1) // First attribute button
                {
                    if (ParameterIsSingleDimensionalNonJaggedArray(parameterAccessor) 
                        && parameterAccessor.Elements.Count > 0 && (IsStruct(parameterAccessor) || IsEnum(parameterAccessor)))
                    {
                        return ButtonType.ClearElements;
                    }
                    // && binds tighter than ||, so an array element always gets insert here, while
                    // an array needs an empty value expression.
                    if (ParentIsSingleDimensionalNonJaggedArray(parameterAccessor) 
                        || ParameterIsSingleDimensionalNonJaggedArray(parameterAccessor)
                        && String.IsNullOrEmpty(parameterAccessor.ValueExprAccessor.Value as string))
                    {
                        return ButtonType.InsertArrayElement;
                    }
                }
                else if (controlID == ElementId.kDgnButton2) // Second attribute button
                {
                    if (ParentIsSingleDimensionalNonJaggedArray(parameterAccessor)
                        || ParameterIsSingleDimensionalNonJaggedArray(parameterAccessor)
                        && String.IsNullOrEmpty(parameterAccessor.ValueExprAccessor.Value as string)) 
                    {
                        return ButtonType.InsertArrayElement;
                    }
                }
                return ButtonType.InvalidButton;
            }

            /// <summary>
            /// Array elements get 2 buttons (insert and delete); structs and non-array enums get 1;
            /// arrays get 1 each for an empty value, for having elements, and for being an enum;
            /// anything else gets none. Example: an empty-valued array with 3 elements gets 2.
            /// </summary>
            private static short GetNumButtons(IPropertySource propertySource)
            {
                DotNetParameterAccessor dotNetParameter = propertySource as DotNetParameterAccessor;

                if (ParentIsSingleDimensionalNonJaggedArray(dotNetParameter))
                {
                    return 2; // Insert and delete
                }
                if (IsStruct(dotNetParameter) || IsEnumParamAndNotArrayRoot(dotNetParameter))
                {
                    return 1; // Create Type
                }
                if (ParameterIsSingleDimensionalNonJaggedArray(dotNetParameter))
                {
                    short buttons = 0;
                    if (String.IsNullOrEmpty(dotNetParameter.ValueExprAccessor.Value as string))
                    {
                        ++buttons; // Insert element
                    }
                    if (dotNetParameter.Elements.Count > 0)
                    {
                        ++buttons; // Delete all elements
                    }
                    if (IsEnum(dotNetParameter))
                    {
                        ++buttons;
                    }
                    return buttons;
                }
                return 0;
            }

            /// <summary>
            /// The same {1} dimension test, applied to the parent parameter; a parameter without a
            /// parent returns false.
            /// </summary>
            private static bool ParentIsSingleDimensionalNonJaggedArray(DotNetParameterAccessor parameterAccessor)
            {
                int[] dimensions;
                if (parameterAccessor.ParentParameter != null
                    && parameterAccessor.ParentParameter.ArrayDimensionsExAccessor.TryGetValue(out dimensions)
                    && dimensions.Length == 1 && dimensions[0] == 1)
                {
                    return true;
                }
                return false;
            }

            private static bool IsStruct(DotNetParameterAccessor parameterAccessor)
            {
                return parameterAccessor.TypeAccessor.Value != null
                    && ((DotNetParameterTypes)parameterAccessor.TypeAccessor.Value)
                    == DotNetParameterTypes.kDotNetValueStruct;
            }

            /// <summary>
            /// Decides array-ness from the flags bit rather than from the dimensions.
            /// </summary>
            private static bool IsEnumParamAndNotArrayRoot(DotNetParameterAccessor parameterAccessor)
            {
                bool isArray = ((int)parameterAccessor.FlagsAccessor.Value & (int)DotNetParameterFlags.kDotNetParameterIsArray) != 0;
                return (DotNetParameterTypes)parameterAccessor.TypeAccessor.Value
                    == DotNetParameterTypes.kDotNetValueEnum && !isArray;
            }

            private static bool IsEnum(DotNetParameterAccessor parameterAccessor)
            {
                return (parameterAccessor.TypeAccessor.Value != null) 
                    && ((DotNetParameterTypes)parameterAccessor.TypeAccessor.Value
                    == DotNetParameterTypes.kDotNetValueEnum);
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
                base.MessageItem(ref msg, propertySource);
            }

            /// <summary>
            /// Only buttons in the Type column get icons; an unmatched button still adds -1, so the
            /// image indices stay aligned with the buttons.
            /// </summary>
            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                DotNetParameterAccessor dotNetParameter = propertySource as DotNetParameterAccessor;
                args.ImageList = TSImages.ImageList;

                int imageIndex = -1;
                // In button press:
                if (args.ColumnID == (int)ColumnId.Type)
                {
                    switch (GetButtonType(args.ControlID, dotNetParameter))
                    {
                        case ButtonType.CreateType:
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                            break;
                        case ButtonType.DeleteArrayElement:
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("delete.ico");
                            break;
                        case ButtonType.InsertArrayElement:
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("insert.ico");
                            break;
                        case ButtonType.ClearElements:
                            imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_DeleteAll.ico");
                            break;
                    }
                }

                args.ImageIndices.Add(imageIndex);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct,
                IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                DotNetParameterAccessor dotNetParameter = propertySource as DotNetParameterAccessor;

                switch(GetButtonType(buttonId, dotNetParameter))
                {
                    case ButtonType.CreateType:
                        return MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "TOOLTIP_CREATE_TYPE_BUTTON");
                    case ButtonType.DeleteArrayElement:
                        return MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "TOOLTIP_REMOVE_ARRAY_ELEMENT");
                    case ButtonType.InsertArrayElement:
                        return MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "TOOLTIP_ADD_ARRAY_ELEMENT");
                    case ButtonType.ClearElements:
                        return MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "TOOLTIP_CLEAR_ELEMENTS");
                    default:
                        return base.GetButtonToolTip(buttonId, propertySource);
                }
            }

            /// <summary>
            /// Delete removes this element from its parent at the element's own index. Insert on an
            /// array adds at index 0 and expands the row on success; insert on an element adds
            /// right after it. Clear deletes index 0 once per element, stopping at the first
            /// failure. The manager refreshes after every button.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button,
                DragonNet.InputWindow inputWindow,
                IPropertySource propertySource,
                DragonNet.Data rowData,
                Point mousePosition)
            {
                DotNetParameterAccessor dotNetParameter = propertySource as DotNetParameterAccessor;

                switch (GetButtonType(button.ButtonId, dotNetParameter))
                {
                    case ButtonType.CreateType:
                        // Use the button panel context.
                        dotNetParameter.CreateTypeInvoker.Invoke(button, PropertyPanelControl.Context);
                        break;
                    case ButtonType.DeleteArrayElement:
                        DotNetParameterAccessor arrayParameter = dotNetParameter.ParentParameter;
                        button.CommandDescription = MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "UNDO_DELETE_ARRAY_ELEMENT");
                        arrayParameter.DeleteArrayElementInvoker.Invoke(button, dotNetParameter.Index);
                        break;
                    case ButtonType.InsertArrayElement:
                        if (ParameterIsSingleDimensionalNonJaggedArray(dotNetParameter))
                        {
                            int index = 0;
                            button.CommandDescription = MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "UNDO_ADD_ARRAY_ELEMENT");
                            if (dotNetParameter.InsertArrayElementInvoker.Invoke(button, index))
                            {
                                rowData.Expand();
                            }
                        }
                        else
                        {
                            DotNetParameterAccessor parameter = dotNetParameter.ParentParameter;
                            button.CommandDescription = MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "UNDO_ADD_ARRAY_ELEMENT");
                            // Example: inserting from element 2 places the new element at index 3.
                            parameter.InsertArrayElementInvoker.Invoke(button, dotNetParameter.Index + 1);
                        }
                        break;
                    case ButtonType.ClearElements:
                        if (ParameterIsSingleDimensionalNonJaggedArray(dotNetParameter))
                        {
                            int count = dotNetParameter.Elements.Count;
                            // The count is read once before the loop, because each delete shortens
                            // the list and index 0 always holds the next element.
                            for (int i = 0; i < count; ++i)
                            {
                                button.CommandDescription = MiscUtil.RString(mEngine, "STEP_MODULE_DOTNET_SETTINGS", "UNDO_DELETE_ARRAY_ELEMENT");
                                if (!dotNetParameter.DeleteArrayElementInvoker.Invoke(button, 0))
                                {
                                    break;
                                }
                            }
                        }
                        PropertyPanelControl.DelayRefresh();
                        break;
                    default:
                        base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
                        break;
                }

                (PropertyPanelControl.Manager as DotNetCallsPropertyPanelManager).Refresh();
            }

        }

        /// <summary>
        /// Expression-box cell that becomes a combo box of quoted enum names for input, non-array
        /// enum parameters, and adds the mapping check to expression checking.
        /// </summary>
        private class DotNetParameterValueCellBinder : ExprTextBoxPropertyPanelCellBinder
        {

            public DotNetParameterValueCellBinder(
                IPropertySpecifier propertySpecifier,
                string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
            }

            private static bool IsEnumParamAndNotArrayRoot(DotNetParameterAccessor parameterAccessor)
            {
                bool isArray = ((int)parameterAccessor.FlagsAccessor.Value & (int)DotNetParameterFlags.kDotNetParameterIsArray) != 0;
                return (DotNetParameterTypes)parameterAccessor.TypeAccessor.Value
                    == DotNetParameterTypes.kDotNetValueEnum && !isArray;
            }

            /// <summary>
            /// Each item shows the enum name and stores that name escaped and wrapped in double
            /// quotes as the expression. Example: Red is stored as "Red", in quotes.
            /// </summary>
            private static IEnumerable GetEnumItems(DotNetParameterAccessor parameterAccessor)
            {
                ArrayList items = new ArrayList();
                PropertyObject[] enumValues = parameterAccessor.EnumValuesAccessor.Value as PropertyObject[];
                if (enumValues != null)
                {
                    foreach (PropertyObject enumValue in enumValues)
                    {
                        string escapedEnumValue = MiscUtil.EscapeSpecialChars(enumValue.Name, false);
                        items.Add(new TSComboBoxItem(enumValue.Name, @"""" + escapedEnumValue + @""""));
                    }
                }
                return items;
            }

            /// <summary>
            /// Input means bit 1 of the direction is set; a direction that cannot be read counts as
            /// not input. The style is set on shared properties before each create or message,
            /// because one binder serves every row.
            /// </summary>
            private void UpdateProperties(DotNetParameterAccessor parameterAccessor)
            {
                int direction;
                bool isInput = parameterAccessor.DirectionAccessor.TryGetValue(out direction) && ((direction & 1) != 0);
                if (IsEnumParamAndNotArrayRoot(parameterAccessor) && isInput)
                {
                    ExprTextBoxProperties.Style = ExpressionEditStyles.kExpressionEditComboBoxWithItems;
                    ExprTextBoxProperties.ComboBoxItems = GetEnumItems(parameterAccessor);
                }
                else
                {
                    ExprTextBoxProperties.Style = ExpressionEditStyles.kExpressionEditNormal;
                }
            }

            private static DotNetParameterAccessor GetParameterAccessor(IPropertySource propertySource)
            {
                return propertySource as DotNetParameterAccessor;
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct,
                IPropertySource propertySource)
            {
                UpdateProperties(GetParameterAccessor(propertySource));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                UpdateProperties(GetParameterAccessor(propertySource));
                base.MessageItem(ref msg, propertySource);
            }

            /// <summary>
            /// The base check runs first. The mapping error replaces the code only when the base
            /// found none, and errorMessage then carries the mapping description.
            /// </summary>
            protected override TSError CheckExpression(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs, Expression expression, out string errorMessage)
            {
                TSError errorCode = base.CheckExpression(propertySource, evaluationArgs, expression, out errorMessage);

                if ((errorCode == 0)
                    && (IsParameterMappingInvalid(propertySource as DotNetParameterAccessor, out errorMessage)))
                {
                    errorCode = TSError.kTS_ErrDotNetValueFailedAssemblyValidation;
                }

                return errorCode;
            }
        }

        private class DotNetParameterValuePropertySpecifier : DotNetParameterValueExprPropertySpecifier
        {
            private DotNetInvocationControl mInvocationControl;
            public DotNetParameterValuePropertySpecifier(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
            }

            /// <summary>
            /// Shows the default value instead of the expression when Use Default is on; such rows
            /// are not editable.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                if (GetDotNetParameter(paramObject).UseDefaultValue)
                {
                    return GetDotNetParameter(paramObject).DefaultValue;
                }
                else
                {
                    return GetDotNetParameter(paramObject).ValueExpr;
                }
            }

            /// <summary>
            /// Every set triggers revalidation, so call errors follow value edits.
            /// </summary>
            public override void SetValue(object paramObject, object newValue)
            {
                base.SetValue(paramObject, newValue);
                mInvocationControl.UpdateValidities();
            }

            public override bool IsEditable(object paramObject)
            {
                if ((paramObject as DotNetParameter).UseDefaultValue)
                {
                    return false;
                }

                return base.IsEditable(paramObject);
            }
        }

        public class DotNetParameterValueExprIsIgnoredForReasonOtherThanDefaultValuePropertySpecifier : DotNetParameterValueExprIsIgnoredPropertySpecifier
        {
            /// <summary>
            /// True when the expression is ignored because the parent parameter's expression is
            /// ignored, or when it is ignored while Use Default is off. Example: an ignored value
            /// with Use Default on and no ignored parent gives false.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                DotNetParameter param = GetDotNetParameter(paramObject);
                if (param.ValueExprIsIgnored)
                {
                    DotNetParameter parent = param.AsPropertyObject().Parent as DotNetParameter;
                    if ((parent != null) && parent.ValueExprIsIgnored)
                    {
                        return true;
                    }

                    return !param.UseDefaultValue;
                }
                return false;
            }
        }

        #region Parameter Validation methods taken from adapter validate class

        private class DotNetParameterIsParameterMappingInvalidPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DotNetParameterIsParameterMappingInvalidPropertySpecifier"/> class.
            /// </summary>
            public DotNetParameterIsParameterMappingInvalidPropertySpecifier()
                : base((string)null)
            {

            }

            /// <summary>
            /// Returns the property value from the specified root property object.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>The property value from the specified root property object.</returns>
            public object GetValue(object rootProperty)
            {
                string unused;

                // Reports only the flag; the description is discarded here and read by the
                // companion specifier.
                return (rootProperty as DotNetParameter).IsParameterMappingInvalid(out unused);
            }

            /// <summary>
            /// Returns the default value for the specified property.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>The default value for the specified property.</returns>
            public object GetDefaultValue(object rootProperty)
            {
                return null;
            }

            /// <summary>
            /// Determines whether the specified property can be edited.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>(true) if the specified property can be changed; otherwise, (false).</returns>
            public bool IsEditable(object rootProperty)
            {
                return IsPropertyEditable(rootProperty);
            }

            /// <summary>
            /// Sets the specified property to the specified value.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <param name="newValue">The new value to set the property to.</param>
            public void SetValue(object rootProperty, object newValue)
            {

            }

            /// <summary>
            /// Gets an object that represents the current state of the specified property
            /// for undo purposes.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>An object that represents the current state of the specified property.</returns>
            public object GetStateForUndo(object rootProperty)
            {
                return null;
            }

            /// <summary>
            /// Restores the state of the specified property to a state previously returned
            /// by a call to GetStateForUndo.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <param name="stateObject">The object that was returned from a call to GetStateForUndo.</param>
            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {

            }

        }

        private class DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier"/> class.
            /// </summary>
            public DotNetParameterInvalidParameterMappingDescriptionPropertySpecifier()
                : base((string)null)
            {

            }

            /// <summary>
            /// Returns the property value from the specified root property object.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>The property value from the specified root property object.</returns>
            public object GetValue(object rootProperty)
            {
                string resultDescription;

                (rootProperty as DotNetParameter).IsParameterMappingInvalid(out resultDescription);

                // Returns the description from the same check the flag specifier runs, whether or
                // not the mapping is invalid.
                return resultDescription;
            }

            /// <summary>
            /// Returns the default value for the specified property.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>The default value for the specified property.</returns>
            public object GetDefaultValue(object rootProperty)
            {
                return null;
            }

            /// <summary>
            /// Determines whether the specified property can be edited.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>(true) if the specified property can be changed; otherwise, (false).</returns>
            public bool IsEditable(object rootProperty)
            {
                return IsPropertyEditable(rootProperty);
            }

            /// <summary>
            /// Sets the specified property to the specified value.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <param name="newValue">The new value to set the property to.</param>
            public void SetValue(object rootProperty, object newValue)
            {

            }

            /// <summary>
            /// Gets an object that represents the current state of the specified property
            /// for undo purposes.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <returns>An object that represents the current state of the specified property.</returns>
            public object GetStateForUndo(object rootProperty)
            {
                return null;
            }

            /// <summary>
            /// Restores the state of the specified property to a state previously returned
            /// by a call to GetStateForUndo.
            /// </summary>
            /// <param name="rootProperty">The root property object.</param>
            /// <param name="stateObject">The object that was returned from a call to GetStateForUndo.</param>
            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {

            }

        }
        #endregion

        /// <summary>
        /// Optional-column checkbox. Rows without the has-default-value flag get no input window
        /// and an empty string, and their messages go to the plain text sink.
        /// </summary>
        private class DotNetParameterUseDefaultCellBinder : CheckBoxPropertyPanelCellBinder
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DotNetParameterUseDefaultCellBinder"/> class.
            /// </summary>
            /// <param name="propertySpecifier">The property specifier.</param>
            /// <param name="commandDescription">The command description.</param>
            public DotNetParameterUseDefaultCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
            }

            /// <summary>
            /// Creates an input window for the specified property.
            /// </summary>
            /// <param name="createStruct">The create information structure.</param>
            /// <param name="propertySource">The property source.</param>
            /// <returns>A new input window for the specified property, or null.</returns>
            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                if (!HasDefaultValue(propertySource as DotNetParameterAccessor))
                {
                    return null;
                }
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Sets the specified property to the value represented by the specified string.
            /// </summary>
            /// <param name="msg">The message structure.</param>
            /// <param name="propertySource">The property source.</param>
            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                if (!HasDefaultValue(propertySource as DotNetParameterAccessor))
                {
                    TextInputWindow.GetSink().Message(ref msg);
                }
                else
                {
                    base.MessageItem(ref msg, propertySource);
                }
            }

            private static bool HasDefaultValue(DotNetParameterAccessor parameterAccessor)
            {
                return (parameterAccessor.FlagsAccessor.Value != null) && ((((int)parameterAccessor.FlagsAccessor.Value) & (int)DotNetParameterFlags.kDotNetParameterHasDefaultValue) != 0);
            }

            /// <summary>
            /// Gets a string representing the value of the specified property.
            /// </summary>
            /// <param name="args">The value argument structure.</param>
            /// <param name="propertySource">The property source.</param>
            /// <returns>A string representing the value of the specified property.</returns>
            public override string GetStringValue(DragonNet.TIWValueArgs args, IPropertySource propertySource)
            {
                if (!HasDefaultValue(propertySource as DotNetParameterAccessor))
                {
                    return String.Empty;
                }
                return base.GetStringValue(args, propertySource);
            }

            /// <summary>
            /// Converts the value of the CheckBoxProperty.PropertyValue field to a numeric value suitable for storage in the
            /// CheckBoxProperty.Value field.
            /// </summary>
            /// <param name="propertyValue">The value of the CheckBoxProperty.PropertyValue field.</param>
            /// <returns>A numeric value suitable for storage in the CheckBoxProperty.Value field.</returns>
            protected override long PropertyValueToNumeric(object propertyValue)
            {
                // A value that is not a boolean counts as 0, which is unchecked.
                if (!(propertyValue is Boolean))
                {
                    return 0;
                }
                return base.PropertyValueToNumeric(propertyValue);
            }

        }

        /// <summary>
        /// Dispose checkbox used only where CanSupportDispose passes; everywhere else it behaves as
        /// an empty text cell.
        /// </summary>
        private class DotNetParameterCallDisposeCellBinder : CheckBoxPropertyPanelCellBinder
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DotNetParameterCallDisposeCellBinder"/> class.
            /// </summary>
            /// <param name="propertySpecifier">The property specifier.</param>
            /// <param name="commandDescription">The command description.</param>
            public DotNetParameterCallDisposeCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
            }

            /// <summary>
            /// Creates an input window for the specified property.
            /// </summary>
            /// <param name="createStruct">The create information structure.</param>
            /// <param name="propertySource">The property source.</param>
            /// <returns>A new input window for the specified property, or null.</returns>
            public override DragonNet.InputWindow CreateInputWindow(
                DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                if (!CanSupportDispose(propertySource as DotNetParameterAccessor))
                {
                    return null;
                }
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Sets the specified property to the value represented by the specified string.
            /// </summary>
            /// <param name="msg">The message structure.</param>
            /// <param name="propertySource">The property source.</param>
            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                if (!CanSupportDispose(propertySource as DotNetParameterAccessor))
                {
                    // Perform default behavior.
                    TextInputWindow.GetSink().Message(ref msg);
                }
                else
                {
                    base.MessageItem(ref msg, propertySource);
                }
            }

            /// <summary>
            /// Gets a string representing the value of the specified property.
            /// </summary>
            /// <param name="args">The value argument structure.</param>
            /// <param name="propertySource">The property source.</param>
            /// <returns>A string representing the value of the specified property.</returns>
            public override string GetStringValue(DragonNet.TIWValueArgs args, IPropertySource propertySource)
            {
                if (!CanSupportDispose(propertySource as DotNetParameterAccessor))
                {
                    return String.Empty;
                }
                return base.GetStringValue(args, propertySource);
            }

            /// <summary>
            /// Only object and array parameters qualify, and only when the direction is not exactly
            /// 1, the value the direction column shows as input only. A type or direction that is
            /// missing hides the checkbox.
            /// </summary>
            private static bool CanSupportDispose(DotNetParameterAccessor parameterAccessor)
            {
                if ((parameterAccessor.TypeAccessor.Value != null) && (parameterAccessor.DirectionAccessor.Value != null))
                {
                    DotNetParameterTypes type = (DotNetParameterTypes)parameterAccessor.TypeAccessor.Value;
                    int direction = (int)parameterAccessor.DirectionAccessor.Value;

                    return ((type == DotNetParameterTypes.kDotNetValueDotNetObjectParameter)
                        || (type == DotNetParameterTypes.kDotNetValueArrayParameter))
                        && (direction != 1);
                }
                return false;
            }
        }

        /// <summary>
        /// Location token passed from GetChildLocation to GotoChildControl; it carries the call
        /// index to reselect.
        /// </summary>
        private struct SelectedCallIndexLocation
        {
            public int Index;

            public SelectedCallIndexLocation(int index)
            {
                Index = index;
            }
        }
    }
}
