using System;
using System.IO;
using Xunit;

namespace EditorSupport.Tests
{
	public class SeqEditSupportTests
	{
		// A temp copy of one of the host's example files.
		internal static string CopyExample(string name)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "examples", "Host", "files", name)))
				dir = Path.GetDirectoryName(dir);
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			File.Copy(Path.Combine(dir, "examples", "Host", "files", name), path);
			return path;
		}

		[Fact]
		public void AdapterCfgReadsAndWritesTheAdapterSettingsOfAConfigFile()
		{
			string path = CopyExample("AdapterConfig.xml");
			Assert.Equal(0, Host.Program.Main(new[] { "adapter-cfg", path, "set", "DefaultModulePath", @"D:\Other.dll" }));
			Assert.Equal(0, Host.Program.Main(new[] { "adapter-cfg", path, "set-bool", "ShowRunTimeErrors", "false" }));
			bool read;
			var file = Host.Program.Engine.ReadPropertyObjectFile(path, out read, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			var cfg = new NationalInstruments.TestStand.SeqEdit.Support.AdapterCfg(file);
			Assert.Equal(@"D:\Other.dll", cfg.GetString("DefaultModulePath"));
			Assert.False(cfg.GetBool("ShowRunTimeErrors"));
			Assert.Equal(new[] { @"C:\Modules\Second.dll", @"C:\Modules\First.dll" }, cfg.GetStringArray("RecentPaths"));
			File.Delete(path);
		}
	}
}
