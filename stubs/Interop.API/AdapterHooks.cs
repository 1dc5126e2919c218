// Stand-in for the engine's API (can't be had here): the hooks through which a step gets its module and the engine its adapters.
namespace NationalInstruments.TestStand.Interop.API
{
	// The adapter stand-in (stubs/Interop.AdapterAPI/AdapterHooks.cs) implements these partial methods;
	// without it a step gets a plain generic Module and the engine a plain generic Adapter.
	static partial class AdapterHooks
	{
		static partial void CreateModule(Step step, string adapterKeyName, ref Module module);
		static partial void CreateAdapter(Engine engine, string adapterKeyName, ref Adapter adapter);
		static partial void CreateProperty(string kind, ref PropObj property);
		static partial void ViewElement(PropertyObject element, ref PropertyObject view);
		static partial void SpecifyModule(Step step, string adapterKeyName, int options, ref bool specified);

		// An array element under a step's module is the adapter's object for it (a parameter ...), as the engine's are.
		internal static PropertyObject View(PropObj p)
		{
			PropertyObject view = null;
			if (p != null && p.parent != null && p.parent.valueType == PropertyValueTypes.PropValType_Array)
				ViewElement(p, ref view);
			return view ?? p;
		}

		internal static Module NewModule(Step step, string adapterKeyName)
		{
			Module module = null;
			CreateModule(step, adapterKeyName, ref module);
			return module ?? new GenericModule(step, adapterKeyName);
		}

		// A property of a kind the adapters make (one that is also a module, as a step type's GVIModule), else a plain one.
		internal static PropObj NewProperty(string kind, PropertyValueTypes type)
		{
			PropObj property = null;
			if (kind.Length > 0)
				CreateProperty(kind, ref property);
			return property ?? new PropObj(type);
		}

		// The adapter's module dialog on the step; true when the user changed the module and chose OK.
		internal static bool Specify(Step step, string adapterKeyName, int options)
		{
			bool specified = false;
			SpecifyModule(step, adapterKeyName, options, ref specified);
			return specified;
		}

		internal static Adapter NewAdapter(Engine engine, string adapterKeyName)
		{
			Adapter adapter = null;
			CreateAdapter(engine, adapterKeyName, ref adapter);
			return adapter ?? new GenericAdapter(adapterKeyName);
		}
	}
}
