using System.Windows.Forms;
using System.Drawing.Design;
using Infragistics.Win;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Compares enumerated property values with combo box items; an invalid enum value matches no item.
	/// </summary>
	public class EnumComboBoxValueConverter : TSComboBox.ComboBoxValueConverter
	{
		public override bool ComparePropertyValueToComboBoxItem(object propertyValue, Interop.Controls.TSComboBoxItem item, bool caseSensitive)
		{
			// An invalid enum value matches no item, so the combo shows no selection rather than a
			// wrong one; a non-property value throws.
			return (propertyValue as PropertyObject).EnumIsValid() && base.ComparePropertyValueToComboBoxItem(propertyValue, item, caseSensitive);
		}
	}
}
