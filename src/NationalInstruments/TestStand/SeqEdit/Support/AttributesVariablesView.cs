/*
 * Builds the tree control that the attributes dialog hosts, with name, value, type and comment
 * columns. Every node is an AttributesData, so the root always shows the attributes and
 * type-attribute groups, and those groups are expanded at construction. A read-only flag set once
 * in the constructor makes the edit events refuse changes and turns off insertions. A flag records
 * whether any file edit happened. BuildIndicesForGotoLocation turns an attributes path into the
 * child-index route from the root that a go-to-location uses.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using d3 = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AttributesVariablesView : VariablesViewNet
    {
        private d3.PropertyObjectFile mFile;
        private bool mModifiedFile;
        private bool mReadOnly;

        public AttributesVariablesView(d3.Engine engine, d3.PropertyObject root, d3.PropertyObjectFile file, bool readOnly)
        {
            mModifiedFile = false;
            mReadOnly = readOnly;
            SupportUndo = false;
            // The fields must be set before Initialize, because Initialize builds nodes through
            // CreateData, and those nodes read mFile and ReadOnly.
            mFile = file;

            CanEditFile += new EditingFileEventHandler(AttributesVariablesView_CanEditFile);
            EditingFile += new EditingFileEventHandler(AttributesVariablesView_EditingFile);
            FileEdited += new FileEditedEventHandler(AttributesVariablesView_FileEdited);

            VariablesViewColumn[] columns = new VariablesViewColumn[]
            {
                new NameColumn(engine, MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "NAME_COLUMN"), 245, true, 0),
                new ValueColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "VALUE_COLUMN"), 150, true, 1),
                new TypeColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "TYPE_COLUMN"), 155, true, 2),
                new CommentColumn(MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "COMMENT_COLUMN"), 118, true, 3),
            };

            Initialize(root, columns, engine, null);
            // Root exists only after Initialize, so expanding the groups has to come last.
            for (int i = 0; i < Root.GetNumChildren(); i++)
                Root.GetChild(i).Expand();
        }

        public bool ModifiedFile
        {
            get
            {
                return mModifiedFile;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }
        }

        public override bool IsAttributesVariablesView
        {
            get
            {
                return true;
            }
        }

        public override bool AcceptsInsertions(out string parentName)
        {
            parentName = "";
            return !ReadOnly && base.AcceptsInsertions(out parentName);
        }

        void AttributesVariablesView_FileEdited(FileEditedEventArgs e)
        {
            // Once set, the flag stays true even if a later edit is undone.
            mModifiedFile = true;

            // We pass in true as the last parameter for the following call so that we can synchronize data with the state of the file
            // (really only important if the file was undone).
            RefreshViews((e.EditKind == d3.EditKinds.kEditKind_Undo));
        }

        void AttributesVariablesView_EditingFile(EditingFileEventArgs e)
        {
            e.AllowEdit = !ReadOnly;
        }

        void AttributesVariablesView_CanEditFile(EditingFileEventArgs e)
        {
            e.AllowEdit = !ReadOnly;
        }

        /// <summary>
        /// Every node in the tree, the root included, is built here, so AttributesData's overrides
        /// apply at every level.
        /// </summary>
        public override VariablesViewData CreateData(VariablesViewData parentData, d3.PropertyObject propertyObject)
        {
            return new AttributesData(parentData, propertyObject, mFile, this);
        }

        public override List<int> BuildIndicesForGotoLocation(d3.PropertyObjectFile file, d3.Location location, out bool propertyIsHidden)
        {
            System.Collections.Generic.List<int> searchIndices = new System.Collections.Generic.List<int>();

            // An empty path means the root itself; the empty list returned here is what
            // HasLocation treats as a failure.
            if (location.AttributesPath.Length == 0)
            {
                propertyIsHidden = false;
                return searchIndices;
            }

            d3.PropertyObject propObj = Root.PropertyObject.GetPropertyObject(location.AttributesPath, 0);

            propertyIsHidden = false;
            // Walks upward from the target, inserting each level's index at the front. For
            // example, sub-property 1 of sub-property 3 under the attributes group gives [1], then
            // [3,1], then [0,3,1] after the group index is added below.
            while (!MiscUtil.IsRootAttribute(propObj) && !MiscUtil.IsRootTypeAttribute(propObj))
            {
                if (propObj.Parent == null)
                    break;

                if (MiscUtil.IsArrayElement(propObj))
                {
                    string objLocation = propObj.GetLocation(propObj.Parent);
                    searchIndices.Insert(0, propObj.Parent.GetArrayOffset("", 0, objLocation));
                }
                else
                {
                    int childIndex = propObj.Parent.GetSubPropertyIndex("", 0, propObj.Name);

                    if (!ShowHiddenProperties())
                    {
                        // With hidden properties not shown, the indices gathered so far are
                        // dropped and the walk restarts from the parent, so the route ends at the
                        // nearest visible ancestor and the selection is reset.
                        if (IsPropertyHidden(propObj) || IsPropertyHidden(propObj.Parent))
                        {
                            searchIndices.Clear();
                            propObj = propObj.Parent;
                            propertyIsHidden = true;
                            location.SelStart = 0;
                            location.SelLength = 0;
                            continue;
                        }
                    }
                    searchIndices.Insert(0, childIndex);
                }
                propObj = propObj.Parent;
            }

            // The leading 0 or 1 picks the root group row, matching
            // AttributesData.GetChildPropertyObject. If the walk stopped on a null parent, no
            // group index is added.
            if (MiscUtil.IsRootAttribute(propObj))
                searchIndices.Insert(0, 0);
            else if (MiscUtil.IsRootTypeAttribute(propObj))
                searchIndices.Insert(0, 1);

            return searchIndices;
        }
    }
}
