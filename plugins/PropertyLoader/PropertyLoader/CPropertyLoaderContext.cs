using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// Moves property values between a sequence file and a source file. A .xlsx source is read and written by the Excel
	/// plug-in, a .txt source is tab separated, any other a CSV (RFC 4180 quoting); with a property table named, the
	/// source is a connection string and the database plug-in reads and writes that table. Each row is a lookup and its value,
	/// after the header row "Property" and "Value".
	/// </summary>
	public class CPropertyLoaderContext
	{
		private static readonly Regex sLocationPattern = new Regex(@"^(StationGlobals|FileGlobals|Sequence\[""([^""]+)""\]\.(Locals|Parameters|Step\[""([^""]+)""\]))\.(.+)$");
		private static readonly Regex sAliasReference = new Regex("<([^>]*)>");
		private static readonly Regex sUnquotedName = new Regex(@"(^|\.)(Sequence|Step)\[([^""\]]+)\]");
		private readonly SequenceContext mContext;
		private readonly SequenceFile mSequenceFile;
		private readonly string mLocation;
		private readonly List<string[]> mFilters = new List<string[]>();

		public CPropertyLoaderContext(SequenceContext context, string sourcePath, string aliasPath, object operation, SequenceFile sequenceFile, bool isUsingTool, bool useAlias)
		{
			mContext = context;
			mSequenceFile = sequenceFile ?? (context != null ? context.SequenceFile : null);
			mLocation = sourcePath;
			// A relative source or alias file is beside the sequence file.
			SourcePath = BesideFile(sourcePath);
			AliasPath = string.IsNullOrEmpty(aliasPath) ? "" : BesideFile(aliasPath);
			Operation = operation;
			IsUsingTool = isUsingTool;
			UseAlias = useAlias;
		}

		private string BesideFile(string path)
		{
			return mSequenceFile != null && !string.IsNullOrEmpty(mSequenceFile.Path) && !Path.IsPathRooted(path) ? Path.Combine(Path.GetDirectoryName(mSequenceFile.Path), path) : path;
		}

		public string SourcePath { get; private set; }
		public string AliasPath { get; private set; }
		public object Operation { get; private set; }
		public bool IsUsingTool { get; private set; }
		public bool UseAlias { get; private set; }
		public ImportOptions Options { get; set; }
		public string PropertyTableName { get; set; }
		public string GroupTableName { get; set; }

		/// <summary>
		/// A database source's table option (Options.PluginSpecific.PropertyTableName or GroupTableName, as the pane sets
		/// them), or null for other sources.
		/// </summary>
		internal static string TableOption(PropertyObject pluginSpecificOptions, string name)
		{
			return pluginSpecificOptions != null && pluginSpecificOptions.Exists(name, 0) ? pluginSpecificOptions.GetValString(name, 0) : null;
		}

		/// <summary>
		/// Takes the table names and the property table's filters from the source's plug-in options, where the pane keeps them.
		/// </summary>
		internal CPropertyLoaderContext UsePluginOptions(PropertyObject pluginSpecificOptions)
		{
			PropertyTableName = TableOption(pluginSpecificOptions, PropertyLoaderDatabaseSpecificOptions.PropertyTableName) ?? PropertyTableName;
			GroupTableName = TableOption(pluginSpecificOptions, PropertyLoaderDatabaseSpecificOptions.GroupTableName) ?? GroupTableName;
			if (pluginSpecificOptions != null && pluginSpecificOptions.Exists(PropertyLoaderDatabaseSpecificOptions.Filter, 0))
			{
				PropertyObject filters = pluginSpecificOptions.GetPropertyObject(PropertyLoaderDatabaseSpecificOptions.Filter, 0);
				for (int i = 0; i < filters.GetNumElements(); i++)
				{
					// A filter without a column is one the user has not filled in yet.
					PropertyObject filter = filters.GetPropertyObjectByOffset(i, 0);
					if (filter.GetValString(PropertyLoaderDatabaseSpecificOptions.ColumnName, 0).Length > 0)
						mFilters.Add(new[] { filter.GetValString(PropertyLoaderDatabaseSpecificOptions.ColumnName, 0), filter.GetValString(PropertyLoaderDatabaseSpecificOptions.ExpectedValue, 0) });
				}
			}
			return this;
		}

		public Engine Engine
		{
			get { return mContext != null ? mContext.Engine : null; }
		}

		private char Separator
		{
			get { return string.Equals(Path.GetExtension(SourcePath), ".txt", StringComparison.OrdinalIgnoreCase) ? '\t' : ','; }
		}

		/// <summary>
		/// Sets each chosen lookup (all rows when lookups is null) to the source's value; returns how many were set. A row
		/// whose property is missing from the sequence file throws.
		/// </summary>
		public int Import(IEnumerable<string> lookups)
		{
			HashSet<string> chosen = lookups == null ? null : new HashSet<string>(lookups, StringComparer.OrdinalIgnoreCase);
			int count = 0;
			foreach (string[] row in ReadSource())
			{
				if (chosen != null && !chosen.Contains(row[0]))
					continue;
				PropertyObject target = Find(row[0]);
				if (target == null && Options != null && Options.MissingInDestination == PropertyNotPresentInDestinationOperation.Skip)
					continue;
				if (target == null)
					throw new InvalidOperationException("The property " + row[0] + " is not in the sequence file.");
				switch (target.Type.ValueType)
				{
					case PropertyValueTypes.PropValType_Number:
						target.SetValNumber("", 0, double.Parse(row[1], CultureInfo.InvariantCulture));
						break;
					case PropertyValueTypes.PropValType_Boolean:
						target.SetValBoolean("", 0, bool.Parse(row[1]));
						break;
					default:
						target.SetValString("", 0, row[1]);
						break;
				}
				count++;
			}
			return count;
		}

		/// <summary>
		/// Writes the lookups and their current values to the source file.
		/// </summary>
		public void Export(IEnumerable<string> lookups)
		{
			List<string[]> rows = new List<string[]> { new[] { "Property", "Value" } };
			foreach (string location in lookups)
			{
				string lookup;
				PropertyObject property = Resolve(location, out lookup);
				if (property == null || !property.Exists(lookup, 0))
					throw new InvalidOperationException("The property " + location + " is not in the sequence file.");
				PropertyObject source = property.GetPropertyObject(lookup, 0);
				rows.Add(new[] { location, source.Type.ValueType == PropertyValueTypes.PropValType_Number
					? source.GetValNumber("", 0).ToString("R", CultureInfo.InvariantCulture) : source.GetValString("", 0) });
			}
			if (PropertyTableName != null)
			{
				WriteTable(rows.Skip(1));
				return;
			}
			if (IsWorkbook)
			{
				WriteWorkbook(rows);
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (string[] row in rows)
				text.Append(string.Join(Separator.ToString(), row.Select(field => Quote(field, Separator)))).Append("\r\n");
			File.WriteAllText(SourcePath, text.ToString());
		}

		private bool IsWorkbook
		{
			get { return string.Equals(Path.GetExtension(SourcePath), ".xlsx", StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>
		/// The source's rows after the header, those with a lookup and a value; a lookup's alias reference is resolved.
		/// </summary>
		internal IEnumerable<string[]> ReadSource()
		{
			List<AliasNamesInformation> aliases = ReadAliases();
			return (PropertyTableName != null ? ReadTable() : IsWorkbook ? ReadWorkbook() : ReadRows(File.ReadAllText(SourcePath), Separator)).Skip(1).Where(row => row.Length >= 2)
				.Select(row => row.Take(1).Select(lookup => ResolveAlias(lookup, aliases)).Concat(row.Skip(1)).ToArray());
		}

		/// <summary>
		/// The aliases of the alias file (CSV) when the source uses them: after a header row, each row an alias and the lookup
		/// it stands for, names in brackets quoted or not (Sequence[MainSequence].Step[Check].Limits.Low). A lookup without a
		/// sequence name (Sequence.Locals.x) or step id (Sequence.Step.Limits.Low) is generic. Each lookup is given as the
		/// property selector compares it, its sequence and step names unquoted.
		/// </summary>
		internal List<AliasNamesInformation> ReadAliases()
		{
			List<AliasNamesInformation> aliases = new List<AliasNamesInformation>();
			if (!UseAlias || AliasPath.Length == 0)
				return aliases;
			foreach (string[] row in ReadRows(File.ReadAllText(AliasPath), ',').Skip(1).Where(row => row.Length >= 2))
			{
				string lookup = sUnquotedName.Replace(row[1].Trim(), "$1$2[\"$3\"]");
				PropertySelectorCategory category;
				string sequence, step, rest;
				PropertyLoaderMiscUtil.GetDetailsForAliasLookup(lookup, out category, out sequence, out step, out rest);
				aliases.Add(new AliasNamesInformation { Alias = row[0].Trim(), LookUp = lookup.StartsWith("Sequence[\"") ? lookup.Replace("[\"", "[").Replace("\"]", "]") : lookup,
					Sequence = sequence, StepId = step, Category = category });
			}
			return aliases;
		}

		/// <summary>
		/// The lookup with its alias reference (&lt;name&gt;) replaced as the property selector does: a step or sequence
		/// generic alias fills in the rest where the reference stands (Sequence["Main"].Step["Check"]&lt;Low&gt;), any other
		/// is the whole lookup, followed by what comes after the reference (&lt;Limits&gt;.Low).
		/// </summary>
		private static string ResolveAlias(string lookup, List<AliasNamesInformation> aliases)
		{
			Match reference = sAliasReference.Match(lookup);
			AliasNamesInformation alias = reference.Success ? aliases.FirstOrDefault(a => a.Alias == reference.Groups[1].Value) : null;
			if (alias == null)
				return lookup;
			string target = sUnquotedName.Replace(alias.LookUp, "$1$2[\"$3\"]");
			if (alias.LookUp.IndexOf("Step.", StringComparison.OrdinalIgnoreCase) >= 0)
				return lookup.Replace(reference.Value, target.Replace("Sequence.Step", ""));
			if (alias.LookUp.StartsWith("Sequence.", StringComparison.OrdinalIgnoreCase))
				return lookup.Replace(reference.Value, target.Replace("Sequence", ""));
			return target + lookup.Substring(reference.Index + reference.Length);
		}

		// These apart and not inlined, so that each plug-in loads only for its own sources.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private List<string[]> ReadTable()
		{
			return NI_Database.DatabasePluginHelper.ReadRows(mLocation, PropertyTableName, mFilters);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteTable(IEnumerable<string[]> rows)
		{
			NI_Database.DatabasePluginHelper.WriteRows(mLocation, PropertyTableName, rows);
		}

		/// <summary>
		/// The group table's rows after its header: each a group's id, name and description.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal IEnumerable<string[]> ReadGroups()
		{
			return NI_Database.DatabasePluginHelper.ReadRows(mLocation, GroupTableName).Skip(1);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private List<string[]> ReadWorkbook()
		{
			return NI_Excel.ExcelPluginHelper.ReadRows(SourcePath);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteWorkbook(List<string[]> rows)
		{
			NI_Excel.ExcelPluginHelper.WriteRows(SourcePath, rows);
		}

		/// <summary>
		/// The property a location names, or null when the sequence file lacks it.
		/// </summary>
		internal PropertyObject Find(string location)
		{
			string lookup;
			PropertyObject property = Resolve(location, out lookup);
			return property != null && property.Exists(lookup, 0) ? property.GetPropertyObject(lookup, 0) : null;
		}

		private PropertyObject Resolve(string location, out string lookup)
		{
			Match match = sLocationPattern.Match(location);
			lookup = match.Groups[5].Value;
			if (!match.Success)
				return null;
			if (match.Groups[1].Value == "StationGlobals")
				return mContext != null ? mContext.Engine.Globals : null;
			if (match.Groups[1].Value == "FileGlobals")
				return mSequenceFile.FileGlobalsDefaultValues;
			Sequence sequence = mSequenceFile.GetSequenceByName(match.Groups[2].Value);
			if (sequence == null)
				return null;
			if (match.Groups[3].Value == "Locals")
				return sequence.Locals;
			if (match.Groups[3].Value == "Parameters")
				return sequence.Parameters;
			// A step is named by its name or its unique id, in the main group.
			for (int i = 0, count = sequence.GetNumSteps(StepGroups.StepGroup_Main); i < count; i++)
			{
				Step step = sequence.GetStep(i, StepGroups.StepGroup_Main);
				if (step.Name == match.Groups[4].Value || step.UniqueStepId == match.Groups[4].Value)
					return step.AsPropertyObject();
			}
			return null;
		}

		private static string Quote(string field, char separator)
		{
			return field.IndexOfAny(new[] { separator, '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Splits the text into rows of fields; a quoted field may hold separators, doubled quotes and line breaks.
		/// </summary>
		internal static List<string[]> ReadRows(string text, char separator)
		{
			List<string[]> rows = new List<string[]>();
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
						field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						field.Append(text[++i]);
					else
						quoted = false;
				}
				else if (c == '"')
					quoted = true;
				else if (c == separator)
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					fields.Add(field.ToString());
					field.Clear();
					rows.Add(fields.ToArray());
					fields.Clear();
				}
				else
					field.Append(c);
			}
			if (field.Length > 0 || fields.Count > 0)
			{
				fields.Add(field.ToString());
				rows.Add(fields.ToArray());
			}
			return rows;
		}
	}
}
