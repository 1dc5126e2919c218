namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named ValueExpr for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterValueExprPropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterValueExprPropertySpecifier() : base("Expr") { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the ValueExpr property.</summary>
        /// <returns>Value of the ValueExpr property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Returns the expression text exactly as stored on the parameter, without evaluating
            // it.
            return GetSequenceCallParameter(paramObject).ValueExpr;
        }

        /// <summary>Retrieves the default value for the ValueExpr property.</summary>
        /// <returns>Default value for the ValueExpr property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {
            // The default expression comes from the parameter's type, so it can be shown next to
            // the value set for this call.
            return GetSequenceCallParameterType(paramObject).ValueExpr;
        }   

        public virtual void SetValue(object paramObject, object newValue)
        {
            // The cast lets null through unchanged, but a non-string value throws
            // InvalidCastException.
            GetSequenceCallParameter(paramObject).ValueExpr = (string) newValue;
        }
        
        /// <summary>Determines whether the control for the ValueExpr property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Editability is decided by the shared base check for the "Expr" lookup string given
            // in the constructor.
            return IsPropertyEditable(paramObject);
        }

        /// <summary>Returns the current value of the ValueExpr property.</summary>
        /// <param name="paramObject">Parameter of a sequence call.</param>
        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is only the expression string, so undo restores the text and nothing
            // else on the parameter.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // Goes through SetValue, so the saved state has to be a string or null.
            SetValue(paramObject, stateObject);

        }
        #endregion
    }
}
