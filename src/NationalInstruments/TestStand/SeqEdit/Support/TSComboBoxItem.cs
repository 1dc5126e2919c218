using System.Drawing;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// An item of a TestStand combo box: its text, its value and an optional image.
	/// </summary>
	public class TSComboBoxItem : Interop.Controls.TSComboBoxItemClass
	{
		public TSComboBoxItem(string text) : this(text, text)
		{
		}

		public TSComboBoxItem(string text, object value) : this(text, value, -1)
		{
		}

		public TSComboBoxItem(string text, object value, int imageIndex)
		{
			Text = text;
			Value = value;
			ImageIndex = imageIndex;
		}

		public TSComboBoxItem(IEnumerationItem item) : this(item.DisplayText, item.EnumValue)
		{
		}
	}

	/// <summary>
	/// The item that shows a property value the combo box does not list; it draws in the invalid-value colour.
	/// </summary>
	public class TSComboBoxInvalidItem : TSComboBoxItem
	{
		public TSComboBoxInvalidItem(string text) : base(text)
		{
			IsInvalid = true;
		}

		public TSComboBoxInvalidItem(object value, string text, Color color) : base(text, value)
		{
			IsInvalid = true;
			ForeColor = (uint)ColorTranslator.ToOle(color);
		}
	}

	/// <summary>
	/// A group heading in a combo box list; it can't be selected.
	/// </summary>
	public class TSComboBoxLabel : TSComboBoxItem
	{
		public TSComboBoxLabel(string text) : base(text, null)
		{
			IsSelectable = false;
		}
	}
}
