/*
 * Drives the host program's property-loader jobs (settings dialog, advanced options, import
 * preview, export selector, database connections, lookup details) against private copies of an
 * example sequence file, then checks the saved XML text, the job's printed output or values read
 * from the preview. Helpers build a temporary engine home that EDITOR_ENGINE_HOME points at only
 * while a job runs, and patch the copy's text with first-occurrence replacements to set a source's
 * options, a group, an alias file or a workbook. Dialogs are driven on their own thread by named
 * button presses and control values, or from timers and background threads that marshal reads
 * through Invoke. Database cases return early when pg_isready finds no local server, and drop
 * their uniquely named table afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using Xl = DocumentFormat.OpenXml.Spreadsheet;
using Host;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The cases share process-wide state: the console writer swapped by Run and the
	/// EDITOR_ENGINE_HOME variable set by RunOnExample, so two of them running at once in this
	/// class would see each other's values.
	/// </summary>
	public class PropertyLoaderUIJobsTests
	{
		/// <summary>
		/// Runs a job of the host in-process and gives what it printed, with trailing line breaks
		/// removed; Console.Out is restored even when Main throws, so a failing job does not leave
		/// later output captured.
		/// </summary>
		static string Run(params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Program.Main(args); }
			finally { Console.SetOut(stdout); }
			// Trimming both CR and LF lets the expected strings omit the final newline on either
			// line-ending convention.
			return output.ToString().TrimEnd('\r', '\n');
		}

		// A copy of the example in a folder of its own: tests write the files it names (Limits.csv, Limits.pla) beside it,
		// and other runs share the temp folder.
		static string CopyExample()
		{
			// The shared helper's copy is moved, not copied again, so only the fresh folder holds
			// the example.
			string path = SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml");
			// A new GUID folder per call keeps the relative files the example names (Limits.csv,
			// Limits.pla, Limits.xlsx) apart between cases.
			string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), Path.GetFileName(path));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Move(path, copy);
			return copy;
		}

		// A job on a copy of the example file, with an engine home whose Bin holds the core.
		static string RunOnExample(string formType, Action<Form> act, params string[] args)
		{
			// Without the Excel plug-in: only PropertyLoader.dll is placed in the engine home.
			return RunOnExample(false, formType, act, args);
		}

		// The same, with the Excel plug-in beside the core and in the engine's plug-in folder when asked.
		static string RunOnExample(bool excel, string formType, Action<Form> act, params string[] args)
		{
			// The "plh" plus GUID folder is a fresh engine home per job; the loader looks for
			// plug-ins under Components/PropertyLoader/PropertyLoader of it.
			string home = Path.Combine(Path.GetTempPath(), "plh" + Guid.NewGuid().ToString("N"));
			string plugins = Path.Combine(home, "Components", "PropertyLoader", "PropertyLoader");
			Directory.CreateDirectory(Path.Combine(home, "Bin"));
			Directory.CreateDirectory(plugins);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PropertyLoader.dll"), Path.Combine(home, "Bin", "PropertyLoader.dll"));
			// With excel false the array is empty and the loop copies nothing; with true both DLLs
			// go to Bin and to the plug-in folder.
			foreach (string dll in excel ? new[] { "NI_Excel.dll", "DocumentFormat.OpenXml.dll" } : new string[0])
			{
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(home, "Bin", dll));
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(plugins, dll));
			}
			// Set before the job and cleared in finally, so the next job (or a case that sets its
			// own home) does not inherit this folder.
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try { return TSUtilsJobsTests.RunWithForm(formType, act, args); }
			finally { Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", null); }
		}

		/// <summary>
		/// The example starts with two sources (rows 0 and 1), so the added one is row 2; removing
		/// row 0 takes out the CSV source, and the saved file then names the added source "Source
		/// 2".
		/// </summary>
		[Fact]
		public void SettingsDialogAddsASourceOfTheChosenTypeRemovesTheSelectedOneAndSavesOnOk()
		{
			string path = CopyExample();
			Assert.Equal("2", RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// The added source is appended and selected; the user picks its type in its plug-in cell.
					TSUtilsJobsTests.Press(f, "mAddPropertyLoaderButton");
					PropertyPanelControl sources = Panel<NI_PropertyLoaderConfigurationControl>(f);
					// Column 2 is the plug-in cell; StartEditing is false when no editor opens,
					// and then the type is left unchosen and the PluginId assertion below fails.
					if (sources.StartEditing(2, 2))
					{
						TSComboBox type = sources.Controls.OfType<TSComboBox>().Single();
						// The combo holds item objects; the entry whose text is "Database
						// (PostgreSQL)" gives the value set, which the later database cases write
						// in directly as this same plug-in id.
						type.SetControlValue(type.Items.Cast<NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem>().First(i => i.Text == "Database (PostgreSQL)").Value);
						sources.StopEditing();
					}
					sources.SelectSingleRow(0);
					TSUtilsJobsTests.Press(f, "mRemovePropertyLoaderButton");
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-settings", path, "Load Limits"));
			string text = File.ReadAllText(path);
			Assert.DoesNotContain("Limits.csv", text);
			// Cutting the text from the added source's element makes the two assertions below
			// apply to it and what follows, not to the removed or first sources.
			string added = text.Substring(text.IndexOf("<Prop name=\"Source 2\" type=\"Container\">", StringComparison.Ordinal));
			Assert.Contains("\"PluginId\" type=\"String\" value=\"76806EE6-BD0D-41AE-A58B-B3809508C92B\"", added);
			Assert.Contains("\"PluginType\" type=\"Number\" value=\"1\"", added);
		}

		[Fact]
		public void SettingsDialogTakesABrowsedSourceFileAsItsPath()
		{
			string path = CopyExample();
			string csv = Path.Combine(Path.GetDirectoryName(path), "Limits.csv");
			// Only a header row is needed: the browse answer just has to name an existing file.
			File.WriteAllText(csv, "Property,Value\r\n");
			string shown = null;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// The first source's browse button (in its path cell) opens the file dialog.
					PropertyPanelControl sources = Panel<NI_PropertyLoaderConfigurationControl>(f);
					int column = (int)NI_PropertyLoaderConfigurationControl.ColumnIds.SourcePath;
					// The answer is queued before the click, so the file dialog the browse button
					// opens returns this path without waiting on a user.
					FileDialogs.Answer(csv);
					SweepJobsTests.ClickCellButton(sources, 0, column, (DragonNet.ElementId)22);
					// RenderValue gives the cell's text as drawn, which is compared with the
					// verbatim-string expression below.
					shown = sources.GetRowData(0).GetStringValue(new DragonNet.TIWValueArgs(column) { ValueContext = DragonNet.ValueContext.RenderValue });
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-settings", path, "Load Limits");
			// The path is kept as a verbatim string, which evaluates to the path: not shown as an empty expression.
			Assert.Equal("@\"" + csv + "\"", shown);
			// In the XML the expression's quotes are escaped as &quot;, giving @&quot;path&quot;
			// inside the attribute.
			Assert.Contains("\"Location\" type=\"String\" value=\"@&quot;" + csv + "&quot;\"", File.ReadAllText(path));
		}

		[Fact]
		public void SettingsDialogSourcesStayIdleOnceOpenAndAClickOnAnEnabledBoxTakes()
		{
			string path = CopyExample();
			// Starting at -1 makes the assertion fail if the second tick never ran.
			int refreshes = -1;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				PropertyPanelControl sources = Panel<NI_PropertyLoaderConfigurationControl>(f);
				int step = 0, count = 0;
				// Counts every delayed refresh of the sources panel from here on; the first tick
				// zeroes the count, so refreshes caused by opening the dialog are not counted.
				sources.DelayedRefresh += delegate { count++; };
				Timer timer = new Timer { Interval = 500 };
				timer.Tick += delegate
				{
					if (++step == 1)
						count = 0;
					else if (step == 2)
					{
						// Half a second with nothing done; then the first source's Enabled box is clicked.
						refreshes = count;
						// x 8 falls in the first column (the Enabled box); y is the header height
						// (font height plus 8) plus half a row, the middle of row 0.
						PostedInput.Click(sources, new System.Drawing.Point(8, sources.Font.Height + 8 + sources.RowHeight / 2));
					}
					else
					{
						// The third tick disposes the timer so no fourth tick runs against the
						// closed dialog.
						timer.Dispose();
						TSUtilsJobsTests.Press(f, "mOKButton");
					}
				};
				timer.Start();
			}, "property-loader-settings", path, "Load Limits");
			// The sources are not refreshed again and again while idle.
			Assert.Equal(0, refreshes);
			// The click disabled the first source.
			Assert.Contains("<Prop name=\"Limits CSV\" type=\"Container\">\n                <Prop name=\"Enabled\" type=\"Boolean\" value=\"False\"", File.ReadAllText(path).Replace("\r", ""));
		}

		[Fact]
		public void SettingsDialogMovesTheSelectedSourceUp()
		{
			string path = CopyExample();
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// The second source (the workbook) selected moves up over the first.
					Panel<NI_PropertyLoaderConfigurationControl>(f).SelectSingleRow(1);
					// Row 1 is the workbook source; after moving up it is saved before the CSV
					// source.
					TSUtilsJobsTests.Press(f, "mMoveUpPropertyLoaderButton");
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-settings", path, "Load Limits");
			string text = File.ReadAllText(path);
			int workbook = text.IndexOf("<Prop name=\"Limits Workbook\"", StringComparison.Ordinal), csv = text.IndexOf("<Prop name=\"Limits CSV\"", StringComparison.Ordinal);
			// workbook >= 0 also guards against a missing element, since IndexOf gives -1 and -1 <
			// csv would pass alone.
			Assert.True(workbook >= 0 && workbook < csv);
		}

		// The property panel whose nearest user control is of type T.
		internal static PropertyPanelControl Panel<T>(Form form) where T : UserControl
		{
			// Several panels share the name mPropertyPanelControl, so the owning user control
			// tells them apart; First throws when none matches.
			return form.Controls.Find("mPropertyPanelControl", true).OfType<PropertyPanelControl>().First(p =>
			{
				// The walk follows Parent up to the nearest UserControl, so each named panel is
				// expected to sit inside one; the form is not a UserControl.
				Control owner = p.Parent;
				while (!(owner is UserControl))
					owner = owner.Parent;
				return owner is T;
			});
		}

		[Fact]
		public void AdvancedOptionsLetTheFirstSourceStopUsingTheCurrentFile()
		{
			string path = CopyExample();
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				((CheckBox)f.Controls.Find("mCurrentFileCheckBox", true)[0]).Checked = false;
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			string text = File.ReadAllText(path);
			// Both assertions pass only when the file holds a False and a True, so the change
			// reached the first source while another source keeps the flag set.
			Assert.Contains("\"UseCurrentFile\" type=\"Boolean\" value=\"False\"", text);
			Assert.Contains("\"UseCurrentFile\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void AdvancedOptionsSetTheTargetSequenceAndAnErrorForAPropertyTheFileLacks()
		{
			string path = CopyExample();
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// The whole text is replaced by a quoted expression and committed; without
					// CommitIfModified the typed text would not be taken before OK.
					TSExprTextBox sequence = (TSExprTextBox)f.Controls.Find("mSpecifySequenceExpression", true)[0];
					sequence.SelectAll();
					sequence.SelectedText = "\"Calibrate\"";
					sequence.CommitIfModified();
					// The missing-property behaviour is a row of the common options on the first tab.
					((TabControl)f.Controls.Find("mTabControl", true)[0]).SelectedIndex = 0;
					PropertyPanelControl common = Panel<NI_PropertyLoaderCommonOptionsControl>(f);
					// Row 4, column 1 is the missing-in-destination choice; StopEditing runs only
					// when both the editor opened and the value was accepted.
					if (common.StartEditing(4, 1) && common.Controls.OfType<TSComboBox>().Single().SetControlValue((int)PropertyNotPresentInDestinationOperation.Error))
						common.StopEditing();
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-advanced", path, "Load Limits");
			string text = File.ReadAllText(path);
			string first = text.Substring(text.IndexOf("<Prop name=\"Limits CSV\"", StringComparison.Ordinal));
			Assert.Contains("\"Sequence\" type=\"String\" value=\"&quot;Calibrate&quot;\"", first);
			// The Error choice is saved as 0; the same number is what WithOptions writes for this
			// option in later cases.
			Assert.Contains("\"PropertiesMissingInDestinationAction\" type=\"Number\" value=\"0\"", first);
			// An import of all rows then stops at a row whose property the file lacks.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\nFileGlobals.Limit,2.5\r\nFileGlobals.Missing,3\r\n");
			// Record.Exception keeps the job's failure instead of letting it end the case; its
			// ToString includes inner exceptions, where the message is looked for.
			Exception error = Record.Exception(() => RunOnExample("ImportPreviewForm", f => f.Close(), "property-preview", path, "Load Limits"));
			Assert.Contains("FileGlobals.Missing is not in the sequence file", error.ToString());
		}

		[Fact]
		public void PreviewShowsTheImportWithoutChangingTheFile()
		{
			string path = CopyExample();
			// The source skips what the file lacks.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\nFileGlobals.Limit,2.5\r\nFileGlobals.Missing,3\r\n");
			string text = File.ReadAllText(path);
			// The job prints 1 here; the file text read before and after must be identical, so the
			// preview writes nothing back.
			Assert.Equal("1", RunOnExample("ImportPreviewForm", f => f.Close(), "property-preview", path, "Load Limits"));
			Assert.Equal(text, File.ReadAllText(path));
		}

		[Fact]
		public void PreviewStepsThroughTheDifferencesWithItsShortcutKeysOneAKey()
		{
			// The gain and the limit differ. The user clicks the first row (Seq), then F8, Ctrl+Shift+N and F7 each step once:
			// into Seq to the gain, to the gain's value, back to the gain.
			string path = WithOptions("FileGlobals.Limit,2.5\r\n\"Sequence[\"\"MainSequence\"\"].Locals.Gain\",9\r\n");
			var focused = new System.Collections.Generic.List<string>();
			RunOnExample("ImportPreviewForm", f =>
			{
				DragonNet.WndPropertyPanel panel = ((FileDifferUI.DifferDifferencesControl)f.Controls.Find("mDifferencesControl", true)[0]).DifferencesPropertyPanel;
				// A background thread waits and sends input while the preview's modal loop runs;
				// each read of the panel goes through f.Invoke onto the form's thread.
				new System.Threading.Thread(() =>
				{
					try
					{
						// The window laid out, its first row is clicked.
						System.Threading.Thread.Sleep(1000);
						// The click point is computed on the form's thread: x 150 lands inside the
						// row, y is header height plus half a row, the middle of the first row.
						IOConfigJobsTests.Click(panel, (System.Drawing.Point)f.Invoke((Func<System.Drawing.Point>)(() => new System.Drawing.Point(150, panel.Font.Height + 8 + panel.RowHeight / 2))));
						foreach (string keys in new[] { "F8", "Control_L+Shift_L+n", "F7" })
						{
							System.Threading.Thread.Sleep(500);
							// Key names like "Control_L+Shift_L+n" are split on '+' so the keys
							// are held together as one chord.
							IOConfigJobsTests.Chord(panel, keys.Split('+'));
							System.Threading.Thread.Sleep(500);
							// After each chord the focused row's item name is taken; a row that is
							// not a difference item gives null.
							focused.Add((string)f.Invoke((Func<string>)(() => (panel.GetRowData(panel.FocusCellRow) as FileDifferUI.DifferDifferencesControl.ItemDifferData)?.ItemName)));
						}
					}
					// A window closed already (by a failure) leaves the list short.
					catch (InvalidOperationException) { }
					finally { if (!f.IsDisposed) f.BeginInvoke((Action)f.Close); }
				}).Start();
			}, "property-preview", path, "Load Limits");
			Assert.Equal(new[] { "Gain", "Value", "Gain" }, focused);
		}

		[Fact]
		public void PreviewOfADatabaseSourceImportsTheFilteredRowsOfTheTableItsOptionsName()
		{
			// A nonzero exit from pg_isready means no local server, and the case returns with
			// nothing checked.
			if (PropertyLoaderUITests.Shell("pg_isready -q -h localhost") != 0)
				return;
			// A GUID suffix gives a table name no other run uses.
			string table = "pl" + Guid.NewGuid().ToString("N");
			string path = CopyExample();
			// The first source made a database source, its table named where the pane's table box sets it, with a filter.
			File.WriteAllText(path, File.ReadAllText(path).Replace("41DC9DED-3DD3-4F46-89E2-BA08B660973B", "76806EE6-BD0D-41AE-A58B-B3809508C92B")
				.Replace("&quot;Limits.csv&quot;", "&quot;" + PropertyLoaderUITests.Connection + "&quot;")
				.Replace("<Prop name=\"DecimalPoint\" type=\"String\" value=\".\"/>", "<Prop name=\"GroupTableName\" type=\"String\" value=\"\"/><Prop name=\"PropertyTableName\" type=\"String\" value=\"" + table + "\"/>" +
				"<Prop name=\"Filter\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype><Prop name=\"[0]\" type=\"Container\">" +
				"<Prop name=\"ColumnName\" type=\"String\" value=\"station\"/><Prop name=\"ExpectedValue\" type=\"String\" value=\"A\"/></Prop></Prop>"));
			// Two limit rows differ only by station; the filter must keep 7.25 (station A) and
			// drop 9 (station B).
			PropertyLoaderUITests.Psql("CREATE TABLE " + table + " (property text, value numeric, station text); INSERT INTO " + table + " VALUES ('FileGlobals.Limit', 7.25, 'A'), ('FileGlobals.Limit', 9, 'B');");
			double limit = 0;
			try
			{
				Assert.Equal("1", RunOnExample("ImportPreviewForm", f =>
				{
					// The preview's second file is the imported copy; the limit is read from its
					// data as FileGlobalDefaults.Limit.
					limit = ((NationalInstruments.TestStand.PropertyLoader.ImportPreviewForm)f).Preview.GetFileHolder(TSFileDiffer.Interop.DifferSourceFiles.secondDestination)
						.FileObject.Data.GetValNumber("FileGlobalDefaults.Limit", 0);
					f.Close();
				}, "property-preview", path, "Load Limits"));
			}
			finally { PropertyLoaderUITests.Psql("DROP TABLE " + table + ";"); }
			Assert.Equal(7.25, limit);
		}

		[Fact]
		public void DatabaseOptionsOfASourceWithoutConnectionTellOnValidateThatNoTablesCameAndStayOpen()
		{
			// The first source made a database source, with the database's options, that names no connection yet, as one just added.
			string path = CopyExample();
			// As the database case above but with an empty location, empty table names and an
			// empty filter array, so validation has nothing to fetch.
			File.WriteAllText(path, File.ReadAllText(path).Replace("41DC9DED-3DD3-4F46-89E2-BA08B660973B", "76806EE6-BD0D-41AE-A58B-B3809508C92B")
				.Replace("&quot;Limits.csv&quot;", "").Replace("<Prop name=\"DecimalPoint\" type=\"String\" value=\".\"/>", "<Prop name=\"GroupTableName\" type=\"String\" value=\"\"/>" +
				"<Prop name=\"PropertyTableName\" type=\"String\" value=\"\"/><Prop name=\"Filter\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype></Prop>"));
			string told = null;
			RunOnExample("PropertyLoaderSettingsDialog", f => new System.Threading.Thread(() =>
			{
				try
				{
					// The database plug-in's DLLs are copied into the engine home's plug-in folder
					// only once the dialog is open, from this thread.
					foreach (string dll in Directory.GetFiles(PropertyLoaderUITests.DatabasePlugIn, "*.dll"))
						File.Copy(dll, Path.Combine(Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME"), "Components", "PropertyLoader", "PropertyLoader", Path.GetFileName(dll)));
					// The user clicks the source's plug-in options, then their validate button; a message tells of the fetch.
					TreeView tree = (TreeView)f.Controls.Find("mTreeView", true)[0];
					IOConfigJobsTests.Click(tree, (System.Drawing.Point)f.Invoke((Func<System.Drawing.Point>)(() =>
					{
						// Node 1 under the first root is the source's plug-in options; its centre
						// is clicked, measured on the form's thread.
						System.Drawing.Rectangle node = tree.Nodes[0].Nodes[1].Bounds;
						return new System.Drawing.Point(node.Left + node.Width / 2, node.Top + node.Height / 2);
					})));
					Control validate = null;
					// Polls up to 50 times 200 ms (about ten seconds) for a visible validate
					// button; a null button then fails the click and ends in the catch below.
					for (int i = 0; i < 50 && validate == null; i++, System.Threading.Thread.Sleep(200))
						validate = (Control)f.Invoke((Func<Control>)(() => f.Controls.Find("mValidateButton", true).FirstOrDefault(c => c.Visible)));
					System.Threading.Thread.Sleep(1000);
					IOConfigJobsTests.Click(validate);
					// Only a TSMessageBox shown while the dialog is still visible is taken, so a
					// box left by an earlier case is not read.
					Form message = IOConfigJobsTests.WaitForForm(m => m is NationalInstruments.TestStand.TSUtils.TSMessageBox && f.Visible);
					told = (string)message.Invoke((Func<string>)(() => message.Controls.Find("mMessageText", true)[0].Text));
					// The box's first visible button dismisses it; the short wait lets the dialog
					// take focus again before OK.
					IOConfigJobsTests.Click(message.Controls.OfType<Button>().First(b => b.Visible));
					System.Threading.Thread.Sleep(500);
					IOConfigJobsTests.Click(f.Controls.Find("mOKButton", true)[0]);
				}
				catch (Exception)
				{
					// A dialog the clicks did not end is closed, so that the job returns and the test fails.
					try { f.BeginInvoke((Action)f.Close); } catch (Exception) { }
				}
			}) { IsBackground = true }.Start(), "property-loader-advanced", path, "Load Limits");
			// The message's text is compared as it stands, without being looked up or formatted.
			Assert.Equal("ERROR_FETCHING_TABLE", told);
		}

		[Fact]
		public void PreviewImportsARowNamedByAnAliasOfTheSourcesAliasFile()
		{
			// The alias file maps Low to the step's low limit; WithAliasFile also makes the source
			// name steps by Step.Name.
			string path = WithAliasFile("Low,Sequence[MainSequence].Step[Check Voltage].Limits.Low");
			// A value row names the alias as <Low>; the import resolves it through Limits.pla to
			// the step's low limit.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\n<Low>,0.5\r\n");
			// Starting at -1 fails the assertion if the preview never read the value.
			double low = -1;
			RunOnExample("ImportPreviewForm", f =>
			{
				// The imported copy is the preview's second file.
				low = ((ImportPreviewControl)f.Controls[0]).GetFileHolder(TSFileDiffer.Interop.DifferSourceFiles.secondDestination).FileObject
					.AsPropertyObject().GetValNumber("Seq.MainSequence.Main[\"Check Voltage\"].Limits.Low", 0);
				f.Close();
			}, "property-preview", path, "Load Limits");
			Assert.Equal(0.5, low);
		}

		/// <summary>
		/// The start of the ImportAllDataInSource attribute; appending True" or False" forms the
		/// whole attribute to swap.
		/// </summary>
		const string AllData = "\"ImportAllDataInSource\" type=\"Boolean\" value=\"";

		// A copy of the example whose first source has the options given (an option's name, its old value and its new one).
		static string WithOptions(string csv, params string[] options)
		{
			string path = CopyExample();
			string text = File.ReadAllText(path);
			// Options come in triples (name, old value, new value); the type in the matched
			// attribute follows the name: DecimalPoint is a String, ImportAllDataInSource a
			// Boolean, every other name a Number. For
			// "PropertiesMissingInDestinationAction","1","0" the text type="Number" value="1"
			// becomes value="0".
			for (int i = 0; i < options.Length; i += 3)
				text = ReplaceFirst(text, "\"" + options[i] + "\" type=\"" + (options[i] == "DecimalPoint" ? "String" : options[i] == "ImportAllDataInSource" ? "Boolean" : "Number") + "\" value=\"" + options[i + 1] + "\"",
					"\"" + options[i] + "\" type=\"" + (options[i] == "DecimalPoint" ? "String" : options[i] == "ImportAllDataInSource" ? "Boolean" : "Number") + "\" value=\"" + options[i + 2] + "\"");
			File.WriteAllText(path, text);
			// The CSV is always rewritten with a header, so csv carries only the value rows.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\n" + csv);
			return path;
		}

		// The file with a group of the first source selecting the limit and the mode.
		static string WithGroup(string path)
		{
			// The same array text serves SelectedProperties and, through Replace("Selected",
			// "All"), AllProperties, so both list the limit and the mode.
			const string strings = "<Prop name=\"SelectedProperties\" type=\"Array\"><Prototype><Prop name=\"\" type=\"String\"/></Prototype><Prop name=\"[0]\" type=\"String\" value=\"FileGlobals.Limit\"/>"
				+ "<Prop name=\"[1]\" type=\"String\" value=\"Sequence[&quot;MainSequence&quot;].Locals.Mode\"/></Prop>";
			// The group is inserted right after the first closing prototype in the file, making it
			// element [0] of the first source's group array; its id is the escaped
			// <AllPropertyLoaderGroup>.
			File.WriteAllText(path, ReplaceFirst(File.ReadAllText(path), "</Prop></Prototype>", "</Prop></Prototype><Prop name=\"[0]\" type=\"Container\"><Prop name=\"GroupId\" type=\"String\" value=\"&lt;AllPropertyLoaderGroup&gt;\"/><Prop name=\"GroupName\" type=\"String\"/>"
				+ "<Prop name=\"GroupDescription\" type=\"String\"/><Prop name=\"Precondition\" type=\"String\" value=\"True\"/>" + strings + strings.Replace("Selected", "All")
				+ "<Prop name=\"SelectedExpressions\" type=\"Array\"><Prototype><Prop name=\"\" type=\"String\"/></Prototype></Prop></Prop>"));
			return path;
		}

		// The numbers at the lookups in the preview's imported copy.
		static double[] Previewed(string path, params string[] lookups)
		{
			// Stays null when the form is not an ImportPreviewForm or the copy cannot be read; a
			// failing lookup surfaces as the job's exception.
			double[] values = null;
			RunOnExample("ImportPreviewForm", f =>
			{
				try
				{
					PropertyObject copy = ((NationalInstruments.TestStand.PropertyLoader.ImportPreviewForm)f).Preview.GetFileHolder(TSFileDiffer.Interop.DifferSourceFiles.secondDestination).FileObject.AsPropertyObject();
					// Each lookup is read as a number from the imported copy, in the order given;
					// with no lookups the array is empty.
					values = lookups.Select(lookup => copy.GetValNumber(lookup, 0)).ToArray();
				}
				finally { f.Close(); }
			}, "property-preview", path, "Load Limits");
			return values;
		}

		[Fact]
		public void PreviewTakesARowWithoutSequenceOrStepInTheTargetSequenceAndLeavesOutOtherSequences()
		{
			// All rows, an error for a property the file lacks; the target sequence is MainSequence, which has the gain and the step with a low limit.
			string path = WithOptions("Sequence.Locals.Gain,5\r\nSequence.Step.Limits.Low,0.25\r\n\"Sequence[\"\"Calibrate\"\"].Locals.Gain\",7\r\n",
				"PropertiesMissingInDestinationAction", "1", "0");
			// Sequence.Locals.Gain and Sequence.Step.Limits.Low name no sequence or step, and land
			// in MainSequence's gain and its one step's low limit.
			Assert.Equal(new[] { 5, 0.25 }, Previewed(path, "Seq.MainSequence.Locals.Gain", "Seq.MainSequence.Main[\"Check Voltage\"].Limits.Low"));
		}

		[Fact]
		public void PreviewImportsOnlyTheGroupsPropertiesAndStopsAtOneTheSourceLacksWhenAskedTo()
		{
			// A group selects the limit and the mode; the source has no mode.
			string csv = "FileGlobals.Limit,2.5\r\n\"Sequence[\"\"MainSequence\"\"].Locals.Gain\",9\r\n";
			// ImportAllDataInSource set False limits the import to the group, so the limit takes
			// 2.5 while the gain keeps 1 though the source says 9.
			Assert.Equal(new[] { 2.5, 1 }, Previewed(WithGroup(WithOptions(csv, "ImportAllDataInSource", "True", "False")), "FileGlobalDefaults.Limit", "Seq.MainSequence.Locals.Gain"));
			// PropertiesMissingInSourceAction set from 1 to 0 makes the group's Mode, absent from
			// the CSV, fail the job.
			Exception error = Record.Exception(() => Previewed(WithGroup(WithOptions(csv, "ImportAllDataInSource", "True", "False", "PropertiesMissingInSourceAction", "1", "0"))));
			Assert.Contains("Sequence[\"MainSequence\"].Locals.Mode is not in the source", error.ToString());
		}

		[Fact]
		public void PreviewCreatesWhatTheFileLacksReadingNumbersWithTheSourcesDecimalPoint()
		{
			// Destination action 2 creates the missing Offset; with the decimal point "," the
			// quoted cells "2,5" and "0,5" read as 2.5 and 0.5.
			string path = WithOptions("FileGlobals.Limit,\"2,5\"\r\nFileGlobals.Offset,\"0,5\"\r\n", "PropertiesMissingInDestinationAction", "1", "2", "DecimalPoint", ".", ",");
			Assert.Equal(new[] { 2.5, 0.5 }, Previewed(path, "FileGlobalDefaults.Limit", "FileGlobalDefaults.Offset"));
		}

		[Fact]
		public void AliasViewPutsAGenericAliasUnderEachSequenceAndTheOthersAtTheTop()
		{
			// Low names a sequence and step; Gain's lookup names no sequence, so the view files it
			// under each sequence's Alias Names.
			string path = WithAliasFile("Low,Sequence[MainSequence].Step[Check Voltage].Limits.Low\r\nGain,Sequence.Locals.Gain");
			PropertyObject aliases = null;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				PropertySelector selector = (PropertySelector)f.Controls.Find("mPropertySelector", true)[0];
				selector.DisplayAliasView();
				// Read from the selector's cache root after switching to the alias view, under its
				// Alias Names object.
				aliases = selector.VariablesViewControl.mCache.RootPropertyObject.GetPropertyObject("Alias Names", 0);
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			Assert.True(aliases.Exists("Low", 0));
			// Exists takes a nested lookup, so the generic Gain is found at MainSequence.Alias
			// Names.Gain.
			Assert.True(aliases.Exists("MainSequence.Alias Names.Gain", 0));
		}

		// A copy of the example whose first source uses an alias file (rows "alias,lookup") beside it and names steps by name.
		static string WithAliasFile(string rows)
		{
			string path = CopyExample();
			// The header row Alias,Property comes first; each row given adds one alias and a final
			// line break ends the file.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.pla"), "Alias,Property\r\n" + rows + "\r\n");
			string text = File.ReadAllText(path);
			text = ReplaceFirst(text, "\"AliasLocation\" type=\"String\" value=\"\"", "\"AliasLocation\" type=\"String\" value=\"&quot;Limits.pla&quot;\"");
			text = ReplaceFirst(text, "\"UseAlias\" type=\"Boolean\" value=\"False\"", "\"UseAlias\" type=\"Boolean\" value=\"True\"");
			// Step.Name as the step lookup makes lookups name steps by their names rather than by
			// ids.
			File.WriteAllText(path, ReplaceFirst(text, "\"StepUniqueIdLookup\" type=\"String\" value=\"\"", "\"StepUniqueIdLookup\" type=\"String\" value=\"Step.Name\""));
			return path;
		}

		static string ReplaceFirst(string text, string what, string by)
		{
			// Only the first match is replaced; when what is absent, IndexOf gives -1 and
			// Substring throws, so every pattern passed must occur in the text.
			int at = text.IndexOf(what, StringComparison.Ordinal);
			return text.Substring(0, at) + by + text.Substring(at + what.Length);
		}

		[Fact]
		public void SelectorTreeLeavesOutTheLoaderStepAndNamesAStepByItsId()
		{
			string path = CopyExample();
			// The export goes beside the copy with the same name and a .csv extension.
			string csv = Path.ChangeExtension(path, ".csv");
			int steps = -1;
			string output = RunOnExample("Form", f =>
			{
				ICache cache = FindExportControl(f).PropertySelector.VariablesViewControl.mCache;
				// Only the step after the loader step is left in the main group.
				steps = cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Main", 0).GetNumElements();
				cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Main[0].Limits.Low", 0), PropertySelectorCheckedState.Checked);
				TSUtilsJobsTests.Press(f, "mOkButton");
			}, "property-export", path, csv);
			// The printed lookup names the step by name, and the CSV's last row ends with its
			// value 0.
			Assert.Equal(1, steps);
			// The job names steps by their names.
			Assert.Equal("Sequence[\"MainSequence\"].Step[\"Check Voltage\"].Limits.Low", output);
			Assert.EndsWith(",0\r\n", File.ReadAllText(csv));
		}

		[Fact]
		public void DatabaseConnectionsAreReadFromTheIniFileAndWrittenBack()
		{
			string home = Path.Combine(Path.GetTempPath(), "plh" + Guid.NewGuid().ToString("N"));
			// The connections are kept in LocalCache/ConnectionSource.ini under the engine home.
			string ini = Path.Combine(home, "LocalCache", "ConnectionSource.ini");
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			// A saved string is kept in quoted lines of at most 80 characters.
			File.WriteAllText(ini, "[Main DB]\nDataLink Line0001=\"Host=localhost;Username=postgres\"\nDataLink Line0002=\";Database=postgres\"\n");
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try
			{
				// The job prints the pressed button and a connection string separated by a tab;
				// "Host=other" is the string the job starts with.
				Assert.Equal("OK\tHost=localhost;Username=postgres;Database=postgres", TSUtilsJobsTests.RunWithForm("PropertyLoaderDatabaseConfiguration", f =>
				{
					// Adding a connection creates a section named New Connection1, which OK writes
					// back to the ini file.
					TSUtilsJobsTests.Press(f, "mAddButton");
					((ListBox)f.Controls.Find("mConnectionList", true)[0]).SelectedIndex = 1;
					TSUtilsJobsTests.Press(f, "mOkButton");
				}, "property-db-config", "Host=other"));
			}
			finally { Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", null); }
			Assert.Contains("[New Connection1]", File.ReadAllText(ini));
		}

		[Fact]
		public void ExportSelectorWritesTheChosenPropertiesToTheCsv()
		{
			string path = CopyExample();
			string csv = Path.ChangeExtension(path, ".csv");
			string output = RunOnExample("Form", f =>
			{
				// As a click on the property's check box does.
				ICache cache = FindExportControl(f).PropertySelector.VariablesViewControl.mCache;
				// UpdateCheckedState on a cache object stands in for the click; the lookup under
				// Properties picks the limit's default.
				cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
				// The tree lists the sequences with their locals.
				cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Locals.Gain", 0), PropertySelectorCheckedState.Checked);
				TSUtilsJobsTests.Press(f, "mOkButton");
			}, "property-export", path, csv);
			// The job prints one lookup per line; carriage returns are dropped before comparing.
			Assert.Equal("FileGlobals.Limit\nSequence[\"MainSequence\"].Locals.Gain", output.Replace("\r", ""));
			// A lookup holding quotes is itself quoted with doubled quotes, as CSV writes it.
			Assert.Equal("Property,Value\r\nFileGlobals.Limit,1.5\r\n\"Sequence[\"\"MainSequence\"\"].Locals.Gain\",1\r\n", File.ReadAllText(csv));
		}

		[Fact]
		public void ExportSelectorUpdatesTheChosenPropertiesRowsInTheTableAndAddsTheOthers()
		{
			// Returns with nothing checked when pg_isready finds no local server.
			if (PropertyLoaderUITests.Shell("pg_isready -q -h localhost") != 0)
				return;
			string table = "pl" + Guid.NewGuid().ToString("N");
			// Columns lookup, amount and grp; the limit already has a row in group g1.
			PropertyLoaderUITests.Psql("CREATE TABLE " + table + " (lookup text, amount numeric, grp text); INSERT INTO " + table + " VALUES ('FileGlobals.Limit', 1, 'g1');");
			try
			{
				RunOnExample("Form", f =>
				{
					ICache cache = FindExportControl(f).PropertySelector.VariablesViewControl.mCache;
					cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
					cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Locals.Gain", 0), PropertySelectorCheckedState.Checked);
					TSUtilsJobsTests.Press(f, "mOkButton");
				}, "property-export", CopyExample(), PropertyLoaderUITests.Connection, table);
				// The limit's row keeps its group; the numeric column reads the values as numbers.
				Assert.Equal(new[] { "FileGlobals.Limit|1.5|g1", "Sequence[\"MainSequence\"].Locals.Gain|1|" }, PropertyLoaderUITests.Psql("SELECT * FROM " + table + " ORDER BY lookup"));
			}
			finally { PropertyLoaderUITests.Psql("DROP TABLE " + table + ";"); }
		}

		[Fact]
		public void UndockedSelectorChoosesAPropertyForTheFirstSource()
		{
			string path = CopyExample();
			// ImportAllDataInSource set False lets the source import only what its group selects.
			File.WriteAllText(path, ReplaceFirst(File.ReadAllText(path), AllData + "True\"", AllData + "False\""));
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				// The undocked selector is modal over the dialog: a second watcher checks a property there and presses OK.
				new System.Threading.Thread(() =>
				{
					// Polls up to 200 times 50 ms (about ten seconds) for a visible undocked
					// selector, acts on the first found and stops.
					for (int i = 0; i < 200; i++, System.Threading.Thread.Sleep(50))
						foreach (Form u in ModuleUIDialogTests.OpenForms())
							if (u is PropertySelectorUndocked && u.Visible)
							{
								// BeginInvoke runs the check and OK press on the selector's
								// thread, inside its modal loop.
								u.BeginInvoke(new Action(() =>
								{
									ICache cache = ((PropertySelectorUndockedImportControl)u.Controls.Find("mPropertySelectorUndocked", true)[0]).PropertySelector.VariablesViewControl.mCache;
									cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
									TSUtilsJobsTests.Press(u, "mOkButton");
								}));
								return;
							}
				}) { IsBackground = true }.Start();
				// The pop-out press blocks in the modal selector until the watcher presses its OK;
				// the dialog's OK follows.
				TSUtilsJobsTests.Press(f, "mPopOutButton");
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			// The first source's group now selects the property.
			Assert.Contains("<Prop name=\"[0]\" type=\"String\" value=\"FileGlobals.Limit\" />", File.ReadAllText(path));
		}

		[Fact]
		public void AdvancedOptionsShowTheSavedGroupsPropertyChecked()
		{
			string path = WithGroup(CopyExample());
			// With ImportAllData False the selector reflects the saved group, which WithGroup made
			// select the limit.
			File.WriteAllText(path, ReplaceFirst(File.ReadAllText(path), AllData + "True\"", AllData + "False\""));
			// Starts UnChecked, so a read that never happens fails the assertion.
			PropertySelectorCheckedState state = PropertySelectorCheckedState.UnChecked;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					ICache cache = ((PropertySelector)f.Controls.Find("mPropertySelector", true)[0]).VariablesViewControl.mCache;
					state = cache.GetCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0));
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-advanced", path, "Load Limits");
			Assert.Equal(PropertySelectorCheckedState.Checked, state);
		}

		[Fact]
		public void AdvancedOptionsSaveTwoPropertiesTickedInTheSelector()
		{
			string path = CopyExample();
			File.WriteAllText(path, ReplaceFirst(File.ReadAllText(path), AllData + "True\"", AllData + "False\""));
			// An exception from either update is kept and asserted null, since it would otherwise
			// end the dialog without failing here.
			Exception error = null;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// As clicks on the two properties' check boxes do: each click rewrites the source's group (an error there ends
					// the host's dialog).
					ICache cache = ((PropertySelector)f.Controls.Find("mPropertySelector", true)[0]).VariablesViewControl.mCache;
					cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
					cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Locals.Gain", 0), PropertySelectorCheckedState.Checked);
				}
				catch (Exception e) { error = e; }
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-advanced", path, "Load Limits");
			Assert.Null(error);
			string text = File.ReadAllText(path);
			Assert.Contains("<Prop name=\"[0]\" type=\"String\" value=\"FileGlobals.Limit\" />", text);
			// The second selected lookup is saved with its quotes escaped as &quot;.
			Assert.Contains("<Prop name=\"[1]\" type=\"String\" value=\"Sequence[&quot;MainSequence&quot;].Locals.Gain\" />", text);
		}

		// A copy of the example whose workbook source is enabled, beside a workbook of the worksheets given (a name, then its
		// rows "lookup,value").
		static string WithWorkbook(params string[] sheets)
		{
			string path = CopyExample();
			// The first Enabled False in the file belongs to the workbook source.
			File.WriteAllText(path, ReplaceFirst(File.ReadAllText(path), "\"Enabled\" type=\"Boolean\" value=\"False\"", "\"Enabled\" type=\"Boolean\" value=\"True\""));
			using (SpreadsheetDocument document = SpreadsheetDocument.Create(Path.Combine(Path.GetDirectoryName(path), "Limits.xlsx"), DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
			{
				WorkbookPart book = document.AddWorkbookPart();
				book.Workbook = new Xl.Workbook(new Xl.Sheets());
				for (int i = 0; i < sheets.Length; i += 2)
				{
					WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
					// Each sheet gets a Property,Value header; rows split on '\n' and cells on
					// ',', every cell an inline string, so values are stored as text.
					sheet.Worksheet = new Xl.Worksheet(new Xl.SheetData(("Property,Value\n" + sheets[i + 1]).Split('\n').Select(row => new Xl.Row(row.Split(',')
						.Select(cell => new Xl.Cell { DataType = Xl.CellValues.InlineString, InlineString = new Xl.InlineString(new Xl.Text(cell)) })))));
					// Sheets come in pairs (name, rows); SheetId is i/2+1, so the first sheet gets
					// 1 and the second 2.
					book.Workbook.Sheets.AppendChild(new Xl.Sheet { Id = book.GetIdOfPart(sheet), SheetId = (uint)(i / 2 + 1), Name = sheets[i] });
				}
			}
			return path;
		}

		[Fact]
		public void AdvancedOptionsListTheWorkbooksSheetsAndSaveTheOneTyped()
		{
			string path = WithWorkbook("Limits", "FileGlobals.Limit,3", "Calibration", "FileGlobals.Limit,4");
			string[] sheets = null;
			// true installs the Excel plug-in beside the core and in the plug-in folder.
			RunOnExample(true, "PropertyLoaderSettingsDialog", f =>
			{
				try
				{
					// On the workbook source's plug-in options the user types the other name over the worksheet's, each key as
					// Mono's box hands it on before its edit takes it.
					TreeView tree = (TreeView)f.Controls.Find("mTreeView", true)[0];
					// Node 1 under the second root is the workbook source's plug-in options.
					tree.SelectedNode = tree.Nodes[1].Nodes[1];
					TSComboBox worksheet = (TSComboBox)f.Controls.Find("mWorksheetCombobox", true)[0];
					worksheet.Focus();
					worksheet.SelectAll();
					foreach (char key in "Calibration")
					{
						// Each character goes first through OnKeyPress, then into the text as
						// SelectedText, as the box receives typing.
						typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(worksheet, new object[] { new KeyPressEventArgs(key) });
						worksheet.SelectedText = key.ToString();
					}
					// Then clicks the list's arrow: the list opens on the sheets.
					typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(worksheet, new object[] { new MouseEventArgs(MouseButtons.Left, 1, worksheet.Width - 5, worksheet.Height / 2, 0) });
					if (worksheet.DroppedDown)
						sheets = worksheet.Items.Cast<NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem>().Select(item => item.Text).ToArray();
					worksheet.DroppedDown = false;
					// The list closes and focus moves to OK before it is pressed, so the box is
					// left with the typed name.
					f.Controls.Find("mOKButton", true)[0].Focus();
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-advanced", path, "Load Limits");
			Assert.Equal(new[] { "Calibration", "Limits" }, sheets);
			Assert.Contains("<Prop name=\"Worksheet\" type=\"String\" value=\"Calibration\" />", File.ReadAllText(path));
		}

		[Fact]
		public void PreviewOfTwoEnabledSourcesShowsTheFileWithBothImported()
		{
			string path = WithWorkbook("Limits", "Sequence[\"MainSequence\"].Locals.Gain,4");
			// The CSV source gives the limit and the workbook's Limits sheet the gain.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\nFileGlobals.Limit,2.5\r\n");
			double[] values = null;
			// A message box in place of the preview (the differ refusing the files) is closed, so the job returns; the watch
			// ends with the job, else it closes a later test's message box.
			bool returned = false;
			// The watcher polls up to 200 times 50 ms and closes the first visible MessageBoxForm
			// it finds.
			var closer = new System.Threading.Thread(() =>
			{
				for (int i = 0; i < 200 && !returned; i++, System.Threading.Thread.Sleep(50))
					foreach (Form box in ModuleUIDialogTests.OpenForms())
						if (box.GetType().Name == "MessageBoxForm" && box.Visible)
						{
							box.BeginInvoke(new Action(box.Close));
							return;
						}
			}) { IsBackground = true };
			closer.Start();
			try
			{
				// The job prints 2 here; the copy must hold both sources' values.
				Assert.Equal("2", RunOnExample(true, "ImportPreviewForm", f =>
				{
					try
					{
						PropertyObject copy = ((NationalInstruments.TestStand.PropertyLoader.ImportPreviewForm)f).Preview.GetFileHolder(TSFileDiffer.Interop.DifferSourceFiles.secondDestination).FileObject.AsPropertyObject();
						values = new[] { copy.GetValNumber("FileGlobalDefaults.Limit", 0), copy.GetValNumber("Seq.MainSequence.Locals.Gain", 0) };
					}
					finally { f.Close(); }
				}, "property-preview", path, "Load Limits"));
			}
			finally
			{
				// Setting returned stops the watcher's loop, and Join waits for it, so it cannot
				// close a box of a later case.
				returned = true;
				closer.Join();
			}
			Assert.Equal(new[] { 2.5, 4 }, values);
		}

		/// <summary>
		/// Only the form's direct children are searched; null when none is the export control.
		/// </summary>
		static PropertySelectorUndockedExportControl FindExportControl(Form form)
		{
			foreach (Control control in form.Controls)
				if (control is PropertySelectorUndockedExportControl)
					return (PropertySelectorUndockedExportControl)control;
			return null;
		}

		[Fact]
		public void LookupsSplitIntoCategorySequenceStepAndRest()
		{
			// The job prints category, sequence, step and the rest of the lookup, tab separated;
			// missing parts are empty.
			Assert.Equal("Step\tMain\tS1\tLimits.Low", Run("property-lookup-details", "Sequence[\"Main\"].Step[\"S1\"].Limits.Low"));
			// A lowercase "sequence" prefix is still recognised, and a Locals lookup has no step.
			Assert.Equal("Locals\tMain\t\tx", Run("property-lookup-details", "sequence[\"Main\"].Locals.x"));
			// The category is printed as the enum name, so the expected text is built from it.
			Assert.Equal(PropertySelectorCategory.StationGlobals + "\t\t\ta.b", Run("property-lookup-details", "StationGlobals.a.b"));
			// A lookup without a sequence or a known root gives Unknown and three empty fields.
			Assert.Equal("Unknown\t\t\t", Run("property-lookup-details", "Locals.x"));
		}
	}
}
