using System;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSDotNetControls;
using DragonNet;
using System.Windows.Forms;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using TSFileDiffer.Interop;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using NationalInstruments.TestStand.Interop.API.Support;
using System.IO;
using System.Windows.Forms.VisualStyles;
using NationalInstruments.TestStand.PropertyLoaderUI;
using System.IO.Compression;

namespace FileDifferUI
{
    /// <summary>
    /// This control displays differences as they are found in an underlying Differences object
    /// along with a small set of actions enabled to the user.
    /// </summary>

    public partial class DifferDifferencesControl : UserControl
    {
        partial class PropertyDifferenceData : ItemDifferData
        {
            /// <summary>
            /// Renames the property in the file shown by the column, then rediffs so the new name
            /// is matched again.
            /// </summary>
            public override bool SetStringValue(TIWValueArgs args, string str)
            {
                TSFileDiffer.Interop.DifferSourceFiles editedFile = (TSFileDiffer.Interop.DifferSourceFiles)args.ColumnID;
                PropertyObject propertyObject = GetPropertyObject(editedFile);

                // Without editing privileges the rename is refused before the property object is
                // touched.
                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
                    return false;

                // If the name is already taken under the parent, nothing changes. True is still
                // returned, so the edit is treated as handled.
                if (PropertyNameNotInUse(propertyObject.Parent, str))
                {
                    propertyObject.Name = str;
                    // Two-way rename: the other side is whichever of DifferSourceFileFirst and
                    // DifferSourceFileSecond was not edited. Any other column also maps to
                    // DifferSourceFileFirst.
                    TSFileDiffer.Interop.DifferSourceFiles otherFile = (editedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst) ? TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond : TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                    TSFileDiffer.Interop.DifferenceTypes diffType = GetDifferenceType(editedFile);
                    TSFileDiffer.Interop.DifferenceTypes otherDiffType = GetDifferenceType(otherFile);
                    // Only a plain change on both sides can be rediffed in place. If either side
                    // is an insert or a delete, the parent is rediffed so the matching against its
                    // siblings is recomputed.
                    if (diffType != TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference &&
                        diffType != TSFileDiffer.Interop.DifferenceTypes.msInsertDifference &&
                        otherDiffType != TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference &&
                        otherDiffType != TSFileDiffer.Interop.DifferenceTypes.msInsertDifference)
                    {
                        // Rediffing two levels down lets a rename that turns a child element
                        // difference into an insert plus a delete show up as such.
                        Rediff(2); // Need to rediff children in case renaming of the element changes an element difference into an insert and a delete
                    }
                    else
                    {
                        RediffParent(0);
                    }
                        
                    // Mark the file modified and refresh only after the rediff, so the views show
                    // the recomputed differences.
                    DifferencesControl.FileDifferControl.MarkAsModified(editedFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }

                return true;
            }

            // Overrides of methods defined in ItemDifferData
            public override InputWindow CreateInputWindow(TIWCreate createStruct)
            {
                switch (GetInputWindow(createStruct.ColumnID))
                {
                    case DifferInputWindowType.TextButtonInputWindow:
                        {
                            return new VariableTextInputWindowEx(createStruct, new TIWEditorArgs(true, false, false),
                                                                                   new TIWElementArgs((short)0, (short)1, (short)1));
                        }
                    case DifferInputWindowType.IconTextButtonInputWindow:
                        {
                            return new VariableTextInputWindowEx(createStruct, new TIWElementArgs((short)1, (short)1, (short)1));
                        }
                    case DifferInputWindowType.LabelButtonInputWindow:
                        {
                            return new LabelButtonInputWindow(createStruct);
                        }
                    case DifferInputWindowType.SingleLineTextInputWindow:
                        {
                            return new TextInputWindowEx(createStruct,
                                                         new TIWEditorArgs(true, false));
                        }
                    default:
                        {                        
                            return base.CreateInputWindow(createStruct);
                        }
                }
            }

            /// <summary>
            /// Chooses the editor for a cell. The order of checks matters: earlier returns take
            /// priority over the generic label or text choices below.
            /// </summary>
            protected override DifferInputWindowType GetInputWindow(int columID)
            {
                // In the item column, a property that moved gets an icon button used to jump to
                // where it went.
                if (IsItemColumn(columID) && HasAPropertyThatMoved)
                    return DifferInputWindowType.IconTextButtonInputWindow;

                if (CanMergeChanges(columID))
                {
                    TSFileDiffer.Interop.DifferSourceFiles mergedFile = (TSFileDiffer.Interop.DifferSourceFiles)columID;
                    TSFileDiffer.Interop.DifferenceTypes diffType = GetDifferenceType(mergedFile);
                    // For two-way diffs, the contents of the right panel is computed based on whether we should treat the left file as the base or not.
                    // We can do that consistently by changing the diffType for the right panel to be a change that can support reverting back to its
                    // original state.
                    if (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay &&
                        !HasMergeFile                                                                         &&
                        (mergedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst))
                    {
                        // The diff type is remapped the same way as in AddContextMenuItems, so
                        // cell editors and context menus agree on what the right side can do.
                        TSFileDiffer.Interop.DifferenceTypes mergedDiffType = GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                        if (mergedDiffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference)
                            diffType = TSFileDiffer.Interop.DifferenceTypes.msValueDifference;
                        else if (mergedDiffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference)
                            diffType = TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference;
                    }

                    if ((diffType != TSFileDiffer.Interop.DifferenceTypes.msNoChanges) ||
                        FilesHaveDifferences)
                    {
                        if (diffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference ||
                            diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference)
                        {
                            // An insert or delete under a parent with the same difference type is
                            // merged by the parent, so it gets a plain text cell with no button.
                            if (GetParentDifferenceType(mergedFile) == diffType)
                            {
                                return DifferInputWindowType.TextInputWindow;
                            }

                            if (diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference)
                                return DifferInputWindowType.LabelButtonInputWindow;
                        }

                        // When both this property and its parent are absent from the file, there
                        // is nothing to open, so a plain text cell is shown.
                        if (GetPropertyObject(mergedFile) == null)
                        {
                            ItemDifferData parentData = GetParentData() as ItemDifferData;
                            if ((parentData != null) &&
                                parentData.GetPropertyObject(mergedFile) == null)
                            {
                                return DifferInputWindowType.TextInputWindow;
                            }
                        }

                        // The merged column offers no value button when its property cannot be
                        // replaced.
                        if (mergedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge &&
                            GetPropertyObject(mergedFile) != null &&
                            !IsReplaceable(mergedFile))
                        {
                            return DifferInputWindowType.TextInputWindow;
                        }

                        // If it is "under types", or its file is read-only, or it is a mergedFile, or it has a name element,
                        // then don't bother using a combo box.  Just make it a label
                        // that has an ellipsis button to display the values
                        if (GetPropertyObject(mergedFile) == null ||
                            IsUnderTypes ||
                            IsFileReadOnly(mergedFile) ||
                            mergedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge ||
                            HasNameElement)
                        {
                            return DifferInputWindowType.LabelButtonInputWindow;
                        }
                        else
                        {
                            return DifferInputWindowType.TextButtonInputWindow;
                        }
                    }

                    // Reached only when there is no difference and FilesHaveDifferences is false;
                    // an unchanged property may still be renamed in place.
                    if (!IsUnderTypes &&                                  // "files" under types cannot be renamed
                        !IsFileReadOnly(mergedFile) &&                    // Only try to rename if we can actually set a value
                        mergedFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge &&   // Applied File cannot be renamed
                        !HasNameElement &&
                        IsRenameable(mergedFile))
                    {
                        return DifferInputWindowType.SingleLineTextInputWindow;
                    }
                }

                return base.GetInputWindow(columID);
            }

            public override void InputWindowEvent(TIWEvent iwEvent)
            {
                // Only left clicks on a cell button are handled. Any earlier temporary menu is
                // disposed first so only one exists at a time.
                if (iwEvent.Event == EventType.ButtonClick && (iwEvent.EventData as MouseEventArgs).Button == MouseButtons.Left)
                {
                    if (DifferencesControl.TemporaryContextMenu != null)
                    {
                        DifferencesControl.TemporaryContextMenu.Dispose();
                        DifferencesControl.TemporaryContextMenu = null;
                    }

                    // A button in a file column opens the merge context menu. The item-column
                    // button jumps to the moved property.
                    if (!IsItemColumn(iwEvent.ColumnID))
                    {
                        DifferencesControl.TemporaryContextMenu = new ContextMenu();
                        TSFileDiffer.Interop.DifferSourceFiles mergedFile = (TSFileDiffer.Interop.DifferSourceFiles)iwEvent.ColumnID;

                        // With several rows selected, the menu offers only actions that every
                        // selected row allows.
                        if (DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1)
                        {
                            AddContextMenuItemsWrapper(DifferencesControl.TemporaryContextMenu, mergedFile);
                        }
                        else
                        {
                            AddContextMenuItemsForMultipleSelectionWrapper(DifferencesControl.TemporaryContextMenu, mergedFile);;
                        }
                        Point point = new Point((iwEvent.EventData as MouseEventArgs).X, (iwEvent.EventData as MouseEventArgs).Y);
                        MiscUtil.ShowTemporaryContextMenu(DifferencesControl.TemporaryContextMenu, DifferencesControl.DifferencesPropertyPanel, point);
                    }
                    else
                    {
                        // Move to matching moved property
                        MatchingMovedInfo movedInfo = null;
                        int elementSkipAmount = 0;
                        int[] movedPropertyIndices = IndicesOfMatchingMovedProperties;
                        bool showPopup = movedPropertyIndices.Length > 1;

                        DragonNet.Data parentData = GetParentData();
                        PropertyDifferenceData thisData = parentData as PropertyDifferenceData;
                        if (thisData != null)
                        {
                            // Only a parent that is itself a PropertyDifferenceData contributes
                            // element rows. Any other parent leaves the skip at 0.
                            elementSkipAmount = thisData.mDifference.NumberOfElementDifferences;
                        }

                        // In a three-way diff the column this property came from depends on which
                        // side reports it deleted. If neither side does, it falls back to
                        // BASE_FILE.
                        if (HasMergeFile)
                        {
                            TSFileDiffer.Interop.DifferSourceFiles currentFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase;

                            if (GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst) == DifferenceTypes.msDeleteDifference)
                            {
                                currentFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                            }
                            else if (GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond) == DifferenceTypes.msDeleteDifference)
                            {
                                currentFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                            }

                            if (showPopup)
                                DifferencesControl.TemporaryContextMenu = new ContextMenu();
                            
                            bool gotNew = false;
                            for (int i = 0; i < movedPropertyIndices.Length; ++i)
                            {
                                // Indices can repeat because duplicated property names in csv
                                // tables list the same property twice. Any later index equal to
                                // the first is skipped so the menu holds no duplicate entry. Only
                                // repeats of index 0 are filtered; other duplicate pairs still
                                // produce entries.
                                if (!(i > 0 && (movedPropertyIndices[i] == movedPropertyIndices[0])))  // Because of csv tables duplicated property names, we can have the same property show up twice
                                {
                                    string menuItemText = DifferencesControl.Translator.Translate("GO_TO_MOVED_PROPERTY");
                                    // The moved property is a sibling under the same parent.
                                    // Indices count only property rows, so the parent's
                                    // element-difference rows are skipped first. For example, with
                                    // 3 element differences, index 2 maps to child 5.
                                    PropertyDifferenceData ancestorData = parentData.GetChild(movedPropertyIndices[i] + elementSkipAmount) as PropertyDifferenceData;
                                    // Only the first matching property deleted from
                                    // DifferSourceFileFirst targets DifferSourceFileFirst. After
                                    // gotNew is set, later matches fall through to the
                                    // DifferSourceFileSecond or DifferSourceFileBase checks.
                                    if (!gotNew && (ancestorData.GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst) == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference))
                                    {
                                        movedInfo = new MatchingMovedInfo(GetRow(), (int)currentFile, ancestorData.GetRow(), (int)TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst);
                                        menuItemText = menuItemText.Replace("%1", DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst));
                                        gotNew = true;
                                    }
                                    else if (ancestorData.GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond) == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
                                    {
                                        movedInfo = new MatchingMovedInfo(GetRow(), (int)currentFile, ancestorData.GetRow(), (int)TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                                        menuItemText = menuItemText.Replace("%1", DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond));
                                    }
                                    else
                                    {
                                        movedInfo = new MatchingMovedInfo(GetRow(), (int)currentFile, ancestorData.GetRow(), (int)TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase);
                                        menuItemText = menuItemText.Replace("%1", DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase));
                                    }

                                    if (showPopup)
                                    {
                                        MenuItem menuItem = new MenuItem(menuItemText, new EventHandler(GoToMovedProperty));
                                        menuItem.Tag = movedInfo;
                                        DifferencesControl.TemporaryContextMenu.MenuItems.Add(menuItem);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TSFileDiffer.Interop.DifferSourceFiles currentFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                            if (GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond) == DifferenceTypes.msDeleteDifference)
                            {
                                currentFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                            }
                            TSFileDiffer.Interop.DifferSourceFiles moveToFile = (currentFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst) ? TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond : TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                            // In a two-way diff only the first matching index is used and no popup
                            // is built. The target column is always the side opposite the one this
                            // property sits in.
                            PropertyDifferenceData ancestorData = parentData.GetChild(movedPropertyIndices[0] + elementSkipAmount) as PropertyDifferenceData;
                            movedInfo = new MatchingMovedInfo(GetRow(), (int)currentFile, ancestorData.GetRow(), (int)moveToFile);
                            showPopup = false;
                        }

                        // Show a popup if the current property has multiple matching locations it moved too.  If there
                        // is only 1 place, just go to it.
                        if (showPopup && DifferencesControl.TemporaryContextMenu.MenuItems.Count > 1)
                        {
                            Point point = new Point((iwEvent.EventData as MouseEventArgs).X, (iwEvent.EventData as MouseEventArgs).Y);
                            MiscUtil.ShowTemporaryContextMenu(DifferencesControl.TemporaryContextMenu, DifferencesControl.DifferencesPropertyPanel, point);
                        }
                        else if (movedInfo != null)
                        {
                            GotoToMovedProperty(movedInfo);
                        }
                    }
                }
            }

