using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationPlugin;

namespace NationalInstruments.TestStand.IOConfigurationPlugin
{
	/// <summary>
	/// Data types of session attributes; SweepAttributeData casts the stored number to it.
	/// </summary>
	public enum AttributeDataType
	{
		String,
		boolean,
		enumeration,
		float64,
		PropertyObjectNIRFSA_Rectangular_Complex_64
	}

	public interface IAttribute
	{
		string Name { get; }
		string DisplayName { get; }
		string CurrentValue { get; }
		string Units { get; }
		string ChannelName { get; }
		bool IsChannelBased { get; }
		bool IsSweepable { get; }
		AttributeDataType DataType { get; }
	}
}

namespace NationalInstruments.TestStand.IOConfigurationInterface
{
}

namespace NationalInstruments.TestStand.IOConfigurationNative
{
}

namespace NationalInstruments.TestStand.IOConfigurationFramework
{
	public static class IOConfigsConstants
	{
		public static readonly string[] AdaptersAvailableForCreatingIOSessions = { "DotNet Adapter", "LabVIEW", "LabVIEWNXG", "Python Adapter", "DLL Flexible Prototype Adapter" };

		/// <summary>
		/// The folder part of a configuration path; the manager finds configurations by the part after it.
		/// </summary>
		public const string ImportDepotPath = "IOConfigurations";
	}

	/// <summary>
	/// A plugin of the store: &lt;Plugin id name description versions selectedVersion icon instrumentTypes adapters/&gt;.
	/// </summary>
	public interface IIOConfigurationPluginInternal
	{
		string Id { get; }
		string EditorDescription { get; }
		IEnumerable<IAttribute> GetSweepableAttributes(string instrumentType, string modelName);
	}

	internal class IOConfigurationPluginInfo : IIOConfigurationPluginInternal
	{
		private readonly XElement _mStore;

		internal IOConfigurationPluginInfo(XElement element, XElement store)
		{
			Element = element;
			_mStore = store;
		}

		internal XElement Element { get; }

		public string Id => IOConfigurationStore.Attr(Element, "id");

		public string EditorDescription => IOConfigurationStore.Attr(Element, "description");

		internal IEnumerable<string> List(string attribute)
		{
			return IOConfigurationStore.Attr(Element, attribute).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The sweepable attributes the plugin's configurations give sessions of this instrument type and model, one per name.
		/// </summary>
		public IEnumerable<IAttribute> GetSweepableAttributes(string instrumentType, string modelName)
		{
			return _mStore.Elements("IOConfiguration").Where(c => IOConfigurationStore.Attr(c, "pluginId") == Id)
				.SelectMany(c => c.Elements("Session"))
				.Where(s => IOConfigurationStore.Attr(s, "instrumentType") == instrumentType && IOConfigurationStore.Attr(s, "modelName") == modelName)
				.SelectMany(s => s.Elements("Attribute")).Select(a => (IAttribute)new IOAttribute(a))
				.Where(a => a.IsSweepable).GroupBy(a => a.Name).Select(g => g.First()).ToList();
		}
	}

	/// <summary>
	/// The selected version of every plugin, saved back to the store.
	/// </summary>
	public class IOConfigurationPluginsSetting
	{
		public class IOConfigurationPluginSetting
		{
			internal IOConfigurationPluginSetting(IOConfigurationPluginInfo plugin)
			{
				Plugin = plugin;
				SelectedVersion = IOConfigurationStore.Attr(plugin.Element, "selectedVersion", SupportedVersions.LastOrDefault() ?? "");
			}

			internal IOConfigurationPluginInfo Plugin { get; }
			public string Name => IOConfigurationStore.Attr(Plugin.Element, "name", Plugin.Id);
			public string Description => IOConfigurationStore.Attr(Plugin.Element, "description");
			public IEnumerable<string> SupportedVersions => Plugin.List("versions");
			public bool IsValidPlugin => SupportedVersions.Contains(SelectedVersion);
			public string SelectedVersion { get; set; }

			public string GetAdditionalInfo(IEngine engine)
			{
				return IOConfigFrameworkUtil.GetLocalizedStr(engine, "IO_CONFIGURATION_SETTINGS_DLG", "INSTRUMENT_TYPES", string.Join(", ", Plugin.List("instrumentTypes")));
			}
		}

		private readonly IEngine _mEngine;
		private readonly List<IOConfigurationPluginSetting> _mPlugins;

		private IOConfigurationPluginsSetting(IEngine engine, IEnumerable<IIOConfigurationPluginInternal> plugins)
		{
			_mEngine = engine;
			_mPlugins = plugins.OfType<IOConfigurationPluginInfo>().Select(p => new IOConfigurationPluginSetting(p)).ToList();
		}

