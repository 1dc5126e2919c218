using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;
using static NationalInstruments.TestStand.SeqEdit.Support.ParameterHandler;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    ///  Class was created to override method that were specific to new sweep step types in 2012.</summary>
    public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
    {
        /// <summary>
        /// Overidden to add custom post build actions onto IO sessions.
        /// </summary>
        private partial class ParametericSweepSessionCellBinder : VariableComboBoxPropertyPanelCellBinder
        {
            /// <summary>
            /// User clicks on the session popup button.
            /// Click event is overridden so as to display the select session dialog.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
            {
                // Only the base button opens the select-variable dialog; every other button keeps
                // the base binder's handling.
                if (button.ButtonId == ElementId.kDgnButtonBase)
                {
                    string dataType;
                    string variableExpression;
                    // Nothing is written and the error summary is not refreshed when the dialog is
                    // cancelled, because OpenSelectParameter then returns false.
                    if (ParametricSweepValueExprCellBinder.OpenSelectParameter(mParentControl, propertySource, out dataType, out variableExpression))
                    {
                        ParametricSweepValueExprCellBinder.SetSpecificationExpressionValues(mParentControl, dataType, variableExpression, SelectSessionToolTip);
                        // The summary is refreshed after the values are written so that it
                        // reflects the newly chosen session.
                        mParentControl.RefreshErrorSummary();
                    }
                }
                else
                {
                    base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
                }
            }

            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                // Every button gets the same select-variable tooltip, whatever buttonId is passed
                // in.
                return mParentControl.Translator.Translate(SelectSessionToolTip, "SELECT_VARIABLE");
            }
        }

        /// <summary>
        /// This class is the property specifier for the ValueExpr sub-property of the ParameterSpecificationCellBinder.
        /// This overrides the ValueExprPropreSpecifer providing the calling parent for the SweepParameterControl that
        /// is required to update the parameters.
        /// </summary>
        private class ParametricSweepParameterValueExprPropertySpecifer : ParameterValueExprPropertySpecifer
        {
            ParametricSweepParametersUserControl mParentPanel;

            public ParametricSweepParameterValueExprPropertySpecifer(ParametricSweepParametersUserControl panel) : base(panel)
            {
                mParentPanel = panel;
            }

            public override void SetValue(object sweepParameter, object newValue)
            {
                ((PropertyObject)sweepParameter).SetValString("ExpressionSettings.ValueExpr", 0, (String)newValue);
                // The value expression can change how many values the parameter yields, so
                // cardinality errors are recomputed right after every write.
                mParentPanel.UpdateCardinalityErrors();
            }
        }

        private class ParametricSweepSettingsPropertySpecifier : ReadOnlyPropertySpecifier
        {
            public ParametricSweepSettingsPropertySpecifier(ParametricSweepParametersUserControl control) : base(control)
            {
            }

            /// <summary>
            /// Creates a Settings string based on User inputs.
            /// Example Settings String : Array[3]{1-3}, Start-Stop [4], etc.
            /// </summary>
            /// <param name="parameter">Parameter value that contains the user inputs.</param>
            /// <param name="values">Values based on the UI inputs.</param>
            private String BuildSettingsSentence(PropertyObject parameter, List<string> values, ulong count, bool isInfinite)
            {
                // The capacity of 80 is only a starting size; longer sentences grow the builder as
                // needed.
                StringBuilder settings = new StringBuilder(80);
                String settingType = parameter.GetValString("ParameterStrategy", 0);

                // Stream and UseExistingValue strategies show a fixed translated phrase instead of
                // a count and range, because their values are not known while editing.
                if (settingType == Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.Stream))
                {
                    settings.Append(Translator.Translate("STREAM_PREVIEW_STRING"));
                }
                else if (settingType == Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.UseExistingValue))
                {
                    settings.Append(Translator.Translate("CAPTUREVALUE_PREVIEW_STRING"));
                }
                else if (values.Count > 0)
                {
                    // The count is shown in brackets, for example "[3]", or "[INF]" when the
                    // strategy never ends.
                    settings.Append("[");
                    settings.Append(isInfinite ? "INF" : count.ToString());
                    settings.Append("]");
                    // An infinite strategy shows no range, since it has no meaningful last value.
                    if (!isInfinite)
                    {
                        settings.Append(" {");
                        // For values 1, 2, 3 this yields "[3] {1 - 3}"; a single value 5 yields
                        // "[1] {5}" with no dash.
                        settings.Append(SweepLoopUtilities.GetFormattedValue(parameter, values.First()));
                        if (values.Count > 1)
                        {
                            settings.Append(" - ");
                            settings.Append(SweepLoopUtilities.GetFormattedValue(parameter, values.Last()));
                        }
                        settings.Append("}");
                    }
                }
                return settings.ToString();
            }

            public override object GetValue(object sweepParameter)
            {
                PropertyObject parameter = sweepParameter as PropertyObject;
                SequenceContext context = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
                string settingsString = string.Empty;
                string errorMessage;
                // A delegate is passed rather than the manager itself, so the manager is read only
                // if the utility asks for it.
                Func<SessionManager> getSweepSessionManager = new Func<SessionManager>(() => { return mControl.SweepSessionManager; });
                bool isStrategyInfinite, streamWithInvalidElementType, showSettingsAsInformational;
                ulong count;
                // Cardinality errors and warnings from the shared error handler feed the
                // computation, so the preview stays consistent with the error summary.
                List<String> values = SweepLoopUtilities.GetStrategyValues(parameter, context, getSweepSessionManager, ((ParametricSweepParametersUserControl)mControl).ErrorHandler.CardinalityErrorsAndWarnings, true, true, out isStrategyInfinite, out streamWithInvalidElementType, out showSettingsAsInformational, out count, out errorMessage);
                // A non-empty error message covers both a stream with an invalid element type and
                // a missing stream.
                bool isStreamWithInvalidElementTypeOrNoExistingStream = !string.IsNullOrEmpty(errorMessage);
                string preferences = parameter.GetValString("ParameterStrategy", 0);
                bool isUseExistingValue = string.Equals(preferences, "UseExistingValue", StringComparison.Ordinal);

                // The sentence is built when there is no error, or when the error is only an
                // invalid stream element type. In that case the error text is appended after it.
                // The non-short-circuit "|" evaluates both operands, and the result is the same as
                // with "||".
                if (!isStreamWithInvalidElementTypeOrNoExistingStream | streamWithInvalidElementType)
                {
                    // The trailing space separates the sentence from any error message appended
                    // next.
                    settingsString = BuildSettingsSentence(parameter, values, count, isStrategyInfinite) + " ";
                }

                if (isStreamWithInvalidElementTypeOrNoExistingStream)
                {
                    settingsString += errorMessage;
                }

                // The multiple-level check runs only when no other error was found, so an earlier
                // error message is never replaced by this one.
                if (!isStreamWithInvalidElementTypeOrNoExistingStream)
                {
                    //Stream will not move correctly if they are multiple levels in a running loop. Its difficult to move across multiple 
                    //levels of step in a running state unless each level round robins. This will be a lot of effort and seems a very uncommon case. 
                    if (string.Equals(preferences, "Stream", StringComparison.Ordinal) && ((ParametricSweepParametersUserControl)mControl).MoveManager.ParametersAtMultipleLevel)
                    {
                        // This replaces the whole string and marks it as an error, because a
                        // stream cannot advance correctly across several running loop levels.
                        isStreamWithInvalidElementTypeOrNoExistingStream = true;
                        settingsString = Translator.Translate("STREAM_ERROR_WHEN_MULTIPLE_LEVEL_EXISTS");
                    }
                }

                // The error flag is suppressed when the message is informational, so that
                // informational text is not styled as an error.
                return new EmbellishedTextBoxPropertyPanelCellBinder.SettingsValue(
                        settingsString,
                        !showSettingsAsInformational && isStreamWithInvalidElementTypeOrNoExistingStream, showSettingsAsInformational, isUseExistingValue);
            }
        }

        private class ParametricSweepSessionPropertySpecifier : ParameterSessionPropertySpecifier
        {
            private SweepParametersControl mParentPanel;

            public ParametricSweepSessionPropertySpecifier(SweepParametersControl panel) : base(panel)
            {
                mParentPanel = panel;
            }

            /// <summary>
            /// The session variable is always stored, even when no matching session is found;
            /// attribute, channel and strategy are only updated for a known session.
            /// </summary>
            internal override void SetSessionFields(PropertyObject paramObj, String paramValue)
            {
                paramObj.SetValString("SessionSettings.SessionVariable", 0, paramValue);
                SessionData foundSession = mParentPanel.SweepSessionManager.GetSessions(mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Find(item => item.ID == paramValue);

                if (foundSession != null)
                {
                    // The first sweepable attribute becomes the default. Index 0 is stored
                    // alongside it so that the display name and the index point to the same entry.
                    List<SweepAttributeData> sweepables = mParentPanel.SweepSessionManager.GetSweepableAttributes(foundSession.ID);

                    if (sweepables.Count > 0)
                    {
                        SweepAttributeData firstSweepable = sweepables[0];

                        paramObj.SetValString("SessionSettings.Attribute", 0, firstSweepable.DisplayName);
                        paramObj.SetValNumber("SessionSettings.AttributeIndex", 0, 0);
                        // The channel is left unchanged when the first attribute exposes no
                        // channel names.
                        if (firstSweepable.ChannelNames.Count > 0)
                        {
                            paramObj.SetValString("SessionSettings.Channel", 0, firstSweepable.ChannelNames[0]);
                        }

                        // Start/stop strategies need numeric values, so a non-numeric attribute
                        // forces the Array strategy. Other strategies are kept.
                        if (firstSweepable.IsNumericDataType == false)
                        {
                            //The strategy currently chosen is not applicable, so we will have to change it to a supported one
                            string strategyValue = paramObj.GetValString("ParameterStrategy", 0);
                            if (strategyValue == Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.StartStopNumPoints) ||
                                strategyValue == Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.StartStopStep))
                            {
                                paramObj.SetValString("ParameterStrategy", 0, Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.Array));
                            }
                        }
                    }
                }
                // Step settings are invalidated and the appearance refreshed on every call,
                // including when no session matched.
                mParentPanel.SweepParameterConfigurationControl.InvalidatedAndRefreshStepSettings(true);
                mParentPanel.SweepParameterConfigurationControl.RefreshAppearance();
            }
        }

        /// <summary>
        /// The PropertySpecifier of the Specification property of the ParameterCellBinder. The specifier is in the ParameterHandler.cs
        /// </summary>
        internal class ParametricSweepSpecificationPropertySpecifier : ParameterSpecificationSpecifier
        {
            private ParametricSweepParametersUserControl mParametersControl;

            internal ParametricSweepSpecificationPropertySpecifier(ParametricSweepParametersUserControl control) : base(control.SweepParameterConfigurationControl)
            {
                mParametersControl = control;
            }

            private StepSettingsPanel StepSettingsPanel
            {
                get
                {
                    return mParametersControl.StepSettingsPanel;
                }
            }

            public override object GetStateForUndo(Object parameter)
            {
                // Cloning the whole parameter can be slow, so a wait cursor is shown while it
                // runs.
                using (new AutoWaitCursor())
                {
                    // The undo state is a full clone, so restoring it replaces every sub-property,
                    // not only Specification.
                    return PropertySpecifierBase.ClonePropertyObject((PropertyObject)parameter);
                }
            }

            public override void RestoreStateForUndo(Object parameter, object stateObject)
            {
                using (new AutoWaitCursor())
                {
                    PropertySpecifierBase.ReplacePropertyObject((PropertyObject)parameter, (PropertyObject)stateObject);
                }
            }

            /// <summary>
            /// A specification change can add, delete or retype variables and rewrite strategy and
            /// array values. It is therefore reported as a structural change.
            /// </summary>
            public override bool ChangesStructure
            {
                get
                {
                    return true;
                }
            }

            public override void SetValue(object root, object newValue)
            {
                // The old specification is read before anything is written, because every later
                // step compares the old value with the new one.
                string currentSpecification = (string)GetValue(root);
                string specification = (string)newValue;
                PropertyObject paramObj = root as PropertyObject;
                SequenceContext context = mParametersControl.PropertyPanelControl.Context as SequenceContext;
                // Variables are created, deleted or retyped only inside the sequence editor;
                // elsewhere only the step properties are updated.
                if (MiscUtil.IsSequenceEditor())
                {
                    HandleAutoCreatedVariableScenarios(currentSpecification, specification, paramObj, context);
                }

                UpdateSpecificationAndRelatedStepProperties(currentSpecification, specification, paramObj, context);
            }

            internal static void UpdateSpecificationAndRelatedStepProperties(string currentSpecification, string newSpecification, PropertyObject parameter,
                                                                                SequenceContext context)
            {
                // The strategy must change before the array reset. When a start/stop strategy is
                // forced to Array, the reset then also clears the stale array values for the new
                // specification.
                ChangeStrategy(currentSpecification, newSpecification, parameter);
                ResetArrayConstantIfSpecificationChanged(newSpecification, currentSpecification, parameter);

                // Specification keeps the literal "Session"; only SpecificationDataType receives
                // the resolved session type below.
                parameter.SetValString("Specification", 0, newSpecification);

                // For a session parameter, the concrete data type comes from the IO session, so
                // the value stored in SpecificationDataType differs from the value stored in
                // Specification.
                if (newSpecification == ParametricSweepConstants.Spec_Session)
                {
                    newSpecification = SweepLoopUtilities.GetSpecificationTypeForIOSession(parameter, context);
                }

                PropertyObject dataTypeObj = parameter.GetPropertyObject("SpecificationDataType", 0);

                dataTypeObj.SetValString(string.Empty, 0, newSpecification);

                // Enum specifications need a named type holder attribute so that the enum type
                // travels with the data type.
                if (SweepLoopUtilities.IsEnumSpecification(newSpecification))
                {
                    string enumTypeName = SweepLoopUtilities.GetEnumTypeName(newSpecification);
                    PropertyObject enumTypeHolder = ((Engine)context.Engine).NewPropertyObject(PropertyValueTypes.PropValType_NamedType, false, enumTypeName, 0);
                    dataTypeObj.Attributes.SetPropertyObject("NI_EnumTypeHolder", 1, enumTypeHolder);
                }
                else
                {
                    // The holder is removed for non-enum types so that an earlier enum type does
                    // not linger after the specification changes.
                    dataTypeObj.Attributes.DeleteSubProperty("NI_EnumTypeHolder", 2);
                }

                // Constant text and numeric format are adjusted last, after the data type they
                // depend on has been written.
                SweepLoopUtilities.SetConstantTextToValue(currentSpecification, newSpecification, parameter, context);
                SweepLoopUtilities.ChangeNumericFormatIfRequired(parameter);
            }

            /// <summary>
            /// Set the value of the Specification property based on whether variables are to be created, deleted or their types changed.
            /// </summary>
            /// <param name="currentSpecification">The previously selected specification.</param>
            /// <param name="specification">The currently selected specification.</param>
            /// <param name="parameter">The PropertyObject denoting the Parameter.</param>
            /// <param name="context">The SequenceContext of the step being edited.</param>
            private void HandleAutoCreatedVariableScenarios(string currentSpecification, string specification, PropertyObject parameter,
                                                            SequenceContext context)
            {
                // The sequence of the first selected step is used for the whole edit.
                Sequence sequence = StepSettingsPanel.SelectedSteps[0].Sequence;
                //Begin Edit if the command is not already coming from an Undo or Redo.
                if (!StepSettingsPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo)
                {
                    // The file object is used as a root for locating the sequence, while the
                    // sequence and FileGlobals are cloned. The clones are the pre-edit snapshots
                    // that undo restores.
                    PropertyObject sequenceFile = sequence.SequenceFile.AsPropertyObject();
                    PropertyObject sequenceObjectBeforeEdit = PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject);
                    PropertyObject fileGlobalsBeforeEdit = PropertySpecifierBase.ClonePropertyObject(sequenceFile.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0));
                    // The undo control is tied to the first selected item in the panel, so undo
                    // returns the user to this cell.
                    IUndoControl undoControl = new PropertyPanelCellUndoControl(mParametersControl.PropertyPanelControl, mParametersControl.PropertyPanelControl.FirstSelectedItem, 3, "CMD");

                    PropertyObject sequenceAfterEdit = null;
                    PropertyObject fileGlobalsAfterEdit = null;

                    // BeginEdit is called before any variable is changed so that the changes fall
                    // inside this edit.
                    StepSettingsPanel.SelectedSteps.EditManager.BeginEdit(undoControl);

                    if (HandleAutoCreatedVariables(currentSpecification, specification, null, parameter, context, mParametersControl, false,
                                                        ref sequenceAfterEdit, ref fileGlobalsAfterEdit))
                    {
                        // The command is only built when some variable action happened. It carries
                        // before and after snapshots of both the sequence and FileGlobals, and an
                        // after value may still be null if that container was not touched.
                        ExecuteSweepUndoRedoCommand sweepUndoRedoCommand = new ExecuteSweepUndoRedoCommand(sequenceFile,
                                                                                                            sequence.AsPropertyObject().GetLocation(sequenceFile),
                                                                                                            sequenceObjectBeforeEdit, sequenceAfterEdit, fileGlobalsBeforeEdit, fileGlobalsAfterEdit, mParametersControl);
                        COMException comException;
                        // COM errors are caught and shown to the user, and the edit still ends
                        // below.
                        StepSettingsPanel.SelectedSteps.EditManager.ExecuteCommand(sweepUndoRedoCommand, COMExceptionHandlingOption.CatchAndDisplay, out comException);
                    }

                    // EndEdit runs whether or not a command was executed, which balances the
                    // BeginEdit above.
                    StepSettingsPanel.SelectedSteps.EditManager.EndEdit();
                }
            }

            /// <summary>
            /// Checks all three scenarios that may happen due to the DataType and checks if each of them is required.
            /// Then, it calls the appropriate functions accordingly.
            /// </summary>
            /// <param name="currentSpecification">Current Specification of the selected item.</param>
            /// <param name="newSpecification">New Specification that is going to be set for the selected item.</param>
            /// <param name="newExpression">In case of Select, the new expression that is going to be set for the selected item.</param>
            /// <param name="parameter">The parameter/command/standard path in sweep step.</param>
            /// <param name="context">The SequenceContext of the step being edited.</param>
            /// <param name="parentControl">The parent SweepParameterUserControl.</param>
            /// <param name="invokedAfterSelectVariableDialog">When invoked after choosing a variable from select variable dialog.
            /// Indication that HandleAutoCreatedVariable called after select Variable. In this case only variable type is verified again. Create/Delete decisions are ignored.</param>
            /// <param name="sequenceAfterEdit"> New sequence file if it has to be changed after HandleAutoCreatedVariables</param>
            /// <param name="fileGlobalsAfterEdit"> New file global container if it has to be changed after HandleAutoCreatedVariables</param>
            /// <returns>A boolean denoting whether action was required or not.</returns>
            internal static bool HandleAutoCreatedVariables(string currentSpecification, string newSpecification, string newExpression,
                                                            PropertyObject parameter, SequenceContext context, ParametricSweepParametersUserControl parentControl, bool invokedAfterSelectVariableDialog,
                                                            ref PropertyObject sequenceAfterEdit, ref PropertyObject fileGlobalsAfterEdit)
            {
                bool variableToDeleteIsFromSweepParameterCreatedVariable;
                PropertyObject variableToDelete;

                //Check if we need to delete a variable/change variable to specification
                // 1) Changing specification to Session
                // 2) ModifyingValueExpr when the original spec is Session 
                variableToDeleteIsFromSweepParameterCreatedVariable = IsDeleteVariableRequired(context, newSpecification, currentSpecification, newExpression, parameter,
                                                                                               out variableToDelete);

                //Check if we need to change the type of "valueExpr" variable
                // 1) If ValueExpr contains a variable of specification which is of different type
                bool changeVariableIsRequired = !invokedAfterSelectVariableDialog && CanChangeVariableType(parameter, context, currentSpecification, newSpecification, parentControl);

                // Check if we need to create a variable
                // It's required when changing from Session to another specification and value expression is not set.
                bool createVariableIsRequired = !invokedAfterSelectVariableDialog && CreateVariableRequired(parameter, currentSpecification, newSpecification);

                // All three flags are already computed, so the non-short-circuit "|" only combines
                // them.
                bool AnyActionWasRequired = variableToDeleteIsFromSweepParameterCreatedVariable | changeVariableIsRequired | createVariableIsRequired;

                if (AnyActionWasRequired)
                {
                    // The actions run in the order delete, retype, create. Deleting first clears
                    // ValueExpr, and creation requires an empty ValueExpr.
                    if (variableToDeleteIsFromSweepParameterCreatedVariable)
                    {
                        DeleteVariableIfRequired(parameter, variableToDelete, context, ref sequenceAfterEdit, ref fileGlobalsAfterEdit, parentControl.mRemoveParameterButton);
                    }

                    if (changeVariableIsRequired)
                    {
                        ChangeVariableType(currentSpecification, newSpecification, parameter, context, parentControl, ref sequenceAfterEdit, ref fileGlobalsAfterEdit);
                    }

                    if (createVariableIsRequired)
                    {
                        // A Session specification is resolved to its concrete IO session type
                        // before a variable of that type is created.
                        if (newSpecification == ParametricSweepConstants.Spec_Session)
                        {
                            newSpecification = SweepLoopUtilities.GetSpecificationTypeForIOSession(parameter, context);
                        }

                        CreateVariable(parameter, context, newSpecification, ref sequenceAfterEdit, ref fileGlobalsAfterEdit);
                    }
                }

                // Returns true when any action was required, even if the helper then changed
                // nothing; the caller uses this to decide whether to push an undo command.
                return AnyActionWasRequired;
            }

            /// <summary>
            /// Exposed for testing.
            /// </summary>
            /// <param name="parameter"><see cref="HandleAutoCreatedVariables"/></param>
            /// <param name="currentSpecification">Current Specification of the selected item.</param>
            /// <returns> <see cref="HandleAutoCreatedVariables"/></returns>
            internal static bool CreateVariableRequired(PropertyObject parameter, string currentSpecification, string newSpecification)
            {
                // Creation is only needed when leaving Session for a different specification and
                // no value expression exists yet. An existing expression is left untouched.
                return VariableManipulationHelper.DataTypeIsSession(currentSpecification) &&
                                                    newSpecification != currentSpecification &&
                                                    String.IsNullOrEmpty(parameter.GetValString("ExpressionSettings.ValueExpr", 0));
            }

            /// <summary>
            /// Creates a variable based on the user setting, the type of the Parameter and whether there is already a variable selected by the user.
            /// </summary>
            /// <param name="parameter">Parameter array for which the variable is being created.</param>
            /// <param name="context">The SequenceContext of the step being edited.</param>
            /// <param name="newDataTypeSpecification">The DataType for the new variable.</param>
            /// <param name="sequenceAfterEdit">The new Sequence object if it was modified.</param>
            /// <param name="fileGlobalsAfterEdit">The new fileglobals object that it is modified.</param>
            internal static void CreateVariable(PropertyObject parameter, SequenceContext context, string newDataTypeSpecification,
                                                ref PropertyObject sequenceAfterEdit, ref PropertyObject fileGlobalsAfterEdit)
            {
                VariableManipulationHelper variableManipulationHelper = new VariableManipulationHelper(context);
                bool isFileGlobalsChanged;
                IUndoItem undoItem;
                // The variable is created with an empty name and assigned to the parameter's value
                // expression. The undo item it returns is not used here.
                if (variableManipulationHelper.CreateVariableAndAssignToParameterValue(parameter, null, string.Empty, false, false, out undoItem, out isFileGlobalsChanged, newDataTypeSpecification))
                {
                    // Only one container is snapshotted: the sequence when FileGlobals did not
                    // change, otherwise FileGlobals. The other ref keeps whatever an earlier
                    // action stored.
                    sequenceAfterEdit = !isFileGlobalsChanged ? (PropertyObject)PropertySpecifierBase.ClonePropertyObject(context.Sequence as PropertyObject) : sequenceAfterEdit;
                    fileGlobalsAfterEdit = isFileGlobalsChanged ? PropertySpecifierBase.ClonePropertyObject(context.SequenceFile.AsPropertyObject().GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0)) : fileGlobalsAfterEdit;
                }
            }

            internal static bool CanChangeVariableType(PropertyObject parameter, SequenceContext context, string currentSpecification,
                                                       string specification, ParametricSweepParametersUserControl parentControl)
            {
                //We do not need to change the type of a variable when Session comes into picture. We just need to create or delete it.
                if (currentSpecification.CompareTo(ParametricSweepConstants.Spec_Session) == 0 ||
                    specification.CompareTo(ParametricSweepConstants.Spec_Session) == 0)
                {
                    return false;
                }
                // The location is taken relative to the sequence file so that the helper can find
                // the parameter within it.
                string locationOfTheParameter = parameter.GetLocation(context.SequenceFile.AsPropertyObject());

                VariableManipulationHelper variableManipulationHelper = new VariableManipulationHelper(context);
                bool referencePresent;
                bool canSuggestChangingVariableType = variableManipulationHelper.CanChangeVariableType(parameter, locationOfTheParameter, out referencePresent);
                // A variable with other references produces a warning naming the expression (%1) and
                // the wanted type (%2). The result of CanChangeVariableType is still returned
                // unchanged.
                if (referencePresent)
                {
                    string changeVariableTypeFailedMessage = parentControl.Translator.Translate("VARIABLE_TYPE_CHANGED_FAILED");
                    changeVariableTypeFailedMessage = changeVariableTypeFailedMessage.Replace("%1", VariableManipulationHelper.GetValueExpression(parameter));
                    changeVariableTypeFailedMessage = changeVariableTypeFailedMessage.Replace("%2", specification);
                    parentControl.ChangeVariableTypeMessage = changeVariableTypeFailedMessage;
                    parentControl.ChangeVariableTypeMessageType = MessageType.Warning;
                }
                return canSuggestChangingVariableType;
            }

            /// <summary>
            /// Changes the type of the Variable.
            /// </summary>
            /// <param name="newSpecification">New Specification that is going to be set for the selected item.</param>
            /// <param name="parameter">Parameter array for which the variable is being created.</param>
            /// <param name="context">The SequenceContext of the step being edited.</param>
            /// <param name="parentControl">The parent SweepParameterUserControl.</param>
            /// <param name="sequenceAfterEdit">The new Sequence object if it was modified after AssignVariableToParameterValue.</param>
            /// <param name="fileGlobalsAfterEdit">The new Fileglobal container of the Sequence if it was modified.</param>
            internal static void ChangeVariableType(string oldSpecification, string newSpecification, PropertyObject parameter, SequenceContext context,
                                                    ParametricSweepParametersUserControl parentControl, ref PropertyObject sequenceAfterEdit, ref PropertyObject fileGlobalsAfterEdit)
            {
                VariableManipulationHelper variableManipulationHelper = new VariableManipulationHelper(context);
                bool isFileGlobalsChanged;
                if (variableManipulationHelper.ChangeVariableType(parameter, newSpecification, out isFileGlobalsChanged))
                {
                    // The same snapshot rule applies as in CreateVariable: only the container that
                    // changed is cloned.
                    sequenceAfterEdit = !isFileGlobalsChanged ? (PropertyObject)PropertySpecifierBase.ClonePropertyObject(context.Sequence as PropertyObject) : sequenceAfterEdit;
                    fileGlobalsAfterEdit = isFileGlobalsChanged ? PropertySpecifierBase.ClonePropertyObject(context.SequenceFile.AsPropertyObject().GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0)) : fileGlobalsAfterEdit;
                    // The informational message is set only when the type actually changed; %1 is
                    // the expression, %2 the old type and %3 the new type.
                    string changeVariableTypeMessage = parentControl.Translator.Translate("VARIABLE_TYPE_CHANGED");
                    changeVariableTypeMessage = changeVariableTypeMessage.Replace("%1", VariableManipulationHelper.GetValueExpression(parameter));
                    changeVariableTypeMessage = changeVariableTypeMessage.Replace("%2", oldSpecification);
                    changeVariableTypeMessage = changeVariableTypeMessage.Replace("%3", newSpecification);
                    parentControl.ChangeVariableTypeMessage = changeVariableTypeMessage;
                    parentControl.ChangeVariableTypeMessageType = MessageType.Information;
                }
            }

            /// <summary>
            /// Changes the Specified Array based on a user change.
            /// </summary>
            /// <param name="newSpecification">The new specification.</param>
            /// <param name="currentSpecification">The current specification.</param>
            /// <param name="parameter">The parameter that is being changed.</param>
            internal static void ResetArrayConstantIfSpecificationChanged(string newSpecification, string currentSpecification, PropertyObject parameter)
            {
                ///Clear the array if strategy is of type array and the specification has changed.
                ///This is a data loss prevention feature so that user doesn't change just the specification and get stuck with weird values / wrong enum types in the array.
                if (parameter.GetValString("ParameterStrategy", 0) == Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.Array) &&
                    currentSpecification != newSpecification)
                {
                    parameter.SetValString("ArrayExpr", 0, string.Empty);
                }
            }

            internal static void ChangeStrategy(string currentSpecification, string newSpecification, PropertyObject parameter)
            {
                // Only start/stop strategies are switched to Array; all others are kept.
                if (IsChangeStrategyToArrayRequired(newSpecification, currentSpecification, parameter))
                {
                    parameter.SetValString("ParameterStrategy", 0, Enum.GetName(typeof(SweepCommandHostWindow.ParameterValueProvider), SweepCommandHostWindow.ParameterValueProvider.Array));
                }
            }

            /// <summary>
            /// If variable is required to be deleted, it is deleted.
            /// </summary>
            /// <param name="parameter">The parameter to remove.</param>
            /// <param name="variableToDelete">The variable to delete from sequence editor VR.</param>
            /// <param name="context">The sequence context.</param>
            /// <param name="sequenceAfterEdit">A signature indicating if sequence was edited.</param>
            /// <param name="fileGlobalsAfterEdit">A signature indicating if fileglobal container was edited.</param>
            internal static void DeleteVariableIfRequired(PropertyObject parameter,
                                                          PropertyObject variableToDelete, SequenceContext context, ref PropertyObject sequenceAfterEdit, ref PropertyObject fileGlobalsAfterEdit, Control controlForToast = null)
            {
                // A list is built because the helper deletes in batches, even though one variable
                // is passed here.
                List<PropertyObject> variablesToDelete = new List<PropertyObject>();
                variablesToDelete.Add(variableToDelete);
                //Always remove value expression in multiple scenarios and delete variable if required.
                parameter.SetValString("ExpressionSettings.ValueExpr", 0, String.Empty);
                VariableManipulationHelper variableManipulationHelper = new VariableManipulationHelper(context);
                bool isFileGlobalsChanged, isSequenceChanged;
                if (variableManipulationHelper.DeleteVariables(variablesToDelete, out isFileGlobalsChanged, out isSequenceChanged, controlForToast))
                {
                    // Unlike create and retype, the sequence and FileGlobals each have their own
                    // flag, so both can be snapshotted.
                    sequenceAfterEdit = isSequenceChanged ? (PropertyObject)PropertySpecifierBase.ClonePropertyObject(context.Sequence as PropertyObject) : sequenceAfterEdit;
                    fileGlobalsAfterEdit = isFileGlobalsChanged ? PropertySpecifierBase.ClonePropertyObject(context.SequenceFile.AsPropertyObject().GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0)) : fileGlobalsAfterEdit;
                }
            }

            /// <summary>
            /// Exposed for testing.
            /// </summary>
            /// <param name="currentSpecification">Current Specification of the selected item.</param>
            /// <param name="newSpecification">New Specification that is going to be set for the selected item.</param>
            /// <param name="context">The SequenceContext of the step being edited.</param>
            /// <param name="newExpression">In case of Select, the new expression that is going to be set for the selected item.</param>
            /// <param name="parameter">The parameter/command/standard path in sweep step.</param>
            /// <param name="variableToDelete">The variable to be deleted if returned true from this function.</param>
            /// <returns>A bool stating if the variable should be deleted or not.</returns>
            internal static bool IsDeleteVariableRequired(SequenceContext context, string newSpecification, string currentSpecification, string newExpression, PropertyObject parameter,
                                                               out PropertyObject variableToDelete)
            {
                variableToDelete = null;
                // This is true only for an actual change into Session; Session to Session does not
                // count.
                bool specificationChangedToSession = ((newSpecification != currentSpecification) && newSpecification == ParametricSweepConstants.Spec_Session);
                bool ValueExprChanged = false;
                // A null newExpression means the call did not come from the select-variable
                // dialog, so no expression change is considered. Session on either side also skips
                // the comparison.
                if (currentSpecification != ParametricSweepConstants.Spec_Session && newSpecification != ParametricSweepConstants.Spec_Session && newExpression != null)
                {
                    // The comparison ignores case, so "Locals.X" and "locals.x" count as
                    // unchanged.
                    ValueExprChanged = !VariableManipulationHelper.GetValueExpression(parameter, false).Equals(newExpression, StringComparison.OrdinalIgnoreCase);
                }

                // Even when a change is detected, the helper decides whether the variable may be
                // deleted and supplies it.
                if ((ValueExprChanged || specificationChangedToSession) &&
                            new VariableManipulationHelper(context).ShouldDeleteVariable(parameter, out variableToDelete))
                {
                    return true;
                }

                return false;
            }

            internal static bool IsChangeStrategyToArrayRequired(object newValue, string currentSpecification, PropertyObject parameter)
            {
                //If we have a variable and stopstep/validate step
                //Changing spec to a invalid one will make strategy Array
                if (SweepLoopUtilities.IsNumericOrSessionBasedSpecification(currentSpecification) || String.IsNullOrEmpty(currentSpecification)) //If current spec is empty, it means we are sweeping commands/steps
                {
                    // Switching to a non-numeric, non-session specification leaves start/stop
                    // strategies without valid values.
                    if (!SweepLoopUtilities.IsNumericOrSessionBasedSpecification((string)newValue))
                    {
                        String preferences = parameter.GetValString("ParameterStrategy", 0);
                        if (preferences == "StartStopNumPoints" || preferences == "StartStopStep")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        private class ParametricSweepLevelPropertySpecifier : BasicPropertySpecifier
        {
            /// <summary>
            /// Level is stored as a 64-bit float and has no specifier-specific behaviour.
            /// </summary>
            public ParametricSweepLevelPropertySpecifier(ParametricSweepParametersUserControl control) : base(control.SweepParameterConfigurationControl, ParametricSweepConstants.ParametersLevel_LookupString, BasicPropertySpecifier.Type.kNumber_Float64, false)
            {
            }
        }

        private class ParametricSweepEnabledPropertySpecifier : BasicPropertySpecifier
        {
            /// <summary>
            /// Enabled is a plain Boolean property with no specifier-specific behaviour.
            /// </summary>
            public ParametricSweepEnabledPropertySpecifier(ParametricSweepParametersUserControl control) : base(control.SweepParameterConfigurationControl, ParametricSweepConstants.ParametersEnabled_LookupString, BasicPropertySpecifier.Type.kBoolean, false)
            {
            }
        }

        /// <summary>
        /// Object that provides the methods for creating/manipulating variables.
        /// </summary>
        internal partial class VariableManipulationHelper
        {
            /// <summary>
            /// The <see cref="SequenceContext"/> for current step.
            /// </summary>
            private SequenceContext mContext;

            /// <summary>
            /// The <see cref="SequenceContext"/> for current step.
            /// </summary>
            public SequenceContext SequenceContext
            {
                get
                {
                    return mContext;
                }

                set
                {
                    mContext = value;
                }
            }

            /// <summary>
            /// Attributes container that stores all NI Custom attributes.
            /// The Variable has a sub-attribute "SweepVariableAttributes" whose sub-properties are the actual Sweep specific attributes.
            /// Current supported attribute is "AutoCreated" whose value can be true or false.
            /// </summary>
            private const string NIAttributesContainer = "NI";

            /// <summary>
            /// Attributes container that stores attributes like AutoCreated used in scenarios like UI should only allow delete, not edit of AutoCreated variables,
            /// hiding of AutoCreated variables unless explicitly shown via show/hide settings, labelling for AutoCreated variables to help user identify why the variable was created, etc.
            /// </summary>
            private const string SweepVariableAttributeContainer = "SweepVariableAttributes";

            /// <summary>
            /// <see cref="SweepVariableAttributeContainer"/>
            /// </summary>
            private const string SweepVariableAutoCreatedAttribute = "AutoCreated";

            internal VariableManipulationHelper(SequenceContext context)
            {
                SequenceContext = context;
            }

            /// <summary>
            /// This returns the PropertyObject for the container selected by the VariableCreationLocation StationGlobalSetting.
            /// </summary>
            /// <returns>The selected VariableCreationLocation PropertyObject.</returns>
            internal PropertyObject GetParentContainerForCreation()
            {
                // Any option not listed yields null, so callers must handle a missing container.
                switch (GetVariableLocationFromSettings())
                {
                    case AutoCreateVariableLocationOptions.Locals:
                        return SequenceContext.Locals;

                    case AutoCreateVariableLocationOptions.Parameters:
                        return SequenceContext.Parameters;

                    case AutoCreateVariableLocationOptions.FileGlobal:
                        return SequenceContext.FileGlobals;

                    case AutoCreateVariableLocationOptions.StationGlobals:
                        return SequenceContext.StationGlobals;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Exposed for testing.
            /// Checks if the current DataType is Session.
            /// </summary>
            /// <param name="dataType">DataType to be checked if it is Session.</param>
            /// <returns>True, if the specification specified is Session.</returns>
            internal static bool DataTypeIsSession(string dataType)
            {
                return dataType == ParametricSweepConstants.Spec_Session;
            }

            /// <summary>
            /// Checks whether a ValueExpr expression is valid VR container expression.
            /// </summary>
            /// <param name="valueExpression">The current VR expression.</param>
            /// <returns>True if the expression points to a valid VR container.</returns>
            internal bool IsValidExpressionForVariableCreation(string valueExpression)
            {
                // The input is trimmed and lowercased so that the lowercase container names match
                // regardless of user casing.
                valueExpression = valueExpression.Trim();
                valueExpression = valueExpression.ToLower();
                String containers = GetAllPredefinedContainersForVariables();
                // This accepts exactly one container plus a single identifier. For example,
                // "locals.value1" matches, while "locals.a.b" and "locals.1a" do not.
                bool isValidContainerAccess = Regex.IsMatch(valueExpression, "^(" + containers + ")\\.[_A-Za-z][_A-Za-z0-9]*$");
                //Empty expression is valid(need to allow deleting variables)
                return String.IsNullOrEmpty(valueExpression) | isValidContainerAccess;
            }

            /// <summary>
            /// Find the first variable container ie: Locals/parameters/fileglobals/stationglobals in the expression.
            /// </summary>
            /// <param name="valueExpression">The expression to retrieve the container from.</param>
            /// <returns>A container PropertyObject if present in the expression else null.</returns>
            internal PropertyObject GetVariableContainerFromExpression(string valueExpression)
            {
                if (String.IsNullOrEmpty(valueExpression))
                {
                    return null;
                }

                valueExpression = valueExpression.Trim();
                valueExpression = valueExpression.ToLower();
                // An expression without a '.' yields null; the text before the first '.' selects the
                // container. For example, "FileGlobals.X" gives "fileglobals".
                if (valueExpression.IndexOf(".") < 0)
                {
                    return null;
                }
                String varContainer = valueExpression.Substring(0, valueExpression.IndexOf("."));

                switch (varContainer)
                {
                    case ParametricSweepConstants.Locals_Variable_Container:
                        return SequenceContext.Locals;

                    case ParametricSweepConstants.Parameters_Variable_Container:
                        return SequenceContext.Parameters;

                    case ParametricSweepConstants.FileGlobals_Variable_Container:
                        return SequenceContext.FileGlobals;

                    case ParametricSweepConstants.StationGlobals_Variable_Container:
                        return SequenceContext.StationGlobals;
                    // An unknown container prefix yields null.
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Find the variable name from the expression.
            /// </summary>
            /// <param name="valueExpression">The valueExpression to retrieve variable name from.</param>
            internal string GetVariableNameFromExpression(string valueExpression)
            {
                valueExpression = valueExpression.Trim();
                if (!String.IsNullOrEmpty(valueExpression))
                {
                    // Everything after the first '.' is returned, so "Locals.A.B" gives "A.B".
                    // Without a '.', IndexOf returns -1 and the whole string is returned.
                    return valueExpression.Substring(valueExpression.IndexOf(".") + 1);
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Combined behavior and data checking for whether a variable should be created.
            /// </summary>
            /// <param name="parameter">Parameter that's to be tested if variable is to be created.</param>
            /// <param name="oldName">The old name of the Parameter.</param>
            /// <param name="newName">The new name of the Parameter.</param>
            /// <returns>True: If variable is to be created, False: If no creation is required</returns>
            internal bool ShouldCreateVariable(PropertyObject parameter, string oldName, string newName)
            {
                bool isSession = IsSessionParameter(parameter);
                // A variable is proposed only for a non-session parameter whose name actually
                // changed to something non-blank and which has no value expression yet.
                return !isSession && oldName != newName && !String.IsNullOrWhiteSpace(newName) &&
                         String.IsNullOrWhiteSpace(GetValueExpression(parameter, isSession));
            }

            /// <summary>
            /// Gets whether the parameter is a session parameter.
            /// </summary>
            /// <param name="parameter">The parameter to check.</param>
            internal static bool IsSessionParameter(PropertyObject parameter)
            {
                return parameter.GetValString("Specification", 0) == ParametricSweepConstants.Spec_Session;
            }

            /// <summary>
            /// This is a helper method to get valueExpr based on whether it is a session or not.
            /// IMP Note: Even session parameter can have valueExpr(when captured), so correct the 
            /// session condition if other node types are changed so as not to have valueExpr.
            /// </summary>
            /// <param name="parameter">The step parameter</param>
            /// <param name="isSession">Tells us whether a parameter param if session type or not.</param>
            /// <returns>The expression in the parameter.</returns>
            internal static string GetValueExpression(PropertyObject parameter, bool isSession)
            {
                // Session parameters keep their expression in SessionVariable, while all other
                // parameters use ValueExpr.
                String valueExprString = isSession ? "SessionSettings.SessionVariable" : "ExpressionSettings.ValueExpr";
                return parameter.GetValString(valueExprString, 0);
            }

            /// <summary>
            /// This is a helper method to get valueExpr from step parameter.
            /// </summary>
            /// <param name="parameter">The step parameter.</param>
            /// <returns>The expression in the parameter.</returns>
            internal static string GetValueExpression(PropertyObject parameter)
            {
                bool isSession = IsSessionParameter(parameter);
                return GetValueExpression(parameter, isSession);
            }

            /// <summary>
            /// A method to get the VariableCreationLocation setting value.
            /// </summary>
            /// <returns>The AutoCreateVariableLocationOptions value that corresponds to the current running or edit engine state</returns>
            public AutoCreateVariableLocationOptions GetVariableLocationFromSettings()
            {
                // The location comes from the engine's station options, so it follows the station
                // setting, not the step.
                return ((Engine)mContext.Engine).StationOptions.AutoCreateVariableLocation;
            }

            /// <summary>
            ///Aggregates the last two undo items: Dev-Memo: Must always be called at the end of the Sweep loop step operation until
            ///Sequence Editor has API's for Aggregating Undo / Edit Operations.
            /// </summary>
            /// <param name="undoItem">Undo Item which is to be aggregated.</param>
            /// <param name="aggregateUndoItemDescription">Description of the Aggregated Undo Item.</param>
            internal void AggregatePreviousAndCurrentUndoItems(IUndoItem undoItem, string aggregateUndoItemDescription, bool postUndoItem = true)
            {
                if (postUndoItem)
                {
                    ((Engine)SequenceContext.Engine).PostUIMessage(null, null, UIMessageCodes.UIMsg_EditCommandExecuted, 0, "", undoItem, true);
                }

                // Aggregation needs at least two items on the undo stack; the previous item's pre-
                // and post-edit locations become those of the merged item.
                if (undoItem != null)
                {
                    UndoStack undoStack = undoItem.UndoStack;
                    // The item below the top is read before merging so that its edit locations
                    // survive into the combined entry.
                    IUndoItem oldUndoItem = undoStack.UndoItems[undoStack.UndoItems.Count - 2];
                    undoStack.AggregateTopUndoItems(2, aggregateUndoItemDescription, oldUndoItem.PreEditLocations,
                                                    oldUndoItem.PostEditLocations);
                }
            }

            internal void PostUndoItem(IUndoItem undoItem)
            {
                ((Engine)SequenceContext.Engine).PostUIMessage(null, null, UIMessageCodes.UIMsg_EditCommandExecuted, 0, string.Empty, undoItem, true);
            }
        }

        internal class ParametricSweepConstants
        {
            internal const string Spec_FloatingPointNumber = "64-bit floating point";
            internal const string Spec_SignedIntegerNumber = "64-bit signed integer";
            internal const string Spec_UnsignedIntegerNumber = "64-bit unsigned integer";
            internal const string Spec_String = "String";
            internal const string Spec_Boolean = "Boolean";
            internal const string Spec_Session = "Session";
            internal const string Spec_Path = "Path";
            internal const string Spec_String_Appended = " (String)";
            internal const string Spec_Path_Data_Type = "Path (String)";
            internal const string Spec_IO_Session_Data_Type = "NI_IOSession (Container)";
            internal const string Spec_Number_Data_Type = "Number";
            internal const string Spec_Enumeration_Data_Type = "Enumeration";
            internal const string Spec_Enumeration_Data_Type_Appended = " (Enumeration)";
            internal const string ParametersLevel_LookupString = "Level";
            internal const string ParametersEnabled_LookupString = "Enabled";
            internal const string Locals_Variable_Container = "locals";
            internal const string FileGlobals_Variable_Container = "fileglobals";
            internal const string StationGlobals_Variable_Container = "stationglobals";
            internal const string Parameters_Variable_Container = "parameters";
            internal const string Session_Root = "[ROOT]";
            internal const string SweepSessionTranslationCategory = "SWEEP_LOOP_STEP_TYPE";
            internal const string SessionDataTypeName = "NI_IOSession";
            internal const string SessionFileGlobalsParentName = "FileGlobalDefaults";
            internal const string SessionStationGlobalsParentName = "Data";
            internal const string SessionStepsName = "Steps";
            internal const string SessionVariablesName = "Variables";
            internal const string SessionCloseAll = "Close All";
            internal const string SessionCloseSelected = "Close Selected";
            internal const string SelectSession = "SELECT_SESSION";
        }
    }
}
