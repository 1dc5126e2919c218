/*
 * Keeps a cached property tree's tri-state check boxes in step with what the user selects, copies
 * those selections into import and export groups, and turns tree lookups into property-loader
 * lookups. RefreshCheckState starts from the root of the selected view (alias, step union or plain
 * root) and, going depth first, derives each node's state from the children that are visible and
 * have check boxes. The Update*GroupDetails methods expand a loader lookup into one or more tree
 * lookups and then add it to or remove it from each group's SelectedLookUpStrings and
 * AllLookUpStrings. GetPropertyLoaderLookUpString rewrites Seq and step-group indexes into name-
 * and id-based strings and memoizes every result. Sequence and step lookups go through
 * mSequenceDictionary, mStepUniqueIdMapping and mUniqueIdToStepDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using Infragistics;
using NationalInstruments.TestStand.TSUtils;



namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal partial class CacheClass : ICache
    {
        /// <summary>
        /// This method determines whether the object/node properties have to be updated. The object is skipped for the following cases
        /// 1)If it's a direct child of Properties
        /// 2)If it contains the Setup or Main of a SequenceProprety
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool ShouldUpdatePropertyObjectDetails(PropertyObject obj)
        {
            // Skips nodes that hang directly under the root, such as the Properties container
            // itself.
            if(obj.Parent == mRootPropertyObject)
            {
                return false;
            }

            // Matches the Seq array one level below a direct child of the root, i.e. the path
            // Properties.Seq.
            if(obj.Name.Equals(Seq) && obj.Parent.Parent == mRootPropertyObject)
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

            // Four parent hops lead from a step-group array such as Main, through its Sequence,
            // the Seq array and Properties, to the root. Each sequence's direct sub-properties are
            // therefore skipped.
            if(obj.Parent is Sequence && obj.Parent.Parent.Parent.Parent == mRootPropertyObject)
            {
                return false;
            }

            if (obj.Name.Equals(FileGlobalDefaults) || obj.Name.Equals(StationGlobalDefaults) || obj.Name.Equals("Expressions"))
            {
                return false;
            }

            // Array elements are never given details of their own. Only the array node is updated.
            if(obj.Parent != null && obj.Parent.Type.ValueType == PropertyValueTypes.PropValType_Array)
            {
                return false;
            }

            return true;
        }

        public void RefreshCheckState()
        {
            Dictionary<string, PropertyObjectDetails> cachedPropertyTree;
            PropertyObject rootPropertyObject;

            // The view decides which cache and which root are walked. Both must come from the same
            // view, or lookups built against one root would miss in the other cache.
            if (mSelectedView == ViewOptions.AliasNames)
            {
                cachedPropertyTree = mAliasPropertyTreeCache;
                rootPropertyObject = mAliasRootPropertyObject;
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                cachedPropertyTree = mStepUnionPropertyTreeCache;
                rootPropertyObject = mStepUnionRootPropertyObject;
            }
            else
            {
                cachedPropertyTree = mRootPropertyTreeCache;
                rootPropertyObject = mRootPropertyObject;
            }
            
            // Refresh State ensures the update for newly added checkboxes in search mode, view mode change...etc.
            if (rootPropertyObject != null && rootPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                // Only top-level children that are already cached are refreshed. The root itself
                // gets no computed state, and uncached children are passed over silently.
                int nChildren = rootPropertyObject.GetNumSubProperties("");
                for (int i = 0; i < nChildren; i++)
                {
                    string childName = rootPropertyObject.GetNthSubPropertyName("", i, 0);
                    PropertyObjectDetails childDetails;
                    if (cachedPropertyTree.TryGetValue(childName, out childDetails))
                    {
                        RefreshCheckState(childDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Post-order recursion: each child with children is refreshed before its own
        /// CompleteCheckedState is read, so parent states always come from up-to-date child states.
        /// Only direct children that are visible (hidden ones count only when the engine shows
        /// hidden properties), shown by ShowPropertyObject and showing a check box take part in the
        /// vote.
        /// </summary>
        private void RefreshCheckState(PropertyObjectDetails propertyObjectDetails)
        {
            if (propertyObjectDetails != null)
            {
                // Default value. It is only written back when at least one child counts, so a node
                // with no counted children keeps whatever state it already had.
                PropertySelectorCheckedState checkState = PropertySelectorCheckedState.UnChecked;
                bool foundValidProperty = false;
                bool foundCheckedProperty = false;
                bool foundUnCheckedProperty = false;
                bool foundPartialCheckedProperty = false;
                bool containsBasicTypeProperty = false;
                bool containsEntireHierarchySelected = false;

                foreach (PropertyObjectDetails childDetails in propertyObjectDetails.Children)
                {
                    if (childDetails != null)
                    {
                        if (mEngine.ShowHiddenProperties || (childDetails.PropertyObjectFlag & (int)PropertyFlags.PropFlags_Hidden) == 0)
                        {
                            if (ShowPropertyObject(childDetails.PropertyObject, childDetails))
                            {
                                // A child with no check box still passes up its
                                // EntireHierarchySelected flag. It is then skipped, so it never
                                // counts as checked or unchecked.
                                if (!ShouldShowCheckBox(childDetails.PropertyObject, childDetails, false))
                                {
                                    if (childDetails.EntireHierarchySelected)
                                    {
                                        containsEntireHierarchySelected = true;
                                    }
                                    continue;
                                }

                                // Recursion happens before the child's state and flags are read
                                // below, so those values already reflect its own subtree.
                                if (childDetails.Children.Count != 0)
                                {
                                    RefreshCheckState(childDetails);
                                }

                                if (childDetails.EntireHierarchySelected || childDetails.ChildHasEntireHierarchySelected)
                                {
                                    containsEntireHierarchySelected = true;
                                }

                                bool considerChild = true;
                                // An array or container counts only if some descendant has a basic
                                // type. An empty one is marked as having none, so its parent will
                                // not count it either.
                                if (childDetails.PropertyObjectValueType == PropertyValueTypes.PropValType_Array || childDetails.PropertyObjectValueType == PropertyValueTypes.PropValType_Container)
                                {
                                    if (childDetails.Children.Count == 0)
                                    {
                                        considerChild = false;
                                        childDetails.ContainsChildPropertiesWithBasicTypes = false;
                                    }
                                    else
                                    {
                                        considerChild = childDetails.ContainsChildPropertiesWithBasicTypes;
                                    }
                                }
                                else if (IsExpression(childDetails.Lookup))
                                {
                                    considerChild = false;
                                }

                                if (considerChild)
                                {
                                    foundValidProperty = true;

                                    PropertySelectorCheckedState childCheckedState = childDetails.CompleteCheckedState;
                                    if (childCheckedState == PropertySelectorCheckedState.UnChecked)
                                    {
                                        foundUnCheckedProperty = true;
                                    }
                                    else if (childCheckedState == PropertySelectorCheckedState.PartialChecked)
                                    {
                                        foundPartialCheckedProperty = true;
                                    }
                                    else
                                    {
                                        foundCheckedProperty = true;
                                    }

                                    // Records whether any counted child is, or contains, a
                                    // basic-typed value. This becomes the node's
                                    // ContainsChildPropertiesWithBasicTypes, which the node's
                                    // parent reads in the check above.
                                    if (!containsBasicTypeProperty)
                                    {
                                        if (childDetails.PropertyObjectValueType == PropertyValueTypes.PropValType_Container || childDetails.PropertyObjectValueType == PropertyValueTypes.PropValType_Array)
                                        {
                                            containsBasicTypeProperty = childDetails.ContainsChildPropertiesWithBasicTypes;
                                        }
                                        else
                                        {
                                            containsBasicTypeProperty = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // foundValidProperty implies at least one of the three found flags is set, so
                // exactly one branch below assigns checkState.
                if (foundValidProperty)
                {
                    // A partial child always makes the parent partial. For example, children
                    // {Checked, UnChecked} give PartialChecked, {Checked, Checked} give Checked,
                    // and {UnChecked} gives UnChecked.
                    if (((foundCheckedProperty && foundUnCheckedProperty)) || foundPartialCheckedProperty)
                    {
                        checkState = PropertySelectorCheckedState.PartialChecked;
                    }
                    else if (foundCheckedProperty && !foundUnCheckedProperty)
                    {
                        checkState = PropertySelectorCheckedState.Checked;
                    }
                    else if (!foundCheckedProperty && foundUnCheckedProperty)
                    {
                        checkState = PropertySelectorCheckedState.UnChecked;
                    }

                    propertyObjectDetails.CompleteCheckedState = checkState;
                    // Both states get the same value here. The hidden-aware filtering has already
                    // happened in the loop through ShowHiddenProperties.
                    propertyObjectDetails.CheckedStateExcludingHidden = checkState;
                }

                // A fully selected hierarchy somewhere below lifts an otherwise UnChecked node to
                // PartialChecked. Checked or PartialChecked nodes stay as they are.
                if (containsEntireHierarchySelected)
                {
                    if (propertyObjectDetails.CompleteCheckedState == PropertySelectorCheckedState.UnChecked)
                    {
                        propertyObjectDetails.CompleteCheckedState = PropertySelectorCheckedState.PartialChecked;
                        propertyObjectDetails.CheckedStateExcludingHidden = PropertySelectorCheckedState.PartialChecked;
                    }
                }
                else
                {
                    // The flag is only ever cleared here, never set, so it survives only while a
                    // selected hierarchy still sits beneath the node.
                    propertyObjectDetails.ChildHasEntireHierarchySelected = false;
                }

                propertyObjectDetails.ContainsChildPropertiesWithBasicTypes = containsBasicTypeProperty;
            }
        }

        /// <summary>
        /// One loader lookup can stand for several tree lookups. Each one is applied with the same
        /// group string, so the group lists hold loader strings while the tree checks use tree
        /// paths.
        /// </summary>
        private void UpdateImportGroupDetails(string propertyLoaderLookUpString, PropertySelectorCheckedState checkedState)
        {
            List<string> lookupStrings = GetPropertyObjectLookUpString(propertyLoaderLookUpString);

            foreach (string lookUp in lookupStrings)
            {
                UpdateImportGroupDetailsInternal(lookUp, propertyLoaderLookUpString, checkedState);
            }
        }

        /// <summary>
        /// lookUp is a tree path used to find the property, and lookupStringFromGroup is the string
        /// stored in the groups. A property found in the cache or the live tree can veto the
        /// update. A property that no longer exists still goes through the group edits, so stale
        /// entries can be removed.
        /// </summary>
        private void UpdateImportGroupDetailsInternal(string lookUp, string lookupStringFromGroup, PropertySelectorCheckedState checkedState)
        {
            PropertyObjectDetails propertyObjectDetails = null;
            bool success = mRootPropertyTreeCache.TryGetValue(lookUp, out propertyObjectDetails);

            bool found = (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null);

            if (!found)
            {
                // Falls back to the live tree when the cache has no details for the path, or has
                // details without a PropertyObject.
                found = mRootPropertyObject.Exists(lookUp, 0);
            }

            if (found)
            {
                PropertyObject propertyObject = null;

                if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
                {
                    propertyObject = propertyObjectDetails.PropertyObject;
                }
                else
                {
                    propertyObject = mRootPropertyObject.GetPropertyObject(lookUp, 0);
                }

                if (!ShouldUpdatePropertyObjectDetailsInGroups(propertyObject, propertyObjectDetails))
                {
                    return;
                }
            }


            bool foundInGroup = false;
            int nGroups = mGroupDetailsCollection.GroupDetails.Count;
            for (int i = 0; i < nGroups; i++)
            {
                PropertyLoaderGroupDetails group = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                // In the Checked case a group is only touched if it already lists the string in
                // AllLookUpStrings. Groups that do not know the string are left alone, and the
                // fallback below handles a string that no group knows.
                if (checkedState == PropertySelectorCheckedState.Checked && group.AllLookUpStrings.Contains(lookupStringFromGroup))
                {
                    foundInGroup = true;
                    if (!group.SelectedLookUpStrings.Contains(lookupStringFromGroup) && ShouldAddStringToGroup(lookUp, group))
                    {
                        group.SelectedLookUpStrings.Add(lookupStringFromGroup);
                    }
                }
                else if (checkedState == PropertySelectorCheckedState.UnChecked || checkedState == PropertySelectorCheckedState.PartialChecked)
                {
                    if (group.AllLookUpStrings.Contains(lookupStringFromGroup))
                    {
                        foundInGroup = true;
                        if (group.SelectedLookUpStrings.Contains(lookupStringFromGroup))
                        {
                            group.SelectedLookUpStrings.Remove(lookupStringFromGroup);

                            // Only the first group also forgets the string entirely. Other groups
                            // keep it in AllLookUpStrings so it can be selected again later.
                            if (i == 0 && group.AllLookUpStrings.Contains(lookupStringFromGroup))
                            {
                                group.AllLookUpStrings.Remove(lookupStringFromGroup);
                            }
                        }

                        // Iterates backwards so RemoveAt does not shift entries that have not been
                        // visited yet. Every fully selected hierarchy that
                        // PropertyLookupIsPartOfHierarchy relates to this lookup is dropped.
                        for (int j = group.EntireHierarchySelectedLookups.Count - 1; j >= 0; j--)
                        {
                            if (PropertyLoaderMiscUtil.PropertyLookupIsPartOfHierarchy(group.EntireHierarchySelectedLookups[j], lookupStringFromGroup))
                            {
                                group.EntireHierarchySelectedLookups.RemoveAt(j);
                            }
                        }
                    }
                }
            }


            //This case is when we actually didn't find the property in any of the existing groups
            //Either the particular property is not present in any of the groups(may have been already unselected previously)
            //or it's a property that was selected but then expanded. In update we unselect the child nodes as well but we wouldn't have
            //got a SELECTION_STATE_CHANGED event for it and hence we wouldn't know about it.
            if (!foundInGroup)
            {
                // New selections that no group knows go to the first group. This needs at least
                // one group, because ElementAt(0) throws on an empty collection.
                PropertyLoaderGroupDetails group = mGroupDetailsCollection.GroupDetails.ElementAt(0);
                if (checkedState == PropertySelectorCheckedState.Checked)
                {
                    if (ShouldAddStringToGroup(lookUp, group))
                    {
                        if (!group.SelectedLookUpStrings.Contains(lookupStringFromGroup))
                        {
                            group.SelectedLookUpStrings.Add(lookupStringFromGroup);
                        }
                        if(!group.AllLookUpStrings.Contains(lookupStringFromGroup))
                        {
                            group.AllLookUpStrings.Add(lookupStringFromGroup);
                        }
                    }
                    
                }
                else if (checkedState == PropertySelectorCheckedState.UnChecked || checkedState == PropertySelectorCheckedState.PartialChecked)
                {
                    // Unlike the loop above, this removal also takes the string out of
                    // AllLookUpStrings and clears related hierarchy entries, since the property is
                    // unknown to every group.
                    if (group.SelectedLookUpStrings.Contains(lookupStringFromGroup))
                    {
                        group.SelectedLookUpStrings.Remove(lookupStringFromGroup);
                    }

                    if (group.AllLookUpStrings.Contains(lookupStringFromGroup))
                    {
                        group.AllLookUpStrings.Remove(lookupStringFromGroup);
                    }

                    for (int j = group.EntireHierarchySelectedLookups.Count - 1; j >= 0; j--)
                    {
                        if (PropertyLoaderMiscUtil.PropertyLookupIsPartOfHierarchy(group.EntireHierarchySelectedLookups[j], lookupStringFromGroup))
                        {
                            group.EntireHierarchySelectedLookups.RemoveAt(j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the property cannot be found at all. Otherwise it rejects the
        /// Attributes child of an object that has attributes, any cached node that is not fully
        /// Checked, and nodes whose parent's loader lookup has the expressions prefix. The group
        /// argument does not affect the result.
        /// </summary>
        private bool ShouldAddStringToGroup(string lookUp, PropertyLoaderGroupDetails group)
        {
            PropertyObjectDetails propertyObjectDetails;
            bool success = mRootPropertyTreeCache.TryGetValue(lookUp, out propertyObjectDetails);

            bool found = (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null);

            if (!found)
            {
                found = mRootPropertyObject.Exists(lookUp, 0);
            }

            if (found)
            {
                PropertyObject propertyObject = null;

                if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
                {
                    propertyObject = propertyObjectDetails.PropertyObject;
                }
                else
                {
                    propertyObject = mRootPropertyObject.GetPropertyObject(lookUp, 0);
                }

                if (propertyObject.Name == Attributes && propertyObject.Parent.HasAttributes)
                {
                    return false;
                }

                // Only a fully Checked node is stored. A PartialChecked parent is represented by
                // its checked children instead.
                if (propertyObjectDetails != null && propertyObjectDetails.CompleteCheckedState != PropertySelectorCheckedState.Checked)
                {
                    return false;
                }

                string lookupInGroup = string.Empty;

                if (propertyObjectDetails != null && propertyObjectDetails.Parent != null)
                {
                    // The parent's loader lookup comes from the cached parent when one exists,
                    // otherwise from the live parent's location relative to the root.
                    lookupInGroup = GetPropertyLoaderLookUpString(propertyObjectDetails.Parent.Lookup);
                }
                else
                {
                    lookupInGroup = GetPropertyLoaderLookUpString(propertyObject.Parent.GetLocation(mRootPropertyObject));
                }

                if (lookupInGroup.StartsWith("Properties.Expressions"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same expansion as the import path: each tree lookup behind the loader string is applied
        /// with that string.
        /// </summary>
        private void UpdateExportGroupDetails(string propertyLoaderLookUpString, PropertySelectorCheckedState checkedState)
        {
            List<string> lookupStrings = GetPropertyObjectLookUpString(propertyLoaderLookUpString);

            foreach (string lookUp in lookupStrings)
            {
                UpdateExportGroupDetailsInternal(lookUp, propertyLoaderLookUpString, checkedState);
            }
        }

        /// <summary>
        /// Differs from the import update in three ways. Only groups enabled in
        /// ExportGroupsCheckState are touched, a Checked string is added to every enabled group
        /// whether or not the group knew it before, and EntireHierarchySelectedLookups is never
        /// changed.
        /// </summary>
        private void UpdateExportGroupDetailsInternal(string lookup, string lookupStringInGroup, PropertySelectorCheckedState checkedState)
        {
            PropertyObjectDetails propertyObjectDetails = null;
            bool success = mRootPropertyTreeCache.TryGetValue(lookup, out propertyObjectDetails);

            bool found = (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null);

            if (!found)
            {
                found = mRootPropertyObject.Exists(lookup, 0);
            }

            if (found)
            {
                PropertyObject propertyObject = null;

                if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
                {
                    propertyObject = propertyObjectDetails.PropertyObject;
                }
                else
                {
                    propertyObject = mRootPropertyObject.GetPropertyObject(lookup, 0);
                }

                if (!ShouldUpdatePropertyObjectDetailsInGroups(propertyObject, propertyObjectDetails))
                {
                    return;
                }
            }

            int nGroups = mGroupDetailsCollection.GroupDetails.Count;
            for (int i = 0; i < nGroups; i++)
            {
                PropertyLoaderGroupDetails group = mGroupDetailsCollection.GroupDetails.ElementAt(i);

                
                bool considerGroup = false;
                // A group with no entry in ExportGroupsCheckState leaves considerGroup false, so
                // it is skipped.
                mGroupDetailsCollection.ExportGroupsCheckState.TryGetValue(group.GroupId, out considerGroup);
                if (considerGroup && checkedState == PropertySelectorCheckedState.Checked && !group.SelectedLookUpStrings.Contains(lookupStringInGroup))
                {
                    if (ShouldAddStringToGroup(lookup, group))
                    {
                        group.SelectedLookUpStrings.Add(lookupStringInGroup);
                        if(!group.AllLookUpStrings.Contains(lookupStringInGroup))
                        {
                            group.AllLookUpStrings.Add(lookupStringInGroup);
                        }
                        
                    }
                }
                else if (considerGroup
                        && (checkedState == PropertySelectorCheckedState.UnChecked || checkedState == PropertySelectorCheckedState.PartialChecked)
                        && (group.SelectedLookUpStrings.Contains(lookupStringInGroup)))
                {
                    // The string leaves both lists of the enabled group, so unchecking in export
                    // mode removes it completely.
                    group.SelectedLookUpStrings.Remove(lookupStringInGroup);
                    if (group.AllLookUpStrings.Contains(lookupStringInGroup))
                    {
                        group.AllLookUpStrings.Remove(lookupStringInGroup);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to retrieve information about the intellicheck details, like
        /// ChildHasEntireHierarchySelected
        /// ContainsChildPropertiesWithBasicTypes
        /// IsLimit
        /// IsSearchStringPresent
        /// </summary>
        /// <param name="objectToBeChecked"></param>
        /// <returns></returns>
        public PropertyObjectDetails GetDetails(PropertyObject objectToBeChecked)
        {
            PropertyObjectDetails propertyObjectDetails;
            Dictionary<string, PropertyObjectDetails> cachedPropertyTree;
            PropertyObject rootPropertyObject;

            // Same choice of view as RefreshCheckState. The key is the object's location relative
            // to that view's root, so an object from another view's tree usually finds no details.
            if (mSelectedView == ViewOptions.AliasNames)
            {
                cachedPropertyTree = mAliasPropertyTreeCache;
                rootPropertyObject = mAliasRootPropertyObject;
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                cachedPropertyTree = mStepUnionPropertyTreeCache;
                rootPropertyObject = mStepUnionRootPropertyObject;
            }
            else
            {
                cachedPropertyTree = mRootPropertyTreeCache;
                rootPropertyObject = mRootPropertyObject;
            }
            
            // Returns null when the object has never been cached for the current view, and callers
            // treat that as "no details".
            if(cachedPropertyTree.TryGetValue(objectToBeChecked.GetLocation(rootPropertyObject), out propertyObjectDetails))
            {
                return propertyObjectDetails;
            }

            return null;
        }

        public PropertySelectorCheckedState GetCheckedState(PropertyObject objectToBeChecked)
        {
            PropertyObjectDetails propertyObjectDetails = GetDetails(objectToBeChecked);

            if (propertyObjectDetails != null)
            {
                // The state shown depends on whether the engine currently shows hidden properties.
                // Uncached objects read as UnChecked.
                if (mEngine.ShowHiddenProperties)
                {
                    return propertyObjectDetails.CompleteCheckedState;
                }
                else
                {
                    return propertyObjectDetails.CheckedStateExcludingHidden;
                }
            }            

            return PropertySelectorCheckedState.UnChecked;
        }

        /// <summary>
        /// Public wrapper that fetches the cached details (possibly null) for the current view
        /// before applying the visibility rules.
        /// </summary>
        public bool ShowPropertyObject(PropertyObject propertyObject)
        {
            PropertyObjectDetails propertyObjectDetails = GetDetails(propertyObject);
            return ShowPropertyObject(propertyObject, propertyObjectDetails);
        }

        /// <summary>
        /// Checks are ordered, and the first one that decides wins: root and its direct children,
        /// Attributes paths, expression values during search, hidden flags, alias-view filtering,
        /// plugin filter, and finally the filter option and search flags. When details are null,
        /// the parent, lookup and flags are read from the live object instead.
        /// </summary>
        private bool ShowPropertyObject(PropertyObject propertyObject, PropertyObjectDetails propertyObjectDetails)
        {
            PropertyObject parent = null;
            // The cached parent is preferred, which can differ from the live Parent in views built
            // on their own root.
            if (propertyObjectDetails != null && propertyObjectDetails.Parent != null && propertyObjectDetails.Parent.PropertyObject != null)
            {
                parent = propertyObjectDetails.Parent.PropertyObject;
            }
            else
            {
                parent = propertyObject.Parent;
            }

            // Always show Root node
            if (propertyObject == this.RootPropertyObject || parent == this.RootPropertyObject)
            {
                return true;
            }

            // Always show "Attibutes" node
            string lookup = "";
            if (propertyObjectDetails != null)
            {
                lookup = propertyObjectDetails.Lookup;
            }
            else
            {
                lookup = propertyObject.GetLocation(RootPropertyObject);
            }

            // The prefix test ignores case, so any path under Properties.Attributes is shown
            // whatever the filter or search state.
            if (lookup.StartsWith("Properties.Attributes", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            
            // Expression values that are not themselves the expression lookup are shown during
            // search only if their value string contains the search text, ignoring case. When
            // search is off they go on to the later checks.
            if (!IsExpressionLookup(lookup) && IsExpression(lookup))
            {
                if (mIsSearchOn)
                {
                    if (propertyObject.GetValString("", (int)PropertyOptions.PropOption_NoOptions).Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    return false;
                }
            }
            

            int flags = 0;
            if (propertyObjectDetails != null)
            {
                flags = propertyObjectDetails.PropertyObjectFlag;
            }
            else
            {
                flags = propertyObject.GetFlags("", (int)PropertyOptions.PropOption_NoOptions);
            }
            
            // Hide hidden properties unless the engine shows them
            if ((flags & (int)PropertyFlags.PropFlags_Hidden) != 0 && !mEngine.ShowHiddenProperties)
            {
                return false;
            }

            // Filter out all the properties that are not included in Alias Names
            if (this.mSelectedView == ViewOptions.AliasNames && (propertyObject.Parent is Step) && propertyObject.Name != AliasNames)
            {
                return false;
            }

            // If a plugin specific filter has been applied then show all the properties with filter satisfied.
            if(mPluginFilterPresent)
            {
                return (propertyObjectDetails != null && propertyObjectDetails.IsPluginSpecificFilterPresent);
            }

            bool showNode = true;
            // Without cached details no filter or search applies, so the object is shown.
            if (propertyObjectDetails != null)
            {
                switch (mSelectedFilter)
                {
                    case FilterOptions.ShowAllProperties:
                        {
                            showNode = true;
                            break;
                        }
                    case FilterOptions.ShowLimitProperties:
                        {
                            if (propertyObjectDetails.IsLimit)
                            {
                                showNode = true;
                            }
                            else
                            {
                                showNode = false;
                            }
                            break;
                        }
                    case FilterOptions.ShowSelectedProperties:
                        {
                            if (propertyObjectDetails.CompleteCheckedState == PropertySelectorCheckedState.UnChecked)
                            {
                                showNode = false;
                            }
                            else
                            {
                                showNode = true;
                            }
                            break;
                        }
                }

                // Search and sequence search can only narrow the result, never re-show a node the
                // filter option hid.
                if (mIsSearchOn && showNode)
                {
                    showNode = propertyObjectDetails.IsSearchStringPresent;
                }

                if (mIsSearchBySequenceOn && showNode)
                {
                    showNode = propertyObjectDetails.IsSequenceSearchStringPresent;
                }
            }
            return showNode;
        }

        /// <summary>
        /// Method takes in lookup string based on properties object tree
        /// And returns back lookup string based on PropertyLoader Public API
        /// </summary>
        /// <param name="lookUpString"></param>
        /// <returns></returns>
        public string GetPropertyLoaderLookUpString(string lookUpString)
        {
            // Null, empty or exactly "Properties" (any case) map to an empty string and are not
            // memoized.
            if(string.IsNullOrEmpty(lookUpString) || lookUpString.Equals(Properties, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            string propertyLoaderLookUpString = string.Empty;
            // Results are memoized by the original tree lookup, so each path is translated once.
            // Nothing in this method removes entries.
            if(mPropertyLookupToGroupLookupDictionary.TryGetValue(lookUpString, out propertyLoaderLookUpString))
            {
                return propertyLoaderLookUpString;
            }

            string originalLookUpString = lookUpString;

            // Every "Properties." occurrence is removed, not only a leading one, and a leftover
            // leading dot is trimmed. For example "Properties.Foo.Bar" becomes "Foo.Bar".
            lookUpString = lookUpString.Replace("Properties.", "");
            if (lookUpString.StartsWith("."))
            {
                lookUpString = lookUpString.Substring(1);
            }

            // Paths under the global defaults containers are reported under the FileGlobals or
            // StationGlobals names.
            if (lookUpString.Contains(FileGlobalDefaults, StringComparison.InvariantCultureIgnoreCase))
            {
                lookUpString = lookUpString.Replace(FileGlobalDefaults, FileGlobals);
                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = lookUpString;
                return lookUpString;
            }
            else if (lookUpString.Contains(StationGlobalDefaults, StringComparison.InvariantCultureIgnoreCase))
            {
                lookUpString = lookUpString.Replace(StationGlobalDefaults, StationGlobals);
                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = lookUpString;
                return lookUpString;
            }
            else if(lookUpString.Equals(Seq, StringComparison.InvariantCultureIgnoreCase))
            {
                lookUpString = "Sequence";
                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = lookUpString;
                return lookUpString;
            }
            else if (lookUpString.Contains("Seq[", StringComparison.InvariantCultureIgnoreCase))
            {
                int leftBracket = lookUpString.IndexOf("Seq[");
                int rightBracket = lookUpString.IndexOf("]");

                if (leftBracket > -1 && rightBracket > leftBracket)
                {
                    string number = lookUpString.Substring(lookUpString.IndexOf("Seq[", StringComparison.InvariantCultureIgnoreCase) + 4, lookUpString.IndexOf("]") - lookUpString.IndexOf("Seq[", StringComparison.InvariantCultureIgnoreCase) - 4);

                    // int.Parse throws if the bracket text is not a number. An index outside the
                    // Seq array gives null, and the stripped path is then returned unchanged at
                    // the end.
                    Sequence seq = GetSequenceByIndex(int.Parse(number));

                    if (seq != null)
                    {
                        string seqLookupString = seq.Name;
                        seqLookupString = "Sequence[\"" + seqLookupString + "\"]";
                        string remainingLookup = "";

                        // Nothing after "]" means the lookup names the sequence itself. Otherwise
                        // the remainder starts two characters after "]" to skip the "]." pair.
                        if (lookUpString.IndexOf("]") + 1 != lookUpString.Length)
                        {
                            remainingLookup = lookUpString.Substring(lookUpString.IndexOf("]") + 2); //Add 2 to ignore the '.'(dot) after ]
                        }
                        else
                        {
                            mPropertyLookupToGroupLookupDictionary[originalLookUpString] = seqLookupString;
                            return seqLookupString;
                        }

                        // Only a remainder that starts with an indexed step group goes through
                        // step translation. Other remainders, such as a sequence's locals, are
                        // appended after the sequence name further down.
                        if (remainingLookup.StartsWith("Main[", StringComparison.InvariantCultureIgnoreCase) || remainingLookup.StartsWith("Setup[", StringComparison.InvariantCultureIgnoreCase)
                            || remainingLookup.StartsWith("Cleanup[", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (remainingLookup.Equals("Main"))
                            {
                                string stepNameLookupString = seqLookupString + ".Main";
                                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = stepNameLookupString;
                                return stepNameLookupString;
                            }
                            else if (remainingLookup.Equals("Setup"))
                            {
                                string stepNameLookupString = seqLookupString + ".Setup";
                                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = stepNameLookupString;
                                return stepNameLookupString;
                            }
                            else if (remainingLookup.Equals("Cleanup"))
                            {
                                string stepNameLookupString = seqLookupString + ".Cleanup";
                                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = stepNameLookupString;
                                return stepNameLookupString;
                            }
                            else
                            {
                                StepGroups stepGroup;
                                // The step group is taken from the leading group name of the
                                // remainder, so names inside step property paths do not affect it.
                                if (remainingLookup.StartsWith("Main[", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    stepGroup = StepGroups.StepGroup_Main;
                                }
                                else if (remainingLookup.StartsWith("Setup[", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    stepGroup = StepGroups.StepGroup_Setup;
                                }
                                else
                                {
                                    stepGroup = StepGroups.StepGroup_Cleanup;
                                }

                                // The step index is read between the remainder's first "[" and
                                // "]". The step's id comes from mStepUniqueIdMapping, and the
                                // step's own sub-path, if any, follows after "].".
                                number = remainingLookup.Substring(remainingLookup.IndexOf("[") + 1, remainingLookup.IndexOf("]") - remainingLookup.IndexOf("[") - 1);
                                Step step = seq.GetStep(int.Parse(number), stepGroup);
                                string id = GetIdForStep(step);
                                string idLookUpString = "Step[\"" + id + "\"]";

                                string stepRemainingLookup = "";
                                if (remainingLookup.IndexOf("]") + 1 != remainingLookup.Length)
                                {
                                    stepRemainingLookup = remainingLookup.Substring(remainingLookup.IndexOf("]") + 2); //Add 2 to ignore the '.'(dot) after ]
                                    string stepLookupString = seqLookupString + "." + idLookUpString + "." + stepRemainingLookup;
                                    mPropertyLookupToGroupLookupDictionary[originalLookUpString] = stepLookupString;
                                    return stepLookupString;
                                }

                                string finalLookupString = seqLookupString + "." + idLookUpString;
                                mPropertyLookupToGroupLookupDictionary[originalLookUpString] = finalLookupString;
                                return finalLookupString;
                            }
                        }

                        string lookupString = seqLookupString + "." + remainingLookup;
                        mPropertyLookupToGroupLookupDictionary[originalLookUpString] = lookupString;
                        return lookupString;
                    }
                }
            }

            // Any path that matched no special case is memoized and returned just stripped of
            // "Properties.".
            mPropertyLookupToGroupLookupDictionary[originalLookUpString] = lookUpString;
            return lookUpString;
        }

        /// <summary>
        /// Uses the cached index if present, otherwise scans the Seq array for an exact,
        /// case-sensitive name match. Returns -1 when the name is missing or there is no Seq array,
        /// and does not add scan results to the cache.
        /// </summary>
        private int GetSequenceIndexByName(string name)
        {
            Tuple<Sequence, int> sequenceDetails;
			if (mSequenceDictionary.TryGetValue(name, out sequenceDetails))
			{
				return sequenceDetails.Item2;
			}

            if (mRootPropertyObject.Exists("Properties.Seq", 0))
            {
                PropertyObject seqPropertyObj = mRootPropertyObject.GetPropertyObject("Properties.Seq", 0);
                int nChildren = seqPropertyObj.GetNumElements();
                for (int i = 0; i < nChildren; i++)
                {
                    PropertyObject seq = seqPropertyObj.GetPropertyObjectByOffset(i, 0);
                    if (seq.Name.Equals(name))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

		/// <summary>
		/// Same scan as GetSequenceIndexByName, but a hit is stored in mSequenceDictionary together
		/// with its offset, so later calls to either method find it in the cache. Returns null when
		/// no sequence matches.
		/// </summary>
		private Sequence GetSequenceByName(string name)
		{
            PropertyObject seqPropertyObj = null;

            Tuple<Sequence, int> tupleObj;
            if(mSequenceDictionary.TryGetValue(name, out tupleObj))
            {
                return tupleObj.Item1;
            }

            if (mRootPropertyObject.Exists("Properties.Seq", 0))
            {
                seqPropertyObj = mRootPropertyObject.GetPropertyObject("Properties.Seq", 0);
                int nChildren = seqPropertyObj.GetNumElements();
                for (int i = 0; i < nChildren; i++)
                {
                    PropertyObject seq = seqPropertyObj.GetPropertyObjectByOffset(i, 0);
                    if (seq.Name.Equals(name))
                    {
                        Sequence sequence = seq as Sequence;

                        mSequenceDictionary[name] = new Tuple<Sequence, int>(sequence, i);
                        return sequence;
                    }
                }
            }

			return null;
		}


        /// <summary>
        /// Reads the Seq array directly with no caching. Returns null when there is no Seq array or
        /// the index is not below its element count.
        /// </summary>
        private Sequence GetSequenceByIndex(int index)
        {
            if (mRootPropertyObject.Exists("Properties.Seq", 0))
            {
                PropertyObject seqPropertyObj = mRootPropertyObject.GetPropertyObject("Properties.Seq", 0);
                int size = seqPropertyObj.GetNumElements();
                if (index < size)
                {
                    PropertyObject seq = seqPropertyObj.GetPropertyObjectByOffset(index, 0);
                    if (seq != null)
                    {
                        return seq as Sequence;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the engine's UniqueStepId to the id used in loader lookups. On a miss TryGetValue
        /// sets id to null, not the empty string, which is why the caller below coalesces with ??.
        /// </summary>
        private string GetIdForStep(Step step)
        {
            string uniqueStepId = step.UniqueStepId;
            string id = string.Empty;
            mStepUniqueIdMapping.TryGetValue(uniqueStepId, out id);

            return id;
        }

        /// <summary>
        /// Three common id expressions are answered directly from the step. Any other expression in
        /// mStepUniqueId is evaluated in a new edit context on the step, and any exception during
        /// that evaluation yields an empty string.
        /// </summary>
        private string GetStepIdByEvaluating(Step step)
        {
            string idString = string.Empty;
            object pUnkEditContext = "";
            try
            {
                if(mStepUniqueId.StringEqualsIgnoreCase("Step.Name"))
                {
                    return step.Name;
                }

                if(mStepUniqueId.StringEqualsIgnoreCase("Step.TS.Id"))
                {
                    return step.UniqueStepId;
                }

                if(mStepUniqueId.StringEqualsIgnoreCase("Step.Name + \"(\" + Step.TS.Id + \")\""))
                {
                    return (step.Name + " (" + step.UniqueStepId + ")");
                }

                idString = mSequenceContext.Engine.NewEditContext(step.AsPropertyObject(), System.Type.Missing, out pUnkEditContext).AsPropertyObject().EvaluateEx(mStepUniqueId, 0).GetValString("", 197112);
            }
            catch { }
            return idString;
        }

        /// <summary>
        /// Results are cached per pair of unique id and sequence name. Steps from Main, Setup and
        /// Cleanup are collected in sub-property order and then by array offset. Returns null when
        /// no step matches, and since nothing is cached on a miss, the scan runs again on the next
        /// call.
        /// </summary>
        private List<Step> GetStepsForUniqueId(string uniqueId, Sequence sequence)
        {
            Tuple<string, string> tuple = new Tuple<string,string>(uniqueId, sequence.Name);
            List<Step> stepList;

            if(mUniqueIdToStepDictionary.TryGetValue(tuple, out stepList))
            {
                return stepList;
            }

            // The scan depends on a Seq array existing under the root, even though it only walks
            // the sequence passed in.
            if (mRootPropertyObject.Exists("Properties.Seq", 0))
            {
                int nChildren = sequence.AsPropertyObject().GetNumSubProperties("");
                for (int j = 0; j < nChildren; j++)
                {
                    PropertyObject main = sequence.AsPropertyObject().GetNthSubProperty("", j, 0);
                    if (main.Name.Equals("Main") || main.Name.Equals("Setup") || main.Name.Equals("Cleanup"))
                    {
                        int size = main.GetNumElements();
                        for (int k = 0; k < size; k++)
                        {
                            PropertyObject element = main.GetPropertyObjectByOffset(k, 0);

                            // A step without a mapped id compares as the empty string, so it
                            // matches only an empty uniqueId.
                            if((GetIdForStep(element as Step) ?? string.Empty).Equals(uniqueId))
                            {
                                // Several steps can share one id, and each match is appended to
                                // the same cached list.
                                if(mUniqueIdToStepDictionary.ContainsKey(tuple))
                                {
                                    mUniqueIdToStepDictionary[tuple].Add(element as Step);
                                }
                                else
                                {
                                    List<Step> steps = new List<Step>();
                                    steps.Add(element as Step);
                                    mUniqueIdToStepDictionary[tuple] = steps;
                                }
                            }
                        }
                    }
                }
            }

            stepList = null;
            if(mUniqueIdToStepDictionary.ContainsKey(tuple))
            {
                stepList = mUniqueIdToStepDictionary[tuple];
            }

            return stepList;
        }
    }
}
