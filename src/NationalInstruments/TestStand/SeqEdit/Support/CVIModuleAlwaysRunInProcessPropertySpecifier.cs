using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the CVIModule's AlwaysRunInProcess property of a step.
	/// </summary>
	public class CVIModuleAlwaysRunInProcessPropertySpecifier : CVIModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the CVIModuleAlwaysRunInProcessPropertySpecifier class.
		/// </summary>
		public CVIModuleAlwaysRunInProcessPropertySpecifier() : base("TS.SData.AlwaysRunInProcess")
		{
		}

		/// <summary>
		/// Gets the AlwaysRunInProcess property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the AlwaysRunInProcess property.</param>
		/// <returns>The AlwaysRunInProcess property of stepObject as a System.Boolean boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// Throws a NullReferenceException when the step's module is not a CVIModule, because
			// GetCVIModule returns null in that case.
			return GetCVIModule(stepObject).AlwaysRunInProcess;
		}

		/// <summary>
		/// Gets the default AlwaysRunInProcess property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the CVIModule type referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default AlwaysRunInProcess property.</param>
		/// <returns>The default value as a System.Boolean boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// Reads the value from the module's type definition, so the default follows the type
			// rather than the step. This throws when the type lookup returns null.
			return GetCVIModuleType(stepObject).AlwaysRunInProcess;
		}

		/// <summary>
		/// Sets the AlwaysRunInProcess property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the AlwaysRunInProcess property.</param>
		/// <param name="newValue">The System.Boolean to assign to the AlwaysRunInProcess property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The unboxing cast requires a boxed bool; any other boxed type throws an
			// InvalidCastException.
			GetCVIModule(stepObject).AlwaysRunInProcess = (bool)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the AlwaysRunInProcess property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the AlwaysRunInProcess property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the AlwaysRunInProcess property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the AlwaysRunInProcess property.</param>
		/// <returns>The value returned by GetValue(stepObject).</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is just the boxed bool from GetValue, so restoring it goes back
			// through SetValue and its cast.
			return GetValue(stepObject);
		}

		/// <summary>
		/// Restores the AlwaysRunInProcess property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the AlwaysRunInProcess property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
}