		public static IOConfigurationPluginsSetting GetInstance(IEngine engine, IEnumerable<IIOConfigurationPluginInternal> plugins)
		{
			return new IOConfigurationPluginsSetting(engine, plugins);
		}

		public int GetNumPlugins()
		{
			return _mPlugins.Count;
		}

		public IOConfigurationPluginSetting GetPluginInfo(int index)
		{
			return _mPlugins[index];
		}

		public void SaveDataInConfigFile()
		{
			var store = IOConfigurationStore.Load(_mEngine);
			foreach (var plugin in _mPlugins)
			{
				var element = store.Elements("Plugin").FirstOrDefault(p => IOConfigurationStore.Attr(p, "id") == plugin.Plugin.Id);
				element?.SetAttributeValue("selectedVersion", plugin.SelectedVersion);
			}
			IOConfigurationStore.Save(_mEngine, store);
		}
	}

	/// <summary>
	/// Plugin look-ups and the editor's entry points of the IO configuration framework.
	/// </summary>
	public static class IOConfigFrameworkHelper
	{
		public static List<IIOConfigurationPluginInternal> GetAllPlugins(IEngine engine)
		{
			var store = IOConfigurationStore.Load(engine);
			return store.Elements("Plugin").Select(p => (IIOConfigurationPluginInternal)new IOConfigurationPluginInfo(p, store)).ToList();
		}

		public static bool TryGetPluginById(IEngine engine, string pluginId, out IIOConfigurationPluginInternal plugin, out string errorMessage)
		{
			plugin = GetAllPlugins(engine).FirstOrDefault(p => string.Equals(p.Id, pluginId, StringComparison.OrdinalIgnoreCase));
			errorMessage = plugin == null ? IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, "PLUGIN_NOT_FOUND", pluginId) : "";
			return plugin != null;
		}

		/// <summary>
		/// The default editor plugin: the store's first.
		/// </summary>
		public static IIOConfigurationPluginInternal GetInstrumentStudioEditorPlugin(IEngine engine)
		{
			return GetAllPlugins(engine).FirstOrDefault();
		}

		/// <summary>
		/// The plugin's icon file, relative to the config folder; null without plugin or icon.
		/// </summary>
		public static string GetIconPath(IEngine engine, string pluginId)
		{
			TryGetPluginById(engine, pluginId, out var plugin, out _);
			string icon = plugin == null ? "" : IOConfigurationStore.Attr(((IOConfigurationPluginInfo)plugin).Element, "icon");
			return icon.Length == 0 ? null : Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), icon);
		}

		public static AutoCreateVariableLocationOptions GetVariableLocationFromSettings(IEngine engine)
		{
			return engine.StationOptions.AutoCreateVariableLocation;
		}

		/// <summary>
		/// An adapter's capability is its key name; a plugin supports the adapters its 'adapters' list names (all when empty).
		/// </summary>
		public static string GetAdapterCapability(IEngine engine, string adapterKeyName)
		{
			return adapterKeyName;
		}

		public static bool IsPluginCapabilitySupported(IEngine engine, string pluginId, string instrumentType, string adapterCapability, out string errorMessage)
		{
			if (!TryGetPluginById(engine, pluginId, out var plugin, out errorMessage))
			{
				return false;
			}
			var adapters = ((IOConfigurationPluginInfo)plugin).List("adapters").ToList();
			bool supported = adapters.Count == 0 || adapters.Contains(adapterCapability, StringComparer.OrdinalIgnoreCase);
			errorMessage = supported ? "" : IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, "ADAPTER_NOT_SUPPORTED", instrumentType, adapterCapability);
			return supported;
		}

		/// <summary>
		/// No external configuration editor runs here: the configuration is edited in the store file, and this reads it back.
		/// </summary>
		public static bool EditIOConfiguration(IEngine engine, string pluginId, byte[] previousSettings, string fileName, int parentHwnd, out IOConfiguration configuration)
		{
			return IOConfigurationManager.GetInstance(engine).TryGetIOConfiguration(fileName, out configuration);
		}

		public static void MonitorSfp(string pluginId, string logicalName, string instrumentType, IEngine engine)
		{
			throw new InvalidOperationException(IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, "NO_SOFT_FRONT_PANEL", logicalName, instrumentType));
		}

		public static void LaunchInstrumentStudioInDebugMode(IEngine engine)
		{
			throw new InvalidOperationException(IOConfigFrameworkUtil.GetLocalizedErrorMessage(engine, "NO_INSTRUMENT_PANEL_APPLICATION"));
		}
	}
}
