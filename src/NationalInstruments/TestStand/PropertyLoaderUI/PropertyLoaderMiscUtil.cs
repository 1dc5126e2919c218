/*
 * Static helpers for the property loader UI. Lookup strings are classified by matching regex
 * prefixes in a fixed order, which yields the category, sequence name, step id and remaining path;
 * the alias variant also accepts Sequence and Step without a bracketed name. Step id expressions
 * are validated by evaluating them in temporary edit contexts. ExpandContainerAndArray replaces
 * container and array lookups in a group with their basic-type leaf lookups, found by a recursive
 * walk, and records the originals as entire-hierarchy lookups. PropertyLookupIsPartOfHierarchy
 * relates those originals back to their leaves. Two further helpers adjust a destination path when
 * the source type changes and build the plugin error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO.Compression;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyLoaderMiscUtil
    {

        #region Variables
        /// <summary>
        /// Callers accept these patterns only when they match at index 0, and match them
        /// case-insensitively.
        /// </summary>
        internal const string StationGlobalLookupPattern = @"StationGlobals\.";
        internal const string FileGlobalLookupPattern = @"FileGlobals\.";
        internal const string SequenceFileAttributesLookupPattern = @"Attributes\.";
        /// <summary>
        /// The token (((?!"]).)+) takes any run of characters not containing "], so group 1 holds
        /// the sequence name: Sequence["MainSequence"].Locals.X captures MainSequence.
        /// </summary>
        internal const string SequenceLocalLookupPattern = @"Sequence\[""(((?!""]).)+)""\]\.Locals\.";
        internal const string SequenceParameterLookupPattern = @"Sequence\[""(((?!""]).)+)""\]\.Parameters\.";
        internal const string SequenceAttributesLookupPattern = @"Sequence\[""(((?!""]).)+)""\]\.Attributes\.";
        /// <summary>
        /// Group 1 is the sequence name and group 3 the step id; groups 2 and 4 only hold the last
        /// character of each name.
        /// </summary>
        internal const string StepPropertyLookupPattern = @"Sequence\[""(((?!""]).)+)""\]\.Step\[""(((?!""]).)+)""\]\.";

        /// <summary>
        /// The alias patterns make the bracketed sequence and step names optional, which shifts the
        /// name captures to group 2 for the sequence and group 5 for the step.
        /// </summary>
        internal const string StationGlobalAliasLookupPattern = @"StationGlobals\.";
        internal const string FileGlobalAliasLookupPattern = @"FileGlobals\.";
        internal const string SequenceFileAttributesAliasLookupPattern = @"Attributes\.";
        internal const string SequenceLocalAliasLookupPattern = @"Sequence(\[""(((?!""]).)+)""\])?\.Locals\.";
        internal const string SequenceParameterAliasLookupPattern = @"Sequence(\[""(((?!""]).)+)""\])?\.Parameters\.";
        internal const string SequenceAttributesAliasLookupPattern = @"Sequence(\[""(((?!""]).)+)""\])?\.Attributes\.";
        /// <summary>
        /// Groups 1 and 4 are the whole optional brackets, 2 and 5 the names, and 3 and 6 the last
        /// character of each name.
        /// </summary>
        internal const string StepPropertyAliasLookupPattern = @"Sequence(\[""(((?!""]).)+)""\])?\.Step(\[""(((?!""]).)+)""\])?\.";

        #endregion Variables

        #region Public Methods

        public static bool IsUniqueStepIdValid(string stepId, Engine engine, PropertyLoaderOverrideOption overrideOption)
        {
            // Stays false unless one of the branches below shows the expression is usable.
            bool isValid = false;
            try
            {
                // These three step id expressions are accepted by text, case-insensitively,
                // without evaluation.
                if (MiscUtil.StringEqualsIgnoreCase(stepId, "Step.Name"))
                    isValid = true;
                else if (MiscUtil.StringEqualsIgnoreCase(stepId, "Step.TS.Id"))
                    isValid = true;
                else if (MiscUtil.StringEqualsIgnoreCase(stepId, "Step.Name + \"(\" + Step.TS.Id + \")\""))
                    isValid = true;
                else
                {
                    // Any other expression is evaluated against a new Statement step inside an
                    // edit context; a throw anywhere here jumps to the catch block.
                    Step tempStep = engine.NewStep("", "Statement");
                    object oEditContext;
                    PropertyObject tempContext = engine.NewEditContext(tempStep.AsPropertyObject(), Type.Missing, out oEditContext).AsPropertyObject();
                    PropertyObject stepIdVal = tempContext.EvaluateEx(stepId, (int)OptionFlags.Default);
                    PropertyValueTypes valueType = stepIdVal.Type.ValueType;

                    // An expression that evaluates but yields a non-string, such as a number, is
                    // rejected outright and never reaches the override check.
                    if (valueType == PropertyValueTypes.PropValType_String)
                        isValid = true;
                    else
                        isValid = false;
                }
            }
            catch
            {

                // Only when evaluation threw and override options exist are the supported property
                // types tried instead; otherwise the result stays false.
                if (overrideOption != null)
                {
                    // An empty supported-type list leaves the result false.
                    if (overrideOption.SupportedPropertiesType.Length != 0)
                    {
                        int count = overrideOption.SupportedPropertiesType.Length;
                        int current = 0;
                        for (current = 0; current < count; current++)
                        {
                            PropertyObject propertyObject = engine.GetTypeDefinition(overrideOption.SupportedPropertiesType[current]);
                            // Type names that are not found, or are not property-object types, are
                            // skipped and do not count against the expression.
                            if (propertyObject != null && propertyObject.TypeCategory == TypeCategories.TypeCategory_PropertyObject)
                            {
                                try
                                {
                                    // The edit context returned through the out parameter is
                                    // discarded; only whether evaluation throws matters.
                                    PropertyObject tempContext = engine.NewEditContext(propertyObject, Type.Missing, out _).AsPropertyObject();
                                    tempContext.EvaluateEx(stepId, (int)OptionFlags.Default);
                                }
                                catch
                                {
                                    // One failing type rejects the expression, and the break
                                    // leaves current below count.
                                    isValid = false;
                                    break;
                                }
                            }
                        }

                        // current reaches count only when the loop ran to the end without a break;
                        // e.g. two types that both evaluate give current = 2 = count.
                        if (current == count)
                            isValid = true;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Tests the prefixes in a fixed order and stops at the first one that matches at index 0;
        /// if none match, category stays Unknown and every string output stays empty.
        /// </summary>
        public static void GetDetailsForLookup(string propertyLookup, out PropertySelectorCategory category, out string sequenceName, out string stepId, out string lookupWithoutLocation)
        {
            category = PropertySelectorCategory.Unknown;
            sequenceName = "";
            stepId = "";
            lookupWithoutLocation = "";


            Match stationGlobalMatch = Regex.Match(propertyLookup, StationGlobalLookupPattern, RegexOptions.IgnoreCase);
            // Regex.Match returns the leftmost match, so the Index check rejects lookups where the
            // prefix only appears later; Locals.StationGlobals.X is not a station global.
            if (stationGlobalMatch.Success && stationGlobalMatch.Index == 0)
            {
                category = PropertySelectorCategory.StationGlobals;
                // The match starts at 0, so its length is exactly the prefix to strip:
                // StationGlobals.Limits.Low gives Limits.Low.
                lookupWithoutLocation = propertyLookup.Substring(stationGlobalMatch.Length);
                return;
            }

            Match fileGlobalMatch = Regex.Match(propertyLookup, FileGlobalLookupPattern, RegexOptions.IgnoreCase);
            if (fileGlobalMatch.Success && fileGlobalMatch.Index == 0)
            {
                category = PropertySelectorCategory.FileGlobals;
                lookupWithoutLocation = propertyLookup.Substring(fileGlobalMatch.Length);
                return;
            }
            // Attributes. is only accepted at the very start, so sequence-level attributes, which
            // begin with Sequence[, fall through to the later pattern.
            Match fileAttributesMatch = Regex.Match(propertyLookup, SequenceFileAttributesLookupPattern, RegexOptions.IgnoreCase);
            if (fileAttributesMatch.Success && fileAttributesMatch.Index == 0)
            {
                category = PropertySelectorCategory.SequenceFileAttributes;
                lookupWithoutLocation = propertyLookup.Substring(fileAttributesMatch.Length);
                return;
            }
            Match localMatch = Regex.Match(propertyLookup, SequenceLocalLookupPattern, RegexOptions.IgnoreCase);
            if (localMatch.Success && localMatch.Index == 0)
            {
                category = PropertySelectorCategory.Locals;
                // Group 1 is the text between the quotes: Sequence["Main"].Locals.Count gives Main
                // and Count.
                sequenceName = localMatch.Groups[1].Value;
                lookupWithoutLocation = propertyLookup.Substring(localMatch.Length);
                return;
            }
            Match parameterMatch = Regex.Match(propertyLookup, SequenceParameterLookupPattern, RegexOptions.IgnoreCase);
            if (parameterMatch.Success && parameterMatch.Index == 0)
            {
                category = PropertySelectorCategory.Parameters;
                sequenceName = parameterMatch.Groups[1].Value;
                lookupWithoutLocation = propertyLookup.Substring(parameterMatch.Length);
                return;
            }
            Match sequenceAttributesMatch = Regex.Match(propertyLookup, SequenceAttributesLookupPattern, RegexOptions.IgnoreCase);
            if (sequenceAttributesMatch.Success && sequenceAttributesMatch.Index == 0)
            {
                category = PropertySelectorCategory.SequenceAttributes;
                sequenceName = sequenceAttributesMatch.Groups[1].Value;
                lookupWithoutLocation = propertyLookup.Substring(sequenceAttributesMatch.Length);
                return;
            }
            // Checked last: Sequence["Main"].Step["S1"].Limits.Low gives category Step, sequence
            // Main, step id S1 and Limits.Low.
            Match stepPropertyMatch = Regex.Match(propertyLookup, StepPropertyLookupPattern, RegexOptions.IgnoreCase);
            if (stepPropertyMatch.Success && stepPropertyMatch.Index == 0)
            {
                category = PropertySelectorCategory.Step;
                sequenceName = stepPropertyMatch.Groups[1].Value;
                stepId = stepPropertyMatch.Groups[3].Value;
                lookupWithoutLocation = propertyLookup.Substring(stepPropertyMatch.Length);
                return;
            }

        }

        /// <summary>
        /// Uses the same order and defaults as GetDetailsForLookup but applies the alias patterns,
        /// so the sequence and step names may be left out.
        /// </summary>
        public static void GetDetailsForAliasLookup(string propertyLookup, out PropertySelectorCategory category, out string sequenceName, out string stepId, out string lookupWithoutLocation)
        {
            category = PropertySelectorCategory.Unknown;
            sequenceName = "";
            stepId = "";
            lookupWithoutLocation = "";

            Match stationGlobalMatch = Regex.Match(propertyLookup, StationGlobalAliasLookupPattern, RegexOptions.IgnoreCase);
            if (stationGlobalMatch.Success && stationGlobalMatch.Index == 0)
            {
                category = PropertySelectorCategory.StationGlobals;
                lookupWithoutLocation = propertyLookup.Substring(stationGlobalMatch.Length);
                return;
            }

            Match fileGlobalMatch = Regex.Match(propertyLookup, FileGlobalAliasLookupPattern, RegexOptions.IgnoreCase);
            if (fileGlobalMatch.Success && fileGlobalMatch.Index == 0)
            {
                category = PropertySelectorCategory.FileGlobals;
                lookupWithoutLocation = propertyLookup.Substring(fileGlobalMatch.Length);
                return;
            }

            Match fileAttributesMatch = Regex.Match(propertyLookup, SequenceFileAttributesAliasLookupPattern, RegexOptions.IgnoreCase);
            if (fileAttributesMatch.Success && fileAttributesMatch.Index == 0)
            {
                category = PropertySelectorCategory.SequenceFileAttributes;
                lookupWithoutLocation = propertyLookup.Substring(fileAttributesMatch.Length);
                return;
            }

            Match localMatch = Regex.Match(propertyLookup, SequenceLocalAliasLookupPattern, RegexOptions.IgnoreCase);
            if (localMatch.Success && localMatch.Index == 0)
            {
                category = PropertySelectorCategory.Locals;
                sequenceName = string.Empty;
                // When the bracket is absent, group 2 takes no part in the match and its Value is
                // empty, so Sequence.Locals.X yields Locals, an empty sequence name and X.
                if (localMatch.Groups.Count > 2)
                    sequenceName = localMatch.Groups[2].Value;

                lookupWithoutLocation = propertyLookup.Substring(localMatch.Length);
                return;
            }

            Match parameterMatch = Regex.Match(propertyLookup, SequenceParameterAliasLookupPattern, RegexOptions.IgnoreCase);
            if (parameterMatch.Success && parameterMatch.Index == 0)
            {
                category = PropertySelectorCategory.Parameters;
                sequenceName = string.Empty;
                if (parameterMatch.Groups.Count > 2)
                    sequenceName = parameterMatch.Groups[2].Value;

                lookupWithoutLocation = propertyLookup.Substring(parameterMatch.Length);
                return;
            }

            Match sequenceAttributesMatch = Regex.Match(propertyLookup, SequenceAttributesAliasLookupPattern, RegexOptions.IgnoreCase);
            if (sequenceAttributesMatch.Success && sequenceAttributesMatch.Index == 0)
            {
                category = PropertySelectorCategory.SequenceAttributes;
                sequenceName = string.Empty;
                if (sequenceAttributesMatch.Groups.Count > 2)
                    sequenceName = sequenceAttributesMatch.Groups[2].Value;

                lookupWithoutLocation = propertyLookup.Substring(sequenceAttributesMatch.Length);
                return;
            }

            Match stepPropertyMatch = Regex.Match(propertyLookup, StepPropertyAliasLookupPattern, RegexOptions.IgnoreCase);
            if (stepPropertyMatch.Success && stepPropertyMatch.Index == 0)
            {
                // Sequence.Step.Limits.Low yields Step with an empty sequence name and step id.
                // Sequence["Main"].Step["S1"].Limits.Low fills both from groups 2 and 5.
                category = PropertySelectorCategory.Step;
                sequenceName = string.Empty;
                if (stepPropertyMatch.Groups.Count > 2)
                    sequenceName = stepPropertyMatch.Groups[2].Value;

                stepId = string.Empty;
                if (stepPropertyMatch.Groups.Count > 5)
                    stepId = stepPropertyMatch.Groups[5].Value;

                lookupWithoutLocation = propertyLookup.Substring(stepPropertyMatch.Length);
                return;
            }
        }

        /// <summary>
        /// Rewrites the group's selected and all collections in place. Every lookup naming an array
        /// or container is replaced by the lookups of its basic-type leaves and is recorded in
        /// EntireHierarchySelectedLookups. Changes are gathered in four side collections and
        /// applied only after the scan, because the scan enumerates allPropertyCollection.
        /// </summary>
        internal static void ExpandContainerAndArray(CacheClass cache, PropertyLoaderGroupDetails groupDetails)
        {
            StringKeyedCollection selectedPropertyCollection = groupDetails.SelectedLookUpStrings;
            StringKeyedCollection allPropertyCollection = groupDetails.AllLookUpStrings;

            StringKeyedCollection containerAndArrayItemsInAllCollection = new StringKeyedCollection();
            StringKeyedCollection containerAndArrayItemsInSelectedCollection = new StringKeyedCollection();
            StringKeyedCollection lookupsInAllCollection = new StringKeyedCollection();
            StringKeyedCollection lookupsInSelectedCollection = new StringKeyedCollection();
            foreach (string lookup in allPropertyCollection)
            {

                // Each candidate string the cache gives for this lookup is tried in turn; the
                // first existing one that is an array or container decides the expansion. An
                // existing candidate of a basic type does not stop the loop, so later candidates
                // are still tried.
                foreach (string str in cache.GetPropertyObjectLookUpString(lookup))
                {
                    // Check if we can get the property object from the PropertyLookup using GetPropertyObject() method
                    if (cache.RootObject.Exists(str, (int)OptionFlags.Default))
                    {
                        PropertyObject propObject = cache.RootObject.GetPropertyObject(str, (int)OptionFlags.Default);
                        PropertyValueTypes propObjType = propObject.Type.ValueType;

                        if (propObjType == PropertyValueTypes.PropValType_Array || propObjType == PropertyValueTypes.PropValType_Container)
                        {
                            // Recorded whether or not the lookup is selected, and without a
                            // duplicate check.
                            groupDetails.EntireHierarchySelectedLookups.Add(lookup);

                            // Selection status is read before any removal, so leaves are added to
                            // the selected collection only for selected containers.
                            bool inSelectedCollection = selectedPropertyCollection.Contains(lookup);

                            // Leaves are named from the original lookup, not from the candidate
                            // string used to reach the object.
                            List<string> constituentLookups = GetPropertyGroupLookupsForAllBasicTypes(lookup, propObject);

                            if (!containerAndArrayItemsInAllCollection.Contains(lookup))
                                containerAndArrayItemsInAllCollection.Add(lookup);

                            if (inSelectedCollection && !containerAndArrayItemsInSelectedCollection.Contains(lookup))
                                containerAndArrayItemsInSelectedCollection.Add(lookup);

                            foreach (string tempLookup in constituentLookups)
                            {
                                if (!lookupsInAllCollection.Contains(tempLookup))
                                    lookupsInAllCollection.Add(tempLookup);
                                if (inSelectedCollection && !lookupsInSelectedCollection.Contains(tempLookup))
                                    lookupsInSelectedCollection.Add(tempLookup);
                            }

                            // Stops at the first expanded candidate so one lookup is never
                            // expanded twice.
                            break;
                        }
                    }
                }
            }

            // Containers are removed before leaves are added, so a container with no leaves, such
            // as an empty array, simply disappears from the collections.
            foreach (string str in containerAndArrayItemsInAllCollection)
            {
                if (allPropertyCollection.Contains(str))
                    allPropertyCollection.Remove(str);
            }

            foreach (string str in containerAndArrayItemsInSelectedCollection)
            {
                if (selectedPropertyCollection.Contains(str))
                    selectedPropertyCollection.Remove(str);
            }

            // The Contains checks keep leaves that are shared by overlapping containers, or
            // already listed, from being added twice.
            foreach (string str in lookupsInAllCollection)
            {
                if (!allPropertyCollection.Contains(str))
                    allPropertyCollection.Add(str);
            }

            foreach (string str in lookupsInSelectedCollection)
            {
                if (!selectedPropertyCollection.Contains(str))
                    selectedPropertyCollection.Add(str);
            }
        }

        /// <summary>
        /// Walks the property depth-first and returns the lookup of every basic-type leaf.
        /// Attributes come first under baseLookup.Attributes, then container subproperties by name
        /// or array elements by index string; reference values and arrays of references add
        /// nothing. Example: container Locals.S holding number A and container B with string C
        /// returns Locals.S.A and Locals.S.B.C, plus any attribute lookups.
        /// </summary>
        private static List<string> GetPropertyGroupLookupsForAllBasicTypes(string baseLookup, PropertyObject propertyObject)
        {
            List<string> lookups = new List<string>();
            if (propertyObject.HasAttributes)
            {
                List<string> attributesLookups = GetPropertyGroupLookupsForAllBasicTypes(baseLookup + ".Attributes", propertyObject.Attributes);
                lookups.AddRange(attributesLookups);
            }

            PropertyValueTypes type = propertyObject.Type.ValueType;

            if (type == PropertyValueTypes.PropValType_Container)
            {
                int subPropertyCount = propertyObject.GetNumSubProperties("");
                for (int i = 0; i < subPropertyCount; i++)
                {
                    PropertyObject subProperty = propertyObject.GetNthSubProperty("", i, 0);
                    string subPropertyName = subProperty.Name;

                    List<string> subPropertyLookups = GetPropertyGroupLookupsForAllBasicTypes(baseLookup + "." + subPropertyName, subProperty);
                    lookups.AddRange(subPropertyLookups);
                }
            }
            else if (type == PropertyValueTypes.PropValType_Array)
            {
                // Arrays whose elements are references are skipped whole, so they contribute no
                // lookups.
                if (propertyObject.Type.ElementType.ValueType != PropertyValueTypes.PropValType_Reference)
                {
                    int numOfElements = propertyObject.GetNumElements();
                    for (int i = 0; i < numOfElements; i++)
                    {
                        PropertyObject elementProperty = propertyObject.GetPropertyObjectByOffset(i, 0);
                        // The index text from GetArrayIndex is appended directly to the base
                        // lookup with no dot, which is the form the '[' test in
                        // PropertyLookupIsPartOfHierarchy expects.
                        string arrayIndex = propertyObject.GetArrayIndex("", (int)OptionFlags.Default, i);

                        List<string> elementPropertyLookups = GetPropertyGroupLookupsForAllBasicTypes(baseLookup + arrayIndex, elementProperty);
                        lookups.AddRange(elementPropertyLookups);
                    }
                }
            }
            else if (type != PropertyValueTypes.PropValType_Reference)
            {
                // Any other value type that is not a reference is a leaf and contributes its own
                // lookup.
                lookups.Add(baseLookup);
            }

            return lookups;
        }

        internal static bool PropertyLookupIsPartOfHierarchy(string hierarchyLookup, string propertyLookup)
        {
            bool status = false;
            // Case-insensitive: true when the lookup equals the hierarchy lookup or continues it
            // with "." or "[". With Locals.Arr, both Locals.Arr[1].X and LOCALS.ARR match, but
            // Locals.Array does not.
            if (MiscUtil.StringEqualsIgnoreCase(hierarchyLookup, propertyLookup) || propertyLookup.StartsWith((hierarchyLookup + "."), true, null) || propertyLookup.StartsWith(hierarchyLookup + "[", true, null))
                status = true;

            return status;
        }

        public static string GetDestinationPath(Engine mEngine, string initialPath, string extension, PropertySelectorSourceType currentType, PropertySelectorSourceType previousType)
        {
            // Only a constant path containing a '.' is changed. XML to XML replaces the text after
            // the last dot with the first comma-separated extension, any change of type clears the
            // path, and the same non-XML type keeps it. Example: the quoted constant "Data.old"
            // with extension "xml, txt" becomes "Data.xml".
            ExpressionWrapper expressionWrapper = new ExpressionWrapper(mEngine);
            expressionWrapper.Text = initialPath;

            string newPath = initialPath;
            if (expressionWrapper.Expression.GetConstantValue() != null)
            {
                int lastIndex = initialPath.LastIndexOf('.');
                if (lastIndex != -1)
                {
                    string[] extensionSubString = extension.Split(new char[1] { ',' });

                    if (currentType == PropertySelectorSourceType.XML && previousType == PropertySelectorSourceType.XML)
                        newPath = initialPath.Substring(0, lastIndex + 1) + extensionSubString[0].Trim() + "\"";
                    else if (currentType != previousType)
                        newPath = string.Empty;
                }
            }
            return newPath;
        }

        public static string GetErrorDescriptionForPluginErrors(Engine engine, IList<PluginModuleInformation> pluginModuleInformations)
        {
            // Builds the dialog text in two parts. The first is a block listing every plugin id
            // claimed by more than one module, with the module paths. The second gives the path
            // and error description of each module flagged with an error, except modules whose ids
            // are all duplicates and are already shown in the first block.
            string finalPluginErrorDescription = string.Empty;
            // Maps each plugin id to the paths of all modules declaring it; only modules flagged
            // IsPlugin are added.
            Dictionary<string, List<string>> idWithCorrespodingColletionOfModulesMap = new Dictionary<string, List<string>>();
            object oResourceString;

            foreach (PluginModuleInformation pluginModuleInformation in pluginModuleInformations)
            {
                if (pluginModuleInformation.IsPlugin)
                {
                    try
                    {
                        IReadOnlyList<PropertyLoaderPluginInformation> pluginInformations = pluginModuleInformation.PluginInformations;
                        if (pluginModuleInformations != null)
                        {
                            foreach (PropertyLoaderPluginInformation pluginInformation in pluginInformations)
                            {
                                List<string> correspondingPluginModule;
                                // Example: modules A and B both declaring id X give X -> [A, B],
                                // which counts as a duplicate below.
                                if (idWithCorrespodingColletionOfModulesMap.TryGetValue(pluginInformation.Id, out correspondingPluginModule))
                                {
                                    correspondingPluginModule.Add(pluginModuleInformation.PluginPath);
                                }
                                else
                                {
                                    correspondingPluginModule = new List<string>();
                                    correspondingPluginModule.Add(pluginModuleInformation.PluginPath);
                                    idWithCorrespodingColletionOfModulesMap[pluginInformation.Id] = correspondingPluginModule;
                                }
                            }
                        }
                    }
                    catch
                    {
                        //Ignore potential errors in loading the plugin, since we are only intereseted in knowing the errors corresponding to duplicate plugin ids.
                    }
                }
            }

            StringBuilder duplicatePluginIdErrorInformation = new StringBuilder();

            foreach (KeyValuePair<string, List<string>> idWithCorrespodingColletionOfModulesEntry in idWithCorrespodingColletionOfModulesMap)
            {
                if (idWithCorrespodingColletionOfModulesEntry.Value.Count > 1)
                {
                    // The header is written once, before the first duplicate id.
                    if (duplicatePluginIdErrorInformation.Length == 0)
                    {
                        duplicatePluginIdErrorInformation.AppendLine(engine.GetResourceString("PROPERTY_LOADER", "DUPLICATE_PLUGIN_ID_ERROR_HEADER", "DUPLICATE_PLUGIN_ID_ERROR_HEADER", out oResourceString));
                    }
                    // Each duplicate id gets a blank line, a formatted line naming the id, then
                    // one line per module path.
                    duplicatePluginIdErrorInformation.AppendLine();
                    StringBuilder duplicatePluginsWithCorrespondingIdErrorInformation = new StringBuilder();
                    duplicatePluginsWithCorrespondingIdErrorInformation.AppendLine(string.Format(engine.GetResourceString("PROPERTY_LOADER", "DUPLICATE_PLUGIN_ID_ERROR", "DUPLICATE_PLUGIN_ID_ERROR", out oResourceString), idWithCorrespodingColletionOfModulesEntry.Key));
                    foreach (string fileName in idWithCorrespodingColletionOfModulesEntry.Value)
                    {
                        duplicatePluginsWithCorrespondingIdErrorInformation.AppendLine(fileName);
                    }
                    duplicatePluginIdErrorInformation.Append(duplicatePluginsWithCorrespondingIdErrorInformation.ToString());
                }
            }

            finalPluginErrorDescription += duplicatePluginIdErrorInformation.ToString();

            foreach (PluginModuleInformation pluginModuleInformation in pluginModuleInformations)
            {
                if (pluginModuleInformation.PluginContainError)
                {
                    //If the plugin information has both duplicate ID error and plugin loading error - we are in the midst of both errors described above
                    bool isDuplicatePluginId = false;
                    try
                    {
                        IReadOnlyList<PropertyLoaderPluginInformation> pluginInformations = pluginModuleInformation.PluginInformations;
                        if (pluginModuleInformations != null && pluginInformations.Count > 0)
                        {
                            // Starts true and turns false at the first id held by only one module,
                            // so only a module whose every id is duplicated is left out of the
                            // error list.
                            bool isDuplicateId = true;
                            foreach (PropertyLoaderPluginInformation pluginInformation in pluginInformations)
                            {
                                // An id missing from the map, as for a module not flagged
                                // IsPlugin, makes the indexer throw; the catch then counts the
                                // module as not duplicated, so its error is listed.
                                if (idWithCorrespodingColletionOfModulesMap[pluginInformation.Id].Count == 1)
                                {
                                    isDuplicateId = false;
                                    break;
                                }
                            }

                            // A module with no plugin information never reaches this line, so its
                            // error is always listed.
                            isDuplicatePluginId = isDuplicateId;
                        }
                    }
                    catch 
                    {
                        isDuplicatePluginId = false;
                    }

                    //If the corresponding plugin has no duplicate id, the error description is added to the dialog.
                    if (!isDuplicatePluginId)
                    {
                        // Path and description follow on separate lines, each label separated from
                        // its value by a tab.
                        finalPluginErrorDescription += Environment.NewLine + Environment.NewLine + engine.GetResourceString("PROPERTY_LOADER_STEP_TYPE", "PLUGIN_PATH", "PLUGIN_PATH", out oResourceString) + "\t" + pluginModuleInformation.PluginPath;
                        finalPluginErrorDescription += Environment.NewLine + engine.GetResourceString("PROPERTY_LOADER_STEP_TYPE", "ERROR_DESCRIPTION", "ERROR_DESCRIPTION", out oResourceString) + "\t" + pluginModuleInformation.ErrorDescription;
                    }
                }
            }

            return finalPluginErrorDescription;
        }

        #endregion
    }
}
