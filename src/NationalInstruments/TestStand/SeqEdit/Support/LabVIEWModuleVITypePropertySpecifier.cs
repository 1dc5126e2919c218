namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Editable enum specifier for the VI type. Undo stores the boxed enum value and writes it back
    /// through SetValue.
    /// </summary>
    public class LabVIEWModuleVITypePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleVITypePropertySpecifier()
            : base("TS.SData.ViCall.VIType")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            return GetLabVIEWModule(stepObject).VIType;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default is read from the type definition, which is null when the step has no
            // module, so this then throws.
            return GetLabVIEWModuleType(stepObject).VIType;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be boxed as LabVIEWVITypes or its underlying type; a null value makes
            // the unbox throw.
            GetLabVIEWModule(stepObject).VIType = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWVITypes)newValue;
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
