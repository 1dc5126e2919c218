// Stand-in for the VI server's property node catalog (can't be had here): node libraries, their classes and the classes'
// properties, read from one plain XML file, Cfg/PropertyNodes.xml under the engine's home (format in README).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	internal static class PropertyNodes
	{
		// The libraries of the catalog; without it the program that knows them is needed.
		internal static XElement[] Libraries(Func<Exception> none)
		{
			string path = Path.Combine(EngineClass.Home, "Cfg", "PropertyNodes.xml");
			if (!File.Exists(path))
				throw none();
			return XDocument.Load(path).Root.Elements("Library").ToArray();
		}

		internal static string A(XElement e, string name)
		{
			return (string)e.Attribute(name) ?? "";
		}

		// The classes of the libraries of that name (and generic type, when given).
		internal static void Classes(Func<Exception> none, string library, string genericType, out string[] longNames, out string[] dataNames)
		{
			XElement[] classes = Libraries(none).Where(l => A(l, "name") == library && (genericType == null || A(l, "genericType") == genericType)).SelectMany(l => l.Elements("Class")).ToArray();
			longNames = classes.Select(c => A(c, "name")).ToArray();
			dataNames = classes.Select(c => A(c, "dataName")).ToArray();
		}

		// The properties of a class; options: read 1, write 2, default 4 (the access words listed).
		internal static void Properties(Func<Exception> none, string library, string genericType, string classDataName, out string[] longNames, out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions, out int[] options)
		{
			XElement[] props = Libraries(none).Where(l => A(l, "name") == library && (genericType == null || A(l, "genericType") == genericType))
				.SelectMany(l => l.Elements("Class")).Where(c => A(c, "dataName") == classDataName).SelectMany(c => c.Elements("Property")).ToArray();
			longNames = props.Select(p => A(p, "name")).ToArray();
			shortNames = props.Select(p => A(p, "shortName")).ToArray();
			dataNames = props.Select(p => A(p, "dataName")).ToArray();
			uniqueIDs = props.Select(p => A(p, "id")).ToArray();
			helpDescriptions = props.Select(p => "Data type: " + A(p, "type") + ". " + p.Value.Trim()).ToArray();
			options = props.Select(p => A(p, "access").Split(' ').Sum(w => w == "read" ? 1 : w == "write" ? 2 : w == "default" ? 4 : 0)).ToArray();
		}
	}
}
