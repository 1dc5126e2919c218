using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// A helper class that'll change the cursor while you hold a reference to it.
    /// Dispose it to restore the cursor.
    /// </summary>
    public class AutoWaitCursor : IDisposable
    {
        private Cursor mPreviousCursor;
        /// <summary>
        /// A helper class that'll change the cursor while you hold a reference to it.
        /// Dispose it to restore the cursor.
        /// </summary>
        /// <param name="cursor">The cursor to change to</param>
        public AutoWaitCursor( Cursor cursor)
        {
            // Captured before the switch so Dispose puts back whatever cursor was current, not a
            // default; nested instances must be disposed in reverse order to restore correctly.
            mPreviousCursor = Cursor.Current;
            Cursor.Current = cursor;
        }

        /// <summary>
        /// A helper class that'll change the cursor while you hold a reference to it.
        ///  Dispose it to restore the cursor. Sets the cursor to a wait cursor.
        /// </summary>
        public AutoWaitCursor() : this (Cursors.WaitCursor)
        {

        }

        /// <summary>
        /// Restores the original cursor.
        /// </summary>
        public void Dispose()
        {
            // Restores unconditionally, so a cursor change made by other code while this object
            // was alive is overwritten.
            Cursor.Current = mPreviousCursor;
        }
    }
}
