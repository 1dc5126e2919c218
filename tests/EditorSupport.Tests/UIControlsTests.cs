/*
 * Drives the editor's UI controls in tests: the step palette, the enumeration value picker, the
 * variables view, its sort settings, and the property loader's worksheet listing. Each test works
 * on the sequence and configuration files that a UIControlsJobsTests instance sets up. Some tests
 * call hosts in-process and check the return values, the events and the files those hosts write.
 * Others run a named job, drive its form from a callback, and compare the job's output lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Host;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The rules the UI controls' jobs rest on, on the jobs' files (UIControlsJobsTests).
	/// </summary>
	public class UIControlsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance of this class for each test, so every test gets fresh files,
		/// and Dispose removes them afterwards.
		/// </summary>
		readonly UIControlsJobsTests files = new UIControlsJobsTests();

		public void Dispose()
		{
			files.Dispose();
		}

		[Fact]
		public void StepInsertPaletteInsertsNothingIntoAFileTheHostMayNotEdit()
		{
			using (StepInsertHost host = new StepInsertHost(files.SeqPath))
			{
				// The form is shown before the handler is attached and Pick is called.
				host.Show();
				// The handler refuses every edit, so Pick must fail and leave the step list empty.
				host.Palette.CanEditActiveSequenceFile += e => e.CanEdit = false;
				Assert.False(host.Pick("UicStep"));
				Assert.Empty(host.Steps.Items);
			}
		}

		[Fact]
		public void AFlagsEnumerationTakesSeveralEnumeratorsAtOnce()
		{
			// The job's output lines are compared once the callback has driven the form; rows 0
			// and 2 give A|C, which the file then stores as value 5.
			Assert.Equal(new[] { "A|C" }, UIControlsJobsTests.Run("enum-value", new[] { files.SeqPath, "Locals.bits" }, form =>
			{
				DataGridView grid = UIControlsJobsTests.Find<DataGridView>(form, "enumeratorsView");
				Assert.True(grid.MultiSelect);
				grid.ClearSelection();
				grid.Rows[0].Selected = true;
				grid.Rows[2].Selected = true;
				UIControlsJobsTests.Find<Button>(form, "okButton").PerformClick();
			}));
			Assert.Contains("name=\"bits\" type=\"Enum\" typeName=\"Bits\" value=\"5\"", File.ReadAllText(files.SeqPath));
		}

		[Fact]
		public void AFlagsEnumerationKeepsItsEnumeratorsWhenTheListIsSorted()
		{
			Assert.Equal(new[] { "A|C" }, UIControlsJobsTests.Run("enum-value", new[] { files.SeqPath, "Locals.bits" }, form =>
			{
				DataGridView grid = UIControlsJobsTests.Find<DataGridView>(form, "enumeratorsView");
				grid.ClearSelection();
				grid.Rows[0].Selected = true;
				grid.Rows[2].Selected = true;
				// Two clicks on the value column's header sort the list by value, then the other way round.
				System.Drawing.Rectangle header = grid.GetCellDisplayRectangle(1, -1, false);
				foreach (SortOrder order in new[] { SortOrder.Ascending, SortOrder.Descending })
				{
					// The click is posted, so the sort only happens once the message loop runs.
					PostedInput.Click(grid, new System.Drawing.Point(header.X + header.Width / 2, header.Y + header.Height / 2));
					// Messages are pumped up to 50 times with a 20 ms pause, about one second in
					// all, until the glyph shows the expected order.
					for (int i = 0; i < 50 && grid.Columns[1].HeaderCell.SortGlyphDirection != order; i++, System.Threading.Thread.Sleep(20))
						Application.DoEvents();
					Assert.Equal(order, grid.Columns[1].HeaderCell.SortGlyphDirection);
				}
				UIControlsJobsTests.Find<Button>(form, "okButton").PerformClick();
			}));
			// The value stored must still be 5 after two sorts, so the selection follows the
			// enumerators rather than row positions.
			Assert.Contains("name=\"bits\" type=\"Enum\" typeName=\"Bits\" value=\"5\"", File.ReadAllText(files.SeqPath));
		}

		[Fact]
		public void InARunningFrameAVariableIsEditableOnlyIfTheHostLetsItsFileBeEdited()
		{
			// The two asserts show that a true second argument makes the host refuse edits to the
			// file, and the third argument runs the frame.
			using (VariablesViewHost host = new VariablesViewHost(files.SeqPath, false, true))
				Assert.True(host.Find("Locals.x").GetIsEditable(false, false));
			using (VariablesViewHost host = new VariablesViewHost(files.SeqPath, true, true))
				Assert.False(host.Find("Locals.x").GetIsEditable(false, false));
		}

		[Fact]
		public void LocalsAreAGroupRowAtEditTimeAndInARunningFrame()
		{
			foreach (bool running in new[] { false, true })
				using (VariablesViewHost host = new VariablesViewHost(files.SeqPath, false, running))
				{
					// The message names the case that failed.
					Assert.True(host.Find("Locals").IsGroupName, running ? "running" : "editing");
					Assert.False(host.Find("Locals.x").IsGroupName);
				}
		}

		[Fact]
		public void AnEnumerationShowsItsEnumeratorsNameInTheValueColumn()
		{
			foreach (bool running in new[] { false, true })
				using (VariablesViewHost host = new VariablesViewHost(files.SeqPath, false, running))
				{
					// Sets the variable's number, then reads back the text that column 1 shows for
					// it.
					Func<string, double, string> shown = (lookup, value) =>
					{
						host.Find(lookup).PropertyObject.SetValNumber("", 0, value);
						return host.View.GetColumn(1).GetStringValue(host.Find(lookup), new DragonNet.TIWValueArgs(1));
					};
					Assert.Equal("Green", shown("Locals.color", 1));
					// A flags value by its bits' enumerators; a value no enumerator names by its number.
					Assert.Equal("A|C", shown("Locals.bits", 5));
					// 7 is not a value of any of color's enumerators.
					Assert.Equal("7", shown("Locals.color", 7));
				}
		}

		[Fact]
		public void ANewSortOrderGoesToTheUserInterfaceConfigurationThroughTheHost()
		{
			using (VariablesViewHost host = new VariablesViewHost(files.SeqPath, false))
			{
				DragonNet.WndPropertyPanel panel = host.View.WndPropertyPanel;
				// A left click on the first column's header, as the header raises it.
				panel.GetType().GetMethod("OnHeaderLeftClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(panel, new object[] { panel.Columns[0] });
				Assert.Contains("UpdateTSConfigFile TSUIConfig.VariablesViewDefaultSortSettings", host.Events);
			}
			// Once the host is disposed, the setting must also be on disk under Cfg.
			Assert.Contains("VariablesViewDefaultSortSettings", string.Concat(Directory.GetFiles(Path.Combine(files.dir, "Cfg")).Select(File.ReadAllText)));
		}

		[Fact]
		public void PropertyLoaderHelpersListTheWorksheetsThePlugInFinds()
		{
			// The property loader's Excel plug-in, reduced to its entry point: one worksheet name a line of the file.
			string plugin = Path.Combine(files.dir, "Components", "PropertyLoader", "PropertyLoader", "NI_Excel.dll");
			Directory.CreateDirectory(Path.GetDirectoryName(plugin));
			// The assembly is compiled to the path where the host looks for the plug-in; its
			// GetWorksheetsInFile returns the file's lines.
			var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
				new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Core.dll" }, plugin),
				"namespace NationalInstruments.TestStand.PropertyLoader.NI_Excel { public static class ExcelPluginHelper { " +
				"public static System.Collections.Generic.List<string> GetWorksheetsInFile(string path) { return new System.Collections.Generic.List<string>(System.IO.File.ReadAllLines(path)); } } }");
			Assert.False(results.Errors.HasErrors);
			string workbook = Path.Combine(files.dir, "book.xlsx");
			// The names are written out of order; the expected sorted list shows that the helpers
			// sort what the plug-in returns.
			File.WriteAllLines(workbook, new[] { "Limits", "Globals", "Main" });
			// In a host of its own, so this stand-in stays out of the tests that load the real plug-in.
			Assert.Equal(new[] { "Globals", "Limits", "Main" }, PropertyLoaderUITests.RunHost(files.dir, "property-loader", "sheets", workbook));
		}
	}
}
