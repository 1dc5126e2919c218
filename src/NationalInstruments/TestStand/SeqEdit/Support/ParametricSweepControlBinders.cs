/*
 * Connects the parametric sweep parameter editor's cells to string fields on a TestStand
 * PropertyObject that describes one sweep parameter, such as ParameterStrategy, StrategyType,
 * ArrayExpr, StepExpr, SweepPointsExpr, NumericFormat and ParameterStepOperation. Property
 * specifiers read, write and snapshot those fields for undo. Writes that can affect a sweep's
 * range end with SweepLoopUtilities.SetStepOrCountValue, which recomputes step or count. Cell
 * binders rebuild their combo box items each time a cell is messaged or its input window is
 * created, so the choices follow the parameter currently shown. Most members fetch the sequence
 * context from the selected steps' edit manager on every call, so a step selection must exist
 * while they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Binds the strategy value table control to the property panel and sends both appearance and
    /// value refreshes back to the table itself, so the refresh logic stays in the control.
    /// </summary>
    internal class StrategyValueTablePropertyBinder : ControlPropertyBinder
    {
        private ParametricSweepLoopStrategyValueTable mValueTable;

        public StrategyValueTablePropertyBinder(ParametricSweepLoopStrategyValueTable valueTable) : base(valueTable)
        {
            mValueTable = valueTable;
            // Turned off in every binder here, so cells are not styled by comparison with a
            // default value.
            HighlightNonDefaultValues = false;
        }

        protected override void RefreshControlAppearanceFromProperty()
        {
            mValueTable.RefreshControlAppearanceCore();
        }

        protected override void RefreshControlValueFromProperty()
        {
            mValueTable.RefreshControlValueFromProperty();
        }

        protected override void ResetControlValueToDefault()
        {
            // Do nothing, handled in the control
        }
    }

    /// <summary>
    /// Expression text box cell for sweep parameter expressions. It limits the accepted evaluation
    /// types to what the parameter's data type allows, and after each committed edit it asks the
    /// configuration control to invalidate and refresh the step settings.
    /// </summary>
    internal class ParametricSweepExprCellBinder : ExprTextBoxPropertyPanelCellBinder
    {
        protected bool mIsArray;
        /// <summary>
        /// Copied into the evaluation arguments on every evaluation, so an empty expression is
        /// accepted only when this is true.
        /// </summary>
        protected readonly bool mAllowEmpty;
        /// <summary>
        /// Passed to InvalidatedAndRefreshStepSettings after each commit.
        /// </summary>
        private readonly bool mRefreshRightPanel;
        protected ParametricSweepParametersUserControl mParentPanel;
        /// <summary>
        /// Lookup passed to GetValidEvaluationTypesForParameter. It can be replaced after
        /// construction through PropertyToMimicForDataType, and the next evaluation picks up the
        /// new value.
        /// </summary>
        protected string mPropertyToMimicLookup;

        public ParametricSweepExprCellBinder(IPropertySpecifier propSpecifier, string commandDescription, bool allowEmpty, bool refreshRightPanel, bool valueIsArray, string propertyToMimic, ParametricSweepParametersUserControl parentPanel) : base(propSpecifier, commandDescription)
        {
            mAllowEmpty = allowEmpty;
            mIsArray = valueIsArray;
            mRefreshRightPanel = refreshRightPanel;
            HighlightNonDefaultValues = false;
            mPropertyToMimicLookup = propertyToMimic;
            // The commit handler can only be attached once the text box exists, so it is hooked
            // from ControlCreated and not here.
            ControlCreated += ControlCreatedHandler;
            mParentPanel = parentPanel;
        }

        internal string PropertyToMimicForDataType { get => mPropertyToMimicLookup; set => mPropertyToMimicLookup = value; }

        protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
        {
            // The base arguments are built first, so the AllowEmpty and type settings below
            // override whatever the base set.
            base.OnGetEvaluationArgs(e);
            e.EvaluationArgs.AllowEmpty = mAllowEmpty;

            string dataType;
            PropertyObject parameter;

            SweepLoopUtilities.GetParameterAndType(e.PropertySource, out parameter, out dataType);

            if (dataType == null || parameter == null)
            {
                // Setting the flags to -1 turns on every bit. When the parameter or its data type
                // cannot be resolved, no value type is rejected.
                e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags = -1;
            }
            else
            {
                // Otherwise the allowed types are derived from the resolved parameter, the parent
                // panel's sequence context, whether the value is an array and the mimic lookup.
                e.EvaluationArgs.ValidEvaluationTypes = SweepLoopUtilities.GetValidEvaluationTypesForParameter(parameter,
                    mParentPanel.CtrlSequenceContext, mIsArray, mPropertyToMimicLookup, false);
            }
        }

        /// <summary>
        /// Expects every created control to be a TSExprTextBox; any other control type makes the
        /// cast throw.
        /// </summary>
        private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
        {
            ((TSExprTextBox) e.Control).CommittedValue += ComittedValueHandler;
        }

        /// <summary>
        /// Virtual so derived binders can change what follows a commit. It runs on CommittedValue,
        /// not on each keystroke, so the step settings refresh only once an edit is committed.
        /// </summary>
        protected virtual void ComittedValueHandler(object sender, EventArgs e)
        {
            mParentPanel.SweepParameterConfigurationControl.InvalidatedAndRefreshStepSettings(mRefreshRightPanel);
        }       
    }

    /// <summary>
    /// Conciliates the specifier with the Static Parameter Specifiers, to access the count field
    /// </summary>
    internal class ParametricSweepParameterStaticCountPropertySpecifier : ParametricSweepParameterStaticPropertySpecifier
    {
        /// <summary>
        /// Same field handling as the static specifier, but GetValue returns the evaluated
        /// expression text without SweepLoopUtilities.GetFormattedValue.
        /// </summary>
        public ParametricSweepParameterStaticCountPropertySpecifier(SweepParametersControl control, string lookupString, string[] enumValues = null) : base(control, lookupString, enumValues)
        {
        }

        public override object GetValue(object sweepParameter)
        {
            // Skips the formatting step the base GetValue applies, so the count is shown exactly
            // as evaluated.
            return GetUnformattedValueFromExpression(sweepParameter);
        }
    }

    /// <summary>
    /// Concrete PropertySpecifierBase that provides set/get of values using bases dispatch.
    /// </summary>
    internal class ParametricSweepParameterStrategyPropertySpecifier : BasicPropertySpecifier
    {
        /// <summary>
        /// Edits the ParameterStrategy string field and keeps related fields consistent with the
        /// chosen strategy.
        /// </summary>
        public ParametricSweepParameterStrategyPropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "ParameterStrategy", BasicPropertySpecifier.Type.kString, true)
        {
        }

        /// <summary>
        /// Adjusts related fields before the strategy itself is written. Moving from Array to
        /// UseExistingValue sets Log to true and StrategyType to Static. Choosing StartStopStep
        /// while ParameterStepOperation is PointsPerDecade resets the operation to Linear and
        /// empties StepExpr. The strategy is then stored and step or count recomputed.
        /// </summary>
        public override void SetValue(object root, object newValue)
        {
            PropertyObject parameter = root as PropertyObject;
            string previousStrategyValue = (string)GetValue(root);
            string newStrategyValue = (string)newValue;

            // Applies only when the value actually changes to UseExistingValue, so selecting it
            // again leaves Log and StrategyType untouched.
            if (previousStrategyValue != newStrategyValue && newStrategyValue == "UseExistingValue")
            {
                parameter.SetValBoolean("Log", 0, true);
                parameter.SetValString("StrategyType", 0, "Static");
            }
            // Has no previous-value check, so it also runs when StartStopStep is selected again.
            if (newStrategyValue == "StartStopStep")
            {
                string parameterStepOperation = parameter.GetValString("ParameterStepOperation", 0);
                // Only these two operations are reset; any other operation, such as Linear, keeps
                // its current StepExpr.
                if (parameterStepOperation.Equals("PointsPerDecade") || parameterStepOperation.Equals("PointsPerOctave"))
                {
                    parameter.SetValString("StepExpr", 0, string.Empty);
                    parameter.SetValString("ParameterStepOperation", 0, "Linear");
                }
            }

            // The strategy is written after the related fields and before the recompute, so
            // SetStepOrCountValue sees the final combination of values.
            base.SetValue(root, newValue);
            SweepLoopUtilities.SetStepOrCountValue((PropertyObject)root, this.SweepLoopParameterUserControl.LeftControl.CtrlSequenceContext);
        }

        /// <summary>
        /// SetValue can rewrite Log, StrategyType, ParameterStepOperation and StepExpr as well as
        /// the strategy. The snapshot captures all of them plus SweepPointsExpr, so an undo returns
        /// the whole group to its earlier state and not just the strategy.
        /// </summary>
        public override object GetStateForUndo(object root)
        {
            PropertyObject parameter = (PropertyObject)root;
            bool logValue = parameter.GetValBoolean("Log", 0);
            string strategyType = parameter.GetValString("StrategyType", 0);
            string operation = parameter.GetValString("ParameterStepOperation", 0);
            string step = parameter.GetValString("StepExpr", 0);
            string count = parameter.GetValString("SweepPointsExpr", 0);

            return new UndoStateObject((string)GetValue(root), logValue, strategyType, operation, step, count);
        }

        public override void RestoreStateForUndo(object root, object stateObject)
        {
            UndoStateObject undoStateObject = stateObject as UndoStateObject;

            // The strategy is restored through the base class. The related fields are then written
            // back directly, which overwrites any values the restore or SetValue adjustments
            // produced.
            base.RestoreStateForUndo(root, undoStateObject.StrategyValue);
            PropertyObject parameter = (PropertyObject)root;

            parameter.SetValBoolean("Log", 0, undoStateObject.LogValue);
            parameter.SetValString("StrategyType", 0, undoStateObject.Mode);
            parameter.SetValString("ParameterStepOperation", 0, undoStateObject.Operation);
            parameter.SetValString("StepExpr", 0, undoStateObject.Step);
            parameter.SetValString("SweepPointsExpr", 0, undoStateObject.Count);
        }

        /// <summary>
        /// Immutable snapshot created by GetStateForUndo and consumed by RestoreStateForUndo.
        /// </summary>
        internal class UndoStateObject
        {
            public bool LogValue { get; }

            public string StrategyValue { get; }

            /// <summary>
            /// Holds the StrategyType field value, not the strategy.
            /// </summary>
            public string Mode { get; }

            public string Operation { get; }
            public string Step { get; }
            /// <summary>
            /// Holds the SweepPointsExpr text.
            /// </summary>
            public string Count { get; }

            public UndoStateObject(string strategyValue, bool logValue, string mode, string operation, string step, string count)
            {
                LogValue = logValue;
                StrategyValue = strategyValue;
                Operation = operation;
                Mode = mode;
                Step = step;
                Count = count;
            }
        }
    }

    /// <summary>
    /// Edits the StrategyType string field with only the base class behavior.
    /// </summary>
    internal class ParametricSweepParameterStrategyTypePropertySpecifier : BasicPropertySpecifier
    {
        public ParametricSweepParameterStrategyTypePropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "StrategyType", BasicPropertySpecifier.Type.kString, true)
        {
        }
    }

    /// <summary>
    /// Concrete StepPropertySpecifier that provides set/get of Count using bases dispatch.
    /// </summary>
    internal class ParametricSweepParameterArrayCountPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Source of the edit context used to evaluate and rebuild the array.
        /// </summary>
        private SweepParametersControl mSweepParametersControl;

        /// <summary>
        /// The stored field is the ArrayExpr expression text, but the value edited through this
        /// specifier is the array's element count.
        /// </summary>
        public ParametricSweepParameterArrayCountPropertySpecifier(SweepParametersControl control)
            : base("ArrayExpr")
        {
            mSweepParametersControl = control;
        }

        private string LookupString => this.PrimaryPropertyObjectPartDescriptor.PropertyLookupString;

        /// <summary>
        /// Returns whether the specified property can be edited.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Indicates whether the property at the specified index is editable.</returns>
        public bool IsEditable(object sweepParameter)
        {
            PropertyObject parameter = sweepParameter as PropertyObject;

            // Only parameters whose StrategyType is Static can have their count edited, on top of
            // the usual editability check.
            return IsPropertyEditable(parameter) && IsStaticParameter(parameter);
        }

        private bool IsStaticParameter(PropertyObject parameter)
        {
            // Exact, case-sensitive string comparison.
            return parameter.GetValString("StrategyType", 0) == "Static";
        }

        /// <summary>
        /// Gets the default value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Returns the default value for the property..</returns>
        public object GetDefaultValue(object sweepParameter)
        {
            return null;
        }

        /// <summary>
        /// Gets the value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Returns the value for the property.</returns>
        public object GetValue(object sweepParameter)
        {
            // Reports the number of elements in the array built from the expression, or 0 when no
            // array can be built.
            return GetArraySize(sweepParameter as PropertyObject);
        }

        /// <summary>
        /// Sets the value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <param name="newValue">The new value to set the subject to.</param>
        public void SetValue(object sweepParameter, object newValue)
        {
            // newValue must be a boxed int, or the cast throws.
            SetArraySize(sweepParameter as PropertyObject, (int)newValue);
        }

        /// <summary>
        /// Gets a value that will allow the state to be restored later to have this same value.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Application defined state object.</returns>
        public object GetStateForUndo(object sweepParameter)
        {
            // Stores the whole expression text, not the count. Undoing a resize therefore restores
            // the exact expression, including any elements that a smaller count had dropped.
            return (sweepParameter as PropertyObject).GetValString(LookupString, 0);
        }

        /// <summary>
        /// Restores that state of the property to a previous result from GetStateForUndo.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <param name="stateObject">The return value from <see cref="M:NationalInstruments.TestStand.Interop.UI.IPropertySpecifier.GetStateForUndo(NationalInstruments.TestStand.Interop.API.Object)" />.</param>
        public void RestoreStateForUndo(object sweepParameter, object stateObject)
        {
            (sweepParameter as PropertyObject).SetValString(LookupString, 0, (string)stateObject);
        }

        private int GetArraySize(PropertyObject parameter)
        {
            PropertyObject arrayValue = GetArrayFromExpression(parameter);
            // A null array counts as 0 elements.
            return arrayValue?.GetNumElements() ?? 0;
        }

        private void SetArraySize(PropertyObject parameter, int newSize)
        {
            // Builds the array fresh from the stored expression each time, so resizing starts from
            // the current expression.
            PropertyObject arrayValue = GetArrayFromExpression(parameter);
            if (arrayValue == null)
            {
                // No array specs available, so can't set the count.
                throw new System.Runtime.InteropServices.COMException("", -17300);
            }

            // Resizes the evaluated array in place. For example, an expression holding three
            // elements resized to 5 keeps the first three and adds two more.
            arrayValue.SetNumElements(newSize, 0);

            // Turns the resized object back into expression text, which replaces ArrayExpr. After
            // a resize the stored expression always reflects the new element count.
            string arrayExpression = PropertyObjectUtilities.GetExpressionForProperty(arrayValue);
            parameter.SetValString(LookupString, 0, arrayExpression);
        }

        /// <summary>
        /// Builds a PropertyObject array from ArrayExpr. An empty expression, or one that is "{}"
        /// once whitespace is removed, produces a new empty array of the parameter's specification
        /// type. Any other expression is evaluated in the edit context.
        /// </summary>
        private PropertyObject GetArrayFromExpression(PropertyObject parameter)
        {
            SequenceContext parameterConfigurationContext = mSweepParametersControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;

            PropertyValueTypes propertyValueTypes;
            PropertyRepresentations propertyRepresentations;
            string typeName;
            string[] enumeratedTypeNames;
            SweepLoopUtilities.GetSpecificationDataTypeValue(parameter, parameterConfigurationContext.Engine, out propertyValueTypes, out propertyRepresentations, out typeName, out enumeratedTypeNames);

            string arrayExpression = parameter.GetValString("ArrayExpr", 0);
            // With whitespace removed, both "{ }" and "  " are treated as empty.
            arrayExpression = RemoveAllWhiteSpace(arrayExpression);
            PropertyObject arrayValue;

            if (string.IsNullOrEmpty(arrayExpression) || arrayExpression == "{}")
            {
                // A named type, such as a container or enumeration, makes the empty array an
                // Object array of that type, whatever value type the specification reported.
                if (!string.IsNullOrEmpty(typeName))
                {
                    propertyValueTypes = PropertyValueTypes.PropValType_Object;
                }

                // The second argument requests an array, so the empty result still supports
                // SetNumElements.
                arrayValue = parameterConfigurationContext.Engine.NewPropertyObject(propertyValueTypes, true, typeName, 0);

                // The numeric representation is applied only when the element type stayed Double.
                if (propertyValueTypes == PropertyValueTypes.PropValType_Double)
                {
                    arrayValue.Type.Representation = propertyRepresentations;
                }
            }
            else
            {
                // A non-empty expression is evaluated, and the result may be null, in which case
                // GetArraySize reports 0 and SetArraySize throws.
                arrayValue = SweepLoopUtilities.EvaluateParameterArrayExpression(parameter, parameterConfigurationContext, true);
            }

            return arrayValue;
        }

        private string RemoveAllWhiteSpace(string stringToProcess)
        {
            stringToProcess = stringToProcess.Trim();
            // Removes interior whitespace as well, for example "{ 1, 2 }" becomes "{1,2}".
            stringToProcess = string.Concat(stringToProcess.Where(c => !char.IsWhiteSpace(c)));
            return stringToProcess;
        }
    }

    /// <summary>
    /// Concrete StepPropertySpecifier that provides set/get of Static values using bases dispatch.
    /// </summary>
    internal class ParametricSweepParameterStaticPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Field lookup string given to the base constructor. It selects which parameter field this
        /// specifier reads and writes, for example ConstantExpr.
        /// </summary>
        private string LookupString => this.PrimaryPropertyObjectPartDescriptor.PropertyLookupString;

        /// <summary>
        /// Gets the set of possible enumeration values corresponding to the UI Enumeration Types assigned to the sweepParameters.
        /// This will be used to determine if the input string corresponds to one of the String presentations for the enumuration value.
        /// </summary>
        public List<string> EnumValues
        {
            // Enumeration names passed to GetParsedValueOrDefault when text input is converted;
            // null when none were given to the constructor.
            get => mEnumValues;
            set => mEnumValues = value;
        }

        private readonly SweepParametersControl mControl;
        private List<string> mEnumValues;

        public ParametricSweepParameterStaticPropertySpecifier(SweepParametersControl control, string lookupString, string[] enumValues = null)
             : base(lookupString)
        {
            mControl = control;

            // Stays null when no enumeration values are supplied.
            if(enumValues != null)
               mEnumValues = enumValues.ToList();
        }

        /// <summary>
        /// Returns whether the specified property can be edited.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Indicates whether the property at the specified index is editable.</returns>
        public bool IsEditable(object sweepParameter)
        {
            PropertyObject parameter = sweepParameter as PropertyObject;

            return IsPropertyEditable(parameter);
        }

        /// <summary>
        /// Gets the default value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Returns the default value for the property..</returns>
        public object GetDefaultValue(object sweepParameter)
        {
            return null;
        }

        /// <summary>
        /// Gets the value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Returns the value for the property.</returns>
        public virtual object GetValue(object sweepParameter)
        {
            // Evaluates the stored expression in the edit context, then formats it for display
            // using the parameter's settings.
            string unformattedValue = GetUnformattedValueFromExpression(sweepParameter);
            return SweepLoopUtilities.GetFormattedValue(sweepParameter as PropertyObject, unformattedValue);
        }

        /// <summary>
        /// Sets the value for the specified property.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <param name="newValue">The new value to set the subject to.</param>
        public void SetValue(object sweepParameter, object newValue)
        {
            // Converts the entered value into expression text that fits the parameter's data type,
            // writes it, and unless the field is ConstantExpr recomputes step or count, because
            // those depend on range values.
            PropertyObject parameter = sweepParameter as PropertyObject;
            Engine engine = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Engine;

            string dataType = SweepLoopUtilities.GetSpecificationDataTypeValue(parameter, engine, out PropertyValueTypes propertyValueTypes, out PropertyRepresentations propertyRepresentations, out string typeName, out string[] enumeratedTypeNames);
            string normalizedExpress = string.Empty;

            if (propertyValueTypes == PropertyValueTypes.PropValType_Double)
            {
                string stringValue = Convert.ToString(newValue);

                // Only the exact strings "INF" and "-INF" become infinities; any other input
                // object passes through unchanged.
                newValue= stringValue == "INF" ? double.PositiveInfinity : stringValue == "-INF" ? double.NegativeInfinity : newValue;

                // For lookups that need coercion, the text is first run through GetFormattedValue.
                // The original string is used here, not the value that may have been replaced with
                // an infinity.
                string convertedValue = SweepLoopUtilities.IsCoerceNeeded(LookupString) ? SweepLoopUtilities.GetFormattedValue(parameter, stringValue)
                                    : stringValue;

                // An empty converted string leaves normalizedExpress empty, so nothing is written
                // for a Double parameter.
                if (!string.IsNullOrEmpty(convertedValue))
                {
                    // A value that parses to an infinity is stored as the literal INF or -INF.
                    // Every other value goes through GetParsedValueOrDefault with the parameter's
                    // type and enumeration names.
                    if (!(double.TryParse(Convert.ToString(newValue), out double doubleValue) && Double.IsInfinity(doubleValue)))
                    {
                        normalizedExpress = SweepLoopUtilities.GetParsedValueOrDefault(engine, convertedValue, dataType, typeName, this.mEnumValues);
                    }
                    else
                    {
                        normalizedExpress = Double.IsPositiveInfinity(Convert.ToDouble(newValue)) ? "INF" : "-INF";
                    }
                }
            }
            else
            {
                // Non-Double types are parsed straight from the input's string form.
                normalizedExpress = SweepLoopUtilities.GetParsedValueOrDefault(engine, Convert.ToString(newValue), dataType, typeName, this.mEnumValues);
            }

            // An empty result is written only for String parameters. For other types an empty or
            // unparseable input leaves the stored expression unchanged.
            if (!string.IsNullOrEmpty(normalizedExpress) || dataType == "String")
            {
                parameter.SetValString(LookupString, 0, normalizedExpress);
            }

            if (!LookupString.Equals("ConstantExpr"))
            {
                // The count and step depend on the range values, thus if they are the ones that change, then the count and step should be re checked.
                SequenceContext parameterConfigurationContext = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
                SweepLoopUtilities.SetStepOrCountValue(parameter, parameterConfigurationContext);
            }
        }

        /// <summary>
        /// Gets a value that will allow the state to be restored later to have this same value.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <returns>Application defined state object.</returns>
        public object GetStateForUndo(object sweepParameter)
        {
            // The snapshot is the evaluated value, not the raw expression, so restoring passes it
            // back through SetValue's normalization.
            return GetUnformattedValueFromExpression(sweepParameter);
        }

        /// <summary>
        /// Restores that state of the property to a previous result from GetStateForUndo.
        /// </summary>
        /// <param name="sweepParameter">The context of this property.</param>
        /// <param name="stateObject">The return value from <see cref="M:NationalInstruments.TestStand.Interop.UI.IPropertySpecifier.GetStateForUndo(NationalInstruments.TestStand.Interop.API.Object)" />.</param>
        public void RestoreStateForUndo(object sweepParameter, object stateObject)
        {
            // SetValue does not write an empty result for non-String types, so the field is
            // cleared first to make an undo back to an empty value take effect.
            if (string.IsNullOrEmpty(stateObject as string))
            {
                (sweepParameter as PropertyObject).SetValString(LookupString, 0, string.Empty);
            }
            // Also recomputes step or count, as any SetValue does for fields other than
            // ConstantExpr.
            SetValue(sweepParameter, stateObject);
        }

        /// <summary>
        /// Evaluates the field named by LookupString on this parameter in the current edit context
        /// and returns the result as text.
        /// </summary>
        internal string GetUnformattedValueFromExpression(object sweepParameter)
        {
            PropertyObject parameter = sweepParameter as PropertyObject;
            SequenceContext parameterConfigurationContext = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;

            return SweepLoopUtilities.GetEvaluateExpressionValue(parameter, parameterConfigurationContext, LookupString);
        }
    }

    /// <summary>
    /// Implements IPropertySpecifier to implement support for Value Table editing support.
    /// </summary>
    internal class ParametricSweepParameterStrategyValuesPropertySpecifier : StepPropertySpecifier, IPropertySpecifier, ICustomizedRedo
    {
        /// <summary>
        /// Supplies the edit context and the sweep session manager used to compute the values.
        /// </summary>
        private SweepParametersControl mControl;

        /// <summary>
        /// The lookup string is empty because the value is a List&lt;string&gt; of the strategy's
        /// values, while SetValue writes to ArrayExpr.
        /// </summary>
        public ParametricSweepParameterStrategyValuesPropertySpecifier(SweepParametersControl control)
              : base(string.Empty)
        {
            mControl = control;
        }

        public object GetDefaultValue(object sweepParameter)
        {
            return null;
        }

        public bool IsEditable(object sweepParameter)
        {
            return IsPropertyEditable(sweepParameter);
        }

        /// <summary>
        /// Both values must be List&lt;string&gt;. They are equal only when they hold the same
        /// strings in the same order; the count check simply fails fast when the lengths differ.
        /// </summary>
        public override bool AreValuesEqual(object value1, object value2)
        {
            List<string> list1 = (List<string>)value1;
            List<string> list2 = (List<string>)value2;

            return (list1.Count == list2.Count && list1.SequenceEqual(list2));
        }

        public object GetValue(object sweepParameter)
        {
            PropertyObject parameter = sweepParameter as PropertyObject;
            SequenceContext parameterConfigurationContext = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext; 
            bool isArrayFilled;
            bool hasWarnings;
            bool hasErrors;
            ulong sampleCount;
            string evaluationError;

            // Computes the value list with no error collection and both flags false. The fill,
            // warning, error, sample-count and error-text results are discarded.
            return SweepLoopUtilities.GetStrategyValues(parameter, parameterConfigurationContext,
                () => { return mControl.SweepSessionManager; }, (List<SweepLoopUtilities.SweepErrorInfo>)null, false, false,
                out isArrayFilled, out hasWarnings, out hasErrors, out sampleCount, out evaluationError);
        }

        /// <summary>
        /// Serializes the edited list into an ArrayExpr literal, formatting each item for the
        /// parameter's type. For a String parameter, the list a, b becomes {"a","b"}. For a 64-bit
        /// signed integer, the list 5 becomes {5i64}.
        /// </summary>
        public void SetValue(object sweepParameter, object newValue)
        {
            PropertyObject parameter = sweepParameter as PropertyObject;
            List<string> stringValues = (List<string>)newValue;
            SequenceContext parameterConfigurationContext = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
            string dataType = SweepLoopUtilities.GetSpecificationDataTypeValue(parameter, parameterConfigurationContext.Engine, 
                out PropertyValueTypes propertyValueTypes, out PropertyRepresentations propertyRepresentations, out string typeName, 
                out string[] enumeratedTypeNames);
            string arrayExpress = "{";

            for (int i = 0; i < stringValues.Count; i++)
            {
                if (i > 0)
                {
                    arrayExpress += ",";
                }

                string itemValue = stringValues[i];

                itemValue = GetFormattedArrayExpressionValue(dataType, propertyValueTypes, typeName, itemValue);

                arrayExpress += itemValue;
            }

            arrayExpress += "}";

            // An empty list stores an empty expression rather than "{}".
            if (stringValues.Count == 0)
            {
                arrayExpress = string.Empty;
            }

            parameter.SetValString("ArrayExpr", 0, arrayExpress);
        }

        /// <summary>
        /// Converts one entered item into expression syntax based on the specification name and
        /// value type.
        /// </summary>
        internal static string GetFormattedArrayExpressionValue(string specificationValue, PropertyValueTypes valueType, string typeName, string itemValue)
        {
            if (specificationValue == "String" || specificationValue == "Path")
            {
                // Special characters are escaped before the item is wrapped in double quotes, so
                // text containing quotes stays a single string literal.
                itemValue = FormattableString.Invariant($"\"{MiscUtil.EscapeSpecialChars(itemValue, false)}\"");
            }
            else if (specificationValue == "64-bit signed integer")
            {
                // Adds a suffix so the literal is read as a 64-bit signed integer.
                itemValue += "i64";
            }
            else if (specificationValue == "64-bit unsigned integer")
            {
                itemValue += "ui64";
            }
            else if (valueType == PropertyValueTypes.PropValType_I32)
            {
                // A valid identifier such as Red becomes Enums.<typeName>.Red. Any other text is
                // wrapped in an Enum(...) call built from the converted type name and item text.
                if (MiscUtil.IsValidIdentifier(itemValue))
                {
                    itemValue = FormattableString.Invariant($"Enums.{typeName}.{itemValue}");
                }
                else
                {
                    itemValue = "Enum(" + MiscUtil.ConvertStringToExpression(typeName) + ", " + MiscUtil.ConvertStringToExpression(itemValue) + ")";
                }
            }
            // Items of other types, such as a double "1.5", are returned unchanged.
            return itemValue;
        }

        public object GetStateForUndo(object sweepParameter)
        {
            // Stores the raw ArrayExpr text, so undo restores the exact expression rather than a
            // rebuilt one.
            return (sweepParameter as PropertyObject).GetValString("ArrayExpr", 0);
        }

        public void RestoreStateForUndo(object sweepParameter, object stateObject)
        {
            (sweepParameter as PropertyObject).SetValString("ArrayExpr", 0, (string)stateObject);
        }

        /// <summary>
        /// Part of ICustomizedRedo; it returns true for every instance.
        /// </summary>
        public bool UseUndoStateForRedo
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// ComboBoxPropertyPanelCellBinderEx supporting values for the specific sweep parameter types.
    /// </summary>
    internal class ParametricSweepParameterNumericFormatCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        /// <summary>
        /// Translator key for this binder's command description.
        /// </summary>
        private const string CommandDescriptionTag = "EDIT_PARAMETER_NUMERIC_FORMAT";
        private string mNumericFormatRealDisplayText;
        private string mNumericFormatIntegerDisplayText;
        private string mNumericFormatUnsignedIntegerDisplayText;
        private string mNumericFormatHexadecimalDisplayText;
        private string mNumericFormatOctalDisplayText;
        private string mNumericFormatBinaryDisplayText;
        private string mNumericFormatDefaultDisplayText;

        /// <summary>
        /// All display texts are translated once here, then reused whenever the item list is
        /// rebuilt.
        /// </summary>
        public ParametricSweepParameterNumericFormatCellBinder(ParametricSweepParameterNumericFormatPropertySpecifier specifier, ITranslator translator)
            : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            mNumericFormatRealDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_REAL");
            mNumericFormatIntegerDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_INTEGER");
            mNumericFormatUnsignedIntegerDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_UNSIGNED_INTEGER");
            mNumericFormatHexadecimalDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_HEXADECIMAL");
            mNumericFormatOctalDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_OCTAL");
            mNumericFormatBinaryDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_BINARY");
            mNumericFormatDefaultDisplayText = translator.Translate("PARAMETER_NUMERIC_FORMAT_DEFAULT");
            // Uses the panel of the control that owns the specifier.
            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
            HighlightNonDefaultValues = false;
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // The items are rebuilt before each message, so the list always follows the data type
            // of the parameter being shown.
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems(propertySource);
            base.MessageItem(ref msg, propertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // Rebuilt again on input window creation, for the same reason.
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems(propertySource);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Returns seven format choices only for the 64-bit floating point, signed and unsigned
        /// integer types. A String parameter, or a null data type, gets an empty list. The default
        /// choice stores an empty string.
        /// </summary>
        private IEnumerable<TSComboBoxItem> GetComboBoxItems(IPropertySource propertySource)
        {
            var items = new List<TSComboBoxItem>();

            string dataType = SweepLoopUtilities.GetParameterSpecificationDataType(propertySource);

            if (dataType != null)
            {
                if (dataType == "64-bit floating point" ||
                    dataType == "64-bit signed integer" ||
                    dataType == "64-bit unsigned integer")
                {
                    items.AddRange(new[]
                    {
                        new TSComboBoxItem(mNumericFormatRealDisplayText, "%f"),
                        new TSComboBoxItem(mNumericFormatIntegerDisplayText, "%i"),
                        new TSComboBoxItem(mNumericFormatUnsignedIntegerDisplayText, "%u"),
                        new TSComboBoxItem(mNumericFormatHexadecimalDisplayText, "%#x"),
                        new TSComboBoxItem(mNumericFormatOctalDisplayText, "%#o"),
                        new TSComboBoxItem(mNumericFormatBinaryDisplayText, "%#b"),
                        new TSComboBoxItem(mNumericFormatDefaultDisplayText, string.Empty)
                    });
                }
            }

            return items;
        }
    }

    /// <summary>
    /// Concrete PropertySpecifierBase that provides set/get of values using bases dispatch.
    /// </summary>
    internal class ParametricSweepParameterNumericFormatPropertySpecifier : BasicPropertySpecifier
    {
        /// <summary>
        /// Edits the NumericFormat string field of a parameter.
        /// </summary>
        public ParametricSweepParameterNumericFormatPropertySpecifier(SweepParameterConfigurationControl control)
               : base(control, "NumericFormat", BasicPropertySpecifier.Type.kString, true)
        {
        }

        /// <summary>
        /// Undo captures a full clone of the parameter object instead of only the format string,
        /// with a wait cursor shown during the copy.
        /// </summary>
        public override object GetStateForUndo(object parameter)
        {
            using (new AutoWaitCursor())
            {
                return ClonePropertyObject((PropertyObject)parameter);
            }
        }

        /// <summary>
        /// Replaces the parameter's content with the clone taken by GetStateForUndo.
        /// </summary>
        public override void RestoreStateForUndo(object parameter, object stateObject)
        {
            using (new AutoWaitCursor())
            {
                ReplacePropertyObject((PropertyObject)parameter, (PropertyObject)stateObject);
            }
        }

        /// <summary>
        /// Reported as true, which matches the whole-object snapshot used for undo.
        /// </summary>
        public override bool ChangesStructure => true;
    }
    
    /// <summary>
    /// ComboBoxPropertyPanelCellBinderEx supporting values for the specific parameter strategies.
    /// </summary>
    internal class ParametricSweepParameterStrategyCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        private const string CommandDescriptionTag = "EDIT_PARAMETER_STRATEGY";
        private ITranslator mTranslator;
        /// <summary>
        /// Kept so the start/stop check can reach the owning configuration control.
        /// </summary>
        private ParametricSweepParameterStrategyPropertySpecifier mSpecifier;

        public ParametricSweepParameterStrategyCellBinder(ParametricSweepParameterStrategyPropertySpecifier specifier, ITranslator translator)
            : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            mTranslator = translator;
            mSpecifier = specifier;

            // The ComboBoxItems are re-set depending on the parameter input, so the start/stop strategies are only listed when they apply.
            EnumerationItem[] items = new[]
            {
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_START_STOP_STEP"),"StartStopStep"),
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_START_STOP_NUM_POINTS"),"StartStopNumPoints"),
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_ARRAY"),"Array"),
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_CONSTANT"),"Constant"),
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_STREAM"),"Stream"),
               new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_USE_EXISTING_VALUE"),"UseExistingValue")
            };

            this.ComboBoxProperties.ComboBoxItems = items;

            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;

            HighlightNonDefaultValues = false;
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // Re-filtered on every message, so the start/stop choices appear or disappear as the
            // selection changes.
            ComboBoxProperties.ComboBoxItems = ComboBoxItems;
            base.MessageItem(ref msg, propertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            ComboBoxProperties.ComboBoxItems = ComboBoxItems;
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Start/stop strategies come first and are included only when every selected parameter has
        /// a numeric specification. Array, Constant, Stream and UseExistingValue are always listed.
        /// </summary>
        private IEnumerable<TSComboBoxItem> ComboBoxItems
        {
            get
            {
                var items = new List<TSComboBoxItem>();

                if (ShouldDisplayStartStopMenuItems)
                {
                    items.AddRange(new[]
                    {
                        new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_START_STOP_STEP"), "StartStopStep"),
                        new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_START_STOP_NUM_POINTS"), "StartStopNumPoints"),
                    });
                }

                items.AddRange(new[]
                {
                   new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_ARRAY"), "Array"),
                   new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_CONSTANT"), "Constant"),
                   new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_STREAM"), "Stream"),
                   new TSComboBoxItem(mTranslator.Translate("PARAMETER_STRATEGY_USE_EXISTING_VALUE"), "UseExistingValue")
                });

                return items;
            }
        }

        private bool ShouldDisplayStartStopMenuItems
        {
            // Assumes the owning control is a ParametricSweepParameterConfigurationControl; any
            // other type makes the cast throw.
            get => ((ParametricSweepParameterConfigurationControl) mSpecifier.SweepLoopParameterUserControl).DoesAllSelectedParametersHasNumericSpecification;
        }
    }

    /// <summary>
    /// Concrete PropertySpecifierBase that provides set/get of values using bases dispatch.
    /// </summary>
    internal class ParametricSweepParameterStepOperationPropertySpecifier : BasicPropertySpecifier
    {
        /// <summary>
        /// Edits the ParameterStepOperation string field.
        /// </summary>
        public ParametricSweepParameterStepOperationPropertySpecifier(SweepParameterConfigurationControl control)
               : base(control, "ParameterStepOperation", BasicPropertySpecifier.Type.kString, false)
        {
        }

        /// <summary>
        /// The operation is written first, then step or count is recomputed, so the new operation
        /// is used in the recompute.
        /// </summary>
        public override void SetValue(object root, object newValue)
        {
            base.SetValue(root, newValue);
            // Reaches the edit context through the left control's step settings panel.
            SequenceContext parameterConfigurationContext = this.SweepLoopParameterUserControl.LeftControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;

            SweepLoopUtilities.SetStepOrCountValue(root as PropertyObject, parameterConfigurationContext);
        }
    }
}
