/*
 * Win32 header-control interop: the HDLAYOUT pointer pair for HDM_LAYOUT, the HDM message numbers,
 * GetGuiResources object selectors, and the hit-test flags returned in HDHITTESTINFO.flags after
 * HDM_HITTEST.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Win32Interop
{
	/// <summary>
	/// Both fields are raw pointers, so the caller allocates the RECT and WINDOWPOS blocks in
	/// unmanaged memory and keeps them alive until HDM_LAYOUT returns.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	[SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	[SuppressMessage("Microsoft.Interoperability", "CA1301:AvoidDuplicateCOMGuids")]
	[StructLayout( LayoutKind.Sequential )]
	public struct HDLAYOUT
	{
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pRect")]
		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr pRect;

		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pRect")]
		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr pWindowPos;
	}

	/// <summary>
	/// Each message is an offset from HDM_FIRST; for example, HDM_SETITEMW is 0x1200 + 12, which is
	/// 0x120C.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
	public enum HeaderMessages : int
	{
		HDM_FIRST = 0x1200,
		HDM_SETITEMW = HDM_FIRST + (12),
		HDM_SETIMAGELIST = (HDM_FIRST + 8),
		HDM_INSERTITEM = (HDM_FIRST + 10),
		HDM_DELETEITEM = (HDM_FIRST + 2),
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Value doesn't have a namespace like representation.")]
		HDM_LAYOUT = (HDM_FIRST + 5),
		/// <summary>
		/// HDM_GETITEMW is 0x1200 + 11 = 0x120B; the W messages pair with HDITEM, whose text is
		/// marshaled as UTF-16.
		/// </summary>
		HDM_GETITEMW = (HDM_FIRST + 11),
		HDM_HITTEST = (HDM_FIRST + 6),
		HDM_GETITEMRECT = (HDM_FIRST + 7)
	}

	/// <summary>
	/// Pass one value per GetGuiResources call; the PEAK values ask for the highest count reached
	/// rather than the current count.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
	public enum GR_GuiObjectType : uint
	{
		GR_GDIOBJECTS = 0,
		GR_USEROBJECTS = 1,
		GR_GDIOBJECTS_PEAK = 2,
		GR_USEROBJECTS_PEAK = 4
	}


    /// <summary>
    /// Flags can combine, so test bits with a mask rather than with equality.
    /// </summary>
    [FlagsAttribute]
    public enum HeaderHitTestMask : uint
    {
        HHT_NOWHERE = 0x0001,
        HHT_ONHEADER = 0x0002,
        HHT_ONDIVIDER = 0x0004,
        HHT_ONDIVOPEN = 0x0008,
        HHT_ABOVE = 0x0100,
        HHT_BELOW = 0x0200,
        HHT_TORIGHT = 0x0400,
        HHT_TOLEFT = 0x0800
    }
}
