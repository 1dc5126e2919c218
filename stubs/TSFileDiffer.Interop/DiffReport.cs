// Stand-in for the engine's file differ server (can't be had here): the difference report, plain text,
// or HTML when the path ends in .htm or .html.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using NationalInstruments.TestStand.Interop.API;

namespace TSFileDiffer.Interop
{
	internal static class DiffReport
	{
		static readonly string[] sSlotNames = { "Base", "File 1", "File 2", "Merged" };

		/// <summary>reportOptions (may be null): Comment, Files[] {LocalizedText, Comment, BGColor},
		/// DifferenceStyles[] {DifferenceType, FGColor, FontStyle, Hidden}.</summary>
		internal static void Write(FileDifferClass differ, DiffNode root, string path, PropertyObject reportOptions)
		{
			if (root == null)
				throw new InvalidOperationException("No files have been diffed.");
			int[] slots = differ.ThreeWay ? new[] { 0, 1, 2, 3 } : new[] { 1, 2 };
			string[] names = new string[slots.Length], comments = new string[slots.Length], colors = new string[slots.Length];
			PropertyObject files = Sub(reportOptions, "Files");
			for (int i = 0; i < slots.Length; i++)
			{
				PropertyObject file = files != null && i < files.GetNumElements() ? files.GetPropertyObjectByOffset(i, 0) : null;
				names[i] = Str(file, "LocalizedText") ?? sSlotNames[slots[i]];
				comments[i] = Str(file, "Comment") ?? "";
				colors[i] = Str(file, "BGColor") ?? "#FFFFFF";
			}
			Dictionary<int, PropertyObject> styles = new Dictionary<int, PropertyObject>();
			PropertyObject styleList = Sub(reportOptions, "DifferenceStyles");
			for (int i = 0; styleList != null && i < styleList.GetNumElements(); i++)
			{
				PropertyObject style = styleList.GetPropertyObjectByOffset(i, 0);
				styles[(int)style.GetValNumber("DifferenceType", 0)] = style;
			}
			List<KeyValuePair<string, DiffNode>> rows = new List<KeyValuePair<string, DiffNode>>();
			root.Collect("", rows);
			string comment = Str(reportOptions, "Comment") ?? "";
			bool html = path.EndsWith(".htm", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".html", StringComparison.OrdinalIgnoreCase);
			StringBuilder sb = new StringBuilder();
			if (html)
			{
				sb.Append("<html><head><meta charset=\"utf-8\"><title>File differences</title></head><body>\n<h1>File differences</h1>\n");
				sb.Append("<p>").Append(WebUtility.HtmlEncode(comment)).Append("</p>\n<table border=\"1\" cellspacing=\"0\">\n<tr><th>Property</th>");
				for (int i = 0; i < slots.Length; i++)
					sb.AppendFormat("<th style=\"background:{0}\">{1}<br><small>{2}</small></th>", colors[i], WebUtility.HtmlEncode(names[i]), WebUtility.HtmlEncode(comments[i]));
				sb.Append("</tr>\n");
				foreach (KeyValuePair<string, DiffNode> row in rows)
				{
					sb.Append("<tr><td>").Append(WebUtility.HtmlEncode(row.Key)).Append("</td>");
					for (int i = 0; i < slots.Length; i++)
						sb.Append(Cell(row.Value, slots[i], styles));
					sb.Append("</tr>\n");
				}
				sb.AppendFormat("</table>\n<p>{0} differences</p></body></html>\n", rows.Count);
			}
			else
			{
				sb.Append("File differences\r\n");
				if (comment != "")
					sb.Append(comment).Append("\r\n");
				for (int i = 0; i < slots.Length; i++)
					sb.AppendFormat("{0}: {1}{2}\r\n", sSlotNames[slots[i]], names[i], comments[i] == "" ? "" : " (" + comments[i] + ")");
				foreach (KeyValuePair<string, DiffNode> row in rows)
				{
					sb.Append("\r\n").Append(row.Key).Append("\r\n");
					for (int i = 0; i < slots.Length; i++)
						sb.AppendFormat("\t{0}: {1}: {2}\r\n", names[i], TypeName(row.Value.TypeOf(slots[i])), row.Value.ReportValue(slots[i]));
				}
				sb.AppendFormat("\r\n{0} differences\r\n", rows.Count);
			}
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		static string Cell(DiffNode node, int slot, Dictionary<int, PropertyObject> styles)
		{
			DifferenceTypes type = node.TypeOf(slot);
			string text = WebUtility.HtmlEncode(node.ReportValue(slot));
			PropertyObject style;
			if (!styles.TryGetValue((int)type, out style))
				return "<td title=\"" + TypeName(type) + "\">" + text + "</td>";
			string font = Str(style, "FontStyle") ?? "";
			if (font.Contains("Bold")) text = "<b>" + text + "</b>";
			if (font.Contains("Italic")) text = "<i>" + text + "</i>";
			if (font.Contains("Strikeout")) text = "<s>" + text + "</s>";
			return "<td title=\"" + TypeName(type) + "\" style=\"color:" + (Str(style, "FGColor") ?? "#000000") + "\">" + text + "</td>";
		}

		static string TypeName(DifferenceTypes type)
		{
			switch (type)
			{
				case DifferenceTypes.msNoChanges: return "unchanged";
				case DifferenceTypes.msInsertDifference: return "inserted";
				case DifferenceTypes.msDeleteDifference: return "deleted";
				case DifferenceTypes.msValueDifference: return "changed";
				case DifferenceTypes.msSubpropertyDifference: return "subproperties differ";
				case DifferenceTypes.msConflictingDifference: return "conflict";
			}
			return "ignored";
		}

		static PropertyObject Sub(PropertyObject po, string name)
		{
			return po != null && po.Exists(name, 0) ? po.GetPropertyObject(name, 0) : null;
		}

		static string Str(PropertyObject po, string name)
		{
			return po != null && po.Exists(name, 0) ? po.GetValString(name, 0) : null;
		}
	}
}
