using System.IO;
using Xunit;

namespace EditorSupport.Tests
{
	// Waits with the host's SeqEditHost.cs for SeqEdit/Support to join the build.
	public class SeqEditSupportJobsTests
	{
		[Fact]
		public void SaveAsWritesTheSequenceFileUnderTheNewPathThroughItsFileHolder()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml");
			string newPath = Path.ChangeExtension(path, ".saved.xml");
			Assert.Equal(0, Host.Program.Main(new[] { "save-as", path, newPath }));
			Assert.Contains("Check x", File.ReadAllText(newPath));
			File.Delete(path);
			File.Delete(newPath);
		}
	}
}
