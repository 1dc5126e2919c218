using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public partial class PropertySelectorUndockedExportControl : UserControl
    {

        private PropertySelector mPropertySelector;
        private SplitContainer mSplitContainer;
        private TSComboBox mSpecifySequenceExpression;
        private TSLabel mSelectedSequenceLabel;        
        private TSButton mAddGroupButton;
        private TSButton mMoveGroupDownButton;
        private TSButton mMoveGroupUpButton;
        private TSButton mRemoveGroupButton;
        private Interop.API.Engine mEngine;
        private ListView_ItemAlwaysSelected mGroupListView;
        private ICache mCache;
        private TSLabel mDescriptionLabel;
        private TSTextBox mDescriptionTextBox;
        private TSTextBoxContainer mDescriptionTextBoxContainer;
        private ToolTip mToolTip;
        private System.ComponentModel.IContainer components;

        public PropertySelector PropertySelector
        {
            get { return mPropertySelector; }
        }

        #region Hide internal property
        
        /// <summary>
        /// The plugin specific object. Caller uses it to pass the custom json object to the plugin.
        /// </summary>
        public PropertyObject PluginSpecificObject
        {
            set
            {
                mPropertySelector.PluginSpecifcOption = value;
            }
        }
        
        /// <summary>
        /// The property loader specific object. It used to pass a custom json object to the property loader for a step that supports multiple types of property loader provider.
        /// </summary>
        public PropertyObject PropertyLoaderSourceObject
        {
            set
            {
                mPropertySelector.PropertyLoaderSourceObject = value;
            }
        }
        
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public PropertySelectorUndockedExportControl()
        {
            InitializeComponent();
            // The minimum size and Panel1MinSize keep the group column and its buttons usable when
            // the control is shrunk; Panel1MinSize must stay below the split container width or
            // setting it throws.
            MinimumSize = new System.Drawing.Size(500, 350);
            mSplitContainer.Panel1MinSize = 150;
            // The italic font applies to the display string shown in the description box, such as
            // the placeholder used when selected groups have differing descriptions.
            mDescriptionTextBox.DisplayStringFont = new System.Drawing.Font(mDescriptionTextBox.Font, System.Drawing.FontStyle.Italic);
        }

        /// <summary>
        /// Gets/sets the splitter size.
        /// </summary>
        public System.Drawing.Size SplitterSize
        {
            get
            {
                return mSplitContainer.Size;
            }
            set
            {
                mSplitContainer.Size = value;
            }
        }

        /// <summary>
        /// Gets/sets the splitter distance.
        /// </summary>
        public int SplitterDistance
        {
            get
            {
                return mSplitContainer.SplitterDistance;
            }
            set
            {
                mSplitContainer.SplitterDistance = value;
            }
        }

        /// <summary>
        /// Initialize the property selector to show input mode.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="translator"></param>
        public void Initialize(Engine engine, ITranslator translator)
        {
            mEngine = engine;
            // The selector is initialized for export; the LoadPrototype and UpdateGroups handlers
            // attached next rebuild the group list whenever the selector changes groups.
            mPropertySelector.Initialize(mEngine, true, PropertySelectorOperation.Export, translator);
            mPropertySelector.LoadPrototype += LoadPrototype;
            mPropertySelector.UpdateGroups += UpdateGroups;
            mPropertySelector.HidePopOutButton();
            mGroupListView.View = View.Details;
            string groupName = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "GROUP_NAME");
            // A width of -2 makes the single column size itself to fill the list view header.
            mGroupListView.Columns.Add(groupName, -2);
            // The context menu is attached here rather than in the designer; its Opening handler
            // enables items according to how many groups are selected.
            mGroupListView.ContextMenuStrip = mGroupContextMenu;
            mSpecifySequenceExpression.HighlightNonDefaultValues = false;
        }

        /// <summary>
        /// Call this function after Initialize or when resource strings have changed to update localized values,
        /// images and initialize controls.
        /// </summary>
        public void SetLayout()
        {
            // Each call adds another PropertyChecked subscription, so calling SetLayout repeatedly
            // on the same cache raises PropertyChecked handling more than once per check.
            mCache.PropertyChecked += PropertyChecked;
            
            // Passing true keeps the current selection or selects the first group, so the
            // description box and buttons have a group to act on after layout.
            UpdateGroupList(true);
            FillSequenceComboBox();
            mPropertyLoaderGroupsGroupBox.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "PROPERTY_LOADER_GROUPS");
            mSelectedSequenceLabel.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "SELECT_SEQUENCE");
            mDescriptionLabel.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "PROPERTY_GROUP_DESCRIPTION");
            mAddGroupContextMenuItem.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "ADD_GROUP_CONTEXT_MENU");
            mRemoveGroupContextMenuItem.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "REMOVE_GROUP_CONTEXT_MENU");
            mRenameGroupContextMenuItem.Text = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "RENAME_GROUP_CONTEXT_MENU");
            mRenameGroupContextMenuItem.ShortcutKeyDisplayString = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "RENAME_SHORTCUT");
            mRemoveGroupContextMenuItem.ShortcutKeyDisplayString = MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "REMOVE_SHORTCUT");

            // Initialize tool tip.
            mToolTip.SetToolTip(mAddGroupButton, MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "ADD_GROUP_TOOL_TIP"));
            mToolTip.SetToolTip(mRemoveGroupButton, MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "REMOVE_GROUP_TOOL_TIP"));
            mToolTip.SetToolTip(mMoveGroupUpButton, MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "MOVE_GROUP_UP_TOOL_TIP"));
            mToolTip.SetToolTip(mMoveGroupDownButton, MiscUtil.RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "MOVE_GROUP_DOWN_TOOL_TIP"));

            mAddGroupButton.Image = TSUtils.TSImages.ImageList.Images["insert.ico"];
            mRemoveGroupButton.Image = TSUtils.TSImages.ImageList.Images["delete.ico"];
            mMoveGroupUpButton.Image = TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_sort_arrow_up.ico"];
            mMoveGroupDownButton.Image = TSUtils.TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_sort_arrow_down.ico"];
        }

        /// <summary>
        /// Initialize the property selector.
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="file"></param>
        /// <param name="context"></param>
        /// <param name="sequence"></param>
        /// <param name="sourceId"></param>
        /// <param name="pluginId"></param>
        /// <param name="sourcePath"></param>
        /// <param name="aliasPath"></param>
        /// <param name="useAlias"></param>
        /// <param name="stepUniqueId"></param>
        /// <param name="groupDetails"> property loader group details from current step</param>
        /// <param name="aliasObjects">the dictionary for alias for all objects</param>
        public void InitializePropertySelector(PropertySelectorOperation operation, SequenceFile file, SequenceContext context, string sequence, string sourceId, string pluginId, string sourcePath, string aliasPath, bool useAlias, string stepUniqueId, List<PropertyLoaderGroupDetails> groupDetails, Dictionary<string, string> aliasObjects)
        {

            mPropertySelector.InitPropertySelector(operation, false, file, context, sequence, sourceId, pluginId, sourcePath, aliasPath, useAlias, stepUniqueId, groupDetails);
            mPropertySelector.IsUsingTool = true;

            // mCache must be assigned before SetLayout below, since SetLayout subscribes to
            // mCache.PropertyChecked and would fail on a null cache.
            mCache = mPropertySelector.VariablesViewControl.mCache;

            // The incoming alias map replaces the cache's aliases entirely, then aliases no longer
            // referenced are pruned and the selector is refreshed so the view reflects the new
            // aliases before Rebuild.
            if (aliasObjects != null)
            {
                var cacheAliasObjects = mPropertySelector.VariablesViewControl.mCache.AliasObjects;
                cacheAliasObjects.Clear();
                foreach (var item in aliasObjects)
                {
                    cacheAliasObjects.Add(item.Key, item.Value);
                }
                mPropertySelector.VariablesViewControl.mCache.RemoveUnusedAlias();
                mPropertySelector.RefreshPropertySelector(false, false);
            }

            mPropertySelector.VariablesViewControl.Rebuild();
            SetLayout();
            // Runs after SetLayout, because FillSequenceComboBox sets the display to "<All
            // Sequences>"; this line then overrides it with the sequence stored in the cache.
            mSpecifySequenceExpression.Text = mCache.Sequence;
            UpdateGroupsVisibilty(pluginId, sourcePath, aliasPath, useAlias, context);
        }


        /// <summary>
        /// There are scenarios where we still need a property loader context such that we can query the property loader plugin regarding the capabilities it provides.
        /// To determine if groups are supported or not, we create a property loader context object in the PropertySelectorUndockedExportControl class and pass this to the property loader plugin GetOverrideOptions method.
        /// </summary>
        /// <param name="pluginId"></param>
        /// <param name="sourcePath"></param>
        /// <param name="aliasPath"></param>
        /// <param name="useAlias"></param>
        /// <param name="context"></param>
        private void UpdateGroupsVisibilty(string pluginId, string sourcePath, string aliasPath, bool useAlias, SequenceContext context)
        {
            // The context is built by reflection only to ask the plug-in for its override options;
            // it is not kept after this method returns.
            var ctx = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "CreatePropertyLoaderContext", new object[] { context, sourcePath, aliasPath, PropertySelectorOperation.Export, null, null, true, useAlias });

            var propertyOverrideOption = PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(pluginId, ctx, context);

            // Groups stay enabled when no override options are returned; the group box is disabled
            // only when options exist and explicitly report no group support.
            if (propertyOverrideOption != null && !propertyOverrideOption.SupportsGroups)
            {
                mPropertyLoaderGroupsGroupBox.Enabled = false;
            }
            else
            {
                mPropertyLoaderGroupsGroupBox.Enabled = true;
            }
        }

        /// <summary>
        /// Update the variables view with a new source file.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sourceId"></param>
        /// <param name="cache"></param>
        public void RefreshVariablesView(PropertyObjectFile file, string sourceId, ICache cache)
        {
            // The new cache replaces the old one, but the PropertyChecked handler attached to the
            // previous cache is not detached here; SetLayout attaches a fresh one to the new
            // cache.
            mCache = cache;
            mPropertySelector.BuildVariablesViewControl(file, mCache, true);
            SetLayout();
        }

        /// <summary>
        /// Call this function from the workspace to select all visible properties.
        /// </summary>
        public void SelectAllVisibleProperties()
        {
            // Selection is limited to what the plug-in allows, so some visible properties may
            // remain unchecked.
            mPropertySelector.VariablesViewControl.mCache.SelectAllPropertiesAllowedByPlugin();
        }

        /// <summary>
        /// Update the group list view when check box is changed.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void PropertyChecked(object source, System.EventArgs e)
        {
            // Only a repaint is needed here, since checking a property does not change the group
            // list items themselves.
            mGroupListView.Refresh();
        }

        /// <summary>
        /// Update the group list view after load the prototype.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void LoadPrototype(object source, System.EventArgs e)
        {
            UpdateGroupList(true);
            mGroupListView.Refresh();
            // After a prototype load the group count may have changed, so button states are
            // recomputed against the new list.
            EnableButtons();
        }

        /// <summary>
        /// Update the group list when the groups change.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void UpdateGroups(object source, System.EventArgs e)
        {
            UpdateGroupList(true);
            mGroupListView.Refresh();
        }

        /// <summary>
        /// Update the group list based the group details in the variables view control.
        /// </summary>
        /// <param name="updatedSelectedNode"></param>
        private void UpdateGroupList(bool updatedSelectedNode)
        {
            // Selection is captured before the list is cleared, because Items.Clear drops every
            // selection; with updatedSelectedNode false nothing is captured or restored, so
            // callers such as AddNewGroup and the move handlers must set the selection themselves
            // afterwards.
            List<int> groupSelectedIndex = new List<int>();
            if (updatedSelectedNode && mGroupListView.SelectedIndices.Count > 0)
            {
                for (int i = mGroupListView.SelectedIndices.Count, i1 = 0; i1 < i; i1++)
                {
                    groupSelectedIndex.Add(mGroupListView.SelectedIndices[i1]);
                }
            }

            // The list is rebuilt from the cache on every refresh, so item index i always
            // corresponds to group index i in GroupDetailsCollection; the add, remove, move and
            // rename handlers index the cache by list position on that basis.
            mGroupListView.Items.Clear();
            List<string> groupNames = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GetGroupNames();
            for (int i = groupNames.Count, i1 = 0; i1 < i; i1++)
            {
                ListViewItem item = new ListViewItem();
                item.Text = groupNames.ElementAt(i1);
                // The list view checkbox mirrors the cache export flag for the group at the same
                // position, which relies on GetGroupNames returning names in collection order.
                item.Checked = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GetGroupStateExport(i1);
                mGroupListView.Items.Add(item);
            }

            // When refresh the group list, we need to keep user's last selection state. But when nothing was selected, select the first group.
            if (updatedSelectedNode)
            {
                // When nothing was selected and at least one group exists, the first group becomes
                // selected, so a non-empty list always ends a full refresh with a selection.
                if (groupSelectedIndex.Count == 0 && mGroupListView.Items.Count > 0)
                {
                    mGroupListView.Items[0].Selected = true;
                }
                else
                {
                    for (int i = groupSelectedIndex.Count, i1 = 0; i1 < i; i1++)
                    {
                        // Saved indices can point past the end when the group count shrank between
                        // refreshes, for example index 4 of a list now holding 3 groups; those
                        // entries are skipped rather than throwing.
                        if (groupSelectedIndex[i1] < mGroupListView.Items.Count)
                        {
                            mGroupListView.SelectedIndices.Add(groupSelectedIndex[i1]);
                        }
                    }
                }
            }
        }
    }
}
