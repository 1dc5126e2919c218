/*
 * Holds the shared check for C-style parameters: dimensions must match only when isArray is true,
 * while the enum type name and the valid evaluation types must always match.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class CommonCParameterComparer
	{
		public static bool AreEquivalentParameters(CommonCParameter param1, CommonCParameter param2, bool isArray)
		{
			return (!isArray || ((isArray) && (param1.ArrayDimensions == param2.ArrayDimensions))) &&
			       (param1.EnumTypeName == param2.EnumTypeName) &&
			       NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);
		}
    }
}
