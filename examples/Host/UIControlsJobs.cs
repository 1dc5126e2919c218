// The UI controls' rows; they join the job table at start (Program.cs).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit4.SeqEditSupport;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace Host
{
	public static partial class Program
	{
		/// <summary>
		/// The variables and enumerators rows leave loading the file to VariablesViewHost; the
		/// others load it or call the engine themselves.
		/// </summary>
		static readonly List<Job> UIControlsJobs = new List<Job>
		{
			Row("variables", "<file.seq> [readonly|running] [<lookup>=<value>]: the variables of its first sequence, editable unless read-only, or of a frame of an execution of it; given a value, sets it and prints what the view asked", a =>
			{
				// The second argument is a mode only when it holds no "=": "f.seq Locals.x=3" has
				// mode "" and "f.seq readonly Locals.x=3" has "readonly"; a word matching neither
				// mode leaves the view editable.
				string mode = a.Length > 1 && !a[1].Contains("=") ? a[1] : "";
				// The last argument is an edit only when arguments remain after the file and the
				// mode (more than 2 with a mode, more than 1 without); it is split at its first
				// "=" only, so "Locals.s=a=b" sets Locals.s to "a=b".
				string[] edit = a.Length > (mode.Length > 0 ? 2 : 1) ? a[a.Length - 1].Split(new[] { '=' }, 2) : null;
				using (VariablesViewHost host = new VariablesViewHost(a[0], mode == "readonly", mode == "running"))
				{
					if (edit == null)
					{
						// Without an edit, the form runs as the main window until it is closed.
						Application.Run(host);
						return 0;
					}
					// Show returns at once, unlike Application.Run, so the value can be set and
					// read back while the form is open.
					host.Show();
					bool set = host.SetValue(edit[0], edit[1]);
					// Events holds what the view asked the host while the value was set, in the
					// order it asked.
					host.Events.ForEach(Console.WriteLine);
					Console.WriteLine(host.View.Root.PropertyObject.GetValString(edit[0], 0));
					// The exit code is 1 when SetValue found no row or the column did not accept
					// the value.
					return set ? 0 : 1;
				}
			}),
			Row("enum-value", "<file.seq> <lookup of an enumeration in its first sequence, e.g. Locals.color>: edits it, saves on OK", a =>
			{
				TSImages.Initialize(Engine);
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				PropertyObject value = file.GetSequence(0).AsPropertyObject().GetPropertyObject(a[1], 0);
				if (value.Type.ValueType != PropertyValueTypes.PropValType_Enum)
					throw new ArgumentException(a[1] + " is not an enumeration");
				double chosen;
				using (EditEnumValueDialog dialog = new EditEnumValueDialog(value, Engine))
				{
					if (dialog.ShowDialog() != DialogResult.OK)
						return 1;
					// The value chosen when OK closed the dialog (Mono's grid clears its selection as it goes).
					chosen = value.GetValNumber("", 0);
				}
				// The value read while the dialog was open is written back after it closes, and
				// the file is written whether or not the value changed.
				value.SetValNumber("", 0, chosen);
				Console.WriteLine(value.GetValString("", 0));
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				return 0;
			}),
			Row("enumerators", "<file.seq> <lookup of an enumeration in its first sequence>: edits the enumerators of its type, saves on OK, prints them", a =>
			{
				using (VariablesViewHost host = new VariablesViewHost(a[0], false))
				{
					host.Show();
					// Cancel prints nothing and exits 1; on OK EditEnumerators has already saved
					// the file.
					if (host.EditEnumerators(a[1]) != DialogResult.OK)
						return 1;
					// The row is found again after the dialog, so the enumerators printed are
					// those of the edited type.
					foreach (PropertyObject enumerator in PropertyObjectUtilities.ToArray(host.Find(a[1]).PropertyObject.Enumerators))
						Console.WriteLine(enumerator.Name + "=" + enumerator.GetValNumber("", 0));
					return 0;
				}
			}),
			Row("engine-environment", "[<environment file>] [readonly]: configures it, prints its path and whether to restart", a =>
			{
				// path stays null when no file is given; Display may replace it through ref, and
				// the printed path is the one it leaves.
				string path = a.Length > 0 ? a[0] : null;
				bool doRestart;
				TSImages.Initialize(Engine);
				ConfigEngineEnvironmentDialog.Display(Engine, a.Length > 1 && a[1] == "readonly", 0, ref path, out doRestart);
				Console.WriteLine(path);
				Console.WriteLine(doRestart ? "restart" : "no restart");
				return 0;
			}),
			Row("property-loader-csv", ": the decimal point choices of CSV and text files", a =>
			{
				foreach (ComboBoxItem item in CSVandTXTUtility.GetCSVandTXTComboBoxItems(Engine))
					Console.WriteLine(item.ItemIndex + "\t" + item.EnumValue + "\t" + item.DisplayText);
				return 0;
			}),
			Row("property-loader-tables", "group|property <group table> <property table> <table>...: checks the chosen tables against the database's", a =>
			{
				// a[0] == "group" selects group mode, and any other word selects property mode;
				// a[1] and a[2] are the group and property tables, and every argument from the
				// fourth on is a chosen table.
				string error = DatabaseUtility.GetErrorString(Engine, new System.Windows.Forms.ErrorProvider(), new List<string>(a).GetRange(3, a.Length - 3), a[0] == "group", a[1], a[2]);
				// An empty error string means the check passed.
				Console.WriteLine(error.Length == 0 ? "ok" : error);
				return error.Length == 0 ? 0 : 1;
			}),
		};

	}
}
