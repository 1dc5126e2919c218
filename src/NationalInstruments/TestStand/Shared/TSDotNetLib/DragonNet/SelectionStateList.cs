using DragonNet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet
{
    [Serializable()]
    public sealed class SelectionStateList
    {
        IList<SelectionState> SelectionStates { get; set; }
        SelectionState Focus { get; set; }
        int ColumnFocus { get; set; }
        bool EditMode { get; set; }
        int OriginalHilite { get; set; }

        /// <summary>
        /// Records each selected row, the focus cell, edit mode and OriginalHilite as identifier
        /// paths, so they can be reapplied after the rows are rebuilt.
        /// </summary>
        public SelectionStateList(WndPropertyPanel panel)
        {
            Data data = null;
            SelectionStates = new List<SelectionState>();

            var selectedRows = panel.SelectedRows;
            foreach (int row in selectedRows)
            {
                data = panel.GetRowData(row);
                // Rows without data are dropped from the snapshot.
                if (data != null)
                    SelectionStates.Add(new SelectionState(data));
            }
            var focusRow = panel.FocusCellRow;
            if (focusRow != -1)
            {
                data = panel.GetRowData(focusRow);
                if (data != null)
                    Focus = new SelectionState(data);
            }
            OriginalHilite = selectedRows.OriginalHilite;
            if (panel.FocusedInputWindowIsEditing)
                EditMode = true;

            ColumnFocus = panel.FocusCellColumn;
        }

        /// <summary>
        /// Walks the path down from RootObject. An empty path resolves to RootObject itself.
        /// </summary>
        private Data GetDataBySelectionState(WndPropertyPanel wndPropertyPanel, SelectionState selectionState)
        {
            //Get Data for either a row or Layout value we need to highlight
            var child = wndPropertyPanel.RootObject;

            if (child == null)
                return null;

            foreach (var it in selectionState)
            {
               if (!child.IsExpanded())
                    return null; //found a parent that wasn't highlighted, no need to try to highlight children

                var index = UniqueIdToChildIndex(child, it.Identifier, it.Index);
                if (index < 0)
                    return null; // no matching child

                child = child.GetChild(index);
            }
            return child;
        }

        /// <summary>
        /// Expanded state must be restored first, since a collapsed ancestor makes a path resolve
        /// to null and that row is skipped.
        /// </summary>
        public void RestoreSelectionState(WndPropertyPanel wndPropertyPanel)
        {
        	//Restore both Row and Layout hilites
            Data child;
            foreach (var selectionState in SelectionStates)
            {
                child = GetDataBySelectionState(wndPropertyPanel, selectionState);

                if (child != null)
                    wndPropertyPanel.SelectedRows.SetRowHilite(child.GetRow(), true, false);
            }

            if (Focus != null)
            {
                child = GetDataBySelectionState(wndPropertyPanel, Focus);

                if (child != null)
                {
                    wndPropertyPanel.SetFocusCell(child.GetRow(), ColumnFocus);

                    if (EditMode)
                        wndPropertyPanel.StartEditing(child.GetRow(), ColumnFocus);
                }
            }

            wndPropertyPanel.SelectedRows.OriginalHilite = OriginalHilite;
        }

        /// <summary> Given a UniqueId, search for it among the passed in data's children and return the child's index. </summary>
        /// <param name="data">The parent of the child whose index we are attempting to find.</param>
        /// <param name="identifier">The child to search for.</param>
        /// <returns>The index of the child within the data if the child is found. Else, -1.</returns>
        private int UniqueIdToChildIndex(Data data, object identifier, int expectedIndex)
        {
            Data child;
            if (expectedIndex != -1 && expectedIndex < data.GetNumChildren())
            {
                child = data.GetChild(expectedIndex);
                if (child.Identifier.Equals(identifier))
                {
                    return child.Index;
                }
            }

            for (int i = 0; i < data.GetNumChildren(); ++i)
            {
                child = data.GetChild(i);
                if (child.Identifier.Equals(identifier))
                    return i;
            }
            return -1;
        }
    }
}
