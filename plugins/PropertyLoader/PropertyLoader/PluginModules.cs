/*
 * Holds a fixed table of four source plug-ins and finds one by id. Each SourcePlugin carries the
 * information the pane lists and builds a fresh options container whose shape depends on its kind.
 * A database source gets table names and a filter array, the .xlsx source a worksheet name, and
 * the text sources a decimal point. The summary method turns that container's string options back
 * into one line of text. Configuring, help and viewing do nothing here, and browsing hands the
 * given location back.
 */
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// What the step's settings pane asks a plug-in for, by these method names.
	/// </summary>
	public interface IPropertyLoaderPlugin
	{
		PropertyObject GetPluginSpecificOptions(CPropertyLoaderContext context);
		string GetPluginSpecificOptionsSummary(CPropertyLoaderContext context, PropertyObject options);
		void ConfigurePluginSpecificOptions(CPropertyLoaderContext context, PropertyObject options, object sequenceFileLoader);
		void DisplayPluginSpecificOptionsHelp(CPropertyLoaderContext context, PropertyObject options);
		string BrowsePropertyLoaderSource(CPropertyLoaderContext context, object location, object options);
		void ViewPropertyLoaderSource(CPropertyLoaderContext context, object options);
	}

	/// <summary>
	/// A source kind the core reads: CSV, tab-separated text, .xlsx workbooks, PostgreSQL tables. Its options are the
	/// sub-properties the pane's option panels bind to; it browses and views through the pane's own dialogs.
	/// </summary>
	public class SourcePlugin : IPropertyLoaderPlugin
	{
		/// <summary>
		/// The description is used as both Description and FormatDescription, and IconName is left
		/// empty.
		/// </summary>
		internal SourcePlugin(string id, PropertySelectorSourceType type, string description, string extension)
		{
			Information = new PropertyLoaderPluginInformation { Id = id, Type = type, Description = description, FormatDescription = description, Extension = extension, IconName = "" };
		}

		public PropertyLoaderPluginInformation Information { get; private set; }

		public PropertyObject GetPluginSpecificOptions(CPropertyLoaderContext context)
		{
			// A new container is built on each call, so every caller gets its own defaults.
			PropertyObject options = context.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			// InsertIfMissing lets each SetVal call below create its sub-property in the empty
			// container.
			const int insert = (int)PropertyOptions.PropOption_InsertIfMissing;
			// Type is checked before extension. Of the four plug-ins in the table, only the
			// PostgreSQL one is Database, the xlsx one gets Worksheet, and csv and txt get
			// DecimalPoint ".".
			if (Information.Type == PropertySelectorSourceType.Database)
			{
				options.SetValString(PropertyLoaderDatabaseSpecificOptions.GroupTableName, insert, "");
				options.SetValString(PropertyLoaderDatabaseSpecificOptions.PropertyTableName, insert, "");
				// The property table's filters: each a column and the value its rows must hold.
				PropertyObject filters = context.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
				// The fields go on the element prototype, so each filter element added later
				// starts with an empty ColumnName and ExpectedValue. The array itself starts with
				// no elements.
				filters.ArrayElementPrototype.SetValString(PropertyLoaderDatabaseSpecificOptions.ColumnName, insert, "");
				filters.ArrayElementPrototype.SetValString(PropertyLoaderDatabaseSpecificOptions.ExpectedValue, insert, "");
				options.SetPropertyObject(PropertyLoaderDatabaseSpecificOptions.Filter, insert, filters);
			}
			else if (Information.Extension == "xlsx")
				options.SetValString("Worksheet", insert, "");
			else
				options.SetValString("DecimalPoint", insert, ".");
			return options;
		}

		public string GetPluginSpecificOptionsSummary(CPropertyLoaderContext context, PropertyObject options)
		{
			List<string> parts = new List<string>();
			// Only string-valued sub-properties are listed. The database options give
			// GroupTableName = "", PropertyTableName = "" and skip the Filter array. A csv source
			// gives DecimalPoint = ".".
			for (int i = 0, count = options.GetNumSubProperties(""); i < count; i++)
			{
				PropertyObject option = options.GetNthSubProperty("", i, 0);
				if (option.Type.ValueType == PropertyValueTypes.PropValType_String)
					parts.Add(option.Name + " = \"" + option.GetValString("", 0) + "\"");
			}
			// Yields an empty string when the options hold no string values.
			return string.Join(", ", parts);
		}

		public void ConfigurePluginSpecificOptions(CPropertyLoaderContext context, PropertyObject options, object sequenceFileLoader)
		{
		}

		public void DisplayPluginSpecificOptionsHelp(CPropertyLoaderContext context, PropertyObject options)
		{
		}

		public string BrowsePropertyLoaderSource(CPropertyLoaderContext context, object location, object options)
		{
			// Returns the location when it is a string, otherwise null.
			return location as string;
		}

		public void ViewPropertyLoaderSource(CPropertyLoaderContext context, object options)
		{
		}
	}

	/// <summary>
	/// The plug-ins the core holds, found by id.
	/// </summary>
	public class PluginModules
	{
		/// <summary>
		/// This order is the order GetPluginsInformation adds their information to the single
		/// module.
		/// </summary>
		internal static readonly SourcePlugin[] Plugins =
		{
			new SourcePlugin("41DC9DED-3DD3-4F46-89E2-BA08B660973B", PropertySelectorSourceType.Directory, "Comma Separated Values (.csv)", "csv"),
			new SourcePlugin("28EE5C36-0A80-4E4D-BFB9-19FE8A294614", PropertySelectorSourceType.Directory, "Tab Delimited Text (.txt)", "txt"),
			new SourcePlugin("B4334892-570C-43CA-8170-D403522BB71F", PropertySelectorSourceType.Directory, "Excel Workbook (.xlsx)", "xlsx"),
			new SourcePlugin("76806EE6-BD0D-41AE-A58B-B3809508C92B", PropertySelectorSourceType.Database, "Database (PostgreSQL)", ""),
		};

		public IPropertyLoaderPlugin GetPropertyLoaderPluginForPluginId(string pluginId)
		{
			// Ids match case-insensitively. An unknown or null id falls through to null, and
			// GetPropertyLoaderOverrideOption then reports no feature as supported.
			foreach (SourcePlugin plugin in Plugins)
				if (string.Equals(plugin.Information.Id, pluginId, System.StringComparison.OrdinalIgnoreCase))
					return plugin;
			return null;
		}
	}
}
