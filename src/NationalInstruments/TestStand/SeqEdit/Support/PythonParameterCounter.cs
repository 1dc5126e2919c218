using System.Linq;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using PropertyObject = NationalInstruments.TestStand.Interop.API.PropertyObject;
using TSStep = NationalInstruments.TestStand.Interop.API.Step;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A PythonParameterCounter object counts the number of arguments for the given Python adapter step.
    /// </summary>
    public class PythonParameterCounter : ParameterCounterBase
    {
        #region constructors/destructors

        /// <summary>
        /// Initializes a new instance of the PythonParameterCounter class with the specified step index and a lookup
        /// string to the given step's parameters property.
        /// </summary>
        /// <param name="stepCollection">Initializes the step this parameter counter represents the parameters of.
        /// This argument cannot be null.</param>
        /// <param name="parametersLookupString">A lookup string to the parameters property of the given step.</param>
        public PythonParameterCounter(StepCollectionBase stepCollection, string parametersLookupString)
            : base(stepCollection)
        {
            // Kept so every count and element lookup resolves the same parameters property on each
            // step.
            mParametersLookupString = parametersLookupString;
        }

        #endregion

        #region protected/private member functions

        private PropertyObject GetParameters(TSStep step)
        {
            // The step is read through its PropertyObject view, which supports lookup strings.
            PropertyObject po = step.AsPropertyObject();
            // Option flags of 0 mean the lookup uses default behaviour. A missing property here
            // fails the count and every element lookup.
            return po.GetPropertyObject(mParametersLookupString, 0);
        }

        /// <summary>
        /// Returns the number of argument objects for the spcified step in the collection. This function must be implemented
        /// by the class derived from ParameterCounterBase.
        /// </summary>
        /// <param name="step">The step object to count the parameters for.</param>
        /// <returns>The number of iteration arguments for the given step.</returns>
        protected override int GetNumParameters(TSStep step)
        {
            // The parameter count is the number of elements in the parameters array, so an empty
            // array gives 0.
            return GetParameters(step).GetNumElements();
        }

        /// <summary>
        /// Gets the parameter object at the given index for the given step. This function is expected to be overridden by
        /// classes that derive from ParameterCounterBase.
        /// </summary>
        /// <param name="step">The step to get parameter from.</param>
        /// <param name="parameterIndex">The 0 based index of the parameter.</param>
        /// <returns>The parameter with the given index in the given step.</returns>
        protected override object GetParameter(TSStep step, int parameterIndex)
        {
            // parameterIndex is a zero-based array offset. An index outside 0 to count minus 1
            // fails inside the TestStand call.
            return GetParameters(step).GetPropertyObjectByOffset(parameterIndex, 0);
        }

        /// <summary>
        /// Returns true if the given parameter objects are two separate instances that represent the same parameter. This
        /// is a virtual function that must be implemented by the class derived from ParameterCounterBase.
        /// </summary>
        /// <param name="param1Object">The first parameter.</param>
        /// <param name="param2Object">The second parameter to compare to the first.</param>
        /// <returns>True if the given parameters appear to be equivalent.</returns>
        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // Both objects must be PythonParameter instances. Anything else throws
            // InvalidCastException.
            PythonParameter param1 = (PythonParameter)param1Object;
            PythonParameter param2 = (PythonParameter)param2Object;
            // Equivalence is decided entirely by PythonParameterComparer, not by reference
            // equality.
            return PythonParameterComparer.AreEquivalentParameters(param1, param2);
        }

        #endregion

        #region private data

        /// <summary>
        /// Set once in the constructor and never changed afterward.
        /// </summary>
        private string mParametersLookupString;

        #endregion
    }
}
