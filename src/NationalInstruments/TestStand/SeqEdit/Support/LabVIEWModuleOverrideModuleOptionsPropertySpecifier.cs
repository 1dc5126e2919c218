namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Editable enum specifier for the override module options. The whole options value is replaced
    /// on each edit and on each undo.
    /// </summary>
    public class LabVIEWModuleOverrideModuleOptionsPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleOverrideModuleOptionsPropertySpecifier()
            : base("TS.SData.ViCall.OverrideModuleOptions")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            return GetLabVIEWModule(stepObject).OverrideModuleOptions;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default is read from the type definition, which is null when the step has no
            // module, so this then throws.
            return GetLabVIEWModuleType(stepObject).OverrideModuleOptions;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be boxed as LabVIEWModuleOverrideOptions or its underlying type; a
            // null value makes the unbox throw.
            GetLabVIEWModule(stepObject).OverrideModuleOptions = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModuleOverrideOptions)newValue;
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
