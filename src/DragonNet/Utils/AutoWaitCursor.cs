using System;
using System.Windows.Forms;

namespace DragonNet.Utils
{
	/// <summary>
	/// Declare a variable of this type so that the wait cursor doesn't need to be undone
	/// if an exception occurs. Example:
	///		using (AutoWaitCursor cw = new AutoWaitCursor())
	///		{
	///		}
	/// This creates an instance of AutoWaitCursor which goes out of scope at the closing brace,
	/// whereby it calls Dispose() which resets the wait cursor, even if an exception occurs.
	/// </summary>
	internal class AutoWaitCursor : IDisposable
	{	
		/// <summary>
		/// Saved on construction so Dispose restores the cursor in effect before this one, not a
		/// default.
		/// </summary>
		private Cursor mPreviousCursor;
	
		public AutoWaitCursor(Cursor cursor)
		{
			mPreviousCursor = Cursor.Current;
			Cursor.Current = cursor;
		}

		public AutoWaitCursor() : this(Cursors.WaitCursor)
		{
		}

		public void Dispose()
		{
			Cursor.Current = mPreviousCursor;
		}
	}
}
