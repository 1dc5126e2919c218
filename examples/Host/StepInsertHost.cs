// The step-insert job: the palette beside the main steps of a sequence file's first sequence. Picking a step type or
// template inserts the new step at the end and saves the file, if the file may be written.
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace Host
{
	public class StepInsertHost : Form
	{
		public readonly StepInsertCtrlNet Palette = new StepInsertCtrlNet { Dock = DockStyle.Left, Width = 250 };
		public readonly ListBox Steps = new ListBox { Dock = DockStyle.Fill };
		public readonly SequenceFile File;

		public StepInsertHost(string path)
		{
			Text = "Insert Step";
			Width = 600;
			Height = 400;
			Controls.Add(Steps);
			Controls.Add(Palette);
			File = Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			IStepInsertCtrlNet palette = Palette;
			palette.Initialize(Program.Engine, null, StepInsertCtrlNet.PaletteMode.StepTypesAndTemplates);
			palette.SelectedFile = File.AsPropertyObjectFile();
			Palette.CanEditActiveSequenceFile += e => e.CanEdit = e.File != null && !e.File.IsDiskFileReadOnly;
			Palette.InsertStep += e =>
			{
				Sequence sequence = File.GetSequence(0);
				sequence.InsertStep(e.NewStep, sequence.GetNumSteps(StepGroups.StepGroup_Main), StepGroups.StepGroup_Main);
				File.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				ShowSteps();
			};
			ShowSteps();
		}

		void ShowSteps()
		{
			Sequence sequence = File.GetSequence(0);
			Steps.Items.Clear();
			for (int i = 0; i < sequence.GetNumSteps(StepGroups.StepGroup_Main); i++)
				Steps.Items.Add(sequence.GetStep(i, StepGroups.StepGroup_Main).Name);
		}

		// Picks the named step type or template as a double click would; false if the palette does not insert it.
		public bool Pick(string name)
		{
			TreeNode node = Find(Palette, name);
			if (node == null)
				throw new System.ArgumentException("the palette lists no " + name);
			node.TreeView.SelectedNode = node;
			return Palette.InsertSelectedItem();
		}

		static TreeNode Find(Control parent, string name)
		{
			foreach (Control child in parent.Controls)
			{
				TreeNode[] found = child is TreeView ? ((TreeView)child).Nodes.Find(name, true) : new TreeNode[0];
				TreeNode node = found.Length > 0 ? found[0] : Find(child, name);
				if (node != null)
					return node;
			}
			return null;
		}
	}
}
