using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Subclass this class or <see cref="PropertySpecifierBase"/> class to define a
	/// property specifier on the parameter property bag. A parameter property specifier specifies
	/// which parameter members to get/set when a control's value changes.
	/// </summary>
	public abstract class ParameterPropertySpecifier : PropertySpecifierBase
	{
		/// <summary>
		/// Constructs a ParameterPropertySpecifier.
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the case insensitive property lookup string to access the parameter members
		/// of interest. For example to access the name of the parameter currently being edited,
		/// simply pass in ParameterName as the propertyLookupString. If there are no
		/// alternate lookup strings that could be provided or accepted at runtime, use the
		/// other constructor.
		/// </param>
		protected ParameterPropertySpecifier(string propertyLookupString)
			: base(propertyLookupString, Array.Empty<string>())
		{
		}

		/// <summary>
		/// Constructs a ParameterPropertySpecifier.
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the property lookup string to access the parameter members
		/// of interest. For example to access the name of the parameter currently being edited,
		/// simply pass in ParameterName as the propertyLookupString.
		/// If there are no
		/// alternate lookup strings that could be provided or accepted at runtime, use the
		/// other constructor.
		/// </param>
		/// <param name="ignoreCase">
		/// Specify true to perform case insensitive matching for the <paramref name="propertyLookupString"/>
		/// parameter, false otherwise.
		/// </param>
		protected ParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
			: base(propertyLookupString, ignoreCase, Array.Empty<string>())
		{
		}

		/// <summary>
		/// Constructs a ParameterPropertySpecifier.
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// List extra lookup strings to specify additional lookup strings to compare this
		/// property against. Sometimes property comparison needs to be done on dynamic
		/// lookup strings rather than on a fixed constant string. Using alternate property
		/// names impacts performance to an extent and hence this should only be used when
		/// necessary.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the property lookup string to access the parameter members
		/// of interest. For example to access the name of the parameter currently being edited,
		/// simply pass in ParameterName as the propertyLookupString.
		/// </param>
		/// <param name="ignoreCase">
		/// Specify true to perform case insensitive matching for the <paramref name="propertyLookupString"/>
		/// and the <paramref name="extraLookupStrings"/> parameters, false otherwise.
		/// </param>
		/// <param name="extraLookupStrings">
		/// Provide alternate lookup strings that can be used when accessing the
		/// parameter members of interest.
		/// </param>
		protected ParameterPropertySpecifier(string propertyLookupString, bool ignoreCase,
			params string[] extraLookupStrings)
			: base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

		/// <summary>
		/// When control associates with a property specifier, it can reset property value
		/// to this place holder if its value is identical in more than one objects.
		/// </summary>
		public override bool HasDefaultValue
		{
			// Always reporting false means a control bound to a parameter specifier never resets a
			// mixed value to a placeholder when several selected objects disagree; it keeps
			// showing the differing values instead.
			get { return false; }
		}
	}
}
