using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named Comment for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterCommentPropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterCommentPropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the Comment property.</summary>
        /// <returns>Value of the Comment property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // Reads Comment from the parameter on every call, so the control always shows the
            // parameter's current text and nothing is cached in the specifier.
            return GetSequenceCallParameter(paramObject).Comment;
        }

        /// <summary>Retrieves the default value for the Comment property.</summary>
        /// <returns>Default value for the Comment property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {    
            // No default value to choose from, text must be entered in the value in the control.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the Comment property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Always false, so the Comment control is read-only for every parameter, whatever the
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
