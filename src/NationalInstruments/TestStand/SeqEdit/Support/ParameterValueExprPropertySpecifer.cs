using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properrty specifier for Parameter Value
    /// </summary>
    class ParameterValueExprPropertySpecifer : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// The owning panel is stored here but none of this class's members read it.
        /// </summary>
        private SweepParametersControl mParentPanel;

        public ParameterValueExprPropertySpecifer(SweepParametersControl panel)
            : base("ExpressionSettings.ValueExpr")
        {
            this.mParentPanel = panel;
        }

        #region IPropertySpecifier Members

        public object GetValue(object sweepParameter)
        {
            PropertyObject paramObj = sweepParameter as PropertyObject;
            return paramObj.GetValString("ExpressionSettings.ValueExpr", 0);
        }

        /// <summary>
        /// Writing a value also switches the parameter's Specification to "Expression", so an undo
        /// or paste always leaves the parameter in expression mode. A parameter that leaves
        /// "Session" takes one off the step's session count, as a Specification change does.
        /// </summary>
        public virtual void SetValue(object sweepParameter, object newValue)
        {
            PropertyObject paramObj = sweepParameter as PropertyObject;
            if (paramObj.GetValString("Specification", 0) == SweepConstants.Spec_Session)
            {
                ParameterSpecificationSpecifier.ModifySessionCount(paramObj.Parent.Parent, false);
            }
            paramObj.SetValString("Specification", 0, "Expression");
            
            paramObj.SetValString("ExpressionSettings.ValueExpr", 0, (string)newValue);
        }

        public object GetStateForUndo(object sweepParameter)
        {
            return GetValue(sweepParameter);
        }

        public bool IsEditable(object sweepParameter)
        {
            return IsPropertyEditable(sweepParameter);
        }

        public void RestoreStateForUndo(object sweepParameter, object stateObject)
        {
            SetValue(sweepParameter, stateObject);
        }

        /// <summary>
        /// Null means there is no default value, so no value in this cell counts as non-default.
        /// </summary>
        public object GetDefaultValue(object sweepParameter)
        {
            return null;
        }

        #endregion
    }
}
