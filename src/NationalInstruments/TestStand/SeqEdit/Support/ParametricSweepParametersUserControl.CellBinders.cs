/*
 * Defines the cell binders that drive the columns of the parametric sweep parameter grid. The
 * value-expression binder records the expression when its text box gains focus and compares it
 * with the value when focus is lost. If the old expression named a variable that should be
 * removed, it deletes that variable, or waits until the input window leaves edit mode. Its Select
 * Variable button opens a dialog and applies the choice through SetSpecificationExpressionValues,
 * which wraps every step change in one undoable command. The session binder fills a combo box with
 * the sequence's sessions. The level and range binders only add the panel's enabled check. The
 * data type binder shows a context menu of types, rebuilt on each click, and writes the chosen
 * specification back through its property accessor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;
using TSOperation = NationalInstruments.TestStand.Interop.API.Operation;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
    {
        #region Internal Classes

        /// <summary>
        /// Binder for the value expression column. Focus tracking fills mPreviousExpression and
        /// mVariableToDelete. window_EditModeChanged and LostFocus both funnel into DeleteVariable.
        /// </summary>
        internal class ParametricSweepValueExprCellBinder : ParametricSweepExprCellBinder
        {
            /// <summary>
            /// Variable picked for deletion by LostFocus. It is held here while the input window is
            /// still in edit mode and is cleared at the start of DeleteVariable.
            /// </summary>
            private PropertyObject mVariableToDelete = null;
            /// <summary>
            /// Window returned by the last CreateInputWindow call. Its edit mode decides whether a
            /// deletion runs at once or waits, and DeleteVariable resets it to null.
            /// </summary>
            private InputWindow mInputWindow = null;
            /// <summary>
            /// Expression captured on GotFocus. LostFocus reads it and resets it to empty, so each
            /// focus cycle compares against its own starting value.
            /// </summary>
            private string mPreviousExpression = String.Empty;
            /// <summary>
            /// Starts as a resource key. The constructor replaces it with the translated text,
            /// passing "SELECT_VARIABLE" as the second argument.
            /// </summary>
            private readonly string SelectVariableToolTip = "SELECT_VARIABLE_DLG_SELECT_VARIABLE";

            public ParametricSweepValueExprCellBinder(ParametricSweepParametersUserControl panel, ParameterValueExprPropertySpecifer propertySpecifier, string commandDescription)
                : base(
                propertySpecifier, commandDescription, false, false, false, string.Empty, panel)
            {
                // Cells in this column are not highlighted when they differ from their default
                // value.
                HighlightNonDefaultValues = false;
                SelectVariableToolTip = panel.Translator.Translate(SelectVariableToolTip, "SELECT_VARIABLE");
                // Focus handlers are attached to each control as the grid creates it, not once for
                // the binder.
                ControlCreated += new ControlCreatedEventHandler(ParametricSweepValueExprCellBinder_ControlCreated);
            }

            private void ParametricSweepValueExprCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
            {
                // The created control is cast directly to TSExprTextBox, so any other control type
                // for this column throws InvalidCastException.
                TSExprTextBox comboBox = (TSExprTextBox)e.Control;
                // Focus tracking, and with it automatic variable deletion, runs only in the
                // sequence editor. Elsewhere the handlers are never attached.
                if (MiscUtil.IsSequenceEditor())
                {
                    comboBox.GotFocus += ValueExpressionComboxBox_GotFocus;
                    comboBox.LostFocus += ValueExpressionComboxBox_LostFocus;
                }
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                // The window is kept so LostFocus can read its edit mode and the EditModeChanged
                // handler can finish a deferred deletion.
                mInputWindow = base.CreateInputWindow(createStruct, propertySource);
                if (mInputWindow != null)
                    mInputWindow.EditModeChanged += new InputWindow.EditModeChangedEventHandler(window_EditModeChanged);
                return mInputWindow;
            }

            /// <summary>
            /// Completes the deletion that LostFocus deferred, once the window reports
            /// EditMode.False and a variable is still pending.
            /// </summary>
            void window_EditModeChanged(InputWindow sender)
            {
                // Don't perform any variable modifications on undo/redo.
                if (mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo)
                    return;
                if (sender.GetEditMode() == EditMode.False && mVariableToDelete != null)
                {
                    DeleteVariable();
                }
            }

            /// <summary>
            /// Runs after GotFocus has stored the starting expression. It compares that expression
            /// with the parameter's current value and, if they differ, asks the helper whether the
            /// old expression's variable should go. For example, a change from "Locals.A" to
            /// "Locals.B" asks about Locals.A.
            /// </summary>
            private void ValueExpressionComboxBox_LostFocus(object sender, EventArgs e)
            {
                // Don't do anything if undo or redo is executing
                if (mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo)
                    return;
                string previousExpression = mPreviousExpression;
                // The stored value is reset before any early return, so a later focus cycle never
                // compares against a stale expression.
                mPreviousExpression = String.Empty;
                string newExpression = VariableManipulationHelper.GetValueExpression(this.mParentPanel.GetSelectedParameter());
                // The comparison ignores case, so "Locals.a" and "Locals.A" count as unchanged and
                // nothing is deleted.
                if (previousExpression.Equals(newExpression, StringComparison.OrdinalIgnoreCase))
                    return;
                PropertyObject variableToDelete;
                if (IsDeleteVariableRequiredOnSelectedVariableChanged(this.mParentPanel.PropertyPanelControl.Context as SequenceContext, previousExpression, out variableToDelete))
                {
                    mVariableToDelete = variableToDelete;
                    // With no window, or one not in edit mode, the deletion runs now. Otherwise
                    // window_EditModeChanged runs it when editing ends.
                    if (mInputWindow == null || mInputWindow.GetEditMode() == EditMode.False)
                    {
                        DeleteVariable();
                    }
                }
            }

            private void DeleteVariable()
            {
                // Both fields are cleared before the helper call, so an edit-mode event raised
                // during the call finds nothing pending and cannot delete twice.
                var variableToDelete = mVariableToDelete;
                mVariableToDelete = null;
                mInputWindow = null;
                IUndoItem item;
                var helper = new VariableManipulationHelper(this.mParentPanel.PropertyPanelControl.Context as SequenceContext);
                // The undo item is posted and the variables view refreshed only if a variable was
                // pending, the helper reports success and it produced an item. The panel's
                // remove-parameter button is passed on to the helper.
                if (variableToDelete != null &&
                    helper.DeleteVariable(variableToDelete, true, out item, mParentPanel.mRemoveParameterButton) &&
                    item != null)
                {
                    helper.PostUndoItem(item);
                    // The null-conditional skips the refresh when the edit manager has no
                    // FileHolder.
                    mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.FileHolder?.RefreshViews(null, RefreshInfoFlags.VariablesViewOnly);
                }
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                // A cell is editable only when the panel enables this parameter's row and the base
                // binder also allows it. The other binders below use the same pattern.
                return mParentPanel.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }

            private void ValueExpressionComboxBox_GotFocus(object sender, EventArgs e)
            {
                // Don't do anything if undo or redo is executing
                if (mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo)
                    return;
                // Captures the starting expression that ValueExpressionComboxBox_LostFocus later
                // compares against.
                PropertyObject parameter = mParentPanel.GetSelectedParameter();
                this.mPreviousExpression = VariableManipulationHelper.GetValueExpression(parameter);
            }

            /// <summary>
            /// Applies only when the row's parameter has no specification yet. In that case the
            /// parameter strategy picks which step property the expression's data type is mimicked
            /// from; for example, "StartStopNumPoints" uses "StartExpr". "UseExistingValue",
            /// "Stream" and unknown strategies leave PropertyToMimicForDataType as it was. The base
            /// then builds the evaluation arguments.
            /// </summary>
            protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
            {
                string specification;
                PropertyObject parameter;
                SweepLoopUtilities.GetParameterAndType(e.PropertySource, out parameter, out specification);
                // A null parameter, or a non-empty specification, skips the strategy lookup and
                // goes straight to the base.
                if (parameter != null && String.IsNullOrEmpty(specification))
                {
                    string parameterStrategy = parameter.GetValString("ParameterStrategy", PropertyOptions.NoOptions);
                    string mimickedProperty = null;
                    switch (parameterStrategy)
                    {
                        case "Constant":
                            mimickedProperty = "ConstantExpr";
                            break;
                        case "Array":
                            mimickedProperty = "ArrayExpr";
                            break;
                        case "StartStopStep":
                        case "StartStopNumPoints":
                            mimickedProperty = "StartExpr";
                            break;
                        case "UseExistingValue":
                            break;
                        case "Stream":
                            break;
                    }

                    if (mimickedProperty != null)
                        this.PropertyToMimicForDataType = mimickedProperty;
                }
                base.OnGetEvaluationArgs(e);
            }

            /// <summary>
            /// The base handler is not called. A commit force-refreshes the panel's non-Dragon
            /// widgets and invalidates the grid so dependent cells repaint.
            /// </summary>
            protected override void ComittedValueHandler(object sender, EventArgs e)
            {
                mParentPanel.RefreshNonDragonWidgets(StepSettingsPanel.RefreshReasons.Force);
                this.mParentPanel.PropertyPanelControl.Invalidate();
            }

            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                args.ImageList = TSImages.ImageList;
                // The Select Variable button always shows the browse icon. Every other element
                // takes its images from the base binder.
                if (args.ControlID == ElementId.kDgnButtonBase) // Select Variable button
                {
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\BrowseVariable.ico"));
                }
                else
                {
                    base.GetImages(args, propertySource);
                }
            }

            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                if (buttonId == ElementId.kDgnButtonBase) // Select Variable button
                    return mParentPanel.Translator.Translate((SelectVariableToolTip), "SELECT_VARIABLE");
                return base.GetButtonToolTip(buttonId, propertySource);
            }

            protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
            {
                // New values are written only when OpenSelectParameter returns true, meaning the
                // user pressed OK and chose a different expression. The error summary is then
                // refreshed to match.
                if (button.ButtonId == ElementId.kDgnButtonBase) // Select Variable button
                {
                    string dataType, expression;
                    if (OpenSelectParameter(mParentPanel, propertySource, out dataType, out expression))
                    {
                        SetSpecificationExpressionValues(mParentPanel, dataType, expression, SelectVariableToolTip);
                        mParentPanel.RefreshErrorSummary();
                    }
                }
                else
                {
                    // For the check-expression button, the active text box is first given the same
                    // AllowEmpty, ErrorCheck and valid-type settings that this row's evaluation
                    // arguments produce.
                    if (this.IsCheckExprButton(button.ButtonId, propertySource))
                    {
                        // Before displaying the expression helper window we need to set some properties on the text box that are normally
                        // done in EditStart (since they are not made available as expression helper customization properties at this time).
                        var textBox = inputWindow.ActiveControl as TSExprTextBox;
                        // The arguments built from the binder's text-box settings go through
                        // OnGetEvaluationArgs, so the mimicked property for this row's strategy is
                        // applied before values are read back.
                        var args = new GetEvaluationArgsEventArgs(
                            propertySource,
                            new ExpressionEvaluationArgs(this.ExprTextBoxProperties.EvaluationArgs));
                        this.OnGetEvaluationArgs(args);
                        textBox.AllowEmpty = args.EvaluationArgs.AllowEmpty;
                        textBox.ErrorCheck = args.EvaluationArgs.ErrorCheck;
                        textBox.SetValidEvaluationTypes(args.EvaluationArgs.ValidEvaluationTypes);
                    }
                    base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
                }
            }

            /// <summary>
            /// Helper to set "specification", "value", and "value_expression" related step properties. Which specification, value or session to use when updating step settings
            /// is dependent on the specification chosen by the user.
            /// </summary>
            internal static void SetSpecificationExpressionValues(ParametricSweepParametersUserControl parentPanel, string selectedDataType, string selectedExpression, string cmd)
            {
                // The context is cast directly, so it must be a SequenceContext.
                SequenceContext context = (SequenceContext)parentPanel.PropertyPanelControl.Context;
                // The selected data type decides whether the session specifier or the
                // value-expression specifier receives the expression.
                bool isSession = IsSession(selectedDataType);
                PropertyObject parameter = parentPanel.GetSelectedParameter();
                // Get the current specification, which is used to figure out the correct step property to update.
                string currentSpecification = parameter.GetValString("Specification", PropertyOptions.NoOptions);
                // Uses the first selected step's sequence, so at least one step must be selected.
                Sequence sequence = parentPanel.StepSettingsPanel.SelectedSteps[0].Sequence;
                PropertyObject sequencePropObj = sequence.SequenceFile.AsPropertyObject();
                // Snapshot of the sequence before any change. The undo command restores this
                // snapshot as a whole.
                PropertyObject oldStepProperties = PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject);
                // Clone the file globals property object so the undo command can directly set it again instead of messing around with setting individual properties on undo.
                PropertyObject oldFileGlobals = PropertySpecifierBase.ClonePropertyObject(sequencePropObj.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, PropertyOptions.NoOptions));
                // Filled by HandleAutoCreatedVariables through ref parameters. Outside the
                // sequence editor both stay null and are passed to the command as null.
                PropertyObject sequenceAfterEdit = null;
                PropertyObject fileGlobalsAfterEdit = null;

                // Turn off undo stack pushing before making a lot of changes, so we can push a single undo command once all changes are made.
                IUndoControl combineUndoControl = new PropertyPanelCellUndoControl(parentPanel.PropertyPanelControl, parentPanel.PropertyPanelControl.FirstSelectedItem, 5, cmd);
                parentPanel.StepSettingsPanel.SelectedSteps.EditManager.BeginEdit(combineUndoControl);

                if (MiscUtil.IsSequenceEditor())
                {
                    // Handle auto variable update for related fields, this needs 
                    // to be performed before updating any of the other properties since logic to check the type of selected variable is based on the current specification.
                    ParametricSweepSpecificationPropertySpecifier.HandleAutoCreatedVariables(currentSpecification, selectedDataType, selectedExpression, parameter, context, parentPanel, true, ref sequenceAfterEdit, ref fileGlobalsAfterEdit);
                }

                // Update specification and all related fields
                ParametricSweepSpecificationPropertySpecifier.UpdateSpecificationAndRelatedStepProperties(currentSpecification, selectedDataType, parameter, context);

                // Only one of the two column specifiers is written. The as-casts assume the
                // panel's specifiers for these columns are of these exact types.
                if (isSession)
                {
                    var sessionSpec = parentPanel.GetPropertySpecifier(ColumnIds.kValueSession) as ParametricSweepSessionPropertySpecifier;
                    sessionSpec.SetSessionFields(parameter, selectedExpression);
                }
                else
                {
                    var valueSpec = parentPanel.GetPropertySpecifier(ColumnIds.kValueExpression) as ParametricSweepParameterValueExprPropertySpecifer;
                    valueSpec.SetValue(parameter, selectedExpression);
                }

                // Snapshot taken after every edit, so redo can restore the finished state in one
                // step.
                PropertyObject newStepProperties = PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject);

                // The command holds the sequence file object, the sequence's location inside it,
                // and before/after snapshots of both the sequence and the file globals. Undo and
                // redo therefore replace whole objects.
                ExecuteSweepUndoRedoCommand undoItem = new ExecuteSweepUndoRedoCommand(
                    sequencePropObj,
                    sequence.AsPropertyObject().GetLocation(sequencePropObj),
                    oldStepProperties,
                    newStepProperties,
                    oldFileGlobals,
                    fileGlobalsAfterEdit,
                    parentPanel);

                // COM exceptions thrown by the command are caught and shown to the user. The out
                // result is discarded.
                parentPanel.StepSettingsPanel.SelectedSteps.EditManager.ExecuteCommand(undoItem, COMExceptionHandlingOption.CatchAndDisplay, out _);
                // Closes the edit opened by BeginEdit, after the combined command has run.
                parentPanel.StepSettingsPanel.SelectedSteps.EditManager.EndEdit();

                // Forces the panel and the sweep configuration control to reload from the edited
                // data.
                parentPanel.RefreshContents(StepSettingsPanel.RefreshReasons.Force);
                parentPanel.mSweepParameterConfigurationControl.RefreshContents(parentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject);
            }

            /// <summary>
            /// Wraps VariableManipulationHelper.ShouldDeleteVariable for the given context. The out
            /// variable comes from the helper and is only meaningful when the result is true.
            /// </summary>
            internal static bool IsDeleteVariableRequiredOnSelectedVariableChanged(SequenceContext context, string currentExpression, out PropertyObject variableToDelete)
            {
                variableToDelete = null;
                var helper = new VariableManipulationHelper(context);
                return helper.ShouldDeleteVariable(currentExpression, out variableToDelete);
            }

            /// <summary>
            /// Fills the dialog with the row's current value, taken from the session column when
            /// the specification is "Session" and from the value expression otherwise, plus the
            /// parameter name. It returns true only on OK with a different expression, compared
            /// case-sensitively. On Cancel both outputs stay empty. Re-selecting "Locals.A" when
            /// that is already the value fills the outputs but returns false.
            /// </summary>
            internal static bool OpenSelectParameter(ParametricSweepParametersUserControl panel, IPropertySource propertySource, out string selectedDataType, out string selectedExpression)
            {
                selectedDataType = String.Empty;
                selectedExpression = String.Empty;
                Sequence sequence = panel.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence;
                string specification = panel.GetSpecificationValue(propertySource);
                string currentExpression = String.Empty;
                bool expressionChanged = false;
                if (specification == "Session")
                    currentExpression = panel.GetParameterColumnValue(propertySource, ColumnIds.kValueSession);
                else
                    currentExpression = panel.GetParameterColumnValue(propertySource, ColumnIds.kValueExpression);
                string parameterName = panel.GetParameterColumnValue(propertySource, ColumnIds.kName);
                // The using block disposes the dialog after the selected values have been read.
                using (var dialog = new ParametricSweepSelectParameterDialog(panel.Engine, sequence, panel.DataTypeMenuItems, specification, currentExpression, parameterName))
                {
                    dialog.LaunchDialog();
                    if (dialog.DialogResult == DialogResult.OK)
                    {
                        selectedDataType = dialog.GetSelectedDataType();
                        selectedExpression = dialog.GetSelectedExpression();
                        expressionChanged = selectedExpression != currentExpression;
                    }
                }
                return expressionChanged;
            }
        }

        private partial class ParametericSweepSessionCellBinder : VariableComboBoxPropertyPanelCellBinder
        {
            private ParametricSweepParametersUserControl mParentControl = null;
            private readonly string SelectSessionToolTip = "SELECT_VARIABLE_DLG_SELECT_SESSION";
            public ParametericSweepSessionCellBinder(ParametricSweepParametersUserControl parentControl, IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
            {
                mParentControl = parentControl;
                SelectSessionToolTip = parentControl.Translator.Translate(SelectSessionToolTip, "SELECT_VARIABLE");
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return mParentControl.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }

            protected override void InitializeTSControl(Control control, IPropertySource propertySource)
            {
                // The cast happens before base initialization, so a control that is not a
                // TSComboBox fails before anything is set up.
                TSComboBox tsBox = (TSComboBox)control;
                base.InitializeTSControl(control, propertySource);
                // Each commit refreshes the error summary, so session selection errors update at
                // once.
                tsBox.CommittedValue += new EventHandler(SessionComboBox_CommittedValue);
            }

            private void SessionComboBox_CommittedValue(object sender, EventArgs e)
            {
                mParentControl.RefreshErrorSummary();
            }

            public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
            {
                // Elements and items are reset before the base sees the message, so the list
                // always reflects the sessions currently in the sequence.
                Elements = new TIWElementArgs((short)0, (short)1, (short)1);
                ComboBoxProperties.ComboBoxItems = GetComboBoxItems();
                base.MessageItem(ref msg, propertySource);
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                // Applies the same reset as MessageItem before a new input window is built.
                Elements = new TIWElementArgs((short)0, (short)1, (short)1);
                ComboBoxProperties.ComboBoxItems = GetComboBoxItems();
                return base.CreateInputWindow(createStruct, propertySource);
            }

            private IEnumerable GetComboBoxItems()
            {
                // The first entry maps "no selection" to an empty string. Each session shows its
                // ExtendedName and stores its ID as the value.
                List<TSComboBoxItem> enumItems = new List<TSComboBoxItem> { new TSComboBoxItem(mParentControl.Translator.Translate("SELECT_SESSION"), String.Empty) };
                enumItems.AddRange(mParentControl.SweepSessionManager.GetSessions(mParentControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Select(item => new TSComboBoxItem(item.ExtendedName, item.ID)));
                return enumItems;
            }

            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                args.ImageList = TSImages.ImageList;
                // The browse icon is added for every element, with no fallback to base images.
                args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\BrowseVariable.ico"));
            }
        }

        /// <summary>
        /// Text box binder for the level column. It only adds the panel's per-row enabled check.
        /// </summary>
        internal class ParametricSweepLevelCellBinder : TextBoxPropertyPanelCellBinder
        {
            ParametricSweepParametersUserControl mParentPanel = null;

            internal ParametricSweepLevelCellBinder(ParametricSweepParametersUserControl panel, IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mParentPanel = panel;
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return mParentPanel.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }
        }

        /// <summary>
        /// Embellished text box binder for the range column. It likewise adds only the per-row
        /// enabled check.
        /// </summary>
        internal class ParametricSweepRangeCellBinder : EmbellishedTextBoxPropertyPanelCellBinder
        {
            ParametricSweepParametersUserControl mParentPanel = null;

            internal ParametricSweepRangeCellBinder(ParametricSweepParametersUserControl panel, IPropertySpecifier propertySpecifier)
                : base(propertySpecifier)
            {
                mParentPanel = panel;
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return mParentPanel.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }
        }

        internal partial class SweepLoopParameterDataTypeDropDownCellBinder : MultiImageButtonCellBinder
        {
            /// <summary>
            /// Builds the data type context menu from contextMenuItems and attaches the top-level
            /// click handler. The items keyed by the Number and Enumeration display strings must
            /// exist in that list, or attaching the submenu handlers throws NullReferenceException.
            /// </summary>
            public SweepLoopParameterDataTypeDropDownCellBinder(ParametricSweepParametersUserControl parentControl, IPropertySpecifier specifier, ITranslator translator, ArrayList contextMenuItems)
                : base(specifier, translator.Translate(mCommandDescription))
            {
                mParentControl = parentControl;
                mTranslator = translator;
                mSpecifier = specifier;
                mEnumTypes = new List<string>();
                AddItemsInContextMenu(contextMenuItems.ToArray());
                mParameterDataTypeContextMenuStrip = GetContextMenu();
                mParameterDataTypeContextMenuStrip.ItemClicked += MParameterDataTypeContextMenuStrip_ItemClicked;

                // Add click handlers to the popups that open for the Enums and Numbers submenus respectively
                ToolStripMenuItem enumMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.NumberDataType];
                ToolStripMenuItem numberMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.EnumDataType];
                // Clicks in both submenus go to DropDownItemClicked.
                numberMenuItem.DropDownItemClicked += DropDownItemClicked;
                enumMenuItem.DropDownItemClicked += DropDownItemClicked;
            }

            public override bool GetEnabled(IPropertySource propertySource)
            {
                return mParentControl.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }

            /// <summary>
            /// Handles a submenu click. It writes the specification for the clicked item, clears
            /// the Number checks, then either checks the numeric item and copies its icon to the
            /// Number entry or restores the default "num.ico" for an enumeration pick.
            /// </summary>
            private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
            {
                ToolStripMenuItem clickedItem = (ToolStripMenuItem)e.ClickedItem;
                // The item's Name is used, not its Text. For enum entries the Name is "<type>
                // (Enumeration)", as set in EnableEnumItemIfRequired.
                string itemName = e.ClickedItem.Name;
                UpdateSpecificationProperty(itemName);
                UncheckAllItemsFromNumberSubMenu();
                if (IsSelectedItemFromNumberSubMenu(clickedItem))
                {
                    CheckSelectedItemFromNumberSubMenu(clickedItem);
                }
                else
                {
                    const string numbericonpath = "num.ico";
                    SetIconOfNumberMenuItem(numbericonpath);
                }
            }

            private void MParameterDataTypeContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
            {
                string selectedItem = e.ClickedItem.Name;
                // The Enumeration and Number parents only open submenus, so clicks on them change
                // nothing. Any other top-level item writes its specification and resets the Number
                // icon and checks.
                if (!selectedItem.Equals(ParameterDataTypesDisplayStrings.EnumDataType))
                {
                    if (!selectedItem.Equals(ParameterDataTypesDisplayStrings.NumberDataType))
                    {
                        UpdateSpecificationProperty(selectedItem);
                        const string numbericonpath = "num.ico";
                        SetIconOfNumberMenuItem(numbericonpath);
                        UncheckAllItemsFromNumberSubMenu();
                    }
                }
            }

            /// <summary>
            /// Maps a type name to an icon key. Any name containing "Enumeration", such as "Color
            /// (Enumeration)", gets "ni_enum.ico". Only the three 64-bit numeric names set the
            /// flag; for example, "64-bit signed integer" gives "ni_int64.ico" with the flag true.
            /// Unknown names fall back to the empty-specification error icon.
            /// </summary>
            private string GetSelectedTypeIcon(string selectedItem, out bool isSelectedTypeNumeric)
            {
                isSelectedTypeNumeric = false;
                if (selectedItem.Contains("Enumeration"))
                    return "ni_enum.ico";
                switch (selectedItem)
                {
                    case "64-bit floating point":
                        isSelectedTypeNumeric = true;
                        return "num.ico";
                    case "64-bit signed integer":
                        isSelectedTypeNumeric = true;
                        return "ni_int64.ico";
                    case "64-bit unsigned integer":
                        isSelectedTypeNumeric = true;
                        return "ni_uint64.ico";
                    case "String":
                        return "str.ico";
                    case "Boolean":
                        return "bool.ico";
                    case "Session":
                        return @"NI_SequenceEditor\StepSettings\IOSessionType.ico";
                    case "Path":
                        return "ni_ref.ico";
                }
                return @"NI_SequenceEditor\StepSettings\EmptySpecificationError.ico";
            }

            private void UpdateSpecificationProperty(string selectedItem)
            {
                // Cleared first so that only a message raised by this update is shown afterwards.
                mParentControl.ChangeVariableTypeMessage = null;
                selectedItem = ParametricSweepParametersUserControl.GetSpecificationFromDisplayName(selectedItem);
                // mPropertySource and mRowData are the ones stored by the last OnButtonClick, so
                // this runs only after that click opened the menu.
                IUndoControl undoControl = new PropertyPanelCellUndoControl(this.PropertyPanelControl, mRowData, 3, mTranslator.Translate(mCommandDescription));
                mPropertySource.GetPropertyAccessor(mSpecifier).SetValue(selectedItem, undoControl);
                // The input window is recreated and the grid invalidated so the cell shows the new
                // type right away.
                this.PropertyPanelControl.RecreateInputWindow(5);
                this.PropertyPanelControl.Invalidate();
                mParentControl.mSweepParameterConfigurationControl.RefreshContents(this.PropertyPanelControl.Context);
                mParentControl.RefreshErrorSummary();
                // The message is shown above the context menu, using the type the panel recorded
                // with it.
                if (mParentControl.ChangeVariableTypeMessage != null)
                {
                    ParametricSweepParametersUserControl.ShowInfoMessage(mParentControl.ChangeVariableTypeMessage, mParameterDataTypeContextMenuStrip, mParentControl.ChangeVariableTypeMessageType, Placement.AboveTopLeft);
                }
            }

            /// <summary>
            /// Checks the given submenu item and copies its type icon onto the Number entry. The
            /// item must not be null.
            /// </summary>
            private void CheckSelectedItemFromNumberSubMenu(ToolStripMenuItem selectedItem)
            {
                selectedItem.Checked = true;
                string iconPath;
                bool isNumericType;
                iconPath = GetSelectedTypeIcon(selectedItem.Name, out isNumericType);
                SetIconOfNumberMenuItem(iconPath);
            }

            private void UncheckAllItemsFromNumberSubMenu()
            {
                ToolStripMenuItem numberMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.NumberDataType];
                // The foreach casts every entry to ToolStripMenuItem, so the Number submenu must
                // hold only menu items.
                foreach (ToolStripMenuItem currentToolStripItem in numberMenuItem.DropDownItems)
                {
                    currentToolStripItem.Checked = false;
                }
            }

            private void SetIconOfNumberMenuItem(string iconToSet)
            {
                ToolStripMenuItem numberMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.NumberDataType];
                // The Number entry's image is looked up by key in the shared TSImages list.
                numberMenuItem.Image = TSImages.ImageList.Images[iconToSet];
            }

            private bool IsSelectedItemFromNumberSubMenu(ToolStripMenuItem selectedItem)
            {
                // True when the item's parent is the Number entry, compared by the parent's Text.
                // Enum entries have the Enumeration entry as parent and give false.
                ToolStripMenuItem numberMenuItem = (ToolStripMenuItem)selectedItem.OwnerItem;
                return numberMenuItem.Text.Equals(ParameterDataTypesDisplayStrings.NumberDataType);
            }
            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                // The button tooltip is always the command description, whatever button is
                // hovered.
                return CommandDescription;
            }

            protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
            {
                // Shown at the cursor: the display string of the current specification, or empty
                // when the value cannot be read.
                showAtCursor = true;

                string compositeTypePath;
                if (propertySource.GetPropertyAccessor(mSpecifier).TryGetValue(out compositeTypePath))
                    return GetDisplayString(compositeTypePath);
                return String.Empty;
            }

            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                // Defaults to "num.ico" when the specification cannot be read. The image element
                // shows the type icon and every other element shows the down chevron.
                string name = "num.ico";
                string datatype = null;
                if (propertySource.GetPropertyAccessor(mSpecifier).TryGetValue(out datatype))
                {
                    bool isSelectedTypeNumeric = false;
                    name = GetSelectedTypeIcon(datatype, out isSelectedTypeNumeric);
                }
                int typeIconIndex = TSImages.ImageList.Images.IndexOfKey(name);
                int downArrowIndex = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\DownChevron.ico");
                args.ImageList = TSImages.ImageList;
                if (args.ctlId == ElementId.kDgnImageBase)
                    args.ImageIndices.Add(typeIconIndex);
                else
                    args.ImageIndices.Add(downArrowIndex);
            }

            /// <summary>
            /// Maps a numeric specification to its Number submenu entry. Any non-numeric
            /// specification returns null. The initial floating-point name is overwritten in every
            /// matched case.
            /// </summary>
            private ToolStripMenuItem GetNumberSubMenuItemFromSpecification(string currentSpecification)
            {
                ToolStripMenuItem numberMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.NumberDataType];
                string subMenuItemName = ParameterDataTypesDisplayStrings.FloatingPointDataType;
                switch (currentSpecification)
                {
                    case "64-bit floating point":
                        subMenuItemName = ParameterDataTypesDisplayStrings.FloatingPointDataType;
                        break;
                    case "64-bit signed integer":
                        subMenuItemName = ParameterDataTypesDisplayStrings.SignedIntegerDataType;
                        break;
                    case "64-bit unsigned integer":
                        subMenuItemName = ParameterDataTypesDisplayStrings.UnsignedIntegerDataType;
                        break;
                    default:
                        return null;
                }
                return (ToolStripMenuItem)numberMenuItem.DropDownItems[subMenuItemName];
            }

            /// <summary>
            /// Syncs the menu with the stored value before it is shown. All checks are cleared, and
            /// a numeric value checks its matching entry and sets its icon on the Number entry. A
            /// non-numeric value resets the icon. An unreadable value leaves the icon as it was.
            /// </summary>
            private void UpdateNumberMenuItemIfRequired(IPropertySource propertySource)
            {
                UncheckAllItemsFromNumberSubMenu();
                string parameterSpecification;
                if (propertySource.GetPropertyAccessor(mSpecifier).TryGetValue(out parameterSpecification))
                {
                    string iconPath;
                    bool isNumericDataType;
                    iconPath = GetSelectedTypeIcon(parameterSpecification, out isNumericDataType);
                    if (isNumericDataType)
                    {
                        SetIconOfNumberMenuItem(iconPath);
                        var selectedItem = GetNumberSubMenuItemFromSpecification(parameterSpecification);
                        CheckSelectedItemFromNumberSubMenu(selectedItem);
                    }
                    else
                    {
                        string numbericonpath = "num.ico";
                        SetIconOfNumberMenuItem(numbericonpath);
                    }
                }
            }
            protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
            {
                // Stored for UpdateSpecificationProperty, which runs later from the menu's click
                // handlers.
                mPropertySource = propertySource;
                mRowData = rowData;
                // The enum list, the session item state and the number checks are all refreshed
                // before Show, so the menu reflects the current file and row.
                EnableEnumItemIfRequired();
                EnableIOSessionItemIfRequired();
                UpdateNumberMenuItemIfRequired(propertySource);
                // The menu opens at the mouse position, relative to the grid's active control.
                this.mParameterDataTypeContextMenuStrip.Show(this.PropertyPanelControl.ActiveControl, mousePosition);
            }

            private void EnableIOSessionItemIfRequired()
            {
                // Sessions are counted in the edit context's sequence each time the menu opens.
                int sessionCount = mParentControl.SweepSessionManager.GetSessions(mParentControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Count;
                bool isSessionTypePresent = sessionCount > 0;
                ToolStripMenuItem sessionItem = ((ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.IOSessionDataType]);
                // Having no sessions is checked first, so a 32-bit process with no sessions shows
                // the "not present" tooltip. Only a 64-bit process with at least one session
                // enables the item.
                if (!isSessionTypePresent)
                {
                    sessionItem.Enabled = false;
                    sessionItem.ToolTipText = mTranslator.Translate("SESSION_NOT_PRESENT");
                }
                else if (!Environment.Is64BitProcess)
                {
                    sessionItem.Enabled = false;
                    sessionItem.ToolTipText = mTranslator.Translate("SESSION_NOT_SUPPORTED_IN_32_BIT");
                }
                else
                {
                    sessionItem.Enabled = true;
                    sessionItem.ToolTipText = String.Empty;
                }
            }

            private void EnableEnumItemIfRequired()
            {
                // The submenu is rebuilt from scratch each time, so enum types added or removed
                // since the last click are picked up.
                GetAllEnumTypes();
                ToolStripMenuItem enumMenuItem = (ToolStripMenuItem)mParameterDataTypeContextMenuStrip.Items[ParameterDataTypesDisplayStrings.EnumDataType];
                enumMenuItem.DropDownItems.Clear();
                var dropDownMenu = (ToolStripDropDownMenu)enumMenuItem.DropDown;
                int enumCount = mEnumTypes.Count;
                // With at least one enum, each type becomes an entry with Text set to the type
                // name and Name set to "<type> (Enumeration)"; an enum "Color" gives Text "Color"
                // and Name "Color (Enumeration)". With none, the item is disabled and given a
                // translated tooltip.
                if (enumCount > 0)
                {
                    enumMenuItem.Enabled = true;
                    enumMenuItem.ToolTipText = string.Empty;
                    // The image margin is hidden because the enum entries carry no images.
                    dropDownMenu.ShowImageMargin = false;
                    //Adding data to menu item
                    foreach (string enumType in mEnumTypes)
                    {
                        string enumDataTypeName = enumType + " (Enumeration)";
                        var toolStripItem = new ToolStripMenuItem(enumType, null, null, enumDataTypeName);
                        enumMenuItem.DropDownItems.Add(toolStripItem);
                    }
                }
                else
                {
                    enumMenuItem.Enabled = false;
                    enumMenuItem.ToolTipText = mTranslator.Translate("ENUM_NOT_PRESENT");
                }
            }

            /// <summary>
            /// Collects the names of Enum types from every type palette file, in palette order, and
            /// then from the current sequence file. Hidden types are skipped, and a name already
            /// collected is not added again. mEnumTypes is cleared first, so the list holds only
            /// the current result.
            /// </summary>
            private void GetAllEnumTypes()
            {
                mEnumTypes.Clear();
                PropertyObjectFile[] typeFiles = mParentControl.Engine.GetTypePaletteFileList();
                TypeUsageList sequenceFileTypeUseageList = mParentControl.CtrlSequenceContext.SequenceFile.AsPropertyObjectFile().TypeUsageList;
                foreach (PropertyObjectFile typeFile in typeFiles)
                {
                    TypeUsageList currentTypeFileTypeUsageList = typeFile.TypeUsageList;
                    for (int i = 0; i < currentTypeFileTypeUsageList.NumTypes; i++)
                    {
                        PropertyObject type = currentTypeFileTypeUsageList.GetTypeDefinition(i);
                        // The Contains check is a case-sensitive match by name, so a type defined
                        // in several files is listed once, at its first occurrence.
                        if (type.Type.ClassName == "Enum" && !mEnumTypes.Contains(type.Name) && !SweepLoopUtilities.IsElementHidden(type, mParentControl.Engine))
                        {
                            mEnumTypes.Add(type.Name);
                        }

                    }
                }
                for (int i = 0; i < sequenceFileTypeUseageList.NumTypes; i++)
                {
                    PropertyObject type = sequenceFileTypeUseageList.GetTypeDefinition(i);
                    // Types known only to the sequence file come after all palette types, under
                    // the same Enum, duplicate and hidden checks.
                    if (type.Type.ClassName == "Enum" && !mEnumTypes.Contains(type.Name) && !SweepLoopUtilities.IsElementHidden(type, mParentControl.Engine))
                    {
                        mEnumTypes.Add(type.Name);
                    }

                }
            }
        }



        #endregion
    }
}
