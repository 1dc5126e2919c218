namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the list of parameters in a step.
	/// </summary>
	public class ActiveXParametersCollection : ParametersCollectionBase
	{
		public ActiveXParametersCollection(StepCollectionBase stepCollection, string parametersLookupString)
			: base(stepCollection, parametersLookupString, new ActiveXParameterCounter(stepCollection))
		{
		}

		/// <summary>
		/// Gets a parameter by index.
		/// </summary>
		/// <param name="index">The index of the parameter.</param>
		/// <returns>An object that can be used to access the specified parameter in the step.</returns>
		public virtual ActiveXParameterAccessor this[int index]
		{
			get
			{
				// The as-cast yields null if the base returns an accessor of another type, which
				// CreateParameterAccessor below does not do.
				return GetParameterAccessor(index) as ActiveXParameterAccessor;
			}
		}

		/// <summary>
		/// Subclasses can override this method to create a custom ParameterAccessor subclass.
		/// </summary>
		protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
		{
			// Passes this collection as the parent, so every accessor can reach the collection
			// that created it.
			return new ActiveXParameterAccessor(parameterIndex, this.StepCollection, GetParameterLookupString(parameterIndex), GetPropertySource(parameterIndex), this);
		}
	}
}
