/*
 * Combinable per-column bit flags, plus a callback that receives a header item by reference along
 * with its index.
 */
using System;

namespace DragonNet.HeaderManager
{
    [Flags]
    public enum ColumnFlags
    {
        None = 0,
        InitiallyHidden = 1 << 0,
        VisibilityNotConfigurable = 1 << 1,
        InPlaceEditable = 1 << 2
    };

    public delegate void HdrMessage(ref Win32Interop.HDITEM_INT item, int itemIndex);
}
