using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Thread = System.Threading.Thread;
using System.Windows.Forms;
using Host;
using NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The UI controls' jobs from the host on a sequence file (a step type, a number, an enumeration Color: Red 0, Green 1,
	/// a flags enumeration Bits: A 1, B 2, C 4) and a templates file written into a temporary engine folder; a watcher
	/// acts in each dialog the job opens.
	/// </summary>
	public class UIControlsJobsTests : IDisposable
	{
		internal readonly string dir = Path.Combine(Path.GetTempPath(), "uicj" + Guid.NewGuid().ToString("N"));
		internal string SeqPath { get { return Path.Combine(dir, "v.seq"); } }

		public UIControlsJobsTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			File.WriteAllText(SeqPath,
				"<PropertyObjectFile kind=\"SequenceFile\"><Types><Prop name=\"UicStep\" type=\"Container\" kind=\"Step\"/><Prop name=\"Color\" type=\"Enum\" version=\"1.0.0.0\"><Enumerators>" +
				"<Prop name=\"Red\" type=\"Enum\" value=\"0\"/><Prop name=\"Green\" type=\"Enum\" value=\"1\"/></Enumerators></Prop>" +
				"<Prop name=\"Bits\" type=\"Enum\" version=\"1.0.0.0\"><Attributes><Prop name=\"TestStand\" type=\"Container\"><Prop name=\"Enum\" type=\"Container\"><Prop name=\"IsFlags\" type=\"Boolean\" value=\"True\"/></Prop></Prop></Attributes>" +
				"<Enumerators><Prop name=\"A\" type=\"Enum\" value=\"1\"/><Prop name=\"B\" type=\"Enum\" value=\"2\"/><Prop name=\"C\" type=\"Enum\" value=\"4\"/></Enumerators></Prop></Types>" +
				"<Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\"><Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\">" +
				"<Prop name=\"Parameters\" type=\"Container\"/><Prop name=\"Locals\" type=\"Container\"><Prop name=\"x\" type=\"Number\" value=\"41\"/><Prop name=\"color\" type=\"Enum\" typeName=\"Color\" value=\"0\"/><Prop name=\"bits\" type=\"Enum\" typeName=\"Bits\" value=\"0\"/></Prop>" +
				"<Prop name=\"Main\" type=\"Container\"/></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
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

		// Runs the job and prints what it printed; meanwhile a watcher does each step, in turn, in the next modal window
		// the job opens, on that window's thread. A failed step, or a window that doesn't come within 20 s, closes the
		// job's windows and fails the test.
		internal static string[] Run(string job, string[] args, params Action<Form>[] steps)
		{
			Exception failure = null;
			HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			HashSet<Form> before = new HashSet<Form>(seen);
			Thread watcher = new Thread(() =>
			{
				foreach (Action<Form> step in steps)
				{
					Form form = null;
					for (int i = 0; i < 100 && form == null; i++)
					{
						Thread.Sleep(200);
						try
						{
							form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
						}
						catch (InvalidOperationException)
						{
						}
					}
					try
					{
						if (form == null)
							throw new TimeoutException("The job opened no window for step " + (Array.IndexOf(steps, step) + 1) + ".");
						seen.Add(form);
						form.Invoke(step, form);
					}
					catch (Exception e)
					{
						failure = e;
						try
						{
							foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).Reverse().ToList())
								open.BeginInvoke((Action)open.Close);
						}
						catch (Exception)
						{
						}
						return;
					}
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Find(job).Run(args);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			watcher.Join(2000);
			if (failure != null)
				throw new Exception("A step in the dialog failed", failure);
			return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		}

		internal static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		// Types a name into a row of the enumerators grid as a user would. Mono's grid raises no RowValidated when the
		// current row changes, so it is raised here for the row left, as a row change does.
		static void Type(DataGridView grid, int row, string name)
		{
			int left = grid.CurrentCell.RowIndex;
			grid.CurrentCell = grid[0, row];
			typeof(DataGridView).GetMethod("OnRowValidated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, left) });
			grid.BeginEdit(true);
			grid.EditingControl.Text = name;
			grid.NotifyCurrentCellDirty(true);
			grid.EndEdit();
		}

		static string[] Edits(string[] output)
		{
			return output.Where(line => !line.StartsWith("UpdateTSConfigFile")).ToArray();
		}

		[Fact]
		public void VariablesViewEditsAVariableWhenTheHostAllowsAndSavesTheFile()
		{
			// A view applies a sort order saved before and hands it back to the host (UpdateTSConfigFile), whatever ran earlier.
			Assert.Equal(new[] { "EditingFile editKind_Data", "FileEdited editKind_Data", "42" }, Edits(Run("variables", new[] { SeqPath, "Locals.x=42" })));
			Assert.Contains("value=\"42\"", File.ReadAllText(SeqPath));
			Assert.Equal(new[] { "EditingFile editKind_Data", "42" }, Edits(Run("variables", new[] { SeqPath, "readonly", "Locals.x=7" })));
		}

		[Fact]
		public void ExecutionVariablesViewEditsTheFramesValueAndNotTheFile()
		{
			Assert.Equal(new[] { "EditingFile EditKind_Other", "FileEdited EditKind_Other", "42" }, Edits(Run("variables", new[] { SeqPath, "running", "Locals.x=42" })));
			Assert.Contains("name=\"x\" type=\"Number\" value=\"41\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void EnumValueDialogSetsTheChosenEnumerator()
		{
			Assert.Equal(new[] { "Green" }, Run("enum-value", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				grid.CurrentCell = grid[0, 1];
				Find<Button>(form, "okButton").PerformClick();
			}));
			Assert.Contains("name=\"color\" type=\"Enum\" typeName=\"Color\" value=\"1\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void EnumeratorsDialogRefusesADuplicateNameAndRenamesAnEnumerator()
		{
			List<string> errors = new List<string>();
			Assert.Equal(new[] { "Red=0", "Blue=1" }, Run("enumerators", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				Type(grid, 1, "Red");
				errors.Add(grid.Rows[1].ErrorText);
				Find<CheckBox>(form, "isFlagsCheckBox").Checked = true;
				Type(grid, 1, "2bad");
				errors.Add(grid.Rows[1].ErrorText);
				Type(grid, 1, "Blue");
				errors.Add(grid.Rows[1].ErrorText);
				Type(grid, 0, "Red");
				Find<Button>(form, "okButton").PerformClick();
			}));
			// A flags enumeration's enumerators must be names (identifiers); any enumeration's must differ.
			Assert.Equal(new[] { "DUPLICATE_ENUMERATOR_NAMES_NOT_ALLOWED", "INVALID_NAME", "" }, errors);
			Assert.Contains("name=\"Blue\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void EngineEnvironmentIsSavedAndARestartAsked()
		{
			string environment = Path.Combine(dir, "env.cfg");
			File.WriteAllText(environment, "");
			string publicDir = Path.Combine(dir, "MyPublic");
			Assert.Equal(new[] { environment, "restart" }, Run("engine-environment", new[] { environment }, form =>
			{
				Find<CheckBox>(form, "mCustomPublicDirCheck").Checked = true;
				Find<TextBox>(form, "mCustomPublicDirText").Text = publicDir;
				Find<Button>(form, "mSaveButton").PerformClick();
				form.BeginInvoke((Action)Find<Button>(form, "mSetEngineEnvironmentButton").PerformClick);
			}, box => box.Controls.OfType<Button>().First(b => b.DialogResult != DialogResult.Cancel).PerformClick()));
			Assert.Contains("=" + publicDir + "\n", File.ReadAllText(environment));
		}

		[Fact]
		public void StepInsertPaletteInsertsStepTypesAndTemplatesIntoTheSequence()
		{
			Assert.Equal(new[] { "UicStep" }, Run("step-insert", new[] { SeqPath, "UicStep" }));
			Assert.Equal(new[] { "UicStep", "Check x" }, Run("step-insert", new[] { SeqPath, "Check x" }));
			Assert.Equal(new[] { "UicStep", "Check x" }, Run("step-insert", new[] { SeqPath, "NoSuchType" }));
			Sequence saved = Program.Engine.GetSequenceFileEx(SeqPath, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt).GetSequence(0);
			Assert.Equal("Locals.x > 40", saved.GetStep(1, StepGroups.StepGroup_Main).Precondition);
		}

		[Fact]
		public void PropertyLoaderHelpersOfferTheDecimalPointsAndCheckTheChosenTables()
		{
			// The stand-in engine has no resource strings, so each text is its resource symbol.
			Assert.Equal(new[] { "0\t.\tUSE_PERIOD", "1\t,\tUSE_COMMA", "2\tSTATION_OPTIONS_DECIMAL_POINT\tTESTSTAND_DEFAULT" }, Run("property-loader-csv", new string[0]));
			Assert.Equal(new[] { "ok" }, Run("property-loader-tables", new[] { "group", "Groups", "Props", "GROUPS", "props" }));
			Assert.Equal(new[] { "PROPERTY_TABLE_NOT_FOUND_ERROR" }, Run("property-loader-tables", new[] { "property", "Groups", "Missing", "Groups", "Props" }));
			Assert.Equal(new[] { "GROUP_PROPERTIES_TABLE_SAME_ERROR" }, Run("property-loader-tables", new[] { "group", "Props", "props", "Groups", "Props" }));
		}
	}
}
