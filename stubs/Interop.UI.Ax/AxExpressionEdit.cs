// Stand-in for the engine's expression edit ActiveX control and its .NET wrapper (can't be had
// here): a plain WinForms TextBox that holds the expression, its context, style, buttons and
// drop-down items, and raises the control's events as the user types or clicks.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.UI.Ax
{
	public class AxExpressionEdit : TextBox, ISupportInitialize
	{
		const TSError SyntaxError = (TSError)(-17322);
		const int WM_KILLFOCUS = 0x8;
		Engine mEngine;
		EvaluationTypes mValidEvaluationTypes;
		PropertyObject[] mAdditionalConstants;
		PropertyObject mContext;
		ExpressionEditStyles mStyle;
		ExpressionEditButtons mButtons;
		ExpressionEditBorders mBorders;
		ErrorCheck mErrorCheck;
		BooleanOrPreference mWordWrap;
		DropDownList mDropDown;
		readonly Color mNormalColor;

		public AxExpressionEdit()
		{
			mNormalColor = ForeColor;
			mButtons = new ExpressionEditButtons(this, OnButtonClicked);
			mBorders = new ExpressionEditBorders(this);
			ComboBoxItems = new ExpressionEditComboBoxItems();
		}

		// Under Mono a text box whose border changes while its handle is made (in OnHandleCreated) stays registered
		// after Dispose, and its window's late messages reach whatever dialog the thread runs next: a border set then
		// waits until the handle is made.
		BorderStyle? mPendingBorder;
		bool mCreatingHandle;

		internal BorderStyle Border
		{
			get { return mPendingBorder ?? BorderStyle; }
			set
			{
				if (mCreatingHandle)
					mPendingBorder = value;
				else
					BorderStyle = value;
			}
		}

		protected override void CreateHandle()
		{
			mCreatingHandle = true;
			try
			{
				base.CreateHandle();
			}
			finally
			{
				mCreatingHandle = false;
			}
			if (mPendingBorder != null)
			{
				BorderStyle = mPendingBorder.Value;
				mPendingBorder = null;
			}
		}

		// The designer's saved ActiveX state; nothing is read from it.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxHost.State OcxState { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		public event EventHandler Change;
		public event _ExpressionEditEvents_CheckExpressionEventHandler CheckExpressionEvent;
		public event _ExpressionEditEvents_ButtonClickEventHandler ButtonClick;
		public event _ExpressionEditEvents_ContextChangedEventHandler ContextChanged;
		public event _ExpressionEditEvents_MouseDownEventHandler MouseDownEvent;
		public event _ExpressionEditEvents_BrowseExprDialogOpenedEventHandler BrowseExprDialogOpened;
		public event _ExpressionEditEvents_BrowseExprDialogClosedEventHandler BrowseExprDialogClosed;
		public event _ExpressionEditEvents_CreateContextMenuEventHandler CreateContextMenu;
		public event _ExpressionEditEvents_ContextMenuItemClickEventHandler ContextMenuItemClick;
		public event _ExpressionEditEvents_InsertComboBoxItemEventHandler InsertComboBoxItem;

		// The text as shown; the same as the expression (Text) here.
		public virtual string DisplayText
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		public PropertyObject Context
		{
			get { return mContext; }
			set
			{
				if (mContext == value)
					return;
				mContext = value;
				ContextChanged?.Invoke(this, new _ExpressionEditEvents_ContextChangedEvent(0));
				CheckText();
			}
		}

		public ExpressionEditStyles Style
		{
			get { return mStyle; }
			set { mStyle = value; }
		}

		public virtual ExpressionEditButtons Buttons { get { return mButtons; } }
		public ExpressionEditBorders Borders { get { return mBorders; } }
		public ExpressionEditComboBoxItems ComboBoxItems { get; private set; }

		public ErrorCheck ErrorCheck
		{
			get { return mErrorCheck; }
			set { mErrorCheck = value; CheckText(); }
		}

		// PropertyValueTypesFlags the value must have, when ErrorCheckConstants says so.
		public int RequiredTypes { get; set; }
		public bool AllowEmpty { get; set; }
		public TextTypes TextType { get; set; }
		public string NumericFormat { get; set; }
		public bool DisplayFormattedValue { get; set; }
		public BooleanOrPreference AutomaticallyPrefixVariables { get; set; }
		public BooleanOrPreference WantReturn { get; set; }
		public int BrowseExprDialogOptions { get; set; }
		public bool ScaleWithDPI { get; set; }

		public new BooleanOrPreference WordWrap
		{
			get { return mWordWrap; }
			set { mWordWrap = value; base.WordWrap = value != BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE; }
		}

		// The resource category the control's own strings come from; they are plain here.
		public void Localize(string category)
		{
		}

		public void SetValidEvaluationTypes(EvaluationTypes types)
		{
			mValidEvaluationTypes = types;
			CheckText();
		}

		public void SetAdditionalEvaluationConstants(PropertyObject[] constants)
		{
			mAdditionalConstants = constants;
		}

		public int hWnd { get { return Handle.ToInt32(); } }
		// The pop-up windows of the native control; a plain TextBox has none.
		public int DropDownListHwnd { get { return mDropDown != null && mDropDown.Visible ? mDropDown.Handle.ToInt32() : 0; } }
		public int FunctionTipHwnd { get { return 0; } }
		public int AutoCompletionHwnd { get { return 0; } }

		public int SelStart { get { return SelectionStart; } set { SelectionStart = value; } }
		public int SelLength { get { return SelectionLength; } set { SelectionLength = value; } }
		public string SelText { get { return SelectedText; } set { SelectedText = value; } }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Change?.Invoke(this, e);
			CheckText();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int btn = e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : 16;
			MouseDownEvent?.Invoke(this, new _ExpressionEditEvents_MouseDownEvent(btn, e.X, e.Y));
			// The combo-box styles' drop-down button is at the right end, where a grid cell draws its arrow.
			if (mStyle != ExpressionEditStyles.EditStyle_TextBox && e.Button == MouseButtons.Left && e.X >= Width - SystemInformation.VerticalScrollBarWidth)
				ShowDropDown();
		}

		// Alt+Down or F4 opens the drop-down list of the combo-box styles.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && mStyle != ExpressionEditStyles.EditStyle_TextBox
				&& (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)))
			{
				ShowDropDown();
				e.Handled = true;
			}
		}

		void ShowDropDown()
		{
			if (mDropDown == null)
				mDropDown = new DropDownList();
			mDropDown.Items.Clear();
			foreach (var item in ComboBoxItems.mItems)
			{
				string value = item.Key;
				mDropDown.Items.Add(item.Value, null, (s, e) =>
				{
					InsertComboBoxItem?.Invoke(this, new _ExpressionEditEvents_InsertComboBoxItemEvent());
					// The pick goes into the edit as the user's text (Change), not through a wrapper's Text, which takes it as set in code.
					if (!ReadOnly)
						base.Text = value;
				});
			}
			if (mDropDown.Items.Count > 0)
				mDropDown.Show(this, new Point(0, Height));
		}

		// The box keeps the focus while its list is open, as on Windows: under X the list is a window of its own, and a window
		// manager that gives the focus by the pointer takes it from the form as the pointer moves onto the list (wParam 0).
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_KILLFOCUS && m.WParam == IntPtr.Zero && DropDownListHwnd != 0)
				return;
			base.WndProc(ref m);
		}

		// The list takes keys as a combo box's does: a typed letter or digit highlights the next item that starts with it, Tab
		// takes the highlighted item as Return does (Mono's menu knows only the arrows, Return and Esc; it hands a key it
		// doesn't know on as a mnemonic).
		class DropDownList : ContextMenuStrip
		{
			protected override bool ProcessMnemonic(char charCode)
			{
				int count = Items.Count, current = -1;
				for (int i = 0; i < count; i++)
					if (Items[i].Selected)
						current = i;
				for (int i = 1; i <= count; i++)
				{
					ToolStripItem item = Items[(current + i) % count];
					if (item.Text.StartsWith(charCode.ToString(), StringComparison.CurrentCultureIgnoreCase))
					{
						item.Select();
						return true;
					}
				}
				return base.ProcessMnemonic(charCode);
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				return base.ProcessDialogKey(keyData == Keys.Tab ? Keys.Enter : keyData);
			}
		}

		// Style 1 browses: the engine's expression browser opens with the dialog options a
		// BrowseExprDialogOpened handler leaves, and its choice replaces the text (not when read
		// only). Style 2 checks the text again. Every click raises ButtonClick.
		void OnButtonClicked(ExpressionEditButton button)
		{
			if ((int)button.Style == 1)
			{
				var opened = new _ExpressionEditEvents_BrowseExprDialogOpenedEvent(BrowseExprDialogOptions);
				BrowseExprDialogOpened?.Invoke(this, opened);
				string expression;
				int start, end;
				bool ok = GetEngine().DisplayBrowseExprDialogEx("Expression Browser", mContext, Text, SelStart, SelStart + SelLength, "",
					opened.dlgOptions, out expression, out start, out end);
				BrowseExprDialogClosed?.Invoke(this, new _ExpressionEditEvents_BrowseExprDialogClosedEvent());
				if (ok && !ReadOnly && (opened.dlgOptions & (int)BrowseExprDlgOptionBits.BROWSE_EXPR_READONLY) == 0)
				{
					Text = expression;
					Select(Math.Min(start, Text.Length), Math.Max(0, Math.Min(end, Text.Length) - start));
				}
			}
			else if ((int)button.Style == 2)
				CheckText();
			ButtonClick?.Invoke(this, new _ExpressionEditEvents_ButtonClickEvent(button));
		}

		// The engine is one per process: each new Engine shares its state.
		public Engine Engine
		{
			get { return GetEngine(); }
			set { mEngine = value; }
		}

		Engine GetEngine()
		{
			return mEngine ?? (mEngine = new Engine());
		}

		// Evaluates the text in the context; an empty text has no value (null).
		public PropertyObject Evaluate(int options)
		{
			if (Text.Trim().Length == 0)
				return null;
			Expression expression = GetEngine().NewExpression();
			expression.Text = Text;
			return expression.Evaluate(mContext, (OptionsValue)options);
		}

		// Checks the text in the context: its syntax, then (for the syntax-and-type check) the
		// types it evaluates to. Handlers of CheckExpressionEvent see the result and may change
		// it; an error shows the text in red.
		void CheckText()
		{
			if (mErrorCheck == ErrorCheck.ErrorCheck_None || DesignMode)
			{
				ForeColor = mNormalColor;
				return;
			}
			var e = new _ExpressionEditEvents_CheckExpressionEvent(0, "", 0, 0);
			if (Text.Trim().Length == 0)
			{
				if (!AllowEmpty && ((int)mErrorCheck & (int)ErrorCheckConstants.ErrorCheck_ExpectValueForRequiredType) != 0)
					e = new _ExpressionEditEvents_CheckExpressionEvent(TSError.kTSErr_Eng_EMPTY_EXPRESSION, "An expression is required.", 0, 0);
			}
			else if (!GetEngine().CheckExpression(mContext, Text, 0, out e.errorDescription, out e.errorStartPosition, out e.errorEndPosition))
				e.errorCode = SyntaxError;
			else if (((int)mErrorCheck & 0xFF) >= (int)ErrorCheck.eSyntaxAndTypeErrorCheck && mValidEvaluationTypes != null)
			{
				Expression expression = GetEngine().NewExpression();
				expression.Text = Text;
				e.errorCode = expression.ValidateEvaluationType(mValidEvaluationTypes, mAdditionalConstants, mContext, 0,
					out e.errorDescription, out e.errorStartPosition, out e.errorEndPosition);
			}
			CheckExpressionEvent?.Invoke(this, e);
			ForeColor = e.errorCode == 0 ? mNormalColor : Color.Red;
		}
	}
}
