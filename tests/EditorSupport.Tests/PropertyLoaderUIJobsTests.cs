using System;
using System.IO;
using System.Windows.Forms;
using Host;
using NationalInstruments.TestStand.PropertyLoaderUI;
using Xunit;

namespace EditorSupport.Tests
{
	public class PropertyLoaderUIJobsTests
	{
		static string Run(params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Program.Main(args); }
			finally { Console.SetOut(stdout); }
			return output.ToString().TrimEnd('\r', '\n');
		}

		// A job on a copy of the example file, with an engine home whose Bin holds the core.
		static string RunOnExample(string formType, Action<Form> act, params string[] args)
		{
			string home = Path.Combine(Path.GetTempPath(), "plh" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Bin"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PropertyLoader.dll"), Path.Combine(home, "Bin", "PropertyLoader.dll"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", home);
			try { return TSUtilsJobsTests.RunWithForm(formType, act, args); }
			finally { Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", null); }
		}

		[Fact]
		public void SettingsDialogRemovesTheSelectedSourceAndSavesOnOk()
		{
			string path = SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml");
			Assert.Equal("1", RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				TSUtilsJobsTests.Press(f, "mRemovePropertyLoaderButton");
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-settings", path, "Load Limits"));
			Assert.DoesNotContain("Limits.csv", File.ReadAllText(path));
		}

		[Fact]
		public void AdvancedOptionsLetTheFirstSourceStopUsingTheCurrentFile()
		{
			string path = SeqEditSupportTests.CopyExample("PropertyLoader.seq.xml");
			RunOnExample("PropertyLoaderSettingsDialog", f =>
			{
				((CheckBox)f.Controls.Find("mCurrentFileCheckBox", true)[0]).Checked = false;
				TSUtilsJobsTests.Press(f, "mOKButton");
			}, "property-loader-advanced", path, "Load Limits");
			string text = File.ReadAllText(path);
			Assert.Contains("\"UseCurrentFile\" type=\"Boolean\" value=\"False\"", text);
			Assert.Contains("\"UseCurrentFile\" type=\"Boolean\" value=\"True\"", text);
		}

		[Fact]
		public void LookupsSplitIntoCategorySequenceStepAndRest()
		{
			Assert.Equal("Step\tMain\tS1\tLimits.Low", Run("property-lookup-details", "Sequence[\"Main\"].Step[\"S1\"].Limits.Low"));
			Assert.Equal("Locals\tMain\t\tx", Run("property-lookup-details", "sequence[\"Main\"].Locals.x"));
			Assert.Equal(PropertySelectorCategory.StationGlobals + "\t\t\ta.b", Run("property-lookup-details", "StationGlobals.a.b"));
			Assert.Equal("Unknown\t\t\t", Run("property-lookup-details", "Locals.x"));
		}
	}
}
