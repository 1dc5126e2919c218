using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CommonCModule's ModulePrjPath property of a step.
	/// </summary>
	public class CommonCModuleProjectFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CommonCModuleProjectFilePathPropertySpecifier class.
		/// </summary>
		public CommonCModuleProjectFilePathPropertySpecifier() : base("TS.SData.ModulePrjPath")
		{
		}
	}
}
