using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO session and Run GVI Asynchronously steps' panes, from the host on copies of examples/Host/files/IOSteps.seq.xml.
	/// </summary>
	public class StepPanesTests
	{
		// A copy of the example sequence file (steps Create, Close, Run) and a fresh engine home.
		static string Example()
		{
			ModuleUIDialogTests.EngineHome();
			return SeqEditSupportTests.CopyExample("IOSteps.seq.xml");
		}

		[Fact]
		public void CloseSessionPaneWritesCloseAllWhenItsButtonIsChosen()
		{
			string path = Example();
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "close-session", path }, "mOKButton", dialog =>
			{
				var closeAll = SeqEditSupportJobsTests.Find<RadioButton>(dialog, "mCloseAllRadioButton");
				Assert.False(closeAll.Checked);
				closeAll.PerformClick();
				// Closing all sessions leaves no list to edit.
				Assert.False(SeqEditSupportJobsTests.Find<Button>(dialog, "mAddIOSessionButton").Enabled);
			}));
			Assert.Contains("name=\"CloseAll\" type=\"Boolean\" value=\"True\"", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void SpecifyingTheGVIInItsModuleDialogChangesTheStepsModule()
		{
			string path = Example();
			// OK on the adapter's module dialog (through a temporary step, removed afterwards) copies its module back. Without
			// the GVI environment the dialog shows the library's path, which the user can change; OK is disabled while the
			// dialog tries to load the GVI again, and is clicked once it is enabled.
			Assert.Equal(0, ModuleUIDialogTests.RunAndClick(() => Host.StepPanesHost.Run(Host.Program.Engine, "nxg-gvi-specify", path, "Run"), "mOKButton", dialog =>
			{
				((PathControl)dialog.Controls.Find("mGllPathControl", true)[0]).ComboBox.SetControlText("Other.gll");
				var ok = (Button)dialog.Controls.Find("mOKButton", true)[0];
				var timer = new Timer { Interval = 100, Enabled = true };
				timer.Tick += delegate
				{
					if (ok.IsDisposed || ok.Enabled)
						timer.Dispose();
					if (!ok.IsDisposed && ok.Enabled)
						ok.PerformClick();
				};
			}));
			string text = File.ReadAllText(path);
			Assert.Contains("value=\"Other.gll\"", text.Substring(text.IndexOf("name=\"GVIModule\"")));
			Assert.DoesNotContain("typeName=\"Action\"", text);
			File.Delete(path);
		}

		[Fact]
		public void RunGVIPaneShowsTheGVIAndWritesTheNewThreadContextToTheModule()
		{
			string path = Example();
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "nxg-gvi", path }, "mOKButton", dialog =>
			{
				// The box and its container have one name.
				TextBox path = dialog.Controls.Find("mGVIPathTextBox", true).OfType<TextBox>().Single();
				// The project's or, when the adapter runs GVIs in their source environment, the library's.
				Assert.EndsWith("#Demo::Run.gvi", path.Text);
				var newThread = SeqEditSupportJobsTests.Find<RadioButton>(dialog, "mUseContextOfNewThreadRadioButton");
				Assert.False(newThread.Checked);
				newThread.PerformClick();
			}));
			Assert.Contains("name=\"UseContextOfNewThread\" type=\"Boolean\" value=\"True\"", File.ReadAllText(path));
			File.Delete(path);
		}
	}
}
