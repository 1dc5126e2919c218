using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using DragonNet;
using ToggleState = DragonNet.ToggleState;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Property tree for the import/export dialogs, with a checkbox name column, a type column and
    /// optional group and alias columns.
    /// </summary>
    public class PropertyLoaderVariablesView : VariablesViewNet
    {
        private PropertyObjectFile mFile;
        public ICache mCache;
        public PropertySelector mParentControl;

        /// <summary>
        /// Column Sizes for code completion list view for the first two columns if alias and groiup tabs are not shown
        /// </summary>
        private const int NameColumnDocked = 290;
        /// <summary>
        /// The docked layout totals 445 pixels over two columns, and the import layout also totals
        /// 490 (270 + 110 + 110).
        /// </summary>
        private const int TypeColumnDocked = 155;

        /// <summary>
        /// Column Sizes for Import code completion list view for the first three columns if alias tab is not showin
        /// </summary>
        private const int NameColumnUnDockedImport = 270;
        private const int TypeColumnUnDockedImport = 110;
        private const int GroupColumnUnDockedImport = 110;

        /// <summary>
        /// Column sizes for export code completion list view
        /// </summary>
        private const int NameColumnExport = 270;
        private const int TypeColumnExport = 90;
        private const int GroupColumnExport = 90;
        /// <summary>
        /// The export layout totals 540 pixels over four columns (270 + 90 * 3).
        /// </summary>
        private const int AliasColumnExport = 90;


        /// <summary>
        /// Tree depths used to recognize the "Expressions" container (level two) and its expression
        /// entries (level three).
        /// </summary>
        public const int Level_One = 1;
        public const int Level_Two = 2;
        public const int Level_Three = 3;

        /// <summary>
        /// Control constructor.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="file"></param>
        public PropertyLoaderVariablesView(Engine engine, PropertySelector parent, PropertyObject root, PropertyObjectFile file, ICache mCache, bool includeGroupColumn, bool includeAliasColumn )
        {
            mEngine = engine;
            SupportUndo = false;
            mFile=file;
            this.mCache = mCache;
            mParentControl = parent;

            // Only three combinations are handled; an alias column without a group column falls
            // into the export sizes.
            int nameColumnWidth = 0, typeColumnWidth = 0, groupColumnWidth=0, aliasColumnWidth=0;
            
            /// Case when bool is false, false for LCL view. LCL view has no Alias or Group columns
            if(!(includeGroupColumn) && !(includeAliasColumn))
            {
                nameColumnWidth = NameColumnDocked;
                typeColumnWidth = TypeColumnDocked;
                groupColumnWidth = 0;
                aliasColumnWidth = 0;
            }
                /// Case when bool is true, false. Import view has a Group column but no Alias column
            else if((includeGroupColumn) && !(includeAliasColumn))
            {
                nameColumnWidth = NameColumnUnDockedImport;
                typeColumnWidth = TypeColumnUnDockedImport;
                groupColumnWidth = GroupColumnUnDockedImport;
                aliasColumnWidth = 0;
            }
                /// else at this stage the only option left is bool has to be true, true which is the case when export dialog is sending all four columns in the constructor
            else
            {
                nameColumnWidth = NameColumnExport;
                typeColumnWidth = TypeColumnExport;
                groupColumnWidth = GroupColumnExport;
                aliasColumnWidth = AliasColumnExport;
            }
                
            
            
            // Column indexes are fixed at 0 to 3, and other code checks FocusCellColumn == 3 for
            // the alias column.
            VariablesViewColumn[] CodeCompletionColumns;
            int numberColumns = 2;

            if(includeGroupColumn == true)
            {
                // With includeAliasColumn true but includeGroupColumn false, the array has only
                // three slots and writing index 3 below throws.
                numberColumns++;
            }
            if(includeAliasColumn == true)
            {
                numberColumns++;
            }

            CodeCompletionColumns = new VariablesViewColumn[numberColumns];

            CodeCompletionColumns[0] = new NameCheckBoxColumn(this, engine, MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "NAME_COLUMN"), nameColumnWidth, true, 0);
            CodeCompletionColumns[1] = new TypeColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "TYPE_COLUMN"), typeColumnWidth, false, 1);
            if(includeGroupColumn == true)
            {
                CodeCompletionColumns[2] = new GroupColumn(MiscUtil.RString(engine, "PROPERTY_SELECTOR_UI", "GROUP_NAMES"), groupColumnWidth, false, 2);
            }
            if(includeAliasColumn == true)
            {
                //includeAliasColumn true if we want Alias Column
                CodeCompletionColumns[3] = new AliasColumn(this, MiscUtil.RString(engine, "PROPERTY_SELECTOR_UI", "ALIAS_NAMES"), aliasColumnWidth, true, 3);             

            }


            // Dragging and multi-selection are turned off in this tree.
            WndPropertyPanel.AllowDrop = false;
            WndPropertyPanel.MultiSelect = false;

            // Initialize must run before mRoot exists; the first child of the root is then
            // expanded so the top level shows.
            Initialize(root, CodeCompletionColumns, engine, null);

            mRoot.GetChild(0).Expand();
        }

        public override VariablesViewData CreateData(VariablesViewData parentData, PropertyObject propertyObject)
        {
            // Every node is built as a PropertyLoaderVariableData, which the casts in this class
            // rely on.
            return new PropertyLoaderVariableData(parentData, propertyObject, mFile, this) ;
        }

        /// <summary>
        /// Used to set Automatic State Handling for SelectedProperties double click handling
        /// </summary>
        /// <param name="value"></param>
        public void SetAutomaticStateHandling(bool value)
        {
            // Turned off while Space toggles a check in selected-properties mode and turned back
            // on afterwards.
            WndPropertyPanel.AutomaticStateHandling = value;
        }

        public override void Rebuild()
        {
            VariablesViewData focusedData = null;
            if (this.mCache.SelectedFilter == FilterOptions.ShowSelectedProperties)
            {
                // Store off the row of the focus cell so we can restore it
                VariablesViewData selectedRow = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
                // selectedRow is dereferenced without a check, so in selected-properties mode a
                // focus row is expected.
                int r = selectedRow.GetRow();
                // If selected row is not the first visible element (the radio buttons), remember the cell before it
                if (r > 1)
                {
                    focusedData = WndPropertyPanel.GetRowData(r - 1) as VariablesViewData;
                }
            }

            // A rebuild collapses the tree, so the first root child is expanded again to match the
            // constructor.
            base.Rebuild();
            mRoot.GetChild(0).Expand();

            // If the filter is in selected properties mode, set the focus cell appropriately
            if (focusedData != null)
            {
                int focusedRow = focusedData.GetRow();

                // Make sure the row we are trying to focus still exist
                int numLines = mWndPropertyPanel.GetNumberOfLines();
                // Filtering may remove rows, so the remembered row is clamped to the last line.
                // For example, 10 lines and row 12 becomes row 9.
                if (focusedRow > numLines - 1)
                {
                    focusedRow = numLines - 1;
                }

                mWndPropertyPanel.SetFocusCell(focusedRow, 0);
            }
        }

        public override bool ShowHiddenProperties()
        {
            // Follows the engine-wide setting for showing hidden properties.
            if(((IEngine) mEngine).ShowHiddenProperties)
            {
              return true;
            }
            return false;
        }

        public override bool CanRename()
        {
            if(SelectedRows.IsAnyRowSelected)
            {
                foreach(int i in SelectedRows)
                {
                    // Returns on the first selected row only; later selected rows are not checked.
                    return (WndPropertyPanel.GetRowData(i) as VariablesViewData).IsRenameable;
                }
            }
            return false;
        }


        public override void BuildContextMenu(ContextMenu contextMenu, bool addRefactoringTools = false)
        {
            contextMenu.MenuItems.Clear();
            VariablesViewData focusData = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (focusData != null)
            {
                MenuItem menuItem;
                ArrayList menuItems = new ArrayList();

                bool multipleRowsSelected = SelectedRows.MultipleRowsSelected;

                VariablesViewData parent = null;
                // Group nodes, and expanded nodes with children when inserting below, act as the
                // insertion parent; otherwise the parent row does.
                if (focusData.IsGroupName
                    || (InsertBelow && focusData.GetNumChildren() > 0 && focusData.IsExpanded()))
                {
                    parent = focusData;
                }
                else
                {
                    parent = focusData.GetParentData() as VariablesViewData;
                }

                if (AcceptsInsertionsOrIsExpressionElement(focusData) && focusData.CanInsertArrayElement && (multipleRowsSelected == false))
                {
                    menuItem = new MenuItem(MiscUtil.RString(Engine, PropertyLoaderUIConstants.PreviewSection, "InsertNewExpression"),
                        new EventHandler(InsertExpression));
                    // parent may be null for a top-level focus row, and then this line throws.
                    menuItem.Enabled = parent.AcceptsInsertions;
                    menuItems.Add(menuItem);
                }
                // Rename is offered only from the name column.
                if ((WndPropertyPanel.FocusCellColumnIndex == 0) && focusData.IsRenameable && !multipleRowsSelected)
                {
                    menuItem = new MenuItem(MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_RENAME"),
                        new EventHandler(DoRename));
                    menuItem.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_RENAME"));
                    menuItem.Enabled = true;
                    menuItems.Add(menuItem);
                }
                if (focusData.IsDeletable && (multipleRowsSelected == false))
                {
                    menuItem = new MenuItem(MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_DELETE"),
                        new EventHandler(DeleteExpression));
                    menuItem.Enabled = CanDelete();
                    menuItems.Add(menuItem);
                }

                MenuItem[] menuItemsArray = new MenuItem[menuItems.Count];
                for (int i = 0; i < menuItems.Count; i++)
                {
                    menuItemsArray[i] = menuItems[i] as MenuItem;
                }

                contextMenu.MenuItems.AddRange(menuItemsArray);
            }
        }

        /// <summary>
        /// Checks whether the plugin has set AcceptsInsertions property of variableViewData.The plugin has set it for expressions.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool AcceptsInsertionsOrIsExpressionElement(VariablesViewData data)
        {
            // At level three the parent is cast without a null check and its PropertyObject is
            // used, so an expression row needs a PropertyLoaderVariableData parent with a property
            // object.
            if(data.GetLevel()==Level_Three)
            {
                if(MiscUtil.StringEqualsIgnoreCase((data.GetParentData() as PropertyLoaderVariableData).PropertyObject.Name, "Expressions"))
                {
                    return true;
                }
            }

            if ((data.PropertyObject != null) && (data.GetLevel() == Level_Two) && MiscUtil.StringEqualsIgnoreCase(data.PropertyObject.Name, "Expressions"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function is used to call user to rename the variable. This called when F2 key is pressed and where an expression is focused.
        /// Port of TPLE code on F2 keypress managed behavior
        /// </summary>
        public override void DoRename()
        {
            // The focus row is made the only selection before the edit starts, so the edit applies
            // to that row.
            if (WndPropertyPanel.GetRowData(FocusCellRow) is VariablesViewData)
            {
                SelectedRows.Clear();
                SelectedRows.SetRowHilite(FocusCellRow, true, false);

                this.WndPropertyPanel.StartEditing(FocusCellRow, WndPropertyPanel.FocusCellColumnIndex);
            }
        }


        #region keyboard handling
        protected override bool ProcessDialogKey(Keys keyData)
        {
            PropertyLoaderVariableData focusedData = WndPropertyPanel.GetRowData(FocusCellRow) as PropertyLoaderVariableData;
            // focusedData is used without a null check. While a renameable row is focused,
            // returning false leaves dialog keys unhandled here, so the editor gets them.
            if (focusedData.IsRenameable == true)
            {
                return false;
            }

            if (keyData == Keys.Space)
            {
                using (AutoWaitCursor cursor = new AutoWaitCursor())
                {
                    if (mCache.SelectedFilter == FilterOptions.ShowSelectedProperties)
                    {
                        //this is used for SelectedProperties mode to set to UnChecked when user double clicks on an already checked item 
                        this.SetAutomaticStateHandling(false); 
                    }
                    if (focusedData.PropertyObject != null)
                    {
                        // Update the state on the cached property
                        PropertySelectorCheckedState currentState = mCache.GetCheckedState(focusedData.PropertyObject);

                        PropertySelectorCheckedState newState;
                        // A partially checked node becomes fully checked, and a checked one
                        // becomes unchecked.
                        if (currentState == PropertySelectorCheckedState.UnChecked ||
                            currentState == PropertySelectorCheckedState.PartialChecked)
                        {
                            newState = PropertySelectorCheckedState.Checked;
                        }
                        else
                        {
                            newState = PropertySelectorCheckedState.UnChecked;
                        }
                        mCache.UpdateCheckedState(focusedData.PropertyObject, newState);
                    }

                    // Check child states
                    if (mCache.SelectedFilter == FilterOptions.ShowSelectedProperties && focusedData.GetNumChildren() > 0)
                    {
                        Rebuild();
                    }
                    else
                    {
                        // Refresh the control since, logically, the tree state may have changed
                        Refresh();
                    }
                    this.SetAutomaticStateHandling(true);
                }
                // Space is consumed so the base handling does not toggle the state a second time.
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
        #endregion

        #region context menu
        private void InsertExpression(object sender, System.EventArgs e)
        {
            PropertyLoaderVariableData focusData = WndPropertyPanel.GetRowData(FocusCellRow) as PropertyLoaderVariableData;
            int offset = 0;
            int focusRow = FocusCellRow;

            PropertyObject obj = focusData.PropertyObject;
            if (obj != null)
            {
                // Focus on a container inserts at the front; focus on an expression appends after
                // its siblings; a row without a property object appends to its parent's list.
                if (obj.Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    offset = 0;
                }
                else
                {
                    offset = obj.Parent.GetNumElements();
                }
            }
            else
            {
                offset = (focusData.GetParentData() as PropertyLoaderVariableData).PropertyObject.GetNumElements();
            }

            mCache.AddExpression(offset);
            // The row index is saved before the rebuild because the rebuild replaces the row data;
            // focus goes back to that same row index.
            Rebuild();

            WndPropertyPanel.SetFocusCell(focusRow,0);
            SelectedRows.ResetRowHilite(focusRow);
        }

        private void DeleteExpression(object sender, System.EventArgs e)
        {
            PropertyLoaderVariableData focusData = WndPropertyPanel.GetRowData(FocusCellRow) as PropertyLoaderVariableData;
            int focusRow = FocusCellRow;

            if (focusData.PropertyObject != null)
            {
                // Insertion-line rows have no property object, so only a rebuild happens for them.
                mCache.DeleteExpression(focusData.PropertyObject);
            }
            Rebuild();

            WndPropertyPanel.SetFocusCell(focusRow, 0);
            SelectedRows.ResetRowHilite(focusRow);
        }

        #endregion

        #region sorting
        //There is not sorting restriction
        public override void UpdateDefaultSortSettings()
        {
        }
        public override void InitSortSettings()
        {
        }
        public override void SetSortSettingsToDefault()
        {
        }

        #endregion


        /// <summary>
        /// Dispose of the statics declared in VariableViewNet.
        /// This is important because other tools like property loader can interract with VariableViewNet. VariableViewNet has events declared 
        ///  for drag and drop recipient and Dragstart. These are statics and event handlers are not the objects declared in Property Loader. This results in 
        /// null pointer exception. 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose resets the shared static DropRecipient and DragStart, which other views
            // still use, so they are saved and put back.
            VariablesViewNet save = DropRecipient;
            VariablesViewNet saveDrag = DragStart;
            
            base.Dispose(disposing);

			//to preserver values of statics and event handler registration
            DropRecipient = save;
            DragStart = saveDrag;       
        }
    }
}
