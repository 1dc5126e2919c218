/*
 * Edits a step's "SessionList" array of session entries and its "CloseAll" boolean inside the step
 * settings panel. Initialize builds a four-column property panel bound through cell binders and
 * property specifiers, and wires the side buttons to modifying method specifiers that
 * GetButtonInvoker runs against the step collection. RefreshContents reloads the array, keeps a
 * valid selection and recomputes which buttons are enabled; the list and its buttons are enabled
 * only while "close selected" is chosen, and DisableFor32Bit turns everything off on a 32-bit
 * engine. Add All builds a tree of candidate sessions, shows a dialog and makes the list match the
 * chosen items. Entry locations that start with "ID#" are treated as step unique IDs, and any
 * other location is evaluated as an expression.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.IOConfigurationInterface;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;
using DragonNet.HeaderManager;
using static DragonNet.WndPropertyPanel;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    public partial class CloseSessionStepSettingsPane : SeqEditUserControl, ISupportsFindLocation
    {
        /// <summary>
        /// Maps each non-empty SessionLocation string to the positions where it occurs in the
        /// step's SessionList. AddSelectedParameters rebuilds it before the dialog opens, and
        /// ProcessStepGroups and AddVariablesNode read it to pass a disable flag for nodes that are
        /// already in the list.
        /// </summary>
        Dictionary<string, List<int>> mAddedSessions = new();
        /// <summary>
        /// Links the list control to the SessionList array. It is created in Initialize, so
        /// FindLocation, GotoChildControl, RegisterForGotoLocation and ParametersCollection all
        /// need Initialize to have run first.
        /// </summary>
        PropertyArrayPropertyPanelManager _mParametersPanelManager;

        /// <summary>
        /// Each column has a cell binder that is registered with _mParametersPanelManager.AddColumn
        /// and a property specifier the binder is built from. GetPropertySpecifier returns the
        /// specifier for a column id.
        /// </summary>
        IgnoreErrorCellBinder _mIgnoreCellBinder;
        IgnoreErrorPropertySpecifier _mIgnorePropertySpecifier;

        SessionValueExprCellBinder _mVariableCellBinder;
        SessionValueExprPropertySpecifier _mVariablePropertySpecifier;

        SessionNameCellBinder _mNameCellBinder;
        SessionNamePropertySpecifier _mNamePropertySpecifier;

        TextBoxPropertyPanelCellBinder _mDescriptionCellBinder;
        DescriptionPropertySpecifier _mDescriptionPropertySpecifier;

        /// <summary>
        /// Passed to GetButtonInvoker by the button handlers. Each Invoke edits the step's
        /// SessionList array, found through ParametersLookupString.
        /// </summary>
        InsertSelectedParameterMethodSpecifier _mInsertSelectedParameterMethodSpecifier;
        InsertParameterMethodSpecifier _mInsertParameterMethodSpecifier;
        MoveParameterMethodSpecifier _mMoveParameterMethodSpecifier;
        RemoveParameterMethodSpecifier _mRemoveParameterMethodSpecifier;

        /// <summary>
        /// ParametersLookupString names the step's array of entries, and StepPropCloseAll is the
        /// boolean shared by both radio buttons. IgnoreError and SessionLocation are subproperty
        /// names inside each array element. TranslationCategory goes to the base constructor and to
        /// the Translate calls that take a category.
        /// </summary>
        private const string ParametersLookupString = "SessionList";
        private const string StepPropCloseAll = "CloseAll";
        private const string IgnoreErrorLookupString = "IgnoreError";
        private const string SessionLocationLookupString = "SessionLocation";
        private const string TranslationCategory = "CLOSE_SESSION_STEP_TYPE";

        /// <summary>
        /// Columns.Add in Initialize passes these same integer values as its last argument (kName
        /// 0, kDescription 1, kIgnoreError 2, kVariable 3). The casts in RecreateInputWindow calls
        /// also rely on them, so the members must keep their order.
        /// </summary>
        private enum CloseSessionColumnIds
        {
            kName,
            kDescription,
            kIgnoreError,
            kVariable
        }

        /// <summary>
        /// Both radio buttons are bound to the same CloseAll property here. Initialize then gives
        /// each one a CloseOptionsPropertySpecifier that maps the shared boolean to that button's
        /// own checked state.
        /// </summary>
        public CloseSessionStepSettingsPane() : base(TranslationCategory)
        {
            InitializeComponent();
            SetupPropertyControl(mCloseAllRadioButton, StepPropCloseAll, null);
            SetupPropertyControl(mCloseSelectedRadioButton, StepPropCloseAll, null);
        }

        /// <summary>
        /// Used after a session name commit and at the end of Add All. Both variants recompute
        /// button states, because the row count or selection may have changed.
        /// </summary>
        private void InvalidatedAndDelayRefreshStepSettings()
        {
            IOSessionsPropertyPanelCtrl.DelayRefresh();
            UpdateButtonEnableStatus();
        }

        /// <summary>
        /// Refreshes at once, unlike the delayed variant above.
        /// InsertSelectedParameterMethodSpecifier calls it from inside its Invoke.
        /// </summary>
        private void InvalidatedAndRefreshStepSettings()
        {
            IOSessionsPropertyPanelCtrl.Refresh();
            UpdateButtonEnableStatus();
        }

        #region ISupportsFindLocation Members

        /// <summary>
        /// The lookup can match in two ways. If it points at a value of the array, the location is
        /// the list control itself. If the manager can parse it, the location is this pane plus a
        /// descriptor that GotoChildControl later resolves. Any other lookup returns null.
        /// </summary>
        public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            LocationSpec location = null;
            if (_mParametersPanelManager.LookupStringRefersToArrayValue(lookupString, element))
            {
                location = new LocationSpec(IOSessionsPropertyPanelCtrl);
            }
            else if (_mParametersPanelManager.ParseLocationForFind(lookupString, out _))
            {
                location = new LocationSpec(this);
                location.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
            }

            return location;
        }

        /// <summary>
        /// Handles only the PropertyObjectPartDescriptor appended by FindLocation. Any other child
        /// location yields null.
        /// </summary>
        public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            Component childControl = null;
            if (childLocation is PropertyObjectPartDescriptor descriptor)
            {
                childControl = _mParametersPanelManager.GotoProperty(descriptor, ref selectionStart, ref selectionLength);
            }

            return childControl;
        }

        /// <summary>
        /// Registers both the manager and this pane, so goto requests can reach either one.
        /// _mParametersPanelManager must already exist, so this has to come after Initialize.
        /// </summary>
        public override void RegisterForGotoLocation()
        {
            base.RegisterForGotoLocation();
            StepSettingsPanel.RegisterControlForGotoLocation(_mParametersPanelManager);
            StepSettingsPanel.RegisterControlForGotoLocation(this);
        }

        #endregion

        /// <summary>
        /// Builds all runtime state: radio specifiers, button images, method specifiers, the panel
        /// manager, the columns and their binders. RefreshContents, the click handlers and
        /// GetPropertySpecifier all depend on these fields, so none of them can run before this
        /// method.
        /// </summary>
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            AutoScroll = false;
            base.Initialize(stepSettingsPanel);

            // The "selected" button is constructed with false, so it reads as checked while
            // CloseAll is false. The "all" button reads as checked while CloseAll is true.
            mCloseSelectedRadioButton.PropertySpecifier = new CloseOptionsPropertySpecifier(false);
            mCloseAllRadioButton.PropertySpecifier = new CloseOptionsPropertySpecifier(true);

            // Replaces the designer's letter text with an icon, binds the button to the list, and
            // translates its tooltip and command text in TranslationCategory.
            InitializeButton(mAddIOSessionButton, "insert.ico");
            InitializeButton(mRemoveIOSessionButton, "delete.ico");
            InitializeButton(mMoveIOSessionUpButton, "NI_SequenceEditor\\StepSettings\\ni_sort_arrow_up.ico");
            InitializeButton(mMoveIOSessionDownButton, "NI_SequenceEditor\\StepSettings\\ni_sort_arrow_down.ico");
            InitializeButton(mAddAllIOSessionButton, "IOConfigurationSteps\\CloseAllSessions.ico");

            // The two insert specifiers keep a reference to this pane, so they can call
            // CreateNewParameter, GetAddedSessionMap and the refresh helpers.
            _mMoveParameterMethodSpecifier = new MoveParameterMethodSpecifier(ParametersLookupString);
            _mRemoveParameterMethodSpecifier = new RemoveParameterMethodSpecifier(ParametersLookupString);
            _mInsertParameterMethodSpecifier = new InsertParameterMethodSpecifier(ParametersLookupString, this);
            _mInsertSelectedParameterMethodSpecifier = new InsertSelectedParameterMethodSpecifier(ParametersLookupString, this);

            _mParametersPanelManager = new PropertyArrayPropertyPanelManager(IOSessionsPropertyPanelCtrl);

            IOSessionsPropertyPanelCtrl.HeaderImageList = TSImages.ImageList;

            // Columns are added in display order: name, ignore error, variable, description. Each
            // one gets its enum value as the last argument.
            IOSessionsPropertyPanelCtrl.Columns.Add(GetColumnName(CloseSessionColumnIds.kName),
                GetDefaultColumnWidth(CloseSessionColumnIds.kName), true, 0);
            // The ignore-error column has no title text, only an icon taken from TSImages. It
            // passes its 32-pixel default width for both width arguments.
            Column ignoreErrorColumn = new(string.Empty,
                GetDefaultColumnWidth(CloseSessionColumnIds.kIgnoreError),
                GetDefaultColumnWidth(CloseSessionColumnIds.kIgnoreError), true, 2)
            {
                ImageIndex = TSImages.ImageList.Images.IndexOfKey("IOConfigurationSteps\\IgnoreErrors.ico")
            };

            IOSessionsPropertyPanelCtrl.Columns.Add(ignoreErrorColumn);
            IOSessionsPropertyPanelCtrl.Columns.Add(GetColumnName(CloseSessionColumnIds.kVariable),
                GetDefaultColumnWidth(CloseSessionColumnIds.kVariable), true, 3);
            IOSessionsPropertyPanelCtrl.Columns.Add(GetColumnName(CloseSessionColumnIds.kDescription),
                GetDefaultColumnWidth(CloseSessionColumnIds.kDescription), true, 1);

            // Column 0 is the kName column.
            IOSessionsPropertyPanelCtrl.SelectionColumnID = 0;

            // Name cells are always read-only (SessionNameCellBinder.GetReadOnly returns true).
            // Their text comes from SessionNamePropertySpecifier.GetValue, which resolves the
            // stored location to a step name or a session alias.
            _mNamePropertySpecifier = new SessionNamePropertySpecifier(this);
            _mNameCellBinder = new SessionNameCellBinder(
                this,
                _mNamePropertySpecifier,
                Translator.Translate("SELECT_SESSION_NAME"));

            // The name box accepts only PropertyObject results, does not accept an empty value,
            // and runs no error checking.
            EvaluationTypes validTypes = Engine.NewEvaluationTypes(EvaluationTypeConstants.TS_EvaluationType_PropertyObject);

            _mNameCellBinder.ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = validTypes;
            _mNameCellBinder.ExprTextBoxProperties.EvaluationArgs.AllowEmpty = false;
            _mNameCellBinder.ExprTextBoxProperties.EvaluationArgs.ErrorCheck = ErrorCheck.ErrorCheck_None;
            _mNameCellBinder.PropertyPanelControl = IOSessionsPropertyPanelCtrl;

            // The specifier's default is false, while new entries from CreateNewParameter start
            // with IgnoreError set to true.
            _mIgnorePropertySpecifier = new IgnoreErrorPropertySpecifier();
            _mIgnoreCellBinder = new IgnoreErrorCellBinder(
                _mIgnorePropertySpecifier,
                Translator)
            {
                ToolTip = Translator.Translate("IGNORE_ERROR")
            };

            // The variable column edits the raw SessionLocation string. Its ControlCreated handler
            // hooks each new editor so that a commit rebuilds the description cell.
            _mVariablePropertySpecifier = new SessionValueExprPropertySpecifier();
            _mVariableCellBinder = new SessionValueExprCellBinder(
                this,
                _mVariablePropertySpecifier,
                Translator.Translate("SESSION_VARIABLE"));
            _mVariableCellBinder.ControlCreated += _mVariableCellBinder_ControlCreated;

            // The description is computed from SessionLocation by DescriptionPropertySpecifier and
            // is not stored, so the cell is read-only.
            _mDescriptionPropertySpecifier = new DescriptionPropertySpecifier(this);
            _mDescriptionCellBinder = new TextBoxPropertyPanelCellBinder(
                _mDescriptionPropertySpecifier,
                "SESSION_DESCRIPTION")
            {
                TextBoxProperties = { IsLabel = false },
                HighlightNonDefaultValues = false,
                ReadOnly = true
            };

            // The radio command texts are translated here without a category argument, unlike the
            // button texts in InitializeButton.
            mCloseAllRadioButton.CommandDescription = Translator.Translate(mCloseAllRadioButton.CommandDescription);
            mCloseSelectedRadioButton.CommandDescription = Translator.Translate(mCloseSelectedRadioButton.CommandDescription);
 
            // Each AddColumn call links a column id to its binder. RootData and ArrayLookupString
            // are set after the columns, and RefreshContents later reads RootData through
            // ParametersCollection.
            _mParametersPanelManager.AddColumn(CloseSessionColumnIds.kName, _mNameCellBinder);
            _mParametersPanelManager.AddColumn(CloseSessionColumnIds.kIgnoreError, _mIgnoreCellBinder);
            _mParametersPanelManager.AddColumn(CloseSessionColumnIds.kVariable, _mVariableCellBinder);
            _mParametersPanelManager.AddColumn(CloseSessionColumnIds.kDescription, _mDescriptionCellBinder);
            _mParametersPanelManager.RootData = new PropertyArrayRootData(_mParametersPanelManager);
            _mParametersPanelManager.ArrayLookupString = ParametersLookupString;

            // Ties the remove button to the list control as its associated delete button.
            mIOSessionsPropertyPanelControl.DeleteButton = mRemoveIOSessionButton;

            // Button states depend on the selection, so every selection change recomputes them. A
            // committed name triggers a delayed refresh.
            IOSessionsPropertyPanelCtrl.SelectedRowChanged += OnSelectedRowChanged;
            _mNameCellBinder.ControlCreated += SessionNameCellBinder_ControlCreated;

            // Runs last, so on a 32-bit engine it overrides the enabled states set up above.
            DisableFor32Bit();
        }

        /// <summary>
        /// Called each time the variable cell creates its editor, so every new text box gets a
        /// commit handler.
        /// </summary>
        private void _mVariableCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSExprTextBox textBox = (TSExprTextBox)e.Control;
            textBox.CommittedValue += OnVariableExprCommittedValue;
        }

        /// <summary>
        /// The description column is derived from SessionLocation, so after the variable changes
        /// its input window is rebuilt and the list is redrawn to show the new description.
        /// </summary>
        private void OnVariableExprCommittedValue(object sender, EventArgs e)
        {
           IOSessionsPropertyPanelCtrl.RecreateInputWindow((int)CloseSessionColumnIds.kDescription);
           IOSessionsPropertyPanelCtrl.Invalidate();
        }

        /// <summary>
        /// On a 32-bit engine every control is disabled and an error icon with a localized message
        /// is attached to the list. On a 64-bit engine any earlier error is cleared. It is called
        /// at the end of both Initialize and RefreshContents, because UpdateButtonEnableStatus sets
        /// Enabled on the same controls.
        /// </summary>
        private void DisableFor32Bit()
        {
            if (!Engine.Is64Bit)
            {
                mIOSessionsPropertyPanelControl.Enabled = false;
                mAddAllIOSessionButton.Enabled = false;
                mAddIOSessionButton.Enabled = false;
                mRemoveIOSessionButton.Enabled = false;
                mMoveIOSessionUpButton.Enabled = false;
                mMoveIOSessionDownButton.Enabled = false;
                mCloseSelectedRadioButton.Enabled = false;
                mCloseAllRadioButton.Enabled = false;

                mBitVersionErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
                mBitVersionErrorProvider.SetIconAlignment(mIOSessionsPropertyPanelControl, ErrorIconAlignment.TopRight);
                mBitVersionErrorProvider.SetIconPadding(mIOSessionsPropertyPanelControl, 5);
                mBitVersionErrorProvider.SetError(mIOSessionsPropertyPanelControl, IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "NOT_SUPPORTED_IN_32_BIT"));
            }
            else
                mBitVersionErrorProvider.Clear();
        }

        private void OnSelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtonEnableStatus();
        }

        /// <summary>
        /// Turns off automatic variable prefixing in the name expression box. A commit triggers a
        /// delayed refresh so that the name, variable and description cells update together.
        /// </summary>
        private void SessionNameCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            var exprBox = (TSExprTextBox)e.Control;
            exprBox.AutomaticallyPrefixVariables = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE;
            exprBox.CommittedValue += OnSessionSelected;
        }

        private void OnSessionSelected(object sender, EventArgs e)
        {
            InvalidatedAndDelayRefreshStepSettings();
        }

        /// <summary>
        /// Created on first use from the sequence of the edit context at that moment, and then kept
        /// for the life of the pane.
        /// </summary>
        private SessionManager _mCloseSessionManager;
        private SessionManager CloseSessionManager => _mCloseSessionManager ??= new SessionManager(StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence, Engine);

        /// <summary>
        /// The `as` cast yields null if the root data's collection accessor is of another type.
        /// </summary>
        PropertyObjectArrayAccessor ParametersCollection => _mParametersPanelManager.RootData.CollectionAccessor as PropertyObjectArrayAccessor;

        SelectedIndicesCollection SelectedParameterIndexes => mIOSessionsPropertyPanelControl.SelectedRows;
        PropertyPanelControl IOSessionsPropertyPanelCtrl => mIOSessionsPropertyPanelControl;

        /// <summary>
        /// Clamps the index to the last row, then selects it. For example, with 3 rows, index 5
        /// becomes 2 and row 2 is selected. With 0 rows the clamped index is -1, and a negative
        /// index clears the selection instead.
        /// </summary>
        private void SelectParameterRow(int index)
        {
            if (index >= ParametersCollection.Count)
            {
                index = ParametersCollection.Count - 1;
            }

            if ((index >= 0) && (index < ParametersCollection.Count))
            {
                IOSessionsPropertyPanelCtrl.SelectSingleRow(index);
            }
            else
            {
                IOSessionsPropertyPanelCtrl.SelectedRows.Clear();
            }
        }

        private void SelectParameterRows(IList<int> indexesCollection)
        {
            IOSessionsPropertyPanelCtrl.SelectMultipleRows(indexesCollection);
        }

        /// <summary>
        /// The order of steps matters. The context and array are loaded first, so
        /// ParametersCollection.Count is current before the selection is trimmed. After trimming, a
        /// list with rows but no selection gets row 0 selected. For example, a selection of {4} on
        /// a 3-row list is trimmed, leaving none, so row 0 is selected. Button states and the
        /// 32-bit check run last, so they see the final selection.
        /// </summary>
        public override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            PropertyObject context = StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
            IOSessionsPropertyPanelCtrl.Context = context;

            PropertyObjectArrayAccessor parameterArray = StepSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor(ParametersLookupString);
            _mParametersPanelManager.RefreshContents(parameterArray);

            mCloseAllRadioButton.RefreshControlValue();
            mCloseSelectedRadioButton.RefreshControlValue();

            // Make sure no indexes that are greater than the number of parameters remain
            SelectedParameterIndexes.TrimExcessIndices(ParametersCollection.Count);

            if (!SelectedParameterIndexes.IsAnyRowSelected && ParametersCollection.Count > 0)
            {
                SelectedParameterIndexes.Add(0);
            }

            base.RefreshContents(refreshReason);

            UpdateButtonEnableStatus();

            DisableFor32Bit();
        }

        /// <summary>
        /// Every button except Add All needs a single step, an editable step and "close selected"
        /// checked. Remove also needs a selection and not just the lone placeholder row. Up and
        /// Down also need the selection not to touch the first or last row. For example, with 3
        /// rows and row 2 selected, LastSelectedRow equals Count - 1, so Down is disabled and Up is
        /// enabled. The list itself is enabled only while "close selected" is checked.
        /// </summary>
        private void UpdateButtonEnableStatus()
        {
            bool isReadOnly = StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
            bool isAnySelected = IOSessionsPropertyPanelCtrl.SelectedRows.IsAnyRowSelected;
            SelectedIndicesCollection selectedIndices = IOSessionsPropertyPanelCtrl.SelectedRows;
            bool isParameterFirstRow = (selectedIndices.FirstSelectedRow == 0);
            bool isParameterLastRow = (selectedIndices.LastSelectedRow == ParametersCollection.Count - 1);
            bool isMultipleStepSelection = StepSettingsPanel.SelectedSteps.Count > 1;

            // Add All checks the radio state and read-only mode, not multi-step selection.
            // AddSelectedParameters reads only SelectedSteps[0].
            mAddAllIOSessionButton.Enabled = (!isReadOnly) && mCloseSelectedRadioButton.Checked;
            mAddIOSessionButton.Enabled = (!isMultipleStepSelection) && (!isReadOnly) && mCloseSelectedRadioButton.Checked;
            mRemoveIOSessionButton.Enabled = (!isMultipleStepSelection) && (!isReadOnly) && isAnySelected
                && !IsDummyRowTheOnlyRowPresent() && mCloseSelectedRadioButton.Checked;
            mMoveIOSessionUpButton.Enabled = (!isMultipleStepSelection) && (!isReadOnly) && isAnySelected && !isParameterFirstRow && mCloseSelectedRadioButton.Checked;
            mMoveIOSessionDownButton.Enabled = (!isMultipleStepSelection) && (!isReadOnly) && isAnySelected && !isParameterLastRow && mCloseSelectedRadioButton.Checked;
            mIOSessionsPropertyPanelControl.Enabled = mCloseSelectedRadioButton.Checked;
        }

        /// <summary>
        /// A single row whose name cell shows the translated "SELECT_LOGICAL_NAME" text counts as
        /// the placeholder. That text is what SessionNamePropertySpecifier returns when the
        /// location does not resolve. The comparison ignores case, and a null value is passed
        /// through as null.
        /// </summary>
        private bool IsDummyRowTheOnlyRowPresent()
        {
            if (ParametersCollection.Count == 1)
            {
                return MiscUtil.StringEqualsIgnoreCase(
                    ParametersCollection[0].GetPropertyAccessor(
                        GetPropertySpecifier(CloseSessionColumnIds.kName)).Value?.ToString(),
                    Translator.Translate("SELECT_LOGICAL_NAME", TranslationCategory));
            }

            return false;
        }

        /// <summary>
        /// The specifier runs against the StepCollection that owns the array, found through
        /// RootCollection, rather than against the array accessor.
        /// </summary>
        private ModifyingMethodInvoker GetButtonInvoker(IModifyingMethodSpecifier specifier)
        {
            return (ParametersCollection.RootCollection as StepCollection).GetModifyingMethodInvoker(specifier);
        }

        private void AddIOSessionButton_Click(object sender, EventArgs e)
        {
            AddParameter();
        }

        private void RemoveIOSessionButton_Click(object sender, EventArgs e)
        {
            RemoveParameter();
        }

        private void MoveParameterButton_Click(object sender, EventArgs e)
        {
            MoveParameter(sender as PropertyPanelControlEditButton);
        }

        /// <summary>
        /// Sets the Image explicitly and clears the designer's placeholder letters, so only the
        /// icon shows.
        /// </summary>
        private void InitializeButton(PropertyPanelControlEditButton button, string imageName)
        {
            button.Text = string.Empty;
            button.Image = TSImages.ImageList.Images[imageName];
            button.PropertyPanelControl = IOSessionsPropertyPanelCtrl;
            button.ToolTipText = Translator.Translate(button.ToolTipText, TranslationCategory);
            button.CommandDescription = Translator.Translate(button.CommandDescription, TranslationCategory);
        }

        /// <summary>
        /// The new entry always goes at index Count. For example, with 3 rows and row 0 selected,
        /// addIndex is 3. BeforeInvoke receives that index, and after a successful invoke row 3 is
        /// selected. The last selected row is passed as the invoke index, but
        /// InsertParameterMethodSpecifier always appends at the end.
        /// </summary>
        private void AddParameter()
        {
            int addIndex = ParametersCollection.Count;
            int lastSelectedIndex = SelectedParameterIndexes.IsAnyRowSelected ? SelectedParameterIndexes.LastSelectedRow : -1;

            List<int> indexes = new(1) { addIndex };
            mAddIOSessionButton.BeforeInvoke(indexes);

            if (GetButtonInvoker(_mInsertParameterMethodSpecifier).Invoke(
                mAddIOSessionButton,
                lastSelectedIndex))
            {
                _mParametersPanelManager.Refresh();

                SelectParameterRow(addIndex);
            }
        }

        /// <summary>
        /// Picks the row to select after removal: the row just above the first selected one, or row
        /// 0 if that would be negative and rows will remain. For example, with 5 rows and {2,3}
        /// selected, the next row is 1. With 4 rows and {0,1} selected, it is 0. With all 3 of 3
        /// rows selected, it stays -1 and the selection is cleared. The specifier receives the
        /// selected indices in ascending order.
        /// </summary>
        private void RemoveParameter()
        {
            int nextRowIndex = -1;

            if (SelectedParameterIndexes.IsAnyRowSelected)
            {
                nextRowIndex = SelectedParameterIndexes.FirstSelectedRow - 1;
                if (nextRowIndex < 0 && ParametersCollection.Count > SelectedParameterIndexes.Count)
                {
                    nextRowIndex = 0;
                }
            }

            int removeIndex = nextRowIndex;

            List<int> indexes = new(1);
            if (removeIndex >= 0)
            {
                indexes.Add(removeIndex);
            }

            mRemoveIOSessionButton.BeforeInvoke(indexes);

            if (GetButtonInvoker(_mRemoveParameterMethodSpecifier).Invoke(
                mRemoveIOSessionButton,
                SelectedParameterIndexes.CreateOrderedIndexList()))
            {
                // Moves the focus to column 0 of the row that will be selected, before the panel
                // refresh rebuilds the rows.
                IOSessionsPropertyPanelCtrl.GetFocusCell(out int focusRow, out int focusCol);
                focusCol = 0;
                IOSessionsPropertyPanelCtrl.SetFocusCell(nextRowIndex, focusCol);

                _mParametersPanelManager.Refresh();

                SelectParameterRow(nextRowIndex);
            }
        }

        /// <summary>
        /// Each selected index is shifted by one in the chosen direction, and the result is used
        /// both for BeforeInvoke and for the selection afterwards. For example, {1,2} moved up
        /// becomes {0,1}. The enable rules in UpdateButtonEnableStatus keep these targets inside
        /// the list.
        /// </summary>
        private void MoveParameter(PropertyPanelControlEditButton button)
        {
            bool moveDown = button == mMoveIOSessionDownButton;

            List<int> newIndexes = new();
            foreach (int selectedIndex in SelectedParameterIndexes)
            {
                newIndexes.Add(moveDown ? selectedIndex + 1 : selectedIndex - 1);
            }

            button.BeforeInvoke(newIndexes);

            if (GetButtonInvoker(_mMoveParameterMethodSpecifier).Invoke(
                button,
                SelectedParameterIndexes.CreateOrderedIndexList(),
                moveDown))
            {
                // Only invalidates here, while add and remove call
                // _mParametersPanelManager.Refresh.
                IOSessionsPropertyPanelCtrl.Invalidate();

                SelectParameterRows(newIndexes);
            }
        }

        /// <summary>
        /// Builds a new array element of type "NI_SessionToClose" with IgnoreError true and an
        /// empty SessionLocation. An empty location is skipped by GetAddedSessionMap, and a single
        /// empty entry is dropped by InsertSelectedParameterMethodSpecifier.
        /// </summary>
        private PropertyObject CreateNewParameter()
        {
            var param = Engine.NewPropertyObject(
                PropertyValueTypes.PropValType_Container, false, "NI_SessionToClose", 0);
            param.SetValBoolean(IgnoreErrorLookupString, 1, true);
            param.SetValString(SessionLocationLookupString, 1, "");

            return param;
        }

        /// <summary>
        /// Maps a column id to its translation key. An id outside the four cases passes a null key
        /// to Translate.
        /// </summary>
        private string GetColumnName(CloseSessionColumnIds id)
        {
            string summaryColumnName = null;

            switch (id)
            {
                case CloseSessionColumnIds.kName:
                    summaryColumnName = "SESSION_NAME_COLUMN";
                    break;
                case CloseSessionColumnIds.kIgnoreError:
                    summaryColumnName = "IGNORE_ERROR_COLUMN";
                    break;
                case CloseSessionColumnIds.kVariable:
                    summaryColumnName = "SESSION_VARIABLE_COLUMN";
                    break;
                case CloseSessionColumnIds.kDescription:
                    summaryColumnName = "SESSION_DESCRIPTION_COLUMN";
                    break;
            }

            return Translator.Translate(summaryColumnName);
        }

        /// <summary>
        /// Name and variable columns get 170 pixels and ignore error gets 32. The description
        /// column takes the control width minus 520, so the designer width of 605 gives 85.
        /// </summary>
        private int GetDefaultColumnWidth(CloseSessionColumnIds id)
        {
            int defaultColumnWidth = 0;

            switch (id)
            {
                case CloseSessionColumnIds.kName:
                    defaultColumnWidth = 170;
                    break;
                case CloseSessionColumnIds.kIgnoreError:
                    defaultColumnWidth = 32;
                    break;

                case CloseSessionColumnIds.kVariable:
                    defaultColumnWidth = 170;
                    break;

                case CloseSessionColumnIds.kDescription:
                    defaultColumnWidth = IOSessionsPropertyPanelCtrl.Width - 520;
                    break;
            }

            return defaultColumnWidth;
        }

        /// <summary>
        /// Used by IsDummyRowTheOnlyRowPresent to read the name column. It returns null before
        /// Initialize has created the specifiers, or for an unknown id.
        /// </summary>
        private IPropertySpecifier GetPropertySpecifier(CloseSessionColumnIds id)
        {
            switch (id)
            {
                case CloseSessionColumnIds.kName:
                    return _mNamePropertySpecifier;
                case CloseSessionColumnIds.kIgnoreError:
                    return _mIgnorePropertySpecifier;
                case CloseSessionColumnIds.kVariable:
                    return _mVariablePropertySpecifier;
                case CloseSessionColumnIds.kDescription:
                    return _mDescriptionPropertySpecifier;
                default:
                    return null;
            }
        }

        private void mAddAllIOSessionButton_Click(object sender, EventArgs e)
        {
            AddSelectedParameters();
        }

        /// <summary>
        /// Only the first selected step's SessionList seeds mAddedSessions, which GetSessionNodes
        /// then reads to flag entries already present. The dialog is disposed by the using
        /// declaration. On any result other than OK nothing changes. Otherwise the selected data
        /// goes to InsertSelectedParameterMethodSpecifier, and the addIndex row is selected.
        /// </summary>
        private void AddSelectedParameters()
        {
            var propObj = StepSettingsPanel.SelectedSteps[0] as PropertyObject;
            var sessionList = propObj.GetPropertyObject(ParametersLookupString, 0);
            mAddedSessions = GetAddedSessionMap(sessionList);

            using SweepSessionDialog dlg = new(StepSettingsPanel.Engine, GetSessionNodes());
            dlg.LaunchDialog(true);

            if (dlg.DialogResult != DialogResult.OK)
                return;

            int addIndex = ParametersCollection.Count;
            int lastSelectedIndex = SelectedParameterIndexes.IsAnyRowSelected ? SelectedParameterIndexes.LastSelectedRow : -1;

            List<int> indexes = new(1) { addIndex };
            mAddAllIOSessionButton.BeforeInvoke(indexes);

            if (GetButtonInvoker(_mInsertSelectedParameterMethodSpecifier).Invoke(
                            mAddAllIOSessionButton,
                            lastSelectedIndex,
                            dlg.GetSelectedData()))
            {
                _mParametersPanelManager.Refresh();

                SelectParameterRow(addIndex);
            }

            InvalidatedAndDelayRefreshStepSettings();
        }

        /// <summary>
        /// A location that starts with "ID#" is looked up as a step in the current sequence, and
        /// the step's name and description are returned. Any other location is evaluated as an
        /// expression restricted to variables of type "NI_IOSession", with evaluation errors
        /// ignored. A result is wrapped in SessionData to read its alias and description. It
        /// returns false, with both outputs null, if the step is missing or the evaluation yields
        /// nothing.
        /// </summary>
        private bool GetSessionObject(PropertyObject paramObj, string location, out string logicalName, out string description)
        {
            bool status = false;
            logicalName = description = null;

            string val = paramObj.GetValString(location, 0);
            if (IsStep(val))
            {
                Step step =
                    StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence.GetStepByUniqueId(val);

                if (step is not null)
                {
                    logicalName = step.Name;
                    description = step.Description;
                    status = true;
                }
            }
            else
            {
                EvaluationTypes types = Engine.NewEvaluationTypes(EvaluationTypeConstants.TS_EvaluationType_Variable);

                types.NamedTypes = new []{ "NI_IOSession" };

                var sessionNameObject = EvaluateExpressionProperty(paramObj, location, types,
            (int)EvaluationOptions.PreferUninjectedValues, true);

                if (sessionNameObject is not null)
                {
                    SessionData sessionData = new(sessionNameObject, Engine);
                    description = sessionData.Description;
                    logicalName = sessionData.AliasName;
                    status = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Evaluates the text stored at location in the edit context. When expectedTypes is given,
        /// the type is validated after evaluation and any failure is raised with its reason. With
        /// ignoreEvalErrors set, every exception, including a failed type check, turns into a null
        /// result; otherwise it is rethrown unchanged.
        /// </summary>
        private PropertyObject EvaluateExpressionProperty(
            PropertyObject paramObj,
            string location,
            EvaluationTypes expectedTypes = null,
            int evalOptions = 0,
            bool ignoreEvalErrors = false)
        {
            ExpressionWrapper expression = new(Engine) { Text = paramObj.GetValString(location, 0) };
            PropertyObject context = StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
            PropertyObject propValue;
            try
            {
                propValue = expression.Expression.Evaluate(context, evalOptions);

                if (expectedTypes is not null)
                {
                    TSError validateError = expression.Expression.ValidateEvaluationType(expectedTypes,
                        null, context, evalOptions, out string reason, out int wantType, out int validType);
                    if (validateError != TSError.TS_Err_NoError)
                    {
                        throw new Exception(reason);
                    }
                }
            }
            catch (Exception)
            {
                if (ignoreEvalErrors)
                {
                    propValue = null;
                }
                else
                {
                    throw;
                }
            }

            return propValue;
        }

        /// <summary>
        /// A case-sensitive prefix test. A null name throws, so callers check for null first or
        /// pass a string read from the property.
        /// </summary>
        private bool IsStep(string name)
        {
            return name.StartsWith("ID#");
        }

        /// <summary>
        /// Stores the chosen item's location in the new element: a step's unique ID or a session's
        /// value expression. Any other object stores an empty string.
        /// </summary>
        internal static void PopulateParameterInformation(
            object sessionInfo,
            PropertyObject param)
        {
            GetSessionInfo(sessionInfo, out string variable, out _);
            param.SetValString(SessionLocationLookupString, 0, variable);
        }

        /// <summary>
        /// Steps are checked before SessionData. For an object of neither type, the outputs stay at
        /// an empty string and false.
        /// </summary>
        private static void GetSessionInfo(object sessionInfo, out string sessionVariable, out bool isStep)
        {
            sessionVariable = string.Empty;
            isStep = false;

            if (sessionInfo is Step step)
            {
                sessionVariable = step.UniqueStepId;
                isStep = true;
                return;
            }

            if (sessionInfo is SessionData data)
            {
                sessionVariable = data.ValueExpression;
            }
        }

        /// <summary>
        /// Adds a node for each step whose type name is "NI_CreateIOSessionAndApplyIOConfig", keyed
        /// by its unique ID and parented to "Steps". The node is flagged when that ID is already in
        /// mAddedSessions.
        /// </summary>
        private void ProcessStepGroups(Sequence seq, StepGroups stepGroup, List<SweepNodeItem> nodes)
        {
            int numSteps = seq.GetNumSteps(stepGroup);
            for (int index = 0; index < numSteps; index++)
            {
                Step step = seq.GetStep(index, stepGroup);
                var propVal = step.StepType.Name;
                if ("NI_CreateIOSessionAndApplyIOConfig" == propVal)
                {
                    var disable = mAddedSessions.ContainsKey(step.UniqueStepId);
                    nodes.Add(new SweepNodeItem(step.UniqueStepId, "Steps", step.Name, step.UniqueStepId, true, step, disable));
                }
            }
        }

        /// <summary>
        /// Scans the Main, Setup and Cleanup groups in that order. The "Steps" root node is
        /// appended only when at least one step node was added.
        /// </summary>
        private void AddStepsNode(List<SweepNodeItem> nodes, Sequence seq)
        {
            int count = nodes.Count;
            ProcessStepGroups(seq, StepGroups.StepGroup_Main, nodes);
            ProcessStepGroups(seq, StepGroups.StepGroup_Setup, nodes);
            ProcessStepGroups(seq, StepGroups.StepGroup_Cleanup, nodes);
            if (count != nodes.Count)
            {
                nodes.Add(new SweepNodeItem("Steps", "[ROOT]", "Steps", "Steps", false, null, false));
            }
        }

        /// <summary>
        /// Reads each element's SessionLocation by offset. For example, locations ["A", "", "A",
        /// "B"] give {A: [0, 2], B: [3]}, so duplicates keep every index and empty locations are
        /// skipped.
        /// </summary>
        private Dictionary<string, List<int>> GetAddedSessionMap(PropertyObject sessionList)
        {
            var map = new Dictionary<string, List<int>>();

            int count = sessionList.GetNumElements();
            for (int i = 0; i < count; ++i)
            {
                string location = sessionList.GetPropertyObjectByOffset(i, 0).GetValString(SessionLocationLookupString, 0);
                if (!string.IsNullOrEmpty(location))
                {
                    if (!map.ContainsKey(location))
                        map.Add(location, new List<int>());
                    map[location].Add(i);
                }
            }

            return map;
        }

        /// <summary>
        /// Each session becomes a node under its parent name. The HashSet produces one "Variables"
        /// child per distinct parent. The "Variables" root is appended only when any session node
        /// was added. A node is flagged when its value expression is already in mAddedSessions.
        /// </summary>
        private void AddVariablesNode(List<SweepNodeItem> nodes)
        {
            int count = nodes.Count;

            HashSet<string> moduleNames = new(); ;
            foreach (SessionData item in CloseSessionManager.GetSessions(StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence))
            {
                moduleNames.Add(item.ParentName);
                var disable = mAddedSessions.ContainsKey(item.ValueExpression);
                nodes.Add(new SweepNodeItem(item.ID, item.ParentName, item.DisplayName, item.ID, true, item, disable));
            }

            foreach (string moduleName in moduleNames)
            {
                nodes.Add(new SweepNodeItem(moduleName, "Variables", moduleName, moduleName, false, null, false));
            }

            if (count != nodes.Count)
            {
                nodes.Add(new SweepNodeItem("Variables", "[ROOT]", "Variables", "Variables", false, null, false));
            }
        }

        /// <summary>
        /// Returns a flat list in which each node names its parent by key. Step nodes come first,
        /// then variable nodes.
        /// </summary>
        internal List<SweepNodeItem> GetSessionNodes()
        {
            List<SweepNodeItem> nodes = new();
            AddStepsNode(nodes, StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence);
            AddVariablesNode(nodes);
            return nodes;
        }


        /// <summary>
        /// Either radio commit forces a full refresh, which also re-evaluates the enable rules that
        /// depend on "close selected".
        /// </summary>
        private void mCloseRadioButton_CommittedValue(object sender, EventArgs e)
        {
            RefreshContents(StepSettingsPanel.RefreshReasons.Force);
        }

        /// <summary>
        /// Name cells show resolved names only: GetReadOnly always returns true, and the expression
        /// box is given no right-side buttons.
        /// </summary>
        private class SessionNameCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            readonly CloseSessionStepSettingsPane _mParentPanel;

            public SessionNameCellBinder(CloseSessionStepSettingsPane panel, IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                ExprTextBoxProperties.Elements.mRightButtonCount = 0;
                _mParentPanel = panel;
            }

            public override bool GetReadOnly(IPropertySource propertySource)
            {
                return true;
            }
        }

        /// <summary>
        /// Edits the raw SessionLocation text. Enabled and read-only state, and the displayed text,
        /// depend on whether the stored value starts with "ID#".
        /// </summary>
        private class SessionValueExprCellBinder : ExprTextBoxPropertyPanelCellBinder
        {
            readonly CloseSessionStepSettingsPane _mParentPanel;

            public SessionValueExprCellBinder(CloseSessionStepSettingsPane panel, IPropertySpecifier propSpecifier, string commandDescription)
                : base(propSpecifier, commandDescription)
            {
                HighlightNonDefaultValues = false;
                _mParentPanel = panel;
                DroppedData += SessionValueExprCellBinder_DroppedData;
            }

            /// <summary>
            /// A drop changes the location the description is computed from, so the description
            /// input window is rebuilt and the list is redrawn.
            /// </summary>
            private void SessionValueExprCellBinder_DroppedData(object sender, EventArgs e)
            {
                _mParentPanel.IOSessionsPropertyPanelCtrl.RecreateInputWindow((int)CloseSessionColumnIds.kDescription);
                _mParentPanel.IOSessionsPropertyPanelCtrl.Invalidate();
            }

            /// <summary>
            /// Empty values are allowed, syntax and type are checked, and results must be variables
            /// of type "NI_IOSession" or "NI_CreateIOSessionAndApplyIOConfig".
            /// </summary>
            protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
            {
                e.EvaluationArgs.AllowEmpty = true;
                e.EvaluationArgs.ErrorCheck = ErrorCheck.eSyntaxAndTypeErrorCheck;

                e.EvaluationArgs.ValidEvaluationTypes = Panel.Engine.NewEvaluationTypes(EvaluationTypeConstants.TS_EvaluationType_Variable);
                e.EvaluationArgs.ValidEvaluationTypes.NamedTypes =
                    new[] { "NI_IOSession", "NI_CreateIOSessionAndApplyIOConfig" };

                base.OnGetEvaluationArgs(e);
            }

            /// <summary>
            /// A stored step ID is displayed as the translated "ALL_SESSIONS" text. Any other text,
            /// such as an expression, is shown as stored.
            /// </summary>
            protected override string GetText(IPropertySource propertySource, bool getDisplayText)
            {
                string originalValue = base.GetText(propertySource, getDisplayText);

                if (IsValidValue(originalValue))
                {
                    originalValue = _mParentPanel.Translator.Translate("ALL_SESSIONS");
                }

                return originalValue;
            }

            /// <summary>
            /// Returns true when the value is non-null and starts with "ID#".
            /// </summary>
            private bool IsValidValue(string value)
            {
                return (value is not null) && _mParentPanel.IsStep(value);
            }

            /// <summary>
            /// Returns the negation of the string overload, so it is true when the stored value is
            /// not a step ID. GetEnabled and GetReadOnly use it to make step-ID rows disabled and
            /// read-only, while expression rows stay editable.
            /// </summary>
            private bool IsValidValue(IPropertySource propertySource)
            {
                return !IsValidValue(GetPropertyAccessor(propertySource).Value as string);
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return IsValidValue(propertySource);
            }

            public override bool GetReadOnly(IPropertySource propertySource)
            {
                return !IsValidValue(propertySource);
            }
        }

        /// <summary>
        /// Uses the translated "IGNORE_ERROR" text as its command description. Initialize sets the
        /// tooltip separately.
        /// </summary>
        private class IgnoreErrorCellBinder : CheckBoxPropertyPanelCellBinder
        {
            private const string CommandDescriptionTag = "IGNORE_ERROR";

            public IgnoreErrorCellBinder(IgnoreErrorPropertySpecifier specifier, ITranslator translator) : base(specifier, translator.Translate(CommandDescriptionTag))
            {
            }
        }

        #region DescriptionPropertySpecifier

        /// <summary>
        /// Has no stored property of its own. The value is recomputed from SessionLocation on each
        /// read.
        /// </summary>
        private class DescriptionPropertySpecifier : BasicPropertySpecifier
        {
            readonly CloseSessionStepSettingsPane _mParent;

            public DescriptionPropertySpecifier(CloseSessionStepSettingsPane control)
                : base(null, string.Empty, BasicPropertySpecifier.Type.kString, false)
            {
                _mParent = control;
            }

            /// <summary>
            /// Returns the step's or session's description, or an empty string when the location
            /// does not resolve.
            /// </summary>
            public override object GetValue(object root)
            {
                if (_mParent.GetSessionObject(root as PropertyObject, SessionLocationLookupString,
                    out _, out string description))
                {
                    return description;
                }

                return string.Empty;
            }
        }

        #endregion

        #region CloseOptionsPropertySpecifier

        /// <summary>
        /// Lets two radio buttons share the one CloseAll boolean.
        /// </summary>
        private class CloseOptionsPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
        {
            readonly bool mIsCloseAll;

            public CloseOptionsPropertySpecifier(bool isCloseAll)
                : base(StepPropCloseAll)
            {
                mIsCloseAll = isCloseAll;
            }

            /// <summary>
            /// Returns true when CloseAll equals this button's flag. For example, with CloseAll
            /// true the "all" button reads true and the "selected" button reads false.
            /// </summary>
            public object GetValue(object stepObject)
            {
                var propObj = stepObject as PropertyObject;
                return propObj.GetValBoolean(StepPropCloseAll, 0) == mIsCloseAll;
            }

            /// <summary>
            /// Writes only when the button becomes checked. The button being unchecked leaves
            /// CloseAll alone, so only the checked button's flag is stored.
            /// </summary>
            public void SetValue(object stepObject, object newValue)
            {
                bool val = (bool)newValue;
                if (val)
                {
                    var propObj = stepObject as PropertyObject;
                    propObj.SetValBoolean(StepPropCloseAll, 0, mIsCloseAll);
                }
            }

            /// <summary>
            /// Undo and editability defer to the StepPropertySpecifier helpers for the CloseAll
            /// property. GetDefaultValue returns null.
            /// </summary>
            public object GetStateForUndo(object stepObject)
            {
                return GetPropertyObjectValues(stepObject);
            }

            public void RestoreStateForUndo(object stepObject, object stateObject)
            {
                SetPropertyObjectValues(stepObject, stateObject);
            }

            public object GetDefaultValue(object stepObject)
            {
                return null;
            }

            public bool IsEditable(object stepObject)
            {
                return IsPropertyEditable(stepObject);
            }
        }
        #endregion

        /// <summary>
        /// Bound to SessionLocation. GetValue resolves it to a step name or session alias, and
        /// falls back to the translated "SELECT_LOGICAL_NAME" text, which
        /// IsDummyRowTheOnlyRowPresent compares against.
        /// </summary>
        private class SessionNamePropertySpecifier : BasicPropertySpecifier
        {
            private const string DefaultValue = "";
            readonly CloseSessionStepSettingsPane _mParent;

            public SessionNamePropertySpecifier(CloseSessionStepSettingsPane control)
                : base(null, SessionLocationLookupString, BasicPropertySpecifier.Type.kString, false)
            {
                _mParent = control;
            }

            public override object GetDefaultValue(object sweepParameter)
            {
                return DefaultValue;
            }

            public override object GetValue(object root)
            {
                if (_mParent.GetSessionObject(root as PropertyObject, SessionLocationLookupString, out string name,
                    out _))
                {
                    return name;
                }

                return _mParent.Translator.Translate("SELECT_LOGICAL_NAME", TranslationCategory);
            }
        }

        /// <summary>
        /// Reads and writes the SessionLocation string as stored.
        /// </summary>
        private class SessionValueExprPropertySpecifier : IOSessionPropertySpecifier
        {
            public SessionValueExprPropertySpecifier()
            : base(SessionLocationLookupString)
            {
            }
        }

        /// <summary>
        /// The default is false, which differs from the true value CreateNewParameter writes into
        /// new entries.
        /// </summary>
        private class IgnoreErrorPropertySpecifier : BasicPropertySpecifier
        {
            private const bool DefaultValue = false;

            public IgnoreErrorPropertySpecifier()
                : base(null, IgnoreErrorLookupString, BasicPropertySpecifier.Type.kBoolean, true)
            {
            }

            public override object GetDefaultValue(object sweepParameter)
            {
                return DefaultValue;
            }
        }

        #region InsertParameterMethodSpecifier

        /// <summary>
        /// Ignores the index and the extra arguments. Each Invoke appends one new element at offset
        /// GetNumElements, at the end of the array.
        /// </summary>
        private class InsertParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier
        {
            readonly string _mArrayPath;
            readonly CloseSessionStepSettingsPane _mControl;

            public InsertParameterMethodSpecifier(string arrayPath, CloseSessionStepSettingsPane control) 
            {
                _mArrayPath = arrayPath;
                _mControl = control;
            }

            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
            {
                PropertyObject sessionList = stepObject.GetPropertyObject(_mArrayPath, 0);
                int numSessions = sessionList.GetNumElements();
                PropertyObject param = _mControl.CreateNewParameter();
                sessionList.SetPropertyObjectByOffset(numSessions, 1, param);
                return true;
            }
        }
        #endregion

        #region InsertSelectedParameterMethodSpecifier

        private class InsertSelectedParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier
        {
            readonly string _mArrayPath;
            readonly CloseSessionStepSettingsPane _mControl;
            /// <summary>
            /// Separate from the pane's field of the same name and rebuilt from stepObject on every
            /// Invoke. After the loop it holds only the existing entries that the dialog selection
            /// does not include.
            /// </summary>
            Dictionary<string, List<int>> mAddedSessions = new();

            public InsertSelectedParameterMethodSpecifier(string arrayPath, CloseSessionStepSettingsPane control)
            {
                _mArrayPath = arrayPath;
                _mControl = control;
            }

            /// <summary>
            /// Makes the array match the dialog selection, read from arguments[1] as an object
            /// array. For example, existing [A, B] and selection [B, C] give the map {A: [0], B:
            /// [1]}. B is found and removed from the map, C is appended at index 2, and A's index 0
            /// is deleted afterwards, leaving [B, C]. New entries are appended after all existing
            /// ones, so the stored indices stay valid until the deletes run.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
            {
                PropertyObject parametersArray = stepObject.GetPropertyObject(_mArrayPath, 0);

                int count = parametersArray.GetNumElements();
                mAddedSessions = _mControl.GetAddedSessionMap(parametersArray);

                // A single entry with an empty location is a blank placeholder. It is deleted
                // before appending, so the selection fills an empty list.
                if (count == 1)
                {
                    var firstPropObj = parametersArray.GetPropertyObjectByOffset(0, 0);
                    string loc = firstPropObj.GetValString(SessionLocationLookupString, 0);
                    if (string.IsNullOrEmpty(loc))
                    {
                        parametersArray.DeleteElements(0, 1, 0);
                        count = 0;
                    }
                }

                foreach (var sessionInfo in arguments[1] as object[])
                {
                    CloseSessionStepSettingsPane.GetSessionInfo(sessionInfo, out string location, out _);
                    bool add = !mAddedSessions.ContainsKey(location);
                    if (!add)
                        mAddedSessions.Remove(location);

                    if (add)
                    {
                        PropertyObject param = _mControl.CreateNewParameter();
                        parametersArray.SetPropertyObjectByOffset(count, 1, param);
                        count++;
                        CloseSessionStepSettingsPane.PopulateParameterInformation(sessionInfo, param);
                    }
                }

                DeleteSessionsIfAny(parametersArray);
                _mControl.InvalidatedAndRefreshStepSettings();

                return true;
            }

            private void DeleteSessionsIfAny(PropertyObject arrayObject)
            {
                // Each delete shifts the later elements down by one, so every index is reduced by
                // the number of deletes done before it. This is correct only if the indices come
                // in ascending order, so the indices of all map entries are sorted together first.
                int index = 0;
                // For example, leftover indices {A: [3], B: [1]} flatten and sort to 1, 3. Index 1
                // is deleted first, then 3 - 1 = 2.
                foreach (var sess in mAddedSessions.Values.SelectMany(v => v).OrderBy(v => v))
                {
                    arrayObject.DeleteElements(sess - index, 1, 0);
                    index++;
                }
            }
        }

        #endregion

        #region MoveParameterMethodSpecifier

        private class MoveParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier
        {
            readonly string _mArrayPath;

            public MoveParameterMethodSpecifier(string arrayPath)
            {
                _mArrayPath = arrayPath;
            }

            /// <summary>
            /// The indices arrive in ascending order. Moving up walks them from the front, and
            /// moving down walks them from the back, so a moved element never lands on a slot still
            /// waiting to move. For example, {1, 2} moved down in [a, b, c, d] first moves c to
            /// index 3, giving [a, b, d, c], then moves b to index 2, giving [a, d, b, c].
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
            {
                IList<int> indexes = (IList<int>)arguments[0];
                bool moveDown = (bool)arguments[1];

                PropertyObject parametersArray = stepObject.GetPropertyObject(_mArrayPath, 0);

                int indexCount = indexes.Count;
                foreach (int oldIndex in indexes)
                {
                    indexCount--; // if we are multi selecting, this is needed to maintain selection order
                    int destinationIndex = moveDown ? indexes[indexCount] : oldIndex;

                    // The destination index is increased by 1 if we are moving down, because TestStand will delete the object at the source index first.
                    // This will cause all objects after the source index to be move forward by 1. The destination index must be corrected for this!
                    int newIndex = moveDown ? destinationIndex + 1 : destinationIndex - 1;

                    PropertyObject parameterObject = parametersArray.GetPropertyObjectByOffset(destinationIndex, 0);
                    parametersArray.DeleteElements(destinationIndex, 1, 0);
                    parametersArray.SetPropertyObjectByOffset(newIndex, 1, parameterObject);
                }

                return true;
            }
        }
        #endregion

        #region RemoveParameterMethodSpecifier

        private class RemoveParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier
        {
            readonly string _mArrayPath;

            public RemoveParameterMethodSpecifier(string arrayPath)
            {
                _mArrayPath = arrayPath;
            }

            /// <summary>
            /// The indices are ascending, and each one is reduced by the number already removed.
            /// For example, removing {1, 3} from 5 elements deletes 1, then 3 - 1 = 2. The last
            /// remaining element is reset instead of deleted, so removing both rows of [a, b]
            /// deletes a and then clears b.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
            {
                IList<int> indexes = (IList<int>)arguments[0];
                PropertyObject parametersArray = stepObject.GetPropertyObject(_mArrayPath, 0);
                
                for (int i = 0; i < indexes.Count; i++)
                {
                    int destinationIndex = indexes[i];
                    destinationIndex -= i;
                    int count = parametersArray.GetNumElements();

                    // Skips any index that falls outside the array after the shift.
                    if (destinationIndex >= 0 && destinationIndex < count)
                    {
                        // With one element left, it is reset to the same values CreateNewParameter
                        // writes, so the array never becomes empty through this path.
                        if (count == 1)
                        {
                            PropertyObject valuePropObj = parametersArray.GetPropertyObjectByOffset(destinationIndex, 0);
                            valuePropObj.SetValBoolean(IgnoreErrorLookupString, 1, true);
                           valuePropObj.SetValString(SessionLocationLookupString, 1, "");
                        }
                        else
                        {
                            parametersArray.DeleteElements(destinationIndex, 1, 0);
                        }
                    }
                }

                return true;
            }
        }

        #endregion
    }
}
