using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using System.IO;
using NationalInstruments.TestStand.TSUtils;
using System.Linq;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This class is an implementation of the ICache interface.
    /// It ensures that the cache is updated in an efficient manner.
    /// It should be the only one providing access to the Property Object Tree, 
    /// using the mSelectedFilter, mSelectedView.
    /// </summary>
    internal partial class CacheClass : ICache
    {
        #region Private Members

        #region Handling view

        /// <summary>
        /// This will determine the filtering of properties in the tree, like show all properties or exclude hidden properties or exlucde the properties marked as not be saved in a sequence file or show only checked properties
        /// </summary>
        private FilterOptions mSelectedFilter;

        /// <summary>
        /// The tree could be in two views, one in which the property object are in actual names and another in which they are shown in alias
        /// </summary>
        private ViewOptions mSelectedView;

        /// <summary>
        /// This property is used for storing reference to the current property object on the PropertySelector.
        /// You should never set this property to a property object which you do not get from a function by using the ICache pointer.
        /// </summary>
        private PropertyObject mRootPropertyObject;

        /// <summary>
        /// This propertyObject is used for storing reference to the current property object on the PropertySelector when in alias view.
        /// You should never set this property to a property object which you do not get from a function by using the ICache pointer.
        /// </summary>
        private PropertyObject mAliasRootPropertyObject;

        /// <summary>
        /// This propertyObject is used for storing reference to the current property object on the PropertySelector when in step union view.
        /// You should never set this property to a property object which you do not get from a function by using the ICache pointer.
        /// </summary>
        private PropertyObject mStepUnionRootPropertyObject;

        #endregion Handling view

        #region Handling sequence

        /// <summary>
        /// The sequence context of the selected sequence file in the execution thread.
        /// </summary>
        private SequenceContext mSequenceContext;

        /// <summary>
        /// The engine under which the properties are fetched
        /// </summary>
        private Engine mEngine;

        /// <summary>
        /// The path to the source sequence file
        /// </summary>
        private string mSourcePath;

        /// <summary>
        /// The path to the alias sequence file
        /// </summary>
        private string mAliasPath;

        /// <summary>
        /// Optional name of specific sequence in the source sequence file
        /// </summary>
        private string mSequence;

        /// <summary>
        /// whether a search is in progress
        /// </summary>
        private bool mIsSearchOn;

        /// <summary>
        /// whether a search by sequence is in progress
        /// </summary>
        private bool mIsSearchBySequenceOn;

        /// <summary>
        /// whether expressions are allowed
        /// </summary>
        private bool mIsExpressionsAllowed;

        /// <summary>
        /// the current search text
        /// </summary>
        private string mSearchText;

        /// <summary>
        /// the current sequence search text
        /// </summary>
        private string mSequenceSearchText;

        /// <summary>
        /// The id of the plugin in use
        /// </summary>
        private string mPluginId;

        /// <summary>
        /// step unique id to UI step id
        /// </summary>
        private string mStepUniqueId;

        /// <summary>
        /// Which sequence file the target sequence file refers to when provided in an expression
        /// </summary>
        private string mTargetSequenceFile;

        /// <summary>
        /// The sequence file selected to set properties for.
        /// If this variable is set to some other sequence file, all the checked items on
        /// the previous sequence file would be lost.
        /// </summary>
        private SequenceFile mSequenceFile;

        /// <summary>
        /// The change count of the current sequence file appropriate for the sequence file loaded
        /// </summary>
        private int mChangeCount;

        #endregion Handling sequence

        #region Source elements

        /// <summary>
        /// Collection of Grouped and Ungrouped Seleceted Source Properties
        /// </summary>
        private GroupDetailsCollection mGroupDetailsCollection;

        /// <summary>
        /// Get / Set the operation against which the property loader will work
        /// </summary>
        private PropertySelectorOperation mOperation;

        /// <summary>
        /// Property ObjectTree Cache for real names
        /// </summary>
        private Dictionary<string, PropertyObjectDetails> mRootPropertyTreeCache;

        /// <summary>
        /// Property ObjectTree Cache for alias names
        /// </summary>
        private Dictionary<string, PropertyObjectDetails> mAliasPropertyTreeCache;

        /// <summary>
        /// Property ObjectTree Cache for step union
        /// </summary>
        private Dictionary<string, PropertyObjectDetails> mStepUnionPropertyTreeCache;

        /// <summary>
        /// Dictionary to hold the mapping of the alias lookup to Root lookup. Alias lookup to Alias name mapping is maintained in mAliasLookupToAliasNameMapping dictionary.
        /// </summary>
        private Dictionary<string, string> mAliasLookupToRootLookupMapping;

        /// <summary>
        /// dictionary to store the step unique id of every step of all sequences. This is used to construct the lookup if the step unique id is changed
        /// </summary>
        private Dictionary<string, string> mStepUniqueIdMapping;

        /// <summary>
        /// dictionary to store the mapping from alias lookup to alias name. This is used to get the alias name for the lookup string from source.
        /// </summary>
        private Dictionary<string, string> mAliasLookupToAliasNameMapping;

        /// <summary>
        /// dictionary to store the mapping from step union lookup to the root lookups.
        /// </summary>
        private Dictionary<string, List<string>> mStepUnionLookUpMapping;

        /// <summary>
        /// Collection of Grouped Selected Source Properties
        /// </summary>
        private List<PropertySourceGroupInSouce> mPropertySourceGroups;

        /// <summary>
        /// Collection of Ungrouped Selected Source Properties
        /// </summary>
        private List<ImportPropertyItemInSouce> mImportPropertyItems;

        #endregion Source elements

        #region Caching

        /// <summary>
        /// whether the source path represents a sequence file which is in memory
        /// </summary>
        private bool mIsCurrentSequenceFile;

        /// <summary>
        /// whether the alias tree is invalidated
        /// </summary>
        private bool mAliasTreeInvalidated;

        /// <summary>
        /// whether the step union tree is invalidated
        /// </summary>
        private bool mStepUnionTreeInvalidated;

        /// <summary>
        /// Collection to store the alias names of the properties with duplicate entries
        /// </summary>
        private List<AliasNamesInformation> mAliasNames;

        /// <summary>
        /// Collection to store the properties which are not present in either target sequence or station globals or file globals
        /// </summary>
        private List<string> mNonExistingProperties;

        /// <summary>
        /// Collection to store the properties which have duplicate lookups
        /// </summary>
        private StringKeyedCollection mDuplicateStepEntries;

        #endregion Caching

        #region Alias Handling

        /// <summary>
        /// to store the dynamically created alias for re-use.
        /// </summary>
        private Dictionary<string, string> mAliasNamesCreated;

        /// <summary>
        /// to store the unused alias names
        /// </summary>
        private List<string> mAliasNamesToRemove;

        #endregion Alias Handling

        #region Plugin handling

        /// <summary>
        /// propertyObject where the plugin has serialized the plugin specific data
        /// </summary>
        private PropertyObject mPluginSpecificObject;

        /// <summary>
        /// whether any filtering using plugin specific data is done by plugin
        /// </summary>
        private bool mPluginFilterPresent;

        /// <summary>
        /// The override option on the target based on the plugin
        /// </summary>
        private PropertyLoaderOverrideOption mPluginOverrideOption;

        #endregion Plugin handling

        #endregion Private Members

        #region Events

        /// <summary>
        /// To notify listeners that a property has been checked or unchecked
        /// </summary>
        private PropertySelectorItemChecked mPropertyChecked;

        /// <summary>
        /// To notify listeners that a property has been checked or unchecked
        /// Notifying views
        /// </summary>
        public event PropertySelectorItemChecked PropertyChecked
        {
            // Removing the handler before adding it keeps a listener from being subscribed twice,
            // so repeated subscription by the same view still fires it only once per check change.
            add { mPropertyChecked -= value; mPropertyChecked += value; }
            remove { mPropertyChecked -= value; }
        }
        #endregion Events

        #region Properties

        /// <summary>
        /// Get / Set the operation against which the property loader will work
        /// </summary>
        public PropertySelectorOperation Operation
        {
            get { return mOperation; }
        }

        /// <summary>
        /// This property is used for storing reference to the current property object on the PropertySelector.
        /// </summary>
        internal PropertyObject RootObject
        {
            get { return mRootPropertyObject; }
        }

        /// <summary>
        /// Collection of Grouped and Ungrouped Seleceted Source Properties
        /// </summary>
        public IGroupDetailsCollection GroupDetailsCollection
        {
            get { return mGroupDetailsCollection; }
        }

        /// <summary>
        /// This will determine the filtering of properties in the tree, like show all properties or exclude hidden properties or exlucde the properties marked as not be saved in a sequence file or show only checked properties
        /// </summary>
        public FilterOptions SelectedFilter
        {
            get
            {
                return mSelectedFilter;
            }
            set
            {
                mSelectedFilter = value;
            }
        }

        /// <summary>
        /// The tree could be in two views, one in which the property object are in actual names and another in which they are shown in alias
        /// </summary>
        public ViewOptions SelectedView
        {
            get
            {
                return mSelectedView;
            }
            set
            {
                //check if the change to Union view is because of expressions and promote expressions
                if ((mSelectedView == ViewOptions.StepUnion) && (mOperation == PropertySelectorOperation.Save) && mIsExpressionsAllowed)
                {
                    // Leaving step union view in save mode with expressions allowed copies the
                    // merged expressions back to the real-name tree, so edits made in the union
                    // view are not lost. The check uses the view being left, because mSelectedView
                    // is not yet assigned the new value.
                    PropertyObject expressions = mStepUnionRootPropertyObject.GetPropertyObject("Merged Properties.Expressions", 0).Clone(string.Empty, ClonePropertyOptionFlags);

                    // promote expressions from the copy made in Step union view
                    mRootPropertyObject.SetPropertyObject("Properties.Expressions", 0, expressions);
                }
                if ((mSelectedView == ViewOptions.Unknown) || (mSelectedView == ViewOptions.ActualNames))
                {
                    if ((mOperation == PropertySelectorOperation.Save) && mIsExpressionsAllowed)
                    {
                        // When leaving the real-name view, the expressions are cloned into the
                        // union tree, so both trees show the same expressions. The union tree may
                        // not exist yet, hence the null check.
                        PropertyObject expressions = mRootPropertyObject.GetPropertyObject("Properties.Expressions", 0).Clone(string.Empty, ClonePropertyOptionFlags);
                        if (mStepUnionRootPropertyObject != null)
                        {
                            mStepUnionRootPropertyObject.SetPropertyObject("Merged Properties.Expressions", 0, expressions);
                        }
                    }
                }

                // The new view is stored before the alias or union tree is built, because those
                // builders and CurrentTreeCache read mSelectedView.
                mSelectedView = value;
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    CreateAliasViewTree();
                }
                if (mSelectedView == ViewOptions.StepUnion)
                {
                    CreateStepUnionViewTree();
                }
            }
        }

        /// <summary>
        /// This property is used to set / get the search string
        /// </summary>
        public string SearchString
        {
            get
            {
                return mSearchText;
            }
            set
            {
                SetSearchString(value);
            }
        }

        /// <summary>
        /// The property object which you may sometimes want to expose to UI for performing some operations on it.
        /// This property object depends on what the RootObject was at the time of setting it.
        /// </summary>
        public PropertyObject RootPropertyObject
        {
            get
            {
                // A view with no dedicated root, including Unknown, falls back to the real-name
                // root.
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    return mAliasRootPropertyObject;
                }

                if (mSelectedView == ViewOptions.StepUnion)
                {
                    return mStepUnionRootPropertyObject;
                }

                return mRootPropertyObject;
            }
        }

        /// <summary>
        /// The sequence file selected to set properties for.
        /// </summary>
        public SequenceFile SequenceFile
        {
            get
            {
                return mSequenceFile;
            }
            set
            {
                // Assigning the same instance, or another instance with the same path, changes
                // nothing and keeps the checked items.
                if (value != mSequenceFile)
                {
                    if ((mSequenceFile != null) && (value != null))
                    {
                        if (value.Path.Equals(mSequenceFile.Path))
                        {
                            // nothing to be done
                            return;
                        }
                    }
                    // Only a file loaded by this cache is released. The sequence file in the
                    // execution context is owned elsewhere and must stay loaded.
                    if (!mIsCurrentSequenceFile && (mSequenceFile != null))
                    {
                        mEngine.ReleaseSequenceFileEx(mSequenceFile, 0);
                    }

                    mSequenceFile = value;

                    // A null file clears the selection without rebuilding any tree. The previous
                    // file has already been released at this point.
                    if (mSequenceFile == null)
                    {
                        return;
                    }

                    // Reference equality with the context's file decides later whether the file is
                    // released when replaced and whether UpdateChangeCount tracks it.
                    if (mSequenceFile == mSequenceContext.SequenceFile)
                    {
                        mIsCurrentSequenceFile = true;
                    }
                    else
                    {
                        mIsCurrentSequenceFile = false;
                    }

                    // Recording the change count here lets RefreshCache skip a rebuild until the
                    // file is edited.
                    mChangeCount = mSequenceFile.ChangeCount;
                    mAliasTreeInvalidated = true;
                    mStepUnionTreeInvalidated = true;
                    // The tree is built from a neutral state: real names, every property, and no
                    // search text. Otherwise filtering or search would leave nodes out of the
                    // cache. The user's view, filter and search are restored afterwards.
                    ViewOptions savedSelectedView = mSelectedView;
                    mSelectedView = ViewOptions.ActualNames;
                    FilterOptions savedSelectedFilter = mSelectedFilter;
                    mSelectedFilter = FilterOptions.ShowAllProperties;
                    string searchString = mSearchText;
                    SetSearchString(string.Empty);

                    // this will also call the dependencies populated earlier.
                    CreatePropertyObjectTree(mEngine, mSequenceFile, mSequenceContext, false);
                    // Passing true here updates the stored entries against the new tree, whereas
                    // RefreshCache's quick path passes false and only reports.
                    CheckForCacheEntriesNotPresentInPropertyTree(true);
                    SetUpSequenceSearch();

                    mSelectedFilter = savedSelectedFilter;
                    mSelectedView = savedSelectedView;
                    SetSearchString(searchString);

                    // The view trees are invalidated again after the rebuild, so the alias or
                    // union tree built next reflects the new root rather than any state set while
                    // rebuilding.
                    mAliasTreeInvalidated = true;
                    mStepUnionTreeInvalidated = true;

                    if (mSelectedView == ViewOptions.AliasNames)
                    {
                        CreateAliasViewTree();
                    }
                    else if (mSelectedView == ViewOptions.StepUnion)
                    {
                        CreateStepUnionViewTree();
                    }

                    RefreshCheckState();
                }
            }
        }

        /// <summary>
        /// The sequence context of the selected sequence file in the execution thread.
        /// </summary>
        public SequenceContext SequenceContext
        {
            get
            {
                return mSequenceContext;
            }
        }

        /// <summary>
        /// The override option on the target based on the plugin
        /// </summary>
        public PropertyLoaderOverrideOption PluginOverrideOption
        {
            get
            {
                return mPluginOverrideOption;
            }
        }

        /// <summary>
        /// The path to the source sequence file
        /// </summary>
        public string SourceLocation
        {
            get
            {
                return mSourcePath;
            }
            set
            {
                // When the path changes, the stored count is synced to the file's current count,
                // so the change is not itself treated as a file edit by RefreshCache. This is also
                // true of PluginId, Sequence, AliasLocation and StepUniqueId. The Equals call
                // assumes mSourcePath is never null.
                if (!mSourcePath.Equals(value))
                {
                    mSourcePath = value;
                    if (mSequenceFile != null)
                    {
                        mChangeCount = mSequenceFile.ChangeCount;
                    }
                }
            }
        }

        /// <summary>
        /// Which sequence file the target sequence file refers to when provided in an expression
        /// </summary>
        public string TargetSequenceFileExpression
        {
            get
            {
                return mTargetSequenceFile;
            }
            set
            {
                mTargetSequenceFile = value;
            }
        }

        /// <summary>
        /// The id of the plugin in use
        /// </summary>
        public string PluginId
        {
            get
            {
                return mPluginId;
            }
            set
            {
                // The plugin-specific filter details are rebuilt only when the id actually
                // changes.
                if (!mPluginId.Equals(value))
                {
                    mPluginId = value;
                    if (mSequenceFile != null)
                    {
                        mChangeCount = mSequenceFile.ChangeCount;
                    }
                    CreatePluginSpecificFilterDetails();
                }
            }
        }

        /// <summary>
        /// Optional name of specific sequence in the source sequence file
        /// </summary>
        public string Sequence
        {
            get
            {
                return mSequence;
            }
            set
            {
                if (!mSequence.Equals(value))
                {
                    mSequence = value;
                    SetUpSequenceSearch();
                    mAliasTreeInvalidated = true;
                    mStepUnionTreeInvalidated = true;
                    if (mSequenceFile != null)
                    {
                        mChangeCount = mSequenceFile.ChangeCount;
                    }
                    // Only the alias and union trees depend on the chosen sequence, so the
                    // real-name view needs no rebuild. The filter and search are cleared while
                    // building so every node is cached, then put back in reverse order.
                    if ((mSelectedView == ViewOptions.AliasNames) || (mSelectedView == ViewOptions.StepUnion))
                    {
                        FilterOptions savedSelectedFilter = mSelectedFilter;
                        mSelectedFilter = FilterOptions.ShowAllProperties;
                        string searchString = mSearchText;
                        SetSearchString(string.Empty);
                        if (mSelectedView == ViewOptions.AliasNames)
                        {
                            CreateAliasViewTree();
                        }
                        else if (mSelectedView == ViewOptions.StepUnion)
                        {
                            CreateStepUnionViewTree();
                        }
                        SetSearchString(searchString);
                        mSelectedFilter = savedSelectedFilter;
                    }

                    RefreshCheckState();
                }
            }
        }

        /// <summary>
        /// The path to the alias sequence file
        /// </summary>
        public string AliasLocation
        {
            get
            {
                return mAliasPath;
            }
            set
            {
                if (!mAliasPath.Equals(value))
                {
                    mAliasTreeInvalidated = true;
                    mAliasPath = value;
                    if (mSequenceFile != null)
                    {
                        mChangeCount = mSequenceFile.ChangeCount;
                    }
                    if (mSelectedView == ViewOptions.AliasNames)
                    {
                        CreateAliasViewTree();
                    }
                }
            }
        }

        /// <summary>
        /// gets and sets whether to use alias
        /// </summary>
        public bool UseAlias
        {
            get
            {
                return mUseAlias;
            }
            set
            {
                // Setting this only marks the alias tree stale. It is rebuilt the next time that
                // view is built.
                mUseAlias = value;
                mAliasTreeInvalidated = true;
            }
        }

        /// <summary>
        /// unique step id from UI
        /// </summary>
        public string StepUniqueId
        {
            get
            {
                return mStepUniqueId;
            }
            set
            {
                // An id expression that is not valid falls back to "Step.Name", so the comparison
                // below uses the fallback value.
                if (!PropertyLoaderMiscUtil.IsUniqueStepIdValid(value, mEngine, PluginOverrideOption))
                {
                    value = "Step.Name";
                }
                if (!mStepUniqueId.Equals(value))
                {
                    // Checking if the set has been called by UI or internal
                    if ((mGroupDetailsCollection != null) && (mGroupDetailsCollection.GroupDetails != null))
                    {
                        // Converting the entire collection of Groups associated with the receiver object to new uniqueStepId
                        ChangeAllEntriesToNewStepId(value);
                    }
                    mStepUniqueId = value;

                    if (mSequenceFile != null)
                    {
                        mChangeCount = mSequenceFile.ChangeCount;
                    }

                    // Setting this to null forces the list of missing properties to be recomputed
                    // under the new step id.
                    mNonExistingProperties = null; // invalidate this cache.
                }
            }
        }

        /// <summary>
        /// lists the unique step ids which are duplicate in the current sequence
        /// </summary>
        public string DuplicateUniqueStepIds
        {
            get
            {
                return mDuplicateUniqueStepIds;
            }
        }


        /// <summary>
        /// changes all entries in the PS data to new step id. This is required because for every selected lookup, we store the corresponding UI id in the list.
        /// </summary>
        /// <param name="newStepId">new step unique id</param>
        private void ChangeAllEntriesToNewStepId(string newStepId)
        {
            // This works in two passes. First, every stored lookup is resolved to property-object
            // lookups while the old step id is still active. Then mStepUniqueId is switched and
            // the step map is rebuilt. Finally, each resolved lookup is converted back to a UI
            // lookup under the new id. Doing it in one pass would resolve entries with a mix of
            // old and new ids.
            int sourceGroupCount = mGroupDetailsCollection.GroupDetails.Count;

            // Seperate mapping of both properties area and and optional area,
            // as the same group/sequence/step might have checked and importable properties.
            // All the properties are changed to new step id, after then proper segregation between selected and all properties has been maintained.
            List<List<string>> selectedLookupsInAnEntry = new List<List<string>>();
            List<List<string>> allLookupsInAnEntry = new List<List<string>>();
            List<List<string>> nonExistingSelectedLookupsInAnEntry = new List<List<string>>();
            List<List<string>> nonExistingAllLookupsInAnEntry = new List<List<string>>();
            for (int i = 0; i < sourceGroupCount; i++)
            {
                PropertyLoaderGroupDetails sourceGroup = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                List<string> propertyObjectLookUpStrings = new List<string>();
                List<string> nonExistingProps = new List<string>();
                int lookUpStringCount = sourceGroup.SelectedLookUpStrings.Count;
                for (int j = 0; j < lookUpStringCount; j++)
                {
                    string lookUpString = sourceGroup.SelectedLookUpStrings[j];
                    List<string> propertyObjectLookUpsForOneGroup = GetPropertyObjectLookUpString(lookUpString);
                    //we have got the new property object lookups based on new stepid. if either of 
                    //the lookups is not present in root object we need to use the old lookup.
                    List<string> notFoundPropLookupsInRoot = new List<string>();
                    bool foundPropLookupInRoot = false;
                    foreach (string propLookup in propertyObjectLookUpsForOneGroup)
                    {
                        // Of the lookups resolved from one selected entry, only those present in
                        // the root tree are kept. If none of them exist, all of them are kept, so
                        // the selection is not silently dropped.
                        if (RootObject.Exists(propLookup, 0))
                        {
                            foundPropLookupInRoot = true;
                            propertyObjectLookUpStrings.Add(propLookup);
                        }
                        else
                        {
                            notFoundPropLookupsInRoot.Add(propLookup);
                        }
                    }
                    if (!foundPropLookupInRoot)
                    {
                        //none of the lookups were found in root, go back to using old lookup.
                        foreach (string propLookup in notFoundPropLookupsInRoot)
                        {
                            propertyObjectLookUpStrings.Add(propLookup);
                        }
                    }

                    // An entry that resolves to nothing is kept verbatim, so selections for
                    // properties absent from the sequence survive the id change unchanged.
                    if (propertyObjectLookUpsForOneGroup.Count == 0)    // this means that lookup does not exist in sequence currently.
                    {
                        nonExistingProps.Add(lookUpString);
                    }
                }
                selectedLookupsInAnEntry.Add(propertyObjectLookUpStrings);
                nonExistingSelectedLookupsInAnEntry.Add(nonExistingProps);

                propertyObjectLookUpStrings = new List<string>();
                nonExistingProps = new List<string>();
                lookUpStringCount = sourceGroup.AllLookUpStrings.Count;
                for (int j = 0; j < lookUpStringCount; j++)
                {
                    string lookUpString = sourceGroup.AllLookUpStrings[j];
                    List<string> propertyObjectLookUpsForOneGroup = GetPropertyObjectLookUpString(lookUpString);
                    // Unlike selected entries, "all" entries keep every resolved lookup without
                    // checking the root tree.
                    propertyObjectLookUpStrings.AddRange(propertyObjectLookUpsForOneGroup);

                    if (propertyObjectLookUpsForOneGroup.Count == 0)    // this means that lookup does not exist in sequence currently.
                    {
                        nonExistingProps.Add(lookUpString);
                    }
                }
                allLookupsInAnEntry.Add(propertyObjectLookUpStrings);
                nonExistingAllLookupsInAnEntry.Add(nonExistingProps);
            }

            // The new id must be in place before ChangeAllStepIdsToNewStepId and
            // GetPropertyLoaderLookUpString run, because both build their strings from it.
            mStepUniqueId = newStepId;
            ChangeAllStepIdsToNewStepId();

            for (int i = 0; i < sourceGroupCount; i++)
            {
                PropertyLoaderGroupDetails sourceGroup = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                StringKeyedCollection propertyObjectLookups = new StringKeyedCollection();

                int count = selectedLookupsInAnEntry.ElementAt(i).Count;
                for (int j = 0; j < count; j++)
                {
                    string uiLookUp = GetPropertyLoaderLookUpString(selectedLookupsInAnEntry.ElementAt(i).ElementAt(j));
                    // One UI lookup can come from several property lookups, for example two steps
                    // with the same evaluated id, so duplicates are skipped here.
                    if (!(propertyObjectLookups.Contains(uiLookUp)))
                    {
                        propertyObjectLookups.Add(uiLookUp);
                    }
                }

                foreach (string nonexistingProp in nonExistingSelectedLookupsInAnEntry[i])
                {
                    if (!(propertyObjectLookups.Contains(nonexistingProp)))
                    {
                        propertyObjectLookups.Add(nonexistingProp);
                    }
                }

                sourceGroup.SelectedLookUpStrings = propertyObjectLookups;

                propertyObjectLookups = new StringKeyedCollection();
                count = allLookupsInAnEntry.ElementAt(i).Count;
                for (int j = 0; j < count; j++)
                {
                    string uiLookUp = GetPropertyLoaderLookUpString(allLookupsInAnEntry.ElementAt(i).ElementAt(j));
                    if (!(propertyObjectLookups.Contains(uiLookUp)))
                    {
                        propertyObjectLookups.Add(uiLookUp);
                    }
                }

                foreach (string nonexistingProp in nonExistingAllLookupsInAnEntry[i])
                {
                    if (!(propertyObjectLookups.Contains(nonexistingProp)))
                    {
                        propertyObjectLookups.Add(nonexistingProp);
                    }
                }

                sourceGroup.AllLookUpStrings = propertyObjectLookups;
            }
        }

        /// <summary>
        /// Changes all step Ids in Seq element to new step id. This is needed while loading saved property loader data
        /// </summary>
        void ChangeAllStepIdsToNewStepId()
        {
            // Both lookup dictionaries and the duplicate list are cleared before any early return,
            // so a tree without Seq leaves no stale mapping behind.
            mPropertyLookupToGroupLookupDictionary.Clear();
            mGroupLookupToPropertyLookupDictionary.Clear();

            mStepUniqueIdMapping.Clear();
            mDuplicateUniqueStepIds = string.Empty;

            List<string> duplicateIds = new List<string>();

            // quick return if there is no Seq
            if (!mRootPropertyObject.Exists("Properties.Seq", 0))
            {
                return;
            }
            PropertyObject SeqProperty = mRootPropertyObject.GetPropertyObject("Properties.Seq", 0);
            int seqCount = SeqProperty.GetNumElements();
            for (int index = 0; index < seqCount; index++)
            {
                PropertyObject sequences = SeqProperty.GetPropertyObjectByOffset(index, 0);
                int subProp = sequences.GetNumSubProperties(string.Empty);
                for (int i = 0; i < subProp; i++)
                {
                    PropertyObject steps = sequences.GetNthSubProperty(string.Empty, i, 0);
                    // Only the Main, Setup and Cleanup step groups are walked. Other subproperties
                    // of a sequence are not steps.
                    if (steps.Name.Equals("Main") || steps.Name.Equals("Setup") || steps.Name.Equals("Cleanup"))
                    {
                        int count = steps.GetNumElements();
                        for (int j = 0; j < count; j++)
                        {
                            PropertyObject step = steps.GetPropertyObjectByOffset(j, 0);
                            string uiStepId = string.Empty;
                            uiStepId = GetStepIdByEvaluating(step as Step);

                            string value;
                            // The first step with a given unique id wins the mapping. Each later
                            // repeat is listed once in mDuplicateUniqueStepIds, one id per line
                            // ending in "\n".
                            if (!mStepUniqueIdMapping.TryGetValue((step as Step).UniqueStepId, out value))
                            {
                                mStepUniqueIdMapping.Add((step as Step).UniqueStepId, uiStepId);
                            }
                            else
                            {
                                if (!duplicateIds.Contains((step as Step).UniqueStepId))
                                {
                                    mDuplicateUniqueStepIds = mDuplicateUniqueStepIds + (step as Step).UniqueStepId + "\n";
                                    duplicateIds.Add((step as Step).UniqueStepId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This propertyObject is used for storing plugin specific data.
        /// You should never set this property to a property object which you do not get from a function by using the ICache pointer.
        /// </summary>
        public PropertyObject PluginSpecificObject
        {
            get
            {
                return mPluginSpecificObject;
            }
            set
            {
                mPluginSpecificObject = value;
            }
        }

        /// <summary>
        /// source property object
        /// </summary>
        public PropertyObject PropertyLoaderSourceObject
        {
            get;
            set;
        }

        /// <summary>
        /// to store the dynamically created alias for re-use.
        /// </summary>
        public Dictionary<string, string> AliasObjects
        {
            get
            {
                return mAliasNamesCreated;
            }
        }

        /// <summary>
        /// Whether the sequence file is current sequence file
        /// </summary>
        public bool IsCurrentSequenceFile
        {
            get
            {
                return mIsCurrentSequenceFile;
            }
        }

        /// <summary>
        /// The property object tree cache to be used by the UI. This points to the root, alias or step union cache depending upon the selected view.
        /// </summary>
        private Dictionary<string, PropertyObjectDetails> CurrentTreeCache
        {
            get
            {
                if ((mSelectedView == ViewOptions.ActualNames) || (mSelectedView == ViewOptions.Unknown) || (mSelectedView == ViewOptions.DisplayNames))
                {
                    return mRootPropertyTreeCache;
                }
                if (mSelectedView == ViewOptions.AliasNames)
                {
                    return mAliasPropertyTreeCache;
                }
                if (mSelectedView == ViewOptions.StepUnion)
                {
                    return mStepUnionPropertyTreeCache;
                }
                return null;
            }
        }

        /// <summary>
        /// Refreshes the cache if the sequence file has changed or force is set to true.
        /// </summary>
        /// <param name="force">it determines whether to consider only change count on the sequence file for checking cache expiry, .</param>
        /// <param name="refreshOnCheck">whether to consider property checked and unchecked as reason for cache expiry</param>
        /// <param name="errorMessage">any error message generated while refreshing cache</param>
        /// <param name="errorNeedsRefresh">whether refresh call is to be made again</param>
        /// <returns>to indicate whether cache was refreshed or not</returns>
        public bool RefreshCache(bool force, bool refreshOnCheck, out string errorMessage, out bool errorNeedsRefresh)
        {
            // The quick path runs when the file is unchanged and no rebuild is forced, or whenever
            // refreshOnCheck is set, even if the file has changed. In that case it only reports
            // errors and returns false. A null file is never treated as unchanged, so it always
            // rebuilds unless refreshOnCheck is set.
            if ((((!force) && ((mSequenceFile != null) && (mSequenceFile.ChangeCount == mChangeCount)))) || refreshOnCheck)
            {
                bool redisplayError = false;
                string duplicateStepEntry = string.Empty;
                errorMessage = CheckForCacheEntriesNotPresentInPropertyTree(false);

                // check for low level step group members.
                string message = GetErrorMessageForMissingAliasProperties();
                if (!string.IsNullOrEmpty(message))
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = errorMessage + Environment.NewLine;
                    }
                    errorMessage = errorMessage + message;
                }

                // A duplicate-step message or any other error sets errorNeedsRefresh. The
                // duplicate text is appended after a newline even when it is empty.
                if ((CheckForDuplicateStepEntries(out duplicateStepEntry)) || !string.IsNullOrEmpty(errorMessage))
                {
                    redisplayError = true;
                    errorMessage = errorMessage + Environment.NewLine + duplicateStepEntry;
                }

                errorNeedsRefresh = redisplayError;
                return false;
            }

            // Public setters are used here on purpose, so that switching to real names and back
            // runs the expression copying and view-tree building in SelectedView.
            FilterOptions savedSelectedFilter = SelectedFilter;
            SelectedFilter = FilterOptions.ShowAllProperties;
            ViewOptions savedSelectedView = SelectedView;
            SelectedView = ViewOptions.ActualNames;
            string searchString = mSearchText;
            SetSearchString(string.Empty);

            // A count of -1 marks that no file is loaded, so no real change count is mistaken for
            // it.
            mChangeCount = (mSequenceFile != null) ? mSequenceFile.ChangeCount : -1;
            mAliasTreeInvalidated = true;
            mStepUnionTreeInvalidated = true;

            CreatePropertyObjectTree(mEngine, mSequenceFile, mSequenceContext, false);

            errorMessage = CheckForCacheEntriesNotPresentInPropertyTree(true);

            string missingAliasMessage = GetErrorMessageForMissingAliasProperties();
            if (!string.IsNullOrEmpty(missingAliasMessage))
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = errorMessage + Environment.NewLine;
                }
                errorMessage = errorMessage + missingAliasMessage;
            }

            string duplicateMessage;
            if (CheckForDuplicateStepEntries(out duplicateMessage))
            {
                errorMessage = errorMessage + duplicateMessage;
            }

            SetUpSequenceSearch();

            SelectedFilter = savedSelectedFilter;
            SelectedView = savedSelectedView;

            SetSearchString(searchString);
            // This runs after the filter is restored, because it only acts in the
            // selected-properties filter.
            UpdateCheckStateForSelectedPropertiesFilter();
            RefreshCheckState();
            errorNeedsRefresh = false;
            if (!string.IsNullOrEmpty(errorMessage))
            {
                errorNeedsRefresh = true;
            }

            return true;
        }

        private void UpdateCheckStateForSelectedPropertiesFilter()
        {
            if (SelectedFilter == FilterOptions.ShowSelectedProperties)
            {
                foreach (PropertyObjectDetails item in CurrentTreeCache.Values)
                {
                    // In the selected-properties filter, only checked nodes are shown, so a
                    // partial state is shown as fully checked.
                    if (item.CheckedStateExcludingHidden == PropertySelectorCheckedState.PartialChecked)
                    {
                        item.CheckedStateExcludingHidden = PropertySelectorCheckedState.Checked;
                    }
                    if (item.CompleteCheckedState == PropertySelectorCheckedState.PartialChecked)
                    {
                        item.CompleteCheckedState = PropertySelectorCheckedState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// to update change counts on the sequence file on other sequence files.
        /// </summary>
        public void UpdateChangeCount()
        {
            // Only the context's own file is tracked here. A file loaded by this cache keeps its
            // recorded count, so its edits still trigger a rebuild.
            if (mIsCurrentSequenceFile && (mSequenceFile != null))
            {
                mChangeCount = mSequenceFile.ChangeCount;
            }
        }

        /// <summary>
        /// to remove unused alias
        /// </summary>
        public void RemoveUnusedAlias()
        {
            // The list is recreated on every call. It holds the alias lookups whose property no
            // longer exists in the context's sequence file, and nothing is deleted here.
            mAliasNamesToRemove = new List<string>();
            int count = mAliasNamesCreated.Count;
            for (int i = 0; i < count; i++)
            {
                string aliasLookup = mAliasNamesCreated.ElementAt(i).Key;
                PropertySelectorCategory category = PropertySelectorCategory.Unknown;
                string sequenceName = string.Empty;
                string stepId = string.Empty;
                string lookup = string.Empty;

                PropertyLoaderMiscUtil.GetDetailsForAliasLookup(aliasLookup, out category, out sequenceName, out stepId, out lookup);

                if (!PropertyObjectExistsForAliasLookup(category, sequenceName, stepId, lookup))
                {
                    mAliasNamesToRemove.Add(aliasLookup);
                }
            }
        }

        private bool PropertyObjectExistsForAliasLookup(PropertySelectorCategory category, string sequenceName, string stepId, string lookup)
        {
            bool exists = false;
            if (category == PropertySelectorCategory.StationGlobals)
            {
                if (mSequenceContext.StationGlobals.Exists(lookup, 0))
                {
                    exists = true;
                }
            }
            else if (category == PropertySelectorCategory.FileGlobals)
            {
                if (mSequenceContext.FileGlobals.Exists(lookup, 0))
                {
                    exists = true;
                }
            }
            else if (category == PropertySelectorCategory.SequenceFileAttributes)
            {
                if (mSequenceContext.SequenceFile.AsPropertyObject().Attributes.Exists(lookup, 0))
                {
                    exists = true;
                }
            }
            else
            {
                // An empty sequence name searches every sequence in the file. An unknown name
                // searches none, so the property is reported as not existing.
                List<Sequence> sequences = new List<Sequence>();

                if (string.IsNullOrEmpty(sequenceName))
                {
                    int count = mSequenceContext.SequenceFile.NumSequences;
                    for (int sequenceIndex = 0; sequenceIndex < count; sequenceIndex++)
                    {
                        sequences.Add(mSequenceContext.SequenceFile.GetSequence(sequenceIndex));
                    }
                }
                else
                {
                    if (mSequenceContext.SequenceFile.SequenceNameExists(sequenceName))
                    {
                        sequences.Add(mSequenceContext.SequenceFile.GetSequenceByName(sequenceName));
                    }
                }
                int sequenceCount = sequences.Count;
                for (int index = 0; index < sequenceCount && !exists; index++)
                {
                    Sequence sequence = sequences[index];
                    if (category == PropertySelectorCategory.SequenceAttributes)
                    {
                        if (sequence.AsPropertyObject().Attributes.Exists(lookup, 0))
                        {
                            exists = true;
                        }
                    }
                    else if (category == PropertySelectorCategory.Locals)
                    {
                        if (sequence.Locals.Exists(lookup, 0))
                        {
                            exists = true;
                        }
                    }
                    else if (category == PropertySelectorCategory.Parameters)
                    {
                        if (sequence.Parameters.Exists(lookup, 0))
                        {
                            exists = true;
                        }
                    }
                    else if (category == PropertySelectorCategory.Step)
                    {
                        List<Step> steps = new List<Step>();
                        StepGroups[] grouping = new StepGroups[] { StepGroups.StepGroup_Setup, StepGroups.StepGroup_Main, StepGroups.StepGroup_Cleanup };
                        foreach (StepGroups group in grouping)
                        {
                            int stepCount = sequence.GetNumSteps(group);
                            for (int i = 0; i < stepCount; i++)
                            {
                                Step step = sequence.GetStep(i, group);
                                // An empty step id matches every step in the Setup, Main and
                                // Cleanup groups. Otherwise the evaluated UI id is compared
                                // without regard to case.
                                if (string.IsNullOrEmpty(stepId))
                                {
                                    steps.Add(step);
                                }
                                else if (MiscUtil.StringEqualsIgnoreCase(GetStepIdByEvaluating(step), stepId))
                                {
                                    steps.Add(step);
                                }
                            }
                        }
                        int matchingStepCount = steps.Count;
                        for (int stepIndex = 0; stepIndex < matchingStepCount && !exists; stepIndex++)
                        {
                            if (steps[stepIndex].AsPropertyObject().Exists(lookup, 0))
                            {
                                exists = true;
                            }
                        }
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// after a fresh cache for any view is formed the parent and children references have to be updated to the new objects on cache.
        /// </summary>
        /// <param name="cache">cache for the current view</param>
        private void UpdateParentAndChildReferences(Dictionary<string, PropertyObjectDetails> cache)
        {
            // Parent and child references still point at nodes from the old cache. They are
            // swapped for the nodes with the same lookup in this cache. A lookup missing from the
            // cache becomes a null parent or a null entry in the children list.
            foreach (KeyValuePair<string, PropertyObjectDetails> keyValuePair in cache)
            {
                if (keyValuePair.Value.Parent != null)
                {
                    string parentLookup = keyValuePair.Value.Parent.Lookup;
                    PropertyObjectDetails newParentPropertyObjectDetails;
                    cache.TryGetValue(parentLookup, out newParentPropertyObjectDetails);
                    keyValuePair.Value.Parent = newParentPropertyObjectDetails;
                }

                List<PropertyObjectDetails> childrenList = new List<PropertyObjectDetails>();
                foreach (PropertyObjectDetails child in keyValuePair.Value.Children)
                {
                    PropertyObjectDetails newChildPropertyObjectDetails = null;
                    string childLookup = child.Lookup;
                    cache.TryGetValue(childLookup, out newChildPropertyObjectDetails);
                    childrenList.Add(newChildPropertyObjectDetails);
                }
                keyValuePair.Value.Children = childrenList;
            }
        }

        private const string AliasNames = "Alias Names";

        private const string MergedProperties = "Merged Properties";

        private const string Properties = "Properties";

        private const string FileGlobalDefaults = "FileGlobalDefaults";

        internal const string FileGlobals = "FileGlobals";

        private const string StationGlobalDefaults = "StationGlobalDefaults";

        internal const string StationGlobals = "StationGlobals";

        internal const string Attributes = "Attributes";

        internal const string Seq = "Seq";

        private const string Steps = "Steps";

        internal const string Sequences = "Sequences";

        private const string Locals = "Locals";

        private const string Parameters = "Parameters";

        /// <summary>
        /// Stores all the mapped plugin information
        /// </summary>
        private static List<PluginModuleInformation> mPluginModuleInformations;

        #endregion Properties
    }
}
