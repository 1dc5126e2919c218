using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Supports the user-interface for a property named BatchSyncOption for sequence call steps.
    /// </summary>
    public class StepBatchSyncOptionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>Creates an instance of the specifier.</summary>
        public StepBatchSyncOptionPropertySpecifier ()
            : base ("TS.BatchSyncOpt") { }

        #region IPropertySpecifier Members

        /// <summary>Retrieves the current value for the BatchSyncOption property.</summary>
        /// <returns>Value of the BatchSyncOption property.</returns>
        public virtual object GetValue(object stepObject)
        {
            // Returns the step's own synchronization option as a boxed enum value.
            return GetStep(stepObject).BatchSyncOption;
        }

        /// <summary>Retrieves the default value for the BatchSyncOption property.</summary>
        /// <returns>Default value for the BatchSyncOption property.</returns>
        public virtual object GetDefaultValue(object stepObject)
        {
            // The default comes from the step type, so a step that overrides its type's setting
            // can be told apart from one that does not.
            return GetStepType(stepObject).BatchSyncOption;
        }

        /// <summary>Sets the value for the BatchSyncOption property.</summary>
        /// <param name="stepObject">Step in a sequence file of a sequence call.</param>
        /// <param name="newValue">New value to set for the BatchSyncOption property.</param>
        public virtual void SetValue(object stepObject, object newValue)
        {
            // Unboxing needs a BatchSynchronizationOptions value. Null or a boxed value of another
            // type throws.
            GetStep(stepObject).BatchSyncOption = (BatchSynchronizationOptions)newValue;
        }

        /// <summary>Determines whether the control for the BatchSyncOption property is editable.</summary>
        /// <returns>True if the control is editable.</returns>
        public virtual bool IsEditable(object stepObject)
        {
            // Editability is decided by the shared base check for the "TS.BatchSyncOpt" lookup
            // string given in the constructor.
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // Undo keeps a snapshot of property values instead of the whole step, since only a
            // value changes here and not the structure.
            return GetPropertyObjectValues(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // The state must be the snapshot returned by GetStateForUndo for this same step.
            SetPropertyObjectValues(stepObject, stateObject);
        }

        #endregion
    }
}
