/*
 * Base for the DLL parameter property specifiers. Its constructors pass lookup strings through to
 * ParameterPropertySpecifier. Its two helpers give subclasses the parameter instance and the type
 * definition whose values act as defaults.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterPropertySpecifier : ParameterPropertySpecifier
    {
        public DllParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {
        }

        public DllParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {
        }

        /// <summary>
        /// Case-insensitive matching is always off when extra lookup strings are given.
        /// </summary>
        public DllParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }

        protected virtual DllParameter GetDllParameter(object paramObject)
        {
            // Returns null for anything other than a DllParameter.
            return paramObject as DllParameter;
        }

        protected virtual DllParameter GetDllParameterType(object paramObject)
        {
            // paramObject must be a PropertyObject, because the as-cast yields null otherwise and
            // the call then throws. The result is null if the type definition is not a
            // DllParameter.
            return (paramObject as PropertyObject).GetTypeDefinition("", 0) as DllParameter;
        }
    }
}
