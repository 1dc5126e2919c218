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

		// A fresh engine home from examples/Host/files/EngineHome (the adapters' configuration with their MRU lists,
		// the NXG help picture).
		static void EngineHome()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "examples", "Host", "files", "EngineHome")))
				dir = Path.GetDirectoryName(dir);
			string from = Path.Combine(dir, "examples", "Host", "files", "EngineHome");
			string home = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string to = home + file.Substring(from.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
		}

		// A sequence file with one step "Call" of the adapter; `sdata` is the module's TS.SData.
		static string SequenceFile(string adapter, string sdata)
		{
			EngineHome();
			string path = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N") + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Main\" type=\"Container\">" +
				"<Prop name=\"Call\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"TS\" type=\"Container\">" +
				"<Prop name=\"AdapterKeyName\" type=\"String\" value=\"" + adapter + "\"/><Prop name=\"SData\" type=\"Container\">" + sdata + "</Prop></Prop></Prop>" +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			return path;
		}

		// Runs a job; once its dialog shows, lets `act` work on it, then clicks the named button on it. The watcher
		// gives up after 60 s and keeps its failures to itself (a failure on another thread would end the runner).
		static int RunAndClick(Func<int> job, string button, Action<Form> act = null)
		{
			var before = new System.Collections.Generic.List<Form>();
			foreach (Form form in Application.OpenForms)
				before.Add(form);
			var watcher = new Thread(() =>
			{
				try
				{
					Form dialog = null;
					for (int i = 0; i < 300 && dialog == null; i++)
					{
						Thread.Sleep(200);
						foreach (Form form in Application.OpenForms)
							if (!before.Contains(form) && form.IsHandleCreated && form.Visible)
								dialog = form;
					}
					Thread.Sleep(500);
					dialog.Invoke((Action)(() =>
					{
						if (act != null)
							act(dialog);
						((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
					}));
				}
				catch (Exception)
				{
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
			int result = job();
			watcher.Join();
			return result;
		}

		// Runs a module job on a step of examples/Host/files/ModuleDialogs.seq.xml (VI, GVI, Py).
		static int RunAndClick(string job, string step, string button)
		{
			EngineHome();
			string path = SeqEditSupportTests.CopyExample("ModuleDialogs.seq.xml");
			return RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, job, path, step), button);
		}

		[Fact]
		public void DotNetModuleDialogOpensOnAStepCallingARealAssemblyAndKeepsItsModule()
		{
			string path = SequenceFile("DotNet Adapter", "<Prop name=\"AssemblyLocation\" type=\"Number\" value=\"0\"/><Prop name=\"AssemblyPath\" type=\"String\" value=\"" + typeof(Calculator).Assembly.Location + "\"/>" +
				"<Prop name=\"ClassName\" type=\"String\" value=\"" + typeof(Calculator).FullName + "\"/>");
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "dotnet-module", path, "Call"), "mOKButton"));
			string text = File.ReadAllText(path);
			Assert.Contains(typeof(Calculator).FullName, text);
			File.Delete(path);
		}

		[Fact]
		public void LabVIEWModuleDialogOpensOnAVICall()
		{
			Assert.Equal(0, RunAndClick("lv-module", "VI", "mOKButton"));
		}

		[Fact]
		public void PropertyNodeDialogOpensForLabVIEWAndNXGStepsAndCancels()
		{
			Assert.Equal(1, RunAndClick("property-node", "VI", "mCancelButton"));
			Assert.Equal(1, RunAndClick("nxg-property-node", "GVI", "mCancelButton"));
		}

		[Fact]
		public void NXGModuleDialogOpensOnAGVICall()
		{
			Assert.Equal(0, RunAndClick("nxg-module", "GVI", "mOKButton"));
		}

		[Fact]
		public void NXGAdapterDialogSavesTheEarlyAccessSetting()
		{
			EngineHome();
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "nxg-adapter"), "mOKButton",
				dialog => ((CheckBox)dialog.Controls.Find("mEarlyAcessCheckBox", true)[0]).Checked = false));
			string cfg = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME"), "Cfg", "FileType_AdapterConfigFile.xml"));
			Assert.Contains("name=\"_GVIAdp_DisableEarlyAccess\" type=\"Boolean\" value=\"False\"", cfg);
		}

		[Fact]
		public void PythonModuleDialogOpensAndTheAdapterDialogSetsTheAdapter()
		{
			Assert.Equal(0, RunAndClick("python-module", "Py", "mOKButton"));
			var adapter = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonAdapter)Host.Program.Engine.GetAdapterByKeyName("Python Adapter");
			bool before = adapter.DisplayConsoleForInterpreterSessions;
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "python-adapter"), "mOKButton",
				dialog => ((CheckBox)dialog.Controls.Find("mDisplayConsoleForInterpreterSessions", true)[0]).Checked = !before));
			Assert.Equal(!before, adapter.DisplayConsoleForInterpreterSessions);
		}
	}
}
