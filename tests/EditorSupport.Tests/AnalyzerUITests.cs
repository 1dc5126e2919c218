/*
 * UI tests of the analyzer's host window, its panels and its rule editor dialogs, each run against
 * a fresh engine folder in the temp directory. The constructor writes one rule whose module is
 * CheckPrecondition, a sequence file with one bad and one good precondition, and a project naming
 * that file. It then points EDITOR_ENGINE_HOME at the folder and initializes Utilities, and
 * Dispose undoes this in reverse. Tests drive the UI through menu clicks, protected On* handlers
 * called by reflection and posted input. Modal dialogs are answered by timers armed with WhenShown
 * before the click that opens them, and Application.DoEvents is pumped while an analysis runs. The
 * static hold event lets a test keep a background analysis inside its first file, and the static
 * shownFailure carries an exception from a dialog action out to Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AnalyzerUI;
using Host;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The analyzer job: a sequence file with one bad and one good precondition, a project naming it and a rules file whose
	/// one rule calls CheckPrecondition below, all written into a temporary engine folder.
	/// </summary>
	public class AnalyzerUITests : IDisposable
	{
		/// <summary>
		/// "aui" plus the 32 hex digits of a new Guid gives each test instance a folder of its own;
		/// Dispose deletes it with everything tests copied into it.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "aui" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// ProjectOfCopies and one test rewrite this file after the constructor has written it.
		/// </summary>
		string ProjectPath { get { return Path.Combine(dir, "p.tsaproj"); } }

		public AnalyzerUITests()
		{
			// The steps run in order: folder, environment variable, the three files, and
			// Initialize last; the first test expects Initialize to have loaded the single rule of
			// the rules file written here.
			Directory.CreateDirectory(Path.Combine(dir, "Analyzer"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			// One rule, TEST_Precondition, with a numeric setting Max that defaults to 3 (the
			// settings-dialog test reads "Max=3"), and a rule module naming this test assembly's
			// path, this class and CheckPrecondition.
			File.WriteAllText(Path.Combine(dir, "Analyzer", "BuiltinRules.tsarules"),
				"<RulesFile><Rule Id=\"TEST_Precondition\" Name=\"Precondition\" Category=\"Test\" Severity=\"Error\" Builtin=\"true\"><Description>Checks preconditions</Description><Setting Name=\"Max\" Type=\"RuleSettingTypeNumber\" Default=\"3\"/></Rule>" +
				"<RuleModule RuleId=\"TEST_Precondition\" Builtin=\"true\"><Module Type=\"ModuleTypeCodeModule\" Adapter=\"moduleAdapterDotNet\" Path=\"" + typeof(AnalyzerUITests).Assembly.Location +
				"\" Class=\"EditorSupport.Tests.AnalyzerUITests\" Function=\"CheckPrecondition\"/><Scope ObjectKinds=\"1\" Transitions=\"ATStepBefore\"/></RuleModule></RulesFile>");
			// Step Bad's precondition "Locals.x >" (escaped as &gt; inside the XML) is an
			// unfinished expression, and Good's "1 > 0" is valid, so a full analysis of a.seq
			// yields one message, on Bad.
			File.WriteAllText(Path.Combine(dir, "a.seq"),
				"<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Main\" type=\"Container\">" + Step("Bad", "Locals.x &gt;") + Step("Good", "1 &gt; 0") +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			// The path is relative to the project's folder.
			File.WriteAllText(ProjectPath, "<AnalyzerProject><File Path=\"a.seq\"/></AnalyzerProject>");
			Utilities.Initialize();
		}

		static string Step(string name, string precondition)
		{
			// The precondition is pasted into an XML attribute unescaped, so callers must pass it
			// already escaped, as the constructor does with &gt;.
			return "<Prop name=\"" + name + "\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"TS\" type=\"Container\">" +
				"<Prop name=\"PreCond\" type=\"String\" value=\"" + precondition + "\"/><Prop name=\"AdapterKeyName\" type=\"String\" value=\"None Adapter\"/></Prop></Prop>";
		}

		public void Dispose()
		{
			// Cleared first, so a rule module still called during shutdown no longer waits on a
			// stale event.
			hold = null;
			// Uninitialize runs before the engine folder it was initialized from is deleted.
			Utilities.Uninitialize();
			Directory.Delete(dir, true);
			// shownFailure is reset before it is thrown, so the next test starts clean; a test
			// whose dialog action threw fails here even when its own asserts passed.
			Exception failure = shownFailure;
			shownFailure = null;
			if (failure != null)
				throw new InvalidOperationException("A dialog action failed", failure);
		}

		/// <summary>While set, the rule module waits for it (5 s at most, then no more): an analysis in the background stays in its first file.</summary>
		static System.Threading.ManualResetEventSlim hold;

		/// <summary>The rule module of the test rule: the engine's syntax check of the step's precondition.</summary>
		public static void CheckPrecondition(AnalysisContext context)
		{
			// Read once into a local, so a test clearing hold between the null check and the wait
			// cannot null it out.
			System.Threading.ManualResetEventSlim wait = hold;
			// When the wait times out, hold is dropped so later calls no longer wait; with five
			// copies to analyze and a forgotten Set, the run loses 5 s once rather than 25 s.
			if (wait != null && !wait.Wait(5000))
				hold = null;
			context.Utilities.AutomaticPropertyCheckingEnabled = false;
			// The cast assumes the rule's scope only hands steps to the module.
			context.Utilities.ValidateExpression(((Step)context.Object).Precondition, context.Object, default(APILocations), null, 2);
		}

		static AnalyzerHost Show(string projectPath, string sequenceFilePath = null)
		{
			// sequenceFilePath null opens only the project; projectPath null starts with the new
			// project the host makes.
			AnalyzerHost host = new AnalyzerHost(projectPath, sequenceFilePath);
			host.Show();
			// One pump of the message queue, so the shown window has handled its pending messages
			// before the test drives it; the caller owns and disposes the host.
			Application.DoEvents();
			return host;
		}

		static T Find<T>(Control control, string name) where T : Control
		{
			// Searches all descendants and takes the first match; a renamed control throws
			// IndexOutOfRangeException here, failing the test at the lookup.
			return (T)control.Controls.Find(name, true)[0];
		}

		static void Click(Control control)
		{
			// Raises the control's click handling without a mouse message, for controls such as a
			// CheckBox that have no PerformClick; a CheckBox with AutoCheck toggles its Checked
			// state in OnClick.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Set by a WhenShown action that threw, and rethrown by Dispose.
		/// </summary>
		static Exception shownFailure;

		static void Menu(AnalyzerHost host, string text)
		{
			// Only second-level items are searched, and the text must include its & mnemonic;
			// Single throws on none or on duplicates. PerformClick runs synchronously, so a modal
			// dialog the item opens blocks here until it closes, which is why WhenShown is armed
			// first.
			host.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Text == text).PerformClick();
		}

		/// <summary>A copy of this assembly in the engine's folder, named relative to it.</summary>
		string RulesAssembly()
		{
			// File.Copy does not overwrite, so this may be called once per test; the relative name
			// tests that module paths resolve against the engine folder.
			File.Copy(typeof(AnalyzerUITests).Assembly.Location, Path.Combine(dir, "Rules.dll"));
			return "Rules.dll";
		}

		static void Key(Control control, Keys keys)
		{
			// Runs the control's KeyDown handling directly, with no focus or message queue
			// involved.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(keys) });
		}

		/// <summary>Clicks the button the row shows in a cell, as the grid does on a mouse click.</summary>
		static void ClickCellButton(DragonNet.WndPropertyPanel grid, int row, int column)
		{
			// The focus cell is set first, since the button event is built on the grid's input
			// window focus.
			grid.SetFocusCell(row, column);
			grid.GetRowData(row).InputWindowEvent(new DragonNet.TIWEvent(grid.GetInputWindowFocus(), DragonNet.ElementId.kDgnButtonBase, DragonNet.EventType.ButtonClick, null));
		}

		/// <summary>Runs the action on the next form of type T that opens (a modal dialog the code under test shows).</summary>
		static void WhenShown<T>(Action<T> action, string typeName = null) where T : Form
		{
			// A Windows Forms timer ticks on this thread's message loop, so it also ticks while a
			// modal dialog's own loop runs.
			Timer timer = new Timer { Interval = 100 };
			// Forms are matched only when visible and of type T; with typeName also by the exact
			// type name, needed where T is just Form. The first match in OpenForms is taken.
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible && (typeName == null || form.GetType().Name == typeName))
					{
						// Disposed before the action, so the timer fires once and cannot re-enter
						// while the action runs a nested modal loop; an action may arm its own
						// WhenShown for a dialog it opens.
						timer.Dispose();
						try
						{
							action((T)form);
						}
						catch (Exception e)
						{
							// Closing the form lets the modal call the test is blocked in return;
							// Dispose then turns the stored exception into a failure.
							shownFailure = e;
							form.Close();
						}
						return;
					}
			};
			// If no matching form ever opens, the timer goes on ticking for the rest of the run.
			timer.Start();
		}

		static void WhenMessageBoxShown()
		{
			// Matched by type name, since the message box is a form of type MessageBoxForm under
			// Mono; closing it dismisses the box.
			WhenShown<Form>(form => form.Close(), "MessageBoxForm");
		}

		static ContextMenu MessagesMenu(AnalyzerHost host)
		{
			// Tests pick menu items by index (0 goes to the location, 3 ignores in the file, 4
			// ignores in the project, 5 makes an ignored message active again, 10 configures the
			// rule), so reordering the menu breaks them.
			return (ContextMenu)typeof(ProjectMessagesControl).GetField("mContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Messages);
		}

		static void SelectAllMessages(AnalyzerHost host)
		{
			DragonNet.WndPropertyPanel grid = Find<DragonNet.WndPropertyPanel>(host.Messages, "mMessagesDragon");
			// The old selection is cleared so only the leaves found below end up selected.
			grid.SelectedRows.Clear();
			Select(grid, grid.RootObject);
		}

		static void Select(DragonNet.WndPropertyPanel grid, DragonNet.Data data)
		{
			for (int i = 0; i < data.GetNumChildren(); i++)
			{
				DragonNet.Data child = data.GetChild(i);
				// Leaves are message rows; any other node is a group, which is expanded before its
				// children's rows are taken.
				if (child.IsLeaf())
					grid.SelectedRows.Add(child.GetRow());
				else
				{
					child.Expand();
					Select(grid, child);
				}
			}
		}

		static void Analyze(AnalyzerHost host)
		{
			// No timeout: an analysis that never ends hangs the test. The rule module runs while
			// DoEvents pumps this thread's messages.
			host.Manager.StartAnalysis();
			while (host.Manager.IsAnalyzing)
				Application.DoEvents();
		}

		[Fact]
		public void InitializeStartsAStandAloneAnalyzerAndUninitializeReleasesIt()
		{
			// The one rule comes from the rules file the constructor wrote.
			Assert.True(Utilities.IsStandaloneApp);
			Assert.Equal(1, Utilities.Analyzer.Rules.Count);
			Utilities.Uninitialize();
			Assert.Null(Utilities.Analyzer);
			// Initialized again so that Dispose's Uninitialize has something to release.
			Utilities.Initialize();
		}

		[Fact]
		public void ProjectNewOpenSaveAsAndCloseWithRecentFilesAndStatus()
		{
			using (AnalyzerHost host = Show(null))
			{
				Assert.NotNull(host.Manager.Project);
				// The answer is queued before the menu item opens its file dialog.
				FileDialogs.Answer(ProjectPath);
				Menu(host, "&Open...");
				Assert.Equal(new[] { "a.seq" }, Array.ConvertAll(host.Manager.Project.FilesToAnalyze, Path.GetFileName));
				string copy = Path.Combine(dir, "copy.tsaproj");
				FileDialogs.Answer(copy);
				Menu(host, "Save &As...");
				Assert.Equal(copy, host.Manager.Project.Path);
				Assert.True(File.Exists(copy));
				host.UpdateStatusBar();
				Assert.Equal("NOT_STARTED_STATUS", host.Controls.OfType<StatusStrip>().Single().Items[0].Text);
				// After Open, the File menu's recent-file entries include p.tsaproj.
				Assert.Contains(host.FileMenu.DropDownItems.Cast<ToolStripItem>(), i => i.Text.Contains("p.tsaproj"));
				// True means the close went ahead; the manager then holds no project.
				Assert.True(host.Manager.CloseProject());
				Assert.Null(host.Manager.Project);
			}
		}

		[Fact]
		public void AnalysisOfTheProjectAndOfOneFileListsTheRulesMessages()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				// Only step Bad's precondition fails, so one message.
				Assert.Equal(1, host.Manager.Project.Messages.Count);
				Assert.Equal("TEST_Precondition", host.Manager.Project.Messages[0].RuleId);
				// Stop and Abort after the analysis has ended leave it ended.
				host.Manager.StopAnalysis();
				host.Manager.AbortAnalysis();
				Assert.False(host.Manager.IsAnalyzing);
				SequenceFile file = Program.Engine.GetSequenceFileEx(Path.Combine(dir, "a.seq"), 0, TypeConflictHandlerTypes.Prompt);
				// An analysis of a single file reopened through the engine; the same message is
				// not added twice, so the count stays 1.
				host.Manager.StartAnalysis(file.AsPropertyObjectFile());
				while (host.Manager.IsAnalyzing)
					Application.DoEvents();
				Assert.Equal(1, host.Manager.Project.Messages.Count);
				// Closing while it runs asks to stop it first; the prompt closes itself once the analysis has ended.
				host.Manager.Project.AutoSave = true;
				host.Manager.StartAnalysis();
				// Armed before Close, since Close blocks in the stop prompt until it is answered.
				WhenShown<PromptToStopAnalysisOnClose>(prompt => Click(Find<Button>(prompt, "mStopButton")));
				host.Close();
				Assert.False(host.Manager.IsAnalyzing);
				Assert.Null(host.Manager.Project);
			}
		}

		// The project: a folder of that many copies of a.seq.
		void ProjectOfCopies(int count)
		{
			// Copies are named 0.seq up to count-1.seq; File.Copy throws on existing files, so one
			// call per test.
			Directory.CreateDirectory(Path.Combine(dir, "many"));
			for (int i = 0; i < count; i++)
				File.Copy(Path.Combine(dir, "a.seq"), Path.Combine(dir, "many", i + ".seq"));
			// The project is replaced by the directory entry alone, without subdirectories, so
			// a.seq itself is no longer analyzed.
			File.WriteAllText(ProjectPath, "<AnalyzerProject><Directory Path=\"many\" AnalyzeSubDirectories=\"false\"/></AnalyzerProject>");
		}

		[Fact]
		public void StopEndsABackgroundAnalysisOfManyFilesAfterItsFileAndAbortDropsOne()
		{
			ProjectOfCopies(5);
			using (AnalyzerHost host = Show(ProjectPath))
			{
				// Unset, so the rule module blocks in 0.seq, the first file, until Set.
				hold = new System.Threading.ManualResetEventSlim();
				Menu(host, "&Start");
				Assert.True(host.Manager.Project.AnalysisStatus.IsAnalyzing);
				Menu(host, "S&top");
				// Stop was asked while the module was blocked, so the run ends once 0.seq is done.
				hold.Set();
				while (host.Manager.IsAnalyzing)
					Application.DoEvents();
				host.UpdateStatusBar();
				Assert.Equal("STOPPED_STATUS", host.Controls.OfType<StatusStrip>().Single().Items[0].Text);
				// Only the file the run was in when stopped counts as analyzed, with its single
				// message.
				Assert.Equal(new[] { "0.seq" }, Array.ConvertAll(host.Manager.Project.AnalyzedFiles, Path.GetFileName));
				AnalysisMessage message = host.Manager.Project.Messages.Cast<AnalysisMessage>().Single();
				// With its fault mended the file's message would be fixed, but the analysis is aborted in that file (let go on while
				// the abort waits for it).
				File.WriteAllText(Path.Combine(dir, "many", "0.seq"), File.ReadAllText(Path.Combine(dir, "a.seq")).Replace("Locals.x &gt;", "2 &gt; 1"));
				// Reset, so the new run blocks again in the now-mended 0.seq.
				hold.Reset();
				Menu(host, "&Start");
				// Abort runs on this thread and waits for the blocked module; a pool-thread timer
				// releases it after 300 ms rather than the module's 5 s timeout.
				using (new System.Threading.Timer(delegate { hold.Set(); }, null, 300, System.Threading.Timeout.Infinite))
					Menu(host, "A&bort");
				Assert.False(host.Manager.IsAnalyzing);
				Assert.False(host.Manager.Project.AnalysisStatus.IsAnalyzing);
				Application.DoEvents();
				// Had the aborted run's results been kept, the mended file would have marked the
				// message fixed; it stays Active and the analyzed-files list keeps its one file.
				Assert.Equal(MessageStatus.Active, message.Status);
				Assert.Equal(1, host.Manager.Project.AnalyzedFiles.Length);
			}
		}

		[Fact]
		public void StoppedRunsKeepOneMessageOfAMissingFileAndAFullRunFixesNone()
		{
			ProjectOfCopies(3);
			// Missing.seq is listed ahead of the directory, so every run meets it before the
			// copies.
			File.WriteAllText(ProjectPath, File.ReadAllText(ProjectPath).Replace("<Directory", "<File Path=\"Missing.seq\"/><Directory"));
			using (AnalyzerHost host = Show(ProjectPath))
			{
				for (int i = 0; i < 2; i++)
				{
					hold = new System.Threading.ManualResetEventSlim();
					Menu(host, "&Start");
					// Stopped in its first copy, after the missing file.
					while (!host.Manager.Project.AnalysisStatus.LastStatusMessage.EndsWith("0.seq"))
						Application.DoEvents();
					Menu(host, "S&top");
					hold.Set();
					while (host.Manager.IsAnalyzing)
						Application.DoEvents();
				}
				// hold is still the set event of the second round, so this full run does not
				// block.
				Analyze(host);
				AnalysisMessage[] messages = host.Manager.Project.Messages.Cast<AnalysisMessage>().ToArray();
				// Two stopped runs and one full run still leave a single message about the missing
				// file.
				Assert.Equal(1, messages.Count(m => m.Text.Contains("Missing.seq")));
				Assert.DoesNotContain(messages, m => m.Status == MessageStatus.Fixed);
			}
		}

		[Fact]
		public void StartIsDisabledWhileAnAnalysisRunsAndTheRunEndsWithAllItsFiles()
		{
			ProjectOfCopies(3);
			using (AnalyzerHost host = Show(ProjectPath))
			{
				// Run first with hold null, so this analysis does not block.
				Analyze(host);
				// Looked up the same way Menu does, to read its Enabled state.
				ToolStripItem start = host.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Text == "&Start");
				hold = new System.Threading.ManualResetEventSlim();
				Menu(host, "&Start");
				Assert.False(start.Enabled);
				// Pressed again while the analysis runs, it does nothing.
				Menu(host, "&Start");
				hold.Set();
				while (host.Manager.IsAnalyzing)
					Application.DoEvents();
				Assert.True(start.Enabled);
				// The blocked run still finished all three copies, with one active message per
				// copy.
				Assert.Equal(3, host.Manager.Project.AnalyzedFiles.Length);
				Assert.Equal(3, host.Manager.Project.Messages.Cast<AnalysisMessage>().Count(m => m.Status == MessageStatus.Active));
			}
		}

		[Fact]
		public void AMessageDeletedFromTheFilesIgnoredListLeavesTheFileAndIsFoundAgain()
		{
			string open = Path.Combine(dir, "open.seq");
			// The Replace inserts an AnalyzerIgnoredMessages string property into the file's root,
			// holding escaped XML that ignores the TEST_Precondition message on Seq[0].Main[0]
			// with justification "known".
			File.WriteAllText(open, File.ReadAllText(Path.Combine(dir, "a.seq")).Replace("</Prop></PropertyObjectFile>", "<Prop name=\"AnalyzerIgnoredMessages\" type=\"String\" value=\"" +
				"&lt;Messages&gt;&lt;Message RuleId=&quot;TEST_Precondition&quot; Location=&quot;Seq[0].Main[0]&quot; Justification=&quot;known&quot;&gt;Unexpected end of expression.&lt;/Message&gt;&lt;/Messages&gt;\"/></Prop></PropertyObjectFile>"));
			using (AnalyzerHost host = Show(ProjectPath, open))
			{
				host.Messages.DisplayMode = DisplayMode.ShowingMessagesIgnoredBySequenceFile;
				DragonNet.WndPropertyPanel grid = Find<DragonNet.WndPropertyPanel>(host.Messages, "mMessagesDragon");
				Assert.Equal(1, grid.GetNumberOfLines());
				SelectAllMessages(host);
				// Sent as posted key input rather than through Key, then pumped with DoEvents.
				PostedInput.Press(grid, Keys.Delete);
				Application.DoEvents();
				Assert.Equal(0, grid.GetNumberOfLines());
				// The deletion is written back to the file on disk.
				Assert.DoesNotContain("known", File.ReadAllText(open));
				Menu(host, "&Start");
				while (host.Manager.IsAnalyzing)
					Application.DoEvents();
				// No longer ignored by the file, the message is found again as active.
				Assert.Equal(MessageStatus.Active, host.Manager.Project.Messages.Cast<AnalysisMessage>().Single().Status);
			}
		}

		[Fact]
		public void GivenASequenceFileTheRowShowsThatFilesMessagesAndAnalyzesIt()
		{
			string open = Path.Combine(dir, "open.seq");
			File.Copy(Path.Combine(dir, "a.seq"), open);
			using (AnalyzerHost host = Show(ProjectPath, open))
			{
				Menu(host, "&Start");
				while (host.Manager.IsAnalyzing)
					Application.DoEvents();
				// With a sequence file given, Start analyzes only that file, not the project's
				// a.seq.
				Assert.Equal(new[] { open }, host.Manager.Project.AnalyzedFiles);
				Assert.Equal(open, host.Manager.Project.Messages.Cast<AnalysisMessage>().Single().Locations[0].FilePath);
				DragonNet.WndPropertyPanel grid = Find<DragonNet.WndPropertyPanel>(host.Messages, "mMessagesDragon");
				Assert.Equal(1, grid.GetNumberOfLines());
				// Ignored in the file, the message shows among those the file ignores.
				SelectAllMessages(host);
				// Armed before menu item 3, which opens the justification dialog and blocks until
				// it closes.
				WhenShown<EditJustificationToIgnoreForm>(form => { Find<TextBox>(form, "mJustificationTextBox").Text = "known"; Find<Button>(form, "mOKButton").PerformClick(); });
				MessagesMenu(host).MenuItems[3].PerformClick();
				Assert.Equal(0, grid.GetNumberOfLines());
				host.Messages.DisplayMode = DisplayMode.ShowingMessagesIgnoredBySequenceFile;
				Assert.Equal(1, grid.GetNumberOfLines());
				// The justification is saved into the sequence file on disk.
				Assert.Contains("known", File.ReadAllText(open));
			}
		}

		[Fact]
		public void TheRulesTabShowsTheSeverityOfARuleLeftAtItsDefault()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				// The rules panel's grandparent is the tab control, and tab 2 holds it.
				TabControl tabs = (TabControl)host.Rules.Parent.Parent;
				Rectangle tab = tabs.GetTabRect(2);
				// Clicked at the tab's centre through posted input, then pumped so the click is
				// handled.
				PostedInput.Click(tabs, new Point(tab.Left + tab.Width / 2, tab.Top + tab.Height / 2));
				Application.DoEvents();
				Assert.Equal(2, tabs.SelectedIndex);
				DragonNet.WndPropertyPanel rules = Find<DragonNet.WndPropertyPanel>(host.Rules, "mRulesDragon");
				host.Rules.GotoRule("TEST_Precondition");
				Assert.Equal(RuleSeverity.RuleSeverityDefault, host.Manager.Project.RuleSet.GetRuleConfiguration("TEST_Precondition").Severity);
				// The severity cell of the rule's row, inside its edges and left of its drop-down button.
				int column = rules.Columns.GetColumnIndexFromId(2), top = rules.Font.Height + 8 + (rules.SelectedRows.FirstSelectedRow - rules.ScrollPosition.Y) * rules.RowHeight;
				// Inset 3 pixels from the cell's edges and kept left of the drop-down button,
				// taken as a scroll bar's width, so only the text area is sampled.
				Rectangle text = Rectangle.FromLTRB(rules.Columns.GetLeft(column) + 3, top + 3, rules.Columns.GetRight(column) - SystemInformation.VerticalScrollBarWidth - 3, top + rules.RowHeight - 3);
				using (Bitmap image = new Bitmap(rules.Width, rules.Height))
				{
					rules.DrawToBitmap(image, new Rectangle(Point.Empty, rules.Size));
					HashSet<Color> colors = new HashSet<Color>();
					for (int x = text.Left; x < text.Right; x++)
						for (int y = text.Top; y < text.Bottom; y++)
							colors.Add(image.GetPixel(x, y));
					// A blank cell draws a single colour; any text adds a second.
					Assert.True(colors.Count > 1, "the cell is blank");
				}
			}
		}

		[Fact]
		public void ReportListsTheMessages()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				string report = Path.Combine(dir, "report.xml");
				// Queued before the Report item opens its save dialog.
				FileDialogs.Answer(report);
				Menu(host, "&Report...");
				Assert.Contains("TEST_Precondition", File.ReadAllText(report));
			}
		}

		[Fact]
		public void MessagesAreSelectedCopiedAsTextAndGoToTheirLocation()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				SelectAllMessages(host);
				Assert.Equal(1, host.Messages.NumSelectedMessages);
				// The copied text includes the step name Bad.
				Assert.Contains("Bad", host.Messages.GetSelectedMessagesAsText());
				StringWriter output = new StringWriter();
				TextWriter console = Console.Out;
				// Menu item 0 goes to the message's location; the test captures what it writes to
				// the console and looks for the goto line with a.seq's full path.
				Console.SetOut(output);
				MessagesMenu(host).MenuItems[0].PerformClick();
				Console.SetOut(console);
				Assert.Contains("goto " + Path.Combine(dir, "a.seq"), output.ToString());
			}
		}

		[Fact]
		public void OptionsSetTheProjectsAnalysisOptions()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				// OnClick toggles the check box, which the options panel applies to the project
				// and marks it modified.
				Click(Find<CheckBox>(host.Options, "mAnalyzeSkippedStepsCheckBox"));
				Assert.True(host.Manager.Project.AnalyzeSkippedSteps);
				Assert.True(host.Manager.Project.IsModified);
			}
		}

		[Fact]
		public void SummaryCountsTheMessagesAndListsTheAnalyzedFiles()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				Assert.Equal("1", Find<Label>(host.Summary, "mNumActiveMessagesValueLabel").Text);
				Assert.Equal("1", Find<Label>(host.Summary, "mNumFilesValueLabel").Text);
				ListView files = (ListView)host.Summary.AnalyzedFilesControl.Controls[0];
				// The analyzed-files list's first row has the file's full path and its message
				// count.
				Assert.Equal(new[] { Path.Combine(dir, "a.seq"), "1" }, files.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text));
			}
		}

		[Fact]
		public void ConfiguringTheRuleOfAMessageGoesToTheRule()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				SelectAllMessages(host);
				// Item 10, configure the rule, selects the message's rule in the rules grid.
				MessagesMenu(host).MenuItems[10].PerformClick();
				Assert.True(Find<DragonNet.WndPropertyPanel>(host.Rules, "mRulesDragon").SelectedRows.IsAnyRowSelected);
			}
		}

		[Fact]
		public void MessagesAreIgnoredWithAJustificationInTheProjectOrInTheSequenceFile()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				AnalysisMessage message = host.Manager.Project.Messages[0];
				SelectAllMessages(host);
				WhenShown<EditJustificationToIgnoreForm>(form => { Find<TextBox>(form, "mJustificationTextBox").Text = "known"; Find<Button>(form, "mOKButton").PerformClick(); });
				// Item 4 ignores in the project: the message stays in the project's list with
				// status Ignored and the justification.
				MessagesMenu(host).MenuItems[4].PerformClick();
				Assert.Equal(MessageStatus.Ignored, message.Status);
				Assert.Equal("known", message.JustificationForIgnore);
				host.Messages.DisplayMode = DisplayMode.ShowingMessagesIgnoredByProject;
				SelectAllMessages(host);
				// In the view of messages the project ignores, item 5 makes the selected message
				// active again.
				MessagesMenu(host).MenuItems[5].PerformClick();
				Assert.Equal(MessageStatus.Active, message.Status);
				host.Messages.DisplayMode = DisplayMode.ShowingActiveMessages;
				SelectAllMessages(host);
				WhenShown<EditJustificationToIgnoreForm>(form => { Find<TextBox>(form, "mJustificationTextBox").Text = "in file"; Find<Button>(form, "mOKButton").PerformClick(); });
				// Item 3 ignores in the sequence file; the engine's copy of a.seq is then asked
				// for the messages it ignores.
				MessagesMenu(host).MenuItems[3].PerformClick();
				PropertyObjectFile file = Program.Engine.GetSequenceFileEx(Path.Combine(dir, "a.seq"), 0, TypeConflictHandlerTypes.Prompt).AsPropertyObjectFile();
				Assert.Equal("in file", host.Manager.Project.GetMessagesIgnoredInFile(file)[0].JustificationForIgnore);
				// The file ignores it now: it leaves the active messages at once.
				Assert.Equal(0, Find<DragonNet.WndPropertyPanel>(host.Messages, "mMessagesDragon").GetNumberOfLines());
				// Unlike a message ignored in the project, one ignored in the file leaves the
				// project's message list.
				Assert.Equal(0, host.Manager.Project.Messages.Count);
			}
		}

		[Fact]
		public void ClosingTheJustificationDialogIgnoresNoMessage()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				Analyze(host);
				AnalysisMessage message = host.Manager.Project.Messages[0];
				string file = File.ReadAllText(Path.Combine(dir, "a.seq"));
				// Item 4 (ignore in project) and then item 3 (ignore in file), each with its
				// dialog closed rather than OK'd.
				foreach (int item in new[] { 4, 3 })
				{
					SelectAllMessages(host);
					WhenShown<EditJustificationToIgnoreForm>(form => { Find<TextBox>(form, "mJustificationTextBox").Text = "known"; form.Close(); });
					MessagesMenu(host).MenuItems[item].PerformClick();
				}
				Assert.Equal(MessageStatus.Active, message.Status);
				Assert.Equal(1, Find<DragonNet.WndPropertyPanel>(host.Messages, "mMessagesDragon").GetNumberOfLines());
				// The file on disk is unchanged byte for byte, so nothing was saved into it.
				Assert.Equal(file, File.ReadAllText(Path.Combine(dir, "a.seq")));
			}
		}

		[Fact]
		public void ADotNetRuleModuleIsSpecifiedByItsAssemblyClassAndMethod()
		{
			AnalyzerModule module = Utilities.Analyzer.NewAnalyzerModule(ModuleType.ModuleTypeCodeModule);
			module.Path = RulesAssembly();
			module.ClassName = typeof(AnalyzerUITests).FullName;
			module.Function = "CheckPrecondition";
			using (SpecifyModuleControl control = new SpecifyModuleControl())
			{
				control.Initialize(module, ModuleType.ModuleTypeCodeModule);
				AnalyzerModule applied = Utilities.Analyzer.NewAnalyzerModule(ModuleType.ModuleTypeCodeModule);
				// The control's settings are applied to a fresh module, so only what the control
				// holds reaches it.
				control.ApplyChanges(applied);
				Assert.Equal(ModuleAdapter.moduleAdapterDotNet, applied.Adapter);
				Assert.Equal(module.ClassName, applied.ClassName);
				// Only containment of the method name is checked in Function.
				Assert.Contains("CheckPrecondition", applied.Function);
			}
		}

		[Fact]
		public void FilesDirectoriesAndTheWorkspaceToAnalyzeAreEditedInTheFilesGrid()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				DragonNet.WndPropertyPanel grid = Find<DragonNet.WndPropertyPanel>(host.Files, "mFilesDragon");
				// Groups of the grid's root, as the test uses them: 0 the workspace, 1 the files,
				// 2 the directories; within the files group a.seq comes first, then the insertion
				// line.
				Func<int, int, DragonNet.Data> row = (group, index) => grid.RootObject.GetChild(group).GetChild(index);
				Assert.Equal(2, grid.RootObject.GetChild(1).GetNumChildren());
				// Typed into the files group's insertion line; the surrounding spaces are trimmed,
				// since the file name checked below is "b.seq".
				row(1, 1).SetStringValue(new DragonNet.TIWValueArgs(2), " b.seq ");
				row(2, 0).SetStringValue(new DragonNet.TIWValueArgs(2), dir);
				// Column 3 set to 1 turns on AnalyzeSubDirectories for the new directory.
				row(2, 0).SetNumericValue(new DragonNet.TIWValueArgs(3), 1);
				row(0, 0).SetStringValue(new DragonNet.TIWValueArgs(2), "w.tsw");
				Project project = host.Manager.Project;
				Assert.Equal(new[] { "a.seq", "b.seq" }, Array.ConvertAll(project.FilesToAnalyze, Path.GetFileName));
				Assert.Equal(dir, project.DirectoriesToAnalyze[0].Path);
				Assert.True(project.DirectoriesToAnalyze[0].AnalyzeSubDirectories);
				Assert.Equal("w.tsw", project.WorkspaceFileToAnalyze);
				// One workspace at most: its group has no insertion line once it is set.
				Assert.Equal(1, grid.RootObject.GetChild(0).GetNumChildren());
				grid.SelectedRows.Clear();
				// Row(1, 1) is now b.seq, the one deleted below.
				grid.SelectedRows.Add(row(1, 1).GetRow());
				Assert.True(host.Files.CanDelete());
				host.Files.DoDelete();
				Assert.Equal(new[] { "a.seq" }, Array.ConvertAll(project.FilesToAnalyze, Path.GetFileName));
				Assert.True(project.IsModified);
			}
		}

		[Fact]
		public void ARulesSettingIsEditedForTheProjectInItsSettingsDialog()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				DragonNet.WndPropertyPanel rules = Find<DragonNet.WndPropertyPanel>(host.Rules, "mRulesDragon");
				// Selects the rule's row, whose first selected row is used below.
				host.Rules.GotoRule("TEST_Precondition");
				string shown = null;
				WhenShown<ProjectRuleSettingsDialog>(dialog =>
				{
					DragonNet.Data setting = Find<DragonNet.WndPropertyPanel>(dialog, "mSettingsDragon").RootObject.GetChild(0);
					// Column 1 of the first setting row holds its name and column 2 its value.
					shown = setting.GetStringValue(new DragonNet.TIWValueArgs(1)) + "=" + setting.GetStringValue(new DragonNet.TIWValueArgs(2));
					setting.SetStringValue(new DragonNet.TIWValueArgs(2), "5");
					Find<Button>(dialog, "mOKButton").PerformClick();
				});
				// Column 1's button opens the settings dialog, which blocks until the armed action
				// presses OK.
				ClickCellButton(rules, rules.SelectedRows.FirstSelectedRow, 1);
				Assert.Equal("Max=3", shown);
				RuleSettingValue value = host.Manager.Project.RuleSet.GetRuleConfiguration("TEST_Precondition").RuleSettingValues.Cast<RuleSettingValue>().Single();
				// The value typed as "5" is stored as the number 5.0.
				Assert.Equal(5.0, value.Value);
				Assert.True(host.Manager.Project.IsModified);
			}
		}

		[Fact]
		public void AGlobalRuleIsCopiedIntoTheCustomRulesFileWrittenOnOK()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				WhenShown<AnalyzerUI.RuleEditor.EditSystemRulesDialog>(dialog =>
				{
					DragonNet.WndPropertyPanel rules = Find<DragonNet.WndPropertyPanel>(dialog, "mRulesDragon");
					// Group 0 holds the built-in rules and group 1 is the custom rules file's row;
					// the group is expanded so the rule has a row.
					rules.RootObject.GetChild(0).Expand();
					int builtinRule = rules.RootObject.GetChild(0).GetChild(0).GetRow(), customFile = rules.RootObject.GetChild(1).GetRow();
					rules.SelectedRows.Clear();
					rules.SelectedRows.Add(builtinRule);
					Key(rules, Keys.Control | Keys.C);
					rules.SetFocusCell(customFile, 1);
					// Pasted onto the custom file's row; the copy gets the id with _1 added, as
					// the original id is taken.
					Key(rules, Keys.Control | Keys.V);
					Find<Button>(dialog, "mOKButton").PerformClick();
				});
				host.EditGlobalRules();
				Assert.Equal(new[] { "TEST_Precondition", "TEST_Precondition_1" }, Utilities.Analyzer.Rules.Cast<Rule>().Select(r => r.Id).OrderBy(id => id));
				// OK writes the custom rules file under Cfg/Analyzer of the engine folder.
				Assert.Contains("TEST_Precondition_1", File.ReadAllText(Path.Combine(dir, "Cfg", "Analyzer", "CustomRules.tsarules")));
			}
		}

		[Fact]
		public void ARuleIsDefinedWithASettingAndAnEnumerationOfItems()
		{
			Rule rule = Utilities.Analyzer.NewRule("TEST_Enum");
			using (AnalyzerUI.RuleEditor.EditRuleDialog dialog = new AnalyzerUI.RuleEditor.EditRuleDialog())
			{
				dialog.Initialize(rule, false);
				// Each nested WhenShown is armed before the button that opens its modal dialog,
				// since PerformClick blocks until that dialog closes.
				WhenShown<AnalyzerUI.RuleEditor.EditRuleDialog>(form =>
				{
					Find<TabControl>(form, "mTabControl").SelectedIndex = 1;
					Find<ComboBox>(form, "mConfigOptionsComboBox").SelectedIndex = 2;
					Find<Button>(form, "mAddRuleSettingButton").PerformClick();
					WhenShown<AnalyzerUI.RuleEditor.EditEnumerationsDialog>(enums =>
					{
						Find<Button>(enums, "mAddEnumButton").PerformClick();
						WhenShown<AnalyzerUI.RuleEditor.EditEnumerationItemsDialog>(items =>
						{
							Find<Button>(items, "mAddButton").PerformClick();
							Find<Button>(items, "mAddButton").PerformClick();
							// Of the two items added, only the second is given a value, 7; the
							// first keeps 0.
							Find<DragonNet.WndPropertyPanel>(items, "mEnumDragon").RootObject.GetChild(1).SetStringValue(new DragonNet.TIWValueArgs(2), "7");
							Find<Button>(items, "mOKButton").PerformClick();
						});
						// The edit button opens the items dialog armed just above, for the
						// enumeration just added.
						Find<Button>(enums, "mEditEnumButton").PerformClick();
						Find<Button>(enums, "mOKButton").PerformClick();
					});
					Find<Button>(form, "mEditEnumsButton").PerformClick();
					Find<Button>(form, "mOKButton").PerformClick();
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			Assert.Equal(RuleSettingType.RuleSettingTypeNumber, rule.RuleSettingDefinitions.Cast<RuleSettingDefinition>().Single().Type);
			RuleSettingEnumeration enumeration = rule.Enumerations[0];
			Assert.Equal(new[] { 0.0, 7.0 }, Enumerable.Range(0, enumeration.Items.Count).Select(i => enumeration.Items[i].Value));
		}

		[Fact]
		public void ARuleSettingsDefaultIsScrolledToAndTypedInItsCell()
		{
			Rule rule = Utilities.Analyzer.NewRule("TEST_Default");
			using (AnalyzerUI.RuleEditor.EditRuleDialog dialog = new AnalyzerUI.RuleEditor.EditRuleDialog())
			{
				dialog.Initialize(rule, false);
				DragonNet.WndPropertyPanel settings = Find<DragonNet.WndPropertyPanel>(dialog, "mRuleSettingsDragon");
				HScrollBar scroll = settings.Controls.OfType<HScrollBar>().Single();
				Func<Point> defaultCell = () => new Point(settings.Columns.GetLeft(2) + 10, settings.Font.Height + 8 + settings.RowHeight / 2);
				// Each lambda is one step of posted input while the dialog is shown.
				DialogResult result = PostedInput.ShowDialog(dialog,
					() =>
					{
						Find<TabControl>(dialog, "mTabControl").SelectedIndex = 1;
						Find<ComboBox>(dialog, "mConfigOptionsComboBox").SelectedIndex = 2;
						Button add = Find<Button>(dialog, "mAddRuleSettingButton");
						PostedInput.Click(add, new Point(add.Width / 2, add.Height / 2));
					},
					// A click on the scroll bar's track right of its thumb pages the grid to its last column.
					() => PostedInput.Click(scroll, new Point(scroll.Width - scroll.Height - 2, scroll.Height / 2)),
					() =>
					{
						Assert.True(settings.Columns.GetRight(2) <= settings.ClientSize.Width && settings.Columns.GetLeft(2) >= 0, "the default column is out of view");
						PostedInput.Click(settings, defaultCell());
					},
					() => PostedInput.Press(settings, Keys.F2),
					() => PostedInput.Press(settings.ActiveChildControl, Keys.End, Keys.Back, Keys.D5),
					() => PostedInput.Press(settings.ActiveChildControl, Keys.Return),
					() => PostedInput.Press(settings, Keys.F2),
					() => PostedInput.Press(settings.ActiveChildControl, Keys.D7),
					() => PostedInput.Press(settings.ActiveChildControl, Keys.Escape),
					() => Find<Button>(dialog, "mOKButton").PerformClick());
				Assert.Equal(DialogResult.OK, result);
			}
			Assert.Equal(5.0, rule.RuleSettingDefinitions.Cast<RuleSettingDefinition>().Single().DefaultValue);
		}

		[Fact]
		public void AnEnumerationDefaultPickedWithTheMouseUnderAPointerFocusWindowManagerIsSaved()
		{
			string custom = Path.Combine(dir, "Cfg", "Analyzer", "CustomRules.tsarules");
			Directory.CreateDirectory(Path.GetDirectoryName(custom));
			// A custom rule whose Style setting uses the enumeration Styles, Quick = 1 and Deep =
			// 9, with default 0; reinitializing loads it.
			File.WriteAllText(custom, "<RulesFile><Rule Id=\"TEST_Styles\" Name=\"Styles\" Category=\"Test\" Severity=\"Warning\" Builtin=\"false\"><Description>d</Description>" +
				"<Setting Name=\"Style\" Type=\"RuleSettingTypeNumber\" Enumeration=\"Styles\" Default=\"0\"/><Enumeration Name=\"Styles\"><Item Name=\"Quick\" Value=\"1\"/><Item Name=\"Deep\" Value=\"9\"/></Enumeration></Rule></RulesFile>");
			Utilities.Uninitialize();
			Utilities.Initialize();
			// The hand runs' window manager gives the focus to the window under the pointer; a combo's open list is a window of its own.
			using (System.Diagnostics.Process twm = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sh", "-c \"exec twm >/dev/null 2>&1\"") { UseShellExecute = false }))
			using (AnalyzerHost host = Show(ProjectPath))
			{
				// Forms earlier tests left open, excluded from the cleanup below.
				Form[] left = ModuleUIDialogTests.OpenForms();
				System.Threading.Thread user = new System.Threading.Thread(() =>
				{
					// Each click is taken in before the next is aimed.
					Action<Control, Point?> click = (control, point) => { IOConfigJobsTests.Click(control, point); System.Threading.Thread.Sleep(500); };
					try
					{
						Form rules = IOConfigJobsTests.WaitForForm(f => f is AnalyzerUI.RuleEditor.EditSystemRulesDialog);
						DragonNet.WndPropertyPanel list = Find<DragonNet.WndPropertyPanel>(rules, "mRulesDragon");
						// The edit button at the right of the custom rule's ID cell.
						click(list, new Point(list.Columns.GetRight(0) - 8, list.Font.Height + 8 + list.RowHeight * list.RootObject.GetChild(1).GetChild(0).GetRow() + list.RowHeight / 2));
						Form rule = IOConfigJobsTests.WaitForForm(f => f is AnalyzerUI.RuleEditor.EditRuleDialog);
						TabControl tabs = Find<TabControl>(rule, "mTabControl");
						click(tabs, new Point(tabs.GetTabRect(1).Left + 10, tabs.GetTabRect(1).Top + 5));
						DragonNet.WndPropertyPanel settings = Find<DragonNet.WndPropertyPanel>(rule, "mRuleSettingsDragon");
						HScrollBar scroll = settings.Controls.OfType<HScrollBar>().Single();
						click(scroll, new Point(scroll.Width - scroll.Height - 2, scroll.Height / 2));
						click(settings, new Point(settings.Columns.GetLeft(2) + 10, settings.Font.Height + 8 + settings.RowHeight / 2));
						// Deep, the second item of the list open under the cell's box.
						ComboBox box = null;
						// Up to 50 tries of 100 ms for the setting's combo box to drop its list
						// down; if it never does, box may stay null and the click below throws
						// into the catch.
						for (int i = 0; i < 50 && !((box = settings.ActiveChildControl as ComboBox) != null && box.DroppedDown); i++)
							System.Threading.Thread.Sleep(100);
						// The list opens under the box, so its first item spans box.Height to
						// box.Height + ItemHeight; y is the middle of the second, Deep; e.g.
						// height 21 and item height 15 give 43.
						click(box, new Point(box.Width / 2, box.Height + box.ItemHeight * 3 / 2));
						click(Find<Button>(rule, "mOKButton"), null);
						click(Find<Button>(rules, "mOKButton"), null);
					}
					catch (Exception)
					{
					}
					// Dialogs the clicks did not end (and an error box) are cancelled, so that the job returns and the test fails; forms
					// that earlier tests left (hidden, their threads gone) close never.
					Form[] open;
					// Up to 20 rounds of 500 ms: every new form still open gets DialogResult
					// Cancel on its own thread, which ends a modal dialog; a form without a handle
					// throws InvalidOperationException, which is skipped.
					for (int round = 0; round < 20 && (open = ModuleUIDialogTests.OpenForms().Except(left).ToArray()).Length > 0; round++, System.Threading.Thread.Sleep(500))
						foreach (Form form in open)
							try { form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel)); } catch (InvalidOperationException) { }
				});
				user.Start();
				try
				{
					// Blocks in the system rules dialog until the user thread's clicks or the
					// cleanup end it.
					Menu(host, "&Global Rules...");
				}
				finally
				{
					if (!twm.HasExited)
						twm.Kill();
					// The clicks need this thread's messages handled till the user is done.
					while (!user.Join(50))
						Application.DoEvents();
				}
			}
			// 9 is Deep's value, saved as the setting's default.
			Assert.Contains("Default=\"9\"", File.ReadAllText(custom));
		}

		[Fact]
		public void ARuleModulesScopeIsEditedInItsDialog()
		{
			// A clone, so the dialog's edits do not reach the analyzer's own rule module.
			RuleModule module = Utilities.Analyzer.RuleModules[0].Clone();
			module.Module.Path = RulesAssembly();
			using (AnalyzerUI.RuleEditor.EditRuleModuleDialog dialog = new AnalyzerUI.RuleEditor.EditRuleModuleDialog())
			{
				dialog.Initialize(module, false);
				WhenShown<AnalyzerUI.RuleEditor.EditRuleModuleDialog>(form =>
				{
					DragonNet.WndPropertyPanel transitions = Find<DragonNet.WndPropertyPanel>(form, "mTransitionsDragon");
					transitions.SelectedRows.Add(0);
					// Row 0, the ATStepBefore transition, is deleted, leaving none.
					Key(transitions, Keys.Delete);
					DragonNet.Data kinds = Find<DragonNet.WndPropertyPanel>(form, "mObjectKindsDragon").RootObject;
					// The root's value 0 clears the kinds and child 2's value 1 sets one, taking
					// ObjectKinds from 1 to 2.
					kinds.SetNumericValue(new DragonNet.TIWValueArgs(1), 0);
					kinds.GetChild(2).SetNumericValue(new DragonNet.TIWValueArgs(1), 1);
					Find<Button>(form, "mOKButton").PerformClick();
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			Assert.Empty(module.Scope.Transitions);
			Assert.Equal(2, module.Scope.ObjectKinds);
			Assert.Equal(ModuleAdapter.moduleAdapterDotNet, module.Module.Adapter);
		}

		[Fact]
		public void ARuleModulesAssemblyPathIsTypedInFull()
		{
			RuleModule module = Utilities.Analyzer.RuleModules[0].Clone();
			module.Module.Path = "";
			string assembly = Path.Combine(dir, RulesAssembly());
			string[] classes = null;
			using (AnalyzerUI.RuleEditor.EditRuleModuleDialog dialog = new AnalyzerUI.RuleEditor.EditRuleModuleDialog())
			{
				dialog.Initialize(module, false);
				WhenShown<AnalyzerUI.RuleEditor.EditRuleModuleDialog>(form =>
				{
					// Typed and left with Tab, the path resolves: the assembly's classes are there to pick.
					Control box = Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(form, "mPathControl").ComboBox;
					box.Focus();
					SweepJobsTests.TypeKeys(box, assembly + "\t");
					classes = Find<NationalInstruments.TestStand.SeqEdit.Support.TSComboBox>(form, "mClassNameComboBox").Items
						.Cast<NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem>().Select(i => i.Text).ToArray();
					Find<Button>(form, "mOKButton").PerformClick();
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			Assert.Contains(typeof(AnalyzerUITests).FullName, classes);
			// A path typed in full is kept in full, unlike the relative name RulesAssembly gives.
			Assert.Equal(assembly, module.Module.Path);
			Assert.Equal(ModuleAdapter.moduleAdapterDotNet, module.Module.Adapter);
		}

		[Fact]
		public void RulesAreImportedFromARulesFileAndOnlyCustomOnesExportedToAnother()
		{
			string imported = Path.Combine(dir, "import.tsarules"), exported = Path.Combine(dir, "export.tsarules");
			// A custom (not built-in) rule TEST_Imported for the import.
			File.WriteAllText(imported, "<RulesFile><Rule Id=\"TEST_Imported\" Name=\"Imported\" Category=\"Test\" Severity=\"Warning\" Builtin=\"false\"><Description>d</Description></Rule></RulesFile>");
			int exportable = -1;
			using (AnalyzerHost host = Show(ProjectPath))
			{
				WhenShown<AnalyzerUI.RuleEditor.EditSystemRulesDialog>(rules =>
				{
					WhenShown<AnalyzerUI.RuleEditor.ImportFromFileDialog>(import =>
					{
						FileDialogs.Answer(imported);
						Find<Button>(import, "mBrowseButton").PerformClick();
						// Armed before the import click, which is expected to show a message box.
						WhenMessageBoxShown();
						Find<Button>(import, "mImportButton").PerformClick();
						Find<Button>(import, "mCloseButton").PerformClick();
					});
					Find<Button>(rules, "mImportItemsButton").PerformClick();
					WhenShown<AnalyzerUI.RuleEditor.ExportToFileDialog>(export =>
					{
						DragonNet.Data group = Find<DragonNet.WndPropertyPanel>(export, "mExportListDragon").RootObject.GetChild(0);
						// Only custom rules are offered for export: the group holds the imported
						// rule alone, so the count is 1.
						exportable = group.GetNumChildren();
						// Column 1 set to 1 checks the rule for export.
						group.GetChild(0).SetNumericValue(new DragonNet.TIWValueArgs(1), 1);
						FileDialogs.Answer(exported);
						WhenMessageBoxShown();
						Find<Button>(export, "mExportButton").PerformClick();
						Find<Button>(export, "mCloseButton").PerformClick();
					});
					Find<Button>(rules, "mExportItemsButton").PerformClick();
					Find<Button>(rules, "mOKButton").PerformClick();
				});
				host.EditGlobalRules();
			}
			// The imported rule is saved into the custom rules file when the rules dialog closes
			// with OK.
			Assert.Contains("TEST_Imported", File.ReadAllText(Path.Combine(dir, "Cfg", "Analyzer", "CustomRules.tsarules")));
			Assert.Equal(1, exportable);
			Assert.Contains("TEST_Imported", File.ReadAllText(exported));
			Assert.DoesNotContain("TEST_Precondition", File.ReadAllText(exported));
		}

		// A copy of examples/Host/files/AnalyzerHome as the engine folder, its rules loaded.
		string ExampleHome()
		{
			string example = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test's base directory; with no examples folder anywhere,
			// GetDirectoryName reaches null and Path.Combine throws.
			while (!Directory.Exists(Path.Combine(example, "examples", "Host", "files", "AnalyzerHome")))
				example = Path.GetDirectoryName(example);
			string home = Path.Combine(dir, "home");
			foreach (string file in Directory.GetFiles(Path.Combine(example, "examples", "Host", "files", "AnalyzerHome"), "*", SearchOption.AllDirectories))
			{
				// The file's path relative to the example folder, appended to home.
				string copy = home + file.Substring(Path.Combine(example, "examples", "Host", "files", "AnalyzerHome").Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			Utilities.Uninitialize();
			// Uninitialized before the variable changes, then initialized again to load home's
			// rules; home lies in dir, so Dispose deletes it.
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			Utilities.Initialize();
			return home;
		}

		[Fact]
		public void TheEditorsAutoPropsRuleModuleLeavesAPlainStepToTheAutomaticExpressionCheck()
		{
			using (AnalyzerHost host = Show(Path.Combine(ExampleHome(), "Example.tsaproj")))
			{
				Analyze(host);
				// Single throws unless the example project yields exactly one message.
				AnalysisMessage message = host.Manager.Project.Messages.Cast<AnalysisMessage>().Single();
				Assert.Equal("EXAMPLE_StepExpressions", message.RuleId);
				Assert.Contains("Unfinished", message.Locations[0].PropertyPathWithNames);
			}
		}

		[Fact]
		public void APostExpressionOfAssignmentsSeparatedByCommasIsNoExpressionError()
		{
			string home = ExampleHome(), file = Path.Combine(home, "Example.seq");
			// The PostExpr property is added after every property whose value is "1 > 0".
			File.WriteAllText(file, File.ReadAllText(file).Replace("value=\"1 &gt; 0\"/>", "value=\"1 &gt; 0\"/><Prop name=\"PostExpr\" type=\"String\" value=\"Locals.y = 3, Locals.z = Locals.y == 3\"/>"));
			using (AnalyzerHost host = Show(Path.Combine(home, "Example.tsaproj")))
			{
				Analyze(host);
				// The comma-separated assignments add no message: the one message is still on the
				// Unfinished step.
				Assert.Contains("Unfinished", host.Manager.Project.Messages.Cast<AnalysisMessage>().Single().Locations[0].PropertyPathWithNames);
			}
		}

		[Fact]
		public void TheAutoPropsRulesFindTheBadPanelExpressionOfAStepAndTheBadDefaultOfAStepType()
		{
			using (AnalyzerHost host = Show(Path.Combine(ExampleHome(), "Configurable.tsaproj")))
			{
				Analyze(host);
				// Rule id and location path, sorted, so the comparison does not depend on the
				// order of the messages.
				string[] found = host.Manager.Project.Messages.Cast<AnalysisMessage>().Select(m => m.RuleId + " " + m.Locations[0].PropertyPathWithNames).OrderBy(f => f).ToArray();
				// BrokenLimitStep's default command and the Miscomputed step's limit expression; LimitStep and Computed are good.
				Assert.Equal(new[] { "EXAMPLE_StepExpressions Seq[0].Main.Miscomputed.Settings.Limit", "EXAMPLE_StepTypeExpressions Settings.Command" }, found);
			}
		}

		[Fact]
		public void ARuleDisabledInTheRulesGridFindsNothingAgainAndItsSeverityIsChosenThere()
		{
			using (AnalyzerHost host = Show(ProjectPath))
			{
				DragonNet.WndPropertyPanel rules = Find<DragonNet.WndPropertyPanel>(host.Rules, "mRulesDragon");
				host.Rules.GotoRule("TEST_Precondition");
				DragonNet.Data rule = rules.GetRowData(rules.SelectedRows.FirstSelectedRow);
				// Column 2 of the rule's row is its severity.
				rule.SetObjectValue(new DragonNet.TIWValueArgs(2), RuleSeverity.Warning);
				Analyze(host);
				Assert.Equal(RuleSeverity.Warning, host.Manager.Project.Messages[0].Severity);
				// Column 3 set to 0 disables the rule.
				rule.SetNumericValue(new DragonNet.TIWValueArgs(3), 0);
				Assert.False(host.Manager.Project.RuleSet.GetRuleConfiguration("TEST_Precondition").Enabled);
				Analyze(host);
				// The disabled rule finds nothing, so the earlier message is marked Fixed.
				Assert.Equal(MessageStatus.Fixed, host.Manager.Project.Messages[0].Status);
			}
		}

		[Fact]
		public void TheRuleDialogAppliesTheRuleOnOK()
		{
			Rule rule = Utilities.Analyzer.NewRule("TEST_Other");
			using (AnalyzerUI.RuleEditor.EditRuleDialog dialog = new AnalyzerUI.RuleEditor.EditRuleDialog())
			{
				dialog.Initialize(rule, false);
				WhenShown<AnalyzerUI.RuleEditor.EditRuleDialog>(form =>
				{
					Find<TextBox>(form, "mNameTextBox").Text = "Other";
					Find<TextBox>(form, "mCategoryTextBox").Text = "Test";
					// Index 0 of the severity list is Information, as asserted below.
					Find<ComboBox>(form, "mSeverityComboBox").SelectedIndex = 0;
					Find<Button>(form, "mOKButton").PerformClick();
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			Assert.Equal("Other", rule.Name);
			Assert.Equal("Test", rule.Category);
			Assert.Equal(RuleSeverity.Information, rule.Severity);
		}
	}
}
