// The variables jobs: the variables view over the first sequence of a sequence file (its locals and parameters, the
// file globals, the station globals), at edit time or, running, over the call-stack frame of an execution of it that
// the engine makes. The host answers the view's questions: a file may be edited unless the job is read-only; an
// edited file is saved (a running frame's values are the execution's, so nothing is saved); a setting the view keeps
// goes into the user interface's configuration file.
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.SeqEdit4.SeqEditSupport;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace Host
{
	public class VariablesViewHost : Form
	{
		public readonly VariablesViewNet View;
		public readonly SequenceFile File;
		public readonly List<string> Events = new List<string>();

		public VariablesViewHost(string path, bool readOnly, bool running = false)
		{
			Text = running ? "Execution Variables" : "Variables";
			Width = 700;
			Height = 450;
			View = running ? new ExecutionVariablesViewNet { Dock = DockStyle.Fill } : new VariablesViewNet { Dock = DockStyle.Fill };
			Controls.Add(View);
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(Program.Engine);
			File = Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			View.CanEditFile += e => e.AllowEdit = !readOnly;
			View.EditingFile += e =>
			{
				e.AllowEdit = !readOnly;
				Events.Add("EditingFile " + e.EditKind);
			};
			// As the editor does, the host shows an edit in the view (a variable inserted or deleted has its row made
			// or dropped) and saves the file.
			View.FileEdited += e =>
			{
				Events.Add("FileEdited " + e.EditKind);
				View.RefreshViews(false);
				if (running)
					return;
				e.File.IncChangeCount();
				e.File.WriteFile(WriteFileFormat.CurrentVersion);
			};
			// The host performs the view's shortcuts: Delete (no modifier) deletes the selected variables; Ctrl+X, Ctrl+C and
			// Ctrl+V cut, copy and paste them.
			View.COMKeyDown += (keyValue, state) =>
			{
				// Mono's KeyValue carries the modifiers too.
				Keys key = (Keys)keyValue & Keys.KeyCode;
				if (key == Keys.Delete && state == 0 && View.CanDelete())
					View.DoDelete();
				else if (key == Keys.X && state == 2 && View.CanCut())
					View.DoCut();
				else if (key == Keys.C && state == 2 && View.CanCopy())
					View.DoCopy();
				else if (key == Keys.V && state == 2 && View.CanPaste())
					View.DoPaste();
			};
			View.UpdateTSConfigurationFile += e =>
			{
				Events.Add("UpdateTSConfigFile " + e.LookupString);
				PropertyObjectFile config = Program.Engine.GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_UserInterface);
				config.Data.SetValString(e.LookupString, e.TSPropertyOptions, e.TSPropertyData);
				config.WriteFile(WriteFileFormat.CurrentVersion);
			};
			object editToken;
			int frameId;
			PropertyObject root = running
				? Program.Engine.NewExecution(File, File.GetSequence(0).Name).GetThread(0).GetSequenceContext(0, out frameId).AsPropertyObject()
				: Program.Engine.NewEditContext(File.GetSequence(0).AsPropertyObject(), null, out editToken).AsPropertyObject();
			// A file view manager gives the view the application (its executions, its saved sort order).
			AxApplicationMgr appMgr = new AxApplicationMgr();
			AxSequenceFileViewMgr viewMgr = new AxSequenceFileViewMgr { ApplicationMgr = appMgr, SequenceFile = File };
			((IVariablesViewNet)View).Initialize(root, Program.Engine, appMgr.Executions, viewMgr, null, "Variables");
		}

		// The row the lookup names ("Locals.x"), null if the view shows none.
		public VariablesViewData Find(string lookup)
		{
			VariablesViewData data = View.Root;
			foreach (string name in lookup.Replace("[", ".[").Split('.'))
			{
				VariablesViewData parent = data;
				data = null;
				// An array element's row is named by its index ("Locals.arr[1]"), as the view shows it.
				for (int i = 0; i < parent.GetNumChildren() && data == null; i++)
					if (((VariablesViewData)parent.GetChild(i)).PropertyObject != null && (((VariablesViewData)parent.GetChild(i)).IsArrayElement
						? parent.PropertyObject.GetArrayIndex("", 0, parent.GetChild(i).Index) : ((VariablesViewData)parent.GetChild(i)).PropertyObject.Name) == name)
						data = (VariablesViewData)parent.GetChild(i);
				if (data == null)
					return null;
			}
			return data;
		}

		// Types the value into the row's value cell, or picks it in the cell's list (False or True, an enumerator by name), as a
		// user would; false if there is no such row.
		public bool SetValue(string lookup, string value)
		{
			VariablesViewData data = Find(lookup);
			if (data == null || View.GetColumn(1).GetInputWindow(data) != InputWindowType.DropDownComboBoxInputWindow)
				return data != null && View.GetColumn(1).SetStringValue(data, value, new DragonNet.TIWValueArgs(1));
			object item = data.PropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Boolean ? (object)(bool.Parse(value) ? 1 : 0)
				: System.Array.Find(NationalInstruments.TestStand.TSUtils.PropertyObjectUtilities.ToArray(data.PropertyObject.Enumerators), e => e.Name == value)
				?? throw new System.ArgumentException("no enumerator " + value + " in " + lookup);
			return View.GetColumn(1).SetObjectValue(data, item, new DragonNet.TIWValueArgs(1));
		}

		// Edits the enumerators of the row's enumeration type; on OK the file is saved.
		public DialogResult EditEnumerators(string lookup)
		{
			VariablesViewData data = Find(lookup);
			if (data == null || data.PropertyObject.Type.ValueType != PropertyValueTypes.PropValType_Enum)
				throw new System.ArgumentException(lookup + " is not an enumeration");
			using (EditEnumeratorsDialog dialog = new EditEnumeratorsDialog(data))
			{
				DialogResult result = dialog.ShowDialog(this);
				if (result == DialogResult.OK)
					File.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				return result;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			((IVariablesViewNet)View).Cleanup();
			base.OnFormClosed(e);
		}
	}
}
