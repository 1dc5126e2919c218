using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Convenience class to facilitate better comparisons of arbitrary TestStand objects.
	/// </summary>
	public static class PropertyValueComparer
	{
		/// <summary>
		/// Compares the two given property values and returns true if they
		/// are considered "equal".
		/// </summary>
		public static bool ValuesAreEqual(object propertyValue1, object propertyValue2, bool caseSensitive)
		{
			// Fast path: same reference, or boxed values that are equal by type and value. Two
			// nulls are equal here; null against anything else falls through and ends false.
			if (object.Equals(propertyValue1, propertyValue2)) return true;

			// Case-insensitive matching applies only when both values are strings; a string never
			// matches a non-string here.
			if (!caseSensitive)
			{
				string propertyValueString1 = propertyValue1 as string;
				string propertyValueString2 = propertyValue2 as string;
				if (propertyValueString1 != null && propertyValueString2 != null)
				{
					if (MiscUtil.StringEqualsIgnoreCase(propertyValueString1, propertyValueString2)) return true;
				}
			}

			// An int and a double holding the same number count as equal: both sides are widened
			// to double before comparing. For example, boxed 3 and boxed 3.0 fail object.Equals
			// but match here. If the ints differ, later checks still run.
			if ((propertyValue1 is int) || (propertyValue2 is int))
			{
				object propertyValueDouble1 = (propertyValue1 is int) ? (double) ((int) propertyValue1) : propertyValue1;
				object propertyValueDouble2 = (propertyValue2 is int) ? (double) ((int) propertyValue2) : propertyValue2;
				if (object.Equals(propertyValueDouble1, propertyValueDouble2)) return true;
			}

			// Arrays are compared element by element, since object.Equals on two distinct arrays
			// compares references only.
			if ((propertyValue1 is PropertyObject[]) && (propertyValue2 is PropertyObject[]))
				return MiscUtil.PropertyObjectArrayEquals(propertyValue1 as PropertyObject[], propertyValue2 as PropertyObject[]);

			if ((propertyValue1 is int[]) && (propertyValue2 is int[]))
				return MiscUtil.ArrayEquals<int>(propertyValue1 as int[], propertyValue2 as int[]);

			// These checks are reached only when both values have the same kind; a mixed pair
			// returns false.
			if ((propertyValue1 is EvaluationTypes) && (propertyValue2 is EvaluationTypes))
			{
				EvaluationTypes evaluationTypes1 = (propertyValue1 as EvaluationTypes);
				EvaluationTypes evaluationTypes2 = (propertyValue2 as EvaluationTypes);
				return MiscUtil.EvaluationTypesEqual(evaluationTypes1, evaluationTypes2);
			}

			if ((propertyValue1 is PropertyObjectType) && (propertyValue2 is PropertyObjectType))
			{
				PropertyObjectType ptObjType1 = (propertyValue1 as PropertyObjectType);
				PropertyObjectType ptObjType2 = (propertyValue2 as PropertyObjectType);
				// The second argument is passed as 0, so no comparison options are set.
				return ptObjType1.IsEqualTo(ptObjType2, 0);
			}

			if ((propertyValue1 is PropertyObject) && (propertyValue2 is PropertyObject))
			{
				PropertyObject value1 = propertyValue1 as PropertyObject;
				PropertyObject value2 = propertyValue2 as PropertyObject;
				
				// Enums are matched only when both carry the same type name. Values with differing
				// type names, and non-enum property objects that are different instances, end as
				// not equal.
				if ((value1.Type.ValueType == PropertyValueTypes.tsPropValType_Enum) || (value2.Type.ValueType == PropertyValueTypes.tsPropValType_Enum))
				{
					if (value1.Type.TypeName == value2.Type.TypeName)
					{
						// A numeric match alone is not enough, because different enumerators can
						// share a number; the display strings must also match.
						bool numericValuesEqual = PropertyObjectUtilities.NumericValuesAreEqual(value1, value2);
						if (numericValuesEqual)
							return IsEnumStringEqual(value1, value2);
						return numericValuesEqual;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the two given property values and returns true if they
		/// are considered "equal" using a case insensitive comparison. Use ValuesAreEqual()
		/// with caseSensitive=true to do a case sensitive comparison.
		/// </summary>
		public static bool ValuesAreEqual(object propertyValue1, object propertyValue2)
		{
			// The two-argument overload is the case-insensitive one, so "ABC" and "abc" compare
			// equal through it.
			return ValuesAreEqual(propertyValue1, propertyValue2, false);
		}

		/// <summary>
		/// Checks if the string value of the enum is the same as the value and returns a boolean indicating if the numeric and string values are equal.
		/// This method is used because only comparing numeric values gives a false positive in the e.g. StepPropertiesComparer::ComparisonRules_IsMatch as different enums can have the same numeric values.
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns>True, if the value strings are equal, false otherwise</returns>
		internal static bool IsEnumStringEqual(object value1, object value2)
		{
			PropertyObject ptObjValue1 = value1 as PropertyObject;
			PropertyObject ptObjValue2 = value2 as PropertyObject;

			string value1String, dummy;
			// The first output is discarded; only the value display string is compared.
			ptObjValue1.GetDisplayNames("", 0, out dummy, out value1String);
			string value2String;
			ptObjValue2.GetDisplayNames("", 0, out dummy, out value2String);

			// Ordinal, case-sensitive comparison of the value strings, whatever caseSensitive was
			// set to in the caller.
			return value1String == value2String;
		}
	}
}
