using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines an intermediate property specifier class from which most ActiveXAdapter property specifiers are derived.
	/// </summary>
	public class ActiveXParameterPropertySpecifier : ParameterPropertySpecifier
	{
		/// <summary>
		/// Base for the ActiveX parameter specifiers; derived classes may pass a null lookup string
		/// for values that have no named property.
		/// </summary>
		public ActiveXParameterPropertySpecifier(string propertyLookupString)
			: base(propertyLookupString)
		{
		}

		public ActiveXParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
			: base(propertyLookupString, ignoreCase)
		{
		}

		public ActiveXParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
			: base(propertyLookupString, false, extraLookupStrings)
		{
		}

		/// <summary>
		/// Gets the paremter progromatically.
		/// </summary>
		/// <param name="paramObject">An object that identifies a parameter in a StepCollection, such as a PropertyObject.</param>
		protected virtual NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter GetActiveXParameter(object paramObject)
		{
			// Returns null for a non-ActiveXParameter, so derived GetValue calls throw
			// NullReferenceException on a wrong object.
			return paramObject as NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter;
		}

		/// <summary>
		/// Returns the parameter definition for the indicated parameter. Note that the paramObject must implement the IPropertyObject interface.
		/// </summary>
		/// <param name="paramObject">An object that represents the parameter, such as a PropertyObject.</param>
		protected virtual NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter GetActiveXParameterType(object paramObject)
		{
			// If paramObject is not a PropertyObject, the as-cast yields null and this line throws
			// NullReferenceException.
			return (paramObject as NationalInstruments.TestStand.Interop.API.PropertyObject).GetTypeDefinition(String.Empty, 0) as NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter;
		}
	}
}
