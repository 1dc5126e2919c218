using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's ModuleSlnPath property of a step.
	/// </summary>
	public class DotNetModuleSolutionFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleSolutionFilePathPropertySpecifier class.
		/// </summary>
		public DotNetModuleSolutionFilePathPropertySpecifier() : base("TS.SData.ModuleSlnPath")
		{
		}
	}
}
