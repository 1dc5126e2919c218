namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Represents a generic string cell that shows a text box.
	/// </summary>
	internal class TextValueCellBinder : TextBoxPropertyPanelCellBinder
	{
		// Because the highlight yellow doesn't work properly from this non-default specifier, do it manually
		private ConfigurableStepUserControl mParent;
		private IPropertySpecifier mDefaultSpecifier;

		public TextValueCellBinder(IPropertySpecifier propertySpecifier, string commandDescription,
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
