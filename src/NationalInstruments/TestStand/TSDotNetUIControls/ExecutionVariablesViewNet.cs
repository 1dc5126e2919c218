/*
 * Implements the variables view shown while an execution runs. The view class supplies the
 * columns, the default-expanded groups, the per-row ExecutionViewData objects and a refresh that
 * preserves view state. A full RefreshViews captures scroll position, selection and expansion,
 * rebuilds the tree, and then reapplies that captured state. The value and type columns and
 * ExecutionViewData decide which rows can be edited and how edits are written. Each value edit is
 * bracketed by OnEditingFile and OnFileEdited on the owning control. BuildIndicesForGotoLocation
 * turns a Location into a path of child indices from the root, so that a location can be found in
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using DragonNet;

using NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet;

using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Exposed to COM under a fixed GUID and ProgId, raising the DVariablesViewNet events, with no
    /// class interface generated for it.
    /// </summary>
    [
        Guid("A719361B-15AD-4c97-8AA9-58A92C48DE7E"),
        ComSourceInterfaces(typeof(DVariablesViewNet)),
        ClassInterface(ClassInterfaceType.None),
        ProgId("NationalInstruments.TestStand.TSDotNetUIControls.ExecutionVariablesViewNet"),
        ComVisible(true)
    ]
    public class ExecutionVariablesViewNet : VariablesViewNet
    {
        /// <summary>
        /// Selection captured by the last full refresh. It is kept while the tree is empty, so it
        /// can be reapplied once items return.
        /// </summary>
        private VariablesViewNet.SelectionStates mOldSelection;
        public VariablesViewNet.SelectionStates OldSelection
        {
            get { return mOldSelection; }
            set { mOldSelection = value; }
        }

        /// <summary>
        /// Expansion state captured by the last full refresh. Like mOldSelection, it is not
        /// overwritten while the root has no children.
        /// </summary>
        private NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet.ExpandedState mOldExpansion;
        public NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet.ExpandedState OldExpansion
        {
            get { return mOldExpansion; }
            set { mOldExpansion = value; }
        }

        /// <summary>
        /// Scroll position captured only when the root has children; until the first such capture
        /// it stays at the default (0,0).
        /// </summary>
        private Point mOldScrollPosition;
        public Point OldScrollPosition
        {
            get { return mOldScrollPosition; }
            set { mOldScrollPosition = value; }
        }

        /// <summary>
        /// Top-level groups expanded on first display. The getter hands out this same set instance,
        /// so a caller that changes the set changes this view.
        /// </summary>
        private ISet<string> mIdentifiersExpandedByDefault =
            new HashSet<string>(new string[] { "Locals", "Parameters", "FileGlobals" });
        /// <summary>
        /// Undo and the panel's automatic state handling are turned off; RefreshViews saves and
        /// restores scroll, selection and expansion itself.
        /// </summary>
        public ExecutionVariablesViewNet()
        {
            SupportUndo = false;
            WndPropertyPanel.AutomaticStateHandling = false;
        }

        public override ISet<string> IdentifiersExpandedByDefault
        {
            get
            {
                return mIdentifiersExpandedByDefault;
            }
        }

        /// <summary>
        /// Defines four columns with widths 230, 150, 155 and 90 at indices 0 to 3. Only the name
        /// column's header comes from the caller; the others are read from engine resource strings.
        /// </summary>
        public override VariablesViewColumn[] InitializeAndGetColumns(Engine engine, string nameColumnString)
        {
            return new VariablesViewColumn[]
            {
                new ExecutionNameColumn(engine, nameColumnString, 230, true, 0),
                new ExecutionValueColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "VALUE_COLUMN"), 150, true, 1),
                new ExecutionTypeColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "TYPE_COLUMN"), 155, true, 2),
                new CommentColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "COMMENT_COLUMN"), 90, true, 3)
            };
        }

        /// <summary>
        /// A value-only refresh defers to the base class. If it throws, the method retries as a
        /// full rebuild. An exception during a full rebuild is passed to the panel's
        /// HandleException and is not rethrown.
        /// </summary>
        public override void RefreshViews(bool valueChangeOnly)
        {
            try
            {
                if (valueChangeOnly)
                {
                    base.RefreshViews(valueChangeOnly);
                }
                else
                {
                    using (new WndPropertyPanel.AutoUpdate(WndPropertyPanel))
                    {
                        // State is captured only from a populated tree. If a refresh happens while
                        // the tree is empty, the last saved state survives and is reapplied once
                        // items reappear.
                        if (mRoot.GetNumChildren() > 0)
                            mOldScrollPosition = WndPropertyPanel.ScrollPosition;
                        // The null check makes the very first refresh capture some state even when
                        // the root is empty, so the restore calls below receive a value.
                        if (mOldSelection == null || mRoot.GetNumChildren() > 0)
                            mOldSelection = GetSelectionState();
                        if (mOldExpansion == null || mRoot.GetNumChildren() > 0)
                            mOldExpansion = GetExpandedStateEx();
                        // Rebuild recreates the items, which is why state is read before it.
                        // Expansion is restored before selection so that rows inside expanded
                        // groups exist when the selection is reapplied.
                        Rebuild();
                        RestoreExpandedStateEx(mOldExpansion);
                        RestoreSelectionState(mOldSelection);
                        WndPropertyPanel.ScrollPosition = mOldScrollPosition;
                    }
                }
            }
            catch (Exception e)
            {
                // A failed value-only refresh falls back to a full rebuild. That recursive call
                // has valueChangeOnly false, so a second failure reaches HandleException and does
                // not recurse again.
                if (valueChangeOnly)
                    RefreshViews(false);
                else
                    WndPropertyPanel.HandleException("ExecutionVariablesViewNet.RefreshViews", e);
            }
        }

        /// <summary>
        /// Walks from the property at the location's path up through its parents and prepends one
        /// index per level, so the list ends up ordered root-first. It finishes by prepending the
        /// index of the top-level group that owns the walk's endpoint.
        /// </summary>
        public override List<int> BuildIndicesForGotoLocation(PropertyObjectFile file, Location location, out bool propertyIsHidden)
        {
            PropertyObject propertyObject = Root.PropertyObject.GetPropertyObject(location.BaseAttributesPath, 0);
            List<int> list = new List<int>();
            propertyIsHidden = false;
            // Stops at a step, at a direct child of a sequence, at a direct child of a sequence
            // file's child, or at an object with no parent or grandparent. The object it stops on
            // selects the top-level group below.
            while (propertyObject.Parent != null && !(propertyObject.Parent is Sequence) && !(propertyObject is Step) && propertyObject.Parent.Parent != null && !(propertyObject.Parent.Parent is SequenceFile))
            {
                // An array element contributes its offset inside the parent array. For example,
                // element [2] of a local array prepends that element's array offset.
                if (MiscUtil.IsArrayElement(propertyObject))
                {
                    string location2 = propertyObject.GetLocation(propertyObject.Parent);
                    list.Insert(0, propertyObject.Parent.GetArrayOffset("", 0, location2));
                }
                else
                {
                    int subPropertyIndex = propertyObject.Parent.GetSubPropertyIndex("", 0, propertyObject.Name);
                    // When hidden properties are not shown and this property or its parent is
                    // hidden, the path so far is discarded and the walk goes on from the parent.
                    // The result then points at the nearest visible ancestor, and the selection
                    // range is cleared so no hidden text is highlighted.
                    if (!ShowHiddenProperties() && (IsPropertyHidden(propertyObject) || IsPropertyHidden(propertyObject.Parent)))
                    {
                        list.Clear();
                        propertyObject = propertyObject.Parent;
                        propertyIsHidden = true;
                        location.SelStart = 0;
                        location.SelLength = 0;
                        continue;
                    }
                    list.Insert(0, subPropertyIndex);
                }
                propertyObject = propertyObject.Parent;
            }
            // Maps the walk's endpoint to a root group. The globals file maps to StationGlobals,
            // FileGlobalDefaults to FileGlobals, a step to Step and a sequence to RunState;
            // anything else is looked up by its own name.
            if (location.FileId == Engine.GlobalsFile.Id)
            {
                list.Insert(0, Root.PropertyObject.GetSubPropertyIndex("", 0, StationGlobals));
            }
            else if (propertyObject.Name == "FileGlobalDefaults")
            {
                list.Insert(0, Root.PropertyObject.GetSubPropertyIndex("", 0, FileGlobals));
            }
            else if (propertyObject is Step)
            {
                list.Insert(0, Root.PropertyObject.GetSubPropertyIndex("", 0, Step));
            }
            else if (propertyObject is Sequence)
            {
                list.Insert(0, Root.PropertyObject.GetSubPropertyIndex("", 0, RunState));
            }
            else
            {
                list.Insert(0, Root.PropertyObject.GetSubPropertyIndex("", 0, propertyObject.Name));
            }
            return list;
        }

        /// <summary>
        /// Every row of this view is backed by an ExecutionViewData, which carries the
        /// execution-specific editing rules.
        /// </summary>
        public override VariablesViewData CreateData(VariablesViewData parentData, PropertyObject propertyObject)
        {
            return new ExecutionViewData(parentData, propertyObject, this);
        }

        protected override string SortSettingKeyName
        {
            get
            {
                // If this specific custom VariablesViewNet sub-class doesn't override the SortSettingKey
                // then use the value for the base 'VariablesViewNet' class, so that we don't use
                // our own default any more.
                if (GetType() == typeof(ExecutionVariablesViewNet))
                    return typeof(VariablesViewNet).Name;
                else
                    return base.SortSettingKeyName;
            }
        }
    }

    [
        ComVisible(false)
    ]
    public class ExecutionNameColumn : NameColumn
    {
        public ExecutionNameColumn(Engine engine, string name, int width, bool inPlaceEditable, int index)
            : base(engine, name, width, inPlaceEditable, index)
        {

        }

        /// <summary>
        /// Insertion lines and group rows that have no group image get no in-place editor. Other
        /// rows get an icon-and-text editor, with a button added when the item has visible
        /// attributes.
        /// </summary>
        public override InputWindowType GetInputWindow(VariablesViewData data)
        {
            if (data.IsInsertionLine || (data.IsGroupName && GetGroupImage(data) == -1))
                return InputWindowType.None;
            else if (data.HasVisibleAttributesForButton())
                return InputWindowType.IconTextButtonInputWindow;
            else
                return InputWindowType.IconTextInputWindow;
        }
    }

    [
        ComVisible(false)
    ]
    public class ExecutionTypeColumn : TypeColumn
    {
        public ExecutionTypeColumn(string name, int width, bool inPlaceEditable, int index)
            : base(name, width, inPlaceEditable, index)
        {

        }

        /// <summary>
        /// The button element only yields a tooltip shown at the cursor. Insertion lines and most
        /// group rows show no type; the Step and ThisContext groups still show theirs.
        /// </summary>
        public override string GetStringValue(VariablesViewData data, TIWValueArgs args)
        {
            if (args.ControlID == ElementId.kDgnButtonBase)
            {
                args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                return MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "CHANGE_TYPE");
            }

            if (data.IsInsertionLine)
                return "";

            if (data.IsGroupName && data.PropertyObject.Name != "Step" && data.PropertyObject.Name != "ThisContext")
                return "";

            return data.PropertyObject.GetTypeDisplayString("", 0);
        }
    }

    [
        ComVisible(false)
    ]
    public class ExecutionValueColumn : ValueColumn
    {
        public ExecutionValueColumn(string name, int width, bool inPlaceEditable, int index)
            : base(name, width, inPlaceEditable, index)
        {

        }
        /// <summary>
        /// If OnEditingFile declines the edit, nothing is written and true is returned. Only string
        /// and number values are written, yet OnFileEdited is raised after any type. A COMException
        /// from the write is shown to the user, and false is returned.
        /// </summary>
        public override bool SetStringValue(VariablesViewData data, string str, TIWValueArgs args)
        {
            PropertyObject[] props = { data.PropertyObject };
            if (data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.EditKind_Other, props)))
            {
                try
                {
					switch (data.PropertyValueType)
					{
						case PropertyValueTypes.kTSPropValueType_String:
							data.PropertyObject.SetValString("", 0, str);
							break;
						case PropertyValueTypes.kTSPropValueType_Number:
							data.PropertyObject.SetValString("", 64, str);
							break;
					}
                    data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.EditKind_Other, props));
                    return true;
                }
                catch (COMException ex)
                {
                    MiscUtil.DisplayException(data.VariablesViewControl.Engine, ex);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Every value that is not a numeric enum is treated as a boolean, which requires itemValue
        /// to be a boxed int; zero means false. The method returns true whether the edit was
        /// declined, cancelled or done.
        /// </summary>
        public override bool SetObjectValue(VariablesViewData data, object itemValue, TIWValueArgs args)
        {
            PropertyObject[] props = { data.PropertyObject };
            if (data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.EditKind_Other, props)))
            {
                bool isObject;
                bool isArray;
                string typeName;
                if (data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName) != PropertyValueTypes.kTSPropValueType_NumericEnum)
                {
                    data.PropertyObject.SetValBoolean("", 0, ((int)itemValue) != 0);
                }
                else
                {
                    // A null itemValue on an enum opens the edit dialog on a clone. Cancelling
                    // leaves the real property unchanged, and only an OK writes the clone back and
                    // refreshes the view.
                    if (itemValue == null)
                    {
                        //drop down is not available in non-editing mode, 
                        //so bring up the appropriate dialog
                        PropertyObject clone = data.PropertyObject.Clone("", 0x28000000);
                        EditEnumValueDialog dlg = new EditEnumValueDialog(clone, data.VariablesViewControl.Engine);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            data.PropertyObject.SetValVariant("", 24, clone);
                            data.VariablesViewControl.RefreshViews(false);
                        }
                    }
                    else
                    {
                        data.PropertyObject.SetValVariant("", 0, itemValue);
                        data.VariablesViewControl.RefreshViews(false);
                    }
                }
                data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.EditKind_Other, props));
            }
            return true;
        }
    }
    [
        ComVisible(false)
    ]
    public class FrameExpandedState
    {
        private int mFrameID;
        public int FrameID
        {
            get { return mFrameID; }
        }

        private VariablesViewNet.ExpandedState mExpandedState;
        public VariablesViewNet.ExpandedState ExpandedState
        {
            get { return mExpandedState; }
        }
        public FrameExpandedState(int frameID, VariablesViewNet.ExpandedState expandedState)
        {
            mFrameID = frameID;
            mExpandedState = expandedState;
        }
    }
    [
        ComVisible(false)
    ]
    public class FrameExpandedStateEx
    {
        private int mFrameID;
        public int FrameID
        {
            get { return mFrameID; }
        }

        private NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet.ExpandedState mExpandedState;
        public NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet.ExpandedState ExpandedState
        {
            get { return mExpandedState; }
        }
        public FrameExpandedStateEx(int frameID, NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet.ExpandedState expandedState)
        {
            mFrameID = frameID;
            mExpandedState = expandedState;
        }
    }

    [
        ComVisible(false)
    ]
    public class ExecutionViewData : VariablesViewData
    {
        public ExecutionViewData(VariablesViewData parentData, PropertyObject thisPropertyObject, VariablesViewNet variablesViewControl)
            : base(parentData, thisPropertyObject, variablesViewControl)
        {

        }

        /// <summary>
        /// Null until IsShared is first read; after that the computed answer is kept for the
        /// lifetime of this row.
        /// </summary>
        private CachedBool mIsShared;
        public override bool IsShared
        {
            get
            {
                if (mIsShared == null)
                {
                    bool shared = false;
                    // An alias object with either bit of 0x60000 set is shared. Any other row
                    // inherits the answer from its parent row, so every descendant of a shared
                    // alias is reported as shared.
                    if (PropertyObject != null && PropertyObject.IsAliasObject("", 0) && (PropertyObject.GetFlags("", 0) & 0x60000) != 0)
                    {
                        shared = true;
                    }
                    else
                    {
                        if (GetParentData() is VariablesViewData parentVariablesViewData)
                        {
                            shared = parentVariablesViewData.IsShared;
                        }
                    }

                    mIsShared = new CachedBool(shared);
                }
                return mIsShared.Value;
            }
        }

        /// <summary>
        /// Besides the rules in the existing comment, insertion lines, group rows and shared rows
        /// are never editable, and OnCanEditFile on the owning control can veto any edit.
        /// </summary>
        public override bool GetIsEditable(bool excludeFlags, bool excludeAliases)
        {
            PropertyObject[] props = { PropertyObject };
            // Every condition must hold for the item to be editable. PropFlags_ReadOnly blocks editing
            // unless excludeFlags is set, and aliases block it unless excludeAliases is set.
            // StationGlobals can be edited only while no executions are running, and the current
            // user needs the EditRuntimeVariables privilege.
            if (!IsInsertionLine &&
                (excludeFlags || (PropertyObject.GetFlags("", 0) & PropertyFlags.PropFlags_ReadOnly) == 0) &&
                !IsGroupName && VariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, EditKinds.EditKind_Border, props)) &&
                !IsShared &&
                (excludeAliases || !IsAliasOrAliasArrayElement) &&
                (GroupName != "StationGlobals" || VariablesViewControl.NumberRunningExecutions == 0) &&
                VariablesViewControl.Engine.CurrentUserHasPrivilege("EditRuntimeVariables"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Validates the location's path against the view's root. A hidden target clears the
        /// selection range in the location. Any exception is reported as false with indices left
        /// null.
        /// </summary>
        public override bool HasLocation(Location location, out bool propertyIsHidden, out List<int> indices)
        {
            indices = null;
            propertyIsHidden = false;
            try
            {
                bool valid = PropertyObjectUtilities.ValidateLocation(
                    VariablesViewControl.Root.PropertyObject,
                    location.BaseAttributesPath,
                    location.BaseAttributesPath,
                    VariablesViewControl.Engine,
                    out propertyIsHidden,
                    out indices);

                if (propertyIsHidden)
                {
                    location.SelStart = 0;
                    location.SelLength = 0;
                }
                return valid;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The view shows a running execution's data, so these three properties fix deletion,
        /// renaming and insertion to false for every row.
        /// </summary>
        public override bool IsDeletable
        {
            get
            {
                return false;
            }
        }
        public override bool IsRenameable
        {
            get
            {
                return false;
            }
        }
        public override bool AcceptsInsertions
        {
            get
            {
                return false;
            }
        }
    }
}
