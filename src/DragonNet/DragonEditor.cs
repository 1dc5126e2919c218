using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Win32Interop;
using DragonNet.Utils;

namespace DragonNet
{
	/// <summary>
	/// Provides base support to edit information in a cell
	/// </summary>
	public abstract class DragonEditor : DgnUIElem
	{
		// =========================================================================
		// Don't allow a derived class to accidently mix these
		/// <summary>Normal edit control</summary>
		public const uint CreateConst_kNothing = 0;															
		/// <summary>Multiple lines, has a popup</summary>
		public const uint CreateConst_kMultiline = 1 << 0;													
		/// <summary>Must click twice to enter the edit control</summary>
		public const uint CreateConst_kSecondClickEdit = 1 << 1;											

		/// <summary>Width of border</summary>
		public const short   BorderWidth			= 1;
		/// <summary>Height of border</summary>
		public const short   BorderHeight			= 1;
		/// <summary>
		/// mPopup, mMultiline and mSecondClickEdit are copied once from the editor args in the
		/// constructor and never change afterwards.
		/// </summary>
		protected bool       mPopup;
		protected bool       mClearOnEditStart;
		protected bool       mReadOnlyEditor;																		
		protected bool       mMultiline;																	
		protected bool       mSecondClickEdit;																
		protected string     mOldString;																	
		protected InputWindow mWindow;
        private bool         mSeenLBtnDown;																	/**< The mouse down was
																												 *    over the visible
																												 *    editor */
		private AutoBool mUpdatingValue; /**< Updating value, so avoid SetValue in OnKillFocus */
		private DoubleClickTimer mClickTimer;

		/// <summary>
		/// Returns the one-line edit rectangle. AdjustSizeForMultiline falls back to it when the
		/// control reports one line or fewer.
		/// </summary>
		protected abstract Rectangle GetSingleLineEditRectangle(Rectangle rcWindow);
		protected abstract Size PreferredEditSize
		{
			get;
		}
		protected abstract bool AllTextSelected
		{
			set;
		}
		protected abstract string DisplayText
		{
			get;
			set;
		}
		protected abstract void ShowScrollBars(bool vertical, bool horizontal);

		/// <summary>
		/// Writes id back into args, so the caller's args carry this element's id after
		/// construction.
		/// </summary>
		protected DragonEditor(TIWEditorArgs args, ElementId id) : base(id)
		{
			args.id = id;
			mUpdatingValue = AutoBool.Empty;
			mSeenLBtnDown = false;
			mSecondClickEdit = args.bSecondClickEdit;
			mMultiline = args.bMultiline;
			mPopup = args.bPopup;
			mClearOnEditStart = args.bClearOnEditStart;
			mReadOnlyEditor = args.bReadOnly;
			mClickTimer = new DoubleClickTimer();
			// The click timer lets a second single click, arriving after the double-click
			// interval, enter edit mode when second-click editing is on.
			mClickTimer.Tick += new EventHandler(OnClickTimerTick);
		}

		internal protected override void Create(DgnUIParent p, TIWCreate create)
		{
			base.Create(p, create);
			mWindow = p.GetInputWindow();
			// Handlers go on ActiveControl, so it must exist by the time base.Create returns.
			ActiveControl.KeyDown += new KeyEventHandler(OnKeyDown);
			ActiveControl.KeyPress += new KeyPressEventHandler(OnKeyPress);
			ActiveControl.KeyUp += new KeyEventHandler(OnKeyUp);
			ActiveControl.GotFocus += new EventHandler(OnGotFocus);
			ActiveControl.LostFocus += new EventHandler(OnLostFocus);
			ActiveControl.MouseDown += new MouseEventHandler(OnMouseDown);
			ActiveControl.TextChanged += new EventHandler(OnTextChanged);
		}

		public override void Destroy()
		{
            mClickTimer.Enabled = false;
			// Detaching from the parent before base.Destroy keeps the hidden edit control out of
			// the parent's control list.
			ActiveControl.Parent = null;
			base.Destroy();
		}

