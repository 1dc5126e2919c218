namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Editable string specifier for the override binary class path. Undo stores the current value
    /// and writes it back through SetValue.
    /// </summary>
    public class LabVIEWModuleOverrideBinaryClassPathPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleOverrideBinaryClassPathPropertySpecifier()
            : base("TS.SData.ViCall.OverrideBinaryClassPath")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            return GetLabVIEWModule(stepObject).OverrideBinaryClassPath;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default is read from the type definition, which is null when the step has no
            // module, so this then throws.
            return GetLabVIEWModuleType(stepObject).OverrideBinaryClassPath;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be a string or null; any other type makes the cast throw.
            GetLabVIEWModule(stepObject).OverrideBinaryClassPath = (string)newValue;
        }

        // Indicates whether the property is editable. 
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        // Called before SetValue to get the value that will be restored in RestoreStateForUndo.
        public virtual object GetStateForUndo(object stepObject)
        {
            // This must run before SetValue, or it captures the new value instead of the old one.
            return GetValue(stepObject);
        }

        // Restores the property to the value it had in the GetStateForUndo call.
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }
}
