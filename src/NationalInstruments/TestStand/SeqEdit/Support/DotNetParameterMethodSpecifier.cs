/*
 * Narrows the parameter object that ParameterMethodSpecifier resolves to a DotNetParameter, and
 * yields null when it is any other type.
 */
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterMethodSpecifier : ParameterMethodSpecifier
    {
        protected virtual DotNetParameter GetDotNetParameter(object paramObject)
        {
            return GetParameter(paramObject) as DotNetParameter;
        }
    }
}
