using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named Adapter for sequence call steps.
    /// </summary>
    public class StepAdapterPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public StepAdapterPropertySpecifier ()
            : base (null) { }

        public override bool ChangesStructure
        {
            // Changing the adapter rebuilds the step's module, so the property structure shown for
            // the step must be rebuilt after a change.
            get { return true; }
        }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the Adapter property.</summary>
        /// <returns>Value of the Adapter property.</returns>
        public virtual object GetValue(object stepObject)
        {
            // Reads through Module, so the step must already have a module when this is called.
            return GetStep(stepObject).Module.Adapter;
        }

        /// <summary>Retrieves the default value for the Adapter property.</summary>
        /// <returns>Default value for the Adapter property.</returns>
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default is the current adapter, so the control never marks the adapter as
            // differing from its default.
            return GetValue(stepObject);
        }

        /// <summary>Sets the value for the Adapter property.</summary>
        /// <param name="stepObject">Step in a sequence file of a sequence call.</param>
        /// <param name="newValue">New value to set for the Adapter property.</param>
        public virtual void SetValue(object stepObject, object newValue)
        {
            // Only the adapter's KeyName is passed on. newValue must be an Adapter, or the cast
            // throws InvalidCastException.
            GetStep(stepObject).ChangeAdapter(((Adapter)newValue).KeyName);
        }

        /// <summary>Determines whether the control for the Adapter property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object stepObject)
        {
            // The empty key name asks whether the adapter can be changed at all, not whether a
            // change to one particular adapter is allowed.
            return GetStep(stepObject).CanChangeAdapter(string.Empty);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // The whole step is cloned because changing the adapter alters more than one value,
            // and undo must bring back the old module.
            return ClonePropertyObject(stepObject as PropertyObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Swaps the cloned step back in place of the current one, so the state must be the
            // clone made by GetStateForUndo.
            ReplacePropertyObject(stepObject as PropertyObject, stateObject as PropertyObject);
        }

        #endregion
    }
}
