/*
 * Reads an ActiveX parameter's EnumTypeName as a read-only value. It has no type default, and
 * write and undo calls throw.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.EnumTypeName property.
	/// </summary>
	public class ActiveXParameterEnumTypeNamePropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// A null lookup string is passed to the base, as in the DefaultValue and
		/// ValidEvaluationTypes specifiers.
		/// </summary>
		public ActiveXParameterEnumTypeNamePropertySpecifier()
			: base(null)
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// If paramObject is not an ActiveXParameter, the as cast gives null, and this read
			// throws NullReferenceException.
			return GetActiveXParameter(paramObject).EnumTypeName;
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
			// Always false, which matches SetValue and the undo methods throwing an Exception.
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
