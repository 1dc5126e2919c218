/*
 * Holds one property loader group: its identity, description and precondition, the lookups it
 * covers and has selected, its expressions and sequence names, and flags for station globals, file
 * globals and sequence file attributes. GroupDetailsCollection keeps these in priority order, keys
 * export check state by GroupId and reads the flags and Sequences in DoesGroupHaveSequence.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyLoaderGroupDetails
    {
        /// <summary>
        /// Compared with Constants.ALL_PROPERTY_LOADER_GROUP to find the built-in import group, and
        /// used as the key of the export check-state dictionary, so it must stay unique while the
        /// group is listed.
        /// </summary>
        public String GroupId;
        public String GroupName;
        public String GroupDescription;
        public String Precondition;
        /// <summary>
        /// Import and export selection walk this set, adding each entry to SelectedLookUpStrings
        /// when checked and removing it when unchecked; the import state is Checked only when every
        /// entry here is selected.
        /// </summary>
        public StringKeyedCollection AllLookUpStrings;
        public StringKeyedCollection SelectedLookUpStrings;
        public StringKeyedCollection EntireHierarchySelectedLookups;
        public List<String> Expressions;
        public List<String> Sequences;
        public bool ContainsStationGlobals;
        public bool ContainsFileGlobals;
        public bool ContainsSequenceFileAttributes;

        public PropertyLoaderGroupDetails()
        {
            GroupId = String.Empty;
            Precondition = String.Empty;
            AllLookUpStrings = new StringKeyedCollection();
            SelectedLookUpStrings = new StringKeyedCollection();
            Expressions = new List<String>();
            Sequences = new List<String>();
            EntireHierarchySelectedLookups = new StringKeyedCollection();
        }

        public PropertyLoaderGroupDetails(String groupId, String groupName, String groupDescription, String precondition)
        {
            GroupId = groupId;
            GroupName = groupName;
            GroupDescription = groupDescription;
            Precondition = precondition;
            AllLookUpStrings = new StringKeyedCollection();
            SelectedLookUpStrings = new StringKeyedCollection();
            Expressions = new List<String>();
            Sequences = new List<String>();
            EntireHierarchySelectedLookups = new StringKeyedCollection();
        }

        /// <summary>
        /// Builds new collections from the source's entries, so changing lookups, expressions or
        /// sequences on the copy leaves the original untouched.
        /// </summary>
        public PropertyLoaderGroupDetails(PropertyLoaderGroupDetails element)
        {
            this.GroupId = element.GroupId;
            this.GroupName = element.GroupName;
            this.GroupDescription = element.GroupDescription;
            this.Precondition = element.Precondition;
            this.AllLookUpStrings = new StringKeyedCollection(element.AllLookUpStrings);
            this.SelectedLookUpStrings = new StringKeyedCollection(element.SelectedLookUpStrings);
            this.Expressions = new List<string>(element.Expressions);
            this.Sequences = new List<string>(element.Sequences);
            this.ContainsStationGlobals = element.ContainsStationGlobals;
            this.ContainsFileGlobals = element.ContainsFileGlobals;
            this.ContainsSequenceFileAttributes = element.ContainsSequenceFileAttributes;
            this.EntireHierarchySelectedLookups = new StringKeyedCollection(element.EntireHierarchySelectedLookups);
        }
    }
}
