using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using PropertyObject = NationalInstruments.TestStand.Interop.API.PropertyObject;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property specifier base class for Python parameter properties.
    /// </summary>
    public class PythonParameterPropertySpecifier : ParameterPropertySpecifier
    {
        /// <summary>
        /// Constructor with a single string lookup specifier.
        /// </summary>
        /// <param name="propertyLookupString">A specifier for the PropertyValue stream of objects to search
        /// when looking for the value for this property.</param>
        public PythonParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {

        }

        /// <summary>
        /// Constructor with a single string lookup specifier.
        /// </summary>
        /// <param name="propertyLookupString">A specifier for the PropertyValue stream of objects to search.</param>
        /// <param name="ignoreCase">If true the property name in the specifier will be matched
        /// regardless of case. If false, the match is case sensitive.</param>
        public PythonParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {

        }

        /// <summary>
        /// Constructor with an array of string lookup specifiers.
        /// </summary>
        /// <param name="propertyLookupString">The first ProperyValue lookup string to search when looking for this property's value.</param>
        /// <param name="extraLookupStrings">An array of additional lookup strings to search when looking for this property's value.</param>
        public PythonParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {

        }

        /// <summary>
        /// Gets the Python PythonParameter object from the given root object.
        /// </summary>
        /// <param name="paramObject">the root object, expected to be a Python PythonParameter object.</param>
        /// <returns>the Python PythonParameter object.</returns>
        protected virtual PythonParameter GetPythonParameter(object paramObject)
        {
            // Returns null, rather than throwing, when paramObject is not a PythonParameter.
            // Callers that then read a property get a NullReferenceException.
            var parameter = paramObject as PythonParameter;
            return parameter;
        }

        /// <summary>
        /// Gets the type definition of the given root PropertyObject as a Python PythonParameter object.
        /// </summary>
        /// <param name="paramObject">the root PropertyObject of the Python parameter.</param>
        /// <returns>the type definition as a Python PythonParameter object.</returns>
        protected virtual PythonParameter GetPythonParameterType(object paramObject)
        {
            // paramObject must be a PropertyObject. A null or any other type makes this call throw
            // NullReferenceException. The empty lookup and 0 flags target the object itself.
            var typedef = (paramObject as PropertyObject).GetTypeDefinition("", 0);
            // Null when the type definition is not a PythonParameter.
            return typedef as PythonParameter;
        }
    }
}
