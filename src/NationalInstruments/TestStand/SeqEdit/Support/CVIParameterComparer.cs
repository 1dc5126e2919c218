/*
 * Decides whether two CVI parameters match: their categories must be equal, and then the shared
 * C-parameter check runs, which compares array dimensions only for the array-like categories.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class CVIParameterComparer
	{
		public static bool AreEquivalentParameters(CVIParameter param1, CVIParameter param2)
		{
            bool equivalent = (param1.Category == param2.Category);
            if (equivalent)
            {
                // Both categories are known to be equal here, so testing param1 alone decides for
                // both; strings count as array-like, so their dimensions are compared too.
                bool isArray = (param1.Category == CVIParameterCategories.CVIParameterCategories_CArray) ||
                               (param1.Category == CVIParameterCategories.CVIParameterCategories_CArrayPointer) ||
                               (param1.Category == CVIParameterCategories.CVIParameterCategories_CArrayPointerwSize) ||
                               (param1.Category == CVIParameterCategories.CVIParameterCategories_CConstArrayPointer) ||
                               (param1.Category == CVIParameterCategories.CVIParameterCategories_String);
                equivalent = CommonCParameterComparer.AreEquivalentParameters(param1.AsCommonCParameter(), param2.AsCommonCParameter(), isArray);
            }

            return equivalent;          
		}
    }
}
