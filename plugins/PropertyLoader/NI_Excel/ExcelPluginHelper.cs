using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace NationalInstruments.TestStand.PropertyLoader.NI_Excel
{
	/// <summary>
	/// Entry points the editor's plug-in helper calls by reflection.
	/// </summary>
	public static class ExcelPluginHelper
	{
		/// <summary>
		/// The names of the workbook's worksheets, in the workbook's order.
		/// </summary>
		public static List<string> GetWorksheetsInFile(string path)
		{
			using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
			{
				return document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Select(sheet => sheet.Name.Value).ToList();
			}
		}
	}
}
