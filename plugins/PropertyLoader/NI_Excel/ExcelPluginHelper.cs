/*
 * Reads and writes .xlsx workbooks with the Open XML SDK: it lists worksheet names, turns one
 * worksheet into arrays of cell text, and writes rows as a new single-sheet workbook.
 * GetWorksheetsInFile hooks assembly resolution before any SDK type is used. ReadRows places each
 * cell with ColumnIndex and gets its text from CellText.
 */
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
			// The resolver is hooked before WorksheetNames runs, since that method is the one that
			// uses the SDK types.
			PlugInFolder.ResolveBeside(typeof(ExcelPluginHelper));
			return WorksheetNames(path);
		}

		private static List<string> WorksheetNames(string path)
		{
			using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
			{
				return document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Select(sheet => sheet.Name.Value).ToList();
			}
		}

		/// <summary>
		/// The rows of the named worksheet (the first without a name), each cell's text in column order; a skipped column reads as
		/// an empty cell.
		/// </summary>
		public static List<string[]> ReadRows(string path, string worksheet = null)
		{
			using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
			{
				WorkbookPart book = document.WorkbookPart;
				// With no name, First throws on a workbook with no sheets; with a name, a missing
				// sheet gives null, which the next line turns into an ArgumentException.
				Sheet first = string.IsNullOrEmpty(worksheet) ? book.Workbook.Sheets.Elements<Sheet>().First() : book.Workbook.Sheets.Elements<Sheet>().FirstOrDefault(sheet => sheet.Name == worksheet);
				if (first == null)
					throw new System.ArgumentException("The workbook " + path + " has no worksheet " + worksheet + ".");
				// Without a shared string table, a shared-string cell reads as its raw index text.
				SharedStringTable shared = book.SharedStringTablePart == null ? null : book.SharedStringTablePart.SharedStringTable;
				List<string[]> rows = new List<string[]>();
				foreach (Row row in ((WorksheetPart)book.GetPartById(first.Id)).Worksheet.Descendants<Row>())
				{
					List<string> cells = new List<string>();
					foreach (Cell cell in row.Elements<Cell>())
					{
						int column = ColumnIndex(cell.CellReference == null ? null : cell.CellReference.Value, cells.Count);
						// Pads skipped columns: cells A1 and C1 give indexes 0 and 2, so one empty
						// cell goes between them.
						while (cells.Count < column)
							cells.Add("");
						cells.Add(CellText(cell, shared));
					}
					rows.Add(cells.ToArray());
				}
				return rows;
			}
		}

		/// <summary>
		/// Writes the rows as inline text cells of one worksheet (named Properties unless named), replacing the file.
		/// </summary>
		public static void WriteRows(string path, List<string[]> rows, string worksheet = null)
		{
			using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
			{
				WorkbookPart book = document.AddWorkbookPart();
				WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
				SheetData data = new SheetData();
				foreach (string[] row in rows)
					data.AppendChild(new Row(row.Select(text => new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(text)) })));
				sheet.Worksheet = new Worksheet(data);
				// The workbook needs the sheet part's relationship id, so it is built after that
				// part.
				book.Workbook = new Workbook(new Sheets(new Sheet { Id = book.GetIdOfPart(sheet), SheetId = 1, Name = string.IsNullOrEmpty(worksheet) ? "Properties" : worksheet }));
			}
		}

		private static int ColumnIndex(string reference, int next)
		{
			if (string.IsNullOrEmpty(reference))
				return next;
			int column = 0;
			// Letters are read as base 26: "AB12" gives A=1, then 1*26+2=28, so the result is
			// index 27.
			foreach (char c in reference.TakeWhile(char.IsLetter))
				column = column * 26 + char.ToUpperInvariant(c) - 'A' + 1;
			return column - 1;
		}

		private static string CellText(Cell cell, SharedStringTable shared)
		{
			if (cell.DataType != null && cell.DataType.Value == CellValues.InlineString)
				return cell.InlineString.InnerText;
			string value = cell.CellValue == null ? "" : cell.CellValue.Text;
			if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString && shared != null)
				return shared.ElementAt(int.Parse(value)).InnerText;
			return value;
		}
	}
}
