/*
 * Implements the edit and merge actions for one element-difference row. These are the double-click
 * path and the context-menu handlers that copy a single aspect of a property from one file into
 * another or into the merged file. The aspects are value, array element, name, comment, flags,
 * numeric format, array bounds, representation, attributes and element prototype. There are also
 * actions to copy or delete a single array element. Each menu handler reads the target file from
 * the menu item's Tag, returns early without editing privileges, and changes the property objects
 * that GetPropertyObject resolves through the parent rows. It then rediffs this difference, its
 * parent or a related element difference so the tree matches the edit, and calls MarkAsModified
 * and RefreshViews(true). Copy failures are reported in a message box built from the
 * FAILED_TO_COPY_VALUE text, with %1 and %2 replaced by the source and destination file names and
 * the exception message appended.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using TSFileDiffer.Interop;
using NationalInstruments.TestStand.TSUtils;
using System.Collections.Generic;
using DifferencesControl = FileDifferUI.DifferDifferencesControl;

namespace FileDifferUI {
    public partial class DifferDifferencesControl {
        public partial class ElementDifferenceData : ItemDifferData {
            /// <summary>
            /// Double-clicking a file cell opens the custom change editor without the external
            /// tool, but only when the column can be merged, the property is not locked, and the
            /// element is one of the kinds that editor handles. Those kinds are attributes, type
            /// attributes, flags, numeric format, array dimensions, comment, a string value, or a
            /// string array element whose index lies inside the array. Double-clicks on the item
            /// column, and on every other element kind, do nothing.
            /// </summary>
            public void HandleDoubleClick(int columnID) {
                if (!ItemDifferData.IsItemColumn(columnID)) {
                    // File columns use the DifferSourceFiles value as their column ID, so the cast
                    // gives the file whose property this cell shows.
                    DifferSourceFiles sourceFile = (DifferSourceFiles) columnID;
                    DifferPropertyElements propertyElement = mElementDifference.PropertyElement;
                    PropertyObject propertyObject = GetPropertyObject(sourceFile);
                    if (CanMergeChanges(columnID) && !IsLocked(propertyObject)) {
                        if (propertyElement == DifferPropertyElements.kElementPropertyAttributes ||
                            propertyElement == DifferPropertyElements.kElementTypeAttributes ||
                            propertyElement == DifferPropertyElements.kElementFlags ||
                            propertyElement == DifferPropertyElements.kElementNumericFormat ||
                            propertyElement == DifferPropertyElements.kElementArrayDimensions ||
                            propertyElement == DifferPropertyElements.DifferPEComment ||
                            (propertyElement == DifferPropertyElements.kElementValue &&
                             propertyObject.Type.ValueType == PropertyValueTypes.PropValType_String) ||
                            (propertyElement == DifferPropertyElements.kElementArrayElementValue &&
                             propertyObject.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String &&
                             ArrayElementIndex < propertyObject.GetNumElements())) {
                            // Two further blocks apply after the kind check: array dimensions
                            // cannot be changed this way in a read-only file or while a merge file
                            // exists, and property attributes cannot be changed while a merge file
                            // exists.
                            bool allowChange = true;
                            if (propertyElement == DifferPropertyElements.kElementArrayDimensions) {
                                if (IsFileReadOnly(sourceFile) || HasMergeFile) {
                                    allowChange = false;
                                }
                            }

                            if (propertyElement == DifferPropertyElements.kElementPropertyAttributes && HasMergeFile) {
                                allowChange = false;
                            }
                            if (allowChange) {
                                DoCustomChange(sourceFile, false);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The menu item's Tag holds the DifferSourceFiles value of the column the context menu
            /// was opened on.
            /// </summary>
            protected void UseCustomChange(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                DoCustomChange(sourceFile, false);
            }

            /// <summary>
            /// Same as UseCustomChange except that DoCustomChange is asked to use the external
            /// tool.
            /// </summary>
            protected void UseCustomChangeUsingExternalTool(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                DoCustomChange(sourceFile, true);
            }

            /// <summary>
            /// Applies the other file's version of each selected row onto the file named by the
            /// menu Tag, in a first/second comparison. Rows are handled one at a time: a failure on
            /// one row shows an error and the loop moves on. Rows that make no change (a taken
            /// name, a null value, an element already gone) leave bChanged alone. The common
            /// ancestor of all rows is tracked so that one Rediff at the end covers every edit.
            /// </summary>
            protected void AcceptMultipleChangesFromOtherFile(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                // Only the first and second files take part here; any Tag other than First makes
                // First the source.
                DifferSourceFiles otherSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst
                    ? DifferSourceFiles.DifferSourceFileSecond
                    : DifferSourceFiles.DifferSourceFileFirst;
                // Starts as this row's parent and is moved up the tree as rows from other branches
                // are processed.
                ItemDifferData commonParentData = GetParentData() as ItemDifferData;
                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    return;
                }
                // Counts, per destination array, the elements already deleted in this pass,
                // because row indexes refer to positions before any deletion. Example: rows for
                // indexes 3 and 4 of a 6-element array with no source elements there: index 3 is
                // deleted at 3-0=3 and the count becomes 1, then index 4 is deleted at 4-1=3.
                Dictionary<PropertyObject, int> destArrayOffsetsMap = new Dictionary<PropertyObject, int>();
                bool bChanged = false;
                using (new AutoWaitCursor()) {
                    // Each selected row supplies its own property objects, so this loop works on
                    // the rows' data and not on this row's.
                    foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows.Clone()) {
                        ElementDifferenceData itemData =
                            DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as ElementDifferenceData;
                        PropertyObject srcPropertyObject = itemData.GetPropertyObject(otherSourceFile);
                        PropertyObject destPropertyObject = itemData.GetPropertyObject(sourceFile);
                        try {
                            switch (itemData.mElementDifference.PropertyElement) {
                                case DifferPropertyElements.kElementPropertyAttributes:
                                    // After the whole attribute set is copied, the property-object
                                    // references for the destination file are cleared throughout
                                    // this difference's child subtree; the Rediff at the end of
                                    // the method runs after these clears.
                                    MiscUtil.CopyAttributes(destPropertyObject, srcPropertyObject);

                                    // Since we just copied all the attributes, we also want to copy any conflicting type attributes.
                                    for (int i = 0, iCount = itemData.mElementDifference.NumberOfChildDifferences;
                                        i < iCount;
                                        i++) {
                                        // ClearPropertyObjects recurses through every child
                                        // difference, not only direct children.
                                        ClearPropertyObjects(sourceFile,
                                            itemData.mElementDifference.GetChildDifference(i));
                                    }

                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kElementTypeAttributes:
                                    // Mirror of the attributes case for type attributes, with the
                                    // same clearing of child difference references.
                                    MiscUtil.CopyTypeAttributes(destPropertyObject, srcPropertyObject);

                                    // Since we just copied all the type attributes, we also want to copy any conflicting attributes in attributes.
                                    for (int i = 0, iCount = itemData.mElementDifference.NumberOfChildDifferences;
                                        i < iCount;
                                        i++) {
                                        ClearPropertyObjects(sourceFile,
                                            itemData.mElementDifference.GetChildDifference(i));
                                    }

                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kElementArrayElementType: {
                                    // The source element prototype is cloned with this fixed flag
                                    // value and assigned, replacing the destination array's
                                    // element prototype.
                                    const int flags = 0x28000000;
                                    destPropertyObject.ArrayElementPrototype = srcPropertyObject.ArrayElementPrototype.Clone("", flags);
                                    bChanged = true;
                                    break;
                                }
                                case DifferPropertyElements.DifferPEComment:
                                    destPropertyObject.Comment = srcPropertyObject.Comment;
                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kElementFlags: {
                                    // The full flag word is read from the source and written to
                                    // the destination in one call, so every flag bit is replaced,
                                    // not merged.
                                    int flags = srcPropertyObject.GetFlags("", 0);
                                    destPropertyObject.SetFlags("", 0, flags);
                                    bChanged = true;
                                    break;
                                }
                                case DifferPropertyElements.kName:
                                    // Make sure naming conflict doesn't exist...
                                    if (itemData.PropertyNameNotInUse(destPropertyObject.Parent,
                                        srcPropertyObject.Name)) {
                                        destPropertyObject.Name = srcPropertyObject.Name;
                                        bChanged = true;
                                    }

                                    break;
                                case DifferPropertyElements.kElementNumericFormat:
                                    destPropertyObject.NumericFormat = srcPropertyObject.NumericFormat;
                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kElementArrayDimensions:
                                    // ApplyArrayBounds takes the source as the first argument and
                                    // the destination as the second.
                                    itemData.ApplyArrayBounds(srcPropertyObject, destPropertyObject);
                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kType:
                                    // Only the representation of the type is copied; the value
                                    // itself is left to the later rediff.
                                    destPropertyObject.GetPropertyObject("", 0).Type.Representation = srcPropertyObject.GetPropertyObject("", 0).Type.Representation;
                                    bChanged = true;
                                    break;
                                case DifferPropertyElements.kElementArrayElementValue: {
                                    // Need to first check to see if this is a deleted array element difference...
                                    if (itemData.ArrayElementIndex < srcPropertyObject.GetNumElements()) {
                                        object value = srcPropertyObject.GetValVariantByOffset(itemData.ArrayElementIndex, 0);
                                        int offsetFlags = 0;
                                        int offset = itemData.ArrayElementIndex;
                                        if (itemData.ArrayElementIndex >= destPropertyObject.GetNumElements()) {
                                            offset = destPropertyObject.GetNumElements();
                                            offsetFlags = 1;
                                        }
                                        destPropertyObject.SetValVariantByOffset(offset, offsetFlags, value);
                                        bChanged = true;
                                    }
                                    // If deleted, we could really only do this valid for the last index...we can't afford
                                    // to create any holes in the array.
                                    else {
                                        // The source lacks this element, so the destination
                                        // element at the same index is deleted after subtracting
                                        // the deletions already made in this array during this
                                        // pass. When the shifted index is at or past the
                                        // destination's end, nothing is deleted and the row is not
                                        // counted.
                                        int iMergedFileArrayOffset;
                                        if (!destArrayOffsetsMap.TryGetValue(destPropertyObject, out iMergedFileArrayOffset)) {
                                            iMergedFileArrayOffset = 0;
                                        }

                                        if (itemData.ArrayElementIndex - iMergedFileArrayOffset <
                                            destPropertyObject.GetNumElements()) {
                                            destPropertyObject.DeleteElements(
                                                itemData.ArrayElementIndex - iMergedFileArrayOffset, 1, 0);
                                            iMergedFileArrayOffset++;
                                            destArrayOffsetsMap[destPropertyObject] = iMergedFileArrayOffset;
                                            bChanged = true;
                                        }
                                    }

                                    // For array-element rows itemData is replaced by its parent,
                                    // so the common-parent calculation below starts from the
                                    // array's own row rather than from the element.
                                    itemData = itemData.GetParentData() as ElementDifferenceData;
                                    break;
                                }

                                case DifferPropertyElements.kElementValue: {
                                    // A null source value is skipped, so this row does not count
                                    // as a change.
                                    object value = srcPropertyObject.GetValVariant("", 0);
                                    if (value != null) {
                                        destPropertyObject.SetValVariant("", 0, value);
                                        bChanged = true;
                                    }

                                    break;
                                }
                            }
                        }
                        catch (Exception exc) {
                            // The error names the other file as the source (%1) and the Tag file
                            // as the destination (%2); processing continues with the next selected
                            // row.
                            System.Windows.Forms.MessageBox.Show(
                                DifferencesControl.Translator.Translate("FAILED_TO_COPY_VALUE")
                                    .Replace("%1", DifferencesControl.FileDifferControl.GetFileName(otherSourceFile))
                                    .Replace("%2", DifferencesControl.FileDifferControl.GetFileName(sourceFile)) + exc.Message,
                                DifferencesControl.FileDifferControl.App.MessageBoxCaption,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }

                        // Widens the common parent: a shallower parent of this row replaces it. A
                        // parent at the same level but a different node moves it to that node's
                        // parent. Example: rows under two sibling rows at level 3 give a common
                        // parent at level 2. A deeper parent leaves it unchanged.
                        ItemDifferData thisCommonParentData = itemData.GetParentData() as ItemDifferData;
                        // Need to go up a level since we updated the parent.
                        if (commonParentData.GetLevel() > thisCommonParentData.GetLevel()) {
                            commonParentData = thisCommonParentData;
                        }
                        // Make the other data the parent so we will update this itemdata also.
                        else if (commonParentData.GetLevel() == thisCommonParentData.GetLevel() &&
                                 commonParentData != thisCommonParentData && thisCommonParentData.GetParentData() !=
                                 null) {
                            commonParentData = thisCommonParentData.GetParentData() as ItemDifferData;
                        }
                    }
                }

                // A single Rediff with option 0 at the common parent, and one modification mark on
                // the destination file, happen only if at least one row actually changed.
                if (bChanged) {
                    commonParentData.Rediff(0);
                    DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Copies a value or object from the other file into the merged file.
            /// </summary>
            protected void AcceptChangeFromBaseOrUpdatedFile(object sender, EventArgs e) {
                // Short-circuit order matters: the private overload runs only with editing
                // privileges, and the merged file is marked and views refreshed only when it
                // reports success.
                DifferSourceFiles sourceFile = (DifferSourceFiles)(sender as System.Windows.Forms.MenuItem).Tag;
                if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null) && AcceptChangeFromBaseOrUpdatedFile(sourceFile)) {
                    DifferencesControl.FileDifferControl.MarkAsModified(DifferSourceFiles.DifferSourceFileMerge);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Copies one aspect of this row's property from sourceFile into the merged file and
            /// records sourceFile as the file applied to the merged file. It returns whether the
            /// conflict update and rediff ran. It returns false, and restores the previously
            /// recorded source, when the name is taken, the source value is null, a non-last array
            /// element would have to be deleted, or the copy throws.
            /// </summary>
            private bool AcceptChangeFromBaseOrUpdatedFile(DifferSourceFiles sourceFile) {
                bool allowRediff = true;
                ElementDifference arrayElementDiff = null;
                DifferSourceFiles oldMergedFileSourceValue =
                    mElementDifference.SourceFileForPropertyAppliedToMergedFile;

                PropertyObject destPropertyObject = GetPropertyObject(DifferSourceFiles.DifferSourceFileMerge);
                PropertyObject srcPropertyObject = GetPropertyObject(sourceFile);
                // Recorded before the copy; the else branch at the end puts
                // oldMergedFileSourceValue back when this step fails.
                mElementDifference.SourceFileForPropertyAppliedToMergedFile = sourceFile;
                try {
                    switch (mElementDifference.PropertyElement) {
                        case DifferPropertyElements.kElementPropertyAttributes:
                            MiscUtil.CopyAttributes(destPropertyObject, srcPropertyObject);
                            // Attribute, type-attribute and element-type changes refresh the
                            // merged property here with
                            // RefreshPropertyInMergedFileAndApplyAllChanges, and are therefore
                            // excluded from the Rediff(1) further down.
                            mElementDifference.RefreshPropertyInMergedFileAndApplyAllChanges(0);
                            break;
                        case DifferPropertyElements.kElementArrayElementType: {
                            const int flags = 0x28000000;
                            destPropertyObject.ArrayElementPrototype = srcPropertyObject.ArrayElementPrototype.Clone("", flags);
                            mElementDifference.RefreshPropertyInMergedFileAndApplyAllChanges(0);
                            break;
                        }
                        case DifferPropertyElements.kElementTypeAttributes:
                            MiscUtil.CopyTypeAttributes(destPropertyObject, srcPropertyObject);
                            mElementDifference.RefreshPropertyInMergedFileAndApplyAllChanges(0);
                            break;
                        case DifferPropertyElements.DifferPEComment:
                            destPropertyObject.Comment = srcPropertyObject.Comment;
                            break;
                        case DifferPropertyElements.kElementFlags: {
                            int flags = srcPropertyObject.GetFlags("", 0);
                            destPropertyObject.SetFlags("", 0, flags);
                            break;
                        }
                        case DifferPropertyElements.kName:
                            // Make sure naming conflict doesn't exist...
                            if (PropertyNameNotInUse(destPropertyObject.Parent, srcPropertyObject.Name)) {
                                destPropertyObject.Name = srcPropertyObject.Name;
                            }
                            else {
                                allowRediff = false;
                            }

                            break;
                        case DifferPropertyElements.kElementNumericFormat:
                            destPropertyObject.NumericFormat = srcPropertyObject.NumericFormat;
                            break;
                        case DifferPropertyElements.kElementArrayDimensions:
                            // Since this might cause array indexes to be deleted and thereby invalidate to contents of 
                            // them container pointers for the arrays, we cache the differences to non-existent array values.
                            // to restore the PEArrayElement ElementDifferences for this array after it is redone (at that time 
                            // the ElementDifferences are recreated).
                            arrayElementDiff = GetElement(DifferPropertyElements.kElementValue);

                            // The value difference found before the bounds change is marked
                            // resolved afterwards, and it is rediffed again below.
                            ApplyArrayBounds(srcPropertyObject, destPropertyObject);

                            if (arrayElementDiff != null) {
                                arrayElementDiff.MarkConflictAsResolved(0);
                            }

                            break;
                        case DifferPropertyElements.kType:
                            // The value difference is remembered so that it is rediffed after the
                            // representation change as well.
                            arrayElementDiff = GetElement(DifferPropertyElements.kElementValue);
                            destPropertyObject.GetPropertyObject("", 0).Type.Representation = srcPropertyObject.GetPropertyObject("", 0).Type.Representation;
                            break;
                        case DifferPropertyElements.kElementArrayElementValue: {
                            // Need to first check to see if this is a deleted array element difference...
                            if (ArrayElementIndex < srcPropertyObject.GetNumElements()) {
                                object value = srcPropertyObject.GetValVariantByOffset(ArrayElementIndex, 0);
                                int offset = 0;
                                if (destPropertyObject.GetNumElements() == ArrayElementIndex) {
                                    offset = 1;
                                }
                                destPropertyObject.SetValVariantByOffset(ArrayElementIndex, offset, value);
                            }

                            // If deleted, we could really only do this valid for the last index...we can't afford
                            // to create any holes in the array.
                            else {
                                // Only the merged array's last element may be deleted: with 5
                                // elements only index 4 can go, and any other index shows
                                // CANNOT_DELETE_ARRAY_ELEMENT and fails. An index already at or
                                // past the end deletes nothing but still counts as success.
                                int count = destPropertyObject.GetNumElements();
                                if (ArrayElementIndex < count) {
                                    if (ArrayElementIndex != count - 1) {
                                        System.Windows.Forms.MessageBox.Show(
                                            DifferencesControl.Translator.Translate("CANNOT_DELETE_ARRAY_ELEMENT"),
                                            DifferencesControl.FileDifferControl.App.MessageBoxCaption,
                                            System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Error);
                                        allowRediff = false;
                                    }
                                    else {
                                        destPropertyObject.DeleteElements(ArrayElementIndex, 1, 0);
                                    }
                                }
                            }
                            break;
                        }

                        case DifferPropertyElements.kElementValue: {
                            object value = srcPropertyObject.GetValVariant("", 0);
                            if (value != null) {
                                destPropertyObject.SetValVariant("", 0, value);
                            }
                            else {
                                // A null source value is treated as a failure, so the recorded
                                // source file is rolled back.
                                allowRediff = false;
                            }

                            break;
                        }
                    }
                }
                catch (Exception exc) {
                    System.Windows.Forms.MessageBox.Show(DifferencesControl.Translator.Translate("FAILED_TO_COPY_VALUE")
                                                             .Replace("%1", DifferencesControl.FileDifferControl.GetFileName(sourceFile))
                                                             .Replace("%2",
                                                                 DifferencesControl.FileDifferControl.GetFileName(DifferSourceFiles
                                                                     .DifferSourceFileMerge)) + exc.Message,
                        DifferencesControl.FileDifferControl.App.MessageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    // Any exception from the copy rolls back the recorded source file through the
                    // else branch below.
                    allowRediff = false;
                }

                // Do this after the action taken above since the GetPropertyName used by UpdateDifferenceInfoForMergedFile needs the
                // array element to be deleted or also other cases like the PropDataFlags ones that can require another update to subsequent 
                // rows.  If we call this method first without modifying the merged file properties, the differences underlying ElementDifferences
                // objects may not detect differences that were there before.
                if (allowRediff) {
                    UpdateDifferenceInfoForMergedFile();

                    // Rediff(1) runs for every element kind except the three that were already
                    // refreshed inside the switch.
                    if (mElementDifference.PropertyElement != DifferPropertyElements.kElementPropertyAttributes &&
                        mElementDifference.PropertyElement !=
                        DifferPropertyElements.kElementTypeAttributes &&
                        mElementDifference.PropertyElement !=
                        DifferPropertyElements.kElementArrayElementType) {
                        Rediff(1);

                        if (arrayElementDiff != null) {
                            // arrayElementDiff is set only in the dimensions and representation
                            // cases, so the related value difference is rediffed with the same
                            // option.
                            arrayElementDiff.Rediff(1);
                        }
                        // When we change the dimensions of an array for a primitive or enumeration type, apply the change to all the array elements in the merged file.
                        else if (mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayDimensions) {
                            // After a dimension change, when no value difference was found and the
                            // element type is named or numeric, the parent property row re-applies
                            // the recorded source file to every element of the array in the merged
                            // file.
                            PropertyObjectType type = srcPropertyObject.Type.ElementType;
                            if (type.TypeName.Length > 0 ||
                                type.ValueType == PropertyValueTypes.PropValType_Number) {
                                PropertyDifferenceData dimItemData =
                                    GetParentData() as PropertyDifferenceData;
                                dimItemData.ApplyChangeToAllArrayElementsInMergedFile(
                                    mElementDifference.SourceFileForPropertyAppliedToMergedFile);
                            }
                        }
                    }
                }
                else {
                    // Put this back to the old value if something failed...
                    mElementDifference.SourceFileForPropertyAppliedToMergedFile = oldMergedFileSourceValue;
                }

                return allowRediff;
            }

            /// <summary>
            /// Runs the private AcceptChangeFromBaseOrUpdatedFile on each selected row with the
            /// same source file. The merged file is marked modified and views refreshed once if at
            /// least one row succeeded.
            /// </summary>
            protected void
                AcceptMultipleChangesFromBaseAndOrUpdatedFile(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    return;
                }

                using (new AutoWaitCursor()) {
                    bool bChanged = false;
                    foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows.Clone()) {
                        // Need to clone the list of SelectedRows since we potentially modify it as part of our call here.
                        ElementDifferenceData itemData =
                            DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as ElementDifferenceData;

                        if (itemData.AcceptChangeFromBaseOrUpdatedFile(sourceFile)) {
                            bChanged = true;
                        }
                    }

                    if (bChanged) {
                        DifferencesControl.FileDifferControl.MarkAsModified(DifferSourceFiles.DifferSourceFileMerge);
                        DifferencesControl.FileDifferControl.RefreshViews(true);
                    }
                }
            }

            /// <summary>
            /// Writes this row's element from sourceFile into the other of the first/second files.
            /// Name changes, dimension changes and writes past the end of the other array rediff
            /// the parent row. Other kinds rediff only this row, plus the value element after a
            /// representation change. Nothing is marked modified when the name is taken or the copy
            /// throws.
            /// </summary>
            private void CopyValueToOtherFile(DifferSourceFiles sourceFile) {
                DifferSourceFiles otherSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst
                    ? DifferSourceFiles.DifferSourceFileSecond
                    : DifferSourceFiles.DifferSourceFileFirst;
                PropertyObject propertyObject = GetPropertyObject(sourceFile);
                PropertyObject otherPropertyObject = GetPropertyObject(otherSourceFile);

                // Set for edits after which the parent row, rather than this row, is rediffed.
                bool doCreateConfigObjectContainer = false;
                bool allowRediff = true;

                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    return;
                }
                try {
                    switch (mElementDifference.PropertyElement) {
                        case DifferPropertyElements.DifferPEComment:
                            otherPropertyObject.Comment = propertyObject.Comment;
                            break;
                        case DifferPropertyElements.kElementFlags: {
                            int flags = propertyObject.GetFlags("", 0);
                            otherPropertyObject.SetFlags("", 0, flags);
                            break;
                        }
                        case DifferPropertyElements.kName:
                            // Make sure naming conflict doesn't exist...
                            if (PropertyNameNotInUse(otherPropertyObject.Parent, propertyObject.Name)) {
                                otherPropertyObject.Name = propertyObject.Name;
                                doCreateConfigObjectContainer = true;
                            }
                            else {
                                allowRediff = false;
                            }

                            break;
                        case DifferPropertyElements.kElementNumericFormat:
                            otherPropertyObject.NumericFormat = propertyObject.NumericFormat;
                            break;
                        case DifferPropertyElements.kElementArrayDimensions:
                            ApplyArrayBounds(propertyObject, otherPropertyObject);
                            doCreateConfigObjectContainer = true;
                            break;
                        case DifferPropertyElements.kType:
                            otherPropertyObject.GetPropertyObject("", 0).Type.Representation = propertyObject.GetPropertyObject("", 0).Type.Representation;
                            break;
                        case DifferPropertyElements.kElementArrayElementValue: {
                            // If the index is at or past the other file's end, the value goes to
                            // position GetNumElements() with offset flag 1, e.g. index 6 into a
                            // 3-element array is written at position 3, and the parent is
                            // rediffed.
                            object value = propertyObject.GetValVariantByOffset(ArrayElementIndex, 0);
                            int offsetFlags = 0;
                            int offset = ArrayElementIndex;
                            if (offset >= otherPropertyObject.GetNumElements()) {
                                offset = otherPropertyObject.GetNumElements();
                                offsetFlags = 1;
                                doCreateConfigObjectContainer = true;
                            }
                            otherPropertyObject.SetValVariantByOffset(offset, offsetFlags, value);
                            break;
                        }

                        case DifferPropertyElements.kElementValue: {
                            object value = propertyObject.GetValVariant("", 0);
                            otherPropertyObject.SetValVariant("", 0, value);
                            break;
                        }
                    }
                }
                catch (Exception exc) {
                    System.Windows.Forms.MessageBox.Show(
                        DifferencesControl.Translator.Translate("FAILED_TO_COPY_VALUE")
                            .Replace("%1", DifferencesControl.FileDifferControl.GetFileName(sourceFile))
                            .Replace("%2", DifferencesControl.FileDifferControl.GetFileName(otherSourceFile)) + exc.Message,
                        DifferencesControl.FileDifferControl.App.MessageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    allowRediff = false;
                }

                if (allowRediff) {
                    if (!doCreateConfigObjectContainer) {
                        Rediff(0);
                        // After a representation change the value element of the enclosing
                        // property is rediffed too, because GetElement finds it on the nearest
                        // property row.
                        if (mElementDifference.PropertyElement ==
                            DifferPropertyElements.kType) {
                            ElementDifference itemData =
                                GetElement(DifferPropertyElements.kElementValue);
                            if (itemData != null) {
                                itemData.Rediff(0);
                            }
                        }
                    }
                    else {
                        RediffParent(0);
                    }

                    DifferencesControl.FileDifferControl.MarkAsModified(otherSourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// The Tag names the file to copy from.
            /// </summary>
            protected void CopyValueToOtherFile(object sender, EventArgs e) {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                CopyValueToOtherFile((DifferSourceFiles) (menuItem.Tag));
            }

            /// <summary>
            /// Here the Tag names the destination column: the opposite file is passed as the
            /// source, so the value flows into the clicked column.
            /// </summary>
            protected void AcceptValueFromOtherFile(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag == DifferSourceFiles.DifferSourceFileFirst
                    ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
                CopyValueToOtherFile(sourceFile);
            }

            /// <summary>
            /// Copies only one of four things from sourceFile to destSourceFile: the value, the
            /// element prototype, property attributes, or, for any other element kind, type
            /// attributes. Only the value copy catches exceptions and shows a message; the other
            /// copies let exceptions reach the caller. With refreshDifferences false, rediffing and
            /// marking the file modified are left to the caller.
            /// </summary>
            protected void AcceptChangeFromOtherFile(DifferSourceFiles sourceFile,
                DifferSourceFiles destSourceFile, bool refreshDifferences) {
                PropertyObject propertyObject = GetPropertyObject(sourceFile);
                PropertyObject destPropertyObject = GetPropertyObject(destSourceFile);

                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    return;
                }
                if (mElementDifference.PropertyElement == DifferPropertyElements.kElementValue) {
                    try {
                        object value = propertyObject.GetValVariant("", 0);
                        destPropertyObject.SetValVariant("", 0, value);
                    }
                    catch (Exception exc) {
                        System.Windows.Forms.MessageBox.Show(
                            DifferencesControl.Translator.Translate("FAILED_TO_COPY_VALUE")
                                .Replace("%1", DifferencesControl.FileDifferControl.GetFileName(sourceFile))
                                .Replace("%2", DifferencesControl.FileDifferControl.GetFileName(destSourceFile)) + exc.Message,
                            DifferencesControl.FileDifferControl.App.MessageBoxCaption,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else if (mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementType) {
                    const int flags = 0x28000000;
                    destPropertyObject.ArrayElementPrototype = propertyObject.ArrayElementPrototype.Clone("", flags);
                }
                else if (mElementDifference.PropertyElement == DifferPropertyElements.kElementPropertyAttributes) {
                    MiscUtil.CopyAttributes(destPropertyObject, propertyObject);
                }
                else {
                    MiscUtil.CopyTypeAttributes(destPropertyObject, propertyObject);
                }

                if (refreshDifferences) {
                    Rediff(0);
                    // When this row has element children, the array-dimensions element of the
                    // enclosing property is rediffed too; GetElement returns null when there is
                    // none.
                    if (mElementDifference.NumberOfElementDifferences > 0) {
                        ElementDifference arrayItemValue = GetElement(DifferPropertyElements.kElementArrayDimensions);
                        if (arrayItemValue != null) {
                            arrayItemValue.Rediff(0);
                        }
                    }

                    DifferencesControl.FileDifferControl.MarkAsModified(destSourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// The Tag is the destination here; the change is taken from the other file.
            /// </summary>
            protected void AcceptChangeFromOtherFile(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                DifferSourceFiles otherSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst
                    ? DifferSourceFiles.DifferSourceFileSecond
                    : DifferSourceFiles.DifferSourceFileFirst;
                AcceptChangeFromOtherFile(otherSourceFile, sourceFile, true);
            }

            /// <summary>
            /// The Tag is the source here; the change is pushed into the other file.
            /// </summary>
            protected void ApplyChangeToOtherFile(object sender, EventArgs e) {
                DifferSourceFiles sourceFile = (DifferSourceFiles) (sender as System.Windows.Forms.MenuItem).Tag;
                DifferSourceFiles otherSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst
                    ? DifferSourceFiles.DifferSourceFileSecond
                    : DifferSourceFiles.DifferSourceFileFirst;
                AcceptChangeFromOtherFile(sourceFile, otherSourceFile, true);
            }

            /// <summary>
            /// Any element kind other than property attributes is treated as type attributes.
            /// </summary>
            protected void CopyAttributesToOtherFile(object sender, EventArgs e) {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                DifferSourceFiles sourceFile = (DifferSourceFiles) menuItem.Tag;

                DifferSourceFiles otherSourceFile = (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                    ? DifferSourceFiles.DifferSourceFileSecond
                    : DifferSourceFiles.DifferSourceFileFirst;

                PropertyObject propertyObject = GetPropertyObject(sourceFile);
                PropertyObject otherPropertyObject = GetPropertyObject(otherSourceFile);

                if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    if (mElementDifference.PropertyElement == DifferPropertyElements.kElementPropertyAttributes) {
                        MiscUtil.CopyAttributes(otherPropertyObject, propertyObject);
                    }
                    else {
                        MiscUtil.CopyTypeAttributes(otherPropertyObject, propertyObject);
                    }

                    Rediff(0);

                    DifferencesControl.FileDifferControl.MarkAsModified(otherSourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Empties the attributes, or the type attributes for any other element kind, of the
            /// Tag file's property, then rediffs this row and marks that file modified.
            /// </summary>
            protected void ClearAttributes(object sender, EventArgs e) {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                DifferSourceFiles sourceFile = (DifferSourceFiles) menuItem.Tag;

                PropertyObject propertyObject = GetPropertyObject(sourceFile);

                if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                    if (mElementDifference.PropertyElement == DifferPropertyElements.kElementPropertyAttributes) {
                        MiscUtil.ClearAttributes(propertyObject);
                    }
                    else {
                        MiscUtil.ClearTypeAttributes(propertyObject);
                    }

                    Rediff(0);

                    DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Writes this row's element from the Tag file at the end of the other file's array
            /// (position = its current length, offset flag 1), whatever this row's own index is.
            /// The array row and the dimensions element are rediffed and the file marked modified
            /// even when the copy reported an error.
            /// </summary>
            protected void CopyArrayElementFromOtherFile(object sender, EventArgs e) {
                if (mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementValue) {
                    System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                    DifferSourceFiles sourceFile = (DifferSourceFiles) (menuItem.Tag);

                    DifferSourceFiles otherSourceFile = (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
                        ? DifferSourceFiles.DifferSourceFileSecond
                        : DifferSourceFiles.DifferSourceFileFirst;

                    PropertyObject propertyObject = GetPropertyObject(sourceFile);
                    PropertyObject otherPropertyObject = GetPropertyObject(otherSourceFile);

                    if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                        return;
                    }
                    try {
                        otherPropertyObject.SetValVariantByOffset(otherPropertyObject.GetNumElements(), 1,
                            propertyObject.GetValVariantByOffset(ArrayElementIndex, 0));
                    }
                    catch (Exception exc) {
                        System.Windows.Forms.MessageBox.Show(
                            DifferencesControl.Translator.Translate("FAILED_TO_COPY_VALUE")
                                .Replace("%1", DifferencesControl.FileDifferControl.GetFileName(sourceFile))
                                .Replace("%2", DifferencesControl.FileDifferControl.GetFileName(otherSourceFile)) + exc.Message,
                            DifferencesControl.FileDifferControl.App.MessageBoxCaption,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }

                    // Array-element rows sit under the array's own row, so the parent is rediffed
                    // because the array length changed.
                    ElementDifferenceData itemData = GetParentData() as ElementDifferenceData;
                    itemData.Rediff(0);

                    ElementDifference arrayItemValue = itemData.GetElement(DifferPropertyElements.kElementArrayDimensions);
                    if (arrayItemValue != null) {
                        arrayItemValue.Rediff(0);
                    }

                    DifferencesControl.FileDifferControl.MarkAsModified(otherSourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Deletes this row's element from the Tag file's array, then rediffs the array row and
            /// its dimensions element.
            /// </summary>
            protected void DeleteArrayElement(object sender, EventArgs e) {
                if (mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementValue) {
                    System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                    DifferSourceFiles sourceFile = (DifferSourceFiles) (menuItem.Tag);
                    PropertyObject propertyObject = GetPropertyObject(sourceFile);

                    if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null)) {
                        return;
                    }
                    propertyObject.DeleteElements(ArrayElementIndex, 1, 0);

                    ElementDifferenceData itemData = GetParentData() as ElementDifferenceData;
                    itemData.Rediff(0);

                    ElementDifference arrayItemValue = itemData.GetElement(DifferPropertyElements.kElementArrayDimensions);
                    if (arrayItemValue != null) {
                        arrayItemValue.Rediff(0);
                    }

                    DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }
            }

            /// <summary>
            /// Maps the three 64-bit representations to translated descriptions looked up with the
            /// "OBJECT TYPES" argument; any other representation gives an empty string.
            /// </summary>
            private string
                GetPropertyRepresentationAsString(PropertyRepresentations representation) {
                switch (representation) {
                    case PropertyRepresentations.PropRep_Float64:
                        return DifferencesControl.Translator.Translate("DESC_FOR_PROP_REPRESENTATION_FLOAT64",
                            "OBJECT TYPES");
                    case PropertyRepresentations.PropRep_Int64:
                        return DifferencesControl.Translator.Translate("DESC_FOR_PROP_REPRESENTATION_INT64",
                            "OBJECT TYPES");
                    case PropertyRepresentations.PropRep_UInt64:
                        return DifferencesControl.Translator.Translate("DESC_FOR_PROP_REPRESENTATION_UINT64",
                            "OBJECT TYPES");
                }

                return "";
            }
        }
    }
}
