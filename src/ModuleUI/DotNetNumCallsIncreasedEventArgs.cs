using System;

namespace ModuleUI
{
    /// <summary>
    /// Provides information concerning the mNumCalls increasing and what index it increased to.
    /// </summary>
    public class DotNetNumCallsIncreasedEventArgs : EventArgs
    {
        /// <summary>
        /// Index of the first added call; calls below it were there before.
        /// </summary>
        private int mFirstNewCallIndex = 0;

        /// <summary>
        /// Construct a DotNetNumCallsIncreasedEventArgs.
        /// </summary>
        /// <param name="firstNewCallIndex"> The index where the number of invocation panels began increasing.</param>
        public DotNetNumCallsIncreasedEventArgs(int firstNewCallIndex)
        {
            mFirstNewCallIndex = firstNewCallIndex;
        }

        /// <summary>
        /// The index where the number of invocation panels began increasing.
        /// </summary>
        public int FirstNewCallIndex
        {
            get { return mFirstNewCallIndex; }
        }
    }
}
