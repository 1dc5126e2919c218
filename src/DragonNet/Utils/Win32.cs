using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace DragonNet.Utils
{
    /// <summary>
    /// Helpers for sending Win32 keyboard and mouse messages.
    /// </summary>
    internal abstract class Win32
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_CUT = 0x0300;
        public const int WM_COPY = 0x0301;
        public const int WM_PASTE = 0x0302;
        public const int WM_CLEAR = 0x0303;
        public const uint CF_TEXT = 1;
        public const int DLGC_WANTMESSAGE = 0x0004;
        public const int MK_LBUTTON = 0x0001;
        public const int SW_HIDE = 0;

        /// <summary>
        /// Keyboard messages occupy the contiguous range from WM_KEYFIRST to WM_KEYLAST, so a range
        /// check covers them all.
        /// </summary>
        public static bool IsKeyboardMessage(Win32Interop.WindowsMessage lMsg)
        {
            return ((lMsg >= Win32Interop.WindowsMessage.WM_KEYFIRST) && (lMsg <= Win32Interop.WindowsMessage.WM_KEYLAST));
        }

        /// <summary>
        /// Builds the key-state flags a mouse-down message carries: the pressed button plus Control
        /// and Shift as held now.
        /// </summary>
        public static Win32Interop.MouseKeyStateMask GetMouseDownKeyStateMask(MouseButtons button)
        {
            Win32Interop.MouseKeyStateMask mask = 0;
            // Other buttons, such as the extended buttons, add no button flag.
            switch (button)
            {
                case MouseButtons.Left:
                    mask |= Win32Interop.MouseKeyStateMask.MK_LBUTTON;
                    break;
                case MouseButtons.Middle:
                    mask |= Win32Interop.MouseKeyStateMask.MK_MBUTTON;
                    break;
                case MouseButtons.Right:
                    mask |= Win32Interop.MouseKeyStateMask.MK_RBUTTON;
                    break;
            }

            if ((Control.ModifierKeys & Keys.Control) != 0)
                mask |= Win32Interop.MouseKeyStateMask.MK_CONTROL;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
                mask |= Win32Interop.MouseKeyStateMask.MK_SHIFT;

            return mask;
        }

        /// <summary>
        /// Posted, so it is queued and this returns before the control handles the key.
        /// </summary>
        public static void PostKeyDown(Control control, KeyEventArgs args)
        {
            Win32Interop.WindowsFunction.PostMessage(new HandleRef(control, control.Handle),
                                       (int)Win32Interop.WindowsMessage.WM_KEYDOWN,
                                       new IntPtr(args.KeyValue),
                                       IntPtr.Zero);
        }

        /// <summary>
        /// Sent, so the control handles the key before this returns.
        /// </summary>
        public static void SendKeyDown(Control control, KeyEventArgs args)
        {
            Win32Interop.WindowsFunction.SendMessage(new HandleRef(control, control.Handle),
                                       (int)Win32Interop.WindowsMessage.WM_KEYDOWN,
                                       new IntPtr(args.KeyValue),
                                       IntPtr.Zero);
        }


        //-------------
        //	parameters:
        //		1) a child window -- will be the child window that received the right
        //		   mouse click leading to a context menu
        //	 	2) event args describing where the click occurred (in child
        //		   control's client coordinates)
        //		3) whether to send the mouse up notification as well -- e.g.,
        //		   if we just want enough to make a context menu appear,
        //		   you can set this to false.
        //-------------
        public static void SendButtonClick(Control child, MouseEventArgs args, bool sendMouseUp)
        {
            //-- 1) find what key states are down at the time of the click
            Int32 keyState = (Int32)GetMouseDownKeyStateMask(args.Button);

            //-- 2) need to send down the x,y coords of the click in the right order
            Point  pt = new Point(args.X, args.Y);
            // Mouse messages take client coordinates, while the args are relative to the child's
            // parent, so the point is converted first.
            UserInterface.FromParentToClient (ref pt, child);
            // Packs x into the low word and y into the high word, the lParam layout mouse messages
            // expect.
            int   xy = Win32Interop.WindowsFunction.MakeLong(pt.X, pt.Y);
            
            //-- send the click message.  Send to the appropriate button depending
            //   on whether this is a left or right click
            Win32Interop.WindowsFunction.SendMessage(new HandleRef(child, child.Handle), (args.Button == MouseButtons.Right) ?
                (int)Win32Interop.WindowsMessage.WM_RBUTTONDOWN :
                (int)Win32Interop.WindowsMessage.WM_LBUTTONDOWN, new IntPtr(keyState), new IntPtr(xy));

            //-- if off, don't want to send the mouse up
            if (sendMouseUp)
            {
                //-- be sure that the mouse up message doesn't explicitely tell the
                //   receiving window that the mouse is down (or it will behave as
                //   if we were in a drag or something)
                keyState &= ~(int)Win32Interop.MouseKeyStateMask.MK_LBUTTON;
                
                // Only right clicks get the right-button messages; left, middle and any other
                // button all send left-button messages.
                Win32Interop.WindowsFunction.SendMessage(new HandleRef(child, child.Handle), (args.Button == MouseButtons.Right) ?
                    (int)Win32Interop.WindowsMessage.WM_RBUTTONUP : (int)Win32Interop.WindowsMessage.WM_LBUTTONUP, 
                    new IntPtr(keyState), new IntPtr(xy) );
            }
        }
    }
}
