namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines a class that counts the parameters in an ActiveX adapter step.
	/// </summary>
	public class ActiveXParameterCounter : ParameterCounterBase
	{
		/// <summary>
		/// Counts and compares parameters of ActiveX steps on behalf of ParameterCounterBase.
		/// </summary>
		public ActiveXParameterCounter(StepCollectionBase stepCollection)
			: base(stepCollection)
		{
		}

		private NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameters GetParameters(NationalInstruments.TestStand.Interop.API.Step step)
		{
			// Assumes every step given here uses an ActiveXModule; any other module makes the
			// as-cast yield null and this line throw.
			return (step.Module as NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXModule).Parameters;
		}

		/// <summary>
		/// This method is called to compute the number of parameters.
		/// </summary>
		/// <param name="step">The Step with parameters to be counted.</param>
		/// <returns>The number of parameters in the ActiveX adapter step.</returns>
		protected override int GetNumParameters(NationalInstruments.TestStand.Interop.API.Step step)
		{
			return GetParameters(step).Count;
		}

		/// <summary>
		/// This method is called to get a parameter.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter to get.</param>
		/// <param name="step">The Step containing the parameter.</param>
		/// <returns>The parameter object, usually a PropertyObject.</returns>
		protected override object GetParameter(NationalInstruments.TestStand.Interop.API.Step step, int parameterIndex)
		{
			// The index is not checked here; out-of-range handling is left to the adapter's
			// Parameters indexer.
			return GetParameters(step)[parameterIndex];
		}

		/// <summary>
		/// Subclasses must override this method to return true if parameters at two different indexes are equivalent.
		/// </summary>
		/// <param name="param1Object">A parameter to be compared.  The parameter's PropertySourceCollection corresponds to the first property lookup string being compared.</param>
		/// <param name="param2Object">A parameter to be compared.  The parameter's PropertySourceCollection corresponds to the second property lookup string being compared.</param>
		/// <returns>Returns true if the parameters are equivalent.</returns>
		protected override bool AreEquivalentParameters(object param1Object, object param2Object)
		{
			// The locals are named the other way round from the arguments, but both are passed on
			// in the original argument order, so the comparison is unaffected.
			NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter param2 = (NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter)param1Object;
			NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter param1 = (NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter)param2Object;

			return ActiveXParameterComparer.AreEquivalentParameters(param2, param1);
		}
	}
}
