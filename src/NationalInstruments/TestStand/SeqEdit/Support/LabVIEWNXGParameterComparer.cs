using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class LabVIEWNXGParameterComparer
	{
		/// <summary>
		/// Only the listed numeric array categories count as arrays. Any other array category falls
		/// through to the scalar comparison.
		/// </summary>
		public static bool IsArray(LabVIEWNXGParameterCategories category)
		{
			return ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_U8Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_U16Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_U32Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_I8Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_I16Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_I32Array) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_SGLArray) ||
					(category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_DBLArray));
		}

        /// <summary>
        /// The lists must be the same length and match position by position, so reordered
        /// parameters are not equivalent.
        /// </summary>
        public static bool AreEquivalentParameters(LabVIEWNXGParameters params1, LabVIEWNXGParameters params2)
        {
            bool equivalent = params1.Count == params2.Count;
            if (equivalent)
            {
                for (int paramIndex = 0; paramIndex < params1.Count; paramIndex++)
                {
                    LabVIEWNXGParameter param1 = params1[paramIndex];
                    LabVIEWNXGParameter param2 = params2[paramIndex];

                    if (!AreEquivalentParameters(param1, param2))
                    {
                        equivalent = false;
                        break;
                    }
                }
            }

            return equivalent;
        }
		
		public static bool AreEquivalentParameters(LabVIEWNXGParameter param1, LabVIEWNXGParameter param2)
		{
			// First compare all the common information
			bool equivalent = (param1.Direction == param2.Direction) &&
							  (param1.WireRequirement == param2.WireRequirement) &&
							  (param1.Category == param2.Category) &&
							  NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);

			if (equivalent)
			{
				LabVIEWNXGParameterCategories category = param1.Category;
				// Arrays also compare dimensions, the element prototype and the element list, in
				// that order. Each stage runs only while the earlier stages still match.
				if (IsArray(category))
				{
					// Compare the extra array info.
					equivalent = (param1.ArrayDimensions == param2.ArrayDimensions);

					if (equivalent)
					{
						LabVIEWNXGParameter arrayElementPrototypeParam1 = param1.ArrayElementPrototype;
						LabVIEWNXGParameter arrayElementPrototypeParam2 = param2.ArrayElementPrototype;
						// Make sure both don't have an array element prototype.  One might have it and the other might not.  That would mean they aren't equivalent.
						if (((arrayElementPrototypeParam1 == null) && (arrayElementPrototypeParam2 != null)) ||
							((arrayElementPrototypeParam1 != null) && (arrayElementPrototypeParam2 == null)))
							equivalent = false;
						else if (arrayElementPrototypeParam1 != null) // They are both not null, so both have element prototypes.  Compare them.
							equivalent = AreEquivalentParameters(arrayElementPrototypeParam1, arrayElementPrototypeParam2);
					}

					if (equivalent)
					{
						// At the end, we should make sure the lists are exactly equal, because array sizes change the elements.
						equivalent = AreEquivalentParameters(param1.Elements, param2.Elements);
					}
				}
				else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster)
				{
					// Compare the list of elements.
					equivalent = AreEquivalentParameters(param1.Elements, param2.Elements);
				}
			}

			return equivalent;
		}

		/// <summary>
		/// The cast throws if the objects are not LabVIEWNXGParameter instances.
		/// </summary>
		public static bool AreEquivalentParameters(object params1, object params2)
		{
            return AreEquivalentParameters((LabVIEWNXGParameter)params1, (LabVIEWNXGParameter)params2);
		}

	}
}
