using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.UI;
using Win32Interop;
using System.Runtime.InteropServices;
using System.Collections;

//COMPATIBILITY HACK: 
//Version 1.0.9.178 of TAS Tree View contains what seems to be a BUG IN THE DOT NET COM INTEROP LAYER...
//Because of this bug, the class DragonNet.Data must be marked ComVisible(false),
//otherwise subclasses that override members of DragonNet.Data will not be able
//to access their inherited members from their instance variables (with the subclass as type)
//and have to explicitly cast to the DragonNet.Data class in order to get their
//inherited members from C#!
namespace DragonNet
{
    /// Deprecated in PropertyEditor 2.0
    public class RecursionChecker : IDisposable
    {
        /// <summary>
        /// Shared stack of objects on the current path; entries are pushed and popped in nested
        /// order.
        /// </summary>
        private List<object> mRecursionCheckingList;
        private bool mDoRemove;
        private bool mRecursionDetected;

        /// Deprecated in PropertyEditor 2.0
        public RecursionChecker()
        {
        }

        /// Deprecated in PropertyEditor 2.0
        public RecursionChecker(List<object> recursionCheckingList, object currentObj)
        {
            mRecursionCheckingList = recursionCheckingList;
            // A repeated object is not added again, so Dispose must not pop anything for it.
            mRecursionDetected = recursionCheckingList.Contains(currentObj);
            if (!mRecursionDetected)
            {
                mRecursionCheckingList.Add(currentObj);
                mDoRemove = true;
            }
        }

        /// Deprecated in PropertyEditor 2.0
        public void Dispose()
        {
            // Removes the last entry, which assumes checkers are disposed in reverse order of
            // construction.
            if (mDoRemove)
                mRecursionCheckingList.RemoveAt(mRecursionCheckingList.Count - 1);
        }

        /// Deprecated in PropertyEditor 2.0
        public bool RecursionDetected
        {
            get { return mRecursionDetected; }
        }
    }

    /// <summary></summary>
    [ComVisible(false)]
    public abstract class Data : IDisposable
    {
        private VirtualDataImpl2 m_virtualDataImpl2 = null;
        #region Standard .NET Overrides and Information
        /// <summary></summary>
        public virtual int Index { get; protected set; }

        /// <summary></summary>
        /// <remarks>Data sources supporting dynamic/drag and drop modification of the tree content must supply a unique identifier for each child Data object based on the data in the Data object's constructor.  This identifier will be saved by the TreeControl when the data is written out.  The next time the child Data object is dragged into the control, the TreeControl will call the FindDropTargetPosition on the parent Data object.  The parent must then construct a temporary Data object of the correct type, passing in the data identifier obtained through this method.</remarks>
        public virtual string Identifier      { get { return String.Empty; } }

        internal VirtualDataImpl2 VirtualDataImpl2 { get { return m_virtualDataImpl2; } }
        internal DataInfo DataInfo { get { return m_virtualDataImpl2.DataInfo; } }
        #endregion

        #region Standard .NET Overrideable Methods

        /// <summary></summary>
        /// <remarks>Must be overridden.</remarks>
        public abstract int GetNumChildren();

        /// <summary></summary>
        /// <remarks>Must be overridden.</remarks>
        public abstract Data CreateChildData(int num);

        // Control messaging interface.
        public abstract void MessageItem(ref TIWMsg msg);

        /// <summary></summary>
        public virtual bool MultiSelectionAllowWithInputWindow { get { return false; } }

        /// <summary></summary>
        public virtual bool ExpandByDefault { get { return false; } }

        #endregion Standard DotNet Overrideable Methods

        #region Root Data Constructors

        /// <summary>
        /// Initialize a new instance of the DragonNet.Data class that will be the rootmost parent of all other data items and will not be displayed in the tree.
        /// </summary>
        /// <remarks>Using this constructor is equivalent to constructing an instance with a null parent. 
        /// The use of this constructor should be limited to the rootmost Data object.</remarks>
        protected Data() : this((Data)null) { }

