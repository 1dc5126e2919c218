using System.Collections.Generic;
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// Entry points the step's settings pane calls by name through reflection.
	/// </summary>
	public static class EntryPointsForStepSettingsPane
	{
		/// <summary>
		/// The context one import or export works in. The operation is the pane's own enumeration, kept as given.
		/// </summary>
		public static CPropertyLoaderContext CreatePropertyLoaderContext(SequenceContext context, string sourcePath, string aliasPath, object operation,
			object options, SequenceFile sequenceFile, bool isUsingTool, bool useAlias)
		{
			PlugInFolder.ResolveBeside(typeof(EntryPointsForStepSettingsPane));
			return new CPropertyLoaderContext(context, sourcePath, aliasPath, operation, sequenceFile, isUsingTool, useAlias) { Options = options as ImportOptions };
		}

		public static PluginModules GetPlugins(SequenceContext context)
		{
			return new PluginModules();
		}

		/// <summary>
		/// The core is the one plug-in module; it holds every source kind.
		/// </summary>
		public static List<PluginModuleInformation> GetPluginsInformation(SequenceContext context, bool includeInvalidPlugins)
		{
			PluginModuleInformation module = new PluginModuleInformation { PluginPath = typeof(PluginModules).Assembly.Location, IsPlugin = true, Type = PropertySelectorPluginType.ManagedPlugin };
			foreach (SourcePlugin plugin in PluginModules.Plugins)
				module.PluginInformations.Add(plugin.Information);
			return new List<PluginModuleInformation> { module };
		}

		/// <summary>
		/// Every source kind supports the pane's defaults; without a plug-in nothing can be browsed, viewed or exported.
		/// </summary>
		public static PropertyLoaderOverrideOption GetPropertyLoaderOverrideOption(CPropertyLoaderContext context, IPropertyLoaderPlugin plugin)
		{
			return new PropertyLoaderOverrideOption
			{
				SupportedPropertiesLookup = new string[0], SupportedPropertiesType = new string[0], SupportedStepUniqueId = "", SupportedTargetSequence = "", SourceLocation = "",
				SupportsAlias = plugin != null, SupportsExport = plugin != null, SupportsGroups = plugin != null, SupportsImportAllData = plugin != null, SupportsPropertySelector = plugin != null,
			};
		}

		public static ImportOptions GetImportOptions(string stepUniqueIdLookup, bool importAllDataFromSource, bool expandToRelatedExecutions,
			int propertiesMissingInSourceAction, int propertiesMissingInDestinationAction, string sequenceNames)
		{
			return new ImportOptions { StepUniqueIdLookup = stepUniqueIdLookup, ImportAllDataFromSource = importAllDataFromSource, ExpandToRelatedExecutions = expandToRelatedExecutions,
				MissingInSource = (PropertyNotPresentInSourceOperation)propertiesMissingInSourceAction, MissingInDestination = (PropertyNotPresentInDestinationOperation)propertiesMissingInDestinationAction, SequenceNames = sequenceNames };
		}

		public static SequenceFile GetSequenceFileLoader(SequenceFile sequenceFile, CPropertyLoaderContext context, PropertyObject pluginSpecificOptions)
		{
			return sequenceFile;
		}

		/// <summary>
		/// The aliases of the context's alias file, for every source kind; none when the source doesn't use them.
		/// </summary>
		public static List<AliasNamesInformation> GetAliasNames(CPropertyLoaderContext context, IPropertyLoaderPlugin plugin)
		{
			return context.ReadAliases();
		}

		/// <summary>
		/// Fills items with each row of the source, split into category, sequence, step and lookup, with the type the
		/// property has in the sequence file. A database source with a group table fills groups from it, a property
		/// row's third column naming its group; rows without one are in the default group (id and name empty).
		/// </summary>
		public static void GetImportPropertyItems(string pluginId, CPropertyLoaderContext context, PropertyObject pluginSpecificOptions, PropertyObject source,
			List<ImportPropertyItemInSouce> items, List<PropertySourceGroupInSouce> groups)
		{
			context.UsePluginOptions(pluginSpecificOptions);
			if (!string.IsNullOrEmpty(context.GroupTableName))
				foreach (string[] row in context.ReadGroups())
					groups.Add(new PropertySourceGroupInSouce { ID = row[0], Name = row.Length > 1 ? row[1] : "", Description = row.Length > 2 ? row[2] : "" });
			foreach (string[] row in context.ReadSource())
			{
				PropertySelectorCategory category;
				string sequence, step, lookup;
				PropertyLoaderMiscUtil.GetDetailsForLookup(row[0], out category, out sequence, out step, out lookup);
				// A lookup without a sequence name or step id is generic: the selector finds it in each sequence or step.
				if (category == PropertySelectorCategory.Unknown)
					PropertyLoaderMiscUtil.GetDetailsForAliasLookup(row[0], out category, out sequence, out step, out lookup);
				if (category == PropertySelectorCategory.Unknown)
					continue;
				PropertyObject property = context.Find(row[0]);
				items.Add(new ImportPropertyItemInSouce { GroupId = row.Length > 2 && !string.IsNullOrEmpty(context.GroupTableName) ? row[2] : "", SequenceName = sequence, StepId = step, PropertyLookupOrAlias = lookup, Category = category,
					TypeName = property == null ? "" : property.GetTypeDisplayString("", 0), LowerDimension = "", UpperDimension = "" });
			}
			if (groups != null && !groups.Exists(group => group.ID == "") && items.Exists(item => item.GroupId == ""))
				groups.Add(new PropertySourceGroupInSouce { ID = "", Name = "", Description = "" });
		}

		/// <summary>
		/// Shows the target file beside a copy with every enabled source imported in turn, as differences (each target file
		/// beside its own copy).
		/// </summary>
		public static void ImportPreview(List<ImportPreviewSourceInfo> sources, SequenceContext context)
		{
			List<PropertyObjectFile> files = new List<PropertyObjectFile>();
			List<string> names = new List<string>();
			Dictionary<string, SequenceFile> copies = new Dictionary<string, SequenceFile>();
			foreach (ImportPreviewSourceInfo source in sources)
			{
				SequenceFile copy;
				if (!copies.TryGetValue(source.TargetSequenceFile.Path, out copy))
				{
					string copyPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(source.TargetSequenceFile.Path));
					File.Copy(source.TargetSequenceFile.Path, copyPath);
					copies[source.TargetSequenceFile.Path] = copy = context.Engine.GetSequenceFileEx(copyPath, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
					files.Add(source.TargetSequenceFile.AsPropertyObjectFile());
					files.Add(copy.AsPropertyObjectFile());
				}
				ImportOptions options = GetImportOptions(source.StepUniqueIdLookup, source.ImportAllDataFromSource, source.ImportToRelatedExecutions, (int)source.PropertyNotPresentInSouceAction,
					(int)source.PropertyNotPresentInDestinationAction, source.TargetSequenceName);
				// A file source is beside the target file, a database source's location is its connection string.
				string location = CPropertyLoaderContext.TableOption(source.PluginSpecificOptions, PropertyLoaderDatabaseSpecificOptions.PropertyTableName) != null
					? source.SourceLocation : Path.Combine(Path.GetDirectoryName(source.TargetSequenceFile.Path), source.SourceLocation);
				string aliases = string.IsNullOrEmpty(source.AliasLocation) ? "" : Path.Combine(Path.GetDirectoryName(source.TargetSequenceFile.Path), source.AliasLocation);
				new CPropertyLoaderContext(context, location, aliases, PropertySelectorOperation.Import, copy, false, source.UseAlias) { Options = options }
					.UsePluginOptions(source.PluginSpecificOptions).Import(options.ImportAllDataFromSource ? null : SelectedLookups(source.GroupPropertyObject));
				names.Add(source.SourceName);
			}
			using (ImportPreviewForm form = new ImportPreviewForm(context.Engine, files, names))
				form.ShowDialog();
		}

		/// <summary>
		/// The properties the source's groups select (each group's SelectedProperties).
		/// </summary>
		private static List<string> SelectedLookups(PropertyObject groups)
		{
			List<string> lookups = new List<string>();
			for (int i = 0; groups != null && i < groups.GetNumElements(); i++)
			{
				PropertyObject selected = groups.GetPropertyObjectByOffset(i, 0).GetPropertyObject("SelectedProperties", 0);
				for (int j = 0; j < selected.GetNumElements(); j++)
					lookups.Add(selected.GetValStringByOffset(j, 0));
			}
			return lookups;
		}
	}

	/// <summary>
	/// The common options of an import.
	/// </summary>
	public class ImportOptions
	{
		public string StepUniqueIdLookup { get; set; }
		public bool ImportAllDataFromSource { get; set; }
		public bool ExpandToRelatedExecutions { get; set; }
		public PropertyNotPresentInSourceOperation MissingInSource { get; set; }
		public PropertyNotPresentInDestinationOperation MissingInDestination { get; set; }
		/// <summary>
		/// The target sequences: a name, names joined by "|", the current sequence or all sequences (empty too).
		/// </summary>
		public string SequenceNames { get; set; }
	}
}
