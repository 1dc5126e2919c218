using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Sequence call parameters are treated as matching when their name, type, pass-by-reference
	/// setting and allowed evaluation types agree.
	/// </summary>
	static class SequenceCallParameterComparer
	{
		public static bool AreEquivalentParameters(SequenceCallParameter param1, SequenceCallParameter param2)
		{
			return param1.Name == param2.Name
				&& param1.Type == param2.Type
				&& param1.PassByReference == param2.PassByReference
				&& MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);
        }
    }
}
