using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region PropertyPanelControl class
    /// <summary>
    /// A PropertyPanelControl is a specialized Grid control that adapts TestStand property objects so the user can display
    /// them. 
    /// </summary>
    public class PropertyPanelControl : DragonNet.WndPropertyPanel, ISupportsGotoChild, ITestStandControl
    {
        #region Private/Internal Data Members
        private ITranslator mTranslator;
        private ITestStandControlData mInitData;
        private NationalInstruments.TestStand.Interop.API.PropertyObject mContext;
        private System.Windows.Forms.ImageList mImageList;
        private System.Windows.Forms.ContextMenu mContextMenu;
        private System.ComponentModel.IContainer components;
        private IPropertyPanelManager mManager;
        private bool mDisableDefaultDragDropBehavior;
        private bool mIsValid;
        private bool mInDialog;
        private bool mDisableRefreshContents;
        private bool mDelayRefresh;
	    #endregion

        /// <summary>
        /// Indicates whether this panel supports parameter logging.
        /// </summary>
        public bool SupportsParameterLogging = true;

        #region SelectionExpansionScrollStorage
        /// <summary>
        /// Class keeps a snapshot of the property control's selection state, expanded state, edit state and scrolled state
        /// </summary>
        private class SelectionExpansionScrollState
        {
            private ExpandedState mExpandedState;
            private SelectionStates mSelectionState;
            private System.Drawing.Point mScrollPosition;

            #region public properties
            /// <summary> 
            /// Stores information about property rows that are expanded
            /// </summary>
            public ExpandedState ExpandedState
            {
                get { return this.mExpandedState; }
                set { this.mExpandedState = value; }
            }

            /// <summary> 
            /// Stores information about selection states and scrolled position
            /// </summary>
            public SelectionStates SelectionState
            {
                get { return this.mSelectionState; }
                set { this.mSelectionState = value; }
            }

            /// <summary> 
            /// Stores scroll position state. Only the vertical scroll bar position is currently stored
            /// </summary>
            public System.Drawing.Point ScrollPosition
            {
                get { return this.mScrollPosition; }
                set { this.mScrollPosition = value; }
            }
            #endregion
        }
        #region ExpandedState inner class
        /// <summary>
        /// Class keeps a snapshot of the expanded state of property arrays. By default, if an array is not expanged, it will not be stored. 
        /// Only the expanded property arrays are stored. There is an additional stipulation though that if the property array is ConsiderExpanded
        /// even if it is not visually expanded (IsExpanded()) is false, it will still be considered expanded and stored
        /// </summary>
        public class ExpandedState
        {
            #region Protected Members
            /// <summary>
            /// the index of the PropertyArrayData
            /// </summary>
            protected int mIndex;

            /// <summary>
            /// list of children (which are ExpandedState themselves) that are expanded within this expanded array data object 
            /// </summary>
            protected ArrayList mChildren;

            /// <summary>
            /// whether this property array is truly considered expanded at the time of the snapshot
            /// </summary>
            protected bool mIsExpanded;
            #endregion

            #region public properties for accessing immutable state
            /// <summary>
            /// the index of the PropertyArrayData
            /// </summary>
            public int Index
            {
                get
                {
                    return mIndex;
                }
            }

            /// <summary>
            /// Children of this expanded state (only expanded states are stored)
            /// </summary>
            public ArrayList Children
            {
                get
                {
                    return mChildren;
                }
            }

            /// <summary>
            /// is this row expanded
            /// </summary>
            public bool IsExpanded
            {
                get
                {
                    return mIsExpanded;
                }
            }
            #endregion
            #region Constructors
            /// <summary>
            /// dummy data constructor, only used for initialization
            /// </summary>
            public ExpandedState()
            {
                mChildren = new ArrayList();
                mIndex = -1;
            }

            /// <summary>
            /// creates a snapshot of the expanded state of the whole property panel
            /// </summary>
            public ExpandedState(PropertyArrayData data)
            {
                mChildren = new ArrayList();
                mIndex = -1;
                mIsExpanded = false;
                BuildExpandedState(data);
            }
            #endregion
            /// <summary>
            /// recursively stores the children of an array data structure that is expanded and ConsiderExpanded
            /// </summary>
            protected virtual void BuildExpandedState(PropertyArrayData root)
            {
                if (root != null)
                {
                    this.mIndex = root.GetIndex();
                    this.mIsExpanded = root.ConsiderExpanded;
                    if (root.IsExpanded() && !root.IsLeaf())
                    {
                        this.mIsExpanded = true;
                        foreach (PropertyArrayData arrayData in root.GetCreatedChildren())
                        {
                            AddNewChildExpandedState(arrayData);
                        }
                    }
                }
            }

            /// <summary>
            /// Function that appends an expanded state child to the children mChildren list
            /// </summary>
            protected virtual void AddNewChildExpandedState(PropertyArrayData child)
            {
                if (child.ConsiderExpanded || child.IsExpanded())
                {
                    this.mChildren.Add(new ExpandedState(child));
                }
            }
        }
        #endregion
        #region SelectionState inner class
        /// <summary>
        /// class stores enough data to reconstruct the ability to select a specific PropertyArrayData
        /// </summary>
        private class SelectionState
        {
            #region Private/Internal Data Members
            // the path (in indices) to a given selection in the property panel
            private ArrayList mPathToSelection;
            #endregion

            #region Public Properties
            /// <summary> 
            /// List of indices to a particular PropertyArrayData in the property object tree
            /// </summary>
            public ArrayList PathToSelection
            {
                get { return this.mPathToSelection; }
            }
            #endregion

            #region Constructors
            /// <summary>
            /// dummy constructor, used only for initialization
            /// </summary>
            public SelectionState()
            {
                mPathToSelection = new ArrayList();
            }
            #endregion
        }
        #endregion
        #region SelectionStates inner class
        /// <summary>
        /// class stores enough information to construct a selection, mainly a pathtoselection in array indices, but also which
        /// column (by TIW ID) as well as whether this selection was in edit mode
        /// </summary>
        private class SelectionStates
        {
            #region Private/Internal Data Members
            private ArrayList mSelectionList; // list of selections (list is used in cases where multi-selection is enabled in the panel)
            private SelectionState mFocus; // keeps information on the state of selection to enable proper focus to be restored
            private int mColumnFocus; // keeps information on which column is in focus
		    private bool mEditMode; // keeps track of whether the currently in focus cell is in edit mode or not
            #endregion
            #region Public Properties
            /// <summary> 
            /// List of selection states
            /// </summary>
            public ArrayList SelectionList
            {
                get { return this.mSelectionList; }
            }
            
            /// <summary> 
            /// Which row has focus
            /// </summary>
            public SelectionState Focus
            {
                get { return this.mFocus; }
                set { this.mFocus = value; }
            }
            
            /// <summary> 
            /// Which column has focus
            /// </summary>
            public int ColumnFocus
            {
                get { return this.mColumnFocus; }
                set { this.mColumnFocus = value; }
            }
            
            /// <summary> 
            /// Whether the current row and column is in edit mode
            /// </summary>
            public bool EditMode
            {
                get { return this.mEditMode; }
                set { this.mEditMode = value; }
            }
            #endregion
            #region Constructors
            /// <summary>
            /// dummy constructor, only used for initialization
            /// </summary>
            public SelectionStates()
            {
                mFocus = null;
                mSelectionList = new ArrayList();
                mEditMode = false;
                mColumnFocus = 0;
            }
            #endregion
        }
        #endregion
        #endregion
        /// <summary>
        /// The public contructor for a <see cref="PropertyPanelControl"/>.
        /// </summary>
        public PropertyPanelControl() : base()
        {
            // Async disposal of the panel is switched off before InitializeComponent runs, so this
            // control always disposes synchronously.
            mDoDisposeAsync = false;

            InitializeComponent();

            AllowDrop = true;

            // Skipped at design time so the designer does not load the shared image list; the
            // image added here takes index 0 in mImageList.
            if (!this.InDesignMode())
                mImageList.Images.Add(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_ClearUnmappedParameters.ico"]);
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The context menu is only released when components is non-null, which
            // InitializeComponent always makes true for a constructed panel.
            if ( disposing && components != null )
            {
                components.Dispose();

                if (mContextMenu != null)
                {
                    mContextMenu.Dispose();
                    mContextMenu = null;
                }
            }
            // Always reached, so the base grid is disposed even on the finalizer path where
            // disposing is false.
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();

            this.mImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.mImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.mImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.Name = "PropertyPanelControl";
            this.Size = new System.Drawing.Size(464, 200);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This function will create a new context menu, disposing of one if there was one already associated with this
        /// property panel
        /// </summary>
        public ContextMenu NewContextMenu()
        {
            // A caller that kept the previous menu holds a disposed object after this call; only
            // the newest menu is owned and later disposed by the panel.
            if (mContextMenu != null)
                mContextMenu.Dispose();

            mContextMenu = new ContextMenu();
            return mContextMenu;
        }
        #region Public Properties
        /// <summary> 
        /// Manager associated with this <see cref="PropertyPanelControl"/>.  It may be null if the
        /// <see cref="PropertyPanelControl"/> was not created by an <see cref="IPropertyPanelManager"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPropertyPanelManager  Manager
        {
            get { return mManager; }
            set { mManager = value; }
        }
        
        /// <summary> 
        /// ImageList for <see cref="PropertyPanelControl"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.ImageList ImageList
        {
            get { return this.mImageList; }
        }

        /// <summary>
        /// This function will select a specific row and column
        /// </summary>
        public void SelectSingleRow(int rowIndex, int column)
        {
            // Batches the clear and the add into one selection update, so listeners see a single
            // change rather than an empty selection followed by the new one.
            using (NewAutoSelectionUpdater())
            {
                SelectedRows.Clear();
                // An out-of-range row leaves the selection empty instead of throwing; a column of
                // -1 is passed through to SetFocusCell unchanged.
                if (rowIndex >= 0 && rowIndex < GetNumberOfLines())
                {
                    SelectedRows.Add(rowIndex);
                    SetFocusCell(rowIndex, column);
                }
            }
        }
        /// <summary>
        /// This function will select a specific row and column
        /// </summary>
        public void SelectSingleRow(int rowIndex)
        {
            this.SelectSingleRow(rowIndex, -1);
        }
        /// <summary>
        /// This function will set the selection to multiple rows in a PropertyPanelControl based on a list of row indices
        /// </summary>
        public void SelectMultipleRows(IList<int> rowsToSelect)
        {
            // Rows are added without a range check, unlike SelectSingleRow, so callers must pass
            // indices valid for the current row count.
            using (NewAutoSelectionUpdater())
            {
                SelectedRows.Clear();
                foreach (int i in rowsToSelect)
                    SelectedRows.Add(i);
            }

            // Focus goes to the first row in list order, not the lowest index; an empty list
            // clears the selection and leaves focus untouched.
            if (rowsToSelect.Count > 0)
                SetFocusCell(rowsToSelect[0], -1);
        }
        #endregion
        /// <summary>
        /// Customization point for adding custom behavior when the enter key has been pressed
        /// </summary>
        protected override void OnReturnKeyPressed(ReturnKeyEventArgs eventArgs)
        {
            int focusRow, focusColumn;
            this.GetFocusCell(out focusRow, out focusColumn);
            // On the last row the selection stays put; otherwise the same focus column moves down
            // one row before the base handler runs.
            if (focusRow + 1 < GetNumberOfLines())
                SelectSingleRow(focusRow + 1, focusColumn);

            base.OnReturnKeyPressed(eventArgs);
        }

        #region Add child location/expand info to the child location list used to get back to particular controls
        /// <summary>
        /// This function will create an Object that identifies a particular child (PropertyArrayData) within the 
        /// Property Panel based on a Dragon data it is given as well as the column ID for that child
        /// </summary>
        /// <param name="property">property to find path to</param>
        /// <param name="columnID">ID of column containing desired cell</param>
        /// <returns>Opaque object identifying the path to the desired location within the panel</returns>
        public object GetChildLocation(Data property, int columnID)
        {
            // The string is built leaf first and grows toward the root, e.g. a leaf at index 3
            // under a parent at index 1 with column 5 gives "5:1,3".
            StringBuilder childInfo = new StringBuilder(MiscUtil.IntToString(property.GetIndex(), false));
            property = property.GetParentData();
            // The loop stops before the root, so the root's own index never appears in the path.
            while (property.GetParentData() != null)
            {
                childInfo.Insert(0, property.GetIndex().ToString() + ",");
                property = property.GetParentData();
            }
            // The column ID is put in front with a colon so GotoChildControl can split on both ','
            // and ':' and read it from slot 0.
            childInfo.Insert(0, columnID.ToString() + ":");
            return childInfo.ToString();
        }

        /// <summary>
        /// This function will navigate to a given property within the PropertyPanel given an Object that determines this location
        /// (created with GetChildLocation)
        /// </summary>
        /// <param name="childInfo">An opaque object describing a path to a particular property row within the panel</param>
        public System.ComponentModel.Component GotoChildControl(string childInfo)
        {
            if (childInfo != null)
            {
                // Slot 0 is the column ID, slot 1 the child of the root, and slots 2 onward each
                // step deeper in the tree.
                string[] indexList = childInfo.Split(new char[] { ',', ':' });
                int childIndex = Convert.ToInt32(indexList[1], System.Globalization.CultureInfo.InvariantCulture);
                if (this.RootObject != null && this.RootObject.GetNumChildren() > childIndex)
                {
                    BeginUpdate();
                    Data child = this.RootObject.GetChild(childIndex);
					int columnID;
                    // A path index beyond the child count stops the walk, so navigation ends on
                    // the deepest node that still exists.
                    for (int i = 2; i < indexList.Length; i++)
                    {
                        childIndex = Convert.ToInt32(indexList[i], System.Globalization.CultureInfo.InvariantCulture);

                        if (child is PropertyArrayData)
                        {
                            if (((PropertyArrayData)child).GetChildCount() <= childIndex)
                                break;
                        }
                        else if (child.GetNumChildren() <= childIndex)
                            break;

                        // The parent must be expanded before its child has a row to select.
                        child.Expand();
                        child = child.GetChild(childIndex);
                    }
                    // EndUpdate comes before selecting so that GetRow reflects the rows created by
                    // the expansions above.
                    EndUpdate();
                    SelectSingleRow(child.GetRow());
                    columnID = Convert.ToInt32(indexList[0], System.Globalization.CultureInfo.InvariantCulture);
                    this.Focus();

                    // A column of -1 selects the row without editing and returns null, not the
                    // panel.
                    if (columnID != -1)
                    {
                        StartEditing(child.GetRow(), columnID);
						InputWindow inputWindow;
						// Returns the control the input window wants highlighted, falling back to
						// the panel when there is no input window or no highlight target.
						return (inputWindow = GetInputWindowFocus()) == null ? (System.ComponentModel.Component)this : inputWindow.ControlToHighlight ?? this;
                    }
                }
            }
            return null;
        }
        #endregion
        #region Save Selection, Edit and Expanded State
        /// <summary>
        /// This function will grab an opaque snapshot of the current selection/focus, edit, and expanded state representation of 
        /// this PropertyPanel that can then be used to restore it to where itw was when the representation was taken later when
        /// passed into RestoreExpandedState, RestoreExpandedAndCollapsedState or RestoreSelectionState
        /// </summary>
        /// <returns>An opaque handle to the selection/focus/edit state</returns>
        private SelectionStates GetSelectionState()
        {
            Data PropertyPanelNode = null;
            SelectionStates selectionStates = new SelectionStates();
            SelectionState focusInfo;
            // Each selected row is stored as a path of child indices from the root, not a row
            // number, so it survives rows being rebuilt or shifted.
            foreach (int i in this.SelectedRows)
            {
                SelectionState selectionState = new SelectionState();
                PropertyPanelNode = this.GetRowData(i);
                while (PropertyPanelNode.GetParentData() != null)
                {
                    selectionState.PathToSelection.Insert(0, PropertyPanelNode.GetIndex());
                    PropertyPanelNode = PropertyPanelNode.GetParentData();
                }
                selectionStates.SelectionList.Add(selectionState);
            }

            focusInfo = new SelectionState();
            // With no focus cell the focus path stays empty, and RestoreSelectionState then skips
            // restoring focus.
            if (this.FocusCellRow != -1)
            {
                PropertyPanelNode = this.GetRowData(this.FocusCellRow);
                while (PropertyPanelNode.GetParentData() != null)
                {
                    focusInfo.PathToSelection.Insert(0, PropertyPanelNode.GetIndex());
                    PropertyPanelNode = PropertyPanelNode.GetParentData();
                }
            }

            selectionStates.Focus = focusInfo;

            // Edit mode is recorded only when the focused input window is actively editing.
            if (GetInputWindowFocus() != null && GetInputWindowFocus().GetEditMode() == EditMode.EM_ACTIVE)
                selectionStates.EditMode = true;

            // ColumnFocus stays 0 when no column has focus.
            if (this.FocusCellColumnIndex != -1)
                selectionStates.ColumnFocus = this.FocusCellColumn;

            return selectionStates;
        }

        /// <summary>
        /// This function will restore a snapshot of selection/focus and edit state onto this PropertyPanel given 
        /// an opaque handle to that state as returned by a call to GetSelectionState. If any portion of the snapshot is invalid
        /// such as if a previously created child (PropertyArrayData) is now not created, the restore operation will stop at the last
        /// valid location that it can represent its opaque state based.
        /// </summary>
        /// <param name="selectionStates">An opaque handle to the selection/focus/edit state</param>
        private void RestoreSelectionState(SelectionStates selectionStates)
        {
            if (this.RootObject != null)
            {
                // The selection is cleared first, so a path that fails part way leaves only the
                // rows restored before it.
                this.SelectedRows.Clear();
                PropertyArrayData targetRow = null;
                foreach (SelectionState selectionState in selectionStates.SelectionList)
                {
                    targetRow = (PropertyArrayData)this.RootObject;
                    for (int i = 0; i < selectionState.PathToSelection.Count; i++)
                    {
                        // Any index out of range or any collapsed ancestor ends the whole restore,
                        // including focus and edit mode, because the row would have no visible
                        // position.
                        if ((int)selectionState.PathToSelection[i] < 0 || 
                            (int)selectionState.PathToSelection[i] > targetRow.GetChildCount() - 1 || 
                            !targetRow.IsExpanded())
                            return;
                        targetRow = (PropertyArrayData)targetRow.GetChild((int)selectionState.PathToSelection[i]);
                    }
                    this.SelectedRows.SetRowHilite(targetRow.GetRow(), true);
                }

                // An empty focus path means no focus cell was recorded.
                if (selectionStates.Focus.PathToSelection.Count > 0)
                {
                    targetRow = (PropertyArrayData)this.RootObject;
                    for (int i = 0; i < selectionStates.Focus.PathToSelection.Count; i++)
                    {
                        if ((int)selectionStates.Focus.PathToSelection[i] < 0 || 
                            (int)selectionStates.Focus.PathToSelection[i] > targetRow.GetChildCount() - 1 ||
                            !targetRow.IsExpanded())
                            return;
                        targetRow = (PropertyArrayData)targetRow.GetChild((int)selectionStates.Focus.PathToSelection[i]);
                    }

                    if (selectionStates.ColumnFocus != -1)
                    {
                        SetFocusCell(targetRow.GetRow(), selectionStates.ColumnFocus);
                    }

                    // Editing restarts only if the focused row is still visible and the snapshot
                    // was taken while a cell was actively edited.
                    if (targetRow != null && targetRow.GetRow() != -1 && selectionStates.EditMode)
                    {
                        this.StartEditing(targetRow.GetRow(), selectionStates.ColumnFocus);
                    }

                }
            }
        }

        /// <summary>
        /// This function returns an opaque handle to a snapshot of expanded property node state that can be 
        /// later passed into RestoreExpandedState, RestoreExpandedAndCollapsedState, which will use this information
        /// to restore itself to that state even if the snapshot was taken from a different property panel.
        /// </summary>
        public ExpandedState GetExpandedState()
        {
            // A null or non-array root yields a state with Index -1, no children and IsExpanded
            // false.
            return new ExpandedState(this.RootObject as PropertyArrayData);
        }

        /// <summary>
        /// This function will expand the row nodes that have been shown to be expanded in the given passed opaque ExpandedState
        /// object that has been returned by GetExpandedState
        /// </summary>
        private void RestoreExpandedState(ExpandedState savedState)
        {
            RestoreExpandedState(savedState, this.RootObject as PropertyArrayData);
        }

        /// <summary>
        /// recursive function will call Expand on a given child property data object only if it is marked as IsExpanded
        /// </summary>
        private void RestoreExpandedState(ExpandedState savedState, PropertyArrayData root)
        {
            if (root == null)
                return;

            // Expands only; rows expanded now but collapsed in the snapshot are left as they are.
            // Childless rows are never expanded.
            if (!root.IsExpanded() && savedState.IsExpanded && root.GetChildCount() > 0)
            {
                root.Expand();
            }
                
            ExpandedState expandedChild = null;
            PropertyArrayData childData = null;
            for (int i = 0; i < savedState.Children.Count; i++)
            {
                expandedChild = savedState.Children[i] as ExpandedState;
                // Children saved only because of ConsiderExpanded still have IsExpanded true, so
                // they are revisited as well.
                if (expandedChild.IsExpanded)
                {
                    childData = GetMatchingChildData(root, expandedChild);
                    if (childData != null)
                    {
                        RestoreExpandedState(expandedChild, childData);
                    }
                }
                    
            }
        }

        /// <summary>
        /// This function will expand all the rows in a copy of an expanded state recorded from a different property
        /// panel, and will also collapse rows if they don't show up as expanded in the saved state
        /// </summary>
        public void RestoreExpandedAndCollapsedState(ExpandedState savedState)
        {
            RestoreExpandedAndCollapsedState(savedState, this.RootObject as PropertyArrayData);
        }

        /// <summary>
        /// recursive function will call Expand on a given child property data object only if it is marked as IsExpanded
        /// </summary>
        private void RestoreExpandedAndCollapsedState(ExpandedState savedState, PropertyArrayData root)
        {
            if (root == null)
                return;

            // Rows with no children are neither expanded nor collapsed, but the saved children are
            // still walked below.
            if (root.GetChildCount() > 0)
            {
                if (!root.IsExpanded() && savedState.IsExpanded)
                {
                    root.Expand();
                }
                else if (root.IsExpanded() && !savedState.IsExpanded)
                {
                    root.Collapse();
                }
            }

            ExpandedState expandedChild = null;
            PropertyArrayData childData = null;
            for (int i = 0; i < savedState.Children.Count; i++)
            {
                expandedChild = savedState.Children[i] as ExpandedState;
                // Matching is by index only, so if the rows were reordered, the state goes to
                // whatever child now sits at that index.
                childData = GetMatchingChildData(root, expandedChild);
                if (childData != null)
                {
                    RestoreExpandedAndCollapsedState(expandedChild, childData);
                }

            }
        }

		/// <summary>
		/// Helper Function for finding child at specified expanded state index
		/// </summary>
		/// <param name="data">Data defining current row</param>
		/// <param name="state">ExpandedState defining potential Child Row at the time the expanded state was moved</param>
		private static PropertyArrayData GetMatchingChildData(PropertyArrayData data, ExpandedState state)
		{
			// A stale index past the current child count returns null, and that subtree is
			// skipped.
			if (state.Index < data.GetChildCount())
			{
				return data.GetChild(state.Index) as PropertyArrayData;
			}
			return null;
		}
        /// <summary>
        /// function will grab a snapshot of the expanded state, selection state and scrolled state 
        /// and return it as an opaque object that can be returned to set the state later via SetCurrentSelectionExpansionAndScrollState
        /// </summary>
        private SelectionExpansionScrollState GetCurrentSelectionExpansionAndScrollState()
        {
            SelectionExpansionScrollState state = new SelectionExpansionScrollState();
            state.ScrollPosition = this.ScrollPosition;
            state.SelectionState = this.GetSelectionState();
            state.ExpandedState = this.GetExpandedState();

            return state;
        }

        /// <summary>
        /// Function will set the current state of a given property panel to a snapshot recorded earlier by a call to 
        /// GetCurrentSelectionExpansionAndScrollState
        /// </summary>
        private void SetCurrentSelectionExpansionAndScrollState(SelectionExpansionScrollState state)
        {
            // Expansion is restored before selection, because selection paths fail on collapsed
            // ancestors; scroll is set last so rows exist to scroll to.
            this.RestoreExpandedState(state.ExpandedState);
            this.RestoreSelectionState(state.SelectionState);
            this.ScrollPosition = state.ScrollPosition;
        }
        #endregion
        #region ISupportsGotoChild Members

        /// <summary>
        /// Returns an opaque object that identifies the location within a control of the
        /// specified child control.
        /// </summary>
        /// <param name="childControls">The stack of child controls 
        /// that were intially passed to GotoChildControl().  
        /// If you do not have children, ignore this parameter.
        /// Note that all remaining entries in this stack, 
        /// may not be present in the location that you describe
        /// if they have not yet been created.  It is your job to create them
        /// if you need to get your "focus" to a control that is created on demand.
        /// For example, calling this.GetInputWindowFocus().GetProperty()
        /// will create an input window on demand that can now be
        /// access via this.GetInputWindowFocus() function.</param>
        /// <returns>An object that identifies the location of the child to be
        /// re-established in a later call to GotoChildControl.
        /// This object should be serializable and not contain any runtime
        /// information such as handles.  You should consider that a control
        /// may be destroyed and recreated between the time that
        /// GetChildLocation is called and the time that GotoChildControl is called.</returns>
        public object GetChildLocation(System.Collections.Stack childControls)
        {
            if (childControls.Count > 0)
            {
                // The peeked item is not used; the stack only needs to be non-empty for a location
                // to be returned.
                object popped = childControls.Peek();
                if (this.GetInputWindowFocus() != null)
                    return GetChildLocation(this.GetInputWindowFocus().GetProperty(), this.GetInputWindowFocus().Column);
            }
            return null;
        }

        /// <summary>
        /// Attempts to navigate this control to the location specified by -childInfo-.
        /// </summary>
        /// <param name="childLocation">The object obtained from a previous call
        /// to GetChildLocation once the control is again in the specified location.
        /// </param>
        /// <param name="selectionStart">This is an integer which must be initialized
        /// on entry to 0. -GotoChildControl- may initialize -selectionStart-
        /// on exit. The value of this parameter is only meaningful if -childInfo-
        /// specifies a property within a string that contains markup. -selectionStart-
        /// specifies the character within the string that represents the give
        /// property that corresponds to -childInfo-.</param>
        /// <param name="selectionLength">This is an integer which must be initialized
        /// on entry to 0. -GotoChildControl- may initialize -selectionLength
        /// on exit. The value of this parameter is only meaningful if -childInfo-
        /// specifies a property within a string that contains markup. -selectionLength-
        /// specifies the length of the property within -selectionStart-.</param>
        /// <returns>null if the location was not found. Otherwise, returns some
        /// object that represents the control that is at the specified location.</returns>
        public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            System.ComponentModel.Component retComponent = null;
            if (childLocation != null)
            {
                if (childLocation is string)
                {
                    // String locations come from GetChildLocation; a row index list comes from the
                    // edit button's undo and redo locations.
                    retComponent = GotoChildControl(childLocation as String);
                }
                else if (childLocation is IList<int>)
                {
                    SelectMultipleRows(childLocation as IList<int>);
                    this.Focus();
                    retComponent = this;
                }
                else if (childLocation is PropertyObjectPartDescriptor)
                {
                    // Needs Manager to be set; a panel created without a manager has none.
                    retComponent = Manager.GotoProperty(childLocation as PropertyObjectPartDescriptor, ref selectionStart, ref selectionLength);
                }
            }
            return retComponent;
        }
        #endregion
        #region DelayRefresh
        /// <summary>
        /// This event notifies the control to do a refresh of the contents at the next possible
        /// convenience. Currently this uses the Paint event to ensure it is done when the control cannot be
        /// refreshed into an unstable state
        /// </summary>
        public event EventHandler DelayedRefresh;

        /// <summary>
        /// This funcion causes the control to delay refreshing the contents until an event can fire
        /// at the next possible convenient moment (on-Paint for now)
        /// </summary>
        public void DelayRefresh()
        {
            // Invalidate forces a paint, and OnPaint then raises DelayedRefresh once.
            mDelayRefresh = true;
            Invalidate();
        }

        /// <summary>
        /// Called when the property panel control has been decided it needs to repaint itself.
        /// At this stage we check if we should raise the DelayRefresh event 
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (mDelayRefresh)
            {
                // Cleared before the event is raised, so a handler that calls DelayRefresh again
                // schedules one more paint instead of being lost.
                mDelayRefresh = false;
                if (DelayedRefresh != null)
                    DelayedRefresh(this, EventArgs.Empty);
            }
            base.OnPaint(e);
        }
        #endregion
        #region RefreshContents
        /// <summary>
        /// To be Called on this property panel and then off in a completely different calling context
        /// 
        /// This will cause no refresh content done within this scope
        ///  but will then cause a refresh the contents of the property panel
        ///  to the passed in new datarootobject, conserving expanded, editmode
        ///  and selection state
        /// </summary>
        internal void RefreshContents(PropertyArrayRootData rootDataObject)
        {
            // While a DisableRefreshContents scope is open, the refresh is dropped rather than
            // queued.
            if (!mDisableRefreshContents)
            {
                // The snapshot is taken inside BeginUpdate and before the root is replaced, since
                // the saved paths are read from the old tree.
                this.BeginUpdate();

				SelectionExpansionScrollState state = GetCurrentSelectionExpansionAndScrollState();

                // Input windows belong to the old rows and are torn down before the new root is
                // assigned.
                this.DestroyInputWindows();
                // Async disposal needs a window handle to post to, so it only runs once the handle
                // exists.
                if (IsHandleCreated)
                    this.DisposeInputWindowsAsync();

                RootObject = rootDataObject;

                this.SetCurrentSelectionExpansionAndScrollState(state);

                this.EndUpdate();

                // The focused row's data is requested only for its side effect on the rebuilt row;
                // the result is discarded.
                if (this.FocusCellRow != -1)
                    this.GetRowData(this.FocusCellRow);
            }
        }
        #endregion
        #region Implementation of ITestStandControl
        /// <summary>
        /// The initialization data.
        /// </summary>
        [Browsable(false)]
        public ITestStandControlData TestStandData
        {
            get { return mInitData; }
        }

        /// <summary>
        /// The translator provided by the host.
        /// </summary>
        [Browsable(false)]
        public ITranslator Translator
        {
            get { return mTranslator; }
        }

        /// <summary>
        /// The context for a provider of this control. This property is for use by the provider. The TestStand 
        /// user interface does not set this property.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NationalInstruments.TestStand.Interop.API.PropertyObject Context
        {
            get { return mContext; }
            set { mContext = value; }
        }

        /// <summary>
        /// Indicates whether the current state of the control is valid. This property is for use by the provider. The TestStand 
        /// user interface does not set this property. 
        /// Set this property to true if the data provider state which the control represents is valid.
        /// Set this property to false if the data provider state is invalid.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid
        {
            get { return mIsValid; }
            set { mIsValid = value; }
        }

        /// <summary>
        /// Indicates whether this control is displayed in a dialog.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InDialog
        {
            get { return mInDialog; }
            set { mInDialog = value; }
        }

        /// <summary>
        /// An Initialize method called after creation of a control.
        /// </summary>
        /// <param name="translator">The translator provided by the host.</param>
        /// <param name="initializationData">The derived class can implement the
        /// ITestStandControlInitializationData to facilitate proper initialization
        /// after creation.</param>
        void ITestStandControl.Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            mTranslator = translator;
            mInitData = initializationData;
            // Translator must be non-null here, since it is used at once.
            DefaultErrorMessage = translator.Translate("DEFAULT_ERROR_MESSAGE","PROPERTY_PANEL");
        }

        /// <summary>
        /// This method releases all references to any TestStand COM objects. 
        /// TestStand calls this method when its process shuts down to
        /// ensure that COM objects are not still in the process of being destroyed.
        /// Any control derived from ITestStandControl should implement this method.
        /// If the control keeps a reference to any COM objects, it should
        /// release those references to ensure that all objects can be destroyed when
        /// TestStand shuts down.
        /// </summary>
        public void ReleaseTestStandReferences()
        {
            Context = null;
            IsValid = false;
            DestroyInputWindows();
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Returns the cell column ID for the current Drag-Drop event.
        /// </summary>
        /// <param name="drgevent">Event object passed in by Windows Forms.</param>
        public int GetColumnIDForDragEvent(System.Windows.Forms.DragEventArgs drgevent)
        {
            Point p = new Point(drgevent.X, drgevent.Y);
            // Drag event coordinates are in screen space and are converted to client space before
            // the hit test.
            int i = this.GetColumnIndexFromPoint(this.PointToClient(p).X, this.PointToClient(p).Y);
            if (i != -1)
                return this.Columns[i].ID;
            else
                return -1;
        }
        
        /// <summary>
        /// Returns the row index for the current Drag-Drop event.
        /// </summary>
        /// <param name="drgevent">Event object passed in by Windows Forms.</param>
        public int GetRowForDragEvent(System.Windows.Forms.DragEventArgs drgevent)
        {
            Point p = new Point(drgevent.X, drgevent.Y);
            return GetRowFromPoint(this.PointToClient(p).Y);
        }
        #endregion
        #region OleDragAndDrop Overrides
        /// <summary>
        /// Indicates whether the default drag/drop behavior of the Property Panel control is disabled
        /// </summary>
        [Description("Set this property to true if you implement your own Drag/Drop behavior")]
        [DefaultValue(false)]
        public bool DisableDefaultDragDropBehavior
        {
            get { return this.mDisableDefaultDragDropBehavior; }
            set { this.mDisableDefaultDragDropBehavior = value; }
        }

        [DefaultValue(true)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (DisableDefaultDragDropBehavior == false)
            {
                int rowIndex = GetRowForDragEvent(drgevent);
                // A drop outside any row gets null data, and the drop is handled by neither row
                // type.
                var data = rowIndex == -1 ? null : this.GetRowData(rowIndex);
                PropertyArrayRowData arrayRowData = data as PropertyArrayRowData;
                PropertyListRowData listRowData = data as PropertyListRowData;
                if (arrayRowData != null)
                    arrayRowData.OnDragDrop(drgevent);
                else if (listRowData != null)
                    listRowData.OnDragDrop(drgevent);
            }
            // The base handler always runs, even when the default behavior is disabled or no row
            // handled the drop.
            base.OnDragDrop(drgevent);
        }

        #endregion //OleDragAndDrop Overrides
        #region Disabling Refresh Of Historic Property Panel using
        /// <summary>
        /// Constructs and returns a new object that disables refreshing of the contents of this panel until it is disposed.
        /// </summary>
        public IDisposable NewRefreshContentsDisabler()
        {
            return new DisableRefreshContents(this);
        }

        /// <summary>
        /// Disables refreshing of the contents of a property panel for the scope of a using statement.
        /// </summary>
        private class DisableRefreshContents : IDisposable
        {
            PropertyPanelControl mPropertyPanel;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="propertyPanelControl"> The control whose content refreshing we are disabling</param>
            public DisableRefreshContents(PropertyPanelControl propertyPanelControl)
            {
                mPropertyPanel = propertyPanelControl;
                // The flag is a single bool, not a count, so nested disablers re-enable refresh as
                // soon as the inner one is disposed.
                mPropertyPanel.mDisableRefreshContents = true;
            }

            /// <summary>
            /// Restores the control's content refreshing capability
            /// </summary>
            public void Dispose()
            {
                mPropertyPanel.mDisableRefreshContents = false;
            }
        }
        #endregion
    }
    #endregion
}
