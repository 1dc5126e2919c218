using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the HTBasicModule's SubroutineName property of a step.
	/// </summary>
	public class HTBasicModuleSubroutineNamePropertySpecifier : HTBasicModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the HTBasicModuleSubroutineNamePropertySpecifier class.
		/// </summary>
		public HTBasicModuleSubroutineNamePropertySpecifier() : base("TS.SData.SubName")
		{
		}

		/// <summary>
		/// Gets the SubroutineName property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the SubroutineName property.</param>
		/// <returns>The SubroutineName property of stepObject as a System.String boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// This line throws if the module is not an HTBasicModule.
			return GetHTBasicModule(stepObject).SubroutineName;
		}
	
		/// <summary>
		/// Gets the default SubroutineName property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the HTBasicModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default SubroutineName property.</param>
		/// <returns>The default value as a System.String boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition and throws if no HTBasicModule
			// type is found.
			return GetHTBasicModuleType(stepObject).SubroutineName;
		}

		/// <summary>
		/// Sets the SubroutineName property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the SubroutineName property.</param>
		/// <param name="newValue">The System.String to assign to the SubroutineName property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// A null newValue passes the string cast and is assigned as null; a non-string value
			// throws an InvalidCastException.
			GetHTBasicModule(stepObject).SubroutineName = (string)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the SubroutineName property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the SubroutineName property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the SubroutineName property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the SubroutineName property.</param>
		/// <returns>The value returned by GetValue(stepObject).</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is the string itself, so a null name is saved and restored as null.
			return GetValue(stepObject);
		}

		/// <summary>
		/// Restores the SubroutineName property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the SubroutineName property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
}
