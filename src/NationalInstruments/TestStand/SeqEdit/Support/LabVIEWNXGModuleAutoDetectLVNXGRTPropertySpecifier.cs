namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Shows bit 0x2 of the NXG module's VICallOptions as a boolean. Edits change only that bit and
    /// leave all other option bits as they are.
    /// </summary>
    public class LabVIEWNXGModuleAutoDetectLVNXGRTPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWNXGModuleAutoDetectLVNXGRTPropertySpecifier()
            : base("TS.SData.GVICall.AutoDetectLVNXGRT")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            // For example, options 0x3 give true and options 0x1 give false.
            return (GetLabVIEWNXGModule(stepObject).VICallOptions & 0x2) != 0;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default is taken from the same bit in the type definition's options.
            return (GetLabVIEWNXGModuleType(stepObject).VICallOptions & 0x2) != 0;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            if ((bool)newValue)
            {
                // Setting the bit on options 0x1 gives 0x3.
                GetLabVIEWNXGModule(stepObject).VICallOptions |= 0x2;
            }
            else
            {
                // The mask ~2 is all ones except bit 0x2, so options 0x3 become 0x1.
                GetLabVIEWNXGModule(stepObject).VICallOptions &= (int)~2;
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
