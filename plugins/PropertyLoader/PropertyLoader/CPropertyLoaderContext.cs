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
		private static readonly Regex sLocationPattern = new Regex(@"^(StationGlobals|FileGlobals|Sequence(?:\[""([^""]+)""\])?\.(Locals|Parameters|Step(?:\[""([^""]+)""\])?))\.(.+)$");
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
			if (pluginSpecificOptions != null && pluginSpecificOptions.Exists("DecimalPoint", 0) && pluginSpecificOptions.GetValString("DecimalPoint", 0).Length == 1)
				DecimalPoint = pluginSpecificOptions.GetValString("DecimalPoint", 0);
			Worksheet = TableOption(pluginSpecificOptions, "Worksheet");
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
		/// naming a sequence outside the target sequences is left out; what is missing in the sequence file or, of the chosen
		/// lookups, in the source is an error, skipped or (in the file) created, as the options say.
		/// </summary>
		public int Import(IEnumerable<string> lookups)
		{
			ImportOptions options = Options ?? new ImportOptions { MissingInSource = PropertyNotPresentInSourceOperation.Skip };
			HashSet<string> chosen = lookups == null ? null : new HashSet<string>(lookups, StringComparer.OrdinalIgnoreCase);
			HashSet<string> found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			int count = 0;
			foreach (string[] row in ReadSource())
			{
				List<Place> places = Places(row[0]);
				if (places == null)
					continue;
				if (chosen != null && !chosen.Contains(row[0]))
				{
					places.RemoveAll(place => !chosen.Contains(place.Lookup));
					if (places.Count == 0)
						continue;
				}
				found.Add(row[0]);
				found.UnionWith(places.Select(place => place.Lookup));
				List<Place> existing = places.Where(place => place.Container.Exists(place.Rest, 0)).ToList();
				bool create = existing.Count == 0 && options.MissingInDestination == PropertyNotPresentInDestinationOperation.Create && places.Count > 0;
				if (existing.Count == 0 && options.MissingInDestination == PropertyNotPresentInDestinationOperation.Skip)
					continue;
				if (existing.Count == 0 && !create)
					throw new InvalidOperationException("The property " + row[0] + " is not in the sequence file.");
				foreach (Place place in create ? places : existing)
				{
					SetValue(place.Container, place.Rest, row[1], create);
					count++;
				}
			}
			if (chosen != null && options.MissingInSource == PropertyNotPresentInSourceOperation.Error)
				foreach (string lookup in chosen)
					if (!found.Contains(lookup))
						throw new InvalidOperationException("The property " + lookup + " is not in the source.");
			return count;
		}

		/// <summary>
		/// Sets the property to the text, read as the property's type; a created property is a number, a Boolean or a string,
		/// as the text reads. Numbers use the source's decimal point.
		/// </summary>
		private void SetValue(PropertyObject container, string lookup, string text, bool create)
		{
			string number = text.Replace(DecimalPoint, ".");
			double parsed;
			bool flag;
			PropertyValueTypes type = !create ? container.GetPropertyObject(lookup, 0).Type.ValueType
				: double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? PropertyValueTypes.PropValType_Number
				: bool.TryParse(text, out flag) ? PropertyValueTypes.PropValType_Boolean : PropertyValueTypes.PropValType_String;
			int option = create ? (int)PropertyOptions.PropOption_InsertIfMissing : 0;
			switch (type)
			{
				case PropertyValueTypes.PropValType_Number:
					container.SetValNumber(lookup, option, double.Parse(number, CultureInfo.InvariantCulture));
					break;
				case PropertyValueTypes.PropValType_Boolean:
					container.SetValBoolean(lookup, option, bool.Parse(text));
					break;
				default:
					container.SetValString(lookup, option, text);
					break;
			}
		}

		/// <summary>
		/// The decimal point of the source's numbers (the CSV and text plug-in option), a period unless it is another single character.
		/// </summary>
		public string DecimalPoint { get; set; } = ".";
		public string Worksheet { get; set; }

		/// <summary>
		/// Writes the lookups and their current values to the source file.
		/// </summary>
		public void Export(IEnumerable<string> lookups)
		{
			List<string[]> rows = new List<string[]> { new[] { "Property", "Value" } };
			foreach (string location in lookups)
			{
				PropertyObject source = Find(location);
				if (source == null)
					throw new InvalidOperationException("The property " + location + " is not in the sequence file.");
				rows.Add(new[] { location, source.Type.ValueType == PropertyValueTypes.PropValType_Number
					? source.GetValNumber("", 0).ToString("R", CultureInfo.InvariantCulture).Replace(".", DecimalPoint) : source.GetValString("", 0) });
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
			if (reference.Index == 0)
				return target + lookup.Substring(reference.Length);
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
			return NI_Excel.ExcelPluginHelper.ReadRows(SourcePath, Worksheet);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteWorkbook(List<string[]> rows)
		{
			NI_Excel.ExcelPluginHelper.WriteRows(SourcePath, rows, Worksheet);
		}

		/// <summary>
		/// The property a location names, or null when the sequence file lacks it.
		/// </summary>
		internal PropertyObject Find(string location)
		{
			Place place = (Places(location) ?? new List<Place>()).FirstOrDefault(p => p.Container.Exists(p.Rest, 0));
			return place == null ? null : place.Container.GetPropertyObject(place.Rest, 0);
		}

		private class Place
		{
			public string Lookup, Rest;
			public PropertyObject Container;
		}

		/// <summary>
		/// The places of the target sequences a location names, each its lookup, the container that holds (or would hold) the
		/// property and the property's lookup there; null when the location names a sequence outside the target sequences. A
		/// location without a sequence name (Sequence.Locals.x) is in each target sequence, one without a step id
		/// (Sequence.Step.x) in each of their steps that has the property. A step is named as the step id lookup gives it.
		/// </summary>
		private List<Place> Places(string location)
		{
			List<Place> places = new List<Place>();
			Match match = sLocationPattern.Match(location);
			string rest = match.Groups[5].Value;
			if (!match.Success)
				return places;
			if (match.Groups[1].Value == "StationGlobals" || match.Groups[1].Value == "FileGlobals")
			{
				PropertyObject globals = match.Groups[1].Value == "FileGlobals" ? mSequenceFile.FileGlobalsDefaultValues : mContext != null ? mContext.Engine.Globals : null;
				if (globals != null)
					places.Add(new Place { Lookup = location, Container = globals, Rest = rest });
				return places;
			}
			List<string> targets = TargetSequenceNames();
			if (match.Groups[2].Success && targets != null && !targets.Contains(match.Groups[2].Value))
				return null;
			for (int s = 0; s < mSequenceFile.NumSequences; s++)
			{
				Sequence sequence = mSequenceFile.GetSequence(s);
				if (match.Groups[2].Success ? sequence.Name != match.Groups[2].Value : targets != null && !targets.Contains(sequence.Name))
					continue;
				string prefix = "Sequence[\"" + sequence.Name + "\"].";
				if (match.Groups[3].Value == "Locals" || match.Groups[3].Value == "Parameters")
					places.Add(new Place { Lookup = prefix + match.Groups[3].Value + "." + rest, Container = match.Groups[3].Value == "Locals" ? sequence.Locals : sequence.Parameters, Rest = rest });
				else
					foreach (StepGroups group in new[] { StepGroups.StepGroup_Main, StepGroups.StepGroup_Cleanup, StepGroups.StepGroup_Setup })
						for (int i = 0, count = sequence.GetNumSteps(group); i < count; i++)
						{
							PropertyObject step = sequence.GetStep(i, group).AsPropertyObject();
							string id = StepId(sequence.GetStep(i, group), match.Groups[4].Value);
							if (match.Groups[4].Success ? id == match.Groups[4].Value : step.Exists(rest, 0))
								places.Add(new Place { Lookup = prefix + "Step[\"" + id + "\"]." + rest, Container = step, Rest = rest });
						}
			}
			return places;
		}

		/// <summary>
		/// The names of the target sequences (the current sequence is the context's), or null for all sequences.
		/// </summary>
		private List<string> TargetSequenceNames()
		{
			string names = Options == null ? "" : Options.SequenceNames ?? "";
			if (names.Trim().Length == 0 || names.Split('|').Any(name => NI_PropertyLoaderAdvanceOptionsControl.IsAllSequences(name.Trim())))
				return null;
			return names.Split('|').Select(name => NI_PropertyLoaderAdvanceOptionsControl.IsCurrentSequence(name.Trim()) && mContext != null && mContext.Sequence != null ? mContext.Sequence.Name : name.Trim()).ToList();
		}

		/// <summary>
		/// The step's id as the step id lookup gives it: its name, its unique id, both, or the expression's value for the step.
		/// Without a lookup, a step is named by its name or its unique id (the one the location gives).
		/// </summary>
		private string StepId(Step step, string given)
		{
			string expression = Options == null ? "" : (Options.StepUniqueIdLookup ?? "").Trim();
			if (expression.Length == 0)
				return given.Length > 0 && step.Name != given && step.UniqueStepId == given ? given : step.Name;
			if (expression == "Step.Name")
				return step.Name;
			if (expression == "Step.TS.Id")
				return step.UniqueStepId;
			object unused;
			return Engine.NewEditContext(step.AsPropertyObject(), null, out unused).AsPropertyObject().EvaluateEx(expression, 0).GetValString("", 0);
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
				else if (c == '"' && field.Length == 0)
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
