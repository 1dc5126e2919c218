using System;
using Win32 = DragonNet.Utils.Win32;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    internal class DgnExpressionEdit : DragonEditor
    {
        protected bool mCreated;

        protected ExprTextBoxEx mTextBox; // the editbox control

        protected TIWExpressionEditArgs mArgs;

        internal DgnExpressionEdit(TIWExpressionEditArgs args, ElementId id) : base(args, id)
        {
            mArgs = args;
            mCreated = false;
        }

        //====================================================================
        // This function creates the element when needed.
        
        protected internal override void Create(DgnUIParent p, TIWCreate create)
        {
            InputWindow w = p.GetInputWindow();

            mTextBox = w.CreateElement(mID) as ExprTextBoxEx;
            mTextBox.HandleCreated += TextBox_HandleCreated;
            mTextBox.Change += TextBox_Change;
            mTextBox.MouseDownEvent += TextBox_MouseDownEvent;
            mTextBox.BrowseExprDialogClosed += TextBox_BrowseExprDialogClosed;
            
            base.Create(p, create);

            // Change size to 0x0 and make invisible to avoid flashes.
            mTextBox.Visible = false;
            mTextBox.Size = new Size(0, 0);
            mTextBox.Location = new Point(-10000, -10000);

            mTextBox.Parent = w.GetParent().Control;
            IntPtr hwnd = mTextBox.Handle;
        }

        //==========================================================
        // Call the parent.  Child members will be removed by its caller.

        public override void Destroy()
        {
            // Call the parent.
            base.Destroy();

            mTextBox.ErrorCheck = ErrorCheck.ERROR_CHECK_NONE;
            mTextBox.Context = null;
        }

        //=======================================================
        // Call the parent.  Child members removed by its caller.

        public override void Dispose()
        {
            base.Dispose();
            mTextBox = null;
            mArgs = null;
        }

        /// <summary>
        /// Returns the main editing control for this editor.
        /// </summary>
        public override Control ActiveControl
        {
            get
            {
                return mTextBox;
            }
        }

        /// <summary>
        /// Gets the rectangle where the single-line text box should
        /// be drawn.  This method may be overridden to provide more
        /// of true border inset otherwise there is enough room for you
        /// replacement component.
        /// </summary>
        /// <param name="rcWindow">The rectangle of the input window</param>
        /// <returns>The inflated rectangle for a replacement component</returns>
        protected override Rectangle GetSingleLineEditRectangle(Rectangle rcWindow)
        {
            return Rectangle.Inflate(rcWindow, -1, -1);
        }

        /// <summary>
        /// Gets the preferred edit box size in pixels.  This property
        /// must be overridden to return the preferred size of the
        /// edit component so that Dragon can properly size it and
        /// ensure it is visible.  
        /// </summary>
        protected override Size PreferredEditSize
        {
            get
            {
                Size desiredEditSize = TextRenderer.MeasureText(mTextBox.DisplayText, mTextBox.Font,
                    new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPrefix);

                desiredEditSize.Height += mTextBox.Borders.BorderWidth + 1;

                return desiredEditSize;
            }
        }

        /// <summary>
        /// Sets whether all input text in the edit box is selected.
        /// </summary>
        protected override bool AllTextSelected
        {
            set
            {
                if (value)
                    mTextBox.SelectAll();
                else
                    mTextBox.SelLength = 0;
            }
        }

        /// <summary>
        /// Gets or sets the text of the edit box.
        /// </summary>
        protected override string DisplayText
        {
            get
            {
                return mTextBox.DisplayText;
            }
            set
            {
                mTextBox.DisplayText = value;
            }
        }

        /// <summary>
        /// Gets the with of the border for the replacement component
        /// so that we don't get out of sync calculating the preferred
        /// size for the component.
        /// </summary>
        protected override int TotalBorderWidth
        {
            get
            {
                return mTextBox.Borders.BorderWidth;
            }
        }

        /// <summary>
        /// Used to change the scroll bars as needed.
        /// </summary>
        /// <param name="vertical"> If true, display a verticle scrollbar.</param>
        /// <param name="horizontal"> If true, display a horizontal scrollbar.</param>
        protected override void ShowScrollBars(bool vertical, bool horizontal)
        {
            NationalInstruments.TestStand.Interop.UI.ScrollBars scrollbars = NationalInstruments.TestStand.Interop.UI.ScrollBars.SCROLLBARS_NONE;
            if ((vertical) && (horizontal))
                scrollbars = NationalInstruments.TestStand.Interop.UI.ScrollBars.SCROLLBARS_BOTH;
            else if (vertical)
                scrollbars = NationalInstruments.TestStand.Interop.UI.ScrollBars.SCROLLBARS_VERT;
            else if (horizontal)
                scrollbars = NationalInstruments.TestStand.Interop.UI.ScrollBars.SCROLLBARS_HORIZ;

            mTextBox.SetScrollBarsNoRecreate(scrollbars);
        }

        protected override bool RequestUpdateValue(bool bSynchronous)
        {
            mTextBox.ForceAutoPrefix();
            return base.RequestUpdateValue(bSynchronous);
        }

        /// <summary>
        /// Process the key down.
        /// Let the autocompletion window handle the editing keys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Don't let the parent handle the edit keys if the autocompletion window
            //  is visible, let the window handle its keys.
            if (mTextBox.IsAutoCompletionWindowVisible)
                return;

            // Let the expression ediot handle VK_RETURN while
            //  the function tip is visible.
            if (mTextBox.IsFunctionTipWindowVisible && (e.KeyCode != Keys.Return))
                return;

            base.OnKeyDown(sender, e);
        }

        public override void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // The AxExpressionEdit may send VK_RETURN and VK_ESCAPE KeyPress
            // events in response to auto completion window actions and
            // it will not check PreProcessKey events for those events. Ignore
            // those key presses.
            if (e.KeyChar != '\r' && e.KeyChar != 27)
                base.OnKeyPress(sender, e);
        }

        /// <summary>
        /// Translates the key code.
        /// </summary>
        /// <param name="keyArgs"></param>
        internal override void ProcessKeyDown(ref KeyEventArgs keyArgs)
        {
            if (mArgs.Style == ExpressionEditStyles.EEN_FROM_ENUM_TYPE && keyArgs.Control && DgnComboBox.IsNonEditNavigationKey(keyArgs.KeyCode))
            {
                if (mWindow.SetEditMode(EditMode.True))
                {
                    Win32.PostKeyDown(mTextBox, keyArgs);
                    keyArgs.SuppressKeyPress = true;
                }
            }
            else
            {
                base.ProcessKeyDown(ref keyArgs);
            }
        }
        
        /// <summary>
        /// The user contrl passed the PreProcessKey message to us.
        /// </summary>
        /// <param name="sender">The user control.</param>
        /// <param name="args">The key event arguments.</param>
        /// <returns>True if we handled the event.</returns>
        bool TextBox_PreProcessKey(object sender, KeyEventArgs args)
        {
            if (args.KeyCode == Keys.Return)
            {
                // For VK_RETURN, let some key pass through to Dragon so that the property panel dropdown
                // and other mechanisms will work.
                if (mTextBox.IsDropDownListWindowVisible && !mTextBox.IsAutoCompletionWindowVisible)
                    mWindow.GetParent().WindowKeyDown(args);

                return false;
            }

            if (!mTextBox.IsPopupWindowVisible && (Control.ModifierKeys != Keys.Control) && DgnComboBox.IsNonEditNavigationKey(args.KeyCode))
            {
                mWindow.GetParent().WindowKeyDown(args);
                return true;
            }

            return false;
        }

        void TextBox_MouseDownEvent(object sender, _ExpressionEditEvents_MouseDownEvent e)
        {
            if (e.btn == Win32.MK_LBUTTON)
                this.OnMouseDown(sender, new MouseEventArgs(MouseButtons.Left, 1, e.x, e.y, 0));
        }

        //==========================================================
        // Called after the editbox window is created.
        
        void TextBox_HandleCreated(object sender, EventArgs e)
        {
            if (!mTextBox.Visible)
                Win32Interop.WindowsFunction.ShowWindow(new System.Runtime.InteropServices.HandleRef(mTextBox, new IntPtr(mTextBox.hWnd)), Win32.SW_HIDE);

            if (!mCreated)
            {
                string val;

                Data data = mWindow.GetProperty();
                val = data.GetStringValue(new TIWValueArgs(mWindow));
                mOldString = val;

                TIWTextAttributes a
                    = new TIWTextAttributes(mWindow.Column, mID, data, NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.TextColor);
                data.GetTextAttributes(a);

                mTextBox.DisplayText = mOldString;

                //record that it's created
                mCreated = true;
                mTextBox.Multiline = mMultiline;
                mTextBox.Style = mArgs.Style;
                mTextBox.Parent = mWindow.GetParent().Control;
             
                if (mArgs.Context != null)
                {
                    mTextBox.Context = mArgs.Context;
                }

                mTextBox.ReadOnly = mWindow.ReadOnly;
                mTextBox.WantReturn = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE;
                mTextBox.WordWrap = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE;
                mTextBox.ErrorCheck = ErrorCheck.ERROR_CHECK_NEW;
                
                Rectangle rc = DrawRect;

                if (mArgs.Style == ExpressionEditStyles.EEN_FROM_ENUM_TYPE)
                {
                    // No borders for enum types.
                    mTextBox.Borders.FrameVisible = false;
                    rc.X += 1;
                    
                    // Allow the cursor to drop down the property panel dropdown.
                    mTextBox.PreProcessKey += new PreProcessKeyEventHandler(TextBox_PreProcessKey);
                }
                else
                {
                    // 3D border for expression types.
                    mTextBox.Borders.FrameEdgeStyle = EdgeStyles.EE_HALF_SUNKEN_EDGE_STYLE;
                }

                // Make it an inplace expression editor box.

                if (mMultiline)
                {
                    AdjustSizeForMultiline();
                }
                else
                {
                    rc.Inflate(-1, (mTextBox.Height - rc.Height) / 2);
                    mTextBox.Bounds = rc;
                }
            }
        }
        
        void TextBox_Change(object sender, EventArgs e)
        {
            if (mMultiline && mCreated)
                OnTextChanged(sender, e);
        }

        void TextBox_BrowseExprDialogClosed(object sender, _ExpressionEditEvents_BrowseExprDialogClosedEvent e)
        {
            RequestUpdateValue(true);
        }
    }
}
