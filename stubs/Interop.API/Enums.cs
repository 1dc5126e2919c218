// Stand-in for the engine's API (can't be had here): its enumerations, one value for each concept, every spelling the code uses.
using System;

namespace NationalInstruments.TestStand.Interop.API
{
	/// <summary>
	/// Enumerations and integer-constant classes for the test-engine API, in which many members are
	/// aliases bound to one numeric value. Aliases of one value compare equal, and two of them
	/// cannot both be case labels in one switch. Enum.ToString gives a single name for each value,
	/// so it need not give back the alias the code wrote. The [Flags] enums combine by bitwise OR,
	/// and the static classes hold plain int constants that code can list through reflection.
	/// </summary>
	public enum ATEErrorSrc
	{
	}

	public enum ATEErrorType
	{
	}

	public enum AdditionalResultKinds
	{
		kAdditionalResultOut = 0,
	}

	public enum AllowAutomaticTypeConflictResolutionOptions
	{
		atcnrAllowNever = 0,
		atcnrAllowAlways = 1,
		atcnrAllowOnlyIfTypePaletteHasHigherVersion = 2,
		atcnrAllowOnlyIfTypePalettesWillNotBeModified = 3,
	}

	[Flags]
	public enum ApplicationLicenseFlags
	{
		tsLicenseFlag_TryOnly = 0x1,
	}

	public enum ApplicationLicenses
	{
		tsSystemDevelopment = 0,
	}

	public enum ApplicationSites
	{
		AppSite_None = 0,
		kAppSiteEditPanel = 1,
		Appsite_EditorUIControl = 2,
	}

	public enum AutoCreateVariableLocationOptions
	{
		Locals = 0,
		Parameters = 1,
		FileGlobal = 2,
		FileGlobals = FileGlobal,
		StationGlobals = 3,
	}

	public enum BatchSynchronizationOptions
	{
		BatchSyncOption_NoSync = 0,
		BatchSyncOption_UseSeqFileSetting = 1,
		BatchSyncOption_UseModelSetting = 2,
		BatchSyncOption_Serial = 3,
		BatchSyncOption_Parallel = 4,
		BatchSyncOption_OneThreadOnly = 5,
	}

	public enum CheckedStates
	{
		CS_False = 0,
		Unchecked = CS_False,
		CheckedStates_Unchecked = CS_False,
		eUnchecked = CS_False,
		CheckedState_Disabled = CS_False,
		CS_True = 1,
		Check = CS_True,
		Checked = CS_True,
		CheckedStates_Checked = CS_True,
		eChecked = CS_True,
		CheckedState_Enabled = CS_True,
		CS_Mixed = 2,
		Mixed = CS_Mixed,
		PartiallyChecked = CS_Mixed,
		CheckedStates_Indeterminate = CS_Mixed,
		CheckedState_Intermediate = CS_Mixed,
	}

	public enum DecimalPointLocalizationOptions
	{
		DecimalPointLocalizationOption_UseStationOption = 0,
	}

	[Flags]
	public enum DisplayDlgOptions
	{
		kiDlgOptionsReadOnlyFlags = 0x1,
	}

	[Flags]
	public enum DisplayDlgOutputStatus
	{
		kiDlgOutputOKPressed = 0x1,
		kiDlgOutputValueChanged = 0x2,
	}

	public enum EditKinds
	{
		EditKind_Other = 0,
		kEdit = EditKind_Other,
		EditKind_Generic = 1,
		editKind_Data = 2,
		EditKind_ModifyContents = editKind_Data,
		EditKind_InsertSubProp = 3,
		EditKinds_Insert = EditKind_InsertSubProp,
		kCreate = EditKind_InsertSubProp,
		Delete = 4,
		EditKinds_Delete = Delete,
		kDelete = Delete,
		EditKinds_PropertyObject = 5,
		EditKind_SetComment = 6,
		EditKind_Border = 7,
		EditKind_MultipleCalls = 8,
		InsertArrayElement = 9,
		kEditKindArrayResize = 10,
		Numeric_Format = 11,
		Properties = 12,
		PropertyFlags = 13,
		Representation = 14,
		kEditKind_LocalAttributes = 15,
		kEditKind_ObjectName = 16,
		kEditKind_Undo = 17,
		kTypeChange = 18,
	}

