// Stand-in for the engine's controls library (can't be had here): the combo-box item, its
// interfaces and the combo-box styles.
namespace NationalInstruments.TestStand.Interop.Controls
{
	public enum ComboBoxStyles
	{
		tsCBS_DropDown = 0, DropDown = 0, DropDownList = 1,
	}

	public interface ITSComboBoxItem
	{
		string Text { get; set; }
		object Value { get; set; }
		object ItemData { get; set; }
		bool IsSelectable { get; set; }
		bool IsInvalid { get; set; }
		bool HasSeparatorAbove { get; set; }
		int IndentationLevel { get; set; }
		// An OLE colour; 0 draws in the box's own colour.
		uint ForeColor { get; set; }
		int ImageIndex { get; set; }
		// Shown in the closed box in place of Text while the item is selected.
		string DisplayString { get; set; }
	}

	public interface TSComboBoxItem : ITSComboBoxItem
	{
	}

	public class TSComboBoxItemClass : TSComboBoxItem
	{
		public TSComboBoxItemClass()
		{
			IsSelectable = true;
			ImageIndex = -1;
		}

		public virtual string Text { get; set; }
		public virtual object Value { get; set; }
		public virtual object ItemData { get; set; }
		public virtual bool IsSelectable { get; set; }
		public virtual bool IsInvalid { get; set; }
		public virtual bool HasSeparatorAbove { get; set; }
		public virtual int IndentationLevel { get; set; }
		public virtual uint ForeColor { get; set; }
		public virtual int ImageIndex { get; set; }
		public virtual string DisplayString { get; set; }

		public override string ToString()
		{
			return Text ?? "";
		}
	}
}
