/*
 * Tracks a left-button press on a button element inside a cell, so that a click is reported only
 * when the press and the release both belong to this element. A press raises ButtonDown and
 * redraws as pressed. A release while still pressed clears the pressed state and raises
 * ButtonClick. MouseChange clears the pressed look when the pointer leaves and restores it on
 * re-entry if the left button is still held. The static helpers lay out square buttons from the
 * right edge of a cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.UI;

namespace DragonNet
{
    class DgnButtonBase : DgnUIElem
    {
        /// <summary>
        /// mPressed drives the pressed look; mSeenLButtonDown records that a left press started
        /// here and survives a leave, so re-entry can restore the pressed look.
        /// </summary>
        private bool mPressed;
        private bool mSeenLButtonDown;

        public DgnButtonBase(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id)
        {
            mPressed = false;
            mSeenLButtonDown = false;
        }
 
        
        public override Control ActiveControl
        {
            get { return null; }
        }
        
        internal override bool ProcessMouseDown(PanelMouseEventArgs mouseArgs)
        {
            if (mouseArgs.EventInformation.Button == MouseButtons.Left)
            {
                mPressed = true;
                mSeenLButtonDown = true;
                
                OnInputWindowEvent(this, EventType.ButtonDown, mouseArgs.EventInformation);
                Redraw(true);
            }

            // True once a left press has been seen and not yet ended by a mouse up, so a lone
            // right press falls through to default processing.
            return mSeenLButtonDown;    // Prevent default processing of entire mouse down event.
        }

        internal override bool ProcessMouseUp(PanelMouseEventArgs mouseArgs)
        {
            // A Leave sets IsPressed false, so releasing outside the element, or after leaving
            // without coming back, raises no click.
            if (mSeenLButtonDown && mPressed)
            {
                IsPressed = false;
                OnInputWindowEvent(this, EventType.ButtonClick, mouseArgs.EventInformation);
            }
            mSeenLButtonDown = false;   // tracking the mouse down->mouse up combo

            return true;    // Prevent default processing.
        }

        public bool IsPressed
        {
            get { return mPressed; }
            set { 
                // Redraws only on a real change, so repeated Leave or Enter messages cost nothing.
                if (value != mPressed)
                {
                    mPressed = value;
                    Redraw(false);
                }
            }
        }

        /// <summary>
        /// The width equals the height, so buttons are square: a cell 18 high gives 18 with visual
        /// styles, 17 without.
        /// </summary>
        public static int GetButtonWidth(Rectangle rc)
        {
            // leave space for the border if not VisualStyles
			return rc.Height - (Application.RenderWithVisualStyles ? 0 : 1);
        }

        public static Rectangle GetRightButtonPosRect(Rectangle rcInput, int btnIndexFromRight)
        {
            Rectangle rc = rcInput;

            // Example: rcInput X=100, Width=200, height 18 with visual styles,
            // btnIndexFromRight=1: X=300-2*18=264 and Width=300-264-18=18, so the second button
            // from the right spans 264 to 282.
            rc.X     = rc.Right - (btnIndexFromRight + 1) * GetButtonWidth(rcInput);
            rc.Width = rcInput.Right - rc.Left - btnIndexFromRight * GetButtonWidth(rcInput);

            // Stops the rectangle from starting left of the cell when the cell is too narrow for
            // the buttons.
            rc.X = Math.Max(rc.Left, rcInput.Left);

            return rc;
        }

        internal static void MouseChange(MouseChangeArgs args, DgnButtonBase thisButton)
        {
            if (thisButton != null)
            {
                switch (args.Message)
                {
                    case MouseChangeMessages.Leave:
                        // Release mousedown tracking state, if any.
                        thisButton.IsPressed = false;
                        break;
                    case MouseChangeMessages.Enter:
                        // Reapply mousedown tracking state.
                        if (thisButton.mSeenLButtonDown 
                        && Control.MouseButtons == MouseButtons.Left)
                        {
                            // Still pressed.
                            thisButton.IsPressed = true;
                        }
                        break;
                }
            }
        }
    }
}
