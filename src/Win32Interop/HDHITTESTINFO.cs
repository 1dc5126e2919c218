using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Win32Interop
{
    /// <summary>
    /// Structure used in a HD_HITTEST message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct HDHITTESTINFO
    {
        /// <summary>
        /// Holds the point to test, relative to the header control. On output, contains the client coordinates of the point.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pt")]
        public POINT pt;

        /// <summary>
        /// Receives a value indicating the result of a test. For a list of hit test values, see HEADER HIT TEST VALUES. Not every value returned in flags has a valid iItem associated with it. For more information, see Remarks.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "flags")]
        public uint flags;

        /// <summary>
        /// Receives the index of the item at the specified position. If the position is above or to the left of the leftmost item, the value of the iItem member will be -1.
        /// </summary>	
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "iItem")]
        public int iItem;

    }
}
