/*
 * Keeps the IO configuration plugins and configurations in one XML file in the TestStand
 * configuration folder. Every lookup re-reads that file, so nothing is cached between calls.
 * IOConfigurationManager finds a configuration element by name. IOConfiguration.FromXml reads that
 * element into IOSessionInfo objects, each holding AttributeInfo entries built from IOAttribute.
 * The ToPropertyObject methods copy the result into TestStand property containers for a step,
 * nesting configuration, sessions and attributes. Each session also carries the configuration's
 * full XML text, so it can later be parsed again to recover attribute values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationPlugin;

namespace NationalInstruments.TestStand.IOConfigurationFramework
{
	/// <summary>
	/// The one XML file holding the IO configuration plugins and configurations (Cfg/IOConfigurations.xml).
	/// </summary>
	internal static class IOConfigurationStore
	{
		internal const string FileName = "IOConfigurations.xml";

		internal static string GetPath(IEngine engine)
		{
			return Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), FileName);
		}

		internal static XElement Load(IEngine engine)
		{
			string path = GetPath(engine);
			// A missing file reads as an empty store root, so lookups find nothing; nothing is
			// written until Save is called.
			return File.Exists(path) ? XElement.Load(path) : new XElement("IOConfigurationStore");
		}

		internal static void Save(IEngine engine, XElement root)
		{
			string path = GetPath(engine);
			// Creates the configuration folder if it is absent, so that the following save can
			// write the file.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Writes the whole tree, replacing the file's earlier contents.
			root.Save(path);
		}

		internal static string Attr(XElement element, string name, string defaultValue = "")
		{
			// Casting a missing XAttribute to string gives null, which selects the default. An
			// attribute present but empty returns "" rather than the default.
			return (string)element.Attribute(name) ?? defaultValue;
		}
	}

	/// <summary>
	/// The configurations of the store, found by name.
	/// </summary>
	public class IOConfigurationManager
	{
		private readonly IEngine _mEngine;

		private IOConfigurationManager(IEngine engine)
		{
			_mEngine = engine;
		}

		public static IOConfigurationManager GetInstance(IEngine engine)
		{
			// A new manager is made on each call; it holds only the engine.
			return new IOConfigurationManager(engine);
		}

		public List<string> GetListOfConfiguration()
		{
			// Names come back in store order; a configuration without a name attribute appears as
			// "".
			return IOConfigurationStore.Load(_mEngine).Elements("IOConfiguration").Select(c => IOConfigurationStore.Attr(c, "name")).ToList();
		}

		/// <summary>
		/// Finds the configuration named by the path's last part; a configuration that doesn't parse has LoadState.Failed.
		/// </summary>
		public bool TryGetIOConfiguration(string path, out IOConfiguration configuration)
		{
			// Only the last path segment counts, so "IOConfigurations/Bench_1.xml" is looked up as
			// "Bench_1.xml".
			string name = Path.GetFileName(path);
			// A configuration matches either by its name, ignoring case, or by its derived file
			// name, compared exactly. For example, name "Bench:1" with extension ".xml" matches
			// "Bench_1.xml".
			var element = IOConfigurationStore.Load(_mEngine).Elements("IOConfiguration")
				.FirstOrDefault(c => string.Equals(IOConfigurationStore.Attr(c, "name"), name, StringComparison.OrdinalIgnoreCase)
					|| IOConfigFrameworkUtil.GetFileNameFromDisplayName(IOConfigurationStore.Attr(c, "name"), IOConfigurationStore.Attr(c, "extension")) == name);
			// The first match wins, so a later configuration with the same name can't be reached.
			configuration = element == null ? null : IOConfiguration.FromXml(element, IOConfigurationStore.Attr(element, "pluginId"), _mEngine);
			return configuration != null;
		}
	}

	/// <summary>
	/// One IO configuration: its sessions, read from its XML element.
	/// </summary>
	public class IOConfiguration
	{
		public enum LoadState
		{
			Success,
			Failed
		}

		/// <summary>
		/// Failed is set only when reading the sessions throws ArgumentException; the sessions read
		/// before that point are kept.
		/// </summary>
		public LoadState CurrentLoadState { get; private set; }

		public string DisplayName { get; private set; }

		public string PluginId { get; private set; }

		public string Extension { get; private set; }

		public string SerializedDataStr { get; private set; }

		public List<IOSessionInfo> Sessions { get; } = new List<IOSessionInfo>();

		public Engine Engine { get; private set; }

		/// <summary>
		/// For example "IOConfigurations/Bench_1.xml", whose last segment TryGetIOConfiguration
		/// resolves back to this configuration.
		/// </summary>
		public string ShortPath => IOConfigsConstants.ImportDepotPath + "/" + IOConfigFrameworkUtil.GetFileNameFromDisplayName(DisplayName, Extension);

		/// <summary>
		/// Null when the configuration was parsed without an engine, as
		/// PopulateAttributesInformation does.
		/// </summary>
		public string IconPath => Engine == null ? null : IOConfigFrameworkHelper.GetIconPath(Engine, PluginId);

		public IIOConfigurationPluginInternal Plugin
		{
			get
			{
				IOConfigFrameworkHelper.TryGetPluginById(Engine, PluginId, out var plugin, out var error);
				// A plugin id the store doesn't list throws with the localized not-found message.
				return plugin ?? throw new InvalidOperationException(error);
			}
		}

		/// <summary>
		/// The configuration is edited in the store file; this reads it back into this object.
		/// </summary>
		public void ShowSfPAndRefresh(IEngine engine, bool refresh)
		{
			// With refresh false nothing happens. The reload looks the configuration up by
			// DisplayName; when it isn't found, this object is left unchanged.
			if (refresh && IOConfigurationManager.GetInstance(engine).TryGetIOConfiguration(DisplayName, out var reloaded))
			{
				CurrentLoadState = reloaded.CurrentLoadState;
				SerializedDataStr = reloaded.SerializedDataStr;
				// Sessions is read-only, so it is refilled in place; code holding the list sees
				// the new contents. DisplayName, PluginId, Extension and Engine keep their values.
				Sessions.Clear();
				Sessions.AddRange(reloaded.Sessions);
			}
		}

		/// <summary>
		/// Opens the folder of the store file in the system's file browser.
		/// </summary>
		public void OpenInExplorer()
		{
			System.Diagnostics.Process.Start(Path.GetDirectoryName(IOConfigurationStore.GetPath(Engine)));
		}

		internal static IOConfiguration FromXml(XElement element, string pluginId, IEngine engine)
		{
			// SerializedDataStr holds the whole element, sessions included, without formatting;
			// every session gets the same text.
			var configuration = new IOConfiguration
			{
				Engine = engine as Engine,
				DisplayName = IOConfigurationStore.Attr(element, "name"),
				PluginId = pluginId,
				Extension = IOConfigurationStore.Attr(element, "extension"),
				SerializedDataStr = element.ToString(SaveOptions.DisableFormatting),
				CurrentLoadState = LoadState.Success
			};
			// An unknown or empty attribute type makes Enum.Parse in IOAttribute throw
			// ArgumentException. That marks the configuration Failed instead of aborting the load.
			try
			{
				int index = 0;
				foreach (var session in element.Elements("Session"))
				{
					// The index is the session's position among the Session elements, the same
					// position PopulateAttributesInformation uses as sessionIndex.
					configuration.Sessions.Add(new IOSessionInfo(session, pluginId, index++, configuration.SerializedDataStr));
				}
			}
			catch (ArgumentException)
			{
				configuration.CurrentLoadState = LoadState.Failed;
			}
			return configuration;
		}

		/// <summary>
		/// The step's form of the configuration: DisplayName, PluginId, Extension, TimeStamp, SerializedData, CheckState and the IOSessions array.
		/// </summary>
		public PropertyObject ToPropertyObject(IEngine engine)
		{
			var configuration = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			configuration.SetValString("DisplayName", (int)PropertyOptions.PropOption_InsertIfMissing, DisplayName);
			configuration.SetValString("PluginId", (int)PropertyOptions.PropOption_InsertIfMissing, PluginId ?? "");
			configuration.SetValString("Extension", (int)PropertyOptions.PropOption_InsertIfMissing, Extension);
			// Each conversion stamps the current local time, formatted in the invariant culture.
			configuration.SetValString("TimeStamp", (int)PropertyOptions.PropOption_InsertIfMissing, DateTime.Now.ToString(CultureInfo.InvariantCulture));
			configuration.SetValString("SerializedData", (int)PropertyOptions.PropOption_InsertIfMissing, SerializedDataStr);
			configuration.SetValNumber("CheckState", (int)PropertyOptions.PropOption_InsertIfMissing, 1);
			// The true argument makes this an array. It is sized first and then filled by offset,
			// in Sessions order.
			var sessions = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
			sessions.Name = "IOSessions";
			sessions.SetNumElements(Sessions.Count, 0);
			for (int i = 0; i < Sessions.Count; i++)
			{
				sessions.SetPropertyObjectByOffset(i, 0, Sessions[i].ToPropertyObject(engine));
			}
			configuration.SetPropertyObject("IOSessions", (int)PropertyOptions.PropOption_InsertIfMissing, sessions);
			return configuration;
		}
	}

	/// <summary>
	/// What identifies a session's instrument.
	/// </summary>
	public class IOSessionIdentity
	{
		public string AliasName { get; internal set; }
		public string InstrumentType { get; internal set; }
		public string ModelName { get; internal set; }
		public string Location { get; internal set; }
		public string ChannelList { get; internal set; }
		public string Description { get; internal set; }
		public bool IsCustomPanel { get; internal set; }
	}

	/// <summary>
	/// One session of a configuration and its attributes.
	/// </summary>
	public class IOSessionInfo
	{
		private readonly string _mPluginId;
		private readonly int _mIndex;
		private readonly string _mSerializedData;
		private readonly string _mPanelName;
		private readonly string _mPanelDescription;

		internal IOSessionInfo(XElement element, string pluginId, int index, string serializedData)
		{
			_mPluginId = pluginId;
			_mIndex = index;
			_mSerializedData = serializedData;
			_mPanelName = IOConfigurationStore.Attr(element, "panelName");
			_mPanelDescription = IOConfigurationStore.Attr(element, "panelDescription");
			SessionInformation = new IOSessionIdentity
			{
				AliasName = IOConfigurationStore.Attr(element, "logicalName"),
				InstrumentType = IOConfigurationStore.Attr(element, "instrumentType"),
				ModelName = IOConfigurationStore.Attr(element, "modelName"),
				Location = IOConfigurationStore.Attr(element, "location"),
				ChannelList = IOConfigurationStore.Attr(element, "channelList"),
				Description = IOConfigurationStore.Attr(element, "description"),
				IsCustomPanel = IOConfigurationStore.Attr(element, "customPanel") == "true"
			};
			foreach (var attribute in element.Elements("Attribute"))
			{
				var info = new AttributeInfo(new IOAttribute(attribute));
				// Channel-based attributes are keyed "channel/name", for example "ch0/Gain", so
				// one name on several channels keeps one entry per channel. A repeated key keeps
				// the later element.
				AllAttributes[info.Attribute.IsChannelBased ? info.Attribute.ChannelName + "/" + info.Attribute.Name : info.Attribute.Name] = info;
			}
		}

		public IOSessionIdentity SessionInformation { get; }

		public Dictionary<string, AttributeInfo> AllAttributes { get; } = new Dictionary<string, AttributeInfo>();

		public string GetCustomPanelName()
		{
			return _mPanelName;
		}

		public string GetDescription(IOConfigFrameworkUtil.DescriptionType type)
		{
			var s = SessionInformation;
			// A custom-panel session always shows its panel description, whatever format is asked
			// for.
			return s.IsCustomPanel ? _mPanelDescription : IOConfigFrameworkUtil.GetFormattedSessionDescription(type, s.AliasName, s.InstrumentType, s.ModelName, s.Location, s.ChannelList, s.Description);
		}

		/// <summary>
		/// The step's form of a session: CheckState, Description, SessionExpr and the attributes SessionData (SessionInfo, CustomPanelInfo, AllAttributes, SweepableAttributes).
		/// </summary>
		public PropertyObject ToPropertyObject(IEngine engine)
		{
			const int insert = (int)PropertyOptions.PropOption_InsertIfMissing;
			var s = SessionInformation;
			var session = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			session.SetValNumber("CheckState", insert, 1);
			// A custom-panel session is shown by its panel name, any other session by its logical
			// name.
			session.SetValString("DisplayName", insert, s.IsCustomPanel ? _mPanelName : s.AliasName);
			session.SetValString("Description", insert, s.Description);
			session.SetValString("SessionExpr", insert, "");
			// The session data is written into the session's attribute object rather than as its
			// own subproperties.
			var data = session.Attributes;
			data.SetValString("SessionData.PluginId", insert, _mPluginId ?? "");
			data.SetValNumber("SessionData.Index", insert, _mIndex);
			data.SetValString("SessionData.SerializedData", insert, _mSerializedData);
			data.SetValBoolean("SessionData.IsCustomPanel", insert, s.IsCustomPanel);
			data.SetValString("SessionData.CustomPanelInfo.PanelName", insert, _mPanelName);
			data.SetValString("SessionData.CustomPanelInfo.Description", insert, _mPanelDescription);
			// For a custom-panel session this holds the panel description, as GetDescription
			// returns it.
			data.SetValString("SessionData.CustomPanelInfo.LongDescription", insert, GetDescription(IOConfigFrameworkUtil.DescriptionType.Long));
			data.SetValString("SessionData.SessionInfo.LogicalName", insert, s.AliasName);
			data.SetValString("SessionData.SessionInfo.InstrumentType", insert, s.InstrumentType);
			data.SetValString("SessionData.SessionInfo.ModelName", insert, s.ModelName);
			data.SetValString("SessionData.SessionInfo.Location", insert, s.Location);
			data.SetValString("SessionData.SessionInfo.ChannelList", insert, s.ChannelList);
			data.SetValString("SessionData.SessionInfo.Description", insert, s.Description);
			data.SetPropertyObject("SessionData.AllAttributes", insert, ToArray(engine, AllAttributes.Values));
			// The sweepable list is a subset of AllAttributes, in the same order.
			data.SetPropertyObject("SessionData.SweepableAttributes", insert, ToArray(engine, AllAttributes.Values.Where(a => a.Attribute.IsSweepable)));
			return session;
		}

		private static PropertyObject ToArray(IEngine engine, IEnumerable<AttributeInfo> attributes)
		{
			var list = attributes.ToList();
			var array = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
			// With no attributes the array is empty but still present.
			array.SetNumElements(list.Count, 0);
			for (int i = 0; i < list.Count; i++)
			{
				array.SetPropertyObjectByOffset(i, 0, list[i].ToPropertyObject(engine));
			}
			return array;
		}
	}

	/// <summary>
	/// An attribute of a session.
	/// </summary>
	public class AttributeInfo
	{
		internal AttributeInfo(IOAttribute attribute)
		{
			Attribute = attribute;
		}

		public IAttribute Attribute { get; }

		/// <summary>
		/// DisplayName, DefaultValue, Units, Type, IsChannelBased, ChannelName, ChannelNames.
		/// </summary>
		public PropertyObject ToPropertyObject(IEngine engine)
		{
			const int insert = (int)PropertyOptions.PropOption_InsertIfMissing;
			var attribute = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			attribute.SetValString("DisplayName", insert, Attribute.DisplayName);
			attribute.SetValString("DefaultValue", insert, Attribute.CurrentValue);
			attribute.SetValString("Units", insert, Attribute.Units);
			// Type stores the enum's position: String is 0, boolean 1, enumeration 2, float64 3
			// and the last member 4.
			attribute.SetValNumber("Type", insert, (int)Attribute.DataType);
			attribute.SetValBoolean("IsChannelBased", insert, Attribute.IsChannelBased);
			attribute.SetValString("ChannelName", insert, Attribute.ChannelName);
			var channels = engine.NewPropertyObject(PropertyValueTypes.PropValType_String, true, "", 0);
			// ChannelNames has one entry, the channel name, for a channel-based attribute and none
			// otherwise.
			channels.SetNumElements(Attribute.IsChannelBased ? 1 : 0, 0);
			if (Attribute.IsChannelBased)
			{
				channels.SetValStringByOffset(0, 0, Attribute.ChannelName);
			}
			attribute.SetPropertyObject("ChannelNames", insert, channels);
			return attribute;
		}
	}

	/// <summary>
	/// An attribute read from an &lt;Attribute&gt; element.
	/// </summary>
	internal class IOAttribute : IAttribute
	{
		internal IOAttribute(XElement element)
		{
			Name = IOConfigurationStore.Attr(element, "name");
			// Without a displayName attribute the name is shown.
			DisplayName = IOConfigurationStore.Attr(element, "displayName", Name);
			CurrentValue = IOConfigurationStore.Attr(element, "value");
			Units = IOConfigurationStore.Attr(element, "units");
			ChannelName = IOConfigurationStore.Attr(element, "channel");
			// Only the exact lowercase text "true" makes an attribute sweepable.
			IsSweepable = IOConfigurationStore.Attr(element, "sweepable") == "true";
			// The parse ignores case, and a missing type reads as String. An empty or unknown type
			// throws ArgumentException.
			DataType = (AttributeDataType)Enum.Parse(typeof(AttributeDataType), IOConfigurationStore.Attr(element, "type", "String"), true);
		}

		public string Name { get; }
		public string DisplayName { get; }
		public string CurrentValue { get; }
		public string Units { get; }
		public string ChannelName { get; }
		/// <summary>
		/// An attribute is channel-based exactly when its channel attribute is non-empty.
		/// </summary>
		public bool IsChannelBased => !string.IsNullOrEmpty(ChannelName);
		public bool IsSweepable { get; }
		public AttributeDataType DataType { get; }
	}
}
