using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named Type for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterTypePropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterTypePropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the Type property.</summary>
        /// <returns>Value of the Type property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Returns the Type object itself rather than a string, so the control decides how to
            // show it.
            return GetSequenceCallParameter(paramObject).Type;
        }

        /// <summary>Retrieves the default value for the Type property.</summary>
        /// <returns>Default value for the Type property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, you specify by selecting a data type in the Parameter Type Editor.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the Type property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Always false, so this control never edits the type. The comment in GetDefaultValue
            // refers to the Parameter Type Editor.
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
