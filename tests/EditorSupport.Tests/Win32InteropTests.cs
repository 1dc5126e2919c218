/*
 * Checks the Win32Interop helpers directly: regular expression and path validation, file
 * comparison, ELF bitness detection, packing of message parameters, and shortening of long paths.
 * It also runs the host's "tefwk" job through Program.Main to check its exit codes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Win32Interop;
using Xunit;

namespace EditorSupport.Tests
{
	public class Win32InteropTests
	{
		[Fact]
		public void TEFwkChecksRegexPathsFilesAndBitness()
		{
			string error;
			// A pattern with a named group and a lazy quantifier is valid, and a valid pattern
			// leaves error null.
			Assert.True(TEFwk.IsValidRegularExpression(@"^(?<name>\w+)\s*=\s*(\d{1,3}|[a-f]+?)$", out error));
			Assert.Null(error);
			Assert.False(TEFwk.IsValidRegularExpression("a(b", out error));
			Assert.Contains("Not enough )'s", error);
			Assert.False(TEFwk.IsValidRegularExpression("*a", out error));
			Assert.False(TEFwk.IsValidRegularExpression("[abc", out error));

			Assert.True(TEFwk.IsValidPath(@"C:\Sequences\Test.seq", false));
			Assert.False(TEFwk.IsValidPath(@"C:\Sequences\*.seq", false));
			// The second argument permits wildcards; '|' and the empty string are rejected even
			// then.
			Assert.True(TEFwk.IsValidPath(@"C:\Sequences\*.seq", true));
			Assert.False(TEFwk.IsValidPath("a|b", true));
			Assert.False(TEFwk.IsValidPath("", true));

			// A unique temporary folder keeps parallel runs apart; the finally block deletes it.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b"), c = Path.Combine(dir, "c");
				File.WriteAllText(a, "same");
				File.WriteAllText(b, "same");
				File.WriteAllText(c, "other");
				Assert.True(TEFwk.FilesAreIdentical(a, b));
				Assert.False(TEFwk.FilesAreIdentical(a, c));
				// A missing file counts as not identical rather than raising an error.
				Assert.False(TEFwk.FilesAreIdentical(a, Path.Combine(dir, "missing")));

				// An ELF header of the other class than this process is the wrong bitness.
				byte[] elf = new byte[64];
				elf[0] = 0x7f; elf[1] = (byte)'E'; elf[2] = (byte)'L'; elf[3] = (byte)'F';
				// Byte 4 is the ELF class, where 1 means 32-bit and 2 means 64-bit; an 8-byte
				// IntPtr means a 64-bit process, so class 1 is the wrong one.
				elf[4] = (byte)(IntPtr.Size == 8 ? 1 : 2);
				File.WriteAllBytes(c, elf);
				Assert.True(TEFwk.DLLIsWrongBitness(c));
				elf[4] = (byte)(IntPtr.Size == 8 ? 2 : 1);
				File.WriteAllBytes(c, elf);
				Assert.False(TEFwk.DLLIsWrongBitness(c));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TefwkJobReportsTheCheck()
		{
			// The exit code is 0 for a valid check and 1 for a failed one, here the '<' in a path.
			Assert.Equal(0, Host.Program.Main(new[] { "tefwk", "regex", @"(\d+)\.(\d+)" }));
			Assert.Equal(1, Host.Program.Main(new[] { "tefwk", "path", "a<b" }));
		}

		[Fact]
		public void MessageParametersPackSignedWords()
		{
			int xy = WindowsFunction.MakeLong(-5, 300);
			Assert.Equal(-5, WindowsFunction.Get_X_LParam(new IntPtr(xy)));
			Assert.Equal(300, WindowsFunction.Get_Y_LParam(new IntPtr(xy)));
			// -5 packs into the low word as 0xFFFB; LoWord reads it unsigned, while Get_X_LParam
			// sign-extends it back to -5.
			Assert.Equal(0xFFFB, WindowsFunction.LoWord(new IntPtr(xy)));
		}

		[Fact]
		public void LongPathsLoseFoldersFromTheLeft()
		{
			using (Label label = new Label())
			{
				string path = @"C:\Users\Tester\Documents\Sequences\Examples\Computer.seq";
				// A width of 10000 fits the whole path, which comes back unchanged.
				Assert.Equal(path, WindowsFunction.GetAbbreviatedPathNameToFit(label, path, 10000));
				int width = TextRenderer.MeasureText(@"C:\...\Examples\Computer.seq", label.Font).Width;
				Assert.Equal(@"C:\...\Examples\Computer.seq", WindowsFunction.GetAbbreviatedPathNameToFit(label, path, width));
				// When even the folder-less form is too wide, the file name is cut to the short
				// form.
				Assert.Equal(@"C:\...\Comput~1.seq", WindowsFunction.GetAbbreviatedPathNameToFit(label, path, 1));
			}
		}
	}
}