		public override void Dispose()
		{
			Control c = ActiveControl;
			// Guards against disposing twice when the control is already gone or being torn down.
			if (c is null == false && c.IsDisposed == false && c.Disposing == false)
			{
				c.Dispose();
			}
            mClickTimer.Dispose();
		}

		public override void Move(int xChange, int yChange)
		{
			base.Move(xChange, yChange);
			ActiveControl.Location = new Point(ActiveControl.Left + xChange, ActiveControl.Top + yChange);
		}

		public override bool UpdateValue(ElementId idSender)
		{
			// mUpdatingValue stops re-entry: OnLostFocus checks it, so a focus change during
			// SetStringValue cannot start a nested edit-mode change.
			if (mUpdatingValue.Value == false && ActiveControl is null == false)
			{
				using (mUpdatingValue = AutoBool.AutoValue(true))
				{
					if (mWindow is null)
						return true;
					if (mWindow.ReadOnly == false)
					{
						// mOldString moves to the new text only after the property accepts it. A
						// rejected value keeps the old baseline so Revert still restores it.
						if (mWindow.GetProperty().SetStringValue(new TIWValueArgs(mWindow), DisplayText))
						{
							mOldString = DisplayText;
						}
						else
							return false;					// We failed setting the value, so don't continue
					}
				}
			}
			return true;
		}

		internal override void OnEditModeChanging(EditModeChangeArgs args, ref bool bSucceeded)
		{
			if (ActiveControl is null == false)
			{
				IContainerControl parent = ActiveControl.GetContainerControl();
				switch (args.NewEditMode)
				{
				default:
					break;
				case EditMode.True:
					// Entering edit mode settles any pending click, so the timer and the
					// button-down flag are cleared to stop a later tick or mouse-up from acting
					// again.
					mClickTimer.Enabled = false;		// If we go in edit mode, the click stuff
					mSeenLBtnDown = false;				// is resolved so don't interfere
					// Reloads the text from the property on every entry, so the editor never shows
					// text left over from an earlier session.
					mOldString = mWindow.GetProperty().GetStringValue(new TIWValueArgs(mWindow));
					DisplayText = mClearOnEditStart ? string.Empty : mOldString;
					mWindow.EnsureVisible();
					if (mMultiline)
					{
						AdjustSizeForMultiline();
					}
					// Selects all text before the control becomes visible and takes focus.
					AllTextSelected = true;
					ActiveControl.Visible = true;
					ActiveControl.Focus();
					// Focus() can fail when the form is not active. Setting the container's
					// ActiveControl still makes it the focus target.
					if (parent is null == false && ActiveControl.Focused == false)
					{
						parent.ActiveControl = ActiveControl;
					}
					break;
				case EditMode.False:
					// Asynchronous update. A failure while the control still has focus leaves edit
					// mode on, so the user can fix the value.
					bSucceeded = RequestUpdateValue(false);
					if (bSucceeded == false)
					{
						if (ActiveControl.Focused)	// Don't disable editing, until this is resolved
							return;
						// Without focus the user cannot correct the value, so the exit is forced
						// to succeed, or the window would stay in edit mode with no way out.
						bSucceeded = true;			// prevent deadlock
					}
					ActiveControl.Visible = false;
					// Clears the container's active control only if it is still this editor, so
					// focus that has moved elsewhere is left alone.
					if (parent is null == false && Object.ReferenceEquals(parent.ActiveControl, ActiveControl))
					{
						parent.ActiveControl = null;
					}
					mWindow.Redraw(false);
					break;
				case EditMode.Revert:
					// Revert puts back the text captured on entry (or after the last successful
					// commit) and writes nothing to the property.
					DisplayText = mOldString;
					ActiveControl.Visible = false;
					if (parent is null == false && Object.ReferenceEquals(parent.ActiveControl, ActiveControl))
					{
						parent.ActiveControl = null;
					}
					mWindow.Redraw(false);
					break;
				}
			}
		}

