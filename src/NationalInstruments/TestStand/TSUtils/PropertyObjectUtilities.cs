using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// Static helpers over TestStand PropertyObjects. Every method reads through the live object,
	/// so results reflect the object's state at call time.
	/// </summary>
	public static class PropertyObjectUtilities
	{
		/// <summary>
		/// Flag bits tested against GetFlags results; HiddenFlag is checked only when the engine is
		/// not showing hidden properties.
		/// </summary>
		private const int HiddenFlag = 8;
		private const int SharedFlag = 131072;
		private const int PropOptFindExact = 1024;
		private const int CoerceOnGet = 192;
		private const int StringValueOptions = 197112;

		#region Static methods

		/// <summary>
		/// The list is built by flat offset, so multidimensional arrays come out in offset order.
		/// An empty array gives an empty list.
		/// </summary>
		public static List<PropertyObject> ToList(PropertyObject propertyObjectArray)
		{
			List<PropertyObject> propertyObjectList = new List<PropertyObject>();
			for(int offset = 0; offset < propertyObjectArray.GetNumElements(); ++offset)
			{
				propertyObjectList.Add(propertyObjectArray.GetPropertyObjectByOffset(offset, 0));
			}

			return propertyObjectList;
		}

		public static PropertyObject[] ToArray(PropertyObject propertyObjectArray)
		{
			return ToList(propertyObjectArray).ToArray();
		}

		// NOTE: 'srcString' will get modified.
		// starting with index 0 .
		public static bool GetNextLocationStringToken(ref string srcString, out string token)
		{
			return GetNextLocationStringToken(ref srcString, out token, false, 0);
		}

		/// <summary> GetNextLocationStringToken() will be called until it returns false. The | srcString | is parsed into tokens, 
		/// where each token represents either a subproperty name or an array index. 
		/// If treatArrayIndexAsSeparateToken is true, then each token that is
		/// an array index has a length of 1, and has a type of either numeric or string (e.g. [1] or ["1.2.3.4"] ).
		/// if treatArrayIndexAsSeparateToken is false, then each token that is an array index will be the whole array index,
		/// e.g. [5] or ["abc"] .
		/// </summary>
		/// <param name="srcString">   string of the location. </param>
		/// <param name="treatArrayIndexAsSeparateToken">
		/// if true, will parse array indexes as separate tokens (see above).
		/// if false, will treat array indexes as part of preceding token.
		/// </param>
		/// <returns> false is returned if we reach the end of the string or there is an error parsing.
		/// the returned | token | can be a subproperty name or an array index (numeric or string).
		/// NOTE: If you pass | treatArrayIndexAsSeparateToken |=true, you will need to add a '.' before
		/// each returned token that is not an array index.
		/// Example Call: GetNextLocationStringToken (ref locStr, out token, true, 0);
		/// </returns>
		public static bool GetNextLocationStringToken(ref string srcString, out string token,
			bool treatArrayIndexAsSeparateToken, int numberOfExpectedArrayDimensions)
		{
			// if we are passed a multidimensional array, we handle the token correctly by checking if we are a multidimensional array based upon this value
			bool isMultiDimensionalArray = numberOfExpectedArrayDimensions > 0;
			int _numberOfExpectedArrayDimensions = numberOfExpectedArrayDimensions;

			int endOfToken;
			int searchStartIndex = 0;
			bool foundToken = false;
			token = "";

			// An empty source ends iteration. Callers loop until false, and the string reaches ""
			// after the last token.
			if (srcString == "")
				return false;

			char[] searchCharacters;
			bool bracketObtained = false;
			if (treatArrayIndexAsSeparateToken && srcString[0] == '[')
			{
				bracketObtained = true;
			}

			while (!foundToken)
			{
				searchCharacters = new char[] { '.', '[' };
				if (searchStartIndex < srcString.Length)
				{
					if ((endOfToken = srcString.IndexOfAny(searchCharacters, searchStartIndex)) >= 0)
					{
						if (srcString[endOfToken] == '.')
						{
							token = srcString.Substring(0, endOfToken);
							// The '.' separator is consumed along with the token, so srcString
							// begins at the next name.
							srcString = srcString.Remove(0, endOfToken + 1);
							foundToken = true;
						}
						else
						{
							if (treatArrayIndexAsSeparateToken)
							{
								if (bracketObtained)
								{
									// With an expected rank, only that many bracket groups are
									// split off, and each one uses up one dimension. Once the
									// count reaches zero, the remaining text up to the next '[' is
									// returned as one token.
									if (!isMultiDimensionalArray || _numberOfExpectedArrayDimensions > 0) // handle pulling out tokens for multidimensional arrays
									{
										_numberOfExpectedArrayDimensions--;
										// Step past '[' so the quote test and the closing-quote
										// search start inside the brackets.
										endOfToken++;
										if ((endOfToken < srcString.Length) && (srcString[endOfToken] == '\"')) // ASCII DOUBLE QUOTE
										{
											endOfToken++;
											int closingQuote;
											if ((endOfToken < srcString.Length) &&
												(MiscUtil.FindNextUnescapedQuoteChar(srcString.Substring(endOfToken),
													out closingQuote)))
												searchStartIndex = endOfToken + closingQuote;
											else
											{
												// No ending quote found, assume bad token
												token = srcString;
												srcString = "";
												foundToken = true;
											}
										}
										else
										{
											// Found new [, so treat this as end of token. This is a
											// change in behavior from old formulae: old formulae
											// treated A[0][0] the same as A[0]. New behavior does not.
											searchStartIndex = endOfToken;
										}
										continue;
									}
								}

								// In separate-token mode, text before a '[' is its own token, and
								// the '[' stays in srcString to start the next token. With no '.'
								// removed, the caller must re-add separators.
								token = srcString.Substring(0, endOfToken);
								srcString = srcString.Remove(0, endOfToken);
								foundToken = true;
							}
							else
							{
								// In whole-index mode, the bracket stays part of the current
								// token, and scanning continues past it.
								endOfToken++;
								if ((endOfToken < srcString.Length) && (srcString[endOfToken] == '\"')) // ASCII DOUBLE QUOTE
								{
									endOfToken++;
									int closingQuote;
									if ((endOfToken < srcString.Length) &&
										(MiscUtil.FindNextUnescapedQuoteChar(srcString.Substring(endOfToken),
											out closingQuote)))
										searchStartIndex = endOfToken + closingQuote;
									else
									{
										// No ending quote found, assume bad token
										token = srcString;
										srcString = "";
										foundToken = true;
									}
								}
								else
								{
									// Found new [, so treat this as end of token. This is a
									// change in behavior from old formulae: old formulae
									// treated A[0][0] the same as A[0]. New behavior does not.
									searchStartIndex = endOfToken;
								}
							}
						}
					}
					else
					{
						// Reached Null
						token = srcString;
						srcString = "";
						foundToken = true;
					}
				}
				else
				{
					// Reached end of string
					token = srcString;
					srcString = "";
					foundToken = true;
				}
			} // end while

			return foundToken;
		}

		/// <summary> Unfortunately, we can't just eliminate the name from locStr and use GetPropertyObject()
		/// because GetPropertyObject does not verify metadata, and if the actual name is
		/// different, we'll retrieve a valid property object. </summary>
		public static void ParseOutNameFromLocStrToken(string tokenWithNames, out string nameOut)
		{
			string token = tokenWithNames;
			nameOut = "";

			int nameIndex;
			// Only a token ending in "\"]" with a "[\"" opener yields a name. The text between
			// them is unescaped, and any other token gives "".
			if ((nameIndex = token.IndexOf("[\"", StringComparison.Ordinal)) >= 0 && token[token.Length - 2] == '\"' &&
			    token[token.Length - 1] == ']')
			{
				token = token.Remove(0, nameIndex + 2);
				// Remove the trailing quote and bracket after the leading prefix has been cut.
				token = token.Remove(token.Length - 2, 2);
				token = MiscUtil.UnescapeSpecialChars(token, false);
				nameOut = token;
			}
		}

		/// <summary> Validates a location against the object and returns true or false. If the object is an array,
		/// the name should be checked, so locStrWithNames should be valid. </summary>
		/// <param name="propObj">              The object to valide the location against. </param>
		/// <param name="locationStr">      The location to validate (may lack names) </param>
		/// <param name="locationStrWithNames"> The location to validate (includes names) </param>
		/// <param name="engine">            Needed to check whether it's OK to access the location,
		/// based on whether we're showing hidden properties. </param>
		public static bool ValidateLocation(PropertyObject propObj, String locationStr,
			String locationStrWithNames, Engine engine)
		{
			List<int> locationOffsets = new List<int>();
			bool propertyIsHidden = false;
		    return ValidateLocation(propObj, locationStr, locationStrWithNames, engine,
			    out propertyIsHidden, out locationOffsets );
		}

		/// <summary> ValidateLocation - validates a location against the object.
		/// Call this version if you need to know whether the property is hidden, or the offsets to the location.
		/// </summary>
		/// <param name="propertyIsHidden">    TRUE if we turn out not to be showing hidden properties.
		/// FALSE if hidden properties are allowed, or if not found.</param>
		/// <returns> false if the validated part of the location does not exist. </returns>
		public static bool ValidateLocation(PropertyObject propObj, String locationStr,
			String locationStrWithNames, Engine engine, out bool propertyIsHidden,
			out List<int> offsetsToLocation)
		{
			offsetsToLocation = new List<int>();
			string _locationStr = locationStr;
			string locationWithNames = locationStrWithNames;
			string token;
			string tokenWithName;
			string precedingToken = "";
			propertyIsHidden = false;

			int numberOfExpectedArrayDimensions = (propObj.Type.ValueType == PropertyValueTypes.PropValType_Array) ? 
				propObj.Type.ArrayDimensions.GetDimensionsSizes().Length : 0;
			// Both strings are advanced in lockstep, one token each per pass, so they must share
			// the same shape. The loop ends when either string runs out.
			while (GetNextLocationStringToken(ref _locationStr, out token, true, numberOfExpectedArrayDimensions) && 
				GetNextLocationStringToken(ref locationWithNames, out tokenWithName, true, numberOfExpectedArrayDimensions))
			{
				string checkPrecedingTokenName = precedingToken;
				PropertyObject nextProp = null;
				// Array-index tokens are appended directly, as in A[0]. Subproperty tokens are
				// joined with '.'. The separate-token mode of GetNextLocationStringToken returns
				// them without the dot.
				if (token[0] == '[')
				{
					// This is an array index.
					precedingToken = precedingToken + token;

					// Check names.
					if (!propObj.Exists(precedingToken, 0))
						return false;

					// Since this is an array index, we need to check the name first.
					string nameToCheck;
					// The offset is taken relative to the container reached so far
					// (checkPrecedingTokenName), not the element itself. That container is why the
					// old path is saved before precedingToken grows.
					int arrayOffset = propObj.GetPropertyObject(checkPrecedingTokenName, 0).GetArrayOffset("", 0, token);
					ParseOutNameFromLocStrToken(tokenWithName, out nameToCheck);

                    nextProp = propObj.GetPropertyObject(precedingToken, PropOptFindExact);
					// An empty name means the location string carried no name, and the name check
					// is skipped. For steps, the unique step id is also accepted in place of the
					// name.
					if ((nameToCheck != "") && (!MiscUtil.StringEqualsIgnoreCase(nameToCheck, nextProp.Name)))
					{
						if ((nextProp is Step) && ((nextProp as Step).UniqueStepId == nameToCheck))
						{
							// ok
						}
						else
							return false;
					}

					offsetsToLocation.Add(arrayOffset);
				}
				else
				{
					string withPrecedingTokenPos = precedingToken;
					if (withPrecedingTokenPos != "")
						withPrecedingTokenPos = withPrecedingTokenPos + ".";
					withPrecedingTokenPos = withPrecedingTokenPos + token;

					int subPropIdxNoHidden = propObj.GetPropertyObject(checkPrecedingTokenName, 0).GetSubPropertyIndex("", 0, token);
					int subPropIdxWithHidden = subPropIdxNoHidden;
                    nextProp = propObj.GetPropertyObject(withPrecedingTokenPos, PropOptFindExact);
                    if (!engine.ShowHiddenProperties)
					{
                        // The property is looked up exactly by name. Reaching a hidden one ends
                        // the walk with propertyIsHidden set. The Exists check below still decides
                        // the return value.
                        if ((nextProp.GetFlags("", 0) & HiddenFlag) != 0)
						{
							// Cannot show hidden properties. Fail.
							propertyIsHidden = true;
							break;
						}

						// Determine if there are any hidden properties left
						// and adjust accordingly. Note: don't allow token to exist
						// if it is preceded by any hidden properties.
						int tmpIndex;
						// Each hidden sibling before this one lowers the recorded index by one, so
						// the offset counts only visible items. For example, index 3 with one
						// hidden item before it is recorded as 2.
						for (tmpIndex = 0; tmpIndex < subPropIdxNoHidden; tmpIndex++)
						{
                            if ((nextProp.Parent.GetNthSubProperty("", tmpIndex, 0).GetFlags("", 0) & HiddenFlag) != 0)
							{
								// Found a hidden property, adjust index
								subPropIdxWithHidden--;
							}
						}
					}

					precedingToken = withPrecedingTokenPos;
					offsetsToLocation.Add(subPropIdxWithHidden);
				}
				// The dimension count is recomputed from the item just reached, so the next index
				// token is split per that item's own rank. For example, a 2-D array yields [i] and
				// [j] as two tokens.
				numberOfExpectedArrayDimensions = (nextProp.Type.ValueType == PropertyValueTypes.PropValType_Array) ? 
					nextProp.Type.ArrayDimensions.GetDimensionsSizes().Length : 0;
			} // end while

            // When the loop ended early or consumed nothing, the path built so far must still
            // exist. An empty path refers to propObj itself.
            if (!propObj.Exists(precedingToken, 0))
				return false;

			return true;
		}

		/// <summary> determines if the object is shared (returns TRUE), or if none of the object's parents are shared
		/// (returns false). </summary>
		public static bool IsObjectShared(PropertyObject obj)
		{
		    bool shared = false;
			// Walks from obj up through its parents. Any shared ancestor makes the whole subtree
			// count as shared.
			do
			{
				shared = (obj.GetFlags("", 0) & SharedFlag) != 0;
				obj = obj.Parent;
			} while ((!shared) && (obj != null));
			return shared;
		}

		/// <summary> determines if the object is an instance of a type item.
		/// To verify a type item, first check <see cref="IsTypeInstance"/>.
		/// </summary>
		/// <returns> TRUE if object is an instance of a  type item. </returns>
		public static bool IsTypeInstanceSharedItem(PropertyObject obj)
		{
			if (!IsObjectShared(obj))
				return false;

			// GetPropertyObject("", 0) re-fetches the same item before testing IsTypeDefinition.
			if (obj.GetPropertyObject("", 0).IsTypeDefinition)
				return true;

			return false;
		}

		/// <summary> determines if a particular PropertyObject is an instance of a type.
		/// Returns true or false.
		/// </summary>
		/// <returns> If the object is of a custom type, returns TRUE.
		/// If obj is null, returns FALSE.
		/// If obj is the root type definition, returns FALSE.
		/// Otherwise, returns TRUE.
		/// </returns>
		public static bool IsTypeInstance(PropertyObject obj)
		{
			if (obj == null)
				return false;

			PropertyObject currentRootTypeDef = obj.GetTypeDefinition("", 0);
			bool isTypeInstance = false;
			if (currentRootTypeDef != null)
			{
				// An object that is its own type definition is the definition, not an instance.
				isTypeInstance = (currentRootTypeDef != obj);
			}

			return isTypeInstance;
		}

		/// <summary> determines if a particular PropertyObject is an instance of a type item.
		/// Returns true or false
		/// </summary>
		/// <returns> if obj is not a type, returns FALSE.
		/// If obj is a root type definition, returns FALSE.
		/// If obj is a sub item of a custom type, returns TRUE.
		/// </returns>
		public static bool IsTypeItemInstance(PropertyObject obj)
		{
			if (obj == null)
				return false;

			bool isTypeItemInstance = false;

			if (IsTypeInstance(obj))
			{
				PropertyObject typeDef = obj.GetTypeDefinition("", 0);

				// Recurses down the chain of type definitions until it reaches a non-root
				// definition, or a definition that is not an instance.
				isTypeItemInstance = ((typeDef.IsTypeDefinition && (!typeDef.IsRootTypeDefinition)) ||
				                      IsTypeItemInstance(typeDef));
			}

			return isTypeItemInstance;
		}

		/// <summary> If this PropertyObject belongs to a PropertyObjectFile, returns the PropertyObjectFile.
		/// Otherwise returens null. </summary>
		public static PropertyObjectFile GetParentPropertyObjectFileIfAny(PropertyObject propObj)
		{
			PropertyObject parent;
			PropertyObjectFile parentPOF = null;

			for (parent = propObj; parent != null; parent = parent.Parent)
			{
				parentPOF = parent as PropertyObjectFile;
				if (parentPOF != null)
					break;
			}

			return parentPOF;
		}

		/// <summary>
		/// Follows Parent until null. An object with no parent returns itself.
		/// </summary>
		public static PropertyObject GetTopLevelParent(PropertyObject obj)
		{
			PropertyObject parent;
			while ((parent = obj.Parent) != null)
				obj = parent;

			return obj;
		}

		/// <summary>Compares two PropertyObjects containing numeric values and returns true if their values are equal.</summary>
		/// <param name="obj1">First PropertyObject to compare.</param>
		/// <param name="obj2">Second PropertyObject to compare.</param>
		/// <returns>True if the PropertyObjects have the same value, otherwise false.</returns>
		/// <exception cref="System.ArgumentException">Thrown when obj1 or obj2 is not a numeric type PropertyObject.</exception>
		public static bool NumericValuesAreEqual(PropertyObject obj1, PropertyObject obj2)
		{
			PropertyRepresentations obj1Type = obj1.Type.Representation;
			PropertyRepresentations obj2Type = obj2.Type.Representation;
			if (obj1Type == PropertyRepresentations.PropRepType_None)
				throw new ArgumentException("Input PropertyObject is not numeric", "obj1");
			if (obj2Type == PropertyRepresentations.PropRepType_None)
				throw new ArgumentException("Input PropertyObject is not numeric", "obj2");

			// Differing representations compare unequal without conversion. For example, Number 5
			// and Integer64 5 give false.
			if (obj1.Type.Representation == obj2.Type.Representation)
			{
				switch (obj1.Type.Representation)
				{
					case PropertyRepresentations.PropRepType_Number:
						return obj1.GetValNumber("", CoerceOnGet) ==
						       obj2.GetValNumber("", CoerceOnGet);
					case PropertyRepresentations.PropRepType_Integer64:
						return obj1.GetValInteger64("", CoerceOnGet) ==
						       obj2.GetValInteger64("", CoerceOnGet);
					case PropertyRepresentations.PropRepType_UnsignedInteger64:
						return obj1.GetValUnsignedInteger64("", CoerceOnGet) ==
						       obj2.GetValUnsignedInteger64("", CoerceOnGet);
				}
			}

			return false;
		}

		public static PropertyObject GetRootTypeDefinition(PropertyObject instance)
		{
			// Follows each type definition's own definition until a root is reached. Returns null
			// if the chain has none.
			PropertyObject possibleRootTypeDef = instance.GetPropertyObject("", 0).GetTypeDefinition("", 0);
			if (possibleRootTypeDef != null && !possibleRootTypeDef.IsRootTypeDefinition)
			{
				return GetRootTypeDefinition(possibleRootTypeDef);
			}

			return possibleRootTypeDef;
		}

		public static bool IsFlagsEnumeration(PropertyObject enumObj)
		{
			bool flagsEnum = false;
			PropertyObject enumRootTypeDef = enumObj.IsRootTypeDefinition ? enumObj : GetRootTypeDefinition(enumObj);
			if (enumRootTypeDef != null && enumRootTypeDef.HasTypeAttributes)
			{
				// NOTE: Enumeration flags start with "TestStand.", we don't bother to check that.
				string flagsFieldName = "TestStand.Enum.IsFlags";
				if (enumRootTypeDef.TypeAttributes.Exists(flagsFieldName, 0))
				{
					flagsEnum = enumRootTypeDef.TypeAttributes.GetValBoolean(flagsFieldName, 0);
				}
			}

			return flagsEnum;
		}

		public static bool IsStrictEnumeration(PropertyObject enumObj)
		{
			// With no attribute present, an enumeration counts as strict. IsFlagsEnumeration
			// instead defaults to false.
			bool strictEnum = true;

			PropertyObject enumRootTypeDef = enumObj.IsRootTypeDefinition ? enumObj : GetRootTypeDefinition(enumObj);
			if (enumRootTypeDef != null && enumRootTypeDef.HasTypeAttributes)
			{
				// NOTE: Enumeration flags start with "TestStand.", we don't bother to check that.
				// I was going to disable strict, but then we lost the API style syntax.
				string strictFieldName = "TestStand.Enum.IsStrict";
				if (enumRootTypeDef.TypeAttributes.Exists(strictFieldName, 0))
				{
					strictEnum = enumRootTypeDef.TypeAttributes.GetValBoolean(strictFieldName, 0);
				}
			}

			return strictEnum;
		}

		public static string ConvertStringValueToExpression(PropertyObjectType type, string stringValue)
		{
			if (type.ValueType == PropertyValueTypes.PropValType_String)
			{
				stringValue = MiscUtil.ConvertStringToExpression(stringValue);
			}
			else if (type.ValueType == PropertyValueTypes.PropValType_Number)
			{
				if (type.Representation == PropertyRepresentations.PropRepType_Integer64)
				{
					// Suffixes mark 64-bit literals in the expression language. For example, "5"
					// on an Integer64 becomes "5i64".
					stringValue += "i64";
				}
				else if (type.Representation == PropertyRepresentations.PropRepType_UnsignedInteger64)
				{
					stringValue += "ui64";
				}
			}

			return stringValue;
		}

		public static string GetExpressionForEnum(PropertyObject enumObj)
		{
			string expression = null;

			// Check each enumerator in enum to see if this enum value equals an enumerator.
			PropertyObject enumerators = enumObj.Enumerators;
			int enumeratorsSize = enumerators.GetNumElements();
			string enumValueString = enumObj.GetValString("", StringValueOptions);

			for (int i = 0; (i < enumeratorsSize) && (expression == null); ++i)
			{
				// Enumerator names are compared as formatted strings, so the match depends on
				// GetValString producing the same text as the enumerator list.
				if (enumerators.GetValStringByOffset(i, CoerceOnGet) == enumValueString)
				{
					PropertyObject rootTypeDef = GetRootTypeDefinition(enumObj);

					// Create qualified enum literal of the form Enums.[root type def name].[enum value]
					// e.g Enums.TestStand.LogTarget.Console
					// If the enum value is not a valid identifier use the following syntax Enum("[root type def name]", "[enum value]").
					// e.g. Enum ("TestStand.LogTarget", "Default Options")
					if (MiscUtil.IsValidIdentifier(enumValueString))
					{
						expression = "Enums" + "." + rootTypeDef.Name + "." + enumValueString;
					}
					else
					{
						// "[root type def name]"
						// e.g. "TestStand.LogTarget"
						string enumTypeExpression = MiscUtil.ConvertStringToExpression(rootTypeDef.Name);
						// "[enum value]"
						//e.g. "Default Options"
						string enumValueExpression = MiscUtil.ConvertStringToExpression(enumValueString);

						expression = "Enum" + "(" + enumTypeExpression + ", " + enumValueExpression + ")";
					}
				}
			}

			// If the enum was not found in the list of enumerator values, create and enum with the numeric enum value.
			// NOTE: If the enum is a flags enum, this is the only way to create valid enumeration of the type since we
			// cannot use the "global.Enumerator" syntax since "|"s are used to or the flags together and I don't think
			// "Enums.[root_type_name].enumeratorValue | Enums.[root_type_name].enumeratorValue..." is legal TSL.
			if (expression == null)
			{
				// If the enum is a flags enum and the user is using non-enumerator
				// values to or them together, we need to turn the enum value into a number
				// instead of a string.
				// NOTE: We have to do this because of enum is strict and typedef enums are always strict.
				bool isNumber = false;
				// A non-flags value with no matching enumerator can only be written numerically.
				if (!IsFlagsEnumeration(enumObj))
				{
					isNumber = true;
				}
				else
				{
					string[] flagTokens = enumValueString.Split('|');
					foreach (string token in flagTokens)
					{
						// Assumes each '|' part is non-empty. One leading digit switches the whole
						// value to numeric form.
						if (char.IsDigit((token.ToCharArray()[0])))
						{
							// We found a number in one of the tokens, treat this as a number and
							// not a string from now on.
							isNumber = true;
							break;
						}
					}
				}

				if (isNumber)
				{
					int getFlags = CoerceOnGet;
					// Other representations keep the string read earlier.
					switch (enumObj.Type.Representation)
					{
						case PropertyRepresentations.PropRepType_Number:
							enumValueString = enumObj.GetValNumber("", getFlags).ToString();
							break;
						case PropertyRepresentations.PropRepType_Integer64:
							enumValueString = enumObj.GetValInteger64("", getFlags).ToString();
							break;
						case PropertyRepresentations.PropRepType_UnsignedInteger64:
							enumValueString = enumObj.GetValUnsignedInteger64("", getFlags).ToString();
							break;
					}
				}
				else
				{
					// In TSL, we use single quotes to indicate unquoted strings not double quotes!
					enumValueString = "\"" + enumValueString + "\"";
				}

				PropertyObject rootTypeDef = GetRootTypeDefinition(enumObj);
				// "[root type def name]"
				// e.g. "TestStand.LogTarget"
				string enumTypeExpression = "\"" + rootTypeDef.Name + "\"";
				expression = "Enum" + "(" + enumTypeExpression + ", " + enumValueString + ")";
			}

			return expression;
		}

		public static string GetExpressionForProperty(PropertyObject property)
		{
			string expression;

			switch (property.Type.ValueType)
			{
				case PropertyValueTypes.PropValType_Enum:
					expression = GetExpressionForEnum(property);
					break;
				case PropertyValueTypes.PropValType_Number:
				case PropertyValueTypes.PropValType_String:
				case PropertyValueTypes.PropValType_Boolean:
					string stringValue = property.GetValString("", StringValueOptions);
					expression = ConvertStringValueToExpression(property.Type, stringValue);
					break;

				case PropertyValueTypes.PropValType_Reference:
					// Only a null reference has a literal. Any non-null object throws.
					if (property.GetValInterface("", 0) == null)
					{
						expression = "Nothing";
					}
					else
					{
						throw new ArgumentException("Cannot create literal expression for non-null reference.");
					}

					break;
				case PropertyValueTypes.PropValType_Array:
					string strFormatSpecifier = string.Empty;

					expression = string.Empty;

					// An empty array yields an empty expression rather than "{}".
					if (property.GetNumElements() >= 1)
					{
						PropertyValueTypes baseValType = property.Type.ElementType.ValueType;

						if (baseValType == PropertyValueTypes.PropValType_String)
						{
							// Strings use %s.
							strFormatSpecifier = "\"%s\"";
						}
						else if (baseValType == PropertyValueTypes.PropValType_Number)
						{
							if (property.Type.ElementType.Representation == PropertyRepresentations.PropRepType_Integer64)
							{
								// Invariant formatting keeps the suffix text fixed, giving "%di64"
								// and "%uui64".
								strFormatSpecifier = FormattableString.Invariant($"%d{"i64"}");
							}
							else if (property.Type.ElementType.Representation == PropertyRepresentations
								         .PropRepType_UnsignedInteger64)
							{
								strFormatSpecifier = FormattableString.Invariant($"%u{"ui64"}");
							}

							// other numbers use %g.
						}
						else if (baseValType == PropertyValueTypes.PropValType_Enum)
						{
							// Enum elements are each built with GetExpressionForEnum, because
							// GetFormattedValue cannot produce enum literals.
							int numElements = property.GetNumElements();
							expression = "{";
							for (int i = 0; i < numElements; ++i)
							{
								if (i != 0)
								{
									expression += ", ";
								}

								expression += GetExpressionForEnum(property.GetPropertyObjectByOffset(i, 0));
							}

							expression += "}";
						}

						// Handle enums and references.
						if (String.IsNullOrEmpty(expression))
						{
							expression = "{" +
							             property.GetFormattedValue(string.Empty, 0, strFormatSpecifier, false, ",") +
							             "}";
						}
					}

					break;

				default:
					throw new ArgumentException("Unexpected type: " + property.Type.ValueType);
			}

			return expression;
		}

		/// <summary> Copies array dimensions from one array to another in order to make the two conformant. </summary>
		/// <param name="dstArray">The array to be modified to match the dimensions of the srcArray.</param>
		/// <param name="srcArray">The array that provides the array dimensions.</param>
		public static void AssignArrayDimensions(PropertyObject dstArray, PropertyObject srcArray)
		{
			ArrayDimensions arrayBounds = srcArray.Type.ArrayDimensions;
			// Copies both lower and upper bounds, so the destination takes the source's rank and
			// size.
			dstArray.Type.ArrayDimensions.SetBounds(arrayBounds.GetLowerBounds(), arrayBounds.GetUpperBounds());
		}

		/// <summary>
		/// This method takes an existing name as a string and replaces any invalid variable character with an underscore.
		/// </summary>
		/// <param name="validName">Any string that you want to make valid as a variable, but if null or string.Empty is passed in ,string.Empty will be returned.</param>
		/// <returns>Returns a string consisting only of valid variable characters or string.Empty.</returns>
		public static string GetValidVariableName(string validName)
		{
			if (string.IsNullOrEmpty(validName))
			{
				return string.Empty;
			}

			// Non-ASCII letters are also replaced. For example, "1a-b" becomes "1a_b" here.
			validName = Regex.Replace(validName, "[^0-9a-zA-Z_]", "_");
			// A name starting with a digit gets a leading underscore. For example, "1a_b" becomes
			// "_1a_b".
			if (Regex.IsMatch(validName[0].ToString(), "[^a-zA-Z_]"))
			{
				validName = validName.Insert(0, "_");
			}

			return validName;
		}

		#endregion
	}
}
