using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Read-only specifier for the help picture of a step's module. A null lookup string is passed
    /// to the base, so this value has no lookup path.
    /// </summary>
    public class LabVIEWModuleHelpPicturePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleHelpPicturePropertySpecifier()
            : base(null)
        {
        }

        // Returns the initial value of the property.
        public virtual object GetValue(object stepObject)
        {
            // Throws if the step's module is not a LabVIEW module.
            return GetLabVIEWModule(stepObject).HelpPicture;
        }

        // Returns the default value of the property.
        public virtual object GetDefaultValue(object stepObject)
        {
            // There is no default to compare against or reset to.
            return null;
        }

        // Updates the edited value of the property.
        public virtual void SetValue(object stepObject, object newValue)
        {
            // This always throws, so callers must check IsEditable first, which is always false
            // here.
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
            // This always throws, because there is never an edit to undo.
            throw new System.Exception("The method or operation is not implemented.");
        }

        // Restores the property to the value it had in the GetStateForUndo call.
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
