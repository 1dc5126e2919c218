/*
 * Creates, reuses and deletes TestStand variables that hold IO sessions, and tags each variable it
 * creates with a Boolean IsAutoCreated attribute. For each session in an IO configuration,
 * CreateSessionVariables builds a key from the alias name, its length and the channel list, or
 * from the custom panel name. It reuses an auto-created variable that already has that key, or
 * else creates a new, uniquely named variable in Locals, Parameters, FileGlobals or StationGlobals
 * and writes the variable's location into the session's SessionExpr. When the previous
 * configuration is passed in, the auto-created session variables it used that nothing else
 * references are deleted first. Each edit is recorded through an UndoItemCreator, and each public
 * entry point merges the items on a fresh UndoStack into one undo item, or returns null when
 * nothing was recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using static NationalInstruments.TestStand.TSUtils.MiscUtil;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Keeps no state of its own; every method works on TestStand objects passed in or reached
    /// through the engine.
    /// </summary>
    public static class AutoVariableCreator		
    {
        /// <summary>
        /// Renaming a member changes behaviour: Singularize derives default variable names from
        /// these names, GetVariablePropObj matches lookup prefixes against two of them through
        /// nameof, and Enum.GetValues walks them in this order.
        /// </summary>
        public enum VariableCategories
        {
            Locals,
            Parameters,
            FileGlobals,
            StationGlobals
        }

        /// <summary>
        /// Carries everything CreateVariable needs for one new variable; the empty-string defaults
        /// serve categories that have no sequence file or sequence.
        /// </summary>
        private class VariableInfo
        {
            /// <summary>
            /// Selects the container through GetRootObj and decides which file gets the undo item
            /// and the change count.
            /// </summary>
            internal VariableCategories VariableCategory { get; }
            internal string VariableName { get; }
            /// <summary>
            /// Read by GetRootObj to find the sequence whose Locals or Parameters receive the
            /// variable.
            /// </summary>
            internal string SequenceName { get; }
            internal string SeqFilePath { get; }
            /// <summary>
            /// Used with VariableType only when CreateVariable receives no ready-made value.
            /// </summary>
            internal string VariableTypeNameStr { get;  }
            internal PropertyValueTypes VariableType { get; }

            public VariableInfo(VariableCategories variableCategory, string varName, PropertyValueTypes varType, string typeNameString = "", string seqFilePath = "", string seqName = "")
            {
                VariableCategory = variableCategory;
                VariableName = varName;
                VariableType = varType;
                VariableTypeNameStr = typeNameString;
                SequenceName = seqName;
                SeqFilePath = seqFilePath;
            }
        }

        /// <summary>
        /// Name of the Boolean attribute, set to true, that GetNewVarPropObject adds to every
        /// variable this class creates.
        /// </summary>
        private const string IsAutoCreatedTag = "IsAutoCreated";

        /// <summary>
        /// Gives every session in configurationPropertyObject's IOSessions array a SessionExpr that
        /// names a session variable in the chosen category, and creates the variables that are
        /// missing. configPropObjBeforeUpdate is the configuration before the edit, and null skips
        /// the deletion of its unused variables.
        /// </summary>
        public static void CreateSessionVariables(
            PropertyObject configurationPropertyObject, 
            PropertyObject configPropObjBeforeUpdate, 
            string sequenceName, 
            SequenceFile sequenceFile, 
            SequenceContext context, 
            VariableCategories variableCategory,
            out IUndoItem undoItem)
        {
            // Gathers the undo items of the deletion step and of each creation so they can be
            // merged into a single item at the end.
            var undoStack = (UndoStack)context.Engine.NewUndoStack();
            undoItem = null;
            IUndoItem internalUndoItem = null;

            // Deletion runs before the existing variables are read at the next step, so a variable
            // deleted here cannot be picked for reuse below.
            if (configPropObjBeforeUpdate != null)
            {
                // Location of the current configuration in the sequence file; a reference whose
                // path starts with it does not count as another use of the variable.
                string ioConfigLocator = configurationPropertyObject.GetLocation(sequenceFile.AsPropertyObject());
                DeleteUnusedSessionVariables(context, sequenceFile, sequenceName, configPropObjBeforeUpdate, ioConfigLocator, out internalUndoItem);
                if (internalUndoItem != null)
                {
                    undoStack.Push(internalUndoItem);
                }
            }
            // Maps session keys to the locations of auto-created IO session variables already in
            // the target container. User-made variables are not collected, so they are never
            // reused.
            Dictionary<string,string> existingSessionVariables = GetAutoCreatedSessionAliasNames(GetRootObj(variableCategory, context.Engine, sequenceFile, sequenceName), variableCategory);

            var ioSessionArrayPropObj = configurationPropertyObject.GetPropertyObject("IOSessions", PropertyOptions.PropOption_NoOptions);
            int numSessions = ioSessionArrayPropObj.GetNumElements();
            for (int i = 0; i < numSessions; i++)
            {
                // The session's settings are read from the SessionData attribute of each array
                // element, not from its value.
                var sessionPropObj = ioSessionArrayPropObj.GetPropertyObjectByOffset(i, PropertyOptions.PropOption_NoOptions);
                var sessionDataPropObj = sessionPropObj.Attributes.GetPropertyObject("SessionData", PropertyOptions.PropOption_NoOptions);

                // A custom panel session is named after its panel, and any other session after the
                // LogicalName of its SessionInfo.
                bool isCustomInstr = sessionDataPropObj.GetValBoolean("IsCustomPanel", PropertyOptions.PropOption_NoOptions);
                string variableName = isCustomInstr
                    ? sessionDataPropObj.GetValString("CustomPanelInfo.PanelName", PropertyOptions.PropOption_NoOptions)
                    : sessionDataPropObj.GetValString("SessionInfo.LogicalName", PropertyOptions.PropOption_NoOptions);
                
                // Built from the step's session data in the same format
                // GetAutoCreatedSessionAliasNames uses for variables, so both sides can be
                // matched.
                string sessionKey = GetKeyUsingAliasNameAndChannel(sessionDataPropObj, true);

                // A matching variable is reused. Only SessionExpr is rewritten, and this write
                // adds no undo item.
                if (existingSessionVariables.ContainsKey(sessionKey))
                {
                    sessionPropObj.SetValString("SessionExpr", PropertyOptions.PropOption_NoOptions, existingSessionVariables[sessionKey]);
                    continue;
                }

                // The value is built from the session data, and CreateVariable inserts it under a
                // unique name.
                var newSessionVariable = GetNewSessionVariable(context.Engine, sessionDataPropObj, isCustomInstr);

                // Stays empty if the creation returns empty, which happens when no free name is
                // found, and SessionExpr is then set to an empty string.
                string newSessionVarName = string.Empty;
                switch (variableCategory)
                {
                    case VariableCategories.Locals:
                        newSessionVarName = CreateLocalVariable(PropertyValueTypes.PropValType_NamedType, "NI_IOSession", context,
                            sequenceFile, sequenceName, out internalUndoItem, variableName, newSessionVariable);
                        break;
                    case VariableCategories.Parameters:
                        newSessionVarName = CreateParameter(PropertyValueTypes.PropValType_NamedType, "NI_IOSession", context,
                            sequenceFile, sequenceName, out internalUndoItem, variableName, newSessionVariable);
                        break;
                    case VariableCategories.FileGlobals:
                        newSessionVarName = CreateFileGlobalVariable(PropertyValueTypes.PropValType_NamedType, "NI_IOSession", context,
                            sequenceFile, out internalUndoItem, variableName, newSessionVariable);
                        break;
                    case VariableCategories.StationGlobals:
                        newSessionVarName = CreateStationGlobalVariable(PropertyValueTypes.PropValType_NamedType, "NI_IOSession", context,
                            out internalUndoItem, variableName, newSessionVariable);
                        break;
                }

                if (internalUndoItem != null)
                {
                    undoStack.Push(internalUndoItem);
                }

                // SessionExpr receives a location expression such as Locals.DAQ, which
                // GetAllSessionVariablesUsedByConfig later reads back.
                sessionPropObj.SetValString("SessionExpr", PropertyOptions.PropOption_NoOptions, newSessionVarName);
                // Recording the new variable lets a later session with the same key in this
                // configuration reuse it. Add cannot throw on a duplicate because ContainsKey was
                // checked above.
                existingSessionVariables.Add(sessionKey, newSessionVarName);
            }

            // All pushed items, for example one deletion item plus two creations, are merged into
            // one item, which is removed from the stack and returned.
            if (undoStack.UndoItems.Count > 0)
            {
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);
                undoItem = undoStack.UndoItems.Remove(0);
            }
        }

        /// <summary>
        /// For an ordinary session, builds an NI_IOSession value whose SessionData attribute is a
        /// clone of the step's session data, so the key can later be rebuilt from the variable
        /// alone. For a custom panel, builds a String that holds the serialized panel data, with a
        /// clone of CustomPanelInfo as its NI.CustomPanelInfo attribute.
        /// </summary>
        private static PropertyObject GetNewSessionVariable(IEngine engine,
            PropertyObject sessionDataPropObj, bool isCustomInstr)
        {
            PropertyObject newVar;

            if (!isCustomInstr)
            {
                newVar = engine.NewPropertyObject(PropertyValueTypes.PropValType_NamedType, false, "NI_IOSession",
                    PropertyOptions.PropOption_NoOptions);
                // Cloning keeps the variable's attribute separate from the step's session data
                // object.
                newVar.Attributes.SetPropertyObject("SessionData", PropertyOptions.PropOption_NoOptions,
                    sessionDataPropObj.Clone("", PropertyOptions.PropOption_NoOptions));
            }
            else
            {
                var customPanelInfoAttributesPropertyObject =
                    sessionDataPropObj.GetPropertyObject("CustomPanelInfo", PropertyOptions.PropOption_NoOptions)
                        .Clone("", PropertyOptions.PropOption_NoOptions);
                newVar = engine.NewPropertyObject(PropertyValueTypes.PropValType_String, false, string.Empty,
                    PropertyOptions.PropOption_NoOptions);
                // InsertIfMissing creates the NI container when the new String has none.
                newVar.Attributes.SetPropertyObject("NI.CustomPanelInfo", PropertyOptions.PropOption_InsertIfMissing,
                    customPanelInfoAttributesPropertyObject);
                // The empty lookup string sets the String object's own value.
                newVar.SetValString("", PropertyOptions.PropOption_NoOptions,
                    sessionDataPropObj.GetValString("SerializedData", PropertyOptions.PropOption_NoOptions));
            }

            return newVar;
        }

        /// <summary>
        /// Returns a dictionary that maps the Instrument Session Key to Instrument Session Alias used by the Instrument Session.
        /// </summary>
        private static Dictionary<string, string> GetAutoCreatedSessionAliasNames(PropertyObject rootPropertyObject, VariableCategories varCategory)
        {
            var sessionDictionary = new Dictionary<string, string>();
            // Only direct sub-properties of the container are examined, and only auto-created IO
            // sessions are kept.
            foreach (PropertyObject variable in rootPropertyObject.GetSubProperties("", PropertyOptions.PropOption_NoOptions))
            {
                if (VariableIsIOSession(variable, false) && IsAutoCreatedVariable(variable))
                {
                    // The location is taken relative to the container's parent, so it starts with
                    // the container's own name.
                    string variableLocation = variable.GetLocation(rootPropertyObject.Parent);

                    // For station globals, the first Data. segment (matched ignoring case) is cut
                    // out and StationGlobals. is put in front. For example, Data.DAQ becomes
                    // StationGlobals.DAQ, the same form CreateVariable returns.
                    if (varCategory == VariableCategories.StationGlobals)
                    {
                        string globalsStr = "StationGlobals.";
                        int index = variableLocation.IndexOf("Data.", StringComparison.InvariantCultureIgnoreCase);
                        if (index >= 0)
                        {
                            variableLocation = variableLocation.Remove(index, "Data.".Length);
                            variableLocation = globalsStr + variableLocation;
                        }
                    }

                    // Indexer assignment instead of Add: when two variables share a key, the later
                    // one wins instead of throwing.
                    sessionDictionary[GetKeyUsingAliasNameAndChannel(variable, false)] = variableLocation;
                }
            }
            return sessionDictionary;
        }

        /// <summary>
        /// Acts only on steps of type NI_CreateIOSessionAndApplyIOConfig and otherwise returns with
        /// undoItem null. Runs the configuration overload on each element of the step's
        /// IOConfigurations array without a previous configuration, so nothing is deleted, then
        /// merges the undo items.
        /// </summary>
        public static void CreateSessionVariables(Step step, string sequenceName, SequenceFile sequenceFile, SequenceContext context, VariableCategories variableCategory, out IUndoItem undoItem)
        {
            undoItem = null;
            if (step.StepType.Name != "NI_CreateIOSessionAndApplyIOConfig")
            {
                return;
            }
            var undoStack = (UndoStack)context.Engine.NewUndoStack();
            var ioConfigsArrayPropObj = (step as PropertyObject).GetPropertyObject("IOConfigurations", PropertyOptions.PropOption_NoOptions);
            int numConfigs = ioConfigsArrayPropObj.GetNumElements();
            for (int i = 0; i < numConfigs; i++)
            {
                IUndoItem configUndoItem;
                // Each call reads the existing variables again, so a variable created for an
                // earlier configuration is reused by a later configuration with the same key.
                CreateSessionVariables(ioConfigsArrayPropObj.GetPropertyObjectByOffset(i, PropertyOptions.PropOption_NoOptions), null, sequenceName, sequenceFile, context, variableCategory, out configUndoItem);
                if (configUndoItem != null)
                {
                    undoStack.Push(configUndoItem);
                }
            }
            if (undoStack.UndoItems.Count > 0)
            {
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);
                undoItem = undoStack.UndoItems.Remove(0);
            }
        }

        /// <summary>
        /// Picks a free name in the sequence's Locals, inserts the variable and returns its
        /// location, or an empty string when no free name was found.
        /// </summary>
        private static string CreateLocalVariable(PropertyValueTypes varType, string typeNameStr, SequenceContext context, SequenceFile seqFile, string sequenceName, out IUndoItem undoItem, string newName = "", PropertyObject value = null)
        {
            string varName = GetVariableName(VariableCategories.Locals, newName, context.Engine, seqFile, sequenceName);
            return CreateVariable(new VariableInfo(VariableCategories.Locals, varName, varType, typeNameStr, seqFile.Path, sequenceName), value, context, out undoItem, seqFile);
        }

        /// <summary>
        /// Same as CreateLocalVariable, but the name is checked and the variable placed in the
        /// sequence's Parameters.
        /// </summary>
        private static string CreateParameter(PropertyValueTypes varType, string typeNameStr, SequenceContext context, SequenceFile seqFile, string sequenceName, out IUndoItem undoItem, string newName = "", PropertyObject value = null)
        {
            string varName = GetVariableName(VariableCategories.Parameters, newName, context.Engine, seqFile, sequenceName);

            return CreateVariable(new VariableInfo(VariableCategories.Parameters, varName, varType, typeNameStr, seqFile.Path, sequenceName), value, context, out undoItem, seqFile);
        }

        /// <summary>
        /// No sequence name is passed because file globals belong to the whole file; the location
        /// returned starts with FileGlobals.
        /// </summary>
        private static string CreateFileGlobalVariable(PropertyValueTypes varType, string typeNameStr, SequenceContext context, SequenceFile seqFile, out IUndoItem undoItem, string newName = "", PropertyObject value = null)
        {
            string varName = GetVariableName(VariableCategories.FileGlobals, newName, context.Engine, seqFile);
            return CreateVariable(new VariableInfo(VariableCategories.FileGlobals, varName, varType,typeNameStr, seqFile.Path), value, context, out undoItem, seqFile);
        }

        /// <summary>
        /// No sequence file is used: the container is the engine's Globals, and the undo item and
        /// change count go to the engine's globals file.
        /// </summary>
        private static string CreateStationGlobalVariable(PropertyValueTypes varType, string typeNameStr, SequenceContext context, out IUndoItem undoItem, string newName = "", PropertyObject value = null)
        {
            string varName = GetVariableName(VariableCategories.StationGlobals, newName, context.Engine);
            return CreateVariable(new VariableInfo(VariableCategories.StationGlobals, varName, varType, typeNameStr), value, context, out undoItem);
        }


        /// <summary>
        /// Delete all variables created by the step
        /// </summary>
        /// <param name="context"></param>
        /// <param name="seqFile"></param>
        public static void DeleteAllCreatedVariables( SequenceContext context, SequenceFile seqFile, out IUndoItem undoItem)
        {
            undoItem = null;
            // Covers Locals and Parameters of every sequence in the file plus its file globals;
            // station globals are skipped because the last argument is true.
            List<string> seqNames = GetAllSeqNames(seqFile);
            IEnumerable<PropertyObject> allCategories = GetAllVariableCategoriesPropObj(context.Engine, seqFile, seqNames, true);
            var undoStack = (UndoStack)context.Engine.NewUndoStack();

            foreach (var category in allCategories)
            {
                // Walks backwards so that deleting a sub-property does not shift the indexes still
                // to be visited.
                for (int i = category.GetNumSubProperties("")-1; i >=0 ; i--)
                {
                    var variable = category.GetNthSubProperty("", i, PropertyOptions.PropOption_NoOptions);

                    // An edit is opened for every variable, but an undo item is pushed only when
                    // HaveEditsBeenMade reports a change.
                    var undoItemCreator = (UndoItemCreator)context.Engine.NewUndoItemCreator(EditKinds.EditKind_Generic, context.SequenceFile.AsPropertyObjectFile(), "");
                    undoItemCreator.BeginEditEx(category, variable.GetLocation(category));

                    // Only auto-created variables are deleted; user-made ones in the same
                    // container are left as they are.
                    if (IsAutoCreatedVariable(variable))
                    {
                        //delete variable
                        category.DeleteSubProperty(variable.Name, PropertyOptions.PropOption_NoOptions);
                    }

                    undoItemCreator.EndEdit();
                    if (undoItemCreator.HaveEditsBeenMade)
                    {
                        undoStack.Push(undoItemCreator.CreateAndPostUndoItem(1, ApplicationSites.AppSite_None, Type.Missing));
                    }
                }
            }

            if (undoStack.UndoItems.Count > 0)
            {
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);
                undoItem = undoStack.UndoItems.Remove(0);
            }
        }

        /// <summary>
        /// Look in all variables at variable category that starts with {variableCategory},
        /// delete the ones that are A) Auto Created B) not being used
        /// </summary>        
        internal static void DeleteUnusedSessionVariables(SequenceContext context, SequenceFile seqFile, string sequenceName, PropertyObject ioConfigPropertyObject, string currentConfigLookup, out IUndoItem undoItem)
        {
            undoItem = null;
            // Lookups are the non-empty SessionExpr values of the previous configuration, for
            // example Locals.DAQ.
            IEnumerable<string> sessionVariablesList = GetAllSessionVariablesUsedByConfig(ioConfigPropertyObject);
            var undoStack = (UndoStack)context.Engine.NewUndoStack();
            // The sequence is resolved through context.SequenceFile; seqFile is used only to raise
            // the change count after a deletion.
            var seqObj = context.SequenceFile.GetSequenceByName(sequenceName);
            foreach (var sessionVarLookup in sessionVariablesList)
            {
                {
                    PropertyObject variableCategoryPropObj;
                    // The category is taken from the lookup's prefix. A StationGlobals prefix
                    // yields null, so station globals are never deleted here.
                    var variablePropObj = GetVariablePropObj(seqObj, sessionVarLookup, out variableCategoryPropObj);
                    // User-made variables are kept even when nothing references them.
                    if (variablePropObj == null || !IsAutoCreatedVariable(variablePropObj)) continue;

                    // Only variables that are IO sessions or custom panel sessions are considered
                    // for deletion.
                    if (!VariableIsIOSession(variablePropObj) && !VariableIsCustomPanelSession(variablePropObj))
                    {
                        continue;
                    }

                    var variableLookupInCategory = variablePropObj.GetLocation(variableCategoryPropObj);
                    // SmartRename is built for the sequence index derived from the variable's
                    // location in the file, then searched for references to the lookup.
                    var seqIndex = SmartRenameHelper.GetSequenceIndex(variablePropObj.GetLocation(context.SequenceFile.AsPropertyObject()));
                    SmartRename smartRename = new SmartRename(context.Engine, context.SequenceFile, seqIndex);
                    // The variable is deleted only when it has no reference, or when its single
                    // reference lies under the current configuration.
                    if (CheckIfVariableIsNotUsed(smartRename.FindAllReferences(sessionVarLookup, null, true), currentConfigLookup))
                    {
                        //Delete the session variable
                        var undoItemCreator = (UndoItemCreator)context.Engine.NewUndoItemCreator(EditKinds.EditKind_Generic, context.SequenceFile.AsPropertyObjectFile(),"DELETED_AUTO_CREATE");
                        // BeginEditEx and EndEdit bracket the deletion so that an undo item can be
                        // built from it.
                        undoItemCreator.BeginEditEx(variableCategoryPropObj, variableLookupInCategory);
                        variableCategoryPropObj.DeleteSubProperty(variableLookupInCategory, PropertyOptions.PropOption_NoOptions);
                        //Mark seq file as changed
                        seqFile.IncChangeCount();
                        undoItemCreator.EndEdit();

                        if (undoItemCreator.HaveEditsBeenMade)
                        {
                            undoStack.Push(undoItemCreator.CreateAndPostUndoItem(1, ApplicationSites.AppSite_None, Type.Missing));
                        }
                    }
                }
            }
            if (undoStack.UndoItems.Count > 0)
            {
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);
                undoItem = undoStack.UndoItems.Remove(0);
            }
        }

        /// <summary>
        /// Builds the key that pairs step session data with an existing variable. isStepProperty
        /// true reads the step's session data directly, and false reads a variable's SessionData
        /// attribute. A custom panel is keyed by its panel name alone; any other session by alias,
        /// '_', alias length, '_' and channel list. For example, alias DAQ with channels ai0 gives
        /// DAQ_3_ai0.
        /// </summary>
        private static string GetKeyUsingAliasNameAndChannel(PropertyObject propertyObject, bool isStepProperty)
        {
            string aliasName;
            string aliasNameLength;
            string channelString;
            if (isStepProperty)
            {
                if (propertyObject.GetValBoolean("IsCustomPanel", PropertyOptions.PropOption_NoOptions))
                {
                    return propertyObject.GetValString("CustomPanelInfo.PanelName", PropertyOptions.PropOption_NoOptions);
                }
                aliasName = propertyObject.GetValString("SessionInfo.LogicalName", PropertyOptions.PropOption_NoOptions);
                // The length keeps keys apart when a name contains the separator: alias A_B with
                // channels C gives A_B_3_C, while alias A with channels B_C gives A_1_B_C.
                aliasNameLength = '_' + (aliasName).Length.ToString() + '_';
                channelString = propertyObject.GetValString("SessionInfo.ChannelList", PropertyOptions.PropOption_NoOptions);
            }
            else
            {
                // Custom panel variables hold the panel name in their NI.CustomPanelInfo
                // attribute, where GetNewSessionVariable put it.
                if (VariableIsCustomPanelSession(propertyObject))
                {
                    return propertyObject.Attributes.GetValString("NI.CustomPanelInfo.PanelName", PropertyOptions.PropOption_NoOptions);
                }

                var protoPropObject = propertyObject.Attributes.GetPropertyObject("SessionData", PropertyOptions.PropOption_NoOptions);
                aliasName = protoPropObject.GetValString("SessionInfo.LogicalName", PropertyOptions.PropOption_NoOptions);
                aliasNameLength = '_' + (aliasName).Length.ToString() + '_';
                channelString = protoPropObject.GetValString("SessionInfo.ChannelList", PropertyOptions.PropOption_NoOptions);
            }
            return (aliasName + aliasNameLength + channelString);
        }

        /// <summary>
        /// From the prefix of the session variable string, get the correct PropertyObject variable
        /// </summary>
        /// <param name="sequence">Sequence </param>
        /// <param name="sessionVarLookup">String specifying the variable location.</param>
        /// <param name="variableCategoryPropObj">The property object that contains the variable that corresponds to sessionVarLookup.</param>
        private static PropertyObject GetVariablePropObj(Sequence sequence, string sessionVarLookup, out PropertyObject variableCategoryPropObj)
        {
            // The text before the first dot names the container: Locals.DAQ gives category Locals.
            var variableCategory = sessionVarLookup.Split('.')[0];
            switch (variableCategory)
            {
                case "Locals":
                    variableCategoryPropObj = sequence.Locals;
                    break;
                // nameof ties these prefixes to the enum member names; Locals is written as a
                // literal with the same text.
                case nameof(VariableCategories.Parameters):
                    variableCategoryPropObj = sequence.Parameters;
                    break;
                case nameof(VariableCategories.FileGlobals):
                    variableCategoryPropObj = sequence.SequenceFile.FileGlobalsDefaultValues;
                    break;
                default:
                    variableCategoryPropObj = null;
                    break;
            }

            // Everything after the category and its dot is the path inside the container, so
            // Locals.DAQ gives DAQ.
            string variableName = sessionVarLookup.Substring(variableCategory.Length + 1);
            // Exists is checked first, so a missing variable gives null rather than a failed
            // lookup.
            if (variableCategoryPropObj != null && variableCategoryPropObj.Exists(variableName, PropertyOptions.PropOption_NoOptions))
            {
                return variableCategoryPropObj.GetPropertyObject(variableName, PropertyOptions.PropOption_NoOptions);
            }

            return null;
        }

        /// <summary>
        /// Gets all the session variable names used by an {ioConfigPropertyObject}.
        /// Note: The variable name can have multiple formats. For example:
        /// step.Locals.NI_IOSession and step.Locals["NI_IOSession"] should refer to the same entry.
        /// </summary>
        /// <param name="ioConfigPropertyObject">IO configuration propertyobject.</param>
        /// <returns></returns>
        private static IEnumerable<string> GetAllSessionVariablesUsedByConfig(PropertyObject ioConfigPropertyObject)
        {
            var sessionVarLookupList = new List<string>();
            var ioSessionArrayPropObj = ioConfigPropertyObject.GetPropertyObject("IOSessions", PropertyOptions.PropOption_NoOptions);
            int numSessions = ioSessionArrayPropObj.GetNumElements();

            for (int i = 0; i < numSessions; ++i)
            {
                string sExpr = ioSessionArrayPropObj.GetPropertyObjectByOffset(i, PropertyOptions.PropOption_NoOptions)
                    .GetValString("SessionExpr", PropertyOptions.PropOption_NoOptions);
                // A session with an empty SessionExpr has no variable, so it is skipped.
                if (!string.IsNullOrEmpty(sExpr))
                {
                    sessionVarLookupList.Add(sExpr);
                }
            }

            return sessionVarLookupList;
        }

        /// <summary>
        /// Checks the search result and returns true if and only if references for the Session Variable is only the current config reference.
        /// </summary>
        /// <param name="searchResults">SearchResult.</param>
        /// <param name="createSessionStepLookup">Lookup string for Create Session Step in the ioConfigLookup. (This is unique in the sequence)</param>
        /// <returns>Boolean indicating presence of any other references to the session variable other than the current config reference.</returns>
        private static bool CheckIfVariableIsNotUsed(SearchResults searchResults, string createSessionStepLookup)
        {
            // Zero matches means unused. One match means unused only if its property path starts
            // with createSessionStepLookup. Two or more matches always mean the variable is used.
            bool isVarReferenced;
            switch (searchResults.NumMatches)
            {
                case 0:
                    isVarReferenced = false;
                    break;
                case 1:
                    {
                        isVarReferenced = !searchResults.GetMatch(0).GetPropertyPath(false).StartsWith(createSessionStepLookup);
                    }
                    break;
                default:
                    isVarReferenced = true;
                    break;
            }
            return !isVarReferenced;
        }

        /// <summary>
        /// Returns one container per sequence for Locals and Parameters, and one each for
        /// FileGlobals and, unless ignoreStationGlobals is set, StationGlobals, in enum order.
        /// </summary>
        private static IEnumerable<PropertyObject> GetAllVariableCategoriesPropObj(IEngine engine, SequenceFile seqFile, IReadOnlyCollection<string> seqNames, bool ignoreStationGlobals)
        {
            var retList = new List<PropertyObject>();

            foreach (VariableCategories category in Enum.GetValues(typeof(VariableCategories)))
            {
                if (ignoreStationGlobals && category == VariableCategories.StationGlobals) continue;

                // Locals and Parameters exist per sequence, so each sequence name adds its own
                // container.
                if (category == VariableCategories.Locals || category == VariableCategories.Parameters )
                        retList.AddRange(seqNames.Select(seqName => GetRootObj(category, engine, seqFile, seqName)));
                else
                    retList.Add(GetRootObj(category, engine, seqFile,string.Empty));
            }
            return retList;
        }

        private static List<string> GetAllSeqNames(SequenceFile seqFile)
        {
            var seqNames = new List<string>();
            // A null file gives an empty list, so no per-sequence containers are collected.
            if (seqFile == null) return seqNames;

            int numSeqs = seqFile.NumSequences;
            for (int i = 0; i < numSeqs; i++)
            {
                seqNames.Add(seqFile.GetSequence(i).Name);
            }
            return seqNames;
        }

        private static string GetVariableName(VariableCategories varCategory, string proposedVarName, IEngine engine, SequenceFile seqFile = null, string sequenceName = "")
        {
            // With no proposed name, the category name minus its last letter is used, for example
            // FileGlobals gives FileGlobal.
            string initialName = !string.IsNullOrEmpty(proposedVarName) ? proposedVarName : Singularize(varCategory.ToString());
            return GetUniqueNameForGivenName(engine, initialName, varCategory, sequenceName, seqFile);
        }

        /// <summary>
        /// Sanitizes the name, then appends _1, _2 and so on while the name exists in the target
        /// container. If Session and Session_1 exist, Session_2 is returned. A null container skips
        /// the check.
        /// </summary>
        private static string GetUniqueNameForGivenName(IEngine engine, string proposedVarName, VariableCategories varCategory, string sequenceName = "", SequenceFile seqFile = null)
        {
            int i = 1;
            PropertyObject results = GetRootObj(varCategory, engine, seqFile, sequenceName);

            proposedVarName = SanitizeVariableName(proposedVarName);
            string varName = proposedVarName;
            // The loop stops once i reaches 100, after candidates up to Name_99 have been tried.
            while (results != null && results.Exists(varName, 0) && i < 100)
            {
                varName = proposedVarName + '_' + i;
                i++;
            }
            // In that case the empty string returned makes CreateVariable insert nothing.
            return (i != 100) ? varName : string.Empty;
        }

        /// <summary>
        /// Example: my-dev,extra becomes my_dev, because '-' is replaced and everything from the
        /// comma on is dropped. 5V becomes I5V, and #x becomes _x.
        /// </summary>
        private static string SanitizeVariableName(string originalName)
        {
            var sb = new StringBuilder(originalName);

            // If the name contains a comma followed by text, truncate.
            for (int i = 1; i < sb.Length; i++)
            {
                // The loop starts at index 1; the first character is checked after it because it
                // follows stricter rules.
                if (char.IsLetterOrDigit(sb[i]) || sb[i] == '_') continue;

                if (sb[i] == ',')
                {
                    // The text is truncated at the comma and the loop ends, so later characters
                    // are not checked.
                    sb = new StringBuilder(sb.ToString(0, i));
                    break;
                }

                // If there are any other characters, replace them with an underscore.
                sb[i] = '_';
            }

            // If the first letter is not a letter or underscore, we cannot use the name.
            if (!char.IsLetter(sb[0]) && sb[0] != '_')
            {
                // A leading digit is kept behind an added 'I'; any other leading character that is
                // not a letter becomes '_'.
                if (char.IsNumber(sb[0]))
                {
                    // Prefix numbers with a letter.
                    sb.Insert(0, 'I');
                }
                else
                {
                    sb[0] = '_';
                }
            }

            // Trailing underscores are removed, including ones produced by replacement, so Dev 1
            // followed by a space becomes Dev_1.
            return sb.ToString().TrimEnd('_');
        }
        #region private functions

        /// <summary>
        /// Maps a category to its container: the named sequence's Locals or Parameters, the file's
        /// FileGlobalsDefaultValues, or the engine's Globals. seqFile and sequenceName are read
        /// only for the categories that use them.
        /// </summary>
        private static PropertyObject GetRootObj(VariableCategories varCategory, IEngine engine, SequenceFile seqFile, string sequenceName)
        {
            PropertyObject results;
            switch (varCategory)
            {
                case VariableCategories.Locals:
                    results = seqFile.GetSequenceByName(sequenceName).Locals;
                    break;
                case VariableCategories.Parameters:
                    results = seqFile.GetSequenceByName(sequenceName).Parameters;
                    break;
                case VariableCategories.FileGlobals:
                    results = seqFile.FileGlobalsDefaultValues;
                    break;
                case VariableCategories.StationGlobals:
                    results = engine.Globals;
                    break;
                default:
                    results = null;
                    break;
            }
            return results;
        }

        private static string Singularize(string str)
        {
            // Drops the last character, so Parameters becomes Parameter; it assumes a non-empty
            // string.
            return str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// Appends a new variable to its category's container inside an undoable edit, raises the
        /// owning file's change count and returns a location such as Locals.DAQ or
        /// StationGlobals.DAQ. An empty name makes it return an empty string without any edit.
        /// </summary>
        private static string CreateVariable(VariableInfo varInfo, PropertyObject newValue, SequenceContext context, out IUndoItem undoItem, SequenceFile seqFile = null)
        {
            undoItem = null;
            if (string.IsNullOrEmpty(varInfo.VariableName)) return string.Empty;
            PropertyObject rootObject = GetRootObj(varInfo.VariableCategory, context.Engine, seqFile, varInfo.SequenceName);
            // Station globals are edited in the engine's globals file and all other categories in
            // the sequence file, so seqFile must be given for them.
            var undoItemCreator = (UndoItemCreator)context.Engine.NewUndoItemCreator(EditKinds.EditKind_InsertSubProp, varInfo.VariableCategory == VariableCategories.StationGlobals ? context.Engine.GlobalsFile : seqFile.AsPropertyObjectFile(), "CREATE_VARIABLE");
            undoItemCreator.BeginEditEx(rootObject, varInfo.VariableName);

           // Inserting at the current count of sub-properties appends the variable after the
           // existing ones.
           rootObject.InsertSubProperty("", PropertyOptions.PropOption_NoOptions, rootObject.GetNumSubProperties(""),
                GetNewVarPropObject(newValue, varInfo, context.Engine));

            string varLocation = string.Empty;
            if (varInfo.VariableCategory == VariableCategories.Parameters || varInfo.VariableCategory == VariableCategories.Locals)
            {
                //Increment SeqFile count
                seqFile.IncChangeCount();
                // The prefix comes from the container's location within its sequence, for example
                // Locals.
                varLocation = rootObject.GetLocation(rootObject.Parent) + '.' + varInfo.VariableName;
            }
            else if(varInfo.VariableCategory == VariableCategories.FileGlobals)
            {
                //Increment SeqFile count
                seqFile.IncChangeCount();
                varLocation = "FileGlobals" + '.' + varInfo.VariableName;
            }
            else if(varInfo.VariableCategory == VariableCategories.StationGlobals)
            {
                context.Engine.GlobalsFile.IncChangeCount();
                varLocation = "StationGlobals" + '.' + varInfo.VariableName;
            }
            undoItemCreator.EndEdit();

            // undoItem stays null when no edit was recorded.
            if (undoItemCreator.HaveEditsBeenMade)
            {
                undoItem = undoItemCreator.CreateAndPostUndoItem(1, ApplicationSites.AppSite_None, Type.Missing);
            }

            return varLocation;
        }

        /// <summary>
        /// Uses the given value, or a new value of the recorded type, names it after the chosen
        /// variable and adds the IsAutoCreated attribute set to true.
        /// </summary>
        private static PropertyObject GetNewVarPropObject(PropertyObject newValue, VariableInfo varInfo, IEngine engine)
        {
            var autoCreatedTagPropObj = engine.NewPropertyObject(PropertyValueTypes.PropValType_Boolean, false, string.Empty,
                PropertyOptions.PropOption_NoOptions);
            autoCreatedTagPropObj.Name = IsAutoCreatedTag;
            autoCreatedTagPropObj.SetValBoolean("", PropertyOptions.PropOption_NoOptions, true);

            // newValue is used directly, so its Name is changed on the object the caller passed
            // in.
            var newVarPropObject = newValue ?? engine.NewPropertyObject(varInfo.VariableType, false, varInfo.VariableTypeNameStr,
                    PropertyOptions.PropOption_NoOptions); ;
            newVarPropObject.Name = varInfo.VariableName;
            if (VariableIsIOSession(newVarPropObject))
            {
                // An IO session value gets the tag directly under Attributes.
                newVarPropObject.Attributes.InsertSubProperty("", PropertyOptions.PropOption_NoOptions, 0, autoCreatedTagPropObj);
            }
            else
            {
                // Any other value gets the tag inside an NI attribute container, created if
                // missing.
                newVarPropObject.Attributes.InsertSubProperty("NI", PropertyOptions.PropOption_InsertIfMissing, 0, autoCreatedTagPropObj);
            }
            return newVarPropObject;
        }
        #endregion
    }
}
