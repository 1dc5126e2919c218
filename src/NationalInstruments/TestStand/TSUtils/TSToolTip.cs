using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Win32Interop;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// A ToolTip that is easier to handle.  It fits the text in the available width using word wrap.
	/// </summary>
	public class TSToolTip : System.ComponentModel.Component
	{
		// Attributes.
		public int HorizOffset;
		public int VertOffset;
		private const int MINIMUM_TOOLTIP_WIDTH = 100;
		private string mToolTipText = "";
		Control mOwner;
		List<LabelValuePair> mToolTipValues = null;
		Rectangle mToolTipRectangle = new Rectangle(0, 0, 0, 0);
		bool mVisible = false;
		public const int MAX_TOTAL_SIZE = 4096;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Callback function to query the tool tip ( string ) that to display at a specific location
		/// </summary>
		public delegate bool QueryHasToolTipDelegate(
			Point location,
			out Rectangle areaToFit,
			out string tipText,
			out TSToolTipFlags toolTipFlags);

		/// <summary>
		/// Callback function to query the tool tip ( label value pair ) that to display at a specific location
		/// </summary>
		public delegate bool QueryHasToolTipDelegate2(
			Point location,
			out Rectangle areaToFit,
			out List<LabelValuePair> tipTextValues,
			out TSToolTipFlags toolTipFlags);

		[Flags]
		public enum TSToolTipFlags : uint
		{
			None = 0,
			ForceShow = 1 << 0,
			ShowAtCursor = 1 << 1,
		}

		private QueryHasToolTipDelegate mQueryHasToolTip = null;
		private QueryHasToolTipDelegate2 mQueryHasToolTip2 = null;
		private Timer mToolTipRemovalTimer;
		TSToolTipCtrl mToolTipCtrl;

		public TSToolTip(Control owner, System.ComponentModel.IContainer cont, QueryHasToolTipDelegate queryHasToolTip)
		{
			Initialize(owner, cont, queryHasToolTip, null);
		}

		public TSToolTip(Control owner, System.ComponentModel.IContainer cont, QueryHasToolTipDelegate2 queryHasToolTip)
		{
			Initialize(owner, cont, null, queryHasToolTip);
		}

		private void Initialize(Control owner, System.ComponentModel.IContainer cont, QueryHasToolTipDelegate queryHasToolTip, QueryHasToolTipDelegate2 queryHasToolTip2)
		{
			cont.Add(this);

			mToolTipCtrl = new TSToolTipCtrl(owner, this);
			mOwner = owner;
			mQueryHasToolTip = queryHasToolTip;
			mQueryHasToolTip2 = queryHasToolTip2;
			this.mToolTipRemovalTimer = new System.Windows.Forms.Timer(cont);
			this.mToolTipRemovalTimer.Enabled = false;
			// The removal timer reuses MINIMUM_TOOLTIP_WIDTH (100) as its interval, so the cursor
			// is polled every 100 ms.
			this.mToolTipRemovalTimer.Interval = MINIMUM_TOOLTIP_WIDTH;
			this.mToolTipRemovalTimer.Tick += new System.EventHandler(this.mToolTipRemovalTimer_Tick);
			mOwner.MouseMove += new MouseEventHandler(mOwner_MouseMove);
			mOwner.MouseWheel += new MouseEventHandler(mOwner_MouseWheel);
			mOwner.KeyDown += new KeyEventHandler(mOwner_KeyDown);

		}

		public int HorizTextPadding
		{
			get { return mToolTipCtrl.HorizTextPadding; }
			set { mToolTipCtrl.HorizTextPadding = value; }
		}

		public int TopTextPadding
		{
			get { return mToolTipCtrl.TopTextPadding; }
			set { mToolTipCtrl.TopTextPadding = value; }
		}

		public int BottomTextPadding
		{
			get { return mToolTipCtrl.BottomTextPadding; }
			set { mToolTipCtrl.BottomTextPadding = value; }
		}

		/// <summary>
		/// This function is useful when you have a fixed vertical offset and you want to center the text
		/// within that presupposed height. So for example if you have a ToolTip that hugs a cell and has a vertical
		/// offset of 0, then showAtCursor should equal false.  If the ToolTip always appears in the center
		/// of a column with a height of 50, then if you call this function with oneLineCellHeight = 25 and showAtCursor
		/// set to false, the text will be centered in the 50 pixel tall area.
		/// </summary>
		public void SetVerticalPaddingBasedOnOneLineCellHeight(int oneLineCellHeight, bool favorTopForExtraPadding, bool willShowAtCursor)
		{
			Size oneLineTextExtent = this.mToolTipCtrl.GetTextExtent("XXxx", willShowAtCursor);

			// Splits the spare height evenly. Integer division can lose one pixel, and that pixel
			// goes to the top or bottom depending on favorTopForExtraPadding. Example: cell 25 and
			// text 16 gives 4 and 4, and the leftover 1 makes top 5 or bottom 5.
			this.TopTextPadding = (oneLineCellHeight - oneLineTextExtent.Height) / 2;
			this.BottomTextPadding = this.TopTextPadding;

			if (favorTopForExtraPadding)
				this.TopTextPadding += (oneLineCellHeight - (oneLineTextExtent.Height + this.TopTextPadding + this.BottomTextPadding));
			else
				this.BottomTextPadding += (oneLineCellHeight - (oneLineTextExtent.Height + this.TopTextPadding + this.BottomTextPadding));
		}

		private void mOwner_KeyDown(object sender, KeyEventArgs e)
		{
			this.Hide();
		}

		private void mOwner_MouseWheel(object sender, MouseEventArgs e)
		{
			this.Hide();
		}

		public bool Visible
		{
			get	{ return mVisible; }
		}

		public System.Drawing.Font Font
		{
			get { return mToolTipCtrl.Font; }
			set { mToolTipCtrl.Font = value; }
		}
		public class LabelValuePair
		{
			public LabelValuePair(string label, string value)
			{
				mLabel = label;
				mValue = value;
			}
			public string mLabel;
			public string mValue;
			public System.Drawing.Size mLabelSize;
			public System.Drawing.Size mValueSize;
		}

		private void mToolTipRemovalTimer_Tick(object sender, EventArgs e)
		{
			// Hides once the cursor leaves the reported area, even when the owner gets no further
			// MouseMove, for example after the cursor moves onto another window.
			System.Drawing.Point ptControl = mOwner.PointToClient(Cursor.Position);
			if (!mToolTipRectangle.Contains(ptControl))
				Hide();
		}

		public void Show()
		{
			if (!mVisible)
			{
				if (mToolTipValues == null)
				{
					if (mToolTipCtrl.ShowAtCursor)
					{
						System.Drawing.Point pos = mOwner.PointToClient(Cursor.Position);
						// Moves the tip below the cursor image: the distance from the hot spot to
						// the bottom of the cursor bitmap is added to Y.
						pos.Y += Cursor.Current.Size.Height - Cursor.Current.HotSpot.Y;
						mToolTipCtrl.Show(mToolTipText, null, mOwner, pos);
					}
					else
					{
						mToolTipCtrl.Show(mToolTipText, null, mOwner, new System.Drawing.Point(mToolTipRectangle.Location.X + HorizOffset, mToolTipRectangle.Location.Y + VertOffset));
					}
				}
				else
				{
					if (mToolTipValues.Count > 0)
					{
						if (mToolTipCtrl.ShowAtCursor)
						{
							System.Drawing.Point pos = mOwner.PointToClient(Cursor.Position);
							pos.Y += Cursor.Current.Size.Height - Cursor.Current.HotSpot.Y;
							mToolTipCtrl.Show(null, mToolTipValues, mOwner, pos);
						}
						else
						{
							mToolTipCtrl.Show(null, mToolTipValues, mOwner, new System.Drawing.Point(mToolTipRectangle.Location.X + HorizOffset, mToolTipRectangle.Location.Y + VertOffset));
						}
					}
				}
				mVisible = true;
				mToolTipRemovalTimer.Enabled = true;
			}
		}

		public void Hide()
		{
			if (mVisible)
			{
				mToolTipCtrl.Hide();
				mVisible = false;
				mToolTipRemovalTimer.Enabled = false;
				// Repaints the top-level form at once so the area that was under the hidden tip
				// window is redrawn before more input is handled.
				if(mOwner.TopLevelControl != null)
					mOwner.TopLevelControl.Update();
			}
		}

		private void mOwner_MouseMove(object sender, MouseEventArgs e)
		{
            // Don't let the ToolTip appear during a mouse drag until the mouse stops moving or
            // the mouse button goes up.
            if (WindowsFunction.IsAnyKeyDown())
            {
                Hide();
                return;
            }

			Rectangle areaToFit;
			string tipText;
			List<LabelValuePair> listTipTextValues;

			Point location = new Point(e.X, e.Y);
			TSToolTipFlags toolTipFlags;
			// The string callback is asked first; the label/value callback is only asked when the
			// first is absent or returns false. A null or empty list counts as no tip.
			if ((mQueryHasToolTip != null) &&
				mQueryHasToolTip(location, out areaToFit, out tipText, out toolTipFlags))
			{
				// Changing ShowAtCursor recreates the window handle so the drop-shadow class style
				// tracks the flag.
				this.mToolTipCtrl.ShowAtCursor = (toolTipFlags & TSToolTipFlags.ShowAtCursor) != 0;
				this.ShowToolTipIfNeeded(location, areaToFit, tipText, (toolTipFlags & TSToolTipFlags.ForceShow) != 0);
			}
			else if (
				(mQueryHasToolTip2 != null) &&
				mQueryHasToolTip2(location, out areaToFit, out listTipTextValues, out toolTipFlags)
				&& (listTipTextValues != null) && (listTipTextValues.Count > 0))
			{
				this.mToolTipCtrl.ShowAtCursor = (toolTipFlags & TSToolTipFlags.ShowAtCursor) != 0;
				this.ShowToolTipIfNeeded(location, areaToFit, listTipTextValues, (toolTipFlags & TSToolTipFlags.ForceShow) != 0);
			}
			else
			{
				// Should toggle off tool tip.
				Hide();
			}
		}
		#region Private Methods

		private void FitTextInWidth(int maxWidth, ref string text, ref System.Drawing.Size maxStringSize)
		{
			// Text over MAX_TOTAL_SIZE characters is cut to 4096 plus "...", which bounds the
			// measuring cost of the binary search below.
			if (text.Length > MAX_TOTAL_SIZE)
			{
				text = text.Remove(MAX_TOTAL_SIZE);
				text = text + "...";
			}

			// Split the text into lines
			string[] lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

			// Enforce minimum tool tip width.
			if (maxWidth < MINIMUM_TOOLTIP_WIDTH)
				maxWidth = MINIMUM_TOOLTIP_WIDTH;

			// Fit lines to tool tip width
			text = "";
			foreach (string _line in lines)
			{
				// Empty lines produce a line break, rather than being skipped, so double newlines produce a break and a blank line.
				string line = _line;
				if (line.Length > 0)
				{
					while (line.Length > 0)
					{
						// attempt to find the point in the string that still creates a ToolTip line
						// that is no wider than maxWidth.  We use a binary search: start at the full length of the string, then we repeatedly
						// reduce or increase the interval size by half until the search stops moving.
						int maxSubstrLength = line.Length;
						int loopMaxSubstrLength = maxSubstrLength;
						int charIndex;
						while (true)
						{
							int prevCharIndex = maxSubstrLength;
							// Binary search for the longest prefix whose rendered width fits
							// maxWidth. Too wide halves the length and remembers it as the upper
							// bound; fitting moves halfway toward that bound. It stops once the
							// length stops changing. Example: 40 chars too wide gives 20, fits
							// gives 30, too wide gives 15, and so on until the step is zero.
							if (this.mToolTipCtrl.GetTextExtent(line.Substring(0, maxSubstrLength), this.mToolTipCtrl.ShowAtCursor).Width > maxWidth)
							{
								loopMaxSubstrLength = maxSubstrLength;
								maxSubstrLength /= 2;
							}
							else
							{
								maxSubstrLength = maxSubstrLength + (loopMaxSubstrLength - maxSubstrLength) / 2;
							}

							// The loop ends only when neither branch moves the length. A single
							// character wider than maxWidth can drive the length to zero, which
							// would make the outer while loop spin without consuming the line.
							if (maxSubstrLength == prevCharIndex)
							{
								break;
							}
						}
						charIndex = maxSubstrLength;

						// Show reaches maximum width.  Find whitespace to break the ToolTip line and wrap text.
						if (charIndex < line.Length)
						{
							// Scanning back from the last fitting character keeps the whitespace
							// on the current line, so the next line starts with a word. With no
							// whitespace in the prefix, the line is broken mid-word at charIndex.
							int seperatorIndex = charIndex - 1; // minus one because we want a space to appear at the end of the text.
							while (seperatorIndex >= 0 && !char.IsWhiteSpace(line[seperatorIndex]))
								seperatorIndex -= 1;
							if (seperatorIndex >= 0)
								charIndex = seperatorIndex + 1;
						}

						string text2 = line.Substring(0, charIndex);
						text += text2;
						text += "\n";
						line = line.Remove(0, charIndex);

						System.Drawing.Size textExtent = this.mToolTipCtrl.GetTextExtent(text2, this.mToolTipCtrl.ShowAtCursor);

						if (maxStringSize.Width < textExtent.Width)
							maxStringSize = textExtent;
					}
				}
				else
				{
					// Show line break, but don't cause it to effect the max width.
					text += "\n";
				}
			}
			// Remove last extra white space at end
			if (text.Length > 0)
				text = text.Remove(text.Length - 1, 1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (mToolTipCtrl != null)
				{
					mToolTipCtrl.Dispose();
				}

				if (mToolTipRemovalTimer != null)
				{
					mToolTipRemovalTimer.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only checks that the calling thread has a focused window. No tip is shown while the
		/// application is in the background.
		/// </summary>
		private bool AncestorIsForegroundWindow()
		{
			IntPtr foregroundWindowFocus = WindowsFunction.GetFocus();
			return (foregroundWindowFocus != IntPtr.Zero);
		}

		private void ShowToolTipIfNeeded(Point mouseLoc, Rectangle areaToFit, string tipText, bool forceShow)
		{
			if (!AncestorIsForegroundWindow())
			{
				Hide();
				return;
			}

			// Maximum size of text bounding rect.
			System.Drawing.Size maxStringSize = new System.Drawing.Size(0, 0);

			// Limit tip text to the current screen width.
			int screenWidth = Screen.FromPoint(mOwner.PointToScreen(new Point(areaToFit.Location.X + this.HorizOffset, areaToFit.Location.Y + this.VertOffset))).Bounds.Size.Width;
			screenWidth -= HorizTextPadding * 2;

			this.FitTextInWidth(screenWidth, ref tipText, ref maxStringSize);

			bool stringChanged = this.mToolTipText != tipText;
			bool rectangleChanged = this.mToolTipRectangle != areaToFit;

			// Re-show only on a real change. This avoids flicker on every mouse move over the same
			// cell.
			if (!mVisible || rectangleChanged || stringChanged)
			{
				this.mToolTipText = tipText;
				this.mToolTipRectangle = areaToFit;

				// Left and right border areas, not text alignment.
				Size toolTipSize = this.mToolTipCtrl.GetTextExtent(tipText, this.mToolTipCtrl.ShowAtCursor) + new System.Drawing.Size(HorizTextPadding * 2, TopTextPadding + BottomTextPadding);
				
				bool tooltipNeedsWrapping =
					toolTipSize.Width > areaToFit.Width ||
					toolTipSize.Height > areaToFit.Height;

				// Only show ToolTip when mouse is over area and tooltip needs proper sizing.
				if ((this.mToolTipRectangle.Contains(mouseLoc) && tooltipNeedsWrapping) ||
					(forceShow && !string.IsNullOrEmpty(tipText)))
				{
					// Hide before Show because Show does nothing while mVisible is already true,
					// and a changed text or position must be laid out again.
					this.Hide();
					this.Show();
				}
				else
					this.Hide();
			}
		}

		/// <summary>
		/// Helper method to find if two LabelValuePair lists have same values in them.
		/// </summary>
		private bool ContainSameValues(List<LabelValuePair> values1, List<LabelValuePair> values2)
		{
			// A null list never equals anything, including another null.
			if (values1 == null || values2 == null)
				return false;

			int count1 = values1.Count;
			int count2 = values2.Count;

			if (count1 != count2)
				return false;

			for (int i = 0; i < count1; ++i)
			{
				if (values1[i].mLabel != values2[i].mLabel ||
					values1[i].mValue != values2[i].mValue)
					return false;
			}

			return true;
		}

		private void ShowToolTipIfNeeded(Point mouseLoc, Rectangle areaToFit, List<LabelValuePair> tipTextValues, bool forceShow)
		{
			if (!AncestorIsForegroundWindow())
			{
				Hide();
				return;
			}

			// Limit tip text to the current screen width.
			int screenWidth = Screen.FromPoint(mOwner.PointToScreen(new Point(areaToFit.Location.X + this.HorizOffset, areaToFit.Location.Y + this.VertOffset))).Bounds.Size.Width;
			screenWidth -= HorizTextPadding * 2;

			// The caller's LabelValuePair objects are rewritten in place with wrapped text.
			foreach (LabelValuePair labelValuePair in tipTextValues)
			{
				System.Drawing.Size maxLabelSize = new System.Drawing.Size(0, 0);

				// Both calls share maxLabelSize, so the value is wrapped to the width that remains
				// after the widest label line.
				this.FitTextInWidth(screenWidth, ref labelValuePair.mLabel, ref maxLabelSize);

				int remainingToolTipWidth = screenWidth - maxLabelSize.Width;
				this.FitTextInWidth(remainingToolTipWidth, ref labelValuePair.mValue, ref maxLabelSize);
			}

			// Compared by label and value text only. A null stored list counts as changed.
			bool stringChanged = !ContainSameValues(this.mToolTipValues, tipTextValues);

			bool rectangleChanged = this.mToolTipRectangle != areaToFit;

			if (!mVisible || rectangleChanged || stringChanged)
			{
				this.mToolTipValues = tipTextValues;
				this.mToolTipRectangle = areaToFit;

				// Left and right border areas, not text alignment.
				Size toolTipSize = mToolTipCtrl.GetTextExtent(tipTextValues) + new Size(HorizTextPadding * 2, TopTextPadding + BottomTextPadding);
				
				bool tooltipNeedsWrapping =
					toolTipSize.Width > areaToFit.Width ||
					toolTipSize.Height > areaToFit.Height;

				// Only show ToolTip when mouse is over area.
				if ((this.mToolTipRectangle.Contains(mouseLoc) && tooltipNeedsWrapping) ||
					(forceShow && tipTextValues.Count > 0))
				{
					this.Hide();
					this.Show();
				}
				else
					this.Hide();
			}
		}
		#endregion
		#region Private Window class
		/// <summary>
		/// Borderless, non-selectable tool window that draws the tip and never takes activation.
		/// </summary>
		private class TSToolTipCtrl : Form
		{
			private const int AdditionalHorizTextPaddingForUseRenderer = 3;
			private const int WS_EX_TOOLWINDOW = 0x00000080;
			string mTipText = "";
			List<LabelValuePair> mToolTipValues = null;
			public int HorizTextPadding = 2;
			public int TopTextPadding = 2;
			public int BottomTextPadding = 2;
			TextFormatFlags mTextFormatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;
			TextFormatFlags mTextFormatFlagsForUseRenderer = TextFormatFlags.NoPrefix;
			Control mOwner;
			static System.Windows.Forms.VisualStyles.VisualStyleRenderer sRenderer = null;
			TSToolTip mParentTSToolTip;
			bool mShowAtCursor;

			public TSToolTipCtrl(Control owner, TSToolTip parentTSToolTip)
			{
				this.mOwner = owner;
				this.mParentTSToolTip = parentTSToolTip;

				this.Font = mOwner.Font;
				this.ShowInTaskbar = false;
				this.FormBorderStyle = FormBorderStyle.None;
				this.StartPosition = FormStartPosition.Manual;

				SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.Selectable, false);
			}

			public bool ShowAtCursor
			{
				get { return this.mShowAtCursor; }
				set 
				{
					if (this.mShowAtCursor != value)
					{
						this.mShowAtCursor = value;
						if (this.IsHandleCreated)
							RecreateHandle();
					}
				}
			}

			public Size GetTextExtent(string tipText, bool useRendererIfAvailable)
			{
				// If this is a hovering tooltip and there is a visual style defined for tool tips, then get the tip area size
				// using the visual style renderer.  Otherwise, use the regular TextRenderer.
				System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = GetRenderer();
				if (renderer != null && useRendererIfAvailable)
				{
					using (Graphics g = this.CreateGraphics())
					{
						Size textSize = new Size(0, 0);
						if (!string.IsNullOrEmpty(tipText))
						{
							Rectangle bounds = renderer.GetTextExtent(g, tipText, this.mTextFormatFlagsForUseRenderer);
							textSize = bounds.Size;
						}
						// The renderer path adds fixed side margins so OnPaint can offset the text
						// by the same amount.
						textSize.Width += AdditionalHorizTextPaddingForUseRenderer * 2;
						return textSize;
					}
				}
				else
				{
					// With no wrap limit, only explicit newlines break lines, which matches the
					// wrapping done by FitTextInWidth.
					return System.Windows.Forms.TextRenderer.MeasureText(tipText, this.Font, new System.Drawing.Size(Int32.MaxValue, Int32.MaxValue), this.mTextFormatFlags);
				}
			}

			/// <summary>
			/// Measures each pair with a bold label and a regular value. It caches the sizes in the
			/// pairs for OnPaint, so this must run before painting.
			/// </summary>
			public Size GetTextExtent(List<LabelValuePair> toolTipValues)
			{
				Size textSize = new Size(0, 0);
				using (System.Drawing.Font boldFont = new System.Drawing.Font(this.Font, FontStyle.Bold))
				{
					foreach (LabelValuePair labelValuePair in toolTipValues)
					{
						Size labelSize = System.Windows.Forms.TextRenderer.MeasureText(labelValuePair.mLabel, boldFont, new System.Drawing.Size(Int32.MaxValue, Int32.MaxValue), this.mTextFormatFlags);
						Size valueSize = System.Windows.Forms.TextRenderer.MeasureText(labelValuePair.mValue, this.Font, new System.Drawing.Size(Int32.MaxValue, Int32.MaxValue), this.mTextFormatFlags);
						// Line width is label plus value, and line height is the taller of the
						// two. Total height sums the lines.
						Size lineSize = new Size(labelSize.Width + valueSize.Width, labelSize.Height < valueSize.Height ? valueSize.Height : labelSize.Height);
						textSize = new Size(textSize.Width < lineSize.Width ? lineSize.Width : textSize.Width, textSize.Height + lineSize.Height);

						labelValuePair.mLabelSize = labelSize;
						labelValuePair.mValueSize = valueSize;
					}
				}
				textSize.Width += AdditionalHorizTextPaddingForUseRenderer * 2;
				return textSize;
			}

			public void Show(string tipText, List<LabelValuePair> toolTipValues, Control owner, System.Drawing.Point location)
			{
				this.mTipText = tipText;
				this.mToolTipValues = toolTipValues;
				if (!string.IsNullOrEmpty(tipText))
					this.Size = GetTextExtent(tipText, this.ShowAtCursor);
				else
					this.Size = GetTextExtent(this.mToolTipValues);

				this.Size = new Size(this.Size.Width + HorizTextPadding * 2, this.Size.Height + TopTextPadding + BottomTextPadding);

				this.Location = owner.PointToScreen(location);
				
				Rectangle screenbounds = Screen.FromPoint(this.Location).WorkingArea;
				// Keeps the window on the working area. A tip wider or taller than the area is
				// pinned to the left or top edge.
				if (this.Location.X < screenbounds.Left || this.Size.Width > screenbounds.Width)
				{
					this.Location = new Point(screenbounds.Left, this.Location.Y);
				}
				else if (this.Location.X + this.Size.Width > screenbounds.Right)
				{
					this.Location = new Point(screenbounds.Right - this.Size.Width, this.Location.Y);
				}
				if (this.Location.Y < screenbounds.Top || this.Size.Height > screenbounds.Height)
				{
					this.Location = new Point(this.Location.X, screenbounds.Top);
				}
				else if (this.Location.Y + this.Size.Height > screenbounds.Bottom)
				{
					this.Location = new Point(this.Location.X, screenbounds.Bottom - this.Size.Height);
				}
				// Differences over Form.Show()
				// - Doesn't steel focus, so you can keep editing in place without it stopping
				// - Immediately appears instead of waiting for windows message loop
				WindowsFunction.SetWindowPos(
					new HandleRef(this, this.Handle),
					new HandleRef(),
					0, 0, 0, 0,
					(uint)(
						WindowsFunction.SWP_NOACTIVATE |
						WindowsFunction.SWP_NOMOVE |
						WindowsFunction.SWP_NOSIZE |
						WindowsFunction.SWP_SHOWWINDOW));
			}

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams createParams = base.CreateParams;
					// Tool window style keeps the tip out of the taskbar and the Alt+Tab list.
					createParams.ExStyle |= WS_EX_TOOLWINDOW;
					if (this.ShowAtCursor && SystemInformation.IsDropShadowEnabled)
						createParams.ClassStyle |= WindowsFunction.CS_DROPSHADOW;

					return createParams;
				}
			}

			protected override void WndProc(ref Message m)
			{
				bool callBase = true;

				switch (m.Msg)
				{
					// Clicking the tip must not activate it, so focus stays with the editor.
					case WindowsFunction.WM_MOUSEACTIVATE:
						m.Result = new IntPtr(WindowsFunction.MA_NOACTIVATE);
						callBase = false;
						break;

					case WindowsFunction.WM_LBUTTONDOWN:    // Forward client area mouse button messages to owner control.
					case WindowsFunction.WM_LBUTTONUP:
					case WindowsFunction.WM_LBUTTONDBLCLK:
					case WindowsFunction.WM_RBUTTONDOWN:
					case WindowsFunction.WM_RBUTTONUP:
					case WindowsFunction.WM_RBUTTONDBLCLK:
					case WindowsFunction.WM_MBUTTONDOWN:
					case WindowsFunction.WM_MBUTTONUP:
					case WindowsFunction.WM_MBUTTONDBLCLK:
						int x = m.LParam.ToInt32() & 0xFFFF;
						int y = (m.LParam.ToInt32() >> 16) & 0xFFFF;
						System.Drawing.Point ownerClientPoint = this.mOwner.PointToClient(this.PointToScreen(new Point(x, y)));

						// Repacks the point in the owner's client coordinates in the same low/high
						// word layout.
						int ownerClientX = ownerClientPoint.X & 0xFFFF;
						int ownerClientY = (ownerClientPoint.Y << 16) & unchecked((int)0xFFFF0000);
						int lparam = (ownerClientX | ownerClientY);

						// Hide the tool tip window while it's parent is tracking the mouse.
						// Otherwise, the OS won't know which window is tracking the mouse.
						Win32Interop.WindowsFunction.SetWindowPos(
							new HandleRef(this, this.Handle),
							new HandleRef(),
							0, 0, 0, 0,
							(uint)(
								WindowsFunction.SWP_NOACTIVATE |
								WindowsFunction.SWP_NOMOVE |
								WindowsFunction.SWP_NOSIZE |
								WindowsFunction.SWP_HIDEWINDOW));

						WindowsFunction.SendMessage(new HandleRef(this.mOwner, this.mOwner.Handle), m.Msg, m.WParam, new IntPtr(lparam));
						// Then show the tool tip window after the parent has updated the mouse state.
						if (this.mParentTSToolTip.Visible)
						{
							Win32Interop.WindowsFunction.SetWindowPos(
								new HandleRef(this, this.Handle),
								new HandleRef(),
								0, 0, 0, 0,
								(uint)(
									WindowsFunction.SWP_NOACTIVATE |
									WindowsFunction.SWP_NOMOVE |
									WindowsFunction.SWP_NOSIZE |
									WindowsFunction.SWP_SHOWWINDOW));
						}

						callBase = false;
						break;
				}

				if (callBase)
					base.WndProc(ref m);
			}

			private static System.Windows.Forms.VisualStyles.VisualStyleRenderer GetRenderer()
			{
				// The renderer is built once and reused. Null means no visual style for tooltips,
				// so callers fall back to TextRenderer.
				if (System.Windows.Forms.Application.RenderWithVisualStyles && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolTip.Standard.Normal))
				{
					if (sRenderer == null)
						sRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolTip.Standard.Normal);

					return sRenderer;
				}
				else
					return null;
			}


			protected override void OnPaint(PaintEventArgs e)
			{
				System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = GetRenderer();

				if (renderer != null)
				{
					// Use visual style tool tip
					this.Region = MiscUtil.Fixed_GetBackgroundRegion(renderer, System.Windows.Forms.VisualStyles.VisualStyleElement.ToolTip.Standard.Normal, e.Graphics, this.ClientRectangle);
					renderer.DrawBackground(e.Graphics, this.ClientRectangle);
				}
				else
				{
					// Draw old style tool tip
					e.Graphics.FillRectangle(SystemBrushes.Info, this.ClientRectangle);
					e.Graphics.DrawRectangle(SystemPens.InfoText, this.ClientRectangle.Location.X, this.ClientRectangle.Location.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
				}

				if (this.mToolTipValues != null)
				{
					using (System.Drawing.Font boldFont = new System.Drawing.Font(this.Font, FontStyle.Bold))
					{
						int currentHeight = TopTextPadding;
						foreach (LabelValuePair labelValuePair in this.mToolTipValues)
						{
							// Label data
							System.Windows.Forms.TextRenderer.DrawText(
								e.Graphics,
								labelValuePair.mLabel,
								boldFont,
								new Rectangle(
								HorizTextPadding,
								currentHeight,
								this.ClientRectangle.Width, this.ClientRectangle.Height),
								SystemColors.InfoText,
								this.mTextFormatFlags);
							// Associated value
							System.Windows.Forms.TextRenderer.DrawText(
								e.Graphics,
								labelValuePair.mValue,
								this.Font,
								new Rectangle(
								HorizTextPadding + labelValuePair.mLabelSize.Width,
								currentHeight,
								this.ClientRectangle.Width, this.ClientRectangle.Height),
								SystemColors.InfoText,
								this.mTextFormatFlags);
							// Rows advance by the taller of label and value, using the sizes
							// cached by GetTextExtent.
							currentHeight += labelValuePair.mLabelSize.Height < labelValuePair.mValueSize.Height ?
								labelValuePair.mValueSize.Height : labelValuePair.mLabelSize.Height;
						}
					}
				}
				else
				{
					// The themed text path is used only for cursor tips, matching how
					// GetTextExtent measured them.
					if (renderer != null && this.ShowAtCursor)
					{
						Rectangle textRect = this.ClientRectangle;
						textRect.Offset(this.HorizTextPadding + TSToolTipCtrl.AdditionalHorizTextPaddingForUseRenderer, this.TopTextPadding);

						renderer.DrawText(e.Graphics, textRect, this.mTipText, false, this.mTextFormatFlagsForUseRenderer);
					}
					else
						System.Windows.Forms.TextRenderer.DrawText(
						e.Graphics,
						this.mTipText,
						this.Font,
						new Rectangle(
						HorizTextPadding,
						TopTextPadding,
						this.ClientRectangle.Width, this.ClientRectangle.Height),
						SystemColors.InfoText,
						this.mTextFormatFlags);
				}
			}
		}
		#endregion
	}
}
