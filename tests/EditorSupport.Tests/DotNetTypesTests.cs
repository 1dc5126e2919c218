using System;
using System.IO;
using System.Linq;
using Xunit;

namespace EditorSupport.Tests
{
	public enum ProbeUnits { Volts, Amps = 4 }

	public struct ProbeRange
	{
		[NationalInstruments.TestStand.TSInterfaces.NI_AutoPropsPanelSettings(DisplayName = "Lowest")]
		public double Low;
		public double High;
	}

	public struct ProbeReading
	{
		public double Value;
		public string Label;
		public ProbeUnits Units;
		public ProbeRange Range;
	}

	public class ProbeSettings
	{
		public double Limit = 2.5;
		public string Name = "dmm";
		public ProbeUnits Units = ProbeUnits.Amps;
		public bool Enabled { get; set; }
		public object Tag;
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
			Assert.Equal(new[] { typeof(ProbeUnits).FullName + " changed", typeof(ProbeReading).FullName + " changed", "Dnt_ProbeReading: Value Label Units Range", "Dnt_ProbeRange: Low High", "Dnt_ProbeUnits: Volts=0 Amps=4" },
				output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
			// The enum and nested struct fields are instances of their own types; each field has its own panel settings.
			string text = File.ReadAllText(path);
			Assert.Contains("value=\"" + typeof(ProbeReading).FullName + "\"", text);
			Assert.Contains("name=\"Units\" type=\"Enum\" typeName=\"Dnt_ProbeUnits\"", text);
			Assert.Contains("name=\"Range\" type=\"Container\" typeName=\"Dnt_ProbeRange\"", text);
			Assert.Equal(8, text.Split(new[] { "name=\"AutoPropsPanelSettings\"" }, StringSplitOptions.None).Length - 1);
			// A field's panel settings are the engine's NI_AutoPropsPanelSettings, filled from its .NET attribute as expressions.
			Assert.Contains("<Prop name=\"DisplayName\" type=\"String\" value=\"&quot;Lowest&quot;\" />", text);
			File.Delete(path);
		}

		[Fact]
		public void ReimportingAnUnchangedStructChangesNothingAndAChangedDefaultChangesTheType()
		{
			string path = Path.Combine(Path.GetTempPath(), "dnr" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"TypePalette\"><Types/><Prop name=\"\" type=\"Container\"/></PropertyObjectFile>");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				string[] types = { typeof(ProbeUnits).FullName, typeof(ProbeReading).FullName };
				Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnr_", types);
				// The second run reads the saved file back.
				Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnr_", types);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(new[] { typeof(ProbeUnits).FullName + " unchanged", typeof(ProbeReading).FullName + " unchanged" }, output.ToString().Replace("\r", "").Split('\n').Skip(5).Take(2));
			bool read;
			var file = Host.Program.Engine.ReadPropertyObjectFile(path, out read, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			// A field's default comes from the instance given.
			Assert.True(NationalInstruments.TestStand.DotNetAdapterSupport.AutoPropsSupport.CreateTypeForDotNetObject(new ProbeRange { Low = 1 }, file, "Dnr_"));
			Assert.Equal(1, Host.Program.Engine.GetTypeDefinition("Dnr_ProbeRange").GetValNumber("Low", 0));
			Assert.False(NationalInstruments.TestStand.DotNetAdapterSupport.AutoPropsSupport.CreateTypeForDotNetObject(new ProbeRange { Low = 1 }, file, "Dnr_"));
			File.Delete(path);
		}

		[Fact]
		public void ImportTakesTheChosenNumberStringAndBooleanMembersWithTheirDefaults()
		{
			var variable = new NationalInstruments.TestStand.Interop.API.EngineClass().NewPropertyObject(NationalInstruments.TestStand.Interop.API.PropertyValueTypes.PropValType_Container, false, "", 0);
			var target = new NationalInstruments.TestStand.DotNetAdapterSupport.ImportAutoPropsFromDotNetModuleDialog.ImportTarget(variable);
			NationalInstruments.TestStand.DotNetAdapterSupport.ImportAutoPropsFromDotNetModuleDialog.ImportMembers(target, typeof(ProbeSettings), new[] { "Limit", "Units", "Enabled", "Tag" });
			// An enum comes as its name; a member of another type is left out.
			Assert.Equal(new[] { "Limit", "Units", "Enabled" }, variable.GetSubProperties("", 0).Select(p => p.Name));
			Assert.Equal(2.5, variable.GetValNumber("Limit", 0));
			Assert.Equal("Amps", variable.GetValString("Units", 0));
			Assert.False(variable.GetValBoolean("Enabled", 0));
		}
	}
}
