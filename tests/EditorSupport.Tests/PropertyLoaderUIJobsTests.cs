using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Host;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	public class PropertyLoaderUIJobsTests
	{
		static string Run(params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Program.Main(args); }
			finally { Console.SetOut(stdout); }
			return output.ToString().TrimEnd('\r', '\n');
		}

		// A copy of the example in a folder of its own: tests write the files it names (Limits.csv, Limits.pla) beside it,
		// and other runs share the temp folder.
		static string CopyExample()
		{
			string path = SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml");
			string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), Path.GetFileName(path));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Move(path, copy);
			return copy;
		}

		// A job on a copy of the example file, with an engine home whose Bin holds the core.
		static string RunOnExample(string formType, Action<Form> act, params string[] args)
		{
			string home = Path.Combine(Path.GetTempPath(), "plh" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Bin"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PropertyLoader.dll"), Path.Combine(home, "Bin", "PropertyLoader.dll"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try { return TSUtilsJobsTests.RunWithForm(formType, act, args); }
			finally { Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", null); }
		}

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
					if (sources.StartEditing(2, 2))
					{
						TSComboBox type = sources.Controls.OfType<TSComboBox>().Single();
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
			string added = text.Substring(text.IndexOf("<Prop name=\"Source 2\" type=\"Container\">", StringComparison.Ordinal));
			Assert.Contains("\"PluginId\" type=\"String\" value=\"76806EE6-BD0D-41AE-A58B-B3809508C92B\"", added);
			Assert.Contains("\"PluginType\" type=\"Number\" value=\"1\"", added);
		}

		// The property panel whose nearest user control is of type T.
		internal static PropertyPanelControl Panel<T>(Form form) where T : UserControl
		{
			return form.Controls.Find("mPropertyPanelControl", true).OfType<PropertyPanelControl>().First(p =>
			{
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
					TSExprTextBox sequence = (TSExprTextBox)f.Controls.Find("mSpecifySequenceExpression", true)[0];
					sequence.SelectAll();
					sequence.SelectedText = "\"Calibrate\"";
					sequence.CommitIfModified();
					// The missing-property behaviour is a row of the common options on the first tab.
					((TabControl)f.Controls.Find("mTabControl", true)[0]).SelectedIndex = 0;
					PropertyPanelControl common = Panel<NI_PropertyLoaderCommonOptionsControl>(f);
					if (common.StartEditing(4, 1) && common.Controls.OfType<TSComboBox>().Single().SetControlValue((int)PropertyNotPresentInDestinationOperation.Error))
						common.StopEditing();
				}
				finally { TSUtilsJobsTests.Press(f, "mOKButton"); }
			}, "property-loader-advanced", path, "Load Limits");
			string text = File.ReadAllText(path);
			string first = text.Substring(text.IndexOf("<Prop name=\"Limits CSV\"", StringComparison.Ordinal));
			Assert.Contains("\"Sequence\" type=\"String\" value=\"&quot;Calibrate&quot;\"", first);
			Assert.Contains("\"PropertiesMissingInDestinationAction\" type=\"Number\" value=\"0\"", first);
			// The import then stops at a row whose property the file lacks.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\nFileGlobals.Limit,2.5\r\nFileGlobals.Missing,3\r\n");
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
			Assert.Equal("1", RunOnExample("ImportPreviewForm", f => f.Close(), "property-preview", path, "Load Limits"));
			Assert.Equal(text, File.ReadAllText(path));
		}

		[Fact]
		public void PreviewOfADatabaseSourceImportsTheFilteredRowsOfTheTableItsOptionsName()
		{
			if (PropertyLoaderUITests.Shell("pg_isready -q -h localhost") != 0)
				return;
			string table = "pl" + Guid.NewGuid().ToString("N");
			string path = CopyExample();
			// The first source made a database source, its table named where the pane's table box sets it, with a filter.
			File.WriteAllText(path, File.ReadAllText(path).Replace("41DC9DED-3DD3-4F46-89E2-BA08B660973B", "76806EE6-BD0D-41AE-A58B-B3809508C92B")
				.Replace("&quot;Limits.csv&quot;", "&quot;" + PropertyLoaderUITests.Connection + "&quot;")
				.Replace("<Prop name=\"DecimalPoint\" type=\"String\" value=\".\"/>", "<Prop name=\"GroupTableName\" type=\"String\" value=\"\"/><Prop name=\"PropertyTableName\" type=\"String\" value=\"" + table + "\"/>" +
				"<Prop name=\"Filter\" type=\"Array\"><Prototype><Prop name=\"\" type=\"Container\"/></Prototype><Prop name=\"[0]\" type=\"Container\">" +
				"<Prop name=\"ColumnName\" type=\"String\" value=\"station\"/><Prop name=\"ExpectedValue\" type=\"String\" value=\"A\"/></Prop></Prop>"));
			PropertyLoaderUITests.Psql("CREATE TABLE " + table + " (property text, value numeric, station text); INSERT INTO " + table + " VALUES ('FileGlobals.Limit', 7.25, 'A'), ('FileGlobals.Limit', 9, 'B');");
			double limit = 0;
			try
			{
				Assert.Equal("1", RunOnExample("ImportPreviewForm", f =>
				{
					limit = ((NationalInstruments.TestStand.PropertyLoader.ImportPreviewForm)f).Preview.GetFileHolder(TSFileDiffer.Interop.DifferSourceFiles.secondDestination)
						.FileObject.Data.GetValNumber("FileGlobalDefaults.Limit", 0);
					f.Close();
				}, "property-preview", path, "Load Limits"));
			}
			finally { PropertyLoaderUITests.Psql("DROP TABLE " + table + ";"); }
			Assert.Equal(7.25, limit);
		}

		[Fact]
		public void PreviewImportsARowNamedByAnAliasOfTheSourcesAliasFile()
		{
			string path = WithAliasFile("Low,Sequence[MainSequence].Step[Check Voltage].Limits.Low");
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.csv"), "Property,Value\r\n<Low>,0.5\r\n");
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

		[Fact]
		public void AliasViewPutsAGenericAliasUnderEachSequenceAndTheOthersAtTheTop()
		{
			string path = WithAliasFile("Low,Sequence[MainSequence].Step[Check Voltage].Limits.Low\r\nGain,Sequence.Locals.Gain");
			PropertyObject aliases = null;
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				PropertySelector selector = (PropertySelector)f.Controls.Find("mPropertySelector", true)[0];
				selector.DisplayAliasView();
				aliases = selector.VariablesViewControl.mCache.RootPropertyObject.GetPropertyObject("Alias Names", 0);
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			Assert.True(aliases.Exists("Low", 0));
			Assert.True(aliases.Exists("MainSequence.Alias Names.Gain", 0));
		}

		// A copy of the example whose first source uses an alias file (rows "alias,lookup") beside it and names steps by name.
		static string WithAliasFile(string rows)
		{
			string path = CopyExample();
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "Limits.pla"), "Alias,Property\r\n" + rows + "\r\n");
			string text = File.ReadAllText(path);
			text = ReplaceFirst(text, "\"AliasLocation\" type=\"String\" value=\"\"", "\"AliasLocation\" type=\"String\" value=\"&quot;Limits.pla&quot;\"");
			text = ReplaceFirst(text, "\"UseAlias\" type=\"Boolean\" value=\"False\"", "\"UseAlias\" type=\"Boolean\" value=\"True\"");
			File.WriteAllText(path, ReplaceFirst(text, "\"StepUniqueIdLookup\" type=\"String\" value=\"\"", "\"StepUniqueIdLookup\" type=\"String\" value=\"Step.Name\""));
			return path;
		}

		static string ReplaceFirst(string text, string what, string by)
		{
			int at = text.IndexOf(what, StringComparison.Ordinal);
			return text.Substring(0, at) + by + text.Substring(at + what.Length);
		}

		[Fact]
		public void SelectorTreeLeavesOutTheLoaderStepAndNamesAStepByItsId()
		{
			string path = CopyExample();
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
			Assert.Equal(1, steps);
			// The job names steps by their names.
			Assert.Equal("Sequence[\"MainSequence\"].Step[\"Check Voltage\"].Limits.Low", output);
			Assert.EndsWith(",0\r\n", File.ReadAllText(csv));
		}

		[Fact]
		public void DatabaseConnectionsAreReadFromTheIniFileAndWrittenBack()
		{
			string home = Path.Combine(Path.GetTempPath(), "plh" + Guid.NewGuid().ToString("N"));
			string ini = Path.Combine(home, "LocalCache", "ConnectionSource.ini");
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			// A saved string is kept in quoted lines of at most 80 characters.
			File.WriteAllText(ini, "[Main DB]\nDataLink Line0001=\"Host=localhost;Username=postgres\"\nDataLink Line0002=\";Database=postgres\"\n");
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try
			{
				Assert.Equal("OK\tHost=localhost;Username=postgres;Database=postgres", TSUtilsJobsTests.RunWithForm("PropertyLoaderDatabaseConfiguration", f =>
				{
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
				cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
				// The tree lists the sequences with their locals.
				cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.Seq[0].Locals.Gain", 0), PropertySelectorCheckedState.Checked);
				TSUtilsJobsTests.Press(f, "mOkButton");
			}, "property-export", path, csv);
			Assert.Equal("FileGlobals.Limit\nSequence[\"MainSequence\"].Locals.Gain", output.Replace("\r", ""));
			Assert.Equal("Property,Value\r\nFileGlobals.Limit,1.5\r\n\"Sequence[\"\"MainSequence\"\"].Locals.Gain\",1\r\n", File.ReadAllText(csv));
		}

		[Fact]
		public void ExportSelectorUpdatesTheChosenPropertiesRowsInTheTableAndAddsTheOthers()
		{
			if (PropertyLoaderUITests.Shell("pg_isready -q -h localhost") != 0)
				return;
			string table = "pl" + Guid.NewGuid().ToString("N");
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
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				// The undocked selector is modal over the dialog: a second watcher checks a property there and presses OK.
				new System.Threading.Thread(() =>
				{
					for (int i = 0; i < 200; i++, System.Threading.Thread.Sleep(50))
						foreach (Form u in ModuleUIDialogTests.OpenForms())
							if (u is PropertySelectorUndocked && u.Visible)
							{
								u.BeginInvoke(new Action(() =>
								{
									ICache cache = ((PropertySelectorUndockedImportControl)u.Controls.Find("mPropertySelectorUndocked", true)[0]).PropertySelector.VariablesViewControl.mCache;
									cache.UpdateCheckedState(cache.RootPropertyObject.GetPropertyObject("Properties.FileGlobalDefaults.Limit", 0), PropertySelectorCheckedState.Checked);
									TSUtilsJobsTests.Press(u, "mOkButton");
								}));
								return;
							}
				}) { IsBackground = true }.Start();
				TSUtilsJobsTests.Press(f, "mPopOutButton");
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			// The first source's group now selects the property.
			Assert.Contains("<Prop name=\"[0]\" type=\"String\" value=\"FileGlobals.Limit\" />", File.ReadAllText(path));
		}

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
			Assert.Equal("Step\tMain\tS1\tLimits.Low", Run("property-lookup-details", "Sequence[\"Main\"].Step[\"S1\"].Limits.Low"));
			Assert.Equal("Locals\tMain\t\tx", Run("property-lookup-details", "sequence[\"Main\"].Locals.x"));
			Assert.Equal(PropertySelectorCategory.StationGlobals + "\t\t\ta.b", Run("property-lookup-details", "StationGlobals.a.b"));
			Assert.Equal("Unknown\t\t\t", Run("property-lookup-details", "Locals.x"));
		}
	}
}
