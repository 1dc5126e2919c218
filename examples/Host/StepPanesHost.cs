// The step-type panes of the IO session and Run GVI Asynchronously steps, each in a step settings dialog on one step of a
// sequence file, as a step type's edit tab holds it: create-session, close-session, nxg-gvi, python-pane (the Python
// module pane). The file is saved when the dialog changed the step. nxg-gvi-specify: the GVI's module dialog through a
// temporary step (specifyGVI).
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationUI;
using NationalInstruments.TestStand.LVNXGStepTypesUI;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public static class StepPanesHost
	{
		// A step settings panel around one step-type control.
		sealed class HostedPanel : StepSettingsPanel
		{
			readonly Action<StepSettingsPanel> initialize;
			readonly Action<RefreshReasons> refresh;

			public HostedPanel(Control control, Action<StepSettingsPanel> initialize, Action<RefreshReasons> refresh)
			{
				this.initialize = initialize;
				this.refresh = refresh;
				Size = control.Size;
				control.Dock = DockStyle.Fill;
				Controls.Add(control);
			}

			protected override void Initialize()
			{
				base.Initialize();
				initialize(this);
			}

			protected override void RefreshContents(RefreshReasons refreshReason)
			{
				base.RefreshContents(refreshReason);
				refresh(refreshReason);
			}
		}

		static StepSettingsPanel Pane(string job)
		{
			switch (job)
			{
				case "create-session":
					var create = new CreateSessionStepSettingsPane();
					return new HostedPanel(create, p => create.Initialize(p, Mode.CreateAndApplyConfiguration, false), r => create.RefreshContents(r));
				case "close-session":
					var close = new CloseSessionStepSettingsPane();
					return new HostedPanel(close, p => close.Initialize(p), r => close.RefreshContents(r));
				case "python-pane":
					// The Python step's module pane, as the editor's Module tab holds it: its buttons open the modeless forms.
					return new ModuleUI.StepPythonModuleSettingsCtrl();
				default:
					var gvi = new NI_LVNXG_RunGVIAsynchronouslyControl();
					return new HostedPanel(gvi, p => gvi.Initialize(p), r => gvi.RefreshContents(r));
			}
		}

		public static int Run(Engine engine, string job, string path, string stepName)
		{
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			Step step = Program.FindStep(sequence, stepName);
			if (job == "python-pane")
				Program.CheckAdapter(step, "Python Adapter");
			// The editor fills the engine's images in at start, and gives the module panes' enumerations their engine.
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
			EnumerationInfoHelper.Engine = engine;
			int changeCount = 0;
			if (job == "nxg-gvi-specify")
			{
				changeCount = NI_LVNXG_RunGVIAsynchronouslyControl.SpecifyGVI_Internal(engine, sequence, step.AsPropertyObject(), false) ? 1 : 0;
				Console.WriteLine(sequence.GetNumSteps(StepGroups.StepGroup_Main));
			}
			else
			{
				object editToken;
				SequenceContext context = engine.NewEditContext(step.AsPropertyObject(), null, out editToken);
				using (var dialog = new SimpleStepSettingsPanelDialog(context, false, changeCount, stepName, Pane(job), SimpleStepSettingsPanelDialog.AllowedSizing.GrowXY, 0))
					changeCount = dialog.EditStep();
			}
			if (changeCount > 0)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			return changeCount > 0 ? 0 : 1;
		}
	}
}
