/*
 * Maps analyzer scope transitions to localized display texts and to a fixed presentation order,
 * and builds menus for picking them. A static table of scope pairs, each with a before and an
 * after transition, is filled lazily on first use because the names must be localized. From that
 * table two dictionaries are derived: one gives each transition a sort key and the other its
 * display text. GetTransitionsText, GetTransitionText and SortTransitionsList fill the table
 * first. CustomizeTransitionMenu reads it as it stands, so one of those must have run before a
 * menu is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

namespace AnalyzerUI.RuleEditor
{
    static class RuleModuleScopeTransitionsUtilities
    {
        static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, "TESTSTAND_ANALYZER_TRANSITIONS");
        }

        // This function initializes a data meber used to specify the various scope transitions. We use a function
        // to create the data because we need to localize the display strings, and we need the TestStand UI
        // engine to have been initialized before we can get localized strings.
        static void InitializeTransitionsData()
        {
            // The empty check makes later calls do nothing. Without it, the Dictionary.Add calls
            // below would throw on the repeated keys.
            if (sTransitionsData.Count == 0)
            {
                // sortOrder numbers the 24 pairs from 0 in the order they are added, so the order
                // of these lines is the order in which transitions are shown.
                int sortOrder = 0;
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SYSTEM", AnalysisTransition.ATSystemBefore, AnalysisTransition.ATSystemAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCE_FILE", AnalysisTransition.ATSequenceFileBefore, AnalysisTransition.ATSequenceFileAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_FILE_GLOBALS", AnalysisTransition.ATFileGlobalsBefore, AnalysisTransition.ATFileGlobalsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCES", AnalysisTransition.ATSequencesBefore, AnalysisTransition.ATSequencesAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCE", AnalysisTransition.ATSequenceBefore, AnalysisTransition.ATSequenceAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCE_VARIABLES", AnalysisTransition.ATSequenceVariablesBefore, AnalysisTransition.ATSequenceVariablesAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCE_LOCALS", AnalysisTransition.ATSequenceLocalsBefore, AnalysisTransition.ATSequenceLocalsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SEQUENCE_PARAMETERS", AnalysisTransition.ATSequenceParamsBefore, AnalysisTransition.ATSequenceParamsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_STEPS", AnalysisTransition.ATStepsBefore, AnalysisTransition.ATStepsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_SETUP", AnalysisTransition.ATSetupBefore, AnalysisTransition.ATSetupAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_MAIN", AnalysisTransition.ATMainBefore, AnalysisTransition.ATMainAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_CLEANUP", AnalysisTransition.ATCleanupBefore, AnalysisTransition.ATCleanupAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_STEP", AnalysisTransition.ATStepBefore, AnalysisTransition.ATStepAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_STATION_GLOBALS_FILE", AnalysisTransition.ATStationGlobalsFileBefore, AnalysisTransition.ATStationGlobalsFileAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_STATION_GLOBALS", AnalysisTransition.ATStationGlobalsBefore, AnalysisTransition.ATStationGlobalsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_USERS_FILE", AnalysisTransition.ATUsersFileBefore, AnalysisTransition.ATUsersFileAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_USERS", AnalysisTransition.ATUsersBefore, AnalysisTransition.ATUsersAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_USER_GROUPS", AnalysisTransition.ATUserGroupsBefore, AnalysisTransition.ATUserGroupsAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_WORKSPACE_FILE", AnalysisTransition.ATWorkspaceFileBefore, AnalysisTransition.ATWorkspaceFileAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_TEMPLATES_FILE", AnalysisTransition.ATTemplatesFileBefore, AnalysisTransition.ATTemplatesFileAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_TEMPLATES", AnalysisTransition.ATTemplatesBefore, AnalysisTransition.ATTemplatesAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_TYPE_PALETTES", AnalysisTransition.ATTypePalettesBefore, AnalysisTransition.ATTypePalettesAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_EACH_TYPE_PALETTE", AnalysisTransition.ATTypePaletteBefore, AnalysisTransition.ATTypePaletteAfter));
                sTransitionsData.Add(new TransitionData(sortOrder++, "TRANSITION_FILE_TYPES", AnalysisTransition.ATFileTypesBefore, AnalysisTransition.ATFileTypesAfter));
                foreach (TransitionData transitionData in sTransitionsData)
                {
                    // Each pair gets two adjacent keys, before then after. System (0) yields 0 and
                    // 1, Sequence File (1) yields 2 and 3, and Sequence (4) yields 8 and 9. As a
                    // result, a pair's after transition sorts ahead of the next pair's before
                    // transition.
                    sTransitionSortOrder.Add(transitionData.BeforeTransition, transitionData.SortOrder * 2);
                    sTransitionSortOrder.Add(transitionData.AfterTransition, transitionData.SortOrder * 2 + 1);
                    // The format's %1 is replaced by the pair's localized name, so the same scope
                    // gets separate before and after texts.
                    sTransitionDisplayStrings.Add(transitionData.BeforeTransition, LocalizeString("TRANSITION_BEFORE_FORMAT").Replace("%1", transitionData.DisplayString));
                    sTransitionDisplayStrings.Add(transitionData.AfterTransition, LocalizeString("TRANSITION_AFTER_FORMAT").Replace("%1", transitionData.DisplayString));
                }
            }
        }
		
		public static string GetTransitionsText(RuleModule ruleModule, string separator)
        {
            InitializeTransitionsData();
            // Make a copy so we can sort it for presentation.
            List<AnalysisTransition> transitionList = Utilities.ArrayToList(ruleModule.Scope.Transitions);
            // For example, Transitions holding SequenceAfter (key 9) and SystemBefore (key 0) sort
            // to SystemBefore first. The result is then the System before text, the separator, and
            // the Sequence after text. An empty Transitions array joins to an empty string.
            SortTransitionsList(transitionList);
            string[] transitionStrings = new string[transitionList.Count];
            for (int i = 0; i < transitionList.Count; ++i)
                transitionStrings[i] = GetTransitionText(transitionList[i]);
            return string.Join(separator, transitionStrings);
        }

        public static string GetTransitionText(AnalysisTransition transition)
        {
            InitializeTransitionsData();
            // A transition absent from the table makes the indexer throw KeyNotFoundException.
            return sTransitionDisplayStrings[transition];
        }

        public static void SortTransitionsList(List<AnalysisTransition> transitionList)
        {
            InitializeTransitionsData();
            transitionList.Sort(delegate(AnalysisTransition item1, AnalysisTransition item2)
            {
                // Keys lie between 0 and 47, so the difference cannot overflow and its sign gives
                // the order. An unknown transition throws here, as in GetTransitionText.
                return sTransitionSortOrder[item1] - sTransitionSortOrder[item2];
            });
        }
		
		
		public delegate void AddTransitionMenuDelegate(AnalysisTransition transition);

        public static void CustomizeTransitionMenu(Menu.MenuItemCollection menuItems, bool forBeforeTransitions,
            AddTransitionMenuDelegate addTransitionDelegate)
        {
            // Existing items are removed first, so rebuilding the same menu does not pile up
            // entries.
            menuItems.Clear();
            foreach (TransitionData transitionData in sTransitionsData)
            {
                // Items carry the bare scope name without the before or after format. Which side
                // is meant comes only from forBeforeTransitions.
                MenuItem menuItem = new MenuItem(transitionData.DisplayString);
                // The transition is held in a local declared inside the loop, so each item's
                // handler calls back with its own pair's value rather than the last one.
                AnalysisTransition transition =
                    forBeforeTransitions
                    ? transitionData.BeforeTransition
                    : transitionData.AfterTransition;
                menuItem.Click += delegate(object sender, EventArgs e)
                {
                    // The handler only forwards the transition; what happens with it is up to the
                    // caller's delegate.
                    addTransitionDelegate(transition);
                };
                menuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Sort key for each transition: the pair's index times two, plus one for the after side.
        /// </summary>
        static Dictionary<AnalysisTransition, int> sTransitionSortOrder = new Dictionary<AnalysisTransition, int>();

        /// <summary>
        /// Localized text for each transition, built from the before or after format string.
        /// </summary>
        static Dictionary<AnalysisTransition, string> sTransitionDisplayStrings =
            new Dictionary<AnalysisTransition, string>();

        // This list defines the possible rule scopes.
        static List<TransitionData> sTransitionsData = new List<TransitionData>();

        // This class defines properties pertaining to one transition type.
        class TransitionData
        {
            public TransitionData(int sortOrder, string name, AnalysisTransition before, AnalysisTransition after)
            {
                mSortOrder = sortOrder;
                mBeforeTransition = before;
                mAfterTransition = after;
                // Localizing here is what ties the table's creation to localization being
                // available.
                mDisplayString = LocalizeString(name);
            }

            AnalysisTransition mBeforeTransition;
            AnalysisTransition mAfterTransition;
            string mDisplayString;
            /// <summary>
            /// The pair's position in sTransitionsData; InitializeTransitionsData doubles it to
            /// form the sort keys.
            /// </summary>
            int mSortOrder;

            public AnalysisTransition BeforeTransition { get { return mBeforeTransition; } }
            public AnalysisTransition AfterTransition { get { return mAfterTransition; } }
            public string DisplayString { get { return mDisplayString; } }
            public int SortOrder { get { return mSortOrder; } }
        }
    }
}
