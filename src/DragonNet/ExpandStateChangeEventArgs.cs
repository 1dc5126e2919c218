/*
 * Carries one row's data and the expand state it is moving to; deriving from CancelEventArgs lets
 * a handler set Cancel.
 */
using System.ComponentModel;

namespace DragonNet
{
    public class ExpandStateChangeEventArgs : CancelEventArgs
    {
        Data mData;
        bool  mExpanded;

        public ExpandStateChangeEventArgs( Data rowData, bool bExpanded )
        {
            mData = rowData;
            mExpanded = bExpanded;
        }

        public Data RowData
        {
            get { return mData; }
        }

        public bool Expanded
        {
            get { return mExpanded; }
        }

        /// <summary>
        /// Always the negation of Expanded.
        /// </summary>
        public bool Collapsed
        {
            get { return !mExpanded; }
        }
    }
}
