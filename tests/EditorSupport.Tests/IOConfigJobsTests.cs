using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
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

		[DllImport("libX11.so.6")]
		static extern IntPtr XOpenDisplay(string name);
		[DllImport("libX11.so.6")]
		static extern int XFlush(IntPtr display);
		[DllImport("libX11.so.6")]
		static extern int XCloseDisplay(IntPtr display);
		[DllImport("libXtst.so.6")]
		static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
		[DllImport("libXtst.so.6")]
		static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, UIntPtr delay);

		[DllImport("libX11.so.6")]
		static extern UIntPtr XStringToKeysym(string name);
		[DllImport("libX11.so.6")]
		static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);
		[DllImport("libXtst.so.6")]
		static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, UIntPtr delay);

		// Keys held down together (X key names, e.g. Control_L and c) with the pointer on the middle of a control, as the X
		// server delivers a user's keys to the window that has the focus.
		internal static void Chord(Control control, params string[] keys)
		{
			Point at = (Point)control.Invoke((Func<Point>)(() => control.PointToScreen(new Point(control.Width / 2, control.Height / 2))));
			IntPtr display = XOpenDisplay(null);
			XTestFakeMotionEvent(display, -1, at.X, at.Y, UIntPtr.Zero);
			foreach (bool press in new[] { true, false })
				foreach (string key in press ? keys : Enumerable.Reverse(keys))
					XTestFakeKeyEvent(display, XKeysymToKeycode(display, XStringToKeysym(key)), press, UIntPtr.Zero);
			XFlush(display);
			XCloseDisplay(display);
		}

		// A click of the pointer's left button on a point of a control (by default its middle), as the X server delivers a user's:
		// the pointer rests there a moment before the press.
		internal static void Click(Control control, Point? point = null)
		{
			Point at = (Point)control.Invoke((Func<Point>)(() => control.PointToScreen(point ?? new Point(control.Width / 2, control.Height / 2))));
			IntPtr display = XOpenDisplay(null);
			XTestFakeMotionEvent(display, -1, at.X, at.Y, UIntPtr.Zero);
			XFlush(display);
			Thread.Sleep(200);
			XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero);
			XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero);
			XFlush(display);
			XCloseDisplay(display);
		}

		// The first visible form that `which` accepts, waited for at most 10 s.
		internal static Form WaitForForm(Func<Form, bool> which)
		{
			for (int i = 0; i < 50; i++, Thread.Sleep(200))
				foreach (Form form in ModuleUIDialogTests.OpenForms())
					if (form.Visible && which(form))
						return form;
			return null;
		}

		[Fact]
		public void AfterTheEmptyNameMessageCancelEndsTheSessionDialog()
		{
			// The user erases the session's name and clicks OK: a message says the name can't be empty. The user clicks its OK,
			// then the dialog's Cancel, which ends the dialog with the session as it was.
			bool cancelled = false;
			var watcher = new Thread(() =>
			{
				Form dialog = WaitForForm(f => f is NationalInstruments.TestStand.IOConfigurationUI.EditSessionInfoDialog);
				try
				{
					dialog.Invoke((Action)(() =>
					{
						var panel = SeqEditSupportJobsTests.Find<DragonNet.WndPropertyPanel>(dialog, "mSessionInfoControl");
						panel.StartEditing(0, 1);
						((TextBox)panel.ActiveChildControl).Text = "";
					}));
					Click(SeqEditSupportJobsTests.Find<Button>(dialog, "mOKButton"));
					Form message = WaitForForm(f => f != dialog);
					Click(message.Controls.OfType<Button>().First());
					for (int i = 0; i < 50 && message.Visible; i++)
						Thread.Sleep(100);
					Thread.Sleep(300);
					Click(SeqEditSupportJobsTests.Find<Button>(dialog, "mCancelButton"));
					for (int i = 0; i < 50 && !cancelled; i++, Thread.Sleep(100))
						cancelled = !ModuleUIDialogTests.OpenForms().Contains(dialog);
				}
				catch (Exception)
				{
				}
				// A dialog the clicks did not end is closed, so that the job returns and the test fails.
				foreach (Form form in ModuleUIDialogTests.OpenForms())
					try { form.BeginInvoke((Action)form.Close); } catch (Exception) { }
			});
			watcher.IsBackground = true;
			watcher.Start();
			TextWriter stdout = Console.Out;
			Console.SetOut(new StringWriter());
			try
			{
				Assert.Equal(1, ModuleUIDialogTests.OnUiThread(() => Host.IOConfigHost.EditSession(Host.Program.Engine, seq, "FileGlobalDefaults.DMM1")));
			}
			finally
			{
				Console.SetOut(stdout);
				watcher.Join();
			}
			Assert.True(cancelled);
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
