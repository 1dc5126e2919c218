using System;

namespace Win32Interop
{
    [Flags]
    public enum BrowseInfoFlags : int
    {
        BIF_BROWSEFORCOMPUTER = 0x1000
    }

    /// <summary>
    /// Custom draw return values as the header's NM_CUSTOMDRAW handler writes them to Result.
    /// </summary>
    [Flags]
    public enum DrawReturnFlags : int
    {
        CDRF_DODEFAULT = 0x00000000,
        CDRF_NOTIFYITEMDRAW = 0x00000020
    }

    public enum ScrollBarType : int
    {
        SB_HORZ = 0,
        SB_VERT = 1
    }

    public enum NativeWindowCommands : int
    {
        SW_HIDE = 0,
        SW_SHOWNA = 8
    }

    [Flags]
    public enum WindowStyles : uint
    {
        WS_CLIPCHILDREN = 0x02000000,
        WS_CLIPSIBLINGS = 0x04000000,
        WS_VISIBLE = 0x10000000,
        WS_CHILD = 0x40000000
    }

    /// <summary>
    /// MF_INSERT is 0, which DeleteMenu reads as MF_BYCOMMAND: the item is found by its id.
    /// </summary>
    [Flags]
    public enum MenuFlags : uint
    {
        MF_INSERT = 0x00000000
    }

    [Flags]
    public enum SHAutoCompleteFlags : uint
    {
        SHACF_FILESYS_ONLY = 0x00000010
    }
}
