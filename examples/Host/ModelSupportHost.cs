// The model options job (model-options): for a release version, the legacy option files' paths, the result processing
// configuration file, the options type versions of the release's types file, the configuration sets' dialog's pick,
// then each named file's kind and, for a legacy option file, its read (the native library checks the version).
// model-configs: a legacy report options file becomes a configuration of a set in the result processing
// configuration file, is read back (type version checked) and written as a legacy file; a new set goes first; prints
// the sets and configurations.
using System;
using System.IO;
using System.Runtime.InteropServices;
using ManagedModelSupport;
using NationalInstruments.TestStand.Interop.API;

namespace Host
{
	public static class ModelSupportHost
	{
		public static int Run(NationalInstruments.TestStand.Interop.API.Engine engine, Version version, string[] files)
		{
			Console.WriteLine(ModelOptionsUtil.GetLegacyReportOptionsFilePath(engine));
			Console.WriteLine(ModelOptionsUtil.GetLegacyDatabaseOptionsFilePath(engine, version));
			Console.WriteLine(NativeMethodsWrap.GetResultProcessingConfigurationFilePath(engine));
			string typesFile = string.Format("TS {0}.{1}.{2} Types.seq", version.Major, version.Minor, Math.Max(version.Build, 0));
			Console.WriteLine(NativeMethodsWrap.GetExpectedTypeVersion(engine, typesFile, OptionsType.REPORT) + " " + NativeMethodsWrap.GetExpectedTypeVersion(engine, typesFile, OptionsType.DATABASE));
			// The configuration sets' dialog is the native library's; here it answers as cancelled (-1).
			Console.WriteLine(NativeMethodsWrap.DisplayEditConfigurationsDialog(engine, 0));
			int result = 0;
			foreach (string file in files)
			{
				ModelOptionsFileType type = ModelOptionsUtil.GetModelOptionsFileType(Path.GetFileName(file));
				Console.WriteLine(type);
				if (type != ModelOptionsFileType.REPORT_OPTIONS && type != ModelOptionsFileType.DATABASE_OPTIONS)
					continue;
				try
				{
					ConfigurationHelper.ReadConfigurationLegacyFormat(engine, file, version);
				}
				catch (COMException e)
				{
					Console.WriteLine(e.ErrorCode + " " + e.Message);
					result = 1;
				}
			}
			return result;
		}

		public static int Configurations(Engine engine, string modelFile, string legacyFile, string setName, string configurationName, string legacyOut)
		{
			// The model's types (ReportOptions) join the engine's types.
			engine.GetSequenceFileEx(modelFile, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			PropertyObject options = ConfigurationHelper.ReadConfigurationLegacyFormat(engine, legacyFile);
			WriteConfigurationResult written = ConfigurationHelper.WriteConfiguration(engine, options, setName, configurationName, OptionsType.REPORT);
			PropertyObject read = ConfigurationHelper.ReadConfiguration(engine, setName, written.ConfigurationGuid);
			ConfigurationHelper.WriteConfigurationLegacyFormat(engine, legacyOut, read);
			PropertyObject sets = NativeMethodsWrap.GetConfigurationSets(engine);
			// A run before on the same engine folder left the new set there.
			if (NativeMethodsWrap.GetConfigurationSetIndex(engine, sets, "New Set") < 0)
				NativeMethodsWrap.InsertConfigurationSet(engine, sets, "New Set", 0);
			sets = NativeMethodsWrap.GetConfigurationSets(engine);
			Console.WriteLine(written.ConfigurationName + " " + NativeMethodsWrap.GetConfigurationSetIndex(engine, sets, setName));
			PropertyObject info = NativeMethodsWrap.GetConfigurationSetsInfo(engine, sets);
			for (int i = 0; i < info.GetNumElements(); i++)
				Console.WriteLine(info.GetValString("[" + i + "].Name", 0) + (info.GetValBoolean("[" + i + "].HasOfflineResultsConfiguration", 0) ? " offline" : ""));
			info = NativeMethodsWrap.GetConfigurationsInfo(engine, sets);
			for (int i = 0; i < info.GetNumElements(); i++)
				Console.WriteLine(info.GetValString("[" + i + "].ConfigSetName", 0) + "/" + info.GetValString("[" + i + "].ConfigName", 0) + " " + (info.GetValString("[" + i + "].ConfigGuid", 0) == written.ConfigurationGuid));
			return 0;
		}
	}
}
