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
			File.WriteAllText(Path.Combine(dir, "Components", "Models", "TS 5.0.0 Types.seq"), "<PropertyObjectFile kind=\"SequenceFile\"><Types>" +
				"<Prop name=\"ReportOptions\" type=\"Container\" version=\"5.1.0.2\"/><Prop name=\"DatabaseOptions\" type=\"Container\" version=\"3.0.0.7\"/></Types></PropertyObjectFile>");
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
				// The legacy read checks the version, then needs a property object from native code: status -17002.
				Assert.Equal(1, Host.ModelSupportHost.Run(Host.Program.Engine, new Version(5, 0, 0), new[] { "TestStandDatabaseSchemas.ini", "Addons.cfg", "teststandmodelreportoptions.ini" }));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			string cfg = Path.Combine(dir, "Cfg");
			Assert.Equal(new[] { Path.Combine(cfg, "TestStandModelReportOptions.ini"), Path.Combine(cfg, "TestStandDatabaseSchemas.ini"), Path.Combine(cfg, "ResultProcessing.cfg"),
				"5.1.0.2 3.0.0.7", "-1", "DATABASE_OPTIONS", "-17002 ReadLegacyOptions needs the engine's property objects, which native code can't reach here.", "ADDONS_OPTIONS", "NOT_MODEL_OPTIONS_FILE" },
				output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
		}

		[Fact]
		public void LegacyFilesAreKnownByTheirExactNames()
		{
			Assert.Equal(Path.Combine(dir, "Cfg", "TestStandDatabaseOptions.ini"), ModelOptionsUtil.GetLegacyDatabaseOptionsFilePath(Host.Program.Engine, new Version(4, 5, 1)));
			Assert.Throws<ArgumentException>(() => ConfigurationHelper.ReadConfigurationLegacyFormat(Host.Program.Engine, Path.Combine(dir, "Report.ini")));
		}
	}
}
