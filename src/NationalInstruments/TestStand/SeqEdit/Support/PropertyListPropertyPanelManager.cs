/*
 * Drives a flat property list panel, where each row maps column IDs to cell binders, with a label
 * column and a value column by default. Rows are stored as PropertyListRowInfo entries in one
 * list. Refresh raises GetProperties so a handler can fill in or replace that list. It then
 * translates labels, attaches every binder to the panel control, and installs the root data as the
 * control's root object. PropertyListRootData exposes one child per list entry, built on demand.
 * PropertyListRowData forwards each cell request to its row's binder for the column, using the
 * manager's single property source. GotoProperty and FindLocation search the rows for a binder
 * bound to a given property location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class PropertyListPropertyPanelManager : IPropertyPanelManager, ISupportsFindLocation
    {
        /// <summary>
        /// AddRow and PropertyListRowInfo place the label cell under column ID 0 and the value cell
        /// under column ID 1.
        /// </summary>
        internal const int kLabelColumnId = 0;
        internal const int kValueColumnId = 1;

        private PropertyPanelControl mPropertyPanelControl;
        private PropertyListRootData mRootData;
        /// <summary>
        /// A source set explicitly through PropertySource; while it is null, the getter falls back
        /// to the enclosing container's data.
        /// </summary>
        private IPropertySource mPropertySource;

        /// <summary>
        /// Each entry is expected to be a PropertyListRowInfo, and an entry's position here is also
        /// its child index under the root data. A GetProperties handler may replace the whole list.
        /// </summary>
        private IList mPropertyList;

        /// <summary>
        /// Raised by Refresh so a subscriber can fill in the row list before the control is
        /// rebuilt.
        /// </summary>
        public event GetPropertiesEventHandler GetProperties;

        /// <summary>
        /// Gets or sets the column ID of the column that contains the value cells.
        /// </summary>
        public int ValueColumnId { get; set; } = -1;

        /// <summary>
        /// The PropertyList field carries the current row list to the handler, and Refresh stores
        /// whatever list the field holds afterwards.
        /// </summary>
        public class GetPropertiesEventArgs : EventArgs
        {
            public IList PropertyList;

            public GetPropertiesEventArgs()
            {
            }
        }

        public delegate void GetPropertiesEventHandler(object sender, GetPropertiesEventArgs e);

        /// <summary>
        /// Builds the default pair of columns with translated header names; Initialize then reads
        /// their IDs for the label and value columns.
        /// </summary>
        public PropertyListPropertyPanelManager(PropertyPanelControl propertyPanelControl)
        {
            
            var labelHeaderName = propertyPanelControl.Translator.Translate("PROPERTY_COLUMN", "PROPERTY_PANEL");
            var valueHeaderName = propertyPanelControl.Translator.Translate("VALUE_COLUMN", "PROPERTY_PANEL");

            var columns = new List<DragonNet.HeaderManager.Column>
            {
                 new DragonNet.HeaderManager.Column(labelHeaderName, 100, 0, false, 0),
                 new DragonNet.HeaderManager.Column(valueHeaderName, 100, 0, true, 1)
            };
            Initialize(propertyPanelControl, columns);
         }

        public PropertyListPropertyPanelManager(PropertyPanelControl propertyPanelControl, IList<DragonNet.HeaderManager.Column> columns)
        {
            Initialize(propertyPanelControl, columns);
        }

        /// <summary>
        /// The order here matters. The control takes this manager, the columns are added, and the
        /// label and value IDs are read from them. Then the empty row list and root data are
        /// created, and finally Refresh is hooked to the control's delayed-refresh event.
        /// </summary>
        private void Initialize(PropertyPanelControl propertyPanelControl, IList<DragonNet.HeaderManager.Column> columns)
        {
            mPropertyPanelControl = propertyPanelControl;
            mPropertyPanelControl.Manager = this; // Manage this PanelManager's life cycle

            foreach (DragonNet.HeaderManager.Column column in columns)
            { 
                mPropertyPanelControl.Columns.Add(column);
            }

            // The label column is the first column; with an empty list it becomes -1. For example,
            // columns with IDs 0 and 1 give LabelColumnId 0 and ValueColumnId 1. A single column
            // leaves ValueColumnId at its default of -1.
            LabelColumnId = columns.FirstOrDefault()?.ID ?? -1;
            
            if (columns.Count > 1)
            {
                ValueColumnId = columns[1].ID;
            }
            mPropertyList = new ArrayList();
            mRootData = new PropertyListRootData(this);
            propertyPanelControl.DelayedRefresh += propertyPanelControl_DelayedRefresh;
        }

        public int LabelColumnId { get; set; }

        public PropertyPanelControl PropertyPanelControl
        {
            get { return mPropertyPanelControl; }
        }

        /// <summary>
        /// Rows added this way get the ID -1, so FindRow(-1) returns the first of them.
        /// </summary>
        public void AddRow(string label, PropertyPanelCell propertyCellBinder)
        {
            AddRow(label, propertyCellBinder, -1);
        }

        /// <summary>
        /// The label is translated before it is wrapped in a label cell. The cells always go under
        /// IDs 0 and 1, whatever LabelColumnId and ValueColumnId hold.
        /// </summary>
        public void AddRow(string label, PropertyPanelCell propertyCellBinder, int rowId)
        {
            label = mPropertyPanelControl.Translator.Translate(label);

            LabelPropertyPanelCell labelCellBinder = new LabelPropertyPanelCell(label);
            var columnInfos = new List<PropertyListColumnInfo>();

            columnInfos.Add(new PropertyListColumnInfo(0, labelCellBinder));
            columnInfos.Add(new PropertyListColumnInfo(1, propertyCellBinder));

            AddRow(columnInfos, rowId);
        }

        /// <summary>
        /// Every binder in the list is dereferenced here, so none may be null; Refresh, by
        /// contrast, skips null binders.
        /// </summary>
        public void AddRow(IList<PropertyListColumnInfo> columnInfos, int rowId)
        {
            foreach (PropertyListColumnInfo columnInfo in columnInfos)
            {
                columnInfo.PropertyCellBinder.PropertyPanelControl = mPropertyPanelControl;
            }

            mPropertyList.Add(new PropertyListRowInfo(columnInfos, rowId));
        }

        /// <summary>
        /// Only the stored list is emptied; the control keeps showing the old rows until the next
        /// Refresh.
        /// </summary>
        public void Clear()
        {
            mPropertyList.Clear();
        }

        public int NumRows
        {
            get
            {
                return mPropertyList.Count;
            }
        }

        /// <summary>
        /// Returns null when the entry at that index is not a PropertyListRowInfo.
        /// </summary>
        public PropertyListRowInfo GetRowInfo(int rowIndex)
        {
            return mPropertyList[rowIndex] as PropertyListRowInfo;
        }

        /// <summary>
        /// Setting this replaces the object that Refresh hands to the control as its root.
        /// </summary>
        public PropertyListRootData RootData
        {
            get
            {
                return mRootData;
            }
            set
            {
                mRootData = value;
            }
        }

        /// <summary>
        /// An explicitly set source wins. Otherwise the getter asks the nearest parent TSContainer
        /// for its TestStandData's PropertySource, looking it up again on each call. It returns
        /// null when neither is available.
        /// </summary>
        public IPropertySource PropertySource
        {
            get
            {
                IPropertySource propertySource = mPropertySource;

                if (propertySource == null)
                {
                    TSContainer container = TSContainer.GetParentTSContainer(mPropertyPanelControl);

                    if (container != null)
                    {
                        if (container.TestStandData != null)
                        {
                            propertySource = container.TestStandData.PropertySource;
                        }
                    }
                }

                return propertySource;
            }
            set
            {
                mPropertySource = value;
            }

        }

        protected virtual void OnGetProperties(GetPropertiesEventArgs e)
        {
            if (GetProperties != null)
            {
                GetProperties(this, e);
            }
        }

        /// <summary>
        /// IsValid is set first, because row data ignores messages while the control is invalid.
        /// The current list is offered to handlers, and the possibly replaced list is kept. Labels
        /// in LabelColumnId are translated, and each non-null binder is attached to the control.
        /// The root object is assigned last, so the control rebuilds from the updated rows.
        /// </summary>
        public void Refresh()
        {
            mPropertyPanelControl.IsValid = true;

            GetPropertiesEventArgs getPropertiesEventArgs = new GetPropertiesEventArgs();

            getPropertiesEventArgs.PropertyList = mPropertyList;

            OnGetProperties(getPropertiesEventArgs);

            mPropertyList = getPropertiesEventArgs.PropertyList;

            // The typed loop variable casts each entry, so a handler must put only
            // PropertyListRowInfo objects in the list.
            foreach (PropertyListRowInfo rowInfo in getPropertiesEventArgs.PropertyList)
            {
                LabelPropertyPanelCell propertyCellBinder = rowInfo.GetPropertyCellBinder(LabelColumnId) as LabelPropertyPanelCell;

                if (propertyCellBinder != null)
                {
                    propertyCellBinder.Label = mPropertyPanelControl.Translator.Translate(propertyCellBinder.Label);
                }

                foreach (PropertyListColumnInfo columnInfo in rowInfo.PropertyListColumnInfos)
                {
                    if (columnInfo.PropertyCellBinder != null)
                    {
                        columnInfo.PropertyCellBinder.PropertyPanelControl = mPropertyPanelControl;
                    }
                }
            }

            mPropertyPanelControl.ClearException();
            mPropertyPanelControl.RootObject = mRootData;
        }

        /// <summary>
        /// A linear search for the first row with the given ID. It returns the root's child data at
        /// the same index, or null when no row has that ID.
        /// </summary>
        public PropertyListRowData FindRow(int rowId)
        {
            PropertyListRowData findRowData = null;

            for (int index = 0; index < mPropertyList.Count; index++)
            {
                if ((mPropertyList[index] as PropertyListRowInfo).Id == rowId)
                {
                    findRowData = mRootData.GetChild(index) as PropertyListRowData;
                    break;
                }
            }

            return findRowData;
        }

        /// <summary>
        /// The control later raises DelayedRefresh, which the handler below turns into a full
        /// Refresh.
        /// </summary>
        public void DelayRefresh()
        {
            mPropertyPanelControl.DelayRefresh();
        }

        private void propertyPanelControl_DelayedRefresh(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Makes two passes over the rows. The first looks for a binder that is primarily bound to
        /// the descriptor's location. The second, run only when the first finds nothing, accepts
        /// any binder bound to it. The first matching row wins; for example, a primary match in row
        /// 2 is chosen over a plain match in row 0. The control then goes to that row's value cell
        /// and may update the selection values. The result is null when no row matches.
        /// </summary>
        public Component GotoProperty(PropertyObjectPartDescriptor descriptor, ref int selectionStart, ref int selectionLength)
        {
            Component childControl = null;
            int rowIndex = -1;

            for (int row = 0; row < NumRows; row++)
            {
                bool isPrimary = false;
                PropertyListRowInfo rowInfo = GetRowInfo(row);
                
                foreach (PropertyListColumnInfo columnInfo in rowInfo.PropertyListColumnInfos)
                {
                    if ((columnInfo.PropertyCellBinder as PropertyPanelCellBinder)?.IsPrimaryBoundToLocation(descriptor.PropertyLookupString, descriptor.PropertyObjectPart) ?? false)
                    {
                        rowIndex = row;
                        isPrimary = true;
                        break;
                    }
                }

                if (isPrimary)
                {
                    break;
                }
            }

            if (rowIndex == -1)
            {
                for (int row = 0; row < NumRows; row++)
                {
                    bool isUsingLocation = false;
                    PropertyListRowInfo rowInfo = GetRowInfo(row);

                    foreach (PropertyListColumnInfo columnInfo in rowInfo.PropertyListColumnInfos)
                    {
                        if ((columnInfo.PropertyCellBinder as PropertyPanelCellBinder)?.IsBoundToLocation(descriptor.PropertyLookupString, descriptor.PropertyObjectPart) ?? false)
                        {
                            rowIndex = row;
                            isUsingLocation = true;
                            break;
                        }
                    }

                    if (isUsingLocation)
                    {
                        break;
                    }
                }
            }

            if (rowIndex != -1)
            {
                // The value column's cell is used even when the matching binder sits in another
                // column.
                object location = mPropertyPanelControl.GetChildLocation(RootData.GetChild(rowIndex), ValueColumnId);
                childControl = mPropertyPanelControl.GotoChildControl(location, ref selectionStart, ref selectionLength);
            }

            return childControl;
        }

        /// <summary>
        /// Only the value element can be found here; any other element returns null. The first row
        /// with a bound binder produces a LocationSpec on this control holding one descriptor with
        /// the same lookup string and element.
        /// </summary>
        public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            LocationSpec locationSpec = null;

            if (element == PropertyObjectElements.PropObjElement_Value)
            {
                foreach (PropertyListRowInfo rowInfo in mPropertyList)
                {

                    bool isBound = false;

                    foreach (PropertyListColumnInfo columnInfo in rowInfo.PropertyListColumnInfos)
                    {
                        PropertyPanelCellBinder propertyCellBinder = columnInfo.PropertyCellBinder as PropertyPanelCellBinder;

                        if ((propertyCellBinder != null) && propertyCellBinder.IsBoundToLocation(lookupString, element))
                        {
                            locationSpec = new LocationSpec(mPropertyPanelControl);
                            locationSpec.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
                            isBound = true;
                            break;
                        }
                    }

                    if (isBound)
                    {
                        break;
                    }
                }
            }

            return locationSpec;
        }
    }

    /// <summary>
    /// Describes one list row as an ordered set of column-to-binder pairs plus an integer ID. The
    /// Enum constructor converts the ID with the invariant culture.
    /// </summary>
    public class PropertyListRowInfo
    {
        public PropertyListRowInfo(string label, PropertyPanelCell propertyCellBinder, Enum rowId) :
            this(label, propertyCellBinder, Convert.ToInt32(rowId, CultureInfo.InvariantCulture))
        {
        }

        /// <summary>
        /// Unlike AddRow, this constructor does not translate the label; the label is translated
        /// during Refresh when it sits in LabelColumnId.
        /// </summary>
        public PropertyListRowInfo(string label, PropertyPanelCell propertyCellBinder, int rowId)

        {
            LabelPropertyPanelCell labelCellBinder = new LabelPropertyPanelCell(label);
            var columnInfos = new List<PropertyListColumnInfo>();
            columnInfos.Add(new PropertyListColumnInfo(0, labelCellBinder));
            columnInfos.Add(new PropertyListColumnInfo(1, propertyCellBinder));

            Initialize(columnInfos, rowId);
        }

        public PropertyListRowInfo(IList<PropertyListColumnInfo> columnInfos, int rowId)
        {
            Initialize(columnInfos, rowId);
        }

        private void Initialize(IList<PropertyListColumnInfo> columnInfos, int rowId)
        {
            PropertyListColumnInfos = columnInfos;
            Id = rowId;
        }

        /// <summary>
        /// Returns the binder of the first entry with the matching column ID, or null when no entry
        /// has that ID.
        /// </summary>
        public PropertyPanelCell GetPropertyCellBinder(int columnId)
        {
            return PropertyListColumnInfos.FirstOrDefault(columnInfo => columnInfo.ColumnId == columnId)?.PropertyCellBinder;
        }

        public IList<PropertyListColumnInfo> PropertyListColumnInfos { get; private set; }
        public int Id { get; private set; }
    }

    public class PropertyListColumnInfo
    {
        public PropertyListColumnInfo(int columnId, PropertyPanelCell propertyCellBinder)
        {
            ColumnId = columnId;
            PropertyCellBinder = propertyCellBinder;
        }

        public int ColumnId { get; }

        public PropertyPanelCell PropertyCellBinder { get; }
    }

    /// <summary>
    /// Supplies one child per stored row, built through the overridable CreateRowData, and ignores
    /// messages sent to the root itself.
    /// </summary>
    public class PropertyListRootData : Data
    {
        private PropertyListPropertyPanelManager mPanelManager;

        public PropertyListRootData(PropertyListPropertyPanelManager panelManager)
            : base()
        {
            mPanelManager = panelManager;
        }

        protected virtual Data CreateRowData(PropertyListPropertyPanelManager panelManager, PropertyListRowInfo propertyRowInfo)
        {
            return new PropertyListRowData(panelManager, propertyRowInfo);
        }

        public override int GetNumChildren()
        {
            return mPanelManager.NumRows;
        }

        public override Data CreateChildData(int index)
        {
            PropertyListRowInfo propertyRowInfo = mPanelManager.GetRowInfo(index);

            return CreateRowData(mPanelManager, propertyRowInfo);
        }

        public override void MessageItem(ref TIWMsg msg)
        {
        }

        /// <summary>
        /// Expands the root, then expands each row only when CanExpandAll allows it; the result is
        /// true in every case.
        /// </summary>
        public override bool ExpandAll()
        {
            Expand();
            if (this.CanExpandAll())
            {
                int numChildren = GetNumChildren();
                for (int i = 0; i < numChildren; i++)
                {
                    GetChild(i).ExpandAll();
                }
            }

            return true;
        }

    }

    /// <summary>
    /// Unlike the array row, every row of this kind uses the manager's shared property source, and
    /// it looks up binders in its own column list. The value, display and event overrides call the
    /// binder without a null check, so each column the control queries needs a binder in this row.
    /// Only the drag handlers tolerate a missing binder or one of another type.
    /// </summary>
    public class PropertyListRowData : Data
    {
        private PropertyListPropertyPanelManager mPanelManager;
        private PropertyListRowInfo mPropertyRowInfo;

        public PropertyListRowData(PropertyListPropertyPanelManager panelManager, PropertyListRowInfo propertyRowInfo)
        {
            mPanelManager = panelManager;
            mPropertyRowInfo = propertyRowInfo;
        }

        public PropertyListPropertyPanelManager PropertyPanelManager
        {
            get { return mPanelManager; }
        }

        protected PropertyPanelCell GetPropertyCellBinder(int columnId)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(columnId);
        }

        /// <summary>
        /// Read from the manager on each access, so a change to the manager's source reaches every
        /// row.
        /// </summary>
        protected IPropertySource PropertySource
        {
            get { return mPanelManager.PropertySource; }
        }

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
                mPropertyRowInfo.GetPropertyCellBinder(msg.ColumnID).MessageItem(ref msg, this.PropertySource);
            }
        }

        public override string GetStringValue(TIWValueArgs args)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(args.ColumnID).GetStringValue(args, this.PropertySource);
        }

        public override long GetNumericValue(TIWValueArgs args)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(args.ColumnID).GetNumericValue(args, this.PropertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(createStruct.ColumnID).CreateInputWindow(createStruct, this.PropertySource);
        }

        public override void GetTextAttributes(TIWTextAttributes textAttr)
        {
            mPropertyRowInfo.GetPropertyCellBinder(textAttr.ColumnID).GetTextAttributes(textAttr, this.PropertySource);
        }

        public override bool GetEnabled(int columnId)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(columnId).GetEnabled(this.PropertySource);
        }

        public override bool GetEnabled(TIWEnabledAttributes args)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(args.ColumnID).GetEnabled(this.PropertySource, args.ControlID);
        }

        public override bool GetReadOnly(int columnId)
        {
            return mPropertyRowInfo.GetPropertyCellBinder(columnId).GetReadOnly(this.PropertySource);
        }

        public override void GetImages(TIWImageArgs args)
        {
            mPropertyRowInfo.GetPropertyCellBinder(args.ColumnID).GetImages(args, this.PropertySource);
        }

        public override void InputWindowEvent(TIWEvent iwEvent)
        {
            mPropertyRowInfo.GetPropertyCellBinder(iwEvent.ColumnID).InputWindowEvent(iwEvent, this.PropertySource, this);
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
        /// Copy is allowed when default drag-and-drop is on and the column's binder is an
        /// expression text box whose CanDrop accepts the data. Any other binder, or no column at
        /// all, gives None.
        /// </summary>
        public override void QueryDragEffect(System.Windows.Forms.DragEventArgs drgEvent)
        {
            bool canDrop = false;

            if (!PropertyPanelManager.PropertyPanelControl.DisableDefaultDragDropBehavior)
            {
                int id = PropertyPanelManager.PropertyPanelControl.GetColumnIDForDragEvent(drgEvent);

                canDrop = (mPropertyRowInfo.GetPropertyCellBinder(id) as ExprTextBoxPropertyPanelCellBinder)?.CanDrop(this.PropertySource, drgEvent) ?? false;
            }
               
            drgEvent.Effect = canDrop ? System.Windows.Forms.DragDropEffects.Copy : System.Windows.Forms.DragDropEffects.None;
        }

        /// <summary>
        /// Nothing happens when the drop column has no binder or its binder is not an expression
        /// text box.
        /// </summary>
        public void OnDragDrop(System.Windows.Forms.DragEventArgs drgEvent)
        {
            int id = PropertyPanelManager.PropertyPanelControl.GetColumnIDForDragEvent(drgEvent);
            (mPropertyRowInfo.GetPropertyCellBinder(id) as ExprTextBoxPropertyPanelCellBinder)?.OnDragDrop(this.PropertySource, drgEvent, this, id);
        }

    }
}
