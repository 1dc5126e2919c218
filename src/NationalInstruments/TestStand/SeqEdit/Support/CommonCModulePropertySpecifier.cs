using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides a base class for specifying properties of a CommonCModule step.
	/// </summary>
	public class CommonCModulePropertySpecifier : ModulePropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CommonCModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CommonCModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CommonCModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CommonCModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CommonCModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CommonCModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : base(propertyLookupString, false, extraLookupStrings)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CommonCModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public CommonCModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

		/// <summary>
		/// Gets a reference to the CommonCModule data that is referenced by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the data variables.</param>
		/// <returns>A reference to the CommonCModule referenced by stepObject.</returns>
		public virtual CommonCModule GetCommonCModule(object stepObject)
		{
			// The as-cast yields null when the step's module is not a CommonCModule, so callers
			// must be ready for a null result rather than an exception.
			return GetModule(stepObject) as CommonCModule;
		}

		/// <summary>
		/// Gets a reference to the CommonCModule type used by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the type.</param>
		/// <returns>A reference to the CommonCModule type used by stepObject.</returns>
		public virtual CommonCModule GetCommonCModuleType(object stepObject)
		{
			// GetModule may return null for a step without a module, and that case is checked
			// before touching AsPropertyObject.
			Module module = GetModule(stepObject);
			if (module == null)
				return null;
			// GetTypeDefinition with an empty lookup string and no options reads the type that
			// this module instance was created from; that type, not the step, is the source of
			// default values. The as-cast gives null when the type is not a CommonCModule.
			return module.AsPropertyObject().GetTypeDefinition("", 0) as CommonCModule;
		}
	}
}
