using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's ModulePrjPath property of a step.
	/// </summary>
	public class DotNetModuleProjectFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleProjectFilePathPropertySpecifier class.
		/// </summary>
		public DotNetModuleProjectFilePathPropertySpecifier() : base("TS.SData.ModulePrjPath")
		{
		}
	}
}
