/*
 * Opens TestStand help topics and checks that every topic ID declared here can be opened from the
 * installed help files. The DisplayHelpTopic overloads send a topic number either to the TestStand
 * engine (for .chm paths, or with an empty path) or to WinHelp for any other path, and each turns
 * the native or engine result into a bool. DisplayHtmlHelpTopic calls HtmlHelp directly.
 * VerifyHelpIDsCommon uses it to open each value of HelpIDs or UIHelpIDs against a chain of .chm
 * files under the engine's TestStand directory, and it collects the IDs that no file opened into
 * one error text. The two enums and the Topic constants hold only numbers, and no state is kept
 * between calls.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using TSAPI = NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// This class launches help for TestStand.  It is used in place of the engine Help member.
    /// </summary>
    public sealed class TSHelpManager
    {
        /// <summary>
        /// Folder, relative to engine.TestStandDirectory, that holds every .chm file
        /// VerifyHelpIDsCommon probes. Each path is built as directory + backslash + this folder +
        /// backslash + file name, so this value needs no leading or trailing backslash.
        /// </summary>
        private const string HELP_FILE_DIR = @"Doc\Help";
        /// <summary>
        /// Core help file. VerifyHelpIDsCommon tries it only for HelpIDs values, and only after the
        /// reference file has failed to open the ID. UIHelpIDs never reach it.
        /// </summary>
        private const string HELP_FILE_NAME = "TSHelp.chm";

        /// <summary>
        /// Reference file tried first for HelpIDs values; for UIHelpIDs, HELP_FILE_UI_REF_NAME
        /// takes this first position instead.
        /// </summary>
        private const string HELP_FILE_REF_NAME = "TSRef.chm";
        /// <summary>
        /// Reference file tried first when the enum type passed to VerifyHelpIDsCommon is anything
        /// other than HelpIDs, which with the callers shown means UIHelpIDs.
        /// </summary>
        private const string HELP_FILE_UI_REF_NAME = "TSUIRef.chm";
        /// <summary>
        /// Supplemental reference file, the last fallback for both enums. An ID that fails here too
        /// is written into the error text as missing.
        /// </summary>
        private const string HELP_FILE_SUPP_REF_NAME = "TSSuppRef.chm";

        /// <summary>
        /// Chooses the viewer by file extension. A path ending in .chm in any letter case, such as
        /// Help.CHM, goes to the engine's DisplayHelpTopic, and any other path goes to WinHelp with
        /// parent as owner. The method returns true when the chosen call reports success.
        /// helpFilePath must not be null because EndsWith is called on it first, and parent is used
        /// only on the WinHelp branch.
        /// </summary>
        public static bool DisplayHelpTopic(TSAPI.Engine engine, Control parent, string helpFilePath, int topic)
        {
            //Most of TS's chm are compiled without the "binary TOC" option so they cannot be handled by WinHelp()
            bool browseResult = false;
            // OrdinalIgnoreCase compares characters without culture rules, so the branch taken
            // does not depend on the current thread culture.
            if (helpFilePath.EndsWith(".chm", StringComparison.OrdinalIgnoreCase))
                browseResult = engine.DisplayHelpTopic(topic, helpFilePath, string.Empty, string.Empty, string.Empty, string.Empty) != 0;
            else
                browseResult = Win32Interop.WindowsFunction.WinHelp(new System.Runtime.InteropServices.HandleRef(
                    parent, parent.Handle), helpFilePath, 1u, new UIntPtr((uint)topic));
            // Both branches assign browseResult, so its initial false is never what is returned.
            return browseResult;
        }

        public static bool DisplayHelpTopic(TSAPI.Engine engine, string helpFilePath, int topic)
        {
            // Sends the path to the engine whatever its extension, with no owner window; != 0 maps
            // the engine's integer result to bool, so any nonzero value counts as success, not
            // just 1.
            return engine.DisplayHelpTopic(topic, helpFilePath, string.Empty, string.Empty, string.Empty, string.Empty) != 0;
        }

        public static bool DisplayHelpTopic(TSAPI.Engine engine, int topic)
        {
            // Passes an empty string as the file path, so only the topic number is supplied and
            // which file it is looked up in is left to the engine.
            return engine.DisplayHelpTopic(topic, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty) != 0;
        }

        /// <summary>
        /// Bypasses the engine and the extension check and asks HtmlHelp for the topic directly. It
        /// returns true exactly when HtmlHelp returns a window handle other than IntPtr.Zero, and
        /// VerifyHelpIDsCommon treats that as proof that the topic exists in helpFilePath. A
        /// successful check therefore also shows that topic.
        /// </summary>
        public static bool DisplayHtmlHelpTopic(string helpFilePath, int topic)
        {
            // The owner is whichever window is active for the calling thread at the moment of the
            // call. HandleRef gets a null wrapper because there is no managed object behind this
            // handle to keep alive.
            IntPtr hWnd = Win32Interop.WindowsFunction.GetActiveWindow();
            // 0x000f is passed as the command, with the topic as the data argument, widened
            // through uint in the same way as in the WinHelp branch.
            return Win32Interop.WindowsFunction.HtmlHelp(new System.Runtime.InteropServices.HandleRef(null, hWnd), helpFilePath, 0x000f, new UIntPtr((uint)topic)) != IntPtr.Zero;
        }

        /// <summary>
        /// Verify all of the help ids exist.
        /// </summary>
        public static bool VerifyHelpIDs(TSAPI.Engine engine, ref string errorMessage)
        {
            // Checks HelpIDs against TSRef.chm, then TSHelp.chm, then TSSuppRef.chm. errorMessage
            // is overwritten, not appended to, and when false is returned it lists every ID that
            // no file opened.
            return VerifyHelpIDsCommon(engine, ref errorMessage, typeof(TSHelpManager.HelpIDs));
        }
        /// <summary>
        /// Verify all of the UI help ids exist.
        /// </summary>
        public static bool VerifyUIHelpIDs(TSAPI.Engine engine, ref string errorMessage)
        {	
            // Checks UIHelpIDs against TSUIRef.chm and then TSSuppRef.chm only, because
            // VerifyHelpIDsCommon adds the core TSHelp.chm step only when the type is HelpIDs.
            return VerifyHelpIDsCommon(engine, ref errorMessage, typeof(TSHelpManager.UIHelpIDs));
        }

        /// <summary>
        /// Verify that help IDs exist.
        /// </summary>
        public static bool VerifyHelpIDsCommon(TSAPI.Engine engine, ref string errorMessage, Type enumType)
        {
            // Cleared first because the missing-ID header is written only while the message is
            // empty, and the result is just whether it is still empty at the end. Any text the
            // caller passed in is discarded.
            errorMessage = "";
            // check help files
            string filePathCore = engine.TestStandDirectory;
            // Example: with TestStandDirectory "C:\TS" this builds C:\TS\Doc\Help\TSHelp.chm, and
            // the lines below build C:\TS\Doc\Help\TSSuppRef.chm and either
            // C:\TS\Doc\Help\TSRef.chm or C:\TS\Doc\Help\TSUIRef.chm.
            filePathCore += @"\" + HELP_FILE_DIR;
            filePathCore += @"\" + HELP_FILE_NAME;
            // filePathRef gets only the folder here; its file name depends on enumType and is
            // appended in the branch below.
            string filePathRef = engine.TestStandDirectory;
            filePathRef += @"\" + HELP_FILE_DIR;
            string filePathSuppRef = engine.TestStandDirectory;
            filePathSuppRef += @"\" + HELP_FILE_DIR;
            filePathSuppRef += @"\" + HELP_FILE_SUPP_REF_NAME;
            
            // Compares exact Type objects. Only HelpIDs selects TSRef.chm, and any other Type,
            // including an enum other than the two declared here, gets TSUIRef.chm and also skips
            // the core-file fallback later on.
            if (enumType.Equals(typeof(HelpIDs)))
            {
                filePathRef += @"\" + HELP_FILE_REF_NAME;
            }
            else
            {
                filePathRef += @"\" + HELP_FILE_UI_REF_NAME;
            }

            // Enum.GetValues returns the values sorted by unsigned magnitude, not in declaration
            // order, so HELPID_ListBarPropFontColor (302) is checked before
            // HELPID_ListBarPagesPage (303). It throws ArgumentException if enumType is not an
            // enum type.
            Array valuesArray = Enum.GetValues(enumType);
            // Copies the boxed enum values into a plain int array so the loop below can pass them
            // to DisplayHtmlHelpTopic; an empty enum gives an empty array, no checks and a true
            // result.
            int[] values = new int[valuesArray.Length];
            for (int index = 0; index < valuesArray.Length; index ++)
            {
                // The unboxing cast needs an enum whose underlying type is int, which both enums
                // here are by default. An enum with another underlying type would throw
                // InvalidCastException at this point.
                values[index]  = (int)valuesArray.GetValue(index);
            }
            // Each ID walks a fallback chain and stops at the first file that opens it: the
            // reference file, then the core file for HelpIDs only, then the supplemental file. An
            // ID makes at most one successful HtmlHelp call, plus one failed call for each earlier
            // file in the chain.
            foreach (int helpID in values)
            {
                // Check file contents.  If the correct ID exists in the file, then open it.
                bool opened = TSHelpManager.DisplayHtmlHelpTopic(filePathRef, helpID);
                // Only IDs the reference file could not open go on to the fallbacks; the rest are
                // done after one call.
                if (!opened)
                {
                    // Same exact-type test used to choose the reference file. For UIHelpIDs,
                    // opened stays false here and control goes straight to the supplemental file.
                    if (enumType.Equals(typeof(HelpIDs)))
                    {
                        // Core Help File
                        opened = TSHelpManager.DisplayHtmlHelpTopic(filePathCore, helpID);
                    }
                    // Runs for HelpIDs values missing from both the reference and core files, and
                    // for UIHelpIDs values missing from TSUIRef.chm.
                    if (!opened)
                    {
                        // Check Supplemental Reference
                        opened = TSHelpManager.DisplayHtmlHelpTopic(filePathSuppRef, helpID);
                    }
                    // Reached only after every file in this ID's chain has failed to open it.
                    if (!opened)
                    {
                        // The header line is written once, before the first missing entry, so a
                        // run in which every ID opens leaves the string empty.
                        if (errorMessage.Length == 0)
                            errorMessage += "The following HepIDs were not found: \r\n";
                        // Entry format is the member name, "= ", the number in invariant digits,
                        // then CRLF. For example, a missing HELPID_ListBarPropFontColor adds
                        // "HELPID_ListBarPropFontColor= 302\r\n". If two members shared a value,
                        // Enum.GetName would return only one of their names.
                        string helpName = Enum.GetName(enumType, helpID) + "= " + helpID.ToString(CultureInfo.InvariantCulture) + "\r\n";
                        errorMessage += helpName;
                    }
                }
            }
            // True only when no ID was reported missing; errorMessage is then still the empty
            // string set at the start.
            return (errorMessage.Length == 0);
        }

        /// <summary>
        /// Help topics of dialogs, by the dialog's name.
        /// </summary>
        public static class Topic
        {
            /// <summary>
            /// A const alias of an enum member, fixed at compile time as 9993, so it can be used
            /// where a constant is required, such as a case label or an attribute argument. Its
            /// value follows BLV_DLG_MODULE_GLL_HELP_ID, but code compiled against it in another
            /// assembly keeps the old number until it is rebuilt.
            /// </summary>
            public const int SelectModuleDialog = (int)HelpIDs.BLV_DLG_MODULE_GLL_HELP_ID;
        }

        /// <summary>
        /// IDs for all TestStand help topics.
        /// </summary>
        public  enum HelpIDs
        {
            /// <summary>
            /// Every member is a topic number passed unchanged to the help viewer, and
            /// VerifyHelpIDs treats each one as required. A value that none of TSRef.chm,
            /// TSHelp.chm or TSSuppRef.chm opens is listed in its error text. Adding a member
            /// therefore adds a check, and the member's name is what gets printed if the check
            /// fails.
            /// </summary>
            ADAPTER_CFG_HELP_ID = 100,
            ADD_CODE_TEMPLATE_HELP_ID = 110,
            ADD_FILE_TO_WORKSPACE_DLG_HELP_ID = 120,
            ADD_TOOL_MENU_DLG_HELP_ID = 130,
            ARRAY_BOUND_DLG_HELP_ID = 140,
            ARRAY_BOUNDS_PAGE_HELP_ID = 150,
            ARRAY_BOUNDS_TYPE_PAGE_HELP_ID = 151,
            BLOCK_STRUCTURE_DLG_HELP_ID = 152,
            /// <summary>
            /// Values are explicit and need not be contiguous; gaps such as the one from 152 to 170
            /// have no effect on any code here, which uses only the numbers themselves.
            /// </summary>
            BREAKPOINT_SETTINGS_HELP_ID = 170,
            BROWSE_VI_IN_LLB_DLG_HELP_ID = 180,
            BROWSE_CLASS_IN_LLB_DLG_HELP_ID = 181,
            CHOOSE_CODE_TEMPLATE_HELP_ID = 190,
            CONFIGURE_ENGINE_ENVIRONMENT_DLG_HELP_ID = 200,
            CREATE_CODE_PROTOTYPE_CONFLICT_DLG_HELP_ID = 220,
            CREATE_CODE_PROTOTYPE_PARSE_ERROR_DLG_HELP_ID = 230,
            CREATE_CODE_PROTOTYPE_VALUES_CONFLICT_DLG_HELP_ID = 240,
            CREATE_CODE_TEMPLATES_HELP_ID = 250,
            EDIT_CODE_TEMPLATE_DLG_HELP_ID = 270,
            EDIT_NUMERIC_FORMAT_DLG_HELP_ID = 280,
            EDIT_PATHS_DLG_HELP_ID = 290,
            EDIT_TOOL_MENU_DLG_HELP_ID = 300,
            EDIT_USER_DLG_HELP_ID = 310,
            EXECUTION_OPTION_PAGE_HELP_ID = 320,
            EXPORT_TOOL_MENU_DLG_HELP_ID = 330,
            EXTERNAL_VIEWER_CONFIGURE_DLG_HELP_ID = 340,
            FIND_REPLACE_DLG_HELP_ID = 350,
            LANGUAGE_PAGE_HELP_ID = 380,
            LOOPS_ON_STEPS_PAGE1_HELP_ID = 400,
            LOOPS_ON_STEPS_PAGE2_HELP_ID = 410,
            MODEL_OPTIONS_PAGE_HELP_ID = 430,
            MODIFY_BOOLEAN_DLG_HELP_ID = 440,
            MODIFY_NUMBER_DLG_HELP_ID = 450,
            MODIFY_REF_DLG_HELP_ID = 460,
            MODIFY_STRING_DLG_HELP_ID = 470,
            LOCKUNLOCK_DLG_HELP_ID = 480,
            UNLOCK_TYPE_DEFS_DLG_HELP_ID = 481,
            PASSWORD_PROTECT_TYPE_DEFS_DLG_HELP_ID = 482,
            DATA_PAGE_HELP_ID = 510,
            DATA_TYPE_PAGE_HELP_ID = 511,
            EDIT_ENUMERATORS_DLG_HELP_ID = 512,
            OBJECT_FLAGS_ADVANCED_DLG_HELP_ID = 520,
            OBJECT_FLAGS_DLG_HELP_ID = 530,
            OPEN_FILE_DLG_HELP_ID = 540,
            OPEN_DIR_DLG_HELP_ID = 545,
            OPEN_MULTI_FILE_DLG_HELP_ID = 550,
            OPEN_MULTI_DIR_DLG_HELP_ID = 555,
            OPENFILE_DIFF_FILE_FOUND_DIALOG_HELP_ID = 560,
            OPENFILE_NOTFOUND_DIALOG_HELP_ID = 570,
            OPERATOR_BROWSER_HELP_ID = 580,
            PRECOND_EDIT_DLG1_HELP_ID = 590,
            PRECOND_EDIT_DLG2_HELP_ID = 591,
            ATTRIBUTES_DLG_HELP_ID = 592,
            TS_API_EXPR_BROWSER_HELP_ID = 596,
            PREFERENCES_PAGE_HELP_ID = 610,	
            FILE_PAGE_HELP_ID = 611,
            USE_UNIQUE_STEP_ID_DLG_HELP_ID = 621,
            REMOTE_OPTION_PAGE_HELP_ID = 640,
            RTE_DLG_HELP_ID = 650,
            SAVE_CONFLICT_HELP_ID = 660,
            SCC_CHECKOUT_OPERATION_DLG_HELP_ID = 672,
            SEARCH_DIR_DLG_HELP_ID = 680,
            SELECT_FILES_DLG_HELP_ID = 690,
            SEQFILE_CALLBACK_DLG_HELP_ID = 700,
            SEQFILE_PROP_ADVANCED_HELP_ID = 710,
            SEQFILE_PROP_GEN_HELP_ID = 720,
            SEQFILE_PROP_SYNCHRONIZATION_HELP_ID = 730,
            SEQPROP_ADVANCED_HELP_ID = 740,
            SEQPROP_GEN_HELP_ID = 750,
            STEP_CODE_REPLACE_DLG_HELP_ID = 760,
            STEP_TYPE_MENU_EDITOR_TREE_HELP_ID = 770,
            STEPPROP_ADVANCED_HELP_ID = 780,
            STEPPROP_GENERAL_HELP_ID = 790,
            STEPPROP_LOOP_HELP_ID = 800,
            STEPPROP_POSTACTION2_HELP_ID = 810,
            STEP_ADDITIONAL_RESULTS_DLG_HELP_ID = 811,
            ADDITIONAL_RESULTS_PARAMETERS_FILTER_DLG_HELP_ID = 812,
            CONFIG_DEFAULT_ADDITIONAL_RESULTS_HELP_ID = 813,
            CONFIG_PRECONFIG_ADDITIONAL_RESULTS_HELP_ID = 814,
            STEPPROP_RUNOPTION_HELP_ID = 830,
            STEPPROP_SWITCHEXECUTIVE_HELP_ID = 840,
            STEPPROP_SYNCHRONIZATION_HELP_ID = 850,
            STEPPROP_REQUIREMENTS_HELP_ID = 855,
            STEPTYPE_ADVANCED_HELP_ID = 860,
            STEPTYPE_CODETEMPLATE_HELP_ID = 870,
            STEPTYPE_DISABLE_HELP_ID = 880,
            STEPTYPE_GENERAL_HELP_ID = 890,
            STEPTYPE_LOOP_HELP_ID = 900,
            STEPTYPE_MENU_HELP_ID = 910,
            STEPTYPE_POSTACTION_HELP_ID = 920,
            STEPTYPE_RUNOPTION_HELP_ID = 930,
            STEPTYPE_SUBSTEPS_MULTIPLE_HELP_ID = 950,
            STEPTYPE_SWITCHEXECUTIVE_HELP_ID = 960,
            STEPTYPE_SYNCHRONIZATION_HELP_ID = 970,
            TIME_LIMITS_PAGE_HELP_ID = 1020,
            TIME_OUT_DIALOG_HELP_ID = 1030,
            TYPE_CONFLICT_DLG_HELP_ID = 1040,
            STEP_VERSION_PROP_PAGE_HELP_ID = 1050,
            DATA_VERSION_PROP_PAGE_HELP_ID = 1051,
            /// <summary>
            /// Lacks the _HELP_ID suffix of its neighbours but is handled exactly like them: only
            /// its value, 1055, is displayed or verified, and its name appears only in the error
            /// text.
            /// </summary>
            TYPES_MODIFIED_WARNING = 1055,
            VARIABLE_BROWSER_HELP_ID = 1060,
            VARIABLE_BROWSER_DLG_HELP_ID = 1070,
            USER_OPTIONS_PAGE_HELP_ID = 1080,
            USER_PROP_PAGE_HELP_ID = 1090,
            WORKSPACE_BROWSER_DLG_HELP_ID = 1100,
            WORKSPACE_FOLDER_PROP_GEN_HELP_ID = 1110,
            WORKSPACE_OPTION_PAGE_HELP_ID = 1120,
            WORKSPACE_PROP_GEN_HELP_ID = 1130,
            WORKSPACE_PROP_SCC_HELP_ID = 1140,
            WP_SETTINGS_HELP_ID = 1150,
            EDIT_BREAKWATCH_BREAKPOINT_TAB_HELP_ID = 1160,
            EDIT_BREAKWATCH_WATCHPOINT_TAB_HELP_ID = 1161,
            EXPRESSION_EDIT_OPTIONS_DLG_HELP_ID = 1162,
            DEBUG_OPTIONS_DLG_HELP_ID = 1170,
            MODULE_PRELOAD_PROGRESS_DLG_HELP_ID = 1171,
            STEPTYPE_WRITE_RECORD_DLG_HELP_ID = 1180,
            STEPTYPE_NEW_CSV_RECORD_INPUT_STREAM_DLG_HELP_ID = 1190,
            STEPTYPE_NEW_CSV_RECORD_OUTPUT_STREAM_DLG_HELP_ID = 1200,
            STEPTYPE_STREAM_LOOP_DLG_HELP_ID = 1210,
            STEPTYPE_SWEEP_LOOP_DLG_HELP_ID = 1220,
            STEPTYPE_SWEEP_LOOP_PARAMETERS_TAB_DLG_HELP_ID = 1221,
            STEPTYPE_SWEEP_LOOP_INPUT_TAB_DLG_HELP_ID = 1222,
            STEPTYPE_SWEEP_LOOP_OUTPUT_TAB_DLG_HELP_ID = 1223,
            STEPTYPE_SWEEP_LOOP_LOOP_OPTIONS_TAB_DLG_HELP_ID = 1224,
            //Config
            CONFIGURE_TYPE_PALETTES_DLG_HELP_ID = 2100,
            //Help (Note - help id 2200 conflicts with SwitchLogic and is already assigned. Data Access help ids start at 2500.)
            SAVE_OVER_OLDFORMAT_FILE_HELP_ID = 2320,
            //Search
            SEARCH_FILTER_PAGE_HELP_ID = 2400,
            SEARCH_RESULTS_HELP_ID = 2410,
            SEARCH_SEARCH_FOR_PAGE_HELP_ID = 2420,
            SEARCH_VIEW_DLG_HELP_ID = 2430,
            SEARCH_USING_REG_EXPR_HELP_ID = 2431,
            //SeqFile
            SELECT_SEQFILE_DLG_HELP_ID = 2440,
            SEQEDIT_OPTIONS_DLG_HELP_ID = 2450,
            SEQEDIT_OPTIONS_UI_CFG_DLG_HELP_ID = 2451,
            FIND_TYPES_DLG_HELP_ID = 2460,
            SMART_RENAME_DLG_HELP_ID = 2465,
            SUBSEQUENCE_FROM_STEPS_DLG_HELP_ID = 2466,
            DBOPTIONS_ERROR_DLG_HELP_ID = 2467,
            //UIController
            SHUTDOWN_EXECUTIONS_DLG_HELP_ID = 2471,
            SHUTDOWN_MODIFIED_FILES_DLG_HELP_ID = 2472,
            LOGOUT_MODIFIED_FILES_DLG_HELP_ID = 2473,
            CLOSEALL_MODIFIED_FILES_DLG_HELP_ID = 2474,
            SAVEALL_MODIFIED_FILES_DLG_HELP_ID = 2475,
            EDIT_ENUM_VALUE_DLG_HELP_ID = 2480,
            //Navigator
            LoggingOptionsTabHelpID = 2510,
            /// <summary>
            /// Names in this enum follow several casing styles. Nothing here depends on the name
            /// except the verifier's error text, where Enum.GetName prints it as declared, for
            /// example "DataLinkTabHelpID= 2520".
            /// </summary>
            DataLinkTabHelpID = 2520,
            SchemasTabHelpID = 2530,
            StatementsTabHelpID = 2540,
            ColumnsTabHelpID = 2550,
            SchemaValidationHelpID = 2560,
            TraverseOptionsHelpID = 2570,
            MODEL_OPTIONS_DLG_HELP_ID = 2610,
            REPORT_OPTIONS_CONTENTS_PAGE_HELP_ID = 2620,
            REPORT_OPTIONS_PATHNAME_PAGE_HELP_ID = 2630,
            HID_PROPERTY_TOOL_DB_SOURCE_TAB = 2700,
            HID_PROPERTY_TOOL_DB_PROP_TAB = 2710,
            HID_PROPERTY_TOOL_DB_COLUMN_TAB = 2720,
            HID_PROPERTY_TOOL_FILE_SOURCE_TAB = 2730,
            HID_PROPERTY_TOOL_FILE_PROP_TAB = 2740,
            //Property Load/Store Utility
            HID_PROPERTY_LOADER_FILE_PROP_TAB = 2750,
            HID_PROPERTY_LOADER_FILE_SOURCE_TAB = 2760,
            HID_PROPERTY_LOADER_DB_PROP_TAB = 2770,
            HID_PROPERTY_LOADER_DB_FILTER_TAB = 2780,
            //Property Editing view
            PROPERTY_TOOL_HELP_ID = 2800,
            // Remaining Property Editing keys are reused from the old Property Load/Store Utility
            PROPERTY_TOOL_IMPORT_TAB_HELP_ID                        = 2801 ,
            PROPERTY_TOOL_EXPORT_TAB_HELP_ID                        = 2802 ,
            PROPERTY_TOOL_PROPERTY_SELECTOR_TAB_IMPORT_HELP_ID      = 2803 ,
            PROPERTY_TOOL_PROPERTY_SELECTOR_TAB_EXPORT_HELP_ID      = 2804 ,
            PROPERTY_PREVIEW_DIALOG_HELP_ID                         = 2805 ,
            PROPERTY_PREVIEW_FILTER_TAB_HELP_ID                     = 2806 ,
            PROPERTY_PREVIEW_SOURCES_HELP_ID                        = 2807 ,
            PROPERTY_PREVIEW_DIFFERENCES_TABLE_HELP_ID              = 2808 ,
            PROPERTY_PREVIEW_OPTIONS_HELP_ID                        = 2809 ,
            PROPERTY_LOADER_STEP_HELP_ID                            = 2810 ,
            PROPERTY_LOADER_STEP_SETTING_TAB_HELP_ID                = 2811 ,
            PROPERTY_LOADER_STEP_ADVANCE_SETTING_TAB_HELP_ID        = 2812 ,
            PROPERTY_LOADER_STEP_PROPERTY_SELECTOR_HELP_ID          = 2813 ,
            PROPERTY_LOADER_STEP_PROPERTY_SELECTOR_UNDOCK_HELP_ID   = 2814 ,
            PROPERTY_LOADER_DATABASE_CONFIG_HELP_ID                 = 2815 ,
            PROPERTY_LOADER_PLUGIN_DATABASE_IMPORT_HELP_ID          = 2816 ,
            PROPERTY_LOADER_PLUGIN_DATABASE_EXPORT_HELP_ID          = 2817 ,
            PROPERTY_LOADER_PLUGIN_CSV_IMPORT_HELP_ID               = 2818 ,
            PROPERTY_LOADER_PLUGIN_CSV_EXPORT_HELP_ID               = 2819 ,
            PROPERTY_LOADER_PLUGIN_TXT_IMPORT_HELP_ID               = 2820 ,
            PROPERTY_LOADER_PLUGIN_TXT_EXPORT_HELP_ID               = 2821 ,
            PROPERTY_LOADER_PLUGIN_EXCEL_IMPORT_HELP_ID             = 2822 ,
            PROPERTY_LOADER_PLUGIN_EXCEL_EXPORT_HELP_ID             = 2823 ,
            PROPERTY_LOADER_PLUGIN_LEGACY_DATABASE_HELP_ID          = 2824 ,
            PROPERTY_LOADER_PLUGIN_LEGACY_TXT_HELP_ID               = 2825 ,
            PROPERTY_LOADER_PLUGIN_LEGACY_CSV_HELP_ID               = 2826 ,
            PROPERTY_LOADER_PLUGIN_LEGACY_EXCEL_HELP_ID             = 2827 ,
            //General
            IMPORT_AUTOPROPS_DLG_HELP_ID = 2900,
            //Adapter modules
            //ActiveX
            AUTOMATION_SPECIFY_MODULE_DLG_HELP_ID = 3010,
            ActiveX_Adapter_CFG_Help_ID = 3020,
            //C/C++ DLL
            PARM_TYPE_DLG_HELP_ID = 3110,
            WRONG_NUMBER_ARGS_DLG_HELP_ID = 3140,
            //FlexC
            FLEXC_EDIT_CODE_PAGE_HELP_ID = 3200,
            FLEXC_MODULE_PAGE_HELP_ID = 3210,
            FlexC_Adapter_CFG_Help_ID = 3230,
            DLL_Adapter_Data_Type_Struct_Options_Page_Help_ID = 3240,
            //FlexCVI
            FLEXCVI_EDIT_CODE_PAGE_HELP_ID = 3300,
            FLEXCVI_MODULE_PAGE_HELP_ID = 3310,
            FLEXCVI_CREATE_C_DATA_TYPE_HELP_ID = 3315,
            FlexCVI_Adapter_CFG_Help_ID = 3330,
            //FlexG
            ADVANCED_SETTINGS_DLG_HELP_ID = 3500,
            CREATE_C_DATA_TYPE_HELP_ID = 3510,
            OPTIONAL_PARAMETERS_DLG_HELP_ID = 3520,
            FLEXG_SPECIFY_MODULE_DLG_HELP_ID = 3530,
            //LabVIEW
            LV_Adapter_CFG_Help_ID = 3550,
            LV_Adapter_Default_Param_Mapping_Help_ID = 3551,
            FlexG_UUT_Info_Dlg_Help_ID = 3560,
            FlexG_Data_Type_Struct_Options_Page_Help_ID = 3580,
            BLV_Data_Type_Struct_Options_Page_Help_ID = 3581,
            //HTBasic
            HTBASIC_SPEC_MODULE_HELP_ID = 3600,
            HTBasic_Adapter_CFG_Help_ID = 3610,
            //SequenceAdapter
            SEQUENCE_CALL_LOCAL_EXECUTION_SETTINGS_DLG_HELP_ID = 3700,
            SEQUENCE_SPECIFY_MODULE_DIALOG_HELP_ID = 3710,
            Seq_Adapter_CFG_Help_ID = 3720,
            SEQ_BROWSER_HELP_ID = 3730,
            SEQUENCE_CALL_NEW_THREAD_SETTINGS_DLG_HELP_ID = 3740,
            SEQUENCE_CALL_REMOTE_EXECUTION_SETTINGS_DLG = 3750,
            //DotNet
            NET_Adapter_CFG_Help_ID = 3800,
            NET_Adapter_Specfy_Module_Help_ID = 3810,
            NET_Adapter_Create_C_Data_Type_Help_ID = 3820,
            NET_Adapter_Data_Type_Struct_Options_Page_Help_ID = 3830,
            NET_Adapter_Edit_Code_Page_Help_ID = 3840,
            //Python
            Python_Adapter_Configuration_Help_ID = 3845,
            Python_Adapter_Module_Settings_Help_ID = 3846,
            Python_Adapter_Module_Advanced_Settings_Help_ID = 3847,
            Python_Adapter_Data_Type_Parameter_Page_Help_ID = 3848,
            Python_Adapter_Create_Update_Enum_Help_ID = 3849,

            /// <summary>
            /// Declared after the Python block, but its value falls between
            /// CREATE_C_DATA_TYPE_HELP_ID (3510) and OPTIONAL_PARAMETERS_DLG_HELP_ID (3520). Where
            /// a member is declared changes neither its value nor the point at which VerifyHelpIDs
            /// checks it.
            /// </summary>
            CREATE_ENUM_DATA_TYPE_HELP_ID = 3511,

            //Edit help ids.
            EditDialogTabHelpID = 4000,
            MiscOptionsTabHelpID = 4010,

            //Call EXE Step
            CallExecDialogHelpID = 4100,
            CallExecDialog_Rem_Sett_HelpID = 4110,
            Remote_EXE_Server_Dialog_HelpID = 4200,

            //Tools Menu
            TOOLS_MENU_SEQDOC = 4300,
            TOOLS_MENU_WORKSPACE_DOC = 4310,
            //Tools.OCV
            HID_BATCH_OCV_CREATE = 5010,
            HID_BATCH_OCV_ADD_THREAD = 5020,
            HID_BATCH_OCV_REMOVE_THREAD = 5030,
            HID_BATCH_OCV_GET_STATUS = 5040,

            HID_BATCH_SYNC_SECT_OCV_ENTER = 5050,
            HID_BATCH_SYNC_SECT_OCV_EXIT = 5060,

            HID_MUTEX_OCV_CREATE = 5110,
            HID_MUTEX_OCV_LOCK = 5120,
            HID_MUTEX_OCV_UNLOCK = 5130,
            HID_MUTEX_OCV_GET_STATUS = 5140,

            HID_NOTIFICATION_OCV_CREATE = 5210,
            HID_NOTIFICATION_OCV_SET = 5220,
            HID_NOTIFICATION_OCV_CLEAR = 5230,
            HID_NOTIFICATION_OCV_PULSE = 5240,
            HID_NOTIFICATION_OCV_WAIT = 5250,
            HID_NOTIFICATION_OCV_GET_STATUS = 5260,

            HID_QUEUE_OCV_CREATE = 5310,
            HID_QUEUE_OCV_ENQUEUE = 5320,
            HID_QUEUE_OCV_DEQUEUE = 5330,
            HID_QUEUE_OCV_FLUSH = 5340,
            HID_QUEUE_OCV_GET_STATUS = 5350,

            HID_RENDEZVOUS_OCV_CREATE = 5410,
            HID_RENDEZVOUS_OCV_RENDEZVOUS = 5420,
            HID_RENDEZVOUS_OCV_GET_STATUS = 5430,

            HID_SEMAPHORE_ACV_CREATE = 5510,
            HID_SEMAPHORE_ACV_ACQUIRE = 5520,
            HID_SEMAPHORE_ACV_RELEASE = 5530,
            HID_SEMAPHORE_ACV_GET_STATUS = 5540,

            HID_OCV_SET_THREAD_PRIORITY = 5610,
            HID_OCV_GET_THREAD_PRIORITY = 5620,

            HID_WAIT_TCV_TIME_INTERVAL = 5710,
            HID_WAIT_TCV_TIME_MULTIPLE = 5720,
            HID_WAIT_TCV_THREAD = 5730,
            HID_WAIT_TCV_EXECUTION = 5740,

            HID_OCV_GET_SYSTEM_AFFINITY = 5810,
            HID_OCV_GET_PROCESS_AFFINITY = 5820,
            HID_OCV_SET_PROCESS_AFFINITY = 5830,
            HID_OCV_GET_THREAD_AFFINITY = 5840,
            HID_OCV_SET_THREAD_AFFINITY = 5850,

            //Tools.NumericLimitsStep
            HID_EXPRESSION = 6010,
            HID_MULTI_NUM_MEAS_DATASOURCE = 6020,
            HID_MULTI_NUM_MEAS_LIMIT = 6030,
            HID_NUM_MEAS_DATASOURCE = 6040,
            HID_NUM_MEAS_LIMIT = 6050,
            HID_STR_MEAS_DATASOURCE = 6060,
            HID_STR_MEAS_LIMIT = 6070,
            HID_PASS_FAIL = 6080,

            //Tools.FlowControlStep
            HID_GOTO = 6090,
            HID_LABEL = 6100,

            //Tools.SqlStep
            HID_OPEN_DATABASE = 6500,
            HID_OPEN_SQL_STATEMENT = 6510,
            HID_OPEN_SQL_ADVANCED = 6520,
            HID_DATA_OPERATION = 6530,
            HID_DATA_OPERATION_COLUMN = 6540,
            HID_CLOSE_SQL_STATEMENT = 6550,
            HID_CLOSE_DATABASE = 6560,
			HID_SELECT_DATABASE_CONNECTION = 6570,
			HID_EDIT_DATABASE_CONNECTION = 6580,
            HID_BUILD_SQL_STATEMENT = 6590,

            //Tools.DmmInstrumentStep
            DmmConfigureOperation_BasicTabHelpID = 7011,
            DmmConfigureOperation_AdvancedTabHelpID = 7012,
            DmmConfigureOperation_TemperatureTabHelpID = 7013,
            DmmConfigureOperation_ExtensionsTabHelpID = 7014,
            DmmConfigureOperation_OperationSettingsTabHelpID = 7015,
            DmmShowSFPOperation_SFPOptionsTabHelpID = 7021,
            DmmShowSFPOperation_WindowOptionsTabHelpID = 7022,
            DmmShowSFPOperation_OperationSettingsTabHelpID = 7023,
            DmmHideSFPOperationHelpID = 7030,
            DmmReadOperationHelpID = 7040,
            DmmInitiateOperationHelpID = 7050,
            DmmFetchOperationHelpID = 7060,
            DmmAbortOperationHelpID = 7070,
            DmmSendSWTriggerOperationHelpID = 7080,
            DmmGetInfoOperationHelpID = 7090,

            //Tools.FgenInstrumentStep
            FgenConfigureOperation_BasicTabHelpID = 7111,
            FgenConfigureOperation_ChannelsTabHelpID = 7112,
            FgenConfigureOperation_WaveformsTabHelpID = 7113,
            FgenConfigureOperation_SequencesTabHelpID = 7114,
            FgenConfigureOperation_ExtensionsTabHelpID = 7115,
            FgenConfigureOperation_OperationSettingsTabHelpID = 7116,
            FgenShowSFPOperation_SFPOptionsTabHelpID = 7121,
            FgenShowSFPOperation_WindowOptionsTabHelpID = 7122,
            FgenShowSFPOperation_OperationSettingsHelpID = 7123,
            FgenHideSFPOperationHelpID = 7130,
            FgenInitiateOperationHelpID = 7140,
            FgenAbortOperationHelpID = 7150,
            FgenSendSWTriggerOperationHelpID = 7160,
            FgenGetInfoOperationHelpID = 7170,

            //Tools.DCPowerInstrumentStep
            DCPowerConfigureOperation_ChannelsTabHelpID = 7211,
            DCPowerConfigureOperation_ExtensionsTabHelpID = 7212,
            DCPowerConfigureOperation_OperationSettingsTabHelpID = 7213,
            DCPowerShowSFPOperation_SFPOptionsTabHelpID = 7221,
            DCPowerShowSFPOperation_WindowOptionsTabHelpID = 7222,
            DCPowerShowSFPOperation_OperationSettingsTabHelpID = 7223,
            DCPowerHideSFPOperationHelpID = 7230,
            DCPowerMeasureOperation_ChannelsTabHelpID = 7241,
            DCPowerMeasureOperation_OperationSettingsTabHelpID = 7242,
            DCPowerInitiateOperationHelpID = 7250,
            DCPowerAbortOperationHelpID = 7260,
            DCPowerSendSWTriggerOperationHelpID = 7270,
            DCPowerResetOutputProtectionOperationHelpID = 7280,
            DCPowerGetInfoOperationHelpID = 7290,

            //Tools.ScopeInstrumentStep
            ScopeConfigureOperation_BasicTabHelpID = 7311,
            ScopeConfigureOperation_AdvancedTabHelpID = 7312,
            ScopeConfigureOperation_ChannelsTabHelpID = 7313,
            ScopeConfigureOperation_TriggerTabHelpID = 7314,
            ScopeConfigureOperation_ExtensionsTabHelpID = 7315,
            ScopeConfigureOperation_OperationSettingsTabHelpID = 7316,
            ScopeShowSFPOperation_SFPOptionsTabHelpID = 7321,
            ScopeShowSFPOperation_WindowOptionsTabHelpID = 7322,
            ScopeShowSFPOperation_OperationSettingsTabHelpID = 7323,
            ScopeHideSFPOperationHelpID = 7330,
            ScopeReadOperation_ChannelsTabHelpID = 7341,
            ScopeReadOperation_OperationSettingsTabHelpID = 7342,
            ScopeInitiateOperationHelpID = 7350,
            ScopeFetchOperation_ChannelsTabHelpID = 7361,
            ScopeFetchOperation_OperationSettingsTabHelpID = 7362,
            ScopeAbortOperationHelpID = 7370,
            ScopeAutoSetupOperationHelpID = 7380,
            ScopeGetInfoOperationHelpID = 7390,

            //Tools.ToolsInstrumentStep
            ToolsGetSessionInfoOperationHelpID = 7400,
            ToolsShowSFPOperation_SFPOptionsTabHelpID = 7411,
            ToolsShowSFPOperation_WindowOptionsTabHelpID = 7412,
            ToolsShowSFPOperation_OperationSettingsTabHelpID = 7413,
            ToolsHideSFPOperationHelpID = 7420,
            ToolsInitOperationHelpID = 7430,
            ToolsCloseOperationHelpID = 7440,
            ToolsResetOperationHelpID = 7450,
            ToolsSelfTestOperationHelpID = 7460,
            ToolsRevisionQueryOperationHelpID = 7470,
            ToolsErrorQueryOperationHelpID = 7480,
            ToolsAttributesOperationHelpID = 7490,

            //Tools.IviSwitchInstrumentStep
            IviSwitchConfigureOperation_ScanListTabHelpID = 7501,
            IviSwitchConfigureOperation_ScanDetailsTabHelpID = 7502,
            IviSwitchConfigureOperation_OperationSettingsTabHelpID = 7503,
            IviSwitchConnectDisconnectOperationHelpID = 7510,
            IviSwitchWaitOperationHelpID = 7520,
            IviSwitchSetPropOperation_ChannelsTabHelpID = 7531,
            IviSwitchSetPropOperation_PathTabHelpID = 7532,
            IviSwitchSendSWTriggerOperationHelpID = 7540,
            IviSwitchAbortScanOperationHelpID = 7550,
            IviSwitchGetInfoOperation_SwitchInfoTabHelpID = 7561,
            IviSwitchGetInfoOperation_ChannelInfoTabHelpID = 7562,
            IviSwitchStartScanOperationHelpID = 7570,

            //Tools.SwitchExec
            SwitchExecutiveConnectDisconnectOperationHelpID = 7600,
            SwitchExecutiveWaitOperationHelpID = 7610,
            SwitchExecutiveGetInfoOperationHelpID = 7620,

            //Tools.Validate
            ValidateHelpID = 7700,

            //Tools.DeploymentUtility
            DeploymentUtilitySystemSourceHelpID = 7800,
            DeploymentUtilityDeployedFilesHelpID = 7801,
            DeploymentUtilityInstallerOptionsHelpID = 7802,
            DeploymentUtilityBuildStatusHelpID = 7803,
            DeploymentUtilityLabVIEWOptionsHelpID = 7804,
            DeploymentUtilityAdvancedOptionsHelpID = 7806,
            DeploymentUtilityCustomCommandsHelpID = 7807,
            DeploymentUtilityAdditionalComponentsHelpID = 7808,
            DeploymentUtilityUnsupportedEngineOptionsHelpID = 7809,
            DeploymentUtilityShortcutDialogHelpID = 7810,
            DeploymentUtilityInstallerCacheHelpID = 7811,
            DeploymentUtilityPackedProjectLibraryOptionsHelpID = 7813,
            DeploymentUtilityModeTabHelpID = 7815,
            //Flow Control Steps Dialogs
            FlowControlCaseDlgHelpId = 8000,
            FlowControlDoWhileDlgHelpId = 8001,
            FlowControlWhileDlgHelpId = 8002,
            FlowControlForDlgHelpId = 8003,
            FlowControlIfDlgHelpId = 8004,
            FlowControlElseIfDlgHelpId = 8005,
            FlowControlSelectDlgHelpId = 8006,
            FlowControlForEachDlgHelpId = 8007,

            //Auto Schduler SEF and UI Control
            AutoSchedulerAutoScheduleDlgHelpId = 8008,
            AutoSchedulerUseResourceDlgHelpId = 8009,
            GettingStartedHelpId = 8010,

            //Tools.LVRunTimeEngine
            LV_RT_SYSTEM_STATUS_DLG_HELP_ID = 9000,
            LV_RT_FTP_FILES_DLG_HELP_ID = 9001,
            LV_RT_RUN_VI_ASYNC_DLG_HELP_ID = 9003,
            LV_RT_DEPLOY_LIBRARY_DLG_HELP_ID = 9004,

            EVAL_LICENSE_LIMITATIONS_HELP_ID = 9050,

            STEP_LIST_CONFIGURATIONS_HELP_ID = 9100,
            //New Workspace Panel Step Properties Dialog
            STEP_PROPERTIES_GENERAL_PANEL_HELP_ID = 9170,
            STEP_PROPERTIES_RUN_PANEL_HELP_ID = 9171,
            STEP_PROPERTIES_LOOPING_PANEL_HELP_ID = 9172,
            STEP_PROPERTIES_POST_PANEL_HELP_ID = 9173,
            STEP_PROPERTIES_SWITCHING_PANEL_HELP_ID = 9174,
            STEP_PROPERTIES_SYNC_PANEL_HELP_ID = 9175,
            STEP_PROPERTIES_EXPRESSION_PANEL_HELP_ID = 9176,
            STEP_PROPERTIES_PRECONDITIONS_PANEL_HELP_ID = 9177,
            STEP_PROPERTIES_REQUIREMENTS_PANEL_HELP_ID = 9178,
            STEP_PROPERTIES_PROP_BROWSER_PANEL_HELP_ID = 9179,
            STEP_PROPERTIES_ADDITIONAL_RESULTS_PANEL_HELP_ID=9180,
            //New Edit Step Type Dialog
            PASS_FAIL_STEP_TYPE_PANEL_HELP_ID = 9190,
            CALL_EXE_STEP_TYPE_PANEL_HELP_ID = 9191,
            CALL_EXE_STEP_TYPE_REMOTE_PANEL_HELP_ID = 9192,
            GOTO_STEP_TYPE_PANEL_HELP_ID = 9193,
            LABEL_STEP_TYPE_PANEL_HELP_ID = 9194,
            MESSAGE_POPUP_STEP_TYPE_PANEL_HELP_ID = 9195,
            MESSAGE_POPUP_STEP_TYPE_LAYOUT_PANEL_HELP_ID = 9196,
            MESSAGE_POPUP_STEP_TYPE_OPTIONS_PANEL_HELP_ID = 9197, 
            FLOW_CASE_STEP_TYPE_PANEL_HELP_ID = 9198,
            FLOW_FOR_STEP_TYPE_PANEL_HELP_ID = 9199,
            FLOW_FOR_EACH_STEP_TYPE_PANEL_HELP_ID = 9200,
            FLOW_IF_STEP_TYPE_PANEL_HELP_ID = 9201,
            FLOW_SELECT_STEP_TYPE_PANEL_HELP_ID = 9202,
            FLOW_WHILE_STEP_TYPE_PANEL_HELP_ID = 9203,
            FTP_FILES_STEP_TYPE_PANEL_HELP_ID = 9204,
            LV_CHECK_SYS_STATUS_STEP_TYPE_PANEL_HELP_ID = 9205,
            LV_RUN_ASYNC_STEP_TYPE_PANEL_HELP_ID = 9206,
            MULTI_NUM_STEP_TYPE_DATA_SRC_PANEL_HELP_ID = 9207,
            MULTI_NUM_STEP_TYPE_LIMITS_PANEL_HELP_ID = 9208,
            NUM_LIMITS_STEP_TYPE_LIMITS_PANEL_HELP_ID = 9209,
            NUM_LIMITS_STEP_TYPE_DATA_SRC_PANEL_HELP_ID = 9210,
            STATEMENT_STEP_TYPE_PANEL_HELP_ID = 9211,
            STRING_VAL_TEST_STEP_TYPE_PANEL_HELP_ID = 9212,
            STRING_VAL_TEST_STEP_TYPE_DATA_SRC_PANEL_HELP_ID = 9213,
            DEFAULT_STEP_TYPE_PANEL_HELP_ID = 9214,
            FLOW_DO_WHILE_STEP_TYPE_PANEL_HELP_ID = 9215,
            ADDITIONAL_RESULTS_STEP_TYPE_PANEL_HELP_ID = 9216,
			LV_DEPLOY_LIBRARY_STEP_TYPE_PANEL_HELP_ID = 9217,
            LVNXG_RUN_ASYNC_STEP_TYPE_PANEL_HELP_ID = 9218,
            //New Edit Step Module Dialog
            ACTIVEX_MODULE_PANEL_HELP_ID = 9300,
            CVI_MODULE_PANEL_HELP_ID = 9301,
            DLL_MODULE_PANEL_HELP_ID = 9302,
            DOT_NET_MODULE_PANEL_HELP_ID = 9303,
            HTBASIC_MODULE_PANEL_HELP_ID = 9304,
            LV_MODULE_PANEL_HELP_ID = 9305,
            SEQUENCE_CALL_MODULE_PANEL_HELP_ID = 9306,
            SEQUENCE_CALL_ADVANCED_SETTINGS_PANEL_HELP_ID = 9307,
            ACTIVEX_CREATE_OPTIONS_PANEL_HELP_ID = 9308,
            CVI_SOURCE_CODE_PANEL_HELP_ID = 9309,
            DLL_SOURCE_CODE_PANEL_HELP_ID = 9310,
            DOT_NET_CONSTRUCTOR_PANEL_HELP_ID = 9311,
            DOT_NET_EDIT_CODE_PANEL_HELP_ID = 9312,
            LV_ADVANCED_SETTINGS_PANEL_HELP_ID = 9313,
            LV_HELP_PANEL_HELP_ID = 9314,
            //E3074
            COMMONC_FIXUP_DIALOG_HELP_ID = 9315,
            //E2008
            SEQ_CALL_ADVANCED_SETTINGS_THREAD_HELP_ID = 9316,
            SEQ_CALL_ADVANCED_SETTINGS_EXECUTION_HELP_ID = 9317,
            SEQ_CALL_ADVANCED_SETTINGS_REMOTE_HELP_ID = 9318,

            // SimpleExec Audit- CallExe
            CALL_EXE_STEP_TYPE_CALLSETTINGS_PANEL_HELP_ID = 9330,
            CALL_EXE_STEP_TYPE_WAITOPTIONS_PANEL_HELP_ID = 9331,
            CALL_EXE_STEP_TYPE_STDIN_PANEL_HELP_ID = 9332,
            CALL_EXE_STEP_TYPE_STDOUTERR_PANEL_HELP_ID = 9333,

            //Property Node Call Settings Dialog
            PROPERTY_NODE_CALL_SETTINGS_DIALOG_HELP_ID = 9340,

            //Sequence Editor Views
            STEP_SETTINGS_PANE_HELP_ID = 9400,
            OUTPUT_WINDOW_PANE_HELP_ID = 9401,
            CALL_STACK_PANE_HELP_ID = 9402,
            THREADS_PANE_HELP_ID = 9403,
            WATCH_VIEW_PANE_HELP_ID = 9404,
            INSERTION_PALETTE_PANE_HELP_ID = 9405,
            WORKSPACE_PANE_HELP_ID = 9406,
            WINDOWS_PANE_HELP_ID = 9407,
            FIND_RESULTS_PANE_HELP_ID = 9408,
			SEQUENCE_VIEW_HELP_ID = 9409,
			SEQUENCE_LIST_HELP_ID = 9410,
			SWEEP_LOOP_TEST_VECTORS_PANE_HELP_ID = 9411,
            SEQ_FILE_VARIABLES_VIEW_HELP_ID=9413,
            EXECUTION_VARIABLES_VIEW_HELP_ID = 9414,
            STATION_GLOBALS_VIEW_HELP_ID = 9415,
            TYPE_PALETTES_VIEW_HELP_ID = 9416,
            USERS_MANAGER_VIEW_HELP_ID = 9417,
            SEQUENCE_VIEW_EXEC_HELP_ID = 9418,
            REPORT_VIEW_HELP_ID = 9419,
            GUIDE_TO_DOCUMENTATION_HELP_ID = 9420,

            //SequenceAnalyzer
            AnalyzerAppHelpId = 9501,
            AnalyzerFilesTabHelpId = 9502,
            AnalyzerRulesTabHelpId = 9503,
            AnalyzerSummaryTabHelpId = 9505,
            AnalyzerRuleSettingsDialogHelpId = 9506,
            AnalyzerAppOptionsDialogHelpId = 9507,
            AnalyzerExportItemsDialogHelpId = 9508,
            AnalyzerImportItemsDialogHelpId = 9509,
            AnalyzerSystemRulesDialogHelpId = 9510,
            AnalyzerEditRuleModuleDialogHelpId = 9511,
            AnalyzerEditEnumerationsDialogHelpId = 9512,
            AnalyzerEditEnumerationItemsDialogHelpId = 9513,
            AnalyzerAnalysisResultsPaneHelpId = 9514,
            AnalyzerSeqEditOptionsDialogHelpId = 9515,
            AnalyzerEditRuleGeneralTabHelpId = 9516,
            AnalyzerEditRuleAdvancedTabHelpId = 9517,
            AnalyzerOptionsTabHelpId = 9519,
            AnalyzerAppFilesTabHelpID = 9520,
            AnalyzerAppOptTabHelpID = 9521,
            AnalyzerAppRulesTabHelpID = 9522,
            AnalyzerAppMessagesTabHelpID = 9523,

            //Sequence Editor View Control
            UI_LIST_BAR_HELP_ID = 9550,
            UI_SEQ_FILE_TAB_STEPS_HELP_ID =9551,
            UI_SEQ_FILE_TAB_SEQUENCES_HELP_ID = 9552,
            UI_SEQ_FILE_TAB_VARIABLES_HELP_ID = 9553,
            UI_SEQ_FILE_TAB_INSERTION_HELP_ID = 9554,
            UI_EXEC_TAB_STEPS_HELP_ID = 9555,
            UI_EXEC_TAB_CALL_STACK_HELP_ID=9556,
            UI_EXEC_TAB_THREADS_HELP_ID = 9557,
            UI_EXEC_TAB_VARIABLES_HELP_ID = 9558,
            UI_REPORT_TAB_HELP_ID = 9559,
            //SeqEditViewControl Options dialog
            SeqViewFontsColorsPageStepLisCfg_HELP_ID = 9600,
            SeqViewColumnsPageStepListCfg_HELP_ID = 9601,
            SeqViewAppearancePageStepListCfg_HELP_ID = 9602,
            //Database Viewer
            DATABASE_VIEW_APP_HELP_ID = 9650,
            DATABASE_VIEW_BINARY_DATA_VIEWER_HELP_ID = 9651,
            DATABASE_VIEW_ADD_COLUMN_HELP_ID = 9652,
            DATABASE_VIEW_ADD_TABLE_HELP_ID = 9653,
            DATABASE_VIEW_AUTO_REFRESH_HELP_ID = 9654,
            DATABASE_VIEW_DESCRIBE_TABLE_HELP_ID = 9655,
            DATABASE_VIEW_EXPORT_DOCUMENT_HELP_ID = 9656,
            DATABASE_VIEW_NEW_DATA_LINK_HELP_ID = 9657,
            DATABASE_VIEW_OPEN_TS_SQL_FILES_HELP_ID = 9658,
            DATABASE_VIEW_PRINT_DLG_HELP_ID = 9659,
            DATABASE_VIEW_VIEW_CONN_INFO_HELP_ID = 9660,
            DATABASE_VIEW_VIEWER_OPTIONS_HELP_ID = 9661,
            DATABASE_VIEW_EXPLORER_PANE_HELP_ID = 9662,
            DATABASE_VIEW_EXECUTE_SQL_TAB_HELP_ID = 9663,
            DATABASE_VIEW_EDIT_DATA_TAB_HELP_ID = 9664,

            //Sequence File Converter
            SEQUENCE_FILE_CONVERTER_HELP_ID = 9700,

            // File Differences Report
            FileDifferAppHelpId = 9701,
            FileDifferSelectFilesDialogHelpId = 9702,
            FileDifferOptionsDialogHelpId = 9703,
            FileDifferCustomValueDialogHelpId = 9704,
            FileDifferReportOptionsDialogHelpId = 9705,
            FileDifferOptionsGeneralDialogHelpId = 9706,
            FileDifferOptionsExternalToolDialogHelpId = 9707,

            // IO Session Steps
            CREATE_SESSION_AND_APPLY_CONFIG_PANEL_HELP_ID = 9720,
            CLOSE_SESSION_PANEL_HELP_ID = 9721,
            APPLY_CONFIG_PANEL_HELP_ID = 9722,
            IO_CONFIG_INFO_DLG_HELP_ID = 9723,
            IO_SESSION_INFO_DLG_HELP_ID = 9724,
            IO_CONFIG_SETTINGS_DLG_HELP_ID = 9725,

            //File Format Options Dialog
            FILE_FORMAT_OPTIONS_DIALOG_HELP_ID = 9800,
            AUTO_SCHEDULE_STEP_TYPE_PANEL_HELP_ID = 9801,
            AUTO_SCHEDULE_RESOURCE_STEP_TYPE_PANEL_HELP_ID = 9802,
            WAIT_STEP_TYPE_PANEL_HELP_ID = 9803,
            LOCK_STEP_TYPE_PANEL_HELP_ID = 9804,
            BATCH_STEP_TYPE_PANEL_HELP_ID = 9805,
            BATCH_SYNC_STEP_TYPE_PANEL_HELP_ID = 9806,
            NOTIFICATION_STEP_TYPE_PANEL_HELP_ID = 9807,
            QUEUE_STEP_TYPE_PANEL_HELP_ID = 9808,
            RENDEZVOUS_STEP_TYPE_PANEL_HELP_ID = 9809,
            SEMAPHORE_STEP_TYPE_PANEL_HELP_ID = 9810,
            THREAD_PRIORITY_STEP_TYPE_PANEL_HELP_ID = 9811,
            PROCESSOR_AFFINITY_STEP_TYPE_PANEL_HELP_ID = 9812,

            //Swept Sync Loop Support
            WRITE_RECORD_STEP_TYPE_PANEL_HELP_ID = 9813,
            NEW_CSV_RECORD_INPUT_STREAM_STEP_TYPE_PANEL_HELP_ID = 9814,
            NEW_CSV_RECORD_OUTPUT_STREAM_STEP_TYPE_PANEL_HELP_ID = 9815,
            STREAM_LOOP_STEP_TYPE_PANEL_HELP_ID = 9816,
            SWEEP_LOOP_STEP_TYPE_PANELS_HELP_ID = 9817,
            SWEEP_LOOP_STEP_TYPE_PARAMETERS_PANEL_HELP_ID = 9818,
            SWEEP_LOOP_STEP_TYPE_INPUT_PANEL_HELP_ID = 9819,
            SWEEP_LOOP_STEP_TYPE_OUTPUT_PANEL_HELP_ID = 9820,
            IMPORT_RECORD_PROTOTYPE_DIALOG_HELP_ID = 9821,
            SWEEP_LOOP_TEST_VECTORS_EXPORT_TO_CSV_DIALOG_HELP_ID = 9822,
            SWEEP_LOOP_STEP_TYPE_LOOP_OPTIONS_HELP_ID = 9823,
            SWEEP_LOOP_ADD_PARAMETERS_FROM_CSV_FILE_DIALOG_HELP_ID = 9824,
            //Update VI calls tool
            UPDATE_VI_CALLS_TOOL_DIALOG_HELP_ID = 9900,
            CONFIG_VI_PASSWORDS_DIALOG_HELP_ID = 9901,
            //Sequence Call Dependency Analyzer
            SEQUENCE_CALL_HIERARCHY_VIEW_HELP_ID = 9910,
            SEQUENCE_CALL_GRAPH_VIEW_HELP_ID = 9911,
            SPECIFY_SEQ_CALL_EXPRESSIONS_DLG_HELP_ID = 9912,

            //Analyze Resource Usage
            RES_USG_PROF_OVERVIEW = 9920,
            RES_USG_PROF_RES_USAGE_PER_THREAD_GRAPH = 9921,
            RES_USG_PROF_THREAD_USAGE_PER_RES_GRAPH = 9922,
            RES_USG_PROF_SUMMARY_TABLE = 9923,
            RES_USG_PROF_RESOURCES_TABLE = 9924,
            RES_USG_PROF_EXECUTIONS_TABLE = 9925,
            RES_USG_PROF_THREADS_TABLE = 9926,
            RES_USG_PROF_OPERATIONS_TABLE = 9927,
            RES_USG_PROF_EVENTS_TABLE = 9928,
            //FlexGGeneric
            FLEXG_SELECT_VI_FROM_PROJECT_DLG_HELP_ID            = 9930,
            FLEXG_ADD_REMOVE_ITEMS_FROM_PROJECT_DLG_HELP_ID     = 9931,
            SELECT_CLASS_FROM_LV_PROJ_DLG_HELP_ID               = 9932,
            SELECT_CLASS_AND_MEMBER_FROM_LV_PROJ_DLG_HELP_ID    = 9933,
            SELECT_MEMBER_FROM_CLASS_DLG_HELP_ID                = 9934,
            BROWSE_VI_IN_LVLIBP_DLG_HELP_ID                     = 9940,
            BROWSE_CLASS_IN_LVLIBP_DLG_HELP_ID                  = 9941,

            //File Conversion utility
            CONVERSION_UTILITY_HELP_ID                          = 9944,
            CONVERSION_UTILITY_FILE_PANE_HELP_ID                = 9945,
            CONVERSION_UTILITY_PREVIEW_PANE_HELP_ID             = 9946,
            CONVERSION_UTILITY_LOG_PANE_HELP_ID                 = 9947,
            CONVERSION_UTILITY_OPTIONS_DIALOG_HELP_ID           = 9948,
            CONVERSION_UTILITY_MISSING_PKGS_DIALOG_HELP_ID      = 9949,

            OFFLINE_RESULTS_PROCESSING_UTILITY_HELP_ID          = 9950,
            OFFLINE_RESULTS_PROCESSING_UTILITY_SETTINGS_DLG_HELP_ID = 9951,
            OFFLINE_RESULTS_GENERATOR_CONFIGURATION_DLG_HELP_ID = 9952,
            RESULT_PROCESSING_DLG_HELP_ID =9953,
            MODEL_PLUGIN_MANAGE_CONFIGURATIONS_DLG_HELP_ID      = 9954,
            MODEL_PLUGIN_ADVANCED_SETTINGS_DLG_HELP_ID          = 9955,
            LEGACY_MODEL_SWITCHER_HELP_ID                       = 9956,

            //Migration Utility
            MIGRATION_UTILITY_DLG_HELP_ID                       = 9960,

            //Update LabVIEW Data Type Palettes Dialog
            LV_DLG_MODULE_TAB_HELP_ID                           = 9970,

            //Deployment XML Pack utility
            XML_PACK_HELP_ID = 9980,

            UPDATE_LAA_FLAG_HELP_ID = 9985,

            //BlockDiagramAdapter
            BLV_MODULE_PANEL_HELP_ID                       = 9986,
            BLV_HELP_PANEL_HELP_ID                         = 9987,
            BLV_DLG_MODULE_HELP_ID                         = 9988,	
            BLV_ADVANCED_SETTINGS_PANEL_HELP_ID            = 9989,
            BLV_ADAPTER_CFG_HELP_ID                        = 9990,
            BLV_DLG_MODULE_TAB_HELP_ID                     = 9991,
            BLV_ADVANCED_SETTINGS_DLG_HELP_ID              = 9992,
            /// <summary>
            /// Topic.SelectModuleDialog is defined from this member, so changing this value also
            /// changes the topic that constant opens.
            /// </summary>
            BLV_DLG_MODULE_GLL_HELP_ID                     = 9993,
            BLV_GLL_SOURCE_CODE_PANEL_HELP_ID              = 9994,
            BLV_DLG_MODULE_CREATE_HELP_ID                  = 9995,
            LabVIEW_NXG_PROPERTY_NODE_SETTINGS_HELP_ID      = 9996,
            BLV_DLG_EARLY_ACCESS_HELP_ID                    = 9997,
            IO_DLG_SELECT_CLOSE_SESSION_HELP_ID             = 9998,
                        
            //LabVIEW Data Type Override Settings dialog
            LV_DLG_OVERRIDE_SETTINGS_TAB_HELP_ID                = 9999,
            /// <summary>
            /// C# has no octal literals, so the leading zeros make no difference and this is
            /// decimal 10000. It sits between 9999 above and 10001 below, and it is the only value
            /// here written this way.
            /// </summary>
            LV_DLG_OVERRIDE_SETTINGS_HELP_ID = 00010000,

            //Sweep Dialog
            SWEEP_DLG_SELECT_VARIABLE_HELP_ID                   = 10001,
        }

        /// <summary>
        /// IDs for all TestStand UI help topics.
        /// </summary>
        public enum UIHelpIDs
        {
            // Report Viewer UI Help ids.
            HELPID_RptViewPropFontColor = 100,
            /// <summary>
            /// UI topics are verified against TSUIRef.chm and then TSSuppRef.chm, never against
            /// TSHelp.chm. Numbers here overlap those in HelpIDs; for example, 100 is both
            /// HELPID_RptViewPropFontColor and ADAPTER_CFG_HELP_ID. That causes no conflict,
            /// because each enum is checked against its own reference file, but a number identifies
            /// a topic only together with the file it is opened in.
            /// </summary>
            HELPID_RptViewPropGeneral = 101,
            HELPID_RptViewPropBorders = 102,

            // List Bar Configuration UI Help ids.
            HELPID_ListBarAppearancePage = 301,
            HELPID_ListBarPagesPage = 303,
            /// <summary>
            /// Declared after 303 but verified before it, because verification follows numeric
            /// order: 301, 302, 303, then 304.
            /// </summary>
            HELPID_ListBarPropFontColor = 302,	// Reserved
            HELPID_ListBarPropBorders = 304,

            // Sequence Editor View UI Help ids
            HELPID_SeqViewFontsColorsPage = 400,
            HELPID_SeqViewColumnsPage = 401,
            HELPID_SeqViewAppearancePage = 402,
            HELPID_SeqViewBordersPage = 403,

            // Status Pane UI Help ids.
            HELPID_StatusBarPanesPage = 200,
            HELPID_StatusBarGeneralPage = 201,

            // Expression Edit UI Help ids.
            HELPID_ExprEditAdvancedPage = 500,
            HELPID_ExprEditGeneralPage = 501,
            HELPID_ExprEditErrorCheckingPage = 502,
            HELPID_ExprEditBordersPage = 503,
            HELPID_ExprEditButtonsPage = 504,
            HELPID_ExprEditComboBoxItemsPage = 505,

            // Listbox UI help ids.
            HELPID_ListBoxBordersPage = 603,

            // Variables View UI help ids.
            HELPID_VariablesViewBordersPage = 701,

            // Insertion Palette UI help ids.
            HELPID_InsertionPaletteBordersPage = 801,

        }

    }
}
