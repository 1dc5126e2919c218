using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DllModule's CodeCreationTarget property of a step.
	/// </summary>
	public class DllModuleCodeCreationTargetPropertySpecifier : DllModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DllModuleCodeCreationTargetPropertySpecifier class.
		/// </summary>
		public DllModuleCodeCreationTargetPropertySpecifier() : base("TS.SData.ModuleCreateSrcType", true)
		{
		}
	
		/// <summary>
		/// Gets the CodeCreationTarget property of the specified step object as a DllCodeCreationTargets value boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the CodeCreationTarget property.</param>
		/// <returns>The CodeCreationTarget property of stepObject as a DllCodeCreationTargets value boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// Passing true to the base constructor makes reads and writes of this property ignore
			// letter case. This line throws if the module is not a DllModule.
			return GetDllModule(stepObject).CodeCreationTarget;
		}

		/// <summary>
		/// Gets the default CodeCreationTarget property of the specified step object as a DllCodeCreationTargets value boxed within an Object.
		/// </summary>
		/// <remarks>The default value is obtained from the DllModuleType referenced by stepObject.</remarks>
		/// <param name="stepObject">The step object from which to get the default CodeCreationTarget property.</param>
		/// <returns>The default value as a DllCodeCreationTargets value boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition and throws when no DllModule
			// type is found.
			return GetDllModuleType(stepObject).CodeCreationTarget;
		}

		/// <summary>
		/// Sets the CodeCreationTarget property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to set the CodeCreationTarget property.</param>
		/// <param name="newValue">The DllCodeCreationTargets value to assign to the CodeCreationTarget property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must unbox to DllCodeCreationTargets or its underlying integer type.
			GetDllModule(stepObject).CodeCreationTarget = (DllCodeCreationTargets)newValue;
		}

		/// <summary>
		/// Gets a value indicating whether the CodeCreationTarget property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <param name="stepObject">The step object to test whether the CodeCreationTarget property is editable.</param>
		/// <returns>true if the property referenced by stepObject can be edited in Standard execution mode; otherwise, false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		/// <summary>
		/// Gets the CodeCreationTarget property of the specified step object for use with undo operations.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the CodeCreationTarget property.</param>
		/// <returns>A property object containing the CodeCreationTarget of stepObject.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo saves the property object's values, so the state passed to RestoreStateForUndo
			// must come from this method.
			return GetPropertyObjectValues(stepObject);
		}

		/// <summary>
		/// Restores the CodeCreationTarget property of the specified step object.
		/// </summary>
		/// <param name="stepObject">The step object for which to restore the CodeCreationTarget property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetPropertyObjectValues(stepObject, stateObject);
		}
	}
}
