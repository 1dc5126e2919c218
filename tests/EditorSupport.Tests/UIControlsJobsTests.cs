using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Thread = System.Threading.Thread;
using System.Windows.Forms;
using Host;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;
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

		// Types a name into a row of the enumerators grid as a user does: a click on its name cell (the grid edits a cell
		// as it is entered), the name typed over the text, committed.
		static void Type(DataGridView grid, int row, string name)
		{
			grid.CurrentCell = grid[0, row];
			grid.BeginEdit(true);
			grid.EditingControl.Text = name;
			grid.EndEdit();
		}

		// A click of a mouse button in the middle of a cell of the row that shows the lookup's variable, on the panel's own
		// mouse events; run on the view's thread, where a right click's menu stays open until it is used.
		static void Click(VariablesViewHost host, string lookup, int column, MouseButtons button)
		{
			Click(host.View, host.Find(lookup), column, button);
		}

		static void Click(VariablesViewNet view, VariablesViewData data, int column, MouseButtons button)
		{
			DragonNet.WndPropertyPanel panel = view.WndPropertyPanel;
			int row = data.GetRow();
			int y = Enumerable.Range(0, panel.Height).First(p => panel.GetRowFromPoint(p) == row) + panel.RowHeight / 2;
			int[] xs = Enumerable.Range(0, panel.Width).Where(p => panel.GetColumnIndexFromPoint(p, y) == column).ToArray();
			MouseEventArgs e = new MouseEventArgs(button, 1, (xs.First() + xs.Last()) / 2, y, 0);
			foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
				typeof(DragonNet.WndPropertyPanel).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(panel, new object[] { e });
		}

		// Right-clicks the name of the row found (on the view's thread) and, once its context menu shows (within 10 s), clicks the item the texts name as
		// the runtime's menu tracker does on a mouse click; a missing or disabled item fails, the menu dismissed.
		static void Choose(Form form, VariablesViewNet view, Func<VariablesViewData> row, params string[] path)
		{
			form.BeginInvoke((Action)(() => Click(view, row(), 0, MouseButtons.Right)));
			Menu menu = null;
			for (int i = 0; i < 50 && menu == null; i++)
			{
				Thread.Sleep(200);
				form.Invoke((Action)(() => menu = SweepJobsTests.ShownPopupMenu()));
			}
			Assert.NotNull(menu);
			Menu item = menu;
			foreach (string text in path)
				item = item?.MenuItems.Cast<MenuItem>().FirstOrDefault(m => m.Text == text);
			bool usable = item != null && ((MenuItem)item).Enabled;
			object tracker = typeof(Menu).GetField("tracker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
			form.Invoke((Action)(() => tracker.GetType().GetMethod(usable ? "ExecFocusedItem" : "Deactivate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tracker, usable ? new object[] { menu, item } : null)));
			// A dismissed menu is gone before the test fails and closes the job's windows.
			for (int i = 0; i < 50 && !usable && menu != null; i++)
			{
				Thread.Sleep(200);
				form.Invoke((Action)(() => menu = SweepJobsTests.ShownPopupMenu()));
			}
			Assert.True(usable, string.Join(" > ", path) + " is not there enabled");
		}

		// Keys as the keyboard gives them: each a key-down message queued for the window that has the focus, whose
		// message loop makes its character; each key is done with (a key re-posted by its handler too) before the next.
		static void Press(Form form, params Keys[] keys)
		{
			Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static;
			foreach (Keys key in keys)
			{
				IntPtr focus = (IntPtr)xplatUI.GetMethod("GetFocus", flags).Invoke(null, null);
				xplatUI.GetMethod("PostMessage", flags, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null).Invoke(null, new object[] { focus, Enum.ToObject(msg, 0x100), (IntPtr)key, IntPtr.Zero });
				for (int i = 0; i < 4; i++)
					form.Invoke((Action)(() => { }));
			}
		}

		// Waits (at most 10 s) until the condition, read on the form's thread, holds.
		static void Until(Form form, Func<bool> condition)
		{
			bool met = false;
			for (int i = 0; i < 50 && !met; i++)
			{
				Thread.Sleep(200);
				form.Invoke((Action)(() => met = condition()));
			}
			Assert.True(met, "The view did not get there in time.");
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
		public void VariablesViewInsertsAVariableFromItsContextMenuWhateverTheClipboardHoldsAndDeletesItWithTheDeleteKey()
		{
			Func<string> saved = () => File.ReadAllText(SeqPath);
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("variables").Run(new[] { SeqPath }), next =>
			{
				VariablesViewHost host = (VariablesViewHost)next(f => f is VariablesViewHost);
				host.Invoke((Action)(() => host.Find("Locals").Expand()));
				Menu menu = null;
				// The menu shows with text on the clipboard, and with nothing there (Mono gives no data object then).
				foreach (bool empty in new[] { false, true })
				{
					host.Invoke((Action)(() =>
					{
						if (empty)
							Clipboard.Clear();
						else
							Clipboard.SetText("text");
					}));
					host.BeginInvoke((Action)(() => Click(host, "Locals.x", 0, MouseButtons.Right)));
					for (int i = 0; i < 50 && menu == null; i++)
					{
						Thread.Sleep(200);
						host.Invoke((Action)(() => menu = SweepJobsTests.ShownPopupMenu()));
					}
					Assert.NotNull(menu);
					Assert.Equal(new[] { "INSERT_MENU_ITEM", "-", "EDIT_CUT", "EDIT_COPY", "EDIT_PASTE", "EDIT_DELETE" }, menu.MenuItems.Cast<MenuItem>().Take(6).Select(m => m.Text));
					// Its insert menu offers the file's data types; dismissed it closes, a click on Insert > Num inserts a number.
					MenuItem insert = menu.MenuItems[0];
					Assert.Contains("Color", insert.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Type").MenuItems.Cast<MenuItem>().Select(m => m.Text));
					object tracker = typeof(Menu).GetField("tracker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
					Menu shown = menu;
					host.Invoke((Action)(() =>
					{
						if (empty)
							tracker.GetType().GetMethod("ExecFocusedItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tracker, new object[] { shown, insert.MenuItems[0] });
						else
							tracker.GetType().GetMethod("Deactivate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tracker, null);
					}));
					menu = null;
				}
				// The new number, saved, waits for its name: a sibling's is refused, with the engine's error shown.
				Until(host, () => host.Find("Locals.SEQ_LOCAL_DEFAULT_NAME") != null && host.View.WndPropertyPanel.FocusedInputWindowIsEditing);
				Assert.Contains("name=\"SEQ_LOCAL_DEFAULT_NAME\" type=\"Number\"", saved());
				Press(host, Keys.X, Keys.Return);
				Form box = next(f => f.Text == "INVALID_NAME");
				box.Invoke((Action)(() => box.Controls.OfType<Button>().First().PerformClick()));
				Until(host, () => !host.View.WndPropertyPanel.FocusedInputWindowIsEditing);
				Press(host, Keys.F2, Keys.Y, Keys.Return);
				Until(host, () => host.Find("Locals.y") != null);
				Assert.Contains("name=\"y\" type=\"Number\"", saved());
				// Delete deletes the selected variable, and the file is saved.
				host.Invoke((Action)(() => Click(host, "Locals.y", 0, MouseButtons.Left)));
				Press(host, Keys.Delete);
				Until(host, () => host.Find("Locals.y") == null);
				Assert.DoesNotContain("name=\"y\"", saved());
				host.Invoke((Action)host.Close);
			}));
			Assert.Contains("name=\"x\" type=\"Number\" value=\"41\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void VariablesViewKeepsEveryCharacterTypedIntoACellAndAnEnumerationsTypeWhenAnEnumeratorIsPicked()
		{
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("variables").Run(new[] { SeqPath }), next =>
			{
				VariablesViewHost host = (VariablesViewHost)next(f => f is VariablesViewHost);
				host.Invoke((Action)(() =>
				{
					host.Find("Locals").Expand();
					Click(host, "Locals.x", 0, MouseButtons.Left);
				}));
				// The first key typed into the focused name cell opens its editor and is typed there too.
				Press(host, Keys.A, Keys.B, Keys.C, Keys.Return);
				Until(host, () => host.Find("Locals.abc") != null);
				// A click on the value cell opens its editor, where Green is picked; Return sets it.
				host.Invoke((Action)(() => Click(host, "Locals.color", 1, MouseButtons.Left)));
				host.Invoke((Action)(() =>
				{
					ComboBox list = (ComboBox)host.View.WndPropertyPanel.ActiveChildControl;
					list.SelectedIndex = list.Items.Cast<DragonNet.ValuePair>().ToList().FindIndex(pair => pair.Name == "Green");
				}));
				Press(host, Keys.Return);
				host.Invoke((Action)host.Close);
			}));
			string saved = File.ReadAllText(SeqPath);
			Assert.Contains("name=\"abc\" type=\"Number\" value=\"41\"", saved);
			Assert.Contains("name=\"color\" type=\"Enum\" typeName=\"Color\" value=\"1\"", saved);
		}

		[Fact]
		public void VariablesViewPutsTheCaretWhereAValueCellIsClicked()
		{
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("variables").Run(new[] { SeqPath }), next =>
			{
				VariablesViewHost host = (VariablesViewHost)next(f => f is VariablesViewHost);
				host.Invoke((Action)(() =>
				{
					host.Find("Locals").Expand();
					Click(host, "Locals.x", 1, MouseButtons.Left);
				}));
				// The click is past the end of "41": a typed 5 goes after it.
				Press(host, Keys.D5, Keys.Return);
				host.Invoke((Action)host.Close);
			}));
			Assert.Contains("name=\"x\" type=\"Number\" value=\"415\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void VariablesViewPastesACopiedAndACutVariable()
		{
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("variables").Run(new[] { SeqPath }), next =>
			{
				VariablesViewHost host = (VariablesViewHost)next(f => f is VariablesViewHost);
				host.Invoke((Action)(() => host.Find("Locals").Expand()));
				// Copied with Ctrl+C, which the host performs, pasted from the menu.
				host.Invoke((Action)(() => Click(host, "Locals.x", 2, MouseButtons.Left)));
				IOConfigJobsTests.Chord(host.View, "Control_L", "c");
				Until(host, host.View.CanPaste);
				Choose(host, host.View, () => host.Find("Locals.x"), "EDIT_PASTE");
				Until(host, () => host.Find("Locals.x_2") != null);
				Choose(host, host.View, () => host.Find("Locals.color"), "EDIT_CUT");
				Until(host, () => host.Find("Locals.color") == null);
				Assert.DoesNotContain("name=\"color\"", File.ReadAllText(SeqPath));
				Choose(host, host.View, () => host.Find("Locals.x"), "EDIT_PASTE");
				Until(host, () => host.Find("Locals.color") != null);
				host.Invoke((Action)host.Close);
			}));
			string saved = File.ReadAllText(SeqPath);
			Assert.Contains("name=\"x_2\" type=\"Number\" value=\"41\"", saved);
			Assert.Contains("name=\"color\" type=\"Enum\" typeName=\"Color\" value=\"0\"", saved);
		}

		[Fact]
		public void VariablesViewTellsTheHostTheShiftAndAltKeysHeldWithAKey()
		{
			List<int> states = new List<int>();
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("variables").Run(new[] { SeqPath }), next =>
			{
				VariablesViewHost host = (VariablesViewHost)next(f => f is VariablesViewHost);
				// A host listening for key downs, as a COM host does, gets the VB modifier mask: Shift 1, Control 2, Alt 4.
				host.Invoke((Action)(() =>
				{
					host.View.COMKeyDown += (keyValue, state) =>
					{
						if (((Keys)keyValue & Keys.KeyCode) == Keys.F5)
							states.Add(state);
					};
					host.Find("Locals").Expand();
					Click(host, "Locals.x", 2, MouseButtons.Left);
				}));
				IOConfigJobsTests.Chord(host.View, "Shift_L", "F5");
				Until(host, () => states.Count == 1);
				IOConfigJobsTests.Chord(host.View, "Alt_L", "F5");
				Until(host, () => states.Count == 2);
				host.Invoke((Action)host.Close);
			}));
			Assert.Equal(new[] { 1, 4 }, states);
		}

		[Fact]
		public void EditorVariablesViewInsertsAVariableIntoItsLocals()
		{
			Assert.Equal(0, SweepJobsTests.Play(() => Program.Find("seqedit-variables").Run(new[] { SeqPath }), next =>
			{
				Form form = next(f => f.Name == "mSeqEditVariables");
				VariablesViewNet view = Find<VariablesViewNet>(form, "mVariablesView");
				// Its first group, Locals.
				Choose(form, view, () => (VariablesViewData)view.Root.GetChild(0), "INSERT_MENU_ITEM", "Num");
				// The new number's name waits in its row, refreshed, for the name typed.
				Until(form, () => view.WndPropertyPanel.FocusedInputWindowIsEditing);
				Press(form, Keys.N, Keys.Return);
				Until(form, () => !view.WndPropertyPanel.FocusedInputWindowIsEditing);
				form.Invoke((Action)form.Close);
			}));
			string saved = File.ReadAllText(SeqPath);
			Assert.Contains("name=\"n\" type=\"Number\"", saved);
			Assert.Contains("name=\"x\" type=\"Number\" value=\"41\"", saved);
		}

		[Fact]
		public void ExecutionVariablesViewEditsTheFramesValueAndNotTheFile()
		{
			Assert.Equal(new[] { "EditingFile EditKind_Other", "FileEdited EditKind_Other", "42" }, Edits(Run("variables", new[] { SeqPath, "running", "Locals.x=42" })));
			Assert.Contains("name=\"x\" type=\"Number\" value=\"41\"", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void EnumValueDialogSetsTheChosenEnumeratorAndOpensOnTheValue()
		{
			Assert.Equal(new[] { "Green" }, Run("enum-value", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				grid.CurrentCell = grid[0, 1];
				Find<Button>(form, "okButton").PerformClick();
			}));
			Assert.Contains("name=\"color\" type=\"Enum\" typeName=\"Color\" value=\"1\"", File.ReadAllText(SeqPath));
			// Opened again it shows Green, its row chosen, and OK keeps it.
			string shown = null;
			Assert.Equal(new[] { "Green" }, Run("enum-value", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				shown = Find<Control>(form, "enumString").Text + " " + string.Join(",", grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
				Find<Button>(form, "okButton").PerformClick();
			}));
			Assert.Equal("Green 1", shown);
		}

		[Fact]
		public void EnumeratorsDialogRefusesADuplicateNameAndSavesRenamedAndAddedEnumerators()
		{
			List<string> errors = new List<string>();
			Assert.Equal(new[] { "Crimson=0", "Blue=1", "Cyan=2" }, Run("enumerators", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				Type(grid, 1, "Red");
				errors.Add(grid.Rows[1].ErrorText);
				Find<CheckBox>(form, "isFlagsCheckBox").Checked = true;
				Type(grid, 1, "2bad");
				errors.Add(grid.Rows[1].ErrorText);
				Type(grid, 1, "Blue");
				errors.Add(grid.Rows[1].ErrorText);
				Type(grid, 0, "Crimson");
				// The row for new records takes the next flag's value.
				Type(grid, 2, "Cyan");
				// A click on OK takes the focus from the grid first.
				Button ok = Find<Button>(form, "okButton");
				ok.Focus();
				ok.PerformClick();
			}));
			// A flags enumeration's enumerators must be names (identifiers); any enumeration's must differ.
			Assert.Equal(new[] { "DUPLICATE_ENUMERATOR_NAMES_NOT_ALLOWED", "INVALID_NAME", "" }, errors);
			Assert.Contains("<Prop name=\"Crimson\" type=\"Enum\" value=\"0\" />", File.ReadAllText(SeqPath));
			Assert.Contains("<Prop name=\"Cyan\" type=\"Enum\" value=\"2\" />", File.ReadAllText(SeqPath));
		}

		[Fact]
		public void EnumeratorsDialogKeepsAnInvalidNamesErrorWhenOnlyItsValueIsEdited()
		{
			string error = null;
			Run("enumerators", new[] { SeqPath, "Locals.color" }, form =>
			{
				DataGridView grid = Find<DataGridView>(form, "enumeratorsView");
				Find<CheckBox>(form, "isFlagsCheckBox").Checked = true;
				Type(grid, 1, "2bad");
				// The row is left, then only its value is typed over.
				grid.CurrentCell = grid[0, 0];
				grid.CurrentCell = grid[1, 1];
				grid.BeginEdit(true);
				grid.EditingControl.Text = "2";
				grid.EndEdit();
				error = grid.Rows[1].ErrorText;
				Find<Button>(form, "cancelButton").PerformClick();
			});
			Assert.Equal("INVALID_NAME", error);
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
		public void EngineEnvironmentShowsTheGlobalEnvironmentPicked()
		{
			string environment = Path.Combine(dir, "env.cfg");
			File.WriteAllText(environment, "tsPublicDir=" + Path.Combine(dir, "MyPublic") + "\n");
			string[] shown = null;
			// Down in the path list picks its first item, GLOBAL_ENVIRONMENT; what shows is read, then Close. A discard prompt,
			// if the job asks one, is answered OK.
			using (System.Windows.Forms.Timer discard = new System.Windows.Forms.Timer { Interval = 200, Enabled = true })
			{
				discard.Tick += delegate { Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal)?.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK")?.PerformClick(); };
				Assert.Equal(new[] { "no restart" }, Run("engine-environment", new[] { environment }, form =>
				{
					ComboBox paths = Find<ComboBox>(form, "mEnvironmentPathCombo");
					paths.Focus();
					PostedInput.Press(paths, Keys.Down);
					form.BeginInvoke((Action)(() =>
					{
						shown = new[] { Find<CheckBox>(form, "mCustomPublicDirCheck").Checked.ToString(), Find<TextBox>(form, "mCustomPublicDirText").Text, "modified " + Find<Button>(form, "mOpenButton").Enabled };
						Find<Button>(form, "mCloseButton").PerformClick();
					}));
				}));
			}
			Assert.Equal(new[] { "False", Path.Combine(dir, "GlobalPublic"), "modified False" }, shown);
		}

		[Fact]
		public void StepInsertPaletteInsertsStepTypesAndTemplatesIntoTheSequence()
		{
			Assert.Equal(new[] { "UicStep" }, Run("step-insert", new[] { SeqPath, "UicStep" }));
			Assert.Equal(new[] { "UicStep", "Check x" }, Run("step-insert", new[] { SeqPath, "Check x" }));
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
