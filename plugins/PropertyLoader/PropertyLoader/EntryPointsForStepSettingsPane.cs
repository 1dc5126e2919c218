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
			PlugInFolder.ResolveBeside(typeof(EntryPointsForStepSettingsPane));
			return new CPropertyLoaderContext(context, sourcePath, aliasPath, operation, sequenceFile, isUsingTool, useAlias);
		}
	}
}
