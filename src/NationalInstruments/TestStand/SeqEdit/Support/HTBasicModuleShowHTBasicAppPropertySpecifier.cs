using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the HTBasicModule's ShowHTBasicApp property of a step.
	/// </summary>
	public class HTBasicModuleShowHTBasicAppPropertySpecifier : HTBasicModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the HTBasicModuleShowHTBasicAppPropertySpecifier class.
		/// </summary>
		public HTBasicModuleShowHTBasicAppPropertySpecifier() : base("TS.SData.ShowApp")
		{
		}

		/// <summary>
		/// Gets the ShowHTBasicApp property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ShowHTBasicApp property.</param>
		/// <returns>The ShowHTBasicApp property of stepObject as a System.Boolean boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// This line throws if the module is not an HTBasicModule.
			return GetHTBasicModule(stepObject).ShowHTBasicApp;
		}
	
		/// <summary>
		/// Gets the default ShowHTBasicApp property of the specified step object as a System.Boolean boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the HTBasicModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default ShowHTBasicApp property.</param>
		/// <returns>The default value as a System.Boolean boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition and throws if no HTBasicModule
			// type is found.
			return GetHTBasicModuleType(stepObject).ShowHTBasicApp;
		}

		/// <summary>
		/// Sets the ShowHTBasicApp property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the ShowHTBasicApp property.</param>
		/// <param name="newValue">The System.Boolean to assign to the ShowHTBasicApp property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must be a boxed bool, or the unboxing cast throws.
			GetHTBasicModule(stepObject).ShowHTBasicApp = (bool)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the ShowHTBasicApp property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the ShowHTBasicApp property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the ShowHTBasicApp property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ShowHTBasicApp property.</param>
		/// <returns>The value returned by GetValue(stepObject).</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is the boxed bool from GetValue, restored again through SetValue.
			return GetValue(stepObject);
		}

		/// <summary>
		/// Restores the ShowHTBasicApp property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the ShowHTBasicApp property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
}
