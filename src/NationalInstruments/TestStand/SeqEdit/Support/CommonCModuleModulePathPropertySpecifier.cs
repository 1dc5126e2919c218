using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CommonCModule's ModulePath property of a step.
	/// </summary>
	/// <remarks>Can also be used to edit a Call.LibPath property.</remarks>
	public class CommonCModuleModulePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CommonCModuleModulePathPropertySpecifier class.
		/// </summary>
		public CommonCModuleModulePathPropertySpecifier() : base("TS.SData.Call.LibPath")
		{
		}
	}
}
