// The step-settings job: the engine's edit substep for a step, with a custom step-type tab whose
// text boxes edit the step's precondition and post-expression; and the attributes job. They wait
// for SeqEdit/Support to come into the build (see Host.csproj); their rows are then
// Row("step-settings", "<sequence file> <step>", StepSettings) and Row("attributes", "<file> <lookup>", Attributes).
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
	}
}
