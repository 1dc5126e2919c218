/*
 * Lets the base counter read .NET parameters from steps. It finds the parameters container under
 * each step's property object with a lookup string fixed at construction. It then counts the
 * container's elements, fetches one by offset, and judges equivalence through
 * DotNetParameterComparer.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterCounter : ParameterCounterBase
    {
        /// <summary>
        /// This lookup string is relative to the step's property object and is set once by the
        /// constructor.
        /// </summary>
        private string mParametersLookupString;
        public DotNetParameterCounter(StepCollectionBase stepCollection, string parametersLookupString) : base(stepCollection)
        {
            mParametersLookupString = parametersLookupString;
        }

        private PropertyObject GetParameters(Step step)
        {
            // The property named by mParametersLookupString is looked up under the step's own
            // property object with option 0.
            return step.AsPropertyObject().GetPropertyObject(mParametersLookupString, 0);
        }

        protected override int GetNumParameters(Step step)
        {
            return GetParameters(step).GetNumElements();
        }

        protected override object GetParameter(Step step, int parameterIndex)
        {
            // The index is an offset into the container, so it must be below the count
            // GetNumParameters gives for the same step.
            return GetParameters(step).GetPropertyObjectByOffset(parameterIndex, 0);
        }

        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // A non-null argument of any type other than DotNetParameter throws
            // InvalidCastException.
            DotNetParameter dotNetParam2Object = (DotNetParameter)param1Object;
            DotNetParameter dotNetParam1Object = (DotNetParameter)param2Object;

            return DotNetParameterComparer.AreEquivalentParameters(dotNetParam2Object, dotNetParam1Object);
        }
    }
}