        /// <summary>
        /// Initialize a new instance of the DragonNet.Data class owned by the specified parent data object.
        /// </summary>
        /// <param name="parent">Data object tree's parent, or null to if this is the rootmost data object.</param>
        protected Data(Data parent)
        {
            // A null parent makes this the root, which owns the tree's root implementation; other
            // rows are created one level below their parent and start as leaves.
            if (parent == null)
            {
                m_virtualDataImpl2 = new RootVirtualNonLeafData2(this);
            }
                
            else
                InitProperty(parent, parent.m_virtualDataImpl2.Level + 1, true);
        }

        #endregion Root Data Constructors
        
        internal void InitProperty(Data parent, uint level, bool bLeaf)
        {
            if (bLeaf)
            {
                // Every row is tied to the root's implementation through the parent's listener, so
                // the parent must already have a listener.
                m_virtualDataImpl2 = new VirtualDataImpl2(this, parent, parent.Listener.RootObject.m_virtualDataImpl2, level);
            }
            else
            {
                m_virtualDataImpl2 = new VirtualNonLeafData2(this, parent, parent.Listener.RootObject.m_virtualDataImpl2, level);
            }
        }

        internal void InitProperty(Data parent, uint level)
        {
            // A row with no children becomes a leaf, except at level 0, which always gets a
            // non-leaf implementation.
            InitProperty(parent, level, GetNumChildren() == 0 && level != 0);
        }
        internal virtual void Rebuild(bool bRebuildAll)
        {
            m_virtualDataImpl2.Rebuild(bRebuildAll);
        }

        #region Overridden Methods, Getters, Setters Related To Static Tree

        internal virtual Data GetChildByRow(int row)        {
            return m_virtualDataImpl2.GetChildByRow(row);
        }

        // This used to get called a lot by the trees that do not override this when
        // sorting, painting, etc.  This caused a performance problem.  We made a special case for it.
        /// <summary></summary>
        /// <param name="startRow"></param>
        /// <param name="endRow"></param>
        /// <returns></returns>
        /// <remarks>The startRow and endRow parameters specify which data items are to be collected.</remarks>
        internal virtual ICollection GetChildRangeByRow(int startRow, int endRow)                                  { return m_virtualDataImpl2.GetChildRangeByRow(startRow, endRow); }
        /// <summary></summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual Data GetChild(int index)
        {
            // Only negative indexes are rejected here; the upper bound is left to the
            // implementation.
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Index out of range");

            return m_virtualDataImpl2.GetChild(index);
        }

        /// <summary></summary>
        public virtual bool ExpandAll()                                               { return false; }
        // Optional.  Returns true if item was expanded.
        /// <summary></summary>
        public virtual void ExpandCollapse()                                          { m_virtualDataImpl2.ExpandCollapse(); }
        // Virtual Optional.
        /// <summary></summary>
        public virtual void Expand()
        {
            // Expanding can trigger repaints; the guard is held for the whole expand so painting
            // does not re-enter mid-change.
            using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            m_virtualDataImpl2.Expand();
        } 

        /// <summary></summary>
        /// <returns></returns>
        // Virtual Optional.
        public virtual bool IsExpanded()                                              { return m_virtualDataImpl2.Expanded; }

        public bool IsExpanded(int rowIndex)
        { 
            // rowIndex indexes the child row list, so it must be below NumberOfRows.
            return m_virtualDataImpl2.ChildRowDataList[rowIndex].IsExpanded; 
        }

        // Virtual Optional.
        /// <summary></summary>
        public virtual void Collapse()                                                { m_virtualDataImpl2.Collapse(); }

        /// <summary></summary>
        /// <returns></returns>
        public virtual int GetNumExpandedChildren() { return m_virtualDataImpl2.NumExpandedChildren; }
        
