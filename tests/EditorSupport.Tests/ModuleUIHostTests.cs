using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>Module-call dialogs run from the host on the steps of its example file: the .NET dialog's member list, Log
	/// column and an enum parameter's value, the 2020R2 NXG panel on a step whose module names a project only.</summary>
	public class ModuleUIHostTests
	{
		[Fact]
		public void TickingAParametersLogBoxMakesTheCallLogItsInput()
		{
			// The step Net of the host's example calls into System.Uri; the user picks a static method and ticks the log
			// box of its parameter (the rows: the call, its return value, the parameter).
			string path = ModuleUIDialogTests.RunAndClick("dotnet-module", "Net", "mOKButton", 0, dialog =>
			{
				var invocation = (ModuleUI.DotNetInvocationControl)dialog.Controls.Find("mDotNetInvocationControl", true)[0];
				invocation.SelectCall(0, true);
				invocation.PopulateMemberListBox(true, 0);
				ModuleUIDialogTests.PickMember(invocation, "EscapeDataString(String stringToEscape) - String");
				var grid = (PropertyPanelControl)dialog.Controls.Find("mParametersPropertyPanel", true)[0];
				var box = grid.StartEditing(2, (int)ModuleUI.StepDotNetModuleSettingsCtrl.ColumnId.Log) ? grid.GetInputWindowFocus().ActiveControl as TSCheckBox : null;
				if (box != null)
					box.Checked = true;
			});
			// The call lists the parameter's own input result, now logged; the saved file, read again, keeps it so.
			Engine engine = Host.Program.Engine;
			engine.ReleaseSequenceFileEx(engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt), 0);
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			PropertyObject call = file.GetSequenceByName("MainSequence").AsPropertyObject().GetPropertyObject("Main[\"Net\"]", 0).GetPropertyObject("TS.SData.Calls[0]", 0);
			var logged = ((AdditionalResult)call.GetPropertyObject("AdditionalResult", 0)).Elements.Cast<AdditionalResult>().ToList();
			PropertyObject parameter = call.GetPropertyObject("Params[1]", 0);
			Assert.Contains((AdditionalResult)parameter.GetPropertyObject("AdditionalResults.Input", 0), logged);
			Assert.Equal(CheckedStates.CS_True, new LogPropertySpecifier().GetValue(parameter));
			Assert.Equal(CheckedStates.CS_False, new LogPropertySpecifier().GetValue(call.GetPropertyObject("Params[0]", 0)));
			File.Delete(path);
		}

		[Fact]
		public void AClickInTheEmptyInvocationShowsTheMembersAndATypedCallTakesOne()
		{
			// On the step Net (System.Uri) the user clicks the empty invocation box, types "E", and picks a member of the list.
			bool listed = false;
			string path = ModuleUIDialogTests.RunAndClick("dotnet-module", "Net", "mOKButton", 0, dialog =>
			{
				const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
				var invocation = (ModuleUI.DotNetInvocationControl)dialog.Controls.Find("mDotNetInvocationControl", true)[0];
				var text = (ModuleUI.DotNetInvocationRichTextBox)dialog.Controls.Find("mInvocationRichTextBox", true)[0];
				text.Focus();
				typeof(Control).GetMethod("OnMouseDown", hidden).Invoke(text, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
				listed = invocation.MemberListVisible;
				typeof(ModuleUI.DotNetInvocationControl).GetMethod("mInvocationRichTextBox_PreviewKeyDown", hidden).Invoke(invocation, new object[] { text, new PreviewKeyDownEventArgs(Keys.E) });
				text.SelectedText = "E";
				// The grid shows the new call's row.
				dialog.Controls.Find("mParametersPropertyPanel", true)[0].Refresh();
				ModuleUIDialogTests.PickMember(invocation, "EscapeDataString(String stringToEscape) - String");
			});
			Assert.True(listed);
			Assert.Contains("<Prop name=\"Signature\" type=\"String\" value=\"EscapeDataString(String stringToEscape) - String\" />", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void AnEnumParametersValueCellTakesATypedValue()
		{
			// The user clicks uriKind's value cell, types 1 (Absolute), Return, and clicks OK.
			string text = UriKindSet((grid, cell) => new Action[]
			{
				() => PostedInput.Click(grid, cell),
				() => PostedInput.Press(grid.ActiveChildControl, Keys.D1),
				() => PostedInput.Press(grid.ActiveChildControl, Keys.Return),
			});
			Assert.Matches("<Prop name=\"Name\" type=\"String\" value=\"uriKind\" />\\s*<Prop name=\"ArgVal\" type=\"String\" value=\"1\" />", text);
		}

		[Fact]
		public void AnEnumParametersValuePickedFromItsListIsSavedQuoted()
		{
			// The user clicks uriKind's value cell, then the arrow at its right end, which opens the list of the enum's names; A
			// highlights Absolute, Return takes it, and the user clicks OK.
			string text = UriKindSet((grid, cell) => new Action[]
			{
				() => PostedInput.Click(grid, cell),
				() => PostedInput.Click(grid.ActiveChildControl, new Point(grid.ActiveChildControl.Width - 5, grid.ActiveChildControl.Height / 2)),
				() => IOConfigJobsTests.Chord(grid, "a"),
				() => IOConfigJobsTests.Chord(grid, "Return"),
			});
			Assert.Matches("<Prop name=\"Name\" type=\"String\" value=\"uriKind\" />\\s*<Prop name=\"ArgVal\" type=\"String\" value=\"&quot;Absolute&quot;\" />", text);
		}

		// On the step Net (System.Uri) the user picks the constructor with a UriKind, works on uriKind's value cell (the rows: the
		// call, its return value, uriString, uriKind; a point of the cell given) and clicks OK; gives the saved file.
		static string UriKindSet(Func<PropertyPanelControl, Point, Action[]> cell)
		{
			string path = ModuleUIDialogTests.RunAndClick("dotnet-module", "Net", "mParametersPropertyPanel", 0, dialog =>
			{
				var invocation = (ModuleUI.DotNetInvocationControl)dialog.Controls.Find("mDotNetInvocationControl", true)[0];
				invocation.SelectCall(0, true);
				invocation.PopulateMemberListBox(true, 0);
				ModuleUIDialogTests.PickMember(invocation, "Uri(String uriString, UriKind uriKind)");
				var grid = (PropertyPanelControl)dialog.Controls.Find("mParametersPropertyPanel", true)[0];
				Control ok = dialog.Controls.Find("mOKButton", true)[0];
				int x = grid.Columns.GetLeft(grid.Columns.GetColumnIndexFromId((int)ModuleUI.StepDotNetModuleSettingsCtrl.ColumnId.Value));
				Action[] steps = cell(grid, new Point(x + 10, grid.Font.Height + 8 + 3 * grid.RowHeight + grid.RowHeight / 2))
					.Concat(new Action[] { () => PostedInput.Click(ok, new Point(5, 5)), () => { if (dialog.Visible) dialog.Close(); } }).ToArray();
				int next = 0;
				var timer = new Timer { Interval = 200 };
				timer.Tick += delegate { steps[next++](); if (next == steps.Length) timer.Dispose(); };
				timer.Start();
			});
			string text = File.ReadAllText(path);
			File.Delete(path);
			return text;
		}

		[Fact]
		public void NXG2020R2PanelEndsItsInitializingOnAProjectStep()
		{
			// The panel shows "initializing" until its background initialization of the adapter (which fails here: no GVI
			// runtime) is done; then it reads the module's parameters, which the step's file does not list.
			ModuleUIDialogTests.RunAndClick("nxg-module-2020r2", "GVIProject", "mOKButton", 0, dialog =>
			{
				if (dialog.Controls.Find("mInitializingBLVPanel", true).Length > 0)
					dialog.Close();
			});
		}
	}
}
