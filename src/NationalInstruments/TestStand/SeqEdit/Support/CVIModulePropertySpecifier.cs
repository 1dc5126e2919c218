using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides a base class for specifying properties of a CVIModule step.
	/// </summary>
	public class CVIModulePropertySpecifier : ModulePropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CVIModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CVIModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CVIModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CVIModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CVIModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CVIModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : base(propertyLookupString, false, extraLookupStrings)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CVIModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CVIModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

		/// <summary>
		/// Gets a reference to the CVIModule data that is referenced by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the data variables.</param>
		/// <returns>A reference to the CVIModule referenced by stepObject.</returns>
		public virtual CVIModule GetCVIModule(object stepObject)
		{
			// The as-cast yields null when the module is not a CVIModule, so callers must be ready
			// for null.
			return GetModule(stepObject) as CVIModule;
		}

		/// <summary>
		/// Gets a reference to the CVIModule type used by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the type.</param>
		/// <returns>A reference to the CVIModule type used by stepObject.</returns>
		public virtual CVIModule GetCVIModuleType(object stepObject)
		{
			// A step without a module gives null here, and that case is returned as null instead
			// of throwing.
			Module module = GetModule(stepObject);
			if (module == null)
				return null;
			// GetTypeDefinition with an empty lookup string and no options reads the module's own
			// type, which holds the default values. The as-cast gives null when that type is not a
			// CVIModule.
			return module.AsPropertyObject().GetTypeDefinition("", 0) as CVIModule;
		}
	}
}
