/*
 * Connects a TSRadioButton to the ControlPropertyBinder base by forwarding appearance refresh,
 * value refresh and reset-to-default requests to the button's Internal_ methods.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal class RadioButtonPropertyBinder : ControlPropertyBinder
	{
		private TSRadioButton mRadioButton;

		public RadioButtonPropertyBinder(TSRadioButton radioButton)
			: base(radioButton)
		{
			mRadioButton = radioButton;
		}

		protected override void RefreshControlAppearanceFromProperty()
		{
			mRadioButton.Internal_RefreshControlAppearance();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mRadioButton.Internal_RefreshControlValueFromProperty();
		}

		protected override void ResetControlValueToDefault()
		{
			// TSRadioButton's reset target has an empty body, so this call leaves the button
			// unchanged.
			mRadioButton.Internal_ResetControlValueToDefault();
		}
	}
}
