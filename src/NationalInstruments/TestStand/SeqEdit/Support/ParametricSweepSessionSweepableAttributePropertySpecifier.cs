/*
 * Writes a parameter's "SessionSettings.Attribute" string and keeps the rest of the parameter
 * consistent with the new attribute. When a matching attribute is found for the selected session,
 * SetValue first moves a non-numeric attribute from a start/stop strategy to Array as an undoable
 * edit. Then, for a static Array parameter outside undo/redo, it rewrites ArrayExpr through an
 * undoable command if the attribute data type changes. Finally it stores the value, recomputes
 * SpecificationDataType, and converts constant text and numeric format from the old specification
 * type to the new one.
 */
using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationPlugin;
using UserControl = System.Windows.Forms.UserControl;
using ColumnIds = NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.ColumnIds;
using ExecuteSweepUndoRedoCommand = NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.ExecuteSweepUndoRedoCommand;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property Specifier for the sweepable attribute of a session parameter.
    /// </summary>
    internal class ParametricSweepSessionSweepableAttributePropertySpecifier : BasicPropertySpecifier
    {
        /// <summary>
        /// Holds the constructor's control, cast to the concrete configuration control. The helper
        /// properties below reach through its LeftControl.
        /// </summary>
        private ParametricSweepParameterConfigurationControl mParentPanel;

        private StepSettingsPanel StepSettingsPanel
        {
            get { return mParentPanel.LeftControl.StepSettingsPanel; }
        }
        private ParametricSweepParameterConfigurationControl ParameterConfigurationControl
        {
            get { return (ParametricSweepParameterConfigurationControl)mParentPanel.LeftControl.SweepParameterConfigurationControl; }
        }
        private ParametricSweepParametersUserControl ParametersUserControl
        {
            get { return (ParametricSweepParametersUserControl)mParentPanel.LeftControl; }
        }

        public ParametricSweepSessionSweepableAttributePropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "SessionSettings.Attribute", Type.kString, true)
        {
            // The explicit cast throws InvalidCastException if the control is any other
            // configuration control type.
            mParentPanel = (ParametricSweepParameterConfigurationControl)control;
        }

        public override void SetValue(object root, object newValue)
        {
            var parameter = (PropertyObject)root;
            IEditManager editManager = StepSettingsPanel.SelectedSteps.EditManager;
            var sessionName = ParameterConfigurationControl.GetSelectedParameterColumnValue(ColumnIds.kValueSession);
            var attributeName = newValue as string;

            // Without both a session name and an attribute name, the attribute-specific steps are
            // skipped and only the plain store and specification update run.
            if (!string.IsNullOrEmpty(sessionName) && !string.IsNullOrEmpty(attributeName))
            {
                // Matches on the exact DisplayName, which is the value the attribute combo box
                // stores. List.Find yields null when nothing matches.
                var attribute = ParametersUserControl.SweepSessionManager.GetSweepableAttributes(sessionName).Find(x => x.DisplayName == attributeName);
                if (attribute != null)
                {
                    // This value is read once here and is not re-read after the forced switch to
                    // Array below. The ArrayExpr update therefore runs only for parameters that
                    // were already Array before this call.
                    var strategyType = parameter.GetValString("ParameterStrategy", 0);
                    var undoControl =
                        new PropertyPanelCellUndoControl(ParameterConfigurationControl.PropertyPanelControl,
                            ParameterConfigurationControl.PropertyPanelControl.FirstSelectedItem,
                            15, "CMD");

                    // For an attribute whose data type is not numeric, the two start/stop
                    // strategies are replaced with Array.
                    if (attribute.IsNumericDataType == false)
                    {
                        if (strategyType == ParametricSweepStrategyConstants.mStrategyStartStopCount ||
                            strategyType == ParametricSweepStrategyConstants.mStrategyStartStopStep)
                        {
                            //Force the array strategy.
                            Sequence seq = StepSettingsPanel.SelectedSteps[0].Sequence;
                            var file = seq.SequenceFile.AsPropertyObject();
                            // Clones of the whole sequence are taken before and after the strategy
                            // write. Both clones go to ExecuteSweepUndoRedoCommand along with the
                            // sequence's location in its file.
                            var beforeVal = PropertySpecifierBase.ClonePropertyObject(seq as PropertyObject);
                            editManager.BeginEdit(undoControl);
                            parameter.SetValString("ParameterStrategy", 0, ParametricSweepStrategyConstants.mStrategyArray);                            var afterVal = PropertySpecifierBase.ClonePropertyObject(seq as PropertyObject);
                            var executeSweepUndoRedoCommand = new ExecuteSweepUndoRedoCommand(file, seq.AsPropertyObject().GetLocation(file), beforeVal, afterVal, null, null, ParametersUserControl);
                            COMException exception;
                            // With CatchAndDisplay, errors from the command are caught and shown
                            // by the edit manager rather than thrown here.
                            editManager.ExecuteCommand(executeSweepUndoRedoCommand, COMExceptionHandlingOption.CatchAndDisplay, out exception);
                            editManager.EndEdit();
                        }                        
                    }

                    //Update ArrayExpr to match the data type of the new attribute
                    var paramType = parameter.GetValString("StrategyType", 0);
                    // Skipped while undo or redo is running, and applied only to static parameters
                    // using the Array strategy.
                    if (!editManager.ExecutingUndoOrRedo && paramType == ParametricSweepStrategyConstants.mStaticParamType
                        && strategyType == ParametricSweepStrategyConstants.mStrategyArray)
                    {
                        // Read before base.SetValue, so this is the attribute the parameter
                        // pointed to before this change.
                        var curAttribute = SweepLoopUtilities.GetAttributeIfSpecified(parameter, editManager.EditContext);
                        var arrayExpr = parameter.GetValString("ArrayExpr", 0);
                        if (!string.IsNullOrEmpty(arrayExpr))
                        {

                            // If no current attribute is specified, the null-conditional gives
                            // null, which differs from any new data type. The rewrite then runs.
                            if (curAttribute?.DataType != attribute.DataType)
                            {
                                string oldExpr = string.Empty;
                                // Constants are converted only when both the old and new
                                // attributes are numeric; otherwise oldExpr stays empty. The
                                // NIRFSA rectangular complex 64 type selects the NI complex
                                // rectangular representation, and every other numeric type selects
                                // the generic complex rectangular one.
                                if (attribute.IsNumericDataType && curAttribute != null && curAttribute.IsNumericDataType)
                                {
                                    var represenation = attribute.DataType ==
                                                        AttributeDataType.PropertyObjectNIRFSA_Rectangular_Complex_64
                                        ? PropertyRepresentations.PropRep_NIComplexNumberRectangular
                                        : PropertyRepresentations.PropRep_ComplexNumberRectangular;

                                    oldExpr = SweepLoopUtilities.ChangeRepresentationOfNumericConstantArrayExpression(parameter, editManager.EditContext, represenation);
                                }

                                editManager.BeginEdit(undoControl);
                                // The constructor takes (old, new), so arrayExpr is what Undo
                                // restores and oldExpr is what Do writes. Example: switching to a
                                // non-numeric attribute makes Do set ArrayExpr to an empty string.
                                var paramterChanged = new ParameterArrayExpressionChangedCommand(parameter, arrayExpr, oldExpr);
                                COMException exception;
                                editManager.ExecuteCommand(paramterChanged, COMExceptionHandlingOption.CatchAndDisplay, out exception);
                                editManager.EndEdit();
                            }
                        }
                    }
                }
            }

            //Store Constant values that need ammending based on data type changes.
            //Set Data Type for IO Session Specification
            var valBeforeChange = SweepLoopUtilities.GetSpecificationTypeForIOSession(parameter, editManager.EditContext);

            // Stores the new attribute string through the base specifier.
            base.SetValue(root, newValue);

            var valAfterChange = SweepLoopUtilities.GetSpecificationTypeForIOSession(parameter, editManager.EditContext);
            // Recomputed from the stored attribute and written back, so SpecificationDataType
            // matches the new attribute.
            parameter.SetValString("SpecificationDataType", 0, valAfterChange);

            // Converts constant text and then the numeric format, based on the before and after
            // specification types.
            SweepLoopUtilities.SetConstantTextToValue(valBeforeChange, valAfterChange, parameter, editManager.EditContext);
            SweepLoopUtilities.ChangeNumericFormatIfRequired(parameter);
        }

        /// <summary>
        /// Undo unit for one ArrayExpr change. Do writes the new expression and always returns
        /// true, and Undo writes the old one back. It reports no change-count increment and no
        /// structural change.
        /// </summary>
        internal class ParameterArrayExpressionChangedCommand : ICommand
        {
            private readonly PropertyObject mParameter;
            private readonly string mOldExpressionValue;
            private readonly string mNewExpressionValue;

            public ParameterArrayExpressionChangedCommand(PropertyObject parameter, string oldExpressionValue, string newExpressionValue)
            {
                this.mParameter = parameter;
                mOldExpressionValue = oldExpressionValue;
                mNewExpressionValue = newExpressionValue;
            }

            public bool IncrementsChangeCount => false;

            public bool ChangesStructure => false;

            public bool Do()
            {
                mParameter.SetValString("ArrayExpr", 0, mNewExpressionValue);
                return true;
            }

            public void Undo()
            {
                mParameter.SetValString("ArrayExpr", 0, mOldExpressionValue);
            }
        }
    }
}
