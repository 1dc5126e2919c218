using System;
using System.IO;
using ManagedModelSupport;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The model options job on a types file and legacy option files in a temporary engine folder, through the native library's stand-in.
	/// </summary>
	public class ModelSupportTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "ms" + Guid.NewGuid().ToString("N"));

		public ModelSupportTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Components", "Models"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			// The engine finds the native library among its files.
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ModelSupportTests).Assembly.Location), "libModelSupport2.so"), Path.Combine(dir, "ModelSupport2.dll"));
			// The release's types file and the legacy report options of the host's engine folder; a database options file of an older version.
			string from = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(from, "examples")))
				from = Path.GetDirectoryName(from);
			from = Path.Combine(from, "examples", "Host", "files", "EngineHome");
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			foreach (string file in new[] { Path.Combine("Components", "Models", "TS 1.0.0 Types.seq"), Path.Combine("Cfg", "TestStandModelReportOptions.ini") })
				File.Copy(Path.Combine(from, file), Path.Combine(dir, file));
			File.WriteAllText(Path.Combine(dir, "Cfg", "TestStandDatabaseSchemas.ini"), "[Type]\nName = DatabaseOptions\nVersion = 2.0\n\n[Options]\nSchema = \"Generic\"\n");
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PathsTypeVersionsAndFileKinds()
		{
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				// The legacy read checks the file's type version against the release's: status -17308.
				Assert.Equal(1, Host.ModelSupportHost.Run(Host.Program.Engine, new Version(1, 0), new[] { Path.Combine(dir, "Cfg", "TestStandDatabaseSchemas.ini"), "Addons.cfg", "teststandmodelreportoptions.ini" }));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			string cfg = Path.Combine(dir, "Cfg");
			Assert.Equal(new[] { Path.Combine(cfg, "TestStandModelReportOptions.ini"), Path.Combine(cfg, "TestStandDatabaseOptions.ini"), Path.Combine(cfg, "ResultProcessing.cfg"),
				"5.1.0.2 3.0.0.7", "-1", "DATABASE_OPTIONS",
				"-17308 The options in '" + Path.Combine(cfg, "TestStandDatabaseSchemas.ini") + "' are of version '2.0' of type 'DatabaseOptions'; version '3.0.0.7' is expected.", "ADDONS_OPTIONS", "NOT_MODEL_OPTIONS_FILE" },
				output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
		}

		[Fact]
		public void LegacyReportOptionsBecomeAConfigurationOfASetAndALegacyFileAgain()
		{
			string cfg = Path.Combine(dir, "Cfg"), legacy = Path.Combine(cfg, "TestStandModelReportOptions.ini"), copy = Path.Combine(dir, "Copy.ini");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.ModelSupportHost.Configurations(Host.Program.Engine, Path.Combine(dir, "Components", "Models", "TS 1.0.0 Types.seq"), legacy, "Bench", "Reports", copy));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			// The new set went first; the configuration read back by its GUID is the one written.
			Assert.Equal(new[] { "Reports 1", "New Set", "Bench", "Bench/Reports True" }, output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
			Assert.Equal(File.ReadAllText(legacy), File.ReadAllText(copy));
			Assert.Contains("<Prop name=\"SequenceFile\" type=\"String\" value=\"NI_ReportGenerator.seq\" />", File.ReadAllText(Path.Combine(cfg, "ResultProcessing.cfg")));
		}

		[Fact]
		public void LegacyFilesAreKnownByTheirExactNames()
		{
			Assert.Equal(Path.Combine(dir, "Cfg", "TestStandDatabaseOptions.ini"), ModelOptionsUtil.GetLegacyDatabaseOptionsFilePath(Host.Program.Engine, new Version(4, 5, 1)));
			Assert.Throws<ArgumentException>(() => ConfigurationHelper.ReadConfigurationLegacyFormat(Host.Program.Engine, Path.Combine(dir, "Report.ini")));
		}
	}
}
