using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	static class LabVIEWParameterComparer
	{
		/// <summary>
		/// This list also includes U64Array, which the LabVIEW NXG version does not treat as an
		/// array.
		/// </summary>
		public static bool IsArray(LabVIEWParameterCategories category)
		{
			return ((category == LabVIEWParameterCategories.LabVIEWParameterCategories_U8Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_U16Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_U32Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_I8Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_I16Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_I32Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_SGLArray) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_DBLArray) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_I64Array) ||
					(category == LabVIEWParameterCategories.LabVIEWParameterCategories_U64Array));
		}

        /// <summary>
        /// Two element lists match only if they have the same count and each element matches at the
        /// same position.
        /// </summary>
        public static bool AreEquivalentParameters(LabVIEWParameterElements params1, LabVIEWParameterElements params2)
        {
            bool equivalent = params1.Count == params2.Count;

            if (equivalent)
            {
                for (int paramIndex = 0; paramIndex < params1.Count; paramIndex++)
                {
                    LabVIEWParameterElement param1 = params1[paramIndex];
                    LabVIEWParameterElement param2 = params2[paramIndex];
            
                    if (!AreEquivalentParameters(param1, param2))
                    {
                        equivalent = false;
                        break;
                    }
                }
            }

            return equivalent;
        }

        /// <summary>
        /// This is the element-level version of the top-level LabVIEWParameter comparison, with the
        /// same checks in the same order.
        /// </summary>
        public static bool AreEquivalentParameters(LabVIEWParameterElement param1, LabVIEWParameterElement param2)
		{
			// First compare all the common information
			bool equivalent = (param1.Direction == param2.Direction) &&
							  (param1.WireRequirement == param2.WireRequirement) &&
							  (param1.Category == param2.Category) &&
							  NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);

			if (equivalent)
			{
				LabVIEWParameterCategories category = param1.Category;
				// For arrays, the dimensions are checked first, then whether both or neither have
				// an element prototype, and then the element lists.
				if (IsArray(category))
				{
					// Compare the extra array info.
					equivalent = (param1.ArrayDimensions == param2.ArrayDimensions);

					if (equivalent)
					{
						LabVIEWParameterElement arrayElementPrototypeParam1 = param1.ArrayElementPrototype;
						LabVIEWParameterElement arrayElementPrototypeParam2 = param2.ArrayElementPrototype;
						// Make sure both don't have an array element prototype.  One might have it and the other might not.  That would mean they aren't equivalent.
						if (((arrayElementPrototypeParam1 == null) && (arrayElementPrototypeParam2 != null)) ||
							((arrayElementPrototypeParam1 != null) && (arrayElementPrototypeParam2 == null)))
							equivalent = false;
						else if (arrayElementPrototypeParam1 != null) // They are both not null, so both have element prototypes.  Compare them.
							equivalent = AreEquivalentParameters(arrayElementPrototypeParam1, arrayElementPrototypeParam2);
					}

					// The elements are compared last because the array size changes the element
					// list, so matching prototypes alone are not enough.
					if(equivalent)
					{
						// At the end, we should make sure the lists are exactly equal, because array sizes change the elements.
						equivalent = AreEquivalentParameters(param1.Elements, param2.Elements);
					}
				}
				else if (category == LabVIEWParameterCategories.LabVIEWParameterCategories_Cluster)
				{
					// Compare the list of elements.
					equivalent = AreEquivalentParameters(param1.Elements, param2.Elements);
				}
			}

			return equivalent;
		}

        /// <summary>
        /// This is the top-level parameter comparison. Its array prototype and its elements are
        /// LabVIEWParameterElement values, so it recurses into the element overload.
        /// </summary>
        public static bool AreEquivalentParameters(LabVIEWParameter param1, LabVIEWParameter param2)
		{
			// First compare all the common information
			bool equivalent = (param1.Direction == param2.Direction) &&
							  (param1.WireRequirement == param2.WireRequirement) &&
							  (param1.Category == param2.Category) &&
							  NationalInstruments.TestStand.TSUtils.MiscUtil.EvaluationTypesEqual(param1.ValidEvaluationTypes, param2.ValidEvaluationTypes);

			if (equivalent)
			{
				LabVIEWParameterCategories category = param1.Category;
				if (IsArray(category))
				{
					// Compare the extra array info.
					equivalent = (param1.ArrayDimensions == param2.ArrayDimensions);

					if (equivalent)
					{
						LabVIEWParameterElement arrayElementPrototypeParam1 = param1.ArrayElementPrototype;
						LabVIEWParameterElement arrayElementPrototypeParam2 = param2.ArrayElementPrototype;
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
				else if (category == LabVIEWParameterCategories.LabVIEWParameterCategories_Cluster)
				{
					// Compare the list of elements.
					equivalent = AreEquivalentParameters(param1.Elements, param2.Elements);
				}
			}

			return equivalent;
		}

		/// <summary>
		/// Only the type of the first argument picks the overload. If the second argument has a
		/// different type, the cast throws InvalidCastException.
		/// </summary>
		public static bool AreEquivalentParameters(object param1, object param2)
		{
            if (param1 is LabVIEWParameter)
                return AreEquivalentParameters((LabVIEWParameter)param1, (LabVIEWParameter)param2);
            
            return AreEquivalentParameters((LabVIEWParameterElement)param1, (LabVIEWParameterElement)param2);
		}

	}
}
