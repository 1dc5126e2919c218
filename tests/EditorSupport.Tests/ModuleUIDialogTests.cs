using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>The module-call dialogs' jobs, opened from the host on a sequence file the test writes.</summary>
	public class ModuleUIDialogTests
	{
		// A class for the .NET module call to name.
		public class Calculator
		{
			public static double Add(double a, double b) { return a + b; }
		}

		// A sequence file with one step of the adapter; `sdata` is the module's TS.SData.
		static string SequenceFile(string adapter, string sdata)
		{
			string path = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N") + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Main\" type=\"Container\">" +
				"<Prop name=\"Call\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"TS\" type=\"Container\">" +
				"<Prop name=\"AdapterKeyName\" type=\"String\" value=\"" + adapter + "\"/><Prop name=\"SData\" type=\"Container\">" + sdata + "</Prop></Prop></Prop>" +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			return path;
		}

		// Runs a module job; once its dialog shows, clicks the named button on it.
		static int RunAndClick(string job, string path, string button)
		{
			var watcher = new Thread(() =>
			{
				Form dialog = null;
				while (dialog == null)
				{
					Thread.Sleep(200);
					foreach (Form form in Application.OpenForms)
						dialog = form;
				}
				dialog.Invoke((Action)(() => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick()));
			});
			watcher.IsBackground = true;
			watcher.Start();
			int result = Host.ModuleHost.Run(Host.Program.Engine, job, path, "Call");
			watcher.Join();
			return result;
		}

		[Fact(Skip = "The dialog's edit context needs the step's Locals from the engine stand-in; see the ModuleUI issue note.")]
		public void DotNetModuleDialogOpensOnAStepCallingARealAssemblyAndKeepsItsModule()
		{
			string path = SequenceFile("DotNet Adapter", "<Prop name=\"AssemblyPath\" type=\"String\" value=\"" + typeof(Calculator).Assembly.Location + "\"/>" +
				"<Prop name=\"ClassName\" type=\"String\" value=\"" + typeof(Calculator).FullName + "\"/>");
			Assert.Equal(0, RunAndClick("dotnet-module", path, "mOKButton"));
			string text = File.ReadAllText(path);
			Assert.Contains(typeof(Calculator).FullName, text);
			File.Delete(path);
		}
	}
}
