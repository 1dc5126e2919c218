using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Win32Interop;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Provides an easy to use RAII object for disabling painting in a control. On Dispose() painting resumes and a
    /// complete invalidate is sent.
    /// </summary>
    public sealed class DisablePainting : IDisposable
    {
        private Control mControl;
        private HandleRef mHandleRef;

        /// <summary>
        /// Intializes the control painting is to be disable for. If the control does not have a created window this
        /// object does nothing. It's safe to use when control isn't created yet.
        /// </summary>
        /// <param name="control"></param>
        public DisablePainting(Control control)
        {
            mControl = control;

            // Without a created handle mHandleRef stays default with a zero Handle, which is what
            // Dispose tests to skip re-enabling.
            if (mControl.IsHandleCreated)
            {
                mHandleRef = new HandleRef(mControl, mControl.Handle);
                // WM_SETREDRAW with a zero wParam turns redrawing off; nothing is painted until
                // Dispose sends a non-zero value.
                WindowsFunction.SendMessage(mHandleRef, (int)WindowMessages.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Enables painting and notifies the control to redraw itself completely
        /// </summary>
        public void Dispose()
        {
            if( mHandleRef.Handle != IntPtr.Zero)
            {
                WindowsFunction.SendMessage(mHandleRef, (int)WindowMessages.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                // Re-enabling redraw does not repaint by itself, so the control and its children
                // are invalidated to show changes made while suspended.
                mControl.Invalidate(true);
            }
        }
    }
}
