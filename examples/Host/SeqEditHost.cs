// SeqEdit/Support jobs. step-settings: the engine's edit substep for a step, with a custom step-type
// tab whose text boxes and check box edit the step's precondition, post-expression and failure option;
// attributes: the attributes dialog on an object of a file; save-as: a sequence file saved through its
// file holder. Their rows are in Jobs.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public class StepExpressionsTab : StepTypeEditPanelTabInfo
	{
		public override StepSettingsPanel CreatePanel()
		{
			StepTypeSettingsPanel panel = new StepExpressionsPanel();
			panel.Controls.Add(new TSCheckBox { Name = "mFailCausesSequenceFail", Text = "Step failure causes sequence failure", Dock = DockStyle.Top, PropertySpecifier = new StepStepFailCausesSequenceFailPropertySpecifier() });
			panel.Controls.Add(new TSExprTextBox { Name = "mPostExpression", Dock = DockStyle.Top, PropertySpecifier = new StepPostExpressionPropertySpecifier() });
			panel.Controls.Add(new TSExprTextBox { Name = "mPrecondition", Dock = DockStyle.Top, PropertySpecifier = new StepPreconditionPropertySpecifier() });
			return panel;
		}
	}

	// Refreshes its bound controls from the step, as the editor's panels do through their user controls.
	public class StepExpressionsPanel : StepTypeSettingsPanel
	{
		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			ForEachControl(delegate(Control control)
			{
				TSExprTextBox expr = control as TSExprTextBox;
				if (expr != null)
					expr.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
				IPropertyBindable bindable = control as IPropertyBindable;
				if (bindable != null)
					bindable.RefreshControlValue();
				return true;
			});
		}
	}

	// The application and the document a file holder asks for: the members the file holders, source
	// control and the save-format prompts call; the others are not called by the jobs.
	public class HostApplication : ITSApplication, ITSDocument
	{
		readonly Engine engine;
		readonly AxApplicationMgr manager = new AxApplicationMgr();
		public ITSFileHolder FileHolder { get; set; }

		public HostApplication(Engine engine) { this.engine = engine; }
		public Engine Engine { get { return engine; } }
		public AxApplicationMgr ApplicationManager { get { return manager; } }
		public string MessageBoxCaption { get { return "Host"; } }
		public Form TopLevelForm { get { return null; } }
		public bool AllowEditingOfReadOnlyFiles { get { return false; } }
		public bool IgnoreUIMsg_RefreshWindows { get; set; }
		public ITSFileHolder WorkspaceFileHolder { get { return null; } }
		public ITSFileHolder GetFileHolder(string fullpath) { return FileHolder != null && string.Equals(FileHolder.FileObject.Path, fullpath, StringComparison.OrdinalIgnoreCase) ? FileHolder : null; }
		public ITSFileHolder GetFileHolder(int fileId) { return FileHolder; }
		public SequenceFile GetLoadedSequenceFile(string fullPath) { return null; }
		public List<ITSFileHolder> AllFileHolders { get { return new List<ITSFileHolder> { FileHolder }; } }
		public UndoStack UndoStack { get { return null; } }
		public void RefreshWorkspaceView(bool refreshSCCStateOnly) { }
		public void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags) { }
		public void RefreshForAddUsedTypes(ITSFileHolder fileHolder) { }
		public void RefreshViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags) { }
		public void UpdateCaption() { Console.WriteLine(FileHolder.GetCaption(true)); }
		public void OnPathChangedBySaveAs(string originalPath) { Console.WriteLine(originalPath + " -> " + FileHolder.FileObject.Path); }
		public void RefreshForFileUnlock() { }

		public void CheckToLoadModifiedDiskFiles() { throw new NotSupportedException(); }
		public void AddStandardClipboardMenuItems(ArrayList menuItems) { throw new NotSupportedException(); }
		public int NumberOfExecutions { get { return 0; } }
		public int NumberOfExecutionsRunning { get { return 0; } }
		public int NumberOfExecutionsPaused { get { return 0; } }
		public int NumberOfExecutionsStopped { get { return 0; } }
		public void NotifyTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file) { }
		public Shortcut ResolveShortcut(string commandName) { return Shortcut.None; }
		public void DropFile(DragEventArgs e) { throw new NotSupportedException(); }
		public void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record, ParameterizedInputRecordStream inputStream, ParametricSweepParametersUserControl sweepLoopParametersUserControl, TestVectorsTableLocationsDetail testVectorsTableLocationsDetail) { throw new NotSupportedException(); }
		public void UpdateForChangedType(PropertyObject type) { }
		public void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file) { }
	}

	public static partial class Program
	{
		// Opens the dialog on the named step of the file's MainSequence; saves the file when the dialog changed the step.
		static int StepSettings(string[] a)
		{
			SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			Step step = null;
			for (int i = 0; i < sequence.GetNumSteps(StepGroups.StepGroup_Main); i++)
				if (sequence.GetStep(i, StepGroups.StepGroup_Main).Name == a[1])
					step = sequence.GetStep(i, StepGroups.StepGroup_Main);
			object editToken;
			SequenceContext context = Engine.NewEditContext(step.AsPropertyObject(), null, out editToken);
			int changeCount = 0;
			using (var dialog = new SimpleStepSettingsPanelDialog(context, false, changeCount, a[1], new StepExpressionsTab().CreatePanel(), SimpleStepSettingsPanelDialog.AllowedSizing.GrowXY, 0))
				changeCount = dialog.EditStep();
			if (changeCount > 0)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			Console.WriteLine(step.AsPropertyObject().GetValString("TS.PreCond", 0));
			return changeCount > 0 ? 0 : 1;
		}

		// Shows the attributes of the object at the lookup string in the file's data; saves the file when they changed.
		static int Attributes(string[] a)
		{
			bool read, cancelled, modified;
			PropertyObjectFile file = Engine.ReadPropertyObjectFile(a[0], out read, TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			PropertyObject obj = file.Data.GetPropertyObject(a[1], 0);
			AttributesDialog.Display(Engine, obj, file, a[1], 0, out cancelled, out modified);
			if (modified)
				file.WriteFile(WriteFileFormat.CurrentVersion);
			return cancelled ? 1 : 0;
		}

		// Saves a sequence file under a new path through its file holder, as the editor's Save As does.
		static int SaveAs(string[] a)
		{
			SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			HostApplication app = new HostApplication(Engine);
			SeqFileHolder holder = new SeqFileHolder(new AxSequenceFileViewMgr { SequenceFile = file }, app, app, file);
			app.FileHolder = holder;
			bool cancelled;
			bool written = holder.WriteFile(a[1], WriteFileFormat.CurrentVersion, out cancelled);
			Console.WriteLine(holder.GetCaption(true));
			return written ? 0 : 1;
		}
	}
}
