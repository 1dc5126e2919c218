// Stand-in for the engine's API (can't be had here): the one XML form of a PropertyObject tree that files are read and written in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.TestStand.Interop.API
{
	// <PropertyObjectFile kind="SequenceFile|..."> <Types> <Prop .../>* </Types> <Prop name=""> root </Prop> </PropertyObjectFile>
	// <Prop name="x" type="Number|String|Boolean|Container|Array|Reference|Enum" value="..." typeName="..." kind="Step|Sequence|Result"
	//       rep="Int64|UInt64" flags="8" comment="..." format="%.3f" version="1.0.0.0" ref="levels up:[i][j] down"> children, <Prototype><Prop/></Prototype>,
	//       <Attributes> props </Attributes>, <Enumerators> props </Enumerators> </Prop>
	internal static class XmlForm
	{
		static readonly string[] Kinds = { "Unknown", "Number", "String", "Boolean", "Container", "Array", "Reference", "Enum", "NamedType" };

		static string KindName(PropertyValueTypes t)
		{
			int i = (int)t;
			return i >= 0 && i < Kinds.Length ? Kinds[i] : "Unknown";
		}

		static PropertyValueTypes KindOf(string s)
		{
			int i = Array.FindIndex(Kinds, k => string.Equals(k, s, StringComparison.OrdinalIgnoreCase));
			return i < 0 ? PropertyValueTypes.PropValType_Unknown : (PropertyValueTypes)i;
		}

		internal static XElement ToXml(PropObj node)
		{
			PropObj p = node.Target;
			XElement e = new XElement("Prop", new XAttribute("name", node.name), new XAttribute("type", KindName(p.valueType)));
			string location = (node as ResultRef)?.Location();
			if (location != null)
			{
				e.Add(new XAttribute("ref", location));
				return e;
			}
			if (p is StepObj)
				e.Add(new XAttribute("kind", "Step"));
			else if (p is SequenceObj)
				e.Add(new XAttribute("kind", "Sequence"));
			else if (p.Kind.Length > 0)
				e.Add(new XAttribute("kind", p.Kind));
			if (p.typeName.Length > 0)
				e.Add(new XAttribute("typeName", p.typeName));
			switch (p.valueType)
			{
				case PropertyValueTypes.PropValType_Number:
				case PropertyValueTypes.PropValType_Enum:
					e.Add(new XAttribute("value", p.number.ToString("R", CultureInfo.InvariantCulture)));
					if (p.representation != PropertyRepresentations.Number)
						e.Add(new XAttribute("rep", p.representation == PropertyRepresentations.Int64 ? "Int64" : "UInt64"));
					break;
				case PropertyValueTypes.PropValType_String:
					e.Add(new XAttribute("value", p.text));
					break;
				case PropertyValueTypes.PropValType_Boolean:
					e.Add(new XAttribute("value", p.boolean ? "True" : "False"));
					break;
			}
			if (p.flags != 0)
				e.Add(new XAttribute("flags", p.flags));
			if (p.comment.Length > 0)
				e.Add(new XAttribute("comment", p.comment));
			if (p.numericFormat.Length > 0)
				e.Add(new XAttribute("format", p.numericFormat));
			if (p.typeVersion.Length > 0)
				e.Add(new XAttribute("version", p.typeVersion));
			if (p.prototype != null)
				e.Add(new XElement("Prototype", ToXml(p.prototype)));
			if (p.attributes != null && p.attributes.items.Count > 0)
				e.Add(new XElement("Attributes", p.attributes.items.Select(ToXml)));
			if (p.instanceAttributes != null && p.instanceAttributes.items.Count > 0)
				e.Add(new XElement("InstanceAttributes", p.instanceAttributes.items.Select(ToXml)));
			if (p.enumerators != null && p.enumerators.items.Count > 0)
				e.Add(new XElement("Enumerators", p.enumerators.items.Select(ToXml)));
			if (p.items != null)
				e.Add(p.items.Select(ToXml));
			return e;
		}

		internal static PropObj FromXml(XElement e)
		{
			PropertyValueTypes type = KindOf((string)e.Attribute("type"));
			string kind = (string)e.Attribute("kind") ?? "";
			if (e.Attribute("ref") != null)
				return ResultRef.Read((string)e.Attribute("name"), (string)e.Attribute("ref"));
			PropObj p = kind == "Step" ? new StepObj() : kind == "Result" ? ResultObj.New("", null) : kind == "Sequence" ? new SequenceObj() : ExpressionPropObj.IsOne(type, (string)e.Attribute("typeName")) ? new ExpressionPropObj() : AdapterHooks.NewProperty(kind, type);
			if (p.items != null)
				p.items.Clear();
			p.valueType = type;
			if (p.items == null && (type == PropertyValueTypes.PropValType_Container || type == PropertyValueTypes.PropValType_Array))
				p.items = new System.Collections.Generic.List<PropObj>();
			p.name = (string)e.Attribute("name") ?? "";
			p.typeName = (string)e.Attribute("typeName") ?? "";
			string value = (string)e.Attribute("value");
			if (value != null)
				p.Value = value;
			string rep = (string)e.Attribute("rep");
			if (rep != null)
				p.representation = rep == "Int64" ? PropertyRepresentations.Int64 : PropertyRepresentations.UInt64;
			p.flags = (int?)e.Attribute("flags") ?? 0;
			p.comment = (string)e.Attribute("comment") ?? "";
			p.numericFormat = (string)e.Attribute("format") ?? "";
			p.typeVersion = (string)e.Attribute("version") ?? "";
			XElement proto = e.Element("Prototype");
			if (proto != null && proto.Element("Prop") != null)
				p.prototype = FromXml(proto.Element("Prop"));
			XElement attrs = e.Element("Attributes");
			if (attrs != null)
				foreach (XElement a in attrs.Elements("Prop"))
					p.OwnAttributes().Add(FromXml(a), -1);
			attrs = e.Element("InstanceAttributes");
			if (attrs != null)
				foreach (XElement a in attrs.Elements("Prop"))
					(p.instanceAttributes = p.instanceAttributes ?? new PropObj(PropertyValueTypes.PropValType_Container, "Attributes") { parent = p }).Add(FromXml(a), -1);
			XElement enums = e.Element("Enumerators");
			if (enums != null)
				foreach (XElement a in enums.Elements("Prop"))
					((PropObj)p.Enumerators).Add(FromXml(a), -1);
			foreach (XElement child in e.Elements("Prop"))
				p.Add(FromXml(child), -1);
			ResultRef.Resolve();
			return p;
		}

		internal static string Write(PropObj node)
		{
			return ToXml(node).ToString(SaveOptions.DisableFormatting);
		}

		internal static PropObj Read(string xml)
		{
			try
			{
				return FromXml(XElement.Parse(xml));
			}
			catch (System.Xml.XmlException e)
			{
				throw Errors.Make(Errors.SyntaxError, "Not a property object in XML form: " + e.Message);
			}
		}

		// The kind a file says it is: "SequenceFile" or a file type name; "" when it is no file of this form.
		internal static string FileKind(string path)
		{
			try
			{
				return File.Exists(path) ? (string)XElement.Load(path).Attribute("kind") ?? "" : "";
			}
			catch (System.Xml.XmlException)
			{
				return "";
			}
		}

		internal static bool IsSequenceFile(string path)
		{
			return FileKind(path) == "SequenceFile";
		}

		internal static void WriteFile(FileObj file, string path)
		{
			XElement root = new XElement("PropertyObjectFile", new XAttribute("kind", file is SeqFileObj ? "SequenceFile" : file.fileType.ToString()));
			root.Add(new XElement("Types", file.types.types.Select(ToXml)));
			XElement data = ToXml(file);
			data.SetAttributeValue("kind", null);
			root.Add(data);
			// This writes only the XML layout shown above, whatever the file's settings. The
			// engine can also save sequence files in its INI and binary formats.
			new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(path);
		}

		// Reading replaces the file's contents; the file's types also join the engine's types if it lacks them.
		internal static void ReadFile(FileObj file, string path)
		{
			XElement root;
			try
			{
				root = XElement.Load(path);
			}
			catch (System.Xml.XmlException e)
			{
				throw Errors.Make(Errors.FileNotFound, "Can't read '" + path + "': " + e.Message);
			}
			file.types.types.Clear();
			XElement types = root.Element("Types");
			if (types != null)
				foreach (XElement t in types.Elements("Prop"))
				{
					PropObj def = FromXml(t);
					file.types.InsertType(def, -1, def is StepObj ? TypeCategories.TypeCategory_StepType : TypeCategories.TypeCategory_CustomDataTypes);
					if (TypeRegistry.Palette.Find(def.name) == null)
						TypeRegistry.Palette.types.Add(def);
				}
			XElement data = root.Element("Prop");
			file.items.Clear();
			if (data != null)
			{
				PropObj read = FromXml(data);
				foreach (PropObj child in read.items.ToList())
					file.Add(child, -1);
			}
			if (file is SeqFileObj)
			{
				file.Create("Seq", PropertyValueTypes.PropValType_Container);
				file.Create("FileGlobalDefaults", PropertyValueTypes.PropValType_Container);
			}
			else if (file.Find("Data") == null)
				file.Add(new PropObj(PropertyValueTypes.PropValType_Container, "Data"), -1);
		}
	}
}
