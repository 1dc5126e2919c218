/*
 * Runs the host's command-line jobs in-process through Host.Program.Main and checks what they
 * print, their exit codes and the files they save. RunWithForm redirects Console output and error
 * and starts a watcher thread. The watcher waits for a dialog of a given type and queues an action
 * on that dialog's UI thread to press its buttons. The watcher is joined once Main returns. Tests
 * that expect a failing exit call Main directly and read the redirected stream themselves, because
 * RunWithForm asserts exit code zero.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	public class TSUtilsJobsTests
	{
		// Runs a host job and, once a form of the given type shows, lets act press its buttons.
		internal static string RunWithForm(string formType, Action<Form> act, params string[] args)
		{
			// The watcher polls 200 times at 50 ms, about 10 s. If no matching form appears, it
			// ends without acting. With a null formType it ends at once, so the later Join does
			// not wait.
			var closer = new Thread(() =>
			{
				if (formType == null)
					return;
				for (int i = 0; i < 200; i++)
				{
					Thread.Sleep(50);
					// A form is acted on only once its handle exists and it is visible, because
					// BeginInvoke needs a created handle.
					foreach (Form form in ModuleUIDialogTests.OpenForms())
						if (form.GetType().Name == formType && form.IsHandleCreated && form.Visible)
						{
							// BeginInvoke queues act on the form's own thread and returns, so the
							// watcher exits after acting once.
							form.BeginInvoke(new Action(() => act(form)));
							return;
						}
				}
			});
			closer.Start();
			var output = new StringWriter();
			var error = new StringWriter();
			// The previous writers are kept so the finally block restores them even if Main
			// throws; other tests share Console.
			TextWriter old = Console.Out, oldError = Console.Error;
			Console.SetOut(output);
			Console.SetError(error);
			int exit;
			// Joining in finally means a form that never shows delays the test by up to the
			// watcher's 10 s.
			try { exit = Host.Program.Main(args); }
			finally { Console.SetOut(old); Console.SetError(oldError); closer.Join(); }
			// A failing row's one line of error is the failure's message.
			Assert.True(exit == 0, error.ToString());
			// Trim drops the trailing newline so callers can compare exact text.
			return output.ToString().Trim();
		}

		/// <summary>
		/// Find searches all nested controls, and the first match is clicked as a user would.
		/// </summary>
		internal static void Press(Form form, string button)
		{
			((Button)form.Controls.Find(button, true)[0]).PerformClick();
		}

		[Fact]
		public void DeleteConfirmTellsYesToAllFromYes()
		{
			// The job prints the name of the button pressed. Each call presses a different button,
			// and that button's name is what is expected back.
			Assert.Equal("YesToAll", RunWithForm("DeleteDialog", f => Press(f, "mYesToAllButton"), "delete-confirm", "Delete 3 steps?", "multi"));
			Assert.Equal("Yes", RunWithForm("DeleteDialog", f => Press(f, "mYesButton"), "delete-confirm", "Delete the step?"));
		}

		[Fact]
		public void AFailingRowPrintsItsErrorOnOneLineAndExitsNonZero()
		{
			// A random name in the temp folder keeps parallel or repeated runs from sharing a
			// file.
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"/></PropertyObjectFile>");
			var error = new StringWriter();
			TextWriter old = Console.Error;
			Console.SetError(error);
			// An empty target path makes save-as fail, and Main returns 1.
			try { Assert.Equal(1, Host.Program.Main(new[] { "save-as", path, "" })); }
			finally { Console.SetError(old); }
			// Splitting on newlines proves the error is exactly one line.
			Assert.Equal(new[] { "save-as: The specified path is not of a legal form (empty)." }, error.ToString().Trim().Split('\n'));
		}

		[Fact]
		public void PathJobChecksPathsAndWritesThemAsCsv()
		{
			// Each path gets a line with its check result and the path, then all paths are written
			// as one CSV row. "a,b" is quoted because it holds a comma, and removing "\r" evens
			// out line endings.
			Assert.Equal("invalid PATH_HAS_EMPTY_COMPONENT\tdir//x\nvalid\ta,b\ndir//x,\"a,b\"",
				RunWithForm(null, null, "path", "dir//x", "a,b").Replace("\r", ""));
		}

		[Fact]
		public void ThemeJobLoadsTheDefaultThemeIntoTheUsersFolder()
		{
			string home = Path.Combine(Path.GetTempPath(), "theme-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Bin"));
			File.WriteAllText(Path.Combine(home, "Bin", "DefaultSequenceEditorTheme.isl"), "<styleLibrary><styleSets defaultStyleSet=\"D\"><styleSet name=\"D\"><styles>"
				+ "<style role=\"Base\"><states><state name=\"Normal\" fontName=\"Serif\" foreColor=\"#0000FF\"/></states></style></styles></styleSet></styleSets></styleLibrary>");
			// Points the engine home at the temporary folder. It is reset in finally so later
			// tests don't see it.
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try
			{
				// 16711680 is 0xFF0000, the file's #0000FF with its bytes in blue-green-red order.
				Assert.Equal("{\"FontName\":\"Serif\",\"Foreground\":16711680}", RunWithForm("Form", f => f.Close(), "theme"));
				Assert.True(File.Exists(Path.Combine(home, "Cfg", "SeqEdit", "SequenceEditor.isl")));
			}
			finally { Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", null); }
		}

		[Fact]
		public void FlagsJobSetsTheCheckedFlagAndSaves()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">"
				+ "<Prop name=\"Main\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"><Prop name=\"x\" type=\"Number\" value=\"1\"/></Prop>"
				+ "</Prop></Prop></Prop></PropertyObjectFile>");
			// Checking the first list item and pressing OK makes the job save flags="1" on
			// Locals.x.
			Assert.Equal("3\t1", RunWithForm("FlagsDialog", f =>
			{
				((CheckedListBox)f.Controls.Find("mFlagsList", true)[0]).SetItemChecked(0, true);
				Press(f, "mOkBtn");
			}, "flags", path, "Seq[0].Locals.x"));
			Assert.Contains("flags=\"1\"", File.ReadAllText(path));
		}

		// A sequence file whose locals x and xy a step's post-expression uses.
		static string RenameFile()
		{
			// "Locals.x" occurs twice as a reference in the post-expression, once inside a quoted
			// string literal, and once in the step's comment. xy shares x's prefix.
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">"
				+ "<Prop name=\"Main\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"><Prop name=\"x\" type=\"Number\"/><Prop name=\"xy\" type=\"Number\"/></Prop>"
				+ "<Prop name=\"Main\" type=\"Container\"><Prop name=\"Add\" type=\"Container\" kind=\"Step\" comment=\"sets Locals.x\"><Prop name=\"TS\" type=\"Container\">"
				+ "<Prop name=\"PostExpr\" type=\"String\" value=\"Locals.x = Locals.x + Locals.xy, &quot;Locals.x&quot;\"/></Prop></Prop></Prop>"
				+ "</Prop></Prop></Prop></PropertyObjectFile>");
			return path;
		}

		[Fact]
		public void RenameUpdatesReferencesButNotLongerNamesOrStringLiterals()
		{
			string path = RenameFile();
			// "2" counts the two real references. Locals.xy, the quoted literal and the comment
			// stay unchanged, as the following asserts check.
			Assert.Equal("2", RunWithForm(null, null, "rename", path, "Locals.x", "Locals.count", "0"));
			string saved = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"count\" type=\"Number\"", saved);
			Assert.Contains("value=\"Locals.count = Locals.count + Locals.xy, &quot;Locals.x&quot;\"", saved);
			Assert.Contains("comment=\"sets Locals.x\"", saved);
		}

		[Fact]
		public void RenameOfAFileGlobalInASequenceUpdatesItsReferencesInEverySequence()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			// {0} is the sequence name and {1} the value each sequence's step assigns to
			// FileGlobals.g.
			string sequence = "<Prop name=\"{0}\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Locals\" type=\"Container\"/><Prop name=\"Main\" type=\"Container\">"
				+ "<Prop name=\"{0} Step\" type=\"Container\" kind=\"Step\"><Prop name=\"TS\" type=\"Container\"><Prop name=\"PostExpr\" type=\"String\" value=\"FileGlobals.g = {1}\"/></Prop></Prop></Prop></Prop>";
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">"
				+ string.Format(sequence, "Main", 1) + string.Format(sequence, "Other", 2)
				+ "</Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"><Prop name=\"g\" type=\"Number\"/></Prop></Prop></PropertyObjectFile>");
			// Renamed from the first sequence: the other sequence's reference is updated too.
			Assert.Equal("2", RunWithForm(null, null, "rename", path, "FileGlobals.g", "FileGlobals.h", "0"));
			string saved = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"h\" type=\"Number\"", saved);
			Assert.Contains("value=\"FileGlobals.h = 1\"", saved);
			Assert.Contains("value=\"FileGlobals.h = 2\"", saved);
		}

		[Fact]
		public void RenameToASiblingsNameIsRefusedAndTheFileKept()
		{
			string path = RenameFile();
			string before = File.ReadAllText(path);
			var error = new StringWriter();
			TextWriter old = Console.Error;
			Console.SetError(error);
			try { Assert.Equal(1, Host.Program.Main(new[] { "rename", path, "Locals.x", "Locals.xy", "0" })); }
			finally { Console.SetError(old); }
			Assert.Equal("rename: 'xy' already exists.", error.ToString().Trim());
			// The whole file text is compared, so a refused rename must not save anything.
			Assert.Equal(before, File.ReadAllText(path));
		}

		[Fact]
		public void WaitEndsByItselfOrOnCancel()
		{
			// A 0.2 s wait ends by itself with OK. A 30 s wait is ended by pressing Cancel in its
			// dialog.
			Assert.Equal("OK", RunWithForm(null, null, "wait", "0.2"));
			Assert.Equal("Cancel", RunWithForm("CancellableWaitForSomethingDialog", f => Press(f, "mCancelButton"), "wait", "30"));
		}

		[Fact]
		public void RenameFailsAndLeavesAReferenceThatIsNotEditable()
		{
			string path = RenameFile();
			// Adds flags="1" to the post-expression, which this test expects to make the reference
			// uneditable, so rename exits with 1.
			File.WriteAllText(path, File.ReadAllText(path).Replace("<Prop name=\"PostExpr\" type=\"String\"", "<Prop name=\"PostExpr\" type=\"String\" flags=\"1\""));
			var output = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(output);
			try { Assert.Equal(1, Host.Program.Main(new[] { "rename", path, "Locals.x", "Locals.count", "0" })); }
			finally { Console.SetOut(old); }
			// No reference is counted as updated.
			Assert.StartsWith("0\t", output.ToString());
			// The expression text must be unchanged, so the failure leaves no partial rename.
			Assert.Contains("value=\"Locals.x = Locals.x + Locals.xy, &quot;Locals.x&quot;\"", File.ReadAllText(path));
		}
	}
}
