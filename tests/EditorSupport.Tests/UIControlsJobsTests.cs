using System;
using System.IO;
using Host;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The UI controls' rows that wait for MiscUtil: the property loader's CSV choices and table checks.
	/// </summary>
	public class UIControlsJobsTests
	{
		static string[] Run(string job, params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Program.Find(job).Run(args);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void PropertyLoaderHelpersOfferTheDecimalPointsAndCheckTheChosenTables()
		{
			// The stand-in engine has no resource strings, so each text is its resource symbol.
			Assert.Equal(new[] { "0\t.\tUSE_PERIOD", "1\t,\tUSE_COMMA", "2\tSTATION_OPTIONS_DECIMAL_POINT\tTESTSTAND_DEFAULT" }, Run("property-loader-csv"));
			Assert.Equal(new[] { "ok" }, Run("property-loader-tables", "group", "Groups", "Props", "GROUPS", "props"));
			Assert.Equal(new[] { "PROPERTY_TABLE_NOT_FOUND_ERROR" }, Run("property-loader-tables", "property", "Groups", "Missing", "Groups", "Props"));
			Assert.Equal(new[] { "GROUP_PROPERTIES_TABLE_SAME_ERROR" }, Run("property-loader-tables", "group", "Props", "props", "Groups", "Props"));
		}
	}
}
