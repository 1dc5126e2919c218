using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO configuration jobs on a store and a sequence file written into a temporary engine folder.
	/// </summary>
	public class IOConfigJobsTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "iocj" + Guid.NewGuid().ToString("N"));

		public IOConfigJobsTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			File.WriteAllText(Path.Combine(dir, "Cfg", "IOConfigurations.xml"),
				"<IOConfigurationStore><Plugin id=\"dmm\" name=\"DMM\" versions=\"1.0;2.0\" selectedVersion=\"2.0\"/>" +
				"<IOConfiguration name=\"Bench\" pluginId=\"dmm\"><Session logicalName=\"DMM1\" instrumentType=\"DMM\" modelName=\"4071\" location=\"PXI1Slot2\"/></IOConfiguration></IOConfigurationStore>");
			File.WriteAllText(Path.Combine(dir, "a.seq"), "<PropertyObjectFile kind=\"SequenceFile\"><Types><Prop name=\"NI_IOSession\" type=\"Container\" version=\"1.0.0.0\"><Attributes><Prop name=\"SessionData\" type=\"Container\"/></Attributes></Prop></Types>" +
				"<Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Parameters\" type=\"Container\"/><Prop name=\"Locals\" type=\"Container\"/>" +
				"<Prop name=\"Setup\" type=\"Container\"/><Prop name=\"Cleanup\" type=\"Container\"/><Prop name=\"Main\" type=\"Container\">" +
				"<Prop name=\"Create\" type=\"Container\" kind=\"Step\" typeName=\"NI_CreateIOSessionAndApplyIOConfig\"><Prop name=\"TS\" type=\"Container\"/>" +
				"<Prop name=\"StepDescription\" type=\"String\" value=\"\"/><Prop name=\"Adapter\" type=\"String\" value=\"\"/>" +
				"<Prop name=\"IOConfigurations\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype></Prop></Prop>" +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void StepDescriptionNamesTheAppliedConfigurationAndItsSessions()
		{
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, Path.Combine(dir, "a.seq"), "Create", "Bench"));
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, Path.Combine(dir, "a.seq"), "Create", null));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			// The stand-in engine has no resource strings: each line is its symbol; the step's first line names the configuration.
			string[] lines = output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// The second run, without a configuration, describes what the first put into the step.
			// Then the icon: the plug-in names none.
			var description = new[] { "CREATE_SESSION_UPDATED_NAME Bench", "CONFIG_DESC_LINE", "SESSION_DESC_LINE", "IOConfigurationSteps\\NoIOConfigEditorPlugin.ico" };
			Assert.Equal(description.Concat(description), lines);
			Assert.Contains("Bench", File.ReadAllText(Path.Combine(dir, "a.seq")));
		}

		[Fact]
		public void NewCreateSessionStepTakesItsNameAndSessionVariableFromTheConfiguration()
		{
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.IOConfigHost.NewStep(Host.Program.Engine, Path.Combine(dir, "a.seq"), "Create", "Bench"));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			string[] lines = output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal("CREATE_SESSION_UPDATED_NAME Bench", lines[4]);
			Assert.Contains(lines.Skip(5), l => l.Contains("DMM1"));
		}

		[Fact]
		public void SettingsDialogCancelKeepsTheSavedVersion()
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
				dialog.Invoke((Action)(() => dialog.Close()));
			});
			watcher.Start();
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Host.IOConfigHost.Settings(Host.Program.Engine, true);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			watcher.Join();
			Assert.Equal("DMM 2.0", output.ToString().Trim());
		}

		[Fact]
		public void InfoDialogListsTheConfigurationsSessions()
		{
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.IOConfigurationUI.IOConfigurationInfoDialog>(new[] { "io-config-info", "Bench" }, "mOKButton", dialog =>
			{
				var sessions = SeqEditSupportJobsTests.Find<ListView>(dialog, "mSessionsList");
				Assert.Equal(new[] { "DMM1" }, sessions.Items.Cast<ListViewItem>().Select(item => item.Text));
				Assert.True(sessions.Items[0].Selected);
			}));
		}

		[Fact]
		public void EditedSessionLocationIsSavedWithTheVariable()
		{
			string path = Path.Combine(dir, "s.seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\"/><Prop name=\"FileGlobalDefaults\" type=\"Container\">" +
				"<Prop name=\"DMM1\" type=\"Container\" typeName=\"NI_IOSession\"><Attributes><Prop name=\"SessionData\" type=\"Container\"><Prop name=\"PluginId\" type=\"String\" value=\"dmm\"/>" +
				"<Prop name=\"SessionInfo\" type=\"Container\"><Prop name=\"LogicalName\" type=\"String\" value=\"DMM1\"/><Prop name=\"InstrumentType\" type=\"String\" value=\"DMM\"/>" +
				"<Prop name=\"ModelName\" type=\"String\" value=\"4071\"/><Prop name=\"Location\" type=\"String\" value=\"PXI1Slot2\"/><Prop name=\"ChannelList\" type=\"String\" value=\"\"/></Prop>" +
				"</Prop></Attributes></Prop></Prop></Prop></PropertyObjectFile>");
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.IOConfigurationUI.EditSessionInfoDialog>(new[] { "io-edit-session", path, "FileGlobalDefaults.DMM1" }, "mOKButton", dialog =>
			{
				DragonNet.Data location = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mSessionInfoControl").RootObject.GetChild(3);
				// A blank location is refused; the value column is column 1.
				Assert.True(location.SetStringValue(new DragonNet.TIWValueArgs(1), "PXI1Slot5"));
			}));
			Assert.Contains("value=\"PXI1Slot5\"", File.ReadAllText(path));
		}

		[Fact]
		public void CreateSessionPaneListsTheAppliedConfigurationWithItsSessions()
		{
			string path = Path.Combine(dir, "a.seq");
			TextWriter stdout = Console.Out;
			Console.SetOut(new StringWriter());
			try
			{
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, path, "Create", "Bench"));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			// Nothing is changed: the file is not saved again.
			Assert.Equal(1, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.SeqEdit.Support.SimpleStepSettingsPanelDialog>(new[] { "create-session", path, "Create" }, "mOKButton", dialog =>
			{
				DragonNet.Data configuration = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mIOConfigPropertyPanel").RootObject.GetChild(0);
				Assert.Equal(1, configuration.GetNumChildren());
				Assert.Equal("DMM1", configuration.GetChild(0).GetStringValue(new DragonNet.TIWValueArgs(0)));
			}));
		}
	}
}
