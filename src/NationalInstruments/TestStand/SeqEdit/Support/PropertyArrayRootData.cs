/*
 * Top node of a property panel's row tree, built over a collection accessor supplied by the
 * manager. Each collection item becomes a row from CreateRowData, which subclasses override. One
 * extra incompatible-values row is appended when the collection's minimum or maximum count exceeds
 * its actual count. Lookups are resolved by parsing an index through the manager and passing the
 * rest of the string to that row.
 */
using System;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class PropertyArrayRootData : PropertyArrayData
	{
		IPropertyCollectionAccessor mPropertyCollectionAccessor;
		PropertyArrayPropertyPanelManager mPropertyPanelManager;
        bool mGettingCurrentStates;

		public PropertyArrayRootData (PropertyArrayPropertyPanelManager propertyPanelManager)
		{
            mPropertyPanelManager = propertyPanelManager;
		}
		
		public PropertyArrayRootData (PropertyArrayPropertyPanelManager propertyPanelManager, Data parentData) : base(parentData)
		{
            mPropertyPanelManager = propertyPanelManager;
        }

        public PropertyArrayPropertyPanelManager PropertyPanelManager
        {
            get { return mPropertyPanelManager; }
        }
		
	    public IPropertyCollectionAccessor CollectionAccessor
		{
			get { return mPropertyCollectionAccessor; }
			set
			{
				mPropertyCollectionAccessor = value;
			}
		}

        public bool GettingCurrentStates
        {
            get { return mGettingCurrentStates; }
            set { mGettingCurrentStates = value; }
        }

		protected virtual Data CreateRowData (IPropertyObjectAccessor rowAccessor)
		{
			return new PropertyArrayRowData (rowAccessor, this);
		}

		protected virtual Data CreateIncompatibleItemRowData ()
		{
            // The message goes in the control's selection column.
            int selectionColumnID = PropertyPanelManager.PropertyPanelControl.SelectionColumnID;
            return new IncompatibleItemRowData (PropertyPanelManager.PropertyPanelControl.Translator, this, selectionColumnID);
		}
		
		protected IUndoControl GetExpandControl (String description)
		{
			return new PropertyPanelRowExpandButton (PropertyPanelManager.PropertyPanelControl, this, description);
		}

		protected virtual int ParseLocation (string lookupString, out string remainingLookupString)
		{
			return PropertyPanelManager.ParseLocation (lookupString, out remainingLookupString);
		}

		public virtual object GetChildLocation (String lookupString, PropertyObjectElements element)
		{
			object location = null;

			string remainingLookupString;
			int numChild = ParseLocation (lookupString, out remainingLookupString);
            // Returns null when no index parses, the tree is empty, or the child is not row data,
            // as with the incompatible-values row.
            if (numChild >= 0)
            {
                if (GetNumChildren() > 0)
                {
                    PropertyArrayRowData childData = GetChild(numChild) as PropertyArrayRowData;
                    if (childData != null)
                        location = childData.GetChildLocation(remainingLookupString, element);
                }
            }

			return location;
		}

		protected bool NeedsIncompatibleItemData ()
        {
            // Example: Count 2 with CountMax 4 gives true, so GetNumChildren returns 3; a null
            // accessor adds no row.
            if (CollectionAccessor == null) return false;
            int count = CollectionAccessor.Count;
            return CollectionAccessor.CountMin > count || CollectionAccessor.CountMax > count;
        }

		protected int GetIncompatibleItemRowIndex ()
		{
			return Count;
		}

        public int Count
        {
            get
            {
                if (CollectionAccessor != null)
                    return CollectionAccessor.Count;
                return 0;
            }
        }

		public override int GetNumChildren ()
		{
            int count = Count;
            if (NeedsIncompatibleItemData()) ++count;
            return count;
        }
        
        public override Data CreateChildData (int num)
		{
			// The extra row sits at index Count, after the collection items: with Count 2, index 2
			// builds it and indexes 0 and 1 build rows from the accessor.
			if (num == GetIncompatibleItemRowIndex ())
				return CreateIncompatibleItemRowData ();
			else
                return CreateRowData(CollectionAccessor[num]);
		}
		
		public override void MessageItem (ref TIWMsg msg)
		{
		}
		
	}
}
