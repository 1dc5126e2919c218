/*
 * Decides whether two DLL parameters match by requiring the same category and then passing to the
 * shared C-parameter check whether that category is array-like.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class DllParameterComparer
	{
		public static bool AreEquivalentParameters(DllParameter param1, DllParameter param2)
		{
			bool equivalent = (param1.Category == param2.Category);
			if (equivalent)
			{
				// Category equality is already established, so param1 decides for both; this set
				// also includes the const array pointer with size and strings.
				bool isArray = (param1.Category == DllParameterCategories.DllParameterCategories_CArray) ||
							   (param1.Category == DllParameterCategories.DllParameterCategories_CArrayPointer) ||
							   (param1.Category == DllParameterCategories.DllParameterCategories_CArrayPointerwSize) ||
							   (param1.Category == DllParameterCategories.DllParameterCategories_CConstArrayPointer) ||
							   (param1.Category == DllParameterCategories.DllParameterCategories_CConstArrayPointerwSize) ||
                               (param1.Category == DllParameterCategories.DllParameterCategories_String);
				equivalent = CommonCParameterComparer.AreEquivalentParameters(param1.AsCommonCParameter(), param2.AsCommonCParameter(), isArray);
			}

			return equivalent;
		}
    }
}
