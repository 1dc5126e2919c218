namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Names shared by the sweep parameter code.
	/// </summary>
	public static class ParameterHandler
	{
		public static class SweepCommandHostWindow
		{
			/// <summary>
			/// Where a sweep parameter's values come from; a member's name is the value kept in the parameter's ParameterStrategy.
			/// </summary>
			public enum ParameterValueProvider
			{
				UseExistingValue,
				StartStopStep,
				StartStopNumPoints,
				Array,
				Stream,
			}
		}
	}
}
