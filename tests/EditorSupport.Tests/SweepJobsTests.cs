using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>The loop, record, configurable, path-input and additional-results step jobs, run from the host on Loops.seq.xml.</summary>
	public class SweepJobsTests
	{
		// Runs a step job on a copy of the example file; once the dialog shows, `edit` changes it on its own thread,
		// then its OK button is clicked. Returns the file's text afterwards.
		static string Edit(string job, string step, Action<Form> edit)
		{
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			Exception failure = null;
			var watcher = new Thread(() =>
			{
				Form dialog = null;
				for (int i = 0; i < 150 && dialog == null; i++)
				{
					Thread.Sleep(200);
					foreach (Form form in Application.OpenForms)
						if (!form.IsDisposed && form.Visible && form.Controls.Find("mOKButton", true).Length > 0)
							dialog = form;
				}
				if (dialog == null)
					return;
				Thread.Sleep(300);
				dialog.Invoke((Action)(() =>
				{
					try
					{
						edit(dialog);
					}
					catch (Exception e)
					{
						failure = e;
					}
					((Button)dialog.Controls.Find("mOKButton", true)[0]).PerformClick();
				}));
			});
			watcher.IsBackground = true;
			watcher.Start();
			Assert.Equal(0, Host.SweepHost.Run(Host.Program.Engine, job, path, step));
			watcher.Join();
			if (failure != null)
				throw failure;
			string text = File.ReadAllText(path);
			File.Delete(path);
			return text;
		}

		static T Find<T>(Form dialog, string name) where T : Control
		{
			return (T)dialog.Controls.Find(name, true)[0];
		}

		// Text typed into an expression box (replacing what it holds), committed as when the box loses focus.
		static void Type(Control box, string text)
		{
			((TextBoxBase)box).SelectAll();
			((TextBoxBase)box).SelectedText = text;
			((NationalInstruments.TestStand.SeqEdit.Support.ICommittingControl)box).CommitIfModified();
		}

		[Fact]
		public void StreamLoopDialogEnablesTheOutputStream()
		{
			string text = Edit("stream-loop", "Stream", d => Find<CheckBox>(d, "mEnableOutputCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"Enabled\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void CsvInputDialogTakesThePathByExpression()
		{
			string text = Edit("csv-input", "CSV In", d => Find<CheckBox>(d, "mSpecifyPathByExprCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"SpecifyPathByExpr\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void CsvOutputDialogTurnsAutoFlushOff()
		{
			string text = Edit("csv-output", "CSV Out", d => Find<CheckBox>(d, "mAutoFlushCheckBox").Checked = false);
			Assert.Contains("<Prop name=\"AutoFlush\" type=\"Boolean\" value=\"False\"", text);
		}

		[Fact]
		public void WriteRecordDialogSetsTheRecordExpression()
		{
			string text = Edit("write-record", "Write", d => Type(Find<Control>(d, "mRecordExprEdit"), "Locals.x"));
			Assert.Contains("<Prop name=\"RecordExpr\" type=\"String\" value=\"Locals.x\"", text);
		}

		[Fact]
		public void PathInputPanelMakesThePathADirectory()
		{
			string text = Edit("path-input", "Path In", d => Find<CheckBox>(d, "mDirectoryCheckBox").Checked = true);
			Assert.Contains("<Prop name=\"IsDirectory\" type=\"Boolean\" value=\"True\"", text);
		}
		[Fact]
		public void SweepLoopDialogCountsTheParameterValuesAndPermutes()
		{
			string total = null;
			string text = Edit("sweep-loop", "Sweep", d =>
			{
				total = Find<Control>(d, "mTotalIterationsTextBox").Text;
				Find<CheckBox>(d, "mPermuteCheckBox").Checked = true;
			});
			// Start 0, stop 10, step 1.
			Assert.Equal("11", total);
			Assert.Contains("<Prop name=\"Permute\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void ParametricSweepDialogCountsTheLoopsAndTakesAnOffset()
		{
			string loops = null;
			string text = Edit("parametric-sweep", "Parametric", d =>
			{
				loops = Find<Control>(d, "mNumberOfLoopsCountLabel").Text;
				Type(Find<Control>(d, "mOffsetExprEdit"), "2");
			});
			Assert.Contains("11", loops);
			Assert.Contains("<Prop name=\"OffsetExpr\" type=\"String\" value=\"2\"", text);
		}

		[Fact]
		public void NewSweepStepCreatesTheVariableItsParameterNames()
		{
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			Assert.Equal(0, Host.SweepHost.Run(Host.Program.Engine, "new-sweep", path, "Sweep"));
			string text = File.ReadAllText(path);
			File.Delete(path);
			Assert.Contains("<Prop name=\"Voltage\" type=\"Number\"", text);
		}

		[Fact]
		public void AdditionalResultsDialogAddsACustomResult()
		{
			string text = Edit("additional-results", "Results", d => Find<Button>(d, "mAddButton").PerformClick());
			Assert.Matches("<Prop name=\"CustomResults\" type=\"Container\">\\s*<Prop name=\"Result0\"", text);
		}

		[Fact]
		public void ConfigurableStepDialogListsTheStepTypesAutoProperties()
		{
			int rows = -1;
			Edit("configurable-step", "Configurable", d => rows = Find<DragonNet.WndPropertyPanel>(d, "mAutoGeneratedUiPropPanelControl").RootObject.GetNumChildren());
			// Settings is the step type's one NI.AutoPropsPanel container: Voltage and Channel.
			Assert.Equal(2, rows);
		}
	}
}
