// Stand-in for the commercial suite's editors (DevExpress.XtraEditors, .Controls, .Repository; can't be had here):
// a drop-down button, a separator line, the grid's cell editor settings and the editor validation arguments.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors
{
	public enum DropDownArrowStyle { Default, SplitButton, Show, Hide }
	public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom }

	public class ShowDropDownControlEventArgs : EventArgs { }

	public class ButtonImageOptions
	{
		public Image Image { get; set; }
		public ImageAlignToText ImageToTextAlignment { get; set; }
		public int ImageToTextIndent { get; set; }
	}

	/// <summary>
	/// A button that opens its popup menu: with the split arrow, only the arrow part opens it and the rest clicks;
	/// otherwise the whole button opens it.
	/// </summary>
	public class DropDownButton : Button
	{
		const int ArrowWidth = 16;
		readonly ToolTip mToolTip = new ToolTip();
		string mToolTipText;

		/// <summary>
		/// Stored only: OnPaint here never reads Appearance, PaintStyle or ShowFocusRectangle,
		/// whereas DevExpress uses them for the button's colours, light paint style and focus
		/// frame.
		/// </summary>
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public ButtonImageOptions ImageOptions { get; } = new ButtonImageOptions();
		public DropDownArrowStyle DropDownArrowStyle { get; set; }
		public PopupMenu DropDownControl { get; set; }
		public DevExpress.XtraEditors.Controls.PaintStyles PaintStyle { get; set; }
		public DefaultBoolean ShowFocusRectangle { get; set; }
		public string ToolTip { get => mToolTipText; set { mToolTipText = value; mToolTip.SetToolTip(this, value); } }
		public event EventHandler<ShowDropDownControlEventArgs> ShowDropDownControl;

		bool IsSplit => DropDownArrowStyle == DropDownArrowStyle.SplitButton || DropDownArrowStyle == DropDownArrowStyle.Show;

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && DropDownControl != null && ClientRectangle.Contains(e.Location)
				&& (!IsSplit || e.X >= Width - ArrowWidth))
			{
				ShowDropDownControl?.Invoke(this, new ShowDropDownControlEventArgs());
				DropDownControl.ShowPopup(PointToScreen(new Point(0, Height)));
				Capture = false;
				return;
			}
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The image is always drawn at the left, vertically centred, plus a quarter of
			// ImageToTextIndent; ImageToTextAlignment is never read, unlike DevExpress, which
			// places the image against the text by it.
			if (ImageOptions.Image != null && Image == null)
				e.Graphics.DrawImage(ImageOptions.Image, 4 + ImageOptions.ImageToTextIndent / 4, (Height - ImageOptions.Image.Height) / 2);
			if (IsSplit)
			{
				int x = Width - ArrowWidth;
				e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 4);
				var center = new Point(x + ArrowWidth / 2, Height / 2);
				e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(center.X - 3, center.Y - 1), new Point(center.X + 4, center.Y - 1), new Point(center.X, center.Y + 3) });
			}
		}
	}

	/// <summary>A line across the middle of the control, horizontal or vertical.</summary>
	public class SeparatorControl : Control, ISupportInitialize
	{
		Color mLineColor = SystemColors.ControlDark;
		Orientation mOrientation = Orientation.Horizontal;
		int mThickness = 1;

		public SeparatorControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public Color LineColor { get => mLineColor; set { mLineColor = value; Invalidate(); } }
		public Orientation LineOrientation { get => mOrientation; set { mOrientation = value; Invalidate(); } }
		public int LineThickness { get => mThickness; set { mThickness = value; Invalidate(); } }

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
			using (var brush = new SolidBrush(LineColor))
				e.Graphics.FillRectangle(brush, LineOrientation == Orientation.Vertical
					? new Rectangle(r.X + (r.Width - LineThickness) / 2, r.Y, LineThickness, r.Height)
					: new Rectangle(r.X, r.Y + (r.Height - LineThickness) / 2, r.Width, LineThickness));
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>The text editor the grid opens over a text cell.</summary>
	public class TextEdit : TextBox
	{
		public string EditorTypeName => "TextEdit";
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple, Flat }
	public enum PaintStyles { Default, Light }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum ExceptionMode { DisplayError, NoAction }

	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		internal BaseContainerValidateEditorEventArgs(object value) { Value = value; }
		public object Value { get; set; }
		public bool Valid { get; set; } = true;
		public string ErrorText { get; set; }
	}

	public class InvalidValueExceptionEventArgs : EventArgs
	{
		internal InvalidValueExceptionEventArgs(string errorText) { ErrorText = errorText; }
		public string ErrorText { get; set; }
		public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>Settings of the editor a column uses for its cells.</summary>
	public abstract class RepositoryItem : Component
	{
		public event EventHandler EditValueChanged;
		public abstract string EditorTypeName { get; }
		internal void OnEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
		internal abstract DataGridViewColumn CreateColumn();
		internal virtual string GetDisplayText(object value) { return Convert.ToString(value); }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		public FormatInfo EditFormat { get; } = new FormatInfo();
		public bool ValidateOnEnterKey { get; set; }
		public override string EditorTypeName => "TextEdit";
		internal override DataGridViewColumn CreateColumn() { return new DataGridViewTextBoxColumn(); }
		internal override string GetDisplayText(object value) { return DisplayFormat.GetDisplayText(value); }
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
		/// <summary>
		/// Stored only: the grid builds a DataGridViewComboBoxColumn for this item, which accepts
		/// only listed items, whereas in DevExpress the Standard style lets the user type any text.
		/// </summary>
		public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle { get; set; }
		public override string EditorTypeName => "ComboBoxEdit";

		internal override DataGridViewColumn CreateColumn()
		{
			var column = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing, FlatStyle = FlatStyle.Flat };
			// Items are copied when the grid rebuilds its columns, so items added later show only
			// after the next rebuild; in DevExpress changes to Items need no such rebuild.
			foreach (object item in Items)
				column.Items.Add(item);
			return column;
		}
	}

	public class ComboBoxItemCollection : Collection<object>
	{
		public void AddRange(object[] items)
		{
			foreach (object item in items)
				Add(item);
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public override string EditorTypeName => "CheckEdit";
		internal override DataGridViewColumn CreateColumn() { return new DataGridViewCheckBoxColumn(); }
	}

	public class RepositoryItemCollection : Collection<RepositoryItem> { }
}
