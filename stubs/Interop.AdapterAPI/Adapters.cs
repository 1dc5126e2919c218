// Stand-in for the engine's module adapters API (can't be had here): the adapters; those whose programs (the VI and GVI
// environments, Python, DLLs) don't run here keep their settings and report "not loadable here".
using System.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	internal class AdapterBase : Adapter
	{
		internal AdapterBase(string keyName)
		{
			KeyName = keyName;
		}

		public string KeyName { get; }
		/// <summary>
		/// The display name is the key name here. The engine's adapters show their own display
		/// names, such as "LabVIEW" for "G Flexible VI Adapter".
		/// </summary>
		public string DisplayName { get { return KeyName; } }
		/// <summary>
		/// The icon name is always empty and the icon index always 0 in this stub, whatever the
		/// adapter.
		/// </summary>
		public string IconName { get { return ""; } }
		public int SmallIconIndex { get { return 0; } }
	}

	internal sealed class LVAdapter : AdapterBase, LabVIEWAdapter
	{
		internal LVAdapter(string keyName) : base(keyName)
		{
		}

		public string CurrentLabVIEWServerVersion { get; set; } = "AutoDetect";
		/// <summary>
		/// This is fixed at false in this stub. The engine's adapter reports on the LabVIEW server
		/// it is connected to.
		/// </summary>
		public bool IsCurrentLabVIEWServerAnEditor { get { return false; } }
		/// <summary>
		/// There is never a connection here, so this is always false.
		/// </summary>
		public bool IsLabVIEWActiveXServerConnectionValid { get { return false; } }
		public LabVIEWModuleOverrideOptions OverrideModuleOptions { get; set; }

		static System.Exception NoServer()
		{
			return Store.NotHere("The VI server", Store.NoLabVIEWServer);
		}

		/// <summary>
		/// This always throws in this stub. The engine's adapter starts the LabVIEW runtime here.
		/// </summary>
		public void Initialize() { throw Store.NotHere("The VI runtime", Store.NoVIRuntime); }
		public void DisplayHelpForNodeProperty(string libraryName, string genericType, string classDataName, string propertyDataName, string propertyUniqueID) { throw NoServer(); }
		/// <summary>
		/// Every call that would ask the VI server throws instead of answering.
		/// </summary>
		public bool FileExistsInLLB(string path) { throw NoServer(); }
		public void GetNodeLibraries(out string[] libraryNames, out string[] genericTypes, out string[] genericTypeNames)
		{
			var libraries = PropertyNodes.Libraries(NoServer);
			libraryNames = libraries.Select(l => PropertyNodes.A(l, "name")).ToArray();
			genericTypes = libraries.Select(l => PropertyNodes.A(l, "genericType")).ToArray();
			genericTypeNames = libraries.Select(l => PropertyNodes.A(l, "typeName")).ToArray();
		}
		public void GetClassesForNodeLibrary(string libraryName, string genericType, out string[] longNames, out string[] dataNames) { PropertyNodes.Classes(NoServer, libraryName, genericType, out longNames, out dataNames); }
		public void GetPropertiesForNodeClass(string libraryName, string genericType, string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options)
		{
			PropertyNodes.Properties(NoServer, libraryName, genericType, classDataName, out longNames, out shortNames, out dataNames, out uniqueIDs, out helpDescriptions, out options);
		}
		public void GetPropertiesForLabVIEWClass(string libraryName, string genericType, string projectPath, string classPath, out string classLongName, out string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options) { throw NoServer(); }
		public PropertyObject GetExpressVIMenuStructure(bool refresh, int parentWindow) { throw NoServer(); }
		public string[] GetMemberNames(string projectPath, string classPath) { throw NoServer(); }
		public string GetVINamespace(string viPath) { throw NoServer(); }
		public string GetVIVersion(string viPath) { throw NoServer(); }
		public bool IsExpressVI(string viPath, out string expressVIName) { throw NoServer(); }
	}

	internal sealed class NXGAdapter : AdapterBase, LabVIEWNXGAdapter
	{
		internal NXGAdapter(string keyName) : base(keyName)
		{
		}

		public bool AutoBuildComponentOutput { get; set; }
		public bool ValidateGLLPath { get; set; } = true;
		public LabVIEWNXGServerTypes ServerInfo { get; set; }
		public bool IsActiveXServerConnectionValid { get { return false; } }
		public bool IsCurrentServerAnEditor { get { return false; } }

		static System.Exception NoRuntime(int code = Store.NoNXGRuntime)
		{
			return Store.NotHere("The GVI runtime", code);
		}

		/// <summary>
		/// This always reports that nothing is installed and gives empty version strings. The
		/// engine's adapter reports the installed versions it finds.
		/// </summary>
		public bool IsLabVIEWNXGInstalled(out string version, out string supportedVersion, out string runtimeVersion)
		{
			version = supportedVersion = runtimeVersion = "";
			return false;
		}

		// A module of no step, for browsing a project.
		public LabVIEWNXGModule NewModule()
		{
			return new NXGModule(null, new PropObj(PropertyValueTypes.PropValType_Container));
		}

		/// <summary>
		/// This always throws in this stub. The engine's adapter starts the GVI runtime here.
		/// </summary>
		public void Initialize() { throw NoRuntime(); }

		// A library here is plain text, one item's qualified name a line (namespaces joined by ':'); a compiled one
		// (binary, with NUL bytes) needs the GVI runtime.
		public string[] GetItemsInGLL(string gllPath)
		{
			string text = System.IO.File.ReadAllText(gllPath);
			if (text.IndexOf('\0') >= 0)
				throw NoRuntime(Store.GviNotLoadable);
			return text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
		}
		public void GetNodeLibraries(out string[] libraryNames, out string[] genericTypeNames)
		{
			var libraries = PropertyNodes.Libraries(() => NoRuntime());
			libraryNames = libraries.Select(l => PropertyNodes.A(l, "name")).ToArray();
			genericTypeNames = libraries.Select(l => PropertyNodes.A(l, "typeName")).ToArray();
		}
		public void GetClassesForNodeLibrary(string libraryName, out string[] longNames, out string[] dataNames) { PropertyNodes.Classes(() => NoRuntime(), libraryName, null, out longNames, out dataNames); }
		public void GetPropertiesForNodeClass(string className, string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options)
		{
			PropertyNodes.Properties(() => NoRuntime(), className, null, classDataName, out longNames, out shortNames, out dataNames, out uniqueIDs, out helpDescriptions, out options);
		}
	}

	internal sealed class PyAdapter : AdapterBase, PythonAdapter
	{
		internal PyAdapter(string keyName) : base(keyName)
		{
		}

		// The settings are kept in the engine's adapter configuration file (its _AdapterCfg), where the editor keeps the
		// other adapters' settings; the file is written when its changes are saved.
		static PropertyObjectFile Config
		{
			get { return new EngineClass().GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile); }
		}

		static T Setting<T>(T fallback, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			return Store.Get(Config.Data, "_AdapterCfg._PythonAdp_" + name, fallback);
		}

		static void Keep(object value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			PropertyObjectFile config = Config;
			Store.Put(config.Data, "_AdapterCfg._PythonAdp_" + name, value);
			config.IncChangeCount();
		}

		public bool DisplayConsoleForInterpreterSessions { get { return Setting(false); } set { Keep(value); } }
		public PythonInterpreterSessionScopes InterpreterSessionScope { get { return Setting(PythonInterpreterSessionScopes.PythonInterpreterSessionScope_Global); } set { Keep(value); } }
		public string PythonVersion { get { return Setting(""); } set { Keep(value ?? ""); } }
		public string PythonVirtualEnvironmentPath { get { return Setting(""); } set { Keep(value ?? ""); } }

		// Search paths, modules and versions are Python's to tell, and no interpreter runs here.
		public string[] GetPythonSearchPaths(string pythonVersion, string virtualEnvironmentPath) { throw Store.NotHere("Python " + pythonVersion); }
		public void ValidateModule(string pythonVersion, string virtualEnvironmentPath, string modulePath) { throw Store.NotHere("The Python module " + modulePath); }
		public string[] GetClassNames(string pythonVersion, string virtualEnvironmentPath, string modulePath) { throw Store.NotHere("The Python module " + modulePath); }
		public void GetFunctionAndAttributes(string pythonVersion, string virtualEnvironmentPath, string modulePath, PythonOperationScopes scope, string className, out string[] functionNames, out string[] attributeNames) { throw Store.NotHere("The Python module " + modulePath); }
		public void ValidatePythonVersionAndVirtualEnvironmentPath(string pythonVersion, string virtualEnvironmentPath) { throw Store.NotHere("Python " + pythonVersion); }
	}

	internal sealed class CAdapter : AdapterBase, DllAdapter, AdapterCommonC
	{
		internal CAdapter(string keyName) : base(keyName)
		{
		}

		public AdapterCommonC AsCommonCAdapter()
		{
			return this;
		}

		public DllFunctions GetDllFunctions(string dllPath)
		{
			// This always throws in this stub. The engine's adapter reads the functions a DLL
			// exports.
			throw Store.NotHere("The DLL " + dllPath);
		}
	}
}
