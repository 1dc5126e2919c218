using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;

namespace DragonNet.HeaderManager
{
	/// <summary>
	/// ColumnCollection -- In TSDragon2, inherits from CollectionBase, now inherits
	/// from Collection<T>.  Manages a collection of Column objects, used mostly by
	/// Header.cs.
	/// </summary>
	public class ColumnCollection : System.Collections.ObjectModel.Collection<Column>
	{
		private WndPropertyPanel mDragon;	
		
		//the only constructor is internal so it can only used by WndPropertyPanel class
		internal ColumnCollection(WndPropertyPanel owner)
		{
			mDragon = owner;
		}
			
		public int Add(string name, int width, bool inPlaceEditable, int ID)
		{
			return Add(name, width, inPlaceEditable, ID, "");
		}
		public int Add(string name, int width, bool inPlaceEditable, int ID, string toolTipText)
		{
			// Count before adding is the index the new column gets, since Add appends.
			int returnValue = Count;
			Add(new Column( name, width, 0, inPlaceEditable, ID, toolTipText ));
			return returnValue;
		}
		public int Add(string name, int width, bool inPlaceEditable, int ID, string toolTipText, bool capitalizeHeaderText)
		{
			int returnValue = Count;
			Add(new Column( name, width, 0, inPlaceEditable, ID, toolTipText, capitalizeHeaderText ));
			return returnValue;
		}
		
		/// <summary>
		/// Returns the last column whose successor has a header index beyond the given one; it
		/// stays at 0 or below Count, and with one column it is 0.
		/// </summary>
		internal int HeaderIndexToColumnIndex(int headerIndex)
		{
			int i;
			for (i = 0; i < Count-1; i++)
			{
				// Compares the next column, so the index returned belongs to the last column at or
				// below headerIndex.
				Column curColumn = this[i+1];
				if (curColumn.HeaderIndex > headerIndex)
					break;
			}
			return i;
		}
		
		internal int GetHeaderColumn(int columnIndex)
		{
			Column thisColumn = this[columnIndex];
			int headerIndex = thisColumn.HeaderIndex;
			return HeaderIndexToColumnIndex(headerIndex);
		}
		
