using System;

namespace Win32Interop
{
    /// <summary>
    /// Enumeration of flags for CustomDraw return codes.
    /// 
    /// Copied from pinvoke.net
    /// </summary>
    [FlagsAttribute]
    public enum CustomDrawReturnFlags : uint
    {
        /// <summary>
        /// CDRF_DODEFAULT is 0, so it cannot be tested with a bitwise AND; compare for equality
        /// instead.
        /// </summary>
        CDRF_DODEFAULT = 0x00000000,
        CDRF_NEWFONT = 0x00000002,
        CDRF_SKIPDEFAULT = 0x00000004,
        CDRF_NOTIFYPOSTPAINT = 0x00000010,
        CDRF_NOTIFYITEMDRAW = 0x00000020,
        /// <summary>
        /// This name has the same value as CDRF_NOTIFYITEMDRAW, and only the draw stage tells which
        /// one was meant.
        /// </summary>
        CDRF_NOTIFYSUBITEMDRAW = 0x00000020, // flags are the same, we can distinguish by context
        CDRF_NOTIFYPOSTERASE = 0x00000040
    }

    /// <summary>
    /// Enumeration of stages defined as flags from NMCUSTOMDRAW.
    /// </summary>
    [FlagsAttribute]
    public enum DrawStageFlags : uint
    {
        /// <summary>
        /// The values 1 to 4 are plain values and not separate bits; PREERASE (3) equals PREPAINT |
        /// POSTPAINT. Compare the stage for equality after masking out CDDS_ITEM and CDDS_SUBITEM.
        /// </summary>
        CDDS_PREPAINT = 0x00000001,
        CDDS_POSTPAINT = 0x00000002,
        CDDS_PREERASE = 0x00000003,
        CDDS_POSTERASE = 0x00000004,
        CDDS_ITEM = 0x00010000,
        /// <summary>
        /// This gives 0x10001, the item bit combined with the prepaint stage.
        /// </summary>
        CDDS_ITEMPREPAINT = (CDDS_ITEM | CDDS_PREPAINT),
        CDDS_ITEMPOSTPAINT = (CDDS_ITEM | CDDS_POSTPAINT),
        CDDS_ITEMPREERASE = (CDDS_ITEM | CDDS_PREERASE),
        CDDS_ITEMPOSTERASE = (CDDS_ITEM | CDDS_POSTERASE),
        CDDS_SUBITEM = 0x00020000
    }
}
