using NationalInstruments.TestStand.Interop.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;


namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Keeps the group list in display order together with a per-group export check state keyed by
    /// group id; the list order is the group priority that Move changes.
    /// </summary>
    public class GroupDetailsCollection : IGroupDetailsCollection
    {
        private SequenceContext mSequenceContext;
        private List<PropertyLoaderGroupDetails> mGroupDetails = new List<PropertyLoaderGroupDetails>();
        private CacheClass mCacheClass;
        /// <summary>
        /// Keyed by GroupId rather than index so that reordering or removing groups leaves the
        /// states of the other groups unchanged.
        /// </summary>
        private Dictionary<String, bool> mExportGroupsCheckState = new Dictionary<String, bool>();
        /// <summary>
        /// Holds group ids, never indices, for the same reason; UpdateSelectedGroups keeps at most
        /// one entry per id.
        /// </summary>
        private List<String> mSelectedGroups = new List<string>();
        internal GroupDetailsCollection(SequenceContext sequenceContext, CacheClass cacheClass)
        {
            mSequenceContext = sequenceContext;
            mCacheClass = cacheClass;
        }

        /// <summary>
        /// A list of all available groups
        /// </summary>
        public List<PropertyLoaderGroupDetails> GroupDetails
        {
            get { return mGroupDetails; }
            internal set { mGroupDetails = value; }
        }

        //NOTE: the following routines are exposed via the interface

        /// <summary>
        /// Creates a new group of properties
        /// </summary>
        /// <param name="name">User defined name of the group (must be unique)</param>
        /// <param name="groupIndex">The location in the collection where the new group should be inserted.</param>
        public void Add(String name, int groupIndex)
        {
            // A fresh GUID is the key for export state, so two groups may share a display name
            // without colliding here.
            String groupId = Guid.NewGuid().ToString();
            String description = MiscUtil.RString(mSequenceContext.Engine, "PROPERTY_SELECTOR_UI", "GROUP_DESCRIPTION_NEW_GROUP") + " " + name;

            PropertyLoaderGroupDetails groupDetail = new PropertyLoaderGroupDetails(groupId, name, description, "True");

            // groupIndex may equal Count to append; a value outside 0..Count throws before the
            // check state is recorded.
            mGroupDetails.Insert(groupIndex, groupDetail);
            // A new group always starts checked for export; Dictionary.Add throws if the id were
            // already present.
            mExportGroupsCheckState.Add(groupId, true);

            mCacheClass.RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Rename an existing group
        /// </summary>
        /// <param name="groupIndex">The current location of group in the collection</param>
        /// <param name="newName">The new name of the group</param>
        public void Rename(int groupIndex, string newName)
        {
            // ElementAt throws for an index outside the list, so callers must pass a current
            // position.
            mGroupDetails.ElementAt(groupIndex).GroupName = newName;

            mCacheClass.RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Move an existing group to a new location in the collection
        /// </summary>
        /// <param name="groupIndex">The current location of group in the collection</param>
        /// <param name="up">True to raise the priority of the group,
        /// false to lower the priority of the group</param>
        public void Move(int groupIndex, bool up)
        {
            PropertyLoaderGroupDetails tempGroup = mGroupDetails.ElementAt(groupIndex);

            // Removing first shifts later items down, so the reinsert index is computed against
            // the shortened list: moving index 2 up reinserts at 1, down reinserts at 3 in a list
            // that is now one shorter.
            mGroupDetails.RemoveAt(groupIndex);

            if (up)
            {
                // Moving up from index 0 gives -1 and throws; the caller must not offer Up on the
                // first group.
                mGroupDetails.Insert(groupIndex - 1, tempGroup);
            }
            else
            {
                // Moving down from the last group gives an index past the shortened list's Count
                // and throws; the caller must not offer Down on the last group.
                mGroupDetails.Insert(groupIndex + 1, tempGroup);
            }

            mCacheClass.RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Remove a group from the group collection
        /// </summary>
        /// <param name="groupIndex">The location in the collection of the group to be removed</param>
        public void Remove(int groupIndex)
        {
            //Removes the group from export if selected
            SetGroupStateExport(groupIndex, false);

            // Must follow the export-state reset above, which still needs the group at groupIndex
            // to find its id and lookups. Its entry stays in mExportGroupsCheckState, set to
            // false.
            mGroupDetails.RemoveAt(groupIndex);

            mCacheClass.RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Obtains the check state of a group for Import
        /// </summary>
        /// <param name="groupIndex">The group to get the state for</param>
        /// <returns>The new check state for the group for Import</returns>
        public CheckState GetGroupStateImport(int groupIndex)
        {
            PropertyLoaderGroupDetails group = mGroupDetails.ElementAt(groupIndex);

            //Start off as Partial Check
            PropertySelectorCheckedState currentCheckState = PropertySelectorCheckedState.PartialChecked;
            // Counts only selected lookups that still exist in AllLookUpStrings, so stale
            // selections do not make a group look checked.
            int selectedLookUpCount = group.SelectedLookUpStrings.Count;

            int cnt = 0;
            for (int i = 0; i < selectedLookUpCount; i++)
            {
                if (group.AllLookUpStrings.Contains(group.SelectedLookUpStrings.ElementAt(i)))
                    cnt++;
            }

            //If none of the elements is selected
            if (cnt == 0)
                currentCheckState = PropertySelectorCheckedState.UnChecked;
            else if (cnt == group.AllLookUpStrings.Count)   //All the elements are at checked state
                currentCheckState = PropertySelectorCheckedState.Checked;
            switch (currentCheckState)
            {
                case PropertySelectorCheckedState.Checked:
                    return CheckState.Checked;
                case PropertySelectorCheckedState.UnChecked:
                    return CheckState.Unchecked;
                default:
                    return CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Obtains the check state of a group for Export
        /// </summary>
        /// <param name="groupIndex">The group to get the state for</param>
        /// <returns>The new check state for the group for Export</returns>
        public bool GetGroupStateExport(int groupIndex)
        {
            // A group id missing from the dictionary reads as unchecked instead of throwing.
            bool _state = false;

            mExportGroupsCheckState.TryGetValue(mGroupDetails.ElementAt(groupIndex).GroupId, out _state);

            return _state;
        }

        /// <summary>
        /// Sets the check state of a group in Export
        /// </summary>
        /// <param name="groupIndex">The group whose state is being set</param>
        /// <param name="newState">The new check state for the group in Export</param>
        public void SetGroupStateExport(int groupIndex, bool newState)
        {
            String groupId = mGroupDetails.ElementAt(groupIndex).GroupId;

            // The indexer throws KeyNotFoundException for an id never added, unlike the
            // TryGetValue read above. An unchanged state skips the tree update entirely.
            if (mExportGroupsCheckState[groupId] != newState)
            {
                mExportGroupsCheckState[groupId] = newState;
                CheckState checkState = newState ? CheckState.Checked : CheckState.Unchecked;
                UpdateSelectionForGroup(groupIndex, checkState);
            }
        }

        //NOTE: the following routines are internal non-interface implementation

        /// <summary>
        /// Updates the CheckState for all the properties in the group
        /// </summary>
        /// <param name="groupIndex">The group whose state is being set</param>
        /// <param name="checkedState">The new check state for the group</param>
        public void UpdateSelectionForGroup(int groupIndex, CheckState checkedState)
        {
            PropertyLoaderGroupDetails group = mGroupDetails.ElementAt(groupIndex);
            ViewOptions selectedView = mCacheClass.SelectedView;
            bool viewChanged = false;
            // The tree is temporarily switched to names view, all properties and no search text so
            // that every lookup in the group can be found; each setting is restored at the end.
            if (selectedView != ViewOptions.ActualNames && selectedView != ViewOptions.AssociatedNames)
            {
                mCacheClass.SelectedView = ViewOptions.ActualNames;
                viewChanged = true;
            }

            FilterOptions selectedFilter = mCacheClass.SelectedFilter;
            bool filterChanged = false;
            if (selectedFilter != FilterOptions.ShowAllProperties)
            {
                mCacheClass.SelectedFilter = FilterOptions.ShowAllProperties;
                filterChanged = true;
            }

            // Saved before clearing so the user's search text comes back after the update.
            String selectedString = mCacheClass.SearchString;
            mCacheClass.SearchString = String.Empty;

            bool isAdd = false;
            if (checkedState == CheckState.Checked)
            {
                isAdd = true;
            }

            UpdateSelectedGroups(groupIndex, isAdd);

            PropertySelectorCheckedState newState = PropertySelectorCheckedState.PartialChecked;
            if (checkedState == CheckState.Unchecked)
                newState = PropertySelectorCheckedState.UnChecked;
            else if (checkedState == CheckState.Checked)
                newState = PropertySelectorCheckedState.Checked;

            // Any operation other than Import or Export leaves the property tree untouched, though
            // the selected-groups list and view settings are still processed.
            if (mCacheClass.Operation == PropertySelectorOperation.Import)
            {
                UpdateImportGroupSelection(group, newState, false);
            }
            else if (mCacheClass.Operation == PropertySelectorOperation.Export)
            {
                UpdateExportGroupSelection(group, newState);
            }

            if (viewChanged)
            {
                mCacheClass.SelectedView = selectedView;
            }
            if (filterChanged)
            {
                mCacheClass.SelectedFilter = selectedFilter;
            }

            mCacheClass.SearchString = selectedString;

            // Recomputes the tree check states once after all per-property changes.
            mCacheClass.RefreshCheckState();
        }

        private void UpdateSelectedGroups(int item, bool add)
        {
            String groupId = mGroupDetails.ElementAt(item).GroupId;
            // When add is true and the id is already listed, this falls to the else branch, which
            // removes it, so the same group added twice ends up absent.
            if (add && !mSelectedGroups.Contains(groupId))
            {
                mSelectedGroups.Add(groupId);
            }
            else
            {
                if (mSelectedGroups.Contains(groupId))
                {
                    mSelectedGroups.Remove(groupId);
                }
            }
        }

        /// <summary>
        /// Returns true if any group other than groupId has this lookup selected. Ids are compared
        /// case-insensitively, while the lookup itself is matched by exact key in each group's
        /// collection.
        /// </summary>
        private bool IsPropertySelectedInOtherGroups(String lookup, String groupId)
        {
            int counter = 0;
            foreach (PropertyLoaderGroupDetails i in GroupDetails)
            {
                if (!MiscUtil.StringEqualsIgnoreCase(i.GroupId, groupId))
                {
                    // If the property exists in some other property group.
                    if (i.SelectedLookUpStrings.Contains(lookup))
                    {
                        counter++;
                    }
                }
            }

            return (counter > 0);
        }

        /// <summary>
        /// During initialization only the already selected lookups are applied and the other-groups
        /// check is skipped; otherwise every lookup in the group is applied.
        /// </summary>
        internal void UpdateImportGroupSelection(PropertyLoaderGroupDetails group, PropertySelectorCheckedState checkedState,
            bool isInitialization)
        {
            int elementCount = group.AllLookUpStrings.Count;
            if (isInitialization)
                elementCount = group.SelectedLookUpStrings.Count;

            bool isAllPropertyLoaderGroup = false;
            if (group.GroupId.Equals(Constants.ALL_PROPERTY_LOADER_GROUP))
                isAllPropertyLoaderGroup = true;

            for (int j = 0; j < elementCount; j++)
            {
                string element;

                if (isInitialization)
                    element = group.SelectedLookUpStrings.ElementAt(j);
                else
                    element = group.AllLookUpStrings.ElementAt(j);

                List<string> propertyObjectLookUpStrings = mCacheClass.GetPropertyObjectLookUpString(element);

                foreach (string str in propertyObjectLookUpStrings)
                {
                    // If property exists in the cache
                    if (mCacheClass.RootObject.Exists(str, 0))
                    {
                        // Update the check state in cache except if we are trying to update the check state of
                        // a group that is already selected in some other group.
                        if (isInitialization || !IsPropertySelectedInOtherGroups(element, group.GroupId))
                        {
                            mCacheClass.UpdateCheckedStateInternal(mCacheClass.RootObject.GetPropertyObject(str, 0), checkedState,
                                false, true);
                        }
                    }
                }

                if ((checkedState == PropertySelectorCheckedState.Checked)
                    && (!group.SelectedLookUpStrings.Contains(element)))
                {
                    group.SelectedLookUpStrings.Add(element);
                }
                else if (checkedState == PropertySelectorCheckedState.UnChecked)
                {
                    if (group.SelectedLookUpStrings.Contains(element))
                        group.SelectedLookUpStrings.Remove(element);
                }
            }

            // Re-applies entire-hierarchy marks after the per-property updates, since those
            // updates could otherwise leave them out of date.
            foreach (String lookup in group.EntireHierarchySelectedLookups)
            {
                List<string> propertyObjectLookUpStrings = mCacheClass.GetPropertyObjectLookUpString(lookup);

                foreach (string str in propertyObjectLookUpStrings)
                {
                    // If property exists in the cache
                    if (mCacheClass.RootObject.Exists(str, 0))
                    {
                        mCacheClass.ModifyEntireHierarchyInternal(mCacheClass.RootObject.GetPropertyObject(str, 0), true,
                            false, false);
                    }
                }
            }

            // If the group is "All PropertyLoader Group" and has been unchecked
            // clear all the lookups of the properties added previously
            if ((isAllPropertyLoaderGroup) && (checkedState == PropertySelectorCheckedState.UnChecked))
            {
                group.SelectedLookUpStrings.Clear();
            }
        }

        private void UpdateExportGroupSelection(PropertyLoaderGroupDetails group, PropertySelectorCheckedState checkedState)
        {
            // Walks from the end; the loop only adds to or removes from SelectedLookUpStrings,
            // never from the AllLookUpStrings it indexes.
            int elementCount = group.AllLookUpStrings.Count - 1;
            for (int j = elementCount; j >= 0; j--)
            {
                string element = group.AllLookUpStrings.ElementAt(j);
                List<string> propertyObjectLookUpStrings = mCacheClass.GetPropertyObjectLookUpString(element);

                // If property exists in the cache
                foreach (string str in propertyObjectLookUpStrings)
                {
                    if (mCacheClass.RootObject.Exists(str, 0))
                    {
                        // Update the check state in cache except if we are trying to update the check state of
                        // a group that is already selected in some other group.
                        if (!IsPropertySelectedInOtherGroups(element, group.GroupId))
                        {
                            mCacheClass.UpdateCheckedStateInternal(mCacheClass.RootObject.GetPropertyObject(str, 0),
                                checkedState, false, true);
                        }
                    }
                }

                if ((checkedState == PropertySelectorCheckedState.Checked) && (!group.SelectedLookUpStrings.Contains(element)))
                {
                    group.SelectedLookUpStrings.Add(element);
                }

                if ((checkedState == PropertySelectorCheckedState.UnChecked) && group.SelectedLookUpStrings.Contains(element))
                {
                    group.SelectedLookUpStrings.Remove(element);
                }
            }
        }

        /// <summary>
        /// Returns true when the group should be imported for sequenceName: always for an empty
        /// name, an all-sequences token, the all-properties group, or groups holding globals or
        /// file attributes.
        /// </summary>
        public bool DoesGroupHaveSequence(int groupIndex, string sequenceName)
        {
            //no sequence so continue to import
            if (sequenceName.Equals(String.Empty))
                return true;

            if (MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.ALL_SEQUENCES)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.ALL_SEQUENCES_WITH_SPACE)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.QUOTED_ALL_SEQUENCES)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.QUOTED_ALL_SEQUENCES_WITH_SPACE))
                return true;

            PropertyLoaderGroupDetails group = mGroupDetails.ElementAt(groupIndex);

            if (group.GroupId.Equals(String.Empty) || group.GroupId.Equals(Constants.ALL_PROPERTY_LOADER_GROUP))
                return true; //no sequence so continue to import

            // A current-sequence token is replaced with the name of the sequence in
            // mSequenceContext before matching.
            string sequenceNamePath = sequenceName;
            if (MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.QUOTED_CURRENT_SEQUENCE)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.QUOTED_CURRENT_SEQUENCE_WITH_SPACE)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.CURRENT_SEQUENCE)
                    || MiscUtil.StringEqualsIgnoreCase(sequenceName, Constants.CURRENT_SEQUENCE_WITH_SPACE))
                sequenceNamePath = mSequenceContext.Sequence.Name;

            //if a group contains file globals, station globals or sequence file attribute continue to import
            if (group.ContainsFileGlobals || group.ContainsSequenceFileAttributes || group.ContainsStationGlobals)
                return true;

            int sequenceCount = group.Sequences.Count;
            for (int i = 0; i < sequenceCount; i++)
            {
                if (MiscUtil.StringEqualsIgnoreCase(group.Sequences[i], sequenceNamePath))
                    return true;
            }

            // Unreachable as a new match, since the case-insensitive loop above already covers
            // exact matches.
            if (group.Sequences.Contains(sequenceNamePath))
                return true;

            return false;
        }

        public List<String> GetGroupNames()
        {
            List<string> groupNames = new List<string>();
            int groupCount = mGroupDetails.Count;

            for (int i = 0; i < groupCount; i++)
            {
                //Special use case for Import UI since user selected properties are stored in default group (empty string).
                if (mGroupDetails.ElementAt(i).GroupName.Equals(String.Empty) && mCacheClass.Operation == PropertySelectorOperation.Import)
                    groupNames.Add(PropertyLoaderConstants.DEFAULT_GROUP);
                else
                    groupNames.Add(mGroupDetails.ElementAt(i).GroupName);
            }
            return groupNames;
        }

        /// <summary>
        /// Concatenates the expressions of every group in list order; duplicates across groups are
        /// kept.
        /// </summary>
        public List<String> GetAllExpressions()
        {
            List<String> expressions = new List<string>();
            foreach (var group in mGroupDetails)
            {
                foreach (var expresssion in group.Expressions)
                {
                    expressions.Add(expresssion);
                }
            }

            return expressions;
        }

        internal void ResetGroupInfo()
        {
            // Import starts with only the all-properties group; Export starts with one checked
            // group and a fresh export-state dictionary. Any other operation leaves the list
            // empty.
            mGroupDetails.Clear();
            if (mCacheClass.Operation == PropertySelectorOperation.Import)
            {
                mGroupDetails.Insert(0, new PropertyLoaderGroupDetails(Constants.ALL_PROPERTY_LOADER_GROUP, String.Empty, MiscUtil.RString(mSequenceContext.Engine, "PROPERTY_SELECTOR_UI", "ALL_GROUP_DESCRIPTION"), "True"));
            }
            else if (mCacheClass.Operation == PropertySelectorOperation.Export)
            {
                String groupId = Guid.NewGuid().ToString();
                String name = "Group 1";
                String description = MiscUtil.RString(mSequenceContext.Engine, "PROPERTY_SELECTOR_UI", "GROUP_DESCRIPTION_NEW_GROUP") + " " + name;

                mGroupDetails.Add(new PropertyLoaderGroupDetails(groupId, name, description, "True"));
                // Replaced rather than cleared, so a dictionary reference previously obtained from
                // ExportGroupsCheckState no longer reflects this collection's state.
                mExportGroupsCheckState = new Dictionary<String, bool>();
                mExportGroupsCheckState.Add(groupId, true);
            }

            mSelectedGroups.Clear();
        }

        internal Dictionary<String, bool> ExportGroupsCheckState
        {
            get { return mExportGroupsCheckState; }
        }
    }
}