        internal virtual int GetNumSubObjects() { return m_virtualDataImpl2.NumSubObjects; }

        /// <summary></summary>
        public int NumberOfRows {
            get { return m_virtualDataImpl2.ChildRowDataList.Count; }
        }

        /// <summary></summary>
        public virtual Data ReplaceChild(int atPosition, ref Data replacementData)    { return m_virtualDataImpl2.ReplaceChild(atPosition, ref replacementData); }
        #endregion

        #region Overridden Methods, Getters, Setters Related to Dynamic Tree
        /// <summary></summary>
        public virtual void  SetIndex(int index)                                  { m_virtualDataImpl2.ChildIndex = index; }
        /// <summary></summary>
        public virtual int   GetIndex()                                           { return m_virtualDataImpl2.ChildIndex; }
        /// <summary></summary>
        public virtual int   GetRow()                                             { return m_virtualDataImpl2.RowIndex; }
        /// <summary></summary>
        public virtual uint  GetLevel()                                           { return m_virtualDataImpl2.Level; }
        /// <summary></summary>
        public Data GetParentData()                                 { return m_virtualDataImpl2.ParentData; }
        /// <summary></summary>
        public virtual bool  IsLeaf()                                             { return m_virtualDataImpl2.IsLeaf(); }
        // Decide how your item will be drawn.
        internal virtual PEPropertyDrawFlags GetDrawFlag()                        { return m_virtualDataImpl2.GetDrawFlag(); }
        #endregion

        #region Member fns for internal purpose only

        internal virtual IObjectListener Listener
        {
            get
            {
                return m_virtualDataImpl2.Listener;
            }
            set
            {
                m_virtualDataImpl2.Listener = value;
            }
        }

        // Called only by EditTreeCtrl.FreeData
        /// <summary></summary>
        public virtual void Dispose()
        {
            m_virtualDataImpl2.Dispose();
        }
        #endregion Member fns for internal purpose only

        #region CreateInputWindow
        // If TIW_ATONCE child creation policy is used, CreateInputWindow should be overridden to return NULL.
        /// <summary></summary>
        /// <remarks>This must be overridden if TIW_ATONCE child creation policy is used or to provide children with InputWindows.  If TIW_INDEX or TIW_ATONCE child creation policy is used, CreateInputWindow should be overridden to return null.  Refer to rows in a cube for examples.</remarks>
        public virtual InputWindow CreateInputWindow(TIWCreate createStruct)    { return null; }
        #endregion

        #region Context Menu
        /// <summary></summary>
        /// <remarks>Overridden if Data object supports context menu.  A context menu can be implemented by supporting the TIW_CONTEXTMENU event type.  This method is called once for every context-menu event.  Because of the relative expense of regenerating a menu, Data objects should override GetContextMenu where they implement a context menus and check the TIWMenuAttributes.ID during the TIW_MENU_DELETE message.  If they are asked to handle a context menu id they should both do their work and call SetHandled.</remarks>
        public virtual void GetContextMenu(TIWMenuAttributes menuAttr)          {}
        #endregion

        #region Customize Cell Background and Text

        /// <summary></summary>
        /// <param name="columnId"></param>
        /// <param name="useHatchBrush"></param>
        /// <param name="hatchStyle"></param>
        /// <remarks>Return a color to override the default (white) background color.</remarks>
        public virtual Color GetBackgroundColor(int columnId, out bool useHatchBrush, out HatchStyle hatchStyle)
        {
            useHatchBrush = false; hatchStyle = HatchStyle.OutlinedDiamond;
            return Color.Empty;
        }

        /// <summary></summary>
        public virtual void GetTextAttributes(TIWTextAttributes textAttr)       {}
        #endregion

