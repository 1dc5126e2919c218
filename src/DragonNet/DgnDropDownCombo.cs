using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DragonNet
{
	/// <summary>
	/// A drop-down list in a cell. The cell shows the value's text with a drop-down arrow; in edit
	/// mode the input window's combo box (CreateElement for kDgnComboBase) lists the value pairs.
	/// Choosing a pair sets the row's value through SetObjectValue with the pair's data; text typed
	/// into the box that matches no pair goes through SetStringValue.
	/// </summary>
	internal sealed class DgnDropDownCombo : DragonEditor
	{
		internal struct TId
		{
			public ElementId id;

			public TId(ElementId _id)
			{
				id = _id;
			}
		}

		internal static TId m_TId = new TId(ElementId.kDgnComboBase);

		private ComboBox mComboBox;
		private ValuePair[] mValuePairs;

		/// <summary>
		/// An element that MultiImageTextButton creates later, in its own cell area.
		/// </summary>
		public DgnDropDownCombo(TIWDropListArgs args) : base(new TIWEditorArgs(false, false), m_TId.id)
		{
			mValuePairs = args.pValuePairs ?? new ValuePair[0];
		}

		public DgnDropDownCombo(DgnUIParent p, TIWCreate create, TIWDropListArgs args) : this(args)
		{
			Create(p, create);
		}

		protected internal override void Create(DgnUIParent p, TIWCreate create)
		{
			InputWindow iw = p.GetInputWindow();
			mComboBox = (iw.CreateElement(mID) as ComboBox) ?? new ComboBox();
			base.Create(p, create);

			mComboBox.Visible = false;
			mComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (ValuePair pair in mValuePairs)
				mComboBox.Items.Add(pair);
			mComboBox.Enabled = !iw.ReadOnly;
			mComboBox.Parent = iw.GetParent().Control;
			mComboBox.Bounds = GetSingleLineEditRectangle(create.rcInput);
			mOldString = iw.GetProperty().GetStringValue(new TIWValueArgs(iw));
			DisplayText = mOldString;
		}

		public override void Dispose()
		{
			base.Dispose();
			mComboBox = null;
		}

		public override Control ActiveControl
		{
			get { return mComboBox; }
		}

		/// <summary>
		/// The chosen pair's data goes to the row; with no pair chosen the text does.
		/// </summary>
		public override bool UpdateValue(ElementId idSender)
		{
			ValuePair pair = mComboBox == null ? null : mComboBox.SelectedItem as ValuePair;
			if (pair == null || mWindow == null || mWindow.ReadOnly)
				return base.UpdateValue(idSender);
			if (!mWindow.GetProperty().SetObjectValue(new TIWValueArgs(mWindow), pair.Data))
				return false;
			mOldString = DisplayText;
			return true;
		}

		protected override Rectangle GetSingleLineEditRectangle(Rectangle rcWindow)
		{
			return Rectangle.Inflate(rcWindow, -1, 0);
		}

		protected override Size PreferredEditSize
		{
			get { return mComboBox.PreferredSize; }
		}

		protected override bool AllTextSelected
		{
			set
			{
			}
		}

		/// <summary>
		/// Setting the text selects the item whose text it is, or none: a pair, or an item of the input
		/// window's own combo (a TSComboBox gets no pairs; its items and value are its own).
		/// </summary>
		protected override string DisplayText
		{
			get { return mComboBox.SelectedItem is ValuePair ? ((ValuePair)mComboBox.SelectedItem).Name : mComboBox.Text; }
			set
			{
				mComboBox.SelectedIndex = mComboBox.FindStringExact(value);
			}
		}

		protected override void ShowScrollBars(bool vertical, bool horizontal)
		{
		}

		private static int GetButtonWidth(Rectangle rc)
		{
			return Math.Min(SystemInformation.VerticalScrollBarWidth, rc.Width);
		}

		/// <summary>
		/// Draws the value's text and a drop-down arrow at the right of the cell.
		/// </summary>
		public static void Render(TIWDrawState drawState, ElementId id, DgnUIElem pThis)
		{
			Rectangle cell = drawState.rc;
			Rectangle button = new Rectangle(cell.Right - GetButtonWidth(cell), cell.Top, GetButtonWidth(cell), cell.Height);
			drawState.rc = new Rectangle(cell.Left, cell.Top, cell.Width - button.Width, cell.Height);
			DgnText.Render(drawState, id, pThis);
			drawState.rc = cell;
			bool enabled = drawState.bCellEnabled && !drawState.bCtlIsReadOnly;
			if (ComboBoxRenderer.IsSupported)
				ComboBoxRenderer.DrawDropDownButton(drawState.pdc, button, enabled ? ComboBoxState.Normal : ComboBoxState.Disabled);
			else
				ControlPaint.DrawComboButton(drawState.pdc, button, enabled ? ButtonState.Normal : ButtonState.Inactive);
		}

		public static void TitleTip(TIWTitleTip tt, ElementId id, DgnUIElem pThis)
		{
			DgnText.TitleTip(tt, id, pThis);
		}

		public static void IdealWidth(ref TIWIdealWidth iw, ElementId id)
		{
			DgnText.IdealWidth(ref iw, id);
			iw.width += SystemInformation.VerticalScrollBarWidth;
		}

		internal static void ElementInformation(ref ElementInfoArgs args, ElementId id)
		{
			args.ctlId = id;
		}

		internal static void MouseChange(MouseChangeArgs args, DgnUIElem item)
		{
			// A combo has no pressed state to follow.
		}
	}
}
