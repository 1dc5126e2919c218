using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Specifies the methods and properties that a control must implement to be
	/// able to be bound to a property.
	/// </summary>
	public interface IPropertyBindable
	{
		/// <summary>
		/// Interface that allows control state to be set based on a property.
		/// </summary>
		IControlPropertyInterface ControlPropertyInterface { get; }

		/// <summary>
		/// Returns True if the control is currently bound to a property.
		/// </summary>
		bool IsBoundToProperty { get; }

		/// <summary>
		/// If True, the control checks the current property value against
		/// the default value and uses the code to highlight the control if
		/// the values do not match.
		/// </summary>
		bool HighlightNonDefaultValues { get; set; }

		/// <summary>
		/// If True, the 'Reset to Default' context menu item should be enabled.
		/// </summary>
		bool CanResetToDefault { get; }

		/// <summary>
		/// Called to cause this control to reset itself to its default state.
		/// </summary>
		bool ResetToDefault();

		/// <summary>
		/// Called to cause this control to refresh its display state.
		/// </summary>
		void RefreshControlValue();

		/// <summary>
		/// Called to refresh the appearance of the control if its SkinSettings
		/// have changed.
		/// </summary>
		void RefreshControlAppearance();

		/// <summary>
		/// If the control is part of an object panel, this property allows the
		/// object panel to set the property to be bound to the control.
		/// </summary>
		IPropertySpecifier PropertySpecifier { get; set; }

		/// <summary>
		/// Sets the property source to be used by the control.
		/// </summary>
		IPropertySource PropertySource { set; }
	}
}
