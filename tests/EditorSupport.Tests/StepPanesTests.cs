using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO session and Run GVI Asynchronously steps' panes, from the host on copies of the example files
	/// (examples/Host/files/IOSteps.seq.xml, ModuleDialogs.seq.xml).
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
		public void PythonPanesAdvancedSettingsOpenInAModelessFormThatShows()
		{
			ModuleUIDialogTests.EngineHome();
			string path = SeqEditSupportTests.CopyExample("ModuleDialogs.seq.xml");
			StepSettingsForm shown = null;
			Assert.Equal(1, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "python-pane", path, "Py" }, "mCancelButton", dialog =>
			{
				SeqEditSupportJobsTests.Find<Button>(dialog, "mAdvancedSettingsButton").PerformClick();
				shown = dialog.OwnedForms.OfType<StepSettingsForm>().Single();
				// The form shows and hides through the native ShowWindow, its own SetVisibleCore passing WinForms by.
				Assert.True(shown.Visible);
				Assert.True(shown.IsVisibleToUser);
				SeqEditSupportJobsTests.Find<Button>(shown, "mCloseButton").PerformClick();
				Assert.False(shown.Visible);
			}));
			Assert.NotNull(shown);
			File.Delete(path);
		}

		// Add All on the close-session pane of step Close, the picks in the session dialog's tree, then OK on both.
		static void AddSessions(string path, Action<TreeView> pick)
		{
			Assert.Equal(0, SweepJobsTests.Play(() => Host.StepPanesHost.Run(Host.Program.Engine, "close-session", path, "Close"), next =>
			{
				Form pane = next(f => f is SimpleStepSettingsPanelDialog);
				SweepJobsTests.Click(pane, "mAddAllIOSessionButton");
				Form sessions = next(f => f is SweepSessionDialog);
				sessions.Invoke((Action)(() => pick(SeqEditSupportJobsTests.Find<TreeView>(sessions, "mSweepConfigurationTreeView"))));
				SweepJobsTests.Click(sessions, "mOKButton");
				SweepJobsTests.Closed(sessions);
				SweepJobsTests.Click(pane, "mOKButton");
			}));
		}

		[Fact]
		public void CloseSessionPaneAddsTheSessionsPickedInTheSessionDialog()
		{
			string path = Example();
			AddSessions(path, tree =>
			{
				Assert.Equal(new[] { "Steps", "Variables" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Create").Checked = true;
				tree.Nodes[1].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "DMM1").Checked = true;
			});
			string text = File.ReadAllText(path);
			File.Delete(path);
			// Only the two picked: the Steps group, selected when the tree takes the focus, has no check box to keep a check.
			Assert.Equal(2, text.Split(new[] { "typeName=\"NI_SessionToClose\"" }, StringSplitOptions.None).Length - 1);
			// The step is kept by its unique id, the variable by its expression.
			Assert.Matches("name=\"SessionLocation\" type=\"String\" value=\"ID#[^\"]+\"", text);
			Assert.Contains("name=\"SessionLocation\" type=\"String\" value=\"FileGlobals.DMM1\"", text);
		}

		[Fact]
		public void CloseSessionPaneDropsEveryListedSessionNotPickedAgainWhenOneIsListedTwice()
		{
			string path = Example();
			// The list holds Old1, Old2 and Old1 again, sessions that the picker no longer offers.
			string session = "<Prop name=\"\" type=\"Container\" typeName=\"NI_SessionToClose\"><Prop name=\"SessionLocation\" type=\"String\" value=\"FileGlobals.{0}\"/><Prop name=\"IgnoreError\" type=\"Boolean\" value=\"True\"/></Prop>";
			string list = string.Concat(new[] { "Old1", "Old2", "Old1" }.Select(name => string.Format(session, name)));
			File.WriteAllText(path, File.ReadAllText(path).Replace("</Prototype></Prop>\n          </Prop>\n          <Prop name=\"Run\"", "</Prototype>" + list + "</Prop>\n          </Prop>\n          <Prop name=\"Run\""));
			Assert.Equal(3, File.ReadAllText(path).Split(new[] { "typeName=\"NI_SessionToClose\"" }, StringSplitOptions.None).Length - 1);
			AddSessions(path, tree =>
			{
				tree.Nodes[1].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "DMM1").Checked = true;
			});
			string text = File.ReadAllText(path);
			File.Delete(path);
			// Only the picked session stays: both copies of Old1 and Old2 are gone.
			Assert.Equal(1, text.Split(new[] { "typeName=\"NI_SessionToClose\"" }, StringSplitOptions.None).Length - 1);
			Assert.Contains("name=\"SessionLocation\" type=\"String\" value=\"FileGlobals.DMM1\"", text);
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
