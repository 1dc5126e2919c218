using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.DotNetAdapterSupport;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Binds the per-property use-default checkbox; setting it updates instance attributes for the
	/// property and all visible descendants, then refreshes the panel.
	/// </summary>
	internal class UseDefaultPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		public UseDefaultPropertySpecifier(ConfigurableStepUserControl control, string path) :
			base(path)
		{
			AutoPropertiesControl = control;
		}

		public ConfigurableStepUserControl AutoPropertiesControl { get; private set; }

		public string LookupString
		{
			get
			{
				return PrimaryPropertyObjectPartDescriptor.PropertyLookupString;
			}
		}

		public object GetValue(object root)
		{
			return AutoPropsUtilities.GetCheckStateForProperty((PropertyObject)root, LookupString);
		}

		public void SetValue(object root, object newValue)
		{
			bool structuredChanged;
			bool useDefault = (bool)newValue;
			PropertyObject rootProperty = (PropertyObject)root;

			// The property is made to match the type first, so the recursion below walks the
			// type's structure rather than the stale instance structure.
			PropertyObject property = MakePropertyMatchTypeIfUsingDefault(rootProperty, useDefault, out structuredChanged);
			SetUseDefaultValueUpdateChildren(property, rootProperty, LookupString, useDefault);
			// Refresh is queued, not run, so it happens after the current edit finishes.
			RefreshPanel(structuredChanged);
		}

		private void RefreshPanel(bool structuredChanged)
		{
			// This used to be in OnRefreshUI, but it was causing two refreshes to be posted (you
			// always post a message with a flag, but if one's already there you just update that 
			// message's flag---usually you want to then also post a message at the end of the list,
			// which is why this was a source of a double message)
			AutoPropertiesControl.BeginInvoke(new Action(() =>
			{
				// A replaced property means rows may appear or disappear, so a full rebuild is
				// needed instead of a repaint.
				if (structuredChanged)
				{
					ITSApplication app = AutoPropertiesControl.StepSettingsPanel.TSApplication;
					if (app != null)
					{
						// When we switch between using instance data and not using instance data it can add or remove
						// an instance attribute, which is a RuntimeOptionsChanged event, which won't refresh the
						// sequence editor UI unless you do this
						app.RefreshAllViews(null, RefreshInfoFlags.ForceRefresh);
					}
					else
					{
						// With no application object, only this control is rebuilt.
						AutoPropertiesControl.RefreshContents(StepSettingsPanel.RefreshReasons.Force);
					}
				}
				else
				{
					AutoPropertiesControl.Refresh();
				}
			}));
		}

		private void SetUseDefaultValueUpdateChildren(PropertyObject property, PropertyObject rootProperty, string lookupString, bool useDefault)
		{
			if (AutoPropsUtilities.IsLeafType(property.Type.ValueType))
			{
				bool oldUseDefault = SetUseDefaultValueSettingOnInstanceAttribute(property, useDefault);
				// Only a true-to-false transition copies the default into the property; leaving
				// use-default off or setting it on keeps the current value.
				if (oldUseDefault && !useDefault)
				{
					SetPropertyToDefaultValue(property, rootProperty, lookupString);
				}
			}
			else
			{
				int numProps = AutoPropsUtilities.GetNumChildren(property);
				for (int iProp = 0; iProp < numProps; iProp++)
				{
					PropertyObject childProperty = AutoPropsUtilities.GetNthChild(property, iProp);
					// Hidden children are skipped, so their flags and values are left as they are.
					if (AutoPropsUtilities.IsHidden(childProperty))
						continue;
					string newLookupString = MiscUtil.AddLookupStrings(lookupString, childProperty.GetLocation(property));
					SetUseDefaultValueUpdateChildren(childProperty, rootProperty, newLookupString, useDefault);
				}
			}
		}

		/// <summary>
		/// Reset or clear expressions for property based on passed in data for the attribute
		/// </summary>
		/// <param name="property">The property for which to put an expression with with data from attribute</param>
		/// <param name="newUseDefaultValue">If true, this set the instance value between using default value and not.</param>
		private bool SetUseDefaultValueSettingOnInstanceAttribute(PropertyObject property, bool newUseDefaultValue)
		{
			string nonContainerArrayIndex = AutoPropsUtilities.GetNonContainerArrayIndex(property);
			bool propertyIsInsideNonContainerArray = !string.IsNullOrEmpty(nonContainerArrayIndex);
			PropertyObject instanceAttributes = propertyIsInsideNonContainerArray ? property.Parent.Attributes : property.Attributes;

			string lookupString = "NI.AutoPropsPanelInstanceSettings";
			instanceAttributes.NewSubProperty("NI.AutoPropsPanelInstanceSettings",
				PropertyValueTypes.PropValType_Container, false,
				"NI_AutoPropsPanelInstanceSettings", 4);
			if (propertyIsInsideNonContainerArray)
			{
				lookupString += ".ArrayOfUseDefault";
				PropertyObjectUtilities.AssignArrayDimensions(instanceAttributes.GetPropertyObject(lookupString, 0), property.Parent);
				lookupString += nonContainerArrayIndex;
			}
			else
			{
				lookupString += ".UseDefault";
			}

			// The previous flag is returned so the caller can detect the transition; a new flag
			// reads false.
			bool oldUseDefaultValue = instanceAttributes.GetValBoolean(lookupString, 0);
			instanceAttributes.SetValBoolean(lookupString, 0, newUseDefaultValue);

			return oldUseDefaultValue;
		}

		private void SetPropertyToDefaultValue(PropertyObject property, PropertyObject rootProperty, string lookupString)
		{
			object value = GetDefaultValue(AutoPropertiesControl, property, rootProperty);

			// An Expression property holds its expression as its own value, so the default string
			// is written directly.
			if (property is Expression)
			{
				property.SetValString(string.Empty, 0, (string)value);
			}
			else if (AutoPropsUtilities.IsUsingExpression(property, rootProperty))
			{
				// A property already driven by an expression gets the default as that expression.
				ExpressionAttributePropertySpecifier.SetExpressionOnInstanceAttribute(
					property, AutoPropertiesControl.Engine, value);
			}
			else
			{
				// Reset to an empty variant value.
				ExpressionAttributePropertySpecifier.SetExpressionOnInstanceAttribute(
					property, AutoPropertiesControl.Engine, string.Empty);

				if (value is PropertyObject)
				{
					PropertyObject valuePro = value as PropertyObject;
					property.SetValVariant("", 0, valuePro);
				}
				else if (ConfigurableStepUserControl.CanNonExpressionPropertyBeRendered(property))
				{
					// If we can support the rendering of a non-expression property/value, then we can reset a value
					// that is not an expression to the value from the type. Otherwise, forget it.
					AutoPropsSupport.SetValueFromDotNetObject(property, string.Empty, 0, value);
				}
			}
		}

		private PropertyObject MakePropertyMatchTypeIfUsingDefault(PropertyObject rootPropertyObject, bool useDefault, out bool propertyWasReplaced)
		{
			PropertyObject property = rootPropertyObject.GetPropertyObject(LookupString, 0);
			propertyWasReplaced = false;
			if (useDefault)
			{
				// Only switching on use-default compares against the type; switching it off keeps
				// the current shape.
				PropertyObject typeDefProperty = rootPropertyObject.GetTypeDefinition(string.Empty, 0).GetPropertyObject(LookupString, 0);
				if (!PropertiesAreEquivalent(property, typeDefProperty))
				{
					ReplacePropertyObject(property, typeDefProperty);
					// The property is looked up again because replacement leaves the old reference
					// no longer in the tree.
					property = rootPropertyObject.GetPropertyObject(LookupString, 0);
					propertyWasReplaced = true;
				}
			}
			return property;
		}

		private bool PropertiesAreEquivalent(PropertyObject property1, PropertyObject property2)
		{
			if (property1.Name != property2.Name)
				return false;
			if (!MiscUtil.PropertyObjectTypesEqual(property1.Type, property2.Type, 0))
				return false;
			// Children are compared only for containers and arrays of containers; other arrays
			// compare by type alone.
			bool array = AutoPropsUtilities.IsArrayOfContainer(property1);
			if (AutoPropsUtilities.IsContainer(property1) || array)
			{
				int numProps = property1.GetNumSubProperties("");
				int typeDefNumProps = property2.GetNumSubProperties("");
				// Counts differ when the instance has extra or missing fields, which fails
				// equivalence before any per-child check.
				if (numProps != typeDefNumProps)
					return false;
				int numChildren = AutoPropsUtilities.GetNumChildren(property1);
				for (int iProp = 0; iProp < numChildren; iProp++)
				{
					PropertyObject childProperty = AutoPropsUtilities.GetNthChild(property1, iProp);
					PropertyObject typeDefChild = AutoPropsUtilities.GetNthChild(property2, iProp);
					if (!PropertiesAreEquivalent(childProperty, typeDefChild))
						return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Gets the default value of the property in the editable state.
		/// </summary>
		public object GetDefaultValue(object curObject)
		{
			return null;  // not used by this property
		}

		/// <summary>
		/// Indicates whether the property is currently editable.
		/// </summary>
		public bool IsEditable(object rootObject)
		{
			return IsPropertyEditable(rootObject);
		}

		/// <summary>
		/// Gets an object that contains information about the current state of the property.
		/// </summary>
		public object GetStateForUndo(object rootObject)
		{
			PropertyObject property = ((PropertyObject)rootObject).GetPropertyObject(LookupString, 0);
			// For an array element the whole array is captured, since replacing the property may
			// change the array's shape.
			if (MiscUtil.IsArrayElement(property))
				property = property.Parent;
			return ClonePropertyObject(property);
		}

		/// <summary>
		/// Sets the state of the property from an object created by the GetStateForUndo method.
		/// </summary>
		public void RestoreStateForUndo(object rootObject, object stateObject)
		{
			PropertyObject property = ((PropertyObject)rootObject).GetPropertyObject(LookupString, 0);
			if (MiscUtil.IsArrayElement(property))
				property = property.Parent;
			ReplacePropertyObject(property, stateObject as PropertyObject);
		}

		public static object GetDefaultValue(ConfigurableStepUserControl seqEditControl, PropertyObject rootProperty,
											 string lookupString)
		{
			PropertyObject property = rootProperty.GetPropertyObject(lookupString, 0);
			return GetDefaultValue(seqEditControl, property, rootProperty);
		}

		private static object GetDefaultValue(ConfigurableStepUserControl seqEditControl, PropertyObject property,
											  PropertyObject rootProperty)
		{
			Engine engine = seqEditControl.Engine;
			object value = null;
			if (AutoPropsUtilities.IsLeafType(property.Type.ValueType))
			{
				// An opaque expression returns its own string as the default, without consulting
				// the type definition.
				if (property.Type.ValueType == PropertyValueTypes.PropValType_OpaqueExpression)
				{
					return property.GetValString(string.Empty, 65536);
				}

				PropertyObject typeDef = rootProperty.GetTypeDefinition(string.Empty, 0);
				PropertyObject typePro = null;
				// Elements of an array are found in the type by index under the array's location,
				// since their own location includes that index.
				if (property.Parent.Type.ValueType != PropertyValueTypes.PropValType_Array)
				{
					string location = property.GetLocation(rootProperty);
					if (typeDef.Exists(location, 0))
						typePro = typeDef.GetPropertyObject(location, 0);
				}
				else
				{
					string containerLocation = property.Parent.GetLocation(rootProperty);
					if (typeDef.Exists(containerLocation, 0))
					{
						string arrayElementLocation = property.GetLocation(property.Parent);
						PropertyObject arrayProperty = typeDef.GetPropertyObject(containerLocation, 0);
						if (arrayProperty.Exists(arrayElementLocation, 0))
							typePro = arrayProperty.GetPropertyObject(arrayElementLocation, 0);
						else if (arrayProperty.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Void)
							typePro = arrayProperty.ArrayElementPrototype;
					}
				}
				// When the type has no matching property, a fresh property of the same type stands
				// in, so a default always exists; named types are built as containers.
				if (typePro == null)
				{
					string propTypeName = property.Type.TypeName;
					PropertyValueTypes valueType = propTypeName.Length == 0 ? property.Type.ValueType : PropertyValueTypes.PropValType_Container;
					typePro = engine.NewPropertyObject(valueType, false, propTypeName, 0);
					// Numbers keep the instance's representation, so an Int64 property does not
					// get a floating-point default.
					if (valueType == PropertyValueTypes.PropValType_Number)
					{
						typePro.Type.Representation = property.Type.Representation;
					}
				}

				if (!(property is Expression) && AutoPropsUtilities.IsUsingExpression(property, rootProperty))
				{
					// If property already has an expression (not an instance override) then this
					// places this expression into the expression.
					if (property.Type.ValueType == PropertyValueTypes.PropValType_Enum)
					{
						if (typePro.EnumIsValid())
						{
							value = PropertyObjectUtilities.GetExpressionForEnum(typePro);
						}
						else
						{
							typePro.GetDisplayNames("", 0, out string enumDefnType, out string enumName);
							// An invalid enum default becomes a comment expression naming it, not
							// a value.
							value = "// Invalid default value: " + enumName;
						}
					}
					else
					{
						string sValue = typePro.GetValString(string.Empty, 197112);
						value = PropertyObjectUtilities.ConvertStringValueToExpression(property.Type, sValue);
					}
				}
				else if (property.Type.ValueType == PropertyValueTypes.PropValType_Enum)
				{
					value = AutoPropsSupport.CloneEnumAsInstance(typePro, engine);
				}
				else
				{
					value = AutoPropsUtilities.GetBasicTypeValue(property, typePro);
				}
			}
			// Non-leaf properties always return null.
			return value;
		}
	}
}
