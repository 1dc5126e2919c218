using System;
using System.Windows.Forms;
using static NationalInstruments.TestStand.TSUtils.TSToolTip;

namespace DragonNet.HeaderManager
{
    /// <summary>
	/// One column represents a column in the tree, used to specify name, width
	/// etc. Each tree has a ColumnCollection of Column objects, which each represent
	/// a column visible in the tree.
	/// </summary>
	public class Column
	{
		private int mID;
		private int mMinimumWidth;
        private int mMaximumWidth;
		private bool mInPlaceEdit;
		/// <summary>
		/// Cached header item; the setters change this first, so state survives while the column is
		/// hidden or not yet in a header.
		/// </summary>
		private Win32Interop.HDITEM mItem;
		private bool mHiddenInHeader;
		private int mIndex;
		private int mHeaderIndex;
		private bool mCapitalizeHeaderText;
		internal HeaderControl mHeader;
		
		private TSToolTipFlags mToolTipFlags;
		private string mToolTipText;
		
		//-----------------------------------------------------------
		// Constructors.
		//	All constructors end up calling the GeneralConstructor() function
		//	which initializes the column.
		//-----------------------------------------------------------
		public Column (string name, int width, int minWidth, bool inPlaceEditable, int ID)
		{
			// Index -1 and a null header mean the column starts outside any collection and header
			// control.
			GeneralConstructor (name, width, minWidth, inPlaceEditable, ID, -1, null, "", true);
		}
		
		public Column (string name, int width, int minWidth, bool inPlaceEditable, int ID, string toolTipText)
		{
			GeneralConstructor (name, width, minWidth, inPlaceEditable, ID, -1, null, toolTipText, true);
		}
		
		public Column (string name, int width, int minWidth, bool inPlaceEditable, int ID, string toolTipText, bool capitalizeHeaderText)
		{
			GeneralConstructor (name, width, minWidth, inPlaceEditable, ID, -1, null, toolTipText, capitalizeHeaderText);
		}
		
		//-----------------------------------------------------------
		// Set the various members and then initialize the HDITEM object.
		//-----------------------------------------------------------
		private void GeneralConstructor(string name, int width, int minWidth, bool inPlaceEditable, int ID, int index, HeaderControl header, string toolTipText, bool capitalizeHeaderText)
		{
			mInPlaceEdit = inPlaceEditable;
			mMinimumWidth = minWidth;
			// -1 means no maximum; SetWidth checks for it before clipping.
			mMaximumWidth = -1; //no maxWidth
			mCapitalizeHeaderText = capitalizeHeaderText;
	        
			// If the user specifies a width that is less than the length of the string, then
			//	update the width so that the entire column header can always be seen when the tree first opens.
			//	A width of zero is left alone, since sometimes the column header has no width
			//	because the intent is never to show the column header.
			if( width > 0 && name != null )
                width = Math.Max(width, name.Length * 10);
	
			mToolTipText = toolTipText;
			mToolTipFlags = TSToolTipFlags.None;
			
			mItem = new Win32Interop.HDITEM();
			mItem.mask = (uint)(Win32Interop.HeaderItemMask.HDI_TEXT | Win32Interop.HeaderItemMask.HDI_WIDTH | Win32Interop.HeaderItemMask.HDI_FORMAT);
			mItem.fmt = GetDefaultFormat();
			mItem.iOrder = index;
			mIndex = index;
			this.ID = ID;
			mHeader = header;
			
			// Name goes before width so the widened width is the one applied; neither is sent to
			// the control yet.
			SetName(name, false);
			SetWidth(width, false);
		}
        /// <summary>
        /// returns the new width that the column got clipped to due to minWidth or maxWidth limits.
        /// </summary>
        /// <param name="width">width proposed for this column</param>
        /// <param name="bApply">whether to apply the new width now, or save it for when beginning of column becomes visible</param>
        /// <returns>passed width, clipped to min and max widths</returns>
		public int SetWidth(int width, bool bApply /* true to update control's header */)
		{	// trap for bad values of width.
			// The minimum is applied before the maximum, so if the maximum is below the minimum
			// the maximum wins.
			int possibleWidth = Math.Max(width, mMinimumWidth);
            if(mMaximumWidth != -1)
			    possibleWidth = Math.Min(possibleWidth, mMaximumWidth);

			// Update and save the new HDITEM
			if (bApply && !mHiddenInHeader && mHeader != null && mHeader.Handle != IntPtr.Zero)
			{
				// Only the width mask is set, so the control leaves the other item fields alone.
				Win32Interop.HDITEM item = new Win32Interop.HDITEM();
				item.mask = (uint)Win32Interop.HeaderItemMask.HDI_WIDTH;
				item.cxy = possibleWidth;
				mHeader.SetItem(mHeaderIndex, item);
			}
			
			mItem.cxy = possibleWidth;
			return mItem.cxy;
		}
		
