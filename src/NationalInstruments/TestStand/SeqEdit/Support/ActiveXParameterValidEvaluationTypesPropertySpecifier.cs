/*
 * Reads an ActiveX parameter's ValidEvaluationTypes as a read-only value, with no default and no
 * undo support.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.ValidEvaluationTypes property.
	/// </summary>
	public class ActiveXParameterValidEvaluationTypesPropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// A null lookup string is passed to the base class, as in the DefaultValue and
		/// EnumTypeName specifiers.
		/// </summary>
		public ActiveXParameterValidEvaluationTypesPropertySpecifier()
			: base(null)
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// GetActiveXParameter uses an as cast, so a paramObject that is not an
			// ActiveXParameter gives null, and this read throws NullReferenceException.
			return GetActiveXParameter(paramObject).ValidEvaluationTypes;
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
			// Always false; SetValue and both undo methods throw an Exception instead of writing.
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