		protected virtual bool RequestUpdateValue(bool bSynchronous)
		{
			// With no property, or one the controls write directly, there is nothing to commit
			// here and the call reports success.
			if (mWindow is null == false && mWindow.GetProperty() is null == false && mWindow.GetProperty().ControlsSetPropertiesDirectly == false)
			{
				// Get out of this call stack quickly
				string s = DisplayText;
				// Unchanged text skips the update, so leaving edit mode without typing never calls
				// SetStringValue.
				if (mOldString != s)
				{
					if (bSynchronous)
					{
						return mWindow.UpdateValue(mID);
					}
					else
					{
						return mWindow.DelayedUpdateValue(mID);
					}
				}
			}
			return true;
		}

		protected void MouseActivate(MouseEventArgs args)
		{
			if (mWindow is null)
				return;
			// Only a successful switch into edit mode replays the click, so the caret lands where
			// the user clicked instead of keeping the full selection.
			if (mWindow.SetEditMode(EditMode.True) == false)
				return;
			AllTextSelected = false;
			Win32.SendButtonClick(ActiveControl, args, true);
		}

		protected void StartEditing()
		{
            if (mWindow is null)
                return;
			mWindow.SetEditMode(EditMode.True);
		}

		protected virtual void AdjustSizeForMultiline()
		{
			if (mWindow is null)
				return;
			Rectangle rcCell;                       // The window rectangle
			rcCell = Rectangle.Inflate(DrawRect, -BorderWidth, -BorderHeight);
			Rectangle rcParent = mWindow.GetParent().DisplayArea;
			Control ctrl = ActiveControl;
			Rectangle rcEdit = rcCell;
			rcEdit.Size = PreferredEditSize;

			// EM_GETLINECOUNT needs the window handle. Reading Handle creates it if it does not
			// exist yet.
			IntPtr nLines = WindowsFunction.SendMessage(new HandleRef(ctrl, ctrl.Handle), (uint) WindowMessages.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
			if (nLines.ToInt32() <= 1)
			{
				// Work around for bug in TextBox/RichTextBox, bad lines don't display scroll bar
				rcCell = GetSingleLineEditRectangle(DrawRect); // restore to smallest rect
				rcEdit.Location = rcCell.Location;
				rcEdit.Height = rcCell.Height;
			}
			bool bHScroll = AdjustBoundsForHScrollBar(rcParent.Right, ref rcEdit);
			bool bVScroll = false;
			// Space left in the parent below one cell-height line. If it is negative, or too small
			// once a horizontal scroll bar is added, no scroll bar can fit.
			int enoughHeight = rcParent.Height - rcCell.Height; // never make the window smaller than one line
			if (enoughHeight < 0 ||
				(bHScroll && ((enoughHeight - SystemInformation.HorizontalScrollBarHeight) < 0)))
			{
				// No room for vert or horizontal scrollbars to ever appear
				bHScroll = false;
				bVScroll = nLines.ToInt32() > 1;
				// Keeps the one-line height and drops the preferred size, so the popup never grows
				// past the parent.
				rcEdit.Height = rcCell.Height;				// Don't use minimum adjusted size
			}
			else if (rcEdit.Bottom > rcParent.Bottom)
			{
				// Does not all fit on the screen, adjust so it does
				int newTop = rcParent.Bottom - rcEdit.Height;
				// Even after shifting up, the popup is taller than the parent, so it is clipped
				// and needs a vertical scroll bar.
				if (newTop < rcParent.Top)
				{
					bVScroll = true;
					if (bHScroll == false)
					{
						// Need to make room for vert scroll bar, which will make for larger height
						rcEdit.Width += SystemInformation.VerticalScrollBarWidth;
						// The added scroll-bar width can push the right edge past the parent, so
						// the horizontal check runs again.
						bHScroll = AdjustBoundsForHScrollBar(rcParent.Right, ref rcEdit);
					}
					Size size = TextRenderer.MeasureText(DisplayText, ctrl.Font,
						new Size(Int32.MaxValue, Int32.MaxValue),
						TextFormatFlags.NoPrefix);

					// Empty text measures 0 high. Using the cell height, at least 1, keeps
					// lineHeight from being 0 in the division and modulo below.
					if (size.Height < 1)
						size.Height = Math.Max(rcCell.Height, 1);
					int lineHeight = size.Height / nLines.ToInt32();
					int extraHeight = rcEdit.Height - size.Height;
					// Trims the height to whole lines plus the border and scroll-bar extra.
					// Example: parent 100, lineHeight 15, extra 6 gives 100%15-6 = 4, so the
					// height is 96 (6 lines plus 6).
					int lowest = rcParent.Height % lineHeight - extraHeight;
					while (lowest < 0)
						lowest += lineHeight;
					rcEdit.Height = rcParent.Height - lowest;
					// If the horizontal bar would leave less than one line visible, it is dropped.
					if ((rcEdit.Height - SystemInformation.HorizontalScrollBarHeight) < lineHeight)
						bHScroll = false;
					newTop = Math.Min(rcParent.Bottom - rcEdit.Height, rcEdit.Top);
				}
				rcEdit.Y = newTop;
			}
			ShowScrollBars(bVScroll, bHScroll);
			// The popup is never narrower than the cell's inside width.
			rcEdit.Width = Math.Max(rcEdit.Width, DrawRect.Width - BorderWidth * 2);
			ctrl.Bounds = rcEdit;		// Reduces painting from two separate actions
		}

		internal override void ProcessKeyDown(ref KeyEventArgs keyArgs)
		{
			// Unmodified keys, and Shift with a non-clipboard key, start editing. Ctrl or Alt
			// combinations, and Shift clipboard keys, go to the grid.
			if (Control.ModifierKeys == Keys.None || 
				(Control.ModifierKeys == Keys.Shift && UserInterface.IsClipboardKey(keyArgs.KeyCode) == false))
			{
				// Suppresses the keystroke if edit mode cannot be entered, so a rejected key never
				// reaches the control.
				keyArgs.SuppressKeyPress = (mWindow.SetEditMode(EditMode.True) == false);
				if (mWindow.GetEditMode() != EditMode.False)
				{
					// Re-posts the key to the control so the character that started editing is
					// typed into it.
					Win32.PostKeyDown(ActiveControl, keyArgs);
					keyArgs.Handled = true;
				}
			}
		}

		internal override bool ProcessMouseDown(PanelMouseEventArgs mouseArgs)
		{
			if (mouseArgs.EventInformation.Button == MouseButtons.Left && mouseArgs.EventInformation.Clicks == 1)
			{
				// Don't start editing (and allow double-click to go to next row) if parent didn't have focus to start
				if (mouseArgs.ParentHadFocus == true || mSecondClickEdit == false)
				{
					mSeenLBtnDown = true;
				}
			}
			else
			{
				mSeenLBtnDown = false;
			}
			mClickTimer.Enabled = false;			// If the click gets to the control, then
													// timer is no longer needed
			return mSeenLBtnDown;
		}

		internal override bool ProcessMouseUp(PanelMouseEventArgs mouseArgs)
		{
			bool bProcessed = false;
			if (mSeenLBtnDown && mouseArgs.EventInformation.Button == MouseButtons.Left)
			{
				if (mSecondClickEdit == false)
				{
					// We don't check SelectionChanged, because two cells can't be selected
					// Avoid editable combos & browse from working on double-click alone
					bProcessed = true;													// Don't reselect the cell
					// The restarted timer lets OnMouseDown turn a quick second click on the
					// now-visible control into a double-click.
					mClickTimer.RestartTimer();
					MouseActivate(mouseArgs.EventInformation);
				}
				else if (mWindow.SelectionChanged == false)
				{
					// The first click on an already selected cell arms the timer. OnClickTimerTick
					// enters edit mode when it fires.
					mClickTimer.RestartTimer();
				}
			}
			mSeenLBtnDown = false;			// Forget about original LButtonDown
			return bProcessed;
		}

		public virtual void OnKeyDown(Object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Prior:
			case Keys.Next:
			case Keys.Up:
			case Keys.Down:
				// In single-line mode, navigation keys go to the grid to move rows. Multiline
				// controls keep them for caret movement.
				if (mMultiline == false)
				{
					mWindow.GetParent().WindowKeyDown(e);
					e.Handled = true;
				}
				break;
			case Keys.Return:
				// Multiline allows only Ctrl+Enter or Shift+Enter to insert a newline. Any other
				// Return goes to the grid.
				if (mMultiline == false || 
					(e.Modifiers != Keys.Control && e.Modifiers != Keys.Shift))
				{
					mWindow.GetParent().WindowKeyDown(e);
					e.Handled = true;
				}
				break;
			case Keys.Escape:
				// Don't allow it to be prevented on a multiline control 
				// by a listbox popup present
				mWindow.GetParent().WindowKeyDown(e);
				e.Handled = true;
				break;
			default:
				e.Handled = false;
				break;
			}
		}

