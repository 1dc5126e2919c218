/*
 * Adds to the base method specifier a typed view of its parameter object as a DllParameter.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterMethodSpecifier : ParameterMethodSpecifier
    {
        protected virtual DllParameter GetDllParameter(object paramObject)
        {
            // Returns null when the base GetParameter returns anything other than a DllParameter.
            return GetParameter(paramObject) as DllParameter;
        }
    }
}
