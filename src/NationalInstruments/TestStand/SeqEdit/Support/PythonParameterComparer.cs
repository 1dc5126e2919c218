/*
 * Reports two Python parameters as equivalent when both their ParameterName and Category values
 * compare equal with ==; other members are ignored.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal static class PythonParameterComparer
	{
		public static bool AreEquivalentParameters(PythonParameter param1, PythonParameter param2)
		{
			return param1.ParameterName == param2.ParameterName && param1.Category == param2.Category;
		}
	}
}
