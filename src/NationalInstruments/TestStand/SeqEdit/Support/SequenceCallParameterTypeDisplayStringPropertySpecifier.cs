using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named TypeDisplayString for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterTypeDisplayStringPropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterTypeDisplayStringPropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the TypeDisplayString property.</summary>
        /// <returns>Value of the TypeDisplayString property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Returns the display text of the parameter's type, read fresh on every call, so a
            // change of type shows up next time.
            return GetSequenceCallParameter(paramObject).TypeDisplayString;
        }

        /// <summary>Retrieves the default value for the TypeDisplayString property.</summary>
        /// <returns>Default value for the TypeDisplayString property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, it is specified by the type.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the TypeDisplayString property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Always false, so TypeDisplayString is shown for information only and is never
            // editable here, for any parameter.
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
