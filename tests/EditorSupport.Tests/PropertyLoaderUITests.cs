using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Host;
using System.Diagnostics;
using Xunit;

namespace EditorSupport.Tests
{
	public class PropertyLoaderUITests
	{
		static string[] Run(string job, params string[] args)
		{
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { Assert.Equal(0, Program.Find(job).Run(args)); }
			finally { Console.SetOut(stdout); }
			return output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n');
		}

		[Fact]
		public void ExcelPlugInListsTheWorkbooksSheetsSorted()
		{
			// The host runs in its own process, with the plug-in where the engine's plug-in folder is.
			string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
			string plugins = Path.Combine(dir, "Components", "PropertyLoader", "PropertyLoader");
			Directory.CreateDirectory(plugins);
			string bin = Path.GetDirectoryName(typeof(PropertyLoaderUITests).Assembly.Location);
			foreach (string dll in new[] { "NI_Excel.dll", "DocumentFormat.OpenXml.dll" })
				File.Copy(Path.Combine(bin, dll), Path.Combine(plugins, dll));
			string path = Path.Combine(dir, "book.xlsx");
			using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
			{
				WorkbookPart book = document.AddWorkbookPart();
				book.Workbook = new Workbook(new Sheets());
				uint id = 1;
				foreach (string name in new[] { "Limits", "StationGlobals", "Main" })
				{
					WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
					sheet.Worksheet = new Worksheet(new SheetData());
					book.Workbook.Sheets.AppendChild(new Sheet { Id = book.GetIdOfPart(sheet), SheetId = id++, Name = name });
				}
			}
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "Host.exe") + "\" property-loader sheets \"" + path + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			start.EnvironmentVariables["EDITOR_ENGINE_HOME"] = dir;
			try
			{
				using (Process host = Process.Start(start))
				{
					string output = host.StandardOutput.ReadToEnd();
					host.WaitForExit();
					Assert.Equal(0, host.ExitCode);
					Assert.Equal(new[] { "Limits", "Main", "StationGlobals" }, output.Replace("\r", "").TrimEnd('\n').Split('\n'));
				}
			}
			finally { Directory.Delete(dir, true); }
		}

		[Fact]
		public void LookupTextIsEscapedAsAnExpressionStringAndReadBack()
		{
			Assert.Equal(new[] { "\"C:\\\\a\\\\\\\"b\\\".csv\"", "C:\\a\\\"b\".csv" }, Run("property-lookup", "escape", "C:\\a\\\"b\".csv"));
		}
	}
}