		// Default format for header items (in the HDITEM style of constants)
		private int GetDefaultFormat()
		{
			return (int)Win32Interop.HeaderItemFormat.HDF_STRING;
		}
		
		//-----------------------------------
		// func called to change the column's name
		// By convention, the column's name shows up in all-capital
		// letters, which we do here.
		//-----------------------------------
		private void SetName(string name, bool bApply /* true to update control's header */)
		{
			// Null names fail here; the stored text is upper-cased, so Name returns the
			// capitalized form.
			mItem.pszText = mCapitalizeHeaderText? name.ToUpper() : name;
			// An empty name clears the text mask and string format bits.
			SetProperty(name != "", Win32Interop.HeaderItemMask.HDI_TEXT, Win32Interop.HeaderItemFormat.HDF_STRING);
			if (bApply && !mHiddenInHeader && mHeader != null)
				mHeader.SetItem(mHeaderIndex, mItem);
		}
		
		private void SetImageIndex( int imageIndex )
		{
			mItem.iImage = imageIndex;
			// -1 means no image and clears the image mask and format.
			SetProperty(imageIndex != -1, Win32Interop.HeaderItemMask.HDI_IMAGE, Win32Interop.HeaderItemFormat.HDF_IMAGE);
			if (!mHiddenInHeader && mHeader != null)
				mHeader.SetItem(mHeaderIndex, mItem);
		}
		
		private void SetImageOnRight( bool imageOnRight )
		{
			// A zero mask changes only the format bit, leaving the item mask alone.
			SetProperty(imageOnRight, 0, Win32Interop.HeaderItemFormat.HDF_BITMAP_ON_RIGHT);
			if (!mHiddenInHeader && mHeader != null)
				mHeader.SetItem(mHeaderIndex, mItem);
		}
		
		//helper function to set/clear property on/off in HDITEM item
		private void SetProperty(bool bSet, Win32Interop.HeaderItemMask mask, Win32Interop.HeaderItemFormat fmt)
		{
			// Sets or clears the given mask and format bits together so they stay consistent.
			if( bSet )
			{
				mItem.mask |= (uint)mask;
				mItem.fmt |= (int)fmt;
			}
			else
			{
				mItem.mask &= ~(uint)mask;
				mItem.fmt &= ~(int)fmt;
			}
		}
		
		//sets a column to or from being hidden.  This impacts the mHeaderIndex value.
		private void SetHiddenInHeader( bool hiddenInHeader )
		{
			mHiddenInHeader = hiddenInHeader;
			// HeaderIndex is reset to -1 when visibility changes; the owning collection must
			// assign it again.
			HeaderIndex = -1;
		}
		
		private void SetSortOrder(SortOrder sortOrder)
		{
			// Both sort arrows are cleared first, so at most one is ever set.
			SetProperty(false, 0, Win32Interop.HeaderItemFormat.HDF_SORTDOWN | Win32Interop.HeaderItemFormat.HDF_SORTUP);
			Win32Interop.HeaderItemFormat headerSortOrder;
			switch (sortOrder)
			{
				case SortOrder.Descending:
					headerSortOrder = Win32Interop.HeaderItemFormat.HDF_SORTDOWN;
					break;
				case SortOrder.Ascending:
					headerSortOrder = Win32Interop.HeaderItemFormat.HDF_SORTUP;
					break;
				default:
					headerSortOrder = 0;
					break;
			}
			
			SetProperty(true, 0, headerSortOrder);
			if (!mHiddenInHeader && mHeader != null)
				mHeader.SetItem(mHeaderIndex, mItem);
		}
		
