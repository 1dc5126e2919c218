using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's ClassName property of a step.
	/// </summary>
	public class DotNetModuleClassNamePropertySpecifier : DotNetModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleClassNamePropertySpecifier class.
		/// </summary>
		public DotNetModuleClassNamePropertySpecifier() : base("TS.SData.ClassName")
		{
		}
	
		/// <summary>
		/// Gets the ClassName property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ClassName property.</param>
		/// <returns>The ClassName property of stepObject as a System.String boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// This line throws if the module is not a DotNetModule.
			return GetDotNetModule(stepObject).ClassName;
		}

		/// <summary>
		/// Gets the default ClassName property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <remarks>Because this property is read-only, it cannot be given a default value. Always returns null.</remarks>
		/// <param name="stepObject">The step object from which to get the default ClassName property.</param>
		/// <returns>The default value as a System.String boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// Returns null to mean there is no default; it is not a value to assign.
			return null;
		}

		/// <summary>
		/// Sets the ClassName property of the specified step object.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object for which to set the ClassName property.</param>
		/// <param name="newValue">The System.String to assign to the ClassName property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// Always throws. Callers must check IsEditable, which is always false, before writing.
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Gets a value indicating whether the ClassName property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <remarks>This property's value is always read-only, which means it cannot be edited in any execution mode.</remarks>
		/// <param name="stepObject">The step object to test whether the ClassName property is editable.</param>
		/// <returns>Always false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return false;
		}

		/// <summary>
		/// Gets the ClassName property of the specified step object for use with undo operations.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object from which to get the ClassName property.</param>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Every undo path throws, so this property must never be added to an undo record.
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Restores the ClassName property of the specified step object.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object for which to restore the ClassName property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
