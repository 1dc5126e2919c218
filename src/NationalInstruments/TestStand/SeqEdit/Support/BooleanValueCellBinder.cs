namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Represents a boolean cell that shows a check box.
	/// </summary>
	internal class BooleanValueCellBinder : CheckBoxPropertyPanelCellBinder
	{
		// Because the highlight yellow doesn't work properly from this non-default specifier, do it manually
		private ConfigurableStepUserControl mParent;
		private IPropertySpecifier mDefaultSpecifier;

		public BooleanValueCellBinder(IPropertySpecifier propertySpecifier, string commandDescription,
			ConfigurableStepUserControl parent, IPropertySpecifier defaultSpecifer) :
			base(propertySpecifier, commandDescription)
		{
			mParent = parent;
			mDefaultSpecifier = defaultSpecifer;
		}

		/// <summary>
		/// Overrides PropertyPanelCellBinder.GetToolTip to hook up the check boxes to tool tips.
		/// </summary>
		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			string toolTip;
			// The base tooltip is used only when the parent supplies none.
			if (!mParent.ShowTooltipInformationIfDefaultCheckboxChecked(mDefaultSpecifier, out toolTip, out showAtCursor))
			{
				toolTip = base.GetToolTip(propertySource, out showAtCursor);
			}
			return toolTip;
		}
	}
}
