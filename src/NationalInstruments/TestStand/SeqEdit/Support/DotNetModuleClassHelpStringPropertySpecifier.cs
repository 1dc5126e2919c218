using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the DotNetModule's ClassHelpString property of a step.
	/// </summary>
	public class DotNetModuleClassHelpStringPropertySpecifier : DotNetModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Initializes a new instance of the DotNetModuleClassHelpStringPropertySpecifier class.
		/// </summary>
		public DotNetModuleClassHelpStringPropertySpecifier() : base(null)
		{
		}
	
		/// <summary>
		/// Gets the ClassHelpString property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <param name="stepObject">The step object from which to get the ClassHelpString property.</param>
		/// <returns>The ClassHelpString property of stepObject as a System.String boxed within an Object.</returns>
		public virtual object GetValue(object stepObject)
		{
			// The lookup string passed to the base is null because this value is only read through
			// the DotNetModule object, never by lookup. This line throws if the module is not a
			// DotNetModule.
			return GetDotNetModule(stepObject).ClassHelpString;
		}

		/// <summary>
		/// Gets the default ClassHelpString property of the specified step object as a System.String boxed within an Object.
		/// </summary>
		/// <remarks>Because this property is read-only, it cannot be given a default value. Always returns null.</remarks>
		/// <param name="stepObject">The step object from which to get the default ClassHelpString property.</param>
		/// <returns>The default value as a System.String boxed within an Object.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The null default only means there is no default for this property; it is not a real
			// value to reset to.
			return null;
		}

		/// <summary>
		/// Sets the ClassHelpString property of the specified step object.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object for which to set the ClassHelpString property.</param>
		/// <param name="newValue">The System.String to assign to the ClassHelpString property.</param>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// Callers must check IsEditable, which is always false here, before calling SetValue,
			// GetStateForUndo or RestoreStateForUndo, since all three throw.
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Gets a value indicating whether the ClassHelpString property of the specified object can be edited in Standard execution mode.
		/// </summary>
		/// <remarks>This property's value is always read-only, which means it cannot be edited in any execution mode.</remarks>
		/// <param name="stepObject">The step object to test whether the ClassHelpString property is editable.</param>
		/// <returns>Always false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return false;
		}

		/// <summary>
		/// Gets the ClassHelpString property of the specified step object for use with undo operations.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object from which to get the ClassHelpString property.</param>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Every undo path throws, so this property must never be added to an undo record.
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Restores the ClassHelpString property of the specified step object.
		/// </summary>
		/// <exception cref="System.Exception">Always thrown, because this property is read-only.</exception>
		/// <param name="stepObject">The step object for which to restore the ClassHelpString property.</param>
		/// <param name="stateObject">The object where the value is saved in.</param>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
