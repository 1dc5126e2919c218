using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named Name for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterNamePropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterNamePropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the Name property.</summary>
        /// <returns>Value of the Name property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Reads Name from the parameter on every call, so a renamed parameter shows its new
            // name the next time the control reads it.
            return GetSequenceCallParameter(paramObject).Name;
        }

        /// <summary>Retrieves the default value for the Name property.</summary>
        /// <returns>Default value for the Name property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, text must be entered in the value in the control.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the Name property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Always false, so the Name control is read-only for every parameter, whatever the
            // state of the step or the sequence file.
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
