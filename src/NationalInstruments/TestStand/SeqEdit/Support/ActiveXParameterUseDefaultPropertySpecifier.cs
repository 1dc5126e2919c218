/*
 * Gives editable read and write access to an ActiveX parameter's UseDefault flag. The default
 * comes from the parameter's type definition, and undo stores the current boolean.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.UseDefault property.
	/// </summary>
	public class ActiveXParameterUseDefaultPropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the "UseDefault" lookup string with the base.
		/// </summary>
		public ActiveXParameterUseDefaultPropertySpecifier()
			: base("UseDefault")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			return GetActiveXParameter(paramObject).UseDefault;
		}

		public virtual object GetDefaultValue(object paramObject)
		{
			// GetActiveXParameterType needs paramObject to be a PropertyObject, because it reads
			// the type definition instead of the instance.
			return GetActiveXParameterType(paramObject).UseDefault;
		}

		public virtual void SetValue(object paramObject, object newValue)
		{
			// newValue must be a boxed bool; a null value makes the unboxing throw
			// NullReferenceException.
			GetActiveXParameter(paramObject).UseDefault = (bool)newValue;
		}

		public virtual bool IsEditable(object paramObject)
		{
			return IsPropertyEditable(paramObject);
		}

		public virtual object GetStateForUndo(object paramObject)
		{
			// The undo snapshot is the bool from GetValue, and RestoreStateForUndo writes it back
			// through SetValue.
			return GetValue(paramObject);
		}

		public virtual void RestoreStateForUndo(object paramObject, object stateObject)
		{
			SetValue(paramObject, stateObject);
		}

		#endregion
	}
}
