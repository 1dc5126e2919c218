/*
 * Reads an ActiveX parameter's DisplayType for display only: it reports no default, cannot be
 * edited, and has no undo state.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.DisplayType property.
	/// </summary>
	public class ActiveXParameterDisplayTypePropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers "DisplayType" as the lookup string passed to ParameterPropertySpecifier
		/// through the intermediate base.
		/// </summary>
		public ActiveXParameterDisplayTypePropertySpecifier()
			: base("DisplayType")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// A paramObject that is not an ActiveXParameter becomes null in the as cast, and
			// reading DisplayType then throws NullReferenceException.
			return GetActiveXParameter(paramObject).DisplayType;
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
