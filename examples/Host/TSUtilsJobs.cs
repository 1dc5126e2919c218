// The rows of TSUtils, Shared/TSDotNetLib and TSDotNetControls; they join the job table at start (Program.cs).
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;

namespace Host
{
	public static partial class Program
	{
		/// <summary>
		/// Each row pairs a job name and its usage text with a handler that takes the job's
		/// arguments and returns the exit code; every handler here returns 0, except rename, which
		/// returns 1 when the rename reports an error.
		/// </summary>
		static readonly List<Job> TSUtilsJobs = new List<Job>
		{
			Row("path", "<path>...: checks each path, prints its valid form, then the paths as one CSV line", a =>
			{
				// One error variable serves every path; it is printed only for a path that
				// IsValidPath rejects.
				string error;
				foreach (string path in a)
					Console.WriteLine((TSPath.IsValidPath(path, false, out error) ? "valid" : "invalid " + error) + "\t" + TSPath.MakeValidPath(path));
				// Each argument is escaped on its own and the results are joined with commas,
				// giving one line after the per-path lines.
				Console.WriteLine(string.Join(",", Array.ConvertAll(a, p => MiscUtil.CsvEscape(p, false))));
				return 0;
			}),
			Row("delete-confirm", "<text> [multi]: asks before deleting, prints the answer", a =>
			{
				// The dialog runs in multi mode only when a second argument is exactly "multi";
				// any other second argument gives false.
				Console.WriteLine(DeleteDialog.DisplayDeleteDialog(Engine, a[0], a.Length > 1 && a[1] == "multi"));
				return 0;
			}),
			Row("flags", "<sequence file> <lookup>: edits the flags of a property, saves the file if they changed", a =>
			{
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				int status;
				FlagsDialog.Display(Engine, file.AsPropertyObject().GetPropertyObject(a[1], 0), a[1], 0, out status);
				// Only a reported value change raises the change count, giving SaveFileIfModified
				// below a change to save.
				if ((status & (int)DisplayDlgOutputStatus.kiDlgOutputValueChanged) != 0)
					file.AsPropertyObjectFile().IncChangeCount();
				file.AsPropertyObjectFile().SaveFileIfModified(false);
				Console.WriteLine(status + "\t" + file.AsPropertyObject().GetFlags(a[1], 0));
				return 0;
			}),
			Row("wait", "<seconds>: waits that long, or until cancelled", a =>
			{
				// The end time is fixed before the dialog opens and the predicate compares the
				// clock to it, so "2.5" closes the dialog 2.5 s after this line unless it is
				// cancelled first.
				DateTime end = DateTime.Now.AddSeconds(double.Parse(a[0]));
				using (var dialog = new CancellableWaitForSomethingDialog(Engine, "Wait", "Waiting " + a[0] + " s", () => DateTime.Now >= end))
					Console.WriteLine(dialog.ShowDialog());
				return 0;
			}),
			Row("rename", "<sequence file> <old name> <new name> [sequence index]: renames a variable and updates every reference", a =>
			{
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				// The engine's check of the new name, as the variables view makes it on the variable.
				object token;
				bool valid;
				// The name is checked in an edit context over the sequence at the index in the
				// fourth argument, or over the whole file without one; a rejected name throws the
				// engine's message before anything is renamed.
				string invalid = Engine.NewEditContext(a.Length > 3 ? file.GetSequence(int.Parse(a[3])).AsPropertyObject() : file.AsPropertyObject(), null, out token).AsPropertyObject()
					.GetPropertyObject(a[1], 0).ValidateNewName(SmartRenameHelper.GetNameFromQualifiedName(a[2]), false, out valid);
				if (!valid)
					throw new ArgumentException(invalid);
				SmartRename.SmartRenameStatus status;
				IUndoItem undo;
				// -1 stands for no sequence index, the same case in which the check above used the
				// whole file.
				new SmartRename(Engine, file, a.Length > 3 ? int.Parse(a[3]) : -1).FindAndUpdateAllReferences(a[1], a[2], out status, out undo);
				file.AsPropertyObjectFile().SaveFileIfModified(false);
				// Prints the number of updated references, followed by a tab and the message only
				// when an error occurred.
				Console.WriteLine(status.numReferencesUpdated + (status.errorOccurred ? "\t" + status.errorMessage : ""));
				return status.errorOccurred ? 1 : 0;
			}),
			Row("theme", "loads the UI theme (Bin/DefaultSequenceEditorTheme.isl, the user's copy in Cfg/SeqEdit) and shows a form in it", a =>
			{
				string json;
				// The theme comes back as the json text that is printed and then shown in the
				// label.
				UITheme.LoadThemeFile(Engine, out json);
				Console.WriteLine(json);
				using (var form = new Form { Text = "Theme", Width = 360, Height = 140 })
				{
					form.Controls.Add(new Label { Text = json, Dock = DockStyle.Fill, ForeColor = UITheme.TextColor });
					UIStyler.ApplyStyle(form);
					form.ShowDialog();
				}
				return 0;
			}),
		};
	}
}
