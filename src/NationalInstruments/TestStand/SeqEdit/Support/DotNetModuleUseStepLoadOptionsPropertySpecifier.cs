using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's UseStepLoadOptions property of a step.
	/// </summary>
	public class DotNetModuleUseStepLoadOptionsPropertySpecifier : DotNetModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleUseStepLoadOptionsPropertySpecifier class.
		/// </summary>
		public DotNetModuleUseStepLoadOptionsPropertySpecifier() : base("TS.SData.UseLoadSpec")
		{
		}

		/// <summary>
		/// Gets the UseStepLoadOptions property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the UseStepLoadOptions property.</param>
		/// <returns>The UseStepLoadOptions property of stepObject as a System.Boolean boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// The property name differs from the lookup string, UseLoadSpec, that the base
			// constructor was given. This line throws if the module is not a DotNetModule.
			return GetDotNetModule(stepObject).UseStepLoadOptions;
		}
	
		/// <summary>
		/// Gets the default UseStepLoadOptions property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the DotNetModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default UseStepLoadOptions property.</param>
		/// <returns>The default value as a System.Boolean boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition and throws if that type lookup
			// returns null.
			return GetDotNetModuleType(stepObject).UseStepLoadOptions;
		}

		/// <summary>
		/// Sets the UseStepLoadOptions property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the UseStepLoadOptions property.</param>
		/// <param name="newValue">The System.Boolean to assign to the UseStepLoadOptions property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must be a boxed bool, or the unboxing cast throws.
			GetDotNetModule(stepObject).UseStepLoadOptions = (bool)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the UseStepLoadOptions property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the UseStepLoadOptions property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the UseStepLoadOptions property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the UseStepLoadOptions property.</param>
		/// <returns>The value returned by GetValue(stepObject).</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is the boxed bool from GetValue, restored again through SetValue.
			return GetValue(stepObject);
		}

		/// <summary>
		/// Restores the UseStepLoadOptions property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the UseStepLoadOptions property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
}
