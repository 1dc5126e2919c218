/*
 * Serves as the base for the DotNet parameter specifiers. GetDotNetParameter treats the passed
 * object as the parameter instance, and GetDotNetParameterType fetches that parameter's type
 * definition, which the editable specifiers use for their defaults.
 */
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterPropertySpecifier : ParameterPropertySpecifier
    {
        public DotNetParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString) { }

        public DotNetParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase) { }

        /// <summary>
        /// Forwards ignoreCase as false, so base("ArgVal", "ArgDisplayVal") arrives here with one
        /// extra lookup string.
        /// </summary>
        public DotNetParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings) { }

        protected virtual DotNetParameter GetDotNetParameter(object paramObject)
        {
            return paramObject as DotNetParameter;
        }

        protected virtual DotNetParameter GetDotNetParameterType(object paramObject)
        {
            // paramObject must be a PropertyObject, or this call throws NullReferenceException.
            // The result is null if the type definition is not a DotNetParameter.
            return (paramObject as PropertyObject).GetTypeDefinition("", 0) as DotNetParameter;
        }
    }
}