            /// <summary>
            /// Both the current row and the moved row are selected together. Focus is then placed
            /// on the moved row in the file column it moved to.
            /// </summary>
            private void GotoToMovedProperty(MatchingMovedInfo matchingInfo)
            {
                // First select the property.  We do them both at the same time since two rows can be selected
                DragonNet.WndPropertyPanel.SelectedIndicesCollection indexCollection = DifferencesControl.DifferencesPropertyPanel.SelectedRows;
                indexCollection.Clear();
                indexCollection.Add(matchingInfo.mRowIndexForCurrentSelectedProperty);
                indexCollection.Add(matchingInfo.mRowIndexForMatchingMovedProperty);
                // Setting the focus cell scrolls its row into view.
                DifferencesControl.DifferencesPropertyPanel.SetFocusCell(matchingInfo.mRowIndexForMatchingMovedProperty, matchingInfo.mColumnIdForMatchingMovedProperty);

                DifferencesControl.DifferencesPropertyPanel.Refresh();
            }

            /// <summary>
            /// A root type definition can be deleted only when the file holds no instance of that
            /// type. Everything else is deletable here.
            /// </summary>
            private bool CanDeleteItem(TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                bool canDelete = true;

                PropertyObject propertyObject = mDifference.GetPropertyObject(sourceFile);
                if (propertyObject != null && propertyObject.IsRootTypeDefinition)
                {
                    // See if the file we are in actually contains a type instance.
                    canDelete = !(DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject as PropertyObject).ContainsTypeInstance("", 0, propertyObject.Name);
                }

                return canDelete;
            }

