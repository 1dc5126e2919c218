using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Sequence call parameters are treated as matching when only their allowed evaluation types
	/// agree.
	/// </summary>
	static class SequenceCallParameterComparer
	{
		public static bool AreEquivalentParameters(SequenceCallParameter param1, SequenceCallParameter param2)
		{
			return MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);
        }
    }
}
