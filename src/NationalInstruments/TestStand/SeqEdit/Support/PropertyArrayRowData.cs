/*
 * Represents one row of an array-style property panel, wrapping the property object accessor for
 * that row. Each cell request is forwarded to the cell binder that the panel manager registers for
 * the column, with this row's accessor passed as the property source. These requests are values,
 * text attributes, images, enabled and read-only state, input windows and drag and drop. When a
 * column has no binder, the request falls back to an empty or zero result or to the base class.
 * The panel manager is found by walking up the parent chain to the nearest PropertyArrayRootData,
 * so any member that uses the manager needs the row to sit under such a root. GetChildLocation
 * first matches a lookup string against this row's cells, then parses a row index and continues
 * the search in that child row.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
	/// This is the Data object for the PropertyArrayPropertyPanelManager. 
	/// The object can not be a PropertyListRowData cause we need a ParentObjectAccessor for every row
	/// and it is not alway the same. So we need a chance to create a PropertyObjectAccessor in
	/// the constructor or in CreateChildData. 
	/// </summary>
	public class PropertyArrayRowData : PropertyArrayData
    {
        /// <summary>
        /// The single accessor for this row; it is returned by both PropertySource and
        /// PropertyObjectAccessor, and every cell binder call receives it.
        /// </summary>
        private IPropertyObjectAccessor mRowPropertyObjectAccessor;
        /// <summary>
        /// Copied once in the constructor, so a later change to the manager's lookup string does
        /// not reach rows that already exist.
        /// </summary>
        private string mChildArrayLookupString;

        public PropertyArrayRowData(IPropertyObjectAccessor rowPropertyObjectAccessor, Data parentData)
            : base(parentData)
        {
            mRowPropertyObjectAccessor = rowPropertyObjectAccessor;
            // The manager is reached through the parent chain, so the parent passed in must
            // already lead to a PropertyArrayRootData when this runs.
            mChildArrayLookupString = PropertyPanelManager.ChildArrayLookupString;           
        }

        /// <summary>
        /// Gets the array location path (in relation to the top-level object) of a child row.
        /// </summary>
        public string ChildArrayLookupString
        {
            get { return mChildArrayLookupString; }
        }

        /// <summary>
        /// Walks up from the parent and stops at the first PropertyArrayRootData ancestor; the
        /// result is null when the chain ends without one.
        /// </summary>
        protected virtual PropertyArrayRootData RootData
        {
            get
            {
                Data data = GetParentData();

                while (data != null)
                {
                    if (data is PropertyArrayRootData)
                    {
                        break;
                    }

                    data = data.GetParentData();
                }

                return data as PropertyArrayRootData;
            }

        }

        /// <summary>
        /// The parent chain is walked again on every access, and the result is null when no root
        /// ancestor exists.
        /// </summary>
        public PropertyArrayPropertyPanelManager PropertyPanelManager
        {
            get
            {
                PropertyArrayRootData rootData = RootData;

                return (rootData != null) ? rootData.PropertyPanelManager : null;
            }
        }

        public IPropertySource PropertySource
        {
            get { return mRowPropertyObjectAccessor; }
        }

        public IPropertyObjectAccessor PropertyObjectAccessor
        {
            get { return mRowPropertyObjectAccessor; }
        }

        /// <summary>
        /// Builds an expand button for this row on the manager's panel control, with the given
        /// description, and returns it as an undo control.
        /// </summary>
        protected IUndoControl GetExpandControl(string description)
        {
            return new PropertyPanelRowExpandButton(PropertyPanelManager.PropertyPanelControl, this, description);
        }

        /// <summary>
        /// Resolves the lookup string in three steps and returns null when none of them matches.
        /// First, a column whose binder is bound to the location gives that cell. Second, an empty
        /// lookup string gives the first column's cell. Third, a row index is parsed from the
        /// lookup string and the child row resolves the remaining text. For example, if
        /// ParseLocation reads index 3 and a remainder, child 3 runs these same steps on the
        /// remainder, so nested rows are searched recursively.
        /// </summary>
        public virtual object GetChildLocation(string lookupString, PropertyObjectElements element)
        {
            object childLocation = null;

            // Columns are checked in collection order, and the first bound binder ends the search.
            foreach (DragonNet.HeaderManager.Column column in PropertyPanelManager.PropertyPanelControl.Columns)
            {
                PropertyPanelCellBinder propertyCellBinder = GetPropertyCellBinder(column.ID) as PropertyPanelCellBinder;

                if ((propertyCellBinder != null) && propertyCellBinder.IsBoundToLocation(lookupString, element))
                {
                    childLocation = PropertyPanelManager.PropertyPanelControl.GetChildLocation(this, column.ID);
                    break;
                }
            }

            // An empty lookup string addresses the row itself, so the first column's cell stands
            // in for it.
            if ((childLocation == null) && (lookupString.Length == 0))
            {
                // This step requires at least one column on the panel control.
                int columnID = PropertyPanelManager.PropertyPanelControl.Columns[0].ID;
                childLocation = PropertyPanelManager.PropertyPanelControl.GetChildLocation(this, columnID);
            }

            if (childLocation == null)
            {
                string remainingLookupString;
                int rowIndex = GetRowIndexFromLookupString(lookupString, out remainingLookupString);

                // A negative index means the lookup string does not address a child row of this
                // row.
                if (rowIndex >= 0)
                {
                    // A child that is missing or is not a PropertyArrayRowData ends the search
                    // with a null location.
                    PropertyArrayRowData childRowData = GetChild(rowIndex) as PropertyArrayRowData;

                    if (childRowData != null)
                    {
                        childLocation = childRowData.GetChildLocation(remainingLookupString, element);
                    }
                }
            }

            return childLocation;
        }

        /// <summary>
        /// Parses the lookup string against this row's copied child lookup string; derived rows may
        /// override how the row index is read.
        /// </summary>
        protected virtual int GetRowIndexFromLookupString(string lookupString, out string remainingLookupString)
        {
            return PropertyArrayPropertyPanelManager.ParseLocation(ChildArrayLookupString, lookupString, out remainingLookupString);
        }

        /// <summary>
        /// Unless a subclass overrides this, the binder depends only on the column ID, so rows that
        /// use it differ only by the property source they pass in.
        /// </summary>
        protected virtual PropertyPanelCell GetPropertyCellBinder(int columnID)
        {
            return PropertyPanelManager.GetPropertyPanelCell(columnID);
        }

        /// <summary>
        /// Lets enum-typed column IDs be used by converting them to their integer value with the
        /// invariant culture.
        /// </summary>
        protected PropertyPanelCell GetPropertyCellBinder(Enum columnID)
        {
            return GetPropertyCellBinder(Convert.ToInt32(columnID, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Child data is requested only when it is needed. This class itself reports zero children
        /// and creates none, so child rows come from derived types.
        /// </summary>
        public override PEChildCreatePolicy GetChildCreationPolicy()
        {
            return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
        }

        /// <summary>
        /// The Set*Value overrides below are sealed and only defer to the base class, so derived
        /// rows cannot take over value writes through them.
        /// </summary>
        public override bool ControlsSetPropertiesDirectly
        {
            get
            {
                return true;
            }
        }

        public override int GetNumChildren()
        {
            return 0;
        }

        public override Data CreateChildData(int num)
        {
            return null;
        }

        /// <summary>
        /// Messages are dropped while the panel control is not valid.
        /// </summary>
        public override void MessageItem(ref TIWMsg msg)
        {
            if (PropertyPanelManager.PropertyPanelControl.IsValid)
            {
                PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(msg.columnId);
                if (propertyCellBinder != null)
                {
                    propertyCellBinder.MessageItem(ref msg, this.PropertySource);
                }
            }
        }

        public override string GetStringValue(TIWValueArgs args)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(args.columnId);

            if (propertyCellBinder == null) return String.Empty;

            return propertyCellBinder.GetStringValue(args, this.PropertySource);
        }

        public override long GetNumericValue(TIWValueArgs args)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(args.columnId);

            if (propertyCellBinder == null) return 0;

            return propertyCellBinder.GetNumericValue(args, this.PropertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct)
        {
            InputWindow inputWindow = null;
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(createStruct.columnId);

            if (propertyCellBinder != null)
            {
                inputWindow = propertyCellBinder.CreateInputWindow(createStruct, this.PropertySource);
            }
            return inputWindow;
        }

        /// <summary>
        /// For an enabled column the binder supplies its full text attributes. For a disabled
        /// column it supplies only the underline and indentation level. When the column has no
        /// binder, nothing is set.
        /// </summary>
        public override void GetTextAttributes(TIWTextAttributes textAttr)
        {
            if (GetEnabled(textAttr.ColumnID))
            {
                GetPropertyCellBinder(textAttr.columnId)?.GetTextAttributes(textAttr, this.PropertySource);
            }
            else
            {
                GetPropertyCellBinder(textAttr.columnId)?.GetUnderlineandIndentationLevelTextAttributes(textAttr, this.PropertySource);
            }
        }

        public override void GetImages(TIWImageArgs args)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(args.columnId);
            if (propertyCellBinder != null)
            {
                propertyCellBinder.GetImages(args, this.PropertySource);
            }
        }

        public override void InputWindowEvent(TIWEvent iwEvent)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(iwEvent.columnId);
            if (propertyCellBinder != null)
            {
                propertyCellBinder.InputWindowEvent(iwEvent, this.PropertySource, this);
            }
        }

        public override bool GetEnabled(int columnId)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(columnId);

            if (propertyCellBinder != null)
            {
                return propertyCellBinder.GetEnabled(this.PropertySource);
            }

            return base.GetEnabled(columnId);
        }

        public override bool GetEnabled(TIWEnabledAttributes args)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(args.ColumnID);

            if (propertyCellBinder != null)
            {
                return propertyCellBinder.GetEnabled(this.PropertySource, args.ControlID);
            }

            return base.GetEnabled(args);
        }

        public override bool GetReadOnly(int columnId)
        {
            PropertyPanelCell propertyCellBinder = GetPropertyCellBinder(columnId);

            if (propertyCellBinder != null)
            {
                return propertyCellBinder.GetReadOnly(this.PropertySource);
            }

            return base.GetReadOnly(columnId);
        }

        public sealed override bool SetNumericValue(TIWValueArgs args, long dwValue)
        {
            return base.SetNumericValue(args, dwValue);
        }

        public sealed override bool SetStringValue(TIWValueArgs args, String str)
        {
            return base.SetStringValue(args, str);
        }

        public sealed override bool SetObjectValue(TIWValueArgs args, Object itemData)
        {
            return base.SetObjectValue(args, itemData);
        }

        /// <summary>
        /// The drag effect is Copy only when every one of these holds: default drag-and-drop is on,
        /// the drag is over a column (ID other than -1), that column's binder is an expression text
        /// box, the column is enabled, the panel is not read-only, and the binder's CanDrop accepts
        /// the data. In every other case it is None.
        /// </summary>
        public override void QueryDragEffect(DragEventArgs drgEvent)
        {
            bool canDrop = false;

            if (!PropertyPanelManager.PropertyPanelControl.DisableDefaultDragDropBehavior)
            {
                int id = PropertyPanelManager.PropertyPanelControl.GetColumnIDForDragEvent(drgEvent);

                if (id != -1)
                {
                    ExprTextBoxPropertyPanelCellBinder propertyCellBinder = GetPropertyCellBinder(id) as ExprTextBoxPropertyPanelCellBinder;

                    if (propertyCellBinder != null)
                    {
                        canDrop = GetEnabled(id) && !PropertyPanelManager.PropertyPanelControl.ReadOnly && propertyCellBinder.CanDrop(this.PropertySource, drgEvent);
                    }
                }
            }

            drgEvent.Effect = canDrop ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Checks only that the drop is on a column with an expression text box binder; the enabled
        /// and read-only checks are made in QueryDragEffect.
        /// </summary>
        public void OnDragDrop(DragEventArgs drgEvent)
        {
            int id = PropertyPanelManager.PropertyPanelControl.GetColumnIDForDragEvent(drgEvent);

            if (id != -1)
            {
                ExprTextBoxPropertyPanelCellBinder propertyCellBinder = GetPropertyCellBinder(id) as ExprTextBoxPropertyPanelCellBinder;

                if (propertyCellBinder != null)
                {
                    propertyCellBinder.OnDragDrop(this.PropertySource, drgEvent, this, id);
                }
            }
        }
    }
}