		public virtual void OnKeyPress(Object sender, KeyPressEventArgs e)
		{
			if ((char) e.KeyChar == '\r' || (char) e.KeyChar == 27)
			{
				// Doing this eats the extra clicks on Parent
				e.Handled = true;
			}
		}

		public void OnKeyUp(Object sender, KeyEventArgs e)
		{
			// Key-up is marked handled only while the editor is visible, so the grid still sees it
			// when the editor is hidden.
			e.Handled = ActiveControl.Visible;
		}

		private void OnGotFocus(Object sender, EventArgs e)
		{
			if (mWindow is null == false)
				mWindow.SetEditMode(EditMode.True);
		}

		private void OnLostFocus(Object sender, EventArgs e)
		{
			if (mUpdatingValue.Value == false && 
				ActiveControl is null == false &&
				ActiveControl .Disposing == false &&
				ActiveControl .IsDisposed == false &&
				ActiveControl.Visible == true &&
				mWindow is null == false)
			{
				// If leaving edit mode is refused, for example because the value was rejected,
				// focus is pulled back so the user must fix it first.
				if (mWindow.SetEditMode(EditMode.False) == false && ActiveControl != null)
                {
					ActiveControl.Focus();				// Don't allow the focus to leave
                }
			}
		}

		protected void OnMouseDown(Object sender, MouseEventArgs e)
		{
			// A mouse-down the panel did not see while the click timer runs means the second click
			// landed on the visible control. It is sent on as a double-click.
			if (mSeenLBtnDown == false && mClickTimer.Enabled == true)
			{
				// A second user input event came from a control without any focus, so cancel
				mClickTimer.Enabled = false;
				if (e.Clicks == 1 && e.Button == MouseButtons.Left)
				{
					WindowsFunction.PostMessage(new HandleRef(ActiveControl, ActiveControl.Handle), (uint) WindowMessages.WM_LBUTTONDBLCLK,
						new IntPtr((uint) Win32.GetMouseDownKeyStateMask(e.Button)),
						new IntPtr(WindowsFunction.MakeLong(e.X,e.Y)));
				}
			}
		}

