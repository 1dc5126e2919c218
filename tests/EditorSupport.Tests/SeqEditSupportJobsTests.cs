/*
 * Runs host jobs that open WinForms dialogs, drives those dialogs from the test, and then checks
 * the sequence file the job wrote. RunWithDialog starts a watcher thread that polls the open forms
 * for the dialog. It runs the test's checks and edits on the dialog's own thread through Invoke,
 * then presses OK or Cancel or closes the form. Any exception is carried back to the test thread
 * and rethrown after the job returns. Find and RunWithDialog are also used by other test classes.
 * Each test works on a temp copy of an example file and deletes it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSDotNetUIControls;
using Xunit;

namespace EditorSupport.Tests
{
	public class SeqEditSupportJobsTests
	{
		// Runs a host job; once its dialog of type T shows, does the action on the dialog's thread, then
		// clicks the named button (or, with none, closes the dialog). A failure closes the dialog and is thrown here.
		internal static int RunWithDialog<T>(string[] args, string button, Action<T> action, string formName = null) where T : Form
		{
			// Set only on the watcher thread and read only after Join, so the test thread sees the
			// value the watcher stored.
			Exception failure = null;
			var watcher = new Thread(() =>
			{
				T dialog = null;
				// Polls up to 150 times, 200 ms apart, so the dialog has about 30 seconds to
				// appear.
				for (int i = 0; i < 150 && dialog == null; i++)
				{
					Thread.Sleep(200);
					// formName narrows the match when T is as broad as Form, which would otherwise
					// match any visible form.
					dialog = ModuleUIDialogTests.OpenForms().OfType<T>().FirstOrDefault(f => f.Visible && (formName == null || f.Name == formName));
				}
				if (dialog == null)
				{
					// Whatever shows instead (an error box) is closed, so that the job returns.
					failure = new TimeoutException(typeof(T).Name + " did not show");
					// BeginInvoke queues each Close on the form's own thread without waiting.
					// Errors are ignored because a form may already be gone.
					foreach (Form form in ModuleUIDialogTests.OpenForms())
						try { form.BeginInvoke((Action)form.Close); } catch (Exception) { }
					return;
				}
				// Lets the dialog's loop run for 300 ms after the dialog is first seen, before
				// anything touches it.
				Thread.Sleep(300);
				try
				{
					// Invoke blocks the watcher until the action and the button press have run on
					// the dialog's thread.
					dialog.Invoke((Action)(() =>
					{
						try
						{
							action(dialog);
							if (button == null)
								dialog.Close();
							else
								((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
						}
						catch (Exception e)
						{
							failure = e;
							// Closing the dialog lets the job's Main return, so Join below does
							// not wait forever.
							dialog.Close();
						}
					}));
				}
				catch (Exception e)
				{
					// Covers Invoke itself throwing, for example when the dialog's handle no
					// longer exists.
					failure = e;
				}
			});
			// As a background thread, a watcher that never finishes does not keep the test process
			// alive.
			watcher.IsBackground = true;
			watcher.Start();
			// Main runs on the test thread, and so does the dialog's message loop that serves the
			// watcher's Invoke calls.
			int result = Host.Program.Main(args);
			watcher.Join();
			if (failure != null)
				throw new Exception("in the dialog", failure);
			return result;
		}

		/// <summary>
		/// Returns the first control with that name anywhere under parent. There is no null result:
		/// a missing name or a wrong type throws.
		/// </summary>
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
				// CommitIfModified returning true shows that the changed text was pushed to the
				// step.
				Assert.True(precondition.CommitIfModified());
			}));
			// The file is XML, so the ">" in the new precondition is stored as "&gt;".
			Assert.Contains("Locals.x &gt; 7", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void StandardStepSettingsShowAndChangeThroughTheirControls()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mOKButton", dialog =>
			{
				TSComboBox runMode = Find<TSComboBox>(dialog, "mRunMode");
				Assert.Equal("Skip", runMode.SelectedItemValue);
				Assert.Equal("Goto", Find<TSComboBox>(dialog, "mPassAction").SelectedItemValue);
				Assert.Equal("Check x", Find<StepListComboBox>(dialog, "mPassTarget").StepComboBox.Text);
				Assert.True(Find<TSCheckBox>(dialog, "mUseMutex").Checked);
				Assert.True(runMode.SetControlValue("Fail"));
				Find<TSCheckBox>(dialog, "mFailCausesSequenceFail").Checked = false;
				// Tab index 2 is the page that holds the property grid.
				dialog.Controls.OfType<TabControl>().Single().SelectedIndex = 2;
				PropertyPanelControl grid = Find<PropertyPanelControl>(dialog, "mPropertyPanel");
				Assert.True(grid.StartEditing(4, 1));
				TSComboBox loadOption = grid.Controls.OfType<TSComboBox>().Single();
				// The file is expected to store this load option as LoadOpt with value 1, as
				// asserted below.
				Assert.True(loadOption.SetControlValue(NationalInstruments.TestStand.Interop.API.ModuleLoadOptions.LoadOption_PreloadWhenOpened));
				Assert.True(grid.StopEditing());
			}));
			string text = File.ReadAllText(path);
			Assert.Contains("name=\"Mode\" type=\"String\" value=\"Fail\"", text);
			Assert.Contains("name=\"StepFCSeqF\" type=\"Boolean\" value=\"False\"", text);
			Assert.Contains("name=\"LoadOpt\" type=\"Number\" value=\"1\"", text);
			File.Delete(path);
		}

		[Fact]
		public void StyledControlsEditTheStepAndThePathResolvesBesideTheFile()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mOKButton", dialog =>
			{
				PathControl report = Find<PathControl>(dialog, "mReportPath");
				// Only the file name is typed. AbsolutePath resolves it beside the sequence file
				// in the temp directory, so it equals path.
				Assert.True(report.ComboBox.SetControlText(Path.GetFileName(path)));
				Assert.Equal(path, report.AbsolutePath);
				Assert.Contains(Path.GetFileName(path), report.MRUList.Cast<string>());
				// A click is not tried: Mono's radio button toggles itself on a click even without AutoCheck.
				Assert.True(Find<TSRadioButton>(dialog, "mIgnoreRTE").Checked);
				Assert.Equal("bench3", Find<RemoteHostControl>(dialog, "mRemoteHost").RemoteHostExprTextBox.Text);
				TSTextBox retries = Find<TSTextBox>(dialog, "mRetries");
				Assert.Equal("3", retries.Text);
				Assert.True(retries.SetControlValue(5.0));
				dialog.Controls.OfType<TabControl>().Single().SelectedIndex = 1;
				// A random GUID name names no existing file, so the warning button with the "not
				// found" tool tip must show.
				Assert.True(report.ComboBox.SetControlText(Guid.NewGuid() + ".txt"));
				Assert.Contains(report.Parent.Controls.OfType<TSBlinkingButton>(), b => b.Visible && b.ToolTipText == "Report file not found");
				Find<TSButton>(dialog, "mCheckPrecondition").PerformClick();
				ToastMessageControl toast = Find<Host.StepOptionsPanel>(dialog, "mStepSettingsPanel_1").Toast;
				// The message is read before Close, which dismisses the toast.
				string message = toast.Message;
				toast.Close();
				Assert.Equal("Locals.x > 40 is True", message);
				// Puts the existing name back, so the file written on OK holds the relative name
				// asserted below.
				Assert.True(report.ComboBox.SetControlText(Path.GetFileName(path)));
			}));
			string text = File.ReadAllText(path);
			Assert.Contains("value=\"" + Path.GetFileName(path) + "\"", text);
			Assert.Contains("name=\"Retries\" type=\"Number\" value=\"5\"", text);
			File.Delete(path);
		}

		[Fact]
		public void APathTypedAfterACommittedOneStaysOutOfTheRecentListUntilItIsCommitted()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(other, "");
			// Cancel makes the job exit with 1.
			Assert.Equal(1, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mCancelButton", dialog =>
			{
				PathControl report = Find<PathControl>(dialog, "mReportPath");
				dialog.Controls.OfType<TabControl>().Single().SelectedIndex = 1;
				Assert.True(report.ComboBox.SetControlText(Path.GetFileName(path)));
				// The user erases the name and types another file's, but leaves the box neither with Tab nor Enter.
				report.ComboBox.Focus();
				// The name typed before is a GUID plus ".xml", 40 characters, so 45 backspaces
				// clear it fully before the other name is typed.
				SweepJobsTests.TypeKeys(report.ComboBox, new string('\b', 45) + Path.GetFileName(other));
				Assert.Equal(other, report.AbsolutePath);
				// AbsolutePath follows the typed text at once, but the recent list gains an entry
				// only on commit, which never happens here.
				Assert.DoesNotContain(Path.GetFileName(other), report.MRUList.Cast<string>());
			}));
			File.Delete(path);
			File.Delete(other);
		}

		// The row of the named variable under the named group of a variables view.
		static VariablesViewData Row(Form form, string group, string name)
		{
			// Looks two levels down: a group row by name, then a variable row under it. Returns
			// null when either is missing.
			VariablesViewNet view = Find<VariablesViewNet>(form, "mVariablesView");
			foreach (VariablesViewData parent in Children(view.Root))
				if (parent.PropertyObject != null && parent.PropertyObject.Name == group)
					foreach (VariablesViewData row in Children(parent))
						if (row.PropertyObject != null && row.PropertyObject.Name == name)
							return row;
			return null;
		}

		static System.Collections.Generic.IEnumerable<VariablesViewData> Children(DragonNet.Data data)
		{
			// Yields the children lazily, cast to the variables view's row type.
			for (int i = 0; i < data.GetNumChildren(); i++)
				yield return (VariablesViewData)data.GetChild(i);
		}

		[Fact]
		public void EditorVariablesViewEditsALocalThroughTheFileHolder()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			// With T as plain Form, the form is matched by the name "mSeqEditVariables". A null
			// button makes RunWithDialog close the form after the action.
			Assert.Equal(0, RunWithDialog<Form>(new[] { "seqedit-variables", path }, null, form =>
			{
				Assert.IsType<SeqEditVariablesView>(Find<VariablesViewNet>(form, "mVariablesView"));
				Assert.True(Row(form, "Locals", "x").SetStringValue(new DragonNet.TIWValueArgs(1), "42"));
			}, "mSeqEditVariables"));
			Assert.Contains("name=\"x\" type=\"Number\" value=\"42\"", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void ExecutionVariablesViewEditsTheFrameOfAnExecutionAndLeavesTheFileAlone()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			string before = File.ReadAllText(path);
			Assert.Equal(0, RunWithDialog<Form>(new[] { "seqedit-variables", path, "execution" }, null, form =>
			{
				Assert.IsType<SeqEditExecutionVariablesView>(Find<VariablesViewNet>(form, "mVariablesView"));
				VariablesViewData x = Row(form, "Locals", "x");
				// The execution's frame starts with x at 41. The edit changes only that frame, so
				// the file is compared byte for byte below.
				Assert.Equal(41, x.PropertyObject.GetValNumber("", 0));
				Assert.True(x.SetStringValue(new DragonNet.TIWValueArgs(1), "42"));
				Assert.Equal(42, x.PropertyObject.GetValNumber("", 0));
			}, "mSeqEditVariables"));
			Assert.Equal(before, File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void PropertyPanelEditsTheStepInItsGridCells()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "step-settings", path, "Check x" }, "mOKButton", dialog =>
			{
				dialog.Controls.OfType<TabControl>().Single().SelectedIndex = 2;
				PropertyPanelControl grid = Find<PropertyPanelControl>(dialog, "mPropertyPanel");
				// Row 0, column 1 of the grid is the precondition cell, which opens an expression
				// box as its editor.
				Assert.True(grid.StartEditing(0, 1));
				TSExprTextBox cell = grid.Controls.OfType<TSExprTextBox>().Single();
				Assert.Equal("Locals.x > 40", cell.Text);
				cell.SelectAll();
				cell.SelectedText = "Locals.x < 50";
				Assert.True(cell.CommitIfModified());
				Assert.True(grid.StopEditing());
			}));
			Assert.Contains("Locals.x &lt; 50", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void TheSweepDialogsErrorPanelOpensTheFloatingErrorListOfTheStepsErrors()
		{
			string path = SeqEditSupportTests.CopyExample("Loops.seq.xml");
			// Setting the stop expression from 10 to -5 is what gives the sweep parameter the
			// single error asserted at the end.
			File.WriteAllText(path, File.ReadAllText(path).Replace("\"StopExpr\" type=\"String\" value=\"10\"", "\"StopExpr\" type=\"String\" value=\"-5\""));
			string[] rows = null;
			Assert.Equal(0, RunWithDialog<SimpleStepSettingsPanelDialog>(new[] { "parametric-sweep", path, "Parametric" }, "mCancelButton", dialog =>
			{
				Control errorPanel = Find<Control>(dialog, "mErrorPanel");
				Assert.True(errorPanel.Visible);
				// A plain Control has no PerformClick, so the protected OnClick is called through
				// reflection to act as a click.
				typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(errorPanel, new object[] { EventArgs.Empty });
				Form list = Application.OpenForms.OfType<NationalInstruments.TestStand.SeqEdit.SeqEditSupport.FloatingErrorList>().Single();
				// Collects column 1 of each row. The list is hidden rather than closed before
				// Cancel is pressed.
				rows = Find<DataGridView>(list, "mErrorList").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
				list.Hide();
			}));
			// The parameter's one error, once.
			Assert.Equal("The parameter has no values.", Assert.Single(rows));
			File.Delete(path);
		}

		[Fact]
		public void AttributesDialogShowsTheStepsAttributes()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			Assert.Equal(0, RunWithDialog<AttributesDialog>(new[] { "attributes", path, "Seq.MainSequence.Main[\"Check x\"]" }, "mOKButton", dialog =>
			{
				// The root's first child is the attributes group. Its first entry is expected to
				// be named Owner.
				DragonNet.Data attributes = dialog.VariablesViewControl.Root.GetChild(0);
				Assert.Equal("Owner", ((VariablesViewData)attributes.GetChild(0)).PropertyObject.Name);
			}));
			File.Delete(path);
		}

		[Fact]
		public void SaveAsWritesTheSequenceFileUnderTheNewPathThroughItsFileHolder()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			string newPath = Path.ChangeExtension(path, ".saved.xml");
			// save-as shows no dialog, so Main is called directly.
			Assert.Equal(0, Host.Program.Main(new[] { "save-as", path, newPath }));
			Assert.Contains("Check x", File.ReadAllText(newPath));
			File.Delete(path);
			File.Delete(newPath);
		}
	}
}
