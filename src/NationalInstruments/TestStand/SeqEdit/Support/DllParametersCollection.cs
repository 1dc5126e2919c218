/*
 * Gives indexed access to the DLL parameters of a step collection. The base collection uses a
 * DllParameterCounter to count and compare parameters. This class supplies a DllParameterAccessor
 * for each index on request and names itself as the accessor's parent.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParametersCollection : ParametersCollectionBase
    {
        public DllParametersCollection(StepCollectionBase stepCollection, string parametersLookupString)
            : base(stepCollection, parametersLookupString, new DllParameterCounter(stepCollection))
        {
        }

        public virtual DllParameterAccessor this[int index]
        {
            // Returns null if the base returns an accessor of another type.
            get { return GetParameterAccessor(index) as DllParameterAccessor; }
        }

        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            // The lookup string and property source for the index come from the base collection.
            return new DllParameterAccessor(parameterIndex, StepCollection, GetParameterLookupString(parameterIndex), GetPropertySource(parameterIndex), this);
        }
    }
}
