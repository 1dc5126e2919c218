using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    /// <summary>
    /// The head of a native message record that a control is handed in lParam; hwnd keeps the
    /// native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
    }
}
