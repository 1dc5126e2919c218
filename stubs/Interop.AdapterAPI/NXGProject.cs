// Stand-in for the engine's NXG adapter projects (can't be had here): a project is a plain XML file listing its items (README "File formats").
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	internal sealed class NXGProject : LabVIEWNXGProject
	{
		readonly string path;

		internal NXGProject(string path)
		{
			this.path = path;
		}

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(path); }
		}

		// Read on each call, so a refresh shows the file as it is now.
		public LabVIEWNXGProjectItems GetProjectItems()
		{
			return new Items(XDocument.Load(path).Root.Elements("Item").Select(e => new Item(e, Path.GetDirectoryName(path))).ToArray());
		}

		sealed class Items : LabVIEWNXGProjectItems
		{
			readonly Item[] items;

			internal Items(Item[] items)
			{
				this.items = items;
			}

			public int Count
			{
				get { return items.Length; }
			}

			public LabVIEWNXGProjectItem Item(int index)
			{
				return items[index];
			}
		}

		sealed class Item : LabVIEWNXGProjectItem
		{
			readonly XElement e;
			readonly string dir;

			internal Item(XElement e, string dir)
			{
				this.e = e;
				this.dir = dir;
			}

			string A(string name)
			{
				return (string)e.Attribute(name) ?? "";
			}

			public string HelpDescription { get { return A("description"); } }
			public string ModuleQualifiedName { get { return A("name"); } }
			public string Path { get { return Store.Absolute(A("path"), dir); } }
			public string TargetName { get { return A("target"); } }
			public LabVIEWNXGProjectItemTypes Type
			{
				get { return A("type") == "CodeModule" ? LabVIEWNXGProjectItemTypes.LabVIEWNXGProjectItemType_CodeModule : LabVIEWNXGProjectItemTypes.LabVIEWNXGProjectItemType_VirtualInstrument; }
			}
		}
	}
}
