using System;
using System.Windows.Forms;
using System.Linq;

namespace DragonNet.HeaderManager
{
	/// <summary>
	/// ConfigurableColumnCollection manages the list of columns for the user
	/// to configure, via the right click context menu options in WndPropertyPanel.
	/// </summary>
	public class ConfigurableColumnCollection : System.Collections.ObjectModel.Collection<ConfigurableColumn>
	{
		private WndPropertyPanel mDragon;
		
		//the only constructor is internal so it can only used by WndPropertyPanel class
		internal ConfigurableColumnCollection(WndPropertyPanel owner)
		{
			mDragon = owner;
		}

		/// <summary>
		/// Adds a new coord column to the Collection. This also adds it as a dragon column (hidden).
		/// </summary>
		/// <param name="name">The name/text of the column.</param>
		/// <param name="initialWidth">the width of the coord column, and coordinates column.</param>
		/// <param name="ID">the ID of the column.</param>
		/// <returns>The new coords column  added to the collection.</returns>
		public ConfigurableColumn Add(string name, int initialWidth, int ID)
		{
			return Add(name, initialWidth, ID, ColumnFlags.None);
		}

		/// <summary>
		/// Adds a new column to collection with the column flags specified.
		/// </summary>
		/// <param name="name">The name/text of the column.</param>
		/// <param name="initialWidth">the width of the column.</param>
		/// <param name="ID">the ID of the column. </param>
		/// <param name="flags">flags indicating, whether it is in place editable or can it can be seen in tree.</param>
		/// <returns>The new coords column added to the collection.</returns>
		public ConfigurableColumn Add(string name, int initialWidth, int ID, ColumnFlags flags)
		{
			bool visible		= (flags & ColumnFlags.InitiallyHidden) == 0;
			bool inPlaceEditable = (flags & ColumnFlags.InPlaceEditable) != 0;
			
			ConfigurableColumn newColumn = new ConfigurableColumn(name, initialWidth, ID, inPlaceEditable);
			// The column is added before Visible is set, because Visible does nothing while the
			// column has no owner.
			newColumn.CanChangeVisibility = (flags & ColumnFlags.VisibilityNotConfigurable) == 0;
			
			this.Add(newColumn);
			newColumn.Visible = visible;
			return newColumn;
		}

		/// <summary>
		/// find a column based on its ID -- hides the lower level dragon column item.
		/// </summary>
		/// <param name="columnID"></param>
		public ConfigurableColumn Find(int columnID)
		{
			// Returns null when no column has that ID; with duplicate IDs the first wins.
			return Enumerable.FirstOrDefault(this, (ConfigurableColumn configColumn) => { return configColumn.Column.ID == columnID; } );
		}
		
		internal bool GetVisible(ConfigurableColumn configColumn)
		{
			return mDragon.Columns.Contains(configColumn.Column);
		}
		
		internal void SetVisible(ConfigurableColumn configColumn, bool visible)
		{
			if (visible)
			{
				// Search back to find the first visible column
				int index = 0;
				for (int j = this.IndexOf(configColumn) - 1; j >= 0; j--)
				{
					ConfigurableColumn prevColumn = this[j];
					if (mDragon.Columns.Contains(prevColumn.Column))
					{
						index = mDragon.Columns.IndexOf(prevColumn.Column) + 1;
						break;
					}
				}
				
				// Make it visible
				configColumn.Column.Width = configColumn.InitialWidth;
				mDragon.Columns.Insert(index, configColumn.Column);
			}
			else
			{
				mDragon.RemoveColumn(configColumn.Column);
			}
		}
		
		//collection accessors
		protected override void InsertItem(int index, ConfigurableColumn item)
		{
			// Owner is set on insert and cleared on remove or clear, so Visible only works while
			// the column is in a collection.
			item.Owner = this;
			base.InsertItem (index, item);
		}
		
		protected override void RemoveItem(int index)
		{
			this[index].Owner = null;
			base.RemoveItem (index);
		}
		
		protected override void ClearItems()
		{
			foreach (ConfigurableColumn loopColumn in this)
			{
				loopColumn.Owner = null;
			}
			base.ClearItems ();
		}
		
		protected override void SetItem(int index, ConfigurableColumn item)
		{
			throw new NotSupportedException("Setting columns is not supported. Use add/remove instead.");
		}
	}

	/// <summary>
	/// The ConfigurableColumn contains the width and name as well as whether the column
	/// can be displayed at start up and whether it is in place editable or not. Column
	/// also has the menu item and text fields.
	/// </summary>
	public class ConfigurableColumn
	{
		private ConfigurableColumnCollection mOwner;
		private Column mColumn;
		private int mInitialWidth;
		private bool mCanChangeVisibility;
		private string mMenuItemText;
		
		/// <summary>
		/// Wraps a Column with minimum width 0; the name also becomes the menu text.
		/// </summary>
		public ConfigurableColumn(string name, int initialWidth, int ID, bool inPlaceEditable)
		{
			mColumn = new Column(name, initialWidth, 0, inPlaceEditable, ID);
			mMenuItemText = name;
			mInitialWidth = initialWidth;
		}
		
		//the only accessor is internal so it can only set by Coords Collection Class
		internal ConfigurableColumnCollection Owner
		{
			set { mOwner = value; }
		}

		/// <summary>
		/// To check whether the column is visible or not.
		/// </summary>
		public bool Visible
		{
			get { return mOwner != null && mOwner.GetVisible(this); }
			set 
			{
				// Compares with the current state, so setting the same value does not insert a
				// duplicate column.
				if (mOwner != null && value != Visible)
					mOwner.SetVisible(this, value);
			}
		}

		/// <summary>
		/// Reference to the column object.
		/// </summary>
		public Column Column
		{
			get { return mColumn; }
		}

		/// <summary>
		/// To check if whether the visiblity of column can be changed.
		/// In a context menu of tree, if this is false, the column item
		/// will not be shown up.
		/// </summary>
		public bool CanChangeVisibility
		{
			get { return mCanChangeVisibility; }
			set { mCanChangeVisibility = value; }
		}
    
		public int InitialWidth
		{
			get
			{
				return mInitialWidth;
			}
			set
			{
				mInitialWidth = value;
			}
		}
    
		public string MenuItemText
		{
			get { return mMenuItemText; }
			set { mMenuItemText = value; }
		}
	}
}
