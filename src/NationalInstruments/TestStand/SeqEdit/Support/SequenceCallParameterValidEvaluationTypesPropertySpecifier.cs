using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named ValidEvaluationTypes for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterValidEvaluationTypesPropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterValidEvaluationTypesPropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the ValidEvaluationTypes property.</summary>
        /// <returns>Value of the ValidEvaluationTypes property.</returns>
        public virtual object GetValue(object paramObject)
        {
            return GetSequenceCallParameter(paramObject).ValidEvaluationTypes;
        }

        /// <summary>Retrieves the default value for the ValidEvaluationTypes property.</summary>
        /// <returns>Default value for the ValidEvaluationTypes property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, it is specified by the type.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the ValidEvaluationTypes property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
