// Stand-in for the engine's module adapters API (can't be had here): the enums of the adapters' modules, calls and parameters.
using System;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	public enum ActiveXMemberTypes
	{
		ActiveXMemberType_Unknown = 0,
	}
	public enum CVIModuleTypes
	{
		CVIModuleType_DLL = 0,
		CVIModuleType_Lib = 1,
		CVIModuleType_Obj = 2,
		CVIModuleType_Source = 3,
	}
	public enum CVIParameterCategories
	{
		CommonCParameterCategoryDefault = 0,
		CVIParamCategory_Void = 1,
		CVIParameterCategory_Bool32Array = 2,
		CVIParameterCategory_Bool32Value = 3,
		CVIParameterCategory_ByteArray = 4,
		CVIParameterCategory_ByteValue = 5,
		CVIParameterCategories_CArray = 6,
		CVIParameterCategories_CArrayPointer = 7,
		CVIParameterCategories_CArrayPointerwSize = 8,
		CVIParameterCategories_CConstArrayPointer = 9,
		CVIParameterCategory_CharacterArray = 10,
		CVIParameterCategory_CharacterValue = 11,
		CVIParamCategory_CStruct = 12,
		CVIParamCategory_CStructArray = 13,
		CVIParameterCategory_DoubleArray = 14,
		CVIParameterCategory_DoubleValue = 15,
		CVIParamCategory_Enum = 16,
		CVIParamCategory_EnumArray = 17,
		CVIParameterCategory_IntegerArray = 18,
		CVIParameterCategory_IntegerValue = 19,
		CVIParamCategory_Numeric = 20,
		CVIParamCategory_NumericArray = 21,
		CVIParamCategory_Object = 22,
		CVIParamCategory_ObjectArray = 23,
		CVIParamCategory_Pointer = 24,
		CVIParameterCategory_ShortIntegerArray = 25,
		CVIParameterCategory_ShortIntegerValue = 26,
		CVIParameterCategory_SignedByteArray = 27,
		CVIParameterCategory_SignedByteValue = 28,
		CVIParamCategory_String = 29, CVIParameterCategories_String = 29,
		CVIParamCategory_StringArray = 30, CVIParameterCategory_StringArray = 30,
		CVIParameterCategory_StringValue = 31,
		CVIParamCategory_TestData = 32,
		CVIParamCategory_TestError = 33,
	}
	public enum CommonCParameterPassOptions
	{
		CParamPass_ByConst = 0,
		CParamPass_ByConstPointer = 1,
		CParamPass_ByConstReference = 2,
		CParamPass_ByPointer = 3,
		CParamPass_ByReference = 4,
		CParamPass_ByVal = 5, CommonCParameterIsByValue = 5,
	}
	public enum CommonCParameterResultActions
	{
		CParamResult_NoAction = 0,
		CParamResult_SetErrorIfNegative = 1,
		CParamResult_SetErrorIfNotZero = 2,
		CParamResult_SetErrorIfPositive = 3,
		CParamResult_SetErrorIfZero = 4,
	}
	public enum CommonCParameterTypes
	{
		CParamType_IUnknown = 0,
		CommonCParameterTypeVoid = 1,
		CParamType_COMInterface = 2,
		CParamType_CString = 3,
		CParamType_CStringBuffer = 4,
		CParamType_CVIHandle = 5,
		CParamType_Float32 = 6,
		CParamType_Float64 = 7,
		CParamType_IDispatch = 8,
		CParamType_Int16 = 9,
		CParamType_Int32 = 10,
		CParamType_Int64 = 11,
		CParamType_Int8 = 12,
		CParamType_UInt16 = 13,
		CParamType_UInt32 = 14,
		CParamType_UInt64 = 15,
		CParamType_UInt8 = 16,
		CParamType_UnicodeString = 17,
		CParamType_UnicodeStringBuffer = 18,
	}
	[Flags] public enum CommonCParameterUnknownInfoFlags
	{
		CommonCParameterUnknownInfo_None = 0,
	}
	public enum DllParameterCategories
	{
		CommonCParameterCategoryDefault = 0,
		DllParameterCategory_Unknown = 1,
		DllParamCategory_Void = 2,
		DllParameterCategory_Bool32Array = 3,
		DllParameterCategory_Bool32Value = 4,
		DllParamCategory_Boolean = 5,
		DllParamCategory_BooleanArray = 6,
		DllParamCategory_bstr_t = 7,
		DllParameterCategory_ByteArray = 8,
		DllParameterCategory_ByteValue = 9,
		DllParameterCategories_CArray = 10,
		DllParameterCategories_CArrayPointer = 11,
		DllParameterCategories_CArrayPointerwSize = 12,
		DllParameterCategories_CConstArrayPointer = 13,
		DllParameterCategories_CConstArrayPointerwSize = 14,
		DllParameterCategory_CharacterArray = 15,
		DllParameterCategory_CharacterValue = 16,
		DllParamCategory_CNiBoolVector = 17,
		DllParamCategory_CNiComplex = 18,
		DllParamCategory_CNiComplexVector = 19,
		DllParamCategory_CNiMatrix = 20,
		DllParamCategory_CNiString = 21,
		DllParamCategory_CNiStringVector = 22,
		DllParamCategory_CNiVector = 23,
		DllParamCategory_CString = 24,
		DllParamCategory_CStringArray = 25,
		DllParamCategory_CStruct = 26,
		DllParamCategory_CStructArray = 27,
		DllParameterCategory_DoubleArray = 28,
		DllParameterCategory_DoubleValue = 29,
		DllParamCategory_Enum = 30,
		DllParamCategory_EnumArray = 31,
		DllParameterCategory_IntegerArray = 32,
		DllParameterCategory_IntegerValue = 33,
		DllParamCategory_Numeric = 34,
		DllParamCategory_NumericArray = 35,
		DllParamCategory_Object = 36,
		DllParamCategory_ObjectArray = 37,
		DllParamCategory_Pointer = 38,
		DllParameterCategory_ShortIntegerArray = 39,
		DllParameterCategory_ShortIntegerValue = 40,
		DllParameterCategory_SignedByteArray = 41,
		DllParameterCategory_SignedByteValue = 42,
		DllParamCategory_String = 43, DllParameterCategories_String = 43,
		DllParamCategory_StringArray = 44, DllParameterCategory_StringArray = 44,
		DllParameterCategory_StringValue = 45,
		DllParamCategory_TSObject = 46,
		DllParameterCategory_UnknownValue = 47,
	}
	[Flags] public enum DotNetCallFlags
	{
		Static = 1,
	}
	[Flags] public enum DotNetClassSelectorFlags
	{
		dotNetClassPublic = 1,
	}
	[Flags] public enum DotNetMemberSelectorFlags
	{
		dotNetMembersPublic = 1,
	}
	[Flags] public enum DotNetModuleAssemblyLocations
	{
		kDotNetModuleAssemblyLocationUnresolved = 0,
		DotNetModuleAssemblyLocation_File = 1,
		DotNetModuleAssemblyLocation_GAC = 2,
		dotNetModuleAssemblyLocAll = 3,
	}
	public enum DotNetModuleMemberTypes
	{
		DotNetMember_CallMethod = 0,
		kDotNetModuleMemberDelegate = 1,
		DotNetMember_DoNotCall = 2,
		Field = 3,
		kDotNetModuleMemberNamespace = 4,
		DotNetMember_GetProperty = 5, kDotNetModuleMemberPropertyGet = 5,
		DotNetMember_SetProperty = 6, kDotNetModuleMemberPropertySet = 6,
	}
	[Flags] public enum LVModuleViCallOptions
	{
		Idle = 4,
	}
	[Flags] public enum ReloadPrototypeFlags
	{
		kReloadPrototypeKeepParameterData = 1,
	}
	public static class DotNetParameterDirection
	{
		public const int OutReturn = 4;
	}
	[Flags] public enum DotNetParameterFlags
	{
		kDotNetParameterHasDefaultValue = 1,
		kDotNetParameterIsArray = 2,
		ParamArray = 4,
	}
	public enum DotNetParameterTypes
	{
		Class = 1,
		kDotNetValueArrayParameter = 2,
		kDotNetValueDotNetObjectParameter = 3,
		kDotNetValueEnum = 4,
		kDotNetValueStruct = 5,
	}
	public enum HTBasicWorkingDirTypes
	{
		HTBasicWorkingDir_AdapterDefault = 0,
		HTBasicWorkingDir_DoNotChange = 1,
		HTBasicWorkingDir_HTBasicServer = 2,
		HTBasicWorkingDir_Specify = 3,
		HTBasicWorkingDir_SubroutineFileDir = 4,
	}
	public enum ImportVITypes
	{
		ImportAnyVI = 0,
		ImportNoVI = 1,
		ImportVI_InstantiateDefault_ClassIOPropertyNodeVI = 2,
		ImportVI_InstantiateDefault_IOPropertyNodeVI = 3,
	}
	public enum LabVIEWCallTypes
	{
		LabVIEWCallType_ClassMethod = 0,
		LabVIEWCallType_LoadVI = 1,
		LabVIEWCallType_Method = 2,
		LabVIEWCallType_StaticLVClassMethod = 3,
		StaticVIRef = 4,
		StaticVIRef_Property = 5,
		LabVIEWCallTypes_VILib = 6,
		VIM_Simple = 7,
		LVCallType_VI_Call = 8, LabVIEWCallType_VI = 8, VI = 8,
		LVCallType_Class_Member_Call = 9, ClassMember = 9, LabVIEWCallType_ClassMember = 9,
		LVCallType_Property_Node_Call = 10, LabVIEWCallType_PropertyNode = 10, PropertyNode = 10,
	}
	public enum LabVIEWModuleOverrideOptions
	{
		LabVIEWModuleOverrideOptions_None = 0, LabVIEWModuleOverrideOptions_NoOverride = 0,
		LabVIEWModuleOverrideOptions_Always = 1,
		LabVIEWModuleOverrideOptions_OverrideAll = 2,
		LabVIEWModuleOverrideOptions_ProjectSessionOnly = 3,
		LabVIEWModuleOverrideOptions_UseLocal = 4,
	}
	public enum LabVIEWModuleOverrideTypes
	{
		LabVIEWModuleOverrideTypes_None = 0, None = 0,
		LabVIEWModuleOverrideTypes_Binary = 1, OverrideBinary = 1, LabVIEWModuleOverride_BinaryFile = 1, VirtualInstrumentBinaries = 1,
	}
	public enum LabVIEWNXGParameterCategories
	{
		kCategoryDefault = 0,
		BLVParamCatUnused = 1,
		LabVIEWNXGParameterCategories_Undefined = 2, LabVIEWNXGParameter_UnknownOrNone = 2,
		LabVIEWNXG_array = 3, kCategoryArray = 3, kLabVIEWNXGParameterCategoryArray = 3,
		LabVIEWNXG_array_element = 4,
		LabVIEWNXGParameterCategories_BooleanArray = 5,
		kCategoryBooleanArray1d = 6,
		LabVIEWNXGParameterCategories_Cluster = 7, LabVIEWNXGParameter_Cluster = 7, kLabVIEWNXGParameterCategoryCluster = 7,
		LabVIEWNXGParameter_ClusterArray = 8,
		kLabVIEWNXGParameterCategoryClusterWithRecursiveReferenceArray = 9,
		LabVIEWNXGParameterCategories_Complex = 10, LabVIEWNXGParameter_Complex = 10, kLabVIEWNXGParameterCategoryComplex = 10,
		LabVIEWNXGParameterCategories_ComplexArray = 11, LabVIEWNXGParameter_ComplexArray = 11,
		kCategoryComplexNumericArray1d = 12,
		LabVIEWNXG_custom_array = 13,
		LabVIEWNXG_custom_array_element = 14,
		LabVIEWNXGParameterCategories_CustomCluster = 15,
		LabVIEWNXGParameterCategories_CustomClusterArray = 16,
		LabVIEWNXGParameterCategories_CustomNumericArray = 17,
		LabVIEWNXGParameter_DAQmxArray = 18,
		LabVIEWNXGParameterCategories_DBLArray = 19,
		LabVIEWNXG_default_array = 20,
		LabVIEWNXG_default_array_element = 21,
		BLVParamCatDefaultValue = 22,
		LabVIEWNXGParameter_EnumArray = 23,
		ErrorIn = 24,
		ExecutionOption = 25,
		LabVIEWNXGParameterCategories_I16Array = 26,
		LabVIEWNXGParameterCategories_I32Array = 27,
		LabVIEWNXGParameterCategories_I8Array = 28,
		LabVIEWNXGParameterCategory_InputParameter = 29,
		LabVIEWNXGParameterCategory_IOParameter = 30,
		lvvlabVIEWString = 31,
		LabVIEWNXGParameterCategories_NumericArray = 32,
		kCategoryNumericArray1d = 33,
		kCategoryNumericArray2d = 34,
		LabVIEWNXGParameterCategory_OutputParameter = 35,
		LabVIEWNXG_override_array = 36,
		LabVIEWNXG_override_array_element = 37,
		LabVIEWNXGParameterCategory_PassByReference_InputParameter = 38,
		LabVIEWNXGParameterCategories_Path = 39,
		LabVIEWNXGParameterCategories_PathArray = 40, LabVIEWNXGParameter_PathArray = 40,
		kCategoryPathArray1d = 41,
		kLabVIEWNXGParameterCategoryPathControl = 42,
		LabVIEWNXGParameterCategories_RefnumArray = 43,
		kCategoryRepeatedBlock = 44,
		LabVIEWNXGParameter_Scalar = 45,
		LabVIEWNXGParameter_ScalarArray = 46,
		LabVIEWNXGParameterCategories_SGLArray = 47,
		LabVIEWNXGParameterCategories_StringArray = 48,
		LabVIEWNXG_structure = 49,
		LabVIEWNXGParameterCategories_TimeArray = 50,
		LabVIEWNXGParameterCategories_U16Array = 51,
		LabVIEWNXGParameterCategories_U32Array = 52,
		LabVIEWNXGParameterCategories_U8Array = 53,
		LabVIEWNXGParameter_Variant = 54, kCategoryVariant = 54,
		LabVIEWNXGParameter_VariantArray = 55,
		LabVIEWNXGParameterCategories_WaveformArray = 56, LabVIEWNXGParameter_WaveformArray = 56,
		kCategoryWaveformArray1d = 57,
	}
	public enum LabVIEWNXGParameterDirections
	{
		LabVIEWNXGParameterDirections_Out = 0,
		LabVIEWNXGParameterDirections_In = 1, BLVParamDirInput = 1, Input = 1, ParameterDirectionInput = 1, kLabVIEWNXGParameterInput = 1,
	}
	public enum LabVIEWNXGParameterTypes
	{
		LabVIEWNXGParameterTypes_Undefined = 0, LabVIEWNXGParameterTypes_UnknownOrNone = 0, BLVParamTypeUnknown = 0,
		kCluster = 1,
		LabVIEWNXG_complex = 2,
		LabVIEWNXGParameterTypes_DoubleWaveform = 3,
		LabVIEWNXGParameterTypes_ExtendedWaveform = 4,
		LabVIEWNXGParameterTypes_File = 5,
		LabVIEWNXGParameterTypes_Int16 = 6,
		LabVIEWNXGParameterTypes_Int32 = 7,
		LVData = 8,
		LabVIEWNXGParameterTypes_Path = 9,
		LabVIEWNXGParameterTypes_SGL = 10,
		LabVIEWNXGParameterTypes_SingleWaveform = 11,
		LabVIEWNXGParameterTypes_VIReferenceInput = 12,
		LabVIEWNXGParameterTypes_VIReferenceOutput = 13,
	}
	public enum LabVIEWNXGParameterWireRequirements
	{
		Unwired = 0,
	}
	public enum LabVIEWNXGProjectItemTypes
	{
		LabVIEWNXGProjectItemType_VirtualInstrument = 0,
		LabVIEWNXGProjectItemType_CodeModule = 1, projectItemModule = 1,
	}
	public enum LabVIEWNXGServerTypes
	{
		LVNXGServerDev = 0,
		LVNXGServerRTE = 1,
	}
	// The property node dialog converts these by value to and from its own directions (In, Out, Default).
	public enum LabVIEWNodePropertyDirections
	{
		LabVIEWInPropertyDirection = 0,
		LabVIEWOutPropertyDirection = 1,
		LabVIEWDefaultPropertyDirection = 2,
	}
	public enum LabVIEWParameterCategories
	{
		LabVIEW1DArray = 0,
		LabVIEW1DArrayElement = 1,
		LabVIEW2DArray = 2,
		LabVIEW2DArrayElement = 3,
		LabVIEW3DArray = 4,
		LabVIEW3DArrayElement = 5,
		LabVIEW4DArray = 6,
		LabVIEW4DArrayElement = 7,
		LabVIEW5DArray = 8,
		LabVIEWParameterArray = 9, LabVIEWParameterCategory_Array = 9,
		LabVIEWParameterCategory_BooleanArray = 10, LabVIEWParameterCategory_LabVIEWBooleanArray = 10,
		BooleanArrayType = 11,
		BooleanType = 12,
		Cluster = 13, LabVIEWCluster = 13, LabVIEWParameterCategories_Cluster = 13, LabVIEWParameterCategory_Cluster = 13, LabVIEWParameterCategory_LabVIEWCluster = 13,
		Cluster1DArray = 14,
		Cluster1DGrowableArray = 15,
		Cluster2DArray = 16,
		LabVIEWParameterCategory_ClusterArray = 17, LabVIEWParameterCategory_LabVIEWClusterArray = 17,
		ClusterElement = 18,
		Complex = 19,
		ComplexArray = 20,
		ComplexN_DArray = 21,
		LabVIEWParameterCategories_DBLArray = 22,
		DigitalDataArray = 23,
		DigitalWaveformArray = 24,
		EnumArray = 25,
		ErrorType = 26,
		LabVIEWParameterCategories_I16Array = 27,
		LabVIEWParameterCategories_I32Array = 28,
		LabVIEWParameterCategories_I8Array = 29,
		LabVIEWParameterCategories_I64Array = 53,
		LabVIEWParameterCategory_InputOutput = 30,
		LabVIEWParameterCategory_InputOutputConnector = 31,
		LabVIEWParameterCategory_InputOutputNonCompliant = 32,
		NDArray = 33,
		NDGrowableArray = 34,
		Numeric1DArray = 35,
		Numeric1DGrowableArray = 36,
		Numeric2DArray = 37,
		NumericArray = 38,
		LabVIEWParameterCategory_Output = 39,
		LabVIEWParameterCategory_OutputConnector = 40,
		LabVIEWParameterCategory_OutputNonCompliant = 41,
		Path = 42,
		LabVIEWParameterCategory_Polymorphic = 43,
		LabVIEWParameterCategories_SGLArray = 44,
		StringArray = 45,
		TimestampArray = 46,
		LabVIEWParameterCategories_U16Array = 47,
		LabVIEWParameterCategories_U32Array = 48,
		LabVIEWParameterCategories_U64Array = 49,
		LabVIEWParameterCategories_U8Array = 50,
		LabVIEWParameterCategory_VIReference = 51,
		WaveformArray = 52,
	}
	public enum LabVIEWParameterDirections
	{
		DIR_OUT = 0,
		Source = 1,
		DIR_IN = 2, LabVIEWParamInput = 2, LabVIEWParameterDirectionInput = 2, LabVIEWParameterDirection_Input = 2,
	}
	public enum LabVIEWParameterTypes
	{
		None = 0,
		LabVIEWParameterType_LabVIEWCluster = 1,
		LabVIEWDTCOMPLEXCLUSTER = 2,
		DigitalWaveformPointerType = 3,
		DigitalWaveformType = 4,
		LabVIEWParameterDataType_Other = 5,
		LabVIEWParameterType_LabVIEWPolymorphic = 6,
		RefnumType = 7,
		TDMSFileRefnumType = 8,
		TIElementType = 9,
		VariantType = 10,
		WaveformPointerType = 11,
		WaveformType = 12,
	}
	public enum LabVIEWParameterWireRequirements
	{
		LabVIEWParameterWireRequirementNone = 0,
		LabVIEWIsWireOptional = 1,
	}
	public enum LabVIEWProjectPathTypes
	{
		ProjectPathTypes_Absolute = 0,
		LabVIEWProjectPath_Filename = 1,
		LabVIEWProjectPathTypes_Relative = 2,
	}
	public enum LabVIEWVITypes
	{
		LabVIEWVITypes_None = 0, None = 0, LabVIEWVIType_StandardVI = 0,
		Subroutine = 1,
		vitExpress = 2, LabVIEWExpressVI = 2, LabVIEWVIType_ExpressVI = 2, LabVIEWVIType_LabVIEWExpressVI = 2, LabVIEWVITypes_ExpressVI = 2,
	}
	public enum PythonInterpreterSessionScopes
	{
		PythonInterpreterSessionScope_Global = 0,
		PythonInterpreterSessionScope_ObjectReference = 1,
		PythonInterpreterSessionScope_PerExecution = 2,
		PythonInterpreterSessionScope_PerThread = 3,
	}
	// The step panel reads its operation scope and type combos by position (the orders of EnumerationInfo's lists).
	public enum PythonOperationScopes
	{
		PythonOpScopeModule = 0, PythonOperationScope_Module = 0,
		PythonOpScopeClass = 1, PythonOperationScope_Class = 1,
		PythonOperationScope_ClassInstance = 2, PythonOpScopeInstance = 2,
	}
	public enum PythonOperationTypes
	{
		PythonOperationType_CreateClassInstance = 0, PythonOpInvokePrototype = 0,
		PythonOpCallFunction = 1, PythonOperationType_CallMethod = 1,
		PythonOperationType_GetAttribute = 2, PythonOpGetProperty = 2,
		PythonOperationType_SetAttribute = 3, PythonOpSetProperty = 3,
	}
	public enum PythonParameterCategories
	{
		PythonParamCategory_None = 0,
		PythonParamCategory_Boolean = 1,
		PythonParamCategory_Dispatch = 2,
		PythonParamCategory_Dynamic = 3,
		PythonParamCategory_Enum = 4,
		PythonAdapterParameterCategoryInputOutput = 5,
		PythonParamCategory_List = 6,
		PythonParamCategory_Numeric = 7,
		PythonParamCategory_NumPyArray = 8,
		PythonParamCategory_Object = 9,
		PythonParamCategory_String = 10,
		PythonParamCategory_Tuple = 11,
	}
	public enum SeqCallMultithreadOptions
	{
		SeqCallMultithread_None = 0,
		SeqCallMultithread_NewExecution = 1,
		SeqCallMultithread_NewThread = 2,
		SeqCallMultithread_Remote = 3,
	}
	public enum SeqCallNewExecModelOptions
	{
		SeqCallNewExecModel_None = 0,
		SeqCallNewExecModel_SpecifyModel = 1,
		SeqCallNewExecModel_UseModelOfCurrentFile = 2,
	}
	public enum SeqCallTraceSettings
	{
		SeqCallTrace_Disable = 0,
		SeqCallTrace_Enable = 1,
		SeqCallTrace_UseCurrent = 2,
		SeqCallTrace_UseExecutionSetting = 3,
	}
	public enum SeqCallWaitForExecOptions
	{
		SeqCallWait_BeforeNextStep = 0,
		SeqCallWait_DoNotWait = 1,
		SeqCallWait_EndOfSequence = 2,
	}
	/// <summary>
	/// These eight enums declare no members in this stub, so the only value they can hold is one
	/// cast from a number, such as the default 0, whereas the engine's enums of the same names list
	/// named values.
	/// </summary>
	public enum LabVIEWNXGNodePropertyDirections { }
	public enum LabVIEWNodeOperationModes { }
	public enum ActiveXModuleCreateOptions { }
	public enum ActiveXModuleMemberTypes { }
	public enum CommonCVerifyPrototypeResults { }
	public enum LabVIEWNXGNodeOperationModes { }
	public enum DllCodeCreationTargets { }
	public enum CPUAffinityForNewThreadOptions { }
}
