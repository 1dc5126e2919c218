// Stand-in for the engine's file differ server (can't be had here): the difference report, an XML file
// (the report dialog takes only .xml paths).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace TSFileDiffer.Interop
{
	internal static class DiffReport
	{
		static readonly string[] sSlotNames = { "Base", "File 1", "File 2", "Merged" };

		/// <summary>reportOptions (may be null): Comment, Files[] {LocalizedText, Comment, BGColor},
		/// DifferenceStyles[] {LocalizedText, DifferenceType, FGColor, FontStyle, Hidden}. Writes
		/// &lt;FileDifferences Comment&gt; with a File element a compared file, a Style element a shown legend entry and a
		/// Difference element a differing property or element, holding a Value element a file.</summary>
		internal static void Write(FileDifferClass differ, DiffNode root, string path, PropertyObject reportOptions)
		{
			if (root == null)
				throw new InvalidOperationException("No files have been diffed.");
			int[] slots = differ.ThreeWay ? new[] { 0, 1, 2, 3 } : new[] { 1, 2 };
			XElement report = new XElement("FileDifferences", new XAttribute("Comment", Str(reportOptions, "Comment") ?? ""));
			PropertyObject files = Sub(reportOptions, "Files");
			for (int i = 0; i < slots.Length; i++)
			{
				PropertyObject file = files != null && i < files.GetNumElements() ? files.GetPropertyObjectByOffset(i, 0) : null;
				report.Add(new XElement("File", new XAttribute("Role", sSlotNames[slots[i]]), new XAttribute("Name", Str(file, "LocalizedText") ?? sSlotNames[slots[i]]),
					new XAttribute("Comment", Str(file, "Comment") ?? ""), new XAttribute("BGColor", Str(file, "BGColor") ?? "#FFFFFF")));
			}
			PropertyObject styles = Sub(reportOptions, "DifferenceStyles");
			for (int i = 0; styles != null && i < styles.GetNumElements(); i++)
			{
				PropertyObject style = styles.GetPropertyObjectByOffset(i, 0);
				if (!style.GetValBoolean("Hidden", 0))
					report.Add(new XElement("Style", new XAttribute("Text", Str(style, "LocalizedText") ?? ""), new XAttribute("Type", TypeName((DifferenceTypes)(int)style.GetValNumber("DifferenceType", 0))),
						new XAttribute("FGColor", Str(style, "FGColor") ?? "#000000"), new XAttribute("FontStyle", Str(style, "FontStyle") ?? "")));
			}
			List<KeyValuePair<string, DiffNode>> rows = new List<KeyValuePair<string, DiffNode>>();
			root.Collect("", rows);
			foreach (KeyValuePair<string, DiffNode> row in rows)
			{
				XElement difference = new XElement("Difference", new XAttribute("Property", row.Key));
				foreach (int slot in slots)
					difference.Add(new XElement("Value", new XAttribute("File", sSlotNames[slot]), new XAttribute("Type", TypeName(row.Value.TypeOf(slot))), row.Value.ReportValue(slot)));
				report.Add(difference);
			}
			new XDocument(new XDeclaration("1.0", "utf-8", null), report).Save(path);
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
