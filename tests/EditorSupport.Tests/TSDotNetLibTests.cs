/*
 * Runs the host's report-edit job on a temporary file and checks the text after each in-place
 * edit.
 */
using System.IO;
using Xunit;

namespace EditorSupport.Tests
{
	public class TSDotNetLibTests
	{
		[Fact]
		public void ReportEditInsertsDeletesReplacesAndMovesInPlace()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "ABCDEFGHIJ");
			Assert.Equal(0, Host.Program.Main(new[] { "report-edit", path, "insert", "2", "xy" }));
			Assert.Equal("ABxyCDEFGHIJ", File.ReadAllText(path));
			Host.Program.Main(new[] { "report-edit", path, "delete", "0", "2" });
			// On "xyCDEFGHIJ", the three characters from index 2, "CDE", become "12345".
			Host.Program.Main(new[] { "report-edit", path, "replace", "2", "3", "12345" });
			Assert.Equal("xy12345FGHIJ", File.ReadAllText(path));
			// The two characters at 0 are removed, and index 10 is then the end of the ten that
			// remain.
			Host.Program.Main(new[] { "report-edit", path, "move", "0", "10", "2" });
			Assert.Equal("12345FGHIJxy", File.ReadAllText(path));
			File.Delete(path);
		}
	}
}
