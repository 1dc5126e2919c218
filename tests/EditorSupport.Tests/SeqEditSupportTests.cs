/*
 * Exercises the sequence-editor support classes directly against the host's engine: the adapter
 * config wrapper, the property-change and test-vector commands, proxy undo items and the floating
 * error list. Two tests drive the step settings dialog through RunWithDialog. CopyExample finds
 * the host's example files by walking up from the test's base directory and gives each test its
 * own temp copy. The other test classes share this helper.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using Xunit;

namespace EditorSupport.Tests
{
	public class SeqEditSupportTests
	{
		// A temp copy of one of the host's example files.
		internal static string CopyExample(string name)
		{
			// Climbs one directory at a time until examples/Host/files holds the file. If it is
			// never found, GetDirectoryName returns null at the root and Path.Combine throws.
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "examples", "Host", "files", name)))
				dir = Path.GetDirectoryName(dir);
			// A GUID name keeps copies apart. The copy always ends in ".xml", whatever the
			// example's name is.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			File.Copy(Path.Combine(dir, "examples", "Host", "files", name), path);
			return path;
		}

		[Fact]
		public void AdapterCfgReadsAndWritesTheAdapterSettingsOfAConfigFile()
		{
			string path = CopyExample("AdapterConfig.xml");
			Assert.Equal(0, Host.Program.Main(new[] { "adapter-cfg", path, "set", "DefaultModulePath", @"D:\Other.dll" }));
			Assert.Equal(0, Host.Program.Main(new[] { "adapter-cfg", path, "set-bool", "ShowRunTimeErrors", "false" }));
			bool read;
			// Reads the saved file back through the engine, so the checks see what the two jobs
			// wrote rather than cached state.
			var file = Host.Program.Engine.ReadPropertyObjectFile(path, out read, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			var cfg = new NationalInstruments.TestStand.SeqEdit.Support.AdapterCfg(file);
			Assert.Equal(@"D:\Other.dll", cfg.GetString("DefaultModulePath"));
			Assert.False(cfg.GetBool("ShowRunTimeErrors"));
			// The expected order puts Second before First.
			Assert.Equal(new[] { @"C:\Modules\Second.dll", @"C:\Modules\First.dll" }, cfg.GetStringArray("RecentPaths"));
			File.Delete(path);
		}

		// The selected steps a command applies to.
		class Selection : ArrayList, ISelectedObjects
		{
			public ISelectedObjects GetCopy()
			{
				Selection copy = new Selection();
				copy.AddRange(this);
				return copy;
			}
		}

		static Step FirstStep(string path)
		{
			SequenceFile file = Host.Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			// The first step of the Main group of MainSequence. The tests expect it to start with
			// run mode Skip and precondition "Locals.x > 40".
			return file.GetSequenceByName("MainSequence").GetStep(0, StepGroups.StepGroup_Main);
		}

		[Fact]
		public void PropertyValueChangeCommandSetsUndoesAndRedoesTheValueOnEachSelectedStep()
		{
			string path = CopyExample("Steps.seq.xml");
			Step step = FirstStep(path);
			Selection selection = new Selection { step };
			var command = new PropertyValueChangeCommand(selection, new StepRunModePropertySpecifier(), "Pass");
			// Clearing the caller's list before Do shows that the command keeps its own copy of
			// the selection.
			selection.Clear();
			Assert.True(command.Do());
			Assert.Equal("Pass", step.RunMode);
			command.Undo();
			Assert.Equal("Skip", step.RunMode);
			command.Do();
			Assert.Equal("Pass", step.RunMode);
			File.Delete(path);
		}

		[Fact]
		public void AnUndoItemAlreadyOnAStackJoinsAnotherThroughAProxyThatUndoesOnTheFirst()
		{
			string path = CopyExample("Steps.seq.xml");
			Step step = FirstStep(path);
			Engine engine = Host.Program.Engine;
			// The creator records the precondition edit made between BeginEdit and EndEdit as one
			// undo item.
			UndoItemCreator creator = engine.NewUndoItemCreator(EditKinds.editKind_Data, step.Sequence.SequenceFile.AsPropertyObjectFile(), "Precondition");
			creator.BeginEdit(step.AsPropertyObject());
			step.Precondition = "True";
			creator.EndEdit();
			IUndoItem item = creator.CreateAndPostUndoItem(1);
			UndoStack first = engine.NewUndoStack(), second = engine.NewUndoStack();
			ProxyUndoItem.AddToStackCreatingProxyIfNecessary(first, item);
			// The item is already on the first stack, so the second stack is expected to get a
			// ProxyUndoItem wrapping it instead of the item itself.
			ProxyUndoItem.AddToStackCreatingProxyIfNecessary(second, item);
			Assert.Same(item, first.UndoItems[0]);
			Assert.IsType<ProxyUndoItem>(second.UndoItems[0]);
			second.UndoItems[0].Undo();
			Assert.Equal("Locals.x > 40", step.Precondition);
			// Undoing through the proxy undoes the original item, so the original can no longer
			// undo.
			Assert.False(item.CanUndo);
			File.Delete(path);
		}

		[Fact]
		public void CancellingTheStepSettingsDialogRestoresTheStep()
		{
			string path = CopyExample("Steps.seq.xml");
			// Cancel (exit 1) after changing the run mode must leave Skip in the file.
			Assert.Equal(1, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mCancelButton", dialog =>
				Assert.True(SeqEditSupportJobsTests.Find<TSComboBox>(dialog, "mRunMode").SetControlValue("Fail"))));
			Assert.Contains("value=\"Skip\"", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void GotoLocationFindsTheBoundControlsOfThePanelAndOfItsModelessForm()
		{
			string path = CopyExample("Steps.seq.xml");
			Assert.Equal(1, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mCancelButton", dialog =>
			{
				Host.StepExpressionsPanel panel = SeqEditSupportJobsTests.Find<Host.StepExpressionsPanel>(dialog, "mStepSettingsPanel_0");
				Assert.Same(SeqEditSupportJobsTests.Find<TSExprTextBox>(panel, "mPrecondition"), panel.FindLocation("TS.PreCond", PropertyObjectElements.PropertyObjectElements_Value).Control);
				TSExprTextBox loopWhile = (TSExprTextBox)panel.FindLocation("TS.LoopWhile", PropertyObjectElements.PropertyObjectElements_Value).Control;
				// A property path with no bound control gives null, not an exception.
				Assert.Null(panel.FindLocation("TS.StatusExpr.Missing", PropertyObjectElements.PropertyObjectElements_Value));
				// The looping button opens the modeless form that holds the loop-while box, which
				// FindLocation already found before the form showed.
				SeqEditSupportJobsTests.Find<TSButton>(panel, "mLooping").PerformClick();
				StepSettingsForm form = (StepSettingsForm)loopWhile.FindForm();
				Assert.True(form.IsVisibleToUser);
				Assert.Equal("RunState.LoopIndex < 3", loopWhile.Text);
				form.Close();
				Assert.False(form.IsVisibleToUser);
			}));
			File.Delete(path);
		}

		[Fact]
		public void TheFloatingErrorListShowsARowAnErrorSizesToThemAndHidesOnEscape()
		{
			TSImages.Initialize(Host.Program.Engine);
			using (var parent = new ParametricSweepParametersUserControl())
			using (var list = new NationalInstruments.TestStand.SeqEdit.SeqEditSupport.FloatingErrorList(parent))
			{
				var errors = new System.Collections.Generic.List<SweepLoopUtilities.SweepErrorInfo>
				{
					new SweepLoopUtilities.SweepErrorInfo("No values", "The parameter has no values.", "", 0, SweepErrorType.kWarning),
					new SweepLoopUtilities.SweepErrorInfo("Bad start", "The start is not a number.", "StartExpr", 1, SweepErrorType.kError),
				};
				list.ClearList();
				list.UpdateItemsInList(errors, null, "Seq[\"MainSequence\"].Main[\"Sweep\"]");
				var grid = (System.Windows.Forms.DataGridView)list.Controls.Find("mErrorList", true)[0];
				// Column 1 shows each error's first constructor text, and Tag keeps the error
				// object itself.
				Assert.Equal(new object[] { "No values", "Bad start" }, grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells[1].Value).ToArray());
				Assert.Same(errors[1], grid.Rows[1].Tag);
				list.Show();
				// The list is expected to be as tall as its rows need, but never taller than the
				// parent's property panel.
				Assert.Equal(Math.Min(parent.PropertyPanelControl.Height, list.GetHeightForItems()), list.Height);
				// The private key handler is called through reflection with Escape, which must
				// hide the list.
				list.GetType().GetMethod("ErrorList_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(list, new object[] { grid, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Escape) });
				Assert.False(list.Visible);
			}
		}

		[Fact]
		public void EnablingTestVectorsIsUndoneToTheStepsEarlierValueEvenWhenItHadNone()
		{
			string path = CopyExample("Loops.seq.xml");
			SequenceFile file = Host.Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			// The file is deleted right after loading. The command works on the loaded object, not
			// on disk.
			File.Delete(path);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			Step step = Enumerable.Range(0, sequence.GetNumSteps(StepGroups.StepGroup_Main)).Select(i => sequence.GetStep(i, StepGroups.StepGroup_Main)).Single(s => s.Name == "Parametric");
			var command = new EnableDisableTestVectorCommand(file, "MainSequence", step.UniqueStepId, new byte[] { 1, 0, 1 });
			Assert.True(command.Do());
			Assert.Equal(new byte[] { 1, 0, 1 }, step.AsPropertyObject().GetValBinary("EnabledTestVectors", 0));
			command.Undo();
			// No array was saved before: the step gets its empty string back.
			Assert.Equal("", step.AsPropertyObject().GetValString("EnabledTestVectors", 0));
			Assert.False(command.IncrementsChangeCount);
		}
	}
}
