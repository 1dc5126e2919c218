using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CommonCModule's ModuleSrcPath property of a step.
	/// </summary>
	public class CommonCModuleSourceFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CommonCModuleSourceFilePathPropertySpecifier class.
		/// </summary>
		public CommonCModuleSourceFilePathPropertySpecifier() : base("TS.SData.ModuleSrcPath")
		{
		}
	}
}
