namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Shows one bit of VICallOptions as a boolean. Only bit 0x1 is read or changed; all other
    /// option bits are kept as they are.
    /// </summary>
    public class LabVIEWModuleShowFrontPanelPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleShowFrontPanelPropertySpecifier()
            : base("TS.SData.ViCall.ShowFrnPnl")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            // For example, options 0x3 give true and options 0x2 give false.
            return (GetLabVIEWModule(stepObject).VICallOptions & 0x1) != 0;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            return (GetLabVIEWModuleType(stepObject).VICallOptions & 0x1) != 0;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            if ((bool)newValue)
            {
                // Setting the bit on options 0x2 gives 0x3.
                GetLabVIEWModule(stepObject).VICallOptions |= 0x1;
            }
            else
            {
                // Clearing the bit on options 0x3 gives 0x2, and the other bits stay as they were.
                GetLabVIEWModule(stepObject).VICallOptions &= ~0x1;
            }
        }

        // Indicates whether the property is editable. 
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        // Called before SetValue to get the value that will be restored in RestoreStateForUndo.
        public virtual object GetStateForUndo(object stepObject)
        {
            // Undo stores only this bit as a bool, so restoring it leaves the other option bits
            // unchanged.
            return GetValue(stepObject);
        }

        // Restores the property to the value it had in the GetStateForUndo call.
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }
}