	public enum EscapeOption
	{
		TS = 0,
	}

	public enum EvalPrecondOptions
	{
		EvalPrecondOption_UseStationOption = 0,
		EvalPrecondOption_EvaluatePrecond = 1,
		EvalPrecondOption_NoEvaluatePrecond = 2,
	}

	[Flags]
	public enum EvaluationOptions
	{
		EvalOption_DoNotAlterValues = 0x1,
		PreferUninjectedValues = 0x2,
	}

	public enum EvaluationType
	{
		String = 0x1,
		Any = -1,
	}

	public enum ExecutionRunStates
	{
		ExecRunState_Running = 0,
		ExecRunState_Paused = 1,
		ExecRunState_Stopped = 2,
	}

	public enum ExecutionTerminationStates
	{
		Normal = 0,
	}

	[Flags]
	public enum ExpressionEvaluationOptions
	{
		EvalOption_NoOptions = 0,
	}

	[Flags]
	public enum FileDialogExFlags
	{
		ForceRemoteDrivePathSemantics = 0x1,
	}

	[Flags]
	public enum FileDialogFlags
	{
		FDF_FILE_MUST_EXIST = 0x1,
		FDF_ANY_FILE_INDIRECTORY = 0x2,
		FDF_SELECT_DIRECTORY = 0x200,
		FDF_SHOW_ALL_FILES_AS_DEFAULT = 0x8,
		FDF_RELATIVE_TO_TESTSTAND = 0x10,
		FDF_MUST_BE_ABSOLUTE_PATH = 0x20,
		FDF_AUTO_REMOVE_PATH_EXTENSIONS = 0x40,
		FDF_ALLOW_UNSAFE = 0x80,
	}

	[Flags]
	public enum FileDialogOptions
	{
		OpenStyle_AllowMultiSelect = 0x8000,
		OpenStyle_ToolTipOverrides_SuppressCDD = 0x2,
	}

	public enum FileWritingFormats
	{
		FileWritingFormat_XML = 0,
	}

	public enum FindFilePromptOptions
	{
		DoNotPrompt = 0,
		FindFilePromptDoNotPrompt = DoNotPrompt,
		fpDoNotPrompt = DoNotPrompt,
		FindFile_PromptDisable = DoNotPrompt,
		FindFilePromptIfNotFound = 1,
		FindFile_PromptEnableUserSearch = FindFilePromptIfNotFound,
		FindFilePromptIfNotOnSearchList = 2,
		FindFile_PromptHonorUserPreference = 3,
		SearchIfPossible = 4,
		UpdateSearchPaths = 5,
		kAlwaysSearchSequenceCallPathsFirst = 6,
		kSwitchDirectory = 7,
	}

	public enum FindFileSearchListOptions
	{
		flSequenceSearchListThenStationSearchList = 0,
		UseTsSearchPaths = flSequenceSearchListThenStationSearchList,
		FindFileSearchListInSearchDirectories = 1,
		FindFileSearchListInUserDirectories = 2,
		FindFileSequenceFileSearchList = 3,
		FindFileWorkspaceSearchList = 4,
		FindFile_AddDirToSrchList_No = 5,
		FindFile_AddDirToSrchList_Ask = 6,
		SearchAgainstAllPossibleValues = 7,
		SearchLegacyAbsolutePaths = 8,
		SearchLegacySequenceFile = 9,
		SearchTestStandFolder = 10,
		UsePathOnlyIfPresent = 11,
		kSearchAllUnformattedFilePath = 12,
		kSearchFormattedFileNameAsPath = 13,
	}

	public enum FindPathStatusValues
	{
	}

	public enum HelpContextIds
	{
		TS_ProjectRuleUserControl = 0,
		TS_ProjectRuleUserControlStandAlone = 1,
	}

	public enum InternalOptions
	{
		InternalApplicationMgr = 0,
		InternalOpt_EngineApplicationMgr = InternalApplicationMgr,
		InternalOption_ForegroundModelessApplicationMgr = 1,
		InternalOption_AnalyzerAllowSuperUserOptions = 2,
		InternalOption_DetectExpressVIParameterChangesDuringPrototyping = 3,
		InternalOptions_UseCachedExecutableTypeMenuFile1000 = 4,
		UserDataObject = 5,
	}