        #region Support For Images
        /// <summary></summary>
        public virtual void GetImages(TIWImageArgs args)        {}
        #endregion
        // Overridden optionally by Data wanting to govern creation of child Data objects.
        /// <summary></summary>
        public virtual PEChildCreatePolicy GetChildCreationPolicy()             { return PEChildCreatePolicy.CC_POLICY_ATONCE; }
        #region Methods Designed To Assist Drag And Drop
        // Currently, drag and drop is only supported for dynamic Data objects controlled by the Property editor.
        /// <summary></summary>
        public virtual InsertionType  GetInsertionPolicy(InsertionAttributes insertAttr) { return InsertionType.kNone; }
        /// <summary></summary>
        public virtual bool           CanExpand()                               { return true; }

        /// <summary></summary>
        public virtual bool CanExpandAll() { return true; }

        /// <summary></summary>
        public virtual IDataForExpandAll DataForExpandAll { get { return null; } }

        #endregion

        #region Read Write Support
        // Some Objects read-only make sense for most others too.
        /// <summary></summary>
        public virtual bool   GetReadOnly(int columnId)                            { return false; }
        /// <summary></summary>
        public virtual bool GetEnabled(int columnId)                                { return true; }
        /// <summary></summary>
        public virtual bool GetEnabled(TIWEnabledAttributes args)                   { return true; }
        /// <summary>
        /// Default values: empty string, zero and null; the setters report success without storing
        /// anything.
        /// </summary>
        public virtual string GetStringValue(TIWValueArgs args)                 { return ""; }
 	    public virtual long GetNumericValue(TIWValueArgs args)                  { return 0; }
        public virtual object GetObjectValue(TIWValueArgs args)                 { return null; }
        public virtual bool SetStringValue(TIWValueArgs args, string str)       { return true; }
        public virtual bool SetNumericValue(TIWValueArgs args, long dwValue)    { return true; }
        public virtual bool SetObjectValue(TIWValueArgs args, object itemData)  { return true; }
        #endregion
        #region Drag and Drop Support
        // Overide to customize drop effect for each data based on the source of the drag.
        /// <summary></summary>
        public virtual void                 QueryDragEffect(DragEventArgs drgEvent) { drgEvent.Effect = DragDropEffects.None; }
        // This method allows a Data derived object to call methods on its InputWindow
        // in the context of a TIW_EVENT message.  Under .Net this is particularly useful
        // for calling an InputWindow's HandleEvent() method.
        /// <summary></summary>
        public virtual void InputWindowEvent(TIWEvent iwEvent)  {}

        public virtual RowOptionFlags RowOptions { get { return RowOptionFlags.NoOptions; } }
        public virtual bool ControlsSetPropertiesDirectly { get { return false; } }
        #endregion

        /// <summary></summary>
        /// <returns></returns>
        public ICollection GetCreatedChildren()
        {
            return m_virtualDataImpl2.GetCreatedChildren();
        }
        /// <summary></summary>
        public void InvalidateRow()
        {
            // Column -1 invalidates the whole row.
            Listener.InvalidateProperty(m_virtualDataImpl2.RowIndex, -1);
        }
        /// <summary></summary>
        /// <param name="recursionCheckingList"></param>
        /// <returns></returns>
        public virtual RecursionChecker CheckRecursion(List<object> recursionCheckingList)
        {
            // The default checker has no list, so it never reports recursion and Dispose removes
            // nothing.
            return new RecursionChecker();
        }

        internal void PreExpandAll(IDataForExpandAll dataForExpandAll)
        {
            // Adds one to the descendant hint so the row itself also fits.
            m_virtualDataImpl2.UpdateCapacityOnChildRowIndices(dataForExpandAll.NumDescendentsHint + 1);
        }

        internal void InitializeNumberOfChildren()
        {
            m_virtualDataImpl2.InitializeNumberOfChildren();
        }

        public virtual Data GetMatchingChildData(string identifier, int index) { return null; }

        public virtual IEnumerable<Data> GetChildrenExpandedByDefault() { return new Data[] { }; }
    }
}
