// Stand-in for the engine's UI controls library (can't be had here): the buttons, borders and
// combo-box items of the expression edit control (see Interop.UI.Ax/AxExpressionEdit.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.Interop.UI
{
	public class ExpressionEditButton
	{
		internal readonly Button mButton = new Button { Dock = DockStyle.Right, Width = 18, Cursor = Cursors.Default, TabStop = false };
		internal event EventHandler Clicked;
		object mIcon;
		ExpressionEditButtonStyles mStyle;

		internal ExpressionEditButton(int kind)
		{
			Kind = kind;
			mStyle = (ExpressionEditButtonStyles)(kind < 1000 ? kind : 0);
			mButton.Text = kind == 1 ? "f(x)" : kind == 2 ? "=" : "...";
			mButton.Click += (s, e) => DoClick();
		}

		public int Kind { get; private set; }
		public ExpressionEditButtonStyles Style
		{
			get { return mStyle; }
			set { mStyle = value; ShowIcon(); }
		}
		public bool Enabled { get { return mButton.Enabled; } set { mButton.Enabled = value; } }
		public bool Visible { get { return mButton.Visible; } set { mButton.Visible = value; } }
		public int hWnd { get { return mButton.IsHandleCreated ? mButton.Handle.ToInt32() : 0; } }

		// Any image object; shown when Style is 4.
		public object Icon
		{
			get { return mIcon; }
			set { mIcon = value; ShowIcon(); }
		}

		void ShowIcon()
		{
			Image image = mIcon as Image ?? (mIcon as Icon)?.ToBitmap();
			if ((int)mStyle == 4 && image != null)
			{
				mButton.Image = image;
				mButton.Text = "";
			}
		}

		public void DoClick()
		{
			if (Enabled && Clicked != null)
				Clicked(this, EventArgs.Empty);
		}
	}

	public class ExpressionEditButtons : IEnumerable
	{
		readonly List<ExpressionEditButton> mList = new List<ExpressionEditButton>();
		readonly Control mOwner;
		readonly Action<ExpressionEditButton> mClicked;

		internal ExpressionEditButtons(Control owner, Action<ExpressionEditButton> clicked)
		{
			mOwner = owner;
			mClicked = clicked;
		}

		public int Count { get { return mList.Count; } }

		// Inserts a button of the given kind (below 1000 also its style) at index; -1 appends.
		public ExpressionEditButton Insert(int index, int kind)
		{
			ExpressionEditButton button = new ExpressionEditButton(kind);
			button.Clicked += (s, e) => mClicked(button);
			if (index < 0 || index > mList.Count)
				index = mList.Count;
			mList.Insert(index, button);
			mOwner.Controls.Add(button.mButton);
			return button;
		}

		// Gives null when no button matches.
		public ExpressionEditButton GetItem(int indexOrKind, SpecifyExpressionEditButton specify = SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex)
		{
			switch (specify)
			{
				case SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByKind:
					return mList.Find(b => b.Kind == indexOrKind);
				case SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByStyle:
					return mList.Find(b => (int)b.Style == indexOrKind);
				default:
					return indexOrKind >= 0 && indexOrKind < mList.Count ? mList[indexOrKind] : null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return mList.GetEnumerator();
		}
	}

	public class ExpressionEditBorders
	{
		readonly Ax.AxExpressionEdit mOwner;
		EdgeStyles mEdgeStyle;

		internal ExpressionEditBorders(Ax.AxExpressionEdit owner)
		{
			mOwner = owner;
		}

		public bool FrameVisible
		{
			get { return mOwner.Border != BorderStyle.None; }
			set { mOwner.Border = !value ? BorderStyle.None : mEdgeStyle == EdgeStyles.EE_HALF_SUNKEN_EDGE_STYLE ? BorderStyle.Fixed3D : BorderStyle.FixedSingle; }
		}

		public EdgeStyles FrameEdgeStyle
		{
			get { return mEdgeStyle; }
			set
			{
				mEdgeStyle = value;
				FrameVisible = FrameVisible;
			}
		}

		// A Win32 COLORREF.
		public uint FrameEdgeUIStyleColor { get; set; }

		public int BorderWidth
		{
			get { return mOwner.Border == BorderStyle.None ? 0 : mOwner.Border == BorderStyle.Fixed3D ? 2 : 1; }
		}
	}

	// The value/display pairs the combo-box styles offer in their drop-down list.
	public class ExpressionEditComboBoxItems
	{
		internal readonly List<KeyValuePair<string, string>> mItems = new List<KeyValuePair<string, string>>();

		public void Clear()
		{
			mItems.Clear();
		}

		// index -1 appends; an empty display text shows the value.
		public void Insert(int index, string value, string displayText, object image = null)
		{
			if (index < 0 || index > mItems.Count)
				index = mItems.Count;
			mItems.Insert(index, new KeyValuePair<string, string>(value, string.IsNullOrEmpty(displayText) ? value : displayText));
		}
	}
}
