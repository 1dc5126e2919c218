using System;

namespace Win32Interop
{
    /// <summary>
    /// Window and edit control message ids, as switched on by window procedures
    /// (switch ((WindowsMessage)m.Msg)).
    /// </summary>
    public enum WindowsMessage : int
    {
        WM_PAINT = 0x000F,
        WM_ERASEBKGND = 0x0014,
        WM_MOUSEACTIVATE = 0x0021,
        WM_CONTEXTMENU = 0x007B,
        WM_GETDLGCODE = 0x0087,
        WM_KEYDOWN = 0x0100,
        /// <summary>
        /// Keyboard messages run from WM_KEYFIRST to WM_KEYLAST inclusive.
        /// </summary>
        WM_KEYFIRST = 0x0100,
        WM_KEYLAST = 0x0109,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_RBUTTONDOWN = 0x0204,
        WM_RBUTTONUP = 0x0205,
        EM_CANUNDO = 0x00C6,
        EM_UNDO = 0x00C7,
        EM_REDO = 0x0454,
        EM_CANREDO = 0x0455,
        EM_GETUNDONAME = 0x0456,
        EM_GETREDONAME = 0x0457
    }

    /// <summary>
    /// Messages sent to edit and combo box controls.
    /// </summary>
    public enum WindowMessages : int
    {
        WM_SETFOCUS = 0x0007,
        WM_KILLFOCUS = 0x0008,
        WM_SETREDRAW = 0x000B,
        WM_MOUSEACTIVATE = 0x0021,
        WM_GETDLGCODE = 0x0087,
        EM_GETLINECOUNT = 0x00BA,
        EM_UNDO = 0x00C7,
        WM_KEYDOWN = 0x0100,
        WM_CHAR = 0x0102,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_CUT = 0x0300,
        WM_COPY = 0x0301,
        WM_PASTE = 0x0302,
        WM_CLEAR = 0x0303,
        WM_UNDO = 0x0304
    }

    public enum MessageIDs : int
    {
        WM_PAINT = 0x000F,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_UNDO = 0x0304
    }

    public enum EditControlNotification : int
    {
        EM_UNDO = 0x00C7
    }

    /// <summary>
    /// WM_NOTIFY codes of the header control (HDN_FIRST is -300) and of custom draw. The values are
    /// negative, so case labels can cast them to int without unchecked.
    /// </summary>
    public enum NotificationMessages : int
    {
        NM_CUSTOMDRAW = -12,
        HDN_BEGINDRAG = -310,
        HDN_ENDDRAG = -311,
        HDN_ITEMCHANGINGW = -320,
        HDN_ITEMCLICKW = -322,
        HDN_DIVIDERDBLCLICKW = -325,
        HDN_ENDTRACKW = -327,
        HDN_TRACKW = -328
    }

    /// <summary>
    /// Key state flags carried in the wParam of mouse messages.
    /// </summary>
    [Flags]
    public enum MouseKeyStateMask : int
    {
        MK_LBUTTON = 0x0001,
        MK_RBUTTON = 0x0002,
        MK_SHIFT = 0x0004,
        MK_CONTROL = 0x0008,
        MK_MBUTTON = 0x0010
    }
}
