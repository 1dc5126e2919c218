// The variables job: the variables view at edit time over the first sequence of a sequence file (its locals and
// parameters, the file globals, the station globals). The host answers the view's questions: a file may be edited
// unless the job is read-only; an edited file is saved; a setting the view keeps goes into the user interface's
// configuration file.
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace Host
{
	public class VariablesViewHost : Form
	{
		public readonly VariablesViewNet View = new VariablesViewNet { Dock = DockStyle.Fill };
		public readonly SequenceFile File;
		public readonly List<string> Events = new List<string>();

		public VariablesViewHost(string path, bool readOnly)
		{
			Text = "Variables";
			Width = 700;
			Height = 450;
			Controls.Add(View);
			File = Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			View.CanEditFile += e => e.AllowEdit = !readOnly;
			View.EditingFile += e =>
			{
				e.AllowEdit = !readOnly;
				Events.Add("EditingFile " + e.EditKind);
			};
			View.FileEdited += e =>
			{
				Events.Add("FileEdited " + e.EditKind);
				e.File.IncChangeCount();
				e.File.WriteFile(WriteFileFormat.CurrentVersion);
			};
			View.UpdateTSConfigurationFile += e =>
			{
				Events.Add("UpdateTSConfigFile " + e.LookupString);
				PropertyObjectFile config = Program.Engine.GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_UserInterface);
				config.Data.SetValString(e.LookupString, e.TSPropertyOptions, e.TSPropertyData);
				config.WriteFile(WriteFileFormat.CurrentVersion);
			};
			object editToken;
			PropertyObject root = Program.Engine.NewEditContext(File.GetSequence(0).AsPropertyObject(), null, out editToken).AsPropertyObject();
			((IVariablesViewNet)View).Initialize(root, Program.Engine, null, null, null, "Variables");
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			((IVariablesViewNet)View).Cleanup();
			base.OnFormClosed(e);
		}
	}
}
