// SeqEdit/Support jobs. step-settings: the engine's edit substep for a step, with a custom step-type
// tab of its expressions, an options tab of its standard settings in the styled controls and a tab of
// them in a property panel; attributes: the attributes dialog on an object of a file; seqedit-variables:
// the editor's variables views; save-as: a sequence file saved through its file holder. Their rows are
// in Jobs.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace Host
{
	// A custom step-type tab: the step's expressions in expression boxes, and a button that opens the
	// step's looping in a modeless form.
	public class StepExpressionsTab : StepTypeEditPanelTabInfo
	{
		public override StepSettingsPanel CreatePanel()
		{
			StepExpressionsPanel panel = new StepExpressionsPanel();
			TSButton looping = new TSButton { Name = "mLooping", Text = "Looping..." };
			looping.Click += delegate { panel.ShowLooping(); };
			BoundPanel.Stack(panel, looping,
				new TSLabel { Text = "Precondition" }, new TSExprTextBox { Name = "mPrecondition", PropertySpecifier = new StepPreconditionPropertySpecifier() },
				new TSLabel { Text = "Pre-expression" }, new TSExprTextBox { Name = "mPreExpression", PropertySpecifier = new StepPreExpressionPropertySpecifier() },
				new TSLabel { Text = "Post-expression" }, new TSExprTextBox { Name = "mPostExpression", PropertySpecifier = new StepPostExpressionPropertySpecifier() },
				new TSLabel { Text = "Status expression" }, new TSExprTextBox { Name = "mStatusExpression", PropertySpecifier = new StepStatusExpressionPropertySpecifier() });
			return panel;
		}
	}

	public class StepExpressionsPanel : StepTypeSettingsPanel
	{
		int loopForm;

		protected override void Initialize()
		{
			base.Initialize();
			loopForm = NewModelessForm("Looping", typeof(StepLoopPanel));
		}

		public void ShowLooping()
		{
			ShowForm(loopForm);
		}

		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			BoundPanel.Refresh(this);
			RefreshModelessForm(loopForm);
		}

		protected override void RegisterForGotoLocation()
		{
			BoundPanel.Register(this);
		}
	}

	// The step's looping, in the modeless form of the expressions tab.
	public class StepLoopPanel : StepSettingsPanel
	{
		public StepLoopPanel()
		{
			Size = new System.Drawing.Size(400, 110);
			TSComboBox loopType = new TSComboBox { Name = "mLoopType", Style = ComboBoxStyles.DropDownList, PropertySpecifier = new StepLoopTypePropertySpecifier() };
			loopType.Initialize(EnumerationInfo.GetStepLoopTypes());
			BoundPanel.Stack(this, new TSLabel { Text = "Loop type" }, loopType,
				new TSLabel { Text = "Loop while" }, new TSExprTextBox { Name = "mLoopWhile", PropertySpecifier = new StepLoopWhileExpressionPropertySpecifier() });
		}

		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			BoundPanel.Refresh(this);
		}

		protected override void RegisterForGotoLocation()
		{
			BoundPanel.Register(this);
		}
	}

	// The standard settings in the styled controls: run mode, post action with its target step,
	// failure and run-time-error options, mutex, a report path resolved through the engine (an error
	// icon blinks beside it when the file is missing), the remote host, and a button that evaluates the
	// precondition and shows the result in a toast.
	public class StepOptionsPanel : SimpleStepSettingsPanelTab
	{
		readonly PathControl report = new PathControl { Name = "mReportPath", PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("ReportPath") };
		readonly RemoteHostControl remoteHost = new RemoteHostControl { Name = "mRemoteHost", Height = 52 };
		readonly TSButton check = new TSButton { Name = "mCheckPrecondition", Text = "Check precondition", Dock = DockStyle.Bottom };

		public ToastMessageControl Toast { get; private set; }

		public StepOptionsPanel() : base("Options", 0)
		{
			Size = new System.Drawing.Size(752, 460);
			TSComboBox runMode = new TSComboBox { Name = "mRunMode", Style = ComboBoxStyles.DropDownList, PropertySpecifier = new StepRunModePropertySpecifier() };
			runMode.Initialize(EnumerationInfo.GetRunModes());
			TSComboBox passAction = new TSComboBox { Name = "mPassAction", Style = ComboBoxStyles.DropDownList, PropertySpecifier = new StepPassActionPropertySpecifier() };
			passAction.Initialize(EnumerationInfo.GetPostActionValues());
			TSGroupBox mutex = new TSGroupBox { Name = "mMutexGroup", Text = "Synchronization", Height = 70 };
			BoundPanel.Stack(mutex, new TSCheckBox { Name = "mUseMutex", Text = "Use lock", PropertySpecifier = new StepUseMutexPropertySpecifier() },
				new TSExprTextBox { Name = "mMutexName", PropertySpecifier = new StepMutexNameOrRefExprPropertySpecifier() });
			// The browse-for-computer button (kind 1000) was in the control's saved designer state, which the plain .resx lacks.
			remoteHost.RemoteHostExprTextBox.Buttons.Insert(-1, 1000);
			remoteHost.RemoteHostExprTextBox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("RemoteHost");
			remoteHost.SpecifyByExprCheckBox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("RemoteHostByExpr");
			report.UpdateErrorProvider += delegate(ref string error) { if (report.AbsolutePath.Length == 0) error = "Report file not found"; };
			check.Click += delegate { ShowPrecondition(); };
			Controls.Add(check);
			BoundPanel.Stack(this,
				new TSLabel { Text = "Run mode" }, runMode,
				new TSLabel { Text = "On pass" }, passAction, new StepListComboBox { Name = "mPassTarget", PropertySpecifier = new StepPassActionTargetByExprPropertySpecifier() },
				new TSCheckBox { Name = "mFailCausesSequenceFail", Text = "Step failure causes sequence failure", PropertySpecifier = new StepStepFailCausesSequenceFailPropertySpecifier() },
				new TSRadioButton { Name = "mIgnoreRTE", Text = "Ignore run-time errors", PropertySpecifier = new StepIgnoreRTEPropertySpecifier() },
				mutex,
				new TSLabel { Text = "Retries" }, new TSTextBox { Name = "mRetries", Numeric = true, PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("Retries") },
				new TSLabel { Text = "Report file" }, report,
				new TSLabel { Text = "Remote host" }, remoteHost);
		}

		void ShowPrecondition()
		{
			PropertyObject context = SelectedSteps.EditManager.EditContext as PropertyObject;
			Toast = new ToastMessageControl(check);
			try
			{
				var expression = new NationalInstruments.TestStand.TSUtils.ExpressionWrapper(Engine);
				expression.Text = context.GetValString("Step.TS.PreCond", 0);
				Toast.Message = expression.Text + " is " + expression.Expression.Evaluate(context, 0).GetValString("", 0);
				Toast.MessageType = MessageType.Information;
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				Toast.Message = e.Message;
				Toast.MessageType = MessageType.Error;
			}
			Toast.Show(this);
		}

		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			((StepListComboBox)Controls.Find("mPassTarget", false)[0]).SetContents(SelectedSteps);
			BoundPanel.Refresh(this);
			remoteHost.RefreshContents(SelectedSteps.EditManager.EditContext as PropertyObject);
		}
	}

	// The step's settings as rows of a property panel, each value edited in the grid through its cell binder.
	public class StepPropertiesPanel : SimpleStepSettingsPanelTab
	{
		readonly PropertyPanelControl grid = new PropertyPanelControl { Name = "mPropertyPanel", Dock = DockStyle.Fill };
		PropertyListPropertyPanelManager manager;

		public StepPropertiesPanel() : base("Properties", 0)
		{
			Size = new System.Drawing.Size(752, 340);
			Controls.Add(grid);
		}

		static PropertyPanelCell Choice(IPropertySpecifier specifier, string description, System.Collections.IEnumerable items)
		{
			ComboBoxPropertyPanelCellBinder cell = new ComboBoxPropertyPanelCellBinder(specifier, description);
			cell.ComboBoxProperties.ComboBoxItems = items;
			return cell;
		}

		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			if (manager == null)
			{
				manager = new PropertyListPropertyPanelManager(grid);
				grid.Columns.GetColumnById(0).Width = 220;
				grid.Columns.GetColumnById(1).Width = 480;
				PropertyPanelCell[] cells = { new ExprTextBoxPropertyPanelCellBinder(new StepPreconditionPropertySpecifier(), "Precondition"),
					Choice(new StepRunModePropertySpecifier(), "Run mode", EnumerationInfo.GetRunModes()),
					new CheckBoxPropertyPanelCellBinder(new StepStepFailCausesSequenceFailPropertySpecifier(), "Step failure causes sequence failure"),
					Choice(new StepResultRecordingOptionPropertySpecifier(), "Result recording", EnumerationInfo.GetResultRecordingOptions()),
					Choice(new StepModuleLoadOptionPropertySpecifier(), "Load option", EnumerationInfo.GetStepModuleLoadOptions()),
					Choice(new StepModuleUnloadOptionPropertySpecifier(), "Unload option", EnumerationInfo.GetStepModuleUnloadOptions()),
					Choice(new StepBatchSyncOptionPropertySpecifier(), "Batch synchronization", EnumerationInfo.GetBatchSynchronizationOptions()),
					Choice(new StepWindowActivationPropertySpecifier(), "Window activation", EnumerationInfo.GetWindowActivationOptions()),
					new CheckBoxPropertyPanelCellBinder(new StepSwitchExecEnabledPropertySpecifier(), "Switching enabled") };
				string[] labels = { "Precondition", "Run mode", "Step failure causes sequence failure", "Result recording", "Load option", "Unload option",
					"Batch synchronization", "Window activation", "Switching enabled" };
				manager.GetProperties += delegate(object sender, PropertyListPropertyPanelManager.GetPropertiesEventArgs e)
				{
					e.PropertyList.Clear();
					for (int i = 0; i < cells.Length; i++)
						manager.AddRow(labels[i], cells[i], i);
				};
			}
			grid.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
			manager.Refresh();
		}
	}

	// Lays the host panels' controls out top to bottom and refreshes them from the step, as the
	// editor's panels do through their user controls.
	public static class BoundPanel
	{
		public static void Stack(Control parent, params Control[] controls)
		{
			for (int i = controls.Length - 1; i >= 0; i--)
			{
				controls[i].Dock = DockStyle.Top;
				parent.Controls.Add(controls[i]);
			}
		}

		public static void Refresh(StepSettingsPanel panel)
		{
			PropertyObject context = panel.SelectedSteps.EditManager.EditContext as PropertyObject;
			foreach (Control control in All(panel))
			{
				if (control is TSExprTextBox)
					((TSExprTextBox)control).Context = context;
				if (control is PathControl)
					((PathControl)control).CurrentSequenceFile = panel.SelectedSteps.EditManager.EditContext.SequenceFile;
				if (control is IPropertyBindable)
					((IPropertyBindable)control).RefreshControlValue();
			}
		}

		// Registers the panel's bound controls so that the editor's goto-location finds them.
		public static void Register(StepSettingsPanel panel)
		{
			foreach (Control control in All(panel))
				if (control is IPropertyBindable)
					panel.RegisterControlForGotoLocation((IPropertyBindable)control);
		}

		static List<Control> All(Control parent)
		{
			List<Control> all = new List<Control>();
			foreach (Control control in parent.Controls)
			{
				all.Add(control);
				if (!(control is IPropertyBindable))
					all.AddRange(All(control));
			}
			return all;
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
		// The editor refreshes its views after an edit: the job's view, if it has one.
		public Action RefreshJobView = delegate { };
		public void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags) { RefreshJobView(); }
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
		// The editor's test-vectors pane as a window over the sweep parameters' panel: the table edits the step
		// through that panel's edit manager, so enabling or disabling vectors changes the step that panel edits.
		public void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record, ParameterizedInputRecordStream inputStream, ParametricSweepParametersUserControl sweepLoopParametersUserControl, TestVectorsTableLocationsDetail testVectorsTableLocationsDetail)
		{
			// The editor's settings that the table and its export dialog read, made with their defaults when missing.
			PropertyObject settings = manager.ConfigFile.Data;
			int keep = (int)PropertyOptions.PropOption_DoNothingIfExists;
			if (!settings.Exists("SweepLoopTableShowTestVectors", 0))
				settings.SetValBoolean("SweepLoopTableShowTestVectors", (int)PropertyOptions.PropOption_InsertIfMissing, true);
			settings.NewSubProperty("SweepLoopTableExportToCSVDialogDirectoryMRUList", PropertyValueTypes.PropValType_String, true, "", keep);
			foreach (string name in new[] { "FileName", "DataTag", "FileOpenMode" })
				settings.NewSubProperty("SweepLoopTableExportToCSVDialog" + name, PropertyValueTypes.PropValType_String, false, "", keep);
			settings.NewSubProperty("SweepLoopTableExportToCSVDialogDefaultApplicationCheck", PropertyValueTypes.PropValType_Boolean, false, "", keep);
			var table = new SweepLoopTableControl { Dock = DockStyle.Fill, SweepLoopStep = sweepLoopStep };
			table.Initialize(this, sweepLoopParametersUserControl.StepSettingsPanel.SelectedSteps.EditManager, sweepLoopParametersUserControl);
			using (Form form = new Form { Name = "mSweepLoopTestVectorsTable", Text = "Test Vectors - " + sweepLoopStep.Name, Width = 900, Height = 500 })
			{
				form.Controls.Add(table);
				form.Shown += delegate
				{
					table.StartGeneratingEditTimeData(record, inputStream, testVectorsTableLocationsDetail == null ? null : testVectorsTableLocationsDetail.SelectedItems);
					table.UpdateTableState();
					table.OnFinishingAddingDynamicPane();
				};
				form.ShowDialog(sweepLoopParametersUserControl.FindForm());
			}
		}
		public void UpdateForChangedType(PropertyObject type) { }
		public void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file) { }
	}

	public static partial class Program
	{
		// Opens the dialog on the named step of the file's MainSequence; saves the file when the dialog changed the step.
		static int StepSettings(string[] a)
		{
			SequenceFile file;
			Step step = Program.OpenStep(Engine, a[0], a[1], out file);
			EnumerationInfoHelper.Engine = Engine;
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(Engine);
			object editToken;
			SequenceContext context = Engine.NewEditContext(step.AsPropertyObject(), null, out editToken);
			int changeCount = 0;
			using (var dialog = new SimpleStepSettingsPanelDialog(context, false, changeCount, a[1], new StepSettingsPanel[] { new StepExpressionsTab().CreatePanel(), new StepOptionsPanel(), new StepPropertiesPanel() }, SimpleStepSettingsPanelDialog.AllowedSizing.GrowXY, 0))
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

		// The editor's variables view over the context of the file's MainSequence (or, with "execution", its
		// execution variables view over the frame of an execution of it), joined to the host's application and the
		// file's holder; at edit time saves the file when the view modified it.
		static int SeqEditVariables(string[] a)
		{
			SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			HostApplication app = new HostApplication(Engine);
			SeqFileHolder holder = new SeqFileHolder(new AxSequenceFileViewMgr { SequenceFile = file }, app, app, file);
			app.FileHolder = holder;
			object editToken;
			int frameId;
			bool execution = a.Length > 1 && a[1] == "execution";
			// An execution's frame holds the execution's values (as the variables row's `running`): the file is left alone.
			PropertyObject root = execution
				? Engine.NewExecution(file, "MainSequence").GetThread(0).GetSequenceContext(0, out frameId).AsPropertyObject()
				: Engine.NewEditContext(file.GetSequenceByName("MainSequence").AsPropertyObject(), null, out editToken).AsPropertyObject();
			VariablesViewColumn[] columns = { new NameColumn(Engine, "Name", 200, true, 0), new ValueColumn("Value", 150, true, 1), new TypeColumn("Type", 120, true, 2), new CommentColumn("Comment", 150, true, 3) };
			Control view = execution ? (Control)new SeqEditExecutionVariablesView(columns, app, root, holder) : new SeqEditVariablesView(columns, app, root, holder);
			view.Name = "mVariablesView";
			app.RefreshJobView = () => ((VariablesViewNet)view).RefreshViews(false);
			view.Dock = DockStyle.Fill;
			using (Form form = new Form { Name = "mSeqEditVariables", Text = "Variables - " + file.Path, Width = 700, Height = 450 })
			{
				form.Controls.Add(view);
				Application.Run(form);
			}
			if (execution)
				return 0;
			if (!holder.IsModified)
				return 1;
			file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			return 0;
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
