// The step-settings job: the engine's edit substep for a step, with a custom step-type tab whose
// text boxes edit the step's precondition and post-expression. Waits for SeqEdit/Support to come
// into the build (see Host.csproj); its row is then: Row("step-settings", "<sequence file> <step>", StepSettings).
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public class StepExpressionsTab : StepTypeEditPanelTabInfo
	{
		public override StepSettingsPanel CreatePanel()
		{
			StepTypeSettingsPanel panel = new StepTypeSettingsPanel();
			panel.Controls.Add(new TSExprTextBox { Name = "mPostExpression", Dock = DockStyle.Top, PropertySpecifier = new StepPostExpressionPropertySpecifier() });
			panel.Controls.Add(new TSExprTextBox { Name = "mPrecondition", Dock = DockStyle.Top, PropertySpecifier = new StepPreconditionPropertySpecifier() });
			return panel;
		}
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
	}
}