	[Flags]
	public enum LoadModuleOption
	{
		LoadModuleOption_LoadParameters = 0x1,
	}

	[Flags]
	public enum LoadOptions
	{
		DoNotWarnOnReadOnly = 0x1,
	}

	public enum LocationKinds
	{
		LocationKind_File = 0,
		LocationKind_CodeModule = 1,
	}

	public enum ModuleAdapter
	{
		moduleAdapterDLL = 0,
		moduleAdapterDotNet = 1,
		moduleAdapterLabVIEW = 2,
		moduleAdapterLabVIEWNXG = 3,
	}

	public enum ModuleLoadOptions
	{
		LoadOption_PreloadWhenExecuted = 0,
		LoadOption_PreloadWhenOpened = 1,
		LoadOption_DynamicLoad = 2,
	}

	public enum ModuleUnloadOptions
	{
		UnloadOption_WithSequenceFile = 0,
		UnloadOption_AfterStepExecution = 1,
		UnloadOption_AfterSequenceExecution = 2,
		UnloadOption_OnPreconditionFailure = 3,
	}

	public enum MsgBoxTypes
	{
		OK = 0,
		MsgBox_Warning = 1,
		MsgBox_Warning_General = 2,
		OKCancelMB = 3,
	}


	[Flags]
	public enum OptionFlags
	{
		Default = 0,
	}

	public enum OutputMessageSeverityTypes
	{
		OutputMessageSeverity_Information = 0,
		OutputMsgInformation = OutputMessageSeverity_Information,
		OutputMessageSeverity_Warning = 1,
		OutputMessageSeverity_Error = 2,
	}

	public enum PasswordProtections
	{
		kPwProtectNone = 0,
	}

	[Flags]
	public enum PropFlags
	{
		PropFlags_PassByReference = 0x40,
	}

	[Flags]
	public enum PropOption
	{
		NoOptions = 0,
	}

	// The flags dialog and the differ list these constants by reflection, one row a field.
	public static class PropertyFlags
	{
		public const int PropFlags_ReadOnly = 0x1;
		public const int PropFlags_Hidden = 0x8;
		public const int kiFlagsWait = 0x1000;
		public const int kiFlagsWritable = 0x2000;
	}

	public static class PropertyObjTypeFlags
	{
	}

	[Flags]
	public enum PropertyObjectAccessFlags
	{
		kPropertyObjectAccess_InhibitCreateTypes = 0x1,
	}

	[Flags]
	public enum PropertyObjectCloneFlags
	{
		kPropertyObjectClone_ClearDirectiveExpressionFlags = 0x1,
		kPropertyObjectClone_IgnoreConfigFlags = 0x2,
		kPropertyObjectClone_OverrideProhibited = 0x4,
	}

	public enum PropertyObjectElements
	{
		Value = 0,
		PropObjElement_Value = Value,
		PropertyObjectElement_Value = Value,
		PropertyObjectElements_Value = Value,
		kPropertyObjectElement_Value = Value,
		tsPropObjElement_Value = Value,
		kElemValue = Value,
		Values = Value,
		TS_VALUES = Value,
		Name = 1,
		PropObjElement_Name = Name,
		PropertyObjectElements_Name = Name,
		kPropertyObjectElement_Name = Name,
		tsPropObjElement_Name = Name,
		ePopElementLabel = Name,
		Comment = 2,
		PropObjElement_Comment = Comment,
		PropertyObjectElement_Comment = Comment,
		kPropertyObjectElement_Comment = Comment,
		tsPropObjElement_Comment = Comment,
		Flags = 3,
		kPropertyObjectElement_Flags = Flags,
		tsPropObjElement_Flags = Flags,
		NumericFormat = 4,
		kPropertyObjectElement_NumericFormat = NumericFormat,
		tsPropObjElement_NumericFormat = NumericFormat,
		Representation = 5,
		kPropertyObjectElement_RepresentationMode = Representation,
		tsPropObjElement_Representation = Representation,
		kPropertyObjectElement_Attributes = 6,
		AttributeElement = kPropertyObjectElement_Attributes,
		TypeAttributeElement = 7,
		AnyAttributeElement = 8,
		Self = 9,
		Any = 10,
		Parent = 11,
		Type = 12,
		NumElements = 13,
		// The parametric sweep's parameter grid reads and renames a parameter's name through this spelling.
		ValueExpression = Name,
		Default = 15,
		Collection = 16,
		StepProperties = Value,
		kBaseOnly = 18,
		kEntirePropertyObject = 19,
		tsPropObjElement_All = kEntirePropertyObject,
		kPropertyObjectElementProperty = 20,
		// The value element, as the editor reads a step property every step has (TS.CustomResults).
		PropertyObjectElement_IgnoreIfNotExists = Value,
	}

