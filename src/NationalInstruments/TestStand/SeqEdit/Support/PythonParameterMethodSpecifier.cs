using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Method specifier base class for methods on Python parameter objects.
    /// </summary>
    public class PythonParameterMethodSpecifier : ParameterMethodSpecifier
    {
        /// <summary>
        /// Gets the Python adapter PythonParameter object specified by the given parameter.
        /// </summary>
        /// <param name="paramObject">The root object containing the Python parameter object.</param>
        /// <returns>
        /// The Python adapter PythonParameter object the given parameter refers to.
        /// </returns>
        protected virtual PythonParameter GetPythonParameter(object paramObject)
        {
            // The "as" cast returns null, rather than throwing, when the base resolves to an
            // object that is not a PythonParameter.
            return GetParameter(paramObject) as PythonParameter;
        }
    }
}
