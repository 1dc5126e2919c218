using System.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
	/// <summary>
	/// This does not create any UI components, but uses the property editor to remove the class name
	/// from the Step Settings.
	/// </summary>
	public class DotNetModuleClassNamePropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.DotNetModulePropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier
	{
		/// <summary>
		/// Construct the DotNetModuleClassNamePropertySpecifier.
		/// </summary>
		public DotNetModuleClassNamePropertySpecifier()
			: base("TS.SData.ClassName")
		{	
		}

		/// <summary>
		/// Returns the value of the step's DotNetModule.ClassName property.
		/// </summary>
		/// <param name="rootProperty">The PropertySpecifier.SpecifierData object.</param>
		/// <returns>The value of the step's DotNetModule.ClassName property.</returns>
		public virtual object GetValue(object rootProperty)
		{
			// Reads from the step's own module, so the value may differ from GetDefaultValue once
			// edited.
			return GetDotNetModule(rootProperty).ClassName;
		}

		/// <summary>
		/// Returns the default value of the step's DotNetModule.ClassName property.
		/// </summary>
		/// <param name="rootProperty">The PropertySpecifier.SpecifierData object.</param>
		/// <returns>The default value of the step's DotNetModule.ClassName property.</returns>
		public virtual object GetDefaultValue(object rootProperty)
		{
			// The default comes from the module type, not the step instance, so it reflects the
			// type's ClassName.
			return GetDotNetModuleType(rootProperty).ClassName;
		}

		/// <summary>
		/// Sets the value of the step's DotNetModule.ClassName property.
		/// </summary>
		/// <param name="rootProperty">The PropertySpecifier.SpecifierData object.</param>
		/// <param name="newValue">The new value of the DotNetModule.ClassName property.  This value must be of the type returned by GetValue.</param>
		public virtual void SetValue(object rootProperty, object newValue)
		{
			// The cast requires a string; a value of another type throws InvalidCastException.
			GetDotNetModule(rootProperty).ClassName = (string) newValue;
		}
		
		/// <summary>
		/// Returns whether the step's DotNetModule.ClassName property is editable.
		/// </summary>
		/// <param name="rootProperty"></param>
		/// <returns>Whether the step's DotNetModule.ClassName is editable.</returns>
		public virtual bool IsEditable(object rootProperty)
		{
			// Editability is decided by the base class for the property path given in the
			// constructor.
			return IsPropertyEditable(rootProperty);
		}

		/// <summary>
		/// Returns the state of the PropertySpecifier.SpecifierData object for undo purposes.
		/// </summary>
		/// <param name="rootProperty"></param>
		/// <returns>A copy of the PropertyObject for this step.</returns>
		public object GetStateForUndo(object rootProperty)
		{
			// Undo captures a clone of the whole step, not just ClassName, so restoring also
			// reverts any other step changes made since.
			return NationalInstruments.TestStand.SeqEdit.Support.PropertySpecifierBase.ClonePropertyObject(GetStep(rootProperty).AsPropertyObject());
		}

		/// <summary>
		/// Restores the state of the PropertySpecifier.SpecifierData object for undo undo purposes.
		/// </summary>
		/// <param name="rootProperty"></param>
		/// <param name="stateObject">A copy of the PropertyObject for this step.</param>
		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
			// The state object is expected to be the PropertyObject clone from GetStateForUndo;
			// any other type reaches ReplacePropertyObject as null.
			NationalInstruments.TestStand.SeqEdit.Support.PropertySpecifierBase.ReplacePropertyObject(GetStep(rootProperty).AsPropertyObject(), stateObject as PropertyObject);
		}
	}
}
