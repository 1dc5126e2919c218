using System;
using System.IO;
using System.Reflection;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// Compiled into the core and each plug-in: the editor may load them by a path written with backslashes, so their
	/// dependencies are looked for beside them here.
	/// </summary>
	internal static class PlugInFolder
	{
		private static bool sResolving;

		internal static void ResolveBeside(Type anchor)
		{
			if (sResolving)
				return;
			sResolving = true;
			string folder = Path.GetDirectoryName(anchor.Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(path) ? Assembly.LoadFrom(path) : null;
			};
		}
	}
}
