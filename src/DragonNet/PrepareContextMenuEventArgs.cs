/*
 * Hands a context menu to handlers together with the row index, column ID and row data it was
 * raised for. Only the menu is writable, so a handler can replace it; the other values are fixed
 * at construction.
 */
using System;
using System.Windows.Forms;

namespace DragonNet
{
    public class PrepareContextMenuEventArgs : EventArgs
    {
        private int mRow;
        private int mColId;
        private Data mData;
        private ContextMenu mMenu;

        public PrepareContextMenuEventArgs ( ContextMenu menu, int row, int colId, Data rowData)
        {
            mMenu = menu;
            mRow = row;
            mColId = colId;
            mData = rowData;
        }

        public int EventRow
        {
            get
            {
                return mRow;
            }
        }

        public int EventColumnId
        {
            get
            {
                return mColId;
            }
        }

        public Data EventRowData
        {
            get
            {
                return mData;
            }
        }

        public ContextMenu ContextMenu
        {
            get
            {
                return mMenu;
            }
            // Accepts any value, null included, with no check.
            set
            {
                mMenu = value;
            }
        }
    }
}
