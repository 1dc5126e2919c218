using System.Windows.Forms;
using System.Drawing;

namespace DragonNet.Utils
{
    /// <summary>
    /// This collection of functions relate to the user interface of the control
    /// </summary>
    internal abstract class UserInterface
    {
        /// <summary>
        /// Given a point relative to the coordinate system of the first level parent, 
        /// this function converts the point to the control's client coordinate space
        /// </summary>
        /// <param name="pt">Point relative to first level parent.</param>
        public static void  FromParentToClient (ref Point pt, Control control)
        {
            // Needs a parent; the point is mapped parent to screen to this control's client area.
            pt = control.PointToClient (control.Parent.PointToScreen( pt ));
        }

        /// <summary>
        /// Right wins over HorizontalCenter when both flags are set; with neither set the result is
        /// Left.
        /// </summary>
        public static HorizontalAlignment GetTextAlignment(TextFormatFlags drawFlags)
        {
            if ((drawFlags & TextFormatFlags.Right) != 0)
                return HorizontalAlignment.Right;
            else if ((drawFlags & TextFormatFlags.HorizontalCenter) != 0)
                return HorizontalAlignment.Center;
            else
                return HorizontalAlignment.Left;
        }

        /// <summary>
        /// Returns true if the key pressed represents a copy, paste or cut shortcut
        /// </summary>
        /// <param name="wParam">Key used for the shortcut</param>
        public static bool IsClipboardKey (Keys wParam)
        {
            // Shift+Delete, Shift+Insert and Control+Insert are the older cut, paste and copy
            // shortcuts.
            if (((Control.ModifierKeys == Keys.Shift)
                && ((wParam == Keys.Delete) || (wParam == Keys.Insert))) ||
                ((Control.ModifierKeys == Keys.Control)
                && (wParam == Keys.Insert)))
                return true;

            // Modifiers must match exactly, so Control+Shift+C is not treated as a clipboard key.
            if (Control.ModifierKeys == Keys.Control)
            {
                if ((wParam == Keys.V) || (wParam == Keys.C) || (wParam == Keys.X))
                    return true;
            }
            return false;
        }
    }
}
