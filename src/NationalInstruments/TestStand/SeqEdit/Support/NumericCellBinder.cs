/*
 * Text-box cell for numeric step properties. The constructor marks the box numeric and takes the
 * property's representation and numeric format. GetStringValue then formats a shared value with
 * TestStandNumberConverter in that same type and format, and leaves tooltip text and mixed values
 * to the base class. Tooltips go to the parent control first.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal class NumericCellBinder : TextBoxPropertyPanelCellBinder
	{
		private TestStandNumberConverter mNumberConverter;

		// Because the highlight yellow doesn't work properly from this non-default specifier, do it manually
		private ConfigurableStepUserControl mParent;
		private IPropertySpecifier mDefaultSpecifier;

		public NumericCellBinder(IPropertySpecifier propertySpecifier, string commandDescription,
			PropertyObject property, Engine engine, ConfigurableStepUserControl parent, IPropertySpecifier defaultSpecifer) :
			base(propertySpecifier, commandDescription)
		{
			TextBoxProperties.Numeric = true;
			TextBoxProperties.NumericType = GetNumericType(property);
			TextBoxProperties.NumericFormat = property.NumericFormat;
			HighlightNonDefaultValues = false;
			mNumberConverter = new TestStandNumberConverter(engine);
			mParent = parent;
			mDefaultSpecifier = defaultSpecifer;
		}

		private NumericType GetNumericType(PropertyObject property)
		{
			// Only Int64 and UInt64 representations get integer types. Any other representation, a
			// Float64 one for example, maps to FloatingPoint.
			switch (property.Type.Representation)
			{
				case PropertyRepresentations.PropRep_Int64:
					return NumericType.Int64;
				case PropertyRepresentations.PropRep_UInt64:
					return NumericType.UInt64;
				default:
					return NumericType.FloatingPoint;
			}
		}

		/// <summary>
		/// Overrides PropertyPanelCellBinder.GetToolTip to hook up the check boxes to tool tips.
		/// </summary>
		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			string toolTip;
			// The parent returns false when it supplies no tooltip for the default check box, and
			// only then is the base tooltip used.
			if (!mParent.ShowTooltipInformationIfDefaultCheckboxChecked(mDefaultSpecifier, out toolTip, out showAtCursor))
			{
				toolTip = base.GetToolTip(propertySource, out showAtCursor);
			}
			return toolTip;
		}


		/// <summary>
		/// Overrides TextBoxPropertyPanelCellBinder::GetStringValue to format the common value with the property's numeric format.
		/// </summary>
		public override string GetStringValue(DragonNet.TIWValueArgs args, IPropertySource propertySource)
		{
			// Tooltip text keeps the base formatting rather than the numeric format below.
			if (args.ValueContext == DragonNet.ValueContext.ToolTipValue)
				return base.GetStringValue(args, propertySource);

			IPropertyValueAccessor propertyAccessor = GetPropertyAccessor(propertySource);
			// With no common value across the sources, the base text is shown instead.
			if (propertyAccessor.HasCommonValue)
			{
				if (TextBoxProperties.NumericType == NumericType.Int64)
				{
					// The unboxing cast expects the accessor's value to be of the type that
					// matches the NumericType chosen in the constructor. An Int64 property, for
					// example, must yield a boxed long.
					long val = (long)propertyAccessor.Value;
					return mNumberConverter.Int64ToString(val, TextBoxProperties.NumericFormat, true);
				}
				else if (TextBoxProperties.NumericType == NumericType.UInt64)
				{
					ulong val = (ulong)propertyAccessor.Value;
					return mNumberConverter.UInt64ToString(val, TextBoxProperties.NumericFormat, true);
				}
				else
				{
					double val = (double)propertyAccessor.Value;
					return mNumberConverter.NumberToString(val, TextBoxProperties.NumericFormat, true);
				}
			}
			return base.GetStringValue(args, propertySource);
		}
	}
}
