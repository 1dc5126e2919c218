/*
 * Provides an in-place TextBox editor for a cell value, plus the static routines that draw,
 * measure and tooltip text cells. Create takes the TextBox from the input window, fills it with
 * the data's current string, applies alignment from the data's text attributes and sizes it for
 * one line or several, leaving it hidden. Render draws only the first line of the value, cut to
 * 4096 characters, after optional indentation dots and with an optional underline. TitleTip uses
 * the same indentation and clipping math, so the tip lines up with the drawn text. It also forces
 * the tip whenever the drawn text would differ from the full value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using Win32Interop;

namespace DragonNet
{
    /// <summary></summary>
    internal sealed class DgnText : DragonEditor
    {
        /// <summary>
        /// The TextBox comes from the input window's CreateElement; it is set to null on Dispose.
        /// </summary>
        private TextBox mTextBox;

        /// <summary></summary>
        /// <param name="args"></param>
        public DgnText(TIWEditorArgs args, ElementId id) : base(args, id)
        {
        }

        /// <summary></summary>
        /// <param name="p"></param>
        /// <param name="createData"></param>
        /// <param name="args"></param>
        internal DgnText(DgnUIParent p, TIWCreate createData, TIWEditorArgs args, ElementId id) : base(args, id)
        {
            args.id = id;
            Create(p, createData);
        }

        protected internal override void Create(DgnUIParent p, TIWCreate create)
        {
            InputWindow iw = p.GetInputWindow();
            // Every later step uses this element as a TextBox, so it must be created and assigned
            // before base.Create runs.
            mTextBox = iw.CreateElement(mID) as TextBox;
            base.Create (p, create);

            Data pData = iw.GetProperty();
            // mOldString keeps the value from when editing began; it also becomes the TextBox's
            // starting text.
            mOldString = pData.GetStringValue(new TIWValueArgs(iw));

            // Only the alignment flags from these attributes are used here; colors and font style
            // matter only in Render.
            TIWTextAttributes args = new TIWTextAttributes(iw.Column, mID, iw.GetProperty(),
                                                        UITheme.TextColor);
            pData.GetTextAttributes(args);

            // The box starts hidden; TitleTip shows a tip only while this control is absent or not
            // visible.
            mTextBox.Visible = false;
            mTextBox.AutoSize = false;
            mTextBox.WordWrap = false;
            mTextBox.MaxLength = 0; // no limit
            mTextBox.Multiline = mMultiline;
            // Read-only if either the input window or this editor is read-only.
            mTextBox.ReadOnly = iw.ReadOnly || mReadOnlyEditor;
            mTextBox.Parent = iw.GetParent().Control;
            mTextBox.BorderStyle = BorderStyle.FixedSingle;
            mTextBox.TextAlign = Utils.UserInterface.GetTextAlignment(args.flags);
            mTextBox.Text = mOldString;

            if (mMultiline)
            {
                AdjustSizeForMultiline();
            }
            else
            {
                // Single-line editors get a height from GetSingleLineEditRectangle, clamped to the
                // cell.
                mTextBox.Bounds = GetSingleLineEditRectangle(create.rcInput);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            mTextBox = null;
        }

        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Return puts a newline at the caret in a multiline box, and SuppressKeyPress
            // keeps the TextBox from handling the key again; any other key, including a plain
            // Return, goes to the base handler.
            if (mMultiline && e.KeyCode == Keys.Return && e.Modifiers == Keys.Shift)
            {
                // Prevent inserted newline being confused with "Return," which is used to end editing.
                mTextBox.SelectedText = Environment.NewLine;
                e.SuppressKeyPress = true;
            }
            else
            {
                base.OnKeyDown (sender, e);
            }
        }

        public override Control ActiveControl
        {
            get { return mTextBox; }
        }

        protected override Rectangle GetSingleLineEditRectangle(Rectangle rcWindow)
        {
            int rcInputHeight = rcWindow.Height;
            // Example: cell height 20, preferred height 23: sizeHeight=20 and rectHeight=16; since
            // 16<20 it becomes max(20,18)=20, capped at 20, so there is no vertical inset. A cell
            // 24 high gives rectHeight 20 and an inset of -2 at top and bottom.
            int sizeHeight = mTextBox.GetPreferredSize(new Size(1,1)).Height - 3;
            int rectHeight = rcWindow.Height - 4;
            if (rectHeight < sizeHeight)
            {
                rectHeight += 2;
                rectHeight = Math.Max(sizeHeight, rectHeight);
            }
            rectHeight = Math.Min(rcInputHeight, rectHeight);
            // A negative inflate shrinks the rectangle: one pixel off each side and half the
            // height difference off the top and bottom.
            return Rectangle.Inflate(rcWindow, -1, (rectHeight - rcWindow.Height) / 2);
        }

        protected override Size PreferredEditSize
        {
            get { return mTextBox.PreferredSize; }
        }

        protected override bool AllTextSelected
        {
            set
            {
                // Either selects everything or collapses the selection to zero length, leaving the
                // caret in place.
                if (value)
                    mTextBox.SelectAll();
                else
                    mTextBox.SelectionLength = 0;
            }
        }

        protected override string DisplayText
        {
            get { return mTextBox.Text; }
            set { mTextBox.Text = value; }
        }

        protected override void ShowScrollBars(bool vertical, bool horizontal)
        {
            // Reading Handle creates the window handle if needed, and HandleRef keeps the TextBox
            // alive during the native calls.
            HandleRef hTextBox = new HandleRef(mTextBox, mTextBox.Handle);
            WindowsFunction.ShowScrollBar(hTextBox, ScrollBarType.SB_VERT, vertical);
            WindowsFunction.ShowScrollBar(hTextBox, ScrollBarType.SB_HORZ, horizontal);
        }

        /// <summary></summary>
        /// <param name="drawState"></param>
        /// <param name="id"></param>
        /// <param name="pThis"></param>
        public static void Render(TIWDrawState drawState, ElementId id, DgnUIElem pThis)
        {
            // Starts with the theme color, or gray text when the cell or this element is disabled;
            // GetTextAttributes may still replace it.
            Color drawColor = UITheme.TextColor;
            if (!drawState.bCellEnabled || !drawState.pData.GetEnabled(new TIWEnabledAttributes(drawState, id)))
                drawColor = SystemColors.GrayText;
            TIWTextAttributes ta = new TIWTextAttributes(drawState.columnId, id, drawState.pData, drawColor);
            drawState.pData.GetTextAttributes(ta);

            // Highlighted enabled rows use the selected foreground color when the control has
            // focus or is read-only, unless the data chose the error or warning colors, which are
            // kept.
            if (drawState.bCellEnabled && ta.color != UITheme.ErrorTextForegroundColor && ta.color != UITheme.WarningTextForegroundColor && drawState.bHilite)
            {
                if (drawState.bCtlHasFocus || drawState.bCtlIsReadOnly)
                {
                    NationalInstruments.TestStand.Interop.API.UIStyleClass pStyle = new NationalInstruments.TestStand.Interop.API.UIStyleClass();
                    ta.color = ColorTranslator.FromWin32(pStyle.SelectedForegroundColor);
                }
            }

            // The background is painted first, then the focus rectangle, so the text is drawn on
            // top of both.
            DgnUIElem.PaintBackground(drawState);

            DgnUIElem.RenderFocusRect(drawState);

            // The data's flags are kept, and single line, vertical centering, word ellipsis and no
            // '&' prefix handling are always added.
            TextFormatFlags flags = ta.flags
                | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix
                | TextFormatFlags.WordEllipsis | TextFormatFlags.VerticalCenter
                | TextFormatFlags.SingleLine;

            string str = drawState.pData.GetStringValue(new TIWValueArgs(drawState, id, ValueContext.RenderValue));

            // Cuts at the first CR or LF: "ab\r\ncd" becomes "ab". Because the test is > 0, a
            // value that starts with a newline is left whole.
            int newlineIndex = str.IndexOfAny(mNewlines);
            if (newlineIndex > 0)
                str = str.Substring(0, newlineIndex);
            // The same 4096 limit appears in TitleTip, which forces a tip when the value is this
            // long.
            if (str.Length > 4096)
            {
                str = str.Remove(4096);
                str += "...";
            }

            var rc = drawState.rc;

            // Each level adds a 4x4 dot, centered vertically, and moves the text right by 19
            // pixels (15+4). Level 2 puts dots at left+0 and left+19 and shifts the text 38.
            if (ta.IndentationLevel > 0)
            {
                using (Brush brush = new SolidBrush(OffsetDotColor))
                {
                    for (int i = 1; i <= ta.IndentationLevel; i++)
                    {
                        Rectangle r = new Rectangle(rc.Left + OffsetforIndentationLevel * (i - 1) + OffsetforIndentationDot * (i - 1),
                            rc.Top + rc.Height / 2 - OffsetforIndentationDot / 2, OffsetforIndentationDot, OffsetforIndentationDot);
                        // Dots that would start past the cell's right edge are skipped.
                        if (r.Left < drawState.rc.Right)
                            drawState.pdc.FillEllipse(brush, r);
                    }
                }
                rc.Offset((OffsetforIndentationLevel + OffsetforIndentationDot) * ta.IndentationLevel, 0);
            }

            // Text pushed past the right edge is pulled back to one pixel inside it, and the width
            // is trimmed so the text stops one pixel (ColumnGap) before the edge.
            if (rc.Left > drawState.rc.Right)
                rc.X = drawState.rc.Right - ColumnGap;
            if (rc.Right > drawState.rc.Right)
                rc.Width = drawState.rc.Right - rc.X - ColumnGap;

            if (ta.AddUnderline)
            {
                // draw line under the property value cell
                using (Pen p = new Pen(ta.UnderlineColor, 1f))
                {
                    // The underline runs 2 pixels above the bottom, across the clipped text
                    // rectangle only.
                    Point ptLeft = new Point(rc.Left, rc.Bottom - OffsetforIndentationUnderline);
                    Point ptRight = new Point(rc.Right, rc.Bottom - OffsetforIndentationUnderline);
                    drawState.pdc.DrawLine(p, ptLeft, ptRight);
                }
            }

            if (rc.Left < drawState.rc.Right)
            {
                TextRenderer.DrawText(drawState.pdc, str, drawState.fontSet.GetFont(ta.fStyle), rc,
                                        ta.color, flags);
            }
        }

        /// <summary></summary>
        /// <param name="titleTip"></param>
        /// <param name="id"></param>
        /// <param name="pText"></param>
        public static void TitleTip(TIWTitleTip titleTip, ElementId id, DgnUIElem pText)
        {
            titleTip.bShow = false;
            // A tip is considered only when no editor is visible and the mouse is inside the cell.
            if ((pText == null
                    || pText.ActiveControl == null
                    || pText.ActiveControl.Visible == false)
                && titleTip.rc.Contains(titleTip.mouse))
            {
                var rc = titleTip.rc;
                if (titleTip.pTitleTip != null)
                {
                    TIWValueArgs valueData = new TIWValueArgs(titleTip, id, ValueContext.ToolTipValue);
                    string s = titleTip.pData.GetStringValue(valueData);

                    TIWTextAttributes ta = new TIWTextAttributes(titleTip.columnId, id, titleTip.pData, UITheme.TextColor);
                    titleTip.pData.GetTextAttributes(ta);

                    titleTip.pTitleTip.Font = titleTip.pFontSet.GetFont(ta.fStyle);

                    // Handle indentation
                    if (ta.IndentationLevel > 0)
                    {
                        // Uses the same offset as Render, so the tip rectangle starts where the
                        // text was drawn, past the dots.
                        rc.Offset((OffsetforIndentationLevel + OffsetforIndentationDot) * ta.IndentationLevel, 0);
                    }

                    if (rc.Left > titleTip.rc.Right)
                        rc.X = titleTip.rc.Right - ColumnGap;
                    if (rc.Right > titleTip.rc.Right)
                        rc.Width = titleTip.rc.Right - rc.X - ColumnGap;

                    titleTip.bShowAtCursor = valueData.ValueContext == ValueContext.ToolTipValue_ShowAtCursor;

                    // Values longer than 4096 were cut in Render, so the tip is forced. Otherwise
                    // it is forced only if the value drawn in the cell differs from the tooltip
                    // value or exceeds the limit; if not, bForceShow is false.
                    if (s.Length > 4096)
                        titleTip.bForceShow = true;
                    else
                    {
                        // The same args object is reused with the context switched to RenderValue,
                        // to fetch the text Render would show.
                        valueData.ValueContext = ValueContext.RenderValue;
                        string s2 = titleTip.pData.GetStringValue(valueData);
                        titleTip.bForceShow = (s2.Length > 4096 || s2 != s);
                    }

                    titleTip.pTipText = s;
                    titleTip.rc = rc;
                    titleTip.bShow = true;
                }
            }
        }

        /// <summary></summary>
        /// <param name="idealWidth"></param>
        /// <param name="id"></param>
        public static void IdealWidth(ref TIWIdealWidth idealWidth, ElementId id)
        {
            TIWTextAttributes ta = new TIWTextAttributes(idealWidth.columnId, id, idealWidth.pData, UITheme.TextColor);
            idealWidth.pData.GetTextAttributes(ta);

            string s = idealWidth.pData.GetStringValue(new TIWValueArgs(idealWidth, id, ValueContext.RenderValue));

            // Measured with an unbounded size, so nothing wraps; the result is added to width,
            // which other elements in the same cell may already have added to.
            Size szText = System.Windows.Forms.TextRenderer.MeasureText(idealWidth.pdc, s,
                        idealWidth.pFontSet.GetFont(ta.fStyle), new Size(System.Int32.MaxValue, System.Int32.MaxValue), TextFormatFlags.NoPrefix);

            idealWidth.width += szText.Width + 1;
        }

        internal static void ElementInformation(ref ElementInfoArgs args, ElementId id)
        {
            args.ctlId = id;
        }

        internal static void MouseChange(MouseChangeArgs args, DgnUIElem item)
        {
            // Do Nothing.
        }

        private static readonly Color OffsetDotColor = Color.FromArgb(0xD3, 0xD5, 0xD6);
        /// <summary>
        /// Pixel spacing shared by Render and TitleTip: each indentation level takes 15 plus a
        /// 4-pixel dot.
        /// </summary>
        private static readonly int OffsetforIndentationLevel = 15;
        private static readonly int OffsetforIndentationDot = 4;
        private static readonly int OffsetforIndentationUnderline = 2;
        private static readonly int ColumnGap = 1;

        private static char[] mNewlines = new char[] { '\r', '\n' };

    }
}
