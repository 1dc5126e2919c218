using System;
using System.IO;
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
