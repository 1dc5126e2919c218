/*
 * Wraps one ElementDifference from the differ server as a row in the differences grid and supplies
 * how that row is drawn and edited. No property objects are stored here: GetPropertyObject asks
 * the parent row, and the permission checks defer to the parent in the same way. The grid calls
 * the GetXxx overrides for colors, hatching, text, images, tooltips and context menus. Cell edits
 * arrive through SetStringValue and SetObjectValue. These write into the property object, mark
 * merged conflicts resolved when the merged column is edited, rediff, mark the file modified and
 * refresh views. Whether each file's value can be edited is computed once and cached in
 * mCanEditValue.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    public partial class DifferDifferencesControl
    {
        /// <summary>
        /// This is a virtual class wrapping the ElementDifference class of the TSFileDiffer server.
        /// </summary>
        public partial class ElementDifferenceData : ItemDifferData
        {
            /// <summary>
            /// Maps the differ element kind to a property-object element: value and array-element
            /// value give Value, ValueString gives Name, ValueExpression gives Comment, both
            /// attribute kinds give Attributes, flags, numeric format and representation mode map
            /// to their own members, and any other kind falls back to Value.
            /// </summary>
            private PropertyObjectElements PropertyObjectElement
            {
                get
                {
                    switch (mElementDifference.PropertyElement)
                    {
                        case DifferPropertyElements.kElementValue:
                        case DifferPropertyElements.kElementArrayElementValue:
                            return PropertyObjectElements.kPropertyObjectElement_Value;

                        case DifferPropertyElements.kElementValueString:
                            return PropertyObjectElements.kPropertyObjectElement_Name;

                        case DifferPropertyElements.kElementValueExpression:
                            return PropertyObjectElements.kPropertyObjectElement_Comment;

                        case DifferPropertyElements.kElementFlags:
                            return PropertyObjectElements.kPropertyObjectElement_Flags;

                        case DifferPropertyElements.kElementNumericFormat:
                            return PropertyObjectElements.kPropertyObjectElement_NumericFormat;

                        case DifferPropertyElements.kElementTypeRepresentationMode:
                            return PropertyObjectElements.kPropertyObjectElement_RepresentationMode;

                        case DifferPropertyElements.kElementPropertyAttributes:
                        case DifferPropertyElements.kElementTypeAttributes:
                            return PropertyObjectElements.kPropertyObjectElement_Attributes;

                        default:
                            return PropertyObjectElements.kPropertyObjectElement_Value;
                    }
                }
            }

            /// <summary>
            /// True only during a merge, for a value row that has element differences and one of
            /// them is a conflict in the merged file. Only direct element differences are checked,
            /// not deeper descendants.
            /// </summary>
            public override bool HasConflictInSubProperties
            {
                get
                {
                    if (HasMergeFile)
                    {
                        if (mElementDifference.PropertyElement == DifferPropertyElements.kElementValue
                            && mElementDifference.NumberOfElementDifferences > 0)
                        {
                            int numElements = mElementDifference.NumberOfElementDifferences;
                            for (int i = 0; i < numElements; i++)
                            {
                                if (mElementDifference.GetElementDifference(i).GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge) == DifferenceTypes.msConflictingDifference)
                                    return true;
                            }
                        }						
                    }

                    return false;
                }
            }

            /// <summary>
            /// Compares the displayed strings of the first and second files; a file without the
            /// property counts as equal. During a merge the base value is also compared with the
            /// first value, or with the second if the first is absent. Example: first "1", second
            /// "1", base "2" gives false.
            /// </summary>
            private bool ValuesAreTheSame
            {
                get
                {
                    bool valuesAreTheSame = true;
                    string firstValue = null;
                    string secondValue = null;

                    if (GetPropertyObject(DifferSourceFiles.DifferSourceFileFirst) != null)
                        firstValue = GetValue(DifferSourceFiles.DifferSourceFileFirst);
                    if (GetPropertyObject(DifferSourceFiles.DifferSourceFileSecond) != null)
                        secondValue = GetValue(DifferSourceFiles.DifferSourceFileSecond);

                    if (firstValue != null && secondValue != null)
                        valuesAreTheSame = firstValue == secondValue;

                    if (valuesAreTheSame && HasMergeFile)
                    {
                        if (GetPropertyObject(DifferSourceFiles.DifferSourceFileBase) != null)
                        {
                            string baseValue = GetValue(DifferSourceFiles.DifferSourceFileBase);
                            if (firstValue != null)
                                valuesAreTheSame = firstValue == baseValue;
                            else
                                if (secondValue != null)
                                valuesAreTheSame = secondValue == baseValue;
                        }
                    }

                    return valuesAreTheSame;
                }
            }

            /// <summary>
            /// True when both files have the property and the displayed strings differ, or when
            /// exactly one file has it; false when neither has it.
            /// </summary>
            private bool ValuesAreDifferent(DifferSourceFiles sourceFile1, DifferSourceFiles sourceFile2)
            {
                PropertyObject property1 = GetPropertyObject(sourceFile1);
                PropertyObject property2 = GetPropertyObject(sourceFile2);
                if (property1 != null && property2 != null)
                {
                    string value1 = GetValue(sourceFile1);
                    string value2 = GetValue(sourceFile2);
                    return value1 != value2;
                }

                if ((property1 != null && property2 == null) || (property1 == null && property2 != null))
                    return true;

                return false;
            }

            /// <summary>
            /// A comment can be edited only when the property exists and the flag bit tested here
            /// is clear.
            /// </summary>
            public bool CommentIsEditable(DifferSourceFiles sourceFile)
            {
                PropertyObject property = GetPropertyObject(sourceFile);
                return property != null && (property.GetFlags("", 0) & 0x1000000) == 0;
            }

            /// <summary>
            /// Determines whether the property has the element this difference refers to.
            /// </summary>
            /// <param name="sourceFile"></param>
            private bool PropertyHasThisElement(DifferSourceFiles sourceFile)
            {
                // Returns false only for element kinds the property cannot carry. These are
                // dimensions on a non-array, an element type that is absent or neither named nor
                // unknown, and numeric format or representation on something that is neither a
                // number nor an array of numbers. A missing property or any other kind gives true.
                PropertyObject property = GetPropertyObject(sourceFile);
                if (property != null)
                {
                    switch (mElementDifference.PropertyElement)
                    {
                        case DifferPropertyElements.kElementArrayDimensions:
                            {
                                return property.Type.ValueType == PropertyValueTypes.PropValType_Array;
                            }
                        case DifferPropertyElements.kElementArrayElementType:
                            {
                                PropertyObjectType elementType = property.Type.ElementType;
                                return elementType != null && (elementType.TypeName.Length > 0 || elementType.ValueType == PropertyValueTypes.PropValType_Unknown);
                            }
                        case DifferPropertyElements.kElementNumericFormat:
                        case DifferPropertyElements.kElementTypeRepresentationMode:
                            {
                                return property.Type.ValueType == PropertyValueTypes.PropValType_Number ||
                                    (property.Type.ElementType != null && (property.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Number));
                            }
                        default:
                            break;
                    }
                }

                return true;
            }

            /// <summary>
            /// mCanEditValue starts sized for the number of diffed files and is filled on demand by
            /// CanEditValue.
            /// </summary>
            public ElementDifferenceData(ElementDifference elementDifference, DifferDifferencesControl differencesControl, int childIndex)
                : base(differencesControl, childIndex)
            {
                mElementDifference = elementDifference;
                mCanEditValue = new System.Collections.Generic.Dictionary<DifferSourceFiles, CachedBool>(DifferencesControl.FileDifferControl.NumberOfFilesDiffed);
            }
            
            public override IDataForExpandAll DataForExpandAll
            {
                get
                {
                    return new ExpandAllItemsStateInfo(this, mElementDifference);
                }
            }

            public override DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile)
            {
                return mElementDifference.GetDifferenceType(sourceFile);
            }

            /// <summary>
            /// Element rows share their parent's property object; a row whose parent is not an
            /// ItemDifferData has none.
            /// </summary>
            public override PropertyObject GetPropertyObject(DifferSourceFiles sourceFile)
            {
                ItemDifferData parent = GetParentData() as ItemDifferData;
                if (parent != null)
                    return parent.GetPropertyObject(sourceFile);

                return null;
            }

            /// <summary>
            /// For Element Differences that are attributes this method determines 
            /// the root attributes property object.
            /// </summary>
            public PropertyObject GetPropertyObjectOrAttributesRootProperty(DifferSourceFiles sourceFile)
            {
                // For attribute rows this returns the Attributes or TypeAttributes object, or null
                // when the property has none, so GetBackgroundColor treats a missing attribute set
                // like a missing property.
                PropertyObject property = GetPropertyObject(sourceFile);
                if (property != null)
                {
                    if (mElementDifference.PropertyElement == DifferPropertyElements.kElementPropertyAttributes)
                        property = property.HasAttributes ? property.Attributes : null;
                    else if (mElementDifference.PropertyElement == DifferPropertyElements.kElementTypeAttributes)
                        property = property.HasTypeAttributes ? property.TypeAttributes : null;
                }

                return property;
            }

            /// <summary>
            /// Builds one line per matching flag by reflecting over the public constants of
            /// PropertyFlags, or PropertyObjTypeFlags for type flags. It drops a fixed-length name
            /// prefix (10 or 14 characters) and splits camel case. A constant matches when any of
            /// its bits is set, so a constant with several bits can be listed for a partial match,
            /// and a zero constant never is.
            /// </summary>
            private string GetFlagsTooltip(PropertyObject property)
            {
                int flags;
                bool typeFlags = false;
                StringBuilder tooltip = new StringBuilder();
                FieldInfo[] constantInfo = typeof(PropertyFlags).GetFields();
                switch (mElementDifference.PropertyElement)
                {
                    case DifferPropertyElements.kElementInstanceDefaultFlags:
                        flags = property.GetInstanceDefaultFlags("", 0);
                        break;
                    case DifferPropertyElements.kElementInstanceOverrideFlags:
                        flags = property.GetInstanceOverrideFlags("", 0);
                        break;
                    case DifferPropertyElements.kElementTypeFlags:
                        typeFlags = true;
                        flags = property.GetTypeFlags("", 0);
                        constantInfo = typeof(PropertyObjTypeFlags).GetFields();
                        break;
                    default:
                        flags = property.GetFlags("", 0);
                        break;
                }

                for (int i = 0; i < constantInfo.Length; i++)
                {
                    // Every public field of the flag type is read as a static int constant;
                    // GetValue(null) works because the fields are static.
                    int flag = (int)constantInfo[i].GetValue(null);
                    if ((flags & flag) != 0)
                    {
                        string propertyFlag;
                        if (!typeFlags)
                            propertyFlag = constantInfo[i].Name.Remove(0, 10);
                        else
                            propertyFlag = constantInfo[i].Name.Remove(0, 14);

                        //Words were in camel case separate them with spaces
                        for (int j = 1; j < propertyFlag.Length; j++)
                        {
                            // j starts at 1 so no space precedes the first character, and
                            // consecutive capitals each get a space: "ABc" becomes "A Bc", and
                            // "FooBarBaz" becomes "Foo Bar Baz".
                            if (Char.IsUpper(propertyFlag[j]))
                            {
                                propertyFlag = propertyFlag.Insert(j, " ");
                                j++; //Skip over the newly inserted space.
                            }
                        }

                        if (tooltip.Length > 0)
                            tooltip.Append(Environment.NewLine);
                        tooltip.Append(propertyFlag);
                    }
                }

                return tooltip.ToString();
            }

            /// <summary>
            /// Walks up the parent rows until a PropertyDifferenceData is found, then asks its
            /// property difference for the element difference of the requested part. The loop
            /// expects such an ancestor to exist, and the result can be null, which callers check.
            /// </summary>
            private ElementDifference GetElement(DifferPropertyElements elementPart)
            {
                ItemDifferData parent = GetParentData() as ItemDifferData;
                PropertyDifferenceData propertyParent = parent as PropertyDifferenceData;
                while (propertyParent == null)
                {
                    parent = parent.GetParentData() as ItemDifferData;
                    propertyParent = parent as PropertyDifferenceData;
                }
                return propertyParent.PropertyDifference.GetElementDifferenceByPart(elementPart);
            }

            /// <summary>
            /// Depth-first: nulls the given file's property object on this difference and on every
            /// descendant reached through child differences.
            /// </summary>
            private void ClearPropertyObjects(DifferSourceFiles sourceFile, Difference difference)
            {
                difference.SetPropertyObject(sourceFile, null);
                int children = difference.NumberOfChildDifferences;
                for (int i = 0; i < children; i++)
                    ClearPropertyObjects(sourceFile, difference.GetChildDifference(i));
            }

            public override void Rediff(int options)
            {
                // Options are passed straight to the server; callers in this class use 0 for plain
                // comparisons and 1 after merged-file edits.
                mElementDifference.Rediff(options);
            }

            public override void RefreshPropertyInMergedFileAndApplyAllChanges()
            {
                mElementDifference.RefreshPropertyInMergedFileAndApplyAllChanges(0);
            }

            public override bool IsEditable(DifferSourceFiles sourceFile)
            {
                // Each permission check defers to the nearest parent: a PropertyDifferenceData
                // parent answers directly, otherwise the parent's own override is used, which for
                // element parents continues upward.
                PropertyDifferenceData propertyParent = GetParentData() as PropertyDifferenceData;
                if (propertyParent != null)
                {
                    return propertyParent.IsEditable(sourceFile);
                }
                return (GetParentData() as ItemDifferData).IsEditable(sourceFile);
            }

            public override bool IsRenameable(DifferSourceFiles sourceFile)
            {
                PropertyDifferenceData propertyParent = GetParentData() as PropertyDifferenceData;
                if (propertyParent != null)
                {
                    return propertyParent.IsRenameable(sourceFile);
                }
                return (GetParentData() as ItemDifferData).IsRenameable(sourceFile);
            }

            public override bool IsReadOnlyItem(DifferSourceFiles sourceFile)
            {
                PropertyDifferenceData propertyParent = GetParentData() as PropertyDifferenceData;
                if (propertyParent != null)
                {
                    return propertyParent.IsReadOnlyItem(sourceFile);
                }
                return (GetParentData() as ItemDifferData).IsReadOnlyItem(sourceFile);
            }
            public override bool IsReplaceable(DifferSourceFiles sourceFile)
            {
                PropertyDifferenceData propertyParent = GetParentData() as PropertyDifferenceData;
                if (propertyParent != null)
                {
                    return propertyParent.IsReplaceable(sourceFile);
                }
                return (GetParentData() as ItemDifferData).IsReplaceable(sourceFile);
            }

            public override bool HasConflict
            {
                get
                {
                    // A conflict exists only in merge mode, and only for the merged file's
                    // difference type.
                    return HasMergeFile && GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge) == DifferenceTypes.msConflictingDifference;
                }
            }

            public override int GetNumChildren()
            {
                // Element differences come first in the child list, followed by child property
                // differences.
                return mElementDifference.NumberOfElementDifferences + mElementDifference.NumberOfChildDifferences;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                ItemDifferData data = null;
                // Indexes below NumberOfElementDifferences become element rows; the rest become
                // property rows at num minus that count. Example: 2 element and 3 child
                // differences, num 3 gives child difference 1.
                if (num < mElementDifference.NumberOfElementDifferences)
                    data = new ElementDifferenceData(mElementDifference.GetElementDifference(num), DifferencesControl, num);
                else
                    data = new PropertyDifferenceData(mElementDifference.GetChildDifference(num - mElementDifference.NumberOfElementDifferences), DifferencesControl, num);

                // Children inherit ParentHasSameType and AllowGotoLocation from this row.
                data.ParentHasSameType = ParentHasSameType;
                data.AllowGotoLocation = AllowGotoLocation;
                return data;
            }

            /// <summary>
            /// The item column always uses the no-changes style. File columns use their own
            /// difference type, except that a subproperty difference on an expanded row is shown as
            /// no change unless DontChangeFontColorWhenExpanding is set.
            /// </summary>
            private ColorFontStyleCellInfo GetDifferenceColorAndFontStyle(int columnId)
            {
                ColorFontStyleCellInfo differenceColorAndFontStyle = null;
                if (IsItemColumn(columnId))
                {
                    differenceColorAndFontStyle = DifferencesControl.FileDifferControl.GetDifferenceColorAndFontStyle(DifferenceTypes.msNoChanges);
                }
                else
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)columnId;
                    DifferenceTypes diffType = GetDifferenceType(sourceFile);
                    if (diffType == DifferenceTypes.msSubpropertyDifference && IsExpanded()
                            && !DifferencesControl.FileDifferControl.DifferSettingsFile.DontChangeFontColorWhenExpanding)
                        diffType = DifferenceTypes.msNoChanges;
                    differenceColorAndFontStyle = DifferencesControl.FileDifferControl.GetDifferenceColorAndFontStyle(diffType);
                }

                return differenceColorAndFontStyle;
            }

            /// <summary>
            /// The rules below are tried in order for file cells, and item cells go straight to the
            /// base class.
            /// </summary>
            public override Color GetBackgroundColor(int columnId, out bool useHatchBrush, out HatchStyle hatchStyle)
            {
                useHatchBrush = false;
                hatchStyle = HatchStyle.OutlinedDiamond;
                if (!IsItemColumn(columnId))
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)columnId;
                    DifferenceTypes diffType = GetDifferenceType(sourceFile);
                    PropertyObject parentProperty = GetPropertyObjectOrAttributesRootProperty(sourceFile);
                    // A merged cell in conflict always gets the conflict background, before any
                    // other rule.
                    if (sourceFile == DifferSourceFiles.DifferSourceFileMerge && diffType == DifferenceTypes.msConflictingDifference)
                        return DifferencesControl.FileDifferControl.GetDifferenceColorAndFontStyle(diffType).BGColor;

                    // Use hatch brush for missing values
                    if (diffType == DifferenceTypes.msNoChanges && !PropertyHasThisElement(sourceFile))
                    {
                        // Unchanged cells whose property cannot carry this element are hatched
                        // over the session color.
                        useHatchBrush = true;
                        hatchStyle = HatchStyle.OutlinedDiamond;
                        return System.Drawing.Color.Empty; // We want the session color
                    }

                    // Check for differences between compound types.  Some types are different based on the number of elements in thier properties.
                    // Use hatch brush for types that have fewer elements.
                    if (parentProperty != null && (mElementDifference.PropertyElement != DifferPropertyElements.kElementArrayElementValue
                        || mElementDifference.GetArrayOffset() < parentProperty.GetNumElements()))
                    {
                        // When the property or attribute root exists, and for array elements the
                        // index lies inside the array, the merged column is colored after the file
                        // recorded as applied to it, except for subproperty differences.
                        if (sourceFile == DifferSourceFiles.DifferSourceFileMerge && diffType != DifferenceTypes.msSubpropertyDifference)
                            sourceFile = mElementDifference.SourceFileForPropertyAppliedToMergedFile;

                        // No change, or a subproperty difference on an expanded row or with
                        // DontChangeFontColorWhenExpanding set, gets the base coloring; any other
                        // difference gets the legend color of the file.
                        if (diffType == DifferenceTypes.msNoChanges
                            || (diffType == DifferenceTypes.msSubpropertyDifference && (IsExpanded() || DifferencesControl.FileDifferControl.DifferSettingsFile.DontChangeFontColorWhenExpanding)))
                        {
                            // Don't use hatch brush or files color
                            return base.GetBackgroundColor(columnId, out useHatchBrush, out hatchStyle);
                        }
                        else
                        {
                            return DifferencesControl.LegendControl.GetFileBGColor(sourceFile);
                        }
                    }

                    // When new structure members are added to structs,
                    // they don't have a parent property to compare to so
                    // we have to special case that.
                    if (diffType == DifferenceTypes.msDeleteDifference)
                    {
                        // A deleted cell without a usable property, such as a new struct member,
                        // also takes the legend color of the applied file in the merged column.
                        if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                            sourceFile = mElementDifference.SourceFileForPropertyAppliedToMergedFile;

                        return DifferencesControl.LegendControl.GetFileBGColor(sourceFile);
                    }

                    if (diffType == DifferenceTypes.msNoChanges)
                    {
                        // Remaining unchanged cells without a usable property are hatched; every
                        // other case uses the base coloring.
                        useHatchBrush = true;
                        hatchStyle = HatchStyle.OutlinedDiamond;
                        return System.Drawing.Color.Empty; // We want the session color
                    }
                }

                return base.GetBackgroundColor(columnId, out useHatchBrush, out hatchStyle);
            }

            public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
            {
                // Button cells keep their default text attributes.
                if (textAttr.ControlID != ElementId.kDgnButtonBase)
                {
                    DifferSourceFiles sourceFile = (DifferSourceFiles)textAttr.ColumnID;
                    if (!IsItemColumn(textAttr.ColumnID))
                    {
                        if (GetDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference
                            && GetParentDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference)
                        {
                            // A file cell deleted together with its parent is drawn gray and
                            // italic, and the difference style is not applied.
                            textAttr.fStyle = FontStyle.Italic;
                            textAttr.color = SystemColors.GrayText;
                            return;
                        }
                    }

                    // Otherwise the font style and foreground color come from the difference style
                    // chosen by GetDifferenceColorAndFontStyle.
                    ColorFontStyleCellInfo differenceColorAndFontStyle = GetDifferenceColorAndFontStyle(textAttr.ColumnID);
                    if(differenceColorAndFontStyle != null)
                    {
                        textAttr.fStyle = differenceColorAndFontStyle.FontStyle;
                        textAttr.color = differenceColorAndFontStyle.FGColor;
                    }
                }
            }

            public override void GetImages(DragonNet.TIWImageArgs args)
            {
                if (!IsItemColumn(args.ColumnID))
                {
                    // Every file cell shows the arrow icon; the item column uses the base image.
                    args.ImageList = TSImages.ImageList;
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("rightarrow.ico"));
                }
                else
                {
                    base.GetImages(args);
                }
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                // The button cell returns a tooltip shown at the cursor, worded for merging or for
                // editing depending on whether a merge file exists.
                if (args.ControlID == ElementId.kDgnButtonBase)
                {
                    args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                    if(HasMergeFile)
                        return DifferencesControl.Translator.Translate("MERGING_OPTIONS");
                    else
                        return DifferencesControl.Translator.Translate("EDITING_OPTIONS");
                }

                if (IsItemColumn(args.ColumnID))
                {
                    return base.GetStringValue(args);
                }

                DifferSourceFiles sourceFile = (DifferSourceFiles)args.ColumnID;
                string value;
                // Deleted and type-changed elements show PARENT_DELETED when the parent is deleted
                // or type-changed as well, and otherwise the row's item name.
                if (GetDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference 
                    || GetDifferenceType(sourceFile) == DifferenceTypes.kTypeChanged)
                {
                    if(GetParentDifferenceType(sourceFile) == DifferenceTypes.msDeleteDifference
                        || GetParentDifferenceType(sourceFile) == DifferenceTypes.kTypeChanged)
                        return DifferencesControl.Translator.Translate("PARENT_DELETED");

                    return ItemName;
                }

                value = GetValue(sourceFile);
                PropertyObject property = GetPropertyObject(sourceFile);
                // GetValue's text is refined only when the property exists and the cell is not in
                // conflict.
                if (property != null && GetDifferenceType(sourceFile) != DifferenceTypes.msConflictingDifference)
                {
                    if (args.ValueContext == DragonNet.ValueContext.ToolTipValue)
                    {
                        // Tooltips for the four flag kinds list the set flags by name instead of
                        // showing the raw value.
                        if (mElementDifference.PropertyElement == DifferPropertyElements.kElementFlags
                            || mElementDifference.PropertyElement == DifferPropertyElements.kElementInstanceDefaultFlags
                            || mElementDifference.PropertyElement == DifferPropertyElements.kElementInstanceOverrideFlags
                            || mElementDifference.PropertyElement == DifferPropertyElements.kElementTypeFlags)
                        {
                            return GetFlagsTooltip(property);
                        }
                    }

                    PropertyObjectType type = property.Type;
                    if (mElementDifference.PropertyElement == DifferPropertyElements.kElementValue)
                    {
                        // Only leaf string values, with no element children, are reformatted.
                        // Outside the grid they are quoted unless the type is named Expression,
                        // e.g. abc becomes "abc" in a tooltip.
                        if (type.ValueType == PropertyValueTypes.PropValType_String 
                            && mElementDifference.NumberOfElementDifferences == 0)
                        {
                            value = property.GetFormattedValue("", 0,
                                "", true, "");
                            if (type.TypeName != "Expression")
                            {
                                if (args.ValueContext != DragonNet.ValueContext.ValueInGrid)
                                {
                                    value = "\"" + value + "\"";
                                }
                            }
                        }
                        if (type.ValueType == PropertyValueTypes.PropValType_Number)
                        {
                            value = property.GetFormattedValue("", 4096,
                                "", true, "");

                            // Outside the grid a numeric value is replaced by its display name
                            // when GetDisplayNames returns a non-empty one; the first output is
                            // not used.
                            if (args.ValueContext != DragonNet.ValueContext.ValueInGrid)
                            {
                                string dummy, displayName;
                                property.GetDisplayNames("", 0, out dummy, out displayName);
                                if (!string.IsNullOrEmpty(displayName))
                                {
                                    value = displayName;
                                }
                            }
                        }
                    }
                    else if (mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementValue)
                    {
                        // Array elements are refined only when the index is inside the array.
                        // String elements are replaced by their raw string only in the grid, so
                        // tooltips keep GetValue's text.
                        if (ArrayElementIndex < property.GetNumElements())
                        {
                            if (type.ElementType.ValueType == PropertyValueTypes.PropValType_String)
                            {
                                if (args.ValueContext == DragonNet.ValueContext.ValueInGrid)
                                    value = property.GetValStringByOffset(ArrayElementIndex, 0);
                            }
                            else if (type.ElementType.ValueType == PropertyValueTypes.PropValType_Number)
                            {
                                value = property.GetValStringByOffset(ArrayElementIndex, 201208);
                            }
                        }
                    }
                }
                return value;
            }

            public override void GetContextMenu(DragonNet.TIWMenuAttributes menuAttr)
            {
                // Only one temporary menu is kept: the previous one is disposed before a new one
                // is built.
                if (DifferencesControl.TemporaryContextMenu != null)
                {
                    DifferencesControl.TemporaryContextMenu.Dispose();
                    DifferencesControl.TemporaryContextMenu = null;
                }

                if (!IsItemColumn(menuAttr.columnId))
                {
                    DifferencesControl.TemporaryContextMenu = new ContextMenu();
                    DifferSourceFiles sourceFile = (DifferSourceFiles)menuAttr.columnId;
                    // A single selected row gets the full item menu, and several rows get the bulk
                    // actions; the item column gets no menu.
                    if (DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1)
                    {
                        AddContextMenuItemsWrapper(DifferencesControl.TemporaryContextMenu, sourceFile);
                    }
                    else
                    {
                        AddContextMenuItemsForMultipleSelectionWrapper(DifferencesControl.TemporaryContextMenu, sourceFile);
                    }
                    menuAttr.menu = DifferencesControl.TemporaryContextMenu;
                }
            }

            private void UpdateDifferenceInfoForMergedFile()
            {
                // Marks the element difference resolved only when it, or one of its direct element
                // differences, is in merge conflict.
                if (HasConflict || HasConflictInSubProperties)
                    mElementDifference.MarkConflictAsResolved(0);
            }

            /// <summary>
            /// Writes edited text into the edited column's property. Array elements and values add
            /// flag 64 for numeric types, the ValueString kind renames the property when the name
            /// is free, and the ValueExpression kind sets the comment. It returns true in every
            /// case, even without privileges or after a failed write; a failure only skips the
            /// rediff and the modification mark.
            /// </summary>
            public override bool SetStringValue(DragonNet.TIWValueArgs args, string str)
            {
                DifferSourceFiles sourceFile = (DifferSourceFiles)args.ColumnID;
                PropertyObject property = GetPropertyObject(sourceFile);
                bool rediff = true;

                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
                    return true;

                switch (mElementDifference.PropertyElement)
                {
                    case DifferPropertyElements.kElementArrayElementValue:
                        {
                            int flags = 0;
                            PropertyObjectType type = property.Type;

                            if (type.ValueType == PropertyValueTypes.PropValType_Array &&
                                type.ElementType.ValueType == PropertyValueTypes.PropValType_Number)
                            {
                                flags |= 64;
                            }
                            try
                            {
                                property.SetValStringByOffset(ArrayElementIndex, flags, str);
                            }
                            catch (System.Exception ex)
                            {
                                string caption = DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION");
                                MiscUtil.DisplayException(DifferencesControl.FileDifferControl.Engine, caption, ex);
                                rediff = false;
                            }
                            break;
                        }
                    case DifferPropertyElements.kElementValue:
                        {
                            int flags = 0;
                            if (property.Type.ValueType == PropertyValueTypes.PropValType_Number)
                                flags |= 64;

                            try
                            {
                                property.SetValString("", flags, str);
                            }
                            catch (System.Exception ex)
                            {
                                string caption = DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION");
                                MiscUtil.DisplayException(DifferencesControl.FileDifferControl.Engine, caption, ex);
                                rediff = false;
                            }
                            break;
                        }
                    case DifferPropertyElements.kElementValueString:
                        if (PropertyNameNotInUse(property.Parent, str))
                            property.Name = str;
                        else
                            rediff = false;
                        break;
                    case DifferPropertyElements.kElementValueExpression:
                        property.Comment = str;
                        break;
                }

                if (rediff)
                {
                    //Update the mergefile 
                    if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                        UpdateDifferenceInfoForMergedFile();
                    
                    if (mElementDifference.PropertyElement != DifferPropertyElements.kElementValueString)
                    {
                        // Edits in the merged column resolve conflicts first and rediff with
                        // option 1; other columns use option 0.
                        int options = sourceFile != DifferSourceFiles.DifferSourceFileMerge ? 0 : 1;
                        Rediff(options);
                    }
                    else
                    {
                        // Renames rediff the parent with option 2 outside the merged column; in
                        // the merged column the parent's merged property is refreshed instead.
                        if (sourceFile != DifferSourceFiles.DifferSourceFileMerge)
                        {
                            RediffParent(2);
                        }
                        else
                        {
                            ParentRefreshPropertyInMergedFileAndApplyAllChanges();
                        }
                    }

                    DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }

                return true;
            }

            /// <summary>
            /// Handles non-text edits. A representation mode arrives as a PropertyRepresentations
            /// value, and booleans arrive as an int where 0 is false and any other value is true.
            /// It returns true in every case, as SetStringValue does.
            /// </summary>
            public override bool SetObjectValue(DragonNet.TIWValueArgs args, object itemData)
            {
                DifferSourceFiles sourceFile = (DifferSourceFiles)args.ColumnID;
                PropertyObject property = GetPropertyObject(sourceFile);
                ElementDifference parentDifference = null;
                bool rediff = false;

                if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
                    return true;

                switch (mElementDifference.PropertyElement)
                {
                    case DifferPropertyElements.kElementTypeRepresentationMode:
                        {
                            //Get the parent and rediff after reseting the property.
                            parentDifference = GetElement(DifferPropertyElements.kElementValue);

                            PropertyRepresentations repMode = (PropertyRepresentations)itemData;
                            // The representation is rewritten only when it differs or the row is
                            // in conflict, so rewriting the same mode in the merged column still
                            // clears a conflict.
                            if ((repMode != property.GetPropertyObject("", 0).Type.Representation || HasConflict))
                            {
                                property.GetPropertyObject("", 0).Type.Representation = repMode;
                                rediff = true;
                            }
                            break;
                        }
                    case DifferPropertyElements.kElementArrayElementValue:
                        {
                            if ((int)itemData == 0)//False
                                property.SetValBooleanByOffset(ArrayElementIndex, 0, false);
                            else
                                property.SetValBooleanByOffset(ArrayElementIndex, 0, true);
                            
                            rediff = true;
                            break;
                        }
                    case DifferPropertyElements.kElementValue:
                        {
                            if ((int)itemData == 0)//False
                                property.SetValBoolean("", 0, false);
                            else
                                property.SetValBoolean("", 0, true);
                            rediff = true;
                            break;
                        }
                }

                if (rediff)
                {
                    //Update the mergefile 
                    if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                        UpdateDifferenceInfoForMergedFile();

                    int options = sourceFile != DifferSourceFiles.DifferSourceFileMerge ? 0 : 1;
                    Rediff(options);

                    if (parentDifference != null)
                        parentDifference.Rediff(options);

                    DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
                    DifferencesControl.FileDifferControl.RefreshViews(true);
                }

                return true;
            }

            /// <summary>
            /// The result is computed once per file and then served from mCanEditValue.
            /// </summary>
            private bool CanEditValue(DifferSourceFiles sourceFile)
            {
                CachedBool canEditValue; 
                if (!mCanEditValue.TryGetValue(sourceFile, out canEditValue))
                {
                    bool isValueEditable = false;
                    PropertyObject property = GetPropertyObject(sourceFile);
                    // Nothing is editable under types or without a property, and child-properties
                    // and type rows are never editable.
                    if (!IsUnderTypes && property != null)
                    {
                        switch (mElementDifference.PropertyElement)
                        {
                            case DifferPropertyElements.kElementChildProperties:
                            case DifferPropertyElements.kType:
                                break;
                            default:
                                {
                                    // Other rows must not be deleted (array elements excepted),
                                    // must be editable, and must not be read-only; the comment of
                                    // the FILE_DATA_PROP property is exempt from the read-only
                                    // rule.
                                    isValueEditable = (GetDifferenceType(sourceFile) != DifferenceTypes.msDeleteDifference
                                        || mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementValue)
                                        && IsEditable(sourceFile) && (IsReadOnlyItem(sourceFile) == false
                                        || (mElementDifference.PropertyElement == DifferPropertyElements.kElementValueExpression && property.Name == FILE_DATA_PROP));
                                    if (isValueEditable)
                                    {
                                        switch (mElementDifference.PropertyElement)
                                        {
                                            case DifferPropertyElements.kElementTypeRepresentationMode:
                                                isValueEditable = property.GetTypeDefinition("", 0) == null;
                                                break;
                                            case DifferPropertyElements.kElementArrayElementValue:
                                                // In a merge the index may equal the array length.
                                                // For a 3-element array, indexes 0 to 2 are editable
                                                // without a merge and 0 to 3 with one.
                                                if(!HasMergeFile)
                                                    isValueEditable = mElementDifference.GetArrayOffset() < property.GetNumElements();
                                                else
                                                    isValueEditable = mElementDifference.GetArrayOffset() <= property.GetNumElements();
                                                break;
                                            case DifferPropertyElements.kElementValueExpression:
                                                isValueEditable = CommentIsEditable(sourceFile);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    break;
                                }
                            case DifferPropertyElements.kElementPropertyAttributes:
                            case DifferPropertyElements.kElementTypeAttributes:
                            case DifferPropertyElements.kElementArrayElementType:
                                {
                                    // Attribute and element-type rows are editable outside a merge
                                    // or when the files differ. Otherwise only the merged column
                                    // is editable, and only when its difference is neither a
                                    // deletion nor no change.
                                    isValueEditable = !HasMergeFile || FilesHaveDifferences;
                                    if (!isValueEditable && sourceFile == DifferSourceFiles.DifferSourceFileMerge)
                                    {
                                        isValueEditable = GetDifferenceType(sourceFile) != DifferenceTypes.msDeleteDifference && GetDifferenceType(sourceFile) != DifferenceTypes.msNoChanges;
                                    }
                                    break;
                                }
                        }
                    }

                    mCanEditValue[sourceFile] = new CachedBool(isValueEditable);
                }

                return mCanEditValue[sourceFile].Value;
            }
        }
    }
}
