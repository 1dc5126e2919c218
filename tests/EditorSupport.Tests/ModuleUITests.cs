/*
 * Checks the host's "module-helpers" job by running Program.Main in-process and comparing its exit
 * code and printed text. Run swaps Console.Out for a string writer around each call. The
 * "lv-version" and "express-vi" cases need no setup. The "py-viewer" case first writes an adapter
 * config file under a temp directory named by EDITOR_ENGINE_HOME.
 */
using System;
using System.IO;
using Xunit;

namespace EditorSupport.Tests
{
	public class ModuleUITests
	{
		// Runs one host job and gives its exit code and what it printed.
		static Tuple<int, string> Run(params string[] args)
		{
			var output = new StringWriter();
			TextWriter old = Console.Out;
			// The finally block puts the old writer back even when Main throws, so later output is
			// not captured. Trim removes the trailing newline.
			Console.SetOut(output);
			try { return Tuple.Create(Host.Program.Main(args), output.ToString().Trim()); }
			finally { Console.SetOut(old); }
		}

		[Fact]
		public void ModuleHelpersCompareVersionsPickExpressVIPathsAndReadTheViewerSettings()
		{
			Assert.Equal(Tuple.Create(0, "1"), Run("module-helpers", "lv-version", "24.2.2f1", "17.0"));
			Assert.Equal(Tuple.Create(0, "0"), Run("module-helpers", "lv-version", "17", "17.0.0"));
			// A version that does not parse gives exit code 1 and prints "invalid" instead of a
			// comparison result.
			Assert.Equal(Tuple.Create(1, "invalid"), Run("module-helpers", "lv-version", "AutoDetect", "17.0"));
			// With three Filter entries (a.vi, b.vi, a.vi again), the expected pick is b.vi:
			// neither the first nor the last Filter entry.
			Assert.Equal(Tuple.Create(0, "b.vi"), Run("module-helpers", "express-vi", "Filter", "Filter=a.vi", "Other=c.vi", "Filter=b.vi", "Filter=a.vi"));

			string dir = Path.Combine(Path.GetTempPath(), "mui" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			File.WriteAllText(Path.Combine(dir, "Cfg", "FileType_AdapterConfigFile.xml"), "<PropertyObjectFile kind=\"FileType_AdapterConfigFile\"><Prop name=\"\" type=\"Container\"><Prop name=\"Data\" type=\"Container\"><Prop name=\"_AdapterCfg\" type=\"Container\">" +
				"<Prop name=\"_PythonAdp_PyModuleViewerAppPath\" type=\"String\" value=\"/usr/bin/viewer\"/><Prop name=\"_PythonAdp_PyModuleViewerAppArguments\" type=\"String\" value=\"\"/></Prop></Prop></Prop></PropertyObjectFile>");
			// The viewer's arguments are empty in the config, and the printed command line is the
			// path followed by %ModulePath%.
			Assert.Equal(Tuple.Create(0, "/usr/bin/viewer %ModulePath%"), Run("module-helpers", "py-viewer"));
			Directory.Delete(dir, true);
		}
	}
}
