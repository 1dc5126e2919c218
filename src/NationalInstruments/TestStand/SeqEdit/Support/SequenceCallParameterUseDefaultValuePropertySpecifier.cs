namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named UseDefaultValue for sequence call parameters.
    /// </summary>
    public class SequenceCallParameterUseDefaultValuePropertySpecifier : SequenceCallParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public SequenceCallParameterUseDefaultValuePropertySpecifier() : base("UseDef") { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the UseDefaultValue property.</summary>
        /// <returns>Value of the UseDefaultValue property.</returns>
        public virtual object GetValue(object paramObject)
        {
            return GetSequenceCallParameter(paramObject).UseDefaultValue;
        }

        /// <summary>Retrieves the default value for the UseDefaultValue property.</summary>
        /// <returns>Default value for the UseDefaultValue property.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {
            // The default comes from the parameter's type, not the parameter, so the control can
            // show when the value differs from the type's setting.
            return GetSequenceCallParameterType(paramObject).UseDefaultValue;
        }   

        /// <summary>Sets the value for the UseDefaultValue property.</summary>
        /// <param name="paramObject">Parameter of a sequence call.</param>
        /// <param name="newValue">New value to set for the UseDefaultValue property.</param>
        public virtual void SetValue(object paramObject, object newValue)
        {
            // Unboxes to bool, so a null or non-bool newValue throws InvalidCastException or
            // NullReferenceException before anything changes.
            GetSequenceCallParameter(paramObject).UseDefaultValue = (bool)newValue;
        }

        /// <summary>Determines whether the control for the UseDefaultValue property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Editability is decided by the shared base check for the "UseDef" lookup string given
            // in the constructor.
            return IsPropertyEditable(paramObject);
        }

        /// <summary>Returns the current value of the UseDefaultValue property.</summary>
        /// <param name="paramObject">Parameter of a sequence call.</param>
        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is only the boxed bool, so restoring it rewrites this one flag and
            // nothing else on the parameter.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // Restore goes through SetValue, so the state must be the bool saved by
            // GetStateForUndo or the cast throws.
            SetValue(paramObject, stateObject);
        }

        #endregion
    }
}
