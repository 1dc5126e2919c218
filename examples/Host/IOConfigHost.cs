// The IO configuration jobs. io-settings: the plug-in settings dialog (read-only with "read-only"), then each
// plug-in's saved version; io-step-desc: puts a configuration of the store into a Create Session step of a
// sequence file (as the step's pane does), saves the file and prints the step's description and icon (its image
// list key). Their rows are in Jobs.cs.
// io-new-step: a configuration put into a Create Session step, then the step initialized as a new one (session
// variables, name, description, adapter); prints the step's name and its sequence's locals. Its row is in Jobs.cs.
// io-config-info and io-edit-session: the configuration's dialog and a session variable's (below).
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.IOConfigurationUI;

namespace Host
{
	public static class IOConfigHost
	{
		public static int Settings(Engine engine, bool readOnly)
		{
			bool cancelled;
			IOConfigurationSettingsDialog.Display(engine, readOnly, out cancelled);
			var settings = IOConfigurationPluginsSetting.GetInstance(engine, IOConfigFrameworkHelper.GetAllPlugins(engine));
			for (int i = 0; i < settings.GetNumPlugins(); i++)
				Console.WriteLine(settings.GetPluginInfo(i).Name + " " + settings.GetPluginInfo(i).SelectedVersion);
			return cancelled ? 1 : 0;
		}

		public static int NewStep(Engine engine, string path, string stepName, string configuration)
		{
			int result = StepDesc(engine, path, stepName, configuration);
			if (result != 0)
				return result;
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			object token;
			Step step = Program.FindStep(sequence, stepName);
			IOConfigUIHelper.OnNewCreateSessionStep(engine.NewEditContext(step.AsPropertyObject(), null, out token));
			file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			Console.WriteLine(step.Name);
			foreach (PropertyObject local in sequence.Locals.GetSubProperties("", 0))
				Console.WriteLine(local.Name);
			return 0;
		}

		// io-config-info: a configuration of the store, its sessions and their attributes, in its dialog.
		public static int Info(Engine engine, string configuration)
		{
			IOConfiguration config;
			if (!IOConfigurationManager.GetInstance(engine).TryGetIOConfiguration(configuration, out config))
				throw new ArgumentException("No configuration " + configuration);
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
			using (var dialog = new IOConfigurationInfoDialog())
			{
				dialog.Initialize(config, engine);
				dialog.ShowDialog();
				dialog.Cleanup();
			}
			return 0;
		}

		// io-edit-session: the session variable at the lookup in the file's data, edited in its dialog on a copy, as the
		// variables view does; the file is saved when it changed; prints the session's logical name, type, model, location.
		public static int EditSession(Engine engine, string path, string lookup)
		{
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			PropertyObject session = file.AsPropertyObjectFile().Data.GetPropertyObject(lookup, 0);
			PropertyObject copy = session.Clone("", 0x28000000);
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
			bool modified;
			using (var dialog = new EditSessionInfoDialog())
			{
				dialog.Initialize(copy, engine);
				modified = dialog.DisplayDialog() && dialog.DialogResult == System.Windows.Forms.DialogResult.OK;
				dialog.Cleanup();
			}
			if (modified)
			{
				session.Parent.SetPropertyObject(session.Name, 0x400000, copy);
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
				session = copy;
			}
			foreach (string name in new[] { "LogicalName", "InstrumentType", "ModelName", "Location" })
				Console.WriteLine(session.GetValString("Attributes.SessionData.SessionInfo." + name, 0));
			return modified ? 0 : 1;
		}

		public static int StepDesc(Engine engine, string path, string stepName, string configuration)
		{
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			Step step = Program.FindStep(sequence, stepName);
			if (configuration != null)
			{
				IOConfiguration config;
				if (!IOConfigurationManager.GetInstance(engine).TryGetIOConfiguration(configuration, out config))
					throw new ArgumentException("No configuration " + configuration);
				PropertyObject configurations = step.AsPropertyObject().GetPropertyObject("IOConfigurations", 0);
				configurations.SetNumElements(1, 0);
				configurations.SetPropertyObjectByOffset(0, 0, config.ToPropertyObject(engine));
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			}
			Console.WriteLine(IOConfigUIHelper.GetIOConfigurationStepDesc(step, engine));
			// The step's icon: its configuration's plug-in's.
			PropertyObject applied = step.AsPropertyObject().GetPropertyObject("IOConfigurations", 0);
			if (applied.GetNumElements() > 0)
			{
				string error;
				NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
				int icon = IOConfigUIHelper.GetIconIndex(engine, IOConfigFrameworkHelper.GetIconPath(engine, applied.GetPropertyObjectByOffset(0, 0).GetValString("PluginId", 0)), out error);
				Console.WriteLine(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images.Keys[icon]);
			}
			return 0;
		}
	}
}
