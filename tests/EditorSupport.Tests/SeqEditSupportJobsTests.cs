using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	public class SeqEditSupportJobsTests
	{
		// Runs a host job; once its dialog of type T shows, does the action on the dialog's thread, then
		// clicks the named button. A failure closes the dialog and is thrown here.
		internal static int RunWithDialog<T>(string[] args, string button, Action<T> action) where T : Form
		{
			Exception failure = null;
			var watcher = new Thread(() =>
			{
				T dialog = null;
				for (int i = 0; i < 150 && dialog == null; i++)
				{
					Thread.Sleep(200);
					dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				}
				if (dialog == null)
				{
					failure = new TimeoutException(typeof(T).Name + " did not show");
					return;
				}
				Thread.Sleep(300);
				dialog.Invoke((Action)(() =>
				{
					try
					{
						action(dialog);
						((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
					}
					catch (Exception e)
					{
						failure = e;
						dialog.Close();
					}
				}));
			});
			watcher.IsBackground = true;
			watcher.Start();
			int result = Host.Program.Main(args);
			watcher.Join();
			if (failure != null)
				throw new Exception("in the dialog", failure);
			return result;
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void StepSettingsDialogWritesTheEditedPreconditionToTheStep()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mOKButton", dialog =>
			{
				TSExprTextBox precondition = Find<TSExprTextBox>(dialog, "mPrecondition");
				Assert.Equal("Locals.x > 40", precondition.Text);
				precondition.SelectAll();
				precondition.SelectedText = "Locals.x > 7";
				Assert.True(precondition.CommitIfModified());
			}));
			Assert.Contains("Locals.x &gt; 7", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void AttributesDialogShowsTheStepsAttributes()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<AttributesDialog>(new[] { "attributes", path, "Seq.MainSequence.Main[\"Check x\"]" }, "mOKButton", dialog =>
			{
				DragonNet.Data attributes = dialog.VariablesViewControl.Root.GetChild(0);
				Assert.Equal("Owner", ((NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewData)attributes.GetChild(0)).PropertyObject.Name);
			}));
			File.Delete(path);
		}

		[Fact]
		public void SaveAsWritesTheSequenceFileUnderTheNewPathThroughItsFileHolder()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			string newPath = Path.ChangeExtension(path, ".saved.xml");
			Assert.Equal(0, Host.Program.Main(new[] { "save-as", path, newPath }));
			Assert.Contains("Check x", File.ReadAllText(newPath));
			File.Delete(path);
			File.Delete(newPath);
		}
	}
}
