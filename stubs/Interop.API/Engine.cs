// Stand-in for the engine's API (can't be had here): the engine object and the other creatable classes.
using System;

namespace NationalInstruments.TestStand.Interop.API
{
	public class EngineClass : Engine2
	{
	}

	public class EngineEnvironmentClass : EngineEnvironment
	{
	}

	public class FeatureToggleClass : FeatureToggle
	{
	}

	public class UIStyleClass
	{
	}

	internal class GenericModule : Module
	{
		internal GenericModule(Step step, string adapterKeyName)
		{
		}
	}

	internal class GenericAdapter : Adapter
	{
		internal GenericAdapter(string adapterKeyName)
		{
		}
	}
}
