// The property loader UI's rows; they join the job table at start (Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace Host
{
	public static partial class Program
	{
		/// <summary>
		/// Each row's lambda gets the arguments after the job name, so a[0] is the first argument
		/// the row takes.
		/// </summary>
		static readonly List<Job> PropertyLoaderJobs = new List<Job>
		{
			Row("property-lookup-details", "<lookup>: its category, sequence, step and the rest of the lookup", a =>
			{
				PropertySelectorCategory category;
				string sequence, step, rest;
				PropertyLoaderMiscUtil.GetDetailsForLookup(a[0], out category, out sequence, out step, out rest);
				Console.WriteLine(category + "\t" + sequence + "\t" + step + "\t" + rest);
				// Exit code 1 tells that the lookup's category was not recognized; the split parts
				// are printed anyway.
				return category == PropertySelectorCategory.Unknown ? 1 : 0;
			}),
			Row("property-loader-settings", "<sequence file> <step>: configures the property-loader step's sources (the engine's Bin holds PropertyLoader.dll); saves when changed", a =>
			{
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				// This overload searches every sequence of the file, not only MainSequence, and
				// returns the first step with that name.
				Step step = FindStep(file, a[1]);
				// Called first so that a missing core library ends the job before any dialog
				// opens; InstallIcons then writes any icon files the UI would read.
				PropertyLoaderDll();
				InstallIcons();
				// Saved when the dialog changed the step (Cancel puts its sources back). The engine gives a step its Id when
				// first asked, so the Id is asked for before.
				string before = step.UniqueStepId + step.AsPropertyObject().GetXML();
				PropertyLoaderSettingsDialog.Display("", Engine, step, false, 0);
				if (step.UniqueStepId + step.AsPropertyObject().GetXML() != before)
					file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				// Prints how many sources the step holds after the dialog, whether or not it was
				// saved.
				Console.WriteLine(step.AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0).GetNumElements());
				return 0;
			}),
			Row("property-loader-advanced", "<sequence file> <step>: the step's advanced source options (target sequence, groups, aliases, missing properties, plug-in options); saves on OK", a =>
			{
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				Step step = FindStep(file, a[1]);
				PropertyLoaderDll();
				InstallIcons();
				object unused;
				SequenceContext context = Engine.NewEditContext(step.AsPropertyObject(), null, out unused);
				NationalInstruments.TestStand.TSUtils.TSImages.Initialize(Engine);
				// The dialog is built on an edit context of the step and opened on its second tab
				// (index 1); any result other than OK ends the job with 1, unsaved.
				using (PropertyLoaderSettingsDialog dialog = new PropertyLoaderSettingsDialog("", context, false, 0))
				{
					((System.Windows.Forms.TabControl)dialog.Controls.Find("mTabControl", true)[0]).SelectedIndex = 1;
					if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
						return 1;
				}
				// On OK the file is written even when nothing was changed.
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				return 0;
			}),
			Row("property-preview", "<sequence file> <step>: previews the import of the step's enabled sources as differences", a =>
			{
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				Step step = FindStep(file, a[1]);
				object unused;
				SequenceContext context = Engine.NewEditContext(step.AsPropertyObject(), null, out unused);
				List<ImportPreviewSourceInfo> sources = new List<ImportPreviewSourceInfo>();
				PropertyObject all = step.AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0);
				// Only sources whose Enabled flag is set go into the preview, each with the same
				// edit context.
				for (int i = 0; i < all.GetNumElements(); i++)
					if (all.GetPropertyObjectByOffset(i, 0).GetValBoolean("Enabled", 0))
						sources.Add(new ImportPreviewSourceInfo(all.GetPropertyObjectByOffset(i, 0), context));
				// The core assemblies are loaded before ImportPreview is called through reflection
				// by type and method name; the count printed is the number of enabled sources.
				PropertyLoaderReflection.LoadAssemblies(PropertyLoaderDll(), Engine);
				PropertyLoaderReflection.InvokeFunctionWithoutHandlingException(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "ImportPreview", new object[] { sources, context });
				Console.WriteLine(sources.Count);
				return 0;
			}),
			Row("property-db-config", "<connection string>: picks a database connection among those saved in the engine's LocalCache/ConnectionSource.ini; prints the result and the chosen string", a =>
			{
				// The LocalCache folder is created first because the saved connections' ini file
				// lives there.
				Directory.CreateDirectory(Engine.GetTestStandPath(TestStandPaths.TestStandLocalCache));
				NationalInstruments.TestStand.TSUtils.TSImages.Initialize(Engine);
				using (PropertyLoaderDatabaseConfiguration dialog = new PropertyLoaderDatabaseConfiguration(Engine, null, false))
				{
					dialog.LaunchDialog(a[0]);
					Console.WriteLine(dialog.DialogResult + "\t" + dialog.ConnectionString);
				}
				return 0;
			}),
			Row("property-export", "<sequence file> <target .csv|.txt> | <connection string> <table>: choose properties of the file (PropertySelectorUndockedExportControl), then export them through the core (a step named by its name); prints them", a =>
			{
				// With three arguments the database plug-in is used, a[1] being the connection
				// string and a[2] the table; with two the CSV plug-in is used and a[1] is the
				// target file.
				SequenceFile file = Engine.GetSequenceFileEx(a[0], 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				InstallIcons();
				object unused;
				SequenceContext context = Engine.NewEditContext(file.GetSequence(0).AsPropertyObject(), null, out unused);
				string core = PropertyLoaderDll();
				PropertyLoaderReflection.LoadAssemblies(core, Engine);
				NationalInstruments.TestStand.TSUtils.TSImages.Initialize(Engine);
				PropertySelectorUndockedExportControl selector = new PropertySelectorUndockedExportControl { Dock = System.Windows.Forms.DockStyle.Fill };
				using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Text = "Export Properties", Width = 900, Height = 600 })
				{
					// The selector is added before the button because WinForms docks the
					// last-added control first: the button takes the bottom, and Fill takes what
					// is left; the button's DialogResult closes the form with OK.
					System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Name = "mOkButton", Text = "OK", Dock = System.Windows.Forms.DockStyle.Bottom, DialogResult = System.Windows.Forms.DialogResult.OK };
					form.Controls.Add(selector);
					form.Controls.Add(ok);
					selector.Initialize(Engine, new NationalInstruments.TestStand.SeqEdit.Support.Translator(Engine, "PROPERTY_SELECTOR_UI"));
					selector.InitializePropertySelector(PropertySelectorOperation.Export, file, context, file.GetSequence(0).Name, "", a.Length > 2 ? NI_PropertyLoaderAdvancedConfigurationControl.DatabasePluginId : NI_PropertyLoaderAdvancedConfigurationControl.CSVPluginId, a[1], "", false, "Step.Name",
						new List<PropertyLoaderGroupDetails>(), null);
					if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
						return 1;
				}
				List<string> lookups = new List<string>();
				// The lookups to export are the selected lookup strings of every group in the
				// selector's cache, read after the form has closed.
				foreach (PropertyLoaderGroupDetails group in selector.PropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails)
					lookups.AddRange(group.SelectedLookUpStrings);
				object exporter = System.Reflection.Assembly.LoadFrom(core).GetType("NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", true).GetMethod("CreatePropertyLoaderContext")
					.Invoke(null, new object[] { null, a[1], "", PropertySelectorOperation.Export, null, file, true, false });
				if (a.Length > 2)
					exporter.GetType().GetProperty("PropertyTableName").SetValue(exporter, a[2]);
				exporter.GetType().GetMethod("Export").Invoke(exporter, new object[] { lookups });
				foreach (string lookup in lookups)
					Console.WriteLine(lookup);
				return 0;
			}),
		};

		// The engine's Bin/PropertyLoader.dll, which the property loader UI loads and calls (without it, on a null assembly).
		static string PropertyLoaderDll()
		{
			// An absent file is reported here by name before the UI tries to load it.
			string path = Path.Combine(Engine.GetTestStandPath(TestStandPaths.TestStandPath_Bin), "PropertyLoader.dll");
			if (!File.Exists(path))
				throw new FileNotFoundException("could not load " + path + ": no such file");
			return path;
		}

		// The icon files the property loader UI reads from the engine's Icons folders; their pictures can't be had, so each
		// is a plain 16x16 icon written where missing: the check boxes a drawn box (ticked, filled or empty), the rest blank.
		static void InstallIcons()
		{
			// Two folders times four names gives eight files; a file that already exists is never
			// overwritten.
			foreach (TestStandPaths folder in new[] { TestStandPaths.TestStandPath_Components, TestStandPaths.tsGlobalPublicDir })
				foreach (string name in new[] { "box_checked", "box_unchecked", "box_partial", "NoPluginSelected" })
				{
					string path = Path.Combine(Engine.GetTestStandPath(folder), "Icons", "PropertyLoader", name + ".ico");
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					if (!File.Exists(path))
						File.WriteAllBytes(path, PlainIcon(name));
				}
		}

		static byte[] PlainIcon(string name)
		{
			// 22 + 40 + 16·16·4 + 16·4 = 1150 bytes; bytes not written by the fixed table or the
			// pixel loop, including the last 64, stay zero.
			byte[] icon = new byte[22 + 40 + 16 * 16 * 4 + 16 * 4];
			new byte[] { 0, 0, 1, 0, 1, 0, 16, 16, 0, 0, 1, 0, 32, 0, 0x68, 4, 0, 0, 22, 0, 0, 0, 40, 0, 0, 0, 16, 0, 0, 0, 32, 0, 0, 0, 1, 0, 32 }.CopyTo(icon, 0);
			using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(16, 16))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(picture))
					if (name.StartsWith("box_"))
					{
						// The box fills 12×12 pixels from (2,2) in white, and its outline is drawn
						// with width and height 11, so it covers the same pixels.
						g.FillRectangle(System.Drawing.Brushes.White, 2, 2, 12, 12);
						g.DrawRectangle(System.Drawing.Pens.Black, 2, 2, 11, 11);
						if (name == "box_checked")
							g.DrawLines(new System.Drawing.Pen(System.Drawing.Color.Black, 2), new[] { new System.Drawing.Point(4, 8), new System.Drawing.Point(7, 11), new System.Drawing.Point(12, 4) });
						else if (name == "box_partial")
							g.FillRectangle(System.Drawing.Brushes.Black, 5, 5, 6, 6);
					}
				// Rows bottom up, blue green red alpha.
				for (int y = 0; y < 16; y++)
					for (int x = 0; x < 16; x++)
					{
						// Buffer row y takes picture row 15 − y; pixel x = 3 of buffer row 0 lands
						// at 62 + 3·4 = 74 and comes from the picture's bottom row.
						System.Drawing.Color c = picture.GetPixel(x, 15 - y);
						new byte[] { c.B, c.G, c.R, c.A }.CopyTo(icon, 62 + (y * 16 + x) * 4);
					}
			}
			return icon;
		}

		// A step of the file's sequences, by name.
		static Step FindStep(SequenceFile file, string name)
		{
			// Only the Main step group of each sequence is searched, in sequence order, so a name
			// used twice resolves to its first step.
			for (int s = 0; s < file.NumSequences; s++)
				for (int i = 0, count = file.GetSequence(s).GetNumSteps(StepGroups.StepGroup_Main); i < count; i++)
					if (file.GetSequence(s).GetStep(i, StepGroups.StepGroup_Main).Name == name)
						return file.GetSequence(s).GetStep(i, StepGroups.StepGroup_Main);
			throw new ArgumentException("No step " + name);
		}
	}
}
