using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EditorSupport.Tests
{
	/// <summary>Answers the file dialog the engine stand-in shows (under Mono its window is an open Form named DialogForm).</summary>
	static class FileDialogs
	{
		/// <summary>Types the path into the next file dialog and accepts it (a folder dialog keeps the folder it starts on), or cancels it when the path is null.</summary>
		public static void Answer(string path)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
				if (dialog == null)
					return;
				timer.Dispose();
				ComboBox name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				if (path != null && name != null)
					name.Text = path;
				((Button)(path != null ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
			};
			timer.Start();
		}

		internal static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}
	}
}
