// The module-call jobs: each opens its dialog the way the adapter does (a static Display on a step of a
// sequence file or on the engine) and saves the file when the dialog changed the step's module.
using System;
using NationalInstruments.TestStand.Interop.API;

namespace Host
{
	public static class ModuleHost
	{
		// Runs one job on the step named `stepName` in MainSequence of the sequence file at `path`;
		// prints "cancelled", "modified" or "unchanged".
		public static int Run(Engine engine, string job, string path, string stepName)
		{
			SequenceFile file;
			Step step = Program.OpenStep(engine, path, stepName, out file);
			Program.CheckAdapter(step, job == "dotnet-module" ? "DotNet Adapter" : job == "python-module" ? "Python Adapter" : job.StartsWith("nxg") ? "LabVIEW NXG Adapter" : "G Flexible VI Adapter");
			bool cancelled;
			bool modified = Display(engine, job, file, step, out cancelled);
			if (modified && !cancelled)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			Console.WriteLine(cancelled ? "cancelled" : modified ? "modified" : "unchanged");
			return cancelled ? 1 : 0;
		}

		// The adapter settings jobs: the dialog keeps its settings in the engine's adapter configuration file.
		public static int Configure(Engine engine, string job)
		{
			bool cancelled;
			if (job == "nxg-adapter")
				ModuleUI.BLVConfigureDialog.Display(engine, out cancelled);
			else if (job == "nxg-adapter-2020r2")
				ModuleUI.BLVConfigureDialog2020R2.Display(engine, out cancelled);
			else
				ModuleUI.PythonAdapterConfig.Display(engine, out cancelled);
			// As the host saves a sequence file the dialog changed, it saves the adapter configuration file.
			PropertyObjectFile config = engine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile);
			if (config.IsModified)
				config.WriteFile(WriteFileFormat.WriteFile_Xml);
			Console.WriteLine(cancelled ? "cancelled" : "ok");
			return cancelled ? 1 : 0;
		}

		static bool Display(Engine engine, string job, SequenceFile file, Step step, out bool cancelled)
		{
			string name;
			// The step panels that open the pickers and the property node dialog have loaded the engine's images.
			NationalInstruments.TestStand.TSUtils.TSImages.Initialize(engine);
			switch (job)
			{
				case "dotnet-module": return ModuleUI.DotNetModuleSettingsDialog.Display(engine, step, 0, out cancelled);
				case "lv-module": return ModuleUI.LVModuleSettingsDialog.Display(engine, step, 0, out cancelled);
				case "nxg-module": return ModuleUI.LabVIEWNXGModuleSettingsDialog.Display(engine, step, 0, out cancelled);
				case "nxg-module-2020r2": return ModuleUI.LabVIEWNXGModuleSettingsDialog2020R2.Display(engine, step, 0, out cancelled);
				case "python-module": return ModuleUI.PythonModuleSettingsDialog.Display(engine, step, 0, out cancelled);
				case "nxg-select":
				case "nxg-select-gll":
					// As the NXG step panel does: the pick goes into the step's module.
					var module = (NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule)step.Module;
					string gll = module.GLLPath;
					if (job == "nxg-select")
						ModuleUI.BLVSelectModuleDialog.Display(engine, step.Module as PropertyObject, false, out cancelled, out name);
					else
						ModuleUI.BLVSelectModuleFromGLL.Display(engine, step.Module as PropertyObject, out cancelled, out name, out gll);
					// A picker that failed (it showed the error) gives no name: nothing changes.
					cancelled |= name == null;
					// A pick from a project names the module in it; a pick from a .gll names the GVI in the library.
					if (!cancelled && job == "nxg-select")
						module.ModuleQualifiedName = name;
					else if (!cancelled)
					{
						module.QualifiedName = name;
						module.GLLPath = gll;
					}
					return !cancelled;
				case "property-node":
				case "nxg-property-node":
					// As the LabVIEW and NXG step panels open it from their property node button.
					using (var dialog = new ModuleUI.LVPropertyNodeSettingsDialog(file, step, engine, 0, 0, 0, "", job == "nxg-property-node"))
					{
						cancelled = dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK;
						// As the panels store it on OK: through the step's module collection.
						if (!cancelled)
							ModuleUI.PropertyNodeUtility.UpdatePropertyNodeStepSettings(dialog, job == "nxg-property-node",
								new NationalInstruments.TestStand.SeqEdit.Support.StepCollection(new ModuleBindingHost.Selection(step), new ModuleBindingHost.UndoingEditManager()).Modules as NationalInstruments.TestStand.SeqEdit.Support.ModuleCollection);
						return !cancelled;
					}
				default: throw new ArgumentException("unknown module job: " + job);
			}
		}
	}
}
