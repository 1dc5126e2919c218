/*
 * Builds the context-menu entries for one row of the differences grid, or for a multi-row
 * selection, in the column of a given source file (first, second, base or merged file).
 * AddContextMenuItems chooses merge, accept, apply, copy, edit, external-tool and go-to items from
 * the row's property element kind, its difference type, whether a merge file exists, and the
 * setting that treats the first file as the base in a two-way comparison. Each item carries a
 * DifferSourceFiles value in Tag that its click handler reads to know which file to read from or
 * write to. The multi-selection path offers bulk accept or apply items only when every selected
 * row can merge. Its enabled state comes from CanApplySelectedChangesToFile, which checks each
 * selected row in turn against rules close to the single-row ones. Both builders clear the menu
 * first, so each call rebuilds it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TSFileDiffer.Interop;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace FileDifferUI
{
    public partial class DifferDifferencesControl : UserControl
    {
        public partial class ElementDifferenceData : ItemDifferData
        {
            /// <summary>
            /// Fills the menu in three stages: merge and value items, gated by CanMergeChanges;
            /// then an external-tool diff or merge item; then a go-to-location item. The second and
            /// third stages run even when the row cannot merge. Most items tag sourceFile. The
            /// copy-from-other items tag otherFile instead.
            /// </summary>
            public void AddContextMenuItems(ContextMenu contextMenu, DifferSourceFiles sourceFile)
            {
                // These three values drive every later choice. prop may be null, so later steps
                // test it before reading attributes, element counts or type.
                DifferPropertyElements propertyElement = mElementDifference.PropertyElement;
                DifferenceTypes differenceType = GetDifferenceType(sourceFile);
                PropertyObject prop = GetPropertyObject(sourceFile);

                // Clearing first means the menu shows only this row's items, whatever an earlier
                // call added.
                contextMenu.MenuItems.Clear();

                if (CanMergeChanges((int)sourceFile))
                {
                    // otherFile is the second file only when sourceFile is the first. Every other
                    // column, including the merge and base columns, maps to the first file.
                    DifferSourceFiles otherFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;

                    // In a two-way comparison with the first file as base, the first column's
                    // difference type is taken from what the second column reports. Example: the
                    // second column shows a delete, so the first column is treated as an insert.
                    // For an array element, that makes the delete-item branch below add
                    // DELETE_SELECTED_ITEM for the first file.
                    if (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay && !HasMergeFile && sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                    {
                        DifferenceTypes otherFileDifferenceType = GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);

                        if (otherFileDifferenceType == DifferenceTypes.msValueDifference)
                        {
                            differenceType = DifferenceTypes.msValueDifference;
                        }
                        else if (otherFileDifferenceType == DifferenceTypes.msDeleteDifference)
                        {
                            differenceType = DifferenceTypes.msInsertDifference;
                        }
                        else if (otherFileDifferenceType == DifferenceTypes.msValueDifference)
                        {
                            differenceType = DifferenceTypes.msValueDifference;
                        }
                    }

                    // Branches that build their own items for a special element kind clear this
                    // flag. The generic section at the end then skips that row, so its items are
                    // not added twice.
                    bool addMergeAndValueItems = true;

                    // Name differences in a two-way comparison get at most one item, and only for
                    // a value difference. With a merge file, they fall through to the generic
                    // merge items.
                    if (propertyElement == DifferPropertyElements.kName)
                    {
                        if (!HasMergeFile)
                        {
                            addMergeAndValueItems = false;

                            if (differenceType == DifferenceTypes.msValueDifference)
                            {
                                // When the first file is the base, the change is pushed from the
                                // first file to the second. Its enabled state therefore checks
                                // that the other file is writable. Otherwise the change is pulled
                                // into sourceFile, which must be writable.
                                if (sourceFile == DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                                {
                                    IconMenuItem applyCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), ApplyChangeToOtherFile);
                                    applyCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    applyCurrentMenuItem.Tag = sourceFile;
                                    applyCurrentMenuItem.Enabled = !IsFileReadOnly(otherFile);
                                    contextMenu.MenuItems.Add(applyCurrentMenuItem);
                                }
                                else
                                {
                                    IconMenuItem acceptCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), AcceptChangeFromOtherFile);
                                    // The icon is chosen by column: Left for the first file, Right
                                    // for any other column.
                                    if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                    {
                                        acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                    }
                                    else
                                    {
                                        acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    }
                                    acceptCurrentMenuItem.Tag = sourceFile;
                                    acceptCurrentMenuItem.Enabled = !IsFileReadOnly(sourceFile);
                                    contextMenu.MenuItems.Add(acceptCurrentMenuItem);
                                }
                            }
                        }
                    }
                    else if (propertyElement == DifferPropertyElements.kElementArrayElementValue)
                    {
                        // Array elements get special handling when this column or the other shows
                        // an element added or removed. Whole-element operations then replace value
                        // copying.
                        if (differenceType == DifferenceTypes.msDeleteDifference || differenceType == DifferenceTypes.msInsertDifference || OtherFileHasAnArrayElementInsertion(sourceFile))
                        {
                            if (!HasMergeFile)
                            {
                                addMergeAndValueItems = false;

                                // An element inserted in this column can be deleted from it. The
                                // file must be editable and not read-only.
                                if (differenceType == DifferenceTypes.msInsertDifference)
                                {
                                    IconMenuItem deleteArrayElementMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("DELETE_SELECTED_ITEM"), DeleteArrayElement)
                                    {
                                        Tag = sourceFile,
                                        Enabled = (differenceType != DifferenceTypes.msNoChanges) && (IsEditable(sourceFile) && !IsFileReadOnly(sourceFile))
                                    };
                                    contextMenu.MenuItems.Add(deleteArrayElementMenuItem);
                                }
                                else
                                {
                                    // For a deleted element, the other file's element is copied
                                    // into this file. Tag holds otherFile, the file to copy from.
                                    // CanCopyValueToOtherProperty gets the other file's property
                                    // first here, the reverse of the order used later for value
                                    // copies.
                                    IconMenuItem copyDeletedArrayElementMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("COPY_ITEM_FROM_OTHER_FILE"), CopyArrayElementFromOtherFile);
                                    if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                    {
                                        copyDeletedArrayElementMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                    }
                                    else
                                    {
                                        copyDeletedArrayElementMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    }
                                    copyDeletedArrayElementMenuItem.Tag = otherFile;
                                    copyDeletedArrayElementMenuItem.Enabled = CanCopyValueToOtherProperty(GetPropertyObject(otherFile), prop) && (IsEditable(sourceFile) && !IsFileReadOnly(sourceFile));
                                    contextMenu.MenuItems.Add(copyDeletedArrayElementMenuItem);
                                }
                            }
                            else if (prop != null && differenceType == DifferenceTypes.msDeleteDifference && ArrayElementIndex != prop.GetNumElements())
                            {
                                addMergeAndValueItems = false;
                            }
                        }
                        else if (HasMergeFile && ArrayElementIndex > prop.GetNumElements())
                        {
                            addMergeAndValueItems = false;
                        }
                    }
                    else if ((propertyElement == DifferPropertyElements.kElementPropertyAttributes || propertyElement == DifferPropertyElements.kElementTypeAttributes) && !HasMergeFile)
                    {
                        addMergeAndValueItems = false;

                        // A value difference on attributes offers apply or accept of the whole
                        // change. This uses the same direction and writability rule as the name
                        // case above.
                        if (differenceType == DifferenceTypes.msValueDifference)
                        {
                            if (sourceFile == DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                            {
                                IconMenuItem applyCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), ApplyChangeToOtherFile);
                                applyCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                applyCurrentMenuItem.Tag = sourceFile;
                                applyCurrentMenuItem.Enabled = !IsFileReadOnly(otherFile);
                                contextMenu.MenuItems.Add(applyCurrentMenuItem);
                            }
                            else
                            {
                                IconMenuItem acceptCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), AcceptChangeFromOtherFile);
                                if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                {
                                    acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                }
                                else
                                {
                                    acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                }
                                acceptCurrentMenuItem.Tag = sourceFile;
                                acceptCurrentMenuItem.Enabled = !IsFileReadOnly(sourceFile);
                                contextMenu.MenuItems.Add(acceptCurrentMenuItem);
                            }
                        }
                        else if (differenceType == DifferenceTypes.msInsertDifference)
                        {
                            IconMenuItem clearAttributesMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("CLEAR_ATTRIBUTES"), ClearAttributes);
                            clearAttributesMenuItem.Tag = sourceFile;
                            clearAttributesMenuItem.Enabled = !IsFileReadOnly(sourceFile);
                            contextMenu.MenuItems.Add(clearAttributesMenuItem);
                        }
                        else if (prop != null && !prop.HasAttributes)
                        {
                            IconMenuItem copyAttributesMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("COPY_ATTRIBUTES_FROM_OTHER_FILE"), CopyAttributesToOtherFile);
                            if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                            {
                                copyAttributesMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                            }
                            else
                            {
                                copyAttributesMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                            }
                            copyAttributesMenuItem.Tag = otherFile;
                            copyAttributesMenuItem.Enabled = !IsFileReadOnly(sourceFile);
                            contextMenu.MenuItems.Add(copyAttributesMenuItem);
                        }

                        // This edit item is added after whichever attribute item was chosen,
                        // unless the attributes were deleted here. It is disabled while IsLocked
                        // reports the property locked.
                        if (prop != null && differenceType != DifferenceTypes.msDeleteDifference)
                        {
                            IconMenuItem editValueMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("EDIT_VALUE"), UseCustomChange);
                            editValueMenuItem.Enabled = !IsLocked(prop);
                            editValueMenuItem.Tag = sourceFile;
                            contextMenu.MenuItems.Add(editValueMenuItem);
                        }
                    }

                    // Generic items for element kinds that no branch above handled.
                    if (addMergeAndValueItems)
                    {
                        // The merged column offers one item per input file, all with the same
                        // handler, and Tag says which file to take the value from. An item is
                        // enabled when the value can be applied and one of these holds: the value
                        // differs from the merged one, the merged value came from a different
                        // file, or the difference conflicts. The base item is also enabled for a
                        // plain value difference.
                        if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                        {
                            IconMenuItem acceptBaseMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileBase), AcceptChangeFromBaseOrUpdatedFile);
                            acceptBaseMenuItem.Tag = DifferSourceFiles.DifferSourceFileBase;
                            // Example: the merged property already came from the base with the
                            // same value, and the difference is an insert. Every alternative is
                            // then false, so the base item is disabled.
                            acceptBaseMenuItem.Enabled = CanAppliedValueToMergedFile(DifferSourceFiles.DifferSourceFileBase) && (ValueIsDifferentFromMergedFile(DifferSourceFiles.DifferSourceFileBase) || mElementDifference.SourceFileForPropertyAppliedToMergedFile != DifferSourceFiles.DifferSourceFileBase || differenceType == DifferenceTypes.msValueDifference || differenceType == DifferenceTypes.msConflictingDifference);
                            contextMenu.MenuItems.Add(acceptBaseMenuItem);
                            IconMenuItem acceptUpdatedMenuItem1 = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileFirst), AcceptChangeFromBaseOrUpdatedFile);
                            acceptUpdatedMenuItem1.Tag = DifferSourceFiles.DifferSourceFileFirst;
                            acceptUpdatedMenuItem1.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileFirst);
                            acceptUpdatedMenuItem1.Enabled = CanAppliedValueToMergedFile(DifferSourceFiles.DifferSourceFileFirst) && (ValueIsDifferentFromMergedFile(DifferSourceFiles.DifferSourceFileFirst) || mElementDifference.SourceFileForPropertyAppliedToMergedFile != DifferSourceFiles.DifferSourceFileFirst || differenceType == DifferenceTypes.msConflictingDifference);
                            contextMenu.MenuItems.Add(acceptUpdatedMenuItem1);
                            IconMenuItem acceptUpdatedMenuItem2 = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileSecond), AcceptChangeFromBaseOrUpdatedFile);
                            acceptUpdatedMenuItem2.Tag = DifferSourceFiles.DifferSourceFileSecond;
                            acceptUpdatedMenuItem2.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileSecond);
                            acceptUpdatedMenuItem2.Enabled = CanAppliedValueToMergedFile(DifferSourceFiles.DifferSourceFileSecond) && (ValueIsDifferentFromMergedFile(DifferSourceFiles.DifferSourceFileSecond) || mElementDifference.SourceFileForPropertyAppliedToMergedFile != DifferSourceFiles.DifferSourceFileSecond || differenceType == DifferenceTypes.msConflictingDifference);
                            contextMenu.MenuItems.Add(acceptUpdatedMenuItem2);
                        }
                        else
                        {
                            // Computed once and reused by every copy and accept item below. The
                            // argument order is this file's property first, then the other file's.
                            bool canEditValue = CanCopyValueToOtherProperty(prop, GetPropertyObject(otherFile));

                            // Differences other than a value difference (insert, delete, no
                            // changes, conflict) get a copy or accept-value item. For array
                            // element values the item appears only when the value can be copied.
                            // Other kinds always show it, but it may be disabled.
                            if (differenceType != DifferenceTypes.msValueDifference)
                            {
                                if ((propertyElement != DifferPropertyElements.kElementArrayElementValue) || canEditValue)
                                {
                                    if (sourceFile == DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                                    {
                                        IconMenuItem copyCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("COPY_VALUE_TO_OTHER_FILE"), CopyValueToOtherFile);
                                        copyCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                        copyCurrentMenuItem.Tag = sourceFile;
                                        // A row with no changes has nothing to copy, so the item
                                        // is added disabled.
                                        copyCurrentMenuItem.Enabled = (differenceType != DifferenceTypes.msNoChanges) && (canEditValue && !IsFileReadOnly(otherFile));
                                        contextMenu.MenuItems.Add(copyCurrentMenuItem);
                                    }
                                    else
                                    {
                                        IconMenuItem acceptCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_VALUE_FROM_OTHER_FILE"), AcceptValueFromOtherFile);
                                        if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                        {
                                            acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                        }
                                        else
                                        {
                                            acceptCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                        }
                                        acceptCurrentMenuItem.Tag = sourceFile;
                                        acceptCurrentMenuItem.Enabled = (differenceType != DifferenceTypes.msNoChanges) && (canEditValue && !IsFileReadOnly(sourceFile));
                                        contextMenu.MenuItems.Add(acceptCurrentMenuItem);
                                    }
                                }
                            }
                            else
                            {
                                // A value difference gets apply or accept of the change. This also
                                // needs IsReplaceable on the file that will be modified.
                                if (sourceFile == DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                                {
                                    IconMenuItem copyCurrentMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), ApplyChangeToOtherFile);
                                    copyCurrentMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    copyCurrentMenuItem.Tag = sourceFile;
                                    copyCurrentMenuItem.Enabled = canEditValue && IsReplaceable(otherFile) && !IsFileReadOnly(otherFile);
                                    contextMenu.MenuItems.Add(copyCurrentMenuItem);
                                }
                                else
                                {
                                    IconMenuItem acceptDeletedMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), AcceptChangeFromOtherFile);
                                    if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                    {
                                        acceptDeletedMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                    }
                                    else
                                    {
                                        acceptDeletedMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    }
                                    acceptDeletedMenuItem.Tag = sourceFile;
                                    // Only plain element values must pass the copy check here.
                                    // Other element kinds depend only on IsReplaceable and on the
                                    // file being writable.
                                    acceptDeletedMenuItem.Enabled = (propertyElement != DifferPropertyElements.kElementValue || canEditValue) && IsReplaceable(sourceFile) && !IsFileReadOnly(sourceFile);
                                    contextMenu.MenuItems.Add(acceptDeletedMenuItem);
                                }
                            }
                        }

                        // Attributes already got their edit item in the two-way branch, so they
                        // are left out here.
                        if (propertyElement != DifferPropertyElements.kElementPropertyAttributes
                            && propertyElement != DifferPropertyElements.kElementTypeAttributes)
                        {
                            // Edit is offered for comments, flags, types, array dimensions, and
                            // string values or string array elements. The last two checks read
                            // prop.Type, so they assume prop is set for those kinds.
                            if (propertyElement == DifferPropertyElements.DifferPEComment
                                || propertyElement == DifferPropertyElements.kElementFlags
                                || propertyElement == DifferPropertyElements.kType
                                || propertyElement == DifferPropertyElements.kElementArrayDimensions
                                || (propertyElement == DifferPropertyElements.kElementValue && prop.Type.ValueType == PropertyValueTypes.PropValType_String)
                                || (propertyElement == DifferPropertyElements.kElementArrayElementValue && prop.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String))
                            {
                                bool canEditProperty = true;

                                // Types are editable only for a container or an array of
                                // containers. Example: a numeric property gets a disabled item,
                                // and an array of containers an enabled one.
                                if (propertyElement == DifferPropertyElements.kType && prop.Type.ValueType != PropertyValueTypes.PropValType_Container)
                                {
                                    if (prop.Type.ValueType != PropertyValueTypes.PropValType_Array || prop.Type.ElementType.ValueType != PropertyValueTypes.PropValType_Container)
                                    {
                                        canEditProperty = false;
                                    }
                                }

                                if (propertyElement == DifferPropertyElements.kElementArrayDimensions)
                                {
                                    // Array dimensions are editable only on an array, in a
                                    // writable file, in a two-way comparison.
                                    if (IsFileReadOnly(sourceFile) || (prop.Type.ValueType != PropertyValueTypes.PropValType_Array) || HasMergeFile)
                                        canEditProperty = false;
                                }

                                string editValueMenuItemText;

                                // Only the text depends on the merge mode. Both texts use the
                                // UseCustomChange handler.
                                if (HasMergeFile)
                                    editValueMenuItemText = DifferencesControl.Translator.Translate("USE_CUSTOM_CHANGE");
                                else
                                    editValueMenuItemText = DifferencesControl.Translator.Translate("EDIT_VALUE");

                                IconMenuItem editValueMenuItem = new IconMenuItem(editValueMenuItemText, UseCustomChange);
                                editValueMenuItem.Tag = sourceFile;
                                // A deleted element has no value here to edit.
                                editValueMenuItem.Enabled = canEditProperty && (differenceType != DifferenceTypes.msDeleteDifference);
                                contextMenu.MenuItems.Add(editValueMenuItem);
                            }
                        }
                    }
                }

                if (prop != null)
                {
                    // The external-tool item needs all of these: a comment or string element, a
                    // column that is not the item column, a parent of the same type, and this
                    // element present in the file.
                    if (PropertyElementSupportsExternalTool(sourceFile) && !IsItemColumn((int)sourceFile) && ParentHasSameType && PropertyHasThisElement(sourceFile))
                    {
                        // With a merge file, this item appears only in the merged column. In
                        // two-way mode it appears in either column. Properties under types never
                        // get it.
                        if (!HasMergeFile || sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                        {
                            if (!IsUnderTypes)
                            {
                                string externalToolMenuItemText = "";
                                if (HasMergeFile)
                                {
                                    externalToolMenuItemText = DifferencesControl.Translator.Translate("MERGE_VALUE");
                                }
                                else
                                {
                                    externalToolMenuItemText = DifferencesControl.Translator.Translate("DIFF_VALUE");
                                }
                                IconMenuItem externalToolMenuItem = new IconMenuItem(externalToolMenuItemText, UseCustomChangeUsingExternalTool);

                                externalToolMenuItem.Tag = sourceFile;
                                // Shown whenever the element qualifies, but enabled only for
                                // difference types the tool handles.
                                externalToolMenuItem.Enabled = DifferenceTypeSupportsExternalTool(sourceFile);

                                contextMenu.MenuItems.Add(externalToolMenuItem);
                            }
                        }
                    }
                }

                if (CanGotoLocation(sourceFile, propertyElement))
                {
                    IconMenuItem gotoLocationMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("GOTO_LOCATION"), GotoLocation);

                    // The go-to item is always added when CanGotoLocation allows it. It is enabled
                    // only when exactly one grid row is selected.
                    gotoLocationMenuItem.Enabled = DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1;

                    gotoLocationMenuItem.Tag = sourceFile;
                    contextMenu.MenuItems.Add(gotoLocationMenuItem);
                }
            }

            /// <summary>
            /// Returns true for value, no-change and conflicting differences. An insert counts only
            /// when a merge file exists. A delete, or any other type, gives false.
            /// </summary>
            internal bool DifferenceTypeSupportsExternalTool(DifferSourceFiles sourceFile)
            {
                bool supportsExternalTool = false;

                DifferenceTypes thisDiffType = GetDifferenceType(sourceFile);

                if ((thisDiffType == DifferenceTypes.msValueDifference)
                    || (thisDiffType == DifferenceTypes.msNoChanges)
                    || (thisDiffType == DifferenceTypes.msConflictingDifference))
                {
                    supportsExternalTool = true;
                }
                else if ((thisDiffType == DifferenceTypes.msInsertDifference) && (HasMergeFile))
                {
                    supportsExternalTool = true;
                }

                return supportsExternalTool;
            }

            /// <summary>
            /// True for comments, and for string values or string array elements. Because
            /// &amp;&amp; short-circuits, prop.Type is read only for the two value kinds, so a
            /// comment row needs no property object.
            /// </summary>
            internal bool PropertyElementSupportsExternalTool(DifferSourceFiles sourceFile)
            {
                bool supportsExternalTool = false;

                DifferPropertyElements thisPropElement = PropertyElement;
                PropertyObject prop = GetPropertyObject(sourceFile);

                if (thisPropElement == DifferPropertyElements.DifferPEComment
                    || (thisPropElement == DifferPropertyElements.kElementValue && prop.Type.ValueType == PropertyValueTypes.PropValType_String)
                    || (thisPropElement == DifferPropertyElements.kElementArrayElementValue && prop.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String))
                {
                    supportsExternalTool = true;
                }

                return supportsExternalTool;
            }

            /// <summary>
            /// This check runs before the multi-selection builder clears the menu, so inside the
            /// preview the menu is left exactly as the caller passed it.
            /// </summary>
            public void AddContextMenuItemsForMultipleSelectionWrapper(ContextMenu contextMenu, DifferSourceFiles sourceFile)
            {
                // Disable these context menu options from appearing during Import Preview
                if (DifferencesControl.FileDifferControl is NationalInstruments.TestStand.PropertyLoaderUI.ImportPreviewControl)
                {
                    return;
                }
                AddContextMenuItemsForMultipleSelection(contextMenu, sourceFile);
            }

            /// <summary>
            /// Rebuilds the menu for a multi-row selection. If any selected row fails
            /// CanMergeChanges for this column, the menu stays empty. An empty selection passes the
            /// loop and gets items.
            /// </summary>
            public void AddContextMenuItemsForMultipleSelection(ContextMenu contextMenu, DifferSourceFiles sourceFile)
            {
                bool canMergeSelectedDifferences = true;

                contextMenu.MenuItems.Clear();

                foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
                {
                    var item = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as ElementDifferenceData;

                    if (!item.CanMergeChanges((int)sourceFile))
                    {
                        canMergeSelectedDifferences = false;
                        break;
                    }
                }

                if (canMergeSelectedDifferences)
                {
                    switch (sourceFile)
                    {
                        // The merged column gets one bulk item per input file, all sharing one
                        // handler. Each item's enabled state is checked across the whole
                        // selection.
                        case DifferSourceFiles.DifferSourceFileMerge:
                            IconMenuItem acceptFromBase = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileBase), 
                                                                            new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));

                            acceptFromBase.Tag = DifferSourceFiles.DifferSourceFileBase;
                            acceptFromBase.Enabled = CanApplySelectedChangesToMergedFile(DifferSourceFiles.DifferSourceFileBase);
                            contextMenu.MenuItems.Add(acceptFromBase);

                            IconMenuItem acceptFromUpdated1 = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileFirst),
                                                                                new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));

                            acceptFromUpdated1.Tag = DifferSourceFiles.DifferSourceFileFirst;
                            acceptFromUpdated1.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileFirst);
                            acceptFromUpdated1.Enabled = CanApplySelectedChangesToMergedFile(DifferSourceFiles.DifferSourceFileFirst);
                            contextMenu.MenuItems.Add(acceptFromUpdated1);

                            IconMenuItem acceptFromUpdated2 = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGE_FROM") + " " + DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles.DifferSourceFileSecond),
                                                                                new EventHandler(AcceptMultipleChangesFromBaseAndOrUpdatedFile));
                            acceptFromUpdated2.Tag = DifferSourceFiles.DifferSourceFileSecond;
                            acceptFromUpdated2.FileBGColor = DifferencesControl.LegendControl.GetFileBGColor(DifferSourceFiles.DifferSourceFileSecond);
                            acceptFromUpdated2.Enabled = CanApplySelectedChangesToMergedFile(DifferSourceFiles.DifferSourceFileSecond);
                            contextMenu.MenuItems.Add(acceptFromUpdated2);
                            break;

                        default:
                            {
                                // Same mapping as the single-row case: only the first column pairs
                                // with the second file, and any other column pairs with the first.
                                DifferSourceFiles otherFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;

                                if (sourceFile == DifferSourceFiles.DifferSourceFileFirst && DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                                {
                                    IconMenuItem applyChangesMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("APPLY_CHANGES_TO_OTHER_FILE"), AcceptMultipleChangesFromOtherFile);
                                    applyChangesMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    // Unlike the single-row apply item, Tag holds otherFile. So in
                                    // both branches Tag is the file the handler will modify, and
                                    // that same file is checked for writability and changeability.
                                    applyChangesMenuItem.Tag = otherFile;
                                    applyChangesMenuItem.Enabled = CanApplySelectedChangesToFile(otherFile) && !IsFileReadOnly(otherFile);
                                    contextMenu.MenuItems.Add(applyChangesMenuItem);
                                }
                                else
                                {
                                    IconMenuItem acceptChangesMenuItem = new IconMenuItem(DifferencesControl.Translator.Translate("ACCEPT_CHANGES_FROM_OTHER_FILE"), AcceptMultipleChangesFromOtherFile);
                                    if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                                    {
                                        acceptChangesMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Left.ico"]);
                                    }
                                    else
                                    {
                                        acceptChangesMenuItem.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"NI_FileDiffer\Right.ico"]);
                                    }
                                    acceptChangesMenuItem.Tag = sourceFile;
                                    acceptChangesMenuItem.Enabled = CanApplySelectedChangesToFile(sourceFile) && !IsFileReadOnly(sourceFile);
                                    contextMenu.MenuItems.Add(acceptChangesMenuItem);
                                }
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// Decides whether the bulk change can be applied to sourceFile, the file to be
            /// modified. It checks each selected row and returns false at the first row that fails.
            /// It returns true when all rows pass, or when nothing is selected.
            /// </summary>
            private bool CanApplySelectedChangesToFile(DifferSourceFiles sourceFile)
            {
                DifferSourceFiles otherFile = (sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst);
                foreach (int index in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
                {
                    ElementDifferenceData item = DifferencesControl.DifferencesPropertyPanel.GetRowData(index) as ElementDifferenceData;
                    PropertyObject prop = item.GetPropertyObject(sourceFile);
                    DifferenceTypes diffType = item.GetDifferenceType(sourceFile);

                    // Name and attribute rows need only a writable file. continue skips the
                    // general value checks below.
                    switch (item.mElementDifference.PropertyElement)
                    {
                        case DifferPropertyElements.kName:
                        case DifferPropertyElements.kElementPropertyAttributes:
                        case DifferPropertyElements.kElementTypeAttributes:
                            if (IsFileReadOnly(sourceFile))
                            {
                                return false;
                            }
                            continue;
                        case DifferPropertyElements.kElementArrayElementValue:
                            // Added or removed array elements follow the single-row rules: an
                            // insert needs an editable, writable file. Otherwise the element must
                            // be copyable from the other file.
                            if (diffType == DifferenceTypes.msDeleteDifference || diffType == DifferenceTypes.msInsertDifference || item.OtherFileHasAnArrayElementInsertion(sourceFile))
                            {
                                if (diffType == DifferenceTypes.msInsertDifference)
                                {
                                    if (diffType != DifferenceTypes.msNoChanges && item.IsEditable(sourceFile) && !IsFileReadOnly(sourceFile))
                                    {
                                        continue;
                                    }
                                    return false;
                                }
                                if (item.CanCopyValueToOtherProperty(item.GetPropertyObject(otherFile), prop) && item.IsEditable(sourceFile) && !IsFileReadOnly(sourceFile))
                                {
                                    continue;
                                }
                                return false;
                            }
                            // Any other array element must lie inside this file's array. Example:
                            // 3 elements; index 2 passes and index 3 fails. break then falls
                            // through to the general checks.
                            if (item.ArrayElementIndex >= prop.GetNumElements())
                            {
                                return false;
                            }
                            break;
                    }

                    // From here on, every row must allow copying this file's value to the other
                    // file's property.
                    if (!item.CanCopyValueToOtherProperty(prop, item.GetPropertyObject(otherFile)))
                    {
                        return false;
                    }
                    // A non-value difference needs an actual change and a writable file. An array
                    // element also needs its index inside the other file's array.
                    if (diffType != DifferenceTypes.msValueDifference)
                    {
                        if (diffType != DifferenceTypes.msNoChanges && !IsFileReadOnly(sourceFile) && (item.mElementDifference.PropertyElement != DifferPropertyElements.kElementArrayElementValue
                            || (item.ArrayElementIndex < item.GetPropertyObject(otherFile).GetNumElements())))
                        {
                            continue;
                        }
                        return false;
                    }
                    // A value difference needs a replaceable value and an item that IsReadOnlyItem
                    // does not report read-only.
                    if (!item.IsReplaceable(sourceFile) || item.IsReadOnlyItem(sourceFile))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
