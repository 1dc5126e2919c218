using System;

namespace DragonNet.Utils
{
    /// <summary>
    /// AutoBool holds a boolean value that is inverted when the object is disposed,
    /// so it can be used in "using" statements. For example:
    /// <code>
    /// using (AutoBool flag = AutoBool.AutoValue(true))
    /// {
    ///     // flag.Value is true here, and becomes false when the scope ends
    /// }
    /// </code>
    /// The Empty instance is never changed by Dispose.
    /// </summary>
    public class AutoBool : IDisposable
    {
        #region members and single object interfaces

        /// <summary>
        /// Each Dispose flips this value, so disposing twice restores the original.
        /// </summary>
        private bool mValue;

        private AutoBool(bool val)
        {
            mValue = val;
        }

        public static AutoBool AutoValue(bool val)
        {
            return new AutoBool(val);
        }
        
        #endregion
        
        #region IDisposable

        public void Dispose()
        {
            // Empty is shared, so it must never flip or every user of it would see the change.
            if( this != Empty )
                mValue = !mValue;	
        }

        #endregion

        #region static members

        /// <summary>
        /// the "null" auto value, which has no effect on dispose.
        /// </summary>
        public static AutoBool Empty = new AutoBool(false);

        #endregion
        
        #region Properties
        public bool Value
        {
            get { return mValue; }
        }
        #endregion
    }
}
