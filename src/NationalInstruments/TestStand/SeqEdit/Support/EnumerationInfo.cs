using System.Collections;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Contains lists of items that make up the enumerated types.  This is used by
    /// the user interface to implement pulldown lists for editing variables of enumerated types.
    /// </summary>
    public class EnumerationInfo
    {
        /// <summary>
        /// Private so the class cannot be created; every member is static and is reached through
        /// the class name.
        /// </summary>
        private EnumerationInfo()
        {
        }

        #region enum SwitchExecMulticonnectModes

        private static EnumerationItem[] sSwitchExecMulticonnectModesArray;
        /// <summary>Returns an IEnumerable object that is a list of SwitchExecMulticonnectModes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecMulticonnectModes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecMulticonnectModes(string resourceCategory)
        {
            // Initialization must run before Translate, because the static field stays null until
            // the first Initialize call.
            InitializeSwitchExecMulticonnectModes();
            // The cached array is passed on every call together with the caller's category. The
            // category can therefore differ from call to call, while the items stay the same.
            return EnumerationInfoHelper.Translate(sSwitchExecMulticonnectModesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SwitchExecMulticonnectModes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecMulticonnectModes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecMulticonnectModes()
        {
            // This overload uses the "ENUM_VALUES" category. Every parameterless getter in this
            // class uses that same default.
            return GetSwitchExecMulticonnectModes("ENUM_VALUES");
        }

        private static void InitializeSwitchExecMulticonnectModes()
        {
            // The array is built on the first call and kept in the static field. Later calls skip
            // construction and reuse the same items.
            if (sSwitchExecMulticonnectModesArray == null)
            {
                // Each key is "TypeName.MemberName" and is paired with the interop value. The
                // order of the items here is the order handed to Translate.
                sSwitchExecMulticonnectModesArray = new EnumerationItem[]{ 
                    new EnumerationItem("SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_None", NationalInstruments.TestStand.Interop.API.SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_None),
                    new EnumerationItem("SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_Multiconnect", NationalInstruments.TestStand.Interop.API.SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_Multiconnect),
                    new EnumerationItem("SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_Default", NationalInstruments.TestStand.Interop.API.SwitchExecMulticonnectModes.SwitchExecMulticonnectMode_Default)};
            }
        }
        #endregion

        #region enum SwitchExecOperations

        private static EnumerationItem[] sSwitchExecOperationsArray;
        /// <summary>Returns an IEnumerable object that is a list of SwitchExecOperations.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecOperations" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecOperations(string resourceCategory)
        {
            InitializeSwitchExecOperations();
            return EnumerationInfoHelper.Translate(sSwitchExecOperationsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SwitchExecOperations.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecOperations" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecOperations()
        {
            return GetSwitchExecOperations("ENUM_VALUES");
        }

        private static void InitializeSwitchExecOperations()
        {
            if (sSwitchExecOperationsArray == null)
            {
                // There are four operations; ConnectDisconnect is kept as its own value rather
                // than built from Connect and Disconnect.
                sSwitchExecOperationsArray = new EnumerationItem[]{ 
                    new EnumerationItem("SwitchExecOperations.SwitchExecOperation_Connect", NationalInstruments.TestStand.Interop.API.SwitchExecOperations.SwitchExecOperation_Connect),
                    new EnumerationItem("SwitchExecOperations.SwitchExecOperation_Disconnect", NationalInstruments.TestStand.Interop.API.SwitchExecOperations.SwitchExecOperation_Disconnect),
                    new EnumerationItem("SwitchExecOperations.SwitchExecOperation_DisconnectAll", NationalInstruments.TestStand.Interop.API.SwitchExecOperations.SwitchExecOperation_DisconnectAll),
                    new EnumerationItem("SwitchExecOperations.SwitchExecOperation_ConnectDisconnect", NationalInstruments.TestStand.Interop.API.SwitchExecOperations.SwitchExecOperation_ConnectDisconnect)};
            }
        }
        #endregion

        #region enum SwitchExecOperationOrders

        private static EnumerationItem[] sSwitchExecOperationOrdersArray;
        /// <summary>Returns an IEnumerable object that is a list of SwitchExecOperationOrders.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecOperationOrders" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecOperationOrders(string resourceCategory)
        {
            InitializeSwitchExecOperationOrders();
            return EnumerationInfoHelper.Translate(sSwitchExecOperationOrdersArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SwitchExecOperationOrders.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecOperationOrders" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecOperationOrders()
        {
            return GetSwitchExecOperationOrders("ENUM_VALUES");
        }

        private static void InitializeSwitchExecOperationOrders()
        {
            if (sSwitchExecOperationOrdersArray == null)
            {
                // Only two orders are offered. The enum member names them relative to connect.
                sSwitchExecOperationOrdersArray = new EnumerationItem[]{ 
                    new EnumerationItem("SwitchExecOperationOrders.SwitchExecOperationOrder_DisconnectBeforeConnect", NationalInstruments.TestStand.Interop.API.SwitchExecOperationOrders.SwitchExecOperationOrder_DisconnectBeforeConnect),
                    new EnumerationItem("SwitchExecOperationOrders.SwitchExecOperationOrder_DisconnectAfterConnect", NationalInstruments.TestStand.Interop.API.SwitchExecOperationOrders.SwitchExecOperationOrder_DisconnectAfterConnect)};
            }
        }
        #endregion

        #region enum SwitchExecLifetimes

        private static EnumerationItem[] sSwitchExecLifetimesArray;
        /// <summary>Returns an IEnumerable object that is a list of SwitchExecLifetimes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecLifetimes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecLifetimes(string resourceCategory)
        {
            InitializeSwitchExecLifetimes();
            return EnumerationInfoHelper.Translate(sSwitchExecLifetimesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SwitchExecLifetimes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "SwitchExecLifetimes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSwitchExecLifetimes()
        {
            return GetSwitchExecLifetimes("ENUM_VALUES");
        }

        private static void InitializeSwitchExecLifetimes()
        {
            if (sSwitchExecLifetimesArray == null)
            {
                // There are five lifetimes, from Manual through Step, in the order given here.
                sSwitchExecLifetimesArray = new EnumerationItem[]{ 
                    new EnumerationItem("SwitchExecLifetimes.SwitchExecLifetime_Manual", NationalInstruments.TestStand.Interop.API.SwitchExecLifetimes.SwitchExecLifetime_Manual),
                    new EnumerationItem("SwitchExecLifetimes.SwitchExecLifetime_Execution", NationalInstruments.TestStand.Interop.API.SwitchExecLifetimes.SwitchExecLifetime_Execution),
                    new EnumerationItem("SwitchExecLifetimes.SwitchExecLifetime_Thread", NationalInstruments.TestStand.Interop.API.SwitchExecLifetimes.SwitchExecLifetime_Thread),
                    new EnumerationItem("SwitchExecLifetimes.SwitchExecLifetime_Sequence", NationalInstruments.TestStand.Interop.API.SwitchExecLifetimes.SwitchExecLifetime_Sequence),
                    new EnumerationItem("SwitchExecLifetimes.SwitchExecLifetime_Step", NationalInstruments.TestStand.Interop.API.SwitchExecLifetimes.SwitchExecLifetime_Step)};
            }
        }
        #endregion

        #region enum PostActionValues

        private static EnumerationItem[] sPostActionValuesArray;
        /// <summary>Returns an IEnumerable object that is a list of PostActionValues.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "PostActionValues" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPostActionValues(string resourceCategory)
        {
            InitializePostActionValues();
            return EnumerationInfoHelper.Translate(sPostActionValuesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of PostActionValues.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "PostActionValues" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPostActionValues()
        {
            return GetPostActionValues("ENUM_VALUES");
        }

        private static void InitializePostActionValues()
        {
            if (sPostActionValuesArray == null)
            {
                // Unlike most lists here, each item stores a string such as "Next" or "Cback", not
                // an interop enum member. The string is the value kept for the post action; the
                // first argument is only the resource key for the display name.
                sPostActionValuesArray = new EnumerationItem[]{ 
                    new EnumerationItem("PostActionValues.PostAction_NextStep", "Next"),
                    new EnumerationItem("PostActionValues.PostAction_GotoStep", "Goto"),
                    new EnumerationItem("PostActionValues.PostAction_Terminate", "Terminate"),
                    new EnumerationItem("PostActionValues.PostAction_CallCallback", "Cback"),
                    new EnumerationItem("PostActionValues.PostAction_Break", "Break")};
            }
        }
        #endregion

        #region enum StepLoopTypes

        private static EnumerationItem[] sStepLoopTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of StepLoopTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "StepLoopTypes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepLoopTypes(string resourceCategory)
        {
            InitializeStepLoopTypes();
            return EnumerationInfoHelper.Translate(sStepLoopTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of StepLoopTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "StepLoopTypes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepLoopTypes()
        {
            return GetStepLoopTypes("ENUM_VALUES");
        }

        private static void InitializeStepLoopTypes()
        {
            if (sStepLoopTypesArray == null)
            {
                // Each item stores a plain string value, not an enum member. The stored strings
                // differ from the resource key names; for example, LoopType_NoLoop stores
                // "NoLooping".
                sStepLoopTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("StepLoopTypes.LoopType_NoLoop", "NoLooping"),
                    new EnumerationItem("StepLoopTypes.LoopType_FixedNumLoops", "FixedNumLoops"),
                    new EnumerationItem("StepLoopTypes.LoopType_PassFailCount", "PassFailCount"),
                    new EnumerationItem("StepLoopTypes.LoopType_Custom", "Custom")};
            }
        }
        #endregion

        #region enum RunModes

        private static EnumerationItem[] sRunModesArray;
        /// <summary>Returns an IEnumerable object that is a list of RunModes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "RunModes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetRunModes(string resourceCategory)
        {
            InitializeRunModes();
            return EnumerationInfoHelper.Translate(sRunModesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of RunModes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "RunModes" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetRunModes()
        {
            return GetRunModes("ENUM_VALUES");
        }

        private static void InitializeRunModes()
        {
            if (sRunModesArray == null)
            {
                // Stored values are strings. Two are shortened from their keys: RunMode_ForcePass
                // stores "Pass" and RunMode_ForceFail stores "Fail".
                sRunModesArray = new EnumerationItem[]{ 
                    new EnumerationItem("RunModes.RunMode_Normal", "Normal"),
                    new EnumerationItem("RunModes.RunMode_Skip", "Skip"),
                    new EnumerationItem("RunModes.RunMode_ForcePass", "Pass"),
                    new EnumerationItem("RunModes.RunMode_ForceFail", "Fail")};
            }
        }
        #endregion

        #region enum SeqCallTraceSettings

        private static EnumerationItem[] sSeqCallTraceSettingsArray;
        /// <summary>Returns an IEnumerable object that is a list of SeqCallTraceSettings.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallTraceSettings' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallTraceSettings(string resourceCategory)
        {
            InitializeSeqCallTraceSettings();
            return EnumerationInfoHelper.Translate(sSeqCallTraceSettingsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SeqCallTraceSettings.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallTraceSettings' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallTraceSettings()
        {
            return GetSeqCallTraceSettings("ENUM_VALUES");
        }

        private static void InitializeSeqCallTraceSettings()
        {
            if (sSeqCallTraceSettingsArray == null)
            {
                // Values come from the Adapter API interop enums, not the TestStand API; this
                // applies to every list from here through the Python lists.
                sSeqCallTraceSettingsArray = new EnumerationItem[]{ 
                    new EnumerationItem("SeqCallTraceSettings.SeqCallTrace_UseCurrent", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallTraceSettings.SeqCallTrace_UseCurrent),
                    new EnumerationItem("SeqCallTraceSettings.SeqCallTrace_Enable", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallTraceSettings.SeqCallTrace_Enable),
                    new EnumerationItem("SeqCallTraceSettings.SeqCallTrace_Disable", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallTraceSettings.SeqCallTrace_Disable),
                    new EnumerationItem("SeqCallTraceSettings.SeqCallTrace_UseExecutionSetting", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallTraceSettings.SeqCallTrace_UseExecutionSetting)};
            }
        }
        #endregion

        #region enum HTBasicWorkingDirTypes

        private static EnumerationItem[] sHTBasicWorkingDirTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of HTBasicWorkingDirTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'HTBasicWorkingDirTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetHTBasicWorkingDirTypes(string resourceCategory)
        {
            InitializeHTBasicWorkingDirTypes();
            return EnumerationInfoHelper.Translate(sHTBasicWorkingDirTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of HTBasicWorkingDirTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'HTBasicWorkingDirTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetHTBasicWorkingDirTypes()
        {
            return GetHTBasicWorkingDirTypes("ENUM_VALUES");
        }

        private static void InitializeHTBasicWorkingDirTypes()
        {
            if (sHTBasicWorkingDirTypesArray == null)
            {
                // There are five working-directory choices. HTBasicWorkingDir_Specify is the last
                // entry.
                sHTBasicWorkingDirTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("HTBasicWorkingDirTypes.HTBasicWorkingDir_AdapterDefault", NationalInstruments.TestStand.Interop.AdapterAPI.HTBasicWorkingDirTypes.HTBasicWorkingDir_AdapterDefault),
                    new EnumerationItem("HTBasicWorkingDirTypes.HTBasicWorkingDir_DoNotChange", NationalInstruments.TestStand.Interop.AdapterAPI.HTBasicWorkingDirTypes.HTBasicWorkingDir_DoNotChange),
                    new EnumerationItem("HTBasicWorkingDirTypes.HTBasicWorkingDir_HTBasicServer", NationalInstruments.TestStand.Interop.AdapterAPI.HTBasicWorkingDirTypes.HTBasicWorkingDir_HTBasicServer),
                    new EnumerationItem("HTBasicWorkingDirTypes.HTBasicWorkingDir_SubroutineFileDir", NationalInstruments.TestStand.Interop.AdapterAPI.HTBasicWorkingDirTypes.HTBasicWorkingDir_SubroutineFileDir),
                    new EnumerationItem("HTBasicWorkingDirTypes.HTBasicWorkingDir_Specify", NationalInstruments.TestStand.Interop.AdapterAPI.HTBasicWorkingDirTypes.HTBasicWorkingDir_Specify)};
            }
        }
        #endregion

        #region enum CVIModuleTypes

        private static EnumerationItem[] sCVIModuleTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of CVIModuleTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIModuleTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIModuleTypes(string resourceCategory)
        {
            InitializeCVIModuleTypes();
            return EnumerationInfoHelper.Translate(sCVIModuleTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CVIModuleTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIModuleTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIModuleTypes()
        {
            return GetCVIModuleTypes("ENUM_VALUES");
        }

        private static void InitializeCVIModuleTypes()
        {
            if (sCVIModuleTypesArray == null)
            {
                // There are four module types: DLL, Lib, Obj and Source.
                sCVIModuleTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CVIModuleTypes.CVIModuleType_DLL", NationalInstruments.TestStand.Interop.AdapterAPI.CVIModuleTypes.CVIModuleType_DLL),
                    new EnumerationItem("CVIModuleTypes.CVIModuleType_Lib", NationalInstruments.TestStand.Interop.AdapterAPI.CVIModuleTypes.CVIModuleType_Lib),
                    new EnumerationItem("CVIModuleTypes.CVIModuleType_Obj", NationalInstruments.TestStand.Interop.AdapterAPI.CVIModuleTypes.CVIModuleType_Obj),
                    new EnumerationItem("CVIModuleTypes.CVIModuleType_Source", NationalInstruments.TestStand.Interop.AdapterAPI.CVIModuleTypes.CVIModuleType_Source)};
            }
        }
        #endregion

        #region enum SeqCallMultithreadOptions

        private static EnumerationItem[] sSeqCallMultithreadOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of SeqCallMultithreadOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallMultithreadOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallMultithreadOptions(string resourceCategory)
        {
            InitializeSeqCallMultithreadOptions();
            return EnumerationInfoHelper.Translate(sSeqCallMultithreadOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SeqCallMultithreadOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallMultithreadOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallMultithreadOptions()
        {
            return GetSeqCallMultithreadOptions("ENUM_VALUES");
        }

        private static void InitializeSeqCallMultithreadOptions()
        {
            if (sSeqCallMultithreadOptionsArray == null)
            {
                // There are four multithread choices. Remote is included alongside the thread and
                // execution options.
                sSeqCallMultithreadOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("SeqCallMultithreadOptions.SeqCallMultithread_None", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallMultithreadOptions.SeqCallMultithread_None),
                    new EnumerationItem("SeqCallMultithreadOptions.SeqCallMultithread_NewThread", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallMultithreadOptions.SeqCallMultithread_NewThread),
                    new EnumerationItem("SeqCallMultithreadOptions.SeqCallMultithread_NewExecution", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallMultithreadOptions.SeqCallMultithread_NewExecution),
                    new EnumerationItem("SeqCallMultithreadOptions.SeqCallMultithread_Remote", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallMultithreadOptions.SeqCallMultithread_Remote)};
            }
        }
        #endregion

        #region enum SeqCallNewExecModelOptions

        private static EnumerationItem[] sSeqCallNewExecModelOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of SeqCallNewExecModelOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallNewExecModelOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallNewExecModelOptions(string resourceCategory)
        {
            InitializeSeqCallNewExecModelOptions();
            return EnumerationInfoHelper.Translate(sSeqCallNewExecModelOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SeqCallNewExecModelOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallNewExecModelOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallNewExecModelOptions()
        {
            return GetSeqCallNewExecModelOptions("ENUM_VALUES");
        }

        private static void InitializeSeqCallNewExecModelOptions()
        {
            if (sSeqCallNewExecModelOptionsArray == null)
            {
                // There are three model choices for a new execution.
                sSeqCallNewExecModelOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("SeqCallNewExecModelOptions.SeqCallNewExecModel_None", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallNewExecModelOptions.SeqCallNewExecModel_None),
                    new EnumerationItem("SeqCallNewExecModelOptions.SeqCallNewExecModel_UseModelOfCurrentFile", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallNewExecModelOptions.SeqCallNewExecModel_UseModelOfCurrentFile),
                    new EnumerationItem("SeqCallNewExecModelOptions.SeqCallNewExecModel_SpecifyModel", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallNewExecModelOptions.SeqCallNewExecModel_SpecifyModel)};
            }
        }
        #endregion

        #region enum SeqCallWaitForExecOptions

        private static EnumerationItem[] sSeqCallWaitForExecOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of SeqCallWaitForExecOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallWaitForExecOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallWaitForExecOptions(string resourceCategory)
        {
            InitializeSeqCallWaitForExecOptions();
            return EnumerationInfoHelper.Translate(sSeqCallWaitForExecOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of SeqCallWaitForExecOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'SeqCallWaitForExecOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetSeqCallWaitForExecOptions()
        {
            return GetSeqCallWaitForExecOptions("ENUM_VALUES");
        }

        private static void InitializeSeqCallWaitForExecOptions()
        {
            if (sSeqCallWaitForExecOptionsArray == null)
            {
                // There are three wait choices. BeforeNextStep is first in the array.
                sSeqCallWaitForExecOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("SeqCallWaitForExecOptions.SeqCallWait_BeforeNextStep", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallWaitForExecOptions.SeqCallWait_BeforeNextStep),
                    new EnumerationItem("SeqCallWaitForExecOptions.SeqCallWait_DoNotWait", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallWaitForExecOptions.SeqCallWait_DoNotWait),
                    new EnumerationItem("SeqCallWaitForExecOptions.SeqCallWait_EndOfSequence", NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallWaitForExecOptions.SeqCallWait_EndOfSequence)};
            }
        }
        #endregion

        #region enum DotNetModuleMemberTypes

        private static EnumerationItem[] sDotNetModuleMemberTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of DotNetModuleMemberTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DotNetModuleMemberTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDotNetModuleMemberTypes(string resourceCategory)
        {
            InitializeDotNetModuleMemberTypes();
            return EnumerationInfoHelper.Translate(sDotNetModuleMemberTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of DotNetModuleMemberTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DotNetModuleMemberTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDotNetModuleMemberTypes()
        {
            return GetDotNetModuleMemberTypes("ENUM_VALUES");
        }

        private static void InitializeDotNetModuleMemberTypes()
        {
            if (sDotNetModuleMemberTypesArray == null)
            {
                // There are four member kinds. DoNotCall is listed first.
                sDotNetModuleMemberTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("DotNetModuleMemberTypes.DotNetMember_DoNotCall", NationalInstruments.TestStand.Interop.AdapterAPI.DotNetModuleMemberTypes.DotNetMember_DoNotCall),
                    new EnumerationItem("DotNetModuleMemberTypes.DotNetMember_CallMethod", NationalInstruments.TestStand.Interop.AdapterAPI.DotNetModuleMemberTypes.DotNetMember_CallMethod),
                    new EnumerationItem("DotNetModuleMemberTypes.DotNetMember_GetProperty", NationalInstruments.TestStand.Interop.AdapterAPI.DotNetModuleMemberTypes.DotNetMember_GetProperty),
                    new EnumerationItem("DotNetModuleMemberTypes.DotNetMember_SetProperty", NationalInstruments.TestStand.Interop.AdapterAPI.DotNetModuleMemberTypes.DotNetMember_SetProperty)};
            }
        }
        #endregion

        #region enum CommonCParameterStringTypes

        private static EnumerationItem[] sCommonCParameterStringTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterStringTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterStringTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterStringTypes(string resourceCategory)
        {
            InitializeCommonCParameterStringTypes();
            return EnumerationInfoHelper.Translate(sCommonCParameterStringTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterStringTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterStringTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterStringTypes()
        {
            return GetCommonCParameterStringTypes("ENUM_VALUES");
        }

        private static void InitializeCommonCParameterStringTypes()
        {
            if (sCommonCParameterStringTypesArray == null)
            {
                // The keys use the CommonCParameterTypes prefix rather than
                // CommonCParameterStringTypes, so the lookup text comes from the same key family
                // as the numeric and object lists.
                sCommonCParameterStringTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterTypes.CParamType_CString", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_CString),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UnicodeString", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UnicodeString),
                    new EnumerationItem("CommonCParameterTypes.CParamType_CStringBuffer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_CStringBuffer),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UnicodeStringBuffer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UnicodeStringBuffer)};
            }
        }
        #endregion

        #region enum CommonCParameterNumericTypes

        private static EnumerationItem[] sCommonCParameterNumericTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterNumericTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterNumericTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterNumericTypes(string resourceCategory)
        {
            InitializeCommonCParameterNumericTypes();
            return EnumerationInfoHelper.Translate(sCommonCParameterNumericTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterNumericTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterNumericTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterNumericTypes()
        {
            return GetCommonCParameterNumericTypes("ENUM_VALUES");
        }

        private static void InitializeCommonCParameterNumericTypes()
        {
            if (sCommonCParameterNumericTypesArray == null)
            {
                // Ten numeric entries: the 8-, 16-, 32- and 64-bit signed and unsigned integers,
                // plus Float32 and Float64. The 64-bit integers come after the floats in this
                // array.
                sCommonCParameterNumericTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterTypes.CParamType_Int8", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Int8),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UInt8", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UInt8),
                    new EnumerationItem("CommonCParameterTypes.CParamType_Int16", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Int16),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UInt16", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UInt16),
                    new EnumerationItem("CommonCParameterTypes.CParamType_Int32", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Int32),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UInt32", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UInt32),
                    new EnumerationItem("CommonCParameterTypes.CParamType_Float32", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Float32),
                    new EnumerationItem("CommonCParameterTypes.CParamType_Float64", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Float64),
                    new EnumerationItem("CommonCParameterTypes.CParamType_Int64", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_Int64),
                    new EnumerationItem("CommonCParameterTypes.CParamType_UInt64", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_UInt64)};
            }
        }
        #endregion

        #region enum CommonCParameterObjectTypes

        private static EnumerationItem[] sCommonCParameterObjectTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterObjectTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterObjectTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterObjectTypes(string resourceCategory)
        {
            InitializeCommonCParameterObjectTypes();
            return EnumerationInfoHelper.Translate(sCommonCParameterObjectTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterObjectTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterObjectTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterObjectTypes()
        {
            return GetCommonCParameterObjectTypes("ENUM_VALUES");
        }

        private static void InitializeCommonCParameterObjectTypes()
        {
            if (sCommonCParameterObjectTypesArray == null)
            {
                // Each stored value combines the CParamType_COMInterface flag with the specific
                // interface type. Code that compares a stored value with these entries must
                // compare the combined value, not the bare interface member.
                sCommonCParameterObjectTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterTypes.CParamType_IDispatch", (NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_COMInterface | NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_IDispatch)),
                    new EnumerationItem("CommonCParameterTypes.CParamType_CVIHandle", (NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_COMInterface | NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_CVIHandle)),
                    new EnumerationItem("CommonCParameterTypes.CParamType_IUnknown", (NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_COMInterface | NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterTypes.CParamType_IUnknown))};
            }
        }
        #endregion

        #region enum DllClassParameterPassOptions

        private static EnumerationItem[] sDllClassParameterPassOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of DllClassParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllClassParameterPassOptions(string resourceCategory)
        {
            InitializeDllClassParameterPassOptions();
            return EnumerationInfoHelper.Translate(sDllClassParameterPassOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of DllClassParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllClassParameterPassOptions()
        {
            return GetDllClassParameterPassOptions("ENUM_VALUES");
        }

        private static void InitializeDllClassParameterPassOptions()
        {
            if (sDllClassParameterPassOptionsArray == null)
            {
                // Both const entries carry CParamPass_ByConst in addition to their own pass
                // option. ByVal, ByPointer and ByReference have no extra flag, so only these two
                // values differ from the bare enum members.
                sDllClassParameterPassOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByVal", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByVal),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByConstPointer", (NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByConstPointer | NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByConst)),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByConstReference", (NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByConstReference | NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByConst)),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByPointer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByPointer),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByReference", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByReference)};
            }
        }
        #endregion

        #region enum DllParameterPassOptions

        private static EnumerationItem[] sDllParameterPassOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of DllParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllParameterPassOptions(string resourceCategory)
        {
            InitializeDllParameterPassOptions();
            return EnumerationInfoHelper.Translate(sDllParameterPassOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of DllParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllParameterPassOptions()
        {
            return GetDllParameterPassOptions("ENUM_VALUES");
        }

        private static void InitializeDllParameterPassOptions()
        {
            if (sDllParameterPassOptionsArray == null)
            {
                // This list is the DllClassParameterPassOptions list without its two const
                // entries. Its resource keys and values are identical to the matching entries
                // there.
                sDllParameterPassOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByVal", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByVal),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByPointer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByPointer),
                    new EnumerationItem("CommonCParameterPassOptions.CParamPass_ByReference", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByReference)};
            }
        }
        #endregion

        #region enum CVIParameterPassOptions

        private static EnumerationItem[] sCVIParameterPassOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of CVIParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIParameterPassOptions(string resourceCategory)
        {
            InitializeCVIParameterPassOptions();
            return EnumerationInfoHelper.Translate(sCVIParameterPassOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CVIParameterPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIParameterPassOptions()
        {
            return GetCVIParameterPassOptions("ENUM_VALUES");
        }

        private static void InitializeCVIParameterPassOptions()
        {
            if (sCVIParameterPassOptionsArray == null)
            {
                // The keys use the CVIParameterPassOptions prefix, but the values come from
                // CommonCParameterPassOptions. Changing the key prefix changes which resource
                // string is looked up, not the stored value.
                sCVIParameterPassOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("CVIParameterPassOptions.CParamPass_ByVal", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByVal),
                    new EnumerationItem("CVIParameterPassOptions.CParamPass_ByPointer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByPointer)};
            }
        }
        #endregion

        #region enum CommonCParameterArrayElemPassOptions

        private static EnumerationItem[] sCommonCParameterArrayElemPassOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterArrayElemPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterArrayElemPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterArrayElemPassOptions(string resourceCategory)
        {
            InitializeCommonCParameterArrayElemPassOptions();
            return EnumerationInfoHelper.Translate(sCommonCParameterArrayElemPassOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CommonCParameterArrayElemPassOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterArrayElemPassOptions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterArrayElemPassOptions()
        {
            return GetCommonCParameterArrayElemPassOptions("ENUM_VALUES");
        }

        private static void InitializeCommonCParameterArrayElemPassOptions()
        {
            if (sCommonCParameterArrayElemPassOptionsArray == null)
            {
                // The keys use their own CommonCParameterArrayElemPassOptions prefix, while the
                // values are the same CommonCParameterPassOptions members used by the CVI list.
                sCommonCParameterArrayElemPassOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterArrayElemPassOptions.CParamPass_ByVal", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByVal),
                    new EnumerationItem("CommonCParameterArrayElemPassOptions.CParamPass_ByPointer", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterPassOptions.CParamPass_ByPointer)};
            }
        }
        #endregion

        #region enum CommonCParameterResultActions

        private static EnumerationItem[] sCommonCParameterResultActionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Common C Parameter Results Actions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterResultActions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterResultActions(string resourceCategory)
        {
            InitializeCommonCParameterResultActions();
            return EnumerationInfoHelper.Translate(sCommonCParameterResultActionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Common C Parameter Results Actions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CommonCParameterResultActions' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCommonCParameterResultActions()
        {
            return GetCommonCParameterResultActions("ENUM_VALUES");
        }

        private static void InitializeCommonCParameterResultActions()
        {
            if (sCommonCParameterResultActionsArray == null)
            {
                // There is a trailing comma after the last element. C# array initializers accept
                // it, so the array still has exactly five items.
                sCommonCParameterResultActionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("CommonCParameterResultActions.CParamResult_NoAction", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterResultActions.CParamResult_NoAction),
                    new EnumerationItem("CommonCParameterResultActions.CParamResult_SetErrorIfNegative", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterResultActions.CParamResult_SetErrorIfNegative),
                    new EnumerationItem("CommonCParameterResultActions.CParamResult_SetErrorIfNotZero", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterResultActions.CParamResult_SetErrorIfNotZero),
                    new EnumerationItem("CommonCParameterResultActions.CParamResult_SetErrorIfPositive", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterResultActions.CParamResult_SetErrorIfPositive),
                    new EnumerationItem("CommonCParameterResultActions.CParamResult_SetErrorIfZero", NationalInstruments.TestStand.Interop.AdapterAPI.CommonCParameterResultActions.CParamResult_SetErrorIfZero),
                    };
            }
        }
        #endregion

        #region enum DllReturnValueCategories

        private static EnumerationItem[] sDllReturnValueCategoriesArray;
        /// <summary>Returns an IEnumerable object that is a list of DllReturnValueCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllReturnValueCategories(string resourceCategory)
        {
            InitializeDllReturnValueCategories();
            return EnumerationInfoHelper.Translate(sDllReturnValueCategoriesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of DllReturnValueCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllReturnValueCategories()
        {
            return GetDllReturnValueCategories("ENUM_VALUES");
        }

        private static void InitializeDllReturnValueCategories()
        {
            if (sDllReturnValueCategoriesArray == null)
            {
                // This return-value list includes Void, which the parameter list does not. It
                // shares the DllParameterCategories key prefix with that list, so both lists get
                // the same display name for any shared entry.
                sDllReturnValueCategoriesArray = new EnumerationItem[]{ 
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Void", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Void),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Numeric", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Numeric),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Enum", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Enum),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Boolean", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Boolean),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Pointer", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Pointer)};
            }
        }
        #endregion

        #region enum DllParameterCategories

        private static EnumerationItem[] sDllParameterCategoriesArray;
        /// <summary>Returns an IEnumerable object that is a list of DllParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllParameterCategories(string resourceCategory)
        {
            InitializeDllParameterCategories();
            return EnumerationInfoHelper.Translate(sDllParameterCategoriesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of DllParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'DllParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetDllParameterCategories()
        {
            return GetDllParameterCategories("ENUM_VALUES");
        }

        private static void InitializeDllParameterCategories()
        {
            if (sDllParameterCategoriesArray == null)
            {
                // This list has 24 entries and no Void entry. Its keys share the
                // DllParameterCategories prefix with the return-value list above.
                sDllParameterCategoriesArray = new EnumerationItem[]{ 
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Numeric", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Numeric),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Boolean", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Boolean),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_String", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_String),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Enum", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Enum),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Object", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Object),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_TSObject", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_TSObject),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CStruct", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CStruct),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_NumericArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_NumericArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_BooleanArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_BooleanArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_StringArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_StringArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_EnumArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_EnumArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_ObjectArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_ObjectArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CStructArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CStructArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiVector", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiVector),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiMatrix", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiMatrix),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiComplex", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiComplex),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiComplexVector", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiComplexVector),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiString", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiString),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiStringVector", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiStringVector),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CNiBoolVector", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CNiBoolVector),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CString", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CString),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_CStringArray", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_CStringArray),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_bstr_t", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_bstr_t),
                    new EnumerationItem("DllParameterCategories.DllParamCategory_Pointer", NationalInstruments.TestStand.Interop.AdapterAPI.DllParameterCategories.DllParamCategory_Pointer)};
            }
        }
        #endregion

        #region enum CVIReturnValueCategories

        private static EnumerationItem[] sCVIReturnValueCategoriesArray;
        /// <summary>Returns an IEnumerable object that is a list of CVIReturnValueCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIReturnValueCategories(string resourceCategory)
        {
            InitializeCVIReturnValueCategories();
            return EnumerationInfoHelper.Translate(sCVIReturnValueCategoriesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CVIReturnValueCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIReturnValueCategories()
        {
            return GetCVIReturnValueCategories("ENUM_VALUES");
        }

        private static void InitializeCVIReturnValueCategories()
        {
            if (sCVIReturnValueCategoriesArray == null)
            {
                // This is a four-entry subset, with Void included, for return values. The
                // parameter list below omits Void and adds string, array, struct and test-data
                // categories.
                sCVIReturnValueCategoriesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Void", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Void),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Numeric", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Numeric),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Enum", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Enum),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Pointer", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Pointer)};
            }
        }
        #endregion

        #region enum CVIParameterCategories

        private static EnumerationItem[] sCVIParameterCategoriesArray;
        /// <summary>Returns an IEnumerable object that is a list of CVIParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIParameterCategories(string resourceCategory)
        {
            InitializeCVIParameterCategories();
            return EnumerationInfoHelper.Translate(sCVIParameterCategoriesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of CVIParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'CVIParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetCVIParameterCategories()
        {
            return GetCVIParameterCategories("ENUM_VALUES");
        }

        private static void InitializeCVIParameterCategories()
        {
            if (sCVIParameterCategoriesArray == null)
            {
                // This list has 13 entries and no Void entry. The keys share the
                // CVIParameterCategories prefix with the return-value list.
                sCVIParameterCategoriesArray = new EnumerationItem[]{ 
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Numeric", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Numeric),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_String", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_String),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Enum", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Enum),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Object", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Object),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_CStruct", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_CStruct),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_NumericArray", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_NumericArray),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_StringArray", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_StringArray),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_EnumArray", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_EnumArray),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_ObjectArray", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_ObjectArray),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_CStructArray", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_CStructArray),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_TestData", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_TestData),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_TestError", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_TestError),
                    new EnumerationItem("CVIParameterCategories.CVIParamCategory_Pointer", NationalInstruments.TestStand.Interop.AdapterAPI.CVIParameterCategories.CVIParamCategory_Pointer)};
            }
        }
        #endregion

        #region enum LabVIEWCallTypes

        private static EnumerationItem[] sLabVIEWCallTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of LabVIEWCallTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'LabVIEWCallTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetLabVIEWCallTypes(string resourceCategory)
        {
            InitializeLabVIEWCallTypes();
            return EnumerationInfoHelper.Translate(sLabVIEWCallTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of LabVIEWCallTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'LabVIEWCallTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetLabVIEWCallTypes()
        {
            return GetLabVIEWCallTypes("ENUM_VALUES");
        }

        private static void InitializeLabVIEWCallTypes()
        {
            if (sLabVIEWCallTypesArray == null)
            {
                // There are three LabVIEW call kinds.
                sLabVIEWCallTypesArray = new EnumerationItem[]{ 
                    new EnumerationItem("LabVIEWCallTypes.LVCallType_VI_Call", NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LVCallType_VI_Call),
                    new EnumerationItem("LabVIEWCallTypes.LVCallType_Class_Member_Call", NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LVCallType_Class_Member_Call),
                    new EnumerationItem("LabVIEWCallTypes.LVCallType_Property_Node_Call", NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.LVCallType_Property_Node_Call)};
            }
        }
        #endregion

        #region enum PythonParameterCategories

        private static EnumerationItem[] sPythonParameterCategoriesArray;
        /// <summary>Returns an IEnumerable object that is a list of PythonParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonParameterCategories(string resourceCategory)
        {
            InitializePythonParameterCategories();
            return EnumerationInfoHelper.Translate(sPythonParameterCategoriesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of PythonParameterCategories.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonParameterCategories' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonParameterCategories()
        {
            return GetPythonParameterCategories("ENUM_VALUES");
        }

        private static void InitializePythonParameterCategories()
        {
            if (sPythonParameterCategoriesArray == null)
            {
                // The trailing comma before the closing brace is absent here, unlike the other
                // Python lists. Either form yields the same eleven items.
                sPythonParameterCategoriesArray = new EnumerationItem[]{
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_None", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_None),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Numeric", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Numeric),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_String", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_String),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Boolean", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Boolean),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Tuple", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Tuple),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_List", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_List),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Object", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Object),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Dynamic", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Dynamic),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Dispatch", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Dispatch),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_Enum", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_Enum),
                    new EnumerationItem("PythonParameterCategories.PythonParamCategory_NumPyArray", NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories.PythonParamCategory_NumPyArray)
                    };
            }
        }
        #endregion

        #region enum PythonInterpreterSessionScopes

        private static EnumerationItem[] sPythonInterpreterSessionScopesArray;
        /// <summary>Returns an IEnumerable object that is a list of PythonInterpreterSessionScopes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonInterpreterSessionScopes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonInterpreterSessionScopes(string resourceCategory)
        {
            InitializePythonInterpreterSessionScopes();
            return EnumerationInfoHelper.Translate(sPythonInterpreterSessionScopesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of PythonInterpreterSessionScopes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonInterpreterSessionScopes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonInterpreterSessionScopes()
        {
            return GetPythonInterpreterSessionScopes("ENUM_VALUES");
        }

        private static void InitializePythonInterpreterSessionScopes()
        {
            if (sPythonInterpreterSessionScopesArray == null)
            {
                // The trailing comma is allowed by C# and adds no element; the array holds four
                // scopes.
                sPythonInterpreterSessionScopesArray = new EnumerationItem[]{
                    new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_ObjectReference", NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes.PythonInterpreterSessionScope_ObjectReference),
                    new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerThread", NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerThread),
                    new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerExecution", NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerExecution),
                    new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_Global", NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes.PythonInterpreterSessionScope_Global),
                };
            }
        }
        #endregion

        #region enum PythonOperationTypes

        private static EnumerationItem[] sPythonOperationTypesArray;
        /// <summary>Returns an IEnumerable object that is a list of PythonOperationTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonOperationTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonOperationTypes(string resourceCategory)
        {
            InitializePythonOperationTypes();
            return EnumerationInfoHelper.Translate(sPythonOperationTypesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of PythonOperationTypes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonOperationTypes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonOperationTypes()
        {
            return GetPythonOperationTypes("ENUM_VALUES");
        }

        private static void InitializePythonOperationTypes()
        {
            if (sPythonOperationTypesArray == null)
            {
                // The trailing comma adds no element; the array holds four operation types.
                sPythonOperationTypesArray = new EnumerationItem[]{
                    new EnumerationItem("PythonOperationTypes.PythonOperationType_CreateClassInstance", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes.PythonOperationType_CreateClassInstance),
                    new EnumerationItem("PythonOperationTypes.PythonOperationType_CallMethod", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes.PythonOperationType_CallMethod),
                    new EnumerationItem("PythonOperationTypes.PythonOperationType_GetAttribute", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes.PythonOperationType_GetAttribute),
                    new EnumerationItem("PythonOperationTypes.PythonOperationType_SetAttribute", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes.PythonOperationType_SetAttribute),
                };
            }
        }
        #endregion

        #region enum PythonOperationScopes

        private static EnumerationItem[] sPythonOperationScopesArray;
        /// <summary>Returns an IEnumerable object that is a list of PythonOperationScopes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonOperationScopes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonOperationScopes(string resourceCategory)
        {
            InitializePythonOperationScopes();
            return EnumerationInfoHelper.Translate(sPythonOperationScopesArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of PythonOperationScopes.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// 'PythonOperationScopes' resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetPythonOperationScopes()
        {
            return GetPythonOperationScopes("ENUM_VALUES");
        }

        private static void InitializePythonOperationScopes()
        {
            if (sPythonOperationScopesArray == null)
            {
                // The trailing comma adds no element; the array holds three scopes.
                sPythonOperationScopesArray = new EnumerationItem[]{
                    new EnumerationItem("PythonOperationScopes.PythonOperationScope_Module", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes.PythonOperationScope_Module),
                    new EnumerationItem("PythonOperationScopes.PythonOperationScope_Class", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes.PythonOperationScope_Class),
                    new EnumerationItem("PythonOperationScopes.PythonOperationScope_ClassInstance", NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes.PythonOperationScope_ClassInstance),
                };
            }
        }
        #endregion

        #region enum ModuleLoadOptions

        private static EnumerationItem[] sStepModuleLoadOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Module Load Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ModuleLoadOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepModuleLoadOptions(string resourceCategory)
        {
            InitializeStepModuleLoadOptions();
            return EnumerationInfoHelper.Translate(sStepModuleLoadOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Module Load Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ModuleLoadOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepModuleLoadOptions()
        {
            return GetStepModuleLoadOptions("ENUM_VALUES");
        }

        private static void InitializeStepModuleLoadOptions()
        {
            if (sStepModuleLoadOptionsArray == null)
            {
                // Values come from the TestStand API enums, not the Adapter API. The same holds
                // for the unload, result-recording, window-activation, batch-sync and precondition
                // lists below.
                sStepModuleLoadOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("ModuleLoadOptions.LoadOption_PreloadWhenOpened", NationalInstruments.TestStand.Interop.API.ModuleLoadOptions.LoadOption_PreloadWhenOpened),
                    new EnumerationItem("ModuleLoadOptions.LoadOption_PreloadWhenExecuted", NationalInstruments.TestStand.Interop.API.ModuleLoadOptions.LoadOption_PreloadWhenExecuted),
                    new EnumerationItem("ModuleLoadOptions.LoadOption_DynamicLoad", NationalInstruments.TestStand.Interop.API.ModuleLoadOptions.LoadOption_DynamicLoad)};
            }
        }
        #endregion

        #region enum ModuleUnloadOptions

        private static EnumerationItem[] sStepModuleUnloadOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Module Unload Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ModuleUnloadOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepModuleUnloadOptions(string resourceCategory)
        {
            InitializeStepModuleUnloadOptions();
            return EnumerationInfoHelper.Translate(sStepModuleUnloadOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Module Unload Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ModuleUnloadOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetStepModuleUnloadOptions()
        {
            return GetStepModuleUnloadOptions("ENUM_VALUES");
        }

        private static void InitializeStepModuleUnloadOptions()
        {
            if (sStepModuleUnloadOptionsArray == null)
            {
                // There are four unload choices.
                sStepModuleUnloadOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("ModuleUnloadOptions.UnloadOption_OnPreconditionFailure", NationalInstruments.TestStand.Interop.API.ModuleUnloadOptions.UnloadOption_OnPreconditionFailure),
                    new EnumerationItem("ModuleUnloadOptions.UnloadOption_AfterStepExecution", NationalInstruments.TestStand.Interop.API.ModuleUnloadOptions.UnloadOption_AfterStepExecution),
                    new EnumerationItem("ModuleUnloadOptions.UnloadOption_AfterSequenceExecution", NationalInstruments.TestStand.Interop.API.ModuleUnloadOptions.UnloadOption_AfterSequenceExecution),
                    new EnumerationItem("ModuleUnloadOptions.UnloadOption_WithSequenceFile", NationalInstruments.TestStand.Interop.API.ModuleUnloadOptions.UnloadOption_WithSequenceFile)};
            }
        }
        #endregion

        #region enum ResultRecordingOptions

        private static EnumerationItem[] sResultRecordingOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of ResultRecordingOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ResultRecordingOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetResultRecordingOptions(string resourceCategory)
        {
            InitializeResultRecordingOptions();
            return EnumerationInfoHelper.Translate(sResultRecordingOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of ResultRecordingOptions.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "ResultRecordingOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetResultRecordingOptions()
        {
            return GetResultRecordingOptions("ENUM_VALUES");
        }

        private static void InitializeResultRecordingOptions()
        {
            if (sResultRecordingOptionsArray == null)
            {
                // There are three recording choices. The last one also overrides the sequence
                // setting, as its member name states.
                sResultRecordingOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("ResultRecordingOptions.ResultRecordingOption_Disabled", NationalInstruments.TestStand.Interop.API.ResultRecordingOptions.ResultRecordingOption_Disabled),
                    new EnumerationItem("ResultRecordingOptions.ResultRecordingOption_Enabled", NationalInstruments.TestStand.Interop.API.ResultRecordingOptions.ResultRecordingOption_Enabled),
                    new EnumerationItem("ResultRecordingOptions.ResultRecordingOption_EnabledAndOverrideSequenceSetting", NationalInstruments.TestStand.Interop.API.ResultRecordingOptions.ResultRecordingOption_EnabledAndOverrideSequenceSetting)};
            }
        }
        #endregion

        #region enum WindowActivationOptions

        private static EnumerationItem[] sWindowActivationOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Window Activation Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "WindowActivationOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetWindowActivationOptions(string resourceCategory)
        {
            InitializeWindowActivationOptions();
            return EnumerationInfoHelper.Translate(sWindowActivationOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Window Activation Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "WindowActivationOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetWindowActivationOptions()
        {
            return GetWindowActivationOptions("ENUM_VALUES");
        }

        private static void InitializeWindowActivationOptions()
        {
            if (sWindowActivationOptionsArray == null)
            {
                // There are three activation choices. None is listed last.
                sWindowActivationOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("WindowActivationOptions.WinActOption_ActivateWhenStepCompletes", NationalInstruments.TestStand.Interop.API.WindowActivationOptions.WinActOption_ActivateWhenStepCompletes),
                    new EnumerationItem("WindowActivationOptions.WinActOption_IfActiveReactivateWhenStepCompletes", NationalInstruments.TestStand.Interop.API.WindowActivationOptions.WinActOption_IfActiveReactivateWhenStepCompletes),
                    new EnumerationItem("WindowActivationOptions.WinActOption_None", NationalInstruments.TestStand.Interop.API.WindowActivationOptions.WinActOption_None)};
            }
        }
        #endregion

        #region enum BatchSynchronizationOptions

        private static EnumerationItem[] sBatchSynchronizationOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Batch Synchronization Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "BatchSynchronizationOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetBatchSynchronizationOptions(string resourceCategory)
        {
            InitializeBatchSynchronizationOptions();
            return EnumerationInfoHelper.Translate(sBatchSynchronizationOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Batch Synchronization Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "BatchSynchronizationOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetBatchSynchronizationOptions()
        {
            return GetBatchSynchronizationOptions("ENUM_VALUES");
        }

        private static void InitializeBatchSynchronizationOptions()
        {
            if (sBatchSynchronizationOptionsArray == null)
            {
                // There are six sync choices. Two of them defer to the model setting or the
                // sequence-file setting.
                sBatchSynchronizationOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_NoSync", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_NoSync),
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_OneThreadOnly", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_OneThreadOnly),
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_Parallel", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_Parallel),
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_Serial", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_Serial),
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_UseModelSetting", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_UseModelSetting),
                    new EnumerationItem("BatchSynchronizationOptions.BatchSyncOption_UseSeqFileSetting", NationalInstruments.TestStand.Interop.API.BatchSynchronizationOptions.BatchSyncOption_UseSeqFileSetting)};
            }
        }
        #endregion

        #region enum EvalPrecondOptions

        private static EnumerationItem[] sEvalPrecondOptionsArray;
        /// <summary>Returns an IEnumerable object that is a list of Evaluate Precondition Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "EvalPrecondOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetEvalPrecondOptions(string resourceCategory)
        {
            InitializeEvalPrecondOptions();
            return EnumerationInfoHelper.Translate(sEvalPrecondOptionsArray, resourceCategory);
        }

        /// <summary>Returns an IEnumerable object that is a list of Evaluate Precondition Options.  Each item is
        /// an EnumerationItem object whose Item property gets the value of the item and whose DisplayName
        /// property gets the displayable name.  The displayable name is taken from the
        /// "EvalPrecondOptions" resource category. UI resources are used by the sequence editor, TestStand
        /// User Interface Adapters, and other software that want to display a user
        /// interface.  Each type of UI resource is defined in a resource category. They
        /// are stores in the StationGlobals.seq file.</summary>
        public static System.Collections.IEnumerable GetEvalPrecondOptions()
        {
            return GetEvalPrecondOptions("ENUM_VALUES");
        }

        private static void InitializeEvalPrecondOptions()
        {
            if (sEvalPrecondOptionsArray == null)
            {
                // There are three precondition choices. One defers to the station option.
                sEvalPrecondOptionsArray = new EnumerationItem[]{ 
                    new EnumerationItem("EvalPrecondOptions.EvalPrecondOption_EvaluatePrecond", NationalInstruments.TestStand.Interop.API.EvalPrecondOptions.EvalPrecondOption_EvaluatePrecond),
                    new EnumerationItem("EvalPrecondOptions.EvalPrecondOption_NoEvaluatePrecond", NationalInstruments.TestStand.Interop.API.EvalPrecondOptions.EvalPrecondOption_NoEvaluatePrecond),
                    new EnumerationItem("EvalPrecondOptions.EvalPrecondOption_UseStationOption", NationalInstruments.TestStand.Interop.API.EvalPrecondOptions.EvalPrecondOption_UseStationOption)};
            }
        }
        #endregion
    }
}
