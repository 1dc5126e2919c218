/*
 * Adapts the sweep expression cell to the parameter in the selected row. Evaluation types are
 * narrowed to what that parameter accepts. Numeric-based specifications show their values in the
 * parameter's own numeric format. CreateInputWindow and MessageItem both refresh the text-box
 * formatting before handing off to the base class, so the format follows whichever parameter the
 * cell is showing.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Additional handling of IO session properties, such as numeric display formats.
    /// </summary>
    internal class ParametricSweepExprCellBinderForIOSessionHandling : ParametricSweepExprCellBinder
    {
        public ParametricSweepExprCellBinderForIOSessionHandling(IPropertySpecifier propSpecifier, string commandDescription, bool allowEmpty, bool refreshRightPanel, bool valueIsArray,
            string propertyToMimic, ParametricSweepParametersUserControl parentPanel)
    : base(propSpecifier, commandDescription, allowEmpty, refreshRightPanel, valueIsArray, propertyToMimic, parentPanel)
        {
        }

        protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
        {
            e.EvaluationArgs.AllowEmpty = mAllowEmpty;

            string paramType;
            PropertyObject parameter;
            SweepLoopUtilities.GetParameterAndType(e.PropertySource, out parameter, out paramType);

            // When either the parameter or its type cannot be resolved, a flags value of -1 sets
            // every bit, so any evaluation type is accepted.
            if (paramType == null || parameter == null)
            {
                e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags = -1; // all types
                return;
            }

            // The session flag is an exact, case-sensitive comparison of the parameter type with
            // "Session".
            e.EvaluationArgs.ValidEvaluationTypes = SweepLoopUtilities.GetValidEvaluationTypesForParameter(parameter, mParentPanel.CtrlSequenceContext,
                mIsArray, mPropertyToMimicLookup, paramType.Equals("Session"));
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            UpdateTextBoxProperties(propertySource);
            return base.CreateInputWindow(createStruct, propertySource);
        }
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            UpdateTextBoxProperties(propertySource);
            base.MessageItem(ref msg, propertySource);
        }

        /// <summary>
        /// Starts with formatting off and an empty format. A missing parameter, a non-numeric
        /// specification or an empty NumericFormat therefore leaves formatted display off. Example:
        /// a numeric specification with NumericFormat "" gives DisplayFormattedValue false.
        /// </summary>
        private void UpdateTextBoxProperties(IPropertySource propertySource)
        {
            bool setDisplayFormattedValue = false;
            string format = string.Empty;
            PropertyObject parameter;
            string paramType;

            SweepLoopUtilities.GetParameterAndType(propertySource, out parameter, out paramType);
            if (parameter != null)
            {
                var specificationType = parameter.GetValString("SpecificationDataType", 0);
                if (SweepLoopUtilities.IsNumericBasedSpecification(specificationType))
                {
                    format = parameter.GetValString("NumericFormat", 0);
                    setDisplayFormattedValue = string.IsNullOrEmpty(format) == false;
                }
            }
            // Both properties are assigned on every call, so values from a previously shown
            // parameter never carry over.
            ExprTextBoxProperties.DisplayFormattedValue = setDisplayFormattedValue;
            ExprTextBoxProperties.NumericFormat = format;
        }

    }
}