	public enum PropertyObjectFileTypes
	{
		FileType_SequenceFile = 0,
		FileType_TypePaletteFile = 1,
		kFileType_TypePaletteFile = FileType_TypePaletteFile,
		FileType_StationGlobalsFile = 2,
		FileType_UsersFile = 3,
		PathControlsFileType = 4,
		PropObjFile_SequenceFileWithCallbacks = 5,
		PropertyObjectFileType_Properties = 6,
		PropertyObjectFileType_SeqEdUserSettings = 7,
		kPropertyObjectFileType_Seqedit = PropertyObjectFileType_SeqEdUserSettings,
		PropertyObjectFileType_UserInterface = 8,
		kPropertyObjectFileType_NoSave = 9,
		kPropertyObjectFileType_Workspace = 10,
		// The adapter configuration file is named by the member Mono's ToString gives (of the three, the one declared in
		// the middle).
		ConfigFileType = 11,
		FileType_AdapterConfigFile = ConfigFileType,
		PropObjFile_Config = ConfigFileType,
		peotUserDialogs = 12,
	}

	[Flags]
	public enum PropertyObjectFlags
	{
		Hidden = 0x8,
		IsHidden = Hidden,
	}

	[Flags]
	public enum PropertyObjectOptions
	{
		ClearModified = 0x10000,
		ThrowOnError = 0x20000,
		ThrowOnErrorOrNull = 0x40000,
	}

	[Flags]
	public enum PropertyObjectReturnTypes
	{
		kPropertyObjectReturn_CreateMissingIntermediate = 0x1,
		kPropertyObjectReturn_CreateMissingProperty = 0x2,
	}

	[Flags]
	public enum PropertyOptions
	{
		NoOptions = 0,
		PropOption_NoOptions = NoOptions,
		PropOption_InsertIfMissing = 0x1,
		PropOption_DeleteIfExists = 0x2,
		PropOption_DoNothingIfExists = 0x4,
		PropOption_NotOwning = 0x8,
		PropOption_CopyAllFlags = 0x10,
		PropOption_DoNotShareProperties = 0x20,
	}

	public enum PropertyRepresentations
	{
		None = 0,
		PropRep_None = None,
		PropRepType_None = None,
		PropType_Void = None,
		Number = 1,
		DoubleFloat = Number,
		Float64 = Number,
		PropRep_Double = Number,
		PropRep_Float64 = Number,
		PropRepType_Number = Number,
		PropType_Number64 = Number,
		PropertyObjectRepFloat64 = Number,
		PropertyRepresentation_Double = Number,
		kRepresentationFloat64 = Number,
		Int64 = 2,
		PropRepType_Integer64 = Int64,
		PropRep_I64 = Int64,
		PropRep_Int64 = Int64,
		PropRep_Integer64 = Int64,
		PropRep_SignedInt64 = Int64,
		PropRep_SignedInteger64 = Int64,
		PropType_Int64 = Int64,
		PropertyObjectRepInt64 = Int64,
		PropertyRepresentation_Signed_Integer = Int64,
		SignedInteger = Int64,
		kPropRep_I64 = Int64,
		kRepresentationSigned64 = Int64,
		UInt64 = 3,
		PropRepType_UnsignedInteger64 = UInt64,
		PropRep_U64 = UInt64,
		PropRep_UInt64 = UInt64,
		PropRep_UnsignedInt64 = UInt64,
		PropRep_UnsignedInteger64 = UInt64,
		PropType_UInt64 = UInt64,
		PropertyObjectRepUInt64 = UInt64,
		PropertyRepresentation_Unsigned_Integer = UInt64,
		UnsignedInteger = UInt64,
		kPropRep_U64 = UInt64,
		kRepresentationUnsigned64 = UInt64,
		PropRep_ComplexNumberRectangular = 4,
		PropRep_NIComplexNumberRectangular = PropRep_ComplexNumberRectangular,
	}