		public int GetNumHeaderColumns()
		{
			int numHeaderIndexes = 0;
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].HiddenInHeader)
					numHeaderIndexes++;
			}
			return (numHeaderIndexes);
		}
		
		private void SetHeaderIndexForInsert(Column columnToInsert)
		{
			// Determine the proper header index for the inserted column
			int index = columnToInsert.Index;
			int headerIndex = 0;
			if (index > 0)
			{
				Column prevColumn = this[index-1];
				// A hidden predecessor occupies no header slot, so the new column takes its header
				// index instead of the next one.
				headerIndex = prevColumn.HiddenInHeader ? prevColumn.HeaderIndex : prevColumn.HeaderIndex + 1;
			}
			columnToInsert.HeaderIndex = headerIndex;
		}
		
		/// <summary>
		/// Moves every column at the source header index to the column position of the target
		/// header index, with redrawing frozen while it runs.
		/// </summary>
		public void MoveColumns(int fromHeaderIndex, int toHeaderIndex)
		{
			if (fromHeaderIndex != toHeaderIndex)
			{
				using (new WndPropertyPanel.AutoFreezeUpdate(this.mDragon))
				{
					// Save the real columns
					System.Collections.Generic.List<Column> realColumns = new System.Collections.Generic.List<Column>();
					foreach (Column column in this)
					{
						if (column.HeaderIndex == fromHeaderIndex)
							realColumns.Add(column);
					}
					
					// Move the real columns to their new position
					int toColumnIndex = HeaderIndexToColumnIndex(toHeaderIndex);
					Column previousColumn = null;
					foreach (Column column in realColumns)
					{
						// Remove and Insert call RemoveItem and InsertItem, so header items and
						// indices are kept in sync.
						Remove(column);
						Insert(previousColumn == null ? toColumnIndex : previousColumn.Index + 1, column);
						previousColumn = column;
					}
				}
			}
		}
		
		//Id est -- the tree that the column collection belongs to.
		public WndPropertyPanel Owner
		{
			get { return mDragon; }
		}
		
		public int GetLeft(int columnIndex)
		{
			// Starts at minus the scroll offset, so the result is in on-screen coordinates; columns
			// hidden in the header still take their width in the rows.
			int left = -mDragon.HScrollPosition;
			for (int i = 0; i < columnIndex; i++)
			{
				left += this[i].Width;
			}
			return left;
		}
		
		public int GetRight(int columnIndex)
		{
			Column column = this[columnIndex];
			return GetLeft(columnIndex) + column.Width;
		}
		
		public int GetTotalColumnWidth()
		{
			int width = 0;
			foreach (Column column in this)
			{
				width += column.Width;
			}
			return width;
		}

        /// <summary>
        /// given the ID of a column (not the index), return the index into this collection
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int GetColumnIndexFromId(int ID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == ID)
                    return i;
			}
			return -1;
        }

		public Column GetColumnById(Enum ID)
		{
			return GetColumnById(Convert.ToInt32(ID, System.Globalization.CultureInfo.InvariantCulture));
		}
		public Column GetColumnById(int ID)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ID == ID)
					return this[i];
			}
			return null;
		}

		public bool Contains(Enum ID)
		{
			return Contains(Convert.ToInt32(ID, System.Globalization.CultureInfo.InvariantCulture));
		}

		public bool Contains(int ID)
		{
			foreach (Column loopColumn in this)
			{
				if( loopColumn.ID == ID )
					return true;
			}
			return false;
		}
		
		#region Adding and removing columns to/from the header control
		
		public void InsertColumnsIntoHeader()
		{
            foreach (Column column in this)
            {
                AddColumnToHeader(column);
            }
		}
		
		private void AddColumnToHeader(Column column)
		{
			// Only insert visible columns into the control
			if ( column.HiddenInHeader == false )
			{
				column.mHeader = mDragon.Header;
				
				// A header not yet created gets its items later, when its window is created.
				if (!mDragon.Header.Created)
				{
					// Will go into the control when the window is created
					int dummy = column.HeaderIndex;
				}
				else
				{
					// The header index must be set before this, which InsertItem does before
					// calling here.
					mDragon.Header.InsertItem(column.HeaderIndex, column.Item);
				}
			}
		}
		
		private void RemoveColumnFromHeader(Column column)
		{
			if ( column.HiddenInHeader == false )
			{
				mDragon.Header.DeleteItem(column.HeaderIndex);
				column.mHeader = null;
			}
		}
		
		#endregion
		
		//collection accessors
		protected override void InsertItem(int index, Column itemToInsert)
		{
			// Index and header index are set before the base insert, because the header item is
			// placed by that header index.
			itemToInsert.Index = index;
			SetHeaderIndexForInsert(itemToInsert);
			base.InsertItem (index, itemToInsert);
			AddColumnToHeader(itemToInsert);
			
			// Update indices of the following columns
			for (int i = index + 1; i < Count; i++)
			{
				Column column = this[i];
				column.Index = i;
				// Later columns move up one header slot only when the inserted column takes a
				// slot.
				if (!itemToInsert.HiddenInHeader)
					column.HeaderIndex += 1;
			}
			
			UpdateDragon();
		}
		
		protected override void RemoveItem(int index)
		{
			// Captured before removal so its header item can be deleted afterwards.
			Column removedColumn = this[index];
			base.RemoveItem (index);
			RemoveColumnFromHeader(removedColumn);
			
			// Update indices of the following columns
			for (int i = index; i < Count; i++)
			{
				Column column = this[i];
				column.Index = i;
				// Later columns move down one header slot only when the removed column had one.
				if (!removedColumn.HiddenInHeader)
					column.HeaderIndex -= 1;
			}
			UpdateDragon();
		}
		
		protected override void ClearItems()
		{
			// Deletes header items from the end so the remaining header indices stay valid while
			// deleting.
			for (int i = Count-1; i >= 0; i--)
				RemoveColumnFromHeader(this[i]);
			base.ClearItems ();
			UpdateDragon();
		}
		
		protected override void SetItem(int index, Column item)
		{
			// Replacing in place would skip the header bookkeeping done on insert and remove.
			throw new NotSupportedException("Setting columns is not supported. Use add/remove instead.");
		}
		
		private void UpdateDragon()
		{
			mDragon.UpdateHeaderBounds();
			if (mDragon.Visible)
				mDragon.ObjectStateChanged(mDragon.RootObject, StateChangeOptions.DestroyWindows);
		}
	}
}
