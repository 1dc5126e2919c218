using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides a base class for specifying properties of a DotNetModule step.
	/// </summary>
	public class DotNetModulePropertySpecifier : ModulePropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public DotNetModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DotNetModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public DotNetModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DotNetModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public DotNetModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : base(propertyLookupString, false, extraLookupStrings)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DotNetModulePropertySpecifier class.
		/// </summary>
		/// <param name="propertyLookupString">The property lookup string of the property.</param>
		/// <param name="ignoreCase">Indicates whether letter case should be ignored when reading or writing the property.</param>
		/// <param name="extraLookupStrings">An array of additional property lookup strings for the property.</param>
		/// <remarks>For more information, refer to the documentation for the ModulePropertySpecifier constructor.</remarks>
		public DotNetModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

		/// <summary>
		/// Gets a reference to the DotNetModule data that is referenced by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the data variables.</param>
		/// <returns>A reference to the DotNetModule referenced by stepObject.</returns>
		public virtual DotNetModule GetDotNetModule(object stepObject)
		{
			// The as-cast yields null when the module is not a DotNetModule, so callers must be
			// ready for null.
			return GetModule(stepObject) as DotNetModule;
		}

		/// <summary>
		/// Gets a reference to the DotNetModule type used by the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the type.</param>
		/// <returns>A reference to the DotNetModule type used by stepObject.</returns>
		public virtual DotNetModule GetDotNetModuleType(object stepObject)
		{
			// A step without a module returns null here instead of throwing.
			Module module = GetModule(stepObject);
			if (module == null)
				return null;
			// The empty lookup string with no options reads the module's type definition, which
			// holds the defaults. The as-cast gives null when that type is not a DotNetModule.
			return module.AsPropertyObject().GetTypeDefinition("", 0) as DotNetModule;
		}
	}
}
