/*
 * Draws and edits the name cell of each row in the Property Loader variables view. A cell can show
 * a type icon, a three-state check box image, a button that selects a property's entire hierarchy,
 * or, for children of an "Expressions" node, an expression editor with browse and evaluate
 * buttons. GetInputWindow picks the cell layout from the row, and GetImages, GetStringValue,
 * CreateInputWindow and InputWindowEvent branch on that layout or on the element id being drawn or
 * clicked. Check states, hierarchy selection, view, filter and operation all come from the shared
 * mCache on the owning view control. Clicks and edits write back through UpdateCheckedState,
 * ModifyEntireHierarchy or RenameExpression, then refresh or rebuild the view so the new state is
 * drawn.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Extends the plain name column with check box and hierarchy icons, and makes only expression
    /// rows editable. It reads and updates selection state only through the cache of the
    /// PropertyLoaderVariablesView passed to the constructor.
    /// </summary>
    public class NameCheckBoxColumn : NameColumn
    {
        #region Private Fields

        /// <summary>
        /// Plain type icon indices into the shared TSImages.ImageList, looked up once by key in the
        /// constructor; a key that is not in the list yields -1.
        /// </summary>
        private int mBoolIconIndex;
        private int mInteger64IconIndex;
        private int mUnsignedInteger64IconIndex;
        private int mNumberIconIndex;
        private int mStringIconIndex;
        private int mRefIconIndex;
        private int mArrayIconIndex;
        private int mContainerIconIndex;
        private int mEnumIconIndex;
        /// <summary>
        /// Alternate type icons used instead of the plain ones when the row, or one of its parents,
        /// has its entire hierarchy selected in the cache.
        /// </summary>
        private int mBoolIconIndexForEntireHierarchy;
        private int mInteger64IconIndexForEntireHierarchy;
        private int mUnsignedInteger64IconIndexForEntireHierarchy;
        private int mNumberIconIndexForEntireHierarchy;
        private int mStringIconIndexForEntireHierarchy;
        private int mRefIconIndexForEntireHierarchy;
        private int mArrayIconIndexForEntireHierarchy;
        private int mContainerIconIndexForEntireHierarchy;
        private int mEnumIconIndexForEntireHierarchy;
        private int mLockedIconIndex;
        private int mSequenceIconIndex;
        /// <summary>
        /// Used to find the Components folder that the check box icon files are loaded from.
        /// </summary>
        private Engine mEngine;
        /// <summary>
        /// Owner view; its mCache holds every check, hierarchy, view and filter state this column
        /// reads or changes.
        /// </summary>
        private PropertyLoaderVariablesView mVariablesViewControl;
        /// <summary>
        /// The image list and image made for the most recent check box cell; both are kept only so
        /// the next GetImages call can dispose them before making new ones.
        /// </summary>
        private ImageList mCheckBoxImageList;
        private Image mCheckBoxImage;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the grid settings to the base name column and keeps the engine and view for
        /// later. All icon indices are resolved here, so GetImages only compares and copies
        /// integers for the common type icons.
        /// </summary>
        public NameCheckBoxColumn(PropertyLoaderVariablesView variablesViewControl, Engine engine, string name, int width, bool inPlaceEditable, int index)
            : base(engine, name, width, inPlaceEditable, index)
        {
            mEngine = engine;
            mVariablesViewControl = variablesViewControl;
            // Must run before any IndexOfKey call below, because every lookup reads
            // TSImages.ImageList.
            TSImages.Initialize(engine);
            mBoolIconIndex = TSImages.ImageList.Images.IndexOfKey("bool.ico");
            mInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey("ni_int64.ico");
            mUnsignedInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey("ni_uint64.ico");
            mNumberIconIndex = TSImages.ImageList.Images.IndexOfKey("num.ico");
            mStringIconIndex = TSImages.ImageList.Images.IndexOfKey("str.ico");
            mRefIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_ref.ico");
            mArrayIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_array.ico");
            mContainerIconIndex = TSImages.ImageList.Images.IndexOfKey("object.ico");
            mEnumIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_enum.ico");
            // Keys with a folder prefix, such as the NI_UIControls and PropertyLoader icons, must
            // match the key exactly, prefix included, or the index is -1.
            mSequenceIconIndex = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqNorml.ico");
            mLockedIconIndex = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\LockedObject.ico");
            mBoolIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\BoolEntireHierarchy.ico");
            mInteger64IconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\Int64EntireHierarchy.ico");
            mUnsignedInteger64IconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\Uint64EntireHierarchy.ico");
            mNumberIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\NumEntireHierarchy.ico");
            mStringIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\StrEntireHierarchy.ico");
            mRefIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\RefEntireHierarchy.ico");
            mArrayIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\ArrayEntireHierarchy.ico");
            mContainerIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\ContEntireHierarchy.ico");
            mEnumIconIndexForEntireHierarchy = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\EnumEntireHierarchy.ico");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the image list and image indices for one element of a row's name cell. Branches are
        /// tried in order: expression edit rows get their two button icons, then the hierarchy
        /// button gets its icon, then type icons are chosen, and last the check box image is built.
        /// Each branch that finishes its work returns at once, so a row never gets icons from two
        /// branches in one call.
        /// </summary>
        public override void GetImages(VariablesViewData data, TIWImageArgs args)
        {
            args.ImageList = TSImages.ImageList;

            // it is possible for a row to show an icon and a check-box icon when it really should only show one of them.  This occurrs because the row
            // has two separate icons (one belongs to the NameColumn and one belongs to the CheckBox column and entire hierarchy column) and they appear next to each other.
            // This is the only way to have an icon show and a subtext icon show on the same row.

            bool isArray;
            bool isReadOnly;
            string typeName;

            // With an empty lookup string this reports on the row's own object: its value type,
            // whether it is an array, and its type name, which are all used further down.
            PropertyValueTypes propertyValueType = data.PropertyObject.GetType("", 0, out isReadOnly, out isArray, out typeName);

            // The representation is only used to tell Int64 and UInt64 numbers apart from other
            // numbers.
            PropertyRepresentations representation = data.PropertyObject.GetPropertyObject("", 0).Type.Representation;

            // If the property object is being edited and is an expression, show the two buttons on the right side.
            int index = -1;
            // Expression rows show the browse icon on the base button and the evaluate icon on
            // button 1; for any other element the index stays -1 when it is added.
            if (GetInputWindow(data) == InputWindowType.ExpressionEditInputWindow)
            {
                // If this is the "browse..." button, show an ellipsis icon.
                if (args.ctlId == ElementId.kDgnButtonBase)
                {
                    index = TSImages.ImageList.Images.IndexOfKey("statement.ico");
                }
                else if (args.ctlId == ElementId.kDgnButton1)  // Else if this is the "evaluate" button, show the evaluate icon.
                {
                    index = TSImages.ImageList.Images.IndexOfKey("CheckExpr.ico");
                }

                args.ImageIndices.Add(index);
                return;
            } 

            // On rows that are not being edited as expressions, the base button is the "select
            // entire hierarchy" button, so it always gets the hierarchy icon whatever the row's
            // type.
            if (args.ControlID == ElementId.kDgnButtonBase)
            {
                index = TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\EntireHierarchy.ico");
                args.ImageIndices.Add(index);
                return;
            }

            // Else show the icons based on type.

            if (args.ctlId == ElementId.kDgnImage1 || IsExpressionParent(data) || !mVariablesViewControl.mCache.ShouldShowCheckBox(data.PropertyObject))
            {
                // Type icons are shown for the kDgnImage1 element, for the Expressions parent row,
                // and for every element of rows the cache gives no check box. A locked row that is
                // not a parameter shows the lock icon ahead of all other cases.
                if (data.IsLocked && !data.IsParameter)
                {
                    index = mLockedIconIndex;
                }
                else if (data.IsGroupName)
                {
                    // Group header rows use the base column's group image; a -1 result means no
                    // icon is inserted below.
                    index = GetGroupImage(data);
                }
                else if (data.PropertyObject.IsTypeDefinition && data == data.GetRootObjectInGroup() && !data.IsShared)
                {
                    // Only the root row of a type definition that is not shared gets a type
                    // category icon; other rows in the type fall through to the value type switch.
                    switch (data.PropertyObject.TypeCategory)
                    {
                        case TypeCategories.TypeCategory_StepType:
                            // A step type names its own icon; if that name is not a key in the
                            // list, the generic step type icon is used instead.
                            index = TSImages.ImageList.Images.IndexOfKey(((StepType)data.PropertyObject.GetPropertyObject("", 0)).IconName);
                            if (index == -1)
                            {
                                // The image for the given step type icon wasn't found so use the default step type icon.
                                index = TSImages.ImageList.Images.IndexOfKey("ni_steptype.ico");
                            }
                            break;
                        case TypeCategories.TypeCategory_TypePalette:
                            index = TSImages.ImageList.Images.IndexOfKey("ni_CustomType.ico");
                            break;
                        case TypeCategories.TypeCategory_Standard:
                            index = TSImages.ImageList.Images.IndexOfKey("ni_stdtype.ico");
                            break;
                        default:
                            index = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                            break;
                    }
                    // For the base image element, an overlay is added when the file's type usage
                    // list holds this type and marks it as attached to the file. It is added
                    // before the type icon, but the Insert at index 0 further down puts the type
                    // icon in front of it.
                    if (args.ControlID == ElementId.kDgnImageBase && data.File != null && data.File.TypeUsageList.GetTypeIndex(data.PropertyObject.Name) != -1 && data.File.TypeUsageList.GetIsTypeAttachedToFile(data.File.TypeUsageList.GetTypeIndex(data.PropertyObject.Name)))
                    {
                        args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("overlay.ico"));
                    }
                }
                else
                {
                    // Details can be null for objects the cache does not track; the hierarchy flag
                    // is then false and the plain icons are used.
                    PropertyObjectDetails objectDetails = mVariablesViewControl.mCache.GetDetails(data.PropertyObject);
                    // True when this row selected its own hierarchy or inherits the choice from a
                    // parent; either case swaps in the hierarchy icon variant.
                    bool isEntireHierarchySelected = objectDetails != null && (objectDetails.EntireHierarchySelected || objectDetails.ParentHasEntireHierarchySelected);

                    switch (propertyValueType)
                    {
                        case PropertyValueTypes.PropValType_Boolean:
                            index = (isEntireHierarchySelected) ?
                                mBoolIconIndexForEntireHierarchy :
                                mBoolIconIndex;
                            break;
                        case PropertyValueTypes.PropValType_Number:
                            // Number icons depend on representation. For example, a UInt64 number
                            // whose parent has the entire hierarchy selected gets
                            // mUnsignedInteger64IconIndexForEntireHierarchy, while a double with
                            // nothing selected gets mNumberIconIndex.
                            switch (representation)
                            {
                                case PropertyRepresentations.PropRep_Int64:
                                    index = (isEntireHierarchySelected) ?
                                        mInteger64IconIndexForEntireHierarchy :
                                        mInteger64IconIndex;
                                    break;
                                case PropertyRepresentations.PropRep_UInt64:
                                    index = (isEntireHierarchySelected) ?
                                        mUnsignedInteger64IconIndexForEntireHierarchy :
                                        mUnsignedInteger64IconIndex;
                                    break;
                                default:
                                    index = (isEntireHierarchySelected) ?
                                        mNumberIconIndexForEntireHierarchy :
                                        mNumberIconIndex;
                                    break;
                            }
                            break;
                        case PropertyValueTypes.PropValType_Enum:
                            index = (isEntireHierarchySelected) ?
                                mEnumIconIndexForEntireHierarchy :
                                mEnumIconIndex;
                            break;
                        case PropertyValueTypes.PropValType_Reference:
                            index = (isEntireHierarchySelected) ?
                                mRefIconIndexForEntireHierarchy :
                                mRefIconIndex;
                            break;
                        case PropertyValueTypes.PropValType_String:
                            index = (isEntireHierarchySelected) ?
                                mStringIconIndexForEntireHierarchy :
                                mStringIconIndex;
                            break;
                        case PropertyValueTypes.PropValType_Container:
                            // Containers are checked in order: steps use their own small icon
                            // index, sequences use a sequence icon, then arrays, "User" objects
                            // and finally any other container. Only the array and plain container
                            // cases have a hierarchy variant.
                            if (data.PropertyObject is Step)
                            {
                                index = (data.PropertyObject as Step).SmallIconIndex;
                                break;
                            }
                            else if (data.PropertyObject is Sequence)
                            {
                                // A sequence that belongs to a file gets an icon for its effective
                                // type, such as callback or entry point; a sequence with no file
                                // always gets the normal sequence icon.
                                if ((data.PropertyObject as Sequence).SequenceFile != null)
                                {
                                    switch ((data.PropertyObject as Sequence).GetEffectiveType())
                                    {
                                        case SequenceTypes.SeqType_Callback:
                        index = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqCalbk.ico");
                        break;
                    case SequenceTypes.SeqType_CfgEntryPoint:
                        index = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqCfgPt.ico");
                        break;
                    case SequenceTypes.SeqType_ExeEntryPoint:
                        index = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqExePt.ico");
                        break;
                    case SequenceTypes.SeqType_Reserved:
                        index = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqReserved.ico");
                        break;
                    default:
                        index = mSequenceIconIndex;
                        break;
                }
                                }
                                else
                                {
                                    index = mSequenceIconIndex;
                                }
                            }
                            else if (isArray)
                            {
                                index = (isEntireHierarchySelected) ?
                                    mArrayIconIndexForEntireHierarchy :
                                    mArrayIconIndex;
                            }
                            else if (typeName == "User")
                            {
                                // A User object under the localized Users group gets the user
                                // icon; one under any other group, such as user templates, gets
                                // the template icon.
                                if (data.GroupName == MiscUtil.RString(data.VariablesViewControl.Engine,
                                    "SEQEDIT_USER_DOC", "USERS"))
                                {
                                    index = TSImages.ImageList.Images.IndexOfKey("ni_user.ico");
                                }
                                else
                                {
                                    index = TSImages.ImageList.Images.IndexOfKey("ni_UsrTemplate.ico");
                                }
                            }
                            else
                            {
                                index = (isEntireHierarchySelected) ?
                                    mContainerIconIndexForEntireHierarchy :
                                    mContainerIconIndex;
                            }
                            break;
                        default:
                            // Any other value type gets no image list; index stays -1, so nothing
                            // is inserted below.
                            args.ImageList = null;
                            break;
                    }
                }

                // Inserting at 0 keeps the type icon first even when the overlay was added above.
                if (index != -1)
                {
                    args.ImageIndices.Insert(0, index);
                    return;
                }
            }
            else if (args.ctlId == ElementId.kDgnImageBase)
            {
                // The check-box images are loaded from the Components\Icons folder on every call,
                // into a fresh ImageList. Index 0 is therefore always the single image that was
                // just added. If the file is missing, Image.FromFile throws, so nothing draws for
                // this cell. The list and image made for the previous cell are drawn by then, so
                // they are disposed here.
                string imagePath = (mEngine.GetTestStandPath(TestStandPaths.TestStandPath_Components) + @"\Icons\").Replace('\\', System.IO.Path.DirectorySeparatorChar);
                mCheckBoxImageList?.Dispose();
                mCheckBoxImage?.Dispose();
                args.ImageList = mCheckBoxImageList = new ImageList();

                // A row with no property object is drawn unchecked without asking the cache.
                PropertySelectorCheckedState state = PropertySelectorCheckedState.UnChecked;
                if (data.PropertyObject != null)
                {
                    state = mVariablesViewControl.mCache.GetCheckedState(data.PropertyObject);
                }

                // Checked and UnChecked each have their own file; every other state, such as
                // PartialChecked, draws the partial box.
                if (state == PropertySelectorCheckedState.Checked)
                {
                    args.ImageList.Images.Add(mCheckBoxImage = Image.FromFile(imagePath + @"PropertyLoader//box_checked.ico"));
                }
                else if (state == PropertySelectorCheckedState.UnChecked)
                {
                    args.ImageList.Images.Add(mCheckBoxImage = Image.FromFile(imagePath + @"PropertyLoader//box_unchecked.ico"));
                }
                else
                {
                    args.ImageList.Images.Add(mCheckBoxImage = Image.FromFile(imagePath + @"PropertyLoader//box_partial.ico"));
                }

                // Index 0 is correct because the list was created empty just above and has exactly
                // one image added.
                args.ImageIndices.Add(0);
            }
        }


                /// <summary>
                /// Returns the string representation of the object.
                /// </summary>
                public override string GetStringValue(VariablesViewData data, TIWValueArgs args)
                {
                    // For the base button the text is a tooltip shown at the cursor: browse text
                    // on expression rows, select hierarchy text on all other rows.
                    if (args.ControlID == ElementId.kDgnButtonBase)
        {
            args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;

            if (GetInputWindow(data) == InputWindowType.ExpressionEditInputWindow)
            {
                // Return "Browse Expression..." if this is an expression edit.  Else, it is the
                // property loader UI so it is the "Select Hierarchy" text.
                return MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "BROWSE_EXPRESSION");
            }

            return MiscUtil.RString(data.VariablesViewControl.Engine, "PROPERTY_SELECTOR_UI", "SELECT_HIERARCHY");
        }
                    
        // Else if the "evaluate expression" button is selected.
        else if (args.ControlID == ElementId.kDgnButton1)
        {
            // Button 1 only exists on expression rows, where it is the evaluate button.
            args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
            return MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "EVALUATE_EXPRESSION");
        }

        // Expression rows show the stored expression text, which is also the text the editor opens
        // with. Otherwise the actual-name view uses the base column, and any other view, or a
        // missing cache, gets the friendly name.
        if (this.IsExpression(data))
        {
            // return user entered expression
            return (data.PropertyObject as PropertyObject).GetValString("", 0);
        }
        else if (mVariablesViewControl.mCache != null && mVariablesViewControl.mCache.SelectedView == ViewOptions.ActualNames)
        {
            // use the base Name column to return the actual name
            return base.GetStringValue(data, args);
        }
        else 
        {
            // If the view isn't set to show actual names, return a user-friendly name for the object as the display
            // string value.
            return GetDisplayStringValue(data, args);
        }
                }

        /// <summary>
        /// Builds the friendly name shown when the view is not set to actual names. A few level 2
        /// containers are renamed, and insertion lines, array elements and ordinary rows each build
        /// their text differently. Marks for referenced, shared and selected steps are then
        /// appended outside drawing contexts. An empty result falls back to the base column's
        /// string.
        /// </summary>
        private string GetDisplayStringValue(VariablesViewData data, TIWValueArgs args)
        {
            // Because the files are given generic names like "TestSequenceFile1.seq" when you rename the sequence file or call LoadNew with no argument,
            // the sequences, filegolabls, and stationglobals objects should also be renamed to something less generic-sounding.
            if (data.GetLevel() == 2 && data.PropertyObject != null)
            {
                if (data.PropertyObject.Name == "Seq")
                {
                    return "Sequences";
                }
                else if (data.PropertyObject.Name == "FileGlobalDefaults")
                {
                    return "FileGlobals";
                }
                else if (data.PropertyObject.Name == "StationGlobalDefaults")
                {
                    return "StationGlobals";
                }
            }

            string objName;
            string objQualifier;
            string result = "";

            if (data.IsInsertionLine)
            {
                // An insertion line's parent must be a VariablesViewData, since its members are
                // read without a null check.
                VariablesViewData parentData = data.GetParentData() as VariablesViewData;
                if (parentData.AcceptsInsertions)
                {
                    string name = parentData.FieldName;
                    if (parentData.IsGroupName)
                    {
                        // Users and user template groups show a localized default name in the
                        // insertion text instead of the group's field name.
                        if (parentData.PropertyObject.Name == MiscUtil.RString(data.VariablesViewControl.Engine,
                            "SEQEDIT_USER_DOC", "USERS"))
                        {
                            name = MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL",
                                "USER_DEFAULT_NAME");
                        }
                        else if (parentData.PropertyObject.Name == MiscUtil.RString(data.VariablesViewControl.Engine,
                            "SEQEDIT_USER_DOC", "USER_TEMPLATES"))
                        {
                            name = MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL",
                                "USER_TEMPLATE_DEFAULT_NAME");
                        }
                    }
                    // The localized template's %1 is replaced with the name; for a parent whose
                    // field name is "Locals", the text contains "Locals" where %1 was.
                    result = MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL",
                        "INSERTION_LINE_TEXT").Replace("%1", name);
                }
                else
                {
                    result = MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL",
                        "EMPTY_LINE_TEXT");
                }
            }
            else if (data.IsArrayElement)
            {
                // Only isIndexable is used; it decides whether the element's own display name can
                // be shown next to its index.
                bool isReadOnly = false;
                bool isIndexable = false;
                MiscUtil.GetPropertyObjectType(data.PropertyObject, out isReadOnly, out isIndexable);
                if (isIndexable)
                {
                    // Drawing uses just the element's display name to keep the grid compact. Other
                    // contexts, such as tooltips, show the parent's index string, then a space,
                    // then the name. An element with an empty name shows only the index.
                    if (args.ValueContext == ValueContext.DrawingValue)
                    {
                        // reduce clutter on non-tooltip version of the array element
                        data.PropertyObject.GetDisplayNames("", 0, out objName, out objQualifier);
                        result = objName;
                    }
                    else if (data.PropertyObject.Name != "")
                    {
                        data.PropertyObject.GetDisplayNames("", 0, out objName, out objQualifier);
                        result = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index) + " " + objName;
                    }
                    else
                    {
                        result = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index);
                    }
                }
                else
                {
                    // Elements that are not indexable always show only the index string from the
                    // parent array.
                    result = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index);
                }
            }
            else
            {
                data.PropertyObject.GetDisplayNames("", 0, out objName, out objQualifier);
                result = objName;
                if (data.IsGroupName)
                {
                    // Locals and Parameters groups get the owning sequence's name in quotes, for
                    // example "Locals ('MainSequence')"; if the parent is not a Sequence nothing
                    // is appended.
                    if (result == "Locals" || result == "Parameters")
                    {
                        Sequence seq = data.PropertyObject.GetPropertyObject("", 0).Parent as Sequence;
                        if (seq != null)
                        {
                            result += " ('" + seq.Name + "')";
                        }
                    }
                    else if (result == "FileGlobals")
                    {
                        // FileGlobals gets the file's display name only when the object's parent
                        // is a SequenceContext whose sequence file can be read as a
                        // PropertyObjectFile.
                        SequenceContext context = data.PropertyObject.Parent as SequenceContext;
                        if (context != null)
                        {
                            PropertyObjectFile file = (PropertyObjectFile)context.SequenceFile.AsPropertyObjectFile();
                            if (file != null)
                            {
                                result += " ('" + file.DisplayName + "')";
                            }
                        }
                    }
                }
            }

            // The referenced and shared marks are only added outside drawing, so the drawn cell
            // text stays short while tooltips carry the extra detail.
            if (args.ValueContext != ValueContext.DrawingValue && data.IsReferencedObject)
            {
                result += " " + MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "REFERENCED_OBJECT");
            }
            if (args.ValueContext != ValueContext.DrawingValue && data.IsShared)
            {
                result += " " + MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SHARED_OBJECT");
            }
            // For steps, also show which steps are selected if this is the 'Step Groups' parent row
            if (args.ValueContext != ValueContext.DrawingValue && data.IsGroupName &&
                (data.PropertyObject.GetPropertyObject("", 0) as Step) != null && data.VariablesViewControl.SelectedSteps != null)
            {
                result += " (";
                int i = 0;
                foreach (Step step in data.VariablesViewControl.SelectedSteps)
                {
                    if (i > 0)
                    {
                        result += ", ";
                    }
                    result += "'" + step.Name + "'";
                    i++;
                }
                result += ")";
            }

            // If nothing above produced text, the base column's name is used, so no row is ever
            // drawn with an empty name from this method.
            if (string.IsNullOrEmpty(result))
            {
                result = base.GetStringValue(data, args);
            }

            return result;
        }

        /// <summary>
        /// Only expression rows can be edited in place; every other row is changed through its
        /// check box or hierarchy button.
        /// </summary>
        public override bool IsEditable(VariablesViewData data)
        {
            return IsExpression(data);
        }

        /// <summary>
        /// An expression is a level 3 row whose parent's name is "Expressions", compared without
        /// case. The parent must be a PropertyLoaderVariableData, because its PropertyObject is
        /// read without a null check.
        /// </summary>
        private bool IsExpression(VariablesViewData data)
        {
            if (data.PropertyObject == null)
            {
                return false;
            }

            if (MiscUtil.StringEqualsIgnoreCase((data.GetParentData() as PropertyLoaderVariableData).PropertyObject.Name, "Expressions")
                && data.GetLevel() == 3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the "Expressions" node itself at level 2; its children are the rows IsExpression
        /// accepts.
        /// </summary>
        private bool IsExpressionParent(VariablesViewData data)
        {
            if (data.PropertyObject != null && MiscUtil.StringEqualsIgnoreCase(data.PropertyObject.Name, "Expressions") && data.GetLevel() == 2)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Insertion lines are drawn in italics so they stand apart from real properties; all other
        /// rows are reset to the regular style.
        /// </summary>
        public override void GetTextAttributes(VariablesViewData data, TIWTextAttributes textAttr)
        {
            if (data.IsInsertionLine)
            {
                textAttr.fStyle = System.Drawing.FontStyle.Italic;
            }
            else
            {
                textAttr.fStyle = System.Drawing.FontStyle.Regular;
            }
        }

        /// <summary>
        /// Builds the in-place window for the layout GetInputWindow returns. The text windows
        /// differ only in their element counts: IconText gets (1, 1, 0), IconIconTextButton gets
        /// (2, 1, 1), and so on. The other three layouts create no window and return null.
        /// </summary>
        public override InputWindow CreateInputWindow(VariablesViewData data, TIWCreate createStruct)
        {
            InputWindow window = null;

            InputWindowType inputWindowType = GetInputWindow(data);
            switch (inputWindowType)
            {
                case InputWindowType.IconIconTextInputWindow:
                    window = new VariablesViewVariableTextInputWindow(
                        data.VariablesViewControl.Engine, createStruct,
                        new TIWEditorArgs(true, false, false), new TIWElementArgs(2, 1, 0));
                    break;
                case InputWindowType.IconIconTextButtonInputWindow:
                    window = new VariablesViewVariableTextInputWindow(
                        data.VariablesViewControl.Engine, createStruct,
                        new TIWEditorArgs(true, false, false), new TIWElementArgs(2, 1, 1));
                    break;
                case InputWindowType.IconTextInputWindow:
                    window = new VariablesViewVariableTextInputWindow(
                        data.VariablesViewControl.Engine, createStruct,
                        new TIWEditorArgs(true, false, false), new TIWElementArgs(1, 1, 0));
                    break;
                case InputWindowType.IconTextButtonInputWindow:
                    window = new VariablesViewVariableTextInputWindow(
                        data.VariablesViewControl.Engine, createStruct,
                        new TIWEditorArgs(true, false, false), new TIWElementArgs(1, 1, 1));
                    break;
                case InputWindowType.ExpressionEditInputWindow:
                    // Create the expression edit control with the ellipsis and "evaluate expression" buttons.
                    VariableExpressionTextInputWindowEx window2 = new VariableExpressionTextInputWindowEx(
                        createStruct,
                        new TIWExpressionEditArgs(data.ObjectContext, false, true),
                        new TIWElementArgs(0, 1, 2));

                    // The active control is used as an AxExpressionEdit without a null check, so
                    // it must be one for this window type.
                    var exprEdit = window2.ActiveControl as AxExpressionEdit;

                    // The browse dialog option is changed only when the row's sequence context has
                    // an execution.
                    if (data.VariablesViewControl.GetSequenceContext(data.PropertyObject).Execution != null)
                    {
                        exprEdit.BrowseExprDialogOptions = 2;
                    }

                    // Two editor buttons are added and then hidden; the grid's own button elements
                    // are what the user sees. InputWindowEvent clicks these hidden buttons by
                    // style 1 and 2 to run browse and evaluate.
                    exprEdit.Buttons.Insert(0, 1);
                    exprEdit.Buttons.Insert(1, 2);

                    exprEdit.Buttons.GetItem(0, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).Visible = false;
                    exprEdit.Buttons.GetItem(1, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).Visible = false;

                    window = window2;

                    // Setting this allows the new expressions to be saved if the user clicks outside of the Property Loader UI window.
                    // Without this, the field would be left empty if the user clicked outside the Properly Loader UI window without
                    // pressing Enter.
                    window.ActiveControl.Leave += LeaveEvent;
                    break;
                case InputWindowType.IconTextButtonButtonInputWindow:
                    break;
                case InputWindowType.VariableImageTextButtonInputWindow:
                    break;
                default:
                    break;
            }
            if (window != null)
            {
                // Every window created here, whatever its type, reports edit mode changes to
                // window_EditModeChanged.
                window.EditModeChanged += window_EditModeChanged;
            }
            return window;
        }

        /// <summary>
        /// When a user selects a different row or clicks outside the Property Loader UI before pressing enter, this
        /// event is fired and new expressions are saved.  This allows the Property Loader UI to not keep the focus on the
        /// expression edit field after the user clicks outside the Property Loader UI window.
        /// </summary>
        private void LeaveEvent(object sender, System.EventArgs e)
        {
            // Runs only when exactly one row is selected; with none or several selected, the typed
            // text is not saved.
            if (mVariablesViewControl.SelectedRows.IsAnyRowSelected && mVariablesViewControl.SelectedRows.Count == 1)
            {
                foreach (int selectedIndex in mVariablesViewControl.SelectedRows)
                {
                    // Only the expressions can be edited.
                    PropertyLoaderVariableData parentData = mVariablesViewControl.WndPropertyPanel.GetRowData(selectedIndex)
                        as PropertyLoaderVariableData;
                    // Only rows the view marks as renameable are saved. The sender is read as an
                    // ExprTextBoxEx, so this handler depends on the expression window's active
                    // control being that type.
                    if (parentData.IsRenameable)
                    {
                        // Args are passed as null; SetStringValue does not read them.
                        SetStringValue(parentData, (sender as ExprTextBoxEx).Text, null);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the text as the new expression for expression rows. Empty text and rows that are
        /// not expressions change nothing. The view is refreshed and true is returned in every
        /// case.
        /// </summary>
        public override bool SetStringValue(VariablesViewData data, String str, TIWValueArgs args)
        {
            if (IsExpression(data) && !String.IsNullOrEmpty(str))
            {
                if (data.PropertyObject != null)
                    mVariablesViewControl.mCache.RenameExpression(data.PropertyObject, str);
            }
            // Need to refresh to store changes
            mVariablesViewControl.Refresh();
            return true;
        }

        /// <summary>
        /// Returns enum for the type of window to display when the cell is clicked.
        /// </summary>
        public override InputWindowType GetInputWindow(VariablesViewData data)
        {
            // Insertion lines, and group rows with no group image, get no input window, so
            // clicking them opens no editor.
            if (data.IsInsertionLine || (data.IsGroupName && GetGroupImage(data) == -1))
            {
                return InputWindowType.None;
            }
            
            // Uses the same level 3 under "Expressions" test as IsExpression, but without its null
            // check on PropertyObject.
            if (MiscUtil.StringEqualsIgnoreCase((data.GetParentData() as PropertyLoaderVariableData).PropertyObject.Name, "Expressions")
                && data.GetLevel() == 3)
            {
                return InputWindowType.ExpressionEditInputWindow;
            }
            else
            {

                // The button variant of each layout is chosen only when IsButtonRequired allows
                // the hierarchy button on this row.
                bool singlePropertyFilterCase = IsButtonRequired(data);

                // Rows with no check box get one icon slot; rows with a check box get two, one for
                // the check box and one for the type icon.
                if (IsExpressionParent(data) || !mVariablesViewControl.mCache.ShouldShowCheckBox(data.PropertyObject))
                {
                    if (!singlePropertyFilterCase)
                    {
                        return InputWindowType.IconTextInputWindow;
                    }
                    else
                    {
                        return InputWindowType.IconTextButtonInputWindow;
                    }
                }
                else
                {
                    if (!singlePropertyFilterCase)
                    {
                        return InputWindowType.IconIconTextInputWindow;
                    }
                    else
                    {
                        return InputWindowType.IconIconTextButtonInputWindow;
                    }                    
                }
            }
        }

        /// <summary>
        /// The hierarchy button is shown only in the actual-name or group-by-type views, with the
        /// show-all filter, during export and with no search text. The row must also be below level
        /// 2 and not be a sequence, a step or a direct child of a sequence. It must hold a named
        /// type or container as well. Any other row returns false.
        /// </summary>
        private bool IsButtonRequired(VariablesViewData data)
        {
            bool buttonRequired = false;

            if ((mVariablesViewControl.mCache.SelectedView == ViewOptions.ActualNames || mVariablesViewControl.mCache.SelectedView == ViewOptions.GroupByType) &&
                (mVariablesViewControl.mCache.SelectedFilter == FilterOptions.ShowAllProperties && mVariablesViewControl.mCache.Operation == PropertySelectorOperation.Export &&
                string.IsNullOrEmpty(mVariablesViewControl.mCache.SearchString) && data.GetLevel() != 1 && data.GetLevel() != 2 &&
                (data.PropertyObject as Sequence) == null && data.PropertyObject.Parent as Sequence == null && (data.PropertyObject as Step) == null))
            {
                if (data.PropertyValueType == PropertyValueTypes.PropValType_NamedType || data.PropertyValueType == PropertyValueTypes.PropValType_Container)
                {
                    // Once a parent already selects its whole hierarchy, the children hide their
                    // own button, because choosing it there would repeat the parent's choice. A row
                    // with no details in the cache gets no button either: choosing it needs them.
                    PropertyObjectDetails objectDetails = mVariablesViewControl.mCache.GetDetails(data.PropertyObject);
                    if (objectDetails != null && !objectDetails.ParentHasEntireHierarchySelected)
                    {
                        buttonRequired = true;
                    }
                }
            }

            return buttonRequired;
        }

        /// <summary>
        /// Handles clicks in the name cell. Expression rows forward their grid button clicks to the
        /// hidden editor buttons. Other rows toggle the check box or the hierarchy selection in the
        /// cache and then redraw.
        /// </summary>
        public override void InputWindowEvent(VariablesViewData data, TIWEvent iwEvent)
        {
            if (IsExpressionParent(data))
            {
                // The buttons should only be editable on the child items.
                return;
            }

            bool isArray, isReadOnly;
            string typeName; 
            // The type outputs are not used further on in this method.
            MiscUtil.GetPropertyObjectType(data.PropertyObject, out isArray, out isReadOnly, out typeName);

            if (IsExpression(data)) // If data is in expressions node
            {
                AxExpressionEdit exprEdit = iwEvent.InputWindow.ActiveControl as AxExpressionEdit;
                if (iwEvent.ctlId == ElementId.kDgnButtonBase)
                {
                    // The base button runs the editor button with style 1 and button 1 runs style
                    // 2, which matches the browse and evaluate icons that GetImages draws for
                    // these elements.
                    exprEdit.Buttons.GetItem(1, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByStyle).DoClick();
                }
                else if (iwEvent.ctlId == ElementId.kDgnButton1)
                {
                    exprEdit.Buttons.GetItem(2, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByStyle).DoClick();
                }
            }
            else // Otherwise data is in CheckBox area element 1
            {
                // A check box click needs a left-button IconClick on the base image element of a
                // row the cache shows a check box for; right clicks and type icon clicks are
                // ignored.
                if (iwEvent.Event == EventType.IconClick && iwEvent.ctlId == ElementId.kDgnImageBase &&
                    (iwEvent.EventData as MouseEventArgs).Button == MouseButtons.Left &&
                    mVariablesViewControl.mCache.ShouldShowCheckBox(data.PropertyObject))
                {
                    using (new AutoWaitCursor())
                    {
                        // Cycle through states
                        if (data.PropertyObject != null)
                        {
                            PropertySelectorCheckedState state = mVariablesViewControl.mCache.GetCheckedState(data.PropertyObject);
                            PropertySelectorCheckedState newState;

                            // A click always lands on Checked or UnChecked: a partial box becomes
                            // checked, and a checked box becomes unchecked. The partial state is
                            // only ever set by the cache.
                            if (state == PropertySelectorCheckedState.UnChecked || state == PropertySelectorCheckedState.PartialChecked)
                            {
                                newState = PropertySelectorCheckedState.Checked;
                            }
                            else
                            {
                                newState = PropertySelectorCheckedState.UnChecked;
                            }

                            mVariablesViewControl.mCache.UpdateCheckedState(data.PropertyObject, newState);
                        }

                        // if the ShowSelectedProperties filter is on then the list of properties needs to be rebuilt so the unchecked properties are removed.
                        // if this is not done, an array whose elements all become unchecked will still show up in Show Selected Properties mode (even though
                        // all of its elements are unchecked) until the tree gets redrawn.  The same thing goes for for structs whose members are all unchecked.
                        if (mVariablesViewControl.mCache.SelectedFilter == FilterOptions.ShowSelectedProperties)
                        {
                            // The existing comment applies here: Rebuild drops rows that no longer
                            // match, while Refresh below only redraws the rows already shown.
                            VariablesView.Rebuild();
                        }
                        else
                        {
                            VariablesView.Refresh();
                        }
                    }
                }
                else if (iwEvent.ControlID == ElementId.kDgnButtonBase && iwEvent.Event == EventType.ButtonClick &&
                    (iwEvent.EventData as MouseEventArgs).Button == MouseButtons.Left)
                {
                    using (new AutoWaitCursor())
                    {
                        // Cycle through states
                        if (data.PropertyObject != null)
                        {
                            // Toggles the row's entire-hierarchy flag in the cache, which also
                            // changes which icon variant GetImages picks for the row and its
                            // children.
                            if (mVariablesViewControl.mCache.IsEntireHierarchySelected(data.PropertyObject))
                            {
                                mVariablesViewControl.mCache.ModifyEntireHierarchy(data.PropertyObject, false);
                            }
                            else
                            {
                                mVariablesViewControl.mCache.ModifyEntireHierarchy(data.PropertyObject, true);
                            }

                            // Redraws so the hierarchy icons change at once; with a null property
                            // object nothing is changed and no redraw happens.
                            mVariablesViewControl.Refresh();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
