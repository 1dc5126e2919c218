using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CommonCModule's ModuleWorkspacePath property of a step.
	/// </summary>
	public class CommonCModuleWorkspaceFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CommonCModuleWorkspaceFilePathPropertySpecifier class.
		/// </summary>
		public CommonCModuleWorkspaceFilePathPropertySpecifier() : base("TS.SData.ModuleWorkspacePath")
		{
		}
	}
}
