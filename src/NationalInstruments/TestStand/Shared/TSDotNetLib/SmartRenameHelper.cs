using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using System.Linq;
using NationalInstruments.TestStand.TSUtils;
using static NationalInstruments.TestStand.Shared.TSDotNetLib.SmartRename;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib
{
    /// <summary>
    /// Stateless helpers for smart rename: filtering and grouping search hits, rewriting matched
    /// text in values and comments, and building display locations for hits.
    /// </summary>
    public static class SmartRenameHelper
    {
        private const string FILEGLOBALS_IDENTIFIER = "FileGlobals";
        private const string FILEGLOBALS_LOOKUP_STRING = "FileGlobalDefaults";
        private const string SEQUENCE_IN_LOCATION_STRING = "Seq[";
        private const string STEP_PROPERTIES_DISPLAY_STRING = "STEP_TYPE_PROP_DLG Property Display Names";
        private const string MAIN_STEPGROUP = "Main[";
        private const string SETUP_STEPGROUP = "Setup[";
        private const string CLEANUP_STEPGROUP = "Cleanup[";
        private const string STEP_PROPERTIES_LOOKUP_STRING = "TS.";
        private const string FIELD_SPECIFIER_STRING = ".";

        private const string ERROR_DESCRIPTION_CATEGORY = "ERR_DESCR";
        private const int MATCH_TEXT_STEP_COMMENT = 2;
        private const int MATCH_TEXT_PROPERTY_VALUE_STRING = 4;
        /// <summary>
        /// Bit mask tested against the match kind; MATCH_TEXT_PROPERTY_VALUE_STRING (4) is inside
        /// it, MATCH_TEXT_STEP_COMMENT (2) is not, so comment matches drop to the comment branch.
        /// </summary>
        private const int MATCH_TEXT_VALUE_KINDS = 28;
        private const int PROPERTY_FLAG_NOT_EDITABLE = 1;
        /// <summary>
        /// Separate flag from PROPERTY_FLAG_NOT_EDITABLE: a value can be read-only while its
        /// comment stays editable, and the reverse.
        /// </summary>
        private const int PROPERTY_FLAG_COMMENT_NOT_EDITABLE = 16777216;
        /// <summary>
        /// The option values below are passed straight to engine calls, so each must keep the value
        /// the engine expects for that call.
        /// </summary>
        private const int LOOKUP_OPTIONS = 1024;
        private const int FORMAT_OPTIONS = 4096;
        private const int SET_VALUE_OPTIONS = 320;
        private const PropertyValueTypes EXPRESSION_VALUE_TYPE = (PropertyValueTypes)4;
        private const DecimalPointLocalizationOptions DELOCALIZE_OPTION = (DecimalPointLocalizationOptions)1;
        private const TypeCategories OBJECT_TYPE_CATEGORY = (TypeCategories)0;
        private const OutputMessageSeverityTypes INFORMATION_SEVERITY = (OutputMessageSeverityTypes)1;
        private const PropertyObjectElements VALUE_ELEMENTS = (PropertyObjectElements)1;
        private const PropertyObjectElements VALUE_AND_COMMENT_ELEMENTS = (PropertyObjectElements)3;

        /// <summary>
        /// Finds the objects that need to save the 'old value' of the rename operation.
        /// </summary>
        /// <param name="rawResults">The raw search results of the operation.</param>
        /// <param name="sequenceFile">The sequence file being refactored.</param>
        /// <returns>A list of PropertyObject for the locations of the old values</returns>
        // Sanctioned NULL - Usage of singular PropertyObject
        public static List<PropertyObject> FindObjectsForUndo(SearchResults rawResults, PropertyObject sequenceFile)
        {
            var propObjsToUndo = new List<PropertyObject>();

            // On zero matches the list comes back empty rather than null.
            if (rawResults.NumMatches > 0)
            {
                int sequenceIndex;
                string locationOfMatch;
                // Sanctioned NULL - Usage of singular PropertyObject
                PropertyObject poToStore = null;
                for (int matchCounter = 0; matchCounter < rawResults.NumMatches; matchCounter++)
                {
                    locationOfMatch = rawResults.GetMatch(matchCounter).GetPropertyPath(false);
                    sequenceIndex = GetSequenceIndex(locationOfMatch);
                    // A match inside a sequence stores the whole sequence object, so many hits in
                    // one sequence collapse to one undo entry.
                    if (sequenceIndex >= 0) //Match NOT in FileGlobals
                    {
                        poToStore = (sequenceFile as SequenceFile).GetSequence(sequenceIndex).AsPropertyObject();
                    }
                    else //Match IS in FileGlobals
                    {
                        // A match that is neither in a sequence nor under FileGlobalDefaults
                        // has no undo object and is skipped.
                        if (locationOfMatch.IndexOf(FILEGLOBALS_LOOKUP_STRING, 0, locationOfMatch.Length, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            poToStore = sequenceFile.GetPropertyObject(locationOfMatch, 0);
                            // The parent container is stored, so every file global hit maps to the
                            // same undo object.
                            poToStore = poToStore.Parent;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Contains keeps each undo object once; which objects count as equal depends
                    // on the interop wrapper's equality.
                    if (!propObjsToUndo.Contains(poToStore))
                    {
                        propObjsToUndo.Add(poToStore);
                    }
                }
            }

            return propObjsToUndo;
        }

        /// <summary>
        /// Filters the results of a search on the types of searches specified in a pre-set list
        /// </summary>
        /// <param name="rawResults">The raw results of the search, unfiltered</param>
        /// <param name="typesToInclude">An enum set of the SearchTypes to be included in the List
        ///  e.g. SearchType.Constants | SearchType.Steps | SearchType.Variables</param>
        /// <returns>A dictionary of SearchTypes to a list of all SearchMatches of that type found </returns>
        public static Dictionary<SearchType, List<SearchMatch>> FilterSearchResults(SearchResults rawResults, SearchType typesToInclude)
        {
            var includedResults = new Dictionary<SearchType, List<SearchMatch>>();
            if (rawResults.NumMatches > 0)
            {
                {
                    for (var matchCounter = 0; matchCounter < rawResults.NumMatches; matchCounter++)
                    {
                        SearchMatch thisMatch = rawResults.GetMatch(matchCounter);
                        // UserData is the hit's SearchType; the hit is kept only if every bit of
                        // it is in typesToInclude, so a hit tagged with two types passes only when
                        // both are asked for. UserData 0 is always dropped.
                        if (((int)typesToInclude & thisMatch.UserData) == thisMatch.UserData && thisMatch.UserData != 0)
                        {
                            if (includedResults.ContainsKey((SearchType)thisMatch.UserData))
                            {
                                {
                                    List<SearchMatch> thisTypeList = includedResults[(SearchType)thisMatch.UserData];
                                    thisTypeList?.Add(thisMatch);
                                }
                            }
                            else
                            {
                                List<SearchMatch> thisTypeList = new List<SearchMatch> { thisMatch };
                                includedResults.Add((SearchType)thisMatch.UserData, thisTypeList);
                            }
                        }
                    }
                }
            }
            return includedResults;
        }

        /// <summary>
        /// Takes a list of SearchMatches, gets the unique property paths and collapses them to a single match in the list.
        /// </summary>
        /// <param name="filteredResults">A filtered list of SearchMatches that all have the same SearchType</param>
        /// <returns>A list of SearchMatches to be stored that have been collated by unique property paths</returns>
        public static void CollateFilteredResults(ref List<SearchMatch> filteredResults)
        {

            // The first hit of each property path wins and the rest are discarded, so later hits
            // in the same property are lost.
            var results = filteredResults.GroupBy(x => x.GetPropertyPath(false)).Select(y => y.First()).ToList();
            filteredResults = results;
        }

        /// <summary>
        /// Given a structure of unfiltered search results, filter results and only retain results 
        /// where the propertypath and match location (start, stop, type) match
        /// </summary>
        /// <param name="filteredResults">Dictionary of <SearchType, List of corresponding results></param>
        /// <returns>Dictionary of <SearchType, <PropertyPath, List of SearchMatches in PropertyPath></returns>
        public static Dictionary<SearchType, Dictionary<string, List<SearchMatch>>> CollateFilteredResultsAndRetainAll(Dictionary<SearchType, List<SearchMatch>> filteredResults)
        {
            var namesToMatches = new Dictionary<SearchType, Dictionary<string, List<SearchMatch>>>();

            foreach (SearchType type in filteredResults.Keys)                                    //SearchType Container
            {
                var typeOfMatch = new Dictionary<string, List<SearchMatch>>();

                // Property paths are the grouping keys; each path holds every hit in that
                // property.
                foreach (SearchMatch match in filteredResults[type])                             //Collation Container
                {
                    var matchType = 0;
                    string propertyPath = match.GetPropertyPath(false);
                    match.GetLocation(out int thisMatchType, out int thisMatchStart, out int thisMatchChars);
                    var existsInList = typeOfMatch.TryGetValue(propertyPath, out List<SearchMatch> thisTypeList);
                    if (existsInList)
                    {
                        // matchType stays 0 when the path is new; it is read only when the
                        // path already exists.
                        match.GetLocation(out matchType, out thisMatchStart, out thisMatchChars);
                    }

                    if (existsInList)                                                                       // Used to verify the match is not a repeat location if we are 
                    {                                                                                       // searching for comments since the old comment is stored for display
                        // Non-comment hits always join the existing list. A comment hit joins only
                        // when the first out value matches; otherwise typeOfMatch.Add on the next
                        // lines throws, because the key already exists.
                        if (type != SearchType.Comments || matchType == thisMatchType)                                      //  until the match is updated  
                        {
                            thisTypeList?.Add(match);
                            continue;
                        }
                    }

                    thisTypeList = new List<SearchMatch> { match };
                    typeOfMatch.Add(propertyPath, thisTypeList);
                }

                namesToMatches.Add(type, typeOfMatch);
            }

            return namesToMatches;
        }

        /// <summary>
        /// Pads the new name with the qualified bits of the old name
        /// </summary>
        /// <param name="newName">The name of the item (not a path)</param>
        /// <param name="qualifiedOldName">Old name qualified to include features that are not part of its name</param>
        /// <returns></returns>
        public static string QualifiedName(string newName, string qualifiedOldName)
        {
            // A new name with a dot is taken as already qualified and returned unchanged.
            if (newName.Contains('.'))
            {
                return newName;
            }
            else if (qualifiedOldName.EndsWith("]", System.StringComparison.OrdinalIgnoreCase))
            {
                // An old name ending in ']' is an array element; e.g. old Locals.Arr[2] with new
                // "X" gives Locals.Arr["X"].
                return ReplaceIndexWithName(qualifiedOldName, newName);
            }
            else
            {
                // Keeps the old scope up to the last dot; e.g. old Locals.Foo with new Bar gives
                // Locals.Bar. With no dot, LastIndexOf is -1, so the prefix is empty and newName
                // comes back unchanged.
                return qualifiedOldName.Substring(0, qualifiedOldName.LastIndexOf(FIELD_SPECIFIER_STRING, System.StringComparison.Ordinal) + 1) + newName;
            }
        }

        /// <summary>
        /// Finds the index of the sequence used as the match's container. This method assumes 
        /// the index is formatted as:
        /// Seq[<sequence index>]
        /// </summary>
        /// <param name="propertyLocation">Lookup string for the specific match.</param>
        /// <returns>Index of the sequence</returns>
        public static int GetSequenceIndex(string propertyLocation)
        {
            // The prefix length is 4, which is why later offsets use +4.
            int startIndex = propertyLocation.IndexOf(SEQUENCE_IN_LOCATION_STRING, 0, System.StringComparison.OrdinalIgnoreCase);
            // The Substring runs before startIndex is checked. With no "Seq[" it starts at offset
            // 3, and a string shorter than 3 characters throws ArgumentOutOfRangeException.
            int endIndex = propertyLocation.Substring(startIndex + 4)
                                           .IndexOf("]", 0, System.StringComparison.OrdinalIgnoreCase);
            int sequenceIndex = -1;
            // The result is -1 when the prefix or ']' is missing or the digits do not parse; e.g.
            // "Seq[12].Locals.X" yields 12. Callers read -1 as a FileGlobals location.
            if (startIndex > -1                                                                     //If the SEQUENCE_IN_LOCATION_STRING was found at all,
                && endIndex > -1                                                                    //...and the ']' was found at all,
                && !int.TryParse(propertyLocation.Substring(startIndex + 4, endIndex),              //...and the characters between these indices are within the range of tryparse (value > i32)
                    out sequenceIndex))                                                             //...and the substring was able to be parsed into an integer
            {                                                                                       // Then we know the substring is in the form of
                // TryParse already sets 0 on failure; this forces the -1 sentinel that callers
                // check.
                sequenceIndex = -1;                                                                 // Seq[<sequenceIndex>]
            }

            return sequenceIndex;
        }

        /// <summary>
        /// Gets the full name of the object only (no more).
        /// </summary>
        /// <param name="obj">The PropertyObject</param>
        /// <param name="seqFile">The sequence file that contains the object.</param>
        /// <param name="rootName"> Name up to the last '.'</param>
        /// <returns>The full name of the object in  the sequence file If this is not a constant, it returns the name of the parent.</returns>
        public static string GetFullNameOfPropertyObject(PropertyObject obj, SequenceFile seqFile, out string rootName)
        {
            string fullyQualifiedName = null;
            rootName = null;
            if (seqFile != null)
            {
                // The location relative to the file root is read first, only to find the owning
                // sequence.
                int sequenceIndex = GetSequenceIndex(obj.GetLocation(seqFile.AsPropertyObject()));
                if (sequenceIndex != -1) //If it's not a FileGlobal
                {
                    fullyQualifiedName = obj.GetLocation(seqFile.GetSequence(sequenceIndex).AsPropertyObject());
                }
                else
                {
                    // Outside any sequence the location is taken relative to the file data, where
                    // globals sit under FileGlobalDefaults.
                    fullyQualifiedName = obj.GetLocation(seqFile.AsPropertyObjectFile().Data);
                    int startOfFileGlobalDefaults;
                    if ((startOfFileGlobalDefaults = fullyQualifiedName.IndexOf(FILEGLOBALS_LOOKUP_STRING, System.StringComparison.OrdinalIgnoreCase)) > -1)
                    {
                        // The file globals are in FileGlobalDefaults but the scale provides them as FileGlobals
                        fullyQualifiedName = fullyQualifiedName.Remove(startOfFileGlobalDefaults, FILEGLOBALS_LOOKUP_STRING.Length);
                        fullyQualifiedName = fullyQualifiedName.Insert(startOfFileGlobalDefaults, FILEGLOBALS_IDENTIFIER);
                    }
                }

                // A name with no dot makes LastIndexOf return -1 and Substring throw.
                rootName = fullyQualifiedName.Substring(0, fullyQualifiedName.LastIndexOf(FIELD_SPECIFIER_STRING, System.StringComparison.Ordinal));
                if (obj.Parent.Type.ElementType != null) // is an array -> append in index in the form [#] to fullyQualifiedName
                {                                        // the prior fully qualified name if obj.parent is an array will be: 
                                                         // Dialog.Controls to this point
                    fullyQualifiedName = ReplaceIndexWithName(fullyQualifiedName, obj.Name); // Obj.Name will return '[#]' because it is an array
                    // For array elements the root stops before the '[' of the index, not at the
                    // last dot.
                    rootName = fullyQualifiedName.Substring(0, fullyQualifiedName.LastIndexOf('['));
                }
            }

            return fullyQualifiedName;

        }
        /// <summary>
        /// Turns the user's new name into a qualified name that keeps the scope of the matched
        /// text; e.g. new "Locals.Bar" over matched "Locals.Foo" gives "Locals.Bar".
        /// </summary>
        private static void UpdateReplacementStringForRename(ref string replacementString, string textBeingReplaced)
        {
            int dotPosReplacementString = replacementString.LastIndexOf(FIELD_SPECIFIER_STRING, System.StringComparison.Ordinal);
            int dotPosTextBeingReplaced = textBeingReplaced.LastIndexOf(FIELD_SPECIFIER_STRING, System.StringComparison.Ordinal);

            string justNameReplacementString;
            if (dotPosReplacementString > -1)
            {
                justNameReplacementString = replacementString.Substring(dotPosReplacementString + 1);

            }
            else
            {
                justNameReplacementString = replacementString;                                                 // There is no scope
            }

            string justNameTextBeingReplaced;
            if (dotPosTextBeingReplaced > -1)
            {
                justNameTextBeingReplaced = textBeingReplaced.Substring(dotPosTextBeingReplaced + 1); // the lookupString had scope to be removed

            }
            else
            {
                justNameTextBeingReplaced = textBeingReplaced; // There is no scope to remove
            }


            // For array elements only the quoted key is swapped, so the array name and index
            // syntax of the matched text survive.
            if (justNameTextBeingReplaced.Contains('[')                                                   // if this is an element of the array then the replacment
                && justNameReplacementString.Contains("["))                                          // string is going to be in the format of Array["MyElement"], for example
            {
                int openQuoteInReplacementString = justNameReplacementString.IndexOf('"');
                int endQuoteInReplacementString = justNameReplacementString.IndexOf('"', openQuoteInReplacementString + 1);

                int openQuoteInTextBeingReplaced = justNameTextBeingReplaced.IndexOf('"');
                int endQuoteInTextBeingReplaced = justNameTextBeingReplaced.IndexOf('"', openQuoteInTextBeingReplaced + 1);

                // Removal stops before the closing quote and the insert starts at the opening
                // quote, so the result keeps one pair of quotes; e.g. Arr["Old"] with Arr["New"]
                // gives Arr["New"]. The code relies on both strings holding a quoted key.
                justNameTextBeingReplaced = justNameTextBeingReplaced.Remove(openQuoteInTextBeingReplaced, endQuoteInTextBeingReplaced - openQuoteInTextBeingReplaced);
                justNameTextBeingReplaced = justNameTextBeingReplaced.Insert(openQuoteInTextBeingReplaced, justNameReplacementString.Substring(openQuoteInReplacementString, endQuoteInReplacementString - openQuoteInReplacementString));
            }
            else
            {
                justNameTextBeingReplaced = justNameReplacementString;
            }

            // Restore the scope that was removed from this string earlier
            if (dotPosTextBeingReplaced > -1)
            {

                replacementString = textBeingReplaced.Substring(0, dotPosTextBeingReplaced + 1) + justNameTextBeingReplaced;
            }
            else
            {
                replacementString = justNameTextBeingReplaced;
            }
        }

        /// <summary>
        /// Replaces the portion of the code designated by the match object with the replacement string.
        /// If the operation fails it will return an error message describing the reason for the failure.
        /// </summary>
        /// <param name="match">The undisplayName match found with search.</param>
        /// <param name="replacementString">The string to replace the special text.</param>
        /// <param name="seqFile">The sequence file to perform the operation on.</param>
        /// <param name="engine">The engine</param>
        /// <param name="errorMessage">if the operation fails this will contain a reason. 
        /// It will be empty otherwise.</param>
        /// <param name="isMove">Represents if the DoReplase operation is taking place as a result of a CMD_SMART_RENAME_PROPERTY 
        ///                       or a MOVE_STEP_PROP_NAME. If it is a CMD_SMART_RENAME_PROPERTY then true.</param>
        /// <returns>True of the operation succeeds and false if not.</returns>
        public static bool DoReplaceOnObject(SearchMatch match, string replacementString, PropertyObjectFile seqFile, Engine engine, out string errorMessage, bool isMove)
        {
            // The method works in two stages: first build the new text from the current value,
            // then write it back. Only a change in the current value makes the first stage fail.
            bool success = false;
            bool errorOccurred = false;
            errorMessage = "";
            string wholeString = "";
            string newText = "";
            string textToBeReplaced = "";
            string lookupString = "";
            object found;
            // ReSharper disable once NotAccessedVariable
            PropertyObject propObj = null;
            int flags = 0;
            int matchType = 0;
            int start = -1;
            int extent = -1;
            // ReSharper disable once NotAccessedVariable
            bool isShared = false, isRunTimeTypeObject;
            string runtimeType = "";

            try
            {
                PropertyObject root = seqFile.AsPropertyObject();
                lookupString = match.GetPropertyPath(false);
                propObj = root.GetPropertyObject(lookupString, LOOKUP_OPTIONS);
                                
                // The runtime type name is read here so expression values can be compared and
                // written in delocalized form.
                propObj.GetType("", 0, out isRunTimeTypeObject, out isRunTimeTypeObject, out runtimeType);
                flags = propObj.GetFlags("", 0);
                isShared = PropertyObjectUtilities.IsTypeInstanceSharedItem(propObj);

                // ReSharper disable once UnusedVariable
                match.GetLocation(out matchType, out start, out extent);
                textToBeReplaced = match.MatchedText;
                // An unknown match kind leaves wholeString empty, so the step fails unless the
                // matched text is empty too.
                switch (matchType)
                {
                    case MATCH_TEXT_STEP_COMMENT:
                        wholeString = propObj.Comment;
                        break;
                    case MATCH_TEXT_PROPERTY_VALUE_STRING:
                        wholeString = propObj.GetFormattedValue("", FORMAT_OPTIONS);

                        PropertyObject exp = null;
                        // The stored value is compared to the matched text as the engine formats
                        // the same expression, so a difference in formatting alone is not taken as
                        // an edit.
                        if (runtimeType == "Expression")
                        {
                            exp = engine.NewPropertyObject(EXPRESSION_VALUE_TYPE, false, "Expression", 0);
                            string delocalizedMatchText = engine.DelocalizeExpression(textToBeReplaced, DELOCALIZE_OPTION);
                            exp.SetValString("", 0,
                                delocalizedMatchText);
                        }
                        if (exp != null && wholeString == exp.GetFormattedValue("",
                              FORMAT_OPTIONS))
                        {
                            wholeString = textToBeReplaced;
                        }
                        break;
                    default:
                        success = false;
                        break;
                }
                // Matched text is the whole string as found by the search. If the property changed
                // since then, the two differ and the call reports
                // REPLACE_FAILED_BECAUSE_EDITED_ERR.
                if (wholeString == textToBeReplaced)
                {
                    textToBeReplaced = wholeString.Substring(start, extent);
                    if (!isMove)// if this was called from RenameProperty then update messages to use the new name
                    {
                        if (match.UserData == (int)SearchType.Variables
                            || match.UserData == (int)SearchType.Steps)
                        {
                            // Only for a rename of a variable or step: the new name is qualified
                            // to match the scope of the replaced text.
                            UpdateReplacementStringForRename(ref replacementString, textToBeReplaced);// take in the replacement string which is the new name the user wants but make it a new qualified name
                        }
                    }
                    // start and extent must still fit wholeString, or Remove throws outside the
                    // COMException handler.
                    newText = wholeString.Remove(start, extent); //e.g. OldText
                    newText = newText.Insert(start, replacementString); //e.g. NewText

                    success = true;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Ignore the exception.
            }
            if (success)
            {
                try
                {
                    // The error checks record a message and skip the write; otherwise SetValString
                    // may raise a COMException that replaces the message.
                    if ((matchType & MATCH_TEXT_VALUE_KINDS) != 0)
                    {
                        if (isShared && match.TypeCategoryOfMatch == OBJECT_TYPE_CATEGORY)
                        {
                            errorOccurred = true;
                            errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY, "REPLACE_FAILED_SHARED_ERR", System.Type.Missing, out found);
                        }
                        if ((flags & PROPERTY_FLAG_NOT_EDITABLE) != 0)
                        {
                            errorOccurred = true;
                            errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY, "REPLACE_FAILED_NOT_EDITABLE", System.Type.Missing, out found);
                        }

                        if (matchType == MATCH_TEXT_PROPERTY_VALUE_STRING
                            && runtimeType == "Expression")
                        {
                            // Expression text is delocalized before storing so the engine reads
                            // decimal points in its own format.
                            newText = engine.DelocalizeExpression(newText, DELOCALIZE_OPTION);//Format the Expression appropriately for ts to properly interpret it.
                        }
                        if (!errorOccurred)
                            propObj.SetValString("", SET_VALUE_OPTIONS, newText);
                    }
                    else if (matchType == MATCH_TEXT_STEP_COMMENT)
                    {
                        if (isShared && match.TypeCategoryOfMatch == OBJECT_TYPE_CATEGORY)
                        {
                            errorOccurred = true;
                            errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY,
                                "REPLACE_FAILED_SHARED_ERR", System.Type.Missing, out found);
                        }

                        if ((flags & PROPERTY_FLAG_COMMENT_NOT_EDITABLE) != 0)
                        {
                            errorOccurred = true;
                            errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY,
                                "REPLACE_FAILED_COMMENT_NOT_EDITABLE", System.Type.Missing, out found);
                        }

                        if (!errorOccurred)
                            propObj.Comment = newText;
                    }

                    // The hit's stored text is updated only after the write succeeds, so a failed
                    // write leaves the hit unchanged.
                    if (!errorOccurred)
                        match.UpdateForReplace(replacementString);
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    errorOccurred = true;
                    errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY,
                        "REPLACE_FAILED_BECAUSE_ERROR_ERR", System.Type.Missing, out found);
                    string message = e.Message;
                    if (message == "")
                    {
                        // Some COM errors carry no message; the engine's text for the error code
                        // is used then.
                        engine.GetErrorString((TSError)e.ErrorCode, out string messageString);
                        message = messageString;
                    }
                    // The resource string has a %1 placeholder for the failure reason.
                    errorMessage = errorMessage.Replace("%1", message);
                }
            }
            else
            {
                errorOccurred = true;
                errorMessage = engine.GetResourceString(ERROR_DESCRIPTION_CATEGORY,
                    "REPLACE_FAILED_BECAUSE_EDITED_ERR", System.Type.Missing, out found);
            }

            // Success is judged by errorOccurred, so a recorded error makes the call return false.
            return !errorOccurred;
        }

        /// <summary>
        /// Gets the location of the match relative to the display format
        /// </summary>
        /// <param name="match">The undisplayName match found.</param>
        /// <param name="engine">The TestStand engine.</param>
        /// <param name="sequenceFile">The sequence file being searched.</param>
        /// <param name="addSequenceName">If specified, then the sequence name is prepended to the location.</param>
        /// <returns>The display formatted location of the match</returns>
        public static string GetDisplayLocationOfMatch(SearchMatch match, Engine engine, SequenceFile sequenceFile, bool addSequenceName = true)
        {
            string locationFound = null;
            int mainStepGroupstartIndex = -1;
            int mainStepGroupEndIndex = -1;
            bool fileGlobalMatch = false;
            string match_full = match.GetPropertyPath(true);
            string match_nonfull = match.GetPropertyPath(false);
            int indexOfSequence = GetSequenceIndex(match_nonfull);
            // The out values come end first, then start, matching the signature of
            // GetLookupStringToStep.
            GetLookupStringToStep(match_full, out mainStepGroupEndIndex, out mainStepGroupstartIndex, out StepGroups stepGroup);
            // No step group in the path: the location is either directly under the sequence or in
            // the file globals.
            if (mainStepGroupstartIndex == -1 && mainStepGroupEndIndex == -1)
            {
                mainStepGroupstartIndex = match_full.IndexOf(SEQUENCE_IN_LOCATION_STRING, System.StringComparison.OrdinalIgnoreCase);
                if (mainStepGroupstartIndex > -1)
                {
                    mainStepGroupEndIndex = match_full.IndexOf(']', mainStepGroupstartIndex + SEQUENCE_IN_LOCATION_STRING.Length);
                    // +2 skips "]." to drop the sequence prefix.
                    locationFound = match_full.Substring(mainStepGroupEndIndex + 2);
                }
                else
                {
                    fileGlobalMatch = true;
                    mainStepGroupstartIndex = match_full.IndexOf(FILEGLOBALS_LOOKUP_STRING, System.StringComparison.OrdinalIgnoreCase);
                    // FileGlobalDefaults is shown as FileGlobals; the +1 skips the dot after it.
                    locationFound = FILEGLOBALS_IDENTIFIER + FIELD_SPECIFIER_STRING + match_full.Substring(mainStepGroupstartIndex + FILEGLOBALS_LOOKUP_STRING.Length + 1);
                }
            }
            else
            {
                string matchwithstepname = ReplaceStepIndexWithStepName(match_full, mainStepGroupstartIndex, ref mainStepGroupEndIndex, indexOfSequence, stepGroup, sequenceFile);
                // Only when text follows the step segment is a property path built after the step
                // name.
                if (mainStepGroupEndIndex + 2 < matchwithstepname.Length - 1)
                {
                    var partialLookup = matchwithstepname.Substring(mainStepGroupEndIndex + 2);
                    string stepStringLookup = partialLookup;
                    int isPropertieslookupPosition = partialLookup.IndexOf(STEP_PROPERTIES_LOOKUP_STRING, System.StringComparison.OrdinalIgnoreCase);
                    if (isPropertieslookupPosition > -1 && sequenceFile != null)
                    {
                        {
                            int mainStepGroupstartIndex_nonfull = -1;
                            int mainStepGroupEndIndex_nonfull = -1;
                            GetLookupStringToStep(match_nonfull, out mainStepGroupEndIndex_nonfull, out mainStepGroupstartIndex_nonfull, out stepGroup);
                            // Cut off after the step's ']' plus ".TS"; the property names are
                            // added one per loop pass.
                            string locationCopy = match_nonfull.Substring(0, mainStepGroupEndIndex_nonfull + 4); //+4 for TS.[for exact value;	

                            // e.g. TS.Step[0] -> TS.TestSockets[0]
                            locationFound = matchwithstepname.Substring(mainStepGroupstartIndex, (mainStepGroupEndIndex - mainStepGroupstartIndex) + 1);
                            foreach (var propertyToAccess in partialLookup.Substring(isPropertieslookupPosition + STEP_PROPERTIES_LOOKUP_STRING.Length).Split(FIELD_SPECIFIER_STRING.ToCharArray()))
                            {
                                locationCopy = locationCopy + '.' + propertyToAccess;
                                try
                                {
                                    // Each deeper prefix is resolved to its display name; a part
                                    // that fails to resolve is left out.
                                    sequenceFile.AsPropertyObject().GetDisplayNames(locationCopy, 0,
                                        out string propertyDisplayName, out string _);

                                    if (string.IsNullOrEmpty(propertyDisplayName))
                                    {
                                        propertyDisplayName = propertyToAccess;
                                    }
                                    locationFound = locationFound + FIELD_SPECIFIER_STRING + propertyDisplayName;
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        var bracketIndex = partialLookup.IndexOf('[');
                        string displayLookup = partialLookup;
                        if (bracketIndex != -1) // This is an array
                        {
                            stepStringLookup = partialLookup.Substring(0, bracketIndex);
                            // The array name is turned into its display string and the bracketed
                            // index is kept as written.
                            displayLookup = MiscUtil.RStringFormat(engine, STEP_PROPERTIES_DISPLAY_STRING, stepStringLookup,
                                                                                   new object[] { });
                            displayLookup += partialLookup.Substring(bracketIndex);
                        }
                        locationFound = matchwithstepname.Substring(mainStepGroupstartIndex,
                            (mainStepGroupEndIndex - mainStepGroupstartIndex) + 1) +
                            FIELD_SPECIFIER_STRING + displayLookup;
                    }
                }
                else
                {
                    locationFound = matchwithstepname.Substring(mainStepGroupstartIndex);
                }
            }

            // File globals and locations outside any sequence never get a sequence name prefix.
            if (addSequenceName && sequenceFile != null && !fileGlobalMatch && indexOfSequence >= 0)
            {
                locationFound = sequenceFile.GetSequence(indexOfSequence).Name + FIELD_SPECIFIER_STRING + locationFound;
            }

            match.GetLocation(out int matchType, out int startChar, out int numChar);

            // Comment matches get a suffix so they can be told apart from value matches at the
            // same location.
            if (matchType == MATCH_TEXT_STEP_COMMENT)
            {
                locationFound = locationFound + '.' + MiscUtil.RStringFormat(engine, "SMART_RENAME_DIALOG",
                    "COMMENT_DISPLAY_STRING", new object[] { });
            }

            return locationFound;
        }

        /// <summary>
        /// Given any lookup string that points to a step if the first step is being referenced by its steps index
        /// replace it with the name of the step
        /// </summary>
        /// <param name="lookup">The lookup string to the step One Step[0] e.g. TS.Sequence.Steps[0] or Sequence.Steps[0]</param>
        /// <param name="stepGroupStartIndex">The step group index in the lookup string where there are more than one steps</param>
        /// <param name="endStepIndex">The end bracket of the first step where there are multiple steps</param>
        /// <param name="seqIndex">The sequence index of the SequenceFile's sequences that the lookup is in</param>
        /// <param name="stepGroup">The Step Group: MainSteps,CleanupSteps, or SetupSteps</param>
        /// <param name="seqFile">THE SequenceFileFile object from a TSApp</param>
        /// <returns></returns>
        private static string ReplaceStepIndexWithStepName(string lookup, int stepGroupStartIndex,
            ref int endStepIndex, int seqIndex, StepGroups stepGroup, SequenceFile seqFile)
        {
            string lookupNew = lookup;
            if (seqIndex > -1)
            {
                int stepIndex;
                var startStepIndex = lookup.IndexOf('[', stepGroupStartIndex);
                if (startStepIndex > -1)
                {
                    // The step index lies between '[' and endStepIndex.
                    string stepstring = lookup.Substring(startStepIndex + 1, endStepIndex - startStepIndex - 1);
                    if (int.TryParse(stepstring, out stepIndex))
                    {
                        string stepName = seqFile.GetSequence(seqIndex).GetStep(stepIndex, stepGroup).Name;
                        lookupNew = lookup.Remove(startStepIndex + 1, endStepIndex - startStepIndex - 1);
                        lookupNew = lookupNew.Insert(startStepIndex + 1, '"' + stepName + '"');
                        // endStepIndex is moved by the length change; e.g. "3" replaced by
                        // "\"Init\"" adds 6-1=5, so the value stays on the closing ']'.
                        endStepIndex = endStepIndex + (stepName.Length + 2 - stepstring.Length);
                    }
                }
            }

            return lookupNew;
        }

        private static string ReplaceIndexWithName(string fullyQualifiedName, string elementname)
        {
            // Replaces whatever follows the last '[' with a quoted name; with no '[' the whole
            // input is dropped and only the quoted name with ']' remains.
            return fullyQualifiedName.Substring(0, fullyQualifiedName.LastIndexOf('[') + 1) + '"' + elementname + "\"]";
        }

        public static string GetNameFromQualifiedName(string fullyQualifiedName)
        {
            string name = fullyQualifiedName.Substring(fullyQualifiedName.LastIndexOf(FIELD_SPECIFIER_STRING, System.StringComparison.Ordinal) + 1);
            // For a key in the form ["Name"] the key is returned, not the text after the last dot,
            // which may lie inside the quotes.
            if (fullyQualifiedName.EndsWith("\"]", System.StringComparison.OrdinalIgnoreCase))
            {
                var startofname = fullyQualifiedName.LastIndexOf("[\"", System.StringComparison.OrdinalIgnoreCase);
                if (startofname >= 0)
                {
                    name = fullyQualifiedName.Substring(startofname + 2, fullyQualifiedName.LastIndexOf("\"]", System.StringComparison.OrdinalIgnoreCase) - startofname - 2);
                }
            }
            return name;
        }

        public static bool ValidateSmartRenameStatus(SmartRenameStatus status, int expectedReferencesUpdated,
            int expectedReferencesAmbiguous)
        {
            int numAmbiguous = 0;
            // A null list counts as zero ambiguous references.
            if (status.referencesNotUpdated != null)
            {
                numAmbiguous = status.referencesNotUpdated.Count;
            }
            if (status.numReferencesUpdated == expectedReferencesUpdated && numAmbiguous == expectedReferencesAmbiguous)
            {
                return true;
            }
            return false;
        }

        public static void AddOutputMessages(Engine engine, string outputMessageString, List<OutputMessage> outputMessages, string category, OutputMessageSeverityTypes severity, SequenceFile sequenceFile = null, string lookUpString = null, int selectionStart = 0, int selectionLength = -1, int matchType = MATCH_TEXT_PROPERTY_VALUE_STRING)
        {
            OutputMessage Message = engine.NewOutputMessage(outputMessageString, category, severity, null);
            var selectOption = VALUE_ELEMENTS;
            if (sequenceFile != null && !string.IsNullOrEmpty(lookUpString))
            {
                // Comment matches select value and comment, so the hit location points at the
                // comment.
                if (matchType == MATCH_TEXT_STEP_COMMENT)
                    selectOption = VALUE_AND_COMMENT_ELEMENTS;
                Message.FileLocations.AddFileLocation(sequenceFile.AsPropertyObjectFile(), lookUpString, selectOption, selectionStart, selectionLength);
            }
            outputMessages.Add(Message);
        }
        public static void DisplayOutputMessages(List<OutputMessage> outputMessages)
        {
            foreach (var message in outputMessages)
            {

                message.Post();
            }
        }

        /// <summary>
        /// This go the lookup string to the step and sets step group to what stepgroup the step is in (Main, Cleanup, Setup)
        /// </summary>
        /// <param name="pathToExpression">Lookup string for a delcaration e.g. Sequence.Steps[0].Adapter.Expression</param>
        /// <param name="endIndex">[out] If it is a step, this is the index of the last character of the Step:  e.g. Step[0]'s ']'</param>
        /// <param name="startIndex">[out] If it is a step, this is the index of the first character of the Step:  e.g. Step[0]'s 'S'</param>
        /// <param name="stepGroup">[out] If it is a step, the step group it belongs to: Main, Cleanup, or Setup</param>
        /// <returns>The full step path</returns>
        public static string GetLookupStringToStep(string pathToExpression, out int endIndex, out int startIndex, out StepGroups stepGroup)
        {
            int indexToMainStep = -1;
            int indexToEndOfStepInList = -1;
            string fullSequenceLocation = "";

            startIndex = endIndex = -1;
            stepGroup = StepGroups.StepGroup_Main;

            // Step groups are checked in the order Main, Setup, Cleanup, and the match is
            // case-sensitive; the first group found wins.
            if (pathToExpression.Contains(MAIN_STEPGROUP))
            {
                indexToMainStep = pathToExpression.IndexOf(MAIN_STEPGROUP);
            }
            else if (pathToExpression.Contains(SETUP_STEPGROUP))
            {
                stepGroup = StepGroups.StepGroup_Setup;
                indexToMainStep = pathToExpression.IndexOf(SETUP_STEPGROUP);
            }
            else if (pathToExpression.Contains(CLEANUP_STEPGROUP))
            {
                indexToMainStep = pathToExpression.IndexOf(CLEANUP_STEPGROUP);
                stepGroup = StepGroups.StepGroup_Cleanup;
            }

            if (indexToMainStep >= 0)
            {
                // If the path has no ']' after the group, the index is -1 and fullSequenceLocation
                // is empty.
                indexToEndOfStepInList = pathToExpression.IndexOf(']', indexToMainStep);
                fullSequenceLocation = pathToExpression.Substring(0, indexToEndOfStepInList + 1);
                endIndex = indexToEndOfStepInList;
                startIndex = indexToMainStep;
            }

            return fullSequenceLocation;
        }
        /// <summary>
        /// Creates an output messages and adds it to the warnings dialog 
        /// </summary>
        /// <param name="engine">The engine</param>
        /// <param name="outputMessages">Addes the output messsage to this list to be returned with all output messages.</param>
        /// <param name="variableObject"></param>
        /// <param name="matches"></param>
        /// <param name="sequenceFile"></param>
        /// <param name="category"></param>
        /// <param name="addSequenceInMessage"></param>
        public static void CreateOutputMessagesForAmbiguousReferences(Engine engine, List<OutputMessage> outputMessages, PropertyObject variableObject, List<SearchMatch> matches, SequenceFile sequenceFile, string category, bool addSequenceInMessage = false)
        {
            // A null or empty list adds no messages.
            if (matches != null && matches.Count > 0)
            {
                foreach (var match in matches)
                {
                    // Uses the path without the full sequence name, the same form
                    // GetDisplayLocationOfMatch expects.
                    var lookupString = match.GetPropertyPath(false); // exclude full sequence name
                    var location = GetDisplayLocationOfMatch(match, engine, sequenceFile, addSequenceInMessage);
                    match.GetLocation(out int matchType, out int startChar, out int numChar);
                    AddOutputMessages(engine, location, outputMessages, category, INFORMATION_SEVERITY, sequenceFile,
                        lookupString, startChar, numChar, matchType
                        );
                }
            }
        }
    }
}
