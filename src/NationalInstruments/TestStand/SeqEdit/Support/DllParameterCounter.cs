/*
 * Lets the base counter read DLL parameters from steps. It reaches each step's module as a
 * DllModule, reports that module's parameter count, returns a parameter by index, and judges two
 * parameters equivalent through DllParameterComparer.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterCounter : ParameterCounterBase
    {
        public DllParameterCounter(StepCollectionBase stepCollection)
            : base(stepCollection)
        {
        }

        private DllParameters GetParameters(Step step)
        {
            // The step's module must be a DllModule, because the as-cast gives null otherwise and
            // reading Parameters then throws.
            return (step.Module as DllModule).Parameters;
        }

        protected override int GetNumParameters(Step step)
        {
            return GetParameters(step).Count;
        }

        protected override object GetParameter(Step step, int parameterIndex)
        {
            return GetParameters(step)[parameterIndex];
        }

        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // A non-null argument that is not a DllParameter throws InvalidCastException here.
            DllParameter dllParam2Object = (DllParameter)param1Object;
            DllParameter dllParam1Object = (DllParameter)param2Object;

            return DllParameterComparer.AreEquivalentParameters(dllParam2Object, dllParam1Object);
        }
    }
}
