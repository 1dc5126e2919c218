using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using API = NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>The loop, record, configurable, path-input and additional-results step jobs, run from the host on Loops.seq.xml.</summary>
	public class SweepJobsTests
	{
		// Runs a step job on a copy of the example file; once the dialog shows, `edit` changes it on its own thread,
		// then its OK button is clicked. Returns the file's text afterwards.
		static string Edit(string job, string step, Action<Form> edit)
		{
			return Script(job, step, next =>
			{
				Form dialog = next(f => Has(f, "mOKButton"));
				dialog.Invoke((Action)(() => edit(dialog)));
				Click(dialog, "mOKButton");
			});
		}

		// Runs a step job on a copy of the example file (its text first changed by `prepare`) while `script` plays the
		// user. Returns the file's text afterwards.
		static string Script(string job, string step, Action<Func<Func<Form, bool>, Form>> script, Func<string, string> prepare = null)
		{
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			if (prepare != null)
				File.WriteAllText(path, prepare(File.ReadAllText(path)));
			Assert.Equal(0, Play(() => Host.SweepHost.Run(Host.Program.Engine, job, path, step), script));
			string text = File.ReadAllText(path);
			File.Delete(path);
			return text;
		}

		// Runs a host job on a UI thread of its own while `script` plays the user on another thread: `next` waits
		// for the next form (not seen before) that matches. On a failure every open form is closed.
		internal static int Play(Func<int> run, Action<Func<Func<Form, bool>, Form>> script)
		{
			Exception failure = null;
			bool done = false;
			var seen = new System.Collections.Generic.List<Form>();
			Func<Func<Form, bool>, Form> next = match =>
			{
				for (int i = 0; i < 250; i++)
				{
					Thread.Sleep(200);
					foreach (Form form in ModuleUIDialogTests.OpenForms())
						if (!form.IsDisposed && form.Visible && !seen.Contains(form) && match(form))
						{
							seen.Add(form);
							Thread.Sleep(300);
							return form;
						}
				}
				throw new TimeoutException("no such form");
			};
			var watcher = new Thread(() =>
			{
				try
				{
					script(next);
				}
				catch (Exception e)
				{
					failure = e;
					// Every open form is closed (a message box too) until the job returns.
					for (int i = 0; i < 50 && !done; i++)
					{
						foreach (Form form in ModuleUIDialogTests.OpenForms())
							if (!form.IsDisposed && form.IsHandleCreated)
								form.BeginInvoke((Action)form.Close);
						Thread.Sleep(200);
					}
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
			int result = ModuleUIDialogTests.OnUiThread(run);
			done = true;
			watcher.Join();
			if (failure != null)
				throw failure;
			return result;
		}

		// Read from the script's thread while the form's own thread may still add its controls: a failed read is a miss.
		static bool Has(Form form, string name)
		{
			try
			{
				return form.Controls.Find(name, true).Length > 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		// Waits until the dialog has closed, so that its owner takes clicks again.
		internal static void Closed(Form dialog)
		{
			for (int i = 0; i < 300 && !dialog.IsDisposed && dialog.Visible; i++)
				Thread.Sleep(100);
			// The code that opened it finishes its part (its edit command) first.
			Thread.Sleep(500);
		}

		// Clicks the named button without waiting, as a click may open a modal dialog.
		internal static void Click(Form form, string name)
		{
			form.BeginInvoke((Action)(() => ((Button)form.Controls.Find(name, true)[0]).PerformClick()));
		}

		// Mono closes a dialog before its button's Click handlers run; Windows runs them first. The click is played in
		// Windows' order: the handlers, then the button's dialog result closes the dialog.
		static void ClickInWindowsOrder(Form form, string name)
		{
			form.BeginInvoke((Action)(() =>
			{
				var button = (Button)form.Controls.Find(name, true)[0];
				DialogResult result = button.DialogResult;
				button.DialogResult = DialogResult.None;
				button.PerformClick();
				button.DialogResult = result;
				form.DialogResult = result;
			}));
		}

		static T Find<T>(Form dialog, string name) where T : Control
		{
			return (T)dialog.Controls.Find(name, true)[0];
		}

		// Text typed into an expression box (replacing what it holds), committed as when the box loses focus.
		static void Type(Control box, string text)
		{
			((TextBoxBase)box).SelectAll();
			((TextBoxBase)box).SelectedText = text;
			((NationalInstruments.TestStand.SeqEdit.Support.ICommittingControl)box).CommitIfModified();
		}

		// Keys typed into the focused control as the message loop hands them on: each key down is preprocessed (Tab
		// moves the focus there), else goes to the control's window, and so does the character it makes ("\b" is
		// BackSpace, "\t" Tab).
		internal static void TypeKeys(Control focused, string text)
		{
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (char c in text)
			{
				Keys key = c == '\t' ? Keys.Tab : c == '\b' ? Keys.Back : c == '/' ? Keys.OemQuestion : c == '.' ? Keys.OemPeriod : (Keys)char.ToUpperInvariant(c);
				Message down = Message.Create(focused.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
				if (focused.PreProcessControlMessage(ref down) == PreProcessControlState.MessageProcessed)
					continue;
				wndProc.Invoke(focused, new object[] { down });
				Message typed = Message.Create(focused.Handle, 0x102, (IntPtr)c, IntPtr.Zero);
				if (focused.PreProcessControlMessage(ref typed) != PreProcessControlState.MessageProcessed)
					wndProc.Invoke(focused, new object[] { typed });
			}
		}

		[Fact]
		public void CsvInputDialogTakesAnAbsolutePathTypedIntoItsBox()
		{
			string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
			File.WriteAllText(csv, "a\n");
			string resolved = null;
			// The box holds in.csv: the user clicks into it, erases that, types the path and leaves with Tab.
			string text = Edit("csv-input", "CSV In", d =>
			{
				var box = Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(d, "mCsvPathCtrl");
				box.ComboBox.Focus();
				TypeKeys(box.ComboBox, "\b\b\b\b\b\b" + csv + "\t");
				resolved = box.AbsolutePath;
			});
			File.Delete(csv);
			Assert.Equal(csv, resolved);
			Assert.Contains("<Prop name=\"CsvFilePath\" type=\"String\" value=\"" + csv + "\"", text);
		}

		[Fact]
		public void StreamLoopDialogEnablesTheOutputStream()
		{
			string text = Edit("stream-loop", "Stream", d => Find<CheckBox>(d, "mEnableOutputCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"Enabled\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void CsvInputDialogTakesThePathByExpression()
		{
			string text = Edit("csv-input", "CSV In", d => Find<CheckBox>(d, "mSpecifyPathByExprCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"SpecifyPathByExpr\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void CsvOutputDialogTurnsAutoFlushOff()
		{
			string text = Edit("csv-output", "CSV Out", d => Find<CheckBox>(d, "mAutoFlushCheckBox").Checked = false);
			Assert.Contains("<Prop name=\"AutoFlush\" type=\"Boolean\" value=\"False\"", text);
		}

		[Fact]
		public void WriteRecordDialogSetsTheRecordExpression()
		{
			string text = Edit("write-record", "Write", d => Type(Find<Control>(d, "mRecordExprEdit"), "Locals.x"));
			Assert.Contains("<Prop name=\"RecordExpr\" type=\"String\" value=\"Locals.x\"", text);
		}

		[Fact]
		public void PathInputPanelMakesThePathADirectory()
		{
			string text = Edit("path-input", "Path In", d => Find<CheckBox>(d, "mDirectoryCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"IsDirectory\" type=\"Boolean\" value=\"True\"", text);
		}
		[Fact]
		public void SweepLoopDialogCountsTheParameterValuesAndPermutes()
		{
			string total = null;
			bool streamBefore = true, streamAfter = false;
			string text = Edit("sweep-loop", "Sweep", d =>
			{
				total = Find<Control>(d, "mTotalIterationsTextBox").Text;
				Find<CheckBox>(d, "mPermuteCheckBox").Checked = true;
				// The output tab: the output stream is named once output is enabled.
				Control stream = Find<Control>(d, "mOutputRecordStreamExprEdit");
				streamBefore = stream.Enabled;
				Find<CheckBox>(d, "mEnableOutputCheckBox").Checked = true;
				streamAfter = stream.Enabled;
				Type(stream, "Locals.Out");
			});
			// Start 0, stop 10, step 1.
			Assert.Equal("11", total);
			Assert.Contains("<Prop name=\"Permute\" type=\"Boolean\" value=\"True\"", text);
			Assert.False(streamBefore);
			Assert.True(streamAfter);
			Assert.Matches("<Prop name=\"Output\" type=\"Container\">\\s*<Prop name=\"Enabled\" type=\"Boolean\" value=\"True\" />\\s*<Prop name=\"StreamExpr\" type=\"String\" value=\"Locals.Out\"", text);
		}

		[Fact]
		public void ParametricSweepDialogCountsTheLoopsAndTakesAnOffset()
		{
			string loops = null, name = null, type = null;
			string text = Edit("parametric-sweep", "Parametric", d =>
			{
				loops = Find<Control>(d, "mNumberOfLoopsCountLabel").Text;
				// The parameters grid's name cell shows the parameter's name.
				var args = new DragonNet.TIWValueArgs((int)NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.ColumnIds.kName) { ValueContext = DragonNet.ValueContext.RenderValue };
				name = Find<DragonNet.WndPropertyPanel>(d, "mSweepParametersPropertyPanelControl").GetRowData(0).GetStringValue(args);
				// Its type cell shows the parameter's type (as its tip; the cell draws the type's icon).
				args = new DragonNet.TIWValueArgs((int)NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.ColumnIds.kSpecification) { ValueContext = DragonNet.ValueContext.ToolTipValue };
				type = Find<DragonNet.WndPropertyPanel>(d, "mSweepParametersPropertyPanelControl").GetRowData(0).GetStringValue(args);
				Type(Find<Control>(d, "mOffsetExprEdit"), "2");
			});
			Assert.Contains("11", loops);
			Assert.Equal("Voltage", name);
			Assert.Equal("NUMERIC_FLOATING_POINT_DATA_TYPE", type);
			Assert.Contains("<Prop name=\"OffsetExpr\" type=\"String\" value=\"2\"", text);
		}

		[Fact]
		public void NewSweepStepCreatesTheVariablesItsParametersNameAsOneUndoItem()
		{
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			// A second parameter of the sweep step names another new variable.
			string text = File.ReadAllText(path);
			int start = text.IndexOf("<Prop name=\"Voltage\" type=\"Container\" typeName=\"NI_SweepParameter\">", text.IndexOf("<Prop name=\"Sweep\""));
			int end = text.IndexOf("</Prop>", text.IndexOf("\"Log\"", start)) + "</Prop>".Length;
			File.WriteAllText(path, text.Insert(end, text.Substring(start, end - start).Replace("Voltage", "Current")));
			API.Engine engine = Host.Program.Engine;
			// An edit posted before shows the editor's undo stack.
			API.IUndoItem mark = engine.NewUndoItemCreator(API.EditKinds.editKind_Data, null, "mark").CreateAndPostUndoItem(1);
			engine.PostUIMessage(null, null, API.UIMessageCodes.UIMsg_StepEditDo, 0, "", mark, true);
			API.UndoStack edits = mark.UndoStack;
			int before = edits.UndoItems.Count;
			Assert.Equal(0, Host.SweepHost.Run(engine, "new-sweep", path, "Sweep"));
			text = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"Voltage\" type=\"Number\"", text);
			Assert.Contains("<Prop name=\"Current\" type=\"Number\"", text);
			Assert.Equal(before + 1, edits.UndoItems.Count);
			edits.Undo();
			API.PropertyObject locals = engine.GetSequenceFileEx(path, 0, API.TypeConflictHandlerTypes.ConflictHandler_Prompt).GetSequenceByName("MainSequence").Locals;
			Assert.False(locals.Exists("Voltage", 0));
			Assert.False(locals.Exists("Current", 0));
			Assert.True(locals.Exists("x", 0));
			File.Delete(path);
		}

		[Fact]
		public void RenamedParameterRenamesItsVariableAsOneUndoItemWithTheName()
		{
			// As the editor does when the name cell loses focus: the new sweep step's variable follows the renamed parameter.
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			API.Engine engine = Host.Program.Engine;
			Assert.Equal(0, Host.SweepHost.Run(engine, "new-sweep", path, "Parametric"));
			API.SequenceFile file = engine.GetSequenceFileEx(path, 0, API.TypeConflictHandlerTypes.ConflictHandler_Prompt);
			API.Sequence sequence = file.GetSequenceByName("MainSequence");
			API.Step step = Enumerable.Range(0, sequence.GetNumSteps(API.StepGroups.StepGroup_Main)).Select(i => sequence.GetStep(i, API.StepGroups.StepGroup_Main)).Single(s => s.Name == "Parametric");
			API.PropertyObject parameter = step.AsPropertyObject().GetPropertyObject("Parameters[0]", 0), locals = sequence.Locals;
			object token;
			var helper = new NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.VariableManipulationHelper(engine.NewEditContext(step.AsPropertyObject(), null, out token));
			// The name edit, posted by the editor's edit manager.
			API.UndoItemCreator name = engine.NewUndoItemCreator(API.EditKinds.EditKind_ModifyContents, file.AsPropertyObjectFile(), "name");
			name.BeginEdit(parameter);
			parameter.Name = "Volts";
			name.EndEdit();
			API.UndoStack edits = name.CreateAndPostUndoItem(0).UndoStack;
			int count = edits.UndoItems.Count;
			Assert.True(helper.CanRenameVariable(parameter));
			bool cannotRename;
			API.IUndoItem rename;
			Assert.True(helper.RenameVariable(parameter, "Volts", out cannotRename, out rename));
			helper.AggregatePreviousAndCurrentUndoItems(rename, "EDIT_PARAMETER_NAME", false);
			Assert.Equal("Locals.Volts", parameter.GetValString("ExpressionSettings.ValueExpr", 0));
			Assert.True(locals.Exists("Volts", 0));
			Assert.Equal(count, edits.UndoItems.Count);
			// One undo gives both their names back.
			edits.Undo();
			Assert.Equal("Voltage", parameter.Name);
			Assert.True(locals.Exists("Voltage", 0));
			Assert.False(locals.Exists("Volts", 0));
			File.Delete(path);
		}

		[Fact]
		public void AdditionalResultsDialogAddsACustomResult()
		{
			string text = Edit("additional-results", "Results", d => Find<Button>(d, "mAddButton").PerformClick());
			Assert.Matches("<Prop name=\"CustomResults\" type=\"Container\">\\s*<Prop name=\"Result0\"", text);
		}

		[Fact]
		public void AdditionalResultConditionEndingInADotIsShownAsAnError()
		{
			System.Drawing.Color incomplete = System.Drawing.Color.Empty;
			string text = Edit("additional-results", "Results", d =>
			{
				Find<Button>(d, "mAddButton").PerformClick();
				var panel = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(d, "mPropertyPanelControl");
				// The condition cell (column 4) of the new result, typed into key by key: the box checks each text.
				Assert.True(panel.StartEditing(0, 4));
				var box = (TextBoxBase)panel.ActiveChildControl;
				box.SelectAll();
				foreach (char c in "Locals.")
					box.SelectedText = c.ToString();
				incomplete = box.ForeColor;
				box.SelectedText = "x";
				Assert.True(panel.StopEditing());
			});
			Assert.Equal(System.Drawing.Color.Red, incomplete);
			Assert.Contains("<Prop name=\"Condition\" type=\"String\" value=\"Locals.x\"", text);
		}

		[Fact]
		public void AdditionalResultConditionPickedFromItsListWithTheKeysIsSaved()
		{
			string text = Script("additional-results", "Results", next =>
			{
				Form results = next(f => Has(f, "mAddButton"));
				var panel = (DragonNet.WndPropertyPanel)results.Invoke((Func<Control>)(() => Find<DragonNet.WndPropertyPanel>(results, "mPropertyPanelControl")));
				Action<string[]> keys = names => { foreach (string name in names) { IOConfigJobsTests.Chord(panel, name.Split('+')); Thread.Sleep(300); } };
				Action<Control, System.Drawing.Point?> click = (control, point) => { IOConfigJobsTests.Click(control, point); Thread.Sleep(1000); };
				Func<int, System.Drawing.Point?> condition = row => new System.Drawing.Point(panel.Columns.GetLeft(4) + 10, panel.Font.Height + 8 + panel.RowHeight * row + panel.RowHeight / 2);
				// A first result's condition, typed and left after a pause, goes into the condition list; a second result's
				// condition cell opens the list with F4, L highlights the item and Return takes it.
				Button add = Find<Button>(results, "mAddButton");
				click(add, null);
				click(panel, condition(0));
				keys(new[] { "Shift_L+l", "o", "c", "a", "l", "s", "period", "x" });
				Thread.Sleep(1000);
				click(add, null);
				click(panel, condition(1));
				keys(new[] { "F4", "l", "Return" });
				click(Find<Button>(results, "mOKButton"), null);
			});
			Assert.Matches("<Prop name=\"Result1\"[^>]*>(\\s*<Prop [^>]*/>)*?\\s*<Prop name=\"Condition\" type=\"String\" value=\"Locals.x\"", text);
		}

		[Fact]
		public void ConfigurableStepDialogEditsAnAutoPropertyOfTheStep()
		{
			int rows = -1;
			string text = Edit("configurable-step", "Configurable", d =>
			{
				var panel = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(d, "mAutoGeneratedUiPropPanelControl");
				rows = panel.RootObject.GetNumChildren();
				// Voltage stops using the type's default (space on its check box), then its value is typed.
				panel.SetFocusCell(0, (int)NationalInstruments.TestStand.SeqEdit.Support.ConfigurableStepUserControl.ColumnId.Default);
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { new KeyEventArgs(Keys.Space) });
				Assert.True(panel.StartEditing(0, (int)NationalInstruments.TestStand.SeqEdit.Support.ConfigurableStepUserControl.ColumnId.Value));
				Type(panel.ActiveChildControl, "7.5");
				Assert.True(panel.StopEditing());
			});
			// Settings is the step type's one NI.AutoPropsPanel container: Voltage and Channel.
			Assert.Equal(2, rows);
			string step = text.Substring(text.IndexOf("<Prop name=\"Configurable\""));
			Assert.Matches("<Prop name=\"Settings\"[^>]*>\\s*<Prop name=\"Voltage\" type=\"Number\" value=\"7.5\"", step);
		}
		[Fact]
		public void SweepLoopValuesExportedToCsvImportBackToTheSameParameters()
		{
			string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			string text = Script("sweep-loop", "Sweep", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateParameterValuesButton"));
				// A second parameter, a copy of the first under a name of its own.
				Click(sweep, "mAddParameterButton");
				Click(sweep, "mGenerateParameterValuesButton");
				Form generate = next(f => Has(f, "mExportButton"));
				generate.Invoke((Action)(() => Find<Control>(generate, "mPathComboBox").Text = csv));
				Click(generate, "mExportButton");
				Form done = next(f => f.GetType().Name == "MessageBoxForm");
				done.Invoke((Action)(() => done.DialogResult = DialogResult.No));
				Closed(done);
				Click(generate, "mImportButton");
				Click(next(f => f.Name == "CsvRowSelector"), "mOKButton");
				Closed(generate);
				Click(sweep, "mOKButton");
			});
			string[] lines = File.ReadAllLines(csv);
			File.Delete(csv);
			Assert.Equal(new[] { "Voltage,Voltage_1" }.Concat(Enumerable.Range(0, 11).Select(i => i + "," + i)), lines);
			// Each column streams into the parameter it came from.
			string sweep = text.Substring(text.IndexOf("<Prop name=\"Sweep\""));
			int first = sweep.IndexOf("<Prop name=\"Voltage\" type=\"Container\""), second = sweep.IndexOf("<Prop name=\"Voltage_1\" type=\"Container\""), end = sweep.IndexOf("\"EnabledTestVectors\"");
			Assert.True(first > 0 && second > first && end > second);
			Assert.Contains("\"ParameterStrategy\" type=\"String\" value=\"Stream\"", sweep.Substring(first, second - first));
			Assert.Contains("\"InputFieldExpr\" type=\"String\" value=\"&quot;Voltage&quot;\"", sweep.Substring(first, second - first));
			Assert.Contains("\"ParameterStrategy\" type=\"String\" value=\"Stream\"", sweep.Substring(second, end - second));
			Assert.Contains("\"InputFieldExpr\" type=\"String\" value=\"&quot;Voltage_1&quot;\"", sweep.Substring(second, end - second));
		}
		[Fact]
		public void SweepLoopImportsCsvColumnsAsStreamedParameters()
		{
			string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			File.WriteAllText(csv, "Freq,Gain\n1,2\n3,4\n");
			string text = Script("sweep-loop", "Sweep", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateParameterValuesButton"));
				Click(sweep, "mGenerateParameterValuesButton");
				Form generate = next(f => Has(f, "mImportButton"));
				generate.Invoke((Action)(() => Find<Control>(generate, "mPathComboBox").Text = csv));
				Click(generate, "mImportButton");
				// The row selector: the first row names the fields.
				Click(next(f => f.Name == "CsvRowSelector"), "mOKButton");
				Closed(generate);
				Click(sweep, "mOKButton");
			});
			File.Delete(csv);
			// The columns become streamed parameters named after them and the step reads its input stream.
			Assert.Contains("<Prop name=\"Freq\" type=\"Container\" typeName=\"NI_SweepParameter\"", text);
			Assert.Contains("<Prop name=\"Gain\" type=\"Container\" typeName=\"NI_SweepParameter\"", text);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(text, "\"ParameterStrategy\" type=\"String\" value=\"Stream\"").Count);
			Assert.Matches("<Prop name=\"Input\" type=\"Container\">\\s*<Prop name=\"Enabled\" type=\"Boolean\" value=\"True\"", text);
		}
		[Fact]
		public void ParametricSweepAddsStreamedParametersFromACsvFile()
		{
			string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			File.WriteAllText(csv, "Freq,Gain\n1,2\n3,4\n");
			string text = Script("parametric-sweep", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mNumberOfLoopsCountLabel"));
				// The add button's menu: "add parameters from a CSV file".
				sweep.BeginInvoke((Action)(() =>
				{
					Control parameters = Find<Control>(sweep, "mNumberOfLoopsCountLabel");
					while (!(parameters is NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl))
						parameters = parameters.Parent;
					object item = parameters.GetType().GetField("mAddParameterFromFileMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(parameters);
					item.GetType().GetMethod("OnItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { null });
				}));
				Form add = next(f => Has(f, "mAddParametersButton"));
				add.Invoke((Action)(() => Find<Control>(add, "mPathComboBox").Text = csv));
				Click(add, "mAddParametersButton");
				Click(next(f => f.Name == "CsvRowSelector"), "mOKButton");
				Closed(add);
				Click(sweep, "mOKButton");
			});
			File.Delete(csv);
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"Freq\" type=\"Container\"", parametric);
			Assert.Contains("<Prop name=\"Gain\" type=\"Container\"", parametric);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(parametric, "\"ParameterStrategy\" type=\"String\" value=\"Stream\"").Count);
		}

		[Fact]
		public void TestVectorsTableDisablesAVectorAndExportsTheEnabledOnesToCsv()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string text = Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateTestVectorsButton"));
				Click(sweep, "mGenerateTestVectorsButton");
				Form table = next(f => f.Name == "mSweepLoopTestVectorsTable");
				var vectors = Find<NationalInstruments.TestStand.SeqEdit.Support.SweepLoopTestVectorsTable>(table, "mSweepLoopTestVectorsTable");
				int rows = 0;
				for (int i = 0; i < 50 && rows < 11; i++, Thread.Sleep(200))
					table.Invoke((Action)(() => rows = vectors.GridView.DataRowCount));
				Assert.Equal(11, rows);
				// The third vector's check box cleared, as a click in its cell does.
				table.Invoke((Action)(() =>
				{
					DataGridView grid = FileDialogs.All(vectors).OfType<DataGridView>().Single();
					DataGridViewColumn enabled = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == vectors.EnabledRowColumn);
					vectors.GridView.ClearSelection();
					vectors.GridView.SelectRow(2);
					grid[enabled.Index, 2].Value = false;
				}));
				ExportVectorsAndClose(next, sweep, table, dir);
			}, t => // The second vector was disabled in the file beforehand (the Parametric step's flags come last).
				t.Substring(0, t.LastIndexOf("\"EnabledTestVectors\"")) + t.Substring(t.LastIndexOf("\"EnabledTestVectors\"")).Replace("\"EnabledTestVectors\" type=\"String\" value=\"\"", "\"EnabledTestVectors\" type=\"String\" value=\"AQABAQEBAQEBAQE=\""));
			string[] lines = File.ReadAllLines(Directory.GetFiles(dir).Single());
			Directory.Delete(dir, true);
			// One byte a vector, the second and third 0; the export leaves the disabled vectors out.
			Assert.Contains("<Prop name=\"EnabledTestVectors\" type=\"String\" value=\"AQAAAQEBAQEBAQE=\"", text);
			Assert.Equal(new[] { "Voltage", "0", "3", "4", "5", "6", "7", "8", "9", "10" }, lines);
		}

		// Exports the test vectors to dir/vectors.csv, then closes the table and presses OK on the step's pane.
		static void ExportVectorsAndClose(Func<Func<Form, bool>, Form> next, Form sweep, Form table, string dir)
		{
			Click(table, "mExportToCSVButtonEditView");
			Form export = next(f => Has(f, "mExportButton"));
			export.Invoke((Action)(() =>
			{
				Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(export, "mDirectoryPathControl").ComboBox.Text = dir;
				Find<TextBox>(export, "mFileNameTextBox").Text = "vectors.csv";
			}));
			Click(export, "mExportButton");
			Closed(export);
			table.Invoke((Action)table.Close);
			Closed(table);
			Click(sweep, "mOKButton");
		}

		[Fact]
		public void TestVectorsExportLeavesOutAFirstCaptureValueParameterAndItsColumn()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateTestVectorsButton"));
				Click(sweep, "mGenerateTestVectorsButton");
				Form table = next(f => f.Name == "mSweepLoopTestVectorsTable");
				var vectors = Find<NationalInstruments.TestStand.SeqEdit.Support.SweepLoopTestVectorsTable>(table, "mSweepLoopTestVectorsTable");
				int rows = 0;
				for (int i = 0; i < 50 && rows < 1; i++, Thread.Sleep(200))
					table.Invoke((Action)(() => rows = vectors.GridView.DataRowCount));
				ExportVectorsAndClose(next, sweep, table, dir);
			}, t => // A first parameter that captures the existing value of Locals.x, ahead of Voltage: one vector.
			{
				int start = t.LastIndexOf("<Prop name=\"Voltage\" type=\"Container\" typeName=\"NI_SweepParameter\">");
				int end = t.IndexOf("</Prop>", t.IndexOf("name=\"Log\"", start)) + "</Prop>".Length;
				string voltage = t.Substring(start, end - start);
				return t.Insert(start, voltage.Replace("name=\"Voltage\"", "name=\"Reading\"").Replace("value=\"StartStopStep\"", "value=\"UseExistingValue\"")
					.Replace("value=\"Locals.Voltage\"", "value=\"Locals.x\"") + "\n");
			});
			string[] lines = File.ReadAllLines(Directory.GetFiles(dir).Single());
			Directory.Delete(dir, true);
			// The capture value's column is left out of the header and of every row alike.
			Assert.Equal(new[] { "Voltage", "0" }, lines);
		}

		[Fact]
		public void TestVectorUntickedWithAClickIsSavedWhenTheTableIsClosedAtOnce()
		{
			string loops = null;
			string text = Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateTestVectorsButton"));
				Click(sweep, "mGenerateTestVectorsButton");
				Form table = next(f => f.Name == "mSweepLoopTestVectorsTable");
				var vectors = Find<NationalInstruments.TestStand.SeqEdit.Support.SweepLoopTestVectorsTable>(table, "mSweepLoopTestVectorsTable");
				DataGridView grid = null;
				System.Drawing.Rectangle box = default;
				for (int i = 0; i < 50 && box.IsEmpty; i++, Thread.Sleep(200))
					table.Invoke((Action)(() =>
					{
						grid = FileDialogs.All(vectors).OfType<DataGridView>().Single();
						if (grid.RowCount == 11)
							box = grid.GetCellDisplayRectangle(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == vectors.EnabledRowColumn).Index, 2, false);
					}));
				// The third vector's check box clicked, then the window closed.
				PostedInput.Click(grid, new System.Drawing.Point(box.X + box.Width / 2, box.Y + box.Height / 2));
				Thread.Sleep(500);
				table.Invoke((Action)(() => loops = Find<Control>(table, "mNumberOfLoopsCountLabel").Text));
				table.Invoke((Action)table.Close);
				Closed(table);
				Click(sweep, "mOKButton");
			});
			Assert.Equal("10", loops);
			Assert.Contains("<Prop name=\"EnabledTestVectors\" type=\"String\" value=\"AQEAAQEBAQEBAQE=\"", text);
		}

		[Fact]
		public void GeometricParametricSweepCountsAndListsTheGeometricValues()
		{
			string loops = null;
			string[] values = null;
			Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateTestVectorsButton"));
				sweep.Invoke((Action)(() => loops = Find<Control>(sweep, "mNumberOfLoopsCountLabel").Text));
				Click(sweep, "mGenerateTestVectorsButton");
				Form table = next(f => f.Name == "mSweepLoopTestVectorsTable");
				var view = Find<NationalInstruments.TestStand.SeqEdit.Support.SweepLoopTestVectorsTable>(table, "mSweepLoopTestVectorsTable").GridView;
				for (int i = 0; i < 50 && (values == null || values.Length < 5); i++, Thread.Sleep(200))
					table.Invoke((Action)(() => values = Enumerable.Range(0, view.DataRowCount).Select(row => view.GetRowCellDisplayText(row, view.Columns.Single(c => c.FieldName == "Voltage"))).ToArray()));
				table.Invoke((Action)table.Close);
				Closed(table);
				Click(sweep, "mOKButton");
			}, t => // The Parametric step (the last) sweeps 1 to 16 by a factor of 2.
				t.Substring(0, t.LastIndexOf("\"StartExpr\"")) + t.Substring(t.LastIndexOf("\"StartExpr\"")).Replace("value=\"0\"/> <Prop name=\"StopExpr\" type=\"String\" value=\"10\"", "value=\"1\"/> <Prop name=\"StopExpr\" type=\"String\" value=\"16\"")
					.Replace("value=\"1\"/> <Prop name=\"ParameterStepOperation\" type=\"String\" value=\"Linear\"", "value=\"2\"/> <Prop name=\"ParameterStepOperation\" type=\"String\" value=\"Logarithmic\""));
			Assert.Equal("5", loops);
			Assert.Equal(new[] { "1", "2", "4", "8", "16" }, values);
		}

		[Fact]
		public void RemovingTheOnlyParametricSweepParameterLeavesAnEmptyList()
		{
			int rows = -1;
			string text = Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mRemoveParameterButton"));
				// Clicked on the dialog's thread, so that what the click throws reaches the test.
				sweep.Invoke((Action)(() => Find<Button>(sweep, "mRemoveParameterButton").PerformClick()));
				sweep.Invoke((Action)(() => rows = Find<DragonNet.WndPropertyPanel>(sweep, "mSweepParametersPropertyPanelControl").GetNumberOfLines()));
				Click(sweep, "mOKButton");
			});
			Assert.Equal(0, rows);
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Matches("^[^>]*>\\s*<Prop name=\"TS\" type=\"Container\" />\\s*<Prop name=\"Parameters\" type=\"Array\">\\s*<Prototype>\\s*<Prop [^>]*/>\\s*</Prototype>\\s*</Prop>", parametric);
		}

		// Clicks the button a grid row shows in a cell (the first one unless named), as the grid does on a mouse click.
		internal static void ClickCellButton(DragonNet.WndPropertyPanel grid, int row, int columnId, DragonNet.ElementId button = DragonNet.ElementId.kDgnButtonBase)
		{
			// A click selects the row and focuses the cell.
			grid.SelectedRows.SetRowHilite(row, true);
			grid.SetFocusCell(row, columnId);
			grid.GetRowData(row).InputWindowEvent(new DragonNet.TIWEvent(grid.GetInputWindowFocus(), button, DragonNet.EventType.ButtonClick, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
		}

		[Fact]
		public void ParametricSweepParameterTakesAVariablePickedInTheSelectDialog()
		{
			string text = Script("parametric-sweep", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mNumberOfLoopsCountLabel"));
				// The select-variable button of the first parameter's value cell.
				sweep.BeginInvoke((Action)(() => ClickCellButton(Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(sweep, "mSweepParametersPropertyPanelControl"), 0, 5)));
				Form select = next(f => f is NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepSelectParameterDialog);
				select.Invoke((Action)(() =>
				{
					var tree = Find<TreeView>(select, "mVariablesTree");
					tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.StartsWith("x "));
				}));
				Click(select, "mOKButton");
				Closed(select);
				Click(sweep, "mOKButton");
			});
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"ValueExpr\" type=\"String\" value=\"Locals.x\"", parametric);
		}

		[Fact]
		public void AdditionalResultsParameterFilterIsConfiguredFromTheParametersMenu()
		{
			int before = -1, chosen = -1, kept = -2;
			Script("additional-results", "Params", next =>
			{
				Form results = next(f => Has(f, "mAddButton"));
				Form filter = OpenFilter(results, next);
				filter.Invoke((Action)(() =>
				{
					var list = Find<CheckedListBox>(filter, "mFilterCheckedListBox");
					before = (int)((NationalInstruments.TestStand.SeqEdit.Support.AdditionalResultsParameterFilterDialog)filter).ParameterFilter;
					list.SetItemChecked(4, !list.GetItemChecked(4));
					chosen = (int)((NationalInstruments.TestStand.SeqEdit.Support.AdditionalResultsParameterFilterDialog)filter).ParameterFilter;
				}));
				Click(filter, "mOkBtn");
				Closed(filter);
				// The panel applies the filter it got from the dialog from now on.
				results.Invoke((Action)(() =>
				{
					Control panel = Find<Control>(results, "mPropertyPanelControl");
					while (!(panel is NationalInstruments.TestStand.SeqEdit.Support.AdditionalResultsUserControl))
						panel = panel.Parent;
					kept = (int)panel.GetType().GetField("mParameterFilter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
				}));
				Click(results, "mOKButton");
			});
			// The last box is non-clonable objects (16).
			Assert.Equal(before ^ 16, chosen);
			Assert.Equal(chosen, kept);
		}

		// Opens the parameter filter dialog from the additional-results dialog: the Parameters row's button opens the
		// check, uncheck and filter menu.
		static Form OpenFilter(Form results, Func<Func<Form, bool>, Form> next)
		{
			results.BeginInvoke((Action)(() => ClickCellButton(Find<DragonNet.WndPropertyPanel>(results, "mPropertyPanelControl"), 0, 0)));
			Menu menu = null;
			for (int i = 0; i < 50 && menu == null; i++)
			{
				Thread.Sleep(200);
				results.Invoke((Action)(() => menu = ShownPopupMenu()));
			}
			// "Configure filter", clicked as the runtime's menu tracker does on a mouse click.
			results.BeginInvoke((Action)(() =>
			{
				object tracker = typeof(Menu).GetField("tracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
				tracker.GetType().GetMethod("ExecFocusedItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tracker, new object[] { menu, menu.MenuItems[3] });
			}));
			return next(f => f is NationalInstruments.TestStand.SeqEdit.Support.AdditionalResultsParameterFilterDialog);
		}

		[Fact]
		public void ParameterFilterChosenOnOkIsTheDefaultWhenTheFilterIsOpenedAgain()
		{
			int chosen = -1, reopened = -2;
			bool checkOnOk = false, reopenedCheckOnOk = true;
			for (int run = 0; run < 2; run++)
				Script("additional-results", "Params", next =>
				{
					Form results = next(f => Has(f, "mAddButton"));
					Form filter = OpenFilter(results, next);
					var dialog = (NationalInstruments.TestStand.SeqEdit.Support.AdditionalResultsParameterFilterDialog)filter;
					filter.Invoke((Action)(() =>
					{
						if (chosen < 0)
						{
							var list = Find<CheckedListBox>(filter, "mFilterCheckedListBox");
							list.SetItemChecked(4, !list.GetItemChecked(4));
							var box = Find<CheckBox>(filter, "mCheckOnOK");
							box.Checked = checkOnOk = !box.Checked;
							chosen = (int)dialog.ParameterFilter;
						}
						else
						{
							reopened = (int)dialog.ParameterFilter;
							reopenedCheckOnOk = Find<CheckBox>(filter, "mCheckOnOK").Checked;
						}
					}));
					if (run == 0)
						ClickInWindowsOrder(filter, "mOkBtn");
					else
						Click(filter, "mCancelBtn");
					Closed(filter);
					Click(results, "mOKButton");
				});
			Assert.Equal(chosen, reopened);
			Assert.Equal(checkOnOk, reopenedCheckOnOk);
		}

		// The context menu shown now: the runtime keeps it on its popup window (found among all windows).
		internal static Menu ShownPopupMenu()
		{
			var windows = (System.Collections.Hashtable)typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			lock (windows)
				foreach (object hwnd in windows.Values)
				{
					Control window = Control.FromHandle((IntPtr)hwnd.GetType().GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hwnd));
					if (window != null && window.Visible && window.GetType().Name == "PopUpWindow")
						return (Menu)window.GetType().GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				}
			return null;
		}

		static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in Nodes(node.Nodes))
					yield return child;
			}
		}

		// Edits a cell of a property grid on the dialog's thread as the user does: the cell's editor opens, `edit` sets
		// it, the editor closes (committing). The dialog's refreshes posted by the commit run before this returns.
		static void EditCell(Form dialog, NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl grid, int row, Action<Control> edit)
		{
			dialog.Invoke((Action)(() =>
			{
				Assert.True(grid.StartEditing(row, 1));
				edit(grid.ActiveChildControl);
				Assert.True(grid.StopEditing());
			}));
			Thread.Sleep(300);
			dialog.Invoke((Action)(() => { }));
		}

		// The parameter value table's grid view.
		static DevExpress.XtraGrid.Views.Grid.GridView ValueTable(Form dialog)
		{
			Control table = Find<Control>(dialog, "mStrategyValueTable");
			return (DevExpress.XtraGrid.Views.Grid.GridView)table.GetType().GetField("mGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table);
		}

		// The values the parameter value table shows.
		static string[] ShownValues(Form dialog)
		{
			string[] values = null;
			dialog.Invoke((Action)(() =>
			{
				var view = ValueTable(dialog);
				values = Enumerable.Range(0, view.DataRowCount).Select(row => view.GetRowCellDisplayText(row, view.Columns[0])).ToArray();
			}));
			return values;
		}

		[Fact]
		public void ParametricSweepParameterIsRenamedInTheParametersGrid()
		{
			string text = Script("parametric-sweep", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mNumberOfLoopsCountLabel"));
				var grid = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(sweep, "mSweepParametersPropertyPanelControl");
				sweep.Invoke((Action)(() =>
				{
					Assert.True(grid.StartEditing(0, (int)NationalInstruments.TestStand.SeqEdit.Support.ParametricSweepParametersUserControl.ColumnIds.kName));
					Type(grid.ActiveChildControl, "Volts");
					Assert.True(grid.StopEditing());
				}));
				Click(sweep, "mOKButton");
			});
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"Volts\" type=\"Container\" typeName=\"NI_SweepParameter\"", parametric);
		}

		// Clicks the value of a configuration pane's row, as the pointer does.
		static void ClickValue(NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl grid, int row)
		{
			IOConfigJobsTests.Click(grid, (System.Drawing.Point)grid.Invoke((Func<System.Drawing.Point>)(() =>
				new System.Drawing.Point(grid.Columns.GetLeft(1) + 10, grid.Font.Height + 8 + grid.RowHeight * row + grid.RowHeight / 2))));
		}

		[Fact]
		public void ParametricSweepStepOperationTakesTheItemTypedByItsFirstLetter()
		{
			string text = Script("parametric-sweep", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mNumberOfLoopsCountLabel"));
				var grid = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(sweep, "mParamConfigurationPropPanelControl");
				// A click on the step operation's value (row 2) edits it; g picks GEOMETRIC_PROGRESSION and Tab leaves the cell.
				ClickValue(grid, 2);
				Control box = null;
				for (int i = 0; i < 50 && !((box = (Control)sweep.Invoke((Func<Control>)(() => grid.ActiveChildControl))) is NationalInstruments.TestStand.SeqEdit.Support.TSComboBox); i++)
					Thread.Sleep(100);
				IOConfigJobsTests.Chord(box, "g");
				Thread.Sleep(300);
				IOConfigJobsTests.Chord(grid, "Tab");
				Thread.Sleep(500);
				Click(sweep, "mOKButton");
			});
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"ParameterStepOperation\" type=\"String\" value=\"Logarithmic\"", parametric);
		}

		[Fact]
		public void DynamicParametricSweepStepTypedThenReturnIsSaved()
		{
			string text = Script("sweep-table", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mGenerateTestVectorsButton"));
				var grid = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(sweep, "mParamConfigurationPropPanelControl");
				// A click on the step's value (row 6) edits it; 3 replaces it and Return takes it, moving onto the disabled
				// sweep-points row.
				ClickValue(grid, 6);
				Thread.Sleep(1000);
				foreach (string keys in new[] { "Control_L+a", "3", "Return" })
				{
					IOConfigJobsTests.Chord(grid, keys.Split('+'));
					Thread.Sleep(500);
				}
				Click(sweep, "mOKButton");
			}, t => t.Substring(0, t.LastIndexOf("\"StrategyType\"")) + t.Substring(t.LastIndexOf("\"StrategyType\"")).Replace("value=\"Static\"", "value=\"Dynamic\""));
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"StepExpr\" type=\"String\" value=\"3\"", parametric);
			Assert.Contains("<Prop name=\"SweepPointsExpr\" type=\"String\" value=\"4\"", parametric);
		}

		[Fact]
		public void ParametricSweepLogValuesTakeTheNumericFormatAndBecomeTheParametersOwnArray()
		{
			string[] log = null, hex = null, custom = null;
			string text = Script("parametric-sweep", "Parametric", next =>
			{
				Form sweep = next(f => Has(f, "mNumberOfLoopsCountLabel"));
				var grid = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(sweep, "mParamConfigurationPropPanelControl");
				// A geometric progression from 1 to 1000 by a factor of 10.
				EditCell(sweep, grid, 2, c => Assert.True(((NationalInstruments.TestStand.SeqEdit.Support.TSComboBox)c).SetControlValue("Logarithmic")));
				EditCell(sweep, grid, 4, c => Type(c, "1"));
				EditCell(sweep, grid, 5, c => Type(c, "1000"));
				EditCell(sweep, grid, 6, c => Type(c, "10"));
				log = ShownValues(sweep);
				EditCell(sweep, grid, 3, c => Assert.True(((NationalInstruments.TestStand.SeqEdit.Support.TSComboBox)c).SetControlValue("%#x")));
				hex = ShownValues(sweep);
				// The table's edit button makes the values the parameter's own (a static array); one is then changed.
				Click(sweep, "mEditStaticArrayButton");
				Thread.Sleep(500);
				sweep.Invoke((Action)(() =>
				{
					var view = ValueTable(sweep);
					view.FocusedRowHandle = 1;
					view.ShowEditor();
					view.ActiveEditor.Text = "20";
					view.UpdateCurrentRow();
				}));
				Thread.Sleep(300);
				custom = ShownValues(sweep);
				Click(sweep, "mOKButton");
			});
			Assert.Equal(new[] { "1", "10", "100", "1000" }, log);
			Assert.Equal(new[] { "0x1", "0xa", "0x64", "0x3e8" }, hex);
			Assert.Equal(new[] { "0x1", "0x14", "0x64", "0x3e8" }, custom);
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"NumericFormat\" type=\"String\" value=\"%#x\"", parametric);
			Assert.Contains("<Prop name=\"ParameterStrategy\" type=\"String\" value=\"Array\"", parametric);
			Assert.Contains("<Prop name=\"ArrayExpr\" type=\"String\" value=\"{1,20,100,1000}\"", parametric);
		}
	}
}
