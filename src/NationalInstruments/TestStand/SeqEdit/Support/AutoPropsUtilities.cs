/*
 * Static helpers for auto-properties panels that work over TestStand PropertyObject trees. They
 * find auto-props roots, classify properties, resolve panel settings from type definitions, and
 * walk a node's children so caller delegates receive leaf and non-leaf nodes. Most lookups check
 * the step's type definition at the same location first and fall back to the instance or its own
 * type. Per-property expression and use-default flags live as instance attributes under
 * Attributes.NI.AutoPropsPanelInstanceSettings. Elements of basic arrays keep them on the parent
 * array, in ArrayOf... entries suffixed by the element index.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.TSUtils;
	using NationalInstruments.TestStand.DotNetAdapterSupport;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	
	/// <summary>
	/// Every member is static and the class has no fields, so calls share no state beyond the
	/// PropertyObject trees passed in.
	/// </summary>
	public class AutoPropsUtilities
	{
		#region Private and Internal methods
		/// <summary>
		/// Callback that IterateOverAutoProps invokes for each visible leaf child. It receives the
		/// step, the child, its resolved settings (possibly null), whether the walked node is an
		/// array, and whether the settings were borrowed from that parent array.
		/// </summary>
		internal delegate void ExecuteOnLeafNode(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings);

		/// <summary>
		/// Same signature as the leaf callback; it is invoked for container and array children only
		/// after every leaf of the same level has been handled.
		/// </summary>
		internal delegate void ExecuteOnNonLeafNode(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings);
		
		/// <summary>
		/// Recursively scans node's children for containers that carry the NI.AutoPropsPanel type
		/// attribute and stores each one into autoProps. When stepType is given, the attribute is
		/// checked on the property at the same location in the type, not on the instance. Children
		/// missing from the type are neither stored nor recursed into.
		/// </summary>
		internal static void FindAutoPropsRoots(PropertyObject autoProps, PropertyObject node, PropertyObject step, PropertyObject stepType = null)
		{
			PropertyObject[] subObjects = null;
			// Only arrays whose elements are containers are enumerated by element; other arrays
			// and leaf nodes leave subObjects null and the method returns.
			bool isArray = IsArrayOfContainer(node);
			if (isArray)
			{
				subObjects = node.GetPropertyObjectElements("", 0);
			}
			else    // Container
			{
				if (IsContainer(node))
				{
					subObjects = node.GetSubProperties("", 0);
				}
			}
			if (subObjects == null)
				return;

			// Path of node relative to the step; child paths are built from it to find the
			// matching object inside stepType.
			string lookupString = node.GetLocation(step);
			for (int i = 0; i < subObjects.Length; i++)
			{
				PropertyObject subObj = subObjects[i];
				if (subObj.Type.ValueType == PropertyValueTypes.kPropValType_Container || subObj.Type.ValueType == PropertyValueTypes.kPropValType_Array)
				{
					PropertyObject prop = null;
					// The index string is taken from GetArrayIndex and later has its square
					// brackets replaced, so it is expected to contain them.
					string indexStr = isArray ? node.GetArrayIndex(string.Empty, 0, i) : string.Empty;
					// Array elements append their index directly, giving a path such as
					// "Items[2]"; container members append "." plus their name.
					string subObjLookupString = isArray ? lookupString + indexStr : lookupString + "." + subObj.Name;
					if (stepType == null)
						prop = subObj;
					else
						prop = GetPropertyObjectExceptionSafe(stepType, subObjLookupString, 0);
					
					// A null here means the lookup in the type definition failed, so this child
					// and its whole subtree are skipped.
					if (prop != null)
					{
						if (IsAutoPropertyRoot(prop))
						{
							int options = 513;
							string name = subObj.Name;
							// An unnamed array element gets a name built from the array name plus
							// its index with brackets swapped for braces. For example, node
							// "Items" and index "[2]" give "Items{2}".
							if (node.Type.ValueType == PropertyValueTypes.kPropValType_Array && string.IsNullOrEmpty(name))
							{
								name = node.Name + indexStr.Replace('[', '{').Replace(']', '}');
							}
							// The instance object subObj is stored, even when the root test was
							// made on the type's copy.
							autoProps.SetPropertyObject(name, options, subObj);
						}
						else if (IsArrayOfContainer(subObj) || IsContainer(subObj))
						{
							FindAutoPropsRoots(autoProps, subObj, step, stepType);
						}
					}
				}
			}
		}

		/// <summary>
		/// A root must be a container; an array carrying the same attribute does not count.
		/// </summary>
		internal static bool IsAutoPropertyRoot(PropertyObject property)
		{
			return property.HasTypeAttributes && property.TypeAttributes.Exists("NI.AutoPropsPanel", 0) &&
				property.Type.ValueType == PropertyValueTypes.kPropValType_Container;
		}

		internal static bool IsArray(PropertyObject prop)
		{
			return prop.Type.ValueType == PropertyValueTypes.kPropValType_Array;
		}

		internal static bool IsContainer(PropertyObject prop)
		{
			return prop.Type.ValueType == PropertyValueTypes.kPropValType_Container;
		}

		internal static bool IsArrayOfContainer(PropertyObject prop)
		{
			return prop.Type.ValueType == PropertyValueTypes.kPropValType_Array && prop.Type.ElementType.ValueType == PropertyValueTypes.kPropValType_Container;
		}

		internal static bool IsArrayOfReferences(PropertyObject prop)
		{
			return prop.Type.ValueType == PropertyValueTypes.kPropValType_Array && prop.Type.ElementType.ValueType == PropertyValueTypes.kPropValType_PropertyObjectReference;
		}

		/// <summary>
		/// Null-safe; checks for the settings property on the given object itself, unlike
		/// GetAutoPropsStepSettings, which reads from the type definition.
		/// </summary>
		internal static bool IsAutoProps(PropertyObject step)
		{
			return step != null && step.Exists("TS_AutoPropsPanelStepSettings", 0);
		}

		/// <summary>
		/// Arrays are counted by elements and containers by subproperties. GetNthChild and
		/// GetChildLookupSuffix use the same offset scheme, so callers can iterate offsets 0 to n-1
		/// across all three.
		/// </summary>
		internal static int GetNumChildren(PropertyObject prop)
		{
			return IsArray(prop) ? prop.GetNumElements() : prop.GetNumSubProperties(string.Empty);
		}

		internal static PropertyObject GetNthChild(PropertyObject prop, int offset)
		{
			return IsArray(prop) ? prop.GetPropertyObjectByOffset(offset, 0) : prop.GetNthSubProperty(string.Empty, offset, 0);
		}

		/// <summary>
		/// Returns a suffix to append to a parent lookup string: an array index for arrays, or "."
		/// plus the member name for containers, as GetCheckStateForProperty does when it recurses.
		/// </summary>
		internal static string GetChildLookupSuffix(PropertyObject prop, int offset)
		{
			return IsArray(prop) ? prop.GetArrayIndex(string.Empty, 0, offset) : "." + prop.GetNthSubPropertyName(string.Empty, offset, 0);
		}

		/// <summary>
		/// Returns an empty string when there are no settings. Otherwise it evaluates the
		/// DisplayName expression; if evaluation throws, the engine's resource string for
		/// display-name errors is returned instead.
		/// </summary>
		internal static string GetAutoPropDisplayName(PropertyObject autoPropSettings, Engine engine)
		{
			if (autoPropSettings == null)
				return string.Empty;
			object found;
			string evaluateErrStr = engine.GetResourceString("AUTO_PROPS_STEP_SETTINGS", "ERROR_EVALUATING_DISPLAY_NAME", string.Empty, out found);
			return SafeEvaluateExpr(autoPropSettings.GetValString("DisplayName", 0), evaluateErrStr, engine);
		}

		/// <summary>
		/// Returns false when no settings object is supplied.
		/// </summary>
		internal static bool IsArrayResizable(PropertyObject autoPropSettings, Engine engine)
		{
			bool resizable = false;
			if (autoPropSettings != null)
				resizable = autoPropSettings.GetValBoolean("ArrayIsResizable", 0);

			return resizable;
		}

		/// <summary>
		/// Maps the value type, and for numbers the representation, onto BasicType. Numbers with
		/// any other representation, and arrays, containers and references, stay kUnknown.
		/// </summary>
		internal static ConfigurableStepUserControl.BasicType GetBasicType(PropertyObject prop)
		{
			ConfigurableStepUserControl.BasicType basicType = ConfigurableStepUserControl.BasicType.kUnknown;
			switch (prop.Type.ValueType)
			{
				case PropertyValueTypes.kPropValType_Boolean:
					basicType = ConfigurableStepUserControl.BasicType.kBoolean;
					break;

				case PropertyValueTypes.kPropValType_String:
					basicType = ConfigurableStepUserControl.BasicType.kString;
					break;

				case PropertyValueTypes.kPropValType_Number:
					switch (prop.Type.Representation)
					{
						case PropertyRepresentations.kRepresentationFloat64:
							basicType = ConfigurableStepUserControl.BasicType.kNumber_Float64;
							break;

						case PropertyRepresentations.kRepresentationSigned64:
							basicType = ConfigurableStepUserControl.BasicType.kNumber_Int64;
							break;

						case PropertyRepresentations.kRepresentationUnsigned64:
							basicType = ConfigurableStepUserControl.BasicType.kNumber_UInt64;
							break;
					}

					break;

				case PropertyValueTypes.kPropValType_Enum:
					basicType = ConfigurableStepUserControl.BasicType.kEnum;
					break;
			}
			return basicType;
		}

		// Gets the correct value type from the PO expression, expects an atomic type as the input.
		internal static object GetBasicTypeValue(PropertyObject property, PropertyObject expression)
		{
			object value = null;
			// The type is decided by property, but the value is read from expression. kEnum
			// returns the expression object itself rather than a converted value, and kUnknown
			// returns null.
			switch (GetBasicType(property))
			{
				case ConfigurableStepUserControl.BasicType.kNumber_Float64:
					value = expression.GetValNumber(string.Empty, 16);
					break;
				
				case ConfigurableStepUserControl.BasicType.kNumber_Int64:
					value = expression.GetValInteger64(string.Empty, 16);
					break;

				case ConfigurableStepUserControl.BasicType.kNumber_UInt64:
					value = expression.GetValUnsignedInteger64(string.Empty, 16);
					break;

				case ConfigurableStepUserControl.BasicType.kString:
					value = expression.GetValString(string.Empty, 0);
					break;

				case ConfigurableStepUserControl.BasicType.kBoolean:
					value = expression.GetValBoolean(string.Empty, 16);
					break;

				case ConfigurableStepUserControl.BasicType.kEnum:
					value = expression;
					break;
			}

			return value;
		}

		/// <summary>
		/// Returns an index into TSImages.ImageList chosen by icon key. The result is -1 when the
		/// type has no case here or the key is not in the list, since IndexOfKey returns -1 for a
		/// missing key.
		/// </summary>
		internal static int GetImageIndex(PropertyObject prop)
		{
			int imageIndex = -1;
			bool isObject, isContainerArray;
			string elementTypeName;
			PropertyValueTypes propType = prop.GetType("", 0, out isObject, out isContainerArray, out elementTypeName);
			// The representation is fetched for every type but is only consulted in the Number
			// case; unrecognised representations fall through to num.ico.
			PropertyRepresentations rep = prop.GetPropertyObject("", 0).Type.Representation;
			switch (propType)
			{
				case PropertyValueTypes.kPropValType_Boolean:
					imageIndex = TSImages.ImageList.Images.IndexOfKey("bool.ico");
					break;

				case PropertyValueTypes.kPropValType_Number:
					switch (rep)
					{
						case PropertyRepresentations.kRepresentationSigned64:
							imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_int64.ico");
							break;

						case PropertyRepresentations.kRepresentationUnsigned64:
							imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_uint64.ico");
							break;

						case PropertyRepresentations.kRepresentationFloat64:
						default:
							imageIndex = TSImages.ImageList.Images.IndexOfKey("num.ico");
							break;
					}

					break;

				case PropertyValueTypes.kPropValType_Enum:
					imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_enum.ico");
					break;

				case PropertyValueTypes.kPropValType_PropertyObjectReference:
					imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_ref.ico");
					break;

				case PropertyValueTypes.kPropValType_String:
					imageIndex = TSImages.ImageList.Images.IndexOfKey("str.ico");
					break;
				
				case PropertyValueTypes.kPropValType_Container:
					// The container case uses the array-folder icon when GetType sets its second
					// out flag, and the plain folder icon otherwise.
					if (isContainerArray)
					{
						imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_ArrayFolder.ico");
					}
					else
					{
						imageIndex = TSImages.ImageList.Images.IndexOfKey("ni_ContainerFolder.ico");
					}

					break;
			}
			return imageIndex;
		}

		/// <summary>
		/// Starts from errorStr so any exception during evaluation leaves that as the result; a
		/// successful evaluation with a null result yields an empty string.
		/// </summary>
		internal static string SafeEvaluateExpr(string exprStr, string errorStr, Engine engine)
		{
			string str = errorStr;
			ExpressionWrapper expressionToEvaluate = new ExpressionWrapper(engine);
			expressionToEvaluate.Text = exprStr;
			try
			{
				PropertyObject result = expressionToEvaluate.Expression.Evaluate(null, 2);
				str = result == null ? "" : result.GetValString("", 0);
			}
			catch (System.Exception)
			{ }

			return str;
		}

		/// <summary>
		/// Reads the settings from the step's type definition, not the instance, so a type without
		/// the property makes the lookup fail.
		/// </summary>
		public static PropertyObject GetAutoPropsStepSettings(PropertyObject step)
		{
			return step.GetTypeDefinition(string.Empty, 0).GetPropertyObject("TS_AutoPropsPanelStepSettings", 0);
		}

		/// <summary>
		/// This implementation allows not having to check if an object exists before doing a lookup to get it, only to find out that the lookup fails
		/// </summary>
		/// <param name="root"></param>
		/// <param name="lookupString"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		private static PropertyObject GetPropertyObjectExceptionSafe(PropertyObject root, string lookupString, int options)
		{
			// Only COMException is swallowed; any other exception still reaches the caller.
			try
			{
				return root.GetPropertyObject(lookupString, options);
			}
			catch (COMException)
			{ }

			return null;
		}

		/// <summary>
		/// Lookup replacement that uses index offsets for containers instead of names
		/// </summary>
		/// <param name="root"></param>
		/// <param name="offset"></param>
		/// <param name="options"></param>
		/// <param name="isArray"></param>
		/// <returns></returns>
		private static PropertyObject GetPropertyObjectExceptionSafe(PropertyObject root, int offset, int options, bool isArray = true)
		{
			try
			{
				// isArray chooses an element lookup by offset; otherwise the Nth subproperty is
				// taken. This lets container type definitions be indexed by the same offsets as
				// their instances.
				if (isArray)
				{
					return root.GetPropertyObjectByOffset(offset, options);
				}
				else
				{
					return root.GetNthSubProperty(String.Empty, offset, options);
				}
			}
			catch (COMException)
			{ }

			return null;
		}

		/// <summary>
		/// Prefers the property at the same location in the step's type definition and falls back
		/// to prop's own type definition. The chosen definition is returned through propTypeDef so
		/// IterateOverAutoProps can later look up per-child settings in it.
		/// </summary>
		internal static PropertyObject GetAutoPropsPanelSettings(PropertyObject prop, PropertyObject step, out PropertyObject propTypeDef)
		{
			PropertyObject stepType = step.GetTypeDefinition(string.Empty, 0);
			string propTypeDefLocation = prop.GetLocation(step);
			if (stepType.Exists(propTypeDefLocation, 0))
				propTypeDef = stepType.GetPropertyObject(propTypeDefLocation, 0);
			else
				propTypeDef = prop.GetTypeDefinition("", 0);

			return GetAutoPropsPanelSettingsFromTypeDef(propTypeDef);
		}

		/// <summary>
		/// Walks up the type-definition chain until one carries the NI.AutoPropsPanelSettings type
		/// attribute or the chain yields null; a null typeDef returns null at once.
		/// </summary>
		internal static PropertyObject GetAutoPropsPanelSettingsFromTypeDef(PropertyObject typeDef)
		{
			PropertyObject settings = null;
			while (typeDef != null && settings == null)
			{
				if (typeDef.HasTypeAttributes)
				{
					if (typeDef.TypeAttributes.Exists("NI.AutoPropsPanelSettings", 0))
						settings = typeDef.TypeAttributes.GetPropertyObject("NI.AutoPropsPanelSettings", 0);
				}
				if (settings == null)
					typeDef = typeDef.GetTypeDefinition("", 0);
			}
			return settings;
		}

		/// <summary>
		/// Leaves are booleans, numbers, strings, references and enums; containers and arrays are
		/// not leaves.
		/// </summary>
		internal static bool IsLeafType(PropertyValueTypes type)
		{
			return type == PropertyValueTypes.kPropValType_Boolean ||
				type == PropertyValueTypes.kPropValType_Number ||
				type == PropertyValueTypes.kPropValType_String ||
				type == PropertyValueTypes.kPropValType_PropertyObjectReference ||
				type == PropertyValueTypes.kPropValType_Enum;
		}

		/// <summary>
		/// Unlike IsLeafType this excludes enums. Enum array elements are therefore not basic-array
		/// elements, and their instance attributes are looked up on the element itself.
		/// </summary>
		private static bool IsBasicArrayType(PropertyValueTypes type)
		{
			bool isBasicArrayType = false;
			if (type == PropertyValueTypes.kPropValType_Boolean ||
				type == PropertyValueTypes.kPropValType_Number ||
				type == PropertyValueTypes.kPropValType_String ||
				type == PropertyValueTypes.kPropValType_PropertyObjectReference)
			{
				isBasicArrayType = true;
			}
			return isBasicArrayType;
		}

		internal static bool IsBasicArray(PropertyObject obj)
		{
			bool result = false;
			if (obj != null && obj.Type.ValueType == PropertyValueTypes.kPropValType_Array)
				result = IsBasicArrayType(obj.Type.ElementType.ValueType);
			return result;
		}

		/// <summary>
		/// True when obj's parent is an array of booleans, numbers, strings or references.
		/// </summary>
		internal static bool IsBasicArrayElement(PropertyObject obj)
		{
			return obj != null && IsBasicArray(obj.Parent);
		}

		internal static bool IsHidden(PropertyObject obj)
		{
			// The PropFlags_Hidden bit of the property flags marks a hidden property.
			return (obj.GetFlags("", 0) & PropertyFlags.PropFlags_Hidden) != 0;
		}

		/// <summary>
		/// Returns false when there are no settings.
		/// </summary>
		internal static bool IsEmptyExpressionAllowed(PropertyObject settings)
		{
			bool allow = false;
			if (settings != null)
				allow = settings.GetValBoolean("AllowEmptyExpression", 0);

			return allow;
		}

		/// <summary>
		/// The path is checked in stepObj's type definition, not the instance; a null type
		/// definition gives false.
		/// </summary>
		internal static bool PropertyExistsInType(PropertyObject stepObj, string lookupString)
		{
			PropertyObject stepTypeObj = stepObj.GetTypeDefinition(string.Empty, 0);
			return stepTypeObj != null && stepTypeObj.Exists(lookupString, 0);
		}

		/// <summary>
		/// Returns Unchecked for any path absent from the step type. A leaf is Checked when its
		/// use-default flag is set. A non-leaf combines its children's states and then compares its
		/// child count with the type's.
		/// </summary>
		internal static CheckState GetCheckStateForProperty(PropertyObject root, string lookupString)
		{
			CheckState checkState = CheckState.Unchecked;
			if (PropertyExistsInType(root, lookupString))
			{
				// This is read from root itself, the instance; the type's copy is fetched only for
				// the count check below.
				PropertyObject stepTypeLevelProp = root.GetPropertyObject(lookupString, 0);
				if (IsLeafType(stepTypeLevelProp.Type.ValueType))
				{
					checkState = IsUseDefaultAttributeSet(root, lookupString) ? CheckState.Checked : CheckState.Unchecked;
				}
				else
				{
					checkState = CheckState.Checked;
					int numChildren = GetNumChildren(stepTypeLevelProp);
					// The first child's state is taken as is and later ones are merged through
					// MiscUtil.CombineCheckStates. The loop stops as soon as the state becomes
					// Indeterminate.
					for (int index = 0; index < numChildren && checkState != CheckState.Indeterminate; index++)
					{
						CheckState childState = GetCheckStateForProperty(root, lookupString + GetChildLookupSuffix(stepTypeLevelProp, index));
						checkState = index == 0 ? childState : MiscUtil.CombineCheckStates(checkState, childState);
					}

					if (checkState == CheckState.Checked)
					{
						PropertyObject stepTypeDef = root.GetTypeDefinition("", 0).GetPropertyObject(lookupString, 0);
						// A differing child count overrides Checked. For example, an instance
						// array with 0 elements against a type default with 2 skips the loop,
						// stays Checked, and then becomes Unchecked here; with elements present it
						// becomes Indeterminate.
						if (numChildren != GetNumChildren(stepTypeDef))
						{
							checkState = numChildren > 0 ? CheckState.Indeterminate : CheckState.Unchecked;
						}
					}
				}
			}
			return checkState;
		}

		/// <summary>
		/// With no settings, or an empty ExpectedExpressionTypes array, expectedTypes stays -1 and
		/// the representations array has one element holding the enum's default value.
		/// </summary>
		internal static void ExtractExpressionSettings(PropertyObject settings, out bool allowEmpty, out int expectedTypes, out PropertyRepresentations[] expectedRepresentations)
		{
			allowEmpty = IsEmptyExpressionAllowed(settings);
			expectedTypes = -1;
			expectedRepresentations = new PropertyRepresentations[1];
			if (settings != null)
			{	
				PropertyObject expectedExpressionTypes = settings.GetPropertyObject("ExpectedExpressionTypes", 0);
				if (expectedExpressionTypes.GetNumElements() > 0)
				{
					expectedTypes = 0;
					// expectedTypes becomes the OR of every entry's type flags. The SortedSet
					// drops repeated representations and orders the rest, so two entries with the
					// same representation yield a one-element array.
					SortedSet<PropertyRepresentations> expectedRepsSet = new SortedSet<PropertyRepresentations>();
					foreach (PropertyObject expectedRep in expectedExpressionTypes.GetPropertyObjectElements("", 0))
					{
						expectedRepsSet.Add(expectedRep.Type.Representation);
						expectedTypes = expectedTypes | MiscUtil.GetPropValTypeFlagsForObject(expectedRep);
					}
					expectedRepresentations = new PropertyRepresentations[expectedRepsSet.Count];
					expectedRepsSet.CopyTo(expectedRepresentations);
				}
			}
		}

		/// <summary>
		/// Returns an empty string when no expression attribute exists. For a basic-array element
		/// the text is read from the parent's ArrayOfExpression entry, suffixed with the element's
		/// location relative to the parent.
		/// </summary>
		public static string GetExpressionFromInstanceAttribute(PropertyObject property)
		{
			string expression = string.Empty;
			string arrIndex = GetNonContainerArrayIndex(property);
			bool isNonContainerArrayElement =  !String.IsNullOrEmpty(arrIndex);
			if (HasAutoPropsExpressionInstanceAttribute(property, isNonContainerArrayElement, arrIndex))
			{
				// If the property is part of the an array of data types that aren't containers, we need to get
				// the property on the parent
				string exprPropName = GetLookupStringForExpressionInstanceAttribute(isNonContainerArrayElement, arrIndex);
				if (isNonContainerArrayElement)
					expression = property.Parent.GetValString(exprPropName, 0);
				else
					expression = property.GetValString(exprPropName, 0);
			}
			
			return expression;
		}

		/// <summary>
		/// Returns an empty string for anything that is not a basic-array element; otherwise the
		/// element's location relative to its array, which serves as the index suffix.
		/// </summary>
		internal static string GetNonContainerArrayIndex(PropertyObject element)
		{
			if (!IsBasicArrayElement(element))
				return "";

			return element.GetLocation(element.Parent);
		}

		private static bool HasAutoPropsExpressionInstanceAttribute(PropertyObject obj, bool isNonContainerArrayElement, string arrayElementIndex)
		{
			string exprPropName = GetLookupStringForExpressionInstanceAttribute(isNonContainerArrayElement, arrayElementIndex);
			if (!isNonContainerArrayElement)
				return obj.Exists(exprPropName, 0);

			return obj.Parent.Exists(exprPropName, 0);
		}

		/// <summary>
		/// The element index is appended straight onto ArrayOfExpression to address that element's
		/// slot in the parent's attribute.
		/// </summary>
		private static string GetLookupStringForExpressionInstanceAttribute(bool isNonContainerArrayElement, string arrayElementIndex)
		{
			string result;
			if (isNonContainerArrayElement)
				result = "Attributes.NI.AutoPropsPanelInstanceSettings.ArrayOfExpression" + arrayElementIndex;
			else
				result = "Attributes.NI.AutoPropsPanelInstanceSettings.Expression";

			return result;
		}

		/// <summary>
		/// Array elements are judged by their parent array's settings. The type definition is found
		/// as in GetAutoPropsPanelSettings, and the result is false when no panel settings are
		/// found.
		/// </summary>
		internal static bool IsUsingExpression(PropertyObject property, PropertyObject rootObject)
		{
			if (property.IsArrayElement())
				property = property.Parent;

			string lookupString = property.GetLocation(rootObject);
			PropertyObject stepType = rootObject.GetTypeDefinition(string.Empty, 0);
			PropertyObject propTypeDef;
			if (stepType.Exists(lookupString, 0))
				propTypeDef = stepType.GetPropertyObject(lookupString, 0);
			else
				propTypeDef = property.GetTypeDefinition("", 0);
			
			PropertyObject autopropsPanelSettins = AutoPropsUtilities.GetAutoPropsPanelSettingsFromTypeDef(propTypeDef);
			return autopropsPanelSettins == null ? false : autopropsPanelSettins.GetValBoolean("UseExpression", 0);
		}

		/// <summary>
		/// Iterate through every object in the tree with root @property, and wrap it's value in an expression,
		/// only including the objects that are currently using expressions, and set this expression as an instance
		/// attribute.
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="property"></param>
		/// <param name="rootProperty"></param>
		internal static void MakeInstanceExpressionsMatchValues(Engine engine, PropertyObject property, PropertyObject rootProperty)
		{
			// A leaf's attribute is rewritten only when its settings have UseExpression set;
			// otherwise the leaf is left unchanged. Non-leaf nodes recurse into each visible
			// child, and hidden subtrees are never touched.
			if (IsLeafType(property.Type.ValueType))
			{
				if (IsUsingExpression(property, rootProperty))
				{
					string expression = PropertyObjectUtilities.GetExpressionForProperty(property);
					ExpressionAttributePropertySpecifier.SetExpressionOnInstanceAttribute(property, engine, expression);
				}
			}
			else
			{
				int numChildren = GetNumChildren(property);
				for (int i = 0; i < numChildren; i++)
				{
					PropertyObject subProp = GetNthChild(property, i);
					if (!IsHidden(subProp))
						MakeInstanceExpressionsMatchValues(engine, subProp, rootProperty);
				}
			}
		}

		/// <summary>
		/// Copies all attributes on the dst object (the expression attribute) that are registered on the src
		/// object, to the dst object. (Use for copying an instance into a different context)
		/// </summary>
		/// <param name="dst"></param>
		/// <param name="src"></param>
		/// <returns></returns>
		internal static void CopyExpressionInstanceAttributes(Engine engine, PropertyObject dst, PropertyObject src, PropertyObject rootProperty)
		{
			// The leaf test uses src, while IsUsingExpression is checked on dst and the expression
			// text is read from src.
			if (IsLeafType(src.Type.ValueType))
			{
				if (IsUsingExpression(dst, rootProperty))
				{
					string expression = GetExpressionFromInstanceAttribute(src);
					ExpressionAttributePropertySpecifier.SetExpressionOnInstanceAttribute(dst, engine, expression);
				}
			}
			else
			{
				int numChildren = GetNumChildren(src);
				for (int i = 0; i < numChildren; i++)
				{
					PropertyObject subSrcProp = GetNthChild(src, i);
					if (!IsHidden(subSrcProp))
					{
						// dst is walked by the same offsets as src, so dst must have at least as
						// many children in the same order, or GetNthChild is asked for an offset
						// it lacks.
						PropertyObject subDstProp = GetNthChild(dst, i);
						CopyExpressionInstanceAttributes(engine, subDstProp, subSrcProp, rootProperty);
					}
				}
			}
		}

		/// <summary>
		/// Takes the default from the step type when the path exists there, else from the step's
		/// own property. It returns expression text when isExpression is set, or a typed value from
		/// GetBasicTypeValue otherwise.
		/// </summary>
		internal static object GetBasicTypeDefaultValue(PropertyObject step, string lookupString, bool isExpression)
		{
			PropertyObject defaultValue;
			PropertyObject stepType = step.GetTypeDefinition(string.Empty, 0);
			if (stepType.Exists(lookupString, 0))
				defaultValue = stepType.GetPropertyObject(lookupString, 0);
			else
				defaultValue = step.GetPropertyObject(lookupString, 0);

			if (isExpression)
			{
				string expression;
				// Enums whose current value is not valid cannot be formatted as a value string, so
				// their display name from the second out parameter is used as the expression
				// instead.
				if (defaultValue.Type.ValueType != PropertyValueTypes.kPropValType_Enum || defaultValue.EnumIsValid())
				{
					expression = defaultValue.GetValString(string.Empty, 197112);

					// For string conversion, need to wrap with escaped quotes to make an expression
					if (defaultValue.Type.ValueType != PropertyValueTypes.kPropValType_String || !MiscUtil.IsSurroundedByQuotes(expression))
						expression = PropertyObjectUtilities.ConvertStringValueToExpression(defaultValue.Type, expression);
				}
				else
				{
					string _;
					defaultValue.GetDisplayNames("", 0, out _, out expression);
				}
				return expression;
			}
			else
			{
				return GetBasicTypeValue(defaultValue, defaultValue);
			}
		}

		/// <summary>
		/// The change goes through UseDefaultPropertySpecifier, keyed by the property's location
		/// relative to the step, instead of writing the attribute directly.
		/// </summary>
		internal static void SetDefaultValue(ConfigurableStepUserControl control, PropertyObject step, PropertyObject property, bool useDefault)
		{
			string lookupString = property.GetLocation(step);
			UseDefaultPropertySpecifier useDefaultSpecifier = new UseDefaultPropertySpecifier(control, lookupString);
			useDefaultSpecifier.SetValue(step, useDefault);
		}

		/// <summary>
		/// rootObject must be a PropertyObject, or the cast throws. A path absent from the step
		/// type gives false. A present path without a use-default attribute counts as set;
		/// otherwise the attribute's boolean decides.
		/// </summary>
		public static bool IsUseDefaultAttributeSet(object rootObject, string lookupString)
		{
			bool isSet = false;
			PropertyObject root = (PropertyObject)rootObject;
			if (PropertyExistsInType(root, lookupString))
			{
				PropertyObject useDefaultProperty = GetUseDefaultPropertyFromInstanceAttribute(root.GetPropertyObject(lookupString, 0));
				if (useDefaultProperty == null)
				{
					isSet = true;
				}
				else
				{
					// For an array or container, the attribute value may be unset if any child is not set
					isSet = useDefaultProperty.GetValBoolean("", 0);
				}
			}
			
			return isSet;
		}

		/// <summary>
		/// If attr doesn't exist, returns null;
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		private static PropertyObject GetUseDefaultPropertyFromInstanceAttribute(PropertyObject property)
		{
			// Resolves the attribute the same way as the expression lookup: basic-array elements
			// read the parent's ArrayOfUseDefault entry for their index.
			string arrIndex = GetNonContainerArrayIndex(property);
			bool isNonContainerArrayElement = !String.IsNullOrEmpty(arrIndex);
			if (!HasAutoPropUseDefaultInstanceAttribute(property, isNonContainerArrayElement, arrIndex))
				return null;

			string useDefaultPropName = GetLookupStringForUseDefaultInstanceAttribute(isNonContainerArrayElement, arrIndex);
			if (isNonContainerArrayElement)
				return property.Parent.GetPropertyObject(useDefaultPropName, 0);

			return property.GetPropertyObject(useDefaultPropName, 0);
		}

		private static bool HasAutoPropUseDefaultInstanceAttribute(PropertyObject property, bool isNonContainerArrayElement, string arrayElementIndex)
		{
			string useDefaultPropName = GetLookupStringForUseDefaultInstanceAttribute(isNonContainerArrayElement, arrayElementIndex);
			if (!isNonContainerArrayElement)
				return property.Exists(useDefaultPropName, 0);

			return property.Parent.Exists(useDefaultPropName, 0);
		}

		private static string GetLookupStringForUseDefaultInstanceAttribute(bool isNonContainerArrayElement, string arrayElementIndex)
		{
			string result;
			if (isNonContainerArrayElement)
				result = "Attributes.NI.AutoPropsPanelInstanceSettings.ArrayOfUseDefault" + arrayElementIndex;
			else
				result = "Attributes.NI.AutoPropsPanelInstanceSettings.UseDefault";

			return result;
		}

		/// <summary>
		/// For each visible leaf whose use-default flag is set, copies the step type's value into
		/// the instance. When the leaf uses an expression, its expression attribute is then
		/// rewritten to match the copied value. Leaves absent from the type report the flag as
		/// unset and are left alone.
		/// </summary>
		internal static void SyncDefaultValuesAndExpressions(Engine engine, PropertyObject property, PropertyObject rootProperty)
		{
			if (IsLeafType(property.Type.ValueType))
			{
				string lookupString = property.GetLocation(rootProperty);
				if (IsUseDefaultAttributeSet(rootProperty, lookupString))
				{
					PropertyObject stepTypeDef = rootProperty.GetTypeDefinition("", 0);
					PropertyObject defaultValue = stepTypeDef.GetPropertyObject(lookupString, 0);
					AutoPropsSupport.CopyValue(property, defaultValue);

					// It's possible the value is an expression
					if (IsUsingExpression(property, rootProperty))
					{
						string expression = PropertyObjectUtilities.GetExpressionForProperty(property);
						ExpressionAttributePropertySpecifier.SetExpressionOnInstanceAttribute(property, engine, expression);
					}
				}
			}
			else
			{
				int numChildren = GetNumChildren(property);
				for (int i = 0; i < numChildren; i++)
				{
					PropertyObject subProp = GetNthChild(property, i);
					if (!IsHidden(subProp))
						SyncDefaultValuesAndExpressions(engine, subProp, rootProperty);
				}
			}
		}
		#endregion

		// For all non-leaf nodes that are a child of the root auto prop, pass the container object and
		// the corresponding auto prop settings object to the passed in node action.
		// NOTE: If running the steps editor or the QuickStep editor, may need to re-check the corresponding
		// work function locations for the passed objects if needing to trace individual objects for IsStepType true
		// (i.e. autoPropTypeDef/autoPropSettings). Although the nodeActions should not need this for now.
		internal static void IterateOverAutoProps(PropertyObject step, PropertyObject autoProps, ExecuteOnLeafNode leafNodeAction, ExecuteOnNonLeafNode nonLeafNodeAction = null, Boolean isStepType = false)
		{
			// A null autoProps returns without invoking either callback.
			if (autoProps == null)
				return;

			bool isArray = IsArray(autoProps);
			bool isContainerArray = IsArrayOfContainer(autoProps);
			int numChildren = GetNumChildren(autoProps);
			PropertyObject autoPropTypeDef = null, autoPropSettings = null;
			// With isStepType, autoProps is already a type definition, so settings are read
			// straight from it; otherwise both the definition and its settings are resolved
			// through the step's type.
			if (isStepType)
			{
				autoPropTypeDef = autoProps;
				autoPropSettings = GetAutoPropsPanelSettingsFromTypeDef(autoProps);
			}
			else
			{
				autoPropSettings = GetAutoPropsPanelSettings(autoProps, step, out autoPropTypeDef);
			}


			// Separate the leaf and non-leaf nodes to maintain panel layout order
			List<int> nonLeafInds = new List<int>();
			// Leaf callbacks run here in child order, while non-leaf offsets are only recorded.
			// Hidden children are skipped before recording, so they never reach either callback.
			for (int i = 0; i < numChildren; i++)
			{
				PropertyObject prop = GetNthChild(autoProps, i);
				if (IsHidden(prop))
					continue;

				// Settings traversal:
				//		- If the parent is an array of containers, we traverse the panel 'outer' array to layout the first
				//		  level of panels again, for the children type to the array in the auto props container.
				//		- If the parent is a normal array, and not an array of containers, the panel children settings are unified within the normal array settings
				//		- If the parent is not an array, we still traverse the panel 'outer' array to layout the normal panel children (if its
				//		  not an array-of-array type, but a normal array of python enums, just layout normal boxes rather than looking for AutoPropSettings).
				//		- Allow the option to by-pass the settings if no 'outer' array exists in the panel (i.e. for backwards compatibility).
				if (IsLeafType(prop.Type.ValueType))
				{
					bool isLeafSettingsFromParentArray;
					PropertyObject nodeSettings = GetUnifiedAutoPropsSettings(isArray, isContainerArray, autoPropTypeDef, autoPropSettings, i, prop, out isLeafSettingsFromParentArray);
					leafNodeAction.Invoke(step, prop, nodeSettings, isArray, isLeafSettingsFromParentArray);
				}
				else
				{
					nonLeafInds.Add(i);
				}
			}

			foreach(int ii in nonLeafInds)
			{
				PropertyObject prop = GetNthChild(autoProps, ii);
				if (nonLeafNodeAction != null)
				{
					// Nonleaf nodes always taken from the corresponding parent's type tree
					bool isSettingsFromParentArray;
					PropertyObject nodeSettings = GetUnifiedAutoPropsSettings(isArray, isContainerArray, autoPropTypeDef, autoPropSettings, ii, prop, out isSettingsFromParentArray);
					// Arrays of references without settings are skipped; every other non-leaf
					// child is passed on, even when its settings are null.
					if (nodeSettings != null || !IsArrayOfReferences(prop))
						nonLeafNodeAction.Invoke(step, prop, nodeSettings, isArray, isSettingsFromParentArray);
				}
			}
		}

		/// <summary>
		/// For arrays of containers, settings come from the type-definition element at the same
		/// offset; for plain containers, from the Nth subproperty of the definition. Basic arrays
		/// get no per-child lookup. When nothing is found and the parent is an array, the parent's
		/// settings are used and the out flag is set. Non-array parents can yield null with the
		/// flag false.
		/// </summary>
		private static PropertyObject GetUnifiedAutoPropsSettings(bool isArray, bool isContainerArray, PropertyObject autoPropTypeDef, PropertyObject autoPropSettings, int ii, PropertyObject prop, out bool arrayElementSettingsTakenFromParentArray)
		{
			PropertyObject subNodeSettings = null;
			if (autoPropTypeDef != null)
			{
				if (isContainerArray)
				{
					subNodeSettings = GetAutoPropsPanelSettingsFromTypeDef(GetPropertyObjectExceptionSafe(autoPropTypeDef, ii, 0));
				}
				else if (!isArray)
				{
					// Assumption that the non-array lookup is only required for backwards compatibility with official python panel code
					subNodeSettings = GetAutoPropsPanelSettingsFromTypeDef(GetPropertyObjectExceptionSafe(autoPropTypeDef, ii, 0, false));
				}
			}

			// If not an array of container objects, just use the parents settings (if present)
			arrayElementSettingsTakenFromParentArray = false;
			if (subNodeSettings == null && isArray)
			{
				subNodeSettings = autoPropSettings;
				arrayElementSettingsTakenFromParentArray = true;
			}

			return subNodeSettings;
		}
	}
}
