using System;

namespace Win32Interop
{
    #region GWLIndex Constants
    /// <summary>
    /// Enumeration of constants for use in the API function GetWindowLong
    /// 
    /// Copied from pinvoke.net
    /// </summary>
    public enum GWLIndex : int
    {
        /// <summary>
        /// These indices are negative offsets. On 64-bit, the GWLP entries need the Ptr variants of
        /// the API to read the full value.
        /// </summary>
        GWLP_WNDPROC = -4,
        GWLP_HINSTANCE = -6,
        GWLP_HWNDPARENT = -8,
        GWL_STYLE = -16,
        GWL_EXSTYLE = -20,
        GWLP_USERDATA = -21,
        GWLP_ID = -12,
    }

    #endregion GWLIndex Constants

    #region GetDialogCodes Flag Constants
    /// <summary>
    /// Enumeration of get dialog codes flags.
    /// 
    /// Copied from pinvoke.net
    /// </summary>
    [FlagsAttribute]
    public enum GetDialogCodes : int
    {
        /// <summary>
        /// DLGC_WANTALLKEYS and DLGC_WANTMESSAGE share the value 4, so the two names cannot be told
        /// apart when a value is read back.
        /// </summary>
        DLGC_WANTARROWS = 0x0001,			/* Control wants arrow keys         */
        DLGC_WANTTAB = 0x0002,          /* Control wants tab keys           */
        DLGC_WANTALLKEYS = 0x0004,      /* Control wants all keys           */
        DLGC_WANTMESSAGE = 0x0004,      /* Pass message to control          */
        DLGC_HASSETSEL = 0x0008,			/* Understands EM_SETSEL message    */
        DLGC_DEFPUSHBUTTON = 0x0010,		/* Default pushbutton               */
        DLGC_UNDEFPUSHBUTTON = 0x0020,  /* Non-default pushbutton           */
        DLGC_RADIOBUTTON = 0x0040,      /* Radio button                     */
        DLGC_WANTCHARS = 0x0080,        /* Want WM_CHAR messages            */
        DLGC_STATIC = 0x0100,           /* Static item: don't include       */
        DLGC_BUTTON = 0x2000
    }

    #endregion // GetDialogCodes Flag Constants
}
