/*
 * Shows a step's additional results in a multi-column grid with add, quick-add, remove and
 * move-up/move-down buttons beside it. When the selected steps' adapter has parameter results, a
 * collapsible parameters row sits at the top, and every custom result row index is shifted by one
 * to make room for it. Initialize must run after construction: it builds the columns, maps each
 * column ID to a cell binder and loads the saved parameter filter, then assigns the root data.
 * Each edit goes through a modifying method invoker on the selected steps and is followed by a
 * panel refresh and a reselection. Nested row-data classes swap in substitute binders depending on
 * the kind of row, and nested specifiers perform the edits and their undo on each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using ErrorCheck = NationalInstruments.TestStand.Interop.UI.ErrorCheck;
using ExpressionEditStyles = NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles;
using MiscUtil = NationalInstruments.TestStand.TSUtils.MiscUtil;
using ThemeServices = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AdditionalResultsUserControl : UserControl, TSUtils.IEditSupport
    {
        /// <summary>
        /// These are property paths in the sequence editor user settings object. The derived names
        /// nest under the settings container, so ParametersFilterProp resolves to
        /// "AdditionalResultsSettings.ParametersFilter".
        /// </summary>
        public const string AdditionalResultsSettingsProp = "AdditionalResultsSettings";
        public const string ParametersFilterProp = AdditionalResultsSettingsProp + ".ParametersFilter";
        public const string ConditionsMruListProp = AdditionalResultsSettingsProp + ".ConditionsMruList";
        public const string OnOkCheckActionsProp = AdditionalResultsSettingsProp + ".OnOkCheckActions";
        /// <summary>
        /// This is the step lookup string of the custom results array. It serves as the manager's
        /// array lookup, and its prefix decides whether a find location is routed to the custom
        /// branch or the parameter branch.
        /// </summary>
        public const string CustomResultsProp = "TS.CustomResults";

        #region Members

        /// <summary>
        /// The manager owns the grid's rows. It receives the cell binder for every column ID plus
        /// the root data, and its RefreshContents and Refresh methods repopulate the grid after
        /// each edit.
        /// </summary>
        private AdditionalResultPropertyPanelManager mPropertyPanelManager;
        /// <summary>
        /// Supplies the translator, engine and selected steps through the private properties
        /// further down. It stays null until Initialize runs, so none of those properties can be
        /// used before then.
        /// </summary>
        private StepSettingsPanel mStepSettingsPanel;
        /// <summary>
        /// A single instance serves two roles: it is the specifier behind the parameters-row
        /// checkbox, and it is the key used to clear that checkbox's cached accessor on the
        /// selected steps. Because both use the same instance, ClearCachedData reaches the accessor
        /// the checkbox actually reads.
        /// </summary>
        private ParameterResultsCheckedStatePropertySpecifier mParametersCheckBoxPropertySpecifier;
        private AdditionalResultTypeTextPropertySpecifier mTypeTextPropertySpecifier;
        /// <summary>
        /// Both menus are kept in fields so that the next time one is shown, the previous instance
        /// is disposed before a fresh one is built.
        /// </summary>
        private ContextMenu mChangeTypeMenu;
        private ContextMenu mQuickSelectMenu;
        /// <summary>
        /// Default widths used for the initial columns and by the parameterless layout. The default
        /// total is 200 + 130 + 220 + 120 + 3 × 32 = 766 pixels, of which 96 belong to the three
        /// flag columns.
        /// </summary>
        private const int cDefaultNameColumnWidth = 200;
        private const int cDefaultTypeColumnWidth = 130;
        private const int cDefaultValueToLogColumnWidth = 220;
        private const int cDefaultConditionColumnWidth = 120;
        private const int cDefaultFlagsColumnWidth = 32;
        private const bool cDefaultParametersExpanded = true;
        /// <summary>
        /// Placed in the filter dialog's flags when the current user lacks the ConfigEngine
        /// privilege.
        /// </summary>
        private const int cDisableSaveAsDefaultsFlag = 0x20000;
        /// <summary>
        /// Remembers whether the parameters row is open across refreshes. ParametersRowData.Expand
        /// and Collapse write it, SetLayout can restore it, and ExpandParametersIfNecessary
        /// reapplies it after each refresh.
        /// </summary>
        private bool mParametersExpanded = cDefaultParametersExpanded;
        /// <summary>
        /// Starts as Default, and Initialize replaces it with the saved value if one exists. The
        /// filter dialog overwrites it when closed with OK, and CheckParametersUsingFilter passes
        /// it to the step method.
        /// </summary>
        private ParameterFilter mParameterFilter = ParameterFilter.Default;
        /// <summary>
        /// A value of -1 means the columns have never been scaled. After scaling, ResizeColumns
        /// stores the resulting total here, so a later mismatch shows that the column widths were
        /// changed by something other than the scaling (for example, a drag).
        /// </summary>
        private int mLastComputedTotalColumnWidth = -1;

        /// <summary>
        /// These are shared across all instances and created lazily by the static properties in the
        /// add/move/remove region.
        /// </summary>
        private static IModifyingMethodSpecifier sAddResultMethodSpecifier;
        private static IModifyingMethodSpecifier sRemoveResultMethodSpecifier;
        private static IModifyingMethodSpecifier sMoveResultMethodSpecifier;

        private System.ComponentModel.IContainer components;
        private PropertyPanelControl mPropertyPanelControl;
        private PropertyPanelControlEditButton mMoveDownButton;
        private PropertyPanelControlEditButton mMoveUpButton;
        private PropertyPanelControlEditButton mRemoveButton;
        private PropertyPanelControlEditButton mAddButton;
        private PropertyPanelControlEditButton mQuickSelectAddButton;

        #endregion Members

        #region Initialization

        /// <summary>
        /// Only the designer controls are created here. Initialize must be called with the step
        /// settings panel before the control is used.
        /// </summary>
        public AdditionalResultsUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets up the panel in a fixed order. Buttons are tied to the panel first, then columns
        /// are added, then a binder is registered for every column ID, and the root data is
        /// assigned last, once every binder exists. Each call adds the full set of columns again.
        /// </summary>
        public void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            mStepSettingsPanel = stepSettingsPanel;

            this.InitializeAddMoveRemoveButtons();

            mPropertyPanelControl.HeaderImageList = TSUtils.TSImages.ImageList;

            // Add column with no header, just padding for the selected row indicator.
            DragonNet.HeaderManager.Column headerlessFirstColumn = new DragonNet.HeaderManager.Column(Translator.Translate("ENABLED_COLUMN"), 25, 0,
                true, (int)ColumnIds.CheckedState);
            headerlessFirstColumn.Width = 25;
            headerlessFirstColumn.HiddenInHeader = true;
            mPropertyPanelControl.Columns.Add(headerlessFirstColumn);

            // Columns are found everywhere else by their ColumnIds value rather than by position,
            // so the order of these Add calls is independent of the enum order.
            mPropertyPanelControl.Columns.Add(Translator.Translate("NAME_COLUMN"), cDefaultNameColumnWidth, true, (int)ColumnIds.Name);
            mPropertyPanelControl.Columns.Add(Translator.Translate("VALUE_TO_LOG_COLUMN"), cDefaultValueToLogColumnWidth, true, (int)ColumnIds.ValueToLog);
            mPropertyPanelControl.Columns.Add(Translator.Translate("TYPE_COLUMN"), cDefaultTypeColumnWidth, true, (int)ColumnIds.Type);
            mPropertyPanelControl.Columns.Add(Translator.Translate("CONDITION_COLUMN"), cDefaultConditionColumnWidth, true, (int)ColumnIds.Condition);
            // The three flag columns have empty titles and show an icon from the shared image list
            // instead. ImageList.IndexOfKey returns -1 when a key is absent.
            DragonNet.HeaderManager.Column columnIncludeInReport = new DragonNet.HeaderManager.Column(string.Empty, cDefaultFlagsColumnWidth, cDefaultFlagsColumnWidth,
                true, (int)ColumnIds.IncludeInReport);
            DragonNet.HeaderManager.Column columnIsMeasurement = new DragonNet.HeaderManager.Column(string.Empty, cDefaultFlagsColumnWidth, cDefaultFlagsColumnWidth,
                true, (int)ColumnIds.IsMeasurement);
            DragonNet.HeaderManager.Column columnIsLimit = new DragonNet.HeaderManager.Column(string.Empty, cDefaultFlagsColumnWidth, cDefaultFlagsColumnWidth,
                true, (int)ColumnIds.IsLimit);
            columnIncludeInReport.ImageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_IncludeInReport.ico");
            columnIsMeasurement.ImageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_IsMeasurement.ico");
            columnIsLimit.ImageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_IsLimit.ico");
            mPropertyPanelControl.Columns.Add(columnIncludeInReport);
            mPropertyPanelControl.Columns.Add(columnIsMeasurement);
            mPropertyPanelControl.Columns.Add(columnIsLimit);

            // Row selection is shown in the Name column, and any change of selection re-evaluates
            // which add/move/remove buttons are enabled.
            mPropertyPanelControl.SelectionColumnID = (int)ColumnIds.Name;
            mPropertyPanelControl.SelectedRowChanged += this.mPropertyPanelControl_SelectedRowChanged;

            // The manager is given this control so the nested classes can reach its selected steps
            // and helpers. Registering it for go-to-location lets find results navigate into the
            // grid through ParseLocationForFind and GetChildLocation.
            mPropertyPanelManager = new AdditionalResultPropertyPanelManager(mPropertyPanelControl, this);
            mStepSettingsPanel.RegisterControlForGotoLocation(mPropertyPanelManager);
            // Custom results are read from the step array at CustomResultsProp, and nested rows
            // come from each result's "Elements" array.
            mPropertyPanelManager.ArrayLookupString = CustomResultsProp;
            mPropertyPanelManager.ChildArrayLookupString = "Elements";

            // The type-text specifier feeds the Type column and the parameters specifier feeds the
            // parameters-row checkbox. Both are created here because TypeCellBinder's constructor
            // reads mTypeTextPropertySpecifier from this control.
            mTypeTextPropertySpecifier = new AdditionalResultTypeTextPropertySpecifier(this);
            mParametersCheckBoxPropertySpecifier = new ParameterResultsCheckedStatePropertySpecifier();
            CheckedStateCellBinder enabledCellBinder = new CheckedStateCellBinder();
            mPropertyPanelManager.AddColumn(ColumnIds.CheckedState, enabledCellBinder);
            // The checkbox controls are created lazily, so CommittedValue is hooked as each one is
            // created. That handler loads sequence modules when needed and clears the stale cached
            // values.
            enabledCellBinder.ControlCreated += this.enabledCellBinder_ControlCreated;

            NameCellBinder nameCellBinder = new NameCellBinder(this);
            mPropertyPanelManager.AddColumn(ColumnIds.Name, nameCellBinder);

            TypeCellBinder typeCellBinder = new TypeCellBinder(this);
            mPropertyPanelManager.AddColumn(ColumnIds.Type, typeCellBinder);

            ValueToLogCellBinder valueToLogCellBinder = new ValueToLogCellBinder();
            mPropertyPanelManager.AddColumn(ColumnIds.ValueToLog, valueToLogCellBinder);

            ConditionCellBinder conditionCellBinder = new ConditionCellBinder(this);
            mPropertyPanelManager.AddColumn(ColumnIds.Condition, conditionCellBinder);

            // Each flag binder takes its specifier and an undo command name. All three share
            // FlagCheckbox_ControlCreated, so toggling any one flag repaints all three flag
            // columns.
            CheckBoxPropertyPanelCellBinder includeInReportCellBinder = new CheckBoxPropertyPanelCellBinder(AdditionalResultAccessor.IncludeInReportSpecifier, "CHANGE_INCLUDE_IN_REPORT");
            includeInReportCellBinder.ToolTip = Translator.Translate("INCLUDE_IN_REPORT_TOOLTIP");
            mPropertyPanelManager.AddColumn(ColumnIds.IncludeInReport, includeInReportCellBinder);
            includeInReportCellBinder.ControlCreated += FlagCheckbox_ControlCreated;
            CheckBoxPropertyPanelCellBinder isMeasurementCellBinder = new CheckBoxPropertyPanelCellBinder(AdditionalResultAccessor.IsMeasurementSpecifier, "CHANGE_IS_MEASUREMENT");
            isMeasurementCellBinder.ToolTip = Translator.Translate("IS_MEASUREMENT_TOOLTIP");
            mPropertyPanelManager.AddColumn(ColumnIds.IsMeasurement, isMeasurementCellBinder);
            isMeasurementCellBinder.ControlCreated += FlagCheckbox_ControlCreated;
            CheckBoxPropertyPanelCellBinder isLimitCellBinder = new CheckBoxPropertyPanelCellBinder(AdditionalResultAccessor.IsLimitSpecifier, "CHANGE_IS_LIMIT");
            isLimitCellBinder.ToolTip = Translator.Translate("IS_LIMIT_TOOLTIP");
            mPropertyPanelManager.AddColumn(ColumnIds.IsLimit, isLimitCellBinder);
            isLimitCellBinder.ControlCreated += FlagCheckbox_ControlCreated;

            // The IDs from ParametersItem onward have no visible column. Row data reaches their
            // binders only by remapping a real column ID in GetPropertyCellBinder.
            ParametersItemPropertyPanelCell parametersItemPropertyPanelCell = new ParametersItemPropertyPanelCell(this);
            mPropertyPanelManager.AddColumn(ColumnIds.ParametersItem, parametersItemPropertyPanelCell);
            CheckBoxPropertyPanelCellBinder parametersCheckBoxCellBinder = new CheckBoxPropertyPanelCellBinder(mParametersCheckBoxPropertySpecifier, "CHANGE_ENABLED");
            mPropertyPanelManager.AddColumn(ColumnIds.ParametersCheckedState, parametersCheckBoxCellBinder);
            parametersCheckBoxCellBinder.ControlCreated += this.parametersCheckBoxCellBinder_ControlCreated;

            LabelPropertyPanelCell blankCellBinder = new LabelPropertyPanelCell();
            mPropertyPanelManager.AddColumn(ColumnIds.Blank, blankCellBinder);
            NameTextBoxCellBinder nameTextBoxCellBinder = new NameTextBoxCellBinder(this);
            mPropertyPanelManager.AddColumn(ColumnIds.NameText, nameTextBoxCellBinder);
            ValueToLogTextBoxCellBinder valueToLogTextBoxCellBinder = new ValueToLogTextBoxCellBinder();
            mPropertyPanelManager.AddColumn(ColumnIds.ParameterValueToLog, valueToLogTextBoxCellBinder);

            // The root data is assigned after every binder is registered, because row creation
            // asks the manager for binders by column ID.
            mPropertyPanelManager.RootData = new AdditionalResultRootData(mPropertyPanelManager, this);

            // The saved filter is read from the sequence editor user settings as a number and cast
            // to the enum. If the property is absent, the Default filter stays in place.
            PropertyObject propertyObject = Engine.GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_SeqEdUserSettings).Data;
            if (propertyObject.Exists(ParametersFilterProp, 0))
                mParameterFilter = (ParameterFilter)propertyObject.GetValNumber(ParametersFilterProp, 0);

            // Subscribed at the end, so every resize works with fully built columns and a valid
            // layout.
            this.SizeChanged += AdditionalResultsUserControl_SizeChanged;
        }

        #endregion Initialization

        #region TSUtils.IEditSupport Members

        /// <summary>
        /// True only when some input window in the grid has focus and reports an edit mode of True.
        /// With no focused input window, the result is false.
        /// </summary>
        public bool InEditMode
        {
            get
            {
                DragonNet.InputWindow inputWindow = mPropertyPanelControl.GetInputWindowFocus();
                return inputWindow != null && inputWindow.GetEditMode() == DragonNet.EditMode.True;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebinds the grid to the current selection. The context is set first because name display
        /// text is evaluated against it. Cached accessor data is cleared before the manager rereads
        /// the collection, so values and the parameters tri-state are recomputed. The parameters
        /// row is then re-expanded, because the rebuild resets expansion.
        /// </summary>
        public void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            mPropertyPanelControl.Context = SelectedSteps.EditManager.EditContext as PropertyObject;

            // The parameter results cache is always cleared. The checkbox accessor is cleared only
            // when a parameters row exists, since otherwise nothing reads it.
            ParameterResults.ClearCachedData();
            if (HasParameterResults)
                ((PropertySource)SelectedSteps).GetPropertyAccessor(mParametersCheckBoxPropertySpecifier).ClearCachedData();

            // This clears each custom result's incompatibility flag, so that TypeCellBinder
            // recounts its buttons and shows or hides the error button correctly.
            for (int i = 0; i < CustomResults.Count; ++i)
                CustomResults[i].AreElementsIncompatibleWithTypeAccessor.ClearCachedData();

            mPropertyPanelManager.RefreshContents(CustomResults);

            ExpandParametersIfNecessary();

            // Columns are rescaled only when the refresh reason includes BecameVisibleToUser;
            // other refreshes keep whatever widths the user has.
            if ((refreshReason & StepSettingsPanel.RefreshReasons.BecameVisibleToUser) != 0)
                ResizeColumns();

            RefreshReadOnlyState();
        }

        /// <summary>
        /// Reapplies only the read-only state and button enabling, without rereading any result
        /// data.
        /// </summary>
        public void RefreshAppearance()
        {
            RefreshReadOnlyState();
        }

        // Resizes the panel columns to match the specified layout.
        public void SetLayout(AdditionalResultsPanelLayout layout)
        {
            // A null layout leaves everything unchanged. The stored expansion flag takes effect at
            // the next ExpandParametersIfNecessary, not immediately.
            if (layout != null)
            {
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.Name).Width = layout.mNameColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.Type).Width = layout.mTypeColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.ValueToLog).Width = layout.mValueToLogColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.Condition).Width = layout.mConditionColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.IncludeInReport).Width = layout.mIncludeInReportColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.IsMeasurement).Width = layout.mIsMeasurementColumnWidth;
                mPropertyPanelControl.Columns.GetColumnById((int)ColumnIds.IsLimit).Width = layout.mIsLimitColumnWidth;
                mParametersExpanded = layout.mParametersExpanded;
            }
        }

        #endregion

        #region Private Methods

        private void AdditionalResultsUserControl_SizeChanged(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        /// <summary>
        /// Fits the four text columns to the panel width and leaves the flag columns alone. For
        /// example, with a 484-pixel panel and default widths, the target is 479 and the text share
        /// is 479 − 96 = 383 against 670, a scale of about 0.5716. The columns become Name 114,
        /// Value 126, Type 74 and Condition 69, which total 383 with no slack left.
        /// </summary>
        private void ResizeColumns()
        {
            AdditionalResultsPanelLayout layout = GetLayout();

            // The total column width needs to be up to 5 pixels less than the width of the control.
            // Otherwise, the horizontal scrollbar will get displayed (that is, if there is room for that scrollbar....)
            int desiredTotalColumnWidth = mPropertyPanelControl.Width - 5;

            // Scaling is skipped only when the total has changed since the last scaling and is now
            // wider than the target. In that case the user has widened the columns, and the panel
            // scrolls instead of shrinking them back.
            bool totalColumnWidthChanged = layout.TotalColumnWidth != mLastComputedTotalColumnWidth;
            bool firstResize = mLastComputedTotalColumnWidth < 0;

            if (firstResize || !(totalColumnWidthChanged && layout.TotalColumnWidth > desiredTotalColumnWidth))
            {
                // Only the name, value, type and condition columns are scaled. The flag columns
                // keep their widths because they are subtracted from both the target and the
                // current total.
                float desiredResultColumnWidth = desiredTotalColumnWidth - layout.TotalCheckBoxColumnWidth;
                float actualResultColumnWidth = layout.TotalColumnWidth - layout.TotalCheckBoxColumnWidth;
                float scaleFactor = desiredResultColumnWidth / actualResultColumnWidth;

                layout.mNameColumnWidth = (int)(scaleFactor * layout.mNameColumnWidth + .5);
                layout.mValueToLogColumnWidth = (int)(scaleFactor * layout.mValueToLogColumnWidth + .5);
                layout.mTypeColumnWidth = (int)(scaleFactor * layout.mTypeColumnWidth + .5);
                layout.mConditionColumnWidth = (int)(scaleFactor * layout.mConditionColumnWidth + .5);
                // Due to rounding, the total width could be one or two pixels off.
                // Just increase the first column width to take the slack.
                layout.mNameColumnWidth += (desiredTotalColumnWidth - layout.TotalColumnWidth);

                // The new total is recorded so the next call can tell whether the user has since
                // changed column widths.
                mLastComputedTotalColumnWidth = layout.TotalColumnWidth;
                SetLayout(layout);
            }
        }

        /// <summary>
        /// Hooked for every flag checkbox the grid creates, including ones recreated as rows scroll
        /// or refresh.
        /// </summary>
        private void FlagCheckbox_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSCheckBox)e.Control).CheckedChanged += FlagCheckbox_CheckedChanged;
        }

        /// <summary>
        /// Repaints all three flag columns rather than only the toggled one, because each cell's
        /// enabled state is read from its accessor's IsEditable in
        /// AdditionalResultRowData.GetEnabled.
        /// </summary>
        private void FlagCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            mPropertyPanelControl.InvalidateColumn((int)ColumnIds.IncludeInReport);
            mPropertyPanelControl.InvalidateColumn((int)ColumnIds.IsLimit);
            mPropertyPanelControl.InvalidateColumn((int)ColumnIds.IsMeasurement);
        }

        /// <summary>
        /// The grid's read-only state follows the edit manager, and button enabling also depends on
        /// that same flag through CanEditCustomResults.
        /// </summary>
        private void RefreshReadOnlyState()
        {
            mPropertyPanelControl.ReadOnly = SelectedSteps.EditManager.ReadOnly;
            EnableAddMoveRemoveButtons();
        }

        /// <summary>
        /// Child 0 of the root is the parameters row whenever HasParameterResults is true, because
        /// AdditionalResultRootData places it at index 0.
        /// </summary>
        private void ExpandParametersIfNecessary()
        {
            if (HasParameterResults && mParametersExpanded)
                mPropertyPanelManager.RootData.GetChild(0).Expand();
        }

        /// <summary>
        /// Built fresh on every click. Each item sets the initiating control's command description
        /// before acting, so the resulting edit carries that label. Configure shows the dialog and,
        /// on OK, applies the dialog's check action with the new filter.
        /// </summary>
        private void ShowParameterFilterMenu(PropertyPanelCellUndoControl control, Point position)
        {
            ContextMenu popup = new ContextMenu();
            MenuItem menuItem = new MenuItem(Translator.Translate("CHECK_PARAMETERS"));
            menuItem.Click += delegate
            {
                control.CommandDescription = Translator.Translate("CHECK_PARAMETERS");
                CheckParametersUsingFilter(control, CheckActions.Check);
            };
            popup.MenuItems.Add(menuItem);
            menuItem = new MenuItem(Translator.Translate("UNCHECK_PARAMETERS"));
            menuItem.Click += delegate
            {
                control.CommandDescription = Translator.Translate("UNCHECK_PARAMETERS");
                CheckParametersUsingFilter(control, CheckActions.Uncheck);
            };
            popup.MenuItems.Add(menuItem);
            popup.MenuItems.Add("-");
            menuItem = new MenuItem(Translator.Translate("CONFIGURE_FILTER"));
            menuItem.Click += delegate
            {
                control.CommandDescription = Translator.Translate("CHECK_UNCHECK_PARAMETERS");
                DisplayConfigureParametersFilterDialog(control);
            };
            popup.MenuItems.Add(menuItem);

            popup.Show(mPropertyPanelControl, position);
        }

        /// <summary>
        /// Runs under a wait cursor. It passes the engine, the edit context, the check action and
        /// the current filter to the step method for every selected step, then forces a full
        /// refresh.
        /// </summary>
        private void CheckParametersUsingFilter(IUndoControl control, CheckActions checkAction)
        {
            using (TSUtils.AutoWaitCursor autoWaitCursor = new TSUtils.AutoWaitCursor())
            {
                ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(new CheckParametersUsingFilterMethodSpecifier());
                PropertyObject editContext = (PropertyObject)SelectedSteps.EditManager.EditContext;
                methodInvoker.InvokeEx(control, COMExceptionHandlingOption.CatchAndAssert, Engine, editContext, checkAction, mParameterFilter);
                // Refresh necessary, because the method may set the ParameterNamesUsed parameters to the additional results.
                RefreshContents(StepSettingsPanel.RefreshReasons.Force);
            }
        }

        /// <summary>
        /// A cancelled dialog leaves both the filter and the steps unchanged. On OK, the new filter
        /// is stored before CheckParametersUsingFilter runs, so that call uses it.
        /// </summary>
        private void DisplayConfigureParametersFilterDialog(IUndoControl control)
        {
            int flags = 0;
            if (!Engine.CurrentUserHasPrivilege("ConfigEngine"))
                flags |= cDisableSaveAsDefaultsFlag;
            AdditionalResultsParameterFilterDialog dlg = new AdditionalResultsParameterFilterDialog(Engine, flags);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mParameterFilter = dlg.ParameterFilter;
                CheckParametersUsingFilter(control, dlg.OnOkCheckActions);
            }
        }

        /// <summary>
        /// These properties are read through the step settings panel every time, so they always
        /// reflect the current selection rather than a cached one.
        /// </summary>
        private ITranslator Translator { get { return mStepSettingsPanel.Translator; } }

        private StepCollection SelectedSteps { get { return mStepSettingsPanel.SelectedSteps; } }
        private Engine Engine { get { return mStepSettingsPanel.Engine; } }
        private CustomAdditionalResultsCollectionAccessor CustomResults { get { return SelectedSteps.CustomAdditionalResults; } }
        private ParameterAdditionalResultsCollectionAccessor ParameterResults { get { return SelectedSteps.ParameterAdditionalResults; } }
        /// <summary>
        /// Decides whether the root has a parameters row. A null adapter counts as having parameter
        /// results, and only the two listed adapter key names exclude them. This result shifts
        /// every custom index by one in the conversions below.
        /// </summary>
        private bool HasParameterResults
        {
            get
            {
                Adapter adapter = SelectedSteps.Adapter;
                return adapter == null || (adapter.KeyName != "HTBasic Adapter" && adapter.KeyName != "None Adapter");
            }
        }

        /// <summary>
        /// Converts a custom result index to a grid row index. With a parameters row, custom index
        /// 2 becomes top-level child 3, and that child's GetRow accounts for any expanded parameter
        /// rows above it. An index past the last child, such as an append position, maps to
        /// NumberOfRows, one past the final row.
        /// </summary>
        private int CustomResultIndexToRowIndex(int customResultIndex)
        {
            int topLevelIndex = CustomResultIndexToTopLevelIndex(customResultIndex);
            int rowIndex = topLevelIndex < mPropertyPanelControl.RootObject.GetNumChildren()
                        ? mPropertyPanelControl.RootObject.GetChild(topLevelIndex).GetRow()
                        : mPropertyPanelControl.RootObject.NumberOfRows;
            return rowIndex;
        }

        /// <summary>
        /// Adds one for the parameters row. For example, custom index 0 becomes top-level index 1.
        /// </summary>
        private int CustomResultIndexToTopLevelIndex(int customResultIndex)
        {
            if (!HasParameterResults)
                return customResultIndex;
            return ++customResultIndex;
        }

        /// <summary>
        /// Only level-1 rows of type AdditionalResultRowData are custom results. The parameters
        /// row, and the parameter, element and unmapped rows nested under others, all give -1. With
        /// a parameters row, top-level child 1 maps to custom index 0.
        /// </summary>
        private int RowIndexToCustomResultIndex(int rowIndex)
        {
            int customResultIndex = -1;
            DragonNet.Data data = mPropertyPanelControl.GetRowData(rowIndex);
            if (data.GetLevel() == 1 && data is AdditionalResultRowData)
            {
                customResultIndex = data.GetIndex();
                if (HasParameterResults)
                    --customResultIndex;
            }
            return customResultIndex;
        }

        /// <summary>
        /// Only the first selected row counts. The result is -1 when nothing is selected or when
        /// the selected row is not a top-level custom result.
        /// </summary>
        private int SelectedCustomResultIndex
        {
            get
            {
                if (mPropertyPanelControl.SelectedRows.IsAnyRowSelected)
                    return RowIndexToCustomResultIndex(mPropertyPanelControl.SelectedRows.FirstSelectedRow);
                return -1;
            }
        }

        /// <summary>
        /// Clamps to the last result. For example, asking for index 3 of three results selects
        /// index 2. When the collection is empty the clamp gives -1, and nothing is selected.
        /// </summary>
        private void SelectCustomResult(int customResultIndex)
        {
            if (customResultIndex >= CustomResults.Count)
                customResultIndex = CustomResults.Count - 1;

            if (customResultIndex >= 0)
            {
                int rowIndex = CustomResultIndexToRowIndex(customResultIndex);
                mPropertyPanelControl.SelectSingleRow(rowIndex);
            }
        }

        #region Quick Select Items

        /// <summary>
        /// Recursively mirrors the item tree into menu items. Separators become "-", items with
        /// submenu children become parent entries without click handlers, and leaves get click
        /// handlers. The local copy gives each handler its own item, and display text is evaluated
        /// against the current edit context.
        /// </summary>
        private void AddQuickSelectItemsToMenu(Menu.MenuItemCollection menuItems, List<QuickSelectItem> quickSelectItems, bool insertNew, int customResultIndex, IUndoControl initiatingControl)
        {
            PropertyObject context = (PropertyObject)SelectedSteps.EditManager.EditContext;

            foreach (QuickSelectItem quickSelectItem in quickSelectItems)
            {
                MenuItem menuItem;
                if (quickSelectItem.IsSeparator)
                {
                    menuItem = new MenuItem("-");
                }
                else if (quickSelectItem.SubmenuItems.Count > 0)
                {
                    menuItem = new MenuItem(quickSelectItem.GetDisplayText(context));
                    AddQuickSelectItemsToMenu(menuItem.MenuItems, quickSelectItem.SubmenuItems, insertNew, customResultIndex, initiatingControl);
                }
                else
                {
                    QuickSelectItem delegateItem = quickSelectItem;
                    menuItem = new MenuItem(quickSelectItem.GetDisplayText(context));
                    menuItem.Click += delegate
                    {
                        this.OnQuickSelectMenuItemClick(insertNew, delegateItem, customResultIndex, initiatingControl);
                    };
                }
                menuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Disposes the previous quick select menu before building a new one. insertNew is carried
        /// to the click handler to choose between adding a new result and overwriting an existing
        /// one.
        /// </summary>
        private void ShowQuickSelectMenu(bool insertNew, int customResultIndex, IUndoControl initiatingControl, Control control, Point position)
        {
            if (mQuickSelectMenu != null)
            {
                mQuickSelectMenu.Dispose();
                mQuickSelectMenu = null;
            }
            mQuickSelectMenu = new ContextMenu();
            AddQuickSelectItemsToMenu(mQuickSelectMenu.MenuItems, GetQuickSelectItems(), insertNew, customResultIndex, initiatingControl);
            mQuickSelectMenu.Show(control, position);
        }

        /// <summary>
        /// The insert path casts the initiating control to an edit button. Its callers pass
        /// mQuickSelectAddButton there, while the change path receives the name cell's button.
        /// </summary>
        private void OnQuickSelectMenuItemClick(bool insertNew, QuickSelectItem selectedItem, int customResultIndex, IUndoControl initiatingControl)
        {
            if (insertNew)
                this.AddCustomResult((PropertyPanelControlEditButton)initiatingControl, customResultIndex, selectedItem);
            else
                this.ChangeCustomResult(initiatingControl, customResultIndex, selectedItem);
        }

        #endregion

        #region Change Type Menu

        /// <summary>
        /// Copies the built change-type menu into the array submenu. Each type item is recreated
        /// with isArray set to true. Group submenus and separators become plain items with the same
        /// text, filled recursively, so a "-" stays a separator.
        /// </summary>
        private void CreateArrayMenuChangeTypeItems(Menu.MenuItemCollection destItems, Menu.MenuItemCollection sourceItems)
        {
            foreach (MenuItem sourceItem in sourceItems)
            {
                ChangeTypeMenuItem typeMenuItem = sourceItem as ChangeTypeMenuItem;
                MenuItem newItem = null;
                if (typeMenuItem != null)
                {
                    newItem = new ChangeTypeMenuItem(typeMenuItem.TypeName, true, typeMenuItem.CustomResultIndex,
                        typeMenuItem.InitiatingControl, typeMenuItem.OnClickMethod);
                }
                else
                {
                    newItem = new MenuItem(sourceItem.Text);
                    CreateArrayMenuChangeTypeItems(newItem.MenuItems, sourceItem.MenuItems);
                }
                destItems.Add(newItem);
            }
        }

        /// <summary>
        /// Builds the change-type menu from the engine's insert-variable menu structure for the
        /// current sequence file, keeping only container types. Types are grouped into submenus by
        /// type-name prefix, and an array mirror is then added at the bottom, followed by an
        /// any-type entry at the top.
        /// </summary>
        private void ShowChangeTypeMenu(int customResultIndex, IUndoControl initiatingControl, Point position)
        {
            if (mChangeTypeMenu != null)
            {
                mChangeTypeMenu.Dispose();
                mChangeTypeMenu = null;
            }
            mChangeTypeMenu = new ContextMenu();
            MenuItem iviMenuItem = new MenuItem(Translator.Translate("IVI", "OBJECT TYPES"));
            MenuItem labVIEWMenuItem = new MenuItem(Translator.Translate("LabVIEW", "OBJECT TYPES"));
            MenuItem atmlMenuItem = new MenuItem(Translator.Translate("ATML", "OBJECT TYPES"));
            MenuItem atmlStdMenuItem = new MenuItem(Translator.Translate("STD", "OBJECT TYPES"));
            MenuItem semiconductoratmlMenuItem = new MenuItem(Translator.Translate("SemiconductorModule", "OBJECT TYPES"));

            PropertyObjectFile sequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile as PropertyObjectFile;

            // Passes 0 when hidden properties are shown and 8 otherwise, as the menu structure's
            // flags.
            int typeFlags = Engine.ShowHiddenProperties ? 0 : 8;

            PropertyObject typesMenu = Engine.GetInsertVariableMenuStructure(sequenceFile, typeFlags).GetPropertyObject("MenuItems", PropertyOptions.PropOption_NoOptions);

            int numElements = typesMenu.GetNumElements();
            for (int i = 0; i < numElements; ++i)
            {
                PropertyObject menuItemObject = typesMenu.GetPropertyObjectByOffset(i, PropertyOptions.PropOption_NoOptions);
                string typeName = menuItemObject.GetValString("Name", PropertyOptions.PropOption_NoOptions);

                PropertyObject typeObject = Engine.GetTypeDefinition(typeName);

                // Non-container types are skipped, because ChangeType rejects them.
                if (typeObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    var typeMenuItem = new ChangeTypeMenuItem(typeObject.Name, false, customResultIndex, initiatingControl, this.OnChangeTypeMenuItemClick);
                    // Items the structure marks as dimmed are still listed but disabled.
                    typeMenuItem.Enabled = !menuItemObject.GetValBoolean("IsDimmed", PropertyOptions.PropOption_NoOptions);

                    Menu.MenuItemCollection subMenuItems;
                    // Prefix checks run in order, and the first match wins. The ATML standard
                    // prefix is tested before the shorter ATML prefix it begins with; otherwise
                    // those types would fall into the general ATML group.
                    if (typeName.StartsWith("NI_Ivi", StringComparison.Ordinal))
                    {
                        subMenuItems = iviMenuItem.MenuItems;
                    }
                    else if (typeName.StartsWith("LabVIEW", StringComparison.Ordinal))
                    {
                        subMenuItems = labVIEWMenuItem.MenuItems;
                    }
                    else if (typeName.StartsWith("NI_ATMLSTD", StringComparison.Ordinal))
                    {
                        subMenuItems = atmlStdMenuItem.MenuItems;
                    }
                    else if (typeName.StartsWith("NI_ATML", StringComparison.Ordinal))
                    {
                        subMenuItems = atmlMenuItem.MenuItems;
                    }
                    else if (typeName.StartsWith("NI_SemiconductorModule", StringComparison.Ordinal))
                    {
                        subMenuItems = semiconductoratmlMenuItem.MenuItems;
                    }
                    else
                    {
                        subMenuItems = mChangeTypeMenu.MenuItems;
                    }

                    // A separator is added only when the target menu already has items and its
                    // last item is not a separator, so menus never start with one or show two in a
                    // row.
                    if (menuItemObject.GetValBoolean("SeparatorAbove", PropertyOptions.PropOption_NoOptions))
                    {
                        if (subMenuItems.Count > 0 && subMenuItems[subMenuItems.Count - 1].Text != "-")
                            subMenuItems.Add("-");
                    }

                    subMenuItems.Add(typeMenuItem);
                }
            }

            // Non-empty group submenus are appended after the top-level types, and empty ones are
            // disposed. The standard subgroup is nested into the ATML group before that group is
            // checked, so an ATML group containing only standard types still appears.
            if (semiconductoratmlMenuItem.MenuItems.Count > 0)
                mChangeTypeMenu.MenuItems.Add(semiconductoratmlMenuItem);
            else
                semiconductoratmlMenuItem.Dispose();

            if (iviMenuItem.MenuItems.Count > 0)
                mChangeTypeMenu.MenuItems.Add(iviMenuItem);
            else
                iviMenuItem.Dispose();

            if (labVIEWMenuItem.MenuItems.Count > 0)
                mChangeTypeMenu.MenuItems.Add(labVIEWMenuItem);
            else
                labVIEWMenuItem.Dispose();

            if (atmlStdMenuItem.MenuItems.Count > 0)
                atmlMenuItem.MenuItems.Add(atmlStdMenuItem);
            else
                atmlStdMenuItem.Dispose();

            if (atmlMenuItem.MenuItems.Count > 0)
                mChangeTypeMenu.MenuItems.Add(atmlMenuItem);
            else
                atmlMenuItem.Dispose();

            // The array mirror is built from the top-level items present at this point, including
            // group submenus. The separator and any-type entries added afterwards are therefore
            // not mirrored.
            MenuItem arrayMenuItem = new MenuItem(Translator.Translate("ArrayOf", "OBJECT TYPES"));
            CreateArrayMenuChangeTypeItems(arrayMenuItem.MenuItems, mChangeTypeMenu.MenuItems);

            mChangeTypeMenu.MenuItems.Add("-");
            mChangeTypeMenu.MenuItems.Add(arrayMenuItem);

            MenuItem anyTypeMenuItem = new MenuItem(Translator.Translate("ANY_TYPE_MENU_ITEM"));
            anyTypeMenuItem.Click += delegate
            {
                this.OnAnyTypeMenuItemClick(customResultIndex, initiatingControl);
            };
            // The any-type entry and its separator are inserted at positions 0 and 1, ahead of
            // every type.
            mChangeTypeMenu.MenuItems.Add(0, anyTypeMenuItem);
            mChangeTypeMenu.MenuItems.Add(1, new MenuItem("-"));

            mChangeTypeMenu.Show(this, position);
        }

        /// <summary>
        /// Forwards the data stored on the clicked item, so one handler serves every scalar and
        /// array type entry.
        /// </summary>
        private void OnChangeTypeMenuItemClick(ChangeTypeMenuItem menuItem)
        {
            ChangeType(menuItem.TypeName, menuItem.IsArray, menuItem.CustomResultIndex, menuItem.InitiatingControl);
        }

        /// <summary>
        /// Resolves the named type, then checks that it is a container. Any exception from either
        /// step is displayed and the method returns without editing. An array type wraps the
        /// element type, and the step method then sets it on the custom result at the given index
        /// for every selected step.
        /// </summary>
        private void ChangeType(string typeName, bool isArray, int customResultIndex, IUndoControl initiatingControl)
        {
            PropertyObjectType propertyObjectType;
            try
            {
                propertyObjectType = Engine.NewPropertyObjectType(PropertyValueTypes.PropValType_NamedType, typeName, null, true);
                if (propertyObjectType.ValueType != PropertyValueTypes.PropValType_Container)
                    throw new InvalidOperationException(Translator.Translate("CHANGE_TYPE_TO_NON_CONTAINER").Replace("%1", typeName));
            }
            catch (Exception e)
            {
                TSUtils.MiscUtil.DisplayException(Engine, e);
                return;
            }

            if (isArray)
                propertyObjectType = Engine.NewPropertyObjectType(PropertyValueTypes.PropValType_Array, "", propertyObjectType, true);

            // A new specifier carrying the index is created for each call, unlike the shared
            // add/move/remove specifiers.
            ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(new SetAdditionalResultTypeMethodSpecifier(customResultIndex));
            methodInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndAssert, propertyObjectType);
            mPropertyPanelManager.Refresh();
        }

        /// <summary>
        /// Only sets the result to any type. The stored Type is left as it is, and the type text
        /// specifier shows it inside the any-type label.
        /// </summary>
        private void OnAnyTypeMenuItemClick(int customResultIndex, IUndoControl initiatingControl)
        {
            ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(new SetAdditionalResultIsAnyTypeMethodSpecifier(customResultIndex));
            methodInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndAssert, true);
            mPropertyPanelManager.Refresh();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The parameters checkbox is hooked as it is created, so committing a value can load
        /// sequence modules and delay a refresh.
        /// </summary>
        private void parametersCheckBoxCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSCheckBox)e.Control).CommittedValue += parametersCheckbox_CommittedValue;
        }

        private void enabledCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSCheckBox)e.Control).CommittedValue += enabledCheckbox_CommittedValue;
        }

        /// <summary>
        /// Unchecking never loads anything. Loading happens only when the selection's modules form
        /// a sequence call collection, and the checkbox is passed as the invoke argument.
        /// </summary>
        private void LoadSequenceModulesIfNecessary(object sender)
        {
            TSCheckBox checkbox = (TSCheckBox)sender;
            if (checkbox.CheckState == CheckState.Unchecked)
                return;

            SequenceCallModuleCollection modules = SelectedSteps.Modules as SequenceCallModuleCollection;
            if (modules != null)
                modules.LoadPrototypeInvoker.Invoke(checkbox);
        }

        /// <summary>
        /// DelayRefresh lets the committed value settle before the grid redraws the parameters row
        /// and its children.
        /// </summary>
        private void parametersCheckbox_CommittedValue(object sender, EventArgs e)
        {
            LoadSequenceModulesIfNecessary(sender);
            mPropertyPanelControl.DelayRefresh();
        }

        /// <summary>
        /// Handles a commit from an individual result's checkbox. Modules are loaded first, then
        /// cached values are cleared for the whole top-level result and, for parameter results, for
        /// the parameters tri-state checkbox. The grid is then scheduled to refresh and repaint.
        /// </summary>
        private void enabledCheckbox_CommittedValue(object sender, EventArgs e)
        {
            LoadSequenceModulesIfNecessary(sender);

            AdditionalResultAccessor topLevelResultAccessor = ((sender as TSCheckBox).PropertySource as AdditionalResultAccessor).TopLevelResult;

            // The ParameterResults object is no longer in sync with the actual parameter results. Invalidating
            // ParameterResults will also reset the cached ParametersCheckedState in mPropertyPanelManager.RootData.
            if (topLevelResultAccessor.ParentCollection is ParameterAdditionalResultsCollectionAccessor)
                ((PropertySource)SelectedSteps).GetPropertyAccessor(mParametersCheckBoxPropertySpecifier).ClearCachedData();

            // Each sibling value needs to be refreshed too.
            topLevelResultAccessor.ClearCachedData();

            mPropertyPanelControl.DelayRefresh();
            mPropertyPanelControl.Invalidate();
        }

        /// <summary>
        /// Selection drives the remove and move buttons, so they are re-evaluated on every change.
        /// </summary>
        private void mPropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            EnableAddMoveRemoveButtons();
        }

        #endregion

        #region Quick Select Item

        /// <summary>
        /// Each hint becomes an item that copies its values and recursively copies its elements.
        /// </summary>
        private static List<QuickSelectItem> AdditionalResultsToQuickSelectItems(AdditionalResults additionalResults)
        {
            List<QuickSelectItem> quickSelectItems = new List<QuickSelectItem>();
            foreach (AdditionalResult r in additionalResults)
                quickSelectItems.Add(new QuickSelectItem(r));
            return quickSelectItems;
        }

        /// <summary>
        /// Builds the quick select list: four built-in items and a switching submenu, giving 5
        /// built-ins. If the selection has a step type, the step type's hints are appended, then
        /// the hints shared by every selected step. A separator is inserted at index 5 only when
        /// something was appended. For example, two steps with hints {A, B} and {B, C} contribute
        /// only B.
        /// </summary>
        private List<QuickSelectItem> GetQuickSelectItems()
        {
            List<QuickSelectItem> quickSelectItems = new List<QuickSelectItem>();
            // Items that are appropriate for all step types.
            quickSelectItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""STEP_COMMENT"")", @"Step.AsPropertyObject.Comment"));
            // Names are expressions evaluated for display. The long-description item shares the
            // short item's name expression and differs only in its explicit display text and
            // value.
            quickSelectItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""STEP_DESCRIPTION"")", @"Step.GetDescriptionEx(StepDescOption_NoOptions)"));
            quickSelectItems.Add(new QuickSelectItem(Translator.Translate("LONG_STEP_DESCRIPTION"), @"ResStr(""ADDITIONAL_RESULT"", ""STEP_DESCRIPTION"")", @"Step.GetDescriptionEx(StepDescOption_Long)"));
            quickSelectItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""REQUIREMENTS"")", @"Str(Step.TS.Requirements.Links, ""%s"", 1, False, "", "")"));

            QuickSelectItem switchingSubmenu = new QuickSelectItem(Translator.Translate("SWITCHING"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""VIRTUAL_DEVICE_NAME"")", @"Step.TS.VirtualDeviceName"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""SWITCH_OPERATION"")", @"Step.TS.SwitchOperation"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""ROUTE_GROUP_CONNECT"")", @"Step.TS.RouteGroupConnect"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""ROUTE_GROUP_DISCONNECT"")", @"Step.TS.RouteGroupDisconnect"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""MULTICONNECT_MODE"")", @"Step.TS.MulticonnectMode"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""OPERATION_ORDER"")", @"Step.TS.OperationOrder"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""CONNECTION_LIFETIME"")", @"Step.TS.ConnectionLifetime"));
            switchingSubmenu.SubmenuItems.Add(new QuickSelectItem(@"ResStr(""ADDITIONAL_RESULT"", ""WAIT_FOR_DEBOUNCE"")", @"Step.TS.WaitForDebounce"));
            quickSelectItems.Add(switchingSubmenu);

            // Items that are appropriate for a particular step type.
            if (SelectedSteps.StepType != null)
            {
                int numBuiltInQuickSelectItems = quickSelectItems.Count;
                quickSelectItems.AddRange(AdditionalResultsToQuickSelectItems(SelectedSteps.StepType.AdditionalResultsHints));

                QuickSelectItem.Comparer quickSelectItemComparer = new QuickSelectItem.Comparer();
                // The intersection starts with the first step's hints and is narrowed step by step
                // with the item comparer. It stops early once nothing remains.
                List<QuickSelectItem> intersectedItems = AdditionalResultsToQuickSelectItems(SelectedSteps[0].AdditionalResultsHints);
                for (int i = 1; i < SelectedSteps.Count; ++i)
                {
                    if (intersectedItems.Count == 0)
                        break;
                    List<QuickSelectItem> items = AdditionalResultsToQuickSelectItems(SelectedSteps[i].AdditionalResultsHints);
                    MiscUtil.Intersection(intersectedItems, items, quickSelectItemComparer);
                }
                quickSelectItems.AddRange(intersectedItems);

                if (quickSelectItems.Count > numBuiltInQuickSelectItems && numBuiltInQuickSelectItems > 0)
                    quickSelectItems.Insert(numBuiltInQuickSelectItems, QuickSelectItem.SeparatorItem);
            }
            return quickSelectItems;
        }

        /// <summary>
        /// Returns null when no custom result is selected or when CreateFromAccessor cannot read
        /// every value of the selected result.
        /// </summary>
        private QuickSelectItem GetSelectedCustomResultAsQuickSelectItem()
        {
            int customResultIndex = SelectedCustomResultIndex;
            if (customResultIndex >= 0)
                return QuickSelectItem.CreateFromAccessor(CustomResults[customResultIndex]);
            return null;
        }

        #endregion

        #region Cut, Copy, Paste, Delete

        /// <summary>
        /// Cut and paste also require that custom results are editable and not read-only, while
        /// copy only needs a readable selected result.
        /// </summary>
        public bool CanCut() { return CanEditCustomResults && CanCopy(); }
        public bool CanCopy() { return CustomResultIsSelected && GetSelectedCustomResultAsQuickSelectItem() != null; }
        /// <summary>
        /// Paste is possible only when the clipboard holds data in the QuickSelectItem format that
        /// DoCopy places there.
        /// </summary>
        public bool CanPaste()
        {
            if (!CanEditCustomResults)
                return false;
            IDataObject iDataObject = Clipboard.GetDataObject();
            if (iDataObject == null)
                return false;
            if (!iDataObject.GetDataPresent(typeof(QuickSelectItem)))
                return false;
            return true;
        }
        public bool CanDelete() { return CanEditCustomResults && CustomResultIsSelected; }
        /// <summary>
        /// Rename and select-all are never offered, so the matching Do methods do nothing.
        /// </summary>
        public bool CanRename() { return false; }
        public bool CanSelectAll() { return false; }

        /// <summary>
        /// The copy is taken first, while the selected result still exists; the delete then removes
        /// it through the normal remove path.
        /// </summary>
        public void DoCut()
        {
            DoCopy();
            DoDelete();
        }

        /// <summary>
        /// Places the serializable item on the clipboard. Its type is stored only by name and array
        /// flag, and it is rebuilt through a new engine when pasted.
        /// </summary>
        public void DoCopy()
        {
            QuickSelectItem quickSelectItem = GetSelectedCustomResultAsQuickSelectItem();
            if (quickSelectItem != null)
                Clipboard.SetDataObject(quickSelectItem);
        }

        /// <summary>
        /// Inserts after the selected custom result. With nothing selected, the index is −1 + 1 =
        /// 0, so the pasted result goes to the top. The add button serves as the undo control.
        /// </summary>
        public void DoPaste()
        {
            IDataObject iDataObject = Clipboard.GetDataObject();
            if (iDataObject != null && iDataObject.GetDataPresent(typeof(QuickSelectItem)))
            {
                QuickSelectItem quickSelectItem = iDataObject.GetData(typeof(QuickSelectItem)) as QuickSelectItem;
                if (quickSelectItem != null)
                    AddCustomResult(mAddButton, SelectedCustomResultIndex + 1, quickSelectItem);
            }
        }

        /// <summary>
        /// Does nothing unless a top-level custom result is selected.
        /// </summary>
        public void DoDelete()
        {
            int customResultIndex = SelectedCustomResultIndex;
            if (customResultIndex >= 0)
                RemoveCustomResult(customResultIndex);
        }

        public void DoRename()
        {
        }

        public void DoSelectAll()
        {
        }

        #endregion

        #region Add, Move, Remove Editing methods

        /// <summary>
        /// Created on first use and then reused by every instance and every call.
        /// </summary>
        private static IModifyingMethodSpecifier AddResultMethodSpecifier
        {
            get
            {
                if (sAddResultMethodSpecifier == null)
                    sAddResultMethodSpecifier = new AddAdditionalResultMethodSpecifier();
                return sAddResultMethodSpecifier;
            }
        }

        private static IModifyingMethodSpecifier RemoveResultMethodSpecifier
        {
            get
            {
                if (sRemoveResultMethodSpecifier == null)
                    sRemoveResultMethodSpecifier = new RemoveAdditionalResultMethodSpecifier();
                return sRemoveResultMethodSpecifier;
            }
        }

        private static IModifyingMethodSpecifier MoveResultMethodSpecifier
        {
            get
            {
                if (sMoveResultMethodSpecifier == null)
                    sMoveResultMethodSpecifier = new MoveAdditionalResultMethodSpecifier();
                return sMoveResultMethodSpecifier;
            }
        }

        /// <summary>
        /// Clears the designer's placeholder button texts and replaces them with icons. Each button
        /// is tied to the panel, because the add, remove and move paths call BeforeInvoke on it
        /// with a row index before invoking.
        /// </summary>
        private void InitializeAddMoveRemoveButtons()
        {
            mAddButton.Text = "";
            mRemoveButton.Text = "";
            mMoveUpButton.Text = "";
            mMoveDownButton.Text = "";
            mQuickSelectAddButton.Text = "";
            mAddButton.Image = TSUtils.TSImages.ImageList.Images["insert.ico"];
            mRemoveButton.Image = TSUtils.TSImages.ImageList.Images["delete.ico"];
            mMoveUpButton.Image = TSUtils.TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_sort_arrow_up.ico"];
            mMoveDownButton.Image = TSUtils.TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_sort_arrow_down.ico"];
            mQuickSelectAddButton.Image = TSUtils.TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_AddPredefinedAdditionalResult.ico"];

            mAddButton.PropertyPanelControl = mPropertyPanelControl;
            mRemoveButton.PropertyPanelControl = mPropertyPanelControl;
            mMoveUpButton.PropertyPanelControl = mPropertyPanelControl;
            mMoveDownButton.PropertyPanelControl = mPropertyPanelControl;
            mQuickSelectAddButton.PropertyPanelControl = mPropertyPanelControl;
        }

        /// <summary>
        /// For parameter results, editing is allowed only if the accessor's value can be read and
        /// is true. For custom results, it follows the editability of the custom results property,
        /// which is looked up with the ignore-if-not-exists option.
        /// </summary>
        public bool StepTypeAllowsEditing(bool parametersResults)
        {
            bool editable;
            if (parametersResults)
                editable = SelectedSteps.CanEditParameterAdditionalResultsAccessor.TryGetValue(out editable) && editable;
            else
                editable = SelectedSteps.GetPropertyAccessor(CustomResultsProp, PropertyObjectElements.PropertyObjectElement_IgnoreIfNotExists).IsEditable;
            return editable;
        }

        private bool CanEditCustomResults
        {
            get { return StepTypeAllowsEditing(false) && !SelectedSteps.EditManager.ReadOnly; }
        }

        /// <summary>
        /// Requires a bound collection and a selected index inside the current custom results
        /// count.
        /// </summary>
        private bool CustomResultIsSelected
        {
            get { return mPropertyPanelManager.RootData.CollectionAccessor != null && SelectedCustomResultIndex >= 0 && SelectedCustomResultIndex < CustomResults.Count; }
        }

        /// <summary>
        /// Enables the buttons from the current state. For example, with three results and index 0
        /// selected, everything except Move Up is enabled. With index 2 selected, Move Down is
        /// disabled. With nothing selected, only the two add buttons are enabled, and only when
        /// editing is allowed.
        /// </summary>
        private void EnableAddMoveRemoveButtons()
        {
            bool canEdit = CanEditCustomResults;
            bool customResultSelected = CustomResultIsSelected;
            bool firstResult = customResultSelected && SelectedCustomResultIndex == 0;
            bool lastResult = customResultSelected && SelectedCustomResultIndex == CustomResults.Count - 1;

            mAddButton.Enabled = canEdit;
            mQuickSelectAddButton.Enabled = canEdit;
            mRemoveButton.Enabled = canEdit && customResultSelected;
            mMoveUpButton.Enabled = canEdit && customResultSelected && !firstResult;
            mMoveDownButton.Enabled = canEdit && customResultSelected && !lastResult;
        }

        /// <summary>
        /// Overwrites an existing custom result with a quick select item inside a single
        /// BeginEdit/EndEdit pair, so every setter and both method calls form one edit. If
        /// BeginEdit returns false, nothing changes.
        /// </summary>
        private void ChangeCustomResult(IUndoControl initiatingControl, int customResultIndex, QuickSelectItem quickSelectItem)
        {
            if (SelectedSteps.EditManager.BeginEdit(initiatingControl))
            {
                AdditionalResultAccessor customResultAccessor = CustomResults[customResultIndex];
                customResultAccessor.CheckedStateAccessor.SetValue(MiscUtil.CheckedStatesToCheckState(quickSelectItem.CheckedState));
                customResultAccessor.NameAccessor.SetValue(quickSelectItem.Name);
                customResultAccessor.ValueToLogAccessor.SetValue(quickSelectItem.ValueToLog);
                customResultAccessor.ConditionAccessor.SetValue(quickSelectItem.Condition);
                customResultAccessor.FlagsAccessor.SetValue(quickSelectItem.Flags);

                // IsAnyType is set before the type, and the type is set only when the item is not
                // any type. An any-type item therefore leaves the previous type stored.
                ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(new SetAdditionalResultIsAnyTypeMethodSpecifier(customResultIndex));
                methodInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndAssert, quickSelectItem.IsAnyType);

                if (!quickSelectItem.IsAnyType)
                {
                    methodInvoker = SelectedSteps.GetModifyingMethodInvoker(new SetAdditionalResultTypeMethodSpecifier(customResultIndex));
                    methodInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndAssert, quickSelectItem.Type);
                }

                SelectedSteps.EditManager.EndEdit();
                mPropertyPanelManager.Refresh();
            }
        }

        /// <summary>
        /// Tells the button which row to select, inserts through the shared add specifier with the
        /// index and item, and then refreshes and selects the new result. For example, with custom
        /// index 1 selected, the new result goes in at index 2.
        /// </summary>
        private void AddCustomResult(PropertyPanelControlEditButton button, int customResultIndex, QuickSelectItem quickSelectItem)
        {
            ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(AddResultMethodSpecifier);
            button.BeforeInvoke(CustomResultIndexToRowIndex(customResultIndex));
            methodInvoker.Invoke(button, customResultIndex, quickSelectItem);
            RefreshAfterAddMoveRemove(customResultIndex);
        }

        /// <summary>
        /// Removes a custom result and picks the row to select afterwards. Removing index 3 of four
        /// targets index 2, and removing index 1 of four keeps index 1, which will then hold the
        /// next result. With one result, Count − 2 = −1 and no row is targeted.
        /// </summary>
        private void RemoveCustomResult(int customResultIndex)
        {
            ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(RemoveResultMethodSpecifier);

            int customResultIndexToSelect = customResultIndex;
            if (customResultIndexToSelect >= CustomResults.Count - 1)
                customResultIndexToSelect = CustomResults.Count - 2;
            if (customResultIndexToSelect >= 0)
                customResultIndexToSelect = CustomResultIndexToRowIndex(customResultIndexToSelect);

            mRemoveButton.BeforeInvoke(customResultIndexToSelect);
            methodInvoker.Invoke(mRemoveButton, customResultIndex);
            // Reselects by the removed index. SelectCustomResult clamps it, so removing the last
            // result selects the new last one.
            RefreshAfterAddMoveRemove(customResultIndex);
        }

        /// <summary>
        /// The move buttons are disabled at the ends, so the new index always stays inside the
        /// collection. The new row is targeted before the move and reselected after the refresh.
        /// </summary>
        private void MoveCustomResult(int oldCustomResultIndex, int newCustomResultIndex, PropertyPanelControlEditButton button)
        {
            ModifyingMethodInvoker methodInvoker = SelectedSteps.GetModifyingMethodInvoker(MoveResultMethodSpecifier);
            button.BeforeInvoke(CustomResultIndexToRowIndex(newCustomResultIndex));
            methodInvoker.Invoke(button, oldCustomResultIndex, newCustomResultIndex);
            RefreshAfterAddMoveRemove(newCustomResultIndex);
        }

        /// <summary>
        /// The manager rereads the rows before the selection is set, and button enabling runs last
        /// so it sees the new selection.
        /// </summary>
        private void RefreshAfterAddMoveRemove(int customResultIndexToSelect)
        {
            mPropertyPanelManager.Refresh();
            SelectCustomResult(customResultIndexToSelect);
            EnableAddMoveRemoveButtons();
        }

        /// <summary>
        /// With no custom result selected, any other selected row (such as the parameters row) is
        /// cleared and the target becomes the end of the list. Otherwise the target is the index
        /// after the selected result. The menu opens at the button's centre, in the button's own
        /// coordinates.
        /// </summary>
        private void mQuickSelectAddButton_Click(object sender, EventArgs e)
        {
            int customResultIndex = SelectedCustomResultIndex;
            if (customResultIndex == -1)
                mPropertyPanelControl.SelectedRows.Clear();
            int targetCustomResultIndex = customResultIndex == -1 ? CustomResults.Count : customResultIndex + 1;
            Rectangle rectangle = mQuickSelectAddButton.Bounds;
            Point midpointOfButton = new Point(rectangle.Width / 2, rectangle.Height / 2);
            ShowQuickSelectMenu(true, targetCustomResultIndex, mQuickSelectAddButton, mQuickSelectAddButton, midpointOfButton);
        }

        /// <summary>
        /// Uses the same target rule as the quick select button. The blank item carries only an
        /// empty display text, so the new result gets an empty name and value, enabled state, the
        /// default flags and any type.
        /// </summary>
        private void mAddButton_Click(object sender, EventArgs e)
        {
            int customResultIndex = SelectedCustomResultIndex;
            if (customResultIndex == -1)
                mPropertyPanelControl.SelectedRows.Clear();
            int targetCustomResultIndex = customResultIndex == -1 ? CustomResults.Count : customResultIndex + 1;
            QuickSelectItem quickSelectItem = new QuickSelectItem("");
            AddCustomResult(mAddButton, targetCustomResultIndex, quickSelectItem);
        }

        private void mRemoveButton_Click(object sender, EventArgs e)
        {
            RemoveCustomResult(SelectedCustomResultIndex);
        }

        /// <summary>
        /// Moves the selected result one place up or down. The enabled state of the buttons
        /// guarantees a valid neighbour.
        /// </summary>
        private void mMoveUpButton_Click(object sender, EventArgs e)
        {
            MoveCustomResult(SelectedCustomResultIndex, SelectedCustomResultIndex - 1, mMoveUpButton);
        }

        private void mMoveDownButton_Click(object sender, EventArgs e)
        {
            MoveCustomResult(SelectedCustomResultIndex, SelectedCustomResultIndex + 1, mMoveDownButton);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Only an explicit Unchecked state blocks editing. A null value, which the checked-state
        /// tooltip treats as multiple values, still allows it.
        /// </summary>
        public static bool AllowEditingAdditionalResult(IPropertySource propertySource)
        {
            object checkedState = ((AdditionalResultAccessor)propertySource).CheckedStateAccessor.Value;
            return checkedState == null || (CheckState)checkedState != CheckState.Unchecked;
        }

        /// <summary>
        /// Takes a snapshot of the current column widths and the expansion flag, which SetLayout
        /// can later apply.
        /// </summary>
        public AdditionalResultsPanelLayout GetLayout()
        {
            return new AdditionalResultsPanelLayout(mPropertyPanelControl.Columns, mParametersExpanded);
        }

        #endregion
        #endregion

        #region Event handlers for cut/copy/paste/delete from text box context menu

        /// <summary>
        /// Adapters for menu click events, shared by the grid context menu and text box context
        /// menus.
        /// </summary>
        public void OnCut(object sender, EventArgs e) { DoCut(); }
        public void OnCopy(object sender, EventArgs e) { DoCopy(); }
        public void OnPaste(object sender, EventArgs e) { DoPaste(); }
        public void OnDelete(object sender, EventArgs e) { DoDelete(); }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Only the designer container is disposed here; the two cached context menus are disposed
        /// when they are replaced.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the left side, and the five 24-pixel buttons are
        /// anchored top-right. Their placeholder texts are replaced with icons in
        /// InitializeAddMoveRemoveButtons.
        /// </summary>
        private void InitializeComponent()
        {
            this.mQuickSelectAddButton = new PropertyPanelControlEditButton();
            this.mMoveDownButton = new PropertyPanelControlEditButton();
            this.mMoveUpButton = new PropertyPanelControlEditButton();
            this.mPropertyPanelControl = new PropertyPanelControl();
            this.mRemoveButton = new PropertyPanelControlEditButton();
            this.mAddButton = new PropertyPanelControlEditButton();
            this.SuspendLayout();
            // 
            // mQuickSelectAddButton
            // 
            this.mQuickSelectAddButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mQuickSelectAddButton.CommandDescription = "ADD_RESULT_COMMAND";
            this.mQuickSelectAddButton.ImageIndex = 0;
            this.mQuickSelectAddButton.Location = new Point(488, 3);
            this.mQuickSelectAddButton.Name = "mQuickSelectAddButton";
            this.mQuickSelectAddButton.PropertyPanelControl = null;
            this.mQuickSelectAddButton.Size = new Size(24, 24);
            this.mQuickSelectAddButton.TabIndex = 1;
            this.mQuickSelectAddButton.Text = ">";
            this.mQuickSelectAddButton.ToolTipText = "QUICK_SELECT_ADD_BUTTON_TOOLTIP";
            this.mQuickSelectAddButton.UseVisualStyleBackColor = true;
            this.mQuickSelectAddButton.Click += new EventHandler(this.mQuickSelectAddButton_Click);
            // 
            // mMoveDownButton
            // 
            this.mMoveDownButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mMoveDownButton.CommandDescription = "MOVE_RESULT_DOWN_COMMAND";
            this.mMoveDownButton.ImageIndex = 3;
            this.mMoveDownButton.Location = new Point(488, 131);
            this.mMoveDownButton.Name = "mMoveDownButton";
            this.mMoveDownButton.PropertyPanelControl = null;
            this.mMoveDownButton.Size = new Size(24, 24);
            this.mMoveDownButton.TabIndex = 5;
            this.mMoveDownButton.Text = "D";
            this.mMoveDownButton.ToolTipText = "";
            this.mMoveDownButton.UseVisualStyleBackColor = true;
            this.mMoveDownButton.Click += new EventHandler(this.mMoveDownButton_Click);
            // 
            // mMoveUpButton
            // 
            this.mMoveUpButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mMoveUpButton.CommandDescription = "MOVE_RESULT_UP_COMMAND";
            this.mMoveUpButton.ImageIndex = 2;
            this.mMoveUpButton.Location = new Point(488, 104);
            this.mMoveUpButton.Name = "mMoveUpButton";
            this.mMoveUpButton.PropertyPanelControl = null;
            this.mMoveUpButton.Size = new Size(24, 24);
            this.mMoveUpButton.TabIndex = 4;
            this.mMoveUpButton.Text = "U";
            this.mMoveUpButton.ToolTipText = "";
            this.mMoveUpButton.UseVisualStyleBackColor = true;
            this.mMoveUpButton.Click += new EventHandler(this.mMoveUpButton_Click);
            // 
            // mPropertyPanelControl
            // 
            this.mPropertyPanelControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mPropertyPanelControl.BackColor = SystemColors.Window;
            this.mPropertyPanelControl.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.mPropertyPanelControl.Location = new Point(0, 0);
            this.mPropertyPanelControl.Name = "mPropertyPanelControl";
            this.mPropertyPanelControl.ScrollPosition = new Point(0, 0);
            this.mPropertyPanelControl.Size = new Size(484, 213);
            this.mPropertyPanelControl.TabIndex = 0;
            this.mPropertyPanelControl.PrepareContextMenu += new DragonNet.PrepareContextMenuEventHandler(this.mPropertyPanelControl_PrepareContextMenu);
            // 
            // mRemoveButton
            // 
            this.mRemoveButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mRemoveButton.CommandDescription = "REMOVE_RESULT_COMMAND";
            this.mRemoveButton.ImageIndex = 1;
            this.mRemoveButton.Location = new Point(488, 77);
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.PropertyPanelControl = null;
            this.mRemoveButton.Size = new Size(24, 24);
            this.mRemoveButton.TabIndex = 3;
            this.mRemoveButton.Text = "-";
            this.mRemoveButton.ToolTipText = "";
            this.mRemoveButton.UseVisualStyleBackColor = true;
            this.mRemoveButton.Click += new EventHandler(this.mRemoveButton_Click);
            // 
            // mAddButton
            // 
            this.mAddButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mAddButton.CommandDescription = "ADD_RESULT_COMMAND";
            this.mAddButton.ImageIndex = 0;
            this.mAddButton.Location = new Point(488, 50);
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.PropertyPanelControl = null;
            this.mAddButton.Size = new Size(24, 24);
            this.mAddButton.TabIndex = 2;
            this.mAddButton.Text = "+";
            this.mAddButton.ToolTipText = "";
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new EventHandler(this.mAddButton_Click);
            // 
            // AdditionalResultsUserControl
            // 
            this.AutoScroll = true;
            this.AutoScrollMinSize = new Size(0, 155);
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.mQuickSelectAddButton);
            this.Controls.Add(this.mMoveDownButton);
            this.Controls.Add(this.mMoveUpButton);
            this.Controls.Add(this.mPropertyPanelControl);
            this.Controls.Add(this.mRemoveButton);
            this.Controls.Add(this.mAddButton);
            this.Name = "AdditionalResultsUserControl";
            this.Size = new Size(517, 213);
            this.ResumeLayout(false);
        }

        #endregion

        #region Classes

        /// <summary>
        /// The menu is rebuilt on every request, so each item's enabled state reflects the current
        /// selection and clipboard contents.
        /// </summary>
        private void mPropertyPanelControl_PrepareContextMenu(object sender, DragonNet.PrepareContextMenuEventArgs e)
        {
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(Translator.Translate("EDIT_CUT", "SEQEDIT_MENUS"), OnCut).Enabled = CanCut();
            contextMenu.MenuItems.Add(Translator.Translate("EDIT_COPY", "SEQEDIT_MENUS"), OnCopy).Enabled = CanCopy();
            contextMenu.MenuItems.Add(Translator.Translate("EDIT_PASTE", "SEQEDIT_MENUS"), OnPaste).Enabled = CanPaste();
            contextMenu.MenuItems.Add(Translator.Translate("EDIT_DELETE", "SEQEDIT_MENUS"), OnDelete).Enabled = CanDelete();
            e.ContextMenu = contextMenu;
        }

        #region

        /// <summary>
        /// A menu item that carries its target result, array flag and undo control, and passes
        /// itself to its delegate when clicked. The array mirror copies these fields.
        /// </summary>
        private class ChangeTypeMenuItem : MenuItem
        {
            public string TypeName;
            public bool IsArray;
            public int CustomResultIndex;
            public IUndoControl InitiatingControl;
            public OnClickChangeTypeToolStripMenuItem OnClickMethod;

            public ChangeTypeMenuItem(string typeName, bool isArray,
                int customResultIndex, IUndoControl initiatingControl,
                OnClickChangeTypeToolStripMenuItem onClickMethod)
                : base(typeName)
            {
                TypeName = typeName;
                IsArray = isArray;
                CustomResultIndex = customResultIndex;
                InitiatingControl = initiatingControl;
                OnClickMethod = onClickMethod;
                this.Click += this.ChangeTypeToolStripMenuItem_Click;
            }

            private void ChangeTypeToolStripMenuItem_Click(object sender, EventArgs e)
            {
                OnClickMethod(this);
            }

            public delegate void OnClickChangeTypeToolStripMenuItem(ChangeTypeMenuItem menuItem);
        }

        #endregion

        #region QuickSelectItem

        // An array is also represented by one of these items, but with an array as the open type.
        [Serializable]
        private class QuickSelectItem
        {
            /// <summary>
            /// The type is not serialized directly. OnSerializing stores its name and array flag in
            /// mSerializeData, and OnDeserialized rebuilds it.
            /// </summary>
            [NonSerialized]
            private PropertyObjectType mType;
            private SerializeData mSerializeData;

            /// <summary>
            /// Marks items that GetDisplayText and menu building render as "-" separators instead
            /// of commands.
            /// </summary>
            private bool mIsSeparator;
            [NonSerialized]
            private Engine mEngine;

            /// <summary>
            /// Each access returns a new blank item with only the separator flag set.
            /// </summary>
            public static QuickSelectItem SeparatorItem
            {
                get
                {
                    return new QuickSelectItem("") { mIsSeparator = true };
                }
            }

            /// <summary>
            /// The engine is not serialized, so an item restored from the clipboard creates its own
            /// engine when it first rebuilds a type.
            /// </summary>
            private Engine Engine
            {
                get
                {
                    if (mEngine == null)
                        mEngine = new Engine();
                    return mEngine;
                }
            }

            /// <summary>
            /// Copies a stored additional result, recursing into its elements so nested results
            /// survive copy and paste.
            /// </summary>
            public QuickSelectItem(AdditionalResult additionalResult)
                : this(additionalResult.CheckedState, additionalResult.Name, additionalResult.ValueToLog,
                    additionalResult.Condition, additionalResult.Flags, additionalResult.IsAnyType, additionalResult.Type)
            {
                foreach (AdditionalResult element in additionalResult.Elements)
                    mElementItems.Add(new QuickSelectItem(element));
            }

            /// <summary>
            /// The constructors chain outward: the (name, value) constructor runs first, then
            /// condition and flags are set, then checked state, any-type and type. Field
            /// initializers run before any constructor body, so the defaults below cover anything
            /// not passed.
            /// </summary>
            public QuickSelectItem(CheckedStates checkedState, string name, string valueToLog,
                string condition, int flags, bool isAnyType, PropertyObjectType type)
                : this(name, valueToLog, condition, flags)
            {
                mCheckedState = checkedState;
                mIsAnyType = isAnyType;
                mType = type;
            }
            public QuickSelectItem(string name, string valueToLog, string condition, int flags)
                : this(name, valueToLog)
            {
                mCondition = condition;
                mFlags = flags;
            }

            private CheckedStates mCheckedState = CheckedStates.CheckedState_Enabled;
            private string mDisplayText = ""; // Display text used for built-ins only. Quick Select menu uses mName for custom steps and step types.
            private string mCondition = "";
            /// <summary>
            /// New items default to enabled, any type, empty strings and this flags value.
            /// </summary>
            private int mFlags = 8192;
            private string mName = "";
            private string mValueToLog = "";
            private bool mIsAnyType = true;
            /// <summary>
            /// mElementItems holds nested element values. mSubmenuItems is used only by
            /// menu-grouping items such as the switching submenu.
            /// </summary>
            private List<QuickSelectItem> mElementItems = new List<QuickSelectItem>();
            private List<QuickSelectItem> mSubmenuItems = new List<QuickSelectItem>();

            public QuickSelectItem(string name, string valueToLog)
            {
                mName = name;
                mValueToLog = valueToLog;
            }

            public QuickSelectItem(string displayText, string name, string valueToLog)
                : this(name, valueToLog)
            {
                mDisplayText = displayText;
            }

            /// <summary>
            /// Builds an item only if every value can be read. The type must be readable unless the
            /// result is any type. Each element is converted recursively, and a single unreadable
            /// element makes the whole result null.
            /// </summary>
            public static QuickSelectItem CreateFromAccessor(AdditionalResultAccessor accessor)
            {
                QuickSelectItem quickSelectItem = null;
                CheckState checkedState;
                string name, valueToLog, condition;
                int flags;
                bool isAnyType;
                PropertyObjectType type;
                // The type is read before the any-type test is checked, so `type` is always
                // assigned before the constructor call.
                if (accessor.CheckedStateAccessor.TryGetValue(out checkedState)
                        && accessor.NameAccessor.TryGetValue(out name)
                        && accessor.ValueToLogAccessor.TryGetValue(out valueToLog)
                        && accessor.ConditionAccessor.TryGetValue(out condition)
                        && accessor.FlagsAccessor.TryGetValue(out flags)
                        && accessor.IsAnyTypeAccessor.TryGetValue(out isAnyType)
                        && (accessor.TypeAccessor.TryGetValue(out type) | isAnyType))
                {
                    quickSelectItem = new QuickSelectItem(MiscUtil.CheckStateToCheckedStates(checkedState), name, valueToLog, condition, flags, isAnyType, type);
                }
                if (quickSelectItem != null)
                {
                    for (int i = 0; i < accessor.Elements.Count; ++i)
                    {
                        QuickSelectItem elementQuickSelectItem = CreateFromAccessor(accessor.Elements[i]);
                        if (elementQuickSelectItem != null)
                            quickSelectItem.mElementItems.Add(elementQuickSelectItem);
                        else
                        {
                            quickSelectItem = null;
                            break;
                        }
                    }
                }
                return quickSelectItem;
            }

            #region Serialization

            /// <summary>
            /// Runs only for typed items. An array type records its element type's name with the
            /// array flag set, and any other type records its own name.
            /// </summary>
            [System.Runtime.Serialization.OnSerializing]
            void OnSerializing(System.Runtime.Serialization.StreamingContext context)
            {
                if (!mIsAnyType)
                {
                    mSerializeData.mIsArray = mType.ValueType == PropertyValueTypes.PropValType_Array;
                    mSerializeData.mTypeName = mSerializeData.mIsArray ? mType.ElementType.TypeName : mType.TypeName;
                }
            }

            /// <summary>
            /// Any-type items and items with an empty stored name get a null type. Otherwise the
            /// named type is rebuilt and, if it was an array, wrapped in an array type.
            /// </summary>
            [System.Runtime.Serialization.OnDeserialized]
            void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
            {
                if (mIsAnyType || mSerializeData.mTypeName.Length == 0)
                {
                    mType = null;
                    return;
                }
                mType = Engine.NewPropertyObjectType(PropertyValueTypes.PropValType_NamedType, mSerializeData.mTypeName, null, true);
                if (mSerializeData.mIsArray)
                    mType = Engine.NewPropertyObjectType(PropertyValueTypes.PropValType_Array, string.Empty, mType, true);
            }

            [Serializable]
            private struct SerializeData
            {
                public string mTypeName;
                public bool mIsArray;
            }

            #endregion
            #region Public Properties

            public CheckedStates CheckedState { get { return mCheckedState; } }
            public string Condition { get { return mCondition; } }
            public int Flags { get { return mFlags; } }
            public string Name { get { return mName; } }
            public string ValueToLog { get { return mValueToLog; } }
            public bool IsAnyType { get { return mIsAnyType; } }
            public PropertyObjectType Type { get { return mType; } }
            public List<QuickSelectItem> ElementItems { get { return mElementItems; } }
            public bool IsSeparator { get { return mIsSeparator; } }
            public List<QuickSelectItem> SubmenuItems { get { return mSubmenuItems; } }

            /// <summary>
            /// An explicit display text wins. Otherwise the name is evaluated as an expression
            /// against the context, so a name like ResStr(...) shows its resolved string, and the
            /// raw name is returned if evaluation fails.
            /// </summary>
            public string GetDisplayText(PropertyObject context)
            {
                if (mDisplayText.Length > 0)
                    return mDisplayText;
                string evaluatedString = "";
                if (MiscUtil.TryGetEvaluatedString(context, mName, ref evaluatedString))
                    return evaluatedString;
                return mName;
            }

            #endregion

            #region Other Methods

            /// <summary>
            /// This constructor is used for submenu headers and for the blank item created by the
            /// Add button.
            /// </summary>
            public QuickSelectItem(string displayText) { mDisplayText = displayText; }

            /// <summary>
            /// Applies the item's values to a newly inserted result. An intermediate checked state
            /// is not applied, so the target keeps its own state. Elements are matched by position.
            /// </summary>
            public void AssignValues(AdditionalResult additionalResult)
            {
                if (mCheckedState != CheckedStates.CheckedState_Intermediate)
                    additionalResult.CheckedState = mCheckedState;
                additionalResult.ValueToLog = mValueToLog;
                additionalResult.Condition = mCondition;
                additionalResult.Flags = mFlags;
                AssignElementValues(additionalResult);
            }

            public void AssignElementValues(AdditionalResult additionalResult)
            {
                // Only the first min(item count, target count) elements are assigned. For example,
                // three stored elements against two target elements assigns two.
                for (int i = 0, count = Math.Min(mElementItems.Count, additionalResult.Elements.Count); i < count; ++i)
                    mElementItems[i].AssignValues(additionalResult.Elements[i]);
            }

            /// <summary>
            /// Orders items field by field (name, value, condition, flags, any-type, checked state,
            /// type and then elements) and returns the first difference. GetQuickSelectItems uses
            /// it to decide which hints are shared across steps.
            /// </summary>
            public class Comparer : IComparer<QuickSelectItem>, IComparer
            {
                public int Compare(QuickSelectItem x, QuickSelectItem y)
                {
                    int compare;

                    compare = x.Name.CompareTo(y.Name);
                    if (compare != 0)
                        return compare;

                    compare = x.ValueToLog.CompareTo(y.ValueToLog);
                    if (compare != 0)
                        return compare;

                    compare = x.Condition.CompareTo(y.Condition);
                    if (compare != 0)
                        return compare;

                    compare = x.Flags - y.Flags;
                    if (compare != 0)
                        return compare;

                    compare = x.IsAnyType.CompareTo(y.IsAnyType);
                    if (compare != 0)
                        return compare;

                    compare = x.CheckedState.CompareTo(y.CheckedState);
                    if (compare != 0)
                        return compare;

                    // When the types are not equal, the difference of their hash codes tells the
                    // items apart. Types that are equal fall through to the element comparison.
                    if (!MiscUtil.PropertyObjectTypesEqual(x.Type, y.Type, 0))
                        return x.Type.GetHashCode() - y.Type.GetHashCode();

                    // Element lists are compared first by count, then pairwise and recursively, so
                    // nested results must match in order.
                    compare = x.mElementItems.Count - y.mElementItems.Count;
                    if (compare != 0)
                        return compare;

                    if (x.mElementItems.Count > 0)
                    {
                        for (int i = 0; i < x.mElementItems.Count; ++i)
                        {
                            compare = Compare(x.mElementItems[i], y.mElementItems[i]);
                            if (compare != 0)
                                return compare;
                        }
                    }
                    return 0;
                }

                public int Compare(object x, object y)
                {
                    return Compare((QuickSelectItem)x, (QuickSelectItem)y);
                }
            }

            #endregion
        }

        #endregion

        #region Class AdditionalResultPropertyPanelManager

        /// <summary>
        /// Adds find support for parameter results on top of the array-based location handling,
        /// which covers only the custom results array.
        /// </summary>
        private class AdditionalResultPropertyPanelManager : PropertyArrayPropertyPanelManager
        {
            private AdditionalResultsUserControl mAdditionalResultsUserControl;

            public AdditionalResultPropertyPanelManager(PropertyPanelControl propertyPanelControl, AdditionalResultsUserControl additionalResultsUserControl)
                : base(propertyPanelControl)
            {
                mAdditionalResultsUserControl = additionalResultsUserControl;
            }

            /// <summary>
            /// Depth-first search. Indices are inserted at the front as the recursion unwinds, so
            /// the path reads outermost first. For example, element 2 of parameter 1 gives [1, 2].
            /// </summary>
            private bool FindResult(AdditionalResults resultsToSearch, AdditionalResult resultToFind, List<int> indices)
            {
                for (int result = 0, numResults = resultsToSearch.Count; result < numResults; ++result)
                {
                    AdditionalResult checkAdditionalResult = resultsToSearch[result];
                    if (checkAdditionalResult == resultToFind || FindResult(checkAdditionalResult.Elements, resultToFind, indices))
                    {
                        indices.Insert(0, result);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Only the first selected step is searched. The lookup may name a result itself or a
            /// child property of one. In the second case the parent result is searched for, and the
            /// child's name is returned as the remaining lookup.
            /// </summary>
            public List<int> FindParameterResultLocationIndices(string lookupString, out string remainingLookupString)
            {
                Step selectedStep = mAdditionalResultsUserControl.SelectedSteps[0];
                if (selectedStep.AsPropertyObject().Exists(lookupString, 0))
                {
                    PropertyObject lookupItem = selectedStep.AsPropertyObject().GetPropertyObject(lookupString, 0);
                    AdditionalResult item = lookupItem as AdditionalResult;
                    if (item == null)
                        item = lookupItem.Parent as AdditionalResult;
                    if (item != null)
                    {
                        List<int> indices = new List<int>();
                        if (FindResult(selectedStep.AdditionalResults.ParameterResults, item, indices))
                        {
                            remainingLookupString = lookupItem is AdditionalResult ? string.Empty : lookupItem.Name;
                            return indices;
                        }
                    }
                }
                remainingLookupString = string.Empty;
                return null;
            }

            /// <summary>
            /// Locations under the custom results prefix use the array logic. Any other location
            /// succeeds only if it resolves to a parameter result.
            /// </summary>
            public override bool ParseLocationForFind(string lookupString, out string remainingLookupString)
            {
                remainingLookupString = string.Empty;
                if (lookupString.StartsWith(CustomResultsProp, StringComparison.Ordinal))
                    return base.ParseLocationForFind(lookupString, out remainingLookupString);
                return FindParameterResultLocationIndices(lookupString, out remainingLookupString) != null;
            }
        }

        #endregion

        #region Class AdditionalResultRootData
        /// <summary>
        /// Root of the grid. When parameter results exist, it places the parameters row at index 0
        /// ahead of the custom results.
        /// </summary>
        private class AdditionalResultRootData : PropertyArrayRootData
        {
            private AdditionalResultsUserControl mAdditionalResultsUserControl;

            public AdditionalResultRootData(PropertyArrayPropertyPanelManager propertyPanelManager, AdditionalResultsUserControl additionalResultsUserControl)
                : base(propertyPanelManager)
            {
                mAdditionalResultsUserControl = additionalResultsUserControl;
            }

            private bool HasParameterResults { get { return mAdditionalResultsUserControl.HasParameterResults; } }

            /// <summary>
            /// With a parameters row, row 0 is that row and every later row asks the base for index
            /// − 1. For example, row 3 maps to custom result 2.
            /// </summary>
            public override DragonNet.Data CreateChildData(int rowIndex)
            {
                DragonNet.Data child;
                if (HasParameterResults)
                {
                    if (rowIndex == 0)
                        child = new ParametersRowData(this, mAdditionalResultsUserControl);
                    else
                        child = base.CreateChildData(rowIndex - 1);
                }
                else
                    child = base.CreateChildData(rowIndex);
                return child;
            }

            /// <summary>
            /// Adds one child for the parameters row, matching the shift in CreateChildData.
            /// </summary>
            public override int GetNumChildren()
            {
                int count = base.GetNumChildren();
                if (!HasParameterResults)
                    return count;
                return count + 1;
            }

            protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
            {
                return new AdditionalResultRowData(rowAccessor, this);
            }

            /// <summary>
            /// Handles parameter locations by adding a leading 0 to the index path (the parameters
            /// row), then walking down. If a step lands on something other than array row data, the
            /// walk stops and the remaining lookup is discarded, so the deepest row reached is
            /// returned.
            /// </summary>
            public override object GetChildLocation(string lookupString, PropertyObjectElements element)
            {
                if (lookupString.StartsWith(CustomResultsProp, StringComparison.Ordinal))
                    return base.GetChildLocation(lookupString, element);

                string remainingLookupString;
                List<int> indices = (this.PropertyPanelManager as AdditionalResultPropertyPanelManager).FindParameterResultLocationIndices(lookupString, out remainingLookupString);
                if (indices != null)
                {
                    DragonNet.Data child = this;
                    indices.Insert(0, 0);
                    foreach (int index in indices)
                    {
                        DragonNet.Data grandchild = child.GetChild(index);
                        if (grandchild is PropertyArrayRowData)
                            child = grandchild;
                        else
                        {
                            remainingLookupString = string.Empty;
                            break;
                        }
                    }
                    return ((PropertyArrayRowData)child).GetChildLocation(remainingLookupString, element);
                }
                return null;
            }

            /// <summary>
            /// Only custom result locations are parsed here, and they are converted to top-level
            /// indices that include the parameters-row shift. Any other lookup returns −1.
            /// </summary>
            protected override int ParseLocation(string lookupString, out string remainingLookupString)
            {
                int index = -1;
                remainingLookupString = string.Empty;
                if (lookupString.StartsWith(CustomResultsProp, StringComparison.Ordinal))
                {
                    int customResultIndex = base.ParseLocation(lookupString, out remainingLookupString);
                    if (customResultIndex != -1)
                        index = mAdditionalResultsUserControl.CustomResultIndexToTopLevelIndex(customResultIndex);
                }
                return index;
            }

            public bool StepTypeAllowsEditing(bool parametersResults)
            {
                return mAdditionalResultsUserControl.StepTypeAllowsEditing(parametersResults);
            }
        }

        #endregion

        #region Class AdditionalResultRowDataBase
        /// <summary>
        /// Shared base for the parameters row and the result rows.
        /// </summary>
        private class AdditionalResultRowDataBase : PropertyArrayRowData
        {
            public AdditionalResultRowDataBase(IPropertyObjectAccessor rowAccessor, DragonNet.Data parentData)
                : base(rowAccessor, parentData)
            {
            }

            /// <summary>
            /// Walks up through parent data until it reaches the root. It returns null if there is
            /// no root above this row.
            /// </summary>
            protected AdditionalResultRootData RootData
            {
                get
                {
                    DragonNet.Data parent = this;
                    while (parent != null && !(parent is AdditionalResultRootData))
                        parent = parent.GetParentData();
                    return (AdditionalResultRootData)parent;
                }
            }

            /// <summary>
            /// In read-only cells, the quick select, type/error and filter-menu buttons are
            /// disabled. Every other element keeps the base behaviour.
            /// </summary>
            public override bool GetEnabled(DragonNet.TIWEnabledAttributes args)
            {
                if (this.GetReadOnly(args.ColumnID))
                {
                    PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(args.ColumnID);
                    NameCellBinder nameCellBinder = propertyCellBinder as NameCellBinder;
                    if (nameCellBinder != null && nameCellBinder.IsQuickSelectionButton(args.ControlID))
                        return false;
                    TypeCellBinder typeCellBinder = propertyCellBinder as TypeCellBinder;
                    if (typeCellBinder != null && typeCellBinder.GetButtonKind(args.ControlID, this.PropertySource) != TypeCellBinder.ButtonKinds.None)
                        return false;
                    if (propertyCellBinder is ParametersItemPropertyPanelCell && ParametersItemPropertyPanelCell.GetButtonKind(args.ControlID) != ParametersItemPropertyPanelCell.ButtonKinds.None)
                        return false;
                }

                return base.GetEnabled(args);
            }
        }

        #endregion

        #region Class ParametersRowData

        /// <summary>
        /// The single parameters row. Its children are the parameter results, plus an optional
        /// notice row.
        /// </summary>
        private class ParametersRowData : AdditionalResultRowDataBase
        {
            private AdditionalResultsUserControl mAdditionalResultsUserControl;

            public ParametersRowData(AdditionalResultRootData parent, AdditionalResultsUserControl additionalResultsUserControl)
                : base(new ParametersRowPropertyObjectAccessor(additionalResultsUserControl), parent)
            {
                mAdditionalResultsUserControl = additionalResultsUserControl;
            }

            /// <summary>
            /// Makes the parameters row act as a property source for the whole selection by
            /// forwarding every call to the selected steps.
            /// </summary>
            private class ParametersRowPropertyObjectAccessor : IPropertyObjectAccessor, IPropertySource
            {
                private AdditionalResultsUserControl mAdditionalResultsUserControl;

                public ParametersRowPropertyObjectAccessor(AdditionalResultsUserControl additionalResultsUserControl)
                {
                    mAdditionalResultsUserControl = additionalResultsUserControl;
                }

                private StepCollection SelectedSteps { get { return mAdditionalResultsUserControl.SelectedSteps; } }

                public IEditManager EditManager { get { return SelectedSteps.EditManager; } }

                public TSUtils.ISelectedObjects SelectedObjects { get { return SelectedSteps.SelectedObjects; } }

                public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
                {
                    return ((PropertySource)SelectedSteps).GetPropertyAccessor(propertySpecifier);
                }

                public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
                {
                    return SelectedSteps.GetModifyingMethodInvoker(methodSpecifier);
                }

                public ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
                {
                    return SelectedSteps.GetModifyingMethodInvoker(methodSpecifier);
                }

                public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
                {
                    return SelectedSteps.GetNonModifyingMethodInvoker(methodSpecifier);
                }

                public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
                {
                    return SelectedSteps.GetPropertyObjectAccessor(propertyLookupString);
                }
            }

            private StepCollection SelectedSteps { get { return mAdditionalResultsUserControl.SelectedSteps; } }

            private ParameterAdditionalResultsCollectionAccessor ParameterResults { get { return SelectedSteps.ParameterAdditionalResults; } }

            /// <summary>
            /// For example, Count 3 with CountMax 5 gives 4 rows, and the fourth is the
            /// incompatibility notice.
            /// </summary>
            public override int GetNumChildren()
            {
                int numChildren = ParameterResults.Count;
                // Count is the number of leading parameter results that all selected steps share;
                // CountMin and CountMax are the smallest and largest count among the selected steps.
                // When a selected step has more results than that shared count, one extra row is
                // added for the incompatibility notice.
                return ParameterResults.CountMin > numChildren || ParameterResults.CountMax > numChildren ? numChildren + 1 : numChildren;
            }

            /// <summary>
            /// The index just past the shared count creates the notice row. Every other index wraps
            /// the matching parameter result.
            /// </summary>
            public override DragonNet.Data CreateChildData(int itemIndex)
            {
                if (itemIndex == ParameterResults.Count)
                {
                    int errorIndex = 0;
                    return new IncompatibleItemRowData(mAdditionalResultsUserControl.mPropertyPanelControl.Translator, this, errorIndex);
                }
                return new AdditionalResultRowData(
                    SelectedSteps.ParameterAdditionalResults[itemIndex], this);
            }

            /// <summary>
            /// On the parameters row, the Name column shows the parameters label with its filter
            /// button, the enabled column shows the tri-state checkbox for all parameters, and
            /// every other column is blank.
            /// </summary>
            protected override PropertyPanelCell GetPropertyCellBinder(int columnID /*ColumnIds*/)
            {
                ColumnIds id;
                switch ((ColumnIds)columnID)
                {
                    case ColumnIds.Name:
                        id = ColumnIds.ParametersItem;
                        break;
                    case ColumnIds.CheckedState:
                        id = ColumnIds.ParametersCheckedState;
                        break;
                    default:
                        id = ColumnIds.Blank;
                        break;
                }
                return base.GetPropertyCellBinder((int)id);
            }

            protected override int GetRowIndexFromLookupString(string lookupString, out string remainingLookupString)
            {
                return base.GetRowIndexFromLookupString(lookupString, out remainingLookupString);
            }

            /// <summary>
            /// The expansion flag is stored before expanding or collapsing, so later refreshes and
            /// saved layouts keep the user's choice.
            /// </summary>
            public override void Expand()
            {
                mAdditionalResultsUserControl.mParametersExpanded = true;

                base.Expand();
            }

            public override void Collapse()
            {
                mAdditionalResultsUserControl.mParametersExpanded = false;

                base.Collapse();
            }

            /// <summary>
            /// The row is also read-only when the step type does not allow editing parameter
            /// results.
            /// </summary>
            public override bool GetReadOnly(int columnId)
            {
                return base.GetReadOnly(columnId) || !RootData.StepTypeAllowsEditing(true);
            }
        }

        #endregion

        #region Class AdditionalResultRowData

        /// <summary>
        /// A row for one result: parameter, custom, element or unmapped.
        /// </summary>
        private class AdditionalResultRowData : AdditionalResultRowDataBase
        {
            public AdditionalResultRowData(IPropertyObjectAccessor rowAccessor, DragonNet.Data parentData)
                : base(rowAccessor, parentData)
            {
            }

            private AdditionalResultAccessor ResultAccessor { get { return PropertyObjectAccessor as AdditionalResultAccessor; } }
            private bool IsParameterResult { get { return ResultAccessor.IsParameterResult; } }
            /// <summary>
            /// A result is an element row when its parent collection is an elements collection,
            /// meaning it is nested under another result.
            /// </summary>
            private bool IsElementsResult { get { return ResultAccessor.ParentCollection is ElementsAdditionalResultsCollectionAccessor; } }

            /// <summary>
            /// Walks up through each result's parent collection and parent accessor. It returns
            /// true if any ancestor collection is unmapped, so all rows nested under an unmapped
            /// result count as unmapped.
            /// </summary>
            private bool IsUnmappedAdditionalResult
            {
                get
                {
                    for (AdditionalResultAccessor resultAccessor = ResultAccessor; resultAccessor != null; resultAccessor = resultAccessor.ParentCollection.ParentAccessor)
                        if (resultAccessor.ParentCollection is UnmappedAdditionalResultsCollectionAccessor)
                            return true;
                    return false;
                }
            }

            /// <summary>
            /// Children are the result's elements followed by its unmapped results. For example,
            /// with two elements and one unmapped result, child 2 is unmapped result 0.
            /// </summary>
            public override int GetNumChildren()
            {
                return ResultAccessor.Elements.Count + ResultAccessor.UnmappedAdditionalResults.Count;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                if (num < ResultAccessor.Elements.Count)
                    return new AdditionalResultRowData(ResultAccessor.Elements[num], this);
                num -= ResultAccessor.Elements.Count;
                return new AdditionalResultRowData(ResultAccessor.UnmappedAdditionalResults[num], this);
            }

            /// <summary>
            /// Names of parameter, element and unmapped rows are shown with the label binder
            /// instead of the expression editor, and parameter rows show their value to log with
            /// the read-only binder.
            /// </summary>
            protected override PropertyPanelCell GetPropertyCellBinder(int columnID)
            {
                ColumnIds id = (ColumnIds)columnID;
                switch ((ColumnIds)columnID)
                {
                    case ColumnIds.Name:
                        if (IsParameterResult || IsElementsResult || IsUnmappedAdditionalResult)
                            id = ColumnIds.NameText;
                        break;
                    case ColumnIds.ValueToLog:
                        if (IsParameterResult)
                            id = ColumnIds.ParameterValueToLog;
                        break;
                }
                return base.GetPropertyCellBinder((int)id);
            }

            /// <summary>
            /// Each flag cell is disabled when its accessor says it is not editable. Other columns
            /// use the base rule.
            /// </summary>
            public override bool GetEnabled(int columnId)
            {
                switch ((ColumnIds)columnId)
                {
                    case ColumnIds.IsLimit:
                        if (!ResultAccessor.IsLimitAccessor.IsEditable)
                            return false;
                        break;
                    case ColumnIds.IsMeasurement:
                        if (!ResultAccessor.IsMeasurementAccessor.IsEditable)
                            return false;
                        break;
                    case ColumnIds.IncludeInReport:
                        if (!ResultAccessor.IncludeInReportAccessor.IsEditable)
                            return false;
                        break;
                }
                return base.GetEnabled(columnId);
            }

            /// <summary>
            /// Unmapped results are always read-only. Editing also requires that the step type
            /// allows it for this row's kind of result.
            /// </summary>
            public override bool GetReadOnly(int columnId)
            {
                return base.GetReadOnly(columnId) || IsUnmappedAdditionalResult || !RootData.StepTypeAllowsEditing(IsParameterResult);
            }

            /// <summary>
            /// Unmapped results are drawn in the theme's error text color.
            /// </summary>
            public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
            {
                if (IsUnmappedAdditionalResult)
                {
                    textAttr.color = ThemeServices.UITheme.ErrorTextForegroundColor;
                }
                else
                {
                    base.GetTextAttributes(textAttr);
                }
            }
        }

        #endregion

        /// <summary>
        /// The enabled checkbox for each result. Its tooltip explains mixed values and partially
        /// specified output arrays.
        /// </summary>
        private class CheckedStateCellBinder : CheckBoxPropertyPanelCellBinder
        {
            public CheckedStateCellBinder()
                : base(AdditionalResultAccessor.CheckedStateSpecifier, "CHANGE_ENABLED")
            {
            }

            private AdditionalResultCheckedStatePropertySpecifier CheckedStateSpecifier
            {
                get { return (AdditionalResultCheckedStatePropertySpecifier)PropertySpecifier; }
            }

            /// <summary>
            /// A null value gives the multiple-values tooltip. For an indeterminate state, only the
            /// first selected object is checked for a partially specified output array. In every
            /// other case the base tooltip is used.
            /// </summary>
            protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
            {
                showAtCursor = true;

                object checkState = GetPropertyAccessor(propertySource).Value;
                string toolTip = "";
                if (checkState == null)
                    toolTip = PropertyPanelControl.Translator.Translate("MULTIPLE_VALUES", "ADDITIONAL_RESULT");
                else if ((CheckState)checkState == CheckState.Indeterminate)
                {
                    object additionalResult = null;
                    foreach (object rowData in propertySource.SelectedObjects)
                    {
                        additionalResult = rowData;
                        break;
                    }
                    if (AdditionalResultsUtil.IsPartiallySpecifiedOutArray((AdditionalResult)additionalResult))
                        toolTip = PropertyPanelControl.Translator.Translate("LOGGING_PARTIALLY_SPECIFIED_OUTPUT_ARRAY", "ADDITIONAL_RESULT");
                }
                if (!string.IsNullOrEmpty(toolTip))
                    return toolTip;

                return base.GetToolTip(propertySource, out showAtCursor);
            }
        }

        #region Class NameCellBinder

        /// <summary>
        /// Name cell for custom results. The name is a string expression that may be empty, editing
        /// starts on a second click, and custom rows get three right-hand buttons, of which button
        /// 2 opens the quick select menu.
        /// </summary>
        private class NameCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            private AdditionalResultsUserControl mAdditionalResultsControl;

            public NameCellBinder(AdditionalResultsUserControl additionalResultsControl)
                : base(AdditionalResultAccessor.NameSpecifier, "CHANGE_NAME")
            {
                mAdditionalResultsControl = additionalResultsControl;

                ExprTextBoxProperties.EvaluationArgs.AllowEmpty = true;
                ExprTextBoxProperties.EvaluationArgs.ErrorCheck = ErrorCheck.ErrorCheck_EachReference;
                EvaluationTypes validEvaluationTypes = additionalResultsControl.Engine.NewEvaluationTypes((int)(PropertyValueTypeFlags.PropValTypeFlag_String));
                ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = validEvaluationTypes;
                this.ExprTextBoxProperties.SecondClickEdit = true;
            }

            /// <summary>
            /// Compares by reference with the selection's custom results collection accessor.
            /// </summary>
            private bool IsCustomResult(AdditionalResultAccessor resultAccessor)
            {
                CustomAdditionalResultsCollectionAccessor customResults = mAdditionalResultsControl.SelectedSteps.CustomAdditionalResults;
                return resultAccessor.ParentCollection == customResults;
            }

            internal bool IsQuickSelectionButton(DragonNet.ElementId elementId)
            {
                return elementId == DragonNet.ElementId.kDgnButton2;
            }

            protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
            {
                if (this.IsQuickSelectionButton(buttonId))
                    return PropertyPanelControl.Translator.Translate("QUICK_SELECT_CHANGE_BUTTON_TOOLTIP");
                return base.GetButtonToolTip(buttonId, propertySource);
            }

            public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
            {
                if (this.IsQuickSelectionButton(args.ctlId))
                {
                    args.ImageList = TSUtils.TSImages.ImageList;
                    args.ImageIndices.Add(TSUtils.TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\RightChevron.ico"));
                }
                else
                    base.GetImages(args, propertySource);
            }

            /// <summary>
            /// Opens the quick select menu in change mode for this row's custom result. The click
            /// is still passed to the base binder afterwards.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
            {
                if (this.IsQuickSelectionButton(button.ButtonId))
                {
                    int customResultIndex = mAdditionalResultsControl.RowIndexToCustomResultIndex(rowData.GetRow());
                    button.CommandDescription = mAdditionalResultsControl.Translator.Translate("QUICK_SELECT_CHANGE_BUTTON_TOOLTIP");
                    mAdditionalResultsControl.ShowQuickSelectMenu(false, customResultIndex, button, mAdditionalResultsControl.mPropertyPanelControl, mousePosition);
                }
                base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
            }

            private short GetNumButtons(IPropertySource propertySource)
            {
                AdditionalResultAccessor rowAccessor = (AdditionalResultAccessor)propertySource;
                return (short)(this.IsCustomResult(rowAccessor) ? 3 : 0);
            }

            /// <summary>
            /// The binder is shared by all rows, so the button count is set for the current row
            /// before each message and each input window creation.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                this.ExprTextBoxProperties.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                base.MessageItem(ref msg, propertySource);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                this.ExprTextBoxProperties.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// For display, the evaluated name is shown when evaluation succeeds and gives
            /// non-empty text. Otherwise the raw expression is shown.
            /// </summary>
            protected override string GetText(IPropertySource propertySource, bool getDisplayText)
            {
                if (getDisplayText && PropertyPanelControl.Context != null)
                {
                    string str = GetPropertyAccessor(propertySource).Value as string;
                    if (str != null)
                    {
                        string evaluatedValue = "";
                        if (MiscUtil.TryGetEvaluatedString(PropertyPanelControl.Context, str, ref evaluatedValue) && evaluatedValue.Length > 0)
                            return evaluatedValue;
                    }
                }
                return base.GetText(propertySource, getDisplayText);
            }

            /// <summary>
            /// When the cell is showing an evaluated name, the tooltip shows the raw expression
            /// behind it.
            /// </summary>
            protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
            {
                string str = GetPropertyAccessor(propertySource).Value as string;
                if (str != null && PropertyPanelControl.Context != null)
                {
                    string evaluatedValue = "";
                    if (MiscUtil.TryGetEvaluatedString(PropertyPanelControl.Context, str, ref evaluatedValue) && evaluatedValue.Length > 0)
                    {
                        showAtCursor = true;
                        return base.GetText(propertySource, false);
                    }
                }
                return base.GetToolTip(propertySource, out showAtCursor);
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }
        }

        #endregion

        #region Class NameEditBinder

        /// <summary>
        /// Read-only label for the names of parameter, element and unmapped results. Its one button
        /// clears unmapped results.
        /// </summary>
        private class NameTextBoxCellBinder : VariableImageTextButtonPropertyPanelCellBinder
        {
            private AdditionalResultsUserControl mAdditionalResultsControl;

            public NameTextBoxCellBinder(AdditionalResultsUserControl additionalResultsControl)
                : base(AdditionalResultAccessor.NameSpecifier, "_NOT_EDITABLE_")
            {
                this.TextBoxProperties.IsLabel = true;
                this.HighlightNonDefaultValues = false;
                mAdditionalResultsControl = additionalResultsControl;
            }

            /// <summary>
            /// Surrounding quotes are stripped, so a string literal name shows as plain text.
            /// </summary>
            protected override string PropertyValueToString(object propertyValue)
            {
                return MiscUtil.RemoveSurroundingQuotes(base.PropertyValueToString(propertyValue));
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }

            /// <summary>
            /// True only for the first row of an unmapped collection, so the clear button appears
            /// once per group.
            /// </summary>
            private bool GetIsFirstUnmappedValue(IPropertySource propertySource)
            {
                AdditionalResultAccessor rowAccessor = (AdditionalResultAccessor)propertySource;
                return rowAccessor.ParentCollection is UnmappedAdditionalResultsCollectionAccessor
                        && rowAccessor.ParentCollection.Count > 0
                        && rowAccessor.ParentCollection.GetItemAccessor(0) == rowAccessor;
            }

            private short GetNumButtons(IPropertySource propertySource)
            {
                return (short)(this.GetIsFirstUnmappedValue(propertySource) ? 1 : 0);
            }

            private bool IsClearUnmappedValuesButton(DragonNet.ElementId elementId)
            {
                return elementId == DragonNet.ElementId.kDgnButtonBase;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                this.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                base.MessageItem(ref msg, propertySource);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                this.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                return base.CreateInputWindow(createStruct, propertySource);
            }
            public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
            {
                if (this.IsClearUnmappedValuesButton(args.ctlId))
                {
                    int imageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_ClearUnmappedParameters.ico");
                    args.ImageList = TSUtils.TSImages.ImageList;
                    args.ImageIndices.Add(imageIndex);
                }
                else
                    base.GetImages(args, propertySource);
            }

            protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
            {
                if (this.IsClearUnmappedValuesButton(buttonId))
                    return mAdditionalResultsControl.Translator.Translate("CLEAR_UNMAPPED_ADDITIONAL_RESULTS_TOOLTIP");
                return base.GetButtonToolTip(buttonId, propertySource);
            }

            /// <summary>
            /// The unmapped rows sit under a custom result, so the parent row gives the result's
            /// index. After clearing, the result is selected and its unmapped cache is cleared
            /// before the refresh, so the refresh drops the cleared rows.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
            {
                if (this.IsClearUnmappedValuesButton(button.ButtonId))
                {
                    int customResultIndex = mAdditionalResultsControl.RowIndexToCustomResultIndex(rowData.GetParentData().GetRow());
                    mAdditionalResultsControl.SelectedSteps.GetNonModifyingMethodInvoker(new ClearUnmappedAdditionalResultsMethodSpecifier()).Invoke(customResultIndex);
                    mAdditionalResultsControl.SelectCustomResult(customResultIndex);
                    mAdditionalResultsControl.CustomResults[customResultIndex].UnmappedAdditionalResults.ClearCachedData();
                    mAdditionalResultsControl.mPropertyPanelManager.Refresh();
                }
                else
                    base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
            }
        }

        #endregion

        #region Condition cell

        /// <summary>
        /// Condition cell with a combo box of recently used numeric expressions, shared through the
        /// user settings.
        /// </summary>
        private class ConditionCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            private PropertyObject mConditionMruList;
            private List<TSComboBoxItem> mComboBoxItems = new List<TSComboBoxItem>();
            /// <summary>
            /// Set when a value is committed and consumed when focus leaves, so only committed
            /// conditions enter the recent list.
            /// </summary>
            private bool mCommittedValue;
            private AdditionalResultsUserControl mAdditionalResultsControl;

            public ConditionCellBinder(AdditionalResultsUserControl additionalResultsControl)
                : base(AdditionalResultAccessor.ConditionSpecifier, "CHANGE_CONDITION")
            {
                mAdditionalResultsControl = additionalResultsControl; 

                ExprTextBoxProperties.Style = ExpressionEditStyles.ExpressionEditStyle_EditCombo;
                ExprTextBoxProperties.ComboBoxItems = mComboBoxItems;
                ExprTextBoxProperties.EvaluationArgs.AllowEmpty = true;
                ExprTextBoxProperties.EvaluationArgs.ErrorCheck = ErrorCheck.ErrorCheck_EachReference;
                EvaluationTypes validEvaluationTypes = mAdditionalResultsControl.Engine.NewEvaluationTypes((int)(PropertyValueTypeFlags.PropValTypeFlag_Number));
                ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = validEvaluationTypes;
            }

            /// <summary>
            /// The combo items are reloaded from the settings each time a control is initialized,
            /// so every cell shows the current list.
            /// </summary>
            protected override void InitializeTSControl(Control control, IPropertySource propertySource)
            {
                base.InitializeTSControl(control, propertySource);

                mComboBoxItems.Clear();
                for (int i = 0; i < ConditionMruList.GetNumElements(); ++i)
                    mComboBoxItems.Add(new TSComboBoxItem(ConditionMruList.GetValStringByOffset(i, PropertyOptions.PropOption_NoOptions)));
            }

            /// <summary>
            /// Created in the user settings object on first use and then cached for the life of the
            /// binder.
            /// </summary>
            private PropertyObject ConditionMruList
            {
                get
                {
                    if (mConditionMruList == null)
                    {
                        PropertyObject userSetting = Panel.Engine.GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_SeqEdUserSettings).Data;
                        userSetting.NewSubProperty(ConditionsMruListProp, PropertyValueTypes.PropValType_String, true,
                            "", 5);

                        mConditionMruList = userSetting.GetPropertyObject(ConditionsMruListProp, PropertyOptions.PropOption_NoOptions);
                    }
                    return mConditionMruList;
                }
            }

            /// <summary>
            /// Moves the condition to the front with case-insensitive de-duplication and keeps at
            /// most 10 entries, changing the combo items and the settings array together. For
            /// example, [a, b, c] with "B" committed becomes [B, a, c]. The settings file's change
            /// count is raised so the change is saved.
            /// </summary>
            private void AddValueToMRUList(string conditionExpr)
            {
                if (conditionExpr.Length > 0)
                {
                    int existingIndex = mComboBoxItems.FindIndex((TSComboBoxItem item) => MiscUtil.StringEqualsIgnoreCase(item.Text, conditionExpr));

                    if (existingIndex >= 0)
                    {
                        mComboBoxItems.RemoveAt(existingIndex);
                        ConditionMruList.DeleteElements(existingIndex, 1, PropertyOptions.PropOption_NoOptions);
                    }
                    mComboBoxItems.Insert(0, new TSComboBoxItem(conditionExpr));
                    ConditionMruList.SetValStringByOffset(0, PropertyOptions.PropOption_InsertIfMissing, conditionExpr);

                    if (mComboBoxItems.Count > 10)
                    {
                        int numExtra = mComboBoxItems.Count - 10;
                        mComboBoxItems.RemoveRange(10, numExtra);
                        ConditionMruList.DeleteElements(10, numExtra, PropertyOptions.PropOption_NoOptions);
                    }
                    Panel.Engine.GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_SeqEdUserSettings).IncChangeCount();
                }
            }

            protected override void OnControlCreated(ControlCreatedEventArgs e)
            {
                base.OnControlCreated(e);

                TSExprTextBox textBox = (TSExprTextBox)e.Control;
                textBox.CommittedValue += conditionExprTextBox_CommittedValue;
                ((Control)textBox).Leave += conditionExprTextBox_Leave;
            }

            /// <summary>
            /// Adds the text to the list only after a commit, and resets the flag so a later Leave
            /// without a commit adds nothing.
            /// </summary>
            private void conditionExprTextBox_Leave(object sender, EventArgs e)
            {
                if (mCommittedValue)
                {
                    TSExprTextBox textBox = (TSExprTextBox)sender;
                    AddValueToMRUList(((Control)textBox).Text);
                    this.SetComboBoxItems(textBox);
                    mCommittedValue = false;
                }
            }

            private void conditionExprTextBox_CommittedValue(object sender, EventArgs e)
            {
                mCommittedValue = true;
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }
        }

        #endregion

        #region Class TypeCellBinder
        /// <summary>
        /// Shows the type text and, for custom results, a type button, plus an error button when
        /// elements do not match the type.
        /// </summary>
        private class TypeCellBinder : VariableImageTextButtonPropertyPanelCellBinder
        {
            internal enum ButtonKinds
            {
                None,
                Type,
                Error
            }

            private AdditionalResultsUserControl mAdditionalResultsControl;

            public TypeCellBinder(AdditionalResultsUserControl additionalResultsControl)
                : base(additionalResultsControl.mTypeTextPropertySpecifier, additionalResultsControl.Translator.Translate("CHANGE_TYPE"))
            {
                mAdditionalResultsControl = additionalResultsControl;

                this.HighlightNonDefaultValues = false;
            }

            private bool IsCustomResult(AdditionalResultAccessor resultAccessor)
            {
                CustomAdditionalResultsCollectionAccessor customResults = mAdditionalResultsControl.SelectedSteps.CustomAdditionalResults;
                return resultAccessor.ParentCollection == customResults;
            }

            /// <summary>
            /// With one button, the base button is the type button. With two, the base button is
            /// the error button and button 1 is the type button. Any other button, or a row with no
            /// buttons, gives None.
            /// </summary>
            internal ButtonKinds GetButtonKind(DragonNet.ElementId buttonId, IPropertySource propertySource)
            {
                short numButtons = GetNumButtons(propertySource);
                if (numButtons == 1)
                {
                    if (buttonId == DragonNet.ElementId.kDgnButtonBase)
                        return ButtonKinds.Type;
                }
                else if (numButtons == 2)
                {
                    if (buttonId == DragonNet.ElementId.kDgnButtonBase)
                        return ButtonKinds.Error;
                    else if (buttonId == DragonNet.ElementId.kDgnButton1)
                        return ButtonKinds.Type;
                }
                return ButtonKinds.None;
            }

            /// <summary>
            /// Non-custom rows get no buttons. A custom row gets one, or two when the
            /// incompatibility flag is true or null (mixed across the selection).
            /// </summary>
            private short GetNumButtons(IPropertySource propertySource)
            {
                AdditionalResultAccessor rowAccessor = (AdditionalResultAccessor)propertySource;
                short numButtons = 0;
                if (IsCustomResult(rowAccessor))
                {
                    ++numButtons;
                    object isMismatch = rowAccessor.AreElementsIncompatibleWithTypeAccessor.Value;
                    if (isMismatch == null || (bool)isMismatch)
                        ++numButtons;
                }
                return numButtons;
            }

            protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
            {
                switch (GetButtonKind(buttonId, propertySource))
                {
                    case ButtonKinds.Type:
                        return CommandDescription;
                    case ButtonKinds.Error:
                        // For array types, the tooltip names the element type.
                        PropertyObjectType type = (PropertyObjectType)((AdditionalResultAccessor)propertySource).TypeAccessor.Value;
                        string typeName = type.ValueType == PropertyValueTypes.PropValType_Array ? type.ElementType.TypeName : type.TypeName;
                        return Panel.Translator.Translate("ELEMENTS_INCOMPATIBLE_TOOLTIP").Replace("%1", typeName);
                    default:
                        return base.GetButtonToolTip(buttonId, propertySource);

                }
            }

            public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
            {
                int imageIndex = -1;
                switch (GetButtonKind(args.ControlID, propertySource))
                {
                    case ButtonKinds.Type:
                        imageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                        break;
                    case ButtonKinds.Error:
                        imageIndex = TSUtils.TSImages.ImageList.Images.IndexOfKey("Error.ico");
                        break;
                }
                if (imageIndex != -1)
                {
                    args.ImageList = TSUtils.TSImages.ImageList;
                    args.ImageIndices.Add(imageIndex);
                }
            }

            /// <summary>
            /// The type button opens the change-type menu. The error button re-applies the current
            /// type (the element type for arrays, with the array flag kept) through ChangeType.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
            {
                int customResultIndex = mAdditionalResultsControl.RowIndexToCustomResultIndex(rowData.GetRow());

                switch (GetButtonKind(button.ButtonId, propertySource))
                {
                    case ButtonKinds.Type:
                        button.CommandDescription = this.CommandDescription;
                        mAdditionalResultsControl.ShowChangeTypeMenu(customResultIndex, button, mousePosition);
                        break;
                    case ButtonKinds.Error:
                        button.CommandDescription = Panel.Translator.Translate("ELEMENTS_INCOMPATIBLE");
                        PropertyObjectType type = (PropertyObjectType)((AdditionalResultAccessor)propertySource).TypeAccessor.Value;
                        bool isArray = type.ValueType == PropertyValueTypes.PropValType_Array;
                        string typeName = isArray ? type.ElementType.TypeName : type.TypeName;
                        mAdditionalResultsControl.ChangeType(typeName, isArray, customResultIndex, button);
                        break;
                }
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                this.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                base.MessageItem(ref msg, propertySource);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                this.Elements.mRightButtonCount = this.GetNumButtons(propertySource);
                return base.CreateInputWindow(createStruct, propertySource);
            }


            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }
        }

        #endregion

        #region Value to Log cell

        /// <summary>
        /// Value-to-log editor for custom results. The accepted evaluation types follow the
        /// result's type.
        /// </summary>
        private class ValueToLogCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            public ValueToLogCellBinder()
                : base(AdditionalResultAccessor.ValueToLogSpecifier, "CHANGE_VALUE_TO_LOG")
            {
            }

            /// <summary>
            /// Starts with all evaluation types. When the result has a readable fixed type, the
            /// types are narrowed to match it. Logging-array constants are added, and one further
            /// type flag is ORed in after the narrowing.
            /// </summary>
            protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
            {
                EvaluationTypes evaluationTypes = Panel.Engine.NewEvaluationTypes(-1);
                AdditionalResultAccessor rowAccessor = (AdditionalResultAccessor)e.PropertySource;

                bool anyType;
                PropertyObjectType type;
                if (rowAccessor.IsAnyTypeAccessor.TryGetValue(out anyType) && !anyType
                        && rowAccessor.TypeAccessor.TryGetValue(out type))
                {
                    MiscUtil.PropertyObjectTypeToEvaluationTypes(type, ref evaluationTypes);
                }
                e.EvaluationArgs.ErrorCheck = ErrorCheck.ErrorCheck_EachReference;
                e.EvaluationArgs.ValidEvaluationTypes = evaluationTypes;
                e.EvaluationArgs.AdditionalConstants = AdditionalResultsUtil.GetConstantsForLoggingArray(Panel.Engine, rowAccessor);
                e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags |= 524288;
                base.OnGetEvaluationArgs(e);
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }
        }

        #endregion

        #region Value to Log edit cell

        /// <summary>
        /// Shows parameter values to log as read-only text with no buttons and no error checking.
        /// </summary>
        private class ValueToLogTextBoxCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            public ValueToLogTextBoxCellBinder()
                : base(AdditionalResultAccessor.ValueToLogSpecifier, "CHANGE_VALUE_TO_LOG")
            {
                this.ReadOnly = true;
                this.ExprTextBoxProperties.EvaluationArgs.ErrorCheck = ErrorCheck.ErrorCheck_None;
                this.ExprTextBoxProperties.Elements.mRightButtonCount = 0;
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return base.GetEnabled(propertySource) && AdditionalResultsUserControl.AllowEditingAdditionalResult(propertySource);
            }
        }

        #endregion

        #region Class LabelWithButtonPropertyPanelCell

        /// <summary>
        /// The parameters row label, with a single filter-menu button.
        /// </summary>
        private class ParametersItemPropertyPanelCell : VariableImageLabelButtonPropertyPanelCellBinder
        {
            internal enum ButtonKinds
            {
                None,
                ShowFilterMenu
            }

            private AdditionalResultsUserControl mAdditionalResultsControl;

            public ParametersItemPropertyPanelCell(AdditionalResultsUserControl additionalResultsControl)
                : base(additionalResultsControl.Translator.Translate("PARAMETERS"))
            {
                mAdditionalResultsControl = additionalResultsControl;

                this.Elements.mRightButtonCount = 1;
            }

            /// <summary>
            /// Only the base button is the filter button; any other element gives None.
            /// </summary>
            internal static ButtonKinds GetButtonKind(DragonNet.ElementId buttonId)
            {
                if (buttonId == DragonNet.ElementId.kDgnButtonBase)
                    return ButtonKinds.ShowFilterMenu;
                return ButtonKinds.None;
            }

            protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
            {
                if (GetButtonKind(button.ButtonId) == ButtonKinds.ShowFilterMenu)
                    mAdditionalResultsControl.ShowParameterFilterMenu(button, mousePosition);
            }

            public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
            {
                args.ImageList = TSUtils.TSImages.ImageList;
                if (GetButtonKind(args.ControlID) == ButtonKinds.ShowFilterMenu)
                    args.ImageIndices.Add(args.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_CheckPreferences.ico"));
            }

            protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
            {
                if (GetButtonKind(buttonId) == ButtonKinds.ShowFilterMenu)
                    return PropertyPanelControl.Translator.Translate("PARAMETER_FILTER_MENU_TOOLTIP");
                return "";
            }
        }
        #endregion

        #region Class specifiers & method specifiers

        /// <summary>
        /// Inserts a custom result from a quick select item. Undo removes the result at the same
        /// index.
        /// </summary>
        private class AddAdditionalResultMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            /// <summary>
            /// The insert index is enough for undo, because undo only removes that position.
            /// </summary>
            public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
            {
                return (int)arguments[0];
            }

            public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
            {
                AdditionalResults customResults = GetStep(stepObject).AdditionalResults.CustomResults;
                int customResultIndex = (int)stateObject;
                customResults.Remove(customResultIndex);
            }

            /// <summary>
            /// The result is inserted with name, value, condition and flags, then its type is set.
            /// AssignValues then applies the checked state and element values that Insert does not
            /// take.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                AdditionalResults customResults = GetStep(stepObject).AdditionalResults.CustomResults;
                int customResultIndex = (int)arguments[0];
                QuickSelectItem quickSelectItem = (QuickSelectItem)arguments[1];
                AdditionalResult additionalResult = customResults.Insert(quickSelectItem.Name, quickSelectItem.ValueToLog, quickSelectItem.Condition, quickSelectItem.Flags, customResultIndex);
                additionalResult.IsAnyType = quickSelectItem.IsAnyType;
                if (!quickSelectItem.IsAnyType)
                    additionalResult.Type = quickSelectItem.Type;
                quickSelectItem.AssignValues(additionalResult);
                return true;
            }
        }

        private class RemoveAdditionalResultMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                AdditionalResults customResults = GetStep(stepObject).AdditionalResults.CustomResults;
                int customResultIndex = (int)arguments[0];
                customResults.Remove(customResultIndex);
                return true;
            }
        }

        /// <summary>
        /// Moves a result between indices. Undo moves it back by swapping the two indices.
        /// </summary>
        private class MoveAdditionalResultMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
            {
                return arguments;
            }

            public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
            {
                AdditionalResults customResults = GetStep(stepObject).AdditionalResults.CustomResults;
                object[] arguments = stateObject as object[];
                int oldResultIndex = (int)arguments[0];
                int newResultIndex = (int)arguments[1];
                customResults.Move(newResultIndex, oldResultIndex);
            }

            /// <summary>
            /// Returns false without touching the step when both indices are equal.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                int oldResultIndex = (int)arguments[0];
                int newResultIndex = (int)arguments[1];
                if (oldResultIndex != newResultIndex)
                {
                    GetStep(stepObject).AdditionalResults.CustomResults.Move(oldResultIndex, newResultIndex);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Empties the unmapped results of the custom result at the given index on each selected
        /// step.
        /// </summary>
        private class ClearUnmappedAdditionalResultsMethodSpecifier : StepMethodSpecifierBase, INonModifyingMethodSpecifier
        {
            public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, params object[] arguments)
            {
                int customResultIndex = (int)arguments[0];
                GetStep(stepObject).AdditionalResults.CustomResults[customResultIndex].UnmappedAdditionalResults.Clear();
            }
        }

        /// <summary>
        /// Tri-state checkbox for all of a step's parameter results: it reads their combined state
        /// and writes one state to every parameter result.
        /// </summary>
        private class ParameterResultsCheckedStatePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
        {
            public ParameterResultsCheckedStatePropertySpecifier()
                : base(null)
            {
            }

            /// <summary>
            /// Returns the shared state when all parameter results agree, and Intermediate as soon
            /// as two differ. With no parameter results it returns Disabled. For example, [Enabled,
            /// Enabled] gives Enabled, while [Enabled, Disabled] gives Intermediate.
            /// </summary>
            public object GetValue(object stepObject)
            {
                Step step = GetStep(stepObject);
                bool first = true;
                CheckedStates fullState = CheckedStates.CheckedState_Disabled;
                foreach (AdditionalResult parameterResult in step.AdditionalResults.ParameterResults)
                {
                    if (first)
                    {
                        fullState = parameterResult.CheckedState;
                        first = false;
                    }
                    else if (fullState != parameterResult.CheckedState)
                    {
                        fullState = CheckedStates.CheckedState_Intermediate;
                        break;
                    }
                }
                return MiscUtil.CheckedStatesToCheckState(fullState);
            }

            public object GetDefaultValue(object stepObject)
            {
                return null;
            }

            public bool IsEditable(object stepObject)
            {
                return true;
            }

            /// <summary>
            /// A bool maps to Enabled or Disabled, and a CheckState is converted. Any other value
            /// leaves Intermediate, which is then written to every parameter result.
            /// </summary>
            public void SetValue(object stepObject, object newValue)
            {
                CheckedStates checkedState = CheckedStates.CheckedState_Intermediate;
                if (newValue is bool)
                    checkedState = (bool)newValue ? CheckedStates.CheckedState_Enabled : CheckedStates.CheckedState_Disabled;
                else if (newValue is CheckState)
                    checkedState = MiscUtil.CheckStateToCheckedStates((CheckState)newValue);
                foreach (AdditionalResult parameterResult in GetStep(stepObject).AdditionalResults.ParameterResults)
                    parameterResult.CheckedState = checkedState;
            }

            /// <summary>
            /// Undo clones the whole step object and later restores it, because one set touches
            /// every parameter result.
            /// </summary>
            public object GetStateForUndo(object stepObject)
            {
                return PropertySpecifierBase.ClonePropertyObject(stepObject as PropertyObject);
            }

            public void RestoreStateForUndo(object stepObject, object stateObject)
            {
                PropertySpecifierBase.ReplacePropertyObject(stepObject as PropertyObject, stateObject as PropertyObject);
            }
        }

        /// <summary>
        /// Read-only text for the Type column: the type's display string, or the translated
        /// any-type label with the stored type inserted.
        /// </summary>
        private class AdditionalResultTypeTextPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
        {
            private AdditionalResultsUserControl mAdditionalResultsControl;

            public AdditionalResultTypeTextPropertySpecifier(AdditionalResultsUserControl additionalResultsControl)
                : base(null, null)
            {
                mAdditionalResultsControl = additionalResultsControl;
            }

            /// <summary>
            /// For any-type results, %1 in the any-type label is replaced with the stored type's
            /// display string, or with an empty string when there is none. A typed result shows its
            /// display string, and an untyped one shows an empty string.
            /// </summary>
            public object GetValue(object rootProperty)
            {
                AdditionalResult propertyObject = (AdditionalResult)rootProperty;
                string text;
                if (propertyObject.IsAnyType)
                {
                    string typeText = string.Empty;
                    if (propertyObject.Type != null)
                        typeText = propertyObject.Type.DisplayString;
                    text = mAdditionalResultsControl.Translator.Translate("ANY_TYPE").Replace("%1", typeText);
                }
                else if (propertyObject.Type == null)
                    text = string.Empty;
                else
                    text = propertyObject.Type.DisplayString;
                return text;
            }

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

        #endregion

        #region Nested Types

        /// <summary>
        /// Serializable snapshot of the column widths and the parameters expansion, used by
        /// GetLayout and SetLayout.
        /// </summary>
        [Serializable]
        public class AdditionalResultsPanelLayout
        {
            public int mNameColumnWidth;
            public int mTypeColumnWidth;
            public int mValueToLogColumnWidth;
            public int mConditionColumnWidth;
            public int mIncludeInReportColumnWidth;
            public int mIsMeasurementColumnWidth;
            public int mIsLimitColumnWidth;
            public bool mParametersExpanded;

            /// <summary>
            /// Reads each column by ID, so the snapshot does not depend on column order.
            /// </summary>
            public AdditionalResultsPanelLayout(DragonNet.HeaderManager.ColumnCollection columns, bool parameterExpanded)
            {
                mNameColumnWidth = columns.GetColumnById((int)ColumnIds.Name).Width;
                mTypeColumnWidth = columns.GetColumnById((int)ColumnIds.Type).Width;
                mValueToLogColumnWidth = columns.GetColumnById((int)ColumnIds.ValueToLog).Width;
                mConditionColumnWidth = columns.GetColumnById((int)ColumnIds.Condition).Width;
                mIncludeInReportColumnWidth = columns.GetColumnById((int)ColumnIds.IncludeInReport).Width;
                mIsMeasurementColumnWidth = columns.GetColumnById((int)ColumnIds.IsMeasurement).Width;
                mIsLimitColumnWidth = columns.GetColumnById((int)ColumnIds.IsLimit).Width;
                mParametersExpanded = parameterExpanded;
            }

            /// <summary>
            /// Uses the defaults, giving a total of 766 pixels and a flag total of 96.
            /// </summary>
            public AdditionalResultsPanelLayout()
            {
                mNameColumnWidth = cDefaultNameColumnWidth;
                mTypeColumnWidth = cDefaultTypeColumnWidth;
                mValueToLogColumnWidth = cDefaultValueToLogColumnWidth;
                mConditionColumnWidth = cDefaultConditionColumnWidth;
                mIncludeInReportColumnWidth = cDefaultFlagsColumnWidth;
                mIsMeasurementColumnWidth = cDefaultFlagsColumnWidth;
                mIsLimitColumnWidth = cDefaultFlagsColumnWidth;
                mParametersExpanded = cDefaultParametersExpanded;
            }

            public int TotalColumnWidth
            {
                get { return mNameColumnWidth + mTypeColumnWidth + mValueToLogColumnWidth + mConditionColumnWidth
                        + mIncludeInReportColumnWidth + mIsMeasurementColumnWidth + mIsLimitColumnWidth; }
            }

            /// <summary>
            /// ResizeColumns subtracts this total from both the target and current widths, so only
            /// the text columns are scaled.
            /// </summary>
            public int TotalCheckBoxColumnWidth
            {
                get { return mIncludeInReportColumnWidth + mIsMeasurementColumnWidth + mIsLimitColumnWidth; }
            }
        }

        /// <summary>
        /// The IDs from Name to IsLimit are visible columns. ParametersItem and later IDs exist
        /// only as binder keys that row data substitutes for visible IDs.
        /// </summary>
        private enum ColumnIds
        {
            Name,
            CheckedState,
            ValueToLog,
            Type,
            Condition,
            IncludeInReport,
            IsMeasurement,
            IsLimit,
            ParametersItem,
            ParametersCheckedState,
            Blank,
            NameText,
            ParameterValueToLog
        }

        #endregion

        #endregion
    }
}
