/*
 * Reads an ActiveX parameter's IsOptional flag as a read-only value. The specifier registers a
 * lookup string whose name differs from the property it reads.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.IsOptional property.
	/// </summary>
	public class ActiveXParameterIsOptionalPropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// The lookup string is "IsServerOptional", while GetValue reads the IsOptional member.
		/// </summary>
		public ActiveXParameterIsOptionalPropertySpecifier()
			: base("IsServerOptional")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// A paramObject that is not an ActiveXParameter casts to null, and this access throws
			// NullReferenceException.
			return GetActiveXParameter(paramObject).IsOptional;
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
			// Always false; SetValue and the undo methods throw an Exception rather than writing.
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
