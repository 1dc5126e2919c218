using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This class stores user defined details like the selected items in Filter Options/View Options combo boxes,
    /// Search text etc for each property object (Step/Sequence/Sequence File etc).
    /// </summary>
    internal partial class CacheClass : ICache
    {
        #region Private Members

        /// <summary>
        /// This value is always passed to the plugin context as true.
        /// </summary>
        private bool mUseAlias = true;
        private string mDuplicateUniqueStepIds = "";

        // Cache for Root child tree
        private Dictionary<string, string> mPropertyLookupToGroupLookupDictionary = new Dictionary<string, string>();

        private Dictionary<string, Tuple<Sequence, int>> mSequenceDictionary = new Dictionary<string, Tuple<Sequence, int>>();
        private Dictionary<Tuple<string, string>, List<Step>> mUniqueIdToStepDictionary = new Dictionary<Tuple<string, string>, List<Step>>();
        private Dictionary<string, List<String>> mGroupLookupToPropertyLookupDictionary = new Dictionary<string, List<String>>();

        #endregion

        /// <summary>
        /// A copy constructor to create a new Cache pasted on the Cache that is passed in
        /// </summary>
        /// <param name="cache">The cache to copy</param>
        public CacheClass(CacheClass cache)
        {
            mOperation = cache.mOperation;
            mIsExpressionsAllowed = cache.mIsExpressionsAllowed;
            mEngine = cache.mEngine;
            mSequenceFile = cache.mSequenceFile;
            mChangeCount = cache.mChangeCount;
            mSequenceContext = cache.mSequenceContext;
            mSourcePath = cache.mSourcePath;
            mAliasPath = cache.mAliasPath;
            mPluginId = cache.mPluginId;
            mSequence = cache.mSequence;
            mStepUniqueId = cache.mStepUniqueId;
            mIsCurrentSequenceFile = cache.mIsCurrentSequenceFile;
            mSelectedFilter = cache.mSelectedFilter;
            mSelectedView = cache.mSelectedView;
            mIsSearchOn = cache.mIsSearchOn;
            mSearchText = cache.mSearchText;

            // The root PropertyObjects are shared with the source cache and are not copied.
            // Changes to them affect both caches.
            mRootPropertyObject = cache.mRootPropertyObject;
            mAliasRootPropertyObject = cache.mAliasRootPropertyObject;
            mStepUnionRootPropertyObject = cache.mStepUnionRootPropertyObject;

            mGroupDetailsCollection = new GroupDetailsCollection(mSequenceContext, this);
            int count = cache.mGroupDetailsCollection.GroupDetails.Count;
            for (int i = 0; i < count; i++)
            {
                PropertyLoaderGroupDetails item = new PropertyLoaderGroupDetails(cache.mGroupDetailsCollection.GroupDetails.ElementAt(i));
                mGroupDetailsCollection.GroupDetails.Add(item);
            }
            
            // Each tree node is copied, then parent and child links are rebuilt so they point to
            // the new nodes instead of the source cache's nodes.
            mRootPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();
            foreach (KeyValuePair<string, PropertyObjectDetails> keyValuePair in cache.mRootPropertyTreeCache)
            {    
                mRootPropertyTreeCache.Add(keyValuePair.Key, new PropertyObjectDetails(keyValuePair.Value));
            }
            UpdateParentAndChildReferences(mRootPropertyTreeCache);

            mAliasPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();
            foreach (KeyValuePair<string, PropertyObjectDetails> keyValuePair in cache.mAliasPropertyTreeCache)
            {
                mAliasPropertyTreeCache.Add(keyValuePair.Key, new PropertyObjectDetails(keyValuePair.Value));
            }
            UpdateParentAndChildReferences(mAliasPropertyTreeCache);

            mStepUnionPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();
            foreach (KeyValuePair<string, PropertyObjectDetails> keyValuePair in cache.mStepUnionPropertyTreeCache)
            {
                mStepUnionPropertyTreeCache.Add(keyValuePair.Key, new PropertyObjectDetails(keyValuePair.Value));
            }
            UpdateParentAndChildReferences(mStepUnionPropertyTreeCache);

            if (cache.mAliasLookupToRootLookupMapping != null)
            {
                mAliasLookupToRootLookupMapping = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> keyValuePair in cache.mAliasLookupToRootLookupMapping)
                {
                    mAliasLookupToRootLookupMapping.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            if (cache.mAliasNames != null)
            {
                mAliasNames = new List<AliasNamesInformation>();
                foreach (AliasNamesInformation aliasNamesInformation in cache.mAliasNames)
                {
                    AliasNamesInformation info = new AliasNamesInformation();
                    info.Alias= aliasNamesInformation.Alias;
                    info.Category = aliasNamesInformation.Category;
                    info.LookUp = aliasNamesInformation.LookUp;
                    info.Sequence = aliasNamesInformation.Sequence;
                    info.StepId =  aliasNamesInformation.StepId;
                    mAliasNames.Add(info);
                }
            }

            if (cache.mStepUnionLookUpMapping != null)
            {
                mStepUnionLookUpMapping = new Dictionary<string, List<String>>();
                foreach (KeyValuePair<string, List<String>> keyValuePair in cache.mStepUnionLookUpMapping)
                {
                    // Each list is copied so that editing this cache's mapping does not change the
                    // source.
                    var valueCopy = new List<String>(keyValuePair.Value);
                    mStepUnionLookUpMapping.Add(keyValuePair.Key, valueCopy);
                }
            }

            // The empty group id is marked checked in the new export check-state map.
            mGroupDetailsCollection.ExportGroupsCheckState.Add("", true);
            mAliasNamesCreated = new Dictionary<String, String>();
            CreatePluginSpecificFilterDetails();
        }

        /// <summary>
        /// A non copying constructor, which sets all the member variables with respect to operation specific, such as operation is import cache member
        /// with Sequencefile,SourcePath, Sequence and so on and vice versa for export.
        /// </summary>
        public CacheClass(PropertySelectorOperation operation, bool isExpressionsAllowed, Engine engine, SequenceFile sequenceFile,
                        SequenceContext context, string sequence, string sourcePath, string aliasPath, string pluginId, string stepUniqueId,
                        List<PropertyLoaderGroupDetails> groupDetails, out string errorMessage)
        {   
            // Get the Operation.
            mOperation = operation;
            mIsExpressionsAllowed = isExpressionsAllowed;
            // Get the Engine.
            mEngine = engine;
            // Get Sequence File.
            mSequenceFile = sequenceFile;
            // mChangeCount is read only when a sequence file is given. Without one, it keeps its
            // default value.
            if(mSequenceFile!=null)
            mChangeCount = mSequenceFile.ChangeCount;
            // Get Sequence Context.
            mSequenceContext = context;
            // Get File path.
            mSourcePath = sourcePath;
            // Get File path for Alias file.
            mAliasPath = aliasPath;            
            // Get Plugin id.
            mPluginId = pluginId;
            // Initialize Sequence.
            mStepUniqueId = string.Empty;
            mSequence = string.Empty;
            // Get Step Unique Id.
            StepUniqueId = stepUniqueId;
            // This is a reference comparison with the file of the context. mSequenceContext must
            // not be null here.
            if (mSequenceFile == mSequenceContext.SequenceFile)
            {
                mIsCurrentSequenceFile = true;
            }
            else
            {
                mIsCurrentSequenceFile = false;
            }
            // Default selected filter.
            mSelectedFilter = FilterOptions.ShowAllProperties;
            // Default selected view.
            mSelectedView = ViewOptions.DisplayNames;
            // Default boolean indicator.
            mAliasTreeInvalidated = false;
            // set the reference for Alias cache to null indicating the Alias is not populated.
            mAliasRootPropertyObject = null;
            // Default boolean indicator.
            mStepUnionTreeInvalidated = false;
            // set the reference for Step Union cache to null indicating the Step Union is not populated.
            mStepUnionRootPropertyObject = null;
            // Default Search Indicator.
            mIsSearchOn = false;
            // Build the tree.
            mRootPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();   
            // The root tree is built before the groups are expanded and checked, because the code
            // below reads mRootPropertyObject.
            CreatePropertyObjectTree(engine, sequenceFile, context, false);        
            // Build the alias tree.
            mAliasPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();
            // Build the Step Union tree.
            mStepUnionPropertyTreeCache = new Dictionary<string, PropertyObjectDetails>();

            if (groupDetails != null)
            {
                foreach (PropertyLoaderGroupDetails propertyLoaderGroupDetails in groupDetails)
                {
                    PropertyLoaderMiscUtil.ExpandContainerAndArray(this, propertyLoaderGroupDetails);
                }
            }
            // When there is no previous selection and the operation is not export, a single "All"
            // group is created. Export gets its default group further below.
            if ((groupDetails == null || groupDetails.Count == 0) &&  mOperation != PropertySelectorOperation.Export)
            {
                // Last used selection do not contain any property or we are just invoking property selector. 
                // Create new group details and set up All group and check state.
                mGroupDetailsCollection = new GroupDetailsCollection(mSequenceContext, this);
                mGroupDetailsCollection.GroupDetails.Add(new PropertyLoaderGroupDetails("<AllPropertyLoaderGroup>", "", MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "ALL_GROUP_DESCRIPTION"), "True"));
            }
            else if (groupDetails != null)
            {
                // This is the data got through code. Simple assign the value.
                int indexOfExpressions = -1;
                mGroupDetailsCollection = new GroupDetailsCollection(mSequenceContext, this);
                mGroupDetailsCollection.GroupDetails = groupDetails;
                // Every supplied group is marked checked for import, and the position of the
                // "Expressions" group is noted so it can be removed after the loop.
                for (int i = 0; i < mGroupDetailsCollection.GroupDetails.Count; i++)
                {
                    if (mGroupDetailsCollection.GroupDetails.ElementAt(i).GroupId.Equals("Expressions"))
                    {
                        indexOfExpressions = i;
                    }
                    PropertyLoaderGroupDetails item = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                    mGroupDetailsCollection.UpdateImportGroupSelection(item, PropertySelectorCheckedState.Checked, true);
                }
                if (mIsExpressionsAllowed)
                {
                    //Created property objects and update the root.
                    PropertyObject po = mRootPropertyObject.GetPropertyObject("Properties.Expressions", PropertyOptions.PropOption_NoOptions);
                    List<string>  expressions = mGroupDetailsCollection.GetAllExpressions();
                    int expressionsSize = expressions.Count;
                    po.SetNumElements(expressionsSize, PropertyOptions.PropOption_NoOptions);
                    for (int i = 0; i < expressionsSize; i++)
                    {
                        po.SetValStringByOffset(i, PropertyOptions.PropOption_NoOptions, expressions[i]);
                    }
                    if (indexOfExpressions != -1)
                    {
                        // An Expressions group with no lookups is removed. This happens after the
                        // loop, so the indices used inside it stay valid.
                        if (mGroupDetailsCollection.GroupDetails[indexOfExpressions].AllLookUpStrings.Count == 0)
                        {
                            //Remove expression info if not used or empty.
                            mGroupDetailsCollection.GroupDetails.RemoveAt(indexOfExpressions);                           
                        }
                    }
                }
            }

            // Export always ends with at least one group. If none was given, a "Group 1" with a
            // new Guid id is created and checked.
            if (mOperation == PropertySelectorOperation.Export && (mGroupDetailsCollection == null || mGroupDetailsCollection.GroupDetails == null ||
                mGroupDetailsCollection.GroupDetails.Count == 0))
            {
                //Create a group explicitly if there are no groups.
                var groupId = Guid.NewGuid().ToString();
                var groupName = "Group 1";
                mGroupDetailsCollection = new GroupDetailsCollection(mSequenceContext, this);
                mGroupDetailsCollection.GroupDetails.Add(new PropertyLoaderGroupDetails(groupId, groupName, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "GROUP_DESCRIPTION_NEW_GROUP") + " " + groupName, "True"));
                mGroupDetailsCollection.ExportGroupsCheckState.Add(groupId, true);
            }
            else if(mOperation == PropertySelectorOperation.Export)
            {
                // Each given export group starts out checked.
                for (int i = 0; i < mGroupDetailsCollection.GroupDetails.Count; i++)
                {
                    PropertyLoaderGroupDetails item = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                    mGroupDetailsCollection.ExportGroupsCheckState.Add(item.GroupId, true);
                }
            }
            // Check if properties exist in the sequence file.
            mNonExistingProperties = new List<string>();
            errorMessage = string.Empty;

            for (int j = 0; j < mGroupDetailsCollection.GroupDetails.Count; j++)
            {
                var item = mGroupDetailsCollection.GroupDetails.ElementAt(j);
                var count = item.SelectedLookUpStrings.Count;
                for (int i = 0; i < count; i++)
                {
                    // Get the lookup string.
                    string lookUpString = item.SelectedLookUpStrings[i];
                    // Get the PropertyObject Strings for the particular LookUpString.
                    List<string> lookUpStrings = GetPropertyObjectLookUpString(lookUpString);

                    foreach (var pName in lookUpStrings)
                    {
                        // Check whether the PropertyObject exists.
                        if (!mRootPropertyObject.Exists(pName, PropertyOptions.PropOption_NoOptions) && !IsExpression(pName))
                        {
                            // adding non existing properties to the list and updating the error message.
                            mNonExistingProperties.Add(lookUpString);
                            errorMessage += lookUpString + System.Environment.NewLine;
                            // One missing underlying property is enough to report the selected
                            // lookup, and the break keeps it from being listed more than once.
                            break;
                        }

                    }

                    // A lookup that expands to no property strings is also reported as missing,
                    // because the loop above never runs for it.
                    if (lookUpStrings.Count == 0)
                    {
                        // This specifies that the property is removed/renamed.
                        mNonExistingProperties.Add(lookUpString);
                        errorMessage += lookUpString + System.Environment.NewLine;
                    }
                }
            }
            
            // Prepend the header to the error message.
            if (!errorMessage.Equals(string.Empty))
            {
                string headerText = MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "MISSING_PROPERTIES");
                // The header is formatted with StepUniqueId, so it must already be set before the
                // missing-property check runs.
                headerText = string.Format(headerText, StepUniqueId);
                errorMessage = headerText + System.Environment.NewLine + errorMessage;
            }


            string missingAliasNamesErrorMessage = GetErrorMessageForMissingAliasProperties();
            if (!string.IsNullOrEmpty(missingAliasNamesErrorMessage))
            {
                // A blank line separates the alias errors from the missing-property errors only
                // when both are present.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage += (System.Environment.NewLine);
                }
                errorMessage += missingAliasNamesErrorMessage;
            }

            string uniqueIdLookUpErrorMessage;
            bool flag = CheckForDuplicateStepEntries(out uniqueIdLookUpErrorMessage);
            if (flag)
            {
                // Duplicate-step errors are always added after a newline, so if they are the only
                // error, the message starts with an empty line.
                errorMessage += Environment.NewLine + uniqueIdLookUpErrorMessage;
            }

            // load last used options.
            if (mIsExpressionsAllowed)
            {
                SelectedFilter = PropertyLoaderSharedData.PropertySelectorFilter;
                SelectedView = PropertyLoaderSharedData.PropertySelectorView;
                SetSearchString(PropertyLoaderSharedData.PropertySelectorSearch);
            }
            else if(operation!=PropertySelectorOperation.Export)
            {
                SelectedFilter = PropertyLoaderSharedData.ToolImportPropertySelectorFilter;
                SelectedView = PropertyLoaderSharedData.ToolImportPropertySelectorView;
                SetSearchString(PropertyLoaderSharedData.ToolImportPropertySelectorSearch);
            }
            else
            {
                SelectedFilter = PropertyLoaderSharedData.ToolExportPropertySelectorFilter;
                SelectedView = PropertyLoaderSharedData.ToolExportPropertySelectorView;
                SetSearchString(PropertyLoaderSharedData.ToolExportPropertySelectorSearch);
            }

            // This runs after the filter is restored, so the check states follow the filter that
            // was last used.
            UpdateCheckStateForSelectedPropertiesFilter();

            // Get Sequence.
            Sequence = sequence;

            mAliasNamesCreated = new Dictionary<String, String>();

            // The plugin filter is applied last, once the root tree, the groups and the search
            // state all exist.
            CreatePluginSpecificFilterDetails();
        }

        /// <summary>
        /// Reads the override option of the plugin and applies the plugin specific filter if the plugin limits the supported properties.
        /// </summary>
        private void CreatePluginSpecificFilterDetails()
        {
            object tempPropertyLoaderContext = null;
            string tempSourcePath = mSourcePath;
            string tempAliasFile = mAliasPath;

            if (IsFileTypePlugin())
            {
                // Get full paths for path plugins
                bool foundFile;
                // Path plugins get full paths found relative to the context's sequence file,
                // without prompting and without changing the search directories. If a file is not
                // found, the output path is what FindFile gives back.
                mEngine.FindFile(mSourcePath, out tempSourcePath, out foundFile, FindFilePromptOptions.FindFile_PromptDisable, FindFileSearchListOptions.FindFile_AddDirToSrchList_No, false, mSequenceContext.SequenceFile);
                mEngine.FindFile(mAliasPath, out tempAliasFile, out foundFile, FindFilePromptOptions.FindFile_PromptDisable, FindFileSearchListOptions.FindFile_AddDirToSrchList_No, false, mSequenceContext.SequenceFile);
            }

            tempPropertyLoaderContext = PropertyLoaderReflection.InvokeFunction(null,
                "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", 
                "CreatePropertyLoaderContext", 
                new object[] { mSequenceContext, tempSourcePath, tempAliasFile, mOperation, null, mSequenceFile, !mIsExpressionsAllowed, mUseAlias });

            // Get plugin modules for override option
            object pluginModules = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", new object[] { mSequenceContext });
            

            // Get plugin for given plugin ID
            var requestedPlugin = PropertyLoaderReflection.InvokeFunction(pluginModules, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", new object[] { mPluginId });

            if (requestedPlugin != null)
            {
                // Check if plugin has overrideoption
                mPluginOverrideOption = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPropertyLoaderOverrideOption", new object[] {tempPropertyLoaderContext, requestedPlugin }) as PropertyLoaderOverrideOption;

                // The plugin filter is enabled only when the plugin restricts lookups or types. A
                // plugin that is not found leaves mPluginFilterPresent unchanged.
                if ((mPluginOverrideOption.SupportedPropertiesLookup.Length != 0) || (mPluginOverrideOption.SupportedPropertiesType.Length != 0))
                {
                    mPluginFilterPresent = true;
                    SetPluginSpecificFilter();
                }
                else mPluginFilterPresent = false;
            }
        }

        /// <summary>
        /// Utility function to update cache for search to limit it to the lookup strings that the plugin supports
        /// </summary>
        private void SetPluginSpecificFilter()
        {
            // Update cache for search for properties
            UpdateCacheForSearch(mRootPropertyObject, false, true, false, false);

            // Update cache for search for types
            UpdateCacheForSearch(mRootPropertyObject, false, false, true, false);
        }

        /// <summary>
        /// This method sets up the Sequence to this scope.
        /// </summary>
        private void SetUpSequenceSearch()
        {
            string seqIndex;
            bool flag = false;

            if (mSequenceFile == null)
            {
                // Without a sequence file there is nothing to scope, so the current
                // search-by-sequence state is left unchanged.
                return;
            }
            else if (NI_PropertyLoaderAdvanceOptionsControl.IsAllSequences(mSequence))
            {
                seqIndex = string.Empty;
                flag = false;
            }
            else if (MiscUtil.StringEqualsIgnoreCase(mSequence, "\"<CurrentSequence>\"")
                || MiscUtil.StringEqualsIgnoreCase(mSequence, "\"<Current Sequence>\"")
                || MiscUtil.StringEqualsIgnoreCase(mSequence, "<CurrentSequence>")
                || MiscUtil.StringEqualsIgnoreCase(mSequence, "<Current Sequence>"))
            {
                // This scopes the search to the sequence of the running context, not to one chosen
                // by name.
                seqIndex = mSequenceContext.Sequence.SequenceIndex.ToString();
                flag = true;
            }
            else
            {
                string seqName= mSequence;
                if (mSequenceFile.SequenceNameExists(seqName))
                {
                    seqIndex = (mSequenceFile.GetSequenceByName(seqName).SequenceIndex).ToString();
                    flag = true;
                }
                else
                {
                    // An unknown sequence name clears the scope and turns sequence search off,
                    // instead of raising an error.
                    seqIndex = string.Empty;
                    flag = false;
                }

            }
            mIsSearchBySequenceOn = flag;

            // An empty seqIndex means no sequence scope. Otherwise it becomes a root path such as
            // "Properties.Seq[3]".
            if (!seqIndex.Equals(string.Empty))
            {
                seqIndex = "Properties.Seq[" + seqIndex + "]";
            }

            SetSequenceSearch(seqIndex);
        }

        /// <summary>
        /// This method gives the LookUp strings given the PropertyItem information
        /// </summary>
        /// <param name="importPropertyItem">The property item to build the lookup strings for.</param>
        /// <param name="sequences">Receives the names of the sequences the lookup strings belong to.</param>
        /// <returns>The lookup strings for the property item.</returns>
        private StringKeyedCollection GetLookUpsFromImportPropertyItem(ImportPropertyItemInSouce importPropertyItem, out List<string> sequences)
        {
            StringKeyedCollection lookUps = new StringKeyedCollection();
            sequences = new List<string>();
            // Global and file-attribute categories are not tied to a sequence, so the sequences
            // list stays empty for them.
            if (importPropertyItem.Category == PropertySelectorCategory.FileGlobals)
            {
                string offsetLookup = string.Empty;
                offsetLookup = (FileGlobals + "." + importPropertyItem.PropertyLookupOrAlias);
                string finalLookUp = ResolveAliasReferences(offsetLookup);
                if (!lookUps.Contains(finalLookUp))
                {
                    lookUps.Add(finalLookUp);
                }
            }
            else if (importPropertyItem.Category == PropertySelectorCategory.Station)
            {
                string offsetLookup = string.Empty;
                offsetLookup = (StationGlobals + "." + importPropertyItem.PropertyLookupOrAlias);
                string finalLookUp = ResolveAliasReferences(offsetLookup);
                if (!lookUps.Contains(finalLookUp))
                {
                    lookUps.Add(finalLookUp);
                }
            }
            else if (importPropertyItem.Category == PropertySelectorCategory.SequenceFileAttributes)
            {
                string offsetLookup = string.Empty;
                offsetLookup = (Attributes + "." + importPropertyItem.PropertyLookupOrAlias);
                string finalLookUp = ResolveAliasReferences(offsetLookup);
                if (!lookUps.Contains(finalLookUp))
                {
                    lookUps.Add(finalLookUp);
                }
            }
            else if (!importPropertyItem.SequenceName.Equals(string.Empty))
            {
                string offsetLookup = string.Empty;
                // Sequence-scoped items are built as Sequence["Name"].<category>.<lookup>. For
                // example, SequenceName "MainSequence", a Step with StepId "ID1" and "Limits.High"
                // give Sequence["MainSequence"].Step["ID1"].Limits.High.
                offsetLookup = "Sequence[\"" + importPropertyItem.SequenceName + "\"].";
                if (importPropertyItem.Category == PropertySelectorCategory.Step)
                {
                    offsetLookup = offsetLookup + "Step[\"" + importPropertyItem.StepId + "\"]." + importPropertyItem.PropertyLookupOrAlias;
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.Parameters)
                {
                    offsetLookup = offsetLookup + Parameters + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.SequenceAttributes)
                {
                    offsetLookup = offsetLookup + Attributes + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.Locals)
                {
                    offsetLookup = offsetLookup + Locals + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                // For a sequence-scoped category not handled above, the lookup is only the
                // Sequence["Name"]. prefix.
                string finalLookUp = ResolveAliasReferences(offsetLookup);
                if (!lookUps.Contains(finalLookUp))
                {
                    lookUps.Add(finalLookUp);
                }
                sequences.Add(importPropertyItem.SequenceName);
            }
            else if (importPropertyItem.SequenceName.Equals(string.Empty))
            {
                string offsetLookup = string.Empty;

                bool genericStep = false;

                if (importPropertyItem.Category == PropertySelectorCategory.Step)
                {
                    // An empty StepId marks a generic step, and its lookup is then tried against
                    // every step.
                    if (importPropertyItem.StepId.Equals(string.Empty))
                    {
                        genericStep = true;
                        offsetLookup += importPropertyItem.PropertyLookupOrAlias;
                    }
                    else
                    {
                        offsetLookup = offsetLookup + "Step[\"" + importPropertyItem.StepId + "\"]."
                            + importPropertyItem.PropertyLookupOrAlias;
                    }
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.Parameters)
                {
                    offsetLookup = offsetLookup + Parameters + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.SequenceAttributes)
                {
                    offsetLookup = offsetLookup + Attributes + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                else if (importPropertyItem.Category == PropertySelectorCategory.Locals)
                {
                    offsetLookup = offsetLookup + Locals + "." + importPropertyItem.PropertyLookupOrAlias;
                }
                lookUps = GetSequencesWithFollowingLookUps(ResolveAliasReferences(offsetLookup), genericStep, out sequences);
            }
            return lookUps;
        }

        /// <summary>
        /// This method finds out the exact sequences which has lookup string (Not Source and Alias file sequences).
        /// </summary>
        /// <param name="offsetLookup">The lookup relative to a sequence or step.</param>
        /// <param name="genericStep">True if the lookup applies to every step.</param>
        /// <param name="sequences">Receives the names of the sequences in which the lookup exists.</param>
        /// <returns>The full lookup strings that exist.</returns>
        public StringKeyedCollection GetSequencesWithFollowingLookUps(string offsetLookup, bool genericStep, out List<string> sequences)
        {
            StringKeyedCollection lookUps = new StringKeyedCollection();
            sequences = new List<string>();
            // If there is no root object, or it has no Properties.Seq container, both the lookups
            // and the sequences come back empty.
            if (mRootPropertyObject != null)
            {
                if (mRootPropertyObject.Exists("Properties.Seq", PropertyOptions.PropOption_NoOptions))
                {
                    PropertyObject seqContainer = mRootPropertyObject.GetPropertyObject("Properties.Seq", PropertyOptions.PropOption_NoOptions);
                    var numberOfItems = seqContainer.GetNumElements();
                    for (int i = 0; i < numberOfItems; i++)
                    {
                        PropertyObject seqCh = seqContainer.GetPropertyObjectByOffset(i, 0);
                        if (!genericStep)
                        {
                            // Assuming that no sequences in the sequence  file or alias file are named as Seq
                            string unifiedLookup = GetPropertyLoaderLookUpString(seqCh.GetLocation(mRootPropertyObject)) + "." + offsetLookup;
                            bool dependenciesFound = false;
                            var propertyLookups = GetPropertyObjectLookUpString(unifiedLookup);
                            foreach (var pLookup in propertyLookups)
                            {
                                if (mRootPropertyObject.Exists(pLookup, PropertyOptions.PropOption_NoOptions))
                                {
                                    if (!lookUps.Contains(unifiedLookup))
                                    {
                                        lookUps.Add(unifiedLookup);
                                    }
                                    dependenciesFound = true;
                                }
                            }
                            if (dependenciesFound)
                            {
                                // The sequence is recorded only if at least one expanded lookup
                                // exists under the root.
                                sequences.Add((seqCh as Sequence).Name);
                            }
                        }
                        else
                        {
                            Sequence seqChSeq = seqCh as Sequence;
                            // Generic step lookups are tried on every step of the Main, Cleanup
                            // and Setup groups, in that order.
                            for (int j = 0; j < 3; j++)
                            {
                                StepGroups sgp;
                                switch (j)
                                {
                                    case 0: sgp = StepGroups.StepGroup_Main;
                                        break;
                                    case 1: sgp = StepGroups.StepGroup_Cleanup;
                                        break;
                                    default: sgp = StepGroups.StepGroup_Setup;
                                        break;
                                }
                                var numberOfSteps = seqChSeq.GetNumSteps(sgp);
                                for (int k = 0; k < numberOfSteps; k++)
                                {
                                    Step tempStepObject = seqChSeq.GetStep(k, sgp);
                                    // Assuming that no sequences in the sequence  file or alias file are named as Seq
                                    string unifiedLookup = GetPropertyLoaderLookUpString(tempStepObject.AsPropertyObject().GetLocation(mRootPropertyObject)) + "." + offsetLookup;
                                    bool dependenciesFound = false;
                                    var propertyLookups = GetPropertyObjectLookUpString(unifiedLookup);
                                    foreach (var pLookup in propertyLookups)
                                    {
                                        // Existence is checked on the root, because pLookup is
                                        // built from the step's location relative to the root.
                                        if (mRootPropertyObject.Exists(pLookup, PropertyOptions.PropOption_NoOptions))
                                        {
                                            if (!lookUps.Contains(unifiedLookup))
                                            {
                                                lookUps.Add(unifiedLookup);
                                            }
                                            dependenciesFound = true;
                                        }
                                    }
                                    if (dependenciesFound)
                                    {
                                        // A sequence name is added once for each step that
                                        // matches, so the same sequence can appear several times
                                        // in the list.
                                        sequences.Add((seqCh as Sequence).Name);
                                    }
                                }
                            }

                        }
                    }
                }
            }

            return lookUps;
        }

        /// <summary>
        /// This method find all the Alias references(i.e sub Alias references mentioned with '<' and '>') 
        /// in the lookup which is passed and resolves it so that the resulting lookup will be a 
        /// clear lookup without any reference to the Alias file
        /// </summary>
        /// <param name="lookUp">The lookup that may contain a sub Alias reference.</param>
        /// <returns>The lookup with the sub Alias reference resolved.</returns>
        private string ResolveAliasReferences(string lookUp)
        {
            // regex for the sub Alias.
            Match match = Regex.Match(lookUp, "<([^>]*)>");

            // Sub Alias Reference is found in the lookup.
            if (match != null && match.Groups.Count > 0)
            {
                // Fetches the sub Alias Reference inside '<'and '>'
                // example SubAlias1[1] or SubAlias2
                string subAlias = match.Groups[0].Value;
                string originalSubAlias = subAlias;
                // Remove the refernce to sub Alias file.
                subAlias = subAlias.Replace("<", string.Empty);
                subAlias = subAlias.Replace(">", string.Empty);
                int count = 0;
                // Get the number of records in the Alias file name table.
                if (mAliasNames != null)
                {
                    count = mAliasNames.Count;
                }
                // Loop throug all the entries in the Alias file name table,to
                // find the matching record for sub aliases.
                for (int i = 0; i < count; i++)
                {
                    // Get the Alias info structure.
                    AliasNamesInformation aliasNamesInformation = mAliasNames.ElementAt(i);
                    // Whenever the matching for the sub Alias is found the subAlias is replaced by
                    // actual lookup.
                    // Each Alias is uniquely named within an Alias file.
                    if (aliasNamesInformation.Alias.Equals(subAlias))
                    {
                        if (IsStepGeneric(aliasNamesInformation.LookUp))
                        {
                            // For a step-generic alias, only its "Sequence.Step" text is removed,
                            // and the remainder replaces the <...> reference in place, so text
                            // before and after the reference is kept.
                            string lookUpMatch = aliasNamesInformation.LookUp.Replace("Sequence.Step", string.Empty);
                            return lookUp.Replace(originalSubAlias, lookUpMatch);
                        }
                        else if(IsSequenceGeneric(aliasNamesInformation.LookUp))
                        {
                            // For a sequence-generic alias, every "Sequence" occurrence in the
                            // alias lookup is removed, not only the leading one, before it
                            // replaces the <...> reference in place.
                            string lookUpMatch = aliasNamesInformation.LookUp.Replace("Sequence", string.Empty);
                            return lookUp.Replace(originalSubAlias, lookUpMatch);
                        }
                        else
                        {
                            // Calculate the rest of the lookUp which has to be appended to the sub alias result.
                            int indexAfterMatchingString = lookUp.IndexOf(originalSubAlias) + originalSubAlias.Length;
                            string rest = lookUp.Substring(indexAfterMatchingString);
                            // Append the rest of the lookup to the sub Alias lookup.
                            return aliasNamesInformation.LookUp + rest;
                        }
                    }
                }
                // No matching sub alias found. return the lookup as it is.
                return lookUp;
            }
            // No sub alias found in the lookup. Hence, returning the lookup as it is.
            return lookUp;
        }
    }

}
