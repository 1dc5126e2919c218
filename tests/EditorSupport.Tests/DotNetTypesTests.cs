using System;
using System.IO;
using Xunit;

namespace EditorSupport.Tests
{
	public enum ProbeUnits { Volts, Amps = 4 }

	public struct ProbeReading
	{
		public double Value;
		public string Label;
	}

	/// <summary>
	/// The data types that mirror .NET structs and enums, written into a types file.
	/// </summary>
	public class DotNetTypesTests
	{
		[Fact]
		public void StructAndEnumBecomeTypesOfTheFileWithTheirImportInfo()
		{
			string path = Path.Combine(Path.GetTempPath(), "dnt" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"TypePalette\"><Types/><Prop name=\"\" type=\"Container\"/></PropertyObjectFile>");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnt_", new[] { typeof(ProbeUnits).FullName, typeof(ProbeReading).FullName }));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(new[] { typeof(ProbeUnits).FullName + " changed", typeof(ProbeReading).FullName + " changed", "Dnt_ProbeReading: Value Label", "Dnt_ProbeUnits: 2 enumerators" },
				output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
			Assert.Contains("value=\"" + typeof(ProbeReading).FullName + "\"", File.ReadAllText(path));
			File.Delete(path);
		}
	}
}
