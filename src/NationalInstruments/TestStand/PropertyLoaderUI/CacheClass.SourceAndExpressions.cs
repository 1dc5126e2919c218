/*
 * Loads a property source that the user picks, through property loader entry points reached by
 * reflection, and turns the imported items into per-group lookup lists. It also provides the cache
 * operations the selector UI uses for groups, step ids, expression entries and alias names.
 * LoadSourcePrototype resolves the source as a database connection string or a file path and calls
 * GetImportPropertyItems. ClearAllSelection and CreateGroupsList then rebuild
 * mGroupDetailsCollection from mImportPropertyItems and mPropertySourceGroups. The three property
 * tree caches (root, step union and alias) are keyed by location and shared by the clear, search
 * and expression-rebuild helpers. Most queries branch on mSelectedView and on mOperation, which
 * tells an import (LoadProperties) from an export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal partial class CacheClass : ICache
    {
        /// <summary>
        /// Runs in stages: validate the selected plugin, find which source kind it declares, ask
        /// the user for a connection string or file, resolve the file, then import and rebuild the
        /// groups. A cancel at any dialog sets returnValue to false, so no import happens and the
        /// existing cache stays as it was.
        /// </summary>
        public void LoadSourcePrototype()
        {
            // Initially set label to true ...reset to false if cancel is pressed...
            bool returnValue = true;
            // The plugin list is fetched for the current sequence context and then queried for
            // mPluginId. A null result means the id has no plugin, so an error box is shown and
            // the method returns before any dialog opens.
            object obj = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", new object[1] { mSequenceContext });
            if (PropertyLoaderReflection.InvokeFunction(obj, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", new object[1] { mPluginId }) == null)
            {
                TSMessageBox.Show(mEngine, MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "NO_PLUGIN_SELECTED"), MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // When the loop below finds no matching plugin entry, the filter string stays empty
            // and both flags stay false, so the file dialog branch is taken.
            string importExportSupportedFormats = string.Empty;
            bool canSupportDatabase = false;
            bool canSupportFolder = false;
            // Only modules that are plugins without a load error are searched. If several entries
            // share mPluginId, the flags accumulate across all of them but the filter string is
            // overwritten, so the last match decides the file filter.
            foreach (PluginModuleInformation pluginModuleInformationin in this.PluginModuleInformations)
            {
                if (pluginModuleInformationin.IsPlugin && !pluginModuleInformationin.PluginContainError)
                {
                    foreach (PropertyLoaderPluginInformation item in pluginModuleInformationin.PluginInformations)
                    {
                        if (item.Id.Equals(mPluginId))
                        {
                            // Only the Database and Directory source types set a flag. When
                            // neither flag is set, a chosen file is still stored in mSourcePath,
                            // but the import condition further down is false and nothing is
                            // loaded.
                            switch (item.Type)
                            {
                                case PropertySelectorSourceType.Database:
                                    canSupportDatabase = true;
                                    break;
                                case PropertySelectorSourceType.Directory:
                                    canSupportFolder = true;
                                    break;
                            }
                            // Builds a file-dialog filter of the form "description |*.ext|" from
                            // the matching entry's format description and extension.
                            importExportSupportedFormats = item.FormatDescription + " |*." + item.Extension + "|";
                        }
                    }
                }
            }

            // Database plugins get a connection dialog instead of a file dialog, and the
            // connection string it returns becomes mSourcePath.
            if (canSupportDatabase)
            {
                using (PropertyLoaderDatabaseConfiguration databaseConfigurationDlg = new PropertyLoaderDatabaseConfiguration(this.mSequenceContext.Engine, this.mSequenceContext, false))
                {
                    // LaunchDialog is given an empty initial value, so the dialog never starts
                    // from the previous mSourcePath.
                    databaseConfigurationDlg.LaunchDialog(string.Empty);

                    if (databaseConfigurationDlg.DialogResult == DialogResult.OK)
                    {
                        mSourcePath = databaseConfigurationDlg.ConnectionString;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            else
            {
                // These locals are the out and ref arguments that the engine's file dialog call
                // requires. The display option and flag values are passed through unchanged.
                string[] selectedPaths;
                string[] absolutePaths;
                object selectedFilterIndex = -1;
                object additionalOptions = Type.Missing;
                object directoryHistory = Type.Missing;
                int displayOptions = 131;
                int flags = 0x4;

                string saveAsFolder = string.Empty;
                // DisplayFileDialog returns false when the user dismisses the dialog. On success
                // only selectedPaths[0] is kept and absolutePaths is ignored; the folder case
                // below resolves the path again with FindFile.
                if (((IEngine)mEngine).DisplayFileDialog(string.Empty, string.Empty, saveAsFolder, out selectedPaths, out absolutePaths, displayOptions, string.Empty, flags, importExportSupportedFormats, directoryHistory, ref selectedFilterIndex, ref additionalOptions))
                {
                    this.mSourcePath = selectedPaths[0];
                }
                else
                {
                    returnValue = false;
                }
            }

            // absoluteFilePath starts as mSourcePath, so database sources pass the connection
            // string through unchanged as the path argument.
            if (returnValue)
            {
                string absoluteFilePath = this.mSourcePath;
                bool fileFound = false;
                // For directory-type plugins the engine's FindFile resolves the chosen path
                // against the sequence file's search rules. fileFound gates the import, and
                // userCancelled is not consulted separately.
                if (canSupportFolder)
                {
                    bool userCancelled;
                    fileFound = ((IEngine)mEngine).FindFile(this.mSourcePath, out absoluteFilePath, out userCancelled, FindFilePromptOptions.FindFile_PromptHonorUserPreference, FindFileSearchListOptions.FindFile_AddDirToSrchList_Ask, false, mSequenceContext.SequenceFile);
                }

                // Imports when a directory-type source was found on disk, or always for a database
                // source.
                if (canSupportFolder && fileFound || canSupportDatabase)
                {
                    // The context carries the resolved path, the alias path, the operation, the
                    // sequence file and the use-alias setting. The seventh argument is the
                    // negation of mIsExpressionsAllowed.
                    object propertyLoaderContext = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "CreatePropertyLoaderContext", new object[8]
                    {
                        mSequenceContext,
                        absoluteFilePath,
                        mAliasPath,
                        mOperation,
                        null,
                        mSequenceFile,
                        !mIsExpressionsAllowed,
                        mUseAlias
                    });

                    // Slots 4 and 5 hold empty result lists. After the call they are read back
                    // from this array, so the results arrive whether the callee fills these lists
                    // in place or replaces the array entries.
                    object[] arguments = new object[6]
                    {
                        mPluginId,
                        propertyLoaderContext,
                        PluginSpecificObject,
                        PropertyLoaderSourceObject,
                        new List<ImportPropertyItemInSouce>(),
                        new List<PropertySourceGroupInSouce>()
                    };
                    // The view, filter and search text are saved and forced to ActualNames,
                    // ShowAllProperties and an empty search while the import runs. That way
                    // CreateGroupsList and the pruning below see the unfiltered actual-name tree.
                    // The finally block restores all three even when the import throws.
                    ViewOptions selectedView = mSelectedView;
                    mSelectedView = ViewOptions.ActualNames;
                    FilterOptions selectedFilter = mSelectedFilter;
                    mSelectedFilter = FilterOptions.ShowAllProperties;
                    string tempSearchText = mSearchText;
                    SetSearchString(string.Empty);

                    try
                    {
                        // This variant lets exceptions from the plugin propagate to the catch
                        // below, so a failed import never reaches ClearAllSelection or
                        // CreateGroupsList.
                        PropertyLoaderReflection.InvokeFunctionWithoutHandlingException(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetImportPropertyItems", arguments);
                        // The as casts give null if a slot was replaced with another type.
                        mImportPropertyItems = arguments[4] as List<ImportPropertyItemInSouce>;
                        mPropertySourceGroups = arguments[5] as List<PropertySourceGroupInSouce>;

                        // Import from source has happended without any issue, so clear any previous checked/unchecked gui state for properties.
                        ClearAllSelection();

                        // Rebuilds the group list from the freshly imported items and groups. The
                        // empty-group pruning and the export check states below depend on its
                        // result.
                        this.CreateGroupsList();

                        // Removes every group that ended up with no lookups, except the synthetic
                        // all-properties group, which is kept even when empty.
                        if (mGroupDetailsCollection.GroupDetails != null)
                        {
                            // After RemoveAt, j is stepped back and the bound i is lowered so that
                            // the next element is not skipped. Example: for [All, A (empty), B],
                            // j=1 removes A, j returns to 0 and then to 1, which now points at B,
                            // and i drops from 3 to 2.
                            for (int i = mGroupDetailsCollection.GroupDetails.Count, j = 0; j < i; j++)
                            {
                                PropertyLoaderGroupDetails propertyLoaderGroup = mGroupDetailsCollection.GroupDetails[j];
                                if (MiscUtil.StringEqualsIgnoreCase(propertyLoaderGroup.GroupId, "<AllPropertyLoaderGroup>"))
                                {
                                    continue;
                                }
                                if (propertyLoaderGroup.AllLookUpStrings.Count == 0)
                                {
                                    mGroupDetailsCollection.GroupDetails.RemoveAt(j);
                                    j--;
                                    i--;
                                }
                            }
                        }

                        // On export every surviving group starts out checked. The dictionary is
                        // cleared first so group ids from an earlier source do not remain.
                        if (mOperation == PropertySelectorOperation.Export)
                        {
                            this.mGroupDetailsCollection.ExportGroupsCheckState.Clear();
                            for (int i = mGroupDetailsCollection.GroupDetails.Count, j = 0; j < i; j++)
                            {
                                this.mGroupDetailsCollection.ExportGroupsCheckState.Add(mGroupDetailsCollection.GroupDetails.ElementAt(j).GroupId, true);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // The inner exception's message is shown when there is one, otherwise the outer one. Previous
                        // selection, groups and caches are left untouched when the import fails,
                        // because the clearing and rebuilding below never ran.
                        TSMessageBox.Show(mEngine, (exception.InnerException ?? exception).Message, MiscUtil.RString(mSequenceContext.Engine, "IMPORT_EXPORT_TOOL", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        // Restores the user's view, filter and search after the import.
                        // SetSearchString runs last, so the search is applied again under the
                        // restored view and filter.
                        mSelectedFilter = selectedFilter;
                        mSelectedView = selectedView;
                        SetSearchString(tempSearchText);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the checked and entire-hierarchy flags on every node of all three tree caches and
        /// empties the list of non-existing properties, so that no selection survives a new import
        /// or a reset.
        /// </summary>
        private void ClearAllSelection()
        {
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mAliasPropertyTreeCache)
            {
                ClearDataInPropertyObjectDetails(cache.Value);
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mStepUnionPropertyTreeCache)
            {
                ClearDataInPropertyObjectDetails(cache.Value);
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mRootPropertyTreeCache)
            {
                ClearDataInPropertyObjectDetails(cache.Value);
            }

            // mNonExistingProperties may be null, in which case only the tree flags are reset.
            if (mNonExistingProperties != null)
            {
                mNonExistingProperties.Clear();
            }
        }

        /// <summary>
        /// Puts one node into the fully unselected state: both checked states become UnChecked and
        /// all three entire-hierarchy markers are cleared together, so they cannot disagree.
        /// </summary>
        private static void ClearDataInPropertyObjectDetails(PropertyObjectDetails propertyObjectDetails)
        {
            propertyObjectDetails.CompleteCheckedState = PropertySelectorCheckedState.UnChecked;
            propertyObjectDetails.CheckedStateExcludingHidden = PropertySelectorCheckedState.UnChecked;

            propertyObjectDetails.EntireHierarchySelected = false;
            propertyObjectDetails.ParentHasEntireHierarchySelected = false;
            propertyObjectDetails.ChildHasEntireHierarchySelected = false;
        }

        /// <summary>
        /// Clears the search-hit marker on every node in all three tree caches. It leaves the
        /// checked state and the sequence-search marker alone.
        /// </summary>
        private void ClearAllSearch()
        {
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mAliasPropertyTreeCache)
            {
                cache.Value.IsSearchStringPresent = false;
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mStepUnionPropertyTreeCache)
            {
                cache.Value.IsSearchStringPresent = false;
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mRootPropertyTreeCache)
            {
                cache.Value.IsSearchStringPresent = false;
            }
        }

        /// <summary>
        /// Same sweep as ClearAllSearch, but for the separate sequence-search marker.
        /// </summary>
        private void ClearAllSequenceSearch()
        {
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mAliasPropertyTreeCache)
            {
                cache.Value.IsSequenceSearchStringPresent = false;
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mStepUnionPropertyTreeCache)
            {
                cache.Value.IsSequenceSearchStringPresent = false;
            }
            foreach (KeyValuePair<string, PropertyObjectDetails> cache in mRootPropertyTreeCache)
            {
                cache.Value.IsSequenceSearchStringPresent = false;
            }
        }

        /// <summary>
        /// Rebuilds the group list in passes: create the group entries, assign leaf lookups and
        /// defer containers or arrays, expand the deferred hierarchies, check every group, then
        /// rebuild the alias map. mPropertySourceGroups and mImportPropertyItems must already be
        /// set, as LoadSourcePrototype does.
        /// </summary>
        private void CreateGroupsList()
        {
            // The alias view tree is built before anything else, ahead of the group reset and the
            // alias name rebuild at the end.
            this.CreateAliasViewTree();
            mGroupDetailsCollection.GroupDetails.Clear();



            int numGroups = mPropertySourceGroups.Count;

            bool containsGroupNameEmpty = false;

            for (int i = 0; i < numGroups; i++)
            {
                PropertySourceGroupInSouce currentGroup = mPropertySourceGroups[i];
                // Groups with an empty name go to the front and all others are appended in source
                // order. With several empty-name groups, each later one is inserted ahead of the
                // earlier ones.
                if (currentGroup.Name.Equals(String.Empty))
                {
                    mGroupDetailsCollection.GroupDetails.Insert(0, new PropertyLoaderGroupDetails(currentGroup.ID, currentGroup.Name, currentGroup.Description, "True"));
                    containsGroupNameEmpty = true;
                }
                else
                {
                    mGroupDetailsCollection.GroupDetails.Add(new PropertyLoaderGroupDetails(currentGroup.ID, currentGroup.Name, currentGroup.Description, "True"));
                }
            }

            // Only for imports without an empty-name group, a synthetic group with id
            // <AllPropertyLoaderGroup> and an empty name is put first. The pruning in
            // LoadSourcePrototype never removes it.
            if (!containsGroupNameEmpty && mOperation == PropertySelectorOperation.LoadProperties)
            {
                mGroupDetailsCollection.GroupDetails.Insert(0, new PropertyLoaderGroupDetails("<AllPropertyLoaderGroup>", "", MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "ALL_GROUP_DESCRIPTION"), "True"));
            }

            // Collects container and array items so they can be expanded after every leaf lookup
            // is known. Item1 is the property, Item2 and Item4 both hold the original lookup, and
            // Item3 is the group index.
            List<Tuple<PropertyObject, string, int, string>> pobjOfHierarchySelectedImportItem = new List<Tuple<PropertyObject, string, int, string>>();

            int numItems = mImportPropertyItems.Count;

            for (int i = 0; i < numItems; i++)
            {
                ImportPropertyItemInSouce currentImportItem = mImportPropertyItems[i];
                List<string> sequenceNames;
                // An item can produce several lookups plus the sequence names it refers to. Items
                // with no lookups are skipped entirely, so their group, sequence and category data
                // are never recorded.
                StringKeyedCollection lookups = this.GetLookUpsFromImportPropertyItem(currentImportItem, out sequenceNames);
                if (lookups.Count <= 0)
                {
                    continue;
                }
                // An item is added to every group whose id equals the item's GroupId, so duplicate
                // group ids each receive the item.
                for (int m = 0; m < mGroupDetailsCollection.GroupDetails.Count; m++)
                {
                    if (mGroupDetailsCollection.GroupDetails[m].GroupId.Equals(currentImportItem.GroupId))
                    {
                        foreach (string lookup in lookups)
                        {
                            // Each lookup is turned into property object lookup strings for
                            // RootObject. If any of them exists there as a container or array, the
                            // lookup is deferred as a hierarchy instead of being stored as a leaf,
                            // and one tuple is recorded for each such string.
                            List<string> toBeImportedItems = this.GetPropertyObjectLookUpString(lookup);
                            bool addstringToGroup = true;
                            foreach (string toBeInsertedString in toBeImportedItems)
                            {
                                if (RootObject.Exists(toBeInsertedString, 0))
                                {
                                    PropertyObject impportPropertyObjectInSource = RootObject.GetPropertyObject(toBeInsertedString, 0);
                                    PropertyObjectType typeInfo = impportPropertyObjectInSource.Type;
                                    if (typeInfo.ValueType == PropertyValueTypes.PropValType_Container || typeInfo.ValueType == PropertyValueTypes.PropValType_Array)
                                    {
                                        addstringToGroup = false;
                                        pobjOfHierarchySelectedImportItem.Add(new Tuple<PropertyObject, string, int, string>(impportPropertyObjectInSource, lookup, m, lookup));
                                    }
                                }
                            }
                            // Leaf lookups are added once per group, and duplicates are ignored.
                            if (addstringToGroup && !mGroupDetailsCollection.GroupDetails[m].AllLookUpStrings.Contains(lookup))
                            {
                                mGroupDetailsCollection.GroupDetails[m].AllLookUpStrings.Add(lookup);
                            }
                        }

                        // Empty sequence names are never recorded, and each name appears at most
                        // once per group.
                        for (int j = 0; j < sequenceNames.Count; j++)
                        {
                            string sequenceName = sequenceNames[j];
                            if (!mGroupDetailsCollection.GroupDetails[m].Sequences.Contains(sequenceName) && !sequenceName.Equals(string.Empty))
                            {
                                mGroupDetailsCollection.GroupDetails[m].Sequences.Add(sequenceName);
                            }
                        }

                        // Marks the group when any of its items comes from file globals, station
                        // globals or sequence file attributes. Only these three categories set a
                        // flag.
                        if (currentImportItem.Category == PropertySelectorCategory.FileGlobals)
                        {
                            mGroupDetailsCollection.GroupDetails[m].ContainsFileGlobals = true;
                        }
                        else if (currentImportItem.Category == PropertySelectorCategory.StationGlobals)
                        {
                            mGroupDetailsCollection.GroupDetails[m].ContainsStationGlobals = true;
                        }
                        else if (currentImportItem.Category == PropertySelectorCategory.SequenceFileAttributes)
                        {
                            mGroupDetailsCollection.GroupDetails[m].ContainsSequenceFileAttributes = true;
                        }
                    }
                }
            }

            // Containers and arrays whose children are already listed in the group are skipped.
            foreach (Tuple<PropertyObject, string, int, string> currentImportItem in pobjOfHierarchySelectedImportItem)
            {
                // Item3 is a group index captured in the first pass. It stays valid because
                // GroupDetails is not changed between the two passes.
                PropertyObject pobjOfHierarchySelected = currentImportItem.Item1;
                string lookup = currentImportItem.Item2;
                int groupIndex = currentImportItem.Item3;
                PropertyLoaderGroupDetails pLGroup = mGroupDetailsCollection.GroupDetails[groupIndex];
                // A deferred container or array is skipped when the group already lists a child of
                // it, which is recognised by the lookup followed by "." or "[". Example: deferring
                // "Locals.Arr" is skipped if "Locals.Arr[0]" is already present, so explicitly
                // listed children are not widened to the whole hierarchy.
                if (pLGroup.AllLookUpStrings.Any(x => x.StartsWith(lookup + ".") || x.StartsWith(lookup + "[")))
                {
                    continue;
                }

                // Adding "all" hierarchy selected node in Gui.
                if (!pLGroup.EntireHierarchySelectedLookups.Contains(currentImportItem.Item4))
                {
                    pLGroup.EntireHierarchySelectedLookups.Add(currentImportItem.Item4);
                }

                // Adding "all" hierarchy selected node in AllLookUpString collection.
                this.AddAllChildObjInGroup(pobjOfHierarchySelected, lookup, pLGroup);
            }

            // Every group, including the synthetic one, is marked Checked. The false argument
            // stops UpdateImportGroupSelection from raising the property-checked event once for
            // each group.
            for (int i = 0; i < mGroupDetailsCollection.GroupDetails.Count; i++)
            {
                PropertyLoaderGroupDetails pLGroup = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                // Passing false to cancel Property checked event if UpdateImportGroupSelection called from here.
                mGroupDetailsCollection.UpdateImportGroupSelection(pLGroup, PropertySelectorCheckedState.Checked, false);
            }

            // mAliasNamesCreated is rebuilt from mAliasNames and keyed by the
            // property-loader-compatible form of each lookup, which is the form GetAliasName looks
            // up later.
            mAliasNamesCreated.Clear();
            int aliasCollectionCount = mAliasNames.Count;
            for (int i = 0; i < aliasCollectionCount; i++)
            {
                AliasNamesInformation currentAliasInformation = mAliasNames.ElementAt(i);
                mAliasNamesCreated.Add(GetPropertyLoaderCompatibleAliasString(currentAliasInformation.LookUp), currentAliasInformation.Alias);
            }
            // Only exports prune aliases that no group uses; on import every alias from the source
            // is kept.
            if (mOperation == PropertySelectorOperation.Export)
            {
                this.RemoveUnusedAlias();
            }
        }

        /// <summary>
        /// Adds every leaf lookup under propertyObject to the group by depth-first recursion.
        /// Attributes come first under "&lt;lookup&gt;.Attributes", then container sub-properties
        /// as "&lt;lookup&gt;.&lt;name&gt;", then array elements with GetArrayIndex text appended
        /// directly. Only leaves, meaning anything that is neither a container nor an array, are
        /// stored, once each.
        /// </summary>
        private void AddAllChildObjInGroup(PropertyObject propertyObject, string lookup, PropertyLoaderGroupDetails group)
        {
            // The attribute object is recursed like any container, so attribute leaves are added
            // even when the object is itself a leaf.
            if (propertyObject.HasAttributes)
            {
                this.AddAllChildObjInGroup(propertyObject.Attributes, lookup + ".Attributes", group);
            }
            switch (propertyObject.Type.ValueType)
            {
                case PropertyValueTypes.PropValType_Container:
                    for (int i = propertyObject.GetNumSubProperties(string.Empty), j = 0; j < i; j++)
                    {
                        PropertyObject subPropertyObject = propertyObject.GetNthSubProperty(string.Empty, j, 0);
                        string text = subPropertyObject.Name;
                        this.AddAllChildObjInGroup(subPropertyObject, lookup + "." + text, group);
                    }
                    break;
                case PropertyValueTypes.PropValType_Array:
                    // The index string from GetArrayIndex is concatenated with no separator.
                    // Example: element 2 of "Locals.Arr" becomes "Locals.Arr" plus its index text,
                    // which is the form matched by the "[" check in CreateGroupsList.
                    for (int i = propertyObject.GetNumElements(), j = 0; j < i; j++)
                    {
                        PropertyObject objectAtOffset = propertyObject.GetPropertyObjectByOffset(j, 0);
                        string arrayIndex = propertyObject.GetArrayIndex(string.Empty, 0, j);
                        this.AddAllChildObjInGroup(objectAtOffset, lookup + arrayIndex, group);
                    }
                    break;
                // An empty container or array adds nothing, so its lookup never appears in the
                // group.
                default:
                    if (!group.AllLookUpStrings.Contains(lookup))
                    {
                        group.AllLookUpStrings.Add(lookup);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the cache to a no-source state: selection flags cleared, source path emptied,
        /// group info reset and pending alias objects and removals dropped. The tree caches
        /// themselves are kept.
        /// </summary>
        public void ResetCache()
        {
            this.ClearAllSelection();

            this.mSourcePath = string.Empty;

            this.mGroupDetailsCollection.ResetGroupInfo();
            AliasObjects.Clear();
            if (this.mAliasNamesToRemove != null)
            {
                this.mAliasNamesToRemove.Clear();
            }
        }

        /// <summary>
        /// Builds the group-name text shown for one property. Only Number, String, Boolean and Enum
        /// properties that have details get a value, and on import only while the property is
        /// unchecked; every other case returns an empty string. The result is the matching group
        /// names joined by "; ", "Default Group" for a lone empty-id group, or "Default Group;" on
        /// import when nothing matched.
        /// </summary>
        public string GetGroupString(PropertyObject obj)
        {
            // This is the actual-name lookup of the property. The alias and step union views below
            // replace it with root-tree lookups.
            string str = this.GetPropertyLoaderLookUpString(obj.GetLocation(mRootPropertyObject));
            string curAssignedGroup = "";
            PropertyObjectType typeInfo = obj.Type;
            if (typeInfo.ValueType == PropertyValueTypes.PropValType_Number || typeInfo.ValueType == PropertyValueTypes.PropValType_String || typeInfo.ValueType == PropertyValueTypes.PropValType_Boolean || typeInfo.ValueType == PropertyValueTypes.PropValType_Enum)
            {
                PropertyObjectDetails details = this.GetDetails(obj);
                if (details != null)
                {
                    // On export the group text is computed whatever the checked state; on import
                    // only unchecked properties get one.
                    if (details.CompleteCheckedState == PropertySelectorCheckedState.UnChecked || mOperation == PropertySelectorOperation.Export)
                    {
                        List<string> lookUpList = new List<string>();
                        lookUpList.Add(str);

                        // In the alias view the node is mapped to its root-tree object, and the
                        // actual-name lookup is kept if no mapping exists.
                        if (mSelectedView == ViewOptions.AliasNames)
                        {
                            PropertyObject aliasRootObj = this.GetPropertyObjectForAliasLookUp(obj.GetLocation(mAliasRootPropertyObject));
                            if (aliasRootObj != null)
                            {
                                lookUpList[0] = GetPropertyLoaderLookUpString(aliasRootObj.GetLocation(mRootPropertyObject));
                            }
                        }
                        else if (mSelectedView == ViewOptions.StepUnion)
                        {
                            // A step union node can stand for several real steps, so the list is
                            // replaced by one lookup for each mapped root location. An empty
                            // mapping leaves no lookups, and the result is then empty or "Default
                            // Group;".
                            List<string> unionRooObjLoc = this.GetPropertyObjectForStepViewLookUp(obj.GetLocation(mStepUnionRootPropertyObject));
                            lookUpList.Clear();
                            for (int i = 0; i < unionRooObjLoc.Count; i++)
                            {
                                lookUpList.Add(GetPropertyLoaderLookUpString(unionRooObjLoc[i]));
                            }
                        }

                        int numOfGroups = mGroupDetailsCollection.GroupDetails.Count;
                        // A source whose only group has an empty id is reported as "Default Group"
                        // without checking membership.
                        if (numOfGroups == 1 && mGroupDetailsCollection.GroupDetails.ElementAt(0).GroupId.Equals(string.Empty))
                        {
                            return "Default Group";
                        }

                        for (int i = 0; i < numOfGroups; i++)
                        {
                            PropertyLoaderGroupDetails group = mGroupDetailsCollection.GroupDetails.ElementAt(i);
                            // Exports test against every lookup in the group, imports only against
                            // the lookups currently selected in it.
                            StringKeyedCollection stringCollectionToCheckWith = mOperation == PropertySelectorOperation.Export ? group.AllLookUpStrings : group.SelectedLookUpStrings;
                            foreach (string lookUp in lookUpList)
                            {
                                if (stringCollectionToCheckWith.Contains(lookUp))
                                {
                                    // Groups with empty names, such as the synthetic
                                    // all-properties group, never contribute a name. Example: a
                                    // lookup found in groups "A" and "B" gives "A; B".
                                    if (!group.GroupName.Equals(string.Empty))
                                    {
                                        if (string.IsNullOrEmpty(curAssignedGroup))
                                        {
                                            curAssignedGroup = group.GroupName;
                                        }
                                        else
                                        {
                                            curAssignedGroup = curAssignedGroup + "; " + group.GroupName;
                                        }
                                        // Stops after the first matching lookup so that a group is
                                        // named only once even when several mapped lookups belong
                                        // to it.
                                        break;
                                    }
                                }
                            }
                        }

                        // The trailing semicolon is appended only in this import fallback.
                        if (curAssignedGroup.Equals(string.Empty) && mOperation == PropertySelectorOperation.LoadProperties)
                        {
                            curAssignedGroup = "Default Group" + ";";
                        }
                    }
                }
            }

            return curAssignedGroup;
        }

        /// <summary>
        /// Validates step ids in two stages: every step must have a non-blank id, and no id may map
        /// to more than one entry in any mapping from GetStepUniqueIdMappings. errorString holds
        /// the matching resource text on failure and is empty on success.
        /// </summary>
        public bool IsStepIdUnique(out string errorString)
        {
            // Returns true if all the steps have a valid ID.
            if (!this.AllStepPropertiesHaveId())
            {
                errorString = MiscUtil.RString(this.mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "STEP_ID_NOT_PRESENT");
                return false;
            }

            // Each dictionary maps an id to the entries that carry it. Example: an id whose list
            // holds two entries fails the check at once.
            List<Dictionary<string, List<string>>> stepIdMappings = this.GetStepUniqueIdMappings();
            foreach (Dictionary<string, List<string>> dictionary in stepIdMappings)
            {
                foreach (KeyValuePair<string, List<string>> pair in dictionary)
                {
                    if (pair.Value.Count > 1)
                    {
                        errorString = MiscUtil.RString(this.mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "STEP_ID_NOT_UNIQUE");
                        return false;
                    }
                }
            }
            errorString = string.Empty;
            return true;
        }

        /// <summary>
        /// Walks the sequence array under the root and, inside each sequence, only the
        /// sub-properties named exactly "Main", "Setup" or "Cleanup". It returns false at the first
        /// step whose id from GetIdForStep is null, empty or whitespace, and true when none is
        /// found, including when there are no sequences.
        /// </summary>
        private bool AllStepPropertiesHaveId()
        {
            // Properties and Seq are joined with "." to reach the sequence array.
            // GetPropertyObject is called with option 0, so the path must exist in
            // mRootPropertyObject.
            PropertyObject seqObject = this.mRootPropertyObject.GetPropertyObject(Properties + "." + Seq, 0);
            for (int sequenceCount = seqObject.GetNumElements(), sequenceInstanceCounter = 0; sequenceInstanceCounter < sequenceCount; sequenceInstanceCounter++)
            {
                PropertyObject seqInstanceObject = seqObject.GetPropertyObjectByOffset(sequenceInstanceCounter, 0);
                for (int numStepGroup = seqInstanceObject.GetNumSubProperties(""), stepProperty = 0; stepProperty < numStepGroup; stepProperty++)
                {
                    PropertyObject stepPropertyObject = seqInstanceObject.GetNthSubProperty("", stepProperty, 0);
                    if (stepPropertyObject.Name.Equals("Main") || stepPropertyObject.Name.Equals("Setup") || stepPropertyObject.Name.Equals("Cleanup"))
                    {
                        for (int countStep = stepPropertyObject.GetNumElements(), stepCounter = 0; stepCounter < countStep; stepCounter++)
                        {
                            PropertyObject stepMain = stepPropertyObject.GetPropertyObjectByOffset(stepCounter, 0);
                            if (string.IsNullOrWhiteSpace(this.GetIdForStep(stepMain as Step)))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        #region Expression Functions

        /// <summary>
        /// Returns if current object is Parameter/Expression.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool IsExpression(PropertyObject obj)
        {
            // Uses a prefix test, so both the expressions node and everything below it count. The
            // location is measured from the root tree in the actual and alias views and from the
            // step union tree in that view; any other view gives false.
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                if (obj.GetLocation(mRootPropertyObject).StartsWith("Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                if (obj.GetLocation(mStepUnionRootPropertyObject).StartsWith("Merged Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns if current lookup is Parameter/Expression.
        /// </summary>
        /// <param name="lookUp"></param>
        /// <returns></returns>
        private bool IsExpression(string lookUp)
        {
            // Same prefix rule applied to a lookup string. In the actual and alias views the
            // comparison is case-sensitive; in the step union view case is ignored.
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                if (lookUp.StartsWith("Properties.Expressions"))
                {
                    return true;
                }
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                if (lookUp.StartsWith("Merged Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns if given lookup is the Parameter/Expression node.
        /// </summary>
        /// <param name="lookup"></param>
        /// <returns></returns>
        private bool IsExpressionLookup(string lookup)
        {
            // Exact, case-insensitive match on the expressions node itself, so a lookup below it
            // gives false.
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                if (lookup.Equals("Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                if (lookup.Equals("Merged Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns if the given object is Parameter node.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool IsExpressionParent(PropertyObject obj)
        {
            // Like IsExpressionLookup but for an object: its location must equal the expressions
            // node exactly.
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                if (obj.GetLocation(mRootPropertyObject).Equals("Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                if (obj.GetLocation(mStepUnionRootPropertyObject).Equals("Merged Properties.Expressions", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Inserts one element at index into the expressions array of the active view. The alias
        /// view shares the root tree with the actual view.
        /// </summary>
        public void AddExpression(int index)
        {
            PropertyObject expressionObject;

            if (mSelectedView == ViewOptions.StepUnion)
            {
                expressionObject = mStepUnionRootPropertyObject.GetPropertyObject("Merged Properties.Expressions", 0);
            }
            else
            {
                expressionObject = mRootPropertyObject.GetPropertyObject("Properties.Expressions", 0);
            }

            expressionObject.InsertElements(index, 1, 0);
            // The new element's value is set to the two-character expression "" so that it starts
            // as an empty string literal and not an unset value.
            expressionObject.GetPropertyObjectByOffset(index, 0).SetValString(string.Empty, 0, "\"\"");
            // Raises the checked event with RefreshVariableView set to true so the variable view
            // picks up the new element.
            RaiseEventForChangesToExpression();
        }

        /// <summary>
        /// Writes newName as the value of obj with no validation and then raises the checked event
        /// with a refresh.
        /// </summary>
        public void RenameExpression(PropertyObject obj, string newName)
        {
            obj.SetValString(string.Empty, 0, newName);
            RaiseEventForChangesToExpression();
        }

        /// <summary>
        /// Removes obj from the expressions array of the active view and rebuilds that view's cache
        /// for the array. The array index is derived from obj's location relative to the array
        /// node.
        /// </summary>
        public void DeleteExpression(PropertyObject obj)
        {
            PropertyObject expressionObject;

            if (mSelectedView == ViewOptions.StepUnion)
            {
                expressionObject = mStepUnionRootPropertyObject.GetPropertyObject("Merged Properties.Expressions", 0);
            }
            else
            {
                expressionObject = mRootPropertyObject.GetPropertyObject("Properties.Expressions", 0);
            }

            string objectLocation = obj.GetLocation(expressionObject);
            // GetArrayOffset returns -1 when the location is not an element of the array. In that
            // case nothing is deleted or rebuilt, but the event is still raised.
            int expressionIndex = obj.Parent.GetArrayOffset(string.Empty, 0, objectLocation);
            if (expressionIndex != -1)
            {
                expressionObject.DeleteElements(expressionIndex, 1, 0);

                // The cache is rebuilt for the tree that was just edited: the root cache for the
                // actual and alias views, the step union cache otherwise.
                if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
                {
                    this.RecreateCacheForExpressionObj(expressionObject, expressionObject.GetLocation(mRootPropertyObject), mRootPropertyTreeCache, mRootPropertyObject);
                }
                else if (mSelectedView == ViewOptions.StepUnion)
                {
                    this.RecreateCacheForExpressionObj(expressionObject, expressionObject.GetLocation(mStepUnionRootPropertyObject), mStepUnionPropertyTreeCache, mStepUnionRootPropertyObject);
                }
            }
            // Passes false so that listeners do not refresh the variable view after a deletion.
            RaiseEventForChangesToExpression(false);
        }

        private void RaiseEventForChangesToExpression(bool refreshVariableView = true)
        {
            RaisePropertyCheckedEvent(refreshVariableView);
        }

        /// <summary>
        /// Invokes mPropertyChecked only when it has subscribers. refreshVariableView travels in
        /// the event args so that handlers can skip a view refresh.
        /// </summary>
        public void RaisePropertyCheckedEvent(bool refreshVariableView = true)
        {
            if (mPropertyChecked != null)
            {
                PropertyCheckedEventArgs propertyCheckedEventArgs = new PropertyCheckedEventArgs();
                propertyCheckedEventArgs.RefreshVariableView = refreshVariableView;
                mPropertyChecked.Invoke(this, propertyCheckedEventArgs);
            }
        }

        /// <summary>
        /// Drops every cache entry below expressionObject, clears the node's child list and
        /// recreates the subtree under the node's existing parent. The node itself must already be
        /// a key in dictionary, or the indexer throws.
        /// </summary>
        private void RecreateCacheForExpressionObj(PropertyObject expressionObject, string lookup, Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObj)
        {
            string objLocation = expressionObject.GetLocation(rootPropertyObj);
            int numDetails = dictionary.Count;
            // The removal test uses Contains on the key, so any key holding objLocation anywhere
            // is removed except the node's own key. After each Remove, index and numDetails are
            // both stepped back so the loop stays within the shrinking count.
            for (int index = 0; index < numDetails; index++)
            {
                if (!MiscUtil.StringEqualsIgnoreCase(objLocation, dictionary.ElementAt(index).Key))
                {
                    if (dictionary.ElementAt(index).Key.Contains(objLocation))
                    {
                        dictionary.Remove(dictionary.ElementAt(index).Key);
                        index--;
                        numDetails--;
                    }
                }
            }

            // The node's Parent is read from its cache entry before CreateCacheStructure rebuilds
            // the subtree.
            dictionary[objLocation].Children.Clear();
            this.CreateCacheStructure(expressionObject, lookup, dictionary, rootPropertyObj, true, dictionary[objLocation].Parent);
        }

        #endregion

        #region Alias Names

        /// <summary>
        /// A property can take an alias exactly when ShouldUpdatePropertyObjectDetails accepts it.
        /// </summary>
        public bool CanGiveAliasName(PropertyObject obj)
        {
            return this.ShouldUpdatePropertyObjectDetails(obj);
        }

        /// <summary>
        /// The indexer adds a new alias or overwrites the existing one for the lookup, with no
        /// check on newName.
        /// </summary>
        public void SetAliasName(string lookup, string newName)
        {
            this.mAliasNamesCreated[lookup] = newName;
        }

        /// <summary>
        /// Converts a step union lookup into the generic sequence lookup used for alias names.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string CreateGenericAliasLookUp(string str)
        {
            // Only step union locations containing "Merged Properties.Steps.", ".Locals." or
            // ".Parameters." are rewritten; any other string is returned unchanged. Example:
            // "Merged Properties.Steps.Volt" becomes "Sequence.Step.Volt" and "Merged
            // Properties.Locals.X" becomes "Sequence.Locals.X".
            string genericStringToLookUp = string.Empty;

            // Replacing Steps, Locals and Parameters with Sequence since we dont have like inst1.sequence.step.volt, we have step.volt
            if (str.Contains("Merged Properties.Steps.", StringComparison.InvariantCultureIgnoreCase)
                || str.Contains("Merged Properties.Locals.", StringComparison.InvariantCultureIgnoreCase)
                || str.Contains("Merged Properties.Parameters.", StringComparison.InvariantCultureIgnoreCase))
            {
                genericStringToLookUp += "Sequence";

                if (str.Contains("Merged Properties.Steps", StringComparison.InvariantCultureIgnoreCase))
                {
                    genericStringToLookUp += ".Step";
                    return str.Replace("Merged Properties.Steps", genericStringToLookUp);
                }
                else if (str.Contains("Merged Properties.Locals", StringComparison.InvariantCultureIgnoreCase))
                {
                    genericStringToLookUp += ".Locals";
                    return str.Replace("Merged Properties.Locals", genericStringToLookUp);
                }
                else if (str.Contains("Merged Properties.Parameters", StringComparison.InvariantCultureIgnoreCase))
                {
                    genericStringToLookUp += ".Parameters";
                    return str.Replace("Merged Properties.Parameters", genericStringToLookUp);
                }

            }
            return str;
        }

        /// <summary>
        /// Returns the alias for obj, or an empty string when none exists. The lookup key depends
        /// on mSelectedView, and the first match found wins.
        /// </summary>
        public string GetAliasName(PropertyObject obj)
        {
            // For custom done in actual name. In actual name Each stepgroup index in each sequence is unique. In step union view each unique step index is given same alias name.

            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.AliasNames)
            {
                string str = this.GetPropertyLoaderLookUpString(obj.GetLocation(mRootPropertyObject));
                string aliasName;
                // An alias set for this exact lookup takes priority over any generic form.
                if (mAliasNamesCreated.TryGetValue(str, out aliasName))
                {
                    return aliasName;
                }
                // Falls back to the generic alias strings in the order GetGenericAliasString
                // returns them, so an alias given in the step union view still applies to the
                // individual steps.
                List<string> genericPropertyString = this.GetGenericAliasString(str);
                for (int i = 0, j = genericPropertyString.Count; i < j; i++)
                {
                    string lookUp = genericPropertyString.ElementAt(i);
                    if (mAliasNamesCreated.TryGetValue(lookUp, out aliasName))
                    {
                        return aliasName;
                    }
                }
            }
            // In the step union view only the generic form of the location is looked up, so
            // aliases stored under a specific sequence's lookup do not show here.
            if (mSelectedView == ViewOptions.StepUnion)
            {
                string str = this.CreateGenericAliasLookUp(obj.GetLocation(mStepUnionRootPropertyObject));
                string aliasName;
                if (mAliasNamesCreated.TryGetValue(str, out aliasName))
                {
                    return aliasName;
                }
            }
            return "";
        }
        #endregion
    }
}
