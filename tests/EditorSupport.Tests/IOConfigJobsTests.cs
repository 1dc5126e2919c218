using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO configuration jobs on copies of the example store (examples/Host/files/EngineHome/Cfg/IOConfigurations.xml)
	/// and sequence file (examples/Host/files/IOSteps.seq.xml).
	/// </summary>
	public class IOConfigJobsTests : IDisposable
	{
		readonly string seq;

		public IOConfigJobsTests()
		{
			ModuleUIDialogTests.EngineHome();
			seq = SeqEditSupportTests.CopyExample("IOSteps.seq.xml");
		}

		public void Dispose()
		{
			File.Delete(seq);
		}

		[Fact]
		public void StepDescriptionNamesTheAppliedConfigurationAndItsSessions()
		{
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, seq, "Create", "Bench"));
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, seq, "Create", null));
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
			Assert.Contains("Bench", File.ReadAllText(seq));
		}

		[Fact]
		public void NewCreateSessionStepTakesItsNameAndSessionVariableFromTheConfiguration()
		{
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.IOConfigHost.NewStep(Host.Program.Engine, seq, "Create", "Bench"));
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
		public void SettingsDialogSavesThePickedVersion()
		{
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.IOConfigurationUI.IOConfigurationSettingsDialog>(new[] { "io-settings" }, "mOKButton", dialog =>
			{
				DragonNet.Data plugin = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mPluginsListCtrl").RootObject.GetChild(0);
				// The version column is column 1.
				Assert.Equal("2.0", plugin.GetStringValue(new DragonNet.TIWValueArgs(1)));
				Assert.True(plugin.SetStringValue(new DragonNet.TIWValueArgs(1), "1.0"));
			}));
			Assert.Contains("selectedVersion=\"1.0\"", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME"), "Cfg", "IOConfigurations.xml")));
		}

		[Fact]
		public void InfoDialogListsTheConfigurationsSessions()
		{
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.IOConfigurationUI.IOConfigurationInfoDialog>(new[] { "io-config-info" }, "mOKButton", dialog =>
			{
				var sessions = SeqEditSupportJobsTests.Find<ListView>(dialog, "mSessionsList");
				Assert.Equal(new[] { "DMM1" }, sessions.Items.Cast<ListViewItem>().Select(item => item.Text));
				Assert.True(sessions.Items[0].Selected);
			}));
		}

		[Fact]
		public void EditedSessionLocationIsSavedWithTheVariable()
		{
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.IOConfigurationUI.EditSessionInfoDialog>(new[] { "io-edit-session", seq }, "mOKButton", dialog =>
			{
				DragonNet.Data location = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mSessionInfoControl").RootObject.GetChild(3);
				// A blank location is refused; the value column is column 1.
				Assert.True(location.SetStringValue(new DragonNet.TIWValueArgs(1), "PXI1Slot5"));
			}));
			Assert.Contains("value=\"PXI1Slot5\"", File.ReadAllText(seq));
		}

		[Fact]
		public void CreateSessionPaneListsTheAppliedConfigurationAndUnchecksASession()
		{
			TextWriter stdout = Console.Out;
			Console.SetOut(new StringWriter());
			try
			{
				Assert.Equal(0, Host.IOConfigHost.StepDesc(Host.Program.Engine, seq, "Create", "Bench"));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<NationalInstruments.TestStand.SeqEdit.Support.SimpleStepSettingsPanelDialog>(new[] { "create-session", seq }, "mOKButton", dialog =>
			{
				var panel = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mIOConfigPropertyPanel");
				DragonNet.Data configuration = panel.RootObject.GetChild(0);
				Assert.Equal(1, configuration.GetNumChildren());
				Assert.Equal("DMM1", configuration.GetChild(0).GetStringValue(new DragonNet.TIWValueArgs(0)));
				// A click on the session's check box (the image in its name cell) leaves it out of the step.
				panel.SelectedRows.SetRowHilite(1, true);
				panel.SetFocusCell(1, 0);
				panel.GetRowData(1).InputWindowEvent(new DragonNet.TIWEvent(panel.GetInputWindowFocus(), DragonNet.ElementId.kDgnImageBase, DragonNet.EventType.ButtonClick, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
			}));
			string text = File.ReadAllText(seq);
			// The session and, as it was its only one, the configuration are unchecked.
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(text, "name=\"CheckState\" type=\"Number\" value=\"0\"").Count);
		}
	}
}
