/*
 * Checks the number job's parsing and formatting through the host, and the converter's 32-bit
 * checks. Run captures what the job prints and asserts that it exits with 0.
 */
using System;
using System.IO;
using NationalInstruments.TestStand.TSUtils;
using Xunit;

namespace EditorSupport.Tests
{
	public class TSUtilsTests
	{
		static string Run(params string[] args)
		{
			var output = new StringWriter();
			TextWriter old = Console.Out;
			// The finally restores the console even when the assertion throws, so later tests do
			// not print into this writer.
			Console.SetOut(output);
			try { Assert.Equal(0, Host.Program.Main(args)); }
			finally { Console.SetOut(old); }
			return output.ToString().Trim();
		}

		[Fact]
		public void NumberJobReadsAndFormatsThroughTheEngine()
		{
			Assert.Equal("3.14", Run("number", "3.14159", "%.2f"));
			// Input that cannot be parsed makes Main return 1 instead of throwing.
			Assert.Equal(1, Host.Program.Main(new[] { "number", "abc" }));
		}

		[Fact]
		public void NumbersReadHexAndBinaryAndTakeTheRadixFormats()
		{
			Assert.Equal("31", Run("number", "0x1F", "%d"));
			// A sign before the hex prefix is accepted: -0x10 reads as -16.
			Assert.Equal("-16", Run("number", "-0x10", "%d"));
			Assert.Equal("0b101", Run("number", "0b101", TestStandNumberConverter.BinaryFormat));
			Assert.Equal("0xff", Run("number", "255", TestStandNumberConverter.HexadecimalFormat));
			Assert.Equal("ff", Run("number", "255", "%x"));
			Assert.Equal("010", Run("number", "8", TestStandNumberConverter.OctalFormat));
			Assert.Equal(1, Host.Program.Main(new[] { "number", "0b102" }));
		}

		[Fact]
		public void ThirtyTwoBitChecksTakeSignedUnsignedAndPrefixedForms()
		{
			var converter = new TestStandNumberConverter(Host.Program.Engine);
			Assert.True(converter.FitsIn32IntegerBits("4294967295"));
			Assert.True(converter.FitsIn32IntegerBits("-1"));
			// 4294967296 is 2^32, one past the largest unsigned 32-bit value. It fails, while
			// 4294967295 and -1 both fit.
			Assert.False(converter.FitsIn32IntegerBits("4294967296"));
			Assert.True(converter.FitsIn32IntegerBits("0xFFFFFFFF"));
			Assert.False(converter.FitsIn32IntegerBits("0b"));
			Assert.True(converter.IsValidInt32("0x7f", true));
			// The same hex text is refused when the second argument is false.
			Assert.False(converter.IsValidInt32("0x7f", false));
		}
	}
}