	[Flags]
	public enum PropertyValueTypeFlags
	{
		PropValTypeFlag_String = 0x1,
		PropValTypeFlag_Number = 0x4,
	}

	public enum PropertyValueTypes
	{
		PropValType_Unknown = 0,
		PropValType_Void = PropValType_Unknown,
		PropertyValueTypeNone = PropValType_Unknown,
		kPropValTypeNone = PropValType_Unknown,
		kPropertyValueTypeNone = PropValType_Unknown,
		PropValType_Number = 1,
		Number = PropValType_Number,
		PropValType_Double = PropValType_Number,
		PropertyValueType_Number = PropValType_Number,
		kPropValTypeNumber = PropValType_Number,
		kPropValType_Number = PropValType_Number,
		kTSPropValueType_Number = PropValType_Number,
		PropValType_String = 2,
		String = PropValType_String,
		PropertyValueTypeString = PropValType_String,
		PropertyValueType_String = PropValType_String,
		kPropValTypeString = PropValType_String,
		kPropValType_String = PropValType_String,
		kTSPropValueType_String = PropValType_String,
		PropValType_Boolean = 3,
		Boolean = PropValType_Boolean,
		PropertyValueType_Boolean = PropValType_Boolean,
		kPropValType_Boolean = PropValType_Boolean,
		PropValType_Container = 4,
		Container = PropValType_Container,
		PropType_Container = PropValType_Container,
		PropertyValueTypeSubProperties = PropValType_Container,
		PropertyValueType_Container = PropValType_Container,
		kPropValType_Container = PropValType_Container,
		kPropertyValueTypeContainer = PropValType_Container,
		PropValType_Array = 5,
		PropType_Array = PropValType_Array,
		PropertyValueTypeArray = PropValType_Array,
		kPropValTypeArray = PropValType_Array,
		kPropValType_Array = PropValType_Array,
		kPropertyValueTypeArray = PropValType_Array,
		PropValType_PropertyObjectArray = PropValType_Array,
		PropValType_Reference = 6,
		Reference = PropValType_Reference,
		Object = PropValType_Reference,
		PropValType_Object = PropValType_Reference,
		PropertyValueType_Reference = PropValType_Reference,
		kPropValType_Reference = PropValType_Reference,
		kPropValType_PropertyObjectReference = PropValType_Reference,
		PropValType_ActiveXData = PropValType_Reference,
		PropValType_Enum = 7,
		PropertyValueType_Enum = PropValType_Enum,
		kPropValType_Enum = PropValType_Enum,
		kPropValType_Enumeration = PropValType_Enum,
		tsPropValType_Enum = PropValType_Enum,
		// The sweep code's spelling for an enumeration's value type.
		PropValType_I32 = PropValType_Enum,
		kTSPropValueType_NumericEnum = PropValType_Enum,
		PropValType_NamedType = 8,
		PropValType_OpaqueExpression = 9,
		RadioButtons = 10,
		kPropertyValueTypeFile = 11,
	}

	[Flags]
	public enum PropertyValueTypesFlags
	{
		PropValType_Step = 0x1,
	}

	public enum ResultRecordingOptions
	{
		ResultRecordingOption_Disabled = 0,
		ResultRecordingOption_Enabled = 1,
		ResultRecordingOption_EnabledAndOverrideSequenceSetting = 2,
	}

	public enum SequenceFileTypes
	{
		SeqFileType_Normal = 0,
		SF_ProcessModel = 1,
		SeqFileType_ModelSeqFile = SF_ProcessModel,
	}

	public enum SequenceTypes
	{
		SeqType_Normal = 0,
		kSequenceTypeMainSequence = SeqType_Normal,
		SeqType_Callback = 1,
		kSequenceTypeCallbackSequence = SeqType_Callback,
		SeqType_ExeEntryPoint = 2,
		SeqType_CfgEntryPoint = 3,
		SeqType_Reserved = 4,
		kSequenceTypeFinallySequence = 5,
		kSequenceTypeSetupCleanup = 6,
	}

