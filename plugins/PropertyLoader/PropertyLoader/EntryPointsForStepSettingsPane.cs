using System;
using System.IO;
using System.Reflection;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// Entry points the step's settings pane calls by name through reflection.
	/// </summary>
	public static class EntryPointsForStepSettingsPane
	{
		/// <summary>
		/// The context one import or export works in. The operation is the pane's own enumeration, kept as given.
		/// </summary>
		public static CPropertyLoaderContext CreatePropertyLoaderContext(SequenceContext context, string sourcePath, string aliasPath, object operation,
			object plugin, SequenceFile sequenceFile, bool isUsingTool, bool useAlias)
		{
			ResolveBesidePlugIn();
			return new CPropertyLoaderContext(context, sourcePath, aliasPath, operation, sequenceFile, isUsingTool, useAlias);
		}

		private static bool sResolving;

		/// <summary>
		/// The editor may load this assembly by a path written with backslashes, so its dependencies are looked for beside it here.
		/// </summary>
		internal static void ResolveBesidePlugIn()
		{
			if (sResolving)
				return;
			sResolving = true;
			string folder = Path.GetDirectoryName(typeof(EntryPointsForStepSettingsPane).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(path) ? Assembly.LoadFrom(path) : null;
			};
		}
	}
}
