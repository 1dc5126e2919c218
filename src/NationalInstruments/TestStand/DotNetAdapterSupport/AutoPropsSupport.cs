/*
 * Mirrors .NET enums and structs into TestStand type definitions, and checks existing TestStand
 * types against .NET types. CreateTypeForDotNetObject walks a struct's public instance fields
 * depth first, so enum and nested struct types are created or updated before the struct that uses
 * them. Each struct is written into a temporary container by SetPropertyFromDotNetObject and then
 * merged into the named type definition through CopyContainer, UpdateTypeAttributes and the struct
 * passing options. The Check methods throw localized messages when an existing type disagrees with
 * its .NET counterpart. Changes are reported as booleans and become file.IncChangeCount calls, and
 * DisplayImportDialog runs the import dialog in a separate AppDomain.
 */
using System;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSInterfaces;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace NationalInstruments.TestStand.DotNetAdapterSupport
{
	/// <summary>
	/// Stateless helper class; every member is static, and most methods create their own
	/// EngineClass instead of sharing one.
	/// </summary>
	public class AutoPropsSupport
	{
		/// <summary>
		/// Resource category used for every localized error message raised through
		/// GetRStringMessage.
		/// </summary>
		const string ERR_DESCR = "ERR_DESCR";
		/// <summary>
		/// Option passed to IsEqualTo wherever a copy helper decides whether a value must be
		/// rewritten.
		/// </summary>
		const int kValuesOnly = 0x2000000;

		/// <summary>
		/// Fetches the localized template and replaces %1, %2 and so on with the arguments in
		/// order, so a template holding %1 and %2 with args ("A", "B") becomes one holding A and B.
		/// </summary>
		private static string GetRStringMessage(string category, string symbol, params object[] args)
		{
			string retVal = MiscUtil.RString(new EngineClass(), category, symbol);
			if (args != null)
			{
				for (int index = 0; index < args.Length; index++)
				{
					retVal = retVal.Replace("%" + (index + 1), args[index].ToString());
				}
			}
			return retVal;
		}


		/// <summary>
		/// Only enums and structs are checked; for strings, primitives, arrays and classes this
		/// does nothing.
		/// </summary>
		private static void CheckTsTypeMatchesDotNetType(string tsType, Type dnType)
		{
			if (dnType.IsEnum)
			{
				CheckTsEnumTypeMatchesDotNetEnum(tsType, dnType);
			}
			else if (IsStruct(dnType))
			{
				CheckTsContainerTypeMatchesDotNetStruct(tsType, dnType);
			}
		}

		/// <summary>
		/// Resolves the type by name, rejects a missing or non-container type, then compares field
		/// by field.
		/// </summary>
		private static void CheckTsContainerTypeMatchesDotNetStruct(string tsContainerName, Type dnStructType)
		{
			Engine engine = new EngineClass();
			PropertyObject tsContainer = engine.GetTypeDefinition(tsContainerName);
			if (tsContainer == null)
				throw new Exception("The container type \"" + tsContainerName + "\" does not exist");
			if (tsContainer.Type.ValueType != PropertyValueTypes.PropValType_Container)
				throw new Exception("\"" + tsContainerName + "\" exists but is not a container.");

			CheckTsContainerMatchesDotNetStruct(engine, tsContainer, dnStructType);
		}

		/// <summary>
		/// The field count must equal the subproperty count, so an extra field on either side fails
		/// before any per-field check. Each .NET field must exist by name, and its value type,
		/// numeric representation, enum details or nested struct layout must match. The engine
		/// argument may be null and is passed on to nested calls.
		/// </summary>
		private static void CheckTsContainerMatchesDotNetStruct(Engine engine, PropertyObject tsContainer, Type dnStructType)
		{
			engine = engine ?? new EngineClass();

			FieldInfo[] fields = dnStructType.GetFields(BindingFlags.Instance | BindingFlags.Public);
			if (fields.Length != tsContainer.GetNumSubProperties(""))
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_EXTRA_FIELDS_1", tsContainer.Type.TypeName));
			}
			foreach (FieldInfo dnField in fields)
			{
				if (!tsContainer.Exists(dnField.Name, 0))
				{
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_MISSING_FIELD_1_2", tsContainer.Type.TypeName, dnField.Name));
				}

				Type fieldType = dnField.FieldType;
				// Computed for the field itself here and recomputed for the element type when the
				// TestStand property is an array.
				PropertyRepresentations fieldRep = GetRepresentationForType(fieldType);

				PropertyObject tsSubObj = tsContainer.GetPropertyObject(dnField.Name, 0);
				PropertyObjectType propertyObjectType = tsSubObj.Type;
				// For array properties the comparison below is made against the element type
				// rather than the array.
				if (propertyObjectType.ValueType == PropertyValueTypes.PropValType_Array)
				{
					if (!dnField.FieldType.IsArray)
					{
						throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_WRONG_FIELD_TYPE_1", dnField.Name));
					}

					fieldType = fieldType.GetElementType();
					fieldRep = GetRepresentationForType(fieldType);

					var tsElemType = tsSubObj.Type.ElementType.ValueType;
					if ((tsElemType == PropertyValueTypes.PropValType_Container) ||
						(tsElemType == PropertyValueTypes.PropValType_Enum))
					{
						// Container and enum elements are named types, so their prototype carries
						// the type to compare.
						tsSubObj = tsSubObj.ArrayElementPrototype;
					}
					else
					{
						// Attempt to create the prototype so we can check its type; .ArrayElementPrototype will complain about
						// an invalid array otherwise.
						tsSubObj = engine.NewPropertyObject(tsElemType, false, string.Empty, 0);
						// The new prototype takes the representation of the .NET element, which is
						// None for non-numeric elements and is not applied then.
						if (fieldRep != PropertyRepresentations.PropRep_None)
							tsSubObj.Type.Representation = fieldRep;
					}
					propertyObjectType = tsSubObj.Type;
				}

				// An int field maps to Number with Float64, and a long field maps to Number with
				// SignedInt64, so both value type and representation must agree.
				PropertyValueTypes dnFieldType = GetValueTypeForType(fieldType);
				if (propertyObjectType.ValueType != dnFieldType)
				{
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_WRONG_FIELD_TYPE_1", dnField.Name));
				}
				else if (dnFieldType == PropertyValueTypes.PropValType_Number)
				{
					if (propertyObjectType.Representation != fieldRep)
					{
						throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_WRONG_FIELD_REPRESENTATION_1", dnField.Name));
					}
				}
				else if (dnFieldType == PropertyValueTypes.PropValType_Enum)
				{
					CheckTsEnumMatchesDotNetEnum(tsSubObj, fieldType);
				}
				else if (dnFieldType == PropertyValueTypes.PropValType_Container)
				{
					// Nested structs recurse with the same engine and the nested TestStand
					// property.
					CheckTsContainerMatchesDotNetStruct(engine, tsSubObj, fieldType);
				}
			}
		}

		/// <summary>
		/// Looks the enum type up by name and requires it to exist and be an enum before the
		/// detailed comparison.
		/// </summary>
		private static void CheckTsEnumTypeMatchesDotNetEnum(string tsEnumTypeName, Type dnEnumType)
		{
			Engine engine = new EngineClass();
			PropertyObject tsEnum = engine.GetTypeDefinition(tsEnumTypeName);
			if (tsEnum == null)
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_TYPE_DOES_NOT_EXIST_1", tsEnumTypeName));
			}
			else if (tsEnum.Type.ValueType != PropertyValueTypes.PropValType_Enum)
			{
                throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_TYPE_NOT_ENUM_1", tsEnumTypeName));
			}

			CheckTsEnumMatchesDotNetEnum(tsEnum, dnEnumType);
		}

		/// <summary>
		/// Checks run in a fixed order: struct passing enabled, not strict, flags setting equal to
		/// FlagsAttribute, same representation, same enumerator count, then each TestStand
		/// enumerator must name a .NET member with an equal numeric value.
		/// </summary>
		private static void CheckTsEnumMatchesDotNetEnum(PropertyObject tsEnum, Type dnEnumType)
		{
			Engine engine = new EngineClass();
            DotNetAdapter dotnetAdapter = (DotNetAdapter)engine.GetAdapterByKeyName("DotNet Adapter");
            // Struct passing is read from the root type definition, so an instance of the enum is
            // first resolved to that root.
            PropertyObject tsEnumRoot = (tsEnum.IsRootTypeDefinition) ? tsEnum : PropertyObjectUtilities.GetRootTypeDefinition(tsEnum);
            bool structPassingEnabled = dotnetAdapter.GetStructurePassingEnabled(tsEnumRoot);
			if (!structPassingEnabled)
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_DOT_NET_STRUCT_PASSING_DISABLED_1", tsEnum.Type.TypeName));
			}

			else if (PropertyObjectUtilities.IsStrictEnumeration(tsEnum))
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_ENUM_CANNOT_STRICT_SETTING_1", tsEnum.Type.TypeName));
			}
			else if (PropertyObjectUtilities.IsFlagsEnumeration(tsEnum) != Attribute.IsDefined(dnEnumType, typeof(FlagsAttribute)))
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_WRONG_FLAGS_SETTING_1", tsEnum.Type.TypeName));
			}

			PropertyRepresentations tsEnumRep = tsEnum.Type.Representation;
			PropertyRepresentations dnEnumRep = GetRepresentationForType(dnEnumType);
			if (tsEnumRep != dnEnumRep)
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_WRONG_ENUM_REPRESENTATION_1", tsEnum.Type.TypeName));
			}

			string[] dnNames = dnEnumType.GetEnumNames();
			Array dnValues = dnEnumType.GetEnumValues();
			int dnLen = dnNames.Length;
			PropertyObject tsEnumerators = tsEnum.Enumerators;
			if (tsEnumerators.GetNumElements() != dnLen)
			{
				throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_ENUMERATORS_DO_NOT_MATCH_1", tsEnum.Type.TypeName));
			}
			// Scratch number property; each .NET value is written through SetValueFromDotNetObject
			// so it is compared in TestStand numeric form by NumericValuesAreEqual.
			PropertyObject tempInstance = engine.NewPropertyObject(PropertyValueTypes.PropValType_Number, false, string.Empty, 0);
			for (int i = 0; i < dnLen; i++)
			{
				PropertyObject tsEnumerator = tsEnumerators.GetPropertyObjectByOffset(i, 0);
				string name = tsEnumerator.GetValString("", 192);
				// Enumerators are matched by name rather than position, so a different member
				// order still passes as long as names and values agree.
				int index = Array.IndexOf(dnNames, name);
				if (index < 0)
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_MISSING_ENUMERATOR_1_2", tsEnum.Type.TypeName, name));

				int options = 1;
				SetValueFromDotNetObject(tempInstance, "", options, dnValues.GetValue(index));
				if (!PropertyObjectUtilities.NumericValuesAreEqual(tempInstance, tsEnumerator))
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_MISSING_ENUMERATOR_MISMATCH_1_2", tsEnum.Type.TypeName, name));
			}
		}

		/// <summary>
		/// Writes a .NET value into propObj at lookupString, choosing by .NET type: primitive,
		/// string, enum, array, struct, or other class. An empty lookupString writes into propObj
		/// itself; otherwise enum, array and struct branches first create a subproperty of that
		/// name. processingAttributes stops the attribute step at the end from recursing into
		/// itself.
		/// </summary>
		private static void SetPropertyFromDotNetObject(PropertyObject propObj, string lookupString, object dnObj, Type dnType, FieldInfo fieldInfo, string prefix, bool processingAttributes = false)
		{
			if (dnType.IsPrimitive)
			{
				SetValueFromDotNetObject(propObj, lookupString, 1, dnObj);
			}
			else if (dnType == typeof(string))
			{
				propObj.SetValString(lookupString, 1, (string) dnObj);
			}
			else if (dnType.IsEnum)
			{
      			// The TestStand type name is prefix plus the .NET simple name, so prefix "My_" and
      			// enum Color give "My_Color", and that type must already exist and match.
      			string tsSubType = prefix + dnType.Name;
				CheckTsEnumTypeMatchesDotNetEnum(tsSubType, dnObj.GetType());
				if (lookupString != "")
				{
					propObj.NewSubProperty(lookupString, PropertyValueTypes.PropValType_NamedType, false, tsSubType, 4);
				}
				int options = 152;
				SetValueFromDotNetObject(propObj, lookupString, options, dnObj);
			}
			else if (dnType.IsArray)
			{
				// The element type decides the TestStand array type; enum and struct elements
				// become a named type so the array is bound to the matching TestStand definition.
				Type elementType = dnType.GetElementType();
				PropertyValueTypes tsValType = GetValueTypeForType(elementType);
				string tsSubType = "";
				if ((tsValType == PropertyValueTypes.PropValType_Container) ||
					(tsValType == PropertyValueTypes.PropValType_Enum))
				{
        			tsSubType = prefix + elementType.Name;
					tsValType = PropertyValueTypes.PropValType_NamedType;
					CheckTsTypeMatchesDotNetType(tsSubType, elementType);
				}
				if (lookupString != "")
				{
					propObj.NewSubProperty(lookupString, tsValType, true, tsSubType, 4);
				}
				PropertyObject array = propObj.GetPropertyObject(lookupString, 0);
				if (tsValType == PropertyValueTypes.PropValType_Number)
				{
					// Numeric arrays get the element representation, so a long[] becomes a
					// SignedInt64 array and an int[] a Float64 array.
					array.Type.Representation = GetRepresentationForType(elementType);
				}
				// Rank is checked after the subproperty has been created, so an int[,] field
				// throws with the array already added.
				if (dnType.GetArrayRank() > 1)
				{
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_MULTI_DIMENSIONAL_ARRAYS_NOT_SUPPORTED_1", lookupString));
				}

				Array dnArray = dnObj as Array;
				// A null array is written as zero elements.
				int arrayLen = (dnArray != null) ? dnArray.Length : 0;
				array.SetNumElements(arrayLen, 0);
				for (int i = 0; i < arrayLen; i++)
				{
					// Each element is written in place at its offset; fieldInfo is null, so
					// elements never get panel settings attributes.
					SetPropertyFromDotNetObject(array.GetPropertyObjectByOffset(i, 0), "", dnArray.GetValue(i), elementType, null, prefix, false);
				}
			}
			else if (IsStruct(dnType))
			{
				// A struct with no public instance fields writes nothing at all.
				FieldInfo[] fields = dnType.GetFields(BindingFlags.Instance | BindingFlags.Public);
				if (fields.Length > 0)
				{
					if (lookupString != "")
					{
						propObj.NewSubProperty(lookupString, PropertyValueTypes.PropValType_NamedType, false, prefix + dnType.Name, 4);
					}

					PropertyObject container = propObj.GetPropertyObject(lookupString, 0);
					string structTypeName = container.Type.TypeName;
					// An empty type name means the container is not bound to a named type yet, so
					// there is nothing to compare.
					if (structTypeName != "")
					{
						// Check existing typedef definition matches, but don't worry
						// about empty or missing type definitions; those will be set
						// later to match whatever is found in the dotnet object.
						CheckTsContainerMatchesDotNetStruct(null, container, dnObj.GetType());
					}

					foreach (FieldInfo nestedField in fields)
					{
						// GetValue returns the field value boxed, which is written recursively
						// under the field's name.
						object nestedObj = nestedField.GetValue(dnObj);
						SetPropertyFromDotNetObject(container, nestedField.Name, nestedObj, nestedField.FieldType, nestedField, prefix, false);
					}
				}
			}
			else if (dnType.IsClass)
			{
				// Reference-type fields become a reference property set to null; the object's data
				// is not carried over.
				propObj.SetValInterface(lookupString, 1, null);
			}

            // For each field property that exists, NI_AutoPropsPanelSettingsAttribute is stored in
            // the type attributes: the class name minus "Attribute" gives the type name
            // NI_AutoPropsPanelSettings, and minus "NI_" gives the subproperty
            // AutoPropsPanelSettings under the NI container.
            if (!processingAttributes && (fieldInfo != null) && propObj.Exists(lookupString, 0))
            {
                Type attrType = typeof(NI_AutoPropsPanelSettingsAttribute);
                NI_AutoPropsPanelSettingsAttribute fa = (NI_AutoPropsPanelSettingsAttribute)Attribute.GetCustomAttribute(fieldInfo, attrType);
                PropertyObject attrs = propObj.GetPropertyObject(lookupString, 0).TypeAttributes;
                attrs.NewSubProperty("NI", PropertyValueTypes.PropValType_Container, false, "", 0);
                PropertyObject attrNi = attrs.GetPropertyObject("NI", 0);
                string typeName = attrType.Name;
                typeName = StripSuffix(typeName, "Attribute");
                string attrName = StripPrefix(typeName, "NI_");
                attrNi.NewSubProperty(attrName, PropertyValueTypes.PropValType_NamedType, false, typeName, 0);
                PropertyObject apps = attrNi.GetPropertyObject(attrName, 0);
                // A field without the attribute gets a default instance, so every field carries
                // the settings.
                if (fa == null)
                {
                    fa = new NI_AutoPropsPanelSettingsAttribute();
                } else
                {
                    // Null text becomes an empty string before being turned into an expression
                    // string.
                    fa.Description = MiscUtil.ConvertStringToExpression(fa.Description ?? "");
                    fa.DisplayName = MiscUtil.ConvertStringToExpression(fa.DisplayName ?? "");
                }
                FieldInfo[] fields = fa.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
                foreach (FieldInfo nestedField in fields)
                {
                    // Only attribute fields that the TestStand settings type already has are
                    // copied, and the call passes processingAttributes so no nested attributes are
                    // added.
                    if (apps.Exists(nestedField.Name, 0))
                    {
                        object nestedObj = nestedField.GetValue(fa);
                        SetPropertyFromDotNetObject(apps, nestedField.Name, nestedObj, nestedField.FieldType, nestedField, prefix, true);
                    }
                }
            }
		}

		/// <summary>
		/// Public entry; dnObj must be non-null because its runtime type drives the whole walk.
		/// Returns whether the file's types changed.
		/// </summary>
		public static bool CreateTypeForDotNetObject(object dnObj, PropertyObjectFile file, string prefix, Dictionary<Type, bool> neededTypes = null)
		{
			return CreateTypeForDotNetObject(dnObj.GetType(), dnObj, file, prefix, neededTypes);
		}

		/// <summary>
		/// neededTypes maps each visited .NET type to whether it changed anything; a type already
		/// in it is skipped and reports false, so each type is processed once per walk.
		/// </summary>
		private static bool CreateTypeForDotNetObject(Type dnType, object dnObj, PropertyObjectFile file, string prefix, Dictionary<Type, bool> neededTypes)
		{
			bool typeUsageListChanged = false;

			if (neededTypes == null)
			{
				neededTypes = new Dictionary<Type, bool>();
			}

			try
			{
				if (!neededTypes.ContainsKey(dnType))
				{
					if (dnType.IsEnum)
					{
						typeUsageListChanged = CreateUpdateTsEnumFromDotNetEnum(dnType, dnObj, file, prefix);
						neededTypes.Add(dnType, typeUsageListChanged);
					}
					else if (IsStruct(dnType))
					{
						// The placeholder goes in before the fields are walked, so a struct that
						// reaches itself again, for example through an array of its own type,
						// stops instead of recursing forever.
						neededTypes.Add(dnType, false);  // avoid circular references

						// First discover types used by struct fields

						FieldInfo[] fields = dnType.GetFields(BindingFlags.Instance | BindingFlags.Public);
						foreach (FieldInfo aField in fields)
						{
							Type fieldType = aField.FieldType;
							// Arrays of enums or structs recurse on the element type; other array
							// types are passed as is, and since arrays are neither enums nor
							// structs nothing is done for them.
							if (fieldType.IsArray)
							{
								Type elementType = fieldType.GetElementType();
								if (elementType.IsEnum || IsStruct(elementType))
								{
									fieldType = elementType;
								}
							}
							// Field types are visited without an instance, so nested structs fall
							// back to a default instance below.
							if (CreateTypeForDotNetObject(fieldType, null, file, prefix, neededTypes))
								typeUsageListChanged = true;
						}

						// Simple structs might be empty typedefs until construction of a default struct instance is forced within .NET, which we then bring over into TestStand.
						if (dnObj == null)
							dnObj = Activator.CreateInstance(dnType);

						// Now add this type.  We need to be careful about it because it is possible
						// that it already exists.  If it does and they are not identical, we need
						// to try to make it identical, unless it is not empty, in which case we
						// leave it alone.

						Engine engine = new EngineClass();

						// The temporary container sits in its own type usage list while it is
						// filled, and is removed from that list once the merge is done.
						PropertyObject propObj = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
						propObj.Name = "NI_TESTSTAND_TEMPORARY_TYPE_INTERNAL_RESERVED";

						TypeUsageList typeUsageList = engine.NewTypeUsageList(0);
						typeUsageList.InsertType(propObj, 0, TypeCategories.TypeCategory_CustomDataTypes);

						// Populate a temporary type instance with all of the information from the .NET object.
						SetPropertyFromDotNetObject(propObj, "", dnObj, dnObj.GetType(), null, prefix);
						SetImportInfo(propObj, dnType);
						string tsSubType = prefix + dnType.Name;
						// A definition of the same name that is not a container makes the import
						// fail instead of being overwritten.
						PropertyObject propertyInDestination = engine.GetTypeDefinition(tsSubType);
						if (propertyInDestination != null)
						{
							if (propertyInDestination.Type.ValueType != PropertyValueTypes.PropValType_Container)
							{
								throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_TYPE_NOT_CONTAINER_1", tsSubType));
							}
						}
						else
						{
							// Create an empty container; it will be populated later via CopyContainer.
							propertyInDestination = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
							propertyInDestination.Name = tsSubType;
							file.TypeUsageList.InsertType(propertyInDestination, 0, TypeCategories.TypeCategory_CustomDataTypes);
							typeUsageListChanged = true;
						}
						// Only when the temporary content differs is it merged into the
						// destination with CopyContainer.
						if (!propObj.IsEqualTo(propertyInDestination, 33562624))
						{
							typeUsageListChanged = true;
							CopyContainer(propertyInDestination, propObj);
						}
						// Type attributes are synced separately because they are handled apart
						// from the value copy.
						if (UpdateTypeAttributes(propertyInDestination, propObj))
						{
							typeUsageListChanged = true;
						}
						typeUsageList.RemoveType(0);
                        if (SetDotNetStructPassingOptions(propertyInDestination))
                        {
                            typeUsageListChanged = true;
                        }
                        // Replaces the placeholder false with the real result for later lookups.
                        neededTypes[dnType] = typeUsageListChanged;
					}
				}
			}
			finally
			{
				// Runs even if a later step throws, so changes made before the failure still mark
				// the file as changed.
				if (typeUsageListChanged)
				{
					file.IncChangeCount();
				}
			}

			return typeUsageListChanged;
		}

		/// <summary>
		/// Copies through the 64-bit integer accessors when the source is SignedInt64 or
		/// UnsignedInt64, since a double cannot hold every 64-bit value, for example
		/// UInt64.MaxValue. Returns false and writes nothing when the values are already equal.
		/// </summary>
		private static bool CopyNumericValue(PropertyObject dst, PropertyObject src)
		{
			var changed = !dst.IsEqualTo(src, kValuesOnly);
			if (changed)
			{
				switch (src.Type.Representation)
				{
					case PropertyRepresentations.PropRep_SignedInt64:
						dst.SetValInteger64(string.Empty, 0, src.GetValInteger64(string.Empty, 0));
						break;
					case PropertyRepresentations.PropRep_UnsignedInt64:
						dst.SetValUnsignedInteger64(string.Empty, 0, src.GetValUnsignedInteger64(string.Empty, 0));
						break;
					default:
						dst.SetValNumber(string.Empty, 0, src.GetValNumber(string.Empty, 0));
						break;
				}
			}
			return changed;
		}

		/// <summary>
		/// Copies the interface value only when the two differ, returning whether it did.
		/// </summary>
		private static bool CopyReferenceValue(PropertyObject dst, PropertyObject src)
		{
			var changed = !dst.IsEqualTo(src, kValuesOnly);
			if (changed)
			{
				var value = src.GetValInterface(string.Empty, 0);
				dst.SetValInterface(string.Empty, 0, value);
			}
			return changed;
		}

		/// <summary>
		/// Copies a scalar value and reports whether dst changed. Arrays and containers are
		/// rejected, as is any difference in value type between dst and src.
		/// </summary>
		internal static bool CopyValue(PropertyObject dst, PropertyObject src)
		{
			var changed = false;

			var valueType = src.Type.ValueType;
			if (
				(valueType == PropertyValueTypes.PropValType_Array) ||
				(valueType == PropertyValueTypes.PropValType_Container))
				throw new ArgumentException("Unexpected value type " + valueType);

			if (dst.Type.ValueType != valueType)
			{
				throw new ArgumentException("Type mismatch attempting to copy value from " + valueType + " to " + dst.Type.ValueType);
			}

			if (valueType == PropertyValueTypes.PropValType_Number)
			{
				// Copying the variant is too lossy for preserving the exact integer representation
				changed = CopyNumericValue(dst, src);
			}
			// Optimization for object references
			else if (valueType == PropertyValueTypes.PropValType_Reference)
			{
				changed = CopyReferenceValue(dst, src);
			}
			else if (!dst.IsEqualTo(src, kValuesOnly))
			{
				changed = true;
				// We don't allow multiple type usage list entries with the 
				// same name, so this works whether we're within an enum or
				// a variant
				dst.SetValVariant(string.Empty, 0, src);
			}

			return changed;
		}

		// Create an enum value, copying the name, value, and type.
		internal static PropertyObject CloneEnumAsInstance(PropertyObject srcEnum, Engine engine = null)
		{
			if (srcEnum.Type.ValueType != PropertyValueTypes.PropValType_Enum)
				throw new Exception("Unexpected type");

			engine = engine ?? new EngineClass();

			// Creates a new instance of the same named enum type and then copies the value from
			// the source into it.
			var dstEnum = engine.NewPropertyObject(PropertyValueTypes.PropValType_NamedType, false, srcEnum.Type.TypeName, 0);
			dstEnum.SetValVariant(string.Empty, 0, srcEnum);
			return dstEnum;
		}

		/// <summary>
		/// Both arrays are expected to have matching types already. The element prototype is synced
		/// first, then the element count, then each element, and the result is true if any of these
		/// changed.
		/// </summary>
		private static bool CopyArraysWithMatchingTypes(PropertyObject dstArray, PropertyObject srcArray)
		{
			bool changed = false;

			// Handle array element types

			PropertyObjectType elementType = srcArray.Type.ElementType;
			if (elementType.ValueType == PropertyValueTypes.PropValType_Container)
			{
				if (CopyContainer(dstArray.ArrayElementPrototype, srcArray.ArrayElementPrototype))
					changed = true;
			}
			else if (
				(elementType.ValueType == PropertyValueTypes.PropValType_Enum) &&
				CopyValue(dstArray.ArrayElementPrototype, srcArray.ArrayElementPrototype))
			{
				changed = true;
			}

			// Handle array size (number of elements)

			int srcLen = srcArray.GetNumElements();
			if (dstArray.GetNumElements() != srcLen)
			{
				changed = true;
				dstArray.SetNumElements(srcLen, 0);
			}

			// Handle array values

			for (int i = 0; i < srcLen; i++)
			{
				PropertyObject srcElement = srcArray.GetPropertyObjectByOffset(i, 0);
				PropertyObject dstElement = dstArray.GetPropertyObjectByOffset(i, 0);

				if (elementType.ValueType == PropertyValueTypes.PropValType_Container)
				{
					if (CopyContainer(dstElement, srcElement))
						changed = true;
				}
				else
				{
					// Arrays of arrays throw only when the source has at least one element; an
					// empty one passes.
					if (elementType.ValueType == PropertyValueTypes.PropValType_Array)
						throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_JAGGED_ARRAYS_NOT_SUPPORTED_1", srcArray.Name));

					if (CopyValue(dstElement, srcElement))
						changed = true;
				}
			}

			return changed;
		}

		/// <summary>
		/// Copy contents of a container, preserving type usage list entries
		/// to the extent possible.
		/// </summary>
		/// <param name="dst">Can be either the file root or a local container.</param>
		/// <param name="src"></param>
		public static bool CopyContainer(PropertyObject dst, PropertyObject src)
		{
			bool changed = false;

			foreach (PropertyObject dstPo in dst.GetSubProperties(string.Empty, 0))
			{
				if (!src.Exists(dstPo.Name, 0))
				{
					dst.DeleteSubProperty(dstPo.Name, 0);
					changed = true;
				}
			}

			foreach (PropertyObject srcPo in src.GetSubProperties(string.Empty, 0))
			{
				string name = srcPo.Name;
				if (!dst.Exists(name, 0))
				{
					// A missing property is added as a clone of the source property.
					PropertyObject clonedPo = srcPo.Clone(string.Empty, 671088640);
					dst.SetPropertyObject(name, 1, clonedPo);
					changed = true;
				}
				else
				{
					PropertyObject dstPo = dst.GetPropertyObject(name, 0);

					if (!TypesMatchForCopyProperty(srcPo.Type, dstPo.Type))
					{
						PropertyObject clonedPo = srcPo.Clone(string.Empty, 671088640);
						// We have to do this so the set of the replacement property works; otherwise
						// we use the existing type for type safety which fails because the type of
						// the existing property doesn't necessarily match.
						dst.DeleteSubProperty(name, 2);
						dst.SetPropertyObject(name, 1, clonedPo);
						changed = true;
					}
					else
					{
						switch (srcPo.Type.ValueType)
						{
							case PropertyValueTypes.PropValType_String:
							case PropertyValueTypes.PropValType_Boolean:
							case PropertyValueTypes.PropValType_Number:
							case PropertyValueTypes.PropValType_Enum:
                                if (!dstPo.IsEqualTo(srcPo, kValuesOnly))
								{
									changed = true;
									dstPo.SetValVariant(string.Empty, 0, srcPo);
								}
								break;
							case PropertyValueTypes.PropValType_Reference:
								if (CopyReferenceValue(dstPo, srcPo))
								{
									changed = true;
								}
								break;
							case PropertyValueTypes.PropValType_Array:
								if (CopyArraysWithMatchingTypes(dstPo, srcPo))
								{
									changed = true;
								}
								break;
							default:
								// Container
								if (CopyContainer(dstPo, srcPo))
								{
									changed = true;
								}
								break;
						}
					}
				}
			}
            // After the first two passes dst holds exactly src's names, so the counts match and
            // index i is valid in both. With src A,B,C and dst C,A,B, i=0 moves A to 0 giving
            // A,C,B, i=1 moves B giving A,B,C, and i=2 already matches.
            int numSrcContainers = src.GetNumSubProperties("");
            int numDestContainers = dst.GetNumSubProperties("");
            for (int i = 0; i < numSrcContainers; i++)
            {
                PropertyObject srcProp = src.GetNthSubProperty("", i, 0);
                PropertyObject dstProp = dst.GetNthSubProperty("", i, 0);
                if (dstProp.Name != srcProp.Name)
                {
              		changed = true;
              		dst.SetSubPropertyIndex("", 0, srcProp.Name, i);
                }
			}

			return changed;
		}

		/// <summary>
		/// Value types must be equal. Arrays then compare element types recursively, numbers
		/// compare representation, and enums and containers compare type name; the remaining value
		/// types match on value type alone.
		/// </summary>
		private static bool TypesMatchForCopyProperty(PropertyObjectType t1, PropertyObjectType t2)
		{
			var a1 = t1.ValueType;
			bool match = a1 == t2.ValueType;
			if (match)
			{
				// Enumeration exactness (is it also a flags enum, etc)?
				// We let the underlying TestStand InsertType call in SetValVariant worry about that because we're doing non-strict copies.
				// Strictness in this function would eliminate certain special conversions enabled by container elements having kPropUtilIgnoreSubProperty
				// set, which ignores names and capitalization.

				// Array element types
				if (a1 == PropertyValueTypes.PropValType_Array)
				{
					match = TypesMatchForCopyProperty(t1.ElementType, t2.ElementType);
				}
				else if (a1 == PropertyValueTypes.PropValType_Number)
				{
					match = t1.Representation == t2.Representation;
				}
				else if (
					(a1 == PropertyValueTypes.PropValType_Enum) ||
					(a1 == PropertyValueTypes.PropValType_Container))
				{
					match = t1.TypeName == t2.TypeName;
				}
			}


			return match;
		}

		/// <summary>
		/// Make the enum type definition named prefix + dnType.Name equal to the reflected information of dnType, and add it to the current type usage list of the specified property object file if it's not there.
		/// </summary>
		public static bool CreateUpdateTsEnumFromDotNetEnum(Type dnType, object dnObj, PropertyObjectFile file, string prefix)
		{
			bool changed = false;

			try
			{
                Engine engine = new EngineClass();
				string tsSubType = prefix + dnType.Name;
				PropertyObject tsTypeDef = engine.GetTypeDefinition(tsSubType);
				if (tsTypeDef == null)
				{
					// No definition yet: a new enum type is created under the prefixed name and
					// added to the file's type usage list.
					tsTypeDef = engine.NewPropertyObject(PropertyValueTypes.PropValType_Enum, false, "", 0);
					tsTypeDef.Name = tsSubType;
					file.TypeUsageList.InsertType(tsTypeDef, 0, TypeCategories.TypeCategory_CustomDataTypes);
					changed = true;
				}
				else if (tsTypeDef.Type.ValueType != PropertyValueTypes.PropValType_Enum)
				{
					throw new Exception(GetRStringMessage(ERR_DESCR, "ERR_AUTOPROPS_TYPE_NOT_ENUM_1", tsSubType));
				}

				if (SetImportInfo(tsTypeDef, dnType))
				{
					changed = true;
				}

				// The representation follows the enum's underlying type, so a long-based enum
				// becomes SignedInt64 and an int-based one Float64.
				PropertyRepresentations representation = GetRepresentationForType(dnType);
				if (representation != tsTypeDef.Type.Representation)
				{
					tsTypeDef.Type.Representation = representation;
					changed = true;
				}

				string[] dnNames = dnType.GetEnumNames();
				Array dnValues = dnType.GetEnumValues();
				int dnLen = dnNames.Length;

				// Builds an array of containers, one per .NET member, each holding EnumeratorName
				// and EnumeratorValue, which UpdateEnumerators applies to the type in one call.
				PropertyObject enumerators = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, string.Empty, 0);
				enumerators.SetNumElements(dnLen, 0);
				for (int i = 0; i < dnLen; i++)
				{
					PropertyObject enumerator = enumerators.GetPropertyObjectByOffset(i, 0);
          			enumerator.SetValString("EnumeratorName", 1, dnNames[i]);
          			SetValueFromDotNetObject(enumerator, "EnumeratorValue", 1, dnValues.GetValue(i));
				}

      			string nsAttributeName = "TestStand.Enum";
				PropertyObject rootAttributes = enumerators.Attributes;
                rootAttributes.NewSubProperty(nsAttributeName, PropertyValueTypes.PropValType_Container, false, "", 0);
				PropertyObject enumAttributes = rootAttributes.GetPropertyObject(nsAttributeName, 0);
				bool isFlags = Attribute.IsDefined(dnType, typeof(FlagsAttribute));
				enumAttributes.SetValBoolean("IsFlags", 1, isFlags);
				// IsStrict is set to false so the type later passes the strict-enumeration check
				// in CheckTsEnumMatchesDotNetEnum.
				enumAttributes.SetValBoolean("IsStrict", 1, false);
				if (tsTypeDef.UpdateEnumerators(enumerators))
				{
					changed = true;
				}

				if (EnableDotNetStructPassing(tsTypeDef))
                {
                    changed = true;
                }
				// The type's default value is the given object, or else the first entry of
				// GetEnumValues, or else the zero value when the enum has no members.
				Enum dnEnum;
				if (dnObj != null)
				{
					dnEnum = (Enum)dnObj;
				}
				else
				{
					dnEnum = (Enum)Activator.CreateInstance(dnType);
					if (dnValues.Length > 0)
					{
						int index = 0;
						dnEnum = (Enum) dnValues.GetValue(index);
					}
				}
				// Writes that default into the type definition and reports a change if the number
				// or its label moved.
				if (UpdateNumericValueForEnum(tsTypeDef, dnEnum))
				{
					changed = true;
				}
			}
			finally
			{
				if (changed)
				{
					file.IncChangeCount();
				}
			}

			return changed;
		}

		/// <summary>
		/// Maps a .NET type to a TestStand value type. Non-primitive value types fall through to
		/// Container, so decimal and DateTime count as containers. IntPtr and UIntPtr are primitive
		/// with TypeCode.Object, so they map to Reference, like any class.
		/// </summary>
		private static PropertyValueTypes GetValueTypeForType(Type dnType)
		{
			var retVal = PropertyValueTypes.PropValType_Container;
			if (dnType.IsEnum)
			{
				retVal = PropertyValueTypes.PropValType_Enum;
			}
			else if (dnType == typeof(string))
			{
				retVal = PropertyValueTypes.PropValType_String;
			}
			else if (dnType.IsPrimitive)
			{
				switch (Type.GetTypeCode(dnType))
				{
					case TypeCode.Boolean:
						retVal = PropertyValueTypes.PropValType_Boolean;
						break;
					case TypeCode.Char:
					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
						retVal = PropertyValueTypes.PropValType_Number;
						break;
					case TypeCode.Object:
						retVal = PropertyValueTypes.PropValType_Reference;
						break;
				}
			}
			else if (dnType.IsClass)
			{
				retVal = PropertyValueTypes.PropValType_Reference;
			}

			return retVal;
		}

		/// <summary>
		/// Only 64-bit integers keep an integer representation; every other numeric type, including
		/// char and float, maps to Float64. Enums report their underlying type code here, and
		/// anything non-numeric gets None.
		/// </summary>
		private static PropertyRepresentations GetRepresentationForType(Type dnType)
		{
			TypeCode typeCode = Type.GetTypeCode(dnType);
			PropertyRepresentations retVal = PropertyRepresentations.PropRep_None;
			switch (typeCode)
			{
				case TypeCode.Int64:
					retVal = PropertyRepresentations.PropRep_SignedInt64;
					break;
				case TypeCode.UInt64:
					retVal = PropertyRepresentations.PropRep_UnsignedInt64;
					break;
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Single:
				case TypeCode.Double:
					retVal = PropertyRepresentations.PropRep_Float64;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// dnObj must be non-null. Enums report their underlying type code, so an enum value goes
		/// through the numeric branches with extra options ORed in. Decimal, DateTime and other
		/// unlisted codes reach the inner default and throw ArgumentException.
		/// </summary>
		internal static void SetValueFromDotNetObject(PropertyObject prop, string lookupString, int options, object dnObj)
		{
			TypeCode dnTypeCode = Type.GetTypeCode(dnObj.GetType());
			if (dnObj.GetType().IsEnum)
			{
				options = options | 152;
			}
			switch (dnTypeCode)
			{
				case TypeCode.Boolean:
					prop.SetValBoolean(lookupString, options, (bool)dnObj);
					break;
				case TypeCode.String:
					prop.SetValString(lookupString, options, (string)dnObj);
					break;
				case TypeCode.Int64:
					prop.SetValInteger64(lookupString, options, (Int64)dnObj);
					break;
				case TypeCode.UInt64:
					prop.SetValUnsignedInteger64(lookupString, options, (UInt64)dnObj);
					break;
				case TypeCode.Object:
					prop.SetValInterface(lookupString, options, null);
					break;
				default:
					// Every type routed here converts to double without loss, since 32-bit and
					// smaller integers fit in a double's 53-bit mantissa.
					double value = 0.0;
					switch (dnTypeCode)
					{
						case TypeCode.Char:
							value = (char)dnObj;
							break;
						case TypeCode.Single:
							value = (Single)dnObj;
							break;
						case TypeCode.Double:
							value = (Double)dnObj;
							break;
						case TypeCode.SByte:
							value = (SByte)dnObj;
							break;
						case TypeCode.Byte:
							value = (Byte)dnObj;
							break;
						case TypeCode.Int16:
							value = (Int16)dnObj;
							break;
						case TypeCode.UInt16:
							value = (UInt16)dnObj;
							break;
						case TypeCode.Int32:
							value = (Int32)dnObj;
							break;
						case TypeCode.UInt32:
							value = (UInt32)dnObj;
							break;
						default:
							throw new ArgumentException("Unexpected TypeCode \"" + dnTypeCode.ToString() + "\"");
					}
					prop.SetValNumber(lookupString, options, value);
					break;
			}
		}

		/// <summary>
		/// Writes the string only when the property is missing or its current value differs, and
		/// returns whether it wrote.
		/// </summary>
		private static bool UpdateStringValue(PropertyObject propObj, string lookupString, string value)
		{
			var retVal = false;
			if (!propObj.Exists(lookupString, 0))
			{
				retVal = true;
			}
			else
			{
				var current = propObj.GetValString(lookupString, 0);
				retVal = retVal || (current != value);
			}

			if (retVal)
			{
				propObj.SetValString(lookupString, 1, value);
			}
			return retVal;
		}


		/// <summary>
		/// Writes the new enum value in the type's own representation and compares old with new.
		/// The label is read before and after, so a change of the matching enumerator name also
		/// counts as a change. Representations other than Float64 and the two 64-bit integer forms
		/// throw.
		/// </summary>
		private static bool UpdateNumericValueForEnum(PropertyObject enumObj, Enum dnEnum)
		{
			bool retVal = false;

            string label = enumObj.GetValString("", 192);

			var options = 152;
			switch (enumObj.Type.Representation)
			{
				case PropertyRepresentations.PropRep_Float64:
					{
						double oldValue = enumObj.GetValNumber("", 192);

						// Convert.ChangeType converts the enum through its underlying integer, so
						// a member with value 3 yields 3.0.
						double newValue = (double)Convert.ChangeType(dnEnum, TypeCode.Double);
						enumObj.SetValNumber("", options, newValue);

						if (oldValue != newValue)
						{
							retVal = true;
						}
						break;
					}
				case PropertyRepresentations.PropRep_SignedInt64:
					{
						Int64 oldValue = enumObj.GetValInteger64("", 192);

						Int64 newValue = (Int64)Convert.ChangeType(dnEnum, TypeCode.Int64);
						enumObj.SetValInteger64("", options, newValue);
						if (oldValue != newValue)
						{
							retVal = true;
						}
						break;
					}
				case PropertyRepresentations.PropRep_UnsignedInt64:
					{
						UInt64 oldValue = enumObj.GetValUnsignedInteger64("", 192);

						UInt64 newValue = (UInt64)Convert.ChangeType(dnEnum, TypeCode.UInt64);
						enumObj.SetValUnsignedInteger64("", options, newValue);

						if (oldValue != newValue)
						{
							retVal = true;
						}
						break;
					}
				default:
					throw new ArgumentOutOfRangeException("Unexpected representation: " + enumObj.Type.Representation);
			}

			if (enumObj.GetValString("", 192) != label)
			{
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// True for any non-primitive value type, so enums, decimal and DateTime all count; callers
		/// test IsEnum first where enums must be handled apart. int gives false, and an enum or a
		/// user struct gives true.
		/// </summary>
		public static bool IsStruct(Type type)
		{
			return type.IsValueType && !type.IsPrimitive;
		}

		/// <summary>
		/// Syncs type attributes of dest with src, then recurses into each dest subproperty,
		/// looking up the src subproperty of the same name. Returns true if anything was copied or
		/// cleared at any level.
		/// </summary>
		private static bool UpdateTypeAttributes(PropertyObject dest, PropertyObject src)
		{
			var changed = false;

			if (src.HasTypeAttributes)
			{
				if (!src.TypeAttributes.IsEqualTo(dest.TypeAttributes, 8192))
				{
					changed = true;
					MiscUtil.CopyTypeAttributes(dest, src);
				}
			}
			else if (dest.HasTypeAttributes)
			{
				changed = true;
				MiscUtil.ClearTypeAttributes(dest);
			}

			foreach (PropertyObject destProperty in dest.GetSubProperties(string.Empty, 0))
			{
				PropertyObject srcProperty = src.GetPropertyObject(destProperty.Name, 0);
				if (UpdateTypeAttributes(destProperty, srcProperty))
				{
					changed = true;
				}
			}

			return changed;
		}

		/// <summary>
		/// Removes the first prefix.Length characters without checking what they are, so ("NI_X",
		/// "NI_") gives "X".
		/// </summary>
		private static string StripPrefix(string name, string prefix)
		{
			return name.Remove(0, prefix.Length);
		}

		/// <summary>
		/// Removes the last suffix.Length characters, so ("XAttribute", "Attribute") gives "X".
		/// </summary>
		private static string StripSuffix(string name, string suffix)
		{
			return name.Remove(name.Length - suffix.Length);
		}
		
		/// <summary>
		/// Records where the type came from in an NI.ImportInfo container: assembly location,
		/// assembly full name and type full name. Returns true if the container was created or any
		/// of the three strings changed.
		/// </summary>
		public static bool SetImportInfo(PropertyObject tsTypeDef, Type dnType)
		{
			var retVal = false;

			string importInfoAttr = "NI.ImportInfo";
			PropertyObject attributes = tsTypeDef.TypeAttributes;
			if (!attributes.Exists(importInfoAttr, 0))
			{
				attributes.NewSubProperty(importInfoAttr, PropertyValueTypes.PropValType_Container, false, "", 0);
				retVal = true;
			}
			PropertyObject importInfo = attributes.GetPropertyObject(importInfoAttr, 0);
			if (UpdateStringValue(importInfo, "DotNetAssemblyLocation", dnType.Assembly.Location))
			{
				retVal = true;
			}
			if (UpdateStringValue(importInfo, "DotNetAssemblyName", dnType.Assembly.FullName))
			{
				retVal = true;
			}
			if (UpdateStringValue(importInfo, "DotNetType", dnType.FullName))
			{
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Turns structure passing on only when it is off, returning whether it did; a caller may
		/// pass an adapter it already holds.
		/// </summary>
		private static bool EnableDotNetStructPassing(PropertyObject tsTypeDef, DotNetAdapter adapter = null)
		{
			bool retVal = false;

			adapter = adapter ?? (DotNetAdapter)new EngineClass().GetAdapterByKeyName("DotNet Adapter");

			// Turn on support for structure passing.  This setting will not have any effect at run-time unless
			// DotNetAdapter.ReflectionLevel is set to DNARL_FULL.
			//
			if (!adapter.GetStructurePassingEnabled(tsTypeDef))
			{
				adapter.SetStructurePassingEnabled(tsTypeDef, true);
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Sets each member's structure label to the member's own name wherever they differ.
		/// </summary>
		private static bool SetDotNetStructLabels(PropertyObject tsTypeDef, DotNetAdapter adapter = null)
		{
			bool retVal = false;

			adapter = adapter ?? (DotNetAdapter)new EngineClass().GetAdapterByKeyName("DotNet Adapter");

			foreach (PropertyObject member in tsTypeDef.GetSubProperties(string.Empty, 0))
			{
				string currentLabel = adapter.GetStructureMemberLabel(tsTypeDef, member.Name);
				if (currentLabel != member.Name)
				{
					adapter.SetStructureMemberLabel(tsTypeDef, member.Name, member.Name);
					retVal = true;
				}
			}

			return retVal;
		}
        /// <summary>
        /// Fetches the adapter once for both steps; member labels are set only for container types,
        /// since enums have no members.
        /// </summary>
        private static bool SetDotNetStructPassingOptions(PropertyObject tsTypeDef)
        {
			bool retVal = false;
			DotNetAdapter adapter = (DotNetAdapter)new EngineClass().GetAdapterByKeyName("DotNet Adapter");
			if (EnableDotNetStructPassing(tsTypeDef, adapter))
            {
				retVal = true;
            }

            if ((tsTypeDef.Type.ValueType == PropertyValueTypes.PropValType_Container) &&
				SetDotNetStructLabels(tsTypeDef, adapter))
            {
				retVal = true;
            }

			return retVal;
        }
        public static void DisplayImportDialog(VariablesViewData data, Engine engine)
		{
			var thisAssembly = Assembly.GetExecutingAssembly();

			// We don't want to accidentally mark our UI DLLs as reflectable by virtue of having reflected some .NET types in them,
			// particularly since we might reflect a type that forces them to be marked as reflectable.
			// So, create an AppDomain to host the import dialog and do the reflection in that domain...
			var newAppDomainSetup = new AppDomainSetup
			{
				ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
				DisallowBindingRedirects = false,
				DisallowCodeDownload = true,
				ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
			};
			var newAppDomain = AppDomain.CreateDomain("AppDomain for AutoProps Import", null, newAppDomainSetup);

			// The UI style assembly is loaded into the new domain before the dialog is created
			// there.
			string selectedIndexProjectFilePath = Assembly.GetAssembly(typeof(UIStyleClass)).Location;

			newAppDomain.CreateInstanceFromAndUnwrap(selectedIndexProjectFilePath, typeof(UIStyleClass).FullName);  // safe to add a reference to a non-reflectable assembly in the new AppDomain

			bool bindingAttr = false;
			Binder binder = null;
			CultureInfo culture = null;
			object[] activationAttributes = null;
			// The dialog is created inside the new domain from this assembly, with constructor
			// arguments built from the variables view data and engine.
			var importDialog = (ImportAutoPropsFromDotNetModuleDialog)newAppDomain.CreateInstanceAndUnwrap(
				thisAssembly.FullName,
				typeof(ImportAutoPropsFromDotNetModuleDialog).FullName,
				bindingAttr,
				BindingFlags.Default,
				binder,
				ImportAutoPropsFromDotNetModuleDialog.CreateConstructorArgsFromVariablesViewData(data, engine),
				culture,
				activationAttributes);

			importDialog.ShowDialog();

			// Unloading the domain after the modal dialog closes releases the assemblies it loaded
			// while reflecting.
			AppDomain.Unload(newAppDomain);
		}
	}
}
