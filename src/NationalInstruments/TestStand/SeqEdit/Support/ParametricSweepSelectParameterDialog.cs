/*
 * A modal dialog that lets the user pick one variable or one IO session for a sweep parameter,
 * from the sequence's Locals and Parameters, the file's FileGlobals default values and the
 * engine's station Globals. The constructor translates text, builds a map from filter display
 * names to type information, picks the initial filter from the initial specification type and
 * wires both DevExpress trees. LaunchDialog then fills two flat lists of VariableSessionNode
 * records through the VariablesHelper callback ExecuteOnVariableFound, binds them to the trees (ID
 * and ParentID give the hierarchy), focuses the initial row and shows the form. Focusing a
 * selectable node writes its path into the read-only selected box and its specification into
 * mSelectedParameterSpecification, which callers read through GetSelectedExpression and
 * GetSelectedDataType after the dialog closes. mCurrentFilterDataType and mIsSessionTabSelected
 * are shared by the tab, combo, search and row-filter handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Dialog for selecting variables
    /// </summary>
    public class ParametricSweepSelectParameterDialog : Form
    {
        #region Private Types

        /// <summary>
        /// One filter entry: the value type and named type parsed from a specification, plus the
        /// display name that is also its key in mDataNameToDataTypeMapping.
        /// </summary>
        private class ParameterTypeInformation
        {
            internal PropertyValueTypes PropertyValueType { get; set; }
            internal string NamedTypeName { get; set; }
            internal string DataTypeName {get;set;}
        }
       
        /// <summary>
        /// Row record bound to both trees; the trees link rows by matching ParentID to another
        /// row's ID, so the lists can stay flat.
        /// </summary>
        private class VariableSessionNode
        {
            #region Constants

            /// <summary>
            /// These strings must equal the property names, because PopulateColumns builds columns
            /// from the bound properties and LaunchDialog and SelectInitialRow look columns and
            /// fields up by these names.
            /// </summary>
            internal const string NameColumn = @"Name";
            internal const string TypeColumn = @"Type";
            internal const string IDColumn = @"ID";
            internal const string ParentIDColumn = @"ParentID";
            internal const string UniqueIDColumn = @"UniqueID";
            internal const string CanSelectColumn = "CanSelect";

            #endregion

            #region Public Properties

            public string Name { get; }

            public string Type { get; }
            public string ID { get; }
            public string ParentID { get; }

            /// <summary>
            /// Null for the fixed group rows such as Locals, which have no property object behind
            /// them.
            /// </summary>
            internal PropertyObject Data { get; }

            public string UniqueID { get; }
            public bool CanSelect { get; }

            #endregion

            #region Constructor

            internal VariableSessionNode(string id, string parentID, string displayName, string uniqueID, bool canSelect,
                object data)
            {
                ID = id;
                ParentID = parentID;
                Name = displayName;
                // A data object that is not a PropertyObject becomes null here, and Type below
                // then stays null.
                Data = data as PropertyObject;
                UniqueID = uniqueID;
                Type = Data?.Type.DisplayString;
                CanSelect = canSelect;
            }

            #endregion
        }

        #endregion

        #region Private Members

        #region Private Member Variables 

        /// <summary>
        /// Flat list for the Variables tree, filled by PopulateNodes and ExecuteOnVariableFound;
        /// order of addition does not matter since ParentID links the rows.
        /// </summary>
        List<VariableSessionNode> mVariablesNodeItemList = new List<VariableSessionNode>();
        /// <summary>
        /// Flat list for the Sessions tree; it has no fixed group rows of its own.
        /// </summary>
        List<VariableSessionNode> mSessionsNodeItemList = new List<VariableSessionNode>();
        private Engine mEngine;
        private Sequence mSequence;
        private string mParameterName;
        /// <summary>
        /// Filter in force; replaced by the filter combo and by tab changes, read by the row filter
        /// and by the OK warning check.
        /// </summary>
        private ParameterTypeInformation mCurrentFilterDataType;
        /// <summary>
        /// Keyed by the filter display name: the translated all-types name plus each menu item Name
        /// from the constructor's dataTypes.
        /// </summary>
        private Dictionary<string, ParameterTypeInformation> mDataNameToDataTypeMapping = new Dictionary<string, ParameterTypeInformation>();
        /// <summary>
        /// Stays empty until a selectable node is focused and only changes when another selectable
        /// node is focused.
        /// </summary>
        private string mSelectedParameterSpecification = string.Empty;
        /// <summary>
        /// Image list indices looked up once by key; IndexOfKey gives -1 for a missing key.
        /// </summary>
        int mBoolIconIndex;
        int mNumberIconIndex;
        int mUnsignedInteger64IconIndex;
        int mInteger64IconIndex;
        int mStringIconIndex;
        int mEnumIconIndex;
        int mArrayIconIndex;
        int mContainerIconIndex;
        int mIOSessionIconIndex;
        internal const string TranslationCategory = @"SELECT_VARIABLE";
        /// <summary>
        /// True while the Sessions tab is active; the Variables row filter does nothing in that
        /// state.
        /// </summary>
        bool mIsSessionTabSelected;
        /// <summary>
        /// Filter key derived from the initial specification type; OK warns when the filter in
        /// force differs from it.
        /// </summary>
        string mInitialFilter;
        /// <summary>
        /// Backed by the read-only selected text box, so the OK button state, which checks that
        /// box's length, follows this value.
        /// </summary>
        private string CurrentExpression
        {
            get
            {
                return mSelectedTextBox.Text;
            }
            set
            {
                mSelectedTextBox.Text = value;
            }
        }
        /// <summary>
        /// Static and rewritten by InitResourceStrings on each construction, so all instances share
        /// the last translated values.
        /// </summary>
        static private string mAllTypesName;
        static private string mPathDisplayType;

        #endregion

        #region Private Methods 

        #region Initializing Methods 

        /// <summary>
        /// The order is needed: InitResourceStrings sets mAllTypesName, which InitDataTypeMapping
        /// uses as a key, and InitVariablesComboBox reads the finished map. The initial expression
        /// is stored now but only matched to a tree row later in SelectInitialRow.
        /// </summary>
        internal ParametricSweepSelectParameterDialog(Engine engine, Sequence sequence
            , ArrayList dataTypes, string initialSpecificationType, string intialExpression, string parameterName)
        {
            InitializeComponent();
            mEngine = engine;
            mSequence = sequence;
            mParameterName = parameterName;
            // Exact, case-sensitive match; any other specification type opens on the Variables
            // tab.
            mIsSessionTabSelected = @"Session" == initialSpecificationType;
            InitResourceStrings();
            InitDataTypeMapping(dataTypes);
            InitVariablesComboBox(initialSpecificationType);
            CurrentExpression = intialExpression;
            // Key and parent fields must be set before PopulateColumns and before a data source is
            // bound, or the rows would not form a hierarchy.
            mVariablesTree.KeyFieldName = VariableSessionNode.IDColumn;
            mVariablesTree.ParentFieldName = VariableSessionNode.ParentIDColumn;
            mVariablesTree.PopulateColumns();
            mSessionsTree.KeyFieldName = VariableSessionNode.IDColumn;
            mSessionsTree.ParentFieldName = VariableSessionNode.ParentIDColumn;
            mSessionsTree.PopulateColumns();
            
            mVariablesTree.OptionsFind.AllowFindPanel = false;
            mVariablesTree.OptionsView.ShowIndicator = false;      
            mVariablesTree.OptionsView.ShowHorzLines = false;
            
            mVariablesTree.SelectImageList = TSUtils.TSImages.ImageList;
            // Both trees share one image handler, which finds its tree through the sender.
            mVariablesTree.GetSelectImage += mVariablesTreeList_GetSelectImage;
            mSessionsTree.SelectImageList = TSUtils.TSImages.ImageList;
            mSessionsTree.GetSelectImage += mVariablesTreeList_GetSelectImage;
            mVariablesTree.OptionsView.RowImagesShowMode = RowImagesShowMode.InRowCell;
            mVariablesTree.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            mVariablesTree.FocusedNodeChanged += mVariablesTree_FocusedNodeChanged;
            mSessionsTree.FocusedNodeChanged += mSessionsTree_FocusedNodeChanged;
            mVariablesTree.OptionsCustomization.AllowFilter = true;
            // The Sessions tree is filtered through ActiveFilterString from its own search box, so
            // its filter panel stays hidden.
            mSessionsTree.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            // Only the Variables tree gets the custom filter; it applies the name search and the
            // type filter together.
            mVariablesTree.CustomRowFilter += mVariablesTreeList_CustomRowFilter; 
            mBoolIconIndex = TSImages.ImageList.Images.IndexOfKey(@"bool.ico");
            mInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_int64.ico");
            mUnsignedInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_uint64.ico");
            mNumberIconIndex = TSImages.ImageList.Images.IndexOfKey(@"num.ico");
            mStringIconIndex = TSImages.ImageList.Images.IndexOfKey(@"str.ico");
            mEnumIconIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_enum.ico");
            mArrayIconIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_array.ico");
            mContainerIconIndex = TSImages.ImageList.Images.IndexOfKey(@"object.ico");
            // The session icon is also used for every Reference value in the image handler.
            mIOSessionIconIndex =
                TSImages.ImageList.Images.IndexOfKey(@"IOConfigurationSteps\EditSessionInfo.ico");
            // Tab switches re-point the filter and the selection at the tree on the newly shown
            // tab.
            mVariableSessionTabControl.Selected += VariableSessionTabControl_Selected;
            SetSelectedAndTrackedRowBackgroundColor(mVariablesTree);
            SetSelectedAndTrackedRowBackgroundColor(mSessionsTree);
            mOKButton.FlatAppearance.BorderSize = 1;
            mCancelButton.FlatAppearance.BorderSize = 1;
            mHelpButton.FlatAppearance.BorderSize = 1;
        }

        private void SetSelectedAndTrackedRowBackgroundColor(TreeList treeList)
        {
            DevExpressAppearanceHelper.SetSelectedAndTrackedRowBackgroundColor(treeList);       
        }

        /// <summary>
        /// Takes the focused row of the given tree; with no focused row the selection text is
        /// cleared, and a row whose record is not a VariableSessionNode leaves the current state as
        /// it is.
        /// </summary>
        private void SetSelectedInformation(TreeList tree)
        {
            var focusedNode = tree.FocusedNode;
            if (focusedNode != null)
            {
                var node = tree.GetDataRecordByNode(focusedNode) as VariableSessionNode;
                if (node != null)
                {
                    SetSelectedInformation(node);
                }
            }
            else
            {
                CurrentExpression = string.Empty;
            }
        }

        private void mSessionsTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            SetSelectedInformation(mSessionsTree);
        }

        private void mVariablesTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
           SetSelectedInformation(mVariablesTree);
        }

        /// <summary>
        /// Switching tabs swaps the filter and recomputes the selection from the focused row of the
        /// tab being shown, then refreshes OK.
        /// </summary>
        void VariableSessionTabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (mSessionTabPage == e.TabPage)
            {
                // Needs the constructor's dataTypes to have held an item named IOSessionDataType;
                // otherwise the dictionary lookup throws KeyNotFoundException.
                mCurrentFilterDataType = mDataNameToDataTypeMapping[ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.IOSessionDataType];
                mIsSessionTabSelected = true;
                SetSelectedInformation(mSessionsTree);
            }            
            else
            {
                //This happens when the Session Tab is active and the Variables Tab is opened as first time
                if (mFiltersComboBox.SelectedIndex == -1)
                {
                    // SelectedIndex is -1 when the initial filter was the IOSession entry, which
                    // InitVariablesComboBox leaves out of the combo, so index 0 is chosen here.
                    mFiltersComboBox.SelectedIndex = 0;
                }
                // The combo's item value is a map key, since the combo was filled from the map's
                // keys.
                mCurrentFilterDataType = mDataNameToDataTypeMapping[mFiltersComboBox.SelectedItemValue as string];
                mIsSessionTabSelected = false;
                SetSelectedInformation(mVariablesTree);
                
            }
            UpdateButtonsState();           
        }

        /// <summary>
        /// Clearing first means a group, array or container row leaves an empty expression, which
        /// disables OK in UpdateButtonsState.
        /// </summary>
        private void SetSelectedInformation(VariableSessionNode node)
        {
            CurrentExpression = string.Empty;
            if (node.Data != null && node.CanSelect)
            {
                CurrentExpression = node.UniqueID;
                // The specification is built from the node's type display string and
                // representation, so two numbers with different representations give different
                // specifications.
                mSelectedParameterSpecification = ParametricSweepParametersUserControl.GetSpecification(node.Data.Type.DisplayString, node.Data.Type.Representation);
            }
            UpdateButtonsState();
        }

        /// <summary>
        /// Picks a row icon from the property's value type, and for numbers from its
        /// representation; number representations other than Double, Int64 and UInt64, and value
        /// types not listed, keep the tree's default index.
        /// </summary>
        void mVariablesTreeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            var node = (sender as TreeList).GetDataRecordByNode(e.Node) as VariableSessionNode;
            if (null != node)
            {
                var propertyObject = node.Data;
                if (null != propertyObject)
                {
                    switch (propertyObject.Type.ValueType)
                    {
                        case PropertyValueTypes.PropValType_Number:
                            switch (propertyObject.Type.Representation)
                            {
                                case PropertyRepresentations.PropRep_Double:
                                    {
                                        e.NodeImageIndex = mNumberIconIndex;
                                        break;
                                    }
                                case PropertyRepresentations.PropRep_Int64:
                                {
                                    e.NodeImageIndex = mInteger64IconIndex;
                                    break;
                                }
                                case PropertyRepresentations.PropRep_UInt64:
                                {
                                    e.NodeImageIndex = mUnsignedInteger64IconIndex;
                                    break;
                                }
                            }

                            break;

                        case PropertyValueTypes.PropValType_String:
                            e.NodeImageIndex = mStringIconIndex;
                            break;

                        case PropertyValueTypes.PropValType_Boolean:                            
                            e.NodeImageIndex = mBoolIconIndex;
                            break;

                        case PropertyValueTypes.PropValType_Enum:
                            e.NodeImageIndex = mEnumIconIndex;
                            break;

                        case PropertyValueTypes.PropValType_Array:
                            e.NodeImageIndex = mArrayIconIndex;
                            break;

                        case PropertyValueTypes.PropValType_Container:
                            e.NodeImageIndex = mContainerIconIndex;
                            break;
                        
                        // References get the session icon.
                        case PropertyValueTypes.PropValType_Reference:
                            e.NodeImageIndex = mIOSessionIconIndex;
                            break;
                    }

                    return;
                }
            }

            // Rows without data, such as the fixed group rows, and records that are not
            // VariableSessionNode use the container icon.
            e.NodeImageIndex = mContainerIconIndex;
        }

        /// <summary>
        /// Runs per row only while the Variables tab is active; on the Sessions tab Handled stays
        /// false and the tree applies its own filter.
        /// </summary>
        private void mVariablesTreeList_CustomRowFilter(object sender, CustomRowFilterEventArgs e)
        {
            if (!mIsSessionTabSelected)
            {
                var node = mVariablesTree.GetDataRecordByNode(e.Node) as VariableSessionNode;
                // Rows start hidden and Handled tells the tree to use this Visible value; rows
                // with no data, such as the group rows, keep Visible false in this handler.
                e.Visible = false;
                e.Handled = true;
                if (node.Data != null && !SweepLoopUtilities.IsElementHidden(node.Data, mEngine))
                {
                    // Case-insensitive substring match; an empty search text gives index 0 and
                    // matches every name, so "volt" matches both "Voltage" and "MaxVolts".
                    var searchByNameIsTrue = node.Name.IndexOf(mSearchTextBox.Text,
                        StringComparison.OrdinalIgnoreCase) >= 0;
                    var searchByTypeIsTrue = IsDataTypeSupportedByCurrentFilter(node.Data);
                    e.Visible = searchByNameIsTrue && searchByTypeIsTrue;
                }
            }
        }

        /// <summary>
        /// Builds the filter map: one all-types entry, then one entry per menu item keyed by its
        /// Name. Each item's specification is parsed by SweepLoopUtilities into a value type and
        /// named type; Dictionary.Add throws ArgumentException on a repeated name.
        /// </summary>
        private void InitDataTypeMapping(ArrayList dataTypes)
        {
            mDataNameToDataTypeMapping.Add(mAllTypesName, new ParameterTypeInformation() { DataTypeName = mAllTypesName });
            foreach (object obj in dataTypes)
            {
                // Each element is expected to be a ToolStripMenuItem; only its Name is used.
                var specificationToolStripMenuItem = obj as ToolStripMenuItem;

                string objName = specificationToolStripMenuItem.Name;
                string menuItemSpecification;
                // Number and enum display names get fixed specifications here instead of going
                // through GetSpecificationFromDisplayName.
                if (objName == ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.NumberDataType)
                {
                    menuItemSpecification = @"64-bit floating point";
                }
                else if (objName == ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.EnumDataType)
                {
                    menuItemSpecification = @"Enumeration";    
                }
                else
                {
                    menuItemSpecification = ParametricSweepParametersUserControl.GetSpecificationFromDisplayName(objName);
                }

                PropertyValueTypes valueType;
                string namedTypeName;
                PropertyRepresentations rep;
                SweepLoopUtilities.GetSpecificationValueDetails(menuItemSpecification, out valueType,
                    out rep, out namedTypeName);
                // The enum's named type is cleared so the filter compares value types only and
                // matches every enum type.
                if (valueType == PropertyValueTypes.PropValType_Enum)
                {
                    namedTypeName = string.Empty;
                }
                mDataNameToDataTypeMapping.Add(objName, new ParameterTypeInformation() { PropertyValueType = valueType, NamedTypeName=namedTypeName, DataTypeName= objName });
            }
        }

        /// <summary>
        /// Translates the form as a whole, then sets each text explicitly; the two static strings
        /// set at the end are read by the all-types and path checks.
        /// </summary>
        private void InitResourceStrings()
        {
            MiscUtil.Translate(mEngine, TranslationCategory, this);
            mOKButton.Text = MiscUtil.RString(mEngine, TranslationCategory, @"OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, TranslationCategory, @"CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, TranslationCategory, @"HELP");
            // Both tab headers use the same key; LaunchDialog later appends the parameter name to
            // each.
            mSessionParameterLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_VARIABLE_PARAMETER");
            mVariableParameterLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_VARIABLE_PARAMETER");
            mSelectedLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_SELECTED_LABEL");
            mSearchTextBox.UnspecifiedValueText = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_SEARCH_VARIABLE");
            // Read-only, so the expression only changes through tree selection or the handlers
            // that clear it.
            mSelectedTextBox.ReadOnly = true;
            
            mFilterNameLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_FILTER_NAME");
            mFilterTypeLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_FILTER_TYPE");
            mVariablesTabPage.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_VARIABLES");
            mSessionTabPage.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_SESSIONS");
            mSessionsFilterLabel.Text = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_FILTER_NAME");
            mSessionSearchTextBox.UnspecifiedValueText = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_SEARCH_SESSION");
            mAllTypesName = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_ALL_TYPES_FILTER");
            mPathDisplayType = MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_PATH_DISPLAY_TYPE");
        }

        /// <summary>
        /// The combo lists every map key except the IOSession entry, because sessions are picked on
        /// their own tab.
        /// </summary>
        private void InitVariablesComboBox(string initialSpecificationType)
        {
            mInitialFilter = GetInitalFilter(initialSpecificationType);
            List<string> valueList = mDataNameToDataTypeMapping.Keys.ToList();
            valueList.Remove(ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.IOSessionDataType);
            mFiltersComboBox.Initialize(valueList);
            // IndexOf gives -1 when the initial filter is the IOSession entry, leaving the combo
            // unselected until the Variables tab handler picks index 0.
            mFiltersComboBox.SelectedIndex = valueList.IndexOf(mInitialFilter);
            // GetInitalFilter returns an empty string when nothing matches; the lookup then needs
            // an entry with that key, otherwise it throws KeyNotFoundException.
            mCurrentFilterDataType = mDataNameToDataTypeMapping[mInitialFilter];
        }

        /// <summary>
        /// Parses the initial specification and returns the key of the first map entry it matches,
        /// or an empty string. Without a named type only the value type is compared, so any number
        /// specification matches the first number entry whatever its representation; with a named
        /// type, both must match.
        /// </summary>
        private string GetInitalFilter(string initialSpecificationType)
        {
            PropertyValueTypes valueType;
            string namedTypeName, typeName;
            PropertyRepresentations rep;
            SweepLoopUtilities.GetSpecificationValueDetails(initialSpecificationType, out valueType,
                out rep, out namedTypeName);
            typeName = string.Empty;
            foreach (var parameterTypeInformation in mDataNameToDataTypeMapping)
            {
                // Enums are matched on value type alone because InitDataTypeMapping stored an
                // empty named type for them, so comparing named types would not match a specific
                // enum type.
                if (valueType == PropertyValueTypes.PropValType_Enum)
                {
                    if (valueType == parameterTypeInformation.Value.PropertyValueType)
                    {
                        typeName = parameterTypeInformation.Key;
                        break;
                    }
                    continue;
                }
                if (valueType == parameterTypeInformation.Value.PropertyValueType)
                {
                    if (MiscUtil.IsEmpty(namedTypeName))
                    {
                        typeName = parameterTypeInformation.Key;
                        break;
                    }
                    if (namedTypeName == parameterTypeInformation.Value.NamedTypeName)
                    {
                        typeName = parameterTypeInformation.Key;
                        break;
                    }
                }
            }

            return typeName;
        }
        /// <summary>
        /// Launches the parametric sweep dialog.
        /// </summary>
        internal void LaunchDialog()
        {
           // Each call adds the rows again and appends the parameter name to the labels again, so
           // it is meant to run once per instance.
           PopulateNodes();
           mSessionParameterLabel.Text = mSessionParameterLabel.Text + @" " + mParameterName;
           mVariableParameterLabel.Text = mVariableParameterLabel.Text + @" " + mParameterName;
           // Binding happens after PopulateNodes has filled the lists.
           mVariablesTree.DataSource = mVariablesNodeItemList;
           mSessionsTree.DataSource = mSessionsNodeItemList;
           // The bookkeeping columns are hidden; the Sessions tree also hides Type and shows no
           // column headers at all.
           mSessionsTree.Columns[VariableSessionNode.TypeColumn].Visible = false;
           mSessionsTree.Columns[VariableSessionNode.UniqueIDColumn].Visible = false;
           mVariablesTree.Columns[VariableSessionNode.UniqueIDColumn].Visible = false;
           mSessionsTree.Columns[VariableSessionNode.CanSelectColumn].Visible = false;
           mVariablesTree.Columns[VariableSessionNode.CanSelectColumn].Visible = false;
           mVariablesTree.Columns[VariableSessionNode.NameColumn].Caption =
               MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_COLUMN_NAME");
           mVariablesTree.Columns[VariableSessionNode.TypeColumn].Caption =
               MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_COLUMN_TYPE");
           // Column filters are turned off so that only the custom row filter and the search box
           // decide what is shown.
           mVariablesTree.Columns[VariableSessionNode.NameColumn].OptionsFilter.AllowFilter = false;
           mVariablesTree.Columns[VariableSessionNode.TypeColumn].OptionsFilter.AllowFilter = false;
           mVariablesTree.ExpandAll();
           // Opens on the tab implied by the initial specification type set in the constructor.
           mVariableSessionTabControl.SelectedTab = mIsSessionTabSelected ? mSessionTabPage : mVariablesTabPage;
           // Focusing the matching row raises FocusedNodeChanged, which fills both the expression
           // and the specification from that row.
           SelectInitialRow();
           // Modal; the getters are meant to be read after this returns, when DialogResult tells
           // whether OK was accepted.
           ShowDialog();
        }

        /// <summary>
        /// Finds the row whose UniqueID equals the initial expression in the tree for the active
        /// tab; with no match nothing is focused and the expression keeps its initial text.
        /// </summary>
        private void SelectInitialRow()
        {
            if (mIsSessionTabSelected)
            {
                TreeListNode node = mSessionsTree.FindNodeByFieldValue(VariableSessionNode.UniqueIDColumn, CurrentExpression);
                if (node!=null)
                {
                    mSessionsTree.SetFocusedNode(node);
                }
            }
            else
            {
                TreeListNode node = mVariablesTree.FindNodeByFieldValue(VariableSessionNode.UniqueIDColumn, CurrentExpression);
                if (node != null)
                {
                    mVariablesTree.SetFocusedNode(node);
                }
            }
        }


        /// <summary>
        /// Paths are recognised by comparing the type's display string with the translated path
        /// display type.
        /// </summary>
        private static bool IsPathDataTypeSupported(PropertyObject data)
        {
            return data.Type.DisplayString == mPathDisplayType;
        }

        /// <summary>
        /// Named-type filter check: a path filter accepts anything shown as a path, otherwise both
        /// the type name and the value type must equal the filter's.
        /// </summary>
        private bool IsCustomTypeSupportedByCurrentFilter(PropertyObject data)
        {
            if (mCurrentFilterDataType.NamedTypeName ==
                ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.PathDataType &&
                IsPathDataTypeSupported(data))
            {
                return true;
            }
            
            if((data.Type.TypeName == mCurrentFilterDataType.NamedTypeName) && (data.Type.ValueType == mCurrentFilterDataType.PropertyValueType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The all-types filter shows numbers, booleans, strings and enums; arrays, containers,
        /// references and other types are left out.
        /// </summary>
        private bool IsTypeSupportedForSweepLoopStep(PropertyObject data)
        {
            switch (data.Type.ValueType)
            {
                case PropertyValueTypes.PropValType_Number:
                    return true;
                case PropertyValueTypes.PropValType_Boolean:
                    return true;
                case PropertyValueTypes.PropValType_String:
                    return true;
                case PropertyValueTypes.PropValType_Enum:
                    return true; 
                default:
                   return false;
            }
        }

        /// <summary>
        /// True for filters built from a specification with a named type; enum entries are false
        /// because their named type was cleared.
        /// </summary>
        private bool IsFilterSetForNamedType()
        {
            return !MiscUtil.IsEmpty(mCurrentFilterDataType.NamedTypeName);
        }

        private bool IsFilterSetForAllTypes()
        {
            return mCurrentFilterDataType.DataTypeName == mAllTypesName;
        }

        /// <summary>
        /// Three cases in order: the all-types filter allows the sweep-capable value types; a
        /// named-type filter compares named types; any other filter compares value types only, so
        /// an enum filter accepts every enum.
        /// </summary>
        private bool IsDataTypeSupportedByCurrentFilter(PropertyObject data)
        {
            bool retVal = false;
            if (IsFilterSetForAllTypes())
            {
                retVal = IsTypeSupportedForSweepLoopStep(data);
            }
            else
            {
                if (IsFilterSetForNamedType())
                {
                    retVal = IsCustomTypeSupportedByCurrentFilter(data);
                }
                else
                {
                    retVal = data.Type.ValueType == mCurrentFilterDataType.PropertyValueType;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Adds the five fixed group rows, then walks Locals, Parameters, the FileGlobals default
        /// values and station Globals, with ExecuteOnVariableFound called for each property found.
        /// </summary>
        internal void PopulateNodes()
        {
            // "[ROOT]" is no row's ID, so Variables is the only top-level row and the four
            // containers sit beneath it.
            mVariablesNodeItemList.Add(new VariableSessionNode(@"Variables", "[ROOT]", @"Variables", @"Variables", false, null));
            mVariablesNodeItemList.Add(new VariableSessionNode(@"Locals", @"Variables", @"Locals", @"Locals", false, null));
            mVariablesNodeItemList.Add(new VariableSessionNode(@"Parameters", @"Variables", @"Parameters", @"Parameters", false, null));
            mVariablesNodeItemList.Add(new VariableSessionNode(@"FileGlobals", @"Variables", @"FileGlobals", @"FileGlobals", false, null));
            mVariablesNodeItemList.Add(new VariableSessionNode(@"StationGlobals", @"Variables", @"StationGlobals", @"StationGlobals", false, null));
            VariablesHelper.AdditemsFromContainer(mSequence.Locals, ExecuteOnVariableFound);
            VariablesHelper.AdditemsFromContainer(mSequence.Parameters, ExecuteOnVariableFound);
            VariablesHelper.AdditemsFromContainer(mSequence.SequenceFile.FileGlobalsDefaultValues, ExecuteOnVariableFound);
            VariablesHelper.AdditemsFromContainer(mEngine.Globals, ExecuteOnVariableFound);
        }

        private void AddToVariablesList(string id, string parentID, string displayName, string uniqueID, bool canSelect, object data)
        {
            var variableSessionNode = new VariableSessionNode(id, parentID, displayName, uniqueID, canSelect, data);
            mVariablesNodeItemList.Add(variableSessionNode);
        }

        /// <summary>
        /// The displayed name comes from SessionData.ExtendedName, computed against the top-level
        /// container, rather than from the property name.
        /// </summary>
        private void AddToSessionsList(string id, string parentID, string displayName, string uniqueID, bool canSelect, object data, PropertyObject rootContainer)
        {
            var sessionData = new SessionData(data as PropertyObject, mEngine, rootContainer);
            var variableSessionNode = new VariableSessionNode(id, parentID, sessionData.ExtendedName, uniqueID, canSelect, data);
            mSessionsNodeItemList.Add(variableSessionNode);
        }

        /// <summary>
        /// Adds one row per property found. Its ID and UniqueID are lookup + "." + name, so with
        /// lookup "Locals" a variable Voltage becomes "Locals.Voltage", parented to "Locals".
        /// Sessions are selectable even when they are arrays or containers; other rows only when
        /// they are neither. A session goes to the Sessions list, an ordinary property goes to the
        /// Variables list, and a property whose parent is a session is dropped from both.
        /// </summary>
        private void ExecuteOnVariableFound(PropertyValueTypes valueType, string typeName, bool isArray,
            bool isContainer, PropertyObject subProperty, PropertyObject parentContainer, PropertyObject mainContainer,
            string lookup)
        {
            string baseLookup = lookup;
            string complexLookup = baseLookup + @"." + subProperty.Name;
            bool isIOSession = MiscUtil.VariableIsIOSession(subProperty, false);
            bool isIOSessionContainerType = MiscUtil.VariableIsIOSession(subProperty.Parent, false);
            bool canSelect = isIOSession || (!isArray && !isContainer);
            
            if (!isIOSession && !isIOSessionContainerType)
            {
                AddToVariablesList(complexLookup, baseLookup, subProperty.Name, complexLookup, canSelect, subProperty);
            }
            else
            {
              if(isIOSession)
              {
                    AddToSessionsList(complexLookup, baseLookup, subProperty.Name, complexLookup, canSelect, subProperty, mainContainer);
              }
            }
            // if it's an array we must process it as an array after because we process it element by element
            if (isArray)
            {
                var itemCount = subProperty.GetNumElements();
                for (var i = 0; i < itemCount; i += 1)
                {
                    var item = subProperty.GetPropertyObjectByOffset(i, 0);
                    string indexLookup = "[" + i + "]";
                    string itemLookup = complexLookup + indexLookup;
                    isContainer = item.Type.ValueType == PropertyValueTypes.PropValType_Container;
                    // Container elements are walked with the indexed lookup so their fields are
                    // parented to the element row, and the element row itself is still added below
                    // as not selectable.
                    if (isContainer)
                    {
                        VariablesHelper.AdditemsFromContainer(item, subProperty, mainContainer, ExecuteOnVariableFound,
                            itemLookup);
                    }
                    isIOSession = MiscUtil.VariableIsIOSession(item, false);
                    canSelect = isIOSession || !isContainer;
                    if (!isIOSession)
                    {
                        AddToVariablesList(itemLookup, complexLookup, indexLookup, itemLookup, canSelect, item);
                    }
                    else
                    {
                        if (isIOSession)
                        {
                            AddToSessionsList(itemLookup, complexLookup, indexLookup, itemLookup, canSelect, item, mainContainer);
                        }
                    }
                }
            }
        }

        #endregion

        #region Event Handling methods

        /// <summary>
        /// A new name search clears the selection and OK, since the previously chosen row may no
        /// longer be visible.
        /// </summary>
        void mSearchTextBox_CommittedValue(object sender, EventArgs e)
        {
            CurrentExpression = string.Empty;
            mVariablesTree.FilterNodes();
            UpdateButtonsState();
        }

        /// <summary>
        /// OK is enabled exactly when the selected box holds text.
        /// </summary>
        void UpdateButtonsState()
        {
            mOKButton.Enabled = mSelectedTextBox.Text.Length > 0;
        }

        private void SweepSessionDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Warns when the filter in force differs from the initial one, replacing %1 with the
        /// initial filter name. For example, opening with a number parameter and choosing on the
        /// Sessions tab compares the IOSession entry with the number entry and warns. Setting
        /// DialogResult closes the modal form.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            string filterDataType = mCurrentFilterDataType.DataTypeName;
            if (mInitialFilter != filterDataType)
            {
                var result =
                    MessageBox.Show(
                        MiscUtil.RString(mEngine, TranslationCategory, @"SELECT_VARIABLE_DLG_PARAMETER_CHANGE_WARNING")
                            .Replace(@"%1", mInitialFilter), @"Warning",
                        MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    // The dialog stays open after the user cancels the warning.
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, 10001);
        }

        private void mFiltersComboBox_CommittedValue(object sender, EventArgs e)
        {
            // The committed item value is a map key; the selection is cleared and the Variables
            // rows are filtered again.
            string filter = ((sender as TSComboBox).SelectedItemValue as string);
            mCurrentFilterDataType = mDataNameToDataTypeMapping[filter];

            mSelectedTextBox.Clear();           
            mVariablesTree.FilterNodes();
        }

        /// <summary>
        /// Specification of the last selectable row focused, or empty if none was.
        /// </summary>
        internal string GetSelectedDataType()
        {
            return mSelectedParameterSpecification;
        }

        internal string GetSelectedExpression()
        {
            return CurrentExpression;
        }

        /// <summary>
        /// Builds a DevExpress criteria string; single quotes are doubled so the text stays one
        /// string literal, e.g. O'Brien becomes 'O''Brien'. A null text becomes empty and matches
        /// every name.
        /// </summary>
        void mSessionSearchTextBox_CommittedValue(object sender, EventArgs e)
        {
            mSessionsTree.ActiveFilterString = $"Contains(Name, '{(mSessionSearchTextBox.Text ?? string.Empty).Replace("'", "''")}')";
            UpdateButtonsState();
        }

        #endregion
    

        #endregion
        #endregion

        #region Designer Generated Code

        #region Member variables 

        /// <summary>
        /// Only disposed when not null; the layout code below never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TSPanel mButtonsPanel;
        private TSButton mOKButton;
        private TSButton mHelpButton;
        private TSButton mCancelButton;
        private TSPanel mSearchBoxPanel;
        private TSPanel mSelectedPanel;
        private TSPanel mSessionPanel;
        private TSComboBox mFiltersComboBox;
        private TSLabel mSessionParameterLabel;
        private TSTextBox mSearchTextBox;
        private TSTextBoxContainer mSearchTextBoxContainer;
        private TSTextBox mSelectedTextBox;
        private TSTextBoxContainer mSelectedTextBoxContainer;
        private TSLabel mSelectedLabel;
        private TreeList mVariablesTree;
        private TreeList mSessionsTree;
        private TSLabel mFilterTypeLabel;
        private TSLabel mFilterNameLabel;
        private System.Windows.Forms.TabControl mVariableSessionTabControl;
        private System.Windows.Forms.TabPage mVariablesTabPage;
        private System.Windows.Forms.TabPage mSessionTabPage;
        private TSPanel mSessionParameterPanel;
        private TSLabel mSessionsFilterLabel;
        private TSTextBox mSessionSearchTextBox;
        private TSTextBoxContainer mSessionSearchTextBoxContainer;
        private TSPanel mVariablesParameterPanel;
        private TSLabel mVariableParameterLabel;


        #endregion

        #region Initialize

        /// <summary>
        /// Designer layout. The size is fixed by equal minimum and maximum sizes, OK starts
        /// disabled and has no DialogResult so its click handler decides closing, while Cancel
        /// closes through its DialogResult and is the form's CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametricSweepSelectParameterDialog));
            
            this.mButtonsPanel = new TSPanel();
            this.mOKButton = new TSButton();
            this.mHelpButton = new TSButton();
            this.mCancelButton = new TSButton();
            this.mSearchBoxPanel = new TSPanel();
            this.mFilterTypeLabel = new TSLabel();
            this.mFilterNameLabel = new TSLabel();
            this.mFiltersComboBox = new TSComboBox();
            this.mSearchTextBox = new TSTextBox();
            this.mSearchTextBoxContainer = new TSTextBoxContainer();
            this.mSelectedPanel = new TSPanel();
            this.mSelectedLabel = new TSLabel();
            this.mSelectedTextBox = new TSTextBox();
            this.mSelectedTextBoxContainer = new TSTextBoxContainer();
            this.mSessionPanel = new TSPanel();
            this.mSessionParameterLabel = new TSLabel();
            this.mVariablesTree = new TreeList();
            this.mSessionsTree = new TreeList();
            this.mVariableSessionTabControl = new System.Windows.Forms.TabControl();
            this.mVariablesTabPage = new System.Windows.Forms.TabPage();
            this.mVariablesParameterPanel = new TSPanel();
            this.mVariableParameterLabel = new TSLabel();
            this.mSessionTabPage = new System.Windows.Forms.TabPage();
            this.mSessionParameterPanel = new TSPanel();
            this.mSessionsFilterLabel = new TSLabel();
            this.mSessionSearchTextBox = new TSTextBox();
            this.mSessionSearchTextBoxContainer = new TSTextBoxContainer();
            this.mButtonsPanel.SuspendLayout();
            this.mSearchBoxPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFiltersComboBox)).BeginInit();
            this.mSelectedPanel.SuspendLayout();
            this.mSessionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mVariablesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSessionsTree)).BeginInit();
            this.mVariableSessionTabControl.SuspendLayout();
            this.mVariablesTabPage.SuspendLayout();
            this.mVariablesParameterPanel.SuspendLayout();
            this.mSessionTabPage.SuspendLayout();
            this.mSessionParameterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mButtonsPanel.Controls.Add(this.mOKButton);
            this.mButtonsPanel.Controls.Add(this.mHelpButton);
            this.mButtonsPanel.Controls.Add(this.mCancelButton);
            this.mButtonsPanel.Location = new System.Drawing.Point(2, 406);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new System.Drawing.Size(440, 31);
            this.mButtonsPanel.TabIndex = 2;
            //
            // mOKButton
            //
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Enabled = false;
            this.mOKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mOKButton.Location = new System.Drawing.Point(284, 5);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 6;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mHelpButton.Location = new System.Drawing.Point(0, 5);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 8;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mCancelButton.Location = new System.Drawing.Point(364, 5);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 7;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mSearchBoxPanel
            // 
            this.mSearchBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchBoxPanel.Controls.Add(this.mFilterTypeLabel);
            this.mSearchBoxPanel.Controls.Add(this.mFilterNameLabel);
            this.mSearchBoxPanel.Controls.Add(this.mFiltersComboBox);
            this.mSearchBoxPanel.Controls.Add(this.mSearchTextBoxContainer);
            this.mSearchBoxPanel.Location = new System.Drawing.Point(0, 29);
            this.mSearchBoxPanel.Name = "mSearchBoxPanel";
            this.mSearchBoxPanel.Size = new System.Drawing.Size(432, 48);
            this.mSearchBoxPanel.TabIndex = 0;
            // 
            // mFilterTypeLabel
            // 
            this.mFilterTypeLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.mFilterTypeLabel.Location = new System.Drawing.Point(250, 7);
            this.mFilterTypeLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.mFilterTypeLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mFilterTypeLabel.Name = "mFilterTypeLabel";
            this.mFilterTypeLabel.Size = new System.Drawing.Size(136, 13);
            this.mFilterTypeLabel.TabIndex = 0;
            this.mFilterTypeLabel.Text = "VARIABLE_FILTER_TYPE";
            // 
            // mFilterNameLabel
            // 
            this.mFilterNameLabel.Location = new System.Drawing.Point(-1, 7);
            this.mFilterNameLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mFilterNameLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mFilterNameLabel.Name = "mFilterNameLabel";
            this.mFilterNameLabel.Size = new System.Drawing.Size(139, 13);
            this.mFilterNameLabel.TabIndex = 0;
            this.mFilterNameLabel.Text = "VARIABLE_FILTER_NAME";
            // 
            // mFiltersComboBox
            // 
            this.mFiltersComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.mFiltersComboBox.Location = new System.Drawing.Point(253, 23);
            this.mFiltersComboBox.Name = "mFiltersComboBox";
            this.mFiltersComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFiltersComboBox.OcxState")));
            this.mFiltersComboBox.Size = new System.Drawing.Size(176, 19);
            this.mFiltersComboBox.TabIndex = 3;
            this.mFiltersComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.mFiltersComboBox.CommittedValue += new System.EventHandler(this.mFiltersComboBox_CommittedValue);
            // 
            // mSearchTextBox
            // 
            this.mSearchTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mSearchTextBox.DisplayString = "";
            this.mSearchTextBox.Location = new System.Drawing.Point(0, 23);
            this.mSearchTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.mSearchTextBox.MaxLength = 0;
            this.mSearchTextBox.Name = "mSearchTextBox";
            this.mSearchTextBox.Size = new System.Drawing.Size(169, 20);
            this.mSearchTextBox.TabIndex = 2;
            this.mSearchTextBox.CommittedValue += new System.EventHandler(this.mSearchTextBox_CommittedValue);
            // 
            // mSearchTextBoxContainer
            // 
            this.mSearchTextBoxContainer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mSearchTextBoxContainer.Location = new System.Drawing.Point(0, 23);
            this.mSearchTextBoxContainer.Margin = new System.Windows.Forms.Padding(0);
            this.mSearchTextBoxContainer.Name = "mSearchTextBoxContainer";
            this.mSearchTextBoxContainer.Size = new System.Drawing.Size(169, 20);
            this.mSearchTextBoxContainer.TabIndex = 2;
            this.mSearchTextBoxContainer.ChildControl = this.mSearchTextBox;
            // 
            // mSelectedPanel
            // 
            this.mSelectedPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectedPanel.Controls.Add(this.mSelectedLabel);
            this.mSelectedPanel.Controls.Add(this.mSelectedTextBoxContainer);
            this.mSelectedPanel.Location = new System.Drawing.Point(2, 361);
            this.mSelectedPanel.Name = "mSelectedPanel";
            this.mSelectedPanel.Size = new System.Drawing.Size(440, 41);
            this.mSelectedPanel.TabIndex = 1;
            // 
            // mSelectedLabel
            // 
            this.mSelectedLabel.Location = new System.Drawing.Point(1, 1);
            this.mSelectedLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.mSelectedLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mSelectedLabel.Name = "mSelectedLabel";
            this.mSelectedLabel.Size = new System.Drawing.Size(102, 13);
            this.mSelectedLabel.TabIndex = 0;
            this.mSelectedLabel.Text = "SELECTED_LABEL";
            // 
            // mSelectedTextBox
            // 
            this.mSelectedTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.mSelectedTextBox.DisplayString = "";
            this.mSelectedTextBox.Location = new System.Drawing.Point(0, 18);
            this.mSelectedTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.mSelectedTextBox.MaxLength = 0;
            this.mSelectedTextBox.Name = "mSelectedTextBox";
            this.mSelectedTextBox.Size = new System.Drawing.Size(438, 20);
            this.mSelectedTextBox.TabIndex = 5;
            // 
            // mSelectedTextBoxContainer
            // 
            this.mSelectedTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.mSelectedTextBoxContainer.Location = new System.Drawing.Point(0, 18);
            this.mSelectedTextBoxContainer.Margin = new System.Windows.Forms.Padding(2);
            this.mSelectedTextBoxContainer.Name = "mSelectedTextBoxContainer";
            this.mSelectedTextBoxContainer.Size = new System.Drawing.Size(438, 20);
            this.mSelectedTextBoxContainer.TabIndex = 5;
            this.mSelectedTextBoxContainer.ChildControl = this.mSelectedTextBox;

            // 
            // mSessionPanel
            // 
            this.mSessionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSessionPanel.Controls.Add(this.mSessionParameterLabel);
            this.mSessionPanel.Location = new System.Drawing.Point(0, 4);
            this.mSessionPanel.Name = "mSessionPanel";
            this.mSessionPanel.Size = new System.Drawing.Size(430, 24);
            this.mSessionPanel.TabIndex = 3;
            // 
            // mSessionParameterLabel
            // 
            this.mSessionParameterLabel.Location = new System.Drawing.Point(-1, 5);
            this.mSessionParameterLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mSessionParameterLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mSessionParameterLabel.Name = "mSessionParameterLabel";
            this.mSessionParameterLabel.Size = new System.Drawing.Size(59, 13);
            this.mSessionParameterLabel.TabIndex = 0;
            this.mSessionParameterLabel.Text = "VARIABLE";
            // 
            // mVariablesTree 
            // 
            this.mVariablesTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mVariablesTree.FixedLineWidth = 1;
            this.mVariablesTree.HorzScrollStep = 2;
            this.mVariablesTree.Location = new System.Drawing.Point(0, 80);
            this.mVariablesTree.Margin = new System.Windows.Forms.Padding(2);
            this.mVariablesTree.MinWidth = 16;
            this.mVariablesTree.Name = "mVariablesTree";
            this.mVariablesTree.OptionsBehavior.Editable = false;
            this.mVariablesTree.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.True;
            this.mVariablesTree.OptionsFilter.AllowColumnMRUFilterList = false;
            this.mVariablesTree.OptionsFilter.AllowFilterEditor = false;
            this.mVariablesTree.OptionsFilter.AllowMRUFilterList = false;
            this.mVariablesTree.OptionsMenu.EnableColumnMenu = false;
            this.mVariablesTree.OptionsMenu.EnableFooterMenu = false;
            this.mVariablesTree.OptionsMenu.EnableNodeMenu = false;
            this.mVariablesTree.OptionsMenu.ShowAutoFilterRowItem = false;
            this.mVariablesTree.OptionsView.ShowIndentAsRowStyle = true;
            this.mVariablesTree.OptionsView.ShowIndicator = false;
            this.mVariablesTree.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;
            this.mVariablesTree.OptionsView.ShowVertLines = false;
            this.mVariablesTree.Size = new System.Drawing.Size(430, 242);
            this.mVariablesTree.TabIndex = 4;
            this.mVariablesTree.TreeLevelWidth = 13;
            // 
            // mSessionsTree
            // 
            this.mSessionsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSessionsTree.FixedLineWidth = 1;
            this.mSessionsTree.HorzScrollStep = 2;
            this.mSessionsTree.Location = new System.Drawing.Point(0, 80);
            this.mSessionsTree.Margin = new System.Windows.Forms.Padding(2);
            this.mSessionsTree.MinWidth = 16;
            this.mSessionsTree.Name = "mSessionsTree";
            this.mSessionsTree.OptionsBehavior.Editable = false;
            this.mSessionsTree.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.True;
            this.mSessionsTree.OptionsFilter.AllowColumnMRUFilterList = false;
            this.mSessionsTree.OptionsFilter.AllowFilterEditor = false;
            this.mSessionsTree.OptionsFilter.AllowMRUFilterList = false;
            this.mSessionsTree.OptionsMenu.EnableColumnMenu = false;
            this.mSessionsTree.OptionsMenu.EnableFooterMenu = false;
            this.mSessionsTree.OptionsMenu.EnableNodeMenu = false;
            this.mSessionsTree.OptionsMenu.ShowAutoFilterRowItem = false;
            this.mSessionsTree.OptionsView.ShowColumns = false;
            this.mSessionsTree.OptionsView.ShowIndentAsRowStyle = true;
            this.mSessionsTree.OptionsView.ShowIndicator = false;
            this.mSessionsTree.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this.mSessionsTree.OptionsView.ShowVertLines = false;
            this.mSessionsTree.Size = new System.Drawing.Size(430, 242);
            this.mSessionsTree.TabIndex = 3;
            this.mSessionsTree.TreeLevelWidth = 13;
            // 
            // mVariableSessionTabControl
            // 
            this.mVariableSessionTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mVariableSessionTabControl.Controls.Add(this.mVariablesTabPage);
            this.mVariableSessionTabControl.Controls.Add(this.mSessionTabPage);
            this.mVariableSessionTabControl.Location = new System.Drawing.Point(2, 10);
            this.mVariableSessionTabControl.Margin = new System.Windows.Forms.Padding(2);
            this.mVariableSessionTabControl.Name = "mVariableSessionTabControl";
            this.mVariableSessionTabControl.SelectedIndex = 0;
            this.mVariableSessionTabControl.Size = new System.Drawing.Size(440, 350);
            this.mVariableSessionTabControl.TabIndex = 1;
            // 
            // mVariablesTabPage
            // 
            this.mVariablesTabPage.Controls.Add(this.mVariablesParameterPanel);
            this.mVariablesTabPage.Controls.Add(this.mVariablesTree);
            this.mVariablesTabPage.Controls.Add(this.mSearchBoxPanel);
            this.mVariablesTabPage.Location = new System.Drawing.Point(4, 22);
            this.mVariablesTabPage.Margin = new System.Windows.Forms.Padding(2);
            this.mVariablesTabPage.Name = "mVariablesTabPage";
            this.mVariablesTabPage.Padding = new System.Windows.Forms.Padding(2);
            this.mVariablesTabPage.Size = new System.Drawing.Size(432, 324);
            this.mVariablesTabPage.TabIndex = 0;
            this.mVariablesTabPage.Text = "tabPage1";
            this.mVariablesTabPage.UseVisualStyleBackColor = true;
            // 
            // mVariablesParameterPanel
            // 
            this.mVariablesParameterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mVariablesParameterPanel.Controls.Add(this.mVariableParameterLabel);
            this.mVariablesParameterPanel.Name = "mVariablesParameterPanel";
            this.mVariablesParameterPanel.Location = new System.Drawing.Point(0, 4);
            this.mVariablesParameterPanel.Size = new System.Drawing.Size(432, 24);
            this.mVariablesParameterPanel.TabIndex = 0;
            //
            // mVariableParameterLabel
            //
            this.mVariableParameterLabel.Location = new System.Drawing.Point(-1, 5);
            this.mVariableParameterLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mVariableParameterLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mVariableParameterLabel.Name = "mVariableParameterLabel";
            this.mVariableParameterLabel.Size = new System.Drawing.Size(59, 13);
            this.mVariableParameterLabel.TabIndex = 0;
            this.mVariableParameterLabel.Text = "VARIABLE";
            // 
            // mSessionTabPage
            // 
            this.mSessionTabPage.Controls.Add(this.mSessionParameterPanel);
            this.mSessionTabPage.Controls.Add(this.mSessionsTree);
            this.mSessionTabPage.Controls.Add(this.mSessionPanel);
            this.mSessionTabPage.Location = new System.Drawing.Point(4, 22);
            this.mSessionTabPage.Margin = new System.Windows.Forms.Padding(2);
            this.mSessionTabPage.Name = "mSessionTabPage";
            this.mSessionTabPage.Padding = new System.Windows.Forms.Padding(2);
            this.mSessionTabPage.Size = new System.Drawing.Size(432, 324);
            this.mSessionTabPage.TabIndex = 1;
            this.mSessionTabPage.Text = "tabPage2";
            this.mSessionTabPage.UseVisualStyleBackColor = true;
            // 
            // mSessionParameterPanel
            // 
            this.mSessionParameterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSessionParameterPanel.Controls.Add(this.mSessionsFilterLabel);
            this.mSessionParameterPanel.Controls.Add(this.mSessionSearchTextBoxContainer);
            this.mSessionParameterPanel.Location = new System.Drawing.Point(0, 30);
            this.mSessionParameterPanel.Name = "mSessionParameterPanel";
            this.mSessionParameterPanel.Size = new System.Drawing.Size(430, 46);
            this.mSessionParameterPanel.TabIndex = 0;
            // 
            // mSessionsFilterLabel
            // 
            this.mSessionsFilterLabel.Location = new System.Drawing.Point(-1, 6);
            this.mSessionsFilterLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mSessionsFilterLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mSessionsFilterLabel.Name = "mSessionsFilterLabel";
            this.mSessionsFilterLabel.Size = new System.Drawing.Size(139, 13);
            this.mSessionsFilterLabel.TabIndex = 0;
            this.mSessionsFilterLabel.Text = "VARIABLE_FILTER_NAME";
            // 
            // mSessionSearchTextBox
            // 
            this.mSessionSearchTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mSessionSearchTextBox.DisplayString = "";
            this.mSessionSearchTextBox.Location = new System.Drawing.Point(0, 22);
            this.mSessionSearchTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.mSessionSearchTextBox.MaxLength = 0;
            this.mSessionSearchTextBox.Name = "mSessionSearchTextBox";
            this.mSessionSearchTextBox.Size = new System.Drawing.Size(428, 20);
            this.mSessionSearchTextBox.TabIndex = 2;
            this.mSessionSearchTextBox.CommittedValue += new System.EventHandler(this.mSessionSearchTextBox_CommittedValue);
            // 
            // mSessionSearchTextBoxContainer
            // 
            this.mSessionSearchTextBoxContainer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mSessionSearchTextBoxContainer.Location = new System.Drawing.Point(0, 22);
            this.mSessionSearchTextBoxContainer.Margin = new System.Windows.Forms.Padding(0);
            this.mSessionSearchTextBoxContainer.Name = "mSessionSearchTextBoxContainer";
            this.mSessionSearchTextBoxContainer.Size = new System.Drawing.Size(428, 20);
            this.mSessionSearchTextBoxContainer.TabIndex = 2;
            this.mSessionSearchTextBoxContainer.ChildControl = this.mSessionSearchTextBox;
            // 
            // ParametricSweepSelectParameterDialog
            // 
            this.AcceptButton =  this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton =  this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(445, 442);
            this.Controls.Add(this.mVariableSessionTabControl);
            this.Controls.Add(this.mSelectedPanel);
            this.Controls.Add(this.mButtonsPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(461, 481);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(461, 481);
            this.Name = "ParametricSweepSelectParameterDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SELECT_VARIABLE_DLG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SweepSessionDialog_HelpRequested);
            this.mButtonsPanel.ResumeLayout(false);
            this.mSearchBoxPanel.ResumeLayout(false);
            this.mSearchBoxPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFiltersComboBox)).EndInit();
            this.mSelectedPanel.ResumeLayout(false);
            this.mSelectedPanel.PerformLayout();
            this.mSessionPanel.ResumeLayout(false);
            this.mSessionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mVariablesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSessionsTree)).EndInit();
            this.mVariableSessionTabControl.ResumeLayout(false);
            this.mVariablesTabPage.ResumeLayout(false);
            this.mVariablesParameterPanel.ResumeLayout(false);
            this.mVariablesParameterPanel.PerformLayout();
            this.mSessionTabPage.ResumeLayout(false);
            this.mSessionParameterPanel.ResumeLayout(false);
            this.mSessionParameterPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Managed components are disposed only when called from Dispose, not from a finalizer.
            if( disposing )
            {
                if( null != this.components )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #endregion
    }
}
