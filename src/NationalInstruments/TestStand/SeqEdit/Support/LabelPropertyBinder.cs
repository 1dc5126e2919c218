namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal class LabelPropertyBinder : ControlPropertyBinder
	{
		private TSLabel mLabel;

		public LabelPropertyBinder(TSLabel label)
			: base(label)
		{
			// Binder for TSLabel that forwards appearance and value refreshes to the label;
			// resetting does nothing.
			mLabel = label;

			// Labels do not support highlight-style non-default support because the text may differ from the the property value,
			// and therefore the IPropertyInterface.IsDefaultValue property would be incorrect.
			HighlightNonDefaultValues = false;
		}

		protected override void RefreshControlAppearanceFromProperty()
		{
			mLabel.RefreshControlAppearanceCore();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mLabel.RefreshControlValueFromProperty();
		}

		protected override void ResetControlValueToDefault()
		{
		}
	}
}
