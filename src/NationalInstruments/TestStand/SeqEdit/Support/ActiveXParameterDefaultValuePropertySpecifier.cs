/*
 * Exposes an ActiveX parameter's DefaultValue as a read-only property specifier. GetValue reads
 * the value from the parameter, while SetValue and both undo methods throw an Exception.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.DefaultValue property.
	/// </summary>
	public class ActiveXParameterDefaultValuePropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// No lookup string is given to the base class; the Direction and Name specifiers give one.
		/// </summary>
		public ActiveXParameterDefaultValuePropertySpecifier()
			: base(null)
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// GetActiveXParameter casts with as, so a paramObject that is not an ActiveXParameter
			// yields null and this member access throws NullReferenceException.
			return GetActiveXParameter(paramObject).DefaultValue;
		}

		public virtual object GetDefaultValue(object paramObject)
		{
			// No default is reported for any parameter.
			return(null);
		}

		public virtual void SetValue(object paramObject, object newValue)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual bool IsEditable(object paramObject)
		{
			// Always false, consistent with SetValue throwing.
			return false;
		}

		public virtual object GetStateForUndo(object paramObject)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual void RestoreStateForUndo(object paramObject, object stateObject)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
