/*
 * Connects a TSTextBox to the property-binding logic of ControlPropertyBinder. Each refresh or
 * reset the base class requests is forwarded to the matching Internal_ method on the same text
 * box.
 */
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for TextBoxPropertyBinder.
	/// </summary>
	internal class TextBoxPropertyBinder : ControlPropertyBinder
	{
		//==============================================================================
        // Constructor
		//==============================================================================
		TSTextBox mTextBox;	

		/// <summary>
		/// The text box is passed to the base binder and also kept in a typed field, so the
		/// overrides can call TSTextBox-specific methods.
		/// </summary>
		public TextBoxPropertyBinder(TSTextBox textBox) : base (textBox)
		{
			mTextBox = textBox;
		}

		
		//==============================================================================
        // Private Interface
		//==============================================================================
		protected override void RefreshControlAppearanceFromProperty()
		{
			// Redraws the text box's appearance from the bound property's state, rather than
			// changing its value.
			mTextBox.Internal_RefreshControlAppearance();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mTextBox.Internal_RefreshControlValueFromProperty();
		
		}

		/// <summary>
		/// Resets the text box's shown value to its default.
		/// </summary>
		protected override void ResetControlValueToDefault()
		{
			mTextBox.Internal_ResetControlValueToDefault();
		}
	}
}
