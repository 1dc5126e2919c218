/*
 * Counts and fetches a step's LabVIEWNXG parameters for ParameterCounterBase. Each call looks up
 * the parameters container on the step by the stored lookup string, then reads its element count
 * or the element at an offset. Deciding whether two parameters are equivalent is left to
 * LabVIEWNXGParameterComparer.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWNXGParameterCounter : ParameterCounterBase
    {
        public LabVIEWNXGParameterCounter(StepCollectionBase stepCollection, string parametersLookupString)
            : base(stepCollection)
        {
            mParametersLookupString = parametersLookupString;
        }

        /// <summary>
        /// Nothing is cached, so every count or fetch resolves the container again from the step
        /// and reflects the step's current contents.
        /// </summary>
        PropertyObject GetParameters(Step step)
        {
            PropertyObject stepPropertyObject = step.AsPropertyObject();
            return stepPropertyObject.GetPropertyObject(mParametersLookupString, 0);
        }

        protected override int GetNumParameters(Step step)
        {
            return GetParameters(step).GetNumElements();
        }

        protected override object GetParameter(Step step, int parameterIndex)
        {
            PropertyObject parametersPropertyObject = GetParameters(step);
            // parameterIndex is an element offset into that container, with 0 for the first
            // parameter.
            return parametersPropertyObject.GetPropertyObjectByOffset(parameterIndex, 0);
        }

        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            return LabVIEWNXGParameterComparer.AreEquivalentParameters(param1Object, param2Object);
        }

        private string mParametersLookupString;
    }
}
