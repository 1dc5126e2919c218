using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib
{
    /// <summary>
    ///
    /// Class to perform Smart Rename operation / functionalities
    ///
    /// </summary>
    public class SmartRename
    {
        public class SmartRenameStatus
        {
            /// <summary>
            /// These are ambiguous matches that were reported but not changed. The field is null
            /// when there are none.
            /// </summary>
            public List<SearchMatch> referencesNotUpdated;
            /// <summary>
            /// This counts only replacements that succeeded. Invalid matches are skipped and not
            /// counted.
            /// </summary>
            public int numReferencesUpdated;
            public bool errorOccurred;
            public string errorMessage;
        }

        public enum SearchType
        {
            /// <summary>
            /// These are bit flags, so values combine with "|". FindAndUpdateAllReferences adds
            /// AmbiguousReference to whatever the caller passes.
            /// </summary>
            DirectReference = 0b_000_00_001,
            AmbiguousReference = 0b_000_00_010,
            StringLiterals = 0b_000_00_100,
            Comments = 0b_000_01_000,
            UnresolvedReference = 0b_000_10_000,
            Variables = 0b_001_00_000,
            Steps = 0b_010_00_000,
            DirectReferenceAndOtherReference = DirectReference | AmbiguousReference,
            DirectReferenceAndUnresolvedReference = DirectReference | UnresolvedReference,
            VariableAndOtherAutoCreatedVariable = DirectReference | AmbiguousReference | UnresolvedReference
        }

        #region Variables

        private string mOriginalName;
        private string mNewName;
        private string mQualifiedNewName;
        private ScopeOfUpdateOperation mScope;
        private Engine mTSEngine;
        private PropertyObjectFile mSequenceFile;
        private int mSeqIndex;
        private string mSubPropertyToSearch;
        private bool mIsFileGlobal;
        #endregion

        public enum ScopeOfUpdateOperation { CurrentSequence, CurrentSequenceFile, UserDefined };
        private const string LOCALS_IDENTIFIER = "Locals";
        private const string PARAMETERS_IDENTIFIER = "Parameters";
        private const string FILEGLOBALS_IDENTIFIER = "FileGlobals";
        private const string SEQUENCE_IN_LOCATION_STRING = "Seq[";
        private const string FILEGLOBALS_LOOKUP_STRING = "Data.FileGlobalDefaults.";

        private const int SEARCH_USING_EXPRESSION_FLAG_VALUE = 0x800;
        private const int SEARCH_FILTER_ALL = 0xFFFFFF;
        private const int DEFAULT_ELEMENTS_TO_SEARCH = 6;

        /// <summary>
        /// Constructor for the SmartRename Class
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="seqFile"></param>
        public SmartRename(Engine engine, SequenceFile seqFile, int seqIndex = -1)
        {
            mTSEngine = engine;
            mSequenceFile = seqFile.AsPropertyObjectFile();
            // -1 means no particular sequence. A file global rename searches the whole file either
            // way, while locals and parameters still need a real index.
            mSeqIndex = seqIndex;
            mIsFileGlobal = false;
        }

        /// <summary>
        /// Function to find all the references of the property object within the file or the sequence based on the value of the scope variable
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="locationsToExcludeFromSearch"></param>
        /// <param name="processWindowsMessagesDuringSearch"></param>
        /// <returns></returns>
        public SearchResults FindAllReferences(string oldName, string[] locationsToExcludeFromSearch = null, bool processWindowsMessagesDuringSearch = true)
        {
            mOriginalName = oldName;
            SetSubPropertyToSearch();

            SearchResults results = mSequenceFile.AsPropertyObject().Search(mSubPropertyToSearch, mOriginalName,
                SEARCH_USING_EXPRESSION_FLAG_VALUE,
                SEARCH_FILTER_ALL, DEFAULT_ELEMENTS_TO_SEARCH,
                null, null, null, locationsToExcludeFromSearch);

            // The loop returns only once the search has finished. The caller's flag decides
            // whether window messages are pumped while it waits, so the returned results are
            // always complete.
            while (results.IsComplete(true, processWindowsMessagesDuringSearch) == false)
            {
                //Wait for it to complete..
            }

            return results;
        }

        /// <summary>
        /// Function to search for all references of a given variable a particular property object and its children
        /// This is helpful for renaming operations which are scoped to a sequence
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="objToSearchIn"></param>
        /// <param name="searchCurrentObjectAndChildren"></param>
        /// <param name="elementsToSearchIn"></param>
        /// <returns></returns>
        public SearchResults FindAllReferencesInPropertyObject(string oldName, string objToSearchIn,
            bool searchCurrentObjectAndChildren = false, int elementsToSearchIn = DEFAULT_ELEMENTS_TO_SEARCH)
        {
            mOriginalName = oldName;
            SetSubPropertyToSearch();

            string searchRoot = objToSearchIn;
            string[] resultLocations = null;
            if(!searchCurrentObjectAndChildren)
            {
                // This splits a dotted path into a search root and a single result location. For
                // example, "Data.Seq[2].Main" gives the root "Data.Seq[2]" and the location
                // "Main", so only that child is searched.
                int endIndex = objToSearchIn.LastIndexOf('.');
                resultLocations = new string[1];
                resultLocations[0] = objToSearchIn.Substring(endIndex + 1);
                searchRoot = objToSearchIn.Substring(0, endIndex);
            }

            SearchResults results = mSequenceFile.AsPropertyObject().Search(searchRoot, mOriginalName,
                SEARCH_USING_EXPRESSION_FLAG_VALUE,
                SEARCH_FILTER_ALL, elementsToSearchIn,
                null, resultLocations, null, null);

            // This is the same blocking wait as in FindAllReferences, but window messages are
            // always processed here.
            while (results.IsComplete(true, true) == false)
            {
                //Wait for it to complete..
            }

            return results;
        }

        /// <summary>
        /// Function to set the subproperty that needs to be searched upon, based on the type of sequence file - sequence file or process model file
        /// </summary>
        private void SetSubPropertyToSearch()
        {
            if (mSequenceFile == null)
            {
                // The file is checked before the scope is worked out, because both lookups below
                // use it.
                throw new ArgumentException("The sequenceFile/ownerDoc parameter specified is null");
            }

            //we need to check the scope of the change being done - a change in a sequence need not impact the rest of the sequences in the file (e.g. in a process model file)
            //Hence, we need to only think about pertinent places to look up variables, based on the scope of the operation
            SetScopeOfSmartRenameOperation();
            //If the change is being done in a sequence file, we need to always look up in the current sequence, 
            //if it is a local/parameter variable of the sequence or an expression calling the sequence / locals  / parameters
            if (mScope == ScopeOfUpdateOperation.CurrentSequence)
            {
                // The scope is limited to one sequence. For example, mSeqIndex 3 gives
                // "Data.Seq[3]".
                mSubPropertyToSearch = "Data.Seq[" + mSeqIndex.ToString() + "]";
            }
            else
            {
                //we search the entire file for the given variable, all sequences and steps would be included in this search operation 
                mSubPropertyToSearch = "";
            }
        }

        /// <summary>
        /// Function to determine the scope (e.g. the file or the sequence level) of the object in consideration
        /// </summary>
        private void SetScopeOfSmartRenameOperation()
        {
            Expression tsExpression = mTSEngine.NewExpression();
            tsExpression.Text = mOriginalName;
            tsExpression.Tokenize(0, 0);
            int tokenIndex = 0;
            int charIndex = -1;
            int numChars = 0;
            TokenCode tokenCode;
            string tokenText = null;
            tsExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenText);
            // Only the first token decides the scope. "Locals.Count" and "Parameters.X" both yield
            // "Locals" or "Parameters" here, and the comparison ignores case.
            if (tokenText.Equals(LOCALS_IDENTIFIER, System.StringComparison.OrdinalIgnoreCase) ||
                tokenText.Equals(PARAMETERS_IDENTIFIER, System.StringComparison.OrdinalIgnoreCase))
            {
                mScope = ScopeOfUpdateOperation.CurrentSequence;
                mIsFileGlobal = false;
                return;
            }
            else if (tokenText.Equals(FILEGLOBALS_IDENTIFIER, System.StringComparison.OrdinalIgnoreCase))
            {
                // The flag is set before the scope is chosen, because GetPropertyObjectFromName
                // relies on it to look the variable up under the file's global defaults.
                mIsFileGlobal = true;
                // A file global is declared for the whole file, so the whole file is searched, with
                // a sequence index given or without one.
                if (mSeqIndex > -1)
                {
                    mScope = ScopeOfUpdateOperation.CurrentSequenceFile;
                    return;
                }
                // Names whose first token is none of the three identifiers leave mScope as the
                // previous call set it. On a new instance that is CurrentSequence, the enum's zero
                // value.
                mScope = ScopeOfUpdateOperation.CurrentSequenceFile;
            }
        }

        private PropertyObject GetPropertyObjectFromName(string variableName)
        {
            // Locals and parameters are resolved relative to the sequence at mSeqIndex, so this
            // path needs a valid sequence index.
            if (!mIsFileGlobal)
            {
                // The variable might be Locals or Parameters
                return (mSequenceFile as SequenceFile).GetSequence(mSeqIndex).AsPropertyObject()
                    .GetPropertyObject(variableName, 0);
            }

            // The first occurrence of "FileGlobals", in any case, is replaced. For example,
            // "FileGlobals.Count" becomes "Data.FileGlobalDefaults.Count".
            int index = variableName.IndexOf(FILEGLOBALS_IDENTIFIER, System.StringComparison.OrdinalIgnoreCase);
            if (index > -1)
            {
                variableName = variableName.Remove(index, FILEGLOBALS_IDENTIFIER.Length);
                variableName = variableName.Insert(index, FILEGLOBALS_LOOKUP_STRING);
            }

            return mSequenceFile.AsPropertyObject().GetPropertyObject(variableName, 0);
        }
        
        /// <summary>
        /// Function to update all the references in the given file (or a given sequence) along with the text specified in comments
        /// </summary>
        /// <param name="rawResults">Search results</param>
        /// <param name="newName">Replacement string</param>
        /// <param name="opStatus">results of the operation </param>
        /// <param name="isMove">True if the variable has been moved to a different object</param>
        /// <param name="rename">True if the declaration itself should be renamed</param>
        public bool UpdateAllReferences(List<SearchMatch> rawResults, string newName, out SmartRenameStatus opStatus, bool isMove = false, bool rename = true)
        {
            opStatus = new SmartRenameStatus();
            bool updateComplete = false;
            // An empty name returns false before anything is touched. opStatus then holds only its
            // defaults.
            if (string.IsNullOrEmpty(newName))
            {
                return updateComplete;
            }
           
            mQualifiedNewName = newName;
            mNewName = SmartRenameHelper.GetNameFromQualifiedName(newName);

            if (rawResults != null)
            {
                string errorMessage = "";
                opStatus.errorMessage = "";
                foreach (SearchMatch rawResult in rawResults)
                {
                    // Invalid matches are neither counted nor reported as errors.
                    if (!rawResult.MatchIsValid)
                    {
                        continue;
                    }

                    if (SmartRenameHelper.DoReplaceOnObject(rawResult, mQualifiedNewName, mSequenceFile, mTSEngine,
                        out errorMessage, isMove))
                    {
                        opStatus.numReferencesUpdated++;
                    }
                    else
                    {
                        opStatus.errorOccurred = true;
                        // Each failed replacement appends its message on a new line, so several
                        // failures are all kept.
                        opStatus.errorMessage += System.Environment.NewLine + errorMessage;
                    }
                }

                // This means the list was processed, not that every replacement succeeded. Check
                // errorOccurred for failures.
                updateComplete = true;
            }

            // The declaration is renamed even when rawResults is null. It receives only the
            // unqualified part of newName.
            if (rename)
            {
                // The lookup uses the name that was searched for. FindAllReferences or
                // FindAllReferencesInPropertyObject must have run first so that mOriginalName and
                // the scope are set.
                PropertyObject renameObj = GetPropertyObjectFromName(mOriginalName);
                if (renameObj != null)
                {
                    renameObj.Name = mNewName;
                }
            }

            return updateComplete;
        }

        void RenameVariableAndCreateUndoItem(string newName, string categoryResourceString,
            out IUndoItem renameUndoItem)
        {
            renameUndoItem = null;

            // RenameVariableAndCreateUndoItem depends on mOriginalName and mIsFileGlobal from an
            // earlier search on this instance.
            PropertyObject renameObj = GetPropertyObjectFromName(mOriginalName);
            SmartRenameUndoItemCreator undoItem = new SmartRenameUndoItemCreator(EditKinds.EditKind_ModifyContents,
                mSequenceFile, categoryResourceString, mTSEngine, true);

            undoItem.BeginEdit(renameObj);
            renameObj.Name = SmartRenameHelper.GetNameFromQualifiedName(newName);
            undoItem.EndEdit();

            // When the rename changed nothing, no undo item is posted and the change count is left
            // alone.
            if (!undoItem.HaveEditsBeenMade) return;

            mSequenceFile.IncChangeCount();

            renameUndoItem = undoItem.CreateAndPostUndoItem(0, 0, Type.Missing);
        }

        ///<summary>
        /// Function to create undo item for updates done on all references
        /// </summary>
        /// <param name="resultsToUpdate"></param>
        /// <param name="rawResults"></param>
        /// <param name="newName"></param>
        /// <param name="isMove"></param>
        /// <param name="opStatus"></param>
        /// <param name="renameUndoItem"></param>
        void UpdateReferencesAndRenameAndCreateUndoItems(List<SearchMatch> resultsToUpdate, 
            SearchResults rawResults, string newName, bool isMove, 
            ref SmartRename.SmartRenameStatus opStatus, out IUndoItem renameUndoItem)
        {
            renameUndoItem = null;
            // This receives an unused output of the resource lookup.
            object dummy;
            PropertyObject[] propertyObjectList = null;
            // The same dialog title is used as the description of every undo item posted by this
            // operation, including a merged one.
            string categoryResourceString = mTSEngine.GetResourceString("SMART_RENAME_DIALOG", "SMART_RENAME_TITLE",
                Type.Missing, out dummy);

            // A null or empty list takes the declaration-only path below.
            if (resultsToUpdate != null && resultsToUpdate.Count > 0)
            {
                UndoStack refactorUndoStack = null;
                SmartRenameUndoItemCreator renameUndoItem2 = null;

                List<PropertyObject> propObjectList = SmartRenameHelper.FindObjectsForUndo(rawResults,
                    mSequenceFile.AsPropertyObject());
                if (propObjectList.Count > 0)
                {
                    propertyObjectList = propObjectList.ToArray();
                }

                // A file global's declaration is renamed first, under its own undo item, because
                // its default covers every sequence in the file. For that reason, the reference
                // update below is told not to rename it again.
                if (mIsFileGlobal)
                {
                    //In case the rename happened on a file global, we rename it in the global defaults - 
                    //that will update the file global for all the different sequences of the file
                    PropertyObject fileGlobal = GetPropertyObjectFromName(mOriginalName);
                    renameUndoItem2 = new SmartRenameUndoItemCreator(EditKinds.EditKind_ModifyContents,
                        this.mSequenceFile, categoryResourceString, mTSEngine, true);
                    renameUndoItem2.BeginEdit(fileGlobal);
                    fileGlobal.Name = SmartRenameHelper.GetNameFromQualifiedName(newName);
                    renameUndoItem2.EndEdit();

                    if (renameUndoItem2.HaveEditsBeenMade)
                    {
                        mSequenceFile.IncChangeCount();
                        IUndoItem fileGlobalUndoItem = renameUndoItem2.CreateAndPostUndoItem(0, 0, Type.Missing);
                        // The stack is kept so the declaration edit and the reference edits can be
                        // merged below.
                        refactorUndoStack = fileGlobalUndoItem.UndoStack;
                    }
                }

                // Second, loop thru the search results and update those references (but not the declaration)
                SmartRenameUndoItemCreator undoItemCreator = new SmartRenameUndoItemCreator(
                    EditKinds.EditKind_MultipleCalls, mSequenceFile, categoryResourceString, mTSEngine, true);
                // The batch edit covers the objects found for undo. It gets null when none were
                // found.
                undoItemCreator.BeginBatchEdit(propertyObjectList);
                // The last argument is false for file globals, whose declaration was already
                // renamed above.
                UpdateAllReferences(resultsToUpdate, newName, out opStatus, isMove, !mIsFileGlobal);
                undoItemCreator.EndBatchEdit();

                if (undoItemCreator.HaveEditsBeenMade)
                {
                    mSequenceFile.IncChangeCount();
                    renameUndoItem = undoItemCreator.CreateAndPostUndoItem(0, 0, Type.Missing);
                }

                //when the rename impacts the file globals, need to update the file globals as well in the undo stack
                if (refactorUndoStack != null && renameUndoItem2.HaveEditsBeenMade && undoItemCreator.HaveEditsBeenMade)
                {
                    //create a location so that we reselect the FileGlobal 
                    Locations locs = mTSEngine.NewLocations();
                    // The first undo object is used as the location to reselect after undo.
                    locs.AddFileLocationByObject(propertyObjectList[0], 0, 0, -1);
                    refactorUndoStack.AggregateTopUndoItems((int)EditKinds.EditKind_ModifyContents,
                        categoryResourceString, locs, null);
                    renameUndoItem = refactorUndoStack.UndoItems[refactorUndoStack.UndoItems.Count - 1];
                }
            }
            else
            {
                // Rename the variable with its new name but don't change any instances of it in the file.
                RenameVariableAndCreateUndoItem(newName, categoryResourceString, out renameUndoItem);
            }
        }

        /// <summary>
        /// Function which helps to find and update all the references of a given variable
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <param name="opStatus"></param>
        /// <param name="undoItem"></param>
        /// <param name="locationsToExcludeFromSearch"></param>
        /// <param name="isMove"></param>
        /// <param name="onlyUpdateReferences"></param>
        /// <param name="typesToUpdate"></param>
        public void FindAndUpdateAllReferences(string oldName, string newName, out SmartRenameStatus opStatus, 
            out IUndoItem undoItem, string[] locationsToExcludeFromSearch = null, bool isMove = false, 
            bool onlyUpdateReferences = false, SearchType typesToUpdate = SearchType.DirectReference)
        {
            opStatus = new SmartRenameStatus();
            undoItem = null;
            if (string.IsNullOrEmpty(newName))
            {
                return;
            }

            SearchResults results = FindAllReferences(oldName, locationsToExcludeFromSearch);

            Dictionary <SearchType, List<SearchMatch>> filteredDict = SmartRenameHelper.FilterSearchResults(results, 
                typesToUpdate | SearchType.AmbiguousReference);
            List<SearchMatch> value;
            List<SearchMatch> resultsToUpdate = new List<SearchMatch>();
            // References are applied in this order: direct references first, then comments, then
            // string literals.
            if (filteredDict.TryGetValue(SearchType.DirectReference, out value))
            {
                resultsToUpdate.AddRange(value);
            }

            if (filteredDict.TryGetValue(SearchType.Comments, out value))
            {
                resultsToUpdate.AddRange(value);
            }
            
            if (filteredDict.TryGetValue(SearchType.StringLiterals, out value))
            {
                resultsToUpdate.AddRange(value);
            }

            if (!onlyUpdateReferences)
            {
                UpdateReferencesAndRenameAndCreateUndoItems(resultsToUpdate, results, newName, isMove, ref opStatus,
                    out undoItem);
            }
            else
            {
                // In this branch the rename argument is always false. Only references change, and
                // no undo item is created.
                UpdateAllReferences(resultsToUpdate, newName, out opStatus, isMove, !onlyUpdateReferences);
            }

            //ambiguous references get added to the end
            filteredDict.TryGetValue(SearchType.AmbiguousReference, out opStatus.referencesNotUpdated);
        }

        public class SmartRenameUndoItemCreator
        {
            /// <summary>
            /// This stays null when undo is not supported. Every member checks mSupportUndo before
            /// using it.
            /// </summary>
            UndoItemCreator mUndoItemCreator = null;
            bool mSupportUndo = false;

            public SmartRenameUndoItemCreator(EditKinds editKind, PropertyObjectFile editedFile,
                string editDescription, Engine engine, bool supportUndo)
            {
                mSupportUndo = supportUndo;
                if (mSupportUndo)
                {
                    mUndoItemCreator = engine.NewUndoItemCreator(editKind, editedFile, editDescription);
                }
            }

            public void BeginEdit(PropertyObject obj)
            {
                if (mSupportUndo)
                {
                    mUndoItemCreator.BeginEdit(obj);
                }
            }

            public void BeginBatchEdit(PropertyObject[] objArray)
            {
                if (mSupportUndo)
                {
                    mUndoItemCreator.BeginBatchEdit(objArray);
                }
            }

            public void EndEdit()
            {
                if (mSupportUndo)
                {
                    mUndoItemCreator.EndEdit();
                }
            }

            public void EndBatchEdit()
            {
                if (mSupportUndo)
                {
                    mUndoItemCreator.EndBatchEdit();
                }
            }

            public bool HaveEditsBeenMade
            {
                get
                {
                    if (mSupportUndo == true)
                    {
                        return mUndoItemCreator.HaveEditsBeenMade;
                    }
                    else
                    {
                        // Without undo support this reports edits as made, so callers still raise
                        // the file's change count. CreateAndPostUndoItem then returns null.
                        return true;
                    }
                }
            }

            public IUndoItem CreateAndPostUndoItem(int options, ApplicationSites applicationSite, object locationsUserData)
            {
                if (mSupportUndo == true)
                {
                    // No undo item is posted for an edit that changed nothing. Null is returned
                    // instead.
                    if (mUndoItemCreator.HaveEditsBeenMade)
                    {
                        return mUndoItemCreator.CreateAndPostUndoItem(options, applicationSite, locationsUserData);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
