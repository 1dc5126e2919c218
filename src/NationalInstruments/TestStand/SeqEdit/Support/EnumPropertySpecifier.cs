using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.DotNetAdapterSupport;
using NationalInstruments.TestStand.Interop.UI.Ax;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Enum values are passed as whole property objects, not strings, so the base switch is
	/// bypassed.
	/// </summary>
	internal class EnumPropertySpecifier : ConfigurableStepBasicPropertySpecifier
	{
		public EnumPropertySpecifier(ConfigurableStepUserControl control, string path, PropertyObject prop) :
			base(control, path, ConfigurableStepUserControl.BasicType.kEnum)
		{
		}

		public override bool AreValuesEqual(object value1, object value2)
		{
			// A null on either side counts as different, so a missing value is never treated as
			// unchanged.
			if (value1 == null || value2 == null)
				return false;
			return PropertyValueComparer.IsEnumStringEqual(value1, value2);
		}

		public override object GetValue(object root)
		{
			PropertyObject rootProperty = (PropertyObject)root;
			PropertyObject property = rootProperty.GetPropertyObject(LookupString, 0);
			if (AutoPropsUtilities.IsUseDefaultAttributeSet(rootProperty, LookupString))
			{
				// If UseDefault is set, build a property that matches the type
				// of the defaultValue and return it
				PropertyObject typeProp = rootProperty.GetTypeDefinition(string.Empty, 0).GetPropertyObject(LookupString, 0);
				// The default is a copy of the type's enum, so editing the shown value cannot
				// change the type definition.
				property = AutoPropsSupport.CloneEnumAsInstance(typeProp, Engine);
			}

			return property;
		}

		public override void SetValue(object root, object newValue)
		{
			PropertyObject property = (PropertyObject)root;

			// This is a fix for TestStand issue CORE-40570: Array of Enum Doesn't Work in Sequence Editor Properties if the enum is given an expression.
			property.SetValVariant(LookupString, 0, newValue);
		}
	}
}
