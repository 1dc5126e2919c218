/*
 * Win32 header and text flags: HeaderItemFormat goes in HDITEM.fmt, HeaderItemMask goes in
 * HDITEM.mask to mark which HDITEM fields are valid, and DrawTextFormatFlags goes in the DrawText
 * format argument.
 */
using System;

namespace Win32Interop
{
    /// <summary>
    /// Control header
    /// 
    /// Copied from pinvoke.net
    /// </summary>
    [FlagsAttribute]
    public enum HeaderItemFormat : int
    {
        /// <summary>
        /// HDF_LEFT is zero, so left alignment is what remains when neither HDF_RIGHT nor
        /// HDF_CENTER is set; set at most one of those two.
        /// </summary>
        HDF_LEFT = 0x0000,
        HDF_RIGHT = 0x0001,
        HDF_CENTER = 0x0002,
        HDF_SORTDOWN = 0x0200,
        HDF_SORTUP = 0x0400,
        HDF_IMAGE = 0x0800,
        HDF_BITMAP_ON_RIGHT = 0x1000,
        HDF_BITMAP = 0x2000,
        HDF_STRING = 0x4000
    }

    [FlagsAttribute]
    public enum HeaderItemMask : uint
    {
        /// <summary>
        /// Example: HDI_WIDTH | HDI_TEXT = 0x0003 makes the call read or fill only cxy and pszText.
        /// </summary>
        HDI_WIDTH = 0x0001,
        HDI_TEXT = 0x0002,
        HDI_FORMAT = 0x0004,
        HDI_BITMAP = 0x00000010,
        HDI_IMAGE = 0x0020
    }

    /// <summary>
    /// Copied from pinvoke.net
    /// </summary>
    [FlagsAttribute]
    public enum DrawTextFormatFlags : uint
    {
        /// <summary>
        /// DT_TOP and DT_LEFT are zero, so they are the defaults and a bit test for them is always
        /// true; check DT_BOTTOM, DT_VCENTER, DT_RIGHT or DT_CENTER instead.
        /// </summary>
        DT_TOP = (uint)(0x0000),
        DT_LEFT = (uint)(0x0000),
        DT_CENTER = (uint)(0x00000001),
        DT_RIGHT = (uint)(0x00000002),
        DT_VCENTER = (uint)(0x00000004),
        DT_BOTTOM = (uint)(0x00000008),
        DT_WORDBREAK = (uint)(0x00000010),
        DT_SINGLELINE = (uint)(0x00000020),
        DT_EXPANDTABS = (uint)(0x00000040),
        DT_TABSTOP = (uint)(0x00000080),
        DT_NOCLIP = (uint)(0x00000100),
        DT_EXTERNALLEADING = (uint)(0x00000200),
        DT_CALCRECT = (uint)(0x00000400),
        DT_NOPREFIX = (uint)(0x00000800),
        DT_INTERNAL = (uint)(0x00001000),
        DT_EDITCONTROL = (uint)(0x00002000),
        DT_PATH_ELLIPSIS = (uint)(0x00004000),
        DT_END_ELLIPSIS = (uint)(0x00008000),
        DT_MODIFYSTRING = (uint)(0x00010000),
        DT_RTLREADING = (uint)(0x00020000),
        DT_WORD_ELLIPSIS = (uint)(0x00040000),
        DT_NOFULLWIDTHCHARBREAK = (uint)(0x00080000),
        DT_HIDEPREFIX = (uint)(0x00100000),
        DT_PREFIXONLY = (uint)(0x00200000),
    }
}
