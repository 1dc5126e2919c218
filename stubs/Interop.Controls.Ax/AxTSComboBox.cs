// Stand-in for the engine's combo-box ActiveX control and its .NET wrapper (can't be had here):
// a plain WinForms ComboBox whose items are TSComboBoxItem objects, raising the control's
// Changed, KeyDownEvent, ContextMenuEvent and EditWindowMessage events as the user works it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.Controls.Ax
{
	public class AxTSComboBox : ComboBox, ISupportInitialize
	{
		const int WM_CONTEXTMENU = 0x7B;
		const int WM_KEYDOWN = 0x100;
		const int WM_KILLFOCUS = 0x8;
		readonly TSComboBoxItems mItems;
		bool mReadOnly;
		bool mRaising;
		bool mTyping;
		bool mInKeyDown;
		bool mInKeyEvents;
		bool mKeyPassedOn;
		bool mReopening;
		bool mFromWrapper;
		bool mKeyPicked;
		int mLastIndex = -1;
		string mLastText = "";
		string mDisplayString;

		public AxTSComboBox()
		{
			mItems = new TSComboBoxItems(base.Items);
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		// The designer's saved ActiveX state; nothing is read from it.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxHost.State OcxState { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		public event _TSComboBoxEvents_ChangedEventHandler Changed;
		public event _TSComboBoxEvents_KeyDownEventHandler KeyDownEvent;
		public event _TSComboBoxEvents_ContextMenuEventHandler ContextMenuEvent;
		public event _TSComboBoxEvents_EditWindowMessageEventHandler EditWindowMessage;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TSComboBoxItems Items { get { return mItems; } }

		public ComboBoxStyles Style
		{
			get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboBoxStyles.DropDownList : ComboBoxStyles.DropDown; }
			set { DropDownStyle = value == ComboBoxStyles.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
		}

		public new virtual bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		// A read-only box keeps its text and selection: user changes are reverted.
		public virtual bool ReadOnly
		{
			get { return mReadOnly; }
			set { mReadOnly = value; }
		}

		public bool CaseSensitive { get; set; }
		public bool ScaleWithDPI { get; set; }
		// Shown in the closed list-style box in place of the text while set (multiple or
		// unspecified values).
		public string DisplayString
		{
			get { return mDisplayString; }
			set { mDisplayString = value; Invalidate(); }
		}
		public Font DisplayStringFont { get; set; }
		public virtual Color UnspecifiedValueTextColor { get; set; }
		// A handle to an image list for the items' images; kept only.
		public object ImageListHandle { get; set; }
		Control mContainingControl;
		public Control ContainingControl { get { return mContainingControl ?? Parent; } set { mContainingControl = value; } }

		// The selected item's Value; setting it selects the first item with an equal Value.
		public new object SelectedValue
		{
			get { return SelectedIndex >= 0 ? mItems[SelectedIndex].Value : null; }
			set
			{
				for (int i = 0; i < mItems.Count; i++)
					if (Equals(mItems[i].Value, value))
					{
						SelectedIndex = i;
						return;
					}
			}
		}

		public int EditHwnd { get { return IsHandleCreated ? Handle.ToInt32() : 0; } }
		public int EditSelStart { get { return SelectionStart; } set { SelectionStart = value; } }

		// -1 selects to the end of the text.
		public int EditSelLength
		{
			get { return SelectionLength; }
			set { SelectionLength = value < 0 ? Math.Max(0, Text.Length - SelectionStart) : value; }
		}

		// Replaces each item's text, taken as a resource key of the category, by the engine's
		// string for it (the text stays when there is none).
		public void Localize(string category)
		{
			Engine engine = new Engine();
			foreach (TSComboBoxItem item in mItems)
			{
				object found;
				item.Text = engine.GetResourceString(category, item.Text, item.Text, out found);
			}
			RefreshItems();
		}

		// The box's own list keys (arrows, pages, Home, End; Return and Esc close an open list): Mono's ComboBox handles
		// them in a handler of its KeyDown event.
		static readonly MethodInfo listKeyDown = typeof(ComboBox).GetMethod("OnKeyDownCB", BindingFlags.NonPublic | BindingFlags.Instance);

		// An open list claims Return and Esc, as the control's does: they close it and don't reach the form's buttons.
		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return DroppedDown && (key == Keys.Return || key == Keys.Escape) || base.IsInputKey(keyData);
		}

		// A handler that passes the key on to the wrapper (base.OnKeyDown) gets no second pair of events. A key the
		// wrapper passed on (DefWndProc) raises the wrapper's KeyDown only when a handler passes it on.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (mInKeyEvents)
			{
				mKeyPassedOn = true;
				PassOn(e);
				return;
			}
			// An open list's Esc closes it taking nothing, as the control's does: the selection the keys moved goes back (Mono's
			// box leaves it, to be picked as the list closes), and the box's events (a wrapper's Esc undoes its edit) don't get it.
			if (DroppedDown && e.KeyCode == Keys.Escape)
			{
				mTyping = false;
				base.SelectedIndex = mLastIndex;
				if (mLastIndex < 0)
					base.Text = mLastText;
				listKeyDown?.Invoke(this, new object[] { this, e });
				return;
			}
			var args = new _TSComboBoxEvents_KeyDownEvent((int)e.KeyCode, (int)(e.Modifiers) >> 16);
			var msg = new _TSComboBoxEvents_EditWindowMessageEvent(0x100, (int)e.KeyCode);
			mInKeyEvents = true;
			mKeyPassedOn = false;
			try
			{
				KeyDownEvent?.Invoke(this, args);
				EditWindowMessage?.Invoke(this, msg);
			}
			finally
			{
				mInKeyEvents = false;
			}
			e.Handled |= msg.cancel;
			mTyping = !e.Handled;
			if (mFromWrapper && !mKeyPassedOn)
				listKeyDown?.Invoke(this, new object[] { this, e });
			else if (!mKeyPassedOn)
				PassOn(e);
		}

		// While the list is open its keys (arrows, pages, Return, Esc) are its own, as the control's are: they move its
		// highlight or close it, and don't reach the wrapper's KeyDown (a grid would move its row).
		void PassOn(KeyEventArgs e)
		{
			if (DroppedDown && IsInputKey(e.KeyData))
				listKeyDown?.Invoke(this, new object[] { this, e });
			else
				base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			var msg = new _TSComboBoxEvents_EditWindowMessageEvent(0x102, e.KeyChar);
			EditWindowMessage?.Invoke(this, msg);
			e.Handled |= msg.cancel || (mReadOnly && (e.KeyChar == '\b' || !char.IsControl(e.KeyChar)));
			// A character typed is typing too: Mono's box hands on the characters of its edit, not always its key downs.
			mTyping = !e.Handled;
			int index = SelectedIndex;
			base.OnKeyPress(e);
			// The list-style box selects the next item the character starts (Changed in code is skipped while typing).
			if (SelectedIndex != index)
				KeyPick();
		}

		// A click gives the box the focus, as the control's does: Mono's box is only made its form's active control, which takes
		// no focus while the form hasn't it (a form shown without activation, or left so by a closed dialog), and its keys went on.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		// The control raises DropDown before its list opens, so the items a handler adds show in it; Mono's box raises it
		// once its list is open (with no items, in place of opening it): the list opens again on the changed items.
		protected override void OnDropDown(EventArgs e)
		{
			int count = mItems.Count;
			base.OnDropDown(e);
			if (mItems.Count != count && !mReopening)
			{
				mReopening = true;
				DroppedDown = false;
				DroppedDown = true;
				mReopening = false;
			}
		}

		// An item a key selects is the user's pick. While the list is open the keys move its highlight: the pick is the
		// item highlighted as the list closes (Return, Tab, a click elsewhere). A read-only box takes none: it goes back at once.
		void KeyPick()
		{
			if (DroppedDown && !mReadOnly)
				mKeyPicked = true;
			else
				RaiseChanged(2);
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);
			if (mKeyPicked && SelectedIndex != mLastIndex)
				RaiseChanged(2);
			mKeyPicked = false;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Typing over a picked item's text leaves no item selected. With the list open, Mono's box selects the item the
			// text starts as the list closes (with no Changed): that is the pick.
			if (mTyping && (SelectedIndex == mLastIndex || SelectedIndex < 0))
			{
				mKeyPicked |= DroppedDown;
				RaiseChanged(1);
			}
		}

		// Text or SelectedIndex set in code raises Changed with no flags, as the control does (TSComboBox.SetText and
		// SetSelectedIndex guard against it); a Text that selects an item raises it once, as the selection.
		public override string Text
		{
			get { return base.Text; }
			set
			{
				string old = base.Text;
				int index = base.SelectedIndex;
				base.Text = value;
				if (old != base.Text && index == base.SelectedIndex)
					ChangedInCode();
			}
		}

		public override int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set
			{
				int old = base.SelectedIndex;
				base.SelectedIndex = value;
				if (old != base.SelectedIndex)
					ChangedInCode();
			}
		}

		// Not while a key is handled: the box's list keys (Home) select through SelectedIndex too, the user's pick.
		void ChangedInCode()
		{
			if (mRaising || mTyping || mInKeyDown)
				return;
			Changed?.Invoke(this, new _TSComboBoxEvents_ChangedEvent(0));
			Remember();
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			RaiseChanged(2);
		}

		// Draws each item indented, in its own colour, greyed when not selectable, under a line
		// when it has a separator above.
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			bool inEdit = (e.State & DrawItemState.ComboBoxEdit) != 0;
			if (inEdit && !string.IsNullOrEmpty(DisplayString))
			{
				e.DrawBackground();
				TextRenderer.DrawText(e.Graphics, DisplayString, DisplayStringFont ?? e.Font, e.Bounds,
					UnspecifiedValueTextColor.IsEmpty ? SystemColors.GrayText : UnspecifiedValueTextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
				return;
			}
			if (e.Index < 0 || e.Index >= mItems.Count)
				return;
			TSComboBoxItem item = mItems[e.Index];
			bool selectable = item.IsSelectable;
			e.DrawBackground();
			Color color = !selectable ? SystemColors.GrayText : (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText
				: item.ForeColor != 0 ? ColorTranslator.FromOle((int)item.ForeColor) : ForeColor;
			Rectangle bounds = e.Bounds;
			if (!inEdit)
				bounds.X += item.IndentationLevel * 8;
			string text = inEdit && !string.IsNullOrEmpty(item.DisplayString) ? item.DisplayString : item.Text;
			TextRenderer.DrawText(e.Graphics, text, e.Font, bounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
			if (item.HasSeparatorAbove && !inEdit)
				e.Graphics.DrawLine(SystemPens.GrayText, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
		}

		// The edit window (the DropDown style's) tells of getting and losing the focus (WM_SETFOCUS, WM_KILLFOCUS) as EditWindowMessage.
		protected override void OnGotFocus(EventArgs e)
		{
			Remember();
			base.OnGotFocus(e);
			if (Style == ComboBoxStyles.DropDown)
				EditWindowMessage?.Invoke(this, new _TSComboBoxEvents_EditWindowMessageEvent(0x7, 0));
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (Style == ComboBoxStyles.DropDown)
				EditWindowMessage?.Invoke(this, new _TSComboBoxEvents_EditWindowMessageEvent(0x8, 0));
			base.OnLostFocus(e);
		}

		// changeFlags: 1 the user typed, 2 the user picked an item. A handler or ReadOnly may revert.
		void RaiseChanged(int changeFlags)
		{
			if (mRaising)
				return;
			if (SelectedIndex >= 0 && !mItems[SelectedIndex].IsSelectable)
			{
				base.SelectedIndex = mLastIndex;
				return;
			}
			mRaising = true;
			try
			{
				var e = new _TSComboBoxEvents_ChangedEvent(changeFlags);
				e.revertChange = mReadOnly;
				if (!mReadOnly)
					Changed?.Invoke(this, e);
				if (e.revertChange)
				{
					SelectedIndex = mLastIndex;
					if (mLastIndex < 0)
						Text = mLastText;
				}
				Remember();
			}
			finally
			{
				mRaising = false;
				mTyping = false;
			}
		}

		void Remember()
		{
			mLastIndex = SelectedIndex;
			mLastText = Text;
		}

		// The control's own window procedure: a key down, at its window or passed on by its wrapper after preprocessing
		// (DefWndProc, in place of WndProc), reaches the box's key handling (KeyDownEvent, EditWindowMessage) and its
		// edit window once; passed on, it skips the wrapper's own window procedure and so its KeyDown.
		protected override void DefWndProc(ref Message m)
		{
			if (m.Msg == WM_KEYDOWN && !mInKeyDown)
				HandleKeyDown(ref m, true);
			else
				base.DefWndProc(ref m);
		}

		void HandleKeyDown(ref Message m, bool fromWrapper)
		{
			mInKeyDown = true;
			mFromWrapper = fromWrapper;
			int index = SelectedIndex;
			try
			{
				base.WndProc(ref m);
			}
			finally
			{
				mInKeyDown = false;
				mFromWrapper = false;
			}
			// The box's list keys (arrows, pages, Home, End) move the selection with no Changed: one no handler took picks.
			if (mTyping && SelectedIndex != index)
				KeyPick();
		}

		protected override void WndProc(ref Message m)
		{
			// The box keeps the focus while its list is open, as on Windows. Under X the list is a window of its own: a window
			// manager that gives the focus by the pointer takes it from the form as the pointer moves onto the list (Mono tells
			// of it with no window getting the focus, wParam 0), and the loss would close the list before the pick.
			if (m.Msg == WM_KILLFOCUS && m.WParam == IntPtr.Zero && DroppedDown)
				return;
			if (m.Msg == WM_KEYDOWN && !mInKeyDown)
			{
				HandleKeyDown(ref m, false);
				return;
			}
			if (m.Msg == WM_CONTEXTMENU)
			{
				long lp = m.LParam.ToInt64();
				int x = lp == -1 ? -1 : (short)(lp & 0xFFFF), y = lp == -1 ? -1 : (short)((lp >> 16) & 0xFFFF);
				var e = new _TSComboBoxEvents_ContextMenuEvent(x, y);
				ContextMenuEvent?.Invoke(this, e);
				if (e.cancel)
					return;
			}
			base.WndProc(ref m);
		}
	}

	// The items of an AxTSComboBox, each a TSComboBoxItem shown by its Text.
	public class TSComboBoxItems : IEnumerable
	{
		readonly ComboBox.ObjectCollection mList;

		internal TSComboBoxItems(ComboBox.ObjectCollection list)
		{
			mList = list;
		}

		public int Count { get { return mList.Count; } }
		public TSComboBoxItem this[int index] { get { return (TSComboBoxItem)mList[index]; } }

		public void Clear()
		{
			mList.Clear();
		}

		// index -1 appends.
		public void InsertItem(int index, TSComboBoxItem item)
		{
			if (index < 0 || index > mList.Count)
				mList.Add(item);
			else
				mList.Insert(index, item);
		}

		public TSComboBoxItem Insert(int index, string text, int imageIndex = -1, object value = null)
		{
			TSComboBoxItem item = new TSComboBoxItemClass { Text = text, ImageIndex = imageIndex, Value = value };
			InsertItem(index, item);
			return item;
		}

		public void Remove(int index)
		{
			mList.RemoveAt(index);
		}

		public IEnumerator GetEnumerator()
		{
			return mList.GetEnumerator();
		}
	}
}
