using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's ModuleSrcPath property of a step.
	/// </summary>
	public class DotNetModuleSourceFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleSourceFilePathPropertySpecifier class.
		/// </summary>
		public DotNetModuleSourceFilePathPropertySpecifier() : base("TS.SData.ModuleSrcPath")
		{
		}
	}
}
