namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Editable boolean specifier. Its undo state is the value read just before the edit, so
    /// restoring it goes through SetValue again.
    /// </summary>
    public class LabVIEWModuleMatchArrayParametersToLabVIEWArrayDimensionsPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleMatchArrayParametersToLabVIEWArrayDimensionsPropertySpecifier()
            : base("TS.SData.ViCall.ArrayParametersMatchLVArrayDimenions")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            return GetLabVIEWModule(stepObject).MatchArrayParametersToLabVIEWArrayDimensions;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default comes from the module's type definition. This throws if the step has no
            // module, because GetLabVIEWModuleType then returns null.
            return GetLabVIEWModuleType(stepObject).MatchArrayParametersToLabVIEWArrayDimensions;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be a boxed bool; any other type, or null, makes the cast throw.
            GetLabVIEWModule(stepObject).MatchArrayParametersToLabVIEWArrayDimensions = (bool)newValue;
        }

        // Indicates whether the property is editable. 
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        // Called before SetValue to get the value that will be restored in RestoreStateForUndo.
        public virtual object GetStateForUndo(object stepObject)
        {
            // This must be called before SetValue so that it captures the old value.
            return GetValue(stepObject);
        }

        // Restores the property to the value it had in the GetStateForUndo call.
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }
}
