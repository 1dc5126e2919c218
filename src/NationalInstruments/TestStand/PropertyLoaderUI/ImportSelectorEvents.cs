/*
 * Carries property-selector events. One argument type holds a sequence name. The other holds the
 * property groups picked in a selector, along with the source id, the expression list and undo
 * settings. For an import, the constructor builds per-group selected and all lookup collections
 * and folds every lookup that lies inside an entire-hierarchy lookup into that single lookup. For
 * an export, both property getters hand back each group's AllLookUpStrings. The name, id,
 * description and precondition getters answer an index at or past the group count with fixed
 * fallback text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class SequenceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor; the class offers no way to change it.
        /// </summary>
        private string mSequence;

        public SequenceChangedEventArgs(string sequence)
        {
            mSequence = sequence;
        }

        public string GetSequence()
        {
            return mSequence;
        }
    }

    public class SelectedPropertiesList : EventArgs
    {
        //Details from the last selected sources
        private List<PropertyLoaderGroupDetails> mGroupDetails;
        private string mSourceId;
        private List<string> mAllGroupExpressions;
        /// <summary>
        /// Decides whether the property getters read the rebuilt per-group collections (Import) or
        /// the group details directly (Export).
        /// </summary>
        private PropertySelectorOperation mOperation;
        private IUndoControl mUndoControl;

        // Selected lookups of each group, in group order
        private List<StringKeyedCollection> mSelectedPropertiesInGroups = null;
        // All lookups of each group, in group order
        private List<StringKeyedCollection> mAllPropertiesInGroups = null;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public SelectedPropertiesList(List<PropertyLoaderGroupDetails> groupDetails, string sourceId, PropertySelectorOperation operation, List<string> expressions, bool shouldCreateUndoItems, IUndoControl undoControl)
        {
            // The list reference is stored as given, so later changes the caller makes to it show
            // through every getter.
            mGroupDetails = groupDetails;
            mSourceId = sourceId;
            mAllGroupExpressions = expressions;
            mOperation = operation;
            ShouldCreateUndoItems = shouldCreateUndoItems;
            mUndoControl = undoControl;
            // Both lists start empty with room for one entry per group; only the import path fills
            // them, keeping entry i aligned with group i.
            mSelectedPropertiesInGroups = new List<StringKeyedCollection>(mGroupDetails.Count);
            mAllPropertiesInGroups = new List<StringKeyedCollection>(mGroupDetails.Count);
            // On export the two lists stay empty; the property getters below read the group
            // details instead, so the lists are never indexed in that mode.
            if (mOperation == PropertySelectorOperation.Import)
            {
                SetSelectedAndAllProperties();
            }
        }

        public string GetSourceId()
        {
            return mSourceId;
        }

        public int GetNumberOfGroups()
        {
            return mGroupDetails.Count;
        }

        public string GetGroupIdByIndex(int index)
        {
            // Any index at or past the group count is treated as the expressions entry; with three
            // groups, index 3 returns "Expressions".
            if (mGroupDetails.Count <= index)
                return "Expressions"; 
            return mGroupDetails.ElementAt(index).GroupId;
        }

        public string GetGroupNameByIndex(int index)
        {
            if (mGroupDetails.Count <= index)
                return "Expressions";
            return mGroupDetails.ElementAt(index).GroupName;
        }

        public string GetGroupDescriptionByIndex(int index)
        {
            if (mGroupDetails.Count <= index)
                return "Expressions";
            return mGroupDetails.ElementAt(index).GroupDescription;
        }

        public string GetGroupPreconditionByIndex(int index)
        {
            // The entry past the last group gets the precondition "True", where the other getters
            // return "Expressions".
            if (mGroupDetails.Count <= index)
                return "True";
            return mGroupDetails[index].Precondition;
        }

        public StringKeyedCollection GetGroupSelectedPropertiesByIndex(int index)
        {
            // On export the selected and all results are the same collection, the group's
            // AllLookUpStrings, so everything in the group counts as selected.
            if (mOperation == PropertySelectorOperation.Export)
                return mGroupDetails.ElementAt(index).AllLookUpStrings;

            // Unlike the name getters there is no fallback here: an index at or past the group
            // count throws from the list indexer.
            return mSelectedPropertiesInGroups[index];
        }

        public StringKeyedCollection GetGroupAllPropertiesByIndex(int index)
        {
            if (mOperation == PropertySelectorOperation.Export)
                return mGroupDetails.ElementAt(index).AllLookUpStrings;

            return mAllPropertiesInGroups[index];
        }

        public List<string> GetExpressionsForAllGroup()
        {
            return mAllGroupExpressions;
        }

        public bool ShouldCreateUndoItems { get; set; }

        public IUndoControl UndoControl
        {
            get { return mUndoControl; }
        }
        // Sets up the selected and all lookups of each group
        private void SetSelectedAndAllProperties()
        {
            int count = mGroupDetails.Count;

            for (int i = 0; i < count; i++)
            {
                // Entry i of both lists is built from group i, so callers can use the group index
                // directly.
                mSelectedPropertiesInGroups.Add(new StringKeyedCollection(mGroupDetails[i].SelectedLookUpStrings));
                mAllPropertiesInGroups.Add(new StringKeyedCollection(mGroupDetails[i].AllLookUpStrings));
                // Runs after both collections for the group exist, since it edits them in place.
                RemoveSelectedPropertiesExistingInEntireHierarcyProperty(mGroupDetails[i].EntireHierarchySelectedLookups, mSelectedPropertiesInGroups[i], mAllPropertiesInGroups[i]);
            }
        }

        /// <summary>
        /// For each entire-hierarchy lookup H, drops from both collections every lookup equal to H
        /// or nested under it, then adds H to both. Example: H = "Locals.S", all = {"Locals.S.A",
        /// "Locals.S.B", "Locals.X"} and selected = {"Locals.S.A"} leave all holding Locals.X and
        /// Locals.S, and selected holding Locals.S. H is added to selected even when none of its
        /// members was selected.
        /// </summary>
        private void RemoveSelectedPropertiesExistingInEntireHierarcyProperty(StringKeyedCollection allHierarcy, StringKeyedCollection selectedLookupStrings, StringKeyedCollection allLookupStrings)
        {
            foreach (string entireHierarchyLookup in allHierarcy)
            {
                // Matches are gathered into a separate list first so allLookupStrings is not
                // changed while the Where query is still enumerating it.
                List<string> propertiesToBeRemoved = new List<string>();
                // The test is case-insensitive and needs a '.' or '[' right after H, so
                // "Locals.S2" is not counted under "Locals.S".
                foreach (string lookup in allLookupStrings.Where(x => (PropertyLoaderMiscUtil.PropertyLookupIsPartOfHierarchy(entireHierarchyLookup, x))))
                {
                    propertiesToBeRemoved.Add(lookup);
                }
                foreach (string lookup in propertiesToBeRemoved)
                {
                    if (allLookupStrings.Contains(lookup))
                        allLookupStrings.Remove(lookup);
                    // A lookup can be in allLookupStrings without being selected, hence the
                    // separate Contains checks.
                    if (selectedLookupStrings.Contains(lookup))
                        selectedLookupStrings.Remove(lookup);
                }
                // H itself was removed above if present, so it is added back once rather than
                // duplicated.
                allLookupStrings.Add(entireHierarchyLookup);
                selectedLookupStrings.Add(entireHierarchyLookup);
            }
        }
    }
}
