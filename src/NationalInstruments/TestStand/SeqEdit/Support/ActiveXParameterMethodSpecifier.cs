namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// A method specifier that resolves its parameter through ParameterMethodSpecifier.GetParameter
	/// before casting it.
	/// </summary>
	public class ActiveXParameterMethodSpecifier : ParameterMethodSpecifier
	{
		/// <summary>
		/// Gets the paremter progromatically.
		/// </summary>
		/// <param name="paramObject">An object that identifies a parameter in a StepCollection, such as a PropertyObject.</param>
		protected virtual NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter GetActiveXParameter(object paramObject)
		{
			// Returns null when the resolved parameter is not an ActiveXParameter.
			return GetParameter(paramObject) as NationalInstruments.TestStand.Interop.AdapterAPI.ActiveXParameter;
		}
	}
}
