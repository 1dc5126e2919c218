using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DragonNet;
using FileDifferUI;
using Host;
using NationalInstruments.TestStand.Interop.API;
using TSFileDiffer.Interop;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The differ job: small sequence files whose MainSequence differs in Locals.x (or in a step), written into a temporary
	/// engine folder and diffed by the host's differ window, or by the host's differ job run as the user starts it.
	/// </summary>
	public class FileDifferUITests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "dui" + Guid.NewGuid().ToString("N"));
		readonly Engine engine;

		public FileDifferUITests()
		{
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			engine = new Engine();
		}

		public void Dispose()
		{
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		string Seq(string name, int x, string text = "Hello", string globals = "")
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"><Prop name=\"x\" type=\"Number\" value=\"" + x +
				"\"/><Prop name=\"s\" type=\"String\" value=\"" + text +
				"\"/></Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\">" + globals + "</Prop></Prop></PropertyObjectFile>");
			return path;
		}

		// A file whose MainSequence holds the step Check (its RemoteHost and mode given), and a step after it when one is added.
		string StepSeq(string name, string remoteHost, string mode, bool addStep = false)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Main\" type=\"Container\">" +
				"<Prop name=\"Check\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"RemoteHost\" type=\"String\" value=\"" + remoteHost +
				"\"/><Prop name=\"TS\" type=\"Container\"><Prop name=\"Mode\" type=\"String\" value=\"" + mode + "\"/></Prop></Prop>" +
				(addStep ? "<Prop name=\"Added\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"TS\" type=\"Container\"/></Prop>" : "") +
				"</Prop></Prop></Prop></Prop></PropertyObjectFile>");
			return path;
		}

		// The host's window on the files, shown and left to finish diffing.
		DifferHost Diff(params string[] files)
		{
			DifferHost host = new DifferHost(engine, files);
			host.Show();
			WaitForDiff(host, delegate { });
			return host;
		}

		// Starts a diff and pumps messages until the differ has ended it.
		static void WaitForDiff(DifferHost host, Action start)
		{
			bool ended = false;
			EventHandler end = delegate { ended = true; };
			host.Differ.EndDiffing += end;
			start();
			for (int i = 0; i < 200 && !ended; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			host.Differ.EndDiffing -= end;
			Assert.True(ended);
		}

		static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		static T Find<T>(Control parent) where T : Control
		{
			return All(parent).OfType<T>().FirstOrDefault();
		}

		// Every shown row of a grid, its cells joined by '|'.
		static List<string> Rows(WndPropertyPanel panel)
		{
			List<string> rows = new List<string>();
			for (int row = 0; row < panel.GetNumberOfLines(); row++)
				rows.Add(string.Join("|", panel.Columns.Select(c => panel.GetRowData(row).GetStringValue(new TIWValueArgs((short)c.ID)))));
			return rows;
		}

		// Answers the next dialog of that kind the host opens, once no file dialog (which it may open on load) is over it.
		static void Answer<T>(DifferHost host, Action<T> answer) where T : Form
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				if (!Application.OpenForms.OfType<T>().Any(f => f.Visible) || Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "DialogForm"))
					return;
				timer.Dispose();
				answer(Application.OpenForms.OfType<T>().Single());
			};
			timer.Start();
		}

		// The rows of the differences, every item expanded.
		static List<string> ShownRows(DifferHost host)
		{
			DifferDifferencesControl differences = Find<DifferDifferencesControl>(host);
			differences.ExpandAll();
			return Rows(differences.DifferencesPropertyPanel);
		}

		// The shown element row whose value in the file is the one given, every item expanded.
		static DifferDifferencesControl.ElementDifferenceData Element(DifferHost host, DifferSourceFiles file, string value)
		{
			ShownRows(host);
			WndPropertyPanel panel = Find<DifferDifferencesControl>(host).DifferencesPropertyPanel;
			return Enumerable.Range(0, panel.GetNumberOfLines()).Select(panel.GetRowData)
				.OfType<DifferDifferencesControl.ElementDifferenceData>().First(d => d.GetValue(file) == value);
		}

		// Runs the host's differ job on the files; once its window shows the diff (its title names the files) acts on it,
		// then closes it as the user does. What the act throws is thrown here, after the job has ended.
		static void Job(Action<DifferHost> act, params string[] files)
		{
			Exception error = null;
			TSUtilsJobsTests.RunWithForm("DifferHost", f =>
			{
				try
				{
					for (int i = 0; i < 200 && !f.Text.Contains(" - "); i++)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(20);
					}
					act((DifferHost)f);
				}
				catch (Exception e) { error = e; }
				finally { f.Close(); }
			}, new[] { "differ" }.Concat(files).ToArray());
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		static void Click(Control parent, string toolButton)
		{
			All(parent).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == toolButton).PerformClick();
		}

		[Fact]
		public void DiffFilesShowsTheValuesThatDiffer()
		{
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Assert.Contains(ShownRows(host), r => r.Contains("41") && r.Contains("42"));
			}
		}

		[Fact]
		public void FilterAllHidesTheItemsWithoutDifferences()
		{
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Assert.Contains(ShownRows(host), r => r.StartsWith("FileGlobalDefaults|"));
				DifferFiltersControl filters = Find<DifferFiltersControl>(host);
				((CheckBox)filters.Controls.Find("mFilterAllCheck", true).Single()).Checked = true;
				((Button)filters.Controls.Find("mApplyFiltersBtn", true).Single()).PerformClick();
				Assert.DoesNotContain(ShownRows(host), r => r.StartsWith("FileGlobalDefaults|"));
				Assert.Contains(ShownRows(host), r => r.StartsWith("Seq|"));
			}
		}

		[Fact]
		public void OpenFilesDiffsTheFilesChosenInTheDialog()
		{
			string c = Seq("c.seq", 43), d = Seq("d.seq", 44);
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				FileDialogs.Answer(c);
				Answer<DifferSelectFilesForm>(host, select =>
				{
					Assert.Equal(c, select.Controls.Find("mDiffFile1Edit", true).Single().Text);
					select.Controls.Find("mDiffFile2Edit", true).Single().Text = d;
					((Button)select.Controls.Find("mOKButton", true).Single()).PerformClick();
				});
				WaitForDiff(host, () => host.Differ.OpenNewFiles(false, (int)DifferSourceFiles.DifferSourceFileFirst));
				Assert.Contains(ShownRows(host), r => r.Contains("43") && r.Contains("44"));
			}
		}

		[Fact]
		public void OpenFilesWarnsOfAFileThatDoesNotExist()
		{
			string caption = null, buttons = null;
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Answer<DifferSelectFilesForm>(host, select =>
				{
					select.Controls.Find("mDiffFile2Edit", true).Single().Text = Path.Combine(dir, "missing.seq");
					// The user reads the warning and presses its button.
					Timer box = AnswerMessageBox(shown =>
					{
						caption = shown.Text;
						buttons = string.Join(",", All(shown).OfType<Button>().Select(b => b.Text));
					});
					((Button)select.Controls.Find("mOKButton", true).Single()).PerformClick();
					box.Dispose();
					((Button)select.Controls.Find("mCancelButton", true).Single()).PerformClick();
				});
				host.Differ.OpenNewFiles(false);
			}
			Assert.Equal("FILE_NOT_FOUND_CAPTION", caption);
			Assert.Equal("OK", buttons);
		}

		[Fact]
		public void OptionsLeaveTheValuesOutOfThePropertyNames()
		{
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Assert.Contains(ShownRows(host), r => r.StartsWith("x|x {41}|x {42}"));
				Answer<DifferOptionsForm>(host, options =>
				{
					((CheckBox)options.Controls.Find("mIncludeValuesInPropertiesCheck", true).Single()).Checked = false;
					((Button)options.Controls.Find("mOKButton", true).Single()).PerformClick();
				});
				All(host).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "mOptionsToolButton").PerformClick();
				Assert.False(host.Differ.DifferSettingsFile.IncludeValuesInPropertyNames);
				Assert.Contains(ShownRows(host), r => r == "x|x|x");
			}
		}

		[Fact]
		public void ADifferingValueIsEditedByHand()
		{
			engine.ApplicationIsEditor = true; // the test passes the editing licence check itself
			using (DifferHost host = Diff(Seq("a.seq", 41, "Hello"), Seq("b.seq", 41, "World")))
			{
				DifferDifferencesControl.ElementDifferenceData world = Element(host, DifferSourceFiles.DifferSourceFileSecond, "World");
				Answer<CustomValueChangeForm>(host, edit =>
				{
					edit.Controls.Find("mFile2ValueRichTextBox", true).Single().Text = "Both";
					((Button)edit.Controls.Find("mOKButton", true).Single()).PerformClick();
				});
				world.HandleDoubleClick((int)DifferSourceFiles.DifferSourceFileSecond);
				Assert.Equal("Both", host.Files[1].FileObject.Data.GetValString("Seq.MainSequence.Locals.s", 0));
			}
		}

		[Fact]
		public void SettingsAndLayoutAreKeptInTheConfigFolder()
		{
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				host.Differ.DifferSettingsFile.ShowRawPropertyNames = true;
				host.Differ.SaveLayout();
			}
			string ini = Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), "FileDiffer.ini");
			Assert.True(new FileDifferSettingsFile(engine, ini).ShowRawPropertyNames);
		}

		[Fact]
		public void ReportListsTheDifferencesAndTheComment()
		{
			string report = Path.Combine(dir, "report.xml"); // the dialog takes .xml reports
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Answer<DifferReportOptionsForm>(host, options =>
				{
					options.Controls.Find("mReportPathText", true).Single().Text = report;
					options.Controls.Find("mCommentsForReportText", true).Single().Text = "Checked by hand";
					((Button)options.Controls.Find("mOKButton", true).Single()).PerformClick();
				});
				Click(host, "mGenerateReportToolButton");
			}
			System.Xml.Linq.XElement xml = System.Xml.Linq.XElement.Load(report);
			Assert.Equal("Checked by hand", (string)xml.Attribute("Comment"));
			Assert.Contains(xml.Elements("Difference"), d => ((string)d.Attribute("Property")).EndsWith("Locals.x [Value]")
				&& string.Join("|", d.Elements("Value").Select(v => v.Value)) == "41|42");
		}

		[Fact]
		public void ReportOptionsStayOpenAfterAPathTheyRefuse()
		{
			string report = Path.Combine(dir, "report");
			string caption = null;
			using (DifferHost host = Diff(Seq("a.seq", 41), Seq("b.seq", 42)))
			{
				Answer<DifferReportOptionsForm>(host, options =>
				{
					// The user reads the refusal of a .txt report and presses its button.
					AnswerMessageBox(shown => caption = shown.Text);
					SaveReport(options, report + ".txt");
					// On a later tick of the dialog's loop the options are still there for the .xml report.
					Answer<DifferReportOptionsForm>(host, again => SaveReport(again, report + ".xml"));
				});
				Click(host, "mGenerateReportToolButton");
			}
			Assert.Equal("DIFFER_APP_CAPTION", caption);
			Assert.True(File.Exists(report + ".xml"));
		}

		[Fact]
		public void CtrlRBeforeAnyDiffAsksForNoReport()
		{
			bool asked = false;
			using (DifferHost host = new DifferHost(engine, new string[0]))
			using (Timer options = new Timer { Interval = 100 })
			{
				// The window opens on no files; the user presses Ctrl+R, and would save the report if its options showed.
				host.Show();
				Pump();
				options.Tick += delegate
				{
					Form shown = Application.OpenForms.OfType<DifferReportOptionsForm>().FirstOrDefault(f => f.Visible);
					if (shown == null)
						return;
					options.Stop();
					asked = true;
					SaveReport(shown, Path.Combine(dir, "report.xml"));
				};
				options.Start();
				IOConfigJobsTests.Chord(host, "Control_L", "r");
				Pump();
			}
			Assert.False(asked);
		}

		// Once a message box shows, the user reads it and presses its first button; the timer that waits for it is returned.
		static Timer AnswerMessageBox(Action<Form> read)
		{
			Timer box = new Timer { Interval = 100 };
			box.Tick += delegate
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
				if (shown == null)
					return;
				box.Dispose();
				read(shown);
				All(shown).OfType<Button>().First().PerformClick();
			};
			box.Start();
			return box;
		}

		// Picks the report's path in the file dialog of the options' browse button, then presses Save.
		static void SaveReport(Form options, string path)
		{
			FileDialogs.Answer(path);
			((Button)options.Controls.Find("mReportPathBrowseBtn", true).Single()).PerformClick();
			((Button)options.Controls.Find("mOKButton", true).Single()).PerformClick();
		}

		[Fact]
		public void LegendCountsTheChangesOfEachFile()
		{
			using (DifferHost host = Diff(Seq("base.seq", 41), Seq("a.seq", 42), Seq("b.seq", 41)))
			{
				// Base, file 1, file 2 and the merged file; only file 1 changed a value, and the merged file took it.
				List<string> rows = Rows(Find<DifferFileLegendControl>(host).Controls.OfType<WndPropertyPanel>().Single());
				Assert.Equal(4, rows.Count);
				Assert.Equal(new[] { false, true, false, true }, rows.Select(r => r.Contains("|1|0|0|")).ToArray());
			}
		}

		[Fact]
		public void MergedFileTakesTheChangeOfOneFileAndTheAcceptedChangeOfTheOther()
		{
			engine.ApplicationIsEditor = true; // the test passes the editing licence check itself
			using (DifferHost host = Diff(Seq("base.seq", 41), Seq("a.seq", 42, "World"), Seq("b.seq", 41, "Again")))
			{
				DifferDifferencesControl.ElementDifferenceData again = Element(host, DifferSourceFiles.DifferSourceFileSecond, "Again");
				ContextMenu menu = new ContextMenu();
				again.AddContextMenuItems(menu, DifferSourceFiles.DifferSourceFileMerge);
				menu.MenuItems.Cast<MenuItem>().Single(m => Equals(m.Tag, DifferSourceFiles.DifferSourceFileSecond)).PerformClick();
				PropertyObject merged = host.Differ.MergedFileHolder.FileObject.Data;
				Assert.Equal(42, merged.GetValNumber("Seq.MainSequence.Locals.x", 0));
				Assert.Equal("Again", merged.GetValString("Seq.MainSequence.Locals.s", 0));
			}
		}

		[Fact]
		public void TwoNewPropertiesAtOnePlaceAreTwoInsertionsInTheReport()
		{
			string report = Path.Combine(dir, "report.xml");
			using (DifferHost host = Diff(Seq("base.seq", 41), Seq("a.seq", 41, "Hello", "<Prop name=\"Count\" type=\"Number\" value=\"1\"/>"),
				Seq("b.seq", 41, "Hello", "<Prop name=\"Max\" type=\"Number\" value=\"5\"/>")))
			{
				Answer<DifferReportOptionsForm>(host, options => SaveReport(options, report));
				Click(host, "mGenerateReportToolButton");
			}
			// Base, file 1, file 2, merged: each file's new property is its own insertion, and the merged file took both.
			List<string> rows = System.Xml.Linq.XElement.Load(report).Elements("Difference").Select(d => (string)d.Attribute("Property") + ": "
				+ string.Join("|", d.Elements("Value").Select(v => (string)v.Attribute("Type") + " " + v.Value))).ToList();
			Assert.Equal(2, rows.Count);
			Assert.Contains("FileGlobalDefaults.Count: unchanged |inserted 1|unchanged |inserted 1", rows);
			Assert.Contains("FileGlobalDefaults.Max: unchanged |unchanged |inserted 5|inserted 5", rows);
		}

		[Fact]
		public void TheJobTakesTheThirdFileAsTheBase()
		{
			List<string> rows = null;
			Job(host => rows = ShownRows(host), Seq("a.seq", 42), Seq("b.seq", 41), Seq("base.seq", 41));
			// Item, base, file 1, file 2, merged: only file 1 changed x, and the merged file took it.
			Assert.Contains("x|x {41}|x {42}|x {41}|x {42}", rows);
		}

		[Fact]
		public void TheMergeTabDiffsTheThreeFilesAndSavesTheMergedFileToItsPath()
		{
			string baseFile = Seq("base.seq", 41), a = Seq("a.seq", 42), b = Seq("b.seq", 41, "Again"), merged = Path.Combine(dir, "merged.seq");
			List<string> rows = null;
			try
			{
				Job(host =>
				{
					Answer<DifferSelectFilesForm>(host, select =>
					{
						((TabControl)select.Controls.Find("mOperationTabControl", true).Single()).SelectedIndex = 1;
						select.Controls.Find("mBaseFileEdit", true).Single().Text = baseFile;
						select.Controls.Find("mMergeFile1Edit", true).Single().Text = a;
						select.Controls.Find("mMergeFile2Edit", true).Single().Text = b;
						select.Controls.Find("mMergeFileEdit", true).Single().Text = merged;
						((Button)select.Controls.Find("mOKButton", true).Single()).PerformClick();
					});
					WaitForDiff(host, () => Click(host, "mOpenFileDlgToolButton"));
					rows = ShownRows(host);
					Program.Engine.ApplicationIsEditor = true; // the test passes the editing licence check itself
					Click(host, "mSaveFileChangesToolButton");
				}, Seq("c.seq", 43), Seq("d.seq", 44));
			}
			finally { Program.Engine.ApplicationIsEditor = false; }
			Assert.Contains("x|x {41}|x {42}|x {41}|x {42}", rows);
			PropertyObject saved = Program.Engine.GetSequenceFileEx(merged, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt).AsPropertyObjectFile().Data;
			Assert.Equal(42, saved.GetValNumber("Seq.MainSequence.Locals.x", 0));
			Assert.Equal("Again", saved.GetValString("Seq.MainSequence.Locals.s", 0));
		}

		[Fact]
		public void AWidenedColumnAndTheWindowSizeSurviveARestart()
		{
			string a = Seq("a.seq", 41), b = Seq("b.seq", 42);
			int before = 0, widened = 0, width = 0;
			System.Drawing.Size size = System.Drawing.Size.Empty;
			Job(host =>
			{
				// The user drags the item column's right edge in the differences' header 60 pixels to the right, and resizes the window.
				WndPropertyPanel panel = Find<DifferDifferencesControl>(host).DifferencesPropertyPanel;
				Control header = All(panel).OfType<WndPropertyPanel.HeaderPanel>().Single();
				int edge = panel.Columns.GetRight(0);
				before = panel.Columns[0].Width;
				foreach (var mouse in new[] { Tuple.Create("OnMouseDown", edge), Tuple.Create("OnMouseMove", edge + 60), Tuple.Create("OnMouseUp", edge + 60) })
					typeof(Control).GetMethod(mouse.Item1, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
						.Invoke(header, new object[] { new MouseEventArgs(MouseButtons.Left, 1, mouse.Item2, 5, 0) });
				widened = panel.Columns[0].Width;
				host.Size = new System.Drawing.Size(900, 640);
			}, a, b);
			Job(host =>
			{
				width = Find<DifferDifferencesControl>(host).DifferencesPropertyPanel.Columns[0].Width;
				size = host.Size;
			}, a, b);
			Assert.Equal(before + 60, widened);
			Assert.Equal(widened, width);
			Assert.Equal(new System.Drawing.Size(900, 640), size);
		}

		// The user clicks the Seq row, then presses Ctrl+Shift+N.
		static WndPropertyPanel StepToTheFirstDifference(DifferHost host)
		{
			WndPropertyPanel panel = Find<DifferDifferencesControl>(host).DifferencesPropertyPanel;
			IOConfigJobsTests.Click(panel, new System.Drawing.Point(panel.Columns.GetRight(0) - 10, panel.Font.Height + 8 + panel.RowHeight / 2));
			Pump();
			IOConfigJobsTests.Chord(panel, "Control_L", "Shift_L", "n");
			Pump();
			return panel;
		}

		static void Pump()
		{
			for (int i = 0; i < 50; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
		}

		[Fact]
		public void CtrlShiftNSelectsTheNextDifferenceOnceFromTheSelectedRow()
		{
			string selected = null;
			Job(host =>
			{
				// The user clicks the Seq row, then presses Ctrl+Shift+N: the items open down to x, the first difference (a key taken twice
				// would go on to the value below it).
				WndPropertyPanel panel = StepToTheFirstDifference(host);
				for (DragonNet.Data row = panel.GetRowData(panel.FocusCellRow); row != null && row.GetParentData() != null; row = row.GetParentData())
					selected = ((DifferDifferencesControl.ItemDifferData)row).ItemName + (selected == null ? "" : "/" + selected);
			}, Seq("a.seq", 41), Seq("b.seq", 42));
			Assert.Equal("Seq/[0]/Locals/x", selected);
		}

		[Fact]
		public void TheButtonOfAPropertyMovedPastTwoOthersGoesToTheFirstOfThem()
		{
			// C comes last in file 1's FileGlobalDefaults and first in file 2's, so it moved past A and B.
			using (DifferHost host = Diff(Seq("a.seq", 41, "Hello", "<Prop name=\"A\" type=\"Number\"/><Prop name=\"B\" type=\"Number\"/><Prop name=\"C\" type=\"Number\"/>"),
				Seq("b.seq", 41, "Hello", "<Prop name=\"C\" type=\"Number\"/><Prop name=\"A\" type=\"Number\"/><Prop name=\"B\" type=\"Number\"/>")))
			{
				// The user opens the items and clicks the button in C's item cell.
				WndPropertyPanel panel = Find<DifferDifferencesControl>(host).DifferencesPropertyPanel;
				int c = ShownRows(host).FindIndex(r => r.StartsWith("C|"));
				Pump();
				IOConfigJobsTests.Click(panel, new System.Drawing.Point(panel.Columns.GetRight(0) - 8, panel.Font.Height + 8 + c * panel.RowHeight + panel.RowHeight / 2));
				Pump();
				Assert.Equal("A", ((DifferDifferencesControl.ItemDifferData)panel.GetRowData(panel.FocusCellRow)).ItemName);
			}
		}

		[Fact]
		public void CtrlOOpensFilesWithoutTypingItsLetterIntoTheSelectedCell()
		{
			string typed = null;
			Job(host =>
			{
				// The user steps to x (Ctrl+Shift+N from the Seq row), clicks file 1's cell of s below it, then of x (a click on the row
				// selected would start editing), presses Ctrl+O and clicks Cancel in the dialog: the cell isn't editing an "o". Escape
				// then ends an edit, which closing the window would commit.
				WndPropertyPanel panel = StepToTheFirstDifference(host);
				int x = panel.FocusCellRow;
				foreach (int row in new[] { x + 1, x })
				{
					IOConfigJobsTests.Click(panel, new System.Drawing.Point(panel.Columns.GetRight(0) + 30, panel.Font.Height + 8 + row * panel.RowHeight + panel.RowHeight / 2));
					Pump();
				}
				Answer<DifferSelectFilesForm>(host, select => IOConfigJobsTests.Click(select.Controls.Find("mCancelButton", true).Single()));
				IOConfigJobsTests.Chord(panel, "Control_L", "o");
				Pump();
				typed = panel.FocusedInputWindowIsEditing ? panel.ActiveChildControl.Text : "";
				IOConfigJobsTests.Chord(panel, "Escape");
				Pump();
			}, Seq("a.seq", 41), Seq("b.seq", 42));
			Assert.Equal("", typed);
		}

		[Fact]
		public void TheMergedFileKeepsTheBaseOfAConflictWhenFile2AddsAStep()
		{
			List<string> rows = null;
			Job(host => rows = ShownRows(host), StepSeq("a.seq", "benchA", "Skip"), StepSeq("b.seq", "benchB", "Normal", true), StepSeq("base.seq", "bench3", "Skip"));
			// Item, base, file 1, file 2, merged: both files changed RemoteHost, only file 2 the mode.
			Assert.Contains(rows, r => r.StartsWith("Value|\"bench3\"|\"benchA\"|\"benchB\"|") && r.EndsWith("|bench3"));
			Assert.Contains("Value|\"Skip\"|\"Skip\"|\"Normal\"|\"Normal\"", rows);
		}
	}
}
