using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Win32Interop
{
	/// <summary>
	/// The CharSet.Unicode layout marshals pszText as a wide string, so it pairs with the W
	/// messages, for example HDM_SETITEMW and HDM_GETITEMW. With a string field, retrieved text
	/// does not come back through this struct; use HDITEM_INT with its own buffer for that.
	/// cchTextMax is counted in characters.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	[SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	[SuppressMessage("Microsoft.Interoperability", "CA1301:AvoidDuplicateCOMGuids")]
	[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
	public struct HDITEM
	{
		/// <summary>
		/// Type: <c>UINT</c> 
		/// Set of flags that indicate the attributes to be changed or retrieved. Several members can be specified by using the logical OR operator. For more information, see HEADER ITEM MASK VALUES.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "mask")]
		public uint mask;

		/// <summary>
		/// Type: <c>int</c> 
		/// Width, in pixels, of the item.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cxy")]
		public int cxy;

		/// <summary>
		/// Type: <c>LPTSTR</c> 
		/// Address of a buffer containing the text of the item if the structure is used to set item information, or the address of a buffer to receive the text of the item if the structure is used to retrieve item information. For retrieval operations, an application must set this member to NULL if it needs only the font, image, state, or width of an item.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pszText")]
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pszText;

		/// <summary>
		/// Type: <c>HBITMAP</c> 
		/// Handle of a bitmap representing the item. This member is ignored if the header control does not have the HDF_BITMAP. You must set this member if the header control has the HDF_BITMAP_ON_RIGHT style and the HDF_BITMAP style is set for the item.
		/// </summary>
		[MarshalAs(UnmanagedType.SysInt)]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "hbmp")]
		public IntPtr hbm;

		/// <summary>
		/// Type: <c>int</c> 
		/// Size, in bytes, of the buffer pointed to by the pszItem member. 
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cchTextMax")]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		public int cchTextMax;

		/// <summary>
		/// Type: <c>int</c> 
		/// Alignment of the item. For possible values, see HEADER ITEM FORMAT VALUES.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "fmt")]
		public int fmt;

		/// <summary>
		/// Type: <c>LPARAM</c> 
		/// 32-bit value to associate with the item.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "lParam")]
		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr lParam;

		/// <summary>
		/// Type: <c>int</c> 
		/// Index of an item's image in an image list. This member is ignored if the header control does not have the HDF_BITMAP. You must set this member if the header control has the HDF_BITMAP_ON_RIGHT style and the HDF_BITMAP style is set for the item.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "iImage")]
		public int iImage;

		/// <summary>
		/// Type: <c>int</c> 
		/// Zero-based position of the item in the display order of the header. If an application sets items in left-to-right order, their order values correspond directly to their position in the header, stored in the iItem member of the NMHEADER structure. Applications that use them must convert these values to positions on demand.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "iOrder")]
		public int iOrder;
	}
}
