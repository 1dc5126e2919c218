namespace NationalInstruments.TestStand.SeqEdit.Support
{    /// <summary>
	 /// Represents the list cell binder for automatically-generated properties that controls whether
	 /// or not the "Use Default Values" flag is set for the property.  (This label is the checkbox;
	 /// there's another checkbox in the value box).
	 /// </summary>
	internal class UseDefaultCellBinder : CheckBoxPropertyPanelCellBinder
	{
		public UseDefaultCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) :
			base(propertySpecifier, commandDescription)
		{
		}

		/// <summary>
		/// The checkbox is disabled for properties that exist only on the instance and have no type
		/// default to return to.
		/// </summary>
		public override bool GetEnabled(IPropertySource propertySource)
		{
			return base.GetEnabled(propertySource) && PropertyExistsInType(propertySource);
		}

		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			// A disabled checkbox explains itself with a translated message at the cursor.
			showAtCursor = true;
			if (!PropertyExistsInType(propertySource))
				return this.PropertyPanelControl.Translator.Translate("DISABLED_ELEMENT_CHECKBOX_TOOLTIP");
			return base.GetToolTip(propertySource, out showAtCursor);
		}

		private bool PropertyExistsInType(IPropertySource propertySource)
		{
			UseDefaultPropertySpecifier use = (UseDefaultPropertySpecifier)PropertySpecifier;
			return (AutoPropsUtilities.PropertyExistsInType(use.AutoPropertiesControl.StepToProcess, use.LookupString));
		}
	}
}
