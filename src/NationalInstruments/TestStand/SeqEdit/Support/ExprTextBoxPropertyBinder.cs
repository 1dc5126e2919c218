/*
 * Connects a TSExprTextBox to the ControlPropertyBinder base by forwarding each appearance
 * refresh, value refresh and reset-to-default request to the matching Internal_ method on the text
 * box.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal class ExprTextBoxPropertyBinder : ControlPropertyBinder
	{
		private TSExprTextBox mExprTextBox;

		/// <summary>
		/// The same text box goes to the base and is kept here for the three forwarding overrides.
		/// </summary>
		public ExprTextBoxPropertyBinder(TSExprTextBox exprTextBox)
			: base(exprTextBox) =>
			mExprTextBox = exprTextBox;

		protected override void RefreshControlAppearanceFromProperty() =>
			mExprTextBox.Internal_RefreshControlAppearance();

		protected override void RefreshControlValueFromProperty() =>
			mExprTextBox.Internal_RefreshControlValueFromProperty();

		protected override void ResetControlValueToDefault() =>
			mExprTextBox.Internal_ResetControlValueToDefault();
	}
}
