using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Binds one TSComboBox to a property.
	/// </summary>
	internal class ComboBoxPropertyBinder : ControlPropertyBinder
	{
		//==============================================================================
        // Constructor
		//==============================================================================
		TSComboBox mComboBox;	

		/// <summary>
		/// Every refresh or reset the base binder requests is forwarded to the combo box.
		/// </summary>
		public ComboBoxPropertyBinder(TSComboBox comboBox) : base (comboBox)
		{
			mComboBox = comboBox;
		}

		
		//==============================================================================
        // Private Interface
		//==============================================================================
		protected override void RefreshControlAppearanceFromProperty()
		{
			// The combo box itself owns how its appearance, value and default are applied.
			mComboBox.Internal_RefreshControlAppearance();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mComboBox.Internal_RefreshControlValueFromProperty();
		
		}

		protected override void ResetControlValueToDefault()
		{
			mComboBox.Internal_ResetControlValueToDefault();
		}
	}
}
