using Xunit;

namespace EditorSupport.Tests
{
	public class HostTests
	{
		[Fact]
		public void Probe() { Assert.Equal(0, Host.Program.Main(new string[0])); }
	}
}
