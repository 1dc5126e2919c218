using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the HTBasicModule's ModulePath property of a step.
	/// </summary>
	public class HTBasicModuleSubroutineFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the HTBasicModuleSubroutineFilePathPropertySpecifier class.
		/// </summary>
		public HTBasicModuleSubroutineFilePathPropertySpecifier() : base("TS.SData.ModulePath")
		{
		}
	}
}
