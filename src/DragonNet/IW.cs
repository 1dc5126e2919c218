/*
 * Defines the message and event argument objects that input windows pass around, plus a lazily
 * built tree model that maps a hierarchy of Data objects onto a flat list of visible rows.
 * DataInfo nodes record each node's level, row, child index, child count and visible descendant
 * count. VirtualNonLeafData2 keeps those nodes in step with a single row list owned by
 * RootVirtualNonLeafData2, which other nodes reach through RootDataImpl. Data objects are created
 * only when a row or child is first requested. Expanding, collapsing or replacing a node splices
 * the row list and renumbers the rows after the change before the listener is notified, and
 * Rebuild recomputes the whole list with a depth-first walk from the root.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.API.Support;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.Controls.Support;
using NationalInstruments.TestStand.TSUtils;
using System.Collections.Generic;

namespace DragonNet
{
    /// <summary>
    /// Title tip request for one column and window: the drawing rectangle, font set, data, mouse
    /// point, line height difference and tooltip control. The constructor leaves bShowAtCursor,
    /// bForceShow and bShow false and pTipText empty, so any other values are written after
    /// construction.
    /// </summary>
    public class TIWTitleTip : TIWMsg
    {
        internal FontSet pFontSet;
        internal System.Drawing.Rectangle rc;
        internal Data pData;
        internal System.Drawing.Point mouse;
        internal int cyDiff;
        internal TSToolTip pTitleTip;
        internal bool bShowAtCursor;
        internal bool bForceShow;
        internal bool bShow;
        internal String pTipText = "";
        internal TIWTitleTip(int _columnId, InputWindow _wnd, FontSet pFontSet, System.Drawing.Rectangle rc, Data pData, int cyDiff, System.Drawing.Point mousePt, TSToolTip pTitleTip)
            : base(MsgType.TitleTip, _columnId, _wnd)
        {
            this.rc = rc;
            this.mouse = mousePt;
            this.cyDiff = cyDiff;
            this.pFontSet = pFontSet;
            this.pTitleTip = pTitleTip;
            this.pData = pData;
        }
    }
    /// <summary>
    /// Ideal width request. No window is passed to the base message, and width starts at 0, so a
    /// value above 0 means something wrote a measured width after construction.
    /// </summary>
    public class TIWIdealWidth : TIWMsg
    {
        internal FontSet pFontSet;
        internal System.Drawing.Rectangle rc;
        internal Data pData;
        internal Graphics pdc;
        internal int width;
        internal TIWIdealWidth(int _columnId, FontSet pFontSet, System.Drawing.Rectangle rc, Data pData, Graphics pdc)
            : base(MsgType.IdealWidth, _columnId, null)
        {
            this.pdc = pdc;
            this.rc = rc;
            this.pData = pData;
            this.pFontSet = pFontSet;
            this.width = 0;
        }
    }
    /// <summary>
    /// Hit information request built from a cell's drawing rectangle, line height difference and
    /// mouse location.
    /// </summary>
    class ElementInfoArgs : TIWMsg
    {
        internal Rectangle DrawRect;
        internal int LineHeightDifference;
        internal Point MouseLocation;

        internal ElementInfoArgs(int columnID, InputWindow cell, System.Drawing.Rectangle rc, int heightDiff, Point location) :
            base(MsgType.ElementInformation, columnID, cell)
        {
            this.LineHeightDifference = heightDiff;
            this.MouseLocation = location;
            this.DrawRect = rc;
        }
    }

    /// <summary>
    /// Unlike the other messages here, this one writes the control id into the inherited ctlId so
    /// the change is tied to a specific element.
    /// </summary>
    internal class MouseChangeArgs : TIWMsg
    {
        internal MouseChangeMessages Message;

        internal MouseChangeArgs(int columnID, InputWindow cell, ElementId controlId, MouseChangeMessages change) :
            base(MsgType.MouseChange, columnID, cell)
        {
            ctlId = controlId;
            Message = change;
        }
    }

    /// <summary>
    /// Event signal carrying an EventType and an arbitrary data object. The constructor reads
    /// _iw.Column in its base call, so _iw must not be null.
    /// </summary>
    public class TIWEvent : TIWBase
    {
        object mData;
        EventType mEvent;
        /// <summary>
        ///  Constructs the event signal to be used by only input windows and InPlaceControl
        /// </summary>
        /// <param name="_iw">Input window sending the event</param>
        /// <param name="_ctrlId">Control to associate with the event ( use ElementId.kDgnNone if no id or listening to all)</param>
        /// <param name="_type">type of event (this is use as data so that it can be passed with other c# data derived from object)</param>
        /// <param name="_eventData">a packet of data send with a event.</param>
        internal TIWEvent(InputWindow _iw, ElementId _ctrlId, EventType _type, object _eventData) : base(_iw.Column, _iw, _ctrlId)
        {
            mEvent = _type;
            mData = _eventData;

        }
        public EventType Event
        {
            get { return mEvent; }
        }
        public object EventData
        {
            get { return mData; }
        }

    }
    /// <summary>
    /// Pairs a WinForms mouse event with whether the parent panel had focus when the event was
    /// captured.
    /// </summary>
    internal class PanelMouseEventArgs
    {
        private bool mPanelHadFocus;
        private MouseEventArgs mEventArgs = null;

        internal PanelMouseEventArgs(MouseEventArgs eventInfo, bool panelHasFocus)
        {
            this.mPanelHadFocus = panelHasFocus;
            this.mEventArgs = eventInfo;
        }
        public bool ParentHadFocus
        {
            get
            {
                return this.mPanelHadFocus;
            }
        }
        public MouseEventArgs EventInformation
        {
            get
            {
                return this.mEventArgs;
            }
        }
    }
    internal class EditModeChangeArgs
    {
        public EditMode NewEditMode = EditMode.False;
        public EditModeChangeArgs(EditMode newMode)
        {
            NewEditMode = newMode;
        }
    }
    /// <summary>
    /// Hit-test result. Row and ColumnIndex of -1 mean no element; Clear restores that state and
    /// sets the element to kDgnNone.
    /// </summary>
    internal class ElementInformation
    {
        int mRow = -1;
        int mColumn = -1;
        ElementId mElement;

        public ElementInformation()
        {
        }

        internal void Clear()
        {
            mRow = -1;
            mColumn = -1;
            mElement = ElementId.kDgnNone;
        }
        public int Row
        {
            get { return mRow; }
            set { mRow = value; }
        }
        public int ColumnIndex
        {
            get { return mColumn; }
            set { mColumn = value; }
        }
        public ElementId Element
        {
            get { return mElement; }
            set { mElement = value; }
        }
    }
    /// <summary>
    /// Bookkeeping node for one entry of the virtual tree. It exists before the Data it describes
    /// (ActualData stays null until created) and carries the row position used by the flat row
    /// list.
    /// </summary>
    internal class DataInfo
    {
        public DataInfo ParentDataInfo { set; get; }
        public uint Level { set; get; }
        public int RowIndex { set; get; }
        public int ChildIndex { set; get; }
        /// <summary>
        /// Number of visible rows beneath this node, counting every expanded descendant, not only
        /// direct children.
        /// </summary>
        public int NumberOfExpandedChildren { set; get; }
        public bool IsExpanded { set; get; }
        public int NumberOfChildren { set; get; }
        public Data ActualData { set; get; }
        private SortedList<int, DataInfo> mChildren = null;
        /// <summary>
        /// Created on first access, so reading Children on a fresh node never returns null.
        /// </summary>
        public SortedList<int, DataInfo> Children
        {
            get
            {
                if (mChildren == null)
                {
                    mChildren = new SortedList<int, DataInfo>();
                }
                return mChildren;
            }
            set
            {
                mChildren = value;
            }
        }

        /// <summary>
        /// A new node is collapsed with no children; rowIndex -1 marks a node that has no place in
        /// the row list.
        /// </summary>
        public DataInfo(DataInfo parentDataInfo, uint level, int rowIndex, int childIndex)
        {
            this.ParentDataInfo = parentDataInfo;
            this.Level = level;
            this.IsExpanded = false;
            this.RowIndex = rowIndex;
            this.ChildIndex = childIndex;
            this.NumberOfExpandedChildren = 0;
            this.NumberOfChildren = 0;
            this.ActualData = null;
        }

        /// <summary>
        /// Does nothing if already expanded or if canExpand is false. Otherwise it creates one
        /// placeholder per child, with rows directly after this one. For example, a node at row 4
        /// with 3 children gives children at rows 5, 6 and 7. Rows after the block are not shifted
        /// here; callers must renumber them.
        /// </summary>
        public void Expand(bool canExpand, int numOfChildren)
        {
            if (!IsExpanded)
            {
                if (canExpand)
                {
                    this.IsExpanded = true;
                    this.NumberOfChildren = numOfChildren;

                    this.Children = new SortedList<int, DataInfo>(numOfChildren);
                    for (int i = 0; i < numOfChildren; i++)
                    {
                        Children.Add(i, new DataInfo(this, this.Level + 1, this.RowIndex + i + 1, i));
                    }

                    if (numOfChildren > 0)
                    {
                        // Because we are expanded, increae the expanded child counts all the way to root
                        UpdateExpandedChildrenAllTheWayToRoot(numOfChildren);
                    }
                }
            }
        }
        /// <summary>
        /// Adds childCountChange, which may be negative, to NumberOfExpandedChildren on this node
        /// and on every ancestor up to the one with no parent.
        /// </summary>
        public void UpdateExpandedChildrenAllTheWayToRoot(int childCountChange)
        {
            DataInfo currentDataInfo = this;
            while (currentDataInfo != null)
            {
                currentDataInfo.NumberOfExpandedChildren += childCountChange;
                currentDataInfo = currentDataInfo.ParentDataInfo;
            }
        }

        /// <summary>
        /// Depth-first walk that rebuilds the flat row list from this node down. Each visited node
        /// gets the next row number and is appended, and every expanded node's
        /// NumberOfExpandedChildren is recomputed. For example, a root with children A (expanded,
        /// one child) and B gives rows A=0, A's child=1, B=2, with A counting 1 and the root
        /// counting 3.
        /// </summary>
        public void PopulateChildRowIndices(ref List<DataInfo> childRowIndices, ref int currentRow)
        {
            // Level 0 is the root, which is not a visible row, so it keeps its RowIndex.
            if (this.Level > 0)
            {
                this.RowIndex = currentRow;
                childRowIndices.Add(this);
                currentRow += 1;
            }
            if (this.IsExpanded)
            {
                // Temporarily holds the first row under this node; it is turned into a count after
                // the loop.
                this.NumberOfExpandedChildren = currentRow;
                for (int i = 0; i < this.NumberOfChildren; i++)
                {
                    DataInfo childDataInfo = null;
                    if (this.Children.TryGetValue(i, out childDataInfo))
                    {
                        childDataInfo.PopulateChildRowIndices(ref childRowIndices, ref currentRow);
                    }
                    else
                    {
                        // A child index with no node yet gets a collapsed placeholder occupying
                        // one row. It has no Data until one is requested.
                        childDataInfo = new DataInfo(this, this.Level + 1, currentRow, i);
                        this.Children.Add(i, childDataInfo);
                        childRowIndices.Add(childDataInfo);
                        currentRow += 1;
                    }
                }
                this.NumberOfExpandedChildren = currentRow - this.NumberOfExpandedChildren;   // Number of children rows that we added
            }
            else
            {
                // A collapsed node contributes no rows beneath it, whatever its stored children.
                this.NumberOfExpandedChildren = 0;
            }
        }
    }
    /// <summary>
    /// Base behaviour for a Data node's tree state, used as a leaf: never expanded, no children,
    /// child lookups return null. The row list and listener are not held here but forwarded to
    /// RootDataImpl.
    /// </summary>
    internal class VirtualDataImpl2 : IDisposable
    {
        DataInfo mDataInfo;
        internal DataInfo DataInfo
        {
            set { this.mDataInfo = value; }
            get { return this.mDataInfo; }
        }
        internal int ChildIndex
        {
            get { return mDataInfo.ChildIndex; }
            set { mDataInfo.ChildIndex = value; }
        }
        internal int RowIndex
        {
            get { return mDataInfo.RowIndex; }
            set { mDataInfo.RowIndex = value; }
        }
        VirtualDataImpl2 mRootDataImpl;
        protected VirtualDataImpl2 RootDataImpl
        {
            get { return mRootDataImpl; }
            set { mRootDataImpl = value; }
        }

        Data mDataNode;
        internal Data DataNode
        {
            get { return mDataNode; }
        }

        Data mParentNode;
        virtual public Data ParentData
        {
            get { return mParentNode; }
        }
        virtual public bool Expanded
        {
            set { }
            get { return false; }
        }
        virtual public uint Level
        {
            get { return mDataInfo.Level; }
        }

        internal VirtualDataImpl2(Data node, Data parent, VirtualDataImpl2 rootDataImpl, uint level)
        {
            mDataNode = node;
            mParentNode = parent;
            mRootDataImpl = rootDataImpl;
            // Every node starts with its own unparented DataInfo at row -1. Parents later replace
            // it with the DataInfo they track for that child.
            mDataInfo = new DataInfo(null, level, -1, 0);
            mDataInfo.ActualData = node;
        }
        virtual public void Dispose()
        {
        }
        internal virtual void UpdateCapacityOnChildRowIndices(int sizeToPreAllocate)
        {
            RootDataImpl.UpdateCapacityOnChildRowIndices(sizeToPreAllocate);
        }
        internal virtual List<DataInfo> ChildRowDataList
        {
            get { return RootDataImpl.ChildRowDataList; }
        }
        virtual public Data GetChild(int i)
        {
            return null;
        }
        virtual public Data GetChildByRow(int row)
        {
            return null;
        }
        virtual public System.Collections.ICollection GetChildRangeByRow(int start, int end)
        {
            return null;
        }
        virtual public System.Collections.ICollection GetCreatedChildren()
        {
            return null;
        }
        virtual public Data ReplaceChild(int atPosition, ref Data data) { return null; }
        virtual public int NumSubObjects
        {
            get { return 0; }
            set { } //Inappropriate to set number of sub-objects
        }
        virtual public int NumExpandedChildren
        {
            get { return 0; }
            set { }
        }

        virtual public void InitializeNumberOfChildren() { }
        internal virtual void Rebuild(bool bRebuildAll) { }
        virtual public void ExpandCollapse() { }
        virtual public void Expand() { }
        virtual public void Expand(DataInfo dataInfo, object currentObject, int numOfChildren) { }

        virtual public void Collapse() { }
        virtual public bool IsLeaf()
        {
            return true;
        }
        /// <summary>
        /// Level 1 leaves are drawn with no tree lines. Deeper leaves get tree lines plus LAST when
        /// they are their parent's final child, otherwise SUB. This requires ParentData to be set
        /// for any level other than 1.
        /// </summary>
        internal virtual PEPropertyDrawFlags GetDrawFlag()
        {
            if (Level == 1) return PEPropertyDrawFlags.DRAWFLAG_NONE;
            PEPropertyDrawFlags flags = PEPropertyDrawFlags.DRAWFLAG_TREE;
            if (ChildIndex == ParentData.GetNumSubObjects() - 1)
            {
                flags |= PEPropertyDrawFlags.DRAWFLAG_LAST;
            }
            else
            {
                flags |= PEPropertyDrawFlags.DRAWFLAG_SUB;
            }
            return flags;
        }
        internal virtual IObjectListener Listener
        {
            get { return RootDataImpl.Listener; }
            set { RootDataImpl.Listener = value; }
        }

    }
    /// <summary>
    /// Node that can have children. Expansion state and child counts live in its DataInfo, and its
    /// children are kept in the shared row list owned by the root.
    /// </summary>
    internal class VirtualNonLeafData2 : VirtualDataImpl2
    {
        override public bool Expanded
        {
            set { DataInfo.IsExpanded = value; }
            get { return DataInfo.IsExpanded; }
        }
        override public int NumExpandedChildren
        {
            set { DataInfo.NumberOfExpandedChildren = value; }
            get { return DataInfo.NumberOfExpandedChildren; }
        }
        override public int NumSubObjects
        {
            set { DataInfo.NumberOfChildren = value; }
            get { return DataInfo.NumberOfChildren; }
        }
        internal SortedList<int, DataInfo> Children
        {
            get { return this.DataInfo.Children; }
            set { this.DataInfo.Children = value; }
        }
        internal VirtualNonLeafData2(Data node, Data parentData, VirtualDataImpl2 rootDataImpl, uint level) : base(node, parentData, rootDataImpl, level)
        {
            this.DataInfo.IsExpanded = false;
            this.DataInfo.NumberOfExpandedChildren = 0;
            this.DataInfo.NumberOfChildren = 0;
        }
        override public void Dispose()
        {
            ClearChildrenInfo();
        }

        /// <summary>
        /// Returns the Data for a child index, creating it if there is no DataInfo for that index
        /// or the DataInfo has no Data yet.
        /// </summary>
        override public Data GetChild(int childIndex)
        {
            DataInfo dataInfo = null;
            if (!Children.TryGetValue(childIndex, out dataInfo) || dataInfo.ActualData == null)
            {
                Data rChild = DataNode.CreateChildData(childIndex);
                rChild.InitProperty(DataNode, Level + 1);

                // The child is given a row only when this node is expanded and the listener has no
                // pending state change; otherwise the row list and Children are left untouched.
                if (!this.Listener.ObjectStateChangePending && Expanded) // Do not update RowDataInfo array when rebuild is either disabled or library is not expanded
                {
                    if (dataInfo==null || dataInfo.RowIndex<0)
                    {
                        // Dont know where this child is placed in the ChildDataRow buffer, lets find it ourselves
                        int startIndexOffset = (Level==0) ? 0 : (RowIndex+1);
                        if (childIndex > 0)
                        {
                            int prevChildIndex = childIndex - 1;
                            // Steps back to the nearest lower child index already in Children;
                            // index 0 ends the search even if it is absent.
                            while (prevChildIndex > 0 && !Children.ContainsKey(prevChildIndex))
                            {
                                prevChildIndex--;
                            }
                            if (prevChildIndex > 0)
                            {
                                startIndexOffset = Children[prevChildIndex].RowIndex;
                            }
                            // Skips each earlier sibling row plus its visible descendants. For
                            // example, if child 1 is at row 6 with 2 visible descendants and child
                            // 2 is collapsed, child 3 is placed at 6+3+1 = 10.
                            for (int i = prevChildIndex; i < childIndex; i++)
                            {
                                startIndexOffset += ChildRowDataList[startIndexOffset].NumberOfExpandedChildren + 1;
                            }
                        }
                        dataInfo = new DataInfo(this.DataInfo, Level + 1, startIndexOffset, childIndex);
                        // Inserting shifts every later entry by one, so rows from the insertion
                        // point onward are renumbered to match their new positions.
                        ChildRowDataList.Insert(startIndexOffset, dataInfo);
                        UpdateRowIndex(startIndexOffset + 1);

                        Children[childIndex] = dataInfo;
                    }
                    rChild.VirtualDataImpl2.DataInfo = dataInfo;
                    dataInfo.ActualData = rChild;
                }
                // When the branch above was skipped, this is the child's own fresh DataInfo, which
                // is not recorded in Children.
                dataInfo = rChild.VirtualDataImpl2.DataInfo;
                dataInfo.ChildIndex = childIndex;
            }
            return dataInfo.ActualData;
        }
        /// <summary>
        /// Returns only children whose Data already exists, in ascending child index order, because
        /// the SortedList orders its values by key.
        /// </summary>
        override public System.Collections.ICollection GetCreatedChildren()
        {
            System.Collections.Generic.List<Data> createdChildren = new System.Collections.Generic.List<Data>();
            foreach (DataInfo dataInfo in this.Children.Values)
            {
                if (dataInfo.ActualData != null)
                {
                    createdChildren.Add(dataInfo.ActualData);
                }
            }
            return createdChildren;
        }

        /// <summary>
        /// Creates placeholders for every child and splices them into the row list directly after
        /// this row. Rows beyond the new block are then renumbered. For example, a node at row 4
        /// with 3 children gives children at rows 5 to 7, and the old row 5 becomes row 8.
        /// </summary>
        override public void Expand()
        {
            if (!Expanded)
            {
                int numOfChildren = DataNode.GetNumChildren();
                DataInfo.Expand(DataNode.CanExpand(), numOfChildren);
                if (Expanded)
                {
                    if (numOfChildren > 0)
                    {
                        ChildRowDataList.InsertRange(RowIndex + 1, this.DataInfo.Children.Values);
                    }
                    if (NumSubObjects > 0)
                    {
                        UpdateRowIndex(RowIndex + NumSubObjects + 1);
                    }
                }
            }
            // The listener is notified even when the node was already expanded or could not
            // expand.
            Listener.ObjectStateChanged(DataNode, StateChangeOptions.DestroyWindows);
        }
        /// <summary>
        /// Disposes created children, removes every visible descendant row and renumbers what
        /// follows.
        /// </summary>
        override public void Collapse()
        {
            if (Expanded)
            {
                Expanded = false;
                ClearChildrenInfo();
                // NumExpandedChildren must still hold the old count here. The ancestor update
                // below subtracts it afterwards, which also brings this node's own count to 0.
                ChildRowDataList.RemoveRange(RowIndex + 1, NumExpandedChildren);
                UpdateRowIndex(RowIndex + 1);
                this.DataInfo.UpdateExpandedChildrenAllTheWayToRoot(-NumExpandedChildren); // Also decrease number of expanded children all the way to root

            }
            Listener.ObjectStateChanged(DataNode, StateChangeOptions.DestroyWindows);
        }
        override public void ExpandCollapse()
        {
            if (!Expanded)
                Expand();
            else
                Collapse();
        }
        override public bool IsLeaf()
        {
            return false;
        }
        /// <summary>
        /// Puts data in place of the child at atPosition and returns the Data it replaces. The
        /// SortedList indexer throws KeyNotFoundException when no entry exists at atPosition.
        /// </summary>
        override public Data ReplaceChild(int atPosition, ref Data data)
        {
            data.InitProperty(DataNode, Level + 1);
            data.DataInfo.ParentDataInfo = this.DataInfo;

            DataInfo dataInfo = this.Children[atPosition];
            this.Children[atPosition] = data.VirtualDataImpl2.DataInfo;

            if (!data.IsLeaf())
                data.InitializeNumberOfChildren();
            data.SetIndex(atPosition);
            if (dataInfo != null)
            {
                // The new child takes over the old child's row and list slot, so no other rows
                // move.
                data.VirtualDataImpl2.RowIndex = dataInfo.RowIndex;
                if (data.VirtualDataImpl2.RowIndex >= 0)
                {
                    ChildRowDataList[data.VirtualDataImpl2.RowIndex] = data.VirtualDataImpl2.DataInfo;
                }
            }

            if (Expanded) Listener.ObjectStateChanged(dataInfo.ActualData, StateChangeOptions.Rebuild | StateChangeOptions.ObjectDeleted);
            return dataInfo.ActualData;
        }
        /// <summary>
        /// Collapsed or expanded marker, plus tree lines below level 1 and LAST for the final
        /// child. Unlike a leaf, no SUB flag is added.
        /// </summary>
        override internal PEPropertyDrawFlags GetDrawFlag()
        {
            PEPropertyDrawFlags flags = (Expanded) ? PEPropertyDrawFlags.DRAWFLAG_EXPANDEDPROPERTY : PEPropertyDrawFlags.DRAWFLAG_COLLAPSEDPROPERTY;
            if (Level != 1)
            {
                flags |= PEPropertyDrawFlags.DRAWFLAG_TREE;
            }
            if (ChildIndex == ParentData.GetNumSubObjects() - 1)
            {
                flags |= PEPropertyDrawFlags.DRAWFLAG_LAST;
            }
            return flags;
        }

        /// <summary>
        /// Reads the child count from the data node and replaces Children with an empty list,
        /// dropping any existing entries without disposing them.
        /// </summary>
        override public void InitializeNumberOfChildren()
        {
            NumSubObjects = DataNode.GetNumChildren();
            this.Children = new SortedList<int, DataInfo>(NumSubObjects);
        }
        /// <summary>
        /// Disposes every child Data that was created, then empties Children.
        /// </summary>
        protected void ClearChildrenInfo()
        {
            foreach (DataInfo dataInfo in this.Children.Values)
            {
                if (dataInfo.ActualData != null)
                {
                    dataInfo.ActualData.Dispose();
                }
            }
            this.Children.Clear();
        }
        /// <summary>
        /// Sets RowIndex to list position for every entry from startRowIndex to the end, restoring
        /// the rule that an entry's RowIndex equals its index in the list.
        /// </summary>
        void UpdateRowIndex(int startRowIndex)
        {
            for (int i = ChildRowDataList.Count, index = startRowIndex; index < i; index++)
            {
                ChildRowDataList[index].RowIndex = index;
            }
        }
    }
    /// <summary>
    /// Root of the tree at level 0. It owns the flat row list and the listener that every
    /// descendant reaches through RootDataImpl. It is always expanded and takes no row of its own.
    /// </summary>
    internal class RootVirtualNonLeafData2 : VirtualNonLeafData2
    {
        List<DataInfo> mChildDataRowIndices;
        IObjectListener mListener;
        override internal List<DataInfo> ChildRowDataList
        {
            get { return mChildDataRowIndices; }
        }
        override internal IObjectListener Listener
        {
            get { return mListener; }
            set { mListener = value; }
        }
        internal RootVirtualNonLeafData2(Data node) : base(node, null, null, 0)
        {
            mChildDataRowIndices = new List<DataInfo>();
            this.DataInfo.IsExpanded = true;
        }
        /// <summary>
        /// Grows capacity by the requested size plus one, on top of whatever capacity is already
        /// held.
        /// </summary>
        internal override void UpdateCapacityOnChildRowIndices(int sizeToPreAllocate)
        {
            mChildDataRowIndices.Capacity += sizeToPreAllocate + 1; //Consider that ChildRowDataList isn't empty during preallocation.
        }
        /// <summary>
        /// Returns the Data shown at a row, creating it on first request. Any missing ancestors are
        /// created first, then the child is linked to its DataInfo and recorded in the parent's
        /// Children if absent.
        /// </summary>
        override public Data GetChildByRow(int row)
        {
            DataInfo dataInfo = ChildRowDataList[row];
            if (dataInfo.ActualData == null)
            {
                DataInfo parentDataInfo = null;
                Data parentData = GetParentData(dataInfo);
                // The parent must be a non-leaf node, since its Children list is read through this
                // cast.
                VirtualNonLeafData2 parentDataImpl = parentData.VirtualDataImpl2 as VirtualNonLeafData2;
                if (!parentDataImpl.Children.TryGetValue(dataInfo.ChildIndex, out parentDataInfo) || dataInfo.ActualData == null)
                {
                    Data childData = parentData.CreateChildData(dataInfo.ChildIndex);
                    childData.InitProperty(parentData, parentData.GetLevel() + 1u);
                    dataInfo.ActualData = childData;
                    childData.VirtualDataImpl2.DataInfo = dataInfo;

                    parentDataInfo = dataInfo;
                    if (!parentDataImpl.Children.ContainsKey(dataInfo.ChildIndex))
                    {
                        parentDataImpl.Children.Add(dataInfo.ChildIndex, parentDataInfo);
                    }
                }
                else
                {
                    dataInfo.ActualData = parentDataInfo.ActualData;
                }
            }
            return dataInfo.ActualData;
        }
        /// <summary>
        /// Both ends are inclusive. For example, rows 2 to 4 return three items.
        /// </summary>
        override public System.Collections.ICollection GetChildRangeByRow(int startRow, int endRow)
        {
            List<Data> children = new List<Data>(System.Math.Max(1, endRow - startRow));
            for (int i = startRow; i <= endRow; i++)
            {
                children.Add(GetChildByRow(i));
            }
            return children;
        }
        /// <summary>
        /// Re-reads the child count and clears children when there are none or a full rebuild is
        /// asked for. The row list is always emptied and refilled from row 0.
        /// </summary>
        internal override void Rebuild(bool bRebuildAll)
        {
            if (NumSubObjects == 0 | bRebuildAll)
            {
                ClearChildrenInfo();
                InitializeNumberOfChildren();
            }
            int currentRow = 0;
            mChildDataRowIndices.Clear();
            this.DataInfo.PopulateChildRowIndices(ref mChildDataRowIndices, ref currentRow);
        }
        /// <summary>
        /// The root cannot be collapsed, so expansion requests are ignored and Expanded always
        /// reads true.
        /// </summary>
        override public void Expand() { }
        override public void Collapse() { }
        override public void ExpandCollapse() { }
        override public bool Expanded
        {
            set { }
            get { return true; }
        }

        /// <summary>
        /// Children of the root have a parent DataInfo with RowIndex -1 and get the root's
        /// DataNode. Deeper rows need their ancestor chain created.
        /// </summary>
        Data GetParentData(DataInfo dataInfo)
        {
            Data parent = DataNode;
            if (dataInfo.ParentDataInfo.RowIndex != -1)
            {
                parent = CreateAllParentsAndReturnImmediateParent(dataInfo);
            }
            return parent;
        }
        /// <summary>
        /// Recursively creates Data for each ancestor lacking it. The recursion stops at an
        /// ancestor whose Data already exists or whose parent is the root.
        /// </summary>
        Data CreateAllParentsAndReturnImmediateParent(DataInfo dataInfo)
        {
            Data parentData = DataNode;
            if (dataInfo.ParentDataInfo.RowIndex != -1)
            {
                parentData = dataInfo.ParentDataInfo.ActualData;
                if (parentData == null)
                {
                    // The entry at the parent's row is the parent's own DataInfo. Its parent is
                    // resolved first so the parent's Data can be created under it at the right
                    // level.
                    DataInfo grandParentDataInfo = ChildRowDataList[dataInfo.ParentDataInfo.RowIndex];
                    Data grandParentData = CreateAllParentsAndReturnImmediateParent(grandParentDataInfo);
                    parentData = grandParentData.CreateChildData(grandParentDataInfo.ChildIndex);
                    parentData.InitProperty(grandParentData, grandParentData.GetLevel() + 1);
                    parentData.VirtualDataImpl2.DataInfo = grandParentDataInfo;
                    grandParentDataInfo.ActualData = parentData;

                    VirtualNonLeafData2 parentDataImpl = grandParentData.VirtualDataImpl2 as VirtualNonLeafData2;
                    if (!parentDataImpl.Children.ContainsKey(grandParentDataInfo.ChildIndex))
                    {
                        parentDataImpl.Children.Add(grandParentDataInfo.ChildIndex, parentData.VirtualDataImpl2.DataInfo);
                    }
                }
            }
            return parentData;
        }
    }
}