	[Flags]
	public enum SourceControlActionOptions
	{
		OPT_JUST_SELECTED_FILES = 0x1,
	}

	public enum SourceControlCommands
	{
		SCC_GET = 0,
		SCC_CHECKIN = 1,
		SCC_CHECKOUT = 2,
		SCC_UNDO_CHECKOUT = 3,
		SCC_SYNC = 4,
		SCC_RENAME = 5,
		SCC_DELETE_FROM_WORKAREA = 6,
		SCC_OVERWRITE = 7,
	}

	public enum StepGroups
	{
		StepGroup_Setup = 0,
		StepGroup_Main = 1,
		StepGroup_Cleanup = 2,
	}

	public enum StepTypeCategories
	{
		Action = 0,
		Test = 1,
	}

	public enum SweepErrorType
	{
		SweepErrorType_Error = 0,
		kError = SweepErrorType_Error,
		Warning = 1,
		kWarning = Warning,
	}

	public enum SwitchExecLifetimes
	{
		SwitchExecLifetime_Step = 0,
		SwitchExecLifetime_Sequence = 1,
		SwitchExecLifetime_Thread = 2,
		SwitchExecLifetime_Execution = 3,
		SwitchExecLifetime_Manual = 4,
	}

	public enum SwitchExecMulticonnectModes
	{
		SwitchExecMulticonnectMode_Default = 0,
		SwitchExecMulticonnectMode_None = 1,
		SwitchExecMulticonnectMode_Multiconnect = 2,
	}

	public enum SwitchExecOperationOrders
	{
		SwitchExecOperationOrder_DisconnectBeforeConnect = 0,
		SwitchExecOperationOrder_DisconnectAfterConnect = 1,
	}

	public enum SwitchExecOperations
	{
		SwitchExecOperation_Connect = 0,
		SwitchExecOperation_Disconnect = 1,
		SwitchExecOperation_ConnectDisconnect = 2,
		SwitchExecOperation_DisconnectAll = 3,
	}

	public enum TSError
	{
		TS_Err_NoError = 0,
		TS_OK = TS_Err_NoError,
		TS_Success = TS_Err_NoError,
		TE_OK = TS_Err_NoError,
		kTSErr_Success = TS_Err_NoError,
		kTSErr_Eng_EMPTY_EXPRESSION = -17000,
		tsErrSubSequenceNotFound = -17001,
		tsErrNoSuchCallback = -17002,
		tsErrCannotInvokeHost = -17003,
		kTS_ErrDotNetValueFailedAssemblyValidation = -17004,
		TS_ExampleModuleBadValue = -17005,
		SE_DIAG_RESULT_FILE_ERROR = -17006,
		LVNXGADAPTER_INVALID_ARRAY_MAPPING = -17007,
		StepLVE_DiagramMustBeConsistentWithClustersTerminalMapping = -17008,
	}

	public enum TestStandAbsolutePathOptions
	{
		CommonDirectory = 0,
		UserConfigurationDirectory = 3,
	}

	public enum TestStandPaths
	{
		TestStandPath_TestStand = 0,
		kTestStandDir = TestStandPath_TestStand,
		TestStandPath_Bin = 1,
		TestStandBin = TestStandPath_Bin,
		TestStandPath_Components = 2,
		TestStandPath_Config = 3,
		TestStandPath_SequenceFiles = 4,
		TestStandPath_SystemDir = 5,
		TestStandPath_TSUIFolder = 6,
		TestStandPaths_UserDir = 7,
		tsPublicDir = TestStandPaths_UserDir,
		tsGlobalPublicDir = 8,
		ApplicationData = 9,
		tsCommonAppDataDir = ApplicationData,
		tsGlobalCommonAppDataDir = 10,
		tsLocalAppDataDir = 11,
		tsGlobalLocalAppDataDir = 12,
		TestStandLocalCache = 13,
		AdminCurrentVersion = 14,
		AdminIcons = 15,
		PublicIcons = 16,
		kPropertyLoaderPlugin = 17,
		tsTargetPublicDir = 18,
		tsTargetGlobalPublicDir = 19,
	}

