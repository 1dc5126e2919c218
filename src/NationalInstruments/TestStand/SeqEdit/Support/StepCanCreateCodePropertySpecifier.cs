using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named CanCreateCode for sequence call steps.
    /// </summary>
    public class StepCanCreateCodePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public StepCanCreateCodePropertySpecifier() : base(null) { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the CanCreateCode property.</summary>
        /// <returns>Value of the CanCreateCode property.</returns>
        public virtual object GetValue(object stepObject)
        {
            // Reads the flag from the step each time, since whether code can be created depends on
            // the step's current module and adapter.
            return GetStep(stepObject).CanCreateCode;
        }

        /// <summary>Retrieves the default value for the CanCreateCode property.</summary>
        /// <returns>Default value for the CanCreateCode property.</returns>
        public virtual object GetDefaultValue(object stepObject)
        {
            // There is no default for this flag, so the control shows none.
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Determines whether the control for the CanCreateCode property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object stepObject)
        {
            // Always false, so the control only reports whether code creation is possible and
            // never changes it.
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
