/*
 * Turns selector lookups into property lookups, flags cached tree nodes for text search, sequence
 * search, plugin filters and limits, and builds the alias view tree for the property selector.
 * Resolved lookups are memoized in mGroupLookupToPropertyLookupDictionary. The search passes walk
 * the live PropertyObject tree or the cached PropertyObjectDetails tree and set flags through
 * UpdateFlagToParent and UpdateFlagToChildren, and mSelectedView picks the cache and root for the
 * text and limit passes. CreateAliasViewTree fetches alias names by reflection and calls
 * AddAliasObjectToTree for properties of mRootPropertyObject that match an entry. It then builds
 * the alias cache and fills the alias-to-root and alias-name mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;
using Newtonsoft.Json;
using static NationalInstruments.TestStand.PropertyLoaderUI.PropertySelectorForm;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal partial class CacheClass : ICache
    {
        /// <summary>
        /// Property flag set when the limits of a property are valid
        /// </summary>
        private const int LimitsValidPropertyFlag = 0x1000;

        /// <summary>
        /// Gets the property object lookup string from the cache
        /// </summary>
        /// <param name="lookUpString">lookup string</param>
        /// <returns>List of property object lookup string</returns>
        internal List<string> GetPropertyObjectLookUpString(string lookUpString)
        {
            // Resolves one selector lookup into zero or more property lookups. The stored key is
            // the lookup after "AliasNames." is removed. The two global-variable branches return
            // before that store, so those lookups are rebuilt on each call.
            List<string> retValue = null;

            // A hit returns the stored list instance itself, so a caller that changes the returned
            // list also changes the cached entry.
            if (mGroupLookupToPropertyLookupDictionary.TryGetValue(lookUpString, out retValue))
            {
                return retValue;
            }

            retValue = new List<string>();

            // Replace removes every occurrence, so an alias-view lookup such as AliasNames.X
            // continues as X.
            if (lookUpString.Contains("AliasNames."))
            {
                lookUpString = lookUpString.Replace("AliasNames.", "");
            }

            string strLookUpString = "";

            // Contains checks anywhere in the string, so a lookup that already holds "Properties."
            // is used unchanged. Any other lookup gets the prefix, for example Sequence["Main"]
            // becomes Properties.Sequence["Main"].
            if (lookUpString.Contains("Properties."))
            {
                strLookUpString = lookUpString;
            }
            else
            {
                strLookUpString = "Properties." + lookUpString;
            }

            // A global lookup is redirected from its displayed container name to its defaults
            // container and returned as a single entry. FileGlobals is tested first, so a string
            // that holds both names only gets the file-global replacement.
            if (strLookUpString.Contains(FileGlobals))
            {
                strLookUpString = strLookUpString.Replace(FileGlobals, FileGlobalDefaults);
                retValue.Add(strLookUpString);
                return retValue;
            }
            else if (strLookUpString.Contains(StationGlobals))
            {
                strLookUpString = strLookUpString.Replace(StationGlobals, StationGlobalDefaults);
                retValue.Add(strLookUpString);
                return retValue;
            }

            // The bare sequence container maps to the Seq name with no index.
            if (strLookUpString.Equals("Properties.Sequence"))
            {
                strLookUpString = strLookUpString.Replace("Sequence", Seq);
                retValue.Add(strLookUpString);
            }
            else if (strLookUpString.Contains("Sequence["))
            {
                // Takes the text between "Sequence[" and the first "]" in the string. For
                // Properties.Sequence["Main"].Step["ID1"].Limits the name starts at 11 + 9 = 20
                // and yields "Main" with its quotes, which the next step strips to Main.
                string sequenceName = strLookUpString.Substring(strLookUpString.IndexOf("Sequence[") + 9, strLookUpString.IndexOf("]") - strLookUpString.IndexOf("Sequence[") - 9);
                if (sequenceName.StartsWith("\"") && sequenceName.EndsWith("\""))
                {
                    sequenceName = sequenceName.Substring(1, sequenceName.Length - 2);
                }

                // An unknown sequence adds nothing, so an empty list is cached for that lookup.
                Sequence sequenceObject = GetSequenceByName(sequenceName);
                if (sequenceObject != null)
                {
                    // Both the quoted and unquoted sequence forms are rewritten to an index form.
                    // With Main at index 2 the example becomes
                    // Properties.Seq[2].Step["ID1"].Limits.
                    if (strLookUpString.Contains("Sequence[\"" + sequenceName + "\"]", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strLookUpString = strLookUpString.Replace("Sequence[\"" + sequenceName + "\"]", "Seq[" + GetSequenceIndexByName(sequenceName).ToString() + "]");
                    }
                    if (strLookUpString.Contains("Sequence[" + sequenceName + "]", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strLookUpString = strLookUpString.Replace("Sequence[" + sequenceName + "]", "Seq[" + GetSequenceIndexByName(sequenceName).ToString() + "]");
                    }
                    string stepString = string.Empty;

                    // The remainder is everything after the first "]" and the separator that
                    // follows it, which is Step["ID1"].Limits in the example. If "]" is the last
                    // character there is no remainder, and the sequence lookup is added as it is.
                    if (strLookUpString.IndexOf("]") + 1 != strLookUpString.Length)
                    {
                        stepString = strLookUpString.Substring(strLookUpString.IndexOf("]") + 2);
                    }

                    if (stepString.StartsWith("Step", StringComparison.InvariantCultureIgnoreCase) && !(stepString.Equals(string.Empty)))
                    {
                        string uniqueID = string.Empty;
                        if (strLookUpString.Contains("Step[\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The id length assumes the remainder starts with Step[". In the
                            // example the closing quote-bracket is at 9, so Substring(6, 3) yields
                            // ID1.
                            uniqueID = stepString.Substring(stepString.IndexOf("Step[\"", StringComparison.InvariantCultureIgnoreCase) + 6, stepString.IndexOf("\"]") - 6);
                        }
                        else
                        {
                            // Unquoted form: for Step[ID1].Limits the first "]" is at 8, and
                            // Substring(5, 3) yields ID1.
                            uniqueID = stepString.Substring(stepString.IndexOf("Step[", StringComparison.InvariantCultureIgnoreCase) + 5, stepString.IndexOf("]") - 5);
                        }

                        // Several steps can share one unique id. Each step found adds its own
                        // entry, so this branch can return more than one lookup, or none.
                        List<Step> allStepsForSameUniqueId = GetStepsForUniqueId(uniqueID, sequenceObject);
                        if (allStepsForSameUniqueId != null && allStepsForSameUniqueId.Count != 0)
                        {
                            string stringBeforeStepKey = strLookUpString;
                            int count1 = allStepsForSameUniqueId.Count;
                            for (int loopCounter1 = 0; loopCounter1 < count1; loopCounter1++)
                            {
                                Step step = allStepsForSameUniqueId[loopCounter1];
                                if (step != null)
                                {
                                    // Restores the unreplaced string on each pass, so each step's
                                    // replacement starts from the same text and not from the
                                    // previous step's result.
                                    strLookUpString = stringBeforeStepKey;
                                    // Steps in a group other than the three listed keep the Main
                                    // name. A Setup step at index 3 gives Setup[3], which turns
                                    // the example into Properties.Seq[2].Setup[3].Limits.
                                    string groupString = "Main";

                                    switch (step.StepGroup)
                                    {
                                        case StepGroups.StepGroup_Main:
                                            groupString = "Main";
                                            break;
                                        case StepGroups.StepGroup_Setup:
                                            groupString = "Setup";
                                            break;
                                        case StepGroups.StepGroup_Cleanup:
                                            groupString = "Cleanup";
                                            break;
                                    }

                                    groupString = groupString + "[" + step.StepIndex + "]";

                                    if (strLookUpString.Contains("Step[\""))
                                    {
                                        strLookUpString = strLookUpString.Replace("Step[\"" + uniqueID + "\"]", groupString);
                                        retValue.Add(strLookUpString);
                                    }
                                    else
                                    {
                                        strLookUpString = strLookUpString.Replace("Step[" + uniqueID + "]", groupString);
                                        retValue.Add(strLookUpString);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A sequence lookup without a step part, such as Properties.Seq[2].Locals,
                        // is added after the index rewrite.
                        retValue.Add(strLookUpString);
                    }
                }
            }
            else if (strLookUpString.Equals("Sequence"))
            {
                strLookUpString = strLookUpString.Replace("Sequence", Seq);
                retValue.Add(strLookUpString);
            }
            else if (!string.IsNullOrEmpty(strLookUpString))
            {
                retValue.Add(strLookUpString);
            }

            // Stores the result, even an empty list, under the lookup without its AliasNames part.
            mGroupLookupToPropertyLookupDictionary[lookUpString] = retValue;

            return retValue;
        }

        /// <summary>
        /// To set the string for for search filter
        /// </summary>
        /// <param name="searchText">Text that needs to be searched in the grid</param>
        public void SetSearchString(string searchText)
        {
            // Runs whether the new text is empty or not, so a null or empty searchText only resets
            // the search state.
            ClearAllSearch();
            if (string.IsNullOrEmpty(searchText))
            {
                // Null and empty text are treated alike, and mSearchText is stored as empty, not
                // null.
                mIsSearchOn = false;
                mSearchText = string.Empty;
            }
            else
            {
                mIsSearchOn = true;
                mSearchText = searchText;
                PropertyObject rootPropertyObject;
                // The walk starts at the root object of the active view, so it searches the same
                // tree the grid shows.
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    rootPropertyObject = mAliasRootPropertyObject;
                }
                else if (mSelectedView == ViewOptions.StepUnion)
                {
                    rootPropertyObject = mStepUnionRootPropertyObject;
                }
                else
                {
                    rootPropertyObject = mRootPropertyObject;
                }

                // Only the text-search branch is enabled. The walk reads mSearchText, so
                // mSearchText must be set before this call.
                UpdateCacheForSearch(rootPropertyObject, false, false, false, false);
            }


            // The text is kept in shared data according to mode: one slot when expressions are
            // allowed, otherwise separate import and export slots. Every operation other than
            // Export uses the import slot.
            if (mIsExpressionsAllowed)
            {
                PropertyLoaderSharedData.PropertySelectorSearch = searchText;
            }
            else
            {
                if (mOperation != PropertySelectorOperation.Export)
                {
                    PropertyLoaderSharedData.ToolImportPropertySelectorSearch = searchText;
                }
                else
                {
                    PropertyLoaderSharedData.ToolExportPropertySelectorSearch = searchText;
                }
            }
        }

        /// <summary>
        /// To set the string for for sequence search filter
        /// </summary>
        /// <param name="searchString">Text that needs to be searched in the grid</param>
        private void SetSequenceSearch(string searchString)
        {
            ClearAllSequenceSearch();
            // searchString must not be null, because Equals is called on it. An empty string only
            // turns sequence search off.
            if (searchString.Equals(string.Empty))
            {
                mIsSearchBySequenceOn = false;
                mSequenceSearchText = string.Empty;
            }
            else
            {
                mIsSearchBySequenceOn = true;
                mSequenceSearchText = searchString;
                // The sequence pass always runs over the actual-name tree with all properties
                // shown. The current view and filter are therefore saved and swapped out here, and
                // put back afterwards.
                ViewOptions viewOption = mSelectedView;
                mSelectedView = ViewOptions.ActualNames;
                FilterOptions filterOption = mSelectedFilter;
                mSelectedFilter = FilterOptions.ShowAllProperties;
                // The active text search is saved and cleared first, so its flags do not mix with
                // the sequence pass. Clearing also writes an empty string to the shared search
                // slot until the text is restored below.
                string searchString1 = mSearchText;
                SetSearchString(string.Empty);
                // Only the sequence branch is enabled. mIsSearchBySequenceOn is already true,
                // which IsIncludedInSequenceSearch requires.
                UpdateCacheForSearch(mRootPropertyObject, true, false, false, false);
                mSelectedFilter = filterOption;
                mSelectedView = viewOption;
                // Reapplied after the view is restored, so the text search is recomputed against
                // the root of the user's view.
                SetSearchString(searchString1);
            }
        }

        /// <summary>
        /// Upate Cache for usage in search
        /// </summary>
        /// <param name="propertyObjectDetails">Property Details</param>
        private void UpdateCacheForSearch(PropertyObjectDetails propertyObjectDetails, bool isSequenceSearch, bool isTypeFilter, bool isLookUpFilter, bool isLimitFilter)
        {
            // Walks the cached details tree depth-first. This flag is shared by all children of
            // the node. Once one child's lookup matches the plugin lookup filter it turns false,
            // and after that neither that child nor any later sibling is descended into.
            bool isPluginSpecificFilterAppliedOnParent = true;
            foreach (PropertyObjectDetails child in propertyObjectDetails.Children)
            {
                // Children without details or without a property object are skipped, and so are
                // their subtrees.
                if (child == null || child.PropertyObject == null)
                {
                    continue;
                }

                Dictionary<string, PropertyObjectDetails> tempCache;
                PropertyObject rootObj;

                // The view's cache and root are used only by the text-search and limit branches.
                // The plugin and sequence branches always work on the root cache.
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    tempCache = mAliasPropertyTreeCache;
                    rootObj = mAliasRootPropertyObject;
                }
                else if (mSelectedView == ViewOptions.StepUnion)
                {
                    tempCache = mStepUnionPropertyTreeCache;
                    rootObj = mStepUnionRootPropertyObject;
                }
                else
                {
                    tempCache = mRootPropertyTreeCache;
                    rootObj = mRootPropertyObject;
                }

                // The branches are exclusive and tried in this order, so each child gets at most
                // one kind of flag per pass. A child of a supported type marks its whole subtree
                // and its ancestors.
                if (isTypeFilter && IsTypeIncludedInPluginFilter(child.PropertyObject))
                {
                    UpdateFlagToChildren(child, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                    UpdateFlagToParent(child, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                }
                else if (child.IsPluginSpecificFilterPresent && isLookUpFilter)
                {
                    bool isChildIncludedInPluginFilter = false;
                    if (IsLookUpIncludedInPluginFilter(child.Lookup))
                    {
                        isChildIncludedInPluginFilter = true;
                        isPluginSpecificFilterAppliedOnParent = false;
                    }

                    UpdateFlagToParent(child, mRootPropertyTreeCache, mRootPropertyObject, isChildIncludedInPluginFilter, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                }
                else if (!isSequenceSearch && IsIncludedInSearch(child))
                {
                    UpdateFlagToParent(child, tempCache, rootObj, true, FlagToBeUpdated.IsSearchStringPresentFlag);
                    // For an expression node the ancestor chain is also marked starting from the
                    // parent, one level higher.
                    if (IsExpression(child.Lookup))
                    {
                        UpdateFlagToParent(child.Parent, tempCache, rootObj, true, FlagToBeUpdated.IsSearchStringPresentFlag);
                    }
                }
                else if (isSequenceSearch && IsIncludedInSequenceSearch(child.Lookup))
                {
                    UpdateFlagToParent(child, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsSequenceSearchStringPresentFlag);
                }
                else if (isLimitFilter && ((child.PropertyObject.GetFlags(string.Empty, 0) & LimitsValidPropertyFlag) != 0))
                {
                    UpdateFlagToParent(child, tempCache, rootObj, true, FlagToBeUpdated.IsLimitFlag);
                    UpdateFlagToChildren(child, tempCache, rootObj, true, FlagToBeUpdated.IsLimitFlag);
                }

                if (isPluginSpecificFilterAppliedOnParent)
                {
                    UpdateCacheForSearch(child, isSequenceSearch, isTypeFilter, isLookUpFilter, isLimitFilter);
                }
            }

            return;
        }

        /// <summary>
        /// Upate Cache for usage in search
        /// </summary>
        /// <param name="objectToBeUpdated">object to be updated</param>
        private void UpdateCacheForSearch(PropertyObject objectToBeUpdated, bool isSequenceSearch, bool isTypeFilter, bool isLookUpFilter, bool isLimitFilter)
        {
            // Entry point for a live PropertyObject root. It handles the attributes object and the
            // direct subproperties or elements, then continues into each cached child through the
            // details overload. A value that is neither container nor array keeps zero children,
            // so only its attributes are visited.
            int numChilren = 0;
            bool isPluginSpecificFilterAppliedOnParent = true;
            if (objectToBeUpdated.HasAttributes)
            {
                // Attributes are processed through this same overload, before the object's own
                // children.
                UpdateCacheForSearch(objectToBeUpdated.Attributes, isSequenceSearch, isTypeFilter, isLookUpFilter, isLimitFilter);
            }

            if (objectToBeUpdated.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                numChilren = objectToBeUpdated.GetNumSubProperties(string.Empty);
            }
            else if (objectToBeUpdated.Type.ValueType == PropertyValueTypes.PropValType_Array)
            {
                numChilren = objectToBeUpdated.GetNumElements();
            }

            for (int loopCounter = 0; loopCounter < numChilren; loopCounter++)
            {
                PropertyObject childObject = null;
                if (objectToBeUpdated.Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    childObject = objectToBeUpdated.GetNthSubProperty(string.Empty, loopCounter, 0);
                }
                else if (objectToBeUpdated.Type.ValueType == PropertyValueTypes.PropValType_Array)
                {
                    childObject = objectToBeUpdated.GetPropertyObjectByOffset(loopCounter, 0);
                }

                if (childObject != null)
                {
                    Dictionary<string, PropertyObjectDetails> tempCache;
                    PropertyObject rootObj;

                    if (mSelectedView == ViewOptions.AliasNames)
                    {
                        tempCache = mAliasPropertyTreeCache;
                        rootObj = mAliasRootPropertyObject;
                    }
                    else if (mSelectedView == ViewOptions.StepUnion)
                    {
                        tempCache = mStepUnionPropertyTreeCache;
                        rootObj = mStepUnionRootPropertyObject;
                    }
                    else
                    {
                        tempCache = mRootPropertyTreeCache;
                        rootObj = mRootPropertyObject;
                    }

                    // Children are matched to cached details by their location relative to the
                    // view root. A child missing from the cache leaves childToBeChecked null,
                    // which rules out the lookup, text and sequence branches and the further
                    // descent for that child.
                    tempCache.TryGetValue(childObject.GetLocation(rootObj), out PropertyObjectDetails childToBeChecked);

                    if (isTypeFilter && IsTypeIncludedInPluginFilter(childObject))
                    {
                        UpdateFlagToChildren(childToBeChecked, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                        UpdateFlagToParent(childToBeChecked, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                    }
                    else if ((childToBeChecked == null ? false : childToBeChecked.IsPluginSpecificFilterPresent) && isLookUpFilter)
                    {
                        bool isChildIncludedInPluginFilter = false;
                        if (IsLookUpIncludedInPluginFilter(childToBeChecked.Lookup))
                        {
                            isChildIncludedInPluginFilter = true;
                            // As in the details overload, a match stops descent for this child and
                            // for every later sibling.
                            isPluginSpecificFilterAppliedOnParent = false;
                        }

                        UpdateFlagToParent(childToBeChecked, mRootPropertyTreeCache, mRootPropertyObject, isChildIncludedInPluginFilter, FlagToBeUpdated.IsPluginSpecificFilterFlag);
                    }
                    else if (!isSequenceSearch && (childToBeChecked == null ? false : IsIncludedInSearch(childToBeChecked)))
                    {
                        UpdateFlagToParent(childToBeChecked, tempCache, rootObj, true, FlagToBeUpdated.IsSearchStringPresentFlag);
                        if (IsExpression(childToBeChecked.Lookup))
                        {
                            UpdateFlagToParent(childToBeChecked.Parent, tempCache, rootObj, true, FlagToBeUpdated.IsSearchStringPresentFlag);
                        }
                    }
                    else if (isSequenceSearch && (childToBeChecked == null ? false : IsIncludedInSequenceSearch(childToBeChecked.Lookup)))
                    {
                        UpdateFlagToParent(childToBeChecked, mRootPropertyTreeCache, mRootPropertyObject, true, FlagToBeUpdated.IsSequenceSearchStringPresentFlag);
                    }
                    else if (isLimitFilter && ((childObject.GetFlags(string.Empty, 0) & LimitsValidPropertyFlag) != 0))
                    {
                        UpdateFlagToParent(childToBeChecked, tempCache, rootObj, true, FlagToBeUpdated.IsLimitFlag);
                        UpdateFlagToChildren(childToBeChecked, tempCache, rootObj, true, FlagToBeUpdated.IsLimitFlag);
                    }

                    // Descent continues in the details overload, so below this level the cache
                    // tree is walked, not the live object tree.
                    if (isPluginSpecificFilterAppliedOnParent && childToBeChecked != null)
                    {
                        UpdateCacheForSearch(childToBeChecked, isSequenceSearch, isTypeFilter, isLookUpFilter, isLimitFilter);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Is Included in Search
        /// </summary>
        /// <param name="propertyObjectDetails">Object to be checked</param>
        /// <returns>True if it should be included in the cache</returns>
        private bool IsIncludedInSearch(PropertyObjectDetails propertyObjectDetails)
        {
            // Nodes that IsExpressionLookup accepts never match, in any view.
            if (IsExpressionLookup(propertyObjectDetails.Lookup))
            {
                return false;
            }

            if (mSelectedView != ViewOptions.AliasNames)
            {
                ///For Expressions
                if (IsExpression(propertyObjectDetails.Lookup) && !IsExpressionLookup(propertyObjectDetails.Lookup))
                {
                    // Outside the alias view an expression node matches on its value string, not
                    // its name, and the result is final for that node.
                    if (propertyObjectDetails.PropertyObject.GetValString(string.Empty, 0)
                        .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                // The name-based views match on Name. An array element, meaning a lookup ending in
                // "]" under an array parent, uses the parent's name, so searching for Limits also
                // matches Limits[0].
                string lookUpNameMatchingSearchText = propertyObjectDetails.PropertyObject.Name;
                if (propertyObjectDetails.Parent != null && propertyObjectDetails.Parent.PropertyObjectValueType == PropertyValueTypes.PropValType_Array && propertyObjectDetails.Lookup.
                    EndsWith("]", true, null))
                {
                    lookUpNameMatchingSearchText = propertyObjectDetails.Parent.PropertyObject.Name;
                }

                if (lookUpNameMatchingSearchText
                    .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            else if (mSelectedView == ViewOptions.Default || mSelectedView == ViewOptions.StepUnion)
            {
                // The display-name views match on display names, with the same swap to the parent
                // array's name for elements.
                propertyObjectDetails.PropertyObject.GetDisplayNames(string.Empty, 0, out string displayName, out string toolTip);
                string lookUpNameMatchingSearchText = displayName;
                if (propertyObjectDetails.Parent != null && propertyObjectDetails.Parent.PropertyObjectValueType == PropertyValueTypes.PropValType_Array && propertyObjectDetails.Lookup.
                    EndsWith("]", true, null))
                {
                    propertyObjectDetails.Parent.PropertyObject.GetDisplayNames(string.Empty, 0, out displayName, out toolTip);
                    lookUpNameMatchingSearchText = displayName;
                }
                // For a direct child of the root, the internal names are swapped for the names the
                // user sees. The Seq container is matched as Sequences, and the two defaults
                // containers as their globals names.
                if (propertyObjectDetails.Parent != null && propertyObjectDetails.Parent.Parent == null)
                {
                    if (lookUpNameMatchingSearchText == Seq)
                    {
                        lookUpNameMatchingSearchText = Sequences;
                    }
                    else if (lookUpNameMatchingSearchText == FileGlobalDefaults)
                    {
                        lookUpNameMatchingSearchText = FileGlobals;
                    }
                    else if (lookUpNameMatchingSearchText == StationGlobalDefaults)
                    {
                        lookUpNameMatchingSearchText = StationGlobals;
                    }
                }

                // The comparison is a case-insensitive substring test, so any part of the name can
                // match.
                if (lookUpNameMatchingSearchText
                    .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Is Included in Search
        /// </summary>
        /// <param name="objectToBeChecked">Object to be checked</param>
        /// <returns>True if it should be included in the cache</returns>
        private bool IsIncludedInSearch(PropertyObject objectToBeChecked)
        {
            // Works on a bare PropertyObject, with IsExpressionParent and IsExpression taking the
            // place of the lookup-based checks.
            if (IsExpressionParent(objectToBeChecked))
            {
                return false;
            }

            if (mSelectedView != ViewOptions.AliasNames)
            {
                ///For Expressions
                if (IsExpression(objectToBeChecked) && !IsExpressionParent(objectToBeChecked))
                {
                    if (objectToBeChecked.GetValString(string.Empty, 0)
                        .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Unlike the details overload, array elements match only on their own name and
            // top-level names are not swapped. In the StepUnion view only the expression check can
            // return true.
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                string lookUpNameMatchingSearchText = objectToBeChecked.Name;

                if (lookUpNameMatchingSearchText
                    .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            if (mSelectedView == ViewOptions.Default)
            {
                objectToBeChecked.GetDisplayNames(string.Empty, 0, out string displayName, out string toolTip);
                string lookUpNameMatchingSearchText = displayName;

                if (lookUpNameMatchingSearchText
                    .Contains(mSearchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if we should search for the passed in lookup
        /// </summary>
        /// <param name="lookUpString">LookUp string that has to be checked</param>
        /// <returns>True if the lookup should be included</returns>
        private bool IsIncludedInSequenceSearch(string lookUpString)
        {
            // Always false while sequence search is off. File and station global defaults and
            // expressions are always kept. Any other lookup must contain the sequence text,
            // ignoring case.
            if (mIsSearchBySequenceOn)
            {
                if (lookUpString.StartsWith("Properties.FileGlobalDefaults") || lookUpString.StartsWith("Properties.StationGlobalDefaults"))
                {
                    return true;
                }
                else if (IsExpression(lookUpString))
                {
                    return true;
                }
                else if (lookUpString
                    .Contains(mSequenceSearchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// To check if the property object passed in is of any of the supported type for a 
        /// plugin that uses our filter.
        /// </summary>
        /// <param name="objectToBeChecked">Object to be checked</param>
        /// <returns>True if the type of the object is supported based on the plugin filter</returns>
        private bool IsTypeIncludedInPluginFilter(PropertyObject objectToBeChecked)
        {
            //Allow all types 
            if (mPluginOverrideOption.SupportedPropertiesType.Length == 0)
            {
                return true;
            }

            // Compares the object's type name with each supported name, ignoring case, and returns
            // on the first match.
            for (int i = 0; i < mPluginOverrideOption.SupportedPropertiesType.Length; i++)
            {
                if (mPluginOverrideOption.SupportedPropertiesType[i]
                    .Equals(objectToBeChecked.Type.TypeName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To check if the property object passed in is of any of the supported lookup for a 
        /// plugin that uses our filter.
        /// </summary>
        /// <param name="lookup">Lookup to be checked</param>
        /// <returns>If the lookup is included in the filter</returns>
        private bool IsLookUpIncludedInPluginFilter(string lookup)
        {
            //Allow all types
            if (mPluginOverrideOption.SupportedPropertiesLookup.Length == 0)
            {
                return true;
            }

            // An exact case-insensitive match is tried first.
            for (int i = 0; i < mPluginOverrideOption.SupportedPropertiesLookup.Length; i++)
            {
                if (mPluginOverrideOption.SupportedPropertiesLookup[i]
                    .Equals(lookup, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            // Next, each form that GetGenericAliasString returns for the lookup is compared with
            // every supported lookup, so an entry equal to any of those forms also counts as a
            // match.
            List<string> genericAliasStringList = GetGenericAliasString(lookup);
            int count = genericAliasStringList.Count;
            for (int loopCounter = 0; loopCounter < count; loopCounter++)
            {
                for (int i = 0; i < mPluginOverrideOption.SupportedPropertiesLookup.Length; i++)
                {
                    if (MiscUtil.StringEqualsIgnoreCase(mPluginOverrideOption.SupportedPropertiesLookup[i], genericAliasStringList[loopCounter]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if selected property objects are from steptype plugins
        /// </summary>
        /// <returns>If presnt returns true else not present</returns>
        private bool IsFileTypePlugin()
        {
            // Modules that are not plugins, or that reported an error, are skipped. The first
            // entry with the current plugin id and the step-type or sequence-file exit-code type
            // returns true.
            foreach (PluginModuleInformation pluginModuleInformation in PluginModuleInformations)
            {
                if (pluginModuleInformation.IsPlugin && !pluginModuleInformation.PluginContainError)
                {
                    foreach (PropertyLoaderPluginInformation pluginInformation in pluginModuleInformation.PluginInformations)
                    {
                        if (pluginInformation.Id.Equals(mPluginId) && pluginInformation.Type == PluginTypeEnum.StepTypeOrSequenceFileExitCodePlugin)
                        {
                            //Found file type plugin 
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Create the alias view Tree and alias lookup to property lookup mapping
        /// </summary>
        private void CreateAliasViewTree()
        {
            // An existing alias tree that is still valid is reused: only the selection is carried
            // over and the check states refreshed.
            if (mAliasRootPropertyObject != null && !mAliasTreeInvalidated)
            {
                TransferSelectionFromNormalToAlias();
                RefreshCheckState();
                return;
            }

            // The filter is forced to show all properties while the tree is built, and the finally
            // block restores it even if building throws.
            FilterOptions filteroptions = mSelectedFilter;
            mSelectedFilter = FilterOptions.ShowAllProperties;

            try
            {
                // The old alias state is dropped: the root is set to null and both collections are
                // cleared. The mapping dictionary is replaced below, while the alias cache
                // instance is kept and refilled.
                mAliasRootPropertyObject = null;
                if (mAliasLookupToRootLookupMapping != null)
                {
                    mAliasLookupToRootLookupMapping.Clear();
                }
                if (mAliasPropertyTreeCache != null)
                {
                    mAliasPropertyTreeCache.Clear();
                }
                object propertyLoaderPlugin = null;

                // The plugin list, and then the plugin for mPluginId, are fetched by reflection
                // using the type and method names given as strings.
                var plugins = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", new object[] { mSequenceContext });
                propertyLoaderPlugin = PropertyLoaderReflection.InvokeFunction(plugins, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", new object[] { mPluginId });

                //Initialize 
                mAliasLookupToRootLookupMapping = new Dictionary<string, string>();
                mAliasLookupToAliasNameMapping = new Dictionary<string, string>();

                mAliasRootPropertyObject = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, string.Empty, 0);
                mAliasRootPropertyObject.Name = "RootObject";

                PropertyObject aliasNamesPropertyObject = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, string.Empty, 0);
                aliasNamesPropertyObject.Name = AliasNames;

                mAliasRootPropertyObject.InsertSubProperty(string.Empty, 1, 0, aliasNamesPropertyObject);
                string aliasNamesLocation = aliasNamesPropertyObject.GetLocation(mAliasRootPropertyObject);
                // The AliasNames container maps to the root Properties lookup.
                // PopulateAliasLookupToAliasNameMapping starts its walk from that value.
                mAliasLookupToRootLookupMapping.Add(aliasNamesLocation, CacheClass.Properties);

                string filePath = mSourcePath;
                string aliasPath = mAliasPath;

                // For a step-type or sequence-file exit-code plugin, both paths are resolved with
                // FindFile against the sequence file. Otherwise the stored paths are used as
                // given. The success outputs are not read.
                if (IsFileTypePlugin())
                {
                    bool success;

                    mEngine.FindFile(mSourcePath,
                        out filePath,
                        out success,
                        (FindFilePromptOptions)3,
                        (FindFileSearchListOptions)3,
                        false,
                        mSequenceContext.SequenceFile);

                    mEngine.FindFile(mAliasPath,
                        out aliasPath,
                        out success,
                        (FindFilePromptOptions)3,
                        (FindFileSearchListOptions)3,
                        false,
                        mSequenceContext.SequenceFile);
                }

                // The context built here, together with the plugin object, is what GetAliasNames
                // receives.
                var context = PropertyLoaderReflection.InvokeFunction(
                null,
                "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane",
                "CreatePropertyLoaderContext",
                new object[]
                {
                    mSequenceContext,
                    filePath,
                    aliasPath,
                    mOperation,
                    null, //Step unused
                    mSequenceFile,
                    !mIsExpressionsAllowed, //CreateContextForExpressions
                    mUseAlias
                });

                // Any exception from GetAliasNames, or a result of another type, leaves
                // mAliasNames null. No aliases are then added, and the alias tree holds only the
                // AliasNames container.
                mAliasNames = null;
                try
                {
                    mAliasNames = PropertyLoaderReflection.InvokeFunctionWithoutHandlingException(
                        null,
                        "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane",
                        "GetAliasNames",
                        new object[] { context, propertyLoaderPlugin }) as List<AliasNamesInformation>;
                }
                catch
                {
                    mAliasNames = null;
                }

                if (mAliasNames != null)
                {
                    // Walks the actual-name tree and offers each property to AddAliasIfAny.
                    LoopThroughAllPropertiesAndAddAlias(mRootPropertyObject);
                }

                // The alias cache is built before the mapping step, because
                // PopulateAliasLookupToAliasNameMapping indexes into it.
                CreateCacheStructure(mAliasRootPropertyObject, string.Empty, mAliasPropertyTreeCache, mAliasRootPropertyObject, true, null);
                // Runs only the limit check over the new tree. The cache it writes to follows the
                // current mSelectedView.
                UpdateCacheForSearch(mAliasRootPropertyObject, false, false, false, true);

                PopulateAliasLookupToAliasNameMapping();

                //if there is a property selected in the normal view switch it over to the alias view if alias is present
                TransferSelectionFromNormalToAlias();

                // Marked valid only after every step above has completed.
                mAliasTreeInvalidated = false;
            }
            finally
            {
                mSelectedFilter = filteroptions;
            }
        }

        /// <summary>
        /// Populate the alias lookup to alias name mapping
        /// </summary>
        private void PopulateAliasLookupToAliasNameMapping()
        {
            // Each top-level subproperty name of the alias root is used as its key in both the
            // alias cache and the alias-to-root mapping, and the indexers throw if either one
            // lacks it. The AliasNames container starts from the root lookup stored for it in the
            // mapping.
            int count = mAliasRootPropertyObject.GetNumSubProperties(string.Empty);

            for (int loopIndex = 0; loopIndex < count; loopIndex++)
            {
                string lookUpString = mAliasRootPropertyObject.GetNthSubPropertyName(string.Empty, loopIndex, 0);
                PropertyObjectDetails master = mAliasPropertyTreeCache[lookUpString];
                PopulateAliasLookupToAliasNameMapping(master, mAliasLookupToRootLookupMapping[lookUpString]);
            }

            return;
        }

        /// <summary>
        /// Populate the alias lookup to alias name mapping
        /// </summary>
        /// <param name="propertyObjectDetails">Property object details</param>
        private void PopulateAliasLookupToAliasNameMapping(PropertyObjectDetails propertyObjectDetails, string matchingRootLookup)
        {
            // A node with its own mapping resets the root lookup for its subtree. A node without
            // one uses the root lookup built from its parent. The first mapping entry whose root
            // lookup equals that, ignoring case, gives the alias lookup stored as this node's
            // alias name. With no such entry FirstOrDefault yields a null key and nothing is
            // stored.
            if (!mAliasLookupToRootLookupMapping.ContainsKey(propertyObjectDetails.Lookup))
            {
                //This might happen when user has added a new property and cache has not been updated.
                //Trying best guess for the alias name of such properties
                string newAlaisName = mAliasLookupToRootLookupMapping.Where(x => MiscUtil.StringEqualsIgnoreCase(matchingRootLookup, x.Value)).FirstOrDefault().Key;
                if (!string.IsNullOrEmpty(newAlaisName))
                {
                    mAliasLookupToAliasNameMapping[propertyObjectDetails.Lookup] = newAlaisName;
                }
            }
            else
            {
                matchingRootLookup = mAliasLookupToRootLookupMapping[propertyObjectDetails.Lookup];
            }

            foreach (PropertyObjectDetails child in propertyObjectDetails.Children)
            {
                // The child's suffix is its lookup minus the parent's lookup. If alias A maps to
                // root lookup P and the child is A.Value, the suffix is .Value and the child's
                // root lookup becomes P.Value. A suffix without a leading dot or bracket gets a
                // dot added.
                string lookUpStringAppendedWithChildLookup = child.Lookup.Substring(propertyObjectDetails.Lookup.Length);

                if (!lookUpStringAppendedWithChildLookup.StartsWith("[", true, System.Globalization.CultureInfo.InvariantCulture) && !lookUpStringAppendedWithChildLookup.StartsWith(".", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    lookUpStringAppendedWithChildLookup = "." + lookUpStringAppendedWithChildLookup;
                }

                PopulateAliasLookupToAliasNameMapping(child, matchingRootLookup + lookUpStringAppendedWithChildLookup);
            }
        }

        /// <summary>
        /// Loop through all PropertyObjects recursively and identify alias for each object
        /// </summary>
        private void LoopThroughAllPropertiesAndAddAlias(PropertyObject rootObject)
        {
            // Depth-first walk: each attributes object, subproperty and array element is offered
            // to AddAliasIfAny before its own children. The object passed in at the top is not
            // offered itself.
            if (rootObject.HasAttributes)
            {
                AddAliasIfAny(rootObject.Attributes);
                LoopThroughAllPropertiesAndAddAlias(rootObject.Attributes);
            }
            if (rootObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                int numSubProperties = rootObject.GetNumSubProperties(string.Empty);
                for (int propertyObjectLoopCounter = 0; propertyObjectLoopCounter < numSubProperties; propertyObjectLoopCounter++)
                {
                    // mAliasNames must be non-null here, because AddAliasIfAny reads its count.
                    AddAliasIfAny(rootObject.GetNthSubProperty(string.Empty, propertyObjectLoopCounter, 0));
                    LoopThroughAllPropertiesAndAddAlias(rootObject.GetNthSubProperty(string.Empty, propertyObjectLoopCounter, 0));
                }
            }
            else if (rootObject.Type.ValueType == PropertyValueTypes.PropValType_Array)
            {
                int numElements = rootObject.GetNumElements();
                for (int propertyObjectLoopCounter = 0; propertyObjectLoopCounter < numElements; propertyObjectLoopCounter++)
                {
                    AddAliasIfAny(rootObject.GetPropertyObjectByOffset(propertyObjectLoopCounter, 0));
                    LoopThroughAllPropertiesAndAddAlias(rootObject.GetPropertyObjectByOffset(propertyObjectLoopCounter, 0));
                }
            }
        }

        /// <summary>
        /// Add alias to the object if there is one
        /// </summary>
        /// <param name="propertyObject">Object to add alias for</param>
        private void AddAliasIfAny(PropertyObject propertyObject)
        {
            // The lookup is taken relative to mRootPropertyObject and converted to the
            // alias-compatible form. The generic variants that GetGenericAliasString builds from
            // it are also prepared.
            string lookUp = propertyObject.GetLocation(mRootPropertyObject);
            string propertyglLookupLooseCheck = GetAliasCompatiblePropertyLoaderString(lookUp);
            List<string> lookUpStringList = GetGenericAliasString(propertyglLookupLooseCheck);
            int count1 = mAliasNames.Count;
            for (int loopCounter1 = 0; loopCounter1 < count1; loopCounter1++)
            {
                string propertyglLookup = string.Empty;
                string aliasLookUpSplitString = mAliasNames[loopCounter1].LookUp;
                // An exact case-insensitive match adds a non-generic alias object. Otherwise each
                // generic variant is tried, and a match is added with that variant's
                // sequence-generic and step-generic flags. One property can receive several alias
                // objects.
                if (aliasLookUpSplitString.Equals(propertyglLookupLooseCheck, StringComparison.InvariantCultureIgnoreCase))
                {
                    propertyglLookup = AddAliasObjectToTree(lookUp, mAliasNames[loopCounter1].Alias, false, false);
                    // Maps the alias lookup returned by AddAliasObjectToTree back to the
                    // property's root lookup. A repeated alias lookup overwrites the earlier
                    // entry.
                    mAliasLookupToRootLookupMapping[propertyglLookup] = lookUp;
                }
                else
                {
                    int count2 = lookUpStringList.Count;
                    for (int loopCounter2 = 0; loopCounter2 < count2; loopCounter2++)
                    {
                        if (lookUpStringList[loopCounter2].Equals(aliasLookUpSplitString, StringComparison.InvariantCultureIgnoreCase))
                        {
                            propertyglLookup = AddAliasObjectToTree(lookUp, mAliasNames[loopCounter1].Alias, IsSequenceGeneric(lookUpStringList[loopCounter2]), IsStepGeneric(lookUpStringList[loopCounter2]));
                            mAliasLookupToRootLookupMapping[propertyglLookup] = lookUp;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Checks if the Object [parent] Children can have alias or not. The object itself may
        /// have alias in some case
        /// </summary>
        /// <param name="obj">Object to check if it subprops can have alias or not</param>
        /// <returns>True if children can possess an alias false otherwise</returns>
        private bool ChildrenCanHaveAlias(PropertyObject obj)
        {
            // A container counts only when it has at least one subproperty. An array counts only
            // when it is non-empty and its first element is a container; the other elements are
            // not checked.
            if (obj.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                if (obj.GetNumSubProperties(string.Empty) > 0)
                {
                    return true;
                }
            }
            else if (obj.Type.ValueType == PropertyValueTypes.PropValType_Array)
            {
                if (obj.GetNumElements() > 0 && obj.GetPropertyObjectByOffset(0, 0).Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds alias for the children (Obj Type can be Container) and array of container types
        /// </summary>
        /// <param name="parentObject">The object to check if its children/element have any aliases</param>
        /// <param name="aliasLookUp">The alias key for the the object[The key will not have complete Offset]</param>
        private void AddAliasForContainerChildrenAndArrayOfContainers(PropertyObject parentObject, string aliasLookUp)
        {
            // A container passes each of its subproperties to AddAliasForContainer with the same
            // alias lookup.
            if (parentObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                int numSubProperties = parentObject.GetNumSubProperties(string.Empty);
                for (int i = 0; i < numSubProperties; i++)
                {
                    AddAliasForContainer(parentObject, parentObject.GetNthSubProperty(string.Empty, i, 0), aliasLookUp);
                }
            }
            else
            {
                // Anything else is treated as an array. Each element recurses with its index
                // string from GetArrayIndex appended to the alias lookup, so nested arrays build
                // up one index per level.
                int arrayLength = parentObject.GetNumElements();
                for (int i = 0; i < arrayLength; i++)
                {
                    AddAliasForContainerChildrenAndArrayOfContainers(parentObject.GetPropertyObjectByOffset(i, 0), aliasLookUp + parentObject.GetArrayIndex(string.Empty, 0, i));
                }
            }
        }

        /// <summary>
        /// Add alias for Container children
        /// </summary>
        /// <param name="parentObject">containing the children</param>
        /// <param name="childObject">The Container type child</param>
        private void AddAliasForContainer(PropertyObject parentObject, PropertyObject childObject, string parentAlias)
        {
            // The offset is the child's root lookup with the parent's lookup text removed, so a
            // parent Locals.Data and child Locals.Data.Value give .Value. Replace removes every
            // occurrence of the parent text.
            string parentLookUp = parentObject.GetLocation(mRootPropertyObject);
            string offset = childObject.GetLocation(mRootPropertyObject).Replace(parentLookUp, string.Empty);

            // Only a child that already has a node at the same offset under parentAlias can be
            // renamed. Other children are left alone.
            if (mAliasRootPropertyObject.Exists(parentAlias + offset, 0))
            {
                PropertyObject childAliasObject = mAliasRootPropertyObject.GetPropertyObject(parentAlias + offset, 0);
                if (ContainsAlias(childObject, parentAlias, offset, out string alias))
                {
                    childAliasObject.Name = alias;
                    // Add throws if the alias lookup is already mapped.
                    mAliasLookupToRootLookupMapping.Add(childAliasObject.GetLocation(mAliasRootPropertyObject), childObject.GetLocation(mRootPropertyObject));
                    // Descends only when the alias node has children that can carry an alias, and
                    // passes the real child together with the alias node's location.
                    if (ChildrenCanHaveAlias(childAliasObject))
                    {
                        AddAliasForContainerChildrenAndArrayOfContainers(childObject, childAliasObject.GetLocation(mAliasRootPropertyObject));
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a child property of current parent container has any alias or not
        /// </summary>
        /// <param name="obj">The child container</param>
        /// <param name="parentAliasKey">The alias key of the parent container</param>
        /// <param name="aliasName">The alias name of the child outptu param</param>
        /// <returns>True if alias is present or not</returns>
        private bool ContainsAlias(PropertyObject obj, string parentAliasKey, string offset, out string aliasName)
        {
            // Builds the key from the last dot-separated part of parentAliasKey. An indexed part
            // such as Meas[0] becomes [Meas][], a plain part Meas becomes [Meas], and then the
            // offset is appended, giving for example [Meas][].Value.
            string[] arr = parentAliasKey.Split('.');
            string aliasKey;

            string objName = arr[arr.Length - 1];
            if (objName.Contains("["))
            {
                string stringToBeReplace = objName.Substring(objName.IndexOf("["));
                objName = objName.Replace(stringToBeReplace, "");
                objName = "[" + objName + "][]";
            }
            else
            {
                objName = "[" + objName + "]";
            }
            aliasKey = objName + offset;

            string propertyglLookup = obj.GetLocation(mRootPropertyObject);
            string propertyglLookupLooseCheck = GetAliasCompatiblePropertyLoaderString(propertyglLookup);

            List<string> aliasStringList = GetGenericAliasString(propertyglLookupLooseCheck);
            int count = mAliasNames.Count;
            for (int loopCounter = 0; loopCounter < count; loopCounter++)
            {
                string aliasLookUpSplitString = mAliasNames[loopCounter].LookUp;
                // Matching here is exact and case-sensitive, unlike the case-insensitive compares
                // in AddAliasIfAny, and the first match wins.
                if (aliasLookUpSplitString.Equals(aliasKey))
                {
                    // Only the last dot-separated part of the alias is returned, so alias A.B.C
                    // names the node C.
                    string[] alias = mAliasNames[loopCounter].Alias.Split('.');
                    if (alias.Length != 0)
                    {
                        aliasName = alias[alias.Length - 1];
                        return true;
                    }
                }
            }

            aliasName = string.Empty;
            return false;
        }

        /// <summary>
        /// Get property object lookup string compatible with the alias system
        /// </summary>
        /// <param name="originalLookUp">LookUp string that has to be converted for the alias</param>
        /// <returns>Alias compatible string</returns>
        private string GetAliasCompatiblePropertyLoaderString(string originalLookUp)
        {
            // Converts the lookup with GetPropertyLoaderLookUpString. If the result starts with
            // Sequence[" in any case, the quotes around bracketed names are dropped, so
            // Sequence["A"].Step["B"] becomes Sequence[A].Step[B]. Any other result is returned
            // unchanged.
            string aliasLookUpString = GetPropertyLoaderLookUpString(originalLookUp);
            if (aliasLookUpString.StartsWith("Sequence[\"", StringComparison.InvariantCultureIgnoreCase))
            {
                return aliasLookUpString.Replace("Sequence[\"", "Sequence[").Replace("Step[\"", "Step[").Replace("\"]", "]");
            }

            return aliasLookUpString;
        }
    }
}
