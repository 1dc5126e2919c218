using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand
{
    /// <summary>
    /// Filled by BeginPaint and handed back to EndPaint; the fields give it the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PAINTSTRUCT
    {
        public IntPtr hdc;
        public int fErase;
        public int rcPaintLeft;
        public int rcPaintTop;
        public int rcPaintRight;
        public int rcPaintBottom;
        public int fRestore;
        public int fIncUpdate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] rgbReserved;
    }
}
