using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named PassByReference for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterPassByReferencePropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterPassByReferencePropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the PassByReference property.</summary>
        /// <returns>Value of the PassByReference property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Returns the parameter's own PassByReference flag, boxed as an object so the control
            // can show it.
            return GetSequenceCallParameter(paramObject).PassByReference;
        }

        /// <summary>Retrieves the default value for the PassByReference property.</summary>
        /// <returns>Default value for the PassByReference property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, it is specified by the type.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the PassByReference property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Always false, so PassByReference is shown but can never be changed through this
            // control, whatever the parameter or step.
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
