using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>The module-call dialogs' jobs, opened from the host on a sequence file the test writes.</summary>
	public class ModuleUIDialogTests
	{
		// A class for the .NET module call to name.
		public class Calculator
		{
			public Calculator(double start) { Total = start; }
			public double Total { get; }
		}

		// A fresh engine home from examples/Host/files/EngineHome (the adapters' configuration with their MRU lists,
		// the NXG help picture).
		internal static void EngineHome()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "examples", "Host", "files", "EngineHome")))
				dir = Path.GetDirectoryName(dir);
			string from = Path.Combine(dir, "examples", "Host", "files", "EngineHome");
			string home = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string to = home + file.Substring(from.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
		}

		// A sequence file with one step "Call" of the adapter; `sdata` is the module's TS.SData.
		static string SequenceFile(string adapter, string sdata)
		{
			EngineHome();
			string path = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N") + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Seq\" type=\"Container\">" +
				"<Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"><Prop name=\"Main\" type=\"Container\">" +
				"<Prop name=\"Call\" type=\"Container\" kind=\"Step\" typeName=\"Action\"><Prop name=\"TS\" type=\"Container\">" +
				"<Prop name=\"AdapterKeyName\" type=\"String\" value=\"" + adapter + "\"/><Prop name=\"SData\" type=\"Container\">" + sdata + "</Prop></Prop></Prop>" +
				"</Prop></Prop></Prop><Prop name=\"FileGlobalDefaults\" type=\"Container\"/></Prop></PropertyObjectFile>");
			return path;
		}

		// Runs a job on a UI thread of its own; once its dialog shows and the button is enabled (the dialog's background
		// work done), lets `act` work on it, then clicks the button. A button that the dialog disables again before the
		// click (a refresh starting its background work anew) is waited for again. The watcher closes a dialog without
		// that button or whose button stays disabled (20 s in all), and keeps its failures to itself (a failure on another
		// thread would end the runner); a failure of `act` closes the dialog and fails the test once the job has returned.
		internal static int RunAndClick(Func<int> job, string button, Action<Form> act = null)
		{
			var before = new System.Collections.Generic.List<Form>();
			before.AddRange(OpenForms());
			Exception failed = null;
			var watcher = new Thread(() =>
			{
				try
				{
					Form dialog = null;
					for (int i = 0; i < 300 && dialog == null; i++)
					{
						Thread.Sleep(200);
						foreach (Form form in OpenForms())
							if (!before.Contains(form) && form.IsHandleCreated && form.Visible)
								dialog = form;
					}
					Control[] found = (Control[])dialog.Invoke((Func<Control[]>)(() => dialog.Controls.Find(button, true)));
					var waited = System.Diagnostics.Stopwatch.StartNew();
					bool done = false;
					while (!done)
					{
						while (found.Length > 0 && waited.ElapsedMilliseconds < 20000 && !(bool)dialog.Invoke((Func<bool>)(() => found[0].Enabled)))
							Thread.Sleep(200);
						Thread.Sleep(300);
						dialog.Invoke((Action)(() =>
						{
							if (found.Length > 0 && !found[0].Enabled && waited.ElapsedMilliseconds < 20000)
								return;
							done = true;
							if (found.Length == 0 || !found[0].Enabled)
							{
								dialog.Close();
								return;
							}
							try
							{
								if (act != null)
									act(dialog);
							}
							catch (Exception e)
							{
								failed = e;
								dialog.Close();
								return;
							}
							(found[0] as Button)?.PerformClick();
						}));
					}
				}
				catch (Exception)
				{
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
			try
			{
				return OnUiThread(job);
			}
			finally
			{
				watcher.Join();
				if (failed != null)
					throw new Exception("in the dialog", failed);
			}
		}

		// The open forms, read safely from a watcher thread: Mono adds and removes forms under a lock on the collection.
		internal static Form[] OpenForms()
		{
			lock (Application.OpenForms)
				return Application.OpenForms.Cast<Form>().ToArray();
		}

		// Runs a job on a UI thread of its own. Mono posts the work of every WinForms synchronization context (a
		// background worker's completion) to one control, made by the first UI thread; while the job runs, it
		// points at a control of this thread.
		internal static int OnUiThread(Func<int> job)
		{
			int result = 2;
			Exception failure = null;
			var ui = new Thread(() =>
			{
				var post = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
				object first = post == null ? null : post.GetValue(null);
				try
				{
					if (post != null)
					{
						var control = new Control();
						control.CreateControl();
						post.SetValue(null, control);
					}
					result = job();
				}
				catch (Exception e)
				{
					failure = e;
				}
				finally
				{
					if (post != null)
						post.SetValue(null, first);
				}
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			ui.Join();
			if (failure != null)
				throw failure;
			return result;
		}

		// Runs a module job on a step of a copy of examples/Host/files/ModuleDialogs.seq.xml (VI, GVI, Py); gives the copy.
		internal static string RunAndClick(string job, string step, string button, int expected, Action<Form> act = null)
		{
			EngineHome();
			string path = SeqEditSupportTests.CopyExample("ModuleDialogs.seq.xml");
			Assert.Equal(expected, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, job, path, step), button, act));
			return path;
		}

		// Picks the next item of a combo box on the dialog as the user does, as Mono's list does on a click: it selects the item
		// (not through SelectedIndex, a selection in code) and raises SelectionChangeCommitted.
		static void Pick(Form dialog, string comboBox)
		{
			const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			var box = (ComboBox)dialog.Controls.Find(comboBox, true)[0];
			typeof(ComboBox).GetMethod("SetSelectedIndex", hidden, null, new[] { typeof(int), typeof(bool) }, null).Invoke(box, new object[] { (box.SelectedIndex + 1) % box.Items.Count, false });
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", hidden).Invoke(box, new object[] { EventArgs.Empty });
		}

		// Clicks the member in the .NET invocation's member list, as the user does.
		internal static void PickMember(ModuleUI.DotNetInvocationControl invocation, string signature)
		{
			const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			var list = (ListBox)typeof(ModuleUI.DotNetInvocationControl).GetField("mMemberListBox", hidden).GetValue(invocation);
			list.SelectedItem = list.Items.Cast<ModuleUI.DotNetListBoxItem>().FirstOrDefault(item => item.Signature == signature);
			typeof(Control).GetMethod("OnMouseClick", hidden).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
		}

		[Fact]
		public void DotNetModuleDialogBuildsACallChainAndTakesAParameterValue()
		{
			string path = SequenceFile("DotNet Adapter", "<Prop name=\"AssemblyLocation\" type=\"Number\" value=\"0\"/><Prop name=\"AssemblyPath\" type=\"String\" value=\"" + typeof(Calculator).Assembly.Location + "\"/>" +
				"<Prop name=\"ClassName\" type=\"String\" value=\"" + typeof(Calculator).FullName + "\"/>");
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "dotnet-module", path, "Call"), "mOKButton", dialog =>
			{
				// The user picks the constructor, types "." after it and picks the property the object gives.
				var invocation = (ModuleUI.DotNetInvocationControl)dialog.Controls.Find("mDotNetInvocationControl", true)[0];
				invocation.SelectCall(0, true);
				invocation.PopulateMemberListBox(true, 0);
				PickMember(invocation, "Calculator(Double start)");
				var text = (ModuleUI.DotNetInvocationRichTextBox)dialog.Controls.Find("mInvocationRichTextBox", true)[0];
				text.Select(text.CallText.Length, 0);
				typeof(ModuleUI.DotNetInvocationControl).GetMethod("mInvocationRichTextBox_PreviewKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(invocation, new object[] { text, new PreviewKeyDownEventArgs(Keys.OemPeriod) });
				text.SelectedText = ".";
				PickMember(invocation, "Total - Get");
				// Then the value of start: the rows are the first call, the object it makes, start.
				var grid = (NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl)dialog.Controls.Find("mParametersPropertyPanel", true)[0];
				var cell = grid.StartEditing(2, (int)ModuleUI.StepDotNetModuleSettingsCtrl.ColumnId.Value) ? grid.Controls.OfType<NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox>().FirstOrDefault() : null;
				if (cell != null)
				{
					cell.SelectAll();
					cell.SelectedText = "2";
					cell.CommitIfModified();
					grid.StopEditing();
				}
			}));
			string file = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"Signature\" type=\"String\" value=\"Calculator(Double start)\" />", file);
			Assert.Contains("<Prop name=\"Signature\" type=\"String\" value=\"Total - Get\" />", file);
			Assert.Matches("<Prop name=\"Name\" type=\"String\" value=\"start\" />\\s*<Prop name=\"ArgVal\" type=\"String\" value=\"2\" />", file);
			File.Delete(path);
		}

		[Fact]
		public void LabVIEWModuleDialogOpensOnAVICallAndKeepsIt()
		{
			string path = RunAndClick("lv-module", "VI", "mOKButton", 0);
			Assert.Contains("<Prop name=\"VIPath\" type=\"String\" value=\"Add.vi\"/>", File.ReadAllText(path));
		}

		// ---- LabVIEW remote computer, NXG .gll pick, Python adapter settings ----

		static T Find<T>(Form dialog, string name) where T : Control
		{
			return (T)dialog.Controls.Find(name, true)[0];
		}

		// Clicks the button once the dialog's background work (started by an edit) has enabled it; closes the dialog if it stays disabled.
		static void ClickWhenEnabled(Form dialog, string button)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 200 };
			int ticks = 0;
			timer.Tick += (s, e) =>
			{
				if (dialog.IsDisposed || !dialog.Visible || ++ticks > 100)
				{
					timer.Dispose();
					if (!dialog.IsDisposed && dialog.Visible)
						dialog.Close();
				}
				else if (Find<Button>(dialog, button).Enabled)
				{
					timer.Dispose();
					Find<Button>(dialog, button).PerformClick();
				}
			};
			timer.Start();
		}

		[Fact]
		public void LabVIEWModuleDialogSavesTheRemoteComputerSetting()
		{
			string path = RunAndClick("lv-module", "VI", "mOKButton", 0, dialog =>
			{
				Find<TabControl>(dialog, "mTabControl").SelectedIndex = 1;
				Find<CheckBox>(dialog, "mRunVIRemoteComputerCheck").Checked = true;
			});
			// Turned on, the remote host starts as the local computer.
			Assert.Contains("<Prop name=\"RemoteHost\" type=\"String\" value=\"localhost\" />", File.ReadAllText(path));
		}

		[Fact]
		public void NXGModuleDialogTakesAGLLPathAndTheGLLPickerAnItemOfIt()
		{
			EngineHome();
			string path = SeqEditSupportTests.CopyExample("ModuleDialogs.seq.xml");
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Math.gll"), "Math:Add.gvi\nMath:Sub.gvi\n");
			Func<string, string, Action<Form>, int> run = (job, button, act) => RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, job, path, "GVI"), button, act);
			Assert.Equal(0, run("nxg-module", "mOKButton", dialog =>
			{
				Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mGllPathControl").ComboBox.SetControlText("Math.gll");
				ClickWhenEnabled(dialog, "mOKButton");
			}));
			Assert.Contains("<Prop name=\"GLLPath\" type=\"String\" value=\"Math.gll\" />", File.ReadAllText(path));
			// The picker's OK is enabled once a GVI is selected: the test names the library, selects Sub.gvi and clicks it.
			Assert.Equal(0, run("nxg-select-gll", "mNodeItemsTreeView", dialog =>
			{
				Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mGllPathControl").ComboBox.SetControlText("Math.gll");
				var tree = Find<TreeView>(dialog, "mNodeItemsTreeView");
				tree.ExpandAll();
				tree.SelectedNode = tree.Nodes.Find("Sub.gvi", true)[0];
				Find<Button>(dialog, "mOKButton").PerformClick();
			}));
			Assert.Contains("<Prop name=\"GVIQualifiedName\" type=\"String\" value=\"Math:Sub.gvi\" />", File.ReadAllText(path));
		}

		[Fact]
		public void PythonAdapterDialogSavesTheVersionTheVirtualEnvironmentAndTheModuleViewer()
		{
			EngineHome();
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "python-adapter"), "mOKButton", dialog =>
			{
				Find<NationalInstruments.TestStand.SeqEdit.Support.TSComboBox>(dialog, "mPythonVersionComboBox").SetControlText("3.11");
				Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mVirtualEnvironmentPathControl").ComboBox.SetControlText("venv");
				Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mModuleViewerAppPathControl").ComboBox.SetControlText("viewer");
				Find<TextBox>(dialog, "mModuleViewerAppArgsTextBox").Text = "-r %ModulePath%";
			}));
			// They are kept in the adapter configuration file, and the dialog shows them when it opens again.
			string cfg = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME"), "Cfg", "FileType_AdapterConfigFile.xml"));
			foreach (string setting in new[] { "PythonVersion\" type=\"String\" value=\"3.11\"", "PythonVirtualEnvironmentPath\" type=\"String\" value=\"venv\"",
				"PyModuleViewerAppPath\" type=\"String\" value=\"viewer\"", "PyModuleViewerAppArguments\" type=\"String\" value=\"-r %ModulePath%\"" })
				Assert.Contains("<Prop name=\"_PythonAdp_" + setting + " />", cfg);
			string shown = null;
			Assert.Equal(1, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "python-adapter"), "mCancelButton", dialog =>
				shown = Find<Control>(dialog, "mPythonVersionComboBox").Text + " " + Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mVirtualEnvironmentPathControl").RelativePath + " " +
					Find<NationalInstruments.TestStand.SeqEdit.Support.PathControl>(dialog, "mModuleViewerAppPathControl").RelativePath + " " + Find<TextBox>(dialog, "mModuleViewerAppArgsTextBox").Text));
			Assert.Equal("3.11 venv viewer -r %ModulePath%", shown);
		}

		[Fact]
		public void PropertyNodeDialogOpensForLabVIEWAndNXGStepsAndCancels()
		{
			RunAndClick("property-node", "VI", "mCancelButton", 1);
			RunAndClick("nxg-property-node", "GVI", "mCancelButton", 1);
		}

		[Fact]
		public void PropertyNodeDialogPutsThePickedClassAndPropertyInTheStepAndShowsThemWhenReopened()
		{
			// The catalog is examples/Host/files/EngineHome/Cfg/PropertyNodes.xml: the user picks the Trigger class, selects its
			// first property (Level, read and write: written by default), whose help shows, reads it (direction Out), OK.
			string help = null;
			string path = RunAndClick("property-node", "VI", "mOKButton", 0, dialog =>
			{
				Pick(dialog, "mNodeClassControl");
				Find<Button>(dialog, "mSelectPropertyButton").PerformClick();
				help = Find<Control>(dialog, "mPropertyDescriptionText").Text;
				// The direction column (11) takes what its drop list holds.
				Find<DragonNet.WndPropertyPanel>(dialog, "mSelectedPropertyDisplay").RootObject.GetChild(0).SetObjectValue(new DragonNet.TIWValueArgs(11),
					NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNodePropertyDirections.LabVIEWOutPropertyDirection);
			});
			Assert.Equal("Data type: Number. Level in volts that starts a record.", help);
			string text = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"NodeClassDataName\" type=\"String\" value=\"ScopeTrigger\" />", text);
			Assert.Matches("<Prop name=\"DataName\" type=\"String\" value=\"Level\" />\\s*<Prop name=\"UniqueID\" type=\"String\" value=\"1101\" />\\s*<Prop name=\"Direction\" type=\"Number\" value=\"1\" />", text);
			// Reopened, it shows the class, the property and its direction: OK without a change keeps the step as it was.
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "property-node", path, "VI"), "mOKButton"));
			Assert.Equal(text, File.ReadAllText(path));
		}

		[Fact]
		public void NXGModuleDialogAndThePickersOpenOnAGVICall()
		{
			RunAndClick("nxg-module", "GVI", "mOKButton", 0);
			RunAndClick("nxg-select-gll", "GVI", "mCancelButton", 1);
			// A step without a project: the picker shows the error and the module stays.
			RunAndClick("nxg-select", "GVI", "mCancelButton", 1);
		}

		[Fact]
		public void NXGProjectPickerPutsThePickedModuleInTheStep()
		{
			string project = SeqEditSupportTests.CopyExample("Math.lvproject");
			string path = SequenceFile("LabVIEW NXG Adapter", "<Prop name=\"GVICall\" type=\"Container\"><Prop name=\"ProjectPath\" type=\"String\" value=\"" + Path.GetFileName(project) + "\"/></Prop>");
			// Without a window manager the dialog is never activated (which loads the project): the user types "S" in the search
			// box and erases it, refreshes, and once the tree shows (it paints) types "Su", picks what it lists, Sub.gvi, and
			// clicks OK.
			bool listed = false;
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "nxg-select", path, "Call"), "mRefreshButton", dialog =>
			{
				var search = Find<TextBox>(dialog, "mSearchTextBox");
				Action<string, Keys> type = (text, key) =>
				{
					search.Text = text;
					typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(search, new object[] { new KeyEventArgs(key) });
				};
				type("S", Keys.S);
				type("", Keys.Back);
				var tree = Find<TreeView>(dialog, "mNodeItemsTreeView");
				var painted = new ManualResetEvent(false);
				tree.Paint += (sender, e) => painted.Set();
				// A watcher waits (at most 10 s) for the tree to show, then the user goes on on the dialog's thread.
				new Thread(() =>
				{
					painted.WaitOne(10000);
					dialog.BeginInvoke((Action)(() =>
					{
						type("Su", Keys.U);
						TreeNode[] sub = tree.Nodes.Find("Sub.gvi", true);
						listed = painted.WaitOne(0) && sub.Length == 1 && tree.Nodes.Find("Add.gvi", true).Length == 0;
						if (!listed)
						{
							dialog.Close();
							return;
						}
						tree.SelectedNode = sub[0];
						Find<Button>(dialog, "mOKButton").PerformClick();
					}));
				}) { IsBackground = true }.Start();
			}));
			Assert.True(listed);
			Assert.Contains("<Prop name=\"ModuleQualifiedName\" type=\"String\" value=\"Math:Sub.gvi\" />", File.ReadAllText(path));
			File.Delete(path);
			File.Delete(project);
		}

		[Fact]
		public void NXG2020R2ModuleDialogTakesATypedModuleName()
		{
			// The user drops the module path's list down (the engine home's recent modules), then types a name.
			string path = RunAndClick("nxg-module-2020r2", "GVI", "mOKButton", 0, dialog =>
			{
				var module = (NationalInstruments.TestStand.SeqEdit.Support.PathControl)dialog.Controls.Find("mModuleQualifiedNamePathControl", true)[0];
				typeof(ComboBox).GetMethod("OnDropDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(module.ComboBox, new object[] { EventArgs.Empty });
				module.ComboBox.SetControlText("Sub.gvi");
			});
			Assert.Contains("<Prop name=\"ModuleQualifiedName\" type=\"String\" value=\"Sub.gvi\" />", File.ReadAllText(path));
		}

		[Fact]
		public void NXGAdapterDialogSavesTheEarlyAccessSetting()
		{
			EngineHome();
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "nxg-adapter"), "mOKButton",
				dialog => ((CheckBox)dialog.Controls.Find("mEarlyAcessCheckBox", true)[0]).Checked = false));
			string cfg = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME"), "Cfg", "FileType_AdapterConfigFile.xml"));
			Assert.Contains("name=\"_GVIAdp_DisableEarlyAccess\" type=\"Boolean\" value=\"False\"", cfg);
			var adapter = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter)Host.Program.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter");
			bool autoBuild = adapter.AutoBuildComponentOutput;
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "nxg-adapter-2020r2"), "mOKButton",
				dialog => ((CheckBox)dialog.Controls.Find("mAutoBuildCheckBox", true)[0]).Checked = !autoBuild));
			Assert.Equal(!autoBuild, adapter.AutoBuildComponentOutput);
		}

		[Fact]
		public void PythonModuleDialogShowsACallOfAnInstancesMethodAndSavesThePickedScope()
		{
			// The step calls a method of a class instance (type CallMethod, scope ClassInstance: their lists' positions 1 and 2);
			// the user sees them with the function and instance boxes enabled, then picks the next scope, Module (no class).
			string path = SequenceFile("Python Adapter", "<Prop name=\"PythonCall\" type=\"Container\"><Prop name=\"OperationScope\" type=\"Number\" value=\"2\"/>" +
				"<Prop name=\"OperationType\" type=\"Number\" value=\"1\"/></Prop>");
			string shown = null;
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "python-module", path, "Call"), "mOKButton", dialog =>
			{
				shown = Find<ComboBox>(dialog, "mOperationTypeComboBox").SelectedIndex + " " + Find<ComboBox>(dialog, "mOperationScopeComboBox").SelectedIndex + " " +
					Find<Control>(dialog, "mFunctionAndAttributeNameComboBox").Enabled + " " + Find<Control>(dialog, "mClassInstanceExpressionTextBox").Enabled;
				Pick(dialog, "mOperationScopeComboBox");
				shown += " " + Find<Control>(dialog, "mClassNameComboBox").Enabled;
			}));
			Assert.Equal("1 2 True True False", shown);
			string file = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"OperationScope\" type=\"Number\" value=\"0\" />", file);
			Assert.Contains("<Prop name=\"OperationType\" type=\"Number\" value=\"1\" />", file);
			File.Delete(path);
		}

		[Fact]
		public void PythonModuleDialogOffersNoNumPyArrayTypeForAParameter()
		{
			// The step's function returns a dynamic value and takes a number x (the rows: the return value, x). The user clicks
			// x's type cell, then the arrow at its right end: the list holds the types a parameter may take, a NumPy array not
			// among them (a parameter can't be changed to one).
			string result = "<Prop name=\"AdditionalResults\" type=\"Container\"><Prop name=\"Input\" type=\"Container\" kind=\"Result\"><Prop name=\"CheckedState\" type=\"Number\" value=\"0\"/></Prop>" +
				"<Prop name=\"Output\" type=\"Container\" kind=\"Result\"><Prop name=\"CheckedState\" type=\"Number\" value=\"0\"/></Prop></Prop>";
			string path = SequenceFile("Python Adapter", "<Prop name=\"PythonCall\" type=\"Container\"><Prop name=\"Parameters\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype>" +
				"<Prop name=\"[0]\" type=\"Container\"><Prop name=\"Name\" type=\"String\" value=\"Return Value\"/><Prop name=\"Category\" type=\"Number\" value=\"3\"/>" + result + "</Prop>" +
				"<Prop name=\"[1]\" type=\"Container\"><Prop name=\"Name\" type=\"String\" value=\"x\"/><Prop name=\"Category\" type=\"Number\" value=\"7\"/>" + result + "</Prop></Prop></Prop>");
			string[] listed = null;
			RunAndClick(() => Host.ModuleHost.Run(Host.Program.Engine, "python-module", path, "Call"), "mParametersPropertyPanel", dialog =>
			{
				var grid = Find<NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl>(dialog, "mParametersPropertyPanel");
				int x = grid.Columns.GetLeft(grid.Columns.GetColumnIndexFromId((int)ModuleUI.StepPythonModuleSettingsCtrl.ColumnID.Type));
				var steps = new Action[]
				{
					() => PostedInput.Click(grid, new System.Drawing.Point(x + 10, grid.Font.Height + 8 + grid.RowHeight + grid.RowHeight / 2)),
					() => PostedInput.Click(grid.ActiveChildControl, new System.Drawing.Point(grid.ActiveChildControl.Width - 5, grid.ActiveChildControl.Height / 2)),
					() => listed = ((ComboBox)grid.ActiveChildControl).Items.Cast<object>().Select(item => item.ToString()).ToArray(),
					() => dialog.Close(),
				};
				int next = 0;
				var timer = new System.Windows.Forms.Timer { Interval = 200 };
				timer.Tick += delegate { steps[next++](); if (next == steps.Length) timer.Dispose(); };
				timer.Start();
			});
			File.Delete(path);
			Assert.Contains("PythonParameterCategories.PythonParamCategory_Numeric", listed);
			Assert.DoesNotContain("PythonParameterCategories.PythonParamCategory_NumPyArray", listed);
		}

		[Fact]
		public void PythonModuleDialogChangesTheOperationScopeAndTheAdapterDialogSetsTheAdapter()
		{
			string path = RunAndClick("python-module", "Py", "mOKButton", 0, dialog => Pick(dialog, "mOperationScopeComboBox"));
			Assert.DoesNotContain("<Prop name=\"OperationScope\" type=\"Number\" value=\"0\"/>", File.ReadAllText(path));
			var adapter = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonAdapter)Host.Program.Engine.GetAdapterByKeyName("Python Adapter");
			bool before = adapter.DisplayConsoleForInterpreterSessions;
			Assert.Equal(0, RunAndClick(() => Host.ModuleHost.Configure(Host.Program.Engine, "python-adapter"), "mOKButton",
				dialog => ((CheckBox)dialog.Controls.Find("mDisplayConsoleForInterpreterSessions", true)[0]).Checked = !before));
			Assert.Equal(!before, adapter.DisplayConsoleForInterpreterSessions);
		}
	}
}
