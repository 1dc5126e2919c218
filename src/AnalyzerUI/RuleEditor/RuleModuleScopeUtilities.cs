/*
 * Translates a rule module's scope between its stored form and the rule editor's displayable,
 * editable lists. TypeData holds one editor entry, which is either an intrinsic property value
 * type flag or a named type that may be an array. RuleModuleScopeTypesUtilities builds a sorted
 * list of these entries from the scope's flags and name arrays, writes an edited list back, and
 * renders the list as joined text. RuleModuleScopeObjectKindsUtilities renders the scope's
 * object-kind bits and step adapters as localized text. Both utility classes keep static lookup
 * tables that their Initialize methods fill on first use, and the lookups that skip that step
 * depend on it having already run.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;


namespace AnalyzerUI.RuleEditor
{
    // Embodies the type information in the rule module that the user specified in the pick list.
    class TypeData
    {
        /// <summary>
        /// Builds an intrinsic entry whose name stays null and IsArray false, so
        /// GetTypeDisplayString and CompareTypeData treat it by its nonzero flag alone.
        /// </summary>
        public TypeData(int propertyValueTypeFlag)
        {
            mPropertyValueTypeFlag = propertyValueTypeFlag;
        }

        /// <summary>
        /// Builds a named-type entry with a zero flag; isArray decides whether it is shown and
        /// stored as an array of that name.
        /// </summary>
        public TypeData(string typeName, bool isArray)
        {
            mTypeName = typeName;
            mIsArray = isArray;
        }

        /// <summary>
        /// Copies all three values from the menu item, so an item carrying both a flag and text is
        /// still treated as intrinsic wherever the flag is nonzero.
        /// </summary>
        public TypeData(InsertVariableMenuItem menuItem)
        {
            mPropertyValueTypeFlag = menuItem.PropertyValueTypeFlag;
            mTypeName = menuItem.Text;
            mIsArray = menuItem.IsArray;
        }

        public int PropertyValueTypeFlag
        {
            get
            {
                return mPropertyValueTypeFlag;
            }
        }

        public string TypeName
        {
            get
            {
                return mTypeName;
            }
        }

        public bool IsArray
        {
            get
            {
                return mIsArray;
            }
        }

        /// <summary>
        /// The flag wins over the name. A nonzero flag gives the intrinsic's localized label, an
        /// array uses the localized ArrayOfX pattern, and otherwise the bare name is shown.
        /// GetIntrinsicTypeDisplayString throws KeyNotFoundException if the flag is not a single
        /// entry of the intrinsic table or the table is unfilled.
        /// </summary>
        public string GetTypeDisplayString()
        {
            string display;
            if (mPropertyValueTypeFlag != 0)
            {
                display = RuleModuleScopeTypesUtilities.GetIntrinsicTypeDisplayString(mPropertyValueTypeFlag);
            }
            else if (IsArray)
            {
                display = RuleModuleScopeTypesUtilities.GetArrayOfNamedTypeDisplayString(mTypeName);
            }
            else
            {
                display = mTypeName;
            }
            return display;
        }

        /// <summary>
        /// Parses text typed by the user and returns true when the entry was updated. A
        /// case-insensitive match on an intrinsic label wins; otherwise a leading localized ArrayOf
        /// prefix marks an array and the rest is taken as a type name. For example, if the prefix
        /// localized to "Array of", input " array of Foo " would become name Foo with IsArray true
        /// once validation accepts it.
        /// </summary>
        public bool SetFromUserSuppliedTypeName(string typeName)
        {
            bool changed = false;
            typeName = typeName.Trim();
            // The flag is replaced here on every path, so the named-type branch below leaves it at
            // zero whatever the outcome.
            mPropertyValueTypeFlag = RuleModuleScopeTypesUtilities.GetPropertyValueTypeFlagFromDisplayName(typeName);
            // On an intrinsic match, the name and array mark are cleared so the entry is purely
            // intrinsic.
            if (mPropertyValueTypeFlag != 0)
            {
                mIsArray = false;
                mTypeName = null;
                changed = true;
            }
            else
            {
                string arrayOfNamedType = Utilities.LocalizeString("ArrayOf", "OBJECT TYPES");
                // The prefix test ignores case, matching the case-insensitive intrinsic label
                // lookup.
                bool isArray = typeName.StartsWith(arrayOfNamedType, StringComparison.OrdinalIgnoreCase);
                if (isArray)
                {
                    typeName = typeName.Substring(arrayOfNamedType.Length);
                    typeName = typeName.Trim();
                }
                // A name that is empty after trimming, such as input that is only the prefix, is
                // neither stored nor reported, and the method returns false without a message.
                if (typeName.Length > 0)
                {
                    // The out value is used as the acceptance signal. When it is set, the name and
                    // array mark are stored; otherwise the returned message is shown in a message
                    // box and false is returned.
                    string errorMsg = Utilities.Engine.GlobalsFile.TypeUsageList.ValidateNewTypeName(typeName, true, out changed);
                    if (changed)
                    {
                        mTypeName = typeName;
                        mIsArray = isArray;
                    }
                    else
                    {
                        Utilities.ShowMessageBox(errorMsg, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
            }
            return changed;
        }

        private int mPropertyValueTypeFlag;
        private string mTypeName;
        private bool mIsArray;
    }

    /// <summary>
    /// Renders a rule module scope's object kinds and step adapters as localized text, using tables
    /// keyed by kind value and by adapter key name.
    /// </summary>
    static class RuleModuleScopeObjectKindsUtilities
    {
        /// <summary>
        /// Pairs one object kind value with its display label, which is localized once at
        /// construction.
        /// </summary>
        private class ObjectKindData
        {
            public ObjectKindData(int objectKind, string name)
            {
                mObjectKind = objectKind;
                mDisplayString = LocalizeString(name);
            }

            public int ObjectKind
            {
                get
                {
                    return mObjectKind;
                }
            }

            public string DisplayString
            {
                get
                {
                    return mDisplayString;
                }
            }

            private int mObjectKind;
            private string mDisplayString;
        }

        /// <summary>
        /// Pairs an adapter key name, as compared against the scope's Adapters array, with its
        /// localized display label.
        /// </summary>
        private class AdapterData
        {
            public AdapterData(string adapterKeyName, string name)
            {
                mAdapterKeyName = adapterKeyName;
                mDisplayString = LocalizeString(name);
            }

            public string AdapterKeyName
            {
                get
                {
                    return mAdapterKeyName;
                }
            }

            public string DisplayString
            {
                get
                {
                    return mDisplayString;
                }
            }

            private string mAdapterKeyName;
            private string mDisplayString;
        }

        /// <summary>
        /// Labels for kinds and adapters all come from the ANALYZER_RULE_MODULE_DIALOG localization
        /// category.
        /// </summary>
        private static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, "ANALYZER_RULE_MODULE_DIALOG");
        }

        /// <summary>
        /// Fills the tables if needed and then looks up the label. A value that is not exactly one
        /// table entry, such as two kinds ORed together, throws KeyNotFoundException.
        /// </summary>
        public static string GetObjectKindDisplayString(int objectKind)
        {
            InitializeKindsData();
            return sObjectKindsDisplayStrings[objectKind];
        }

        /// <summary>
        /// Matching uses the dictionary's default comparer, so it is exact and case-sensitive, and
        /// an unknown adapter name throws KeyNotFoundException.
        /// </summary>
        public static string GetAdapterDisplayString(string adapterKeyName)
        {
            InitializeKindsData();
            return sAdapterDisplayStrings[adapterKeyName];
        }

        /// <summary>
        /// Fills the lists and both dictionaries on the first call only, guarded by the kinds list
        /// being empty. List order is the order in which GetObjectKindsText emits labels, and
        /// Dictionary.Add throws on a repeated key, so each kind value and adapter name must be
        /// distinct.
        /// </summary>
        private static void InitializeKindsData()
        {
            if (sKindsData.Count == 0)
            {
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindSteps, "KIND_STEPS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindLocals, "KIND_LOCALS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindParameters, "KIND_PARAMETERS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindFileGlobals, "KIND_FILE_GLOBALS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindStationGlobals, "KIND_STATION_GLOBALS"));

                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindSequenceFiles, "KIND_SEQUENCE_FILES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindWorkspaceFiles, "KIND_WORKSPACE_FILES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindTypePalettes, "KIND_TYPE_PALETTES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindUsersFile, "KIND_USERS_FILE"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindStationGlobalsFile, "KIND_STATION_GLOBALS_FILE"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindTemplatesFile, "KIND_TEMPLATES_FILE"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindStepTypes, "KIND_STEP_TYPES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindCustomTypes, "KIND_CUSTOM_TYPES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindBuiltInTypes, "KIND_BUILTIN_TYPES"));

                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindSequences, "KIND_SEQUENCES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindTemplates, "KIND_TEMPLATES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindUserGroups, "KIND_USER_GROUPS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindUsers, "KIND_USERS"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindWorkspaceObjects, "KIND_WORKSPACE_OBJECTS"));

                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindSubpropertiesOnly, "KIND_SUBPROPERTIES"));
                sKindsData.Add(new ObjectKindData((int)TsAnalyzerObjectKinds.kKindSkippedSteps, "KIND_SKIPPED_STEPS"));

                sAdaptersData.Add(new AdapterData("G Flexible VI Adapter", "KIND_LABVIEW_STEPS"));
                sAdaptersData.Add(new AdapterData("C/CVI Flexible Prototype Adapter", "KIND_CVI_STEPS"));
                sAdaptersData.Add(new AdapterData("DLL Flexible Prototype Adapter", "KIND_DLL_STEPS"));
                sAdaptersData.Add(new AdapterData("DotNet Adapter", "KIND_DOTNET_STEPS"));
                sAdaptersData.Add(new AdapterData("Automation Adapter", "KIND_ACTIVEX_STEPS"));
                sAdaptersData.Add(new AdapterData("Sequence Adapter", "KIND_SEQUENCE_STEPS"));

                sAdaptersData.Add(new AdapterData("HTBasic Adapter", "KIND_HTBASIC_STEPS"));
                sAdaptersData.Add(new AdapterData("None Adapter", "KIND_NONE_STEPS"));
                sAdaptersData.Add(new AdapterData("LabVIEW NXG Adapter", "KIND_LABVIEW_NXG_STEPS"));
                sAdaptersData.Add(new AdapterData("Python Adapter", "KIND_PYTHON_STEPS"));

                // The dictionaries are built from the lists, so lookup by key and ordered
                // iteration share the same labels.
                foreach (ObjectKindData data in sKindsData)
                {
                    sObjectKindsDisplayStrings.Add(data.ObjectKind, data.DisplayString);
                }
                foreach (AdapterData data in sAdaptersData)
                {
                    sAdapterDisplayStrings.Add(data.AdapterKeyName, data.DisplayString);
                }
            }
        }

        /// <summary>
        /// Returns the labels of the kinds set in the scope, joined by separator, with steps
        /// expanded into adapter labels when the adapter filter is partial.
        /// </summary>
        public static string GetObjectKindsText(RuleModule ruleModule, string separator)
        {
            InitializeKindsData();
            List<string> list = new List<string>();
            int objectKinds = ruleModule.Scope.ObjectKinds;
            // Steps are listed first. When the scope names at least one adapter but fewer than the
            // table holds, each table adapter found in the scope's list is shown in table order
            // and names not in the table are dropped. An empty list, or one at least as long as
            // the table, shows the generic steps label instead.
            if ((objectKinds & (int)TsAnalyzerObjectKinds.kKindSteps) != 0)
            {
                if ((ruleModule.Scope.Adapters.Length > 0) && (ruleModule.Scope.Adapters.Length < sAdaptersData.Count))
                {
                    // For example, steps plus locals with Adapters {"Python Adapter", "DotNet
                    // Adapter"} yields the DotNet label, then the Python label, then the locals
                    // label.
                    List<string> adapters = new List<string>(ruleModule.Scope.Adapters);
                    foreach (AdapterData data in sAdaptersData)
                    {
                        if (adapters.Contains(data.AdapterKeyName))
                        {
                            list.Add(data.DisplayString);
                        }
                    }
                }
                else
                {
                    list.Add(GetObjectKindDisplayString((int)TsAnalyzerObjectKinds.kKindSteps));
                }
            }

            InitializeKindsData();
            // Every other kind whose bits overlap the scope value is added in table order, with
            // steps excluded because it was handled above. A scope value of zero yields an empty
            // string.
            foreach (ObjectKindData data in sKindsData)
            {
                if ((data.ObjectKind != (int)TsAnalyzerObjectKinds.kKindSteps) && ((data.ObjectKind & objectKinds) != 0))
                {
                    list.Add(data.DisplayString);
                }
            }

            return string.Join(separator, list.ToArray());
        }

        /// <summary>
        /// Label lookups by kind value and by adapter key, built from the ordered lists below.
        /// </summary>
        private static Dictionary<int, string> sObjectKindsDisplayStrings = new Dictionary<int, string>();
        private static Dictionary<string, string> sAdapterDisplayStrings = new Dictionary<string, string>();
        /// <summary>
        /// Ordered source tables; an empty kinds list signals that the tables are not yet filled.
        /// </summary>
        private static List<ObjectKindData> sKindsData = new List<ObjectKindData>();
        private static List<AdapterData> sAdaptersData = new List<AdapterData>();
    }


    /// <summary>
    /// Converts between the scope's type filter (intrinsic flags plus named and array-of-named type
    /// names) and a list of TypeData for the editor, and orders and renders that list.
    /// </summary>
    static class RuleModuleScopeTypesUtilities
    {
        /// <summary>
        /// Describes one intrinsic type: its flag, its localized label and its position in the
        /// editor's sort order.
        /// </summary>
        private class IntrinsicTypeData
        {
            public IntrinsicTypeData(int sortOrder, int propertyValueTypeFlag, string name)
            {
                mSortOrder = sortOrder;
                mDisplayString = LocalizeString(name);
                mPropertyValueTypeFlag = propertyValueTypeFlag;
            }

            public int SortOrder
            {
                get
                {
                    return mSortOrder;
                }
            }

            public string DisplayString
            {
                get
                {
                    return mDisplayString;
                }
            }

            public int PropertyValueTypeFlag
            {
                get
                {
                    return mPropertyValueTypeFlag;
                }
            }

            private int mSortOrder;
            private int mPropertyValueTypeFlag;
            private string mDisplayString;
        }

        /// <summary>
        /// Intrinsic labels and the ArrayOf patterns come from the OBJECT TYPES localization
        /// category.
        /// </summary>
        private static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, "OBJECT TYPES");
        }

        /// <summary>
        /// Fills the table once, guarded by its being empty. The sort order is the insertion index,
        /// 0 for the first entry through 9 for the last, so reordering these lines reorders the
        /// intrinsic entries in every sorted list. Each flag must be distinct or Dictionary.Add
        /// throws.
        /// </summary>
        private static void InitializeTypeData()
        {
            if (sIntrinsicTypeData.Count == 0)
            {
                int order = 0;
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValNumericFlag, "Num"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValStringFlag, "Str"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValBooleanFlag, "Bool"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValReferenceFlag, "Ref"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValObjectFlag, "Obj"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValNumericArrayFlag, "Nums"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValStringArrayFlag, "Strs"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValBooleanArrayFlag, "Bools"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValReferenceArrayFlag, "Refs"));
                sIntrinsicTypeData.Add(new IntrinsicTypeData(order++, (int)TsAnalyzerPropertyValueTypeFlags.kValObjectArrayFlag, "Objs"));
                foreach (IntrinsicTypeData data in sIntrinsicTypeData)
                {
                    sIntrinsicTypeSortOrder.Add(data.PropertyValueTypeFlag, data.SortOrder);
                    sIntrinsicTypeDisplayStrings.Add(data.PropertyValueTypeFlag, data.DisplayString);
                }
            }
        }

        /// <summary>
        /// Does a linear, case-insensitive search of the intrinsic labels and returns the first
        /// match's flag, or 0 when none match. It reads the table without filling it, so every name
        /// returns 0 until a method that calls InitializeTypeData has run.
        /// </summary>
        public static int GetPropertyValueTypeFlagFromDisplayName(string typeDisplayString)
        {
            int typeFlag = 0;
            foreach (IntrinsicTypeData data in sIntrinsicTypeData)
            {
                if (MiscUtil.StringEqualsIgnoreCase(data.DisplayString, typeDisplayString))
                {
                    typeFlag = data.PropertyValueTypeFlag;
                    break;
                }
            }
            return typeFlag;
        }

        /// <summary>
        /// Expects a single flag from the table; an ORed combination or an unfilled table throws
        /// KeyNotFoundException.
        /// </summary>
        public static string GetIntrinsicTypeDisplayString(int propertyValueTypeFlag)
        {
            return sIntrinsicTypeDisplayStrings[propertyValueTypeFlag];
        }

        /// <summary>
        /// The type name replaces the %1 placeholder in the localized pattern.
        /// </summary>
        public static string GetArrayOfNamedTypeDisplayString(string namedType)
        {
            return Utilities.LocalizeString("ArrayOfX", "OBJECT TYPES").Replace("%1", namedType);
        }

        /// <summary>
        /// Writes the edited list back into the scope, replacing all three type fields. Intrinsic
        /// flags are ORed together, so duplicates collapse, while names keep list order and any
        /// duplicates. An empty list writes a zero flag and two empty name arrays.
        /// </summary>
        public static void ApplyChangesToRuleModule(List<TypeData> typeList, RuleModule ruleModule)
        {
            List<string> arrayOfNamedTypes = new List<string>();
            List<string> namedTypes = new List<string>();
            int typeFlag = 0;

            foreach (TypeData data in typeList)
            {
                if (data.PropertyValueTypeFlag != 0)
                {
                    typeFlag |= data.PropertyValueTypeFlag;
                }
                else if (data.IsArray)
                {
                    arrayOfNamedTypes.Add(data.TypeName);
                }
                else
                {
                    namedTypes.Add(data.TypeName);
                }
            }

            ruleModule.Scope.PropertyValueTypeFlags = typeFlag;
            ruleModule.Scope.NamedTypes = Utilities.ListToArray(namedTypes);
            ruleModule.Scope.ArrayOfNamedTypes = Utilities.ListToArray(arrayOfNamedTypes);
        }


        /// <summary>
        /// Builds the editor list from the scope. A scope with every intrinsic flag set and no
        /// named types gives an empty list. Otherwise, intrinsic entries come from table flags that
        /// overlap the scope's flags, with bits outside the table ignored, followed by named types,
        /// then array-of-named types, and the whole list is sorted.
        /// </summary>
        public static List<TypeData> CreateTypeListFromRuleModule(RuleModule ruleModule)
        {
            InitializeTypeData();

            List<TypeData> typeList = new List<TypeData>();

            if ((ruleModule.Scope.PropertyValueTypeFlags != (int)TsAnalyzerPropertyValueTypeFlags.kValAllFlags) ||
                 (ruleModule.Scope.NamedTypes.Length != 0) ||
                 (ruleModule.Scope.ArrayOfNamedTypes.Length != 0))
            {
                foreach (IntrinsicTypeData data in sIntrinsicTypeData)
                {
                    if ((data.PropertyValueTypeFlag & ruleModule.Scope.PropertyValueTypeFlags) != 0)
                    {
                        typeList.Add(new TypeData(data.PropertyValueTypeFlag));
                    }
                }

                foreach (string name in ruleModule.Scope.NamedTypes)
                {
                    typeList.Add(new TypeData(name, false));
                }

                foreach (string name in ruleModule.Scope.ArrayOfNamedTypes)
                {
                    typeList.Add(new TypeData(name, true));
                }

                SortTypeList(typeList);
            }

            return typeList;
        }


        /// <summary>
        /// Orders intrinsic entries first by table position, then plain named types, then array
        /// named types, with each name group ordered by case-insensitive name. For example, Str,
        /// array Foo, bar, Num sorts to Num, Str, bar, array Foo.
        /// </summary>
        private static int CompareTypeData(TypeData item1, TypeData item2)
        {
            int result = 0;

            if ((item1.PropertyValueTypeFlag != 0) && (item2.PropertyValueTypeFlag != 0))
            {
                // Uses the difference of the two table positions, which ranges from -9 to 9; both
                // flags must be single table entries or the lookup throws.
                result = sIntrinsicTypeSortOrder[item1.PropertyValueTypeFlag] - sIntrinsicTypeSortOrder[item2.PropertyValueTypeFlag];
            }
            else if (item1.PropertyValueTypeFlag != 0)
            {
                result = -1;
            }
            else if (item2.PropertyValueTypeFlag != 0)
            {
                result = 1;
            }
            else if (item1.IsArray == item2.IsArray)
            {
                result = MiscUtil.StringCompareIgnoreCase(item1.TypeName, item2.TypeName);
            }
            else if (item1.IsArray)
            {
                result = 1;
            }
            else if (item2.IsArray)
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Fills the table first because the comparer looks up sort positions. List.Sort is not
        /// stable, so entries that compare equal, such as names differing only in case, may end in
        /// any relative order.
        /// </summary>
        public static void SortTypeList(List<TypeData> typeList)
        {
            InitializeTypeData();
            typeList.Sort(CompareTypeData);
        }

        /// <summary>
        /// Returns the display text of the scope's types in sorted order, joined by separator. It
        /// is empty when CreateTypeListFromRuleModule returns no entries, as for an all-types
        /// scope.
        /// </summary>
        public static string GetTypeListText(RuleModule ruleModule, string separator)
        {
            List<string> list = new List<string>();
            InitializeTypeData();
            List<TypeData> typeList = RuleModuleScopeTypesUtilities.CreateTypeListFromRuleModule(ruleModule);
            foreach (TypeData data in typeList)
            {
                list.Add(data.GetTypeDisplayString());
            }
            return string.Join(separator, list.ToArray());
        }

        /// <summary>
        /// Sort position and label keyed by flag, built from the list below.
        /// </summary>
        private static Dictionary<int, int> sIntrinsicTypeSortOrder = new Dictionary<int, int>();
        private static Dictionary<int, string> sIntrinsicTypeDisplayStrings = new Dictionary<int, string>();
        /// <summary>
        /// An empty list marks the type tables as not yet filled.
        /// </summary>
        private static List<IntrinsicTypeData> sIntrinsicTypeData = new List<IntrinsicTypeData>();
    }
}
