using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Win32Interop;
using System.Windows.Forms;
using System.ComponentModel;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region FocusRectControl class
    public class FocusRectControl : Control
    {
        #region Private Data Members
        private System.Windows.Forms.Timer mTimer;
        private IContainer components;    
        private Component mComponent;
        private const int BORDER_SIZE = 2;
        private const int EXTRA_SPACE = 1; // an extra pixel to give room for the focus rect for the control edge
        private const int INFLATE_AMOUNT = (BORDER_SIZE + EXTRA_SPACE);
        private EventHandler mControlLostFocusEventHandler;

        #endregion

        /// <summary>
        /// FocusRectControl constructor
        /// </summary>
        /// <param name="component"></param>
        public FocusRectControl(Component component, bool highlightParentPanel = true)
        {
            this.InitializeComponent();

            //  Override the winforms clipping window style
            WindowsFunction.ModifyStyle(new HandleRef(this, this.Handle),
                WindowsStyle.WS_CLIPSIBLINGS, WindowsStyle.NONE);

            // Set the extended style to be transparent (so buttons don't paint over the highlight)
            WindowsFunction.ModifyStyleEx(new HandleRef(this, this.Handle),
                WindowsStyle.NONE, WindowsStyle.WS_EX_TRANSPARENT);

            // Don't allow this control to get focus because it will override the control that we are attempting to highlight
            this.SetStyle(ControlStyles.Selectable, false);

            mComponent = component;

            Control parent = this.GetParent(mComponent);
            Rectangle rect = GetBounds(mComponent);
            
            if (highlightParentPanel)
            {
                // Walks up past plain panels, path controls, read-only control collections and
                // step list combo boxes so the highlight sits on the containing panel; each step
                // adds the parent's location to keep rect in the new parent's coordinates.
                while (   ((parent is Panel) && !(parent is System.Windows.Forms.TabPage)) 
                       || (parent is PathControl) || (parent.Controls.IsReadOnly) 
                       || (parent is StepListComboBox))          // PathControl is class derived from Control, but not one we want
                {
                    rect.Offset(parent.Location);
                    parent = parent.Parent;
                }
            }

            // Expand the focus rect out a little bit so it doesn't cover the outside edge of the control
            Rectangle expandedRect = rect;
            // The rect grows by 3 pixels on each side (2 of border, 1 of spare space); the larger
            // rect is used only if it still fits inside the parent.
            expandedRect.Inflate(INFLATE_AMOUNT, INFLATE_AMOUNT);
            // If we can expand the rect out, then do it, otherwise just use the regular rect.
            if (parent.Bounds.Contains(expandedRect))
                this.Bounds = expandedRect;
            else
                this.Bounds = rect;

            // Parenting happens after Bounds is set, and the bounds are in the coordinates of this
            // final parent.
            this.Parent = parent;

            // Start the one second timeout for the focus rect
            mTimer.Enabled = true;

            // Have the FocusRect remove itself if the control loses focus
            mControlLostFocusEventHandler = new EventHandler(this.mComponent_LostFocus);
            // For a toolbar button, the LostFocus event of its parent toolbar is used because the
            // button itself is not a Control.
            this.GetControlForEvents(mComponent).LostFocus += mControlLostFocusEventHandler;

            // Let the control know that we are going to highlight it if it wants to do some preparation
            IControlHighlightNotification controlHighlightNotification = mComponent as IControlHighlightNotification;
            if (controlHighlightNotification != null)
                controlHighlightNotification.BeginHighlight();
        }

        private System.Windows.Forms.Control GetParent(Component comp)
        {
            Control control = comp as Control;
            if (control != null)
                return control.Parent;
            // Anything that is not a Control is assumed to be a ToolBarButton; any other component
            // type throws here.
            return ((ToolBarButton)comp).Parent;
        }
        private System.Drawing.Rectangle GetBounds(Component comp)
        {
            Control control = comp as Control;
            if (control != null)
                return control.Bounds;
            return ((ToolBarButton)comp).Rectangle;
        }
        private Control GetControlForEvents(Component comp)
        {
            Control control = comp as Control;
            if (control != null)
                return control;
            return ((ToolBarButton)comp).Parent;
        }


        #region Clean up any resources being used
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mTimer = new System.Windows.Forms.Timer( this.components );
            // 
            // mTimer
            // 
            this.mTimer.Interval = 1000;
            this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
            // 
            // FocusRectControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.TabStop = false;

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// mTimer_Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTimer_Tick(object sender, System.EventArgs e)
        {
            // The timer fires after 1000 ms, so the highlight lasts about one second unless focus
            // leaves first.
            this.RemoveFocusRect();
        }

        /// <summary>
        /// Removes the focus rect from the control
        /// </summary>
        private void RemoveFocusRect()
        {
            // Make sure to stop the timer so we only remove the rect once
            mTimer.Enabled = false;

            // Remove the control lost focus event handler
            this.GetControlForEvents(mComponent).LostFocus -= mControlLostFocusEventHandler;

            // Let the control know that we are removing the highlight if it wants to do some cleanup
            IControlHighlightNotification controlHighlightNotification = mComponent as IControlHighlightNotification;
            if (controlHighlightNotification != null)
                controlHighlightNotification.EndHighlight();
        
            // Unparent the focus rect control
            this.Parent = null;
            // Clearing mComponent makes Draw paint nothing after removal.
            mComponent = null;
        }

        /// <summary>
        /// Window Proc
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch ((WindowsMessage)m.Msg)
            {
                case WindowsMessage.WM_PAINT:
                    PAINTSTRUCT ps = new PAINTSTRUCT();
                    HandleRef hWnd = new HandleRef(this, this.Handle);
                    // BeginPaint and EndPaint validate the update region; drawing goes through a
                    // Graphics built from the window handle.
                    WindowsFunction.BeginPaint(hWnd, ref ps);
                    Graphics graphics = System.Drawing.Graphics.FromHwnd(this.Handle);
                    Draw(graphics);
                    graphics.Dispose();
                    WindowsFunction.EndPaint(hWnd, ref ps);
                    break;
                 // The background is never erased, so together with the transparent style the
                 // highlighted control stays visible under the frame.
                 case WindowsMessage.WM_ERASEBKGND:
                    // Don't erase background
                        break;
                default:
                    // Let the control do default processing if we don't handle it
                    base.WndProc (ref m);
                    break;
            }
        }

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="g"></param>
        private void Draw(Graphics g)
        {
            if ( mComponent != null )
            {
                Pen pen = new Pen(SystemColors.WindowText, BORDER_SIZE);
		        Rectangle rect = this.Bounds;
		        rect.Offset(-rect.Left, -rect.Top);
    		    // Shrinks the client rect by 1 pixel, the spare space, so the 2-pixel pen stays
    		    // inside the window.
    		    int inflateAmount = -(INFLATE_AMOUNT - BORDER_SIZE);
	    	    rect.Inflate(inflateAmount, inflateAmount);
    	        g.DrawRectangle(pen, rect);
            }
        }

        #endregion

        #region mComponent_LostFocus
        private void mComponent_LostFocus(object sender, EventArgs e)
        {
            // The parent area is invalidated before removal so the frame's pixels are repainted
            // and do not stay on screen.
            this.Parent.Invalidate(this.Bounds);
            this.RemoveFocusRect();
        }
        #endregion
    }
    #endregion
}
