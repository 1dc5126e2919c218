/*
 * Decides whether two ActiveX parameters match by requiring the same type, the same enum type name
 * and equal sets of valid evaluation types.
 */
using System;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class ActiveXParameterComparer
	{
		public static bool AreEquivalentParameters(ActiveXParameter param1, ActiveXParameter param2)
		{
            return (param1.Type == param2.Type) && 
                   (param1.EnumTypeName == param2.EnumTypeName) && 
                   NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);
        }
    }
}