		/// <summary>
		/// returns the sort order as indicated by the header control
		/// </summary>
		/// <returns></returns>
		private SortOrder GetSortOrder()
		{
			// SORTUP is tested first, so if both bits were somehow set the result is Ascending.
			if ((mItem.fmt & (int)Win32Interop.HeaderItemFormat.HDF_SORTUP) != 0)
				return SortOrder.Ascending;
			else if ((mItem.fmt & (int)Win32Interop.HeaderItemFormat.HDF_SORTDOWN) != 0)
				return SortOrder.Descending;
			else
				return SortOrder.None;
		}

		#region Properties
		/// <summary>
		/// is text centered in column header
		/// </summary>
		public bool CenterHeaderContent
		{
			get { return ((mItem.fmt & (int)Win32Interop.HeaderItemFormat.HDF_CENTER) != 0); }
			set 
			{
				// Unlike the other setters, this pushes to the control even when hidden in the
				// header.
				SetProperty(value, 0, Win32Interop.HeaderItemFormat.HDF_CENTER);
				if( mHeader != null )
					mHeader.SetItem(mHeaderIndex, mItem);
			}
		}
		
		public string Name
		{
			get { return mItem.pszText; }
			set 
			{
				SetName(value, true);
			}
		}

		/// <summary>
		/// Controls how the the tool tip should appear. See <see cref="TSToolTip.TSToolTipFlags"/> for details. 
		/// </summary>
		public TSToolTipFlags ToolTipFlags
		{
			get
			{
				return mToolTipFlags;
			}
			set
			{
				mToolTipFlags = value;
			}
		}		
		
		/// <summary>
		/// Text to show on a tool tip when the mouse hovers over a subitem. 
		/// </summary>
		public string ToolTipText
		{
			get
			{
				return mToolTipText;
			}
			set
			{
				mToolTipText = value;
			}
		}		
		
		/// <summary>
		/// Indicates if tool tip text is defined. ToolTipFlags has no defined meaning when HasToolTipText is false. 
		/// </summary>
		public bool HasToolTipText
		{
			get
			{
				return String.IsNullOrEmpty( mToolTipText ) == false;
			}
		}		
		
		public int ID
		{
			get { return mID; }
			set { mID = value; }
		}
		
		public int Width
		{
			get { return mItem.cxy; }
			set 
			{
				SetWidth(value, true);
			}
		}

		public int MinimumWidth
		{
			get { return mMinimumWidth; }
			set { mMinimumWidth = value; }
		}

        public int MaximumWidth
        {
            get { return mMaximumWidth; }
            set { mMaximumWidth = value; }
        }

        public bool InPlaceEditable
        {
            get { return mInPlaceEdit; }
        }
		
		/// <summary>
		/// -1 means no image.
		/// </summary>
		public int ImageIndex
		{
			get { return mItem.iImage; }
			set { SetImageIndex(value); }
		}
		
		public bool ImageOnRight
		{
			get { return (mItem.fmt & (int)Win32Interop.HeaderItemFormat.HDF_BITMAP_ON_RIGHT) != 0; }
			set { SetImageOnRight(value); }
		}
		
        // Index into a column collection, is -1 if not in a collection
		internal int Index
		{
			get { return mIndex; }
			set { mIndex = value; }
		}

		// Index of the column out of those shown in the header control, -1 ifaren't member in a column collection, 
		//  or isn't shown in the header.
		internal int HeaderIndex
		{
			get { return mHeaderIndex; }
			set { mHeaderIndex = value; }
		}
		
		/// <summary>
		/// HDITEM is a struct here in interop style, so callers get a copy; changes must go through
		/// the setters.
		/// </summary>
		internal Win32Interop.HDITEM Item
		{
			get { return mItem; }
		}
		
		//true if hidden in header control
		public bool HiddenInHeader
		{
			get { return mHiddenInHeader; }
			set { SetHiddenInHeader(value); }
		}

		public SortOrder SortOrder
		{
			get { return GetSortOrder(); }
			set { SetSortOrder(value); }
		}
		#endregion
	}
}
