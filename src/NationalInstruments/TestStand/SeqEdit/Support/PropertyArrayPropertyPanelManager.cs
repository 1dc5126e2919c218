/*
 * Drives a property panel control that shows an array of property objects as rows. It registers
 * itself as the control's manager, owns the root data, and keeps a table from integer column ID to
 * the cell bound to that column. RefreshContents swaps the root's collection accessor and redraws.
 * DelayRefresh defers the redraw through the control, whose DelayedRefresh event calls Refresh.
 * Lookup strings are parsed as ArrayLookupString plus a bracketed index, with
 * ChildArrayLookupString for nested levels; FindLocation and GotoProperty use this parsing to
 * decide whether and where a property is shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class PropertyArrayPropertyPanelManager : IPropertyPanelManager, ISupportsFindLocation

	{
        private PropertyPanelControl mPropertyPanelControl;
        private PropertyArrayRootData mRootData;
        /// <summary>
        /// Keyed by integer column ID; AddColumn overwrites any cell already stored under the same
        /// ID.
        /// </summary>
        private Hashtable mColumnsTable;
		private string mArrayLookupString;
		private string mChildArrayLookupString;
		
		public PropertyArrayPropertyPanelManager (PropertyPanelControl propertyPanelControl)
		{
            mPropertyPanelControl = propertyPanelControl;
            mPropertyPanelControl.Manager = this;

            mRootData = new PropertyArrayRootData (this);
            mColumnsTable = new Hashtable();

            propertyPanelControl.DelayedRefresh += new EventHandler (propertyPanelControl_DelayedRefresh);
        }

        public PropertyPanelControl PropertyPanelControl
        {
            get { return mPropertyPanelControl; }
        }

		public string ArrayLookupString
		{
			get {return mArrayLookupString;}
			set {mArrayLookupString = value;}
		}

		public string ChildArrayLookupString
		{
			get {return mChildArrayLookupString;}
			set {mChildArrayLookupString = value;}
		}
		
		public PropertyArrayRootData RootData
		{
			get { return mRootData; }
			set { mRootData = value; }
		}

        protected Hashtable ColumnsTable
        {
            get { return mColumnsTable; }
        }

		public void AddColumn (DragonNet.HeaderManager.Column column, PropertyPanelCell cellBinder)
		{
			AddColumn(column.ID, cellBinder);
		}

		public void AddColumn (Enum columnID, PropertyPanelCell cellBinder)
		{
			AddColumn(Convert.ToInt32(columnID), cellBinder);
		}
		
		public void AddColumn (int columnID, PropertyPanelCell cellBinder)
		{
            // Each stored cell is given this panel's control before it is registered.
            cellBinder.PropertyPanelControl = PropertyPanelControl;
            ColumnsTable[columnID] = cellBinder;
        }

		public PropertyPanelCell GetPropertyPanelCell (Enum columnID)
		{
			return GetPropertyPanelCell (Convert.ToInt32(columnID));
		}

		public PropertyPanelCell GetPropertyPanelCell (int columnID)
		{
			return mColumnsTable[columnID] as PropertyPanelCell;
		}
		
		public void RefreshContents (IPropertyCollectionAccessor collectionAccessor)
		{
            mRootData.CollectionAccessor = collectionAccessor;
            Refresh();
		}

        /// <summary>
        /// Queues a refresh so that all of the UndoControls have the opportunity to clean up things
        /// as necessary at the end of the edit.
        /// </summary>
        public void DelayRefresh()
        {
            mPropertyPanelControl.DelayRefresh();
        }

        public void Refresh()
        {
            // The control is marked valid and its stored exception cleared before the rebuild, so
            // an earlier error state does not carry over.
            PropertyPanelControl.IsValid = true;
            mPropertyPanelControl.ClearException();
            mPropertyPanelControl.RefreshContents(mRootData);
        }

		public IPropertyObjectAccessor SelectedObjectAccessor
		{
            get
            {
                // Null when nothing is selected or the first selected item is not row data, such
                // as the incompatible-values row.
                if (mPropertyPanelControl.FirstSelectedItem != null)
                {
                    PropertyArrayRowData data = mPropertyPanelControl.FirstSelectedItem as PropertyArrayRowData;
                    if (data != null)
                        return data.PropertyObjectAccessor;
                }
                return null;
            }
		}

        private void propertyPanelControl_DelayedRefresh(object sender, EventArgs e)
        {
            Refresh();
        }

		private static int ParseArrayIndex (string lookupString)
		{
			// Reads the text between the first '[' and the first ']'. "[3].Name" gives 3; "[x]",
			// "[]" or a string missing either bracket give -1.
			int index = -1;

			int leftBracketIndex = lookupString.IndexOf ('[');
			int rightBracketIndex = lookupString.IndexOf (']');
			if (leftBracketIndex != -1 && rightBracketIndex != -1)
			{
				string indexString = lookupString.Substring (leftBracketIndex + 1, rightBracketIndex - leftBracketIndex - 1);
				try
				{
					index = Convert.ToInt32 (indexString);
				}
				catch (FormatException)
				{
					index = -1;
				}
			}
			
			return index;
		}

		public static int ParseLocation (string arrayLookupString, string propertyLookupString, out string remainingLookupString)
		{
			// For arrayLookupString "Parameters", "Parameters[2].Value" leaves "[2].Value", parses
			// 2 and returns "Value". When the prefix is null or does not match, the result is -1
			// and the whole string is the remainder; when no index parses, the result is -1 and
			// the remainder is the text after the prefix.
			int index = -1;
			
			remainingLookupString = propertyLookupString;
			if (arrayLookupString != null && MiscUtil.LookupStringStartsWith (remainingLookupString, arrayLookupString))
			{
				remainingLookupString = remainingLookupString.Substring (arrayLookupString.Length);
                if (remainingLookupString.Length > 0)
                {
                    index = ParseArrayIndex(remainingLookupString);
                    if (index != -1)
                    {
                        remainingLookupString = remainingLookupString.Substring(remainingLookupString.IndexOf(']') + 1);
                        if (remainingLookupString.StartsWith(".", StringComparison.Ordinal))
                            remainingLookupString = remainingLookupString.Substring(1);
                    }
                }
			}
			return index;
		}
		
		public virtual int ParseLocation (string lookupString, out string remainingLookupString)
		{
			return ParseLocation (ArrayLookupString, lookupString, out remainingLookupString);
		}
		
        public virtual bool ParseLocationForFind(string lookupString, out string remainingLookupString)
        {
            return ParseLocation(lookupString, out remainingLookupString) != -1;
        }
        
		private int ParseChildLocation (string lookupString, out string remainingLookupString)
		{
			return ParseLocation (ChildArrayLookupString, lookupString, out remainingLookupString);
		}
        
        public virtual bool ParseChildLocationForFind(string lookupString, out string remainingLookupString)
        {
            return ParseChildLocation(lookupString, out remainingLookupString) != -1;
        }

		public bool LookupStringRefersToArrayValue (String lookupString, PropertyObjectElements element)
		{
			// True only for the whole array: the name equals ArrayLookupString, ignoring case, and
			// the element is Default, Values or Collection.
			return MiscUtil.StringEqualsIgnoreCase (lookupString, ArrayLookupString)
					&& (element == PropertyObjectElements.Default || element == PropertyObjectElements.Values || element == PropertyObjectElements.Collection);
		}

		/// <summary>
		/// Null when the property is not shown here. A match on the whole array gives a spec for
		/// the control alone; a match inside a row also appends the original lookup string and
		/// element.
		/// </summary>
		public LocationSpec FindLocation (string lookupString, PropertyObjectElements element)
		{
			LocationSpec locSpec = null;
			
			if (LookupStringRefersToArrayValue (lookupString, element))
			{
				locSpec = new LocationSpec (PropertyPanelControl);
			}
			else if (FindChildLocation (true, lookupString, element))
			{
				locSpec = new LocationSpec (PropertyPanelControl);
                locSpec.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
			}
			
			return locSpec;
		}
		
		private bool FindChildLocation (bool isTopLevel, String lookupString, PropertyObjectElements element)
		{
			bool found = false;
			
			string remainingLookupString;
            // Parses one index level, using ArrayLookupString at the top and
            // ChildArrayLookupString below, then asks each bound cell about the remainder. With
            // child prefix "Elements", "Parameters[0].Elements[1].Value" tests "Elements[1].Value"
            // and then "Value"; recursion ends when parsing returns -1.
            if (isTopLevel ? ParseLocationForFind(lookupString, out remainingLookupString) : ParseChildLocationForFind(lookupString, out remainingLookupString))
            {
				foreach (PropertyPanelCell cell in ColumnsTable.Values)
				{
					PropertyPanelCellBinder cellBinder = cell as PropertyPanelCellBinder;
					if (cellBinder != null && cellBinder.IsBoundToLocation (remainingLookupString, element))
					{
						found = true;
						break;
					}
				}
				
				if (!found)
					found = FindChildLocation (false, remainingLookupString, element);
			}
			
			return found;
		}

		public Component GotoProperty (PropertyObjectPartDescriptor descriptor, ref int selectionStart, ref int selectionLength)
		{
            Component gotoComponent = null;
            // The whole array maps to the control itself. Otherwise the root data resolves the
            // cell and the control moves to it, possibly updating the selection range; the result
            // is null when neither applies.
            if (LookupStringRefersToArrayValue(descriptor.PropertyLookupString, descriptor.PropertyObjectPart))
            {
                gotoComponent = PropertyPanelControl;
            }
            else
            {
				object childLocation = mRootData.GetChildLocation (descriptor.PropertyLookupString, descriptor.PropertyObjectPart);
				if (childLocation != null)
					gotoComponent = PropertyPanelControl.GotoChildControl (childLocation, ref selectionStart, ref selectionLength);
            }
			return gotoComponent;
		}
	}
}
