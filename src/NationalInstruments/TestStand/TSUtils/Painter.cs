using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32Interop;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Begins painting a control on creation and ends painting on Dispose().
    /// </summary>
    public class Painter : IDisposable
    {
        private Control mControl;
        private Graphics mGraphics;
        private PAINTSTRUCT mPS;

        public Painter(Control c)
        {
            mControl = c;
            // BeginPaint validates the update region and fills mPS; EndPaint in Dispose must be
            // called with the same structure.
            WindowsFunction.BeginPaint(new HandleRef(mControl, mControl.Handle), ref mPS);
            // This Graphics is disposed by Dispose, before painting ends.
            mGraphics = Graphics.FromHwnd(mControl.Handle);
        }

        public void Dispose()
        {
            if (mGraphics != null)
            {
                mGraphics.Dispose();
                mGraphics = null;
            }
            WindowsFunction.EndPaint(new HandleRef(mControl, mControl.Handle), ref mPS);
        }

        /// <summary>
        /// The graphics to paint the control with.
        /// </summary>
        public Graphics Graphics
        {
            get { return mGraphics; }
        }
    }
}
