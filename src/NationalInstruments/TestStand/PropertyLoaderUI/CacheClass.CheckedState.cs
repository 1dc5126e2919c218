/*
 * Keeps the checked state of cached property trees consistent when the user checks, unchecks or
 * selects a whole hierarchy. Each tree is a dictionary that maps a location string to a
 * PropertyObjectDetails node. A change enters through UpdateCheckedState or ModifyEntireHierarchy
 * and is routed by mSelectedView to the step-union, alias or root tree. There it is pushed down to
 * visible children, and ancestors are recomputed from their children. In the alias and step-union
 * views, the change is also applied to the matching nodes of the root tree, under temporarily
 * neutral view, filter and search settings. Import or export group details and per-group
 * entire-hierarchy lookups record the result, and helper methods spread limit, search and plugin
 * flags up or down the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Class responsible for managing the dictionaries or tree(PropertyObjectDetails)
    /// </summary>
    internal partial class CacheClass : ICache
    {
        #region Private functions

        #region update flags to parent
        /// <summary>
        /// Sets one flag on a node only if its value differs, then climbs toward the root. The
        /// climb stops at the node whose parent's PropertyObject is the propertyObject argument, so
        /// that parent is never changed. Because a node that already holds the value makes the call
        /// do nothing, the climb also ends at the first ancestor that needs no change.
        /// </summary>
        private void UpdateFlagToParent(PropertyObjectDetails propertyObjectDetails, Dictionary<string, PropertyObjectDetails> dictionary,
            PropertyObject propertyObject, bool updateValue, FlagToBeUpdated flag)
        {
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                // The flag is only written, and the climb only goes on, when the stored value
                // differs from updateValue.
                bool isUpdateRequired = false;
                if (flag == FlagToBeUpdated.IsLimitFlag && propertyObjectDetails.IsLimit != updateValue)
                {
                    isUpdateRequired = true;
                }
                else if (flag == FlagToBeUpdated.IsSearchStringPresentFlag && propertyObjectDetails.IsSearchStringPresent != updateValue)
                {
                    isUpdateRequired = true;
                }
                else if (flag == FlagToBeUpdated.IsSequenceSearchStringPresentFlag && propertyObjectDetails.IsSequenceSearchStringPresent != updateValue)
                {
                    isUpdateRequired = true;
                }
                else if (flag == FlagToBeUpdated.IsPluginSpecificFilterFlag && propertyObjectDetails.IsPluginSpecificFilterPresent != updateValue)
                {
                    isUpdateRequired = true;
                }

                if (isUpdateRequired)
                {
                    if (flag == FlagToBeUpdated.IsLimitFlag)
                        propertyObjectDetails.IsLimit = updateValue;
                    else if (flag == FlagToBeUpdated.IsSearchStringPresentFlag)
                        propertyObjectDetails.IsSearchStringPresent = updateValue;
                    else if (flag == FlagToBeUpdated.IsSequenceSearchStringPresentFlag)
                        propertyObjectDetails.IsSequenceSearchStringPresent = updateValue;
                    else if (flag == FlagToBeUpdated.IsPluginSpecificFilterFlag)
                        propertyObjectDetails.IsPluginSpecificFilterPresent = updateValue;

                    // The comparison is by reference. The walk ends below the node that wraps
                    // propertyObject and leaves that node unchanged.
                    if (propertyObjectDetails.Parent != null && propertyObjectDetails.Parent.PropertyObject != propertyObject)
                    {
                        // In AliasNames view the parent is always visited, for any flag, and
                        // receives updateValue. The recursive call still re-checks the parent's
                        // value and stops if it already matches.
                        if (mSelectedView == ViewOptions.AliasNames ||
                            (flag == FlagToBeUpdated.IsLimitFlag && propertyObjectDetails.Parent.IsLimit != updateValue))
                        {
                            UpdateFlagToParent(propertyObjectDetails.Parent, dictionary, propertyObject, updateValue, flag);
                        }
                        else if (flag == FlagToBeUpdated.IsSearchStringPresentFlag && propertyObjectDetails.Parent.IsSearchStringPresent != updateValue)
                        {
                            UpdateFlagToParent(propertyObjectDetails.Parent, dictionary, propertyObject, updateValue, flag);
                        }
                        else if (flag == FlagToBeUpdated.IsSequenceSearchStringPresentFlag && propertyObjectDetails.Parent.IsSequenceSearchStringPresent != updateValue)
                        {
                            UpdateFlagToParent(propertyObjectDetails.Parent, dictionary, propertyObject, updateValue, flag);
                        }
                        else if (flag == FlagToBeUpdated.IsPluginSpecificFilterFlag && propertyObjectDetails.Parent.IsPluginSpecificFilterPresent != GetNewPluginSpecificValueFlag(propertyObjectDetails.Parent))
                        {
                            UpdateFlagToParent(propertyObjectDetails.Parent, dictionary, propertyObject, GetNewPluginSpecificValueFlag(propertyObjectDetails.Parent), flag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if at least one direct child has IsPluginSpecificFilterPresent set. Returns
        /// false for a null node, a node without a PropertyObject, or a node with no children.
        /// </summary>
        private bool GetNewPluginSpecificValueFlag(PropertyObjectDetails propertyObjectDetails)
        {
            bool isPluginSpecificsFilterPresent = false;
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                foreach (PropertyObjectDetails details in propertyObjectDetails.Children)
                {
                    if (details.IsPluginSpecificFilterPresent)
                    {
                        isPluginSpecificsFilterPresent = true;
                        break;
                    }
                }
            }
            return isPluginSpecificsFilterPresent;
        }
        #endregion

        #region IsLimitFlag related functions
        /// <summary>
        /// Writes the flag on every descendant, depth first, without checking the old value.
        /// Entries that are null or have no PropertyObject are skipped together with their
        /// subtrees. Only the limit, search-string and plugin flags are written; for any other flag
        /// value the walk visits the descendants but changes nothing.
        /// </summary>
        private void UpdateFlagToChildren(PropertyObjectDetails propertyObjectDetails, Dictionary<string, PropertyObjectDetails> dictionary,
            PropertyObject propertyObject, bool updateValue, FlagToBeUpdated flag)
        {
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                foreach (PropertyObjectDetails details in propertyObjectDetails.Children)
                {
                    if (details != null && details.PropertyObject != null)
                    {
                        if (flag == FlagToBeUpdated.IsLimitFlag)
                        {
                            details.IsLimit = updateValue;
                        }
                        if (flag == FlagToBeUpdated.IsSearchStringPresentFlag)
                        {
                            details.IsSearchStringPresent = updateValue;
                        }
                        if (flag == FlagToBeUpdated.IsPluginSpecificFilterFlag)
                        {
                            details.IsPluginSpecificFilterPresent = updateValue;
                        }
                        UpdateFlagToChildren(details, dictionary, propertyObject, updateValue, flag);
                    }
                }
            }

        }
        #endregion

        #region Entire hierarchy related functions
        /// <summary>
        /// Records the node's loader lookup as an entire-hierarchy selection. Every group that
        /// lists a descendant of the node drops that group's selections for those descendants and
        /// gets this lookup, added once. For example, with the lookup Locals.Data, a group lookup
        /// Locals.Data.X or Locals.Data[0] matches, but Locals.DataSet does not.
        /// </summary>
        private void AddHierarchicalDataForGroups(PropertyObject propertyObject)
        {
            var loaderLookup = GetPropertyLoaderLookUpString(propertyObject.GetLocation(RootObject));
            var isModified = false;
            foreach (var groupDetail in mGroupDetailsCollection.GroupDetails)
            {
                // Requiring a separator after the prefix keeps sibling names that only share
                // leading characters from matching.
                if (groupDetail.AllLookUpStrings.Any(x => x.StartsWith(loaderLookup + ".") || x.StartsWith(loaderLookup + "[")))
                {
                    RemoveHierarchicalDataForChild(groupDetail, loaderLookup);
                    isModified = true;
                    if (!groupDetail.EntireHierarchySelectedLookups.Contains(loaderLookup))
                    {
                        groupDetail.EntireHierarchySelectedLookups.Add(loaderLookup);
                    }
                }
            }
            // When no group holds any descendant, the first group receives the selection. At least
            // one group must therefore exist.
            if (!isModified)
            {
                RemoveHierarchicalDataForChild(mGroupDetailsCollection.GroupDetails[0], loaderLookup);
                if (!mGroupDetailsCollection.GroupDetails[0].EntireHierarchySelectedLookups.Contains(loaderLookup))
                {
                    mGroupDetailsCollection.GroupDetails[0].EntireHierarchySelectedLookups.Add(loaderLookup);
                }
            }
        }

        /// <summary>
        /// Removes only the exact lookup from every group. Selections recorded for descendants are
        /// left in place.
        /// </summary>
        private void RemoveHierarchicalDataForGroups(PropertyObject propertyObject)
        {
            var loaderLookup = GetPropertyLoaderLookUpString(propertyObject.GetLocation(RootObject));
            foreach (var groupDetail in mGroupDetailsCollection.GroupDetails)
            {
                if (groupDetail.EntireHierarchySelectedLookups.Contains(loaderLookup))
                {
                    groupDetail.EntireHierarchySelectedLookups.Remove(loaderLookup);
                }
            }
        }

        private void RemoveHierarchicalDataForChild(PropertyLoaderGroupDetails groupDetails, string propertyLookup)
        {
            // ToList takes a copy of the matches first, so items are not removed from the
            // collection while it is being enumerated.
            foreach (var temp in groupDetails.EntireHierarchySelectedLookups.Where(x => x.StartsWith(propertyLookup + ".") || x.StartsWith(propertyLookup + "[")).ToList())
            {
                groupDetails.EntireHierarchySelectedLookups.Remove(temp);
            }
        }

        /// <summary>
        /// Matches the exact lookup in any group. A node that lies under a selected ancestor is not
        /// reported unless its own lookup is listed.
        /// </summary>
        public bool IsEntireHierarchySelected(PropertyObject propertyObject)
        {
            var loaderLookup = GetPropertyLoaderLookUpString(propertyObject.GetLocation(RootObject));
            var isEntireHierarchySelected = false;
            foreach (var groupDetail in mGroupDetailsCollection.GroupDetails)
            {
                if (groupDetail.EntireHierarchySelectedLookups.Contains(loaderLookup))
                {
                    isEntireHierarchySelected = true;
                    break;
                }
            }
            return isEntireHierarchySelected;
        }

        /// <summary>
        /// Public entry point: updates the group records and raises the checked event.
        /// </summary>
        public void ModifyEntireHierarchy(PropertyObject propertyObject, bool isSelect)
        {
            ModifyEntireHierarchyInternal(propertyObject, isSelect, true, true);
        }

        /// <summary>
        /// Both flags let a caller change the tree while skipping the group records and the event.
        /// When selecting, a node with basic-typed child properties gets a full Checked update. Any
        /// other node only has its ancestors recomputed. GetParentNewChecekedState counts a child
        /// without a checkbox as Checked while EntireHierarchySelected is set.
        /// </summary>
        public void ModifyEntireHierarchyInternal(PropertyObject propertyObject, bool isSelect, bool updateGroups, bool raiseCheckedEvent)
        {
            var details = GetDetails(propertyObject);
            if (isSelect)
            {
                if (updateGroups)
                {
                    AddHierarchicalDataForGroups(propertyObject);
                }
                // The flag is set before states are recomputed, so ancestors already count this
                // node as selected. UpdateEntireHierarchyState clears it again if the node later
                // ends up not fully Checked.
                details.EntireHierarchySelected = true;
                //如果此节点含有可以设定参数值的子节点，那么更新状态为选中
                if (details.ContainsChildPropertiesWithBasicTypes)
                {
                    UpdateCheckedStateInternal(propertyObject, PropertySelectorCheckedState.Checked, updateGroups, true);
                }
                else
                {
                    // Only the ancestors are recomputed here; the node's own checked state is left
                    // unchanged.
                    UpdateCheckedToParent(details.Parent, CurrentTreeCache, RootPropertyObject,
                        true, mEngine.ShowHiddenProperties, false);
                }
            }
            else
            {
                if (updateGroups)
                {
                    RemoveHierarchicalDataForGroups(propertyObject);
                }
                details.EntireHierarchySelected = false;
                // Once the flag is cleared, ancestors that counted this node as Checked are
                // recomputed, and their new states are written to the groups.
                UpdateCheckedToParent(details.Parent, CurrentTreeCache, RootPropertyObject,
                    true, mEngine.ShowHiddenProperties, false);
            }
            if (raiseCheckedEvent)
            {
                RaisePropertyCheckedEvent(true);
            }
        }
        #endregion

        #region Update checked tree
        /// <summary>
        /// Full update that also writes the group details and pushes the state to children. The
        /// checked event is raised only after all trees have been updated.
        /// </summary>
        public void UpdateCheckedState(PropertyObject objectToBeUpdated, PropertySelectorCheckedState checkedState)
        {
            UpdateCheckedStateInternal(objectToBeUpdated, checkedState, true, true);
            RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Maps the step-union location to a list of root-tree lookups. When a mapping exists, each
        /// mapped root-tree node that exists is updated with forcing on, and the method returns.
        /// Without a mapping, the method recurses into subproperties or array elements until mapped
        /// nodes are reached. Nodes of any other type with no mapping are ignored.
        /// </summary>
        private void UpdatedCheckedStateInternalForStepUnion(PropertyObject objectToBeUpdated, PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool updateChild)
        {
            List<string> roots = GetPropertyObjectForStepViewLookUp(objectToBeUpdated.GetLocation(mStepUnionRootPropertyObject));
            if (roots != null)
            {
                int rootCount = roots.Count;
                for (int i = 0; i < rootCount; i++)
                {
                    // Mapped lookups that are missing from the root tree are skipped.
                    if (mRootPropertyObject.Exists(roots[i], 0))
                    {
                        #region Backup for this time
                        // The root-tree update runs under the ActualNames view, the
                        // ShowAllProperties filter and an empty search string instead of the
                        // user's current settings. Those settings are restored right after each
                        // root.
                        ViewOptions backupViewOptions = mSelectedView;
                        this.mSelectedView = ViewOptions.ActualNames;
                        FilterOptions backupFilterOptions = mSelectedFilter;
                        this.mSelectedFilter = FilterOptions.ShowAllProperties;
                        string backupSearchText = mSearchText;
                        SetSearchString(string.Empty);
                        #endregion

                        PropertyObject propertyObject = mRootPropertyObject.GetPropertyObject(roots[i], 0);
                        // forceForHierarchy is true, so the update and the parent recomputation
                        // run even when the stored state already equals checkedState.
                        UpdateCheckStateAndBubble(propertyObject, mRootPropertyObject, mRootPropertyTreeCache, checkedState, updateGroupDetails, updateChild, true);

                        #region Back for next time
                        mSelectedView = backupViewOptions;
                        mSelectedFilter = backupFilterOptions;
                        SetSearchString(backupSearchText);
                        #endregion
                    }
                }
                // A mapped node is handled as a whole; its own children are not visited again
                // here.
                return;
            }

            PropertyValueTypes valueType = objectToBeUpdated.Type.ValueType;
            if (valueType == PropertyValueTypes.PropertyValueTypeSubProperties)
            {
                int subPropertyCount = objectToBeUpdated.GetNumSubProperties(string.Empty);
                for (int j = 0; j < subPropertyCount; j++)
                {
                    PropertyObject nthSubProperty = objectToBeUpdated.GetNthSubProperty(string.Empty, j, 0);
                    UpdatedCheckedStateInternalForStepUnion(nthSubProperty, checkedState, updateGroupDetails, updateChild);
                }
                return;
            }

            if (valueType == PropertyValueTypes.PropertyValueTypeArray)
            {
                int elementCount = objectToBeUpdated.GetNumElements();
                for (int k = 0; k < elementCount; k++)
                {
                    var propertyObject = objectToBeUpdated.GetPropertyObjectByOffset(k, 0);
                    UpdatedCheckedStateInternalForStepUnion(propertyObject, checkedState, updateGroupDetails, updateChild);
                }
            }
        }

        /// <summary>
        /// Nodes named AliasNames, Sequence and Step objects, and direct children of a Sequence are
        /// treated as containers. The method descends through their array elements or
        /// subproperties. Any other node is resolved to its object in the root tree and updated
        /// there with forcing on, provided ShouldUpdatePropertyObjectDetails allows it.
        /// </summary>
        private void UpdateCheckedStateInternalForAlias(PropertyObject objectToBeUpdated, PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool updateChild)
        {
            if (objectToBeUpdated.Name.Equals(AliasNames) || objectToBeUpdated is Sequence || objectToBeUpdated is Step ||
                (objectToBeUpdated.Parent != null && objectToBeUpdated.Parent is Sequence))
            {
                if (objectToBeUpdated.Type.ValueType == PropertyValueTypes.PropertyValueTypeArray)
                {
                    int elementCount = objectToBeUpdated.GetNumElements();
                    for (int i = 0; i < elementCount; i++)
                    {
                        PropertyObject propertyObject = objectToBeUpdated.GetPropertyObjectByOffset(i, 0);
                        UpdateCheckedStateInternalForAlias(propertyObject, checkedState, updateGroupDetails, updateChild);
                    }
                }
                else
                {
                    int subPropertyCount = objectToBeUpdated.GetNumSubProperties(string.Empty);
                    for (int j = 0; j < subPropertyCount; j++)
                    {
                        PropertyObject nthSubProperty = objectToBeUpdated.GetNthSubProperty(string.Empty, j, 0);
                        UpdateCheckedStateInternalForAlias(nthSubProperty, checkedState, updateGroupDetails, updateChild);
                    }
                }
            }
            else
            {
                if (ShouldUpdatePropertyObjectDetails(objectToBeUpdated))
                {
                    #region Backup for this time
                    // The same temporary neutral view, filter and search settings used for step
                    // union apply here. They are restored whether or not an object was found.
                    var backupViewOptions = mSelectedView;
                    this.mSelectedView = ViewOptions.ActualNames;
                    var backupFilterOptions = mSelectedFilter;
                    this.mSelectedFilter = FilterOptions.ShowAllProperties;
                    var backupSearchText = mSearchText;
                    SetSearchString(string.Empty);
                    #endregion

                    // An alias location that cannot be resolved yields null, and then nothing in
                    // the root tree is updated.
                    objectToBeUpdated = GetPropertyObjectForAliasLookUp(objectToBeUpdated.GetLocation(mAliasRootPropertyObject));
                    if (objectToBeUpdated != null)
                    {
                        UpdateCheckStateAndBubble(objectToBeUpdated, mRootPropertyObject, mRootPropertyTreeCache, checkedState, updateGroupDetails, updateChild, true);
                    }

                    #region Back for next time
                    mSelectedView = backupViewOptions;
                    mSelectedFilter = backupFilterOptions;
                    SetSearchString(backupSearchText);
                    #endregion
                }
            }
        }

        /// <summary>
        /// Routes the change by view. In StepUnion and AliasNames views, the view's own tree is
        /// updated first with group updates off and forcing off. The change is then applied to the
        /// root tree, where updateGroupDetails takes effect, so group records are written only from
        /// root-tree lookups.
        /// </summary>
        internal void UpdateCheckedStateInternal(PropertyObject objectToBeUpdated, PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool updateChild)
        {
            if (mSelectedView == ViewOptions.StepUnion)
            {
                UpdateCheckStateAndBubble(objectToBeUpdated, mStepUnionRootPropertyObject, mStepUnionPropertyTreeCache, checkedState, false, updateChild, false);
                UpdatedCheckedStateInternalForStepUnion(objectToBeUpdated, checkedState, updateGroupDetails, updateChild);
            }
            if (mSelectedView == ViewOptions.AliasNames)
            {
                UpdateCheckStateAndBubble(objectToBeUpdated, mAliasRootPropertyObject, mAliasPropertyTreeCache, checkedState, false, updateChild, false);
                UpdateCheckedStateInternalForAlias(objectToBeUpdated, checkedState, updateGroupDetails, updateChild);
            }
            if (mSelectedView == ViewOptions.ShowHierarchy || mSelectedView == ViewOptions.ActualNames)
            {
                UpdateCheckStateAndBubble(objectToBeUpdated, mRootPropertyObject, mRootPropertyTreeCache, checkedState, updateGroupDetails, updateChild, false);
            }
        }

        /// <summary>
        /// Looks up the node by its location relative to rootToBeUsed; a node missing from the
        /// dictionary is ignored. Only nodes that CanCompleteCheckStateBeAssigned accepts get the
        /// state directly. A non-empty container gets its state from UpdateCheckedToChild, which
        /// recomputes the node itself once any child changes. Ancestors are recomputed before
        /// children are updated, and groups are written last for non-container nodes.
        /// </summary>
        private void UpdateCheckStateAndBubble(PropertyObject objectToBeUpdated, PropertyObject rootToBeUsed, Dictionary<string, PropertyObjectDetails> dictionary,
            PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool updateChild, bool forceForHierarchy)
        {
            //找到待更新节点CheckState
            dictionary.TryGetValue(objectToBeUpdated.GetLocation(rootToBeUsed), out PropertyObjectDetails details);
            if (details != null)
            {
                //强制更新或checkstate不想等
                if (forceForHierarchy || details.CompleteCheckedState != checkedState || details.CheckedStateExcludingHidden != checkedState)
                {
                    if (CanCompleteCheckStateBeAssigned(objectToBeUpdated))
                    {
                        details.CompleteCheckedState = checkedState;
                        details.CheckedStateExcludingHidden = checkedState;
                        UpdateEntireHierarchyState(details);
                        UpdateAliasHierarchy(details);
                    }
                    // mEngine.ShowHiddenProperties chooses whether ancestors are compared using
                    // their complete state or their state excluding hidden properties.
                    UpdateCheckedToParent(details.Parent, dictionary, rootToBeUsed, updateGroupDetails, mEngine.ShowHiddenProperties, forceForHierarchy);
                    if (updateChild)
                    {
                        UpdateCheckedToChild(details, dictionary, rootToBeUsed,
                            checkedState, updateGroupDetails, true, forceForHierarchy);
                    }
                    // Array and subproperty nodes are never written to the groups. An operation
                    // other than Import or Export writes nothing.
                    if (updateGroupDetails && ShouldUpdateGroupForPropertyObject(details))
                    {
                        if (mOperation == PropertySelectorOperation.Import)
                        {
                            UpdateImportGroupDetails(GetPropertyLoaderLookUpString(details.Lookup), checkedState);
                        }
                        else if (mOperation == PropertySelectorOperation.Export)
                        {
                            UpdateExportGroupDetails(GetPropertyLoaderLookUpString(details.Lookup), checkedState);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps every alias of the same node in step. This runs only in AliasNames view, for a
        /// non-array, non-container, non-string node that is fully Checked or UnChecked and whose
        /// lookup starts with AliasNames, ignoring case. The walk needs an ancestor whose lookup is
        /// a key of mAliasLookupToRootLookupMapping before it runs out of parents.
        /// </summary>
        private void UpdateAliasHierarchy(PropertyObjectDetails propertyObjectDetails)
        {
            if ((mSelectedView == ViewOptions.AliasNames) && (propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropertyValueTypeArray &&
                propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropertyValueTypeSubProperties && propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropertyValueTypeString) && (propertyObjectDetails.CompleteCheckedState != PropertySelectorCheckedState.PartialChecked)
                && propertyObjectDetails.Lookup.StartsWith(AliasNames, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                string propertyChildLookup = string.Empty;
                string aliasLookupToConsider = propertyObjectDetails.Lookup;
                PropertyObjectDetails temp = propertyObjectDetails;
                // Each step up extends the suffix of the node's lookup below the current ancestor.
                // At any level with an alias-name mapping, the alias-tree node at the mapped value
                // plus that suffix is updated.
                while (!mAliasLookupToRootLookupMapping.ContainsKey(aliasLookupToConsider))
                {
                    mAliasLookupToAliasNameMapping.TryGetValue(aliasLookupToConsider, out string rootLookupToConsider);
                    if (rootLookupToConsider != null)
                    {
                        PropertyObject propertyObjectToTraverse = mAliasRootPropertyObject.GetPropertyObject(rootLookupToConsider + propertyChildLookup, 0);
                        UpdateCheckStateAndBubble(propertyObjectToTraverse, mAliasRootPropertyObject, mAliasPropertyTreeCache,
                            propertyObjectDetails.CompleteCheckedState, false, true, false);
                    }
                    temp = temp.Parent;
                    aliasLookupToConsider = temp.Lookup;
                    // For node P.X with parent P, aliasLookupToConsider becomes P and
                    // propertyChildLookup becomes .X.
                    propertyChildLookup = propertyObjectDetails.Lookup.Substring(aliasLookupToConsider.Length);
                }

                // Every alias entry whose value is the reached ancestor gets its node at key plus
                // suffix updated. Forcing is off in these calls, so aliases that already match
                // stop the recursion.
                var aliasNamesForTheGivenLookup = mAliasLookupToAliasNameMapping.Where(x => x.Value == aliasLookupToConsider);
                foreach (var aliasName in aliasNamesForTheGivenLookup)
                {
                    var propertyObjectToTraverse = mAliasRootPropertyObject.GetPropertyObject(aliasName.Key + propertyChildLookup, 0);
                    UpdateCheckStateAndBubble(propertyObjectToTraverse, mAliasRootPropertyObject, mAliasPropertyTreeCache,
                        propertyObjectDetails.CompleteCheckedState, false, true, false);
                }
            }
        }

        /// <summary>
        /// Clears EntireHierarchySelected as soon as either state is not fully Checked. It never
        /// sets the flag.
        /// </summary>
        private void UpdateEntireHierarchyState(PropertyObjectDetails details)
        {
            if (details.CompleteCheckedState != PropertySelectorCheckedState.Checked
                    || details.CheckedStateExcludingHidden != PropertySelectorCheckedState.Checked)
            {
                if (details.EntireHierarchySelected)
                {
                    details.EntireHierarchySelected = false;
                }
            }
        }

        /// <summary>
        /// Only leaf values are written to the group details; arrays and subproperty containers
        /// take their state from their children.
        /// </summary>
        private bool ShouldUpdateGroupForPropertyObject(PropertyObjectDetails propertyObjectDetails)
        {
            var shouldProcess = false;
            if (propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropertyValueTypeArray
                && propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropertyValueTypeSubProperties)
            {
                shouldProcess = true;
            }
            return shouldProcess;
        }

        /// <summary>
        /// Any case not listed below returns false. A non-empty array or a struct with
        /// subproperties therefore gets its state only by recomputation from its children.
        /// </summary>
        private bool CanCompleteCheckStateBeAssigned(PropertyObject objectToBeChecked)
        {
            //if the value type is not sub property and not array then it can be checked.
            if (objectToBeChecked.Type.ValueType != PropertyValueTypes.PropertyValueTypeArray
                && objectToBeChecked.Type.ValueType != PropertyValueTypes.PropertyValueTypeSubProperties)
            {
                return true;
            }
            //if the value type is an array with zero elements, then it can be checked.
            if (objectToBeChecked.Type.ValueType == PropertyValueTypes.PropertyValueTypeArray && objectToBeChecked.GetNumElements() == 0)
            {
                return true;
            }
            //if the value type is an sub property with zero sub properties(e.g main.Temp), then it can be checked.
            if (objectToBeChecked.Type.ValueType == PropertyValueTypes.PropertyValueTypeSubProperties && objectToBeChecked.GetNumSubProperties(string.Empty) == 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Stops at the root object, which is never recomputed. Otherwise it finds the node's
        /// details by location; if none are found, the other overload does nothing.
        /// </summary>
        private void UpdateCheckedToParent(PropertyObject objectToBeUpdated, Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObject, bool updateGroupDetails, bool forHidden, bool force = false)
        {
            if (objectToBeUpdated != rootPropertyObject)
            {
                var lookup = objectToBeUpdated.GetLocation(rootPropertyObject);
                dictionary.TryGetValue(lookup, out PropertyObjectDetails objectDetails);
                UpdateCheckedToParent(objectDetails, dictionary, rootPropertyObject, updateGroupDetails, forHidden, force);
            }
        }

        /// <summary>
        /// Recomputes the node's state from its children. If the state changed, or force is set,
        /// the method writes both states, updates the aliases, the entire-hierarchy flag and the
        /// groups, and then moves to the parent. The climb ends at a null parent, a parent with no
        /// PropertyObject, or an unchanged, unforced state.
        /// </summary>
        private void UpdateCheckedToParent(PropertyObjectDetails objectDetails, Dictionary<string, PropertyObjectDetails> dictionary
            , PropertyObject rootPropertyObject, bool updateGroupDetails, bool forHidden, bool force = false)
        {
            if (objectDetails != null && objectDetails.PropertyObject != null)
            {
                var objectToBeUpdated = objectDetails.PropertyObject;
                PropertySelectorCheckedState newCheckedState = GetParentNewChecekedState(objectToBeUpdated, objectDetails, dictionary, rootPropertyObject, forHidden);

                var objectCheckedState = false;
                // The new state is compared with CompleteCheckedState when hidden properties are
                // included, and with CheckedStateExcludingHidden otherwise. Both stored states are
                // then written with the same value.
                if (forHidden)
                {
                    objectCheckedState = objectDetails.CompleteCheckedState != newCheckedState;
                }
                else
                {
                    objectCheckedState = objectDetails.CheckedStateExcludingHidden != newCheckedState;
                }

                if (objectCheckedState || force)
                {
                    objectDetails.CompleteCheckedState = newCheckedState;
                    objectDetails.CheckedStateExcludingHidden = newCheckedState;
                    UpdateAliasHierarchy(objectDetails);
                    UpdateEntireHierarchyState(objectDetails);
                    if (updateGroupDetails && ShouldUpdateGroupForPropertyObject(objectDetails))
                    {
                        if (mOperation == PropertySelectorOperation.Import)
                        {
                            UpdateImportGroupDetails(GetPropertyLoaderLookUpString(objectDetails.Lookup), newCheckedState);
                        }
                        else if (mOperation == PropertySelectorOperation.Export)
                        {
                            UpdateExportGroupDetails(GetPropertyLoaderLookUpString(objectDetails.Lookup), newCheckedState);
                        }
                    }
                    UpdateCheckedToParent(objectDetails.Parent, dictionary, rootPropertyObject, updateGroupDetails, forHidden, force);
                }
            }
        }

        /// <summary>
        /// Combines the states of the Attributes node and every counted child. Any PartialChecked,
        /// or a mix of Checked and UnChecked, gives PartialChecked. For example, two Checked
        /// children give Checked; adding an UnChecked child returns PartialChecked at once. If
        /// nothing is counted, the result is UnChecked.
        /// </summary>
        private PropertySelectorCheckedState GetParentNewChecekedState(PropertyObject objectToBeUpdated, PropertyObjectDetails propertyObjectDetails,
            Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObject, bool forHiddenFlag)
        {
            // PartialChecked also marks that no state has been seen yet. The first counted Checked
            // or UnChecked child replaces it.
            var parentNewState = PropertySelectorCheckedState.PartialChecked;
            bool isAllHidden = true;
            // The Attributes node is looked up under the node's lookup followed by a dot and
            // Attributes.
            string lookup = propertyObjectDetails.Lookup + "." + Attributes;
            PropertyObjectDetails attributesDetails = null;
            if (!dictionary.TryGetValue(lookup, out attributesDetails))
            {
                attributesDetails = null;
            }

            // Attributes are counted only when they are shown and have a checkbox. If their
            // details are missing, they still stop the UnChecked fallback but add no state.
            if (objectToBeUpdated.HasAttributes && ShowPropertyObject(objectToBeUpdated.Attributes, attributesDetails) && ShouldShowCheckBox(objectToBeUpdated.Attributes, attributesDetails, true))
            {
                isAllHidden = false;
                if (attributesDetails != null)
                {
                    if (forHiddenFlag)
                        parentNewState = attributesDetails.CompleteCheckedState;
                    else
                        parentNewState = attributesDetails.CheckedStateExcludingHidden;

                    if (parentNewState == PropertySelectorCheckedState.PartialChecked)
                    {
                        return PropertySelectorCheckedState.PartialChecked;
                    }
                }
            }

            foreach (PropertyObjectDetails details in propertyObjectDetails.Children)
            {
                if (details.PropertyObject != null)
                {
                    //通过IsHidefFlag取得展开子节点下全部节点的CheckState
                    if (!forHiddenFlag && (details.PropertyObjectFlag & (int)PropertyObjectFlags.IsHidden) == (int)PropertyObjectFlags.IsHidden)
                    {
                        continue;
                    }
                    if (ShowPropertyObject(details.PropertyObject, details))
                    {
                        bool effectiveHierarchySelected = false;
                        // A child without a checkbox is skipped unless it, or one of its
                        // descendants, has an entire-hierarchy selection. In that case it counts
                        // as Checked.
                        if (!ShouldShowCheckBox(details.PropertyObject, details, true))
                        {
                            if (!details.EntireHierarchySelected && !details.ChildHasEntireHierarchySelected)
                            {
                                continue;
                            }
                            effectiveHierarchySelected = true;
                        }
                        isAllHidden = false;
                        // Children contribute CompleteCheckedState whatever forHiddenFlag is; only
                        // the Attributes node uses the flag to choose between the two states.
                        PropertySelectorCheckedState currentDetailState = effectiveHierarchySelected ? PropertySelectorCheckedState.Checked : details.CompleteCheckedState;
                        if (currentDetailState == PropertySelectorCheckedState.Checked)
                        {
                            if (parentNewState == PropertySelectorCheckedState.UnChecked)
                            {
                                return PropertySelectorCheckedState.PartialChecked;
                            }
                            parentNewState = PropertySelectorCheckedState.Checked;
                        }
                        else if (currentDetailState == PropertySelectorCheckedState.UnChecked)
                        {
                            if (parentNewState == PropertySelectorCheckedState.Checked)
                            {
                                return PropertySelectorCheckedState.PartialChecked;
                            }
                            parentNewState = PropertySelectorCheckedState.UnChecked;
                        }
                        else
                        {
                            return PropertySelectorCheckedState.PartialChecked;
                        }
                    }
                }
            }
            //获得该property object下一级的所有isHiddenFlags后，如果子节点都被隐藏或者本身父节点就没有子节点，那么返回UnChecked
            if (isAllHidden)
            {
                return PropertySelectorCheckedState.UnChecked;
            }

            return parentNewState;
        }

        /// <summary>
        /// In alias view, the matching root-tree node of a leaf is set directly and its ancestors
        /// are recomputed. In step-union view, each mapped root-tree node is handled the same way.
        /// After that, the state is pushed to visible children that have a checkbox. If any child
        /// changed, the node and its ancestors are recomputed without writing to the groups.
        /// </summary>
        private void UpdateCheckedToChild(PropertyObjectDetails propertyObjectDetails, Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObject,
            PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool forceForCurrent, bool forceForHierarchy)
        {
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                var propertyObject = propertyObjectDetails.PropertyObject;
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    PropertyObject propertyToTraverse = GetPropertyObjectForAliasLookUp(propertyObject.GetLocation(mAliasRootPropertyObject));
                    // Root-tree containers are not set here. Their state follows from their own
                    // children.
                    if (propertyToTraverse != null && propertyToTraverse.Type.ValueType != PropertyValueTypes.PropertyValueTypeSubProperties &&
                        propertyToTraverse.Type.ValueType != PropertyValueTypes.PropertyValueTypeArray)
                    {
                        mRootPropertyTreeCache.TryGetValue(propertyToTraverse.GetLocation(mRootPropertyObject), out PropertyObjectDetails details);
                        if (details != null)
                        {
                            details.CompleteCheckedState = checkedState;
                            details.CheckedStateExcludingHidden = checkedState;
                            UpdateCheckedToParent(details.Parent, mRootPropertyTreeCache, mRootPropertyObject,
                                false, mEngine.ShowHiddenProperties, forceForCurrent || forceForHierarchy);
                        }
                    }
                }
                if (mSelectedView == ViewOptions.StepUnion)
                {
                    List<string> roots = GetPropertyObjectForStepViewLookUp(propertyObject.GetLocation(mStepUnionRootPropertyObject));
                    if (roots != null)
                    {
                        int rootCount = roots.Count;
                        for (int i = 0; i < rootCount; i++)
                        {
                            if (mRootPropertyObject.Exists(roots[i], 0))
                            {
                                PropertyObject root = mRootPropertyObject.GetPropertyObject(roots[i], 0);
                                mRootPropertyTreeCache.TryGetValue(root.GetLocation(mRootPropertyObject), out PropertyObjectDetails details);
                                if (details != null)
                                {
                                    details.CompleteCheckedState = checkedState;
                                    details.CheckedStateExcludingHidden = checkedState;
                                    UpdateCheckedToParent(details.Parent, mRootPropertyTreeCache, mRootPropertyObject, false,
                                        mEngine.ShowHiddenProperties, forceForCurrent || forceForHierarchy);
                                }
                            }
                        }
                    }
                }
                var checkStateChanged = false;
                foreach (PropertyObjectDetails details in propertyObjectDetails.Children)
                {
                    // A child is skipped, and keeps its state, if it is hidden while hidden
                    // properties are not shown, if it is filtered out, or if it has no checkbox.
                    // The hidden flag is read from the live object rather than from the cached
                    // PropertyObjectFlag.
                    if ((!mEngine.ShowHiddenProperties && (details.PropertyObject.GetFlags(string.Empty, 0) &
                        (int)PropertyObjectFlags.IsHidden) == (int)PropertyObjectFlags.IsHidden) || !ShowPropertyObject(details.PropertyObject, details)
                        || !ShouldShowCheckBox(details.PropertyObject, details, true))
                    {
                        continue;
                    }
                    // forceForCurrent forces only the direct children. forceForHierarchy forces
                    // the whole subtree.
                    if (forceForCurrent || forceForHierarchy || details.CompleteCheckedState != checkedState || details.CheckedStateExcludingHidden != checkedState)
                    {
                        checkStateChanged = true;
                        details.CompleteCheckedState = checkedState;
                        details.CheckedStateExcludingHidden = checkedState;
                        UpdateAliasHierarchy(details);
                        UpdateEntireHierarchyState(details);
                        if (updateGroupDetails && ShouldUpdateGroupForPropertyObject(details))
                        {
                            if (mOperation == PropertySelectorOperation.Import)
                            {
                                UpdateImportGroupDetails(GetPropertyLoaderLookUpString(details.Lookup), checkedState);
                            }
                            else if (mOperation == PropertySelectorOperation.Export)
                            {
                                UpdateExportGroupDetails(GetPropertyLoaderLookUpString(details.Lookup), checkedState);
                            }
                        }
                        // forceForCurrent is cleared, so deeper levels are updated only when their
                        // state differs, unless forceForHierarchy is set.
                        UpdateCheckedToChild(details, dictionary, rootPropertyObject, checkedState, updateGroupDetails, false, forceForHierarchy);
                    }
                }
                if (checkStateChanged)
                {
                    // The recomputation starts at this node, not its parent, so a container whose
                    // own state was never assigned picks up its children's new result.
                    UpdateCheckedToParent(propertyObjectDetails, dictionary, rootPropertyObject, false, mEngine.ShowHiddenProperties, forceForHierarchy);
                }
            }

        }

        /// <summary>
        /// Returns false for structural nodes: direct children of the root, Seq nodes two levels
        /// below it, steps, sequences, members of a Sequence four parent steps below the root,
        /// default-globals and Expressions nodes, and array or subproperty containers. Any other
        /// node returns true.
        /// </summary>
        private bool ShouldUpdatePropertyObjectDetailsInGroups(PropertyObject obj, PropertyObjectDetails propertyObjectDetails)
        {
            if (obj.Parent == mRootPropertyObject)
            {
                return false;
            }
            if (obj.Name.Equals(Seq) && obj.Parent.Parent == mRootPropertyObject)
            {
                return false;
            }
            if (obj is Step)
            {
                return false;
            }
            if (obj is Sequence)
            {
                return false;
            }
            if (obj.Parent is Sequence && obj.Parent.Parent.Parent.Parent == mRootPropertyObject)
            {
                return false;
            }
            if (obj.Name.Equals(FileGlobalDefaults) || obj.Name.Equals(StationGlobalDefaults) || obj.Name.Equals("Expressions"))
            {
                return false;
            }
            // The cached value type is used when details are available; otherwise the type is read
            // from the live object.
            PropertyValueTypes valueType = PropertyValueTypes.PropertyValueTypeNone;
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                valueType = propertyObjectDetails.PropertyObjectValueType;
            }
            else
            {
                valueType = obj.Type.ValueType;
            }

            if (valueType == PropertyValueTypes.PropertyValueTypeArray || valueType == PropertyValueTypes.PropertyValueTypeSubProperties)
            {
                return false;
            }
            return true;
        }
        #endregion 
        #endregion
    }
}
