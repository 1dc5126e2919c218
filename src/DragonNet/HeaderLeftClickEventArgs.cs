/*
 * Reports a left click on a column header with the column ID and a sort order, both fixed at
 * construction and read-only.
 */
using System;
using System.Windows.Forms;

namespace DragonNet
{
    public class HeaderLeftClickEventArgs : EventArgs
    {
        int mColumnID;
        SortOrder mSortOrder;

        public HeaderLeftClickEventArgs(int columnID, SortOrder sortOrder)
        {
            mColumnID = columnID;
            mSortOrder = sortOrder;
        }

        public int ColumnID
        {
            get { return mColumnID; }
        }

        public SortOrder SortOrder
        {
            get { return mSortOrder; }
        }
    }
}
