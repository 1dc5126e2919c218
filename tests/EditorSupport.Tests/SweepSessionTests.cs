/*
 * Checks that a parametric sweep parameter can be set to an IO session through the sweep dialog's
 * parameter picker. WithSession copies the example file and puts a DMM1 session, with Range as a
 * sweepable attribute, into its file globals. The test drives the job's dialogs in turn, then
 * reads the saved file for the session specification.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>IO sessions picked as sweep parameters, from the host on Loops.seq.xml with a session file global.</summary>
	public class SweepSessionTests
	{
		// The file with a configured DMM session variable, its Range attribute sweepable, as the IO configuration's create step makes it.
		static string WithSession()
		{
			// The test rewrites this copy and deletes it once the saved text has been read.
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			// Replace matches only the exact empty FileGlobalDefaults element; if the file
			// differs, nothing changes, no DMM1 node appears, and the Single lookup below throws.
			File.WriteAllText(path, File.ReadAllText(path).Replace("<Prop name=\"FileGlobalDefaults\" type=\"Container\"/>",
				"<Prop name=\"FileGlobalDefaults\" type=\"Container\"><Prop name=\"DMM1\" type=\"Container\" typeName=\"NI_IOSession\"><Attributes><Prop name=\"SessionData\" type=\"Container\">" +
				"<Prop name=\"IsCustomPanel\" type=\"Boolean\" value=\"False\"/><Prop name=\"SweepableAttributes\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype>" +
				"<Prop name=\"Range\" type=\"Container\"><Prop name=\"DisplayName\" type=\"String\" value=\"Range\"/><Prop name=\"Units\" type=\"String\" value=\"V\"/>" +
				"<Prop name=\"IsChannelBased\" type=\"Boolean\" value=\"False\"/><Prop name=\"Type\" type=\"Number\" value=\"3\"/><Prop name=\"ChannelNames\" type=\"Array\"><Prototype><Prop name=\"\" type=\"String\"/></Prototype></Prop></Prop></Prop>" +
				"<Prop name=\"SessionInfo\" type=\"Container\"><Prop name=\"LogicalName\" type=\"String\" value=\"DMM1\"/><Prop name=\"InstrumentType\" type=\"String\" value=\"DMM\"/>" +
				"<Prop name=\"ModelName\" type=\"String\" value=\"4071\"/><Prop name=\"Location\" type=\"String\" value=\"PXI1Slot2\"/><Prop name=\"ChannelList\" type=\"String\" value=\"\"/></Prop>" +
				"</Prop></Attributes></Prop></Prop>"));
			return path;
		}

		[Fact]
		public void ParametricSweepParameterTakesASessionPickedOnTheSessionsTab()
		{
			string path = WithSession();
			// The job must return 0. Each next call waits for the next window that matches its
			// predicate.
			Assert.Equal(0, SweepJobsTests.Play(() => Host.SweepHost.Run(Host.Program.Engine, "parametric-sweep", path, "Parametric"), next =>
			{
				// The sweep dialog is recognised by its loop-count label, searched through all
				// nested controls.
				Form sweep = next(f => f.Controls.Find("mNumberOfLoopsCountLabel", true).Length > 0);
				var grid = SeqEditSupportJobsTests.Find<PropertyPanelControl>(sweep, "mSweepParametersPropertyPanelControl");
				// BeginInvoke, not Invoke: the click opens a modal picker, and a blocking Invoke
				// would not return while that dialog is open, so next could never reach it.
				sweep.BeginInvoke((Action)(() => SweepJobsTests.ClickCellButton(grid, 0, 5)));
				Form select = next(f => f is ParametricSweepSelectParameterDialog);
				select.Invoke((Action)(() =>
				{
					SeqEditSupportJobsTests.Find<TabControl>(select, "mVariableSessionTabControl").SelectedIndex = 1;
					var tree = SeqEditSupportJobsTests.Find<TreeView>(select, "mSessionsTree");
					// Single fails the test unless exactly one node's text starts with the session
					// name and a space.
					tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("DMM1 "));
				}));
				SweepJobsTests.Click(select, "mOKButton");
				// The parameter changes its type from a number to a session: the user confirms.
				Form warning = next(f => f.GetType().Name == "MessageBoxForm");
				// Setting DialogResult on the modal box closes it, which accepts the change of
				// type.
				warning.Invoke((Action)(() => warning.DialogResult = DialogResult.OK));
				SweepJobsTests.Closed(select);
				SweepJobsTests.Click(sweep, "mOKButton");
			}));
			string text = File.ReadAllText(path);
			File.Delete(path);
			// Cutting the text at the Parametric property keeps the checks below from matching
			// text before it; if the property is missing, IndexOf gives -1 and Substring throws.
			string parametric = text.Substring(text.IndexOf("<Prop name=\"Parametric\""));
			Assert.Contains("<Prop name=\"Specification\" type=\"String\" value=\"Session\"", parametric);
			Assert.Contains("<Prop name=\"SessionVariable\" type=\"String\" value=\"FileGlobals.DMM1\"", parametric);
			Assert.Contains("<Prop name=\"Attribute\" type=\"String\" value=\"Range\"", parametric);
		}
	}
}
