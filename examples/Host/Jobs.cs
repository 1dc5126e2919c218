// The host's job table: one row a job. Each row's few lines create the first commit's own class.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using NationalInstruments.TestStand.TSUtils;

namespace Host
{
	public static partial class Program
	{
		/// <summary>
		/// Each entry pairs a job name and its usage text with a handler. The handler reads the
		/// job's arguments as the array a and returns an int exit code; the handlers here return 0
		/// on success. Some throw instead of returning a failure code.
		/// </summary>
		public static readonly List<Job> Jobs = new List<Job>
		{
			Row("report-edit", "<file> insert <offset> <text> | delete <offset> <length> | replace <offset> <size> <text> | move <offset> <newOffset> <count>", a =>
			{
				// FileMode.Open makes a missing report file throw. Each run applies exactly one
				// edit, and the using block disposes the stream even when parsing an argument
				// throws.
				using (var s = new ReportFileStream(a[0], FileMode.Open))
					switch (a[1])
					{
						// Numbers are parsed with long.Parse, so a non-numeric offset throws
						// FormatException. For example, "move 10 40 5" calls Move(10, 40, 5).
						case "insert": s.Insert(long.Parse(a[2]), a[3]); return 0;
						case "delete": s.Delete(long.Parse(a[2]), long.Parse(a[3])); return 0;
						case "replace": s.Replace(long.Parse(a[2]), long.Parse(a[3]), a[4]); return 0;
						case "move": s.Move(long.Parse(a[2]), long.Parse(a[3]), long.Parse(a[4])); return 0;
						// An unrecognized operation throws, and the stream is still disposed by
						// the using block.
						default: throw new System.ArgumentException("unknown edit: " + a[1]);
					}
			}),
			Row("number", "<text> [numericFormat]: reads a number as the engine does and writes it in the format", a =>
			{
				// The converter is built on the shared Engine, so it reads and writes numbers the
				// way the engine does.
				var converter = new TestStandNumberConverter(Engine);
				double number;
				// Text the converter rejects becomes a FormatException instead of an exit code.
				if (!converter.StringToNumber(a[0], out number, false))
					throw new System.FormatException("not a number: " + a[0]);
				// With no format argument, an empty format string is passed.
				System.Console.WriteLine(converter.NumberToString(number, a.Length > 1 ? a[1] : "", false));
				return 0;
			}),
			Row("tefwk", "regex <pattern> | identical <file1> <file2> | path <path> | bitness <library>", a =>
			{
				// Only the regex check sets error. When error is non-null it is printed instead of
				// the result.
				string error = null;
				// Any first argument other than regex, identical or path falls through to the
				// bitness check. For bitness, true means the library has the wrong bitness, and
				// that case still exits with 0.
				bool result =
					a[0] == "regex" ? Win32Interop.TEFwk.IsValidRegularExpression(a[1], out error) :
					a[0] == "identical" ? Win32Interop.TEFwk.FilesAreIdentical(a[1], a[2]) :
					a[0] == "path" ? Win32Interop.TEFwk.IsValidPath(a[1], false) :
					Win32Interop.TEFwk.DLLIsWrongBitness(a[1]);
				System.Console.WriteLine(error ?? result.ToString());
				// The exit code is 0 when the chosen check returned true and 1 otherwise.
				return result ? 0 : 1;
			}),
			Row("step-insert", "<file.seq> [<step type or template>]", a =>
			{
				// With only the file argument, the window runs its own message loop until it is
				// closed. With a step type or template, it is shown without a loop, the item is
				// picked, and the window is disposed when the block ends.
				using (StepInsertHost host = new StepInsertHost(a[0]))
				{
					if (a.Length < 2)
					{
						System.Windows.Forms.Application.Run(host);
						return 0;
					}
					host.Show();
					// The steps list is printed even when the insert failed, and only afterwards
					// is the exception thrown.
					bool inserted = host.Pick(a[1]);
					foreach (object step in host.Steps.Items)
						System.Console.WriteLine(step);
					if (!inserted)
						throw new System.InvalidOperationException("not inserted: the file is read-only");
					return 0;
				}
			}),
			Row("property-loader", "sheets <workbook>", a =>
			{
				// a[0] is the word "sheets" and is not checked; the workbook path is a[1].
				foreach (string name in NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.ExcelUtility.GetExcelWorkSheetNames(Program.Engine, a[1]))
					System.Console.WriteLine(name);
				return 0;
			}),
			Row("property-lookup", "escape <text>: the text as a quoted expression string, then read back", a =>
			{
				// a[0] is the word "escape" and is not checked. The escaped text is printed, then
				// stripped back, so the two output lines show the round trip.
				string escaped = NationalInstruments.TestStand.PropertyLoaderUI.StringUtility.EscapeString(a[1]);
				System.Console.WriteLine(escaped);
				System.Console.WriteLine(NationalInstruments.TestStand.PropertyLoaderUI.StringUtility.StripEscapedString(escaped));
				return 0;
			}),
			Row("property-import", "<sequence file> <source .csv|.txt|.xlsx> import [lookup...] | export <lookup>... | <connection string> import-table <table> [lookup...]: through the engine's Bin/PropertyLoader.dll", a =>
			{
				// PropertyLoader.dll is loaded from the engine's Bin folder and reached only
				// through reflection. Renamed types or members would fail at run time rather than
				// at compile time.
				var file = Engine.GetSequenceFileEx(a[0], 0, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt);
				var core = System.Reflection.Assembly.LoadFrom(Path.Combine(Engine.GetTestStandPath(NationalInstruments.TestStand.Interop.API.TestStandPaths.TestStandPath_Bin), "PropertyLoader.dll"));
				object context = core.GetType("NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", true).GetMethod("CreatePropertyLoaderContext")
					.Invoke(null, new object[] { null, a[1], "", null, null, file, true, false });
				// In the import-table form, a[3] is the table and lookups start at a[4]; otherwise
				// they start at a[3]. For example, "f.seq data.csv import A B" gives first = 3 and
				// lookups {A, B}. With no lookups, null is passed.
				int first = a[2] == "import-table" ? 4 : 3;
				if (first == 4)
					context.GetType().GetProperty("PropertyTableName").SetValue(context, a[3]);
				string[] lookups = a.Length > first ? System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(a, first)) : null;
				// Import is called for both "import" and "import-table"; Export only for "export".
				object result = context.GetType().GetMethod(a[2] == "export" ? "Export" : "Import").Invoke(context, new object[] { lookups });
				// Only the import forms save the sequence file and print the returned result.
				if (a[2] != "export")
				{
					file.AsPropertyObjectFile().WriteFile(NationalInstruments.TestStand.Interop.API.WriteFileFormat.CurrentVersion);
					System.Console.WriteLine(result);
				}
				return 0;
			}),
			Row("property-db", "<connection string>: the database's tables, as the plug-in lists them", a =>
			{
				// The database plug-in path is the engine's property loader plug-in folder
				// followed by "\PropertyLoader\NI_Database.dll".
				foreach (string name in new NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.PluginSpecificHelper(Engine.GetTestStandPath(
					NationalInstruments.TestStand.Interop.API.TestStandPaths.kPropertyLoaderPlugin) + "\\PropertyLoader\\NI_Database.dll", a[0], Engine).GetNameList())
					System.Console.WriteLine(name);
				return 0;
			}),
			Row("adapter-cfg", "<config file> get <name> | set <name> <text> | get-bool <name> | set-bool <name> <true|false> | list <name> | add <name> <text> <max>", a =>
			{
				bool read;
				var file = Engine.ReadPropertyObjectFile(a[0], out read, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
				var cfg = new NationalInstruments.TestStand.SeqEdit.Support.AdapterCfg(file);
				// get, get-bool and list return straight away without writing. set, set-bool and
				// add break out of the switch so the file is written below.
				switch (a[1])
				{
					case "get": System.Console.WriteLine(cfg.GetString(a[2])); return 0;
					case "get-bool": System.Console.WriteLine(cfg.GetBool(a[2])); return 0;
					case "list": foreach (string s in cfg.GetStringArray(a[2])) System.Console.WriteLine(s); return 0;
					case "set": cfg.SetString(a[2], a[3]); break;
					case "set-bool": cfg.SetBool(a[2], bool.Parse(a[3])); break;
					// a[4] is parsed as the maximum passed along with the inserted string. A
					// non-numeric value throws before anything is written.
					case "add": cfg.InsertStringIntoArray(a[2], a[3], true, int.Parse(a[4])); break;
					default: throw new System.ArgumentException("unknown operation: " + a[1]);
				}
				// This is reached only after set, set-bool or add.
				file.WriteFile(NationalInstruments.TestStand.Interop.API.WriteFileFormat.CurrentVersion);
				return 0;
			}),
			Row("module-helpers", "lv-version <version> <minimum> | express-vi <name> <name=path>... | py-viewer", a =>
			{
				switch (a[0])
				{
					case "lv-version":
						bool valid;
						// When valid is false, "invalid" is printed instead of the comparison. The
						// exit code comes from the separate at-least-version check.
						int cmp = ModuleUI.LabVIEWUtils.LVVersionCompare(a[1], a[2], out valid);
						System.Console.WriteLine(valid ? cmp.ToString() : "invalid");
						return ModuleUI.LabVIEWUtils.LVVersionIsGivenVersionOrGreater(a[1], a[2]) ? 0 : 1;
					case "express-vi":
						var list = new ModuleUI.ExpressVIList();
						// Arguments from a[2] on are name=path pairs split at the first '='. For
						// example, "Foo=C:\x=y.vi" gives name "Foo" and path "C:\x=y.vi". An
						// argument with no '=' uses the whole text as both name and path.
						for (int i = 2; i < a.Length; i++)
							list.Add(a[i].Split('=')[0], a[i].Substring(a[i].IndexOf('=') + 1));
						// The list's value for the name in a[1] is printed. The exit code is 0
						// only when IsExpressVI says that name is an express VI.
						System.Console.WriteLine(list[a[1]]);
						return list.IsExpressVI(a[1]) ? 0 : 1;
					case "py-viewer":
						var viewer = new ModuleUI.PythonModuleViewerSettingsFile(Engine);
						// An empty location or argument setting is replaced by the viewer's
						// default value before printing.
						System.Console.WriteLine((viewer.ModuleViewerAppLocation == "" ? viewer.PythonModuleViewerAppDefaultLocation : viewer.ModuleViewerAppLocation) + " " +
							(viewer.ModuleViewerAppArguments == "" ? viewer.PythonModuleViewerAppDefaultArguments : viewer.ModuleViewerAppArguments));
						return 0;
					default: throw new System.ArgumentException("unknown helper: " + a[0]);
				}
			}),
			Row("analyzer", "[project.tsaproj [file.seq]]: the analyzer window, on the project if one is named; with a sequence file, its messages as the editor's pane of that file shows them, and Start analyzes that file", a =>
			{
				// Initialize runs before the window is created, and Uninitialize runs only after
				// Application.Run returns, that is, after the window has closed.
				AnalyzerUI.Utilities.Initialize();
				// Both arguments are optional. a[0] is the project and a[1] the sequence file, so
				// a file can only be given after a project.
				Application.Run(new AnalyzerHost(a.Length > 0 ? a[0] : null, a.Length > 1 ? a[1] : null));
				AnalyzerUI.Utilities.Uninitialize();
				return 0;
			}),
			Row("differ", "<file1> <file2> [<file3>]: compares the files, the third the base of a merge", a =>
			{
				// With three files the base, a[2], is moved to the front. For example, "x y b"
				// becomes {b, x, y}. With two files, the arguments are passed unchanged.
				Application.Run(new DifferHost(Engine, a.Length == 3 ? new[] { a[2], a[0], a[1] } : a)); // the differ takes the base first
				return 0;
			}),
			Row("dotnet-module", "<sequence file> <step>", a => ModuleHost.Run(Engine, "dotnet-module", a[0], a[1])),
			Row("lv-module", "<sequence file> <step>", a => ModuleHost.Run(Engine, "lv-module", a[0], a[1])),
			Row("nxg-module", "<sequence file> <step>", a => ModuleHost.Run(Engine, "nxg-module", a[0], a[1])),
			Row("nxg-module-2020r2", "<sequence file> <step>", a => ModuleHost.Run(Engine, "nxg-module-2020r2", a[0], a[1])),
			Row("python-module", "<sequence file> <step>", a => ModuleHost.Run(Engine, "python-module", a[0], a[1])),
			Row("nxg-select", "<sequence file> <step>", a => ModuleHost.Run(Engine, "nxg-select", a[0], a[1])),
			Row("nxg-select-gll", "<sequence file> <step>", a => ModuleHost.Run(Engine, "nxg-select-gll", a[0], a[1])),
			Row("property-node", "<sequence file> <step>", a => ModuleHost.Run(Engine, "property-node", a[0], a[1])),
			Row("nxg-property-node", "<sequence file> <step>", a => ModuleHost.Run(Engine, "nxg-property-node", a[0], a[1])),
			Row("nxg-adapter", "", a => ModuleHost.Configure(Engine, "nxg-adapter")),
			Row("nxg-adapter-2020r2", "", a => ModuleHost.Configure(Engine, "nxg-adapter-2020r2")),
			Row("python-adapter", "", a => ModuleHost.Configure(Engine, "python-adapter")),
			Row("module-binding", "<sequence file> <step> [<setting>=<value> | <method>(<args>) | undo]...: the step's module settings and parameters, after the edits", a => ModuleBindingHost.Run(Engine, a)),
			Row("step-settings", "<sequence file> <step>", StepSettings),
			Row("attributes", "<file> <lookup>", Attributes),
			Row("seqedit-variables", "<sequence file> [execution]", SeqEditVariables),
			Row("save-as", "<sequence file> <new path>", SaveAs),
			Row("io-settings", "[read-only]", a => IOConfigHost.Settings(Engine, a.Length > 0 && a[0] == "read-only")),
			Row("io-step-desc", "<sequence file> [<step> [<configuration>]] (a copy of files/IOSteps.seq.xml: step Create)", a => IOConfigHost.StepDesc(Engine, a[0], a.Length > 1 ? a[1] : "Create", a.Length > 2 ? a[2] : null)),
			Row("io-new-step", "<sequence file> [<step> [<configuration>]] (a copy of files/IOSteps.seq.xml: step Create, configuration Bench)", a => IOConfigHost.NewStep(Engine, a[0], a.Length > 1 ? a[1] : "Create", a.Length > 2 ? a[2] : "Bench")),
			Row("sweep-loop", "<sequence file> <step>", a => SweepHost.Run(Engine, "sweep-loop", a[0], a[1])),
			Row("parametric-sweep", "<sequence file> <step>", a => SweepHost.Run(Engine, "parametric-sweep", a[0], a[1])),
			Row("new-sweep", "<sequence file> <step>", a => SweepHost.Run(Engine, "new-sweep", a[0], a[1])),
			Row("stream-loop", "<sequence file> <step>", a => SweepHost.Run(Engine, "stream-loop", a[0], a[1])),
			Row("csv-input", "<sequence file> <step>", a => SweepHost.Run(Engine, "csv-input", a[0], a[1])),
			Row("csv-output", "<sequence file> <step>", a => SweepHost.Run(Engine, "csv-output", a[0], a[1])),
			Row("write-record", "<sequence file> <step>", a => SweepHost.Run(Engine, "write-record", a[0], a[1])),
			Row("configurable-step", "<sequence file> <step>", a => SweepHost.Run(Engine, "configurable-step", a[0], a[1])),
			Row("path-input", "<sequence file> <step>", a => SweepHost.Run(Engine, "path-input", a[0], a[1])),
			Row("additional-results", "<sequence file> <step>", a => SweepHost.Run(Engine, "additional-results", a[0], a[1])),
			Row("sweep-table", "<sequence file> <step>: a Parametric Sweep's parameters pane; its button opens the test vectors", a => SweepHost.Run(Engine, "sweep-table", a[0], a[1])),
			Row("dotnet-types", "<types file> <assembly> <prefix> <type>...: data types mirroring .NET structs and enums", a => DotNetTypesHost.Types(Engine, a[0], a[1], a[2], a.Skip(3).ToArray())),
			Row("dotnet-import", "<sequence file> <container lookup>: imports a .NET class's properties into the variable", a => DotNetTypesHost.Import(Engine, a[0], a[1])),
			Row("create-session", "<sequence file> [<step>]: the Create Session step's pane (files/IOSteps.seq.xml: Create)", a => StepPanesHost.Run(Engine, "create-session", a[0], a.Length > 1 ? a[1] : "Create")),
			Row("close-session", "<sequence file> [<step>]: the Close Session step's pane (files/IOSteps.seq.xml: Close)", a => StepPanesHost.Run(Engine, "close-session", a[0], a.Length > 1 ? a[1] : "Close")),
			Row("nxg-gvi", "<sequence file> [<step>]: the Run GVI Asynchronously step's pane (files/IOSteps.seq.xml: Run)", a => StepPanesHost.Run(Engine, "nxg-gvi", a[0], a.Length > 1 ? a[1] : "Run")),
			Row("nxg-gvi-specify", "<sequence file> [<step>]: the GVI's module dialog through a temporary step (files/IOSteps.seq.xml: Run)", a => StepPanesHost.Run(Engine, "nxg-gvi-specify", a[0], a.Length > 1 ? a[1] : "Run")),
			Row("io-config-info", "[<configuration>]: its sessions and their attributes (default Bench, of files/EngineHome)", a => IOConfigHost.Info(Engine, a.Length > 0 ? a[0] : "Bench")),
			Row("io-edit-session", "<sequence file> [<session variable lookup>]: edits the session's information (files/IOSteps.seq.xml: FileGlobalDefaults.DMM1)", a => IOConfigHost.EditSession(Engine, a[0], a.Length > 1 ? a[1] : "FileGlobalDefaults.DMM1")),
			Row("python-pane", "<sequence file> <step>: the Python step's module pane (its advanced settings open in a modeless form)", a => StepPanesHost.Run(Engine, "python-pane", a[0], a[1])),
			Row("model-options", "<version> [<file>...]: legacy option and result processing paths, type versions, each file's kind", a => ModelSupportHost.Run(Engine, new System.Version(a[0]), a.Skip(1).ToArray())),
			Row("model-configs", "<model file> <legacy report options> <set> <configuration> <legacy file out>: result processing configurations and sets", a => ModelSupportHost.Configurations(Engine, a[0], a[1], a[2], a[3], a[4])),
		};
	}
}
