using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter enumeration values.
	/// </summary>
	public class ActiveXParameterEnumValuesPropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		public ActiveXParameterEnumValuesPropertySpecifier()
			: base(null)
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// The parameter is resolved from paramObject through GetActiveXParameter.
			return GetActiveXParameter(paramObject).GetEnumValues();
		}

		public virtual object GetDefaultValue(object paramObject)
		{
			return(null);
		}

		public virtual void SetValue(object paramObject, object newValue)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual bool IsEditable(object paramObject)
		{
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