	public enum TokenCode
	{
		IntInt = 0,
		LongInt = 1,
		DoubleInt = 2,
		FloatingPointInt = 3,
		ImaginaryDoubleInt = 4,
		ImaginaryIntInt = 5,
		DateTimeInt = 6,
		StringInt = 7,
		IdentifierInt = 8,
		PlusInt = 9,
		MinusInt = 10,
		kNumber = 11,
	}

	public enum TypeCategories
	{
		TypeCategory_PropertyObject = 0,
		kTCCustomType = TypeCategory_PropertyObject,
		TypeCategory_Standard = 1,
		kTCBuiltIn = TypeCategory_Standard,
		TypeCategory_CustomDataTypes = 2,
		TypeCategory_StepType = 3,
		kTCStepType = TypeCategory_StepType,
		TypeCategory_TypePalette = 4,
	}

	public enum TypeConflictHandlerTypes
	{
		ConflictHandler_Prompt = 0,
		Prompt = ConflictHandler_Prompt,
		RenameTypes = 1,
		RenameAndLoadTypeConflictHandler = RenameTypes,
		AbortFileImportTypeConflictHandlerType = 2,
		TCHT_ConvertVariantsToStrings = 3,
		TCHT_UseOldTypesInVariablesCollections = 4,
		TCHT_UseOldTypesWithWarning = 5,
		TypeConflictCopyType = 6,
	}

	public enum TypeVersionAutoIncrement
	{
		TypeVersionAutoIncrement_Disable = 0,
	}

	public enum UIMessageCodes
	{
		UIMsg_ModalDialog = 30,
		UIMsg_StepEditDo = 31,
		UIMsg_EditCommandExecuted = 32,
	}

	public enum WindowActivationOptions
	{
		WinActOption_None = 0,
		WinActOption_ActivateWhenStepCompletes = 1,
		WinActOption_IfActiveReactivateWhenStepCompletes = 2,
	}


	public enum WorkspaceObjectTypes
	{
		TYPE_FILE = 0,
		TYPE_FILE_CONTROL = 1,
		TYPE_FOLDER = 2,
		TYPE_PROJECT = 3,
		TYPE_PROPERTY_OBJECT_FILE = 4,
	}

	public enum WriteFileFormat
	{
		CurrentVersion = 0,
		WriteFileFormat_XML = CurrentVersion,
		WriteFile_Xml = CurrentVersion,
		Version40 = 1,
		Version41 = 2,
		Version42 = 3,
		Version2010 = 4,
		Version2012 = 5,
		Version2013 = 6,
		Version2014 = 7,
		Version2016 = 8,
		Version2017 = 9,
		Version2019 = 10,
		Version2020 = 11,
		WriteFileFormat_Ini = 12,
	}

	// Evaluation types beyond the value types: any property object, or a variable (something that can be assigned).
	public static class EvaluationTypeConstants
	{
		public const int TS_EvaluationType_PropertyObject = 0x100000;
		public const int TS_EvaluationType_Variable = 0x200000;
	}

	public static class ExpressionCompilationOptions
	{
		public const int AllowValueChangesAfterExpressionIsSaved = 1;
	}

	public enum PreconditionBuilderOptionBits
	{
		PRECONDBUILDER_NONE = 0,
		PRECONDBUILDER_READONLY = 1,
	}

	public enum ValidateExpressionOptions
	{
		eValidate_AllowEmpty = 1,
		eValidate_PermitQualifiedRuntimeReference = 2,
	}

	// The Windows file dialog's flags, as plain ints.
	public static class WinFileDialogFlags
	{
		public const int OFN_HIDEREADONLY = 0x4;
		public const int OFN_FILEMUSTEXIST = 0x1000;
	}

	// The CSV output stream's open modes; the code lists these fields by reflection.
	public static class FileOpenModes
	{
		public const int FileOpenMode_NoOptions = 0;
		public const int FileOpenMode_Truncate = 1;
		public const int FileOpenMode_Append = 2;
		public const int FileOpenMode_Uniquify = 4;
	}

	public enum ResultExpressionOptions
	{
		AllowEmpty = 1,
	}

	public enum GotoLocationFlags
	{
		kGotoLocationFlag_NewFile = 16,
	}

	public enum DlgOpenAdditionalFlags
	{
		DlgOpenAdditionalFlags_ShowLLBFiles = 32,
	}
}
