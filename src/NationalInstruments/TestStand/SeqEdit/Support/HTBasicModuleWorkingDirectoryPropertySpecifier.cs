using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the HTBasicModule's WorkingDirectory property of a step.
	/// </summary>
	public class HTBasicModuleWorkingDirectoryPropertySpecifier : HTBasicModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the HTBasicModuleWorkingDirectoryPropertySpecifier class.
		/// </summary>
		public HTBasicModuleWorkingDirectoryPropertySpecifier() : base("TS.SData.SetWorkingDirType")
		{
		}
	
		/// <summary>
		/// Gets the WorkingDirectory property of the specified step object as a HTBasicWorkingDirTypes value boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the WorkingDirectory property.</param>
		/// <returns>The WorkingDirectory property of stepObject as a HTBasicWorkingDirTypes value boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// The lookup string, SetWorkingDirType, names the type of working directory, not a
			// path. This line throws if the module is not an HTBasicModule.
			return GetHTBasicModule(stepObject).WorkingDirectory;
		}

		/// <summary>
		/// Gets the default WorkingDirectory property of the specified step object as a HTBasicWorkingDirTypes value boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the HTBasicModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default WorkingDirectory property.</param>
		/// <returns>The default value as a HTBasicWorkingDirTypes value boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition and throws if no HTBasicModule
			// type is found.
			return GetHTBasicModuleType(stepObject).WorkingDirectory;
		}

		/// <summary>
		/// Sets the WorkingDirectory property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the WorkingDirectory property.</param>
		/// <param name="newValue">The HTBasicWorkingDirTypes value to assign to the WorkingDirectory property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must unbox to HTBasicWorkingDirTypes or its underlying integer type.
			GetHTBasicModule(stepObject).WorkingDirectory = (HTBasicWorkingDirTypes)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the WorkingDirectory property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the WorkingDirectory property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the WorkingDirectory property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the WorkingDirectory property.</param>
		/// <returns>A property object containing the WorkingDirectory of stepObject.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo saves the property object's values rather than the enum, so the state passed to
			// RestoreStateForUndo must come from this method.
			return GetPropertyObjectValues(stepObject);
		}

		/// <summary>
		/// Restores the WorkingDirectory property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the WorkingDirectory property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetPropertyObjectValues(stepObject, stateObject);
		}
	}
}
