// Stand-in for the engine's module adapters API (can't be had here): each adapter's step module, its settings kept under the step's TS.SData.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	// The module is also its data as a property object (an alias of the step's TS.SData), as the engine's module is.
	internal abstract class ModuleBase : Node, Module, PropertyObject
	{
		public Step Step { get; }
		PropertyObject detached;
		readonly string adapterKeyName, prefix, what;
		readonly string[] renames;

		// renames: pairs of member name and path (under TS.SData) where the member's value is kept; other members
		// are kept at prefix + member name.
		protected ModuleBase(Step step, PropertyObject detached, string adapterKeyName, string what, string prefix, params string[] renames)
			: base(detached ?? Store.Container(step.AsPropertyObject(), "TS.SData"))
		{
			Step = step;
			this.adapterKeyName = adapterKeyName;
			this.detached = detached;
			this.what = what;
			this.prefix = prefix;
			this.renames = renames;
		}

		// A step's module data has every setting of its type: the missing ones get their defaults, a missing list (the
		// parameters the editor's grid reads) is empty.
		internal void AddMissingSettings()
		{
			foreach (System.Reflection.PropertyInfo p in GetType().GetProperties())
				if (p.CanWrite && typeof(ModuleBase).IsAssignableFrom(p.DeclaringType) && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string)) && !Data.Exists(PathOf(p.Name), 0))
					Store.Put(Data, PathOf(p.Name), p.GetValue(this, null));
				else if (p.PropertyType.IsInterface && p.PropertyType.IsAssignableFrom(typeof(Items)) && typeof(ModuleBase).IsAssignableFrom(p.DeclaringType))
					(p.GetValue(this, null) as Items)?.Array();
			AddMissingFields();
		}

		internal PropertyObject Data
		{
			get
			{
				PropertyObject data = detached ?? Store.Container(Step.AsPropertyObject(), "TS.SData");
				alias = Of(data);
				return data;
			}
		}

		// The module's type: a module of the same adapter on an empty container, whose values are the defaults.
		TypeDefinition PropertyObject.GetTypeDefinition(string lookupString, OptionsValue options)
		{
			if (!string.IsNullOrEmpty(lookupString))
				return Data.GetTypeDefinition(lookupString, options);
			ModuleBase type = (ModuleBase)MemberwiseClone();
			type.detached = new PropObj(PropertyValueTypes.PropValType_Container);
			type.alias = Of(type.detached);
			return type;
		}

		// The adapter object (parameter, call ...) that an element of one of the module's lists is, else null.
		internal virtual PropertyObject ViewOf(PropertyObject element)
		{
			return null;
		}

		string PathOf(string member)
		{
			int i = Array.IndexOf(renames, member);
			return i >= 0 && i % 2 == 0 ? renames[i + 1] : prefix + member;
		}

		protected new T G<T>(T fallback = default(T), [CallerMemberName] string member = null)
		{
			return Store.Get(Data, PathOf(member), fallback);
		}

		protected new void P(object value, [CallerMemberName] string member = null)
		{
			Store.Put(Data, PathOf(member), value);
		}

		protected Items List(string member, Func<PropertyObject, object> view)
		{
			return new Items(Data, PathOf(member), view);
		}

		// The folder of the step's sequence file, against which relative paths resolve.
		internal string BaseDir
		{
			get
			{
				try
				{
					return System.IO.Path.GetDirectoryName(Step.Sequence.SequenceFile.Path);
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		protected string Absolute(string path)
		{
			return Store.Absolute(path, BaseDir);
		}

		protected Exception NotHere(int code = Store.NotLoadable)
		{
			return Store.NotHere(what, code);
		}

		protected bool ProjectValid(string projectPath, out string description)
		{
			string path = Absolute(projectPath);
			description = path.Length == 0 ? "No project is specified." : File.Exists(path) ? "" : "The project file '" + path + "' does not exist.";
			return description.Length == 0;
		}

		public Module AsModule()
		{
			return this;
		}

		public new PropertyObject AsPropertyObject()
		{
			alias = Of(Data);
			return this;
		}

		public Adapter Adapter
		{
			get { return AdapterHooks.NewAdapter(null, adapterKeyName); }
		}

		public bool IsPrototypeIncompatible
		{
			get { return G(false); }
		}

		public UnmappedArgumentValues UnmappedArgumentValues
		{
			// This stub always returns a new, empty collection; the engine's module keeps the
			// values of arguments left unmapped when a prototype is reloaded.
			get { return new UnmappedArgumentValuesObj(); }
		}

		/// <summary>
		/// Does nothing in this stub, whereas the engine's Unload releases the code module the
		/// adapter has loaded.
		/// </summary>
		public void Unload()
		{
		}

		/// <summary>
		/// In this base stub, CreateCode, EditCode and LoadPrototype throw a COM error for every
		/// adapter except where a subclass overrides them, unlike the engine, which creates or
		/// opens the module's source or reads its prototype.
		/// </summary>
		public virtual bool CreateCode()
		{
			throw NotHere();
		}

		public virtual bool EditCode()
		{
			throw NotHere();
		}

		public virtual bool LoadPrototype(int options)
		{
			throw NotHere();
		}
	}

	internal sealed class LVModule : ModuleBase, LabVIEWModule
	{
		internal LVModule(Step step) : base(step, null, "G Flexible VI Adapter", "The VI", "ViCall.", "SpecifyHostByExpression", "ViCall.RemoteHostByExpr",
			"MatchArrayParametersToLabVIEWArrayDimensions", "ViCall.ArrayParametersMatchLVArrayDimenions")
		{
		}

		public string VIPath { get { return G(""); } set { P(value); } }
		public LabVIEWVITypes VIType { get { return G<LabVIEWVITypes>(); } set { P(value); } }
		public bool VIAttached { get { return G<bool>(); } }
		public string VIDescription { get { return G(""); } }
		public string Namespace { get { return G(""); } set { P(value); } }
		public string ExpressVIName { get { return G(""); } }
		public LabVIEWCallTypes CallType { get { return G<LabVIEWCallTypes>(); } set { P(value); } }
		public string CallName { get { return G(""); } set { P(value); } }
		public string ClassPath { get { return G(""); } set { P(value); } }
		public string ProjectPath { get { return G(""); } set { P(value); } }
		public string BuildSpecificationName { get { return G(""); } set { P(value); } }
		public string RemoteHost { get { return G(""); } set { P(value); } }
		public string RemoteVIPath { get { return G(""); } set { P(value); } }
		public bool SpecifyHostByExpression { get { return G<bool>(); } set { P(value); } }
		public int RemoteConnectionTimeout { get { return G<int>(); } set { P(value); } }
		public int RemotePortNumber { get { return G<int>(); } set { P(value); } }
		public int VICallOptions { get { return G<int>(); } set { P(value); } }
		public bool MatchArrayParametersToLabVIEWArrayDimensions { get { return G<bool>(); } set { P(value); } }
		public bool ConfiguredWithOldChecksum { get { return G<bool>(); } }
		public string NodeLibraryName { get { return G(""); } set { P(value); } }
		public string NodeLibraryGenericTypeName { get { return G(""); } set { P(value); } }
		public string NodeClassDataName { get { return G(""); } set { P(value); } }
		public bool NodeIgnoresInternalErrors { get { return G<bool>(); } set { P(value); } }
		public bool NodeUsesDataValueReference { get { return G<bool>(); } set { P(value); } }
		public LabVIEWNodeOperationModes NodeOperationMode { get { return G<LabVIEWNodeOperationModes>(); } set { P(value); } }
		public LabVIEWNodeProperties NodeProperties { get { return List("NodeProperties", Node.View<NodeProp>); } }
		public LabVIEWModuleOverrideOptions OverrideModuleOptions { get { return G<LabVIEWModuleOverrideOptions>(); } set { P(value); } }
		public string OverrideBinaryVIPath { get { return G(""); } set { P(value); } }
		public string OverrideBinaryClassPath { get { return G(""); } set { P(value); } }
		public string OverrideBinaryNamespace { get { return G(""); } set { P(value); } }
		public string OverrideBinaryProjectPath { get { return G(""); } set { P(value); } }
		public string HelpFilePath { get { return G(""); } }
		public int HelpContext { get { return G<int>(); } }
		public object HelpPicture { get { return null; } }
		public object HelpPictureRects { get { return null; } }
		public LabVIEWParameterElements Parameters { get { return List("Parms", Node.View<LVParam>); } }
		internal override PropertyObject ViewOf(PropertyObject element) { return ((Items)Parameters).ViewOf(element); }

		static readonly string[] fields = { "", "ViCall.AutoDetectLVRT", "", "ViCall.ShowFrnPnl", "", "ViCall.RemoteProjectPath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		/// <summary>
		/// Throws here, whereas the engine reports the LabVIEW version it would use to run the VI.
		/// </summary>
		public string LabVIEWVersionThatWillBeUsedToRunVI { get { throw NotHere(Store.NoLabVIEWServer); } }

		public void GetClassAbsolutePathEx(LabVIEWModuleOverrideTypes overrideType, out string absolutePath)
		{
			absolutePath = Absolute(overrideType == LabVIEWModuleOverrideTypes.None ? ClassPath : OverrideBinaryClassPath);
		}

		public void GetVIAbsolutePathEx(LabVIEWModuleOverrideTypes overrideType, out string absolutePath)
		{
			absolutePath = Absolute(overrideType == LabVIEWModuleOverrideTypes.None ? VIPath : OverrideBinaryVIPath);
		}

		public bool IsProjectValid(out string description)
		{
			return ProjectValid(ProjectPath, out description);
		}

		// The path is kept as typed; no VI is read from it here (no VI server), so its prototype is not loaded.
		public void ImportVI(string viPath, ImportVITypes importType, int options)
		{
			VIPath = importType == ImportVITypes.ImportNoVI ? "" : viPath ?? "";
			if (VIPath.Length == 0)
			{
				VIType = LabVIEWVITypes.None;
				Namespace = "";
				((Items)Parameters).Clear();
				return;
			}
			throw NotHere(Store.NoLabVIEWServer);
		}

		// What needs the VI environment itself (the VI's prototype, its dialogs, projects and builds) is not available here.
		public bool LoadVIInfo() { throw NotHere(Store.NoLabVIEWServer); }
		public bool BuildBinary() { throw NotHere(Store.NoLabVIEWServer); }
		public bool ConvertExpressVIToStandardVI(string viPath) { throw NotHere(Store.NoLabVIEWServer); }
		public bool ConvertToStandardVI(string viPath, int options) { throw NotHere(Store.NoLabVIEWServer); }
		public bool CreateProject() { throw NotHere(Store.NoLabVIEWServer); }
		public bool EditProject() { throw NotHere(Store.NoLabVIEWServer); }
		public bool EditClass() { throw NotHere(Store.NoLabVIEWServer); }
		public bool DisplayParameterMappingDialog(int flags) { throw NotHere(Store.NoLabVIEWServer); }
		public bool DisplaySelectClassFromProjectDialogEx(int globalClassesOnly, LabVIEWModuleOverrideTypes pathType) { throw NotHere(Store.NoLabVIEWServer); }
		public bool DisplaySelectClassMemberFromProjectDialog(int globalClassesOnly) { throw NotHere(Store.NoLabVIEWServer); }
		public bool DisplaySelectMemberFromClassDialog(int globalClassesOnly) { throw NotHere(Store.NoLabVIEWServer); }
		public bool DisplaySelectVIFromProjectDialogEx(LabVIEWProjectPathTypes pathType, LabVIEWModuleOverrideTypes overrideType) { throw NotHere(Store.NoLabVIEWServer); }
		public void FindClassUrlUsingClassPathEx(LabVIEWModuleOverrideTypes overrideType, out string url) { throw NotHere(Store.NoLabVIEWServer); }
		public void FindVIUrlUsingVIPathEx(LabVIEWModuleOverrideTypes overrideType, LabVIEWProjectPathTypes pathType, out string url) { throw NotHere(Store.NoLabVIEWServer); }
		// Build specifications are read from the binary project, which needs the VI environment; without one there are none.
		public void GetBinaryBuildSpecifications(out string[] names)
		{
			if (OverrideBinaryProjectPath.Length > 0)
				throw NotHere(Store.NoLabVIEWServer);
			names = new string[0];
		}
		public string[] GetProjectUrlPathsForClasses() { throw NotHere(Store.NoLabVIEWServer); }
		public void GetProjectUrlPathsForVIs(LabVIEWProjectPathTypes pathType, out string[] paths) { throw NotHere(Store.NoLabVIEWServer); }

		// Only the binary module's file can be checked here: when the source may be used instead, a named binary must exist.
		public bool ValidateOverrideSettings(int onlyNamesNeedUpdating, out string viOrBuildSpec)
		{
			string binary = Absolute(CallType == LabVIEWCallTypes.LabVIEWCallType_StaticLVClassMethod ? OverrideBinaryClassPath : OverrideBinaryVIPath);
			viOrBuildSpec = OverrideModuleOptions == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_None || binary.Length == 0 || File.Exists(binary) ? "" : "The binary module '" + binary + "' does not exist.";
			return viOrBuildSpec.Length == 0;
		}
	}

	internal sealed class NXGModule : ModuleBase, LabVIEWNXGModule
	{
		internal NXGModule(Step step, PropertyObject detached = null) : base(step, detached, "LabVIEW NXG Adapter", "The GVI", "GVICall.",
			"QualifiedName", "GVICall.GVIQualifiedName", "VIDescription", "GVICall.GVIDescription")
		{
		}

		public string GLLPath { get { return G(""); } set { P(value); } }
		public string ProjectPath { get { return G(""); } set { P(value); } }
		public string QualifiedName { get { return G(""); } set { P(value); } }
		public string ModuleQualifiedName { get { return G(""); } set { P(value); } }
		public string VIDescription { get { return G(""); } }
		public int VICallOptions { get { return G<int>(); } set { P(value); } }
		public string NodeTypeName { get { return G(""); } set { P(value); } }
		public string NodeClassName { get { return G(""); } set { P(value); } }
		public bool NodeIgnoresInternalErrors { get { return G<bool>(); } set { P(value); } }
		public LabVIEWNXGNodeOperationModes NodeOperationMode { get { return G<LabVIEWNXGNodeOperationModes>(); } set { P(value); } }
		public LabVIEWNXGNodeProperties NodeProperties { get { return List("NodeProperties", Node.View<NodeProp>); } }
		public LabVIEWNXGParameters Parameters { get { return List("Parameters", Node.View<NXGParam>); } }
		internal override PropertyObject ViewOf(PropertyObject element) { return ((Items)Parameters).ViewOf(element); }

		static readonly string[] fields = { "", "GVICall.AutoDetectLVNXGRT", "", "GVICall.ShowFrontPanel", "", "GVICall.GVIPath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public bool GetVIAbsolutePath(out string absolutePath)
		{
			absolutePath = Absolute(GLLPath);
			return File.Exists(absolutePath);
		}

		public bool IsProjectValid(out string description)
		{
			return ProjectValid(ProjectPath, out description);
		}

		public bool LoadVIInfo() { throw NotHere(Store.GviNotLoadable); }
		/// <summary>
		/// In this stub, BuildComponent, CreateProject, EditProject, CreatePropertyNodeVI and
		/// DisplaySelectVIDialog throw a COM error, whereas the engine's NXG adapter performs them
		/// with the NXG runtime.
		/// </summary>
		public bool BuildComponent() { throw NotHere(Store.NoNXGRuntime); }
		public bool CreateProject() { throw NotHere(Store.NoNXGRuntime); }
		public bool EditProject() { throw NotHere(Store.NoNXGRuntime); }
		public bool CreatePropertyNodeVI() { throw NotHere(Store.NoNXGRuntime); }
		public bool DisplaySelectVIDialog(out string qualifiedName, out string gllPath) { throw NotHere(Store.NoNXGRuntime); }
		public LabVIEWNXGProject GetProjectReference()
		{
			string description;
			if (!IsProjectValid(out description))
				throw new System.Runtime.InteropServices.COMException(description, Store.NotLoadable);
			return new NXGProject(Absolute(ProjectPath));
		}
		public bool HavePropertiesChanged(out int changedCount, int nodeIndex) { throw NotHere(Store.GviNotLoadable); }
	}

	internal sealed class PyModule : ModuleBase, PythonModule
	{
		internal PyModule(Step step) : base(step, null, "Python Adapter", "The Python module", "PythonCall.",
			"ClassInstanceLocationExpr", "PythonCall.ClassInstanceLocation", "InterpreterReferenceExpr", "PythonCall.InterpreterLocation",
			"CreateInterpreterSessionIfDoesNotExist", "PythonCall.CreateIfInterpreterDoesNotExist", "DefaultParameterCategoryForArray", "PythonCall.DefaultParamCategoryForArray")
		{
		}

		public PythonOperationScopes OperationScope { get { return G<PythonOperationScopes>(); } set { P(value); } }
		public PythonOperationTypes OperationType { get { return G<PythonOperationTypes>(); } set { P(value); } }
		public string ClassName { get { return G(""); } set { P(value); } }
		public string FunctionOrAttributeName { get { return G(""); } set { P(value); } }
		public string ClassInstanceLocationExpr { get { return G(""); } set { P(value); } }
		public string InterpreterReferenceExpr { get { return G(""); } set { P(value); } }
		public PythonInterpreterSessionScopes InterpreterSessionScope { get { return G<PythonInterpreterSessionScopes>(); } set { P(value); } }
		public bool CreateInterpreterSessionIfDoesNotExist { get { return G<bool>(); } set { P(value); } }
		public bool UseAdapterSettingsForInterpreterSession { get { return G(true); } set { P(value); } }
		public string PythonVersion { get { return G(""); } set { P(value); } }
		public string PythonVirtualEnvironmentPath { get { return G(""); } set { P(value); } }
		public PythonParameterCategories DefaultParameterCategoryForArray { get { return G<PythonParameterCategories>(); } set { P(value); } }
		public PythonParameters Parameters { get { return List("Parameters", Node.View<PyParam>); } }

		static readonly string[] fields = { "", "PythonCall.ModulePath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		internal override PropertyObject ViewOf(PropertyObject element) { return ((Items)Parameters).ViewOf(element); }
	}

	// The DLL and C adapters' module: a C function call.
	internal sealed class CModule : ModuleBase, CommonCModule, CVIModule, DllModule
	{
		readonly bool cvi;

		internal CModule(Step step, bool cvi) : base(step, null, cvi ? "C/CVI Flexible Prototype Adapter" : "DLL Flexible Prototype Adapter", cvi ? "The C module" : "The DLL", "",
			"FunctionName", "Call.Func", "ModuleType", "Call.ModuleType", "Parameters", "Call.Parms", "CodeCreationTarget", "ModuleCreateSrcType")
		{
			this.cvi = cvi;
		}

		public string FunctionName { get { return G(""); } set { P(value); } }
		public string CodeTemplateName { get { return G(""); } set { P(value); } }
		public CVIModuleTypes ModuleType { get { return G<CVIModuleTypes>(); } set { P(value); } }
		public bool AlwaysRunInProcess { get { return G<bool>(); } set { P(value); } }
		public DllCodeCreationTargets CodeCreationTarget { get { return G<DllCodeCreationTargets>(); } set { P(value); } }

		Items Params
		{
			get { return List("Parameters", Node.View<CParam>); }
		}

		CVIParameters CVIModule.Parameters { get { return Params; } }
		DllParameters DllModule.Parameters { get { return Params; } }
		internal override PropertyObject ViewOf(PropertyObject element) { return Params.ViewOf(element); }

		static readonly string[] fields = { "", "Call.LibPath", "", "ModulePrjPath", "", "ModuleSrcPath", "", "ModuleWorkspacePath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public string FunctionCall
		{
			get { return FunctionName + "(" + string.Join(", ", Params.Cast<CParam>().Select(p => p.DisplayValueExpr)) + ")"; }
		}

		// Takes a call "Name(arg, arg ...)" (the property's text): the function name, and the arguments as the parameters'
		// values, in order.
		public bool AcceptFunctionCall(PropertyObject call, string prototype, bool clearMSVCIncompatibilityFlags, out bool haveMSVCFunctionCallInfo, out bool requireCMalloc)
		{
			haveMSVCFunctionCallInfo = requireCMalloc = false;
			string functionCall = call.GetValString("", 0);
			int open = functionCall.IndexOf('('), close = functionCall.LastIndexOf(')');
			if (open <= 0 || close < open)
				return false;
			FunctionName = functionCall.Substring(0, open).Trim();
			string[] args = functionCall.Substring(open + 1, close - open - 1).Split(',').Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();
			Items parameters = Params;
			for (int i = 0; i < args.Length && i < parameters.Count; i++)
				((CParam)parameters.Item(i)).ValueExpr = args[i];
			return true;
		}

		public bool AllowProjectFileWhenSelectingModule()
		{
			return cvi;
		}

		/// <summary>
		/// Does nothing in this stub, whereas the engine reacts to a changed module file by
		/// reloading what it read from that file.
		/// </summary>
		public void NotifyModuleFileChanged()
		{
		}

		// Reading a DLL's exports, a C project or a code template needs the programs this stand-in has not.
		public bool LoadPrototypeFromCodeTemplate() { throw NotHere(); }
		public bool VerifyPrototype(out CommonCVerifyPrototypeResults results) { throw NotHere(); }

		/// <summary>
		/// These three lookups always report failure here, with an empty path and false, whereas
		/// the engine finds the module path in the project or the project and source paths from the
		/// DLL.
		/// </summary>
		public bool GetModulePathFromProject(string projectPath, int options, out string path)
		{
			path = "";
			return false;
		}

		public bool GetProjectFilePathFromDll(string dllPath, out string path)
		{
			path = "";
			return false;
		}

		public bool GetSourceFilePathFromDll(string dllPath, string functionName, out string path)
		{
			path = "";
			return false;
		}
	}

	internal sealed class AxModule : ModuleBase, ActiveXModule
	{
		internal AxModule(Step step) : base(step, null, "Automation Adapter", "The ActiveX server", "Call.", "ServerId", "Call.Server", "ActiveXReferenceExpr", "Call.ObjectVariable",
			"CreateOption", "Call.CreateObject", "RemoteHost", "Call.RemoteMachine", "SpecifyHostByExpression", "Call.RemoteMachineByExpr", "UseStepLoadOptions", "Call.UseLoadSpec")
		{
		}

		public string ServerId { get { return G(""); } set { P(value); } }
		public string CoClassName { get { return G(""); } set { P(value); } }
		public string InterfaceName { get { return G(""); } set { P(value); } }
		public string MemberName { get { return G(""); } set { P(value); } }
		public ActiveXMemberTypes MemberType { get { return G<ActiveXMemberTypes>(); } set { P(value); } }
		public ActiveXModuleCreateOptions CreateOption { get { return G<ActiveXModuleCreateOptions>(); } set { P(value); } }
		public string ActiveXReferenceExpr { get { return G(""); } set { P(value); } }
		public string RemoteHost { get { return G(""); } set { P(value); } }
		public bool SpecifyHostByExpression { get { return G<bool>(); } set { P(value); } }
		public bool UseStepLoadOptions { get { return G<bool>(); } set { P(value); } }
		public ActiveXParameters Parameters { get { return List("Parameters", Node.View<AxParam>); } }

		static readonly string[] fields = { "", "Call.CoClass", "", "Call.InterfaceType", "", "Call.Interface", "", "Call.Member", "", "Call.VTableIndex", "", "Call.HasMemberInfo", "", "Call.MakeCall",
			"", "Call.ServerName", "", "Call.TypeLibVersion", "", "Call.TypeLibLocale", "", "Call.CreateFromFilePath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		internal override PropertyObject ViewOf(PropertyObject element) { return ((Items)Parameters).ViewOf(element); }

		public void ReloadServer()
		{
			// Throws here, whereas the engine's ReloadServer rereads the ActiveX server's type
			// information.
			throw NotHere();
		}
	}

	internal sealed class HTBModule : ModuleBase, HTBasicModule
	{
		internal HTBModule(Step step) : base(step, null, "HTBasic Adapter", "The HTBasic subroutine", "", "SubroutineName", "SubName", "ShowHTBasicApp", "ShowApp", "WorkingDirectory", "SetWorkingDirType")
		{
		}

		public string SubroutineName { get { return G(""); } set { P(value); } }
		public bool ShowHTBasicApp { get { return G<bool>(); } set { P(value); } }
		public HTBasicWorkingDirTypes WorkingDirectory { get { return G<HTBasicWorkingDirTypes>(); } set { P(value); } }

		static readonly string[] fields = { "", "ModulePath", "", "WorkingDirPath" };

		protected override string[] Fields
		{
			get { return fields; }
		}
	}

	internal sealed class SeqCallModule : ModuleBase, SequenceCallModule
	{
		internal SeqCallModule(Step step) : base(step, null, "Sequence Adapter", "The sequence", "", "UseCurrentFile", "UseCurFile", "SequenceName", "SeqName", "SequenceComment", "SeqComment",
			"SpecifyByExpression", "SpecifyByExpr", "SpecifyHostByExpression", "SpecifyHostByExpr", "UseSequenceParameterPrototype", "UsePrototype",
			"IgnoreTermination", "IgnoreTerminate", "MultithreadingAndRemoteExecOption", "RemoteExecution", "NewExecutionModelOption", "ExecModelOpt",
			"NewExecutionWaitForCompletion", "ExecSync", "TraceSetting", "Trace", "NewExecutionTypeMask", "ExecTypeMask", "NewExecutionTypeMaskExpr", "ExecTypeMaskExpr",
			"NewExecutionBreakOnEntryExpr", "ExecBreakOnEntryExpr", "NewThreadOptions", "ThreadOpt", "CPUAffinityForNewThreadOption", "ThreadAffinityOption",
			"CustomCPUAffinityForNewThread", "CustomThreadAffinity", "Parameters", "ActualArgs")
		{
		}

		public bool UseCurrentFile { get { return G(true); } set { P(value); } }
		public string SequenceName { get { return G(""); } set { P(value); } }
		public string SequenceComment { get { return G(""); } }
		public bool SpecifyByExpression { get { return G<bool>(); } set { P(value); } }
		public bool SpecifyHostByExpression { get { return G<bool>(); } set { P(value); } }
		public bool UseSequenceParameterPrototype { get { return G(true); } set { P(value); } }
		public bool IgnoreTermination { get { return G<bool>(); } set { P(value); } }
		public SeqCallMultithreadOptions MultithreadingAndRemoteExecOption { get { return G<SeqCallMultithreadOptions>(); } set { P(value); } }
		public SeqCallNewExecModelOptions NewExecutionModelOption { get { return G<SeqCallNewExecModelOptions>(); } set { P(value); } }
		public SeqCallWaitForExecOptions NewExecutionWaitForCompletion { get { return G<SeqCallWaitForExecOptions>(); } set { P(value); } }
		public SeqCallTraceSettings TraceSetting { get { return G<SeqCallTraceSettings>(); } set { P(value); } }
		public short NewExecutionTypeMask { get { return G<short>(); } set { P(value); } }
		public string NewExecutionTypeMaskExpr { get { return G(""); } set { P(value); } }
		public string NewExecutionBreakOnEntryExpr { get { return G(""); } set { P(value); } }
		public short NewThreadOptions { get { return G<short>(); } set { P(value); } }
		public CPUAffinityForNewThreadOptions CPUAffinityForNewThreadOption { get { return G<CPUAffinityForNewThreadOptions>(); } set { P(value); } }
		public string CustomCPUAffinityForNewThread { get { return G(""); } set { P(value); } }
		public string StoreActiveXReferenceExpr { get { return G(""); } set { P(value); } }
		public SequenceCallParameters Parameters { get { return List("Parameters", Node.View<SeqParam>); } }

		static readonly string[] fields = { "", "AutoWaitAsync", "", "CreateThreadSuspended", "", "RemoteHost", "", "SeqNameExpr", "", "AsyncThreadExpr", "", "AsyncApartmentThreaded",
			"", "ExecModelPath", "", "ExecModelPathExpr", "", "RemoteHostExpr", "", "SFPath", "", "SFPathExpr" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		internal override PropertyObject ViewOf(PropertyObject element) { return ((Items)Parameters).ViewOf(element); }

		// Only a sequence of the step's own file can be found without an execution.
		public override bool LoadPrototype(int options)
		{
			SequenceFile file = Step?.Sequence?.SequenceFile;
			if (!UseCurrentFile || SpecifyByExpression || file == null || !file.SequenceNameExists(SequenceName))
				return false;
			return LoadPrototypeFromSequence(file.GetSequenceByName(SequenceName), options);
		}

		// The arguments become the sequence's parameters, in order; values typed for a parameter of the same name are kept.
		public bool LoadPrototypeFromSequence(Sequence sequence, int options)
		{
			PropertyObject parameters = sequence.Parameters;
			Items args = (Items)Parameters;
			var kept = args.Cast<SeqParam>().ToDictionary(a => a.ParameterName, a => a.ValueExpr);
			args.Clear();
			int count = parameters.GetNumSubProperties("");
			for (int i = 0; i < count; i++)
			{
				PropertyObject p = parameters.GetNthSubProperty("", i, 0);
				string name = parameters.GetNthSubPropertyName("", i, 0);
				kept.TryGetValue(name, out string value);
				args.Add(i, "ParameterName", name, "ValueExpr", value ?? "", "UseDefaultValue", value == null, "Comment", p.Comment ?? "",
					"Type", p.Type.ValueType, "TypeDisplayString", p.GetTypeDisplayString("", 0));
			}
			P(sequence.AsPropertyObject().Comment ?? "", "SequenceComment");
			return true;
		}
	}
}
