// The model options job (model-options): for a release version, the legacy option files' paths, the result processing
// configuration file, the options type versions of the release's types file, the configuration sets' dialog's pick,
// then each named file's kind and, for a legacy option file, its read (the native library checks the version;
// property objects can't come back from it here).
using System;
using System.IO;
using System.Runtime.InteropServices;
using ManagedModelSupport;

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
	}
}
