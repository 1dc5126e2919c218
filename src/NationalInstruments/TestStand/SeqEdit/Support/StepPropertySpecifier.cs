using T = NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>PropertySpecifierBase specialized for extending a step property.</summary>
	public class StepPropertySpecifier : PropertySpecifierBase
	{
		/// <summary>Constructs a step property specifier instance.</summary>
		protected StepPropertySpecifier(string primaryLookupString, params string[] extraPropertyLookupStrings) : base(primaryLookupString, extraPropertyLookupStrings)
		{
		}

		///<summary>Constructs a StepPropertySpecifier instance.</summary>
		protected StepPropertySpecifier(string primaryLookupString, bool ignoreCase, params string[] extraPropertyLookupStrings)
			: base(primaryLookupString, ignoreCase, extraPropertyLookupStrings)
		{
		}
		
		///<summary>Returns the step object from the property object.</summary>
		protected T.Step GetStep(object property)
		{
			return property as T.Step;
		}
		
		///<summary>Returns the step type object from the property object.</summary>
		protected T.StepType GetStepType(object property)
		{
			T.Step step = GetStep(property);
			if (step == null)
				return null;
			return step.StepType;
		}
	}
}
