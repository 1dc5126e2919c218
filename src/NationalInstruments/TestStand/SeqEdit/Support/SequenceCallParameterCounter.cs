using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Provides the number of parameters and the instance of a parameter for a sequence call module in a step.
    /// </summary>
    public class SequenceCallParameterCounter : ParameterCounterBase
    {
        /// <summary>Creates an instance of the counter.</summary>
        /// <param name="stepCollection">Collection containing the step for which the Parameters property is being shown.</param>
        public SequenceCallParameterCounter(StepCollectionBase stepCollection) : base(stepCollection) { }

        private SequenceCallParameters GetParameters(Step step)
        {
            // The "as" cast yields null when the step's module is not a SequenceCallModule, and
            // reading Parameters then throws NullReferenceException. Pass only sequence call
            // steps.
            return (step.Module as SequenceCallModule).Parameters;
        }

        #region ParameterCounterBase Members

        protected override int GetNumParameters(Step step)
        {
            // The count is read from the module on each call, so parameters that are added or
            // removed show up without refreshing the counter.
            return GetParameters(step).Count;
        }

        protected override object GetParameter(Step step, int parameterIndex)
        {
            // The index must lie in 0 to Count - 1 for the same step that GetNumParameters was
            // called with.
            return GetParameters(step)[parameterIndex];
        }

        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // These direct casts throw InvalidCastException if either object is not a
            // SequenceCallParameter, so only objects from GetParameter belong here.
            SequenceCallParameter parameter1 = (SequenceCallParameter)param1Object;
            SequenceCallParameter parameter2 = (SequenceCallParameter)param2Object;
            return SequenceCallParameterComparer.AreEquivalentParameters(parameter1, parameter2);
        }

        #endregion
    }
}
