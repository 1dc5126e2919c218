using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Read-only specifier for the express VI name of a step's module. The editor can show this
    /// value but cannot change it, because IsEditable always returns false.
    /// </summary>
    public class LabVIEWModuleExpressVINamePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleExpressVINamePropertySpecifier()
            : base("TS.SData.ViCall.CallName")
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            // Throws if the step's module is not a LabVIEW module, because GetLabVIEWModule then
            // returns null.
            return GetLabVIEWModule(stepObject).ExpressVIName;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // There is no type default, so the editor has nothing to compare against or reset to.
            return null;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // This always throws, so callers must check IsEditable before calling it.
            throw new System.Exception("The method or operation is not implemented.");
        }

        // Indicates whether the property is editable. 
        public virtual bool IsEditable(object stepObject)
        {
            return false;
        }

        // Called before SetValue to get the value that will be restored in RestoreStateForUndo.
        public virtual object GetStateForUndo(object stepObject)
        {
            // This always throws, because the property is never editable and so never needs undo
            // state.
            throw new System.Exception("The method or operation is not implemented.");
        }

        // Restores the property to the value it had in the GetStateForUndo call.
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