            public void AddContextMenuItemsWrapper(ContextMenu contextMenu, TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                // The import preview shows no merge context menu items.
                if (DifferencesControl.FileDifferControl is ImportPreviewControl)
                {
                    return;
                }

                AddContextMenuItems(contextMenu, sourceFile);
            }

            /// <summary>
            /// The menu is cleared and rebuilt on every call. The Goto Location item is always
            /// added last.
            /// </summary>
            public void AddContextMenuItems(ContextMenu contextMenu, TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                IconMenuItem menuItem;
                TSFileDiffer.Interop.DifferenceTypes diffType = GetDifferenceType(sourceFile);
                bool canMergeChanges = CanMergeChanges((int)sourceFile);
                contextMenu.MenuItems.Clear();

                // Check if our parent is an insert or a delete.  If so, and the type of the thing we
                // are on is the same as our parent, don't enable merging since this value will get encaspulated
                // in the the parents merge operation.
                if (diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference || diffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
                {
                    if (GetParentDifferenceType(sourceFile) == diffType)
                    {
                        canMergeChanges = false;
                    }
                }

                // For two-way diffs, when we are treat the left file as the base for context menus,
                // we compute the diffType of the right file as a diff type that supports the ability
                // to resurrect the original values (either a change or a delete)
                if (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay &&
                    !HasMergeFile &&
                    sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
                {
                    TSFileDiffer.Interop.DifferenceTypes mergedDiffType = GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                    if (mergedDiffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference)
                        diffType = TSFileDiffer.Interop.DifferenceTypes.msValueDifference;
                    else if (mergedDiffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference)
                        diffType = TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference;
                }

                // For the left and right columns, the action depends on the difference type:
                // change gives accept or apply, delete gives delete, insert or missing gives copy.
                if (canMergeChanges && sourceFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
                {
                    PropertyObject currentPropertyObject = GetPropertyObject(sourceFile);
                    TSFileDiffer.Interop.DifferSourceFiles otherSourceFile;
                    switch (sourceFile)
                    {
                        case TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst:
                            {
                                otherSourceFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                                break;
                            }
                        default:
                            {
                                otherSourceFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                                break;
                            }
                    }

                    if (diffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference)
                    {
                        // For two-way diff, when we are not using the left file as the base, we need "apply to the
                        // other side" to be possible on both sides, so we need special handling for this case
                        if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                        {
                            menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), new EventHandler(ApplyChangeToOtherFile));
                            menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Right.ico"]);
                            menuItem.Tag = sourceFile;
                            // Only enable this if IsReplaceable.  File Differ will serialize files that are a really large amount
                            // of data and the memory might not be released properly, leaking tons of memory. This can cause out of
                            // memory failures in settings editors like S&SE that don't typically need to check a lot of properties
                            // (for errors, hyperlinks, etc). See PDTA 26354
                            menuItem.Enabled = IsReplaceable(otherSourceFile) && !IsFileReadOnly(otherSourceFile);
                            contextMenu.MenuItems.Add(menuItem);
                        }
                        else
                        {
                            menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), new EventHandler(AcceptChangeFromOtherFile));
                            if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
                            {
                                menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Left.ico"]);
                            }
                            else
                            {
                                menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Right.ico"]);
                            }
                            menuItem.Tag = sourceFile;
                            // Only enable this if IsReplaceable.  File Differ will serialize files that are a really large amount
                            // of data and the memory might not be released properly, leaking tons of memory. This can cause out of
                            // memory failures in settings editors like S&SE that don't typically need to check a lot of properties
                            // (for errors, hyperlinks, etc). See PDTA 26354
                            menuItem.Enabled = IsReplaceable(sourceFile) && !IsFileReadOnly(sourceFile);
                            contextMenu.MenuItems.Add(menuItem);
                        }
                    }
                    else if (diffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
                    {
                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("DELETE_SELECTED_PROPERTY"), new EventHandler(DeleteSelectedProperty));
                        menuItem.Tag = sourceFile;
                        // We do not allow deleting a type, unless there are no references to it in the current file.  This is to prevent
                        // the case where a file has a step that uses the type. If we delete the type, all the steps using the type will
                        // be invalid because they can't find the type anymore.
                        // We do allow deleting an element of a type (variable or step) as long as the current file doesn't have an instance
                        // of the type.  This is because when we copy over the deleted element we will copy all the instances which are using
                        // that element.  However, we don't copy/update any instances in the current file as part of the merge, which is why
                        // we don't allow deleting a type that is in use
                        menuItem.Enabled = IsDeletable(sourceFile, currentPropertyObject, true) && !IsFileReadOnly(sourceFile);
                        contextMenu.MenuItems.Add(menuItem);
                    }
                    else if ((diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference) ||     // Only check for inserts if value is null.  We can have inserts that have a value
                             (currentPropertyObject == null))
                    {
                        // Get the object in the other file.  This can be harder to get if we are working on the element
                        // of a type definition because the type isn't a PropertyObject in the file, it's a string type,
                        // but we need the parent in the file so we can compare name and index against the children
                        PropertyObject validatePropObject = (currentPropertyObject != null) ?
                                                            currentPropertyObject.Parent :
                                                            mDifference.Parent.GetPropertyObject(sourceFile);
                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("COPY_PROPERTY_FROM_OTHER_FILE"), new EventHandler(CopyPropertyToOtherFile));
                        if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
                        {
                            menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Left.ico"]);
                        }
                        else
                        {
                            menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Right.ico"]);
                        }
                        // Tag carries the file to copy from, unlike the other items, whose Tag is
                        // this column's file.
                        menuItem.Tag = otherSourceFile;
                        // Only enable this if AcceptsInsertions.  File Differ will serialize files that are a really large amount
                        // of data and the memory might not be released properly, leaking tons of memory. This can cause out of
                        // memory failures in settings editors like S&SE that don't typically need to check a lot of properties
                        // (for errors, hyperlinks, etc). See PDTA 26354.
                        menuItem.Enabled = AcceptsInsertions(sourceFile, validatePropObject) && !IsFileReadOnly(sourceFile);
                        contextMenu.MenuItems.Add(menuItem);
                    }
                }
                else if (canMergeChanges)
                {
                    PropertyObject currentPropertyObject = GetPropertyObject(sourceFile);
                    if (currentPropertyObject == null || IsReplaceable(sourceFile))
                    {
                        // If the property differences are not due to children then show message like this:
                        // Accept from Base File
                        // Accept from Left File
                        // Accept from Right File
                        //
                        // Otherwise, if the difference is due to children elements, then show message like this
                        // "Accept children from Base File"
                        // "Accept children from Left File"
                        // "Accept children from Right File"
                        
                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase), new EventHandler(AcceptChangeFromBaseOrUpdatedFile));
                        menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase;
                        menuItem.Enabled = (mDifference.SourceFileForPropertyAppliedToMergedFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase ||
                                            diffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference || HasConflictInSubProperties);
                        contextMenu.MenuItems.Add(menuItem);

                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst), new EventHandler(AcceptChangeFromBaseOrUpdatedFile));
                        menuItem.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst);
                        menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                        menuItem.Enabled = ((FilesHaveDifferences || mDifference.ChildrenHaveIgnoredDifferences) && (mDifference.SourceFileForPropertyAppliedToMergedFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst ||
                                                                                                                HasConflictInSubProperties));
                        contextMenu.MenuItems.Add(menuItem);

                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond), new EventHandler(AcceptChangeFromBaseOrUpdatedFile));
                        menuItem.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                        menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                        menuItem.Enabled = ((FilesHaveDifferences || mDifference.ChildrenHaveIgnoredDifferences) && (mDifference.SourceFileForPropertyAppliedToMergedFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond ||
                                                                                                                    HasConflictInSubProperties));
                        contextMenu.MenuItems.Add(menuItem);
                    }
                }

                // Always have GotoLocation menu as the last item
                if (CanGotoLocation(sourceFile))
                {
                    menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("GOTO_LOCATION"), new EventHandler(GotoLocation));
                    // Goto Location is disabled when more than one row is selected.
                    menuItem.Enabled = DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1;
                    menuItem.Tag = sourceFile;
                    contextMenu.MenuItems.Add(menuItem);
                }
            }

            /// <summary>
            /// Disabe everything toenable context menus when properties were multiple selectd. Will only
            /// enable merging/taking from a file if all selected items can be merges/taken from the options.
            /// </summary>
            public void AddContextMenuItemsForMultipleSelectionWrapper(ContextMenu contextMenu, TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                if (DifferencesControl.FileDifferControl is ImportPreviewControl)
                {
                     return;
                }

                AddContextMenuItemsForMultipleSelection(contextMenu, sourceFile);
            }

            /// <summary>
            /// Merging is offered only if every selected row allows it. One refusal disables all
            /// merge items.
            /// </summary>
            public void AddContextMenuItemsForMultipleSelection(ContextMenu contextMenu, TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                IconMenuItem menuItem;
                bool canMergeChanges = true;
                contextMenu.MenuItems.Clear();

                foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
                {
                    // Every selected row's data is assumed to be a PropertyDifferenceData; any
                    // other kind would give null here.
                    PropertyDifferenceData data = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as PropertyDifferenceData;
                    if (!data.CanMergeChanges((int)sourceFile))
                    {
                        canMergeChanges = false;
                        break;
                    }

                    TSFileDiffer.Interop.DifferenceTypes diffType = data.GetDifferenceType(sourceFile);
                    // Check if our parent is an insert or a delete.  If so, and the type of the thing we
                    // are on is the same as our parent, don't enable merging since this value will get encaspulated
                    // in the the parents merge operation.
                    if (diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference || diffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
                    {
                        if (data.GetParentDifferenceType(sourceFile) == diffType)
                        {
                            canMergeChanges = false;
                            break;
                        }
                    }
                }

                if (canMergeChanges && sourceFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
                {
                    TSFileDiffer.Interop.DifferSourceFiles otherSourceFile;
                    switch (sourceFile)
                    {
                        case TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst:
                            {
                                otherSourceFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                                break;
                            }
                        default:
                            {
                                otherSourceFile = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                                break;
                            }
                    }

                    if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                    {
                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), new EventHandler(AcceptMultipleChangesFromOtherFile));
                        menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Right.ico"]);
                        // Tag here is the other file, matching APPLY_CHANGES_TO_OTHER_FILE. The
                        // accept branch tags the column's own file instead.
                        menuItem.Tag = otherSourceFile;
                        menuItem.Enabled = CanApplySelectedChangesToFile(otherSourceFile) && !IsFileReadOnly(otherSourceFile);
                        contextMenu.MenuItems.Add(menuItem);
                    }
                    else
                    {
                        menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), new EventHandler(AcceptMultipleChangesFromOtherFile));
                        if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
                        {
                            menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Left.ico"]);
                        }
                        else
                        {
                            menuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["NI_FileDiffer\\Right.ico"]);
                        }
                        menuItem.Tag = sourceFile;
                        menuItem.Enabled = CanApplySelectedChangesToFile(sourceFile) && !IsFileReadOnly(sourceFile);
                        contextMenu.MenuItems.Add(menuItem);
                    }
                }
                else if (canMergeChanges)
                {
                    menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase), new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));
                    menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase;
                    menuItem.Enabled = CanApplySelectedChangesToMergedFile(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase);
                    contextMenu.MenuItems.Add(menuItem);

                    menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst), new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));
                    menuItem.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst);
                    menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst;
                    menuItem.Enabled = CanApplySelectedChangesToMergedFile(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst);
                    contextMenu.MenuItems.Add(menuItem);

                    menuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond), new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));
                    menuItem.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                    menuItem.Tag = TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond;
                    menuItem.Enabled = CanApplySelectedChangesToMergedFile(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond);
                    contextMenu.MenuItems.Add(menuItem);
                }
            }

            /// <summary>
            /// True only if each selected row can take its pending delete, change or insert into
            /// the given file. An empty selection returns true.
            /// </summary>
            private bool CanApplySelectedChangesToFile(TSFileDiffer.Interop.DifferSourceFiles sourceFile)
            {
                foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
                {
                    PropertyDifferenceData data = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as PropertyDifferenceData;
                    PropertyObject currentPropertyObject = data.GetPropertyObject(sourceFile);
                    TSFileDiffer.Interop.DifferenceTypes diffType = data.GetDifferenceType(sourceFile);

                    if (diffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
                    {
                        if (!data.IsDeletable(sourceFile, currentPropertyObject, true))
                        {
                            return false;
                        }
                    }
                    else if (diffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference)
                    {
                        if (!data.IsReplaceable(sourceFile))
                        {
                            return false;
                        }
                    }
                    else if (diffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference || currentPropertyObject == null)
                    {
                        PropertyObject validatePropObject = (currentPropertyObject != null) ? currentPropertyObject.Parent : data.PropertyDifference.Parent.GetPropertyObject(sourceFile);

                        if (!data.AcceptsInsertions(sourceFile, validatePropObject))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
    }
}