		protected void OnTextChanged(Object sender, EventArgs e)
		{
			if (mMultiline)
			{	// Exactly as spec'd, all it does is redraw the multiline popup
				AdjustSizeForMultiline();
			}
		}

		protected virtual int TotalBorderWidth
		{
			get
			{
				// Used to shrink the popup to the parent's right edge. Derived editors override it
				// with their real border width.
				return 2;						// Derived class knows better
			}
		}

		private bool AdjustBoundsForHScrollBar(int parentRight, ref Rectangle bounds)
		{
			if (bounds.Right > parentRight)
			{
				bounds.Width = (parentRight - bounds.Left) - TotalBorderWidth;
				// A width-limited popup gets a horizontal scroll bar, so its height grows by the
				// bar height.
				bounds.Height += SystemInformation.HorizontalScrollBarHeight;
				return true;
			}
			return false;
		}

		private void OnClickTimerTick(object sender, EventArgs e)
		{
			// Enters edit mode only if the control is still alive and its column still has focus.
			// Focus moving away within the interval cancels the second-click edit.
			if (mWindow != null && 
				ActiveControl != null && 
				ActiveControl.Disposing == false && 
				ActiveControl.IsDisposed == false &&
				mWindow.ColumnHasFocus &&
				mSecondClickEdit)
			{
				mWindow.SetEditMode(EditMode.True);
			}
		}

		[System.Diagnostics.Conditional("DEBUG_FOCUS")]
		public void FocusInfo(bool bFocused, bool bParentFocused)
		{
		}
	}
}
