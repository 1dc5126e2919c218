/*
 * Reads an ActiveX parameter's Direction through GetActiveXParameter. Here the property is
 * read-only, with no default and no undo support.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the ActiveXParameter.Direction property.
	/// </summary>
	public class ActiveXParameterDirectionPropertySpecifier : ActiveXParameterPropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the lookup string "Direction" with the base specifier.
		/// </summary>
		public ActiveXParameterDirectionPropertySpecifier()
			: base("Direction")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object paramObject)
		{
			// If paramObject is not an ActiveXParameter, the as cast returns null and this access
			// throws NullReferenceException.
			return GetActiveXParameter(paramObject).Direction;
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
			// Fixed at false; SetValue and both undo methods throw an Exception instead of
			// changing anything.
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
