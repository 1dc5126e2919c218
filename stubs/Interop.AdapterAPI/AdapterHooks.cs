// Stand-in for the engine's module adapters API (can't be had here): the adapter side of the API's AdapterHooks.
namespace NationalInstruments.TestStand.Interop.API
{
	using NationalInstruments.TestStand.Interop.AdapterAPI;

	// The adapter stand-in's side of the API's hooks: each adapter key name gets its module objects, and one adapter
	// object (which keeps the adapter's settings) for the process.
	static partial class AdapterHooks
	{
		static readonly System.Collections.Generic.Dictionary<string, Adapter> adapters = new System.Collections.Generic.Dictionary<string, Adapter>();

		static partial void CreateModule(Step step, string adapterKeyName, ref Module module)
		{
			switch (adapterKeyName)
			{
				case "G Flexible VI Adapter": module = new LVModule(step); break;
				case "LabVIEW NXG Adapter": module = new NXGModule(step); break;
				case "DotNet Adapter": module = new NetModule(step); break;
				case "Python Adapter": module = new PyModule(step); break;
				case "DLL Flexible Prototype Adapter": module = new CModule(step, false); break;
				case "C/CVI Flexible Prototype Adapter": module = new CModule(step, true); break;
				case "Automation Adapter": module = new AxModule(step); break;
				case "HTBasic Adapter": module = new HTBModule(step); break;
				case "Sequence Adapter": module = new SeqCallModule(step); break;
			}
			(module as ModuleBase)?.AddMissingSettings();
		}

		// An array element under a step's module data is the adapter's object for it (a parameter, a call).
		static partial void ViewElement(PropertyObject element, ref PropertyObject view)
		{
			for (PropertyObject p = element.Parent; p != null; p = p.Parent)
				if (p is Step)
				{
					view = (((Step)p).Module as ModuleBase)?.ViewOf(element);
					return;
				}
		}

		// The adapter shows its module dialog from the editor's module UI library (loaded by name, as the engine loads it).
		static partial void SpecifyModule(Step step, string adapterKeyName, int options, ref bool specified)
		{
			if (adapterKeyName != "LabVIEW NXG Adapter")
				return;
			System.Type dialog = System.Type.GetType("ModuleUI.LabVIEWNXGModuleSettingsDialog, EditorSupport");
			if (dialog == null)
				return;
			object[] arguments = { new EngineClass(), step, options, false };
			specified = (bool)dialog.GetMethod("Display").Invoke(null, arguments) && !(bool)arguments[3];
		}

		static partial void CreateProperty(string kind, ref PropObj property)
		{
			if (kind == NXGModuleProperty.KindName)
				property = new NXGModuleProperty();
		}

		static partial void CreateAdapter(Engine engine, string adapterKeyName, ref Adapter adapter)
		{
			lock (adapters)
			{
				if (!adapters.TryGetValue(adapterKeyName ?? "", out adapter))
					adapters[adapterKeyName ?? ""] = adapter = NewAdapter(adapterKeyName);
			}
		}

		static Adapter NewAdapter(string adapterKeyName)
		{
			switch (adapterKeyName)
			{
				case "G Flexible VI Adapter": return new LVAdapter(adapterKeyName);
				case "LabVIEW NXG Adapter": return new NXGAdapter(adapterKeyName);
				case "DotNet Adapter": return new NetAdapter(adapterKeyName);
				case "Python Adapter": return new PyAdapter(adapterKeyName);
				case "DLL Flexible Prototype Adapter": return new CAdapter(adapterKeyName);
				default: return new AdapterBase(adapterKeyName ?? "");
			}
		}
	}
}
