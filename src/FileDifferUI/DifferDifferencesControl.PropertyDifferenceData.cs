using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.PropertyLoaderUI;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    public partial class DifferDifferencesControl : System.Windows.Forms.UserControl
    {
        public partial class ItemDifferData : DragonNet.Data
        {
            /// <summary>
            /// Gets the images.
            /// </summary>
            /// <param name="args">The args.</param>
            public override void GetImages(TIWImageArgs args)
            {
                // Check if we want to display an image for this item.
                if (IsItemColumn(args.ColumnID))
                {
                    args.ImageList = TSImages.ImageList;
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey(IconName));
                }
            }

            /// <summary>
            /// Gets the matching child data.
            /// </summary>
            /// <param name="identifier">The identifier.</param>
            /// <returns>ItemDifferData.</returns>
            public DifferDifferencesControl.ItemDifferData GetMatchingChildData(string identifier)
            {
                if (!string.IsNullOrEmpty(identifier))
                {
                    for (int childNum = 0; childNum < GetNumChildren(); childNum++)
                    {
                        DifferDifferencesControl.ItemDifferData childData = GetChild(childNum) as DifferDifferencesControl.ItemDifferData;
                        if (childData.ItemName == identifier)
                        {
                            return childData;
                        }
                    }
                }
                return null;
            }

            protected class ExpandAllItemsStateInfo : IDataForExpandAll
            {
                public ItemDifferData mStartingData;
                public Difference mDifference;
                public ElementDifference mElementDifference;

                public ExpandAllItemsStateInfo(DifferDifferencesControl.ItemDifferData startingData, Difference difference)
                {
                    mStartingData = startingData;
                    mDifference = difference;
                }

                public ExpandAllItemsStateInfo(DifferDifferencesControl.ItemDifferData startingData, ElementDifference elementDifference)
                {
                    mStartingData = startingData;
                    mElementDifference = elementDifference;
                }

                public bool CanExpand { get { return true; } }

                public bool CanExpandAll { get { return true; } }

                public virtual RecursionChecker CheckRecursion(List<object> recursionCheckingList)
                {
                    return new RecursionChecker();
                }

                public int NumChildren
                {
                    get
                    {
                        // Exactly one of the two differences is set by the constructors, so a null
                        // property difference means the element difference is used.
                        if (mDifference != null)
                            return mDifference.NumberOfElementDifferences + mDifference.NumberOfChildDifferences;
                        return mElementDifference.NumberOfElementDifferences + mElementDifference.NumberOfChildDifferences;
                    }
                }

                public int NumDescendentsHint
                {
                    get
                    {
                        if (mDifference != null)
                            return mDifference.TotalNumberOfChildren;
                        return mElementDifference.TotalNumberOfChildren;
                    }
                }

                public IDataForExpandAll GetChild(int index)
                {
                    if (mDifference != null)
                    {
                        int numberOfElementDifferences = mDifference.NumberOfElementDifferences;
                        // Element differences are numbered before child differences, the same
                        // order as the tree uses, so indices match the visible children.
                        if (index < numberOfElementDifferences)
                            return new ItemDifferData.ExpandAllItemsStateInfo(mStartingData, mDifference.GetElementDifference(index));
                        int index1 = index - numberOfElementDifferences;
                        return new ItemDifferData.ExpandAllItemsStateInfo(mStartingData, mDifference.GetChildDifference(index1));
                    }
                    int numberOfChildElementDifferences = mElementDifference.NumberOfElementDifferences;
                    if (index < numberOfChildElementDifferences)
                        return new ItemDifferData.ExpandAllItemsStateInfo(mStartingData, mElementDifference.GetElementDifference(index));
                    return new ItemDifferData.ExpandAllItemsStateInfo(mStartingData, mElementDifference.GetChildDifference(index - numberOfChildElementDifferences));
                }
            }
        }

        private partial class PropertyDifferenceData : ItemDifferData
        {
            /// <summary>
            /// These flag values are tested against the property flags; a set bit blocks editing or
            /// renaming.
            /// </summary>
            private const int HiddenFlag = 0x1;
            private const int RenameDisabledFlag = 0x400000;
            private const int InsideTypeRenameDisabledFlag = 0x4000000;

            private Difference mDifference;
            private Dictionary<DifferSourceFiles, CachedBool> mIsReadOnlyCategory;
            private Dictionary<DifferSourceFiles, CachedBool> mIsReplaceable;
            private Dictionary<DifferSourceFiles, CachedBool> mIsEditable;
            private Dictionary<DifferSourceFiles, CachedBool> mIsRenameable;

            #region Constructor Methods
            public PropertyDifferenceData(Difference propertyDiff, DifferDifferencesControl differencesControl, int childIndex)
                : base(differencesControl, childIndex)
            {
                mDifference = propertyDiff;
                mIsReplaceable = new Dictionary<DifferSourceFiles, CachedBool>(DifferencesControl.FileDifferControl.NumberOfFilesDiffed);
                mIsEditable = new Dictionary<DifferSourceFiles, CachedBool>(DifferencesControl.FileDifferControl.NumberOfFilesDiffed);
                mIsRenameable = new Dictionary<DifferSourceFiles, CachedBool>(DifferencesControl.FileDifferControl.NumberOfFilesDiffed);
                mIsReadOnlyCategory = new Dictionary<DifferSourceFiles, CachedBool>(DifferencesControl.FileDifferControl.NumberOfFilesDiffed);
            }
            #endregion

            #region Exposed Properties, Methods and Events

            /// <summary>
            /// Gets the property difference.
            /// </summary>
            /// <value>The property difference.</value>
            public Difference PropertyDifference { get { return mDifference; } }

            /// <summary>
            /// Gets the item name.
            /// </summary>
            /// <value>The item name.</value>
            public override string ItemName
            {
                get
                {
                    if (!DifferencesControl.FileDifferControl.ShowRawPropertyNames)
                        return mDifference.DisplayName;
                    return mDifference.Name;
                }
            }

            /// <summary>
            /// Gets the name of the icon.
            /// </summary>
            /// <value>The name of the icon.</value>
            protected override string IconName { get { return mDifference.IconName; } }

            /// <summary>
            /// Gets a value indicating whether [children have individual differences].
            /// </summary>
            /// <value><c>true</c> if [children have individual differences]; otherwise, <c>false</c>.</value>
            public override bool ChildrenHaveIndividualDifferences { get { return mDifference.ChildrenHaveIndividualDifferences; } }

            /// <summary>
            /// Gets the image.
            /// </summary>
            /// <value>The image.</value>
            public override Image Image
            {
                get { return TSImages.ImageList.Images[mDifference.IconName]; }
            }

            /// <summary>
            /// Gets the first non null property object.
            /// </summary>
            /// <value>The first non null property object.</value>
            public PropertyObject FirstNonNullPropertyObject
            {
                get
                {
                    // The base file is preferred only in a three-way merge; after that the
                    // original file wins over the modified file, and null is returned when no file
                    // holds the property.
                    if (HasMergeFile && mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileBase) != null)
                        return mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileBase);
                    if (mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileFirst) != null)
                        return mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileFirst);
                    if (mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileSecond) != null)
                        return mDifference.GetPropertyObject(DifferSourceFiles.DifferSourceFileSecond);
                    return null;
                }
            }

            /// <summary>
            /// Returns true if the merged file property object has conflicts in any of its subProperties
            /// </summary>
            /// <value><c>true</c> if [has conflict in sub properties]; otherwise, <c>false</c>.</value>
            public override bool HasConflictInSubProperties
            {
                get { return HasMergeFile && mDifference.GetNumberOfConflicts(DifferSourceFiles.DifferSourceFileMerge) > 0; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance has name element.
            /// </summary>
            /// <value><c>true</c> if this instance has name element; otherwise, <c>false</c>.</value>
            private bool HasNameElement
            {
                get { return mDifference.GetElementDifferenceByPart(DifferPropertyElements.kName) != null; }
            }

            /// <summary>
            /// Gets a value indicating whether [all properties have same type].
            /// </summary>
            /// <value><c>true</c> if [all properties have same type]; otherwise, <c>false</c>.</value>
            private bool AllPropertiesHaveSameType
            {
                get
                {
                    ElementDifference typeElement = mDifference.GetElementDifferenceByPart(DifferPropertyElements.kType);
                    if (typeElement != null)
                    {
                        // A type element added on either side means the two files hold different
                        // types, so children are told their parent does not share a type.
                        if (typeElement.GetDifferenceType(DifferSourceFiles.DifferSourceFileFirst) == DifferenceTypes.msInsertDifference ||
                            typeElement.GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond) == DifferenceTypes.msInsertDifference)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Gets the data used to expand all items below this one.
            /// </summary>
            /// <value>The expand all data.</value>
            public override IDataForExpandAll DataForExpandAll
            {
                get { return new ItemDifferData.ExpandAllItemsStateInfo(this, mDifference); }
            }

            /// <summary>
            /// Gets the difference type.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns></returns>
            public override DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile)
            {
                return mDifference.GetDifferenceType(sourceFile);
            }

            /// <summary>
            /// Gets the property object.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns></returns>
            public override PropertyObject GetPropertyObject(DifferSourceFiles sourceFile)
            {
                return mDifference.GetPropertyObject(sourceFile);
            }

            /// <summary>
            /// Gets the property value.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <param name="property">The property.</param>
            /// <returns>System.String.</returns>
            private string GetPropertyValue(DifferSourceFiles sourceFile, PropertyObject property)
            {
                string displayValue = "";
                if (DifferencesControl.FileDifferControl.DifferSettingsFile.IncludeValuesInPropertyNames)
                {
                    // In the merged column a value element in conflict is shown as a translated
                    // conflict marker, because the merged value cannot be displayed.
                    if (sourceFile == DifferSourceFiles.DifferSourceFileMerge && HasConflictInSubProperties)
                    {
                        //Special case for value elements
                        ElementDifference valueDiff = mDifference.GetElementDifferenceByPart(DifferPropertyElements.kElementValue);
                        if (valueDiff != null &&
                            valueDiff.GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge) == DifferenceTypes.msConflictingDifference)
                        {
                            displayValue = displayValue = " {" + DifferencesControl.Translator.Translate("PROPERTY_VALUE_FOR_A_CONFLICT") + "}";
                            return displayValue;
                        }
                    }

                    PropertyObjectType propType = property.Type;
                    // Unknown and ActiveX values get no value suffix, and the suffix is only added
                    // when the settings ask for values in property names.
                    if (propType.ValueType != PropertyValueTypes.PropValType_Unknown && propType.ValueType != PropertyValueTypes.PropValType_Reference)
                    {
                        if (propType.ValueType == PropertyValueTypes.PropValType_String)
                        {
                            displayValue = property.GetFormattedValue("", 0, "", true, "");
                            // String values are quoted unless the type is an expression, so an
                            // expression reads as code and not as a literal.
                            if (propType.TypeName != "Expression")
                                displayValue = "\"" + displayValue + "\"";
                        }
                        else
                        {
                            string friendlyPropTypeName, displayName;
                            property.GetDisplayNames("", 0, out friendlyPropTypeName, out displayName);

                            //Format the property value using an invalid format code to get at least the subItemNames
                            displayValue = property.GetFormattedValue("", 4096, "", true, "");
                            if (!string.IsNullOrEmpty(displayName))
                                displayValue = displayName;
                        }
                        displayValue = " {" + displayValue + "}";
                    }
                }
                return displayValue;
            }

            /// <summary>
            /// Gets a value indicating whether [has a property that moved].
            /// </summary>
            /// <value><c>true</c> if [has a property that moved]; otherwise, <c>false</c>.</value>
            private bool HasAPropertyThatMoved { get { return mDifference.PropertyMoved; } }

            /// <summary>
            /// Gets the indices of matching moved properties.
            /// </summary>
            /// <value>The indices of matching moved properties.</value>
            private int[] IndicesOfMatchingMovedProperties { get { return mDifference.IndicesOfMatchingMovedProperties; } }

            /// <summary>
            /// Gets a value indicating whether [moved item is modified].
            /// </summary>
            /// <value><c>true</c> if [moved item is modified]; otherwise, <c>false</c>.</value>
            private bool MovedItemIsModified
            {
                get { return mDifference.MovedPropertyIsModified; }
            }

            /// <summary>
            /// Gets the type group property.
            /// </summary>
            /// <value>The type group property.</value>
            private PropertyDifferenceData TypeGroupProperty
            {
                get
                {
                    if (IsTypeGroupRoot || IsTypeGroup)
                        return this;
                    // Walks up through parent data until a type group or type group root is found;
                    // every ancestor below that point must be a property difference.
                    return (GetParentData() as PropertyDifferenceData).TypeGroupProperty;
                }
            }

            #region Handling Arrays in Merged File
            public void ApplyChangeToAllArrayElementsInMergedFile(DifferSourceFiles sourceFileForPropertyAppliedToMergedFile)
            {
                int numArrayElements = mDifference.NumberOfChildDifferences;
                for (int i = 0; i < numArrayElements; i++)
                {
                    Difference arrayElementDiff = mDifference.GetChildDifference(i);

                    arrayElementDiff.SourceFileForPropertyAppliedToMergedFile = sourceFileForPropertyAppliedToMergedFile;
                    arrayElementDiff.RefreshPropertyInMergedFileAndApplyAllChanges(0);
                }
            }

            #endregion

            /// <summary>
            /// Rediffs the specified options.
            /// </summary>
            /// <param name="options">The options.</param>
            public override void Rediff(int options)
            {
                mDifference.Rediff(options);
            }

            /// <summary>
            /// Rediffs the parent.
            /// </summary>
            /// <param name="options">The options.</param>
            public override void RediffParent(int options)
            {
                ItemDifferData parentData = GetParentData() as ItemDifferData;
                PropertyDifferenceData parentPropertyData = parentData as PropertyDifferenceData;
                // A parent that is a property difference holding the root difference is skipped,
                // and this item rediffs itself so the whole tree is not rediffed.
                if (parentData != null && (parentPropertyData == null || parentPropertyData.mDifference != DifferencesControl.RootDifference))
                    parentData.Rediff(options);
                else
                    Rediff(options);
            }

            /// <summary>
            /// Refreshes the property in merged file and apply all changes.
            /// </summary>
            public override void RefreshPropertyInMergedFileAndApplyAllChanges()
            {
                // Can't cancel, so ignore return value.
                mDifference.RefreshPropertyInMergedFileAndApplyAllChanges(0);
            }

            /// <summary>
            /// PRs the refresh property in merged file and apply all changes.
            /// </summary>
            public override void ParentRefreshPropertyInMergedFileAndApplyAllChanges()
            {
                ItemDifferData parentData = GetParentData() as ItemDifferData;
                PropertyDifferenceData parentPropertyData = parentData as PropertyDifferenceData;
                // Same rule as for rediffing: refresh stops short of the root difference and falls
                // back to this item.
                if (parentData != null && (parentPropertyData == null || parentPropertyData.mDifference != DifferencesControl.RootDifference))
                    parentData.RefreshPropertyInMergedFileAndApplyAllChanges();
                else
                    RefreshPropertyInMergedFileAndApplyAllChanges();
            }

            /// <summary>
            /// Gets a value indicating whether this <see cref="PropertyDifferenceData"/> is not editable.
            /// </summary>
            /// <value><c>true</c> if not editable; otherwise, <c>false</c>.</value>
            public bool ReadOnlyItem
            {
                get
                {
                    return IsReadOnlyCategoryWrapper(FirstNonNullPropertyObject);
                }
            }

            private bool IsReadOnlyCategoryWrapper(PropertyObject propertyObject)
            {
                // An import preview treats every property as read-only, before any category checks
                // run.
                if (DifferencesControl.FileDifferControl is ImportPreviewControl)
                {
                    // When previewing an import, treat all properties as readonly
                    return true;
                }

                return IsReadOnlyCategory(propertyObject);
            }

            /// <summary>
            /// Determines whether this instance is read only category.
            /// </summary>
            /// <returns><c>true</c> if this instance is read only category; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the current node is supposed to be read
            /// only based on the node being read only (based on its location) or its parent node being read only
            /// </remarks>
            private bool IsReadOnlyCategory(PropertyObject propertyObject)
            {
                ItemDifferData parentData = GetParentData() as ItemDifferData;
                // Only the fixed step groups and the local and parameter containers directly under
                // a sequence are read-only; other sequence children fall through to false.
                if (propertyObject.Parent is Sequence)
                {
                    // Properties immediately under a Sequence are read-only.                    
                    string name = propertyObject.Name;
                    if (name == "Setup" ||
                        name == "Main" ||
                        name == "Cleanup" ||
                        name == "Locals" ||
                        name == "Parameters")
                    {
                        return true;
                    }
                }
                else if ((propertyObject.Parent is SequenceFile) ||
                         IsGroupRoot ||
                         parentData.IsGroupRoot)
                {
                    // Properties underneath a SequenceFile are read-only and are handled elsewhere
                    // Group roots also handled.
                    string name = propertyObject.Name;
                    if (name == "Seq" ||
                        name == "FileGlobalDefaults" ||
                        name == DifferencesControl.TypesSectionName ||
                        name == DifferencesControl.CustomTypeSectionName ||
                        name == DifferencesControl.StandardTypeSectionName ||
                        name == DifferencesControl.StepTypeSectionName ||
                        name == FILE_DATA_PROP)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Determines whether the specified source file is read only item.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns><c>true</c> if the specified source file is read only item; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the current node is supposed to be read
            /// only based on the node being read only (based on its location) or its parent node being read only
            /// </remarks>
            public override bool IsReadOnlyItem(DifferSourceFiles sourceFile)
            {
                CachedBool isReadOnly;
                // The cache is filled on first request for each source file and is never cleared
                // within this object.
                if (!mIsReadOnlyCategory.TryGetValue(sourceFile, out isReadOnly))
                {
                    // The whole control being read-only overrides every per-file check, and the
                    // result is cached per source file, so later changes are not seen until a new
                    // data object is created.
                    bool value = DifferencesControl.IsReadOnly;
                    if (!value)
                    {
                        // To determine whether this is a read only category, we need to look at the
                        // higher level categories for this source file.  If the higher level category
                        // for this source file is not present, we just do always assume this lower level
                        // property category is read only.  This is because there may be lower level type
                        // information that's only present in that source file, so we still want the
                        // differences to show up.
                        PropertyObject prop = mDifference.GetPropertyObject(sourceFile);
                        // A property with no parent in this file is treated as read-only unless
                        // the parent difference does have a property in this file, so lower level
                        // type data present only in one file still shows its differences.
                        if (prop != null && prop.Parent != null)
                        {
                            value = IsReadOnlyCategoryWrapper(prop);
                        }
                        else
                        {
                            if (mDifference.Parent.GetPropertyObject(sourceFile) == null)
                            {
                                // If the parent does not show this sourceFile, there is no need to call.
                                value = true;
                            }
                        }
                    }

                    mIsReadOnlyCategory[sourceFile] = new CachedBool(value);
                }

                return mIsReadOnlyCategory[sourceFile].Value;
            }

            /// <summary>
            /// Determines whether the specified source file is replaceable.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns><c>true</c> if the specified source file is replaceable; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the current node is replaceable.
            /// </remarks>
            public override bool IsReplaceable(DifferSourceFiles sourceFile)
            {
                CachedBool isReplaceable;
                if (!mIsReplaceable.TryGetValue(sourceFile, out isReplaceable))
                {
                    PropertyObject prop = mDifference.GetPropertyObject(sourceFile);
                    // Replaceable is taken to mean deletable, checked without the last option
                    // turned on; the answer is cached per source file.
                    mIsReplaceable[sourceFile] = new CachedBool(IsDeletable(sourceFile, prop, false));
                }

                return mIsReplaceable[sourceFile].Value;
            }

            /// <summary>
            /// Determines whether the specified source file is editable.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns><c>true</c> if the specified source file is editable; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the items for a given file can be edited.
            /// </remarks>
            public override bool IsEditable(DifferSourceFiles sourceFile)
            {
                CachedBool isEditable;
                if (!mIsEditable.TryGetValue(sourceFile, out isEditable))
                {
                    PropertyObject prop = mDifference.GetPropertyObject(sourceFile);
                    bool value = false;
                    if (prop != null)
                    {
                        // Hidden properties, properties in files that cannot be edited, and shared
                        // or locked properties are never editable.
                        if (((prop.GetFlags("", 0) & HiddenFlag) == 0) &&
                            DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).CanEdit(true) &&
                            !IsShared(prop) &&
                            !IsLocked(prop))
                        {
                            value = true;
                        }
                    }
                    else
                    {
                        // When this file has no property at all, the cell is editable only when
                        // the files differ, so a missing item can be filled in from another file.
                        value = FilesHaveDifferences;
                    }
                    mIsEditable[sourceFile] = new CachedBool(value);
                }

                return mIsEditable[sourceFile].Value;
            }

            /// <summary>
            /// Determines whether the specified source file is renameable.
            /// </summary>
            /// <param name="sourceFile">The source file.</param>
            /// <returns><c>true</c> if the specified source file is renameable; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the current node can be renamed.
            /// </remarks>
            public override bool IsRenameable(DifferSourceFiles sourceFile)
            {
                CachedBool isRenameable;
                if (!mIsRenameable.TryGetValue(sourceFile, out isRenameable))
                {
                    bool result = false;
                    PropertyObject prop = mDifference.GetPropertyObject(sourceFile);
                    if (prop != null)
                    {
                        bool isType, isReadOnlyCategory, nameIsFixed;
                        int valueType;
                        GetPropertyObjectInfo(prop, out isType, out isReadOnlyCategory, out nameIsFixed, out valueType);

                        // Renaming needs a visible property in an editable file, outside a
                        // read-only category unless its name is fixed, and without the
                        // rename-disabled flag.
                        if (((prop.GetFlags("", 0) & HiddenFlag) == 0) &&
                            DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).CanEdit(true) &&
                            (!isReadOnlyCategory || nameIsFixed) &&
                            ((prop.GetFlags("", 0) & RenameDisabledFlag) == 0))
                        {
                            // Instances of non-root type definitions keep their type's name, so
                            // only untyped properties, root definitions or read-only category
                            // entries get past here.
                            if (prop.GetTypeDefinition("", 0) == null ||
                                prop.GetTypeDefinition("", 0).IsRootTypeDefinition ||
                                isReadOnlyCategory)
                            {
                                // Of a shared property only the first sharer may be renamed, so
                                // one rename is not offered several times.
                                if (!IsShared(prop) || IsFirstShared(prop))
                                {
                                    if (!IsLocked(prop))
                                    {
                                        // The parent must be untyped, or this must be a read-only
                                        // category, and the parent must not be hidden; a property
                                        // with no parent passes.
                                        if (prop.Parent == null ||
                                            ((prop.Parent.GetTypeDefinition("", 0) == null || isReadOnlyCategory) &&
                                             ((prop.Parent.GetFlags("", 0) & HiddenFlag) == 0)))
                                        {
                                            if ((prop.GetFlags("", 0) & InsideTypeRenameDisabledFlag) == 0)
                                                result = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    mIsRenameable[sourceFile] = new CachedBool(result);
                }

                return mIsRenameable[sourceFile].Value;
            }

            /// <summary>
            /// Determines whether this instance can merge changes.
            /// </summary>
            /// <returns><c>true</c> if this instance can merge changes; otherwise, <c>false</c>.</returns>
            /// <remarks>
            /// Determines whether the merged file properties can be edited
            /// for this node.
            /// </remarks>
            private bool CanMergeChanges(int columnID)
            {
                // Merge edits need a file column, no type differences, a parent of the same type,
                // and in a three-way merge only column 1; the target file must also be editable
                // and not read-only.
                if (!IsItemColumn(columnID) &&
                    !DifferencesControl.FileDifferControl.DifferencesInTypes &&
                    ParentHasSameType &&
                    (!HasMergeFile || columnID == 1) &&
                    !IsReadOnlyItem((DifferSourceFiles)columnID) &&
                    IsEditable((DifferSourceFiles)columnID))
                    return true;
                return false;
            }
            #endregion

            #region Data Methods Overridden From TreeData

            /// <summary>
            /// Gets the children.
            /// </summary>
            /// <returns></returns>
            public override int GetNumChildren()
            {
                return mDifference.NumberOfElementDifferences + mDifference.NumberOfChildDifferences;
            }

            /// <summary>
            /// Create a new child data element if the data element at num is dynamically generated on demand.
            /// </summary>
            /// <param name="num">The child number at which to create a new Data object.</param>
            /// <returns></returns>
            /// <remarks>If the data element is not generated on demand, return the the Data object at position num.</remarks>
            public override Data CreateChildData(int num)
            {
                // Get all the element differences first because the list will come back in order of
                // element enum.  This is slightly better for performance because we do not have to
                // continually change the element type we're displaying
                int numberOfElementDifferences = mDifference.NumberOfElementDifferences;
                if (num < numberOfElementDifferences)
                {
                    ElementDifference elementDiff = mDifference.GetElementDifference(num);
                    DifferDifferencesControl.ElementDifferenceData elementData = new DifferDifferencesControl.ElementDifferenceData(elementDiff, DifferencesControl, num);
                    elementData.ParentHasSameType = ParentHasSameType && AllPropertiesHaveSameType;
                    // Type definition elements never allow going to a location, even when the
                    // parent does.
                    elementData.AllowGotoLocation = AllowGotoLocation && (elementData.PropertyElement != DifferPropertyElements.kTypeDefinition);
                    return elementData;
                }
                else
                {
                    int index = num - numberOfElementDifferences;
                    // Children of the root difference or of a type group root are shown as groups
                    // instead of plain properties.
                    if (mDifference == DifferencesControl.RootDifference)
                        return new GroupDifferenceData(mDifference.GetChildDifference(index), DifferencesControl, num);
                    if (IsTypeGroupRoot)
                        return new GroupDifferenceData(mDifference.GetChildDifference(index), DifferencesControl, num);
                    return new DifferDifferencesControl.PropertyDifferenceData(mDifference.GetChildDifference(index), DifferencesControl, num)
                    {
                        ParentHasSameType = ParentHasSameType && AllPropertiesHaveSameType,
                        AllowGotoLocation = AllowGotoLocation
                    };
                }
            }

            /// <summary>
            /// Gets the images.
            /// </summary>
            /// <param name="args">The args.</param>
            public override void GetImages(TIWImageArgs args)
            {
                // File columns show an arrow button image; the item column's button shows whether
                // a moved property was also changed.
                if (!IsItemColumn(args.ColumnID))
                {
                    args.ImageList = TSImages.ImageList;
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("rightarrow.ico"));
                }
                else if (args.ControlID == ElementId.kDgnButtonBase)
                {
                    args.ImageList = TSImages.ImageList;

                    if (MovedItemIsModified)
                        args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_FileDiffer\\ModifiedMove.ico"));
                    else
                        args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_FileDiffer\\NonModifiedMove.ico"));
                }
                else
                {
                    base.GetImages(args);
                }
            }

            /// <summary>
            /// Gets the string value.
            /// </summary>
            /// <param name="args">The args.</param>
            /// <returns>System.String.</returns>
            public override string GetStringValue(TIWValueArgs args)
            {
                if (args.ControlID == ElementId.kDgnButtonBase)
                {
                    // The button tooltip is shown at the cursor; in file columns it offers merging
                    // options in a three-way merge and editing options otherwise.
                    args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                    // Used when a property moves
                    if (!IsItemColumn(args.ColumnID))
                    {
                        if (HasMergeFile)
                            return DifferencesControl.Translator.Translate("MERGING_OPTIONS");
                        return DifferencesControl.Translator.Translate("EDITING_OPTIONS");
                    }

                    string msg = DifferencesControl.Translator.Translate("MOVED_PROPERTY_OPTIONS");
                    PropertyObject firstNonNullPropertyObject = FirstNonNullPropertyObject;
                    string propertyName;
                    if (firstNonNullPropertyObject is Step)
                        propertyName = DifferencesControl.Translator.Translate("Step", "OBJECT TYPES");
                    else if (firstNonNullPropertyObject is Sequence)
                        propertyName = DifferencesControl.Translator.Translate("Sequence", "OBJECT TYPES");
                    else
                        propertyName = DifferencesControl.Translator.Translate("PROPERTY");

                    // The placeholder %1 in the moved property message is replaced by the
                    // translated word for step, sequence or property.
                    return msg.Replace("%1", propertyName);
                }
                if (IsItemColumn(args.ColumnID))
                {

                    // We do not want the value conext if the item name is empty and it is a step.
                    if (string.IsNullOrEmpty(ItemName) && FirstNonNullPropertyObject is Step)
                    {
                        return DifferencesControl.Translator.Translate("UNNAMED_STEP");
                    }

                    // If this is a misaligned array element, attempt to create a merged name
                    if (FirstNonNullPropertyObject != null
                        && MiscUtil.IsArrayElement(FirstNonNullPropertyObject)
                        && mDifference.Parent.ArrayHasMisalignedElements
                        && !string.IsNullOrEmpty(ItemName)
                        && ItemName[0] == '[')
                    {
                        // We cannot create the merged name if at least one is added or removed, so fall back
                        // and use the existing value in that case.
                        return "[] " + FirstNonNullPropertyObject.Name;
                    }
                    return base.GetStringValue(args);
                }

                DifferSourceFiles sourceFile = (DifferSourceFiles)args.ColumnID;
                PropertyObject prop = mDifference.GetPropertyObject(sourceFile);
                if (GetDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference ||
                    GetDifferenceType(sourceFile) == DifferenceTypes.kElementMovedAndDeleted)
                {
                    // An item deleted together with its parent shows a parent-deleted message
                    // instead of its own name.
                    if (GetParentDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference ||
                        GetParentDifferenceType(sourceFile) == DifferenceTypes.kElementMovedAndDeleted)
                        return DifferencesControl.Translator.Translate("PARENT_DELETED");

                    // We do not want the value conext if the item name is empty and it is a step.
                    if (string.IsNullOrEmpty(ItemName) && FirstNonNullPropertyObject is Step)
                        return DifferencesControl.Translator.Translate("UNNAMED_STEP");
                    return ItemName;
                }
                // A property with an empty name that sits under a parent is labelled by its
                // location relative to that parent, except for array element prototypes and steps,
                // which fall through to the item name.
                if (prop != null && string.IsNullOrEmpty(prop.Name))
                {
                    PropertyObject parentProperty = prop.Parent;
                    if (parentProperty != null && !MiscUtil.IsArrayElementPrototype(prop))
                    {
                        if (!(prop is Step))
                        {
                            string result = prop.GetLocation(parentProperty);

                            if (args.ValueContext != ValueContext.ItemValue)
                                result += GetPropertyValue(sourceFile, prop);
                            return result;
                        }
                        if (string.IsNullOrEmpty(ItemName))
                            return DifferencesControl.Translator.Translate("UNNAMED_STEP");
                    }
                }
                if (prop != null && args.ValueContext == ValueContext.ItemValue)
                {
                    // Array elements of unknown value type and array element prototypes show only
                    // their own name as the item value, since they have no formatted value to
                    // append.
                    if (MiscUtil.IsArrayElement(prop) && prop.Type.ValueType == PropertyValueTypes.PropValType_Unknown ||
                        MiscUtil.IsArrayElementPrototype(prop))
                    {
                        return prop.Name;
                    }
                }
                if (prop != null)
                {
                    // If this is a misaligned array element, attempt to create a merged name
                    if (MiscUtil.IsArrayElement(prop)
                        && mDifference.Parent.ArrayHasMisalignedElements
                        && !string.IsNullOrEmpty(ItemName)
                        && ItemName[0] == '[')
                    {
                        int firstFileColumnId = HasMergeFile ? (int)DifferSourceFiles.DifferSourceFileBase : (int)DifferSourceFiles.DifferSourceFileFirst;
                        // Only the first file column shows the ordinary index name; later file
                        // columns are rebuilt from the element's real position in its parent
                        // array, so misaligned elements line up by index and type name.
                        if (args.ColumnID != firstFileColumnId)
                        {
                            PropertyObject parentArrayProp = prop.Parent;
                            int numElements = parentArrayProp.GetNumElements();
                            PropertyObject[] arrayElements = parentArrayProp.GetPropertyObjectElements("", 0);
                            for (int i = 0; i < numElements; i++)
                            {
                                if (arrayElements[i] == prop)
                                {
                                    prop.GetDisplayNames("", 0, out string friendlyPropTypeName, out string displayValue);
                                    string mergedItemName = parentArrayProp.GetArrayIndex("", 0, i) + " " + friendlyPropTypeName;

                                    return mergedItemName;
                                }
                            }
                        }
                    }
                    string retValue = ItemName;
                    if (args.ValueContext != ValueContext.ItemValue)
                        retValue += GetPropertyValue(sourceFile, prop);
                    return retValue;
                }
                return "";
            }

            private ColorFontStyleCellInfo GetDifferenceColorAndFontStyle(int columnId)
            {
                //Touch Expand placemarkers can flash up in the column you are looking at 
                //Don't change color if in modified control on the left top and it is an expand placemarker. Search all kinds of reasons so as not to break other things.
                DifferenceTypes diffType = DifferenceTypes.msNoChanges;
                if (!IsItemColumn(columnId))
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)columnId;
                    diffType = GetDifferenceType(sourceFile);
                    // Once a placeholder row is expanded its own colour is dropped in favour of
                    // the children's, unless the setting asks to keep it.
                    if (diffType == DifferenceTypes.msSubpropertyDifference && IsExpanded() && !DifferencesControl.FileDifferControl.DifferSettingsFile.DontChangeFontColorWhenExpanding)
                        diffType = DifferenceTypes.msNoChanges;
                }
                return DifferencesControl.FileDifferControl.GetDifferenceColorAndFontStyle(diffType);
            }

            /// <summary>
            /// Gets the color of the background.
            /// </summary>
            /// <param name="columnId">The column id.</param>
            /// <param name="useHatchBrush">if set to <c>true</c> [use hatch brush].</param>
            /// <param name="hatchStyle">The hatch style.</param>
            /// <returns>Color.</returns>
            public override Color GetBackgroundColor(int columnId, out bool useHatchBrush, out HatchStyle hatchStyle)
            {
                useHatchBrush = false;
                hatchStyle = HatchStyle.OutlinedDiamond;
                if (!IsItemColumn(columnId))
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)columnId;
                    DifferenceTypes diffType = GetDifferenceType(sourceFile);
                    if (mDifference.GetPropertyObject(sourceFile) != null)
                    {
                        if (sourceFile == DifferSourceFiles.DifferSourceFileMerge && diffType != DifferenceTypes.msSubpropertyDifference)
                            sourceFile = mDifference.SourceFileForPropertyAppliedToMergedFile;
                        // An expand placeholder is coloured only while collapsed, unless the
                        // setting to keep font colours when expanding is on, so expanding a node
                        // does not leave its row highlighted.
                        if (diffType != DifferenceTypes.msNoChanges &&
                            (diffType != DifferenceTypes.msSubpropertyDifference ||
                             !IsExpanded() && !DifferencesControl.FileDifferControl.DifferSettingsFile.DontChangeFontColorWhenExpanding))
                            return DifferencesControl.LegendControl.GetFileBGColor(sourceFile);
                    }
                    else
                    {
                        if (diffType == DifferenceTypes.msDeleteDifference)
                        {
                            if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                                sourceFile = mDifference.SourceFileForPropertyAppliedToMergedFile;
                            return DifferencesControl.LegendControl.GetFileBGColor(sourceFile);
                        }

                        // A file that has no property here and no difference is drawn with an
                        // outlined diamond hatch and an empty colour, marking the item as absent
                        // from that file.
                        if (diffType == DifferenceTypes.msNoChanges)
                        {
                            useHatchBrush = true;
                            hatchStyle = HatchStyle.OutlinedDiamond;
                            return Color.Empty;
                        }
                    }
                }
                return base.GetBackgroundColor(columnId, out useHatchBrush, out hatchStyle);
            }

            /// <summary>
            /// Gets the text attributes.
            /// </summary>
            /// <param name="textAttr">The text attr.</param>
            public override void GetTextAttributes(TIWTextAttributes textAttr)
            {
                if (textAttr.ControlID != ElementId.kDgnButtonBase)
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)textAttr.ColumnID;

                    // If we are an item deleted along with our parent in the same file,
                    //  gray out the text.
                    if (!IsItemColumn(textAttr.ColumnID) &&
                        GetDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference &&
                        GetParentDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference)
                    {
                        textAttr.fStyle = FontStyle.Italic;
                        textAttr.color = SystemColors.GrayText;
                    }
                    else
                    {
                        ColorFontStyleCellInfo ci = GetDifferenceColorAndFontStyle(textAttr.ColumnID);
                        if (ci != null)
                        {
                            textAttr.fStyle = ci.FontStyle;
                            textAttr.color = ci.FGColor;

                            // If a step name is blank, we need to gray out our text and make it italics
                            if (FirstNonNullPropertyObject is Step && string.IsNullOrEmpty(ItemName))
                            {
                                textAttr.fStyle |= FontStyle.Italic;
                                if (IsItemColumn(textAttr.ColumnID) ||
                                    GetDifferenceType(sourceFile) == DifferenceTypes.msNoChanges)
                                    textAttr.color = SystemColors.GrayText;
                            }
                        }
                    }

                }
            }

            /// <summary>
            /// Gets the context menu.
            /// </summary>
            /// <param name="menuAttr">The menu attr.</param>
            public override void GetContextMenu(TIWMenuAttributes menuAttr)
            {
                // The previous temporary menu is disposed before a new one is built, so only one
                // context menu is kept at a time.
                if (DifferencesControl.TemporaryContextMenu != null)
                {
                    DifferencesControl.TemporaryContextMenu.Dispose();
                    DifferencesControl.TemporaryContextMenu = null;
                }

                if (!IsItemColumn(menuAttr.columnId))
                {
                    DifferencesControl.TemporaryContextMenu = new ContextMenu();
                    DifferSourceFiles source = (DifferSourceFiles)menuAttr.columnId;
                    // A single selected row gets the full menu for that file; several selected
                    // rows get the menu for multiple selection.
                    if (DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1)
                        AddContextMenuItemsWrapper(DifferencesControl.TemporaryContextMenu, source);
                    else
                        AddContextMenuItemsForMultipleSelectionWrapper(DifferencesControl.TemporaryContextMenu, source);
                    menuAttr.menu = DifferencesControl.TemporaryContextMenu;
                }
            }
            #endregion
        }
    }
}
