/*
 * Keeps a tree-style property panel's expansion, scroll position, selection and focus across
 * rebuilds, and drives its selection for remove, move up and move down actions. Before the root
 * object is replaced, RefreshDragon takes a snapshot of the expanded nodes with the nested
 * ExpandedItems class, then replays it by child index on the new root. Edits to the data go
 * through caller-supplied delegates: the remove delegate gets the ordered selected rows and the
 * move delegate gets a source and target row. After either call the panel's root is reassigned and
 * a row is selected again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using DragonNet;

namespace AnalyzerUI
{
    public class DragonUtilities
    {
        /// <summary>
        /// Snapshot of the expanded nodes in a data tree, stored as child indexes, so the same
        /// shape can be replayed on a rebuilt tree whose nodes are new objects.
        /// </summary>
        private class ExpandedItems
        {
            private int mIndex;
            private List<ExpandedItems> mChildren = new List<ExpandedItems>();

            /// <summary>
            /// Records this node's index and recurses only into children that were already created
            /// and are expanded non-leaves, so collapsed branches and leaves add nothing to the
            /// snapshot. A null node leaves an empty snapshot.
            /// </summary>
            public ExpandedItems(Data data)
            {
                if (data != null)
                {
                    mIndex = data.GetIndex();
                    foreach(Data child in data.GetCreatedChildren())
                    {
                        if (!child.IsLeaf() && child.IsExpanded())
                        {
                            mChildren.Add(new ExpandedItems(child));
                        }
                    }
                }
            }

            /// <summary>
            /// Replays the snapshot onto the children of the given node, matched by position and
            /// not by identity. The node passed in is not expanded here, only its children, which
            /// fits being called with a root.
            /// </summary>
            public void Expand(Data data)
            {
                if (data != null)
                {
                    int numChildren = data.GetNumChildren();
                    foreach(ExpandedItems ei in mChildren)
                    {
                        int childIndex = ei.mIndex;
                        // Skips snapshot entries whose index falls past the new child count. For
                        // example, an entry with index 4 is dropped when the rebuilt node has only
                        // 3 children, and so is its whole subtree.
                        if (childIndex < numChildren)
                        {
                            Data child = data.GetChild(childIndex);
                            child.Expand();
                            ei.Expand(child);
                        }
                    }
                }
            }
        }

        private WndPropertyPanel mDragon;

        /// <summary>
        /// The remove delegate receives the selected rows in order and must remove the matching
        /// items from the data behind the panel. The move delegate receives the first selected row
        /// and the row it moves to.
        /// </summary>
        public delegate void RemoveRowItemsDelegate(IList<int> selectedRows);
        public delegate void MoveRowItemDelegate(int fromIndex, int toIndex);

        private RemoveRowItemsDelegate mRemoveRowItemsDelegate;
        private MoveRowItemDelegate mMoveRowItemDelegate;

        /// <summary>
        /// DoRemoveButton calls the remove delegate, and DoMoveUpButton and DoMoveDownButton call
        /// the move delegate. The shorter constructors leave the delegates they do not take as
        /// null.
        /// </summary>
        public DragonUtilities(WndPropertyPanel dragon, RemoveRowItemsDelegate removeRowItemsDelegate, MoveRowItemDelegate moveRowItemDelegate)
        {
            mDragon = dragon;
            mRemoveRowItemsDelegate = removeRowItemsDelegate;
            mMoveRowItemDelegate = moveRowItemDelegate;

        }

        public DragonUtilities(WndPropertyPanel dragon)
        {
            mDragon = dragon;
        }

        public DragonUtilities(WndPropertyPanel dragon, RemoveRowItemsDelegate removeRowItemsDelegate)
        {
            mDragon = dragon;
            mRemoveRowItemsDelegate = removeRowItemsDelegate;
        }

        public void ExpandAll()
        {
            ExpandAll(mDragon.RootObject, null);
        }

        public void ExpandAll(Predicate<Data> predicate)
        {
            ExpandAll(mDragon.RootObject, predicate);
        }

        /// <summary>
        /// Depth-first walk that expands each child the predicate accepts and then descends into
        /// it. A rejected child is neither expanded nor visited, so its whole subtree is pruned. A
        /// null predicate accepts every child.
        /// </summary>
        private void ExpandAll(Data data, Predicate<Data> predicate)
        {
            int numChildren = data.GetNumChildren();
            for (int i = 0; i < numChildren; ++i)
            {
                Data child = data.GetChild(i);
                if (predicate == null || predicate(child))
                {
                    child.Expand();
                    ExpandAll(child, predicate);
                }
            }
        }

        /// <summary>
        /// Replaces the selection with the given rows. Each added row also moves the focus cell, so
        /// the last row in the collection's order ends with focus. An empty collection leaves no
        /// selection and a focus row of -1.
        /// </summary>
        public void SelectRows(ICollection<int> rowsToSelect)
        {
            using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
            {
                mDragon.SelectedRows.Clear();
                mDragon.FocusCellRow = -1;
                foreach (int rowToSelect in rowsToSelect)
                {
                    AddRowToSelection(rowToSelect);
                }
            }
        }

        public void SelectRow(int row)
        {
            using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
            {
                mDragon.SelectedRows.Clear();
                AddRowToSelection(row);
            }
        }

        /// <summary>
        /// Adds to the selection without clearing it, and moves the focus cell to that row in the
        /// panel's current selection column.
        /// </summary>
        public void AddRowToSelection(int row)
        {
            int currentColumnId = mDragon.SelectionColumnID;
            mDragon.SetFocusCell(row, currentColumnId);
            mDragon.SelectedRows.Add(row);
        }

        /// <summary>
        /// RefreshDragon first restores the old selection, then SelectRow replaces it with the
        /// given row. All of this happens inside one outer updater scope.
        /// </summary>
        public void RefreshDragonAndSelectRow(int row)
        {
            using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
            {
                RefreshDragon();
                SelectRow(row);
            }
        }

        public void RefreshDragonAndSelectRows(ICollection<int> rows)
        {
            using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
            {
                RefreshDragon();
                SelectRows(rows);
            }
        }

        /// <summary>
        /// Swaps in the given root while keeping the view. It saves the focus, selected rows and
        /// scroll position, takes a snapshot of the expansion from the current root, assigns the
        /// new root, replays the expansion, then restores the scroll, the selection and the focus
        /// wherever the rows still exist.
        /// </summary>
        public void RefreshDragon(Data rootObject)
        {
            using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
            {
                int focusCellColumnIndex = mDragon.FocusCellColumnIndex;
                int focusCellRowIndex = mDragon.FocusCellRow;
                IList<int> selectedRows = mDragon.SelectedRows.CreateOrderedIndexList();
                Point scrollPos = mDragon.ScrollPosition;

                // The snapshot must be taken before RootObject is assigned, because it reads the
                // expanded state of the old tree.
                ExpandedItems expandedItems = new ExpandedItems(mDragon.RootObject);

                mDragon.RootObject = rootObject;
                expandedItems.Expand(mDragon.RootObject);

                // Scroll is restored after the expansion is replayed, so the position applies to
                // the row layout it was saved from.
                mDragon.ScrollPosition = scrollPos;

                mDragon.SelectedRows.Clear();
                foreach (int row in selectedRows)
                {
                    // Rows past the new line count are dropped. For example, with saved rows 2 and
                    // 7 and only 5 lines after the refresh, only row 2 is highlighted again.
                    if (row < mDragon.GetNumberOfLines())
                    {
                        mDragon.SelectedRows.SetRowHilite(row, true, false);
                    }
                }

                // Focus comes back only if a focus row existed, that row is still within the line
                // count, and a column had focus (not -1).
                if (focusCellRowIndex >= 0 && focusCellRowIndex < mDragon.GetNumberOfLines() && focusCellColumnIndex != -1)
                {
                    mDragon.SetInputWindowFocus(focusCellRowIndex, focusCellColumnIndex);
                }
            }
        }

        public void RefreshDragon()
        {
            RefreshDragon(mDragon.RootObject);
        }

        /// <summary>
        /// The Delete key removes rows only when the panel is editable and something is selected.
        /// DoRemoveButton itself makes neither check.
        /// </summary>
        public void DoDeleteKey()
        {
            if (!mDragon.ReadOnly && mDragon.SelectedRows.IsAnyRowSelected)
            {
                DoRemoveButton();
            }
        }

        /// <summary>
        /// Passes the ordered selection to the remove delegate, reloads the root, then selects the
        /// row where the first removed row used to be, pulled back to the last line if it now falls
        /// past the end.
        /// </summary>
        public void DoRemoveButton()
        {
            int selectionRow = mDragon.SelectedRows.FirstSelectedRow;

            IList<int> selectedRows = mDragon.SelectedRows.CreateOrderedIndexList();

            mRemoveRowItemsDelegate(selectedRows);

            // Reassigning the root to itself comes before the line-count checks below, which clamp
            // against the rows left after removal.
            mDragon.RootObject = mDragon.RootObject;

            if (mDragon.GetNumberOfLines() > 0)
            {
                // For example, with 5 rows and rows 3 and 4 selected and removed, 3 lines remain.
                // Row 3 is then out of range, so row 2 is selected.
                if (selectionRow >= mDragon.GetNumberOfLines())
                {
                    selectionRow = mDragon.GetNumberOfLines() - 1;
                }
                using (WndPropertyPanel.AutoSelectionUpdater autoSelectionUpdater = mDragon.NewAutoSelectionUpdater())
                {
                    mDragon.SelectedRows.Clear();
                    mDragon.SelectedRows.Add(selectionRow);
                }
                // When no lines remain, nothing is selected or focused.
                mDragon.SetFocusCell(selectionRow, -1);
            }
        }

        /// <summary>
        /// Moves only the first selected row, by offset. For example, row 2 with offset -1 calls
        /// the move delegate with (2, 1), reloads the root and selects row 1.
        /// </summary>
        private void DoMoveButton(int offset)
        {
            int rowNumber = mDragon.SelectedRows.FirstSelectedRow;
            int newRowNumber = rowNumber + offset;

            mMoveRowItemDelegate(rowNumber, newRowNumber);

            mDragon.RootObject = mDragon.RootObject;

            SelectRow(newRowNumber);
        }

        public void DoMoveDownButton()
        {
            DoMoveButton(1);
        }

        public void DoMoveUpButton()
        {
            DoMoveButton(-1);
        }

        /// <summary>
        /// Exactly one row must be selected and it must not be row 0, so moving up never produces a
        /// negative row.
        /// </summary>
        public bool MoveUpEnabled
        {
            get
            {
                return mDragon.SelectedRows.Count == 1 && mDragon.SelectedRows.FirstSelectedRow > 0;
            }
        }

        /// <summary>
        /// Exactly one row must be selected and it must not be the last line, so moving down stays
        /// inside the list.
        /// </summary>
        public bool MoveDownEnabled
        {
            get
            {
                return mDragon.SelectedRows.Count == 1 && mDragon.SelectedRows.FirstSelectedRow < mDragon.GetNumberOfLines() - 1;
            }
        }

        public bool RemoveEnabled
        {
            get
            {
                return mDragon.SelectedRows.Count > 0;
            }
        }
    }
}
