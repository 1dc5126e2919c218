using System;
using System.IO;
using System.Linq;
using Host;
using NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The UI controls' jobs on a sequence file (one step type, an empty main step group) and a templates file, both
	/// written into a temporary engine folder.
	/// </summary>
	public class UIControlsTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "uic" + Guid.NewGuid().ToString("N"));
		string SeqPath { get { return Path.Combine(dir, "a.seq"); } }

		public UIControlsTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			File.WriteAllText(SeqPath,
				"<PropertyObjectFile kind=\"SequenceFile\"><Types><Prop name=\"UicStep\" type=\"Container\" kind=\"Step\"/></Types>" +
				"<Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\"><Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\">" +
				"<Prop name=\"Locals\" type=\"Container\"><Prop name=\"x\" type=\"Number\" value=\"41\"/></Prop><Prop name=\"Main\" type=\"Container\"/>" +
				"</Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			File.WriteAllText(Path.Combine(dir, "Cfg", "Templates.xml"),
				"<PropertyObjectFile kind=\"PropertyObjectFileType_Properties\"><Prop name=\"\" type=\"Container\"><Prop name=\"Data\" type=\"Container\">" +
				"<Prop name=\"Checks\" type=\"Container\"><Prop name=\"Check x\" type=\"Container\" kind=\"Step\" typeName=\"UicStep\"><Prop name=\"TS\" type=\"Container\">" +
				"<Prop name=\"PreCond\" type=\"String\" value=\"Locals.x &gt; 40\"/></Prop></Prop></Prop></Prop></Prop></PropertyObjectFile>");
		}

		public void Dispose()
		{
			Program.Engine.ReleaseSequenceFileEx(Program.Engine.GetSequenceFileEx(SeqPath, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt), 0);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void StepInsertPaletteInsertsStepTypesAndTemplatesIntoTheSequence()
		{
			using (StepInsertHost host = new StepInsertHost(SeqPath))
			{
				host.Show();
				Assert.True(host.Pick("UicStep"));
				Assert.True(host.Pick("Check x"));
				Assert.False(host.Pick("NoSuchType"));
				host.Palette.CanEditActiveSequenceFile += e => e.CanEdit = false;
				Assert.False(host.Pick("UicStep"));
				Assert.Equal(new object[] { "UicStep", "Check x" }, host.Steps.Items.Cast<object>().ToArray());
			}
			Sequence saved = Program.Engine.GetSequenceFileEx(SeqPath, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt).GetSequence(0);
			Assert.Equal("Locals.x > 40", saved.GetStep(1, StepGroups.StepGroup_Main).Precondition);
			Assert.Contains("Check x", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void PropertyLoaderHelpersListTheWorksheetsThePlugInFinds()
		{
			// The property loader's Excel plug-in, reduced to its entry point: one worksheet name a line of the file.
			string plugin = Path.Combine(dir, "Components", "PropertyLoader", "PropertyLoader", "NI_Excel.dll");
			Directory.CreateDirectory(Path.GetDirectoryName(plugin));
			var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
				new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Core.dll" }, plugin),
				"namespace NationalInstruments.TestStand.PropertyLoader.NI_Excel { public static class ExcelPluginHelper { " +
				"public static System.Collections.Generic.List<string> GetWorksheetsInFile(string path) { return new System.Collections.Generic.List<string>(System.IO.File.ReadAllLines(path)); } } }");
			Assert.False(results.Errors.HasErrors);
			string workbook = Path.Combine(dir, "book.xlsx");
			File.WriteAllLines(workbook, new[] { "Limits", "Globals", "Main" });
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Program.Find("property-loader").Run(new[] { "sheets", workbook }));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(new[] { "Globals", "Limits", "Main" }, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
