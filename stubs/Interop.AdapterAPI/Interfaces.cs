// Stand-in for the engine's module adapters API (can't be had here): the adapter, module, call and parameter interfaces.
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	public interface LabVIEWAdapter
	{
		string CurrentLabVIEWServerVersion { get; }
		bool IsCurrentLabVIEWServerAnEditor { get; }
		bool IsLabVIEWActiveXServerConnectionValid { get; }
		LabVIEWModuleOverrideOptions OverrideModuleOptions { get; set; }
		void Initialize();
		void DisplayHelpForNodeProperty(string libraryName, string genericType, string classDataName, string propertyDataName, string propertyUniqueID);
		bool FileExistsInLLB(string path);
		void GetNodeLibraries(out string[] libraryNames, out string[] genericTypes, out string[] genericTypeNames);
		void GetClassesForNodeLibrary(string libraryName, string genericType, out string[] longNames, out string[] dataNames);
		void GetPropertiesForNodeClass(string libraryName, string genericType, string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options);
		void GetPropertiesForLabVIEWClass(string libraryName, string genericType, string projectPath, string classPath, out string classLongName, out string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options);
		PropertyObject GetExpressVIMenuStructure(bool refresh, int parentWindow);
		string[] GetMemberNames(string projectPath, string classPath);
		string GetVINamespace(string viPath);
		string GetVIVersion(string viPath);
		bool IsExpressVI(string viPath, out string expressVIName);
	}

	public interface LabVIEWNXGAdapter
	{
		bool AutoBuildComponentOutput { get; set; }
		bool ValidateGLLPath { get; set; }
		LabVIEWNXGServerTypes ServerInfo { get; set; }
		bool IsActiveXServerConnectionValid { get; }
		bool IsCurrentServerAnEditor { get; }
		void Initialize();
		bool IsLabVIEWNXGInstalled(out string version, out string supportedVersion, out string runtimeVersion);
		LabVIEWNXGModule NewModule();
		string[] GetItemsInGLL(string gllPath);
		void GetNodeLibraries(out string[] libraryNames, out string[] genericTypeNames);
		void GetClassesForNodeLibrary(string libraryName, out string[] longNames, out string[] dataNames);
		void GetPropertiesForNodeClass(string className, string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options);
	}

	public interface DotNetAdapter
	{
		void CacheAssemblyInfo(DotNetModuleAssemblyLocations location, string assembly);
		void GetClassNames(DotNetModuleAssemblyLocations location, string assembly, int flags, out string[] classNames, out string[] displayNames);
		void GetMemberNames(DotNetModuleAssemblyLocations location, string assembly, string className, int flags, out string[] signatures, out string[] displayNames);
		bool IsClassValid(DotNetModuleAssemblyLocations location, string assembly, string className);
		string[] GetGACAssemblyStrongNames();
		bool GetStructurePassingEnabled(PropertyObject typeDefinition);
		void SetStructurePassingEnabled(PropertyObject typeDefinition, bool enabled);
		string GetStructureMemberLabel(PropertyObject typeDefinition, string memberName);
		void SetStructureMemberLabel(PropertyObject typeDefinition, string memberName, string label);
	}

	public interface PythonAdapter
	{
		bool DisplayConsoleForInterpreterSessions { get; set; }
		PythonInterpreterSessionScopes InterpreterSessionScope { get; set; }
		string PythonVersion { get; set; }
		string PythonVirtualEnvironmentPath { get; set; }
		string[] GetPythonSearchPaths(string pythonVersion, string virtualEnvironmentPath);
		string[] GetClassNames(string pythonVersion, string virtualEnvironmentPath, string modulePath);
		void GetFunctionAndAttributes(string pythonVersion, string virtualEnvironmentPath, string modulePath, PythonOperationScopes scope, string className, out string[] functionNames, out string[] attributeNames);
		void ValidateModule(string pythonVersion, string virtualEnvironmentPath, string modulePath);
		void ValidatePythonVersionAndVirtualEnvironmentPath(string pythonVersion, string virtualEnvironmentPath);
	}

	public interface DllAdapter
	{
		AdapterCommonC AsCommonCAdapter();
	}

	public interface AdapterCommonC
	{
		DllFunctions GetDllFunctions(string dllPath);
	}

	public interface DllFunctions
	{
		int Count { get; }
		DllFunction this[int index] { get; }
	}

	public interface DllFunction
	{
		string SymbolName { get; }
		string UniqueDisplayName { get; }
	}

	public interface LabVIEWModule
	{
		Module AsModule();
		string VIPath { get; set; }
		LabVIEWVITypes VIType { get; set; }
		bool VIAttached { get; }
		string VIDescription { get; }
		string Namespace { get; set; }
		string ExpressVIName { get; }
		LabVIEWCallTypes CallType { get; set; }
		string CallName { get; set; }
		string ClassPath { get; set; }
		string ProjectPath { get; set; }
		string BuildSpecificationName { get; set; }
		string RemoteHost { get; set; }
		string RemoteVIPath { get; set; }
		bool SpecifyHostByExpression { get; set; }
		int RemoteConnectionTimeout { get; set; }
		int RemotePortNumber { get; set; }
		int VICallOptions { get; set; }
		bool MatchArrayParametersToLabVIEWArrayDimensions { get; set; }
		bool ConfiguredWithOldChecksum { get; }
		string LabVIEWVersionThatWillBeUsedToRunVI { get; }
		string NodeLibraryName { get; set; }
		string NodeLibraryGenericTypeName { get; set; }
		string NodeClassDataName { get; set; }
		bool NodeIgnoresInternalErrors { get; set; }
		bool NodeUsesDataValueReference { get; set; }
		LabVIEWNodeOperationModes NodeOperationMode { get; set; }
		LabVIEWNodeProperties NodeProperties { get; }
		LabVIEWModuleOverrideOptions OverrideModuleOptions { get; set; }
		string OverrideBinaryVIPath { get; set; }
		string OverrideBinaryClassPath { get; set; }
		string OverrideBinaryNamespace { get; set; }
		string OverrideBinaryProjectPath { get; set; }
		string HelpFilePath { get; }
		int HelpContext { get; }
		object HelpPicture { get; }
		object HelpPictureRects { get; }
		bool BuildBinary();
		bool ConvertExpressVIToStandardVI(string viPath);
		bool ConvertToStandardVI(string viPath, int options);
		bool CreateProject();
		bool EditProject();
		bool EditClass();
		bool DisplayParameterMappingDialog(int flags);
		bool DisplaySelectClassFromProjectDialogEx(int globalClassesOnly, LabVIEWModuleOverrideTypes pathType);
		bool DisplaySelectClassMemberFromProjectDialog(int globalClassesOnly);
		bool DisplaySelectMemberFromClassDialog(int globalClassesOnly);
		bool DisplaySelectVIFromProjectDialogEx(LabVIEWProjectPathTypes pathType, LabVIEWModuleOverrideTypes overrideType);
		void FindClassUrlUsingClassPathEx(LabVIEWModuleOverrideTypes overrideType, out string url);
		void FindVIUrlUsingVIPathEx(LabVIEWModuleOverrideTypes overrideType, LabVIEWProjectPathTypes pathType, out string url);
		void GetBinaryBuildSpecifications(out string[] names);
		void GetClassAbsolutePathEx(LabVIEWModuleOverrideTypes overrideType, out string absolutePath);
		void GetVIAbsolutePathEx(LabVIEWModuleOverrideTypes overrideType, out string absolutePath);
		string[] GetProjectUrlPathsForClasses();
		void GetProjectUrlPathsForVIs(LabVIEWProjectPathTypes pathType, out string[] paths);
		void ImportVI(string viPath, ImportVITypes importType, int options);
		bool IsProjectValid(out string description);
		bool ValidateOverrideSettings(int onlyNamesNeedUpdating, out string viOrBuildSpec);
		bool LoadVIInfo();
	}

	public interface LabVIEWNodeProperties
	{
		int Count { get; }
		LabVIEWNodeProperty this[object index] { get; }
		void Clear();
		LabVIEWNodeProperty New(int index, string longName, string dataName, string uniqueID, LabVIEWNodePropertyDirections direction);
	}

	public interface LabVIEWNodeProperty
	{
		string DataName { get; }
		LabVIEWNodePropertyDirections Direction { get; }
		string LongName { get; }
		string UniqueID { get; }
	}

	public interface LabVIEWNXGNodeProperties
	{
		int Count { get; }
		LabVIEWNXGNodeProperty this[object index] { get; }
		void Clear();
		LabVIEWNXGNodeProperty New(int index, string longName, string dataName, string uniqueID, LabVIEWNXGNodePropertyDirections direction);
	}

	public interface LabVIEWNXGNodeProperty
	{
		string DataName { get; }
		LabVIEWNXGNodePropertyDirections Direction { get; }
		string LongName { get; }
		string UniqueID { get; }
	}

	public interface LabVIEWParameterElement
	{
		PropertyObject AsPropertyObject();
		LabVIEWParameterCategories Category { get; }
		LabVIEWParameterTypes Type { get; }
		LabVIEWParameterDirections Direction { get; }
		LabVIEWParameterWireRequirements WireRequirement { get; }
		string ElementCaption { get; }
		string IndexString { get; }
		string TypeDisplayString { get; }
		string DefaultValue { get; }
		string ValueExpr { get; set; }
		bool UseDefaultValue { get; set; }
		bool IsNodeUsingDefault { get; }
		bool PassAsBinaryString { get; set; }
		bool PartiallySpecified { get; }
		int ArrayDimensions { get; }
		EvaluationTypes ValidEvaluationTypes { get; }
		LabVIEWParameterElements Elements { get; }
		LabVIEWParameterElement ArrayElementPrototype { get; }
		LabVIEWParameterElement ComplexRealPartElement { get; }
		LabVIEWParameterElement ComplexImaginaryPartElement { get; }
		PropertyObject[] GetEnumValues();
		string GetArrayIndex(int index, int options);
		int GetDefaultArrayDimensionSize(int dimension);
		bool CreateDefaultArrayElements();
		bool DeleteArrayElements();
		void DeleteArrayElement(int index);
		void InsertArrayElement(int index);
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
		bool ExprClusterTypeMismatch(SequenceContext sequenceContext);
		bool UpdateClusterMapping(SequenceContext sequenceContext);
		bool IsParameterMappingValid(out string reasonNotValid);
	}

	public interface LabVIEWParameter : LabVIEWParameterElement
	{
		string ParameterCaption { get; }
		PropertyObject[] EnumValues { get; }
	}

	public interface LabVIEWParameterElements
	{
		int Count { get; }
		LabVIEWParameterElement this[int index] { get; }
	}

	public interface LabVIEWNXGModule
	{
		Module AsModule();
		string GLLPath { get; set; }
		string ProjectPath { get; set; }
		string QualifiedName { get; set; }
		string ModuleQualifiedName { get; set; }
		string VIDescription { get; }
		int VICallOptions { get; set; }
		string NodeTypeName { get; set; }
		string NodeClassName { get; set; }
		bool NodeIgnoresInternalErrors { get; set; }
		LabVIEWNXGNodeOperationModes NodeOperationMode { get; set; }
		LabVIEWNXGNodeProperties NodeProperties { get; }
		bool BuildComponent();
		bool CreateProject();
		bool EditProject();
		bool DisplaySelectVIDialog(out string qualifiedName, out string gllPath);
		LabVIEWNXGProject GetProjectReference();
		bool GetVIAbsolutePath(out string absolutePath);
		bool HavePropertiesChanged(out int changedCount, int nodeIndex);
		bool IsProjectValid(out string description);
		bool LoadVIInfo();
		bool CreatePropertyNodeVI();
	}

	public interface LabVIEWNXGProject
	{
		string Name { get; }
		LabVIEWNXGProjectItems GetProjectItems();
	}

	public interface LabVIEWNXGProjectItems
	{
		int Count { get; }
		LabVIEWNXGProjectItem Item(int index);
	}

	public interface LabVIEWNXGProjectItem
	{
		string HelpDescription { get; }
		string ModuleQualifiedName { get; }
		string Path { get; }
		string TargetName { get; }
		LabVIEWNXGProjectItemTypes Type { get; }
	}

	public interface LabVIEWNXGParameter
	{
		PropertyObject AsPropertyObject();
		string ParameterName { get; }
		string Description { get; }
		LabVIEWNXGParameterCategories Category { get; }
		LabVIEWNXGParameterTypes Type { get; }
		LabVIEWNXGParameterDirections Direction { get; }
		LabVIEWNXGParameterWireRequirements WireRequirement { get; }
		string TypeDisplayString { get; }
		string DefaultValue { get; }
		string ValueExpr { get; set; }
		bool UseDefaultValue { get; set; }
		bool NodeUsesDefaultValue { get; }
		bool PassAsBinaryString { get; set; }
		bool PartiallySpecified { get; }
		int ArrayDimensions { get; }
		string GetArrayElementIndex { get; }
		EvaluationTypes ValidEvaluationTypes { get; }
		LabVIEWNXGParameters Elements { get; }
		LabVIEWNXGParameter ArrayElementPrototype { get; }
		PropertyObject[] GetEnumValues();
		string GetArrayIndex(int index);
		int GetDefaultArrayDimensionSize(int dimension);
		bool CreateDefaultArrayElements();
		bool DeleteArrayElements();
		void DeleteArrayElement(int index);
		void InsertArrayElement(int index);
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
		bool ExprClusterTypeMismatch(SequenceContext sequenceContext);
		bool UpdateClusterMapping(SequenceContext sequenceContext);
		bool IsParameterMappingValid(out string reasonNotValid);
	}

	public interface LabVIEWNXGParameters
	{
		int Count { get; }
		LabVIEWNXGParameter this[int index] { get; }
	}

	public interface DotNetModule
	{
		string ClassName { get; set; }
		string ClassHelpString { get; }
		bool IsStruct { get; }
		bool UseStepLoadOptions { get; set; }
		string AssemblyWarnings { get; }
		DotNetCalls Calls { get; }
		UnmappedArgumentValues UnmappedConstructorArgumentValues { get; }
		void ClearUnmappedConstructorArgumentValues();
		void GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly);
		void SetAssembly(DotNetModuleAssemblyLocations location, string assembly);
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
	}

	public interface DotNetCalls
	{
		int Count { get; }
		DotNetCall this[int index] { get; }
		DotNetCall New(int index);
		void Clear();
		void Delete(int index);
		void DeleteAllAfterIndex(int index);
	}

	public interface DotNetCall
	{
		int CallIndex { get; }
		string ClassName { get; }
		string ClassHelpString { get; }
		string ClassNameForNextCall { get; }
		string MemberName { get; }
		string MemberHelpString { get; }
		DotNetModuleMemberTypes MemberType { get; }
		DotNetCallFlags MemberFlags { get; }
		string Signature { get; }
		bool IsPrototypeIncompatible { get; }
		DotNetParameters Parameters { get; }
		UnmappedArgumentValues UnmappedArgumentValues { get; }
		void GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly);
		void GetAssemblyForNextCall(out DotNetModuleAssemblyLocations location, out string assembly);
		bool IsCallValid(out string invalidCallDescription);
		bool LoadPrototypeFromSignature(string signature, bool typed, int flags);
		void SetIncompleteSignature(string signature);
		bool ReloadPrototype(int flags);
		bool CreateCode();
		bool EditCode();
	}

	public interface DotNetParameters
	{
		int Count { get; }
		DotNetParameter this[int index] { get; }
	}

	public interface DotNetParameter
	{
		PropertyObject AsPropertyObject();
		string ParameterName { get; }
		DotNetParameterTypes Type { get; }
		string DisplayType { get; }
		int Direction { get; }
		int Flags { get; }
		string HelpString { get; }
		string DefaultValue { get; }
		string ValueExpr { get; set; }
		bool UseDefaultValue { get; set; }
		bool ValueExprIsIgnored { get; }
		bool ValueExprIsOptional { get; }
		bool DisposeObject { get; set; }
		int ArrayDimensions { get; }
		string ArrayDimensionsEx { get; }
		EvaluationTypes ValidEvaluationTypes { get; }
		DotNetParameters Elements { get; }
		PropertyObject[] GetEnumValues();
		bool IsParameterMappingInvalid(out string description);
		void DeleteArrayElement(int index);
		void InsertArrayElement(int index);
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
	}

	public interface CommonCModule
	{
		string FunctionName { get; set; }
		string FunctionCall { get; }
		string CodeTemplateName { get; set; }
		bool AcceptFunctionCall(PropertyObject functionCall, string prototype, bool clearMSVCIncompatibilityFlags, out bool haveMSVCFunctionCallInfo, out bool requireCMalloc);
		bool LoadPrototypeFromCodeTemplate();
		void NotifyModuleFileChanged();
		bool VerifyPrototype(out CommonCVerifyPrototypeResults results);
	}

	public interface CVIModule
	{
		CVIModuleTypes ModuleType { get; set; }
		bool AlwaysRunInProcess { get; set; }
		CVIParameters Parameters { get; }
		bool AllowProjectFileWhenSelectingModule();
		bool GetModulePathFromProject(string projectPath, int options, out string path);
		bool GetProjectFilePathFromDll(string dllPath, out string path);
		bool GetSourceFilePathFromDll(string dllPath, string functionName, out string path);
	}

	public interface DllModule
	{
		DllCodeCreationTargets CodeCreationTarget { get; set; }
		DllParameters Parameters { get; }
	}

	public interface CommonCParameter
	{
		string ParameterName { get; set; }
		string ValueExpr { get; set; }
		string DisplayValueExpr { get; }
		CommonCParameterPassOptions Pass { get; set; }
		CommonCParameterPassOptions PassArrayElementBy { get; set; }
		CommonCParameterResultActions ResultAction { get; set; }
		CommonCParameterUnknownInfoFlags UnknownInfo { get; set; }
		string StringBufferSizeExpr { get; set; }
		string StructType { get; set; }
		string EnumTypeName { get; set; }
		int ArrayDimensions { get; set; }
		int Flags { get; set; }
		EvaluationTypes ValidEvaluationTypes { get; }
		PropertyObject[] GetEnumValues();
		string GetDllInfoType();
		bool EnumTypeParamIsCompatible(string enumTypeName, out string enumType);
		bool NumericTypeParamIsCompatible(string numericTypeName, out string numericType);
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
	}

	public interface CVIParameter
	{
		CommonCParameter AsCommonCParameter();
		CVIParameterCategories Category { get; set; }
		CommonCParameterTypes Type { get; set; }
	}

	public interface DllParameter
	{
		CommonCParameter AsCommonCParameter();
		DllParameterCategories Category { get; set; }
		CommonCParameterTypes Type { get; set; }
		string ImaginaryPartValueExpr { get; set; }
		string TSObjectParameterType { get; set; }
	}

	public interface CVIParameters
	{
		int Count { get; }
		CVIParameter this[int index] { get; }
		void Delete(int index);
		void Move(int from, int to);
		CVIParameter New(int index, string name, string valueExpr, CVIParameterCategories category, CommonCParameterPassOptions pass, CommonCParameterTypes type);
	}

	public interface DllParameters
	{
		int Count { get; }
		DllParameter this[int index] { get; }
		void Delete(int index);
		void Move(int from, int to);
		DllParameter New(int index, string name, string valueExpr, DllParameterCategories category, CommonCParameterPassOptions pass, CommonCParameterTypes type);
	}

	public interface ActiveXModule
	{
		string ServerId { get; set; }
		string CoClassName { get; set; }
		string InterfaceName { get; set; }
		string MemberName { get; set; }
		ActiveXMemberTypes MemberType { get; set; }
		ActiveXModuleCreateOptions CreateOption { get; set; }
		string ActiveXReferenceExpr { get; set; }
		string RemoteHost { get; set; }
		bool SpecifyHostByExpression { get; set; }
		bool UseStepLoadOptions { get; set; }
		ActiveXParameters Parameters { get; }
		void ReloadServer();
	}

	public interface ActiveXParameters
	{
		int Count { get; }
		ActiveXParameter this[int index] { get; }
	}

	public interface ActiveXParameter
	{
		string ParameterName { get; }
		PropertyValueTypes Type { get; }
		string DisplayType { get; }
		int Direction { get; }
		string EnumTypeName { get; }
		string DefaultValue { get; }
		bool IsOptional { get; }
		string ValueExpr { get; set; }
		bool UseDefault { get; set; }
		EvaluationTypes ValidEvaluationTypes { get; }
		PropertyObject[] GetEnumValues();
	}

	public interface HTBasicModule
	{
		string SubroutineName { get; set; }
		bool ShowHTBasicApp { get; set; }
		HTBasicWorkingDirTypes WorkingDirectory { get; set; }
	}

	public interface PythonModule
	{
		PythonOperationScopes OperationScope { get; set; }
		PythonOperationTypes OperationType { get; set; }
		string ClassName { get; set; }
		string FunctionOrAttributeName { get; set; }
		string ClassInstanceLocationExpr { get; set; }
		string InterpreterReferenceExpr { get; set; }
		PythonInterpreterSessionScopes InterpreterSessionScope { get; set; }
		bool CreateInterpreterSessionIfDoesNotExist { get; set; }
		bool UseAdapterSettingsForInterpreterSession { get; set; }
		string PythonVersion { get; set; }
		string PythonVirtualEnvironmentPath { get; set; }
		PythonParameterCategories DefaultParameterCategoryForArray { get; set; }
		PythonParameters Parameters { get; }
		bool LoadPrototype(int options);
	}

	public interface PythonParameters : System.Collections.IEnumerable
	{
		int Count { get; }
		void Delete(int index);
		void Move(int from, int to);
		PythonParameter New(int index, string name, string valueExpr, PythonParameterCategories category);
	}

	public interface PythonParameter
	{
		PropertyObject AsPropertyObject();
		string ParameterName { get; set; }
		PythonParameterCategories Category { get; set; }
		string ValueExpr { get; set; }
		EvaluationTypes ValidEvaluationTypes { get; }
		bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);
	}

	public interface SequenceCallModule
	{
		bool UseCurrentFile { get; set; }
		string SequenceName { get; set; }
		string SequenceComment { get; }
		bool SpecifyByExpression { get; set; }
		bool SpecifyHostByExpression { get; set; }
		bool UseSequenceParameterPrototype { get; set; }
		bool IgnoreTermination { get; set; }
		SeqCallMultithreadOptions MultithreadingAndRemoteExecOption { get; set; }
		SeqCallNewExecModelOptions NewExecutionModelOption { get; set; }
		SeqCallWaitForExecOptions NewExecutionWaitForCompletion { get; set; }
		SeqCallTraceSettings TraceSetting { get; set; }
		short NewExecutionTypeMask { get; set; }
		string NewExecutionTypeMaskExpr { get; set; }
		string NewExecutionBreakOnEntryExpr { get; set; }
		short NewThreadOptions { get; set; }
		CPUAffinityForNewThreadOptions CPUAffinityForNewThreadOption { get; set; }
		string CustomCPUAffinityForNewThread { get; set; }
		string StoreActiveXReferenceExpr { get; set; }
		SequenceCallParameters Parameters { get; }
		bool LoadPrototypeFromSequence(Sequence sequence, int options);
	}

	public interface SequenceCallParameters : System.Collections.IEnumerable
	{
		int Count { get; }
		SequenceCallParameter this[int index] { get; }
	}

	public interface SequenceCallParameter
	{
		string Name { get; }
		string Comment { get; }
		PropertyValueTypes Type { get; }
		string TypeDisplayString { get; }
		bool PassByReference { get; }
		string ValueExpr { get; set; }
		bool UseDefaultValue { get; set; }
		EvaluationTypes ValidEvaluationTypes { get; }
	}
}
