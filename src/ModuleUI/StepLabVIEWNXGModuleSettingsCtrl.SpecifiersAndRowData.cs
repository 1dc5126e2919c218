/*
 * Nested helper types for the LabVIEW NXG step settings control that feed the parameter grid of
 * the property panel. Method specifiers run once per selected parameter: one merges
 * mapping-validity results and messages, and one deletes unused array elements while saving an
 * undo snapshot. Property specifiers read and write single cells: the value (showing enum names
 * for numeric literals), pass-as-binary-string, caption with array bounds, and direction text,
 * plus project and GLL path setters that swallow COM errors. The root data creates a
 * LabVIEWNXGParameterRowData for each row. Each row orders its children as complex real part, then
 * imaginary part, then Elements, and its child count and lookup-string resolution follow that same
 * order.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Runtime.InteropServices;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
    {
        #region Method Schema Classes

        /// <summary>
        /// Merges the mapping-validity result of several selected parameters into one answer: a
        /// shared bool when all agree, or null when they differ, with the combined messages carried
        /// in arguments[0].
        /// </summary>
        private class ParameterIsMappingValidMethodSpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier, NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier
        {
            #region IMethodSpecifer2 Interface Implementations

            public void Invoke(int index, NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
            {
                // Index 0 always runs and seeds the result. A later index runs only while no
                // disagreement has been found, because a disagreement sets returnValue to null.
                if (index == 0 || returnValue != null)
                {
                    string returnString;
                    // The bool is whatever IsParameterMappingValid returns, and returnString
                    // receives its message; the variable name is kept as written.
                    bool returnError = this.GetLabVIEWNXGParameter(parameterObject).IsParameterMappingValid(out returnString);

                    // Example with three parameters returning true, true, false: index 0 sets true
                    // and message A, index 1 agrees and appends message B, and index 2 differs, so
                    // the result becomes null with an empty message.
                    if (index == 0)
                    {
                        returnValue = returnError;
                        // arguments[0] is the channel that returns the message text to the caller
                        // of the specifier.
                        arguments[0] = returnString;
                    }
                    else if ((bool)returnValue != returnError)
                    {
                        // Null marks a mixed selection, and the guard above then skips every
                        // remaining index.
                        returnValue = null;
                        arguments[0] = string.Empty;
                    }
                    else
                    {
                        // A message is appended on a new line only when it is non-empty and not
                        // already in the accumulated text, so identical messages from many
                        // parameters appear once.
                        if (!string.IsNullOrEmpty(returnString) && !arguments[0].ToString().Contains(returnString))
                            arguments[0] = arguments[0]?.ToString() + "\n" + returnString;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Modifying specifier that removes unused array elements from a parameter. The undo pair
        /// snapshots and restores the underlying parameter object reached through GetParameter().
        /// </summary>
        private class DeleteUnusedArrayElementsMethodSpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier, NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier, NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier<NationalInstruments.TestStand.Interop.API.PropertyObject>
        {
            #region IMethodSpecifer2 Interface Implementations

            public bool Invoke(int index, NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject, ref object invokeData, object[] arguments)
            {
                // The bool from DeleteUnusedArrayElements is passed straight back to the caller.
                return this.GetLabVIEWNXGParameter(parameterObject).DeleteUnusedArrayElements();
            }

            public override object GetStateForUndo(NationalInstruments.TestStand.Interop.API.PropertyObject paramObject, object[] arguments)
            {
                // The AutoWaitCursor lives only for the using block, which wraps the possibly slow
                // clone.
                using (new NationalInstruments.TestStand.TSUtils.AutoWaitCursor())
                {
                    // The snapshot is a clone taken before the change. RestoreStateForUndo must
                    // reach the same object through GetParameter().AsPropertyObject() so that the
                    // replacement lands where the clone came from.
                    return PropertySpecifierBase.ClonePropertyObject(this.GetLabVIEWNXGParameter(paramObject).GetParameter().AsPropertyObject());
                }
            }

            public override void RestoreStateForUndo(NationalInstruments.TestStand.Interop.API.PropertyObject paramObject, object stateObject)
            {
                using (new NationalInstruments.TestStand.TSUtils.AutoWaitCursor())
                {
                    // If stateObject is not a PropertyObject, the as cast passes null to
                    // ReplacePropertyObject.
                    PropertySpecifierBase.ReplacePropertyObject(this.GetLabVIEWNXGParameter(paramObject).GetParameter().AsPropertyObject(), stateObject as PropertyObject);
                }
            }

            #endregion
        }

        #endregion

        #region Property Schema Classes

        /// <summary>
        /// Value-column specifier. It displays the default or configured expression, shows enum
        /// constants by name, and after edits to a cluster member it recomputes the cluster's array
        /// mapping.
        /// </summary>
        private class ParameterValuePropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterValueExprPropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier
        {
            /// <summary>
            /// The parent control supplies the Engine used for expression evaluation and the
            /// SelectedSteps edit context used for cluster remapping.
            /// </summary>
            private StepLabVIEWNXGModuleSettingsCtrl mParentControl;
            private string mUseConfiguredValueText;

            /// <summary>
            /// Create property ctrl register instance
            /// </summary>
            /// <param name="parentControl">StepLabVIEWNXGModuleSettingsCtrl</param>
            /// <param name="useConfiguredValueText">Translated Text</param>
            public ParameterValuePropertySpecifier(StepLabVIEWNXGModuleSettingsCtrl parentControl, string useConfiguredValueText)
            {
                this.mParentControl = parentControl;
                this.mUseConfiguredValueText = useConfiguredValueText;
            }

            /// <summary>
            /// IPropertySpecifer Interface Implementations
            /// </summary>
            /// <param name="paramObject">Parameter Value</param>
            public override object GetValue(object paramObject)
            {
                string text;
                // The text shown is DefaultValue while UseDefaultValue is set, and ValueExpr
                // otherwise.
                NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter labVIEWNXGParameter = this.GetLabVIEWNXGParameter(paramObject);
                if (labVIEWNXGParameter.UseDefaultValue)
                    text = labVIEWNXGParameter.DefaultValue;
                else
                    text = labVIEWNXGParameter.ValueExpr ;

                NationalInstruments.TestStand.Interop.API.PropertyObject[] enumValues = labVIEWNXGParameter.EnumValues;

                // if the parameter is an enum, convert the UseDefaultValue text to the enum constant text
                if (enumValues != null && enumValues.Length > 0)
                {
                    // The wrapper is only used to test and evaluate the text; the parameter itself
                    // is not changed.
                    NationalInstruments.TestStand.TSUtils.ExpressionWrapper expression = new NationalInstruments.TestStand.TSUtils.ExpressionWrapper(this.mParentControl.Engine);
                    expression.Text = text;

                    // Only numeric literals are mapped to enum names. Any other expression, such
                    // as a variable reference, falls through and is returned unchanged.
                    if (CommonUtility.IsNumericLiteral(expression))
                    {
                        NationalInstruments.TestStand.Interop.API.EvaluationTypes validTypes =
                            labVIEWNXGParameter.ValidEvaluationTypes;
                        // A throwaway unnamed number property, passed only as the first argument
                        // of Evaluate.
                        NationalInstruments.TestStand.Interop.API.PropertyObject dummyVariable =
                            this.mParentControl.Engine.NewPropertyObject(
                                NationalInstruments.TestStand.Interop.API.PropertyValueTypes.PropValType_Number, false,
                                string.Empty, 0);
                        NationalInstruments.TestStand.Interop.API.PropertyObject po = expression.Expression.Evaluate(dummyVariable, 0);
                        // The evaluated result must exist and have a numeric representation that
                        // the parameter allows, or no enum lookup is done.
                        if (po != null && Array.IndexOf(validTypes.AllowedRepresentations, po.Type.Representation) >= 0)
                        {
                            foreach (NationalInstruments.TestStand.Interop.API.PropertyObject enumValue in enumValues)
                            {
                                // The first enum constant equal to the value wins. For example,
                                // with constants Red = 0 and Green = 1 and the text 1, the display
                                // becomes "Green" with its quotes.
                                if (enumValue.IsEqualTo(po, 0))
                                {
                                        // the key to get the enum's name from the enum's value
                                        return "\"" + enumValue.Name + "\"";
                                }
                            }
                        }
                    }
                }

                // Reached for non-enum parameters, non-literal text, disallowed representations,
                // or a value that matches no constant.
                return text;
            }

            public override void SetValue(object paramObject, object newValue)
            {
                NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter labVIEWNXGParameter = this.GetLabVIEWNXGParameter(paramObject);
                // Any new value is stored as its string form in ValueExpr. Note that this sets the
                // expression even if UseDefaultValue is on, although IsEditable blocks editing in
                // that case.
                labVIEWNXGParameter.ValueExpr = newValue.ToString();

                // If the item changed is a cluster member, recompute the mapping of arrays within the cluster
                if (labVIEWNXGParameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster)
                    labVIEWNXGParameter.UpdateClusterMapping(this.mParentControl.SelectedSteps.EditManager.EditContext);
            }

            public override bool IsEditable(object paramObject)
            {
                NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter labVIEWNXGParameter = this.GetLabVIEWNXGParameter(paramObject);

                // if the Use Default value is TRUE, or the variant is parameter and is an array
                // don't allow to change, display the default value or the variant Array
                if (labVIEWNXGParameter.UseDefaultValue || (labVIEWNXGParameter.PartiallySpecified && labVIEWNXGParameter.IsArray))
                    return false;

                // Otherwise the base specifier decides.
                return base.IsEditable(paramObject);
            }

            public override object GetStateForUndo(object paramObject)
            {
                // Unlike the method specifier, this snapshots the whole parameter property object,
                // not the object returned by GetParameter().
                return PropertySpecifierBase.ClonePropertyObject(this.GetLabVIEWNXGParameter(paramObject).AsPropertyObject());
            }

            public override void RestoreStateForUndo(object paramObject, object stateObject)
            {
                PropertySpecifierBase.ReplacePropertyObject(this.GetLabVIEWNXGParameter(paramObject).AsPropertyObject(), stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject);
            }
        }

        /// <summary>
        /// Adds undo support only, snapshotting and restoring the whole parameter property object
        /// in the same way as the value specifier.
        /// </summary>
        private class ParameterPassAsBinaryStringPropertySpecifier : LabVIEWNXGParameterPassAsBinaryStringPropertySpecifier
        {
            public override object GetStateForUndo(object paramObject)
            {
                return PropertySpecifierBase.ClonePropertyObject(this.GetLabVIEWNXGParameter(paramObject).AsPropertyObject());
            }

            public override void RestoreStateForUndo(object paramObject, object stateObject)
            {
                PropertySpecifierBase.ReplacePropertyObject(this.GetLabVIEWNXGParameter(paramObject).AsPropertyObject(), stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject);
            }
        }
 
        /// <summary>
        /// Project-path setter whose COM failures are handled quietly: HandlingOption reports
        /// CatchAndReturn, and SetValue discards any COMException from the base setter.
        /// </summary>
        internal class CustomLabVIEWNXGModuleProjectPathPropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGModuleProjectPathPropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.ICOMExceptionHandler
        {
            #region ICOMExceptionHandler Interface

            public NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption HandlingOption
            {
                get
                {
                    return NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption.CatchAndReturn;
                }
            }

            #endregion

            public override void SetValue(object stepObject, object newValue)
            {
                try
                {
                    // Only COMException is caught; any other exception type still propagates to
                    // the caller.
                    base.SetValue(stepObject, newValue);
                }
                catch (COMException)
                {
                    // do nothing and don't display an error message
                }
            }
        }

        /// <summary>
        /// GLL-path twin of the project-path specifier, with the same CatchAndReturn option and the
        /// same silent COMException handling.
        /// </summary>
        internal class CustomLabVIEWNXGModuleGLLPathPropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGModuleGLLPathPropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.ICOMExceptionHandler
        {
            #region ICOMExceptionHandler Interface

            public NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption HandlingOption
            {
                get
                {
                    return NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption.CatchAndReturn;
                }
            }

            #endregion

            public override void SetValue(object stepObject, object newValue)
            {
                try
                {
                    base.SetValue(stepObject, newValue);
                }
                catch (COMException)
                {
                    // do nothing and don't display an error message
                }
            }
        }

        /// <summary>
        /// Caption specifier that adds the translated array-bounds text to array parameters.
        /// </summary>
        private class ParameterParameterCaptionPropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterParameterCaptionPropertySpecifier
        {
            private NationalInstruments.TestStand.SeqEdit.Support.ITranslator mTranslator;

            public ParameterParameterCaptionPropertySpecifier(NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator)
            {
                this.mTranslator = translator;
            }

            public override object GetValue(object paramObject)
            {
                NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter labVIEWNXGParameter = this.GetLabVIEWNXGParameter(paramObject);
                string text = labVIEWNXGParameter.ParameterCaption;

                if (labVIEWNXGParameter.IsArray)
                {
                    // The parent decides whether bounds are shown. A parameter with no parent, or
                    // one under a ComplexParts container, keeps its bare caption.
                    PropertyObject parentProp = labVIEWNXGParameter.AsPropertyObject().Parent;
                    // Example: an array captioned data, not under ComplexParts, is shown as data
                    // followed by a space and the bounds string from GetArrayBoundsDisplayString.
                    if ((parentProp != null) && (parentProp.Name != ("ComplexParts")))
                        text = text + " " + LabVIEWNXGParameterUtils.GetArrayBoundsDisplayString(labVIEWNXGParameter, this.mTranslator);
                }

                return text;
            }
        }

        // Support for creating the string from parameter enum NationalInstruments.TestStand.Interop.AdapterAPI
        private class ParameterDirectionPropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterParameterCaptionPropertySpecifier
        {
            /// <summary>
            /// The translated direction strings are fetched once in the constructor and reused for
            /// every row.
            /// </summary>
            private string directionIn;
            private string directionOut;
            private string directionDefault;

            public ParameterDirectionPropertySpecifier(NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator)
            {
                directionIn = translator.Translate("PARAMETER_DIRECTION_IN", "LVNXG_ADAPTER");
                directionOut = translator.Translate("PARAMETER_DIRECTION_OUT", "LVNXG_ADAPTER");
                directionDefault = translator.Translate("PARAMETER_DIRECTION_DEFAULT", "LVNXG_ADAPTER");
            }

            // Convert the LVModuleAdapterAPIConstant to its string equivelant to display it in the tree
            public string ConvertDirection(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections direction)
            {
                string newDirection;
                // In and Out map to their translated strings. Every other direction value,
                // including unknown ones, shows as empty text.
                switch (direction)
                {
                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections.LabVIEWNXGParameterDirections_In:
                        newDirection = directionIn;
                        break;

                    case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections.LabVIEWNXGParameterDirections_Out:
                        newDirection = directionOut;
                        break;

                    default:
                        newDirection = string.Empty;
                        break;
                }
                return newDirection;
            }

            public override object GetValue(object paramObject)
            {
                // The cell shows only the translated direction; the caption base class supplies
                // the parameter lookup.
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections direction = this.GetLabVIEWNXGParameter(paramObject).Direction;
                string newDirection = ConvertDirection(direction);

                return newDirection;
            }
        }

        #endregion

        #region Other Classes

        /// <summary>
        /// One tree row of the parameter grid. Its children, enabling and cell binders all depend
        /// on the parameter category read through the LabVIEWNXGParameterAccessor behind the row.
        /// </summary>
        private class LabVIEWNXGParameterRowData : NationalInstruments.TestStand.SeqEdit.Support.ParameterArrayRowData
        {
            public LabVIEWNXGParameterRowData(NationalInstruments.TestStand.SeqEdit.Support.IPropertyObjectAccessor rowPropertySource, DragonNet.Data parentData)
                : base(rowPropertySource, parentData)
            {
            }

            //return the parent if it is a LabVIEWNXGParameterRowData
            public LabVIEWNXGParameterRowData GetParentBLVData()
            {
                // Null when the parent is the root data or any other type, which callers treat as
                // a top-level row.
                return this.GetParentData() as LabVIEWNXGParameterRowData;
            }

            private NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor ParameterAccessor
            {
                get
                {
                    // All the accessor properties below go through this cast of the row's
                    // PropertyObjectAccessor.
                    return this.PropertyObjectAccessor as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor CaptionAccessor
            {
                get
                {
                    return this.ParameterAccessor.ParameterCaptionAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor UseDefaultValueAccessor
            {
                get
                {
                    return this.ParameterAccessor.UseDefaultValueAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor CategoryAccessor
            {
                get
                {
                    return this.ParameterAccessor.CategoryAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor TypeAccessor
            {
                get
                {
                    return this.ParameterAccessor.TypeAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor ValueExprAccessor
            {
                get
                {
                    return this.ParameterAccessor.ValueExprAccessor;
                }
            }

            public NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParametersCollection Elements
            {
                get
                {
                    return this.ParameterAccessor.Elements;
                }
            }

            public int DefaultArraySize
            {
                get
                {
                    // The default array size comes from LabVIEWNXGParameterUtils for this
                    // parameter; it is used both to fake the child count and to trigger the
                    // large-array warning.
                    return LabVIEWNXGParameterUtils.GetDefaultArraySize(this.ParameterAccessor);
                }
            }

            public override void Expand()
            {
                // Expansion goes ahead only if the changing event returns true. Both events
                // receive IsExpanded() as it is at each call, so the changing event sees the old
                // state and the changed event sees the new one.
                if (this.PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanging(this, IsExpanded()))
                {
                    base.Expand();
                    this.PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanged(this, IsExpanded());
                }
            }

            public override int GetNumChildren()
            {
                int count = GetChildCount();

                // An array that has no elements yet but uses its default value reports
                // DefaultArraySize rows. For example, an empty array with a default size of 5
                // shows 5 children before any elements exist.
                if (count == 0 && IsArray && LabVIEWNXGParameterUtils.GetUseDefaultValue(ParameterAccessor))
                    count = DefaultArraySize;

                return count;
            }

            /// <summary>
            /// Creates the default elements through an undoable invoker. It returns false if the
            /// user declines the size warning or the invoker returns false.
            /// </summary>
            public bool CreateDefaultArrayElements()
            {
                bool shouldContinue = true;

                int defaultArraySize = DefaultArraySize;

                // The warning appears only above the class-wide limit; arrays at or below it are
                // created without asking.
                if (defaultArraySize > StepLabVIEWNXGModuleSettingsCtrl.sMaxNumberOfArrayElementsToCreateByDefault)
                {
                    string messageFormat = this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("EXPANDING_ARRAY_WARNING", "LVNXG_ADAPTER");

                    string captionText = this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");

                    // In the message, %1 is replaced by the limit and %2 by the actual size. No is
                    // the default button, so pressing Enter cancels the creation.
                    shouldContinue = (System.Windows.Forms.MessageBox.Show(messageFormat.Replace("%1", MiscUtil.IntToString(StepLabVIEWNXGModuleSettingsCtrl.sMaxNumberOfArrayElementsToCreateByDefault, true)).Replace("%2", MiscUtil.IntToString(defaultArraySize, true)), captionText, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes);
                }

                if (shouldContinue)
                {
                    // The invoker runs under an expand undo control labelled with the same
                    // caption, so the creation can be undone as one step.
                    NationalInstruments.TestStand.SeqEdit.Support.IUndoControl undoControl = this.GetExpandControl(this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION"));
                    shouldContinue = this.ParameterAccessor.CreateDefaultArrayElementsInvoker.Invoke(undoControl, new object[0]);
                }

                return shouldContinue;
            }

            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories Category
            {
                get
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = default;
                    // If TryGetValue fails, the enum's default value is returned rather than an
                    // error.
                    this.CategoryAccessor.TryGetValue(out category);
                    return category;
                }
            }

            public bool IsArray
            {
                get
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = default;

                    // Exactly eight array categories count as arrays. Any other category, or an
                    // unreadable one, is not an array.
                    return this.CategoryAccessor.TryGetValue(out category) &&
                        (category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_WaveformArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_EnumArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ComplexArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_DAQmxArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_PathArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ScalarArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_VariantArray ||
                        category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ClusterArray);
                }
            }

            public bool IsWaveformArray
            {
                get
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = default;

                    // Both checks must pass: the category must be WaveformArray and the type must
                    // be a single, double or extended waveform. A readable category with an
                    // unreadable type yields false.
                    if (this.CategoryAccessor.TryGetValue(out category) && category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_WaveformArray)
                    {
                        NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes type = default;
                        if (this.TypeAccessor.TryGetValue(out type))
                            return (type == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_SingleWaveform ||
                                type == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_DoubleWaveform ||
                                type == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_ExtendedWaveform);
                    }

                    return false;
                }
            }

            public bool IsCluster
            {
                get
                {
                    // Uses Category, so an unreadable category compares as the enum default.
                    return this.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Cluster;
                }
            }

            public bool IsComplexArray
            {
                get
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = default;

                    return this.CategoryAccessor.TryGetValue(out category) && category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ComplexArray;
                }
            }

            public bool IsComplex
            {
                get
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = default;

                    return this.CategoryAccessor.TryGetValue(out category) && category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Complex;
                }
            }

            /// <summary>
            /// Resolves lookup strings for multi-dimensional arrays, whose element rows are
            /// addressed by a bracketed index list. All other cases are left to the base class.
            /// </summary>
            private int GetArrayElementRowIndex(string lookupString, out string remainingLookupString)
            {
                int retval = -1;

                remainingLookupString = lookupString;

                int arrayDimensions;
                // Only arrays with more than one dimension are handled here, because
                // one-dimensional paths are resolved by the base class.
                if (this.IsArray && this.ParameterAccessor.ArrayDimensionsAccessor.TryGetValue(out arrayDimensions) && arrayDimensions > 1)
                {
                    string arrayLookupStringBase = this.PropertyPanelManager.ChildArrayLookupString;
                    if (MiscUtil.LookupStringStartsWith(lookupString, arrayLookupStringBase))
                    {
                        // Example: the child array prefix followed by [1][2].Value gives the index
                        // text [1][2] and the remaining lookup string Value.
                        remainingLookupString = lookupString.Substring(arrayLookupStringBase.Length);

                        // The remainder must start with a bracket and contain a dot after the
                        // index part; otherwise retval stays -1.
                        if (remainingLookupString[0] == '[' && remainingLookupString.IndexOf('.') > 0)
                        {
                            string arrayElementIndexString = remainingLookupString.Substring(0, remainingLookupString.IndexOf('.'));
                            remainingLookupString = remainingLookupString.Substring(remainingLookupString.IndexOf('.') + 1);

                            // Only the first selected object is consulted for the offset, because
                            // of the break.
                            foreach (NationalInstruments.TestStand.Interop.API.PropertyObject po in this.PropertyObjectAccessor.SelectedObjects)
                            {
                                retval = po.GetArrayOffset(arrayLookupStringBase, 0, arrayElementIndexString);
                                break;
                            }
                        }
                    }
                }

                // A failed match defers to the base class, which also sets remainingLookupString
                // again.
                if (retval == -1)
                    retval = base.GetRowIndexFromLookupString(lookupString, out remainingLookupString);

                return retval;
            }

            /// <summary>
            /// Maps a lookup string to a child row index using the same order as CreateChildData.
            /// For complex rows the real part is 0, the imaginary part is 1, and elements start at
            /// 2.
            /// </summary>
            protected override int GetRowIndexFromLookupString(string lookupString, out string remainingLookupString)
            {
                int retval = -1;

                if (this.IsComplex || this.IsComplexArray)
                {
                    if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Real."))
                    {
                        // Example: ComplexParts.Real.Value resolves to row 0, with Value left for
                        // the child row to resolve.
                        remainingLookupString = lookupString.Substring("ComplexParts.Real.".Length);
                        retval = 0;
                    }
                    else if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Imaginary."))
                    {
                        remainingLookupString = lookupString.Substring("ComplexParts.Imaginary.".Length);
                        retval = 1;
                    }
                    else
                    {
                        retval = GetArrayElementRowIndex(lookupString, out remainingLookupString);
                        // Element rows of complex parameters are shifted by the two part rows,
                        // while a -1 result stays -1.
                        if (retval >= 0)
                            retval += 2;
                    }
                }
                else
                {
                    retval = GetArrayElementRowIndex(lookupString, out remainingLookupString);
                }

                return retval;
            }

            //Used to create a child
            public override DragonNet.Data CreateChildData(int rowIndex)
            {
                // The part rows must come first here, matching GetRowIndexFromLookupString and
                // GetChildCount, or lookups would select the wrong child.
                if (this.IsComplexArray || this.IsComplex)
                {
                    NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor pa = this.PropertyObjectAccessor as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
                    if (rowIndex == 0)
                        return new LabVIEWNXGParameterRowData(pa.ComplexRealPartAccessor, this);
                    else if (rowIndex == 1)
                        return new LabVIEWNXGParameterRowData(pa.ComplexImaginaryPartAccessor, this);

                    // Removes the two part rows so the index addresses Elements from 0.
                    rowIndex -= 2;
                }

                return new LabVIEWNXGParameterRowData(this.Elements[rowIndex], this);
            }

            public override int GetChildCount()
            {
                // The count covers the real elements only. GetNumChildren can report
                // DefaultArraySize instead when this is 0.
                int count = this.Elements.Count;

                if (this.IsComplex || this.IsComplexArray)
                    count += 2;

                return count;
            }

            /// <summary>
            /// Chooses the cell editor for each column by category. In the Type column, plain
            /// scalars and scalar arrays use string and string-array binders unless their type is
            /// Path or File; in the Value column, complex values use the complex binder.
            /// </summary>
            protected override NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCell GetPropertyCellBinder(int columnId)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = this.Category;

                switch ((ColumnId)columnId)
                {
                    case ColumnId.Type:
                        {
                            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes type = NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_UnknownOrNone;
                            // Read before TryGetValue. A null value marks a missing type and sends
                            // scalars to the string binders whatever the type variable holds.
                            object valueObj = this.TypeAccessor.Value;
                            if (this.TypeAccessor.TryGetValue(out type))
                                type = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes)this.TypeAccessor.Value;

                            switch (category)
                            {
                                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Scalar:
                                    {
                                        // Because && binds tighter than ||, this reads as: no type
                                        // value, or a type that is neither Path nor File.
                                        if (valueObj == null || type != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Path && type != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_File)
                                        {
                                            // A scalar that is an element of an array parent keeps
                                            // the base binder instead of the string binder.
                                            if ((GetParentBLVData() == null) || (!GetParentBLVData().IsArray))
                                                return GetPropertyCellBinder(ColumnId.String);
                                        }
                                    }
                                    break;

                                case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ScalarArray:
                                    {
                                        if (valueObj == null || type != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Path && type != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_File)
                                            return GetPropertyCellBinder(ColumnId.StringArray);
                                    }
                                    break;
                            };
                        }
                        break;

                    case ColumnId.Value:
                        // Both Complex and ComplexArray categories use the complex binder in the
                        // Value column.
                        if (category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Complex || category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_ComplexArray)
                            return GetPropertyCellBinder(ColumnId.Complex);

                        break;
                };

                // Every case not redirected above, including Path and File types, uses the base
                // binder.
                return base.GetPropertyCellBinder(columnId);
            }

            /// <summary>
            /// Disables a cell when its type is unknown, when an enclosing array or cluster already
            /// has a value expression, when any ancestor is disabled, or, for top-level rows, when
            /// a waveform array is not one-dimensional.
            /// </summary>
            public override bool GetEnabled(int columnId)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories category = this.Category;

                if (this.TypeAccessor.Value != null)
                {
                    // An unknown category always disables the cell. An unknown type disables it
                    // too, except for Variant and VariantArray, whose type can legitimately be
                    // unknown.
                    if (category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_UnknownOrNone ||
                        ((NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes)this.TypeAccessor.Value == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_UnknownOrNone &&
                        category != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_Variant &&
                        category != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameter_VariantArray))
                    {
                        return false;
                    }
                }

                DragonNet.Data parentData = this.GetParentData();
                if (parentData != null && parentData is LabVIEWNXGParameterRowData parentRowData)
                {
                    // The parent's expression text decides whether its children may be edited.
                    string text = parentRowData.ValueExprAccessor.Value as string;

                    if (parentRowData.IsArray)
                    {
                        LabVIEWNXGParameterRowData realPartRowData = null;
                        LabVIEWNXGParameterRowData imaginaryPartRowData = null;

                        if (parentRowData.IsComplexArray)
                        {
                            realPartRowData = parentRowData.GetChild(0) as LabVIEWNXGParameterRowData;
                            imaginaryPartRowData = parentRowData.GetChild(1) as LabVIEWNXGParameterRowData;

                            // For children of a complex array other than the two part rows, the
                            // real part's expression is used, or the imaginary part's expression
                            // when the real part is empty.
                            if (this != realPartRowData && this != imaginaryPartRowData)
                            {
                                text = realPartRowData.ValueExprAccessor.Value as string;

                                if (text == string.Empty)
                                    text = imaginaryPartRowData.ValueExprAccessor.Value as string;
                            }
                        }

                        // if contents is a default value, don't allow editing at all for the array
                        if ((text != string.Empty) && !(LabVIEWNXGParameterUtils.GetUseDefaultValue(parentRowData.ParameterAccessor)))
                            return false;
                    }

                    // Name and Direction skip the cluster check below, but the ancestor check
                    // still applies to them.
                    switch (columnId)
                    {
                        case (int)ColumnId.Name:
                        case (int)ColumnId.Direction:
                            // always leave those columns for manual editting
                            break;

                        default:
                            // if the cluster parameter has been initialized, don't allow to edit it.
                            if (parentRowData.IsCluster && !string.IsNullOrEmpty(text))
                                return false;
                            break;
                    }

                    // disable editing if parent is disabled
                    if (!parentRowData.GetEnabled(columnId))
                        return false;
                }
                else if (this.IsWaveformArray &&
                    (int)this.ParameterAccessor.ArrayDimensionsAccessor.Value != 1)
                {
                    return false;
                }

                return base.GetEnabled(columnId);
            }

            public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
            {
                // The base attributes are applied first, and this method only overrides the
                // colour.
                base.GetTextAttributes(textAttr);

                if (textAttr.ColumnID == (int)ColumnId.Value)
                {
                    bool useDefaultValue;
                    string valueExpr;
                    // The TryGetValue results are not checked. On failure the values stay at false
                    // and null, so the error colour is not applied.
                    this.ValueExprAccessor.TryGetValue(out valueExpr);
                    this.UseDefaultValueAccessor.TryGetValue(out useDefaultValue);

                    // The value is drawn in the theme's error colour when a configured,
                    // non-default expression equals the translated unspecified-argument marker.
                    if (!useDefaultValue &&
                        valueExpr == this.PropertyPanelManager.PropertyPanelControl.Translator.Translate("STEP_DESC_UNSPECIFIED_ARG", "LVNXG_ADAPTER"))
                    {
                        textAttr.color = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
                    }
                }
            }
        }

        private class LabVIEWNXGParameterRootData : NationalInstruments.TestStand.SeqEdit.Support.ParameterArrayRootData
        {
            public LabVIEWNXGParameterRootData(CommonLabVIEWPropertyPanelManager propertyPanelManager)
                : base(propertyPanelManager)
            {
            }

            protected override DragonNet.Data CreateRowData(NationalInstruments.TestStand.SeqEdit.Support.IPropertyObjectAccessor rowPropertyAccessor)
            {
                // Every top-level row is a LabVIEWNXGParameterRowData whose parent is this root,
                // which GetParentBLVData reports as null.
                return new LabVIEWNXGParameterRowData(rowPropertyAccessor, this);
            }
        }
        #endregion

        // Status Icon flags for the GVI module
        [Flags]
        private enum StatusFlags : long
        {
            /// <summary>
            /// Each flag is a distinct bit, so combined states are built with bitwise OR. The long
            /// base type is needed because several flags lie above bit 31.
            /// </summary>
            StatusClear = 0,
            ReadOnly = 0x00000001,
            /// <summary>
            /// Indicates if there is no response from the module
            /// </summary>
            BLVNotResponding = 0x00000002,
            BLVServerNotAnEditor = 0x00000004,
            MultipleStepsSelected = 0x00000008,
            MultipleGVIQualifiedNameSelected = 0x00000020,
            MultipleProjectPathSelected = 0x00000080,
            BLVVersion_PropertyNodeNotSupported = 0x00000400,
            CannotCreateCode = 0x00000800,
            CannotEditCode = 0x00001000,
            InvalidProjectPath = 0x00002000,
            InvalidGVIPath = 0x00010000,
            ProjectNotInUse = 0x00020000,
            ProjectInUse = 0x00040000,
            ProjectNotFound = 0x00080000,
            NoGVIHelpDocumentation = 0x08000000,
            /// <summary>
            /// 0x80000000 is bit 31, which equals 2147483648 as a long.
            /// </summary>
            BLVRTENotFound = unchecked((long)0x80000000),
            /// <summary>
            /// This and the following flags occupy bits 32 and up, which only fit because the enum
            /// is 64-bit.
            /// </summary>
            InvalidGLLPath = 0x100000000,
            GLLNotFound = 0x200000000,
            MultipleGLLPathSelected = 0x400000000,
            LabVIEWNXGNotInstalled = 0x800000000,
            GLLMismatch = 0x1000000000,
            BLVNotRTE = 0x2000000000,
            // The names StepLabVIEWNXGModuleSettingsCtrl.ButtonHandlers.cs uses for the flags above
            None = StatusClear, BLVRTENotAvailable = BLVRTENotFound, LVNXGNotInstalled = LabVIEWNXGNotInstalled,
            /// <summary>
            /// Each alias shares its value with one of the flags above, so Enum.ToString may print
            /// either name for these values.
            /// </summary>
            CommunicationProblem = BLVNotResponding, NotLVNXGRTE = BLVNotRTE, NotLVNXGEditor = BLVServerNotAnEditor,
            IsMultiple = MultipleStepsSelected, ProjectPathIsMultiple = MultipleProjectPathSelected, GLLPathIsMultiple = MultipleGLLPathSelected,
            GVIPathIsMultiple = MultipleGVIQualifiedNameSelected, ProjectPathInvalid = InvalidProjectPath, ProjectPathNotFound = ProjectNotFound,
            GVIPathInvalid = InvalidGVIPath, GLLPathInvalid = InvalidGLLPath, ProjectIsNotUsed = ProjectNotInUse, ProjectIsInUse = ProjectInUse,
            HelpDocumentation = NoGVIHelpDocumentation, GLLDoesNotMatchGVI = GLLMismatch
        }

        private delegate void BLVInitializationCompleteDelegate();
    }
}
