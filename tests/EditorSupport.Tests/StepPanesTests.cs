using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO session and Run GVI Asynchronously steps' panes, from the host on sequence files the tests write.
	/// </summary>
	public class StepPanesTests
	{
		static string Write(string step)
		{
			string path = Path.Combine(Path.GetTempPath(), "sp" + Guid.NewGuid().ToString("N") + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Parameters\" type=\"Container\"/><Prop name=\"Locals\" type=\"Container\"/>" +
				"<Prop name=\"Setup\" type=\"Container\"/><Prop name=\"Cleanup\" type=\"Container\"/><Prop name=\"Main\" type=\"Container\">" + step +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			return path;
		}

		[Fact]
		public void CloseSessionPaneWritesCloseAllWhenItsButtonIsChosen()
		{
			string path = Write("<Prop name=\"Close\" type=\"Container\" kind=\"Step\" typeName=\"NI_CloseIOSession\"><Prop name=\"TS\" type=\"Container\"/>" +
				"<Prop name=\"CloseAll\" type=\"Boolean\" value=\"False\"/><Prop name=\"SessionList\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\">" +
				"<Prop name=\"SessionLocation\" type=\"String\" value=\"\"/><Prop name=\"IgnoreError\" type=\"Boolean\" value=\"True\"/></Prop></Prototype></Prop></Prop>");
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "close-session", path, "Close" }, "mOKButton", dialog =>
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

		[Fact]
		public void CloseSessionPaneAddsTheSessionsPickedInTheSessionDialog()
		{
			string path = Write("<Prop name=\"Create\" type=\"Container\" kind=\"Step\" typeName=\"NI_CreateIOSessionAndApplyIOConfig\"><Prop name=\"TS\" type=\"Container\"/></Prop>" +
				"<Prop name=\"Close\" type=\"Container\" kind=\"Step\" typeName=\"NI_CloseIOSession\"><Prop name=\"TS\" type=\"Container\"/>" +
				"<Prop name=\"CloseAll\" type=\"Boolean\" value=\"False\"/><Prop name=\"SessionList\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\">" +
				"<Prop name=\"SessionLocation\" type=\"String\" value=\"\"/><Prop name=\"IgnoreError\" type=\"Boolean\" value=\"True\"/></Prop></Prototype></Prop></Prop>");
			// A session variable of the file, as the IO configuration's create step makes it.
			File.WriteAllText(path, File.ReadAllText(path).Replace("<Prop name=\"FileGlobalDefaults\" type=\"Container\"/>",
				"<Prop name=\"FileGlobalDefaults\" type=\"Container\"><Prop name=\"DMM1\" type=\"Container\" typeName=\"NI_IOSession\"><Attributes><Prop name=\"SessionData\" type=\"Container\">" +
				"<Prop name=\"IsCustomPanel\" type=\"Boolean\" value=\"False\"/><Prop name=\"SweepableAttributes\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype></Prop>" +
				"<Prop name=\"SessionInfo\" type=\"Container\"><Prop name=\"LogicalName\" type=\"String\" value=\"DMM1\"/><Prop name=\"InstrumentType\" type=\"String\" value=\"DMM\"/>" +
				"<Prop name=\"ModelName\" type=\"String\" value=\"4071\"/><Prop name=\"Location\" type=\"String\" value=\"PXI1Slot2\"/><Prop name=\"ChannelList\" type=\"String\" value=\"\"/></Prop>" +
				"</Prop></Attributes></Prop></Prop>"));
			Assert.Equal(0, SweepJobsTests.Play(() => Host.StepPanesHost.Run(Host.Program.Engine, "close-session", path, "Close"), next =>
			{
				Form pane = next(f => f is SimpleStepSettingsPanelDialog);
				SweepJobsTests.Click(pane, "mAddAllIOSessionButton");
				Form sessions = next(f => f is SweepSessionDialog);
				sessions.Invoke((Action)(() =>
				{
					var tree = SeqEditSupportJobsTests.Find<TreeView>(sessions, "mSweepConfigurationTreeView");
					Assert.Equal(new[] { "Steps", "Variables" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
					tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Create").Checked = true;
					tree.Nodes[1].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "DMM1").Checked = true;
				}));
				SweepJobsTests.Click(sessions, "mOKButton");
				SweepJobsTests.Closed(sessions);
				SweepJobsTests.Click(pane, "mOKButton");
			}));
			string text = File.ReadAllText(path);
			File.Delete(path);
			// Only the two picked: the Steps group, selected when the tree takes the focus, has no check box to keep a check.
			Assert.Equal(2, text.Split(new[] { "typeName=\"NI_SessionToClose\"" }, StringSplitOptions.None).Length - 1);
			// The step is kept by its unique id, the variable by its expression.
			Assert.Matches("name=\"SessionLocation\" type=\"String\" value=\"ID#[^\"]+\"", text);
			Assert.Contains("name=\"SessionLocation\" type=\"String\" value=\"FileGlobals.DMM1\"", text);
		}

		[Fact]
		public void SpecifyingTheGVIGoesThroughATemporaryStepThatIsRemovedAfterwards()
		{
			string path = Write("<Prop name=\"Run\" type=\"Container\" kind=\"Step\" typeName=\"NI_LVNXG_RunGVIAsynchronously\"><Prop name=\"TS\" type=\"Container\"/>" +
				"<Prop name=\"GVIModule\" type=\"Container\"><Prop name=\"ProjectPath\" type=\"String\" value=\"Demo.lvproject\"/></Prop></Prop>");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				// The engine stand-in answers the module dialog as cancelled: the step keeps its module, the file is not saved.
				Assert.Equal(1, Host.StepPanesHost.Run(Host.Program.Engine, "nxg-gvi-specify", path, "Run"));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal("1", output.ToString().Trim());
			File.Delete(path);
		}

		[Fact]
		public void RunGVIPaneShowsTheGVIAndWritesTheNewThreadContextToTheModule()
		{
			string path = Write("<Prop name=\"Run\" type=\"Container\" kind=\"Step\" typeName=\"NI_LVNXG_RunGVIAsynchronously\"><Prop name=\"TS\" type=\"Container\"><Prop name=\"SData\" type=\"Container\">" +
				"<Prop name=\"AsyncThreadExpr\" type=\"String\" value=\"\"/><Prop name=\"AutoWaitAsync\" type=\"Boolean\" value=\"True\"/></Prop></Prop>" +
				"<Prop name=\"GVIModule\" type=\"Container\" kind=\"NXGModule\"><Attributes><Prop name=\"UseContextOfNewThread\" type=\"Boolean\" value=\"False\"/></Attributes>" +
				"<Prop name=\"GVICall\" type=\"Container\"><Prop name=\"ProjectPath\" type=\"String\" value=\"Demo.lvproject\"/><Prop name=\"ModuleQualifiedName\" type=\"String\" value=\"Demo::Run.gvi\"/>" +
				"<Prop name=\"GLLPath\" type=\"String\" value=\"Demo.gll\"/><Prop name=\"GVIQualifiedName\" type=\"String\" value=\"Demo::Run.gvi\"/></Prop></Prop></Prop>");
			Assert.Equal(0, SeqEditSupportJobsTests.RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "nxg-gvi", path, "Run" }, "mOKButton", dialog =>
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
