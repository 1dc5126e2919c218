/*
 * Property panel over an array of parameter objects that lets the user reorder rows by dragging
 * and insert serialized objects. A move drop removes the selected rows through the remove
 * specifier, serializes the removed objects into a data object, and reinserts them through
 * InsertData and the insert specifier. All of this happens inside one step edit, so undo records
 * the whole move. InsertData unserializes objects from a data object, puts them on consecutive
 * rows from the given index, refreshes the panel and selects the new rows. Initialize must be
 * called before any drop or insert, and the array lookup it receives is kept in a static field
 * read by both specifiers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using static DragonNet.WndPropertyPanel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class PropertyPanelControlWithDragDrop : PropertyPanelControlWithAssociatedDeleteButton
    {
        //assigned by initialize
        private SeqEditUserControl mParentPanel;
        /// <summary>
        /// Gives access to the row data; used to read the objects of the selected rows and
        /// refreshed after each insert.
        /// </summary>
        private PropertyArrayPropertyPanelManager mParametersPanelManager;

        /// <summary>
        /// Both specifiers are created in the constructor and run through the selected steps'
        /// modifying method invoker, which lets their changes be undone.
        /// </summary>
        protected IModifyingMethodSpecifier mRemoveSpecifier;
        protected IModifyingMethodSpecifier mInsertSpecifier;
        /// <summary>
        /// Static, so a single value is shared by every instance and by both specifiers; each
        /// Initialize call replaces it.
        /// </summary>
        internal static string mParametersLookup;
        /// <summary>A description for drag/drop and cut/paste operations.</summary>
        private string mMoveDescription;
        /// <summary>
        /// Clipboard format name used both to serialize drag data and to recognize it.
        /// </summary>
        private string mDragDataObjectFormat;

        public PropertyPanelControlWithDragDrop()
            : base()
        {
            mRemoveSpecifier = new PropertyPanelControlWithDragDropRemoveMethodSpecifier();
            mInsertSpecifier = new PropertyPanelControlWithDragDropInsertMethodSpecifier();
        }

        virtual public void Initialize(SeqEditUserControl panel, PropertyArrayPropertyPanelManager manager, string parametersLookup, string moveDescription, string dragDataObjectFormat)
        {
            mParentPanel = panel;
            mParametersPanelManager = manager;
            mParametersLookup = parametersLookup;
            mMoveDescription = moveDescription;
            mDragDataObjectFormat = dragDataObjectFormat;
        }

        virtual public bool CanDrag()
        {
            return true;
        }

        virtual public bool ShouldBeReadOnly()
        {
            return false;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Data in any other format is left to the base class.
            if (IsSupportedDragDataObjectFormat(drgevent.Data, mDragDataObjectFormat))
            {
                //Specified by Mouse position during a DragDrop event.
                int insertionIndex = GetRowForDrop(drgevent);

                if (insertionIndex < 0) // If list is empty then our row is -1
                    insertionIndex = 0;

                // A drop that does not allow Move goes to the base handler instead of being
                // treated as a reorder.
                if ((drgevent.AllowedEffect & DragDropEffects.Move) != 0)
                {

                    // Ascending list of selected row indices, for example [1, 2].
                    IList<int> selectedRows = SelectedRows.CreateOrderedIndexList();

                    int selectedRowsCount = selectedRows.Count;
                    PropertyObject[] data = new PropertyObject[selectedRowsCount];

                    // Moves the drop point up past selected rows directly above it, so a drop just
                    // below a selected block does not move anything. For selected rows [2, 3] and
                    // a drop on row 4, the index steps from 4 to 3 to 2, then stops because row 1
                    // is not selected.
                    for (; selectedRows.Contains(insertionIndex - 1); insertionIndex--) { ; }

                    // Counts the selected rows above the drop point, because removing them shifts
                    // the target row up by that many.
                    int insertRowOffset = 0;
                    for (int i = 0; i < selectedRowsCount; ++i)
                    {
                        // Takes only the first selected object behind each row's accessor.
                        foreach (PropertyObject obj in mParametersPanelManager.RootData.CollectionAccessor[selectedRows[i]].GetPropertyObjectAccessor("").SelectedObjects)
                        {
                            data[i] = obj as PropertyObject;
                            break;
                        }

                        if (insertionIndex > selectedRows[i])
                            insertRowOffset++;
                    }

                    // Example: selected rows [1, 2] and a drop on row 5 give an offset of 2, so
                    // the insertion happens at 3, which is where old row 5 sits once the two rows
                    // are removed.
                    insertionIndex -= insertRowOffset;

                    // Do a Step Properties edit.
                    using (new AutoUpdate(this))
                    {
                        /// the first begin edit is used simply to determine whether this action will trigger a step property change
                        /// if not, we will not record undo, which is the behaviour throughout for exisitng type support of SS
                        PropertyPanelRowUndoControl tempUndoControl = new PropertyPanelRowUndoControl(this, selectedRows,  mMoveDescription);

                        // When BeginEdit returns false, nothing is removed or inserted and EndEdit
                        // is not called.
                        if (mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.BeginEdit(tempUndoControl))
                        {
                            // A fresh undo control that holds the original selection is used for
                            // the actual removal.
                            PropertyPanelRowUndoControl undoControl = new PropertyPanelRowUndoControl(this, selectedRows, mMoveDescription);

                            ModifyingMethodInvoker specifierInvoker = mParentPanel.StepSettingsPanel.SelectedSteps.GetModifyingMethodInvoker(mRemoveSpecifier);
                            // Removal comes first; the removed objects were already gathered into
                            // data, and they are serialized next for reinsertion.
                            specifierInvoker.Invoke(undoControl, new object[] { selectedRows });

                            DataObject obj = GetDragDataObject(mParentPanel.Engine, data, mDragDataObjectFormat);

                            // Reinsertion takes the same path as an external drop, including its
                            // own undo control and selection update.
                            InsertData(
                            obj, insertionIndex, mMoveDescription);

                            // Closes the edit opened by BeginEdit, so the removal and the
                            // insertion are recorded as one step edit.
                            mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EndEdit();
                        }
                    }
                }
                else
                {
                    base.OnDragDrop(drgevent);
                    return;
                }
            }
            else
            {
                base.OnDragDrop(drgevent);
            }
        }

        /// <summary>
        /// Data in any other format is ignored. Each object goes to insertionIndex + i, so two
        /// objects inserted at index 3 end up on rows 3 and 4.
        /// </summary>
        public void InsertData(IDataObject data, int insertionIndex, string description)
        {
            if (IsSupportedDragDataObjectFormat(data, mDragDataObjectFormat))
            {
                //Specified by Mouse position during a DragDrop event.
                if (insertionIndex < 0)
                    insertionIndex = 0;

                // Because ConflictHandler_Prompt is passed, unserializing may prompt the user when
                // type definitions conflict.
                PropertyObject[] dragData = SetDragDataObject(mParentPanel.Engine, data, mDragDataObjectFormat);

                List<int> insertIndices = new List<int>();
                List<PropertyObject> insertObjects = new List<PropertyObject>();

                int Len = dragData.Length;
                for (int i = 0; i < Len; ++i)
                {
                    insertIndices.Add(i + insertionIndex);
                    insertObjects.Add(dragData[i]);
                }

                /// Do a Step Properties edit.
                PropertyPanelRowUndoControl undoControl = new PropertyPanelRowUndoControl(this, SelectedRows.CreateOrderedIndexList(), description);

                // The undo control records the current selection as the undo location.
                ModifyingMethodInvoker specifierInvoker = mParentPanel.StepSettingsPanel.SelectedSteps.GetModifyingMethodInvoker(mInsertSpecifier);
                specifierInvoker.Invoke(undoControl, new object[] { insertIndices, insertObjects });

                // We need to refresh the panel because the GetCollectionNumItems may have changed.
                mParametersPanelManager.Refresh();

                // The selection is replaced by the inserted rows inside a single selection-update
                // scope.
                using (NewAutoSelectionUpdater() )
                {
                    SelectedRows.Clear();
                    for (int i = 0; i < Len; ++i)
                    {
                        SelectedRows.SetRowHilite(insertionIndex + i, true);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the objects to a string, encodes it as UTF-16 bytes and stores the stream
        /// under the format name; SetDragDataObject decodes it with the same encoding.
        /// </summary>
        internal static DataObject GetDragDataObject(Interop.API.Engine engine, PropertyObject[] data, string dragDataObjectFormat)
        {
            DataObject obj = new DataObject();

            //add the serialized step to the drag data object
            DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(dragDataObjectFormat);
            string clipboardString = engine.SerializeObjects(data, 1);
            //convert the string version to a drag-able format
            MemoryStream dataStream = new MemoryStream(new UnicodeEncoding().GetBytes(clipboardString));
            // With autoConvert set to false, the data is offered only in this format.
            obj.SetData(format.Name, false, dataStream);
            return obj;
        }

        internal static PropertyObject[] SetDragDataObject(Interop.API.Engine engine, IDataObject data, string dragDataObjectFormat)
        {
            // Reads the whole stream into a byte array and decodes it as UTF-16, the reverse of
            // GetDragDataObject.
            MemoryStream Stream = data.GetData(DataFormats.GetFormat(dragDataObjectFormat).Name) as MemoryStream;
            byte[] Bytes = new byte[Stream.Length];
            Stream.Read(Bytes, 0, (int)Stream.Length);
            string clipboardString = new System.Text.UnicodeEncoding().GetString(Bytes);

            TypeUsageList typesInUse;
            return engine.UnserializeObjectsAndTypes(clipboardString, out typesInUse, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
        }

        internal static bool IsSupportedDragDataObjectFormat(IDataObject dataObj, string dragDataObjectFormat)
        {
            return dataObj.GetDataPresent(DataFormats.GetFormat(dragDataObjectFormat).Name);
        }

        /// <summary>
        /// DragEventArgs gives screen coordinates, so the point is converted to client coordinates
        /// before the row is looked up.
        /// </summary>
        internal int GetRowForDrop(DragEventArgs drgevent)
        {
            Point p = new Point(drgevent.X, drgevent.Y);

            p = this.PointToClient(p);

            return GetRowFromPoint(p);
        }
    }
}
