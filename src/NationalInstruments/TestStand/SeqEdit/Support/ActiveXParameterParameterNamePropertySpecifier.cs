/*
 * Reads an ActiveX parameter's name as a read-only value. It has no type default, and it throws on
 * any write or undo call.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.ParameterName property.
	/// </summary>
	public class ActiveXParameterParameterNamePropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers "Name" as the lookup string, while GetValue reads the ParameterName member.
		/// </summary>
		public ActiveXParameterParameterNamePropertySpecifier()
			: base("Name")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// If paramObject is not an ActiveXParameter, the as cast yields null, and this access
			// throws NullReferenceException.
			return GetActiveXParameter(paramObject).ParameterName;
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
			// Always false; SetValue and both undo methods throw an Exception.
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
