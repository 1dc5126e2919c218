// SeqEdit/Support part 2: the loop, record, configurable, path-input and additional-results steps. Each job
// runs the way the engine reaches it (the edit substep with a change count, or the OnNew substep) on the named
// step of MainSequence in a sequence file, saves the file when the step changed and prints "modified" or
// "unchanged". sweep-table: the parametric sweep's parameters as the editor's pane, whose button opens the
// test-vectors table. Their rows are in Jobs.cs; examples/Host/files/Loops.seq.xml has a step for each.
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public static class SweepHost
	{
		public static int Run(Engine engine, string job, string path, string stepName)
		{
			SequenceFile file;
			Step step = Program.OpenStep(engine, path, stepName, out file);
			object token;
			SequenceContext context = engine.NewEditContext(step.AsPropertyObject(), null, out token);
			int before = file.ChangeCount, changeCount = before;
			bool modified;
			switch (job)
			{
				case "sweep-loop": SimpleStepSettingsPanelDialog.SweepLoopSettingsPanel_EditStep(context, ref changeCount); break;
				case "parametric-sweep": SimpleStepSettingsPanelDialog.ParametricSweepSettingsPanel_EditStep(context, ref changeCount); break;
				case "stream-loop": SimpleStepSettingsPanelDialog.StreamLoopSettingsPanel_EditStep(context, ref changeCount); break;
				case "configurable-step": SimpleStepSettingsPanelDialog.ConfigurableStepSettingsPanel_EditStep(context, ref changeCount); break;
				case "csv-input": NewCsvFileInputRecordStreamSettingsDialog.EditStep(context, ref changeCount); break;
				case "csv-output": NewCsvFileOutputRecordStreamSettingsDialog.EditStep(context, ref changeCount); break;
				case "write-record": WriteRecordSettingsDialog.EditStep(context, ref changeCount); break;
				case "new-sweep": ParametricSweepParametersUserControl.OnNewSweepLoopStep(context); changeCount++; break;
				case "path-input":
					// The step type's panel in the step settings dialog, as the editor hosts a step type's own panel.
					NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
					using (var dialog = new SimpleStepSettingsPanelDialog(context, false, changeCount, stepName, new PathInputStepTypeSettingsPanel(), SimpleStepSettingsPanelDialog.AllowedSizing.GrowXY, 0))
						changeCount = dialog.EditStep();
					break;
				case "sweep-table":
					// The parametric sweep's parameters panel as the editor's step pane holds it, with the application, whose
					// test-vectors window the panel's button opens (the engine's edit substep gives the panel no application).
					NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
					var parameters = new ParametricSweepParametersSettingsPanel();
					using (var dialog = new SimpleStepSettingsPanelDialog(context, false, changeCount, stepName, parameters, SimpleStepSettingsPanelDialog.AllowedSizing.GrowXY, 0))
					{
						parameters.TSApplication = new HostApplication(engine);
						// The panel offers the button only in the editor's process; the host is the editor here.
						foreach (Control control in parameters.Controls)
							if (control is ParametricSweepParametersUserControl)
								((ParametricSweepParametersUserControl)control).DisableTestVectorButton = false;
						parameters.RefreshAppearance();
						changeCount = dialog.EditStep();
					}
					break;
				case "additional-results":
					bool cancelled;
					if (AdditionalResultsSettingsDialog.Display(null, engine, step, false, 0, out cancelled) && !cancelled)
						changeCount++;
					break;
				default: throw new ArgumentException("unknown step job: " + job);
			}
			modified = changeCount != before;
			if (modified)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			Console.WriteLine(modified ? "modified" : "unchanged");
			return 0;
		}
	}
}
