using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CVIModule's ModuleType property of a step.
	/// </summary>
	public class CVIModuleModuleTypePropertySpecifier : CVIModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CVIModuleModuleTypePropertySpecifier class.
		/// </summary>
		public CVIModuleModuleTypePropertySpecifier() : base("TS.SData.Call.ModuleType")
		{
		}

		/// <summary>
		/// Gets the ModuleType property of the specified step object as a CVIModuleTypes value boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ModuleType property.</param>
		/// <returns>The ModuleType property of stepObject as a CVIModuleTypes value boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// GetCVIModule returns null for a step whose module is not a CVIModule, which makes
			// this line throw.
			return GetCVIModule(stepObject).ModuleType;
		}

		/// <summary>
		/// Gets the default ModuleType property of the specified step object as a CVIModuleTypes value boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the CVIModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default ModuleType property.</param>
		/// <returns>The default value as a CVIModuleTypes value boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default comes from the module's type definition; this throws if that type is not
			// a CVIModule.
			return GetCVIModuleType(stepObject).ModuleType;
		}

		/// <summary>
		/// Sets the ModuleType property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the ModuleType property.</param>
		/// <param name="newValue">The CVIModuleTypes value to assign to the ModuleType property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must be a boxed CVIModuleTypes value or a boxed value of its underlying
			// integer type, or the unboxing cast throws.
			GetCVIModule(stepObject).ModuleType = (CVIModuleTypes)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the ModuleType property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the ModuleType property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the ModuleType property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ModuleType property.</param>
		/// <returns>A property object containing the ModuleType of stepObject.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Unlike the boolean specifiers, undo captures the property object's values rather
			// than the plain enum, and RestoreStateForUndo must receive that same kind of object.
			return GetPropertyObjectValues(stepObject);
		}

		/// <summary>
		/// Restores the ModuleType property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the ModuleType property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetPropertyObjectValues(stepObject, stateObject);
		}
	}
}
