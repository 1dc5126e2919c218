/*
 * Tests the property loader's jobs end to end. Most tests build a throwaway engine home in the
 * temp folder, copy in the core and plug-in assemblies, and write a small sequence file plus a
 * source: a workbook, CSV, tab-separated text or PostgreSQL table. They then run the host under
 * mono in a child process and check its printed lines and the rewritten sequence file. The
 * database tests return early, passing, when pg_isready finds no server on localhost, and they
 * create and drop uniquely named tables around each run through Psql and Shell. Two tests call the
 * step settings pane entry points directly on Program.Engine, and one runs a job in this process
 * through Run.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Host;
using System.Diagnostics;
using Xunit;

namespace EditorSupport.Tests
{
	public class PropertyLoaderUITests
	{
		/// <summary>
		/// Runs a job inside the test process and asserts it returns 0. Console output is captured
		/// in a buffer while the job runs, and the original writer is restored in finally even if
		/// the assertion throws, so later tests still print to the real console.
		/// </summary>
		static string[] Run(string job, params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Assert.Equal(0, Program.Find(job).Run(args)); }
			finally { Console.SetOut(stdout); }
			// Carriage returns are dropped and trailing newlines trimmed before splitting, so
			// "a\r\nb\r\n" becomes { "a", "b" } on any platform.
			return output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n');
		}

		/// <summary>
		/// Directory of the test assembly; Host.exe and the assemblies copied into each engine home
		/// are taken from here.
		/// </summary>
		static readonly string Bin = Path.GetDirectoryName(typeof(PropertyLoaderUITests).Assembly.Location);
		/// <summary>
		/// Five levels up from the test output folder, into the database plug-in's Debug net48
		/// build output; every dll found there is copied.
		/// </summary>
		internal static readonly string DatabasePlugIn = Path.Combine(Bin, "..", "..", "..", "..", "..", "plugins", "PropertyLoader", "NI_Database", "bin", "Debug", "net48");

		// Runs a host job in its own process, so the real plug-ins load apart from the test's own stand-in plug-ins.
		internal static string[] RunHost(string home, params string[] args)
		{
			// Each argument is wrapped in double quotes with inner quotes backslash-escaped, so a
			// lookup such as Sequence["MainSequence"].Locals.name reaches the host as one
			// argument.
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "Host.exe") + "\" " + string.Join(" ", Array.ConvertAll(args, arg => "\"" + arg.Replace("\"", "\\\"") + "\"")))
				{ UseShellExecute = false, RedirectStandardOutput = true };
			// This is how each test's temp folder becomes the host's engine home.
			start.EnvironmentVariables["EDITOR_ENGINE_HOME"] = home;
			using (Process host = Process.Start(start))
			{
				// Output is read to its end before WaitForExit, so a host that fills the pipe
				// cannot block on a reader while the test waits for it to exit.
				string output = host.StandardOutput.ReadToEnd();
				host.WaitForExit();
				Assert.Equal(0, host.ExitCode);
				return output.Replace("\r", "").TrimEnd('\n').Split('\n');
			}
		}

		[Fact]
		public void WorkbookExportAndImportGoThroughTheExcelPlugIn()
		{
			// "pl" plus 32 hex digits gives every test its own folder, so runs never share files.
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Bin"));
			foreach (string dll in new[] { "PropertyLoader.dll", "NI_Excel.dll", "DocumentFormat.OpenXml.dll" })
				File.Copy(Path.Combine(Bin, dll), Path.Combine(dir, "Bin", dll));
			string seq = Path.Combine(dir, "a.seq"), book = Path.Combine(dir, "b.xlsx");
			File.WriteAllText(seq, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\"/>" +
				"<Prop name=\"FileGlobalDefaults\" type=\"Container\"><Prop name=\"Limit\" type=\"Number\" value=\"1.5\"/><Prop name=\"On\" type=\"Boolean\" value=\"True\"/></Prop></Prop></PropertyObjectFile>");
			try
			{
				// Export writes the two file globals into the workbook; the sequence file is then
				// changed to 9 and False, and import must bring back 1.5 and True.
				RunHost(dir, "property-import", seq, book, "export", "FileGlobals.Limit", "FileGlobals.On");
				File.WriteAllText(seq, File.ReadAllText(seq).Replace("1.5", "9").Replace("True", "False"));
				// The single output line "2" matches the two lookups exported.
				Assert.Equal(new[] { "2" }, RunHost(dir, "property-import", seq, book, "import"));
				Assert.Contains("value=\"1.5\"", File.ReadAllText(seq));
				Assert.Contains("value=\"True\"", File.ReadAllText(seq));
			}
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void ExcelPlugInListsTheWorkbooksSheetsSorted()
		{
			// The host runs in its own process, with the plug-in where the engine's plug-in folder is.
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			// Here the plug-in goes under Components/PropertyLoader/PropertyLoader rather than
			// Bin, and only the Excel plug-in and its OpenXml dependency are copied.
			string plugins = Path.Combine(dir, "Components", "PropertyLoader", "PropertyLoader");
			Directory.CreateDirectory(plugins);
			foreach (string dll in new[] { "NI_Excel.dll", "DocumentFormat.OpenXml.dll" })
				File.Copy(Path.Combine(Bin, dll), Path.Combine(plugins, dll));
			string path = Path.Combine(dir, "book.xlsx");
			// Three empty sheets are added in the order Limits, StationGlobals, Main, with SheetId
			// counting up from 1.
			using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
			{
				WorkbookPart book = document.AddWorkbookPart();
				book.Workbook = new Workbook(new Sheets());
				uint id = 1;
				foreach (string name in new[] { "Limits", "StationGlobals", "Main" })
				{
					WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
					sheet.Worksheet = new Worksheet(new SheetData());
					book.Workbook.Sheets.AppendChild(new Sheet { Id = book.GetIdOfPart(sheet), SheetId = id++, Name = name });
				}
			}
			// The expected order differs from the creation order, so the test passes only if the
			// plug-in sorts the names.
			try { Assert.Equal(new[] { "Limits", "Main", "StationGlobals" }, RunHost(dir, "property-loader", "sheets", path)); }
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void CsvImportSetsTheSequenceFilesValuesAndExportWritesThemBack()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Bin"));
			File.Copy(Path.Combine(Bin, "PropertyLoader.dll"), Path.Combine(dir, "Bin", "PropertyLoader.dll"));
			string seq = Path.Combine(dir, "a.seq"), csv = Path.Combine(dir, "in.csv"), txt = Path.Combine(dir, "out.txt");
			File.WriteAllText(seq, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"><Prop name=\"name\" type=\"String\" value=\"old\"/></Prop>" +
				"<Prop name=\"Main\" type=\"Container\"/></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"><Prop name=\"Limit\" type=\"Number\" value=\"1\"/>" +
				"<Prop name=\"Skip\" type=\"Number\" value=\"7\"/></Prop></Prop></PropertyObjectFile>");
			// The quoted fields double their inner quotes: the second row unquotes to the lookup
			// Sequence["MainSequence"].Locals.name and the value a,"b", keeping its comma.
			File.WriteAllText(csv, "Property,Value\r\nFileGlobals.Limit,2.5\r\n\"Sequence[\"\"MainSequence\"\"].Locals.name\",\"a,\"\"b\"\"\"\r\nFileGlobals.Skip,9\r\n");
			try
			{
				// Only Limit and name are requested, so the Skip row is ignored: two values are
				// set and Skip keeps 7.
				Assert.Equal(new[] { "2" }, RunHost(dir, "property-import", seq, csv, "import", "FileGlobals.Limit", "Sequence[\"MainSequence\"].Locals.name"));
				RunHost(dir, "property-import", seq, txt, "export", "FileGlobals.Limit", "FileGlobals.Skip", "Sequence[\"MainSequence\"].Locals.name");
				// Tab-separated with CRLF, rows in the requested order; fields holding quotes or
				// commas are still quoted with doubled quotes.
				Assert.Equal("Property\tValue\r\nFileGlobals.Limit\t2.5\r\nFileGlobals.Skip\t7\r\n\"Sequence[\"\"MainSequence\"\"].Locals.name\"\t\"a,\"\"b\"\"\"\r\n", File.ReadAllText(txt));
				Assert.Contains("value=\"2.5\"", File.ReadAllText(seq));
			}
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void TextImportTakesALookupWithQuotesInsideAnUnquotedField()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Bin"));
			File.Copy(Path.Combine(Bin, "PropertyLoader.dll"), Path.Combine(dir, "Bin", "PropertyLoader.dll"));
			string seq = Path.Combine(dir, "a.seq"), txt = Path.Combine(dir, "in.txt");
			File.WriteAllText(seq, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"><Prop name=\"Gain\" type=\"Number\" value=\"1\"/></Prop>" +
				"<Prop name=\"Main\" type=\"Container\"/></Prop></Prop></Prop></PropertyObjectFile>");
			// The lookup's quotes sit inside an unquoted tab-separated field and must be taken
			// literally.
			File.WriteAllText(txt, "Property\tValue\r\nSequence[\"MainSequence\"].Locals.Gain\t4.5\r\n");
			try
			{
				// With no lookups given, every row is imported, here just the one.
				Assert.Equal(new[] { "1" }, RunHost(dir, "property-import", seq, txt, "import"));
				Assert.Contains("value=\"4.5\"", File.ReadAllText(seq));
			}
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void DatabasePlugInListsThePostgreSqlTables()
		{
			// Needs the PostgreSQL that .ci/run starts on localhost; without it there is nothing to list.
			if (Shell("pg_isready -q -h localhost") != 0)
				return;
			// Hex digits behind a letter make a valid unquoted SQL identifier; the same string
			// names the temp folder.
			string table = "pl" + Guid.NewGuid().ToString("N");
			string dir = Path.Combine(Path.GetTempPath(), table);
			string plugins = Path.Combine(dir, "Components", "PropertyLoader", "PropertyLoader");
			Directory.CreateDirectory(plugins);
			foreach (string dll in Directory.GetFiles(DatabasePlugIn, "*.dll"))
				File.Copy(dll, Path.Combine(plugins, Path.GetFileName(dll)));
			// Shell wraps the command in double quotes for sh -c, so the SQL is put in single
			// quotes.
			Assert.Equal(0, Shell("PGPASSWORD=postgres psql -q -h localhost -U postgres -c 'CREATE TABLE " + table + " (name text)'"));
			try { Assert.Contains(table, RunHost(dir, "property-db", "Host=localhost;Username=postgres;Password=postgres;Database=postgres")); }
			finally
			{
				// The drop's exit code is not asserted, so the folder is deleted even if the drop
				// fails.
				Shell("PGPASSWORD=postgres psql -q -h localhost -U postgres -c 'DROP TABLE " + table + "'");
				Directory.Delete(dir, true);
			}
		}

		internal const string Connection = "Host=localhost;Username=postgres;Password=postgres;Database=postgres";

		// An engine home whose Bin holds the core and the database plug-in, with a.seq holding the file globals given.
		static string TableHome(string globals)
		{
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Bin"));
			foreach (string dll in Directory.GetFiles(DatabasePlugIn, "*.dll"))
				File.Copy(dll, Path.Combine(dir, "Bin", Path.GetFileName(dll)));
			File.Copy(Path.Combine(Bin, "PropertyLoader.dll"), Path.Combine(dir, "Bin", "PropertyLoader.dll"));
			// Minimal sequence file: an empty Seq container and FileGlobalDefaults holding the
			// given XML.
			File.WriteAllText(Path.Combine(dir, "a.seq"), "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\"/>" +
				"<Prop name=\"FileGlobalDefaults\" type=\"Container\">" + globals + "</Prop></Prop></PropertyObjectFile>");
			return dir;
		}

		[Fact]
		public void DatabaseTableImportSetsTheSequenceFilesValue()
		{
			if (Shell("pg_isready -q -h localhost") != 0)
				return;
			// The table name is the temp folder's name plus " Props"; its space means it is
			// double-quoted in every statement.
			string dir = TableHome("<Prop name=\"Limit\" type=\"Number\" value=\"1\"/>"), table = Path.GetFileName(dir) + " Props", seq = Path.Combine(dir, "a.seq");
			Psql("CREATE TABLE \"" + table + "\" (property text, value numeric); INSERT INTO \"" + table + "\" VALUES ('FileGlobals.Limit', 4.5);");
			try
			{
				// The connection string stands in for the source path, and import-table names the
				// table to read.
				Assert.Equal(new[] { "1" }, RunHost(dir, "property-import", seq, Connection, "import-table", table));
				Assert.Contains("value=\"4.5\"", File.ReadAllText(seq));
			}
			finally
			{
				Psql("DROP TABLE \"" + table + "\";");
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void GroupTableGivesTheGroupsAndEachRowsThirdColumnItsGroup()
		{
			if (Shell("pg_isready -q -h localhost") != 0)
				return;
			string name = "pl" + Guid.NewGuid().ToString("N");
			// The third Props column assigns a group: g1 for Limit, NULL for Mode.
			Psql("CREATE TABLE \"" + name + " Props\" (property text, value text, grp text); CREATE TABLE \"" + name + " Groups\" (id text, name text, description text);" +
				"INSERT INTO \"" + name + " Props\" VALUES ('FileGlobals.Limit', '2', 'g1'), ('Sequence[\"MainSequence\"].Locals.Mode', 'x', NULL);" +
				"INSERT INTO \"" + name + " Groups\" VALUES ('g1', 'Limits', 'The limits');");
			try
			{
				var file = Program.Engine.GetSequenceFileEx(SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml"), 0, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt);
				// The options as the pane keeps them, under Options.PluginSpecific.
				var options = Program.Engine.NewPropertyObject(NationalInstruments.TestStand.Interop.API.PropertyValueTypes.PropValType_Container, false, "", 0);
				// Table names are passed through the options container instead of a source path.
				options.SetValString("PropertyTableName", 1, name + " Props");
				options.SetValString("GroupTableName", 1, name + " Groups");
				// The connection string is passed where a file path goes in the other pane test.
				var context = NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane.CreatePropertyLoaderContext(null, Connection, "", null, null, file, false, false);
				var items = new System.Collections.Generic.List<NationalInstruments.TestStand.PropertyLoaderUI.ImportPropertyItemInSouce>();
				var groups = new System.Collections.Generic.List<NationalInstruments.TestStand.PropertyLoaderUI.PropertySourceGroupInSouce>();
				NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane.GetImportPropertyItems("", context, options, null, items, groups);
				// The NULL group yields an empty group id, hence " Mode".
				Assert.Equal(new[] { "g1 Limit", " Mode" }, items.ConvertAll(i => i.GroupId + " " + i.PropertyLookupOrAlias));
				// Besides g1, the list holds an entry with empty id, name and description, which
				// the test requires.
				Assert.Equal(new[] { "g1 Limits The limits", "  " }, groups.ConvertAll(g => g.ID + " " + g.Name + " " + g.Description));
			}
			finally { Psql("DROP TABLE \"" + name + " Props\", \"" + name + " Groups\";"); }
		}

		// Runs the statements on the local PostgreSQL; the rows of the last query, columns joined by |.
		internal static string[] Psql(string sql)
		{
			// The SQL goes through a temp file run with -f. -A and -t print unaligned rows without
			// headers, columns separated by |, and ON_ERROR_STOP makes any failing statement give
			// a non-zero exit, which the assertion catches.
			string path = Path.GetTempFileName();
			File.WriteAllText(path, sql);
			var start = new ProcessStartInfo("psql", "-q -A -t -v ON_ERROR_STOP=1 -h localhost -U postgres -f " + path) { UseShellExecute = false, RedirectStandardOutput = true };
			start.EnvironmentVariables["PGPASSWORD"] = "postgres";
			try
			{
				using (Process psql = Process.Start(start))
				{
					string output = psql.StandardOutput.ReadToEnd();
					psql.WaitForExit();
					Assert.Equal(0, psql.ExitCode);
					// Blank lines are dropped, so a statement with no rows returns an empty array.
					return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			finally { File.Delete(path); }
		}

		internal static int Shell(string command)
		{
			// Only the exit code is kept; output is not redirected.
			using (Process process = Process.Start(new ProcessStartInfo("sh", "-c \"" + command + "\"") { UseShellExecute = false }))
			{
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		[Fact]
		public void ImportItemsAreTheSourcesKnownLookupsWithTheirTypesInTheFile()
		{
			// The CSV sits beside the copied example file under the same name.
			string path = SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml"), csv = Path.ChangeExtension(path, ".csv");
			// Locals.Nowhere has no matching property in the file.
			File.WriteAllText(csv, "Property,Value\r\nFileGlobals.Limit,2\r\n\"Sequence[\"\"MainSequence\"\"].Locals.Mode\",x\r\nLocals.Nowhere,1\r\n");
			var file = Program.Engine.GetSequenceFileEx(path, 0, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt);
			var context = NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane.CreatePropertyLoaderContext(null, csv, "", null, null, file, false, false);
			var items = new System.Collections.Generic.List<NationalInstruments.TestStand.PropertyLoaderUI.ImportPropertyItemInSouce>();
			NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane.GetImportPropertyItems("", context, null, null, items, null);
			// Only the two lookups found in the file become items, each with its type there.
			// FileGlobals has no sequence, hence the double space.
			Assert.Equal(new[] { "FileGlobals  Limit Number", "Locals MainSequence Mode String" },
				items.ConvertAll(i => i.Category + " " + i.SequenceName + " " + i.PropertyLookupOrAlias + " " + i.TypeName));
		}

		[Fact]
		public void LookupTextIsEscapedAsAnExpressionStringAndReadBack()
		{
			// Escaping doubles backslashes, turns quotes into \" and wraps the text in quotes; the
			// second line reads that back to the original text.
			Assert.Equal(new[] { "\"C:\\\\a\\\\\\\"b\\\".csv\"", "C:\\a\\\"b\".csv" }, Run("property-lookup", "escape", "C:\\a\\\"b\".csv"));
		}
	}
}
