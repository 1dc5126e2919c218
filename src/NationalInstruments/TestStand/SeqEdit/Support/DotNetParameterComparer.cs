/*
 * Compares .NET parameters field by field and recurses into their Elements lists, so two
 * parameters match only if every nested element also matches at the same position.
 */
using System;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class DotNetParameterComparer
	{
        private static bool AreEquivalentParameterArrays(DotNetParameters params1, DotNetParameters params2)
        {
            // Lists of different lengths never match, so counts 2 and 3 give false before any
            // element is visited; two empty lists match, which ends the recursion for parameters
            // without elements.
            bool equivalent = params1.Count == params2.Count;
            if (equivalent)
            {
                for (int paramIndex = 0; paramIndex < params1.Count; paramIndex++)
                {
                    DotNetParameter param1 = params1[paramIndex];
                    DotNetParameter param2 = params2[paramIndex];
                    
                    if (!AreEquivalentParameters(param1, param2))
                    {
                        equivalent = false;
                        break;
                    }
                }
            }

            return equivalent;
        }

        public static bool AreEquivalentParameters(DotNetParameter param1, DotNetParameter param2)
		{
			// Each field is compared with ==, and the element lists come last, so the recursive
			// walk runs only once all the other fields agree.
			return (param1.DefaultValue == param2.DefaultValue) && 
                   (param1.Direction == param2.Direction) && 
                   (param1.DisplayType == param2.DisplayType) && 
                   (param1.Flags == param2.Flags) && 
                   (param1.ParameterName == param2.ParameterName) && 
                   (param1.Type == param2.Type) && 
                   (param1.UseDefaultValue == param2.UseDefaultValue) &&
                   NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes) &&
                   AreEquivalentParameterArrays(param1.Elements, param2.Elements);
        }
	}
}
